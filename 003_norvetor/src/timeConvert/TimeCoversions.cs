using System;
using System.Runtime.InteropServices;

namespace timeConvert
{
    /// <summary>
    /// Time and date conversions using UTC time.
    /// </summary>
    public class TimeCoversions
    {
        [DllImport("coredll.dll")]
        private static extern void GetSystemTime(ref SYSTEMTIME lpSystemTime);

        [DllImport("coredll.dll")]
        private static extern uint SetSystemTime(ref SYSTEMTIME lpSystemTime);

        private struct SYSTEMTIME
        {
            public ushort wYear;
            public ushort wMonth;
            public ushort wDayOfWeek;
            public ushort wDay;
            public ushort wHour;
            public ushort wMinute;
            public ushort wSecond;
            public ushort wMilliseconds;
        }

        /// <summary>
        /// Private, so the class is only used through its static members.
        /// </summary>
        private TimeCoversions()
        {
            SYSTEMTIME timeStruct;
            timeStruct.wYear = 0;
            timeStruct.wMonth = 0;
            timeStruct.wDayOfWeek = 0;
            timeStruct.wDay = 0;
            timeStruct.wHour = 0;
            timeStruct.wMinute = 0;
            timeStruct.wSecond = 0;
            timeStruct.wMilliseconds = 0;
        }


        /// <summary>
        /// Ticks per second for both file times and DateTime ticks, each tick being 100
        /// nanoseconds.
        /// </summary>
        public static long tickSecond = 10000000;
        public static long tickDay = tickSecond * 86400;
        public static long secondsInADay = 86400;
        /// <summary>
        /// convert the seconds integer to a date time arra
        /// </summary>
        /// <param name="time"></param>
        /// <param name="zeroYear"></param>
        /// <param name="timeArray"></param>
        public static void SecondsToTimeArraySMHDMY(long time, int zeroYear, int[] timeArray)
        {
            // The layout is [0] seconds, [1] minutes, [2] hours, [3] day, [4] month, [5] year. The
            // array needs at least six elements.
            SecondsToDateComponents(time, zeroYear, out timeArray[3], out timeArray[4], out timeArray[5]);
            SecondsToTimeComponents(time, zeroYear, out timeArray[0], out timeArray[1], out timeArray[2]);
        }
        /// <summary>
        /// convert the ticks integer to a date time arra
        /// </summary>
        /// <param name="time"></param>
        /// <param name="timeArray"></param>
        public static void TicksToTimeArraySMHDMY(long time, int[] timeArray)
        {
            // The file time is read as UTC, using the same six-element layout.
            TicksToDateComponents(time, out timeArray[3], out timeArray[4], out timeArray[5]);
            TicksToTimeComponents(time, out timeArray[0], out timeArray[1], out timeArray[2]);
        }
        /// <summary>
        /// returns the time in tic 
        /// </summary>
        /// <param name="timeDateArray"></param>
        /// <returns></returns>
        public static long TimeArraySMHDMYToTicks(int[] timeDateArray)
        {
            // Reads the same six-element layout that the two methods above fill.
            return (TimeDateToTicks(timeDateArray[0], timeDateArray[1],
                timeDateArray[2], timeDateArray[3], timeDateArray[4], timeDateArray[5]));
        }

        /// <summary>
        /// Convert time and date from discrete integers to a 64 bit tick integers
        /// used to represent time and date in P.I modules. Parameters day, month  and year 
        /// are clamped rather than abused so we get a valid time representation
        /// </summary>
        /// <param name="seconds">The number of seconds</param>
        /// <param name="minutes">the number of minutes</param>
        /// <param name="hours">the number of hours</param>
        /// <param name="day">the day of the month (clamped to 1 to 31)</param>
        /// <param name="month">the month of the year (clamped between  1 and 12)</param>
        /// <param name="year">the year, small values are offset into a full year</param>
        /// <returns>the UTC time as a file time</returns>
        public static long TimeDateToTicks(int seconds, int minutes, int hours,
            int day, int month, int year)
        {
            // Years 0 to 100 become 2000 to 2100.
            if (year <= 100)
            {
                year += 2000;
            }
            // Years 101 to 200 become 2001 to 2100, so 150 becomes 2050. A year already moved by
            // the step above is past 200 and is left alone.
            if(year <= 200)
            {
                year += 1900;
            }
            if (month <= 0 || month > 12)
            {
                month = 1;
            }
			
            // Only the range 1 to 31 is checked here.
            if (day <= 0 || day > 31)
            {
                day = 1;
            }
			
            // Hours are not checked and nothing is caught, so values such as 25 hours or 31 April
            // throw ArgumentOutOfRangeException to the caller.
            DateTime dateTime = new DateTime(year, month, day,
                hours, minutes, seconds,
                DateTimeKind.Utc);
            // The kind is Utc, so no offset is applied.
            return (dateTime.ToFileTimeUtc());
        }

