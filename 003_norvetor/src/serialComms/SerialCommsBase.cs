using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Text;

namespace serialComms
{
    // The serial protocol as this class speaks it (the replies and the checksum are fixed here,
    // the commands by GCRLoggerSerialComms and GCRUploadCommandStringBuilder):
    //  * Frame, both ways: 41 41 | device | type | address u32 | length u32 | data | cs0 cs1 | 43 43
    //    (little-endian). Commands are preceded by the wake-up dots and "GMRG"/"SILO". Every byte
    //    between the two sync bytes and the two end bytes that is 41, 43 or 45 is sent as 45 and
    //    the byte plus 0x10.
    //  * Checksum: CRC-16 (reflected polynomial 0xA001, start 0, as the GPRS files) over the
    //    unescaped bytes from the device address to the end of the data; cs0 is the low byte.
    //  * Reply to a command: one or more frames; type 0 carries header bytes (the belvozo,
    //    talvovik and channel headers, file headers, syririo, telemetry header, pritalix, and the
    //    file header that ends an 'a' or 'd' reply), type 1 recorded data; address is the offset
    //    of the frame's data in the reply; a frame of length 0 ends the reply.
    //  * Ack/nack (AckNackLogger): the PC answers each reply frame with 06, or 15 when its framing
    //    or checksum is bad, and the logger sends that frame again. The logger answers a command
    //    it cannot check with 15 and the PC sends it again. 'w' and 'b' are answered with the
    //    command letter; the PC then sends the upload packet in blocks of
    //    mGCRBinaryMaxUploadBlockByteCount bytes, the logger acks each block with 06 and the last
    //    one only when the packet's checksum is good, else 15 and the PC sends the packet again.
    //    Three tries each, then RXCRC or TXRetryError.
    //  * The reply is kept in the download file (GetDownloadFilename), each frame as its 10-byte
    //    header (GCRRxBinaryDataHeaderBlock) and data; a stored modem reply is the file's text.
    //  * Recorded data: 16-bit little-endian samples ("flags size"; a word equal to the file's
    //    default data size is a marker, not a sample); "fixed size" the same, with 32-bit samples
    //    where 16 bits are too small; "MSB size" one byte (top bit clear, 7-bit value) or two
    //    bytes (top bit set, 15-bit value, high byte first). Bazooka, DG3, GPS and transient files
    //    hold recordings, each a 64-byte recording header (see ReadRecordingHeader) and its 16-bit
    //    samples.

    /// <summary>
    /// Base of the serial stack: opens and drives the port from a timer on the caller's thread,
    /// sends command packets, receives and checks the replies and decodes them for the callers.
    /// The progress and finish callbacks are overridden by the classes above it.
    /// </summary>
    public class SerialCommsBase
    {
        /// <summary>
        /// One recording of a transient file.
        /// </summary>
        public struct TransientRecordingDataStruct
        {
            public int startYear;
            public int startMonth;
            public int startDay;
            public int startHour;
            public int startMin;
            public int startSec;
            public int startmSec;
            public byte loggingRateMode;
            public byte loggingRate;
            public bool gprsParametersValid;
            public int gpsLoggerTimeHours;
            public int gpsLoggerTimeMinutes;
            public int gpsLoggerTimeSeconds;
            public int gpsUTCTimeHours;
            public int gpsUTCTimeMinutes;
            public int gpsUTCTimeSeconds;
            public short gpsTimeDifference50micros;
            public short timeDrift10SecondsMicroSeconds;
            public byte latitude0, latitude1, latitude2, latitude3, latitude4, latitude5, latitude6, latitude7, latitude8, latitude9, latitude10;
            public byte northSouth;
            public byte longitude0, longitude1, longitude2, longitude3, longitude4, longitude5, longitude6, longitude7, longitude8, longitude9, longitude10, longitude11;
            public byte eastWest;
            public double[] data;
        }

        /// <summary>
        /// One recording of a Bazooka, DG3 or GPS file.
        /// </summary>
        public struct BazookaRecordingDataStruct
        {
            public string identity;
            public int startYear;
            public int startMonth;
            public int startDay;
            public int startHour;
            public int startMin;
            public int startSec;
            public byte loggingRateMode;
            public byte loggingRateValue;
            public bool gprsParametersValid;
            public int gpsLoggerTimeHours;
            public int gpsLoggerTimeMinutes;
            public int gpsLoggerTimeSeconds;
            public int gpsUTCTimeHours;
            public int gpsUTCTimeMinutes;
            public int gpsUTCTimeSeconds;
            public short gpsTimeDifference50micros;
            public short timeDrift10SecondsMicroSeconds;
            public byte latitude0, latitude1, latitude2, latitude3, latitude4, latitude5, latitude6, latitude7, latitude8, latitude9, latitude10;
            public byte northSouth;
            public byte longitude0, longitude1, longitude2, longitude3, longitude4, longitude5, longitude6, longitude7, longitude8, longitude9, longitude10, longitude11;
            public byte eastWest;
            public double[] data;
        }

        private const int maxRetries = 3;
        private const int timerInterval = 10;
        private const int modemCommandTimeout = 2;
        private const int plusPlusPlusGuardTime = 1100;
        private const int recordingHeaderSize = 64;
        private const byte headerBlockType = 0;
        private const byte dataBlockType = 1;

        public CommsResult mCommsResult;
        public int mGCRBinaryMaxUploadBlockByteCount;
        public bool mIsBootLoaderUpload;

        private SerialPort mSerialPort;
        private System.Windows.Forms.Timer mTimer;
        private string mDownloadFilename;
        private CommandSequence mCommandSequence;
        private RxDataFormat mRxDataFormat;
        private Timeouts mTimeouts;
        private AckNackComms mAckNack;
        private ModemResponse mModemResponse;
        private AckNackModes mTxAckNack;
        private AckNackModes mRxAckNack;
        private byte[] mCommandData;
        private int mCommandLength;
        private int mCommandPosition;
        private int mTimeDelayBetweenChars;
        private int mEchoLength;
        private int mRetryCount;
        private int mTxDataPosition;
        private int mTxBlockLength;
        private bool mModemCommand;
        private List<byte> mRxBuffer;
        private List<byte> mRxFrame;
        private bool mRxInFrame;
        private List<GCRRxBinaryBlock> mRxBlocks;
        private long mRxExpectedAddress;
        private Stopwatch mClock;
        private long mStepStartTime;
        private long mLastActivityTime;
        private long mCommandStartTime;
        private long mLastCharTime;

