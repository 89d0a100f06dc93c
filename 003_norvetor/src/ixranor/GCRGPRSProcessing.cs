/*
 * Turns logger uploads into arrays of gcrdatabase.gcrDataFileInfo, one entry per logged file, from
 * either an XML text form or a block-structured binary form. The XML reader walks the elements in
 * order and fills a single entry, decoding hex-encoded header fields, then appends one sample for
 * each X element's v attribute. The binary reader first checks a trailing CRC, then walks
 * length-prefixed blocks twice. Pass 0 gathers metadata, file parameters, data time spans,
 * transient sizes and an alarm count. Pass 1 uses those to size arrays and to place samples,
 * channel details, transient streams and alarms. Both paths start from InitialseDataFileInfo
 * defaults and end in FinaliseDataFileInfo, which maps raw logging modes, picks calibration pairs
 * and fills the user-editable copies.
 */
namespace ixranor {

    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.IO;
    using System.Globalization;
    using System.Xml;
    using System.Windows.Forms;
    using Settings;



    public class GCRGPRSProcessing {

        // local class structures

        private struct transientCompressedDataStruct {
            public int length;
            public byte[] data;
            /// <summary>
            /// Write cursor into data. It also tells the first block (cursor still 0) apart from
            /// later ones when flags are captured.
            /// </summary>
            public int dataIndex;
            public ushort flags;
        }

        /// <summary>
        /// Per-file span of data-block start times found in pass 0: the lowest and highest
        /// startTimeUTC seen, and the value count of the block holding the highest one. All three
        /// fields zero marks a file for which no data block has been seen yet. Pass 1 sizes a
        /// file's sample array from these three numbers and places each block by its distance from
        /// the lowest time.
        /// </summary>
        public struct GCRGPRSBinaryFileDataTimeSpanStruct {
            public uint startTimeUTCLowest;
            public uint startTimeUTCHighest;
            public uint startTimeUTCHighestLength;
        }

        /// <summary>
        /// Four-byte prefix of every binary block, marshalled with Pack = 1 so no padding is
        /// inserted. blockLength counts only the bytes after these four, so the next block begins
        /// at offset + 4 + blockLength. Each block-specific struct in this class repeats these two
        /// fields at offsets 0 and 2, so it can be marshalled from the same start position as the
        /// plain header.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 1, Size = 4)]
        public struct GCRGPRSBinaryBlockHeaderStruct {
            [FieldOffset(0)]
            public ushort blockType;    // type of binary data block
            [FieldOffset(2)]
            public ushort blockLength;  // number of valid bytes followed by this 
                                        // block header
        }


        /// <summary>
        /// One alarm decoded from a file alarm record block. Short records fill only fileNumber,
        /// type, priorityCode, alarmTimeUTC and alarmData. Long records also fill the channel
        /// number and type, both levels, hysteresis and alarmConditionNo. Fields a record does not
        /// carry keep the zero or NotFitted defaults set at the start of pass 1, and locationName
        /// is copied from the first file entry.
        /// </summary>
        public struct alarmDataStruct {
            public string locationName;

            public byte fileNumber;
            public byte channelNumber;
            public byte type;
            public byte priorityCode;
            public int alarmTimeUTC;
            public float alarmData;

            public float lowLevel;     // level alarm only
            public float highLevel;    // level alarm only
            /// <summary>
            /// Set only from long alarm records; short records leave it at NotFitted.
            /// </summary>
            public valbeLia.HardwareChannelType channelType;
            public float hysteresis;

            /// <summary>
            /// Condition number from byte 4 of a long alarm record; short records leave it 0.
            /// </summary>
            public byte alarmConditionNo;
        }

        /// <summary>
        ///  Generic local functions
        /// </summary>
        /// 
        private static ulong GetValueFromStringIntelHexString(string hexString, int valueStartIndex, int dataSize) {
            // Copies dataSize * 2 hex characters starting at valueStartIndex and parses them as
            // one number, the first character being the most significant. For "00051234ABCD" with
            // start 8 and size 2 it reads "ABCD" and returns 43981. The string must hold at least
            // valueStartIndex + 2 * dataSize characters, or the indexing throws.
            string hexValue = "";

            for (int i = 0; i < dataSize * 2; i++) {
                hexValue += hexString[i + valueStartIndex].ToString();
            }
            // NumberStyles.HexNumber accepts only hex digits with optional surrounding white
            // space, so a "0x" prefix or any other character makes the parse throw.
            return ulong.Parse(hexValue, NumberStyles.HexNumber);
        }


        /// <summary>
        /// Swaps the two bytes of a 16-bit value by masking each half and shifting it across. For
        /// 0x1234, the low byte 0x34 moves to 0x3400 and the high byte 0x12 moves to 0x0012, so the
        /// result is 0x3412. Applying the swap twice returns the input.
        /// </summary>
        public static ushort EndianSwapInt16(ushort value) {
            ushort lowerByte = value;
            ushort higherByte = value;

            lowerByte = (ushort)(lowerByte & 0xFF);
            higherByte &= 0xFF00;

            ushort tempState = (ushort)(lowerByte << 8);
            higherByte = (ushort)(higherByte >> 8);

            value = tempState;
            value |= higherByte;

            return value;
        }



        #region GPRS text File Functions      

