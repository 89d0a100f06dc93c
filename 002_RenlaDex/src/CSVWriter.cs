/*
 * Builds comma-separated lines in memory, one field at a time, and writes each finished line to a
 * file opened by Open. It also builds date-stamped log file names. fileLine is the shared buffer:
 * WriteFirstField resets it, WriteNextField extends it, and WriteLine or WriteLastField writes it
 * out.
 */
using System;
using System.IO;

namespace RenlaDex
{
	/// <summary>
	/// What CSVWriter.Open opened; it returns -1 when it fails.
	/// </summary>
	enum CSVGenericReturnCodes
	{
		CSV_returnNoPreOpenedFile = 1,
		CSV_returnOpenExistingFileOK = 2
	}

	class CSVWriter
	{
		public CSVWriter(){}

		TextWriter writeFile;
		string fileLine;

		/// <summary>
		/// Produces folder\typeYYYYMMDD.csv from the UTC date moved back daysAgo days. A daysAgo of
		/// 0 gives today's UTC date.
		/// </summary>
		public string CreateDailyLogFilename(string logFolder, string logType, int daysAgo)
		{
			DateTime  currentTime = DateTime.UtcNow;
			currentTime = currentTime.AddDays(-daysAgo);

			return logFolder + "\\" + logType 
				+ currentTime.Year.ToString("0000") 
				+ currentTime.Month.ToString("00") 
				+ currentTime.Day.ToString("00")
				+ ".csv";
		}

		/// <summary>
		/// Returns 2 only when appending to a file that already exists. It returns 1 when a new
		/// file is created or an existing one is overwritten, and -1 when the StreamWriter cannot
		/// be created.
		/// </summary>
		public int Open(string filename, bool append)
		{
			int retVal = -1;

			//
			// if we are expected to append to the file 
			// and the file exists, the return we are opening
			// an existing file.
			//
			if (System.IO.File.Exists(filename))
			{
				if(append)
				{
					retVal = (int) CSVGenericReturnCodes.CSV_returnOpenExistingFileOK;
				}
			}

			try
			{
				writeFile = new StreamWriter(filename, append); 
				if (retVal == -1)
				{
					retVal = (int) CSVGenericReturnCodes.CSV_returnNoPreOpenedFile;
				}
			}
			catch (Exception e)
			{
				retVal = -1;
			}

			return retVal;
		}

		public void Close()
		{
			try
			{
				writeFile.Close();
			}
			catch (Exception e)
			{
			}
		}

		/// <summary>
		/// WriteFirstField("a"), WriteNextField("b") and WriteLastField("c") write "a, b, c". An
		/// empty first value leaves the buffer empty, so the field after it gets no leading
		/// separator.
		/// </summary>
		public void WriteFirstField(string valueString)
		{
			fileLine = "";
			WriteNextField(valueString);
		}

		public void WriteNextField(string valueString)
		{
			if (fileLine.Length > 0)
			{
				fileLine += ", ";
			}
			fileLine += valueString;
		}

		public void WriteLastField(string valueString)
		{
			WriteNextField(valueString);
			WriteLine();
		}
			
		/// <summary>
		/// The buffer is not cleared after writing. Fields added next without WriteFirstField are
		/// appended to the line that was already written.
		/// </summary>
		public void WriteLine()
		{
			try
			{
				writeFile.WriteLine(fileLine);
			}
			catch (Exception e)
			{
			}
		}

		/// <summary>
		/// Get and Set let a caller read or replace the pending line before WriteLine.
		/// </summary>
		public string GetFileLine()
		{
			return fileLine;
		}
		 
		public void SetFileLine(string line)
		{
			fileLine = line;
		}
	}
}
