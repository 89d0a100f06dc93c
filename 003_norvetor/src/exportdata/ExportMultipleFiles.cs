/*
 * Merges several logged channels from one logger into a single multi-channel CSV export covering
 * the configured data period. The public entry checks the location's settings and passes to a
 * worker method. The worker scans the data file's folder for XML files belonging to the logger and
 * keeps one file per file number. It loads each selected channel's data for the export period and
 * drops channels whose sample period differs from the reference channel's. It then widens the time
 * window to cover every remaining channel and writes the CSV under the configured export path; any
 * exception is logged and not rethrown.
 */
using System;
using System.Windows.Forms;
using System.IO;

using cyviRel;
using ConfigurationStore;



using norvetor;

using System.Runtime.InteropServices;

using graphDataLoader;

using exportdata;

namespace exportdata
{
    /// <summary>
    /// Holds no state between calls; every working array is local to a single export run.
    /// </summary>
    public class ExportMultipleFiles
    {
        /// <summary>
        /// Selects the worker's rules: csv picks channels by each file number's own export setting,
        /// while txt3 picks them by sensor code.
        /// </summary>
        public enum multiplefilesexporttype { csv, txt3 };

        public ExportMultipleFiles()
        {

        }

        /// <summary>
        /// Acts only when the triggering file number's CSV entry is enabled and has a non-empty
        /// export file name, and then always runs the csv path. The index must be valid for
        /// CsvMultipleFiles or the lookup throws.
        /// </summary>
        public void ExportDataUsingDatabasePeriodSettingsMultipleFiles(ref LocationConfigurationStore.LocationConfiguration locationConfig, int downloadedfileNumber, String filename, String loggerIdentity)
        {
            if (locationConfig.CsvMultipleFiles[downloadedfileNumber].ExportData == true && locationConfig.CsvMultipleFiles[downloadedfileNumber].ExportFileFilename.Length > 0)
            {
                ExportDataUsingDatabasePeriodSettingsMultipleFiles1(multiplefilesexporttype.csv, ref locationConfig, downloadedfileNumber, filename, loggerIdentity);
            }
        }

