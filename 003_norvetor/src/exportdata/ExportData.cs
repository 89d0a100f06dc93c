using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using BelroRen;
using BelroRen.Log;
using gcrdatabase;
using valbeLia;
namespace exportdata
{
    /// <summary>
    /// Class to export data to various file formats.
    /// </summary>
    public class ExportData
    {
        private FileStream fs;
        private bool fileOpen;
        /// <summary>
        /// Time this object was created, needed when adding sensor number to end of filename.
        /// </summary>
        public DateTime creationTime;
        /// <summary>
        /// Sldis export format types
        /// </summary>
        public enum slisexporttypes
        {
            /// <summary>
            /// SLI export type
            /// </summary>
            SLI,
            /// <summary>
            /// SL3 export type
            /// </summary>
            SLI3,
            /// <summary>
            /// SLI3 containing inverted flow type
            /// </summary>
            SLI3R,
            /// <summary>
            /// SLICSV tyype
            /// </summary>
            SLICSV
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ExportData()
        {
            fileOpen = false;
            fs = null;
            // Local time is taken once at construction and reused by CreateExportSCX52Filename.
            creationTime = DateTime.Now;
        }
        
        /// <summary>
        /// Create a new export file.
        /// </summary>
        /// <param name="fileName">filename including extension</param>
        /// <returns>true if file opened</returns>
        public bool CreateFile(string fileName)
        {
            // Any exception from File.Create, such as a bad path or no access, becomes a false
            // return.
            fileOpen = false;
            try
            {
                // File.Create truncates an existing file of the same name.
                fs = File.Create(fileName);
                fileOpen = true;
            }
            catch (Exception)
            {
                fileOpen = false;
            }
            return fileOpen;
        }

        /// <summary>
        /// Create a new export file if it does not exist otherwise open an existing file.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool OpenExistingFile(string fileName)
        {
            LogManager.Log("OpenExistingFile()");
            fileOpen = false;
            try
            {
                // An existing file is opened for writing without truncation, so its current
                // content stays.
                if (File.Exists(fileName))
                {
                    fs = File.OpenWrite(fileName);
                    fileOpen = true;
                }
                else
                {
                    fs = File.Create(fileName);
                    fileOpen = true;
                }
            }
            catch (Exception)
            {
                fileOpen = false;
            }
            return fileOpen;
        }

        private void CloseFile()
        {
            // Closing is skipped unless a create or open succeeded. This makes a second call
            // harmless.
            if (fileOpen == true)
            {
                fs.Close();
                fs = null;
                fileOpen = false;
            }
        }
        private void WriteStringToFile(string text, bool addCRLF)
        {
            // Writes are silently dropped when no file is open.
            if (fs != null)
            {
                // Every write goes to the end of the stream. On a reopened existing file this
                // appends rather than overwriting from the start.
                fs.Seek(0, SeekOrigin.End);
                // The encoder is created with a byte-order mark flag, but GetBytes never emits a
                // BOM, so only the text bytes are written.
                UTF8Encoding temp = new System.Text.UTF8Encoding(true);
                Byte[] encodedText = temp.GetBytes(text);
                fs.Write(encodedText, 0, encodedText.Length);
                if (addCRLF == true)
                {
                    Byte[] CRLF = temp.GetBytes("\r\n");
                    fs.Write(CRLF, 0, CRLF.Length);
                }
            }
        }
        //check if filename has an extension, if not add the default one.
        private string EnsureFilenameHasExtension(string fileName, string defaultextension)
        {
            // Only the text after the last backslash is checked for a dot, so dots in folder names
            // are ignored. Example: C:\a.b\data becomes C:\a.b\data.txt.
            string[] tempstr = fileName.Split(new char[] { '\\' });
            if (tempstr.Length > 0)
            {
                tempstr = tempstr[tempstr.Length - 1].Split(new char[] { '.' });
                // When a dot is present, the existing extension is kept even if it differs from
                // the default.
                if (tempstr.Length <= 1)
                {
                    fileName += ".";
                    fileName += defaultextension;
                }
            }
            return fileName;
        }

        /// <summary>
        /// Export data in Ascii LMAR format.
        /// </summary>
        /// <param name="fileName">Filename for exported data.</param>
        /// <param name="data">Array of data to be uploaded.</param>
        /// <param name="dataFlags">Array of data flags. Used for determining non data outages.</param>
        /// <param name="exportTime">Ticks for first entry in data to be exported.</param>
        /// <param name="exportDataIndex">Index of start of data for export.</param>
        /// <param name="exportDataLength">Length of data to be exported.</param>
        /// <param name="exportDataSampleRate">Sample rate of data</param>
        /// <returns>True if exported.</returns>
        public bool ExportAsciiLmarsData(string fileName, float[] data, ushort[] dataFlags, long exportTime, long exportDataIndex, long exportDataLength, long exportDataSampleRate)
        {
            fileName = EnsureFilenameHasExtension(fileName, "txt");
            bool result = CreateFile(fileName);
            if (result == true)
            {
                // The log records the export wall-clock time and the target file name before any
                // data is written.
                LogManager.Log("LMAR Export " + DateTime.Now.ToString() + "\r\n" + "-- File: " + fileName);
                long n;
                float range;
                int[] time = new int[6];
                string str;
                bool HighResolution = false;
                long milliseconds = 0;
                // Rates below one second switch on a millisecond suffix for each timestamp.
                if(exportDataSampleRate < timeConvert.TimeCoversions.tickSecond)
                {
                    HighResolution = true;
                }
                for (n = 0; n < exportDataLength; n++)
                {
                    range = data[exportDataIndex + n];
                    timeConvert.TimeCoversions.TicksToTimeArraySMHDMY(exportTime, time);
                    if (HighResolution == true)
                    {
                        // millisecond portion to print in matches a 10th of a second.
                        milliseconds = (exportTime % timeConvert.TimeCoversions.tickSecond) / 10000;
                    }
                    // Two-digit year: 2024 is written as 24.
                    time[5] %= 100;
                    str = time[3].ToString("00"); // day
                    str += " ";
                    str += time[4].ToString("00"); // month
                    str += " ";
                    str += time[5].ToString("00"); // year
                    str += " ";
                    str += time[2].ToString("00"); // hours
                    str += " ";
                    str += time[1].ToString("00"); // mins
                    str += " ";
                    str += time[0].ToString("00"); // seconds
                    if (HighResolution == true)
                    {
                        str += ".";
                        str += milliseconds.ToString("000");
                    }
                    // The first and last timestamps are logged even when those samples are skipped
                    // as outages.
                    if (n == 0)
                    {
                        LogManager.Log("-- Start Timestamp: " + str);
                    }
                    else if (n == exportDataLength - 1)
                    {
                        LogManager.Log("-- End Timestamp: " + str);
                    }
                    // give same amount of space as for example: RT 44.445
                    str += " "; // for RT
                    str += " "; // and leter
                    // to give space for - , line C BC XML to get same data format
                    str += " "; // for -
                    str += " "; // for ,
                    str += range.ToString("0.000");
                    // only output if not an outage flag value
                    if(dataFlags[exportDataIndex + n] != 1)
                    {
                        WriteStringToFile(str, true);
                    }
                    // The time advances once per sample, whether or not the line was written.
                    exportTime += exportDataSampleRate;
                }
                CloseFile();
            }
            return result;
        }

        /// <summary>
        /// Export sli format data.
        /// </summary>
        /// <param name="fileName">Filename for exported data.</param>
        /// <param name="loggerIdentity">Identity of logger to be recorded as the location.</param>
        /// <param name="data">Array of data to be uploaded.</param>
        /// <param name="exportTime">Ticks for first entry in data to be exported.</param>
        /// <param name="exportDataIndex">Index of start of data for export.</param>
        /// <param name="exportDataLength">Length of data to be exported.</param>
        /// <param name="exportDataSampleRate">Sample rate of data</param>
        /// <param name="sensorNumber">Number of sensor, 0=>flow, 1=>pressure</param>
        /// <returns></returns>
        public bool ExportSLIData(string fileName, string loggerIdentity, float[] data, long exportTime, long exportDataIndex, long exportDataLength, long exportDataSampleRate,int sensorNumber)
        {
            // Each SLI variant differs only in its enum value and title line. Channel is always
            // passed as 0.
            return ExportSLIDataTypes(slisexporttypes.SLI, fileName, loggerIdentity, data, "\"text\",\"Title:SYBEVAN SLI Data Export.\"", exportTime, exportDataIndex, exportDataLength, exportDataSampleRate,sensorNumber,0);
        }

