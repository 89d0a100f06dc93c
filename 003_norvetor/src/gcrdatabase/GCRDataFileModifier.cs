/*
 * Edits a logger data XML file in place. LoadFile parses the file into an XmlDocument and
 * remembers its path, the Update methods change or add user override elements, and SaveFile writes
 * the document back over the same path. Each Update method looks for the first User element of its
 * kind and, if found, only sets the given attributes. Otherwise it clones the first matching base
 * element (DataType, Transducer or Meter) under the User name, sets the attributes and inserts it
 * as the first child of the first GCRLoggerData element. The four transducer methods share one
 * UserTransducer element, so their attributes accumulate across calls, and SaveFile and the Update
 * methods need LoadFile to have been called first.
 */
using System;
using System.Xml;

namespace gcrdatabase
{
    public class GCRDataFileModifier
    {
        /// <summary>
        /// Null until LoadFile; all edits go to this in-memory tree and reach disk only through
        /// SaveFile.
        /// </summary>
        private XmlDocument xmlDocument;
        /// <summary>
        /// Path given to LoadFile; SaveFile overwrites this same file.
        /// </summary>
        private string dataFilename;

        #region constructors
        public GCRDataFileModifier()
            
        {
        }
        #endregion
        // this must be called before trying to read a file
        // as it sets the filename to read
        public void LoadFile(string filename)
        {
            dataFilename = filename;
            // Each call replaces the document, so unsaved edits from an earlier load are dropped.
            xmlDocument = new System.Xml.XmlDocument();
            // ensure whitespace doesn't get changed
            xmlDocument.PreserveWhitespace = true;
            // never resolve external entities
            xmlDocument.XmlResolver = null;

            // load the file
            xmlDocument.Load(dataFilename);
        }

        public void SaveFile()
        {
            
            System.Xml.XmlTextWriter xmlWriter;
            // The file at dataFilename is recreated with ASCII encoding and indented formatting,
            // replacing its previous contents.
            xmlWriter = new System.Xml.XmlTextWriter(dataFilename, System.Text.Encoding.ASCII);

            try
            {
                xmlWriter.Formatting = System.Xml.Formatting.Indented;
                xmlDocument.Save(xmlWriter);
            }
            finally
            {
                // Closing in finally releases the file even if Save throws; the exception itself
                // still reaches the caller.
                xmlWriter.Close();
            }

           
         
        }

        /// <summary>
        /// Builds a detached element named tagName in the same document, holding deep clones of
        /// every attribute and child node of element; the caller must insert it. The source element
        /// is left in place, so both exist after insertion.
        /// </summary>
        private XmlElement copyElementToName(XmlElement element, string tagName)
        {
            int index;

            // first create a new element of the correct type with all the children of the original
            XmlElement copy = element.OwnerDocument.CreateElement(tagName);
            for (index = 0; index < element.Attributes.Count; index++)
            {
                // Cloning is needed because an attribute already attached to element cannot be
                // added to a second element.
                copy.SetAttributeNode((XmlAttribute)element.Attributes[index].CloneNode(true));
            }

            for (index = 0; index < element.ChildNodes.Count; index++)
            {
                copy.AppendChild(element.ChildNodes[index].CloneNode(true));
            }

            return copy;
        }

        /// <summary>
        /// Sets Name and Code on UserDataType, creating it from a copy of the first DataType
        /// element when absent; in that case both DataType and GCRLoggerData must exist.
        /// </summary>
        public void UpdateSensor( int sensorTypeCode, string sensorTypeName)
        {

            // get the existing element.
            XmlElement userdatatypeElement = (XmlElement)this.xmlDocument.GetElementsByTagName("UserDataType")[0];
            if (userdatatypeElement != null)
            {
                // update it
                userdatatypeElement.SetAttribute("Name", sensorTypeName);
                userdatatypeElement.SetAttribute("Code", System.Convert.ToString(sensorTypeCode));
            }
            else
            {
                // doesn't exist
                XmlNode datatype = xmlDocument.GetElementsByTagName("DataType")[0];
                XmlNode gcrloggerdata = xmlDocument.GetElementsByTagName("GCRLoggerData")[0];

                XmlElement newElement = copyElementToName((XmlElement)datatype, "UserDataType");
                newElement.SetAttribute("Name", sensorTypeName);
                newElement.SetAttribute("Code", System.Convert.ToString(sensorTypeCode));
               
                // and insert it at the start
                gcrloggerdata.InsertBefore(newElement, gcrloggerdata.FirstChild);
            }

        }