        /// <summary>
        /// Works with a fixed eight slots indexed by file number. Each step fills a same-sized
        /// array: the chosen file names, the loaded data, the sample values, the start ticks and
        /// the sample periods.
        /// </summary>
        void ExportDataUsingDatabasePeriodSettingsMultipleFiles1(multiplefilesexporttype exporttype, ref LocationConfigurationStore.LocationConfiguration locationConfig, int downloadedfileNumber, String filename, String loggerIdentity)
        {
            // The folder of the file just downloaded is taken as the place to look for the
            // logger's other channel files.
            FileInfo fileinfo = new FileInfo(filename);
            String datalocation = fileinfo.DirectoryName;
            if (Directory.Exists(datalocation) == true)
            {
                // Slot i receives the file name chosen for file number i; slots left null have no
                // file.
                String[] inputfilenames = new String[8];
                // Matches any XML file whose name ends with an underscore followed by the logger
                // identity.
                String filematch = "*_" + loggerIdentity + ".xml";
                String[] names = Directory.GetFiles(datalocation, filematch);
                for (int i = 0; i < names.Length; i++)
                {
                    // Keeps only the part after the last backslash, so names become bare file
                    // names before sorting.
                    String[] namepart = names[i].Split('\\');
                    names[i] = namepart[namepart.Length - 1];
                }
                Array.Sort(names);

                // Walks the sorted names from last to first, and an occupied slot is never
                // overwritten. If two names map to the same file number, the one that sorts later
                // wins; for example "B_x.xml" is kept over "A_x.xml".
                for (int tempi = names.Length - 1; tempi >= 0; tempi--)
                {
                    gcrdatabase.gcrDataFileNameInfo fileNameInfo;
                    if (gcrdatabase.GCRDatabase.GetDataFileInfoFromFilename(
                        names[tempi], loggerIdentity, Configuration.GetInstance().GetConfiguration().Database1.databasePath,
                        out fileNameInfo) == true)
                    {
                        // File numbers of eight or more are ignored, as there is no slot for them.
                        if (fileNameInfo.fileNumber < inputfilenames.Length && inputfilenames[fileNameInfo.fileNumber] == null)
                        {
                            inputfilenames[fileNameInfo.fileNumber] = names[tempi];
                        }
                    }
                }

                String[] temp = inputfilenames;
                if (temp != null)
                {
                    if (temp.Length > 0)
                    {
                        norvetor.NorveTorData[] graphDataArray = new norvetor.NorveTorData[8];
                        ExportData[] exportDataArray = new ExportData[8];

                        float[][] floatData = new float[8][];
                        long[] startDateTimes = new long[8];
                        long[] sampleTimes = new long[8];

                        int fileNumber;
                        // One export period is read once and used for every channel, so all
                        // channels cover the same requested range.
                        cyviRel.Configurations.DataPeriodSelection datatime = ConfigurationStore.Configuration.GetInstance().GetDataExportFilePeriod();
                        // These flags make sure that, in txt3 mode, each sensor role takes only
                        // the first file that qualifies for it, in ascending file-number order.
                        bool seenElectricVoltage = false;
                        bool seenElectricCurrent = false;
                        bool seenGSR = false;
                        for (int tempfile = 0; tempfile < temp.Length; tempfile++)
                        {
                            filename = datalocation + "\\" + temp[tempfile];
                            gcrdatabase.gcrDataFileInfo[] dbDataFileInfo;
                            if (gcrdatabase.GCRDatabase.GetGCRDataFileDataInfo(filename, out dbDataFileInfo) == true)
                            {
                                // Only the first info record of the file is used for channel, file
                                // number, sensor code and logging mode.
                                int downloaddirectoryid = dbDataFileInfo[0].hardwareChannel;
                                fileNumber = dbDataFileInfo[0].fileNumber;

                                bool includefilenumber = false;
                                int realfilenumber = fileNumber;
                                if (exporttype == multiplefilesexporttype.txt3)
                                {
                                    // Sensor code 0 goes to slot 2. The first code 1 file goes to
                                    // slot 0 and the second to slot 1. Other codes are left out.
                                    // When slot 2 or slot 0 is taken, downloadedfileNumber is
                                    // moved there, so that channel becomes the time reference.
                                    switch (dbDataFileInfo[0].unitSensorCode)
                                    {
                                        case 0:
                                            if (seenGSR == false)
                                            {
                                                seenGSR = true;
                                                includefilenumber = true;
                                                realfilenumber = 2;
                                                downloadedfileNumber = 2;
                                            }
                                            break;
                                        case 1:
                                            if (seenElectricVoltage == false)
                                            {
                                                seenElectricVoltage = true;
                                                includefilenumber = true;
                                                realfilenumber = 0;
                                                downloadedfileNumber = 0;
                                            }
                                            else if (seenElectricCurrent == false)
                                            {
                                                seenElectricCurrent = true;
                                                includefilenumber = true;
                                                realfilenumber = 1;
                                            }
                                            break;
                                        default:
                                            includefilenumber = false;
                                            break;
                                    }
                                }
                                else
                                {
                                    // In csv mode a channel is included only if its own
                                    // CsvMultipleFiles entry has ExportData set, and it keeps its
                                    // own file number as its slot.
                                    if (locationConfig.CsvMultipleFiles[fileNumber].ExportData == true)
                                    {
                                        includefilenumber = true;
                                        realfilenumber = fileNumber;
                                    }
                                }
                                if (includefilenumber == true && realfilenumber >= 0 && realfilenumber < graphDataArray.Length)
                                {
                                    // Loads data using the database's file number rather than the
                                    // slot number; the slot only decides where the result is
                                    // stored.
                                    graphDataArray[realfilenumber] = graphDataLoader.GraphDataLoader.CreateDataForTimePeriod(datatime,
                                        ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database1.databasePath, loggerIdentity, fileNumber,
                                        ref downloaddirectoryid, (valbeLia.LoggingModes)dbDataFileInfo[0].loggingMode, dbDataFileInfo[0].unitSensorCode);
                                }
                            }
                        }
                        // Flattens each loaded channel into its y values, along with its start
                        // time and sample period in ticks.
                        for (fileNumber = 0; fileNumber < graphDataArray.Length; fileNumber++)
                        {
                            if (graphDataArray[fileNumber] != null)
                            {
                                exportDataArray[fileNumber] = new ExportData();

                                floatData[fileNumber] = new float[graphDataArray[fileNumber].graphData.dataInfo.length];
                                for (int i = 0; i < floatData[fileNumber].Length; i++)
                                    floatData[fileNumber][i] = graphDataArray[fileNumber].GetGraphDataValue(i).yValue;
                                startDateTimes[fileNumber] = graphDataArray[fileNumber].graphData.dataInfo.startTimeUTCTicks;
                                sampleTimes[fileNumber] = graphDataArray[fileNumber].graphData.dataInfo.sampleTimeTicks;

                            }
                        }
                        // Nothing is written unless the reference channel, the one that triggered
                        // the export, has data.
                        if (floatData[downloadedfileNumber] != null)
                        {
                            long minDateTime = startDateTimes[downloadedfileNumber];
                            // Starts with the reference channel's own span. For example, a start
                            // of 1000 ticks with 50 samples at 10 ticks each gives an end of 1500.
                            long maxDateTime = minDateTime + floatData[downloadedfileNumber].Length * sampleTimes[downloadedfileNumber];

                            for (fileNumber = 0; fileNumber < temp.Length; fileNumber++)
                            {
                                if (floatData[fileNumber] != null)
                                {
                                    // A channel with a different sample period is set to null. It
                                    // then plays no part in the window and reaches the exporter as
                                    // an empty slot, so every exported channel shares one time
                                    // step.
                                    if (sampleTimes[fileNumber] != sampleTimes[downloadedfileNumber])
                                    {
                                        floatData[fileNumber] = null;
                                        continue;
                                    }
                                    // Widens the window to the union of all spans. A channel
                                    // starting at 900 with 80 samples at 10 ticks moves the window
                                    // to 900 through 1700.
                                    if (minDateTime > startDateTimes[fileNumber])
                                        minDateTime = startDateTimes[fileNumber];
                                    if (maxDateTime < startDateTimes[fileNumber] + floatData[fileNumber].Length * sampleTimes[fileNumber])
                                        maxDateTime = startDateTimes[fileNumber] + floatData[fileNumber].Length * sampleTimes[fileNumber];
                                }
                            }
                            
                            // A failure while creating the folder or writing the file is logged
                            // and swallowed, so the caller never sees the exception.
                            try
                            {
                                ExportData exportData = new ExportData();
                                if (exporttype == multiplefilesexporttype.csv)
                                {
                                    // CreateDirectory does nothing if the folder already exists,
                                    // so this is safe to call on every export.
                                    Directory.CreateDirectory(Configuration.GetInstance().GetConfiguration().Export.CsvMultipleFilesExportPath);
                                    String targetname = Configuration.GetInstance().GetConfiguration().Export.CsvMultipleFilesExportPath;
                                    targetname += "\\";
                                    // The output file name comes from the reference slot's
                                    // configuration entry.
                                    targetname += locationConfig.CsvMultipleFiles[downloadedfileNumber].ExportFileFilename;
                                    // Passes the arrays with null gaps, the merged window and the
                                    // reference sample period, which is the shared step for all
                                    // channels that remain.
                                    exportData.ExportCSVMultipleChannelsData(targetname, ref floatData, ref startDateTimes, minDateTime, maxDateTime, sampleTimes[downloadedfileNumber]);
                                }
                            }
                            catch (System.Exception ee)
                            {
                                // Only the exception message is recorded; the stack trace is not
                                // kept.
                                Configuration.LogStringAlways("Export Exception: " + ee.Message);
                            }
						}
                    }
                }
            }
        }
    }
}
