namespace norvetor
{
    /// <summary>
    /// What the second row of the time axis labels shows: nothing, the date, or the day name.
    /// </summary>
    public enum DateOrDayOnTimeAxis
    {
        NotSet = 0,
        Date = 1,
        Day = 2,
    }
}
