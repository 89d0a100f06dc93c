/*
 * Builds the byte buffer for an upload packet in one of two formats, chosen at construction. One
 * is a framed, byte-stuffed binary block for the logger link; the other is a plain buffer ended by
 * a one-byte checksum for SMS. Callers use Init to allocate the buffer and get the first data
 * position, Update once per data chunk to append it and advance that position, and Terminate to
 * add the framing and get the final length. The caller owns the buffer and the position and passes
 * them through each call. A finished buffer can be written out as uppercase hex through the SMS or
 * GPRS FTP file managers.
 */
using System.IO;
using System.Runtime.InteropServices;

namespace serialComms
{
    public class GCRUploadCommandStringBuilder
    {
        /// <summary>
        /// Set once in the constructor. It routes all three public steps to either the logger or
        /// the SMS variant, so one packet's Init, Update and Terminate calls must go through the
        /// same instance.
        /// </summary>
        bool mIsLoggerComms;

        /// <summary>
        /// The device address and block type of an upload packet under the names the stop-recording
        /// upload gives them; the other uploads pass 0 and 2.
        /// </summary>
        public enum GcrUploadCommand { EOPDataFile = 0 }
        public enum GcrCommandType { CommandWithoutDataBytes = 2 }
        
        public GCRUploadCommandStringBuilder(bool loggerComms)
        {
            mIsLoggerComms = loggerComms;
        }

        /// <summary>
        /// Returns the index where the first data byte goes. Update must start from this value so
        /// that Terminate finds the data where it expects it.
        /// </summary>
        public int InitGCRUploadString(out byte[] binaryUploadString, int maxLength)
        {
            int firstDataPosition;
            if (mIsLoggerComms)
            {
                firstDataPosition = InitGCRBinaryUploadString(out binaryUploadString, maxLength);
            }
            else
            {
                firstDataPosition = InitGCRSMSBinaryMessageString(out binaryUploadString, maxLength);
            }

            return firstDataPosition;
        }

        public void UpdateGCRUploadString(byte[] binaryUploadString, ref int binaryUploadStringPos, byte[] data, int dataSize, ref int totalDataSize)
        {
            if (mIsLoggerComms)
            {
                UpdateGCRBinaryUploadString(binaryUploadString, ref binaryUploadStringPos, data, dataSize, ref totalDataSize);
            }
            else
            {
                UpdateGCRSMSBinaryMessageString(binaryUploadString, ref binaryUploadStringPos, data, dataSize, ref totalDataSize);
            }
        }

        public void TerminateGCRUploadString(byte deviceAddress, byte blockType, byte[] binaryUploadString, uint blockAddress, int binaryUploadStringPosition, int dataLength, out int uploadLength)
        {
            if (mIsLoggerComms)
            {
                TerminateGCRBinaryUploadString(deviceAddress, 
                                               blockType, 
                                               binaryUploadString, 
                                               blockAddress, 
                                               binaryUploadStringPosition, 
                                               dataLength, 
                                               out uploadLength);
            }
            else
            {
                TerminateGCRSMSBinaryMessageString(binaryUploadString,
                                                   binaryUploadStringPosition,
                                                   dataLength,
                                                   out uploadLength);
            }
        }

        private int InitGCRBinaryUploadString(out byte[] binaryUploadString, int maxLength)
        {
            int synStartHeaderCommandLength;
            int iCount;

            binaryUploadString = new byte[maxLength];
            for (iCount = 0; iCount < maxLength; iCount++)
            {
                binaryUploadString[iCount] = 0x00;
            }

            //allow space for header
            synStartHeaderCommandLength = Marshal.SizeOf(typeof(GCRLoggerSerialComms.GCRBinarySyncCommandHeaderStruct)) * 2;

            // Twice the header struct size is reserved because every header byte after the two
            // sync characters may be escaped into two bytes. Terminate later closes whatever part
            // of this gap the header does not use.
            return synStartHeaderCommandLength;
        }

