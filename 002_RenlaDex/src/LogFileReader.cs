using System;
using System.IO;
using gcrdatabase;
using ConfigurationStore;
using timeConvert;
using serialComms;
using standardTypeByteArrayConversions;
using System.Linq;

namespace RenlaDex
{
	class LogFileReader
	{
		public LogFileReader() { }

		/// <summary>
		/// Both compare on fields 0, 2 and 3 as plain text, so timestamps sort correctly only if
		/// their text order matches time order. Each line needs at least four comma fields or an
		/// IndexOutOfRangeException is thrown.
		/// </summary>
		public static int CompareLogStringsNewest(string s1, string s2)
		{
			return CompareLogStrings(s1, s2);
		}

		public static int CompareLogStringsOldest(string s1, string s2)
		{
			return CompareLogStrings(s2, s1);
		}

		public static int CompareLogStrings(string s1, string s2)
		{
			char[] charSeparators = new char[]{','};
			string[] t1;
			string[] t2;
			t1 = s1.Split(charSeparators);
			t2 = s2.Split(charSeparators);

			//
			// First field is code (news or pressure)
			//
			if (t1[0] == t2[0])
			{
				//
				// Third field is timestamp (date).
				//
				if (t1[2] == t2[2])
				{
					return t1[3].CompareTo(t2[3]);
				}
				return t1[2].CompareTo(t2[2]);
			}
			return t1[0].CompareTo(t2[0]);
 		}
		public static int CompareLogStringsWithFileNumbersNewest(string s1, string s2)
		{
			return CompareLogStringsWithFileNumbers(s1, s2);
		}

		public static int CompareLogStringsWithFileNumbersOldest(string s1, string s2)
		{
			return CompareLogStringsWithFileNumbers(s2, s1);
		}

		/// <summary>
		/// Like CompareLogStrings but orders by file number (field 1) before the timestamp; the
		/// file number is compared as text, so "10" sorts before "9".
		/// </summary>
		public static int CompareLogStringsWithFileNumbers(string s1, string s2)
		{
			char[] charSeparators = new char[]{','};
			string[] t1;
			string[] t2;
			t1 = s1.Split(charSeparators);
			t2 = s2.Split(charSeparators);

			//
			// First field is code (news or pressure)
			//
			if (t1[0] == t2[0])
			{
				//
				// Second field is file number.
				//
				if (t1[1] == t2[1])
				{
					//
					// Third field is timestamp (date).
					//
					if (t1[2] == t2[2])
					{
						return t1[3].CompareTo(t2[3]);
					}
					return t1[2].CompareTo(t2[2]);
				}
				return t1[1].CompareTo(t2[1]);
			}
			return t1[0].CompareTo(t2[0]);
		}

		//
		// Works out number of lines with timestamps in the file.
		// Sorts them based on newest output first.
		// Skips over the first entry.
		//
		public void SortLog(string filename, bool returnnewest, out string[] sortedlines, out int sortedindex)
		{
			sortedindex = 0;
			sortedlines = null;

			try
			{
				// Any read error or short line caught below yields null and a count of zero.
				string[] lines = File.ReadAllLines(filename);

				//
				// Entries greater than 2 would mean that we have at least 2
				// valid entries to download. The first entry is skipped.
				//
				if (lines.Count() > 1)
				{
					//
					// Remove the first line, because it won't belong to us
					// anyway.
					//
					lines[0] = lines[1];

					if (returnnewest == true)
					{
						System.Array.Sort(lines, new System.Comparison<string>(CompareLogStringsNewest));
					}
					else
					{
						System.Array.Sort(lines, new System.Comparison<string>(CompareLogStringsOldest));
					}

					// Allocate array of as many lines as we have. Then we'll strip ones that
					// are the same time stamp after sorting.
					sortedlines = new string[lines.Length - 1];
					sortedindex = 0;
					string[] t1,t2;
					//
					// Do not include lines with matching timestamps.
					// This is necessary where we have multiple loggers in
					// one location because only one file is created and
					// both loggers output their input to it.
					//
					for (int i = 1; i < lines.Length; i++)
					{
						GetLineElements(lines[i-1], out t1); 
						GetLineElements(lines[i], out t2); 
						
						// Only the first field is compared, so consecutive lines are treated as
						// duplicates when field 0 matches and only the last of each run is kept.
						if (t1[0] != t2[0])
						{
							sortedlines[sortedindex++] = lines[i-1];
						}
					}
					// and add the last one
					sortedlines[sortedindex++] = lines[lines.Length - 1];		
				}
			} 
			catch (Exception e)
			{
				sortedindex = 0;
				sortedlines = null;
			}
		}
		//
		// Works out number of lines with timestamps in the file.
		// Sorts them based on newest output first then based on
		// logger file number.
		// Skips over the first entry.
		//
		public void SortLogWithFileNumbers(string filename, bool returnnewest, out string[] sortedlines, out int sortedindex)
		{
			sortedindex = 0;
			sortedlines = null;

			try
			{
				string[] lines = File.ReadAllLines(filename);

				//
				// Entries greater than 2 would mean that we have at least 2
				// valid entries to download. The first entry is skipped.
				//
				if (lines.Count() > 1)
				{
					//
					// Remove the first line, because it won't belong to us
					// anyway.
					//
					lines[0] = lines[1];

					if (returnnewest == true)
					{
						System.Array.Sort(lines, new System.Comparison<string>(CompareLogStringsWithFileNumbersNewest));
					}
					else
					{
						System.Array.Sort(lines, new System.Comparison<string>(CompareLogStringsWithFileNumbersOldest));
					}

					// Allocate array of as many lines as we have. Then we'll strip ones that
					// are the same time stamp after sorting.
					sortedlines = new string[lines.Length - 1];
					sortedindex = 0;
					string[] t1,t2;
					//
					// Do not include lines with matching timestamps.
					// This is necessary where we have multiple loggers in
					// one location because only one file is created and
					// both loggers output their input to it.
					//
					for (int i = 1; i < lines.Length; i++)
					{
						GetLineElements(lines[i-1], out t1); 
						GetLineElements(lines[i], out t2); 
						
						// A line is kept when the next line differs in field 0 or in the file
						// number, so each logger's entries are kept separately.
						if (t1[0] != t2[0] || t1[1] != t2[1])
						{
							sortedlines[sortedindex++] = lines[i-1];
						}
					}
					// and add the last one
					sortedlines[sortedindex++] = lines[lines.Length - 1];		
				}
			} 
			catch (Exception e)
			{
				sortedindex = 0;
				sortedlines = null;
			}
		}

		/// <summary>
		/// Splits a line on commas and trims each field; a null line gives null fields.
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
