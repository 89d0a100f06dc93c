/*
 * Converts between Gregorian dates and lookup strings using an XML calendar file whose path is
 * kept in a static field set by SetCalendarFileName. The one shared instance, reached through
 * GetInstance, loads the file once in its private constructor. The file name must therefore be set
 * before the first GetInstance call, and a later name change only takes effect after
 * LoadCalendarConvert is called again. Loading reads the file twice: once to count the Date
 * elements under CalendarLookup, and once to fill two parallel arrays of equal length, where the
 * Gregorian text at index i pairs with the lookup text at index i. GetGregorianDateComponents and
 * GetDateString then search these arrays linearly, in opposite directions.
 */
using System;
using System.Xml;

namespace CalendarConvertor
{
    public class CalendarConvert
    {
        /// <summary>
        /// Shared by every instance and by the parameterless GetCalendarName; null until
        /// SetCalendarFileName is called.
        /// </summary>
        private static string fileName;
        /// <summary>
        /// Gregorian dates as dd/mm/yyyy text, parallel to dateArrayLookup; stays null until a load
        /// finds at least one Date element.
        /// </summary>
        private string[] dateArrayGregorian;
        private string[] dateArrayLookup;
        /// <summary>
        /// Set by Nested.GetSingleton and reused by it, so GetInstance always yields this one
        /// object once it exists.
        /// </summary>
        private static CalendarConvert singleton = null;

        /// <summary>Gets the calendar nama.</summary>
        /// <returns>Returns the calendar name from the current calendar file</returns>
        public static string GetCalendarName()
        {
            // Reads the name from whatever file is set now, which need not be the file the
            // instance loaded.
            return CalendarConvert.GetCalendarName(CalendarConvert.fileName);
        }

        /// <summary>
        ///Gets the calendar nama.
        ///
        /// </summary>
        /// <param name="calendarFileName">(I) Explicetly specifies the calendar file name</param>
        /// <returns>Returns the calendar name from the specified calendar file.</returns>
        public static string GetCalendarName(string calendarFileName)
        {
            // The empty string doubles as "not found": it is returned for a null or empty file
            // name, a missing LookupName element or any read error.
            string s = "";
            bool flag = false;
            if ((calendarFileName != null) && (calendarFileName.Length > 0))
            {
                XmlTextReader xmlTextReader = new XmlTextReader(calendarFileName);
                // External resources referenced by the file, such as a DTD, are not resolved.
                xmlTextReader.XmlResolver = null;
                XmlReaderSettings settings = new XmlReaderSettings();
                XmlReader r = XmlReader.Create((XmlReader)xmlTextReader, settings);
                try
                {
                    // Stops as soon as a non-empty name has been read; an empty LookupName does
                    // not end the loop.
                    while (r.Read() && (s == ""))
                    {
                        if (r.IsStartElement())
                        {
                            string name = r.Name;
                            if (name != null)
                            {
                                if (!(name == "CalendarLookup"))
                                {
                                    if (name == "LookupName")
                                    {
                                        // Only a LookupName seen after the CalendarLookup start
                                        // tag counts; one appearing earlier is skipped.
                                        if (flag)
                                            s = r.ReadElementContentAsString();
                                    }
                                }
                                else
                                    flag = true;
                            }
                        }
                    }
                    r.Close();
                }
                catch (System.Exception)
                {
                }
            }
            return s;
        }

        /// <summary>
        /// Only stores the path; it neither reads the file nor reloads the instance that is already
        /// loaded.
        /// </summary>
        public static void SetCalendarFileName(string calendarFileName)
        {
            CalendarConvert.fileName = calendarFileName;
        }