        public SerialCommsBase(int autoAbortTimeoutSeconds)
        {
            mCommsResult = CommsResult.OK;
            mGCRBinaryMaxUploadBlockByteCount = 256;
            mIsBootLoaderUpload = false;
            mDownloadFilename = "";
            mCommandSequence = new CommandSequence();
            mRxDataFormat = new RxDataFormat();
            mTimeouts = new Timeouts();
            mTimeouts.AutoAbortTimeoutPeriod = autoAbortTimeoutSeconds * 1000L;
            mAckNack = new AckNackComms();
            mAckNack.AckString = new byte[] { 0x06 };
            mAckNack.NackString = new byte[] { 0x15 };
            mAckNack.AckStringLength = 1;
            mAckNack.NackStringLength = 1;
            mModemResponse = new ModemResponse();
            mRxBuffer = new List<byte>();
            mRxFrame = new List<byte>();
            mRxBlocks = new List<GCRRxBinaryBlock>();
            mClock = Stopwatch.StartNew();
        }

        #region Callbacks
        public virtual void InitialiseProgressBar(int blocksExpected)
        {
        }

        public virtual int GetProgressBarCurrentPosition()
        {
            return 0;
        }

        public virtual int GetProgressBarMaxPosition()
        {
            return 0;
        }

        public virtual void UpdateProgressBarSending()
        {
        }

        public virtual void UpdateProgressBarReceiving()
        {
        }

        public virtual void UpdateProgressBarReceivingPartial(int partialDivisionsInBlock)
        {
        }

        public virtual void UpdateProgressBarSendingPartial(int partialDivisionsInBlock)
        {
        }

        /// <summary>
        /// Called on the timer's thread when a command packet has ended; mCommsResult tells how.
        /// </summary>
        public virtual void CommsFinished()
        {
        }
        #endregion

        #region Port
        /// <summary>
        /// Opens the port named in the settings (the direct port), or the first FTDI port found
        /// when autoDetectFTDIPort is set and one is there.
        /// </summary>
        public CommsResult InitComms(int baudRate, bool autoDetectFTDIPort, bool dtrEnable, bool rtsEnable)
        {
            string portName = ConfigurationStore.Configuration.GetInstance().GetScorpionDirectPortName();
            if (autoDetectFTDIPort)
            {
                List<string> ftdiPorts = FTDIPortManager.AutoDetectFTDIPorts();
                if (ftdiPorts.Count > 0)
                {
                    portName = ftdiPorts[0];
                }
            }
            return InitComms(portName, baudRate, dtrEnable, rtsEnable);
        }

        public CommsResult InitComms(string portName, int baudRate, bool dtrEnable, bool rtsEnable)
        {
            mCommsResult = CommsResult.OK;
            try
            {
                mSerialPort = new SerialPort(portName, baudRate, Parity.None, 8, StopBits.One);
                mSerialPort.Handshake = Handshake.None;
                mSerialPort.DtrEnable = dtrEnable;
                mSerialPort.RtsEnable = rtsEnable;
                mSerialPort.Open();
            }
            catch (Exception)
            {
                mSerialPort = null;
                mCommsResult = CommsResult.OpenPortError;
                return mCommsResult;
            }

            // One download file per port, so ports used at the same time keep their replies apart.
            mDownloadFilename = Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.TempComFolder,
                                    "Download_" + Path.GetFileName(portName) + ".bin");
            mTimer = new System.Windows.Forms.Timer();
            mTimer.Interval = timerInterval;
            mTimer.Tick += new EventHandler(OnTimerTick);
            return mCommsResult;
        }

        public void Close()
        {
            DisableTimer();
            if (mSerialPort != null)
            {
                if (mSerialPort.IsOpen)
                {
                    mSerialPort.Close();
                }
                mSerialPort = null;
            }
        }

        public void DisableTimer()
        {
            if (mTimer != null)
            {
                mTimer.Enabled = false;
            }
        }

        /// <summary>
        /// Releases the timer once the session is over.
        /// </summary>
        public void Finished()
        {
            if (mTimer != null)
            {
                mTimer.Enabled = false;
                mTimer.Dispose();
                mTimer = null;
            }
        }

        /// <summary>
        /// Ends the packet in progress with Aborted; nothing happens when none is running.
        /// </summary>
        public void Abort()
        {
            if ((mTimer != null) && mTimer.Enabled)
            {
                FinishCommand(CommsResult.Aborted);
            }
        }

        public CommsResult GetResult()
        {
            return mCommsResult;
        }

        public string GetDownloadFilename()
        {
            return mDownloadFilename;
        }

        public void WriteCommPort(byte[] data, int offset, int count)
        {
            mSerialPort.Write(data, offset, count);
        }

        public void FlushRXBuffer()
        {
            mSerialPort.DiscardInBuffer();
            mRxBuffer.Clear();
        }
        #endregion

        #region Sending
        public void SendCommandPacket(byte[] commandData, int commandLength, AckNackModes txAckNack, AckNackModes rxAckNack,
                                      RxDataFormat rxDataFormat, int address, int rxTimeout, int blockCount, int timeDelayBetweenChars)
        {
            StartCommandPacket(commandData, commandLength, txAckNack, rxAckNack, rxDataFormat, rxTimeout, blockCount, timeDelayBetweenChars, 0);
        }

        public void SendCommandPacket(string commandString, int commandLength, AckNackModes txAckNack, AckNackModes rxAckNack,
                                      RxDataFormat rxDataFormat, int address, int rxTimeout, int blockCount, int timeDelayBetweenChars, long timeDelayMillisecs)
        {
            StartCommandPacket(Encoding.ASCII.GetBytes(commandString), commandLength, txAckNack, rxAckNack, rxDataFormat, rxTimeout, blockCount, timeDelayBetweenChars, timeDelayMillisecs);
        }

