using System.Windows.Forms;

namespace valbeLia
{
    /// <summary>
    /// Stored as numbers in scripts, so existing values must not be renumbered.
    /// </summary>
    public enum LoggingModes
    {
        Average = 0,
        Count = 1,
        Minimum = 2,
        Maximum = 3,
        Instantaneous = 4,
        Cumulative = 5,
        Event = 6,
        MinimumCount = 7,
        MaximumCount = 8,
        MinimumEvent = 9,
        MaximumEvent = 10,
        PIT = 11,
        PITCumulative = 12,
        StateTime = 13,
        MaximumInterval = 14,
        MinimumInterval = 15,
        Interval = 16,
        Live = 17,
        StepTest = 18,
        PressureFixed = 19,
        DrayerSingleFilePressureReduction = 20,
        DrayerProtractedPressureReduction = 21,
        DrayerEventPressureReduction = 22
    }

    //Used to help determine channel's status in the channel table
    public enum RecordingStatus
    {
        Recording = 1,    //Does the channel have a script that is being run - and NOT paused
        Waiting = 2,    //Is the script waiting for a trigger before starting
        Stopped = 4,    //Is the script running but PAUSED - i.e. waiting for an operator to click start
        Disabled = 8,    //The channel is disabled
    }
}
