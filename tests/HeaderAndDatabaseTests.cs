/*
 * Round-trip tests for the fixed-size header structures and for the site database on disk. Each
 * header is filled through its setters, packed into a byte array of an asserted length, unpacked
 * into a new object and read back through its getters, so a field at the wrong offset or width
 * fails here. SiteDatabaseTests builds a site folder, writes a data file and two parameter files
 * whose names are derived from the data file, and reads them all back; the parameter headers
 * return as hex strings that must be turned back into bytes before unpacking. The remaining tests
 * cover files that are missing or damaged, duplicate handling and acknowledgement in the alarm
 * store, and an FTP upload file that gathers prefixed lines across calls.
 */
using System;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Every header is checked through a separate object that starts from a fresh constructor, so a
    /// value can only come back through the bytes.
    /// </summary>
    public class LoggerHeaderTests
    {
        [Fact]
        public void GenericControllerAndAlarmHeadersComeBackFromTheirBytes()
        {
            tormeTro.TormeTro generic = new tormeTro.TormeTro();
            // Only two fields are set. The asserts below show that product code 0x02 reads back as
            // TransientLogger and that this product reports alarm support.
            generic.genericHeader.productCode = 0x02;
            generic.genericHeader.telemetryHeaderLength = 512;
            byte[] bytes;
            // Each copy returns the number of bytes it wrote, 256 for the generic header. The
            // telemetry length is also read straight from byte offset 16, which fixes its place in
            // the layout.
            Assert.Equal(256, tormeTro.TormeTro.CopyGenericHeaderIntoByteArray(generic.genericHeader, out bytes));
            Assert.Equal(512, BitConverter.ToUInt16(bytes, 16));
            tormeTro.TormeTro genericBack = new tormeTro.TormeTro();
            genericBack.CopyByteArrayIntoGenericHeader(bytes);
            Assert.Equal(tormeTro.ProductType.TransientLogger, genericBack.GetGenericHeaderProductType());
            Assert.True(genericBack.SupportsAlarms());

            evtaTia.EvtaTia controller = new evtaTia.EvtaTia();
            // The value 275 is checked twice: raw at byte offset 54 of the packed controller
            // header, and through the getter on the unpacked copy.
            controller.SetLowOverridePressure(275);
            Assert.Equal(256, evtaTia.EvtaTia.CopyControllerHeaderIntoByteArray(controller.controllerHeader, out bytes));
            Assert.Equal(275, BitConverter.ToUInt16(bytes, 54));
            evtaTia.EvtaTia controllerBack = new evtaTia.EvtaTia();
            controllerBack.CopyByteArrayIntoControllerHeader(bytes);
            ushort pressure;
            controllerBack.GetLowOverridePressure(out pressure);
            Assert.Equal(275, pressure);
            // This type is never set, so the assert pins the type that a new controller header
            // carries through packing.
            Assert.Equal(evtaTia.ControllerTypes.TypeFullModulation, controllerBack.GetControllerType());

            oblaLix.OblaLix alarms = new oblaLix.OblaLix();
            alarms.SetAlarmLowLevel(7, 1.25f);
            // The alarms header is three times the size of the generic header at 768 bytes. Index
            // 7 gets a float low level, which must come back bit for bit from the unpacked copy.
            Assert.Equal(768, oblaLix.OblaLix.CopyAlarmsHeaderIntoByteArray(alarms.alarmsHeader, out bytes));
            oblaLix.OblaLix alarmsBack = new oblaLix.OblaLix();
            alarmsBack.CopyByteArrayIntoAlarmsHeader(bytes);
            Assert.Equal(1.25f, alarmsBack.GetAlarmLowLevel(7));
        }

        [Fact]
        public void LoggerAndTelemetryHeadersComeBackFromTheirBytes()
        {
            string home = TestSettings.Home;
            valbeLia.ValbeLia logger = new valbeLia.ValbeLia();
            logger.SetIdentityString("North Reservoir");
            // The first argument selects the logger file (2); the other four are the rate parts,
            // and GetDataLoggingRate returns them in the same order as { 0, 15, 0, 0 }.
            logger.SetDataLoggingRate(2, 0, 15, 0, 0);
            byte[] bytes;
            Assert.Equal(512, valbeLia.ValbeLia.CopyLoggerHeaderIntoByteArray(logger.loggerHeader, out bytes));
            byte[] fileBytes;
            // Each logger file has its own 256-byte data header beside the 512-byte main header.
            // File 2's is packed on its own and restored at offset 0 of its array.
            Assert.Equal(256, valbeLia.ValbeLia.CopyLoggerFileDataHeaderIntoByteArray(logger.loggerFileDataHeaders[2], out fileBytes));
            valbeLia.ValbeLia loggerBack = new valbeLia.ValbeLia();
            loggerBack.CopyByteArrayIntoLoggerHeader(bytes);
            loggerBack.CopyByteArrayIntoLoggerFileDataHeader(2, fileBytes, 0);
            Assert.Equal("North Reservoir", loggerBack.GetIdentityString());
            int[] rate;
            loggerBack.GetDataLoggingRate(2, out rate);
            Assert.Equal(new[] { 0, 15, 0, 0 }, rate);
            int[] sample;
            // The sample rate is never set, so { 30, 0, 0, 0 } is the default for file 2. That
            // default only comes back if the file data header was restored as well as the main
            // header.
            loggerBack.GetDataSampleRate(2, out sample);
            Assert.Equal(new[] { 30, 0, 0, 0 }, sample);

            gcrTelemetryHeader.GCRTelemetryHeader telemetry = new gcrTelemetryHeader.GCRTelemetryHeader();
            telemetry.SetLoggerSimNumberString("447700900123");
            telemetry.SetFTPPath1("/data/");
            telemetry.SetTimeServerPort(123);
            // A negative shift of -90 and port 123 exercise a signed field and an unsigned one.
            telemetry.SetUTCTimeShiftMinutes(-90);
            // The argument 3 reads back as the mask 0x0008 from GetCalloutEnabledFiles2, that is 1
            // << 3. The setter takes a bit index, not a mask.
            telemetry.SetFileCalloutEnabled2(3);
            Assert.Equal(512, gcrTelemetryHeader.GCRTelemetryHeader.CopyTelemetryHeaderIntoByteArray(telemetry.telemetryHeader, out bytes));
            gcrTelemetryHeader.GCRTelemetryHeader telemetryBack = new gcrTelemetryHeader.GCRTelemetryHeader();
            telemetryBack.CopyByteArrayIntoTelemetryHeader(bytes);
            Assert.Equal("447700900123", telemetryBack.GetLoggerSimNumberString());
            Assert.Equal("/data/", telemetryBack.GetFTPPath1());
            Assert.Equal(123, telemetryBack.GetTimeServerPort());
            Assert.Equal(-90, telemetryBack.GetUTCTimeShiftMinutes());
            Assert.Equal(0x0008, telemetryBack.GetCalloutEnabledFiles2());
            // Callout frequency 1 is never set, so 129 is what a new telemetry header carries
            // through the round trip.
            Assert.Equal(129, telemetryBack.GetCalloutFrequency1());
        }

        [Fact]
        public void ANewAlarmsHeaderHasTheSmsOfAllEightAlarmsDisabled()
        {
            oblaLix.OblaLix alarms = new oblaLix.OblaLix();
            // Each alarm has two SMS flags, index 0 and index 1. In a new header both must be off
            // for every alarm the header counts.
            for (int alarm = 0; alarm < alarms.GetAlarmCount(); alarm++)
            {
                Assert.False(alarms.GetAlarmSendSMSEnabled(alarm, 0));
                Assert.False(alarms.GetAlarmSendSMSEnabled(alarm, 1));
            }
        }
    }

    /// <summary>
    /// Builds a site the way the application would, then reads every file back, including the
    /// failure cases.
    /// </summary>
    public class SiteDatabaseTests
    {
        /// <summary>
        /// Builds one pressure recording at a 900-second logging rate with four values, the third
        /// flagged missing. Both time arrays are clones, so changing the caller's array later
        /// cannot alter the record.
        /// </summary>
        private static gcrdatabase.gcrDataFileInfo NewRecording(string site, int[] start)
        {
            gcrdatabase.gcrDataFileInfo data = new gcrdatabase.gcrDataFileInfo();
            data.loggerType = "GCR";
            data.loggerSerial = "1234";
            data.locationName = site;
            data.fileNumber = 0;
            data.hardwareChannel = 0;
            data.hardwareChannelType = valbeLia.HardwareChannelType.Pressure;
            data.telNumber = "";
            data.unitSensorName = "Pressure";
            data.userUnitSensorName = "Pressure";
            data.loggingMode = (int)valbeLia.LoggingModes.Average;
            data.loggingModeName = "Average";
            data.analogueCalibrationX = new ushort[5];
            data.analogueCalibrationY = new ushort[5];
            data.recordStartTime = (int[])start.Clone();
            data.dataStartTime = (int[])start.Clone();
            data.loggingRate = 900;
            data.sampleRate = 30;
            data.data = new double[] { 2.5, 2.75, 3.0, 2.25 };
            data.flags = new ushort[] { 0, 0, (ushort)gcrdatabase.dataFlagTypes.missing, 0 };
            // dataLength is kept equal to the length of the data array, four here.
            data.dataLength = data.data.Length;
            return data;
        }

        [Fact]
        public void ASiteFolderKeepsItsDataFileAndParameterFiles()
        {
            string home = TestSettings.Home;
            string database = TestSettings.NewFolder();
            string siteFolder;
            // The first call creates the folder and returns 1. The second finds it already there
            // and returns 2, yet still hands back the folder path that later steps use.
            Assert.Equal(1, gcrdatabase.GCRDatabase.CreateLoggerFolder(database, "Site1", out siteFolder));
            Assert.Equal(2, gcrdatabase.GCRDatabase.CreateLoggerFolder(database, "Site1", out siteFolder));
            gcrdatabase.GCRDatabase.AddNewLocationToDatabaseTree("Site1", database);
            // The new site is added to DatabaseTree.xml as a collapsed Site element keyed by its
            // name.
            Assert.Contains("<Site id=\"Site1\" expanded=\"False\" />", File.ReadAllText(Path.Combine(database, "DatabaseTree.xml")));

            int[] start = { 5, 30, 14, 9, 3, 2024 };
            // With start { 5, 30, 14, 9, 3, 2024 } read as second, minute, hour, day, month, year,
            // the name begins 24 03 09 14 30 05: two-digit year down to second. A block fixed by
            // the file number, rate, mode and channel follows, and the site name comes last.
            string name = gcrdatabase.GCRDatabase.CreateDataFilename("Site1", 0, start, 2, (int)valbeLia.LoggingModes.Average, 0, 900.0);
            Assert.Equal("24030914300501_03_020001010F_Site1.xml", name);
            string dataFile = siteFolder + "\\" + name;
            Assert.True(gcrdatabase.GCRDatabase.CreateGCRXMLDataFile(dataFile, NewRecording("Site1", start)));
            Assert.True(File.Exists(Path.Combine(siteFolder, name)));

            gcrdatabase.gcrDataFileInfo[] read;
            // GetGCRDataFileData returns every recording in the file as an array. This file holds
            // exactly one, and its missing flag on the third value must survive the write.
            Assert.True(gcrdatabase.GCRDatabase.GetGCRDataFileData(dataFile, out read));
            Assert.Single(read);
            Assert.Equal("Site1", read[0].locationName);
            Assert.Equal(900, read[0].loggingRate);
            Assert.Equal(new double[] { 2.5, 2.75, 3.0, 2.25 }, read[0].data);
            Assert.Equal((ushort)gcrdatabase.dataFlagTypes.missing, read[0].flags[2]);

            tormeTro.TormeTro generic = new tormeTro.TormeTro();
            valbeLia.ValbeLia logger = new valbeLia.ValbeLia();
            logger.SetIdentityString("Site1");
            gcrdatabase.gcrParametersLoggingFileInfo loggerParameters;
            // The parameter info is built from the generic and logger headers. Both parameter
            // filenames are derived from the data filename, so each one can be found from the data
            // file alone.
            gcrdatabase.GCRDatabase.CreateLoggerParametersFileInfo(out loggerParameters, ref generic, ref logger);
            string loggerFile = gcrdatabase.GCRDatabase.CreateLoggerParametersFilenameFromDataFilename(dataFile);
            gcrdatabase.GCRDatabase.CreateLoggerParametersFile(loggerFile, loggerParameters);

            gcrTelemetryHeader.GCRTelemetryHeader telemetry = new gcrTelemetryHeader.GCRTelemetryHeader();
            telemetry.SetLoggerSimNumberString("447700900123");
            gcrdatabase.gcrParametersTelemetryInfo telemetryParameters;
            gcrdatabase.GCRDatabase.CreateTelemetryParametersFileInfo(out telemetryParameters, ref generic, ref telemetry);
            string telemetryFile = gcrdatabase.GCRDatabase.CreateTelemetryParametersFilenameFromDataFilename(dataFile);
            gcrdatabase.GCRDatabase.CreateGCRXMLTelemetryParametersFile(telemetryFile, telemetryParameters);

            gcrdatabase.gcrParametersLoggingFileInfo loggerRead;
            Assert.True(gcrdatabase.GCRDatabase.ReadGCRLoggerParametersFile(loggerFile, out loggerRead));
            // The logger header comes back as a hex string. ConvertHexStringToByteArray turns it
            // into the bytes that CopyByteArrayIntoLoggerHeader unpacks, and the identity set
            // before writing must reappear.
            Assert.Equal(8, loggerRead.fileHeaderString.Length);
            byte[] bytes;
            gcrdatabase.GCRDatabase.ConvertHexStringToByteArray(loggerRead.loggerHeaderString, out bytes);
            valbeLia.ValbeLia loggerBack = new valbeLia.ValbeLia();
            loggerBack.CopyByteArrayIntoLoggerHeader(bytes);
            Assert.Equal("Site1", loggerBack.GetIdentityString());

            gcrdatabase.gcrParametersTelemetryInfo telemetryRead;
            Assert.True(gcrdatabase.GCRDatabase.ReadGCRTelemetryParametersFile(telemetryFile, out telemetryRead));
            gcrdatabase.GCRDatabase.ConvertHexStringToByteArray(telemetryRead.telemetryHeaderString, out bytes);
            gcrTelemetryHeader.GCRTelemetryHeader telemetryBack = new gcrTelemetryHeader.GCRTelemetryHeader();
            telemetryBack.CopyByteArrayIntoTelemetryHeader(bytes);
            Assert.Equal("447700900123", telemetryBack.GetLoggerSimNumberString());
        }

        [Fact]
        public void MissingOrDamagedFilesAreReportedUnread()
        {
            string home = TestSettings.Home;
            string siteFolder = TestSettings.NewFolder();
            string missing = siteFolder + "\\24030914300501_03_020001010F_Site1.xml";
            gcrdatabase.gcrDataFileInfo[] read;
            // A missing data file gives false with a null array. Reading the parameter file
            // derived from that name also gives false.
            Assert.False(gcrdatabase.GCRDatabase.GetGCRDataFileData(missing, out read));
            Assert.Null(read);
            gcrdatabase.gcrParametersLoggingFileInfo parameters;
            Assert.False(gcrdatabase.GCRDatabase.ReadGCRLoggerParametersFile(gcrdatabase.GCRDatabase.CreateLoggerParametersFilenameFromDataFilename(missing), out parameters));

            string damaged = Path.Combine(siteFolder, "damaged.xml");
            // Text that is not XML is refused.
            File.WriteAllText(damaged, "not a data file <<<");
            Assert.False(gcrdatabase.GCRDatabase.GetGCRDataFileData(damaged, out read));
            // XML cut off inside an attribute is still accepted. The result holds a record whose
            // data array is null, so callers must check data before using it.
            File.WriteAllText(damaged, "<GCRLoggerDataFile><GCRLoggerData><Location Name=\"Site1\" File=\"1\" Hard");
            Assert.True(gcrdatabase.GCRDatabase.GetGCRDataFileData(damaged, out read));
            Assert.Null(read[0].data);
        }
    }

    public class AlarmStoreTests
    {
        [Fact]
        public void AnAlarmWrittenTwiceIsStoredOnceAndCanBeAcknowledged()
        {
            string database = TestSettings.NewFolder();
            RecordStore.AlarmStore store = new RecordStore.AlarmStore(database);
            // The same logger alarm is written twice with a data alarm in between. Each write
            // reports true, but only one copy of the logger alarm may be kept.
            Assert.True(store.WriteLoggerLevelAlarm("Site1", 1, 2, 0, RecordStore.AlarmStore.alarmTypes.loggerHighLevel, 100, 7.5f, 1f, 6f, 0.5f, 20, 36, 3));
            store.WriteDataTransientEventAlarm("Site2", 5000);
            Assert.True(store.WriteLoggerLevelAlarm("Site1", 1, 2, 0, RecordStore.AlarmStore.alarmTypes.loggerHighLevel, 100, 7.5f, 1f, 6f, 0.5f, 20, 36, 3));
            Assert.True(store.FileUpdated());
            // 2 × (6 + 150) = 312 bytes, the size of exactly two records, so the repeated logger
            // alarm added nothing.
            Assert.Equal(2 * (6 + 150), new FileInfo(Path.Combine(database, "AlarmStore.bin")).Length);

            RecordStore.AlarmStore.AlarmRecordTypeStruct alarm;
            // ReadFirstLoggerAlarmRecord returns the record's position, which AcknowledgeAlarm
            // takes later. ReadNextLoggerAlarmRecord returns a negative value when no further
            // logger alarm exists.
            long position = store.ReadFirstLoggerAlarmRecord(out alarm);
            Assert.Equal("Site1", RecordStore.AlarmStore.GetAlarmIdentityString(ref alarm));
            Assert.Equal(7.5f, alarm.value);
            Assert.True(store.ReadNextLoggerAlarmRecord(out alarm) < 0);

            store.AcknowledgeAlarm(position);
            store.ReadFirstLoggerAlarmRecord(out alarm);
            // Logger alarms and data alarms are read through separate first and next calls. After
            // acknowledgement the logger alarm's status reads 1.
            Assert.Equal(1, alarm.alarmStatus);
            store.ReadFirstDataAlarmRecord(out alarm);
            Assert.Equal("Site2", RecordStore.AlarmStore.GetAlarmIdentityString(ref alarm));
        }
    }

    public class GPRSFTPFileManagerTests
    {
        [Fact]
        public void TheUploadFileForASimNumberHoldsItsPrefixedLinesAndMergesLaterOnes()
        {
            string folder = TestSettings.NewFolder();
            GPRSFTPFileManager.GPRSFTPFileManager manager = new GPRSFTPFileManager.GPRSFTPFileManager();
            // The upload filename is the folder, a backslash, then "config", the number and
            // "_A.txt".
            Assert.Equal(folder + "\\config447700900123_A.txt", manager.CreateFTPUploadFilename("447700900123", folder));

            // Each non-empty argument becomes a line with its own prefix: L for the first, P for
            // the second. Empty arguments add nothing.
            manager.UpdateFTPUploadFile("0100020003", "", "", "", "447700900123", folder);
            string file = Path.Combine(folder, "config447700900123_A.txt");
            Assert.Equal("L0100020003" + Environment.NewLine, File.ReadAllText(file));

            // A later call appends its line after the existing one instead of rewriting the file.
            manager.UpdateFTPUploadFile("", "0101000100", "", "", "447700900123", folder);
            Assert.Equal("L0100020003" + Environment.NewLine + "P0101000100" + Environment.NewLine, File.ReadAllText(file));
        }
    }
}