        public void SendModemCommandPacket(string modemCommand, int commandLength, int timeout, int echoLength)
        {
            SendModemCommandPacket(modemCommand, commandLength, timeout, echoLength, 0);
        }

        /// <summary>
        /// Sends an AT command line and waits for its result code; echoLength characters of echo
        /// before the result are passed over, and extraDelay milliseconds are waited after it.
        /// </summary>
        public void SendModemCommandPacket(string modemCommand, int commandLength, int timeout, int echoLength, int extraDelay)
        {
            if (extraDelay > 0)
            {
                StartModemCommand(modemCommand, commandLength, timeout, echoLength,
                    new CommModeTypes[] { CommModeTypes.CommodeWriteModemCommandString, CommModeTypes.CommodeReceiveModemResponse, CommModeTypes.CommodeCommsWait, CommModeTypes.CommodeCommsFinished },
                    new long[] { 0, 0, extraDelay, 0 });
            }
            else
            {
                StartModemCommand(modemCommand, commandLength, timeout, echoLength,
                    new CommModeTypes[] { CommModeTypes.CommodeWriteModemCommandString, CommModeTypes.CommodeReceiveModemResponse, CommModeTypes.CommodeCommsFinished },
                    new long[] { 0, 0, 0 });
            }
        }

        /// <summary>
        /// As SendModemCommandPacket, and the modem's whole reply is written to the download file.
        /// </summary>
        public void SendModemCommandAndStoreResult(string modemCommand, int commandLength, int timeout, int echoLength)
        {
            StartModemCommand(modemCommand, commandLength, timeout, echoLength,
                new CommModeTypes[] { CommModeTypes.CommodeWriteModemCommandString, CommModeTypes.CommodeStoreModemResponse, CommModeTypes.CommodeCommsFinished },
                new long[] { 0, 0, 0 });
        }

        /// <summary>
        /// Sends the escape "+++" between two guard times to bring a connected modem back to
        /// command mode; the OK is waited for only when asked.
        /// </summary>
        public void ModemSendPlusPlusPlus(bool waitForResponse)
        {
            byte[] plusPlusPlus = Encoding.ASCII.GetBytes("+++");
            RxDataFormat rxDataFormat = new RxDataFormat();
            rxDataFormat.CommandType = CommandTypes.TxModemCommandRxModemResponse;
            PrepareCommand(plusPlusPlus, plusPlusPlus.Length, AckNackModes.AckNackOff, AckNackModes.AckNackOff, rxDataFormat, modemCommandTimeout, 1, 0);
            mModemCommand = true;
            if (waitForResponse)
            {
                StartSequence(new CommModeTypes[] { CommModeTypes.CommodeCommsWait, CommModeTypes.CommodeWriteCommandString, CommModeTypes.CommodeCommsWait, CommModeTypes.CommodeReceiveModemResponse, CommModeTypes.CommodeCommsFinished },
                    new long[] { plusPlusPlusGuardTime, 0, plusPlusPlusGuardTime, 0, 0 });
            }
            else
            {
                StartSequence(new CommModeTypes[] { CommModeTypes.CommodeCommsWait, CommModeTypes.CommodeWriteCommandString, CommModeTypes.CommodeCommsWait, CommModeTypes.CommodeCommsFinished },
                    new long[] { plusPlusPlusGuardTime, 0, plusPlusPlusGuardTime, 0 });
            }
        }

        private void StartCommandPacket(byte[] commandData, int commandLength, AckNackModes txAckNack, AckNackModes rxAckNack,
                                        RxDataFormat rxDataFormat, int rxTimeout, int blockCount, int timeDelayBetweenChars, long timeDelayMillisecs)
        {
            CommModeTypes[] modes;
            PrepareCommand(commandData, commandLength, txAckNack, rxAckNack, rxDataFormat, rxTimeout, blockCount, timeDelayBetweenChars);
            mModemCommand = false;
            switch (rxDataFormat.CommandType)
            {
                case CommandTypes.TxWait:
                    modes = new CommModeTypes[] { CommModeTypes.CommodeCommsWait, CommModeTypes.CommodeCommsFinished };
                    break;
                case CommandTypes.TxCommandRxText:
                    modes = new CommModeTypes[] { CommModeTypes.CommodeWriteCommandString, CommModeTypes.CommodeReceiveTextBlock, CommModeTypes.CommodeCommsFinished };
                    break;
                case CommandTypes.TxCommandRxChar:
                    modes = new CommModeTypes[] { CommModeTypes.CommodeWriteCommandString, CommModeTypes.CommodeReceiveResponseChar, CommModeTypes.CommodeCommsFinished };
                    break;
                case CommandTypes.TxCommandRxGCRBinary:
                    modes = new CommModeTypes[] { CommModeTypes.CommodeWriteCommandString, CommModeTypes.CommodeReceiveGCRBinaryFrame, CommModeTypes.CommodeCommsFinished };
                    break;
                case CommandTypes.TxCommandRxGCRBinaryCharTGCRXBinary:
                    modes = new CommModeTypes[] { CommModeTypes.CommodeWriteCommandString, CommModeTypes.CommodeReceiveGCRBinaryResponseChar, CommModeTypes.CommodeWriteGCRBinaryData, CommModeTypes.CommodeCommsFinished };
                    break;
                case CommandTypes.TxCommand:
                default:
                    modes = new CommModeTypes[] { CommModeTypes.CommodeWriteCommandString, CommModeTypes.CommodeCommsFinished };
                    break;
            }
            long[] waits = new long[modes.Length];
            waits[0] = timeDelayMillisecs;
            StartSequence(modes, waits);
        }

        private void StartModemCommand(string modemCommand, int commandLength, int timeout, int echoLength, CommModeTypes[] modes, long[] waits)
        {
            byte[] commandData = Encoding.ASCII.GetBytes(modemCommand.Substring(0, commandLength) + "\r");
            RxDataFormat rxDataFormat = new RxDataFormat();
            rxDataFormat.CommandType = CommandTypes.TxModemCommandRxModemResponse;
            PrepareCommand(commandData, commandData.Length, AckNackModes.AckNackOff, AckNackModes.AckNackOff, rxDataFormat, timeout, 1, 0);
            mModemCommand = true;
            mEchoLength = echoLength;
            StartSequence(modes, waits);
        }

