/*
 * Declares plain data records: a closed-loop control setting, a per-file record of logged samples
 * and logger state, the fields of a data file name, four sets of header strings, and transducer
 * scaling values, plus a two-member flag enum. The structs have public fields and no methods, so
 * they enforce no ranges or lengths. Copying one duplicates its value fields, while arrays stay
 * shared by reference.
 */
using System;
using System.Management;

namespace gcrdatabase
{
    /// <summary>
    /// With no explicit values, none is 0 and missing is 1, so a default dataFlagTypes is none.
    /// </summary>
    public enum dataFlagTypes
    {
        none,
        missing
    }
    /// <summary>
    /// Apart from two strings every field is a value type, so a default instance has null strings,
    /// false flags and every number at zero.
    /// </summary>
    public struct gcrClosedLoopDataStruct
    {
        public String prv;
        public String cp;
        public int cpfile;
        public bool enabled;
        public int   prvcpindex;
        public int   pressuredm;
        public int   persistancemins;
        public int prvMaxPressureOffsetdm;
        public bool prvFixedPressureOffsetEnabled;
        public int prvFixedPressureOffsetdm;
        public int prvPressureOffsetDurationMins;
        public int controlgaintenths;
        public int targetpressuredm;
        /// <summary>
        /// The day, month and minute bounds below are independent ints; nothing here checks that
        /// they form a valid date or time of day.
        /// </summary>
        public int prvfromday;
        public int prvfrommonth;
        public int prvtoday;
        public int prvtomonth;
        public int prvtimefrommins;
        public int prvtimetomins;
        public int prvProfileOutletPressureFile;
        public int prvProfileFlowFile;
        public int prvProfileDayCount;
   } ;
    /// <summary>
    /// Arrays and strings start as null. Copying this struct copies the numbers and both embedded
    /// transducer records, but the two copies then point at the same arrays.
    /// </summary>
    public struct gcrDataFileInfo 
    {
        public String loggerType;
        public String loggerSerial;
        public String locationName;
        public int fileNumber;
        public int hardwareChannel;
        public valbeLia.HardwareChannelType hardwareChannelType;
        /// <summary>
        /// data, flags and dataLength are separate fields, so the type does not tie their lengths
        /// together; code that fills one must keep the others in step.
        /// </summary>
        public double[] data;
        public ushort[] flags;
        public long dataLength;
        public String unitSensorName;
        public int unitSensorCode;
        public String userUnitSensorName;
        public int userUnitSensorCode;
        public int loggerCalX;
        public int loggerCalY;
        public int loggingMode;
        public String loggingModeName;
        /// <summary>
        /// Timestamps here are int arrays with no declared size; the layout of their elements is
        /// set by whatever code fills them.
        /// </summary>
        public int[] recordStartTime;
        public int[] dataStartTime;
        public int[] eventLoggingEndTime;
        public int dataStartTimeMillisecondsOffset;
        public double loggingRate;
        public long sampleRate;
        public String unitsString;
        public ushort analogueCalibrationPointCount;
        public ushort analogueCalibrationFSD;
        public ushort analogueCalibrationShiftValue;
        public ushort[] analogueCalibrationX;
        public ushort[] analogueCalibrationY;
        /// <summary>
        /// Both transducer records are held by value, so assigning one to the other copies all nine
        /// ints rather than sharing them.
        /// </summary>
        public gcrTransducerInfo transducer;
        public gcrTransducerInfo userTransducer;
        public byte csq;
        public byte batteryVoltage1Tenths;
        public byte batteryVoltage2Tenths;
        public uint modemOnTimeSeconds;
        public String telNumber;
        public int[] loggerTime;
        public int[] downloadTime;
        public String fwVersion;
        public String swNameVersion;
        // Variable Pit Pulse params
        public uint hz32Count;
        public ushort khz32Count;
        public byte pitPulseDivider;

        // DOM
        public int[] dom;
        public double storedFirstPointValue;
        public double storedLastPointValue;

        // GPS
        public bool gpsParametersValid;
        public int[] gpsLoggerTime;
        public int[] gpsUTCTime;
        /// <summary>
        /// These are shorts, so each holds only -32768 to 32767.
        /// </summary>
        public short gpsTimeDifference50micros;
        public short gpsTimeDrift10SecondsMicroSeconds;             
        public String gpsLatitude;
        public byte gpsNorthSouth;
        public String gpsLongitude;
        public byte gpsEastWest;
        public double latitude;
        public double longitude;
        
        // Cell Broadcast Params
        public uint cellBsic;
        public uint cellCellID;
        public uint cellLac;
        public uint cellNetCode;

        // Meter Read Params
        public long meterReadPulses;
        public int[] meterReadTime;
        public long userMeterReadPulses;
        public int[] userMeterReadTime;

        // Time sync
        public bool timeSyncValid;
        public int timeSyncError;
    } ;
    /// <summary>
    /// The start time is split into six ints rather than one date value, so no calendar check
    /// applies when they are set.
    /// </summary>
    public struct gcrDataFileNameInfo
    {
        public int startTimeSeconds;
        public int startTimeMinutes;
        public int startTimeHours;
        public int startTimeDay;
        public int startTimeMonth;
        public int startTimeYear;
        public int unitSensorCode;
        public int fileNumber;
        public valbeLia.LoggingModes loggingMode;
        public int hardwareChannelNumber;
        public double loggingRate;
    } ;

    public struct gcrParametersAlarmsInfo 
    {
        public String genericHeaderString;
        public String alarmsHeaderString;
    } ;
    public struct gcrParametersControllerInfo 
    {
        public String genericHeaderString;
        public String controllerHeaderString;
        public String[] controllerHeaderProfileString;
    } ;
    public struct gcrParametersLoggingFileInfo 
    {
        public String genericHeaderString;
        public String loggerHeaderString;
        public String[] channelHeaderString;
        public String[] fileHeaderString;
    } ;
    public struct gcrParametersTelemetryInfo 
    {
        public String genericHeaderString;
        public String telemetryHeaderString;
    } ;

    /// <summary>
    /// Nine ints and no references, so a default value is all zeros and copies are fully
    /// independent.
    /// </summary>
    public struct gcrTransducerInfo 
    {
        public int digitalUnitsPulseThousandths;
        public int offsetThousandths;
        public int analogX;
        public int analogY;
        public int mAmVEngUnitsValueLowThousandths;
        public int mAmVEngUnitsValueHighThousandths;
        public int mAmVEngUnits;
        public int mAmVRawValueLow;
        public int mAmVRawValueHigh;
    } ;
}
