/*
 * Holds a controller's settings as one header record plus an array of fixed-layout profile
 * records, converts each between raw bytes and structs with Marshal, and offers get/set accessors
 * over the packed fields. The constructor zeroes the header, applies defaults, allocates five
 * profiles and fills a daylight-saving table from the local time zone. Profile accessors take
 * 0-based profile and table indexes and ignore out-of-range ones, or answer with defaults. The
 * CreateUpload methods pack settings into commands (16-bit code, 16-bit length, data). Once
 * InitialiseUploadModifyControllerHeader has run, they also copy the same values into a second
 * EvtaTia.
 */
using System;
using System.Runtime.InteropServices;
using standardTypeByteArrayConversions;
using ConfigurationStore;
using System.Security.Cryptography;
using System.Globalization;

namespace evtaTia
{
    /// <summary>
    /// Byte image of one profile, read by CopyByteArrayIntoControllerProfileHeader. It has the same
    /// ordering rules as the syririo struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GCRControllerProfileHeaderStruct
    {
        /// <summary>
        /// Bit-packed by the profile time-mode accessors. The low six bits (mask 0x3f) hold the
        /// time mode and the top two bits (mask 0xc0) hold the period type: 0x00 reads as
        /// permanent, 0x80 as yearly, and 0x40 or 0xc0 as dates. For example, 0x83 reads back as
        /// mode 3 with a yearly period.
        /// </summary>
        public byte profileTimeMode;
        /// <summary>
        /// Start date as three bytes. SetProfileStartDate writes them as day, month and year modulo
        /// 100, so 2031 is stored as 31. GetProfileStartDate maps a zero day or month to 1/1/1.
        /// </summary>
        public byte profileStartb0;
        public byte profileStartb1;
        public byte profileStartb2;
        /// <summary>
        /// End date, in the same day, month, two-digit-year byte order as the start date above,
        /// read and written by GetProfileEndDate and SetProfileEndDate.
        /// </summary>
        public byte profileEndb0;
        public byte profileEndb1;
        public byte profileEndb2;
        /// <summary>
        /// Stored as 1 or 0 by SetProfileControlEnabled and tested against non-zero when read.
        /// GetProfileControlEnabled reports profile 0 as enabled whatever this byte holds.
        /// </summary>
        public byte controlEnabled;
        /// <summary>
        /// Read and written by casting to and from PRVControlMode, one byte wide.
        /// </summary>
        public byte controlMode; // if value is 0 then TIME else FM
        /// <summary>
        /// Under sequential layout this ushort follows nine single bytes, so Marshal places it at
        /// offset 10, with one padding byte after controlMode. Adding, removing or reordering any
        /// field here shifts every later offset in the byte image that
        /// CopyByteArrayIntoControllerProfileHeader and CopyControllerProfileHeaderIntoByteArray
        /// exchange.
        /// </summary>
        public ushort timeTableActivePoints;
        /// <summary>
        /// Sixteen two-byte time entries. The time-table accessors treat each b0 byte as minutes
        /// and each b1 byte as hours; table position 0 maps to Time1 and position 15 to Time16.
        /// </summary>
        public byte timeTableTime1b0; // either time or FM pressure
        public byte timeTableTime1b1;
        public byte timeTableTime2b0;
        public byte timeTableTime2b1;
        public byte timeTableTime3b0;
        public byte timeTableTime3b1;
        public byte timeTableTime4b0;
        public byte timeTableTime4b1;
        public byte timeTableTime5b0;
        public byte timeTableTime5b1;
        public byte timeTableTime6b0;
        public byte timeTableTime6b1;
        public byte timeTableTime7b0;
        public byte timeTableTime7b1;
        public byte timeTableTime8b0;
        public byte timeTableTime8b1;
        public byte timeTableTime9b0;
        public byte timeTableTime9b1;
        public byte timeTableTime10b0;
        public byte timeTableTime10b1;
        public byte timeTableTime11b0;
        public byte timeTableTime11b1;
        public byte timeTableTime12b0;
        public byte timeTableTime12b1;
        public byte timeTableTime13b0;
        public byte timeTableTime13b1;
        public byte timeTableTime14b0;
        public byte timeTableTime14b1;
        public byte timeTableTime15b0;
        public byte timeTableTime15b1;
        public byte timeTableTime16b0;
        public byte timeTableTime16b1;
        /// <summary>
        /// The sixteen State fields are shared by two views. The 2P accessors cast the value to a
        /// byte and report anything outside 1 to 4 as 4, while the FM accessors read and write the
        /// full 16-bit value. Writing FM pressure 300 and then reading the 2P state gives (byte)300
        /// = 44, which is then reported as 4.
        /// </summary>
        public ushort timeTableState1; // pressuredm
        public ushort timeTableState2; // pressuredm
        public ushort timeTableState3; // pressuredm
        public ushort timeTableState4; // pressuredm
        public ushort timeTableState5; // pressuredm
        public ushort timeTableState6; // pressuredm
        public ushort timeTableState7; // pressuredm
        public ushort timeTableState8; // pressuredm
        public ushort timeTableState9; // pressuredm
        public ushort timeTableState10; // pressuredm
        public ushort timeTableState11; // pressuredm
        public ushort timeTableState12; // pressuredm
        public ushort timeTableState13; // pressuredm
        public ushort timeTableState14; // pressuredm
        public ushort timeTableState15; // pressuredm
        public ushort timeTableState16; // pressuredm
        /// <summary>
        /// Count of flow-table entries, as set by the caller. No accessor here limits reads or
        /// writes of the sixteen flow entries to this count.
        /// </summary>
        public ushort flowTableActivePoints;
        /// <summary>
        /// Flow entries in the unit that GetProfileFlowControlTableFlowM3H multiplies by 3.6 and
        /// divides by 10, so a stored 100 reads as 36.0 m3/h.
        /// </summary>
        public ushort flowTableFlow1;
        public ushort flowTableFlow2;
        public ushort flowTableFlow3;
        public ushort flowTableFlow4;
        public ushort flowTableFlow5;
        public ushort flowTableFlow6;
        public ushort flowTableFlow7;
        public ushort flowTableFlow8;
        public ushort flowTableFlow9;
        public ushort flowTableFlow10;
        public ushort flowTableFlow11;
        public ushort flowTableFlow12;
        public ushort flowTableFlow13;
        public ushort flowTableFlow14;
        public ushort flowTableFlow15;
        public ushort flowTableFlow16;
        /// <summary>
        /// Paired with the flow entries by position. Like the time-table states, each is read
        /// either as a 2P state (byte cast, clamped to 1..4, else 4) or as a full 16-bit FM
        /// pressure.
        /// </summary>
        public ushort flowTablePressureState1;
        public ushort flowTablePressureState2;
        public ushort flowTablePressureState3;
        public ushort flowTablePressureState4;
        public ushort flowTablePressureState5;
        public ushort flowTablePressureState6;
        public ushort flowTablePressureState7;
        public ushort flowTablePressureState8;
        public ushort flowTablePressureState9;
        public ushort flowTablePressureState10;
        public ushort flowTablePressureState11;
        public ushort flowTablePressureState12;
        public ushort flowTablePressureState13;
        public ushort flowTablePressureState14;
        public ushort flowTablePressureState15;
        public ushort flowTablePressureState16;
        /// <summary>
        /// Fifteen characters of profile comment, one byte each. SetProfileComment fills them with
        /// zeros after the text, and GetProfileComment stops at the first zero byte.
        /// </summary>
        public byte comment0;
        public byte comment1;
        public byte comment2;
        public byte comment3;
        public byte comment4;
        public byte comment5;
        public byte comment6;
        public byte comment7;
        public byte comment8;
        public byte comment9;
        public byte comment10;
        public byte comment11;
        public byte comment12;
        public byte comment13;
        public byte comment14;
        /// <summary>
        /// Never carries text: SetProfileComment always writes zero here and GetProfileComment
        /// never reads it, so it stays a terminator after comment14.
        /// </summary>
        public byte comment15;
    }

    /// <summary>
    /// Wraps one controller header and its profile records. Every accessor edits these in-memory
    /// structs; the upload methods only build byte arrays for a caller to send, and nothing here
    /// transmits them.
    /// </summary>
    public class EvtaTia
    {
        /// <summary>
        /// Second instance that the CreateUpload methods update with each value they pack, so it
        /// ends up holding what was put into upload commands. It stays null, and those updates are
        /// skipped, until InitialiseUploadModifyControllerHeader runs.
        /// </summary>
        public EvtaTia uploadModifyControllerHeader;
        public Int64 downloadTimeTicks; // time header downloaded from controller
        /// <summary>
        /// Header record that the header accessors read and write field by field.
        /// CopyByteArrayIntoControllerHeader and SetControllerHeader replace it as a whole.
        /// </summary>
        public EvtaTiaStruct controllerHeader;
        /// <summary>
        /// Profiles indexed from 0. Elements of a struct array are variables, so writes such as
        /// controllerProfileHeaders[n].controlMode = x change the stored profile in place. The same
        /// write would not work through a List or through a local copy of the element.
        /// </summary>
        public GCRControllerProfileHeaderStruct[] controllerProfileHeaders;

        /// <summary>
        /// Order matters here. The header must be zeroed before the defaults go in. The profile
        /// array must exist before the comment loop reads its Length and calls SetProfileComment,
        /// which does nothing on a null array.
        /// </summary>
        public EvtaTia()
        {
            controllerHeader = new EvtaTiaStruct();
            uploadModifyControllerHeader = null;

            // A buffer of exactly the marshalled header size passes the length check in
            // CopyByteArrayIntoControllerHeader, so every header field starts at zero before the
            // defaults below.
            byte[] buffer = new byte[GetControllerHeaderSize()];
            for (int i = 0; i < buffer.Length; i++)
            {
                buffer[i] = 0;
            }

            CopyByteArrayIntoControllerHeader(buffer);
            // Set before SetControllerProfileCount, so that call and GetControllerProfileCount
            // agree on five profiles.
            controllerHeader.numberOfControlProfilesprNc = 5;
            // Profile 0 is the active profile after construction.
            controllerHeader.activeControlProfile = 0;
            // Type 4 is the highest value GetControllerType accepts without resetting it to 0.
            controllerHeader.controllerType = 4;
            SetActuatorPolarity((byte)1);
            // Clearing the array forces SetControllerProfileCount to allocate, because its count
            // comparison alone would find the header already equal to five.
            controllerProfileHeaders = null;
            SetControllerProfileCount(controllerHeader.numberOfControlProfilesprNc);
            // Defaults: flow averaging time 15, control rate 5, flow fault time 15 and low
            // override pressure 150, each stored unchanged in the header.
            SetFlowAveragingTime(15);
            SetControlRate(5);
            SetFlowFaultTime(15);
            SetLowOverridePressure(150);
            // Names the profiles "Pro 0" to "Pro 4", one per array element.
            for (int profileCount = 0; profileCount < controllerProfileHeaders.Length; profileCount++)
            {
                string comm = "Pro ";
                comm += profileCount.ToString();
                SetProfileComment(profileCount, comm);
            }
            // Written through the 2P setter, so manualControlPressure holds 2.
            // GetManualControlPressureFM would also read 2, because both views share that header
            // field.
            SetManualControlPressure2P(2);
            // Fills the five BST/GMT date pairs and the adjustment from the time zone of the
            // machine running this constructor, starting at the current year.
            CreateDefaultDaylightSavingTable();
            // Offset override pressure and duration both start at zero.
            SetOffsetOverridePressure(0);
            SetOffsetOverrideDuration(0);
        }

        /// <summary>
        /// Any stored type above 4 is reset to 0 in the header itself before the cast. This getter
        /// can therefore change the header, and a later serialisation of controllerHeader will
        /// carry the 0.
        /// </summary>
        public ControllerTypes GetControllerType()
        {
            if (controllerHeader.controllerType > 4)
            {
                controllerHeader.controllerType = 0;
            }
            return (ControllerTypes)controllerHeader.controllerType;
        }

        /// <summary>
        /// Returns the header's count, which need not match the length of controllerProfileHeaders:
        /// loading a header with a different count does not resize the array.
        /// </summary>
        public int GetControllerProfileCount()
        {
            return controllerHeader.numberOfControlProfilesprNc;
        }

        /// <summary>
        /// Reallocates only when the array is null or the requested count differs from the header's
        /// count. A new array starts all-zero, so existing profiles are lost. The header count
        /// itself is not changed here, so callers set numberOfControlProfilesprNc separately, as
        /// the constructor does first.
        /// </summary>
        public void SetControllerProfileCount(int profileCount)
        {
            if (controllerProfileHeaders == null || controllerHeader.numberOfControlProfilesprNc != profileCount)
            {
                // A fresh array is all zero: until set, every date reads as 1/1/1, every 2P state
                // as 4 and every comment as empty.
                controllerProfileHeaders = new GCRControllerProfileHeaderStruct[profileCount];
            }
        }

        /// <summary>
        /// Replaces the header as a whole; the profile array and its length are left as they were.
        /// </summary>
        public void SetControllerHeader(EvtaTiaStruct header, int realTimeMode)
        {
            controllerHeader = header;
        }