        private void PrepareCommand(byte[] commandData, int commandLength, AckNackModes txAckNack, AckNackModes rxAckNack,
                                    RxDataFormat rxDataFormat, int rxTimeout, int blockCount, int timeDelayBetweenChars)
        {
            mCommandData = commandData;
            mCommandLength = commandLength;
            mTxAckNack = txAckNack;
            mRxAckNack = rxAckNack;
            mRxDataFormat = rxDataFormat;
            mTimeDelayBetweenChars = timeDelayBetweenChars;
            mEchoLength = 0;
            // The receive timeout is given per block, so a reply of many blocks may take longer.
            mTimeouts.TimeoutPeriod = rxTimeout * 1000 * Math.Max(blockCount, 1);
            mRetryCount = 0;
            mCommsResult = CommsResult.OK;
            InitialiseProgressBar(blockCount);
        }

        private void StartSequence(CommModeTypes[] modes, long[] waits)
        {
            mCommandSequence.CommandSequenceString = modes;
            mCommandSequence.WaitTimeMilliSecs = waits;
            mCommandStartTime = mClock.ElapsedMilliseconds;
            RestartSequence();
            mTimer.Enabled = true;
        }

        /// <summary>
        /// Starts the packet again from its first step, as after a nack.
        /// </summary>
        private void RestartSequence()
        {
            mCommandSequence.CommandSequencePointer = 0;
            mCommandSequence.CommsMode = mCommandSequence.CommandSequenceString[0];
            mCommandPosition = 0;
            mTxDataPosition = 0;
            mRxBuffer.Clear();
            mRxFrame.Clear();
            mRxInFrame = false;
            mRxBlocks.Clear();
            mRxExpectedAddress = 0;
            mModemResponse.Buffer = null;
            mModemResponse.Position = 0;
            mModemResponse.Number = -1;
            mStepStartTime = mClock.ElapsedMilliseconds;
            mLastActivityTime = mStepStartTime;
            mLastCharTime = 0;
        }

        private void NextStep()
        {
            mCommandSequence.CommandSequencePointer++;
            mCommandSequence.CommsMode = mCommandSequence.CommandSequenceString[mCommandSequence.CommandSequencePointer];
            mStepStartTime = mClock.ElapsedMilliseconds;
            mLastActivityTime = mStepStartTime;
        }

        /// <summary>
        /// Counts a nack or a bad frame; past the limit the packet ends with the given result.
        /// </summary>
        private bool RetryAllowed(CommsResult failure)
        {
            mRetryCount++;
            if (mRetryCount >= maxRetries)
            {
                FinishCommand(failure);
                return false;
            }
            return true;
        }

        private void FinishCommand(CommsResult result)
        {
            mCommsResult = result;
            DisableTimer();
            CommsFinished();
        }
        #endregion

        #region Timer
        private void OnTimerTick(object sender, EventArgs e)
        {
            if ((mSerialPort == null) || !mTimer.Enabled)
            {
                return;
            }
            long now = mClock.ElapsedMilliseconds;
            if ((mTimeouts.AutoAbortTimeoutPeriod > 0) && ((now - mCommandStartTime) > mTimeouts.AutoAbortTimeoutPeriod))
            {
                FinishCommand(CommsResult.Aborted);
                return;
            }

            int available = mSerialPort.BytesToRead;
            if (available > 0)
            {
                byte[] received = new byte[available];
                int count = mSerialPort.Read(received, 0, available);
                for (int i = 0; i < count; i++)
                {
                    mRxBuffer.Add(received[i]);
                }
                mLastActivityTime = now;
            }

            ProcessCommsState(now);
            mTimeouts.TimeoutCount = (int)(mClock.ElapsedMilliseconds - mLastActivityTime);

            if ((mTimer != null) && mTimer.Enabled && IsReceiving() && (mTimeouts.TimeoutCount > mTimeouts.TimeoutPeriod))
            {
                FinishCommand(mModemCommand ? CommsResult.ModemTimeout : CommsResult.Timeout);
            }
        }

