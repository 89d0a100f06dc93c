/*
 * Drives a serial line to a logger or modem by turning each operation into a command packet for
 * the SerialCommsBase send routines. These include Hayes AT strings for setup and dialling, SMS AT
 * commands, and a timed wait. Every call uses timeouts held in fields that SetCommsTimeouts fills
 * from mPortFunction; the constructor sets them once, and they must be refreshed if the port
 * function changes. Sending an SMS takes two calls in order: SMSModemInitialiseSendSMSMessage
 * writes the AT+CMGS header, then SMSModemSendMessage sends the body ended by Ctrl-Z.
 */
using System;
using System.Runtime.InteropServices;
using System.Data;

namespace serialComms
{
    public class SerialModemCommsTransport : SerialCommsBase
    {
        public enum PortFunction
        {
            DirectConnection = 1,
            Modem = 2,
            SatelliteModem = 3,
            SMSModem = 4,
        };

        //timeouts depend on the port function
        public int mLoggerTxTimeout;
        public int mLoggerRxTimeout;
        public int mModemCommandTimeout;
        public PortFunction mPortFunction;

        public SerialModemCommsTransport(PortFunction portFunction)
            : base(3600)
        {
            mPortFunction = portFunction;
            SetCommsTimeouts();
        }

        public void SetCommsTimeouts()
        {
            // Only Modem gets the longer logger timeouts. SatelliteModem and SMSModem fall into
            // the default branch and get the direct-connection values.
            switch (mPortFunction)
            {
                case PortFunction.Modem:
                    //slow connection
                    mLoggerTxTimeout = 5;
                    mLoggerRxTimeout = 5;
                    mModemCommandTimeout = 2;
                    break;
                case PortFunction.DirectConnection:
                default:
                    //fast connection (direct connection)
                    mLoggerTxTimeout = 2;
                    mLoggerRxTimeout = 4;
                    mModemCommandTimeout = 2;
                    break;
            }
        }


        //Used to pedantically wait a number of milliseconds
        public void Wait(long timeDelayMillisecs)
        {
            // A TxWait packet carries no data bytes; the delay is passed as the last argument to
            // SendCommandPacket.
            RxDataFormat rxDataFormat = new RxDataFormat();

            rxDataFormat.TxData = null;
            rxDataFormat.TxDataLength = 0;
            rxDataFormat.TxDataFirstAddress = 0;
            rxDataFormat.CommandType = CommandTypes.TxWait;
            rxDataFormat.BytesBeforeAddressChange = 0;

            //ensure wait time is > 0 
            if (timeDelayMillisecs <= 0)
                timeDelayMillisecs = 1;

            SendCommandPacket(
                            "",
                            0,
                            AckNackModes.AckNackOff,
                            AckNackModes.AckNackOff,
                            rxDataFormat,
                            0x0000,//unused
                            mLoggerRxTimeout,
                            0,
                            0,
                            timeDelayMillisecs);
        }

        public void ModemInitialise()
        {
            //send software initialisation line, no tx end string;
            SendModemCommandPacket("ATZ", 3, mModemCommandTimeout, 0);
        }

        public void ModemSetReset()
        {
            // The default leaves auto-answer off (S0=0).
            ModemSetReset(false);
        }

        public void ModemSetReset(bool autoanswerEnabled)
        {
            // In Hayes AT syntax, E0 turns command echo off, V0 selects numeric result codes, and
            // S0=n sets the number of rings before auto-answer, with 0 turning it off.
            string modemString;

            //send software initialization string
            if (autoanswerEnabled)
                modemString = "ATE0V0S0=1";
            else
                modemString = "ATE0V0S0=0";

            //don't look for a valid response to reset, for efficiency
            SendModemCommandPacket(modemString, modemString.Length, mModemCommandTimeout, modemString.Length);
        }

        public void ModemSetAutoAnswer()
        {
            ModemSetAutoAnswer(false);
        }

