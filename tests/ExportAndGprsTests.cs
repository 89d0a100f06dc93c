/*
 * Tests that pressure data survives three paths: export to CSV, LMARS and WESNET text, a graph
 * load over a time window, and import of a hand-built GPRS binary file into a site database.
 * DataFileWriter writes a four-value or twelve-value XML data file starting at 12:00:00 on 9 March
 * 2024, and the export and graph tests read it back. The binary tests assemble type-length-payload
 * blocks plus a CRC-16, parse them, and store each record that has data as a site XML file. Each
 * test reads TestSettings.Home first and works in folders from TestSettings.NewFolder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Writes pressure data files (channel 1, file 1, average, 15 minutes) into a site folder of a database.
    /// </summary>
    internal static class DataFileWriter
    {
        /// <summary>
        /// Elements run second, minute, hour, day, month, year; readonly guards only the reference,
        /// so callers clone before storing it.
        /// </summary>
        public static readonly int[] Start = new int[] { 0, 0, 12, 9, 3, 2024 };   // 12:00:00 09/03/2024

        /// <summary>
        /// Builds one record from InitialseDataFileInfo's defaults, overwrites the fields below,
        /// creates the site folder, and asserts that the XML write succeeded before returning the
        /// full path.
        /// </summary>
        public static string WriteDataFile(string databasePath, string site, double[] values, ushort[] flags)
        {
            gcrdatabase.gcrDataFileInfo[] data = new gcrdatabase.gcrDataFileInfo[1];
            int[] loggingMode = new int[1];
            int[] sampleMode = new int[1];
            ixranor.GCRGPRSProcessing.InitialseDataFileInfo(ref data, ref loggingMode, ref sampleMode);
            data[0].locationName = site;
            data[0].hardwareChannelType = valbeLia.HardwareChannelType.Pressure;
            data[0].unitSensorCode = 1;
            // Rate is in seconds (900 is 15 minutes); it must agree with the 900.0 passed to
            // CreateDataFilename below.
            data[0].loggingRate = 900;
            // Cloned so the stored record does not share the static Start array.
            data[0].recordStartTime = (int[])Start.Clone();
            data[0].dataStartTime = (int[])Start.Clone();
            data[0].data = values;
            // Null flags give one zero flag per value.
            data[0].flags = flags ?? new ushort[values.Length];
            data[0].dataLength = values.Length;

            string folder;
            gcrdatabase.GCRDatabase.CreateLoggerFolder(databasePath, site, out folder);
            // The backslash join assumes Windows path separators.
            string file = folder + "\\" + gcrdatabase.GCRDatabase.CreateDataFilename(site, 0, Start, 1, 0, 0, 900.0);
            Assert.True(gcrdatabase.GCRDatabase.CreateGCRXMLDataFile(file, data[0]));
            return file;
        }
    }

    public class ExportDataTests
    {
        [Fact]
        public void ADataFileExportsToCsvLmarsAndWesnetRowsOfItsTimesAndValues()
        {
            string home = TestSettings.Home;
            string file = DataFileWriter.WriteDataFile(TestSettings.NewFolder(), "north", new double[] { 1.5, 2.25, 3, 4 }, new ushort[] { 0, 0, 1, 0 });
            gcrdatabase.gcrDataFileInfo[] read;
            Assert.True(gcrdatabase.GCRDatabase.ReadGCRDataFile(file, out read, true));
            float[] values = Array.ConvertAll(read[0].data, v => (float)v);
            // Period in ticks: 900 seconds times tickSecond.
            long rate = (long)read[0].loggingRate * timeConvert.TimeCoversions.tickSecond;
            // each value is stamped one period after the one before, the first one period after the data start
            long first = timeConvert.TimeCoversions.TimeArraySMHDMYToTicks(read[0].dataStartTime) + rate;
            string folder = TestSettings.NewFolder();
            exportdata.ExportData export = new exportdata.ExportData();
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Invariant culture makes the exporters write "1.500" rather than a locale decimal
            // comma; the finally block restores the caller's culture even if an export throws.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                // All three exporters share the base path "out" and add their own extension, read
                // below as .csv, .txt and .wes; 0 and values.Length select every value.
                Assert.True(export.ExportCSVData(Path.Combine(folder, "out"), values, read[0].flags, first, 0, values.Length, rate));
                Assert.True(export.ExportAsciiLmarsData(Path.Combine(folder, "out"), values, read[0].flags, first, 0, values.Length, rate));
                Assert.True(export.ExportWesnetData(Path.Combine(folder, "out"), values, first, 0, values.Length, rate, 1, 0));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            // the flagged third value is an outage: CSV and LMARS leave it out, WESNET keeps the count
            Assert.Equal(new[] { "03/09/2024,12:15:00,1.500", "03/09/2024,12:30:00,2.250", "03/09/2024,13:00:00,4.000" },
                File.ReadAllLines(Path.Combine(folder, "out.csv")));
            // Times trace as 12:00 plus n times 15 minutes, so value 4 is at 13:00 and 12:45 is
            // the missing flagged one; LMARS writes day, month, two-digit year, while the CSV row
            // above writes month/day/year.
            Assert.Equal(new[] { "09 03 24 12 15 00    1.500", "09 03 24 12 30 00    2.250", "09 03 24 13 00 00    4.000" },
                File.ReadAllLines(Path.Combine(folder, "out.txt")));
            string[] wesnet = File.ReadAllLines(Path.Combine(folder, "out.wes"));
            // Skip(2) passes over the first two header lines; the 'time' line gives the 15-minute
            // interval and a count of 4, including the flagged value.
            Assert.Equal(new[] { "'ch1',1,'pressure','m'", "'time',09/03/24,12:15,15,'min',4", "1.500", "2.250", "3.000", "4.000" },
                wesnet.Skip(2));
        }
    }

    public class GraphDataLoaderTests
    {
        [Fact]
        public void DataForATimePeriodHoldsOnlyTheSamplesInsideIt()
        {
            string home = TestSettings.Home;
            string database = TestSettings.NewFolder();
            // twelve samples stamped 12:15 to 15:00, valued 1 to 12
            double[] values = new double[12];
            for (int i = 0; i < values.Length; i++)
            {
                // Value i+1 is stamped 12:00 plus (i+1) times 15 minutes, so value 4 falls at
                // 13:00 and value 8 at 14:00.
                values[i] = i + 1;
            }
            DataFileWriter.WriteDataFile(database, "south", values, null);

            cyviRel.Configurations.DataPeriodSelection period = new cyviRel.Configurations.DataPeriodSelection();
            // Window is 13:00 to 14:00 on the same day; the expected 5 to 8 drop the sample
            // exactly on the start time and keep the one exactly on the end time.
            period.DataSelectionMode = ConfigurationStore.Configuration.DataSelectionMethod.startDateTimeToEndDateTime;
            period.StartDateDay = period.EndDateDay = 9;
            period.StartDateMonth = period.EndDateMonth = 3;
            period.StartDateYear = period.EndDateYear = 2024;
            period.StartDateHour = 13;
            period.EndDateHour = 14;
            // Starts at -1 and is passed by ref; the assertion below requires the loader to set it
            // to 0.
            int channel = -1;
            norvetor.NorveTorData graph = graphDataLoader.GraphDataLoader.CreateDataForTimePeriod(period, database, "south", 0, ref channel,
                valbeLia.LoggingModes.Average, 1);

            Assert.NotNull(graph);
            Assert.Equal(0, channel);
            Assert.Equal(timeConvert.TimeCoversions.TimeDateToTicks(0, 15, 13, 9, 3, 2024), graph.graphData.dataInfo.startTimeUTCTicks);
            // Sample spacing comes back as the file's 900-second rate in ticks.
            Assert.Equal(900 * timeConvert.TimeCoversions.tickSecond, graph.graphData.dataInfo.sampleTimeTicks);
            Assert.Equal(new float[] { 5, 6, 7, 8 }, Array.ConvertAll(graph.graphData.dataBlocks[0].data, d => d.yRawValue));
        }
    }

    public class GprsBinaryFileTests
    {
        /// <summary>
        /// Block type codes written by Block ahead of each payload.
        /// </summary>
        private const ushort LocationName = 1, SerialNo = 4, FileParameters1 = 0x10, PressureChannelDetails1 = 0x50, Uncompressed2ByteData1 = 0x70;

        // seconds since 01/01/2000 of 12:00:00 09/03/2024
        private static readonly uint RecordStart = (uint)(new DateTime(2024, 3, 9, 12, 0, 0) - new DateTime(2000, 1, 1)).TotalSeconds;

        /// <summary>
        /// Each block is a 2-byte type, a 2-byte payload length, then the payload, using
        /// BitConverter's byte order, which is little-endian on the usual platforms.
        /// </summary>
        private static void Block(List<byte> file, ushort type, byte[] payload)
        {
            file.AddRange(BitConverter.GetBytes(type));
            file.AddRange(BitConverter.GetBytes((ushort)payload.Length));
            file.AddRange(payload);
        }

        // location, serial number, file 1 parameters (15 minutes, average, channel 1), channel 1 pressure details
        // and one uncompressed data block, then the CRC-16 (poly 0xA001) low byte first
        private static byte[] GprsFile()
        {
            List<byte> file = new List<byte>();
            Block(file, LocationName, Encoding.ASCII.GetBytes("east "));
            Block(file, SerialNo, BitConverter.GetBytes((ushort)4321));
            // The parameters payload is the 4-byte record start followed by 15 bytes.
            List<byte> parameters = new List<byte>(BitConverter.GetBytes(RecordStart));
            parameters.AddRange(new byte[] { 15, 1, 15, 1, 0, 0, 1, 0, 1, 0, 1, 0, 1, 0, 0 });
            Block(file, FileParameters1, parameters.ToArray());
            // A 37-byte pressure details payload, zero except for bytes 0 and 4.
            byte[] pressure = new byte[37];
            pressure[0] = 1;
            pressure[4] = 1;
            Block(file, PressureChannelDetails1, pressure);
            // Samples are the 4-byte record start then three unsigned 2-byte values; 65000 does
            // not fit a signed short, so the expected 65000 checks unsigned reading.
            List<byte> samples = new List<byte>(BitConverter.GetBytes(RecordStart));
            foreach (ushort value in new ushort[] { 100, 250, 65000 })
            {
                samples.AddRange(BitConverter.GetBytes(value));
            }
            Block(file, Uncompressed2ByteData1, samples.ToArray());

            // Reflected CRC-16 starting from 0 over every byte of every block; the checksum itself
            // is not included.
            ushort crc = 0;
            foreach (byte b in file)
            {
                crc ^= b;
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (ushort)((crc & 1) == 1 ? (crc >> 1) ^ 0xA001 : crc >> 1);
                }
            }
            file.AddRange(BitConverter.GetBytes(crc));
            return file.ToArray();
        }

        /// <summary>
        /// Passes fresh helper objects and false flags to the parser; the tests ignore the returned
        /// bool and check data instead.
        /// </summary>
        private static bool Read(string filename, out gcrdatabase.gcrDataFileInfo[] data)
        {
            ixranor.GCRGPRSProcessing.TransientFilesRecordingDataStruct[] transient;
            ixranor.GCRGPRSProcessing.alarmDataStruct[] alarms;
            bool hasLogger = false, hasTelemetry = false, alarmsSupported = false, isController = false;
            return ixranor.GCRGPRSProcessing.ReadGCRGPRSBinaryDataFile(filename, out data, out transient, out alarms, true, "test",
                new tormeTro.TormeTro(), new valbeLia.ValbeLia(), ref hasLogger, new gcrTelemetryHeader.GCRTelemetryHeader(), ref hasTelemetry,
                new oblaLix.OblaLix(), ref alarmsSupported, new evtaTia.EvtaTia(), ref isController);
        }

        [Fact]
        public void ABinaryFileGivesTheDataFileAndValuesInTheSiteDatabase()
        {
            string home = TestSettings.Home;
            string gprsFile = Path.Combine(TestSettings.NewFolder(), "FTP000012090324.BIN");
            File.WriteAllBytes(gprsFile, GprsFile());
            gcrdatabase.gcrDataFileInfo[] data;
            Read(gprsFile, out data);
            // The parser returns 16 records though only one holds samples, so the loop below
            // stores only those with a nonzero dataLength.
            Assert.Equal(16, data.Length);

            // each file with data goes into the site folder as a download does
            string database = TestSettings.NewFolder();
            string folder;
            gcrdatabase.GCRDatabase.CreateLoggerFolder(database, data[0].locationName, out folder);
            foreach (gcrdatabase.gcrDataFileInfo file in data)
            {
                if (file.dataLength > 0)
                {
                    gcrdatabase.GCRDatabase.CreateGCRXMLDataFile(folder + "\\" + gcrdatabase.GCRDatabase.CreateDataFilename(file.locationName, file.fileNumber,
                        file.recordStartTime, file.unitSensorCode, file.loggingMode, file.hardwareChannel, file.loggingRate), file);
                }
            }

            string[] written = Directory.GetFiles(Path.Combine(database, "east"), "*.xml");
            // Exactly one XML file appears, for the single record with data.
            Assert.Equal(new[] { "24030912000001_03_010001010F_east.xml" }, written.Select(Path.GetFileName));
            gcrdatabase.gcrDataFileInfo[] stored;
            Assert.True(gcrdatabase.GCRDatabase.ReadGCRDataFile(written[0], out stored, true));
            // The 2-byte serial 4321 comes back as the string "4321".
            Assert.Equal("4321", stored[0].loggerSerial);
            Assert.Equal(valbeLia.HardwareChannelType.Pressure, stored[0].hardwareChannelType);
            Assert.Equal(900, stored[0].loggingRate);
            // RecordStart, counted in seconds from 2000, converts back to the same second-to-year
            // array as DataFileWriter.Start.
            Assert.Equal(DataFileWriter.Start, stored[0].dataStartTime);
            Assert.Equal(new double[] { 100, 250, 65000 }, stored[0].data);
        }

        [Fact]
        public void ABinaryFileWithABadChecksumIsRefusedUnlessChecksumsAreIgnored()
        {
            string home = TestSettings.Home;
            byte[] bytes = GprsFile();
            // Inverts every bit of the last byte, the CRC's high byte since it was appended low
            // byte first.
            bytes[bytes.Length - 1] ^= 0xFF;
            string gprsFile = Path.Combine(TestSettings.NewFolder(), "FTP000012090324.BIN");
            File.WriteAllBytes(gprsFile, bytes);
            gcrdatabase.gcrDataFileInfo[] data;

            Read(gprsFile, out data);
            // A checksum mismatch leaves data null.
            Assert.Null(data);

            // The setting lives on a shared configuration instance, so the finally block sets it
            // back to false for later tests.
            ConfigurationStore.Configuration.GetInstance().SetDataCollectorFTPIgnoreChecksum(true);
            try
            {
                Read(gprsFile, out data);
            }
            finally
            {
                ConfigurationStore.Configuration.GetInstance().SetDataCollectorFTPIgnoreChecksum(false);
            }
            // With checksums ignored, the same file parses to the original three values.
            Assert.Equal(new double[] { 100, 250, 65000 }, data[0].data);
        }
    }
}