        private bool IsReceiving()
        {
            switch (mCommandSequence.CommsMode)
            {
                case CommModeTypes.CommodeCommsWait:
                case CommModeTypes.CommodeWriteCommandString:
                case CommModeTypes.CommodeWriteModemCommandString:
                case CommModeTypes.CommodeWriteGCRBinaryData:
                case CommModeTypes.CommodeCommsFinished:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Runs the steps of the packet as far as the bytes received so far allow.
        /// </summary>
        private void ProcessCommsState(long now)
        {
            for (;;)
            {
                if ((mTimer == null) || !mTimer.Enabled)
                {
                    return;
                }
                switch (mCommandSequence.CommsMode)
                {
                    case CommModeTypes.CommodeCommsWait:
                        if ((now - mStepStartTime) < mCommandSequence.WaitTimeMilliSecs[mCommandSequence.CommandSequencePointer])
                        {
                            return;
                        }
                        NextStep();
                        break;

                    case CommModeTypes.CommodeWriteCommandString:
                    case CommModeTypes.CommodeWriteModemCommandString:
                        if (mTimeDelayBetweenChars <= 0)
                        {
                            WriteCommPort(mCommandData, 0, mCommandLength);
                            UpdateProgressBarSending();
                        }
                        else
                        {
                            // One character at a time, the given delay apart (the wake-up dots).
                            if ((now - mLastCharTime) < mTimeDelayBetweenChars)
                            {
                                return;
                            }
                            WriteCommPort(mCommandData, mCommandPosition, 1);
                            UpdateProgressBarSendingPartial(mCommandLength);
                            mCommandPosition++;
                            mLastCharTime = now;
                            if (mCommandPosition < mCommandLength)
                            {
                                return;
                            }
                        }
                        NextStep();
                        break;

                    case CommModeTypes.CommodeReceiveResponseChar:
                    case CommModeTypes.CommodeReceiveGCRBinaryResponseChar:
                        if (mRxBuffer.Contains(mRxDataFormat.ReceiveChar))
                        {
                            mRxBuffer.RemoveRange(0, mRxBuffer.IndexOf(mRxDataFormat.ReceiveChar) + 1);
                            NextStep();
                        }
                        else if ((mTxAckNack == AckNackModes.AckNackLogger) && mRxBuffer.Contains(mAckNack.NackString[0]))
                        {
                            if (!RetryAllowed(CommsResult.TXRetryError))
                            {
                                return;
                            }
                            RestartSequence();
                        }
                        else
                        {
                            return;
                        }
                        break;

                    case CommModeTypes.CommodeReceiveTextBlock:
                        if (Encoding.ASCII.GetString(mRxBuffer.ToArray()).IndexOf(mRxDataFormat.ReceiveText) < 0)
                        {
                            return;
                        }
                        NextStep();
                        break;

                    case CommModeTypes.CommodeReceiveModemResponse:
                    case CommModeTypes.CommodeStoreModemResponse:
                        {
                            CommsResult modemResult;
                            if (!ReceiveModemResponse(out modemResult))
                            {
                                return;
                            }
                            if (mCommandSequence.CommsMode == CommModeTypes.CommodeStoreModemResponse)
                            {
                                File.WriteAllBytes(mDownloadFilename, mModemResponse.Buffer);
                            }
                            if (modemResult != CommsResult.OK)
                            {
                                FinishCommand(modemResult);
                                return;
                            }
                            NextStep();
                        }
                        break;

                    case CommModeTypes.CommodeReceiveGCRBinaryFrame:
                        if (!ReceiveGCRBinaryFrames())
                        {
                            return;
                        }
                        NextStep();
                        break;

                    case CommModeTypes.CommodeWriteGCRBinaryData:
                        mTxBlockLength = Math.Min(mGCRBinaryMaxUploadBlockByteCount, mRxDataFormat.TxDataLength - mTxDataPosition);
                        WriteCommPort(mRxDataFormat.TxData, mTxDataPosition, mTxBlockLength);
                        if (mTxAckNack == AckNackModes.AckNackLogger)
                        {
                            mCommandSequence.CommsMode = CommModeTypes.CommodeReceiveGCRBinaryAckNack;
                            mLastActivityTime = now;
                        }
                        else
                        {
                            mTxDataPosition += mTxBlockLength;
                            UpdateProgressBarSending();
                            if (mTxDataPosition >= mRxDataFormat.TxDataLength)
                            {
                                NextStep();
                            }
                        }
                        break;

                    case CommModeTypes.CommodeReceiveGCRBinaryAckNack:
                        if (mRxBuffer.Count == 0)
                        {
                            return;
                        }
                        if (mRxBuffer[0] == mAckNack.AckString[0])
                        {
                            mTxDataPosition += mTxBlockLength;
                            UpdateProgressBarSending();
                            if (mTxDataPosition >= mRxDataFormat.TxDataLength)
                            {
                                mRxBuffer.RemoveAt(0);
                                NextStep();
                                break;
                            }
                        }
                        else if (mRxBuffer[0] == mAckNack.NackString[0])
                        {
                            if (!RetryAllowed(CommsResult.TXRetryError))
                            {
                                return;
                            }
                            // A rejected packet is sent again from its first block.
                            mTxDataPosition = 0;
                        }
                        mRxBuffer.RemoveAt(0);
                        mCommandSequence.CommsMode = CommModeTypes.CommodeWriteGCRBinaryData;
                        break;

                    case CommModeTypes.CommodeCommsFinished:
                    default:
                        FinishCommand(CommsResult.OK);
                        return;
                }
            }
        }
        #endregion

        #region Receiving
        /// <summary>
        /// Gathers the modem's text until a final result line; false while it is still coming.
        /// </summary>
        private bool ReceiveModemResponse(out CommsResult modemResult)
        {
            modemResult = CommsResult.OK;
            if (mRxBuffer.Count > 0)
            {
                List<byte> text = new List<byte>();
                if (mModemResponse.Buffer != null)
                {
                    text.AddRange(mModemResponse.Buffer);
                }
                text.AddRange(mRxBuffer);
                mRxBuffer.Clear();
                mModemResponse.Buffer = text.ToArray();
            }
            if (mModemResponse.Buffer == null)
            {
                return false;
            }

            string response = Encoding.ASCII.GetString(mModemResponse.Buffer);
            // The echo of the command line, when the modem still echoes, is no reply.
            string command = Encoding.ASCII.GetString(mCommandData, 0, mCommandLength);
            if ((mEchoLength > 0) && (mModemResponse.Position == 0) && response.StartsWith(command.Substring(0, Math.Min(mEchoLength, command.Length))))
            {
                mModemResponse.Position = (short)Math.Min(mEchoLength, command.Length);
            }

            int lineStart = mModemResponse.Position;
            for (int i = lineStart; i < response.Length; i++)
            {
                if ((response[i] == '\r') || (response[i] == '\n'))
                {
                    string line = response.Substring(lineStart, i - lineStart).Trim();
                    lineStart = i + 1;
                    if (GetModemResultCode(line, out modemResult))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Reads a result line in numeric (V0) or verbose (V1) form; other lines are not results.
        /// </summary>
        private bool GetModemResultCode(string line, out CommsResult modemResult)
        {
            modemResult = CommsResult.OK;
            switch (line)
            {
                case "0":
                case "OK":
                    mModemResponse.Number = 0;
                    return true;
                case "1":
                    mModemResponse.Number = 1;
                    return true;
                case "2":
                case "RING":
                    mModemResponse.Number = 2;
                    modemResult = CommsResult.ModemUnexpectedRingError;
                    return true;
                case "3":
                case "6":
                case "7":
                case "8":
                case "NO CARRIER":
                case "NO DIALTONE":
                case "BUSY":
                case "NO ANSWER":
                    mModemResponse.Number = 3;
                    modemResult = CommsResult.ModemNoCarrier;
                    return true;
                case "4":
                case "ERROR":
                    mModemResponse.Number = 4;
                    modemResult = CommsResult.ModemCommandError;
                    return true;
            }
            if (line.StartsWith("CONNECT"))
            {
                mModemResponse.Number = 1;
                return true;
            }
            if (line.StartsWith("+CMS ERROR") || line.StartsWith("+CME ERROR"))
            {
                mModemResponse.Number = 4;
                modemResult = CommsResult.ModemCommandError;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Takes reply frames out of the received bytes, acks or nacks each one and keeps the good
        /// ones; true once the empty frame that ends the reply has come and been stored.
        /// </summary>
        private bool ReceiveGCRBinaryFrames()
        {
            while (mRxBuffer.Count > 0)
            {
                byte rxByte = mRxBuffer[0];
                mRxBuffer.RemoveAt(0);
                if (!mRxInFrame)
                {
                    if ((rxByte == 0x41) && (mRxFrame.Count == 1) && (mRxFrame[0] == 0x41))
                    {
                        mRxInFrame = true;
                        mRxFrame.Clear();
                    }
                    else if ((rxByte == mAckNack.NackString[0]) && (mRxBlocks.Count == 0) && (mTxAckNack == AckNackModes.AckNackLogger))
                    {
                        // The logger could not read the command: send it again.
                        if (RetryAllowed(CommsResult.TXRetryError))
                        {
                            RestartSequence();
                        }
                        return false;
                    }
                    else
                    {
                        mRxFrame.Clear();
                        mRxFrame.Add(rxByte);
                    }
                    continue;
                }
                if (rxByte != 0x43)
                {
                    mRxFrame.Add(rxByte);
                    continue;
                }

                // End of the frame (the second end byte is passed over while looking for the next).
                mRxInFrame = false;
                byte[] frame = Unescape(mRxFrame);
                mRxFrame.Clear();
                GCRRxBinaryBlock block = new GCRRxBinaryBlock();
                bool frameOK = frame.Length >= 12;
                if (frameOK)
                {
                    byte checksum0 = 0, checksum1 = 0;
                    block.Info = new GCRRxBinaryDataHeaderBlock();
                    block.Info.Deserialize(new BinaryReader(new MemoryStream(frame, 0, 10)));
                    CalculateGCRBinaryChecksum(frame, 0, frame.Length - 2, ref checksum1, ref checksum0, false);
                    frameOK = (block.Info.Length == frame.Length - 12) && (checksum0 == frame[frame.Length - 2]) && (checksum1 == frame[frame.Length - 1]);
                }
                if (!frameOK)
                {
                    if (mRxAckNack != AckNackModes.AckNackLogger)
                    {
                        FinishCommand(CommsResult.RXCRC);
                        return false;
                    }
                    WriteCommPort(mAckNack.NackString, 0, mAckNack.NackStringLength);
                    if (!RetryAllowed(CommsResult.RXCRC))
                    {
                        return false;
                    }
                    continue;
                }
                if (mRxAckNack == AckNackModes.AckNackLogger)
                {
                    WriteCommPort(mAckNack.AckString, 0, mAckNack.AckStringLength);
                }
                mRetryCount = 0;
                if (block.Info.Address < mRxExpectedAddress)
                {
                    // Sent again because our ack was lost: already kept.
                    continue;
                }
                if (block.Info.Address > mRxExpectedAddress)
                {
                    FinishCommand(CommsResult.RXBlockAddressError);
                    return false;
                }
                block.Data = new byte[block.Info.Length];
                Array.Copy(frame, 10, block.Data, 0, block.Info.Length);
                mRxBlocks.Add(block);
                mRxExpectedAddress += block.Info.Length;
                if (block.Info.Length == 0)
                {
                    WriteDownloadFile();
                    return true;
                }
                if (GetProgressBarCurrentPosition() < GetProgressBarMaxPosition())
                {
                    UpdateProgressBarReceiving();
                }
            }
            return false;
        }

        private static byte[] Unescape(List<byte> escaped)
        {
            List<byte> bytes = new List<byte>();
            for (int i = 0; i < escaped.Count; i++)
            {
                if ((escaped[i] == 0x45) && (i + 1 < escaped.Count))
                {
                    i++;
                    bytes.Add((byte)(escaped[i] - 0x10));
                }
                else
                {
                    bytes.Add(escaped[i]);
                }
            }
            return bytes.ToArray();
        }

        private void WriteDownloadFile()
        {
            using (FileStream file = new FileStream(mDownloadFilename, FileMode.Create, FileAccess.Write))
            {
                foreach (GCRRxBinaryBlock block in mRxBlocks)
                {
                    byte[] header = block.Info.Serialize();
                    file.Write(header, 0, header.Length);
                    file.Write(block.Data, 0, block.Data.Length);
                }
            }
        }

        /// <summary>
        /// The data of the download file's frames of one type, in the order received.
        /// </summary>
        private static byte[] ReadDownloadFileBlocks(string filename, byte blockType)
        {
            MemoryStream blocks = new MemoryStream();
            if (File.Exists(filename))
            {
                using (BinaryReader reader = new BinaryReader(File.OpenRead(filename)))
                {
                    GCRRxBinaryDataHeaderBlock info = new GCRRxBinaryDataHeaderBlock();
                    while ((reader.BaseStream.Position < reader.BaseStream.Length) && info.Deserialize(reader))
                    {
                        byte[] data = reader.ReadBytes(info.Length);
                        if (info.Type == blockType)
                        {
                            blocks.Write(data, 0, data.Length);
                        }
                    }
                }
            }
            return blocks.ToArray();
        }

        /// <summary>
        /// Copies size bytes of the header frames of the last reply into data. With exactSize the
        /// reply must hold exactly that many header bytes, else at least that many.
        /// </summary>
        public bool LoadGCRBinaryHeaderData(byte[] data, int size, bool exactSize)
        {
            byte[] header = ReadDownloadFileBlocks(mDownloadFilename, headerBlockType);
            if ((header.Length < size) || (exactSize && (header.Length != size)))
            {
                return false;
            }
            Array.Copy(header, data, size);
            return true;
        }
        #endregion

        #region Checksum
        /// <summary>
        /// CRC-16 over length bytes from start; with escaped set the bytes are read as sent (45 and
        /// the byte plus 0x10 count as that byte).
        /// </summary>
        public static void CalculateGCRBinaryChecksum(byte[] data, int start, int length, ref byte checksum1, ref byte checksum0, bool escaped)
        {
            ushort crc = 0;
            for (int i = start; i < (start + length); i++)
            {
                byte value = data[i];
                if (escaped && (value == 0x45) && (i + 1 < start + length))
                {
                    i++;
                    value = (byte)(data[i] - 0x10);
                }
                crc ^= value;
                for (int bit = 0; bit < 8; bit++)
                {
                    if ((crc & 0x0001) == 1)
                    {
                        crc >>= 1;
                        crc ^= 0xA001;
                    }
                    else
                    {
                        crc >>= 1;
                    }
                }
            }
            checksum0 = (byte)(crc & 0xFF);
            checksum1 = (byte)(crc >> 8);
        }
        #endregion

        #region Data decoding
        /// <summary>
        /// Flags size data: 16-bit samples; words equal to defaultDataSize are markers and left
        /// out. Returns the number of data bytes received.
        /// </summary>
        public uint GetGCRBinaryData(out double[] data, bool signedData, string filename, ushort defaultDataSize)
        {
            byte[] bytes = ReadDownloadFileBlocks(filename, dataBlockType);
            data = ReadSamples(bytes, 2, signedData, defaultDataSize);
            return (uint)bytes.Length;
        }

        /// <summary>
        /// Fixed size data: every sample the same width, 32 bits when 16 are too small for the
        /// values (dataTooSmall), else 16 bits as flags size data.
        /// </summary>
        public uint GetGCRBinaryFixedSizeData(out double[] data, bool signedData, string filename, ushort defaultDataSize, bool dataTooSmall)
        {
            byte[] bytes = ReadDownloadFileBlocks(filename, dataBlockType);
            data = ReadSamples(bytes, dataTooSmall ? 4 : 2, signedData, defaultDataSize);
            return (uint)bytes.Length;
        }

        /// <summary>
        /// MSB size data: a byte with its top bit clear is a 7-bit sample, one with it set starts a
        /// 15-bit sample whose low byte follows.
        /// </summary>
        public uint GetGCRBinaryMSBSizeData(out double[] data, bool signedData, string filename)
        {
            byte[] bytes = ReadDownloadFileBlocks(filename, dataBlockType);
            List<double> samples = new List<double>();
            int index = 0;
            while (index < bytes.Length)
            {
                int value;
                if ((bytes[index] & 0x80) == 0)
                {
                    value = bytes[index];
                    if (signedData && ((value & 0x40) != 0))
                    {
                        value -= 0x80;
                    }
                    index++;
                }
                else
                {
                    if (index + 1 >= bytes.Length)
                    {
                        break;
                    }
                    value = ((bytes[index] & 0x7F) << 8) | bytes[index + 1];
                    if (signedData && ((value & 0x4000) != 0))
                    {
                        value -= 0x8000;
                    }
                    index += 2;
                }
                samples.Add(value);
            }
            data = samples.ToArray();
            return (uint)bytes.Length;
        }

        private static double[] ReadSamples(byte[] bytes, int sampleSize, bool signedData, int markerWord)
        {
            List<double> samples = new List<double>();
            for (int index = 0; (index + sampleSize) <= bytes.Length; index += sampleSize)
            {
                if (sampleSize == 4)
                {
                    samples.Add(signedData ? (double)BitConverter.ToInt32(bytes, index) : BitConverter.ToUInt32(bytes, index));
                }
                else if (BitConverter.ToUInt16(bytes, index) != markerWord)
                {
                    samples.Add(signedData ? (double)BitConverter.ToInt16(bytes, index) : BitConverter.ToUInt16(bytes, index));
                }
            }
            return samples.ToArray();
        }

        public int GetGCRBinaryBazookaData(out BazookaRecordingDataStruct[] recordingsData, bool signedData, string filename,
                                           int[] lastDataTime, byte loggingRateMode, byte loggingRateValue, int logRateSeconds)
        {
            recordingsData = ReadRecordings(ReadDownloadFileBlocks(filename, dataBlockType), signedData, lastDataTime, loggingRateMode, loggingRateValue, logRateSeconds);
            return recordingsData.Length;
        }

        public int GetGCRBinaryDG3Data(out BazookaRecordingDataStruct[] recordingsData, bool signedData, string filename,
                                       int[] lastDataTime, byte loggingRateMode, byte loggingRateValue, int logRateSeconds)
        {
            recordingsData = ReadRecordings(ReadDownloadFileBlocks(filename, dataBlockType), signedData, lastDataTime, loggingRateMode, loggingRateValue, logRateSeconds);
            return recordingsData.Length;
        }

        public int GetGCRBinaryGPSData(out BazookaRecordingDataStruct[] recordingsData, bool signedData, string filename,
                                       int[] lastDataTime, byte loggingRateMode, byte loggingRateValue, int logRateSeconds)
        {
            recordingsData = ReadRecordings(ReadDownloadFileBlocks(filename, dataBlockType), signedData, lastDataTime, loggingRateMode, loggingRateValue, logRateSeconds);
            return recordingsData.Length;
        }

        public int GetGCRBinaryTransientData(out TransientRecordingDataStruct[] recordingsData, bool signedData, string filename)
        {
            byte[] bytes = ReadDownloadFileBlocks(filename, dataBlockType);
            ushort[] words = new ushort[bytes.Length / 2];
            for (int index = 0; index < words.Length; index++)
            {
                words[index] = BitConverter.ToUInt16(bytes, index * 2);
            }
            return ExtractSYBEVANBinaryTransientData(ref words, out recordingsData);
        }

        /// <summary>
        /// Splits a transient file, as 16-bit words, into its recordings.
        /// </summary>
        public static int ExtractSYBEVANBinaryTransientData(ref ushort[] words, out TransientRecordingDataStruct[] recordingsData)
        {
            byte[] bytes = new byte[words.Length * 2];
            for (int index = 0; index < words.Length; index++)
            {
                bytes[index * 2] = (byte)(words[index] & 0xFF);
                bytes[index * 2 + 1] = (byte)(words[index] >> 8);
            }
            List<TransientRecordingDataStruct> recordings = new List<TransientRecordingDataStruct>();
            int position = 0;
            BazookaRecordingDataStruct recording;
            int startmSec;
            while (ReadRecordingHeader(bytes, ref position, true, out recording, out startmSec))
            {
                // The same header, with the millisecond start kept and the rate value as its rate.
                object transient = new TransientRecordingDataStruct();
                foreach (System.Reflection.FieldInfo field in typeof(TransientRecordingDataStruct).GetFields())
                {
                    System.Reflection.FieldInfo source = typeof(BazookaRecordingDataStruct).GetField(field.Name);
                    if (source != null)
                    {
                        field.SetValue(transient, source.GetValue(recording));
                    }
                }
                TransientRecordingDataStruct transientRecording = (TransientRecordingDataStruct)transient;
                transientRecording.startmSec = startmSec;
                transientRecording.loggingRate = recording.loggingRateValue;
                recordings.Add(transientRecording);
            }
            recordingsData = recordings.ToArray();
            return recordingsData.Length;
        }

        /// <summary>
        /// Recordings without their own rate take the file's; without their own start time they
        /// are placed back to back so that the last one ends at the file's last data time.
        /// </summary>
        private static BazookaRecordingDataStruct[] ReadRecordings(byte[] bytes, bool signedData, int[] lastDataTime, byte loggingRateMode, byte loggingRateValue, int logRateSeconds)
        {
            List<BazookaRecordingDataStruct> recordings = new List<BazookaRecordingDataStruct>();
            int position = 0;
            BazookaRecordingDataStruct recording;
            int startmSec;
            while (ReadRecordingHeader(bytes, ref position, signedData, out recording, out startmSec))
            {
                if ((recording.loggingRateMode == 0) && (recording.loggingRateValue == 0))
                {
                    recording.loggingRateMode = loggingRateMode;
                    recording.loggingRateValue = loggingRateValue;
                }
                recordings.Add(recording);
            }

            long endTicks = timeConvert.TimeCoversions.TimeArraySMHDMYToTicks(lastDataTime);
            for (int index = recordings.Count - 1; index >= 0; index--)
            {
                recording = recordings[index];
                if (recording.startYear == 0)
                {
                    int[] startTime = new int[6];
                    endTicks -= recording.data.Length * logRateSeconds * timeConvert.TimeCoversions.tickSecond;
                    timeConvert.TimeCoversions.TicksToTimeArraySMHDMY(endTicks, startTime);
                    recording.startSec = startTime[0];
                    recording.startMin = startTime[1];
                    recording.startHour = startTime[2];
                    recording.startDay = startTime[3];
                    recording.startMonth = startTime[4];
                    recording.startYear = startTime[5];
                    recordings[index] = recording;
                }
            }
            return recordings.ToArray();
        }

        /// <summary>
        /// Reads one recording: the 64-byte header (u16 sample count, u16 year, month, day, hour,
        /// minute, second, rate mode, rate value, GPS valid, u16 milliseconds, GPS logger time
        /// h m s, GPS UTC time h m s, i16 GPS time difference, i16 time drift, latitude 11 bytes,
        /// N/S, longitude 12 bytes, E/W, identity 15 bytes) and its 16-bit samples.
        /// </summary>
        private static bool ReadRecordingHeader(byte[] bytes, ref int position, bool signedData, out BazookaRecordingDataStruct recording, out int startmSec)
        {
            recording = new BazookaRecordingDataStruct();
            startmSec = 0;
            if ((position + recordingHeaderSize) > bytes.Length)
            {
                return false;
            }
            int sampleCount = BitConverter.ToUInt16(bytes, position);
            if ((sampleCount == 0) || (sampleCount == 0xFFFF))
            {
                return false;
            }
            recording.startYear = BitConverter.ToUInt16(bytes, position + 2);
            recording.startMonth = bytes[position + 4];
            recording.startDay = bytes[position + 5];
            recording.startHour = bytes[position + 6];
            recording.startMin = bytes[position + 7];
            recording.startSec = bytes[position + 8];
            recording.loggingRateMode = bytes[position + 9];
            recording.loggingRateValue = bytes[position + 10];
            recording.gprsParametersValid = bytes[position + 11] != 0;
            startmSec = BitConverter.ToUInt16(bytes, position + 12);
            recording.gpsLoggerTimeHours = bytes[position + 14];
            recording.gpsLoggerTimeMinutes = bytes[position + 15];
            recording.gpsLoggerTimeSeconds = bytes[position + 16];
            recording.gpsUTCTimeHours = bytes[position + 17];
            recording.gpsUTCTimeMinutes = bytes[position + 18];
            recording.gpsUTCTimeSeconds = bytes[position + 19];
            recording.gpsTimeDifference50micros = BitConverter.ToInt16(bytes, position + 20);
            recording.timeDrift10SecondsMicroSeconds = BitConverter.ToInt16(bytes, position + 22);
            recording.latitude0 = bytes[position + 24];
            recording.latitude1 = bytes[position + 25];
            recording.latitude2 = bytes[position + 26];
            recording.latitude3 = bytes[position + 27];
            recording.latitude4 = bytes[position + 28];
            recording.latitude5 = bytes[position + 29];
            recording.latitude6 = bytes[position + 30];
            recording.latitude7 = bytes[position + 31];
            recording.latitude8 = bytes[position + 32];
            recording.latitude9 = bytes[position + 33];
            recording.latitude10 = bytes[position + 34];
            recording.northSouth = bytes[position + 35];
            recording.longitude0 = bytes[position + 36];
            recording.longitude1 = bytes[position + 37];
            recording.longitude2 = bytes[position + 38];
            recording.longitude3 = bytes[position + 39];
            recording.longitude4 = bytes[position + 40];
            recording.longitude5 = bytes[position + 41];
            recording.longitude6 = bytes[position + 42];
            recording.longitude7 = bytes[position + 43];
            recording.longitude8 = bytes[position + 44];
            recording.longitude9 = bytes[position + 45];
            recording.longitude10 = bytes[position + 46];
            recording.longitude11 = bytes[position + 47];
            recording.eastWest = bytes[position + 48];
            recording.identity = Encoding.ASCII.GetString(bytes, position + 49, 15).TrimEnd('\0');
            position += recordingHeaderSize;

            int dataSize = Math.Min(sampleCount * 2, bytes.Length - position);
            byte[] samples = new byte[dataSize];
            Array.Copy(bytes, position, samples, 0, dataSize);
            recording.data = ReadSamples(samples, 2, signedData, -1);
            position += dataSize;
            return true;
        }
        #endregion
    }
}