        /// <summary>
        /// Sets the five mAmV attributes on UserTransducer as plain integer text with no scaling.
        /// When the element is created, it starts as a copy of Transducer, so its other attributes
        /// come from there until later calls overwrite them.
        /// </summary>
        public void UpdatemAmVTransducer( int mAmVEngUnitsValueHighThousandths, int mAmVEngUnitsValueLowThousandths, int mAmVUnits , int mAmVRawHigh, int mAmVRawLow)
        {
          
            // get the existing element.
            XmlElement userTransducerElement = (XmlElement)this.xmlDocument.GetElementsByTagName("UserTransducer")[0];
            if (userTransducerElement != null)
            {
                // update it
                userTransducerElement.SetAttribute("mAmVEngUnitsLow1000", mAmVEngUnitsValueLowThousandths.ToString());
                userTransducerElement.SetAttribute("mAmVEngUnitsHigh1000", mAmVEngUnitsValueHighThousandths.ToString());
                userTransducerElement.SetAttribute("mAmVEngUnits", mAmVUnits.ToString());
                userTransducerElement.SetAttribute("mAmVRawLow", mAmVRawLow.ToString());
                userTransducerElement.SetAttribute("mAmVRawHigh", mAmVRawHigh.ToString());
            }
            else
            {
                // doesn't exist
                XmlNode transducerNode = xmlDocument.GetElementsByTagName("Transducer")[0];
                XmlNode gcrloggerdata = xmlDocument.GetElementsByTagName("GCRLoggerData")[0];

                // A Transducer element must exist here, since copyElementToName reads the owner
                // document of the node it is given.
                XmlElement newElement = copyElementToName((XmlElement)transducerNode, "UserTransducer");
                newElement.SetAttribute("mAmVEngUnitsLow1000", mAmVEngUnitsValueLowThousandths.ToString());
                newElement.SetAttribute("mAmVEngUnitsHigh1000", mAmVEngUnitsValueHighThousandths.ToString());
                newElement.SetAttribute("mAmVEngUnits", mAmVUnits.ToString());
                newElement.SetAttribute("mAmVRawLow", mAmVRawLow.ToString());
                newElement.SetAttribute("mAmVRawHigh", mAmVRawHigh.ToString());
                
                // and insert it
                gcrloggerdata.InsertBefore(newElement, gcrloggerdata.FirstChild);

            }
        }

        /// <summary>
        /// Formats meterReadTime with GCRDatabase.CreateFileDateTimeStringFromArray, then sets
        /// MeterReadPulses and MeterReadTime. Unlike the transducer methods, this one works without
        /// a base Meter element by creating an empty UserMeter, though GCRLoggerData must still
        /// exist.
        /// </summary>
        public void UpdateMeterRead ( long meterPulses, int[] meterReadTime )
        {
            // get the existing element.
            XmlElement userMeterElement = (XmlElement)this.xmlDocument.GetElementsByTagName("UserMeter")[0];

            string meterReadTimeString;
            // The time string is built before branching so the update and create paths write the
            // same text.
            GCRDatabase.CreateFileDateTimeStringFromArray(meterReadTime, out meterReadTimeString);

            if (userMeterElement != null)
            {
                // update it
                userMeterElement.SetAttribute("MeterReadPulses", meterPulses.ToString());
                userMeterElement.SetAttribute("MeterReadTime", meterReadTimeString);
            }
            else
            {
                // doesn't exist
                XmlNode meterNode = xmlDocument.GetElementsByTagName("Meter")[0];
                XmlNode gcrloggerdata = xmlDocument.GetElementsByTagName("GCRLoggerData")[0];

                XmlElement newElement;
                if (meterNode != null)
                {
                    newElement = copyElementToName((XmlElement)meterNode, "UserMeter");
                }
                else
                {
                    // have to make a new one
                    newElement = this.xmlDocument.CreateElement("UserMeter");
                }
               
                newElement.SetAttribute("MeterReadPulses", meterPulses.ToString());
                newElement.SetAttribute("MeterReadTime", meterReadTimeString);

                // and insert it
                gcrloggerdata.InsertBefore(newElement, gcrloggerdata.FirstChild);

            }
        }

