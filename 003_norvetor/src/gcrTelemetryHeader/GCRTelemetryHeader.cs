/*
 * Holds one logger telemetry configuration as a fixed-layout structure and converts it to and from
 * a raw byte image through Marshal. It also offers typed get and set methods over the structure's
 * byte-per-field text runs, callout schedules, power windows and time-server settings. Text
 * settings live in fixed runs of single-byte fields: getters join the bytes into a string, and
 * setters cut or pad the input to the run length with NUL or space padding depending on the field.
 * The CreateUpload methods read values back through those getters and pack them into command
 * arrays, each a four-byte header of command code and data length, low byte first, followed by the
 * field data. When InitialiseUploadModifyTelemetryHeader has been called first, each CreateUpload
 * method that updates a header also writes the values it packed into the second header object in
 * uploadModifyTelemetryHeader; otherwise that step is skipped.
 */
using System;
using System.Runtime;
using System.Runtime.InteropServices;

using standardTypeByteArrayConversions;

namespace gcrTelemetryHeader
{
    public class GCRTelemetryHeader
    {
        /// <summary>
        /// Length of each FTP/HTTP server text run. The setters pad to it, the getters join exactly
        /// this many bytes, DecodeFTPHttp scans this many characters, and
        /// CreateUploadAddressByteArray sends this many bytes after its selector byte.
        /// </summary>
        public const int MaxFtpServerAddressSize = 64;
        /// <summary>
        /// Length of each FTP path run. SetTimeServerIPAddress and CreateUploadTimeServerByteArray
        /// also use it, because the time-server address run has the same 32 bytes.
        /// </summary>
        public const int MaxFtpPathSize = 32;

        /// <summary>
        /// Second header object that the CreateUpload methods fill with the values they have just
        /// packed. It stays null until InitialiseUploadModifyTelemetryHeader runs, and each
        /// CreateUpload method that updates it checks for null first, so skipping the initialise
        /// call only skips that bookkeeping.
        /// </summary>
        public GCRTelemetryHeader uploadModifyTelemetryHeader;
        /// <summary>
        /// The live header that every getter and setter in this class reads or writes.
        /// CopyByteArrayIntoTelemetryHeader and SetTelemetryHeader replace it as a whole, and
        /// CopyTelemetryHeaderIntoByteArray turns a header into bytes.
        /// </summary>
        public GCRTelemetryHeaderStruct telemetryHeader;

        /// <summary>
        /// Produces a header in which every field starts at zero, and then applies a small set of
        /// defaults on top.
        /// </summary>
        public GCRTelemetryHeader()
        {
            // telemetryHeader gets a fresh structure first. The zero buffer below then overwrites
            // every marshalled field with zero.
            telemetryHeader = new GCRTelemetryHeaderStruct();
            uploadModifyTelemetryHeader = null;

            // The buffer is sized with GetTelemetryHeaderSize so it passes the length check in
            // CopyByteArrayIntoTelemetryHeader. A smaller buffer would be ignored there without
            // any error.
            byte[] zeroArray = new byte[GetTelemetryHeaderSize()];

            // After this, every text byte unmarshals as zero. The SIM, telephone, path and
            // time-server getters then return empty strings once trailing NULs are trimmed, and
            // the APN getter returns three empty strings because it skips zero bytes.
            for (int index = 0; index < zeroArray.Length; index++)
            {
                zeroArray[index] = 0;
            }

            // This replaces the whole structure, so it has to run before the default setters
            // below; otherwise it would overwrite them with zeros.
            CopyByteArrayIntoTelemetryHeader(zeroArray);

            // Both callout mode periods are set to 0. This matches the zeroed value and is written
            // explicitly through the setter.
            SetCallOutModePeriod1(0);
            SetCallOutModePeriod2(0);

            // Both callout frequencies default to 129. GetCalloutFrequency1 and
            // GetCalloutFrequency2, and the callout upload, report this value until a setter or a
            // new byte image replaces it.
            SetCalloutFrequency1(129);
            SetCalloutFrequency2(129);

            // maxCalloutsPerDay has no setter method. Apart from this default of 2, it changes
            // only when the whole structure is replaced through SetTelemetryHeader or
            // CopyByteArrayIntoTelemetryHeader.
            telemetryHeader.maxCalloutsPerDay = 2;
        }

        /// <summary>
        /// Replaces the whole header structure at once. InitialiseUploadModifyTelemetryHeader uses
        /// it to give the second header object the current settings.
        /// </summary>
        public void SetTelemetryHeader(GCRTelemetryHeaderStruct header)
        {
            telemetryHeader = header;
        }

        /// <summary>
        /// Returns the unmanaged, marshalled size of the structure. This is the minimum byte count
        /// CopyByteArrayIntoTelemetryHeader accepts and the exact length
        /// CopyTelemetryHeaderIntoByteArray produces.
        /// </summary>
        public static Int32 GetTelemetryHeaderSize()
        {
            return Marshal.SizeOf(typeof(GCRTelemetryHeaderStruct));
        }

        /// <summary>
        /// Loads the header from a raw byte image. An array shorter than the marshalled size is
        /// ignored and leaves the header as it was. A longer array is accepted, and only its first
        /// GetTelemetryHeaderSize bytes are read.
        /// </summary>
        public void CopyByteArrayIntoTelemetryHeader(byte[] data)
        {
            if (data.Length >= GetTelemetryHeaderSize())
            {
                // The array is pinned so the garbage collector cannot move it while Marshal reads
                // from its address.
                GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
                // PtrToStructure builds a structure from the bytes, so each field takes the value
                // found at its marshalled offset.
                telemetryHeader = (GCRTelemetryHeaderStruct)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(GCRTelemetryHeaderStruct));
                // The pin is released once the structure has been read, so the array can be moved
                // or collected again.
                handle.Free();
            }
        }

        /// <summary>
        /// Serialises whichever header structure is passed in, not only this instance's, into a new
        /// array of exactly the marshalled size. The size is also returned so callers can use it as
        /// the byte count.
        /// </summary>
        public static int CopyTelemetryHeaderIntoByteArray(GCRTelemetryHeaderStruct header, out byte[] byteArray)
        {
            int size = Marshal.SizeOf(typeof(GCRTelemetryHeaderStruct));

            byteArray = new byte[size];
            // Pinning gives StructureToPtr a fixed address in the managed array. Passing false
            // tells it not to release any earlier structure contents at that address, since the
            // array has just been allocated.
            GCHandle handle = GCHandle.Alloc(byteArray, GCHandleType.Pinned);
            Marshal.StructureToPtr(header, handle.AddrOfPinnedObject(), false);
            handle.Free();

            // The returned count always equals byteArray.Length.
            return size;
        }

        /***********************************************************************
           * Description: Get the logger SIM number
           * 
           * Returns: The logger SIM number
           * 
           * Notes: None.
           * 
           * History:
        * **********************************************************************/
        public string GetLoggerSimNumberString()
        {
            // Builds the SIM number from its 20 stored bytes, taken in order from b0 to b19. Each
            // byte becomes the character with the same code, so byte 0x31 becomes '1'.
            string simNumber = "";

            simNumber += ((char)telemetryHeader.loggerSIMNumberb0).ToString();
            simNumber += ((char)telemetryHeader.loggerSIMNumberb1).ToString();
            simNumber += ((char)telemetryHeader.loggerSIMNumberb2).ToString();
            simNumber += ((char)telemetryHeader.loggerSIMNumberb3).ToString();
            simNumber += ((char)telemetryHeader.loggerSIMNumberb4).ToString();
            simNumber += ((char)telemetryHeader.loggerSIMNumberb5).ToString();
            simNumber += ((char)telemetryHeader.loggerSIMNumberb6).ToString();
            simNumber += ((char)telemetryHeader.loggerSIMNumberb7).ToString();
            simNumber += ((char)telemetryHeader.loggerSIMNumberb8).ToString();
            simNumber += ((char)telemetryHeader.loggerSIMNumberb9).ToString();
            simNumber += ((char)telemetryHeader.loggerSIMNumberb10).ToString();
            simNumber += ((char)telemetryHeader.loggerSIMNumberb11).ToString();
            simNumber += ((char)telemetryHeader.loggerSIMNumberb12).ToString();
            simNumber += ((char)telemetryHeader.loggerSIMNumberb13).ToString();
            simNumber += ((char)telemetryHeader.loggerSIMNumberb14).ToString();
            simNumber += ((char)telemetryHeader.loggerSIMNumberb15).ToString();
            simNumber += ((char)telemetryHeader.loggerSIMNumberb16).ToString();
            simNumber += ((char)telemetryHeader.loggerSIMNumberb17).ToString();
            simNumber += ((char)telemetryHeader.loggerSIMNumberb18).ToString();
            simNumber += ((char)telemetryHeader.loggerSIMNumberb19).ToString();

            // Only trailing NUL characters are removed. A number shorter than 20 that was written
            // by SetLoggerSimNumberString comes back at its own length, while NULs in the middle
            // and any trailing spaces stay in the result.
            return simNumber.TrimEnd('\0');
        }            /***********************************************************************
           * Description: Set the logger SIM number
           * 
           * Returns: None.
           * 
           * Notes: The SIM number is forced into a 20 byte buffer.
           * 
           * History:  
          * **********************************************************************/
        public void SetLoggerSimNumberString(string simNumber)
        {
            // Stores the SIM number as up to 20 single-byte characters. Characters past the
            // twentieth are dropped and shorter input is padded with zero bytes. A null argument
            // throws when its Length is read.
            byte[] ba = new byte[20];

            for (int index = 0; index < 20; index++)
            {
                ba[index] = 0;
                // Positions past the end of the string keep the zero written just above, which
                // gives the NUL padding that GetLoggerSimNumberString trims.
                if (index < simNumber.Length)
                {
                    // The cast keeps only the low 8 bits of each character, so only characters up
                    // to code 255 are stored unchanged.
                    ba[index] = (byte)simNumber[index];
                }
            }

            // Example: "12345" sets b0 to b4 to the digit codes and b5 to b19 to zero, so
            // GetLoggerSimNumberString returns "12345" again.
            telemetryHeader.loggerSIMNumberb0 = ba[0];
            telemetryHeader.loggerSIMNumberb1 = ba[1];
            telemetryHeader.loggerSIMNumberb2 = ba[2];
            telemetryHeader.loggerSIMNumberb3 = ba[3];
            telemetryHeader.loggerSIMNumberb4 = ba[4];
            telemetryHeader.loggerSIMNumberb5 = ba[5];
            telemetryHeader.loggerSIMNumberb6 = ba[6];
            telemetryHeader.loggerSIMNumberb7 = ba[7];
            telemetryHeader.loggerSIMNumberb8 = ba[8];
            telemetryHeader.loggerSIMNumberb9 = ba[9];
            telemetryHeader.loggerSIMNumberb10 = ba[10];
            telemetryHeader.loggerSIMNumberb11 = ba[11];
            telemetryHeader.loggerSIMNumberb12 = ba[12];
            telemetryHeader.loggerSIMNumberb13 = ba[13];
            telemetryHeader.loggerSIMNumberb14 = ba[14];
            telemetryHeader.loggerSIMNumberb15 = ba[15];
            telemetryHeader.loggerSIMNumberb16 = ba[16];
            telemetryHeader.loggerSIMNumberb17 = ba[17];
            telemetryHeader.loggerSIMNumberb18 = ba[18];
            telemetryHeader.loggerSIMNumberb19 = ba[19];
        }

