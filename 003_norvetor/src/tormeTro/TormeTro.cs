using System;
using System.Runtime.InteropServices;


namespace tormeTro
{
    /// <summary>
    /// Holds one device header and converts it to and from its fixed-size binary form, answering
    /// which sections the device has.
    /// </summary>
    public class TormeTro
    {
        public TormeTroStruct genericHeader;
        public TormeTro()    // Just initialize it - creates it with nothing
        {
            genericHeader = new TormeTroStruct();
            // Zeroed bytes give every header field zero before the alarm type is set below.
            byte[] test = new byte[GetHeaderSize()];
            for (int iCount = 0; iCount < test.Length; iCount++)
                test[iCount] = 0;
            GetTormeTroFromBinaryReader(test);
            genericHeader.alarmHeaderType = 0x01;    // Changed for V4 to support alarm with all 
                                            // base type loggers.  When reading, if this wasn't different
                                            // then its an older logger type
        }

        #region Constructors

        /// <summary>
        ///  Header - initialize the header with the header that's passed in
        /// </summary>
        /// <param name="header"></param>
        public void SetHeader(TormeTroStruct header)
        {
            genericHeader = header;
        }

        #endregion

        #region Initialization methods
        /// <summary>
        /// Uses the marshaled layout size, so changing TormeTroStruct's fields or packing changes
        /// this size and the byte format read and written here.
        /// </summary>
        static public int GetHeaderSize()
        {
            return Marshal.SizeOf(typeof(TormeTroStruct));
        }

        /// <summary>
        /// Arrays shorter than the header leave the current header unchanged; longer arrays are
        /// read only up to the header size.
        /// </summary>
        public void CopyByteArrayIntoGenericHeader(byte[] data)
        {
            // if the length is more than this, then we copy the data
            if (data.Length >= GetHeaderSize())
            {
                // Pinning stops the garbage collector moving the array while PtrToStructure reads
                // from its address; Free must follow so the array is not left pinned.
                GCHandle pinnedData = GCHandle.Alloc(data, GCHandleType.Pinned);
                this.genericHeader = (TormeTroStruct)Marshal.PtrToStructure(
                                            pinnedData.AddrOfPinnedObject(),
                                            typeof(TormeTroStruct));
                pinnedData.Free();
            }
        }

        public void GetTormeTroFromBinaryReader(byte[] data) // sets up the genericHeader from the byte stream
        {
            // read the binary here.. 
            GCHandle pinnedData = GCHandle.Alloc(data, GCHandleType.Pinned);
            this.genericHeader = (TormeTroStruct)Marshal.PtrToStructure(
                                        pinnedData.AddrOfPinnedObject(),
                                        typeof(TormeTroStruct));
            pinnedData.Free();
        }
        #endregion

        #region Copies
        // Copies the current logger header into a byte array
        static public int CopyGenericHeaderIntoByteArray(TormeTroStruct header, out byte[] byteArray)
        {
            int structSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(TormeTroStruct));
            byteArray = new Byte[structSize];
            GCHandle pinnedPacket = GCHandle.Alloc(byteArray, GCHandleType.Pinned);
            // False because the new buffer holds no earlier structure whose memory would need
            // releasing.
            Marshal.StructureToPtr(header, pinnedPacket.AddrOfPinnedObject(), false);
            pinnedPacket.Free();
            // The returned size always equals byteArray.Length.
            return structSize;
        }

        #endregion

        #region Information routines
        public ProductType GetGenericHeaderProductType()
        {
            // Unknown codes, including zero, are reported as Logger.
            switch (genericHeader.productCode)
            {
                case 0x01:
                    return ProductType.Logger;
                case 0x02:
                    return ProductType.TransientLogger;
                default:
                    return ProductType.Logger;
            }
        }

        public void GetGenericHeaderInfo(out ushort type, out ushort revision, out ushort productCode)
        {
            type = genericHeader.genericHeaderType;
            revision = genericHeader.genericHeaderRevision;
            productCode = genericHeader.productCode;
        }

        public void GetLoggerHeaderInfo(out ushort type, out ushort revision, out ushort length)
        {
            type = genericHeader.loggerHeaderType;
            revision = genericHeader.loggerHeaderRevision;
            length = genericHeader.loggerHeaderLength;
        }

        public void GetTelemetryHeaderInfo(out ushort type, out ushort revision, out ushort length)
        {
            type = genericHeader.telemetryHeaderType;
            revision = genericHeader.telemetryHeaderRevision;
            length = genericHeader.telemetryHeaderLength;
        }

        public void GetAlarmHeaderInfo(out ushort type, out ushort revision, out ushort length)
        {
            type = genericHeader.alarmHeaderType;
            revision = genericHeader.alarmHeaderRevision;
            length = genericHeader.alarmHeaderLength;
        }

        public void GetControllerHeaderInfo(out ushort type, out ushort revision, out ushort length)
        {
            type = genericHeader.controlHeaderType;
            revision = genericHeader.controlHeaderRevision;
            length = genericHeader.controlHeaderLength;
        }
        public bool IsLogger()
        {
            return true;
        }

        public bool IsController()
        {
            // Any nonzero controller type counts as a controller; zero means none.
            return (genericHeader.controlHeaderType > 0 ? true : false);
        }

        public bool IsTelemetry()
        {
            // Every value except 256 counts as telemetry, so a zeroed header reports true.
            return (genericHeader.telemetryHeaderType != 256 ? true : false);
        }

        public bool SupportsAlarms()
        {
            // Any nonzero alarm type means alarms are supported; the constructor sets 1, so a new
            // header reports true.
            return (genericHeader.alarmHeaderType > 0 ? true : false);
        }
        #endregion

        #region Methods to change the download and tcFunction
        // This method should be called for downloading data
        public void SetControllerType(ushort type)
        {
            // This only changes the header in memory; call CopyGenericHeaderIntoByteArray
            // afterwards to get the updated bytes.
            genericHeader.controlHeaderType = type;
        }
        #endregion
    }
}
