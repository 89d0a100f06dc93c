/*
 * Declares the plain data classes whose values make up the settings kept in the configuration
 * file. GeneralConfiguration is the root. Most of its sections are fields typed from
 * ConfigurationStore.Configuration, and three are classes from this file. Its constructor builds
 * Communications, Export and FileSelection. FileSelection and ExportConfiguration then build their
 * own nested objects, so a new root has no null reference-typed sections. Every class has a public
 * parameterless constructor and keeps its state in public fields or properties, with no logic
 * beyond setting defaults.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;

// contains all variables/structures that need to be held in our configuration file

namespace cyviRel.Configurations {
    public class GeneralConfiguration {
        public ConfigurationStore.Configuration.SofwareModeStruct CyvirelMode;
        public ConfigurationStore.Configuration.DatabaseStruct Database1;
        public ConfigurationStore.Configuration.DatabaseStruct Database2;
        public ConfigurationStore.Configuration.GraphConfigurationStuct Graph;
        public ConfigurationStore.Configuration.UnitsConfigStruct Units;
        public ConfigurationStore.Configuration.TempInfoStruct TempInfo;
        public FileSelection FileSelection;
        public ConfigurationStore.Configuration.LayoutStruct Layout;
        public ConfigurationStore.Configuration.LoggerConfigurationStruct LoggerConfiguration;
        public ConfigurationStore.Configuration.ReportsStruct Reporting;
        public ConfigurationStore.Configuration.AdvancedConfigurationStruct Advanced;
        public ConfigurationStore.Configuration.PrintingConfigurationStruct Printing;
        public ConfigurationStore.Configuration.DataCollectorConfigurationStruct DataCollector;
        public ConfigurationStore.Configuration.ScorpionConfigurationStruct Scorpion;
        public ConfigurationStore.Configuration.UdpCollectorConfigurationStruct UdpCollector;
        public ConfigurationStore.Configuration.EmailConfigurationStruct Email;
        public ConfigurationStore.Configuration.ArchiveDataStruct ArchiveData;
        public ConfigurationStore.Configuration.QuickStartStruct QuickStart;
        public ConfigurationStore.Configuration.MapsStruct Maps;
        public ConfigurationStore.Configuration.PrvpressureoffetStruct PrvPressureOffetPeriod;

        public CommunicationsConfiguration Communications { get; set; }
        public ExportConfiguration Export { get; set; }

        /// <summary>
        /// Only the three sections declared in this file are created here. Every ConfigurationStore
        /// field keeps its type's default value until it is assigned or loaded. With these three
        /// created, callers can read Export.ExportTypeAndFilenameOverride.OverrideEnable or
        /// FileSelection.DataPeriod at once without null checks.
        /// </summary>
        public GeneralConfiguration() {
            this.Communications = new CommunicationsConfiguration();
            this.Export = new ExportConfiguration();
            this.FileSelection = new FileSelection();
        }


    }

    /// <summary>
    /// The root's DataCollector field is typed as
    /// ConfigurationStore.Configuration.DataCollectorConfigurationStruct, not as this class. Its
    /// values start at false and 0.
    /// </summary>
    public class DataCollector {

        public bool DataCollectorEnabled;
        public int DataCollectorCallTimeSeconds;
        public int DataCollectorCallFrequencySeconds;

        public DataCollector() {
        }

    }


    public class TelNumbers {

        // the telephone numbers to be used
        public ConfigurationStore.Configuration.portType PortMode;
        public string SimNumber;
        public TelNumbers() {
        }
    }

    /// <summary>
    /// A new instance has Longitude and Latitude at 0.0 and all four cell values at 0, because the
    /// constructor sets nothing.
    /// </summary>
    public class LocationPosition {
        public double Longitude { get; set; }

        public double Latitude { get; set; }

        public uint CellBsic { get; set; }

        public uint CellCellID { get; set; }

        public uint CellLac { get; set; }

        public uint CellNetCode { get; set; }

        public LocationPosition() {
        }

    }

    public class LocationAlarms {

        public string EmailAddress;
        public bool EmailEnabled;

        public LocationAlarms() {

        }

    }


    /// <summary>
    /// The constructor builds its own DataPeriodSelection, separate from the one
    /// ExportConfiguration builds. Changing one period leaves the other as it was.
    /// </summary>
    public class FileSelection {

        public ConfigurationStore.Configuration.FileOpenMode GraphFileOpenMode { get; set; }

        public ConfigurationStore.Configuration.DownloadedDataDisplayMethod DownloadedDataDisplayMode { get; set; }

        public DataPeriodSelection DataPeriod { get; set; }

        public bool ApplyTransientGPSTimeCorrection { get; set; }

        public FileSelection() {
            this.DataPeriod = new DataPeriodSelection();
        }

    }

    public class CommunicationsConfiguration {

        /// <summary>
        /// These are const, so they belong to the type and are not per-instance values. Code that
        /// uses them gets them compiled in and must be rebuilt when they change.
        /// </summary>
        public const string DefaultModemDefaultControlString = "S0=0S7=45V0E0Q0X0";
        public const string DefaultModemUserControlString = "S2=43S12=25M0";

        public bool AlwaysDirect { get; set; }

        public CommunicationsConfiguration( ) {
            // This sets the same value a bool already has by default, so a new instance starts
            // with AlwaysDirect off.
            AlwaysDirect = false;
        }


    }

    public class ExportConfiguration {

        // filename choices for log export
        public string LmarsExportPath { get; set; }

        public string CsvExportPath { get; set; }

        public string WesnetExportPath { get; set; }

        public string CsvMultipleFilesExportPath { get; set; }


        public DataPeriodSelection DataPeriod { get; set; }

        public ExportTypeAndFilenameOverride ExportTypeAndFilenameOverride { get; set; }

        /// <summary>
        /// DataPeriod and the override object are always created, but the four export paths are not
        /// set and start as null.
        /// </summary>
        public ExportConfiguration() {
            this.DataPeriod = new DataPeriodSelection();
            this.ExportTypeAndFilenameOverride = new ExportTypeAndFilenameOverride();
        }

    }

    /// <summary>
    /// All flags start false on construction, so a new instance has the override off and no export
    /// type selected.
    /// </summary>
    public class ExportTypeAndFilenameOverride {

        // filename write choices for download
        public bool OverrideEnable { get; set; }

        public ConfigurationStore.Configuration.ExportFilenameModes FilenameMode { get; set; }

        public bool UseFilenameSuffix { get; set; }

        public bool LmarsExport { get; set; }

        public bool CsvExport { get; set; }

        public bool WesnetExport { get; set; }

        public bool CsvMultipleFilesExport { get; set; }

        public ExportTypeAndFilenameOverride() {
        }


    }


    /// <summary>
    /// Each threshold pairs with its own enable flag, and all start at 0 and false. Nothing here
    /// requires LowLow &lt;= Low &lt;= High &lt;= HighHigh, so any order can be stored.
    /// </summary>
    public class ExceedanceLevels {

        public float LowLow { get; set; }
        public bool LowLowEnabled { get; set; }

        public float Low { get; set; }
        public bool LowEnabled { get; set; }

        public float High { get; set; }
        public bool HighEnabled { get; set; }

        public float HighHigh { get; set; }
        public bool HighHighEnabled { get; set; }

        public ExceedanceLevels() {
        }

    }

    public class FileExportConfiguration {

        public bool ExportData;
        public string ExportFileFilename;

        /// <summary>
        /// The filename is set to String.Empty rather than left null. A new instance therefore
        /// returns an empty string for it, and export stays off.
        /// </summary>
        public FileExportConfiguration() {

            this.ExportData = false;
            this.ExportFileFilename = String.Empty;


        }

    }


}