        /// <summary>
        /// Changes only register S0 and leaves the echo and result-code settings made by the reset
        /// unchanged.
        /// </summary>
        public void ModemSetAutoAnswer(bool autoanswerEnabled)
        {
            string modemString;

            //send software initialization string
            if (autoanswerEnabled)
                modemString = "ATS0=1";
            else
                modemString = "ATS0=0";

            //don't look for a valid response to reset, for efficiency
            SendModemCommandPacket(modemString, modemString.Length, mModemCommandTimeout, modemString.Length);
        }

        //Default Control String set in modem settings
        public void ModemSetDefaultControlString(string modemControlString)
        {
            // The caller's string is appended after AT, so it must not carry its own AT prefix. An
            // empty string sends a bare AT.
            string modemString = "AT";
            modemString += modemControlString;
            SendModemCommandPacket(modemString, modemString.Length, mModemCommandTimeout, 0);
        }

        //User Control String set in modem settings
        public void ModemSetUserControlString(string modemControlString)
        {
            string modemString = "AT";
            modemString += modemControlString;
            SendModemCommandPacket(modemString, modemString.Length, mModemCommandTimeout, 0);
        }

        /// <summary>
        /// Uses a dial timeout of 45 and treats the modem as non-GSM.
        /// </summary>
        public void ModemDial(string callNumber, string dialOutCode, bool toneDial, bool isExtrernalLine)
        {
            ModemDial(callNumber, dialOutCode, toneDial, isExtrernalLine, 45, false);
        }

        public void ModemDial(string callNumber, string dialOutCode, bool toneDial, bool isExtrernalLine, int dialTimeout)
        {
            ModemDial(callNumber, dialOutCode, toneDial, isExtrernalLine, dialTimeout, false);
        }

        public void ModemDial(string callNumber, string dialOutCode, bool toneDial, bool isExtrernalLine, int dialTimeout, bool isGsmModem)
        {
            string modemDialString;
            
            //handle Dial Out Code (which is sometimes the same as the 1st number)
            bool dialOutCodeAlreadyPartOfCallNumber = false;
            int i;
            // The dial-out code counts as already present when it is a prefix of callNumber,
            // checked character by character. callNumber must be at least as long as dialOutCode
            // or the indexing throws. An empty code never counts as present.
            int dialOutCodeLength = dialOutCode.Length;
            if (dialOutCodeLength > 0)
            {
                dialOutCodeAlreadyPartOfCallNumber = true;
                for (i = 0; i < dialOutCodeLength; i++)
                {
                    if (callNumber[i] != dialOutCode[i])
                        dialOutCodeAlreadyPartOfCallNumber = false;
                }
            }
            
            //T=Tone/P=Pulse
            if (toneDial) modemDialString = "ATDT";
            else modemDialString = "ATDP";

            // With dialOutCode 9 and callNumber 9012345, an external line strips the prefix and
            // sends ATDT012345; otherwise the number is kept as ATDT9012345. With callNumber
            // 012345, the external case sends it unchanged and the other case prepends 9.
            if (isExtrernalLine)
            {
                if (dialOutCodeAlreadyPartOfCallNumber)
                {
                    // The array leaves room for a trailing '\0', but the string is built only from
                    // the digits after the code, so the terminator is not part of it.
                    char[] dialNumberWithoutCodeCharArray = new char[callNumber.Length + 1];
                    for (i = dialOutCodeLength; i < callNumber.Length; i++)
                    {
                        dialNumberWithoutCodeCharArray[i - dialOutCodeLength] = callNumber[i];
                    }
                    dialNumberWithoutCodeCharArray[callNumber.Length - dialOutCodeLength] = '\0';
                    modemDialString += new string(dialNumberWithoutCodeCharArray, 0, callNumber.Length - dialOutCodeLength);
                }
                else
                {
                    modemDialString += callNumber;
                }
            }
            else
            {
                if (!dialOutCodeAlreadyPartOfCallNumber)
                {
                    modemDialString += dialOutCode;
                }
                modemDialString += callNumber;
            }

            //wait additional 10 seconds greater than dial out timeout before allowing us to timeout modem response - in THIS case
            SendModemCommandPacket(modemDialString, modemDialString.Length, (dialTimeout + 10), 0, (isGsmModem ? 4000 : 2000));
        }