        /// <summary>Gets the Gregorian date components of a lookup date.</summary>
        ///  <param name="lookupDate">(I) Lookup string to identify lookup date</param>
        ///  <param name="day">(O) Day of the month</param>
        ///  <param name="month">(O) Month of the year</param>
        ///  <param name="year">(O) Calendar year</param>
        ///  <returns>Returns true if the lookup date was found.</returns>
        public bool GetGregorianDateComponents(  string lookupDate,
                                                out int day, 
                                                out int month, 
                                                out int year)
        {
            // Outputs default to 1/1/2000 so they are defined when no entry matches.
            bool result = false;
            day = 1;
            month = 1;
            year = 2000;

            {
                // The first matching lookup wins, because the loop ends once result is true.
                for (int i = 0; (i < this.dateArrayLookup.Length) && (result == false); i++)
                {
                    if (this.dateArrayLookup[i] == lookupDate)
                    {
                        // Fixed positions assume the dd/mm/yyyy layout: for "25/12/2023",
                        // Remove(2, 8) leaves "25", removing 3 and then 5 characters leaves "12",
                        // and removing the first 6 leaves "2023".
                        string s;
                        s = this.dateArrayGregorian[i];
                        s = s.Remove(2, 8);
                        day = Convert.ToInt32(s);

                        s = this.dateArrayGregorian[i];
                        s = s.Remove(0, 3);
                        s = s.Remove(2, 5);
                        month = Convert.ToInt32(s);

                        s = this.dateArrayGregorian[i];
                        s = s.Remove(0, 6);
                        year = Convert.ToInt32(s);
                        result = true;

                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Two-pass load: the first pass only counts Date elements, the arrays are then sized and
        /// filled with empty strings, and the second pass writes the attribute values into them. It
        /// returns false, leaving any earlier arrays in place, when the file is unset, unreadable
        /// or has no Date element.
        /// </summary>
        public bool LoadCalendarConvert()
        {
            long dateCount = this.LoadCalendarConvert(CalendarConvert.fileName, false);

            if (dateCount > 0)
            {
                this.dateArrayGregorian = new string[dateCount];
                this.dateArrayLookup = new string[dateCount];
                for (int i = 0; i < dateCount; i++)
                {
                    this.dateArrayGregorian[i] = "";
                    this.dateArrayLookup[i] = "";
                 }

                // Second pass; its count is not checked, so slots it does not reach stay empty
                // strings.
                this.LoadCalendarConvert(CalendarConvert.fileName);
            }
            return (dateCount > 0);
        }

           private long LoadCalendarConvert(string fileName)
           {
            return this.LoadCalendarConvert(fileName, true);
           }

        /// <summary>
        /// With storeCalendarConvert false it only counts. With true it also stores, and then the
        /// arrays must already be sized to at least the first pass's count, since dateCount indexes
        /// them directly. Any exception ends the read silently and returns the count reached so
        /// far.
        /// </summary>
        private long LoadCalendarConvert(string calendarFileName, bool storeCalendarConvert)
        {
            long dateCount = 0;
            bool foundStart = false;
            if ((calendarFileName != null) && (calendarFileName.Length > 0))
            {
                XmlTextReader xmlTextReader = new XmlTextReader(calendarFileName);
                xmlTextReader.XmlResolver = null;
                XmlReaderSettings settings = new XmlReaderSettings();

                XmlReader r = XmlReader.Create(xmlTextReader, settings);
                try
                {
                    while (r.Read())
                    {
                        if (r.IsStartElement())
                        {
                            string s = r.Name;
                            switch (s)
                            {
                                case "CalendarLookup":
                                    // Date elements are counted only after this start tag has been
                                    // seen; the flag is never cleared.
                                    foundStart = true;
                                    break;
                                case "LookupName":
                                    if (foundStart)
                                    {
                                        s = r.ReadElementContentAsString();
                                    }
                                    break;
                                case "Date":
                                    if (foundStart)
                                    {
                                        if (storeCalendarConvert)
                                        {
                                            if ((this.dateArrayGregorian != null) &&
                                            (this.dateArrayLookup != null))
                                            {
                                                // The lookup text at index dateCount pairs with this
                                                // Gregorian text, forming the entry that both search
                                                // methods use.
                                                this.dateArrayGregorian[dateCount] = r.GetAttribute("Gregorian");
                                                this.dateArrayLookup[dateCount] = r.GetAttribute("Lookup");
                                            }
                                        }
                                        dateCount++;
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    r.Close();
                }
                catch (Exception)
                {
                }
            }
            return dateCount;
        }


        
        /// <summary>
        /// Zero until a load has succeeded.
        /// </summary>
        public int GetLookupLength()
        {
            int length = 0;
            if(this.dateArrayLookup != null)
            {
                length = this.dateArrayLookup.Length;
            }
            return length;
        }

        /// <summary>
        /// Returns an empty string when nothing is loaded or when index is at or past the end.
        /// </summary>
        public string GetLookupDate(int index)
        {
            string result = "";
            if((this.dateArrayLookup != null) && (this.dateArrayLookup.Length > index))
            {
                result = this.dateArrayLookup[index];
            }
            return result;
        }

        /// <summary>Gets the lookup date for a Gregorian date, years below 1000 being taken as 2000 onwards.</summary>
        /// <param name="day">(I) Day of the month.</param>
        /// <param name="month">(I) Month of the year.</param>
        /// <param name="year">(I) Calendar year.</param>
        /// <returns>Returns the lookup date, or the dd/mm/yyyy string if none is found</returns>
        public string GetDateString(int day, int month, int year)
        {
            // Years below 1000 are moved into 2000 onwards, so 24 becomes 2024; 1000 and above are
            // kept as given.
            if(year < 1000)
            {
                year += 2000;
            }
            string dayStr = Convert.ToString(day);
            string monthStr = Convert.ToString(month);
            string yearStr = Convert.ToString(year);
            string dateStr = "";
            string result = "";
            // Day and month are zero-padded to two digits to match the stored text, but the year
            // is not, so it must already have four digits to match. Example: (3, 7, 24) gives
            // "03/07/2024".
            if(dayStr.Length == 1)
            {
                dateStr += "0";
            }
            dateStr += dayStr;
            dateStr += "/";

            if(monthStr.Length == 1)
            {
                dateStr += "0";
            }

            dateStr += monthStr;
            dateStr += "/";
            dateStr += yearStr;
            result = dateStr;
            if(this.dateArrayGregorian != null)
            {
                // There is no early exit, so when several entries share the date the last one's
                // lookup is returned; with no match the formatted date itself is returned.
                for(int i = 0; i < this.dateArrayGregorian.Length; i++)
                {
                    if(this.dateArrayGregorian[i] == dateStr)
                    {
                        result = this.dateArrayLookup[i];
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Private, so the only instance is the one built through Nested; building it loads the
        /// currently set calendar file.
        /// </summary>
        private CalendarConvert()
        {
            this.LoadCalendarConvert();
        }

        public static CalendarConvert GetInstance()
        {
            return Nested.Instance;
        }
        /// <summary>
        /// The runtime runs Nested's static constructor once, on first access to Instance, which
        /// delays creating the instance until GetInstance is first called.
        /// </summary>
        private class Nested
        {
            static Nested()
            {
                instance = GetSingleton();
            }

            static CalendarConvert instance;
            internal static CalendarConvert Instance
            {
                get
                {
                    // Fallback for a null instance; GetSingleton reuses the outer static field, so
                    // both paths give the same object.
                    if (instance == null)
                        instance = GetSingleton();
                    return instance;
                }
            }

            private static CalendarConvert GetSingleton()
            {
                if (singleton == null)
                    singleton = new CalendarConvert();
                return singleton;
            }
        }
    }
}
