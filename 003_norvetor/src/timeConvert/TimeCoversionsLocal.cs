using System;
using System.Runtime.InteropServices;

namespace timeConvert
{
    /// <summary>
    /// Time and date conversions using local time.
    /// </summary>
    public class TimeCoversionsLocal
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
        private TimeCoversionsLocal()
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
        
        public static long GetCurrentTimeTicks()
        {
            // ToFileTime converts the local time to UTC first, so the result does not depend on
            // the local offset.
            return (DateTime.Now.ToFileTime());
        }

        public static long GetCurrentLoggingTimeTicks()
        {
            long currentTime = DateTime.Now.ToFileTime();
            // During daylight saving time one hour is taken off, which is 3600 × 10,000,000 =
            // 36,000,000,000 ticks. That gives standard time wherever the saving is one hour.
            if (DateTime.Now.IsDaylightSavingTime())
            {
                // This is the tickSecond of TimeCoversions, which holds the same 10,000,000.
                currentTime -= (3600 * TimeCoversions.tickSecond);
            }
            return currentTime;
        }

        public static DateTime GetCurrenLoggingTimeNow()
        {
            DateTime currentTime = DateTime.Now;

            // The same one-hour correction as GetCurrentLoggingTimeTicks, applied to a DateTime.
            if (DateTime.Now.IsDaylightSavingTime())
            {
                TimeSpan hourSpan = new TimeSpan(1, 0, 0);
                currentTime = currentTime.Subtract(hourSpan);
            }
            return currentTime;
        }
        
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
            // The file time is read as local time, using the same six-element layout.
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
            // Reads the same six-element layout. The result is 0 wherever TimeDateToTicks fails.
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
        /// <param name="year">the year, values up to 100 are taken as years from 2000</param>
        /// <returns>the local time as a file time, 0 if the date is not valid</returns>
        public static long TimeDateToTicks(int seconds, int minutes, int hours,
            int day, int month, int year)
        {
            // Hours above 23 discard the whole value and fall back to midnight on 1 January 2000.
            if (hours > 23)
            {
                seconds = 0;
                minutes = 0;
                hours = 0;
                day = 1;
                month = 1;
                year = 2000;
            }

            // Years 0 to 100 count from 2000, so 24 becomes 2024 and 100 becomes 2100. Negative
            // years shift too, so -5 becomes 1995.
            if (year <= 100)
            {
                year += 2000;
            }
            if (month <= 0 || month > 12)
            {
                month = 1;
            }
			
            // Only the range 1 to 31 is checked. A day past the end of its month, such as 31
            // April, still fails below.
            if (day <= 0 || day > 31)
            {
                day = 1;
            }

			
            DateTime dateTime;
            try
            {
                dateTime = new DateTime(year, month, day, hours, minutes, seconds, DateTimeKind.Local);
            }
            catch (ArgumentOutOfRangeException)
            {
                // Other out-of-range values, such as 60 minutes or a negative second, also end
                // here. 0 is the failure value.
                return 0;
            }
            // ToFileTime converts the local time to UTC.
            return (dateTime.ToFileTime());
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
            return (timeValue + (long)(millisecsDouble * TimeCoversions.tickSecond));

        }

        /// <summary>
        /// convert from ticks representing a date to then components of the date
        /// corresponding to a DMY format day month year arranged from most significant to least significant
        /// </summary>
        /// <param name="time">The date represented as a file time</param>
        /// <param name="day">the day of the days counts from 1 to number of days in month</param>
        /// <param name="month">the month of the year from 1 to 12</param>
        /// <param name="year">the year component as a full four digit year</param>
        /// <returns>day of the week from 0 to 6 where day 0 == Sunday</returns>
        public static int TicksToDateComponents(long time, out int day, out int month, out int year)
        {
            // FromFileTime gives local time, so the components are local. Negative values throw
            // ArgumentOutOfRangeException.
            DateTime convDateTime = DateTime.FromFileTime(time);
            day = convDateTime.Day;
            month = convDateTime.Month;
            year = convDateTime.Year;
            return (int)convDateTime.DayOfWeek;
        }

        /// <summary>
        /// returns the time given by time converted to hours noinutes and seconds 
        /// through the day from 0 to 23
        /// </summary>
        /// <param name="time">The date represented as a file time</param>
        /// <param name="seconds">the number of seconds counts from 0 to 59</param>
        /// <param name="minutes">the number of minutes counts from 0 to 59</param>
        /// <param name="hours">the number of hours counts from 0 to 23</param>
        /// <returns>nothing</returns>
        public static void TicksToTimeComponents(long time, out int seconds,
            out int minutes, out int hours)
        {
            DateTime convDateTime = DateTime.FromFileTime(time);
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
            // The base is midnight on 1 January of zeroYear, with no time zone applied. With
            // zeroYear 1980, 86,400 seconds gives 2 January 1980 00:00:00. Negative seconds go
            // back before the base, and results outside the DateTime range throw.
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
        /// <param name="time">Time expressed as a file time.</param>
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
                DateTime convDateTime = DateTime.FromFileTime(time);
                if (pcTimeFormat)
                {
                    // PC format follows the current culture's short or long time pattern.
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
                    // past the second × 1000 / 10,000,000 gives 123, shown as ".123".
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
            // throw, as nothing is caught here.
            DateTime convDateTime = new DateTime(time, DateTimeKind.Local);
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
        /// <param name="date_value">time as a file time</param>
        /// <param name="dateString">converted time in string format</param>
        /// <returns>int = day of the week as number 0 is Sunday, 6 = Saturday</returns>
        public static int TicksToDateString(long date_value, out string dateString)
        {
           // An invalid file time throws to the caller.
           DateTime convDateTime = DateTime.FromFileTime(date_value);
           dateString = convDateTime.ToShortDateString();
			// When a calendar name is set, the text comes from CalendarConvert instead of the
			// culture pattern. The returned weekday still comes from convDateTime.
			if (CalendarConvertor.CalendarConvert.GetCalendarName().Length > 0)
			{
				 dateString = CalendarConvertor.CalendarConvert.GetInstance().GetDateString(convDateTime.Day, convDateTime.Month, convDateTime.Year);
			}
            return (int)convDateTime.DayOfWeek;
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
            // clamped to January. Bytes limit the year to 0 to 255.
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
        /// <param name="date_value">time as a file time</param>
        /// <param name="dateString">converted time in string format</param>
        /// <returns>int = day of the week as number 0 is Sunday, 6 = Saturday</returns>
        public static int TicksToLongDateString(long date_value, out string dateString)
        {
           DateTime convDateTime = DateTime.FromFileTime(date_value);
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
           DateTime convDateTime = new DateTime(date_value, DateTimeKind.Local); 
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