        private int InitGCRSMSBinaryMessageString(out byte[] binaryUploadString, int maxLength)
        {
            int firstDataPosition = 0;

            // In SMS mode data starts at index 0 and no header space is reserved.
            binaryUploadString = new byte[maxLength];

            return firstDataPosition;
        }

        /// <summary>
        /// Copies dataSize bytes and escapes each reserved value 0x41, 0x43 or 0x45 as 0x45
        /// followed by the byte plus 0x10; for example, 0x43 becomes 0x45 0x53. Output can reach
        /// twice dataSize and there is no end-of-buffer check, so the maxLength given to Init must
        /// allow for this. totalDataSize grows by the raw count, while the position grows by the
        /// escaped count.
        /// </summary>
        private void UpdateGCRBinaryUploadString(byte[] binaryUploadString, ref int binaryUploadStringPos, byte[] data, int dataSize, ref int totalDataSize)
        {
            int iCount;
            int localPos = binaryUploadStringPos;
            for (iCount = 0; iCount < dataSize; iCount++)
            {
                binaryUploadString[localPos] = data[iCount];
                if (binaryUploadString[localPos] == 65 || binaryUploadString[localPos] == 67 || binaryUploadString[localPos] == 69)
                {
                    binaryUploadString[localPos + 1] = binaryUploadString[localPos];
                    binaryUploadString[localPos + 1] += 16;
                    binaryUploadString[localPos] = 69;
                    localPos++;
                }
                localPos++;
            }
            totalDataSize += dataSize;
            binaryUploadStringPos = localPos;
        }

        /// <summary>
        /// SMS data is copied unchanged, so the position and totalDataSize grow by the same amount.
        /// </summary>
        private void UpdateGCRSMSBinaryMessageString(byte[] binaryUploadString, ref int binaryUploadStringPos, byte[] data, int dataSize, ref int totalDataSize)
        {
            int iCount;
            int localPos = binaryUploadStringPos;

            for (iCount = 0; iCount < dataSize; iCount++)
            {
                binaryUploadString[localPos] = data[iCount];
                localPos++;
            }
            totalDataSize += dataSize;
            binaryUploadStringPos = localPos;
        }