        public void GetAPNUsernamePasswordString(out string apnString, out string usernameString, out string passwordString)
        {
            // The APN, username and password share one 128-byte run. All 128 bytes are joined
            // first and then split on carriage returns.
            string apnUsernamePassword = "";

            // The outputs start empty, so a section that is missing because there are fewer
            // carriage returns comes back as an empty string, not null.
            apnString = "";
            usernameString = "";
            passwordString = "";

            // Each byte becomes one character with the same code, in order from APNb0 to APNb127,
            // so the string built here always has 128 characters.
            apnUsernamePassword += ((char)telemetryHeader.APNb0).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb1).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb2).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb3).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb4).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb5).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb6).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb7).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb8).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb9).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb10).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb11).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb12).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb13).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb14).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb15).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb16).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb17).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb18).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb19).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb20).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb21).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb22).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb23).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb24).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb25).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb26).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb27).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb28).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb29).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb30).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb31).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb32).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb33).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb34).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb35).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb36).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb37).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb38).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb39).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb40).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb41).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb42).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb43).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb44).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb45).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb46).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb47).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb48).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb49).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb50).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb51).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb52).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb53).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb54).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb55).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb56).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb57).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb58).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb59).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb60).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb61).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb62).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb63).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb64).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb65).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb66).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb67).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb68).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb69).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb70).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb71).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb72).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb73).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb74).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb75).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb76).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb77).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb78).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb79).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb80).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb81).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb82).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb83).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb84).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb85).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb86).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb87).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb88).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb89).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb90).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb91).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb92).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb93).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb94).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb95).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb96).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb97).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb98).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb99).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb100).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb101).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb102).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb103).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb104).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb105).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb106).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb107).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb108).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb109).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb110).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb111).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb112).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb113).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb114).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb115).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb116).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb117).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb118).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb119).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb120).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb121).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb122).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb123).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb124).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb125).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb126).ToString();
            apnUsernamePassword += ((char)telemetryHeader.APNb127).ToString();

            // section counts the carriage returns seen so far. Text before the first one is the
            // APN, text between the first and second is the username, and text between the second
            // and third is the password. Anything after the third is discarded.
            int section = 0;
            // Example: the bytes net, CR, user, CR, pw, CR followed by spaces give APN "net",
            // username "user" and password "pw". The space padding written by
            // SetAPNUsernamePasswordString falls after the third carriage return and is dropped,
            // while spaces inside a section are kept.
            for (int index = 0; index < 128; index++)
            {
                if (apnUsernamePassword[index] == '\r')
                {
                    section++;
                }
                else if (apnUsernamePassword[index] != 0)
                {
                    // Zero bytes never reach this switch, wherever they appear, so a zeroed run
                    // gives three empty strings.
                    switch (section)
                    {
                        case 0:
                            apnString = apnString + apnUsernamePassword[index].ToString();
                            break;
                        case 1:
                            usernameString = usernameString + apnUsernamePassword[index].ToString();
                            break;
                        case 2:
                            passwordString = passwordString + apnUsernamePassword[index].ToString();
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        public void SetAPNUsernamePasswordString(string apnString, string usernameString, string passwordString)
        {
            // Writes the three values as text, each followed by a carriage return, which is the
            // layout GetAPNUsernamePasswordString splits on. A value that contains a carriage
            // return itself would move later text into the next section when read back.
            string apnUsernamePassword = "";

            apnUsernamePassword += apnString;
            apnUsernamePassword += "\r";
            apnUsernamePassword += usernameString;
            apnUsernamePassword += "\r";
            apnUsernamePassword += passwordString;
            apnUsernamePassword += "\r";

            // Pads with spaces, not zeros, up to 128 characters. If the joined text is longer,
            // only its first 128 characters are stored below, which can cut off the password and
            // its final carriage return.
            while (apnUsernamePassword.Length < 128)
            {
                apnUsernamePassword += " ";
            }

            // Each character is cast to byte and keeps only its low 8 bits.
            telemetryHeader.APNb0 = (byte)apnUsernamePassword[0];
            telemetryHeader.APNb1 = (byte)apnUsernamePassword[1];
            telemetryHeader.APNb2 = (byte)apnUsernamePassword[2];
            telemetryHeader.APNb3 = (byte)apnUsernamePassword[3];
            telemetryHeader.APNb4 = (byte)apnUsernamePassword[4];
            telemetryHeader.APNb5 = (byte)apnUsernamePassword[5];
            telemetryHeader.APNb6 = (byte)apnUsernamePassword[6];
            telemetryHeader.APNb7 = (byte)apnUsernamePassword[7];
            telemetryHeader.APNb8 = (byte)apnUsernamePassword[8];
            telemetryHeader.APNb9 = (byte)apnUsernamePassword[9];
            telemetryHeader.APNb10 = (byte)apnUsernamePassword[10];
            telemetryHeader.APNb11 = (byte)apnUsernamePassword[11];
            telemetryHeader.APNb12 = (byte)apnUsernamePassword[12];
            telemetryHeader.APNb13 = (byte)apnUsernamePassword[13];
            telemetryHeader.APNb14 = (byte)apnUsernamePassword[14];
            telemetryHeader.APNb15 = (byte)apnUsernamePassword[15];
            telemetryHeader.APNb16 = (byte)apnUsernamePassword[16];
            telemetryHeader.APNb17 = (byte)apnUsernamePassword[17];
            telemetryHeader.APNb18 = (byte)apnUsernamePassword[18];
            telemetryHeader.APNb19 = (byte)apnUsernamePassword[19];
            telemetryHeader.APNb20 = (byte)apnUsernamePassword[20];
            telemetryHeader.APNb21 = (byte)apnUsernamePassword[21];
            telemetryHeader.APNb22 = (byte)apnUsernamePassword[22];
            telemetryHeader.APNb23 = (byte)apnUsernamePassword[23];
            telemetryHeader.APNb24 = (byte)apnUsernamePassword[24];
            telemetryHeader.APNb25 = (byte)apnUsernamePassword[25];
            telemetryHeader.APNb26 = (byte)apnUsernamePassword[26];
            telemetryHeader.APNb27 = (byte)apnUsernamePassword[27];
            telemetryHeader.APNb28 = (byte)apnUsernamePassword[28];
            telemetryHeader.APNb29 = (byte)apnUsernamePassword[29];
            telemetryHeader.APNb30 = (byte)apnUsernamePassword[30];
            telemetryHeader.APNb31 = (byte)apnUsernamePassword[31];
            telemetryHeader.APNb32 = (byte)apnUsernamePassword[32];
            telemetryHeader.APNb33 = (byte)apnUsernamePassword[33];
            telemetryHeader.APNb34 = (byte)apnUsernamePassword[34];
            telemetryHeader.APNb35 = (byte)apnUsernamePassword[35];
            telemetryHeader.APNb36 = (byte)apnUsernamePassword[36];
            telemetryHeader.APNb37 = (byte)apnUsernamePassword[37];
            telemetryHeader.APNb38 = (byte)apnUsernamePassword[38];
            telemetryHeader.APNb39 = (byte)apnUsernamePassword[39];
            telemetryHeader.APNb40 = (byte)apnUsernamePassword[40];
            telemetryHeader.APNb41 = (byte)apnUsernamePassword[41];
            telemetryHeader.APNb42 = (byte)apnUsernamePassword[42];
            telemetryHeader.APNb43 = (byte)apnUsernamePassword[43];
            telemetryHeader.APNb44 = (byte)apnUsernamePassword[44];
            telemetryHeader.APNb45 = (byte)apnUsernamePassword[45];
            telemetryHeader.APNb46 = (byte)apnUsernamePassword[46];
            telemetryHeader.APNb47 = (byte)apnUsernamePassword[47];
            telemetryHeader.APNb48 = (byte)apnUsernamePassword[48];
            telemetryHeader.APNb49 = (byte)apnUsernamePassword[49];
            telemetryHeader.APNb50 = (byte)apnUsernamePassword[50];
            telemetryHeader.APNb51 = (byte)apnUsernamePassword[51];
            telemetryHeader.APNb52 = (byte)apnUsernamePassword[52];
            telemetryHeader.APNb53 = (byte)apnUsernamePassword[53];
            telemetryHeader.APNb54 = (byte)apnUsernamePassword[54];
            telemetryHeader.APNb55 = (byte)apnUsernamePassword[55];
            telemetryHeader.APNb56 = (byte)apnUsernamePassword[56];
            telemetryHeader.APNb57 = (byte)apnUsernamePassword[57];
            telemetryHeader.APNb58 = (byte)apnUsernamePassword[58];
            telemetryHeader.APNb59 = (byte)apnUsernamePassword[59];
            telemetryHeader.APNb60 = (byte)apnUsernamePassword[60];
            telemetryHeader.APNb61 = (byte)apnUsernamePassword[61];
            telemetryHeader.APNb62 = (byte)apnUsernamePassword[62];
            telemetryHeader.APNb63 = (byte)apnUsernamePassword[63];
            telemetryHeader.APNb64 = (byte)apnUsernamePassword[64];
            telemetryHeader.APNb65 = (byte)apnUsernamePassword[65];
            telemetryHeader.APNb66 = (byte)apnUsernamePassword[66];
            telemetryHeader.APNb67 = (byte)apnUsernamePassword[67];
            telemetryHeader.APNb68 = (byte)apnUsernamePassword[68];
            telemetryHeader.APNb69 = (byte)apnUsernamePassword[69];
            telemetryHeader.APNb70 = (byte)apnUsernamePassword[70];
            telemetryHeader.APNb71 = (byte)apnUsernamePassword[71];
            telemetryHeader.APNb72 = (byte)apnUsernamePassword[72];
            telemetryHeader.APNb73 = (byte)apnUsernamePassword[73];
            telemetryHeader.APNb74 = (byte)apnUsernamePassword[74];
            telemetryHeader.APNb75 = (byte)apnUsernamePassword[75];
            telemetryHeader.APNb76 = (byte)apnUsernamePassword[76];
            telemetryHeader.APNb77 = (byte)apnUsernamePassword[77];
            telemetryHeader.APNb78 = (byte)apnUsernamePassword[78];
            telemetryHeader.APNb79 = (byte)apnUsernamePassword[79];
            telemetryHeader.APNb80 = (byte)apnUsernamePassword[80];
            telemetryHeader.APNb81 = (byte)apnUsernamePassword[81];
            telemetryHeader.APNb82 = (byte)apnUsernamePassword[82];
            telemetryHeader.APNb83 = (byte)apnUsernamePassword[83];
            telemetryHeader.APNb84 = (byte)apnUsernamePassword[84];
            telemetryHeader.APNb85 = (byte)apnUsernamePassword[85];
            telemetryHeader.APNb86 = (byte)apnUsernamePassword[86];
            telemetryHeader.APNb87 = (byte)apnUsernamePassword[87];
            telemetryHeader.APNb88 = (byte)apnUsernamePassword[88];
            telemetryHeader.APNb89 = (byte)apnUsernamePassword[89];
            telemetryHeader.APNb90 = (byte)apnUsernamePassword[90];
            telemetryHeader.APNb91 = (byte)apnUsernamePassword[91];
            telemetryHeader.APNb92 = (byte)apnUsernamePassword[92];
            telemetryHeader.APNb93 = (byte)apnUsernamePassword[93];
            telemetryHeader.APNb94 = (byte)apnUsernamePassword[94];
            telemetryHeader.APNb95 = (byte)apnUsernamePassword[95];
            telemetryHeader.APNb96 = (byte)apnUsernamePassword[96];
            telemetryHeader.APNb97 = (byte)apnUsernamePassword[97];
            telemetryHeader.APNb98 = (byte)apnUsernamePassword[98];
            telemetryHeader.APNb99 = (byte)apnUsernamePassword[99];
            telemetryHeader.APNb100 = (byte)apnUsernamePassword[100];
            telemetryHeader.APNb101 = (byte)apnUsernamePassword[101];
            telemetryHeader.APNb102 = (byte)apnUsernamePassword[102];
            telemetryHeader.APNb103 = (byte)apnUsernamePassword[103];
            telemetryHeader.APNb104 = (byte)apnUsernamePassword[104];
            telemetryHeader.APNb105 = (byte)apnUsernamePassword[105];
            telemetryHeader.APNb106 = (byte)apnUsernamePassword[106];
            telemetryHeader.APNb107 = (byte)apnUsernamePassword[107];
            telemetryHeader.APNb108 = (byte)apnUsernamePassword[108];
            telemetryHeader.APNb109 = (byte)apnUsernamePassword[109];
            telemetryHeader.APNb110 = (byte)apnUsernamePassword[110];
            telemetryHeader.APNb111 = (byte)apnUsernamePassword[111];
            telemetryHeader.APNb112 = (byte)apnUsernamePassword[112];
            telemetryHeader.APNb113 = (byte)apnUsernamePassword[113];
            telemetryHeader.APNb114 = (byte)apnUsernamePassword[114];
            telemetryHeader.APNb115 = (byte)apnUsernamePassword[115];
            telemetryHeader.APNb116 = (byte)apnUsernamePassword[116];
            telemetryHeader.APNb117 = (byte)apnUsernamePassword[117];
            telemetryHeader.APNb118 = (byte)apnUsernamePassword[118];
            telemetryHeader.APNb119 = (byte)apnUsernamePassword[119];
            telemetryHeader.APNb120 = (byte)apnUsernamePassword[120];
            telemetryHeader.APNb121 = (byte)apnUsernamePassword[121];
            telemetryHeader.APNb122 = (byte)apnUsernamePassword[122];
            telemetryHeader.APNb123 = (byte)apnUsernamePassword[123];
            telemetryHeader.APNb124 = (byte)apnUsernamePassword[124];
            telemetryHeader.APNb125 = (byte)apnUsernamePassword[125];
            telemetryHeader.APNb126 = (byte)apnUsernamePassword[126];
            telemetryHeader.APNb127 = (byte)apnUsernamePassword[127];
        }

        /// <summary>
        /// The callout 1 and callout 2 accessors below mirror each other field for field. The
        /// number in each method name picks which set of structure fields it reads or writes.
        /// </summary>
        public byte GetCallOutModeType1()
        {
            return telemetryHeader.callOut1ModeType;
        }

        public void SetCallOutModeType1(byte modeType)
        {
            telemetryHeader.callOut1ModeType = modeType;
        }

        public Byte GetCallOutModePeriod1()
        {
            // The mode period has no range check in either direction. The constructor sets it to
            // 0.
            return telemetryHeader.callOut1ModePeriod;
        }

        public void SetCallOutModePeriod1(byte modePeriod)
        {
            telemetryHeader.callOut1ModePeriod = modePeriod;
        }

        /// <summary>
        /// Tests one bit of the 16-bit callOut1Files mask, where file number n is bit n. Example:
        /// fileNumber 3 builds the mask 0x0008, so the result is true only when that bit is set in
        /// callOut1Files.
        /// </summary>
        public bool GetFileCalloutEnabled1(int fileNumber)
        {
            bool result = false;
            UInt16 test = 0x01;

            // The shift is done on an int and then cast back to 16 bits. File numbers 0 to 15
            // therefore map one-to-one onto the bits of the mask.
            test = (UInt16)(test << fileNumber);

            if ((telemetryHeader.callOut1Files & test) == test)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Clears every file bit at once. It is the only way to turn a file off, since
        /// SetFileCalloutEnabled1 only adds bits.
        /// </summary>
        public void ClearFileCalloutEnabled1()
        {
            telemetryHeader.callOut1Files = 0x0000;
        }

        /// <summary>
        /// ORs one bit into the mask and leaves the other bits as they were, so setting the same
        /// file twice has no further effect. Example: a mask of 0x0001 with fileNumber 2 becomes
        /// 0x0005.
        /// </summary>
        public void SetFileCalloutEnabled1(int fileNumber)
        {
            UInt16 test = 0x01;

            test = (UInt16)(test << fileNumber);

            telemetryHeader.callOut1Files = (UInt16)(telemetryHeader.callOut1Files | test);
        }

        /// <summary>
        /// Returns the whole mask. CreateUploadEnabledCallFilesByteArray sends this value, while
        /// CreateUploadCallOutByteArray puts 0xFFFF in its place.
        /// </summary>
        public UInt16 GetCalloutEnabledFiles1()
        {
            return (telemetryHeader.callOut1Files);
        }

        /// <summary>
        /// The callout address is a plain 16-bit value that is stored and returned unchanged.
        /// </summary>
        public UInt16 GetCalloutAddress1()
        {
            return telemetryHeader.callOut1Address;
        }

        public void SetCalloutAddress1(UInt16 address)
        {
            telemetryHeader.callOut1Address = address;
        }

        /// <summary>
        /// Returns 129 on a newly constructed header unless a setter or a byte image has changed
        /// it.
        /// </summary>
        public UInt16 GetCalloutFrequency1()
        {
            return telemetryHeader.callOut1Frequency;
        }

        public void SetCalloutFrequency1(UInt16 frequency)
        {
            telemetryHeader.callOut1Frequency = frequency;
        }

        /// <summary>
        /// The hours byte holds two values: bit 7 is the enabled flag and bits 0 to 6 are the hour.
        /// Positions 0 to 2 pick time slots 1 to 3, and 3 or any other value picks slot 4.
        /// </summary>
        public void GetCalloutTime1(int position, out byte minutes, out byte hours, out bool enabled)
        {
            switch(position)
            {
                case 0:
                    minutes = telemetryHeader.callOut1Time1Minutes;
                    hours = telemetryHeader.callOut1Time1Hours;
                    break;

                case 1:
                    minutes = telemetryHeader.callOut1Time2Minutes;
                    hours = telemetryHeader.callOut1Time2Hours;
                    break;

                case 2:
                    minutes = telemetryHeader.callOut1Time3Minutes;
                    hours = telemetryHeader.callOut1Time3Hours;
                    break;

                case 3:
                default:
                    minutes = telemetryHeader.callOut1Time4Minutes;
                    hours = telemetryHeader.callOut1Time4Hours;
                    break;
            }

            // Example: a stored hours byte of 0x8E gives enabled true and hours 14 (0x0E), while a
            // stored 0x0E gives enabled false and the same hour.
            enabled = (hours & 0x80) == 0x80;
            hours = (byte)(hours & 0x7F);
        }

        /// <summary>
        /// Picks the slot in the same way as GetCalloutTime1 but returns the hours byte unchanged,
        /// with the enabled flag still in bit 7. This is the form the upload packet and the modify
        /// header both store.
        /// </summary>
        private void GetCalloutTime1ForUpload(int position, out byte minutes, out byte hours)
        {
            switch (position)
            {
                case 0:
                    minutes = telemetryHeader.callOut1Time1Minutes;
                    hours = telemetryHeader.callOut1Time1Hours;
                    break;

                case 1:
                    minutes = telemetryHeader.callOut1Time2Minutes;
                    hours = telemetryHeader.callOut1Time2Hours;
                    break;

                case 2:
                    minutes = telemetryHeader.callOut1Time3Minutes;
                    hours = telemetryHeader.callOut1Time3Hours;
                    break;

                case 3:
                default:
                    minutes = telemetryHeader.callOut1Time4Minutes;
                    hours = telemetryHeader.callOut1Time4Hours;
                    break;
            }
        }

        /// <summary>
        /// Writes one time slot using the same slot choice as the getter. Masking with 0x7F first
        /// stops a large hour from setting the flag by itself, and the flag is then set only when
        /// enabled is true. Example: hour 14, enabled, stores 0x8E (142); hour 200 (0xC8),
        /// disabled, stores 0x48 (72).
        /// </summary>
        public void SetCalloutTime1(int position, byte minutes, byte hours, bool enabled)
        {
            hours = (byte)(hours & 0x7F);

            if (enabled)
            {
                hours = (byte)(hours | 0x80);
            }
            
            // Minutes are stored exactly as given, without a range check.
            switch (position)
            {
                case 0:
                    telemetryHeader.callOut1Time1Minutes = minutes;
                    telemetryHeader.callOut1Time1Hours = hours;
                    break;

                case 1:
                    telemetryHeader.callOut1Time2Minutes = minutes;
                    telemetryHeader.callOut1Time2Hours = hours;
                    break;

                case 2:
                    telemetryHeader.callOut1Time3Minutes = minutes;
                    telemetryHeader.callOut1Time3Hours = hours;
                    break;

                case 3:
                default:
                    telemetryHeader.callOut1Time4Minutes = minutes;
                    telemetryHeader.callOut1Time4Hours = hours;
                    break;
            }
            
        }

        /// <summary>
        /// Reads callout 2's mode type, the counterpart of GetCallOutModeType1.
        /// </summary>
        public byte GetCallOutModeType2()
        {
            return telemetryHeader.callOut2ModeType;
        }

        public void SetCallOutModeType2(byte modeType)
        {
            telemetryHeader.callOut2ModeType = modeType;
        }

        public Byte GetCallOutModePeriod2()
        {
            return telemetryHeader.callOut2ModePeriod;
        }

        public void SetCallOutModePeriod2(byte modePeriod)
        {
            telemetryHeader.callOut2ModePeriod = modePeriod;
        }

        /// <summary>
        /// Same bit test as GetFileCalloutEnabled1, but against callOut2Files. fileNumber 0 tests
        /// 0x0001 and fileNumber 15 tests 0x8000.
        /// </summary>
        public bool GetFileCalloutEnabled2(int fileNumber)
        {
            bool result = false;
            UInt16 test = 0x01;

            test = (UInt16)(test << fileNumber);

            if ((telemetryHeader.callOut2Files & test) == test)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Empties callout 2's file mask so that SetFileCalloutEnabled2 calls can build it up from
        /// nothing.
        /// </summary>
        public void ClearFileCalloutEnabled2()
        {
            telemetryHeader.callOut2Files = 0x0000;
        }

        /// <summary>
        /// Adds one file bit to callout 2's mask. Call ClearFileCalloutEnabled2 first if the mask
        /// should hold only the files set afterwards.
        /// </summary>
        public void SetFileCalloutEnabled2(int fileNumber)
        {
            UInt16 test = 0x01;

            test = (UInt16)(test << fileNumber);

            telemetryHeader.callOut2Files = (UInt16)(telemetryHeader.callOut2Files | test);
        }

        /// <summary>
        /// Raw mask for callout 2, sent by CreateUploadEnabledCallFilesByteArray when calloutNumber
        /// is 1.
        /// </summary>
        public UInt16 GetCalloutEnabledFiles2()
        {
            return (telemetryHeader.callOut2Files);
        }

        public UInt16 GetCalloutAddress2()
        {
            return telemetryHeader.callOut2Address;
        }

        public void SetCalloutAddress2(UInt16 address)
        {
            telemetryHeader.callOut2Address = address;
        }

        /// <summary>
        /// Also 129 on a newly constructed header, as set in the constructor.
        /// </summary>
        public UInt16 GetCalloutFrequency2()
        {
            return telemetryHeader.callOut2Frequency;
        }

        public void SetCalloutFrequency2(UInt16 frequency)
        {
            telemetryHeader.callOut2Frequency = frequency;
        }

        /// <summary>
        /// Reads a callout 2 slot and splits its hours byte into the 7-bit hour and the bit-7
        /// enabled flag, in the same way as GetCalloutTime1.
        /// </summary>
        public void GetCalloutTime2(int position, out byte minutes, out byte hours, out bool enabled)
        {
            switch (position)
            {
                case 0:
                    minutes = telemetryHeader.callOut2Time1Minutes;
                    hours = telemetryHeader.callOut2Time1Hours;
                    break;

                case 1:
                    minutes = telemetryHeader.callOut2Time2Minutes;
                    hours = telemetryHeader.callOut2Time2Hours;
                    break;

                case 2:
                    minutes = telemetryHeader.callOut2Time3Minutes;
                    hours = telemetryHeader.callOut2Time3Hours;
                    break;

                case 3:
                default:
                    minutes = telemetryHeader.callOut2Time4Minutes;
                    hours = telemetryHeader.callOut2Time4Hours;
                    break;
            }

            enabled = (hours & 0x80) == 0x80;
            hours = (byte)(hours & 0x7F);
        }

        /// <summary>
        /// Raw counterpart of GetCalloutTime2 for CreateUploadCallOutByteArray, which leaves bit 7
        /// inside hours.
        /// </summary>
        private void GetCalloutTime2ForUpload(int position, out byte minutes, out byte hours)
        {
            switch (position)
            {
                case 0:
                    minutes = telemetryHeader.callOut2Time1Minutes;
                    hours = telemetryHeader.callOut2Time1Hours;
                    break;

                case 1:
                    minutes = telemetryHeader.callOut2Time2Minutes;
                    hours = telemetryHeader.callOut2Time2Hours;
                    break;

                case 2:
                    minutes = telemetryHeader.callOut2Time3Minutes;
                    hours = telemetryHeader.callOut2Time3Hours;
                    break;

                case 3:
                default:
                    minutes = telemetryHeader.callOut2Time4Minutes;
                    hours = telemetryHeader.callOut2Time4Hours;
                    break;
            }
        }

        /// <summary>
        /// Same packing as SetCalloutTime1, applied to the callout 2 fields. Example: hour 6 is
        /// stored as 0x06 when disabled and as 0x86 when enabled.
        /// </summary>
        public void SetCalloutTime2(int position, byte minutes, byte hours, bool enabled)
        {
            hours = (byte)(hours & 0x7F);

            if (enabled)
            {
                hours = (byte)(hours | 0x80);
            }

            switch (position)
            {
                case 0:
                    telemetryHeader.callOut2Time1Minutes = minutes;
                    telemetryHeader.callOut2Time1Hours = hours;
                    break;

                case 1:
                    telemetryHeader.callOut2Time2Minutes = minutes;
                    telemetryHeader.callOut2Time2Hours = hours;
                    break;

                case 2:
                    telemetryHeader.callOut2Time3Minutes = minutes;
                    telemetryHeader.callOut2Time3Hours = hours;
                    break;

                case 3:
                default:
                    telemetryHeader.callOut2Time4Minutes = minutes;
                    telemetryHeader.callOut2Time4Hours = hours;
                    break;
            }

        }

        /// <summary>
        /// The value is 2 after construction unless a later structure replacement changes it.
        /// </summary>
        public byte GetMaxCalloutsPerDay()
        {
            return telemetryHeader.maxCalloutsPerDay;
        }

        /// <summary>
        /// Reads one power window's start time and duration. Window numbers 0 to 2 select windows 1
        /// to 3, and any other value selects window 4. The three values are returned as stored,
        /// with no flag bits packed into them.
        /// </summary>
        public void GetPowerWindow(int window, out byte startMinutes, out byte startHours, out UInt16 durationMinutes)
        {
            switch (window)
            {
                case 0:
                    startMinutes = telemetryHeader.powerWindow1StartMinutes;
                    startHours = telemetryHeader.powerWindow1StartHours;
                    durationMinutes = telemetryHeader.powerWindow1DurationMinutes;
                    break;

                case 1:
                    startMinutes = telemetryHeader.powerWindow2StartMinutes;
                    startHours = telemetryHeader.powerWindow2StartHours;
                    durationMinutes = telemetryHeader.powerWindow2DurationMinutes;
                    break;

                case 2:
                    startMinutes = telemetryHeader.powerWindow3StartMinutes;
                    startHours = telemetryHeader.powerWindow3StartHours;
                    durationMinutes = telemetryHeader.powerWindow3DurationMinutes;
                    break;

                case 3:
                default:
                    startMinutes = telemetryHeader.powerWindow4StartMinutes;
                    startHours = telemetryHeader.powerWindow4StartHours;
                    durationMinutes = telemetryHeader.powerWindow4DurationMinutes;
                    break;
            }
        }

        /// <summary>
        /// Writes one power window. Only the numbers 0 to 3 have a case here, so any other number
        /// leaves every window unchanged.
        /// </summary>
        public void SetPowerWindow(int window, byte startMinutes, byte startHours, UInt16 durationMinutes)
        {
            switch (window)
            {
                case 0:
                    telemetryHeader.powerWindow1StartMinutes = startMinutes;
                    telemetryHeader.powerWindow1StartHours = startHours;
                    telemetryHeader.powerWindow1DurationMinutes = durationMinutes;
                    break;

                case 1:
                    telemetryHeader.powerWindow2StartMinutes = startMinutes;
                    telemetryHeader.powerWindow2StartHours = startHours;
                    telemetryHeader.powerWindow2DurationMinutes = durationMinutes;
                    break;

                case 2:
                    telemetryHeader.powerWindow3StartMinutes = startMinutes;
                    telemetryHeader.powerWindow3StartHours = startHours;
                    telemetryHeader.powerWindow3DurationMinutes = durationMinutes;
                    break;

                case 3:
                    telemetryHeader.powerWindow4StartMinutes = startMinutes;
                    telemetryHeader.powerWindow4StartHours = startHours;
                    telemetryHeader.powerWindow4DurationMinutes = durationMinutes;
                    break;
            }
        }

        /***********************************************************************
           * Description: Get the callout number
           * 
           * Returns: The callout number
           * 
           * Notes: None.
           * 
           * History:
        * **********************************************************************/
        public string GetTelNumber1String()
        {
            // Decoded like the SIM number: the 20 bytes are joined as characters in order, and
            // then the trailing NULs are removed.
            string telNumber = "";

            telNumber += ((char)telemetryHeader.telNumber1b0).ToString();
            telNumber += ((char)telemetryHeader.telNumber1b1).ToString();
            telNumber += ((char)telemetryHeader.telNumber1b2).ToString();
            telNumber += ((char)telemetryHeader.telNumber1b3).ToString();
            telNumber += ((char)telemetryHeader.telNumber1b4).ToString();
            telNumber += ((char)telemetryHeader.telNumber1b5).ToString();
            telNumber += ((char)telemetryHeader.telNumber1b6).ToString();
            telNumber += ((char)telemetryHeader.telNumber1b7).ToString();
            telNumber += ((char)telemetryHeader.telNumber1b8).ToString();
            telNumber += ((char)telemetryHeader.telNumber1b9).ToString();
            telNumber += ((char)telemetryHeader.telNumber1b10).ToString();
            telNumber += ((char)telemetryHeader.telNumber1b11).ToString();
            telNumber += ((char)telemetryHeader.telNumber1b12).ToString();
            telNumber += ((char)telemetryHeader.telNumber1b13).ToString();
            telNumber += ((char)telemetryHeader.telNumber1b14).ToString();
            telNumber += ((char)telemetryHeader.telNumber1b15).ToString();
            telNumber += ((char)telemetryHeader.telNumber1b16).ToString();
            telNumber += ((char)telemetryHeader.telNumber1b17).ToString();
            telNumber += ((char)telemetryHeader.telNumber1b18).ToString();
            telNumber += ((char)telemetryHeader.telNumber1b19).ToString();

            return telNumber.TrimEnd('\0');
        }            /***********************************************************************
           * Description: Set the callout number
           * 
           * Returns: None.
           * 
           * Notes: The callout number is forced into a 20 byte buffer.
           * 
           * History:  
          * **********************************************************************/
        public void SetTelNumber1String(string telNumber)
        {
            // Cuts the callout number to 20 characters and zero-pads shorter input, so all 20
            // stored bytes are always written.
            byte[] ba = new byte[20];

            for (int index = 0; index < 20; index++)
            {
                ba[index] = 0;
                if (index < telNumber.Length)
                {
                    ba[index] = (byte)telNumber[index];
                }
            }

            telemetryHeader.telNumber1b0 = ba[0];
            telemetryHeader.telNumber1b1 = ba[1];
            telemetryHeader.telNumber1b2 = ba[2];
            telemetryHeader.telNumber1b3 = ba[3];
            telemetryHeader.telNumber1b4 = ba[4];
            telemetryHeader.telNumber1b5 = ba[5];
            telemetryHeader.telNumber1b6 = ba[6];
            telemetryHeader.telNumber1b7 = ba[7];
            telemetryHeader.telNumber1b8 = ba[8];
            telemetryHeader.telNumber1b9 = ba[9];
            telemetryHeader.telNumber1b10 = ba[10];
            telemetryHeader.telNumber1b11 = ba[11];
            telemetryHeader.telNumber1b12 = ba[12];
            telemetryHeader.telNumber1b13 = ba[13];
            telemetryHeader.telNumber1b14 = ba[14];
            telemetryHeader.telNumber1b15 = ba[15];
            telemetryHeader.telNumber1b16 = ba[16];
            telemetryHeader.telNumber1b17 = ba[17];
            telemetryHeader.telNumber1b18 = ba[18];
            telemetryHeader.telNumber1b19 = ba[19];
        }

        /// <summary>
        /// Reads callout number 2 from its own 20-byte run and decodes it like GetTelNumber1String.
        /// </summary>
        public string GetTelNumber2String()
        {
            string telNumber = "";

            telNumber += ((char)telemetryHeader.telNumber2b0).ToString();
            telNumber += ((char)telemetryHeader.telNumber2b1).ToString();
            telNumber += ((char)telemetryHeader.telNumber2b2).ToString();
            telNumber += ((char)telemetryHeader.telNumber2b3).ToString();
            telNumber += ((char)telemetryHeader.telNumber2b4).ToString();
            telNumber += ((char)telemetryHeader.telNumber2b5).ToString();
            telNumber += ((char)telemetryHeader.telNumber2b6).ToString();
            telNumber += ((char)telemetryHeader.telNumber2b7).ToString();
            telNumber += ((char)telemetryHeader.telNumber2b8).ToString();
            telNumber += ((char)telemetryHeader.telNumber2b9).ToString();
            telNumber += ((char)telemetryHeader.telNumber2b10).ToString();
            telNumber += ((char)telemetryHeader.telNumber2b11).ToString();
            telNumber += ((char)telemetryHeader.telNumber2b12).ToString();
            telNumber += ((char)telemetryHeader.telNumber2b13).ToString();
            telNumber += ((char)telemetryHeader.telNumber2b14).ToString();
            telNumber += ((char)telemetryHeader.telNumber2b15).ToString();
            telNumber += ((char)telemetryHeader.telNumber2b16).ToString();
            telNumber += ((char)telemetryHeader.telNumber2b17).ToString();
            telNumber += ((char)telemetryHeader.telNumber2b18).ToString();
            telNumber += ((char)telemetryHeader.telNumber2b19).ToString();

            return telNumber.TrimEnd('\0');
        }
        /// <summary>
        /// Stores callout number 2. A 25-character input keeps only its first 20 characters, and a
        /// 10-character input is followed by 10 zero bytes.
        /// </summary>
        public void SetTelNumber2String(string telNumber)
        {
            byte[] ba = new byte[20];

            for (int index = 0; index < 20; index++)
            {
                ba[index] = 0;
                if (index < telNumber.Length)
                {
                    ba[index] = (byte)telNumber[index];
                }
            }

            telemetryHeader.telNumber2b0 = ba[0];
            telemetryHeader.telNumber2b1 = ba[1];
            telemetryHeader.telNumber2b2 = ba[2];
            telemetryHeader.telNumber2b3 = ba[3];
            telemetryHeader.telNumber2b4 = ba[4];
            telemetryHeader.telNumber2b5 = ba[5];
            telemetryHeader.telNumber2b6 = ba[6];
            telemetryHeader.telNumber2b7 = ba[7];
            telemetryHeader.telNumber2b8 = ba[8];
            telemetryHeader.telNumber2b9 = ba[9];
            telemetryHeader.telNumber2b10 = ba[10];
            telemetryHeader.telNumber2b11 = ba[11];
            telemetryHeader.telNumber2b12 = ba[12];
            telemetryHeader.telNumber2b13 = ba[13];
            telemetryHeader.telNumber2b14 = ba[14];
            telemetryHeader.telNumber2b15 = ba[15];
            telemetryHeader.telNumber2b16 = ba[16];
            telemetryHeader.telNumber2b17 = ba[17];
            telemetryHeader.telNumber2b18 = ba[18];
            telemetryHeader.telNumber2b19 = ba[19];
        }

        /***********************************************************************
           * Description: Get the comms FTP\Http1 address
           * 
           * Returns: None.
           * 
           * Notes: None.
           * 
           * History:  
          * **********************************************************************/
        private void DecodeFTPHttp(string fTPHttpString, out string addressString, out string usernameString, out string passwordString, out int portNumber, out bool isPassive)
        {
            // Parses the layout written by SetFTPHttp1 and SetFTPHttp2: a quoted address:port, a
            // quoted username, a quoted password and a passive digit, separated by commas and
            // ended by a carriage return. The input is read by index up to
            // MaxFtpServerAddressSize, so it must be at least 64 characters long, which the two
            // string getters provide.
            string ftpAddressString = "";
            string ftpIsPassive = "";
            usernameString = "";
            passwordString = "";

            // section counts commas: 0 collects the address and port, 1 the username, 2 the
            // password and 3 the passive flag, and any later text is ignored. Quotes and the
            // carriage return are dropped from every section, so a comma inside a username or
            // password starts the next section.
            int section = 0;
            for (int index = 0; index < GCRTelemetryHeader.MaxFtpServerAddressSize; index++)
            {
                if (fTPHttpString[index] == ',')
                {
                    section++;
                }
                else if ((fTPHttpString[index] != '"') && (fTPHttpString[index] != '\r'))
                {
                    switch (section)
                    {
                        case 0:
                            // Characters are appended one at a time, so the address section still
                            // holds address and port together until the colon split below.
                            ftpAddressString = ftpAddressString + fTPHttpString[index];
                            break;
                        case 1:
                            usernameString = usernameString + fTPHttpString[index];
                            break;
                        case 2:
                            passwordString = passwordString + fTPHttpString[index];
                            break;
                        case 3:
                            ftpIsPassive = ftpIsPassive + fTPHttpString[index];
                            break;
                        default:
                            break;
                    }
                }
                // Setting index to the limit ends the loop once the carriage return has been seen,
                // so the space padding after it is never read.
                if (fTPHttpString[index] == '\r')
                {
                    index = GCRTelemetryHeader.MaxFtpServerAddressSize;
                }
            }

            // colonPos starts at the string length. With no colon, the whole text becomes the
            // address and the port text stays empty.
            int colonPos = ftpAddressString.Length;
            // The loop runs from the end down to index 1, and each match overwrites colonPos. The
            // result is therefore the first colon after position 0. Example: "host:2121" gives
            // colonPos 4.
            for (int index = ftpAddressString.Length - 1; index > 0; index--)
            {
                if (ftpAddressString[index] == ':')
                {
                    colonPos = index;
                }
            }

            addressString = "";
            string portNumberStr = "";
            // Characters before the colon form the address and characters after it form the port
            // text; the colon itself belongs to neither. With "host:2121" this gives "host" and
            // "2121".
            for (int index = 0; index < ftpAddressString.Length; index++)
            {
                if (index < colonPos)
                {
                    addressString = addressString + ftpAddressString[index];
                }
                if (index > colonPos)
                {
                    portNumberStr = portNumberStr + ftpAddressString[index];
                }
            }

            // The port defaults to 21 when no port text was found. It is set back to 21 when the
            // text does not parse, because TryParse sets its output to 0 on failure.
            portNumber = 21;
            if (portNumberStr.Length > 0)
            {
                if (!Int32.TryParse(portNumberStr, out portNumber))
                {
                    portNumber = 21;
                }
            }

            // Passive mode is true only if the fourth section parses to exactly 1. "0", an empty
            // section or any other number gives false.
            isPassive = false;
            if(ftpIsPassive.Length > 0)
            {
                // TryParse accepts leading and trailing white space, so a digit followed by
                // padding spaces still parses when no carriage return ended the scan.
                if(Int32.TryParse(ftpIsPassive,out int result))
                {
                    if(result == 1)
                    {
                        isPassive = true;
                    }
                }
            }
        }
        /// <summary>
        /// Joins all 64 address bytes without trimming anything, so the result always has 64
        /// characters including padding. DecodeFTPHttp relies on that length.
        /// </summary>
        public string GetFTPHttp1String()
        {
            string ftpHttpString = "";

            ftpHttpString += ((char)telemetryHeader.ftpHttp1b0).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b1).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b2).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b3).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b4).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b5).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b6).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b7).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b8).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b9).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b10).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b11).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b12).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b13).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b14).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b15).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b16).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b17).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b18).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b19).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b20).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b21).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b22).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b23).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b24).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b25).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b26).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b27).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b28).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b29).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b30).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b31).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b32).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b33).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b34).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b35).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b36).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b37).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b38).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b39).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b40).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b41).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b42).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b43).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b44).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b45).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b46).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b47).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b48).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b49).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b50).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b51).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b52).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b53).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b54).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b55).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b56).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b57).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b58).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b59).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b60).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b61).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b62).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp1b63).ToString();

            return ftpHttpString;
        }

        /// <summary>
        /// Decodes server 1's stored text into its parts through DecodeFTPHttp.
        /// </summary>
        public void GetFTPHttp1(out string addressString, out string usernameString, out string passwordString, out int portNumber, out bool isPassive)
        {
            string temp = GetFTPHttp1String();

            DecodeFTPHttp(temp, out addressString, out usernameString, out passwordString, out portNumber, out isPassive);
        }

        public void SetFTPHttp1(string addressString, string usernameString, string passwordString, int portNumber, bool isPassive)
        {
            // Builds the text that DecodeFTPHttp expects. Example: address host, user u, password
            // p, port 21 and passive true give the quoted form "host:21","u","p",1 plus a carriage
            // return, which is 20 characters, followed by 44 spaces to reach 64.
            string ftpHttpString = "";
            ftpHttpString += "\"";
            ftpHttpString += addressString;
            ftpHttpString += ":";
            ftpHttpString += portNumber.ToString();
            ftpHttpString += "\"";
            ftpHttpString += ",";
            ftpHttpString += "\"";
            ftpHttpString += usernameString;
            ftpHttpString += "\"";
            ftpHttpString += ",";
            ftpHttpString += "\"";
            ftpHttpString += passwordString;
            ftpHttpString += "\"";
            ftpHttpString += ",";
            ftpHttpString += (isPassive) ? "1" : "0";
            ftpHttpString += "\r";

            // Pads with spaces up to 64 characters. Longer text is not shortened here, and only
            // its first 64 characters are stored below, which can drop the carriage return and the
            // passive digit.
            while (ftpHttpString.Length < GCRTelemetryHeader.MaxFtpServerAddressSize)
            {
                ftpHttpString += " ";
            }
            
            // Each character is cast to byte and keeps only its low 8 bits.
            telemetryHeader.ftpHttp1b0 = (byte)ftpHttpString[0];
            telemetryHeader.ftpHttp1b1 = (byte)ftpHttpString[1];
            telemetryHeader.ftpHttp1b2 = (byte)ftpHttpString[2];
            telemetryHeader.ftpHttp1b3 = (byte)ftpHttpString[3];
            telemetryHeader.ftpHttp1b4 = (byte)ftpHttpString[4];
            telemetryHeader.ftpHttp1b5 = (byte)ftpHttpString[5];
            telemetryHeader.ftpHttp1b6 = (byte)ftpHttpString[6];
            telemetryHeader.ftpHttp1b7 = (byte)ftpHttpString[7];
            telemetryHeader.ftpHttp1b8 = (byte)ftpHttpString[8];
            telemetryHeader.ftpHttp1b9 = (byte)ftpHttpString[9];
            telemetryHeader.ftpHttp1b10 = (byte)ftpHttpString[10];
            telemetryHeader.ftpHttp1b11 = (byte)ftpHttpString[11];
            telemetryHeader.ftpHttp1b12 = (byte)ftpHttpString[12];
            telemetryHeader.ftpHttp1b13 = (byte)ftpHttpString[13];
            telemetryHeader.ftpHttp1b14 = (byte)ftpHttpString[14];
            telemetryHeader.ftpHttp1b15 = (byte)ftpHttpString[15];
            telemetryHeader.ftpHttp1b16 = (byte)ftpHttpString[16];
            telemetryHeader.ftpHttp1b17 = (byte)ftpHttpString[17];
            telemetryHeader.ftpHttp1b18 = (byte)ftpHttpString[18];
            telemetryHeader.ftpHttp1b19 = (byte)ftpHttpString[19];
            telemetryHeader.ftpHttp1b20 = (byte)ftpHttpString[20];
            telemetryHeader.ftpHttp1b21 = (byte)ftpHttpString[21];
            telemetryHeader.ftpHttp1b22 = (byte)ftpHttpString[22];
            telemetryHeader.ftpHttp1b23 = (byte)ftpHttpString[23];
            telemetryHeader.ftpHttp1b24 = (byte)ftpHttpString[24];
            telemetryHeader.ftpHttp1b25 = (byte)ftpHttpString[25];
            telemetryHeader.ftpHttp1b26 = (byte)ftpHttpString[26];
            telemetryHeader.ftpHttp1b27 = (byte)ftpHttpString[27];
            telemetryHeader.ftpHttp1b28 = (byte)ftpHttpString[28];
            telemetryHeader.ftpHttp1b29 = (byte)ftpHttpString[29];
            telemetryHeader.ftpHttp1b30 = (byte)ftpHttpString[30];
            telemetryHeader.ftpHttp1b31 = (byte)ftpHttpString[31];
            telemetryHeader.ftpHttp1b32 = (byte)ftpHttpString[32];
            telemetryHeader.ftpHttp1b33 = (byte)ftpHttpString[33];
            telemetryHeader.ftpHttp1b34 = (byte)ftpHttpString[34];
            telemetryHeader.ftpHttp1b35 = (byte)ftpHttpString[35];
            telemetryHeader.ftpHttp1b36 = (byte)ftpHttpString[36];
            telemetryHeader.ftpHttp1b37 = (byte)ftpHttpString[37];
            telemetryHeader.ftpHttp1b38 = (byte)ftpHttpString[38];
            telemetryHeader.ftpHttp1b39 = (byte)ftpHttpString[39];
            telemetryHeader.ftpHttp1b40 = (byte)ftpHttpString[40];
            telemetryHeader.ftpHttp1b41 = (byte)ftpHttpString[41];
            telemetryHeader.ftpHttp1b42 = (byte)ftpHttpString[42];
            telemetryHeader.ftpHttp1b43 = (byte)ftpHttpString[43];
            telemetryHeader.ftpHttp1b44 = (byte)ftpHttpString[44];
            telemetryHeader.ftpHttp1b45 = (byte)ftpHttpString[45];
            telemetryHeader.ftpHttp1b46 = (byte)ftpHttpString[46];
            telemetryHeader.ftpHttp1b47 = (byte)ftpHttpString[47];
            telemetryHeader.ftpHttp1b48 = (byte)ftpHttpString[48];
            telemetryHeader.ftpHttp1b49 = (byte)ftpHttpString[49];
            telemetryHeader.ftpHttp1b50 = (byte)ftpHttpString[50];
            telemetryHeader.ftpHttp1b51 = (byte)ftpHttpString[51];
            telemetryHeader.ftpHttp1b52 = (byte)ftpHttpString[52];
            telemetryHeader.ftpHttp1b53 = (byte)ftpHttpString[53];
            telemetryHeader.ftpHttp1b54 = (byte)ftpHttpString[54];
            telemetryHeader.ftpHttp1b55 = (byte)ftpHttpString[55];
            telemetryHeader.ftpHttp1b56 = (byte)ftpHttpString[56];
            telemetryHeader.ftpHttp1b57 = (byte)ftpHttpString[57];
            telemetryHeader.ftpHttp1b58 = (byte)ftpHttpString[58];
            telemetryHeader.ftpHttp1b59 = (byte)ftpHttpString[59];
            telemetryHeader.ftpHttp1b60 = (byte)ftpHttpString[60];
            telemetryHeader.ftpHttp1b61 = (byte)ftpHttpString[61];
            telemetryHeader.ftpHttp1b62 = (byte)ftpHttpString[62];
            telemetryHeader.ftpHttp1b63 = (byte)ftpHttpString[63];
        }

        public void SetFTPHttp1String(string fTPHttp1String)
        {
            // Stores already formatted text as it is, padded with spaces to 64 characters.
            // CreateUploadAddressByteArray uses this to place exactly the text it uploaded into
            // the modify header. Longer input is cut to 64 characters by the fixed assignments
            // below.
            string ftpHttpString = fTPHttp1String;

            while (ftpHttpString.Length < GCRTelemetryHeader.MaxFtpServerAddressSize)
            {
                ftpHttpString += " ";
            }

            telemetryHeader.ftpHttp1b0 = (byte)ftpHttpString[0];
            telemetryHeader.ftpHttp1b1 = (byte)ftpHttpString[1];
            telemetryHeader.ftpHttp1b2 = (byte)ftpHttpString[2];
            telemetryHeader.ftpHttp1b3 = (byte)ftpHttpString[3];
            telemetryHeader.ftpHttp1b4 = (byte)ftpHttpString[4];
            telemetryHeader.ftpHttp1b5 = (byte)ftpHttpString[5];
            telemetryHeader.ftpHttp1b6 = (byte)ftpHttpString[6];
            telemetryHeader.ftpHttp1b7 = (byte)ftpHttpString[7];
            telemetryHeader.ftpHttp1b8 = (byte)ftpHttpString[8];
            telemetryHeader.ftpHttp1b9 = (byte)ftpHttpString[9];
            telemetryHeader.ftpHttp1b10 = (byte)ftpHttpString[10];
            telemetryHeader.ftpHttp1b11 = (byte)ftpHttpString[11];
            telemetryHeader.ftpHttp1b12 = (byte)ftpHttpString[12];
            telemetryHeader.ftpHttp1b13 = (byte)ftpHttpString[13];
            telemetryHeader.ftpHttp1b14 = (byte)ftpHttpString[14];
            telemetryHeader.ftpHttp1b15 = (byte)ftpHttpString[15];
            telemetryHeader.ftpHttp1b16 = (byte)ftpHttpString[16];
            telemetryHeader.ftpHttp1b17 = (byte)ftpHttpString[17];
            telemetryHeader.ftpHttp1b18 = (byte)ftpHttpString[18];
            telemetryHeader.ftpHttp1b19 = (byte)ftpHttpString[19];
            telemetryHeader.ftpHttp1b20 = (byte)ftpHttpString[20];
            telemetryHeader.ftpHttp1b21 = (byte)ftpHttpString[21];
            telemetryHeader.ftpHttp1b22 = (byte)ftpHttpString[22];
            telemetryHeader.ftpHttp1b23 = (byte)ftpHttpString[23];
            telemetryHeader.ftpHttp1b24 = (byte)ftpHttpString[24];
            telemetryHeader.ftpHttp1b25 = (byte)ftpHttpString[25];
            telemetryHeader.ftpHttp1b26 = (byte)ftpHttpString[26];
            telemetryHeader.ftpHttp1b27 = (byte)ftpHttpString[27];
            telemetryHeader.ftpHttp1b28 = (byte)ftpHttpString[28];
            telemetryHeader.ftpHttp1b29 = (byte)ftpHttpString[29];
            telemetryHeader.ftpHttp1b30 = (byte)ftpHttpString[30];
            telemetryHeader.ftpHttp1b31 = (byte)ftpHttpString[31];
            telemetryHeader.ftpHttp1b32 = (byte)ftpHttpString[32];
            telemetryHeader.ftpHttp1b33 = (byte)ftpHttpString[33];
            telemetryHeader.ftpHttp1b34 = (byte)ftpHttpString[34];
            telemetryHeader.ftpHttp1b35 = (byte)ftpHttpString[35];
            telemetryHeader.ftpHttp1b36 = (byte)ftpHttpString[36];
            telemetryHeader.ftpHttp1b37 = (byte)ftpHttpString[37];
            telemetryHeader.ftpHttp1b38 = (byte)ftpHttpString[38];
            telemetryHeader.ftpHttp1b39 = (byte)ftpHttpString[39];
            telemetryHeader.ftpHttp1b40 = (byte)ftpHttpString[40];
            telemetryHeader.ftpHttp1b41 = (byte)ftpHttpString[41];
            telemetryHeader.ftpHttp1b42 = (byte)ftpHttpString[42];
            telemetryHeader.ftpHttp1b43 = (byte)ftpHttpString[43];
            telemetryHeader.ftpHttp1b44 = (byte)ftpHttpString[44];
            telemetryHeader.ftpHttp1b45 = (byte)ftpHttpString[45];
            telemetryHeader.ftpHttp1b46 = (byte)ftpHttpString[46];
            telemetryHeader.ftpHttp1b47 = (byte)ftpHttpString[47];
            telemetryHeader.ftpHttp1b48 = (byte)ftpHttpString[48];
            telemetryHeader.ftpHttp1b49 = (byte)ftpHttpString[49];
            telemetryHeader.ftpHttp1b50 = (byte)ftpHttpString[50];
            telemetryHeader.ftpHttp1b51 = (byte)ftpHttpString[51];
            telemetryHeader.ftpHttp1b52 = (byte)ftpHttpString[52];
            telemetryHeader.ftpHttp1b53 = (byte)ftpHttpString[53];
            telemetryHeader.ftpHttp1b54 = (byte)ftpHttpString[54];
            telemetryHeader.ftpHttp1b55 = (byte)ftpHttpString[55];
            telemetryHeader.ftpHttp1b56 = (byte)ftpHttpString[56];
            telemetryHeader.ftpHttp1b57 = (byte)ftpHttpString[57];
            telemetryHeader.ftpHttp1b58 = (byte)ftpHttpString[58];
            telemetryHeader.ftpHttp1b59 = (byte)ftpHttpString[59];
            telemetryHeader.ftpHttp1b60 = (byte)ftpHttpString[60];
            telemetryHeader.ftpHttp1b61 = (byte)ftpHttpString[61];
            telemetryHeader.ftpHttp1b62 = (byte)ftpHttpString[62];
            telemetryHeader.ftpHttp1b63 = (byte)ftpHttpString[63];
        }

        public string GetFTPPath1()
        {
            string temp = "";

            // Joins the 32 path bytes in order, from ftpPath1b0 to ftpPath1b31.
            temp += ((char)telemetryHeader.ftpPath1b0).ToString();
            temp += ((char)telemetryHeader.ftpPath1b1).ToString();
            temp += ((char)telemetryHeader.ftpPath1b2).ToString();
            temp += ((char)telemetryHeader.ftpPath1b3).ToString();
            temp += ((char)telemetryHeader.ftpPath1b4).ToString();
            temp += ((char)telemetryHeader.ftpPath1b5).ToString();
            temp += ((char)telemetryHeader.ftpPath1b6).ToString();
            temp += ((char)telemetryHeader.ftpPath1b7).ToString();
            temp += ((char)telemetryHeader.ftpPath1b8).ToString();
            temp += ((char)telemetryHeader.ftpPath1b9).ToString();
            temp += ((char)telemetryHeader.ftpPath1b10).ToString();
            temp += ((char)telemetryHeader.ftpPath1b11).ToString();
            temp += ((char)telemetryHeader.ftpPath1b12).ToString();
            temp += ((char)telemetryHeader.ftpPath1b13).ToString();
            temp += ((char)telemetryHeader.ftpPath1b14).ToString();
            temp += ((char)telemetryHeader.ftpPath1b15).ToString();
            temp += ((char)telemetryHeader.ftpPath1b16).ToString();
            temp += ((char)telemetryHeader.ftpPath1b17).ToString();
            temp += ((char)telemetryHeader.ftpPath1b18).ToString();
            temp += ((char)telemetryHeader.ftpPath1b19).ToString();
            temp += ((char)telemetryHeader.ftpPath1b20).ToString();
            temp += ((char)telemetryHeader.ftpPath1b21).ToString();
            temp += ((char)telemetryHeader.ftpPath1b22).ToString();
            temp += ((char)telemetryHeader.ftpPath1b23).ToString();
            temp += ((char)telemetryHeader.ftpPath1b24).ToString();
            temp += ((char)telemetryHeader.ftpPath1b25).ToString();
            temp += ((char)telemetryHeader.ftpPath1b26).ToString();
            temp += ((char)telemetryHeader.ftpPath1b27).ToString();
            temp += ((char)telemetryHeader.ftpPath1b28).ToString();
            temp += ((char)telemetryHeader.ftpPath1b29).ToString();
            temp += ((char)telemetryHeader.ftpPath1b30).ToString();
            temp += ((char)telemetryHeader.ftpPath1b31).ToString();

            // Trailing NULs are trimmed, so a path written by SetFTPPath1 comes back in the
            // slash-wrapped form it was stored in.
            return temp.TrimEnd('\0');
        }
        public void SetFTPPath1(string fTPPath)
        {
            // Normalises the path: surrounding white space is trimmed first, then leading and
            // trailing slashes, and the result is wrapped in exactly one slash on each side.
            // Example: " data/in/ " becomes "/data/in/", and an empty or all-slash input becomes
            // "//". White space between a slash and the text survives, because white space is
            // trimmed before the slashes are.
            fTPPath = fTPPath.TrimStart();
            fTPPath = fTPPath.TrimEnd();
            fTPPath = fTPPath.TrimStart('/');
            fTPPath = fTPPath.TrimEnd('/');
            string ftpPathStr = "/" + fTPPath + "/";

            // The normalised path is cut to 32 bytes and zero-padded. A path with more than 30
            // characters between its slashes loses the closing slash, or more, at the end.
            byte[] ba = new byte[GCRTelemetryHeader.MaxFtpPathSize];

            for (int index = 0; index < GCRTelemetryHeader.MaxFtpPathSize; index++)
            {
                ba[index] = 0;
                if (index < ftpPathStr.Length)
                {
                    // Each character is cast to byte, keeping only its low 8 bits.
                    ba[index] = (byte)ftpPathStr[index];
                }
            }

            telemetryHeader.ftpPath1b0 = ba[0];
            telemetryHeader.ftpPath1b1 = ba[1];
            telemetryHeader.ftpPath1b2 = ba[2];
            telemetryHeader.ftpPath1b3 = ba[3];
            telemetryHeader.ftpPath1b4 = ba[4];
            telemetryHeader.ftpPath1b5 = ba[5];
            telemetryHeader.ftpPath1b6 = ba[6];
            telemetryHeader.ftpPath1b7 = ba[7];
            telemetryHeader.ftpPath1b8 = ba[8];
            telemetryHeader.ftpPath1b9 = ba[9];
            telemetryHeader.ftpPath1b10 = ba[10];
            telemetryHeader.ftpPath1b11 = ba[11];
            telemetryHeader.ftpPath1b12 = ba[12];
            telemetryHeader.ftpPath1b13 = ba[13];
            telemetryHeader.ftpPath1b14 = ba[14];
            telemetryHeader.ftpPath1b15 = ba[15];
            telemetryHeader.ftpPath1b16 = ba[16];
            telemetryHeader.ftpPath1b17 = ba[17];
            telemetryHeader.ftpPath1b18 = ba[18];
            telemetryHeader.ftpPath1b19 = ba[19];
            telemetryHeader.ftpPath1b20 = ba[20];
            telemetryHeader.ftpPath1b21 = ba[21];
            telemetryHeader.ftpPath1b22 = ba[22];
            telemetryHeader.ftpPath1b23 = ba[23];
            telemetryHeader.ftpPath1b24 = ba[24];
            telemetryHeader.ftpPath1b25 = ba[25];
            telemetryHeader.ftpPath1b26 = ba[26];
            telemetryHeader.ftpPath1b27 = ba[27];
            telemetryHeader.ftpPath1b28 = ba[28];
            telemetryHeader.ftpPath1b29 = ba[29];
            telemetryHeader.ftpPath1b30 = ba[30];
            telemetryHeader.ftpPath1b31 = ba[31];
        }

        /// <summary>
        /// Server 2 counterpart of GetFTPHttp1String, which also returns 64 untrimmed characters.
        /// </summary>
        public string GetFTPHttp2String()
        {
            string ftpHttpString = "";

            ftpHttpString += ((char)telemetryHeader.ftpHttp2b0).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b1).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b2).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b3).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b4).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b5).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b6).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b7).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b8).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b9).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b10).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b11).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b12).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b13).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b14).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b15).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b16).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b17).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b18).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b19).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b20).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b21).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b22).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b23).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b24).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b25).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b26).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b27).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b28).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b29).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b30).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b31).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b32).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b33).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b34).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b35).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b36).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b37).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b38).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b39).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b40).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b41).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b42).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b43).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b44).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b45).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b46).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b47).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b48).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b49).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b50).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b51).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b52).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b53).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b54).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b55).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b56).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b57).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b58).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b59).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b60).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b61).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b62).ToString();
            ftpHttpString += ((char)telemetryHeader.ftpHttp2b63).ToString();

            return ftpHttpString;
        }

        /// <summary>
        /// Raw setter for server 2 that pads with spaces. CreateUploadAddressByteArray calls it on
        /// the modify header when addressNumber is 1.
        /// </summary>
        public void SetFTPHttp2String(string fTPHttp2String)
        {
            string ftpHttpString = fTPHttp2String;

            while (ftpHttpString.Length < GCRTelemetryHeader.MaxFtpServerAddressSize)
            {
                ftpHttpString += " ";
            }

            telemetryHeader.ftpHttp2b0 = (byte)ftpHttpString[0];
            telemetryHeader.ftpHttp2b1 = (byte)ftpHttpString[1];
            telemetryHeader.ftpHttp2b2 = (byte)ftpHttpString[2];
            telemetryHeader.ftpHttp2b3 = (byte)ftpHttpString[3];
            telemetryHeader.ftpHttp2b4 = (byte)ftpHttpString[4];
            telemetryHeader.ftpHttp2b5 = (byte)ftpHttpString[5];
            telemetryHeader.ftpHttp2b6 = (byte)ftpHttpString[6];
            telemetryHeader.ftpHttp2b7 = (byte)ftpHttpString[7];
            telemetryHeader.ftpHttp2b8 = (byte)ftpHttpString[8];
            telemetryHeader.ftpHttp2b9 = (byte)ftpHttpString[9];
            telemetryHeader.ftpHttp2b10 = (byte)ftpHttpString[10];
            telemetryHeader.ftpHttp2b11 = (byte)ftpHttpString[11];
            telemetryHeader.ftpHttp2b12 = (byte)ftpHttpString[12];
            telemetryHeader.ftpHttp2b13 = (byte)ftpHttpString[13];
            telemetryHeader.ftpHttp2b14 = (byte)ftpHttpString[14];
            telemetryHeader.ftpHttp2b15 = (byte)ftpHttpString[15];
            telemetryHeader.ftpHttp2b16 = (byte)ftpHttpString[16];
            telemetryHeader.ftpHttp2b17 = (byte)ftpHttpString[17];
            telemetryHeader.ftpHttp2b18 = (byte)ftpHttpString[18];
            telemetryHeader.ftpHttp2b19 = (byte)ftpHttpString[19];
            telemetryHeader.ftpHttp2b20 = (byte)ftpHttpString[20];
            telemetryHeader.ftpHttp2b21 = (byte)ftpHttpString[21];
            telemetryHeader.ftpHttp2b22 = (byte)ftpHttpString[22];
            telemetryHeader.ftpHttp2b23 = (byte)ftpHttpString[23];
            telemetryHeader.ftpHttp2b24 = (byte)ftpHttpString[24];
            telemetryHeader.ftpHttp2b25 = (byte)ftpHttpString[25];
            telemetryHeader.ftpHttp2b26 = (byte)ftpHttpString[26];
            telemetryHeader.ftpHttp2b27 = (byte)ftpHttpString[27];
            telemetryHeader.ftpHttp2b28 = (byte)ftpHttpString[28];
            telemetryHeader.ftpHttp2b29 = (byte)ftpHttpString[29];
            telemetryHeader.ftpHttp2b30 = (byte)ftpHttpString[30];
            telemetryHeader.ftpHttp2b31 = (byte)ftpHttpString[31];
            telemetryHeader.ftpHttp2b32 = (byte)ftpHttpString[32];
            telemetryHeader.ftpHttp2b33 = (byte)ftpHttpString[33];
            telemetryHeader.ftpHttp2b34 = (byte)ftpHttpString[34];
            telemetryHeader.ftpHttp2b35 = (byte)ftpHttpString[35];
            telemetryHeader.ftpHttp2b36 = (byte)ftpHttpString[36];
            telemetryHeader.ftpHttp2b37 = (byte)ftpHttpString[37];
            telemetryHeader.ftpHttp2b38 = (byte)ftpHttpString[38];
            telemetryHeader.ftpHttp2b39 = (byte)ftpHttpString[39];
            telemetryHeader.ftpHttp2b40 = (byte)ftpHttpString[40];
            telemetryHeader.ftpHttp2b41 = (byte)ftpHttpString[41];
            telemetryHeader.ftpHttp2b42 = (byte)ftpHttpString[42];
            telemetryHeader.ftpHttp2b43 = (byte)ftpHttpString[43];
            telemetryHeader.ftpHttp2b44 = (byte)ftpHttpString[44];
            telemetryHeader.ftpHttp2b45 = (byte)ftpHttpString[45];
            telemetryHeader.ftpHttp2b46 = (byte)ftpHttpString[46];
            telemetryHeader.ftpHttp2b47 = (byte)ftpHttpString[47];
            telemetryHeader.ftpHttp2b48 = (byte)ftpHttpString[48];
            telemetryHeader.ftpHttp2b49 = (byte)ftpHttpString[49];
            telemetryHeader.ftpHttp2b50 = (byte)ftpHttpString[50];
            telemetryHeader.ftpHttp2b51 = (byte)ftpHttpString[51];
            telemetryHeader.ftpHttp2b52 = (byte)ftpHttpString[52];
            telemetryHeader.ftpHttp2b53 = (byte)ftpHttpString[53];
            telemetryHeader.ftpHttp2b54 = (byte)ftpHttpString[54];
            telemetryHeader.ftpHttp2b55 = (byte)ftpHttpString[55];
            telemetryHeader.ftpHttp2b56 = (byte)ftpHttpString[56];
            telemetryHeader.ftpHttp2b57 = (byte)ftpHttpString[57];
            telemetryHeader.ftpHttp2b58 = (byte)ftpHttpString[58];
            telemetryHeader.ftpHttp2b59 = (byte)ftpHttpString[59];
            telemetryHeader.ftpHttp2b60 = (byte)ftpHttpString[60];
            telemetryHeader.ftpHttp2b61 = (byte)ftpHttpString[61];
            telemetryHeader.ftpHttp2b62 = (byte)ftpHttpString[62];
            telemetryHeader.ftpHttp2b63 = (byte)ftpHttpString[63];
        }

        /// <summary>
        /// Decodes server 2's text with the same parser and the same defaults as server 1: port 21
        /// and passive false.
        /// </summary>
        public void GetFTPHttp2(out string addressString, out string usernameString, out string passwordString, out int portNumber, out bool isPassive)
        {
            string temp = GetFTPHttp2String();

            DecodeFTPHttp(temp, out addressString, out usernameString, out passwordString, out portNumber, out isPassive);
        }

        public void SetFTPHttp2(string addressString, string usernameString, string passwordString, int portNumber, bool isPassive)
        {
            // Builds server 2's text in the same quoted, comma-separated form as SetFTPHttp1. The
            // username and password must contain no commas, quotes or carriage returns if they are
            // to decode back unchanged.
            string ftpHttpString = "";
            ftpHttpString += "\"";
            ftpHttpString += addressString;
            ftpHttpString += ":";
            ftpHttpString += portNumber.ToString();
            ftpHttpString += "\"";
            ftpHttpString += ",";
            ftpHttpString += "\"";
            ftpHttpString += usernameString;
            ftpHttpString += "\"";
            ftpHttpString += ",";
            ftpHttpString += "\"";
            ftpHttpString += passwordString;
            ftpHttpString += "\"";
            ftpHttpString += ",";
            ftpHttpString += (isPassive) ? "1" : "0";
            ftpHttpString += "\r";

            // Pads to 64 with spaces. Only the first 64 characters reach the structure.
            while (ftpHttpString.Length < GCRTelemetryHeader.MaxFtpServerAddressSize)
            {
                ftpHttpString += " ";
            }

            telemetryHeader.ftpHttp2b0 = (byte)ftpHttpString[0];
            telemetryHeader.ftpHttp2b1 = (byte)ftpHttpString[1];
            telemetryHeader.ftpHttp2b2 = (byte)ftpHttpString[2];
            telemetryHeader.ftpHttp2b3 = (byte)ftpHttpString[3];
            telemetryHeader.ftpHttp2b4 = (byte)ftpHttpString[4];
            telemetryHeader.ftpHttp2b5 = (byte)ftpHttpString[5];
            telemetryHeader.ftpHttp2b6 = (byte)ftpHttpString[6];
            telemetryHeader.ftpHttp2b7 = (byte)ftpHttpString[7];
            telemetryHeader.ftpHttp2b8 = (byte)ftpHttpString[8];
            telemetryHeader.ftpHttp2b9 = (byte)ftpHttpString[9];
            telemetryHeader.ftpHttp2b10 = (byte)ftpHttpString[10];
            telemetryHeader.ftpHttp2b11 = (byte)ftpHttpString[11];
            telemetryHeader.ftpHttp2b12 = (byte)ftpHttpString[12];
            telemetryHeader.ftpHttp2b13 = (byte)ftpHttpString[13];
            telemetryHeader.ftpHttp2b14 = (byte)ftpHttpString[14];
            telemetryHeader.ftpHttp2b15 = (byte)ftpHttpString[15];
            telemetryHeader.ftpHttp2b16 = (byte)ftpHttpString[16];
            telemetryHeader.ftpHttp2b17 = (byte)ftpHttpString[17];
            telemetryHeader.ftpHttp2b18 = (byte)ftpHttpString[18];
            telemetryHeader.ftpHttp2b19 = (byte)ftpHttpString[19];
            telemetryHeader.ftpHttp2b20 = (byte)ftpHttpString[20];
            telemetryHeader.ftpHttp2b21 = (byte)ftpHttpString[21];
            telemetryHeader.ftpHttp2b22 = (byte)ftpHttpString[22];
            telemetryHeader.ftpHttp2b23 = (byte)ftpHttpString[23];
            telemetryHeader.ftpHttp2b24 = (byte)ftpHttpString[24];
            telemetryHeader.ftpHttp2b25 = (byte)ftpHttpString[25];
            telemetryHeader.ftpHttp2b26 = (byte)ftpHttpString[26];
            telemetryHeader.ftpHttp2b27 = (byte)ftpHttpString[27];
            telemetryHeader.ftpHttp2b28 = (byte)ftpHttpString[28];
            telemetryHeader.ftpHttp2b29 = (byte)ftpHttpString[29];
            telemetryHeader.ftpHttp2b30 = (byte)ftpHttpString[30];
            telemetryHeader.ftpHttp2b31 = (byte)ftpHttpString[31];
            telemetryHeader.ftpHttp2b32 = (byte)ftpHttpString[32];
            telemetryHeader.ftpHttp2b33 = (byte)ftpHttpString[33];
            telemetryHeader.ftpHttp2b34 = (byte)ftpHttpString[34];
            telemetryHeader.ftpHttp2b35 = (byte)ftpHttpString[35];
            telemetryHeader.ftpHttp2b36 = (byte)ftpHttpString[36];
            telemetryHeader.ftpHttp2b37 = (byte)ftpHttpString[37];
            telemetryHeader.ftpHttp2b38 = (byte)ftpHttpString[38];
            telemetryHeader.ftpHttp2b39 = (byte)ftpHttpString[39];
            telemetryHeader.ftpHttp2b40 = (byte)ftpHttpString[40];
            telemetryHeader.ftpHttp2b41 = (byte)ftpHttpString[41];
            telemetryHeader.ftpHttp2b42 = (byte)ftpHttpString[42];
            telemetryHeader.ftpHttp2b43 = (byte)ftpHttpString[43];
            telemetryHeader.ftpHttp2b44 = (byte)ftpHttpString[44];
            telemetryHeader.ftpHttp2b45 = (byte)ftpHttpString[45];
            telemetryHeader.ftpHttp2b46 = (byte)ftpHttpString[46];
            telemetryHeader.ftpHttp2b47 = (byte)ftpHttpString[47];
            telemetryHeader.ftpHttp2b48 = (byte)ftpHttpString[48];
            telemetryHeader.ftpHttp2b49 = (byte)ftpHttpString[49];
            telemetryHeader.ftpHttp2b50 = (byte)ftpHttpString[50];
            telemetryHeader.ftpHttp2b51 = (byte)ftpHttpString[51];
            telemetryHeader.ftpHttp2b52 = (byte)ftpHttpString[52];
            telemetryHeader.ftpHttp2b53 = (byte)ftpHttpString[53];
            telemetryHeader.ftpHttp2b54 = (byte)ftpHttpString[54];
            telemetryHeader.ftpHttp2b55 = (byte)ftpHttpString[55];
            telemetryHeader.ftpHttp2b56 = (byte)ftpHttpString[56];
            telemetryHeader.ftpHttp2b57 = (byte)ftpHttpString[57];
            telemetryHeader.ftpHttp2b58 = (byte)ftpHttpString[58];
            telemetryHeader.ftpHttp2b59 = (byte)ftpHttpString[59];
            telemetryHeader.ftpHttp2b60 = (byte)ftpHttpString[60];
            telemetryHeader.ftpHttp2b61 = (byte)ftpHttpString[61];
            telemetryHeader.ftpHttp2b62 = (byte)ftpHttpString[62];
            telemetryHeader.ftpHttp2b63 = (byte)ftpHttpString[63];
        }

        /// <summary>
        /// Reads path 2 in the same way as GetFTPPath1.
        /// </summary>
        public string GetFTPPath2()
        {
            string temp = "";

            temp += ((char)telemetryHeader.ftpPath2b0).ToString();
            temp += ((char)telemetryHeader.ftpPath2b1).ToString();
            temp += ((char)telemetryHeader.ftpPath2b2).ToString();
            temp += ((char)telemetryHeader.ftpPath2b3).ToString();
            temp += ((char)telemetryHeader.ftpPath2b4).ToString();
            temp += ((char)telemetryHeader.ftpPath2b5).ToString();
            temp += ((char)telemetryHeader.ftpPath2b6).ToString();
            temp += ((char)telemetryHeader.ftpPath2b7).ToString();
            temp += ((char)telemetryHeader.ftpPath2b8).ToString();
            temp += ((char)telemetryHeader.ftpPath2b9).ToString();
            temp += ((char)telemetryHeader.ftpPath2b10).ToString();
            temp += ((char)telemetryHeader.ftpPath2b11).ToString();
            temp += ((char)telemetryHeader.ftpPath2b12).ToString();
            temp += ((char)telemetryHeader.ftpPath2b13).ToString();
            temp += ((char)telemetryHeader.ftpPath2b14).ToString();
            temp += ((char)telemetryHeader.ftpPath2b15).ToString();
            temp += ((char)telemetryHeader.ftpPath2b16).ToString();
            temp += ((char)telemetryHeader.ftpPath2b17).ToString();
            temp += ((char)telemetryHeader.ftpPath2b18).ToString();
            temp += ((char)telemetryHeader.ftpPath2b19).ToString();
            temp += ((char)telemetryHeader.ftpPath2b20).ToString();
            temp += ((char)telemetryHeader.ftpPath2b21).ToString();
            temp += ((char)telemetryHeader.ftpPath2b22).ToString();
            temp += ((char)telemetryHeader.ftpPath2b23).ToString();
            temp += ((char)telemetryHeader.ftpPath2b24).ToString();
            temp += ((char)telemetryHeader.ftpPath2b25).ToString();
            temp += ((char)telemetryHeader.ftpPath2b26).ToString();
            temp += ((char)telemetryHeader.ftpPath2b27).ToString();
            temp += ((char)telemetryHeader.ftpPath2b28).ToString();
            temp += ((char)telemetryHeader.ftpPath2b29).ToString();
            temp += ((char)telemetryHeader.ftpPath2b30).ToString();
            temp += ((char)telemetryHeader.ftpPath2b31).ToString();

            return temp.TrimEnd('\0');
        }
        /// <summary>
        /// Normalises path 2 in the same way as SetFTPPath1. Passing in the getter's result stores
        /// the same path again, because the outer slashes are stripped and then put back.
        /// </summary>
        public void SetFTPPath2(string fTPPath)
        {
            fTPPath = fTPPath.TrimStart();
            fTPPath = fTPPath.TrimEnd();
            fTPPath = fTPPath.TrimStart('/');
            fTPPath = fTPPath.TrimEnd('/');
            string ftpPathStr = "/" + fTPPath + "/";

            byte[] ba = new byte[GCRTelemetryHeader.MaxFtpPathSize];

            for (int index = 0; index < GCRTelemetryHeader.MaxFtpPathSize; index++)
            {
                ba[index] = 0;
                if (index < ftpPathStr.Length)
                {
                    ba[index] = (byte)ftpPathStr[index];
                }
            }

            telemetryHeader.ftpPath2b0 = ba[0];
            telemetryHeader.ftpPath2b1 = ba[1];
            telemetryHeader.ftpPath2b2 = ba[2];
            telemetryHeader.ftpPath2b3 = ba[3];
            telemetryHeader.ftpPath2b4 = ba[4];
            telemetryHeader.ftpPath2b5 = ba[5];
            telemetryHeader.ftpPath2b6 = ba[6];
            telemetryHeader.ftpPath2b7 = ba[7];
            telemetryHeader.ftpPath2b8 = ba[8];
            telemetryHeader.ftpPath2b9 = ba[9];
            telemetryHeader.ftpPath2b10 = ba[10];
            telemetryHeader.ftpPath2b11 = ba[11];
            telemetryHeader.ftpPath2b12 = ba[12];
            telemetryHeader.ftpPath2b13 = ba[13];
            telemetryHeader.ftpPath2b14 = ba[14];
            telemetryHeader.ftpPath2b15 = ba[15];
            telemetryHeader.ftpPath2b16 = ba[16];
            telemetryHeader.ftpPath2b17 = ba[17];
            telemetryHeader.ftpPath2b18 = ba[18];
            telemetryHeader.ftpPath2b19 = ba[19];
            telemetryHeader.ftpPath2b20 = ba[20];
            telemetryHeader.ftpPath2b21 = ba[21];
            telemetryHeader.ftpPath2b22 = ba[22];
            telemetryHeader.ftpPath2b23 = ba[23];
            telemetryHeader.ftpPath2b24 = ba[24];
            telemetryHeader.ftpPath2b25 = ba[25];
            telemetryHeader.ftpPath2b26 = ba[26];
            telemetryHeader.ftpPath2b27 = ba[27];
            telemetryHeader.ftpPath2b28 = ba[28];
            telemetryHeader.ftpPath2b29 = ba[29];
            telemetryHeader.ftpPath2b30 = ba[30];
            telemetryHeader.ftpPath2b31 = ba[31];
        }

        /// <summary>
        /// Joins the 32 time-server bytes and drops trailing NULs. The value is kept as text and is
        /// never parsed as an address.
        /// </summary>
        public string GetTimeServerIPAddress()
        {
            string addressString = "";

            addressString += ((char)telemetryHeader.timeServerIPAdress0).ToString();
            addressString += ((char)telemetryHeader.timeServerIPAdress1).ToString();
            addressString += ((char)telemetryHeader.timeServerIPAdress2).ToString();
            addressString += ((char)telemetryHeader.timeServerIPAdress3).ToString();
            addressString += ((char)telemetryHeader.timeServerIPAdress4).ToString();
            addressString += ((char)telemetryHeader.timeServerIPAdress5).ToString();
            addressString += ((char)telemetryHeader.timeServerIPAdress6).ToString();
            addressString += ((char)telemetryHeader.timeServerIPAdress7).ToString();
            addressString += ((char)telemetryHeader.timeServerIPAdress8).ToString();
            addressString += ((char)telemetryHeader.timeServerIPAdress9).ToString();
            addressString += ((char)telemetryHeader.timeServerIPAdress10).ToString();
            addressString += ((char)telemetryHeader.timeServerIPAdress11).ToString();
            addressString += ((char)telemetryHeader.timeServerIPAdress12).ToString();
            addressString += ((char)telemetryHeader.timeServerIPAdress13).ToString();
            addressString += ((char)telemetryHeader.timeServerIPAdress14).ToString();
            addressString += ((char)telemetryHeader.timeServerIPAdress15).ToString();
            addressString += ((char)telemetryHeader.timeServerIPAdress16).ToString();
            addressString += ((char)telemetryHeader.timeServerIPAdress17).ToString();
            addressString += ((char)telemetryHeader.timeServerIPAdress18).ToString();
            addressString += ((char)telemetryHeader.timeServerIPAdress19).ToString();
            addressString += ((char)telemetryHeader.timeServerIPAdress20).ToString();
            addressString += ((char)telemetryHeader.timeServerIPAdress21).ToString();
            addressString += ((char)telemetryHeader.timeServerIPAdress22).ToString();
            addressString += ((char)telemetryHeader.timeServerIPAdress23).ToString();
            addressString += ((char)telemetryHeader.timeServerIPAdress24).ToString();
            addressString += ((char)telemetryHeader.timeServerIPAdress25).ToString();
            addressString += ((char)telemetryHeader.timeServerIPAdress26).ToString();
            addressString += ((char)telemetryHeader.timeServerIPAdress27).ToString();
            addressString += ((char)telemetryHeader.timeServerIPAdress28).ToString();
            addressString += ((char)telemetryHeader.timeServerIPAdress29).ToString();
            addressString += ((char)telemetryHeader.timeServerIPAdress30).ToString();
            addressString += ((char)telemetryHeader.timeServerIPAdress31).ToString();

            return addressString.TrimEnd('\0');
        }

        public void SetTimeServerIPAddress(string ipAddress)
        {
            // Stores the time-server address as up to 32 single-byte characters with zero padding.
            // MaxFtpPathSize matches the 32 timeServerIPAdress fields.
            byte[] ba = new byte[GCRTelemetryHeader.MaxFtpPathSize];

            for (int index = 0; index < GCRTelemetryHeader.MaxFtpPathSize; index++)
            {
                ba[index] = 0;
                if (index < ipAddress.Length)
                {
                    // Longer input is cut to its first 32 characters, and each character keeps
                    // only its low 8 bits.
                    ba[index] = (byte)ipAddress[index];
                }
            }

            telemetryHeader.timeServerIPAdress0 = ba[0];
            telemetryHeader.timeServerIPAdress1 = ba[1];
            telemetryHeader.timeServerIPAdress2 = ba[2];
            telemetryHeader.timeServerIPAdress3 = ba[3];
            telemetryHeader.timeServerIPAdress4 = ba[4];
            telemetryHeader.timeServerIPAdress5 = ba[5];
            telemetryHeader.timeServerIPAdress6 = ba[6];
            telemetryHeader.timeServerIPAdress7 = ba[7];
            telemetryHeader.timeServerIPAdress8 = ba[8];
            telemetryHeader.timeServerIPAdress9 = ba[9];
            telemetryHeader.timeServerIPAdress10 = ba[10];
            telemetryHeader.timeServerIPAdress11 = ba[11];
            telemetryHeader.timeServerIPAdress12 = ba[12];
            telemetryHeader.timeServerIPAdress13 = ba[13];
            telemetryHeader.timeServerIPAdress14 = ba[14];
            telemetryHeader.timeServerIPAdress15 = ba[15];
            telemetryHeader.timeServerIPAdress16 = ba[16];
            telemetryHeader.timeServerIPAdress17 = ba[17];
            telemetryHeader.timeServerIPAdress18 = ba[18];
            telemetryHeader.timeServerIPAdress19 = ba[19];
            telemetryHeader.timeServerIPAdress20 = ba[20];
            telemetryHeader.timeServerIPAdress21 = ba[21];
            telemetryHeader.timeServerIPAdress22 = ba[22];
            telemetryHeader.timeServerIPAdress23 = ba[23];
            telemetryHeader.timeServerIPAdress24 = ba[24];
            telemetryHeader.timeServerIPAdress25 = ba[25];
            telemetryHeader.timeServerIPAdress26 = ba[26];
            telemetryHeader.timeServerIPAdress27 = ba[27];
            telemetryHeader.timeServerIPAdress28 = ba[28];
            telemetryHeader.timeServerIPAdress29 = ba[29];
            telemetryHeader.timeServerIPAdress30 = ba[30];
            telemetryHeader.timeServerIPAdress31 = ba[31];
        }

        /// <summary>
        /// There is no constructor default for the port, so it stays 0 from the zeroed structure
        /// until it is set.
        /// </summary>
        public UInt16 GetTimeServerPort()
        {
            return telemetryHeader.timeServerPort;
        }

        public void SetTimeServerPort(UInt16 timeServerPort)
        {
            telemetryHeader.timeServerPort = timeServerPort;
        }

        public Int32 GetUTCTimeShiftMinutes()
        {
            // UTCTimeShift holds the offset in 15-minute steps as a signed byte, and this
            // multiplies it back into minutes. Example: a stored 22 gives 330 and a stored -6
            // gives -90.
            return (telemetryHeader.UTCTimeShift * 15);
        }

        public void SetUTCTimeShiftMinutes(Int32 timeShiftMinutes)
        {
            // Integer division rounds toward zero, so minutes that are not a multiple of 15 lose
            // the remainder: 100 stores 6, read back as 90, and -100 stores -6, read back as -90.
            // The signed byte covers -128 to 127 steps, which is -1920 to 1905 minutes.
            timeShiftMinutes = timeShiftMinutes / 15;
            telemetryHeader.UTCTimeShift = (sbyte)timeShiftMinutes;
        }

        /***********************************************************************
           * Description: Initializes a telemetry header copy for use in uploading individual fields
           * 
           * Returns: None.
           * 
           * Notes: None.
           * 
           * History:  
          * **********************************************************************/
        public void InitialiseUploadModifyTelemetryHeader()
        {
            // The new object runs the normal constructor, and its header is then replaced by this
            // object's current structure, so later CreateUpload calls start from the present
            // settings. It must be called before the CreateUpload methods whose packed values
            // should be recorded, and calling it again starts a fresh object.
            uploadModifyTelemetryHeader = new GCRTelemetryHeader();
            uploadModifyTelemetryHeader.SetTelemetryHeader(this.telemetryHeader);
        }

        private int InitUploadCommandArray(UInt16 commandCode, int dataLength, out byte[] commandArray)
        {
            // Allocates the command array as a four-byte header plus dataLength bytes and returns
            // 4, the index where the data starts. The command code and the length are each stored
            // low byte first. Example: code 512 (0x0200) with length 20 gives the bytes 0x00,
            // 0x02, 0x14, 0x00 at the front of a 24-byte array.
            int position = 4;
            commandArray = new byte[dataLength + 4];

            commandArray[0] = (byte)(commandCode & 0x00FF);
            commandArray[1] = (byte)(commandCode >> 8);
            commandArray[2] = (byte)(dataLength & 0x00FF);
            commandArray[3] = (byte)(dataLength >> 8);

            return position;
        }

        /***********************************************************************
           * Description: Creates the payload for the SIM number
           * 
           * Returns: None.
           * 
           * Notes: None.
           * 
           * History:
        * **********************************************************************/
        public void CreateUploadSimNumberByteArray(out byte[] commandArray)
        {
            // The SIM upload uses command code 512 with 20 data bytes, 24 bytes in all.
            int position = InitUploadCommandArray(512, 20, out commandArray);

            // The getter has already dropped trailing NULs, so the first loop writes the visible
            // characters and the second pads with zeros up to 20.
            string simNumberString = GetLoggerSimNumberString();

            for (int index = 0; (index < simNumberString.Length) && (index < 20); index++)
            {
                commandArray[position++] = (byte)simNumberString[index];
            }

            // This loop starts at the string's length, so when the number has 20 characters it
            // writes nothing and position ends at 24.
            for (int index = simNumberString.Length; index < 20; index++)
            {
                commandArray[position++] = 0;
            }

            // Records the uploaded SIM number in the modify header, which stores it through the
            // same 20-byte setter.
            if (uploadModifyTelemetryHeader != null)
            {
                this.uploadModifyTelemetryHeader.SetLoggerSimNumberString(simNumberString);
            }
        }

        public void CreateUploadAPNByteArray(out byte[] commandArray)
        {
            // The APN upload uses code 513 with 128 data bytes, 132 bytes in all.
            int position = InitUploadCommandArray(513, 128, out commandArray);

            string apnString;
            string usernameString;
            string passwordString;
            // The text is decoded and rebuilt rather than copied byte for byte, so the upload
            // carries only the three values, their carriage returns and zero padding, not the
            // space padding held in the header. Example: APN net, user user and password pw give
            // 12 text bytes followed by 116 zeros.
            GetAPNUsernamePasswordString(out apnString, out usernameString, out passwordString);

            string apnUsernamePassword = "";

            apnUsernamePassword += apnString;
            apnUsernamePassword += "\r";
            apnUsernamePassword += usernameString;
            apnUsernamePassword += "\r";
            apnUsernamePassword += passwordString;
            apnUsernamePassword += "\r";

            for (int index = 0; (index < apnUsernamePassword.Length) && (index < 128); index++)
            {
                // At most 128 characters are copied, which keeps position inside the 132-byte
                // array.
                commandArray[position++] = (byte)apnUsernamePassword[index];
            }

            for (int index = apnUsernamePassword.Length; index < 128; index++)
            {
                commandArray[position++] = 0;
            }

            // The modify header gets the three values through SetAPNUsernamePasswordString, which
            // writes them back with space padding instead of the zeros sent in the upload.
            if (uploadModifyTelemetryHeader != null)
            {
                this.uploadModifyTelemetryHeader.SetAPNUsernamePasswordString(apnString, usernameString, passwordString);
            }
        }

        public void CreateUploadCallOutByteArray(out byte[] commandArray, int calloutNumber)
        {
            // The callout upload uses code 514 with 17 data bytes: the callout number, mode type
            // and mode period, then three 16-bit values (file mask, address and frequency), then
            // four minute and hour pairs. That is 1 + 1 + 1 + 6 + 8 bytes.
            int position = InitUploadCommandArray(514, 17, out commandArray);

            // The number byte is written as given. Only 1 selects callout 2's fields; 0 or any
            // other number packs callout 1's fields under that number.
            commandArray[position++] = (byte)calloutNumber;

            switch (calloutNumber)
            {
                case 0:
                default:
                    commandArray[position++] = GetCallOutModeType1();
                    commandArray[position++] = GetCallOutModePeriod1();

                    // The value returned by each CopyUInt16IntoByteArray call is added to
                    // position. The declared length of 17 counts two bytes for each of the three
                    // values.
                    position += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(0xFFFF, commandArray, position); // files are always all enabled
                    position += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(GetCalloutAddress1(), commandArray, position);
                    position += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(GetCalloutFrequency1(), commandArray, position);

                    // case 1 below reuses these two locals without declaring them. All sections of
                    // a switch share one scope, so declaring them again there would not compile.
                    byte minutes;
                    byte hours;

                    // The raw getter is used so each hours byte is sent with its enabled flag
                    // still in bit 7.
                    GetCalloutTime1ForUpload(0, out minutes, out hours);
                    commandArray[position++] = minutes;
                    commandArray[position++] = hours;

                    GetCalloutTime1ForUpload(1, out minutes, out hours);
                    commandArray[position++] = minutes;
                    commandArray[position++] = hours;

                    GetCalloutTime1ForUpload(2, out minutes, out hours);
                    commandArray[position++] = minutes;
                    commandArray[position++] = hours;

                    GetCalloutTime1ForUpload(3, out minutes, out hours);
                    commandArray[position++] = minutes;
                    commandArray[position++] = hours;

                    // Copies the packed callout 1 settings into the modify header field by field.
                    // The file mask is not copied, and the raw hours bytes are assigned to the
                    // structure fields directly, so their flag bits stay exactly as they were
                    // packed.
                    if (uploadModifyTelemetryHeader != null)
                    {
                        uploadModifyTelemetryHeader.SetCallOutModeType1(GetCallOutModeType1());
                        uploadModifyTelemetryHeader.SetCallOutModePeriod1(GetCallOutModePeriod1());
                        uploadModifyTelemetryHeader.SetCalloutAddress1(GetCalloutAddress1());
                        uploadModifyTelemetryHeader.SetCalloutFrequency1(GetCalloutFrequency1());

                        GetCalloutTime1ForUpload(0, out minutes, out hours);
                        // These assignments change the other object's telemetryHeader field in
                        // place, through its public field.
                        uploadModifyTelemetryHeader.telemetryHeader.callOut1Time1Minutes = minutes;
                        uploadModifyTelemetryHeader.telemetryHeader.callOut1Time1Hours = hours;

                        GetCalloutTime1ForUpload(1, out minutes, out hours);
                        uploadModifyTelemetryHeader.telemetryHeader.callOut1Time2Minutes = minutes;
                        uploadModifyTelemetryHeader.telemetryHeader.callOut1Time2Hours = hours;

                        GetCalloutTime1ForUpload(2, out minutes, out hours);
                        uploadModifyTelemetryHeader.telemetryHeader.callOut1Time3Minutes = minutes;
                        uploadModifyTelemetryHeader.telemetryHeader.callOut1Time3Hours = hours;

                        GetCalloutTime1ForUpload(3, out minutes, out hours);
                        uploadModifyTelemetryHeader.telemetryHeader.callOut1Time4Minutes = minutes;
                        uploadModifyTelemetryHeader.telemetryHeader.callOut1Time4Hours = hours;
                    }

                    break;

                // The callout 2 branch uses the same byte layout and takes every value from the
                // callout 2 fields.
                case 1:
                    commandArray[position++] = GetCallOutModeType2();
                    commandArray[position++] = GetCallOutModePeriod2();

                    position += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(0xFFFF, commandArray, position); // files are always all enabled
                    position += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(GetCalloutAddress2(), commandArray, position);
                    position += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(GetCalloutFrequency2(), commandArray, position);

                    // The hours bytes are again taken raw, with the flag kept in bit 7.
                    GetCalloutTime2ForUpload(0, out minutes, out hours);
                    commandArray[position++] = minutes;
                    commandArray[position++] = hours;

                    GetCalloutTime2ForUpload(1, out minutes, out hours);
                    commandArray[position++] = minutes;
                    commandArray[position++] = hours;

                    GetCalloutTime2ForUpload(2, out minutes, out hours);
                    commandArray[position++] = minutes;
                    commandArray[position++] = hours;

                    GetCalloutTime2ForUpload(3, out minutes, out hours);
                    commandArray[position++] = minutes;
                    commandArray[position++] = hours;

                    // Mirrors the callout 1 update, this time for callout 2's fields in the modify
                    // header.
                    if (uploadModifyTelemetryHeader != null)
                    {
                        uploadModifyTelemetryHeader.SetCallOutModeType2(GetCallOutModeType2());
                        uploadModifyTelemetryHeader.SetCallOutModePeriod2(GetCallOutModePeriod2());
                        uploadModifyTelemetryHeader.SetCalloutAddress2(GetCalloutAddress2());
                        uploadModifyTelemetryHeader.SetCalloutFrequency2(GetCalloutFrequency2());

                        GetCalloutTime2ForUpload(0, out minutes, out hours);
                        uploadModifyTelemetryHeader.telemetryHeader.callOut2Time1Minutes = minutes;
                        uploadModifyTelemetryHeader.telemetryHeader.callOut2Time1Hours = hours;

                        GetCalloutTime2ForUpload(1, out minutes, out hours);
                        uploadModifyTelemetryHeader.telemetryHeader.callOut2Time2Minutes = minutes;
                        uploadModifyTelemetryHeader.telemetryHeader.callOut2Time2Hours = hours;

                        GetCalloutTime2ForUpload(2, out minutes, out hours);
                        uploadModifyTelemetryHeader.telemetryHeader.callOut2Time3Minutes = minutes;
                        uploadModifyTelemetryHeader.telemetryHeader.callOut2Time3Hours = hours;

                        GetCalloutTime2ForUpload(3, out minutes, out hours);
                        uploadModifyTelemetryHeader.telemetryHeader.callOut2Time4Minutes = minutes;
                        uploadModifyTelemetryHeader.telemetryHeader.callOut2Time4Hours = hours;
                    }
                    
                    break;
            }
        }

        public void CreateUploadPowerWindowsByteArray(out byte[] commandArray, int powerWindowNumber)
        {
            // The power window upload uses code 515 with 5 data bytes: the window number, start
            // minutes, start hours and a two-byte duration.
            int position = InitUploadCommandArray(515, 5, out commandArray);

            byte startMinutes;
            byte startHours;
            UInt16 durationMinutes;

            // GetPowerWindow maps numbers outside 0 to 2 onto window 4, while the number byte
            // below still carries the value that was passed in.
            GetPowerWindow(powerWindowNumber, out startMinutes, out startHours, out durationMinutes);

            commandArray[position++] = (byte)powerWindowNumber;
            commandArray[position++] = startMinutes;
            commandArray[position++] = startHours;
            // The duration takes the last two of the five data bytes, bringing position to 9.
            position += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(durationMinutes, commandArray, position);

            // SetPowerWindow on the modify header writes only for numbers 0 to 3. Any other number
            // leaves the modify header unchanged.
            if (uploadModifyTelemetryHeader != null)
            {
                uploadModifyTelemetryHeader.SetPowerWindow(powerWindowNumber, startMinutes, startHours, durationMinutes);
            }
        }

        public void CreateUploadCallOutNumberByteArray(out byte[] commandArray, int callOutNumber)
        {
            // The callout number upload uses code 516 with 21 data bytes: the selector byte
            // followed by 20 number bytes.
            int position = InitUploadCommandArray(516, 21, out commandArray);

            commandArray[position++] = (byte)callOutNumber;

            string telNumberStr;

            // 1 selects number 2; 0 and any other value select number 1.
            switch (callOutNumber)
            {
                case 0:
                default:
                    telNumberStr = GetTelNumber1String();
                    break;

                case 1:
                    telNumberStr = GetTelNumber2String();
                    break;
            }

            // Copies up to 20 characters, and the next loop zero-fills the rest. A 12-digit number
            // gives 12 digit bytes followed by 8 zeros.
            for (int index = 0; (index < telNumberStr.Length) && (index < 20); index++)
            {
                commandArray[position++] = (byte)telNumberStr[index];
            }

            for (int index = telNumberStr.Length; index < 20; index++)
            {
                commandArray[position++] = 0;
            }

            // The modify header is updated through the matching 20-byte setter, using the same
            // selector rule as above.
            if (uploadModifyTelemetryHeader != null)
            {
                switch (callOutNumber)
                {
                    case 0:
                    default:
                        this.uploadModifyTelemetryHeader.SetTelNumber1String(telNumberStr);
                        break;

                    case 1:
                        this.uploadModifyTelemetryHeader.SetTelNumber2String(telNumberStr);
                        break;
                }
            }
        }

        public void CreateUploadAddressByteArray(out byte[] commandArray, int addressNumber)
        {
            // The address upload uses code 517 with 65 data bytes: the selector byte followed by
            // all 64 stored characters.
            int position = InitUploadCommandArray(517, 65, out commandArray);

            commandArray[position++] = (byte)addressNumber;

            string ftpHttpString;

            switch (addressNumber)
            {
                case 0:
                default:
                    ftpHttpString = GetFTPHttp1String();
                    break;

                case 1:
                    ftpHttpString = GetFTPHttp2String();
                    break;
            }

            // GetFTPHttp1String and GetFTPHttp2String return exactly 64 characters. This loop
            // therefore copies the whole run including its space padding, and the zero-fill loop
            // after it writes nothing.
            for (int index = 0; (index < ftpHttpString.Length) && (index < GCRTelemetryHeader.MaxFtpServerAddressSize); index++)
            {
                commandArray[position++] = (byte)ftpHttpString[index];
            }

            for (int index = ftpHttpString.Length; index < GCRTelemetryHeader.MaxFtpServerAddressSize; index++)
            {
                commandArray[position++] = 0;
            }

            // The raw text setters are used for the modify header, so it receives the same 64
            // characters without them being decoded and rebuilt.
            if (uploadModifyTelemetryHeader != null)
            {
                switch (addressNumber)
                {
                    case 0:
                    default:
                        this.uploadModifyTelemetryHeader.SetFTPHttp1String(ftpHttpString);
                        break;

                    case 1:
                        this.uploadModifyTelemetryHeader.SetFTPHttp2String(ftpHttpString);
                        break;
                }
            }
        }

        public void CreateUploadPathByteArray(out byte[] commandArray, int pathNumber)
        {
            // The path upload uses code 518 with 33 data bytes: the selector byte followed by 32
            // path bytes.
            int position = InitUploadCommandArray(518, 33, out commandArray);

            commandArray[position++] = (byte)pathNumber;

            string pathString;

            switch (pathNumber)
            {
                case 0:
                default:
                    pathString = GetFTPPath1();
                    break;

                case 1:
                    pathString = GetFTPPath2();
                    break;
            }

            // The path comes back with trailing NULs trimmed, so this loop copies the text and the
            // next loop restores the zero padding up to 32 bytes.
            for (int index = 0; (index < pathString.Length) && (index < GCRTelemetryHeader.MaxFtpPathSize); index++)
            {
                commandArray[position++] = (byte)pathString[index];
            }

            for (int index = pathString.Length; index < GCRTelemetryHeader.MaxFtpPathSize; index++)
            {
                commandArray[position++] = 0;
            }

            // SetFTPPath1 and SetFTPPath2 normalise the path again, and a path already wrapped in
            // single slashes is stored unchanged.
            if (uploadModifyTelemetryHeader != null)
            {
                switch (pathNumber)
                {
                    case 0:
                    default:
                        this.uploadModifyTelemetryHeader.SetFTPPath1(pathString);
                        break;

                    case 1:
                        this.uploadModifyTelemetryHeader.SetFTPPath2(pathString);
                        break;
                }
            }
        }

        /// <summary>
        /// Packs a data request bounded by a number of readings. Every value comes from the caller
        /// and none is checked against the ranges noted beside each byte. Neither telemetryHeader
        /// nor the modify header is read or changed.
        /// </summary>
        public void CreateUploadGPRDDataRequestLengthByteArray(out byte[] commandArray, byte calloutPosition, byte fileNumber, 
            byte startTimeSeconds, byte startTimeMinutes, byte startTimeHours, byte startTimeDays, byte startTimeMonths, byte startTimeYears,
            UInt16 readings)
        {
            // Code 520 with 10 data bytes, 14 bytes in all: eight single-byte fields followed by
            // the two-byte reading count.
            int position = InitUploadCommandArray(520, 10, out commandArray);

            commandArray[position++] = calloutPosition; // [0-1] Defines call out number for this data request
            commandArray[position++] = fileNumber; // [0-3] Defines the source file in logger for this data request
            commandArray[position++] = startTimeSeconds; // [0-59] Start time seconds for data request command
            commandArray[position++] = startTimeMinutes; // [0-59] Start time minutes for data request command
            commandArray[position++] = startTimeHours; // [0-23] Start time hours for data request command
            commandArray[position++] = startTimeDays; // [1-31] Start time day date for data request command
            commandArray[position++] = startTimeMonths; // [1-12] Start time month for data request command
            commandArray[position++] = startTimeYears; // [00-99] Start time years for data request command
            position += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(readings, commandArray, position); // [1-4096] Number of readings for data request
        }

        /// <summary>
        /// Same layout as the reading-count request, but under code 521 and with a duration in the
        /// last two bytes instead of a reading count.
        /// </summary>
        public void CreateUploadGPRDDataRequestTimeByteArray(out byte[] commandArray, byte calloutPosition, byte fileNumber, 
            byte startTimeSeconds, byte startTimeMinutes, byte startTimeHours, byte startTimeDays, byte startTimeMonths, byte startTimeYears,
            UInt16 duration)
        {
            // The array is again 14 bytes, and the start time fields take the same offsets 6 to 11
            // as in the reading-count request.
            int position = InitUploadCommandArray(521, 10, out commandArray);

            commandArray[position++] = calloutPosition; // [0-1] Defines call out number for this data request
            commandArray[position++] = fileNumber; // [0-3] Defines the source file in logger for this data request
            commandArray[position++] = startTimeSeconds; // [0-59] Start time seconds for data request command
            commandArray[position++] = startTimeMinutes; // [0-59] Start time minutes for data request command
            commandArray[position++] = startTimeHours; // [0-23] Start time hours for data request command
            commandArray[position++] = startTimeDays; // [1-31] Start time day date for data request command
            commandArray[position++] = startTimeMonths; // [1-12] Start time month for data request command
            commandArray[position++] = startTimeYears; // [00-99] Start time years for data request command
            position += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(duration, commandArray, position); // [1-3600] Duration for data request (time)
        }

        public void CreateUploadTimeServerByteArray(out byte[] commandArray)
        {
            // The time-server upload uses code 523 with 35 data bytes: 32 address bytes, 2 port
            // bytes and 1 time-shift byte.
            int position = InitUploadCommandArray(523, 35, out commandArray);

            string timeServerAddressStr = GetTimeServerIPAddress();

            // This loop writes at an offset from position without advancing it, so position is
            // moved past all 32 bytes in one step afterwards. Addresses shorter than 32 characters
            // are zero-padded.
            for (int index = 0; index < GCRTelemetryHeader.MaxFtpPathSize; index++)
            {
                commandArray[position + index] = 0;
                if (index < timeServerAddressStr.Length)
                {
                    commandArray[position + index] = (byte)timeServerAddressStr[index];
                }
            }
            position += GCRTelemetryHeader.MaxFtpPathSize;

            // The port fills bytes 36 and 37, leaving the last data byte for the time shift.
            position += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(GetTimeServerPort(), commandArray, position);

            Int32 utcTimeShiftMinutes = GetUTCTimeShiftMinutes();
            // The minutes are divided back into 15-minute steps, which gives the stored step count
            // again. Casting to byte in the default unchecked context keeps the two's complement
            // form, so -6 steps (-90 minutes) is sent as 0xFA.
            commandArray[position++] = (byte)(utcTimeShiftMinutes / 15);

            // The modify header gets the address, port and minutes through the normal setters.
            // SetUTCTimeShiftMinutes divides by 15 again and gets back the same step count, since
            // the minutes are an exact multiple of 15.
            if (uploadModifyTelemetryHeader != null)
            {
                uploadModifyTelemetryHeader.SetTimeServerIPAddress(timeServerAddressStr);
                uploadModifyTelemetryHeader.SetTimeServerPort(GetTimeServerPort());
                uploadModifyTelemetryHeader.SetUTCTimeShiftMinutes(utcTimeShiftMinutes);
            }
        }

        public void CreateUploadEnabledCallFilesByteArray(out byte[] commandArray, int calloutNumber)
        {
            // The enabled-files upload uses code 524 with 3 data bytes: the callout number
            // followed by its 16-bit file mask. Unlike the callout upload, it sends the real mask
            // from callOut1Files or callOut2Files. Nothing is written to the modify header.
            int position = InitUploadCommandArray(524, 3, out commandArray);

            commandArray[position++] = (byte)calloutNumber;

            // 1 sends callout 2's mask; 0 and any other value send callout 1's mask under the
            // number given.
            switch(calloutNumber)
            {
                case 0:
                default:
                    position += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(GetCalloutEnabledFiles1(), commandArray, position);
                    break;

                case 1:
                    position += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(GetCalloutEnabledFiles2(), commandArray, position);
                    break;
            }
            
        }
    }
}