        /// <summary>
        /// convert the date in day month year format to ticks
        /// </summary>
        /// <param name="day">the day of the months counts from 1 to number of days in month</param>
        /// <param name="month">the month of the year from 1 to 12</param>
        /// <param name="year">the year component as a full four digit year</param>
        /// <returns>long - the number of ticks representing the date</returns>
        public static long DateToTicks(int day, int month, int year)
        {
            return (TimeDateToTicks(0, 0, 0, day, month, year));

        }
 
        
        /// <summary>
        /// convert hours minutes seconds to tics. This is the number of ticks representing the seconds elapsed through the day
        /// </summary>
        /// <param name="seconds">the number of seconds counts from 0 to 59</param>
        /// <param name="minutes">the number of minutes counts from 0 to 59</param>
        /// <param name="hours">the number of hours counts from 0 to 23</param>
        /// <returns>long - the number of ticks representing the time</returns>
        public static long TimeToTicks(int seconds, int minutes, int hours)
        {
            // Takes the difference from midnight on the same fixed date, giving ticks since
            // midnight. For example, 1 h 2 min 30 s is 3750 s, which is 37,500,000,000 ticks.
            return (TimeDateToTicks(seconds, minutes, hours, 1, 2, 2010) - TimeDateToTicks(0, 0, 0, 1, 2, 2010));
        }

        /// <summary>
        /// convert hours minutes seconds to tics. This is the number of ticks representing the seconds elapsed through the day
        /// </summary>
        /// <param name="millisecs">the number of milliseconds</param>
        /// <param name="seconds">the number of seconds counts from 0 to 59</param>
        /// <param name="minutes">the number of minutes counts from 0 to 59</param>
        /// <param name="hours">the number of hours counts from 0 to 23</param>
        /// <returns>long - the number of ticks representing the time</returns>
        public static long TimeToTicks(int millisecs, int seconds, int minutes, int hours)
        {
            long timeValue;
            double millisecsDouble;
            timeValue = TimeDateToTicks(seconds, minutes, hours, 1, 2, 2010) - TimeDateToTicks(0, 0, 0, 1, 2, 2010);
            // 250 ms gives 0.25 × 10,000,000 = 2,500,000 ticks. The cast drops any fraction of a
            // tick.
            millisecsDouble = millisecs / 1000.0;
            return (timeValue + (long)(millisecsDouble * tickSecond));

        }

        /// <summary>
        /// convert from ticks representing a date to then components of the date
        /// corresponding to a DMY format day month year arranged from most significant to least significant
        /// </summary>
        /// <param name="time">The date represented as a UTC file time</param>
        /// <param name="day">the day of the days counts from 1 to number of days in month</param>
        /// <param name="month">the month of the year from 1 to 12</param>
        /// <param name="year">the year component as a full four digit year</param>
        /// <returns>day of the week from 0 to 6 where day 0 == Sunday</returns>
        public static int TicksToDateComponents(long time, out int day, out int month, out int year)
        {
            // FromFileTimeUtc keeps UTC, so the components are UTC. Negative values throw
            // ArgumentOutOfRangeException.
            DateTime convDateTime = DateTime.FromFileTimeUtc(time);
            day = convDateTime.Day;
            month = convDateTime.Month;
            year = convDateTime.Year;
            return (int)convDateTime.DayOfWeek;
        }

        /// <summary>
        /// returns the time given by time converted to hours noinutes and seconds 
        /// through the day from 0 to 23
        /// </summary>
        /// <param name="time">The date represented as a UTC file time</param>
        /// <param name="seconds">the number of seconds counts from 0 to 59</param>
        /// <param name="minutes">the number of minutes counts from 0 to 59</param>
        /// <param name="hours">the number of hours counts from 0 to 23</param>
        /// <returns>nothing</returns>
        public static void TicksToTimeComponents(long time, out int seconds,
            out int minutes, out int hours)
        {
            DateTime convDateTime = DateTime.FromFileTimeUtc(time);
            seconds = convDateTime.Second;
            minutes = convDateTime.Minute;
            hours = convDateTime.Hour;        
        }