        /// <summary>
        /// Parses one XML upload into a single-entry data array. Returns true only if a
        /// GCRGPRSFile1 element was met. data stays null when the file does not exist. Otherwise it
        /// is always a one-element array that InitialseDataFileInfo defaults and
        /// FinaliseDataFileInfo completes, even if parsing stops early. Element names ending in X
        /// carry hex text; the rest carry plain text or decimal integers.
        /// </summary>
        public static bool ReadGCRGPRSXMLDataFile(string filename, out gcrdatabase.gcrDataFileInfo[] data, bool loadData, string swNameVersionString) {
            bool isForSMSLogger = false;

            data = null;

            // Captured once, so every download-time field written by this call shows the same
            // instant.
            DateTime runTime = DateTime.Now;

            FileInfo info = new FileInfo(filename);
            if (info.Exists) {
                #region SYBEVAN File or ?
                isForSMSLogger = false;
                // file exists so it could be one
                long datalength = 0;

                // read the file
                XmlTextReader Xreader = new XmlTextReader(filename);
                // DTD content is ignored and no XmlResolver is set, so the reader does not fetch
                // outside resources named in the file while walking it.
                Xreader.DtdProcessing = DtdProcessing.Ignore;
                Xreader.XmlResolver = null;
                XmlReaderSettings settings = new XmlReaderSettings();
                // The text reader is wrapped in an XmlReader with default settings. All element
                // handling below goes through this wrapper, and closing it ends the walk.
                XmlReader reader = XmlReader.Create(Xreader, settings);

                string section;
                string tag;
                string value;
                // Count of samples stored so far. It is also the write index into data and flags,
                // and becomes dataLength after the loop.
                int arrayIndex = 0;
                bool abort = false;
                // Always 0 here, so every element writes into the one entry. The per-channel
                // scratch arrays below are sized 1 for the same reason.
                int hardwareChannelIndex = 0;

                // Raw modes and calibration pairs are kept apart from the entry, because
                // FinaliseDataFileInfo converts them only after every element has been read. They
                // must be at least as long as data, since the finaliser indexes them by entry.
                int[] loggingMode = new int[1];
                int[] sampleMode = new int[1];
                int[] sampleCalX = new int[1];
                int[] sampleCalY = new int[1];
                int[] loggerCalX = new int[1];
                int[] loggerCalY = new int[1];

                // A single entry is created and defaulted before any element is read. An empty or
                // unreadable file therefore still yields one entry with default values.
                data = new gcrdatabase.gcrDataFileInfo[1];
                InitialseDataFileInfo(ref data, ref loggingMode, ref sampleMode);

                try {
                    // The first Read positions the reader on the first node. The loop then handles
                    // whatever element it sits on before deciding whether to read again.
                    bool read = reader.Read();  // read the first node that is blank

                    // ReadElementContent calls already move the reader past the element they read.
                    // Cases that use them set didMove false, so the loop does not issue another
                    // Read that would step over the node now under the reader.
                    bool didMove;
                    // Set once an Stype element has been seen. While false, a Chtype element also
                    // sets a default sensor code. Once true, the code taken from Stype is not
                    // replaced by Chtype defaults.
                    bool wasMA420FlowerLoggerHeaderDataSection = false;

                    // Runs while nodes remain and either no X element has been met or loading is
                    // wanted. The X case also sets loadData true, so once samples start the loop
                    // continues until the reader is exhausted or an exception ends it.
                    while (read && (!abort || loadData)) {
                        didMove = true;
                        if (reader.IsStartElement()) {
                            section = reader.Name;
                            switch (section) {
                                // The root element name alone decides the return value; its
                                // content is not read.
                                case "GCRGPRSFile1":
                                    isForSMSLogger = true;
                                    break;

                                // The Name attribute is read without consuming the element, so the
                                // normal Read follows. Leading and trailing white space is
                                // removed. The download time is stamped in second, minute, hour,
                                // day, month, year order, the same order used for every
                                // six-element time array here.
                                case "Location":
                                    tag = reader.GetAttribute("Name");
                                    if (tag != null) {
                                        data[hardwareChannelIndex].locationName = tag.TrimStart(null);
                                        data[hardwareChannelIndex].locationName = data[hardwareChannelIndex].locationName.TrimEnd(null);
                                        data[hardwareChannelIndex].swNameVersion = swNameVersionString;
                                        data[hardwareChannelIndex].downloadTime = new int[6];
                                        data[hardwareChannelIndex].downloadTime[0] = runTime.Second;
                                        data[hardwareChannelIndex].downloadTime[1] = runTime.Minute;
                                        data[hardwareChannelIndex].downloadTime[2] = runTime.Hour;
                                        data[hardwareChannelIndex].downloadTime[3] = runTime.Day;
                                        data[hardwareChannelIndex].downloadTime[4] = runTime.Month;
                                        data[hardwareChannelIndex].downloadTime[5] = runTime.Year;
                                    }
                                    break;

                                // Hex text is parsed and stored as decimal text, so "1A2B" becomes
                                // "6699". A malformed value throws into the outer catch, which
                                // stops the walk with the fields read so far.
                                case "SernoX":
                                    value = reader.ReadElementContentAsString();
                                    if (value != null) {
                                        long loggerSerialNumber = long.Parse(value, NumberStyles.HexNumber);
                                        data[hardwareChannelIndex].loggerSerial = loggerSerialNumber.ToString();
                                    }
                                    didMove = false;
                                    break;

                                case "Version":
                                    data[hardwareChannelIndex].fwVersion = reader.ReadElementContentAsString();
                                    break;

                                // One hex byte holding tenths of a volt: "7C" parses to 124, that
                                // is 12.4 V. A value above FF overflows the byte parse and ends
                                // the walk through the catch.
                                case "Volt1X":
                                    value = reader.ReadElementContentAsString();
                                    data[hardwareChannelIndex].batteryVoltage1Tenths = byte.Parse(value, NumberStyles.HexNumber);
                                    didMove = false;
                                    break;

                                case "Volt2X":
                                    value = reader.ReadElementContentAsString();
                                    data[hardwareChannelIndex].batteryVoltage2Tenths = byte.Parse(value, NumberStyles.HexNumber);
                                    didMove = false;
                                    break;

                                // Signal quality as one hex byte, with the same overflow behaviour
                                // as the voltage fields.
                                case "CSQX":
                                    value = reader.ReadElementContentAsString();
                                    data[hardwareChannelIndex].csq = byte.Parse(value, NumberStyles.HexNumber);
                                    didMove = false;
                                    break;

                                case "ModOnX":
                                    value = reader.ReadElementContentAsString();
                                    data[hardwareChannelIndex].modemOnTimeSeconds = uint.Parse(value, NumberStyles.HexNumber);
                                    break;

                                case "Telephone":
                                    data[hardwareChannelIndex].telNumber = reader.ReadElementContentAsString();
                                    break;

                                // The converter is handed the six-element array already created by
                                // InitialseDataFileInfo and fills it; the result is not assigned,
                                // so that array must exist before this element is reached.
                                case "StartTime":
                                    gcrdatabase.GCRDatabase.GetDateTimeArrayFromFileString(reader.ReadElementContentAsString(), data[hardwareChannelIndex].recordStartTime);
                                    didMove = false;
                                    break;

                                // Same conversion as StartTime, into the data start time array
                                // instead of the record start time array.
                                case "DStartTime":
                                    gcrdatabase.GCRDatabase.GetDateTimeArrayFromFileString(reader.ReadElementContentAsString(), data[hardwareChannelIndex].dataStartTime);
                                    didMove = false;
                                    break;

                                // Sample rate in hex, stored as a whole number.
                                // FinaliseDataFileInfo does not touch it.
                                case "SrateX":
                                    value = reader.ReadElementContentAsString();
                                    data[hardwareChannelIndex].sampleRate = long.Parse(value, NumberStyles.HexNumber);
                                    didMove = false;
                                    break;

                                // Logging rate in hex, parsed as unsigned and stored in the
                                // entry's loggingRate, which InitialseDataFileInfo sets to 1.0 by
                                // default.
                                case "LrateX":
                                    value = reader.ReadElementContentAsString();
                                    data[hardwareChannelIndex].loggingRate = ulong.Parse(value, NumberStyles.HexNumber);
                                    didMove = false;
                                    break;

                                // Converts the one-based channel number in the file to the
                                // zero-based index used elsewhere, so 1 becomes 0.
                                case "Chno":
                                    data[hardwareChannelIndex].hardwareChannel = reader.ReadElementContentAsInt();
                                    data[hardwareChannelIndex].hardwareChannel--;
                                    didMove = false;
                                    break;

                                // File numbers are also one-based in the file and stored
                                // zero-based, so 3 becomes 2.
                                case "Fileno":
                                    data[hardwareChannelIndex].fileNumber = reader.ReadElementContentAsInt();
                                    data[hardwareChannelIndex].fileNumber--;
                                    didMove = false;
                                    break;

                                // Kept as the raw device code. FinaliseDataFileInfo maps it to the
                                // stored loggingMode through a table chosen by channel type, so
                                // the channel type must be known by then.
                                case "LmodeX":
                                    value = reader.ReadElementContentAsString();
                                    loggingMode[hardwareChannelIndex] = int.Parse(value, NumberStyles.HexNumber);
                                    didMove = false;
                                    break;

                                // Raw sample mode. Only its being zero or non-zero matters, and
                                // only for Digital channels in FinaliseDataFileInfo.
                                case "SmodeX":
                                    value = reader.ReadElementContentAsString();
                                    sampleMode[hardwareChannelIndex] = int.Parse(value, NumberStyles.HexNumber);
                                    didMove = false;
                                    break;

                                // The integer is cast straight to the channel type. Unless an
                                // Stype element came earlier, the channel type also sets a default
                                // sensor code: 1 for Pressure and mA420, 0 for Digital and any
                                // other type. In every case the user sensor code is then synced to
                                // whatever unitSensorCode now holds.
                                case "Chtype":
                                    data[hardwareChannelIndex].hardwareChannelType = (valbeLia.HardwareChannelType)reader.ReadElementContentAsInt();
                                    // overridden if following Stype section is found
                                    if(!wasMA420FlowerLoggerHeaderDataSection) {
                                        switch (data[hardwareChannelIndex].hardwareChannelType) {
                                            case valbeLia.HardwareChannelType.Pressure:
                                                data[hardwareChannelIndex].unitSensorCode = 1;
                                                break;

                                            case valbeLia.HardwareChannelType.mA420:
                                                data[hardwareChannelIndex].unitSensorCode = 1;
                                                break;

                                            case valbeLia.HardwareChannelType.Digital:
                                            default:
                                                data[hardwareChannelIndex].unitSensorCode = 0;   // the unit index into unitsStore of sensor type
                                                break;
                                        }
                                    }
                                    data[hardwareChannelIndex].userUnitSensorCode = data[hardwareChannelIndex].unitSensorCode;
                                    didMove = false;
                                    break;

                                // The hex value packs X in bits 16 to 31 and Y in bits 0 to 15, so
                                // "00640001" gives X = 100 and Y = 1. This is the logger
                                // calibration pair, used unless the final logging mode is one of
                                // the minimum or maximum modes.
                                case "CalxyX": // 2 bytes
                                    value = reader.ReadElementContentAsString();  // 4 digit byte data x fullscale countrs and y
                                    ulong calxy = (ulong)ulong.Parse(value, NumberStyles.HexNumber);
                                    ulong calx = (ulong)calxy & 0xffff0000;
                                    calx >>= 16;
                                    ulong caly = (ulong)calxy & 0x0000ffff;
                                    loggerCalX[hardwareChannelIndex] = (int)calx;
                                    loggerCalY[hardwareChannelIndex] = (int)caly;
                                    didMove = false;
                                    break;

                                // Same packing as CalxyX, stored as the sample calibration pair.
                                // FinaliseDataFileInfo selects this pair for the minimum and
                                // maximum logging modes.
                                case "SCalxyX":
                                    value = reader.ReadElementContentAsString();  // 4 digit byte data x fullscale countrs and y
                                    ulong scalxy = (ulong)ulong.Parse(value, NumberStyles.HexNumber);
                                    ulong scalx = (ulong)scalxy & 0xffff0000;
                                    scalx >>= 16;
                                    ulong scaly = (ulong)scalxy & 0x0000ffff;
                                    sampleCalX[hardwareChannelIndex] = (int)scalx;
                                    sampleCalY[hardwareChannelIndex] = (int)scaly;
                                    didMove = false;
                                    break;

                                // Units per pulse in thousandths, read as hex, so "9C4" stores
                                // 2500. analogX is set here, but it is recomputed after the loop
                                // from the same value, with a divisor that depends on the channel
                                // type.
                                case "UnitsppX": // 2 bytes
                                    value = reader.ReadElementContentAsString();
                                    ulong unitspp = ulong.Parse(value, NumberStyles.HexNumber);
                                    data[hardwareChannelIndex].transducer.digitalUnitsPulseThousandths = (int)unitspp;
                                    data[hardwareChannelIndex].transducer.analogX = (int)unitspp / 1000;
                                    data[hardwareChannelIndex].transducer.analogY = 1;
                                    didMove = false;
                                    break;

                                // A decimal sensor code. It replaces any default that a Chtype
                                // element set, and it stops later Chtype elements from setting a
                                // default.
                                case "Stype":  // 1 byte
                                    data[hardwareChannelIndex].unitSensorCode = reader.ReadElementContentAsInt();
                                    didMove = false;
                                    wasMA420FlowerLoggerHeaderDataSection = true;
                                    break;

                                // Each field is four hex characters (two bytes), read with the
                                // first character most significant. Point count is at 0, FSD at 4
                                // and shift at 8. The five X values are at 16 to 32 and the five Y
                                // values at 36 to 52, all in steps of 4; characters 12 to 15 are
                                // not read. The string must hold at least 56 characters.
                                case "ANcalX": // (2 * (2 + 11)) byte
                                    value = reader.ReadElementContentAsString();

                                    data[hardwareChannelIndex].analogueCalibrationPointCount = (ushort)GetValueFromStringIntelHexString(value, 0, 2);
                                    data[hardwareChannelIndex].analogueCalibrationFSD = (ushort)GetValueFromStringIntelHexString(value, 4, 2);
                                    data[hardwareChannelIndex].analogueCalibrationShiftValue = (ushort)GetValueFromStringIntelHexString(value, 8, 2);
                                    data[hardwareChannelIndex].analogueCalibrationX[0] = (ushort)GetValueFromStringIntelHexString(value, 16, 2);
                                    data[hardwareChannelIndex].analogueCalibrationX[1] = (ushort)GetValueFromStringIntelHexString(value, 20, 2);
                                    data[hardwareChannelIndex].analogueCalibrationX[2] = (ushort)GetValueFromStringIntelHexString(value, 24, 2);
                                    data[hardwareChannelIndex].analogueCalibrationX[3] = (ushort)GetValueFromStringIntelHexString(value, 28, 2);
                                    data[hardwareChannelIndex].analogueCalibrationX[4] = (ushort)GetValueFromStringIntelHexString(value, 32, 2);
                                    data[hardwareChannelIndex].analogueCalibrationY[0] = (ushort)GetValueFromStringIntelHexString(value, 36, 2);
                                    data[hardwareChannelIndex].analogueCalibrationY[1] = (ushort)GetValueFromStringIntelHexString(value, 40, 2);
                                    data[hardwareChannelIndex].analogueCalibrationY[2] = (ushort)GetValueFromStringIntelHexString(value, 44, 2);
                                    data[hardwareChannelIndex].analogueCalibrationY[3] = (ushort)GetValueFromStringIntelHexString(value, 48, 2);
                                    data[hardwareChannelIndex].analogueCalibrationY[4] = (ushort)GetValueFromStringIntelHexString(value, 52, 2);

                                    didMove = false;
                                    break;

                                // Expects sixteen hex characters. The first eight are the high
                                // engineering value and the last eight the low one, both in
                                // thousandths. "000003E8000000FA" gives high 1000 and low 250.
                                // Fewer than eight characters make Remove throw and end the walk.
                                case "mAfsdX":
                                    value = reader.ReadElementContentAsString();
                                    string valueForHigh = value.Remove(8);
                                    ulong valueLow = ulong.Parse(value.Remove(0, 8), NumberStyles.HexNumber);
                                    ulong valueHigh = ulong.Parse(valueForHigh, NumberStyles.HexNumber);
                                    data[hardwareChannelIndex].transducer.mAmVEngUnitsValueHighThousandths = (int)valueHigh;
                                    data[hardwareChannelIndex].transducer.mAmVEngUnitsValueLowThousandths = (int)valueLow;
                                    didMove = false;
                                    break;

                                // Also sixteen hex characters, but in the opposite order: the
                                // first eight are the raw low value and the last eight the raw
                                // high value.
                                case "mArawX":
                                    value = reader.ReadElementContentAsString();
                                    string lowvalue = value.Remove(8);
                                    valueForHigh = value.Remove(0, 8);
                                    ulong valueRawLow = ulong.Parse(lowvalue, NumberStyles.HexNumber);
                                    ulong valueRawHigh = ulong.Parse(valueForHigh, NumberStyles.HexNumber);
                                    data[hardwareChannelIndex].transducer.mAmVRawValueHigh = (int)valueRawHigh;
                                    data[hardwareChannelIndex].transducer.mAmVRawValueLow = (int)valueRawLow;
                                    didMove = false;
                                    break;

                                // Decimal engineering unit code, stored unchanged in the
                                // transducer.
                                case "mAunit":
                                    data[hardwareChannelIndex].transducer.mAmVEngUnits = reader.ReadElementContentAsInt();
                                    didMove = false;
                                    break;

                                // Sets the expected sample count, which sizes the arrays when the
                                // first X element arrives. After the loop it is replaced by the
                                // count actually stored.
                                case "DlengthX":  // 2 bytes
                                    value = reader.ReadElementContentAsString();
                                    ulong numberOfRecords = ulong.Parse(value, NumberStyles.HexNumber);
                                    didMove = false;
                                    datalength = (long)numberOfRecords;
                                    data[hardwareChannelIndex].dataLength = datalength;
                                    break;

                                // Each X element is one sample. The first one allocates data and
                                // flags with datalength entries, so a DlengthX element must come
                                // before any X element for samples to be kept. Samples beyond that
                                // length are ignored. An X element without a v attribute is
                                // skipped and does not take a slot.
                                case "X":
                                    abort = true;
                                    loadData = true;

                                    // this closes the file info and starts the file data

                                    if (loadData) {
                                        if (arrayIndex == 0) {
                                            // Allocation happens only once, for the first sample.
                                            // Every slot starts flagged 1 until a value is written
                                            // into it.
                                            InitialiseDataStoreData(ref data, hardwareChannelIndex, datalength);
                                        }
                                        if (arrayIndex < datalength) {
                                            // load occurs here
                                            value = reader.GetAttribute("v");
                                            if (value != null) {
                                                // convert to data
                                                switch (value.Length) {
                                                    case 1:
                                                    case 2:
                                                    case 3:
                                                    case 4:
                                                        // Flag 0 marks a slot that holds a parsed value.
                                                        data[hardwareChannelIndex].flags[arrayIndex] = 0;
                                                        data[hardwareChannelIndex].data[arrayIndex] = (short)Int16.Parse(value, NumberStyles.HexNumber);
                                                        break;

                                                    case 8:
                                                        data[hardwareChannelIndex].flags[arrayIndex] = 0;
                                                        data[hardwareChannelIndex].data[arrayIndex] = (long)Int32.Parse(value, NumberStyles.HexNumber);
                                                        break;

                                                    case 16:
                                                        data[hardwareChannelIndex].flags[arrayIndex] = 0;
                                                        data[hardwareChannelIndex].data[arrayIndex] = Int64.Parse(value, NumberStyles.HexNumber);
                                                        break;
                                                }
                                                arrayIndex++;
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                        // Only cases that did not already move the reader need this Read to reach
                        // the next node.
                        if (didMove) {
                            read = reader.Read();
                        }
                    }
                }
                catch (Exception) {
                }
                // Reached both after a normal end and after any exception in the walk. Exceptions
                // are swallowed, so the fields filled so far are kept and still finalised.
                reader.Close();

                if (data != null) {
                    // Replaces the declared length with the number of samples actually parsed. A
                    // file with DlengthX of 100 but only 60 X elements reports 60.
                    if ((data.Length > 0) && (hardwareChannelIndex >= 0) && (hardwareChannelIndex < data.Length)) {
                        // this has to be done after all the reading is done as the data length comes after the data!
                        data[hardwareChannelIndex].dataLength = arrayIndex;
                    }
                }

                // calculate transducer scaling
                if (data != null) {
                    // Recomputes analogX from units per pulse with integer division: divided by
                    // 100 for mA420 channels and by 1000 otherwise. A value of 2500 gives 25 for
                    // mA420 and 2 for other types.
                    switch (data[hardwareChannelIndex].hardwareChannelType) {
                        case valbeLia.HardwareChannelType.mA420:
                            data[hardwareChannelIndex].transducer.analogX = data[hardwareChannelIndex].transducer.digitalUnitsPulseThousandths / 100;
                            break;

                        default:
                            data[hardwareChannelIndex].transducer.analogX = data[hardwareChannelIndex].transducer.digitalUnitsPulseThousandths / 1000;
                            break;
                    }
                }

                // Runs after the transducer scaling, so the user transducer copy made there
                // includes the recomputed analogX.
                FinaliseDataFileInfo(ref data, ref loggingMode, ref sampleMode, ref sampleCalX, ref sampleCalY, ref loggerCalX, ref loggerCalY);

                #endregion

            }
            return isForSMSLogger;
        }

        /// <summary>
        /// Resets every entry of data, and both mode arrays, before parsing. Strings become empty,
        /// the type becomes Digital and sample arrays become null. Rates and calibration divisors
        /// become 1. Five-point calibration arrays and six-element time arrays are allocated fresh,
        /// ready to be filled in place. The user sensor and user transducer fields start equal to
        /// these defaults.
        /// </summary>
        public static void InitialseDataFileInfo(ref gcrdatabase.gcrDataFileInfo[] data, ref int[] loggingMode, ref int[] sampleMode) {

            for (int i = 0; i < loggingMode.Length; i++) {
                loggingMode[i] = 0;
            }
            for (int i = 0; i < sampleMode.Length; i++) {
                sampleMode[i] = 0;
            }

            for (int i = 0; i < data.Length; i++) {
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

                data[i].userUnitSensorName = data[i].unitSensorName;
                data[i].userUnitSensorCode = data[i].unitSensorCode;

                data[i].loggingModeName = "";
                data[i].loggingMode = 0;
                // A rate of 1 keeps the later divisions by (long)loggingRate in the binary data
                // handlers from dividing by zero when no file parameters block sets a real rate.
                data[i].loggingRate = 1.0;
                data[i].sampleRate = 1;
                data[i].recordStartTime = new int[6];
                data[i].dataStartTime = new int[6];
                data[i].dataStartTimeMillisecondsOffset = 0;

                data[i].loggerCalX = 1;
                data[i].loggerCalY = 1;

                data[i].unitsString = "";

                data[i].analogueCalibrationPointCount = 0;
                // Calibration FSD and shift start at 1 rather than 0, and the calibration point
                // count starts at 0.
                data[i].analogueCalibrationFSD = 1;
                data[i].analogueCalibrationShiftValue = 1;
                data[i].analogueCalibrationX = new ushort[5];
                data[i].analogueCalibrationY = new ushort[5];

                // 1000 thousandths is one unit per pulse, the default when no channel details
                // arrive.
                data[i].transducer.digitalUnitsPulseThousandths = 1000;
                data[i].transducer.offsetThousandths = 0;
                data[i].transducer.analogX = 1;
                data[i].transducer.analogY = 1;
                data[i].transducer.mAmVEngUnitsValueLowThousandths = 0;
                data[i].transducer.mAmVEngUnitsValueHighThousandths = 0;
                data[i].transducer.mAmVEngUnits = 0;
                data[i].transducer.mAmVRawValueLow = 0;
                data[i].transducer.mAmVRawValueHigh = 0;
                data[i].userTransducer = data[i].transducer;
            }
        }

        /// <summary>
        /// Converts raw per-file settings into their stored form for every entry. It maps the
        /// device logging-mode code through a table chosen by channel type and looks up the display
        /// name for the result. It then picks the sample or logger calibration pair from that mode,
        /// and sets the sensor name from the unit store. The six arrays must be at least as long as
        /// data. It ends by copying sensor, transducer and meter-read fields into the user copies,
        /// so it must run after all parsing.
        /// </summary>
        public static void FinaliseDataFileInfo(ref gcrdatabase.gcrDataFileInfo[] data, ref int[] loggingMode, ref int[] sampleMode, ref int[] sampleCalX, ref int[] sampleCalY, ref int[] loggerCalX, ref int[] loggerCalY) {

            for (int i = 0; i < data.Length; i++) {
                // Digital channels map raw codes 0, 1 and 2 to 1, 6 and 5. Raw code 3 maps to 9
                // when sampleMode is non-zero and to 7 otherwise, and raw code 4 maps to 10 or 8
                // the same way. Pressure and mA420 channels map 0, 1, 2 and 3 to 0, 4, 2 and 3. A
                // code outside its table, or any other channel type, leaves loggingMode as it was.
                switch (data[i].hardwareChannelType) {
                    case valbeLia.HardwareChannelType.Digital:
                        bool sample = (sampleMode[i] != 0);
                        switch (loggingMode[i]) {
                            case 0: data[i].loggingMode = 1; break;
                            case 1: data[i].loggingMode = 6; break;
                            case 2: data[i].loggingMode = 5; break;
                            case 3: if (sample) {
                                    data[i].loggingMode = 9;
                                } else {
                                    data[i].loggingMode = 7;
                                }
                                break;
                            case 4: if (sample) {
                                    data[i].loggingMode = 10;
                                } else {
                                    data[i].loggingMode = 8;
                                }
                                break;
                        }
                        break;

                    case valbeLia.HardwareChannelType.Pressure:
                    case valbeLia.HardwareChannelType.mA420:

                        switch (loggingMode[i]) {
                            case 0: data[i].loggingMode = 0; break;
                            case 1: data[i].loggingMode = 4; break;
                            case 2: data[i].loggingMode = 2; break;
                            case 3: data[i].loggingMode = 3; break;
                        }
                        break;
                }

                // The name is looked up from the mapped mode, so it always matches the stored
                // loggingMode value.
                data[i].loggingModeName = gcrdatabase.GCRDatabase.GetLoggingModeText((valbeLia.LoggingModes)(data[i].loggingMode));

                int xx;
                int yy;
                // The six minimum and maximum modes, plain or with count or event, use the sample
                // calibration pair; every other mode uses the logger pair. A zero in either value
                // is replaced by 1, so the stored pair never holds 0.
                switch ((valbeLia.LoggingModes)data[i].loggingMode) {
                    case valbeLia.LoggingModes.Minimum:
                    case valbeLia.LoggingModes.Maximum:
                    case valbeLia.LoggingModes.MinimumCount:
                    case valbeLia.LoggingModes.MaximumCount:
                    case valbeLia.LoggingModes.MinimumEvent:
                    case valbeLia.LoggingModes.MaximumEvent:
                        xx = sampleCalX[i];
                        yy = sampleCalY[i];
                        break;
                    default:
                        xx = loggerCalX[i];
                        yy = loggerCalY[i];
                        break;
                }

                if (xx == 0) {
                    xx = 1;
                }
                if (yy == 0) {
                    yy = 1;
                }

                data[i].loggerCalX = xx;
                data[i].loggerCalY = yy;

                // fill in user text fields


                int number = UnitStore.Units.GetInstance().GetSensorTypeCount();

                for (int j = 0; j < number; j++) {
                    UnitStore.Units.sensorTypeStruct sensorType;
                    UnitStore.Units.GetInstance().GetSensorType(j, out sensorType);
                    if (sensorType.sensorTypeCode == data[i].unitSensorCode) {
                        data[i].unitSensorName = sensorType.sensorTypeName;
                    }
                }

                // The user-editable copies are taken only now, so they reflect the final sensor,
                // transducer and calibration choices.
                data[i].userUnitSensorName = data[i].unitSensorName;
                data[i].userUnitSensorCode = data[i].unitSensorCode;
                data[i].userTransducer = data[i].transducer;

                // Copied only when meterReadTime has been set. In this class that happens only in
                // the logger clock block handler, together with the pulse count taken from flow
                // channel details.
                if (data[i].meterReadTime != null) {
                    data[i].userMeterReadTime = new int[6];
                    data[i].userMeterReadTime[0] = data[i].meterReadTime[0];
                    data[i].userMeterReadTime[1] = data[i].meterReadTime[1];
                    data[i].userMeterReadTime[2] = data[i].meterReadTime[2];
                    data[i].userMeterReadTime[3] = data[i].meterReadTime[3];
                    data[i].userMeterReadTime[4] = data[i].meterReadTime[4];
                    data[i].userMeterReadTime[5] = data[i].meterReadTime[5];
                    data[i].userMeterReadPulses = data[i].meterReadPulses;
                }
            }
        }
        #endregion

        #region GPRS Binary File Functions



        /// <summary>
        /// Twelve-byte prefix of an information headers block. After the block header come the
        /// header type, which picks the target object, then a subtype, a version and an address.
        /// Last is an index that selects which file, channel or profile header receives the bytes
        /// after offset 12.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 1, Size = 12)]
        public struct GCRGPRSBinaryHeadersInfoBlockStruct {
            [FieldOffset(0)]
            public ushort blockType;
            [FieldOffset(2)]
            public ushort blockLength;
            [FieldOffset(4)]
            public byte headertype;
            [FieldOffset(5)]
            public ushort headersubtype;
            [FieldOffset(7)]
            public byte headerversion;
            [FieldOffset(8)]
            public ushort headeraddress;
            [FieldOffset(10)]
            public ushort headertypeindex;
        }

        /// <summary>
        /// Loads the whole file into memory and returns the result of
        /// ProcessGCRGPRSBinaryDataFileData. All outputs stay null, and false is returned, when the
        /// file is missing or cannot be read. The header objects passed in are filled in place, and
        /// the ref flags report which headers were present.
        /// </summary>
        public static bool ReadGCRGPRSBinaryDataFile(string filename, out gcrdatabase.gcrDataFileInfo[] data, out TransientFilesRecordingDataStruct[] transientData, out alarmDataStruct[] alarmData, bool loadData, string swNameVersionString, tormeTro.TormeTro genericHeader, valbeLia.ValbeLia loggerHeader, ref bool hasLoggerHeader, gcrTelemetryHeader.GCRTelemetryHeader telemetryHeader, ref bool hasTelemetryHeader, oblaLix.OblaLix alarmsHeader, ref bool supportsAlarms, evtaTia.EvtaTia controllerHeader, ref bool isController) {
            bool isForSMSLogger = false;
            data = null;
            transientData = null;
            alarmData = null;
            // first read byte array from file
            byte[] gprsData;

            FileInfo info = new FileInfo(filename);
            if (info.Exists) {
                if (ReadGCRGPRSBinaryDataFileIntoByteArray(filename, out gprsData)) {
                    // we have readin the binary file into the byte array, now create the
                    // data arrays by processing this stream
                    isForSMSLogger = ProcessGCRGPRSBinaryDataFileData(gprsData, out data, out transientData, out alarmData, loadData, swNameVersionString, genericHeader, loggerHeader, ref hasLoggerHeader, telemetryHeader, ref hasTelemetryHeader, alarmsHeader, ref supportsAlarms, controllerHeader, ref isController);
                }
            }
            return isForSMSLogger;
        }

        /// <summary>
        /// Computes a bit-reflected CRC-16 over every byte except the last two, starting from 0.
        /// Each input byte is XORed into the running value, and then, eight times, the value is
        /// shifted right and XORed with 0xA001 whenever the bit shifted out was 1. The result is
        /// compared with the two trailing bytes, low byte first. The array needs at least two
        /// bytes. A configuration setting can force the result to true whatever the comparison
        /// gave.
        /// </summary>
        public static bool CheckGPRSGCRBinaryChecksum(byte[] data) {
            bool isValid = false;
            ushort wcrc = 0xA001;
            ushort wtemp;
            byte shift;
            byte inputbyte;
            long index;
            wtemp = 0;
            for (index = 0; index < (data.Length - 2); index++) {
                inputbyte = (byte)(data[index]);
                wtemp ^= inputbyte;
                for (shift = 0; shift < 8; shift++) {
                    if ((wtemp & 0x0001) == 1) {
                        wtemp >>= 1;
                        wtemp ^= wcrc;
                    } else {
                        wtemp >>= 1;
                    }
                }
            }
            byte crcLowByte;
            byte crcHighByte;
            crcLowByte = (byte)(wtemp & 0xFF);
            wtemp >>= 8;
            crcHighByte = (byte)(wtemp);

            // The stored checksum is little-endian: the last byte must equal the high half of the
            // computed value.
            if ((crcLowByte == data[data.Length - 2]) && (crcHighByte == data[data.Length - 1])) {
                isValid = true;
            }

            if (ConfigurationStore.Configuration.GetInstance().GetDataCollectorFTPFTPIgnoreChecksum()) {
                isValid = true;
            }

            return isValid;
        }

        /// <summary>
        /// Files 1 to 16 use consecutive block type numbers starting at firstFileBlockType. With a
        /// base of 0x40, types 0x40 to 0x4F match and 0x50 does not. The handlers subtract the same
        /// base to get a zero-based file or channel index.
        /// </summary>
        private static bool IsFileBlockType(int blockType, GCRGPRSBinaryBlock.BinaryBlockTypes firstFileBlockType) {
            // block types for files 1 to 16 follow on from the block type of file 1
            return (blockType >= (int)firstFileBlockType) && (blockType < ((int)firstFileBlockType + 16));
        }

        /// <summary>
        /// Decodes an in-memory binary upload into 16 file entries, 16 transient slots and an
        /// optional alarm array. Returns true only when a telephone number block is present, and
        /// leaves every output null on a checksum mismatch. Blocks are walked twice because data
        /// arrays, transient buffers and the alarm array can be sized only after every block has
        /// been seen. Channel detail blocks also find their files through hardwareChannel values
        /// that file parameter blocks set in pass 0.
        /// </summary>
        public static bool ProcessGCRGPRSBinaryDataFileData(byte[] gprsData, out gcrdatabase.gcrDataFileInfo[] data, out TransientFilesRecordingDataStruct[] transientData, out alarmDataStruct[] alarmData, bool loadData, string swNameVersionString, tormeTro.TormeTro genericHeader, valbeLia.ValbeLia loggerHeader, ref bool hasLoggerHeader, gcrTelemetryHeader.GCRTelemetryHeader telemetryHeader, ref bool hasTelemetryHeader, oblaLix.OblaLix alarmsHeader, ref bool supportsAlarms, evtaTia.EvtaTia controllerHeader, ref bool isController) {
            bool isForSMSLogger = false;
            transientData = null;
            data = null;
            alarmData = null;

            // Nothing is decoded unless the trailing checksum matches or checking is switched off
            // in the configuration.
            if (CheckGPRSGCRBinaryChecksum(gprsData)) {

                // One slot per possible file, indexed by block type minus the transient base.
                // Default struct values give each slot length 0, no buffer and a write cursor of
                // 0.
                transientCompressedDataStruct[] transientCompressedData = new transientCompressedDataStruct[16];

                int fileNumber = 0;
                int alarmBlockIndex = 0;

                // setup data store arrays
                DateTime runTime = DateTime.Now;

                // Transient output slots start null. A slot is filled only for a file whose
                // transient stream is decompressed after pass 1.
                transientData = new TransientFilesRecordingDataStruct[16];
                for (int index = 0; index < transientData.Length; index++) {
                    transientData[index].transientFileData = null;
                }

                // Left null when no alarm blocks are counted. In that case pass 1 never sees an
                // alarm block, so it is never indexed.
                alarmData = null; // this is overwritten in the processing again

                // The 16 entries are indexed by file number throughout, and each entry's
                // fileNumber is set to its slot after both passes.
                data = new gcrdatabase.gcrDataFileInfo[16];

                int[] loggingModeStore = new int[16];
                int[] sampleModeStore = new int[16];
                int[] sampleCalXStore = new int[16];
                int[] sampleCalYStore = new int[16];
                int[] loggerCalXStore = new int[16];
                int[] loggerCalYStore = new int[16];

                // Time spans start all zero, which the data-length handlers read as "no block seen
                // yet" for that file.
                GCRGPRSBinaryFileDataTimeSpanStruct[] binaryFileDataTimesSpan = new GCRGPRSBinaryFileDataTimeSpanStruct[16];


                // The 16-long mode arrays are cleared together with the entries. The four
                // calibration arrays start at zero as new arrays, and any zero left after parsing
                // is replaced by 1 in FinaliseDataFileInfo.
                InitialseDataFileInfo(ref data, ref loggingModeStore, ref sampleModeStore);

                // initialise local variables

                for (int index = 0; index < binaryFileDataTimesSpan.Length; index++) {
                    binaryFileDataTimesSpan[index].startTimeUTCLowest = 0;
                    binaryFileDataTimesSpan[index].startTimeUTCHighest = 0;
                    binaryFileDataTimesSpan[index].startTimeUTCHighestLength = 0;
                }

                // fill in user text fields

                for (int index = 0; index < data.Length; index++) {
                    // Every entry gets the same software name and download stamp, because all 16
                    // file slots come from one upload processed at one moment.
                    data[index].swNameVersion = swNameVersionString;
                    data[index].downloadTime = new int[6];
                    data[index].downloadTime[0] = runTime.Second;
                    data[index].downloadTime[1] = runTime.Minute;
                    data[index].downloadTime[2] = runTime.Hour;
                    data[index].downloadTime[3] = runTime.Day;
                    data[index].downloadTime[4] = runTime.Month;
                    data[index].downloadTime[5] = runTime.Year;
                }

                // there are two passes, 1st pass gets all data needed to create data structures all other passes extract data
                // 1st pass find and number of alarms
                int numberOfAlarms = 0;
                // any location name from file will do for the alarms list
                for (int pass = 0; pass < 2; pass++) {
                    // Byte offset of the current block. It restarts at 0 on each pass and advances
                    // by the 4-byte header plus blockLength.
                    int ot = 0;
                    // are we alarm reading
                    if ((pass == 1) && (numberOfAlarms > 0)) {
                        alarmData = new alarmDataStruct[numberOfAlarms];
                        for (int index = 0; index < alarmData.Length; index++) {
                            alarmData[index].locationName = data[0].locationName;
                            alarmData[index].fileNumber = 0;
                            alarmData[index].channelNumber = 0;
                            alarmData[index].type = 0;
                            alarmData[index].priorityCode = 0;
                            alarmData[index].alarmTimeUTC = 0;
                            alarmData[index].alarmData = 0.0f;
                            alarmData[index].lowLevel = 0.0f;
                            alarmData[index].highLevel = 0.0f;
                            alarmData[index].channelType = valbeLia.HardwareChannelType.NotFitted;
                            alarmData[index].hysteresis = 0.0f;
                            alarmData[index].alarmConditionNo = 0;
                        }
                    }
                    // Cleared once the array is sized. Only pass 0 increments it.
                    numberOfAlarms = 0;

                    // The walk stops two bytes short of the end, where the trailing checksum sits.
                    while (ot < (gprsData.Length - 2)) {
                        GCRGPRSBinaryBlockHeaderStruct blockHeader;

                        // A header is read only when more than four bytes remain at ot. A block is
                        // handled only while ot + blockLength is below the buffer length. In
                        // either failing case, ot jumps to the end and the pass finishes without
                        // reading further blocks.
                        if (GetGCRGPRSBinaryBlockHeaderFromBinaryReader(gprsData, ot, out blockHeader)) {

                            if ((ot + blockHeader.blockLength) < gprsData.Length) {

                                // this is a multi pass read process which actually calculates the number of
                                // records for each file
                                int blockLengthMarshalled;

                                switch (pass) {
                                    // pass 0 does metadata
                                    case 0:
                                        // Pass 0 decodes metadata blocks into every entry and
                                        // records each file's parameters and start times. Data
                                        // blocks only widen the per-file time spans, and only when
                                        // loadData is true. A telephone number block of either
                                        // kind also makes the method return true.
                                        switch (blockHeader.blockType) {
                                            case (int)GCRGPRSBinaryBlock.BinaryBlockTypes.LocationName:
                                                ProcessBinaryLocationNameBlock(blockHeader, gprsData, ot, ref data);
                                                break;

                                            case (int)GCRGPRSBinaryBlock.BinaryBlockTypes.TelephoneNumber:
                                            case (int)GCRGPRSBinaryBlock.BinaryBlockTypes.TelephoneNumberExtended:
                                                ProcessTelephoneNumberBlock(blockHeader, gprsData, ot, ref data);
                                                isForSMSLogger = true;
                                                break;

                                            case (int)GCRGPRSBinaryBlock.BinaryBlockTypes.SerialNo:
                                                ProcessSerialNumberBlock(blockHeader, gprsData, ot, ref data);
                                                break;

                                            case (int)GCRGPRSBinaryBlock.BinaryBlockTypes.FirmwareVersion:
                                                ProcessFirmwareVersionBlock(blockHeader, gprsData, ot, ref data);
                                                break;

                                            case (int)GCRGPRSBinaryBlock.BinaryBlockTypes.LoggerClock:
                                                ProcessLoggerClockBlock(blockHeader, gprsData, ot, ref data);
                                                break;

                                            case (int)GCRGPRSBinaryBlock.BinaryBlockTypes.LoggerBatteryVoltage:
                                                ProcessLoggerBatteryVoltageBlock(blockHeader, gprsData, ot, ref data);
                                                break;

                                            case (int)GCRGPRSBinaryBlock.BinaryBlockTypes.LoggerDOM:
                                                ProcessLoggerDOMBlock(blockHeader, gprsData, ot, ref data);
                                                break;

                                            case (int)GCRGPRSBinaryBlock.BinaryBlockTypes.LoggerCSQ:
                                                ProcessLoggerCSQBlock(blockHeader, gprsData, ot, ref data);
                                                break;

                                            case (int)GCRGPRSBinaryBlock.BinaryBlockTypes.ModemOnTime:
                                                ProcessModemOnTimeBlock(blockHeader, gprsData, ot, ref data);
                                                break;

                                            case (int)GCRGPRSBinaryBlock.BinaryBlockTypes.SolenoidOnTime:
                                                ProcessSolenoidOnTimeBlock(blockHeader, gprsData, ot, ref data);
                                                break;

                                            case (int)GCRGPRSBinaryBlock.BinaryBlockTypes.CellInfo:
                                                ProcessCellInfoBlock(blockHeader, gprsData, ot, ref data);
                                                break;

                                            case (int)GCRGPRSBinaryBlock.BinaryBlockTypes.Cell3GInfo:
                                                Process3GCellInfoBlock(blockHeader, gprsData, ot, ref data);
                                                break;

                                            case (int)GCRGPRSBinaryBlock.BinaryBlockTypes.InformationHeaders:
                                                // Fills the caller's header objects in place and
                                                // sets the matching ref flags, which are never
                                                // cleared here.
                                                ProcessHeadersBlock(blockHeader, gprsData, ot, ref data, genericHeader, loggerHeader, ref hasLoggerHeader, telemetryHeader, ref hasTelemetryHeader, alarmsHeader, ref supportsAlarms, controllerHeader, ref isController);
                                                break;

                                            case (int)GCRGPRSBinaryBlock.BinaryBlockTypes.GPSLocation:
                                                ProcessGpsBlock(blockHeader, gprsData, ot, ref data);
                                                break;

                                            // Each range case tests whether the block type lies
                                            // among the 16 types after its base. The fixed cases
                                            // above cover single types, and the range cases are
                                            // tried in the order written.
                                            case ushort bt when IsFileBlockType(bt, GCRGPRSBinaryBlock.BinaryBlockTypes.FileParameters1to16):
                                                // Must run in pass 0: it sets the loggingRate that
                                                // pass 1 divides by, and the hardwareChannel that
                                                // pass 1 matches channel details on.
                                                ProcessFileParametersBlock(blockHeader, gprsData, ot, ref data, ref loggingModeStore, ref sampleModeStore, ref sampleCalXStore, ref sampleCalYStore, ref loggerCalXStore, ref loggerCalYStore);
                                                break;

                                            case ushort bt when IsFileBlockType(bt, GCRGPRSBinaryBlock.BinaryBlockTypes.FileStartTime1to16):
                                                ProcessFileStartTimeBlock(blockHeader, gprsData, ot, ref data);
                                                break;

                                            case ushort bt when IsFileBlockType(bt, GCRGPRSBinaryBlock.BinaryBlockTypes.FileGPSUTCTime1to16):
                                                ProcessFileGPSUTCTimeBlock(blockHeader, gprsData, ot, ref data);
                                                break;

                                            case ushort bt when IsFileBlockType(bt, GCRGPRSBinaryBlock.BinaryBlockTypes.Uncompressed2ByteDataBlock1to16):
                                                if (loadData) {
                                                    // Widens this file's time span and records the value
                                                    // count of the latest block, so that pass 1 can size
                                                    // the array.
                                                    GetUncompressed2ByteDataBlockDataLength(blockHeader, gprsData, ot, ref binaryFileDataTimesSpan);
                                                }
                                                break;

                                            case ushort bt when IsFileBlockType(bt, GCRGPRSBinaryBlock.BinaryBlockTypes.Compressed2ByteDataBlock1to16):
                                                if (loadData) {
                                                    GetCompressed2ByteDataBlockDataLength(blockHeader, gprsData, ot, ref binaryFileDataTimesSpan);
                                                }
                                                break;

                                            case ushort bt when IsFileBlockType(bt, GCRGPRSBinaryBlock.BinaryBlockTypes.Uncompressed4ByteDataBlock1to16):
                                                if (loadData) {
                                                    GetUncompressed4ByteDataBlockDataLength(blockHeader, gprsData, ot, ref binaryFileDataTimesSpan);
                                                }
                                                break;

                                            case ushort bt when IsFileBlockType(bt, GCRGPRSBinaryBlock.BinaryBlockTypes.Compressed4ByteDataBlock1to16):
                                                if (loadData) {
                                                    GetCompressed4ByteDataBlockDataLength(blockHeader, gprsData, ot, ref binaryFileDataTimesSpan);
                                                }
                                                break;

                                            case ushort bt when IsFileBlockType(bt, GCRGPRSBinaryBlock.BinaryBlockTypes.Compressed2ByteDataBlock1to16Transient):
                                                if (loadData) {
                                                    // The file slot is the block type's offset from the
                                                    // transient base, 0 to 15.
                                                    fileNumber = blockHeader.blockType - (int)GCRGPRSBinaryBlock.BinaryBlockTypes.Compressed2ByteDataBlock1to16Transient;
                                                    // Adds this block's compressed byte count to the
                                                    // file's running total, so that one buffer can hold
                                                    // all of the file's blocks.
                                                    transientCompressedData[fileNumber].length += GetCompressed2ByteTransienDataBlockDataLength(blockHeader, gprsData, ot, ref binaryFileDataTimesSpan);
                                                }
                                                break;

                                            // Alarm blocks are only counted in pass 0. The array
                                            // they fill is allocated at the start of pass 1.
                                            case ushort bt when IsFileBlockType(bt, GCRGPRSBinaryBlock.BinaryBlockTypes.File1to16AlarmRecord):

                                                numberOfAlarms++;

                                                break;
                                        }
                                        break;

                                    // Pass 1 reads channel details and places samples at offsets
                                    // derived from the pass 0 time spans. It copies transient
                                    // bytes into the buffers allocated after pass 0, and fills the
                                    // alarm slots in block order.
                                    case 1:  // pass 2 is channel data and decompressed data extraction
                                        switch (blockHeader.blockType) {
                                            case ushort bt when IsFileBlockType(bt, GCRGPRSBinaryBlock.BinaryBlockTypes.DigitalChannelDetails1to16):
                                                // Channel detail blocks carry a channel index, not a
                                                // file index. They update every entry whose
                                                // hardwareChannel, set in pass 0, equals it.
                                                ProcessFlowChannelDetailsBlock(blockHeader, gprsData, ot, ref data);
                                                break;

                                            case ushort bt when IsFileBlockType(bt, GCRGPRSBinaryBlock.BinaryBlockTypes.PressureChannelDetails1to16):
                                                ProcessPressureChannelDetailsBlock(blockHeader, gprsData, ot, ref data);
                                                break;

                                            case ushort bt when IsFileBlockType(bt, GCRGPRSBinaryBlock.BinaryBlockTypes.mAmVChannelDetails1to16):
                                                ProcessmAmVChannelDetailsBlock(blockHeader, gprsData, ot, ref data);
                                                break;

                                            case ushort bt when IsFileBlockType(bt, GCRGPRSBinaryBlock.BinaryBlockTypes.Uncompressed2ByteDataBlock1to16):
                                                if (loadData) {
                                                    // Needs the span recorded in pass 0 for this file.
                                                    // The first block of a file allocates its array, and
                                                    // later blocks write into it.
                                                    ProcessUncompressed2ByteDataBlock(blockHeader, gprsData, ot, ref binaryFileDataTimesSpan, ref data);
                                                }
                                                break;

                                            case ushort bt when IsFileBlockType(bt, GCRGPRSBinaryBlock.BinaryBlockTypes.Compressed2ByteDataBlock1to16):
                                                if (loadData) {
                                                    ProcessCompressed2ByteDataBlock(blockHeader, gprsData, ot, ref binaryFileDataTimesSpan, ref data);
                                                }
                                                break;

                                            case ushort bt when IsFileBlockType(bt, GCRGPRSBinaryBlock.BinaryBlockTypes.Uncompressed4ByteDataBlock1to16):
                                                if (loadData) {
                                                    ProcessUncompressed4ByteDataBlock(blockHeader, gprsData, ot, ref binaryFileDataTimesSpan, ref data);
                                                }
                                                break;

                                            case ushort bt when IsFileBlockType(bt, GCRGPRSBinaryBlock.BinaryBlockTypes.Compressed4ByteDataBlock1to16):
                                                if (loadData) {
                                                    ProcessCompressed4ByteDataBlock(blockHeader, gprsData, ot, ref binaryFileDataTimesSpan, ref data);
                                                }
                                                break;

                                            case ushort bt when IsFileBlockType(bt, GCRGPRSBinaryBlock.BinaryBlockTypes.Compressed2ByteDataBlock1to16Transient):
                                                // Bytes are only gathered here. Decompression waits
                                                // until the pass is over, because one file's stream
                                                // can span several blocks.
                                                if (loadData) {
                                                    // the compressed transient data is gathered per file and
                                                    // decompressed once all blocks have been read
                                                    GetCompressed2ByteTransienDataBlockData(blockHeader, gprsData, ot, ref transientCompressedData);
                                                }
                                                break;

                                            case ushort bt when IsFileBlockType(bt, GCRGPRSBinaryBlock.BinaryBlockTypes.File1to16AlarmRecord):
                                                if (loadData) {
                                                    // Fills the slot at the running alarm index, so the
                                                    // alarm array keeps the order of the alarm blocks in
                                                    // the upload.
                                                    ProcessFileAlarmRecordBlock(blockHeader, gprsData, ot, ref alarmData[alarmBlockIndex]);
                                                }
                                                // Advances for every alarm block, so slot n belongs
                                                // to the n-th alarm block in the upload.
                                                alarmBlockIndex++;
                                                break;
                                        }
                                        break;
                                }

                                // The next block starts after the 4-byte header and blockLength
                                // payload bytes. A block at 0 with length 20 puts the next one at
                                // 24.
                                blockLengthMarshalled = Marshal.SizeOf(typeof(GCRGPRSBinaryBlockHeaderStruct));
                                ot = ot + blockLengthMarshalled + (blockHeader.blockLength);
                            } else {
                                // A block whose declared length reaches the end of the buffer ends
                                // the pass.
                                ot = gprsData.Length;
                            }
                        } else {
                            // An unreadable header also ends the pass. Blocks after it are not
                            // visited.
                            ot = gprsData.Length;
                        }
                    }
                    // Only files that carried transient bytes get a buffer. Its size is the sum
                    // counted during pass 0, and pass 1 fills it through dataIndex.
                    if (pass == 0) {
                        // set up transient storage ready for second pass
                        for (int sa = 0; sa < transientCompressedData.Length; sa++) {
                            if (transientCompressedData[sa].length > 0) {
                                transientCompressedData[sa].data = new byte[transientCompressedData[sa].length];
                            }
                        }
                    }
                    // After pass 1 every transient buffer is full, so each file's stream is
                    // decompressed once.
                    if (pass == 1) {
                        for (int sa = 0; sa < transientCompressedData.Length; sa++) {
                            if (transientCompressedData[sa].length > 0) {
                                ProcesseCompressed2ByteTransienDataBlock(sa, ref transientCompressedData[sa], ref binaryFileDataTimesSpan, ref data, ref transientData);
                            }
                        }
                    }
                }

                // After both passes, raw modes and calibration values are converted. Each entry's
                // fileNumber is then set to its slot, 0 to 15, replacing any value set before.
                FinaliseDataFileInfo(ref data, ref loggingModeStore, ref sampleModeStore, ref sampleCalXStore, ref sampleCalYStore, ref loggerCalXStore, ref loggerCalYStore);
                for (int dsi = 0; dsi < data.Length; dsi++) {
                    data[dsi].fileNumber = dsi;
                }

            }
            return isForSMSLogger;
        }

        /// <summary>
        /// Reads the whole file into one array. Returns false, leaving data null, for an empty
        /// file. Returns false for any exception raised while opening or reading; the exception
        /// itself is swallowed.
        /// </summary>
        public static bool ReadGCRGPRSBinaryDataFileIntoByteArray(string filename, out byte[] data) {
            bool isValid = false;
            data = null;
            try {
                FileStream gprsDataSYBEVANBinaryFile = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
                BinaryReader binaryReader = new BinaryReader(gprsDataSYBEVANBinaryFile);
                binaryReader.BaseStream.Seek(0, SeekOrigin.Begin);
                if (gprsDataSYBEVANBinaryFile.Length > 0) {
                    data = binaryReader.ReadBytes((int)gprsDataSYBEVANBinaryFile.Length);
                    isValid = true;
                }
                binaryReader.Close();
                gprsDataSYBEVANBinaryFile.Close();
            }
            catch (Exception) {
            }
            return isValid;
        }

        // helper functions

        private static void CopyByteArray(byte[] sourceData, out byte[] copyData, int sourceStartIndex) {
            // copy array apart from start index to end of data
            copyData = new byte[sourceData.Length - sourceStartIndex];
            // The copy has length sourceData.Length - sourceStartIndex. A start equal to the
            // length gives an empty array, and a larger start makes the allocation throw.
            int ci = 0;
            for (int copyIndex = sourceStartIndex; copyIndex < sourceData.Length; copyIndex++) {
                copyData[ci++] = sourceData[copyIndex];
            }
        }

        /// <summary>
        /// Copies from sourceStartIndex to the end into an array at least minimumLength long, with
        /// the extra bytes left zero. Callers pass a struct size, so PtrToStructure always has
        /// enough bytes even for a block at the very end of the buffer. With 5 bytes remaining and
        /// a size of 8, the copy is 8 bytes and the last 3 are zero.
        /// </summary>
        private static void CopyByteArray(byte[] sourceData, out byte[] copyData, int sourceStartIndex, int minimumLength) {
            // copy array apart from start index to end of data, zero filled up to the minimum length
            int copyLength = sourceData.Length - sourceStartIndex;
            copyData = new byte[Math.Max(copyLength, minimumLength)];
            Array.Copy(sourceData, sourceStartIndex, copyData, 0, copyLength);
        }

        /// <summary>
        /// Marshals the four bytes at startByte into a block header, with both fields read in host
        /// byte order. It succeeds only when more than four bytes remain. Otherwise both fields
        /// stay 0 and false is returned, which makes the block walk stop. The tail of the buffer is
        /// copied first, so the pinned array begins at the header.
        /// </summary>
        public static bool GetGCRGPRSBinaryBlockHeaderFromBinaryReader(byte[] data, int startByte, out GCRGPRSBinaryBlockHeaderStruct blockHeader) {
            bool isValid = false;
            blockHeader.blockLength = 0;
            blockHeader.blockType = 0;

            if (data.Length > (startByte + Marshal.SizeOf(typeof(GCRGPRSBinaryBlockHeaderStruct)))) {
                byte[] copyData;
                CopyByteArray(data, out copyData, startByte);

                // turn array into a structure
                GCHandle arrayHandle = GCHandle.Alloc(copyData, GCHandleType.Pinned);
                // The copy is pinned so it cannot move while its address is read, and the handle
                // is freed straight after.
                blockHeader = (GCRGPRSBinaryBlockHeaderStruct)Marshal.PtrToStructure(arrayHandle.AddrOfPinnedObject(), typeof(GCRGPRSBinaryBlockHeaderStruct));
                arrayHandle.Free();
                isValid = true;
            }
            return isValid;
        }

        /// <summary>
        /// Reads blockLength bytes after the header, turning each byte into the char with the same
        /// code (0 to 255). White space is trimmed at both ends, and the same name is given to
        /// every entry. A zero-length block sets every name to empty.
        /// </summary>
        private static void ProcessBinaryLocationNameBlock(GCRGPRSBinaryBlockHeaderStruct blockheader, byte[] gprsData, int filePosition, ref gcrdatabase.gcrDataFileInfo[] dataStore) {
            string locationName;

            // skip the header and read the block data as the location name

            int blockoffset = Marshal.SizeOf(typeof(GCRGPRSBinaryBlockHeaderStruct));
            filePosition += blockoffset;
            locationName = "";
            for (int k = 0; k < blockheader.blockLength; k++) {
                locationName = locationName + ((char)gprsData[filePosition++]).ToString();
            }

            locationName = locationName.TrimStart(null);
            locationName = locationName.TrimEnd(null);
            for (int index = 0; index < dataStore.Length; index++) {
                dataStore[index].locationName = locationName;
            }
        }

        /// <summary>
        /// Decodes a GPS record and stores it on the first entry only. The six UTC bytes are ASCII
        /// digit pairs for hours, minutes and seconds, stored in the order seconds, minutes, hours,
        /// so "123045" gives {45, 30, 12}. Latitude and longitude text go through
        /// ConvertStringToCoords, and the result is negated for 'S' or 'W'. Any exception, such as
        /// a non-digit time byte, marks the GPS data invalid and keeps whatever fields were set
        /// before it.
        /// </summary>
        private static void ProcessGpsBlock(GCRGPRSBinaryBlockHeaderStruct blockheader, byte[] gprsData, int filePosition, ref gcrdatabase.gcrDataFileInfo[] dataStore) {
            try {
                byte[] copyData;
                CopyByteArray(gprsData, out copyData, filePosition);

                BelroRen.GPRSFileProcessing.GpsRecord encodedGPSLoaction = new BelroRen.GPRSFileProcessing.GpsRecord();
                // Deserialisation starts four bytes in, past the block header. startIndex is
                // passed by reference, so Deserialize can move it.
                int startIndex = 4;
                encodedGPSLoaction.Deserialize(copyData, ref startIndex);

                if (dataStore != null && dataStore.Length > 0) {
                    dataStore[0].gpsParametersValid = true;
                    // Logger time is kept as seconds, minutes, hours, matching the order of the
                    // UTC array below.
                    dataStore[0].gpsLoggerTime = new int[] { encodedGPSLoaction.LoggerTimeSeconds, encodedGPSLoaction.LoggerTimeMinutes, encodedGPSLoaction.LoggerTimeHours};

                    {
                        int uh, um, us;
                        string z;
                        char ch;

                        z = "";
                        ch = (char)(encodedGPSLoaction.GpsUtcBytes[0]);
                        z += ch;
                        ch = (char)(encodedGPSLoaction.GpsUtcBytes[1]);
                        z += ch;
                        uh = int.Parse(z);

                        z = "";
                        ch = (char)(encodedGPSLoaction.GpsUtcBytes[2]);
                        z += ch;
                        ch = (char)(encodedGPSLoaction.GpsUtcBytes[3]);
                        z += ch;
                        um = int.Parse(z);

                        z = "";
                        ch = (char)(encodedGPSLoaction.GpsUtcBytes[4]);
                        z += ch;
                        ch = (char)(encodedGPSLoaction.GpsUtcBytes[5]);
                        z += ch;
                        us = int.Parse(z);

                        dataStore[0].gpsUTCTime = new int[] { us, um, uh };
                    }

                    dataStore[0].gpsLatitude = "";
                    foreach (byte latbyte in encodedGPSLoaction.LatitudeBytes) {
                        dataStore[0].gpsLatitude += ((char)(latbyte)).ToString();
                    }
                    dataStore[0].gpsLatitude.Trim();
                    dataStore[0].gpsNorthSouth = encodedGPSLoaction.NorthOrSouth;

                    dataStore[0].gpsLongitude = "";
                    foreach (byte longbyte in encodedGPSLoaction.LongitudeBytes) {
                        dataStore[0].gpsLongitude += ((char)(longbyte)).ToString();
                    }
                    dataStore[0].gpsLongitude.Trim();
                    dataStore[0].gpsEastWest = encodedGPSLoaction.EastOrWest;

                    dataStore[0].latitude = gcrdatabase.GCRDatabase.ConvertStringToCoords(ref dataStore[0].gpsLatitude);
                    // Only an exact 'S' negates the latitude; any other indicator leaves it
                    // positive.
                    if (dataStore[0].gpsNorthSouth == 'S') {
                        dataStore[0].latitude = -dataStore[0].latitude;
                    }

                    dataStore[0].longitude = gcrdatabase.GCRDatabase.ConvertStringToCoords(ref dataStore[0].gpsLongitude);
                    if (dataStore[0].gpsEastWest == 'W') {
                        dataStore[0].longitude = -dataStore[0].longitude;
                    }
                }
            }
            catch {
                if (dataStore != null && dataStore.Length > 0) {
                    dataStore[0].gpsParametersValid = false;
                }
                // no gps information available
            }
        }


        /// <summary>
        /// Same one-byte-per-char read as the location name, but only trailing white space is
        /// removed before the number is given to every entry.
        /// </summary>
        private static void ProcessTelephoneNumberBlock(GCRGPRSBinaryBlockHeaderStruct blockheader, byte[] gprsData, int filePosition, ref gcrdatabase.gcrDataFileInfo[] dataStore) {
            // skip the header and read the block data as the telephone number

            int blockoffset = Marshal.SizeOf(typeof(GCRGPRSBinaryBlockHeaderStruct));
            filePosition += blockoffset;
            string z = "";
            for (int k = 0; k < blockheader.blockLength; k++) {
                z = z + ((char)gprsData[filePosition++]).ToString();
            }

            z = z.TrimEnd(null);
            for (int index = 0; index < dataStore.Length; index++) {
                dataStore[index].telNumber = z;
            }
        }

        /// <summary>
        /// The serial number is a 16-bit value at offset 4, stored as decimal text on every entry.
        /// On a little-endian host, the bytes 0x39 0x30 give "12345".
        /// </summary>
        private static void ProcessSerialNumberBlock(GCRGPRSBinaryBlockHeaderStruct blockheader, byte[] gprsData, int filePosition, ref gcrdatabase.gcrDataFileInfo[] dataStore) {
            GCRGPRSBinarySerialNumberBlockStruct serialNumberHeader;
            byte[] copyData;
            CopyByteArray(gprsData, out copyData, filePosition, Marshal.SizeOf(typeof(GCRGPRSBinarySerialNumberBlockStruct)));

            // turn array into a structure
            GCHandle arrayHandle = GCHandle.Alloc(copyData, GCHandleType.Pinned);
            serialNumberHeader = (GCRGPRSBinarySerialNumberBlockStruct)Marshal.PtrToStructure(arrayHandle.AddrOfPinnedObject(), typeof(GCRGPRSBinarySerialNumberBlockStruct));
            arrayHandle.Free();

            for (int index = 0; index < dataStore.Length; index++) {
                dataStore[index].loggerSerial = serialNumberHeader.serialNumber.ToString();
            }
        }

        /// <summary>
        /// Joins the four version bytes as decimal text, with a dot after the second byte. Bytes 1,
        /// 2, 0, 5 give "12.05". A byte of 10 or more adds two or three digits in its place.
        /// </summary>
        private static void ProcessFirmwareVersionBlock(GCRGPRSBinaryBlockHeaderStruct blockheader, byte[] gprsData, int filePosition, ref gcrdatabase.gcrDataFileInfo[] dataStore) {
            GCRGPRSBinaryFirmwareVersionBlockStruct firmwareVersionHedler;
            byte[] copyData;
            CopyByteArray(gprsData, out copyData, filePosition, Marshal.SizeOf(typeof(GCRGPRSBinaryFirmwareVersionBlockStruct)));

            // turn array into a structure
            GCHandle arrayHandle = GCHandle.Alloc(copyData, GCHandleType.Pinned);
            firmwareVersionHedler = (GCRGPRSBinaryFirmwareVersionBlockStruct)Marshal.PtrToStructure(arrayHandle.AddrOfPinnedObject(), typeof(GCRGPRSBinaryFirmwareVersionBlockStruct));
            arrayHandle.Free();

            string versionstring = firmwareVersionHedler.firmwareVersion0.ToString();
            versionstring += firmwareVersionHedler.firmwareVersion1.ToString();
            versionstring += ".";
            versionstring += firmwareVersionHedler.firmwareVersion2.ToString();
            versionstring += firmwareVersionHedler.firmwareVersion3.ToString();

            for (int index = 0; index < dataStore.Length; index++) {
                dataStore[index].fwVersion = versionstring;
            }
        }

        /// <summary>
        /// Converts the logger clock value, passed with 2000 as the base year, into second, minute,
        /// hour, day, month, year order. It is stored as both loggerTime and meterReadTime on every
        /// entry, and FinaliseDataFileInfo later copies meterReadTime into the user copy.
        /// </summary>
        private static void ProcessLoggerClockBlock(GCRGPRSBinaryBlockHeaderStruct blockheader, byte[] gprsData, int filePosition, ref gcrdatabase.gcrDataFileInfo[] dataStore) {
            GCRGPRSBinaryLoggerClockBlockStruct loggerClockHeader;
            byte[] copyData;
            CopyByteArray(gprsData, out copyData, filePosition, Marshal.SizeOf(typeof(GCRGPRSBinaryLoggerClockBlockStruct)));

            // turn array into a structure
            GCHandle arrayHandle = GCHandle.Alloc(copyData, GCHandleType.Pinned);
            loggerClockHeader = (GCRGPRSBinaryLoggerClockBlockStruct)Marshal.PtrToStructure(arrayHandle.AddrOfPinnedObject(), typeof(GCRGPRSBinaryLoggerClockBlockStruct));
            arrayHandle.Free();

            // convert the seconds since 2000 value to length 6 array
            int[] timeArray = new int[6];
            timeConvert.TimeCoversionsLocal.SecondsToTimeArraySMHDMY(loggerClockHeader.realTimeUTCSeconds, 2000, timeArray);

            for (int index = 0; index < dataStore.Length; index++) {
                dataStore[index].loggerTime = new int[6];
                dataStore[index].loggerTime[0] = timeArray[0];  // seconds
                dataStore[index].loggerTime[1] = timeArray[1];  // minutes
                dataStore[index].loggerTime[2] = timeArray[2];  // hours
                dataStore[index].loggerTime[3] = timeArray[3];  // day
                dataStore[index].loggerTime[4] = timeArray[4];  // month
                dataStore[index].loggerTime[5] = timeArray[5];  // year

                dataStore[index].meterReadTime = new int[6];
                dataStore[index].meterReadTime[0] = dataStore[index].loggerTime[0];
                dataStore[index].meterReadTime[1] = dataStore[index].loggerTime[1];
                dataStore[index].meterReadTime[2] = dataStore[index].loggerTime[2];
                dataStore[index].meterReadTime[3] = dataStore[index].loggerTime[3];
                dataStore[index].meterReadTime[4] = dataStore[index].loggerTime[4];
                dataStore[index].meterReadTime[5] = dataStore[index].loggerTime[5];
            }
        }

        /// <summary>
        /// Both battery readings are single bytes in tenths of a volt, copied to every entry.
        /// </summary>
        private static void ProcessLoggerBatteryVoltageBlock(GCRGPRSBinaryBlockHeaderStruct blockheader, byte[] gprsData, int filePosition, ref gcrdatabase.gcrDataFileInfo[] dataStore) {
            GCRGPRSBinaryLoggerBatterVoltageBlockStruct loggerBatterVoltageHeader;
            byte[] copyData;
            CopyByteArray(gprsData, out copyData, filePosition, Marshal.SizeOf(typeof(GCRGPRSBinaryLoggerBatterVoltageBlockStruct)));

            // turn array into a structure
            GCHandle arrayHandle = GCHandle.Alloc(copyData, GCHandleType.Pinned);
            loggerBatterVoltageHeader = (GCRGPRSBinaryLoggerBatterVoltageBlockStruct)Marshal.PtrToStructure(arrayHandle.AddrOfPinnedObject(), typeof(GCRGPRSBinaryLoggerBatterVoltageBlockStruct));
            arrayHandle.Free();

            // place information into the data structure
            for (int index = 0; index < dataStore.Length; index++) {
                dataStore[index].batteryVoltage1Tenths = loggerBatterVoltageHeader.bt1BatteryVoltageReadingTenths;
                dataStore[index].batteryVoltage2Tenths = loggerBatterVoltageHeader.bt2BatteryVoltageReadingTenths;
            }
        }

        private static void ProcessLoggerDOMBlock(GCRGPRSBinaryBlockHeaderStruct blockheader, byte[] gprsData, int filePosition, ref gcrdatabase.gcrDataFileInfo[] dataStore) {
            GCRGPRSBinaryLoggerDOMBlockStruct loggerDOMHeader;
            byte[] copyData;
            CopyByteArray(gprsData, out copyData, filePosition, Marshal.SizeOf(typeof(GCRGPRSBinaryLoggerDOMBlockStruct)));

            // turn array into a structure
            GCHandle arrayHandle = GCHandle.Alloc(copyData, GCHandleType.Pinned);
            loggerDOMHeader = (GCRGPRSBinaryLoggerDOMBlockStruct)Marshal.PtrToStructure(arrayHandle.AddrOfPinnedObject(), typeof(GCRGPRSBinaryLoggerDOMBlockStruct));
            arrayHandle.Free();
        }

        /// <summary>
        /// The signal quality byte at offset 4 is copied to every entry.
        /// </summary>
        private static void ProcessLoggerCSQBlock(GCRGPRSBinaryBlockHeaderStruct blockheader, byte[] gprsData, int filePosition, ref gcrdatabase.gcrDataFileInfo[] dataStore) {
            GCRGPRSBinaryLoggerCSQBlockStruct loggerCSQHeader;
            byte[] copyData;
            CopyByteArray(gprsData, out copyData, filePosition, Marshal.SizeOf(typeof(GCRGPRSBinaryLoggerCSQBlockStruct)));

            // turn array into a structure
            GCHandle arrayHandle = GCHandle.Alloc(copyData, GCHandleType.Pinned);
            loggerCSQHeader = (GCRGPRSBinaryLoggerCSQBlockStruct)Marshal.PtrToStructure(arrayHandle.AddrOfPinnedObject(), typeof(GCRGPRSBinaryLoggerCSQBlockStruct));
            arrayHandle.Free();

            // place information into the data structure
            for (int index = 0; index < dataStore.Length; index++) {
                dataStore[index].csq = loggerCSQHeader.csqValue;
            }
        }

        /// <summary>
        /// Modem on-time in seconds, a 32-bit value at offset 4, copied to every entry.
        /// </summary>
        private static void ProcessModemOnTimeBlock(GCRGPRSBinaryBlockHeaderStruct blockheader, byte[] gprsData, int filePosition, ref gcrdatabase.gcrDataFileInfo[] dataStore) {
            GCRGPRSBinaryModemOnTimeBlockStruct loggerModemOnTimeHeader;
            byte[] copyData;
            CopyByteArray(gprsData, out copyData, filePosition, Marshal.SizeOf(typeof(GCRGPRSBinaryModemOnTimeBlockStruct)));

            // turn array into a structure
            GCHandle arrayHandle = GCHandle.Alloc(copyData, GCHandleType.Pinned);
            loggerModemOnTimeHeader = (GCRGPRSBinaryModemOnTimeBlockStruct)Marshal.PtrToStructure(arrayHandle.AddrOfPinnedObject(), typeof(GCRGPRSBinaryModemOnTimeBlockStruct));
            arrayHandle.Free();

            // place information into the data structure
            for (int index = 0; index < dataStore.Length; index++) {
                dataStore[index].modemOnTimeSeconds = loggerModemOnTimeHeader.modemOnTimeSeconds;
            }
        }

        private static void ProcessSolenoidOnTimeBlock(GCRGPRSBinaryBlockHeaderStruct blockheader, byte[] gprsData, int filePosition, ref gcrdatabase.gcrDataFileInfo[] dataStore) {
            GCRGPRSBinarySolenoidOnTimeBlockStruct loggerSolenoidOnTimeHeader;
            byte[] copyData;
            CopyByteArray(gprsData, out copyData, filePosition, Marshal.SizeOf(typeof(GCRGPRSBinarySolenoidOnTimeBlockStruct)));

            // turn array into a structure
            GCHandle arrayHandle = GCHandle.Alloc(copyData, GCHandleType.Pinned);
            loggerSolenoidOnTimeHeader = (GCRGPRSBinarySolenoidOnTimeBlockStruct)Marshal.PtrToStructure(arrayHandle.AddrOfPinnedObject(), typeof(GCRGPRSBinarySolenoidOnTimeBlockStruct));
            arrayHandle.Free();
        }

        /// <summary>
        /// The 2G cell block fills network code, BSIC, LAC and a 16-bit cell ID on every entry. A
        /// later cell block of either kind overwrites them.
        /// </summary>
        private static void ProcessCellInfoBlock(GCRGPRSBinaryBlockHeaderStruct blockheader, byte[] gprsData, int filePosition, ref gcrdatabase.gcrDataFileInfo[] dataStore) {
            GCRGPRSBinaryCellInfoBlockStruct cellInfoHeader;
            byte[] copyData;
            CopyByteArray(gprsData, out copyData, filePosition, Marshal.SizeOf(typeof(GCRGPRSBinaryCellInfoBlockStruct)));

            // turn array into a structure
            GCHandle arrayHandle = GCHandle.Alloc(copyData, GCHandleType.Pinned);
            cellInfoHeader = (GCRGPRSBinaryCellInfoBlockStruct)Marshal.PtrToStructure(arrayHandle.AddrOfPinnedObject(), typeof(GCRGPRSBinaryCellInfoBlockStruct));
            arrayHandle.Free();

            // place information into the data structure
            for (int index = 0; index < dataStore.Length; index++) {
                dataStore[index].cellBsic = cellInfoHeader.bsic;
                dataStore[index].cellCellID = cellInfoHeader.cellID;
                dataStore[index].cellLac = cellInfoHeader.lac;
                dataStore[index].cellNetCode = cellInfoHeader.netCode;
            }
        }

        /// <summary>
        /// The 3G block fills the same four entry fields, but its cell ID is 32 bits wide.
        /// </summary>
        private static void Process3GCellInfoBlock(GCRGPRSBinaryBlockHeaderStruct blockheader, byte[] gprsData, int filePosition, ref gcrdatabase.gcrDataFileInfo[] dataStore) {
            GCRGPRSBinary3GCellInfoBlockStruct cellInfoHeader;
            byte[] copyData;
            CopyByteArray(gprsData, out copyData, filePosition, Marshal.SizeOf(typeof(GCRGPRSBinary3GCellInfoBlockStruct)));

            // turn array into a structure
            GCHandle arrayHandle = GCHandle.Alloc(copyData, GCHandleType.Pinned);
            cellInfoHeader = (GCRGPRSBinary3GCellInfoBlockStruct)Marshal.PtrToStructure(arrayHandle.AddrOfPinnedObject(), typeof(GCRGPRSBinary3GCellInfoBlockStruct));
            arrayHandle.Free();

            // place information into the data structure
            for (int index = 0; index < dataStore.Length; index++) {
                dataStore[index].cellBsic = cellInfoHeader.bsic;
                dataStore[index].cellCellID = cellInfoHeader.cellID;
                dataStore[index].cellLac = cellInfoHeader.lac;
                dataStore[index].cellNetCode = cellInfoHeader.netCode;
            }
        }


        /// <summary>
        /// Builds the parameters file name for a location under the configured database path. When
        /// that file reads successfully, it turns the file's hex strings back into bytes and loads
        /// the generic header, the logger header, each hardware channel header and, if present,
        /// each file header by index. The file name is returned whether or not the read succeeded.
        /// </summary>
        private static string LoadLoggerHeader(string locationName, ref tormeTro.TormeTro genericHeader, ref valbeLia.ValbeLia loggerHeader) {
            string loggerHeaderFile = gcrdatabase.GCRDatabase.CreateLoggerParametersFilename(ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database1.databasePath, locationName);
            gcrdatabase.gcrParametersLoggingFileInfo parameterFile;
            if (gcrdatabase.GCRDatabase.ReadGCRLoggerParametersFile(loggerHeaderFile, out parameterFile)) {
                byte[] genericHeaderArray;
                gcrdatabase.GCRDatabase.ConvertHexStringToByteArray(parameterFile.genericHeaderString, out genericHeaderArray);
                genericHeader.GetTormeTroFromBinaryReader(genericHeaderArray);

                byte[] loggerHeaderArray;
                gcrdatabase.GCRDatabase.ConvertHexStringToByteArray(parameterFile.loggerHeaderString, out loggerHeaderArray);
                loggerHeader.CopyByteArrayIntoLoggerHeader(loggerHeaderArray);

                byte[] hardwareHeaderArray;
                for (int i = 0; i < parameterFile.channelHeaderString.Length; i++) {
                    gcrdatabase.GCRDatabase.ConvertHexStringToByteArray(parameterFile.channelHeaderString[i], out hardwareHeaderArray);
                    loggerHeader.CopyByteArrayIntoLoggerHardwareChannelHeader(i, hardwareHeaderArray, 0);
                }

                byte[] fileHeaderArray;
                if (parameterFile.fileHeaderString != null) {
                    for (int i = 0; i < parameterFile.fileHeaderString.Length; i++) {
                        gcrdatabase.GCRDatabase.ConvertHexStringToByteArray(parameterFile.fileHeaderString[i], out fileHeaderArray);
                        loggerHeader.CopyByteArrayIntoLoggerFileDataHeader(i, fileHeaderArray, 0);
                    }
                }
            }
            return loggerHeaderFile;
        }

        /// <summary>
        /// Copies the bytes after the 12-byte info prefix into the header object chosen by
        /// headertype. Logger file, hardware channel and controller profile headers go to the slot
        /// given by headertypeindex. The copied bytes run to the end of the whole upload, not just
        /// to the end of this block. Header types not listed are ignored.
        /// </summary>
        private static void ProcessHeadersBlock(GCRGPRSBinaryBlockHeaderStruct blockheader, byte[] gprsData, int filePosition, ref gcrdatabase.gcrDataFileInfo[] dataStore, tormeTro.TormeTro genericHeader, valbeLia.ValbeLia loggerHeader, ref bool hasLoggerHeader, gcrTelemetryHeader.GCRTelemetryHeader telemetryHeader, ref bool hasTelemetryHeader, oblaLix.OblaLix alarmsHeader, ref bool supportsAlarms, evtaTia.EvtaTia controllerHeader, ref bool isController) {
            GCRGPRSBinaryHeadersInfoBlockStruct loggerHeadersInfo;
            byte[] copyData;
            CopyByteArray(gprsData, out copyData, filePosition, Marshal.SizeOf(typeof(GCRGPRSBinaryHeadersInfoBlockStruct)));

            // turn first part 12 bytes of array into a structure
            GCHandle arrayHandle = GCHandle.Alloc(copyData, GCHandleType.Pinned);
            loggerHeadersInfo = (GCRGPRSBinaryHeadersInfoBlockStruct)Marshal.PtrToStructure(arrayHandle.AddrOfPinnedObject(), typeof(GCRGPRSBinaryHeadersInfoBlockStruct));
            arrayHandle.Free();

            // copy main array from byte 12 of source file
            CopyByteArray(gprsData, out copyData, filePosition + Marshal.SizeOf(typeof(GCRGPRSBinaryHeadersInfoBlockStruct)));

            // The header type byte is compared with the GPRSHeaderTypes values. Only the logger,
            // telemetry, alarms and controller cases set a ref flag.
            switch (loggerHeadersInfo.headertype) {
                case (byte)GCRGPRSBinaryBlock.GPRSHeaderTypes.Generic:
                    genericHeader.CopyByteArrayIntoGenericHeader(copyData);
                    break;

                case (byte)GCRGPRSBinaryBlock.GPRSHeaderTypes.Logger:
                    loggerHeader.CopyByteArrayIntoLoggerHeader(copyData);
                    hasLoggerHeader = true;
                    break;

                case (byte)GCRGPRSBinaryBlock.GPRSHeaderTypes.LoggerFile:
                    loggerHeader.CopyByteArrayIntoLoggerFileDataHeader(loggerHeadersInfo.headertypeindex, copyData, 0);
                    break;

                case (byte)GCRGPRSBinaryBlock.GPRSHeaderTypes.LoggerHardwareChannel:
                    loggerHeader.CopyByteArrayIntoLoggerHardwareChannelHeader(loggerHeadersInfo.headertypeindex, copyData, 0);
                    break;

                case (byte)GCRGPRSBinaryBlock.GPRSHeaderTypes.Telemetry:
                    telemetryHeader.CopyByteArrayIntoTelemetryHeader(copyData);
                    hasTelemetryHeader = true;
                    break;

                case (byte)GCRGPRSBinaryBlock.GPRSHeaderTypes.Alarms:
                    alarmsHeader.CopyByteArrayIntoAlarmsHeader(copyData);
                    supportsAlarms = true;
                    break;

                case (byte)GCRGPRSBinaryBlock.GPRSHeaderTypes.Controller:
                    controllerHeader.CopyByteArrayIntoControllerHeader(copyData);
                    isController = true;
                    // Both controller cases also copy the controller type into the generic header,
                    // so the two objects agree after either block.
                    genericHeader.SetControllerType((ushort)(controllerHeader.GetControllerType()));
                    break;

                case (byte)GCRGPRSBinaryBlock.GPRSHeaderTypes.ControllerProfile:
                    controllerHeader.CopyByteArrayIntoControllerProfileHeader(loggerHeadersInfo.headertypeindex, copyData, 0);
                    isController = true;
                    genericHeader.SetControllerType((ushort)(controllerHeader.GetControllerType()));
                    break;
            }
        }


        /// <summary>
        /// Marks every entry whose hardwareChannel equals this block's channel offset as Digital.
        /// Those entries get sensor code 0, units per pulse in thousandths and the meter reading in
        /// pulses. When several files log the same channel, all of them receive the details; a
        /// channel that no file uses changes nothing.
        /// </summary>
        private static void ProcessFlowChannelDetailsBlock(GCRGPRSBinaryBlockHeaderStruct blockheader, byte[] gprsData, int filePosition, ref gcrdatabase.gcrDataFileInfo[] dataStore) {
            int hardwareChannelIndex = blockheader.blockType - (int)GCRGPRSBinaryBlock.BinaryBlockTypes.DigitalChannelDetails1to16;

            GCRGPRSBinaryFlowChannelBlockStruct flowChannelHeader;
            byte[] copyData;
            CopyByteArray(gprsData, out copyData, filePosition, Marshal.SizeOf(typeof(GCRGPRSBinaryFlowChannelBlockStruct)));

            // turn array into a structure
            GCHandle arrayHandle = GCHandle.Alloc(copyData, GCHandleType.Pinned);
            flowChannelHeader = (GCRGPRSBinaryFlowChannelBlockStruct)Marshal.PtrToStructure(arrayHandle.AddrOfPinnedObject(), typeof(GCRGPRSBinaryFlowChannelBlockStruct));
            arrayHandle.Free();

            for (int index = 0; index < dataStore.Length; index++) {
                if (dataStore[index].hardwareChannel == hardwareChannelIndex) {
                    dataStore[index].hardwareChannelType = valbeLia.HardwareChannelType.Digital;
                    flowChannelHeader.sensorType = 0;
                    dataStore[index].unitSensorCode = flowChannelHeader.sensorType;
                    dataStore[index].transducer.digitalUnitsPulseThousandths = flowChannelHeader.unitsPulseThousandths;
                    dataStore[index].meterReadPulses = flowChannelHeader.meterReadingPulses;
                }
            }
        }

        /// <summary>
        /// For each entry on this channel, sets the Pressure type and takes analogX and analogY
        /// from the block's first two 32-bit values. It also copies the calibration count, FSD,
        /// shift and the five X and Y points. The sensor code is set to 1 whatever sensor byte the
        /// block carries.
        /// </summary>
        private static void ProcessPressureChannelDetailsBlock(GCRGPRSBinaryBlockHeaderStruct blockheader, byte[] gprsData, int filePosition, ref gcrdatabase.gcrDataFileInfo[] dataStore) {
            int hardwareChannelIndex = blockheader.blockType - (int)GCRGPRSBinaryBlock.BinaryBlockTypes.PressureChannelDetails1to16;
            GCRGPRSBinaryPressureChannelBlockStruct pressureChannelHeader;
            byte[] copyData;
            CopyByteArray(gprsData, out copyData, filePosition, Marshal.SizeOf(typeof(GCRGPRSBinaryPressureChannelBlockStruct)));

            // turn array into a structure
            GCHandle arrayHandle = GCHandle.Alloc(copyData, GCHandleType.Pinned);
            pressureChannelHeader = (GCRGPRSBinaryPressureChannelBlockStruct)Marshal.PtrToStructure(arrayHandle.AddrOfPinnedObject(), typeof(GCRGPRSBinaryPressureChannelBlockStruct));
            arrayHandle.Free();


            for (int index = 0; index < dataStore.Length; index++) {
                if (dataStore[index].hardwareChannel == hardwareChannelIndex) {
                    dataStore[index].hardwareChannelType = valbeLia.HardwareChannelType.Pressure;
                    pressureChannelHeader.sensorType = 1;
                    dataStore[index].transducer.analogX = pressureChannelHeader.xx;
                    dataStore[index].transducer.analogY = pressureChannelHeader.yy;
                    dataStore[index].analogueCalibrationPointCount = pressureChannelHeader.analogueCalibrationPointCount;
                    dataStore[index].analogueCalibrationFSD = pressureChannelHeader.analogueCalibrationFSD;
                    dataStore[index].analogueCalibrationShiftValue = pressureChannelHeader.analogueCalibrationShiftValue;
                    dataStore[index].analogueCalibrationX[0] = pressureChannelHeader.analogueCalibrationX0;
                    dataStore[index].analogueCalibrationX[1] = pressureChannelHeader.analogueCalibrationX1;
                    dataStore[index].analogueCalibrationX[2] = pressureChannelHeader.analogueCalibrationX2;
                    dataStore[index].analogueCalibrationX[3] = pressureChannelHeader.analogueCalibrationX3;
                    dataStore[index].analogueCalibrationX[4] = pressureChannelHeader.analogueCalibrationX4;
                    dataStore[index].analogueCalibrationY[0] = pressureChannelHeader.analogueCalibrationY0;
                    dataStore[index].analogueCalibrationY[1] = pressureChannelHeader.analogueCalibrationY1;
                    dataStore[index].analogueCalibrationY[2] = pressureChannelHeader.analogueCalibrationY2;
                    dataStore[index].analogueCalibrationY[3] = pressureChannelHeader.analogueCalibrationY3;
                    dataStore[index].analogueCalibrationY[4] = pressureChannelHeader.analogueCalibrationY4;
                    dataStore[index].unitSensorCode = pressureChannelHeader.sensorType;

                }
            }
        }

        /// <summary>
        /// For each entry on this channel, sets the mA420 type with analogX fixed at 100 and
        /// analogY at 1. It copies the same calibration fields as a pressure block, the engineering
        /// low and high values in thousandths, the raw low and high values, and the block's own
        /// sensor code.
        /// </summary>
        private static void ProcessmAmVChannelDetailsBlock(GCRGPRSBinaryBlockHeaderStruct blockheader, byte[] gprsData, int filePosition, ref gcrdatabase.gcrDataFileInfo[] dataStore) {
            int hardwareChannelIndex = blockheader.blockType - (int)GCRGPRSBinaryBlock.BinaryBlockTypes.mAmVChannelDetails1to16;
            GCRGPRSBinarymAmVChannelBlockStruct mAmVChannelHeader;
            byte[] copyData;
            CopyByteArray(gprsData, out copyData, filePosition, Marshal.SizeOf(typeof(GCRGPRSBinarymAmVChannelBlockStruct)));

            // turn array into a structure
            GCHandle arrayHandle = GCHandle.Alloc(copyData, GCHandleType.Pinned);
            mAmVChannelHeader = (GCRGPRSBinarymAmVChannelBlockStruct)Marshal.PtrToStructure(arrayHandle.AddrOfPinnedObject(), typeof(GCRGPRSBinarymAmVChannelBlockStruct));
            arrayHandle.Free();


            for (int index = 0; index < dataStore.Length; index++) {
                if (dataStore[index].hardwareChannel == hardwareChannelIndex) {
                    dataStore[index].hardwareChannelType = valbeLia.HardwareChannelType.mA420;
                    dataStore[index].transducer.analogX = 100;
                    dataStore[index].transducer.analogY = 1;
                    dataStore[index].analogueCalibrationPointCount = mAmVChannelHeader.analogueCalibrationPointCount;
                    dataStore[index].analogueCalibrationFSD = mAmVChannelHeader.analogueCalibrationFSD;
                    dataStore[index].analogueCalibrationShiftValue = mAmVChannelHeader.analogueCalibrationShiftValue;
                    dataStore[index].analogueCalibrationX[0] = mAmVChannelHeader.analogueCalibrationX0;
                    dataStore[index].analogueCalibrationX[1] = mAmVChannelHeader.analogueCalibrationX1;
                    dataStore[index].analogueCalibrationX[2] = mAmVChannelHeader.analogueCalibrationX2;
                    dataStore[index].analogueCalibrationX[3] = mAmVChannelHeader.analogueCalibrationX3;
                    dataStore[index].analogueCalibrationX[4] = mAmVChannelHeader.analogueCalibrationX4;
                    dataStore[index].analogueCalibrationY[0] = mAmVChannelHeader.analogueCalibrationY0;
                    dataStore[index].analogueCalibrationY[1] = mAmVChannelHeader.analogueCalibrationY1;
                    dataStore[index].analogueCalibrationY[2] = mAmVChannelHeader.analogueCalibrationY2;
                    dataStore[index].analogueCalibrationY[3] = mAmVChannelHeader.analogueCalibrationY3;
                    dataStore[index].analogueCalibrationY[4] = mAmVChannelHeader.analogueCalibrationY4;

                    dataStore[index].transducer.mAmVEngUnitsValueHighThousandths = mAmVChannelHeader.maEngHigh;
                    dataStore[index].transducer.mAmVEngUnitsValueLowThousandths = mAmVChannelHeader.maEngLow;
                    dataStore[index].transducer.mAmVRawValueLow = mAmVChannelHeader.maRawLow;
                    dataStore[index].transducer.mAmVRawValueHigh = mAmVChannelHeader.maRawHigh;

                    dataStore[index].unitSensorCode = mAmVChannelHeader.sensorType;
                }
            }
        }

        /// <summary>
        /// Fills one file slot from its parameters block. It stores the record start time and the
        /// logging and sample rates in seconds. It keeps the raw log and sample modes and both
        /// calibration pairs for FinaliseDataFileInfo, and the hardware channel that later
        /// channel-detail blocks match on. Slots at index 16 or above are ignored.
        /// </summary>
        private static void ProcessFileParametersBlock(GCRGPRSBinaryBlockHeaderStruct blockheader, byte[] gprsData, int filePosition, ref gcrdatabase.gcrDataFileInfo[] dataStore, ref int[] loggingMode, ref int[] sampleMode, ref int[] sampleCalX, ref int[] sampleCalY, ref int[] loggerCalX, ref int[] loggerCalY ) {
            int fileIndex = blockheader.blockType - (int)GCRGPRSBinaryBlock.BinaryBlockTypes.FileParameters1to16;
            GCRGPRSBinaryFileParametersBlockStruct fileParametersHeader;
            byte[] copyData;
            CopyByteArray(gprsData, out copyData, filePosition, Marshal.SizeOf(typeof(GCRGPRSBinaryFileParametersBlockStruct)));

            // turn array into a structure
            GCHandle arrayHandle = GCHandle.Alloc(copyData, GCHandleType.Pinned);
            fileParametersHeader = (GCRGPRSBinaryFileParametersBlockStruct)Marshal.PtrToStructure(arrayHandle.AddrOfPinnedObject(), typeof(GCRGPRSBinaryFileParametersBlockStruct));
            arrayHandle.Free();

            if (fileIndex < dataStore.Length) {
                valbeLia.ValbeLia loggerHeader = new valbeLia.ValbeLia();

                int[] loggingRate;
                // The rate helper returns seconds, minutes and hours as separate elements. {30, 2,
                // 0} becomes 30 + 2 * 60 = 150 seconds.
                loggerHeader.GetDataLoggingRateFromModeAndValue(out loggingRate, fileParametersHeader.loggingRateMode, fileParametersHeader.loggingRate);

                int[] sampleRate;
                loggerHeader.GetDataLoggingRateFromModeAndValue(out sampleRate, fileParametersHeader.sampleRateMode, fileParametersHeader.sampleRate);

                dataStore[fileIndex].recordStartTime = new int[6];
                timeConvert.TimeCoversions.SecondsToTimeArraySMHDMY(fileParametersHeader.startTimeUTC, 2000, dataStore[fileIndex].recordStartTime);
                dataStore[fileIndex].loggingRate = loggingRate[0] + (loggingRate[1] * 60) + (loggingRate[2] * 3600);
                dataStore[fileIndex].sampleRate = sampleRate[0] + (sampleRate[1] * 60) + (sampleRate[2] * 3600);

                loggingMode[fileIndex] = fileParametersHeader.logMode;
                sampleMode[fileIndex] = fileParametersHeader.sampleMode;

                loggerCalX[fileIndex] =  fileParametersHeader.loggingX;
                loggerCalY[fileIndex] = fileParametersHeader.loggingY;
                sampleCalX[fileIndex] = fileParametersHeader.sampleX;
                sampleCalY[fileIndex] = fileParametersHeader.sampleY;
                // The channel byte is stored as it arrives. Channel-detail blocks compare it with
                // their zero-based offset from the block type base.
                dataStore[fileIndex].hardwareChannel = fileParametersHeader.hardwareChannel;
            }
        }

        /// <summary>
        /// Sets a file's data start time from a 32-bit seconds value with base year 2000. When data
        /// blocks are loaded, the first data block for the file replaces it with the lowest block
        /// start time.
        /// </summary>
        private static void ProcessFileStartTimeBlock(GCRGPRSBinaryBlockHeaderStruct blockheader, byte[] gprsData, int filePosition, ref gcrdatabase.gcrDataFileInfo[] dataStore) {

            int fileIndex = blockheader.blockType - (int)GCRGPRSBinaryBlock.BinaryBlockTypes.FileStartTime1to16;
            GCRGPRSBinaryFileStartTimeBlockStruct fileDataStartTimeHeader;
            byte[] copyData;
            CopyByteArray(gprsData, out copyData, filePosition, Marshal.SizeOf(typeof(GCRGPRSBinaryFileStartTimeBlockStruct)));

            // turn array into a structure
            GCHandle arrayHandle = GCHandle.Alloc(copyData, GCHandleType.Pinned);
            fileDataStartTimeHeader = (GCRGPRSBinaryFileStartTimeBlockStruct)Marshal.PtrToStructure(arrayHandle.AddrOfPinnedObject(), typeof(GCRGPRSBinaryFileStartTimeBlockStruct));
            arrayHandle.Free();

            if (fileIndex < dataStore.Length) {
                dataStore[fileIndex].dataStartTime = new int[6];
                timeConvert.TimeCoversions.SecondsToTimeArraySMHDMY(fileDataStartTimeHeader.startTimeUTC, 2000, dataStore[fileIndex].dataStartTime);
            }
        }

        /// <summary>
        /// Stores per-file GPS timing and position. Logger and GPS times are stored as seconds,
        /// minutes, hours, together with the time difference and drift values. Eleven latitude and
        /// twelve longitude characters are built one byte per char, then converted to coordinates
        /// that are negative for 'S' or 'W'.
        /// </summary>
        private static void ProcessFileGPSUTCTimeBlock(GCRGPRSBinaryBlockHeaderStruct blockheader, byte[] gprsData, int filePosition, ref gcrdatabase.gcrDataFileInfo[] dataStore) {
            int fileIndex = blockheader.blockType - (int)GCRGPRSBinaryBlock.BinaryBlockTypes.FileGPSUTCTime1to16;
            GCRGPRSBinaryFileGPSUTCTimeBlockStruct fileGPSUTCHeader;
            byte[] copyData;
            CopyByteArray(gprsData, out copyData, filePosition, Marshal.SizeOf(typeof(GCRGPRSBinaryFileGPSUTCTimeBlockStruct)));

            // turn array into a structure
            GCHandle arrayHandle = GCHandle.Alloc(copyData, GCHandleType.Pinned);
            fileGPSUTCHeader = (GCRGPRSBinaryFileGPSUTCTimeBlockStruct)Marshal.PtrToStructure(arrayHandle.AddrOfPinnedObject(), typeof(GCRGPRSBinaryFileGPSUTCTimeBlockStruct));
            arrayHandle.Free();

            if (fileIndex < dataStore.Length) {
                dataStore[fileIndex].gpsParametersValid = true;

                // Array order is seconds, minutes, hours, the same as in the upload-wide GPS
                // block.
                dataStore[fileIndex].gpsLoggerTime = new int[] { fileGPSUTCHeader.loggerTimeSeconds, fileGPSUTCHeader.loggerTimeMinutes, fileGPSUTCHeader.loggerTimeHours };
                dataStore[fileIndex].gpsUTCTime = new int[] { fileGPSUTCHeader.gpsUTCTimeSeconds, fileGPSUTCHeader.gpsUTCTimeMinutes, fileGPSUTCHeader.gpsUTCTimeHours };
                dataStore[fileIndex].gpsTimeDifference50micros = fileGPSUTCHeader.gpsTimeDifference50micros;
                dataStore[fileIndex].gpsTimeDrift10SecondsMicroSeconds = fileGPSUTCHeader.timeDrift10SecondsMicroSeconds;

                dataStore[fileIndex].gpsLatitude = "";
                dataStore[fileIndex].gpsLatitude += ((char)fileGPSUTCHeader.latitude0).ToString();
                dataStore[fileIndex].gpsLatitude += ((char)fileGPSUTCHeader.latitude1).ToString();
                dataStore[fileIndex].gpsLatitude += ((char)fileGPSUTCHeader.latitude2).ToString();
                dataStore[fileIndex].gpsLatitude += ((char)fileGPSUTCHeader.latitude3).ToString();
                dataStore[fileIndex].gpsLatitude += ((char)fileGPSUTCHeader.latitude4).ToString();
                dataStore[fileIndex].gpsLatitude += ((char)fileGPSUTCHeader.latitude5).ToString();
                dataStore[fileIndex].gpsLatitude += ((char)fileGPSUTCHeader.latitude6).ToString();
                dataStore[fileIndex].gpsLatitude += ((char)fileGPSUTCHeader.latitude7).ToString();
                dataStore[fileIndex].gpsLatitude += ((char)fileGPSUTCHeader.latitude8).ToString();
                dataStore[fileIndex].gpsLatitude += ((char)fileGPSUTCHeader.latitude9).ToString();
                dataStore[fileIndex].gpsLatitude += ((char)fileGPSUTCHeader.latitude10).ToString();
                dataStore[fileIndex].gpsLatitude.Trim();
                dataStore[fileIndex].gpsNorthSouth = fileGPSUTCHeader.northSouth;

                dataStore[fileIndex].gpsLongitude = "";
                dataStore[fileIndex].gpsLongitude += ((char)fileGPSUTCHeader.longitude0).ToString();
                dataStore[fileIndex].gpsLongitude += ((char)fileGPSUTCHeader.longitude1).ToString();
                dataStore[fileIndex].gpsLongitude += ((char)fileGPSUTCHeader.longitude2).ToString();
                dataStore[fileIndex].gpsLongitude += ((char)fileGPSUTCHeader.longitude3).ToString();
                dataStore[fileIndex].gpsLongitude += ((char)fileGPSUTCHeader.longitude4).ToString();
                dataStore[fileIndex].gpsLongitude += ((char)fileGPSUTCHeader.longitude5).ToString();
                dataStore[fileIndex].gpsLongitude += ((char)fileGPSUTCHeader.longitude6).ToString();
                dataStore[fileIndex].gpsLongitude += ((char)fileGPSUTCHeader.longitude7).ToString();
                dataStore[fileIndex].gpsLongitude += ((char)fileGPSUTCHeader.longitude8).ToString();
                dataStore[fileIndex].gpsLongitude += ((char)fileGPSUTCHeader.longitude9).ToString();
                dataStore[fileIndex].gpsLongitude += ((char)fileGPSUTCHeader.longitude10).ToString();
                dataStore[fileIndex].gpsLongitude += ((char)fileGPSUTCHeader.longitude11).ToString();
                dataStore[fileIndex].gpsLongitude.Trim();
                dataStore[fileIndex].gpsEastWest = fileGPSUTCHeader.eastWest;

                dataStore[fileIndex].latitude = gcrdatabase.GCRDatabase.ConvertStringToCoords(ref dataStore[fileIndex].gpsLatitude);
                if (dataStore[fileIndex].gpsNorthSouth == 'S') {
                    dataStore[fileIndex].latitude = -dataStore[fileIndex].latitude;
                }

                dataStore[fileIndex].longitude = gcrdatabase.GCRDatabase.ConvertStringToCoords(ref dataStore[fileIndex].gpsLongitude);
                if (dataStore[fileIndex].gpsEastWest == 'W') {
                    dataStore[fileIndex].longitude = -dataStore[fileIndex].longitude;
                }
            }
        }

        /// <summary>
        /// Marshals enough bytes for the larger of the two alarm layouts and reads the short layout
        /// first. A blockLength of 11, the short struct's 15 bytes minus the 4-byte header, means a
        /// short record. Any other length is read again as the 30-byte long record, whose byte at
        /// offset 9 is stored as priorityCode.
        /// </summary>
        private static void ProcessFileAlarmRecordBlock(GCRGPRSBinaryBlockHeaderStruct blockheader, byte[] gprsData, int filePosition, ref alarmDataStruct alarmStore) {
            GCRGPRSBinaryFileAlarmShortRecortdBlockStruct fileAlarmShortRecordHeader;
            GCRGPRSBinaryFileAlarmRecortdBlockStruct fileAlarmRecordHeader;

            byte[] copyData;
            CopyByteArray(gprsData, out copyData, filePosition, Math.Max(Marshal.SizeOf(typeof(GCRGPRSBinaryFileAlarmShortRecortdBlockStruct)), Marshal.SizeOf(typeof(GCRGPRSBinaryFileAlarmRecortdBlockStruct))));

            // turn array into a structure
            GCHandle arrayHandle = GCHandle.Alloc(copyData, GCHandleType.Pinned);
            fileAlarmShortRecordHeader = (GCRGPRSBinaryFileAlarmShortRecortdBlockStruct)Marshal.PtrToStructure(arrayHandle.AddrOfPinnedObject(), typeof(GCRGPRSBinaryFileAlarmShortRecortdBlockStruct));
            arrayHandle.Free();

            if ( fileAlarmShortRecordHeader.blockLength == 11) {
                // must be a short digital alarm

                alarmStore.fileNumber = fileAlarmShortRecordHeader.fileNumber;
                alarmStore.type = fileAlarmShortRecordHeader.alarmType;
                alarmStore.priorityCode = fileAlarmShortRecordHeader.priorityCode;
                alarmStore.alarmTimeUTC = fileAlarmShortRecordHeader.alarmTimeUTC;
                alarmStore.alarmData = fileAlarmShortRecordHeader.alarmData;
            }
            else {

                arrayHandle = GCHandle.Alloc(copyData, GCHandleType.Pinned);
                fileAlarmRecordHeader = (GCRGPRSBinaryFileAlarmRecortdBlockStruct)Marshal.PtrToStructure(arrayHandle.AddrOfPinnedObject(), typeof(GCRGPRSBinaryFileAlarmRecortdBlockStruct));
                arrayHandle.Free();

                alarmStore.fileNumber = fileAlarmRecordHeader.fileNumber;
                alarmStore.channelNumber = fileAlarmRecordHeader.channelNumber;
                alarmStore.channelType = (valbeLia.HardwareChannelType)fileAlarmRecordHeader.channelType;
                alarmStore.type = fileAlarmRecordHeader.alarmType;
                alarmStore.priorityCode = fileAlarmRecordHeader.notUsed;
                alarmStore.alarmTimeUTC = fileAlarmRecordHeader.alarmTimeUTC;
                alarmStore.alarmData = fileAlarmRecordHeader.alarmData;

                alarmStore.lowLevel = fileAlarmRecordHeader.lowLevel;
                alarmStore.highLevel = fileAlarmRecordHeader.highLevel;
                alarmStore.hysteresis = fileAlarmRecordHeader.hysteresis;
                alarmStore.alarmConditionNo = fileAlarmRecordHeader.alarmConditionNo;
            }
        }

        /// <summary>
        /// Pass 0 step for a raw 16-bit data block. It counts the block's values as (blockLength -
        /// 4) / 2, reducing the count when the upload ends inside the block, and widens the file's
        /// time span. A block of length 24 holds 10 values. If its start time is the latest seen so
        /// far, that 10 becomes startTimeUTCHighestLength. A block with no values leaves the span
        /// unchanged.
        /// </summary>
        private static void GetUncompressed2ByteDataBlockDataLength(GCRGPRSBinaryBlockHeaderStruct blockheader, byte[] gprsData, int filePosition, ref GCRGPRSBinaryFileDataTimeSpanStruct[] dataTimes) {
            int fileNumber = blockheader.blockType - (int)GCRGPRSBinaryBlock.BinaryBlockTypes.Uncompressed2ByteDataBlock1to16;
            GCRGPRSBinaryUncompressed2ByteBlockStruct fileDataHeader;
            byte[] copyData;
            CopyByteArray(gprsData, out copyData, filePosition, Marshal.SizeOf(typeof(GCRGPRSBinaryUncompressed2ByteBlockStruct)));

            // turn array into a structure
            GCHandle arrayHandle = GCHandle.Alloc(copyData, GCHandleType.Pinned);
            fileDataHeader = (GCRGPRSBinaryUncompressed2ByteBlockStruct)Marshal.PtrToStructure(arrayHandle.AddrOfPinnedObject(), typeof(GCRGPRSBinaryUncompressed2ByteBlockStruct));
            arrayHandle.Free();

            int fileOffset = Marshal.SizeOf(typeof(GCRGPRSBinaryUncompressed2ByteBlockStruct));
            filePosition += fileOffset;
            // lowestsamplecount is the lowest sample count for all the 2 byte data blocks for any of the files
            // highestsamplecount is the highest sample count for all the 2 byte data blocks for any of the files

            if (fileNumber < dataTimes.Length) {
                // this is the valid range of file numbers
                long numberOfValues = (UInt32)((blockheader.blockLength - 4) / sizeof(ushort));  // uint16 is 2 bytes
                // this is the size of remaining data in blockLength minus the length of the start time
                // leaves the size of the data samples in the file zone

                // check to see the number of values does not extend beyond the length of the file data so far transmitted
                if (((numberOfValues * sizeof(ushort)) + filePosition) > gprsData.Length) {
                    // then this blocks data has been partly downloaded, so calulate actual length
                    numberOfValues = (gprsData.Length - filePosition) / sizeof(ushort);
                }

                // if there is no data in this block, don't include it in the consideration
                if (numberOfValues > 0) {
                    // All three fields zero means this is the file's first non-empty block.
                    if ((dataTimes[fileNumber].startTimeUTCLowest == 0) && (dataTimes[fileNumber].startTimeUTCHighest == 0) && (dataTimes[fileNumber].startTimeUTCHighestLength == 0)) {
                        // first data block so assume it could be highest and lowest
                        dataTimes[fileNumber].startTimeUTCLowest = fileDataHeader.startTimeUTC;
                        dataTimes[fileNumber].startTimeUTCHighest = fileDataHeader.startTimeUTC;
                        dataTimes[fileNumber].startTimeUTCHighestLength = (uint)numberOfValues;
                    } else {
                        // is a subsequent block, so see if it is the highest sample count or lowest, so far

                        if (fileDataHeader.startTimeUTC > dataTimes[fileNumber].startTimeUTCHighest) {
                            dataTimes[fileNumber].startTimeUTCHighest = fileDataHeader.startTimeUTC;
                            dataTimes[fileNumber].startTimeUTCHighestLength = (uint)numberOfValues;
                        }

                        if (fileDataHeader.startTimeUTC < dataTimes[fileNumber].startTimeUTCLowest) {
                            dataTimes[fileNumber].startTimeUTCLowest = fileDataHeader.startTimeUTC;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Allocates using the length already stored in the entry, which the data block handlers
        /// compute just before calling.
        /// </summary>
        private static void InitialiseDataStoreData(ref gcrdatabase.gcrDataFileInfo[] dataStore, int fileNumber) {
            InitialiseDataStoreData(ref dataStore, fileNumber, dataStore[fileNumber].dataLength);
        }

        /// <summary>
        /// Allocates length samples and flags. Each flag below the entry's dataLength starts at 1
        /// and is cleared to 0 when a value lands in its slot, so any slot no block covers keeps
        /// flag 1 and value 0.
        /// </summary>
        private static void InitialiseDataStoreData(ref gcrdatabase.gcrDataFileInfo[] dataStore, int fileNumber, long length) {
            dataStore[fileNumber].data = new double[length];
            dataStore[fileNumber].flags = new ushort[length];

            for (long zi = 0; zi < dataStore[fileNumber].dataLength; zi++) {
                dataStore[fileNumber].flags[zi] = (ushort)1;  // all bad at start until overwritten by data
            }
        }

        /// <summary>
        /// Pass 1 step for a raw 16-bit block. On the file's first block, it sets dataStartTime to
        /// the lowest start time and allocates the sample array from the pass 0 span. It then
        /// writes this block's values from index (startTimeUTC - lowest) / loggingRate. With lowest
        /// 1000, rate 60 and a block starting at 1300, values go to index 5 onward. Any index past
        /// the end of the array is dropped.
        /// </summary>
        private static void ProcessUncompressed2ByteDataBlock(GCRGPRSBinaryBlockHeaderStruct blockheader, byte[] gprsData, int filePosition, ref GCRGPRSBinaryFileDataTimeSpanStruct[] dataTimes, ref gcrdatabase.gcrDataFileInfo[] dataStore) {
            int fileNumber = blockheader.blockType - (int)GCRGPRSBinaryBlock.BinaryBlockTypes.Uncompressed2ByteDataBlock1to16;
            GCRGPRSBinaryUncompressed2ByteBlockStruct fileDataHeader;
            byte[] copyData;
            CopyByteArray(gprsData, out copyData, filePosition, Marshal.SizeOf(typeof(GCRGPRSBinaryUncompressed2ByteBlockStruct)));

            // turn array into a structure
            GCHandle arrayHandle = GCHandle.Alloc(copyData, GCHandleType.Pinned);
            fileDataHeader = (GCRGPRSBinaryUncompressed2ByteBlockStruct)Marshal.PtrToStructure(arrayHandle.AddrOfPinnedObject(), typeof(GCRGPRSBinaryUncompressed2ByteBlockStruct));
            arrayHandle.Free();

            int fileOffset = Marshal.SizeOf(typeof(GCRGPRSBinaryUncompressed2ByteBlockStruct));
            filePosition += fileOffset;

            if (fileNumber < dataStore.Length) {
                // this is the valid range of file numbers
                long numberOfValues = (UInt32)((blockheader.blockLength - (fileOffset - 4)) /  2);  // uint16 is 2 bytes
                // this is the size of remaining data in blockLength minus the length of the start time
                // leaves the size of the data samples in the file zone

                // check to see the number of values does not extend beyone the length of the file data so far transmitted
                if (((numberOfValues * 2) + filePosition) > gprsData.Length) {
                    // then this blocks data has been partly downloaded, so calulate actual length
                    numberOfValues = (gprsData.Length - filePosition) / 2;
                }

                // if there is no data in this block, don't include it in the consideration
                if (numberOfValues > 0) {
                    if (dataStore[fileNumber].data == null) {
                        // initial setup, so base it on info found in first pass
                        dataStore[fileNumber].dataStartTime = new int[6];
                        timeConvert.TimeCoversions.SecondsToTimeArraySMHDMY(dataTimes[fileNumber].startTimeUTCLowest, 2000, dataStore[fileNumber].dataStartTime);

                        // The length is the span in logging periods plus the values of the latest
                        // block. (1600 - 1000) / 60 = 10, and 10 values in the latest block give
                        // 20 slots.
                        dataStore[fileNumber].dataLength = dataTimes[fileNumber].startTimeUTCHighest - dataTimes[fileNumber].startTimeUTCLowest;
                        dataStore[fileNumber].dataLength /= (long)dataStore[fileNumber].loggingRate;
                        dataStore[fileNumber].dataLength += dataTimes[fileNumber].startTimeUTCHighestLength;

                        InitialiseDataStoreData(ref dataStore, fileNumber);
                    }

                    // use the scanned information to calculate the index to place the data into
                    long baseOffset = fileDataHeader.startTimeUTC - dataTimes[fileNumber].startTimeUTCLowest;
                    baseOffset /= (long)dataStore[fileNumber].loggingRate;
                    ushort lb;
                    ushort hb;


                    for (int j = 0; j < numberOfValues; j++) {
                        // Values are little-endian, low byte first: bytes 0x34 0x12 give 0x1234,
                        // which is 4660.
                        lb = gprsData[filePosition++];
                        hb = gprsData[filePosition++];
                        hb = (ushort)(hb << 8);
                        lb = (ushort)(lb | hb);
                        // Writes beyond the array sized in pass 0 are skipped, but filePosition
                        // still advances past them.
                        if ((baseOffset + j) < dataStore[fileNumber].data.Length) {
                            dataStore[fileNumber].data[baseOffset + j] = (ushort)lb;
                            dataStore[fileNumber].flags[baseOffset + j] = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pass 0 step for a compressed 16-bit block. It uses the header's uncompressedDataLength
        /// as this block's size for the span, without decompressing anything.
        /// </summary>
        private static void GetCompressed2ByteDataBlockDataLength(GCRGPRSBinaryBlockHeaderStruct blockheader, byte[] gprsData, int filePosition, ref GCRGPRSBinaryFileDataTimeSpanStruct[] dataTimes) {
            int fileNumber = blockheader.blockType - (int)GCRGPRSBinaryBlock.BinaryBlockTypes.Compressed2ByteDataBlock1to16;
            GCRGPRSBinaryCompressed2ByteBlockStruct fileDataHeader;
            byte[] copyData;
            CopyByteArray(gprsData, out copyData, filePosition, Marshal.SizeOf(typeof(GCRGPRSBinaryCompressed2ByteBlockStruct)));

            // turn array into a structure
            GCHandle arrayHandle = GCHandle.Alloc(copyData, GCHandleType.Pinned);
            fileDataHeader = (GCRGPRSBinaryCompressed2ByteBlockStruct)Marshal.PtrToStructure(arrayHandle.AddrOfPinnedObject(), typeof(GCRGPRSBinaryCompressed2ByteBlockStruct));
            arrayHandle.Free();

            int fileOffset = Marshal.SizeOf(typeof(GCRGPRSBinaryCompressed2ByteBlockStruct));
            filePosition += fileOffset;

            if (fileNumber < dataTimes.Length) {
                if ((dataTimes[fileNumber].startTimeUTCLowest == 0) && (dataTimes[fileNumber].startTimeUTCHighest == 0) && (dataTimes[fileNumber].startTimeUTCHighestLength == 0)) {
                    dataTimes[fileNumber].startTimeUTCLowest = fileDataHeader.startTimeUTC;
                    dataTimes[fileNumber].startTimeUTCHighest = fileDataHeader.startTimeUTC;
                    dataTimes[fileNumber].startTimeUTCHighestLength = fileDataHeader.uncompressedDataLength;
                } else {
                    if (fileDataHeader.startTimeUTC > dataTimes[fileNumber].startTimeUTCHighest) {
                        dataTimes[fileNumber].startTimeUTCHighest = fileDataHeader.startTimeUTC;
                        dataTimes[fileNumber].startTimeUTCHighestLength = fileDataHeader.uncompressedDataLength;
                    }
                    if (fileDataHeader.startTimeUTC < dataTimes[fileNumber].startTimeUTCLowest) {
                        dataTimes[fileNumber].startTimeUTCLowest = fileDataHeader.startTimeUTC;
                    }
                }
            }
        }

        /// <summary>
        /// Pass 1 step for a compressed 16-bit block. The payload is blockLength - 8 bytes, because
        /// length, start time and flags take 8 bytes after the block header. It is decompressed
        /// with the block's flags and written from the index given by its start time. The whole
        /// block is skipped when the payload would run past the end of the upload.
        /// </summary>
        private static void ProcessCompressed2ByteDataBlock(GCRGPRSBinaryBlockHeaderStruct blockheader, byte[] gprsData, int filePosition, ref GCRGPRSBinaryFileDataTimeSpanStruct[] dataTimes, ref gcrdatabase.gcrDataFileInfo[] dataStore) {
            int fileNumber = blockheader.blockType - (int)GCRGPRSBinaryBlock.BinaryBlockTypes.Compressed2ByteDataBlock1to16;
            GCRGPRSBinaryCompressed2ByteBlockStruct fileDataHeader;
            byte[] copyData;
            CopyByteArray(gprsData, out copyData, filePosition, Marshal.SizeOf(typeof(GCRGPRSBinaryCompressed2ByteBlockStruct)));

            // turn array into a structure
            GCHandle arrayHandle = GCHandle.Alloc(copyData, GCHandleType.Pinned);
            fileDataHeader = (GCRGPRSBinaryCompressed2ByteBlockStruct)Marshal.PtrToStructure(arrayHandle.AddrOfPinnedObject(), typeof(GCRGPRSBinaryCompressed2ByteBlockStruct));
            arrayHandle.Free();

            int fileOffset = Marshal.SizeOf(typeof(GCRGPRSBinaryCompressed2ByteBlockStruct));
            filePosition += fileOffset;

            if ((gprsData.Length >= (filePosition + blockheader.blockLength - 8)) && (fileNumber < dataStore.Length)) {
                if (dataStore[fileNumber].data == null) {
                    // initial setup, so base it on info found in first pass
                    dataStore[fileNumber].dataStartTime = new int[6];
                    timeConvert.TimeCoversions.SecondsToTimeArraySMHDMY(dataTimes[fileNumber].startTimeUTCLowest, 2000, dataStore[fileNumber].dataStartTime);

                    dataStore[fileNumber].dataLength = dataTimes[fileNumber].startTimeUTCHighest - dataTimes[fileNumber].startTimeUTCLowest;
                    dataStore[fileNumber].dataLength /= (long)dataStore[fileNumber].loggingRate;
                    // The span in periods is doubled, the latest block's uncompressedDataLength
                    // added, and the sum halved, so that length counts for half. A span of 10 with
                    // a length of 20 gives (20 + 20) / 2 = 20 slots.
                    dataStore[fileNumber].dataLength *= 2;
                    dataStore[fileNumber].dataLength += dataTimes[fileNumber].startTimeUTCHighestLength;
                    dataStore[fileNumber].dataLength /= 2;

                    InitialiseDataStoreData(ref dataStore, fileNumber);
                }

                // use the scanned information to calculate the index to place the data into
                long baseOffset = fileDataHeader.startTimeUTC - dataTimes[fileNumber].startTimeUTCLowest;
                baseOffset /= (long)dataStore[fileNumber].loggingRate;

                // the compressed data follows the length, start time and flags fields of the block
                RalveRa.DataCompression thisDataCompressor = new RalveRa.DataCompression();
                // The payload is copied out byte by byte, so the decompressor receives only this
                // block's compressed data.
                byte[] dataArray = new byte[blockheader.blockLength - 8];
                for (int zz = 0; zz < (blockheader.blockLength - 8); zz++) {
                    dataArray[zz] = gprsData[filePosition++];
                }
                short[] uncompressedChannelData;
                // The block's own flags are passed with its bytes; each compressed block is
                // decompressed on its own.
                thisDataCompressor.DeCompress(dataArray, out uncompressedChannelData, fileDataHeader.flags);

                long numberOfValues = (uint)uncompressedChannelData.Length;
                // copy the data to the data store for that file
                for (int j = 0; j < numberOfValues; j++) {
                    if ((baseOffset + j) < dataStore[fileNumber].data.Length) {
                        dataStore[fileNumber].data[baseOffset + j] = uncompressedChannelData[j];
                        dataStore[fileNumber].flags[baseOffset + j] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Transient payload size is blockLength - 6, because a 32-bit uncompressed length and a
        /// 16-bit flags field follow the block header.
        /// </summary>
        private static int GetCompressed2ByteTransienDataBlockDataLength(GCRGPRSBinaryBlockHeaderStruct blockheader, byte[] gprsData, int filePosition, ref GCRGPRSBinaryFileDataTimeSpanStruct[] dataTimes) {
            // the compressed data follows the length and flags fields of the block
            return blockheader.blockLength - 6;
        }

        /// <summary>
        /// Appends one transient block's payload to the file's buffer at dataIndex. Blocks are
        /// taken in upload order, so the buffer holds their payloads joined end to end. The buffer
        /// was sized in pass 0 from the same blockLength - 6 count, so the appends fill it exactly.
        /// </summary>
        private static void GetCompressed2ByteTransienDataBlockData(GCRGPRSBinaryBlockHeaderStruct blockheader, byte[] gprsData, int filePosition, ref transientCompressedDataStruct[] compressedDataStore) {
            int fileNumber = blockheader.blockType - (int)GCRGPRSBinaryBlock.BinaryBlockTypes.Compressed2ByteDataBlock1to16Transient;
            GCRGPRSBinaryCompressed2ByteTransientBlockStruct fileDataHeader;
            byte[] copyData;
            CopyByteArray(gprsData, out copyData, filePosition, Marshal.SizeOf(typeof(GCRGPRSBinaryCompressed2ByteTransientBlockStruct)));

            // turn array into a structure
            GCHandle arrayHandle = GCHandle.Alloc(copyData, GCHandleType.Pinned);
            fileDataHeader = (GCRGPRSBinaryCompressed2ByteTransientBlockStruct)Marshal.PtrToStructure(arrayHandle.AddrOfPinnedObject(), typeof(GCRGPRSBinaryCompressed2ByteTransientBlockStruct));
            arrayHandle.Free();

            int fileOffset = Marshal.SizeOf(typeof(GCRGPRSBinaryCompressed2ByteTransientBlockStruct));
            filePosition += fileOffset;

            // the flags of the first block are used for the whole of the file's transient data
            if (compressedDataStore[fileNumber].dataIndex == 0) {
                compressedDataStore[fileNumber].flags = fileDataHeader.flags;
            }

            // Copies blockLength - 6 bytes, the same count added to the buffer length in pass 0.
            for (int i = 0; i < (blockheader.blockLength - 6); i++) {
                compressedDataStore[fileNumber].data[compressedDataStore[fileNumber].dataIndex++] = gprsData[filePosition++];
            }
        }

        /// <summary>
        /// Decompresses a file's gathered transient bytes with the first block's flags. Writes the
        /// 16-bit results to trans.tmp in the temporary files folder, replacing any earlier file of
        /// that name. Then converts them to unsigned words for ExtractSYBEVANBinaryTransientData,
        /// which fills that file's transient slot. Every file writes the same temporary file, so
        /// after the loop it holds the last file processed.
        /// </summary>
        private static void ProcesseCompressed2ByteTransienDataBlock(int fileNumber, ref transientCompressedDataStruct compressedDataStore, ref GCRGPRSBinaryFileDataTimeSpanStruct[] dataTimes, ref gcrdatabase.gcrDataFileInfo[] dataStore, ref TransientFilesRecordingDataStruct[] transientData) {
            RalveRa.DataCompression transientDataCompressor = new RalveRa.DataCompression();
            short[] uncompressedTransientData;
            transientDataCompressor.DeCompress(compressedDataStore.data, out uncompressedTransientData, compressedDataStore.flags);

            // keep a copy of the uncompressed transient data in the temporary files folder
            FileStream transientFile = new FileStream(Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.TempFiles, "trans.tmp"), FileMode.Create, FileAccess.Write, FileShare.None);
            // BinaryWriter writes each short as two bytes, low byte first.
            BinaryWriter binaryWriter = new BinaryWriter(transientFile);
            for (int index = 0; index < uncompressedTransientData.Length; index++) {
                binaryWriter.Write(uncompressedTransientData[index]);
            }
            binaryWriter.Close();
            transientFile.Close();

            ushort[] transientWords = new ushort[uncompressedTransientData.Length];
            for (int index = 0; index < transientWords.Length; index++) {
                // The cast keeps the bit pattern, so -1 becomes 65535.
                transientWords[index] = (ushort)uncompressedTransientData[index];
            }

            serialComms.SerialCommsBase.ExtractSYBEVANBinaryTransientData(ref transientWords, out transientData[fileNumber].transientFileData);
        }

        /// <summary>
        /// Pass 0 step for a raw 32-bit block. Its value count is (blockLength - 8 + 4) / 4, which
        /// is (blockLength - 4) / 4, so a length of 44 holds 10 values. The span is widened in the
        /// same way as for 16-bit blocks.
        /// </summary>
        private static void GetUncompressed4ByteDataBlockDataLength(GCRGPRSBinaryBlockHeaderStruct blockheader, byte[] gprsData, int filePosition, ref GCRGPRSBinaryFileDataTimeSpanStruct[] dataTimes) {


            int fileNumber = blockheader.blockType - (int)GCRGPRSBinaryBlock.BinaryBlockTypes.Uncompressed4ByteDataBlock1to16;
            GCRGPRSBinaryUncompressed4ByteBlockStruct fileDataHeader;
            byte[] copyData;
            CopyByteArray(gprsData, out copyData, filePosition, Marshal.SizeOf(typeof(GCRGPRSBinaryUncompressed4ByteBlockStruct)));

            // turn array into a structure
            GCHandle arrayHandle = GCHandle.Alloc(copyData, GCHandleType.Pinned);
            fileDataHeader = (GCRGPRSBinaryUncompressed4ByteBlockStruct)Marshal.PtrToStructure(arrayHandle.AddrOfPinnedObject(), typeof(GCRGPRSBinaryUncompressed4ByteBlockStruct));
            arrayHandle.Free();

            int fileOffset = Marshal.SizeOf(typeof(GCRGPRSBinaryUncompressed4ByteBlockStruct));
            filePosition += fileOffset;

            if (fileNumber < dataTimes.Length) {
                if ((dataTimes[fileNumber].startTimeUTCLowest == 0) && (dataTimes[fileNumber].startTimeUTCHighest == 0) && (dataTimes[fileNumber].startTimeUTCHighestLength == 0)) {
                    // first data block so assume it could be highest and lowest
                    dataTimes[fileNumber].startTimeUTCLowest = fileDataHeader.startTimeUTC;
                    dataTimes[fileNumber].startTimeUTCHighest = fileDataHeader.startTimeUTC;
                    dataTimes[fileNumber].startTimeUTCHighestLength = (UInt32)((blockheader.blockLength - fileOffset + 4) / sizeof(UInt32));  // uint32 is 4 bytes
                } else {
                    if (fileDataHeader.startTimeUTC > dataTimes[fileNumber].startTimeUTCHighest) {
                        dataTimes[fileNumber].startTimeUTCHighest = fileDataHeader.startTimeUTC;
                        dataTimes[fileNumber].startTimeUTCHighestLength = (UInt32)((blockheader.blockLength - fileOffset + 4) / sizeof(UInt32));  // uint32 is 4 bytes
                    }
                    if (fileDataHeader.startTimeUTC < dataTimes[fileNumber].startTimeUTCLowest) {
                        dataTimes[fileNumber].startTimeUTCLowest = fileDataHeader.startTimeUTC;
                    }
                }
            }
        }
        /// <summary>
        /// Placement works as in the 16-bit case: the first block of a file allocates its array
        /// from the pass 0 span, and each block writes from (startTimeUTC - lowest) / loggingRate.
        /// Each value is assembled from four bytes, lowest first, and stored as an unsigned 32-bit
        /// number.
        /// </summary>
        private static void ProcessUncompressed4ByteDataBlock(GCRGPRSBinaryBlockHeaderStruct blockheader, byte[] gprsData, int filePosition, ref GCRGPRSBinaryFileDataTimeSpanStruct[] dataTimes, ref gcrdatabase.gcrDataFileInfo[] dataStore) {
            int fileNumber = blockheader.blockType - (int)GCRGPRSBinaryBlock.BinaryBlockTypes.Uncompressed4ByteDataBlock1to16;
            GCRGPRSBinaryUncompressed4ByteBlockStruct fileDataHeader;
            byte[] copyData;
            CopyByteArray(gprsData, out copyData, filePosition, Marshal.SizeOf(typeof(GCRGPRSBinaryUncompressed4ByteBlockStruct)));

            // turn array into a structure
            GCHandle arrayHandle = GCHandle.Alloc(copyData, GCHandleType.Pinned);
            fileDataHeader = (GCRGPRSBinaryUncompressed4ByteBlockStruct)Marshal.PtrToStructure(arrayHandle.AddrOfPinnedObject(), typeof(GCRGPRSBinaryUncompressed4ByteBlockStruct));
            arrayHandle.Free();

            int fileOffset = Marshal.SizeOf(typeof(GCRGPRSBinaryUncompressed4ByteBlockStruct));
            filePosition += fileOffset;

            if (fileNumber < dataStore.Length) {
                if (dataStore[fileNumber].data == null) {
                    dataStore[fileNumber].dataStartTime = new int[6];
                    timeConvert.TimeCoversions.SecondsToTimeArraySMHDMY(dataTimes[fileNumber].startTimeUTCLowest, 2000, dataStore[fileNumber].dataStartTime);

                    dataStore[fileNumber].dataLength = dataTimes[fileNumber].startTimeUTCHighest - dataTimes[fileNumber].startTimeUTCLowest;
                    dataStore[fileNumber].dataLength /= (long)dataStore[fileNumber].loggingRate;
                    dataStore[fileNumber].dataLength += dataTimes[fileNumber].startTimeUTCHighestLength;

                    InitialiseDataStoreData(ref dataStore, fileNumber);
                }

                // use the scanned information to calculate the index to place the data into
                long baseOffset = fileDataHeader.startTimeUTC - dataTimes[fileNumber].startTimeUTCLowest;
                baseOffset /= (long)dataStore[fileNumber].loggingRate;

                // number of values is size in bytes of block minus the start time
                // all uint32's are 4 bytes

                long numberOfValues = (UInt32)((blockheader.blockLength - fileOffset + 4) / sizeof(UInt32));  // uint32 is 4 bytes

                uint lb;
                uint hb;

                for (int j = 0; j < numberOfValues; j++) {
                    // Bytes 0x78 0x56 0x34 0x12 assemble to 0x12345678: each later byte is shifted
                    // 8 more bits left and ORed in.
                    lb = gprsData[filePosition++]; hb = gprsData[filePosition++];
                    hb <<= 8;
                    lb |= hb; hb = gprsData[filePosition++];
                    hb <<= 16; lb |= hb; hb = gprsData[filePosition++];
                    hb <<= 24; lb |= hb;

                    if ((baseOffset + j) < dataStore[fileNumber].data.Length) {
                        dataStore[fileNumber].data[baseOffset + j] = lb;
                        dataStore[fileNumber].flags[baseOffset + j] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Pass 0 step for a compressed 32-bit block. It counts (blockLength - 6) / 4 values for
        /// the span, so a length of 46 counts 10.
        /// </summary>
        private static void GetCompressed4ByteDataBlockDataLength(GCRGPRSBinaryBlockHeaderStruct blockheader, byte[] gprsData, int filePosition, ref GCRGPRSBinaryFileDataTimeSpanStruct[] dataTimes) {
            int fileNumber = blockheader.blockType - (int)GCRGPRSBinaryBlock.BinaryBlockTypes.Compressed4ByteDataBlock1to16;
            GCRGPRSBinaryCompressed4ByteBlockStruct fileDataHeader;
            byte[] copyData;
            CopyByteArray(gprsData, out copyData, filePosition, Marshal.SizeOf(typeof(GCRGPRSBinaryCompressed4ByteBlockStruct)));

            // turn array into a structure
            GCHandle arrayHandle = GCHandle.Alloc(copyData, GCHandleType.Pinned);
            fileDataHeader = (GCRGPRSBinaryCompressed4ByteBlockStruct)Marshal.PtrToStructure(arrayHandle.AddrOfPinnedObject(), typeof(GCRGPRSBinaryCompressed4ByteBlockStruct));
            arrayHandle.Free();

            int fileOffset = Marshal.SizeOf(typeof(GCRGPRSBinaryUncompressed4ByteBlockStruct));
            filePosition += fileOffset;

            if (fileNumber < dataTimes.Length) {
                if ((dataTimes[fileNumber].startTimeUTCLowest == 0) && (dataTimes[fileNumber].startTimeUTCHighest == 0) && (dataTimes[fileNumber].startTimeUTCHighestLength == 0)) {
                    // first data block so assume it could be highest and lowest
                    dataTimes[fileNumber].startTimeUTCLowest = fileDataHeader.startTimeUTC;
                    dataTimes[fileNumber].startTimeUTCHighest = fileDataHeader.startTimeUTC;
                    dataTimes[fileNumber].startTimeUTCHighestLength = (UInt32)((blockheader.blockLength - 6) / sizeof(UInt32));  // uint32 is 4 bytes
                } else {
                    if (fileDataHeader.startTimeUTC > dataTimes[fileNumber].startTimeUTCHighest) {
                        dataTimes[fileNumber].startTimeUTCHighest = fileDataHeader.startTimeUTC;
                        dataTimes[fileNumber].startTimeUTCHighestLength = (UInt32)((blockheader.blockLength - 6) / sizeof(UInt32));  // uint32 is 4 bytes
                    }
                    if (fileDataHeader.startTimeUTC < dataTimes[fileNumber].startTimeUTCLowest) {
                        dataTimes[fileNumber].startTimeUTCLowest = fileDataHeader.startTimeUTC;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the file's data start time from this block, and sizes its sample and flag arrays as
        /// (blockLength - 10 + 4) / 4, so a length of 46 gives 10. When that result is 0 or less,
        /// dataLength is set to 0 and no arrays are allocated.
        /// </summary>
        private static void ProcessCompressed4ByteDataBlock(GCRGPRSBinaryBlockHeaderStruct blockheader, byte[] gprsData, int filePosition, ref GCRGPRSBinaryFileDataTimeSpanStruct[] dataTimes, ref gcrdatabase.gcrDataFileInfo[] dataStore) {
            int fileNumber = blockheader.blockType - (int)GCRGPRSBinaryBlock.BinaryBlockTypes.Compressed4ByteDataBlock1to16;
            GCRGPRSBinaryCompressed4ByteBlockStruct fileDataHeader;
            byte[] copyData;
            CopyByteArray(gprsData, out copyData, filePosition, Marshal.SizeOf(typeof(GCRGPRSBinaryCompressed4ByteBlockStruct)));

            // turn array into a structure
            GCHandle arrayHandle = GCHandle.Alloc(copyData, GCHandleType.Pinned);
            fileDataHeader = (GCRGPRSBinaryCompressed4ByteBlockStruct)Marshal.PtrToStructure(arrayHandle.AddrOfPinnedObject(), typeof(GCRGPRSBinaryCompressed4ByteBlockStruct));
            arrayHandle.Free();

            int fileOffset = Marshal.SizeOf(typeof(GCRGPRSBinaryCompressed4ByteBlockStruct));
            filePosition += fileOffset;

            if (fileNumber < dataStore.Length) {
                dataStore[fileNumber].dataStartTime = new int[6];
                timeConvert.TimeCoversions.SecondsToTimeArraySMHDMY(fileDataHeader.startTimeUTC, 2000, dataStore[fileNumber].dataStartTime);
                dataStore[fileNumber].dataLength = (blockheader.blockLength - fileOffset + 4) / sizeof(UInt32);  // each value is 4 bytes in length or int, calculate from data block
                if (dataStore[fileNumber].dataLength > 0) {
                    dataStore[fileNumber].data = new double[dataStore[fileNumber].dataLength];
                    dataStore[fileNumber].flags = new ushort[dataStore[fileNumber].dataLength];
                } else {
                    dataStore[fileNumber].dataLength = 0;
                }
            }
        }


        /// <summary>
        /// 23-byte file parameters block. After the block header come the start time in seconds
        /// (base year 2000) and the logging and sample rate value and mode bytes that go to the
        /// rate helper. Then come the raw log and sample modes, the signed logging and sample
        /// calibration pairs, and the hardware channel number.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 1, Size = 23)]
        public struct GCRGPRSBinaryFileParametersBlockStruct {
            [FieldOffset(0)]
            public ushort blockType;    // type of binary data block
            [FieldOffset(2)]
            public ushort blockLength;  // number of valid bytes followed by this 
                                        // block header

            [FieldOffset(4)]
            public uint startTimeUTC;

            /// <summary>
            /// Rate value byte; its meaning depends on loggingRateMode, and the two are converted
            /// together into seconds, minutes and hours.
            /// </summary>
            [FieldOffset(8)]
            public byte loggingRate;
            [FieldOffset(9)]
            public byte loggingRateMode;

            [FieldOffset(10)]
            public byte sampleRate;
            [FieldOffset(11)]
            public byte sampleRateMode;

            [FieldOffset(12)]
            public byte logMode;
            [FieldOffset(13)]
            public byte sampleMode;

            /// <summary>
            /// The calibration values are signed 16-bit, so a value of -1 would be kept; only 0 is
            /// replaced with 1 when finalised.
            /// </summary>
            [FieldOffset(14)]
            public Int16 loggingX;
            [FieldOffset(16)]
            public Int16 loggingY;
            [FieldOffset(18)]
            public Int16 sampleX;
            [FieldOffset(20)]
            public Int16 sampleY;
            /// <summary>
            /// Channel byte stored straight into the entry's hardwareChannel.
            /// </summary>
            [FieldOffset(22)]
            public byte hardwareChannel;
        }

        /// <summary>
        /// 8-byte block: the header plus the file's data start time as a 32-bit seconds count.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 1, Size = 8)]
        public struct GCRGPRSBinaryFileStartTimeBlockStruct {
            [FieldOffset(0)]
            public ushort blockType;    // type of binary data block
            [FieldOffset(2)]
            public ushort blockLength;  // number of valid bytes followed by this 
                                        // block header
            [FieldOffset(4)]
            public uint startTimeUTC;
        }

        /// <summary>
        /// 39-byte per-file GPS block. It holds logger time and GPS UTC time as hour, minute,
        /// second bytes, two signed 16-bit timing values, then 11 latitude characters with a
        /// hemisphere byte and 12 longitude characters with a hemisphere byte.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 1, Size = 39)]
        public struct GCRGPRSBinaryFileGPSUTCTimeBlockStruct {
            [FieldOffset(0)]
            public ushort blockType;    // type of binary data block
            [FieldOffset(2)]
            public ushort blockLength;  // number of valid bytes followed by this 
                                        // block header

            [FieldOffset(4)]
            public byte loggerTimeHours;
            [FieldOffset(5)]
            public byte loggerTimeMinutes;
            [FieldOffset(6)]
            public byte loggerTimeSeconds;

            [FieldOffset(7)]
            public byte gpsUTCTimeHours;
            [FieldOffset(8)]
            public byte gpsUTCTimeMinutes;
            [FieldOffset(9)]
            public byte gpsUTCTimeSeconds;

            /// <summary>
            /// Copied unchanged into gpsTimeDifference50micros.
            /// </summary>
            [FieldOffset(10)]
            public Int16 gpsTimeDifference50micros;

            [FieldOffset(12)]
            public Int16 timeDrift10SecondsMicroSeconds;

            [FieldOffset(14)]
            public byte latitude0;
            [FieldOffset(15)]
            public byte latitude1;
            [FieldOffset(16)]
            public byte latitude2;
            [FieldOffset(17)]
            public byte latitude3;
            [FieldOffset(18)]
            public byte latitude4;
            [FieldOffset(19)]
            public byte latitude5;
            [FieldOffset(20)]
            public byte latitude6;
            [FieldOffset(21)]
            public byte latitude7;
            [FieldOffset(22)]
            public byte latitude8;
            [FieldOffset(23)]
            public byte latitude9;
            [FieldOffset(24)]
            public byte latitude10;
            /// <summary>
            /// Compared with 'S' to decide the sign of the latitude.
            /// </summary>
            [FieldOffset(25)]
            public byte northSouth;

            [FieldOffset(26)]
            public byte longitude0;
            [FieldOffset(27)]
            public byte longitude1;
            [FieldOffset(28)]
            public byte longitude2;
            [FieldOffset(29)]
            public byte longitude3;
            [FieldOffset(30)]
            public byte longitude4;
            [FieldOffset(31)]
            public byte longitude5;
            [FieldOffset(32)]
            public byte longitude6;
            [FieldOffset(33)]
            public byte longitude7;
            [FieldOffset(34)]
            public byte longitude8;
            [FieldOffset(35)]
            public byte longitude9;
            [FieldOffset(36)]
            public byte longitude10;
            [FieldOffset(37)]
            public byte longitude11;
            /// <summary>
            /// Compared with 'W' to decide the sign of the longitude.
            /// </summary>
            [FieldOffset(38)]
            public byte eastWest;



        }
        /// <summary>
        /// 30-byte long alarm record. After the condition number, file, channel and channel type
        /// bytes, an alarm type byte and a byte at offset 9, it carries a 32-bit time and four
        /// 32-bit floats for the value, the low level, the high level and the hysteresis.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 1, Size = 30)]
        public struct GCRGPRSBinaryFileAlarmRecortdBlockStruct {
            [FieldOffset(0)]
            public ushort blockType;    // type of binary data block
            [FieldOffset(2)]
            public ushort blockLength;  // number of valid bytes followed by this 
                                        // block header

            [FieldOffset(4)]
            public byte alarmConditionNo;

            [FieldOffset(5)]
            public byte fileNumber;
            [FieldOffset(6)]
            public byte channelNumber;
            [FieldOffset(7)]
            public byte channelType;
            [FieldOffset(8)]
            public byte alarmType;
            /// <summary>
            /// Stored as the alarm's priorityCode when a long record is read.
            /// </summary>
            [FieldOffset(9)]
            public byte notUsed;

            [FieldOffset(10)]
            public int alarmTimeUTC;
            [FieldOffset(14)]
            public float alarmData;

            [FieldOffset(18)]
            public float lowLevel;
            [FieldOffset(22)]
            public float highLevel;
            [FieldOffset(26)]
            public float hysteresis;
        }
        /// <summary>
        /// 15-byte short alarm record: file number, alarm type and priority bytes, then a 32-bit
        /// time and a float value. Pack = 1 puts the time at the odd offset 7 with no padding
        /// before it.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 1, Size = 15)]
        public struct GCRGPRSBinaryFileAlarmShortRecortdBlockStruct {
            [FieldOffset(0)]
            public ushort blockType;    // type of binary data block
            [FieldOffset(2)]
            public ushort blockLength;  // number of valid bytes followed by this 
                                        // block header

            [FieldOffset(4)]
            public byte fileNumber;
            [FieldOffset(5)]
            public byte alarmType;
            [FieldOffset(6)]
            public byte priorityCode;
            [FieldOffset(7)]
            public int alarmTimeUTC;
            [FieldOffset(11)]
            public float alarmData;

        }

        /// <summary>
        /// 6-byte block: the header plus two battery readings in tenths of a volt.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 1, Size = 6)]
        public struct GCRGPRSBinaryLoggerBatterVoltageBlockStruct {
            [FieldOffset(0)]
            public ushort blockType;    // type of binary data block
            [FieldOffset(2)]
            public ushort blockLength;  // number of valid bytes followed by this 
                                        // block header

            [FieldOffset(4)]
            public byte bt1BatteryVoltageReadingTenths;
            [FieldOffset(5)]
            public byte bt2BatteryVoltageReadingTenths;
        }

        /// <summary>
        /// 7-byte block: the header plus day, month and year bytes.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 1, Size = 7)]
        public struct GCRGPRSBinaryLoggerDOMBlockStruct {
            [FieldOffset(0)]
            public ushort blockType;    // type of binary data block
            [FieldOffset(2)]
            public ushort blockLength;  // number of valid bytes followed by this 
                                        // block header
            [FieldOffset(4)]
            public byte day;
            [FieldOffset(5)]
            public byte month;
            [FieldOffset(6)]
            public byte year;
        }

        /// <summary>
        /// 5-byte block: the header plus one signal quality byte.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 1, Size = 5)]
        public struct GCRGPRSBinaryLoggerCSQBlockStruct {
            [FieldOffset(0)]
            public ushort blockType;    // type of binary data block
            [FieldOffset(2)]
            public ushort blockLength;  // number of valid bytes followed by this 
                                        // block header
            [FieldOffset(4)]
            public byte csqValue;
        }

        /// <summary>
        /// 8-byte block: the header plus the logger clock as a 32-bit seconds count from a base
        /// year of 2000.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 1, Size = 8)]
        public struct GCRGPRSBinaryLoggerClockBlockStruct {
            [FieldOffset(0)]
            public ushort blockType;    // type of binary data block
            [FieldOffset(2)]
            public ushort blockLength;  // number of valid bytes followed by this 
                                        // block header
            [FieldOffset(4)]
            public uint realTimeUTCSeconds;
        }

        /// <summary>
        /// Header plus the modem on-time as a 32-bit seconds count at offset 4.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 1, Size = 10)]
        public struct GCRGPRSBinaryModemOnTimeBlockStruct {
            [FieldOffset(0)]
            public ushort blockType;    // type of binary data block
            [FieldOffset(2)]
            public ushort blockLength;  // number of valid bytes followed by this 
                                        // block header
            [FieldOffset(4)]
            public uint modemOnTimeSeconds;
        }

        /// <summary>
        /// 41-byte pressure channel block: two signed 32-bit values, the calibration count, FSD and
        /// shift, a decimal places byte and a spare byte, five X and five Y calibration points, and
        /// a sensor type byte.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 1, Size = 41)]
        public struct GCRGPRSBinaryPressureChannelBlockStruct {
            [FieldOffset(0)]
            public ushort blockType;    // type of binary data block
            [FieldOffset(2)]
            public ushort blockLength;  // number of valid bytes followed by this 
                                        // block header

            [FieldOffset(4)]
            public Int32 xx;
            [FieldOffset(8)]
            public Int32 yy;
            [FieldOffset(12)]
            public ushort analogueCalibrationPointCount;
            [FieldOffset(14)]
            public ushort analogueCalibrationFSD;
            [FieldOffset(16)]
            public ushort analogueCalibrationShiftValue;
            /// <summary>
            /// Read with the block but not copied into the entry by the pressure handler.
            /// </summary>
            [FieldOffset(18)]
            public byte decimalPoints;
            [FieldOffset(19)]
            public byte notUsed;
            [FieldOffset(20)]
            public ushort analogueCalibrationX0;
            [FieldOffset(22)]
            public ushort analogueCalibrationX1;
            [FieldOffset(24)]
            public ushort analogueCalibrationX2;
            [FieldOffset(26)]
            public ushort analogueCalibrationX3;
            [FieldOffset(28)]
            public ushort analogueCalibrationX4;
            [FieldOffset(30)]
            public ushort analogueCalibrationY0;
            [FieldOffset(32)]
            public ushort analogueCalibrationY1;
            [FieldOffset(34)]
            public ushort analogueCalibrationY2;
            [FieldOffset(36)]
            public ushort analogueCalibrationY3;
            [FieldOffset(38)]
            public ushort analogueCalibrationY4;
            [FieldOffset(40)]
            public byte sensorType;
        }

        /// <summary>
        /// 59-byte mA or mV channel block. It starts with the same 40-byte layout as the pressure
        /// block, followed by four signed 32-bit engineering and raw limits, a sensor type byte and
        /// a 16-bit units value.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 1, Size = 59)]
        public struct GCRGPRSBinarymAmVChannelBlockStruct {
            [FieldOffset(0)]
            public ushort blockType;    // type of binary data block
            [FieldOffset(2)]
            public ushort blockLength;  // number of valid bytes followed by this 
                                        // block header

            [FieldOffset(4)]
            public Int32 xx;
            [FieldOffset(8)]
            public Int32 yy;
            [FieldOffset(12)]
            public ushort analogueCalibrationPointCount;
            [FieldOffset(14)]
            public ushort analogueCalibrationFSD;
            [FieldOffset(16)]
            public ushort analogueCalibrationShiftValue;
            [FieldOffset(18)]
            public byte decimalPoints;
            [FieldOffset(19)]
            public byte notUsed;
            [FieldOffset(20)]
            public ushort analogueCalibrationX0;
            [FieldOffset(22)]
            public ushort analogueCalibrationX1;
            [FieldOffset(24)]
            public ushort analogueCalibrationX2;
            [FieldOffset(26)]
            public ushort analogueCalibrationX3;
            [FieldOffset(28)]
            public ushort analogueCalibrationX4;
            [FieldOffset(30)]
            public ushort analogueCalibrationY0;
            [FieldOffset(32)]
            public ushort analogueCalibrationY1;
            [FieldOffset(34)]
            public ushort analogueCalibrationY2;
            [FieldOffset(36)]
            public ushort analogueCalibrationY3;
            [FieldOffset(38)]
            public ushort analogueCalibrationY4;
            /// <summary>
            /// Copied to the transducer's high engineering value in thousandths; the two raw limits
            /// after it are stored low first.
            /// </summary>
            [FieldOffset(40)]
            public Int32 maEngHigh;
            [FieldOffset(44)]
            public Int32 maEngLow;
            [FieldOffset(48)]
            public Int32 maRawLow;
            [FieldOffset(52)]
            public Int32 maRawHigh;

            [FieldOffset(56)]
            public byte sensorType;

            /// <summary>
            /// A 16-bit field at the odd offset 57, which Pack = 1 allows without padding.
            /// </summary>
            [FieldOffset(57)]
            public ushort mAmVunits;
        }

        /// <summary>
        /// 17-byte flow channel block: units per pulse in thousandths, a sensor type byte, and a
        /// 64-bit meter reading in pulses at offset 9.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 1, Size = 17)]
        public struct GCRGPRSBinaryFlowChannelBlockStruct {
            [FieldOffset(0)]
            public ushort blockType;    // type of binary data block
            [FieldOffset(2)]
            public ushort blockLength;  // number of valid bytes followed by this 
                                        // block header
            [FieldOffset(4)]
            public Int32 unitsPulseThousandths;
            [FieldOffset(8)]
            public byte sensorType;
            /// <summary>
            /// Stored as meterReadPulses, which FinaliseDataFileInfo copies to the user field only
            /// when a meter read time exists.
            /// </summary>
            [FieldOffset(9)]
            public Int64 meterReadingPulses;
        };

        /// <summary>
        /// Header plus the solenoid on-time as a 32-bit millisecond count.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 1, Size = 10)]
        public struct GCRGPRSBinarySolenoidOnTimeBlockStruct {
            [FieldOffset(0)]
            public ushort blockType;    // type of binary data block
            [FieldOffset(2)]
            public ushort blockLength;  // number of valid bytes followed by this 
                                        // block header
            [FieldOffset(4)]
            public uint solenoidOnTimeMilliSeconds;
        }

        /// <summary>
        /// 8-byte block: the header plus four version bytes, joined as two pairs of decimal digits
        /// with a dot between them.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 1, Size = 8)]
        public struct GCRGPRSBinaryFirmwareVersionBlockStruct {
            [FieldOffset(0)]
            public ushort blockType;    // type of binary data block
            [FieldOffset(2)]
            public ushort blockLength;  // number of valid bytes followed by this 
                                        // block header
            [FieldOffset(4)]
            public byte firmwareVersion0;
            [FieldOffset(5)]
            public byte firmwareVersion1;
            [FieldOffset(6)]
            public byte firmwareVersion2;
            [FieldOffset(7)]
            public byte firmwareVersion3;
        }

        /// <summary>
        /// 6-byte block: the header plus a 16-bit serial number.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 1, Size = 6)]
        public struct GCRGPRSBinarySerialNumberBlockStruct {
            [FieldOffset(0)]
            public ushort blockType;    // type of binary data block
            [FieldOffset(2)]
            public ushort blockLength;  // number of valid bytes followed by this 
                                        // block header
            [FieldOffset(4)]
            public ushort serialNumber;
        }

        /// <summary>
        /// 8-byte prefix of a raw 16-bit data block: the header and the first sample's start time.
        /// The values follow directly, so their bytes number blockLength - 4.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 1, Size = 8)]
        public struct GCRGPRSBinaryUncompressed2ByteBlockStruct {
            [FieldOffset(0)]
            public ushort blockType;    // type of binary data block
            [FieldOffset(2)]
            public ushort blockLength;  // number of valid bytes followed by this 
                                        // block header
            [FieldOffset(4)]
            public uint startTimeUTC;
        }

        /// <summary>
        /// 12-byte prefix of a compressed 16-bit data block: uncompressed length, start time and
        /// decompression flags, followed by blockLength - 8 compressed bytes.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 1, Size = 12)]
        public struct GCRGPRSBinaryCompressed2ByteBlockStruct {
            [FieldOffset(0)]
            public ushort blockType;    // type of binary data block
            [FieldOffset(2)]
            public ushort blockLength;  // number of valid bytes followed by this 
                                        // block header
            [FieldOffset(4)]
            public ushort uncompressedDataLength;
            [FieldOffset(6)]
            public uint startTimeUTC;

            /// <summary>
            /// Passed with this block's payload to DeCompress.
            /// </summary>
            [FieldOffset(10)]
            public ushort flags;
        }

        /// <summary>
        /// 10-byte prefix of a compressed transient block: a 32-bit uncompressed length and the
        /// flags, followed by blockLength - 6 compressed bytes.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 1, Size = 10)]
        public struct GCRGPRSBinaryCompressed2ByteTransientBlockStruct {
            [FieldOffset(0)]
            public ushort blockType;    // type of binary data block
            [FieldOffset(2)]
            public ushort blockLength;  // number of valid bytes followed by this 
                                        // block header
            [FieldOffset(4)]
            public uint uncompressedDataLength;

            [FieldOffset(8)]
            public ushort flags;
        }

        /// <summary>
        /// 8-byte prefix of a raw 32-bit data block: the header and the first sample's start time,
        /// followed by 4-byte values.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 1, Size = 8)]
        public struct GCRGPRSBinaryUncompressed4ByteBlockStruct {
            [FieldOffset(0)]
            public ushort blockType;    // type of binary data block
            [FieldOffset(2)]
            public ushort blockLength;  // number of valid bytes followed by this 
                                        // block header
            [FieldOffset(4)]
            public uint startTimeUTC;
        }

        /// <summary>
        /// 10-byte prefix of a compressed 32-bit data block: start time and flags after the header.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 1, Size = 10)]
        public struct GCRGPRSBinaryCompressed4ByteBlockStruct {
            [FieldOffset(0)]
            public ushort blockType;    // type of binary data block
            [FieldOffset(2)]
            public ushort blockLength;  // number of valid bytes followed by this 
                                        // block header
            [FieldOffset(4)]
            public uint startTimeUTC;

            [FieldOffset(8)]
            public ushort flags;
        }

        // block structure

        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 1, Size = 16)]
        public struct GCRGPRSBinary3GCellInfoBlockStruct {
            /// <summary>
            /// 16-byte 3G cell block: network code, BSIC and LAC as 16-bit values, a 32-bit cell ID
            /// at offset 10 and a 16-bit timing value at offset 14.
            /// </summary>
            [FieldOffset(0)]
            public ushort blockType;    // type of binary data block
            [FieldOffset(2)]
            public ushort blockLength;  // number of valid bytes followed by this 
                                        // block header
            [FieldOffset(4)]
            public ushort netCode;
            [FieldOffset(6)]
            public ushort bsic;
            [FieldOffset(8)]
            public ushort lac;
            [FieldOffset(10)]
            public uint cellID;
            [FieldOffset(14)]
            public ushort timeAdvance;
        }

        /// <summary>
        /// 12-byte 2G cell block: network code, BSIC, LAC and cell ID, each 16 bits.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 1, Size = 12)]
        public struct GCRGPRSBinaryCellInfoBlockStruct {
            [FieldOffset(0)]
            public ushort blockType;    // type of binary data block
            [FieldOffset(2)]
            public ushort blockLength;  // number of valid bytes followed by this 
                                        // block header
            [FieldOffset(4)]
            public ushort netCode;
            [FieldOffset(6)]
            public ushort bsic;
            [FieldOffset(8)]
            public ushort lac;
            [FieldOffset(10)]
            public ushort cellID;
        }

        #endregion

        #region SYBEVANTransientBinaryFileProcessing

        /// <summary>
        /// One slot per file in a binary upload. transientFileData is set only for files that
        /// carried compressed transient blocks and stays null for the rest.
        /// </summary>
        public struct TransientFilesRecordingDataStruct {
            public serialComms.SerialCommsBase.TransientRecordingDataStruct[] transientFileData;  // should be null of invalid
        }

        #endregion
    }
}
