namespace UnitStore
{
    using System;
    using Microsoft.Win32;
    using System.IO;
    using System.Xml;
    using System.Windows.Forms;

    /// <summary>
    /// This file defines the structure of units and their conversions
    /// </summary>
    /// <remarks>
    /// The units file contains a "Units" element, which holds a list of unit base groups ("UnitBaseType",
    /// attributes baseType and name) and a list of sensor types ("UnitType", attributes code and name).
    /// 
    /// Each "Unit" element (attributes baseType, name, shortname, factorX, factorY and offset) belongs to the
    /// sensor type of the "UnitType" element read before it, and to the base group given by its baseType
    /// number. A unit with baseType 0 belongs to every base group.
    /// For example:
    /// 
    /// <![CDATA[
    /// <Units>
    ///  <UnitBaseType baseType="1" name="Metric" />
    ///  <UnitType code="1" name="Length">
    ///   <Unit baseType="1" name="Meter" shortname="m" factorX="1" factorY="1" offset="0" />
    ///  </UnitType>
    /// </Units>
    /// ]]> 
    /// 
    /// </remarks>
    public class Units
    {
        /// <summary>
        /// This is the structure of the 'unit' in a list of units
        /// A unit has a final (base) unit, a sensor type, name and value
        /// The final(or 'unitBase' type) is the 'base' unit. 
        /// Meter and Foot are all of base type Length, while a Liter and a Gallon are both of type Volume
        /// Base untype Length might represent "meters", while base untype Volume might represent "liters"
        /// Conversion occurs between final units (or sub types) of base units.
        /// Using the above example, this would be between Feet and Meters or Gallons and Litres
        /// </summary>
        public struct unitStruct
        {
            /// <summary>
            /// 0 marks a universal unit, which GetCount and both GetUnit overloads list in every
            /// base group.
            /// </summary>
            public int baseUnitGroupCode;
            public int sensorTypeCode;
            public string unitName;
            public string unitShortName;
            public double unitFactorX;
            public double unitFactorY;
            public double unitOffset;
            /// <summary>
            /// The loader sets isSystemUnit to true for every unit. isDefaultUnit starts false and
            /// is changed only by SetDefaultUnit.
            /// </summary>
            public bool isSystemUnit;
            public bool isDefaultUnit;
        }

        /// <summary>
        /// The sensor type is what sensors measure
        /// Length is a type of measurement that a sensor may make
        /// </summary>
        public struct sensorTypeStruct
        {
            public int sensorTypeCode;
            public string sensorTypeName;
        }

        /// <summary>
        /// The unit base type into which a unit belongs (Examples - unit base types are Meter, Liter, Gallon...)
        /// </summary>
        /// <remarks>
        /// The "UnitBase" list is different than the sensors, which contain the list of different
        /// measurement types -  The "UnitBase" list contains the list of final units, to which a base
        /// unit may belong, or is equal to.
        /// For example -  a unit base type may be "Length" or "Volume"
        /// In this case, Meter and Foot are all of type Length, while Liter and Gallon belong to type Volume
        /// </remarks>
        public struct unitBaseTypeStruct
        {
            public int baseUnitGroupCode;
            public string baseUnitGroupName;
        }

        /// <summary>
        /// These are collections of different objects used by this class to store information
        /// </summary>

        // A list of possible sensors:
        public class SensorTypeCollection : System.Collections.CollectionBase
        {
            public sensorTypeStruct this[int index]
            {
                get
                {
                    return ((sensorTypeStruct)List[index]);
                }
                set
                {
                    List[index] = value;
                }
            }

            public int Add(sensorTypeStruct value)
            {
                return (List.Add(value));
            }

            public int IndexOf(sensorTypeStruct value)
            {
                return (List.IndexOf(value));
            }

            public void Insert(int index, sensorTypeStruct value)
            {
                List.Insert(index, value);
            }

            public void Remove(sensorTypeStruct value)
            {
                // Structs compare field by field, so only an entry equal in every field matches,
                // and the first such entry is removed.
                List.Remove(value);
            }

