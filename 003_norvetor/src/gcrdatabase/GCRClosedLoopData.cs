/*
 * Keeps a list of closed-loop entries in memory and mirrors it to an XML file in the database
 * folder. The constructor derives the file path and calls Load, which rebuilds closedLoopList from
 * Item elements under a GCRClosedLoopFile element, filling absent attributes with fixed defaults.
 * Callers may edit the public list and then call Save, which rewrites the whole file from it with
 * the attribute names Load reads. Both Load and Save catch and discard exceptions raised inside
 * their try blocks, so a parse error leaves the list holding only the entries read before it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;


namespace gcrdatabase
{
    public class GCRClosedLoopData
    {
      
        /// <summary>
        /// Replaced by a new list on every Load and written out item by item by Save; callers edit
        /// it directly between the two.
        /// </summary>
        public List<gcrClosedLoopDataStruct> closedLoopList;

        /// <summary>
        /// Full path of the XML file, set once in the constructor and shared by Load and Save.
        /// </summary>
        private string filename;

        #region constructors
        /// <summary>
        /// Load runs here, so the list is filled from the file as soon as the object exists.
        /// </summary>
        public GCRClosedLoopData( string databasePath)
        {
            // create a filename from the name of the database it was loaded from
            this.filename = CreateClosedLoopFilename(databasePath);

            // and read the contents of the file to populate the list
            this.Load();
        }
        #endregion

        #region initialization functions [private]
     
        private string CreateClosedLoopFilename(string databasePath)
        {
            // Joins the folder and the fixed file name with a backslash, so "C:\data" gives
            // "C:\data\CloasedLoop.xml". A trailing backslash on databasePath would be doubled.
            string filename = databasePath + '\\' + "CloasedLoop.xml";

            return filename;
        }
        #endregion

        #region parsing functions [private]
        /// <summary>
        /// Only a missing attribute, for which GetAttribute returns null, takes the default; an
        /// attribute that is present is returned exactly as written.
        /// </summary>
        private string GetAttributeValueOrDefault(ref XmlReader reader, string attribute, string defaultvalue)
        {
            string value = reader.GetAttribute(attribute);

            if (value == null) value = defaultvalue;

            return value;
        }

        /// <summary>
        /// Reads fixed character positions of a dd/mm/yyyy string: 0-1 for the day, 3-4 for the
        /// month, 6-9 for the year; the separators at 2 and 5 are never checked. For "28/03/2020"
        /// this gives day 28, month 3, year 2020. A string shorter than ten characters throws
        /// IndexOutOfRangeException, and non-digit characters make Convert.ToInt16 throw.
        /// </summary>
        public static void GetDateArrayFromFileString(string dateString, out int day, out int month, out int year)
        {
            // we know how big this is and what the order is (dd/mm/yyyy)
            // so extract those values
            string valueString;

            // day
            valueString = "";
            valueString += dateString[0].ToString();
            valueString += dateString[1].ToString();
            day = Convert.ToInt16(valueString);

            // month
            valueString = "";
            valueString += dateString[3].ToString();
            valueString += dateString[4].ToString();
            month = Convert.ToInt16(valueString);

            // year
            valueString = "";
            valueString += dateString[6].ToString();
            valueString += dateString[7].ToString();
            valueString += dateString[8].ToString();
            valueString += dateString[9].ToString();
            year = Convert.ToInt16(valueString);

            return;
        }
        #endregion
        #region load
          public void Load()
        {
            // One instance is created before the loop and its fields are reassigned for each Item
            // before it is added.
            gcrClosedLoopDataStruct loop;
            loop = new gcrClosedLoopDataStruct();
            this.closedLoopList = new List<gcrClosedLoopDataStruct>();
            

            XmlTextReader reader0 = new XmlTextReader(this.filename);
            // never resolve external entities
            reader0.XmlResolver = null;
            XmlReaderSettings set = new XmlReaderSettings();
            XmlReader xr = XmlReader.Create(reader0, set);

            // Item elements only count after the GCRClosedLoopFile start tag has been seen, so
            // Items earlier in the document are ignored.
            bool found_file = false;

            
            try
            {
                bool retVal = xr.Read();
                // IsStartElement first skips whitespace, comments and the declaration, and the
                // loop ends at the first node that is not a start element, such as a closing tag.
                // Self-closing Item elements, as Save writes them, keep the loop going until the
                // closing GCRClosedLoopFile tag.
                while (retVal == true)
                {
                    if (xr.IsStartElement())
                    {
                        string tagname = xr.Name;
                        switch (tagname)
                        {
                            case "GCRClosedLoopFile":
                                found_file = true;
                                break;
                            case "Item":

                                // only look inside of this tag if we have found the start of the GCRClosedLoopFile
                                if (found_file == true)
                                {
                                    // CP and PRV are read without defaults. If either is missing
                                    // it stays null, the Length check below throws, and the catch
                                    // ends the whole load, keeping only the earlier entries.
                                    loop.prv = xr.GetAttribute("PRV");
                                    loop.cp = xr.GetAttribute("CP");
                                    string valueString;
                                    valueString = this.GetAttributeValueOrDefault(ref xr, "CPFile", "1");
                                    loop.cpfile = Convert.ToInt32(valueString);
                                    // Only the exact text "0" disables the entry; a missing
                                    // Enabled attribute or any other text enables it.
                                    valueString = xr.GetAttribute("Enabled");
                                    if (valueString == "0")
                                    {
                                        loop.enabled = false;
                                    }
                                    else
                                    {
                                        loop.enabled = true;
                                    }
                                    valueString = this.GetAttributeValueOrDefault(ref xr, "Index", "0");
                                    loop.prvcpindex = Convert.ToInt32(valueString);
                                    valueString = this.GetAttributeValueOrDefault(ref xr, "PressureThresholddm", "0");
                                    loop.pressuredm = Convert.ToInt32(valueString);
                                    valueString = this.GetAttributeValueOrDefault(ref xr, "PersistanceMins", "15");
                                    loop.persistancemins = Convert.ToInt32(valueString);
                                    valueString = this.GetAttributeValueOrDefault(ref xr, "PRVMaxPressureOffsetdm", "1");
                                    loop.prvMaxPressureOffsetdm = Convert.ToInt32(valueString);
                                    // Here a missing attribute defaults to "0", so the fixed
                                    // offset is off unless the file says otherwise; any other text
                                    // turns it on.
                                    valueString = this.GetAttributeValueOrDefault(ref xr, "PRVFixedPressureOffsetEnabled", "0");
                                    if (valueString == "0")
                                    {
                                        loop.prvFixedPressureOffsetEnabled = false;
                                    }
                                    else
                                    {
                                        loop.prvFixedPressureOffsetEnabled = true;
                                    }
                                    valueString = this.GetAttributeValueOrDefault(ref xr, "PRVFixedPressureOffsetdm", "1");
                                    loop.prvFixedPressureOffsetdm = Convert.ToInt32(valueString);
                                    valueString = this.GetAttributeValueOrDefault(ref xr, "PRVPressureOffsetDurationMins", "15");
                                    loop.prvPressureOffsetDurationMins = Convert.ToInt32(valueString);
                                    valueString = this.GetAttributeValueOrDefault(ref xr, "ControlGain", "1");
                                    // The ControlGain value is stored in controlgaintenths with no
                                    // scaling, and Save writes the same field back under
                                    // ControlGain.
                                    loop.controlgaintenths = Convert.ToInt32(valueString);
                                    valueString = this.GetAttributeValueOrDefault(ref xr, "TargetPressuredm", "0");
                                    loop.targetpressuredm = Convert.ToInt32(valueString);
                                    valueString = this.GetAttributeValueOrDefault(ref xr, "PRVFromDate", "28/03/2020");
                                    int valueDay;
                                    int valueMonth;
                                    int valueYear;
                                    // The year parsed here is discarded; only day and month are
                                    // kept for both the from and to dates.
                                    GetDateArrayFromFileString(valueString, out valueDay, out valueMonth, out valueYear);
                                    loop.prvfromday = valueDay;
                                    loop.prvfrommonth = valueMonth;
                                    valueString = this.GetAttributeValueOrDefault(ref xr, "PRVToDate", "31/10/2020");
                                    GetDateArrayFromFileString(valueString, out valueDay, out valueMonth, out valueYear);
                                    loop.prvtoday = valueDay;
                                    loop.prvtomonth = valueMonth;
                                    valueString = this.GetAttributeValueOrDefault(ref xr, "PRVFromMins", "480");
                                    loop.prvtimefrommins = Convert.ToInt32(valueString);
                                    valueString = this.GetAttributeValueOrDefault(ref xr, "PRVToMins", "1290");
                                    loop.prvtimetomins = Convert.ToInt32(valueString);
                                    valueString = this.GetAttributeValueOrDefault(ref xr, "PRVPressureOutletFile", "1");
                                    loop.prvProfileOutletPressureFile = Convert.ToInt32(valueString);
                                    valueString = this.GetAttributeValueOrDefault(ref xr, "PRVFlowFile", "3");
                                    loop.prvProfileFlowFile = Convert.ToInt32(valueString);
                                    valueString = this.GetAttributeValueOrDefault(ref xr, "PRVProfileDayCount", "1");
                                    loop.prvProfileDayCount = Convert.ToInt32(valueString);

                                    // An item with an empty CP or PRV is not added, and every
                                    // other field parsed for it is dropped.
                                    if ((loop.cp.Length > 0) && (loop.prv.Length > 0))
                                    {
                                        // add it to the list
                                        this.closedLoopList.Add(loop);
                                    }
                                }

                                break;
                        }
                        // Read returning false at the end of the input also stops the loop.
                        retVal = xr.Read();
                    }
                    else
                    {
                        retVal = false;
                    }
                }
            }
            catch (Exception)
            {

            }
            // The reader is closed after the catch, so it is released even when parsing threw; an
            // exception from inside the try never reaches the caller.
            xr.Close();
          
        }
        #endregion

        /// <summary>
        /// Pads day and month to two digits and the year to four, treating a year below 100 as 2000
        /// plus that year. For day 5, month 3, year 20 the result is "05/03/2020", which
        /// GetDateArrayFromFileString reads back as day 5, month 3, year 2020.
        /// </summary>
        public static void CreateFileDateStringFromArray(int day, int month, int year, out string dateString)
        {
            if (year < 100)
            {
                year = year + 2000;  // make the assumption we aren't wounding logger time back more than 1266 years.
            }

            dateString = string.Format("{0:00}/{1:00}/{2:0000}", day, month, year);

        }

        #region save
        /// <summary>
        /// Rewrites the whole file from closedLoopList, so entries written here can be read back by
        /// Load under the same attribute names. Exceptions from creating or writing the file are
        /// caught and discarded, leaving the caller unaware of a failed save.
        /// </summary>
        public void Save()
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            // Indent with an empty IndentChars puts each Item on its own line with no leading
            // spaces.
            settings.Indent = true;
            settings.IndentChars = ("");
            try
            {

                string dateString;
                using (XmlWriter writer = XmlWriter.Create(filename, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("GCRClosedLoopFile");

                    // now enumerate through the list of closed loop entries, adding one
                    // Item tag for each entry.
                    foreach (gcrClosedLoopDataStruct dbase in this.closedLoopList)
                    {
                        writer.WriteStartElement("Item");
                        writer.WriteAttributeString("CP", dbase.cp);
                        writer.WriteAttributeString("CPFile", dbase.cpfile.ToString());
                        writer.WriteAttributeString("PRV", dbase.prv);
                        int valueAsInt;
                        // Booleans are stored as 1 or 0, matching Load, which treats only "0" as
                        // false.
                        valueAsInt = dbase.enabled == true ? 1 : 0;
                        writer.WriteAttributeString("Enabled", Convert.ToString(valueAsInt));
                        writer.WriteAttributeString("Index", dbase.prvcpindex.ToString());
                        writer.WriteAttributeString("PressureThresholddm", dbase.pressuredm.ToString());
                        writer.WriteAttributeString("PersistanceMins", dbase.persistancemins.ToString());
                        writer.WriteAttributeString("PRVMaxPressureOffsetdm", dbase.prvMaxPressureOffsetdm.ToString());
                        writer.WriteAttributeString("PRVFixedPressureOffsetEnabled", Convert.ToString(dbase.prvFixedPressureOffsetEnabled == true ? 1 : 0));
                        writer.WriteAttributeString("PRVFixedPressureOffsetdm", dbase.prvFixedPressureOffsetdm.ToString());
                        writer.WriteAttributeString("PRVPressureOffsetDurationMins", dbase.prvPressureOffsetDurationMins.ToString());
                        writer.WriteAttributeString("ControlGain", dbase.controlgaintenths.ToString());
                        writer.WriteAttributeString("TargetPressuredm", dbase.targetpressuredm.ToString());
                        // The year argument is fixed at 2020 for both dates; only day and month
                        // are held, and Load ignores the year.
                        CreateFileDateStringFromArray(dbase.prvfromday, dbase.prvfrommonth, 2020, out dateString);
                        writer.WriteAttributeString("PRVFromDate", dateString);
                        CreateFileDateStringFromArray(dbase.prvtoday, dbase.prvtomonth, 2020, out dateString);
                        writer.WriteAttributeString("PRVToDate", dateString);
                        writer.WriteAttributeString("PRVFromMins", dbase.prvtimefrommins.ToString());
                        writer.WriteAttributeString("PRVToMins", dbase.prvtimetomins.ToString());
                        writer.WriteAttributeString("PRVPressureOutletFile", dbase.prvProfileOutletPressureFile.ToString());
                        writer.WriteAttributeString("PRVFlowFile", dbase.prvProfileFlowFile.ToString());
                        writer.WriteAttributeString("PRVProfileDayCount", dbase.prvProfileDayCount.ToString());
                        writer.WriteEndElement();
                    }
                    writer.Flush();
                    writer.Close();
                }
            }
            catch (Exception)
            {
            }

        }
#endregion
    }


}
