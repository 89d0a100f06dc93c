/*
 * Reads a text file one line at a time and splits each line on commas into trimmed fields, with no
 * handling of quotes. Open must succeed before ReadLine is called, and Close ends the read.
 */
using System;
using System.IO;

namespace RenlaDex
{
	class CSVReader
	{
		public CSVReader() { }

		TextReader readFile;
			
		/// <summary>
		/// Returns false instead of throwing when the file cannot be opened, and then readFile is
		/// not set.
		/// </summary>
		public bool Open(string filename)
		{
			bool retVal = true;

			try
			{
				readFile = new StreamReader(filename);
			}
			catch (Exception e)
			{
				retVal = false;
			}

			return retVal;
		}

		public void Close()
		{
			try
			{
				readFile.Close();
			}
			catch (Exception e)
			{
			}
		}

		/// <summary>
		/// Returns false with fields left null at end of file. A blank line still returns true,
		/// with a single empty field.
		/// </summary>
		public bool ReadLine(out string[] fields)
		{
			bool retVal = false;
			string fileLine;
			fields = null;

			fileLine = readFile.ReadLine();
			if (fileLine != null)
			{
				GetLineElements(fileLine, out fields);
				retVal = true;
			}
			return retVal;
		}

		/// <summary>
		/// For example, " a , b,,c " becomes "a", "b", "", "c": the outer spaces and the spaces
		/// around each field are removed, and empty fields are kept.
		/// </summary>
		public void GetLineElements(string fileLine, out string[] fields)
		{
			int index;
			char[] splitChars = new char[]{','};

			fields = null;
			if (fileLine != null)
			{
				fileLine = fileLine.TrimStart();
				fileLine = fileLine.TrimEnd();
				fields = fileLine.Split(splitChars);
				for (index = 0; index < fields.Length; index++)
				{
					fields[index] = fields[index].TrimStart();
					fields[index] = fields[index].TrimEnd();
				}
			}
		}
	}
}