            public bool Contains(sensorTypeStruct value)
            {
                return (List.Contains(value));
            }

            protected override void OnInsert(int index, Object value)
            {
            }

            protected override void OnRemove(int index, Object value)
            {
            }

            protected override void OnSet(int index, Object oldValue, Object newValue)
            {
                // Only the setter checks the type; Add and Insert rely on their typed parameters.
                if (newValue.GetType() != typeof(sensorTypeStruct))
                {
                    throw new ArgumentException("newValue must be of type sensorTypeStruct.", "newValue");
                }
            }

            protected override void OnValidate(Object value)
            {
            }
        }

        // A list of base types to which units may belong
        public class UnitBaseTypeCollection : System.Collections.CollectionBase
        {
            public unitBaseTypeStruct this[int index]
            {
                get
                {
                    return ((unitBaseTypeStruct) List[index]);
                }
                set
                {
                    this.List[index] = value;
                }
            }

            public int Add(unitBaseTypeStruct value)
            {
                return (this.List.Add(value));
            }

            public int IndexOf(unitBaseTypeStruct value)
            {
                return (this.List.IndexOf(value));
            }

            public void Insert(int index, unitBaseTypeStruct value)
            {
                this.List.Insert(index, value);
            }

            public void Remove(unitBaseTypeStruct value)
            {
                this.List.Remove(value);
            }

            public bool Contains(unitBaseTypeStruct value)
            {
                return (this.List.Contains(value));
            }

            protected override void OnInsert(int index, Object value)
            {
            }

            protected override void OnRemove(int index, Object value)
            {
            }

            protected override void OnSet(int index, Object oldValue, Object newValue)
            {
                if (newValue.GetType() != typeof(unitBaseTypeStruct))
                {
                    throw new ArgumentException("newValue must be of type unitBaseTypeStruct.", "newValue");
                }
            }

            protected override void OnValidate(Object value)
            {
            }
        }

        // A list of the units which may be converted
        public class UnitCollection : System.Collections.CollectionBase
        {
            /// <summary>
            /// Entries are structs, so the getter returns a copy. Changing a field on that copy
            /// alters nothing in the list until the copy is written back.
            /// </summary>
            public unitStruct this[int index]
            {
                get
                {
                    return ((unitStruct)this.List[index]);
                }
                set
                {
                    this.List[index] = value;
                }
            }

            public int Add(unitStruct value)
            {
                return (List.Add(value));
            }

            public int IndexOf(unitStruct value)
            {
                return (List.IndexOf(value));
            }

            public void Insert(int index, unitStruct value)
            {
                List.Insert(index, value);
            }

            public void Remove(unitStruct value)
            {
                // Matching is field by field, so a copy whose isDefaultUnit flag differs from the
                // stored entry is not found.
                List.Remove(value);
            }

            public bool Contains(unitStruct value)
            {
                return List.Contains(value);
            }

            protected override void OnInsert(int index, Object value)
            {
            }

            protected override void OnRemove(int index, Object value)
            {
            }

            protected override void OnSet(int index, Object oldValue, Object newValue)
            {
                if (newValue.GetType() != typeof(unitStruct))
                {
                    throw new ArgumentException("newValue must be of type unitStruct.", "newValue");
                }
            }

            protected override void OnValidate(Object value)
            {
            }
        }

        /// <summary>
        /// Default units file name
        /// </summary>
        private static string fileName = "units.xml";
        /// <summary>
        /// The name of the default file that stores defaults unit types
        /// </summary>
        private const string DefaultUnitsXmlFile = "defaultUnits.xml";
        /// <summary>
        /// The name of the file to load that contains unit types
        /// </summary>
        private const string UnitsXmlFile = "units.xml";

        /// <summary>
        /// A list of unit base types (length, volume..etc) to work with
        /// </summary>
        private readonly UnitBaseTypeCollection unitBaseTypes = new UnitBaseTypeCollection();
        /// <summary>
        /// A list of sensor types (length, thickness..etc) to work with
        /// </summary>
        private readonly SensorTypeCollection sensorTypes = new SensorTypeCollection();
        /// <summary>
        /// A list of units (meter, foot, volume... etc) to work with
        /// </summary>
        private readonly UnitCollection units = new UnitCollection();

