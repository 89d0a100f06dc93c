/*
 * Builds time-series graph objects (norvetor.NorveTorData) from gcrdatabase logger data files and
 * cuts them to selected time windows. CreateDataForTimePeriod scans a location folder and picks
 * files by sensor code, logging mode, hardware channel and file number. It works out a window from
 * a DataPeriodSelection and fills one fixed-rate array, newest file first, until every slot is
 * filled or no candidate file remains. CreateDataForTimePeriodFromNorveTorData trims an existing
 * graph object to a window by slicing its data blocks. LoadGCRDataFile reads every record of one
 * file, corrects start times with GPS or UDP sync offsets, groups records by their smallest
 * logging rate (resampling slower ones through AdjustDataSampleRate when that rate is under a
 * second), and returns one graph object per group. The two window methods catch every exception
 * and return null, while the helpers change the arrays they get by ref.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

using ConfigurationStore;
using UnitStore;
using timeConvert;

namespace graphDataLoader
{
    /// <summary>
    /// Has only static methods plus one nested result type, so no state is kept between calls
    /// except what the methods write back into ref arguments and into the record arrays passed to
    /// them.
    /// </summary>
    public class GraphDataLoader
    {
        /// <summary>
        /// Result item of LoadGCRDataFile: one graph object plus the recording metadata of the pass
        /// that built it, so callers can tell which channel, file number and mode each graph came
        /// from.
        /// </summary>
        public class NorveTorDataEx
        {
            /// <summary>
            /// Graph object built for one group of records sharing a sample rate.
            /// </summary>
            public norvetor.NorveTorData graphdata;

            /// <summary>
            /// Smallest sample period, in ticks, found on the first grouping pass of
            /// LoadGCRDataFile; every item from the same call carries this same first-pass value.
            /// </summary>
            public long recordingsmallestSampleRateTicks;
            /// <summary>
            /// Folder path filled in by CreateLoggerFolder for the location, whether or not the
            /// location configuration loaded.
            /// </summary>
            public string locationPath;
            /// <summary>
            /// Copied from record 0 of the file for every group, not from the records that make up
            /// this group.
            /// </summary>
            public int hardwareChannel;
            /// <summary>
            /// Copied from record 0 of the file, as with hardwareChannel.
            /// </summary>
            public int fileNumber;
            /// <summary>
            /// Integer logging mode of record 0. For the Drayer single-file mode it has already
            /// been rewritten to the protracted mode by the time it is copied here.
            /// </summary>
            public int loggingMode;
        }


        //
        // Read the data from files from a location that are between a given time period into a graph data object.
        //
        public static norvetor.NorveTorData CreateDataForTimePeriod(cyviRel.Configurations.DataPeriodSelection dataPeriod, String databasePath, String location, int fileNumber, ref int hardwareChannelNumber, valbeLia.LoggingModes loggingMode, int sensorCode)
        {
            // Position defaults to 0,0 and is only replaced when the location configuration loads.
            // The meter read values stay zero unless a matching file carries a user meter read
            // time.
            double latitude = 0.0f, longitude = 0.0;
            double meterReadPulses = 0, userMeterRead = 0, meterReadPulseTimeTicks = 0;
            long meterReadPointIndex = 0;
            // Stays null when the folder is missing or empty, when no slot ever gets filled, or
            // when anything inside the try throws, and null is what the caller then receives.
            norvetor.NorveTorData graphData = null;

            // Every failure inside, including out-of-range array indexes from malformed files, is
            // caught below and turned into a null result rather than an exception for the caller.
            try
            {
                String locationPath;
                // Location configuration is read only when CreateLoggerFolder returns 2; for any
                // other return value the graph keeps latitude and longitude at 0.
                if (gcrdatabase.GCRDatabase.CreateLoggerFolder(databasePath, location, out locationPath) == 2)
                {
                    LocationConfigurationStore.LocationConfiguration location_data = new LocationConfigurationStore.LocationConfiguration(location, locationPath);

                    // A failed configuration load is not an error here; the coordinates simply
                    // stay at their zero defaults.
                    if (location_data.LoadLocationConfiguration())
                    {
                        latitude = location_data.Position.Latitude;
                        longitude = location_data.Position.Longitude;
                    }
                }

                // Get the .xml files in the folder.
                //
                DirectoryInfo locationfolderinfo = new DirectoryInfo(databasePath + "\\" + location);

                // A missing location folder skips all work, so the method returns null.
                if (locationfolderinfo.Exists)
                {
                    // All files are listed, not only .xml ones; the arrays below are indexed in
                    // step with this list, and non-.xml entries keep -1 start times so later
                    // passes skip them.
                    System.IO.FileInfo[] fileInfo = locationfolderinfo.GetFiles();

                    // A start time of -1 marks a file as not a candidate. The second loop also
                    // sets it to -1 once a file has been used.
                    long[] fileStartTimeTicks;
                    long[] fileEndTimeTicks;
                    // Despite its name this ends up as the largest end time (start plus duration)
                    // of any file that passes the filters, and stays -1 if none does.
                    long latestDataStartTimeTicks = -1;
                    // Start time of the same file whose end time set latestDataStartTimeTicks, so
                    // both describe one recording.
                    long latestDataStartTimeSampleRateTicks = -1;

                    // Both arrays have one entry per directory entry, so a file's index means the
                    // same thing in every array here.
                    fileStartTimeTicks = new long[fileInfo.Length];
                    fileEndTimeTicks = new long[fileInfo.Length];

                    // An empty folder leaves graphData null.
                    if (fileInfo.Length > 0)
                    {
                        // Entries for files that are skipped keep their default value; the
                        // selection loop further down reads these defaults for non-.xml files only
                        // after the extension test has already failed.
                        gcrdatabase.gcrDataFileNameInfo[] dataFileInfo = new gcrdatabase.gcrDataFileNameInfo[fileInfo.Length];

                        // First pass: work out each usable file's start and end time and find the
                        // matching file that ends last, which later drives lastRecording,
                        // lastFullDaysFromEndOfFile and the default window.
                        for (int tmpnum_2 = 0; tmpnum_2 < fileInfo.Length; tmpnum_2++)
                        {
                            fileStartTimeTicks[tmpnum_2] = -1;
                            fileEndTimeTicks[tmpnum_2] = -1;

                            System.IO.FileInfo fi = fileInfo[tmpnum_2];
                            // The extension test lowercases first, so ".XML" also counts. The file
                            // name must also parse through GetDataFileInfoFromFilename, or the
                            // file stays at -1 and is ignored.
                            if (fi.Extension.ToLower() == ".xml" && gcrdatabase.GCRDatabase.GetDataFileInfoFromFilename(fi.Name, location, databasePath, out dataFileInfo[tmpnum_2]))
                            {
                                // Start time is first taken from the fields parsed from the file
                                // name, passed seconds, minutes, hours, day, month, year.
                                fileStartTimeTicks[tmpnum_2] = TimeCoversions.TimeDateToTicks(dataFileInfo[tmpnum_2].startTimeSeconds, dataFileInfo[tmpnum_2].startTimeMinutes, dataFileInfo[tmpnum_2].startTimeHours,
                                                                                              dataFileInfo[tmpnum_2].startTimeDay, dataFileInfo[tmpnum_2].startTimeMonth, dataFileInfo[tmpnum_2].startTimeYear);
                                gcrdatabase.gcrDataFileInfo[] tmp_data;
                                // When the header can be read, its dataStartTime (indexes 0..5 in
                                // the same seconds-to-year order) replaces the name-based start.
                                // If the header read fails, the name-based start stays and no end
                                // time is set.
                                if (gcrdatabase.GCRDatabase.GetGCRDataFileDataInfo(fi.FullName, out tmp_data))
                                {
                                    fileStartTimeTicks[tmpnum_2] = TimeCoversions.TimeDateToTicks(tmp_data[0].dataStartTime[0], tmp_data[0].dataStartTime[1], tmp_data[0].dataStartTime[2], tmp_data[0].dataStartTime[3], tmp_data[0].dataStartTime[4], tmp_data[0].dataStartTime[5]);

                                    // Only files whose header matches the requested sensor code
                                    // and logging mode count toward the latest-recording search.
                                    if (sensorCode == tmp_data[0].unitSensorCode && (int)(loggingMode) == tmp_data[0].loggingMode)
                                    {
                                        // A channel number of -1 acts as a wildcard matching any
                                        // channel; fileNumber below uses the same rule.
                                        if (hardwareChannelNumber == tmp_data[0].hardwareChannel || hardwareChannelNumber == -1)
                                        {
                                            if (fileNumber == tmp_data[0].fileNumber || fileNumber == -1)
                                            {
                                                for (int tmpNum = 0; tmpNum < tmp_data.Length; tmpNum++)
                                                {
                                                    // Duration is loggingRate seconds per sample times
                                                    // dataLength samples, taken from record 0. For
                                                    // example, a rate of 60 with 1440 samples gives
                                                    // 86400 seconds, which becomes 86400 * tickSecond
                                                    // ticks added to the start.
                                                    double tmpdbl = tmp_data[0].loggingRate * tmp_data[0].dataLength;
                                                    tmpdbl *= TimeCoversions.tickSecond;

                                                    fileEndTimeTicks[tmpnum_2] = fileStartTimeTicks[tmpnum_2] + (long)tmpdbl;

                                                    // Keeps the file with the greatest end time. A tie
                                                    // keeps the one seen first, because the test is
                                                    // strictly greater.
                                                    if (fileEndTimeTicks[tmpnum_2] > latestDataStartTimeTicks)
                                                    {
                                                        latestDataStartTimeTicks = fileEndTimeTicks[tmpnum_2];
                                                        latestDataStartTimeSampleRateTicks = fileStartTimeTicks[tmpnum_2];
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // lastRecording is turned into an explicit range: the mode on dataPeriod
                        // becomes startDateTimeToEndDateTime, and its end and start fields are set
                        // to the latest file's end and start. The window switch below then handles
                        // it like any other start-to-end selection.
                        if (dataPeriod.DataSelectionMode == ConfigurationStore.Configuration.DataSelectionMethod.lastRecording)
                        {
                            int[] tmpTimeValues = new int[6];

                            dataPeriod.DataSelectionMode = Configuration.DataSelectionMethod.startDateTimeToEndDateTime;
                            // TicksToTimeArraySMHDMY fills indexes 0..5 with seconds, minutes,
                            // hours, day, month, year. That is why element 0 goes to the seconds
                            // field and element 5 to the year.
                            TimeCoversions.TicksToTimeArraySMHDMY(latestDataStartTimeTicks, tmpTimeValues);
                            dataPeriod.EndDateSecond = tmpTimeValues[0]; dataPeriod.EndDateMinute = tmpTimeValues[1]; dataPeriod.EndDateHour = tmpTimeValues[2]; dataPeriod.EndDateDay = tmpTimeValues[3]; dataPeriod.EndDateMonth = tmpTimeValues[4]; dataPeriod.EndDateYear = tmpTimeValues[5];
                            TimeCoversions.TicksToTimeArraySMHDMY(latestDataStartTimeSampleRateTicks, tmpTimeValues);
                            dataPeriod.StartDateSecond = tmpTimeValues[0]; dataPeriod.StartDateMinute = tmpTimeValues[1]; dataPeriod.StartDateHour = tmpTimeValues[2]; dataPeriod.StartDateDay = tmpTimeValues[3]; dataPeriod.StartDateMonth = tmpTimeValues[4]; dataPeriod.StartDateYear = tmpTimeValues[5];
                        }

                        // Current UTC time yields two bases: today at 00:00:00 for the
                        // calendar-day modes, and the present moment for the rolling modes.
                        DateTime tmpTime = DateTime.UtcNow;
                        long todayDateTicks = TimeCoversions.TimeDateToTicks(0, 0, 0, tmpTime.Day, tmpTime.Month, tmpTime.Year);
                        long todayTimeTicks = TimeCoversions.TimeDateToTicks(tmpTime.Second, tmpTime.Minute, tmpTime.Hour, tmpTime.Day, tmpTime.Month, tmpTime.Year);
                        // Number of days for lastDaysFromDate, lastFullDaysFromEndOfFile and the
                        // default case.
                        int daysToLoad = dataPeriod.DataSelectionDayCount;

                        // Integer divide then multiply truncates to a whole multiple of 900
                        // seconds. For example, 10:07:30 becomes 10:00:00, while 10:15:00 is
                        // already on a boundary and stays as it is.
                        todayTimeTicks /= (900 * TimeCoversions.tickSecond);
                        todayTimeTicks *= (900 * TimeCoversions.tickSecond); // timestamps are at the server on 900 second boundaries.

                        // All candidate boundaries are worked out up front from the selection's
                        // fields, so each switch case below only picks and subtracts.
                        long fromDateDateTicks = TimeCoversions.TimeDateToTicks(0, 0, 0, dataPeriod.FromDateDay, dataPeriod.FromDateMonth, dataPeriod.FromDateYear);
                        long startDateDateTicks = TimeCoversions.TimeDateToTicks(0, 0, 0, dataPeriod.StartDateDay, dataPeriod.StartDateMonth, dataPeriod.StartDateYear);
                        long endDateDateTicks = TimeCoversions.TimeDateToTicks(0, 0, 0, dataPeriod.EndDateDay, dataPeriod.EndDateMonth, dataPeriod.EndDateYear);
                        long startDateTimeTicks = TimeCoversions.TimeDateToTicks(dataPeriod.StartDateSecond, dataPeriod.StartDateMinute, dataPeriod.StartDateHour, dataPeriod.StartDateDay, dataPeriod.StartDateMonth, dataPeriod.StartDateYear);
                        long endDateTimeTicks = TimeCoversions.TimeDateToTicks(dataPeriod.EndDateSecond, dataPeriod.EndDateMinute, dataPeriod.EndDateHour, dataPeriod.EndDateDay, dataPeriod.EndDateMonth, dataPeriod.EndDateYear);

                        long startDataDateTicks, endDataDateTicks;

                        // Picks the window [startDataDateTicks, endDataDateTicks]. Rolling modes
                        // end at the snapped current time, calendar modes end at today's midnight,
                        // and file-based modes end at the latest file end. For example, yesterday
                        // runs from midnight a day ago to today's midnight, and last7DaysFromNow
                        // at 10:07 runs from 10:00 seven days back to 10:00 now.
                        switch (dataPeriod.DataSelectionMode)
                        {
                            case Configuration.DataSelectionMethod.last24HoursFromNow:
                                endDataDateTicks = todayTimeTicks;
                                startDataDateTicks = endDataDateTicks - (1 * 24 * 3600 * TimeCoversions.tickSecond);
                                break;
                            case Configuration.DataSelectionMethod.last7DaysFromNow:
                                endDataDateTicks = todayTimeTicks;
                                startDataDateTicks = endDataDateTicks - (7 * 24 * 3600 * TimeCoversions.tickSecond);
                                break;
                            case Configuration.DataSelectionMethod.last28DaysFromNow:
                                endDataDateTicks = todayTimeTicks;
                                startDataDateTicks = endDataDateTicks - (28 * 24 * 3600 * TimeCoversions.tickSecond);
                                break;
                            case Configuration.DataSelectionMethod.yesterday:
                                endDataDateTicks = todayDateTicks;
                                startDataDateTicks = endDataDateTicks - (1 * 24 * 3600 * TimeCoversions.tickSecond);
                                break;
                            case Configuration.DataSelectionMethod.lastWeek:
                                endDataDateTicks = todayDateTicks;
                                startDataDateTicks = endDataDateTicks - (7 * 24 * 3600 * TimeCoversions.tickSecond);
                                break;
                            case Configuration.DataSelectionMethod.lastMonth:
                                endDataDateTicks = todayDateTicks;
                                startDataDateTicks = endDataDateTicks - (28 * 24 * 3600 * TimeCoversions.tickSecond);
                                break;
                            case Configuration.DataSelectionMethod.lastDaysFromDate:
                                // The window ends at 00:00 of the selection's from-date and
                                // reaches back daysToLoad whole days.
                                endDataDateTicks = fromDateDateTicks;
                                startDataDateTicks = endDataDateTicks - (daysToLoad * 24 * 3600 * TimeCoversions.tickSecond);
                                break;
                            case Configuration.DataSelectionMethod.startDateToEndDate:
                                // Date-only range: both ends are taken at midnight of their days,
                                // so the end day itself falls outside the window.
                                endDataDateTicks = endDateDateTicks;
                                startDataDateTicks = startDateDateTicks;
                                break;
                            case Configuration.DataSelectionMethod.startDateTimeToEndDateTime:
                                endDataDateTicks = endDateTimeTicks;
                                startDataDateTicks = startDateTimeTicks;
                                break;
                            case Configuration.DataSelectionMethod.lastFullDaysFromEndOfFile:
                                // Truncates the latest file end to a whole multiple of 86400
                                // seconds, meaning the start of its day in tick terms. For
                                // example, an end at 14:00 on day N gives 00:00 on day N, and the
                                // window is the daysToLoad full days before it.
                                endDataDateTicks = latestDataStartTimeTicks;
                                endDataDateTicks /= TimeCoversions.tickSecond;
                                endDataDateTicks /= 86400L;
                                endDataDateTicks *= 86400L;
                                endDataDateTicks *= TimeCoversions.tickSecond;
                                startDataDateTicks = endDataDateTicks - (daysToLoad * 24 * 3600 * TimeCoversions.tickSecond);
                                break;
                            default:
                                // Any other mode, including lastRecording when it reaches here
                                // unconverted, ends at the latest file end and reaches back
                                // daysToLoad days without rounding.
                                endDataDateTicks = latestDataStartTimeTicks;
                                startDataDateTicks = endDataDateTicks - (daysToLoad * 24 * 3600 * TimeCoversions.tickSecond);
                                break;
                        }

                        // Set up the intial values to be used for first data block.
                        //
                        bool continueReadingFiles = true;
                        // A null dataValues means no file has been read yet. The first successful
                        // read sizes and allocates both arrays from the window and that file's
                        // sample rate.
                        float[] dataValues = null;
                        ushort[] dataFlags = null;
                        // Placeholder only; it is replaced by the first file's loggingRate *
                        // tickSecond before any division uses it.
                        double sampleTimeTicks = 1;
                        // The chk values hold the properties of the first file read. Every later
                        // file must match them, so all slots share one sample rate, sensor, mode
                        // and channel type.
                        int chkSensorType = sensorCode;
                        int chkLoggingMode = (int)loggingMode;
                        String chkLoggingModeName = "";
                        int chkHardwareChannel = hardwareChannelNumber;
                        valbeLia.HardwareChannelType chkHardwareChannelType = valbeLia.HardwareChannelType.Digital;
                        byte chkBatteryTenths = 0;
                        byte chkCSQ = 0;

                        // Each pass picks the newest unused candidate file that starts no later
                        // than the window end, copies its samples into slots not yet filled, then
                        // marks it used. The loop stops when no candidate is left or when no slot
                        // still has the unfilled bit.
                        while (continueReadingFiles == true)
                        {
                            int fileNumberToCheck = -1;
                            for (int tmpnum_2 = 0; tmpnum_2 < fileInfo.Length; tmpnum_2++)
                            {
                                System.IO.FileInfo fi = fileInfo[tmpnum_2];
                                // Selection uses the values parsed from the file name
                                // (dataFileInfo) rather than the header, and skips files already
                                // marked -1 or starting after the window end.
                                if (fi.Extension.ToLower() == ".xml" && fileStartTimeTicks[tmpnum_2] > -1 && fileStartTimeTicks[tmpnum_2] <= endDataDateTicks && sensorCode == dataFileInfo[tmpnum_2].unitSensorCode && loggingMode == dataFileInfo[tmpnum_2].loggingMode)
                                {
                                    if (hardwareChannelNumber == dataFileInfo[tmpnum_2].hardwareChannelNumber || hardwareChannelNumber == -1)
                                    {
                                        if (fileNumber == dataFileInfo[tmpnum_2].fileNumber || fileNumber == -1)
                                        {
                                            // Keeps the candidate with the greatest start time, so
                                            // newer files are read first and older files can only
                                            // fill slots still marked unfilled.
                                            if ((fileNumberToCheck == -1) || (fileStartTimeTicks[tmpnum_2] > fileStartTimeTicks[fileNumberToCheck]))
                                            {
                                                fileNumberToCheck = tmpnum_2;
                                            }
                                        }
                                    }
                                }
                            }

                            if (fileNumberToCheck >= 0)
                            {
                                System.IO.FileInfo fi = fileInfo[fileNumberToCheck];
                                gcrdatabase.gcrDataFileInfo[] dataildata;
                                // Full read of the chosen file's samples and flags. If it fails,
                                // the file is still marked used after this block, so the loop
                                // moves on to the next candidate.
                                if (gcrdatabase.GCRDatabase.ReadGCRDataFile(fi.FullName, out dataildata, true))
                                {
                                    // Battery and signal values are overwritten for every file
                                    // read, so the graph ends up with those of the last (oldest)
                                    // file processed.
                                    chkBatteryTenths = dataildata[0].batteryVoltage1Tenths;
                                    chkCSQ = dataildata[0].csq;

                                    // Sample period of this file in ticks. It must equal the first
                                    // file's period exactly, or the file is skipped.
                                    double tmpSampleTime = dataildata[0].loggingRate * TimeCoversions.tickSecond;

                                    if (dataValues == null)
                                    {
                                        // set up the file info.
                                        //
                                        sampleTimeTicks = tmpSampleTime;
                                        chkLoggingModeName = dataildata[0].loggingModeName;
                                        chkHardwareChannel = dataildata[0].hardwareChannel;
                                        chkHardwareChannelType = dataildata[0].hardwareChannelType;

                                        // Writes the first file's real channel back through the
                                        // ref argument, so a caller that passed -1 learns which
                                        // channel was loaded. The comparisons below still use
                                        // chkHardwareChannel.
                                        hardwareChannelNumber = chkHardwareChannel;

                                        //
                                        // Determine the length of the data list from the start and end time and set up the data lists.
                                        //
                                        double newDataValuesLength = endDataDateTicks - startDataDateTicks;
                                        // Slot count is window length over sample period. For
                                        // example, a 24-hour window at a 60-second rate gives
                                        // 86400 / 60 = 1440 slots. The count is taken before any
                                        // start shift or cap below.
                                        newDataValuesLength /= sampleTimeTicks;

                                        // Check the period is not more than 7 days.
                                        // For start to end selections, the data starts at the next sample time.
                                        //
                                        switch (dataPeriod.DataSelectionMode)
                                        {
                                            case Configuration.DataSelectionMethod.startDateToEndDate:
                                            case Configuration.DataSelectionMethod.startDateTimeToEndDateTime:
                                                // The start moves one sample later but the slot
                                                // count stays the same, so for start-to-end modes
                                                // the array covers the window shifted by one sample.
                                                startDataDateTicks += (long)sampleTimeTicks;
                                                break;
                                        }

                                        // Upper limit on slots: 7 * 24 * 3600 * 100 = 60,480,000
                                        // values.
                                        double maxDataValuesLength = (double)(7 * 24 * 3600 * 100);
                                        // Over the cap, start-to-end modes keep the earliest part
                                        // by pulling the end in, while every other mode keeps the
                                        // latest part by pushing the start forward. For example,
                                        // 70,000,000 slots trims 9,520,000 sample periods from the
                                        // chosen side.
                                        if (newDataValuesLength > maxDataValuesLength)
                                        {
                                            switch (dataPeriod.DataSelectionMode)
                                            {
                                                case Configuration.DataSelectionMethod.startDateToEndDate:
                                                case Configuration.DataSelectionMethod.startDateTimeToEndDateTime:
                                                    endDataDateTicks -= (long)((newDataValuesLength - maxDataValuesLength) * sampleTimeTicks);
                                                    break;
                                                default:
                                                    startDataDateTicks += (long)((newDataValuesLength - maxDataValuesLength) * sampleTimeTicks);
                                                    break;
                                            }

                                            newDataValuesLength = maxDataValuesLength;
                                        }

                                        // The (long) casts drop any fractional slot, so a window
                                        // that is not a whole number of samples loses its partial
                                        // last sample.
                                        dataValues = new float[(long)newDataValuesLength];
                                        dataFlags = new UInt16[(long)newDataValuesLength];

                                        // Every slot starts with flag 1 and value 0. The low flag
                                        // bit set means a slot is still unfilled, which is what
                                        // the copy loop and the continue test check.
                                        for (long tmpNum = 0; tmpNum < (int)newDataValuesLength; tmpNum++)
                                        {
                                            dataFlags[tmpNum] = 1;
                                            dataValues[tmpNum] = 0;
                                        }
                                    }

                                    // A file that differs from the first file in sample period,
                                    // sensor, mode, channel (unless -1), channel type or file
                                    // number adds no data, but it is still marked used so the loop
                                    // cannot pick it again.
                                    if (sampleTimeTicks == tmpSampleTime && chkSensorType == dataildata[0].unitSensorCode && chkLoggingMode == dataildata[0].loggingMode)
                                    {
                                        if (chkHardwareChannel == dataildata[0].hardwareChannel || chkHardwareChannel == -1)
                                        {
                                            if (chkHardwareChannelType == dataildata[0].hardwareChannelType)
                                            {
                                                if (fileNumber == dataildata[0].fileNumber || fileNumber == -1)
                                                {
                                                    // Header start time plus the sub-second offset. For
                                                    // example, an offset of 250 gives tickSecond * 250 /
                                                    // 1000 = a quarter second. Multiplying before
                                                    // dividing keeps integer precision.
                                                    long dataStartTicks = TimeCoversions.TimeDateToTicks(dataildata[0].dataStartTime[0], dataildata[0].dataStartTime[1], dataildata[0].dataStartTime[2], dataildata[0].dataStartTime[3], dataildata[0].dataStartTime[4], dataildata[0].dataStartTime[5]);

                                                    long offsetDataTimeStartTicksMillisecondsOffsetTicks = TimeCoversions.tickSecond;
                                                    offsetDataTimeStartTicksMillisecondsOffsetTicks *= dataildata[0].dataStartTimeMillisecondsOffset;
                                                    offsetDataTimeStartTicksMillisecondsOffsetTicks /= 1000L;
                                                    dataStartTicks += offsetDataTimeStartTicksMillisecondsOffsetTicks;

                                                    long dataValuesStartOffset = 0;
                                                    long dataValuesToUseStartOffset = 0;

                                                    // Lines up file index and slot index. A file
                                                    // starting after the window start is written from
                                                    // its first sample at slot (gap / period); for
                                                    // example, a 5-minute gap at 60 s starts at slot 5.
                                                    // A file starting earlier skips (gap / period) of
                                                    // its own samples into slot 0. Equal starts leave
                                                    // both at 0.
                                                    if (dataStartTicks > startDataDateTicks)
                                                    {
                                                        dataValuesStartOffset = 0;
                                                        dataValuesToUseStartOffset = (long)((dataStartTicks - startDataDateTicks) / sampleTimeTicks);
                                                    }
                                                    else if (dataStartTicks < startDataDateTicks)
                                                    {
                                                        dataValuesStartOffset = (long)((startDataDateTicks - dataStartTicks) / sampleTimeTicks);
                                                        switch (dataPeriod.DataSelectionMode)
                                                        {
                                                            case Configuration.DataSelectionMethod.startDateToEndDate:
                                                            case Configuration.DataSelectionMethod.startDateTimeToEndDateTime:
                                                                // Start-to-end modes moved the window start one
                                                                // sample later, so one fewer file sample is skipped
                                                                // to keep the same alignment.
                                                                dataValuesStartOffset -= 1;
                                                                break;
                                                        }
                                                        dataValuesToUseStartOffset = 0;
                                                    }

                                                    // get correct sensor type.
                                                    norvetor.NorveTorData.GraphCalibrationType graphCalType;
                                                    // Channel type picks the calibration path: Pressure
                                                    // uses analogue, mA420 uses ma420, and everything
                                                    // else (including Digital) uses digital. The same
                                                    // mapping is used again when the graph's calMode is
                                                    // set.
                                                    switch (chkHardwareChannelType)
                                                    {
                                                        case valbeLia.HardwareChannelType.Pressure: graphCalType = norvetor.NorveTorData.GraphCalibrationType.analogue; break;
                                                        case valbeLia.HardwareChannelType.mA420: graphCalType = norvetor.NorveTorData.GraphCalibrationType.ma420; break;
                                                        default: graphCalType = norvetor.NorveTorData.GraphCalibrationType.digital; break;
                                                    }

                                                    // Smallest and largest file sample indexes actually
                                                    // written from this file, or -1 when none were. The
                                                    // meter read shift below uses them.
                                                    long dataIndexRangeMin = -1;
                                                    long dataIndexRangeMax = -1;

                                                    // Walks both offsets together until either the slot
                                                    // array or the file's samples run out, so a file
                                                    // longer than the window is cut off at the array
                                                    // end.
                                                    for (; dataValuesToUseStartOffset < dataValues.Length && dataValuesStartOffset < dataildata[0].dataLength; dataValuesToUseStartOffset++, dataValuesStartOffset++)
                                                    {
                                                        // Only slots whose low flag bit is still 1 are
                                                        // written, so data already placed by a newer file is
                                                        // never overwritten by an older one.
                                                        if ((dataFlags[dataValuesToUseStartOffset] & 1) == 1)
                                                        {
                                                            double y = dataildata[0].data[dataValuesStartOffset];

                                                            // Converts the raw sample to a base-unit value with
                                                            // this file's logger and transducer calibration.
                                                            // Settings that do not belong to the selected
                                                            // calibration type are passed as neutral values
                                                            // (1000 pulse thousandths, 0 offset, high 1 and low
                                                            // 0), so only the active type's transducer settings
                                                            // come from the file.
                                                            y = norvetor.NorveTorData.CreateBaseUnitDataValue((float)y,
                                                                dataildata[0].loggerCalX,
                                                                dataildata[0].loggerCalY,
                                                                0,
                                                                graphCalType,
                                                                graphCalType == norvetor.NorveTorData.GraphCalibrationType.digital ? dataildata[0].transducer.digitalUnitsPulseThousandths : 1000,
                                                                graphCalType == norvetor.NorveTorData.GraphCalibrationType.digital ? dataildata[0].transducer.offsetThousandths : 0,
                                                                dataildata[0].transducer.analogX,
                                                                dataildata[0].transducer.analogY,
                                                                graphCalType == norvetor.NorveTorData.GraphCalibrationType.ma420 ? dataildata[0].transducer.mAmVEngUnitsValueHighThousandths : 1,
                                                                graphCalType == norvetor.NorveTorData.GraphCalibrationType.ma420 ? dataildata[0].transducer.mAmVEngUnitsValueLowThousandths : 0,
                                                                graphCalType == norvetor.NorveTorData.GraphCalibrationType.ma420 ? dataildata[0].transducer.mAmVRawValueHigh : 1,
                                                                graphCalType == norvetor.NorveTorData.GraphCalibrationType.ma420 ? dataildata[0].transducer.mAmVRawValueLow : 0,
                                                                dataildata[0].analogueCalibrationX[0],
                                                                dataildata[0].analogueCalibrationX[1],
                                                                dataildata[0].analogueCalibrationX[2],
                                                                dataildata[0].analogueCalibrationX[3],
                                                                dataildata[0].analogueCalibrationX[4],
                                                                dataildata[0].analogueCalibrationY[0],
                                                                dataildata[0].analogueCalibrationY[1],
                                                                dataildata[0].analogueCalibrationY[2],
                                                                dataildata[0].analogueCalibrationY[3],
                                                                dataildata[0].analogueCalibrationY[4],
                                                                dataildata[0].analogueCalibrationShiftValue,
                                                                dataildata[0].analogueCalibrationPointCount
                                                                );

                                                            dataValues[dataValuesToUseStartOffset] = (float)y;

                                                            // The slot takes the file's flag. If that flag's low
                                                            // bit is clear, the slot counts as filled; if set, a
                                                            // later file may still overwrite it.
                                                            dataFlags[dataValuesToUseStartOffset] = dataildata[0].flags[dataValuesStartOffset];

                                                            // Contiguous data range detection.
                                                            //
                                                            if (dataIndexRangeMin == -1) dataIndexRangeMin = dataValuesStartOffset; dataIndexRangeMax = dataValuesStartOffset;
                                                        }
                                                    }

                                                    // The user meter read is handled only for files that
                                                    // carry one. Time arrays are stored seconds-first,
                                                    // so indexes are reversed to build DateTime(year,
                                                    // month, day, hour, minute, second).
                                                    if (dataildata[0].userMeterReadTime != null)
                                                    {
                                                        DateTime readTime = new DateTime(dataildata[0].userMeterReadTime[5], dataildata[0].userMeterReadTime[4], dataildata[0].userMeterReadTime[3], dataildata[0].userMeterReadTime[2], dataildata[0].userMeterReadTime[1], dataildata[0].userMeterReadTime[0], DateTimeKind.Utc);
                                                        DateTime startTime = new DateTime(dataildata[0].dataStartTime[5], dataildata[0].dataStartTime[4], dataildata[0].dataStartTime[3], dataildata[0].dataStartTime[2], dataildata[0].dataStartTime[1], dataildata[0].dataStartTime[0], DateTimeKind.Utc);

                                                        meterReadPulses = dataildata[0].userMeterReadPulses;
                                                        // ToFileTimeUtc gives the time in 100-nanosecond
                                                        // units since 1601. The point index is (read time -
                                                        // data start) divided by this file's sample ticks.
                                                        meterReadPulseTimeTicks = readTime.ToFileTimeUtc();
                                                        long startTimeTicks = startTime.ToFileTimeUtc();

                                                        meterReadPointIndex = (long)meterReadPulseTimeTicks;
                                                        meterReadPointIndex -= startTimeTicks;
                                                        meterReadPointIndex /= (long)tmpSampleTime;

                                                        // When the reading falls outside the range of
                                                        // samples just written, it is moved to the nearest
                                                        // end of that range. The raw pulses in between are
                                                        // added or removed, so the pulse count stays
                                                        // consistent with where it now sits.
                                                        if ((meterReadPointIndex < dataIndexRangeMin) || (meterReadPointIndex > dataIndexRangeMax))
                                                        {
                                                            double userOffsetBaseValue = 0; long userOffsetCount = 0;
                                                            // Reading after the data: sum raw samples from
                                                            // rangeMax up to the reading and step back over
                                                            // them. For example, rangeMax 100, reading index 105
                                                            // and samples 100..104 summing to 12 move the index
                                                            // to 100, take 12 pulses off and move the time back
                                                            // five periods.
                                                            if (meterReadPointIndex > dataIndexRangeMax)
                                                            {
                                                                // reading is later in time than the data.
                                                                for (long tmpnum0 = dataIndexRangeMax; tmpnum0 < meterReadPointIndex; tmpnum0++)
                                                                {
                                                                    // Only indexes inside the file's data array are
                                                                    // counted, so the shift can fall short when the
                                                                    // reading lies past the end of the file.
                                                                    if (tmpnum0 >= 0 && tmpnum0 < dataildata[0].data.Length)
                                                                    {
                                                                        userOffsetBaseValue += dataildata[0].data[tmpnum0];
                                                                        userOffsetCount += 1;
                                                                    }
                                                                }

                                                                meterReadPointIndex -= userOffsetCount;
                                                                meterReadPulseTimeTicks -= (userOffsetCount * tmpSampleTime);
                                                                meterReadPulses -= userOffsetBaseValue;
                                                            }
                                                            else if (meterReadPointIndex < dataIndexRangeMin)
                                                            {
                                                                // reading is earlier in time than the data.
                                                                for (long tmpnum0 = meterReadPointIndex; tmpnum0 < dataIndexRangeMin; tmpnum0++)
                                                                {
                                                                    // Reading before the data: samples from the reading
                                                                    // up to rangeMin are added to the pulses, and index
                                                                    // and time move forward by the same count. Negative
                                                                    // indexes are skipped by this bounds test.
                                                                    if (tmpnum0 >= 0 && tmpnum0 < dataildata[0].data.Length)
                                                                    {
                                                                        userOffsetBaseValue += dataildata[0].data[tmpnum0];
                                                                        userOffsetCount += 1;
                                                                    }
                                                                }

                                                                meterReadPointIndex += userOffsetCount;
                                                                meterReadPulseTimeTicks += (userOffsetCount * tmpSampleTime);
                                                                meterReadPulses += userOffsetBaseValue;
                                                            }
                                                        }

                                                        // Pulses scaled by digitalUnitsPulseThousandths then
                                                        // divided by 1000 twice. For example, 5000 pulses at
                                                        // 10000 thousandths gives 5000 * 10000 / 1000 / 1000
                                                        // = 50. A later file with its own reading overwrites
                                                        // all these values.
                                                        userMeterRead = meterReadPulses;
                                                        userMeterRead *= dataildata[0].transducer.digitalUnitsPulseThousandths;
                                                        userMeterRead /= 1000;
                                                        userMeterRead /= 1000;
                                                    }

                                                    // Reading goes on only while at least one slot still
                                                    // has its low flag bit set; once every slot is
                                                    // filled, older files are not opened.
                                                    continueReadingFiles = false;
                                                    for (long tmpnum2 = 0; tmpnum2 < dataValues.Length; tmpnum2++)
                                                    {
                                                        if ((dataFlags[tmpnum2] & 1) == 1)
                                                        {
                                                            continueReadingFiles = true;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // Marks the chosen file as used by resetting its start time,
                                // whether or not it was read or matched, so each pass removes one
                                // candidate and the loop must end.
                                fileStartTimeTicks[fileNumberToCheck] = -1;
                            }
                            else
                            {
                                // No remaining file starts inside the window, so whatever is
                                // filled so far is final.
                                continueReadingFiles = false;
                            }
                        }

                        // remove any leading period with no data.
                        //
                        long offsetDataValuesStart = 0;
                        // Finds the first slot whose low flag bit is clear and drops every slot
                        // before it. For example, flags 1,1,0,... give an offset of 2. If the
                        // first slot is filled the offset stays 0.
                        if (dataFlags != null)
                        {
                            bool stillFindingStart = true;
                            for (int i = 0; i < dataFlags.Length && stillFindingStart != false; i++)
                            {
                                if ((dataFlags[i] & 1) != 1)
                                {
                                    offsetDataValuesStart = i;

                                    stillFindingStart = false;
                                }
                            }

                            // If every slot still has the unfilled bit, both arrays are dropped
                            // and no graph object is built, so the method returns null.
                            if (stillFindingStart == true)
                            {
                                dataFlags = null;
                                dataValues = null;
                            }
                        }

                        // Only reached when at least one slot was filled; this builds the returned
                        // graph object.
                        if (dataValues != null && dataValues.Length > 0)
                        {
                            // Get the correct unit.
                            int ii;
                            // Falls back to code -1 named "Unknown" when no registered sensor type
                            // matches sensorCode. If several match, the last one in the list wins.
                            Units.sensorTypeStruct defSensor;
                            defSensor.sensorTypeCode = -1;
                            defSensor.sensorTypeName = "Unknown";

                            int noSensorTypes = Units.GetInstance().GetSensorTypeCount();

                            for (ii = 0; ii < noSensorTypes; ii++)
                            {
                                Units.sensorTypeStruct sensorTypeInfo;
                                Units.GetInstance().GetSensorType(ii, out sensorTypeInfo);
                                if (sensorTypeInfo.sensorTypeCode == sensorCode)
                                {
                                    defSensor = sensorTypeInfo;
                                }
                            }

                            Units.unitStruct defSensorType;
                            // Default display unit for the configured base unit type and the
                            // sensor code found above; CreateUnitData uses it further down.
                            Units.GetInstance().GetDefaultUnit(Configuration.GetInstance().GetConfiguration().Units.unitsBaseType, defSensor.sensorTypeCode, out defSensorType);

                            // Create time-series graph data file.
                            //
                            graphData = new norvetor.NorveTorData(norvetor.NorveTorData.GraphDataType.TimeSeries, "");

                            // Title reads location, then " (", channel+1, "-", fileNumber+1, a
                            // space, the mode name and ")". For example, channel 0 and file 2 give
                            // "Site (1-3 Name)". A fileNumber argument of -1 shows as 0.
                            graphData.graphData.filename = "";
                            graphData.graphData.fileNumber = fileNumber;
                            graphData.graphData.locationName = location;
                            graphData.graphData.graphTitle = location;
                            graphData.graphData.graphTitle += " (";
                            graphData.graphData.graphTitle += (hardwareChannelNumber + 1).ToString();
                            graphData.graphData.graphTitle += "-";
                            graphData.graphData.graphTitle += (fileNumber + 1).ToString();
                            graphData.graphData.graphTitle += " ";
                            graphData.graphData.graphTitle += chkLoggingModeName;
                            graphData.graphData.graphTitle += ")";

                            graphData.graphData.latitude = latitude;
                            graphData.graphData.longitude = longitude;

                            // Battery and signal values come from the last file processed in the
                            // loop above.
                            graphData.graphData.batteryTenths = chkBatteryTenths;
                            graphData.graphData.csq = chkCSQ;

                            // fix data start time if there is an offset required.
                            startDataDateTicks += (long)sampleTimeTicks * offsetDataValuesStart;

                            //
                            // Create information about data.
                            //
                            graphData.graphData.dataInfo.length = dataValues.Length - offsetDataValuesStart;
                            // The result always has exactly one block holding every slot from the
                            // first filled one to the end of the array.
                            graphData.graphData.dataBlocks = new norvetor.NorveTorData.graphDataBlock[1];
                            graphData.graphData.dataBlocks[0].data = new norvetor.NorveTorData.graphDataValue[graphData.graphData.dataInfo.length];

                            //
                            // Create data calibration associated with data.
                            //
                            graphData.graphData.dataCalibration.sensorTypeCode = defSensor.sensorTypeCode;
                            graphData.graphData.dataCalibration.sensorName = defSensor.sensorTypeName;

                            // Copies slots after the leading-gap offset, so index 0 of the block
                            // is the first filled slot. Running totals start at zero.
                            for (long tmpnum0 = 0; tmpnum0 < graphData.graphData.dataInfo.length; tmpnum0++)
                            {
                                graphData.graphData.dataBlocks[0].data[tmpnum0].yRawValue = dataValues[tmpnum0 + offsetDataValuesStart];
                                graphData.graphData.dataBlocks[0].data[tmpnum0].dataFlag = dataFlags[tmpnum0 + offsetDataValuesStart];
                                graphData.graphData.dataBlocks[0].data[tmpnum0].yDataTotal = 0;
                            }

                            // calMode uses the same channel-type mapping as the per-sample
                            // conversion above.
                            switch (chkHardwareChannelType)
                            {
                                case valbeLia.HardwareChannelType.Pressure: graphData.graphData.dataCalibration.calMode = norvetor.NorveTorData.GraphCalibrationType.analogue; break;
                                case valbeLia.HardwareChannelType.mA420: graphData.graphData.dataCalibration.calMode = norvetor.NorveTorData.GraphCalibrationType.ma420; break;
                                default: graphData.graphData.dataCalibration.calMode = norvetor.NorveTorData.GraphCalibrationType.digital; break;
                            }

                            // Stored values have already passed through CreateBaseUnitDataValue,
                            // so the calibration recorded here is set to neutral factors: 1.0
                            // logger scale, 1000 pulse thousandths, zero offsets and unit-wide
                            // analogue points.
                            graphData.graphData.dataCalibration.loggerCalX = 1.0f;
                            graphData.graphData.dataCalibration.loggerCalY = 1.0f;

                            // Set up single unit calibration display values
                            //
                            graphData.graphData.dataCalibration.analogueCalibrationPointCount = 0;
                            graphData.graphData.dataCalibration.analogueCalibrationFSD = 0;
                            graphData.graphData.dataCalibration.analogueCalibrationShiftValue = 0;

                            graphData.graphData.dataCalibration.analogueCalibrationX0 = 1;
                            graphData.graphData.dataCalibration.analogueCalibrationX1 = 1;
                            graphData.graphData.dataCalibration.analogueCalibrationX2 = 1;
                            graphData.graphData.dataCalibration.analogueCalibrationX3 = 1;
                            graphData.graphData.dataCalibration.analogueCalibrationX4 = 1;
                            graphData.graphData.dataCalibration.analogueCalibrationY0 = 1;
                            graphData.graphData.dataCalibration.analogueCalibrationY1 = 1;
                            graphData.graphData.dataCalibration.analogueCalibrationY2 = 1;
                            graphData.graphData.dataCalibration.analogueCalibrationY3 = 1;
                            graphData.graphData.dataCalibration.analogueCalibrationY4 = 1;
                            graphData.graphData.dataCalibration.transducerDigitalUnitsPulseThousandths = 1000;
                            graphData.graphData.dataCalibration.transducerOffsetThousandths = 0;
                            graphData.graphData.dataCalibration.transducerAnalogX = 1;
                            graphData.graphData.dataCalibration.transducerAnalogY = 1;
                            graphData.graphData.dataCalibration.transducermAmVEngUnitsValueLowThousandths = 0;
                            graphData.graphData.dataCalibration.transducermAmVEngUnitsValueHighThousandths = 1000;
                            graphData.graphData.dataCalibration.transducermAmVEngUnits = 0;
                            graphData.graphData.dataCalibration.transducermAmVRawValueLow = 0;
                            graphData.graphData.dataCalibration.transducermAmVRawValueHigh = 1;

                            // Meter read values come from the last file read that had a user
                            // reading, or stay zero when none did.
                            graphData.graphData.dataInfo.meterReadPointIndex = meterReadPointIndex;
                            graphData.graphData.dataInfo.meterReadPulses = (long)meterReadPulses;
                            graphData.graphData.dataInfo.meterReadPulsesTimeUTCTicks = (long)meterReadPulseTimeTicks;
                            graphData.graphData.dataInfo.meterRead = userMeterRead;

                            // create data units.
                            //
                            graphData.CreateUnitData(defSensorType);

                            //
                            // Create specific information about the data.
                            //
                            graphData.graphData.dataInfo.startTimeUTCTicks = startDataDateTicks;
                            // Sample period stored as a whole number of ticks; any fraction from
                            // loggingRate * tickSecond is dropped.
                            graphData.graphData.dataInfo.sampleTimeTicks = (long)sampleTimeTicks;

                            // Non start-to-end modes move the stored start one sample later here,
                            // while start-to-end modes were moved when the arrays were sized.
                            // Either way the stored start is one sample after the window start
                            // plus any leading-gap offset.
                            switch (dataPeriod.DataSelectionMode)
                            {
                                case Configuration.DataSelectionMethod.startDateToEndDate:
                                case Configuration.DataSelectionMethod.startDateTimeToEndDateTime:
                                    break;
                                default:
                                    graphData.graphData.dataInfo.startTimeUTCTicks += graphData.graphData.dataInfo.sampleTimeTicks;
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                graphData = null;
            }

            return (graphData);
        }

        //
        // Create a new norveTorData object from the passed in norveTorData Object with data only between start and end of the dataPeriod requested.
        //
        public static norvetor.NorveTorData CreateDataForTimePeriodFromNorveTorData(norvetor.NorveTorData data, cyviRel.Configurations.DataPeriodSelection dataPeriod)
        {
            // Stays null if anything in the try throws, for example a zero sample period in the
            // source or an index past an array end.
            norvetor.NorveTorData graphData = null;

            // Source start, end and sample period in ticks. dataEnd and dataDisplayEnd are both
            // the source's graph end time: one bounds the end index, the other anchors file-based
            // windows.
            long dataTicks = data.graphData.dataInfo.startTimeUTCTicks;
            long dataEnd = data.graphData.dataInfo.graphEndTimeUTCTicks;
            long sampleRateTicks = data.graphData.dataInfo.sampleTimeTicks;
            long dataDisplayEnd = data.graphData.dataInfo.graphEndTimeUTCTicks;

            try
            {
                // get the start and end times of the required data.
                //
                DateTime tmpTime = DateTime.UtcNow;
                // Same window rules as CreateDataForTimePeriod, except that file-based modes here
                // are measured from the source object's graph end time rather than from files on
                // disk.
                long todayDateTicks = TimeCoversions.TimeDateToTicks(0, 0, 0, tmpTime.Day, tmpTime.Month, tmpTime.Year);
                long todayTimeTicks = TimeCoversions.TimeDateToTicks(tmpTime.Second, tmpTime.Minute, tmpTime.Hour, tmpTime.Day, tmpTime.Month, tmpTime.Year); // apply 15 minute snap.
                int daysToLoad = dataPeriod.DataSelectionDayCount;

                // Snaps the current time down to a multiple of 900 seconds, as in
                // CreateDataForTimePeriod.
                todayTimeTicks /= (900 * TimeCoversions.tickSecond);
                todayTimeTicks *= (900 * TimeCoversions.tickSecond); // timestamps are at the server on 900 second boundaries.

                long fromDateDateTicks = TimeCoversions.TimeDateToTicks(0, 0, 0, dataPeriod.FromDateDay, dataPeriod.FromDateMonth, dataPeriod.FromDateYear);
                long startDateDateTicks = TimeCoversions.TimeDateToTicks(0, 0, 0, dataPeriod.StartDateDay, dataPeriod.StartDateMonth, dataPeriod.StartDateYear);
                long endDateDateTicks = TimeCoversions.TimeDateToTicks(0, 0, 0, dataPeriod.EndDateDay, dataPeriod.EndDateMonth, dataPeriod.EndDateYear);
                long startDateTimeTicks = TimeCoversions.TimeDateToTicks(dataPeriod.StartDateSecond, dataPeriod.StartDateMinute, dataPeriod.StartDateHour, dataPeriod.StartDateDay, dataPeriod.StartDateMonth, dataPeriod.StartDateYear);
                long endDateTimeTicks = TimeCoversions.TimeDateToTicks(dataPeriod.EndDateSecond, dataPeriod.EndDateMinute, dataPeriod.EndDateHour, dataPeriod.EndDateDay, dataPeriod.EndDateMonth, dataPeriod.EndDateYear);

                long startDataDateTicks, endDataDateTicks;

                // There is no lastRecording conversion here, so that mode goes to the default case
                // and ends at the source's graph end with DataSelectionDayCount days before it.
                switch (dataPeriod.DataSelectionMode)
                {
                    case Configuration.DataSelectionMethod.last24HoursFromNow:
                        endDataDateTicks = todayTimeTicks;
                        startDataDateTicks = endDataDateTicks - (1 * 24 * 3600 * TimeCoversions.tickSecond);
                        break;
                    case Configuration.DataSelectionMethod.last7DaysFromNow:
                        endDataDateTicks = todayTimeTicks;
                        startDataDateTicks = endDataDateTicks - (7 * 24 * 3600 * TimeCoversions.tickSecond);
                        break;
                    case Configuration.DataSelectionMethod.last28DaysFromNow:
                        endDataDateTicks = todayTimeTicks;
                        startDataDateTicks = endDataDateTicks - (28 * 24 * 3600 * TimeCoversions.tickSecond);
                        break;
                    case Configuration.DataSelectionMethod.yesterday:
                        endDataDateTicks = todayDateTicks;
                        startDataDateTicks = endDataDateTicks - (1 * 24 * 3600 * TimeCoversions.tickSecond);
                        break;
                    case Configuration.DataSelectionMethod.lastWeek:
                        endDataDateTicks = todayDateTicks;
                        startDataDateTicks = endDataDateTicks - (7 * 24 * 3600 * TimeCoversions.tickSecond);
                        break;
                    case Configuration.DataSelectionMethod.lastMonth:
                        endDataDateTicks = todayDateTicks;
                        startDataDateTicks = endDataDateTicks - (28 * 24 * 3600 * TimeCoversions.tickSecond);
                        break;
                    case Configuration.DataSelectionMethod.lastDaysFromDate:
                        endDataDateTicks = fromDateDateTicks;
                        startDataDateTicks = endDataDateTicks - (daysToLoad * 24 * 3600 * TimeCoversions.tickSecond);
                        break;
                    case Configuration.DataSelectionMethod.startDateToEndDate:
                        endDataDateTicks = endDateDateTicks;
                        startDataDateTicks = startDateDateTicks;
                        break;
                    case Configuration.DataSelectionMethod.startDateTimeToEndDateTime:
                        endDataDateTicks = endDateTimeTicks;
                        startDataDateTicks = startDateTimeTicks;
                        break;
                    case Configuration.DataSelectionMethod.lastFullDaysFromEndOfFile:
                        endDataDateTicks = dataDisplayEnd;
                        endDataDateTicks /= TimeCoversions.tickSecond;
                        endDataDateTicks /= 86400L;
                        endDataDateTicks *= 86400L;
                        endDataDateTicks *= TimeCoversions.tickSecond;
                        startDataDateTicks = endDataDateTicks - (daysToLoad * 24 * 3600 * TimeCoversions.tickSecond);
                        break;
                    default:
                        endDataDateTicks = dataDisplayEnd;
                        startDataDateTicks = endDataDateTicks - (daysToLoad * 24 * 3600 * TimeCoversions.tickSecond);
                        break;
                }

                //
                // Work out which data we need and create the new norveTorData object.
                //
                long startDataIndex = (startDataDateTicks - dataTicks) / sampleRateTicks;
                // Window start as a sample index into the source. For example, data starting at
                // 08:00 with a 60-second period and a window starting at 09:00 gives 60. A window
                // that begins before the data clamps to 0.
                if (startDataIndex < 0)
                    startDataIndex = 0;
                // Window end as a sample index, clamped to the source's last index so the slice
                // never reaches past the source's graph end.
                long endDataIndex = (endDataDateTicks - dataTicks) / sampleRateTicks;
                if (endDataIndex > (dataEnd - dataTicks) / sampleRateTicks)
                    endDataIndex = (dataEnd - dataTicks) / sampleRateTicks;
                graphData = new norvetor.NorveTorData(data.graphData.dataType, "");
                // The new object is filled from the source by Copy and then only has its start
                // time and blocks replaced. The start moves forward by startDataIndex sample
                // periods.
                graphData.Copy(data, true);
                graphData.graphData.dataInfo.startTimeUTCTicks += (long)(startDataIndex * graphData.graphData.dataInfo.sampleTimeTicks);

                // Defaults cover the whole source: first block at offset 0 through the last block
                // at its full length. The search below narrows them.
                long blockStartIndex = 0;
                long dataStartIndex = 0;
                long blockEndIndex = data.graphData.dataBlocks.Count() - 1;
                long dataEndIndex = data.graphData.dataBlocks[blockEndIndex].data.Count();
                // For each block that begins at or before a target index, the block and the
                // in-block offset are recorded. An offset past the block's end points to offset 0
                // of the next block. For example, blocks at 0 (100 values) and 150 (50 values)
                // with start 120 give block 1, offset 0, and an end of 170 gives block 1, offset
                // 20.
                for (int tmpnum = 0; tmpnum < data.graphData.dataBlocks.Count(); tmpnum++)
                {
                    if (data.graphData.dataBlocks[tmpnum].dataStartIndex <= startDataIndex)
                    {
                        blockStartIndex = tmpnum;
                        dataStartIndex = startDataIndex - data.graphData.dataBlocks[tmpnum].dataStartIndex;
                        if (dataStartIndex >= data.graphData.dataBlocks[tmpnum].data.Count())
                        {
                            dataStartIndex = 0;
                            blockStartIndex++;
                        }
                    }
                    if (data.graphData.dataBlocks[tmpnum].dataStartIndex <= endDataIndex)
                    {
                        blockEndIndex = tmpnum;
                        dataEndIndex = endDataIndex - data.graphData.dataBlocks[tmpnum].dataStartIndex;
                        if (dataEndIndex >= data.graphData.dataBlocks[tmpnum].data.Count())
                        {
                            dataEndIndex = 0;
                            blockEndIndex++;
                        }
                    }
                }

                // load rest of data.
                graphData.graphData.dataBlocks = new norvetor.NorveTorData.graphDataBlock[blockEndIndex - blockStartIndex + 1];
                // Next free position in the new block array; it increases once per copied block.
                long blockOffset = 0;
                // Source blocks before the start block and after the end block are skipped. Each
                // copied block's dataStartIndex is moved by startDataIndex so it is measured from
                // the new start.
                for (int tmpnum = 0; tmpnum < data.graphData.dataBlocks.Count(); tmpnum++)
                {
                    // Start and end fall in one block: copies the values from dataStartIndex up to
                    // but not including dataEndIndex. Any index past the block's end leaves that
                    // entry at its default value.
                    if (tmpnum == blockStartIndex && tmpnum == blockEndIndex)
                    {
                        long indexLength = dataEndIndex - dataStartIndex;
                        graphData.graphData.dataBlocks[blockOffset].data = new norvetor.NorveTorData.graphDataValue[indexLength];
                        for (long i = 0; i < indexLength; i++)
                        {
                            if (dataStartIndex + i < data.graphData.dataBlocks[tmpnum].data.Count())
                                graphData.graphData.dataBlocks[blockOffset].data[i] = data.graphData.dataBlocks[tmpnum].data[dataStartIndex + i];
                        }
                        graphData.graphData.dataBlocks[blockOffset].dataStartIndex = data.graphData.dataBlocks[tmpnum].dataStartIndex - startDataIndex;
                        blockOffset++;
                    }
                    else if (tmpnum == blockStartIndex)
                    {
                        long indexLength = data.graphData.dataBlocks[tmpnum].data.Count() - dataStartIndex;
                        graphData.graphData.dataBlocks[blockOffset].data = new norvetor.NorveTorData.graphDataValue[indexLength];
                        for (long i = 0; i < indexLength; i++)
                        {
                            if (dataStartIndex + i < data.graphData.dataBlocks[tmpnum].data.Count())
                                graphData.graphData.dataBlocks[blockOffset].data[i] = data.graphData.dataBlocks[tmpnum].data[dataStartIndex + i];
                        }
                        graphData.graphData.dataBlocks[blockOffset].dataStartIndex = data.graphData.dataBlocks[tmpnum].dataStartIndex - startDataIndex;
                        blockOffset++;
                    }
                    else if (tmpnum > blockStartIndex && tmpnum < blockEndIndex)
                    {
                        graphData.graphData.dataBlocks[blockOffset].data = new norvetor.NorveTorData.graphDataValue[data.graphData.dataBlocks[tmpnum].data.Count()];
                        for (long i = 0; i < data.graphData.dataBlocks[tmpnum].data.Count(); i++)
                        {
                            graphData.graphData.dataBlocks[blockOffset].data[i] = data.graphData.dataBlocks[tmpnum].data[i];
                        }
                        graphData.graphData.dataBlocks[blockOffset].dataStartIndex = data.graphData.dataBlocks[tmpnum].dataStartIndex - startDataIndex;
                        blockOffset++;
                    }
                    else if (tmpnum > blockStartIndex && tmpnum == blockEndIndex)
                    {
                        // End block: copies its first dataEndIndex values, capped at the block
                        // length so a clamped end index cannot overrun it.
                        long indexLength = dataEndIndex;
                        if (indexLength > data.graphData.dataBlocks[tmpnum].data.Count())
                            indexLength = data.graphData.dataBlocks[tmpnum].data.Count();
                        graphData.graphData.dataBlocks[blockOffset].data = new norvetor.NorveTorData.graphDataValue[indexLength];
                        for (long i = 0; i < indexLength; i++)
                        {
                            graphData.graphData.dataBlocks[blockOffset].data[i] = data.graphData.dataBlocks[tmpnum].data[i];
                        }
                        graphData.graphData.dataBlocks[blockOffset].dataStartIndex = data.graphData.dataBlocks[tmpnum].dataStartIndex - startDataIndex;
                        blockOffset++;
                    }
                }
            }
            catch (Exception)
            {
                graphData = null;
            }

            return (graphData);
        }

        //
        // Load a gcrdattabase data file into memory and return a norveTorData type.
        //
        // title = the title to use in presentation.
        // filename = full path filename to data.
        // databasepath = path to the database.
        // location = the data recording location
        //
        public static List<NorveTorDataEx> LoadGCRDataFile(String title, String filename, String databasePath, String location)
        {
            // Returned list; it is empty when the file cannot be read or has no records. The
            // method has no try, so exceptions reach the caller.
            List<NorveTorDataEx> graphData = new List<NorveTorDataEx>();
            norvetor.NorveTorData currBlock;

            int tmpDataFileInfoSize;
            gcrdatabase.gcrDataFileInfo[] dataFile;

            // Start-up default unit for sensor code 0. Each branch below replaces it with the unit
            // of the sensor found for the group before CreateUnitData uses it.
            Units.unitStruct defSensorType;

            //
            // Set up base unit for the data so that decoding of transducer works.
            //
            Units.GetInstance().GetDefaultUnit(Configuration.GetInstance().GetConfiguration().Units.unitsBaseType, 0, out defSensorType);

            // Reads every record of the file at once. All grouping below works on this array in
            // place, changing records' data, flags and loggingRate.
            if (gcrdatabase.GCRDatabase.GetGCRDataFileData(filename, out dataFile))
            {
                if (dataFile.Length > 0)
                {
                    String locationPath;
                    double latitude = 0, longitude = 0;
                    // Location coordinates are loaded as in CreateDataForTimePeriod and become
                    // each group's default position.
                    if (gcrdatabase.GCRDatabase.CreateLoggerFolder(databasePath, location, out locationPath) == 2)
                    {
                        LocationConfigurationStore.LocationConfiguration location_data = new LocationConfigurationStore.LocationConfiguration(location, locationPath);

                        if (location_data.LoadLocationConfiguration())
                        {
                            latitude = location_data.Position.Latitude;
                            longitude = location_data.Position.Longitude;
                        }
                    }

                    //
                    // Do initial setup of parameters from file data and allocate data structure.
                    //
                    long[] dataOffsetTime = new long[dataFile.Length];
                    // Count of records in the current group; the do-while ends on the first pass
                    // that finds no unused record.
                    int fileCountToSet = 0;
                    // Taken from the first pass only, so every result item reports the first
                    // group's sample period.
                    long recordingsmallestSampleRateTicks = 0;

                    // Per-record start offset in ticks from the stored milliseconds, for example
                    // 500 becomes tickSecond / 2. The sync helpers below add to these values.
                    for (tmpDataFileInfoSize = 0; tmpDataFileInfoSize < dataFile.Length; tmpDataFileInfoSize++)
                    {
                        dataOffsetTime[tmpDataFileInfoSize] = TimeCoversions.tickSecond;
                        dataOffsetTime[tmpDataFileInfoSize] *= dataFile[tmpDataFileInfoSize].dataStartTimeMillisecondsOffset;
                        dataOffsetTime[tmpDataFileInfoSize] /= 1000L;
                    }

                    // GPS corrections are tried first; UDP corrections are applied only when no
                    // GPS correction was used.
                    if (GetGPSTimeSyncOffsets(ref dataFile, ref dataOffsetTime) == false)
                    {
                        GetUDPTimeSyncOffsets(ref dataFile, ref dataOffsetTime);
                    }

                    // loop while more files to set up in graph data structure
                    //
                    do
                    {
                        long sampleTicks = 0;
                        long sampleTicksFromFile = 0;
                        double smallestLoggingRate = 0;
                        long sampleTicksHit = 0;
                        long sampleTicksMaxHit = 0;
                        long sampleTickMaxFileIndex = 0;
                        long sampleTickA;

                        // Reset for each pass; the scan below counts the records that share the
                        // smallest remaining rate.
                        fileCountToSet = 0;

                        // Looks only at unused records, meaning those with a positive loggingRate
                        // and data present; used records have their rate negated. It finds the
                        // smallest period, how many records have it, the earliest start, and the
                        // latest start with its record index.
                        for (tmpDataFileInfoSize = 0; tmpDataFileInfoSize < dataFile.Length; tmpDataFileInfoSize++)
                        {
                            if (dataFile[tmpDataFileInfoSize].loggingRate > 0 && dataFile[tmpDataFileInfoSize].data != null)
                            {
                                // Start time arrays are stored seconds first, so indexes 5..0 give
                                // year, month, day, hour, minute, second.
                                DateTime tmpTime = new DateTime(dataFile[tmpDataFileInfoSize].dataStartTime[5], dataFile[tmpDataFileInfoSize].dataStartTime[4], dataFile[tmpDataFileInfoSize].dataStartTime[3], dataFile[tmpDataFileInfoSize].dataStartTime[2], dataFile[tmpDataFileInfoSize].dataStartTime[1], dataFile[tmpDataFileInfoSize].dataStartTime[0], DateTimeKind.Utc);
                                sampleTickA = tmpTime.ToFileTimeUtc();
                                sampleTickA += dataOffsetTime[tmpDataFileInfoSize];

                                sampleTicks = (long)(dataFile[tmpDataFileInfoSize].loggingRate * TimeCoversions.tickSecond);

                                // A smaller period (or the first record seen) starts a new group
                                // with count 1; an equal period adds to the count. For example,
                                // rates 1, 60, 1 end with period 1 and a count of 2.
                                if (sampleTicks < sampleTicksFromFile || fileCountToSet == 0)
                                {
                                    sampleTicksFromFile = sampleTicks;
                                    smallestLoggingRate = dataFile[tmpDataFileInfoSize].loggingRate;
                                    fileCountToSet = 1;
                                }
                                else if (sampleTicks == sampleTicksFromFile)
                                {
                                    fileCountToSet++;
                                }

                                if (sampleTicks == sampleTicksFromFile)
                                {
                                    // The first record of a group sets both the earliest and
                                    // latest start; later records widen them and remember which
                                    // record starts last, since its length fixes the group's end.
                                    if (fileCountToSet == 1)
                                    {
                                        sampleTicksHit = sampleTickA;
                                        sampleTicksMaxHit = sampleTickA;
                                        sampleTickMaxFileIndex = tmpDataFileInfoSize;
                                    }
                                    else
                                    {
                                        if (sampleTickA < sampleTicksHit)
                                            sampleTicksHit = sampleTickA;
                                        if (sampleTickA > sampleTicksMaxHit)
                                        {
                                            sampleTicksMaxHit = sampleTickA;
                                            sampleTickMaxFileIndex = tmpDataFileInfoSize;
                                        }
                                    }
                                }
                            }
                        }

                        // adjust all sample rates larger than smallest rate to match the smallest rate. (thus getting all files in recording)
                        //
                        if (smallestLoggingRate < 1)
                        {
                            // Runs only when the smallest rate is under one second. Slower records
                            // are then resampled to that rate and joined to this group instead of
                            // waiting for a later pass. For example, with a 0.5 s group a 2 s
                            // record becomes four times as long at 0.5 s.
                            for (tmpDataFileInfoSize = 0; tmpDataFileInfoSize < dataFile.Length; tmpDataFileInfoSize++)
                            {
                                if (dataFile[tmpDataFileInfoSize].loggingRate > 0 && dataFile[tmpDataFileInfoSize].data != null)
                                {
                                    sampleTicks = (long)(dataFile[tmpDataFileInfoSize].loggingRate * TimeCoversions.tickSecond);

                                    if (sampleTicks > sampleTicksFromFile)
                                    {
                                        DateTime tmpTime = new DateTime(dataFile[tmpDataFileInfoSize].dataStartTime[5], dataFile[tmpDataFileInfoSize].dataStartTime[4], dataFile[tmpDataFileInfoSize].dataStartTime[3], dataFile[tmpDataFileInfoSize].dataStartTime[2], dataFile[tmpDataFileInfoSize].dataStartTime[1], dataFile[tmpDataFileInfoSize].dataStartTime[0], DateTimeKind.Utc);

                                        sampleTickA = tmpTime.ToFileTimeUtc();
                                        sampleTickA += dataOffsetTime[tmpDataFileInfoSize];

                                        // Replaces the record's data and dataLength with values on
                                        // the group's period, timed from its corrected start.
                                        AdjustDataSampleRate(ref dataFile[tmpDataFileInfoSize], sampleTicksFromFile, sampleTickA);

                                        // Flags are replaced by a new all-zero array matching the
                                        // resampled length, so the record's original flags are not
                                        // carried over.
                                        dataFile[tmpDataFileInfoSize].flags = new UInt16[dataFile[tmpDataFileInfoSize].data.Length];

                                        fileCountToSet++;
                                        // Setting the rate to the group's rate lets the sync loop
                                        // below pick this record up and later negate it as used.
                                        dataFile[tmpDataFileInfoSize].loggingRate = smallestLoggingRate;

                                        if (sampleTickA < sampleTicksHit)
                                            sampleTicksHit = sampleTickA;
                                        if (sampleTickA > sampleTicksMaxHit)
                                        {
                                            sampleTicksMaxHit = sampleTickA;
                                            sampleTickMaxFileIndex = tmpDataFileInfoSize;
                                        }
                                    }
                                }
                            }
                        }

                        // Set only on the first pass that gets here; later groups leave it
                        // unchanged.
                        if (recordingsmallestSampleRateTicks == 0)
                        {
                            recordingsmallestSampleRateTicks = sampleTicksFromFile;
                        }

                        //
                        // Use data and initial arrays from these files to setup data structure.
                        //
                        if (fileCountToSet > 0)
                        {
                            // Title, position, battery and signal are taken from record 0 for
                            // every group. The title follows the format title (channel+1-file+1
                            // mode name).
                            currBlock = new norvetor.NorveTorData(norvetor.NorveTorData.GraphDataType.TimeSeries, "");

                            currBlock.graphData.filename = filename;
                            currBlock.graphData.fileNumber = dataFile[0].fileNumber;
                            currBlock.graphData.graphTitle = title;
                            currBlock.graphData.locationName = location;
                            currBlock.graphData.graphTitle += " (";
                            currBlock.graphData.graphTitle += (dataFile[0].hardwareChannel + 1).ToString();
                            currBlock.graphData.graphTitle += "-";
                            currBlock.graphData.graphTitle += (dataFile[0].fileNumber + 1).ToString();
                            currBlock.graphData.graphTitle += " ";
                            currBlock.graphData.graphTitle += dataFile[0].loggingModeName;
                            currBlock.graphData.graphTitle += ")";

                            currBlock.graphData.latitude = latitude;
                            currBlock.graphData.longitude = longitude;

                            currBlock.graphData.batteryTenths = dataFile[0].batteryVoltage1Tenths;
                            currBlock.graphData.csq = dataFile[0].csq;

                            currBlock.graphData.dataInfo.length = 0;
                            // Drayer protracted and single-file modes, recognised from record 0.
                            // Record 0's data values are treated as sample indexes at 1/32-second
                            // steps, and each run of consecutive indexes becomes one block of
                            // marker values.
                            if (dataFile[0].loggingMode == (int)valbeLia.LoggingModes.DrayerProtractedPressureReduction || dataFile[0].loggingMode == (int)valbeLia.LoggingModes.DrayerSingleFilePressureReduction)
                            {
                                DateTime startTime = new DateTime(dataFile[0].recordStartTime[5], dataFile[0].recordStartTime[4], dataFile[0].recordStartTime[3], dataFile[0].recordStartTime[2], dataFile[0].recordStartTime[1], dataFile[0].recordStartTime[0], DateTimeKind.Utc);
                                sampleTickA = startTime.ToFileTimeUtc();
                                sampleTicksHit = sampleTickA;
                                if (dataFile[0].loggingMode == (int)valbeLia.LoggingModes.DrayerSingleFilePressureReduction)
                                {
                                    // Single-file data is turned into running totals, and the
                                    // record is then relabelled as protracted. For example, 3, 1,
                                    // 1, 5 becomes 3, 4, 5, 10.
                                    for (int i = 1; i < dataFile[0].data.Length; i++)
                                    {
                                        dataFile[0].data[i] += dataFile[0].data[i - 1];
                                    }
                                    dataFile[0].loggingMode = (int)valbeLia.LoggingModes.DrayerProtractedPressureReduction;
                                }

                                // Fixed sample period of tickSecond / 32 for these modes, whatever
                                // the record's logging rate.
                                currBlock.graphData.dataInfo.sampleTimeTicks = TimeCoversions.tickSecond / 32L;
                                currBlock.graphData.displayBlocksAsSingleRecording = true;

                                DateTime endTime = new DateTime(dataFile[0].eventLoggingEndTime[5], dataFile[0].eventLoggingEndTime[4], dataFile[0].eventLoggingEndTime[3], dataFile[0].eventLoggingEndTime[2], dataFile[0].eventLoggingEndTime[1], dataFile[0].eventLoggingEndTime[0], DateTimeKind.Utc);
                                // Length covers the record start to the event logging end. If that
                                // is shorter than the last index plus 2, it becomes the last index
                                // plus 1. For example, a computed 400 with a last index of 500
                                // becomes 501.
                                currBlock.graphData.dataInfo.length = endTime.ToFileTimeUtc() - sampleTickA;
                                currBlock.graphData.dataInfo.length /= currBlock.graphData.dataInfo.sampleTimeTicks;
                                if (currBlock.graphData.dataInfo.length < (dataFile[0].data[dataFile[0].data.Length - 1] + 2))
                                {
                                    currBlock.graphData.dataInfo.length = (long)dataFile[0].data[dataFile[0].data.Length - 1] + 1;
                                }

                                // Start is the record start plus one sample period; graph end is
                                // start plus length periods.
                                currBlock.graphData.dataInfo.startTimeUTCTicks = sampleTicksHit;
                                currBlock.graphData.dataInfo.startTimeUTCTicks += currBlock.graphData.dataInfo.sampleTimeTicks;
                                currBlock.graphData.dataInfo.graphEndTimeUTCTicks = currBlock.graphData.dataInfo.startTimeUTCTicks;
                                currBlock.graphData.dataInfo.graphEndTimeUTCTicks += currBlock.graphData.dataInfo.length * currBlock.graphData.dataInfo.sampleTimeTicks;
                                
                                // A run starts at the first value and wherever a value is neither
                                // equal to nor one more than the one before. For example, 3, 4, 5,
                                // 9, 9, 10 has runs starting at 3 and 9, so the count is 2.
                                long rangeCount = 0;
                                for (int i = 0; i < dataFile[0].data.Length; i++)
                                {
                                    if (i == 0 || (dataFile[0].data[i] != dataFile[0].data[i - 1] && dataFile[0].data[i] != (dataFile[0].data[i - 1] + 1)))
                                    {
                                        rangeCount++;
                                    }
                                }

                                int[] drayerDataRangeCount = new int[rangeCount];
                                rangeCount = 0;
                                // Second pass counts each run's entries. Only steps of +1 add an
                                // entry, so a repeated value adds nothing. In 3, 4, 5, 9, 9, 10
                                // the runs get 3 and 2 entries.
                                for (int i = 0; i < dataFile[0].data.Length; i++)
                                {
                                    if (i == 0 || (dataFile[0].data[i] != dataFile[0].data[i - 1] && dataFile[0].data[i] != (dataFile[0].data[i - 1] + 1)))
                                    {
                                        drayerDataRangeCount[rangeCount] = 1;
                                        rangeCount++;
                                    }
                                    else if (dataFile[0].data[i] == (dataFile[0].data[i - 1] + 1))
                                    {
                                        drayerDataRangeCount[rangeCount - 1]++;
                                    }
                                }

                                currBlock.graphData.dataBlocks = new norvetor.NorveTorData.graphDataBlock[rangeCount];
                                rangeCount = 0;
                                int tmpRangeCount = 0;
                                // Third pass fills the blocks in the same way: each block starts
                                // at the run's first index, and every entry is 1.0 with flag 0.
                                // The counts must agree with the second pass, or an entry index
                                // would fall outside its block.
                                for (int i = 0; i < dataFile[0].data.Length; i++)
                                {
                                    if (i == 0 || (dataFile[0].data[i] != dataFile[0].data[i - 1] && dataFile[0].data[i] != (dataFile[0].data[i - 1] + 1)))
                                    {
                                        tmpRangeCount = 0;
                                        currBlock.graphData.dataBlocks[rangeCount].dataStartIndex = (long)(dataFile[0].data[i]);
                                        currBlock.graphData.dataBlocks[rangeCount].data = new norvetor.NorveTorData.graphDataValue[drayerDataRangeCount[rangeCount]];
                                        currBlock.graphData.dataBlocks[rangeCount].data[tmpRangeCount].yRawValue = 1.0f;
                                        currBlock.graphData.dataBlocks[rangeCount].data[tmpRangeCount].yValue = 1.0f;
                                        currBlock.graphData.dataBlocks[rangeCount].data[tmpRangeCount].dataFlag = (ushort)0;
                                        currBlock.graphData.dataBlocks[rangeCount].data[tmpRangeCount].xValue = 0;
                                        tmpRangeCount++;
                                        rangeCount++;
                                    }
                                    else if (dataFile[0].data[i] == (dataFile[0].data[i - 1] + 1))
                                    {
                                        currBlock.graphData.dataBlocks[rangeCount - 1].data[tmpRangeCount].yRawValue = 1.0f;
                                        currBlock.graphData.dataBlocks[rangeCount - 1].data[tmpRangeCount].yValue = 1.0f;
                                        currBlock.graphData.dataBlocks[rangeCount - 1].data[tmpRangeCount].dataFlag = (ushort)0;
                                        currBlock.graphData.dataBlocks[rangeCount - 1].data[tmpRangeCount].xValue = 0;
                                        tmpRangeCount++;
                                    }
                                }

                                // Two sensor lookups: defSensor matches the record's
                                // unitSensorCode and userSensor matches userUnitSensorCode. Either
                                // stays code -1 "Unknown" when nothing matches.
                                Units.sensorTypeStruct defSensor, userSensor;
                                defSensor.sensorTypeCode = -1;
                                defSensor.sensorTypeName = "Unknown";

                                userSensor.sensorTypeCode = -1;
                                userSensor.sensorTypeName = "Unknown";

                                // The loop variable is reused as index 0, so every setting below
                                // comes from record 0.
                                tmpDataFileInfoSize = 0;
                                int noSensorTypes = Units.GetInstance().GetSensorTypeCount();

                                for (rangeCount = 0; rangeCount < noSensorTypes; rangeCount++)
                                {
                                    Units.sensorTypeStruct sensorTypeInfo;
                                    Units.GetInstance().GetSensorType((int)rangeCount, out sensorTypeInfo);
                                    if (sensorTypeInfo.sensorTypeCode == dataFile[tmpDataFileInfoSize].unitSensorCode)
                                    {
                                        defSensor = sensorTypeInfo;
                                    }

                                    if (sensorTypeInfo.sensorTypeCode == dataFile[tmpDataFileInfoSize].userUnitSensorCode)
                                    {
                                        userSensor = sensorTypeInfo;
                                    }
                                }

                                Units.GetInstance().GetDefaultUnit(Configuration.GetInstance().GetConfiguration().Units.unitsBaseType, defSensor.sensorTypeCode, out defSensorType);

                                switch (dataFile[tmpDataFileInfoSize].hardwareChannelType)
                                {
                                    case valbeLia.HardwareChannelType.Pressure: currBlock.graphData.dataCalibration.calMode = norvetor.NorveTorData.GraphCalibrationType.analogue; break;
                                    case valbeLia.HardwareChannelType.mA420: currBlock.graphData.dataCalibration.calMode = norvetor.NorveTorData.GraphCalibrationType.ma420; break;
                                    default: currBlock.graphData.dataCalibration.calMode = norvetor.NorveTorData.GraphCalibrationType.digital; break;
                                }

                                currBlock.graphData.dataCalibration.loggerCalX = dataFile[tmpDataFileInfoSize].loggerCalX;
                                currBlock.graphData.dataCalibration.loggerCalY = dataFile[tmpDataFileInfoSize].loggerCalY;

                                // These assignments replace the record's logger scale just set, so
                                // in this branch both logger factors end as 1.0.
                                currBlock.graphData.dataCalibration.loggerCalX = 1.0f;
                                currBlock.graphData.dataCalibration.loggerCalY = 1.0f;

                                currBlock.graphData.dataCalibration.analogueCalibrationPointCount = dataFile[tmpDataFileInfoSize].analogueCalibrationPointCount;
                                currBlock.graphData.dataCalibration.analogueCalibrationFSD = dataFile[tmpDataFileInfoSize].analogueCalibrationFSD;
                                currBlock.graphData.dataCalibration.analogueCalibrationShiftValue = dataFile[tmpDataFileInfoSize].analogueCalibrationShiftValue;

                                currBlock.graphData.dataCalibration.analogueCalibrationX0 = dataFile[tmpDataFileInfoSize].analogueCalibrationX[0];
                                currBlock.graphData.dataCalibration.analogueCalibrationX1 = dataFile[tmpDataFileInfoSize].analogueCalibrationX[1];
                                currBlock.graphData.dataCalibration.analogueCalibrationX2 = dataFile[tmpDataFileInfoSize].analogueCalibrationX[2];
                                currBlock.graphData.dataCalibration.analogueCalibrationX3 = dataFile[tmpDataFileInfoSize].analogueCalibrationX[3];
                                currBlock.graphData.dataCalibration.analogueCalibrationX4 = dataFile[tmpDataFileInfoSize].analogueCalibrationX[4];
                                currBlock.graphData.dataCalibration.analogueCalibrationY0 = dataFile[tmpDataFileInfoSize].analogueCalibrationY[0];
                                currBlock.graphData.dataCalibration.analogueCalibrationY1 = dataFile[tmpDataFileInfoSize].analogueCalibrationY[1];
                                currBlock.graphData.dataCalibration.analogueCalibrationY2 = dataFile[tmpDataFileInfoSize].analogueCalibrationY[2];
                                currBlock.graphData.dataCalibration.analogueCalibrationY3 = dataFile[tmpDataFileInfoSize].analogueCalibrationY[3];
                                currBlock.graphData.dataCalibration.analogueCalibrationY4 = dataFile[tmpDataFileInfoSize].analogueCalibrationY[4];

                                // The primary calibration takes the user sensor and user
                                // transducer settings. The backup below takes the default sensor
                                // and the record's own transducer settings.
                                currBlock.graphData.dataCalibration.sensorTypeCode = userSensor.sensorTypeCode;
                                currBlock.graphData.dataCalibration.sensorName = userSensor.sensorTypeName;

                                // Pulse scaling comes from the transducer only in digital mode;
                                // other modes keep 1000 thousandths and zero offset.
                                currBlock.graphData.dataCalibration.transducerDigitalUnitsPulseThousandths = 1000;
                                currBlock.graphData.dataCalibration.transducerOffsetThousandths = 0;

                                if (currBlock.graphData.dataCalibration.calMode == norvetor.NorveTorData.GraphCalibrationType.digital)
                                {
                                    currBlock.graphData.dataCalibration.transducerDigitalUnitsPulseThousandths = dataFile[tmpDataFileInfoSize].userTransducer.digitalUnitsPulseThousandths;
                                    currBlock.graphData.dataCalibration.transducerOffsetThousandths = dataFile[tmpDataFileInfoSize].userTransducer.offsetThousandths;
                                }

                                currBlock.graphData.dataCalibration.transducerAnalogX = dataFile[tmpDataFileInfoSize].userTransducer.analogX;
                                currBlock.graphData.dataCalibration.transducerAnalogY = dataFile[tmpDataFileInfoSize].userTransducer.analogY;
                                currBlock.graphData.dataCalibration.transducermAmVEngUnitsValueLowThousandths = dataFile[tmpDataFileInfoSize].userTransducer.mAmVEngUnitsValueLowThousandths;
                                currBlock.graphData.dataCalibration.transducermAmVEngUnitsValueHighThousandths = dataFile[tmpDataFileInfoSize].userTransducer.mAmVEngUnitsValueHighThousandths;
                                currBlock.graphData.dataCalibration.transducermAmVEngUnits = dataFile[tmpDataFileInfoSize].userTransducer.mAmVEngUnits;
                                currBlock.graphData.dataCalibration.transducermAmVRawValueLow = dataFile[tmpDataFileInfoSize].userTransducer.mAmVRawValueLow;
                                currBlock.graphData.dataCalibration.transducermAmVRawValueHigh = dataFile[tmpDataFileInfoSize].userTransducer.mAmVRawValueHigh;

                                // The backup starts from the primary calibration and then has its
                                // sensor and transducer fields replaced, so the analogue points
                                // and calMode match in both.
                                currBlock.graphData.dataCalibrationBackup = currBlock.graphData.dataCalibration;

                                currBlock.graphData.dataCalibrationBackup.sensorTypeCode = defSensor.sensorTypeCode;
                                currBlock.graphData.dataCalibrationBackup.sensorName = defSensor.sensorTypeName;

                                currBlock.graphData.dataCalibrationBackup.transducerDigitalUnitsPulseThousandths = 1000;
                                currBlock.graphData.dataCalibrationBackup.transducerOffsetThousandths = 0;

                                if (currBlock.graphData.dataCalibrationBackup.calMode == norvetor.NorveTorData.GraphCalibrationType.digital)
                                {
                                    currBlock.graphData.dataCalibrationBackup.transducerDigitalUnitsPulseThousandths = dataFile[tmpDataFileInfoSize].transducer.digitalUnitsPulseThousandths;
                                    currBlock.graphData.dataCalibrationBackup.transducerOffsetThousandths = dataFile[tmpDataFileInfoSize].transducer.offsetThousandths;
                                }

                                currBlock.graphData.dataCalibrationBackup.transducerAnalogX = dataFile[tmpDataFileInfoSize].transducer.analogX;
                                currBlock.graphData.dataCalibrationBackup.transducerAnalogY = dataFile[tmpDataFileInfoSize].transducer.analogY;
                                currBlock.graphData.dataCalibrationBackup.transducermAmVEngUnitsValueLowThousandths = dataFile[tmpDataFileInfoSize].transducer.mAmVEngUnitsValueLowThousandths;
                                currBlock.graphData.dataCalibrationBackup.transducermAmVEngUnitsValueHighThousandths = dataFile[tmpDataFileInfoSize].transducer.mAmVEngUnitsValueHighThousandths;
                                currBlock.graphData.dataCalibrationBackup.transducermAmVEngUnits = dataFile[tmpDataFileInfoSize].transducer.mAmVEngUnits;
                                currBlock.graphData.dataCalibrationBackup.transducermAmVRawValueLow = dataFile[tmpDataFileInfoSize].transducer.mAmVRawValueLow;
                                currBlock.graphData.dataCalibrationBackup.transducermAmVRawValueHigh = dataFile[tmpDataFileInfoSize].transducer.mAmVRawValueHigh;
                                currBlock.graphData.dataCalibrationBackupInitialised = true;

                                // Negating the rate marks record 0 as used, so the scan on the
                                // next pass skips it.
                                dataFile[tmpDataFileInfoSize].loggingRate = -dataFile[tmpDataFileInfoSize].loggingRate;
                            }
                            else if (dataFile[0].loggingMode == (int)valbeLia.LoggingModes.DrayerEventPressureReduction)
                            {
                                long rangeCount;
                                DateTime startTime = new DateTime(dataFile[0].recordStartTime[5], dataFile[0].recordStartTime[4], dataFile[0].recordStartTime[3], dataFile[0].recordStartTime[2], dataFile[0].recordStartTime[1], dataFile[0].recordStartTime[0], DateTimeKind.Utc);
                                sampleTickA = startTime.ToFileTimeUtc();
                                sampleTicksHit = sampleTickA;

                                // Epoch from TimeCoversions.DateToTicks converted to seconds, to
                                // be added to the 31-bit event times.
                                long secondsSinceOffset = TimeCoversions.DateToTicks(1, 1, 2000);
                                secondsSinceOffset /= TimeCoversions.tickSecond;

                                currBlock.graphData.dataInfo.sampleTimeTicks = TimeCoversions.tickSecond;

                                DateTime endTime = new DateTime(dataFile[0].eventLoggingEndTime[5], dataFile[0].eventLoggingEndTime[4], dataFile[0].eventLoggingEndTime[3], dataFile[0].eventLoggingEndTime[2], dataFile[0].eventLoggingEndTime[1], dataFile[0].eventLoggingEndTime[0], DateTimeKind.Utc);
                                // One sample per second from the record start to the event logging
                                // end.
                                currBlock.graphData.dataInfo.length = endTime.ToFileTimeUtc() - sampleTickA;
                                currBlock.graphData.dataInfo.length /= currBlock.graphData.dataInfo.sampleTimeTicks;

                                currBlock.graphData.dataInfo.startTimeUTCTicks = sampleTicksHit;
                                currBlock.graphData.dataInfo.startTimeUTCTicks += currBlock.graphData.dataInfo.sampleTimeTicks;

                                currBlock.graphData.dataBlocks = new norvetor.NorveTorData.graphDataBlock[1];
                                currBlock.graphData.dataBlocks[0].dataStartIndex = 0;
                                currBlock.graphData.dataBlocks[0].data = new norvetor.NorveTorData.graphDataValue[currBlock.graphData.dataInfo.length];
                                // The state before the first event is the opposite of that event's
                                // top bit; the whole array is filled with it first.
                                uint tmpF_Sign = (uint)dataFile[0].data[0];
                                int dataSignalState = 0;
                                if ((tmpF_Sign & 0x80000000) == 0x80000000)
                                    dataSignalState = 0;
                                else
                                    dataSignalState = 1;

                                for (rangeCount = 0; rangeCount < currBlock.graphData.dataInfo.length; rangeCount++)
                                {
                                    currBlock.graphData.dataBlocks[0].data[rangeCount].dataFlag = 0;
                                    currBlock.graphData.dataBlocks[0].data[rangeCount].yRawValue = (float)dataSignalState;
                                    currBlock.graphData.dataBlocks[0].data[rangeCount].yValue = (float)dataSignalState;
                                    currBlock.graphData.dataBlocks[0].data[rangeCount].xValue = 0;
                                }

                                long drayerDataItem, i, drayerDataEntries;

                                // Each event fills the seconds from its own time up to the next
                                // event's time (the last one up to length) with its state. For
                                // example, events at +10 (bit set) and +25 (bit clear) with the
                                // first-bit default 0 give seconds 0..9 = 0, 10..24 = 1 and 25
                                // onward = 0.
                                for (drayerDataEntries = 0; drayerDataEntries < (long)(dataFile[0].data.Length); drayerDataEntries++)
                                {
                                    drayerDataItem = (long)(dataFile[0].data[drayerDataEntries]);
                                    tmpF_Sign = (uint)drayerDataItem;
                                    if ((tmpF_Sign & 0x80000000) == 0x80000000)
                                        dataSignalState = 1;
                                    else
                                        dataSignalState = 0;

                                    // Clearing the top bit leaves the seconds count; adding the
                                    // epoch and subtracting the start in seconds gives the sample
                                    // index.
                                    drayerDataItem &= (uint)0x7fffffff;
                                    drayerDataItem += secondsSinceOffset;
                                    drayerDataItem -= (currBlock.graphData.dataInfo.startTimeUTCTicks / TimeCoversions.tickSecond);
                                    // Events before the graph start are skipped; the earlier
                                    // samples keep the state filled in above.
                                    if (drayerDataItem >= 0)
                                    {
                                        long drayerDataAfter = currBlock.graphData.dataInfo.length;
                                        if (drayerDataEntries < ((uint)(dataFile[0].data.Length)) - 1)
                                        {
                                            drayerDataAfter = (long)(dataFile[0].data[drayerDataEntries + 1]);
                                            drayerDataAfter &= (uint)0x7fffffff;
                                            drayerDataAfter += secondsSinceOffset;
                                            drayerDataAfter -= (currBlock.graphData.dataInfo.startTimeUTCTicks / TimeCoversions.tickSecond);
                                        }
                                        for (i = drayerDataItem; i < drayerDataAfter; i++)
                                        {
                                            currBlock.graphData.dataBlocks[0].data[i].dataFlag = 0;
                                            currBlock.graphData.dataBlocks[0].data[i].yRawValue = (float)dataSignalState;
                                            currBlock.graphData.dataBlocks[0].data[i].yValue = (float)dataSignalState;
                                            currBlock.graphData.dataBlocks[0].data[i].xValue = 0;
                                        }
                                    }
                                }

                                // Sensor and calibration setup is the same as in the protracted
                                // branch and also uses record 0 only.
                                Units.sensorTypeStruct defSensor, userSensor;
                                defSensor.sensorTypeCode = -1;
                                defSensor.sensorTypeName = "Unknown";

                                userSensor.sensorTypeCode = -1;
                                userSensor.sensorTypeName = "Unknown";

                                tmpDataFileInfoSize = 0;
                                int noSensorTypes = Units.GetInstance().GetSensorTypeCount();

                                for (rangeCount = 0; rangeCount < noSensorTypes; rangeCount++)
                                {
                                    Units.sensorTypeStruct sensorTypeInfo;
                                    Units.GetInstance().GetSensorType((int)rangeCount, out sensorTypeInfo);
                                    if (sensorTypeInfo.sensorTypeCode == dataFile[tmpDataFileInfoSize].unitSensorCode)
                                    {
                                        defSensor = sensorTypeInfo;
                                    }

                                    if (sensorTypeInfo.sensorTypeCode == dataFile[tmpDataFileInfoSize].userUnitSensorCode)
                                    {
                                        userSensor = sensorTypeInfo;
                                    }
                                }

                                Units.GetInstance().GetDefaultUnit(Configuration.GetInstance().GetConfiguration().Units.unitsBaseType, defSensor.sensorTypeCode, out defSensorType);

                                switch (dataFile[tmpDataFileInfoSize].hardwareChannelType)
                                {
                                    case valbeLia.HardwareChannelType.Pressure: currBlock.graphData.dataCalibration.calMode = norvetor.NorveTorData.GraphCalibrationType.analogue; break;
                                    case valbeLia.HardwareChannelType.mA420: currBlock.graphData.dataCalibration.calMode = norvetor.NorveTorData.GraphCalibrationType.ma420; break;
                                    default: currBlock.graphData.dataCalibration.calMode = norvetor.NorveTorData.GraphCalibrationType.digital; break;
                                }

                                currBlock.graphData.dataCalibration.loggerCalX = dataFile[tmpDataFileInfoSize].loggerCalX;
                                currBlock.graphData.dataCalibration.loggerCalY = dataFile[tmpDataFileInfoSize].loggerCalY;

                                // As in the protracted branch, the logger factors end as 1.0,
                                // replacing the record's values.
                                currBlock.graphData.dataCalibration.loggerCalX = 1.0f;
                                currBlock.graphData.dataCalibration.loggerCalY = 1.0f;

                                currBlock.graphData.dataCalibration.analogueCalibrationPointCount = dataFile[tmpDataFileInfoSize].analogueCalibrationPointCount;
                                currBlock.graphData.dataCalibration.analogueCalibrationFSD = dataFile[tmpDataFileInfoSize].analogueCalibrationFSD;
                                currBlock.graphData.dataCalibration.analogueCalibrationShiftValue = dataFile[tmpDataFileInfoSize].analogueCalibrationShiftValue;

                                currBlock.graphData.dataCalibration.analogueCalibrationX0 = dataFile[tmpDataFileInfoSize].analogueCalibrationX[0];
                                currBlock.graphData.dataCalibration.analogueCalibrationX1 = dataFile[tmpDataFileInfoSize].analogueCalibrationX[1];
                                currBlock.graphData.dataCalibration.analogueCalibrationX2 = dataFile[tmpDataFileInfoSize].analogueCalibrationX[2];
                                currBlock.graphData.dataCalibration.analogueCalibrationX3 = dataFile[tmpDataFileInfoSize].analogueCalibrationX[3];
                                currBlock.graphData.dataCalibration.analogueCalibrationX4 = dataFile[tmpDataFileInfoSize].analogueCalibrationX[4];
                                currBlock.graphData.dataCalibration.analogueCalibrationY0 = dataFile[tmpDataFileInfoSize].analogueCalibrationY[0];
                                currBlock.graphData.dataCalibration.analogueCalibrationY1 = dataFile[tmpDataFileInfoSize].analogueCalibrationY[1];
                                currBlock.graphData.dataCalibration.analogueCalibrationY2 = dataFile[tmpDataFileInfoSize].analogueCalibrationY[2];
                                currBlock.graphData.dataCalibration.analogueCalibrationY3 = dataFile[tmpDataFileInfoSize].analogueCalibrationY[3];
                                currBlock.graphData.dataCalibration.analogueCalibrationY4 = dataFile[tmpDataFileInfoSize].analogueCalibrationY[4];

                                currBlock.graphData.dataCalibration.sensorTypeCode = userSensor.sensorTypeCode;
                                currBlock.graphData.dataCalibration.sensorName = userSensor.sensorTypeName;

                                currBlock.graphData.dataCalibration.transducerDigitalUnitsPulseThousandths = 1000;
                                currBlock.graphData.dataCalibration.transducerOffsetThousandths = 0;

                                if (currBlock.graphData.dataCalibration.calMode == norvetor.NorveTorData.GraphCalibrationType.digital)
                                {
                                    currBlock.graphData.dataCalibration.transducerDigitalUnitsPulseThousandths = dataFile[tmpDataFileInfoSize].userTransducer.digitalUnitsPulseThousandths;
                                    currBlock.graphData.dataCalibration.transducerOffsetThousandths = dataFile[tmpDataFileInfoSize].userTransducer.offsetThousandths;
                                }

                                currBlock.graphData.dataCalibration.transducerAnalogX = dataFile[tmpDataFileInfoSize].userTransducer.analogX;
                                currBlock.graphData.dataCalibration.transducerAnalogY = dataFile[tmpDataFileInfoSize].userTransducer.analogY;
                                currBlock.graphData.dataCalibration.transducermAmVEngUnitsValueLowThousandths = dataFile[tmpDataFileInfoSize].userTransducer.mAmVEngUnitsValueLowThousandths;
                                currBlock.graphData.dataCalibration.transducermAmVEngUnitsValueHighThousandths = dataFile[tmpDataFileInfoSize].userTransducer.mAmVEngUnitsValueHighThousandths;
                                currBlock.graphData.dataCalibration.transducermAmVEngUnits = dataFile[tmpDataFileInfoSize].userTransducer.mAmVEngUnits;
                                currBlock.graphData.dataCalibration.transducermAmVRawValueLow = dataFile[tmpDataFileInfoSize].userTransducer.mAmVRawValueLow;
                                currBlock.graphData.dataCalibration.transducermAmVRawValueHigh = dataFile[tmpDataFileInfoSize].userTransducer.mAmVRawValueHigh;

                                currBlock.graphData.dataCalibrationBackup = currBlock.graphData.dataCalibration;

                                currBlock.graphData.dataCalibrationBackup.sensorTypeCode = defSensor.sensorTypeCode;
                                currBlock.graphData.dataCalibrationBackup.sensorName = defSensor.sensorTypeName;

                                currBlock.graphData.dataCalibrationBackup.transducerDigitalUnitsPulseThousandths = 1000;
                                currBlock.graphData.dataCalibrationBackup.transducerOffsetThousandths = 0;

                                if (currBlock.graphData.dataCalibrationBackup.calMode == norvetor.NorveTorData.GraphCalibrationType.digital)
                                {
                                    currBlock.graphData.dataCalibrationBackup.transducerDigitalUnitsPulseThousandths = dataFile[tmpDataFileInfoSize].transducer.digitalUnitsPulseThousandths;
                                    currBlock.graphData.dataCalibrationBackup.transducerOffsetThousandths = dataFile[tmpDataFileInfoSize].transducer.offsetThousandths;
                                }

                                currBlock.graphData.dataCalibrationBackup.transducerAnalogX = dataFile[tmpDataFileInfoSize].transducer.analogX;
                                currBlock.graphData.dataCalibrationBackup.transducerAnalogY = dataFile[tmpDataFileInfoSize].transducer.analogY;
                                currBlock.graphData.dataCalibrationBackup.transducermAmVEngUnitsValueLowThousandths = dataFile[tmpDataFileInfoSize].transducer.mAmVEngUnitsValueLowThousandths;
                                currBlock.graphData.dataCalibrationBackup.transducermAmVEngUnitsValueHighThousandths = dataFile[tmpDataFileInfoSize].transducer.mAmVEngUnitsValueHighThousandths;
                                currBlock.graphData.dataCalibrationBackup.transducermAmVEngUnits = dataFile[tmpDataFileInfoSize].transducer.mAmVEngUnits;
                                currBlock.graphData.dataCalibrationBackup.transducermAmVRawValueLow = dataFile[tmpDataFileInfoSize].transducer.mAmVRawValueLow;
                                currBlock.graphData.dataCalibrationBackup.transducermAmVRawValueHigh = dataFile[tmpDataFileInfoSize].transducer.mAmVRawValueHigh;
                                currBlock.graphData.dataCalibrationBackupInitialised = true;

                                // Marks record 0 as used.
                                dataFile[tmpDataFileInfoSize].loggingRate = -dataFile[tmpDataFileInfoSize].loggingRate;
                            }
                            else
                            {
                                long rangeCount;
                                // General mode: one block per record in the group, each placed at
                                // its own sample offset from the earliest start.
                                currBlock.graphData.dataBlocks = new norvetor.NorveTorData.graphDataBlock[fileCountToSet];

                                // calculate number of sample ticks until the last file data is finished.
                                //
                                sampleTickA = sampleTicksMaxHit;
                                // Group end is the latest-starting record's start plus its sample
                                // count times the period. For example, a latest start 3600 s after
                                // the earliest with 1800 samples at 1 s ends 5400 s after the
                                // earliest start.
                                sampleTickA += (long)dataFile[sampleTickMaxFileIndex].dataLength * sampleTicksFromFile;

                                // set timing information.
                                //
                                currBlock.graphData.dataInfo.length = sampleTickA - sampleTicksHit;
                                // Length in samples from the earliest start to the group end; 5400
                                // in the example above.
                                currBlock.graphData.dataInfo.length /= sampleTicksFromFile;

                                currBlock.graphData.dataInfo.sampleTimeTicks = sampleTicksFromFile;
                                // Start is the earliest corrected start plus one period. Graph end
                                // is the group end without that extra period.
                                currBlock.graphData.dataInfo.startTimeUTCTicks = sampleTicksHit;
                                currBlock.graphData.dataInfo.startTimeUTCTicks += currBlock.graphData.dataInfo.sampleTimeTicks;
                                currBlock.graphData.dataInfo.graphEndTimeUTCTicks = sampleTickA;

                                int blockIndexToAddTo = 0;

                                //
                                // loop for syncing files.
                                // 
                                for (tmpDataFileInfoSize = 0; tmpDataFileInfoSize < dataFile.Length; tmpDataFileInfoSize++)
                                {
                                    // Group members are found by an exact match on the period in
                                    // ticks; used records have negative rates and never match.
                                    sampleTicks = (long)(dataFile[tmpDataFileInfoSize].loggingRate * TimeCoversions.tickSecond);
                                    if (sampleTicks == currBlock.graphData.dataInfo.sampleTimeTicks)
                                    {
                                        DateTime tmpTime = new DateTime(dataFile[tmpDataFileInfoSize].dataStartTime[5], dataFile[tmpDataFileInfoSize].dataStartTime[4], dataFile[tmpDataFileInfoSize].dataStartTime[3], dataFile[tmpDataFileInfoSize].dataStartTime[2], dataFile[tmpDataFileInfoSize].dataStartTime[1], dataFile[tmpDataFileInfoSize].dataStartTime[0], DateTimeKind.Utc);
                                        sampleTickA = tmpTime.ToFileTimeUtc();
                                        // Block offset is this record's corrected start plus one
                                        // period, minus the group start, over the period, so the
                                        // earliest record gets 0. For example, a record starting
                                        // 120 s after the earliest at 1 s goes to index 120.
                                        sampleTickA += currBlock.graphData.dataInfo.sampleTimeTicks;
                                        sampleTickA += dataOffsetTime[tmpDataFileInfoSize];

                                        // generate block times.
                                        currBlock.graphData.dataBlocks[blockIndexToAddTo].dataStartIndex = sampleTickA - currBlock.graphData.dataInfo.startTimeUTCTicks;
                                        currBlock.graphData.dataBlocks[blockIndexToAddTo].dataStartIndex /= currBlock.graphData.dataInfo.sampleTimeTicks;
                                        // Block size follows the record's dataLength, which
                                        // AdjustDataSampleRate updates for resampled records.
                                        currBlock.graphData.dataBlocks[blockIndexToAddTo].data = new norvetor.NorveTorData.graphDataValue[dataFile[tmpDataFileInfoSize].dataLength];

                                        double blockLat = 0; double blockLon = 0;
                                        bool blockLatLonInit = false;

                                        for (rangeCount = 0; rangeCount < dataFile[tmpDataFileInfoSize].dataLength; rangeCount++)
                                        {
                                            // Raw values are copied unconverted as floats, and
                                            // flags come from the record; resampled records have
                                            // all-zero flags.
                                            currBlock.graphData.dataBlocks[blockIndexToAddTo].data[rangeCount].yRawValue = (float)dataFile[tmpDataFileInfoSize].data[rangeCount];
                                            currBlock.graphData.dataBlocks[blockIndexToAddTo].data[rangeCount].dataFlag = dataFile[tmpDataFileInfoSize].flags[rangeCount];
                                        }

                                        // A record with both coordinates non-zero sets its block's
                                        // position and also the graph's, so the graph ends with
                                        // the last such record's position.
                                        if (dataFile[tmpDataFileInfoSize].latitude != 0 && dataFile[tmpDataFileInfoSize].longitude != 0)
                                        {
                                            if (blockLatLonInit == false)
                                            {
                                                blockLat = dataFile[tmpDataFileInfoSize].latitude;
                                                blockLon = dataFile[tmpDataFileInfoSize].longitude;
                                                blockLatLonInit = true;
                                            }
                                            currBlock.graphData.latitude = dataFile[tmpDataFileInfoSize].latitude;
                                            currBlock.graphData.longitude = dataFile[tmpDataFileInfoSize].longitude;
                                            currBlock.graphData.dataBlocks[blockIndexToAddTo].latitude = dataFile[tmpDataFileInfoSize].latitude;
                                            currBlock.graphData.dataBlocks[blockIndexToAddTo].longitude = dataFile[tmpDataFileInfoSize].longitude;
                                        }

                                        // blockLat and blockLon are declared inside this loop, so
                                        // a block without its own position falls back only to
                                        // values set earlier in this same iteration, which means
                                        // 0,0 here.
                                        if (currBlock.graphData.dataBlocks[blockIndexToAddTo].latitude == 0 && currBlock.graphData.dataBlocks[blockIndexToAddTo].longitude == 0)
                                        {
                                            currBlock.graphData.dataBlocks[blockIndexToAddTo].latitude = blockLat;
                                            currBlock.graphData.dataBlocks[blockIndexToAddTo].longitude = blockLon;
                                        }
                                        else
                                        {
                                            blockLat = dataFile[tmpDataFileInfoSize].latitude;
                                            blockLon = dataFile[tmpDataFileInfoSize].longitude;
                                        }

                                        // Sensor and calibration are set again for every record,
                                        // so the last record of the group decides the graph's
                                        // calibration and default unit.
                                        Units.sensorTypeStruct defSensor, userSensor;
                                        defSensor.sensorTypeCode = -1;
                                        defSensor.sensorTypeName = "Unknown";

                                        userSensor.sensorTypeCode = -1;
                                        userSensor.sensorTypeName = "Unknown";

                                        int noSensorTypes = Units.GetInstance().GetSensorTypeCount();

                                        for (rangeCount = 0; rangeCount < noSensorTypes; rangeCount++)
                                        {
                                            Units.sensorTypeStruct sensorTypeInfo;
                                            Units.GetInstance().GetSensorType((int)rangeCount, out sensorTypeInfo);
                                            if (sensorTypeInfo.sensorTypeCode == dataFile[tmpDataFileInfoSize].unitSensorCode)
                                            {
                                                defSensor = sensorTypeInfo;
                                            }

                                            if (sensorTypeInfo.sensorTypeCode == dataFile[tmpDataFileInfoSize].userUnitSensorCode)
                                            {
                                                userSensor = sensorTypeInfo;
                                            }
                                        }

                                        Units.GetInstance().GetDefaultUnit(Configuration.GetInstance().GetConfiguration().Units.unitsBaseType, defSensor.sensorTypeCode, out defSensorType);

                                        switch (dataFile[tmpDataFileInfoSize].hardwareChannelType)
                                        {
                                            case valbeLia.HardwareChannelType.Pressure: currBlock.graphData.dataCalibration.calMode = norvetor.NorveTorData.GraphCalibrationType.analogue; break;
                                            case valbeLia.HardwareChannelType.mA420: currBlock.graphData.dataCalibration.calMode = norvetor.NorveTorData.GraphCalibrationType.ma420; break;
                                            default: currBlock.graphData.dataCalibration.calMode = norvetor.NorveTorData.GraphCalibrationType.digital; break;
                                        }

                                        // Unlike the Drayer branches, the record's logger factors
                                        // are kept here.
                                        currBlock.graphData.dataCalibration.loggerCalX = dataFile[tmpDataFileInfoSize].loggerCalX;
                                        currBlock.graphData.dataCalibration.loggerCalY = dataFile[tmpDataFileInfoSize].loggerCalY;
                                        currBlock.graphData.dataCalibration.analogueCalibrationPointCount = dataFile[tmpDataFileInfoSize].analogueCalibrationPointCount;
                                        currBlock.graphData.dataCalibration.analogueCalibrationFSD = dataFile[tmpDataFileInfoSize].analogueCalibrationFSD;
                                        currBlock.graphData.dataCalibration.analogueCalibrationShiftValue = dataFile[tmpDataFileInfoSize].analogueCalibrationShiftValue;

                                        currBlock.graphData.dataCalibration.analogueCalibrationX0 = dataFile[tmpDataFileInfoSize].analogueCalibrationX[0];
                                        currBlock.graphData.dataCalibration.analogueCalibrationX1 = dataFile[tmpDataFileInfoSize].analogueCalibrationX[1];
                                        currBlock.graphData.dataCalibration.analogueCalibrationX2 = dataFile[tmpDataFileInfoSize].analogueCalibrationX[2];
                                        currBlock.graphData.dataCalibration.analogueCalibrationX3 = dataFile[tmpDataFileInfoSize].analogueCalibrationX[3];
                                        currBlock.graphData.dataCalibration.analogueCalibrationX4 = dataFile[tmpDataFileInfoSize].analogueCalibrationX[4];
                                        currBlock.graphData.dataCalibration.analogueCalibrationY0 = dataFile[tmpDataFileInfoSize].analogueCalibrationY[0];
                                        currBlock.graphData.dataCalibration.analogueCalibrationY1 = dataFile[tmpDataFileInfoSize].analogueCalibrationY[1];
                                        currBlock.graphData.dataCalibration.analogueCalibrationY2 = dataFile[tmpDataFileInfoSize].analogueCalibrationY[2];
                                        currBlock.graphData.dataCalibration.analogueCalibrationY3 = dataFile[tmpDataFileInfoSize].analogueCalibrationY[3];
                                        currBlock.graphData.dataCalibration.analogueCalibrationY4 = dataFile[tmpDataFileInfoSize].analogueCalibrationY[4];

                                        currBlock.graphData.dataCalibration.sensorTypeCode = userSensor.sensorTypeCode;
                                        currBlock.graphData.dataCalibration.sensorName = userSensor.sensorTypeName;

                                        currBlock.graphData.dataCalibration.transducerDigitalUnitsPulseThousandths = 1000;
                                        currBlock.graphData.dataCalibration.transducerOffsetThousandths = 0;

                                        if (currBlock.graphData.dataCalibration.calMode == norvetor.NorveTorData.GraphCalibrationType.digital)
                                        {
                                            currBlock.graphData.dataCalibration.transducerDigitalUnitsPulseThousandths = dataFile[tmpDataFileInfoSize].userTransducer.digitalUnitsPulseThousandths;
                                            currBlock.graphData.dataCalibration.transducerOffsetThousandths = dataFile[tmpDataFileInfoSize].userTransducer.offsetThousandths;
                                        }

                                        currBlock.graphData.dataCalibration.transducerAnalogX = dataFile[tmpDataFileInfoSize].userTransducer.analogX;
                                        currBlock.graphData.dataCalibration.transducerAnalogY = dataFile[tmpDataFileInfoSize].userTransducer.analogY;
                                        currBlock.graphData.dataCalibration.transducermAmVEngUnitsValueLowThousandths = dataFile[tmpDataFileInfoSize].userTransducer.mAmVEngUnitsValueLowThousandths;
                                        currBlock.graphData.dataCalibration.transducermAmVEngUnitsValueHighThousandths = dataFile[tmpDataFileInfoSize].userTransducer.mAmVEngUnitsValueHighThousandths;
                                        currBlock.graphData.dataCalibration.transducermAmVEngUnits = dataFile[tmpDataFileInfoSize].userTransducer.mAmVEngUnits;
                                        currBlock.graphData.dataCalibration.transducermAmVRawValueLow = dataFile[tmpDataFileInfoSize].userTransducer.mAmVRawValueLow;
                                        currBlock.graphData.dataCalibration.transducermAmVRawValueHigh = dataFile[tmpDataFileInfoSize].userTransducer.mAmVRawValueHigh;

                                        // The backup takes the default sensor and the record's own
                                        // transducer, as in the Drayer branches.
                                        currBlock.graphData.dataCalibrationBackup = currBlock.graphData.dataCalibration;

                                        currBlock.graphData.dataCalibrationBackup.sensorTypeCode = defSensor.sensorTypeCode;
                                        currBlock.graphData.dataCalibrationBackup.sensorName = defSensor.sensorTypeName;

                                        currBlock.graphData.dataCalibrationBackup.transducerDigitalUnitsPulseThousandths = 1000;
                                        currBlock.graphData.dataCalibrationBackup.transducerOffsetThousandths = 0;

                                        if (currBlock.graphData.dataCalibrationBackup.calMode == norvetor.NorveTorData.GraphCalibrationType.digital)
                                        {
                                            currBlock.graphData.dataCalibrationBackup.transducerDigitalUnitsPulseThousandths = dataFile[tmpDataFileInfoSize].transducer.digitalUnitsPulseThousandths;
                                            currBlock.graphData.dataCalibrationBackup.transducerOffsetThousandths = dataFile[tmpDataFileInfoSize].transducer.offsetThousandths;
                                        }

                                        currBlock.graphData.dataCalibrationBackup.transducerAnalogX = dataFile[tmpDataFileInfoSize].transducer.analogX;
                                        currBlock.graphData.dataCalibrationBackup.transducerAnalogY = dataFile[tmpDataFileInfoSize].transducer.analogY;
                                        currBlock.graphData.dataCalibrationBackup.transducermAmVEngUnitsValueLowThousandths = dataFile[tmpDataFileInfoSize].transducer.mAmVEngUnitsValueLowThousandths;
                                        currBlock.graphData.dataCalibrationBackup.transducermAmVEngUnitsValueHighThousandths = dataFile[tmpDataFileInfoSize].transducer.mAmVEngUnitsValueHighThousandths;
                                        currBlock.graphData.dataCalibrationBackup.transducermAmVEngUnits = dataFile[tmpDataFileInfoSize].transducer.mAmVEngUnits;
                                        currBlock.graphData.dataCalibrationBackup.transducermAmVRawValueLow = dataFile[tmpDataFileInfoSize].transducer.mAmVRawValueLow;
                                        currBlock.graphData.dataCalibrationBackup.transducermAmVRawValueHigh = dataFile[tmpDataFileInfoSize].transducer.mAmVRawValueHigh;
                                        currBlock.graphData.dataCalibrationBackupInitialised = true;

                                        // Marks the record used and moves to the next block;
                                        // blocks are filled in record order.
                                        dataFile[tmpDataFileInfoSize].loggingRate = -dataFile[tmpDataFileInfoSize].loggingRate;
                                        blockIndexToAddTo++;
                                    }
                                }
                            }

                            // Highlight regions and unit data are created once all blocks and
                            // calibration are set. The meter read arithmetic below reads dataUnits
                            // factors only after CreateUnitData has run.
                            currBlock.CreateDataHighlightRegions();
                            currBlock.CreateUnitData(defSensorType, false);

                            DateTime readTime;
                            // The user reading time falls back to the record start time when
                            // absent. The point index is (reading time - graph start) / period.
                            if (dataFile[0].userMeterReadTime != null)
                            {
                                readTime = new DateTime(dataFile[0].userMeterReadTime[5], dataFile[0].userMeterReadTime[4], dataFile[0].userMeterReadTime[3], dataFile[0].userMeterReadTime[2], dataFile[0].userMeterReadTime[1], dataFile[0].userMeterReadTime[0], DateTimeKind.Utc);
                            }
                            else
                            {
                                readTime = new DateTime(dataFile[0].recordStartTime[5], dataFile[0].recordStartTime[4], dataFile[0].recordStartTime[3], dataFile[0].recordStartTime[2], dataFile[0].recordStartTime[1], dataFile[0].recordStartTime[0], DateTimeKind.Utc);
                            }
                            currBlock.graphData.dataInfo.meterReadPulses = dataFile[0].userMeterReadPulses;
                            currBlock.graphData.dataInfo.meterReadPulsesTimeUTCTicks = readTime.ToFileTimeUtc();
                            currBlock.graphData.dataInfo.meterReadPointIndex = currBlock.graphData.dataInfo.meterReadPulsesTimeUTCTicks;
                            currBlock.graphData.dataInfo.meterReadPointIndex -= currBlock.graphData.dataInfo.startTimeUTCTicks;
                            currBlock.graphData.dataInfo.meterReadPointIndex /= currBlock.graphData.dataInfo.sampleTimeTicks;
                            // Reading value: pulses / unitFactorX * unitFactorY * pulse
                            // thousandths / 1000 / 1000. For example, 2000 pulses with both
                            // factors 1 and 500 thousandths gives 1.0.
                            currBlock.graphData.dataInfo.meterRead = dataFile[0].userMeterReadPulses;
                            currBlock.graphData.dataInfo.meterRead /= currBlock.graphData.dataUnits.unitFactorX;
                            currBlock.graphData.dataInfo.meterRead *= currBlock.graphData.dataUnits.unitFactorY;
                            currBlock.graphData.dataInfo.meterRead *= currBlock.graphData.dataCalibration.transducerDigitalUnitsPulseThousandths;
                            currBlock.graphData.dataInfo.meterRead /= 1000;
                            currBlock.graphData.dataInfo.meterRead /= 1000;

                            // Backup reading uses the record's own meterReadTime and
                            // meterReadPulses, scaled with the backup calibration's pulse setting.
                            if (dataFile[0].meterReadTime != null)
                            {
                                readTime = new DateTime(dataFile[0].meterReadTime[5], dataFile[0].meterReadTime[4], dataFile[0].meterReadTime[3], dataFile[0].meterReadTime[2], dataFile[0].meterReadTime[1], dataFile[0].meterReadTime[0], DateTimeKind.Utc);
                            }
                            else
                            {
                                readTime = new DateTime(dataFile[0].recordStartTime[5], dataFile[0].recordStartTime[4], dataFile[0].recordStartTime[3], dataFile[0].recordStartTime[2], dataFile[0].recordStartTime[1], dataFile[0].recordStartTime[0], DateTimeKind.Utc);
                            }
                            currBlock.graphData.dataInfo.meterReadPulsesBackup = dataFile[0].meterReadPulses;
                            currBlock.graphData.dataInfo.meterReadPulsesTimeUTCTicksBackup = readTime.ToFileTimeUtc();
                            currBlock.graphData.dataInfo.meterReadPointIndexBackup = currBlock.graphData.dataInfo.meterReadPulsesTimeUTCTicksBackup;
                            currBlock.graphData.dataInfo.meterReadPointIndexBackup -= currBlock.graphData.dataInfo.startTimeUTCTicks;
                            currBlock.graphData.dataInfo.meterReadPointIndexBackup /= currBlock.graphData.dataInfo.sampleTimeTicks;
                            currBlock.graphData.dataInfo.meterReadBackup = dataFile[0].meterReadPulses;
                            currBlock.graphData.dataInfo.meterReadBackup /= currBlock.graphData.dataUnits.unitFactorX;
                            currBlock.graphData.dataInfo.meterReadBackup *= currBlock.graphData.dataUnits.unitFactorY;
                            currBlock.graphData.dataInfo.meterReadBackup *= currBlock.graphData.dataCalibrationBackup.transducerDigitalUnitsPulseThousandths;
                            currBlock.graphData.dataInfo.meterReadBackup /= 1000;
                            currBlock.graphData.dataInfo.meterReadBackup /= 1000;
                            currBlock.graphData.dataInfo.meterBackupInitialised = true;

                            // Called after both the primary and backup meter fields are set.
                            currBlock.InitialisePointMeterReasdings();

                            // add the graph data object to our data set.
                            //
                            NorveTorDataEx graphDataEx = new NorveTorDataEx();

                            // Metadata is taken from record 0 for every group, whatever records
                            // the group contains.
                            graphDataEx.graphdata = currBlock;
                            graphDataEx.recordingsmallestSampleRateTicks = recordingsmallestSampleRateTicks;
                            graphDataEx.locationPath = locationPath;
                            graphDataEx.hardwareChannel = dataFile[0].hardwareChannel;
                            graphDataEx.fileNumber = dataFile[0].fileNumber;
                            graphDataEx.loggingMode = dataFile[0].loggingMode;

                            graphData.Add(graphDataEx);
                        }
                    }
                    while (fileCountToSet > 0);
                }
            }

            return (graphData);
        }


        //
        // Get dataset data for the selected gcrDataFileInfo* array by looking at items specified in GPS parameters to select appropriate time stamp and offsets
        //
        public static bool GetGPSTimeSyncOffsets(ref gcrdatabase.gcrDataFileInfo[] data, ref long[] dataStartTimeOffsetTicks)
        {
            // Becomes true when at least one record had a correction applied; the caller uses it
            // to decide whether UDP corrections are needed.
            bool res = false; 
            int tmpnum_0;
            float timeA, timeS;
            float timeDiffAS;

            // Index of the last GPS-valid record handled. Offsets are stored per record and stay 0
            // for records after the final valid one.
            int lastIndex = -1;
            long[] lastIndexOffset = new long[data.Length];

            // With this setting off, no offset is applied and false is returned.
            bool applyGPSTimeOffset = Configuration.GetInstance().GetTransientApplyGPSTime();

            for (tmpnum_0 = 0; tmpnum_0 < data.Length; tmpnum_0++)
            {
                if (applyGPSTimeOffset == true && data[tmpnum_0].gpsParametersValid == true)
                {
                    res = true;

                    // Seconds of the day from [0] seconds, [1] minutes, [2] hours for the logger
                    // clock and for UTC.
                    timeA = data[tmpnum_0].gpsLoggerTime[0] + (data[tmpnum_0].gpsLoggerTime[1] * 60) + (data[tmpnum_0].gpsLoggerTime[2] * 3600);
                    timeS = data[tmpnum_0].gpsUTCTime[0] + (data[tmpnum_0].gpsUTCTime[1] * 60) + (data[tmpnum_0].gpsUTCTime[2] * 3600);

                    // When the two times differ by more than half a day, a day is added to the
                    // earlier one to handle midnight. For example, logger 86390 and UTC 5 become
                    // UTC 86405, a difference of 15 seconds.
                    if (timeS + (24 * 3600 / 2) < timeA)
                    {
                        timeS += 24 * 3600;
                    }
                    else if (timeA + (24 * 3600 / 2) < timeS)
                    {
                        timeA += 24 * 3600;
                    }

                    // The stored difference is divided by 20000 before being added to the logger
                    // time.
                    timeDiffAS = data[tmpnum_0].gpsTimeDifference50micros;
                    timeDiffAS /= 20000;

                    // Offset is UTC minus (logger time plus difference), in ticks. For example,
                    // 86405 - (86390 + 0.5) = 14.5 seconds.
                    timeDiffAS = timeS - (timeA + timeDiffAS);
                    timeDiffAS *= TimeCoversions.tickSecond;

                    // Applies this offset to the current record and every earlier record back to
                    // the previous valid one. For example, valid records 2 and 5 give records 0..2
                    // the offset of 2 and 3..5 the offset of 5.
                    for (int tmpNum2 = lastIndex + 1; tmpNum2 <= tmpnum_0; tmpNum2++)
                    {
                        lastIndexOffset[tmpNum2] = (long)timeDiffAS;
                    }

                    lastIndex = tmpnum_0;
                }
            }

            // Offsets are added to the existing millisecond offsets only when some record was
            // corrected.
            if (res == true)
            {
                for (tmpnum_0 = 0; tmpnum_0 < data.Length; tmpnum_0++)
                {
                    dataStartTimeOffsetTicks[tmpnum_0] += lastIndexOffset[tmpnum_0];
                }
            }

            return (res);
        }

        //
        // Get dataset data for the selected gcrDataFileInfo* array by looking at items specified in UDP parameters to select appropriate time stamp and offsets
        //
        public static bool GetUDPTimeSyncOffsets(ref gcrdatabase.gcrDataFileInfo[] data, ref long[] dataStartTimeOffsetTicks)
        {
            int tmpnum_0;

            // Reads the same GetTransientApplyGPSTime setting as the GPS routine and returns its
            // value, so true comes back even when no record has a valid sync.
            bool applyUDPTimeOffset = Configuration.GetInstance().GetTransientApplyGPSTime();

            if (applyUDPTimeOffset == true)
            {
                // Walks from the last record backwards, so each valid sync error also applies to
                // the earlier records without one. Records after the last valid one get 0. For
                // example, an error of 20 on record 4 subtracts 20 * (tickSecond / 1000) from
                // records 4 and below until another valid record is met.
                long timeDiffAS = 0;
                for (tmpnum_0 = data.Length - 1; tmpnum_0 >= 0; tmpnum_0--)
                {
                    if (data[tmpnum_0].timeSyncValid == true)
                    {
                        timeDiffAS = TimeCoversions.tickSecond;
                        timeDiffAS /= 1000;
                        timeDiffAS *= data[tmpnum_0].timeSyncError;
                    }

                    dataStartTimeOffsetTicks[tmpnum_0] -= timeDiffAS;
                }
            }

            return (applyUDPTimeOffset);
        }

        //
        // Adjust the incoming dataValues and artimeform them into output dataValues such that each value is a mean over
        // the new tickPeriod NewDataSampleRateTicks
        //
        public static void AdjustDataSampleRate(ref gcrdatabase.gcrDataFileInfo data, long newSampleRateTicks, long dataStartTimeTicks)
        {
            // Current period in ticks from loggingRate; an equal new period leaves the record
            // untouched.
            long currentSampleRateTicks = (long)(data.loggingRate * TimeCoversions.tickSecond);

            if (currentSampleRateTicks != newSampleRateTicks)
            {
                double[] tmpNewData;
                // New length keeps the same total duration. For example, 3600 samples at 2 s moved
                // to 0.5 s gives 3600 * 4 = 14400. Integer division drops any partial sample.
                long newDataLength = (data.dataLength * currentSampleRateTicks) / newSampleRateTicks;

                tmpNewData = new double[newDataLength];

                // Time advances before each value, so the first output sample is one new period
                // after the start, the same as the "start plus one period" rule used for block
                // offsets.
                long currentTime = dataStartTimeTicks;
                for (long dataIndex = 0; dataIndex < newDataLength; dataIndex++)
                {
                    currentTime += newSampleRateTicks;

                    tmpNewData[dataIndex] = CalculateSampleRateAdjustedDataValue(currentTime, currentSampleRateTicks, newSampleRateTicks, dataStartTimeTicks, ref data.data, data.dataLength);
                }

                // Only data and dataLength change here; the caller replaces the flags to match the
                // new length.
                data.data = tmpNewData;
                data.dataLength = newDataLength;
            }
        }

        //
        // Calculate the new value for a given point in a dataset.
        //
        private static double CalculateSampleRateAdjustedDataValue(long dataTime, long currentSampleRate, long newDataSampleRate, long dataStartTimeTicks, ref double[] data, long dataLength)
        {
            double adjustedValue, tmpdbl;
            long tmpnum;

            // New period not longer than the old one: when the old period is an exact multiple,
            // one value interpolated at dataTime is used. For example, 2 s to 0.5 s divides
            // exactly.
            if (newDataSampleRate <= currentSampleRate)
            {
                if ((currentSampleRate % newDataSampleRate) == 0)
                {
                    // we have an over lap on the point, so just use the value from the nearest data point.
                    //
                    adjustedValue = CalculateDataValueForTime(dataTime, dataStartTimeTicks, currentSampleRate, ref data, dataLength);
                }
                else
                {
                    // Otherwise the value is averaged over newDataSampleRate points one tick apart
                    // going back from dataTime, so the loop count is the period in ticks.
                    tmpdbl = 0;
                    for (tmpnum = 0; tmpnum < newDataSampleRate; tmpnum++)
                    {
                        tmpdbl += CalculateDataValueForTime(dataTime - tmpnum, dataStartTimeTicks, currentSampleRate, ref data, dataLength);
                    }
                    tmpdbl /= newDataSampleRate;

                    // The average is rounded to float precision before being returned as a double.
                    adjustedValue = (float)tmpdbl;
                }
            }
            else
            {
                // New period longer: when it is an exact multiple of the old one, the value is the
                // mean of that many old-rate points going back. For example, 1 s to 5 s averages
                // dataTime and 1, 2, 3 and 4 seconds earlier.
                if ((newDataSampleRate % currentSampleRate) == 0)
                {
                    long periodLength = newDataSampleRate / currentSampleRate;
                    tmpdbl = 0;
                    for (tmpnum = 0; tmpnum < periodLength; tmpnum++)
                    {
                        tmpdbl += CalculateDataValueForTime(dataTime - (tmpnum * currentSampleRate), dataStartTimeTicks, currentSampleRate, ref data, dataLength);
                    }
                    tmpdbl /= periodLength;

                    adjustedValue = (float)tmpdbl;
                }
                else
                {
                    // Non-multiple longer periods use the same tick-by-tick average as the
                    // non-multiple shorter case.
                    tmpdbl = 0;
                    for (tmpnum = 0; tmpnum < newDataSampleRate; tmpnum++)
                    {
                        tmpdbl += CalculateDataValueForTime(dataTime - tmpnum, dataStartTimeTicks, currentSampleRate, ref data, dataLength);
                    }
                    tmpdbl /= newDataSampleRate;

                    adjustedValue = (float)tmpdbl;
                }
            }

            return (adjustedValue);
        }

        /// <summary>
        /// Returns the sample value at a tick time by linear interpolation between the two
        /// neighbouring samples. Sample i sits at start + (i + 1) periods, a time exactly on a
        /// sample returns that sample, and a time past the last sample that is not exactly on it
        /// returns 0.
        /// </summary>
        private static double CalculateDataValueForTime(long dataTime, long dataStartTimeTicks, long currentSampeRateTicks, ref double[] data, long dataLength)
        {
            long dataOffset, timeOffset;
            double value = 0f;
            double tmpdbl2;
            double pointA = 0;
            double pointB = 0;
            // Time of sample 0 is one period after the start, matching how block offsets and
            // resampled times are counted.
            long tmpDataStartTime = dataStartTimeTicks + currentSampeRateTicks;

            // Integer division picks the sample at or before dataTime. For example, start 0,
            // period 10 and time 25 give first sample at 10, index (25 - 10) / 10 = 1, and sample
            // time 20.
            dataOffset = (dataTime - tmpDataStartTime);
            dataOffset /= currentSampeRateTicks;

            timeOffset = tmpDataStartTime + (dataOffset * currentSampeRateTicks);

            pointA = data[dataOffset];
            pointB = pointA;

            // The next sample is used only when one exists; otherwise pointB stays equal to
            // pointA.
            if (dataOffset < dataLength - 1)
            {
                pointB = data[dataOffset + 1];
            }

            // Exactly on a sample, no interpolation is needed.
            if (dataTime == timeOffset)
            {
                value = pointA;
            }
            else
            {
                if (dataOffset < dataLength - 1)
                {
                    // Fraction of the period past the sample, for example (25 - 20) / 10 = 0.5,
                    // giving the midpoint of data[1] and data[2].
                    double interpolationRange = (double)(float)(dataTime - timeOffset) / (float)currentSampeRateTicks;

                    tmpdbl2 = pointB - pointA;
                    value = interpolationRange * tmpdbl2;
                    value += pointA;
                }
                else
                {
                    // Past the last sample there is nothing to interpolate toward, so 0 is
                    // returned instead of holding the last value.
                    value = 0;
                }
            }
            return (value);
        }
    }
}
