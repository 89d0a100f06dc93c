/*
 * Stores binary payloads received over UDP under .\UDPDownload\<port>, either as one-off .BIN
 * files or as records appended to a daily .CDG file, and mirrors each into an FTP subfolder made
 * through CreateFolder. A CDG record is an 18-byte CDGFileHeaderStruct (start markers, time stamp,
 * byte-sum checksum and payload length) followed by the payload. CreateCDGHeader builds that
 * header, and the two Copy methods convert between the struct and bytes by pinning the array and
 * marshalling. ReadCDGFile walks the records back out of a file and checks each checksum.
 * RemoveOldBINAndCDGFiles prunes aged files from the port folder.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace GPRSFTPFileManager
{
	public class GPRSUDPFileManager
    {
        public GPRSUDPFileManager()
		{
		}

		/// <summary>
		/// dataStartTime is read as seconds, minutes, hours, day, month, year, the same order
		/// CreateCDGHeader uses. For 12:30:05 on 1 Feb 2024 and number 555 this gives
		/// FTP053012010224555.BIN.
		/// </summary>
		public void CreateSingleBinFile(int listeningPortNumber, ref byte[] receiveBytes, ref string telNumber, ref int[] dataStartTime)
		{
			string strPath = "";

			string strFileName;
			string archiveFileName;
			int datanumber = 0;

			string root = ".\\UDPDownload\\";
			root+= listeningPortNumber.ToString();

			string archiveroot = root;
			archiveroot+= "\\FTP";
			strFileName = "\\FTP";

			strFileName += dataStartTime[0].ToString("00");
			strFileName += dataStartTime[1].ToString("00");
			strFileName += dataStartTime[2].ToString("00");
			strFileName += dataStartTime[3].ToString("00");
			strFileName += dataStartTime[4].ToString("00");
			strFileName += (dataStartTime[5] % 100).ToString("00");

			// Probes names until one is free: the plain name first, then _1, _2 and so on, so an
			// earlier file with the same time stamp is not overwritten here.
			do
			{
				strPath = root;
				archiveFileName = strFileName;
				archiveFileName += telNumber;
				if (datanumber > 0)
				{
					archiveFileName += "_";
					archiveFileName += datanumber.ToString();
				}
				archiveFileName += ".BIN";
				strPath+= archiveFileName;
				datanumber++;
			}
			while (File.Exists(strPath));

			// The port folder itself is not created here; it must already exist, or the FileStream
			// constructor throws.
			BinaryWriter myStream = new BinaryWriter(new FileStream(strPath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read));
			myStream.Write(receiveBytes, 0, receiveBytes.Length);
			myStream.Flush();
			myStream.Close();

			// The archive copy uses the same name with FileMode.Create, so it overwrites an
			// archive file of that name. It is skipped when CreateFolder returns 0.
			if (GPRSUDPFileManager.CreateFolder(archiveroot) > 0)
			{
				strPath = archiveroot;
				strPath+= archiveFileName;

				BinaryWriter myStreamA = new BinaryWriter(new FileStream(strPath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read));
				myStreamA.Write(receiveBytes, 0, receiveBytes.Length);
				myStreamA.Flush();
				myStreamA.Close();
			}
		}

		public void CopyByteArrayIntoCDGHeader(byte[] data, ref GPRSUDPFileManager.CDGFileHeaderStruct header)
		{
			// Pinning keeps the array from moving while PtrToStructure reads its first 18 bytes,
			// so data must hold at least that many.
			GCHandle gch = GCHandle.Alloc(data, GCHandleType.Pinned);
			header = (GPRSUDPFileManager.CDGFileHeaderStruct)Marshal.PtrToStructure(gch.AddrOfPinnedObject(), typeof(GPRSUDPFileManager.CDGFileHeaderStruct));
			gch.Free();
		}

		public static int CopyCDGHeaderIntoByteArray(GPRSUDPFileManager.CDGFileHeaderStruct header, out byte[] byteArray)
		{
			// This is 18, taken from the Size in the StructLayout attribute.
			int size = Marshal.SizeOf(typeof(GPRSUDPFileManager.CDGFileHeaderStruct));
			byteArray = new byte[size];
			GCHandle gch = GCHandle.Alloc(byteArray, GCHandleType.Pinned);
			Marshal.StructureToPtr(header, gch.AddrOfPinnedObject(), false);
			gch.Free();
			return size;
		}

		/// <summary>
		/// Fixed 18-byte layout. The two ints sit at unaligned offsets 9 and 13 and are marshalled
		/// in the machine's native byte order.
		/// </summary>
		[StructLayout(LayoutKind.Explicit, Size=18)]
		public struct CDGFileHeaderStruct
		{
			[FieldOffset(0)] public byte	headerStartChar1;	// #
			[FieldOffset(1)] public byte	headerStartChar2;	// #
			[FieldOffset(2)] public byte	headerStartChar3;	// #
			[FieldOffset(3)] public byte	seconds;			// seconds
			[FieldOffset(4)] public byte	minutes;			// minutes
			[FieldOffset(5)] public byte	hours;				// hours
			[FieldOffset(6)] public byte	days;				// days
			[FieldOffset(7)] public byte	months;				// months
			[FieldOffset(8)] public byte	years;				// two-digit year
			[FieldOffset(9)] public int	checksum;			// sum of data bytes
			[FieldOffset(13)] public int	length;				// length of binary data
			[FieldOffset(17)] public byte	headerEndChar;		// #
		};

		public void CreateCDGHeader(ref byte[] data, out byte[] header, ref int[] dataStartTime)
		{
			GPRSUDPFileManager.CDGFileHeaderStruct  cdgFileHeader;
			cdgFileHeader = new GPRSUDPFileManager.CDGFileHeaderStruct();

			cdgFileHeader.headerStartChar1 = (byte) '#';
			cdgFileHeader.headerStartChar2 = (byte) '#';
			cdgFileHeader.headerStartChar3 = (byte) '#';

			cdgFileHeader.seconds = (byte)dataStartTime[0];
			cdgFileHeader.minutes = (byte)dataStartTime[1];
			cdgFileHeader.hours = (byte)dataStartTime[2];
			cdgFileHeader.days = (byte)dataStartTime[3];
			cdgFileHeader.months = (byte)dataStartTime[4];
			// Only the last two year digits fit, so 2024 is stored as 24; the other fields are
			// cast to a byte.
			cdgFileHeader.years = (byte)(dataStartTime[5] % 100);

			cdgFileHeader.checksum = 0;
			// A plain sum of the payload bytes: {1, 2, 250} gives 253. ReadCDGFile subtracts the
			// same bytes and expects zero.
			for (int i = 0; i < data.Length; i++)
			{
				cdgFileHeader.checksum += data[i];
			}
			cdgFileHeader.length = data.Length;
			cdgFileHeader.headerEndChar = (byte) '#';

			GPRSUDPFileManager.CopyCDGHeaderIntoByteArray(cdgFileHeader, out header);
		}

		public void RemoveOldBINAndCDGFiles(int listeningPortNumber, int daysToKeep)
		{
			if (daysToKeep > 0)
			{
				DateTime expirydate = DateTime.Now;
				// Adds one extra day of grace: with daysToKeep 7, only files last written more
				// than 8 days ago are deleted. Nothing happens when daysToKeep is zero or less.
				expirydate -= new TimeSpan((daysToKeep + 1), 0, 0, 0);

				string root = ".\\UDPDownload\\";
				root+= listeningPortNumber.ToString();
				string[] files;
				for (int fileTypes = 0; fileTypes < 2; fileTypes++)
				{
					if (fileTypes == 0)
					{
						// Only the top level of the port folder is searched, so archived copies in
						// its FTP subfolder are kept. A missing port folder makes GetFiles throw
						// outside the per-file try.
						files = Directory.GetFiles(root, "FTP*.CDG",SearchOption.TopDirectoryOnly);
					}
					else
					{
						files = Directory.GetFiles(root, "FTP*.BIN",SearchOption.TopDirectoryOnly);
					}
					foreach(string filename in files)
					{
						try
						{
							if (File.GetLastWriteTime(filename) < expirydate)
							{
								File.Delete(filename);
							}
						}
						catch
						{
						}
					}
				}
			}
			return;
		}

		public void CreateCDGFile(int listeningPortNumber, ref byte[] receiveBytes, ref string telNumber, ref int[] dataStartTime)
		{
			string strPath = "";

			string strFileName;

			string root = ".\\UDPDownload\\";
			root+= listeningPortNumber.ToString();
			string archiveroot = root;
			archiveroot+= "\\FTP";
			DateTime now = DateTime.Now;
			// The daily name comes from the current date, not from dataStartTime. On 3 Feb 2024,
			// number 555 writes to FTP030224555.CDG.
			string strFileNameMisc = "\\FTP" + now.Day.ToString("00");

			strFileNameMisc += now.Month.ToString("00");
			strFileNameMisc += (now.Year % 100).ToString("00");

			strPath = root;
			strFileName = strFileNameMisc;
			strFileName += telNumber;			
			strFileName += ".CDG";
			strPath+= strFileName;

			// Append mode adds one header-plus-payload record per call and creates the file on
			// first use.
			BinaryWriter myStream = new BinaryWriter(new FileStream(strPath, FileMode.Append, FileAccess.Write, FileShare.Read));

			byte[] header;
			CreateCDGHeader(ref receiveBytes, out header, ref dataStartTime);

			myStream.Write(header, 0, header.Length);
			myStream.Write(receiveBytes, 0, receiveBytes.Length);
			myStream.Flush();
			myStream.Close();

			if (GPRSUDPFileManager.CreateFolder(archiveroot) > 0)
			{
				// The whole daily file is copied with overwrite, so after each append the archive
				// copy matches the current file.
				File.Copy(strPath, archiveroot + strFileName,true);
			}
		}

		public bool ReadCDGFile(string filename, out GPRSUDPFileManager.udpDataMessagesStruct[] messages)
		{
			return (ReadCDGFile(filename, 0, out messages));
		}

		/// <summary>
		/// messages stays null when the file cannot be read, holds no more than one header's worth
		/// of bytes, or has no record at or after startindex.
		/// </summary>
		public bool ReadCDGFile(string filename, int startindex, out GPRSUDPFileManager.udpDataMessagesStruct[] messages)
		{
			bool returnValue = true;

			byte[] data = null;
			messages = null;
			try
			{
				FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
				BinaryReader reader = new BinaryReader(fileStream);
				reader.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
				if (fileStream.Length > 0)
				{
					data = reader.ReadBytes((int)fileStream.Length);
					returnValue = true;
				}
				reader.Close();
				fileStream.Close();
			}
			catch (Exception)
			{
			}

			if (returnValue && data != null)
			{
				GPRSUDPFileManager.CDGFileHeaderStruct header;
				header = new GPRSUDPFileManager.CDGFileHeaderStruct();

				int headerSize = Marshal.SizeOf(typeof(GPRSUDPFileManager.CDGFileHeaderStruct));
				if (data.Length > headerSize)
				{
					byte[] dataBlock = new byte[data.Length];

					int index = 0;
					int count = 0;	// count number of data packets
					int i;
					int startindexindex = 0;

					// count number of messages
					do
					{
						// The first pass counts records and remembers the byte offset of record
						// number startindex. The '#' markers are not checked; the walk ends when a
						// length is negative or runs past the data. Records with payloads 4 and 6
						// (46 bytes in total) give offsets 0 and 22 and a count of 2.
						if (count == startindex)
						{
							startindexindex = index;
						}

						// Shifts the rest of the data to the front of dataBlock so the header can
						// be read from offset 0.
						for (i = index; i < data.Length; i++)
						{
							dataBlock[i-index] = data[i];
						}

						CopyByteArrayIntoCDGHeader(dataBlock, ref header);
						if ((header.length < 0) || (header.length > (data.Length - index - headerSize)))
						{
							break;
						}
						// Another record is read only while more than 18 bytes remain after the
						// new offset.
						index+= headerSize + header.length;
						count++;
					} while (index < (data.Length - headerSize));

					// fill datablocks
					if ((count - startindex) > 0)
					{
						messages = new GPRSUDPFileManager.udpDataMessagesStruct[count - startindex];

						index = startindexindex;
						count = 0;
						do
						{
							for (i = index; i < data.Length; i++)
							{
								dataBlock[i-index] = data[i];
							}

							CopyByteArrayIntoCDGHeader(dataBlock, ref header);
							if ((header.length < 0) || (header.length > (data.Length - index - headerSize)))
							{
								break;
							}

							// Each payload byte is subtracted from the stored checksum. A nonzero
							// remainder keeps the slot but sets its message to null.
							messages[count].message = new Byte[header.length];
							for (i = 0; i < header.length; i++)
							{
								messages[count].message[i] = dataBlock[headerSize+i];
								header.checksum-= messages[count].message[i];
							}
							if (header.checksum != 0)
							{
								messages[count].message = null;
							}
							index+= headerSize + header.length;
							count++;
						}
						while (index < (data.Length - headerSize));
					}
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Returns 2 if the folder already exists, 1 if it was created and is then found, and 0
		/// otherwise, including on any exception. Callers treat any positive value as usable.
		/// </summary>
		public static int CreateFolder(string folder)
		{
			int returnCode = 0;
			DirectoryInfo di = new DirectoryInfo(folder);
			try
			{
				if (di.Exists) 
				{
					// Directory exists, no work to do
					returnCode = 2;
				}
				else
				{
					di.Create();
	
					if (new DirectoryInfo(folder).Exists)
					{
						returnCode = 1;
					}
				}
			}
			catch (Exception)
			{
				returnCode = 0;
			}

			return returnCode;
		}

		/// <summary>
		/// Holds one payload from a CDG record; it is null when that record's checksum did not
		/// match.
		/// </summary>
		public struct udpDataMessagesStruct
		{
			public byte[] message;
		};
	} // end of class
}
