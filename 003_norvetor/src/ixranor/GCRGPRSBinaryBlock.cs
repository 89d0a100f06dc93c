namespace ixranor {

    /// <summary>
    /// Block type numbers of a GPRS binary file. Each block is [u16 blockType][u16 blockLength][data].
    /// </summary>
    public class GCRGPRSBinaryBlock {

        // blocks for files or channels 1 to 16 take 16 numbers, file 1 first (see IsFileBlockType)
        public enum BinaryBlockTypes {
            LocationName = 1,
            TelephoneNumber = 2,
            TelephoneNumberExtended = 3,
            SerialNo = 4,
            FirmwareVersion = 5,
            LoggerClock = 6,
            LoggerBatteryVoltage = 7,
            LoggerDOM = 8,
            LoggerCSQ = 9,
            ModemOnTime = 10,
            SolenoidOnTime = 11,
            CellInfo = 12,
            Cell3GInfo = 13,
            InformationHeaders = 14,
            GPSLocation = 15,

            FileParameters1to16 = 0x10,
            FileStartTime1to16 = 0x20,
            FileGPSUTCTime1to16 = 0x30,
            DigitalChannelDetails1to16 = 0x40,
            PressureChannelDetails1to16 = 0x50,
            mAmVChannelDetails1to16 = 0x60,
            Uncompressed2ByteDataBlock1to16 = 0x70,
            Compressed2ByteDataBlock1to16 = 0x80,
            Uncompressed4ByteDataBlock1to16 = 0x90,
            Compressed4ByteDataBlock1to16 = 0xA0,
            Compressed2ByteDataBlock1to16Transient = 0xB0,
            File1to16AlarmRecord = 0xC0
        }

        // header carried by an InformationHeaders block (headertype byte)
        public enum GPRSHeaderTypes {
            Generic = 0,
            Logger = 1,
            LoggerFile = 2,
            LoggerHardwareChannel = 3,
            Telemetry = 4,
            Alarms = 5,
            Controller = 6,
            ControllerProfile = 7
        }
    }
}