        private static Units singleton = null;

        private Units()
        {
            this.LoadUnits();
        }

        /// <summary>
        /// Allows one to specify the unit xml file to use
        /// </summary>
        /// <param name="unitsFileName"></param>
        public static void SetUnitsFileName(string unitsFileName)
        {
            // Only the constructor loads units, so the name must be set before the first
            // GetInstance call. Later calls leave what is already loaded unchanged.
            fileName = unitsFileName;
        }

        /// <summary>
        /// Stores the default unit xml list
        /// </summary>
        private bool LoadUnits()
        {
            return LoadUnits(fileName);
        }
        
        /// <summary>
        /// Load a list of the units
        /// </summary>
        /// <remarks>
        /// The physical units are defined
        /// </remarks>
        private bool LoadUnits(string unitsFileName)
        {
            bool unitsFound = false;

            // clear the collections
            this.unitBaseTypes.Clear();
            this.sensorTypes.Clear();
            this.units.Clear();

            unitBaseTypeStruct unitBaseType;
            // Code -1 means no UnitType has been seen yet. Unit elements before the first
            // UnitType, or under one with a negative code, are skipped by the check below.
            sensorTypeStruct sensorType = new sensorTypeStruct
                                              {
                                                  sensorTypeCode = -1 
                                              };
            unitStruct unit;

            if ((unitsFileName != null) && (unitsFileName.Length > 0))
            {
                XmlTextReader reader = new XmlTextReader(Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, unitsFileName));
                reader.XmlResolver = null;
                XmlReaderSettings settings = new XmlReaderSettings();
                XmlReader xmlReader = XmlReader.Create(reader, settings);
                try
                {
                    while (xmlReader.Read())
                    {
                        if (xmlReader.IsStartElement())
                        {
                            // get the name of the node so we know what we're doing
                            string elementName = xmlReader.Name;

                            switch (elementName)
                            {
                                // Nothing before the Units element is read, and every later Units
                                // element adds to the same lists.
                                case "Units":
                                    // allow us to load multiple sections
                                    unitsFound = true;
                                    break;

                                case "UnitBaseType":
                                    // Get measurement units
                                    if (unitsFound)
                                    {
                                        unitBaseType = new unitBaseTypeStruct();

                                        string baseUnit = xmlReader.GetAttribute("baseType");
                                        // A missing baseType converts to 0. A non-numeric one
                                        // throws, which ends parsing and keeps everything added so
                                        // far; the defaults are still applied afterwards.
                                        unitBaseType.baseUnitGroupCode = Convert.ToInt32(baseUnit);
                                        unitBaseType.baseUnitGroupName = xmlReader.GetAttribute("name");
                                        // add to list
                                        this.unitBaseTypes.Add(unitBaseType);
                                    }
                                    break;

                                case "UnitType":
                                    // Get sensor list
                                    if (unitsFound)
                                    {
                                        // load the sensorUnit type attributes
                                        sensorType = new sensorTypeStruct();

                                        string sensorStr = xmlReader.GetAttribute("code");
                                        sensorType.sensorTypeCode = Convert.ToInt32(sensorStr);
                                        sensorType.sensorTypeName = xmlReader.GetAttribute("name");

                                        // add to list
                                        this.sensorTypes.Add(sensorType);
                                    }
                                    break;

                                case "Unit":
                                    // Get types for each 'type'
                                    if (unitsFound && (sensorType.sensorTypeCode >= 0))
                                    {
                                        unit = new unitStruct();

                                        // load the sensorUnit type attributes
                                        string baseUnit = xmlReader.GetAttribute("baseType");
                                        // Without a baseType attribute the unit gets group 0 and
                                        // becomes universal.
                                        unit.baseUnitGroupCode = Convert.ToInt32(baseUnit);

                                        // The unit takes the code of the last UnitType start
                                        // element read. End tags are not tracked, so a Unit placed
                                        // after its closing tag still joins the preceding type.
                                        unit.sensorTypeCode = sensorType.sensorTypeCode;

                                        unit.unitName = xmlReader.GetAttribute("name");
                                        unit.unitShortName = xmlReader.GetAttribute("shortname");

                                        string unitStr = xmlReader.GetAttribute("factorX");
                                        // Parsed with the current culture's number format.
                                        unit.unitFactorX = Convert.ToDouble(unitStr);
                                        unitStr = xmlReader.GetAttribute("factorY");
                                        unit.unitFactorY = Convert.ToDouble(unitStr);
                                        unitStr = xmlReader.GetAttribute("offset");
                                        unit.unitOffset = Convert.ToDouble(unitStr);
                                        unit.isSystemUnit = true;

                                        // add to list even if size is zero
                                        this.units.Add(unit);
                                    }
                                    break;
                            }
                        }
                    }
                    xmlReader.Close();
                }
                catch
                { }
            }