        /// <summary>
        /// Writes the header into the reserved area, then shifts the data down to close the
        /// leftover gap. It then appends a trailer whose checksum covers everything after the two
        /// sync characters, and escapes the trailer bytes except the last two. uploadLength is the
        /// packet length counted from index 0.
        /// </summary>
        private void TerminateGCRBinaryUploadString(byte deviceAddress, byte blockType, byte[] binaryUploadString, uint blockAddress, int binaryUploadStringPosition, int dataLength, out int uploadLength)
        {
            GCRLoggerSerialComms.GCRBinarySyncCommandHeaderStruct syncHeaderStuct;
            GCRLoggerSerialComms.GCRBinarySyncCommandTrailerStruct syncTrailerStruct;

            int headersize = Marshal.SizeOf(typeof(GCRLoggerSerialComms.GCRBinarySyncCommandHeaderStruct)) * 2;

            syncHeaderStuct = new GCRLoggerSerialComms.GCRBinarySyncCommandHeaderStruct();
            syncHeaderStuct.synChar1 = 0x41;
            syncHeaderStuct.synChar2 = 0x41;
            syncHeaderStuct.deviceAddress = deviceAddress;
            syncHeaderStuct.blockType = blockType;
            syncHeaderStuct.addressPointer = blockAddress;
            // blockLength takes dataLength as passed in. If the caller passes Update's
            // totalDataSize, this is the unescaped byte count.
            syncHeaderStuct.blockLength = (uint)dataLength;

            //compress array contents for writing into byte array
            byte[] syncHeaderBytesCompressTo = new byte[Marshal.SizeOf(typeof(GCRLoggerSerialComms.GCRBinarySyncCommandHeaderStruct))];

            int headerLength = Marshal.SizeOf(typeof(GCRLoggerSerialComms.GCRBinarySyncCommandHeaderStruct));
            GCRLoggerSerialComms.CopyGCRBinarySyncHeaderStructIntoByteArray(syncHeaderStuct, syncHeaderBytesCompressTo, 0);

            // The header is written from index 0. Its two sync characters are copied without
            // escaping because 0x41 is their framing value.
            int bup = 0;//binary upload position

            //insert header at correct location
            binaryUploadString[bup++] = syncHeaderBytesCompressTo[0];
            binaryUploadString[bup++] = syncHeaderBytesCompressTo[1];//sync chars
            //rest of header
            for (int ihb = 2; ihb < headerLength; ihb++)
            {
                //check for reserved bytes
                if (syncHeaderBytesCompressTo[ihb] == 0x41 || syncHeaderBytesCompressTo[ihb] == 0x43 || syncHeaderBytesCompressTo[ihb] == 0x45)
                {
                    binaryUploadString[bup++] = 0x45;//DLE
                    binaryUploadString[bup] = syncHeaderBytesCompressTo[ihb];
                    binaryUploadString[bup] += 0x10;
                    bup++;
                }
                else
                {
                    binaryUploadString[bup++] = syncHeaderBytesCompressTo[ihb];
                }
            }

            //move data left if header not used up entirely
            int headerDiffSize = headersize - bup;
            // The sync bytes are never escaped, so for an N-byte struct the written header is at
            // most 2N-2 bytes against 2N reserved. headerDiffSize is therefore at least 2 and this
            // shift always runs. Example: with 24 bytes reserved and a 14-byte header, data at
            // index 24 onward moves down to index 14 and the position drops by 10.
            if (headerDiffSize > 0)
            {
                //move data
                for (int iBinary = headersize; iBinary < binaryUploadStringPosition; iBinary++)
                {
                    binaryUploadString[bup++] = binaryUploadString[iBinary];
                }
                binaryUploadStringPosition -= headerDiffSize;
            }

            //create trailer
            syncTrailerStruct = new GCRLoggerSerialComms.GCRBinarySyncCommandTrailerStruct(true);
            // The checksum starts at offset 2 and spans position - 2 bytes, covering the escaped
            // header fields and data but not the sync characters. It must run after the gap is
            // closed, or leftover bytes in the gap would be counted.
            SerialCommsBase.CalculateGCRBinaryChecksum(binaryUploadString, 0x02, binaryUploadStringPosition - 0x02, ref syncTrailerStruct.checksum1, ref syncTrailerStruct.checksum0, true);//don't set sync chars as they are in the header

            syncTrailerStruct.eotChar0 = 0x43;
            syncTrailerStruct.eotChar1 = 0x43;

            //insert trailer at correct location
            int startPos = binaryUploadStringPosition;
            // The copy helper returns how many bytes it wrote, and that count moves the position
            // past the trailer.
            binaryUploadStringPosition += GCRLoggerSerialComms.CopyGCRBinarySyncTrailerStructIntoByteArray(syncTrailerStruct, binaryUploadString, binaryUploadStringPosition);

            //all these guys in the CRC pass through the decompreess routine, check for reserved and compress if required
            for (int iBinary = startPos; iBinary < (binaryUploadStringPosition - 2); iBinary++)
            {
                // Each reserved trailer byte is escaped in place by shifting everything after it
                // right by one. This writes to index binaryUploadStringPosition, so the buffer
                // needs a spare byte there. The escaped byte becomes 0x51, 0x53 or 0x55, none of
                // which is reserved, so the next pass does not escape it again. The loop bound
                // grows with the position, which keeps the final two bytes unescaped.
                if (binaryUploadString[iBinary] == 0x41 || binaryUploadString[iBinary] == 0x43 || binaryUploadString[iBinary] == 0x45)
                {
                    byte tempByte;

                    for (int i = binaryUploadStringPosition; i > iBinary; i--)
                    {
                        binaryUploadString[i] = binaryUploadString[i - 1];
                    }

                    tempByte = binaryUploadString[iBinary + 1];
                    tempByte += 0x10;
                    binaryUploadString[iBinary + 1] = tempByte;
                    binaryUploadString[iBinary] = 0x45;//DLE
                    binaryUploadStringPosition += 1;
                }
            }

            uploadLength = binaryUploadStringPosition;
        }

