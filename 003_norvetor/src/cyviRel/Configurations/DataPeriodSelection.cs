namespace cyviRel.Configurations
{
    /// <summary>
    /// The period of data that is opened or exported: the selection method with its day count,
    /// the from date, and the start and end date and time. Serialised with the settings.
    /// </summary>
    public class DataPeriodSelection
    {
        public ConfigurationStore.Configuration.DataSelectionMethod DataSelectionMode { get; set; }
        public int DataSelectionDayCount { get; set; }
        public int FromDateDay { get; set; }
        public int FromDateMonth { get; set; }
        public int FromDateYear { get; set; }
        public int StartDateDay { get; set; }
        public int StartDateMonth { get; set; }
        public int StartDateYear { get; set; }
        public int StartDateHour { get; set; }
        public int StartDateMinute { get; set; }
        public int StartDateSecond { get; set; }
        public int EndDateDay { get; set; }
        public int EndDateMonth { get; set; }
        public int EndDateYear { get; set; }
        public int EndDateHour { get; set; }
        public int EndDateMinute { get; set; }
        public int EndDateSecond { get; set; }
    }
}