        /// <summary>
        /// Export processed SL3 to sli format data.
        /// </summary>
        /// <param name="fileName">Filename for exported data.</param>
        /// <param name="loggerIdentity">Identity of logger to be recorded as the location.</param>
        /// <param name="data">Array of data to be uploaded.</param>
        /// <param name="exportTime">Ticks for first entry in data to be exported.</param>
        /// <param name="exportDataIndex">Index of start of data for export.</param>
        /// <param name="exportDataLength">Length of data to be exported.</param>
        /// <param name="exportDataSampleRate">Sample rate of data</param>
        /// <param name="sensorNumber">Number of sensor, 0=>flow, 1=>pressure</param>
        /// <returns></returns>
        public bool ExportSLI3Data(string fileName, string loggerIdentity, float[] data, long exportTime, long exportDataIndex, long exportDataLength, long exportDataSampleRate, int sensorNumber, int channel)
        {
            // The channel argument is accepted but not passed on. The file's channel is written as
            // 1.
            return ExportSLIDataTypes(slisexporttypes.SLI3, fileName, loggerIdentity, data, "\"text\",\"Title:SYBEVAN SLI Data Export.\"", exportTime, exportDataIndex, exportDataLength, exportDataSampleRate,sensorNumber,0);
        }

        /// <summary>
        /// Export processed SL3 to sli format data.
        /// </summary>
        /// <param name="fileName">Filename for exported data.</param>
        /// <param name="loggerIdentity">Identity of logger to be recorded as the location.</param>
        /// <param name="data">Array of data to be uploaded.</param>
        /// <param name="exportTime">Ticks for first entry in data to be exported.</param>
        /// <param name="exportDataIndex">Index of start of data for export.</param>
        /// <param name="exportDataLength">Length of data to be exported.</param>
        /// <param name="exportDataSampleRate">Sample rate of data</param>
        /// <param name="sensorNumber">Number of sensor, 0=>flow, 1=>pressure</param>
        /// <returns></returns>
        public bool ExportSLI3RData(string fileName, string loggerIdentity, float[] data, long exportTime, long exportDataIndex, long exportDataLength, long exportDataSampleRate, int sensorNumber, int channel)
        {
            // This variant uses its own title line, and like the others passes channel 0.
            return ExportSLIDataTypes(slisexporttypes.SLI3R, fileName, loggerIdentity, data, "\"text\",\"Title:Drarino binary to SLI ASCII data conversion.\"", exportTime, exportDataIndex, exportDataLength, exportDataSampleRate,sensorNumber,0);
        }

        private bool ExportSLIDataTypes(slisexporttypes slitype, string fileName, string loggerIdentity, float[] data, string titleLine, long exportTime, long exportDataIndex, long exportDataLength, long exportDataSampleRate,int sensorNumber,int channel)
        {
            bool result = false;
            bool highresolution = false;
            if(exportDataSampleRate < timeConvert.TimeCoversions.tickSecond)
            {
                highresolution = true;
            }
            // Only the part after the last backslash is examined for a dot. The set number is the
            // text before the last dot, or the whole name when there is no dot, in which case .sli
            // is appended.
            string[] temp = fileName.Split(new char[] { '\\' });
            string setnumber = "";
            if (temp.Length > 0)
            {
                temp = temp[temp.Length - 1].Split(new char[] { '.' });
                if (temp.Length > 1)
                {
                    // already has extension so set set number as temp
                    setnumber = temp[temp.Length - 2];
                }
                else
                {
                    //does not have extrension so set set number as temp. and add new extension
                    setnumber = temp[temp.Length - 1];
                    fileName += ".sli";
                }
            }
            result = CreateFile(fileName);
            if (result == true)
            {
                long n;
                float range;
                string str;
                string date = "";
                string hoursmins = "";
                int[] time = new int[6];
                string locationstring;
                string notesstring;
                notesstring = loggerIdentity;
                locationstring = setnumber;
                str = titleLine;
                WriteStringToFile(str, true);
                str = "\"text\",\"Set Name  :";
                str += notesstring;
                str += "\"";
                WriteStringToFile(str, true);
                str = "\"text\",\"Set Number:";
                str += locationstring;
                str += "\"";
                WriteStringToFile(str, true);
                str = "\"ch\", ";
                // The channel is written one-based. All three public wrappers pass 0 here, so this
                // is always 1.
                str += (channel + 1).ToString();
                // Sensor 0 is labelled flow in l/s. Any other value is labelled pressure in m.
                if (sensorNumber == 0)
                {
                    str += ",\"Flow\",\"l/s\"";
                }
                else
                {
                    str += ",\"Pressure\",\"m\"";
                }
                WriteStringToFile(str, true);
                timeConvert.TimeCoversions.TicksToTimeArraySMHDMY(exportTime, time);
                // Only the last two digits of the year are kept: 2024 becomes 24.
                time[5] %= 100;
                date = time[3].ToString("00"); // day
                date += "/";
                date += time[4].ToString("00"); // month
                date += "/";
                date += time[5].ToString("00"); // year

                hoursmins = time[2].ToString("00"); // hours
                hoursmins += ":";
                hoursmins += time[1].ToString("00"); // mins
                str = "\"time\",";
                str += date;
                str += ",";
                str += hoursmins;
                str += ", ";
                // Sample rates below one second are written in milliseconds. One tick is 100 ns,
                // so 5,000,000 ticks (0.5 s) becomes 500.
                if (highresolution == true)
                {
                    // sample rate comes in 100nS units, convert to milliseconds
                    exportDataSampleRate /= 10000;
                    str += exportDataSampleRate.ToString();
                    str += " ,\"msec\", ";
                }
                else if (exportDataSampleRate / (timeConvert.TimeCoversions.tickSecond * 60) > 0)
                {
                    // times are in mins
                    exportDataSampleRate /= (timeConvert.TimeCoversions.tickSecond * 60);
                    str += exportDataSampleRate.ToString();
                    str += " ,\"min\", ";
                }
                else
                {
                    // times are in seconds
                    exportDataSampleRate /= (timeConvert.TimeCoversions.tickSecond);
                    str += exportDataSampleRate.ToString();
                    str += " ,\"sec\", ";
                }
                // The header ends with the sample count. It is followed by exactly that many value
                // lines.
                str += exportDataLength.ToString();
                WriteStringToFile(str, true);
                // Values are written in order with no time or flags, at three decimals.
                for(n=0;n < exportDataLength; n++)
                {
                    range = data[exportDataIndex + n];
                    str = range.ToString("0.000");
                    WriteStringToFile(str, true);
                }
                CloseFile();
            }
            return result;
        }
        