        /// <summary>
        /// dataSet is 1-based: dataSet 1 writes element 0 and dataSet 5 writes element 4 of a
        /// five-profile array. Values below 1 or past the end are ignored. The array must already
        /// exist, as the constructor guarantees.
        /// </summary>
        public void SetControllerProfileHeader(int dataSet, GCRControllerProfileHeaderStruct profile)
        {
            if ((dataSet >= 1) && (controllerProfileHeaders.Length > (dataSet - 1)))
            {
                controllerProfileHeaders[dataSet - 1] = profile;
            }
        }

        /// <summary>
        /// Size in bytes of the marshalled header. It is the minimum length
        /// CopyByteArrayIntoControllerHeader accepts and the exact length
        /// CopyControllerHeaderIntoByteArray produces.
        /// </summary>
        public static int GetControllerHeaderSize()
        {
            return Marshal.SizeOf(typeof(EvtaTiaStruct));
        }

        /// <summary>
        /// Size of the marshalled profile record, including the padding byte before
        /// timeTableActivePoints. With the fields above this is 158 bytes.
        /// </summary>
        public static int GetControllerProfileHeaderSize()
        {
            return Marshal.SizeOf(typeof(GCRControllerProfileHeaderStruct));
        }

        /// <summary>
        /// Arrays shorter than the header size are ignored and the current header stays. Longer
        /// arrays are accepted, and only their first GetControllerHeaderSize bytes are read.
        /// </summary>
        public void CopyByteArrayIntoControllerHeader(Byte[] data)
        {
            // The test uses the marshalled size, so the same check keeps PtrToStructure from
            // reading past the end of the array.
            if (data.Length >= GetControllerHeaderSize())
            {
                // Pinning keeps the array from moving while PtrToStructure reads through its
                // address; the handle is freed straight after.
                GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
                controllerHeader = (EvtaTiaStruct)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(EvtaTiaStruct));
                handle.Free();
            }
        }

        /// <summary>
        /// Static, so a header can be serialised without an instance. The returned count always
        /// equals byteArray.Length.
        /// </summary>
        public static int CopyControllerHeaderIntoByteArray(EvtaTiaStruct header, out Byte[] byteArray)
        {
            int headerByteSize = Marshal.SizeOf(typeof(EvtaTiaStruct));
            byteArray = new byte[headerByteSize];
            GCHandle handle = GCHandle.Alloc(byteArray, GCHandleType.Pinned);
            // false skips freeing any previous contents at the destination, which here is a newly
            // allocated array.
            Marshal.StructureToPtr(header, handle.AddrOfPinnedObject(), false);
            handle.Free();
            return headerByteSize;
        }

        /// <summary>
        /// Profile counterpart of CopyControllerHeaderIntoByteArray, producing exactly
        /// GetControllerProfileHeaderSize bytes.
        /// </summary>
        public static int CopyControllerProfileHeaderIntoByteArray(GCRControllerProfileHeaderStruct header, out Byte[] byteArray)
        {
            int headerByteSize = Marshal.SizeOf(typeof(GCRControllerProfileHeaderStruct));
            byteArray = new byte[headerByteSize];
            GCHandle handle = GCHandle.Alloc(byteArray, GCHandleType.Pinned);
            Marshal.StructureToPtr(header, handle.AddrOfPinnedObject(), false);
            handle.Free();
            return headerByteSize;
        }