            // Change the default units to the last settings
            LoadDefaultUnits(DefaultUnitsXmlFile);

            // The defaults were applied just above, even when the name was empty or parsing
            // stopped early. The result only says whether a Units element was found.
            return unitsFound;
        }
        
        public int GetBaseTypeCount()
        {
            return this.unitBaseTypes.Count;
        }

        public bool GetBaseType(int index, out unitBaseTypeStruct baseType)
        {
            bool foundBaseType = false;
            baseType.baseUnitGroupCode = 0;
            baseType.baseUnitGroupName = "";
            if ((index >= 0) && (index < this.unitBaseTypes.Count))
            {
                baseType = this.unitBaseTypes[index];
                foundBaseType = true;
            }
            return foundBaseType;
        }

        public bool GetBaseType(string baseTypeName, out unitBaseTypeStruct baseType)
        {
            bool foundUnitBaseType = false;
            baseType.baseUnitGroupCode = 0;
            baseType.baseUnitGroupName = "";
            for (int i = 0; i < this.unitBaseTypes.Count; i++)
            {
                // There is no break, so the last entry with this name wins; names compare
                // case-sensitively.
                if (this.unitBaseTypes[i].baseUnitGroupName == baseTypeName)
                {
                    baseType = this.unitBaseTypes[i];
                    foundUnitBaseType = true;
                }
            }

            return foundUnitBaseType;
        }

        public int GetSensorTypeCount()
        {
            return (this.sensorTypes.Count);
        }

        public bool GetSensorType(int index, out sensorTypeStruct sensorType)
        {
            bool foundSensorType = false;
            sensorType.sensorTypeCode = 0;
            sensorType.sensorTypeName = "";
            if ((index >= 0) && (index < this.sensorTypes.Count))
            {
                sensorType = this.sensorTypes[index];
                foundSensorType = true;
            }
            return foundSensorType;
        }

        public bool GetSensorFromName(string sensorName, out sensorTypeStruct sensorType)
        {
            bool foundSensorType = false;
            sensorType.sensorTypeCode = 0;
            // On failure the code is 0 and the name is the one passed in, unlike GetType, which
            // returns an empty name.
            sensorType.sensorTypeName = sensorName;
            for (int i = 0; i < this.sensorTypes.Count; i++)
            {
                if (sensorName == this.sensorTypes[i].sensorTypeName)
                {
                    sensorType = this.sensorTypes[i];
                    foundSensorType = true;
                }
            }
            return foundSensorType;
        }

        public bool GetType(string sensorTypeName, out sensorTypeStruct sensorType)
        {
            bool foundSensorType = false;
            sensorType.sensorTypeCode = 0;
            sensorType.sensorTypeName = "";
            for (int i = 0; i < this.sensorTypes.Count; i++)
            {
                if (this.sensorTypes[i].sensorTypeName == sensorTypeName)
                {
                    sensorType = this.sensorTypes[i];
                    foundSensorType = true;
                }
            }

            return foundSensorType;
        }
        