        /// <summary>
        /// Export data in XML userdata format.
        /// </summary>
        /// <param name="fileName">Filename for exported data.</param>
        /// <param name="loggerIdentity">Identity of logger to be recorded as the location.</param>
        /// <param name="data">Array of data to be uploaded.</param>
        /// <param name="flags">Array of data flags.</param>
        /// <param name="titleLine"></param>
        /// <param name="exportTime">Ticks for first entry in data to be exported.</param>
        /// <param name="exportDataIndex">Index of start of data for export.</param>
        /// <param name="exportDataLength">Length of data to be exported.</param>
        /// <param name="exportDataSampleRate">Sample rate of data</param>
        /// <param name="sensorNumber">Number of sensor, 0=>flow, 1=>pressure</param>
        /// <param name="sensorName"></param>
        /// <param name="channel"></param>
        /// <param name="latlongisfromdata"></param>
        /// <param name="latitude"></param>
        /// <param name="longitude"></param>
        /// <returns></returns>
        public bool ExportXMLDataType(string fileName, string loggerIdentity, float[] data, ushort[] flags, string titleLine, long exportTime, long exportDataIndex, long exportDataLength, long exportDataSampleRate, int sensorNumber, string sensorName, int channel, bool latlongisfromdata, double latitude, double longitude)
        {
            bool result = false;
            int[] time = new int[6];
            fileName = EnsureFilenameHasExtension(fileName, "xml");
            string dataStartTime;
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = "";
            try
            {
                // Any exception during writing, including an index beyond data or flags, returns
                // false. The partly written file is left in place.
                using (XmlWriter writer = XmlWriter.Create(fileName, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("GCRUserDataFile");
                    // DataStartTime is written one sample interval before the first exported
                    // sample's time.
                    exportTime -= exportDataSampleRate;
                    timeConvert.TimeCoversions.TicksToTimeArraySMHDMY(exportTime, time);
                    GCRDatabase.CreateFileDateTimeStringFromArray(time, out dataStartTime);
                    writer.WriteElementString("DataStartTime", dataStartTime);
                    writer.WriteStartElement("DataType");
                    writer.WriteAttributeString("Name", sensorName);
                    writer.WriteAttributeString("Code", Convert.ToString(sensorNumber));
                    writer.WriteEndElement();
                    writer.WriteStartElement("LoggerLogRate");
                    // The rate is converted to double before dividing, so sub-second rates keep
                    // their fraction. Example: half a second is written as 0.5.
                    double temp = exportDataSampleRate;
                    temp /= timeConvert.TimeCoversions.tickSecond;
                    writer.WriteValue(temp);
                    writer.WriteEndElement();
                    if (latlongisfromdata == true)
                    {
                        writer.WriteStartElement("GPS");
                        // Coordinates use current-culture ToString, so the decimal separator
                        // follows the machine settings.
                        writer.WriteAttributeString("Lattitude", latitude.ToString());
                        writer.WriteAttributeString("Longitude", longitude.ToString());
                        writer.WriteEndElement();
                    }
                    writer.WriteStartElement("DataLength");
                    writer.WriteValue(exportDataLength);
                    writer.WriteEndElement();
                    writer.WriteStartElement("Data");
                    for (long n = 0; n < exportDataLength; n++)
                    {
                        writer.WriteStartElement("d");
                        float value;
                        value = data[exportDataIndex + n];
                        
                        // Value and flag use current-culture number formatting through
                        // Convert.ToString.
                        writer.WriteAttributeString("v", Convert.ToString(value));
                        writer.WriteAttributeString("f", Convert.ToString(flags[exportDataIndex + n]));
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Flush();
                    writer.Close();
                    result = true;
                }

            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Export data to csv format.
        /// </summary>
        /// <param name="fileName">Filename for exported data.</param>
        /// <param name="data">Array of data to be uploaded.</param>
        /// <param name="dataFlags">Array of data flags. Used for determining non data outages.</param>
        /// <param name="exportTime">Ticks for first entry in data to be exported.</param>
        /// <param name="exportDataIndex">Index of start of data for export.</param>
        /// <param name="exportDataLength">Length of data to be exported.</param>
        /// <param name="exportDataSampleRate">Sample rate of data</param>
        /// <returns></returns>
        public bool ExportCSVData(string fileName, float[] data, ushort[] dataFlags, long exportTime, long exportDataIndex, long exportDataLength, long exportDataSampleRate)
        {
            fileName = EnsureFilenameHasExtension(fileName, "csv");
            bool result = CreateFile(fileName);
            if (result == true)
            {
                LogManager.Log("CSV Export " + DateTime.Now.ToString() + "\r\n" + "-- File: " + fileName);
                long n;
                float range;
                string str;
                string strdate;
                string strtime;
                bool HighResolution = false;
                if(exportDataSampleRate < timeConvert.TimeCoversions.tickSecond)
                {
                    HighResolution = true;
                }
                for (n = 0; n < exportDataLength; n++)
                {
                    range = data[exportDataIndex + n];

                    // The high-precision time string is requested only for sub-second rates.
                    timeConvert.TimeCoversions.TicksToTimeString(exportTime, out strtime, includeSeconds: true, includeMilliseconds: (HighResolution == true ? true : false), pcTimeFormat: true);
                    timeConvert.TimeCoversions.TicksToDateString(exportTime, out strdate);
                    if (n == 0)
                    {
                        LogManager.Log("-- Start Timestamp: " + strdate + " " + strtime);
                    }
                    else if (n == exportDataLength - 1)
                    {
                        LogManager.Log("-- End Timestamp: " + strdate + " " + strtime);
                    }
                    str = strdate;
                    str += ",";
                    str += strtime;
                    str += ",";
                    str += range.ToString("0.000");
                    // only output if not a non data flag value
                    if (dataFlags[exportDataIndex + n] != 1)
                    {
                        WriteStringToFile(str, true);
                    }
                    exportTime += exportDataSampleRate;
                }
                CloseFile();
            }
            return result;
        }

        /// <summary>
        /// Export data to csv format with separate date and time fields and a 192 code on each line.
        /// </summary>
        /// <param name="fileName">Filename for exported data.</param>
        /// <param name="data">Array of data to be uploaded.</param>
        /// <param name="exportTime">Ticks for first entry in data to be exported.</param>
        /// <param name="exportDataIndex">Index of start of data for export.</param>
        /// <param name="exportDataLength">Length of data to be exported.</param>
        /// <param name="exportDataSampleRate">Sample rate of data</param>
        /// <returns></returns>
        public bool ExportCSV192Data(string fileName, float[] data, long exportTime, long exportDataIndex, long exportDataLength, long exportDataSampleRate)
        {
            fileName = EnsureFilenameHasExtension(fileName, "csv");
            bool result = CreateFile(fileName);
            if (result == true)
            {
                for (long n = 0; n < exportDataLength; n++)
                {
                    float range = data[exportDataIndex + n];
                    string str;
                    int[] time = new int[6];
                    timeConvert.TimeCoversions.TicksToTimeArraySMHDMY(exportTime, time);
                    str = "";
                    // Four-digit year here, unlike the two-digit year in the LMAR and SLI headers.
                    str += time[5].ToString("0000"); // year
                    str += ",";
                    str += time[4].ToString("00"); // month
                    str += ",";
                    str += time[3].ToString("00"); // day
                    str += ",";
                    str += time[2].ToString("00"); // hours
                    str += ",";
                    str += time[1].ToString("00"); // mins
                    str += ",";
                    str += time[0].ToString("00"); // seconds
                    str += ",";
                    str += range.ToString("0.000");
                    str += ",";
                    // Every line ends with the fixed code 192, as the summary describes.
                    str += "192";
                    WriteStringToFile(str, true);
                    exportTime += exportDataSampleRate;
                }
                CloseFile();
            }
            return result;
        }

        /// <summary>
        /// Export data to csv format.
        /// </summary>
        /// <param name="fileName">Filename for exported data.</param>
        /// <param name="data">Arrays of data to be exported, one per file.</param>
        /// <param name="dataStartTime">Ticks for the first entry of each data array.</param>
        /// <param name="exportStartTime">Ticks for start of export.</param>
        /// <param name="exportEndTime">Ticks for end of export.</param>
        /// <param name="exportDataSampleRate">Sample rate of data</param>
        /// <returns></returns>
        public bool ExportCSVMultipleChannelsData(string fileName, ref float[][] data, ref long[] dataStartTime, long exportStartTime, long exportEndTime, long exportDataSampleRate)
        {
            fileName = EnsureFilenameHasExtension(fileName, "txt");
            bool result = CreateFile(fileName);
            if (result == true)
            {
                long n;
                float range;
                int[] time = new int[6];
                // The number of rows comes from the time span, not from any array length. The span
                // is divided by the sample rate, so a rate of zero throws.
                long exportLength = (exportEndTime - exportStartTime) / exportDataSampleRate;
                string str;
                for (n = 0; n < exportLength; n++)
                {
                    // The header row is written only inside the first iteration. When exportLength
                    // is zero or less, the file is created but left empty.
                    if (n == 0)
                    {
                        str = "";
                        str += "Datetime";
                        for (int ch = 0; ch < data.Length; ch++)
                        {
                            str += ",File";
                            str += (ch + 1).ToString();
                            str += ":";
                        }
                        WriteStringToFile(str, true);
                    }
                    // Row time is the export start plus n intervals. Only the date and
                    // hours:minutes are printed, with no seconds.
                    timeConvert.TimeCoversions.TicksToTimeArraySMHDMY(exportStartTime + (n * exportDataSampleRate), time);
                    str = "";
                    str += time[3].ToString("00"); // day
                    str += "/";
                    str += time[4].ToString("00"); // month
                    str += "/";
                    str += time[5].ToString("0000"); // year
                    str += " ";
                    str += time[2].ToString("00"); // hours
                    str += ":";
                    str += time[1].ToString("00"); // mins

                    for (int ch = 0; ch < data.Length; ch++)
                    {
                        str += ",";
                        // A null channel still gets its comma, so later columns keep their
                        // positions.
                        if (data[ch] != null)
                        {
                            // The channel's own start time is mapped onto the shared export
                            // timeline. A negative or past-the-end index leaves the cell empty, so
                            // each row keeps the same number of commas.
                            long dataIndex = n + ((exportStartTime - dataStartTime[ch]) / exportDataSampleRate);
                            if ((dataIndex >= 0) && (dataIndex < data[ch].Length))
                            {
                                range = data[ch][dataIndex];
                                str += range.ToString("0.000");
                            }
                        }
                    }
                    WriteStringToFile(str, true);
                }
                CloseFile();
            }
            return result;
        }
        /// <summary>
        /// Create a filename for exporting scx52 data.
        /// </summary>
        /// <param name="hdz">HDZ name.</param>
        /// <returns>Return string in correct format.</returns>
        public string CreateExportSCX52Filename(string hdz)
        {
            string filename;
            filename = "HDZ" + hdz;
            // The name is built from creationTime, not the current time, so every file named by
            // this instance carries the same timestamp.
            filename += creationTime.Year.ToString("0000");
            filename += creationTime.Month.ToString("00");
            filename += creationTime.Day.ToString("00");
            filename += creationTime.Hour.ToString("00");
            filename += creationTime.Minute.ToString("00");
            filename += creationTime.Second.ToString("00");
            filename += ".RAD";
            return filename;
        }
        /// <summary>
        /// Export in scx52 format.
        /// </summary>
        /// <param name="fileName">Filename for exported data.</param>
        /// <param name="loggerIdentity">Identity of logger to be recorded as the location.</param>
        /// <param name="data">Array of data to be uploaded.</param>
        /// <param name="exportTime">Ticks for first entry in data to be exported.</param>
        /// <param name="exportDataIndex">Index of start of data for export.</param>
        /// <param name="exportDataLength">Length of data to be exported.</param>
        /// <param name="exportDataSampleRate">Sample rate of data</param>
        /// <param name="sensorNumber">Number of sensor, 0=>flow, 1=>pressure</param>
        /// <param name="channelNumber">Channel number.</param>
        /// <param name="fileNumber">File number starting with 0, added to point ID description.</param>
        /// <param name="hdz">HDZ</param>
        /// <param name="pointID">Point ID</param>
        /// <param name="batterVoltageTenths">Battery voltage in tenths of volt for point.</param>
        /// <returns></returns>
        public bool ExportSCX52Data(string fileName, string loggerIdentity, float[] data, long exportTime, long exportDataIndex, long exportDataLength, long exportDataSampleRate, int sensorNumber, int channelNumber, int fileNumber, string hdz, string pointID, byte batterVoltageTenths)
        {
            fileName = EnsureFilenameHasExtension(fileName, "RAD");
            // This opens an existing file instead of replacing it. WriteStringToFile seeks to the
            // end, so each export is appended after earlier content in the same .RAD file.
            bool result = OpenExistingFile(fileName);
            if (result == true)
            {
                long n;
                float range;
                string str;
                string date = "";
                string hoursmins = "";
                int[] time = new int[6];
                string cleanloggeridentity;
                // Tenths of a volt to volts: 123 becomes 12.3.
                float voltage = batterVoltageTenths;
                voltage /= 10;
                int pos;
                cleanloggeridentity = loggerIdentity;
                // Every underscore is removed from the identity before it is written as the dma
                // value, so a_b_c becomes abc.
                for (pos = cleanloggeridentity.IndexOf('_'); pos >= 0; pos = cleanloggeridentity.IndexOf('_'))
                    cleanloggeridentity = cleanloggeridentity.Remove(pos, 1);
                str = "\"hdz\",\"";
                str += hdz;
                str += "\"";
                WriteStringToFile(str, true);
                str = "\"dma\",\"";
                str += cleanloggeridentity;
                str += "\"";
                WriteStringToFile(str, true);
                str = "\"ch\",";
                // The channel number written here comes from fileNumber, not channelNumber.
                str += (fileNumber + 1).ToString();
                if (sensorNumber == 0)
                {
                    str += ",\"Flow\",\"l/s\"";
                }
                else
                {
                    str += ",\"Pressure\",\"m\"";
                }
                WriteStringToFile(str, true);
                str = "\"pointid\",\"";
                str += pointID;
                str += "_";
                // Point ID is suffixed with the one-based file number. For example, point P with
                // file 0 becomes P_1.
                str += (fileNumber + 1).ToString();
                str += "\"";
                WriteStringToFile(str, true);
                timeConvert.TimeCoversions.TicksToTimeArraySMHDMY(exportTime, time);
                time[5] %= 100;
                date = time[5].ToString("00"); // year
                date += "/";
                date += time[4].ToString("00"); // month
                date += "/";
                date += time[3].ToString("00"); // day
                hoursmins = time[2].ToString("00"); // hours
                hoursmins += ":";
                hoursmins += time[1].ToString("00"); // mins
                str = "\"time\",";
                str += date;
                str += ",";
                str += hoursmins;
                str += ", ";
                // Rates of a whole minute or more are written in minutes, and anything shorter in
                // whole seconds. Integer division truncates, so 90 s is written as 1 minute.
                if (exportDataSampleRate / (timeConvert.TimeCoversions.tickSecond * 60) > 0)
                {
                    // times are in mins
                    exportDataSampleRate /= (timeConvert.TimeCoversions.tickSecond * 60);
                    str += exportDataSampleRate.ToString();
                    str += ",\"mins\",";
                }
                else
                {
                    // times are in seconds
                    exportDataSampleRate /= (timeConvert.TimeCoversions.tickSecond);
                    str += exportDataSampleRate.ToString();
                    str += ",\"seconds\",";
                }
                str += exportDataLength.ToString();
                WriteStringToFile(str, true);
                str = "\"battery\",\"";
                str += voltage.ToString("0.000");
                str += "\"";
                WriteStringToFile(str, true);
                for (n = 0; n < exportDataLength; n++)
                {
                    range = data[exportDataIndex + n];
                    str = range.ToString("0.000");
                    WriteStringToFile(str, true);
                }
                // The end marker plus a blank line closes each record, which separates blocks
                // appended to the same file.
                str = "<end>";
                WriteStringToFile(str, true);
                // blank line after the end marker
                str = "";
                WriteStringToFile(str, true);
                CloseFile();
            }
            return result;
        }

        /// <summary>
        /// Create a filename for saving PIT data.
        /// </summary>
        /// <param name="loggerSerial"></param>
        /// <returns></returns>
        public string CreatePITDataExportFilename(string loggerSerial)
        {
            // Left-pads the serial with zeros to at least five characters, so 42 becomes 00042.
            // Longer serials are kept whole.
            while (loggerSerial.Length < 5)
            {
                loggerSerial = loggerSerial.Insert(0, "0");
            }
            string filename = "SGC" + loggerSerial;
            DateTime exportTime = DateTime.Now;
            // Two-digit year: 2024 gives 24.
            filename += (exportTime.Year % 100).ToString("00");
            filename += exportTime.Month.ToString("00");
            filename += exportTime.Day.ToString("00");
            filename += ".XML";
            return filename;
        }
        /// <summary>
        /// Saves PIT data in xml format to a file.
        /// </summary>
        /// <param name="fileName">Filename for saving data.</param>
        /// <param name="loggerIdentity">Identity of logger.</param>
        /// <param name="startRecordTime">Time in file recording started.</param>
        /// <param name="loggerTime">Logger time file downloaded.</param>
        /// <param name="pcTime">Computer time.</param>
        /// <param name="loggerSerialNumber">Serial number of logger.</param>
        /// <param name="dom">Date Of Manufacture.</param>
        /// <param name="unitsPerPulse">PIT units per input pulse.</param>
        /// <param name="timeResolution">Files/second.</param>
        /// <param name="timerCount">Logger timer counts per second - maybe 14.4MHz maybe other..</param>
        /// <param name="pitPulseDivider">How many input pulses commulate before a PIT unit is added.</param>
        /// <param name="data">Data recorded.</param>
        /// <returns></returns>
        public bool ExportPITData(string fileName, string loggerIdentity, int[] startRecordTime, int[] loggerTime, int[] pcTime, string loggerSerialNumber, int[] dom, int unitsPerPulse, uint timeResolution, uint timerCount, byte pitPulseDivider, double[] data)
        {
            fileName = EnsureFilenameHasExtension(fileName, "xml");
            bool result = CreateFile(fileName);
            if (result == true)
            {
                string str;
                WriteStringToFile("<PIT>", true);
                // logger ID
                str = "<LoggerID>";
                str += loggerIdentity;
                str += "</LoggerID>";
                WriteStringToFile(str, true);
                // logger start record time
                str = "<LoggerStartRecordTime>";
                str += startRecordTime[3].ToString("00"); // day
                str += "/";
                str += startRecordTime[4].ToString("00"); // month
                str += "/";
                str += startRecordTime[5].ToString("0000"); // year
                str += " "; // hours
                str += startRecordTime[2].ToString("00");
                str += ":";
                str += startRecordTime[1].ToString("00"); // mins
                str += ":";
                str += startRecordTime[0].ToString("00"); // seconds
                str += "</LoggerStartRecordTime>";
                WriteStringToFile(str, true);
                // logger time
                str = "<LoggerTime>";
                str += loggerTime[3].ToString("00"); // day
                str += "/";
                str += loggerTime[4].ToString("00"); // month
                str += "/";
                str += loggerTime[5].ToString("0000"); // year
                str += " "; // hours
                str += loggerTime[2].ToString("00");
                str += ":";
                str += loggerTime[1].ToString("00"); // mins
                str += ":";
                str += loggerTime[0].ToString("00"); // seconds
                str += "</LoggerTime>";
                WriteStringToFile(str, true);
                // PC time
                str = "<PCTime>";
                str += pcTime[3].ToString("00"); // day
                str += "/";
                str += pcTime[4].ToString("00"); // month
                str += "/";
                str += pcTime[5].ToString("0000"); // year
                str += " "; // hours
                str += pcTime[2].ToString("00");
                str += ":";
                str += pcTime[1].ToString("00"); // mins
                str += ":";
                str += pcTime[0].ToString("00"); // seconds
                str += "</PCTime>";
                WriteStringToFile(str, true);
                // logger serial
                str = "<LoggerSerialNumber>";
                str += loggerSerialNumber;
                str += "</LoggerSerialNumber>";
                WriteStringToFile(str, true);
                // date of manufacture (of logger presumably)
                str = "<DOM>";
                // dom is read as three fields in order 0, 1, 2, with the third padded to four
                // digits.
                str += dom[0].ToString("00");
                str += "/";
                str += dom[1].ToString("00");
                str += "/";
                str += dom[2].ToString("0000");
                str += "</DOM>";
                WriteStringToFile(str, true);
                str = "<UnitsPerPulse>";
                str += unitsPerPulse.ToString();
                str += "</UnitsPerPulse>";
                WriteStringToFile(str, true);
                str = "<TimeResolution>";
                str += timeResolution.ToString();
                str += "</TimeResolution>";
                WriteStringToFile(str, true);
                str = "<TimerCount>";
                str += timerCount.ToString();
                str += "</TimerCount>";
                WriteStringToFile(str, true);
                str = "<PulseDivider>";
                str += pitPulseDivider.ToString();
                str += "</PulseDivider>";
                WriteStringToFile(str, true);
                // dataset
                str = "<DataLength>";
                str += data.Length.ToString();
                str += "</DataLength>";
                WriteStringToFile(str, true);
                str = "<Data>";
                WriteStringToFile(str, true);
                // A comma follows every value except the last, one value per line.
                for (long n = 0; n < data.Length; n++)
                {
                    str = data[n].ToString();
                    if (n < data.Length - 1)
                    {
                        str += ",";
                    }
                    WriteStringToFile(str, true);
                }
                str = "</Data>";
                WriteStringToFile(str, true);
                WriteStringToFile("</PIT>", true);
                CloseFile();
            }
            return result;
        }
        
        /// <summary>
        /// Export a SYBEVANUserdata file for Mexico csv export.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="data"></param>
        /// <param name="loggerIdentity"></param>
        /// <param name="unitdata"></param>
        /// <param name="exportTime"></param>
        /// <param name="exportDataIndex"></param>
        /// <param name="exportDataLength"></param>
        /// <param name="exportDataSampleRate"></param>
        /// <param name="sensorNumber"></param>
        /// <param name="channelNumber"></param>
        /// <param name="fileNumber"></param>
        /// <returns></returns>
        public bool ExportMexicoData(string fileName, ref gcrDataFileInfo data, string loggerIdentity, float[] unitdata, long exportTime, long exportDataIndex, long exportDataLength, long exportDataSampleRate, int sensorNumber, int channelNumber, int fileNumber)
        {
            bool result = false;
            fileName = EnsureFilenameHasExtension(fileName, "xml");
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            // Indent is on but with empty indent chars, so each element gets its own line with no
            // leading spaces.
            settings.IndentChars = "";            
            try
            {
                // Any exception while writing the header or data, including a null array field in
                // data, gives a false return.
                using (XmlWriter writer = XmlWriter.Create(fileName, settings))
                    
                {
                    // The writer is held in a second local because a using variable cannot be
                    // passed by ref.
                    XmlWriter refWriter = writer;
                    writer.WriteStartDocument();
                    writer.WriteStartElement("SYBEVANLoggerDataFile");
                    WriteMexicoRecordingFileHeader(ref refWriter, 1);
                    WriteMexicoRecordingData(ref refWriter, ref data, ref unitdata, exportTime, exportDataIndex, exportDataLength, exportDataSampleRate);
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Flush();
                    writer.Close();
                    result = true;
                }

            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }


        private static void WriteMexicoRecordingFileHeader(ref XmlWriter writer, int recordingCount)
        {
            writer.WriteStartElement("SYBEVANLoggerDataFileHeader");
            writer.WriteStartElement("Recordings");
            writer.WriteAttributeString("RecordingCount", recordingCount.ToString());
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.Flush();
        }

        private void WriteMexicoRecordingData(ref XmlWriter writer, ref gcrDataFileInfo data, ref float[] unitdata, long exportTime, long exportDataIndex, long exportDataLength, long exportDataSampleRate)
        {
            int[] time = new int[6];
            writer.WriteStartElement("SYBEVANLoggerData");
            writer.WriteStartElement("Logger");
            writer.WriteAttributeString("Type", data.loggerType);
            writer.WriteAttributeString("Serial", data.loggerSerial);
            if (data.fwVersion != null)
            {
                writer.WriteAttributeString("FW", data.fwVersion);
            }
            if (data.dom != null)
            {
                string dateStr;
                GCRDatabase.CreateFileDateStringFromArray(data.dom, out dateStr);
                writer.WriteAttributeString("DOM", dateStr);
            }
            writer.WriteEndElement();
            writer.WriteStartElement("Download");
            if (data.loggerTime != null)
            {
                string loggerTimeStr;
                GCRDatabase.CreateFileDateTimeStringFromArray(data.loggerTime, out loggerTimeStr);
                writer.WriteAttributeString("LoggerTime", loggerTimeStr);
            }
            if (data.downloadTime != null)
            {
                string computerTime;
                GCRDatabase.CreateFileDateTimeStringFromArray(data.downloadTime, out computerTime);
                writer.WriteAttributeString("ComputerTime", computerTime);
            }
            if (data.swNameVersion != null)
            {
                writer.WriteAttributeString("SW", data.swNameVersion);
            }
            writer.WriteEndElement();
            // Trimming is applied to the caller's locationName through the ref parameter, so the
            // caller also sees the trimmed name.
            data.locationName = data.locationName.TrimStart();
            data.locationName = data.locationName.TrimEnd();
            writer.WriteStartElement("Location");
            writer.WriteAttributeString("Name", data.locationName);
            // File and hardware channel numbers are zero-based in data and one-based in the file.
            writer.WriteAttributeString("File", Convert.ToString(data.fileNumber + 1));
            writer.WriteAttributeString("Hardware", Convert.ToString(data.hardwareChannel + 1));
            writer.WriteAttributeString("TypeCode", Convert.ToString((int)data.hardwareChannelType));
            writer.WriteAttributeString("TypeName", data.hardwareChannelType.ToString());
            writer.WriteEndElement();
            string latlonglabel = "Latitude, longitude, " + data.latitude.ToString() + ", " + data.longitude.ToString();
            writer.WriteStartElement("LatLong");
            writer.WriteValue(latlonglabel);
            writer.WriteEndElement();
            writer.WriteStartElement("TelNumbers");
            writer.WriteAttributeString("Voice", data.telNumber);
            writer.WriteEndElement();
            writer.WriteStartElement("Status");
            writer.WriteAttributeString("Battery1Tenths", Convert.ToString(data.batteryVoltage1Tenths));
            writer.WriteAttributeString("Battery2Tenths", Convert.ToString(data.batteryVoltage2Tenths));
            writer.WriteAttributeString("CSQ", Convert.ToString(data.csq));
            writer.WriteEndElement();
            writer.WriteStartElement("DataType");
            writer.WriteAttributeString("Name", data.unitSensorName);
            writer.WriteAttributeString("Code", Convert.ToString(data.unitSensorCode));
            writer.WriteEndElement();
            writer.WriteStartElement("UserDataType");
            writer.WriteAttributeString("Name", data.userUnitSensorName);
            writer.WriteAttributeString("Code", Convert.ToString(data.userUnitSensorCode));
            writer.WriteEndElement();
            writer.WriteStartElement("UnitConversion");
            writer.WriteAttributeString("FactorX", Convert.ToString(data.loggerCalX));
            writer.WriteAttributeString("FactorY", Convert.ToString(data.loggerCalY));
            writer.WriteEndElement();
            writer.WriteStartElement("AnalogueCalibration");
            writer.WriteAttributeString("PointCount", Convert.ToString(data.analogueCalibrationPointCount));
            writer.WriteAttributeString("FSD", Convert.ToString(data.analogueCalibrationFSD));
            writer.WriteAttributeString("ShiftValue", Convert.ToString(data.analogueCalibrationShiftValue));
            // Exactly five calibration points are read from each array, so both arrays must hold
            // at least five elements.
            writer.WriteAttributeString("CalX0", Convert.ToString(data.analogueCalibrationX[0]));
            writer.WriteAttributeString("CalX1", Convert.ToString(data.analogueCalibrationX[1]));
            writer.WriteAttributeString("CalX2", Convert.ToString(data.analogueCalibrationX[2]));
            writer.WriteAttributeString("CalX3", Convert.ToString(data.analogueCalibrationX[3]));
            writer.WriteAttributeString("CalX4", Convert.ToString(data.analogueCalibrationX[4]));
            writer.WriteAttributeString("CalY0", Convert.ToString(data.analogueCalibrationY[0]));
            writer.WriteAttributeString("CalY1", Convert.ToString(data.analogueCalibrationY[1]));
            writer.WriteAttributeString("CalY2", Convert.ToString(data.analogueCalibrationY[2]));
            writer.WriteAttributeString("CalY3", Convert.ToString(data.analogueCalibrationY[3]));
            writer.WriteAttributeString("CalY4", Convert.ToString(data.analogueCalibrationY[4]));
            writer.WriteEndElement();
            writer.WriteStartElement("Transducer");
            writer.WriteAttributeString("DigUnitsPulse1000", Convert.ToString(data.transducer.digitalUnitsPulseThousandths));
            writer.WriteAttributeString("AnalogX", Convert.ToString(data.transducer.analogX));
            writer.WriteAttributeString("AnalogY", Convert.ToString(data.transducer.analogY));
            writer.WriteAttributeString("Offset1000", Convert.ToString(data.transducer.offsetThousandths));
            writer.WriteAttributeString("mAmVEngUnitsLow1000", Convert.ToString(data.transducer.mAmVEngUnitsValueLowThousandths));
            writer.WriteAttributeString("mAmVEngUnitsHigh1000", Convert.ToString(data.transducer.mAmVEngUnitsValueHighThousandths));
            writer.WriteAttributeString("mAmVEngUnits", Convert.ToString(data.transducer.mAmVEngUnits));
            writer.WriteAttributeString("mAmVRawLow", Convert.ToString(data.transducer.mAmVRawValueLow));
            writer.WriteAttributeString("mAmVRawHigh", Convert.ToString(data.transducer.mAmVRawValueHigh));
            writer.WriteEndElement();
            writer.WriteStartElement("UserTransducer");
            writer.WriteAttributeString("DigUnitsPulse1000", Convert.ToString(data.userTransducer.digitalUnitsPulseThousandths));
            writer.WriteAttributeString("AnalogX", Convert.ToString(data.userTransducer.analogX));
            writer.WriteAttributeString("AnalogY", Convert.ToString(data.userTransducer.analogY));
            writer.WriteAttributeString("Offset1000", Convert.ToString(data.userTransducer.offsetThousandths));
            writer.WriteAttributeString("mAmVEngUnitsLow1000", Convert.ToString(data.userTransducer.mAmVEngUnitsValueLowThousandths));
            writer.WriteAttributeString("mAmVEngUnitsHigh1000", Convert.ToString(data.userTransducer.mAmVEngUnitsValueHighThousandths));
            writer.WriteAttributeString("mAmVEngUnits", Convert.ToString(data.userTransducer.mAmVEngUnits));
            writer.WriteAttributeString("mAmVRawLow", Convert.ToString(data.userTransducer.mAmVRawValueLow));
            writer.WriteAttributeString("mAmVRawHigh", Convert.ToString(data.userTransducer.mAmVRawValueHigh));
            writer.WriteEndElement();
            writer.WriteStartElement("PITCounters");
            writer.WriteAttributeString("Hz32Count", Convert.ToString(data.hz32Count));
            writer.WriteAttributeString("KHz32Count", Convert.ToString(data.khz32Count));
            writer.WriteAttributeString("PITPulseDivider", Convert.ToString(data.pitPulseDivider));
            writer.WriteEndElement();
            writer.WriteStartElement("LoggingMode");
            writer.WriteAttributeString("Name", data.loggingModeName);
            writer.WriteAttributeString("Code", Convert.ToString(data.loggingMode));
            writer.WriteEndElement();
            string timeStr;
            string dataStartTimeString;
            GCRDatabase.CreateFileDateTimeStringFromArray(data.recordStartTime, out timeStr);
            writer.WriteElementString("LoggerStartRecordTime", timeStr);
            LoggingModes loggingMode = (LoggingModes)data.loggingMode;
            // For these logging modes the data start time is overwritten with the recording start
            // time. This changes the caller's data object, because it is passed by ref.
            if ((loggingMode == LoggingModes.Live) || (loggingMode == LoggingModes.StepTest) || (loggingMode == LoggingModes.PressureFixed))
            {
                // set these to the file start time so we dont confuse scada by a wrong start time.
                data.dataStartTime[0] = data.recordStartTime[0];
                data.dataStartTime[1] = data.recordStartTime[1];
                data.dataStartTime[2] = data.recordStartTime[2];
                data.dataStartTime[3] = data.recordStartTime[3];
                data.dataStartTime[4] = data.recordStartTime[4];
                data.dataStartTime[5] = data.recordStartTime[5];
            }
            timeConvert.TimeCoversions.TicksToTimeArraySMHDMY(exportTime, time);            
            GCRDatabase.CreateFileDateTimeStringFromArray(time, out dataStartTimeString);
            writer.WriteElementString("DataStartTime", dataStartTimeString);
            // The millisecond offset element is written only when it is positive.
            if(data.dataStartTimeMillisecondsOffset > 0)
            {
                writer.WriteElementString("DataStartTimeMillisecondsOffset", data.dataStartTimeMillisecondsOffset.ToString()); 
            }
            writer.WriteStartElement("LoggerLogRate");
            // Here the rate is divided as long by long, so a sub-second rate is written as 0.
            writer.WriteValue(exportDataSampleRate / timeConvert.TimeCoversions.tickSecond);
            writer.WriteEndElement();
            writer.WriteStartElement("LoggerSampleRate");
            writer.WriteValue(data.sampleRate);
            writer.WriteEndElement();
            // The meter elements appear only when their read time is present.
            if (data.meterReadTime != null)
            {
                writer.WriteStartElement("Meter");
                writer.WriteAttributeString("MeterReadPulses", Convert.ToString(data.meterReadPulses));
                GCRDatabase.CreateFileDateTimeStringFromArray(data.meterReadTime, out timeStr);
                writer.WriteAttributeString("MeterReadTime", timeStr);
                writer.WriteEndElement();
            }
            if (data.userMeterReadTime != null)
            {
                writer.WriteStartElement("UserMeter");
                writer.WriteAttributeString("MeterReadPulses", Convert.ToString(data.userMeterReadPulses));
                GCRDatabase.CreateFileDateTimeStringFromArray(data.userMeterReadTime, out timeStr);
                writer.WriteAttributeString("MeterReadTime", timeStr);
                writer.WriteEndElement();
            }
            writer.WriteStartElement("DataLength");
            // The length comes from unitdata.Length. exportDataIndex and exportDataLength are not
            // used to pick the data that is written.
            writer.WriteValue(unitdata.Length);
            writer.WriteEndElement();
            // write the data end time
            int[] temptime = new int[6];
            string endTime;
            // End time of the last value: start plus (count - 1) intervals. With an empty unitdata
            // this lands one interval before exportTime.
            timeConvert.TimeCoversions.TicksToTimeArraySMHDMY(exportTime + ((unitdata.Length-1) * exportDataSampleRate), temptime);
            GCRDatabase.CreateFileDateTimeStringFromArray(temptime, out endTime);
            writer.WriteElementString("DataEndTime", endTime);

            // valid gps data?            
            if (data.gpsParametersValid == true)
            {
                // The GPS element is written only when the valid flag is set and both hemisphere
                // characters are N/S and E/W.
                if ((data.gpsNorthSouth == 'N') || (data.gpsNorthSouth == 'S'))
                {
                    if ((data.gpsEastWest == 'E') || (data.gpsEastWest == 'W'))
                    {
                        writer.WriteStartElement("GPS");
                        string gpsTime;
                        GCRDatabase.CreateFileTimeStringFromArray(data.gpsLoggerTime, out gpsTime);
                        writer.WriteAttributeString("GPSLoggerTime", gpsTime);
                        GCRDatabase.CreateFileTimeStringFromArray(data.gpsUTCTime, out gpsTime);
                        writer.WriteAttributeString("GPSUTCTime", gpsTime);
                        writer.WriteAttributeString("GPSTimeDifference50", Convert.ToString(data.gpsTimeDifference50micros));
                        writer.WriteAttributeString("GPSTimeDrift10", Convert.ToString(data.gpsTimeDrift10SecondsMicroSeconds));
                        writer.WriteAttributeString("GPSLattitude", data.gpsLatitude);
                        writer.WriteAttributeString("GPSNorthSouth", Convert.ToString((char)data.gpsNorthSouth));
                        writer.WriteAttributeString("GPSLongitude", data.gpsLongitude);
                        writer.WriteAttributeString("GPSEastWest", Convert.ToString((char)data.gpsEastWest));
                        writer.WriteEndElement();
                    }
                }
            }
            // valid time sync data?
            if (data.timeSyncValid == true)
            {
                writer.WriteStartElement("TimeSync");
                writer.WriteAttributeString("Error", Convert.ToString(data.timeSyncError));
                writer.WriteEndElement();
            }
            // get the current sensortype
            string sensortype;
            // A sensor code of 0 means l/s. Any other code is written as metres.
            if(data.unitSensorCode == 0)
            {
                sensortype = "l/s";
            }
            else
            {
                sensortype = "m";
            }
            writer.WriteStartElement("Units");
            writer.WriteValue(sensortype);
            writer.WriteEndElement();
            writer.WriteStartElement("Data");
            long datatimeticks = exportTime;
            for (int n=0; n<unitdata.Length; n++)
            {
                timeConvert.TimeCoversions.TicksToTimeArraySMHDMY(datatimeticks, time);
                string timeString;
                GCRDatabase.CreateFileDateTimeStringFromArray(time, out timeString);
                // The tick counter advances after this sample's time has been formatted, so the
                // first value is stamped with exportTime itself.
                datatimeticks += exportDataSampleRate;
                writer.WriteStartElement("d");
                // date time string followed by the value
                writer.WriteValue(timeString + "," + unitdata[n].ToString("0.###"));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.Flush();
        }

        /// <summary>
        /// Export data to txt3 format. Main difference with others is number of files (channels). If data is null output null datato format.
        /// </summary>
        /// <param name="fileName">Filename for exported data.</param>
        /// <param name="data">Arrays of data to be exported, one per file.</param>
        /// <param name="dataStartTime">Ticks for the first entry of each data array.</param>
        /// <param name="exportStartTime">Ticks for start of export.</param>
        /// <param name="exportEndTime">Ticks for end of export.</param>
        /// <param name="exportDataSampleRate">Sample rate of data</param>
        /// <returns></returns>
        public bool ExportTXT3Data(string fileName, ref float[][] data, ref long[] dataStartTime, long exportStartTime, long exportEndTime, long exportDataSampleRate)
        {
            fileName = EnsureFilenameHasExtension(fileName, "txt");
            bool result = CreateFile(fileName);
            if (result == true)
            {
                long n;
                double range;
                int[] time = new int[6];
                // Integer division, so a trailing partial interval is not exported and the end
                // time itself is excluded. Example: a 60-minute span at 15 minutes gives 4 rows.
                long exportLength = (exportEndTime - exportStartTime) / exportDataSampleRate;
                string str;
                for (n = 0; n < exportLength; n++)
                {
                    // Row time is computed from n instead of being accumulated, so a skipped cell
                    // never shifts later rows.
                    timeConvert.TimeCoversions.TicksToTimeArraySMHDMY(exportStartTime + (n * exportDataSampleRate), time);
                    str = "";
                    str += time[5].ToString("0000"); // year
                    str += "/";
                    // Four-digit year, with date order year/month/day.
                    str += time[4].ToString("00");; // month
                    str += "/";
                    str += time[3].ToString("00"); // day
                    str += " ";
                    str += time[2].ToString("00"); // hours
                    str += ":";
                    str += time[1].ToString("00"); // mins
                    str += ":";
                    str += time[0].ToString("00"); // seconds

                    // Exactly three tab-separated columns are always written. A column stays empty
                    // when that channel is beyond data.Length, is null, or has no sample at this
                    // time.
                    for (int ch = 0; ch < 3; ch++)
                    {
                        str += "\t";
                        if (ch < data.Length)
                        {
                            if (data[ch] != null)
                            {
                                // The start offset between the export and this channel is
                                // converted to a whole number of samples. Example: a channel
                                // starting 2 intervals before the export reads from index n + 2.
                                long dataIndex = n + ((exportStartTime - dataStartTime[ch]) / exportDataSampleRate);
                                if ((dataIndex >= 0) && (dataIndex < data[ch].Length))
                                {
                                    range = data[ch][dataIndex];

                                    if (ch <= 1)
                                    {
                                        // since we are writing out TXT3 format we need to convert to binary for compatibility with old formats.
                                        range *= 0.099974399;
                                    }
                                    str += range.ToString("0.000");
                                }
                            }
                        }
                    }
                    WriteStringToFile(str, true);
                }
                CloseFile();
            }
            return result;
        }


        /// <summary>
        /// Export data to wesnet format.
        /// </summary>
        /// <param name="fileName">Filename for exported data.</param>
        /// <param name="data">Array of data to be uploaded.</param>
        /// <param name="exportTime">Ticks for first entry in data to be exported.</param>
        /// <param name="exportDataIndex">Index of start of data for export.</param>
        /// <param name="exportDataLength">Length of data to be exported.</param>
        /// <param name="exportDataSampleRate">Sample rate of data</param>
        /// <param name="sensorNumber">Number of sensor, 0=>flow, 1=>pressure</param>
        /// <param name="channel"></param>
        /// <returns></returns>
        public bool ExportWesnetData(string fileName, float[] data, long exportTime, long exportDataIndex, long exportDataLength, long exportDataSampleRate, int sensorNumber, int channel)
        {
            fileName = EnsureFilenameHasExtension(fileName, "wes");
            bool result = CreateFile(fileName);
            if (result == true)
            {
                long n;
                float range;
                string str;
                string date;
                string time;
                int[] timearray = new int[6];
                // The location is always the fixed text "name". loggerIdentity is not part of this
                // format.
                var locationstring = "name";
                str = "'text','Title:SYBEVAN binary to WESNET ASCII data conversion.'";
                WriteStringToFile(str, true);
                str = String.Format("'text','Location: ({0})", locationstring);
                WriteStringToFile(str, true);
                if (sensorNumber == 0)
                {
                    // The channel number is written one-based, twice: in the tag and as the number
                    // field.
                    str = String.Format("'ch{0}',{1},'flow','l/s'", (channel + 1), (channel + 1));
                    WriteStringToFile(str, true);
                }
                else
                {
                    str = String.Format("'ch{0}',{1},'pressure','m'", (channel + 1), (channel + 1));
                    WriteStringToFile(str, true);
                }
                timeConvert.TimeCoversions.TicksToTimeArraySMHDMY(exportTime, timearray);
                // Two-digit year in the header date.
                timearray[5] %= 100;
                date = timearray[3].ToString("00"); // day
                date += "/";
                date += timearray[4].ToString("00"); // month
                date += "/";
                date += timearray[5].ToString("00"); // year

                time = timearray[2].ToString("00"); // hours
                time += ":";
                time += timearray[1].ToString("00"); // mins			
                string str2 = "Wesnet Export " + System.DateTime.Now.ToString() + "\r\n";
                str2 += "-- File: " + fileName + "\r\n"; ;
                str2 += "-- Start Timestamp: " + date + " " + time;
                LogManager.Log(str2);
                // Integer minutes only. Sub-minute rates are written as 0, and 90 s as 1.
                long interval = exportDataSampleRate / (60 * timeConvert.TimeCoversions.tickSecond);
                str = String.Format("'time',{0},{1},{2},'min',{3}", date, time, interval, exportDataLength);
                WriteStringToFile(str, true);
                for (n = 0; n < exportDataLength; n++)
                {
                    range = data[exportDataIndex + n];
                    str = range.ToString("0.000");
                    WriteStringToFile(str, true);
                }
                CloseFile();
            }
            return result;
        }

        /// <summary>
        /// Export data to sli csv format.
        /// </summary>
        /// <param name="fileName">Filename for exported data.</param>
        /// <param name="loggerIdentity">Identity of logger to be recorded in the notes.</param>
        /// <param name="data">Array of data to be uploaded.</param>
        /// <param name="exportTime">Ticks for first entry in data to be exported.</param>
        /// <param name="exportDataIndex">Index of start of data for export.</param>
        /// <param name="exportDataLength">Length of data to be exported.</param>
        /// <param name="exportDataSampleRate">Sample rate of data</param>
        /// <param name="sensorNumber">Number of sensor, 0=>flow, 1=>pressure</param>
        /// <param name="channel"></param>
        /// <returns></returns>
        public bool ExportSLICSVData(string fileName, string loggerIdentity, float[] data, long exportTime, long exportDataIndex, long exportDataLength, long exportDataSampleRate, int sensorNumber, int channel)
        {
            string[] temp = fileName.Split(new char[] { '\\' });
            string sitename = "";
            int[] endtime = new int[6];
            int[] starttime = new int[6];
            bool highresolution = false;
            if (exportDataSampleRate < timeConvert.TimeCoversions.tickSecond)
            {
                highresolution = true;
            }
            if (temp.Length > 0)
            {
                temp = temp[temp.Length - 1].Split(new char[] { '.' });
                if (temp.Length > 1)
                {
                    // With an extension present, the site name is the part just before the last
                    // dot, and the file name is used unchanged.
                    sitename = temp[temp.Length - 2];
                }
                else
                {
                    sitename = temp[temp.Length - 1];
                    if (sensorNumber == 0)
                    {
                        // D1 is appended for flow and A1 for every other sensor number. This
                        // happens only when the name has no dot, and in that case a generated
                        // date/time suffix and .csv follow.
                        fileName += " D1";
                    }
                    else
                    {
                        fileName += " A1";
                    }
                    // Time of the last exported sample: exportTime plus (length - 1) intervals.
                    // Its month and day go into the generated file name.
                    timeConvert.TimeCoversions.TicksToTimeArraySMHDMY(exportTime + (exportDataLength - 1) * exportDataSampleRate, endtime);
                    // The start is taken back to index 0 of the data array (exportDataIndex
                    // samples before exportTime), not to the first exported sample. Example: index
                    // 10 at a 15-minute rate gives a start 150 minutes before exportTime.
                    timeConvert.TimeCoversions.TicksToTimeArraySMHDMY(exportTime - exportDataIndex * exportDataSampleRate, starttime);
                    fileName += " ";
                    fileName += endtime[4].ToString("00"); // month
                    fileName += "-";
                    fileName += endtime[3].ToString("00"); // day
                    fileName += " ";
                    // use the start time of day only if the data starts on the same day it ends
                    if ((starttime[5] != endtime[5]) || (starttime[4] != endtime[4]) || (starttime[3] != endtime[3]))
                    {
                        // Hours, minutes and seconds in the file name are only a start-of-day
                        // time. If the data starts on an earlier day than its last sample, they
                        // are zeroed. If it starts and ends on the same day, the start time of day
                        // is copied in instead.
                        endtime[2] = 0;
                        endtime[1] = 0;
                        endtime[0] = 0;
                    }
                    else
                    {
                        endtime[2] = starttime[2];
                        endtime[1] = starttime[1];
                        endtime[0] = starttime[0];
                    }
                    fileName += endtime[2].ToString("00"); // hours
                    fileName += "-";
                    fileName += endtime[1].ToString("00"); // mins
                    fileName += "-";
                    fileName += endtime[0].ToString("00"); // seconds
                    fileName += " ";
                    fileName += ".csv";
                }
            }
            bool result = CreateFile(fileName);
            if (result == true)
            {
                WriteStringToFile("'text','Title: SYBEVAN SLI-CSV Data Export File'", true);
                long n;
                float range;
                string hoursmins;
                string date;
                string str = "'text','Site: ";
                str += sitename;
                str += "'";
                WriteStringToFile(str, true);
                str = "'text','Notes: ";
                str += loggerIdentity;
                str += "'";
                WriteStringToFile(str, true);
                if (sensorNumber == 0)
                {
                    // flow total in cubic metres
                    double total = 0;
                    long roundedtotal;
                    for (n = 0; n < exportDataLength; n++)
                    {
                        double flow = data[exportDataIndex + n];
                        // Each l/s reading is multiplied by the interval in seconds to get litres,
                        // then divided by 1000 to get cubic metres. Example: 12.5 l/s over a 900 s
                        // interval is 11.25 m3.
                        flow *= (double)exportDataSampleRate / timeConvert.TimeCoversions.tickSecond;
                        flow /= 1000;
                        total += flow;
                    }
                    // The cast to long truncates toward zero, so 41.9 m3 is written as 41.
                    roundedtotal = (long)total;
                    str = "'text','flow total: ";
                    str += roundedtotal.ToString();
                    str += " cubic metres'";
                    WriteStringToFile(str, true);
                }
                str = "'ch',";
                str += (channel + 1).ToString();
                if (sensorNumber == 0)
                {
                    str += ",'flow','m3/h'";
                }
                else
                {
                    str += ",'pressure','m'";
                }
                WriteStringToFile(str, true);
                // endtime is reused here to hold the first exported sample's time for the header.
                // Its earlier file-name value is no longer needed at this point.
                timeConvert.TimeCoversions.TicksToTimeArraySMHDMY(exportTime, endtime);
                date = endtime[3].ToString("00"); // day
                date += "/";
                date += endtime[4].ToString("00"); // month
                date += "/";
                date += endtime[5].ToString("0000"); // year
                hoursmins = endtime[2].ToString("00"); // hours
                hoursmins += ":";
                hoursmins += endtime[1].ToString("00"); // mins
                str = "'time',";
                str += date;
                str += ",";
                str += hoursmins;
                str += ",";
                if (highresolution == true)
                {
                    // The division is done in long arithmetic before the result is stored in a
                    // float, so any fractional part is dropped before ".0" formatting is applied.
                    float interval = exportDataSampleRate / 10000;
                    str += interval.ToString(".0");
                    str += ",'msec',";
                }
                else if (exportDataSampleRate / (timeConvert.TimeCoversions.tickSecond * 60) > 0)
                {
                    float interval = exportDataSampleRate / (timeConvert.TimeCoversions.tickSecond * 60);
                    str += interval.ToString(".0");
                    str += ",'min',";
                }
                else
                {
                    float interval = exportDataSampleRate / timeConvert.TimeCoversions.tickSecond;
                    str += interval.ToString(".0");
                    str += ",'sec',";
                }
                str += exportDataLength.ToString();
                WriteStringToFile(str, true);
                for (n = 0; n < exportDataLength; n++)
                {
                    range = data[exportDataIndex + n];
                    if (sensorNumber == 0)
                    {
                        // l/s to m3/h
                        range *= 3.6F;
                    }
                    str = range.ToString("0.000");
                    WriteStringToFile(str, true);
                }
                CloseFile();
            }
            return result;
        }
    }
}
