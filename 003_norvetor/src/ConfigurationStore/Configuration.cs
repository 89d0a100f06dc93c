/*
 * Holds the application's settings in one shared GeneralConfiguration object and moves them
 * between memory and a set of small XML files, one per area: layout, software mode, general,
 * graph, reports, data collector, serial-port messaging and UDP collector, plus a contacts file
 * kept beside a database. Every Load method first writes defaults into its part of that object.
 * Then, if the file exists in the Config folder given by Settings.SettingsManager.GetPath, it
 * walks the elements with a switch on element name and overwrites only the values it finds. Each
 * Save method writes the same element names back with an indented XmlWriter. The single instance
 * comes from the nested singleton, whose construction runs the general load, so a general file
 * name set through the static setter must be in place before the first GetInstance call to affect
 * that load. Load errors are shown in a message box and keep the defaults plus whatever was read
 * before the error; most save errors show only as a false result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

using System.Xml;
using cyviRel.Configurations;
using System.Windows.Forms;
using System.Diagnostics;

namespace ConfigurationStore
{
    /// <summary>
    /// Settings store reached through GetInstance. Its parameterless constructor has no access
    /// modifier and so is private; only Nested calls it. That constructor loads the general
    /// configuration only, and every other area stays as the GeneralConfiguration object left it
    /// until its own Load method runs. The nested structs and enums below describe each settings
    /// area and the integer codes that are written to the files.
    /// </summary>
    public class Configuration
    {
        /// <summary>
        /// Report settings. Colours are saved by their known-colour name, and the four exceedance
        /// arrays are indexed by unit type and sized in SetDefaultReportsConfiguration. The two
        /// daily-summary fields hold seconds since midnight.
        /// </summary>
        public struct ReportsStruct
        {
            /// <summary>
            /// Integer report type code, saved as the TypeCode attribute of DefaultReportType; no
            /// meaning is given to the number in this class.
            /// </summary>
            public int defaultReportType;
            public System.Drawing.Color minMaxMinColor;
            public System.Drawing.Color minMaxMaxColor;
            public float dg2LevelOP2;
            public float dg2LevelDG2;
            public System.Drawing.Color dg2LevelOP2Color;
            public System.Drawing.Color dg2LevelDG2Color;
            /// <summary>
            /// Per-unit-type thresholds. This array is saved as LevelLowLow and the next three
            /// arrays as LevelLow, LevelHigh and LevelHighHigh, in that order. All four get two
            /// entries from the report defaults, so unit types 0 and 1 are the only indexes that
            /// exist after a report load.
            /// </summary>
            public float[] exceedanceLowLevelLow;
            public float[] exceedanceLowLevelHigh;
            public float[] exceedanceHighLevelLow;
            public float[] exceedanceHighLevelHigh;
            public System.Drawing.Color exceedanceLowLevelLowColour;
            public System.Drawing.Color exceedanceLowLevelHighColour;
            public System.Drawing.Color exceedanceHighLevelLowColour;
            public System.Drawing.Color exceedanceHighLevelHighColour;
            /// <summary>
            /// Seconds since midnight. For example 9000 is written as 02:30:00, and reading that
            /// text back gives 9000 again.
            /// </summary>
            public int dailySummaryTimeWindowStart;
            public int dailySummaryTimeWindowEnd;
        };

        /// <summary>
        /// Holds a single flag. SetDefaultReportsConfiguration resets it to false, and none of the
        /// save methods in this class write it.
        /// </summary>
        public struct AdvancedConfigurationStruct
        {
            public bool allowFileDelete;
        };

        /// <summary>
        /// Splitter position and pinned state for the file-selection area, saved in the layout file
        /// as SplitPosition and Pinned (1 or 0).
        /// </summary>
        public struct LayoutStruct
        {
            public int fileSplitterPosition;
            public bool isPinned;

        };
        /// <summary>
        /// Three header image slots (left, centre, right), each with an image file name, an enable
        /// flag and a scaling percentage that defaults to 100. They are saved as attributes of the
        /// PrintingHeaderLeft, PrintingHeaderCenter and PrintingHeaderRight elements in the general
        /// file.
        /// </summary>
        public struct PrintingConfigurationStruct
        {
            public string headerImageFileLeft;
            public bool headerImageFileLeftEnable;
            public int headerImageFileLeftScalingPercentage;

            public string headerImageFileCenter;
            public bool headerImageFileCenterEnable;
            public int headerImageFileCenterScalingPercentage;

            public string headerImageFileRight;
            public bool headerImageFileRightEnable;
            public int headerImageFileRightScalingPercentage;
        }
        /// <summary>
        /// Mail settings, stored as attributes of the Email element in the general file and reset
        /// by SetDefaultEmailConfiguration before every general load.
        /// </summary>
        public struct EmailConfigurationStruct
        {
            public string host;
            public int port;
            public bool ssl;
            public string username;
            public string password;
            public string from;

        }
        /// <summary>
        /// Archive folder and retention age in days. The defaults build the folder from the
        /// database 1 path and set the age to 365.
        /// </summary>
        public struct ArchiveDataStruct
        {
            public string archiveDataPath;
            public UInt64 archiveDataAgeDays;
        }

        /// <summary>
        /// Whether the quick-start screen should always show. GetAlwaysShowQuickStart also needs
        /// the mode file's allowquickstart flag to be true.
        /// </summary>
        public struct QuickStartStruct
        {
            public Boolean alwaysShow;
        }

        /// <summary>
        /// Counter advanced by IncrementMapCount. None of the load or save methods in this class
        /// read or write it.
        /// </summary>
        public struct MapsStruct
        {
            public int mapcount;
        }

        /// <summary>
        /// Wraps the from/to date pair that is saved under PRVPressureOffetPeriod in the general
        /// file.
        /// </summary>
        public struct PrvpressureoffetStruct
        {
            public datePeriodSelectionStruct datePeriod;
        }

        /// <summary>
        /// Temporary-file folder. The general defaults set it from the TempFiles settings path, and
        /// it is not written to any file here.
        /// </summary>
        public struct TempInfoStruct
        {
            public string tempFilePath;
        }

        /// <summary>
        /// One database slot, used for both Database1 and Database2. It holds a name, the current
        /// path, an export-on-import flag and ten earlier paths, newest first. SetDatabasePath1 and
        /// SetDatabasePath2 keep that order.
        /// </summary>
        public struct DatabaseStruct
        {
            public string databaseName;
            public string databasePath;
            /// <summary>
            /// Set by the general defaults (true for main, false for secondary) and by the
            /// SetExportOnMerge methods. It is not written to the general file, so a general load
            /// always resets it.
            /// </summary>
            public bool createExportDataOnImport;

            // 10 history locations
            public string databasePathHistory1;
            public string databasePathHistory2;
            public string databasePathHistory3;
            public string databasePathHistory4;
            public string databasePathHistory5;
            public string databasePathHistory6;
            public string databasePathHistory7;
            public string databasePathHistory8;
            public string databasePathHistory9;
            public string databasePathHistory10;
        }
        /// <summary>
        /// How a data period is chosen. It is stored in the general file as the member's integer
        /// position, so reordering or inserting members changes what existing files mean.
        /// </summary>
        public enum DataSelectionMethod
        {
            byFile,
            last24HoursFromNow,
            last7DaysFromNow,
            last28DaysFromNow,
            yesterday,
            lastWeek,
            lastMonth,
            lastDaysFromDate,
            startDateToEndDate,
            lastDaysFromEndOfFile,
            startDateTimeToEndDateTime,
            lastFullDaysFromEndOfFile,
            lastRecording

        };

        /// <summary>
        /// What to do with downloaded data. It is saved as its integer in
        /// DownloadedDataDisplayMode, and the defaults use removeAllOnNewGraphPage.
        /// </summary>
        public enum DownloadedDataDisplayMethod
        {
            onCurrentGraphPage,
            onNewGraphPage,
            removeAllOnNewGraphPage,
            noDisplay
        };

        /// <summary>
        /// Graph file open mode, saved as its integer in GraphFileSelectMode. The default is
        /// selectedFile.
        /// </summary>
        public enum FileOpenMode
        {
            selectedFile,
            selectedRecording
        };
        /// <summary>
        /// Port roles, saved as the integers 0, 1 or 2 in a port item's Mode attribute. The names
        /// after the first three are aliases with the same values. A number read back therefore
        /// gives one of the three underlying values, whichever alias was used to set it.
        /// </summary>
        public enum portType
        {
            directComPort,
            pstnComPort,
            smsComPort,
            // The names the programs use for the ports above.
            computerSerialGCR = directComPort, Direct = directComPort, glowSerial = directComPort,
            localTcpIpCommsPort = directComPort, PORT_SERIAL_FIRST = directComPort, RS232 = directComPort,
            serial = directComPort, Serial = directComPort, uart = directComPort,
            modem = pstnComPort, PSTNModem = pstnComPort, gsmModem = pstnComPort,
            logger232port = smsComPort, twgsmGcrControllerPort = smsComPort
        }
        /// <summary>
        /// FTP collection settings. All of them are written as attributes of the FTP element, with
        /// booleans as 1 or 0, and the loader treats any nonzero unsigned number as true.
        /// </summary>
        public struct dataCollectorFTPConfigurationStruct
        {
            public bool enabled;
            public string ftpAddress;
            public string ftpFolder;
            public string ftpUsername;
            public string ftpPassword;

            public uint portNumber;
            public bool ftpPassive;
            public uint callFrequencySeconds;
            /// <summary>
            /// Signed, unlike the frequency. If the attribute is missing on load, the default of 0
            /// set at the start of the load is kept.
            /// </summary>
            public int callFrequencySecondsOffset;
            /// <summary>
            /// Integer saved as DeleteFiles. The default is 1, and a missing attribute keeps that
            /// default.
            /// </summary>
            public int ftpDeleteFilesOnDay;
            public bool createLogFile;
            public bool fromLocalFolder;
            public string localFolder;
            public bool ignoreChecksum;
        };

        /// <summary>
        /// HTTP collection settings, written as attributes of the HTTP element. A missing Enabled
        /// or FrequencySecondsOffset keeps its load-time default.
        /// </summary>
        public struct dataCollectorHTTPConfigurationStruct
        {
            public bool enabled;
            public string httpAddress;

            public string httpUsername;
            public string httpPassword;

            public uint portNumber;

            public uint callFrequencySeconds;
            public int callFrequencySecondsOffset;
        };

        /// <summary>
        /// One entry of the com-port array. Only enabled, portName and portMode are saved. The
        /// modem strings and baud rate go back to their load-time defaults (empty strings and 9600)
        /// on every data-collector load.
        /// </summary>
        public struct dataCollectorComPortConfigurationStruct
        {
            public bool enabled;
            public string portName;
            public portType portMode;
            public string modemDefaultControlString;    // the commands sent to the modem to put it into direct
                                                        // or routed mode, depending on the portMode     
            public string modemControlString;
            public int modemBaudRate;
        };

        /// <summary>
        /// FTP, HTTP and port settings together. The length of the port array is taken from
        /// dataCollectorComPortCount when the data-collector file is loaded.
        /// </summary>
        public struct DataCollectorConfigurationStruct
        {
            public dataCollectorFTPConfigurationStruct ftpConfiguration;
            public dataCollectorHTTPConfigurationStruct httpConfiguration;
            public dataCollectorComPortConfigurationStruct[] comPortConfiguration;
        };

        /// <summary>
        /// Contents of the mode file. protocol is a plain integer; GetSWProtocol reads 1 as silo
        /// and any other value as gcrrlog.
        /// </summary>
        public struct SofwareModeStruct
        {
            public SoftwareModes mode;
            public bool displayPortNames;
            /// <summary>
            /// Integer written as DisplayProperties under DownloadData; the default is 0.
            /// </summary>
            public int displayDownloadDataProperties;

            /// <summary>
            /// Access levels are saved as their integers and are cast back without a range check.
            /// </summary>
            public LoggerConfigurationAccessLevels telemetryConfigurationAccessLevel;
            public LoggerConfigurationAccessLevels controllerConfigurationAccessLevel;
            public int protocol;

            public bool allowquickstart;
            /// <summary>
            /// Map key string. It is read and written as element text but is not part of the count
            /// that LoadSoftwareModeConfiguration checks.
            /// </summary>
            public string googleMapsKey;
        };


        /// <summary>
        /// Graph appearance. The twenty unitLineType fields and the ten graphColor fields are
        /// reached by index through GetBaseUnitLineType/SetBaseUnitLineType and
        /// GetGraphColor/SetGraphColor. They are saved as repeated elements in index order.
        /// </summary>
        public struct GraphConfigurationStuct
        {
            public bool display3D;
            public int fillTransparancyPercentage;
            public Color gridColor;
            public bool gridEnabled;

            /// <summary>
            /// lineThickness, lineThicknessPrinting, the topmost overrides and displayUnitData are
            /// set by the graph defaults but are not written to the graph file, so a reload resets
            /// them.
            /// </summary>
            public int lineThickness;
            public int lineThicknessPrinting;
            // base unit line type
            public int unitLineType0;
            public int unitLineType1;
            public int unitLineType2;
            public int unitLineType3;
            public int unitLineType4;
            public int unitLineType5;
            public int unitLineType6;
            public int unitLineType7;
            public int unitLineType8;
            public int unitLineType9;
            public int unitLineType10;
            public int unitLineType11;
            public int unitLineType12;
            public int unitLineType13;
            public int unitLineType14;
            public int unitLineType15;
            public int unitLineType16;
            public int unitLineType17;
            public int unitLineType18;
            public int unitLineType19;


            // generic colours for multiple units
            public Color graphColor0;
            /// <summary>
            /// The defaults cycle these through red, blue, green and yellow. They are saved as ten
            /// Colour elements in index order.
            /// </summary>
            public Color graphColor1;
            public Color graphColor2;
            public Color graphColor3;
            public Color graphColor4;
            public Color graphColor5;
            public Color graphColor6;
            public Color graphColor7;
            public Color graphColor8;
            public Color graphColor9;


            public bool overrideTopmostGraphSettings;   // override for top most graph only
            // override for top most graph only
            public int overrideTopmostLineThickness0;
            /// <summary>
            /// Default 2, like the thickness above it; neither is saved.
            /// </summary>
            public int overrideTopmostLineThickness1;

            public bool displayUnitData;

            /// <summary>
            /// Integer zoom mode, default 2, saved under the element name DefaultZooom.
            /// </summary>
            public int defaultZoomMode;

            public bool displayYAxisZero;

            /// <summary>
            /// Limits and enable flags per unit type. SetDefaultGraphConfiguration allocates two
            /// entries, and each entry is saved as one Exceedance element whose UnitType attribute
            /// is its index.
            /// </summary>
            public graphExceedanceLevelsStruct[] exceedanceLevels;
            /// <summary>
            /// One colour and one line width for each of the four levels, shared by all unit types.
            /// </summary>
            public Color exceedanceLevelsColorLowLow;
            public Color exceedanceLevelsColorLow;
            public Color exceedanceLevelsColorHigh;
            public Color exceedanceLevelsColorHighHigh;
            public int exceedanceLevelsLineWidthLowLow;
            public int exceedanceLevelsLineWidthLow;
            public int exceedanceLevelsLineWidthHigh;
            public int exceedanceLevelsLineWidthHighHigh;

            /// <summary>
            /// Saved as DisplayDaylightSaving under GraphTime; only the value 1 loads as true.
            /// </summary>
            public bool displayDaylighSaving;
        };


        /// <summary>
        /// unitsBaseType defaults to 1 and is not written to any file here.
        /// </summary>
        public struct UnitsConfigStruct
        {
            public int unitsBaseType;
        };
        /// <summary>
        /// One contact. Name, number and email are stored as attributes of a contact element in
        /// contacts.xml.
        /// </summary>
        public struct contactItemStruct
        {
            public string name;
            public string number;
            public string email;
        };

        /// <summary>
        /// Logger settings. Each value is saved in its own wrapper element: LoggerTime,
        /// LoggerConfiguration and LoggerDnldData.
        /// </summary>
        public struct LoggerConfigurationStruct
        {
            public int loggerTimeMode;
            public int loggerConfigurationMethod;
            public bool displayTimeErrorOnDownload;

        };
        /// <summary>
        /// UDP collector settings. Their defaults are set at the start of
        /// LoadUDPCollectorConfiguration, not in a separate defaults method.
        /// </summary>
        public struct UdpCollectorConfigurationStruct
        {
            public uint portNumber;
            public string fileFolder;
            public bool createBinFiles;
            public bool createCDGFiles;
            public bool createDebugLog;

            /// <summary>
            /// Default 0. A missing MaxFileAgeDays attribute keeps the value held before the file
            /// is read.
            /// </summary>
            public uint maxFileAgeDays;
        };

        /// <summary>
        /// Settings for the SMS and direct ports, plus eight forwarding slots, 0 to 7. The slots
        /// are reached by index through GetScorpionSMSForwardingNumber and
        /// SetScorpionSMSForwardingNumber.
        /// </summary>
        public struct ScorpionConfigurationStruct
        {
            public string smsPortName;
            public string directPortName;

            public bool smsForwardingEnable0;
            public string smsForwardingNumber0;

            public bool smsForwardingEnable1;
            public string smsForwardingNumber1;

            public bool smsForwardingEnable2;
            public string smsForwardingNumber2;

            public bool smsForwardingEnable3;
            public string smsForwardingNumber3;

            public bool smsForwardingEnable4;
            public string smsForwardingNumber4;

            public bool smsForwardingEnable5;
            public string smsForwardingNumber5;

            public bool smsForwardingEnable6;
            public string smsForwardingNumber6;

            public bool smsForwardingEnable7;
            public string smsForwardingNumber7;

            /// <summary>
            /// Polling period in seconds. It defaults to 60 and becomes 0 if the attribute is
            /// missing from the file.
            /// </summary>
            public uint smsPollingFrequencySeconds;

            public int smsModemBaudRate;
        };


        /// <summary>
        /// Day, month and year as separate ints. They are saved as dd/mm/yyyy strings and parsed
        /// back by fixed character position.
        /// </summary>
        public struct datePeriodSelectionStruct
        {
            public int fromDateDay;
            public int fromDateMonth;
            public int fromDateYear;
            public int toDateDay;
            public int toDateMonth;
            public int toDateYear;
        }


        /// <summary>
        /// Saved as its integer in the mode file. The defaults use Advanced.
        /// </summary>
        public enum SoftwareModes
        {
            Basic,
            Standard,
            Advanced,
            Master
        };
        /// <summary>
        /// Saved as integers. Both the telemetry and controller levels default to Full.
        /// </summary>
        public enum LoggerConfigurationAccessLevels
        {
            NoAcsess,
            ReadOnly,
            Full
        };

        /// <summary>
        /// Not stored directly. SetSwProtocol maps silo to 1 and everything else to 0 in the mode
        /// struct's protocol field.
        /// </summary>
        public enum SWProtocol
        {
            gcrrlog,
            silo
        };

        /// <summary>
        /// Four levels, each with its own enable flag. Flags are saved as 1 or 0 beside their
        /// value, and any nonzero number loads as enabled.
        /// </summary>
        public struct graphExceedanceLevelsStruct
        {
            public float lowLow;
            public bool lowLowEnabled;
            public float low;
            public bool lowEnabled;
            public float high;
            public bool highEnabled;
            public float highHigh;
            public bool highHighEnabled;
        };

        /// <summary>
        /// Filename mode for the export override. ClearExportOverride resets it to useDatabase.
        /// </summary>
        public enum ExportFilenameModes
        {
            useDatabase,
            LocationNameFileNumber,
            SerialNumberFileNumber,
            UseLocationName,
            UseLocationName_Serial
        }

        // class constructor
        Configuration()
        {
            // Runs once, from the nested singleton, so the first GetInstance call reads the
            // general file under whatever name SetGeneralConfigurationFileName set before then.
            // Graph exceedance levels and report exceedance arrays are only allocated by their own
            // defaults or loads, so their index-based accessors need those loads to have run
            // first.
            this.LoadGeneralConfiguration();
        }

        /// <summary>
        /// The single settings object that every getter, setter, load and save acts on. readonly
        /// fixes only which object it is; its contents change freely.
        /// </summary>
        private readonly cyviRel.Configurations.GeneralConfiguration configuration = new cyviRel.Configurations.GeneralConfiguration();


        /// <summary>
        /// Hands out that shared object itself, so changes a caller makes through it are what the
        /// Save methods will write.
        /// </summary>
        public cyviRel.Configurations.GeneralConfiguration GetConfiguration()
        {
            return configuration;
        }
        /// <summary>
        /// Returns the one instance. The first call runs Nested's static constructor, which builds
        /// the instance and so performs the general load.
        /// </summary>
        public static Configuration GetInstance()
        {
            return Nested.Instance;
        }

        // configurations file access methods
        private const string DefaultModeConfigFileName = "Mode.xml";
        private const string DefaultGeneralConfigFileName = "Config.xml";
        private const string DefaultGraphConfigFileName = "GraphConfig.xml";
        private const string DefaultLayoutConfigFileName = "Layout.xml";
        private const string DefaultReportsConfigFileName = "ReportsConfig.xml";
        private const string DefaultDataCollectorConfigFileName = "DataCollector.xml";
        private const string DefaultScorpionConfigFileName = "ScorpionConfig.xml";
        private const string DefaultUdpCollectorConfigFileName = "UDPCollectorConfig.xml";

        /// <summary>
        /// Current file names, relative to the Config settings folder. The readonly ones always
        /// keep their default. The others can be replaced through the static Set...FileName
        /// methods, and a change applies to the next parameterless Load or Save for that area.
        /// </summary>
        private static readonly string modeConfigFileName = DefaultModeConfigFileName;
        private static string generalConfigFileName = DefaultGeneralConfigFileName;
        private static string graphConfigFileName = DefaultGraphConfigFileName;
        private static readonly string layoutConfigFileName = DefaultLayoutConfigFileName;
        private static string reportsConfigFileName = DefaultReportsConfigFileName;
        private static readonly string dataCollectorConfigFileName = DefaultDataCollectorConfigFileName;
        private static string scorpionConfigFileName = DefaultScorpionConfigFileName;
        private static string udpCollectorConfigFileName = DefaultUdpCollectorConfigFileName;

        /// <summary>
        /// Takes effect for the constructor's general load only if called before the first
        /// GetInstance; after that it affects later general loads and saves.
        /// </summary>
        public static void SetGeneralConfigurationFileName(String configurationsFileName)
        {
            generalConfigFileName = configurationsFileName;
        }
        /// <summary>
        /// Inside this class it is set only by SetModeFromCommandLineArgs, which never sets it back
        /// to false.
        /// </summary>
        public static bool IsProductionMode = false;
        /// <summary>
        /// Looks only at the first argument. If its lower-cased text contains the literal tested
        /// below, IsProductionMode becomes true. A null or empty array, or the same text in a later
        /// argument, leaves the flag as it was.
        /// </summary>
        public static void SetModeFromCommandLineArgs(String[] commandLineArgs)
        {
            if (commandLineArgs != null && commandLineArgs.Length >= 1)
            {
                if (commandLineArgs[0].ToLower().Contains("fplogproduction")) { IsProductionMode = true; }
            }
        }
        public static void SetGraphConfigurationFileName(String configurationsFileName)
        {
            graphConfigFileName = configurationsFileName;
        }

        public static void SetReportConfigurationFileName(String configurationsFileName)
        {
            reportsConfigFileName = configurationsFileName;
        }
        public static void SetScorpionConfigurationFileName(String configurationsFileName)
        {
            scorpionConfigFileName = configurationsFileName;
        }
        public static void SetUDPCollectorConfigurationFileName(String configurationsFileName)
        {
            udpCollectorConfigFileName = configurationsFileName;
        }

        /// <summary>
        /// Saves under the fixed layout file name; the overload that takes a name is private.
        /// </summary>
        public bool SaveLayoutConfiguration()
        {
            return SaveLayoutConfiguration(layoutConfigFileName);
        }
        /// <summary>
        /// ValidatePaths runs first, so any empty database or export path in the shared object is
        /// filled with its default, even though this file stores only the splitter settings. Any
        /// exception while creating or writing the file is caught and shows only as a false result.
        /// </summary>
        private bool SaveLayoutConfiguration(String configurationsFileName)
        {
            bool success = false;

            this.ValidatePaths();

            // wrie settings file
            XmlWriterSettings xmlsettings = new XmlWriterSettings();
            xmlsettings.Indent = true;
            xmlsettings.IndentChars = "    ";


            try
            {
                // GetPath turns the bare file name into a full path in the Config settings folder.
                // XmlWriter.Create then creates the file, replacing any existing one.
                using (XmlWriter writer = XmlWriter.Create(Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, configurationsFileName), xmlsettings))
                {
                    writer.WriteStartDocument();

                    writer.WriteStartElement("LayoutConfiguration");

                    writer.WriteStartElement("FileSelectSplit");
                    writer.WriteElementString("SplitPosition", System.Convert.ToString(this.configuration.Layout.fileSplitterPosition));

                    // Booleans are written as 1 or 0; the loader treats any nonzero integer as
                    // true.
                    writer.WriteElementString("Pinned", (this.configuration.Layout.isPinned) ? "1" : "0");

                    writer.WriteEndElement(); // end element FileSelectSplit
                    writer.WriteEndElement();

                    writer.WriteEndDocument();
                    // Flush and Close come before success is set, so a failure while finishing the
                    // file still returns false.
                    writer.Flush();
                    writer.Close();

                    success = true;

                }
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Loads from the fixed layout file name.
        /// </summary>
        public bool LoadLayoutConfiguration()
        {
            return LoadLayoutConfiguration(layoutConfigFileName);
        }

        /// <summary>
        /// Resets the splitter to its defaults (220, not pinned) before reading, so a missing,
        /// unreadable or partial file still leaves defined values. Returns true once the root
        /// element has been seen, even if a later element then fails to parse. ValidatePaths runs
        /// at the end, as it does after the general and report loads.
        /// </summary>
        public bool LoadLayoutConfiguration(String configurationsFileName)
        {
            bool configFile = false;

            // set to defaults
            this.SetDefaultLayoutConfiguration();


            if (configurationsFileName != null)
            {
                if (configurationsFileName.Length > 0)
                {

                    string filepath;
                    filepath = Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, configurationsFileName);
                    FileInfo checkFile = new FileInfo(filepath);


                    // A missing file is not an error: the defaults stay, no message is shown and
                    // the method returns false.
                    if (checkFile.Exists)
                    {
                        try
                        {
                            // create reader & open file
                            XmlTextReader textReader = new XmlTextReader(filepath);

                            // Default reader settings. The XmlTextReader underneath does the file
                            // reading.
                            XmlReaderSettings settings = new XmlReaderSettings();
                            // read settings and save in from location on our drive data
                            XmlReader reader = XmlReader.Create(textReader, settings);



                            // Reads node by node. IsStartElement moves past whitespace to the next
                            // content node, and the switch acts only on the element names it
                            // knows, ignoring all others.
                            while (reader.Read())
                            {
                                if (reader.IsStartElement())
                                {
                                    switch (reader.Name)
                                    {
                                        case "LayoutConfiguration":
                                            configFile = true;
                                            break;

                                        case "SplitPosition":
                                            // Child values count only after the
                                            // LayoutConfiguration root has been seen, so a file
                                            // with a different root leaves the defaults and
                                            // returns false.
                                            if (configFile)
                                            {
                                                // ReadElementContentAsInt throws on text that is not
                                                // an integer. The catch then shows the message and
                                                // reading stops, keeping any value already read.
                                                this.configuration.Layout.fileSplitterPosition = reader.ReadElementContentAsInt();
                                            }
                                            break;

                                        case "Pinned":
                                            if (configFile)
                                            {
                                                this.configuration.Layout.isPinned = reader.ReadElementContentAsInt() == 0 ? false : true;
                                            }
                                            break;

                                    }
                                }

                            }

                            // close the xml reader
                            reader.Close();

                        }
                        catch (Exception e)
                        {
                            // The error is shown in a modal box titled with the file name. The
                            // method then goes on to ValidatePaths and returns.
                            MessageBox.Show(e.Message, "Error: " + configurationsFileName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                    }
                }
            }

            // validate some paths
            this.ValidatePaths();

            // True means the root was found, not that both values were read.
            return configFile;
        }

        /// <summary>
        /// Saves under the fixed mode file name.
        /// </summary>
        public bool SaveSoftwareModeConfiguration()
        {
            return SaveSoftwareModeConfiguration(modeConfigFileName);
        }
        /// <summary>
        /// Unlike most savers here, it also shows a message box on failure. The mode, protocol and
        /// access levels are written as integers, booleans as 1 or 0, and the map key as element
        /// text.
        /// </summary>
        private bool SaveSoftwareModeConfiguration(String configurationsFileName)
        {
            bool success = false;

            this.ValidatePaths();

            // wrie settings file
            XmlWriterSettings xmlsettings = new XmlWriterSettings();
            xmlsettings.Indent = true;
            xmlsettings.IndentChars = "    ";


            try
            {
                using (XmlWriter writer = XmlWriter.Create(Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, configurationsFileName), xmlsettings))
                {

                    writer.WriteStartDocument();

                    writer.WriteStartElement("ModeConfiguration");

                    writer.WriteStartElement("Mode");

                    // The enum is cast to its integer. The loader casts it back without checking
                    // the range, so an unknown number survives as an unnamed enum value.
                    int iVal = (int)this.configuration.CyvirelMode.mode;
                    writer.WriteElementString("CyviRel", System.Convert.ToString(iVal));
                    writer.WriteElementString("Protocol", System.Convert.ToString(this.configuration.CyvirelMode.protocol));
                    writer.WriteElementString("QuickStart", (this.configuration.CyvirelMode.allowquickstart) ? "1" : "0");
                    writer.WriteEndElement(); // end element Mode

                    writer.WriteStartElement("Ports");
                    iVal = (this.configuration.CyvirelMode.displayPortNames == true ? 1 : 0);
                    writer.WriteElementString("DisplayPortNames", System.Convert.ToString(iVal));
                    writer.WriteEndElement(); // end element Ports

                    writer.WriteStartElement("DownloadData");
                    writer.WriteElementString("DisplayProperties", System.Convert.ToString(this.configuration.CyvirelMode.displayDownloadDataProperties));
                    writer.WriteEndElement(); // end element DownloadData


                    writer.WriteStartElement("TelemetryConfiguration");
                    iVal = (int)this.configuration.CyvirelMode.telemetryConfigurationAccessLevel;
                    writer.WriteElementString("TelemetryAcessLevel", System.Convert.ToString(iVal));
                    writer.WriteEndElement(); // end element TelemetryConfiguration

                    writer.WriteStartElement("ControllerConfiguration");
                    iVal = (int)this.configuration.CyvirelMode.controllerConfigurationAccessLevel;
                    writer.WriteElementString("ControllerAccessLevel", System.Convert.ToString(iVal));
                    writer.WriteEndElement(); // end element ControllerConfiguration



                    writer.WriteStartElement("Google");

                    // WriteElementString writes the key as text content, escaping any markup
                    // characters.
                    writer.WriteElementString("MapsKey", this.configuration.CyvirelMode.googleMapsKey);

                    writer.WriteEndElement(); // end element Google



                    writer.WriteEndElement(); // End ModeConfiguration

                    writer.WriteEndDocument();
                    writer.Flush();
                    writer.Close();

                    success = true;

                }
            }
            catch (Exception e)
            {
                success = false;
                MessageBox.Show(e.Message, "mode.xml");
            }

            return success;
        }

        /// <summary>
        /// Loads from the fixed mode file name.
        /// </summary>
        public bool LoadSoftwareModeConfiguration()
        {
            return LoadSoftwareModeConfiguration(modeConfigFileName);
        }

        /// <summary>
        /// Resets the mode struct to its defaults, then reads the file if it exists. Each counted
        /// element read after the root adds one to variablesSetCount, and a repeated element adds
        /// one each time it appears. The result is true only when that count equals
        /// expectVariablesSetCount; the values read are applied either way.
        /// </summary>
        public bool LoadSoftwareModeConfiguration(String configurationsFileName)
        {
            // The final test is equality, so both fewer and more counted elements than this
            // constant give false.
            const int expectVariablesSetCount = 5;
            int variablesSetCount = 0;
            bool configFile = false;

            // set to defaults
            SetDefaultSoftwareModeConfiguration();

            if (configurationsFileName != null)
            {
                if (configurationsFileName.Length > 0)
                {

                    string filepath;
                    filepath = Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, configurationsFileName);
                    FileInfo checkFile = new FileInfo(filepath);


                    if (checkFile.Exists)
                    {
                        try
                        {
                            // create reader & open file
                            XmlTextReader textReader = new XmlTextReader(filepath);

                            XmlReaderSettings settings = new XmlReaderSettings();
                            // read settings and save in from location on our drive data
                            XmlReader reader = XmlReader.Create(textReader, settings);

                            int val = 0;


                            while (reader.Read())
                            {
                                if (reader.IsStartElement())
                                {
                                    switch (reader.Name)
                                    {
                                        case "ModeConfiguration":
                                            configFile = true;
                                            break;

                                        case "CyviRel":
                                            if (configFile)
                                            {
                                                // The integer is cast straight to SoftwareModes;
                                                // values outside Basic to Master are kept as they
                                                // are.
                                                this.configuration.CyvirelMode.mode = (SoftwareModes)reader.ReadElementContentAsInt();
                                                variablesSetCount++;
                                            }
                                            break;

                                        case "DisplayPortNames":
                                            if (configFile)
                                            {
                                                val = reader.ReadElementContentAsInt();
                                                // Any nonzero integer counts as true.
                                                this.configuration.CyvirelMode.displayPortNames = val == 0 ? false : true;
                                                variablesSetCount++;
                                            }
                                            break;

                                        case "DisplayProperties":
                                            if (configFile)
                                            {
                                                this.configuration.CyvirelMode.displayDownloadDataProperties = reader.ReadElementContentAsInt();
                                                variablesSetCount++;
                                            }
                                            break;

                                        case "TelemetryAcessLevel":
                                            if (configFile)
                                            {
                                                val = reader.ReadElementContentAsInt();
                                                this.configuration.CyvirelMode.telemetryConfigurationAccessLevel = (LoggerConfigurationAccessLevels)val;
                                                variablesSetCount++;
                                            }
                                            break;

                                        case "ControllerAccessLevel":
                                            if (configFile)
                                            {
                                                val = reader.ReadElementContentAsInt();
                                                this.configuration.CyvirelMode.controllerConfigurationAccessLevel = (LoggerConfigurationAccessLevels)val;
                                                variablesSetCount++;
                                            }
                                            break;

                                        case "Protocol":
                                            if (configFile)
                                            {
                                                val = reader.ReadElementContentAsInt();
                                                this.configuration.CyvirelMode.protocol = val;
                                                variablesSetCount++;
                                            }
                                            break;

                                        case "QuickStart":
                                            if (configFile)
                                            {
                                                val = reader.ReadElementContentAsInt();
                                                this.configuration.CyvirelMode.allowquickstart = val == 0 ? false : true;
                                                variablesSetCount++;
                                            }
                                            break;


                                        case "MapsKey":
                                            if (configFile)
                                            {
                                                // Taken as element text and may be empty. It does
                                                // not add to the counted total.
                                                this.configuration.CyvirelMode.googleMapsKey = reader.ReadElementContentAsString();
                                            }
                                            break;
                                    }
                                }

                            }

                            // close the xml reader
                            reader.Close();

                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(e.Message, "Error: " + configurationsFileName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                    }
                }
            }
            // Exact match required. A missing file, a file with a different root, or a read error
            // all leave the count below or away from the constant.
            return variablesSetCount == expectVariablesSetCount ? true : false;
        }


        /// <summary>
        /// Null until LoadContactList, SaveContactList or CreateTestContactList assigns it, so
        /// GetContactList can return null before any of those has run.
        /// </summary>
        private List<contactItemStruct> contactList;

        /// <summary>
        /// Builds a two-entry list and saves it through SaveContactList into a fixed folder,
        /// replacing contactList on success. contactItemStruct is a value type, so each Add stores
        /// a copy, and reusing newContact for the second entry leaves the first entry unchanged.
        /// </summary>
        public void CreateTestContactList()
        {
            this.contactList = new List<contactItemStruct>();

            contactItemStruct newContact = new contactItemStruct();

            newContact.name = "test1";
            newContact.number = "1234";
            newContact.email = "1234@5678";
            // Stores a copy of the struct; the next assignments change only the local variable.
            this.contactList.Add(newContact);


            newContact.name = "test2";
            newContact.number = "5678";
            newContact.email = "5678@5678";
            this.contactList.Add(newContact);


            // Passes the field by ref. On success SaveContactList assigns the same list back to
            // the field.
            this.SaveContactList("c:\\test", ref this.contactList);

        }
        /// <summary>
        /// Returns the list object itself, not a copy; changes the caller makes show up here and in
        /// the next save.
        /// </summary>
        public List<contactItemStruct> GetContactList()
        {
            return this.contactList;
        }
        /// <summary>
        /// Writes every contact, in list order, as an empty contact element with name, number and
        /// email attributes under a ContactList root. The ref parameter is only read. On success
        /// the field is pointed at the caller's list; on failure a message box shows the error and
        /// the field keeps its earlier value. A null list throws inside the try and is reported the
        /// same way.
        /// </summary>
        public bool SaveContactList(String databasePath, ref List<contactItemStruct> newContactList)
        {
            String filePath = GetContactsFilename(databasePath);
            bool success = false;

            // wrie settings file
            XmlWriterSettings xmlsettings = new XmlWriterSettings();

            xmlsettings.Indent = true;
            xmlsettings.IndentChars = "    ";


            try
            {
                // The contacts file lives in the database folder given by the caller, not in the
                // Config settings folder the other files use.
                using (XmlWriter writer = XmlWriter.Create(filePath, xmlsettings))
                {

                    writer.WriteStartDocument();

                    writer.WriteStartElement("ContactList");

                    foreach (var contact in newContactList)
                    {

                        writer.WriteStartElement("contact");
                        writer.WriteAttributeString("name", contact.name);
                        writer.WriteAttributeString("number", contact.number);
                        writer.WriteAttributeString("email", contact.email);

                        writer.WriteEndElement(); // End contact

                    }

                    writer.WriteEndElement(); // End ContactList

                    writer.WriteEndDocument();
                    writer.Flush();
                    writer.Close();

                    success = true;
                    // Assigned only after the file has been written and closed, so a failed save
                    // never changes the in-memory list.
                    this.contactList = newContactList;
                }
            }
            catch (Exception e)
            {
                success = false;
                MessageBox.Show(e.Message, filePath);
            }

            return success;
        }

        /// <summary>
        /// Joins the folder and the fixed file name with a backslash. A folder that already ends in
        /// a backslash gives a doubled separator, and a null folder gives a path that starts with
        /// the backslash.
        /// </summary>
        public String GetContactsFilename(String databasePath)
        {
            String contactFileName = "contacts.xml";

            String filePath = databasePath + "\\" + contactFileName;

            return filePath;

        }

        /// <summary>
        /// Always replaces contactList with a new empty list first, so a missing file leaves an
        /// empty list rather than null and returns false. Each contact element after the
        /// ContactList root becomes one entry, in file order, and duplicates are kept. A missing
        /// attribute leaves that field null.
        /// </summary>
        public bool LoadContactList(String databasePath)
        {
            String filePath = GetContactsFilename(databasePath);
            // The old list is dropped even if the file then fails to read, so callers holding the
            // previous list object keep a list this class no longer uses.
            this.contactList = new List<contactItemStruct>();
            contactItemStruct contact;

            bool configFile = false;

            if (filePath != null)
            {
                if (filePath.Length > 0)
                {
                    FileInfo checkFile = new FileInfo(filePath);


                    if (checkFile.Exists)
                    {
                        try
                        {
                            // create reader & open file
                            XmlTextReader textReader = new XmlTextReader(filePath);

                            XmlReaderSettings settings = new XmlReaderSettings();
                            // read settings and save in from location on our drive data
                            XmlReader reader = XmlReader.Create(textReader, settings);



                            while (reader.Read())
                            {
                                if (reader.IsStartElement())
                                {
                                    switch (reader.Name)
                                    {
                                        case "ContactList":
                                            configFile = true;
                                            break;

                                        case "contact":
                                            if (configFile)
                                            {
                                                // A fresh struct for each element; GetAttribute
                                                // returns null for any attribute that is absent.
                                                contact = new contactItemStruct();
                                                contact.name = reader.GetAttribute("name");
                                                contact.number = reader.GetAttribute("number");
                                                contact.email = reader.GetAttribute("email");

                                                this.contactList.Add(contact);
                                            }
                                            break;
                                    }
                                }

                            }

                            // close the xml reader
                            reader.Close();

                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(e.Message, "Error: " + filePath, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                    }
                }
            }

            // True when the ContactList root was found, even if no contact followed it.
            return configFile;
        }

        /// <summary>
        /// Saves under the current report file name, which SetReportConfigurationFileName can
        /// change.
        /// </summary>
        public bool SaveReportsConfiguration()
        {
            return SaveReportsConfiguration(reportsConfigFileName);
        }
        /// <summary>
        /// Writes the report settings as attributes: colours by Color.Name, levels with
        /// float.ToString, the daily window as hh:mm:ss, and one Exceedance element per index of
        /// exceedanceLowLevelLow. The four exceedance arrays must be allocated by
        /// SetDefaultReportsConfiguration or a report load, and the other three must be at least as
        /// long as the first. If not, the exception is caught and false is returned, possibly after
        /// part of the file has been written. ValidatePaths is not called here.
        /// </summary>
        private bool SaveReportsConfiguration(String configurationsFileName)
        {
            bool success = false;

            // wrie settings file
            XmlWriterSettings xmlsettings = new XmlWriterSettings();
            xmlsettings.Indent = true;
            xmlsettings.IndentChars = "    ";


            try
            {
                using (XmlWriter writer = XmlWriter.Create(Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, configurationsFileName), xmlsettings))
                {

                    writer.WriteStartDocument();

                    writer.WriteStartElement("SYBEVANReportsConfiguration");
                    writer.WriteStartElement("Reports");
                    writer.WriteStartElement("DefaultReportType");
                    // The integer report type goes into the TypeCode attribute; a missing
                    // attribute on load keeps the default.
                    writer.WriteAttributeString("TypeCode", this.configuration.Reporting.defaultReportType.ToString());
                    writer.WriteEndElement();

                    writer.WriteStartElement("MinMaxColours");
                    // Color.Name gives the colour's known name for named colours. The loader
                    // searches KnownColor values for that name, so a colour without a known name
                    // comes back as Black.
                    writer.WriteAttributeString("MinColour", this.configuration.Reporting.minMaxMinColor.Name);
                    writer.WriteAttributeString("MaxColour", this.configuration.Reporting.minMaxMaxColor.Name);
                    writer.WriteEndElement();

                    writer.WriteStartElement("DG2");
                    writer.WriteAttributeString("DG2LevelOP2", this.configuration.Reporting.dg2LevelOP2.ToString());
                    writer.WriteAttributeString("DG2LevelDG2", this.configuration.Reporting.dg2LevelDG2.ToString());
                    writer.WriteEndElement();

                    writer.WriteStartElement("DG2Colours");
                    writer.WriteAttributeString("OP2Colour", this.configuration.Reporting.dg2LevelOP2Color.Name);
                    writer.WriteAttributeString("DG2Colour", this.configuration.Reporting.dg2LevelDG2Color.Name);
                    writer.WriteEndElement();

                    writer.WriteStartElement("DailySummary");
                    string timeString;
                    // The stored seconds are formatted by the int overload: the default 9000
                    // becomes 02:30:00 and 12600 becomes 03:30:00.
                    CreateFileTimeStringFromArray(this.GetDailySummaryTimeWindowStart(), out timeString);
                    writer.WriteAttributeString("TimeWindowStart", timeString);
                    CreateFileTimeStringFromArray(this.GetDailySummaryTimeWindowEnd(), out timeString);
                    writer.WriteAttributeString("TimeWindowEnd", timeString);
                    writer.WriteEndElement();

                    int i;

                    for (i = 0; i < this.configuration.Reporting.exceedanceLowLevelLow.Length; i++)
                    {
                        // The index doubles as the UnitType attribute, which the loader uses to
                        // put the values back in the same slot.
                        int exceedanceType = i;

                        writer.WriteStartElement("Exceedance");
                        writer.WriteAttributeString("UnitType", exceedanceType.ToString());
                        // Array-to-attribute mapping: exceedanceLowLevelLow to LevelLowLow,
                        // exceedanceLowLevelHigh to LevelLow, exceedanceHighLevelLow to LevelHigh
                        // and exceedanceHighLevelHigh to LevelHighHigh. The loader uses the same
                        // mapping.
                        writer.WriteAttributeString("LevelLowLow", this.configuration.Reporting.exceedanceLowLevelLow[exceedanceType].ToString());
                        writer.WriteAttributeString("LevelLow", this.configuration.Reporting.exceedanceLowLevelHigh[exceedanceType].ToString());
                        writer.WriteAttributeString("LevelHigh", this.configuration.Reporting.exceedanceHighLevelLow[exceedanceType].ToString());
                        writer.WriteAttributeString("LevelHighHigh", this.configuration.Reporting.exceedanceHighLevelHigh[exceedanceType].ToString());
                        writer.WriteEndElement();
                    }
                    writer.WriteStartElement("ExceedanceColours");
                    writer.WriteAttributeString("ColourLowLow", this.configuration.Reporting.exceedanceLowLevelLowColour.Name);
                    writer.WriteAttributeString("ColourLow", this.configuration.Reporting.exceedanceLowLevelHighColour.Name);
                    writer.WriteAttributeString("ColourHigh", this.configuration.Reporting.exceedanceHighLevelLowColour.Name);
                    writer.WriteAttributeString("ColourHighHigh", this.configuration.Reporting.exceedanceHighLevelHighColour.Name);
                    writer.WriteEndElement();

                    writer.WriteEndElement(); // end element Reports
                    writer.WriteEndElement();

                    writer.WriteEndDocument();
                    writer.Flush();
                    writer.Close();

                    success = true;
                }
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Loads from the current report file name.
        /// </summary>
        public bool LoadReportsConfiguration()
        {
            return LoadReportsConfiguration(reportsConfigFileName);
        }

        /// <summary>
        /// Resets the report defaults, which also reallocates the exceedance arrays with two
        /// entries, then reads the file. Unlike the layout and mode loaders, child elements are
        /// applied whether or not the root has been seen; the return value still says only whether
        /// the root appeared. ValidatePaths runs at the end even though this file holds no paths.
        /// </summary>
        public bool LoadReportsConfiguration(String configurationsFileName)
        {
            bool configFile = false;

            // set to defaults
            SetDefaultReportsConfiguration();


            if (configurationsFileName != null)
            {
                if (configurationsFileName.Length > 0)
                {

                    string filepath;
                    filepath = Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, configurationsFileName);
                    FileInfo checkFile = new FileInfo(filepath);


                    if (checkFile.Exists)
                    {
                        try
                        {
                            // create reader & open file
                            XmlTextReader textReader = new XmlTextReader(filepath);

                            XmlReaderSettings settings = new XmlReaderSettings();
                            // read settings and save in from location on our drive data
                            XmlReader reader = XmlReader.Create(textReader, settings);

                            string name;
                            string val;

                            while (reader.Read())
                            {
                                if (reader.IsStartElement())
                                {
                                    name = reader.Name;
                                    // A new three-entry buffer for each start element: index 0
                                    // seconds, 1 minutes, 2 hours, as filled by
                                    // GetTimeArrayFromFileString.
                                    int[] time = new int[3];

                                    switch (name)
                                    {
                                        case "SYBEVANReportsConfiguration":
                                            configFile = true;
                                            break;

                                        case "DefaultReportType":
                                            val = reader.GetAttribute("TypeCode");
                                            // A missing TypeCode keeps the default. Text that is
                                            // not a number throws and ends reading through the
                                            // catch.
                                            if (val != null)
                                            {
                                                this.configuration.Reporting.defaultReportType = System.Convert.ToInt32(val);
                                            }
                                            break;

                                        case "MinMaxColours":
                                            val = reader.GetAttribute("MinColour");
                                            if (val != null)
                                            {
                                                this.configuration.Reporting.minMaxMinColor = GetKnownColorFromName(val);
                                            }
                                            val = reader.GetAttribute("MaxColour");
                                            if (val != null)
                                            {
                                                this.configuration.Reporting.minMaxMaxColor = GetKnownColorFromName(val);
                                            }
                                            break;

                                        case "DG2":
                                            this.configuration.Reporting.dg2LevelOP2 = (float)System.Convert.ToDouble(reader.GetAttribute("DG2LevelOP2"));
                                            this.configuration.Reporting.dg2LevelDG2 = (float)System.Convert.ToDouble(reader.GetAttribute("DG2LevelDG2"));
                                            break;

                                        case "DG2Colours":
                                            val = reader.GetAttribute("OP2Colour");
                                            if (val != null)
                                            {
                                                this.configuration.Reporting.dg2LevelOP2Color = GetKnownColorFromName(val);
                                            }
                                            val = reader.GetAttribute("DG2Colour");
                                            if (val != null)
                                            {
                                                this.configuration.Reporting.dg2LevelDG2Color = GetKnownColorFromName(val);
                                            }
                                            break;

                                        case "Exceedance":
                                            // Convert.ToInt32 of a missing UnitType gives 0. A
                                            // UnitType of 2 or more is outside the two-entry
                                            // arrays and throws; the catch reports it and no
                                            // further elements are read.
                                            int unitType = System.Convert.ToInt32(reader.GetAttribute("UnitType"));
                                            this.configuration.Reporting.exceedanceLowLevelLow[unitType] = (float)System.Convert.ToDouble(reader.GetAttribute("LevelLowLow"));
                                            this.configuration.Reporting.exceedanceLowLevelHigh[unitType] = (float)System.Convert.ToDouble(reader.GetAttribute("LevelLow"));
                                            this.configuration.Reporting.exceedanceHighLevelLow[unitType] = (float)System.Convert.ToDouble(reader.GetAttribute("LevelHigh"));
                                            this.configuration.Reporting.exceedanceHighLevelHigh[unitType] = (float)System.Convert.ToDouble(reader.GetAttribute("LevelHighHigh"));
                                            break;

                                        case "ExceedanceColours":
                                            val = reader.GetAttribute("ColourLowLow");
                                            if (val != null)
                                            {
                                                this.configuration.Reporting.exceedanceLowLevelLowColour = GetKnownColorFromName(val);
                                            }
                                            val = reader.GetAttribute("ColourLow");
                                            if (val != null)
                                            {
                                                this.configuration.Reporting.exceedanceLowLevelHighColour = GetKnownColorFromName(val);
                                            }
                                            val = reader.GetAttribute("ColourHigh");
                                            if (val != null)
                                            {
                                                this.configuration.Reporting.exceedanceHighLevelLowColour = GetKnownColorFromName(val);
                                            }
                                            val = reader.GetAttribute("ColourHighHigh");
                                            if (val != null)
                                            {
                                                this.configuration.Reporting.exceedanceHighLevelHighColour = GetKnownColorFromName(val);
                                            }
                                            break;

                                        case "DailySummary":

                                            // A missing attribute passes null to the parser, which
                                            // throws. The text must have hours at positions 0–1,
                                            // minutes at 3–4 and seconds at 6–7; for example
                                            // 02:30:00 fills the buffer as {0, 30, 2}, which is
                                            // stored as 9000 seconds.
                                            val = reader.GetAttribute("TimeWindowStart");
                                            GetTimeArrayFromFileString(val, time);
                                            this.SetDailySummaryTimeWindowStart(time);
                                            val = reader.GetAttribute("TimeWindowEnd");
                                            // The same buffer is reused for the end time. The
                                            // start has already been turned into seconds, so
                                            // overwriting the buffer does not change it.
                                            GetTimeArrayFromFileString(val, time);
                                            this.SetDailySummaryTimeWindowEnd(time);
                                            break;

                                    }
                                }

                            }

                            // close the xml reader
                            reader.Close();

                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(e.Message, "Error: " + configurationsFileName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                    }
                }
            }

            // validate some paths
            this.ValidatePaths();

            // True when the report root was seen; values from elements read before any error stay
            // applied.
            return configFile;
        }

        /// <summary>
        /// Saves under the current general file name.
        /// </summary>
        public bool SaveGeneralConfiguration()
        {
            return SaveGeneralConfiguration(generalConfigFileName);
        }
        /// <summary>
        /// Fills empty paths through ValidatePaths, then writes both database slots, export paths
        /// and period, communications, graph file selection, logger settings, printing headers,
        /// email, archive, quick start and the PRV period. Dates are written by
        /// CreateFileDateStringFromArray as dd/mm/yyyy, and integers and enums with ToString. Any
        /// exception is caught by the bare catch and returns false with no message.
        /// </summary>
        private bool SaveGeneralConfiguration(String configurationsFileName)
        {
            bool success = false;

            this.ValidatePaths();

            // wrie settings file
            XmlWriterSettings xmlsettings = new XmlWriterSettings();
            xmlsettings.Indent = true;
            xmlsettings.IndentChars = "    ";

            try
            {

                using (XmlWriter writer = XmlWriter.Create(Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, configurationsFileName), xmlsettings))
                {


                    writer.WriteStartDocument();

                    writer.WriteStartElement("Configuration");

                    writer.WriteStartElement("Database1");
                    // Slot 1 uses element names ending in 1 and slot 2 names ending in 2. The
                    // loader matches these names themselves, not their position under Database1 or
                    // Database2.
                    writer.WriteElementString("name1", this.configuration.Database1.databaseName);
                    writer.WriteElementString("path1", this.configuration.Database1.databasePath);

                    writer.WriteElementString("path1history1", this.configuration.Database1.databasePathHistory1);
                    writer.WriteElementString("path1history2", this.configuration.Database1.databasePathHistory2);
                    writer.WriteElementString("path1history3", this.configuration.Database1.databasePathHistory3);
                    writer.WriteElementString("path1history4", this.configuration.Database1.databasePathHistory4);
                    writer.WriteElementString("path1history5", this.configuration.Database1.databasePathHistory5);
                    writer.WriteElementString("path1history6", this.configuration.Database1.databasePathHistory6);
                    writer.WriteElementString("path1history7", this.configuration.Database1.databasePathHistory7);
                    writer.WriteElementString("path1history8", this.configuration.Database1.databasePathHistory8);
                    writer.WriteElementString("path1history9", this.configuration.Database1.databasePathHistory9);
                    writer.WriteElementString("path1history10", this.configuration.Database1.databasePathHistory10);
                    writer.WriteEndElement(); // end element Dayabase1

                    writer.WriteStartElement("Database2");
                    writer.WriteElementString("name2", this.configuration.Database2.databaseName);
                    writer.WriteElementString("path2", this.configuration.Database2.databasePath);
                    writer.WriteElementString("path2history1", this.configuration.Database2.databasePathHistory1);
                    writer.WriteElementString("path2history2", this.configuration.Database2.databasePathHistory2);
                    writer.WriteElementString("path2history3", this.configuration.Database2.databasePathHistory3);
                    writer.WriteElementString("path2history4", this.configuration.Database2.databasePathHistory4);
                    writer.WriteElementString("path2history5", this.configuration.Database2.databasePathHistory5);
                    writer.WriteElementString("path2history6", this.configuration.Database2.databasePathHistory6);
                    writer.WriteElementString("path2history7", this.configuration.Database2.databasePathHistory7);
                    writer.WriteElementString("path2history8", this.configuration.Database2.databasePathHistory8);
                    writer.WriteElementString("path2history9", this.configuration.Database2.databasePathHistory9);
                    writer.WriteElementString("path2history10", this.configuration.Database2.databasePathHistory10);
                    writer.WriteEndElement(); // end element Dayabase2

                    writer.WriteStartElement("Export");

                    writer.WriteStartElement("ExportLMARS");
                    writer.WriteAttributeString("path", this.configuration.Export.LmarsExportPath);
                    writer.WriteEndElement(); // end element ExportLMARS

                    writer.WriteStartElement("ExportCSV");
                    writer.WriteAttributeString("path", this.configuration.Export.CsvExportPath);
                    writer.WriteEndElement(); // end element ExportCSV

                    writer.WriteStartElement("ExportWESNET");
                    writer.WriteAttributeString("path", this.configuration.Export.WesnetExportPath);
                    writer.WriteEndElement(); // end element ExportWESNET

                    // The enum is stored as its integer; the loader reads it back with
                    // Convert.ToInt16 and casts it.
                    int iVal = (int)this.configuration.Export.DataPeriod.DataSelectionMode;
                    writer.WriteElementString("ExportSelectionMode", iVal.ToString());
                    writer.WriteElementString("ExportDayCount", this.configuration.Export.DataPeriod.DataSelectionDayCount.ToString());

                    string dateString;
                    // Takes separate day, month and year ints; a year below 100 gets 2000 added
                    // before formatting.
                    CreateFileDateStringFromArray(this.configuration.Export.DataPeriod.FromDateDay, this.configuration.Export.DataPeriod.FromDateMonth, this.configuration.Export.DataPeriod.FromDateYear, out dateString);
                    writer.WriteElementString("ExportFromDate", dateString);

                    CreateFileDateStringFromArray(this.configuration.Export.DataPeriod.StartDateDay, this.configuration.Export.DataPeriod.StartDateMonth, this.configuration.Export.DataPeriod.StartDateYear, out dateString);
                    writer.WriteElementString("ExportStartDate", dateString);

                    CreateFileDateStringFromArray(this.configuration.Export.DataPeriod.EndDateDay, this.configuration.Export.DataPeriod.EndDateMonth, this.configuration.Export.DataPeriod.EndDateYear, out dateString);
                    writer.WriteElementString("ExportEndDate", dateString);

                    writer.WriteEndElement(); // end element Export

                    writer.WriteStartElement("Communications");
                    iVal = (this.configuration.Communications.AlwaysDirect == true ? 1 : 0);
                    writer.WriteElementString("AlwaysDirectLogger", iVal.ToString());
                    writer.WriteEndElement(); // end element Communications

                    writer.WriteStartElement("GraphFileSelect");
                    iVal = (int)this.configuration.FileSelection.GraphFileOpenMode;
                    writer.WriteElementString("GraphFileSelectMode", iVal.ToString());

                    iVal = (int)this.configuration.FileSelection.DataPeriod.DataSelectionMode;
                    writer.WriteElementString("DataSelectionMode", iVal.ToString());
                    writer.WriteElementString("DataSelectionDayCount", this.configuration.FileSelection.DataPeriod.DataSelectionDayCount.ToString());

                    CreateFileDateStringFromArray(this.configuration.FileSelection.DataPeriod.FromDateDay, this.configuration.FileSelection.DataPeriod.FromDateMonth, this.configuration.FileSelection.DataPeriod.FromDateYear, out dateString);
                    writer.WriteElementString("DataSelectionFromDate", dateString);

                    CreateFileDateStringFromArray(this.configuration.FileSelection.DataPeriod.StartDateDay, this.configuration.FileSelection.DataPeriod.StartDateMonth, this.configuration.FileSelection.DataPeriod.StartDateYear, out dateString);
                    writer.WriteElementString("DataSelectionStartDate", dateString);

                    CreateFileDateStringFromArray(this.configuration.FileSelection.DataPeriod.EndDateDay, this.configuration.FileSelection.DataPeriod.EndDateMonth, this.configuration.FileSelection.DataPeriod.EndDateYear, out dateString);
                    writer.WriteElementString("DataSelectionEndDate", dateString);

                    iVal = (int)this.configuration.FileSelection.DownloadedDataDisplayMode;
                    writer.WriteElementString("DownloadedDataDisplayMode", iVal.ToString());

                    // ApplyTransientGPSTimeCorrection is written under the element name
                    // ApplyGPSTimeCorrection, which is the name the loader matches.
                    int approvalval = (this.configuration.FileSelection.ApplyTransientGPSTimeCorrection == true ? 1 : 0);
                    writer.WriteElementString("ApplyGPSTimeCorrection", System.Convert.ToString(approvalval));
                    writer.WriteEndElement(); // end element GraphFileSelect

                    writer.WriteStartElement("LoggerTime");
                    writer.WriteElementString("LoggerTimeMode", this.configuration.LoggerConfiguration.loggerTimeMode.ToString());

                    writer.WriteEndElement(); // end element LoggerTime

                    writer.WriteStartElement("LoggerConfiguration");
                    writer.WriteElementString("ConfigurationMode", this.configuration.LoggerConfiguration.loggerConfigurationMethod.ToString());

                    writer.WriteEndElement(); // end element LoggerConfiguration

                    writer.WriteStartElement("LoggerDnldData");

                    // The loader treats only the exact text 0 as false, so anything else,
                    // including an empty element, reads back as true.
                    string boolString = (this.configuration.LoggerConfiguration.displayTimeErrorOnDownload ? "1" : "0");
                    writer.WriteElementString("DisplayTimeCorrectionPrompt", boolString);

                    writer.WriteEndElement(); // end element LoggerDnldData

                    writer.WriteStartElement("PrintingHeaderLeft");
                    // The same rule applies to each Enabled attribute: only the text 0 reads back
                    // as false, so a missing Enabled (null) loads as true.
                    writer.WriteAttributeString("Enabled", (this.configuration.Printing.headerImageFileLeftEnable) ? "1" : "0");
                    writer.WriteAttributeString("ScalingPercentage", this.configuration.Printing.headerImageFileLeftScalingPercentage.ToString());
                    writer.WriteAttributeString("ImageFile", this.configuration.Printing.headerImageFileLeft);
                    writer.WriteEndElement(); // end element PrintingHeaderLeft

                    writer.WriteStartElement("PrintingHeaderCenter");
                    writer.WriteAttributeString("Enabled", (this.configuration.Printing.headerImageFileCenterEnable) ? "1" : "0");
                    writer.WriteAttributeString("ScalingPercentage", this.configuration.Printing.headerImageFileCenterScalingPercentage.ToString());
                    writer.WriteAttributeString("ImageFile", this.configuration.Printing.headerImageFileCenter);
                    writer.WriteEndElement(); // end element PrintingHeaderCenter

                    writer.WriteStartElement("PrintingHeaderRight");
                    writer.WriteAttributeString("Enabled", (this.configuration.Printing.headerImageFileRightEnable) ? "1" : "0");
                    writer.WriteAttributeString("ScalingPercentage", this.configuration.Printing.headerImageFileRightScalingPercentage.ToString());
                    writer.WriteAttributeString("ImageFile", this.configuration.Printing.headerImageFileRight);
                    writer.WriteEndElement(); // end element PrintingHeaderRight

                    writer.WriteStartElement("Email");
                    writer.WriteAttributeString("Host", this.configuration.Email.host);
                    writer.WriteAttributeString("Port", this.configuration.Email.port.ToString());
                    writer.WriteAttributeString("Ssl", (this.configuration.Email.ssl) ? "1" : "0");
                    writer.WriteAttributeString("Username", this.configuration.Email.username);
                    writer.WriteAttributeString("Password", this.configuration.Email.password);
                    writer.WriteAttributeString("From", this.configuration.Email.from);
                    writer.WriteEndElement(); // end element Email

                    writer.WriteStartElement("Archive");
                    writer.WriteAttributeString("ArchivePath", this.configuration.ArchiveData.archiveDataPath);
                    // A UInt64 is written with ToString, but the loader parses it with
                    // Convert.ToInt64, so values above Int64.MaxValue throw on load.
                    writer.WriteAttributeString("ArchiveAgeDays", this.configuration.ArchiveData.archiveDataAgeDays.ToString());
                    writer.WriteEndElement(); // end element Archive

                    writer.WriteStartElement("QuickStart");
                    writer.WriteAttributeString("AlwaysShowQuickStart", (this.configuration.QuickStart.alwaysShow) ? "1" : "0");

                    writer.WriteEndElement(); // end element QuickStart

                    writer.WriteStartElement("PRVPressureOffetPeriod");

                    // PRV period dates are saved like the other dates, as dd/mm/yyyy.
                    CreateFileDateStringFromArray(this.configuration.PrvPressureOffetPeriod.datePeriod.fromDateDay, this.configuration.PrvPressureOffetPeriod.datePeriod.fromDateMonth, this.configuration.PrvPressureOffetPeriod.datePeriod.fromDateYear, out dateString);
                    writer.WriteElementString("PRVPressureOffetFromDate", dateString);

                    CreateFileDateStringFromArray(this.configuration.PrvPressureOffetPeriod.datePeriod.toDateDay, this.configuration.PrvPressureOffetPeriod.datePeriod.toDateMonth, this.configuration.PrvPressureOffetPeriod.datePeriod.toDateYear, out dateString);
                    writer.WriteElementString("PRVPressureOffetToDate", dateString);

                    writer.WriteEndElement(); // end element PRVPressureOffetPeriod

                    writer.WriteEndElement(); // end element Configuration

                    writer.WriteEndDocument();
                    writer.Flush();
                    writer.Close();

                    success = true;
                }
            }
            catch
            {
                // Every exception type ends here, including ones from the date helpers or the path
                // lookup, and gives only a false result.
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Reads fixed character positions from a dd/mm/yyyy string: 0–1 for the day, 3–4 for the
        /// month and 6–9 for the year. The separators and ranges are not checked, so 11/22/3333
        /// gives day 11, month 22, year 3333. A string shorter than ten characters throws
        /// IndexOutOfRangeException, text that is not digits throws FormatException, and null
        /// throws as well; in the loaders each of these ends the read through their catch.
        /// </summary>
        public static void GetDateArrayFromFileString(string dateString, out int day, out int month, out int year)
        {
            String value;
            value = "";
            value += dateString[0].ToString();
            value += dateString[1].ToString();
            day = Convert.ToInt16(value);

            value = "";
            value += dateString[3].ToString();
            value += dateString[4].ToString();
            month = Convert.ToInt16(value);

            value = "";
            value += dateString[6].ToString();
            value += dateString[7].ToString();
            value += dateString[8].ToString();
            value += dateString[9].ToString();

            year = Convert.ToInt16(value);
        }

        /// <summary>
        /// Zero-pads to dd/mm/yyyy. A year below 100 gets 2000 added first, so day 3, month 14,
        /// year 5 becomes 03/14/2005; the day and month are not range-checked. The slashes are
        /// literal text in the composite format, so they do not change with the culture.
        /// </summary>
        public static void CreateFileDateStringFromArray(int day, int month, int year, out string dateString)
        {
            if (year < 100)
            {
                year += 2000;
            }
            dateString = String.Format("{0:00}/{1:00}/{2:0000}", day, month, year);
        }

        /// <summary>
        /// Loads from the current general file name; the singleton's constructor calls this.
        /// </summary>
        public bool LoadGeneralConfiguration()
        {
            return LoadGeneralConfiguration(generalConfigFileName);
        }

        /// <summary>
        /// Order matters here. The export override is cleared, then the general, printing, email
        /// and archive defaults are set, with the archive default last because it is built from the
        /// database 1 path that the general defaults have just filled in. The file then overwrites
        /// whatever it contains, child elements being applied whether or not the root has been
        /// seen. Finally ValidatePaths replaces any database or export path still empty, including
        /// the export paths that the general defaults set to empty.
        /// </summary>
        private bool LoadGeneralConfiguration(String configurationsFileName)
        {
            string val;

            // Cleared before the defaults. SetDefaultGeneralConfiguration clears it again at its
            // end, so an override set earlier never survives a general load.
            this.ClearExportOverride();

            bool configFile = false;

            // set to defaults
            this.SetDefaultGeneralConfiguration();
            this.SetDefaultPrintingConfiguration();
            this.SetDefaultEmailConfiguration();
            this.SetDefaultArchiveConfiguration();


            if (configurationsFileName != null)
            {
                if (configurationsFileName.Length > 0)
                {

                    string filepath;
                    filepath = Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, configurationsFileName);
                    FileInfo checkFile = new FileInfo(filepath);


                    if (checkFile.Exists)
                    {
                        try
                        {
                            // create reader & open file
                            XmlTextReader textReader = new XmlTextReader(filepath);

                            XmlReaderSettings settings = new XmlReaderSettings();
                            // read settings and save in from location on our drive data
                            XmlReader reader = XmlReader.Create(textReader, settings);

                            while (reader.Read())
                            {
                                // Day, month and year are out variables filled by
                                // GetDateArrayFromFileString for whichever date element is
                                // current.
                                int day, month, year;

                                if (reader.IsStartElement())
                                {
                                    string name = reader.Name;

                                    switch (name)
                                    {
                                        case "Configuration":
                                            configFile = true;
                                            break;

                                        // Container elements need no action; their children are
                                        // matched by their own names.
                                        case "Database1":
                                            break;

                                        case "name1":
                                            // ReadElementString returns the text and moves past
                                            // the element. An element with child elements throws
                                            // and ends the read through the catch.
                                            this.configuration.Database1.databaseName = reader.ReadElementString();
                                            break;

                                        case "path1":
                                            this.configuration.Database1.databasePath = reader.ReadElementString();
                                            break;

                                        case "path1history1":
                                            this.configuration.Database1.databasePathHistory1 = reader.ReadElementString();
                                            break;

                                        case "path1history2":
                                            this.configuration.Database1.databasePathHistory2 = reader.ReadElementString();
                                            break;

                                        case "path1history3":
                                            this.configuration.Database1.databasePathHistory3 = reader.ReadElementString();
                                            break;

                                        case "path1history4":
                                            this.configuration.Database1.databasePathHistory4 = reader.ReadElementString();
                                            break;

                                        case "path1history5":
                                            this.configuration.Database1.databasePathHistory5 = reader.ReadElementString();
                                            break;

                                        case "path1history6":
                                            this.configuration.Database1.databasePathHistory6 = reader.ReadElementString();
                                            break;

                                        case "path1history7":
                                            this.configuration.Database1.databasePathHistory7 = reader.ReadElementString();
                                            break;

                                        case "path1history8":
                                            this.configuration.Database1.databasePathHistory8 = reader.ReadElementString();
                                            break;

                                        case "path1history9":
                                            this.configuration.Database1.databasePathHistory9 = reader.ReadElementString();
                                            break;

                                        case "path1history10":
                                            this.configuration.Database1.databasePathHistory10 = reader.ReadElementString();
                                            break;

                                        case "Database2":
                                            break;

                                        case "name2":
                                            this.configuration.Database2.databaseName = reader.ReadElementString();
                                            break;

                                        case "path2":
                                            this.configuration.Database2.databasePath = reader.ReadElementString();
                                            break;

                                        case "path2history1":
                                            this.configuration.Database2.databasePathHistory1 = reader.ReadElementString();
                                            break;

                                        case "path2history2":
                                            this.configuration.Database2.databasePathHistory2 = reader.ReadElementString();
                                            break;

                                        case "path2history3":
                                            this.configuration.Database2.databasePathHistory3 = reader.ReadElementString();
                                            break;

                                        case "path2history4":
                                            this.configuration.Database2.databasePathHistory4 = reader.ReadElementString();
                                            break;

                                        case "path2history5":
                                            this.configuration.Database2.databasePathHistory5 = reader.ReadElementString();
                                            break;

                                        case "path2history6":
                                            this.configuration.Database2.databasePathHistory6 = reader.ReadElementString();
                                            break;

                                        case "path2history7":
                                            this.configuration.Database2.databasePathHistory7 = reader.ReadElementString();
                                            break;

                                        case "path2history8":
                                            this.configuration.Database2.databasePathHistory8 = reader.ReadElementString();
                                            break;

                                        case "path2history9":
                                            this.configuration.Database2.databasePathHistory9 = reader.ReadElementString();
                                            break;

                                        case "path2history10":
                                            this.configuration.Database2.databasePathHistory10 = reader.ReadElementString();
                                            break;

                                        case "ExportLMARS":
                                            // The path comes from an attribute. A missing
                                            // attribute stores null, and ValidatePaths then throws
                                            // at Trim once the load ends, outside this method's
                                            // catch.
                                            this.configuration.Export.LmarsExportPath = reader.GetAttribute("path");
                                            break;

                                        case "ExportCSV":
                                            this.configuration.Export.CsvExportPath = reader.GetAttribute("path");
                                            break;

                                        case "ExportWESNET":
                                            this.configuration.Export.WesnetExportPath = reader.GetAttribute("path");
                                            break;

                                        case "ExportSelectionMode":
                                            val = reader.ReadElementString();
                                            // Convert.ToInt16 then a cast, so values outside the
                                            // enum stay as unnamed numbers and text above 32767
                                            // throws.
                                            this.configuration.Export.DataPeriod.DataSelectionMode = (DataSelectionMethod)Convert.ToInt16(val); break;

                                        case "ExportDayCount":
                                            val = reader.ReadElementString();
                                            this.configuration.Export.DataPeriod.DataSelectionDayCount = Convert.ToInt32(val); break;

                                        case "ExportFromDate":
                                            GetDateArrayFromFileString(reader.ReadElementContentAsString(), out day, out month, out year);
                                            this.configuration.Export.DataPeriod.FromDateDay = day;
                                            this.configuration.Export.DataPeriod.FromDateMonth = month;
                                            this.configuration.Export.DataPeriod.FromDateYear = year;
                                            break;

                                        case "ExportStartDate":
                                            GetDateArrayFromFileString(reader.ReadElementContentAsString(), out day, out month, out year);
                                            this.configuration.Export.DataPeriod.StartDateDay = day;
                                            this.configuration.Export.DataPeriod.StartDateMonth = month;
                                            this.configuration.Export.DataPeriod.StartDateYear = year;
                                            break;

                                        case "ExportEndDate":
                                            GetDateArrayFromFileString(reader.ReadElementContentAsString(), out day, out month, out year);
                                            this.configuration.Export.DataPeriod.EndDateDay = day;
                                            this.configuration.Export.DataPeriod.EndDateMonth = month;
                                            this.configuration.Export.DataPeriod.EndDateYear = year;
                                            break;

                                        case "AlwaysDirectLogger":
                                            val = reader.ReadElementString();
                                            // Any nonzero integer is true; text that is not a
                                            // number throws.
                                            this.configuration.Communications.AlwaysDirect = Convert.ToInt32(val) == 0 ? false : true;
                                            break;

                                        case "GraphFileSelectMode":
                                            val = reader.ReadElementString();
                                            this.configuration.FileSelection.GraphFileOpenMode = (FileOpenMode)Convert.ToInt32(val);
                                            break;

                                        case "DataSelectionMode":
                                            val = reader.ReadElementString();
                                            this.configuration.FileSelection.DataPeriod.DataSelectionMode = (DataSelectionMethod)Convert.ToInt16(val); break;

                                        case "DataSelectionDayCount":
                                            val = reader.ReadElementString();
                                            this.configuration.FileSelection.DataPeriod.DataSelectionDayCount = Convert.ToInt32(val); break;

                                        case "DataSelectionFromDate":
                                            GetDateArrayFromFileString(reader.ReadElementContentAsString(), out day, out month, out year);
                                            this.configuration.FileSelection.DataPeriod.FromDateDay = day;
                                            this.configuration.FileSelection.DataPeriod.FromDateMonth = month;
                                            this.configuration.FileSelection.DataPeriod.FromDateYear = year;
                                            break;

                                        case "DataSelectionStartDate":
                                            GetDateArrayFromFileString(reader.ReadElementContentAsString(), out day, out month, out year);
                                            this.configuration.FileSelection.DataPeriod.StartDateDay = day;
                                            this.configuration.FileSelection.DataPeriod.StartDateMonth = month;
                                            this.configuration.FileSelection.DataPeriod.StartDateYear = year;
                                            break;

                                        case "DataSelectionEndDate":
                                            GetDateArrayFromFileString(reader.ReadElementContentAsString(), out day, out month, out year);
                                            this.configuration.FileSelection.DataPeriod.EndDateDay = day;
                                            this.configuration.FileSelection.DataPeriod.EndDateMonth = month;
                                            this.configuration.FileSelection.DataPeriod.EndDateYear = year;
                                            break;

                                        case "DownloadedDataDisplayMode":
                                            val = reader.ReadElementString();
                                            this.configuration.FileSelection.DownloadedDataDisplayMode = (DownloadedDataDisplayMethod)Convert.ToInt16(val); break;

                                        case "ApplyGPSTimeCorrection":
                                            val = reader.ReadElementString();
                                            int approvalval = Convert.ToInt32(val);
                                            this.configuration.FileSelection.ApplyTransientGPSTimeCorrection = approvalval == 0 ? false : true; break;

                                        case "LoggerTimeMode":
                                            val = reader.ReadElementString();
                                            this.configuration.LoggerConfiguration.loggerTimeMode = Convert.ToInt32(val); break;

                                        case "ConfigurationMode":
                                            val = reader.ReadElementString();
                                            this.configuration.LoggerConfiguration.loggerConfigurationMethod = Convert.ToInt32(val); break;

                                        case "DisplayTimeCorrectionPrompt":
                                            val = reader.ReadElementString();
                                            // The text is compared with 0 as a string here, so 00
                                            // or an empty element reads as true, unlike the
                                            // integer tests used for the other flags.
                                            this.configuration.LoggerConfiguration.displayTimeErrorOnDownload = (val == "0" ? false : true); break;

                                        case "PrintingHeaderLeft":
                                            val = reader.GetAttribute("Enabled");
                                            this.configuration.Printing.headerImageFileLeftEnable = (val == "0" ? false : true);
                                            // Convert.ToInt64 returns 0 for a missing attribute,
                                            // and the cast to int keeps only the low 32 bits of
                                            // larger values.
                                            this.configuration.Printing.headerImageFileLeftScalingPercentage = (int)Convert.ToInt64(reader.GetAttribute("ScalingPercentage"));
                                            this.configuration.Printing.headerImageFileLeft = reader.GetAttribute("ImageFile"); break;

                                        case "PrintingHeaderCenter":
                                            val = reader.GetAttribute("Enabled");
                                            this.configuration.Printing.headerImageFileCenterEnable = (val == "0" ? false : true);
                                            this.configuration.Printing.headerImageFileCenterScalingPercentage = (int)Convert.ToInt64(reader.GetAttribute("ScalingPercentage"));
                                            this.configuration.Printing.headerImageFileCenter = reader.GetAttribute("ImageFile"); break;


                                        case "PrintingHeaderRight":
                                            val = reader.GetAttribute("Enabled");
                                            this.configuration.Printing.headerImageFileRightEnable = (val == "0" ? false : true);
                                            this.configuration.Printing.headerImageFileRightScalingPercentage = (int)Convert.ToInt64(reader.GetAttribute("ScalingPercentage"));
                                            this.configuration.Printing.headerImageFileRight = reader.GetAttribute("ImageFile"); break;


                                        case "Email":
                                            this.configuration.Email.host = reader.GetAttribute("Host");
                                            this.configuration.Email.port = (int)Convert.ToInt64(reader.GetAttribute("Port"));
                                            val = reader.GetAttribute("Ssl");

                                            this.configuration.Email.ssl = (val == "0" ? false : true);
                                            this.configuration.Email.username = reader.GetAttribute("Username");
                                            this.configuration.Email.password = reader.GetAttribute("Password");
                                            this.configuration.Email.from = reader.GetAttribute("From");
                                            break;

                                        case "Archive":
                                            this.configuration.ArchiveData.archiveDataPath = reader.GetAttribute("ArchivePath");
                                            // A missing ArchiveAgeDays gives 0 days through
                                            // Convert.ToInt64 of null.
                                            this.configuration.ArchiveData.archiveDataAgeDays = (UInt64)Convert.ToInt64(reader.GetAttribute("ArchiveAgeDays"));
                                            break;

                                        case "QuickStart":
                                            val = reader.GetAttribute("AlwaysShowQuickStart");

                                            this.configuration.QuickStart.alwaysShow = (val == "0" ? false : true);
                                            break;

                                        case "PRVPressureOffetFromDate":
                                            // Uses ReadElementString, while the other date
                                            // elements use ReadElementContentAsString; for plain
                                            // text content both return the same string.
                                            GetDateArrayFromFileString(reader.ReadElementString(), out day, out month, out year);
                                            this.configuration.PrvPressureOffetPeriod.datePeriod.fromDateDay = day;
                                            this.configuration.PrvPressureOffetPeriod.datePeriod.fromDateMonth = month;
                                            this.configuration.PrvPressureOffetPeriod.datePeriod.fromDateYear = year;
                                            break;

                                        case "PRVPressureOffetToDate":
                                            GetDateArrayFromFileString(reader.ReadElementString(), out day, out month, out year);
                                            this.configuration.PrvPressureOffetPeriod.datePeriod.toDateDay = day;
                                            this.configuration.PrvPressureOffetPeriod.datePeriod.toDateMonth = month;
                                            this.configuration.PrvPressureOffetPeriod.datePeriod.toDateYear = year;
                                            break;

                                    }
                                }

                            }

                            // close the xml reader
                            reader.Close();

                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(e.Message, "Error: " + configurationsFileName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                    }
                }
            }

            // validate some paths
            this.ValidatePaths();

            // True when the Configuration root was seen. Values from elements read before any
            // error stay applied.
            return configFile;
        }

        /// <summary>
        /// Position 0 is the newest entry (databasePathHistory1) and 9 the oldest; any other
        /// position returns an empty string.
        /// </summary>
        public string GetDatabasePath1History(int position)
        {
            string historyPath = "";

            switch (position)
            {
                case 0: historyPath = this.configuration.Database1.databasePathHistory1; break;
                case 1: historyPath = this.configuration.Database1.databasePathHistory2; break;
                case 2: historyPath = this.configuration.Database1.databasePathHistory3; break;
                case 3: historyPath = this.configuration.Database1.databasePathHistory4; break;
                case 4: historyPath = this.configuration.Database1.databasePathHistory5; break;
                case 5: historyPath = this.configuration.Database1.databasePathHistory6; break;
                case 6: historyPath = this.configuration.Database1.databasePathHistory7; break;
                case 7: historyPath = this.configuration.Database1.databasePathHistory8; break;
                case 8: historyPath = this.configuration.Database1.databasePathHistory9; break;
                case 9: historyPath = this.configuration.Database1.databasePathHistory10; break;
            };
            return historyPath;
        }
        /// <summary>
        /// Positions outside 0–9 are ignored.
        /// </summary>
        public void SetDatabasePath1History(int position, String path)
        {
            switch (position)
            {
                case 0: this.configuration.Database1.databasePathHistory1 = path; break;
                case 1: this.configuration.Database1.databasePathHistory2 = path; break;
                case 2: this.configuration.Database1.databasePathHistory3 = path; break;
                case 3: this.configuration.Database1.databasePathHistory4 = path; break;
                case 4: this.configuration.Database1.databasePathHistory5 = path; break;
                case 5: this.configuration.Database1.databasePathHistory6 = path; break;
                case 6: this.configuration.Database1.databasePathHistory7 = path; break;
                case 7: this.configuration.Database1.databasePathHistory8 = path; break;
                case 8: this.configuration.Database1.databasePathHistory9 = path; break;
                case 9: this.configuration.Database1.databasePathHistory10 = path; break;
            };

        }
        /// <summary>
        /// Same mapping as GetDatabasePath1History, applied to the second database slot: 0 is the
        /// newest, 9 the oldest, anything else gives an empty string.
        /// </summary>
        public string GetDatabasePath2History(int position)
        {
            string historyPath = "";

            switch (position)
            {
                case 0: historyPath = this.configuration.Database2.databasePathHistory1; break;
                case 1: historyPath = this.configuration.Database2.databasePathHistory2; break;
                case 2: historyPath = this.configuration.Database2.databasePathHistory3; break;
                case 3: historyPath = this.configuration.Database2.databasePathHistory4; break;
                case 4: historyPath = this.configuration.Database2.databasePathHistory5; break;
                case 5: historyPath = this.configuration.Database2.databasePathHistory6; break;
                case 6: historyPath = this.configuration.Database2.databasePathHistory7; break;
                case 7: historyPath = this.configuration.Database2.databasePathHistory8; break;
                case 8: historyPath = this.configuration.Database2.databasePathHistory9; break;
                case 9: historyPath = this.configuration.Database2.databasePathHistory10; break;
            };
            return historyPath;
        }
        /// <summary>
        /// Positions outside 0–9 are ignored, as for the first slot.
        /// </summary>
        public void SetDatabasePath2History(int position, String path)
        {
            switch (position)
            {
                case 0: this.configuration.Database2.databasePathHistory1 = path; break;
                case 1: this.configuration.Database2.databasePathHistory2 = path; break;
                case 2: this.configuration.Database2.databasePathHistory3 = path; break;
                case 3: this.configuration.Database2.databasePathHistory4 = path; break;
                case 4: this.configuration.Database2.databasePathHistory5 = path; break;
                case 5: this.configuration.Database2.databasePathHistory6 = path; break;
                case 6: this.configuration.Database2.databasePathHistory7 = path; break;
                case 7: this.configuration.Database2.databasePathHistory8 = path; break;
                case 8: this.configuration.Database2.databasePathHistory9 = path; break;
                case 9: this.configuration.Database2.databasePathHistory10 = path; break;
            };

        }


        /// <summary>
        /// Saves under the current graph file name.
        /// </summary>
        public bool SaveGraphConfiguration()
        {
            return SaveGraphConfiguration(graphConfigFileName);
        }
        /// <summary>
        /// Writes the graph settings. Line types and colours are written as twenty and ten repeated
        /// elements in index order, and the loader assigns them back by counting, so their order in
        /// the file carries the index. exceedanceLevels must be allocated by
        /// SetDefaultGraphConfiguration or a graph load; otherwise the exception is caught and
        /// false is returned.
        /// </summary>
        private bool SaveGraphConfiguration(String configurationsFileName)
        {
            bool success = false;

            // wrie settings file
            XmlWriterSettings xmlsettings = new XmlWriterSettings();
            xmlsettings.Indent = true;
            xmlsettings.IndentChars = "    ";


            try
            {
                using (XmlWriter writer = XmlWriter.Create(Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, configurationsFileName), xmlsettings))
                {
                    writer.WriteStartDocument();

                    writer.WriteStartElement("GraphConfiguration");

                    writer.WriteStartElement("Appearance");

                    string val;
                    // Written as 3D or 2D; the loader sets display3D only for the exact text 3D.
                    if (this.configuration.Graph.display3D)
                    {
                        val = "3D";
                    }
                    else
                    {
                        val = "2D";
                    }
                    writer.WriteElementString("Display", val);

                    writer.WriteElementString("FillTransparancy", System.Convert.ToString(this.configuration.Graph.fillTransparancyPercentage));

                    if (this.configuration.Graph.gridEnabled == true)
                    {
                        val = "1";
                    }
                    else
                    {
                        val = "0";
                    }
                    writer.WriteElementString("GridEnabled", val);
                    writer.WriteElementString("GridColor", this.configuration.Graph.gridColor.Name);
                    writer.WriteEndElement(); // end element appearance

                    writer.WriteStartElement("Zoom");
                    // The element name DefaultZooom is matched exactly by the loader, so changing
                    // the spelling on only one side breaks the round trip.
                    writer.WriteElementString("DefaultZooom", this.configuration.Graph.defaultZoomMode.ToString());
                    writer.WriteEndElement(); // end element Zoom

                    writer.WriteStartElement("DefaultLineTypes");

                    int unitCode;
                    for (unitCode = 0; unitCode < 20; unitCode++)
                    {
                        // GetBaseUnitLineType maps indexes 0–19 to the twenty fields, giving one
                        // element per field in order.
                        writer.WriteElementString("UnitLineType", System.Convert.ToString(GetBaseUnitLineType(unitCode)));
                    }

                    writer.WriteEndElement(); // end element DefaultLineTypes

                    writer.WriteStartElement("LineColours");
                    int graphI;
                    for (graphI = 0; graphI < 10; graphI++)
                    {
                        // GetGraphColor maps 0–9 to the ten colour fields; each is written as its
                        // Color.Name.
                        writer.WriteElementString("Colour", GetGraphColor(graphI).Name);
                    }
                    writer.WriteEndElement(); // end element LineColours

                    writer.WriteStartElement("GraphScaling");

                    if (this.configuration.Graph.displayYAxisZero == true)
                    {
                        val = "1";
                    }
                    else
                    {
                        val = "0";
                    }
                    writer.WriteElementString("DisplayYAxisZero", val);
                    writer.WriteEndElement(); // end element GraphScaling

                    writer.WriteStartElement("GraphTime");
                    if (this.configuration.Graph.displayDaylighSaving == true)
                    {
                        val = "1";
                    }
                    else
                    {
                        val = "0";
                    }
                    writer.WriteElementString("DisplayDaylightSaving", val);
                    writer.WriteEndElement(); // end element GraphTime

                    writer.WriteStartElement("ExceedanceLinesLowLow");

                    // Each of the four exceedance line styles is a colour name and an integer
                    // width, written as attributes.
                    writer.WriteAttributeString("Color", this.configuration.Graph.exceedanceLevelsColorLowLow.Name);
                    writer.WriteAttributeString("Width", this.configuration.Graph.exceedanceLevelsLineWidthLowLow.ToString());

                    writer.WriteEndElement(); // end element exceedance levels

                    writer.WriteStartElement("ExceedanceLinesLow");
                    writer.WriteAttributeString("Color", this.configuration.Graph.exceedanceLevelsColorLow.Name);
                    writer.WriteAttributeString("Width", this.configuration.Graph.exceedanceLevelsLineWidthLow.ToString());
                    writer.WriteEndElement(); // end element exceedance levels

                    writer.WriteStartElement("ExceedanceLinesHigh");
                    writer.WriteAttributeString("Color", this.configuration.Graph.exceedanceLevelsColorHigh.Name);
                    writer.WriteAttributeString("Width", this.configuration.Graph.exceedanceLevelsLineWidthHigh.ToString());
                    writer.WriteEndElement(); // end element exceedance levels

                    writer.WriteStartElement("ExceedanceLinesHighHigh");
                    writer.WriteAttributeString("Color", this.configuration.Graph.exceedanceLevelsColorHighHigh.Name);
                    writer.WriteAttributeString("Width", this.configuration.Graph.exceedanceLevelsLineWidthHighHigh.ToString());
                    writer.WriteEndElement(); // end element exceedance levels

                    writer.WriteStartElement("UnitExceedanceLevels");
                    int exceedanceTypeI;

                    for (exceedanceTypeI = 0; exceedanceTypeI < this.configuration.Graph.exceedanceLevels.Length; exceedanceTypeI++)
                    {
                        int exceedanceType = exceedanceTypeI;

                        writer.WriteStartElement("Exceedance");
                        writer.WriteAttributeString("UnitType", exceedanceType.ToString());

                        // Each value and its enable flag sit side by side. Flags are written as 1
                        // or 0, and the loader treats any nonzero number as enabled.
                        writer.WriteAttributeString("LevelLowLow", this.configuration.Graph.exceedanceLevels[exceedanceType].lowLow.ToString());
                        writer.WriteAttributeString("LevelLowLowEnabled", this.configuration.Graph.exceedanceLevels[exceedanceType].lowLowEnabled ? "1" : "0");

                        writer.WriteAttributeString("LevelLow", this.configuration.Graph.exceedanceLevels[exceedanceType].low.ToString());
                        writer.WriteAttributeString("LevelLowEnabled", this.configuration.Graph.exceedanceLevels[exceedanceType].lowEnabled ? "1" : "0");

                        writer.WriteAttributeString("LevelHigh", this.configuration.Graph.exceedanceLevels[exceedanceType].high.ToString());
                        writer.WriteAttributeString("LevelHighEnabled", this.configuration.Graph.exceedanceLevels[exceedanceType].highEnabled ? "1" : "0");

                        writer.WriteAttributeString("LevelHighHigh", this.configuration.Graph.exceedanceLevels[exceedanceType].highHigh.ToString());
                        writer.WriteAttributeString("LevelHighHighEnabled", this.configuration.Graph.exceedanceLevels[exceedanceType].highHighEnabled ? "1" : "0");

                        writer.WriteEndElement(); // end element exceedance levels
                    }
                    writer.WriteEndElement(); // end element exceedance levels

                    writer.WriteEndElement(); // end element GraphConfiguration
                    writer.WriteEndDocument();
                    writer.Flush();
                    writer.Close();

                    success = true;
                }
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Loads from the current graph file name.
        /// </summary>
        public bool LoadGraphConfiguration()
        {
            return LoadGraphConfiguration(graphConfigFileName);
        }

        /// <summary>
        /// Restores the graph defaults, which reallocates exceedanceLevels with two entries, then
        /// reads the file. Elements before the GraphConfiguration root are skipped. Unlike the
        /// general and report loaders, it does not call ValidatePaths.
        /// </summary>
        public bool LoadGraphConfiguration(String configurationsFileName)
        {
            bool configFile = false;

            // set to defaults
            SetDefaultGraphConfiguration();

            if (configurationsFileName != null)
            {
                if (configurationsFileName.Length > 0)
                {

                    string filepath;
                    filepath = Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, configurationsFileName);
                    FileInfo checkFile = new FileInfo(filepath);


                    if (checkFile.Exists)
                    {
                        try
                        {
                            // create reader & open file
                            XmlTextReader textReader = new XmlTextReader(filepath);

                            XmlReaderSettings settings = new XmlReaderSettings();
                            // read settings and save in from location on our drive data
                            XmlReader reader = XmlReader.Create(textReader, settings);

                            // Running counts of UnitLineType and Colour elements. Each such
                            // element fills the next index, starting from 0 for each load.
                            int unitTypecnt = 0;
                            int colourCnt = 0;

                            while (reader.Read())
                            {
                                if (reader.IsStartElement())
                                {
                                    int exceedancetype;
                                    string name = reader.Name;
                                    // Skips everything until the root is found; after that every
                                    // known name is applied wherever it appears.
                                    if (!configFile && name != "GraphConfiguration")
                                    {
                                        continue;
                                    }
                                    switch (name)
                                    {
                                        case "GraphConfiguration":
                                            configFile = true;
                                            break;

                                        case "Appearance":
                                            break;

                                        case "Display":
                                            {
                                                string display = reader.ReadElementContentAsString();
                                                this.configuration.Graph.display3D = false;
                                                // Any text other than exactly 3D, including 2D,
                                                // leaves display3D false.
                                                if (display == "3D")
                                                {
                                                    this.configuration.Graph.display3D = true;
                                                }
                                                break;
                                            }

                                        case "DefaultZooom":
                                            {
                                                string zoom = reader.ReadElementContentAsString();
                                                this.configuration.Graph.defaultZoomMode = System.Convert.ToInt32(zoom);
                                                break;
                                            }

                                        case "FillTransparancy":
                                            {
                                                string transparancy = reader.ReadElementContentAsString();
                                                this.configuration.Graph.fillTransparancyPercentage = System.Convert.ToInt32(transparancy);
                                                break;
                                            }

                                        case "GridEnabled":
                                            {
                                                string gridEnabled = reader.ReadElementContentAsString();
                                                // Only the value 1 enables the grid; 2 or any other
                                                // number reads as false, unlike the exceedance
                                                // enable flags further down.
                                                this.configuration.Graph.gridEnabled = System.Convert.ToInt32(gridEnabled) == 1 ? true : false;
                                                break;
                                            }

                                        case "GridColor":
                                            {
                                                string gridColour = reader.ReadElementContentAsString();
                                                // A name that matches no known colour gives Black.
                                                this.configuration.Graph.gridColor = this.GetKnownColorFromName(gridColour);
                                                break;
                                            }

                                        case "UnitLineType":
                                            {
                                                string lineType = reader.ReadElementContentAsString();
                                                // The twenty-first and later UnitLineType elements
                                                // are dropped, because SetBaseUnitLineType handles
                                                // only codes 0–19.
                                                this.SetBaseUnitLineType(unitTypecnt, System.Convert.ToInt32(lineType));
                                                unitTypecnt++;
                                                break;
                                            }

                                        case "Colour":
                                            {
                                                string lineColour = reader.ReadElementContentAsString();
                                                // Past the tenth Colour element, SetGraphColor
                                                // ignores the value.
                                                this.SetGraphColor(colourCnt, this.GetKnownColorFromName(lineColour));
                                                colourCnt++;
                                                break;
                                            }

                                        case "DisplayYAxisZero":
                                            {
                                                string displayYAxisZero = reader.ReadElementContentAsString();
                                                this.configuration.Graph.displayYAxisZero = System.Convert.ToInt32(displayYAxisZero) == 1;
                                                break;
                                            }

                                        case "DisplayDaylightSaving":
                                            {
                                                string displayDaylighSaving = reader.ReadElementContentAsString();
                                                this.configuration.Graph.displayDaylighSaving = System.Convert.ToInt32(displayDaylighSaving) == 1;
                                                break;
                                            }

                                        case "ExceedanceLinesLowLow":
                                            {
                                                // GetAttribute may return null.
                                                // GetKnownColorFromName then finds no match and
                                                // returns Black, and the width becomes 0 through
                                                // Convert.ToInt32.
                                                this.configuration.Graph.exceedanceLevelsColorLowLow = this.GetKnownColorFromName(reader.GetAttribute("Color"));
                                                this.configuration.Graph.exceedanceLevelsLineWidthLowLow = System.Convert.ToInt32(reader.GetAttribute("Width"));
                                                break;
                                            }

                                        case "ExceedanceLinesLow":
                                            {
                                                this.configuration.Graph.exceedanceLevelsColorLow = this.GetKnownColorFromName(reader.GetAttribute("Color"));
                                                this.configuration.Graph.exceedanceLevelsLineWidthLow = System.Convert.ToInt32(reader.GetAttribute("Width"));
                                                break;
                                            }

                                        case "ExceedanceLinesHigh":
                                            {
                                                this.configuration.Graph.exceedanceLevelsColorHigh = this.GetKnownColorFromName(reader.GetAttribute("Color"));
                                                this.configuration.Graph.exceedanceLevelsLineWidthHigh = System.Convert.ToInt32(reader.GetAttribute("Width"));
                                                break;
                                            }

                                        case "ExceedanceLinesHighHigh":
                                            {
                                                this.configuration.Graph.exceedanceLevelsColorHighHigh = this.GetKnownColorFromName(reader.GetAttribute("Color"));
                                                this.configuration.Graph.exceedanceLevelsLineWidthHighHigh = System.Convert.ToInt32(reader.GetAttribute("Width"));
                                                break;
                                            }

                                        case "Exceedance":
                                            {
                                                // UnitType indexes the two-entry array directly. A
                                                // missing UnitType gives index 0; a value of 2 or
                                                // more throws, and the catch ends the read.
                                                exceedancetype = System.Convert.ToInt32(reader.GetAttribute("UnitType"));

                                                this.configuration.Graph.exceedanceLevels[exceedancetype].lowLow = (float)System.Convert.ToDouble(reader.GetAttribute("LevelLowLow"));
                                                // Any nonzero value means enabled; a missing
                                                // attribute converts to 0 and so to disabled.
                                                this.configuration.Graph.exceedanceLevels[exceedancetype].lowLowEnabled = System.Convert.ToInt32(reader.GetAttribute("LevelLowLowEnabled")) == 0 ? false : true;

                                                this.configuration.Graph.exceedanceLevels[exceedancetype].low = (float)System.Convert.ToDouble(reader.GetAttribute("LevelLow"));
                                                this.configuration.Graph.exceedanceLevels[exceedancetype].lowEnabled = System.Convert.ToInt32(reader.GetAttribute("LevelLowEnabled")) == 0 ? false : true;

                                                this.configuration.Graph.exceedanceLevels[exceedancetype].high = (float)System.Convert.ToDouble(reader.GetAttribute("LevelHigh"));
                                                this.configuration.Graph.exceedanceLevels[exceedancetype].highEnabled = System.Convert.ToInt32(reader.GetAttribute("LevelHighEnabled")) == 0 ? false : true;

                                                this.configuration.Graph.exceedanceLevels[exceedancetype].highHigh = (float)System.Convert.ToDouble(reader.GetAttribute("LevelHighHigh"));
                                                this.configuration.Graph.exceedanceLevels[exceedancetype].highHighEnabled = System.Convert.ToInt32(reader.GetAttribute("LevelHighHighEnabled")) == 0 ? false : true;
                                                break;
                                            }
                                    }
                                }
                            }
                            reader.Close();

                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(e.Message, "Error: " + configurationsFileName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
            return configFile;
        }

        /// <summary>
        /// Scans every KnownColor value and keeps the last one whose Color.Name equals the given
        /// name exactly, case included. With no match, including a null name, it returns Black.
        /// Each call builds every known colour, so its cost depends on the size of KnownColor, not
        /// on the name.
        /// </summary>
        Color GetKnownColorFromName(string name)
        {
            Color known = Color.Black;

            Array colors = System.Enum.GetValues(typeof(KnownColor));

            for (int i = 0; i < colors.Length; i++)
            {
                Color color = Color.FromKnownColor((KnownColor)colors.GetValue(i));
                if (color.Name == name)
                {
                    known = color;
                }

            }

            return known;

        }

        /// <summary>
        /// Saves under the fixed data-collector file name.
        /// </summary>
        public bool SaveDataCollectorConfiguration()
        {
            return SaveDataCollectorConfiguration(dataCollectorConfigFileName);

        }
        /// <summary>
        /// Writes the FTP and HTTP settings as attributes and one PortItemN element per com-port
        /// entry, N being the array index; only enabled, port name and mode are written for each
        /// port. The com-port array must exist, which LoadDataCollectorConfiguration ensures.
        /// Progress and failure go to LogString, which writes only while logging is enabled.
        /// </summary>
        private bool SaveDataCollectorConfiguration(String configurationsFileName)
        {
            // Logged on entry and again when done, whatever the outcome.
            LogString("SaveDataCollectorConfiguration");

            bool success = false;

            // wrie settings file
            XmlWriterSettings xmlsettings = new XmlWriterSettings();

            xmlsettings.Indent = true;
            xmlsettings.IndentChars = "    ";


            try
            {
                using (XmlWriter writer = XmlWriter.Create(Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, configurationsFileName), xmlsettings))
                {

                    writer.WriteStartDocument();

                    writer.WriteStartElement("RenlaDexConfiguration");
                    writer.WriteStartElement("FTP");
                    writer.WriteAttributeString("Enabled", (this.configuration.DataCollector.ftpConfiguration.enabled) ? "1" : "0");
                    writer.WriteAttributeString("Address", this.configuration.DataCollector.ftpConfiguration.ftpAddress);
                    writer.WriteAttributeString("Folder", this.configuration.DataCollector.ftpConfiguration.ftpFolder);
                    writer.WriteAttributeString("UserName", this.configuration.DataCollector.ftpConfiguration.ftpUsername);
                    writer.WriteAttributeString("Password", this.configuration.DataCollector.ftpConfiguration.ftpPassword);
                    writer.WriteAttributeString("PortNumber", this.configuration.DataCollector.ftpConfiguration.portNumber.ToString());
                    writer.WriteAttributeString("Passive", (this.configuration.DataCollector.ftpConfiguration.ftpPassive) ? "1" : "0");
                    writer.WriteAttributeString("FrequencySeconds", this.configuration.DataCollector.ftpConfiguration.callFrequencySeconds.ToString());
                    writer.WriteAttributeString("FrequencySecondsOffset", this.configuration.DataCollector.ftpConfiguration.callFrequencySecondsOffset.ToString());
                    writer.WriteAttributeString("DeleteFiles", this.configuration.DataCollector.ftpConfiguration.ftpDeleteFilesOnDay.ToString());
                    writer.WriteAttributeString("CreateLogFiles", (this.configuration.DataCollector.ftpConfiguration.createLogFile) ? "1" : "0");
                    writer.WriteAttributeString("FromLocalFolder", (this.configuration.DataCollector.ftpConfiguration.fromLocalFolder) ? "1" : "0");
                    writer.WriteAttributeString("LocalFolder", this.configuration.DataCollector.ftpConfiguration.localFolder);
                    writer.WriteAttributeString("IgnoreChecksum", (this.configuration.DataCollector.ftpConfiguration.ignoreChecksum) ? "1" : "0");
                    writer.WriteEndElement(); // end element FTP

                    writer.WriteStartElement("HTTP");
                    writer.WriteAttributeString("Enabled", (this.configuration.DataCollector.httpConfiguration.enabled) ? "1" : "0");
                    writer.WriteAttributeString("Address", this.configuration.DataCollector.httpConfiguration.httpAddress);
                    writer.WriteAttributeString("UserName", this.configuration.DataCollector.httpConfiguration.httpUsername);
                    writer.WriteAttributeString("Password", this.configuration.DataCollector.httpConfiguration.httpPassword);
                    writer.WriteAttributeString("PortNumber", this.configuration.DataCollector.httpConfiguration.portNumber.ToString());
                    writer.WriteAttributeString("FrequencySeconds", this.configuration.DataCollector.httpConfiguration.callFrequencySeconds.ToString());
                    writer.WriteAttributeString("FrequencySecondsOffset", this.configuration.DataCollector.httpConfiguration.callFrequencySecondsOffset.ToString());
                    writer.WriteEndElement(); // end element HTTP


                    int j;
                    for (j = 0; j < this.configuration.DataCollector.comPortConfiguration.Length; j++)
                    {
                        // Elements are named PortItem0, PortItem1 and so on. The loader recognises
                        // only PortItem0 to PortItem31, matching the default array length of 32.
                        string s = "PortItem" + j.ToString();

                        writer.WriteStartElement(s);
                        writer.WriteAttributeString("Enabled", (this.configuration.DataCollector.comPortConfiguration[j].enabled) ? "1" : "0");
                        writer.WriteAttributeString("Port", this.configuration.DataCollector.comPortConfiguration[j].portName);
                        // portType is saved as its integer, so an alias writes the same number as
                        // its base name: 0, 1 or 2.
                        writer.WriteAttributeString("Mode", ((int)this.configuration.DataCollector.comPortConfiguration[j].portMode).ToString());
                        writer.WriteEndElement(); // end element PortItem
                    }

                    writer.WriteEndElement(); // end element RenlaDexConfiguration
                    writer.WriteEndDocument();
                    writer.Flush();
                    writer.Close();

                    success = true;
                }
            }
            catch (Exception)
            {
                success = false;
                LogString("SaveDataCollectorConfiguration Error");
            }

            LogString("Done SaveDataCollectorConfiguration");

            return success;
        }

        /// <summary>
        /// Length given to the com-port array at the start of every data-collector load; a change
        /// takes effect at the next load. Values above 32 allocate extra entries that the loader
        /// cannot fill from the file, because its case labels stop at PortItem31.
        /// </summary>
        public int dataCollectorComPortCount = 32;

        public bool LoadDataCollectorConfiguration()
        {
            return LoadDataCollectorConfiguration(dataCollectorConfigFileName);
        }

        /// <summary>
        /// Reallocates the com-port array and sets every FTP, HTTP and port field to a fixed
        /// default before reading, so a missing file still gives a complete configuration. Port
        /// names default to COM1 upward by index. Elements are applied whether or not the root has
        /// been seen, and the result reports only that the root appeared.
        /// </summary>
        public bool LoadDataCollectorConfiguration(String configurationsFileName)
        {
            // The new array replaces any earlier one, so references to the old array held
            // elsewhere no longer follow the configuration.
            this.configuration.DataCollector.comPortConfiguration = new dataCollectorComPortConfigurationStruct[this.dataCollectorComPortCount];
            this.configuration.DataCollector.ftpConfiguration.enabled = true;
            this.configuration.DataCollector.ftpConfiguration.ftpAddress = "ftp://site.com";
            this.configuration.DataCollector.ftpConfiguration.ftpFolder = "/folder";
            this.configuration.DataCollector.ftpConfiguration.ftpUsername = "username";
            this.configuration.DataCollector.ftpConfiguration.ftpPassword = "password";
            this.configuration.DataCollector.ftpConfiguration.portNumber = 21;
            this.configuration.DataCollector.ftpConfiguration.ftpPassive = false;
            this.configuration.DataCollector.ftpConfiguration.callFrequencySeconds = 60;
            this.configuration.DataCollector.ftpConfiguration.callFrequencySecondsOffset = 0;
            this.configuration.DataCollector.ftpConfiguration.ftpDeleteFilesOnDay = 1;
            this.configuration.DataCollector.ftpConfiguration.createLogFile = false;
            this.configuration.DataCollector.ftpConfiguration.fromLocalFolder = false;
            this.configuration.DataCollector.ftpConfiguration.localFolder = "c:\\sybevan\\gprsfiles";
            this.configuration.DataCollector.ftpConfiguration.ignoreChecksum = false;

            this.configuration.DataCollector.httpConfiguration.enabled = false;
            this.configuration.DataCollector.httpConfiguration.httpAddress = "http://localhost/";
            this.configuration.DataCollector.httpConfiguration.httpUsername = "username";
            this.configuration.DataCollector.httpConfiguration.httpPassword = "password";
            this.configuration.DataCollector.httpConfiguration.portNumber = 12345;
            this.configuration.DataCollector.httpConfiguration.callFrequencySeconds = 60;
            this.configuration.DataCollector.httpConfiguration.callFrequencySecondsOffset = 0;
            int i;
            for (i = 0; i < this.configuration.DataCollector.comPortConfiguration.Length; i++)
            {
                // Index 0 becomes COM1 and index 31 becomes COM32.
                string portName = "COM" + (i + 1).ToString();
                this.configuration.DataCollector.comPortConfiguration[i].enabled = false;
                this.configuration.DataCollector.comPortConfiguration[i].portMode = portType.directComPort;
                this.configuration.DataCollector.comPortConfiguration[i].portName = portName;
                this.configuration.DataCollector.comPortConfiguration[i].modemBaudRate = 9600;
                this.configuration.DataCollector.comPortConfiguration[i].modemDefaultControlString = "";
                this.configuration.DataCollector.comPortConfiguration[i].modemControlString = "";
            }


            bool configFile = false;

            if (configurationsFileName != null)
            {
                if (configurationsFileName.Length > 0)
                {
                    string filepath = Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, configurationsFileName);
                    FileInfo checkFile = new FileInfo(filepath);


                    if (checkFile.Exists)
                    {
                        try
                        {
                            // create reader & open file
                            XmlTextReader textReader = new XmlTextReader(filepath);

                            XmlReaderSettings settings = new XmlReaderSettings();
                            // read settings and save in from location on our drive data
                            XmlReader reader = XmlReader.Create(textReader, settings);

                            while (reader.Read())
                            {
                                if (reader.IsStartElement())
                                {
                                    string name = reader.Name;

                                    switch (name)
                                    {
                                        case "RenlaDexConfiguration":
                                            configFile = true;
                                            break;

                                        case "FTP":
                                            {
                                                // Guarded attributes keep their defaults when
                                                // absent. Address, Folder, UserName and Password
                                                // have no guard and become null when absent, while
                                                // PortNumber, Passive and FrequencySeconds become 0
                                                // through Convert of null.
                                                string val = reader.GetAttribute("Enabled");
                                                if (val != null)
                                                {
                                                    // Any nonzero unsigned number means enabled. A
                                                    // negative number such as -1 throws
                                                    // OverflowException from Convert.ToUInt32, which the
                                                    // catch reports.
                                                    this.configuration.DataCollector.ftpConfiguration.enabled = Convert.ToUInt32(val) != 0 ? true : false;
                                                }
                                                this.configuration.DataCollector.ftpConfiguration.ftpAddress = reader.GetAttribute("Address");
                                                this.configuration.DataCollector.ftpConfiguration.ftpFolder = reader.GetAttribute("Folder");
                                                this.configuration.DataCollector.ftpConfiguration.ftpUsername = reader.GetAttribute("UserName");
                                                this.configuration.DataCollector.ftpConfiguration.ftpPassword = reader.GetAttribute("Password");
                                                val = reader.GetAttribute("PortNumber");
                                                this.configuration.DataCollector.ftpConfiguration.portNumber = Convert.ToUInt32(val);
                                                val = reader.GetAttribute("Passive");
                                                this.configuration.DataCollector.ftpConfiguration.ftpPassive = Convert.ToUInt32(val) != 0 ? true : false;
                                                val = reader.GetAttribute("FrequencySeconds");
                                                this.configuration.DataCollector.ftpConfiguration.callFrequencySeconds = Convert.ToUInt32(val);
                                                val = reader.GetAttribute("FrequencySecondsOffset");
                                                if (val != null)
                                                {
                                                    this.configuration.DataCollector.ftpConfiguration.callFrequencySecondsOffset = Convert.ToInt32(val);
                                                }
                                                val = reader.GetAttribute("DeleteFiles");
                                                if (val != null)
                                                {
                                                    this.configuration.DataCollector.ftpConfiguration.ftpDeleteFilesOnDay = Convert.ToInt32(val);
                                                }
                                                val = reader.GetAttribute("CreateLogFiles");
                                                if (val != null)
                                                {
                                                    this.configuration.DataCollector.ftpConfiguration.createLogFile = Convert.ToUInt32(val) != 0 ? true : false;
                                                }
                                                val = reader.GetAttribute("FromLocalFolder");
                                                if (val != null)
                                                {
                                                    this.configuration.DataCollector.ftpConfiguration.fromLocalFolder = Convert.ToUInt32(val) != 0 ? true : false;
                                                }
                                                val = reader.GetAttribute("LocalFolder");
                                                if (val != null)
                                                {
                                                    this.configuration.DataCollector.ftpConfiguration.localFolder = val;
                                                }
                                                val = reader.GetAttribute("IgnoreChecksum");
                                                if (val != null)
                                                {
                                                    this.configuration.DataCollector.ftpConfiguration.ignoreChecksum = Convert.ToUInt32(val) != 0 ? true : false;
                                                }
                                            }
                                            break;

                                        case "HTTP":
                                            {
                                                string val = reader.GetAttribute("Enabled");
                                                if (val != null)
                                                {
                                                    this.configuration.DataCollector.httpConfiguration.enabled = Convert.ToUInt32(val) != 0 ? true : false;
                                                }
                                                this.configuration.DataCollector.httpConfiguration.httpAddress = reader.GetAttribute("Address");
                                                this.configuration.DataCollector.httpConfiguration.httpUsername = reader.GetAttribute("UserName");
                                                this.configuration.DataCollector.httpConfiguration.httpPassword = reader.GetAttribute("Password");
                                                val = reader.GetAttribute("PortNumber");
                                                this.configuration.DataCollector.httpConfiguration.portNumber = Convert.ToUInt32(val);
                                                val = reader.GetAttribute("FrequencySeconds");
                                                this.configuration.DataCollector.httpConfiguration.callFrequencySeconds = Convert.ToUInt32(val);
                                                val = reader.GetAttribute("FrequencySecondsOffset");
                                                if (val != null)
                                                {
                                                    this.configuration.DataCollector.httpConfiguration.callFrequencySecondsOffset = Convert.ToInt32(val);
                                                }
                                            }
                                            break;

                                        case "PortItem0":
                                        case "PortItem1":
                                        case "PortItem2":
                                        case "PortItem3":
                                        case "PortItem4":
                                        case "PortItem5":
                                        case "PortItem6":
                                        case "PortItem7":
                                        case "PortItem8":
                                        case "PortItem9":
                                        case "PortItem10":
                                        case "PortItem11":
                                        case "PortItem12":
                                        case "PortItem13":
                                        case "PortItem14":
                                        case "PortItem15":
                                        case "PortItem16":
                                        case "PortItem17":
                                        case "PortItem18":
                                        case "PortItem19":
                                        case "PortItem20":
                                        case "PortItem21":
                                        case "PortItem22":
                                        case "PortItem23":
                                        case "PortItem24":
                                        case "PortItem25":
                                        case "PortItem26":
                                        case "PortItem27":
                                        case "PortItem28":
                                        case "PortItem29":
                                        case "PortItem30":
                                        case "PortItem31":
                                            {
                                                string val;
                                                // Removes the first eight characters, the length of
                                                // the PortItem prefix, leaving the index text:
                                                // PortItem12 becomes 12.
                                                val = name.Remove(0, 8);
                                                int index = Convert.ToInt32(val);

                                                // Guards against an index beyond the current array,
                                                // for example when dataCollectorComPortCount is
                                                // below 32.
                                                if (index >= 0 && index < this.configuration.DataCollector.comPortConfiguration.Length)
                                                {
                                                    val = reader.GetAttribute("Enabled");
                                                    // Enabled, Port and Mode have no null guard. A
                                                    // missing Enabled or Mode reads as 0 (disabled,
                                                    // directComPort), and a missing Port stores null in
                                                    // place of the COM default.
                                                    this.configuration.DataCollector.comPortConfiguration[index].enabled = Convert.ToUInt32(val) != 0 ? true : false;
                                                    this.configuration.DataCollector.comPortConfiguration[index].portName = reader.GetAttribute("Port");
                                                    val = reader.GetAttribute("Mode");
                                                    this.configuration.DataCollector.comPortConfiguration[index].portMode = (portType)Convert.ToInt32(val);
                                                }
                                                break;
                                            }
                                    }
                                }
                            }

                            // close the xml reader
                            reader.Close();

                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(e.Message, "Error: " + configurationsFileName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                    }
                }
            }

            return configFile;
        }

        public void SetDataCollectorFTPEnabled(bool enabled)
        {
            this.configuration.DataCollector.ftpConfiguration.enabled = enabled;
        }
        public bool GetDataCollectorFTPEnabled()
        {
            return this.configuration.DataCollector.ftpConfiguration.enabled;
        }
        /// <summary>
        /// Trims both ends before storing; a null argument throws.
        /// </summary>
        public void SetDataCollectorFTPAddressString(String address)
        {
            address = address.TrimStart();
            address = address.TrimEnd();

            this.configuration.DataCollector.ftpConfiguration.ftpAddress = address;
        }

        public String GetDataCollectorFTPAddressString()
        {
            // Trims again on read, so a value loaded from the file comes back without surrounding
            // spaces. A null address, from an FTP element without Address, throws here.
            return this.configuration.DataCollector.ftpConfiguration.ftpAddress.TrimStart().TrimEnd();
        }

        /// <summary>
        /// Normalises the folder to exactly one leading slash: surrounding whitespace is removed,
        /// then all leading slashes, then one slash is added. For example //data/in becomes
        /// /data/in, and an empty string becomes /.
        /// </summary>
        public void SetDataCollectorFTPPathString(String pathString)
        {
            pathString = pathString.TrimStart();
            pathString = pathString.TrimEnd();

            pathString = pathString.TrimStart(new char[] { '/' });
            pathString = pathString.Insert(0, "/");

            this.configuration.DataCollector.ftpConfiguration.ftpFolder = pathString;
        }

        /// <summary>
        /// Trims on read; throws if the local folder is null.
        /// </summary>
        public String GetDataCollectorLocalPathString()
        {
            return this.configuration.DataCollector.ftpConfiguration.localFolder.Trim();
        }

        /// <summary>
        /// Trims before storing; no check that the folder exists.
        /// </summary>
        public void SetDataCollectorLocalPathString(String pathString)
        {
            pathString = pathString.Trim();

            this.configuration.DataCollector.ftpConfiguration.localFolder = pathString;
        }

        /// <summary>
        /// Adds a leading slash if one is missing, then, while the text starts with two slashes,
        /// replaces every double slash in the whole string, not only at the start.
        /// </summary>
        public String GetDataCollectorFTPPathString()
        {
            String path = this.configuration.DataCollector.ftpConfiguration.ftpFolder;
            path = path.TrimStart();
            path = path.TrimEnd();

            if (!path.StartsWith("/"))
            {
                path = path.Insert(0, "/");
            }

            // Replace works left to right without overlaps: ///a//b becomes //a/b after one pass
            // and /a/b after the second, which ends the loop.
            while (path.StartsWith("//"))
            {
                path = path.Replace("//", "/");
            }

            return path;
        }

        public void SetDataCollectorFTPIsPassive(bool isPassive)
        {
            this.configuration.DataCollector.ftpConfiguration.ftpPassive = isPassive;
        }

        public bool GetDataCollectorFTPIsPassive()
        {
            return this.configuration.DataCollector.ftpConfiguration.ftpPassive;
        }

        /// <summary>
        /// Stored and returned as given; the load default is 21 and a missing PortNumber attribute
        /// gives 0.
        /// </summary>
        public void SetDataCollectorFTPPortNumber(uint portNumber) { this.configuration.DataCollector.ftpConfiguration.portNumber = portNumber; }
        public uint GetDataCollectorFTPPortNumber() { return this.configuration.DataCollector.ftpConfiguration.portNumber; }

        /// <summary>
        /// Trims before storing. The same trimming is applied to the password below, so a password
        /// with leading or trailing spaces is stored without them.
        /// </summary>
        public void SetDataCollectorFTPUserName(String usernameString)
        {
            usernameString = usernameString.TrimStart();
            usernameString = usernameString.TrimEnd();
            this.configuration.DataCollector.ftpConfiguration.ftpUsername = usernameString;
        }

        public String GetDataCollectorFTPUserName()
        {
            return this.configuration.DataCollector.ftpConfiguration.ftpUsername.TrimStart().TrimEnd();
        }

        /// <summary>
        /// Trims both ends; a null argument throws.
        /// </summary>
        public void SetDataCollectorFTPPassword(String passwordString)
        {
            passwordString = passwordString.TrimStart();
            passwordString = passwordString.TrimEnd();

            this.configuration.DataCollector.ftpConfiguration.ftpPassword = passwordString;
        }

        public String GetDataCollectorFTPPassword()
        {
            return this.configuration.DataCollector.ftpConfiguration.ftpPassword.TrimStart().TrimEnd();
        }

        /// <summary>
        /// Seconds between FTP calls, default 60; no lower bound is enforced here.
        /// </summary>
        public void SetDataCollectorFTPCallFrequency(uint callFrequencySeconds) { this.configuration.DataCollector.ftpConfiguration.callFrequencySeconds = callFrequencySeconds; }

        public uint GetDataCollectorFTPCallFrequency() { return this.configuration.DataCollector.ftpConfiguration.callFrequencySeconds; }

        /// <summary>
        /// Signed offset added to nothing in this class; it is only stored and saved as
        /// FrequencySecondsOffset.
        /// </summary>
        public void SetDataCollectorFTPCallFrequencySecondsOffset(int callFrequencySecondsOffset) { this.configuration.DataCollector.ftpConfiguration.callFrequencySecondsOffset = callFrequencySecondsOffset; }

        public int GetDataCollectorFTPCallFrequencySecondsOffset() { return this.configuration.DataCollector.ftpConfiguration.callFrequencySecondsOffset; }

        /// <summary>
        /// Integer saved as DeleteFiles; default 1.
        /// </summary>
        public void SetDataCollectorFTPDeleteFilesOnDay(int ftpDeleteFilesOnDay) { this.configuration.DataCollector.ftpConfiguration.ftpDeleteFilesOnDay = ftpDeleteFilesOnDay; }

        public int GetDataCollectorFTPDeleteFilesOnDay() { return this.configuration.DataCollector.ftpConfiguration.ftpDeleteFilesOnDay; }

        public void SetDataCollectorFTPCreateLogFile(bool createLogFile) { this.configuration.DataCollector.ftpConfiguration.createLogFile = createLogFile; }

        public bool GetDataCollectorFTPCreateLogFile() { return this.configuration.DataCollector.ftpConfiguration.createLogFile; }

        public void SetDataCollectorFTPFromLocalFolder(bool localFolder) { this.configuration.DataCollector.ftpConfiguration.fromLocalFolder = localFolder; }

        public bool GetDataCollectorFTPFromLocalFolder() { return this.configuration.DataCollector.ftpConfiguration.fromLocalFolder; }
        /// <summary>
        /// Stored as given and saved as IgnoreChecksum, 1 or 0.
        /// </summary>
        public void SetDataCollectorFTPIgnoreChecksum(bool enabled) { this.configuration.DataCollector.ftpConfiguration.ignoreChecksum = enabled; }

        public bool GetDataCollectorFTPFTPIgnoreChecksum() { return this.configuration.DataCollector.ftpConfiguration.ignoreChecksum; }


        /// <summary>
        /// HTTP collection flag, saved as Enabled on the HTTP element; the load default is false.
        /// </summary>
        public void SetDataCollectorHTTPEnabled(bool enabled)
        {
            this.configuration.DataCollector.httpConfiguration.enabled = enabled;
        }
        public bool GetDataCollectorHTTPEnabled()
        {
            return this.configuration.DataCollector.httpConfiguration.enabled;
        }
        /// <summary>
        /// Trims both ends before storing; the getter trims again and throws if the stored address
        /// is null.
        /// </summary>
        public void SetDataCollectorHTTPAddressString(String address)
        {
            address = address.TrimStart();
            address = address.TrimEnd();

            this.configuration.DataCollector.httpConfiguration.httpAddress = address;
        }

        public String GetDataCollectorHTTPAddressString()
        {
            return this.configuration.DataCollector.httpConfiguration.httpAddress.TrimStart().TrimEnd();
        }

        /// <summary>
        /// Stored as given; the load default is 12345 and a missing attribute gives 0.
        /// </summary>
        public void SetDataCollectorHTTPPortNumber(uint portNumber)
        {
            this.configuration.DataCollector.httpConfiguration.portNumber = portNumber;
        }
        public uint GetDataCollectorHTTPPortNumber()
        {
            return this.configuration.DataCollector.httpConfiguration.portNumber;
        }

        /// <summary>
        /// HTTP credentials are trimmed on set and get, like the FTP ones.
        /// </summary>
        public void SetDataCollectorHTTPUserName(String usernameString)
        {
            usernameString = usernameString.TrimStart();
            usernameString = usernameString.TrimEnd();
            this.configuration.DataCollector.httpConfiguration.httpUsername = usernameString;
        }

        public String GetDataCollectorHTTPUserName()
        {
            return this.configuration.DataCollector.httpConfiguration.httpUsername.TrimStart().TrimEnd();
        }

        public void SetDataCollectorHTTPPassword(String passwordString)
        {
            passwordString = passwordString.TrimStart();
            passwordString = passwordString.TrimEnd();

            this.configuration.DataCollector.httpConfiguration.httpPassword = passwordString;
        }

        public String GetDataCollectorHTTPPassword()
        {
            return this.configuration.DataCollector.httpConfiguration.httpPassword.TrimStart().TrimEnd();
        }

        public void SetDataCollectorHTTPCallFrequency(uint callFrequencySeconds) { this.configuration.DataCollector.httpConfiguration.callFrequencySeconds = callFrequencySeconds; }

        public uint GetDataCollectorHTTPCallFrequency() { return this.configuration.DataCollector.httpConfiguration.callFrequencySeconds; }

        public void SetDataCollectorHTTPCallFrequencySecondsOffset(int callFrequencySecondsOffset) { this.configuration.DataCollector.httpConfiguration.callFrequencySecondsOffset = callFrequencySecondsOffset; }

        public int GetDataCollectorHTTPCallFrequencySecondsOffset() { return this.configuration.DataCollector.httpConfiguration.callFrequencySecondsOffset; }

        /// <summary>
        /// Out-of-range indexes are ignored without notice. The array must already exist, so a
        /// data-collector load must have run before this or the other port setters.
        /// </summary>
        public void SetDataCollectorComPortEnabled(int index, bool enabled)
        {
            if (index >= 0 && index < this.configuration.DataCollector.comPortConfiguration.Length)
            {
                this.configuration.DataCollector.comPortConfiguration[index].enabled = enabled;
            }
        }

        /// <summary>
        /// Same index rule; any portType value, alias or not, is stored as its underlying number.
        /// </summary>
        public void SetDataCollectorComPortMode(int index, portType portMode)
        {
            if (index >= 0 && index < this.configuration.DataCollector.comPortConfiguration.Length)
            {
                this.configuration.DataCollector.comPortConfiguration[index].portMode = portMode;
            }
        }

        /// <summary>
        /// Same index rule; the name is stored without trimming or checking.
        /// </summary>
        public void SetDataCollectorPortName(int index, String portName)
        {
            if (index >= 0 && index < this.configuration.DataCollector.comPortConfiguration.Length)
            {
                this.configuration.DataCollector.comPortConfiguration[index].portName = portName;
            }
        }

        /// <summary>
        /// Saves under the current messaging-port file name, which SetScorpionConfigurationFileName
        /// can change.
        /// </summary>
        public bool SaveScorpionConfiguration()
        {
            return SaveScorpionConfiguration(scorpionConfigFileName);

        }
        /// <summary>
        /// Writes the SMS port (name, polling seconds, baud rate), the direct port, and eight
        /// SMSForwarding elements, 0 to 7, each holding Enabled as 1 or 0 and the number.
        /// Exceptions give false with no message.
        /// </summary>
        private bool SaveScorpionConfiguration(String configurationsFileName)
        {
            bool success = false;

            // wrie settings file
            XmlWriterSettings xmlsettings = new XmlWriterSettings();

            xmlsettings.Indent = true;
            xmlsettings.IndentChars = "    ";


            try
            {
                using (XmlWriter writer = XmlWriter.Create(Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, configurationsFileName), xmlsettings))
                {

                    writer.WriteStartDocument();

                    writer.WriteStartElement("SYBEVANScorpionConfiguration");
                    writer.WriteStartElement("SMSPort");
                    writer.WriteAttributeString("Port", this.configuration.Scorpion.smsPortName);
                    writer.WriteAttributeString("PollingFrequencySeconds", this.configuration.Scorpion.smsPollingFrequencySeconds.ToString());
                    writer.WriteAttributeString("SMSModemBaudRate", this.configuration.Scorpion.smsModemBaudRate.ToString());
                    writer.WriteEndElement(); // end element SMSPort

                    writer.WriteStartElement("DirectPort");
                    writer.WriteAttributeString("Port", this.configuration.Scorpion.directPortName);
                    writer.WriteEndElement(); // end element DirectPort

                    writer.WriteStartElement("SMSForwarding0");
                    writer.WriteAttributeString("Enabled", (this.configuration.Scorpion.smsForwardingEnable0) ? "1" : "0");
                    writer.WriteAttributeString("Number", this.configuration.Scorpion.smsForwardingNumber0);
                    writer.WriteEndElement(); // end element SMSForwarding

                    writer.WriteStartElement("SMSForwarding1");
                    writer.WriteAttributeString("Enabled", (this.configuration.Scorpion.smsForwardingEnable1) ? "1" : "0");
                    writer.WriteAttributeString("Number", this.configuration.Scorpion.smsForwardingNumber1);
                    writer.WriteEndElement(); // end element SMSForwarding

                    writer.WriteStartElement("SMSForwarding2");
                    writer.WriteAttributeString("Enabled", (this.configuration.Scorpion.smsForwardingEnable2) ? "1" : "0");
                    writer.WriteAttributeString("Number", this.configuration.Scorpion.smsForwardingNumber2);
                    writer.WriteEndElement(); // end element SMSForwarding

                    writer.WriteStartElement("SMSForwarding3");
                    writer.WriteAttributeString("Enabled", (this.configuration.Scorpion.smsForwardingEnable3) ? "1" : "0");
                    writer.WriteAttributeString("Number", this.configuration.Scorpion.smsForwardingNumber3);
                    writer.WriteEndElement(); // end element SMSForwarding

                    writer.WriteStartElement("SMSForwarding4");
                    writer.WriteAttributeString("Enabled", (this.configuration.Scorpion.smsForwardingEnable4) ? "1" : "0");
                    writer.WriteAttributeString("Number", this.configuration.Scorpion.smsForwardingNumber4);
                    writer.WriteEndElement(); // end element SMSForwarding

                    writer.WriteStartElement("SMSForwarding5");
                    writer.WriteAttributeString("Enabled", (this.configuration.Scorpion.smsForwardingEnable5) ? "1" : "0");
                    writer.WriteAttributeString("Number", this.configuration.Scorpion.smsForwardingNumber5);
                    writer.WriteEndElement(); // end element SMSForwarding

                    writer.WriteStartElement("SMSForwarding6");
                    writer.WriteAttributeString("Enabled", (this.configuration.Scorpion.smsForwardingEnable6) ? "1" : "0");
                    writer.WriteAttributeString("Number", this.configuration.Scorpion.smsForwardingNumber6);
                    writer.WriteEndElement(); // end element SMSForwarding

                    writer.WriteStartElement("SMSForwarding7");
                    writer.WriteAttributeString("Enabled", (this.configuration.Scorpion.smsForwardingEnable7) ? "1" : "0");
                    writer.WriteAttributeString("Number", this.configuration.Scorpion.smsForwardingNumber7);
                    writer.WriteEndElement(); // end element SMSForwarding

                    writer.WriteEndElement(); // end element SYBEVANScorpionConfiguration
                    writer.WriteEndDocument();
                    writer.Flush();
                    writer.Close();

                    success = true;
                }
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }

        public bool LoadScorpionConfiguration()
        {
            return LoadScorpionConfiguration(scorpionConfigFileName);
        }

        /// <summary>
        /// Sets defaults before reading: SMS port COM1 polled every 60 seconds at 9600 baud, direct
        /// port COM2, and forwarding slots 1 to 6 cleared. Slots 0 and 7 are not reset here, so
        /// they keep whatever they held before this call. File values then overwrite these; no root
        /// check gates the children.
        /// </summary>
        public bool LoadScorpionConfiguration(String configurationsFileName)
        {
            this.configuration.Scorpion.smsPortName = "COM1";
            this.configuration.Scorpion.smsPollingFrequencySeconds = 60;
            this.configuration.Scorpion.directPortName = "COM2";

            // Clearing stops at slot 6; see the method note for slots 0 and 7.
            this.configuration.Scorpion.smsForwardingNumber1 = "";
            this.configuration.Scorpion.smsForwardingEnable1 = false;
            this.configuration.Scorpion.smsForwardingNumber2 = "";
            this.configuration.Scorpion.smsForwardingEnable2 = false;
            this.configuration.Scorpion.smsForwardingNumber3 = "";
            this.configuration.Scorpion.smsForwardingEnable3 = false;
            this.configuration.Scorpion.smsForwardingNumber4 = "";
            this.configuration.Scorpion.smsForwardingEnable4 = false;
            this.configuration.Scorpion.smsForwardingNumber5 = "";
            this.configuration.Scorpion.smsForwardingEnable5 = false;
            this.configuration.Scorpion.smsForwardingNumber6 = "";
            this.configuration.Scorpion.smsForwardingEnable6 = false;
            this.configuration.Scorpion.smsModemBaudRate = 9600;

            bool configFile = false;

            if (configurationsFileName != null)
            {
                if (configurationsFileName.Length > 0)
                {

                    string filepath;
                    filepath = Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, configurationsFileName);
                    FileInfo checkFile = new FileInfo(filepath);


                    if (checkFile.Exists)
                    {
                        try
                        {
                            // create reader & open file
                            XmlTextReader textReader = new XmlTextReader(filepath);

                            XmlReaderSettings settings = new XmlReaderSettings();
                            // read settings and save in from location on our drive data
                            XmlReader reader = XmlReader.Create(textReader, settings);

                            while (reader.Read())
                            {
                                if (reader.IsStartElement())
                                {
                                    string name = reader.Name;
                                    switch (name)
                                    {
                                        case "SYBEVANScorpionConfiguration":
                                            configFile = true;
                                            break;

                                        case "SMSPort":
                                            // Port has no null guard and becomes null if absent. A
                                            // missing PollingFrequencySeconds becomes 0, while a
                                            // missing SMSModemBaudRate keeps 9600.
                                            this.configuration.Scorpion.smsPortName = reader.GetAttribute("Port");
                                            {
                                                string val = reader.GetAttribute("PollingFrequencySeconds");
                                                this.configuration.Scorpion.smsPollingFrequencySeconds = Convert.ToUInt32(val);
                                            }
                                            {
                                                string val = reader.GetAttribute("SMSModemBaudRate");
                                                if (val != null)
                                                {
                                                    this.configuration.Scorpion.smsModemBaudRate = Convert.ToInt32(val);
                                                }
                                            }

                                            break;

                                        case "DirectPort":
                                            this.configuration.Scorpion.directPortName = reader.GetAttribute("Port");
                                            break;

                                        case "SMSForwarding0":
                                            {
                                                // A missing Enabled keeps the previous flag. The
                                                // number is always replaced, with null if the
                                                // attribute is absent.
                                                string val = reader.GetAttribute("Enabled");
                                                if (val != null)
                                                {
                                                    this.configuration.Scorpion.smsForwardingEnable0 = Convert.ToUInt32(val) != 0 ? true : false;
                                                }
                                                this.configuration.Scorpion.smsForwardingNumber0 = reader.GetAttribute("Number");
                                            }
                                            break;

                                        case "SMSForwarding1":
                                            {
                                                string val = reader.GetAttribute("Enabled");
                                                if (val != null)
                                                {
                                                    this.configuration.Scorpion.smsForwardingEnable1 = Convert.ToUInt32(val) != 0 ? true : false;
                                                }
                                                this.configuration.Scorpion.smsForwardingNumber1 = reader.GetAttribute("Number");
                                            }
                                            break;

                                        case "SMSForwarding2":
                                            {
                                                string val = reader.GetAttribute("Enabled");
                                                if (val != null)
                                                {
                                                    this.configuration.Scorpion.smsForwardingEnable2 = Convert.ToUInt32(val) != 0 ? true : false;
                                                }
                                                this.configuration.Scorpion.smsForwardingNumber2 = reader.GetAttribute("Number");
                                            }
                                            break;

                                        case "SMSForwarding3":
                                            {
                                                string val = reader.GetAttribute("Enabled");
                                                if (val != null)
                                                {
                                                    this.configuration.Scorpion.smsForwardingEnable3 = Convert.ToUInt32(val) != 0 ? true : false;
                                                }
                                                this.configuration.Scorpion.smsForwardingNumber3 = reader.GetAttribute("Number");
                                            }
                                            break;

                                        case "SMSForwarding4":
                                            {
                                                string val = reader.GetAttribute("Enabled");
                                                if (val != null)
                                                {
                                                    this.configuration.Scorpion.smsForwardingEnable4 = Convert.ToUInt32(val) != 0 ? true : false;
                                                }
                                                this.configuration.Scorpion.smsForwardingNumber4 = reader.GetAttribute("Number");
                                            }
                                            break;

                                        case "SMSForwarding5":
                                            {
                                                string val = reader.GetAttribute("Enabled");
                                                if (val != null)
                                                {
                                                    this.configuration.Scorpion.smsForwardingEnable5 = Convert.ToUInt32(val) != 0 ? true : false;
                                                }
                                                this.configuration.Scorpion.smsForwardingNumber5 = reader.GetAttribute("Number");
                                            }
                                            break;

                                        case "SMSForwarding6":
                                            {
                                                string val = reader.GetAttribute("Enabled");
                                                if (val != null)
                                                {
                                                    this.configuration.Scorpion.smsForwardingEnable6 = Convert.ToUInt32(val) != 0 ? true : false;
                                                }
                                                this.configuration.Scorpion.smsForwardingNumber6 = reader.GetAttribute("Number");
                                            }
                                            break;

                                        case "SMSForwarding7":
                                            {
                                                string val = reader.GetAttribute("Enabled");
                                                if (val != null)
                                                {
                                                    this.configuration.Scorpion.smsForwardingEnable7 = Convert.ToUInt32(val) != 0 ? true : false;
                                                }
                                                this.configuration.Scorpion.smsForwardingNumber7 = reader.GetAttribute("Number");
                                            }
                                            break;
                                    }
                                }
                            }

                            // close the xml reader
                            reader.Close();

                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(e.Message, "Error: " + configurationsFileName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                    }
                }
            }

            return configFile;
        }
        /// <summary>
        /// Index 0–7 selects a slot; any other index returns an empty number and false.
        /// </summary>
        public void GetScorpionSMSForwardingNumber(int index, out String number, out bool enabled)
        {
            number = "";
            enabled = false;

            switch (index)
            {
                case 0: number = this.configuration.Scorpion.smsForwardingNumber0; enabled = this.configuration.Scorpion.smsForwardingEnable0; break;
                case 1: number = this.configuration.Scorpion.smsForwardingNumber1; enabled = this.configuration.Scorpion.smsForwardingEnable1; break;
                case 2: number = this.configuration.Scorpion.smsForwardingNumber2; enabled = this.configuration.Scorpion.smsForwardingEnable2; break;
                case 3: number = this.configuration.Scorpion.smsForwardingNumber3; enabled = this.configuration.Scorpion.smsForwardingEnable3; break;
                case 4: number = this.configuration.Scorpion.smsForwardingNumber4; enabled = this.configuration.Scorpion.smsForwardingEnable4; break;
                case 5: number = this.configuration.Scorpion.smsForwardingNumber5; enabled = this.configuration.Scorpion.smsForwardingEnable5; break;
                case 6: number = this.configuration.Scorpion.smsForwardingNumber6; enabled = this.configuration.Scorpion.smsForwardingEnable6; break;
                case 7: number = this.configuration.Scorpion.smsForwardingNumber7; enabled = this.configuration.Scorpion.smsForwardingEnable7; break;
            }
        }

        /// <summary>
        /// Indexes outside 0–7 are ignored.
        /// </summary>
        public void SetScorpionSMSForwardingNumber(int index, String number, bool enabled)
        {
            switch (index)
            {
                case 0: this.configuration.Scorpion.smsForwardingNumber0 = number; this.configuration.Scorpion.smsForwardingEnable0 = enabled; break;
                case 1: this.configuration.Scorpion.smsForwardingNumber1 = number; this.configuration.Scorpion.smsForwardingEnable1 = enabled; break;
                case 2: this.configuration.Scorpion.smsForwardingNumber2 = number; this.configuration.Scorpion.smsForwardingEnable2 = enabled; break;
                case 3: this.configuration.Scorpion.smsForwardingNumber3 = number; this.configuration.Scorpion.smsForwardingEnable3 = enabled; break;
                case 4: this.configuration.Scorpion.smsForwardingNumber4 = number; this.configuration.Scorpion.smsForwardingEnable4 = enabled; break;
                case 5: this.configuration.Scorpion.smsForwardingNumber5 = number; this.configuration.Scorpion.smsForwardingEnable5 = enabled; break;
                case 6: this.configuration.Scorpion.smsForwardingNumber6 = number; this.configuration.Scorpion.smsForwardingEnable6 = enabled; break;
                case 7: this.configuration.Scorpion.smsForwardingNumber7 = number; this.configuration.Scorpion.smsForwardingEnable7 = enabled; break;
            }
        }

        /// <summary>
        /// Returns the stored name as is, which is null if the file's DirectPort element had no
        /// Port attribute.
        /// </summary>
        public String GetScorpionDirectPortName()
        {
            return this.configuration.Scorpion.directPortName;
        }
        public void SetScorpionDirectPortName(String portName)
        {
            this.configuration.Scorpion.directPortName = portName;
        }


        public String GetScorpionSMSPortName()
        {
            return this.configuration.Scorpion.smsPortName;
        }
        public void SetScorpionSMSPortName(String portName)
        {
            this.configuration.Scorpion.smsPortName = portName;
        }

        /// <summary>
        /// Default 9600; a missing SMSModemBaudRate attribute keeps the earlier value.
        /// </summary>
        public void SetScorpionSMSModemBaudRate(int smsModemBaudRate) { this.configuration.Scorpion.smsModemBaudRate = smsModemBaudRate; }

        public int GetScorpionSMSModemBaudRate() { return this.configuration.Scorpion.smsModemBaudRate; }

        /// <summary>
        /// Polling period in seconds; can be 0 after loading a file without the attribute.
        /// </summary>
        public uint GetScorpionSMSPollingFrequency()
        {
            return this.configuration.Scorpion.smsPollingFrequencySeconds;
        }
        public void SetScorpionSMSPollingFrequency(uint frequency)
        {
            this.configuration.Scorpion.smsPollingFrequencySeconds = frequency;
        }


        /// <summary>
        /// Saves under the current UDP collector file name; the loader also calls the private
        /// overload to create or complete the file.
        /// </summary>
        public bool SaveUDPCollectorConfiguration()
        {
            return SaveUDPCollectorConfiguration(udpCollectorConfigFileName);

        }
        /// <summary>
        /// Writes the port number and folder, the file-mode flags with the maximum age, and the
        /// debug log flag. Exceptions give false with no message.
        /// </summary>
        private bool SaveUDPCollectorConfiguration(String configurationsFileName)
        {
            bool success = false;

            // wrie settings file
            XmlWriterSettings xmlsettings = new XmlWriterSettings();

            xmlsettings.Indent = true;
            xmlsettings.IndentChars = "    ";


            try
            {
                using (XmlWriter writer = XmlWriter.Create(Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, configurationsFileName), xmlsettings))
                {

                    writer.WriteStartDocument();

                    writer.WriteStartElement("GCRUDPCollectorConfiguration");
                    writer.WriteStartElement("Port");
                    writer.WriteAttributeString("PortNumber", this.configuration.UdpCollector.portNumber.ToString());
                    writer.WriteAttributeString("FileFolder", this.configuration.UdpCollector.fileFolder);
                    writer.WriteEndElement(); // end element Port

                    writer.WriteStartElement("FileMode");
                    writer.WriteAttributeString("BinFiles", (this.configuration.UdpCollector.createBinFiles) ? "1" : "0");
                    writer.WriteAttributeString("CDGFiles", (this.configuration.UdpCollector.createCDGFiles) ? "1" : "0");
                    writer.WriteAttributeString("MaxFileAgeDays", this.configuration.UdpCollector.maxFileAgeDays.ToString());
                    writer.WriteEndElement(); // end element FileMode

                    writer.WriteStartElement("Debug");
                    writer.WriteAttributeString("CreateLog", (this.configuration.UdpCollector.createDebugLog) ? "1" : "0");
                    writer.WriteEndElement(); // end element Debug

                    writer.WriteEndElement(); // end element GCRUDPCollectorConfiguration
                    writer.WriteEndDocument();
                    writer.Flush();
                    writer.Close();

                    success = true;
                }
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Loads from the current UDP collector file name.
        /// </summary>
        public bool LoadUDPCollectorConfiguration()
        {
            return LoadUDPCollectorConfiguration(udpCollectorConfigFileName);
        }

        /// <summary>
        /// Sets defaults, then reads the file. variablesSet counts the root and the Port, FileMode
        /// and Debug sections. If fewer than four were seen, or if the file does not exist, the
        /// current values (defaults plus whatever was read) are written back under the same name,
        /// so the next load finds a complete file. A read error is shown and skips that rewrite.
        /// </summary>
        public bool LoadUDPCollectorConfiguration(String configurationsFileName)
        {
            bool configFile = false;
            int variablesSet = 0;
            this.configuration.UdpCollector.portNumber = 12345;
            // The default folder is the relative path .\UDPDownload\ followed by the port number,
            // so .\UDPDownload\12345 for the default port. It is built from the default port, not
            // from a port read later.
            this.configuration.UdpCollector.fileFolder = ".\\UDPDownload\\";
            this.configuration.UdpCollector.fileFolder += this.configuration.UdpCollector.portNumber.ToString();
            this.configuration.UdpCollector.createBinFiles = false;
            this.configuration.UdpCollector.createCDGFiles = true;
            this.configuration.UdpCollector.maxFileAgeDays = 0;
            this.configuration.UdpCollector.createDebugLog = false;



            if (configurationsFileName != null)
            {
                if (configurationsFileName.Length > 0)
                {

                    string filepath;
                    filepath = Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, configurationsFileName);
                    FileInfo checkFile = new FileInfo(filepath);


                    if (checkFile.Exists)
                    {
                        try
                        {
                            // create reader & open file
                            XmlTextReader textReader = new XmlTextReader(filepath);

                            XmlReaderSettings settings = new XmlReaderSettings();
                            // read settings and save in from location on our drive data
                            XmlReader reader = XmlReader.Create(textReader, settings);

                            while (reader.Read())
                            {
                                if (reader.IsStartElement())
                                {
                                    string name = reader.Name;
                                    switch (name)
                                    {
                                        case "GCRUDPCollectorConfiguration":
                                            configFile = true;
                                            // The root counts as one of the four expected items.
                                            variablesSet++;
                                            break;

                                        case "Port":
                                            {
                                                string val = reader.GetAttribute("PortNumber");
                                                // A missing PortNumber gives 0 and a missing
                                                // FileFolder stores null. The folder is not rebuilt
                                                // from the port number read here.
                                                this.configuration.UdpCollector.portNumber = Convert.ToUInt32(val);
                                                this.configuration.UdpCollector.fileFolder = reader.GetAttribute("FileFolder");
                                                variablesSet++;
                                            }
                                            break;

                                        case "FileMode":
                                            {
                                                string val = reader.GetAttribute("BinFiles");
                                                // A missing BinFiles or CDGFiles gives 0 and so
                                                // false; a negative number throws OverflowException.
                                                this.configuration.UdpCollector.createBinFiles = Convert.ToUInt32(val) != 0 ? true : false;
                                                val = reader.GetAttribute("CDGFiles");
                                                this.configuration.UdpCollector.createCDGFiles = Convert.ToUInt32(val) != 0 ? true : false;
                                                val = reader.GetAttribute("MaxFileAgeDays");
                                                if (val != null)
                                                {
                                                    this.configuration.UdpCollector.maxFileAgeDays = Convert.ToUInt32(val);
                                                }
                                                variablesSet++;
                                            }
                                            break;

                                        case "Debug":
                                            {
                                                string val = reader.GetAttribute("CreateLog");
                                                this.configuration.UdpCollector.createDebugLog = Convert.ToUInt32(val) != 0 ? true : false;
                                                variablesSet++;
                                            }
                                            break;
                                    }
                                }
                            }

                            // close the xml reader
                            reader.Close();
 
                            // The count is not per section, so a root, two Port elements and one
                            // FileMode also reach four and no rewrite happens.
                            if(variablesSet < 4)
                            {
                                // create a new config file and save it
                                SaveUDPCollectorConfiguration(configurationsFileName);
                            }
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(e.Message, "Error: " + configurationsFileName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                    }
                    else
                    {
                        // create a new config file and save it
                        SaveUDPCollectorConfiguration(configurationsFileName);
                    }
                }
            }

            return configFile;
        }

        /// <summary>
        /// No range check; the value is saved as PortNumber.
        /// </summary>
        public void SetUDPCollectorPortNumber(uint portNumber)
        {
            this.configuration.UdpCollector.portNumber = portNumber;
        }
        public uint GetUDPCollectorPortNumber() { return this.configuration.UdpCollector.portNumber; }


        /// <summary>
        /// Stored without normalising; it may be relative, as the default is.
        /// </summary>
        public void SetUDPCollectorFileFolder(String fileFolder)
        {
            this.configuration.UdpCollector.fileFolder = fileFolder;
        }
        public String GetUDPCollectorFileFolder() { return this.configuration.UdpCollector.fileFolder; }


        /// <summary>
        /// Read-only accessors; the matching flags are changed only through a UDP load or
        /// GetConfiguration.
        /// </summary>
        public bool GetCreateBinFiles() { return this.configuration.UdpCollector.createBinFiles; }
        public bool GetCreateCDGFiles() { return this.configuration.UdpCollector.createCDGFiles; }
        public bool GetCreateDebugLog() { return this.configuration.UdpCollector.createDebugLog; }

        /// <summary>
        /// 0 is the default; this class gives 0 no special handling.
        /// </summary>
        public void SetMaxFileAgeDays(uint maxFileAgeDays) { this.configuration.UdpCollector.maxFileAgeDays = maxFileAgeDays; }

        public uint GetMaxFileAgeDays() { return this.configuration.UdpCollector.maxFileAgeDays; }

        /// <summary>
        /// For each of the two database paths and four export paths, replaces a value that is empty
        /// or all whitespace with its default from Settings.SettingsManager. A non-empty value is
        /// kept exactly as stored, untrimmed. All six must be non-null when this runs, because Trim
        /// is called on each before any test.
        /// </summary>
        private void ValidatePaths()
        {
            String testDbPath = this.configuration.Database1.databasePath;
            testDbPath = testDbPath.Trim();

            String testDbPath2 = this.configuration.Database2.databasePath;
            testDbPath2 = testDbPath2.Trim();

            String testLMARSPath = this.configuration.Export.LmarsExportPath;
            testLMARSPath = testLMARSPath.Trim();

            String testCardDollarPath = this.configuration.Export.CsvExportPath;
            testCardDollarPath = testCardDollarPath.Trim();

            String testWesnetPath = this.configuration.Export.WesnetExportPath;
            testWesnetPath = testWesnetPath.Trim();

            String testCsvMultipleFilesPath = this.configuration.Export.CsvMultipleFilesExportPath;
            testCsvMultipleFilesPath = testCsvMultipleFilesPath.Trim();

            // Each check uses the trimmed copy, so a path of only spaces counts as empty.
            if (testDbPath.Length == 0)
            {
                this.SetDefaultDatabasePath();
            }

            if (testDbPath2.Length == 0)
            {
                this.SetDefaultDatabasePath2();
            }

            if (testLMARSPath.Length == 0)
            {
                this.SetDefaultExportLMARSPath();
            }

            if (testCardDollarPath.Length == 0)
            {
                this.SetDefaultExportCSVPath();
            }

            if (testWesnetPath.Length == 0)
            {
                this.SetDefaultExportWESNETPath();
            }
            if (testCsvMultipleFilesPath.Length == 0)
            {
                SetDefaultExportCSVMultipleFilesPath();
            }


        }

        /// <summary>
        /// The database 1 default comes from the Database1 settings path;
        /// SetDefaultArchiveConfiguration builds on it.
        /// </summary>
        private void SetDefaultDatabasePath()
        {
            this.configuration.Database1.databasePath = Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Database1);
        }

        /// <summary>
        /// The database 2 default comes from the Database2 settings path.
        /// </summary>
        private void SetDefaultDatabasePath2()
        {
            this.configuration.Database2.databasePath = Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Database2);
        }

        /// <summary>
        /// The export defaults are folders named after each export type under the Exports settings
        /// path.
        /// </summary>
        private void SetDefaultExportLMARSPath()
        {
            this.configuration.Export.LmarsExportPath = Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Exports, "ExportLMARS");
        }

        private void SetDefaultExportCSVPath()
        {
            this.configuration.Export.CsvExportPath = Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Exports, "ExportCSV");
        }

        private void SetDefaultExportWESNETPath()
        {
            this.configuration.Export.WesnetExportPath = Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Exports, "ExportWESNET");
        }
        private void SetDefaultExportCSVMultipleFilesPath()
        {
            this.configuration.Export.CsvMultipleFilesExportPath = Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Exports, "ExportCSVMultipleFiles");
        }
        /// <summary>
        /// Sets database names and default folders, units, communication and logger flags, graph
        /// file selection and export periods, and quick start. The export paths are first set to
        /// their default folders and later set to empty strings, so after this method they stay
        /// empty until ValidatePaths fills them again.
        /// </summary>
        private void SetDefaultGeneralConfiguration()
        {
            this.configuration.Database1.databaseName = "Main";
            this.configuration.Database1.createExportDataOnImport = true;

            this.SetDefaultDatabasePath();

            this.configuration.Database2.databaseName = "Secondary";
            this.configuration.Database2.createExportDataOnImport = false;
            this.SetDefaultDatabasePath2();
            this.SetDefaultExportLMARSPath();
            this.SetDefaultExportCSVPath();
            this.SetDefaultExportWESNETPath();
            this.SetDefaultExportCSVMultipleFilesPath();

            // The temporary-file folder is reset here on every general load and is not saved.
            this.configuration.TempInfo.tempFilePath = Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.TempFiles, "TempFiles");

            // Base units default to 1; this value is not written to any file.
            this.configuration.Units.unitsBaseType = 1;

            this.configuration.Communications.AlwaysDirect = false;

            this.configuration.LoggerConfiguration.loggerTimeMode = 0;
            this.configuration.LoggerConfiguration.loggerConfigurationMethod = 0;
            this.configuration.LoggerConfiguration.displayTimeErrorOnDownload = false;
            this.configuration.FileSelection.GraphFileOpenMode = FileOpenMode.selectedFile;

            // default graph file selection is last 7 days (including today)
            DateTime todayDateTime = DateTime.UtcNow; ;
            // Seven whole days. The start date is today (UTC) minus seven days, while the from and
            // end dates are today; for example on the 10th of a month the start date is the 3rd.
            TimeSpan dayPeriod = new TimeSpan(7, 0, 0, 0);
            DateTime yesterdayDateTime = todayDateTime.Subtract(dayPeriod);

            // Graph selection defaults to by-file with a seven-day count. The export period below
            // uses the same dates with a 30-day count.
            this.configuration.FileSelection.DataPeriod.DataSelectionMode = DataSelectionMethod.byFile;
            this.configuration.FileSelection.DataPeriod.DataSelectionDayCount = 7;
            this.configuration.FileSelection.DataPeriod.FromDateDay = todayDateTime.Day;
            this.configuration.FileSelection.DataPeriod.FromDateMonth = todayDateTime.Month;
            this.configuration.FileSelection.DataPeriod.FromDateYear = todayDateTime.Year;
            this.configuration.FileSelection.DataPeriod.StartDateDay = yesterdayDateTime.Day;
            this.configuration.FileSelection.DataPeriod.StartDateMonth = yesterdayDateTime.Month;
            this.configuration.FileSelection.DataPeriod.StartDateYear = yesterdayDateTime.Year;
            this.configuration.FileSelection.DataPeriod.EndDateDay = todayDateTime.Day;
            this.configuration.FileSelection.DataPeriod.EndDateMonth = todayDateTime.Month;
            this.configuration.FileSelection.DataPeriod.EndDateYear = todayDateTime.Year;
            this.configuration.FileSelection.DataPeriod.StartDateSecond = 0;
            this.configuration.FileSelection.DataPeriod.StartDateMinute = 0;
            this.configuration.FileSelection.DataPeriod.StartDateHour = 0;
            this.configuration.FileSelection.DataPeriod.EndDateSecond = 0;
            this.configuration.FileSelection.DataPeriod.EndDateMinute = 0;
            this.configuration.FileSelection.DataPeriod.EndDateHour = 0;

            // Downloads default to replacing everything on a new graph page.
            this.configuration.FileSelection.DownloadedDataDisplayMode = DownloadedDataDisplayMethod.removeAllOnNewGraphPage;

            this.configuration.FileSelection.ApplyTransientGPSTimeCorrection = true;


            // export defaults
            this.configuration.Export.LmarsExportPath = "";
            // These empty values replace the default folders set above. LoadGeneralConfiguration
            // and the savers call ValidatePaths, which restores the default for any path still
            // empty.
            this.configuration.Export.CsvExportPath = "";
            this.configuration.Export.WesnetExportPath = "";
            this.configuration.Export.CsvMultipleFilesExportPath = "";

            this.configuration.Export.DataPeriod.DataSelectionMode = DataSelectionMethod.byFile;
            this.configuration.Export.DataPeriod.DataSelectionDayCount = 30;
            this.configuration.Export.DataPeriod.FromDateDay = todayDateTime.Day;
            this.configuration.Export.DataPeriod.FromDateMonth = todayDateTime.Month;
            this.configuration.Export.DataPeriod.FromDateYear = todayDateTime.Year;
            this.configuration.Export.DataPeriod.StartDateDay = yesterdayDateTime.Day;
            this.configuration.Export.DataPeriod.StartDateMonth = yesterdayDateTime.Month;
            this.configuration.Export.DataPeriod.StartDateYear = yesterdayDateTime.Year;
            this.configuration.Export.DataPeriod.EndDateDay = todayDateTime.Day;
            this.configuration.Export.DataPeriod.EndDateMonth = todayDateTime.Month;
            this.configuration.Export.DataPeriod.EndDateYear = todayDateTime.Year;
            this.configuration.Export.DataPeriod.StartDateSecond = 0;
            this.configuration.Export.DataPeriod.StartDateMinute = 0;
            this.configuration.Export.DataPeriod.StartDateHour = 0;
            this.configuration.Export.DataPeriod.EndDateSecond = 0;
            this.configuration.Export.DataPeriod.EndDateMinute = 0;
            this.configuration.Export.DataPeriod.EndDateHour = 0;

            this.configuration.QuickStart.alwaysShow = true;
            // Also called at the start of LoadGeneralConfiguration, so the override is cleared
            // twice during a general load.
            this.ClearExportOverride();
        }

        /// <summary>
        /// Turns the export override off, resets its filename mode to useDatabase with no suffix
        /// and no export types, and also resets the PRV pressure period to fixed from and to dates.
        /// Because of that last step, any call here discards PRV dates set earlier; a general load
        /// then takes them from the file if it has them.
        /// </summary>
        public void ClearExportOverride()
        {
            this.configuration.Export.ExportTypeAndFilenameOverride.OverrideEnable = false;
            this.configuration.Export.ExportTypeAndFilenameOverride.FilenameMode = ExportFilenameModes.useDatabase;
            this.configuration.Export.ExportTypeAndFilenameOverride.UseFilenameSuffix = false;
            this.configuration.Export.ExportTypeAndFilenameOverride.LmarsExport = false;
            this.configuration.Export.ExportTypeAndFilenameOverride.CsvExport = false;
            this.configuration.Export.ExportTypeAndFilenameOverride.WesnetExport = false;
            this.configuration.Export.ExportTypeAndFilenameOverride.CsvMultipleFilesExport = false;

            // Day first, then month, then year, matching the setter's parameters.
            this.SetPRVPressureOffetPeriodtFromDate(1, 5, 2020);
            this.SetPRVPressureOffetPeriodtToDate(1, 9, 2020);
        }

        /// <summary>
        /// Replaces the whole override in one assignment. A later general load clears it through
        /// ClearExportOverride.
        /// </summary>
        public void SetExportOverride(ExportTypeAndFilenameOverride exportOverride)
        {
            this.configuration.Export.ExportTypeAndFilenameOverride = exportOverride;
        }


        /// <summary>
        /// Resets every graph field: the twenty line types go to 0 and the ten colours cycle red,
        /// blue, green, yellow. exceedanceLevels is reallocated with exceedanceMaxCount entries.
        /// The switch gives entry 1 the levels 15, 20, 30 and 40 and every other entry (here only
        /// entry 0) 1, 2, 3 and 4, all disabled.
        /// </summary>
        private void SetDefaultGraphConfiguration()
        {
            this.configuration.Graph.display3D = false;
            this.configuration.Graph.fillTransparancyPercentage = 15;
            this.configuration.Graph.gridEnabled = true;
            this.configuration.Graph.gridColor = Color.DarkGray;
            this.configuration.Graph.lineThickness = 1;
            this.configuration.Graph.lineThicknessPrinting = 2;

            this.configuration.Graph.unitLineType0 = 0;
            this.configuration.Graph.unitLineType1 = 0;
            this.configuration.Graph.unitLineType2 = 0;
            this.configuration.Graph.unitLineType3 = 0;
            this.configuration.Graph.unitLineType4 = 0;
            this.configuration.Graph.unitLineType5 = 0;
            this.configuration.Graph.unitLineType6 = 0;
            this.configuration.Graph.unitLineType7 = 0;
            this.configuration.Graph.unitLineType8 = 0;
            this.configuration.Graph.unitLineType9 = 0;
            this.configuration.Graph.unitLineType10 = 0;
            this.configuration.Graph.unitLineType11 = 0;
            this.configuration.Graph.unitLineType12 = 0;
            this.configuration.Graph.unitLineType13 = 0;
            this.configuration.Graph.unitLineType14 = 0;
            this.configuration.Graph.unitLineType15 = 0;
            this.configuration.Graph.unitLineType16 = 0;
            this.configuration.Graph.unitLineType17 = 0;
            this.configuration.Graph.unitLineType18 = 0;
            this.configuration.Graph.unitLineType19 = 0;


            // The colour pattern repeats every four entries, so graph 4 shares graph 0's red.
            this.configuration.Graph.graphColor0 = Color.Red;
            this.configuration.Graph.graphColor1 = Color.Blue;
            this.configuration.Graph.graphColor2 = Color.Green;
            this.configuration.Graph.graphColor3 = Color.Yellow;
            this.configuration.Graph.graphColor4 = Color.Red;
            this.configuration.Graph.graphColor5 = Color.Blue;
            this.configuration.Graph.graphColor6 = Color.Green;
            this.configuration.Graph.graphColor7 = Color.Yellow;
            this.configuration.Graph.graphColor8 = Color.Red;
            this.configuration.Graph.graphColor9 = Color.Blue;

            this.configuration.Graph.overrideTopmostGraphSettings = true;
            this.configuration.Graph.overrideTopmostLineThickness0 = 2;
            this.configuration.Graph.overrideTopmostLineThickness1 = 2;

            this.configuration.Graph.displayUnitData = true;

            this.configuration.Graph.defaultZoomMode = 2;

            this.configuration.Graph.displayYAxisZero = false;

            this.configuration.Graph.displayDaylighSaving = false;

            // Size of the exceedance array. The loader's UnitType index and the saver's loop both
            // depend on it.
            int exceedanceMaxCount = 2;

            this.configuration.Graph.exceedanceLevels = new graphExceedanceLevelsStruct[exceedanceMaxCount];

            this.configuration.Graph.exceedanceLevelsColorLowLow = Color.Red;
            this.configuration.Graph.exceedanceLevelsColorLow = Color.Black;
            this.configuration.Graph.exceedanceLevelsColorHigh = Color.Black;
            this.configuration.Graph.exceedanceLevelsColorHighHigh = Color.Red;

            this.configuration.Graph.exceedanceLevelsLineWidthLowLow = 1;
            this.configuration.Graph.exceedanceLevelsLineWidthLow = 1;
            this.configuration.Graph.exceedanceLevelsLineWidthHigh = 1;
            this.configuration.Graph.exceedanceLevelsLineWidthHighHigh = 1;

            int type;
            for (type = 0; type < exceedanceMaxCount; type++)
            {
                switch (type)
                {
                    // A default label placed before case 1 is legal C#; label order does not
                    // change which one matches.
                    default:
                        this.configuration.Graph.exceedanceLevels[type].lowLow = 1;
                        this.configuration.Graph.exceedanceLevels[type].lowLowEnabled = false;
                        this.configuration.Graph.exceedanceLevels[type].low = 2;
                        this.configuration.Graph.exceedanceLevels[type].lowEnabled = false;
                        this.configuration.Graph.exceedanceLevels[type].high = 3;
                        this.configuration.Graph.exceedanceLevels[type].highEnabled = false;
                        this.configuration.Graph.exceedanceLevels[type].highHigh = 4;
                        this.configuration.Graph.exceedanceLevels[type].highHighEnabled = false;
                        break;

                    case 1:
                        this.configuration.Graph.exceedanceLevels[type].lowLow = 15;
                        this.configuration.Graph.exceedanceLevels[type].lowLowEnabled = false;
                        this.configuration.Graph.exceedanceLevels[type].low = 20;
                        this.configuration.Graph.exceedanceLevels[type].lowEnabled = false;
                        this.configuration.Graph.exceedanceLevels[type].high = 30;
                        this.configuration.Graph.exceedanceLevels[type].highEnabled = false;
                        this.configuration.Graph.exceedanceLevels[type].highHigh = 40;
                        this.configuration.Graph.exceedanceLevels[type].highHighEnabled = false;
                        break;
                }
            }
        }




        /// <summary>
        /// Saved nowhere, so it returns to true on each graph load.
        /// </summary>
        public void SetConfigurationDisplayUnitData(bool displayUnitData)
        {
            this.configuration.Graph.displayUnitData = displayUnitData;
        }
        public bool GetConfigurationDisplayUnitData()
        {
            return this.configuration.Graph.displayUnitData;
        }


        /// <summary>
        /// Integer zoom mode, default 2, saved as DefaultZooom.
        /// </summary>
        public void SetConfigurationDefaultZoomMode(int defaultZoomMode)
        {
            this.configuration.Graph.defaultZoomMode = defaultZoomMode;
        }
        public int GetConfigurationDefaultZoomMode()
        {
            return this.configuration.Graph.defaultZoomMode;
        }

        /// <summary>
        /// Saved as the text 3D or 2D.
        /// </summary>
        public void SetConfigurationGraphDisplay3D(bool is3D)
        {
            this.configuration.Graph.display3D = is3D;
        }

        /// <summary>
        /// No range check; any integer is stored and saved.
        /// </summary>
        public void SetTransparancyPercentage(int tranparancyPercentage)
        {
            this.configuration.Graph.fillTransparancyPercentage = tranparancyPercentage;
        }

        /// <summary>
        /// Both values change together; the colour is saved by its known name, so an unnamed colour
        /// reloads as Black.
        /// </summary>
        public void SetGrid(bool enabled, Color color)
        {
            this.configuration.Graph.gridEnabled = enabled;
            this.configuration.Graph.gridColor = color;
        }

        /// <summary>
        /// Saved as DisplayYAxisZero, 1 or 0.
        /// </summary>
        public void SetDisplayYAxisZero(bool enabled)
        {
            this.configuration.Graph.displayYAxisZero = enabled;
        }

        public void SetDisplayDaylightSaving(bool enabled)
        {
            this.configuration.Graph.displayDaylighSaving = enabled;
        }

        /// <summary>
        /// Maps codes 0–19 to the twenty fields. Any other code, negative ones included, falls
        /// through to case 19 and returns unitLineType19.
        /// </summary>
        public int GetBaseUnitLineType(int unitCode)
        {
            int unitLineType = 0;
            switch (unitCode)
            {
                case 0: unitLineType = this.configuration.Graph.unitLineType0; break;
                case 1: unitLineType = this.configuration.Graph.unitLineType1; break;
                case 2: unitLineType = this.configuration.Graph.unitLineType2; break;
                case 3: unitLineType = this.configuration.Graph.unitLineType3; break;
                case 4: unitLineType = this.configuration.Graph.unitLineType4; break;
                case 5: unitLineType = this.configuration.Graph.unitLineType5; break;
                case 6: unitLineType = this.configuration.Graph.unitLineType6; break;
                case 7: unitLineType = this.configuration.Graph.unitLineType7; break;
                case 8: unitLineType = this.configuration.Graph.unitLineType8; break;
                case 9: unitLineType = this.configuration.Graph.unitLineType9; break;
                case 10: unitLineType = this.configuration.Graph.unitLineType10; break;
                case 11: unitLineType = this.configuration.Graph.unitLineType11; break;
                case 12: unitLineType = this.configuration.Graph.unitLineType12; break;
                case 13: unitLineType = this.configuration.Graph.unitLineType13; break;
                case 14: unitLineType = this.configuration.Graph.unitLineType14; break;
                case 15: unitLineType = this.configuration.Graph.unitLineType15; break;
                case 16: unitLineType = this.configuration.Graph.unitLineType16; break;
                case 17: unitLineType = this.configuration.Graph.unitLineType17; break;
                case 18: unitLineType = this.configuration.Graph.unitLineType18; break;
                case 19:
                // The default label shares this branch with case 19.
                default:
                    unitLineType = this.configuration.Graph.unitLineType19; break;
            }
            return unitLineType;
        }
        /// <summary>
        /// Codes outside 0–19 are ignored, unlike the getter, which maps them to 19.
        /// </summary>
        public void SetBaseUnitLineType(int unitCode, int lineType)
        {
            switch (unitCode)
            {
                case 0: this.configuration.Graph.unitLineType0 = lineType; break;
                case 1: this.configuration.Graph.unitLineType1 = lineType; break;
                case 2: this.configuration.Graph.unitLineType2 = lineType; break;
                case 3: this.configuration.Graph.unitLineType3 = lineType; break;
                case 4: this.configuration.Graph.unitLineType4 = lineType; break;
                case 5: this.configuration.Graph.unitLineType5 = lineType; break;
                case 6: this.configuration.Graph.unitLineType6 = lineType; break;
                case 7: this.configuration.Graph.unitLineType7 = lineType; break;
                case 8: this.configuration.Graph.unitLineType8 = lineType; break;
                case 9: this.configuration.Graph.unitLineType9 = lineType; break;
                case 10: this.configuration.Graph.unitLineType10 = lineType; break;
                case 11: this.configuration.Graph.unitLineType11 = lineType; break;
                case 12: this.configuration.Graph.unitLineType12 = lineType; break;
                case 13: this.configuration.Graph.unitLineType13 = lineType; break;
                case 14: this.configuration.Graph.unitLineType14 = lineType; break;
                case 15: this.configuration.Graph.unitLineType15 = lineType; break;
                case 16: this.configuration.Graph.unitLineType16 = lineType; break;
                case 17: this.configuration.Graph.unitLineType17 = lineType; break;
                case 18: this.configuration.Graph.unitLineType18 = lineType; break;
                case 19: this.configuration.Graph.unitLineType19 = lineType; break;
                default: break;
            }
        }
        /// <summary>
        /// 0–9 map to the ten fields; any other number returns graphColor9.
        /// </summary>
        public Color GetGraphColor(int graphNumber)
        {
            Color graphColour;

            switch (graphNumber)
            {
                case 0: graphColour = this.configuration.Graph.graphColor0; break;
                case 1: graphColour = this.configuration.Graph.graphColor1; break;
                case 2: graphColour = this.configuration.Graph.graphColor2; break;
                case 3: graphColour = this.configuration.Graph.graphColor3; break;
                case 4: graphColour = this.configuration.Graph.graphColor4; break;
                case 5: graphColour = this.configuration.Graph.graphColor5; break;
                case 6: graphColour = this.configuration.Graph.graphColor6; break;
                case 7: graphColour = this.configuration.Graph.graphColor7; break;
                case 8: graphColour = this.configuration.Graph.graphColor8; break;
                case 9: graphColour = this.configuration.Graph.graphColor9; break;
                default: graphColour = this.configuration.Graph.graphColor9; break;
            }

            return graphColour;
        }
        /// <summary>
        /// Numbers outside 0–9 are ignored.
        /// </summary>
        public void SetGraphColor(int graphNumber, Color color)
        {
            switch (graphNumber)
            {
                case 0: this.configuration.Graph.graphColor0 = color; break;
                case 1: this.configuration.Graph.graphColor1 = color; break;
                case 2: this.configuration.Graph.graphColor2 = color; break;
                case 3: this.configuration.Graph.graphColor3 = color; break;
                case 4: this.configuration.Graph.graphColor4 = color; break;
                case 5: this.configuration.Graph.graphColor5 = color; break;
                case 6: this.configuration.Graph.graphColor6 = color; break;
                case 7: this.configuration.Graph.graphColor7 = color; break;
                case 8: this.configuration.Graph.graphColor8 = color; break;
                case 9: this.configuration.Graph.graphColor9 = color; break;

            }
        }
        /// <summary>
        /// The width and colour accessors below act on the style shared by all unit types, one per
        /// level; widths are not range-checked.
        /// </summary>
        public int GetGraphExceedanceLowLowLineWidth()
        {
            return this.configuration.Graph.exceedanceLevelsLineWidthLowLow;
        }
        public void SetGraphExceedanceLowLowLineWidth(int lineWidth)
        {
            this.configuration.Graph.exceedanceLevelsLineWidthLowLow = lineWidth;
        }
        public int GetGraphExceedanceLowLineWidth()
        {
            return this.configuration.Graph.exceedanceLevelsLineWidthLow;
        }
        public void SetGraphExceedanceLowLineWidth(int lineWidth)
        {
            this.configuration.Graph.exceedanceLevelsLineWidthLow = lineWidth;
        }
        public int GetGraphExceedanceHighLineWidth()
        {
            return this.configuration.Graph.exceedanceLevelsLineWidthHigh;
        }
        public void SetGraphExceedanceHighLineWidth(int lineWidth)
        {
            this.configuration.Graph.exceedanceLevelsLineWidthHigh = lineWidth;
        }
        public int GetGraphExceedanceHighHighLineWidth()
        {
            return this.configuration.Graph.exceedanceLevelsLineWidthHighHigh;
        }
        public void SetGraphExceedanceHighHighLineWidth(int lineWidth)
        {
            this.configuration.Graph.exceedanceLevelsLineWidthHighHigh = lineWidth;
        }
        public Color GetGraphExceedanceLowLowColour()
        {
            return this.configuration.Graph.exceedanceLevelsColorLowLow;
        }
        public void SetGraphExceedanceLowLowColour(Color color)
        {
            this.configuration.Graph.exceedanceLevelsColorLowLow = color;
        }
        public Color GetGraphExceedanceLowColour()
        {
            return this.configuration.Graph.exceedanceLevelsColorLow;
        }
        public void SetGraphExceedanceLowColour(Color color)
        {
            this.configuration.Graph.exceedanceLevelsColorLow = color;
        }
        public Color GetGraphExceedanceHighColour()
        {
            return this.configuration.Graph.exceedanceLevelsColorHigh;
        }
        public void SetGraphExceedanceHighColour(Color color)
        {
            this.configuration.Graph.exceedanceLevelsColorHigh = color;
        }
        public Color GetGraphExceedanceHighHighColour()
        {
            return this.configuration.Graph.exceedanceLevelsColorHighHigh;
        }
        public void SetGraphExceedanceHighHighColour(Color color)
        {
            this.configuration.Graph.exceedanceLevelsColorHighHigh = color;
        }


        /// <summary>
        /// Checked against the exceedanceLevels length, so an invalid unit type returns 0 rather
        /// than throwing. exceedanceLevels must already be allocated by a graph load or its
        /// defaults.
        /// </summary>
        public float GetGraphExceedanceLowLow(int unitType)
        {
            float level = 0;

            if (unitType >= 0 && unitType < this.configuration.Graph.exceedanceLevels.Length)
            {
                level = this.configuration.Graph.exceedanceLevels[unitType].lowLow;
            }
            return level;
        }

        /// <summary>
        /// Invalid unit types are ignored without notice.
        /// </summary>
        public void SetGraphExceedanceLowLow(int unitType, float level)
        {
            if (unitType >= 0 && unitType < this.configuration.Graph.exceedanceLevels.Length)
            {
                this.configuration.Graph.exceedanceLevels[unitType].lowLow = level;
            }
        }

        /// <summary>
        /// An invalid unit type returns false.
        /// </summary>
        public bool GetGraphExceedanceLowLowEnabled(int unitType)
        {
            bool enabled = false;

            if (unitType >= 0 && unitType < this.configuration.Graph.exceedanceLevels.Length)
            {
                enabled = this.configuration.Graph.exceedanceLevels[unitType].lowLowEnabled;
            }
            return enabled;
        }

        /// <summary>
        /// Same bounds rule as the other exceedance setters.
        /// </summary>
        public void SetGraphExceedanceLowLowEnabled(int unitType, bool enabled)
        {
            if (unitType >= 0 && unitType < this.configuration.Graph.exceedanceLevels.Length)
            {
                this.configuration.Graph.exceedanceLevels[unitType].lowLowEnabled = enabled;
            }
        }


        /// <summary>
        /// Returns 0 for an invalid unit type, like the low-low getter.
        /// </summary>
        public float GetGraphExceedanceLow(int unitType)
        {
            float level = 0;

            if (unitType >= 0 && unitType < this.configuration.Graph.exceedanceLevels.Length)
            {
                level = this.configuration.Graph.exceedanceLevels[unitType].low;
            }
            return level;
        }

        public void SetGraphExceedanceLow(int unitType, float level)
        {
            if (unitType >= 0 && unitType < this.configuration.Graph.exceedanceLevels.Length)
            {
                this.configuration.Graph.exceedanceLevels[unitType].low = level;
            }
        }

        public bool GetGraphExceedanceLowEnabled(int unitType)
        {
            bool enabled = false;

            if (unitType >= 0 && unitType < this.configuration.Graph.exceedanceLevels.Length)
            {
                enabled = this.configuration.Graph.exceedanceLevels[unitType].lowEnabled;
            }
            return enabled;
        }

        public void SetGraphExceedanceLowEnabled(int unitType, bool enabled)
        {
            if (unitType >= 0 && unitType < this.configuration.Graph.exceedanceLevels.Length)
            {
                this.configuration.Graph.exceedanceLevels[unitType].lowEnabled = enabled;
            }
        }

        /// <summary>
        /// Returns 0 for an invalid unit type.
        /// </summary>
        public float GetGraphExceedanceHigh(int unitType)
        {
            float level = 0;

            if (unitType >= 0 && unitType < this.configuration.Graph.exceedanceLevels.Length)
            {
                level = this.configuration.Graph.exceedanceLevels[unitType].high;
            }
            return level;
        }

        public void SetGraphExceedanceHigh(int unitType, float level)
        {
            if (unitType >= 0 && unitType < this.configuration.Graph.exceedanceLevels.Length)
            {
                this.configuration.Graph.exceedanceLevels[unitType].high = level;
            }
        }

        public bool GetGraphExceedanceHighEnabled(int unitType)
        {
            bool enabled = false;

            if (unitType >= 0 && unitType < this.configuration.Graph.exceedanceLevels.Length)
            {
                enabled = this.configuration.Graph.exceedanceLevels[unitType].highEnabled;
            }
            return enabled;
        }

        public void SetGraphExceedanceHighEnabled(int unitType, bool enabled)
        {
            if (unitType >= 0 && unitType < this.configuration.Graph.exceedanceLevels.Length)
            {
                this.configuration.Graph.exceedanceLevels[unitType].highEnabled = enabled;
            }
        }

        /// <summary>
        /// Returns 0 for an invalid unit type.
        /// </summary>
        public float GetGraphExceedanceHighHigh(int unitType)
        {
            float level = 0;

            if (unitType >= 0 && unitType < this.configuration.Graph.exceedanceLevels.Length)
            {
                level = this.configuration.Graph.exceedanceLevels[unitType].highHigh;
            }
            return level;
        }

        public void SetGraphExceedanceHighHigh(int unitType, float level)
        {
            if (unitType >= 0 && unitType < this.configuration.Graph.exceedanceLevels.Length)
            {
                this.configuration.Graph.exceedanceLevels[unitType].highHigh = level;
            }
        }

        public bool GetGraphExceedanceHighHighEnabled(int unitType)
        {
            bool enabled = false;

            if (unitType >= 0 && unitType < this.configuration.Graph.exceedanceLevels.Length)
            {
                enabled = this.configuration.Graph.exceedanceLevels[unitType].highHighEnabled;
            }
            return enabled;
        }

        public void SetGraphExceedanceHighHighEnabled(int unitType, bool enabled)
        {
            if (unitType >= 0 && unitType < this.configuration.Graph.exceedanceLevels.Length)
            {
                this.configuration.Graph.exceedanceLevels[unitType].highHighEnabled = enabled;
            }
        }

        /// <summary>
        /// Stored as given and saved as name1.
        /// </summary>
        public void SetDatabaseName1(string databaseName)
        {
            this.configuration.Database1.databaseName = databaseName;
        }

        /// <summary>
        /// Keeps a ten-entry, most-recent-first history of earlier paths. If the new path differs
        /// from the current one, it is first removed from the history if present, with later
        /// entries moving up one and the last slot emptied. Then every entry moves down one slot,
        /// dropping the oldest, and the current path goes into slot 0 before the new path becomes
        /// current. Example: with current P and history A, B, C…, setting B gives current B and
        /// history P, A, C…. Setting the current path again changes nothing.
        /// </summary>
        public void SetDatabasePath1(string databasePath)
        {
            if (this.configuration.Database1.databasePath != databasePath)
            {
                // path has been comitted
                int i = 0;
                // first check to see if it is already a history, if so then remove it from the list so we can rearrange
                for (i = 0; i < 10; i++)
                {
                    // The comparison is exact and case-sensitive, so paths that differ only in
                    // case or in a trailing backslash are kept as separate entries.
                    if (databasePath == this.GetDatabasePath1History(i))
                    {
                        // shuffle up everywards from here
                        for (; i < 9; i++)
                        {
                            string moveString = this.GetDatabasePath1History(i + 1);
                            this.SetDatabasePath1History(i, moveString);
                        }
                        // clear the last
                        this.SetDatabasePath1History(9, "");
                        // Setting i to 10 stops the outer loop after the first match; the loop's
                        // i++ then takes it to 11.
                        i = 10; // end for loop
                    }
                }
                // now shuffle all down 1 and put the old one in the top place
                for (i = 9; i > 0; i--)
                {
                    // Walks from the oldest slot toward the newest, so each move copies a value
                    // that has not yet been overwritten; the value in slot 9 is lost.
                    string moveString = this.GetDatabasePath1History(i - 1);
                    this.SetDatabasePath1History(i, moveString);
                }
                // The path being replaced goes to the top of the history.
                string oldString = this.configuration.Database1.databasePath;
                this.SetDatabasePath1History(0, oldString);

                // set the new path
                this.configuration.Database1.databasePath = databasePath;
            }
        }

        public void SetDatabaseName2(string databaseName)
        {
            this.configuration.Database2.databaseName = databaseName;
        }

        /// <summary>
        /// Same history rules as SetDatabasePath1, applied to the second database slot.
        /// </summary>
        public void SetDatabasePath2(string databasePath)
        {
            if (this.configuration.Database2.databasePath != databasePath)
            {
                // path has been comitted
                int i = 0;
                // first check to see if it is already a history, if so then remove it from the list so we can rearrange
                for (i = 0; i < 10; i++)
                {
                    if (databasePath == this.GetDatabasePath2History(i))
                    {
                        // shuffle up everywards from here
                        for (; i < 9; i++)
                        {
                            string moveString = this.GetDatabasePath2History(i + 1);
                            this.SetDatabasePath2History(i, moveString);
                        }
                        // clear the last
                        this.SetDatabasePath2History(9, "");
                        i = 10; // end for loop
                    }
                }
                // now shuffle all down 1 and put the old one in the top place
                for (i = 9; i > 0; i--)
                {
                    string moveString = this.GetDatabasePath2History(i - 1);
                    this.SetDatabasePath2History(i, moveString);
                }
                string oldString = this.configuration.Database2.databasePath;
                this.SetDatabasePath2History(0, oldString);

                // set the new path
                this.configuration.Database2.databasePath = databasePath;
            }
        }


        /// <summary>
        /// No check here. An empty value is replaced with the default at the next ValidatePaths
        /// call, which each general save makes first.
        /// </summary>
        public void SetExportLMARSPath(string exportPath)
        {
            this.configuration.Export.LmarsExportPath = exportPath;
        }

        public void SetExportCSVPath(string exportPath)
        {
            this.configuration.Export.CsvExportPath = exportPath;
        }
        public void SetExportWESNETPath(string exportPath)
        {
            this.configuration.Export.WesnetExportPath = exportPath;
        }
        public void SetExportCSVMultipleFilesPath(string exportPath)
        {
            this.configuration.Export.CsvMultipleFilesExportPath = exportPath;
        }
        /// <summary>
        /// Changes createExportDataOnImport, which is not in the general file. It therefore lasts
        /// only until the next general load resets it (true for main, false for secondary).
        /// </summary>
        public void SetExportOnMergeMain(bool doExport)
        {
            this.configuration.Database1.createExportDataOnImport = doExport;
        }
        public void SetExportOnMergeSecondary(bool doExport)
        {
            this.configuration.Database2.createExportDataOnImport = doExport;
        }

        /// <summary>
        /// Saved as AlwaysDirectLogger, 1 or 0; the default is false.
        /// </summary>
        public void SetCommsAlwaysDirect(bool alwaysDirect)
        {
            this.configuration.Communications.AlwaysDirect = alwaysDirect;
        }
        public bool GetCommsAlwaysDirect()
        {
            return this.configuration.Communications.AlwaysDirect;
        }

        /// <summary>
        /// Not saved; the general defaults reset it to 1.
        /// </summary>
        public void SetBaseUnitsType(int baseType)
        {
            this.configuration.Units.unitsBaseType = baseType;
        }

        /// <summary>
        /// Saved as GraphFileSelectMode.
        /// </summary>
        public FileOpenMode GetGraphFileOpenMode()
        {
            return this.configuration.FileSelection.GraphFileOpenMode;
        }

        public void SetGraphFileOpenMode(FileOpenMode openMode)
        {
            this.configuration.FileSelection.GraphFileOpenMode = openMode;
        }

        public DataSelectionMethod GetGraphFileSelectionMode()
        {
            return this.configuration.FileSelection.DataPeriod.DataSelectionMode;
        }

        public void SetGraphFileSelectionMode(DataSelectionMethod dataSelectionMode)
        {
            this.configuration.FileSelection.DataPeriod.DataSelectionMode = dataSelectionMode;
        }

        public int GetGraphFileSelectionDayCount()
        {
            return this.configuration.FileSelection.DataPeriod.DataSelectionDayCount;
        }

        /// <summary>
        /// Zero and negative counts are ignored, and the previous count stays.
        /// </summary>
        public void SetGraphFileSelectionDayCount(int dayCount)
        {
            if (dayCount > 0)
            {
                this.configuration.FileSelection.DataPeriod.DataSelectionDayCount = dayCount;
            }
        }

        /// <summary>
        /// From, start and end dates are stored as separate ints and saved as dd/mm/yyyy. No date
        /// validation is done in these accessors.
        /// </summary>
        public void GetGraphFileSelectionFromDate(out int day, out int month, out int year)
        {
            day = this.configuration.FileSelection.DataPeriod.FromDateDay;
            month = this.configuration.FileSelection.DataPeriod.FromDateMonth;
            year = this.configuration.FileSelection.DataPeriod.FromDateYear;
        }

        public void SetGraphFileSelectionFromDate(int day, int month, int year)
        {
            this.configuration.FileSelection.DataPeriod.FromDateDay = day;
            this.configuration.FileSelection.DataPeriod.FromDateMonth = month;
            this.configuration.FileSelection.DataPeriod.FromDateYear = year;
        }

        public void GetGraphFileSelectionStartDate(out int day, out int month, out int year)
        {
            day = this.configuration.FileSelection.DataPeriod.StartDateDay;
            month = this.configuration.FileSelection.DataPeriod.StartDateMonth;
            year = this.configuration.FileSelection.DataPeriod.StartDateYear;
        }

        public void SetGraphFileSelectionStartDate(int day, int month, int year)
        {
            this.configuration.FileSelection.DataPeriod.StartDateDay = day;
            this.configuration.FileSelection.DataPeriod.StartDateMonth = month;
            this.configuration.FileSelection.DataPeriod.StartDateYear = year;
        }

        /// <summary>
        /// The argument order is second, minute, hour. Start and end times are not written to the
        /// general file, and the defaults set them to 0, so after a reload a period starts and ends
        /// at midnight.
        /// </summary>
        public void GetGraphFileSelectionStartTime(out int second, out int minute, out int hour)
        {
            second = this.configuration.FileSelection.DataPeriod.StartDateSecond;
            minute = this.configuration.FileSelection.DataPeriod.StartDateMinute;
            hour = this.configuration.FileSelection.DataPeriod.StartDateHour;
        }

        public void SetGraphFileSelectionStartTime(int second, int minute, int hour)
        {
            this.configuration.FileSelection.DataPeriod.StartDateSecond = second;
            this.configuration.FileSelection.DataPeriod.StartDateMinute = minute;
            this.configuration.FileSelection.DataPeriod.StartDateHour = hour;
        }

        public void GetGraphFileSelectionEndDate(out int day, out int month, out int year)
        {
            day = this.configuration.FileSelection.DataPeriod.EndDateDay;
            month = this.configuration.FileSelection.DataPeriod.EndDateMonth;
            year = this.configuration.FileSelection.DataPeriod.EndDateYear;
        }

        public void SetGraphFileSelectionEndDate(int day, int month, int year)
        {
            this.configuration.FileSelection.DataPeriod.EndDateDay = day;
            this.configuration.FileSelection.DataPeriod.EndDateMonth = month;
            this.configuration.FileSelection.DataPeriod.EndDateYear = year;
        }

        public void GetGraphFileSelectionEndTime(out int second, out int minute, out int hour)
        {
            second = this.configuration.FileSelection.DataPeriod.EndDateSecond;
            minute = this.configuration.FileSelection.DataPeriod.EndDateMinute;
            hour = this.configuration.FileSelection.DataPeriod.EndDateHour;
        }

        public void SetGraphFileSelectionEndTime(int second, int minute, int hour)
        {
            this.configuration.FileSelection.DataPeriod.EndDateSecond = second;
            this.configuration.FileSelection.DataPeriod.EndDateMinute = minute;
            this.configuration.FileSelection.DataPeriod.EndDateHour = hour;
        }

        /// <summary>
        /// Returns the file-selection period held in the configuration.
        /// </summary>
        public DataPeriodSelection GetDataOpenFilePeriod()
        {
            return this.configuration.FileSelection.DataPeriod;
        }

        /// <summary>
        /// Saved as ExportSelectionMode; the default is byFile.
        /// </summary>
        public DataSelectionMethod GetDataExportMode()
        {
            return this.configuration.Export.DataPeriod.DataSelectionMode;
        }

        public void SetDataExportMode(DataSelectionMethod dataSelectionMode)
        {
            this.configuration.Export.DataPeriod.DataSelectionMode = dataSelectionMode;
        }

        public int GetDataExportDayCount()
        {
            return this.configuration.Export.DataPeriod.DataSelectionDayCount;
        }

        /// <summary>
        /// Zero and negative counts are ignored, as for the graph selection.
        /// </summary>
        public void SetDataExportDayCount(int dayCount)
        {
            if (dayCount > 0)
            {
                this.configuration.Export.DataPeriod.DataSelectionDayCount = dayCount;
            }
        }

        public void GetDataExportFromDate(out int day, out int month, out int year)
        {
            day = this.configuration.Export.DataPeriod.FromDateDay;
            month = this.configuration.Export.DataPeriod.FromDateMonth;
            year = this.configuration.Export.DataPeriod.FromDateYear;
        }

        public void SetDataExportFromDate(int day, int month, int year)
        {
            this.configuration.Export.DataPeriod.FromDateDay = day;
            this.configuration.Export.DataPeriod.FromDateMonth = month;
            this.configuration.Export.DataPeriod.FromDateYear = year;
        }

        public void GetDataExportStartDate(out int day, out int month, out int year)
        {
            day = this.configuration.Export.DataPeriod.StartDateDay;
            month = this.configuration.Export.DataPeriod.StartDateMonth;
            year = this.configuration.Export.DataPeriod.StartDateYear;
        }

        public void SetDataExportStartDate(int day, int month, int year)
        {
            this.configuration.Export.DataPeriod.StartDateDay = day;
            this.configuration.Export.DataPeriod.StartDateMonth = month;
            this.configuration.Export.DataPeriod.StartDateYear = year;
        }

        public void GetDataExportStartTime(out int second, out int minute, out int hour)
        {
            second = this.configuration.Export.DataPeriod.StartDateSecond;
            minute = this.configuration.Export.DataPeriod.StartDateMinute;
            hour = this.configuration.Export.DataPeriod.StartDateHour;
        }

        public void SetDataExportStartTime(int second, int minute, int hour)
        {
            this.configuration.Export.DataPeriod.StartDateSecond = second;
            this.configuration.Export.DataPeriod.StartDateMinute = minute;
            this.configuration.Export.DataPeriod.StartDateHour = hour;
        }

        public void GetDataExportEndDate(out int day, out int month, out int year)
        {
            day = this.configuration.Export.DataPeriod.EndDateDay;
            month = this.configuration.Export.DataPeriod.EndDateMonth;
            year = this.configuration.Export.DataPeriod.EndDateYear;
        }

        public void SetDataExportEndDate(int day, int month, int year)
        {
            this.configuration.Export.DataPeriod.EndDateDay = day;
            this.configuration.Export.DataPeriod.EndDateMonth = month;
            this.configuration.Export.DataPeriod.EndDateYear = year;
        }

        public void GetDataExportEndTime(out int second, out int minute, out int hour)
        {
            second = this.configuration.Export.DataPeriod.EndDateSecond;
            minute = this.configuration.Export.DataPeriod.EndDateMinute;
            hour = this.configuration.Export.DataPeriod.EndDateHour;
        }

        public void SetDataExportEndTime(int second, int minute, int hour)
        {
            this.configuration.Export.DataPeriod.EndDateSecond = second;
            this.configuration.Export.DataPeriod.EndDateMinute = minute;
            this.configuration.Export.DataPeriod.EndDateHour = hour;
        }

        /// <summary>
        /// Returns the export period held in the configuration.
        /// </summary>
        public DataPeriodSelection GetDataExportFilePeriod()
        {
            return this.configuration.Export.DataPeriod;
        }

        /// <summary>
        /// Saved as DownloadedDataDisplayMode and reset to removeAllOnNewGraphPage by the general
        /// defaults.
        /// </summary>
        public DownloadedDataDisplayMethod GetDownloadedDataDisplayMode()
        {
            return this.configuration.FileSelection.DownloadedDataDisplayMode;
        }
        public void SetDownloadedDataDisplayMode(DownloadedDataDisplayMethod downloadedDataDisplayMode)
        {
            this.configuration.FileSelection.DownloadedDataDisplayMode = downloadedDataDisplayMode;
        }

        /// <summary>
        /// Defaults to true and is saved as ApplyGPSTimeCorrection.
        /// </summary>
        public bool GetTransientApplyGPSTime()
        {
            return this.configuration.FileSelection.ApplyTransientGPSTimeCorrection;
        }

        public void SetTransientApplyGPSTime(bool apply)
        {
            this.configuration.FileSelection.ApplyTransientGPSTimeCorrection = apply;
        }

        /// <summary>
        /// Integer saved under the LoggerTime element; the default is 0.
        /// </summary>
        public int GetLoggerTimeMode()
        {
            return this.configuration.LoggerConfiguration.loggerTimeMode;
        }
        public void SetLoggerTimeMode(int loggerTimeMode)
        {
            this.configuration.LoggerConfiguration.loggerTimeMode = loggerTimeMode;
        }

        /// <summary>
        /// Integer saved as ConfigurationMode under LoggerConfiguration; the default is 0.
        /// </summary>
        public int GetDefaultLoggerConfigurationMethod()
        {
            return this.configuration.LoggerConfiguration.loggerConfigurationMethod;
        }
        public void SetDefaultLoggerConfigurationMethod(int configurationMethod)
        {
            this.configuration.LoggerConfiguration.loggerConfigurationMethod = configurationMethod;
        }

        /// <summary>
        /// Saved as DisplayTimeCorrectionPrompt; only the exact text 0 loads as false.
        /// </summary>
        public bool GetDisplayDataDnldTimeErrorDlg()
        {
            return this.configuration.LoggerConfiguration.displayTimeErrorOnDownload;
        }
        public void SetDisplayDataDnldTimeErrorDlg(bool displayTimeErrorOnDownload)
        {
            this.configuration.LoggerConfiguration.displayTimeErrorOnDownload = displayTimeErrorOnDownload;
        }

        /// <summary>
        /// Defaults: Advanced mode, port names hidden, download properties 0, full access for both
        /// configuration types, protocol 0 (gcrrlog through GetSWProtocol), quick start not allowed
        /// and a fixed map key string. LoadSoftwareModeConfiguration calls this before reading.
        /// </summary>
        public void SetDefaultSoftwareModeConfiguration()
        {
            this.configuration.CyvirelMode.mode = SoftwareModes.Advanced;

            this.configuration.CyvirelMode.displayPortNames = false;
            this.configuration.CyvirelMode.displayDownloadDataProperties = 0;

            this.configuration.CyvirelMode.telemetryConfigurationAccessLevel = LoggerConfigurationAccessLevels.Full;
            this.configuration.CyvirelMode.controllerConfigurationAccessLevel = LoggerConfigurationAccessLevels.Full;

            this.configuration.CyvirelMode.protocol = 0;
            this.configuration.CyvirelMode.allowquickstart = false;
            // With allowquickstart false here, GetAlwaysShowQuickStart returns false until a mode
            // file sets QuickStart to a nonzero value.
            this.configuration.CyvirelMode.googleMapsKey = "mapkey";
        }

        /// <summary>
        /// silo stores 1; every other value stores 0.
        /// </summary>
        public void SetSwProtocol(SWProtocol protocol)
        {
            switch (protocol)
            {
                case SWProtocol.silo: this.configuration.CyvirelMode.protocol = 1; break;
                default: this.configuration.CyvirelMode.protocol = 0; break;
            }
        }

        /// <summary>
        /// 1 reads as silo; 0 and any other number read as gcrrlog, so a stored 2 comes back as
        /// gcrrlog.
        /// </summary>
        public SWProtocol GetSWProtocol()
        {
            SWProtocol protocol;
            switch (this.configuration.CyvirelMode.protocol)
            {
                case 1: protocol = SWProtocol.silo; break;
                default: protocol = SWProtocol.gcrrlog; break;
            }

            return protocol;
        }

        /// <summary>
        /// Splitter at 220 and unpinned; LoadLayoutConfiguration calls this before reading.
        /// </summary>
        public void SetDefaultLayoutConfiguration()
        {
            this.SetFileSplitDistance(220);
            this.SetFileSplitPinned(false);
        }

        /// <summary>
        /// No range check; the value is saved as SplitPosition.
        /// </summary>
        public void SetFileSplitDistance(int distance)
        {
            this.configuration.Layout.fileSplitterPosition = distance;
        }

        public void SetFileSplitPinned(bool pinned)
        {
            this.configuration.Layout.isPinned = pinned;
        }

        /// <summary>
        /// Resets the report colours, the DG2 levels to 1 and 2, and the daily window to 9000–12600
        /// seconds. The four exceedance arrays are reallocated with two entries: entry 1 gets 15,
        /// 20, 30 and 40 and other entries 1, 2, 3 and 4. It also clears allowFileDelete in the
        /// advanced struct, so every report load resets that flag too.
        /// </summary>
        public void SetDefaultReportsConfiguration()
        {
            this.configuration.Reporting.defaultReportType = 0;
            this.configuration.Reporting.minMaxMinColor = System.Drawing.Color.Blue;
            this.configuration.Reporting.minMaxMaxColor = System.Drawing.Color.Red;
            this.configuration.Reporting.dg2LevelOP2 = 1;
            this.configuration.Reporting.dg2LevelDG2 = 2;
            this.configuration.Reporting.dg2LevelDG2Color = System.Drawing.Color.Red;
            this.configuration.Reporting.dg2LevelOP2Color = System.Drawing.Color.Orange;

            // Sets the array length used by every report exceedance accessor and by the loader's
            // UnitType index.
            int exceedanceMaxCount = 2;


            this.configuration.Reporting.exceedanceLowLevelLow = new float[exceedanceMaxCount];
            this.configuration.Reporting.exceedanceLowLevelHigh = new float[exceedanceMaxCount];
            this.configuration.Reporting.exceedanceHighLevelLow = new float[exceedanceMaxCount];
            this.configuration.Reporting.exceedanceHighLevelHigh = new float[exceedanceMaxCount];


            int i;
            for (i = 0; i < exceedanceMaxCount; i++)
            {
                switch (i)
                {
                    default:
                        this.configuration.Reporting.exceedanceLowLevelLow[i] = 1;
                        this.configuration.Reporting.exceedanceLowLevelHigh[i] = 2;
                        this.configuration.Reporting.exceedanceHighLevelLow[i] = 3;
                        this.configuration.Reporting.exceedanceHighLevelHigh[i] = 4;
                        break;

                    case 1:
                        this.configuration.Reporting.exceedanceLowLevelLow[i] = 15;
                        this.configuration.Reporting.exceedanceLowLevelHigh[i] = 20;
                        this.configuration.Reporting.exceedanceHighLevelLow[i] = 30;
                        this.configuration.Reporting.exceedanceHighLevelHigh[i] = 40;
                        break;
                }
            }

            this.configuration.Reporting.exceedanceLowLevelLowColour = Color.Red;
            this.configuration.Reporting.exceedanceLowLevelHighColour = Color.Orange;
            this.configuration.Reporting.exceedanceHighLevelLowColour = Color.Blue;
            this.configuration.Reporting.exceedanceHighLevelHighColour = Color.Magenta;


            this.configuration.Reporting.dailySummaryTimeWindowStart = 60 * 60 * 2 + 30 * 60; // 2.30am
            this.configuration.Reporting.dailySummaryTimeWindowEnd = 60 * 60 * 3 + 30 * 60; // 3.30am
            // Belongs to the advanced settings, but is reset here as part of the report defaults.
            this.configuration.Advanced.allowFileDelete = false;

        }

        /// <summary>
        /// Integer report type; saved as TypeCode.
        /// </summary>
        public int GetDefaultReportType()
        {
            return this.configuration.Reporting.defaultReportType;
        }
        public void SetDefaultReportType(int reportType)
        {
            this.configuration.Reporting.defaultReportType = reportType;
        }


        /// <summary>
        /// Min and max colours are saved by known name, so a colour without one reloads as Black.
        /// </summary>
        public Color GetMinMaxColourMin()
        {
            return this.configuration.Reporting.minMaxMinColor;
        }
        public void SetMinMaxColourMin(Color colour)
        {
            this.configuration.Reporting.minMaxMinColor = colour;
        }
        public Color GetMinMaxColourMax()
        {
            return this.configuration.Reporting.minMaxMaxColor;
        }
        public void SetMinMaxColourMax(Color colour)
        {
            this.configuration.Reporting.minMaxMaxColor = colour;
        }

        /// <summary>
        /// The setter takes a double and narrows it to float, so precision beyond float is lost.
        /// </summary>
        public float Getdg2LevelOP2() { return this.configuration.Reporting.dg2LevelOP2; }
        /// <summary>
        /// A double such as 1.23456789 is stored as the nearest float.
        /// </summary>
        public void Setdg2LevelOP2(double level)
        {
            this.configuration.Reporting.dg2LevelOP2 = (float)level;
        }

        public Color Getdg2ColourOP2() { return this.configuration.Reporting.dg2LevelOP2Color; }
        public void Setdg2ColourOP2(Color colour)
        {
            this.configuration.Reporting.dg2LevelOP2Color = colour;
        }

        public float Getdg2LevelDG2() { return this.configuration.Reporting.dg2LevelDG2; }
        public void Setdg2LevelDG2(double level)
        {
            this.configuration.Reporting.dg2LevelDG2 = (float)level;
        }

        public Color Getdg2ColourDG2() { return this.configuration.Reporting.dg2LevelDG2Color; }
        public void Setdg2ColourDG2(Color colour)
        {
            this.configuration.Reporting.dg2LevelDG2Color = colour;
        }

        /// <summary>
        /// The four exceedance colours are shared by all unit types and saved by known name.
        /// </summary>
        public Color GetExceedanceLowLevelLowColour() { return this.configuration.Reporting.exceedanceLowLevelLowColour; }
        public void SetExceedanceLowLevelLowColour(Color colour)
        {
            this.configuration.Reporting.exceedanceLowLevelLowColour = colour;
        }
        public Color GetExceedanceLowLevelHighColour() { return this.configuration.Reporting.exceedanceLowLevelHighColour; }
        public void SetExceedanceLowLevelHighColour(Color colour)
        {
            this.configuration.Reporting.exceedanceLowLevelHighColour = colour;
        }

        public Color GetExceedanceHighLevelLowColour() { return this.configuration.Reporting.exceedanceHighLevelLowColour; }
        public void SetExceedanceHighLevelLowColour(Color colour)
        {
            this.configuration.Reporting.exceedanceHighLevelLowColour = colour;
        }
        public Color GetExceedanceHighLevelHighColour() { return this.configuration.Reporting.exceedanceHighLevelHighColour; }
        public void SetExceedanceHighLevelHighColour(Color colour)
        {
            this.configuration.Reporting.exceedanceHighLevelHighColour = colour;
        }

        /// <summary>
        /// The index is checked against this array's own length, so an invalid sensor type returns
        /// 0. The array must have been allocated by SetDefaultReportsConfiguration or a report
        /// load.
        /// </summary>
        public float GetExceedanceLowLevelLow(int sensorType)
        {
            float level = 0;

            if (sensorType >= 0 && sensorType < this.configuration.Reporting.exceedanceLowLevelLow.Length)
            {
                level = this.configuration.Reporting.exceedanceLowLevelLow[sensorType];
            }
            return level;
        }

        /// <summary>
        /// Invalid sensor types are ignored.
        /// </summary>
        public void SetExceedanceLowLevelLow(int sensorType, float level)
        {
            if (sensorType >= 0 && sensorType < this.configuration.Reporting.exceedanceLowLevelLow.Length)
            {
                this.configuration.Reporting.exceedanceLowLevelLow[sensorType] = level;
            }
        }

        /// <summary>
        /// Same bounds rule, checked against its own array.
        /// </summary>
        public float GetExceedanceLowLevelHigh(int sensorType)
        {
            float level = 0;

            if (sensorType >= 0 && sensorType < this.configuration.Reporting.exceedanceLowLevelHigh.Length)
            {
                level = this.configuration.Reporting.exceedanceLowLevelHigh[sensorType];
            }
            return level;
        }

        public void SetExceedanceLowLevelHigh(int sensorType, float level)
        {
            if (sensorType >= 0 && sensorType < this.configuration.Reporting.exceedanceLowLevelHigh.Length)
            {
                this.configuration.Reporting.exceedanceLowLevelHigh[sensorType] = level;
            }
        }

        public float GetExceedanceHighLevelLow(int sensorType)
        {
            float level = 0;

            if (sensorType >= 0 && sensorType < this.configuration.Reporting.exceedanceHighLevelLow.Length)
            {
                level = this.configuration.Reporting.exceedanceHighLevelLow[sensorType];
            }
            return level;
        }

        public void SetExceedanceHighLevelLow(int sensorType, float level)
        {
            if (sensorType >= 0 && sensorType < this.configuration.Reporting.exceedanceHighLevelLow.Length)
            {
                this.configuration.Reporting.exceedanceHighLevelLow[sensorType] = level;
            }
        }

        public float GetExceedanceHighLevelHigh(int sensorType)
        {
            float level = 0;

            if (sensorType >= 0 && sensorType < this.configuration.Reporting.exceedanceHighLevelHigh.Length)
            {
                level = this.configuration.Reporting.exceedanceHighLevelHigh[sensorType];
            }
            return level;
        }

        public void SetExceedanceHighLevelHigh(int sensorType, float level)
        {
            if (sensorType >= 0 && sensorType < this.configuration.Reporting.exceedanceHighLevelHigh.Length)
            {
                this.configuration.Reporting.exceedanceHighLevelHigh[sensorType] = level;
            }
        }

        /// <summary>
        /// Seconds since midnight; the default is 9000.
        /// </summary>
        public int GetDailySummaryTimeWindowStart()
        {
            return this.configuration.Reporting.dailySummaryTimeWindowStart;
        }

        /// <summary>
        /// Stored as given, with no range check.
        /// </summary>
        public void SetDailySummaryTimeWindowStart(int startTimeSeconds)
        {
            this.configuration.Reporting.dailySummaryTimeWindowStart = startTimeSeconds;
        }
        /// <summary>
        /// Array order is seconds, minutes, hours: {15, 45, 1} gives 1*3600 + 45*60 + 15 = 6315
        /// seconds. At least three entries are required. There is no range check, so 25 hours is
        /// stored as given.
        /// </summary>
        public void SetDailySummaryTimeWindowStart(int[] timeArray)
        {
            this.configuration.Reporting.dailySummaryTimeWindowStart = timeArray[2] * 60 * 60 + timeArray[1] * 60 + timeArray[0];
        }

        public int GetDailySummaryTimeWindowEnd()
        {
            return this.configuration.Reporting.dailySummaryTimeWindowEnd;
        }
        /// <summary>
        /// Seconds since midnight, stored as given; the default is 12600.
        /// </summary>
        public void SetDailySummaryTimeWindowEnd(int endTimeSeconds)
        {
            this.configuration.Reporting.dailySummaryTimeWindowEnd = endTimeSeconds;
        }

        /// <summary>
        /// Same conversion as the start overload: index 2 hours, 1 minutes, 0 seconds.
        /// </summary>
        public void SetDailySummaryTimeWindowEnd(int[] timeArray)
        {
            this.configuration.Reporting.dailySummaryTimeWindowEnd = timeArray[2] * 60 * 60 + timeArray[1] * 60 + timeArray[0];
        }

        /// <summary>
        /// Reset to false by SetDefaultReportsConfiguration and not saved to any file.
        /// </summary>
        public bool GetAdvanedAllowFileDelete() { return this.configuration.Advanced.allowFileDelete; }
        public void SetAdvanedAllowFileDelete(bool allowDelete) { this.configuration.Advanced.allowFileDelete = allowDelete; }

        /// <summary>
        /// No images, all disabled, scaling 100 percent. Called by the general load before reading.
        /// </summary>
        public void SetDefaultPrintingConfiguration()
        {
            this.configuration.Printing.headerImageFileLeft = "";
            this.configuration.Printing.headerImageFileLeftEnable = false;
            this.configuration.Printing.headerImageFileLeftScalingPercentage = 100;

            this.configuration.Printing.headerImageFileCenter = "";
            this.configuration.Printing.headerImageFileCenterEnable = false;
            this.configuration.Printing.headerImageFileCenterScalingPercentage = 100;

            this.configuration.Printing.headerImageFileRight = "";
            this.configuration.Printing.headerImageFileRightEnable = false;
            this.configuration.Printing.headerImageFileRightScalingPercentage = 100;

        }

        /// <summary>
        /// Each header accessor returns or sets all three parts of one slot at once; the percentage
        /// is not range-checked.
        /// </summary>
        public void GetPrintingHeaderImageLeft(out bool enabled, out string imageFilename, out int scalingPercentage)
        {
            enabled = this.configuration.Printing.headerImageFileLeftEnable;
            imageFilename = this.configuration.Printing.headerImageFileLeft;
            scalingPercentage = this.configuration.Printing.headerImageFileLeftScalingPercentage;
        }
        public void SetPrintingHeaderImageLeft(bool enabled, string imageFilename, int scalingPercentage)
        {
            this.configuration.Printing.headerImageFileLeftEnable = enabled;
            this.configuration.Printing.headerImageFileLeft = imageFilename;
            this.configuration.Printing.headerImageFileLeftScalingPercentage = scalingPercentage;
        }

        public void GetPrintingHeaderImageCenter(out bool enabled, out string imageFilename, out int scalingPercentage)
        {
            enabled = this.configuration.Printing.headerImageFileCenterEnable;
            imageFilename = this.configuration.Printing.headerImageFileCenter;
            scalingPercentage = this.configuration.Printing.headerImageFileCenterScalingPercentage;
        }
        public void SetPrintingHeaderImageCenter(bool enabled, string imageFilename, int scalingPercentage)
        {
            this.configuration.Printing.headerImageFileCenterEnable = enabled;
            this.configuration.Printing.headerImageFileCenter = imageFilename;
            this.configuration.Printing.headerImageFileCenterScalingPercentage = scalingPercentage;
        }


        public void GetPrintingHeaderImageRight(out bool enabled, out string imageFilename, out int scalingPercentage)
        {
            enabled = this.configuration.Printing.headerImageFileRightEnable;
            imageFilename = this.configuration.Printing.headerImageFileRight;
            scalingPercentage = this.configuration.Printing.headerImageFileRightScalingPercentage;
        }
        public void SetPrintingHeaderImageRight(bool enabled, string imageFilename, int scalingPercentage)
        {
            this.configuration.Printing.headerImageFileRightEnable = enabled;
            this.configuration.Printing.headerImageFileRight = imageFilename;
            this.configuration.Printing.headerImageFileRightScalingPercentage = scalingPercentage;
        }


        /// <summary>
        /// Fixed host, port 25 without SSL, fixed user name and password strings, and the sender
        /// from GetDefaultFromEmailAddress.
        /// </summary>
        public void SetDefaultEmailConfiguration()
        {
            this.configuration.Email.host = "youremailserver.com";
            this.configuration.Email.port = 25;
            this.configuration.Email.ssl = false;
            this.configuration.Email.username = "emailusername";
            this.configuration.Email.password = "emailpassword";

            this.SetDefaultFromEmailAddress();
        }

        /// <summary>
        /// Restores just the sender address, leaving the other email settings as they are.
        /// </summary>
        public void SetDefaultFromEmailAddress()
        {
            this.configuration.Email.from = GetDefaultFromEmailAddress();
        }
        /// <summary>
        /// Returns a constant; the email defaults use it through SetDefaultFromEmailAddress.
        /// </summary>
        public string GetDefaultFromEmailAddress()
        {
            return "datalogger@sender.example";
        }

        /// <summary>
        /// No validation in these accessors. Any host, port or sender text is stored as given and
        /// written to the Email element at the next general save.
        /// </summary>
        public string GetEmailHost() { return this.configuration.Email.host; }
        public void SetEmailHost(string host) { this.configuration.Email.host = host; }
        public int GetEmailPort() { return this.configuration.Email.port; }
        public void SetEmailPort(int port) { this.configuration.Email.port = port; }
        public Boolean GetEmailSSL() { return this.configuration.Email.ssl; }
        public void SetEmailSSL(Boolean ssl) { this.configuration.Email.ssl = ssl; }
        public string GetEmailUsername() { return this.configuration.Email.username; }
        public void SetEmailUsername(string username) { this.configuration.Email.username = username; }
        public string GetEmailPassword() { return this.configuration.Email.password; }
        public void SetEmailPassword(string password) { this.configuration.Email.password = password; }

        public string GetEmailFrom() { return this.configuration.Email.from; }
        public void SetEmailFrom(string from) { this.configuration.Email.from = from; }

        /// <summary>
        /// The folder is the database 1 path plus \_Archive, so this must run after that path is
        /// set; for example D:\Data becomes D:\Data\_Archive. A path ending in a backslash gives a
        /// doubled separator. The age defaults to 365 days.
        /// </summary>
        public void SetDefaultArchiveConfiguration()
        {
            this.configuration.ArchiveData.archiveDataPath = this.configuration.Database1.databasePath;
            this.configuration.ArchiveData.archiveDataPath += "\\_Archive";
            this.configuration.ArchiveData.archiveDataAgeDays = 365;
        }

        public string GetArchivePath() { return this.configuration.ArchiveData.archiveDataPath; }
        public void SetArchivePath(string path) { this.configuration.ArchiveData.archiveDataPath = path; }

        public UInt64 GetArchiveAgeDays() { return this.configuration.ArchiveData.archiveDataAgeDays; }
        public void SetArchiveAgeDays(UInt64 ageDays) { this.configuration.ArchiveData.archiveDataAgeDays = ageDays; }

        /// <summary>
        /// Returns alwaysShow only when the mode file's allowquickstart flag is true, and false
        /// otherwise. The flag is read through GetInstance, but since only the nested singleton
        /// creates an instance, that is this same object.
        /// </summary>
        public bool GetAlwaysShowQuickStart()
        {
            Boolean returnvalue = this.configuration.QuickStart.alwaysShow;
            // Fetching the shared instance here relies on GetInstance returning the object this
            // method runs on.
            var c1 = Configuration.GetInstance();
            GeneralConfiguration cfg = c1.GetConfiguration();
            Boolean allowquickstart = cfg.CyvirelMode.allowquickstart;
            if (allowquickstart == false) return false;

            return returnvalue;
        }
        public void SetAlwaysShowQuickStart(bool alwaysShow)
        {
            this.configuration.QuickStart.alwaysShow = alwaysShow;
        }

        /// <summary>
        /// Never loaded or saved, so it counts only within the current run.
        /// </summary>
        public int GetMapCount()
        {
            return this.configuration.Maps.mapcount;
        }
        /// <summary>
        /// Pre-increment, so it returns the new count: on a count of 0 the first call returns 1.
        /// </summary>
        public int IncrementMapCount()
        {
            return ++this.configuration.Maps.mapcount;
        }

        /// <summary>
        /// The PRV dates are reset by ClearExportOverride and restored from the general file if it
        /// has them.
        /// </summary>
        public void GetPRVPressureOffetPeriodFromDate(out int day, out int month, out int year)
        {
            day = this.configuration.PrvPressureOffetPeriod.datePeriod.fromDateDay;
            month = this.configuration.PrvPressureOffetPeriod.datePeriod.fromDateMonth;
            year = this.configuration.PrvPressureOffetPeriod.datePeriod.fromDateYear;
        }

        /// <summary>
        /// ClearExportOverride calls this with fixed values. The day and month are not validated.
        /// </summary>
        public void SetPRVPressureOffetPeriodtFromDate(int day, int month, int year)
        {
            this.configuration.PrvPressureOffetPeriod.datePeriod.fromDateDay = day;
            this.configuration.PrvPressureOffetPeriod.datePeriod.fromDateMonth = month;
            this.configuration.PrvPressureOffetPeriod.datePeriod.fromDateYear = year;
        }

        public void GetPRVPressureOffetPeriodToDate(out int day, out int month, out int year)
        {
            day = this.configuration.PrvPressureOffetPeriod.datePeriod.toDateDay;
            month = this.configuration.PrvPressureOffetPeriod.datePeriod.toDateMonth;
            year = this.configuration.PrvPressureOffetPeriod.datePeriod.toDateYear;
        }

        public void SetPRVPressureOffetPeriodtToDate(int day, int month, int year)
        {
            this.configuration.PrvPressureOffetPeriod.datePeriod.toDateDay = day;
            this.configuration.PrvPressureOffetPeriod.datePeriod.toDateMonth = month;
            this.configuration.PrvPressureOffetPeriod.datePeriod.toDateYear = year;
        }




        /// <summary>
        /// Parses dd/mm/yyyy hh:mm:ss by fixed positions into a six-entry array ordered seconds,
        /// minutes, hours, day, month, year (indexes 0–5). For example 11/22/3333 44:55:66 gives
        /// {66, 55, 44, 11, 22, 3333}; no field is range-checked. The array needs at least six
        /// entries and the string at least nineteen characters, or an exception is thrown.
        /// </summary>
        public static void GetDateTimeArrayFromFileString(string dateTimeString, int[] dateTimeArray)
        {
            String value;
            value = "";
            value += dateTimeString[0].ToString();
            value += dateTimeString[1].ToString();
            dateTimeArray[3] = Convert.ToInt16(value);

            value = "";
            value += dateTimeString[3].ToString();
            value += dateTimeString[4].ToString();
            dateTimeArray[4] = Convert.ToInt16(value);

            value = "";
            value += dateTimeString[6].ToString();
            value += dateTimeString[7].ToString();
            value += dateTimeString[8].ToString();
            value += dateTimeString[9].ToString();

            dateTimeArray[5] = Convert.ToInt16(value);

            value = "";
            value += dateTimeString[11].ToString();
            value += dateTimeString[12].ToString();
            dateTimeArray[2] = Convert.ToInt16(value);

            value = "";
            value += dateTimeString[14].ToString();
            value += dateTimeString[15].ToString();
            dateTimeArray[1] = Convert.ToInt16(value);

            value = "";
            value += dateTimeString[17].ToString();
            value += dateTimeString[18].ToString();
            dateTimeArray[0] = Convert.ToInt16(value);
        }

        /// <summary>
        /// The reverse of the parser above, for the same six-entry layout. For example {5, 4, 3,
        /// 12, 13, 7} becomes 12/13/2007 03:04:05.
        /// </summary>
        public static void CreateFileDateTimeStringFromArray(int[] dateTimeArray, out string dateTimeString)
        {
            if (dateTimeArray[5] < 100)
            {
                // Changes the caller's array, which is passed by reference, so the caller sees the
                // widened year after the call.
                dateTimeArray[5] += 2000;
            }
            dateTimeString = String.Format("{0:00}/{1:00}/{2:0000} {3:00}:{4:00}:{5:00}", dateTimeArray[3], dateTimeArray[4], dateTimeArray[5], dateTimeArray[2], dateTimeArray[1], dateTimeArray[0]);
        }

        /// <summary>
        /// Reads hh:mm:ss at fixed positions into index 2 hours, 1 minutes and 0 seconds: 02:30:00
        /// fills {0, 30, 2}. A null or short string throws, and an array with fewer than three
        /// entries throws.
        /// </summary>
        public static void GetTimeArrayFromFileString(string timeString, int[] timeArray)
        {
            String value;
            value = "";
            value += timeString[0].ToString();
            value += timeString[1].ToString();
            timeArray[2] = Convert.ToInt16(value);

            value = "";
            value += timeString[3].ToString();
            value += timeString[4].ToString();
            timeArray[1] = Convert.ToInt16(value);

            value = "";
            value += timeString[6].ToString();
            value += timeString[7].ToString();
            timeArray[0] = Convert.ToInt16(value);

        }

        /// <summary>
        /// The reverse of the parser: hours from index 2, minutes from 1, seconds from 0, each
        /// padded to two digits.
        /// </summary>
        public static void CreateFileTimeStringFromArray(int[] timeArray, out string timeString)
        {
            timeString = string.Format("{0:00}:{1:00}:{2:00}", timeArray[2], timeArray[1], timeArray[0]);
        }

        /// <summary>
        /// Splits seconds since midnight. For 12600 that is 12600/3600 = 3 hours, (12600 % 3600)/60
        /// = 30 minutes and 0 seconds, giving 03:30:00. Values of a day or more give hours above
        /// 23, so 90000 gives 25:00:00.
        /// </summary>
        public static void CreateFileTimeStringFromArray(int time, out string timeString)
        {
            timeString = string.Format("{0:00}:{1:00}:{2:00}", (time / 3600), ((time % 3600) / 60), (time % 60));
        }



        // logging methods
        private static string logfilename = "log.txt";
        /// <summary>
        /// Starts false and is private. LogString passes messages on only while it is true.
        /// </summary>
        private static bool enablelog = false;

        /// <summary>
        /// Changes the file name used by every later log write; the folder comes from the LogFiles
        /// settings path.
        /// </summary>
        public static void SetLogFilename(string filename)
        {
            logfilename = filename;
        }

        /// <summary>
        /// Used by the data-collector save; silent unless enablelog is true.
        /// </summary>
        public static void LogString(string logstring)
        {
            if (enablelog)
            {
                LogStringAlways(logstring);
            }
        }

        /// <summary>
        /// Opens the log file in append mode for each line, writes the local short date and time
        /// followed by the message, and closes it again. Any exception, such as a missing folder or
        /// a locked file, is caught and ignored, so a logging problem never reaches the caller.
        /// </summary>
        public static void LogStringAlways(string logstring)
        {
            try
            {
                TextWriter writer;
                // DateTime.Now already has local kind, so ToLocalTime returns the same time.
                DateTime now = System.DateTime.Now.ToLocalTime();
                String filename = Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.LogFiles, logfilename);

                // The true argument appends, creating the file if it does not exist.
                writer = new StreamWriter(filename, true);
                String breakstring = now.ToShortDateString() + " " + now.ToShortTimeString() + " " + logstring;
                writer.WriteLine(breakstring);

                writer.Close();

            }
            catch (Exception)
            {
                // ignore any exceptions, just means we cant log   
            }
        }
        /// <summary>
        /// Holds the singleton behind a static constructor, so the Configuration is built on first
        /// access to Instance rather than when Configuration itself is first used. GetSingleton
        /// stores the object in Configuration.singleton and returns that stored object on later
        /// calls.
        /// </summary>
        private class Nested
        {
            static Configuration instance;

            static Nested()
            {
                // Building the instance runs LoadGeneralConfiguration. An exception escaping from
                // it here surfaces as a TypeInitializationException and leaves Nested unusable for
                // the rest of the process.
                instance = GetSingleton();
            }

            /// <summary>
            /// The null check repeats the static constructor's work; once that has run, instance is
            /// set and the getter just returns it.
            /// </summary>
            internal static Configuration Instance { get { if (instance == null) instance = GetSingleton(); return instance; } }

            /// <summary>
            /// No lock here. The first creation happens inside the static constructor, which the
            /// runtime runs once per application domain.
            /// </summary>
            static Configuration GetSingleton()
            {
                if (Configuration.singleton == null)
                {
                    Configuration.singleton = new Configuration();
                }
                return Configuration.singleton;
            }
        }
        /// <summary>
        /// Storage shared with Nested.GetSingleton; null until the first GetInstance call creates
        /// the instance.
        /// </summary>
        static Configuration singleton = null;
    }
}
