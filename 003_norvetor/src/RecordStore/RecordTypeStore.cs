using System;
using System.IO;

namespace GeneralUtils
{
	/// <summary>
	/// A file of typed records, each a 2-byte record type and a 4-byte data length followed by
	/// the data. A record position is the file offset of its data, so a derived store can reach a
	/// byte of a record by counting from it.
	/// </summary>
	public class RecordTypeStore
	{
		private const int recordHeaderSize = 6;

		protected string fileName;
		private FileStream fileStream;
		private Int64 readPosition;

		public RecordTypeStore(string fileName)
		{
			this.fileName = fileName;
			this.fileStream = null;
			this.readPosition = 0;
		}

		/// <summary>
		/// True when the new data (blockData) stands for the stored record (recordData), which
		/// CreateUpdateRecord then overwrites rather than adding a new record.
		/// </summary>
		public virtual bool CompareRecordData(byte[] blockData, byte[] recordData)
		{
			bool same = (blockData.Length == recordData.Length);
			for (int i = 0; (i < blockData.Length) && same; i++)
			{
				if (blockData[i] != recordData[i])
				{
					same = false;
				}
			}
			return (same);
		}

		public bool OpenExistingFileWrite()
		{
			CloseFile();
			try
			{
				fileStream = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
			}
			catch
			{
				fileStream = null;
			}
			return (fileStream != null);
		}

		public void CloseFile()
		{
			if (fileStream != null)
			{
				fileStream.Close();
				fileStream = null;
			}
		}

		/// <summary>
		/// Writes data at the file position, in the file opened by OpenExistingFileWrite.
		/// </summary>
		public void UpdateRecord(Int64 position, byte[] data)
		{
			if (fileStream != null)
			{
				fileStream.Seek(position, SeekOrigin.Begin);
				fileStream.Write(data, 0, data.Length);
				fileStream.Flush();
			}
		}

		/// <summary>
		/// Overwrites the first record of the same type and length that CompareRecordData
		/// matches, otherwise adds the record at the end of the file. False if the file could not
		/// be written.
		/// </summary>
		public bool CreateUpdateRecord(int recordType, byte[] data)
		{
			bool result = false;
			try
			{
				using (FileStream stream = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read))
				{
					Int64 position = 0;
					Int64 matchPosition = -1;
					ushort storedType;
					byte[] storedData;
					Int64 dataPosition = ReadRecordAt(stream, position, out storedType, out storedData);
					while ((dataPosition >= 0) && (matchPosition < 0))
					{
						if ((storedType == (ushort)recordType) && (storedData.Length == data.Length) && CompareRecordData(data, storedData))
						{
							matchPosition = dataPosition;
						}
						position = dataPosition + storedData.Length;
						dataPosition = ReadRecordAt(stream, position, out storedType, out storedData);
					}

					if (matchPosition < 0)
					{
						stream.Seek(position, SeekOrigin.Begin);
						stream.Write(BitConverter.GetBytes((ushort)recordType), 0, 2);
						stream.Write(BitConverter.GetBytes(data.Length), 0, 4);
						matchPosition = position + recordHeaderSize;
					}
					stream.Seek(matchPosition, SeekOrigin.Begin);
					stream.Write(data, 0, data.Length);
				}
				result = true;
			}
			catch
			{
				result = false;
			}
			return (result);
		}

		/// <summary>
		/// Returns the position of the first record, or -1 when the file is missing or empty.
		/// </summary>
		public Int64 ReadFirstRecord(out ushort recordType, out byte[] data)
		{
			readPosition = 0;
			return (ReadNextRecord(out recordType, out data));
		}

		/// <summary>
		/// Returns the position of the record after the last one read, or -1 at the end.
		/// </summary>
		public Int64 ReadNextRecord(out ushort recordType, out byte[] data)
		{
			Int64 position = -1;
			recordType = 0;
			data = new byte[0];
			try
			{
				using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				{
					position = ReadRecordAt(stream, readPosition, out recordType, out data);
				}
			}
			catch
			{
				position = -1;
			}

			if (position >= 0)
			{
				readPosition = position + data.Length;
			}
			return (position);
		}

		private static Int64 ReadRecordAt(Stream stream, Int64 offset, out ushort recordType, out byte[] data)
		{
			Int64 position = -1;
			recordType = 0;
			data = new byte[0];

			byte[] header = new byte[recordHeaderSize];
			stream.Seek(offset, SeekOrigin.Begin);
			if (stream.Read(header, 0, recordHeaderSize) == recordHeaderSize)
			{
				int length = BitConverter.ToInt32(header, 2);
				if ((length >= 0) && (offset + recordHeaderSize + length <= stream.Length))
				{
					recordType = BitConverter.ToUInt16(header, 0);
					data = new byte[length];
					stream.Read(data, 0, length);
					position = offset + recordHeaderSize;
				}
			}
			return (position);
		}
	}
}
