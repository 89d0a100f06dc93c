/*
 * Holds one location's settings in memory and saves them to, or loads them from, an indented XML
 * file named Location.prp inside a location directory. The constructor creates fixed-size arrays
 * of settings objects, and later loads write into those same objects rather than replacing them.
 * Saving writes the XML elements in a fixed order. Loading first resets most fields to defaults,
 * then walks the file and fills in each element it recognises, matched by element name and, for
 * the arrays, by a 1-based index attribute. The parameterless Save and Load use the directory
 * stored by the constructor or by SetLocationConfigurationPath.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using cyviRel.Configurations;
using ConfigurationStore;

namespace LocationConfigurationStore
{
    public class LocationConfiguration
    {
        /// <summary>
        /// Directory, not file, used by the parameterless Save and Load overloads; the file name is
        /// appended when the path is built.
        /// </summary>
        private string locationConfigPath = "";
        /// <summary>
        /// Number of slots in each of the four export arrays; Load ignores export entries whose
        /// File attribute goes past this count.
        /// </summary>
        private static readonly int FileCount = 8;
        /// <summary>
        /// Number of exceedance channels; Save writes this many ChannelExceedances elements,
        /// numbered from 1.
        /// </summary>
        private static readonly int ChannelCount = 4;
        /// <summary>
        /// Number of alarm email slots, public so callers can size their own views of the Alarms
        /// array.
        /// </summary>
        public static readonly int AlarmsEmailCount = 2;
        /// <summary>
        /// Written to the XML under Location/LocationName, but Load has no case for that element,
        /// so after a load this still holds the name given to the constructor.
        /// </summary>
        public  string LocationConfigName = "";

        public FileExportConfiguration[] Lmars { get; private set; }
        public FileExportConfiguration[] Csv { get; private set; }
        public FileExportConfiguration[] Wesnet { get; private set; }
        public FileExportConfiguration[] CsvMultipleFiles { get; private set; }
        public TelNumbers TelNumbers { get; private set; }
        public ExceedanceLevels[] ExceedanceLevels { get; private set; }
        public DataCollector DataCollector { get; private set; }
        public LocationPosition Position { get; private set; }
        public LocationAlarms[] Alarms { get; private set; }

        /// <summary>
        /// Exposes the private per-format export slot count, 8, to other code.
        /// </summary>
        public static int GetFileCount()
        {
            return FileCount;
        }

        /// <summary>
        /// Only stores the name and directory and allocates empty settings objects; nothing is read
        /// from disk until LoadLocationConfiguration is called.
        /// </summary>
        public LocationConfiguration(string locationName, string locationPath)
        {
            LocationConfigName = locationName;
            locationConfigPath = locationPath;

            Lmars = new FileExportConfiguration[FileCount];
            Csv = new FileExportConfiguration[FileCount];
            Wesnet = new FileExportConfiguration[FileCount];
            CsvMultipleFiles = new FileExportConfiguration[FileCount];

            // Every slot is filled here so that SetDefaultLocationConfiguration and Load can
            // assign into existing objects without null checks.
            for (int i = 0; i < FileCount; i++)
            {
                Lmars[i] = new FileExportConfiguration();
                Csv[i] = new FileExportConfiguration();
                Wesnet[i] = new FileExportConfiguration();
                CsvMultipleFiles[i] = new FileExportConfiguration();
            }

            TelNumbers = new TelNumbers();

            ExceedanceLevels = new ExceedanceLevels[ChannelCount];

            for (int i = 0; i < ChannelCount; i++)
            {
                ExceedanceLevels[i] = new ExceedanceLevels();
            }

            DataCollector = new DataCollector();

            Position = new LocationPosition();


            Alarms = new LocationAlarms[AlarmsEmailCount];

            for (int i = 0; i < AlarmsEmailCount; ++i)
            {
                Alarms[i] = new LocationAlarms();
            }
        }

        /// <summary>
        /// The fixed file name used by Save, Load and CopyConfigurationFile; each location keeps
        /// exactly one such file in its directory.
        /// </summary>
        private static readonly string LocationConfigFileName = "Location.prp";

        /// <summary>
        /// Builds both full paths as directory + backslash + Location.prp, then hands them to
        /// CopyFile, which decides whether the copy happens.
        /// </summary>
        public static void CopyConfigurationFile(string locationPath, string copyToLocationPath, bool overwrite)
        {
            string sourceFileName = locationPath + "\\" + LocationConfigFileName;
            string destinationFileName = copyToLocationPath;
            destinationFileName += "\\";
            destinationFileName += LocationConfigFileName;

            CopyFile(sourceFileName, destinationFileName, overwrite);
        }

        /// <summary>
        /// Copies only when the source exists and either the destination is missing or overwrite is
        /// true. A missing source is silently ignored, and exceptions from File.Copy, such as a
        /// missing destination directory, reach the caller.
        /// </summary>
        public static void CopyFile(string sourceFileName, string destinationFileName, bool overwrite)
        {
            if (File.Exists(sourceFileName) == true)
            {
                if (File.Exists(destinationFileName) == false || overwrite == true)
                {
                    // Passing true here is needed because the existence check above has already
                    // decided to replace any existing destination.
                    File.Copy(sourceFileName, destinationFileName, true);
                }
            }
        }

        /// <summary>
        /// Changes only the directory used by the parameterless Save and Load overloads; it neither
        /// moves nor copies any file.
        /// </summary>
        public void SetLocationConfigurationPath(string locationPath)
        {
            locationConfigPath = locationPath;
        }

        public bool SaveLocationConfiguration()
        {
            return SaveLocationConfiguration(locationConfigPath);
        }

        /// <summary>
        /// Writes the whole configuration and returns true only if every element was written and
        /// the writer closed. Any exception, such as a missing directory or no write permission, is
        /// swallowed and gives false, and a partly written file may remain.
        /// </summary>
        public bool SaveLocationConfiguration(string locationPath)
        {
            string locationFilename = locationPath;
            locationFilename += "\\";
            locationFilename += LocationConfigFileName;

            bool retVal = false;
            XmlWriterSettings settings = new XmlWriterSettings();

            settings.Indent = true;
            settings.IndentChars = ("    ");

            try
            {
                // The using block disposes the writer even when an exception escapes to the catch
                // below.
                using (XmlWriter writer = XmlWriter.Create(locationFilename, settings))
                {
                    writer.WriteStartDocument();

                    writer.WriteStartElement("LocationConfiguration");

                    // The location name sits in a child element, unlike the other settings, which
                    // are attributes; Load does not read it back.
                    writer.WriteStartElement("Location");

                    writer.WriteElementString("LocationName", LocationConfigName);

                    writer.WriteEndElement();

                    writer.WriteStartElement("ConnectionType");

                    // The port mode enum is stored as its integer value and Load casts that
                    // integer back, so the enum's numeric values must stay stable for saved files
                    // to load correctly.
                    writer.WriteAttributeString("Mode", ((int)TelNumbers.PortMode).ToString());

                    writer.WriteEndElement();

                    writer.WriteStartElement("TelNumbers");

                    writer.WriteAttributeString("Voice", TelNumbers.SimNumber);

                    writer.WriteEndElement();

                    writer.WriteStartElement("DataCollector");

                    // Booleans are saved as "1" or "0"; Load treats only "1" as true, so any other
                    // or missing value reads back as false.
                    writer.WriteAttributeString("DataCollectorEnabled", DataCollector.DataCollectorEnabled ? "1" : "0");

                    // Both DataCollector timings are in seconds; the defaults applied before a
                    // load are 21600 (6 hours) and 86400 (one day).
                    writer.WriteAttributeString("DataCollectorCallTimeSeconds", DataCollector.DataCollectorCallTimeSeconds.ToString());
                    writer.WriteAttributeString("DataCollectorCallFrequencySeconds", DataCollector.DataCollectorCallFrequencySeconds.ToString());

                    writer.WriteEndElement();

                    // Channels are written with 1-based numbers: the array element at index 0
                    // becomes Channel="1", which Load turns back into index 0.
                    for (int index = 0; index < ChannelCount; ++index)
                    {
                        writer.WriteStartElement("ChannelExceedances");

                        writer.WriteAttributeString("Channel", (index + 1).ToString());

                        writer.WriteAttributeString("LevelLowLow", ExceedanceLevels[index].LowLow.ToString());
                        writer.WriteAttributeString("LevelLowLowEnabled", ExceedanceLevels[index].LowLowEnabled ? "1" : "0");
                        writer.WriteAttributeString("LevelLow", ExceedanceLevels[index].Low.ToString());
                        writer.WriteAttributeString("LevelLowEnabled", ExceedanceLevels[index].LowEnabled ? "1" : "0");
                        writer.WriteAttributeString("LevelHigh", ExceedanceLevels[index].High.ToString());
                        writer.WriteAttributeString("LevelHighEnabled", ExceedanceLevels[index].HighEnabled ? "1" : "0");
                        writer.WriteAttributeString("LevelHighHigh", ExceedanceLevels[index].HighHigh.ToString());
                        writer.WriteAttributeString("LevelHighHighEnabled", ExceedanceLevels[index].HighHighEnabled ? "1" : "0");

                        writer.WriteEndElement();
                    }

                    // All four export formats are nested inside this single wrapper element. Load
                    // has no case for the wrapper itself; the reader still descends into it and
                    // matches each child by name.
                    writer.WriteStartElement("ExportData");

                    // Each export entry records its 1-based slot in File, so slot index 2 is
                    // written as File="3". Load uses this number, not the element's position, to
                    // choose the slot.
                    for (int index = 0; index < Lmars.Length; ++index)
                    {
                        writer.WriteStartElement("LMARS");

                        writer.WriteAttributeString("File", (index + 1).ToString());
                        writer.WriteAttributeString("Enabled", Lmars[index].ExportData ? "1" : "0");
                        writer.WriteAttributeString("FileName", Lmars[index].ExportFileFilename);

                        writer.WriteEndElement();
                    }

                    for (int index = 0; index < Csv.Length; ++index)
                    {
                        writer.WriteStartElement("CSV");

                        writer.WriteAttributeString("File", (index + 1).ToString());
                        writer.WriteAttributeString("Enabled", Csv[index].ExportData ? "1" : "0");
                        writer.WriteAttributeString("FileName", Csv[index].ExportFileFilename);

                        writer.WriteEndElement();
                    }

                    for (int index = 0; index < Wesnet.Length; ++index)
                    {
                        writer.WriteStartElement("WESNET");

                        writer.WriteAttributeString("File", (index + 1).ToString());
                        writer.WriteAttributeString("Enabled", Wesnet[index].ExportData ? "1" : "0");
                        writer.WriteAttributeString("FileName", Wesnet[index].ExportFileFilename);

                        writer.WriteEndElement();
                    }

                    for (int index = 0; index < CsvMultipleFiles.Length; ++index)
                    {
                        writer.WriteStartElement("CSVMultipleFiles");

                        writer.WriteAttributeString("File", (index + 1).ToString());
                        writer.WriteAttributeString("Enabled", CsvMultipleFiles[index].ExportData ? "1" : "0");
                        writer.WriteAttributeString("FileName", CsvMultipleFiles[index].ExportFileFilename);

                        writer.WriteEndElement();
                    }


                    writer.WriteEndElement();

                    writer.WriteStartElement("Position");

                    // The attribute name Latitide is matched character for character by Load, so
                    // renaming it on either side alone would stop latitude from loading.
                    writer.WriteAttributeString("Latitide", Position.Latitude.ToString());
                    writer.WriteAttributeString("Longitude", Position.Longitude.ToString());

                    writer.WriteEndElement();

                    writer.WriteStartElement("CellInfo");

                    // Cell values are written as unsigned integers; Load parses them with
                    // Convert.ToUInt32, so they must stay non-negative whole numbers.
                    writer.WriteAttributeString("Bsic", Position.CellBsic.ToString());
                    writer.WriteAttributeString("CellID", Position.CellCellID.ToString());
                    writer.WriteAttributeString("Lac", Position.CellLac.ToString());
                    writer.WriteAttributeString("NetCode", Position.CellNetCode.ToString());

                    writer.WriteEndElement();

                    // Alarm emails use a 1-based EmailIndex, matched the same way as the export
                    // File numbers.
                    for (int index = 0; index < AlarmsEmailCount; ++index)
                    {
                        writer.WriteStartElement("AlarmEmail");

                        writer.WriteAttributeString("EmailIndex", (index + 1).ToString());
                        writer.WriteAttributeString("EmailEnabled", Alarms[index].EmailEnabled ? "1" : "0");
                        writer.WriteAttributeString("EmailAddress", Alarms[index].EmailAddress);

                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement(); // end of LocationConfiguration

                    writer.WriteEndDocument();

                    // Flush and Close complete the document before success is recorded, so a
                    // failure while finishing the file still returns false.
                    writer.Flush();
                    writer.Close();

                    retVal = true;
                }
            }
            catch (Exception)
            {
                retVal = false;
            }

            return retVal;
        }

        public bool LoadLocationConfiguration()
        {
            return LoadLocationConfiguration(locationConfigPath);
        }

        /// <summary>
        /// Resets settings to defaults, then overlays whatever the file holds. It returns true only
        /// if a LocationConfiguration start element was seen, so a missing file, an unreadable path
        /// or a file with a different root returns false, with the defaults left in place.
        /// </summary>
        public bool LoadLocationConfiguration(string locationPath)
        {
            string locationFilename = locationPath;
            locationFilename += "\\";
            locationFilename += LocationConfigFileName;


            // Defaults are applied before the file is opened, so a missing file still leaves a
            // known state. Exceedance levels are not reset here, so a channel absent from the file
            // keeps the values it had before.
            SetDefaultLocationConfiguration();

            bool retVal = false;

            if (locationFilename.Length>0)
            {
                try
                {
                    // Exceptions from building the path or opening the reader fall to the empty
                    // outer catch, and the method then returns false.
                    FileInfo fi = new FileInfo(locationFilename);

                    if (fi.Exists)
                    {
                        XmlTextReader xmlDoc = new XmlTextReader(locationFilename);
                        // With no resolver, the reader does not fetch external DTDs or entities
                        // that the file refers to.
                        xmlDoc.XmlResolver = null;
                        string attribValue;
                        int index;
                        int channel;
                        XmlReaderSettings settings = new XmlReaderSettings();
                        XmlReader reader = XmlReader.Create(xmlDoc, settings);


                        try
                        {

                            // The reader streams through every node; only start elements are
                            // handled, and unknown element names fall through the switch
                            // unchanged.
                            while (reader.Read())
                            {
                                if (reader.IsStartElement())
                                {
                                    switch (reader.Name)
                                    {
                                        // The root element is what marks the load as successful,
                                        // even though its own content is handled by the other
                                        // cases.
                                        case "LocationConfiguration":
                                            retVal = true;
                                            break;

                                        case "LMARS":
                                            // The 1-based File attribute becomes a 0-based slot:
                                            // File="3" gives index 2. Values whose index would
                                            // reach the array length are skipped, and a missing
                                            // attribute becomes 0 through Convert.ToInt32.
                                            attribValue = reader.GetAttribute("File");
                                            index = Convert.ToInt32(attribValue);
                                            --index;

                                            if (index < Lmars.Length)
                                            {
                                                attribValue = reader.GetAttribute("Enabled");
                                                Lmars[index].ExportData = (attribValue == "1") ? true : false;
                                                Lmars[index].ExportFileFilename = reader.GetAttribute("FileName");
                                            }
                                            break;

                                        case "CSV":
                                            attribValue = reader.GetAttribute("File");
                                            index = Convert.ToInt32(attribValue);
                                            --index;

                                            if (index < Csv.Length)
                                            {
                                                attribValue = reader.GetAttribute("Enabled");
                                                Csv[index].ExportData = (attribValue == "1") ? true : false;
                                                Csv[index].ExportFileFilename = reader.GetAttribute("FileName");
                                            }
                                            break;

                                        case "WESNET":
                                            attribValue = reader.GetAttribute("File");
                                            index = Convert.ToInt32(attribValue);
                                            --index;

                                            if (index < Wesnet.Length)
                                            {
                                                attribValue = reader.GetAttribute("Enabled");
                                                Wesnet[index].ExportData = (attribValue == "1") ? true : false;
                                                Wesnet[index].ExportFileFilename = reader.GetAttribute("FileName");
                                            }
                                            break;

                                        case "CSVMultipleFiles":
                                            attribValue = reader.GetAttribute("File");
                                            index = Convert.ToInt32(attribValue);
                                            --index;

                                            if (index < CsvMultipleFiles.Length)
                                            {
                                                attribValue = reader.GetAttribute("Enabled");
                                                CsvMultipleFiles[index].ExportData = (attribValue == "1") ? true : false;
                                                CsvMultipleFiles[index].ExportFileFilename = reader.GetAttribute("FileName");
                                            }
                                            break;

                                        case "ChannelExceedances":
                                            // Channel numbers are converted the same way as File
                                            // numbers: Channel="1" fills ExceedanceLevels[0], and
                                            // channels above 4 are ignored.
                                            attribValue = reader.GetAttribute("Channel");
                                            channel = Convert.ToInt32(attribValue);
                                            --channel;

                                            if (channel < ExceedanceLevels.Length)
                                            {
                                                // A non-numeric level throws, which ends the whole
                                                // read in the inner catch below; elements read
                                                // before that point keep their loaded values.
                                                ExceedanceLevels[channel].LowLow = (float)(Convert.ToDouble(reader.GetAttribute("LevelLowLow")));

                                                attribValue = reader.GetAttribute("LevelLowLowEnabled");
                                                ExceedanceLevels[channel].LowLowEnabled = (attribValue == "1") ? true : false;

                                                ExceedanceLevels[channel].Low = (float)(Convert.ToDouble(reader.GetAttribute("LevelLow")));

                                                attribValue = reader.GetAttribute("LevelLowEnabled");
                                                ExceedanceLevels[channel].LowEnabled = (attribValue == "1") ? true : false;

                                                ExceedanceLevels[channel].High = (float)(Convert.ToDouble(reader.GetAttribute("LevelHigh")));

                                                attribValue = reader.GetAttribute("LevelHighEnabled");
                                                ExceedanceLevels[channel].HighEnabled = (attribValue == "1") ? true : false;

                                                ExceedanceLevels[channel].HighHigh = (float)(Convert.ToDouble(reader.GetAttribute("LevelHighHigh")));

                                                attribValue = reader.GetAttribute("LevelHighHighEnabled");
                                                ExceedanceLevels[channel].HighHighEnabled = (attribValue == "1") ? true : false;
                                            }
                                            break;

                                        case "ConnectionType":
                                            attribValue = reader.GetAttribute("Mode");
                                            // The stored integer is cast straight back to the
                                            // enum; a missing Mode attribute converts to 0 and
                                            // gives the enum's zero value.
                                            TelNumbers.PortMode = (Configuration.portType)Convert.ToInt32(attribValue);
                                            break;

                                        case "TelNumbers":
                                            TelNumbers.SimNumber = (reader.GetAttribute("Voice"));
                                            break;

                                        case "DataCollector":
                                            attribValue = reader.GetAttribute("DataCollectorEnabled");
                                            DataCollector.DataCollectorEnabled = (attribValue == "1") ? true : false;

                                            // A missing timing attribute converts to 0, not to the
                                            // default set earlier, because Convert.ToInt32 returns
                                            // 0 for a null string.
                                            DataCollector.DataCollectorCallTimeSeconds = Convert.ToInt32(reader.GetAttribute("DataCollectorCallTimeSeconds"));
                                            DataCollector.DataCollectorCallFrequencySeconds = Convert.ToInt32(reader.GetAttribute("DataCollectorCallFrequencySeconds"));
                                            break;

                                        case "Position":
                                            // Must use the same Latitide spelling that Save
                                            // writes, or latitude stays at its default of 0.
                                            Position.Latitude = (Convert.ToDouble(reader.GetAttribute("Latitide")));
                                            Position.Longitude = (Convert.ToDouble(reader.GetAttribute("Longitude")));
                                            break;

                                        case "CellInfo":
                                            // A missing attribute gives 0; negative or non-numeric
                                            // text throws and ends the read through the inner
                                            // catch.
                                            Position.CellBsic = (Convert.ToUInt32(reader.GetAttribute("Bsic")));
                                            Position.CellCellID = (Convert.ToUInt32(reader.GetAttribute("CellID")));
                                            Position.CellLac = (Convert.ToUInt32(reader.GetAttribute("Lac")));
                                            Position.CellNetCode = (Convert.ToUInt32(reader.GetAttribute("NetCode")));
                                            break;

                                        case "AlarmEmail":
                                            attribValue = reader.GetAttribute("EmailIndex");
                                            index = Convert.ToInt32(attribValue);
                                            --index;

                                            // Alarm entries are matched by EmailIndex:
                                            // EmailIndex="2" fills Alarms[1], and indexes above 2
                                            // are skipped.
                                            if (index < Alarms.Length)
                                            {
                                                attribValue = reader.GetAttribute("EmailEnabled");
                                                Alarms[index].EmailEnabled = (attribValue == "1") ? true : false;
                                                Alarms[index].EmailAddress = reader.GetAttribute("EmailAddress");
                                            }
                                            break;
                                    }
                                }
                            }
                            // The reader is closed here only after the loop finishes normally.
                            reader.Close();
                        }
                        catch (Exception ex)
                        {
                            // A parse error shows a message box with the file path in its title
                            // instead of throwing, so calling Load requires a UI thread able to
                            // show the dialog. The return value is whatever was set before the
                            // error.
                            MessageBox.Show(ex.Message, "Error: " + locationFilename, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                    }
                }
                catch (Exception)
                {

                }
            }
            return retVal;
        }

        /// <summary>
        /// Puts the export, connection, data collector, position and alarm settings back to empty
        /// or zero values before a load. The port mode defaults to a direct COM port, and the data
        /// collector defaults to disabled, calling for 6 hours (21600 s) once a day (24*60*60 =
        /// 86400 s).
        /// </summary>
        private void SetDefaultLocationConfiguration()
        {
            for (int index = 0; index < Lmars.Length; ++index)
            {
                Lmars[index].ExportData = false;
                Lmars[index].ExportFileFilename = "";  
            }

            for (int index = 0; index < Csv.Length; ++index)
            {
                Csv[index].ExportData = false;
                Csv[index].ExportFileFilename = "";
            }

            for (int index = 0; index < Wesnet.Length; ++index)
            {
                Wesnet[index].ExportData = false;
                Wesnet[index].ExportFileFilename = "";
            }

            for (int index = 0; index < CsvMultipleFiles.Length; ++index)
            {
                CsvMultipleFiles[index].ExportData = false;
                CsvMultipleFiles[index].ExportFileFilename = "";
            }

            TelNumbers.SimNumber = "";
            // Applies when the file has no ConnectionType element; if the element exists but lacks
            // Mode, Load sets the enum's zero value instead.
            TelNumbers.PortMode = ConfigurationStore.Configuration.portType.directComPort;

            DataCollector.DataCollectorEnabled = false;
            DataCollector.DataCollectorCallTimeSeconds = 21600;
            DataCollector.DataCollectorCallFrequencySeconds = 24*60*60;

            // Zero coordinates and cell values stand for "no position known" until a Position or
            // CellInfo element is read.
            Position.Longitude = 0;
            Position.Latitude = 0;
            Position.CellBsic = 0;
            Position.CellCellID = 0;
            Position.CellLac = 0;
            Position.CellNetCode = 0;

            // Alarm slots are cleared by count rather than by array length; both are 2, since the
            // constructor sizes the array with the same constant.
            for (int index = 0; index < AlarmsEmailCount; ++index)
            {
                Alarms[index].EmailAddress = "";
                Alarms[index].EmailEnabled = false;
            }
        }
    }
}