        /// <summary>
        /// Sets only DigUnitsPulse1000; in the create path every other UserTransducer attribute
        /// comes from the copied Transducer element.
        /// </summary>
        public void UpdateDigitalTransducer(int digUnitsPulse1000 )
        {
          
            // get the existing element.
            XmlElement userTransducerElement = (XmlElement)this.xmlDocument.GetElementsByTagName("UserTransducer")[0];
            if (userTransducerElement != null)
            {
                // update it
                userTransducerElement.SetAttribute("DigUnitsPulse1000", digUnitsPulse1000.ToString());
            }
            else
            {
                // doesn't exist
                XmlNode transducerNode = xmlDocument.GetElementsByTagName("Transducer")[0];
                XmlNode gcrloggerdata = xmlDocument.GetElementsByTagName("GCRLoggerData")[0];

                XmlElement newElement = copyElementToName((XmlElement)transducerNode, "UserTransducer");
                newElement.SetAttribute("DigUnitsPulse1000", digUnitsPulse1000.ToString());
               
                // and insert it
                gcrloggerdata.InsertBefore(newElement, gcrloggerdata.FirstChild);

            }
        }

        /// <summary>
        /// Sets AnalogX and AnalogY on the shared UserTransducer element, creating it from
        /// Transducer if it is absent.
        /// </summary>
        public void UpdateAnalogTransducer(int analogX, int analogY)
        {

            // get the existing element.
            XmlElement userTransducerElement = (XmlElement)this.xmlDocument.GetElementsByTagName("UserTransducer")[0];
            if (userTransducerElement != null)
            {
                // update it
                userTransducerElement.SetAttribute("AnalogX", analogX.ToString());
                userTransducerElement.SetAttribute("AnalogY", analogY.ToString());
            }
            else
            {
                // doesn't exist
                XmlNode transducerNode = xmlDocument.GetElementsByTagName("Transducer")[0];
                XmlNode gcrloggerdata = xmlDocument.GetElementsByTagName("GCRLoggerData")[0];

                XmlElement newElement = copyElementToName((XmlElement)transducerNode, "UserTransducer");
                newElement.SetAttribute("AnalogX", analogX.ToString());
                newElement.SetAttribute("AnalogY", analogY.ToString());

                // and insert it
                gcrloggerdata.InsertBefore(newElement, gcrloggerdata.FirstChild);

            }
        }

        /// <summary>
        /// Sets Offset1000 the same way. Once UserTransducer exists, repeated calls find it and
        /// overwrite the attribute instead of adding another element.
        /// </summary>
        public void UpdateTransducerOffset(int offset1000)
        {

            // get the existing element.
            XmlElement userTransducerElement = (XmlElement)this.xmlDocument.GetElementsByTagName("UserTransducer")[0];
            if (userTransducerElement != null)
            {
                // update it
                userTransducerElement.SetAttribute("Offset1000", offset1000.ToString());
            }
            else
            {
                // doesn't exist
                XmlNode transducerNode = xmlDocument.GetElementsByTagName("Transducer")[0];
                XmlNode gcrloggerdata = xmlDocument.GetElementsByTagName("GCRLoggerData")[0];

                XmlElement newElement = copyElementToName((XmlElement)transducerNode, "UserTransducer");
                newElement.SetAttribute("Offset1000", offset1000.ToString());

                // and insert it
                gcrloggerdata.InsertBefore(newElement, gcrloggerdata.FirstChild);

            }
        }

    }
}