        /// <summary>
        /// Convert the time in seconds to the date expressed as days, months 
        /// and years from zero year
        /// </summary>
        /// <param name="timeSeconds">time in as number of seconds from the zero year</param>
        /// <param name="zeroYear">the zero year as a full four digit year, 1980 is a good year to
        /// choose for pay systems etc.</param>
        /// <param name="day">day of the month from 1 to 31</param>
        /// <param name="month">month of the year from 1 to 12</param>
        /// <param name="year">the full four digit year</param>
        /// <returns>day of the week from 0 to 6 where day 0 == Sunday</returns>
        public static int SecondsToDateComponents(long timeSeconds, int zeroYear,
                    out int day, out int month, out int year)
        {
            // The base is midnight on 1 January of zeroYear. With zeroYear 1980, 86,400 seconds
            // gives 2 January 1980 00:00:00. Results outside the DateTime range throw.
            DateTime timeDate = new DateTime(zeroYear, 1, 1);
            timeDate = timeDate.AddSeconds(timeSeconds);
            day = timeDate.Day;
            month = timeDate.Month;
            year = timeDate.Year;
            return (int)timeDate.DayOfWeek;
        }

        /// <summary>
        /// Convert the time in seconds to the time in hours minutes and seconds
        /// </summary>
        /// <param name="timeSeconds">the time as seconds from the zero year</param>
        /// <param name="zeroYear">the zero year as a full four digit year</param>
        /// <param name="seconds">the seconds from zero to 59</param>
        /// <param name="minutes">the minutes from zero to 59</param>
        /// <param name="hours">the hours from zero to 23</param>
        public static void SecondsToTimeComponents(long timeSeconds, int zeroYear,
            out int seconds, out int minutes, out int hours)
        {
            // Uses the same base as SecondsToDateComponents, so these components belong to the
            // date it returns.
            DateTime timeDate = new DateTime(zeroYear, 1, 1);
            timeDate = timeDate.AddSeconds(timeSeconds);
            seconds = timeDate.Second;
            minutes = timeDate.Minute;
            hours = timeDate.Hour;            
        }
        /// <summary>
        /// convert from ticks to a time string for display
        /// </summary>
        /// <param name="time">Time expressed as a UTC file time.</param>
        /// <param name="timeString">string to recieve converted time</param>
        /// <param name="includeSeconds">Include seconds in time string */
        /// <param name="includeMilliseconds">Include millisecond in time string */
        /// <param name="pcTimeFormat">true  - use PC format time strings where possible, if false use hh:mm (24 hour clock)  */
        public static int TicksToTimeString(long time, out string timeString, bool includeSeconds,
                                 bool includeMilliseconds, bool pcTimeFormat)
        {
            timeString = "";
            try
            {
                // An invalid file time throws here and the exception is swallowed, leaving
                // timeString empty. 0 is returned either way.
                DateTime convDateTime = DateTime.FromFileTimeUtc(time);
                if (pcTimeFormat)
                {
                    if (!includeSeconds)
                    {
                        timeString = convDateTime.ToShortTimeString();
                    }
                    else
                    {
                        timeString = convDateTime.ToLongTimeString();
                    }

                }
                else
                {
                    // Fixed 24-hour form with zero padding, so 9:05:07 gives "09:05:07".
                    timeString = convDateTime.Hour.ToString("00") + ":" + convDateTime.Minute.ToString("00");
                    if (includeSeconds)
                    {
                        timeString += ":" + convDateTime.Second.ToString("00");
                    }
                }

                // Milliseconds are added only together with seconds.
                if ((includeSeconds) && (includeMilliseconds))
                {
                    // The sub-second part comes from the raw ticks. For example, 1,234,567 ticks
                    // past the second gives 123, shown as ".123".
                    long milliseconds = time % tickSecond;
                    milliseconds *= 1000;
                    milliseconds /= tickSecond;
                    string dateTimeMilliseconds = milliseconds.ToString("000", System.Globalization.CultureInfo.InvariantCulture);
                    timeString += ".";
                    timeString += dateTimeMilliseconds;
                }
            }
            catch (Exception)
            {
            }
            return 0;
        }

        /// <summary>
        /// Convert a number of DateTime ticks into a time string
        /// </summary>
        /// <param name="time"></param>
        /// <param name="timeString"></param>
        /// <param name="includeSeconds"></param>
        /// <param name="includeMilliseconds"></param>
        /// <returns>0 if success</returns>
        public static int IntToTimeString(long time, out string timeString, bool includeSeconds, bool includeMilliseconds)
        {
            // Takes DateTime ticks counted from year 1, not a file time. Out-of-range values
            // throw.
            DateTime convDateTime = new DateTime(time, DateTimeKind.Utc);
            if (!includeSeconds)
            {
            timeString = convDateTime.ToShortTimeString();
            }
            else
            {
                timeString = convDateTime.ToLongTimeString();
                if(includeMilliseconds)
                {
                    long milliseconds = time % tickSecond;
                    milliseconds *= 1000;
                    milliseconds /= tickSecond;
                    string dateTimeMilliseconds = milliseconds.ToString("000", System.Globalization.CultureInfo.InvariantCulture);
                    timeString += ".";
                    timeString += dateTimeMilliseconds;                
                }
            }
            return 0;
        }

