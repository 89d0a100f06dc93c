/*
 * Static helpers that keep a folder-per-location database of logger recordings on disk. They build
 * and parse fixed-position data file names, read and write the XML recording files (plus a
 * line-based text import and a simplified user file), merge a fresh download into an existing
 * file, and store per-location parameter, chart-note and report settings files. Paths are joined
 * with backslashes from a database path and a location folder name. Times travel as six-element
 * int arrays ordered seconds, minutes, hours, day, month, year, and are converted to and from the
 * files' fixed date-time text. Many methods catch and drop exceptions, so they report failure only
 * through a bool, an empty string or partly filled output.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace gcrdatabase
{
    /// <summary>
    /// Every method is static and no state is kept between calls; the nested structs only carry
    /// values between callers and the readers and writers below.
    /// </summary>
    public class GCRDatabase
    {
        // Database content
        
        public struct GCRLocationConfigStruct
        {
            /// <summary>
            /// This is the loop bound for writing report entries; the reader sets it to 16 and
            /// sizes both arrays to match, so a caller that writes a config must keep both arrays
            /// at least this long.
            /// </summary>
            public int hardwareChannelCount;  // the real count of hardware ranges
            /// <summary>
            /// Indexed by zero-based channel, while the config file stores the channel one-based.
            /// </summary>
            public GCRReportStructDG2[] reportDG2;
            public GCRReportStructExceedance[] reportExceedance;
        }
        
        /// <summary>
        /// DG2 report levels for one channel, as read and written by the location config file
        /// methods.
        /// </summary>
        public struct GCRReportStructDG2
        {
            /// <summary>
            /// Only entries with this flag set are written to the config file, and the reader sets
            /// it for each entry it finds, so unset entries fall back to the reader's defaults.
            /// </summary>
            public bool isSavedValue;
            public float levelOP2;
            public float levelDG2;
        }

        /// <summary>
        /// Exceedance report bounds for one channel, stored with the same channel indexing as the
        /// DG2 entries.
        /// </summary>
        public struct GCRReportStructExceedance
        {
            public bool isSavedValue;
            /// <summary>
            /// The reader starts all four bounds at 0 and replaces them only when the file has an
            /// Exceedance entry for the channel.
            /// </summary>
            public float lowLevelHigh;
            public float lowLevelLow;
            public float highLevelHigh;
            public float highLevelLow;
        }

        /// <summary>
        /// The Mode of a chart note in a .dtx file: text placed in a region, or text on a data point.
        /// </summary>
        public enum dataTextEntryTypes : uint
        {
            /// <summary>
            /// Declared without explicit values, so region is 0 and point is 1; dataTextStruct
            /// carries the mode as a plain uint read straight from the file.
            /// </summary>
            dataTextTypeRegion,
            dataTextTypePoint
        }

        /// <summary>
        /// One chart note in memory; LoadGCRXMLDataText and SaveGCRXMLDataText convert its two time
        /// fields between timeConvert ticks and the file's date-time strings.
        /// </summary>
        public struct dataTextStruct
        {
            public string text;
            /// <summary>
            /// Holds a dataTextEntryTypes value as a uint; it is read from the file with no range
            /// check.
            /// </summary>
            public uint   textMode;
            /// <summary>
            /// Ticks as produced by timeConvert; 0 when the file had no TextTime attribute.
            /// </summary>
            public long textPointTime;
            public double textPointValue;
            public long pointTime;
            /// <summary>
            /// Stored and reloaded as plain integers with no conversion.
            /// </summary>
            public int  regionWidth;
            public int  regionHeight;
        };

        
        // ---------- database filenames ----------

        public static void AddNewLocationToDatabaseTree(string locationName, string databasePath)
        {
            // if databasePath does not exist
            // create the databasePath
            // create a tree file with the locationName

            const string fileDataTree = "DatabaseTree.xml";
            // Adds a Site element for locationName to DatabaseTree.xml under databasePath, first
            // creating the folder and a tree file with an empty root when the file is missing. A
            // failure to create the file is swallowed, but the load and save below are not inside
            // a try, so an unreadable existing file throws to the caller. No check is made for a
            // Site with the same id, so calling twice for one location appends a second entry.
            string filenameDataTree = databasePath;
            filenameDataTree += "\\";
            filenameDataTree += fileDataTree;

			FileInfo fInfo = new FileInfo(filenameDataTree);
			// The empty-root file is only written when no tree file exists; an existing tree is
			// kept and appended to.
			if (!fInfo.Exists)
			{
                // CreateFolder returns 1 when it created the folder and 2 when it was already
                // there, so both allow the file to be written; 0 means the folder is unusable and
                // the file is not created.
                if (CreateFolder(databasePath) > 0)  // make sure
                {
                    // create a tree file with the locationName
                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.Indent = true;
                    settings.IndentChars = "    ";
                    try
                    {
                        using (XmlWriter writer = XmlWriter.Create(filenameDataTree, settings))
                        {
                            writer.WriteStartDocument();
                            writer.WriteStartElement("DatabaseTree");
                            writer.WriteEndElement();
                            writer.WriteEndDocument();
                            writer.Flush();
                            writer.Close();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }


			// A fresh FileInfo is taken because the earlier one cached whether the file existed
			// before it was written.
			fInfo = new FileInfo(filenameDataTree);
			if (fInfo.Exists)
			{
				// The tree is loaded as a whole document so the new element can be appended and
				// the entire file saved back.
				XmlDocument xmldoc = new XmlDocument();
				xmldoc.Load(filenameDataTree);

                // add a new location to the tree
                XmlElement elementLocation = xmldoc.CreateElement("Site");
                XmlAttribute xmlattrib = xmldoc.CreateAttribute("id");
                xmlattrib.Value = locationName;
                elementLocation.SetAttributeNode(xmlattrib);
                XmlAttribute xmlattrib2 = xmldoc.CreateAttribute("expanded");
                // New sites are added collapsed, with the flag stored as the text "False".
                xmlattrib2.Value = "False";
                elementLocation.SetAttributeNode(xmlattrib2);
                // Appended under the root element, so a new site comes last in document order.
                xmldoc.DocumentElement.AppendChild(elementLocation);
                xmldoc.Save(filenameDataTree);
            }
        }


        /// <summary>
        /// Decodes pairs of hex characters into bytes, high nibble first. The input is upper-cased
        /// so lower-case letters decode like upper-case ones, and the output length is half the
        /// string length, so a trailing odd character is ignored. Example: "0aff" becomes "0AFF"
        /// and decodes to 0x0A then 0xFF. ConvertByteArrayToHexString produces strings in this
        /// form.
        /// </summary>
        public static void ConvertHexStringToByteArray(string hexString, out byte[] byteArray)
        {
            hexString = hexString.ToUpper();
            byteArray = new Byte[hexString.Length / 2];
            byte mask;
            for (int i = 0; i < byteArray.Length; i++)
            {
                // The character code is taken as a byte and shifted down: '0' to '9' by 48, and
                // 'A' to 'F' by 65 and then up by 10, so 'A' becomes 10; a first character outside
                // both ranges counts as 0.
                mask = (Byte)hexString[i * 2];
                if (hexString[i * 2] >= '0' && hexString[i * 2] <= '9')
                    mask -= 48;
                else if (hexString[i * 2] >= 'A' && hexString[i * 2] <= 'F')
                {
                    mask -= 65;
                    mask += 10;
                }
                else
                    mask = 0;

                // Moves the first character's value into the upper four bits, so 'A' becomes 0xA0
                // before the second character is combined in.
                mask <<= 4;
                byte mask2 = (Byte)hexString[(i * 2) + 1];
                if (hexString[i * 2 + 1] >= '0' && hexString[i * 2 + 1] <= '9')
                    mask2 -= 48;
                else if (hexString[i * 2 + 1] >= 'A' && hexString[i * 2] <= 'F')
                {
                    mask2 -= 65;
                    mask2 += 10;
                }
                else
                    mask2 = 0;

                // Joins the two halves: 0xA0 combined with 0x0F gives 0xAF.
                byteArray[i] = (byte)mask;
                byteArray[i] |= mask2;
            }
        }

        /// <summary>
        /// Encodes each byte as two upper-case hex digits in order, so {0x0A, 0xFF} gives "0AFF"
        /// and an empty array gives an empty string; ConvertHexStringToByteArray turns the text
        /// back into bytes.
        /// </summary>
        public static void ConvertByteArrayToHexString(byte[] byteArray, out string hexString)
        {
            hexString = "";
            for (int i = 0; i < byteArray.Length; i++)
            {
                hexString += byteArray[i].ToString("X2");
            }
        }

        /// <summary>
        /// Turns a rate in seconds into a mode code and a one-byte value. The thresholds pick the
        /// unit: under 1 s the value is in milliseconds (mode 3), under 60 s in seconds (mode 0),
        /// under 3600 s in minutes (mode 1), otherwise in hours (mode 2). Examples: 0.25 gives mode
        /// 3, value 250; 30 gives mode 0, value 30; 900 gives mode 1, value 15; 7200 gives mode 2,
        /// value 2. Division truncates, so 90 s becomes 1 minute, and each mode holds at most 255
        /// of its unit.
        /// </summary>
        public static void ConvertLoggingRateToModeAndValue(double loggingRate, out byte loggingRateMode, out byte loggingRateValue)
        {
            loggingRateMode = 0x00;  // mode =>
                                     // 00  Minutes
                                     // 01  Hours
                                     // 02  Days
                                     // 03  Milliseconds

            // Rate must be specified in Seconds
            if (loggingRate < 1)
            {
                loggingRateMode = 0x03;  // 03  Milliseconds
                // 0.25 s times 1000 gives 250; anything under 0.001 s truncates to 0.
                loggingRateValue = (byte)(loggingRate * 1000);    // convert to milliseconds
            }
            else if (loggingRate < (60 * 1))
            {
                loggingRateMode = 0x00;  // 00  Minutes
                loggingRateValue = (byte)(loggingRate);    // unit is seconds
            }
            else if (loggingRate < (60 * 60))
            {
                loggingRateMode = 0x01;  // 01  Hours
                // Whole minutes only: 119 s gives 1, 120 s gives 2.
                loggingRateValue = (byte)(loggingRate / 60);    // convert to minutes
            }
            else
            {
                loggingRateMode = 0x02;  // 02  Days
                // Whole hours only: 5400 s gives 1.
                loggingRateValue = (byte)(loggingRate / 3600);    // convert to hours
            }
        }


        /// <summary>
        /// Convenience overload: encodes the rate in seconds with ConvertLoggingRateToModeAndValue
        /// and forwards the result, so both overloads give the same name for the same encoded rate.
        /// </summary>
        public static string CreateDataFilename(string identity, int fileNumber, int[] recordStartTime, int sensorTypeCode, int loggingMode, int hardwareChannelNumber, double loggingRate)
        {
            byte loggingRateMode;
            byte loggingRateValue;
            ConvertLoggingRateToModeAndValue(loggingRate, out loggingRateMode, out loggingRateValue);

            return CreateDataFilename(identity, fileNumber, recordStartTime, sensorTypeCode, loggingMode, hardwareChannelNumber, loggingRateMode, loggingRateValue);
        }


        /// <summary>
        /// Builds the fixed-position data file name that GetDataFileInfoFromFilename parses back:
        /// twelve digits of start time as YYMMDDhhmmss, two digits of one-based file number,
        /// "_03_", then sensor code, logging mode and one-based channel as two decimal digits each,
        /// the rate mode and value as two hex digits each, an underscore, the trimmed identity and
        /// ".xml". recordStartTime is read as seconds, minutes, hours, day, month, year.
        /// </summary>
        public static string CreateDataFilename(string identity, int fileNumber, int[] recordStartTime, int sensorTypeCode, int loggingMode, int hardwareChannelNumber, byte loggingRateMode, byte loggingRateValue)
        {
            // remove white space characters from identity string
            identity = identity.TrimStart();
            identity = identity.TrimEnd();


            // Only the last two year digits are kept, so 2021 and 21 both give "21".
            int year = recordStartTime[5];
            year %= 100;


            const string filediv = "_";
            const string fileExt = ".xml";
            // Example: start {5,30,14,9,3,2021}, file 0, sensor 1, mode 0, channel 0 and a 900 s
            // rate (mode 1, value 15) give "21030914300501_03_010001010F_ABC.xml" for identity
            // "ABC"; the type sits at positions 15 and 16 and the coded fields at 18 to 27.
            string filenameData = year.ToString("00");
            filenameData += recordStartTime[4].ToString("00");
            filenameData += recordStartTime[3].ToString("00");
            filenameData += recordStartTime[2].ToString("00");
            filenameData += recordStartTime[1].ToString("00");
            filenameData += recordStartTime[0].ToString("00");
            // File numbers and channels are zero-based in memory and one-based in names; the
            // parser subtracts the one again.
            filenameData += (fileNumber + 1).ToString("00");
            filenameData += filediv;
            // "03" marks the current naming type; GetDataFileInfoFromFilename renames files
            // carrying "__", "01" or "02" in this place to this form.
            filenameData += "03";
            filenameData += filediv;
            // Formatted in decimal with at least two digits; a code above 99 lengthens the name
            // and shifts every later field out of the positions the parser reads.
            filenameData += sensorTypeCode.ToString("00");
            filenameData += loggingMode.ToString("00");
            filenameData += (hardwareChannelNumber + 1).ToString("00");
            // These two fields are hex while the fields before them are decimal, which is why the
            // parser reads them with a hex parse.
            filenameData += loggingRateMode.ToString("X2");
            filenameData += loggingRateValue.ToString("X2");
            filenameData += filediv;
            filenameData += identity;
            filenameData += fileExt;

            return filenameData;

        }

        /// <summary>
        /// Builds a name with the same layout as CreateDataFilename in which only the one-based
        /// file number, the "03" type and the trimmed identity are fixed; runs of '?' fill the
        /// positions of the start time and of the sensor, mode, channel and rate fields. Example:
        /// file 1 and identity "ABC" give "????????????02_03_??????????_ABC.xml".
        /// </summary>
        public static string CreateDataSearchFilename(string identity, int fileNumber)
        {
            // remove white space characters from identity string
            identity = identity.TrimStart();
            identity = identity.TrimEnd();


            const string filediv = "_";
            const string fileExt = ".xml";
            string filenameData = "??";
            filenameData += "??";
            filenameData += "??";
            filenameData += "??";
            filenameData += "??";
            filenameData += "??";
            filenameData += (fileNumber + 1).ToString("00");
            filenameData += filediv;
            filenameData += "03";
            filenameData += filediv;
            filenameData += "??";
            filenameData += "??";
            filenameData += "??";
            filenameData += "??";
            filenameData += "??";
            filenameData += filediv;
            filenameData += identity;
            filenameData += fileExt;


            return filenameData;
        }


        /// <summary>
        /// Renames a type "__", "01" or "02" data file to the type-03 name built from the header of
        /// its first record, and returns that new name, or an empty string when the final move
        /// fails. If a file with the new name already exists, the two are compared: more records
        /// wins, and on equal record counts the existing file wins when its last record's
        /// dataLength is at least as large. The losing file is renamed to ".xmold". Example: an
        /// existing file with one 500-point record against an old file with one 480-point record
        /// keeps the existing file and parks the old one.
        /// </summary>
        public static string UpdateFileFromType00or01or02ToType03(string fileName, string locationName, string databasePath)
        {
            gcrDataFileInfo[] data;


            string filename = databasePath;
            filename += "\\";
            filename += locationName;
            filename += "\\";
            filename += fileName;

            // The old file must parse into at least one record, because data[0] is read below
            // without a check.
            GetGCRDataFileData(filename, out data); // get the existing type00or01or02 data


            string filename2 = databasePath;
            filename2 += "\\";
            filename2 += locationName;
            filename2 += "\\";


            // Only the first record's header decides the new name, even when the file holds
            // several recordings.
            string fileName2 = CreateDataFilename(
                                                data[0].locationName,
                                                data[0].fileNumber,
                                                data[0].recordStartTime,
                                                data[0].unitSensorCode,
                                                data[0].loggingMode,
                                                data[0].hardwareChannel,
                                                data[0].loggingRate
                                            );

            filename2 += fileName2;


            // Stays true unless the existing type-03 file wins, in which case the old file has
            // already been moved aside and nothing else is moved.
            bool useNewFile = true;



            if (System.IO.File.Exists(filename2))
            {
                // compare data amount
                // if the existing file has more data, rename the old type file to .xmold
                // or
                // the old type file has more data, rename the existing file to .xmold
                    

                gcrDataFileInfo[] existingData;
                // The existing file is read fully so record counts and point counts can be
                // compared.
                GetGCRDataFileData(filename2, out existingData);




                bool useExistingFile = false;

                if (existingData.Length > data.Length)
                {
                    useExistingFile = true;
                }
                else if (existingData.Length == data.Length)
                {
                    // On equal record counts the last record's dataLength decides, and a tie keeps
                    // the existing file.
                    if (existingData[existingData.Length - 1].dataLength >= data[data.Length - 1].dataLength)
                    {
                        useExistingFile = true;
                    }
                }




                string filenameOld;
                if (useExistingFile)
                {
                    // The old-type file is parked under the same name with the ".xmold" extension;
                    // a failed move is ignored.
                    filenameOld = filename.Replace(".xml", ".xmold");
                    try
                    {
                        System.IO.File.Move(filename, filenameOld);
                    }
                    catch (Exception)
                    {
                    }

                    useNewFile = false;
                }
                else
                {
                    // Here the old-type file wins, so the existing type-03 file is parked as
                    // ".xmold" to free its name for the move below.
                    filenameOld = filename2.Replace(".xml", ".xmold");
                    try
                    {
                        System.IO.File.Move(filename2, filenameOld);
                    }
                    catch (Exception)
                    {
                    }
                }



            }





            if (useNewFile)
            {
                try
                {
                    // Moves the old file onto the type-03 name; if the name is still taken the
                    // move throws and the method returns an empty string.
                    System.IO.File.Move(filename, filename2);
                }
                catch (Exception)
                {
                    fileName2 = "";
                }
            }


            return fileName2;
        }


        /// <summary>
        /// Parses a data file name into its fields and returns whether it has the expected layout:
        /// more than 22 characters, digits in the first 14 places, underscores at positions 14 and
        /// 17, and ".xml" or ".usr" somewhere in it. Names of type "__", "01" or "02" are first
        /// renamed on disk to the type-03 form, with their ".prp" companion moved to match, and the
        /// new name is then parsed. When parsing does not happen the defaults set below are
        /// returned, including a 900 s rate.
        /// </summary>
        public static bool GetDataFileInfoFromFilename(string fileName, string locationName, string databasePath, out gcrDataFileNameInfo fileInfo)
        {
            bool isYMDHMSFileName = false;

            // Lower-casing makes the extension test case-insensitive; the lower-cased name is also
            // what the rename below receives.
            fileName = fileName.ToLower();


            fileInfo.startTimeSeconds = 0;
            fileInfo.startTimeMinutes = 0;
            fileInfo.startTimeHours = 0;
            fileInfo.startTimeDay = 0;
            fileInfo.startTimeMonth = 0;
            fileInfo.startTimeYear = 0;
            fileInfo.unitSensorCode = 0;
            fileInfo.fileNumber = 0;
            fileInfo.loggingMode = valbeLia.LoggingModes.Average;
            fileInfo.hardwareChannelNumber = 0;
            // 900 s is the rate reported when the name cannot be parsed.
            fileInfo.loggingRate = 900;

            // Positions 0 to 13 hold the start time and file number; 14 and 17 are the separators
            // around the two-character type at 15 and 16.
            if (fileName.Length > 22)
            {
                // check the file name is in the right time and date naming format
                isYMDHMSFileName = true;
                for (int i = 0; i < 14; i++)
                {
                    if (fileName[i] < '0' || fileName[i] > '9')
                        isYMDHMSFileName = false;
                }

                if (fileName[14] != '_')
                    isYMDHMSFileName = false;

                if (fileName[17] != '_')
                    isYMDHMSFileName = false;
            }

            if (isYMDHMSFileName)
            {
                // check the extension is .xml or .usr
                if (fileName.Contains(".xml") || fileName.Contains(".usr"))
                {
                    string YStr = "";
                    string MoStr = "";
                    string DStr = "";
                    string HStr = "";
                    string MiStr = "";
                    string SStr = "";

                    string fileNumber = "";
                    string devcode = "";
                    string loggingMode = "";
                    string devNumber = "";
                    string loggingRateValue = "";
                    string loggingRateMode = "";



                    string fileNameType = "";
                    // The type is read from the two characters between the separators.
                    fileNameType += fileName[15];
                    fileNameType += fileName[16];


                    if ((fileNameType[0] == '_' && fileNameType[1] == '_') ||
                        (fileNameType[0] == '0' && fileNameType[1] == '1') ||
                        (fileNameType[0] == '0' && fileNameType[1] == '2'))
                    {
                        // _0001_01_ may have been changed to _____
                        // _0001_02_ may have been changed to _____

                        string filenameOld = fileName;
                        // The companion ".prp" name is taken from the name before the rename, so
                        // that file can be moved to match the new data file name.
                        filenameOld = filenameOld.Replace(".xml", ".prp");


                        // get the file data
                        // get the sensor code, sample rate, sample mode, real hardware number
                        // create new file name from the file data
                        // rename the old file name to the new file name

                        fileName = UpdateFileFromType00or01or02ToType03(fileName, locationName, databasePath);

                        // Cleared here and set again only if the rename returned a ".xml" name; an
                        // empty return from the rename makes the method report failure.
                        isYMDHMSFileName = false;

                        if (fileName.Contains(".xml"))
                        {
                            isYMDHMSFileName = true;

                            string filenameNew = fileName;
                            filenameNew = filenameNew.Replace(".xml", ".prp");



                            // modify the existing files .prp file name
                            // move the old .prp file to the new file name

                            string paramFilename = databasePath;
                            paramFilename += "\\";
                            paramFilename += locationName;
                            paramFilename += "\\";
                            paramFilename += filenameOld;

                            string paramFilenameNew = databasePath;
                            paramFilenameNew += "\\";
                            paramFilenameNew += locationName;
                            paramFilenameNew += "\\";
                            paramFilenameNew += filenameNew;

                            try
                            {
                                // A missing or locked ".prp" is ignored; the data file has already
                                // been renamed.
                                System.IO.File.Move(paramFilename, paramFilenameNew);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }







                    if (isYMDHMSFileName)
                    {
                        // Character pairs are cut in the order CreateDataFilename built them:
                        // year, month, day, hours, minutes, seconds, file number, then from
                        // position 18 the sensor code, mode, channel, rate mode and rate value.
                        YStr += fileName[0];
                        YStr += fileName[1];
                        MoStr += fileName[2];
                        MoStr += fileName[3];
                        DStr += fileName[4];
                        DStr += fileName[5];
                        HStr += fileName[6];
                        HStr += fileName[7];
                        MiStr += fileName[8];
                        MiStr += fileName[9];
                        SStr += fileName[10];
                        SStr += fileName[11];
                        fileNumber += (fileName[12]);
                        fileNumber += (fileName[13]);

                        devcode += (fileName[18]);
                        devcode += (fileName[19]);
                        loggingMode += (fileName[20]);
                        loggingMode += (fileName[21]);
                        devNumber += (fileName[22]);
                        devNumber += (fileName[23]);
                        loggingRateMode += (fileName[24]);
                        loggingRateMode += (fileName[25]);
                        loggingRateValue += (fileName[26]);
                        loggingRateValue += (fileName[27]);






                        // Only the first 14 characters were checked as digits, so a non-digit in
                        // the sensor, mode or channel pairs makes these conversions throw to the
                        // caller.
                        fileInfo.startTimeSeconds = System.Convert.ToInt32(SStr);
                        fileInfo.startTimeMinutes = System.Convert.ToInt32(MiStr);
                        fileInfo.startTimeHours = System.Convert.ToInt32(HStr);
                        fileInfo.startTimeDay = System.Convert.ToInt32(DStr);
                        fileInfo.startTimeMonth = System.Convert.ToInt32(MoStr);
                        fileInfo.startTimeYear = System.Convert.ToInt32(YStr);
                        fileInfo.fileNumber = System.Convert.ToInt32(fileNumber);
                        fileInfo.unitSensorCode = System.Convert.ToInt32(devcode);
                        // The two-digit mode is cast straight to the enum with no range check.
                        fileInfo.loggingMode = (valbeLia.LoggingModes)System.Convert.ToInt32(loggingMode);
                        fileInfo.hardwareChannelNumber = System.Convert.ToInt32(devNumber);


                        // The rate mode and value are hex, as written by CreateDataFilename, and
                        // are decoded back to seconds by the talvovik code.
                        byte mode = byte.Parse(loggingRateMode, System.Globalization.NumberStyles.HexNumber);
                        byte value = byte.Parse(loggingRateValue, System.Globalization.NumberStyles.HexNumber);

                        fileInfo.loggingRate = valbeLia.ValbeLia.DecodeHeaderLoggerRateModeAndValue(mode, value);


                        // Converts the one-based numbers in the name back to zero-based, holding a
                        // "00" at 0 rather than going negative. Example: "01" gives file 0, and
                        // "00" also gives 0.
                        if (fileInfo.fileNumber > 0)
                            fileInfo.fileNumber--;
                        else
                            fileInfo.fileNumber = 0;

                        if (fileInfo.hardwareChannelNumber > 0)
                            fileInfo.hardwareChannelNumber--;
                        else
                            fileInfo.hardwareChannelNumber = 0;
                    }
                }
            }
            return isYMDHMSFileName;
        }


        /// <summary>
        /// Builds the tree label for a data file shown by date: "DD/MM/YY hh:mm:ss
        /// channel:file-SensorName", with " (mode)" added for any mode but Average. A "_config.xml"
        /// file gets an empty label, and a name that does not parse is returned lower-cased.
        /// Parsing can rename type "__", "01" or "02" files on disk as a side effect. Example: the
        /// name from CreateDataFilename above gives "09/03/21 14:30:05  1:1-" followed by the name
        /// of sensor code 1.
        /// </summary>
        public static string CreateFileTreeDisplayNameFileMode(string fileName, string locationName, string databasePath)
        {
            string str = fileName.ToLower();

            // Config files live in the same folder as data files and are hidden from the tree by
            // an empty label.
            if (str.Contains("_config.xml"))
            {
                str = "";
            }
            else
            {
                gcrDataFileNameInfo fileInfo;
                if (GetDataFileInfoFromFilename(fileName, locationName, databasePath, out fileInfo))
                {
                    string YStr = fileInfo.startTimeYear.ToString("00");
                    string MoStr = fileInfo.startTimeMonth.ToString("00");
                    string DStr = fileInfo.startTimeDay.ToString("00");
                    string HStr = fileInfo.startTimeHours.ToString("00");
                    string MiStr = fileInfo.startTimeMinutes.ToString("00");
                    string SStr = fileInfo.startTimeSeconds.ToString("00");
                    // Back to one-based for display; "0" gives no padding, so file 9 shows as 10.
                    string fileNumber = (fileInfo.fileNumber + 1).ToString("0");
                    string hardwareChannelNumber = (fileInfo.hardwareChannelNumber + 1).ToString("0");



                    str = DStr;
                    str += "/";
                    str += MoStr;
                    str += "/";
                    str += YStr;
                    str += " ";
                    str += HStr;
                    str += ":";
                    str += MiStr;
                    str += ":";
                    str += SStr;
                    str += "  ";
                    str += hardwareChannelNumber;
                    str += ":";
                    str += fileNumber;
                    str += "-";



                    string typec = "";


                    // Sensor names come from the UnitStore list; when several entries share the
                    // code the last one wins, and an unknown code leaves the name empty.
                    int sensorCount = UnitStore.Units.GetInstance().GetSensorTypeCount();

                    UnitStore.Units.sensorTypeStruct sensorType;
                    for (int i = 0; i < sensorCount; i++)
                    {
                        UnitStore.Units.GetInstance().GetSensorType(i, out sensorType);

                        if (sensorType.sensorTypeCode == fileInfo.unitSensorCode)
                            typec = sensorType.sensorTypeName;
                    }

                    str += typec;


                    // Average is the unmarked default, so only other modes get a suffix.
                    if (fileInfo.loggingMode != valbeLia.LoggingModes.Average)
                    {
                        string lMode = gcrdatabase.GCRDatabase.GetLoggingModeText(fileInfo.loggingMode);

                        str += " (";
                        str += lMode;
                        str += ")";
                    }
                }
            }



            return str;
        }


        /// <summary>
        /// Builds the same label as the date version without the date and time:
        /// "channel:file-SensorName" plus the optional mode suffix, for example "1:1-" followed by
        /// the sensor name. It can also rename files on disk through GetDataFileInfoFromFilename,
        /// and returns an empty label for config files.
        /// </summary>
        public static string CreateFileTreeDisplayNameTimeMode(string fileName, string locationName, string databasePath)
        {
            string str = fileName.ToLower();

            if (str.Contains("_config.xml"))
            {
                str = "";
            }
            else
            {
                gcrDataFileNameInfo fileInfo;
                if (GetDataFileInfoFromFilename(fileName, locationName, databasePath, out fileInfo))
                {
                    string hardwareChannelNumber = (fileInfo.hardwareChannelNumber + 1).ToString("0");
                    string fileNumber = (fileInfo.fileNumber + 1).ToString("0");


                    str = hardwareChannelNumber;
                    str += ":";
                    str += fileNumber;
                    str += "-";



                    string typec = "";


                    int sensorCount = UnitStore.Units.GetInstance().GetSensorTypeCount();

                    UnitStore.Units.sensorTypeStruct sensorType;
                    for (int i = 0; i < sensorCount; i++)
                    {
                        UnitStore.Units.GetInstance().GetSensorType(i, out sensorType);

                        if (sensorType.sensorTypeCode == fileInfo.unitSensorCode)
                            typec = sensorType.sensorTypeName;
                    }

                    str += typec;



                    if (fileInfo.loggingMode != valbeLia.LoggingModes.Average)
                    {
                        string lMode = gcrdatabase.GCRDatabase.GetLoggingModeText(fileInfo.loggingMode);

                        str += " (";
                        str += lMode;
                        str += ")";
                    }
                }
            }
            return str;
        }


        /// <summary>
        /// Maps a logging mode to display text. Average shares the default branch, so it and any
        /// mode not listed here, including the interval modes checked by MergeData, show as
        /// "Count"; Event shows as "PIT-Event".
        /// </summary>
        public static string GetLoggingModeText(valbeLia.LoggingModes loggingMode)
        {
            string str = "";

            switch (loggingMode)
            {
                case valbeLia.LoggingModes.Cumulative:
                    str = "Cumulative";
                    break;

                case valbeLia.LoggingModes.Event:
                    str = "PIT-Event";
                    break;

                case valbeLia.LoggingModes.Instantaneous:
                    str = "Instantaneous";
                    break;

                case valbeLia.LoggingModes.Maximum:
                    str = "Maximum";
                    break;

                case valbeLia.LoggingModes.Minimum:
                    str = "Minimum";
                    break;

                case valbeLia.LoggingModes.MaximumCount:
                    str = "MaximumCount";
                    break;

                case valbeLia.LoggingModes.MinimumCount:
                    str = "MinimumCount";
                    break;

                case valbeLia.LoggingModes.MaximumEvent:
                    str = "MaximumEvent";
                    break;

                case valbeLia.LoggingModes.MinimumEvent:
                    str = "MinimumEvent";
                    break;

                case valbeLia.LoggingModes.PIT:
                    str = "PIT";
                    break;

                case valbeLia.LoggingModes.PITCumulative:
                    str = "PITCumulative";
                    break;

                case valbeLia.LoggingModes.StateTime:
                    str = "StateTime";
                    break;

                case valbeLia.LoggingModes.Average:
                default:
                    str = "Count";
                    break;
            }
            return str;
        }





        // ---------- folder functions ----------
        public static int CreateFolder(string folder)
        {
            // Creates the folder
            // includes errors 
            // 0 = error detected
            // 1 = folder created
            // 2 = folder already exists

            int retVal = 0;

            // Existence is checked again after Create, so 1 is returned only when the folder can
            // be seen afterwards; any exception, such as a bad path or denied access, gives 0.
            try
            {
                DirectoryInfo dirInfo = new DirectoryInfo(folder);
                if (dirInfo.Exists == true)
                {
                    retVal = 2;
                }
                else
                {
                    dirInfo.Create();
                    DirectoryInfo dirInfoNew = new DirectoryInfo(folder);
                    if (dirInfoNew.Exists == true)
                    {
                        retVal = 1;
                    }
                }
            }
            catch (Exception)
            {
                retVal = 0;
            }
            return retVal;
        }

        /// <summary>
        /// Joins databasePath and identity with a backslash, hands that path back through
        /// loggerFolder whatever the outcome, and returns CreateFolder's 0, 1 or 2.
        /// </summary>
        public static int CreateLoggerFolder(string databasePath, string identity, out string loggerFolder)
        {
            loggerFolder = databasePath;
            loggerFolder += "\\";
            loggerFolder += identity;
            return CreateFolder(loggerFolder);
        }

        /// <summary>
        /// Tests only whether the folder exists; the parameter file writers below use it to skip
        /// writing when the location folder is absent.
        /// </summary>
        public static bool CheckLocationFolderExists(string databasePath, string identity)
        {
            string folder = databasePath + "\\" + identity;

            DirectoryInfo dirInfo = new DirectoryInfo(folder);

            return dirInfo.Exists;
        }

        /// <summary>
        /// Renames a location folder. Returns false without moving anything when a folder with the
        /// new name already exists, or when the move throws, for example because the old folder is
        /// missing.
        /// </summary>
        public static bool RenameLoggerFolder(string databasePath, string oldIdentity, string newIdentity)
        {
            bool retVal = false;

            string foldero = databasePath + "\\" + oldIdentity;
            string foldern = databasePath;
            foldern += "\\";
            foldern += newIdentity;

            DirectoryInfo diro = new DirectoryInfo(foldero);
            DirectoryInfo dirn = new DirectoryInfo(foldern);


            try
            {
                if (dirn.Exists == false)
                {
                    diro.MoveTo(foldern);
                    retVal = true;
                }
            }
            catch (Exception)
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Deletes every file directly inside the location folder, then the folder. A file that
        /// cannot be deleted is skipped, and because the folder delete is not recursive, that file
        /// or any subfolder makes it throw and the method return false. A folder that does not
        /// exist counts as success.
        /// </summary>
        public static bool DeleteLoggerFolder(string databasePath, string identity)
        {
            bool retVal = true;
            string folder = databasePath + "\\" + identity;
            DirectoryInfo dirInfo = new DirectoryInfo(folder);

            try
            {
                if (dirInfo.Exists)
                {
                    FileInfo[] fInfo = dirInfo.GetFiles();

                    if(fInfo.Length > 0)
                    {
                        foreach (FileInfo file in fInfo)
                        {
                            try
                            {
                                File.Delete(file.FullName);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    dirInfo.Delete();
                }
            }
            catch (Exception)
            {
                retVal = false;
            }

            return retVal;
        }


        /// <summary>
        /// Deletes a data file and, only when that succeeded, its ".prp" companion. File.Delete
        /// does not throw for a missing file, so a name already gone still returns true. The path
        /// is lower-cased before the extension swap so an upper-case ".XML" is matched too.
        /// </summary>
        public static bool DeleteDataFile(string databasePath, string identity, string file)
        {
            bool retVal = true;
            string filename = databasePath;
            filename += "\\";
            filename += identity;
            filename += "\\";
            filename += file;


            try
            {
                File.Delete(filename);
            }
            catch (Exception)
            {
                retVal = false;
            }

            if (retVal is true)
            {
                filename = filename.ToLower();
                filename = filename.Replace(".xml", ".prp");

                try
                {
                    File.Delete(filename);
                }
                catch (Exception)
                {
                }
            }

            return retVal;
        }




        // ---------- Load XML Data ----------

        public static bool GetGCRDataFileDataInfo(string filename, out gcrDataFileInfo[] data)
        {
            // Header-only read: ReadGCRDataFile stops at the first data point, keeping that first
            // value without loading the point arrays, unless the record gave no data length and
            // the points must be counted.
            return ReadGCRDataFile(filename, out data, false);
        }

        public static bool GetGCRDataFileData(string filename, out gcrDataFileInfo[] data)
        {
            // Full read of every record, including all point values and flags.
            return ReadGCRDataFile(filename, out data, true);
        }


        /// <summary>
        /// Turns a degrees-and-minutes string of the form dddmm.mmmm into decimal degrees. The
        /// integer part is split into degrees (hundreds and up) and whole minutes (last two
        /// digits); the minutes and the decimal digits are rebuilt as a fraction, multiplied by 100
        /// and divided by 60. Example: "5130.1234" gives 51 and "0.301234", then 30.1234 / 60 =
        /// 0.502057, so 51.502057. Any parse failure, including a string with no '.', returns 0;
        /// the caller applies the hemisphere sign.
        /// </summary>
        public static double ConvertStringToCoords(ref string coordstring)
        {
            double retVal = 0;

            try
            {
                string[] splitcoord = coordstring.Split('.');


                Int32 intPart = System.Convert.ToInt32(splitcoord[0]);

                int tensDigits = intPart % 100;
                int hundredsDigits = intPart / 100;


                // "D2" keeps a leading zero, so 5 minutes becomes "05" and the fraction stays
                // "0.05…" rather than "0.5…".
                string decStr = tensDigits.ToString("D2");
                decStr += splitcoord[1];

                decStr = "0." + decStr;

                double decPart = System.Convert.ToDouble(decStr);
                decPart *= 100;
                decPart /= 60;


                retVal = hundredsDigits;
                retVal += decPart;
            }
            catch
            {
            }

            return retVal;
        }

        /// <summary>
        /// Streams a GCR XML data file into one gcrDataFileInfo per recording. The record count
        /// comes from the Recordings element and the array is created at the first GCRLoggerData
        /// element with defaults in every field; each later GCRLoggerData closes the previous
        /// record and moves to the next. Header elements fill the current record by name, and "d"
        /// elements supply points and flags. With loadData false the loop ends after the first
        /// point, so only headers and the first value are kept. Parse errors stop reading silently
        /// and leave what was read so far.
        /// </summary>
        public static bool ReadGCRDataFile(string filename, out gcrDataFileInfo[] data, bool loadData)
        {
            bool retVal = false;
            data = null;



            System.IO.FileInfo pFileInfo = new System.IO.FileInfo(filename);
            if (pFileInfo.Exists)
            {
                // Point-count estimate from the file size, used to size the arrays when no
                // DataLength element precedes the data: size divided by 17 plus 100, so a
                // 17,000-byte file gives 1,100 slots. A DataLength element replaces it.
                long countPoints = pFileInfo.Length;
                countPoints /= 17;
                countPoints += 100;

                // Fixed at 1, so "d" elements are read through their "v" and "f" attributes and
                // the element-content branches are not taken.
                int mode = 1;




                XmlTextReader xmldoc = new XmlTextReader(filename);
                
                XmlReaderSettings settings = new XmlReaderSettings();
                XmlReader reader = XmlReader.Create(xmldoc, settings);


                string sectionStr;


                // c counts values and d counts flags within the current record; both restart at
                // each GCRLoggerData.
                int c = 0;
                int d = 0;

                // One record is assumed when the file has no Recordings element.
                int recordHeaderCount = 1;
                int countingRecord = 0;


                // foundTransducerValues is set by the first point and ends a header-only read. The
                // other three are set by UserTransducer, UserDataType and UserMeter and are not
                // reset between records, so once one is seen, later records stop copying their
                // base values into the matching user fields.
                bool foundTransducerValues = false;
                bool foundUserTransducerValues = false;
                bool foundUserUnitSensorName = false;
                bool foundUserMeterValues = false;

                try
                {
                    bool doRead = reader.Read();
                    // A full read goes to the end of the document; a header-only read stops as
                    // soon as the first point sets foundTransducerValues.
                    while (doRead && (foundTransducerValues is false || loadData))
                    {
                        bool read = true;

                        if (reader.IsStartElement())
                        {
                            sectionStr = reader.Name;

                            switch (sectionStr)
                            {
                                // Files written by the writers in this class use a different root
                                // name and are recognised through their GCRLoggerData elements
                                // instead.
                                case "GCRDataFile":
                                    retVal = true;
                                    break;


                                case "Recordings":
                                    // Must come before the first GCRLoggerData, where the array is
                                    // sized; a missing attribute converts to 0, giving an empty
                                    // array, and the first record access then throws and ends the
                                    // read.
                                    recordHeaderCount = System.Convert.ToInt32(reader.GetAttribute("RecordingCount"));
                                    break;











                                case "GCRLoggerData":
                                    {
                                        retVal = true;


                                        // First recording: all records are created and given
                                        // defaults, so fields a file omits still hold usable
                                        // values such as unit rates, five-point calibration arrays
                                        // and six-element time arrays.
                                        if (data == null)
                                        {
                                            data = new gcrDataFileInfo[recordHeaderCount];

                                            for (int i = 0; i < recordHeaderCount; i++)
                                            {
                                                data[i].loggerType = "";
                                                data[i].loggerSerial = "";
                                                data[i].loggerTime = new int[6];
                                                data[i].downloadTime = new int[6];
                                                data[i].fwVersion = "";
                                                data[i].swNameVersion ="";

                                                data[i].hz32Count = 0;
                                                data[i].khz32Count = 0;


                                                data[i].gpsLatitude = "0";
                                                data[i].gpsNorthSouth = 0x00;
                                                data[i].gpsLongitude = "0";
                                                data[i].gpsEastWest = 0x00;

                                                data[i].latitude = 0;
                                                data[i].longitude = 0;


                                                data[i].cellBsic = 0;
                                                data[i].cellCellID = 0;
                                                data[i].cellLac = 0;
                                                data[i].cellNetCode = 0;


                                                data[i].batteryVoltage1Tenths = 0;
                                                data[i].batteryVoltage2Tenths = 0;


                                                data[i].csq = 0;


                                                data[i].locationName = "";
                                                data[i].fileNumber = 0;
                                                data[i].hardwareChannel = 0;
                                                data[i].hardwareChannelType = valbeLia.HardwareChannelType.Digital;
                                                data[i].data = null;
                                                data[i].flags = null;
                                                data[i].dataLength = 0;
                                                data[i].unitSensorName = "";
                                                data[i].unitSensorCode = 0;
                                                data[i].loggingModeName = "";
                                                data[i].loggingMode = 0;
                                                // Rates and calibration factors default to 1, so
                                                // missing values scale by one rather than zero.
                                                data[i].loggingRate = 1;
                                                data[i].sampleRate = 1;
                                                data[i].recordStartTime = new int[6];
                                                data[i].dataStartTime = new int[6];
                                                data[i].eventLoggingEndTime = new int[6];
                                                data[i].dataStartTimeMillisecondsOffset = 0;
                                                data[i].loggerCalX = 1;
                                                data[i].loggerCalY = 1;
                                                data[i].unitsString = "";
                                                data[i].analogueCalibrationPointCount = 0;
                                                data[i].analogueCalibrationFSD = 1;
                                                data[i].analogueCalibrationShiftValue = 1;
                                                data[i].analogueCalibrationX = new UInt16[5];
                                                data[i].analogueCalibrationY = new UInt16[5];
                                                data[i].transducer.digitalUnitsPulseThousandths = 1000;
                                                data[i].transducer.offsetThousandths = 0;
                                                data[i].transducer.analogX = 1;
                                                data[i].transducer.analogY = 1;
                                                data[i].transducer.mAmVEngUnitsValueLowThousandths = 0;
                                                data[i].transducer.mAmVEngUnitsValueHighThousandths = 10;
                                                data[i].transducer.mAmVEngUnits = 0;
                                                data[i].transducer.mAmVRawValueLow = 0;
                                                data[i].transducer.mAmVRawValueHigh = 10;
                                                data[i].dom = new int[3];
                                                // Left null so the estimate after the loop can tell
                                                // that no Meter element was read.
                                                data[i].meterReadTime = null;
                                                data[i].meterReadPulses = 0;
                                            }
                                        }
                                        else
                                        {
                                            // A later recording: if the finished record had no
                                            // DataLength, its length becomes the number of values
                                            // read. The index stops at the last record, so surplus
                                            // GCRLoggerData elements write into it again.
                                            if(data[countingRecord].dataLength == 0)
                                                data[countingRecord].dataLength = c;
                                            
                                            if (countingRecord < (data.Length - 1))
                                                countingRecord++;
                                        }
                                        c = 0;
                                        d = 0;
                                    }
                                    break;


                                case "Logger":
                                    // Missing attributes give null here, replacing the
                                    // empty-string defaults.
                                    data[countingRecord].loggerType = reader.GetAttribute("Type");
                                    data[countingRecord].loggerSerial = reader.GetAttribute("Serial");
                                    data[countingRecord].fwVersion = reader.GetAttribute("FW");


                                    {
                                        string DOMStr = reader.GetAttribute("DOM");
                                        if (DOMStr != null)
                                        {
                                            // DOM is a date only, parsed into day, month, year in
                                            // that order.
                                            GetDateArrayFromFileString(DOMStr, data[countingRecord].dom);
                                        }
                                    }
                                    break;

                                case "Download":
                                    {
                                        string loggerTimeStr = reader.GetAttribute("LoggerTime");
                                        if (loggerTimeStr != null)
                                        {
                                            // Both download times are optional and keep their
                                            // zeroed arrays when absent.
                                            GetDateTimeArrayFromFileString(loggerTimeStr, data[countingRecord].loggerTime);
                                        }


                                        string downloadTimeStr = reader.GetAttribute("ComputerTime");
                                        if (downloadTimeStr != null)
                                        {
                                            GetDateTimeArrayFromFileString(downloadTimeStr, data[countingRecord].downloadTime);
                                        }


                                        data[countingRecord].swNameVersion = reader.GetAttribute("SW");
                                    }
                                    break;


                                case "Location":
                                    data[countingRecord].locationName = reader.GetAttribute("Name");
                                    data[countingRecord].locationName = data[countingRecord].locationName.TrimStart();
                                    data[countingRecord].locationName = data[countingRecord].locationName.TrimEnd();
                                    // The file stores one-based file and hardware numbers;
                                    // subtracting one gives the zero-based values used in memory
                                    // and by CreateDataFilename. A missing attribute converts to 0
                                    // and becomes -1.
                                    data[countingRecord].fileNumber = System.Convert.ToInt32(reader.GetAttribute("File")) - 1;
                                    data[countingRecord].hardwareChannel = System.Convert.ToInt32(reader.GetAttribute("Hardware")) - 1;
                                    data[countingRecord].hardwareChannelType = (valbeLia.HardwareChannelType)System.Convert.ToInt32(reader.GetAttribute("TypeCode"));
                                    break;
                                    



                                case "TelNumbers":
                                    data[countingRecord].telNumber = reader.GetAttribute("Voice");
                                    break;



                                case "Status":
                                    // Battery and signal values must fit a byte; a larger number
                                    // throws and ends the read.
                                    data[countingRecord].batteryVoltage1Tenths = System.Convert.ToByte(reader.GetAttribute("Battery1Tenths"));
                                    data[countingRecord].batteryVoltage2Tenths = System.Convert.ToByte(reader.GetAttribute("Battery2Tenths"));
                                    data[countingRecord].csq = System.Convert.ToByte(reader.GetAttribute("CSQ"));
                                    break;
                                    

                                case "DataType":
                                    {
                                        data[countingRecord].unitSensorName = reader.GetAttribute("Name");
                                        data[countingRecord].unitSensorCode = System.Convert.ToInt32(reader.GetAttribute("Code"));

                                        // The user sensor copies the logger's sensor unless a
                                        // UserDataType was read earlier in the file; the writer
                                        // puts DataType first, so a following UserDataType
                                        // overrides the copy.
                                        if (foundUserUnitSensorName == false)
                                        {
                                            data[countingRecord].userUnitSensorName = data[countingRecord].unitSensorName;
                                            data[countingRecord].userUnitSensorCode = data[countingRecord].unitSensorCode;
                                        }
                                    }
                                    break;


                                case "UserDataType":
                                    data[countingRecord].userUnitSensorName = reader.GetAttribute("Name");
                                    data[countingRecord].userUnitSensorCode = System.Convert.ToInt32(reader.GetAttribute("Code"));
                                    foundUserUnitSensorName = true;
                                    break;


                                case "UnitConversion":
                                    // Factors are whole numbers; a decimal string throws and ends
                                    // the read.
                                    data[countingRecord].loggerCalX = System.Convert.ToInt32(reader.GetAttribute("FactorX"));
                                    data[countingRecord].loggerCalY = System.Convert.ToInt32(reader.GetAttribute("FactorY"));
                                    break;
                                    

                                case "AnalogueCalibration":
                                    // All five X and Y points are read whatever PointCount says,
                                    // and an absent attribute gives 0.
                                    data[countingRecord].analogueCalibrationPointCount  = System.Convert.ToUInt16(reader.GetAttribute("PointCount"));
                                    data[countingRecord].analogueCalibrationFSD         = System.Convert.ToUInt16(reader.GetAttribute("FSD"));
                                    data[countingRecord].analogueCalibrationShiftValue  = System.Convert.ToUInt16(reader.GetAttribute("ShiftValue"));
                                    data[countingRecord].analogueCalibrationX[0] = System.Convert.ToUInt16(reader.GetAttribute("CalX0"));
                                    data[countingRecord].analogueCalibrationX[1] = System.Convert.ToUInt16(reader.GetAttribute("CalX1"));
                                    data[countingRecord].analogueCalibrationX[2] = System.Convert.ToUInt16(reader.GetAttribute("CalX2"));
                                    data[countingRecord].analogueCalibrationX[3] = System.Convert.ToUInt16(reader.GetAttribute("CalX3"));
                                    data[countingRecord].analogueCalibrationX[4] = System.Convert.ToUInt16(reader.GetAttribute("CalX4"));
                                    data[countingRecord].analogueCalibrationY[0] = System.Convert.ToUInt16(reader.GetAttribute("CalY0"));
                                    data[countingRecord].analogueCalibrationY[1] = System.Convert.ToUInt16(reader.GetAttribute("CalY1"));
                                    data[countingRecord].analogueCalibrationY[2] = System.Convert.ToUInt16(reader.GetAttribute("CalY2"));
                                    data[countingRecord].analogueCalibrationY[3] = System.Convert.ToUInt16(reader.GetAttribute("CalY3"));
                                    data[countingRecord].analogueCalibrationY[4] = System.Convert.ToUInt16(reader.GetAttribute("CalY4"));
                                    break;

                                case "Transducer":
                                    // Transducer settings are integers; the attribute names mark
                                    // those held in thousandths.
                                    data[countingRecord].transducer.digitalUnitsPulseThousandths = System.Convert.ToInt32(reader.GetAttribute("DigUnitsPulse1000"));
                                    data[countingRecord].transducer.analogX = System.Convert.ToInt32(reader.GetAttribute("AnalogX"));
                                    data[countingRecord].transducer.analogY = System.Convert.ToInt32(reader.GetAttribute("AnalogY"));
                                    data[countingRecord].transducer.offsetThousandths = System.Convert.ToInt32(reader.GetAttribute("Offset1000"));
                                    data[countingRecord].transducer.mAmVEngUnitsValueLowThousandths = System.Convert.ToInt32(reader.GetAttribute("mAmVEngUnitsLow1000"));
                                    data[countingRecord].transducer.mAmVEngUnitsValueHighThousandths = System.Convert.ToInt32(reader.GetAttribute("mAmVEngUnitsHigh1000"));
                                    data[countingRecord].transducer.mAmVEngUnits = System.Convert.ToInt32(reader.GetAttribute("mAmVEngUnits"));
                                    data[countingRecord].transducer.mAmVRawValueLow = System.Convert.ToInt32(reader.GetAttribute("mAmVRawLow"));
                                    data[countingRecord].transducer.mAmVRawValueHigh = System.Convert.ToInt32(reader.GetAttribute("mAmVRawHigh"));

                                    if (foundUserTransducerValues == false)
                                    {
                                        // Whole-struct copy, so later changes to userTransducer
                                        // leave transducer as read.
                                        data[countingRecord].userTransducer = data[countingRecord].transducer;
                                    }
                                    break;

                                case "UserTransducer":
                                    foundUserTransducerValues = true;
                                    data[countingRecord].userTransducer.digitalUnitsPulseThousandths = System.Convert.ToInt32(reader.GetAttribute("DigUnitsPulse1000"));
                                    data[countingRecord].userTransducer.analogX = System.Convert.ToInt32(reader.GetAttribute("AnalogX"));
                                    data[countingRecord].userTransducer.analogY = System.Convert.ToInt32(reader.GetAttribute("AnalogY"));
                                    data[countingRecord].userTransducer.offsetThousandths = System.Convert.ToInt32(reader.GetAttribute("Offset1000"));
                                    data[countingRecord].userTransducer.mAmVEngUnitsValueLowThousandths = System.Convert.ToInt32(reader.GetAttribute("mAmVEngUnitsLow1000"));
                                    data[countingRecord].userTransducer.mAmVEngUnitsValueHighThousandths = System.Convert.ToInt32(reader.GetAttribute("mAmVEngUnitsHigh1000"));
                                    data[countingRecord].userTransducer.mAmVEngUnits = System.Convert.ToInt32(reader.GetAttribute("mAmVEngUnits"));
                                    data[countingRecord].userTransducer.mAmVRawValueLow = System.Convert.ToInt32(reader.GetAttribute("mAmVRawLow"));
                                    data[countingRecord].userTransducer.mAmVRawValueHigh = System.Convert.ToInt32(reader.GetAttribute("mAmVRawHigh"));
                                    break;

                                case "PITCounters":
                                    {
                                        // Hz32Count is read as unsigned 32-bit and KHz32Count as
                                        // unsigned 16-bit; out-of-range values throw and end the
                                        // read.
                                        data[countingRecord].hz32Count = System.Convert.ToUInt32(reader.GetAttribute("Hz32Count"));
                                        data[countingRecord].khz32Count = System.Convert.ToUInt16(reader.GetAttribute("KHz32Count"));

                                        string pitPulseDivider = reader.GetAttribute("PITPulseDivider");
                                        // Optional: when absent the divider keeps its zero
                                        // default.
                                        if (pitPulseDivider != null)
                                        {
                                            data[countingRecord].pitPulseDivider = System.Convert.ToByte(pitPulseDivider);
                                        }
                                    }
                                    break;
                                    

                                case "LoggingMode":
                                    data[countingRecord].loggingModeName = reader.GetAttribute("Name");
                                    // The mode stays an int code and is cast to
                                    // valbeLia.LoggingModes wherever a mode is needed.
                                    data[countingRecord].loggingMode = System.Convert.ToInt32(reader.GetAttribute("Code"));
                                    break;











                                case "LoggerStartRecordTime":
                                    {
                                        // ReadElementContentAsString moves the reader past the
                                        // element, so read is cleared to avoid skipping the next
                                        // node with a further Read.
                                        string str = reader.ReadElementContentAsString();
                                        GetDateTimeArrayFromFileString(str, data[countingRecord].recordStartTime);
                                        read = false;
                                    }
                                    break;





                                case "DataStartTime":
                                    {
                                        string str = reader.ReadElementContentAsString();
                                        GetDateTimeArrayFromFileString(str, data[countingRecord].dataStartTime);
                                        read = false;
                                    }
                                    break;


                                case "DataStartTimeMillisecondsOffset":
                                    data[countingRecord].dataStartTimeMillisecondsOffset = reader.ReadElementContentAsInt();
                                    read = false;
                                    break;




                                // Both element names fill loggingRate in seconds, which may be
                                // fractional; the writer uses LoggerLogRate.
                                case "SampleRate":
                                case "LoggerLogRate":
                                    {
                                        string str = reader.ReadElementContentAsString();
                                        data[countingRecord].loggingRate = System.Convert.ToDouble(str);
                                        read = false;
                                    }
                                    break;

                                case "LoggerSampleRate":
                                    {
                                        string str = reader.ReadElementContentAsString();
                                        // The sample rate is a whole number, unlike loggingRate.
                                        data[countingRecord].sampleRate = System.Convert.ToInt64(str);
                                        read = false;
                                    }
                                    break;
                                

                                case "Meter":
                                    data[countingRecord].meterReadPulses = System.Convert.ToInt64(reader.GetAttribute("MeterReadPulses"));
                                    string meterTimeString = reader.GetAttribute("MeterReadTime");
                                    // A fresh array marks the meter as read, so the estimate after
                                    // the loop leaves it alone.
                                    data[countingRecord].meterReadTime = new System.Int32[6];
                                    GetDateTimeArrayFromFileString(meterTimeString, data[countingRecord].meterReadTime);

                                    // The user meter copies the logger meter unless a UserMeter
                                    // was read earlier; the writer emits Meter before UserMeter,
                                    // so user values override the copy.
                                    if (foundUserMeterValues == false)
                                    {
                                        data[countingRecord].userMeterReadPulses = data[countingRecord].meterReadPulses;
                                        data[countingRecord].userMeterReadTime = new System.Int32[6];
                                        GetDateTimeArrayFromFileString(meterTimeString, data[countingRecord].userMeterReadTime);
                                    }
                                    break;

                                case "UserMeter":
                                    foundUserMeterValues = true;
                                    data[countingRecord].userMeterReadPulses = System.Convert.ToInt64(reader.GetAttribute("MeterReadPulses"));
                                    string userMeterTimeString = reader.GetAttribute("MeterReadTime");
                                    data[countingRecord].userMeterReadTime = new System.Int32[6];
                                    GetDateTimeArrayFromFileString(userMeterTimeString, data[countingRecord].userMeterReadTime);
                                    break;





                                // Sets the record's length and countPoints, which sizes the arrays
                                // at this record's first point. countPoints carries over, so a
                                // later record without DataLength is sized from the previous one.
                                case "DataLength":
                                    {
                                        string str = reader.ReadElementContentAsString();
                                        countPoints = System.Convert.ToInt64(str);

                                        data[countingRecord].dataLength = countPoints;
                                        read = false;
                                    }
                                    break;


                                // Only event-style modes use this end time when writing; other
                                // modes recompute it.
                                case "DataEndTime":
                                    {
                                        string str = reader.ReadElementContentAsString();
                                        GetDateTimeArrayFromFileString(str, data[countingRecord].eventLoggingEndTime);
                                        read = false;
                                    }
                                    break;

                                case "GPS":
                                    // Marks GPS as present; the writer emits GPS only when this is
                                    // set and both hemisphere letters are valid.
                                    data[countingRecord].gpsParametersValid = true;

                                    {
                                        string gt = reader.GetAttribute("GPSLoggerTime");
                                        data[countingRecord].gpsLoggerTime = new int[3];
                                        // Times are hh:mm:ss, parsed into seconds, minutes, hours.
                                        GetTimeArrayFromFileString(gt, data[countingRecord].gpsLoggerTime);


                                        gt = reader.GetAttribute("GPSUTCTime");
                                        data[countingRecord].gpsUTCTime = new int[3];
                                        GetTimeArrayFromFileString(gt, data[countingRecord].gpsUTCTime);
                                    }

                                    // Both timing values are 16-bit signed; out-of-range text
                                    // throws and ends the read.
                                    data[countingRecord].gpsTimeDifference50micros = System.Convert.ToInt16(reader.GetAttribute("GPSTimeDifference50"));
                                    data[countingRecord].gpsTimeDrift10SecondsMicroSeconds = System.Convert.ToInt16(reader.GetAttribute("GPSTimeDrift10"));


                                    // The raw degrees-and-minutes strings are kept for writing
                                    // back; the decimal values are derived below.
                                    data[countingRecord].gpsLatitude = reader.GetAttribute("GPSLattitude");

                                    char[] splitstr;
                                    splitstr = new char[2];

                                    // Only the first character of the hemisphere attribute is
                                    // kept, stored as its character code.
                                    splitstr = reader.GetAttribute("GPSNorthSouth").ToCharArray(0, 1);
                                    data[countingRecord].gpsNorthSouth = (byte)splitstr[0];

                                    data[countingRecord].gpsLongitude = reader.GetAttribute("GPSLongitude");
                                    splitstr = reader.GetAttribute("GPSEastWest").ToCharArray(0, 1);
                                    data[countingRecord].gpsEastWest = (byte)splitstr[0];



                                    // Southern latitudes and western longitudes become negative
                                    // decimal degrees: "5130.1234" with 'S' gives -51.502057.
                                    data[countingRecord].latitude = ConvertStringToCoords(ref data[countingRecord].gpsLatitude);

                                    if(data[countingRecord].gpsNorthSouth == (byte)'S')
                                    {
                                        data[countingRecord].latitude = -data[countingRecord].latitude;
                                    }

                                    data[countingRecord].longitude = ConvertStringToCoords(ref data[countingRecord].gpsLongitude);

                                    if (data[countingRecord].gpsEastWest == (byte)'W')
                                    {
                                        data[countingRecord].longitude = -data[countingRecord].longitude;
                                    }
                                    break;


                                case "TimeSync":
                                    // timeSyncValid decides whether TimeSync is written back.
                                    data[countingRecord].timeSyncValid = true;
                                    data[countingRecord].timeSyncError = System.Convert.ToInt32(reader.GetAttribute("Error"));
                                    break;

                         


                                // One data point. If this record has no DataLength yet, points are
                                // loaded even in a header-only read, since the length then has to
                                // be counted.
                                case "d":
                                    foundTransducerValues = true;

                                    if (data[countingRecord].dataLength == 0)
                                        loadData = true;// no data length was given, so load the data values

                                    if (loadData)
                                    {
                                        // The first point of a record allocates countPoints slots
                                        // for values and flags, with every flag preset to 1, so
                                        // slots never filled keep that flag.
                                        if (c == 0)
                                        {
                                            data[countingRecord].data = new double[countPoints];
                                            data[countingRecord].flags = new UInt16[countPoints];

                                            for (long i = 0; i < countPoints; i++)
                                            {
                                                data[countingRecord].flags[i] = 1;
                                            }
                                        }

                                        // Points beyond countPoints are dropped silently, so a
                                        // DataLength smaller than the data truncates the record.
                                        if (c < countPoints)
                                        {
                                            if (mode == 0)
                                            {
                                                data[countingRecord].data[c] = reader.ReadElementContentAsDouble();
                                                read = false;

                                                data[countingRecord].storedLastPointValue = data[countingRecord].data[c];
                                            }
                                            else
                                            {
                                                // A missing attribute converts to 0, for the value
                                                // and for the flag.
                                                data[countingRecord].data[c] = System.Convert.ToDouble(reader.GetAttribute("v"));
                                                data[countingRecord].flags[d] = System.Convert.ToUInt16(reader.GetAttribute("f"));

                                                data[countingRecord].storedLastPointValue = data[countingRecord].data[c];
                                                d++;
                                            }

                                            // The record's first value is kept separately, so
                                            // header-only reads can still report the first and
                                            // last values.
                                            if (c == 0)
                                            {
                                                data[countingRecord].storedFirstPointValue = data[countingRecord].storedLastPointValue;
                                            }

                                            c++;
                                        }
                                    }
                                    else
                                    {
                                        // Header-only path: only the first and last values are
                                        // kept, and the loop stops after this element because
                                        // foundTransducerValues is now set.
                                        if (mode == 0)
                                        {
                                            data[countingRecord].storedLastPointValue = data[countingRecord].data[c] = reader.ReadElementContentAsDouble();
                                            read = false;
                                        }
                                        else
                                        {
                                            data[countingRecord].storedLastPointValue = System.Convert.ToDouble(reader.GetAttribute("v"));
                                        }

                                        if (c == 0)
                                        {
                                            data[countingRecord].storedFirstPointValue = data[countingRecord].storedLastPointValue;
                                        }

                                        c++;
                                    }
                                    break;


                                case "f":
                                    {
                                        foundTransducerValues = true;

                                        // Separate flag elements are read only in element-content
                                        // mode, which is not selected here.
                                        if (d < countPoints && mode == 0)
                                        {
                                            data[countingRecord].flags[d++] = (UInt16)(reader.ReadElementContentAsInt());
                                            read = false;
                                              
                                        }
                                    }
                                    break;
                            }
                        }


                        // Advance only when the case did not already move the reader with a
                        // ReadElementContent call.
                        if (read)
                        {
                            doRead = reader.Read();
                        }
                    }

                    // The last record has no following GCRLoggerData to close it, so its length is
                    // set here from the count of values read.
                    if ((data != null) && (countingRecord >= 0) && (countingRecord < data.Length) && data[countingRecord].dataLength == 0)
                        data[countingRecord].dataLength = c;
                }
                catch (Exception)
                {
                }
                reader.Close();
            }
            






            // Records without a Meter or UserMeter element get an estimated read time one logging
            // interval after the data start, with zero pulses. Example: a data start of 00:00:00
            // and a 900 s rate give 00:15:00 on the same day.
            if (retVal && (data != null))
            {
                for (int h = 0; h < data.Length; h++)
                {
                    if ((data[h].userMeterReadTime == null) || (data[h].meterReadTime == null))
                    {
                        // estimate the meter values
                        Int64 estimatedFinishTime = timeConvert.TimeCoversions.TimeDateToTicks(
                                                                                                data[h].dataStartTime[0],
                                                                                                data[h].dataStartTime[1],
                                                                                                data[h].dataStartTime[2],
                                                                                                data[h].dataStartTime[3],
                                                                                                data[h].dataStartTime[4],
                                                                                                data[h].dataStartTime[5]
                                                                                                );

                        // loggingRate is in seconds, and tickSecond from timeConvert converts it
                        // to ticks.
                        estimatedFinishTime += (Int64)(data[h].loggingRate * timeConvert.TimeCoversions.tickSecond);

                        int[] timeArray = new int[6];
                        timeConvert.TimeCoversions.TicksToTimeArraySMHDMY(estimatedFinishTime, timeArray);

                        if (data[h].meterReadTime == null)
                        {
                            data[h].meterReadTime = new int[6];
                            data[h].meterReadTime[0] = timeArray[0];
                            data[h].meterReadTime[1] = timeArray[1];
                            data[h].meterReadTime[2] = timeArray[2];
                            data[h].meterReadTime[3] = timeArray[3];
                            data[h].meterReadTime[4] = timeArray[4];
                            data[h].meterReadTime[5] = timeArray[5];
                            data[h].meterReadPulses = 0;
                        }

                        if (data[h].userMeterReadTime == null)
                        {
                            data[h].userMeterReadTime = new int[6];
                            data[h].userMeterReadTime[0] = timeArray[0];
                            data[h].userMeterReadTime[1] = timeArray[1];
                            data[h].userMeterReadTime[2] = timeArray[2];
                            data[h].userMeterReadTime[3] = timeArray[3];
                            data[h].userMeterReadTime[4] = timeArray[4];
                            data[h].userMeterReadTime[5] = timeArray[5];
                            data[h].userMeterReadPulses = 0;
                        }
                    }
                }
            }

            return retVal;
        }


        /// <summary>
        /// Imports a line-based text export into a single gcrDataFileInfo. Lines beginning with a
        /// double quote after leading spaces are headers: a "ch" line sets the sensor code (1 for
        /// Pressure, 0 for Flow) and unity calibration, and a "time" line gives the end of the
        /// first interval, the rate, its unit and the point count. Other lines are point values
        /// stored in order with flag 0. Returns true only when a "time" line was parsed.
        /// </summary>
        public static bool ReadSLIDataFile(string filename, out gcrDataFileInfo[] data, bool loadData)
        {
            bool retVal = false;
            data = null;

            System.IO.FileInfo pFileInfo = new System.IO.FileInfo(filename);
            if (pFileInfo.Exists)
            {
                string line;
                long countPoints = -1;
                long count = 0;


                int intStrStart;


                int recordHeaderCount = 1;
                // Always a single record, with the same defaults as ReadGCRDataFile uses for its
                // records.
                data = new gcrDataFileInfo[recordHeaderCount];

                for (int i = 0; i < recordHeaderCount; i++)
                {
                    data[i].loggerType = "";
                    data[i].loggerSerial = "";
                    data[i].locationName = "";
                    data[i].fileNumber = 0;
                    data[i].hardwareChannel = 0;
                    data[i].hardwareChannelType = valbeLia.HardwareChannelType.Digital;
                    data[i].data = null;
                    data[i].flags = null;
                    data[i].dataLength = 0;
                    data[i].unitSensorName = "";
                    data[i].unitSensorCode = 0;
                    data[i].loggingModeName = "";
                    data[i].loggingMode = 0;
                    data[i].loggingRate = 1;
                    data[i].sampleRate = 1;
                    data[i].recordStartTime = new int[6];
                    data[i].dataStartTime = new int[6];
                    data[i].dataStartTimeMillisecondsOffset=0;
                    data[i].loggerCalX = 1;
                    data[i].loggerCalY = 1;
                    data[i].unitsString = "";
                    data[i].analogueCalibrationPointCount = 0;
                    data[i].analogueCalibrationFSD = 1;
                    data[i].analogueCalibrationShiftValue = 1;
                    data[i].analogueCalibrationX = new UInt16[5];
                    data[i].analogueCalibrationY = new UInt16[5];
                    data[i].transducer.digitalUnitsPulseThousandths = 1000;
                    data[i].transducer.offsetThousandths = 0;
                    data[i].transducer.analogX = 1;
                    data[i].transducer.analogY = 1;
                    data[i].transducer.mAmVEngUnitsValueLowThousandths = 0;
                    data[i].transducer.mAmVEngUnitsValueHighThousandths = 10;
                    data[i].transducer.mAmVEngUnits = 0;
                    data[i].transducer.mAmVRawValueLow = 0;
                    data[i].transducer.mAmVRawValueHigh = 10;
                    data[i].userTransducer = data[i].transducer;
                }

                int countingRecord = 0;





                System.IO.StreamReader file = new System.IO.StreamReader(filename);
                while ((line = file.ReadLine()) != null)
                {
                    line = line.TrimStart(' ');


                    intStrStart = line.Length;

                    line = line.TrimStart('\"');


                    // A header line is recognised by the length drop when a leading quote is
                    // trimmed; a line with no quote keeps its length and is treated as a number.
                    if (line.Length < intStrStart)
                    {
                        if (line.StartsWith("ch"))
                        {
                            string[] splitStr;
                            splitStr = line.Split(',');

                            Int32 chan = System.Convert.ToInt32(splitStr[1]);


                            splitStr[2] = splitStr[2].TrimStart(' ');
                            splitStr[2] = splitStr[2].TrimStart('\"');

                            // Any other channel name leaves both sensor codes at 0, the same code
                            // as Flow.
                            if (splitStr[2].StartsWith("Pressure"))
                            {
                                data[countingRecord].unitSensorCode = 0x01;
                                data[countingRecord].userUnitSensorCode = 0x01;


                                splitStr[3] = splitStr[3].TrimStart(' ');
                                splitStr[3] = splitStr[3].TrimStart('\"');
                            }
                            else if (splitStr[2].StartsWith("Flow"))
                            {
                                data[countingRecord].unitSensorCode = 0x00;
                                data[countingRecord].userUnitSensorCode = 0x00;


                                splitStr[3] = splitStr[3].TrimStart(' ');
                                splitStr[3] = splitStr[3].TrimStart('\"');
                            }


                            // I don't know what to do with sensors, so try to set them all in l/s
                            data[countingRecord].loggerCalX = 1;
                            data[countingRecord].loggerCalY = 1;
                            data[countingRecord].analogueCalibrationPointCount = 2;
                            data[countingRecord].analogueCalibrationFSD = 1;
                            data[countingRecord].analogueCalibrationShiftValue = 0;
                            data[countingRecord].analogueCalibrationX[0] = 1;
                            data[countingRecord].analogueCalibrationX[1] = 1;
                            data[countingRecord].analogueCalibrationX[2] = 1;
                            data[countingRecord].analogueCalibrationX[3] = 1;
                            data[countingRecord].analogueCalibrationX[4] = 1;
                            data[countingRecord].analogueCalibrationY[0] = 1;
                            data[countingRecord].analogueCalibrationY[1] = 1;
                            data[countingRecord].analogueCalibrationY[2] = 1;
                            data[countingRecord].analogueCalibrationY[3] = 1;
                            data[countingRecord].analogueCalibrationY[4] = 1;

                            data[countingRecord].transducer.digitalUnitsPulseThousandths = 1000;
                            data[countingRecord].transducer.offsetThousandths = 0;
                            data[countingRecord].transducer.analogX = 1;
                            data[countingRecord].transducer.analogY = 1;
                            data[countingRecord].transducer.mAmVEngUnitsValueLowThousandths = 0;
                            data[countingRecord].transducer.mAmVEngUnitsValueHighThousandths = 10;
                            data[countingRecord].transducer.mAmVEngUnits = 0;
                            data[countingRecord].transducer.mAmVRawValueLow = 0;
                            data[countingRecord].transducer.mAmVRawValueHigh = 10;

                            data[countingRecord].userTransducer = data[countingRecord].transducer;



                            data[countingRecord].loggingMode = 0x00;  // SLI data is averaged data
                        }





                        if (line.StartsWith("time"))
                        {
                            string[] splitStr;
                            splitStr = line.Split(',');


                            string[] dateSplit;
                            dateSplit = splitStr[1].Split('/');




                            string[] timeSplit;
                            timeSplit = splitStr[2].Split(':');

                            // The year has two digits: 1900 is added and a result before 1970
                            // moves on a century, so 85 gives 1985 and 05 gives 2005.
                            Int32 year = Int32.Parse(dateSplit[2]);
                            year += 1900;
                            if(year<1970)
                                year += 100;



                            // The date field is day/month/year and the time field holds hours and
                            // minutes only, so seconds are 0.
                            DateTime dateTime = new DateTime(
                                                             year,
                                                             System.Convert.ToInt32(dateSplit[1]),
                                                             System.Convert.ToInt32(dateSplit[0]),
                                                             System.Convert.ToInt32(timeSplit[0]),
                                                             System.Convert.ToInt32(timeSplit[1]),
                                                             0,
                                                             0
                                                            );

                            Int64 sampleRate = System.Convert.ToInt64(splitStr[3]);


                            splitStr[4] = splitStr[4].TrimStart(' ');
                            splitStr[4] = splitStr[4].TrimStart('\"');


                            // The rate is in seconds unless the unit field starts with "min", in
                            // which case 15 becomes 900.
                            if (splitStr[4].StartsWith("min"))
                            {
                                sampleRate *= 60;
                            }


                            data[countingRecord].loggingRate = sampleRate;
                            data[countingRecord].sampleRate = sampleRate;

                            Int64 deltaTime = sampleRate * timeConvert.TimeCoversions.tickSecond;

                            // The record start is set one sample interval before the stamped time,
                            // so with 900 s a stamp of 10:15 gives a 10:00 start, and the data
                            // start is copied from it.
                            timeConvert.TimeCoversions.TicksToTimeArraySMHDMY(dateTime.ToFileTimeUtc() - deltaTime, data[countingRecord].recordStartTime);

                            data[countingRecord].dataStartTime[0] = data[countingRecord].recordStartTime[0];
                            data[countingRecord].dataStartTime[1] = data[countingRecord].recordStartTime[1];
                            data[countingRecord].dataStartTime[2] = data[countingRecord].recordStartTime[2];
                            data[countingRecord].dataStartTime[3] = data[countingRecord].recordStartTime[3];
                            data[countingRecord].dataStartTime[4] = data[countingRecord].recordStartTime[4];
                            data[countingRecord].dataStartTime[5] = data[countingRecord].recordStartTime[5];
                            data[countingRecord].dataStartTimeMillisecondsOffset = 0;

                            // The point count sizes the arrays; extra values are ignored, and
                            // fewer values leave zeros at the end.
                            countPoints = System.Convert.ToInt64(splitStr[5]);
                            data[countingRecord].dataLength = countPoints;

                            data[countingRecord].data = new double[countPoints];
                            data[countingRecord].flags = new UInt16[countPoints];

                            retVal = true;

                        }
                    }
                    else
                    {
                        // Number lines before the "time" line are skipped because the arrays do
                        // not exist yet.
                        if (data[countingRecord].data != null && data[countingRecord].data.Length > 0)
                        {
                            if (count < data[countingRecord].data.Length)
                            {
                                data[countingRecord].data[count] = System.Convert.ToDouble(line);
                                data[countingRecord].flags[count] = 0x00;
                                count++;
                            }
                        }
                    }

                }



                file.Close();




                if ((data != null) && (countingRecord >= 0) && (countingRecord < data.Length) && data[countingRecord].dataLength == 0)
                    data[countingRecord].dataLength = count;


			}
            return retVal;
        }

        /// <summary>
        /// Reads the simplified user XML format into one record preset with unity calibration and
        /// mode 0. DataStartTime fills both the data start and the record start, LoggerLogRate the
        /// rate in seconds, GPS the latitude and longitude, and "d" elements the values and flags
        /// from their "v" and "f" attributes. Returns true when the GCRUserDataFile root was seen.
        /// With loadData false the loop ends after the first point.
        /// </summary>
        public static bool ReadGCRUserDataFile(string filename, out gcrDataFileInfo[] data, bool loadData)
        {
            bool retVal = false;
            data = null;

            System.IO.FileInfo pFileInfo = new System.IO.FileInfo(filename);
            if (pFileInfo.Exists)
            {
                // DataLength has to come before the first "d": the arrays are sized from
                // countPoints, and allocating with -1 throws, which ends the read with the arrays
                // still null.
                long countPoints = -1;


                int recordHeaderCount = 1;
                data = new gcrDataFileInfo[recordHeaderCount];

                for (int i = 0; i < recordHeaderCount; i++)
                {
                    data[i].loggerType = "";
                    data[i].loggerSerial = "";
                    data[i].locationName = "";
                    data[i].fileNumber = 0;
                    data[i].hardwareChannel = 0;
                    data[i].hardwareChannelType = valbeLia.HardwareChannelType.Digital;
                    data[i].data = null;
                    data[i].flags = null;
                    data[i].dataLength = 0;
                    data[i].unitSensorName = "";
                    data[i].unitSensorCode = 0;
                    data[i].loggingModeName = "";
                    data[i].loggingMode = 0;
                    data[i].loggingRate = 1;
                    data[i].sampleRate = 1;
                    data[i].recordStartTime = new int[6];
                    data[i].dataStartTime = new int[6];
                    data[i].dataStartTimeMillisecondsOffset = 0;
                    data[i].loggerCalX = 1;
                    data[i].loggerCalY = 1;
                    data[i].unitsString = "";
                    data[i].analogueCalibrationPointCount = 0;
                    data[i].analogueCalibrationFSD = 1;
                    data[i].analogueCalibrationShiftValue = 1;
                    data[i].analogueCalibrationX = new UInt16[5];
                    data[i].analogueCalibrationY = new UInt16[5];
                    data[i].transducer.digitalUnitsPulseThousandths = 1000;
                    data[i].transducer.offsetThousandths = 0;
                    data[i].transducer.analogX = 1;
                    data[i].transducer.analogY = 1;
                    data[i].transducer.mAmVEngUnitsValueLowThousandths = 0;
                    data[i].transducer.mAmVEngUnitsValueHighThousandths = 10;
                    data[i].transducer.mAmVEngUnits = 0;
                    data[i].transducer.mAmVRawValueLow = 0;
                    data[i].transducer.mAmVRawValueHigh = 10;
                    data[i].userTransducer = data[i].transducer;

                    data[i].loggerCalX = 1;
                    data[i].loggerCalY = 1;
                    data[i].analogueCalibrationPointCount = 2;
                    data[i].analogueCalibrationFSD = 1;
                    data[i].analogueCalibrationShiftValue = 0;
                    data[i].analogueCalibrationX[0] = 1;
                    data[i].analogueCalibrationX[1] = 1;
                    data[i].analogueCalibrationX[2] = 1;
                    data[i].analogueCalibrationX[3] = 1;
                    data[i].analogueCalibrationX[4] = 1;
                    data[i].analogueCalibrationY[0] = 1;
                    data[i].analogueCalibrationY[1] = 1;
                    data[i].analogueCalibrationY[2] = 1;
                    data[i].analogueCalibrationY[3] = 1;
                    data[i].analogueCalibrationY[4] = 1;

                    data[i].transducer.digitalUnitsPulseThousandths = 1000;
                    data[i].transducer.offsetThousandths = 0;
                    data[i].transducer.analogX = 1;
                    data[i].transducer.analogY = 1;
                    data[i].transducer.mAmVEngUnitsValueLowThousandths = 0;
                    data[i].transducer.mAmVEngUnitsValueHighThousandths = 10;
                    data[i].transducer.mAmVEngUnits = 0;
                    data[i].transducer.mAmVRawValueLow = 0;
                    data[i].transducer.mAmVRawValueHigh = 10;

                    data[i].userTransducer = data[i].transducer;


                    data[i].loggingMode = 0x00;  // GCR data is averaged data for the users app
                }

                int countingRecord = 0;









                XmlTextReader xmldoc = new XmlTextReader(filename);

                XmlReaderSettings settings = new XmlReaderSettings();
                XmlReader reader = XmlReader.Create(xmldoc, settings);


                string sectionStr;


                int c = 0;
                int d = 0;

                bool foundTransducerValues = false;
                bool foundUserUnitSensorName = false;
                try
                {
                    bool doRead = reader.Read();
                    while (doRead && (foundTransducerValues is false || loadData))
                    {
                        bool read = true;

                        if (reader.IsStartElement())
                        {
                            sectionStr = reader.Name;

                            switch (sectionStr)
                            {
                                case "GCRUserDataFile":
                                    retVal = true;
                                    break;
                                
                                
                                
                                case "DataStartTime":
                                    {
                                        string str = reader.ReadElementContentAsString();
                                        GetDateTimeArrayFromFileString(str, data[countingRecord].dataStartTime);
                                        // User files carry one start time, used for both the
                                        // record and the data start, with no millisecond offset.
                                        GetDateTimeArrayFromFileString(str, data[countingRecord].recordStartTime);
                                        data[countingRecord].dataStartTimeMillisecondsOffset = 0;
                                        read = false;
                                    }
                                    break;





                                case "DataType":
                                    {
                                        data[countingRecord].unitSensorName = reader.GetAttribute("Name");
                                        data[countingRecord].unitSensorCode = System.Convert.ToInt32(reader.GetAttribute("Code"));

                                        if (foundUserUnitSensorName == false)
                                        {
                                            data[countingRecord].userUnitSensorName = data[countingRecord].unitSensorName;
                                            data[countingRecord].userUnitSensorCode = data[countingRecord].unitSensorCode;
                                        }
                                    }
                                    break;


                                

                                case "LoggerLogRate":
                                    {
                                        string str = reader.ReadElementContentAsString();
                                        data[countingRecord].loggingRate = System.Convert.ToDouble(str);

                                        read = false;
                                    }
                                    break;                                    


                                
                          

                                
                                
                                
                                
                                
                                
                                case "GPS":
                                    data[countingRecord].gpsParametersValid = true;


                                    {
                                        string gt = reader.GetAttribute("Lattitude");
                                        // Read directly as decimal numbers; unlike the logger
                                        // format there is no hemisphere attribute and no minutes
                                        // conversion.
                                        data[countingRecord].latitude = System.Convert.ToDouble(gt);


                                        gt = reader.GetAttribute("Longitude");
                                        data[countingRecord].longitude = System.Convert.ToDouble(gt);
                                    }

                                    

                                    break;





                                case "DataLength":
                                    {
                                        string str = reader.ReadElementContentAsString();
                                        countPoints = System.Convert.ToInt64(str);

                                        data[countingRecord].dataLength = countPoints;
                                        read = false;
                                    }
                                    break;

                             


                                case "d":
                                    foundTransducerValues = true;
                                    
                                    if (c == 0)
                                    {
                                        data[countingRecord].data = new double[countPoints];
                                        data[countingRecord].flags = new UInt16[countPoints];
                                    }

                                    // Points past DataLength are dropped; c and d advance together
                                    // because each element carries both a value and a flag.
                                    if (c < countPoints)
                                    {
                                        {
                                            data[countingRecord].data[c] = System.Convert.ToDouble(reader.GetAttribute("v"));
                                            data[countingRecord].flags[d] = System.Convert.ToUInt16(reader.GetAttribute("f"));

                                            data[countingRecord].storedLastPointValue = data[countingRecord].data[c];
                                            d++;
                                        }

                                        if (c == 0)
                                        {
                                            data[countingRecord].storedFirstPointValue = data[countingRecord].storedLastPointValue;
                                        }

                                        c++;
                                    }
                                    break;
                            }
                        }


                        if (read)
                        {
                            doRead = reader.Read();
                        }
                    }
                }
                catch (Exception)
                {
                }
                reader.Close();
            }
            return retVal;
        }




        // ---------- CREATE XML Data ----------

        private static void WriteGCRXMLRecordingFileHeader(ref XmlWriter writer, int recordingCount)
        {
            // Writes the header block whose Recordings count ReadGCRDataFile uses to size its
            // record array, so it has to precede the first GCRLoggerData.
            writer.WriteStartElement("GCRLoggerDataFileHeader");

            writer.WriteStartElement("Recordings");
            writer.WriteAttributeString("RecordingCount", recordingCount.ToString());
            writer.WriteEndElement(); // end Recordings

            writer.WriteEndElement(); // end GCRLoggerDataFileHeader
            writer.Flush();
        }



        /// <summary>
        /// Writes one record as a GCRLoggerData element in the order ReadGCRDataFile relies on:
        /// base values before their user overrides, and the length before the points. The struct is
        /// passed by ref and is changed: the location name is trimmed, event-style modes copy the
        /// record start into the data start, and the date formatters can rewrite two-digit years
        /// and out-of-range fields in its time arrays.
        /// </summary>
        private static void WriteGCRXMLRecordingData(ref XmlWriter writer, ref gcrDataFileInfo data)
        {
            writer.WriteStartElement("GCRLoggerData");

            writer.WriteStartElement("Logger");
            writer.WriteAttributeString("Type", data.loggerType);
            writer.WriteAttributeString("Serial", data.loggerSerial);

            // Optional fields are written only when set, so the reader's null checks keep its
            // defaults when they are absent.
            if (data.fwVersion != null)
            {
                writer.WriteAttributeString("FW", data.fwVersion);
            }
            
            if (data.dom != null)
            {
                string dateArrayString;
                GCRDatabase.CreateFileDateStringFromArray(data.dom, out dateArrayString);
                writer.WriteAttributeString("DOM", dateArrayString);
            }
            
            writer.WriteEndElement();



            writer.WriteStartElement("Download");
            if (data.loggerTime != null)
            {
                string dateArrayString;
                GCRDatabase.CreateFileDateTimeStringFromArray(data.loggerTime, out dateArrayString);
                writer.WriteAttributeString("LoggerTime", dateArrayString);
            }
            
            if (data.downloadTime != null)
            {
                string dateArrayString;
                GCRDatabase.CreateFileDateTimeStringFromArray(data.downloadTime, out dateArrayString);
                writer.WriteAttributeString("ComputerTime", dateArrayString);
            }
            
            if (data.swNameVersion != null)
            {
                writer.WriteAttributeString("SW", data.swNameVersion);
            }
            
            writer.WriteEndElement();




            data.locationName = data.locationName.TrimStart();
            data.locationName = data.locationName.TrimEnd();

            writer.WriteStartElement("Location");
            writer.WriteAttributeString("Name", data.locationName);
            // One-based in the file; ReadGCRDataFile subtracts one on reading.
            writer.WriteAttributeString("File", System.Convert.ToString(data.fileNumber + 1));
            writer.WriteAttributeString("Hardware", System.Convert.ToString(data.hardwareChannel + 1));
            writer.WriteAttributeString("TypeCode", System.Convert.ToString((Int32)(data.hardwareChannelType)));
            // The reader uses only TypeCode; the name is written alongside it.
            writer.WriteAttributeString("TypeName", data.hardwareChannelType.ToString());
            writer.WriteEndElement();



            writer.WriteStartElement("TelNumbers");
            writer.WriteAttributeString("Voice", data.telNumber);
            writer.WriteEndElement();



            writer.WriteStartElement("Status");
            writer.WriteAttributeString("Battery1Tenths", System.Convert.ToString(data.batteryVoltage1Tenths));
            writer.WriteAttributeString("Battery2Tenths", System.Convert.ToString(data.batteryVoltage2Tenths));
            writer.WriteAttributeString("CSQ", System.Convert.ToString(data.csq));
            writer.WriteEndElement();


            writer.WriteStartElement("DataType");
            writer.WriteAttributeString("Name", data.unitSensorName);
            writer.WriteAttributeString("Code", System.Convert.ToString(data.unitSensorCode));
            writer.WriteEndElement();

            writer.WriteStartElement("UserDataType");
            writer.WriteAttributeString("Name", data.userUnitSensorName);
            writer.WriteAttributeString("Code", System.Convert.ToString(data.userUnitSensorCode));
            writer.WriteEndElement();


            writer.WriteStartElement("UnitConversion");
            writer.WriteAttributeString("FactorX", System.Convert.ToString(data.loggerCalX));
            writer.WriteAttributeString("FactorY", System.Convert.ToString(data.loggerCalY));
            writer.WriteEndElement();



            writer.WriteStartElement("AnalogueCalibration");
            writer.WriteAttributeString("PointCount", System.Convert.ToString(data.analogueCalibrationPointCount));
            writer.WriteAttributeString("FSD", System.Convert.ToString(data.analogueCalibrationFSD));
            writer.WriteAttributeString("ShiftValue", System.Convert.ToString(data.analogueCalibrationShiftValue));
            writer.WriteAttributeString("CalX0", System.Convert.ToString(data.analogueCalibrationX[0]));
            writer.WriteAttributeString("CalX1", System.Convert.ToString(data.analogueCalibrationX[1]));
            writer.WriteAttributeString("CalX2", System.Convert.ToString(data.analogueCalibrationX[2]));
            writer.WriteAttributeString("CalX3", System.Convert.ToString(data.analogueCalibrationX[3]));
            writer.WriteAttributeString("CalX4", System.Convert.ToString(data.analogueCalibrationX[4]));
            writer.WriteAttributeString("CalY0", System.Convert.ToString(data.analogueCalibrationY[0]));
            writer.WriteAttributeString("CalY1", System.Convert.ToString(data.analogueCalibrationY[1]));
            writer.WriteAttributeString("CalY2", System.Convert.ToString(data.analogueCalibrationY[2]));
            writer.WriteAttributeString("CalY3", System.Convert.ToString(data.analogueCalibrationY[3]));
            writer.WriteAttributeString("CalY4", System.Convert.ToString(data.analogueCalibrationY[4]));
            writer.WriteEndElement();



            // orignal
            writer.WriteStartElement("Transducer");
            writer.WriteAttributeString("DigUnitsPulse1000", System.Convert.ToString(data.transducer.digitalUnitsPulseThousandths));
            writer.WriteAttributeString("AnalogX", System.Convert.ToString(data.transducer.analogX));
            writer.WriteAttributeString("AnalogY", System.Convert.ToString(data.transducer.analogY));
            writer.WriteAttributeString("Offset1000", System.Convert.ToString(data.transducer.offsetThousandths));
            writer.WriteAttributeString("mAmVEngUnitsLow1000", System.Convert.ToString(data.transducer.mAmVEngUnitsValueLowThousandths));
            writer.WriteAttributeString("mAmVEngUnitsHigh1000", System.Convert.ToString(data.transducer.mAmVEngUnitsValueHighThousandths));
            writer.WriteAttributeString("mAmVEngUnits", System.Convert.ToString(data.transducer.mAmVEngUnits));
            writer.WriteAttributeString("mAmVRawLow", System.Convert.ToString(data.transducer.mAmVRawValueLow));
            writer.WriteAttributeString("mAmVRawHigh", System.Convert.ToString(data.transducer.mAmVRawValueHigh));
            writer.WriteEndElement();

            // adjusted for user
            writer.WriteStartElement("UserTransducer");
            writer.WriteAttributeString("DigUnitsPulse1000", System.Convert.ToString(data.userTransducer.digitalUnitsPulseThousandths));
            writer.WriteAttributeString("AnalogX", System.Convert.ToString(data.userTransducer.analogX));
            writer.WriteAttributeString("AnalogY", System.Convert.ToString(data.userTransducer.analogY));
            writer.WriteAttributeString("Offset1000", System.Convert.ToString(data.userTransducer.offsetThousandths));
            writer.WriteAttributeString("mAmVEngUnitsLow1000", System.Convert.ToString(data.userTransducer.mAmVEngUnitsValueLowThousandths));
            writer.WriteAttributeString("mAmVEngUnitsHigh1000", System.Convert.ToString(data.userTransducer.mAmVEngUnitsValueHighThousandths));
            writer.WriteAttributeString("mAmVEngUnits", System.Convert.ToString(data.userTransducer.mAmVEngUnits));
            writer.WriteAttributeString("mAmVRawLow", System.Convert.ToString(data.userTransducer.mAmVRawValueLow));
            writer.WriteAttributeString("mAmVRawHigh", System.Convert.ToString(data.userTransducer.mAmVRawValueHigh));
            writer.WriteEndElement();



            writer.WriteStartElement("PITCounters");
            writer.WriteAttributeString("Hz32Count", System.Convert.ToString(data.hz32Count));
            writer.WriteAttributeString("KHz32Count", System.Convert.ToString(data.khz32Count));
            // Always written, so a reload always finds the divider.
            writer.WriteAttributeString("PITPulseDivider", System.Convert.ToString(data.pitPulseDivider));
            writer.WriteEndElement();




            writer.WriteStartElement("LoggingMode");
            writer.WriteAttributeString("Name", data.loggingModeName);
            writer.WriteAttributeString("Code", System.Convert.ToString(data.loggingMode));
            writer.WriteEndElement();











            string DateString;
            CreateFileDateTimeStringFromArray(data.recordStartTime, out DateString);
            writer.WriteElementString("LoggerStartRecordTime", DateString);



            // For event-style modes the data start is forced to the record start before writing;
            // the arrays are shared with the caller, so the caller sees the change.
            valbeLia.LoggingModes loggingMode = (valbeLia.LoggingModes)data.loggingMode;
            switch (loggingMode)
            {
                case valbeLia.LoggingModes.Event:
                case valbeLia.LoggingModes.MaximumEvent:
                case valbeLia.LoggingModes.MinimumEvent:
                    data.dataStartTime[0] = data.recordStartTime[0];
                    data.dataStartTime[1] = data.recordStartTime[1];
                    data.dataStartTime[2] = data.recordStartTime[2];
                    data.dataStartTime[3] = data.recordStartTime[3];
                    data.dataStartTime[4] = data.recordStartTime[4];
                    data.dataStartTime[5] = data.recordStartTime[5];
                    break;
            }
            string dataStartTimeString;
            CreateFileDateTimeStringFromArray(data.dataStartTime, out dataStartTimeString);
            writer.WriteElementString("DataStartTime", dataStartTimeString);

            // Written only when positive, so zero and negative offsets read back as 0.
            if (data.dataStartTimeMillisecondsOffset > 0)
            {
                writer.WriteElementString("DataStartTimeMillisecondsOffset", data.dataStartTimeMillisecondsOffset.ToString());
            }





            // The rates are written through WriteValue, while most other numbers use
            // Convert.ToString.
            writer.WriteStartElement("LoggerLogRate");
            writer.WriteValue(data.loggingRate);
            writer.WriteEndElement();

            writer.WriteStartElement("LoggerSampleRate");
            writer.WriteValue(data.sampleRate);
            writer.WriteEndElement();





            // The meter elements are skipped when no read time exists; ReadGCRDataFile then
            // estimates one on the next load.
            if (data.meterReadTime != null)
            {
                writer.WriteStartElement("Meter");
                writer.WriteAttributeString("MeterReadPulses", System.Convert.ToString(data.meterReadPulses));

                string DateString2;
                CreateFileDateTimeStringFromArray(data.meterReadTime, out DateString2);
                writer.WriteAttributeString("MeterReadTime", DateString2);
                writer.WriteEndElement();
            }


            if (data.userMeterReadTime != null)
            {
                writer.WriteStartElement("UserMeter");
                writer.WriteAttributeString("MeterReadPulses", System.Convert.ToString(data.userMeterReadPulses));

                string DateString2;
                CreateFileDateTimeStringFromArray(data.userMeterReadTime, out DateString2);
                writer.WriteAttributeString("MeterReadTime", DateString2);
                writer.WriteEndElement();
            }


            // dataLength drives both the point loop below and the array size on the next load.
            writer.WriteStartElement("DataLength");
            writer.WriteValue(data.dataLength);
            writer.WriteEndElement();






            // The end time is derived rather than stored: event-style modes use their recorded
            // end, others add length times rate to the data start. Example: 96 points at 900 s
            // from 00:00:00 add 86,400 s, which is midnight the next day.
            double endTime;
            loggingMode = (valbeLia.LoggingModes)data.loggingMode;
            switch (loggingMode)
            {
                case valbeLia.LoggingModes.Event:
                case valbeLia.LoggingModes.MaximumEvent:
                case valbeLia.LoggingModes.MinimumEvent:
                    endTime = timeConvert.TimeCoversions.TimeArraySMHDMYToTicks(data.eventLoggingEndTime);
                    break;

                default:
                    endTime = timeConvert.TimeCoversions.TimeArraySMHDMYToTicks(data.dataStartTime);
                    endTime += (data.dataLength * data.loggingRate * timeConvert.TimeCoversions.tickSecond);
                    break;
            }

            int[] endTimeArray = new int[6];
            timeConvert.TimeCoversions.TicksToTimeArraySMHDMY((Int64)endTime, endTimeArray);

            string arrayToStr;
            GCRDatabase.CreateFileDateTimeStringFromArray(endTimeArray, out arrayToStr);
            // On reading, DataEndTime only fills eventLoggingEndTime.
            writer.WriteElementString("DataEndTime", arrayToStr);










            if (data.gpsParametersValid)
            {
                // 0x4E and 0x53 are 'N' and 'S', 0x45 and 0x57 are 'E' and 'W'; any other value,
                // including the zero default, leaves GPS out of the file.
                if (data.gpsNorthSouth == 0x4E || data.gpsNorthSouth == 0x53)
                {
                    if (data.gpsEastWest == 0x45 || data.gpsEastWest == 0x57)
                    {
                        writer.WriteStartElement("GPS");

                        string gt;
                        CreateFileTimeStringFromArray(data.gpsLoggerTime, out gt);
                        writer.WriteAttributeString("GPSLoggerTime", gt);

                        CreateFileTimeStringFromArray(data.gpsUTCTime, out gt);
                        writer.WriteAttributeString("GPSUTCTime", gt);

                        writer.WriteAttributeString("GPSTimeDifference50", System.Convert.ToString(data.gpsTimeDifference50micros));
                        writer.WriteAttributeString("GPSTimeDrift10", System.Convert.ToString(data.gpsTimeDrift10SecondsMicroSeconds));

                        writer.WriteAttributeString("GPSLattitude", data.gpsLatitude);
                        writer.WriteAttributeString("GPSNorthSouth", System.Convert.ToString((char)data.gpsNorthSouth));

                        writer.WriteAttributeString("GPSLongitude", data.gpsLongitude);
                        writer.WriteAttributeString("GPSEastWest", System.Convert.ToString((char)data.gpsEastWest));

                        writer.WriteEndElement();
                    }
                }
            }





            if (data.timeSyncValid)
            {
                writer.WriteStartElement("TimeSync");
                writer.WriteAttributeString("Error", System.Convert.ToString(data.timeSyncError));
                writer.WriteEndElement();
            }




            writer.WriteStartElement("Data");
            // Writes dataLength points, so data and flags must each hold at least that many
            // entries.
            for (int c = 0; c < (data.dataLength); c++)
            {
                writer.WriteStartElement("d");
                writer.WriteAttributeString("v", System.Convert.ToString(data.data[c]));
                writer.WriteAttributeString("f", System.Convert.ToString(data.flags[c]));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();  // end Data

            writer.WriteEndElement();  // end GCRLoggerData
            writer.Flush();
        }


        /// <summary>
        /// Writes a file holding several recordings: root, header with the record count, then each
        /// record. Records go by ref, so the trimming and time changes in WriteGCRXMLRecordingData
        /// reach the caller's array. ReadGCRDataFile recognises the file through its GCRLoggerData
        /// elements. Errors are swallowed and not reported.
        /// </summary>
        public static void CreateGCRXMLMutlipleRecordingDataFile(string filename, gcrDataFileInfo[] data)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            // An empty indent string puts each element on its own line without leading spaces.
            settings.IndentChars = ("");
            try
            {
                using (XmlWriter writer = XmlWriter.Create(filename, settings))
                {
                    XmlWriter recordWriter = writer;

                    writer.WriteStartDocument();
                    writer.WriteStartElement("GCRLoggerDataFile");

                    WriteGCRXMLRecordingFileHeader(ref recordWriter, data.Length);

                    for(int i = 0; i < data.Length; i++)
                    {
                        WriteGCRXMLRecordingData(ref recordWriter, ref data[i]);
                    }

                    writer.WriteEndElement(); // end GCRLoggerDataFile
                    writer.WriteEndDocument();
                    writer.Flush();
                    writer.Close();
                }
            }
            catch (Exception)
            {
            }

        }






        /// <summary>
        /// Loads the chart notes for one channel and file from the .dtx file named by
        /// CreateDataTextFileName. The Text element's ItemCount sizes the array and each Item fills
        /// the next slot; items beyond the count are skipped. Time attributes become timeConvert
        /// ticks, 0 when absent, and missing numeric attributes convert to 0. Returns false with a
        /// null array when the file is missing or lacks the root element.
        /// </summary>
        public static bool LoadGCRXMLDataText(string locationPath, string location, int hardwareChannelNumber, int fileNumber, out GCRDatabase.dataTextStruct[] dataText)
        {
            string filename = CreateDataTextFileName(locationPath, location, hardwareChannelNumber, fileNumber);

            bool retVal = false;
            dataText = null;

            System.IO.FileInfo pFileInfo = new System.IO.FileInfo(filename);
            if (pFileInfo.Exists)
            {
                string timeStr;
                long countPoints = 0;
                long count = 0;
                int[] timeArray = new int[6];


                XmlTextReader xmldoc = new XmlTextReader(filename);

                XmlReaderSettings settings = new XmlReaderSettings();
                XmlReader reader = XmlReader.Create(xmldoc, settings);


                string sectionStr;

                try
                {
                    bool doRead = reader.Read();
                    while (doRead)
                    {
                        bool read = true;

                        if (reader.IsStartElement())
                        {
                            sectionStr = reader.Name;

                            switch (sectionStr)
                            {
                                case "GCRLoggerTextFile":
                                    retVal = true;
                                    break;






                                case "Text":
                                    countPoints = System.Convert.ToUInt32(reader.GetAttribute("ItemCount"));
                                    // Before any Text element countPoints is 0, so stray Items are
                                    // only counted; a second Text element starts a fresh array.
                                    dataText = new GCRDatabase.dataTextStruct[countPoints];
                                    count = 0;
                                    break;




                                case "Item":
                                    if (count < countPoints)
                                    {
                                        dataText[count].text = reader.GetAttribute("Value");
                                        dataText[count].textMode = System.Convert.ToUInt32(reader.GetAttribute("Mode"));


                                        dataText[count].textPointTime = 0;
                                        timeStr = reader.GetAttribute("TextTime");
                                        if (timeStr != null)
                                        {
                                            // timeArray is reused for both time attributes; each
                                            // parse is turned into ticks before the next one
                                            // overwrites it.
                                            GetDateTimeArrayFromFileString(timeStr, timeArray);
                                            dataText[count].textPointTime = timeConvert.TimeCoversions.TimeArraySMHDMYToTicks(timeArray);
                                        }

                                        // A missing TextValue converts to 0.
                                        dataText[count].textPointValue = System.Convert.ToDouble(reader.GetAttribute("TextValue"));





                                        dataText[count].pointTime = 0;
                                        timeStr = reader.GetAttribute("PointTime");
                                        if (timeStr != null)
                                        {
                                            GetDateTimeArrayFromFileString(timeStr, timeArray);
                                            dataText[count].pointTime = timeConvert.TimeCoversions.TimeArraySMHDMYToTicks(timeArray);
                                        }








                                        dataText[count].regionWidth = System.Convert.ToInt32(reader.GetAttribute("RegionWidth"));
                                        dataText[count].regionHeight = System.Convert.ToInt32(reader.GetAttribute("RegionHeight"));
                                        
                                    }
                                    count++;
                                    break;
                            }
                        }


                        if (read)
                        {
                            doRead = reader.Read();
                        }
                    }
                }
                catch (Exception)
                {
                }
                reader.Close();

                return retVal;
            }
            else
            {
                return retVal;
            }
        }

        /// <summary>
        /// Example: locationPath P, location "ABC", channel 0 and file 2 give P\ABC_1-3.dtx, with
        /// both numbers one-based.
        /// </summary>
        public static string CreateDataTextFileName(string locationPath, string location, int hardwareChannelNumber, int fileNumber)
        {
            string fileName = locationPath + "\\" + location + "_" + (hardwareChannelNumber + 1).ToString() + "-" + (fileNumber + 1).ToString() + ".dtx";

            return fileName;
        }


        /// <summary>
        /// Writes all notes to the .dtx file, replacing any earlier content, and returns true on
        /// success; a null array or any write error returns false. TextTime and PointTime are
        /// always written, so a note with 0 ticks reloads with ticks converted back from the
        /// written string rather than 0.
        /// </summary>
        public static bool SaveGCRXMLDataText(string locationPath, string location, int hardwareChannelNumber, int fileNumber, GCRDatabase.dataTextStruct[] dataText)
        {
            bool retVal = false;

            string fileName = CreateDataTextFileName(locationPath, location, hardwareChannelNumber,fileNumber);


            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = ("");
            try
            {
                using (XmlWriter writer = XmlWriter.Create(fileName, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("GCRLoggerTextFile");

                    writer.WriteStartElement("Text");
                    writer.WriteAttributeString("ItemCount", System.Convert.ToString(dataText.Length));
                    


                    int[] timeArray = new int[6];
                    for (int i = 0; i < dataText.Length; i++)
                    {

                        writer.WriteStartElement("Item");
                        writer.WriteAttributeString("Value", dataText[i].text);
                        writer.WriteAttributeString("Mode", System.Convert.ToString(dataText[i].textMode));


                        timeConvert.TimeCoversions.TicksToTimeArraySMHDMY(dataText[i].textPointTime, timeArray);
                        string dateTimeStr;
                        CreateFileDateTimeStringFromArray(timeArray, out dateTimeStr);
                        writer.WriteAttributeString("TextTime", dateTimeStr);
                        writer.WriteAttributeString("TextValue", dataText[i].textPointValue.ToString());



                        timeConvert.TimeCoversions.TicksToTimeArraySMHDMY(dataText[i].pointTime, timeArray);
                        CreateFileDateTimeStringFromArray(timeArray, out dateTimeStr);
                        writer.WriteAttributeString("PointTime", dateTimeStr);

                        writer.WriteAttributeString("RegionWidth", dataText[i].regionWidth.ToString());
                        writer.WriteAttributeString("RegionHeight", dataText[i].regionHeight.ToString());
                        

                        writer.WriteEndElement();
                    }





                    writer.WriteEndElement(); // end Text


                    writer.WriteEndElement(); // end GCRLoggerTextFile
                    writer.WriteEndDocument();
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








        /// <summary>
        /// Convenience overload that discards whether the stored data changed.
        /// </summary>
        public static bool CreateGCRXMLDataFile(string filename, gcrDataFileInfo data)
        {
            bool sourceDataUpdated;
            return CreateGCRXMLDataFile(filename, data, out sourceDataUpdated);
        }

        /// <summary>
        /// Writes data to filename, merging with an existing single-record file first. A new file
        /// is written directly. For an existing file, the merged result is written only when
        /// MergeData reports the source updated; a file that fails to read returns false, and one
        /// with more than one record returns true without writing. Example: saving data identical
        /// to the file gives sourceUpdated false and leaves the file untouched.
        /// </summary>
        public static bool CreateGCRXMLDataFile(string filename, gcrDataFileInfo data, out bool sourceUpdated)
        {
            bool retVal = false;
            sourceUpdated = false;
            System.IO.FileInfo pFileInfo = new System.IO.FileInfo(filename);

            // if file exists, read the file so that it isn't overwritten
            if (pFileInfo.Exists)
            {
                // load in the existing GCR file
                gcrDataFileInfo[] existingData;
                retVal = GetGCRDataFileData(filename, out existingData);

                if (retVal)
                {
                    if (existingData.Length == 1)
                    {
                        // data is passed by ref and receives the merged arrays. For interval modes
                        // MergeData does not clear sourceUpdated, so the write below runs whether
                        // or not the interval merge succeeded.
                        retVal = MergeData(existingData[0], ref data, out sourceUpdated);

                        if (sourceUpdated)
                            retVal = WriteGCRXMLDataFile(filename, data);
                    }
                }
            }
            else
            {
                retVal = WriteGCRXMLDataFile(filename, data);
            }
            return retVal;
        }

        /// <summary>
        /// Compares two records by file name and content. Different names count as changed in both
        /// senses. For the same name both flags stay true unless both have data and flags of equal
        /// length; then updated is true only when some value or flag differs, and
        /// latestpointupdated only when the final value or flag differs. Example: same name, arrays
        /// equal except at the first index, gives updated true and latestpointupdated false.
        /// </summary>
        public static bool IsDataUpdated(string filename, gcrDataFileInfo data, string filename2, gcrDataFileInfo data2, out bool latestpointupdated)
        {
            bool updated = false;
            latestpointupdated = false;


            if (filename != filename2)
            {
                updated = true; // not the same files so there must have been updates to one or the other
                latestpointupdated = true;
            }
            else
            {
                updated = true;
                latestpointupdated = true;

                if (data.data != null && data2.data != null && data.flags != null && data2.flags != null)
                {
                    if (data.dataLength == data2.dataLength && data.data.Length == data2.data.Length)
                    {
                        updated = false;
                        // Stops at the first difference.
                        for (int i = 0; i < data.data.Length && updated == false; i++)
                        {
                            if (data.data[i] != data2.data[i] || data.flags[i] != data2.flags[i])
                            {
                                updated = true;
                            }
                        }

                        // Checked apart from the loop, which may stop early, so latestpointupdated
                        // reflects only the final index.
                        int dataEnd = data.data.Length - 1;
                        if ((data.data[dataEnd] == data2.data[dataEnd]) && (data.flags[dataEnd] == data2.flags[dataEnd]))
                        {
                            latestpointupdated = false;
                        }
                    }
                }
            }

            return updated;
        }

        /// <summary>
        /// Replaces the file with a single-record document and returns false if any write step
        /// throws. data is a copy, but it shares its arrays with the caller, so time changes made
        /// while writing still reach the caller's arrays.
        /// </summary>
        public static bool WriteGCRXMLDataFile(string filename, gcrDataFileInfo data)
        {
            bool retVal = false;
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = ("");
            try
            {
                using (XmlWriter writer = XmlWriter.Create(filename, settings))
                {
                    XmlWriter recordWriter = writer;

                    writer.WriteStartDocument();
                    writer.WriteStartElement("GCRLoggerDataFile");

                    WriteGCRXMLRecordingFileHeader(ref recordWriter, 1);

                    WriteGCRXMLRecordingData(ref recordWriter, ref data);

                    writer.WriteEndElement(); // end GCRLoggerDataFile
                    writer.WriteEndDocument();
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
        
        
        
        
        
        /// <summary>
        /// Chooses the merge rule. If either record uses an interval mode (Interval,
        /// MaximumInterval or MinimumInterval), both must use the same mode and
        /// MergeIntervalTimeData combines them; otherwise MergeSampleRateData lines the points up
        /// on a time grid. sourceUpdated starts true and only the sample-rate path can clear it.
        /// </summary>
        public static bool MergeData(gcrDataFileInfo targetData, ref gcrDataFileInfo sourceData, out bool sourceUpdated)
        {
            bool retVal = false;
            sourceUpdated = true;

            if (sourceData.loggingMode == (int)valbeLia.LoggingModes.MaximumInterval || targetData.loggingMode == (int)valbeLia.LoggingModes.MaximumInterval ||
                sourceData.loggingMode == (int)valbeLia.LoggingModes.MinimumInterval || targetData.loggingMode == (int)valbeLia.LoggingModes.MinimumInterval ||
                sourceData.loggingMode == (int)valbeLia.LoggingModes.Interval || targetData.loggingMode == (int)valbeLia.LoggingModes.Interval  )
            {
                // if the target and source are the same logging style then continue else bail out
                if (sourceData.loggingMode == targetData.loggingMode)
                {
                    retVal = MergeIntervalTimeData(targetData, ref sourceData);
                }
                else
                {
                    // Mixed interval and non-interval modes are not merged, and sourceData is left
                    // as it was.
                    retVal = false; // bail out
                }

                return retVal;
            }
            else
            {
                retVal = MergeSampleRateData(targetData, ref sourceData, out sourceUpdated);
            }

            return retVal;
        }

        /// <summary>
        /// Combines two records whose points are treated as an ascending sequence, when their
        /// record starts (year compared modulo 100, so 21 matches 2021) and rates match; the result
        /// goes into sourceData and true is returned. Otherwise, or when an exception such as a
        /// null array occurs, it returns false and sourceData keeps its arrays. sourceUpdated is
        /// not touched here.
        /// </summary>
        public static bool MergeIntervalTimeData(gcrDataFileInfo targetData, ref gcrDataFileInfo sourceData)
        {
            bool retVal = false;

            try
            {

                // compare times and rates
                // if times match and rate match      => if new data has more points or different values then update 
                // otherwise keep exisitng data file, ignore sourceDataUpdated, and retVal becomes irrelevant


                if (targetData.recordStartTime[0] == sourceData.recordStartTime[0] &&
                     targetData.recordStartTime[1] == sourceData.recordStartTime[1] &&
                     targetData.recordStartTime[2] == sourceData.recordStartTime[2] &&
                     targetData.recordStartTime[3] == sourceData.recordStartTime[3] &&
                     targetData.recordStartTime[4] == sourceData.recordStartTime[4] &&
                     targetData.recordStartTime[5] % 100 == sourceData.recordStartTime[5] % 100 &&
                     targetData.loggingRate == sourceData.loggingRate)
                {
                    retVal = true;


                    // merge the newer data into the older data array
                    // overwrite new non null points
                    // leave existing bits


                    // how to deal with the extra points

                    if (sourceData.data[0] != targetData.data[0])
                    {
                        double[] largerDataArray = targetData.data;
                        UInt16[] largerDataFlagArray = targetData.flags;
                        double[] smallerDataArray = sourceData.data;
                        UInt16[] smallerDataFlagArray = sourceData.flags;

                        if (sourceData.data[0] < targetData.data[0])
                        {
                            largerDataArray = sourceData.data;
                            largerDataFlagArray = sourceData.flags;
                            smallerDataArray = targetData.data;
                            smallerDataFlagArray = targetData.flags;
                        }


                        // start counts the leading points of the earlier-starting array that lie
                        // below the other array's first value.
                        int start = 0;
                        for (; start < largerDataArray.Length && start < smallerDataArray.Length && largerDataArray[start] < smallerDataArray[0]; start++)
                        {
                        }



                        // If the earlier array reaches at least as far as the other, it is copied
                        // whole; otherwise its head up to start is joined to the whole other
                        // array. Example: {10,20,30,40} and {30,40,50} give start 2, and since 2 <
                        // 3 the result is {10,20,30,40,50}; with {20,30} instead, start is 1 and 3
                        // >= 2, so the result is {10,20,30,40}.
                        if ((largerDataArray.Length - start) >= smallerDataArray.Length)
                        {
                            double[] newDataArray = new double[largerDataArray.Length];
                            UInt16[] newDataFlagArray = new UInt16[largerDataArray.Length];
                            for (int i = 0; i < largerDataArray.Length; i++)
                            {
                                newDataArray[i] = largerDataArray[i];
                                newDataFlagArray[i] = largerDataFlagArray[i];
                            }

                            sourceData.data = newDataArray;
                            sourceData.flags = newDataFlagArray;
                            sourceData.dataLength = newDataArray.Length;
                        }
                        else
                        {
                            double[] newDataArray = new double[start + smallerDataArray.Length];
                            UInt16[] newDataFlagArray = new UInt16[start + smallerDataArray.Length];

                            for (int i = 0; i < start; i++)
                            {
                                newDataArray[i] = largerDataArray[i];
                                newDataFlagArray[i] = largerDataFlagArray[i];
                            }

                            for (int i = 0; i < smallerDataArray.Length; i++)
                            {
                                newDataArray[start + i] = smallerDataArray[i];
                                newDataFlagArray[start + i] = smallerDataFlagArray[i];
                            }

                            sourceData.data = newDataArray;
                            sourceData.flags = newDataFlagArray;
                            sourceData.dataLength = newDataArray.Length;
                        }
                    }
                    else if (sourceData.data.Length < targetData.data.Length)
                    {
                        double[] newDataArray = new double[targetData.data.Length];
                        UInt16[] newDataFlagArray = new UInt16[targetData.data.Length];

                        for (int i = 0; i < targetData.data.Length; i++)
                        {
                            newDataArray[i] = targetData.data[i];
                            newDataFlagArray[i] = targetData.flags[i];
                        }
                        sourceData.data = newDataArray;
                        sourceData.flags = newDataFlagArray;
                        sourceData.dataLength = newDataArray.Length;
                    }
                }
            }
            catch (Exception)
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Merges two records on a common time grid when their record starts (year modulo 100) and
        /// rates match. The grid runs from the earlier data start to the later end with one slot
        /// per rate; each slot takes the target point covering it, then the source point if it is
        /// not flagged missing, and empty slots get 0 with the missing flag. The result replaces
        /// sourceData's arrays and length, and sourceUpdated is false only when the result equals
        /// the target exactly. Returns false when starts or rates differ, or on an exception.
        /// </summary>
        public static bool MergeSampleRateData(gcrDataFileInfo targetData, ref gcrDataFileInfo sourceData, out bool sourceUpdated)
        {
            bool retVal = false;
            sourceUpdated = true;

            try
            {

                // compare times and rates
                // if times match and rate match      => if new data has more points or different values then update 
                // otherwise keep exisitng data file, ignore sourceDataUpdated, and retVal becomes irrelevant


                if (targetData.recordStartTime[0] == sourceData.recordStartTime[0] &&
                     targetData.recordStartTime[1] == sourceData.recordStartTime[1] &&
                     targetData.recordStartTime[2] == sourceData.recordStartTime[2] &&
                     targetData.recordStartTime[3] == sourceData.recordStartTime[3] &&
                     targetData.recordStartTime[4] == sourceData.recordStartTime[4] &&
                     targetData.recordStartTime[5] % 100 == sourceData.recordStartTime[5] % 100 &&
                     targetData.loggingRate == sourceData.loggingRate)
                {
                    retVal = true;

                    // Two-digit years are widened by 2000 before the DateTime values are built, on
                    // both records; the target is a copy but its arrays are shared with the
                    // caller.
                    if (targetData.dataStartTime[5] < 100)
                        targetData.dataStartTime[5] += 2000;

                    if (sourceData.dataStartTime[5] < 100)
                        sourceData.dataStartTime[5] += 2000;


                    // dataStartTime is read as seconds, minutes, hours, day, month, year, and the
                    // Utc kind keeps the file-time conversion free of local offsets.
                    DateTime startA = new DateTime(targetData.dataStartTime[5], targetData.dataStartTime[4], targetData.dataStartTime[3], targetData.dataStartTime[2], targetData.dataStartTime[1], targetData.dataStartTime[0], System.DateTimeKind.Utc);
                    DateTime startB = new DateTime(sourceData.dataStartTime[5], sourceData.dataStartTime[4], sourceData.dataStartTime[3], sourceData.dataStartTime[2], sourceData.dataStartTime[1], sourceData.dataStartTime[0], System.DateTimeKind.Utc);

                    Int64 startTicksA = startA.ToFileTimeUtc();
                    Int64 startTicksB = startB.ToFileTimeUtc();




                    // Each span ends at its start plus dataLength times the rate in seconds.
                    DateTime finishA = new DateTime(targetData.dataStartTime[5], targetData.dataStartTime[4], targetData.dataStartTime[3], targetData.dataStartTime[2], targetData.dataStartTime[1], targetData.dataStartTime[0], System.DateTimeKind.Utc);
                    finishA = finishA.AddSeconds((double)(targetData.dataLength * targetData.loggingRate));

                    DateTime finishB = new DateTime(sourceData.dataStartTime[5], sourceData.dataStartTime[4], sourceData.dataStartTime[3], sourceData.dataStartTime[2], sourceData.dataStartTime[1], sourceData.dataStartTime[0], System.DateTimeKind.Utc);
                    finishB = finishB.AddSeconds((double)(sourceData.dataLength * sourceData.loggingRate));

                    Int64 finishTicksA = finishA.ToFileTimeUtc();
                    Int64 finishTicksB = finishB.ToFileTimeUtc();

                    Int64 startTicks;
                    if (startTicksA > startTicksB)
                        startTicks = startTicksB;
                    else
                        startTicks = startTicksA;

                    Int64 finishTicks;
                    if (finishTicksA > finishTicksB)
                        finishTicks = finishTicksA;
                    else
                        finishTicks = finishTicksB;



                    // Example: a target starting 00:00 with 4 points at 900 s ends at 01:00, and a
                    // source starting 00:30 with 4 points ends at 01:30. The union runs 00:00 to
                    // 01:30, so count is 5400 / 900 = 6 slots.
                    Int64 count = (Int64)((finishTicks - startTicks) / (sourceData.loggingRate * timeConvert.TimeCoversions.tickSecond));
                    double[] newDataArray = new double[count];
                    UInt16[] newDataFlagArray = new UInt16[count];


                    Int64 tickA = startTicks;


                    Int64 tickBcount = 0;
                    Int64 tickAcount = 0;


                    // The cursor marks the end of each slot, and a record's point belongs to a
                    // slot when that end lies after the record's start and no later than its end.
                    // In the example, target points fill slots 0 to 3 and source points slots 2 to
                    // 5.
                    tickA += (Int64)(targetData.loggingRate * timeConvert.TimeCoversions.tickSecond);
                    for (Int64 i = 0; i < count; i++)
                    {
                        newDataArray[i] = 0;
                        // Every slot starts as missing with value 0, so gaps between the two spans
                        // stay marked.
                        newDataFlagArray[i] = (UInt16)dataFlagTypes.missing;

                        if (tickA > startTicksA && tickA <= finishTicksA)
                        {
                            // Target points are taken in order as their slots come up; the index
                            // advances even when the target array is null, keeping the count
                            // aligned.
                            if (targetData.data != null)
                            {
                                newDataArray[i] = targetData.data[tickAcount];
                                newDataFlagArray[i] = targetData.flags[tickAcount];
                            }
                            tickAcount++;

                        }
                        // Source points override target points in shared slots unless flagged
                        // missing, so in the example slots 2 and 3 take source values. The source
                        // index advances for skipped points too, so it stays aligned with the
                        // grid.
                        if (tickA > startTicksB && tickA <= finishTicksB)
                        {
                            // mix data
                            if ((sourceData.flags[tickBcount] & (UInt16)dataFlagTypes.missing) != (UInt16)dataFlagTypes.missing)
                            {
                                // point has data
                                if (sourceData.data != null)
                                {
                                    newDataArray[i] = sourceData.data[tickBcount];
                                    newDataFlagArray[i] = sourceData.flags[tickBcount];
                                }
                            }
                            else
                            {
                                // point is empty
                                // ignore point
                            }
                            tickBcount++;
                        }
                        tickA += (Int64)(targetData.loggingRate * timeConvert.TimeCoversions.tickSecond);
                    }











                    // retain the start times from the file that started first
                    if (startTicksA < startTicksB)
                    {
                        // The merged record has to start at the earlier start, so the target's
                        // start is copied when the target began first; otherwise the source start
                        // already is the earlier one.
                        for (int i = 0; i < 6; i++)
                        {
                            sourceData.dataStartTime[i] = targetData.dataStartTime[i];
                        }
                    }





                    sourceUpdated = true;

                    // check again and set the sourceUpatated flag correctly
                    if (targetData.dataLength == count)
                    {
                        // Only a result of the same length as the target can count as unchanged;
                        // any differing value or flag sets the flag back to true. Example: data
                        // merged with an identical copy gives false.
                        sourceUpdated = false;
                        for (Int64 i = 0; i < count && sourceUpdated == false; i++)
                        {
                            if (targetData.data[i] != newDataArray[i] || targetData.flags[i] != newDataFlagArray[i])
                            {
                                sourceUpdated = true;
                            }
                        }
                    }






                    // sourceData always takes the merged arrays once starts and rates match, even
                    // when nothing changed.
                    sourceData.data = newDataArray;
                    sourceData.flags = newDataFlagArray;
                    sourceData.dataLength = count;
                        

                }
            }
            catch (Exception)
            {
                retVal = false;
            }

            return retVal;
        }





        // ---------- other common code ----------

        // ---------- Other File Functions ----------



        public static void GetDateTimeArrayFromFileString(string dateTimeString, Int32[] dateTimeArray)
        {
            // dd/mm/yyyy HH:MM:SS
            string convStr = "";
            // Parses by fixed character positions into seconds, minutes, hours, day, month, year,
            // writing into the caller's six-element array. Day and month of 0 or less become 1 so
            // a date can be built from the result; other fields are not checked. Example:
            // "09/03/2021 14:30:05" gives {5,30,14,9,3,2021}. The string needs at least 19
            // characters.
            convStr += dateTimeString[0];
            convStr += dateTimeString[1];
            dateTimeArray[3] = System.Convert.ToInt16(convStr);
            if (dateTimeArray[3] <= 0) dateTimeArray[3] = 1;

            convStr = "";
            convStr += dateTimeString[3];
            convStr += dateTimeString[4];
            dateTimeArray[4] = System.Convert.ToInt16(convStr);
            if (dateTimeArray[4] <= 0) dateTimeArray[4] = 1;

            convStr = "";
            convStr += dateTimeString[6];
            convStr += dateTimeString[7];
            convStr += dateTimeString[8];
            convStr += dateTimeString[9];
            dateTimeArray[5] = System.Convert.ToInt16(convStr);


            convStr = "";
            convStr += dateTimeString[11];
            convStr += dateTimeString[12];
            dateTimeArray[2] = System.Convert.ToInt16(convStr);
            convStr = "";
            convStr += dateTimeString[14];
            convStr += dateTimeString[15];
            dateTimeArray[1] = System.Convert.ToInt16(convStr);
            convStr = "";
            convStr += dateTimeString[17];
            convStr += dateTimeString[18];
            dateTimeArray[0] = System.Convert.ToInt16(convStr);
        }



        /// <summary>
        /// Formats a six-element time array as the files' date-time text, changing the array in
        /// place: a year under 100 gets 2000 added, an impossible day or month resets the date to
        /// 01/01/2000, and an hour over 23 or minutes or seconds over 59 reset the time to
        /// 00:00:00. Example: {5,30,14,9,3,21} gives "09/03/2021 14:30:05" and leaves 2021 in the
        /// array.
        /// </summary>
        public static void CreateFileDateTimeStringFromArray(int[] dateTimeArray, out string dateTimeString)
        {
            if (dateTimeArray[5] < 100)
                dateTimeArray[5] += 2000;

            // Only upper bounds are checked; a zero day or month is written as "00".
            if (dateTimeArray[3] > 31 || dateTimeArray[4] > 12)
            {
                dateTimeArray[3] = 1;
                dateTimeArray[4] = 1;
                dateTimeArray[5] = 2000;
            }

            if (dateTimeArray[0] > 59 || dateTimeArray[1] > 59 || dateTimeArray[2] > 23)
            {
                dateTimeArray[0] = 0;
                dateTimeArray[1] = 0;
                dateTimeArray[2] = 0;
            }

            dateTimeString = System.String.Format("{0:00}/{1:00}/{2:0000} {3:00}:{4:00}:{5:00}",
                dateTimeArray[3],
                dateTimeArray[4],
                dateTimeArray[5],
                dateTimeArray[2],
                dateTimeArray[1],
                dateTimeArray[0]
                );
        }



        /// <summary>
        /// Same position-based parse for a date alone, into day, month, year, which is not the
        /// order the date-time arrays use. Example: "15/06/2020" gives {15,6,2020}.
        /// </summary>
        public static void GetDateArrayFromFileString(string dateTimeString, Int32[] dateTimeArray)
        {
            // dd/mm/yyyy
            string convStr = "";
            convStr += dateTimeString[0];
            convStr += dateTimeString[1];
            dateTimeArray[0] = System.Convert.ToInt16(convStr);
            if (dateTimeArray[0] <= 0) dateTimeArray[0] = 1;

            convStr = "";
            convStr += dateTimeString[3];
            convStr += dateTimeString[4];
            dateTimeArray[1] = System.Convert.ToInt16(convStr);
            if (dateTimeArray[1] <= 0) dateTimeArray[1] = 1;

            convStr = "";
            convStr += dateTimeString[6];
            convStr += dateTimeString[7];
            convStr += dateTimeString[8];
            convStr += dateTimeString[9];
            dateTimeArray[2] = System.Convert.ToInt16(convStr);
        }



        /// <summary>
        /// Date-only writer with the same in-place changes as the date-time version: two-digit
        /// years widened by 2000 and an impossible day or month resetting the date to 01/01/2000.
        /// </summary>
        public static void CreateFileDateStringFromArray(int[] dateArray, out string dateString)
        {
            if (dateArray[2] < 100)
                dateArray[2] += 2000;

            if (dateArray[0] > 31 || dateArray[1] > 12)
            {
                dateArray[0] = 1;
                dateArray[1] = 1;
                dateArray[2] = 2000;
            }

            dateString = System.String.Format("{0:00}/{1:00}/{2:0000}",
                dateArray[0],
                dateArray[1],
                dateArray[2]
                );
        }


        /// <summary>
        /// Parses a fixed-position time into seconds, minutes, hours with no range check;
        /// "14:30:05" gives {5,30,14}.
        /// </summary>
        public static void GetTimeArrayFromFileString(string timeString, Int32[] timeArray)
        {
            // HH:MM:SS
            string convStr = "";
            convStr += timeString[0];
            convStr += timeString[1];
            timeArray[2] = System.Convert.ToInt16(convStr);
            convStr = "";
            convStr += timeString[3];
            convStr += timeString[4];
            timeArray[1] = System.Convert.ToInt16(convStr);
            convStr = "";
            convStr += timeString[6];
            convStr += timeString[7];
            timeArray[0] = System.Convert.ToInt16(convStr);
        }



        /// <summary>
        /// Writes hours, minutes and seconds, resetting all three to zero in the caller's array
        /// when any is out of range.
        /// </summary>
        public static void CreateFileTimeStringFromArray(int[] timeArray, out string timeString)
        {
            if (timeArray[0] > 59 || timeArray[1] > 59 || timeArray[2] > 23)
            {
                timeArray[0] = 0;
                timeArray[1] = 0;
                timeArray[2] = 0;
            }

            timeString = System.String.Format("{0:00}:{1:00}:{2:00}",
                timeArray[2],
                timeArray[1],
                timeArray[0]
                );
        }
        
        
        
        
        
        
        
        // ---------- Tab Config File Database ----------
        

        // GCR Tab Logger
        // There are different file version, so these functions are basically patches to get around those differences

        public static void CreateGCRXMLLocationConfigFile(string filename, GCRLocationConfigStruct locationConfig)
        {
            // Writes the per-location report settings: one DG2 element and one Exceedance element
            // for each channel whose isSavedValue is set, with the channel one-based. All DG2
            // entries come before all Exceedance entries. Floats are written with ToString in the
            // current culture, and errors are swallowed.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = ("");
            try
            {
                using (XmlWriter writer = XmlWriter.Create(filename, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("GCRLocationConfiguration");


                    writer.WriteStartElement("Reports");



                    // Both loops trust hardwareChannelCount, so the arrays need at least that many
                    // entries.
                    for (int channel = 0; channel < locationConfig.hardwareChannelCount; channel++)
                    {
                        if (locationConfig.reportDG2[channel].isSavedValue)
                        {
                            writer.WriteStartElement("DG2");
                            writer.WriteAttributeString("Channel", (channel + 1).ToString());
                            writer.WriteAttributeString("DG2LevelOP2", locationConfig.reportDG2[channel].levelOP2.ToString());
                            writer.WriteAttributeString("DG2LevelDG2", locationConfig.reportDG2[channel].levelDG2.ToString());
                            writer.WriteEndElement();
                        }
                    }


                    for (int channel = 0; channel < locationConfig.hardwareChannelCount; channel++)
                    {
                        if (locationConfig.reportExceedance[channel].isSavedValue)
                        {
                            writer.WriteStartElement("Exceedance");
                            writer.WriteAttributeString("Channel", (channel + 1).ToString());
                            writer.WriteAttributeString("ExceedanceLowLevelHigh", locationConfig.reportExceedance[channel].lowLevelHigh.ToString());
                            writer.WriteAttributeString("ExceedanceLowLevelLow", locationConfig.reportExceedance[channel].lowLevelLow.ToString());
                            writer.WriteAttributeString("ExceedanceHighLevelHigh", locationConfig.reportExceedance[channel].highLevelHigh.ToString());
                            writer.WriteAttributeString("ExceedanceHighLevelLow", locationConfig.reportExceedance[channel].highLevelLow.ToString());
                            writer.WriteEndElement();
                        }
                    }





                    writer.WriteEndElement(); // end Reports



                    writer.WriteEndElement(); // end GCRLocationConfiguration
                    writer.WriteEndDocument();
                    writer.Flush();
                    writer.Close();
                }

            }
            catch (Exception)
            {
            }
        }





        public static bool ReadGCRXMLLocationConfigFile(string filename, out GCRLocationConfigStruct locationConfig)
        {
            bool retVal = false;

            // Always returns a filled 16-channel config, even when the file is missing: DG2 levels
            // start from the values ConfigurationStore returns, exceedance bounds at 0, nothing
            // marked saved. Entries in the file then overwrite their channel and mark it saved.
            // The result is true only when the root element was found.
            locationConfig.reportDG2 = new GCRReportStructDG2[16];
            locationConfig.reportExceedance = new GCRReportStructExceedance[16];

            locationConfig.hardwareChannelCount = 16;
            for (Int32 i = 0; i < locationConfig.hardwareChannelCount; i++)
            {
                locationConfig.reportDG2[i].isSavedValue = false;
                locationConfig.reportDG2[i].levelOP2 = ConfigurationStore.Configuration.GetInstance().Getdg2LevelOP2();
                locationConfig.reportDG2[i].levelDG2 = ConfigurationStore.Configuration.GetInstance().Getdg2LevelDG2();

                locationConfig.reportExceedance[i].isSavedValue = false;
                locationConfig.reportExceedance[i].lowLevelLow = 0.0f;
                locationConfig.reportExceedance[i].lowLevelHigh = 0.0f;
                locationConfig.reportExceedance[i].highLevelLow = 0.0f;
                locationConfig.reportExceedance[i].highLevelHigh = 0.0f;
            }





            System.IO.FileInfo pFileInfo = new System.IO.FileInfo(filename);
            if (pFileInfo.Exists)
            {
                UInt16 chanIndex;

                string valueStr;


                XmlTextReader xmldoc = new XmlTextReader(filename);

                XmlReaderSettings settings = new XmlReaderSettings();
                XmlReader reader = XmlReader.Create(xmldoc, settings);


                string sectionStr;

                try
                {
                    while (reader.Read())
                    {
                        if (reader.IsStartElement())
                        {
                            sectionStr = reader.Name;

                            switch (sectionStr)
                            {
                                case "GCRLocationConfiguration":
                                    retVal = true;
                                    break;
                                    

                                case "DG2":
                                    // Channel is one-based in the file. A value of 0, a missing
                                    // attribute or a channel above 16 indexes outside the arrays,
                                    // and the exception ends the read while keeping entries
                                    // already loaded.
                                    chanIndex = (UInt16)(System.Convert.ToUInt16(reader.GetAttribute("Channel")) - 1);


                                    valueStr = reader.GetAttribute("DG2LevelOP2");
                                    locationConfig.reportDG2[chanIndex].levelOP2 = (float)System.Convert.ToDouble(valueStr);

                                    valueStr = reader.GetAttribute("DG2LevelDG2");
                                    locationConfig.reportDG2[chanIndex].levelDG2 = (float)System.Convert.ToDouble(valueStr);

                                    locationConfig.reportDG2[chanIndex].isSavedValue = true;
                                    break;

                                case "Exceedance":
                                    chanIndex = (UInt16)(System.Convert.ToUInt16(reader.GetAttribute("Channel")) - 1);


                                    valueStr = reader.GetAttribute("ExceedanceLowLevelHigh");
                                    locationConfig.reportExceedance[chanIndex].lowLevelHigh = (float)System.Convert.ToDouble(valueStr);

                                    valueStr = reader.GetAttribute("ExceedanceLowLevelLow");
                                    locationConfig.reportExceedance[chanIndex].lowLevelLow = (float)System.Convert.ToDouble(valueStr);

                                    valueStr = reader.GetAttribute("ExceedanceHighLevelHigh");
                                    locationConfig.reportExceedance[chanIndex].highLevelHigh = (float)System.Convert.ToDouble(valueStr);

                                    valueStr = reader.GetAttribute("ExceedanceHighLevelLow");
                                    locationConfig.reportExceedance[chanIndex].highLevelLow = (float)System.Convert.ToDouble(valueStr);

                                    locationConfig.reportExceedance[chanIndex].isSavedValue = true;
                                    break;
                            }
                        }
                    }

                }
                catch (Exception)
                {
                }

                reader.Close();
            }

            return retVal;
        }



        

        
        
        
        
        
        //GCR Logger Parameters Files



        public static string CreateLoggerParametersFilenameFromDataFilename(string dataFilename)
        {
            // Replaces the last four characters, a dot and a three-letter extension, with ".prp",
            // so "x.xml" becomes "x.prp"; a name shorter than four characters makes Remove throw.
            const string newExt = ".prp";

            string parametersFilename1 = dataFilename;


            string str = parametersFilename1;
            int lastchars = str.Length;
            int subtractChars = 4;  // length of the data file extension
            str = str.Remove(lastchars - subtractChars, subtractChars);
            var parametersFilename2 = str + newExt;
            return parametersFilename2;
        }



        /// <summary>
        /// Writes the location's ".prl" logger parameter file from the two headers, doing nothing
        /// when the location folder does not exist.
        /// </summary>
        public static void CreateLoggerParametersLoggingParametersFile(string databasePath, string locationName, ref tormeTro.TormeTro genericHeader, ref valbeLia.ValbeLia loggerHeader)
        {
            if (CheckLocationFolderExists(databasePath, locationName))
            {
                gcrParametersLoggingFileInfo properties;

                CreateLoggerParametersFileInfo(out properties, ref genericHeader, ref loggerHeader);

                CreateLoggerParametersFile(CreateLoggerParametersFilename(databasePath, locationName), properties);
            }
        }


        public static string CreateLoggerParametersFilename(string databasePath, string locationName)
        {
            // The file sits inside the location folder and is named after the location: database
            // path, then ABC, then ABC.prl.
            string parametersFilename = databasePath + "\\" + locationName + "\\" + locationName; ;
            const string pext = ".prl";
            parametersFilename += pext;


            return parametersFilename;
        }



        /// <summary>
        /// Stores the generic header as upper-case hex, two characters per byte, in
        /// genericHeaderString; other fields are left as they were, which is why properties is
        /// passed by ref.
        /// </summary>
        public static void CreateGenericParametersFileInfo(ref gcrParametersLoggingFileInfo properties, tormeTro.TormeTro genericHeader)
        {
            byte[] byteArray;




            tormeTro.TormeTro.CopyGenericHeaderIntoByteArray(genericHeader.genericHeader, out byteArray);

            properties.genericHeaderString = "";
            for (int i = 0; i < byteArray.Length; i++)
            {
                properties.genericHeaderString += byteArray[i].ToString("X2");
            }
        }


            /// <summary>
            /// Same encoding of the generic header into a telemetry info record.
            /// </summary>
            public static void CreateGenericParametersFileInfo(ref gcrParametersTelemetryInfo properties, tormeTro.TormeTro genericHeader)
        {
            byte[] byteArray;

            tormeTro.TormeTro.CopyGenericHeaderIntoByteArray(genericHeader.genericHeader, out byteArray);
            

            properties.genericHeaderString = "";
            for (int i = 0; i < byteArray.Length; i++)
            {
                properties.genericHeaderString += byteArray[i].ToString("X2");
            }

        }








        /// <summary>
        /// Fills the logger, channel and file header strings, leaving the generic header as it was.
        /// Each header is copied to bytes by ValbeLia and written as upper-case hex. The channel
        /// count the header reports is capped at the length of loggerChannelHeaders so it cannot
        /// index past that array.
        /// </summary>
        public static void CreateLoggerParametersFileInfo(ref gcrParametersLoggingFileInfo properties, valbeLia.ValbeLia loggerHeader)
        {
            int hardwareChannelCount;
            int fileHeaderCount;

            byte[] byteArray;

            valbeLia.ValbeLia.CopyLoggerHeaderIntoByteArray(loggerHeader.loggerHeader, out byteArray);

            properties.loggerHeaderString = "";
            for (int i = 0; i < byteArray.Length; i++)
            {
                properties.loggerHeaderString += byteArray[i].ToString("X2");
            }

            // Example: a reported count of 8 with 4 channel headers present gives 4 strings.
            hardwareChannelCount = loggerHeader.GetLoggerHardwareChannelHeaderCount();
            if (hardwareChannelCount > loggerHeader.loggerChannelHeaders.Length)
                hardwareChannelCount = loggerHeader.loggerChannelHeaders.Length;

            properties.channelHeaderString = new string[hardwareChannelCount];
            for (int i = 0; i < hardwareChannelCount; i++)
            {
                valbeLia.ValbeLia.CopyLoggerHardwareChannelHeaderIntoByteArray(loggerHeader.loggerChannelHeaders[i], out byteArray);
                
                properties.channelHeaderString[i] = "";
                for (int j = 0; j < byteArray.Length; j++)
                {
                    properties.channelHeaderString[i] += byteArray[j].ToString("X2");
                }
            }



            fileHeaderCount = loggerHeader.GetLoggerDataHeaderCount();
            properties.fileHeaderString = new string[fileHeaderCount];
            for (int i = 0; i < fileHeaderCount; i++)
            {
                valbeLia.ValbeLia.CopyLoggerFileDataHeaderIntoByteArray(loggerHeader.loggerFileDataHeaders[i], out byteArray);
                properties.fileHeaderString[i] = "";
                for (int j = 0; j < byteArray.Length; j++)
                {
                    properties.fileHeaderString[i] += byteArray[j].ToString("X2");
                }
            }

        }


        /// <summary>
        /// Builds the complete info record: the generic header plus logger, channel and file
        /// headers, all as upper-case hex. The generic header is encoded here as well because
        /// properties is an out parameter and every field must be set.
        /// </summary>
        public static void CreateLoggerParametersFileInfo(out gcrParametersLoggingFileInfo properties, ref tormeTro.TormeTro genericHeader, ref valbeLia.ValbeLia loggerHeader)
        {
            int hardwareChannelCount;
            int fileHeaderCount;

            byte[] byteArray;

            tormeTro.TormeTro.CopyGenericHeaderIntoByteArray(genericHeader.genericHeader, out byteArray);

            properties.genericHeaderString = "";
            for (int i = 0; i < byteArray.Length; i++)
            {
                properties.genericHeaderString += byteArray[i].ToString("X2");
            }

            valbeLia.ValbeLia.CopyLoggerHeaderIntoByteArray(loggerHeader.loggerHeader, out byteArray);

            properties.loggerHeaderString = "";
            for (int i = 0; i < byteArray.Length; i++)
            {
                properties.loggerHeaderString += byteArray[i].ToString("X2");
            }

            hardwareChannelCount = loggerHeader.GetLoggerHardwareChannelHeaderCount();
            if (hardwareChannelCount > loggerHeader.loggerChannelHeaders.Length)
                hardwareChannelCount = loggerHeader.loggerChannelHeaders.Length;

            properties.channelHeaderString = new string[hardwareChannelCount];
            for (int i = 0; i < hardwareChannelCount; i++)
            {
                valbeLia.ValbeLia.CopyLoggerHardwareChannelHeaderIntoByteArray(loggerHeader.loggerChannelHeaders[i], out byteArray);
                properties.channelHeaderString[i] = "";
                for (int j = 0; j < byteArray.Length; j++)
                {
                    properties.channelHeaderString[i] += byteArray[j].ToString("X2");
                }
            }



            fileHeaderCount = loggerHeader.GetLoggerDataHeaderCount();
            properties.fileHeaderString = new string[fileHeaderCount];
            for (int i = 0; i < fileHeaderCount; i++)
            {
                valbeLia.ValbeLia.CopyLoggerFileDataHeaderIntoByteArray(loggerHeader.loggerFileDataHeaders[i], out byteArray);
                properties.fileHeaderString[i] = "";
                for (int j = 0; j < byteArray.Length; j++)
                {
                    properties.fileHeaderString[i] += byteArray[j].ToString("X2");
                }
            }
        }



        /// <summary>
        /// Writes the ".prl" XML: Generic with the header, Logger with its header and channel
        /// count, Channels with one attribute per channel named Channel1, Channel2 and so on,
        /// Recording with the file count, then Files with File1, File2 and so on.
        /// ReadGCRLoggerParametersFile needs each count before the element holding the numbered
        /// attributes. Errors are swallowed.
        /// </summary>
        public static void CreateLoggerParametersFile(string propertiesFilename, gcrParametersLoggingFileInfo properties)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = ("");
            try
            {
                using (XmlWriter writer = XmlWriter.Create(propertiesFilename, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("GCRLoggerPropertiesFile");


                    writer.WriteStartElement("Generic");
                    writer.WriteAttributeString("Header", properties.genericHeaderString);
                    writer.WriteEndElement();

                    writer.Flush();

                    writer.WriteStartElement("Logger");
                    writer.WriteAttributeString("Header", properties.loggerHeaderString);
                    writer.WriteAttributeString("ChannelCount", System.Convert.ToString(properties.channelHeaderString.Length));
                    writer.WriteEndElement();

                    writer.Flush();

                    writer.WriteStartElement("Channels");
                    int i;
                    for ( i = 0; i < properties.channelHeaderString.Length; i++)
                    {
                        string stringname = "Channel";
                        stringname += (i + 1).ToString();
                        writer.WriteAttributeString(stringname, properties.channelHeaderString[i]);
                    }

                    writer.WriteEndElement();

                    writer.Flush();

                    writer.WriteStartElement("Recording");
                    writer.WriteAttributeString("FileCount", System.Convert.ToString(properties.fileHeaderString.Length));
                    writer.WriteEndElement();

                    writer.WriteStartElement("Files");
                    for (i = 0; i < properties.fileHeaderString.Length; i++)
                    {
                        string stringname = "File";
                        stringname += (i + 1).ToString();
                        writer.WriteAttributeString(stringname, properties.fileHeaderString[i]);
                    }

                    writer.WriteEndElement();

                    writer.Flush();



                    writer.WriteEndElement();  // end GCRLoggerPropertiesFile
                    writer.WriteEndDocument();
                    writer.Flush();
                    writer.Close();
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Reads a ".prl" file back into hex strings. The Logger count sizes the channel array and
        /// the Recording count the file array, so if Channels or Files came first their loops would
        /// run zero times. An absent numbered attribute reads as null. Returns true when the root
        /// element is found; the arrays stay null when their count elements are absent.
        /// </summary>
        public static bool ReadGCRLoggerParametersFile(string propertiesFilename, out gcrParametersLoggingFileInfo properties)
        {
            bool retVal = false;
            properties.genericHeaderString = "";
            properties.loggerHeaderString = "";

            properties.channelHeaderString = null;

            properties.fileHeaderString = null;

            try
            {



				System.IO.FileInfo pFileInfo = new System.IO.FileInfo(propertiesFilename);
				if (pFileInfo.Exists)
				{

					XmlTextReader xmldoc = new XmlTextReader(propertiesFilename);

					XmlReaderSettings settings = new XmlReaderSettings();
					XmlReader reader = XmlReader.Create(xmldoc, settings);


					string xnode;

					int channelCount = 0; // count of hardware channels
					int fileCount = 0;

					try
					{
						while (reader.Read())
						{
							if (reader.IsStartElement())
							{
								xnode = reader.Name;

								switch (xnode)
								{
									case "GCRLoggerPropertiesFile":
										retVal = true;
										break;

									case "Generic":
										properties.genericHeaderString = reader.GetAttribute("Header");
										break;

									case "Logger":
										properties.loggerHeaderString = reader.GetAttribute("Header");
										// A missing attribute converts to 0, giving an empty
										// channel array.
										channelCount = (Int32)System.Convert.ToInt32(reader.GetAttribute("ChannelCount"));
										properties.channelHeaderString = new string[channelCount];
										break;

									case "Channels":
										{
											int i;
											for (i = 0; i < channelCount; i++)
											{
												string stringname = "Channel";
												stringname += (i + 1).ToString();
												properties.channelHeaderString[i] = reader.GetAttribute(stringname);
											}
										}
										break;

									case "Recording":
										fileCount = (Int32)System.Convert.ToInt32(reader.GetAttribute("FileCount"));

										properties.fileHeaderString = new string[fileCount];
										break;

									case "Files":
										{
											int i;
											for (i = 0; i < fileCount; i++)
											{
												string stringname = "File";
												stringname += (i + 1).ToString();
												properties.fileHeaderString[i] = reader.GetAttribute(stringname);
											}
										}
										break;
								}

							}
						}
					}
					catch (Exception)
					{
					}

				reader.Close();
			}
            }
            catch (Exception)
            {
            }

            return retVal;
        }


        // GCR Controller Parameters Files

        public static string CreateControllerParametersFilenameFromDataFilename(string dataFilename)
        {
            // Same four-character extension swap as the ".prp" version, giving ".prc".
            const string filename = ".prc";

            string str = dataFilename;
            int lastchars = str.Length;
            const int lastDotcharacters = 4;
            str = str.Remove(lastchars - lastDotcharacters, lastDotcharacters);
            str = str + filename;



            return str;
        }


        /// <summary>
        /// The controller parameter file: inside the location folder, named after the location,
        /// with ".prc".
        /// </summary>
        public static string CreateControllerParametersFilename(string databasePath, string locationName)
        {
            string parametersFilename = databasePath + "\\" + locationName + "\\" + locationName;
            const string pext = ".prc";
            parametersFilename += pext;

            return parametersFilename;
        }


        /// <summary>
        /// Encodes the generic header, the controller header and one string per profile header as
        /// upper-case hex, using the profile count the controller header reports.
        /// </summary>
        public static void CreateControllerParametersFileInfo(out gcrParametersControllerInfo properties, ref tormeTro.TormeTro genericHeader, ref evtaTia.EvtaTia controllerHeader)
        {
            int profileCount;

            byte[] byteArray;

            tormeTro.TormeTro.CopyGenericHeaderIntoByteArray(genericHeader.genericHeader, out byteArray);

            properties.genericHeaderString = "";
            for (int i = 0; i < byteArray.Length; i++)
            {
                properties.genericHeaderString += byteArray[i].ToString("X2");
            }




            evtaTia.EvtaTia.CopyControllerHeaderIntoByteArray(controllerHeader.controllerHeader, out byteArray);

            properties.controllerHeaderString = "";
            for (int i = 0; i < byteArray.Length; i++)
            {
                properties.controllerHeaderString += byteArray[i].ToString("X2");
            }


            profileCount = controllerHeader.GetControllerProfileCount();
            properties.controllerHeaderProfileString = new string[profileCount];
            for (int i = 0; i < profileCount; i++)
            {
                evtaTia.EvtaTia.CopyControllerProfileHeaderIntoByteArray(controllerHeader.controllerProfileHeaders[i], out byteArray);
                properties.controllerHeaderProfileString[i] = "";
                for (int j = 0; j < byteArray.Length; j++)
                {
                    properties.controllerHeaderProfileString[i] += byteArray[j].ToString("X2");
                }
            }
        }


        /// <summary>
        /// Writes the ".prc" file only when the location folder exists.
        /// </summary>
        public static void CreateLoggerParametersControllerParametersFile(string databasePath, string locationName, ref tormeTro.TormeTro genericHeader, ref evtaTia.EvtaTia controllerHeader)
        {
            if (CheckLocationFolderExists(databasePath, locationName))
            {
                gcrParametersControllerInfo properties;

                CreateControllerParametersFileInfo(out properties, ref genericHeader, ref controllerHeader);

                CreateGCRXMLControllerParametersFile(CreateControllerParametersFilename(databasePath, locationName), properties);
            }
        }


        /// <summary>
        /// Writes the controller XML: Generic header, a Logger element holding the controller
        /// header and profile count, then Profiles with Profile1, Profile2 and so on. Errors are
        /// swallowed.
        /// </summary>
        public static void CreateGCRXMLControllerParametersFile(string propertiesFilename, gcrParametersControllerInfo properties)
        {
            int i;


            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = ("");
            try
            {
                using (XmlWriter writer = XmlWriter.Create(propertiesFilename, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("GCRControllerPropertiesFile");


                    writer.WriteStartElement("Generic");
                    writer.WriteAttributeString("Header", properties.genericHeaderString);
                    writer.WriteEndElement();

                    writer.Flush();

                    writer.WriteStartElement("Logger");
                    writer.WriteAttributeString("Controller", properties.controllerHeaderString);
                    writer.WriteAttributeString("ProfileCount", System.Convert.ToString(properties.controllerHeaderProfileString.Length));
                    writer.WriteEndElement();

                    writer.Flush();

                    writer.WriteStartElement("Profiles");
                    for (i = 0; i < properties.controllerHeaderProfileString.Length; i++)
                    {
                        string stringname = "Profile";
                        stringname += (i + 1).ToString();
                        writer.WriteAttributeString(stringname, properties.controllerHeaderProfileString[i]);
                    }
                    writer.WriteEndElement();

                    writer.Flush();



                    writer.WriteEndElement();  // end GCRControllerPropertiesFile
                    writer.WriteEndDocument();
                    writer.Flush();
                    writer.Close();
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Reads the ".prc" file back; the Logger element's ProfileCount sizes the array that
        /// Profiles fills, so it has to come first. Returns true when the root element is found,
        /// and the profile array stays null without a Logger element.
        /// </summary>
        public static bool ReadGCRControllerParametersFile(string propertiesFilename, out gcrParametersControllerInfo properties)
        {
            bool retVal = false;
            properties.genericHeaderString = "";
            properties.controllerHeaderString = "";

            properties.controllerHeaderProfileString = null;



			System.IO.FileInfo pFileInfo = new System.IO.FileInfo(propertiesFilename);
			if (pFileInfo.Exists)
			{

				XmlTextReader xmldoc = new XmlTextReader(propertiesFilename);

				XmlReaderSettings settings = new XmlReaderSettings();
				XmlReader reader = XmlReader.Create(xmldoc, settings);


				string xnode;

				int profileCount = 0;

				try
				{

					while (reader.Read())
					{
						if (reader.IsStartElement())
						{
							xnode = reader.Name;

							switch (xnode)
							{
								case "GCRControllerPropertiesFile":
									retVal = true;
									break;

								case "Generic":
									properties.genericHeaderString = reader.GetAttribute("Header");
									break;

								case "Logger":
									properties.controllerHeaderString = reader.GetAttribute("Controller");
									profileCount = (Int32)System.Convert.ToInt32(reader.GetAttribute("ProfileCount"));
									properties.controllerHeaderProfileString = new string[profileCount];
									break;

								case "Profiles":
									{
										int i;
										for (i = 0; i < profileCount; i++)
										{
											string stringname = "Profile";
											stringname += (i + 1).ToString();
											properties.controllerHeaderProfileString[i] = reader.GetAttribute(stringname);
										}
									}
									break;

							}

						}
					}
				}
				catch (Exception)
				{
				}
				reader.Close();
			}
            return retVal;
        }
        




        /// <summary>
        /// Four-character extension swap giving ".prt".
        /// </summary>
        public static string CreateTelemetryParametersFilenameFromDataFilename(string dataFilename)
        {
            const string filename = ".prt";


            string str = dataFilename;
            int lastchars = str.Length;
            const int lastDotcharacters = 4;
            str = str.Remove(lastchars - lastDotcharacters, lastDotcharacters);
            str = str + filename;

            return str;
        }




        /// <summary>
        /// The telemetry parameter file: inside the location folder, named after the location, with
        /// ".prt".
        /// </summary>
        public static string CreateTelemetryParametersFilename(string databasePath, string locationName)
        {
            string parametersFilename = databasePath + "\\" + locationName + "\\" + locationName;
            const string pext = ".prt";
            parametersFilename += pext;

            return parametersFilename;
        }



        /// <summary>
        /// Encodes the generic and telemetry headers as upper-case hex strings.
        /// </summary>
        public static void CreateTelemetryParametersFileInfo(out gcrParametersTelemetryInfo properties, ref tormeTro.TormeTro genericHeader, ref gcrTelemetryHeader.GCRTelemetryHeader telemetryHeader)
        {
            byte[] byteArray;

            tormeTro.TormeTro.CopyGenericHeaderIntoByteArray(genericHeader.genericHeader, out byteArray);

            tormeTro.TormeTro.CopyGenericHeaderIntoByteArray(genericHeader.genericHeader, out byteArray);

            properties.genericHeaderString = "";

            for (int i = 0; i < byteArray.Length; i++)
            {
                properties.genericHeaderString += byteArray[i].ToString("X2");
            }

            gcrTelemetryHeader.GCRTelemetryHeader.CopyTelemetryHeaderIntoByteArray(telemetryHeader.telemetryHeader, out byteArray);

            properties.telemetryHeaderString = "";

            for (int i = 0; i < byteArray.Length; i++)
            {
                properties.telemetryHeaderString += byteArray[i].ToString("X2");
            }
        }


        /// <summary>
        /// Writes the ".prt" file only when the location folder exists.
        /// </summary>
        public static void CreateLoggerParametersTelemetryParametersFile(string databasePath, string locationName, ref tormeTro.TormeTro genericHeader, ref gcrTelemetryHeader.GCRTelemetryHeader telemetryHeader)
        {

            if (CheckLocationFolderExists(databasePath, locationName))
            {
                gcrParametersTelemetryInfo properties;

                CreateTelemetryParametersFileInfo(out properties, ref genericHeader, ref telemetryHeader);

                CreateGCRXMLTelemetryParametersFile(CreateTelemetryParametersFilename(databasePath, locationName), properties);
            }
        }



        /// <summary>
        /// Writes the telemetry XML with the generic header and a Logger element holding the
        /// telemetry header. Errors are swallowed.
        /// </summary>
        public static void CreateGCRXMLTelemetryParametersFile(string propertiesFilename, gcrParametersTelemetryInfo properties)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = ("");
            try
            {
                using (XmlWriter writer = XmlWriter.Create(propertiesFilename, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("GCRTelemetryPropertiesFile");


                    writer.WriteStartElement("Generic");
                    writer.WriteAttributeString("Header", properties.genericHeaderString);
                    writer.WriteEndElement();

                    writer.Flush();

                    writer.WriteStartElement("Logger");
                    writer.WriteAttributeString("TelemetryHeader", properties.telemetryHeaderString);
                    writer.WriteEndElement();

                    writer.Flush();



                    writer.WriteEndElement();  // end GCRTelemetryPropertiesFile
                    writer.WriteEndDocument();
                    writer.Flush();
                    writer.Close();
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Reads both hex strings back; they stay empty when the file is missing or lacks the
        /// elements, and true is returned only when the root element is found.
        /// </summary>
        public static bool ReadGCRTelemetryParametersFile(string propertiesFilename, out gcrParametersTelemetryInfo properties)
        {
            bool retVal = false;
            properties.genericHeaderString = "";
            properties.telemetryHeaderString = "";


            try
            {
			System.IO.FileInfo pFileInfo = new System.IO.FileInfo(propertiesFilename);
			if (pFileInfo.Exists)
			{
				XmlTextReader xmldoc = new XmlTextReader(propertiesFilename);

				XmlReaderSettings settings = new XmlReaderSettings();
				XmlReader reader = XmlReader.Create(xmldoc, settings);


				string xnode;


				try
				{
					while (reader.Read())
					{
						if (reader.IsStartElement())
						{
							xnode = reader.Name;

							switch (xnode)
							{
								case "GCRTelemetryPropertiesFile":
									retVal = true;
									break;

								case "Generic":
									properties.genericHeaderString = reader.GetAttribute("Header");
									break;

								case "Logger":
									properties.telemetryHeaderString = reader.GetAttribute("TelemetryHeader");
									break;



							}

						}
					}
				}
				catch (Exception)
				{
				}
				reader.Close();
			}
            }
            catch (Exception)
            {
            }
            return retVal;
        }

		// -----------------


        public static string CreateAlarmParametersFilenameFromDataFilename(string dataFilename)
        {
            // Four-character extension swap giving ".pra".
            const string filename = ".pra";

            string str = dataFilename;
            int lastchars = str.Length;
            const int lastDotcharacters = 4;
            str = str.Remove(lastchars - lastDotcharacters, lastDotcharacters);
            str = str + filename;

            return str;
        }


        /// <summary>
        /// The alarm parameter file: inside the location folder, named after the location, with
        /// ".pra".
        /// </summary>
        public static string CreateAlarmParametersFilename(string databasePath, string locationName)
        {
            string parametersFilename = databasePath + "\\" + locationName + "\\" + locationName;
            const string pext = ".pra";
            parametersFilename += pext;

            return parametersFilename;
        }


        /// <summary>
        /// Encodes the generic and alarms headers as upper-case hex strings.
        /// </summary>
        public static void CreateAlarmsParametersFileInfo(out gcrParametersAlarmsInfo properties, ref tormeTro.TormeTro genericHeader, ref oblaLix.OblaLix alarmsHeader)
        {
            byte[] byteArray;

            tormeTro.TormeTro.CopyGenericHeaderIntoByteArray(genericHeader.genericHeader, out byteArray);

            tormeTro.TormeTro.CopyGenericHeaderIntoByteArray(genericHeader.genericHeader, out byteArray);

            properties.genericHeaderString = "";

            for (int i = 0; i < byteArray.Length; i++)
            {
                properties.genericHeaderString += byteArray[i].ToString("X2");
            }

            oblaLix.OblaLix.CopyAlarmsHeaderIntoByteArray(alarmsHeader.alarmsHeader, out byteArray);

            properties.alarmsHeaderString = "";

            for (int i = 0; i < byteArray.Length; i++)
            {
                properties.alarmsHeaderString += byteArray[i].ToString("X2");
            }
        }


        /// <summary>
        /// Writes the ".pra" file only when the location folder exists.
        /// </summary>
        public static void CreateLoggerParametersAlarmsParametersFile(string databasePath, string locationName, ref tormeTro.TormeTro genericHeader, ref oblaLix.OblaLix alarmsHeader)
        {

            if (CheckLocationFolderExists(databasePath, locationName))
            {
                gcrParametersAlarmsInfo properties;

                CreateAlarmsParametersFileInfo(out properties, ref genericHeader, ref alarmsHeader);

                CreateGCRXMLAlarmsParametersFile(CreateAlarmParametersFilename(databasePath, locationName), properties);
            }
        }

        /// <summary>
        /// Writes the alarms XML with the generic header and a Logger element holding the alarms
        /// header. Errors are swallowed.
        /// </summary>
        public static void CreateGCRXMLAlarmsParametersFile(string propertiesFilename, gcrParametersAlarmsInfo properties)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = ("");
            try
            {
                using (XmlWriter writer = XmlWriter.Create(propertiesFilename, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("GCRAlarmsPropertiesFile");


                    writer.WriteStartElement("Generic");
                    writer.WriteAttributeString("Header", properties.genericHeaderString);
                    writer.WriteEndElement();

                    writer.Flush();

                    writer.WriteStartElement("Logger");
                    writer.WriteAttributeString("AlarmsHeader", properties.alarmsHeaderString);
                    writer.WriteEndElement();

                    writer.Flush();



                    writer.WriteEndElement();  // end GCRAlarmsPropertiesFile
                    writer.WriteEndDocument();
                    writer.Flush();
                    writer.Close();
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Reads both hex strings back; they stay empty when the file is missing, and true is
        /// returned only when the root element is found.
        /// </summary>
        public static bool ReadGCRAlarmsParametersFile(string propertiesFilename, out gcrParametersAlarmsInfo properties)
        {
            bool retVal = false;
            properties.genericHeaderString = "";
            properties.alarmsHeaderString = "";


			System.IO.FileInfo pFileInfo = new System.IO.FileInfo(propertiesFilename);
			if (pFileInfo.Exists)
			{
				XmlTextReader xmldoc = new XmlTextReader(propertiesFilename);

				XmlReaderSettings settings = new XmlReaderSettings();
				XmlReader reader = XmlReader.Create(xmldoc, settings);


				string xnode;


				try
				{
					while (reader.Read())
					{
						if (reader.IsStartElement())
						{
							xnode = reader.Name;

							switch (xnode)
							{
								case "GCRAlarmsPropertiesFile":
									retVal = true;
									break;

								case "Generic":
									properties.genericHeaderString = reader.GetAttribute("Header");
									break;

								case "Logger":
									properties.alarmsHeaderString = reader.GetAttribute("AlarmsHeader");
									break;

							}

						}
					}
				}
				catch (Exception)
				{
				}
				reader.Close();
			}
            return retVal;
        }








    }
}
