using System;

namespace norvetor
{
    /// <summary>
    /// Finds the daylight saving rule of a time zone for a year and the times its transitions
    /// fall on in that year.
    /// </summary>
    public static class DaylightSaving
    {
        /// <summary>
        /// The rule in force during the year that moves the clocks, or null when the clocks do not
        /// move that year. Some systems give one rule per season, including winter rules with no
        /// delta; those are passed over.
        /// </summary>
        public static TimeZoneInfo.AdjustmentRule GetAdjustmentRuleForYear(TimeZoneInfo timeZone, int year)
        {
            foreach (TimeZoneInfo.AdjustmentRule rule in timeZone.GetAdjustmentRules())
            {
                if ((rule.DateStart.Year <= year) && (rule.DateEnd.Year >= year) && (rule.DaylightDelta != TimeSpan.Zero))
                {
                    return (rule);
                }
            }
            return (null);
        }

        public static DateTime GetDaylightTransitionStartForYear(TimeZoneInfo.AdjustmentRule rule, int year)
        {
            return (GetTransitionForYear(rule.DaylightTransitionStart, year));
        }

        public static DateTime GetDaylightTransitionEndForYear(TimeZoneInfo.AdjustmentRule rule, int year)
        {
            return (GetTransitionForYear(rule.DaylightTransitionEnd, year));
        }

        /// <summary>
        /// A floating rule names the n-th given weekday of the month, week 5 meaning the last one.
        /// </summary>
        private static DateTime GetTransitionForYear(TimeZoneInfo.TransitionTime transition, int year)
        {
            int day;

            if (transition.IsFixedDateRule)
            {
                day = transition.Day;
            }
            else
            {
                int firstDayOfWeek = (int)new DateTime(year, transition.Month, 1).DayOfWeek;
                day = 1 + (((int)transition.DayOfWeek - firstDayOfWeek + 7) % 7) + ((transition.Week - 1) * 7);
                if (day > DateTime.DaysInMonth(year, transition.Month))
                {
                    day -= 7;
                }
            }
            return (new DateTime(year, transition.Month, day) + transition.TimeOfDay.TimeOfDay);
        }
    }
}