        /// <summary>
        /// Convert time in short date format
        /// </summary>
        /// <param name="date_value">time as a UTC file time</param>
        /// <param name="dateString">converted time in string format</param>
        /// <returns>int = day of the week as number 0 is Sunday, 6 = Saturday</returns>
        public static int TicksToDateString(long date_value, out string dateString)
        {
			int dayOfTheWeek = 0;
			
			try
			{
				DateTime convDateTime = DateTime.FromFileTimeUtc(date_value);
				dateString = convDateTime.ToShortDateString();
				// When a calendar name is set, the text comes from CalendarConvert instead of the
				// culture pattern.
				if (CalendarConvertor.CalendarConvert.GetCalendarName().Length > 0)
				{
                    dateString = CalendarConvertor.CalendarConvert.GetInstance().GetDateString(convDateTime.Day, convDateTime.Month, convDateTime.Year);
				}
				dayOfTheWeek = (int) convDateTime.DayOfWeek;
			}
			catch (Exception)
			{
				// Any failure, including one from CalendarConvert, gives this fixed string and
				// returns 0, the same value as Sunday.
				dateString = "01/01/1970";
			}
            return dayOfTheWeek;
        }

        /// <summary>
        /// convert the components of a date as bytes  day month year to a long string
        /// </summary>
        /// <param name="day">day of the month from 0 to 31</param>
        /// <param name="month">month of the year from 0 to 11</param>
        /// <param name="year">year from 0ish on</param>
        /// <param name="dateString">output string</param>
        public static void DateComponentsToLongDateString(byte day, byte month, byte year, out string dateString)
        {
            // The byte month is passed on unchanged, so 1 to 12 name January to December and 0 is
            // clamped to January.
            TicksToLongDateString(DateToTicks(day, month, year), out dateString);
        }

        /// <summary>
        /// convert the components of a date as bytes  day month year to a shortdate string
        /// </summary>
        /// <param name="day">day of the month from 0 to 31</param>
        /// <param name="month">month of the year from 0 to 11</param>
        /// <param name="year">year from 0ish on</param>
        /// <param name="dateString">output string</param>
        public static void DateComponentsToDateString(byte day, byte month, byte year, out string dateString)
        {
            TicksToDateString(DateToTicks(day, month, year), out dateString);
        }
		
        /// <summary>
        /// Convert time in long date format
        /// </summary>
        /// <param name="date_value">time as a UTC file time</param>
        /// <param name="dateString">converted time in string format</param>
        /// <returns>int = day of the week as number 0 is Sunday, 6 = Saturday</returns>
        public static int TicksToLongDateString(long date_value, out string dateString)
        {
           // An invalid file time throws to the caller, since nothing is caught here.
           DateTime convDateTime = DateTime.FromFileTimeUtc(date_value);
           dateString = convDateTime.ToLongDateString();
			if (CalendarConvertor.CalendarConvert.GetCalendarName().Length > 0)
			{
				 dateString = CalendarConvertor.CalendarConvert.GetInstance().GetDateString(convDateTime.Day, convDateTime.Month, convDateTime.Year);
			}
            return (int)convDateTime.DayOfWeek;
        }

        /// <summary>
        /// convert ticks to short date string using .net DateTime short date string field
        /// </summary>
        /// <param name="date_value">a number of DateTime ticks</param>
        /// <param name="dateString">output string to receive short date string</param>
        /// <returns>int - day of week</returns>
        public static int IntToDateString(long date_value, out string dateString)
        {
           DateTime convDateTime = new DateTime(date_value, DateTimeKind.Utc); 
           dateString = convDateTime.ToShortDateString();
		   if (CalendarConvertor.CalendarConvert.GetCalendarName().Length > 0)
		   {
               dateString = CalendarConvertor.CalendarConvert.GetInstance().GetDateString(convDateTime.Day, convDateTime.Month, convDateTime.Year);
		   }
            return (int)convDateTime.DayOfWeek;
        }
        /// <summary>
        /// 1 to 7 map to Sunday through Saturday, one above the DayOfWeek values the date methods
        /// return. Any other value gives "Sat".
        /// </summary>
        public static string GetWeekDayNumberName(int weekDay)
        {
            string day;
            switch (weekDay)
            {
                case 1:
                    day = "Sun";
                    break;
                case 2:
                    day = "Mon";
                    break;
                case 3:
                    day = "Tues";
                    break;
                case 4:
                    day = "Wed";
                    break;
                case 5:
                    day = "Thur";
                    break;
                case 6:
                    day = "Fri";
                    break;
                case 7:
                default:
                    day = "Sat";
                    break;
            }

            return day;
        }

    }


}