        /// <summary>
        /// Adds every byte before the position into a byte, so the sum wraps modulo 256, then
        /// appends 256 minus that sum; all bytes, checksum included, then total 0 modulo 256.
        /// Example: 0x10 and 0x20 sum to 48, giving checksum 208. A sum of 0 gives 256, which the
        /// byte cast turns into 0.
        /// </summary>
        private void TerminateGCRSMSBinaryMessageString(byte[] binaryUploadString, int binaryUploadStringPosition, int dataLength, out int uploadLength)
        {
            //Finally apply checksum
            int iLocal;
            byte tempCheckSum = 0;
            
            for (iLocal = 0; iLocal < binaryUploadStringPosition; iLocal++)
            {
                tempCheckSum += binaryUploadString[iLocal];
            }
            int tempByte16 = 256 - (int)tempCheckSum;
            binaryUploadString[binaryUploadStringPosition++] = (byte)tempByte16;

            uploadLength = binaryUploadStringPosition;
        }

        public static string CyviRelSendSMSFileFolder = "CyviRel_SMSUpload";
        public static string GCRScorpionSendSMSFileFolder = "GCRScorpion_SMSUpload";

        /// <summary>
        /// The folder is path, then a backslash, then folder; Directory.CreateDirectory does
        /// nothing if it already exists. Only the first dataLength bytes are written, each as two
        /// uppercase hex digits.
        /// </summary>
        public void WriteUploadStringToSMSFile(string path, string folder, string simNumber, byte[] data, int dataLength, bool is8bit)
        {
            string tempPath = path;
            tempPath += "\\";
            tempPath += folder;

            //create destination directory if required
            Directory.CreateDirectory(tempPath);

            string newSMSFilename = "";
            SMSFileManager.SMSFileManager smsFileManager = new SMSFileManager.SMSFileManager();
            newSMSFilename = smsFileManager.CreateSMSUploadFilename(simNumber, tempPath, is8bit);

            string hexData = "";
            for (int i = 0; i < dataLength; i++)
            {
                hexData += data[i].ToString("X2");
            }
            smsFileManager.UpdateSMSUploadFile(hexData, newSMSFilename, is8bit);
        }

        /// <summary>
        /// Uses the fixed CyviRel_FTPUpload folder under databasePath. fileIdentifier picks which
        /// of the four UpdateFTPUploadFile text arguments carries the hex data: L the first, P the
        /// second, T the third and R the fourth.
        /// </summary>
        public void WriteUploadStringToGPRSFTPFile(string databasePath, string simNumber, char fileIdentifier, byte[] data, int dataLength)
        {
            string tempPath = databasePath;
            tempPath += "\\CyviRel_FTPUpload";

            //create destination directory if required
            Directory.CreateDirectory(tempPath);

            string newGPRSFTPFilename = "";
            GPRSFTPFileManager.GPRSFTPFileManager gprsFTPFileManager = new GPRSFTPFileManager.GPRSFTPFileManager();
            newGPRSFTPFilename = gprsFTPFileManager.CreateFTPUploadFilename(simNumber, tempPath);

            string hexData = "";
            for (int i = 0; i < dataLength; i++)
            {
                hexData += data[i].ToString("X2");
            }

            switch (fileIdentifier)
            {
                case 'L':
                    gprsFTPFileManager.UpdateFTPUploadFile(hexData, "", "", "", newGPRSFTPFilename);
                    break;

                case 'P':
                    gprsFTPFileManager.UpdateFTPUploadFile("", hexData, "", "", newGPRSFTPFilename);
                    break;

                case 'T':
                    gprsFTPFileManager.UpdateFTPUploadFile("", "", hexData, "", newGPRSFTPFilename);
                    break;

                case 'R':
                    gprsFTPFileManager.UpdateFTPUploadFile("", "", "", hexData, newGPRSFTPFilename);
                    break;

                // For Q, S and any other identifier no update is made, even though the directory
                // has already been created and a filename requested.
                case 'Q':
                case 'S':
                default:
                    break;
            }
        }
    }
}