        /// <summary>
        /// Reads one profile image from data, starting at dataStartIndex, into element profile,
        /// which is 0-based here, unlike SetControllerProfileHeader. With several back-to-back
        /// images, profile n starts at n times GetControllerProfileHeaderSize(). If the data is too
        /// short nothing changes; profile must be non-negative.
        /// </summary>
        public void CopyByteArrayIntoControllerProfileHeader(int profile, Byte[] data, int dataStartIndex)
        {
            // Both the start index and the whole slice must fit: with start 10 and a 158-byte
            // record, data needs at least 168 bytes.
            if (data.Length >= (dataStartIndex + GetControllerProfileHeaderSize()))
            {
                // The slice is copied into its own buffer, so the pinned pointer addresses the
                // profile's first byte without offset arithmetic.
                Byte[] buffer = new byte[GetControllerProfileHeaderSize()];
                for (int i = 0; i < buffer.Length; i++)
                {
                    buffer[i] = data[i + dataStartIndex];
                }

                GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
                // A profile index past the end of the array leaves every profile unchanged, even
                // though the data was long enough.
                if (controllerProfileHeaders.Length > profile)
                {
                    controllerProfileHeaders[profile] = (GCRControllerProfileHeaderStruct)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(GCRControllerProfileHeaderStruct));
                }
                handle.Free();
            }
        }

        /// <summary>
        /// Returns the header byte unchanged and always reports true.
        /// </summary>
        public bool GetActuatorPolarity(out byte actuatorPolarity)
        {
            bool result = true;
            actuatorPolarity = controllerHeader.actuatorPolarity;
            return result;
        }

        public void SetActuatorPolarity(byte actuatorPolarity)
        {
            controllerHeader.actuatorPolarity = actuatorPolarity;
        }

        /// <summary>
        /// Returns the day, month and year of daylight-saving start entry index (0 to 4) in
        /// dateBST[0..2]. Any other index, or a stored zero day or month, gives 1/1/1. The result
        /// is true in every case.
        /// </summary>
        public bool GetBSTDate(int index, out int[] dateBST)
        {
            bool result = true;
            dateBST = new int[3];
            dateBST[0] = 1;
            dateBST[1] = 1;
            dateBST[2] = 1;

            // Index 0 maps to the bSTDate1 bytes, and so on up to index 4 and bSTDate5.
            switch (index)
            {
                case 0:
                    {
                        dateBST[0] = controllerHeader.bSTDate1b0;
                        dateBST[1] = controllerHeader.bSTDate1b1;
                        dateBST[2] = controllerHeader.bSTDate1b2;
                        break;
                    }
                case 1:
                    {
                        dateBST[0] = controllerHeader.bSTDate2b0;
                        dateBST[1] = controllerHeader.bSTDate2b1;
                        dateBST[2] = controllerHeader.bSTDate2b2;
                        break;
                    }
                case 2:
                    {
                        dateBST[0] = controllerHeader.bSTDate3b0;
                        dateBST[1] = controllerHeader.bSTDate3b1;
                        dateBST[2] = controllerHeader.bSTDate3b2;
                        break;
                    }
                case 3:
                    {
                        dateBST[0] = controllerHeader.bSTDate4b0;
                        dateBST[1] = controllerHeader.bSTDate4b1;
                        dateBST[2] = controllerHeader.bSTDate4b2;
                        break;
                    }
                case 4:
                    {
                        dateBST[0] = controllerHeader.bSTDate5b0;
                        dateBST[1] = controllerHeader.bSTDate5b1;
                        dateBST[2] = controllerHeader.bSTDate5b2;
                        break;
                    }
            }

            // A year of 0 is kept, so a stored 15/3/00 passes. Only a zero day or month triggers
            // the 1/1/1 fallback, and it replaces all three parts together.
            if ((dateBST[0] <= 0) ||
                (dateBST[1] <= 0) ||
                (dateBST[2] < 0))
            {
                dateBST[0] = 1;
                dateBST[1] = 1;
                dateBST[2] = 1;
            }

            return result;
        }

        /// <summary>
        /// Stores one date as three bytes. Values are not checked, and an index outside 0 to 4
        /// writes nothing.
        /// </summary>
        public void SetBSTDate(int index, int days, int months, int years)
        {
            // Keeps the last two digits: 2026 becomes 26 and 1999 becomes 99, so a full year never
            // overflows the byte.
            years = years % 100;

            switch (index)
            {
                case 0:
                    {
                        // The byte casts keep only the low eight bits, so a day of 300 would be
                        // stored as 44.
                        controllerHeader.bSTDate1b0 = (byte)days;
                        controllerHeader.bSTDate1b1 = (byte)months;
                        controllerHeader.bSTDate1b2 = (byte)years;
                        break;
                    }
                case 1:
                    {
                        controllerHeader.bSTDate2b0 = (byte)days;
                        controllerHeader.bSTDate2b1 = (byte)months;
                        controllerHeader.bSTDate2b2 = (byte)years;
                        break;
                    }
                case 2:
                    {
                        controllerHeader.bSTDate3b0 = (byte)days;
                        controllerHeader.bSTDate3b1 = (byte)months;
                        controllerHeader.bSTDate3b2 = (byte)years;
                        break;
                    }
                case 3:
                    {
                        controllerHeader.bSTDate4b0 = (byte)days;
                        controllerHeader.bSTDate4b1 = (byte)months;
                        controllerHeader.bSTDate4b2 = (byte)years;
                        break;
                    }
                case 4:
                    {
                        controllerHeader.bSTDate5b0 = (byte)days;
                        controllerHeader.bSTDate5b1 = (byte)months;
                        controllerHeader.bSTDate5b2 = (byte)years;
                        break;
                    }
            }
        }

        /// <summary>
        /// Same reading rules as GetBSTDate, but for the gMTDate bytes, which
        /// CreateDefaultDaylightSavingTable fills with each year's daylight-saving end date.
        /// </summary>
        public bool GetGMTDate(int index, out int[] dateGMT)
        {
            bool result = true;
            dateGMT = new int[3];
            dateGMT[0] = 1;
            dateGMT[1] = 1;
            dateGMT[2] = 1;

            switch (index)
            {
                case 0:
                    {
                        dateGMT[0] = controllerHeader.gMTDate1b0;
                        dateGMT[1] = controllerHeader.gMTDate1b1;
                        dateGMT[2] = controllerHeader.gMTDate1b2;
                        break;
                    }
                case 1:
                    {
                        dateGMT[0] = controllerHeader.gMTDate2b0;
                        dateGMT[1] = controllerHeader.gMTDate2b1;
                        dateGMT[2] = controllerHeader.gMTDate2b2;
                        break;
                    }
                case 2:
                    {
                        dateGMT[0] = controllerHeader.gMTDate3b0;
                        dateGMT[1] = controllerHeader.gMTDate3b1;
                        dateGMT[2] = controllerHeader.gMTDate3b2;
                        break;
                    }
                case 3:
                    {
                        dateGMT[0] = controllerHeader.gMTDate4b0;
                        dateGMT[1] = controllerHeader.gMTDate4b1;
                        dateGMT[2] = controllerHeader.gMTDate4b2;
                        break;
                    }
                case 4:
                    {
                        dateGMT[0] = controllerHeader.gMTDate5b0;
                        dateGMT[1] = controllerHeader.gMTDate5b1;
                        dateGMT[2] = controllerHeader.gMTDate5b2;
                        break;
                    }
            }

            // GMT entries use the same validation: a zero day or month gives 1/1/1, and a zero
            // year is kept.
            if ((dateGMT[0] <= 0) ||
                (dateGMT[1] <= 0) ||
                (dateGMT[2] < 0))
            {
                dateGMT[0] = 1;
                dateGMT[1] = 1;
                dateGMT[2] = 1;
            }

            return result;
        }

        /// <summary>
        /// Counterpart of SetBSTDate for the end dates: two-digit year, unchecked byte casts, and
        /// no effect for an index outside 0 to 4.
        /// </summary>
        public void SetGMTDate(int index, int days, int months, int years)
        {
            years = years % 100;

            switch (index)
            {
                case 0:
                    {
                        controllerHeader.gMTDate1b0 = (byte)days;
                        controllerHeader.gMTDate1b1 = (byte)months;
                        controllerHeader.gMTDate1b2 = (byte)years;

                        break;
                    }
                case 1:
                    {
                        controllerHeader.gMTDate2b0 = (byte)days;
                        controllerHeader.gMTDate2b1 = (byte)months;
                        controllerHeader.gMTDate2b2 = (byte)years;
                        break;
                    }
                case 2:
                    {
                        controllerHeader.gMTDate3b0 = (byte)days;
                        controllerHeader.gMTDate3b1 = (byte)months;
                        controllerHeader.gMTDate3b2 = (byte)years;
                        break;
                    }
                case 3:
                    {
                        controllerHeader.gMTDate4b0 = (byte)days;
                        controllerHeader.gMTDate4b1 = (byte)months;
                        controllerHeader.gMTDate4b2 = (byte)years;
                        break;
                    }
                case 4:
                    {
                        controllerHeader.gMTDate5b0 = (byte)days;
                        controllerHeader.gMTDate5b1 = (byte)months;
                        controllerHeader.gMTDate5b2 = (byte)years;
                        break;
                    }
            }
        }

        /// <summary>
        /// The header holds the adjustment in 30-minute steps, and this getter scales it to
        /// minutes, so a stored 2 reads as 60. The returned flag is false even on success, as with
        /// the target and present state getters below.
        /// </summary>
        public bool GetDaylightSavingAdjustMinutes(out short daylightSavingAdjust)
        {
            bool result = false;
            daylightSavingAdjust = controllerHeader.daylightSavingAdjust;
            daylightSavingAdjust = (short)(daylightSavingAdjust * 30);
            return result;
        }

        /// <summary>
        /// Divides by 30 with integer truncation before storing the step count. 60 minutes stores
        /// 2; 45 stores 1, which later reads back as 30; -90 stores -3.
        /// </summary>
        public void SetDaylightSavingAdjustMinutes(short daylightSavingAdjust)
        {
            daylightSavingAdjust = (short)(daylightSavingAdjust / 30);
            // An sbyte holds -128 to 127 steps, that is -3840 to 3810 minutes; larger step counts
            // wrap in the unchecked cast.
            controllerHeader.daylightSavingAdjust = (sbyte)daylightSavingAdjust;
        }

        /// <summary>
        /// Target state and target FM pressure share targetPressureState; this view casts it to a
        /// byte.
        /// </summary>
        public bool GetTarget2PState(out byte state)
        {
            bool result = false;
            state = (byte)controllerHeader.targetPressureState;
            return result;
        }

        public void SetTarget2PState(byte state)
        {
            controllerHeader.targetPressureState = state;
        }

        /// <summary>
        /// Reads the same field as GetTarget2PState without truncation, so the two views differ
        /// once the value exceeds 255.
        /// </summary>
        public bool GetTargetFMPressure(out ushort pressuredm)
        {
            bool result = false;
            pressuredm = (ushort)controllerHeader.targetPressureState;
            return result;
        }

        public void SetTargetFMPressure(ushort pressuredm)
        {
            controllerHeader.targetPressureState = pressuredm;
        }

        /// <summary>
        /// Present values have getters only; they change only when a whole header is loaded.
        /// </summary>
        public bool GetPresent2PState(out byte state)
        {
            bool result = false;
            state = (byte)controllerHeader.presentPressureState;
            return result;
        }

        /// <summary>
        /// Full-width view of presentPressureState, the field shared with GetPresent2PState.
        /// </summary>
        public bool GetPresentFMPressure(out ushort pressuredm)
        {
            bool result = false;
            pressuredm = (ushort)controllerHeader.presentPressureState;
            return result;
        }

        /// <summary>
        /// Returns the header value unchanged. The constructor default is 15, and
        /// CreateUploadFlowAverageingTimeByteArray packs it with command code 265.
        /// </summary>
        public bool GetFlowAveragingTime(out ushort flowAveragingTime)
        {
            bool result = true;
            flowAveragingTime = controllerHeader.flowAveragingTime;
            return result;
        }

        public void SetFlowAveragingTime(ushort flowAveragingTime)
        {
            controllerHeader.flowAveragingTime = flowAveragingTime;
        }

        /// <summary>
        /// Returns the header value, but CreateUploadDeadBandByteArray replaces it with 10 before
        /// packing.
        /// </summary>
        public bool GetDeadBand(out ushort deadBanddm)
        {
            bool result = true;
            deadBanddm = controllerHeader.deadband;
            return result;
        }

        public void SetDeadBand(ushort deadBanddm)
        {
            controllerHeader.deadband = deadBanddm;
        }

        /// <summary>
        /// The constructor default is 150; CreateUploadFlowOverridePressureByteArray packs this
        /// value with command code 268.
        /// </summary>
        public bool GetLowOverridePressure(out ushort lowOverridePressuredm)
        {
            bool result = true;
            lowOverridePressuredm = controllerHeader.lowOverridePressuredm;
            return result;
        }

        public void SetLowOverridePressure(ushort lowOverridePressuredm)
        {
            controllerHeader.lowOverridePressuredm = lowOverridePressuredm;
        }

        /// <summary>
        /// The constructor default is 15; packed with command code 270.
        /// </summary>
        public bool GetFlowFaultTime(out ushort flowFaultTime)
        {
            bool result = true;
            flowFaultTime = controllerHeader.flowFaultTime;
            return result;
        }

        public void SetFlowFaultTime(ushort flowFaultTime)
        {
            controllerHeader.flowFaultTime = flowFaultTime;
        }

        /// <summary>
        /// The timed manual override's pressure, duration and start time are held in separate
        /// header fields. CreateUploadTimedManualOverridePressureByteArray packs all three
        /// together.
        /// </summary>
        public bool GetTimedManualOverridePressure(out ushort pressuredm)
        {
            bool result = true;
            pressuredm = controllerHeader.timedManualOverridePressure;
            return result;
        }

        public void SetTimedManualOverridePressure(ushort pressuredm)
        {
            controllerHeader.timedManualOverridePressure = pressuredm;
        }

        public bool GetTimedManualOverrideDuration(out ushort durationMins)
        {
            bool result = true;
            durationMins = controllerHeader.manualOverrideDuration;
            return result;
        }

        public void SetTimedManualOverrideDuration(ushort durationMins)
        {
            controllerHeader.manualOverrideDuration = durationMins;
        }

        /// <summary>
        /// Returns minutes and hours separately, in that parameter order; the upload command writes
        /// them hour first.
        /// </summary>
        public bool GetTimedManualOverrideStartTime(out byte startMins, out byte startHours)
        {
            bool result = true;
            startMins = controllerHeader.manualOverrideStartTimeMinutes;
            startHours = controllerHeader.manualOverrideStartTimeHours;
            return result;
        }

        public void SetTimedManualOverrideStartTime(byte startMins, byte startHours)
        {
            controllerHeader.manualOverrideStartTimeMinutes = startMins;
            controllerHeader.manualOverrideStartTimeHours = startHours;
        }

        /// <summary>
        /// Offset override pressure and duration both start at 0 and are packed by
        /// CreateUploadTimedPressureOffsetByteArray.
        /// </summary>
        public bool GetOffsetOverridePressure(out ushort pressuredm)
        {
            bool result = true;
            pressuredm = controllerHeader.offsetOverridePressure;
            return result;
        }

        public void SetOffsetOverridePressure(ushort pressuredm)
        {
            controllerHeader.offsetOverridePressure = pressuredm;
        }

        public bool GetOffsetOverrideDuration(out ushort durationMins)
        {
            bool result = true;
            durationMins = controllerHeader.offsetOverrideDuration;
            return result;
        }

        public void SetOffsetOverrideDuration(ushort durationMins)
        {
            controllerHeader.offsetOverrideDuration = durationMins;
        }

        /// <summary>
        /// FM and 2P manual control values share manualControlPressure; this view returns the full
        /// field.
        /// </summary>
        public bool GetManualControlPressureFM(out ushort manualControlPressuredm)
        {
            bool result = true;
            manualControlPressuredm = controllerHeader.manualControlPressure;
            return result;
        }

        public void SetManualControlPressureFM(ushort manualControlPressuredm)
        {
            controllerHeader.manualControlPressure = manualControlPressuredm;
        }

        /// <summary>
        /// Casts the shared field to a byte, so an FM pressure of 256 reads here as 0.
        /// </summary>
        public bool GetManualControlPressure2P(out byte state)
        {
            bool result = true;
            state = (byte)controllerHeader.manualControlPressure;
            return result;
        }

        public void SetManualControlPressure2P(byte state)
        {
            controllerHeader.manualControlPressure = state;
        }

        /// <summary>
        /// The constructor default is 5; packed with command code 261.
        /// </summary>
        public bool GetControlRate(out ushort controlRate)
        {
            bool result = true;
            controlRate = controllerHeader.controlRate;
            return result;
        }

        public void SetControlRate(ushort controlRate)
        {
            controllerHeader.controlRate = controlRate;
        }

        // Control Profile Functions

        public bool GetActiveControlProfile(out Byte profile)
        {
            // Returns the header byte, which the constructor sets to 0. The flag is false even
            // though the value is always filled.
            bool result = false;
            profile = controllerHeader.activeControlProfile;
            return result;
        }

        /// <summary>
        /// Splits the raw time-mode byte into mode and period type. With a null array or an
        /// out-of-range profile the outputs stay Everyday and Permanent. The method returns true
        /// either way.
        /// </summary>
        public bool GetProfileTimeMode(int profileNumber, out ProfileTimeMode profileTimeMode, out ProfileTimeModePeriodType profileTimeModePeriodType)
        {
            bool result = true;
            profileTimeMode = ProfileTimeMode.Everyday;
            profileTimeModePeriodType = ProfileTimeModePeriodType.Permanent;

            if ((controllerProfileHeaders != null) && (profileNumber >= 0) && (controllerProfileHeaders.Length > (profileNumber)))
            {
                // Mask 0x3f keeps the low six bits as the mode. The cast does not check that the
                // number names a defined ProfileTimeMode member.
                profileTimeMode = (ProfileTimeMode)(controllerProfileHeaders[profileNumber].profileTimeMode & 0x3f);
                // Mask 0xc0 keeps the two period bits in place, so the cases compare against 0,
                // 64, 128 and 192.
                byte mode = (byte)(controllerProfileHeaders[profileNumber].profileTimeMode & 0xc0);
                // Only 0x00 and 0x80 have their own cases. 0x40 and 0xc0 both read as Dates, so a
                // byte with both top bits set is not reported as yearly.
                switch (mode)
                {
                    case 0:
                        {
                            profileTimeModePeriodType = ProfileTimeModePeriodType.Permanent;
                            break;
                        }
                    case 128:
                        {
                            profileTimeModePeriodType = ProfileTimeModePeriodType.Yearly;
                            break;
                        }
                    case 192:
                    case 64:
                    default:
                        {
                            profileTimeModePeriodType = ProfileTimeModePeriodType.Dates;
                            break;
                        }
                }
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Rebuilds the byte from scratch: first the mode value, then bit 0x80 for Yearly, bit 0x40
        /// for Dates or any other period type, and no bit for Permanent. Setting mode 3 with Dates
        /// stores 0x43, which GetProfileTimeMode reads back as mode 3, Dates.
        /// </summary>
        public void SetProfileTimeMode(int profileNumber, ProfileTimeMode profileTimeMode, ProfileTimeModePeriodType profileTimeModePeriodType)
        {
            if ((controllerProfileHeaders != null) && (profileNumber >= 0) && (controllerProfileHeaders.Length > (profileNumber)))
            {
                // Mode values must stay below 64, because the byte is written unmasked and the
                // period bits are ORed on top of it.
                controllerProfileHeaders[profileNumber].profileTimeMode = (byte)profileTimeMode;
                switch (profileTimeModePeriodType)
                {
                    case ProfileTimeModePeriodType.Permanent:
                        {
                            break;
                        }
                    case ProfileTimeModePeriodType.Yearly:
                        {
                            // Bit 0x80 marks Yearly on top of the mode value already written.
                            controllerProfileHeaders[profileNumber].profileTimeMode = (byte)(controllerProfileHeaders[profileNumber].profileTimeMode | 128);
                            break;
                        }
                    case ProfileTimeModePeriodType.Dates:
                    default:
                        {
                            // Bit 0x40 marks Dates; any period type not handled above takes this
                            // branch too.
                            controllerProfileHeaders[profileNumber].profileTimeMode = (byte)(controllerProfileHeaders[profileNumber].profileTimeMode | 64);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Raw byte with mode and period bits together, in the form the upload command sends. It is
        /// 0 for an unknown profile, and true is returned either way.
        /// </summary>
        public bool GetProfileTimeModeRaw(int profileNumber, out Byte profileTimeMode)
        {
            bool result = true;
            profileTimeMode = 0;

            if ((controllerProfileHeaders != null) && (profileNumber >= 0) && (controllerProfileHeaders.Length > (profileNumber)))
            {
                profileTimeMode = (byte)(controllerProfileHeaders[profileNumber].profileTimeMode);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Stores the byte as given, bypassing the split that SetProfileTimeMode does.
        /// </summary>
        public void SetProfileTimeModeRaw(int profileNumber, byte profileTimeMode)
        {
            if ((controllerProfileHeaders != null) && (profileNumber >= 0) && (controllerProfileHeaders.Length > (profileNumber)))
            {
                controllerProfileHeaders[profileNumber].profileTimeMode = profileTimeMode;
            }
        }

        /// <summary>
        /// Same fallback rules as GetBSTDate: an unknown profile, or a stored zero day or month,
        /// yields 1/1/1. The result is always true.
        /// </summary>
        public bool GetProfileStartDate(int profileNumber, out int[] startDate)
        {
            bool result = true;
            startDate = new int[3];
            startDate[0] = 1;
            startDate[1] = 1;
            startDate[2] = 1;

            if ((controllerProfileHeaders != null) && (profileNumber >= 0) && (controllerProfileHeaders.Length > (profileNumber)))
            {
                startDate[0] = controllerProfileHeaders[profileNumber].profileStartb0;
                startDate[1] = controllerProfileHeaders[profileNumber].profileStartb1;
                startDate[2] = controllerProfileHeaders[profileNumber].profileStartb2;
            }

            if ((startDate[0] <= 0) ||
                (startDate[1] <= 0) ||
                (startDate[2] < 0))
            {
                startDate[0] = 1;
                startDate[1] = 1;
                startDate[2] = 1;
            }

            return result;
        }

        /// <summary>
        /// Ignored for an unknown profile. Otherwise stores day, month and two-digit year with
        /// unchecked byte casts.
        /// </summary>
        public void SetProfileStartDate(int profileNumber, int days, int months, int years)
        {
            if ((controllerProfileHeaders != null) && (profileNumber >= 0) && (controllerProfileHeaders.Length > (profileNumber)))
            {
                // The modulo runs only for a known profile; the stored year is its last two
                // digits.
                years = years % 100;
                controllerProfileHeaders[profileNumber].profileStartb0 = (byte)days;
                controllerProfileHeaders[profileNumber].profileStartb1 = (byte)months;
                controllerProfileHeaders[profileNumber].profileStartb2 = (byte)years;
            }
        }

        /// <summary>
        /// Reads the end date with the same 1/1/1 fallback as the start date.
        /// </summary>
        public bool GetProfileEndDate(int profileNumber, out int[] endDate)
        {
            bool result = true;
            endDate = new int[3];
            endDate[0] = 1;
            endDate[1] = 1;
            endDate[2] = 1;

            if ((controllerProfileHeaders != null) && (profileNumber >= 0) && (controllerProfileHeaders.Length > (profileNumber)))
            {
                endDate[0] = controllerProfileHeaders[profileNumber].profileEndb0;
                endDate[1] = controllerProfileHeaders[profileNumber].profileEndb1;
                endDate[2] = controllerProfileHeaders[profileNumber].profileEndb2;
            }
            if ((endDate[0] <= 0) ||
                (endDate[1] <= 0) ||
                (endDate[2] < 0))
            {
                endDate[0] = 1;
                endDate[1] = 1;
                endDate[2] = 1;
            }

            return result;
        }

        /// <summary>
        /// Counterpart of SetProfileStartDate for the end-date bytes.
        /// </summary>
        public void SetProfileEndDate(int profileNumber, int days, int months, int years)
        {
            if ((controllerProfileHeaders != null) && (profileNumber >= 0) && (controllerProfileHeaders.Length > (profileNumber)))
            {
                years = years % 100;
                controllerProfileHeaders[profileNumber].profileEndb0 = (byte)days;
                controllerProfileHeaders[profileNumber].profileEndb1 = (byte)months;
                controllerProfileHeaders[profileNumber].profileEndb2 = (byte)years;
            }
        }

        /// <summary>
        /// Reports false for an unknown profile. For a known one, reports true when the stored byte
        /// is non-zero.
        /// </summary>
        public bool GetProfileControlEnabled(int profileNumber, out bool controlEnabled)
        {
            bool result = true;
            controlEnabled = false;

            if ((controllerProfileHeaders != null) && (profileNumber >= 0) && (controllerProfileHeaders.Length > (profileNumber)))
            {
                controlEnabled = controllerProfileHeaders[profileNumber].controlEnabled != 0;
                // Overrides the stored byte. SetProfileControlEnabled(0, false) changes memory,
                // but this getter and the enable upload command still report profile 0 as enabled.
                if (profileNumber == 0) // 1st profile always enabled
                {
                    controlEnabled = true;
                }
                result = true;
            }

            return result;
        }


        /// <summary>
        /// Stores 1 or 0; no other byte values are produced here.
        /// </summary>
        public void SetProfileControlEnabled(int profileNumber, bool controlEnabled)
        {
            if ((controllerProfileHeaders != null) && (profileNumber >= 0) && (controllerProfileHeaders.Length > (profileNumber)))
            {
                controllerProfileHeaders[profileNumber].controlEnabled = (byte)(controlEnabled ? 1 : 0);
            }
        }

        /// <summary>
        /// Defaults to PRVControlMode.NoControl for an unknown profile; otherwise casts the stored
        /// byte without a range check.
        /// </summary>
        public bool GetProfileControlMode(int profileNumber, out PRVControlMode controlMode)
        {
            bool result = true;
            controlMode = PRVControlMode.NoControl;

            if ((controllerProfileHeaders != null) && (profileNumber >= 0) && (controllerProfileHeaders.Length > (profileNumber)))
            {
                controlMode = (PRVControlMode)controllerProfileHeaders[profileNumber].controlMode;
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Stores the enum as one byte, so only values 0 to 255 survive.
        /// </summary>
        public void SetProfileControlMode(int profileNumber, PRVControlMode controlMode)
        {
            if ((controllerProfileHeaders != null) && (profileNumber >= 0) && (controllerProfileHeaders.Length > (profileNumber)))
            {
                controllerProfileHeaders[profileNumber].controlMode = (byte)(controlMode);
            }
        }

        /// <summary>
        /// Returns 0 for an unknown profile, and true in every case.
        /// </summary>
        public bool GetProfileTimeControlTableActivePoints(int profileNumber, out ushort timeTableActivePoints)
        {
            bool result = true;
            timeTableActivePoints = 0;

            if ((controllerProfileHeaders != null) && (profileNumber >= 0) && (controllerProfileHeaders.Length > (profileNumber)))
            {
                timeTableActivePoints = controllerProfileHeaders[profileNumber].timeTableActivePoints;
                result = true;
            }

            return result;
        }


        /// <summary>
        /// Stores the count as given, without checking it against the sixteen table positions.
        /// </summary>
        public void SetProfileTimeControlTableActivePoints(int profileNumber, ushort timeTableActivePoints)
        {
            if ((controllerProfileHeaders != null) && (profileNumber >= 0) && (controllerProfileHeaders.Length > (profileNumber)))
            {
                controllerProfileHeaders[profileNumber].timeTableActivePoints = timeTableActivePoints;
            }
        }

        /// <summary>
        /// Returns the minutes and hours of one time-table entry, with 0 and 0 for an unknown
        /// profile. Returns false only when the profile is unknown; a valid profile with a position
        /// outside 0 to 15 returns true with zeros.
        /// </summary>
        public bool GetProfileTimeControlTableTime(int profileNumber, int tablePosition, out int minutes, out int hours)
        {
            bool result = false;
            minutes = 0;
            hours = 0;

            if ((controllerProfileHeaders != null) && (profileNumber >= 0) && (controllerProfileHeaders.Length > (profileNumber)))
            {
                switch (tablePosition)
                {
                    case 0:
                        {
                            minutes = controllerProfileHeaders[profileNumber].timeTableTime1b0;
                            hours = controllerProfileHeaders[profileNumber].timeTableTime1b1;
                            break;
                        }
                    case 1:
                        {
                            minutes = controllerProfileHeaders[profileNumber].timeTableTime2b0;
                            hours = controllerProfileHeaders[profileNumber].timeTableTime2b1;
                            break;
                        }
                    case 2:
                        {
                            minutes = controllerProfileHeaders[profileNumber].timeTableTime3b0;
                            hours = controllerProfileHeaders[profileNumber].timeTableTime3b1;
                            break;
                        }
                    case 3:
                        {
                            minutes = controllerProfileHeaders[profileNumber].timeTableTime4b0;
                            hours = controllerProfileHeaders[profileNumber].timeTableTime4b1;
                            break;
                        }
                    case 4:
                        {
                            minutes = controllerProfileHeaders[profileNumber].timeTableTime5b0;
                            hours = controllerProfileHeaders[profileNumber].timeTableTime5b1;
                            break;
                        }
                    case 5:
                        {
                            minutes = controllerProfileHeaders[profileNumber].timeTableTime6b0;
                            hours = controllerProfileHeaders[profileNumber].timeTableTime6b1;
                            break;
                        }
                    case 6:
                        {
                            minutes = controllerProfileHeaders[profileNumber].timeTableTime7b0;
                            hours = controllerProfileHeaders[profileNumber].timeTableTime7b1;
                            break;
                        }
                    case 7:
                        {
                            minutes = controllerProfileHeaders[profileNumber].timeTableTime8b0;
                            hours = controllerProfileHeaders[profileNumber].timeTableTime8b1;
                            break;
                        }
                    case 8:
                        {
                            minutes = controllerProfileHeaders[profileNumber].timeTableTime9b0;
                            hours = controllerProfileHeaders[profileNumber].timeTableTime9b1;
                            break;
                        }
                    case 9:
                        {
                            minutes = controllerProfileHeaders[profileNumber].timeTableTime10b0;
                            hours = controllerProfileHeaders[profileNumber].timeTableTime10b1;
                            break;
                        }
                    case 10:
                        {
                            minutes = controllerProfileHeaders[profileNumber].timeTableTime11b0;
                            hours = controllerProfileHeaders[profileNumber].timeTableTime11b1;
                            break;
                        }
                    case 11:
                        {
                            minutes = controllerProfileHeaders[profileNumber].timeTableTime12b0;
                            hours = controllerProfileHeaders[profileNumber].timeTableTime12b1;
                            break;
                        }
                    case 12:
                        {
                            minutes = controllerProfileHeaders[profileNumber].timeTableTime13b0;
                            hours = controllerProfileHeaders[profileNumber].timeTableTime13b1;
                            break;
                        }
                    case 13:
                        {
                            minutes = controllerProfileHeaders[profileNumber].timeTableTime14b0;
                            hours = controllerProfileHeaders[profileNumber].timeTableTime14b1;
                            break;
                        }
                    case 14:
                        {
                            minutes = controllerProfileHeaders[profileNumber].timeTableTime15b0;
                            hours = controllerProfileHeaders[profileNumber].timeTableTime15b1;
                            break;
                        }
                    case 15:
                        {
                            minutes = controllerProfileHeaders[profileNumber].timeTableTime16b0;
                            hours = controllerProfileHeaders[profileNumber].timeTableTime16b1;
                            break;
                        }
                }
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Writes one entry's minutes into b0 and its hours into b1. Values are cast to byte
        /// without range checks. An unknown profile or a position outside 0 to 15 leaves the table
        /// untouched.
        /// </summary>
        public void SetProfileTimeControlTableTime(int profileNumber, int tablePosition, int minutes, int hours)
        {
            if ((controllerProfileHeaders != null) && (profileNumber >= 0) && (controllerProfileHeaders.Length > (profileNumber)))
            {
                switch (tablePosition)
                {
                    case 0:
                        {
                            controllerProfileHeaders[profileNumber].timeTableTime1b0 = (byte)minutes;
                            controllerProfileHeaders[profileNumber].timeTableTime1b1 = (byte)hours;
                            break;
                        }
                    case 1:
                        {
                            controllerProfileHeaders[profileNumber].timeTableTime2b0 = (byte)minutes;
                            controllerProfileHeaders[profileNumber].timeTableTime2b1 = (byte)hours;
                            break;
                        }
                    case 2:
                        {
                            controllerProfileHeaders[profileNumber].timeTableTime3b0 = (byte)minutes;
                            controllerProfileHeaders[profileNumber].timeTableTime3b1 = (byte)hours;
                            break;
                        }
                    case 3:
                        {
                            controllerProfileHeaders[profileNumber].timeTableTime4b0 = (byte)minutes;
                            controllerProfileHeaders[profileNumber].timeTableTime4b1 = (byte)hours;
                            break;
                        }
                    case 4:
                        {
                            controllerProfileHeaders[profileNumber].timeTableTime5b0 = (byte)minutes;
                            controllerProfileHeaders[profileNumber].timeTableTime5b1 = (byte)hours;
                            break;
                        }
                    case 5:
                        {
                            controllerProfileHeaders[profileNumber].timeTableTime6b0 = (byte)minutes;
                            controllerProfileHeaders[profileNumber].timeTableTime6b1 = (byte)hours;
                            break;
                        }
                    case 6:
                        {
                            controllerProfileHeaders[profileNumber].timeTableTime7b0 = (byte)minutes;
                            controllerProfileHeaders[profileNumber].timeTableTime7b1 = (byte)hours;
                            break;
                        }
                    case 7:
                        {
                            controllerProfileHeaders[profileNumber].timeTableTime8b0 = (byte)minutes;
                            controllerProfileHeaders[profileNumber].timeTableTime8b1 = (byte)hours;
                            break;
                        }
                    case 8:
                        {
                            controllerProfileHeaders[profileNumber].timeTableTime9b0 = (byte)minutes;
                            controllerProfileHeaders[profileNumber].timeTableTime9b1 = (byte)hours;
                            break;
                        }
                    case 9:
                        {
                            controllerProfileHeaders[profileNumber].timeTableTime10b0 = (byte)minutes;
                            controllerProfileHeaders[profileNumber].timeTableTime10b1 = (byte)hours;
                            break;
                        }
                    case 10:
                        {
                            controllerProfileHeaders[profileNumber].timeTableTime11b0 = (byte)minutes;
                            controllerProfileHeaders[profileNumber].timeTableTime11b1 = (byte)hours;
                            break;
                        }
                    case 11:
                        {
                            controllerProfileHeaders[profileNumber].timeTableTime12b0 = (byte)minutes;
                            controllerProfileHeaders[profileNumber].timeTableTime12b1 = (byte)hours;
                            break;
                        }
                    case 12:
                        {
                            controllerProfileHeaders[profileNumber].timeTableTime13b0 = (byte)minutes;
                            controllerProfileHeaders[profileNumber].timeTableTime13b1 = (byte)hours;
                            break;
                        }
                    case 13:
                        {
                            controllerProfileHeaders[profileNumber].timeTableTime14b0 = (byte)minutes;
                            controllerProfileHeaders[profileNumber].timeTableTime14b1 = (byte)hours;
                            break;
                        }
                    case 14:
                        {
                            controllerProfileHeaders[profileNumber].timeTableTime15b0 = (byte)minutes;
                            controllerProfileHeaders[profileNumber].timeTableTime15b1 = (byte)hours;
                            break;
                        }
                    case 15:
                        {
                            controllerProfileHeaders[profileNumber].timeTableTime16b0 = (byte)minutes;
                            controllerProfileHeaders[profileNumber].timeTableTime16b1 = (byte)hours;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Reads the low byte of a time-table state. Because of the clamp at the end, an unknown
        /// profile, which leaves state at 0, still yields 4, with a false result.
        /// </summary>
        public bool GetProfileTimeControlTable2PState(int profileNumber, int tablePosition, out byte state)
        {
            bool result = false;
            state = 0;

            if ((controllerProfileHeaders != null) && (profileNumber >= 0) && (controllerProfileHeaders.Length > (profileNumber)))
            {
                switch (tablePosition)
                {
                    case 0:
                        state = (byte)controllerProfileHeaders[profileNumber].timeTableState1;
                        break;
                    case 1:
                        state = (byte)controllerProfileHeaders[profileNumber].timeTableState2;
                        break;
                    case 2:
                        state = (byte)controllerProfileHeaders[profileNumber].timeTableState3;
                        break;
                    case 3:
                        state = (byte)controllerProfileHeaders[profileNumber].timeTableState4;
                        break;
                    case 4:
                        state = (byte)controllerProfileHeaders[profileNumber].timeTableState5;
                        break;
                    case 5:
                        state = (byte)controllerProfileHeaders[profileNumber].timeTableState6;
                        break;
                    case 6:
                        state = (byte)controllerProfileHeaders[profileNumber].timeTableState7;
                        break;
                    case 7:
                        state = (byte)controllerProfileHeaders[profileNumber].timeTableState8;
                        break;
                    case 8:
                        state = (byte)controllerProfileHeaders[profileNumber].timeTableState9;
                        break;
                    case 9:
                        state = (byte)controllerProfileHeaders[profileNumber].timeTableState10;
                        break;
                    case 10:
                        state = (byte)controllerProfileHeaders[profileNumber].timeTableState11;
                        break;
                    case 11:
                        state = (byte)controllerProfileHeaders[profileNumber].timeTableState12;
                        break;
                    case 12:
                        state = (byte)controllerProfileHeaders[profileNumber].timeTableState13;
                        break;
                    case 13:
                        state = (byte)controllerProfileHeaders[profileNumber].timeTableState14;
                        break;
                    case 14:
                        state = (byte)controllerProfileHeaders[profileNumber].timeTableState15;
                        break;
                    case 15:
                        state = (byte)controllerProfileHeaders[profileNumber].timeTableState16;
                        break;
                }
                result = true;
            }

            // Keeps 1 to 4 as read and maps 0 and 5 to 255 to 4. A stored 260 becomes byte 4 and
            // passes.
            if ((state < 1) || (state > 4))
            {
                state = 4;
            }

            return result;
        }

        /// <summary>
        /// Widens the byte into the 16-bit state field, so a later FM read of the same position
        /// returns the same number.
        /// </summary>
        public void SetProfileTimeControlTable2PState(int profileNumber, int tablePosition, byte state)
        {
            if ((controllerProfileHeaders != null) && (profileNumber >= 0) && (controllerProfileHeaders.Length > (profileNumber)))
            {
                switch (tablePosition)
                {
                    case 0:
                        controllerProfileHeaders[profileNumber].timeTableState1 = state;
                        break;
                    case 1:
                        controllerProfileHeaders[profileNumber].timeTableState2 = state;
                        break;
                    case 2:
                        controllerProfileHeaders[profileNumber].timeTableState3 = state;
                        break;
                    case 3:
                        controllerProfileHeaders[profileNumber].timeTableState4 = state;
                        break;
                    case 4:
                        controllerProfileHeaders[profileNumber].timeTableState5 = state;
                        break;
                    case 5:
                        controllerProfileHeaders[profileNumber].timeTableState6 = state;
                        break;
                    case 6:
                        controllerProfileHeaders[profileNumber].timeTableState7 = state;
                        break;
                    case 7:
                        controllerProfileHeaders[profileNumber].timeTableState8 = state;
                        break;
                    case 8:
                        controllerProfileHeaders[profileNumber].timeTableState9 = state;
                        break;
                    case 9:
                        controllerProfileHeaders[profileNumber].timeTableState10 = state;
                        break;
                    case 10:
                        controllerProfileHeaders[profileNumber].timeTableState11 = state;
                        break;
                    case 11:
                        controllerProfileHeaders[profileNumber].timeTableState12 = state;
                        break;
                    case 12:
                        controllerProfileHeaders[profileNumber].timeTableState13 = state;
                        break;
                    case 13:
                        controllerProfileHeaders[profileNumber].timeTableState14 = state;
                        break;
                    case 14:
                        controllerProfileHeaders[profileNumber].timeTableState15 = state;
                        break;
                    case 15:
                        controllerProfileHeaders[profileNumber].timeTableState16 = state;
                        break;
                }
            }
        }

        /// <summary>
        /// Full 16-bit read of the same fields the 2P getter truncates. The time-table upload uses
        /// this getter, so no value is clamped on the way out.
        /// </summary>
        public bool GetProfileTimeControlTableFMPressure(int profileNumber, int tablePosition, out ushort pressuredm)
        {
            bool result = false;
            pressuredm = 0;

            if ((controllerProfileHeaders != null) && (profileNumber >= 0) && (controllerProfileHeaders.Length > (profileNumber)))
            {
                switch (tablePosition)
                {
                    case 0:
                        pressuredm = controllerProfileHeaders[profileNumber].timeTableState1;
                        break;
                    case 1:
                        pressuredm = controllerProfileHeaders[profileNumber].timeTableState2;
                        break;
                    case 2:
                        pressuredm = controllerProfileHeaders[profileNumber].timeTableState3;
                        break;
                    case 3:
                        pressuredm = controllerProfileHeaders[profileNumber].timeTableState4;
                        break;
                    case 4:
                        pressuredm = controllerProfileHeaders[profileNumber].timeTableState5;
                        break;
                    case 5:
                        pressuredm = controllerProfileHeaders[profileNumber].timeTableState6;
                        break;
                    case 6:
                        pressuredm = controllerProfileHeaders[profileNumber].timeTableState7;
                        break;
                    case 7:
                        pressuredm = controllerProfileHeaders[profileNumber].timeTableState8;
                        break;
                    case 8:
                        pressuredm = controllerProfileHeaders[profileNumber].timeTableState9;
                        break;
                    case 9:
                        pressuredm = controllerProfileHeaders[profileNumber].timeTableState10;
                        break;
                    case 10:
                        pressuredm = controllerProfileHeaders[profileNumber].timeTableState11;
                        break;
                    case 11:
                        pressuredm = controllerProfileHeaders[profileNumber].timeTableState12;
                        break;
                    case 12:
                        pressuredm = controllerProfileHeaders[profileNumber].timeTableState13;
                        break;
                    case 13:
                        pressuredm = controllerProfileHeaders[profileNumber].timeTableState14;
                        break;
                    case 14:
                        pressuredm = controllerProfileHeaders[profileNumber].timeTableState15;
                        break;
                    case 15:
                        pressuredm = controllerProfileHeaders[profileNumber].timeTableState16;
                        break;
                }
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Stores the full 16-bit value. An unknown profile or a position outside 0 to 15 changes
        /// nothing.
        /// </summary>
        public void SetProfileTimeControlTableFMPressure(int profileNumber, int tablePosition, ushort pressuredm)
        {
            if ((controllerProfileHeaders != null) && (profileNumber >= 0) && (controllerProfileHeaders.Length > (profileNumber)))
            {
                switch (tablePosition)
                {
                    case 0:
                        controllerProfileHeaders[profileNumber].timeTableState1 = pressuredm;
                        break;
                    case 1:
                        controllerProfileHeaders[profileNumber].timeTableState2 = pressuredm;
                        break;
                    case 2:
                        controllerProfileHeaders[profileNumber].timeTableState3 = pressuredm;
                        break;
                    case 3:
                        controllerProfileHeaders[profileNumber].timeTableState4 = pressuredm;
                        break;
                    case 4:
                        controllerProfileHeaders[profileNumber].timeTableState5 = pressuredm;
                        break;
                    case 5:
                        controllerProfileHeaders[profileNumber].timeTableState6 = pressuredm;
                        break;
                    case 6:
                        controllerProfileHeaders[profileNumber].timeTableState7 = pressuredm;
                        break;
                    case 7:
                        controllerProfileHeaders[profileNumber].timeTableState8 = pressuredm;
                        break;
                    case 8:
                        controllerProfileHeaders[profileNumber].timeTableState9 = pressuredm;
                        break;
                    case 9:
                        controllerProfileHeaders[profileNumber].timeTableState10 = pressuredm;
                        break;
                    case 10:
                        controllerProfileHeaders[profileNumber].timeTableState11 = pressuredm;
                        break;
                    case 11:
                        controllerProfileHeaders[profileNumber].timeTableState12 = pressuredm;
                        break;
                    case 12:
                        controllerProfileHeaders[profileNumber].timeTableState13 = pressuredm;
                        break;
                    case 13:
                        controllerProfileHeaders[profileNumber].timeTableState14 = pressuredm;
                        break;
                    case 14:
                        controllerProfileHeaders[profileNumber].timeTableState15 = pressuredm;
                        break;
                    case 15:
                        controllerProfileHeaders[profileNumber].timeTableState16 = pressuredm;
                        break;
                }
            }
        }

        /// <summary>
        /// Same rules as the time-table count: 0 for an unknown profile, and always true.
        /// </summary>
        public bool GetProfileFlowControlTableActivePoints(int profileNumber, out ushort flowTableActivePoints)
        {
            bool result = true;
            flowTableActivePoints = 0;

            if ((controllerProfileHeaders != null) && (profileNumber >= 0) && (controllerProfileHeaders.Length > (profileNumber)))
            {
                flowTableActivePoints = controllerProfileHeaders[profileNumber].flowTableActivePoints;
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Stores the count unchecked, like the time-table count.
        /// </summary>
        public void SetProfileFlowControlTableActivePoints(int profileNumber, ushort flowTableActivePoints)
        {
            if ((controllerProfileHeaders != null) && (profileNumber >= 0) && (controllerProfileHeaders.Length > (profileNumber)))
            {
                controllerProfileHeaders[profileNumber].flowTableActivePoints = flowTableActivePoints;
            }
        }

        /// <summary>
        /// Converts the stored value as value × 3.6 / 10 in single precision: 100 becomes 36.0 and
        /// 25 becomes 9.0. The result flag comes from GetProfileFlowControlTableFlowDLS. It is
        /// false for an unknown profile, and then the output is 0.
        /// </summary>
        public bool GetProfileFlowControlTableFlowM3H(int profileNumber, int tablePosition, out Single flowm3h)
        {
            ushort flowDLS = 0;
            bool result = GetProfileFlowControlTableFlowDLS(profileNumber, tablePosition, out flowDLS);
            // Widening to float is exact for every 16-bit value, so only the multiply and divide
            // can round.
            flowm3h = flowDLS;
            flowm3h = (flowm3h * 3.6f) / 10;

            return result;
        }

        /// <summary>
        /// Raw 16-bit flow entry. Returns false and 0 for an unknown profile, and true with 0 for a
        /// position outside 0 to 15.
        /// </summary>
        public bool GetProfileFlowControlTableFlowDLS(int profileNumber, int tablePosition, out ushort flowdls)
        {
            bool result = false;
            flowdls = 0;

            if ((controllerProfileHeaders != null) && (profileNumber >= 0) && (controllerProfileHeaders.Length > (profileNumber)))
            {
                switch (tablePosition)
                {
                    case 0:
                        flowdls = controllerProfileHeaders[profileNumber].flowTableFlow1;
                        break;
                    case 1:
                        flowdls = controllerProfileHeaders[profileNumber].flowTableFlow2;
                        break;
                    case 2:
                        flowdls = controllerProfileHeaders[profileNumber].flowTableFlow3;
                        break;
                    case 3:
                        flowdls = controllerProfileHeaders[profileNumber].flowTableFlow4;
                        break;
                    case 4:
                        flowdls = controllerProfileHeaders[profileNumber].flowTableFlow5;
                        break;
                    case 5:
                        flowdls = controllerProfileHeaders[profileNumber].flowTableFlow6;
                        break;
                    case 6:
                        flowdls = controllerProfileHeaders[profileNumber].flowTableFlow7;
                        break;
                    case 7:
                        flowdls = controllerProfileHeaders[profileNumber].flowTableFlow8;
                        break;
                    case 8:
                        flowdls = controllerProfileHeaders[profileNumber].flowTableFlow9;
                        break;
                    case 9:
                        flowdls = controllerProfileHeaders[profileNumber].flowTableFlow10;
                        break;
                    case 10:
                        flowdls = controllerProfileHeaders[profileNumber].flowTableFlow11;
                        break;
                    case 11:
                        flowdls = controllerProfileHeaders[profileNumber].flowTableFlow12;
                        break;
                    case 12:
                        flowdls = controllerProfileHeaders[profileNumber].flowTableFlow13;
                        break;
                    case 13:
                        flowdls = controllerProfileHeaders[profileNumber].flowTableFlow14;
                        break;
                    case 14:
                        flowdls = controllerProfileHeaders[profileNumber].flowTableFlow15;
                        break;
                    case 15:
                        flowdls = controllerProfileHeaders[profileNumber].flowTableFlow16;
                        break;
                }
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Inverse of the getter: value × 10 / 3.6, rounded to the nearest whole unit by adding 0.5
        /// before truncation. 36.0 gives 100.5 and stores 100. 1.0 gives about 3.28 and stores 3,
        /// which reads back as 1.08.
        /// </summary>
        public void SetProfileFlowControlTableFlowM3H(int profileNumber, int tablePosition, Single flowm3h)
        {
            flowm3h = (flowm3h * 10) / 3.6f;
            flowm3h += 0.5f; // round the DLS value
            SetProfileFlowControlTableFlowDLS(profileNumber, tablePosition, (ushort)flowm3h);
        }

        /// <summary>
        /// Stores a raw flow entry. No effect for an unknown profile or a position outside 0 to 15.
        /// </summary>
        public void SetProfileFlowControlTableFlowDLS(int profileNumber, int tablePosition, ushort flowdls)
        {
            if ((controllerProfileHeaders != null) && (profileNumber >= 0) && (controllerProfileHeaders.Length > (profileNumber)))
            {
                switch (tablePosition)
                {
                    case 0:
                        controllerProfileHeaders[profileNumber].flowTableFlow1 = flowdls;
                        break;
                    case 1:
                        controllerProfileHeaders[profileNumber].flowTableFlow2 = flowdls;
                        break;
                    case 2:
                        controllerProfileHeaders[profileNumber].flowTableFlow3 = flowdls;
                        break;
                    case 3:
                        controllerProfileHeaders[profileNumber].flowTableFlow4 = flowdls;
                        break;
                    case 4:
                        controllerProfileHeaders[profileNumber].flowTableFlow5 = flowdls;
                        break;
                    case 5:
                        controllerProfileHeaders[profileNumber].flowTableFlow6 = flowdls;
                        break;
                    case 6:
                        controllerProfileHeaders[profileNumber].flowTableFlow7 = flowdls;
                        break;
                    case 7:
                        controllerProfileHeaders[profileNumber].flowTableFlow8 = flowdls;
                        break;
                    case 8:
                        controllerProfileHeaders[profileNumber].flowTableFlow9 = flowdls;
                        break;
                    case 9:
                        controllerProfileHeaders[profileNumber].flowTableFlow10 = flowdls;
                        break;
                    case 10:
                        controllerProfileHeaders[profileNumber].flowTableFlow11 = flowdls;
                        break;
                    case 11:
                        controllerProfileHeaders[profileNumber].flowTableFlow12 = flowdls;
                        break;
                    case 12:
                        controllerProfileHeaders[profileNumber].flowTableFlow13 = flowdls;
                        break;
                    case 13:
                        controllerProfileHeaders[profileNumber].flowTableFlow14 = flowdls;
                        break;
                    case 14:
                        controllerProfileHeaders[profileNumber].flowTableFlow15 = flowdls;
                        break;
                    case 15:
                        controllerProfileHeaders[profileNumber].flowTableFlow16 = flowdls;
                        break;
                }
            }
        }

        /// <summary>
        /// Flow-table counterpart of GetProfileTimeControlTable2PState, with the same byte cast and
        /// the same fallback to 4 for values outside 1 to 4 or an unknown profile.
        /// </summary>
        public bool GetProfileFlowControlTable2PState(int profileNumber, int tablePosition, out byte state)
        {
            bool result = false;
            state = 0;

            if ((controllerProfileHeaders != null) && (profileNumber >= 0) && (controllerProfileHeaders.Length > (profileNumber)))
            {
                switch (tablePosition)
                {
                    case 0:
                        state = (byte)controllerProfileHeaders[profileNumber].flowTablePressureState1;
                        break;
                    case 1:
                        state = (byte)controllerProfileHeaders[profileNumber].flowTablePressureState2;
                        break;
                    case 2:
                        state = (byte)controllerProfileHeaders[profileNumber].flowTablePressureState3;
                        break;
                    case 3:
                        state = (byte)controllerProfileHeaders[profileNumber].flowTablePressureState4;
                        break;
                    case 4:
                        state = (byte)controllerProfileHeaders[profileNumber].flowTablePressureState5;
                        break;
                    case 5:
                        state = (byte)controllerProfileHeaders[profileNumber].flowTablePressureState6;
                        break;
                    case 6:
                        state = (byte)controllerProfileHeaders[profileNumber].flowTablePressureState7;
                        break;
                    case 7:
                        state = (byte)controllerProfileHeaders[profileNumber].flowTablePressureState8;
                        break;
                    case 8:
                        state = (byte)controllerProfileHeaders[profileNumber].flowTablePressureState9;
                        break;
                    case 9:
                        state = (byte)controllerProfileHeaders[profileNumber].flowTablePressureState10;
                        break;
                    case 10:
                        state = (byte)controllerProfileHeaders[profileNumber].flowTablePressureState11;
                        break;
                    case 11:
                        state = (byte)controllerProfileHeaders[profileNumber].flowTablePressureState12;
                        break;
                    case 12:
                        state = (byte)controllerProfileHeaders[profileNumber].flowTablePressureState13;
                        break;
                    case 13:
                        state = (byte)controllerProfileHeaders[profileNumber].flowTablePressureState14;
                        break;
                    case 14:
                        state = (byte)controllerProfileHeaders[profileNumber].flowTablePressureState15;
                        break;
                    case 15:
                        state = (byte)controllerProfileHeaders[profileNumber].flowTablePressureState16;
                        break;
                }
                result = true;
            }

            // Applied after the switch, so it also covers positions outside 0 to 15, which leave
            // state at 0 and give 4.
            if ((state < 1) || (state > 4))
            {
                state = 4;
            }

            return result;
        }

        /// <summary>
        /// Widens the byte into the 16-bit pressure-state field shared with the flow FM accessors.
        /// </summary>
        public void SetProfileFlowControlTable2PState(int profileNumber, int tablePosition, byte state)
        {
            if ((controllerProfileHeaders != null) && (profileNumber >= 0) && (controllerProfileHeaders.Length > (profileNumber)))
            {
                switch (tablePosition)
                {
                    case 0:
                        controllerProfileHeaders[profileNumber].flowTablePressureState1 = state;
                        break;
                    case 1:
                        controllerProfileHeaders[profileNumber].flowTablePressureState2 = state;
                        break;
                    case 2:
                        controllerProfileHeaders[profileNumber].flowTablePressureState3 = state;
                        break;
                    case 3:
                        controllerProfileHeaders[profileNumber].flowTablePressureState4 = state;
                        break;
                    case 4:
                        controllerProfileHeaders[profileNumber].flowTablePressureState5 = state;
                        break;
                    case 5:
                        controllerProfileHeaders[profileNumber].flowTablePressureState6 = state;
                        break;
                    case 6:
                        controllerProfileHeaders[profileNumber].flowTablePressureState7 = state;
                        break;
                    case 7:
                        controllerProfileHeaders[profileNumber].flowTablePressureState8 = state;
                        break;
                    case 8:
                        controllerProfileHeaders[profileNumber].flowTablePressureState9 = state;
                        break;
                    case 9:
                        controllerProfileHeaders[profileNumber].flowTablePressureState10 = state;
                        break;
                    case 10:
                        controllerProfileHeaders[profileNumber].flowTablePressureState11 = state;
                        break;
                    case 11:
                        controllerProfileHeaders[profileNumber].flowTablePressureState12 = state;
                        break;
                    case 12:
                        controllerProfileHeaders[profileNumber].flowTablePressureState13 = state;
                        break;
                    case 13:
                        controllerProfileHeaders[profileNumber].flowTablePressureState14 = state;
                        break;
                    case 14:
                        controllerProfileHeaders[profileNumber].flowTablePressureState15 = state;
                        break;
                    case 15:
                        controllerProfileHeaders[profileNumber].flowTablePressureState16 = state;
                        break;
                }
            }
        }

        /// <summary>
        /// Builds the comment from the first fifteen bytes, each taken as the character with that
        /// code (0 to 255), and stops at the first zero. Gives an empty string for an unknown
        /// profile, and returns false in every case.
        /// </summary>
        public bool GetProfileComment(int profileNumber, out string comment)
        {
            bool result = false;
            comment = "";

            if ((controllerProfileHeaders != null) && (profileNumber >= 0) && (controllerProfileHeaders.Length > (profileNumber)))
            {
                // Fifteen slots; comment15 is not read.
                char[] letter = new char[15];
                letter[0] = (char)controllerProfileHeaders[profileNumber].comment0;
                letter[1] = (char)controllerProfileHeaders[profileNumber].comment1;
                letter[2] = (char)controllerProfileHeaders[profileNumber].comment2;
                letter[3] = (char)controllerProfileHeaders[profileNumber].comment3;
                letter[4] = (char)controllerProfileHeaders[profileNumber].comment4;
                letter[5] = (char)controllerProfileHeaders[profileNumber].comment5;
                letter[6] = (char)controllerProfileHeaders[profileNumber].comment6;
                letter[7] = (char)controllerProfileHeaders[profileNumber].comment7;
                letter[8] = (char)controllerProfileHeaders[profileNumber].comment8;
                letter[9] = (char)controllerProfileHeaders[profileNumber].comment9;
                letter[10] = (char)controllerProfileHeaders[profileNumber].comment10;
                letter[11] = (char)controllerProfileHeaders[profileNumber].comment11;
                letter[12] = (char)controllerProfileHeaders[profileNumber].comment12;
                letter[13] = (char)controllerProfileHeaders[profileNumber].comment13;
                letter[14] = (char)controllerProfileHeaders[profileNumber].comment14;

                for (int i = 0; i < 15; i++)
                {
                    if (letter[i] > 0)
                    {
                        comment = comment + letter[i].ToString();
                    }
                    else
                    {
                        // Jumps the counter past the end, so every byte after the first zero is
                        // ignored: a stored "AB\0C" reads as "AB".
                        i = 15; // finish for loop
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Writes up to fifteen characters and zero-fills the rest; longer comments are cut to
        /// their first fifteen characters. comment must not be null, since its Length is read at
        /// each position.
        /// </summary>
        public void SetProfileComment(int profileNumber, string comment)
        {
            if ((controllerProfileHeaders != null) && (profileNumber >= 0) && (controllerProfileHeaders.Length > (profileNumber)))
            {
                for (int i = 0; i < 15; i++)
                {
                    char letter = '\0';
                    // Positions past the end of the text keep the '\0' default, which pads the
                    // rest with zeros.
                    if (i < comment.Length)
                    {
                        letter = comment[i];
                    }

                    switch (i)
                    {
                        case 0:
                            // The cast keeps the low byte of each UTF-16 code unit. Characters up
                            // to 255 round-trip through GetProfileComment; others are stored as a
                            // different byte.
                            controllerProfileHeaders[profileNumber].comment0 = (byte)letter;
                            break;
                        case 1:
                            controllerProfileHeaders[profileNumber].comment1 = (byte)letter;
                            break;
                        case 2:
                            controllerProfileHeaders[profileNumber].comment2 = (byte)letter;
                            break;
                        case 3:
                            controllerProfileHeaders[profileNumber].comment3 = (byte)letter;
                            break;
                        case 4:
                            controllerProfileHeaders[profileNumber].comment4 = (byte)letter;
                            break;
                        case 5:
                            controllerProfileHeaders[profileNumber].comment5 = (byte)letter;
                            break;
                        case 6:
                            controllerProfileHeaders[profileNumber].comment6 = (byte)letter;
                            break;
                        case 7:
                            controllerProfileHeaders[profileNumber].comment7 = (byte)letter;
                            break;
                        case 8:
                            controllerProfileHeaders[profileNumber].comment8 = (byte)letter;
                            break;
                        case 9:
                            controllerProfileHeaders[profileNumber].comment9 = (byte)letter;
                            break;
                        case 10:
                            controllerProfileHeaders[profileNumber].comment10 = (byte)letter;
                            break;
                        case 11:
                            controllerProfileHeaders[profileNumber].comment11 = (byte)letter;
                            break;
                        case 12:
                            controllerProfileHeaders[profileNumber].comment12 = (byte)letter;
                            break;
                        case 13:
                            controllerProfileHeaders[profileNumber].comment13 = (byte)letter;
                            break;
                        case 14:
                            controllerProfileHeaders[profileNumber].comment14 = (byte)letter;
                            break;
                    }
                }

                // Forces the sixteenth byte to zero whatever the comment length.
                controllerProfileHeaders[profileNumber].comment15 = 0;

            }
        }

        /// <summary>
        /// Full 16-bit read of a flow-table pressure state; false and 0 for an unknown profile.
        /// </summary>
        public bool GetProfileFlowControlTableFMPressure(int profileNumber, int tablePosition, out ushort pressuredm)
        {
            bool result = false;
            pressuredm = 0;

            if ((controllerProfileHeaders != null) && (profileNumber >= 0) && (controllerProfileHeaders.Length > (profileNumber)))
            {
                switch (tablePosition)
                {
                    case 0:
                        pressuredm = controllerProfileHeaders[profileNumber].flowTablePressureState1;
                        break;
                    case 1:
                        pressuredm = controllerProfileHeaders[profileNumber].flowTablePressureState2;
                        break;
                    case 2:
                        pressuredm = controllerProfileHeaders[profileNumber].flowTablePressureState3;
                        break;
                    case 3:
                        pressuredm = controllerProfileHeaders[profileNumber].flowTablePressureState4;
                        break;
                    case 4:
                        pressuredm = controllerProfileHeaders[profileNumber].flowTablePressureState5;
                        break;
                    case 5:
                        pressuredm = controllerProfileHeaders[profileNumber].flowTablePressureState6;
                        break;
                    case 6:
                        pressuredm = controllerProfileHeaders[profileNumber].flowTablePressureState7;
                        break;
                    case 7:
                        pressuredm = controllerProfileHeaders[profileNumber].flowTablePressureState8;
                        break;
                    case 8:
                        pressuredm = controllerProfileHeaders[profileNumber].flowTablePressureState9;
                        break;
                    case 9:
                        pressuredm = controllerProfileHeaders[profileNumber].flowTablePressureState10;
                        break;
                    case 10:
                        pressuredm = controllerProfileHeaders[profileNumber].flowTablePressureState11;
                        break;
                    case 11:
                        pressuredm = controllerProfileHeaders[profileNumber].flowTablePressureState12;
                        break;
                    case 12:
                        pressuredm = controllerProfileHeaders[profileNumber].flowTablePressureState13;
                        break;
                    case 13:
                        pressuredm = controllerProfileHeaders[profileNumber].flowTablePressureState14;
                        break;
                    case 14:
                        pressuredm = controllerProfileHeaders[profileNumber].flowTablePressureState15;
                        break;
                    case 15:
                        pressuredm = controllerProfileHeaders[profileNumber].flowTablePressureState16;
                        break;
                }
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Full 16-bit write of a flow-table pressure state, the same field
        /// SetProfileFlowControlTable2PState writes.
        /// </summary>
        public void SetProfileFlowControlTableFMPressure(int profileNumber, int tablePosition, ushort pressuredm)
        {
            if ((controllerProfileHeaders != null) && (profileNumber >= 0) && (controllerProfileHeaders.Length > (profileNumber)))
            {
                switch (tablePosition)
                {
                    case 0:
                        controllerProfileHeaders[profileNumber].flowTablePressureState1 = pressuredm;
                        break;
                    case 1:
                        controllerProfileHeaders[profileNumber].flowTablePressureState2 = pressuredm;
                        break;
                    case 2:
                        controllerProfileHeaders[profileNumber].flowTablePressureState3 = pressuredm;
                        break;
                    case 3:
                        controllerProfileHeaders[profileNumber].flowTablePressureState4 = pressuredm;
                        break;
                    case 4:
                        controllerProfileHeaders[profileNumber].flowTablePressureState5 = pressuredm;
                        break;
                    case 5:
                        controllerProfileHeaders[profileNumber].flowTablePressureState6 = pressuredm;
                        break;
                    case 6:
                        controllerProfileHeaders[profileNumber].flowTablePressureState7 = pressuredm;
                        break;
                    case 7:
                        controllerProfileHeaders[profileNumber].flowTablePressureState8 = pressuredm;
                        break;
                    case 8:
                        controllerProfileHeaders[profileNumber].flowTablePressureState9 = pressuredm;
                        break;
                    case 9:
                        controllerProfileHeaders[profileNumber].flowTablePressureState10 = pressuredm;
                        break;
                    case 10:
                        controllerProfileHeaders[profileNumber].flowTablePressureState11 = pressuredm;
                        break;
                    case 11:
                        controllerProfileHeaders[profileNumber].flowTablePressureState12 = pressuredm;
                        break;
                    case 12:
                        controllerProfileHeaders[profileNumber].flowTablePressureState13 = pressuredm;
                        break;
                    case 13:
                        controllerProfileHeaders[profileNumber].flowTablePressureState14 = pressuredm;
                        break;
                    case 14:
                        controllerProfileHeaders[profileNumber].flowTablePressureState15 = pressuredm;
                        break;
                    case 15:
                        controllerProfileHeaders[profileNumber].flowTablePressureState16 = pressuredm;
                        break;
                }
            }
        }

        //upload modify syririo functions
        public void InitialiseUploadModifyControllerHeader()
        {
            // The new instance runs the whole constructor, including its five profiles and a
            // daylight-saving table from the local time zone, before the current values are copied
            // over it.
            uploadModifyControllerHeader = new EvtaTia();
            uploadModifyControllerHeader.SetControllerHeader(controllerHeader, ConfigurationStore.Configuration.GetInstance().GetLoggerTimeMode());
            // Profile numbers are passed 1-based (i + 1) because SetControllerProfileHeader
            // subtracts 1. SetControllerHeader does not resize the mirror's array, which keeps the
            // five elements its constructor made, so profiles past the fifth are not copied.
            for (int i = 0; i < controllerProfileHeaders.Length; i++)
            {
                uploadModifyControllerHeader.SetControllerProfileHeader(i + 1, controllerProfileHeaders[i]);
            }
        }

        /// <summary>
        /// Allocates dataLength + 4 bytes and writes the command code and the data length, each low
        /// byte first. Callers fill the data from the returned index 4. For code 257 and length 31,
        /// the first four bytes are 0x01, 0x01, 0x1F, 0x00.
        /// </summary>
        private int InitUploadCommandArray(ushort commandCode,
                                            int dataLength,
                                            out Byte[] commandArray)
        {
            int dataIndex = 4; // note the 3rd & 4th bytes are the length of the data
            commandArray = new Byte[dataLength + 4]; // + 4 to include command code & data length bytes
            // write code & length into array
            commandArray[0] = (Byte)(commandCode & 0xff);
            // The cast keeps only the low byte of the shifted value, so each field carries at most
            // 16 bits.
            commandArray[1] = (Byte)(commandCode >> 8);
            commandArray[2] = (Byte)(dataLength & 0xff);
            commandArray[3] = (Byte)(dataLength >> 8);

            return dataIndex;
        }

        /// <summary>
        /// Command 256, with one data byte: the actuator polarity.
        /// </summary>
        public void CreateUploadActuatorPolarityByteArray(out Byte[] commandArray)
        {
            int dataIndex = InitUploadCommandArray(256, 1, out commandArray);

            byte actuatorPolarity;
            this.GetActuatorPolarity(out actuatorPolarity);
            commandArray[dataIndex++] = actuatorPolarity;
            if (uploadModifyControllerHeader != null)
            {
                uploadModifyControllerHeader.SetActuatorPolarity(actuatorPolarity);
            }
        }

        /// <summary>
        /// Command 257, with 31 data bytes: five entries of BST day, month and year followed by GMT
        /// day, month and year (5 × 6 = 30), then one byte for the daylight-saving adjustment.
        /// </summary>
        public void CreateUploadBSTDatesByteArray(out Byte[] commandArray)
        {
            int dataIndex = InitUploadCommandArray(257, 31, out commandArray);
            int[] dateBST;
            int[] dateGMT;
            short daylightSaving;
            // Five entries, the same count the BST and GMT accessors support.
            for (int index = 0; index < 5; index++)
            {
                // The getters substitute 1/1/1 for unset dates, so those values are what gets
                // packed and mirrored, not the zeros in the header.
                this.GetBSTDate(index, out dateBST);
                this.GetGMTDate(index, out dateGMT);
                commandArray[dataIndex++] = (byte)dateBST[0];
                commandArray[dataIndex++] = (byte)dateBST[1];
                commandArray[dataIndex++] = (byte)dateBST[2];
                commandArray[dataIndex++] = (byte)dateGMT[0];
                commandArray[dataIndex++] = (byte)dateGMT[1];
                commandArray[dataIndex++] = (byte)dateGMT[2];
            }
            this.GetDaylightSavingAdjustMinutes(out daylightSaving);
            // Turns the minutes back into the stored 30-minute step count: a stored 2 reads as 60
            // and packs as 2.
            daylightSaving = (short)(daylightSaving / 30); // 30 is standard value for each step
            // A negative step count is packed as its two's-complement byte, so -2 becomes 0xFE.
            commandArray[dataIndex++] = (byte)daylightSaving;

            // Re-reads the same values and passes minutes to the mirror's setter, which divides by
            // 30 again, so the mirror ends with the same step count.
            if (uploadModifyControllerHeader != null)
            {
                for (int index = 0; index < 5; index++)
                {
                    this.GetBSTDate(index, out dateBST);
                    this.GetGMTDate(index, out dateGMT);
                    uploadModifyControllerHeader.SetBSTDate(index, dateBST[0], dateBST[1], dateBST[2]);
                    uploadModifyControllerHeader.SetGMTDate(index, dateGMT[0], dateGMT[1], dateGMT[2]);
                }
                this.GetDaylightSavingAdjustMinutes(out daylightSaving);
                uploadModifyControllerHeader.SetDaylightSavingAdjustMinutes(daylightSaving);
            }
        }

        /// <summary>
        /// Command 258, with 8 data bytes: profile number, raw time-mode byte, then start and end
        /// dates as day, month and two-digit year.
        /// </summary>
        public void CreateUploadProfileStartEndDateByteArray(out Byte[] commandArray, byte profileNumber)
        {
            int dataIndex = InitUploadCommandArray(258, 8, out commandArray);

            byte profileTimeMode;
            int[] formattedDateStart;
            int[] formattedDateEnd;

            // Uses the raw byte, so the mode and period bits are sent and mirrored unchanged.
            this.GetProfileTimeModeRaw(profileNumber, out profileTimeMode);
            this.GetProfileStartDate(profileNumber, out formattedDateStart);
            this.GetProfileEndDate(profileNumber, out formattedDateEnd);

            commandArray[dataIndex++] = profileNumber;
            commandArray[dataIndex++] = profileTimeMode;
            commandArray[dataIndex++] = (byte)formattedDateStart[0];
            commandArray[dataIndex++] = (byte)formattedDateStart[1];
            commandArray[dataIndex++] = (byte)formattedDateStart[2];
            commandArray[dataIndex++] = (byte)formattedDateEnd[0];
            commandArray[dataIndex++] = (byte)formattedDateEnd[1];
            commandArray[dataIndex++] = (byte)formattedDateEnd[2];

            if (uploadModifyControllerHeader != null)
            {
                this.uploadModifyControllerHeader.SetProfileTimeModeRaw(profileNumber, profileTimeMode);
                this.uploadModifyControllerHeader.SetProfileStartDate(profileNumber, formattedDateStart[0], formattedDateStart[1], formattedDateStart[2]);
                this.uploadModifyControllerHeader.SetProfileEndDate(profileNumber, formattedDateEnd[0], formattedDateEnd[1], formattedDateEnd[2]);
            }
        }

        /// <summary>
        /// Command 259: profile number and an enable byte of 1 or 0.
        /// </summary>
        public void CreateUploadProfileEnableByteArray(out Byte[] commandArray, byte profileNumber)
        {
            int dataIndex = InitUploadCommandArray(259, 2, out commandArray);
            bool pcontrolEnabled;

            // Goes through the getter, so profile 0 is always packed and mirrored as enabled.
            this.GetProfileControlEnabled(profileNumber, out pcontrolEnabled);

            commandArray[dataIndex++] = profileNumber;
            commandArray[dataIndex++] = (byte)(pcontrolEnabled ? 1 : 0);

            if (uploadModifyControllerHeader != null)
            {
                this.uploadModifyControllerHeader.SetProfileControlEnabled(profileNumber, pcontrolEnabled);
            }
        }

        /// <summary>
        /// Command 260: profile number and the control mode as one byte.
        /// </summary>
        public void CreateUploadProfileModeByteArray(out Byte[] commandArray, byte profileNumber)
        {
            int dataIndex = InitUploadCommandArray(260, 2, out commandArray);
            PRVControlMode pcontrolMode;

            this.GetProfileControlMode(profileNumber, out pcontrolMode);

            commandArray[dataIndex++] = profileNumber;
            commandArray[dataIndex++] = (byte)pcontrolMode;

            if (uploadModifyControllerHeader != null)
            {
                this.uploadModifyControllerHeader.SetProfileControlMode(profileNumber, pcontrolMode);
            }
        }

        /// <summary>
        /// Command 261, carrying the 16-bit control rate.
        /// </summary>
        public void CreateUploadProfileControlRateByteArray(out Byte[] commandArray)
        {
            int dataIndex = InitUploadCommandArray(261, 2, out commandArray);
            ushort controlRate;

            this.GetControlRate(out controlRate);

            // The helper's return value is added to dataIndex, so any further field would follow
            // the bytes it wrote.
            dataIndex += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(controlRate, commandArray, dataIndex);

            if (uploadModifyControllerHeader != null)
            {
                this.uploadModifyControllerHeader.SetControlRate(controlRate);
            }
        }

        /// <summary>
        /// Command 262, with 67 data bytes: profile number, 16-bit active-point count, then sixteen
        /// entries of minutes, hours and 16-bit state. 1 + 2 + 16 × 4 = 67, the size when each
        /// 16-bit copy takes two bytes.
        /// </summary>
        public void CreateUploadProfileTimeTableByteArray(out Byte[] commandArray, byte profileNumber)
        {
            int dataIndex = InitUploadCommandArray(262, 67, out commandArray);

            // Profile number goes first, as a single byte; it fits 0 to 255 because the parameter
            // is a byte.
            commandArray[dataIndex++] = profileNumber;

            ushort timeTableActivePoints;
            this.GetProfileTimeControlTableActivePoints(profileNumber, out timeTableActivePoints);

            dataIndex += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(timeTableActivePoints, commandArray, dataIndex);

            int minutes;
            int hours;
            ushort state;

            // All sixteen positions are packed, whatever the active-point count says.
            for (int position = 0; position < 16; position++)
            {
                this.GetProfileTimeControlTableTime(profileNumber, position, out minutes, out hours);
                commandArray[dataIndex++] = (byte)minutes;
                commandArray[dataIndex++] = (byte)hours;
                // Uses the FM getter, so states are sent at full width without the 2P clamp to
                // 1..4.
                this.GetProfileTimeControlTableFMPressure(profileNumber, position, out state);
                dataIndex += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(state, commandArray, dataIndex);
            }

            // Copies the count and all sixteen entries into the same profile number of the mirror.
            // The mirror's setters ignore a profile it does not have.
            if (uploadModifyControllerHeader != null)
            {
                this.uploadModifyControllerHeader.SetProfileTimeControlTableActivePoints(profileNumber, timeTableActivePoints);
                for (int position = 0; position < 16; position++)
                {
                    this.GetProfileTimeControlTableTime(profileNumber, position, out minutes, out hours);
                    this.GetProfileTimeControlTableFMPressure(profileNumber, position, out state);
                    this.uploadModifyControllerHeader.SetProfileTimeControlTableTime(profileNumber, position, minutes, hours);
                    this.uploadModifyControllerHeader.SetProfileTimeControlTableFMPressure(profileNumber, position, state);
                }
            }
        }

        /// <summary>
        /// Command 263, with 67 data bytes: profile number, 16-bit active-point count, then sixteen
        /// pairs of 16-bit raw flow and 16-bit pressure state.
        /// </summary>
        public void CreateUploadProfileFlowTableByteArray(out Byte[] commandArray, byte profileNumber)
        {
            int dataIndex = InitUploadCommandArray(263, 67, out commandArray);

            commandArray[dataIndex++] = profileNumber;

            ushort flowTableActivePoints;
            this.GetProfileFlowControlTableActivePoints(profileNumber, out flowTableActivePoints);

            dataIndex += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(flowTableActivePoints, commandArray, dataIndex);

            ushort flowDLS;
            ushort state;

            // As in the time table, all sixteen positions are sent regardless of the active-point
            // count.
            for (int position = 0; position < 16; position++)
            {
                // The raw stored flow is sent, not the m3/h figure, so no float rounding enters
                // the command.
                this.GetProfileFlowControlTableFlowDLS(profileNumber, position, out flowDLS);
                dataIndex += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(flowDLS, commandArray, dataIndex);

                this.GetProfileFlowControlTableFMPressure(profileNumber, position, out state);
                dataIndex += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(state, commandArray, dataIndex);
            }

            if (uploadModifyControllerHeader != null)
            {
                this.uploadModifyControllerHeader.SetProfileFlowControlTableActivePoints(profileNumber, flowTableActivePoints);
                for (int position = 0; position < 16; position++)
                {
                    this.GetProfileFlowControlTableFlowDLS(profileNumber, position, out flowDLS);
                    this.GetProfileFlowControlTableFMPressure(profileNumber, position, out state);
                    this.uploadModifyControllerHeader.SetProfileFlowControlTableFlowDLS(profileNumber, position, flowDLS);
                    this.uploadModifyControllerHeader.SetProfileFlowControlTableFMPressure(profileNumber, position, state);
                }
            }
        }

        /// <summary>
        /// Command 264, with 6 data bytes: 16-bit pressure, start hour, start minute, 16-bit
        /// duration.
        /// </summary>
        public void CreateUploadTimedManualOverridePressureByteArray(out Byte[] commandArray)
        {
            int dataIndex = InitUploadCommandArray(264, 6, out commandArray);

            ushort overridePressure;
            this.GetTimedManualOverridePressure(out overridePressure);

            ushort duration;
            this.GetTimedManualOverrideDuration(out duration);

            byte startMin;
            byte startHour;
            this.GetTimedManualOverrideStartTime(out startMin, out startHour);

            dataIndex += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(overridePressure, commandArray, dataIndex);

            // Hour goes before minute in the command, the reverse of the getter's parameter order.
            commandArray[dataIndex++] = startHour;
            commandArray[dataIndex++] = startMin;

            dataIndex += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(duration, commandArray, dataIndex);

            if (uploadModifyControllerHeader != null)
            {
                this.uploadModifyControllerHeader.SetTimedManualOverridePressure(overridePressure);
                this.uploadModifyControllerHeader.SetTimedManualOverrideDuration(duration);
                this.uploadModifyControllerHeader.SetTimedManualOverrideStartTime(startMin, startHour);
            }
        }

        /// <summary>
        /// Command 770, with 4 data bytes: 16-bit offset pressure, then 16-bit duration.
        /// </summary>
        public void CreateUploadTimedPressureOffsetByteArray(out Byte[] commandArray)
        {
            int dataIndex = InitUploadCommandArray(770, 4, out commandArray);

            ushort overridePressure;
            this.GetOffsetOverridePressure(out overridePressure);

            ushort duration;
            this.GetOffsetOverrideDuration(out duration);

            dataIndex += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(overridePressure, commandArray, dataIndex);

            dataIndex += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(duration, commandArray, dataIndex);

            if (uploadModifyControllerHeader != null)
            {
                this.uploadModifyControllerHeader.SetOffsetOverridePressure(overridePressure);
                this.uploadModifyControllerHeader.SetOffsetOverrideDuration(duration);
            }
        }

        /// <summary>
        /// Command 265, carrying the 16-bit flow averaging time.
        /// </summary>
        public void CreateUploadFlowAverageingTimeByteArray(out Byte[] commandArray)
        {
            int dataIndex = InitUploadCommandArray(265, 2, out commandArray);
            ushort flowAveragingTime;
            this.GetFlowAveragingTime(out flowAveragingTime);
            dataIndex += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(flowAveragingTime, commandArray, dataIndex);

            if (uploadModifyControllerHeader != null)
            {
                this.uploadModifyControllerHeader.SetFlowAveragingTime(flowAveragingTime);
            }
        }

        /// <summary>
        /// Command 266, with 17 data bytes: profile number, fifteen comment bytes zero-padded, and
        /// a final zero.
        /// </summary>
        public void CreateUploadProfileCommentByteArray(out Byte[] commandArray, byte profileNumber)
        {
            int dataIndex = InitUploadCommandArray(266, 17, out commandArray);
            commandArray[dataIndex++] = profileNumber;
            string comment;
            this.GetProfileComment(profileNumber, out comment);

            for (int index = 0; index < 15; index++)
            {
                if (index < comment.Length)
                {
                    // Comment characters are cast to bytes the same way SetProfileComment stores
                    // them.
                    commandArray[dataIndex++] = (Byte)comment[index];
                }
                else
                {
                    commandArray[dataIndex++] = 0;
                }
            }
            // The seventeenth data byte is always zero, matching the comment15 byte in the profile
            // record.
            commandArray[dataIndex++] = 0;

            if (uploadModifyControllerHeader != null)
            {
                this.uploadModifyControllerHeader.SetProfileComment(profileNumber, comment);
            }
        }

        /// <summary>
        /// Command 267, carrying a 16-bit dead band.
        /// </summary>
        public void CreateUploadDeadBandByteArray(out Byte[] commandArray)
        {
            int dataIndex = InitUploadCommandArray(267, 2, out commandArray);
            ushort deadBand;
            this.GetDeadBand(out deadBand);
            // The value read from the header is replaced, so the command and the mirror always
            // carry a dead band of 10.
            deadBand = 10;
            dataIndex += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(deadBand, commandArray, dataIndex);

            if (uploadModifyControllerHeader != null)
            {
                this.uploadModifyControllerHeader.SetDeadBand(deadBand);
            }
        }

        /// <summary>
        /// Command 268, carrying the low override pressure.
        /// </summary>
        public void CreateUploadFlowOverridePressureByteArray(out Byte[] commandArray)
        {
            int dataIndex = InitUploadCommandArray(268, 2, out commandArray);
            ushort pressure;
            this.GetLowOverridePressure(out pressure);
            dataIndex += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(pressure, commandArray, dataIndex);

            if (uploadModifyControllerHeader != null)
            {
                this.uploadModifyControllerHeader.SetLowOverridePressure(pressure);
            }
        }

        /// <summary>
        /// Command 269, carrying the manual control value through the FM getter, so the full shared
        /// field is sent even when it was set as a 2P state.
        /// </summary>
        public void CreateUploadManualControlPressureByteArray(out Byte[] commandArray)
        {
            int dataIndex = InitUploadCommandArray(269, 2, out commandArray);
            ushort pressure;
            this.GetManualControlPressureFM(out pressure);
            dataIndex += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(pressure, commandArray, dataIndex);

            if (uploadModifyControllerHeader != null)
            {
                this.uploadModifyControllerHeader.SetManualControlPressureFM(pressure);
            }
        }

        /// <summary>
        /// Command 270, carrying the flow fault time.
        /// </summary>
        public void CreateUploadFlowFaultTimeByteArray(out Byte[] commandArray)
        {
            int dataIndex = InitUploadCommandArray(270, 2, out commandArray);
            ushort flowFaultTime;
            this.GetFlowFaultTime(out flowFaultTime);
            dataIndex += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(flowFaultTime, commandArray, dataIndex);

            if (uploadModifyControllerHeader != null)
            {
                this.uploadModifyControllerHeader.SetFlowFaultTime(flowFaultTime);
            }
        }

        /// <summary>
        /// For n from 0 to 4, fills BST entry n with the daylight-saving start date and GMT entry n
        /// with the end date of the current year plus n, using the local time zone. Only day, month
        /// and two-digit year survive; times of day are dropped.
        /// </summary>
        public void CreateDefaultDaylightSavingTable()
        {
            // DateTime.Now supplies only the starting year, but the result depends on when and
            // where the object is built.
            DateTime day = DateTime.Now;
            int year = day.Year;
            DateTime daylightStart;
            DateTime daylightEnd;
            // These initial values are replaced by the first call in the loop.
            int offsetMin = 0;
            int offsetHour = 1;

            for (int index = 0; index < 5; index++)
            {
                this.GetDaylightSavingTimesForYear(year + index, out daylightStart, out daylightEnd, out offsetMin, out offsetHour);
                // The year is passed in full; SetBSTDate keeps its last two digits.
                this.SetBSTDate(index, daylightStart.Day, daylightStart.Month, daylightStart.Year);
                this.SetGMTDate(index, daylightEnd.Day, daylightEnd.Month, daylightEnd.Year);
            }

            // Uses the offset from the last year in the loop, converted to minutes: a one-hour
            // shift gives 60 and stores 2 steps.
            this.SetDaylightSavingAdjustMinutes((short)(offsetMin + (offsetHour * 60)));
        }
        /// <summary>
        /// Asks the process's current time zone for the given year's daylight changes. For a zone
        /// without daylight saving, .NET reports a zero delta with start and end at
        /// DateTime.MinValue. The table then stores 1/1/1 and an adjustment of 0.
        /// </summary>
        public void GetDaylightSavingTimesForYear(int year, out DateTime daylightStart, out DateTime daylightEnd, out int offsetMinutes, out int offsetHours)
        {
            System.Globalization.DaylightTime daylightTime = TimeZone.CurrentTimeZone.GetDaylightChanges(year);
            // Delta is split into hours and minutes, so a 30-minute shift gives 0 and 30.
            offsetHours = daylightTime.Delta.Hours;
            offsetMinutes = daylightTime.Delta.Minutes;
            // Start and End carry times of day too, which the callers discard.
            daylightStart = daylightTime.Start;
            daylightEnd = daylightTime.End;
        }
    }
}