        public int GetCount(int baseType, int sensorType)
        {
            int count = 0;

            foreach (unitStruct unit in this.units)
            {
                // Counts the sensor's units in this group plus the universal ones. With Meter in
                // group 1, Foot in group 2 and one group-0 unit, GetCount(1, sensor) is 2.
                if (unit.baseUnitGroupCode == baseType || unit.baseUnitGroupCode == 0)
                {
                    if (unit.sensorTypeCode == sensorType)
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// index is a position among the filtered units. The return value is that unit's position
        /// in the full list, or -1.
        /// </summary>
        public int GetUnit(int index, int baseType, int sensorType, out unitStruct unit)
        {
            int unitIndex = -1;

            unit.baseUnitGroupCode = 0;
            unit.sensorTypeCode = 0;
            unit.unitName = "";
            unit.unitShortName = "";
            // On failure the factors are 0, unlike the by-name overload, which gives 1, 1 and 0.
            unit.unitFactorX = 0f;
            unit.unitFactorY = 0f;
            unit.unitOffset = 0f;
            unit.isSystemUnit = true;
            unit.isDefaultUnit = false;
            if (index >= 0)
            {
                // go through entire list and copy the index-th (with matching baseType) into unit
                int j = 0;
                for (int i = 0; i < this.units.Count; i++)
                {
                    // go through all units and find the sensor unit type
                    unitStruct testUnit = this.units[i];

                    // If the base unit is the same type -or- the base unit is the universal group, use it. 
                    if (testUnit.baseUnitGroupCode == baseType || testUnit.baseUnitGroupCode == 0)
                    {
                        // Then if the sensor type matches, count it.
                        if (testUnit.sensorTypeCode == sensorType)
                        {
                            // if the count matches, we found the one we want
                            if (j == index)
                            {
                                unit = testUnit;
                                unitIndex = i;
                            }
                            j++;
                        }
                    }
                }
            }
            return unitIndex;
        }

        public int GetUnit(string unitName, int baseType, int sensorType, out unitStruct unit)
        {
            int unitIndex = -1;

            unit.baseUnitGroupCode = 0;
            unit.sensorTypeCode = 0;
            unit.unitName = "";
            unit.unitShortName = "";
            unit.unitFactorX = 1;
            unit.unitFactorY = 1;
            unit.unitOffset = 0;
            unit.isSystemUnit = true;
            unit.isDefaultUnit = false;

            for (int i = 0; i < this.units.Count; i++)
            {
                // go through all units and find the sensor unit type
                unitStruct testUnit = this.units[i];

                // If the base unit is the same type -or- the base unit is the universal group, use it. 
                if (testUnit.baseUnitGroupCode == baseType || testUnit.baseUnitGroupCode == 0)
                {
                    // Then if the sensor type matches, count it.
                    if (testUnit.sensorTypeCode == sensorType && testUnit.unitName == unitName)
                    {
                        // The last matching unit wins; names compare case-sensitively.
                        unit = testUnit;
                        unitIndex = i;
                    }
                }
            }

            return unitIndex;
        }

        /// <summary>
        /// Find the unit whose 'isDefaultUnit' variable is set to true
        /// </summary>
        /// <param name="baseType"></param>
        /// <param name="sensorType"></param>
        /// <param name="defaultUnit">Updates the default unit name</param>
        /// <returns></returns>
        public bool GetDefaultUnit(int baseType, int sensorType, out unitStruct defaultUnit)
        {
            // Set to the first unit
            GetUnit(0, baseType, sensorType, out defaultUnit);

            // The result starts as the first unit, so every group and sensor with at least one
            // unit reports a default, even if none was chosen.
            int unitCount = GetCount(baseType, sensorType);
            for (int i = 0; i < unitCount && !defaultUnit.isDefaultUnit; i++)
            {
                // Iterate through list and find the default after initializing to the first one
                unitStruct unit;
                this.GetUnit(i, baseType, sensorType, out unit);

                // When the default unit is found, quit loop
                if (unit.isDefaultUnit)
                {
                    defaultUnit = unit;
                }
            }
            
            // mark the returned unit as the default
            defaultUnit.isDefaultUnit = true;

            // Always true. With no matching unit the result has an empty name and zero factors,
            // which SaveDefaultUnits uses to skip the pair. The flag is set only on the returned
            // copy, never in the list.
            return true;
        }

        /// <summary>
        /// Sets a default unit in our list instead of the unit listed in our system
        /// units list, default units list.
        /// </summary>
        /// <param name="baseType"></param>
        /// <param name="sensorType"></param>
        /// <param name="defaultUnitName"></param>
        public void SetDefaultUnit(int baseType, int sensorType, string defaultUnitName)
        {
            // Set defaults to units from units.xml
            unitStruct unit = new unitStruct();
            // An unknown name leaves the current default untouched.
            int unitListIndex = this.GetUnit(defaultUnitName, baseType, sensorType, out unit);

            // If we managed to get a unit
            if (unitListIndex >= 0)
            {
                this.SetDefaultUnit(baseType, sensorType, ref unit);
            }
        }

        /// <summary>
        /// Sets the default unit in its internal list
        /// </summary>
        /// <param name="baseType"></param>
        /// <param name="sensorType"></param>
        /// <param name="defaultUnit"></param>
        public void SetDefaultUnit(int baseType, int sensorType, ref unitStruct defaultUnit)
        {
            // Remove and re-add all units
            int unitCount = GetCount(baseType, sensorType);
            
            // Iterate through the default units until we find one
            for (int i = 0; i < unitCount && !defaultUnit.isDefaultUnit; i++)
            {
                // Iterate through list and find the default after initializing to the first one
                unitStruct testUnit;
                // defaultUnit is never changed inside the loop. When it arrives with isDefaultUnit
                // false, every filtered unit is visited; when it arrives true, nothing is changed.
                int unitListIndex = this.GetUnit(i, baseType, sensorType, out testUnit);

                // Ignore failures
                if (unitListIndex >= 0)
                {
                    // When the default unit does not match, but this one is the default, negate default
                    if (testUnit.isDefaultUnit && testUnit.unitName != defaultUnit.unitName)
                    {
                        // Removing and inserting at the same index keeps the list order, so the
                        // filtered positions used by later GetUnit calls in this loop stay valid.
                        // Universal units are shared, so a flag changed here for one group is also
                        // seen from every other group.
                        this.units.RemoveAt(unitListIndex);
                        testUnit.isDefaultUnit = false;
                        this.units.Insert(unitListIndex, testUnit);
                    }

                    // When the default unit the same name and isn't set to be the default unit, change it.
                    else if (!testUnit.isDefaultUnit && testUnit.unitName == defaultUnit.unitName)
                    {
                        // Matching is by name, so every filtered unit with this name is marked.
                        this.units.RemoveAt(unitListIndex);
                        testUnit.isDefaultUnit = true;
                        this.units.Insert(unitListIndex, testUnit);
                    }
                }
            }
        }

        /// <summary>
        /// Save the default units in the units to an xml file to save.
        /// </summary>
        /// <returns></returns>
        public bool SaveDefaultUnits()
        {
            // The file is rewritten in full; any failure returns false.
            string unitsDefaultsFileName = DefaultUnitsXmlFile;

            bool isSaved;

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = "    "; // "\t";
            try
            {
                using (XmlWriter writer = XmlWriter.Create(Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, unitsDefaultsFileName), settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("DefaultUnits");

                    // iterate through each type of sensor
                    int sensorCount = this.GetSensorTypeCount();
                    sensorTypeStruct sensorType;
                    unitStruct writeDefaultUnit;
                    int baseTypeCount = this.GetBaseTypeCount();

                    for (int i = 0; i < sensorCount; i++)
                    {
                        this.GetSensorType(i, out sensorType);

                        // Try by testing index, and sensor type = sensors.xml, baseGroup = unitBases.xml
                        for (int j = 0; j <= baseTypeCount; j++)
                        {
                            // j is used as a group code, not a list index, so codes are tried from
                            // 0 to the group count. With groups coded 1 and 2, j runs 0, 1, 2, and
                            // a group whose code is above the count is never written.
                            int baseTypeIndex = j;
                            if (this.GetDefaultUnit(baseTypeIndex, sensorType.sensorTypeCode, out writeDefaultUnit))
                            {
                                // Base group is the name read from the first section
                                if (writeDefaultUnit.baseUnitGroupCode == baseTypeIndex)
                                {
                                    // Just write valid units by testing if name exists
                                    if (writeDefaultUnit.unitName.Length > 0)
                                    {
                                        writer.WriteStartElement("DefaultUnit");
                                        writer.WriteAttributeString("BaseCode", Convert.ToString(baseTypeIndex));
                                        writer.WriteAttributeString("TypeCode", Convert.ToString(sensorType.sensorTypeCode));
                                        writer.WriteAttributeString("TypeName", sensorType.sensorTypeName);
                                        writer.WriteAttributeString("UnitName", writeDefaultUnit.unitName);
                                        writer.WriteEndElement();
                                    }
                                }
                            }
                        }
                    }

                    writer.WriteEndElement();
                    writer.WriteEndDocument();

                    writer.Flush();
                    writer.Close();
                    isSaved = true;
                }
            }
            catch (Exception)
            {
                isSaved = false;
            }

            return isSaved;
        }

        /// <summary>
        /// Load default units from a default xml
        /// </summary>
        private bool LoadDefaultUnits(string unitsDefaultsFileName)
        {
            bool unitsFound = false;
            if ((unitsDefaultsFileName != null) && (unitsDefaultsFileName.Length > 0))
            {
                XmlTextReader reader = new XmlTextReader(Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, unitsDefaultsFileName));
                reader.XmlResolver = null;
                XmlReaderSettings settings = new XmlReaderSettings();
                XmlReader xmlReader = XmlReader.Create(reader, settings);
                int baseTypeCode, typeCode;
                string unitName;
                try
                {
                    while (xmlReader.Read())
                    {
                        if (xmlReader.IsStartElement())
                        {
                            // process based on name
                            switch (xmlReader.Name)
                            {
                                case "DefaultUnits":
                                    // allow us to load multiple sections
                                    unitsFound = true;
                                    break;
                                case "DefaultUnit":
                                    // Entries count only after the DefaultUnits root. TypeName is
                                    // ignored, so the two codes and the unit name alone select the
                                    // unit.
                                    if (unitsFound)
                                    {
                                        baseTypeCode = Convert.ToInt32(xmlReader.GetAttribute("BaseCode"));
                                        typeCode = Convert.ToInt32(xmlReader.GetAttribute("TypeCode"));
                                        xmlReader.GetAttribute("TypeName");  // unused
                                        // A name that does not exist for these codes is ignored by
                                        // SetDefaultUnit, so such entries change nothing.
                                        unitName = xmlReader.GetAttribute("UnitName");

                                        // Try setting it
                                        SetDefaultUnit(baseTypeCode, typeCode, unitName);
                                    }
                                    break;
                            }
                        }
                    }
                    xmlReader.Close();
                }
                catch
                { }
            }
            return unitsFound;
        }
        
        /// <summary>
        /// Static-init - keep the singleton.
        /// </summary>
        private class Nested
        {
            /// <summary>
            /// Runs once, on first use of Nested, which is the first GetInstance call. That call
            /// builds the units and applies the defaults file.
            /// </summary>
            static Nested()
            {
                instance = GetSingleton();
            }

            internal static Units Instance
            {
                get
                {
                    if (instance == null)
                    {
                        instance = GetSingleton();
                    }
                    return instance;
                }
            }

            private static Units GetSingleton()
            {
                if (singleton == null)
                {
                    singleton = new Units();
                }

                return singleton;
            }

            private static Units instance;
        }

        /// <summary>
        /// Static method to the singleton.
        /// </summary>
        public static Units GetInstance()
        {
            return Nested.Instance;
        }

    }
}
