/// <summary>
/// This file is for defining the data structure for the TalvoVik.
/// </summary>
namespace valbeLia
{
    #region Supporting Enums

    /// <summary>
    /// Implicit values 0 to 2, so order matters if they are stored or sent.
    /// </summary>
    public enum FileDataSizeTypes
    {
        SYBEVANBinaryFixedSizeData,
        SYBEVANBinaryFlagsSizeData,
        SYBEVANBinaryMSBSizeData
    }

    /// <summary>
    /// Implicit values 0 to 5, so inserting a member shifts the values of all later ones.
    /// </summary>
    public enum FileLoggingTypes
    {
        StandardLoggingFile,
        TransientLoggingFile,
        BazookaFile,
        GprsLoggerFile,
        Dg3File,
        GpsFile
    }

    /// <summary>
    /// Unit byte of the logging and sample rates: 00 seconds, 01 minutes, 02 hours, 03
    /// milliseconds, as in the data file name (GCRDatabase.ConvertLoggingRateToModeAndValue).
    /// </summary>
    public enum LoggingRateModes
    {
        Seconds = 0,
        Minutes = 1,
        Hours = 2,
        Milliseconds = 3
    }

    /// <summary>
    /// Sample rates in seconds, stored with LoggingRateModes.Seconds.
    /// </summary>
    public enum SampleRates
    {
        SampleRate1s = 1,
        SampleRate5s = 5,
        SampleRate30s = 30
    }

    /// <summary>
    /// Raw loggingMode byte of a digital file; 0 to 4 as decoded in
    /// GCRGPRSProcessing.FinaliseDataFileInfo.
    /// </summary>
    public enum DigitalLoggerModes
    {
        Count = 0,
        Event = 1,
        Cumulative = 2,
        Minimum = 3,
        Maximum = 4,
        PIT = 5,
        PITCumulative = 6,
        State = 7
    }

    /// <summary>
    /// Raw loggingMode byte of a pressure or 4-20mA file.
    /// </summary>
    public enum AnalogueLoggerModes
    {
        Average = 0,
        Instantaneous = 1,
        Minimum = 2,
        Maximum = 3
    }

    /// <summary>
    /// sampleMode byte of a digital file; non-zero turns Minimum/Maximum into the Event variants.
    /// </summary>
    public enum DigitalLoggerSampleModes
    {
        Sample = 1
    }

    public enum Cyclic
    {
        True = 1
    }

    /// <summary>
    /// flowModes byte of the header; a zeroed header reads as Undefined.
    /// </summary>
    public enum FlowModes
    {
        Undefined = 0,
        TimedSinglePhase = 1,
        TimedMultiPhase = 2,
        PulseTimed = 3,
        StateTime = 4,
        CommonBazooka = 5
    }

    /// <summary>
    /// sensorType byte of a hardware channel: sensor 0 takes flow units, sensor 1 pressure units.
    /// </summary>
    public enum HardwareChannelSensorTypes
    {
        Reed = 0,
        mA420 = 1
    }

    /// <summary>
    /// Display mode in the low 5 bits of a display byte (codes as in the display combos).
    /// </summary>
    public enum LeftDisplayMode
    {
        OFF = 0,
        TIME = 1,
        DATE = 2,
        TEXT = 3,
        ENGY_UNITS_LARGE_LETTERS = 4,
        ENGY_UNITS_TAGLESS = 5,
        VOL = 6,
        VOL_CORRECTED = 7,
        ENGY = 8,
        RATE = 11
    }

    public enum RightDisplayMode
    {
        OFF = 0,
        TEXT = 3
    }

    public enum DisplayItemModes
    {
        LOGGER_DISPLAY_ITEM_NONE = 0,
        LOGGER_DISPLAY_ITEM_DAILY = 1,
        LOGGER_DISPLAY_ITEM_MONTHLY = 2,
        LOGGER_DISPLAY_ITEM_HISTORY = 3,
        LOGGER_DISPLAY_ITEM_THRESHOLD_CONT = 4,
        LOGGER_DISPLAY_ITEM_THRESHOLD_INTER = 5,
        LOGGER_DISPLAY_ITEM_TODAY = 6,
        LOGGER_DISPLAY_ITEM_YESTERDAY = 7,
        LOGGER_DISPLAY_ITEM_INSTANTANEOUS = 8,
        LOGGER_DISPLAY_ITEM_RATE = 11
    }

    /// <summary>
    /// Device address and block type of an upload packet (TerminateGCRUploadString), 0 and 2.
    /// </summary>
    public enum SourceTypes
    {
        ST_LOGGER = 0,
        ST_ANY = 2
    }

    /// <summary>
    /// Logger upload command codes, in the order of the CreateUpload methods; the controller
    /// (256...), telemetry (512...) and alarm (768...) codes follow on from this block.
    /// </summary>
    public enum SYBEVANUploadCommands
    {
        Real_Time = 0,
        Start_Record_Time,
        Stop_Record_Time,
        Sample_Rate,
        Hardware_Channel,
        Block_Cyclic,
        Logging_Mode,
        Pre_Power_Time,
        Phase_Mode,
        Window_Start_End,
        Phase_Threshold_Level,
        Digital_Units_Pulse,
        Analogue_XX_YY_Pulse,
        mAmV_Eng_Units,
        Identity,
        Logger_ScratchPad,
        File_ScratchPad,
        Battery_Voltage_Threshold,
        Serial_Number,
        Restart,
        Stop,
        Disable_File,
        Unit_Index,
        Meter_Read_Pulses,
        Sensor,
        Display_Setup,
        Analogue_Calibration,
        Transient_ROC_Thresholds,
        Transient_ROC_Duration,
        Date_Of_Manufacture,
        mAmV_Raw,
        Pit_Pulse_Divider,
        Request_Data,
        Final_Upload
    }

    #endregion
}