        public void ModemHangup()
        {
            SendModemCommandPacket("ATH0", 4, mModemCommandTimeout, 0);
        }

        /// <summary>
        /// Unlike ModemSetReset, this uses V1 for verbose text result codes, with echo and
        /// auto-answer off.
        /// </summary>
        public void SMSModemSetReset()
        {
            string lpString = "ATE0V1S0=0";
            SendModemCommandPacket(lpString, lpString.Length, mModemCommandTimeout, lpString.Length);
        }

        /// <summary>
        /// AT+CMGF=0 selects PDU mode and AT+CMGF=1 selects text mode for the SMS commands. The
        /// lengths passed are the literal string lengths.
        /// </summary>
        public void SMSModemSetPDUMode()
        {
            SendModemCommandPacket("AT+CMGF=0", 9, mModemCommandTimeout, 0);
        }

        public void SMSModemClearPDUMode()
        {
            SendModemCommandPacket("AT+CMGF=1", 9, mModemCommandTimeout, 0);
        }

        public void SMSModemCSQ()
        {
            SendModemCommandPacket("AT+CSQ", 6, mModemCommandTimeout, 0);
        }

        public void SMSModemGetServiceCentreNumber()
        {
            // AT+CSCA? asks for the SMS service centre address. Like the message list and send
            // commands, it goes through SendModemCommandAndStoreResult rather than
            // SendModemCommandPacket.
            SendModemCommandAndStoreResult("AT+CSCA?", 8, mModemCommandTimeout, 0);
        }

        public void SMSModemGetMessages()
        {
            // In PDU mode, AT+CMGL=4 lists every stored message.
            SendModemCommandAndStoreResult("AT+CMGL=4", 9, mModemCommandTimeout, 9);
        }

        public void SMSModemDeleteMessages(int messageNumber)
        {
            string modemString;
            // The message index is appended in decimal; for example, 3 gives AT+CMGD=3, which
            // deletes that stored message.
            modemString = "AT+CMGD=";
            modemString += messageNumber.ToString();
            SendModemCommandPacket(modemString, modemString.Length, mModemCommandTimeout, modemString.Length);
        }

        /// <summary>
        /// Writes AT+CMGS=&lt;length&gt; and a carriage return straight to the port without waiting
        /// for a reply, then calls FlushRXBuffer. SMSModemSendMessage must follow with the message
        /// body. Each character is cast to a byte, which keeps only its low 8 bits.
        /// </summary>
        public void SMSModemInitialiseSendSMSMessage(int length)
        {
            //send software initialisation line, no tx end string;
            string modemString;
            byte[] byteArrayData;

            modemString = "AT+CMGS=";
            modemString += length.ToString();
            modemString += "\r";

            byteArrayData = new byte[modemString.Length];
            for (int i = 0; i < modemString.Length; i++)
            {
                byteArrayData[i] = (byte)modemString[i];
            }

            WriteCommPort(byteArrayData, 0, byteArrayData.Length);
            FlushRXBuffer();
        }

        public void SMSModemSendMessage(byte[] message)
        {
            string modemString = "";

            // Each byte becomes the char with the same code, so values 0 to 255 pass through
            // unchanged. The appended 0x1A (Ctrl-Z) ends the body for AT+CMGS, and the lengths
            // passed count it. The timeout is twice that of the other modem commands.
            for (int i = 0; i < message.Length; i++)
            {
                modemString += ((char)message[i]).ToString();
            }
            modemString += "\x1A";
            SendModemCommandAndStoreResult(modemString, (message.Length + 1), mModemCommandTimeout * 2, (message.Length + 1));
        }
    }
}
