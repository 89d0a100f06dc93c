/*
 * Builds binary command frames for a logger and passes them to the inherited SendCommandPacket,
 * and also sends two fixed text commands. SendCyviRelCommand lays out one frame in a byte buffer
 * in this order: a run of dots and a four-character tag, a 12-byte sync header, a payload struct
 * chosen by the command character, and a 4-byte checksum trailer. It then escapes reserved byte
 * values after the two sync bytes. Each explicit-layout struct becomes bytes through a matching
 * Copy...IntoByteArray helper, which marshals it and returns its size so the caller can advance
 * its running length. isSiloLogger and the inherited mPortFunction change the prefix and the
 * character delay, and every call resets the inherited mIsBootLoaderUpload flag.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices; // Used for converting to/from bytes to structures etc
using System.IO.Ports;

namespace serialComms
{
    // This is the class that deals with the GCR Logger protocol
    // It is a derived class of the SerialComms class, which deals with low
    // level serial communication, allowing this class to send and receive data packets
    // in the GCRLogger protocol. 
    public class GCRLoggerSerialComms : SerialModemCommsTransport
    {
        /// <summary>
        /// Default pause between transmitted characters. It is used by the shorter
        /// SendCyviRelCommand overload and by the two plain bootloader commands.
        /// </summary>
        private const int cyviRelCommandDelayTime = 5;
        private const int blocksInGCRLoggerSignature = 2;
        private const int blocksInTormeTro = 2;
        private const int blocksInValbeLia = 2;
        private const int blocksInGCRLoggerFileHeader = 1;
        private const int blocksInEvtaTia = 2;
        private const int blocksInGCRTelemetryHeader = 2;
        private const int blocksInCyviRelAlarmConditions = 2;

        /// <summary>
        /// Four-byte trailer that follows the payload: two checksum bytes, then two
        /// end-of-transmission bytes, each at a fixed offset so marshalling writes them in exactly
        /// this order.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 4)]
        public struct GCRBinarySyncCommandTrailerStruct
        {
            [FieldOffset(0)]
            public byte checksum0;
            [FieldOffset(1)]
            public byte checksum1;
            [FieldOffset(2)]
            public byte eotChar0;
            [FieldOffset(3)]
            public byte eotChar1;

            // ==========================================
            // Constructor
            public GCRBinarySyncCommandTrailerStruct(bool init)
            {
                // The bool argument is never read; all four bytes start at zero, and
                // SendCyviRelCommand then fills the checksum bytes by ref and sets both EOT bytes.
                checksum0 = 0;
                checksum1 = 0;
                eotChar0 = 0;
                eotChar1 = 0;
            } // End of GCRBinarySyncCommandTrailerStruct Constructor
              // ==========================================
        } // End of GCRBinarySyncCommandTrailerStruct

        /// <summary>
        /// One-byte payload that holds only the command code; the 'A' command uses it.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 1)]
        struct GCRBinaryACommandMessageStruct
        {
            [FieldOffset(0)]
            public byte commandCode;
        } // End of GCRBinaryACommandMessageStruct

        /// <summary>
        /// Twelve-byte sync header at the start of every binary frame: two sync bytes, device
        /// address, block type, and two 32-bit fields at offsets 4 and 8 that marshalling writes in
        /// host byte order. blockLength carries the payload size (1, 2 or 10 for the shown
        /// commands), and zero marks a frame that is never sent.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 12)]
        public struct GCRBinarySyncCommandHeaderStruct
        {
            [FieldOffset(0)]
            public byte synChar1;
            [FieldOffset(1)]
            public byte synChar2;
            [FieldOffset(2)]
            public byte deviceAddress;
            [FieldOffset(3)]
            public byte blockType;
            [FieldOffset(4)]
            public uint addressPointer;
            [FieldOffset(8)]
            public uint blockLength;
        } // End of GCRBinarySyncCommandHeaderStruct

        /// <summary>
        /// Payload for 'a': the command code followed by a file number, two bytes.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 2)]
        struct GCRBinaryaCommandMessageStruct
        {
            [FieldOffset(0)]
            public byte commandCode;
            [FieldOffset(1)]
            public byte fileNumber;
        } // End of GCRBinaryaCommandMessageStruct

        /// <summary>
        /// One-byte payload for 'b', holding only the command code.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 1)]
        struct GCRBinarybCommandMessageStruct
        {
            [FieldOffset(0)]
            public byte commandCode;
        } // End of GCRBinarybCommandMessageStruct

        /// <summary>
        /// One-byte payload shared by the 'c' and 't' commands; only the code byte differs between
        /// them.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 1)]
        struct GCRBinarycCommandMessageStruct
        {
            [FieldOffset(0)]
            public byte commandCode;
        } // End of GCRBinarycCommandMessageStruct

        /// <summary>
        /// Ten-byte payload for 'd': code, file number, then start address at offset 2 and length
        /// at offset 6, packed with no alignment gap.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 10)]
        struct GCRBinarydCommandMessageStruct
        {
            [FieldOffset(0)]
            public byte commandCode;
            [FieldOffset(1)]
            public byte fileNumber;
            [FieldOffset(2)]
            public uint startAddress;
            [FieldOffset(6)]
            public uint length;
        } // End of GCRBinarydCommandMessageStruct

        /// <summary>
        /// Payload for 'f': the command code and a file number, two bytes.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 2)]
        struct GCRBinaryfCommandMessageStruct
        {
            [FieldOffset(0)]
            public byte commandCode;
            [FieldOffset(1)]
            public byte fileNumber;
        } // End of GCRBinaryfCommandMessageStruct

        /// <summary>
        /// One-byte payload for 'g'.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 1)]
        struct GCRBinarygCommandMessageStruct
        {
            [FieldOffset(0)]
            public byte commandCode;
        } // End of GCRBinarygCommandMessageStruct

        /// <summary>
        /// One-byte payload for 'l'.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 1)]
        struct GCRBinarylCommandMessageStruct
        {
            [FieldOffset(0)]
            public byte commandCode;
        } // End of GCRBinarylCommandMessageStruct

        /// <summary>
        /// One-byte payload for 's'.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 1)]
        struct GCRBinarysCommandMessageStruct
        {
            [FieldOffset(0)]
            public byte commandCode;
        } // End of GCRBinarysCommandMessageStruct

        /// <summary>
        /// Declared as two bytes although the only field is the code at offset 0, so a 'w' frame
        /// carries a two-byte payload and a blockLength of 2.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 2)]
        struct GCRBinarywCommandMessageStruct
        {
            [FieldOffset(0)]
            public byte commandCode;
        } // End of GCRBinarywCommandMessageStruct


        public bool isNYLogger = false;
        /// <summary>
        /// When true, the frame tag becomes "SILO" instead of "GMRG". Every SendCyviRelCommand call
        /// reads it through GetGCRBinaryCommandString, so it can change between calls.
        /// </summary>
        public bool isSiloLogger = false;

        // *************************************
        public GCRLoggerSerialComms(PortFunction portFunction) : base(portFunction)
        { // start of constructor

        } // End of constructor

        // *************************************
        private string GetGCRBinaryCommandString()
        {
            // Both tags are four characters, so the header lands at the same offset either way.
            // SendCyviRelCommand derives the checksum start from the prefix string's length, so a
            // tag of another length would move that start with it.
            string commandString = "GMRG";

            // silo log has different command prefix
            if (isSiloLogger) { commandString = "SILO"; }

            return(commandString);
        } // End of GetGCRBinarryCommandString

        // *************************************
        public static int CopyGCRBinarySyncHeaderStructIntoByteArray(GCRBinarySyncCommandHeaderStruct commandData, byte[] byteArray, int byteArrayStartIndex)
        {
            // Marshals the header into a temporary pinned array and releases the pin. It then
            // copies the 12 bytes into byteArray from byteArrayStartIndex and returns 12 so the
            // caller can advance its write index. The destination must have room, or the copy loop
            // throws IndexOutOfRangeException after a partial write.
            int i;

            int structSize = Marshal.SizeOf(typeof(GCRBinarySyncCommandHeaderStruct));
            byte[] commandByteArray = new byte[structSize];

            GCHandle handle = GCHandle.Alloc(commandByteArray, GCHandleType.Pinned);
            Marshal.StructureToPtr(commandData, handle.AddrOfPinnedObject(), false);
            handle.Free();

            for (i = 0; i < structSize; i++)
            {
                byteArray[byteArrayStartIndex + i] = commandByteArray[i];
            }

            return (structSize);
        } // End of CopyGCRBinarySyncHeaderStructIntoByteArray

        // *************************************
        public static int CopyGCRBinarySyncTrailerStructIntoByteArray(GCRBinarySyncCommandTrailerStruct commandData, byte[] byteArray, int byteArrayStartIndex)
        {
            // Same marshal-then-copy pattern as the header helper, writing the trailer and
            // returning its size of 4.
            int i;

            int structSize = Marshal.SizeOf(typeof(GCRBinarySyncCommandTrailerStruct));
            byte[] commandByteArray = new byte[structSize];

            GCHandle handle = GCHandle.Alloc(commandByteArray, GCHandleType.Pinned);
            Marshal.StructureToPtr(commandData, handle.AddrOfPinnedObject(), false);
            handle.Free();

            for (i = 0; i < structSize; i++)
            {
                byteArray[byteArrayStartIndex + i] = commandByteArray[i];
            }

            return (structSize);
        } // End of CopyGCRBinarySyncTrailerStructIntoByteArray

        // *************************************
        private int CopyGCRBinarysCommandStructIntoByteArray(GCRBinarysCommandMessageStruct commandData, byte[] byteArray, int byteArrayStartIndex)
        {
            // The payload helpers all follow the header helper's pattern. Each returns
            // Marshal.SizeOf of its struct, 1 here for 's', which matches the blockLength
            // SendCyviRelCommand places in the header.
            int i;
            int structSize = Marshal.SizeOf(typeof(GCRBinarysCommandMessageStruct));
            byte[] commandByteArray = new byte[structSize];

            GCHandle handle = GCHandle.Alloc(commandByteArray, GCHandleType.Pinned);
            Marshal.StructureToPtr(commandData, handle.AddrOfPinnedObject(), false);
            handle.Free();

            for (i = 0; i < structSize; i++)
            {
                byteArray[byteArrayStartIndex + i] = commandByteArray[i];
            }

            return (structSize);
        } // End of CopyGCRBinarysCommandStructIntoByteArray

        // *************************************
        private int CopyGCRBinarybCommandStructIntoByteArray(GCRBinarybCommandMessageStruct commandData, byte[] byteArray, int byteArrayStartIndex)
        {
            // Writes the one-byte 'b' payload and returns 1.
            int i;
            int structSize = Marshal.SizeOf(typeof(GCRBinarybCommandMessageStruct));
            byte[] commandByteArray = new byte[structSize];

            GCHandle handle = GCHandle.Alloc(commandByteArray, GCHandleType.Pinned);
            Marshal.StructureToPtr(commandData, handle.AddrOfPinnedObject(), false);
            handle.Free();

            for (i = 0; i < structSize; i++)
            {
                byteArray[byteArrayStartIndex + i] = commandByteArray[i];
            }

            return (structSize);
        } // End of CopyGCRBinarybCommandStructIntoByteArray

        // *************************************
        private int CopyGCRBinarygCommandStructIntoByteArray(GCRBinarygCommandMessageStruct commandData, byte[] byteArray, int byteArrayStartIndex)
        {
            // Writes the one-byte 'g' payload and returns 1.
            int i;
            int structSize = Marshal.SizeOf(typeof(GCRBinarygCommandMessageStruct));
            byte[] commandByteArray = new byte[structSize];

            GCHandle handle = GCHandle.Alloc(commandByteArray, GCHandleType.Pinned);
            Marshal.StructureToPtr(commandData, handle.AddrOfPinnedObject(), false);
            handle.Free();

            for (i = 0; i < structSize; i++)
            {
                byteArray[byteArrayStartIndex + i] = commandByteArray[i];
            }

            return (structSize);
        } // End of CopyGCRBinarygCommandStructIntoByteArray

        // *************************************
        private int CopyGCRBinarylCommandStructIntoByteArray(GCRBinarylCommandMessageStruct commandData, byte[] byteArray, int byteArrayStartIndex)
        {
            // Writes the one-byte 'l' payload and returns 1.
            int i;
            int structSize = Marshal.SizeOf(typeof(GCRBinarylCommandMessageStruct));
            byte[] commandByteArray = new byte[structSize];

            GCHandle handle = GCHandle.Alloc(commandByteArray, GCHandleType.Pinned);
            Marshal.StructureToPtr(commandData, handle.AddrOfPinnedObject(), false);
            handle.Free();

            for (i = 0; i < structSize; i++)
            {
                byteArray[byteArrayStartIndex + i] = commandByteArray[i];
            }

            return (structSize);
        } // End of CopyGCRBinarylCommandStructIntoByteArray

        // *************************************
        private int CopyGCRBinarycCommandStructIntoByteArray(GCRBinarycCommandMessageStruct commandData, byte[] byteArray, int byteArrayStartIndex)
        {
            // Writes the one-byte payload used by both 'c' and 't' and returns 1.
            int i;
            int structSize = Marshal.SizeOf(typeof(GCRBinarycCommandMessageStruct));
            byte[] commandByteArray = new byte[structSize];

            GCHandle handle = GCHandle.Alloc(commandByteArray, GCHandleType.Pinned);
            Marshal.StructureToPtr(commandData, handle.AddrOfPinnedObject(), false);
            handle.Free();

            for (i = 0; i < structSize; i++)
            {
                byteArray[byteArrayStartIndex + i] = commandByteArray[i];
            }

            return (structSize);
        } // End of CopyGCRBinarycCommandStructIntoByteArray

        // *************************************
        private int CopyGCRBinaryfCommandStructIntoByteArray(GCRBinaryfCommandMessageStruct commandData, byte[] byteArray, int byteArrayStartIndex)
        {
            // Writes the 'f' code and file number and returns 2.
            int i;
            int structSize = Marshal.SizeOf(typeof(GCRBinaryfCommandMessageStruct));
            byte[] commandByteArray = new byte[structSize];

            GCHandle handle = GCHandle.Alloc(commandByteArray, GCHandleType.Pinned);
            Marshal.StructureToPtr(commandData, handle.AddrOfPinnedObject(), false);
            handle.Free();

            for (i = 0; i < structSize; i++)
            {
                byteArray[byteArrayStartIndex + i] = commandByteArray[i];
            }

            return (structSize);
        } // End of CopyGCRBinaryfCommandStructIntoByteArray

        // *************************************
        private int CopyGCRBinaryaCommandStructIntoByteArray(GCRBinaryaCommandMessageStruct commandData, byte[] byteArray, int byteArrayStartIndex)
        {
            // Writes the 'a' code and file number and returns 2.
            int i;
            int structSize = Marshal.SizeOf(typeof(GCRBinaryaCommandMessageStruct));
            byte[] commandByteArray = new byte[structSize];

            GCHandle handle = GCHandle.Alloc(commandByteArray, GCHandleType.Pinned);
            Marshal.StructureToPtr(commandData, handle.AddrOfPinnedObject(), false);
            handle.Free();

            for (i = 0; i < structSize; i++)
            {
                byteArray[byteArrayStartIndex + i] = commandByteArray[i];
            }

            return (structSize);
        } // End of CopyGCRBinaryaCommandStructIntoByteArray

        // *************************************
        private int CopyGCRBinarydCommandStructIntoByteArray(GCRBinarydCommandMessageStruct commandData, byte[] byteArray, int byteArrayStartIndex)
        {
            // Writes all ten bytes of the 'd' payload, including both 32-bit fields, and returns
            // 10.
            int i;
            int structSize = Marshal.SizeOf(typeof(GCRBinarydCommandMessageStruct));
            byte[] commandByteArray = new byte[structSize];

            GCHandle handle = GCHandle.Alloc(commandByteArray, GCHandleType.Pinned);
            Marshal.StructureToPtr(commandData, handle.AddrOfPinnedObject(), false);
            handle.Free();

            for (i = 0; i < structSize; i++)
            {
                byteArray[byteArrayStartIndex + i] = commandByteArray[i];
            }

            return (structSize);
        } // End of CopyGCRBinarydCommandStructIntoByteArray

        // *************************************
        private int CopyGCRBinarywCommandStructIntoByteArray(GCRBinarywCommandMessageStruct commandData, byte[] byteArray, int byteArrayStartIndex)
        {
            // Returns 2 for the 'w' struct even though only its first byte is a declared field.
            int i;
            int structSize = Marshal.SizeOf(typeof(GCRBinarywCommandMessageStruct));
            byte[] commandByteArray = new byte[structSize];

            GCHandle handle = GCHandle.Alloc(commandByteArray, GCHandleType.Pinned);
            Marshal.StructureToPtr(commandData, handle.AddrOfPinnedObject(), false);
            handle.Free();

            for (i = 0; i < structSize; i++)
            {
                byteArray[byteArrayStartIndex + i] = commandByteArray[i];
            }

            return (structSize);
        } // End of CopyGCRBinarywCommandStructIntoByteArray

        // *************************************
        private int CopyGCRBinaryACommandStructIntoByteArray(GCRBinaryACommandMessageStruct commandData, byte[] byteArray, int byteArrayStartIndex)
        {
            // Writes the one-byte 'A' payload and returns 1.
            int i;
            int structSize = Marshal.SizeOf(typeof(GCRBinaryACommandMessageStruct));
            byte[] commandByteArray = new byte[structSize];

            GCHandle handle = GCHandle.Alloc(commandByteArray, GCHandleType.Pinned);
            Marshal.StructureToPtr(commandData, handle.AddrOfPinnedObject(), false);
            handle.Free();

            for (i = 0; i < structSize; i++)
            {
                byteArray[byteArrayStartIndex + i] = commandByteArray[i];
            }

            return (structSize);
        } // End of CopyGCRBinaryACommandStructIntoByteArray



        // *************************************
        public void SendCyviRelCommand(byte deviceAddress,
                char command,
                byte[] txData,
                int txDataLength,
                byte fileNumber,
                int blockDownloadStartAddress,
                int blockDownloadLength,
                int blockUploadCount)
        { // Start of SendCyviRelCommand
            // Passes every argument through unchanged and adds cyviRelCommandDelayTime as the
            // per-character delay; in modem mode the longer overload replaces that delay with 50.
            SendCyviRelCommand(deviceAddress,
                command,
                txData,
                txDataLength,
                fileNumber,
                blockDownloadStartAddress,
                blockDownloadLength,
                blockUploadCount,
                cyviRelCommandDelayTime);
        } // end of SendCyviRelCommand

        // *************************************
        public void SendCyviRelCommand(byte deviceAddress,
                char command,
                byte[] txData,
                int txDataLength,
                byte fileNumber,
                int blockDownloadStartAddress,
                int blockDownloadLength,
                int blockUploadCount,
                int timeDelayBetweenChars)
        { // Start of SendCyviRelCommand
            int blockCount;
            // Frame buffer. The longest shown frame before escaping is 10 dots, a 4-character tag,
            // a 12-byte header, a 10-byte 'd' payload and a 4-byte trailer, 40 bytes. Each escape
            // adds one byte, and the shift loop also writes one byte past the current length, so
            // this fixed size leaves ample room.
            byte[] commandData = new byte[401];

            int loopCount;
            int txPacketLength;
            int checkSumStartIndex;

            int rxTimeout;

            RxDataFormat sendPacket = new RxDataFormat();
            // Every frame starts with four dots; modem mode appends six more before the tag is
            // added.
            string sendCyviRelCommandString = "....";

            GCRBinarySyncCommandHeaderStruct gcrBinaryHeader;
            GCRBinarysCommandMessageStruct gcrCommandData_s;
            GCRBinarybCommandMessageStruct gcrBinaryCommandData_b;
            GCRBinarygCommandMessageStruct gcrBinaryCommandData_g;
            GCRBinarylCommandMessageStruct gcrBinaryCommandData_l;
            GCRBinarycCommandMessageStruct gcrBinaryCommandData_c;
            GCRBinaryfCommandMessageStruct gcrBinaryCommandData_f;
            GCRBinaryaCommandMessageStruct gcrBinaryCommandData_a;
            GCRBinarydCommandMessageStruct gcrBinaryCommandData_d;
            GCRBinarywCommandMessageStruct gcrBinaryCommandData_w;
            GCRBinaryACommandMessageStruct gcrBinaryCommandData_A;

            // Add command characters and length of characters to send to the string (four 'dots' to start command)
            if (mPortFunction == PortFunction.Modem)
            {
                // In modem mode the prefix is ten dots, and the delay is forced to 50 whatever the
                // caller passed, including the default from the short overload.
                sendCyviRelCommandString += "......";
                // Add extra delay for modem sending
                timeDelayBetweenChars = 50;
            } // End of if we are using the modem instead of the boot function

            // The four-character tag follows the dots; without modem the prefix is "....GMRG" or
            // "....SILO", 8 characters.
            sendCyviRelCommandString += GetGCRBinaryCommandString();

            // Convert sendCyviRelCommandString to a byte array
            loopCount = sendCyviRelCommandString.Length;

            // Copies the prefix into commandData one byte per character; the prefix is plain
            // ASCII, so the narrowing cast keeps each value. Without modem this fills indices 0 to
            // 7.
            for (blockCount = 0; blockCount < loopCount; blockCount++)
            {
                commandData[blockCount] = (byte)sendCyviRelCommandString[blockCount];
            }

            // Set the headers

            // Add GCR Sync Header
            // Header is always 12 bytes

            gcrBinaryHeader.synChar1 = 65;
            // Both sync bytes are 65. They sit directly after the prefix and are left out of both
            // the checksum and the escaping pass.
            gcrBinaryHeader.synChar2 = 65;
            // txPacketLength is both the write index and the running frame length; it starts at
            // the prefix length, 8 without modem or 14 with it.
            txPacketLength = sendCyviRelCommandString.Length;
            // The checksum and escaping start just after the two sync bytes: 8 + 2 = 10 without
            // modem, 14 + 2 = 16 with it.
            checkSumStartIndex = (sendCyviRelCommandString.Length + 2);

            gcrBinaryHeader.deviceAddress = deviceAddress;
            // Every command uses block type 2 and a zero address pointer; a per-command address,
            // as for 'd', travels inside the payload instead.
            gcrBinaryHeader.blockType = 2;
            gcrBinaryHeader.addressPointer = (uint)0;
            gcrBinaryHeader.blockLength = (uint)0;

            // Default to false
            mIsBootLoaderUpload = false;

            // Default to 0
            blockCount = 0;

            // Create command
            switch (command)
            {
                // mIsBootLoaderUpload was cleared and blockCount zeroed just above, so only 'b'
                // leaves the flag set. Each case writes the header with blockLength equal to its
                // payload size, then the payload, and picks the reply type and block count. For
                // 's' without modem, the header occupies indices 8 to 19, the code byte sits at
                // 20, and txPacketLength becomes 21.
                case 's':
                    // The struct size is cast to byte and then stored in the uint field; the shown
                    // payload sizes are at most 10.
                    gcrBinaryHeader.blockLength = (byte)Marshal.SizeOf(typeof(GCRBinarysCommandMessageStruct));
                    txPacketLength += CopyGCRBinarySyncHeaderStructIntoByteArray(gcrBinaryHeader, commandData, txPacketLength);

                    gcrCommandData_s.commandCode = (byte)command;
                    txPacketLength += CopyGCRBinarysCommandStructIntoByteArray(gcrCommandData_s, commandData, txPacketLength);

                    sendPacket.CommandType = CommandTypes.TxCommandRxGCRBinary;
                    sendPacket.BytesBeforeAddressChange = 0;
                    rxTimeout = mLoggerRxTimeout;

                    // Commands with a fixed reply use 2 here, which becomes 3 after the increment
                    // just before sending.
                    blockCount = 2;
                    break;

                case 'b':
                    gcrBinaryHeader.blockLength = (byte)Marshal.SizeOf(typeof(GCRBinarybCommandMessageStruct));
                    txPacketLength += CopyGCRBinarySyncHeaderStructIntoByteArray(gcrBinaryHeader, commandData, txPacketLength);

                    gcrBinaryCommandData_b.commandCode = (byte)command;
                    txPacketLength += CopyGCRBinarybCommandStructIntoByteArray(gcrBinaryCommandData_b, commandData, txPacketLength);

                    // 'b' uses the combined reply type with its own expected reply character,
                    // unlike the plain binary-reply commands.
                    sendPacket.ReceiveChar = 98;
                    sendPacket.CommandType = CommandTypes.TxCommandRxGCRBinaryCharTGCRXBinary;
                    sendPacket.BytesBeforeAddressChange = 0;
                    rxTimeout = mLoggerRxTimeout;
                    // The block count is taken from blockUploadCount as given, so the caller must
                    // supply the number of upload blocks. This case is also the only one that sets
                    // mIsBootLoaderUpload.
                    blockCount = blockUploadCount;

                    // This is a bootloader upload
                    mIsBootLoaderUpload = true;
                    break;

                case 'g':
                    gcrBinaryHeader.blockLength = (byte)Marshal.SizeOf(typeof(GCRBinarygCommandMessageStruct));
                    txPacketLength += CopyGCRBinarySyncHeaderStructIntoByteArray(gcrBinaryHeader, commandData, txPacketLength);

                    gcrBinaryCommandData_g.commandCode = (byte)command;
                    txPacketLength += CopyGCRBinarygCommandStructIntoByteArray(gcrBinaryCommandData_g, commandData, txPacketLength);

                    sendPacket.CommandType = CommandTypes.TxCommandRxGCRBinary;
                    sendPacket.BytesBeforeAddressChange = 0;
                    rxTimeout = mLoggerRxTimeout;

                    blockCount = 2;
                    break;

                case 'l':
                    gcrBinaryHeader.blockLength = (byte)Marshal.SizeOf(typeof(GCRBinarylCommandMessageStruct));
                    txPacketLength += CopyGCRBinarySyncHeaderStructIntoByteArray(gcrBinaryHeader, commandData, txPacketLength);

                    gcrBinaryCommandData_l.commandCode = (byte)command;
                    txPacketLength += CopyGCRBinarylCommandStructIntoByteArray(gcrBinaryCommandData_l, commandData, txPacketLength);

                    sendPacket.CommandType = CommandTypes.TxCommandRxGCRBinary;
                    sendPacket.BytesBeforeAddressChange = 0;
                    rxTimeout = mLoggerRxTimeout;

                    blockCount = 2;
                    break;

                case 'c':
                    gcrBinaryHeader.blockLength = (byte)Marshal.SizeOf(typeof(GCRBinarycCommandMessageStruct));
                    txPacketLength += CopyGCRBinarySyncHeaderStructIntoByteArray(gcrBinaryHeader, commandData, txPacketLength);

                    gcrBinaryCommandData_c.commandCode = (byte)command;
                    txPacketLength += CopyGCRBinarycCommandStructIntoByteArray(gcrBinaryCommandData_c, commandData, txPacketLength);

                    sendPacket.CommandType = CommandTypes.TxCommandRxGCRBinary;
                    sendPacket.BytesBeforeAddressChange = 0;
                    rxTimeout = mLoggerRxTimeout;

                    blockCount = 2;
                    break;

                case 't':
                    // 't' reuses the 'c' struct, size and helper; only the command code byte
                    // written into it differs.
                    gcrBinaryHeader.blockLength = (byte)Marshal.SizeOf(typeof(GCRBinarycCommandMessageStruct));
                    txPacketLength += CopyGCRBinarySyncHeaderStructIntoByteArray(gcrBinaryHeader, commandData, txPacketLength);

                    gcrBinaryCommandData_c.commandCode = (byte)command;
                    txPacketLength += CopyGCRBinarycCommandStructIntoByteArray(gcrBinaryCommandData_c, commandData, txPacketLength);

                    sendPacket.CommandType = CommandTypes.TxCommandRxGCRBinary;
                    sendPacket.BytesBeforeAddressChange = 0;
                    rxTimeout = mLoggerRxTimeout;
                    blockCount = 2;
                    break;

                case 'f':
                    gcrBinaryHeader.blockLength = (byte)Marshal.SizeOf(typeof(GCRBinaryfCommandMessageStruct));
                    txPacketLength += CopyGCRBinarySyncHeaderStructIntoByteArray(gcrBinaryHeader, commandData, txPacketLength);

                    gcrBinaryCommandData_f.commandCode = (byte)command;
                    // The file number goes into the second payload byte; a value of 255 is treated
                    // below as a request that covers 8 files.
                    gcrBinaryCommandData_f.fileNumber = fileNumber;
                    txPacketLength += CopyGCRBinaryfCommandStructIntoByteArray(gcrBinaryCommandData_f, commandData, txPacketLength);

                    sendPacket.CommandType = CommandTypes.TxCommandRxGCRBinary;
                    sendPacket.BytesBeforeAddressChange = 0;
                    rxTimeout = mLoggerRxTimeout;

                    blockCount = 1; // 1 return per file we request the info for
                    // For example, file 3 gives a count of 1 and file 255 gives 8; the increment
                    // before sending makes these 2 and 9.
                    if (fileNumber == 255)
                    {
                        blockCount *= 8; // So timeout covers all 8x files
                    }
                    break;

                case 'a':
                    gcrBinaryHeader.blockLength = (byte)Marshal.SizeOf(typeof(GCRBinaryaCommandMessageStruct));
                    txPacketLength += CopyGCRBinarySyncHeaderStructIntoByteArray(gcrBinaryHeader, commandData, txPacketLength);

                    gcrBinaryCommandData_a.commandCode = (byte)command;
                    // The 'a' payload carries only the file number. blockDownloadLength is used
                    // here only to size blockCount and is not transmitted.
                    gcrBinaryCommandData_a.fileNumber = fileNumber;
                    txPacketLength += CopyGCRBinaryaCommandStructIntoByteArray(gcrBinaryCommandData_a, commandData, txPacketLength);

                    sendPacket.CommandType = CommandTypes.TxCommandRxGCRBinary;
                    sendPacket.BytesBeforeAddressChange = 0;
                    rxTimeout = mLoggerRxTimeout;

					// Set timeout for one block every second
					blockCount = (blockDownloadLength / 8000);
					// Unlike 'd', this case adds one block unconditionally and another for any
					// remainder. For 20000 bytes: 20000 / 8000 = 2, then 3, then 4 for the 4000
					// remainder, and 5 after the final increment. For 16000 bytes it gives 3, with
					// no remainder step, then 4.
					blockCount++;
					if ((blockDownloadLength % 8000) != 0)
					{
						blockCount++;
					} // end of if (blockDownloadLength % 8000 != 0)
					break;


                case 'd':
                    gcrBinaryHeader.blockLength = (byte)Marshal.SizeOf(typeof(GCRBinarydCommandMessageStruct));
                    txPacketLength += CopyGCRBinarySyncHeaderStructIntoByteArray(gcrBinaryHeader, commandData, txPacketLength);

                    gcrBinaryCommandData_d.commandCode = (byte)command;
                    gcrBinaryCommandData_d.fileNumber = fileNumber;
                    // Start address and length are sent as 32-bit fields in the payload, and the
                    // same length also sizes blockCount below.
                    gcrBinaryCommandData_d.startAddress = (uint)blockDownloadStartAddress;
                    gcrBinaryCommandData_d.length = (uint)blockDownloadLength;
                    txPacketLength += CopyGCRBinarydCommandStructIntoByteArray(gcrBinaryCommandData_d, commandData, txPacketLength);

                    sendPacket.CommandType = CommandTypes.TxCommandRxGCRBinary;
                    sendPacket.BytesBeforeAddressChange = 0;
                    rxTimeout = mLoggerRxTimeout;

                    // Set timeout for one block every second
                    blockCount = (blockDownloadLength / 8000);
                    // This rounds the division up: 20000 bytes give 3 blocks, 16000 give 2 and 0
                    // give 0, and each result is later increased by one.
                    if ((blockDownloadLength % 8000) != 0)
                    {
                        blockCount++;
                    } // end of if (blockDownloadLength % 8000 != 0)
                    break;

                case 'w':
                    gcrBinaryHeader.blockLength = (byte)Marshal.SizeOf(typeof(GCRBinarywCommandMessageStruct));
                    txPacketLength += CopyGCRBinarySyncHeaderStructIntoByteArray(gcrBinaryHeader, commandData, txPacketLength);

                    gcrBinaryCommandData_w.commandCode = (byte)command;
                    txPacketLength += CopyGCRBinarywCommandStructIntoByteArray(gcrBinaryCommandData_w, commandData, txPacketLength);

                    // 'w' also uses the combined reply type, with its own expected reply
                    // character.
                    sendPacket.ReceiveChar = 119;
                    sendPacket.CommandType = CommandTypes.TxCommandRxGCRBinaryCharTGCRXBinary;
                    sendPacket.BytesBeforeAddressChange = 0;
                    rxTimeout = mLoggerRxTimeout;

                    // Calculate the number of blocks from the amount of data sent
                    blockCount = (txDataLength / mGCRBinaryMaxUploadBlockByteCount);
                    // Rounds txDataLength divided by mGCRBinaryMaxUploadBlockByteCount up to a
                    // whole block. That field must be nonzero, or the division above throws
                    // DivideByZeroException. If it were 256, 600 bytes would give 2, then 3 after
                    // the remainder step.
                    if ((txDataLength % mGCRBinaryMaxUploadBlockByteCount) != 0)
                    {
                        blockCount++;
                    }
                    break;

                case 'A':
                    gcrBinaryHeader.blockLength = (byte)Marshal.SizeOf(typeof(GCRBinaryACommandMessageStruct));
                    txPacketLength += CopyGCRBinarySyncHeaderStructIntoByteArray(gcrBinaryHeader, commandData, txPacketLength);

                    gcrBinaryCommandData_A.commandCode = (byte)command;
                    txPacketLength += CopyGCRBinaryACommandStructIntoByteArray(gcrBinaryCommandData_A, commandData, txPacketLength);

                    sendPacket.CommandType = CommandTypes.TxCommandRxGCRBinary;
                    sendPacket.BytesBeforeAddressChange = 0;
                    rxTimeout = mLoggerRxTimeout;

                    blockCount = 2;
                    break;

                default:
                    // Any other command character gets blockLength 0, which skips the trailer,
                    // escaping and send below, so nothing is transmitted for it.
                    gcrBinaryHeader.blockLength = (byte)0;
                    txPacketLength += CopyGCRBinarySyncHeaderStructIntoByteArray(gcrBinaryHeader, commandData, txPacketLength);

                    sendPacket.CommandType = CommandTypes.TxCommand;
                    sendPacket.BytesBeforeAddressChange = 0;
                    rxTimeout = mLoggerRxTimeout;
                    break;

            } // End of switch(command)

            // GCR Logger commands are suffixed with a tail with a checksum to only process if command was correctly received
            if (gcrBinaryHeader.blockLength > 0) // Only commands with data are sent
            {
                // Calculate checksum over header and data field
                GCRBinarySyncCommandTrailerStruct gcrBinaryTailer = new GCRBinarySyncCommandTrailerStruct(true);
                // The checksum covers the header after the sync bytes plus the payload, and is
                // taken before escaping. For 's' without modem it spans indices 10 to 20, which is
                // 11 bytes. checksum1 is passed as the first ref and checksum0 as the second.
                SerialCommsBase.CalculateGCRBinaryChecksum(commandData, checkSumStartIndex, txPacketLength - checkSumStartIndex, ref gcrBinaryTailer.checksum1, ref gcrBinaryTailer.checksum0, false);
                // Both end bytes are 67, and they are the last two bytes of the frame, which the
                // escaping loop below stops short of.
                gcrBinaryTailer.eotChar0 = 67;
                gcrBinaryTailer.eotChar1 = 67;

                // Add footer to command packet
                txPacketLength += CopyGCRBinarySyncTrailerStructIntoByteArray(gcrBinaryTailer, commandData, txPacketLength);


                // Search the packet after the two SYN characters, if bytes are equal to SYN, EOT or ESC, ESC them. 
                // Need to stop before the last two bytes, as we don't want to check the EOT characters, or we'll ESC them
                for (int escapeIndex = checkSumStartIndex; escapeIndex < (txPacketLength - 2); escapeIndex++)
                {
                    // Each 65, 67 or 69 found in the header fields, payload or checksum becomes 69
                    // followed by the original value plus 16; for example, 65 becomes 69, 81. The
                    // added byte is never one of the three reserved values, so the next pass,
                    // which lands on it, leaves it alone. The bound txPacketLength - 2 is re-read
                    // on every pass, so the trailing EOT pair stays unescaped as the frame grows.
                    if ((commandData[escapeIndex] == 65) || (commandData[escapeIndex] == 67) || (commandData[escapeIndex] == 69))
                    {
                        // Need to shift over data to make room for an extra ESC character
                        for (loopCount = txPacketLength; loopCount > escapeIndex; loopCount--)
                        {
                            // Moves every byte from escapeIndex onward up by one, starting with a
                            // write at index txPacketLength, which opens a gap for the escape
                            // byte.
                            commandData[loopCount] = commandData[loopCount - 1];
                        } // End of for loopCount = txPacketLength to n

                        // The original byte now sits at escapeIndex + 1 and is offset by 16 before
                        // 69 goes into its old slot.
                        commandData[escapeIndex + 1] += 16;
                        commandData[escapeIndex] = 69;
                        txPacketLength++;
                    } // end of ESC check
                } // end of check packet cosistency for escaping characters

                // Load remaining packet details
                sendPacket.TxData = txData;
                // txData and its length are attached for every command, not only 'w' and 'b', and
                // the first address is always 0.
                sendPacket.TxDataLength = txDataLength;
                sendPacket.TxDataFirstAddress = 0;

                // One extra block is added to every count before sending; for example, the
                // fixed-reply commands go from 2 to 3.
                blockCount++;

                // Send the command in a packet
                SendCommandPacket(commandData,
                    txPacketLength,
                    AckNackModes.AckNackLogger,
                    AckNackModes.AckNackLogger,
                    sendPacket,
                    0,
                    rxTimeout,
                    blockCount,
                    timeDelayBetweenChars);
            } // End of if(gcrBinaryHeader.blockLength > 0)
        } // end of SendCyviRelCommand

        // *************************************
        public void SendCyviRelBOOTeCommand()
        { // Start of SendCyviRelBOOTeCommand
            byte[] commandData;
            // Fixed text command sent raw, with no sync header, checksum, escaping, tag or modem
            // prefix; neither isSiloLogger nor mPortFunction changes it.
            string sendCyviRelCommandString = "..BOOTe";

            // Convert sendCyviRelCommandString to a byte array
            commandData = new byte[sendCyviRelCommandString.Length];

            for (int i = 0; i < sendCyviRelCommandString.Length; i++)
            {
                // Each character becomes one byte, so the buffer length equals the string length
                // passed to SendCommandPacket.
                commandData[i] = (byte)sendCyviRelCommandString[i];
            }

            // Make a send packet
            RxDataFormat sendPacket = new RxDataFormat();
            sendPacket.TxData = null;
            sendPacket.TxDataLength = 0;
            sendPacket.TxDataFirstAddress = 0;
            // Waits for a text reply matching ReceiveText, with ack/nack off, a block count of 1
            // and the default delay.
            sendPacket.CommandType = CommandTypes.TxCommandRxText;
            sendPacket.BytesBeforeAddressChange = 0;
            sendPacket.ReceiveText = "ERASED";

            // Send the command in a packet
            SendCommandPacket(commandData, sendCyviRelCommandString.Length, AckNackModes.AckNackOff, AckNackModes.AckNackOff, sendPacket, 0, mLoggerRxTimeout, 1, cyviRelCommandDelayTime);
        } // end of SendCyviRelBOOTeCommand

        // *************************************
        public void SendCyviRelGDAgCommand()
        { // Start of SendCyviRelGDAgCommand
            byte[] commandData;
            // Built the same raw way as the BOOTe command, including two leading dots and no
            // framing.
            string sendCyviRelCommandString = "..GDAg";

            // Convert sendCyviRelCommandString to a byte array
            commandData = new byte[sendCyviRelCommandString.Length];

            for (int i = 0; i < sendCyviRelCommandString.Length; i++)
            {
                commandData[i] = (byte)sendCyviRelCommandString[i];
            }

            // Make a send packet
            RxDataFormat sendPacket = new RxDataFormat();
            sendPacket.TxData = null;
            sendPacket.TxDataLength = 0;
            sendPacket.TxDataFirstAddress = 0;
            // Plain transmit type with an empty ReceiveText, so unlike the BOOTe command no reply
            // text is set to match.
            sendPacket.CommandType = CommandTypes.TxCommand;
            sendPacket.BytesBeforeAddressChange = 0;
            sendPacket.ReceiveText = "";

            // Send the command in a packet
            SendCommandPacket(commandData, sendCyviRelCommandString.Length, AckNackModes.AckNackOff, AckNackModes.AckNackOff, sendPacket, 0, mLoggerRxTimeout, 1, cyviRelCommandDelayTime);
        } // end of SendCyviRelGDAgCommand

    } // end of class GCRLoggerSerialComms
} // End of namespace serialComms
