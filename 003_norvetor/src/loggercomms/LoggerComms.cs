/*
 * Runs one command session with a logger through a CommsStateMachine and a GCRComs serial
 * transport. StartComms opens the port and performs the first state. Each state sends one request;
 * StateFinished then parses the reply into shared header fields, advances the machine and performs
 * the next state, until an unhandled state ends the session with FinishOK. StateFinishedWithErrors
 * retries per-file states or ends the session with FinishError. The generic header must be read
 * before the logger header, and the file data headers before any data download, because later
 * requests are sized and addressed from them. Downloaded samples become gcrDataFileInfo records
 * written as XML under a per-logger folder.
 */
using System;
using oblaLix;
using evtaTia;
using valbeLia;
using gcrTelemetryHeader;
using ConfigurationStore;
using tormeTro;
using timeConvert;
using gcrdatabase;
using SMSBuilderDecoder;
using serialComms;
using UnitStore;

namespace loggercomms
{
    
    
    /// <summary>
    /// Holds the whole state of one session, so one instance serves one command at a time;
    /// InitialiseNewCommand can load a new command before StartComms is called again. The virtual
    /// members are hooks with empty or fixed defaults that a derived class can replace to show
    /// progress, report errors, supply names and trim data.
    /// </summary>
    public class LoggerComms
    {
        /// <summary>
        /// Transport for the session, created in StartComms with this object as its owner. It is
        /// null until StartComms runs, which is why Abort and CloseComms test it before use; nearly
        /// every state handler calls it directly without a test, so they must only run after
        /// StartComms.
        /// </summary>
        public GCRComs GcrComms;
        
        /// <summary>
        /// Built fresh from Command in every StartComms call, so each start replays the sequence
        /// from its first state. GetStateFileNumber, PerformGCRCurrentState, GCRStateFinished and
        /// the retry logic all read its current state, and the file data header step removes
        /// per-file download states from it.
        /// </summary>
        public CommsStateMachine CommState;
        
        /// <summary>
        /// Filled when the generic header state finishes, or replaced through SetTormeTro.
        /// GetNextState reads it for every state it returns, the logger and controller header steps
        /// take their byte counts from it, and every data file copies its bytes into the loggerType
        /// text, so it must be loaded before any of those run.
        /// </summary>
        private TormeTro genericHeader;
        
        /// <summary>
        /// Filled when the logger header state finishes; the file data header step then overwrites
        /// its loggerFileDataHeaders, and ProcessGCRBinaryData reloads one of them after each
        /// download. Every file number, address, rate, calibration and identity used later comes
        /// from this object.
        /// </summary>
        private ValbeLia loggerHeader;
        
        /// <summary>
        /// Set only when the controller header state runs, which GetNextState allows only when the
        /// generic header reports a controller; otherwise it stays null, and
        /// CreateDataFilePropertiesFiles checks for that before writing controller parameters.
        /// </summary>
        private EvtaTia controllerHeader;
        
        /// <summary>
        /// Set only when the telemetry header state runs; it stays null on loggers whose generic
        /// header does not report telemetry, and CreateDataFilePropertiesFiles checks both
        /// conditions before using it.
        /// </summary>
        private GCRTelemetryHeader telemetryHeader;
        
        /// <summary>
        /// Set when the alarms header state runs. A new object is assigned before either load is
        /// tried, so after that state it is non-null even if neither the full-size nor the V1-size
        /// load succeeded.
        /// </summary>
        private OblaLix alarmsHeader;
        
        /// <summary>
        /// The command being carried out. It supplies the port type, logger type, telephone number
        /// and commandStateData to StartComms and to the state handlers; the SMS delete state
        /// writes zeros back into its commandStateData array.
        /// </summary>
        public CommsStateMachine.commsCommandStruct Command;
        
        /// <summary>
        /// Private copy of the command bytes made by InitialiseNewCommand; the upload state sends
        /// all of it, using its own Length as the byte count.
        /// </summary>
        private byte[] commandData;
        
        /// <summary>
        /// Set to true once a data file has been written (or the write failure hook accepted the
        /// outcome); every Process* data method returns this field rather than a local flag.
        /// </summary>
        public bool DataProcessed;
        
        /// <summary>
        /// Replaced by an empty list on each InitialiseNewCommand; each data method that writes a
        /// file appends one entry holding the file name, file number and logger identity.
        /// </summary>
        public DownloadedFiles downloadedDataFiles;
        
        /// <summary>
        /// Tick time of the first sample asked for by an incremental download: the last data time
        /// minus the requested byte count divided by sameTimeOffset, times the logging interval in
        /// ticks. It is written just before the incremental request is sent.
        /// </summary>
        private long incrementalDataStartTime;
        
        /// <summary>
        /// Empty when the object is built without a port name; StartComms then calls the InitComms
        /// overload that takes no name.
        /// </summary>
        private string portName;

        /// <summary>
        /// Number of retries made for the current state. StateFinished resets it to zero, and
        /// StateFinishedWithErrors retries only while it is below 2, so one state is tried at most
        /// three times in a row.
        /// </summary>
        private int stateRetryCount;

        /// <summary>
        /// Characters taken from between the first pair of quotes in the service centre reply file;
        /// null until ProcessSMSServiceCentreNumber finds such a pair. The SMS send states pass it
        /// to the message builder as it stands.
        /// </summary>
        private Char[] smsServiceCentreNumber;

        /// <summary>
        /// Leaves portName empty, which makes StartComms open the transport with the InitComms
        /// overload that takes only the rate and flags.
        /// </summary>
        public LoggerComms(CommsStateMachine.commsCommandStruct command, byte[] data, int dataLength)
        {
            this.portName = string.Empty;
            this.InitialiseNewCommand(command, data, dataLength);
        }
        
        /// <summary>
        /// Keeps the given port name so StartComms opens that port by name; an empty or null name
        /// behaves like the other constructor because StartComms tests it with
        /// string.IsNullOrEmpty.
        /// </summary>
        public LoggerComms(string comPortName, CommsStateMachine.commsCommandStruct command, byte[] data, int dataLength)
        {
            this.portName = comPortName;
            this.InitialiseNewCommand(command, data, dataLength);
        }
        
        /// <summary>
        /// Copies the first dataLength bytes of data into a new array, so later changes to the
        /// caller's buffer do not reach the upload. data must hold at least dataLength bytes, or
        /// the copy throws; a dataLength of 0 gives an empty array. The downloaded file list is
        /// also reset, but CommState is not rebuilt until StartComms.
        /// </summary>
        public void InitialiseNewCommand(CommsStateMachine.commsCommandStruct command, byte[] data, int dataLength)
        {
            int c;
            this.Command = command;
            this.commandData = new byte[dataLength];
            for (c = 0; (c < dataLength); c = (c + 1))
            {
                this.commandData[c] = data[c];
            }
            this.downloadedDataFiles = new DownloadedFiles();
        }
        
        /// <summary>
        /// Passes the abort to the transport; before StartComms there is no transport and the call
        /// does nothing.
        /// </summary>
        public void Abort()
        {
            if ((this.GcrComms != null))
            {
                this.GcrComms.Abort();
            }
        }
        
        /// <summary>
        /// Hook run when the session ends normally, from CloseComms or when StateFinished finds no
        /// further state; empty here.
        /// </summary>
        public virtual void FinishOK()
        {
        }
        
        /// <summary>
        /// Hook run when the port cannot be opened, with the text from GetOpenPortErrorText, or
        /// when a state fails for good, with the name of the transport's CommsResult; empty here.
        /// </summary>
        public virtual void FinishError(string errorText)
        {
        }
        
        /// <summary>
        /// Text stored in swNameVersion of every data file record; the base class supplies an empty
        /// string.
        /// </summary>
        public virtual string GetSWNameAndVersion()
        {
            return "";
        }
        
        /// <summary>
        /// Decides what happens after CreateGCRXMLDataFile fails: the data methods loop while the
        /// write fails and this returns false. The default true ends the loop after one failed
        /// attempt; an override returning false makes the write be tried again with no limit.
        /// </summary>
        public virtual bool DataFileCreationError(string fileName)
        {
            return true;
        }
        
        public virtual void SetCommsTitleText(string text)
        {
        }
        
        /// <summary>
        /// Receives the angle-bracket state texts built by SetCurrentStateText each time a state is
        /// performed; empty here.
        /// </summary>
        public virtual void SetStateText(string text)
        {
        }
        
        /// <summary>
        /// Progress hooks for a derived display. The base versions do nothing, and the two position
        /// getters both return 1.
        /// </summary>
        public virtual void InitialiseProgressBar(int blocksExpected)
        {
        }
        
        public virtual int GetProgressBarCurrentPosition()
        {
            return 1;
        }
        
        public virtual int GetProgressBarMaxPosition()
        {
            return 1;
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
        /// Starts the session: builds the state machine, picks the port function and rate, opens
        /// the port, and on success performs the first state. The returned result is the one from
        /// InitComms, so a caller sees an open failure directly even though FinishError has already
        /// been called.
        /// </summary>
        public serialComms.CommsResult StartComms()
        {
            serialComms.CommsResult result;
            int comsPort;
            
            // A new machine on every start means a second StartComms on the same object begins
            // again from the command's first state instead of resuming.
            this.CommState = new CommsStateMachine(this.Command);
            
            serialComms.SerialModemCommsTransport.PortFunction port;
            // Maps the configured port type to the transport's port function; any port type not
            // listed falls back to a direct connection.
            switch (this.Command.portType)
            {
                case ConfigurationStore.Configuration.portType.directComPort: 
                    port = serialComms.SerialModemCommsTransport.PortFunction.DirectConnection;
                    break;
                case ConfigurationStore.Configuration.portType.pstnComPort: 
                    port = serialComms.SerialModemCommsTransport.PortFunction.Modem;
                    break;
                case ConfigurationStore.Configuration.portType.smsComPort: 
                    port = serialComms.SerialModemCommsTransport.PortFunction.SMSModem;
                    break;
                default: 
                    port = serialComms.SerialModemCommsTransport.PortFunction.DirectConnection;
                    break;
            }
            CommsStateMachine.loggerTypes commandLoggerType;
            
            commandLoggerType = this.Command.loggerType;
            // Only non-GCR logger types on an SMS port use the configured SMS modem rate; every
            // other case uses 115200. For example, a GCRLoggerFlow command on smsComPort still
            // opens at 115200.
            if ((commandLoggerType != CommsStateMachine.loggerTypes.GCRLogger) 
                        && (commandLoggerType != CommsStateMachine.loggerTypes.GCRLoggerFlow))
            {
                if ((port == serialComms.SerialModemCommsTransport.PortFunction.SMSModem))
                {
                    comsPort = Configuration.GetInstance().GetScorpionSMSModemBaudRate();
                }
                else
                {
                    comsPort = 115200;
                }
            }
            else
            {
                comsPort = 115200;
            }
            // The transport receives this object as its owner together with the port function
            // chosen above; the rate is given separately to InitComms.
            this.GcrComms = new GCRComs(this, port);
            // With no port name the InitComms overload taking the rate and three false flags is
            // used; with a name, the overload taking the name, the rate and two false flags.
            if (string.IsNullOrEmpty(this.portName))
            {
                result = GcrComms.InitComms(comsPort, false, false, false);
            }
            else
            {
                result = GcrComms.InitComms(this.portName, comsPort, false, false);
            }
            // The first state is performed only when the port opened with OK; any other result
            // reports the port name (which may be empty) through FinishError and sends no request.
            if (result == serialComms.CommsResult.OK)
            {
                PerformCurrentState();
            }
            else
            {
                FinishError(this.GetOpenPortErrorText(this.portName));
            }
            return result;
        }
        
        /// <summary>
        /// Single entry point for running the current state; every path that advances the machine
        /// goes through here.
        /// </summary>
        private bool PerformCurrentState()
        {
            return this.PerformGCRCurrentState();
        }

        /// <summary>
        /// Maps each of the 24 per-file states (header, data and incremental data for files 0 to 7)
        /// to its file number; every other state maps to 0. For example
        /// GCRDownloadFileIncrementalData5 gives 5 and GCRDownloadFileHeader2 gives 2. Because
        /// non-file states also give 0, callers only trust the result for per-file states.
        /// </summary>
        public byte GetStateFileNumber(CommsStateMachine.stateMachineStates state)
        {
            byte stateFileNumber;
            stateFileNumber = 0;
            switch (state)
            {
                case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader0:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData0:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData0:
                    stateFileNumber = 0;
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader1:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData1:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData1:
                    stateFileNumber = 1;
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader2:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData2:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData2:
                    stateFileNumber = 2;
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader3:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData3:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData3:
                    stateFileNumber = 3;
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader4:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData4:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData4:
                    stateFileNumber = 4;
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader5:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData5:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData5:
                    stateFileNumber = 5;
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader6:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData6:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData6:
                    stateFileNumber = 6;
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader7:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData7:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData7:
                    stateFileNumber = 7;
                    break;
            }
            return stateFileNumber;
        }
        
        /// <summary>
        /// Sends the request for the current state and returns false only when the state is not one
        /// it handles, which tells StateFinished and StateFinishedWithErrors that the session has
        /// no more work. Most cases send one request and leave the loop; the reply arrives later
        /// through StateFinished.
        /// </summary>
        private bool PerformGCRCurrentState()
        {
            bool result;
            bool moreStates;
            
            // The display text is set once, for the state current on entry.
            this.SetCurrentStateText();
            byte currentFileNumber;
            // The file number is taken once, before the loop, from the state current on entry; the
            // file header case sends this value.
            currentFileNumber = this.GetStateFileNumber(this.CommState.GetCurrentState());
            CommsStateMachine.stateMachineStates currentState;
            
            result = true;
            moreStates = false;
            // The loop repeats only when an incremental state sent nothing. It then advances the
            // machine with error code 0 and performs the next state at once, since no reply would
            // otherwise arrive to trigger StateFinished.
            do
            {
                if ((moreStates == true))
                {
                    this.GetNextState(0);
                }
                moreStates = false;
                currentState = this.CommState.GetCurrentState();
                switch (currentState)
                {
                    case CommsStateMachine.stateMachineStates.GCRDownloadGenericHeader: 
                        // Each header request sends its command character with no payload and
                        // zeros for the numeric arguments; the reply is parsed by the matching
                        // case in GCRStateFinished.
                        this.GcrComms.SendCyviRelCommand(0, ((char)('g')), null, 0, 0, 0, 0, 0);
                        break;
                    case CommsStateMachine.stateMachineStates.GCRDownloadLoggerHeader: 
                        this.GcrComms.SendCyviRelCommand(0, ((char)('l')), null, 0, 0, 0, 0, 0);
                        break;
                    case CommsStateMachine.stateMachineStates.GCRDownloadControllerHeader: 
                        // The controller, telemetry and alarms requests are reached only when
                        // GetNextState let those states through, which depends on what the generic
                        // header reports.
                        this.GcrComms.SendCyviRelCommand(0, ((char)('c')), null, 0, 0, 0, 0, 0);
                        break;
                    case CommsStateMachine.stateMachineStates.GCRDownloadTelemetryHeader: 
                        this.GcrComms.SendCyviRelCommand(0, ((char)('t')), null, 0, 0, 0, 0, 0);
                        break;
                    case CommsStateMachine.stateMachineStates.GCRDownloadAlarmsHeader: 
                        this.GcrComms.SendCyviRelCommand(0, ((char)('A')), null, 0, 0, 0, 0, 0);
                        break;
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader0:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader1:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader2:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader3:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader4:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader5:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader6:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader7:
                        // A single file header request carries the file number in the fifth
                        // argument.
                        this.GcrComms.SendCyviRelCommand(0, ((char)('f')), null, 0, currentFileNumber, 0, 0, 0);
                        break;
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileHeaderff:
                        // Sends 255 in place of a file number; the reply is parsed in
                        // GCRStateFinished as one file data header per recording channel, back to
                        // back.
                        this.GcrComms.SendCyviRelCommand(0, ((char)('f')), null, 0, 255, 0, 0, 0);
                        break;
                    case CommsStateMachine.stateMachineStates.GCRUploadCommands:
                        // Sends the whole private copy of the command bytes with its length; an
                        // empty command sends a zero-length payload.
                        this.GcrComms.SendCyviRelCommand(0, ((char)('w')), this.commandData, this.commandData.Length, 0, 0, 0, 0);
                        break;
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileData0:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileData1:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileData2:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileData3:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileData4:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileData5:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileData6:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileData7:
                        // A full download first works out the byte count from the file's data
                        // header, then sends the request.
                        this.ProcessDownloadFileDataState();
                        break;
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData0:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData1:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData2:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData3:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData4:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData5:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData6:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData7:
                        // A false result means no request was sent, either because the stored data
                        // already reaches the logger's data or because the size worked out as zero
                        // or less, so the loop moves straight to the next state.
                        if ((this.ProcessDownloadFileIncrementalDataState() == false))
                        {
                            moreStates = true;
                        }
                        break;
                    case CommsStateMachine.stateMachineStates.ModemInitialise: 
                        this.GcrComms.ModemInitialise();
                        break;
                    case CommsStateMachine.stateMachineStates.ModemSetReset: 
                        this.GcrComms.ModemSetReset();
                        break;
                    case CommsStateMachine.stateMachineStates.SMSModemSetReset: 
                        this.GcrComms.SMSModemSetReset();
                        break;
                    case CommsStateMachine.stateMachineStates.ModemSetDefaultControlString: 
                        // Fixed control strings are passed to the transport as they stand; the
                        // default and user strings go through separate transport calls.
                        this.GcrComms.ModemSetDefaultControlString(@"S0=0S7=45V0E0Q0X0");
                        break;
                    case CommsStateMachine.stateMachineStates.ModemSetUserControlString: 
                        this.GcrComms.ModemSetUserControlString(@"S2=43S12=25M0");
                        break;
                    case CommsStateMachine.stateMachineStates.ModemDial: 
                        // Dials the command's telephone number, passing "9" and two true flags
                        // with it.
                        this.GcrComms.ModemDial(this.Command.telNumber, "9", true, true);
                        break;
                    case CommsStateMachine.stateMachineStates.ModemPlusPlusPlus: 
                        this.GcrComms.ModemSendPlusPlusPlus(false);
                        break;
                    case CommsStateMachine.stateMachineStates.ModemHangup: 
                        this.GcrComms.ModemHangup();
                        break;
                    case CommsStateMachine.stateMachineStates.SMSModemSetPDUMode: 
                        this.GcrComms.SMSModemSetPDUMode();
                        break;
                    case CommsStateMachine.stateMachineStates.SMSModemGetMessages: 
                        this.GcrComms.SMSModemGetMessages();
                        break;
                    case CommsStateMachine.stateMachineStates.SMSModemGetServiceCentreNumber: 
                        this.GcrComms.SMSModemGetServiceCentreNumber();
                        break;
                    case CommsStateMachine.stateMachineStates.SMSModemSend8BitMessage:
                        {
                            // The builder encodes the service centre number from the earlier
                            // service centre state, the command's telephone number and its
                            // commandStateData payload. The transport is told the encoded length
                            // first and is then given the bytes, and that order must be kept. If
                            // no service centre number was parsed, null is passed to the builder.
                            SMSBuilder smsBuilder = new SMSBuilder();
                            int messageLength;
                            Byte[] messageData;
                            smsBuilder.EncodeOutgoing8BitSMS(this.smsServiceCentreNumber, this.Command.telNumber.ToCharArray(), this.Command.commandStateData, this.Command.commandStateData.Length, out messageLength, out messageData);
                            this.GcrComms.SMSModemInitialiseSendSMSMessage(messageLength);
                            this.GcrComms.SMSModemSendMessage(messageData);
                        }
                        break;
                    case CommsStateMachine.stateMachineStates.SMSModemSend7BitMessage:
                        {
                            // Same sequence as the 8-bit case, but with the 7-bit encoder; the
                            // payload again comes from commandStateData.
                            SMSBuilder smsBuilder = new SMSBuilder();
                            int messageLength;
                            Byte[] messageData;
                            smsBuilder.EncodeOutgoing7BitSMS(this.smsServiceCentreNumber, this.Command.telNumber.ToCharArray(), this.Command.commandStateData, this.Command.commandStateData.Length, out messageLength, out messageData);
                            this.GcrComms.SMSModemInitialiseSendSMSMessage(messageLength);
                            this.GcrComms.SMSModemSendMessage(messageData);
                        }
                        break;
                    case CommsStateMachine.stateMachineStates.SMSModemDeleteMessage:
                        // Picks the lowest index whose entry in commandStateData is above zero,
                        // zeroes that entry so the next delete state takes the following one, and
                        // ends the loop by setting the counter to the array length. For {0, 0, 3,
                        // 1} the first call deletes index 2 and leaves {0, 0, 0, 1}; the next
                        // deletes index 3. With no entry above zero, index 0 is passed.
                        int firstMessage;
                        firstMessage = 0;
                        for (int c = 0; c < this.Command.commandStateData.Length; c++)
                        {
                            if (this.Command.commandStateData[c] > 0)
                            {
                                firstMessage = c;
                                this.Command.commandStateData[c] = 0;
                                c = this.Command.commandStateData.Length;
                            }
                        }

                        this.GcrComms.SMSModemDeleteMessages(firstMessage);
                        break;
                    case CommsStateMachine.stateMachineStates.GCRUploadForceRegistration: 
                        // Sends the registration request through its own transport call, with no
                        // file number or payload.
                        this.GcrComms.SendCyviRelGDAgCommand();
                        break;
                    default: 
                        // Every state not listed here ends the session, because StateFinished and
                        // StateFinishedWithErrors treat a false return as having nothing more to
                        // perform.
                        result = false;
                        break;
                }
            }
            while ((moreStates == true));
            return result;
        }

        /// <summary>
        /// Reads the service centre reply saved by the transport and keeps the characters between
        /// the first pair of quotes on the first line that has at least two of them inside. For a
        /// line x "12345" y the result is the five characters 12345; a line holding "" or "7" is
        /// passed over. Any exception, such as a missing file, is swallowed.
        /// </summary>
        public void ProcessSMSServiceCentreNumber(String filename)
        {
             try
            {
                string commandLine;
                System.IO.TextReader readFile = new System.IO.StreamReader(filename);
                // Cleared only after the file has opened, so a file that cannot be opened leaves
                // any earlier number in place, while a file with no usable line leaves it null.
                this.smsServiceCentreNumber = null;
                commandLine = readFile.ReadLine();
                while (commandLine != null && this.smsServiceCentreNumber == null)
                {
                    // Only the first pair of quotes on each line is examined; a later pair on the
                    // same line is ignored.
                    int openSpeechMarksPosition = commandLine.IndexOf('\"');
                    if(openSpeechMarksPosition >= 0)
                    {
                        openSpeechMarksPosition++;
                        int closeSpeechMarksPosition = commandLine.IndexOf('\"', openSpeechMarksPosition);
                        // The gap between the quotes must be at least two characters; one
                        // character or an empty pair is treated as no number, and reading goes on.
                        if(closeSpeechMarksPosition > openSpeechMarksPosition && (closeSpeechMarksPosition - openSpeechMarksPosition) > 1)
                        {
                            this.smsServiceCentreNumber = commandLine.ToCharArray(openSpeechMarksPosition, closeSpeechMarksPosition - openSpeechMarksPosition);
                        }
                    }
                    commandLine = readFile.ReadLine();
                }
                readFile.Close();
            }
            catch (Exception)
            {
            }
        }
        
        /// <summary>
        /// Works out how many bytes to ask for in a full download of the file for the current state
        /// and sends that request. The size comes from the file's data header: the data start
        /// address, the data pointer, the memory's first and last addresses, and the loop count.
        /// </summary>
        private void ProcessDownloadFileDataState()
        {
            byte fileNumber;

            uint totalSize;
            
            totalSize = 0;
            
            fileNumber = this.GetStateFileNumber(this.CommState.GetCurrentState());
            
            // This first value is always replaced by one of the branches below.
            totalSize = (uint)((this.loggerHeader.loggerFileDataHeaders[fileNumber].dataPointerAddress 
                        - this.loggerHeader.loggerFileDataHeaders[fileNumber].dataStartAddress));
            // Data that has not wrapped: the byte count is simply pointer minus start. With start
            // 100 and pointer 400 the request asks for 300 bytes.
            if ((this.loggerHeader.loggerFileDataHeaders[fileNumber].dataPointerAddress > this.loggerHeader.loggerFileDataHeaders[fileNumber].dataStartAddress))
            {
                totalSize = (uint)(this.loggerHeader.loggerFileDataHeaders[fileNumber].dataPointerAddress 
                            - this.loggerHeader.loggerFileDataHeaders[fileNumber].dataStartAddress);
            }
            else
            {
                // Once memory has looped at least once, the whole memory span last minus first is
                // requested. With first 0 and last 1000 that is 1000, wherever the pointer is.
                if ((this.loggerHeader.loggerFileDataHeaders[fileNumber].memoryLoops > 0))
                {
                    totalSize = (uint)(this.loggerHeader.loggerFileDataHeaders[fileNumber].memoryLastAddress 
                                - this.loggerHeader.loggerFileDataHeaders[fileNumber].memoryFirstAddress);
                }
                else
                {
                    // Without loops, the tail from start to the last address is added to the head
                    // from the first address to the pointer. With first 0, last 1000, start 400
                    // and pointer 100 this gives 600 + 100 = 700. A pointer equal to start also
                    // lands here and the sum becomes last minus first.
                    totalSize = (uint)(this.loggerHeader.loggerFileDataHeaders[fileNumber].memoryLastAddress 
                                - this.loggerHeader.loggerFileDataHeaders[fileNumber].dataStartAddress);
                    totalSize = (uint)(totalSize 
                                + (this.loggerHeader.loggerFileDataHeaders[fileNumber].dataPointerAddress 
                                - this.loggerHeader.loggerFileDataHeaders[fileNumber].memoryFirstAddress));
                }
            }
            // The file number goes in the fifth argument and the byte count in the seventh; the
            // reply is handled by ProcessGCRData when the state finishes.
            GcrComms.SendCyviRelCommand(0, ((char)('a')), null, 0, fileNumber, 0, 
                    ((int)(totalSize)), 0);
        }
        
        /// <summary>
        /// Plans an incremental download of the file for the current state. It reads how far the
        /// stored data file already reaches and asks only for bytes after that, minus a safety
        /// margin. When nothing usable is stored it switches the state to a full download. It
        /// returns true when a request was sent and false when there is nothing to ask for.
        /// </summary>
        private bool ProcessDownloadFileIncrementalDataState()
        {
            bool result;
            
            byte fileNumber;
            
            int[] loggingRate;
            
            long loggingTicks;
            
            gcrDataFileInfo[] fileInfo;
            
            long dataStartTimeTicks;
            
            long recordStartTimeTicks;
            
            long dataEndTime;
            
            int sameTimeOffset;
            
            long totalDataSamplesInInternalMemory;
            
            int byteOffset;
            
            long downloadSize;

            long downloadStartAddress;
            
            result = false;
            fileNumber = this.GetStateFileNumber(this.CommState.GetCurrentState());

            this.loggerHeader.GetDataLoggingRate(fileNumber, out loggingRate);
            // Logging interval in ticks, from the logger header's rate array; the data methods
            // read indexes 0 to 2 as seconds, minutes and hours.
            loggingTicks = TimeCoversions.TimeToTicks(loggingRate[3], loggingRate[0], loggingRate[1], loggingRate[2]);
            // Looks up the stored data file under the same name that a full download would write,
            // built by ProcessGCRBinaryHeader, so a file written by an earlier session is found
            // again.
            if (GCRDatabase.GetGCRDataFileDataInfo(this.ProcessGCRBinaryHeader(((int)(fileNumber))), out fileInfo) == true)
            {
                dataStartTimeTicks = TimeCoversions.TimeArraySMHDMYToTicks(fileInfo[0].dataStartTime);
                recordStartTimeTicks = TimeCoversions.TimeArraySMHDMYToTicks(fileInfo[0].recordStartTime);
                // Number of logging intervals from the record start to the end of the stored data.
                // With the stored data starting 10 intervals after the record start and holding 50
                // samples, this gives 60.
                dataEndTime = (((dataStartTimeTicks + (loggingTicks * fileInfo[0].dataLength)) 
                            - recordStartTimeTicks) / loggingTicks);
            }
            else
            {
                dataEndTime = 0;
            }
            // A missing stored file, or stored data that ends at the record start, gives 0. The
            // state is then replaced with the full data download state and that request is sent
            // instead, so the caller still waits for a reply.
            if ((dataEndTime == 0))
            {
                this.CommState.ReplaceCurrentIncrementalDataDownloadStateWithDataDownloadSate();
                this.ProcessDownloadFileDataState();
                result = true;
            }
            else
            {
                sameTimeOffset = 2; // Number of seconds either side of the logger's time too copy so that we do not loose any data owing to the logger's time being wrong.
                // Memory size as an inclusive count: first 0 and last 999 give 1000.
                totalDataSamplesInInternalMemory = ((this.loggerHeader.loggerFileDataHeaders[fileNumber].memoryLastAddress
                            - this.loggerHeader.loggerFileDataHeaders[fileNumber].memoryFirstAddress) + 1);
                // byteOffset is the bytes between start and pointer, less the margin. With start
                // 200 and pointer 500 it is 298. When the pointer has wrapped below the start, the
                // distance is measured round the end of memory: with 1000 in memory, start 200 and
                // pointer 100 it is 1000 - 100 - 2 = 898.
                if ((this.loggerHeader.loggerFileDataHeaders[fileNumber].dataPointerAddress >= this.loggerHeader.loggerFileDataHeaders[fileNumber].dataStartAddress))
                {
                    byteOffset = ((int)((this.loggerHeader.loggerFileDataHeaders[fileNumber].dataPointerAddress 
                                              - this.loggerHeader.loggerFileDataHeaders[fileNumber].dataStartAddress)));
                    byteOffset = ((int)((byteOffset - sameTimeOffset)));
                }
                else
                {
                    byteOffset = ((int)((totalDataSamplesInInternalMemory 
                                    - ((this.loggerHeader.loggerFileDataHeaders[fileNumber].dataStartAddress 
                                    - this.loggerHeader.loggerFileDataHeaders[fileNumber].dataPointerAddress)))));
                    byteOffset = ((int)((byteOffset - sameTimeOffset)));
                }
                // Position of the pointer counted from the first address. When the cyclic bit 0 is
                // set and memory has looped, a full memory size is added for each loop, so with
                // pointer 100, first 0, a size of 1000 and 3 loops it becomes 3100.
                downloadStartAddress = (this.loggerHeader.loggerFileDataHeaders[fileNumber].dataPointerAddress - 
                                            this.loggerHeader.loggerFileDataHeaders[fileNumber].memoryFirstAddress);
                if (((this.loggerHeader.loggerFileDataHeaders[fileNumber].cyclic & 1) == 1) 
                            && (this.loggerHeader.loggerFileDataHeaders[fileNumber].memoryLoops > 0))
                {
                    ushort loops;
                    loops = this.loggerHeader.loggerFileDataHeaders[fileNumber].memoryLoops;
                    // Only the low 15 bits of the loop count are used; the top bit of the 16-bit
                    // value is cleared before the test.
                    loops = ((ushort)((loops & 32767)));
                    if ((loops > 0))
                    {
                        downloadStartAddress = downloadStartAddress + totalDataSamplesInInternalMemory * loops;
                    }
                }
                // The data will already have been downloaded and partially processed and the last bits
                // may not have been. In order to start from their current start we need to step back by 
                // the seconds offset used above;
                downloadSize = (downloadStartAddress - (dataEndTime * sameTimeOffset));
                // The request never asks for more than the bytes between start and pointer, less
                // the margin.
                if ((downloadSize > byteOffset))
                {
                    downloadSize = byteOffset;
                }
                // The margin held back is 2, plus, for intervals shorter than ten seconds, 2 per
                // interval in ten seconds and a further 2. A 1 s interval gives 2 + 20 + 2 = 24, a
                // 5 s interval gives 2 + 4 + 2 = 8, and 10 s or longer gives 2.
                long byteSteps;
                byteSteps = sameTimeOffset;

                if (loggingTicks < TimeCoversions.tickSecond*10)
                {
                    byteSteps += ((TimeCoversions.tickSecond*10/ loggingTicks) * sameTimeOffset);
                    byteSteps += sameTimeOffset;
                }
                // The margin is subtracted only when the size plus the margin would pass
                // byteOffset. Example: first 0, last 999, start 0, pointer 600, no loops, a 60 s
                // interval and a stored end of 250 give byteOffset 598 and a size of 600 - 500 =
                // 100. 100 + 2 does not pass 598, so the size stays 100.
                if ((downloadSize + byteSteps) > byteOffset)
                {
                    downloadSize = ((downloadSize - byteSteps));
                }
                // A size of zero or less sends nothing and leaves result false, which makes
                // PerformGCRCurrentState move on to the next state.
                if ((downloadSize > 0))
                {
                    long downloadCurrentAddress;
                    downloadCurrentAddress = this.loggerHeader.loggerFileDataHeaders[fileNumber].dataPointerAddress;

                    // The request starts size bytes back from the pointer, wrapped past the end of
                    // memory when it would fall below the first address. With first 0, 1000 in
                    // memory, pointer 50 and size 100 it starts at 950.
                    downloadCurrentAddress = (downloadCurrentAddress - downloadSize);
                    if (downloadCurrentAddress < this.loggerHeader.loggerFileDataHeaders[fileNumber].memoryFirstAddress)
                    {
                        downloadCurrentAddress = (downloadCurrentAddress + totalDataSamplesInInternalMemory);
                    }
                    int[] startTime;

                    this.loggerHeader.GetLastDataTime(fileNumber, out startTime);
                    this.incrementalDataStartTime = TimeCoversions.TimeArraySMHDMYToTicks(startTime);
                    // The start time is the logger's last data time moved back by size / 2 whole
                    // intervals, using integer division; with size 100 and a 60 s interval that is
                    // 50 minutes earlier.
                    this.incrementalDataStartTime -= downloadSize/sameTimeOffset * loggingTicks;

                    // The file number goes in the fifth argument, the start address in the sixth
                    // and the byte count in the seventh; the reply is handled by
                    // ProcessGCRIncrementalData.
                    GcrComms.SendCyviRelCommand(0, ((char)('d')), null, 0,
                        fileNumber, ((int)(downloadCurrentAddress)),
                        ((int)(downloadSize)), 0);
                    result = true;
                }
            }
            return result;
        }
        
        /// <summary>
        /// Returns the full path, folder plus file name, that a full download of this file would be
        /// written to, or an empty string when the logger folder cannot be created. A one-sample
        /// record is filled the same way the data methods fill theirs. Only its record start time,
        /// sensor code, logging mode and hardware channel reach the name, so the name matches the
        /// one ProcessGCRBinaryData builds.
        /// </summary>
        public string ProcessGCRBinaryHeader(int fileNumber)
        {
            string result;

            gcrDataFileInfo dataFileInfo;
            result = "";
            dataFileInfo = new gcrDataFileInfo();
            dataFileInfo.locationName = this.loggerHeader.GetIdentityString();
            dataFileInfo.fileNumber = fileNumber;
            // A single placeholder sample, so that the start time below lies one interval before
            // the last data time.
            dataFileInfo.data = new double[1];
            dataFileInfo.dataLength = dataFileInfo.data.Length;
            dataFileInfo.flags = new ushort[dataFileInfo.dataLength];
            dataFileInfo.unitSensorName = "";
            dataFileInfo.unitSensorCode = 0;
            dataFileInfo.unitsString = "";

            int[] loggerTime;
            int[] lastDataTime;
            this.loggerHeader.GetLastDataTime(fileNumber, out lastDataTime);
            this.loggerHeader.GetRecordStartTime(fileNumber, out dataFileInfo.recordStartTime);
            this.loggerHeader.GetRealTime(out loggerTime);

            int[] loggingRate;
            this.loggerHeader.GetDataLoggingRate(fileNumber, out loggingRate);

            int[] sampleRate;
            this.loggerHeader.GetDataSampleRate(fileNumber, out sampleRate);
            LoggingModes loggingMode;
            this.loggerHeader.GetLoggingMode(fileNumber, out loggingMode);
            dataFileInfo.loggingRate = TimeCoversions.TimeToTicks(loggingRate[3], loggingRate[0], loggingRate[1], loggingRate[2]);
            // Sample rate in ticks from indexes 0 to 2 of the sample rate array; the logging rate
            // also passes index 3.
            dataFileInfo.sampleRate = TimeCoversions.TimeToTicks(sampleRate[0], sampleRate[1], sampleRate[2]);

            double startTicks;

            // Start time is the last data time less one logging interval in ticks, because the
            // record holds one sample.
            startTicks = TimeCoversions.TimeArraySMHDMYToTicks(lastDataTime) - (dataFileInfo.data.Length * dataFileInfo.loggingRate);
            dataFileInfo.dataStartTime = new int[6];
            TimeCoversions.TicksToTimeArraySMHDMY((long)startTicks, dataFileInfo.dataStartTime);
            dataFileInfo.dataStartTimeMillisecondsOffset = 0;
            // Both rates are turned from ticks into seconds by dividing by tickSecond, after the
            // tick values have been used above.
            dataFileInfo.loggingRate /= TimeCoversions.tickSecond;
            dataFileInfo.sampleRate /= TimeCoversions.tickSecond;
            this.loggerHeader.GetHardwareChannelType(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out dataFileInfo.hardwareChannelType);
            dataFileInfo.loggerCalX = 1;
            dataFileInfo.loggerCalY = 1;
            
            string firmwareVersionString;
            ushort hardwareChannelCalX;
            ushort hardwareChannelCalY;
            uint fileCalX;
            uint fileCalY;
            int firmwareVersionMajor, firmwareVersionMinor;
            bool firmwareVersionBeta;
            int hardwareChannelOffset;
            // Of the firmware details, the major number, minor number and beta flag decide the
            // pressure calibration swap below.
            firmwareVersionString = this.loggerHeader.GetFirmwareVersionString();
            this.loggerHeader.GetFirmwareVersion(out firmwareVersionMajor, out firmwareVersionMinor, out firmwareVersionBeta);
            // The pair from GetHardwareChannelCal is held in fileCalX and fileCalY, and the pair
            // from GetFileCal in hardwareChannelCalX and hardwareChannelCalY; the assignments
            // below follow these variables, not the getter names.
            this.loggerHeader.GetHardwareChannelCal(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out fileCalX, out fileCalY);
            this.loggerHeader.GetHardwareChannelOffset(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out hardwareChannelOffset);
            this.loggerHeader.GetFileCal(fileNumber, out hardwareChannelCalX, out hardwareChannelCalY);
            dataFileInfo.transducer.digitalUnitsPulseThousandths = (int)this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].unitsPerPulse;
            dataFileInfo.transducer.offsetThousandths = hardwareChannelOffset;
            dataFileInfo.transducer.mAmVEngUnitsValueLowThousandths = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVEngUnitsValueLow;
            dataFileInfo.transducer.mAmVEngUnitsValueHighThousandths = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVEngUnitsValueHigh;
            dataFileInfo.transducer.mAmVEngUnits = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVEngUnits;
            dataFileInfo.transducer.mAmVRawValueLow = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVLow;
            dataFileInfo.transducer.mAmVRawValueHigh = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVHigh;
            dataFileInfo.loggerCalX = hardwareChannelCalX;
            dataFileInfo.loggerCalY = hardwareChannelCalY;
            dataFileInfo.transducer.analogX = (int)fileCalX;
            dataFileInfo.transducer.analogY = (int)fileCalY;
            // For pressure channels on firmware before 1.2, or 1.2 without the beta flag, the two
            // calibration pairs swap places: the GetHardwareChannelCal pair goes to the logger
            // calibration and the GetFileCal pair goes to the transducer. Firmware 1.1 or 1.2
            // swaps; 1.2 beta, 1.3 and 2.0 do not.
            if (dataFileInfo.hardwareChannelType == HardwareChannelType.Pressure)
            {
                if ((firmwareVersionMajor < 1) 
                            || ((firmwareVersionMajor == 1) 
                            && ((firmwareVersionMinor <= 1) 
                            || ((firmwareVersionMinor == 2) 
                            && !firmwareVersionBeta))))
                {
                    dataFileInfo.loggerCalX = ((int)(fileCalX));
                    dataFileInfo.loggerCalY = ((int)(fileCalY));
                    dataFileInfo.transducer.analogX = hardwareChannelCalX;
                    dataFileInfo.transducer.analogY = hardwareChannelCalY;
                }
            }
            // The user transducer starts as a copy of the logger's transducer settings.
            dataFileInfo.userTransducer = dataFileInfo.transducer;
            dataFileInfo.loggingMode = ((int)(loggingMode));
            dataFileInfo.loggingModeName = this.GetLoggingModeText(loggingMode);
            // Set the default unit sensor type.
            byte unitSensorCode;
            // The sensor code comes from the hardware channel's sensor setting, as in the full and
            // incremental binary downloads.
            this.loggerHeader.GetHardwareChannelSensor(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out unitSensorCode);
            dataFileInfo.unitSensorCode = unitSensorCode;
            UnitStore.Units.sensorTypeStruct sensorTypeStruct;
            int unitCount;
            int unitNumber;
            unitCount = UnitStore.Units.GetInstance().GetSensorTypeCount();
            // The loop does not stop at the first match, so if several sensor types share the code
            // the last one sets the name; with no match the name stays empty.
            for (unitNumber = 0; unitNumber < unitCount; unitNumber++)
            {
                UnitStore.Units.GetInstance().GetSensorType(unitNumber, out sensorTypeStruct);
                if (sensorTypeStruct.sensorTypeCode == dataFileInfo.unitSensorCode)
                {
                    dataFileInfo.unitSensorName = sensorTypeStruct.sensorTypeName;
                }
            }
            dataFileInfo.userUnitSensorCode = dataFileInfo.unitSensorCode;
            dataFileInfo.userUnitSensorName = dataFileInfo.unitSensorName;
            dataFileInfo.analogueCalibrationPointCount = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationPointCount;
            dataFileInfo.analogueCalibrationFSD = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationFSD;
            dataFileInfo.analogueCalibrationShiftValue = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationShiftValue;                        
            dataFileInfo.analogueCalibrationX = new ushort[5];
            dataFileInfo.analogueCalibrationY = new ushort[5];
            dataFileInfo.analogueCalibrationX[0] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX0;
            dataFileInfo.analogueCalibrationX[1] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX1;
            dataFileInfo.analogueCalibrationX[2] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX2;
            dataFileInfo.analogueCalibrationX[3] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX3;
            dataFileInfo.analogueCalibrationX[4] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX4;
            dataFileInfo.analogueCalibrationY[0] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY0;
            dataFileInfo.analogueCalibrationY[1] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY1;
            dataFileInfo.analogueCalibrationY[2] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY2;
            dataFileInfo.analogueCalibrationY[3] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY3;
            dataFileInfo.analogueCalibrationY[4] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY4;
            dataFileInfo.loggerSerial = System.Convert.ToString(this.loggerHeader.loggerHeader.loggerSerial);
            dataFileInfo.hardwareChannel = this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber;

            // A folder result above zero is treated as success; the separator is added and the
            // data file name appended after it.
            if (this.CreateLoggerFolder(this.loggerHeader.GetIdentityString(), out result) > 0)
            {
                result += "\\";
                this.loggerHeader.GetRecordStartTime(fileNumber, out dataFileInfo.recordStartTime);
                byte dataLoggingRateMode, dataLoggingRateValue;
                this.loggerHeader.GetDataLoggingRateModeValue(fileNumber, out dataLoggingRateMode, out dataLoggingRateValue);
                result += GCRDatabase.CreateDataFilename(this.loggerHeader.GetIdentityString(), fileNumber, dataFileInfo.recordStartTime, dataFileInfo.unitSensorCode, 
                                        dataFileInfo.loggingMode, dataFileInfo.hardwareChannel, dataLoggingRateMode,dataLoggingRateValue);

            }

            return result;
        }

        private void buttonAbort_Click(object sender, EventArgs e)
        {
        }
        
        /// <summary>
        /// Stops the transport's timer, closes the port and marks the transport finished, then
        /// calls FinishOK. FinishOK runs even when no transport was ever created.
        /// </summary>
        public void CloseComms()
        {
            if ((this.GcrComms != null))
            {
                this.GcrComms.DisableTimer();
                this.GcrComms.Close();
                this.GcrComms.Finished();
            }
            this.FinishOK();
        }
        
        /// <summary>
        /// Entry point for a state whose exchange completed. The reply is parsed while the machine
        /// still reports the finished state, because GCRStateFinished picks its parser from the
        /// current state; only then is the machine advanced and the next state performed.
        /// </summary>
        public void StateFinished()
        {
            // A success clears the retry count, so later states start again with their full set of
            // retries.
            stateRetryCount = 0;
            this.GCRStateFinished();
            this.GetNextState(0);
            // When the next state is not handled, the session ends: the transport is shut down in
            // the same order as CloseComms and FinishOK is called.
            if ((this.PerformCurrentState() == false))
            {
                if ((this.GcrComms != null))
                {
                    this.GcrComms.DisableTimer();
                    this.GcrComms.Close();
                    this.GcrComms.Finished();
                }
                this.FinishOK();
            }
        }
        
        /// <summary>
        /// Asks the state machine for the next state. Controller, telemetry and alarm header states
        /// are skipped when the belvozo says the logger lacks that feature. The generic
        /// header must have been downloaded before any of those states comes up.
        /// </summary>
        public CommsStateMachine.stateMachineStates GetNextState(int commsErrorCode)
        {
            // Each state the machine returns is checked against the generic header; a skipped
            // state has already been consumed, so the loop simply asks again with the same error
            // code. StateFinished passes 0 and a retry passes 1.
            CommsStateMachine.stateMachineStates result;
            bool gotValidNextState;
            
            do
            {
                result = this.CommState.GetNextState(commsErrorCode);
                gotValidNextState = true;
                if (result == CommsStateMachine.stateMachineStates.GCRDownloadControllerHeader && !this.genericHeader.IsController())
                {
                    gotValidNextState = false;
                }
                if (result == CommsStateMachine.stateMachineStates.GCRDownloadTelemetryHeader && !this.genericHeader.IsTelemetry())
                {
                    gotValidNextState = false;
                }
                if (result == CommsStateMachine.stateMachineStates.GCRDownloadAlarmsHeader && !this.genericHeader.SupportsAlarms())
                {
                    gotValidNextState = false;
                }
            }
            while (!gotValidNextState);

            return result;
        }

        /// <summary>
        /// Parses the reply of the state that has just finished into the matching header object or
        /// data file. Header buffers are sized either from fixed sizes or from sizes reported by
        /// the generic header. The file data header step also prunes per-file download states the
        /// logger cannot serve.
        /// </summary>
        public void GCRStateFinished()
        {
            byte[] receivedData;
            int receivedDataSize;
            ushort loggerHeaderSize;
            ushort controllerHardwareChannels, controllerControlProfiles;
            ushort telemetryHeaderSize;
            int hardwareChannelCount;
            int controlProfileCount;
            int dataOffset;
            bool gotOKResult;

            // Process the result from sending the command
            // Always process the next state after this one.
            gotOKResult = true;
            switch (this.CommState.GetCurrentState())
            {
                case CommsStateMachine.stateMachineStates.GCRDownloadGenericHeader:
                    // A fresh object is assigned before the load, so when the load fails
                    // genericHeader is left as an unfilled object and later checks read from that.
                    this.genericHeader = new TormeTro();
                    receivedDataSize = TormeTro.GetHeaderSize();
                    receivedData = new byte[receivedDataSize];
                    // The generic header and alarms loads pass true as the third argument; the
                    // logger, controller, telemetry and file data header loads pass false.
                    if (this.GcrComms.LoadGCRBinaryHeaderData(receivedData, receivedDataSize, true))
                    {
                        this.genericHeader.GetTormeTroFromBinaryReader(receivedData);
                    }
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadLoggerHeader:
                    this.loggerHeader = new ValbeLia();
                    // The talvovik's byte count comes from the belvozo, so the generic
                    // header must have been read first.
                    this.genericHeader.GetLoggerHeaderInfo(out controllerHardwareChannels, out controllerControlProfiles, out loggerHeaderSize);
                    // The byte count for the whole logger block, fixed header plus channel
                    // headers, is the third value reported by the generic header.
                    receivedDataSize = loggerHeaderSize;
                    receivedData = new byte[receivedDataSize];
                    dataOffset = 0;
                    if (this.GcrComms.LoadGCRBinaryHeaderData(receivedData, receivedDataSize, false))
                    {
                        this.loggerHeader.CopyByteArrayIntoLoggerHeader(receivedData);
                        this.loggerHeader.SetLoggerHeader(this.loggerHeader.loggerHeader, Configuration.GetInstance().GetLoggerTimeMode());
                        dataOffset = dataOffset + ValbeLia.GetLoggerHeaderSize();

                        // Channel headers follow the fixed talvovik back to back; each takes
                        // the channel header size.
                        for (hardwareChannelCount = 0; (hardwareChannelCount < this.loggerHeader.loggerHeader.hardwareChannels); hardwareChannelCount += 1)
                        {
                            // Channel k is read from the fixed header size plus k times the
                            // channel header size. With 3 channels the buffer must hold the fixed
                            // header and three channel headers; the reported block size is relied
                            // on for that.
                            this.loggerHeader.CopyByteArrayIntoLoggerHardwareChannelHeader(hardwareChannelCount, receivedData, dataOffset);
                            dataOffset = dataOffset + ValbeLia.GetLoggerHardwareChannelHeaderSize();
                        }
                    }
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadControllerHeader:
                    this.controllerHeader = new EvtaTia();
                    this.genericHeader.GetControllerHeaderInfo(out controllerHardwareChannels, out controllerControlProfiles, out telemetryHeaderSize);
                    // The controller block size is the third value from GetControllerHeaderInfo,
                    // held in the variable also used for the telemetry size.
                    receivedDataSize = telemetryHeaderSize;
                    receivedData = new byte[receivedDataSize];
                    dataOffset = 0;
                    if (this.GcrComms.LoadGCRBinaryHeaderData(receivedData, receivedDataSize, false))
                    {
                        this.controllerHeader.CopyByteArrayIntoControllerHeader(receivedData);
                        this.controllerHeader.SetControllerHeader(this.controllerHeader.controllerHeader, Configuration.GetInstance().GetLoggerTimeMode());
                        // Profile k is read from the controller header size plus k times the
                        // profile header size.
                        dataOffset = dataOffset + EvtaTia.GetControllerHeaderSize();

                        // Control profile headers follow the syririo back to back, one
                        // per profile the controller reports.
                        for (controlProfileCount = 0; (controlProfileCount < this.controllerHeader.controllerHeader.numberOfControlProfilesprNc); controlProfileCount += 1)
                        {
                            this.controllerHeader.CopyByteArrayIntoControllerProfileHeader(controlProfileCount, receivedData, dataOffset);
                            dataOffset = dataOffset + EvtaTia.GetControllerProfileHeaderSize();
                        }
                    }
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadTelemetryHeader:
                    this.telemetryHeader = new GCRTelemetryHeader();
                    this.genericHeader.GetTelemetryHeaderInfo(out controllerHardwareChannels, out controllerControlProfiles, out telemetryHeaderSize);
                    // The telemetry block size is the third value from GetTelemetryHeaderInfo, and
                    // the whole buffer is copied in one step.
                    receivedDataSize = telemetryHeaderSize;
                    receivedData = new byte[receivedDataSize];
                    dataOffset = 0;
                    if (this.GcrComms.LoadGCRBinaryHeaderData(receivedData, receivedDataSize, false))
                    {
                        this.telemetryHeader.CopyByteArrayIntoTelemetryHeader(receivedData);
                        this.telemetryHeader.SetTelemetryHeader(this.telemetryHeader.telemetryHeader);
                    }
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadAlarmsHeader:
                    this.alarmsHeader = new OblaLix();
                    receivedDataSize = OblaLix.GetAlarmsHeaderSize();
                    receivedData = new byte[receivedDataSize];
                    if (this.GcrComms.LoadGCRBinaryHeaderData(receivedData, receivedDataSize, true))
                    {
                        this.alarmsHeader.CopyByteArrayIntoAlarmsHeader(receivedData);
                        // The header is set up only after a successful load; when both loads fail,
                        // alarmsHeader holds a new unfilled object.
                        this.alarmsHeader.SetAlarmsHeader(this.alarmsHeader.alarmsHeader);
                    }
                    else
                    {
                        // If the full pritalix can't be loaded, a second load is tried with
                        // the V1 size into the same buffer.
                        receivedDataSize = OblaLix.GetAlarmsHeaderSizeV1();
                        if (this.GcrComms.LoadGCRBinaryHeaderData(receivedData, receivedDataSize, true))
                        {
                            this.alarmsHeader.CopyByteArrayIntoAlarmsHeader(receivedData);
                            this.alarmsHeader.SetAlarmsHeader(this.alarmsHeader.alarmsHeader);
                        }
                    }
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadFileHeaderff:
                    // Call the commandHandled function for each file. The handling below
                    // detects which commands are valid and which are not.
                    receivedDataSize = this.loggerHeader.loggerHeader.recordingChannels;
                    // The reply holds one file data header per recording channel; 3 channels need
                    // three times the recording data header size.
                    receivedDataSize = (receivedDataSize
                                * ValbeLia.GetLoggerRecordingDataHeaderSize());
                    receivedData = new byte[receivedDataSize];
                    if (this.GcrComms.LoadGCRBinaryHeaderData(receivedData, receivedDataSize, false))
                    {
                        dataOffset = 0;
                        for (int channelNumber = 0; (channelNumber < this.loggerHeader.loggerHeader.recordingChannels); channelNumber += 1)
                        {
                            // Channel n is read from n times the recording data header size, into
                            // the file data header slot with the same number.
                            this.loggerHeader.CopyByteArrayIntoLoggerFileDataHeader(channelNumber, receivedData, dataOffset);
                            dataOffset = dataOffset + ValbeLia.GetLoggerRecordingDataHeaderSize();
                            // Remove the data download or incremental data download command from the queue if nothing has been recorded.
                            if ((this.loggerHeader.loggerFileDataHeaders[channelNumber].recordingStatus == 8))
                            {
                                this.CommState.RemoveDownloadDataState(channelNumber);
                            }
                        }
                        // Zero out the rest of the channels just to make sure we are not
                        // asking for invalid data;
                        for (int channelNumber = this.loggerHeader.loggerHeader.recordingChannels; (channelNumber < 8); channelNumber += 1)
                        {
                            // There are eight per-file state sets, so files from the channel count
                            // up to 7 are dropped; with 3 recording channels the states for files
                            // 3 to 7 go.
                            this.CommState.RemoveDownloadDataState(channelNumber);
                        }
                        // Check that the download is actually of use. i.e. are there file
                        // headers and data to download.
                        if (!this.HeadersDownloaded())
                        {
                            // zero out the lot.
                            for (int channelNumber = 0; (channelNumber < 8); channelNumber += 1)
                            {
                                // HeadersDownloaded returns true in the base class, so this
                                // removal happens only when a derived class overrides it.
                                this.CommState.RemoveDownloadDataState(channelNumber);
                            }
                        }
                    }
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData0:
                    // The file number is passed directly here; it matches what GetStateFileNumber
                    // would give for the same state.
                    gotOKResult = this.ProcessGCRData(0);
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData1:
                    gotOKResult = this.ProcessGCRData(1);
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData2:
                    gotOKResult = this.ProcessGCRData(2);
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData3:
                    gotOKResult = this.ProcessGCRData(3);
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData4:
                    gotOKResult = this.ProcessGCRData(4);
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData5:
                    gotOKResult = this.ProcessGCRData(5);
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData6:
                    gotOKResult = this.ProcessGCRData(6);
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData7:
                    gotOKResult = this.ProcessGCRData(7);
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData0:
                    // Incremental replies go through their own dispatcher, which writes data only
                    // for standard, GPRS and unlisted file types.
                    gotOKResult = this.ProcessGCRIncrementalData(0);
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData1:
                    gotOKResult = this.ProcessGCRIncrementalData(1);
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData2:
                    gotOKResult = this.ProcessGCRIncrementalData(2);
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData3:
                    gotOKResult = this.ProcessGCRIncrementalData(3);
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData4:
                    gotOKResult = this.ProcessGCRIncrementalData(4);
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData5:
                    gotOKResult = this.ProcessGCRIncrementalData(5);
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData6:
                    gotOKResult = this.ProcessGCRIncrementalData(6);
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData7:
                    gotOKResult = this.ProcessGCRIncrementalData(7);
                    break;
                case CommsStateMachine.stateMachineStates.SMSModemGetServiceCentreNumber:
                    // The transport saves the service centre reply to a file, and its download
                    // file name is handed to the parser.
                    this.ProcessSMSServiceCentreNumber(this.GcrComms.GetDownloadFilename());
                    break;
                case CommsStateMachine.stateMachineStates.SMSModemGetMessages:
                    this.ProcessSMSMessages(this.GcrComms.GetDownloadFilename());
                    break;
            }
        }

        /// <summary>
        /// Hook for the saved SMS message file; the base version does nothing and returns true.
        /// </summary>
        public virtual bool ProcessSMSMessages(string filename)
        {
            return true;
        }

        /// <summary>
        /// Checked after the file data headers are read; returning false removes every per-file
        /// download state. The base class always returns true.
        /// </summary>
        public virtual bool HeadersDownloaded()
        {
            return true;
        }
        
        /// <summary>
        /// Handles a state that ended in error. Only per-file header, data and incremental states
        /// are retried, only while fewer than two retries have been made and the transport did not
        /// report Aborted. Otherwise, or when the retried state cannot be performed, the port is
        /// closed and FinishError reports the transport result.
        /// </summary>
        public void StateFinishedWithErrors()
        {
            CommsStateMachine.stateMachineStates currentState;
            bool retry;
            
            retry = false;
            // First failure: count 0, retry, count becomes 1. Second failure: count 1, retry,
            // count becomes 2. Third failure: count 2, so the session ends. Header and modem
            // states are never retried.
            if (((stateRetryCount < 2) 
                        && (this.GcrComms.GetResult() != serialComms.CommsResult.Aborted)))
            {
                currentState = this.CommState.GetCurrentState();
                switch (currentState)
                {
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader0:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader1:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader2:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader3:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader4:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader5:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader6:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader7:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileData0:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileData1:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileData2:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileData3:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileData4:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileData5:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileData6:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileData7:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData0:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData1:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData2:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData3:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData4:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData5:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData6:
                        
                    case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData7:
                        retry = true;
                        break;
                    default: 
                        retry = false;
                        break;
                }
            }
            if ((retry == true))
            {
                // The machine is given error code 1 and then the current state is performed again;
                // the state returned is not used directly, because PerformCurrentState reads it
                // back from the machine.
                this.GetNextState(1);
                this.stateRetryCount = (this.stateRetryCount + 1);
                if ((this.PerformCurrentState() == false))
                {
                    retry = false;
                }
            }
            if ((retry == false))
            {
                if ((this.GcrComms != null))
                {
                    // This path only closes the port; it does not disable the timer or mark the
                    // transport finished the way CloseComms does.
                    this.GcrComms.Close();
                }
                serialComms.CommsResult result;
                result = this.GcrComms.GetResult();
                // The error text is the name of the transport's CommsResult value.
                this.FinishError(result.ToString());
            }
        }
        
        /// <summary>
        /// Returns the generic header as loaded or as set, or null before either has happened.
        /// </summary>
        public TormeTro GetTormeTro()
        {
            return this.genericHeader;
        }
        
        /// <summary>
        /// Replaces the generic header that GetNextState, the header size lookups and the parameter
        /// files read, so a caller can supply one instead of downloading it.
        /// </summary>
        public void SetTormeTro(TormeTro newHeader)
        {
            this.genericHeader = newHeader;
        }
        
        /// <summary>
        /// Returns the logger header, or null before the logger header state has finished.
        /// </summary>
        public ValbeLia GetValbeLia()
        {
            return this.loggerHeader;
        }
        
        /// <summary>
        /// These stay null when their states were skipped or have not run yet.
        /// </summary>
        public EvtaTia GetEvtaTia()
        {
            return this.controllerHeader;
        }
        
        public GCRTelemetryHeader GetGCRTelemetryHeader()
        {
            return this.telemetryHeader;
        }

        public OblaLix GetOblaLix()
        {
            return this.alarmsHeader;
        }

        /// <summary>
        /// Default open-port message: a tag followed by a space and the port name, so an empty name
        /// leaves just the tag and the space.
        /// </summary>
        public virtual string GetOpenPortErrorText(string portName)
        {
            return "<UnableToOpenPort> " + portName;
        }
        
        /// <summary>
        /// Gives the text stored as loggingModeName in each data record. Average and any mode not
        /// listed both give the count tag.
        /// </summary>
        public virtual string GetLoggingModeText(LoggingModes loggingMode)
        {
            string loggingModeText;
            
            loggingModeText = "";
            switch (loggingMode)
            {
                case LoggingModes.Average: 
                default:
                    loggingModeText = "<Count>";
                    break;
                case LoggingModes.Cumulative: 
                    loggingModeText = "<Cumulative>";
                    break;
                case LoggingModes.Event: 
                    loggingModeText = "<Event>";
                    break;
                case LoggingModes.Instantaneous: 
                    loggingModeText = "<Instantaneous>";
                    break;
                case LoggingModes.Maximum: 
                    loggingModeText = "<Maximum>";
                    break;
                case LoggingModes.Minimum: 
                    loggingModeText = "<Minimum>";
                    break;
                case LoggingModes.MaximumCount: 
                    loggingModeText = "<MaximumCount>";
                    break;
                case LoggingModes.MinimumCount: 
                    loggingModeText = "<MinimumCount>";
                    break;
                case LoggingModes.MaximumEvent: 
                    loggingModeText = "<MaximumEvent>";
                    break;
                case LoggingModes.MinimumEvent: 
                    loggingModeText = "<MinimumEvent>";
                    break;
            }

            return loggingModeText;
        }
        
        /// <summary>
        /// Shows the state being performed. File numbers are shown counting from 1, so
        /// GCRDownloadFileData0 gives "&lt;DownloadingFile1Data&gt;". States not listed, such as
        /// the modem and SMS states, leave the last text in place.
        /// </summary>
        public virtual void SetCurrentStateText()
        {
            byte currentFileNumber;
            currentFileNumber = this.GetStateFileNumber(this.CommState.GetCurrentState());
            switch (this.CommState.GetCurrentState())
            {
                case CommsStateMachine.stateMachineStates.GCRDownloadGenericHeader: 
                    this.SetStateText("<DownloadingGenericHeader>");
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadLoggerHeader: 
                    this.SetStateText("<DownloadingLoggerHeader>");
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadControllerHeader: 
                    this.SetStateText("<Downloading SyriRio>");
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadTelemetryHeader: 
                    this.SetStateText("<Downloading Telemetry Header>");
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadAlarmsHeader: 
                    this.SetStateText("<Downloading PritaLix>");
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader0:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader1:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader2:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader3:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader4:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader5:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader6:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader7:
                    // The {0,1:D} format writes the number as a decimal at least one character
                    // wide, so file 7 shows as 8.
                    this.SetStateText(String.Format("<DownloadingFileHeader{0,1:D}>", (currentFileNumber + 1)));
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadFileHeaderff: 
                    this.SetStateText("<DownloadingAllFileHeaders>");
                    break;
                case CommsStateMachine.stateMachineStates.GCRUploadCommands: 
                    this.SetStateText("<UploadingParameters>");
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData0:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData1:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData2:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData3:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData4:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData5:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData6:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData7:
                    this.SetStateText(String.Format("<DownloadingFile{0,1:D}Data>", (currentFileNumber + 1)));
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData0:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData1:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData2:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData3:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData4:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData5:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData6:
                    
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData7:
                    string currentState;
                    // The incremental text adds " INCREMENTAL" after the closing bracket, for
                    // example "<DownloadingFile3Data> INCREMENTAL".
                    currentState = "<DownloadingFile{0,1:D}Data>";
                    currentState = (currentState + " INCREMENTAL");
                    this.SetStateText(String.Format(currentState, (currentFileNumber + 1)));
                    break;
            }
        }
        
        /// <summary>
        /// Picks the data parser from the file type held in the logger header; standard and
        /// unlisted types use the plain binary parser. When the type cannot be read, nothing is
        /// parsed and false is returned.
        /// </summary>
        public bool ProcessGCRData(int fileNumber)
        {
            bool result;
            valbeLia.FileLoggingTypes currentFileType;
            
            result = false;
            if ((this.loggerHeader.GetFileType(fileNumber, out currentFileType) == true))
            {
                switch (currentFileType)
                {
                    case valbeLia.FileLoggingTypes.BazookaFile: 
                        result = this.ProcessGCRBinaryBazookaData(fileNumber);
                        break;
                    case valbeLia.FileLoggingTypes.Dg3File: 
                        result = this.ProcessGCRBinaryDG3Data(fileNumber);
                        break;
                    case valbeLia.FileLoggingTypes.TransientLoggingFile: 
                        result = this.ProcessDownloadedGCRBinaryTransientData(fileNumber);
                        break;
                    case valbeLia.FileLoggingTypes.GprsLoggerFile: 
                        result = this.ProcessGCRBinaryData(fileNumber);
                        break;
                    case valbeLia.FileLoggingTypes.GpsFile: 
                        result = this.ProcessGCRBinaryGPSData(fileNumber);
                        break;
                    default: 
                        result = this.ProcessGCRBinaryData(fileNumber);
                        break;
                }
            }

            return result;
        }
        
        /// <summary>
        /// Incremental data is parsed only for standard, GPRS and unlisted file types; the DG3,
        /// GPS, transient and Bazooka cases return false and write nothing.
        /// </summary>
        public bool ProcessGCRIncrementalData(int fileNumber)
        {
            bool result;
            valbeLia.FileLoggingTypes currentFileType;
            
            result = false;
            if ((this.loggerHeader.GetFileType(fileNumber, out currentFileType) == true))
            {
                switch (currentFileType)
                {
                    case valbeLia.FileLoggingTypes.Dg3File: 
                        break;
                    case valbeLia.FileLoggingTypes.GpsFile: 
                        break;
                    case valbeLia.FileLoggingTypes.TransientLoggingFile: 
                        break;
                    case valbeLia.FileLoggingTypes.BazookaFile: 
                        break;
                    case valbeLia.FileLoggingTypes.StandardLoggingFile:
                    case valbeLia.FileLoggingTypes.GprsLoggerFile:
                    default:
                        result = this.ProcessGCRBinaryIncrementalData(fileNumber);
                        break;
                }
            }

            return result;
        }
        
        /// <summary>
        /// Parses a Bazooka download into several recordings and writes one XML file for each:
        /// entry 0 is a combined series built from all recordings at the first recording's rate,
        /// and entries from 1 hold the separate recordings. Each separate recording gets its own
        /// subfolder named by its location name. Only the combined file is added to the downloaded
        /// file list.
        /// </summary>
        public bool ProcessGCRBinaryBazookaData(int fileNumber)
        {
            string gcrFilename;
            downloadedFileStruct downloadedFile;
            
            SerialCommsBase.BazookaRecordingDataStruct[] recordingsData;
            recordingsData = null;
            gcrFilename = this.GcrComms.GetDownloadFilename();
            string[] textFilename;
            DateTime currentTime;
            currentTime = System.DateTime.Now;
            string firmwareVersionString;
            int firmwareVersionMajor;
            int firmwareVersionMinor;
            bool firmwareVersionBeta;
            
            int[] lastDataTime;
            int[] loggingRate;
            byte loggingRateMode, loggingRateValue;
            int[] loggerTime;
            int logRateSeconds;
            firmwareVersionString = this.loggerHeader.GetFirmwareVersionString();
            this.loggerHeader.GetFirmwareVersion(out firmwareVersionMajor, out firmwareVersionMinor, out firmwareVersionBeta);
            this.loggerHeader.GetLastDataTime(fileNumber, out lastDataTime);
            this.loggerHeader.GetDataLoggingRate(fileNumber, out loggingRate);
            this.loggerHeader.GetDataLoggingRateModeValue(fileNumber, out loggingRateMode, out loggingRateValue);
            this.loggerHeader.GetRealTime(out loggerTime);
            // Logging interval in seconds from indexes 0 to 2: 30 s, 2 min and 0 h give 30 + 120 +
            // 0 = 150.
            logRateSeconds = loggingRate[0] + (loggingRate[1] * 60) + (loggingRate[2] * 3600);
            // A return above zero means recordings were decoded; anything else leaves the method
            // returning DataProcessed as it was.
            if ((this.GcrComms.GetGCRBinaryBazookaData(out recordingsData, true, gcrFilename, lastDataTime, loggingRateMode, loggingRateValue, logRateSeconds) > 0))
            {
                SerialCommsBase.BazookaRecordingDataStruct combinedRecordingsData;
                this.CreateGCRBinaryBazookaCombinedData(recordingsData, out combinedRecordingsData);
                
                gcrDataFileInfo[] fileInfo;
                // One slot more than there are recordings, because slot 0 holds the combined
                // series and slot k holds recording k - 1.
                fileInfo = new gcrDataFileInfo[(recordingsData.Length + 1)];
                textFilename = new string[(recordingsData.Length + 1)];
                for (int recordingsNumber = 0; recordingsNumber <= recordingsData.Length; recordingsNumber += 1)
                {
                    SerialCommsBase.BazookaRecordingDataStruct builderRecordingData;
                    if ((recordingsNumber == 0))
                    {
                        builderRecordingData = combinedRecordingsData;
                    }
                    else
                    {
                        builderRecordingData = recordingsData[(recordingsNumber - 1)];
                    }
                    // Recordings without data are left as default records with a data length of 0,
                    // and the write loop below skips them.
                    if ((builderRecordingData.data != null))
                    {
                        fileInfo[recordingsNumber].swNameVersion = this.GetSWNameAndVersion();
                        fileInfo[recordingsNumber].csq = this.loggerHeader.loggerHeader.csq;
                        // Firmware text is major and minor joined by a dot, so 1 and 2 give "1.2";
                        // the beta flag is not included.
                        fileInfo[recordingsNumber].fwVersion = (firmwareVersionMajor.ToString() + ("." + firmwareVersionMinor.ToString()));
                        fileInfo[recordingsNumber].swNameVersion = this.GetSWNameAndVersion();
                        fileInfo[recordingsNumber].hz32Count = this.loggerHeader.loggerHeader.hz32Count;
                        fileInfo[recordingsNumber].khz32Count = this.loggerHeader.loggerHeader.khz32Count;
                        fileInfo[recordingsNumber].downloadTime = new int[6];
                        // Download time is the PC clock read once at the start of the method,
                        // stored seconds first and year last, so all records from one download
                        // share it.
                        fileInfo[recordingsNumber].downloadTime[0] = currentTime.Second;
                        fileInfo[recordingsNumber].downloadTime[1] = currentTime.Minute;
                        fileInfo[recordingsNumber].downloadTime[2] = currentTime.Hour;
                        fileInfo[recordingsNumber].downloadTime[3] = currentTime.Day;
                        fileInfo[recordingsNumber].downloadTime[4] = currentTime.Month;
                        fileInfo[recordingsNumber].downloadTime[5] = currentTime.Year;
                        fileInfo[recordingsNumber].loggerTime = new int[6];
                        // Logger time comes from the real time read at the start of the method.
                        fileInfo[recordingsNumber].loggerTime[0] = loggerTime[0];
                        fileInfo[recordingsNumber].loggerTime[1] = loggerTime[1];
                        fileInfo[recordingsNumber].loggerTime[2] = loggerTime[2];
                        fileInfo[recordingsNumber].loggerTime[3] = loggerTime[3];
                        fileInfo[recordingsNumber].loggerTime[4] = loggerTime[4];
                        fileInfo[recordingsNumber].loggerTime[5] = loggerTime[5];
                        fileInfo[recordingsNumber].dataStartTime = new int[6];
                        // The data start time comes from the recording's own start fields, seconds
                        // first and year last.
                        fileInfo[recordingsNumber].dataStartTime[0] = builderRecordingData.startSec;
                        fileInfo[recordingsNumber].dataStartTime[1] = builderRecordingData.startMin;
                        fileInfo[recordingsNumber].dataStartTime[2] = builderRecordingData.startHour;
                        fileInfo[recordingsNumber].dataStartTime[3] = builderRecordingData.startDay;
                        fileInfo[recordingsNumber].dataStartTime[4] = builderRecordingData.startMonth;
                        fileInfo[recordingsNumber].dataStartTime[5] = builderRecordingData.startYear;
                        fileInfo[recordingsNumber].dataStartTimeMillisecondsOffset = 0;
                        fileInfo[recordingsNumber].data = builderRecordingData.data;
                        // Each separate recording has its identity appended to the logger identity
                        // so that it is stored under its own name.
                        fileInfo[recordingsNumber].locationName = this.loggerHeader.GetIdentityString();
                        if ((recordingsNumber > 0))
                        {
                            fileInfo[recordingsNumber].locationName = fileInfo[recordingsNumber].locationName + " - ";
                            fileInfo[recordingsNumber].locationName = fileInfo[recordingsNumber].locationName + builderRecordingData.identity;
                        }
                        // TrimEnd(null) strips trailing white space from the name, including any
                        // left by the identity strings.
                        fileInfo[recordingsNumber].locationName = fileInfo[recordingsNumber].locationName.TrimEnd(null);
                        fileInfo[recordingsNumber].fileNumber = fileNumber;
                        fileInfo[recordingsNumber].dataLength = fileInfo[recordingsNumber].data.Length;
                        fileInfo[recordingsNumber].flags = new ushort[fileInfo[recordingsNumber].dataLength];
                        fileInfo[recordingsNumber].unitSensorName = "";
                        fileInfo[recordingsNumber].unitSensorCode = 0;
                        fileInfo[recordingsNumber].unitsString = "";

                        int[] lastDataTime2;
                        this.loggerHeader.GetLastDataTime(fileNumber, out lastDataTime2);
                        this.loggerHeader.GetRealTime(out loggerTime);
                        
                        int[] dataloggingRate;
                        // Each recording's logging rate is decoded from its own rate mode and
                        // value, so recordings logged at different rates keep their own intervals.
                        this.loggerHeader.GetDataLoggingRateFromModeAndValue(out dataloggingRate, builderRecordingData.loggingRateMode, builderRecordingData.loggingRateValue );
                        
                        int[] sampleRate;
                        this.loggerHeader.GetDataSampleRate(fileNumber, out sampleRate);
                        LoggingModes loggingMode;
                        this.loggerHeader.GetLoggingMode(fileNumber, out loggingMode);
                        fileInfo[recordingsNumber].loggingRate = TimeCoversions.TimeToTicks(dataloggingRate[3], dataloggingRate[0], dataloggingRate[1], dataloggingRate[2]);
                        fileInfo[recordingsNumber].sampleRate = TimeCoversions.TimeToTicks(sampleRate[0], sampleRate[1], sampleRate[2]);
                        double dataStartTimeTicks;
                        dataStartTimeTicks = TimeCoversions.TimeArraySMHDMYToTicks(lastDataTime2);
                        // Rates are turned from ticks into seconds after being calculated.
                        fileInfo[recordingsNumber].loggingRate /= TimeCoversions.tickSecond;
                        fileInfo[recordingsNumber].sampleRate /= TimeCoversions.tickSecond;
                        this.loggerHeader.GetHardwareChannelType(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out fileInfo[recordingsNumber].hardwareChannelType);
                        fileInfo[recordingsNumber].loggerCalX = 1;
                        fileInfo[recordingsNumber].loggerCalY = 1;
                        ushort hardwareChannelCalX;
                        ushort hardwareChannelCalY;
                        uint fileCalX;
                        uint fileCalY;
                        int hardwareChannelOffset;
                        this.loggerHeader.GetHardwareChannelCal(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out fileCalX, out fileCalY);
                        this.loggerHeader.GetHardwareChannelOffset(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out hardwareChannelOffset);
                        this.loggerHeader.GetFileCal(fileNumber, out hardwareChannelCalX, out hardwareChannelCalY);
                        fileInfo[recordingsNumber].loggerCalX = hardwareChannelCalX;
                        fileInfo[recordingsNumber].loggerCalY = hardwareChannelCalY;
                        fileInfo[recordingsNumber].transducer.digitalUnitsPulseThousandths = (int)this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].unitsPerPulse;
                        fileInfo[recordingsNumber].transducer.offsetThousandths = hardwareChannelOffset;
                        fileInfo[recordingsNumber].transducer.mAmVEngUnitsValueLowThousandths = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVEngUnitsValueLow;
                        fileInfo[recordingsNumber].transducer.mAmVEngUnitsValueHighThousandths = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVEngUnitsValueHigh;
                        fileInfo[recordingsNumber].transducer.mAmVEngUnits = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVEngUnits;
                        fileInfo[recordingsNumber].transducer.mAmVRawValueLow = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVLow;
                        fileInfo[recordingsNumber].transducer.mAmVRawValueHigh = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVHigh;
                        fileInfo[recordingsNumber].loggerCalX = hardwareChannelCalX;
                        fileInfo[recordingsNumber].loggerCalY = hardwareChannelCalY;
                        fileInfo[recordingsNumber].transducer.analogX = (int)fileCalX;
                        fileInfo[recordingsNumber].transducer.analogY = (int)fileCalY;
                        // Same firmware test and calibration swap as in the other data methods:
                        // pressure channels on firmware before 1.2, or 1.2 without beta, swap the
                        // two calibration pairs.
                        if (fileInfo[recordingsNumber].hardwareChannelType == HardwareChannelType.Pressure)
                        {
                            if ((firmwareVersionMajor < 1) 
                                        || ((firmwareVersionMajor == 1) 
                                        && ((firmwareVersionMinor <= 1) 
                                        || ((firmwareVersionMinor == 2) 
                                        && !firmwareVersionBeta))))
                            {
                                fileInfo[recordingsNumber].loggerCalX = ((int)(fileCalX));
                                fileInfo[recordingsNumber].loggerCalY = ((int)(fileCalY));
                                fileInfo[recordingsNumber].transducer.analogX = hardwareChannelCalX;
                                fileInfo[recordingsNumber].transducer.analogY = hardwareChannelCalY;
                            }
                        }
                        fileInfo[recordingsNumber].userTransducer = fileInfo[recordingsNumber].transducer;
                        fileInfo[recordingsNumber].loggingMode = ((int)(loggingMode));
                        fileInfo[recordingsNumber].loggingModeName = this.GetLoggingModeText(loggingMode);
                        // Here the sensor code follows the channel type: pressure and 4-20 mA
                        // channels get code 1, digital channels get code 0, and other types keep
                        // the 0 set above. The plain binary parser reads the code from the channel
                        // sensor setting instead.
                        switch (fileInfo[recordingsNumber].hardwareChannelType)
                        {
                            case valbeLia.HardwareChannelType.Pressure: 
                                fileInfo[recordingsNumber].unitSensorCode = 1;
                                break;
                            case valbeLia.HardwareChannelType.mA420: 
                                fileInfo[recordingsNumber].unitSensorCode = 1;
                                break;
                            case valbeLia.HardwareChannelType.Digital: 
                                fileInfo[recordingsNumber].unitSensorCode = 0;
                                break;
                        }                        
                        UnitStore.Units.sensorTypeStruct sensorTypeStruct;
                        int unitCount;
                        int unitNumber;
                        unitCount = UnitStore.Units.GetInstance().GetSensorTypeCount();
                        for (unitNumber = 0; unitNumber < unitCount; unitNumber++)
                        {
                            UnitStore.Units.GetInstance().GetSensorType(unitNumber, out sensorTypeStruct);
                            if (sensorTypeStruct.sensorTypeCode == fileInfo[recordingsNumber].unitSensorCode)
                            {
                                fileInfo[recordingsNumber].unitSensorName = sensorTypeStruct.sensorTypeName;
                            }
                        }
                        fileInfo[recordingsNumber].userUnitSensorCode = fileInfo[recordingsNumber].unitSensorCode;
                        fileInfo[recordingsNumber].userUnitSensorName = fileInfo[recordingsNumber].unitSensorName;
                        fileInfo[recordingsNumber].analogueCalibrationPointCount = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationPointCount;
                        fileInfo[recordingsNumber].analogueCalibrationFSD = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationFSD;
                        fileInfo[recordingsNumber].analogueCalibrationShiftValue = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationShiftValue;                        
                        fileInfo[recordingsNumber].analogueCalibrationX = new ushort[5];
                        fileInfo[recordingsNumber].analogueCalibrationY = new ushort[5];
                        fileInfo[recordingsNumber].analogueCalibrationX[0] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX0;
                        fileInfo[recordingsNumber].analogueCalibrationX[1] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX1;
                        fileInfo[recordingsNumber].analogueCalibrationX[2] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX2;
                        fileInfo[recordingsNumber].analogueCalibrationX[3] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX3;
                        fileInfo[recordingsNumber].analogueCalibrationX[4] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX4;
                        fileInfo[recordingsNumber].analogueCalibrationY[0] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY0;
                        fileInfo[recordingsNumber].analogueCalibrationY[1] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY1;
                        fileInfo[recordingsNumber].analogueCalibrationY[2] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY2;
                        fileInfo[recordingsNumber].analogueCalibrationY[3] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY3;
                        fileInfo[recordingsNumber].analogueCalibrationY[4] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY4;
                        fileInfo[recordingsNumber].csq = this.loggerHeader.loggerHeader.csq;
                        byte battery1Cutoff, battery2Cutoff;
                        // Battery 0 and battery 1 voltages in tenths are stored; the cutoff values
                        // from both calls are not kept.
                        this.loggerHeader.GetBattery(0, out fileInfo[recordingsNumber].batteryVoltage1Tenths, out battery1Cutoff, out battery2Cutoff);
                        this.loggerHeader.GetBattery(1, out fileInfo[recordingsNumber].batteryVoltage2Tenths, out battery1Cutoff, out battery2Cutoff);
                        /* GPS data in the bazooka file */
                        fileInfo[recordingsNumber].gpsParametersValid = builderRecordingData.gprsParametersValid;
                        fileInfo[recordingsNumber].gpsLoggerTime = new int[3];
                        fileInfo[recordingsNumber].gpsLoggerTime[0] = builderRecordingData.gpsLoggerTimeSeconds;
                        fileInfo[recordingsNumber].gpsLoggerTime[1] = builderRecordingData.gpsLoggerTimeMinutes;
                        fileInfo[recordingsNumber].gpsLoggerTime[2] = builderRecordingData.gpsLoggerTimeHours;
                        fileInfo[recordingsNumber].gpsUTCTime = new int[3];
                        fileInfo[recordingsNumber].gpsUTCTime[0] = builderRecordingData.gpsUTCTimeSeconds;
                        fileInfo[recordingsNumber].gpsUTCTime[1] = builderRecordingData.gpsUTCTimeMinutes;
                        fileInfo[recordingsNumber].gpsUTCTime[2] = builderRecordingData.gpsUTCTimeHours;
                        fileInfo[recordingsNumber].gpsTimeDifference50micros = builderRecordingData.gpsTimeDifference50micros;
                        fileInfo[recordingsNumber].gpsTimeDrift10SecondsMicroSeconds = builderRecordingData.timeDrift10SecondsMicroSeconds;
                        fileInfo[recordingsNumber].gpsLatitude = "";
                        // Latitude is eleven bytes and longitude twelve, each byte cast to a
                        // character and appended in order.
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude0).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude1).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude2).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude3).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude4).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude5).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude6).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude7).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude8).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude9).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude10).ToString();
                        fileInfo[recordingsNumber].gpsNorthSouth = builderRecordingData.northSouth;
                        fileInfo[recordingsNumber].gpsLongitude = "";
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude0).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude1).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude2).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude3).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude4).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude5).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude6).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude7).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude8).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude9).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude10).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude11).ToString();
                        fileInfo[recordingsNumber].gpsEastWest = builderRecordingData.eastWest;
                        textFilename[recordingsNumber] = "";
                        
                        // Every recording is placed under the logger's folder; a separate
                        // recording also gets a subfolder named by its location name.
                        if ((this.CreateLoggerFolder(this.loggerHeader.GetIdentityString(), out textFilename[recordingsNumber]) > 0))
                        {
                            textFilename[recordingsNumber] = textFilename[recordingsNumber] + "\\";
                            if ((recordingsNumber > 0))
                            {
                                textFilename[recordingsNumber] = textFilename[recordingsNumber] + fileInfo[recordingsNumber].locationName;
                                GCRDatabase.CreateFolder(textFilename[recordingsNumber]);
                                textFilename[recordingsNumber] = textFilename[recordingsNumber] + "\\";
                            }
                            // The record start time, used in the file name, is the recording's
                            // start time.
                            fileInfo[recordingsNumber].recordStartTime = new int[6];
                            fileInfo[recordingsNumber].recordStartTime[0] = builderRecordingData.startSec;
                            fileInfo[recordingsNumber].recordStartTime[1] = builderRecordingData.startMin;
                            fileInfo[recordingsNumber].recordStartTime[2] = builderRecordingData.startHour;
                            fileInfo[recordingsNumber].recordStartTime[3] = builderRecordingData.startDay;
                            fileInfo[recordingsNumber].recordStartTime[4] = builderRecordingData.startMonth;
                            fileInfo[recordingsNumber].recordStartTime[5] = builderRecordingData.startYear;
                            byte dataLoggingRateMode, dataLoggingRateValue;
                            this.loggerHeader.GetDataLoggingRateModeValue(fileNumber, out dataLoggingRateMode, out dataLoggingRateValue);
                            textFilename[recordingsNumber] = textFilename[recordingsNumber] + GCRDatabase.CreateDataFilename(fileInfo[recordingsNumber].locationName, fileNumber, fileInfo[recordingsNumber].recordStartTime, fileInfo[recordingsNumber].unitSensorCode, 
                                                    fileInfo[recordingsNumber].loggingMode, fileInfo[recordingsNumber].hardwareChannel, dataLoggingRateMode, dataLoggingRateValue);

                            byte[] loggerTypeArray;
                            TormeTro.CopyGenericHeaderIntoByteArray(this.genericHeader.genericHeader, out loggerTypeArray);
                            fileInfo[recordingsNumber].loggerType = "";
                            // The belvozo bytes are stored as space-separated hex, e.g.
                            // {0x01, 0xAB} gives "01 AB".
                            for (int loggerTypeArrayNumber = 0; (loggerTypeArrayNumber < loggerTypeArray.Length); loggerTypeArrayNumber += 1)
                            {
                                fileInfo[recordingsNumber].loggerType = fileInfo[recordingsNumber].loggerType + loggerTypeArray[loggerTypeArrayNumber].ToString("X2");
                                if ((loggerTypeArrayNumber < (loggerTypeArray.Length - 1)))
                                {
                                    fileInfo[recordingsNumber].loggerType = fileInfo[recordingsNumber].loggerType + " ";
                                }
                            }

                            fileInfo[recordingsNumber].loggerSerial = System.Convert.ToString(this.loggerHeader.loggerHeader.loggerSerial);
                            fileInfo[recordingsNumber].hardwareChannel = this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber;

                        }

                    }
                }
                // Only records with data are written; slot k's file goes to the path built for it.
                for (int recordingsNumber = 0; (recordingsNumber < (fileInfo.Length)); recordingsNumber += 1)
                {
                    if (fileInfo[recordingsNumber].dataLength > 0)
                    {
                        GCRDatabase.CreateGCRXMLDataFile(textFilename[recordingsNumber], fileInfo[recordingsNumber]);
                    }
                }
                this.DataProcessed = true;
                // The downloaded file list gets the combined file's path and the plain logger
                // identity.
                downloadedFile.filename = textFilename[0];
                downloadedFile.fileNumber = fileNumber;
                downloadedFile.identity = fileInfo[0].locationName;
                this.downloadedDataFiles.Add(downloadedFile);
            }
            return this.DataProcessed;
        }
        
        /// <summary>
        /// Parses a DG3 download into recordings and writes them all into one multiple-recording
        /// XML file. Each recording has its own start time and logging rate, but the file name is
        /// built from the first recording's start time, so every recording points to the same name.
        /// The name kept is the one built for the last recording with data.
        /// </summary>
        public bool ProcessGCRBinaryDG3Data(int fileNumber)
        {
            string gcrFilename;
            
            downloadedFileStruct downloadedFile;
            
            SerialCommsBase.BazookaRecordingDataStruct[] recordingsData;
            
            recordingsData = null;
            
            gcrFilename = this.GcrComms.GetDownloadFilename();
            string textFilename = "";
            DateTime currentTime;

            int[] lastDataTime;
            int[] loggingRate;
            byte loggingRateMode, loggingRateValue;
            int[] loggerTime;
            int logRateSeconds;
            currentTime = System.DateTime.Now;
            string firmwareVersionString;
            int firmwareVersionMajor;
            int firmwareVersionMinor;
            bool firmwareVersionBeta;
            
            firmwareVersionString = this.loggerHeader.GetFirmwareVersionString();
            this.loggerHeader.GetFirmwareVersion(out firmwareVersionMajor, out firmwareVersionMinor, out firmwareVersionBeta);
            this.loggerHeader.GetLastDataTime(fileNumber, out lastDataTime);
            this.loggerHeader.GetDataLoggingRate(fileNumber, out loggingRate);
            this.loggerHeader.GetDataLoggingRateModeValue(fileNumber, out loggingRateMode, out loggingRateValue);
            this.loggerHeader.GetRealTime(out loggerTime);
            logRateSeconds = loggingRate[0] + (loggingRate[1] * 60) + (loggingRate[2] * 3600);
            if ((this.GcrComms.GetGCRBinaryDG3Data(out recordingsData, true, gcrFilename, lastDataTime, loggingRateMode, loggingRateValue, logRateSeconds) > 0))
            {
                gcrDataFileInfo[] fileInfo;
                // One record per recording, with no combined slot.
                fileInfo = new gcrDataFileInfo[(recordingsData.Length)];
                for (int recordingsNumber = 0; (recordingsNumber < recordingsData.Length); recordingsNumber += 1)
                {
                    if ((recordingsData[recordingsNumber].data != null))
                    {
                        SerialCommsBase.BazookaRecordingDataStruct builderRecordingData;
                        builderRecordingData = recordingsData[recordingsNumber];
                        fileInfo[recordingsNumber].swNameVersion = this.GetSWNameAndVersion();
                        fileInfo[recordingsNumber].csq = this.loggerHeader.loggerHeader.csq;
                        // Firmware, software, clock counts, download time and logger time are the
                        // same for every recording of this download.
                        fileInfo[recordingsNumber].fwVersion = (firmwareVersionMajor.ToString() + ("." + firmwareVersionMinor.ToString()));
                        fileInfo[recordingsNumber].swNameVersion = this.GetSWNameAndVersion();
                        fileInfo[recordingsNumber].hz32Count = this.loggerHeader.loggerHeader.hz32Count;
                        fileInfo[recordingsNumber].khz32Count = this.loggerHeader.loggerHeader.khz32Count;
                        fileInfo[recordingsNumber].downloadTime = new int[6];
                        fileInfo[recordingsNumber].downloadTime[0] = currentTime.Second;
                        fileInfo[recordingsNumber].downloadTime[1] = currentTime.Minute;
                        fileInfo[recordingsNumber].downloadTime[2] = currentTime.Hour;
                        fileInfo[recordingsNumber].downloadTime[3] = currentTime.Day;
                        fileInfo[recordingsNumber].downloadTime[4] = currentTime.Month;
                        fileInfo[recordingsNumber].downloadTime[5] = currentTime.Year;
                        fileInfo[recordingsNumber].loggerTime = new int[6];
                        fileInfo[recordingsNumber].loggerTime[0] = loggerTime[0];
                        fileInfo[recordingsNumber].loggerTime[1] = loggerTime[1];
                        fileInfo[recordingsNumber].loggerTime[2] = loggerTime[2];
                        fileInfo[recordingsNumber].loggerTime[3] = loggerTime[3];
                        fileInfo[recordingsNumber].loggerTime[4] = loggerTime[4];
                        fileInfo[recordingsNumber].loggerTime[5] = loggerTime[5];
                        fileInfo[recordingsNumber].dataStartTime = new int[6];
                        fileInfo[recordingsNumber].dataStartTime[0] = builderRecordingData.startSec;
                        fileInfo[recordingsNumber].dataStartTime[1] = builderRecordingData.startMin;
                        fileInfo[recordingsNumber].dataStartTime[2] = builderRecordingData.startHour;
                        fileInfo[recordingsNumber].dataStartTime[3] = builderRecordingData.startDay;
                        fileInfo[recordingsNumber].dataStartTime[4] = builderRecordingData.startMonth;
                        fileInfo[recordingsNumber].dataStartTime[5] = builderRecordingData.startYear;
                        fileInfo[recordingsNumber].dataStartTimeMillisecondsOffset = 0;
                        fileInfo[recordingsNumber].data = builderRecordingData.data;
                        fileInfo[recordingsNumber].locationName = loggerHeader.GetIdentityString();
                        fileInfo[recordingsNumber].locationName = fileInfo[recordingsNumber].locationName.TrimEnd(null);
                        fileInfo[recordingsNumber].fileNumber = fileNumber;
                        fileInfo[recordingsNumber].dataLength = fileInfo[recordingsNumber].data.Length;
                        fileInfo[recordingsNumber].flags = new ushort[fileInfo[recordingsNumber].dataLength];
                        fileInfo[recordingsNumber].unitSensorName = "";
                        fileInfo[recordingsNumber].unitSensorCode = 0;
                        fileInfo[recordingsNumber].unitsString = "";

                        int[] lastDataTime2;
                        this.loggerHeader.GetLastDataTime(fileNumber, out lastDataTime2);
                        this.loggerHeader.GetRealTime(out loggerTime);

                        int[] dataloggingRate;
                        // The recording's own rate mode and value decide its interval.
                        this.loggerHeader.GetDataLoggingRateFromModeAndValue(out dataloggingRate, builderRecordingData.loggingRateMode, builderRecordingData.loggingRateValue);
                        
                        int[] sampleRate;
                        this.loggerHeader.GetDataSampleRate(fileNumber, out sampleRate);
                        LoggingModes loggingMode;
                        this.loggerHeader.GetLoggingMode(fileNumber, out loggingMode);
                        fileInfo[recordingsNumber].loggingRate = TimeCoversions.TimeToTicks(dataloggingRate[3], dataloggingRate[0], dataloggingRate[1], dataloggingRate[2]);
                        fileInfo[recordingsNumber].sampleRate = TimeCoversions.TimeToTicks(sampleRate[0], sampleRate[1], sampleRate[2]);
                        double dataStartTimeTicks;
                        dataStartTimeTicks = TimeCoversions.TimeArraySMHDMYToTicks(lastDataTime2);
                        fileInfo[recordingsNumber].loggingRate /= TimeCoversions.tickSecond;
                        fileInfo[recordingsNumber].sampleRate /= TimeCoversions.tickSecond;
                        this.loggerHeader.GetHardwareChannelType(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out fileInfo[recordingsNumber].hardwareChannelType);
                        fileInfo[recordingsNumber].loggerCalX = 1;
                        fileInfo[recordingsNumber].loggerCalY = 1;
                        ushort hardwareChannelCalX;
                        ushort hardwareChannelCalY;
                        uint fileCalX;
                        uint fileCalY;
                        int hardwareChannelOffset;
                        this.loggerHeader.GetHardwareChannelCal(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out fileCalX, out fileCalY);
                        this.loggerHeader.GetHardwareChannelOffset(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out hardwareChannelOffset);
                        this.loggerHeader.GetFileCal(fileNumber, out hardwareChannelCalX, out hardwareChannelCalY);
                        fileInfo[recordingsNumber].loggerCalX = hardwareChannelCalX;
                        fileInfo[recordingsNumber].loggerCalY = hardwareChannelCalY;
                        fileInfo[recordingsNumber].transducer.digitalUnitsPulseThousandths = (int)this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].unitsPerPulse;
                        fileInfo[recordingsNumber].transducer.offsetThousandths = hardwareChannelOffset;
                        fileInfo[recordingsNumber].transducer.mAmVEngUnitsValueLowThousandths = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVEngUnitsValueLow;
                        fileInfo[recordingsNumber].transducer.mAmVEngUnitsValueHighThousandths = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVEngUnitsValueHigh;
                        fileInfo[recordingsNumber].transducer.mAmVEngUnits = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVEngUnits;
                        fileInfo[recordingsNumber].transducer.mAmVRawValueLow = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVLow;
                        fileInfo[recordingsNumber].transducer.mAmVRawValueHigh = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVHigh;
                        fileInfo[recordingsNumber].loggerCalX = hardwareChannelCalX;
                        fileInfo[recordingsNumber].loggerCalY = hardwareChannelCalY;
                        fileInfo[recordingsNumber].transducer.analogX = (int)fileCalX;
                        fileInfo[recordingsNumber].transducer.analogY = (int)fileCalY;
                        if (fileInfo[recordingsNumber].hardwareChannelType == HardwareChannelType.Pressure)
                        {
                            if ((firmwareVersionMajor < 1) 
                                        || ((firmwareVersionMajor == 1) 
                                        && ((firmwareVersionMinor <= 1) 
                                        || ((firmwareVersionMinor == 2) 
                                        && !firmwareVersionBeta))))
                            {
                                fileInfo[recordingsNumber].loggerCalX = ((int)(fileCalX));
                                fileInfo[recordingsNumber].loggerCalY = ((int)(fileCalY));
                                fileInfo[recordingsNumber].transducer.analogX = hardwareChannelCalX;
                                fileInfo[recordingsNumber].transducer.analogY = hardwareChannelCalY;
                            }
                        }
                        fileInfo[recordingsNumber].userTransducer = fileInfo[recordingsNumber].transducer;
                        fileInfo[recordingsNumber].loggingMode = ((int)(loggingMode));
                        fileInfo[recordingsNumber].loggingModeName = this.GetLoggingModeText(loggingMode);
                        // Sensor codes follow the channel type as in the Bazooka parser: 1 for
                        // pressure and 4-20 mA, 0 for digital, and 0 otherwise.
                        switch (fileInfo[recordingsNumber].hardwareChannelType)
                        {
                            case valbeLia.HardwareChannelType.Pressure: 
                                fileInfo[recordingsNumber].unitSensorCode = 1;
                                break;
                            case valbeLia.HardwareChannelType.mA420: 
                                fileInfo[recordingsNumber].unitSensorCode = 1;
                                break;
                            case valbeLia.HardwareChannelType.Digital: 
                                fileInfo[recordingsNumber].unitSensorCode = 0;
                                break;
                        }                        
                        UnitStore.Units.sensorTypeStruct sensorTypeStruct;
                        int unitCount;
                        int unitNumber;
                        unitCount = UnitStore.Units.GetInstance().GetSensorTypeCount();
                        for (unitNumber = 0; unitNumber < unitCount; unitNumber++)
                        {
                            UnitStore.Units.GetInstance().GetSensorType(unitNumber, out sensorTypeStruct);
                            if (sensorTypeStruct.sensorTypeCode == fileInfo[recordingsNumber].unitSensorCode)
                            {
                                fileInfo[recordingsNumber].unitSensorName = sensorTypeStruct.sensorTypeName;
                            }
                        }
                        fileInfo[recordingsNumber].userUnitSensorCode = fileInfo[recordingsNumber].unitSensorCode;
                        fileInfo[recordingsNumber].userUnitSensorName = fileInfo[recordingsNumber].unitSensorName;
                        fileInfo[recordingsNumber].analogueCalibrationPointCount = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationPointCount;
                        fileInfo[recordingsNumber].analogueCalibrationFSD = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationFSD;
                        fileInfo[recordingsNumber].analogueCalibrationShiftValue = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationShiftValue;                        
                        fileInfo[recordingsNumber].analogueCalibrationX = new ushort[5];
                        fileInfo[recordingsNumber].analogueCalibrationY = new ushort[5];
                        fileInfo[recordingsNumber].analogueCalibrationX[0] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX0;
                        fileInfo[recordingsNumber].analogueCalibrationX[1] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX1;
                        fileInfo[recordingsNumber].analogueCalibrationX[2] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX2;
                        fileInfo[recordingsNumber].analogueCalibrationX[3] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX3;
                        fileInfo[recordingsNumber].analogueCalibrationX[4] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX4;
                        fileInfo[recordingsNumber].analogueCalibrationY[0] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY0;
                        fileInfo[recordingsNumber].analogueCalibrationY[1] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY1;
                        fileInfo[recordingsNumber].analogueCalibrationY[2] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY2;
                        fileInfo[recordingsNumber].analogueCalibrationY[3] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY3;
                        fileInfo[recordingsNumber].analogueCalibrationY[4] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY4;
                        fileInfo[recordingsNumber].csq = this.loggerHeader.loggerHeader.csq;
                        byte battery1Cutoff, battery2Cutoff;
                        this.loggerHeader.GetBattery(0, out fileInfo[recordingsNumber].batteryVoltage1Tenths, out battery1Cutoff, out battery2Cutoff);
                        this.loggerHeader.GetBattery(1, out fileInfo[recordingsNumber].batteryVoltage2Tenths, out battery1Cutoff, out battery2Cutoff);
                        /* GPS data in the bazooka file */
                        fileInfo[recordingsNumber].gpsParametersValid = builderRecordingData.gprsParametersValid;
                        fileInfo[recordingsNumber].gpsLoggerTime = new int[3];
                        fileInfo[recordingsNumber].gpsLoggerTime[0] = builderRecordingData.gpsLoggerTimeSeconds;
                        fileInfo[recordingsNumber].gpsLoggerTime[1] = builderRecordingData.gpsLoggerTimeMinutes;
                        fileInfo[recordingsNumber].gpsLoggerTime[2] = builderRecordingData.gpsLoggerTimeHours;
                        fileInfo[recordingsNumber].gpsUTCTime = new int[3];
                        fileInfo[recordingsNumber].gpsUTCTime[0] = builderRecordingData.gpsUTCTimeSeconds;
                        fileInfo[recordingsNumber].gpsUTCTime[1] = builderRecordingData.gpsUTCTimeMinutes;
                        fileInfo[recordingsNumber].gpsUTCTime[2] = builderRecordingData.gpsUTCTimeHours;
                        fileInfo[recordingsNumber].gpsTimeDifference50micros = builderRecordingData.gpsTimeDifference50micros;
                        fileInfo[recordingsNumber].gpsTimeDrift10SecondsMicroSeconds = builderRecordingData.timeDrift10SecondsMicroSeconds;
                        fileInfo[recordingsNumber].gpsLatitude = "";
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude0).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude1).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude2).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude3).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude4).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude5).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude6).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude7).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude8).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude9).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude10).ToString();
                        fileInfo[recordingsNumber].gpsNorthSouth = builderRecordingData.northSouth;
                        fileInfo[recordingsNumber].gpsLongitude = "";
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude0).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude1).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude2).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude3).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude4).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude5).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude6).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude7).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude8).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude9).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude10).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude11).ToString();
                        fileInfo[recordingsNumber].gpsEastWest = builderRecordingData.eastWest;
                        textFilename = "";
                        // The folder and name are worked out again for every recording; when
                        // folder creation fails, textFilename stays empty for that pass.
                        if ((this.CreateLoggerFolder(this.loggerHeader.GetIdentityString(), out textFilename) > 0))
                        {
                            textFilename = textFilename + "\\";
                            fileInfo[recordingsNumber].recordStartTime = new int[6];
                            fileInfo[recordingsNumber].recordStartTime[0] = builderRecordingData.startSec;
                            fileInfo[recordingsNumber].recordStartTime[1] = builderRecordingData.startMin;
                            fileInfo[recordingsNumber].recordStartTime[2] = builderRecordingData.startHour;
                            fileInfo[recordingsNumber].recordStartTime[3] = builderRecordingData.startDay;
                            fileInfo[recordingsNumber].recordStartTime[4] = builderRecordingData.startMonth;
                            fileInfo[recordingsNumber].recordStartTime[5] = builderRecordingData.startYear;

                            byte dataLoggingRateMode, dataLoggingRateValue;
                            this.loggerHeader.GetDataLoggingRateModeValue(fileNumber, out dataLoggingRateMode, out dataLoggingRateValue);
                            // The start time is always taken from record 0, which keeps the name
                            // the same for all recordings of the file.
                            textFilename = textFilename + GCRDatabase.CreateDataFilename(loggerHeader.GetIdentityString(), fileNumber, fileInfo[0].recordStartTime, fileInfo[recordingsNumber].unitSensorCode,
                                        fileInfo[recordingsNumber].loggingMode, fileInfo[recordingsNumber].hardwareChannel, dataLoggingRateMode, dataLoggingRateValue);
                           
                            byte[] loggerTypeArray;
                            TormeTro.CopyGenericHeaderIntoByteArray(this.genericHeader.genericHeader, out loggerTypeArray);
                            fileInfo[recordingsNumber].loggerType = "";
                            for (int loggerTypeArrayNumber = 0; (loggerTypeArrayNumber < loggerTypeArray.Length); loggerTypeArrayNumber += 1)
                            {
                                fileInfo[recordingsNumber].loggerType = fileInfo[recordingsNumber].loggerType + loggerTypeArray[loggerTypeArrayNumber].ToString("X2");
                                if ((loggerTypeArrayNumber < (loggerTypeArray.Length - 1)))
                                {
                                    fileInfo[recordingsNumber].loggerType = fileInfo[recordingsNumber].loggerType + " ";
                                }
                            }
                            fileInfo[recordingsNumber].loggerSerial = System.Convert.ToString(this.loggerHeader.loggerHeader.loggerSerial);
                            fileInfo[recordingsNumber].hardwareChannel = this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber;
                        }
                    }
                }
                // All records, including default ones for recordings without data, are passed to
                // the multiple-recording writer.
                GCRDatabase.CreateGCRXMLMutlipleRecordingDataFile(textFilename, fileInfo);
                this.DataProcessed = true;
                downloadedFile.filename = textFilename;
                downloadedFile.fileNumber = fileNumber;
                downloadedFile.identity = this.loggerHeader.GetIdentityString();
                this.downloadedDataFiles.Add(downloadedFile);
            }
            return this.DataProcessed;
        }
        
        /// <summary>
        /// Parses a GPS download into recordings and writes one multiple-recording XML file. Start
        /// times are not taken from the recordings: they are laid end to end, ending at the
        /// logger's last data time, and each start is written into the recording's start fields
        /// before the record is filled.
        /// </summary>
        public bool ProcessGCRBinaryGPSData(int fileNumber)
        {
            string gcrFilename;
            
            downloadedFileStruct downloadedFile;
            
            SerialCommsBase.BazookaRecordingDataStruct[] recordingsData;
            
            recordingsData = null;
            
            gcrFilename = this.GcrComms.GetDownloadFilename();
            string textFilename = "";
            DateTime currentTime;
            
            int[] lastDataTime;
            int[] loggingRate;
            byte loggingRateMode, loggingRateValue;
            int[] loggerTime;
            int logRateSeconds;
            currentTime = System.DateTime.Now;
            string firmwareVersionString;
            int firmwareVersionMajor;
            int firmwareVersionMinor;
            bool firmwareVersionBeta;
            firmwareVersionString = this.loggerHeader.GetFirmwareVersionString();
            this.loggerHeader.GetFirmwareVersion(out firmwareVersionMajor, out firmwareVersionMinor, out firmwareVersionBeta);
            this.loggerHeader.GetLastDataTime(fileNumber, out lastDataTime);
            this.loggerHeader.GetDataLoggingRate(fileNumber, out loggingRate);
            this.loggerHeader.GetDataLoggingRateModeValue(fileNumber, out loggingRateMode, out loggingRateValue);
            this.loggerHeader.GetRealTime(out loggerTime);
            logRateSeconds = loggingRate[0] + (loggingRate[1] * 60) + (loggingRate[2] * 3600);
            if ((this.GcrComms.GetGCRBinaryGPSData(out recordingsData, true, gcrFilename, lastDataTime, loggingRateMode, loggingRateValue, logRateSeconds) > 0))
            {
                gcrDataFileInfo[] fileInfo;
                fileInfo = new gcrDataFileInfo[(recordingsData.Length)];
                //Work out the start time of the file from the last data time minus the logging rate times the number of samples
                long allDataSamples, fileStartTime;
                allDataSamples = 0;
                // Counts every sample in the recordings that have data, to find how far back the
                // first one starts.
                for(int recordNumber = 0; recordNumber < recordingsData.Length; recordNumber ++)
                {
                    if(recordingsData[recordNumber].data != null)
                    {
                        allDataSamples+=recordingsData[recordNumber].data.Length;
                    }
                }
                // First start is the last data time less all samples times the interval: 30 and 20
                // samples at 60 s ending at 12:00:00 start at 11:10:00.
                fileStartTime = TimeCoversions.TimeArraySMHDMYToTicks(lastDataTime);
                fileStartTime -=(allDataSamples* logRateSeconds * TimeCoversions.tickSecond);
                for (int recordingsNumber = 0; (recordingsNumber < recordingsData.Length); recordingsNumber += 1)
                {
                    if ((recordingsData[recordingsNumber].data != null))
                    {
                        SerialCommsBase.BazookaRecordingDataStruct builderRecordingData;
                        builderRecordingData = recordingsData[recordingsNumber];
                        int[] dateTemp = new int[6];
                        // The computed start is written into the recording's start fields as
                        // 16-bit values, so the start time and record start time below use it.
                        TimeCoversions.TicksToTimeArraySMHDMY(fileStartTime, dateTemp);
                        builderRecordingData.startSec = (UInt16)dateTemp[0];
                        builderRecordingData.startMin = (UInt16)dateTemp[1];
                        builderRecordingData.startHour = (UInt16)dateTemp[2];
                        builderRecordingData.startDay = (UInt16)dateTemp[3];
                        builderRecordingData.startMonth = (UInt16)dateTemp[4];
                        builderRecordingData.startYear = (UInt16)dateTemp[5];
                        fileInfo[recordingsNumber].swNameVersion = this.GetSWNameAndVersion();
                        fileInfo[recordingsNumber].csq = this.loggerHeader.loggerHeader.csq;
                        fileInfo[recordingsNumber].fwVersion = (firmwareVersionMajor.ToString() + ("." + firmwareVersionMinor.ToString()));
                        fileInfo[recordingsNumber].swNameVersion = this.GetSWNameAndVersion();
                        fileInfo[recordingsNumber].hz32Count = this.loggerHeader.loggerHeader.hz32Count;
                        fileInfo[recordingsNumber].khz32Count = this.loggerHeader.loggerHeader.khz32Count;
                        fileInfo[recordingsNumber].downloadTime = new int[6];
                        fileInfo[recordingsNumber].downloadTime[0] = currentTime.Second;
                        fileInfo[recordingsNumber].downloadTime[1] = currentTime.Minute;
                        fileInfo[recordingsNumber].downloadTime[2] = currentTime.Hour;
                        fileInfo[recordingsNumber].downloadTime[3] = currentTime.Day;
                        fileInfo[recordingsNumber].downloadTime[4] = currentTime.Month;
                        fileInfo[recordingsNumber].downloadTime[5] = currentTime.Year;
                        fileInfo[recordingsNumber].loggerTime = new int[6];
                        fileInfo[recordingsNumber].loggerTime[0] = loggerTime[0];
                        fileInfo[recordingsNumber].loggerTime[1] = loggerTime[1];
                        fileInfo[recordingsNumber].loggerTime[2] = loggerTime[2];
                        fileInfo[recordingsNumber].loggerTime[3] = loggerTime[3];
                        fileInfo[recordingsNumber].loggerTime[4] = loggerTime[4];
                        fileInfo[recordingsNumber].loggerTime[5] = loggerTime[5];
                        fileInfo[recordingsNumber].dataStartTime = new int[6];
                        fileInfo[recordingsNumber].dataStartTime[0] = builderRecordingData.startSec;
                        fileInfo[recordingsNumber].dataStartTime[1] = builderRecordingData.startMin;
                        fileInfo[recordingsNumber].dataStartTime[2] = builderRecordingData.startHour;
                        fileInfo[recordingsNumber].dataStartTime[3] = builderRecordingData.startDay;
                        fileInfo[recordingsNumber].dataStartTime[4] = builderRecordingData.startMonth;
                        fileInfo[recordingsNumber].dataStartTime[5] = builderRecordingData.startYear;
                        fileInfo[recordingsNumber].dataStartTimeMillisecondsOffset = 0;
                        fileInfo[recordingsNumber].data = builderRecordingData.data;
                        fileInfo[recordingsNumber].locationName = loggerHeader.GetIdentityString();
                        fileInfo[recordingsNumber].locationName = fileInfo[recordingsNumber].locationName.TrimEnd(null);
                        fileInfo[recordingsNumber].fileNumber = fileNumber;
                        fileInfo[recordingsNumber].dataLength = fileInfo[recordingsNumber].data.Length;
                        fileInfo[recordingsNumber].flags = new ushort[fileInfo[recordingsNumber].dataLength];
                        fileInfo[recordingsNumber].unitSensorName = "";
                        fileInfo[recordingsNumber].unitSensorCode = 0;
                        fileInfo[recordingsNumber].unitsString = "";

                        int[] lastDataTime2;
                        this.loggerHeader.GetLastDataTime(fileNumber, out lastDataTime2);
                        this.loggerHeader.GetRealTime(out loggerTime);

                        int[] dataloggingRate;
                        this.loggerHeader.GetDataLoggingRateFromModeAndValue(out dataloggingRate, builderRecordingData.loggingRateMode, builderRecordingData.loggingRateValue);
                        
                        int[] sampleRate;
                        this.loggerHeader.GetDataSampleRate(fileNumber, out sampleRate);
                        LoggingModes loggingMode;
                        this.loggerHeader.GetLoggingMode(fileNumber, out loggingMode);
                        fileInfo[recordingsNumber].loggingRate = TimeCoversions.TimeToTicks(dataloggingRate[3], dataloggingRate[0], dataloggingRate[1], dataloggingRate[2]);
                        fileInfo[recordingsNumber].sampleRate = TimeCoversions.TimeToTicks(sampleRate[0], sampleRate[1], sampleRate[2]);
                        double dataStartTimeTicks;
                        dataStartTimeTicks = TimeCoversions.TimeArraySMHDMYToTicks(lastDataTime2);
                        fileInfo[recordingsNumber].loggingRate /= TimeCoversions.tickSecond;
                        fileInfo[recordingsNumber].sampleRate /= TimeCoversions.tickSecond;
                        this.loggerHeader.GetHardwareChannelType(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out fileInfo[recordingsNumber].hardwareChannelType);
                        fileInfo[recordingsNumber].loggerCalX = 1;
                        fileInfo[recordingsNumber].loggerCalY = 1;
                        ushort hardwareChannelCalX;
                        ushort hardwareChannelCalY;
                        uint fileCalX;
                        uint fileCalY;
                        int hardwareChannelOffset;
                        this.loggerHeader.GetHardwareChannelCal(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out fileCalX, out fileCalY);
                        this.loggerHeader.GetHardwareChannelOffset(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out hardwareChannelOffset);
                        this.loggerHeader.GetFileCal(fileNumber, out hardwareChannelCalX, out hardwareChannelCalY);
                        fileInfo[recordingsNumber].loggerCalX = hardwareChannelCalX;
                        fileInfo[recordingsNumber].loggerCalY = hardwareChannelCalY;
                        fileInfo[recordingsNumber].transducer.digitalUnitsPulseThousandths = (int)this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].unitsPerPulse;
                        fileInfo[recordingsNumber].transducer.offsetThousandths = hardwareChannelOffset;
                        fileInfo[recordingsNumber].transducer.mAmVEngUnitsValueLowThousandths = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVEngUnitsValueLow;
                        fileInfo[recordingsNumber].transducer.mAmVEngUnitsValueHighThousandths = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVEngUnitsValueHigh;
                        fileInfo[recordingsNumber].transducer.mAmVEngUnits = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVEngUnits;
                        fileInfo[recordingsNumber].transducer.mAmVRawValueLow = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVLow;
                        fileInfo[recordingsNumber].transducer.mAmVRawValueHigh = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVHigh;
                        fileInfo[recordingsNumber].loggerCalX = hardwareChannelCalX;
                        fileInfo[recordingsNumber].loggerCalY = hardwareChannelCalY;
                        fileInfo[recordingsNumber].transducer.analogX = (int)fileCalX;
                        fileInfo[recordingsNumber].transducer.analogY = (int)fileCalY;
                        if (fileInfo[recordingsNumber].hardwareChannelType == HardwareChannelType.Pressure)
                        {
                            if ((firmwareVersionMajor < 1) 
                                        || ((firmwareVersionMajor == 1) 
                                        && ((firmwareVersionMinor <= 1) 
                                        || ((firmwareVersionMinor == 2) 
                                        && !firmwareVersionBeta))))
                            {
                                fileInfo[recordingsNumber].loggerCalX = ((int)(fileCalX));
                                fileInfo[recordingsNumber].loggerCalY = ((int)(fileCalY));
                                fileInfo[recordingsNumber].transducer.analogX = hardwareChannelCalX;
                                fileInfo[recordingsNumber].transducer.analogY = hardwareChannelCalY;
                            }
                        }
                        fileInfo[recordingsNumber].userTransducer = fileInfo[recordingsNumber].transducer;
                        fileInfo[recordingsNumber].loggingMode = ((int)(loggingMode));
                        fileInfo[recordingsNumber].loggingModeName = this.GetLoggingModeText(loggingMode);
                        switch (fileInfo[recordingsNumber].hardwareChannelType)
                        {
                            case valbeLia.HardwareChannelType.Pressure: 
                                fileInfo[recordingsNumber].unitSensorCode = 1;
                                break;
                            case valbeLia.HardwareChannelType.mA420: 
                                fileInfo[recordingsNumber].unitSensorCode = 1;
                                break;
                            case valbeLia.HardwareChannelType.Digital: 
                                fileInfo[recordingsNumber].unitSensorCode = 0;
                                break;
                        }                        
                        UnitStore.Units.sensorTypeStruct sensorTypeStruct;
                        int unitCount;
                        int unitNumber;
                        unitCount = UnitStore.Units.GetInstance().GetSensorTypeCount();
                        for (unitNumber = 0; unitNumber < unitCount; unitNumber++)
                        {
                            UnitStore.Units.GetInstance().GetSensorType(unitNumber, out sensorTypeStruct);
                            if (sensorTypeStruct.sensorTypeCode == fileInfo[recordingsNumber].unitSensorCode)
                            {
                                fileInfo[recordingsNumber].unitSensorName = sensorTypeStruct.sensorTypeName;
                            }
                        }
                        fileInfo[recordingsNumber].userUnitSensorCode = fileInfo[recordingsNumber].unitSensorCode;
                        fileInfo[recordingsNumber].userUnitSensorName = fileInfo[recordingsNumber].unitSensorName;
                        fileInfo[recordingsNumber].analogueCalibrationPointCount = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationPointCount;
                        fileInfo[recordingsNumber].analogueCalibrationFSD = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationFSD;
                        fileInfo[recordingsNumber].analogueCalibrationShiftValue = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationShiftValue;                        
                        fileInfo[recordingsNumber].analogueCalibrationX = new ushort[5];
                        fileInfo[recordingsNumber].analogueCalibrationY = new ushort[5];
                        fileInfo[recordingsNumber].analogueCalibrationX[0] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX0;
                        fileInfo[recordingsNumber].analogueCalibrationX[1] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX1;
                        fileInfo[recordingsNumber].analogueCalibrationX[2] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX2;
                        fileInfo[recordingsNumber].analogueCalibrationX[3] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX3;
                        fileInfo[recordingsNumber].analogueCalibrationX[4] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX4;
                        fileInfo[recordingsNumber].analogueCalibrationY[0] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY0;
                        fileInfo[recordingsNumber].analogueCalibrationY[1] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY1;
                        fileInfo[recordingsNumber].analogueCalibrationY[2] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY2;
                        fileInfo[recordingsNumber].analogueCalibrationY[3] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY3;
                        fileInfo[recordingsNumber].analogueCalibrationY[4] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY4;
                        fileInfo[recordingsNumber].csq = this.loggerHeader.loggerHeader.csq;
                        byte battery1Cutoff, battery2Cutoff;
                        this.loggerHeader.GetBattery(0, out fileInfo[recordingsNumber].batteryVoltage1Tenths, out battery1Cutoff, out battery2Cutoff);
                        this.loggerHeader.GetBattery(1, out fileInfo[recordingsNumber].batteryVoltage2Tenths, out battery1Cutoff, out battery2Cutoff);
                        /* GPS data in the bazooka file */
                        fileInfo[recordingsNumber].gpsParametersValid = builderRecordingData.gprsParametersValid;
                        fileInfo[recordingsNumber].gpsLoggerTime = new int[3];
                        fileInfo[recordingsNumber].gpsLoggerTime[0] = builderRecordingData.gpsLoggerTimeSeconds;
                        fileInfo[recordingsNumber].gpsLoggerTime[1] = builderRecordingData.gpsLoggerTimeMinutes;
                        fileInfo[recordingsNumber].gpsLoggerTime[2] = builderRecordingData.gpsLoggerTimeHours;
                        fileInfo[recordingsNumber].gpsUTCTime = new int[3];
                        fileInfo[recordingsNumber].gpsUTCTime[0] = builderRecordingData.gpsUTCTimeSeconds;
                        fileInfo[recordingsNumber].gpsUTCTime[1] = builderRecordingData.gpsUTCTimeMinutes;
                        fileInfo[recordingsNumber].gpsUTCTime[2] = builderRecordingData.gpsUTCTimeHours;
                        fileInfo[recordingsNumber].gpsTimeDifference50micros = builderRecordingData.gpsTimeDifference50micros;
                        fileInfo[recordingsNumber].gpsTimeDrift10SecondsMicroSeconds = builderRecordingData.timeDrift10SecondsMicroSeconds;
                        fileInfo[recordingsNumber].gpsLatitude = "";
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude0).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude1).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude2).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude3).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude4).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude5).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude6).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude7).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude8).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude9).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)builderRecordingData.latitude10).ToString();
                        fileInfo[recordingsNumber].gpsNorthSouth = builderRecordingData.northSouth;
                        fileInfo[recordingsNumber].gpsLongitude = "";
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude0).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude1).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude2).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude3).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude4).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude5).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude6).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude7).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude8).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude9).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude10).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)builderRecordingData.longitude11).ToString();
                        fileInfo[recordingsNumber].gpsEastWest = builderRecordingData.eastWest;
                        textFilename = "";
                        if ((this.CreateLoggerFolder(this.loggerHeader.GetIdentityString(), out textFilename) > 0))
                        {
                            textFilename = textFilename + "\\";
                            fileInfo[recordingsNumber].recordStartTime = new int[6];
                            fileInfo[recordingsNumber].recordStartTime[0] = builderRecordingData.startSec;
                            fileInfo[recordingsNumber].recordStartTime[1] = builderRecordingData.startMin;
                            fileInfo[recordingsNumber].recordStartTime[2] = builderRecordingData.startHour;
                            fileInfo[recordingsNumber].recordStartTime[3] = builderRecordingData.startDay;
                            fileInfo[recordingsNumber].recordStartTime[4] = builderRecordingData.startMonth;
                            fileInfo[recordingsNumber].recordStartTime[5] = builderRecordingData.startYear;
                            this.loggerHeader.GetDataLoggingRateModeValue(fileNumber, out loggingRateMode, out loggingRateValue);
                            // As in the DG3 parser, the name uses record 0's start time, here the
                            // computed start of the first recording.
                            textFilename = textFilename + GCRDatabase.CreateDataFilename(this.loggerHeader.GetIdentityString(), fileNumber, fileInfo[0].recordStartTime,
                                        fileInfo[recordingsNumber].unitSensorCode, fileInfo[recordingsNumber].loggingMode, fileInfo[recordingsNumber].hardwareChannel,
                                        loggingRateMode, loggingRateValue);
                            byte[] loggerTypeArray;
                            TormeTro.CopyGenericHeaderIntoByteArray(this.genericHeader.genericHeader, out loggerTypeArray);
                            fileInfo[recordingsNumber].loggerType = "";
                            for (int loggerTypeArrayNumber = 0; (loggerTypeArrayNumber < loggerTypeArray.Length); loggerTypeArrayNumber += 1)
                            {
                                fileInfo[recordingsNumber].loggerType = fileInfo[recordingsNumber].loggerType + loggerTypeArray[loggerTypeArrayNumber].ToString("X2");
                                if ((loggerTypeArrayNumber < (loggerTypeArray.Length - 1)))
                                {
                                    fileInfo[recordingsNumber].loggerType = fileInfo[recordingsNumber].loggerType + " ";
                                }
                            }
                            fileInfo[recordingsNumber].loggerSerial = System.Convert.ToString(this.loggerHeader.loggerHeader.loggerSerial);
                            fileInfo[recordingsNumber].hardwareChannel = this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber;
                        }
                        // The next recording starts where this one ends: after 30 samples at 60 s,
                        // 11:10:00 becomes 11:40:00.
                        fileStartTime += (builderRecordingData.data.Length * logRateSeconds * TimeCoversions.tickSecond);
                    }
                }
                GCRDatabase.CreateGCRXMLMutlipleRecordingDataFile(textFilename, fileInfo);
                this.DataProcessed = true;
                downloadedFile.filename = textFilename;
                downloadedFile.fileNumber = fileNumber;
                downloadedFile.identity = this.loggerHeader.GetIdentityString();
                this.downloadedDataFiles.Add(downloadedFile);
            }
            return this.DataProcessed;
        }
        
        /// <summary>
        /// Builds one series covering all recordings that share recording 0's rate mode and value.
        /// Start time and rate come from recording 0, and each matching recording is copied to its
        /// offset in intervals from that start. recordingsData must hold at least one entry, and
        /// points no recording covers are left at 0.0.
        /// </summary>
        public void CreateGCRBinaryBazookaCombinedData(SerialCommsBase.BazookaRecordingDataStruct[] recordingsData, out SerialCommsBase.BazookaRecordingDataStruct combinedRecordingsData)
        {
            combinedRecordingsData = new SerialCommsBase.BazookaRecordingDataStruct();
            combinedRecordingsData.startSec = recordingsData[0].startSec;
            combinedRecordingsData.startMin = recordingsData[0].startMin;
            combinedRecordingsData.startHour = recordingsData[0].startHour;
            combinedRecordingsData.startDay = recordingsData[0].startDay;
            combinedRecordingsData.startMonth = recordingsData[0].startMonth;
            combinedRecordingsData.startYear = recordingsData[0].startYear;
            combinedRecordingsData.loggingRateMode = recordingsData[0].loggingRateMode;
            combinedRecordingsData.loggingRateValue = recordingsData[0].loggingRateValue;
            combinedRecordingsData.identity = "";
            combinedRecordingsData.gprsParametersValid = false;
            // The loop keeps overwriting this index, so it ends as the highest-numbered matching
            // recording with data, and that recording sets the series length.
            int firstDataRecord = 0;
            for (int recordNumber = 0; recordNumber < recordingsData.Length; recordNumber++)
            {
                if ((recordingsData[recordNumber].loggingRateMode == combinedRecordingsData.loggingRateMode)
                            && (recordingsData[recordNumber].loggingRateValue == combinedRecordingsData.loggingRateValue)
                            && (recordingsData[recordNumber].data != null))
                {
                    firstDataRecord = recordNumber;
                }
            }
            long bazookaFileTicks, bazookaFileRecordTicks;
            int[] loggingRate;
            bazookaFileTicks = TimeCoversions.TimeDateToTicks(combinedRecordingsData.startSec, combinedRecordingsData.startMin, combinedRecordingsData.startHour, combinedRecordingsData.startDay, combinedRecordingsData.startMonth, combinedRecordingsData.startYear);
            bazookaFileRecordTicks = TimeCoversions.TimeDateToTicks(recordingsData[firstDataRecord].startSec, recordingsData[firstDataRecord].startMin, recordingsData[firstDataRecord].startHour, recordingsData[firstDataRecord].startDay, recordingsData[firstDataRecord].startMonth, recordingsData[firstDataRecord].startYear);
            this.loggerHeader.GetDataLoggingRateFromModeAndValue(out loggingRate, recordingsData[firstDataRecord].loggingRateMode, recordingsData[firstDataRecord].loggingRateValue);
            long lograteTicks;
            lograteTicks = TimeCoversions.TimeToTicks(loggingRate[3], loggingRate[0], loggingRate[1], loggingRate[2]);
            long recordLastTime;
            // Length in intervals from recording 0's start to the end of that recording. With
            // recording 0 at T, a recording starting 200 minutes later with 50 samples and a 60 s
            // rate gives (12000 s + 3000 s) / 60 s = 250 points.
            recordLastTime = (bazookaFileRecordTicks + recordingsData[firstDataRecord].data.Length * lograteTicks - bazookaFileTicks) / lograteTicks;
            combinedRecordingsData.data = new double[recordLastTime];
            for (int recordNumber = 0; recordNumber < recordingsData.Length; recordNumber++)
            {
                if ((recordingsData[recordNumber].loggingRateMode == combinedRecordingsData.loggingRateMode)
                            && (recordingsData[recordNumber].loggingRateValue == combinedRecordingsData.loggingRateValue)
                            && (recordingsData[recordNumber].data != null))
                {
                    long dataPointStart;
                    // Each recording's first point goes at its start minus recording 0's start,
                    // divided by the interval: a recording starting 200 minutes later at 60 s goes
                    // in at point 200. Recordings that overlap overwrite the earlier values.
                    dataPointStart = (TimeCoversions.TimeDateToTicks(recordingsData[recordNumber].startSec, recordingsData[recordNumber].startMin, recordingsData[recordNumber].startHour, recordingsData[recordNumber].startDay, recordingsData[recordNumber].startMonth, recordingsData[recordNumber].startYear) - bazookaFileTicks) / lograteTicks;
                    for (int dataPointNumber = 0; dataPointNumber < recordingsData[recordNumber].data.Length; dataPointNumber++)
                    {
                        combinedRecordingsData.data[(dataPointStart + dataPointNumber)] = recordingsData[recordNumber].data[dataPointNumber];
                    }
                }
            }
        }

        /// <summary>
        /// Parses a transient download. Recordings with data are copied into a compact array and a
        /// record with millisecond start precision is filled for each. Recordings that carry
        /// straight on from the previous one at the same rate are joined, and the result is written
        /// as one multiple-recording XML file.
        /// </summary>
        public bool ProcessDownloadedGCRBinaryTransientData(int fileNumber)
        {
            string gcrFilename;

            serialComms.SerialCommsBase.TransientRecordingDataStruct[] bazookaData;
            serialComms.SerialCommsBase.TransientRecordingDataStruct[] recordingsData = null;
            
            downloadedFileStruct downloadedFile;
            
            gcrFilename = this.GcrComms.GetDownloadFilename();
            string textFilename;
            DateTime currentTime;
            
            currentTime = System.DateTime.Now;
            string firmwareVersionString;
            int firmwareVersionMajor;
            int firmwareVersionMinor;
            bool firmwareVersionBeta;
            
            
            int[] loggerTime;
            firmwareVersionString = this.loggerHeader.GetFirmwareVersionString();
            this.loggerHeader.GetFirmwareVersion(out firmwareVersionMajor, out firmwareVersionMinor, out firmwareVersionBeta);
            this.loggerHeader.GetRealTime(out loggerTime);
            textFilename = "";
            if ((this.GcrComms.GetGCRBinaryTransientData(out bazookaData, true, gcrFilename) > 0))
            {
                int recordingCount;

                // Two passes over the decoded recordings: the first counts those with at least one
                // sample, the second copies them in order. When none have data, recordingsData
                // stays null and nothing is written.
                if(bazookaData != null)
                {
                    //Copy all the records with some data in to a new array just so we have less data to worry about.
                    recordingCount = 0;
                    for(int bazookaDataCount = 0; bazookaDataCount < bazookaData.Length; bazookaDataCount ++)
                    {
                        if(bazookaData[bazookaDataCount].data != null && bazookaData[bazookaDataCount].data.Length > 0)
                        {
                            recordingCount++;
                        }
                    }
                    if(recordingCount > 0)
                    {
                        recordingsData = new serialComms.SerialCommsBase.TransientRecordingDataStruct[recordingCount];
                        recordingCount = 0;
                        for(int bazookaDataCount = 0; bazookaDataCount < bazookaData.Length; bazookaDataCount ++)
                        {
                            if(bazookaData[bazookaDataCount].data != null && bazookaData[bazookaDataCount].data.Length > 0)
                            {
                                recordingsData[recordingCount] = bazookaData[bazookaDataCount];
                                recordingCount++;
                            }
                        }
                    }
                }
                if(recordingsData != null)
                {
                    gcrDataFileInfo[] fileInfo;
                    fileInfo = new gcrDataFileInfo[(recordingsData.Length)];
                    
                    for (int recordingsNumber = 0; (recordingsNumber < recordingsData.Length); recordingsNumber += 1)
                    {
                        fileInfo[recordingsNumber].swNameVersion = this.GetSWNameAndVersion();
                        fileInfo[recordingsNumber].csq = this.loggerHeader.loggerHeader.csq;
                        fileInfo[recordingsNumber].fwVersion = (firmwareVersionMajor.ToString() + ("." + firmwareVersionMinor.ToString()));
                        fileInfo[recordingsNumber].swNameVersion = this.GetSWNameAndVersion();
                        fileInfo[recordingsNumber].hz32Count = this.loggerHeader.loggerHeader.hz32Count;
                        fileInfo[recordingsNumber].khz32Count = this.loggerHeader.loggerHeader.khz32Count;
                        fileInfo[recordingsNumber].downloadTime = new int[6];
                        fileInfo[recordingsNumber].downloadTime[0] = currentTime.Second;
                        fileInfo[recordingsNumber].downloadTime[1] = currentTime.Minute;
                        fileInfo[recordingsNumber].downloadTime[2] = currentTime.Hour;
                        fileInfo[recordingsNumber].downloadTime[3] = currentTime.Day;
                        fileInfo[recordingsNumber].downloadTime[4] = currentTime.Month;
                        fileInfo[recordingsNumber].downloadTime[5] = currentTime.Year;
                        fileInfo[recordingsNumber].loggerTime = new int[6];
                        fileInfo[recordingsNumber].loggerTime[0] = loggerTime[0];
                        fileInfo[recordingsNumber].loggerTime[1] = loggerTime[1];
                        fileInfo[recordingsNumber].loggerTime[2] = loggerTime[2];
                        fileInfo[recordingsNumber].loggerTime[3] = loggerTime[3];
                        fileInfo[recordingsNumber].loggerTime[4] = loggerTime[4];
                        fileInfo[recordingsNumber].loggerTime[5] = loggerTime[5];
                        fileInfo[recordingsNumber].dataStartTime = new int[6];
                        fileInfo[recordingsNumber].dataStartTime[0] = recordingsData[recordingsNumber].startSec;
                        fileInfo[recordingsNumber].dataStartTime[1] = recordingsData[recordingsNumber].startMin;
                        fileInfo[recordingsNumber].dataStartTime[2] = recordingsData[recordingsNumber].startHour;
                        fileInfo[recordingsNumber].dataStartTime[3] = recordingsData[recordingsNumber].startDay;
                        fileInfo[recordingsNumber].dataStartTime[4] = recordingsData[recordingsNumber].startMonth;
                        fileInfo[recordingsNumber].dataStartTime[5] = recordingsData[recordingsNumber].startYear;
                        fileInfo[recordingsNumber].dataStartTimeMillisecondsOffset = recordingsData[recordingsNumber].startmSec;
                        fileInfo[recordingsNumber].data = recordingsData[recordingsNumber].data;
                        fileInfo[recordingsNumber].locationName = this.loggerHeader.GetIdentityString();
                        fileInfo[recordingsNumber].fileNumber = fileNumber;
                        fileInfo[recordingsNumber].dataLength = fileInfo[recordingsNumber].data.Length;
                        fileInfo[recordingsNumber].flags = new ushort[fileInfo[recordingsNumber].dataLength];
                        fileInfo[recordingsNumber].unitSensorName = "";
                        fileInfo[recordingsNumber].unitSensorCode = 0;
                        fileInfo[recordingsNumber].unitsString = "";
                        int[] lastDataTime;
                        this.loggerHeader.GetLastDataTime(fileNumber, out lastDataTime);
                        this.loggerHeader.GetRealTime(out loggerTime);
                        int[] dataloggingRate;
                        // The interval is decoded from the recording's own rate mode and rate,
                        // both cast to bytes.
                        ValbeLia.DecodeHeaderLoggerRateModeAndValue((byte)recordingsData[recordingsNumber].loggingRateMode, (byte)recordingsData[recordingsNumber].loggingRate, out dataloggingRate);
                        int[] sampleRate;
                        this.loggerHeader.GetDataSampleRate(fileNumber, out sampleRate);
                        LoggingModes loggingMode;
                        this.loggerHeader.GetLoggingMode(fileNumber, out loggingMode);
                        fileInfo[recordingsNumber].loggingRate = TimeCoversions.TimeToTicks(dataloggingRate[3], dataloggingRate[0], dataloggingRate[1], dataloggingRate[2]);
                        fileInfo[recordingsNumber].sampleRate = TimeCoversions.TimeToTicks(sampleRate[0], sampleRate[1], sampleRate[2]);
                        // For very high frequencey sampling sometimes the start time does not differ by a whole second (i.e. 250ms) so reduce the start time by 1 second and add 1 second to the ms part if this is the case.
                        fileInfo[recordingsNumber].dataStartTimeMillisecondsOffset = fileInfo[recordingsNumber].dataStartTimeMillisecondsOffset - (int)(fileInfo[recordingsNumber].loggingRate / (TimeCoversions.tickSecond/1000));
                        if(fileInfo[recordingsNumber].dataStartTimeMillisecondsOffset < 0)
                        {
                            // A negative offset is carried by moving the start time back one
                            // second and adding tickSecond / 10000 to the offset.
                            TimeCoversions.TicksToTimeArraySMHDMY(TimeCoversions.TimeArraySMHDMYToTicks(fileInfo[recordingsNumber].dataStartTime) - TimeCoversions.tickSecond, fileInfo[recordingsNumber].dataStartTime);
                            fileInfo[recordingsNumber].dataStartTimeMillisecondsOffset = fileInfo[recordingsNumber].dataStartTimeMillisecondsOffset + (int)(TimeCoversions.tickSecond / 10000);
                        }
                        TimeCoversions.TimeArraySMHDMYToTicks(lastDataTime);
                        fileInfo[recordingsNumber].loggingRate /= TimeCoversions.tickSecond;
                        fileInfo[recordingsNumber].sampleRate /= TimeCoversions.tickSecond;
                        this.loggerHeader.GetHardwareChannelType(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out fileInfo[recordingsNumber].hardwareChannelType);
                        fileInfo[recordingsNumber].loggerCalX = 1;
                        fileInfo[recordingsNumber].loggerCalY = 1;

                        ushort hardwareChannelCalX;
                        ushort hardwareChannelCalY;
                        uint fileCalX;
                        uint fileCalY;
                        int hardwareChannelOffset;
                        this.loggerHeader.GetHardwareChannelCal(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out fileCalX, out fileCalY);
                        this.loggerHeader.GetHardwareChannelOffset(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out hardwareChannelOffset);
                        this.loggerHeader.GetFileCal(fileNumber, out hardwareChannelCalX, out hardwareChannelCalY);
                        fileInfo[recordingsNumber].transducer.digitalUnitsPulseThousandths = (int)this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].unitsPerPulse;
                        fileInfo[recordingsNumber].transducer.offsetThousandths = hardwareChannelOffset;
                        fileInfo[recordingsNumber].transducer.mAmVEngUnitsValueLowThousandths = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVEngUnitsValueLow;
                        fileInfo[recordingsNumber].transducer.mAmVEngUnitsValueHighThousandths = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVEngUnitsValueHigh;
                        fileInfo[recordingsNumber].transducer.mAmVEngUnits = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVEngUnits;
                        fileInfo[recordingsNumber].transducer.mAmVRawValueLow = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVLow;
                        fileInfo[recordingsNumber].transducer.mAmVRawValueHigh = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVHigh;
                        fileInfo[recordingsNumber].loggerCalX = hardwareChannelCalX;
                        fileInfo[recordingsNumber].loggerCalY = hardwareChannelCalY;
                        fileInfo[recordingsNumber].transducer.analogX = (int)fileCalX;
                        fileInfo[recordingsNumber].transducer.analogY = (int)fileCalY;
                        if (fileInfo[recordingsNumber].hardwareChannelType == HardwareChannelType.Pressure)
                        {
                            if ((firmwareVersionMajor < 1) 
                                        || ((firmwareVersionMajor == 1) 
                                        && ((firmwareVersionMinor <= 1) 
                                        || ((firmwareVersionMinor == 2) 
                                        && !firmwareVersionBeta))))
                            {
                                fileInfo[recordingsNumber].loggerCalX = ((int)(fileCalX));
                                fileInfo[recordingsNumber].loggerCalY = ((int)(fileCalY));
                                fileInfo[recordingsNumber].transducer.analogX = hardwareChannelCalX;
                                fileInfo[recordingsNumber].transducer.analogY = hardwareChannelCalY;
                            }
                        }
                        fileInfo[recordingsNumber].userTransducer = fileInfo[recordingsNumber].transducer;
                        fileInfo[recordingsNumber].loggingMode = ((int)(loggingMode));
                        fileInfo[recordingsNumber].loggingModeName = this.GetLoggingModeText(loggingMode);
                        switch (fileInfo[recordingsNumber].hardwareChannelType)
                        {
                            case valbeLia.HardwareChannelType.Pressure: 
                                fileInfo[recordingsNumber].unitSensorCode = 1;
                                break;
                            case valbeLia.HardwareChannelType.mA420: 
                                fileInfo[recordingsNumber].unitSensorCode = 1;
                                break;
                            case valbeLia.HardwareChannelType.Digital: 
                                fileInfo[recordingsNumber].unitSensorCode = 0;
                                break;
                        }                        
                        UnitStore.Units.sensorTypeStruct sensorTypeStruct;
                        int unitCount;
                        int unitNumber;
                        unitCount = UnitStore.Units.GetInstance().GetSensorTypeCount();
                        for (unitNumber = 0; unitNumber < unitCount; unitNumber++)
                        {
                            UnitStore.Units.GetInstance().GetSensorType(unitNumber, out sensorTypeStruct);
                            if (sensorTypeStruct.sensorTypeCode == fileInfo[recordingsNumber].unitSensorCode)
                            {
                                fileInfo[recordingsNumber].unitSensorName = sensorTypeStruct.sensorTypeName;
                            }
                        }
                        fileInfo[recordingsNumber].userUnitSensorCode = fileInfo[recordingsNumber].unitSensorCode;
                        fileInfo[recordingsNumber].userUnitSensorName = fileInfo[recordingsNumber].unitSensorName;
                        fileInfo[recordingsNumber].analogueCalibrationPointCount = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationPointCount;
                        fileInfo[recordingsNumber].analogueCalibrationFSD = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationFSD;
                        fileInfo[recordingsNumber].analogueCalibrationShiftValue = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationShiftValue;                        
                        fileInfo[recordingsNumber].analogueCalibrationX = new ushort[5];
                        fileInfo[recordingsNumber].analogueCalibrationY = new ushort[5];
                        fileInfo[recordingsNumber].analogueCalibrationX[0] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX0;
                        fileInfo[recordingsNumber].analogueCalibrationX[1] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX1;
                        fileInfo[recordingsNumber].analogueCalibrationX[2] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX2;
                        fileInfo[recordingsNumber].analogueCalibrationX[3] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX3;
                        fileInfo[recordingsNumber].analogueCalibrationX[4] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX4;
                        fileInfo[recordingsNumber].analogueCalibrationY[0] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY0;
                        fileInfo[recordingsNumber].analogueCalibrationY[1] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY1;
                        fileInfo[recordingsNumber].analogueCalibrationY[2] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY2;
                        fileInfo[recordingsNumber].analogueCalibrationY[3] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY3;
                        fileInfo[recordingsNumber].analogueCalibrationY[4] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY4;
                        fileInfo[recordingsNumber].csq = this.loggerHeader.loggerHeader.csq;
                        byte battery1Cutoff, battery2Cutoff;
                        this.loggerHeader.GetBattery(0, out fileInfo[recordingsNumber].batteryVoltage1Tenths, out battery1Cutoff, out battery2Cutoff);
                        this.loggerHeader.GetBattery(1, out fileInfo[recordingsNumber].batteryVoltage2Tenths, out battery1Cutoff, out battery2Cutoff);
                        /* GPS data in the bazooka file */
                        fileInfo[recordingsNumber].gpsParametersValid = recordingsData[recordingsNumber].gprsParametersValid;
                        fileInfo[recordingsNumber].gpsLoggerTime = new int[3];
                        fileInfo[recordingsNumber].gpsLoggerTime[0] = recordingsData[recordingsNumber].gpsLoggerTimeSeconds;
                        fileInfo[recordingsNumber].gpsLoggerTime[1] = recordingsData[recordingsNumber].gpsLoggerTimeMinutes;
                        fileInfo[recordingsNumber].gpsLoggerTime[2] = recordingsData[recordingsNumber].gpsLoggerTimeHours;
                        fileInfo[recordingsNumber].gpsUTCTime = new int[3];
                        fileInfo[recordingsNumber].gpsUTCTime[0] = recordingsData[recordingsNumber].gpsUTCTimeSeconds;
                        fileInfo[recordingsNumber].gpsUTCTime[1] = recordingsData[recordingsNumber].gpsUTCTimeMinutes;
                        fileInfo[recordingsNumber].gpsUTCTime[2] = recordingsData[recordingsNumber].gpsUTCTimeHours;
                        fileInfo[recordingsNumber].gpsTimeDifference50micros = recordingsData[recordingsNumber].gpsTimeDifference50micros;
                        fileInfo[recordingsNumber].gpsTimeDrift10SecondsMicroSeconds = recordingsData[recordingsNumber].timeDrift10SecondsMicroSeconds;
                        fileInfo[recordingsNumber].gpsLatitude = "";
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)recordingsData[recordingsNumber].latitude0).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)recordingsData[recordingsNumber].latitude1).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)recordingsData[recordingsNumber].latitude2).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)recordingsData[recordingsNumber].latitude3).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)recordingsData[recordingsNumber].latitude4).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)recordingsData[recordingsNumber].latitude5).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)recordingsData[recordingsNumber].latitude6).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)recordingsData[recordingsNumber].latitude7).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)recordingsData[recordingsNumber].latitude8).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)recordingsData[recordingsNumber].latitude9).ToString();
                        fileInfo[recordingsNumber].gpsLatitude = fileInfo[recordingsNumber].gpsLatitude + ((char)recordingsData[recordingsNumber].latitude10).ToString();
                        fileInfo[recordingsNumber].gpsNorthSouth = recordingsData[recordingsNumber].northSouth;
                        fileInfo[recordingsNumber].gpsLongitude = "";
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)recordingsData[recordingsNumber].longitude0).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)recordingsData[recordingsNumber].longitude1).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)recordingsData[recordingsNumber].longitude2).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)recordingsData[recordingsNumber].longitude3).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)recordingsData[recordingsNumber].longitude4).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)recordingsData[recordingsNumber].longitude5).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)recordingsData[recordingsNumber].longitude6).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)recordingsData[recordingsNumber].longitude7).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)recordingsData[recordingsNumber].longitude8).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)recordingsData[recordingsNumber].longitude9).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)recordingsData[recordingsNumber].longitude10).ToString();
                        fileInfo[recordingsNumber].gpsLongitude = fileInfo[recordingsNumber].gpsLongitude + ((char)recordingsData[recordingsNumber].longitude11).ToString();
                        fileInfo[recordingsNumber].gpsEastWest = recordingsData[recordingsNumber].eastWest;
                        textFilename = "";
                        if ((this.CreateLoggerFolder(this.loggerHeader.GetIdentityString(), out textFilename) > 0))
                        {
                            textFilename = textFilename + "\\";
                            // The record start time comes from the logger header for this file, so
                            // every recording gets the same file name.
                            this.loggerHeader.GetRecordStartTime(fileNumber, out fileInfo[recordingsNumber].recordStartTime);
                            byte loggingRateMode, loggingRateValue;
                            this.loggerHeader.GetDataLoggingRateModeValue(fileNumber, out loggingRateMode, out loggingRateValue);
                            textFilename = textFilename + GCRDatabase.CreateDataFilename(this.loggerHeader.GetIdentityString(), fileNumber, fileInfo[recordingsNumber].recordStartTime,
                                                                fileInfo[recordingsNumber].unitSensorCode, fileInfo[recordingsNumber].loggingMode, fileInfo[recordingsNumber].hardwareChannel, loggingRateMode, loggingRateValue);
                            byte[] loggerTypeArray;
                            TormeTro.CopyGenericHeaderIntoByteArray(this.genericHeader.genericHeader, out loggerTypeArray);
                            fileInfo[recordingsNumber].loggerType = "";
                            for (int loggerTypeArrayNumber = 0; (loggerTypeArrayNumber < loggerTypeArray.Length); loggerTypeArrayNumber += 1)
                            {
                                fileInfo[recordingsNumber].loggerType = fileInfo[recordingsNumber].loggerType + loggerTypeArray[loggerTypeArrayNumber].ToString("X2");
                                if ((loggerTypeArrayNumber < (loggerTypeArray.Length - 1)))
                                {
                                    fileInfo[recordingsNumber].loggerType = fileInfo[recordingsNumber].loggerType + " ";
                                }
                            }
                            fileInfo[recordingsNumber].loggerSerial = System.Convert.ToString(this.loggerHeader.loggerHeader.loggerSerial);
                            fileInfo[recordingsNumber].hardwareChannel = this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber;
                        }
                    }
                    int amendedRecordNumber; 
                    amendedRecordNumber = fileInfo.Length;
                    long nextStartTime;
                    nextStartTime = -1;
                    // For each record the start in ticks is its stored start time plus startmSec
                    // as ticks. Its end is the start plus one interval for each sample after the
                    // first. A record whose start equals the previous end plus one interval, and
                    // whose rate matches, is joined to it.
                    for (int recordingsNumber = 0; (recordingsNumber < (fileInfo.Length)); recordingsNumber += 1)
                    {
                        long recordingStartTime, recordedDataStartTimeMillisecondsOffset, recordingEndTime;
                        double recordingOffset, sampleRateTicks;
                        recordingStartTime = TimeCoversions.TimeArraySMHDMYToTicks(fileInfo[recordingsNumber].dataStartTime);
                        recordedDataStartTimeMillisecondsOffset = TimeCoversions.tickSecond * recordingsData[recordingsNumber].startmSec;
                        recordedDataStartTimeMillisecondsOffset /= 1000;
                        recordingStartTime += recordedDataStartTimeMillisecondsOffset;
                        recordingEndTime = recordingStartTime;
                        recordingOffset = (recordingsData[recordingsNumber].data.Length-1)*TimeCoversions.tickSecond;
                        recordingOffset *= fileInfo[recordingsNumber].loggingRate;
                        recordingEndTime += (long)recordingOffset;
                        // A recording that carries straight on from the previous one at the same rate
                        // is joined onto it and the previous record is emptied.
                        if ((recordingsNumber > 0) && (recordingStartTime == nextStartTime) && (fileInfo[recordingsNumber - 1].loggingRate == fileInfo[recordingsNumber].loggingRate))
                        {
                            double[] combinedData;
                            ushort[] combinedFlags;
                            combinedData = new double[fileInfo[recordingsNumber - 1].dataLength + fileInfo[recordingsNumber].dataLength];
                            combinedFlags = new ushort[fileInfo[recordingsNumber - 1].dataLength + fileInfo[recordingsNumber].dataLength];
                            for (int dataNumber = 0; dataNumber < combinedData.Length; dataNumber++)
                            {
                                if (dataNumber < fileInfo[recordingsNumber - 1].dataLength)
                                {
                                    combinedData[dataNumber] = fileInfo[recordingsNumber - 1].data[dataNumber];
                                    combinedFlags[dataNumber] = fileInfo[recordingsNumber - 1].flags[dataNumber];
                                }
                                else
                                {
                                    combinedData[dataNumber] = fileInfo[recordingsNumber].data[dataNumber - fileInfo[recordingsNumber - 1].dataLength];
                                    combinedFlags[dataNumber] = fileInfo[recordingsNumber].flags[dataNumber - fileInfo[recordingsNumber - 1].dataLength];
                                }
                            }
                            // The joined data sits in the later slot, so a third record that
                            // carries straight on is joined to the whole run.
                            fileInfo[recordingsNumber].dataLength = fileInfo[recordingsNumber].dataLength + fileInfo[recordingsNumber - 1].dataLength;
                            fileInfo[recordingsNumber].data = combinedData;
                            fileInfo[recordingsNumber].flags = combinedFlags;
                            for (int timeNumber = 0; timeNumber < fileInfo[recordingsNumber].dataStartTime.Length; timeNumber++)
                            {
                                fileInfo[recordingsNumber].dataStartTime[timeNumber] = fileInfo[recordingsNumber - 1].dataStartTime[timeNumber];
                            }
                            fileInfo[recordingsNumber].dataStartTimeMillisecondsOffset = fileInfo[recordingsNumber - 1].dataStartTimeMillisecondsOffset;
                            fileInfo[recordingsNumber - 1].dataLength = 0;
                            amendedRecordNumber--;
                        }
                        // The expected next start is this record's end plus one interval, in
                        // ticks.
                        nextStartTime = recordingEndTime;
                        sampleRateTicks = TimeCoversions.tickSecond;
                        sampleRateTicks *= fileInfo[recordingsNumber].loggingRate;
                        nextStartTime +=((long) sampleRateTicks);
                    }
                    gcrDataFileInfo[] amendedFileInfo;
                    // The compact array holds only records with data left after joining;
                    // amendedRecordNumber was lowered once for each join.
                    amendedFileInfo = new gcrDataFileInfo[amendedRecordNumber];
                    int amendedCtr;
                    amendedCtr = 0;
                    for (int recordingsNumber = 0; (recordingsNumber < (fileInfo.Length)); recordingsNumber += 1)
                    {
                        if ((fileInfo[recordingsNumber].dataLength > 0))
                        {
                            amendedFileInfo[amendedCtr++] = fileInfo[recordingsNumber];
                        }
                    }
                    // The file path is the one built for the last record.
                    GCRDatabase.CreateGCRXMLMutlipleRecordingDataFile(textFilename, amendedFileInfo);
                    this.DataProcessed = true;
                    downloadedFile.filename = textFilename;
                    downloadedFile.fileNumber = fileNumber;
                    downloadedFile.identity = this.loggerHeader.GetIdentityString();
                    this.downloadedDataFiles.Add(downloadedFile);
                }
            }

            return this.DataProcessed;
        }
        
        /// <summary>
        /// Parses a standard binary download for one file, fills a single record with times,
        /// calibration, sensor and logger details, and writes it as XML. After the write the
        /// parameter files are created and the file is added to the downloaded list.
        /// </summary>
        public bool ProcessGCRBinaryData(int fileNumber)
        {
            string gcrFilename;
            
            gcrDataFileInfo dataFileInfo = new gcrDataFileInfo();
            
            downloadedFileStruct downloadedFile;
            
            ushort fileDefaultDataSize;
            
            valbeLia.FileDataSizeTypes sizeType;
            
            uint numberOfBytes;
            
            valbeLia.LoggingModes loggingMode;

            DateTime currentTime;
            currentTime = System.DateTime.Now;
            string firmwareVersionString;
            int firmwareVersionMajor;
            int firmwareVersionMinor;
            bool firmwareVersionBeta;
            
            
            firmwareVersionString = this.loggerHeader.GetFirmwareVersionString();
            this.loggerHeader.GetFirmwareVersion(out firmwareVersionMajor, out firmwareVersionMinor, out firmwareVersionBeta);
            gcrFilename = this.GcrComms.GetDownloadFilename();
            numberOfBytes = 0;
            fileDefaultDataSize = this.loggerHeader.GetFileDefaultDataSize(fileNumber, out sizeType);
            this.loggerHeader.GetLoggingMode(fileNumber, out loggingMode);
            // The decoder is chosen by the file's data size type: flags size data and fixed size
            // data pass the file's default data size, while MSB size data does not. Fixed size
            // data and any unlisted type pass a flag that is true unless the logging mode is
            // PITCumulative.
            switch (sizeType)
            {
                case valbeLia.FileDataSizeTypes.SYBEVANBinaryFlagsSizeData: 
                    numberOfBytes = this.GcrComms.GetGCRBinaryData(out dataFileInfo.data, true, gcrFilename, fileDefaultDataSize);
                    break;
                case valbeLia.FileDataSizeTypes.SYBEVANBinaryMSBSizeData: 
                    numberOfBytes = this.GcrComms.GetGCRBinaryMSBSizeData(out dataFileInfo.data, true, gcrFilename);
                    break;
                case valbeLia.FileDataSizeTypes.SYBEVANBinaryFixedSizeData:
                    
                default: 
                    bool dataTooSmall;
                    dataTooSmall = true;
                    if ((loggingMode == valbeLia.LoggingModes.PITCumulative))
                    {
                        dataTooSmall = false;
                    }
                    numberOfBytes = this.GcrComms.GetGCRBinaryFixedSizeData(out dataFileInfo.data, true, gcrFilename, fileDefaultDataSize, dataTooSmall);
                    break;
            }
            // Zero bytes means nothing was decoded; no record is built and the method returns
            // DataProcessed unchanged.
            if ((numberOfBytes > 0))
            {
                // Now the data is received from the logger the file data header is read again so that
                // the data pointer reflects the data actually downloaded.
                
                int headerSize, dataOffset;
               
                headerSize = ValbeLia.GetLoggerRecordingDataHeaderSize();
                byte[] receivedData;
                receivedData = new byte[headerSize];
                // One recording data header is loaded into this file's slot, at offset 0 in the
                // buffer; if the load fails, the header from the file data header step stays in
                // place.
                if (this.GcrComms.LoadGCRBinaryHeaderData(receivedData, headerSize, false))
                {
                    dataOffset = 0;
                    this.loggerHeader.CopyByteArrayIntoLoggerFileDataHeader(fileNumber, receivedData, dataOffset);
                }
                dataFileInfo.locationName = this.loggerHeader.GetIdentityString();
                dataFileInfo.fileNumber = fileNumber;
                dataFileInfo.dataLength = dataFileInfo.data.Length;
                dataFileInfo.flags = new ushort[dataFileInfo.dataLength];
                
                dataFileInfo.unitSensorName = "";
                dataFileInfo.unitSensorCode = 0;
                dataFileInfo.unitsString = "";

                int[] lastDataTime;
                int[] loggerTime;
                this.loggerHeader.GetLastDataTime(fileNumber, out lastDataTime);
                this.loggerHeader.GetRecordStartTime(fileNumber, out dataFileInfo.recordStartTime);
                this.loggerHeader.GetRealTime(out loggerTime);
                
                int[] loggingRate;
                this.loggerHeader.GetDataLoggingRate(fileNumber, out loggingRate);
                
                int[] sampleRate;
                this.loggerHeader.GetDataSampleRate(fileNumber, out sampleRate);
                this.loggerHeader.GetLoggingMode(fileNumber, out loggingMode);
                dataFileInfo.loggingRate = TimeCoversions.TimeToTicks(loggingRate[3], loggingRate[0], loggingRate[1], loggingRate[2]);
                dataFileInfo.sampleRate = TimeCoversions.TimeToTicks(sampleRate[0], sampleRate[1], sampleRate[2]);
                long dataFileEndTimeTicks;
                // The record ends at the logger's last data time for this file.
                dataFileEndTimeTicks = TimeCoversions.TimeArraySMHDMYToTicks(lastDataTime);
                // Adjust data array so that it starts at the last logged time and ends at the current logged time.
                // This removes any extraneous prelogged or post logged data at this stage in the download process.
                dataFileInfo.data = this.AdjustDataStoreDataLengthForRequiredStartEndTimeTicks(dataFileInfo.fileNumber, ref dataFileInfo.data, ref dataFileEndTimeTicks, (long)dataFileInfo.loggingRate);
                // Update the array length to be the correct value
                dataFileInfo.dataLength = dataFileInfo.data.Length;
                double startTicks;
                // Start time is the end time less samples times the interval: 60 samples at 60 s
                // ending at 12:00:00 start at 11:00:00.
                startTicks = dataFileEndTimeTicks - (dataFileInfo.data.Length * dataFileInfo.loggingRate);
                dataFileInfo.dataStartTime = new int[6];
                TimeCoversions.TicksToTimeArraySMHDMY(((long)(startTicks)), dataFileInfo.dataStartTime);
                dataFileInfo.dataStartTimeMillisecondsOffset = 0;
                // The logging end time is the logger's real time, unless recording is waiting,
                // stopped or disabled, in which case the record stop time is used.
                this.loggerHeader.GetRealTime(out dataFileInfo.eventLoggingEndTime);
                RecordingStatus recordingStatus;
                if ((this.loggerHeader.GetRecordingStatus(fileNumber, out recordingStatus) == true))
                {
                    switch (recordingStatus)
                    {
                        case valbeLia.RecordingStatus.Waiting: 
                            
                        case valbeLia.RecordingStatus.Stopped: 
                            
                        case valbeLia.RecordingStatus.Disabled: 
                            this.loggerHeader.GetRecordStopTime(fileNumber, out dataFileInfo.eventLoggingEndTime);
                            break;
                    }
                }
                dataFileInfo.loggingRate /= TimeCoversions.tickSecond;
                dataFileInfo.sampleRate /= TimeCoversions.tickSecond;
                // The meter pulse count and its time are read twice, once for the logger fields
                // and once for the user fields, so both start equal.
                this.loggerHeader.GetHardwareChannelMeterPulses(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out dataFileInfo.meterReadPulses);
                this.loggerHeader.GetHardwareChannelMeterPulsesTime(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out dataFileInfo.meterReadTime);
                this.loggerHeader.GetHardwareChannelMeterPulses(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out dataFileInfo.userMeterReadPulses);
                this.loggerHeader.GetHardwareChannelMeterPulsesTime(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out dataFileInfo.userMeterReadTime);
                this.loggerHeader.GetHardwareChannelType(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out dataFileInfo.hardwareChannelType);
                dataFileInfo.loggerCalX = 1;
                dataFileInfo.loggerCalY = 1;

                ushort hardwareChannelCalX;
                ushort hardwareChannelCalY;
                uint fileCalX;
                uint fileCalY;
                int hardwareChannelOffset;
                this.loggerHeader.GetHardwareChannelCal(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out fileCalX, out fileCalY);
                this.loggerHeader.GetHardwareChannelOffset(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out hardwareChannelOffset);
                this.loggerHeader.GetFileCal(fileNumber, out hardwareChannelCalX, out hardwareChannelCalY);
                dataFileInfo.transducer.digitalUnitsPulseThousandths = (int)this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].unitsPerPulse;
                dataFileInfo.transducer.offsetThousandths = hardwareChannelOffset;
                dataFileInfo.transducer.mAmVEngUnitsValueLowThousandths = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVEngUnitsValueLow;
                dataFileInfo.transducer.mAmVEngUnitsValueHighThousandths = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVEngUnitsValueHigh;
                dataFileInfo.transducer.mAmVEngUnits = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVEngUnits;
                dataFileInfo.transducer.mAmVRawValueLow = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVLow;
                dataFileInfo.transducer.mAmVRawValueHigh = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVHigh;
                dataFileInfo.loggerCalX = hardwareChannelCalX;
                dataFileInfo.loggerCalY = hardwareChannelCalY;
                dataFileInfo.transducer.analogX = (int)fileCalX;
                dataFileInfo.transducer.analogY = (int)fileCalY;
                if (dataFileInfo.hardwareChannelType == HardwareChannelType.Pressure)
                {
                    if ((firmwareVersionMajor < 1) 
                                || ((firmwareVersionMajor == 1) 
                                && ((firmwareVersionMinor <= 1) 
                                || ((firmwareVersionMinor == 2) 
                                && !firmwareVersionBeta))))
                    {
                        dataFileInfo.loggerCalX = ((int)(fileCalX));
                        dataFileInfo.loggerCalY = ((int)(fileCalY));
                        dataFileInfo.transducer.analogX = hardwareChannelCalX;
                        dataFileInfo.transducer.analogY = hardwareChannelCalY;
                    }
                }
                dataFileInfo.userTransducer = dataFileInfo.transducer;
                dataFileInfo.loggingMode = ((int)(loggingMode));
                dataFileInfo.loggingModeName = this.GetLoggingModeText(loggingMode);

                // Set the default unit sensor type.                
                byte unitSensorCode;                
                this.loggerHeader.GetHardwareChannelSensor(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out unitSensorCode);
                dataFileInfo.unitSensorCode = unitSensorCode;
                UnitStore.Units.sensorTypeStruct sensorTypeStruct;
                int unitCount;
                int unitNumber;
                unitCount = UnitStore.Units.GetInstance().GetSensorTypeCount();
                for (unitNumber = 0; unitNumber < unitCount; unitNumber++)
                {
                    UnitStore.Units.GetInstance().GetSensorType(unitNumber, out sensorTypeStruct);
                    if (sensorTypeStruct.sensorTypeCode == dataFileInfo.unitSensorCode)
                    {
                        dataFileInfo.unitSensorName = sensorTypeStruct.sensorTypeName;
                    }
                }
                dataFileInfo.userUnitSensorName = dataFileInfo.unitSensorName;
                dataFileInfo.userUnitSensorCode = dataFileInfo.unitSensorCode;
                dataFileInfo.analogueCalibrationPointCount = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationPointCount;
                dataFileInfo.analogueCalibrationFSD = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationFSD;
                dataFileInfo.analogueCalibrationShiftValue = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationShiftValue;                
                dataFileInfo.analogueCalibrationX = new ushort[5];
                dataFileInfo.analogueCalibrationY = new ushort[5];
                dataFileInfo.analogueCalibrationX[0] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX0;
                dataFileInfo.analogueCalibrationX[1] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX1;
                dataFileInfo.analogueCalibrationX[2] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX2;
                dataFileInfo.analogueCalibrationX[3] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX3;
                dataFileInfo.analogueCalibrationX[4] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX4;
                dataFileInfo.analogueCalibrationY[0] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY0;
                dataFileInfo.analogueCalibrationY[1] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY1;
                dataFileInfo.analogueCalibrationY[2] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY2;
                dataFileInfo.analogueCalibrationY[3] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY3;
                dataFileInfo.analogueCalibrationY[4] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY4;
                dataFileInfo.loggerSerial = System.Convert.ToString(this.loggerHeader.loggerHeader.loggerSerial);
                dataFileInfo.hardwareChannel = this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber;
                dataFileInfo.modemOnTimeSeconds = 0;
                dataFileInfo.telNumber = "";
                string loggerTextFolder;

                // Nothing is written, and the file is not added to the downloaded list, when the
                // logger folder cannot be created.
                if ((this.CreateLoggerFolder(this.loggerHeader.GetIdentityString(), out loggerTextFolder) > 0))
                {
                    loggerTextFolder += "\\";
                    this.loggerHeader.GetRecordStartTime(fileNumber, out dataFileInfo.recordStartTime);
                    byte dataLoggingRateMode, dataLoggingRateValue;
                    this.loggerHeader.GetDataLoggingRateModeValue(fileNumber, out dataLoggingRateMode, out dataLoggingRateValue);
                    loggerTextFolder += GCRDatabase.CreateDataFilename(loggerHeader.GetIdentityString(), fileNumber, dataFileInfo.recordStartTime, dataFileInfo.unitSensorCode,
                                dataFileInfo.loggingMode, dataFileInfo.hardwareChannel, dataLoggingRateMode, dataLoggingRateValue);
                    byte[] loggerTypeArray;
                    TormeTro.CopyGenericHeaderIntoByteArray(this.genericHeader.genericHeader, out loggerTypeArray);
                    dataFileInfo.loggerType = "";
                    for (int loggerTypeArrayNumber = 0; (loggerTypeArrayNumber < loggerTypeArray.Length); loggerTypeArrayNumber += 1)
                    {
                        dataFileInfo.loggerType = dataFileInfo.loggerType + loggerTypeArray[loggerTypeArrayNumber].ToString("X2");
                        if ((loggerTypeArrayNumber < (loggerTypeArray.Length - 1)))
                        {
                            dataFileInfo.loggerType = dataFileInfo.loggerType + " ";
                        }
                    }
                    dataFileInfo.csq = this.loggerHeader.loggerHeader.csq;
                    dataFileInfo.fwVersion = (firmwareVersionMajor.ToString() + ("." + firmwareVersionMinor.ToString()));
                    dataFileInfo.swNameVersion = this.GetSWNameAndVersion();
                    dataFileInfo.hz32Count = this.loggerHeader.loggerHeader.hz32Count;
                    dataFileInfo.khz32Count = this.loggerHeader.loggerHeader.khz32Count;
                    dataFileInfo.pitPulseDivider = this.loggerHeader.loggerHeader.pitPulseDivider;
                    this.loggerHeader.GetDOM(out dataFileInfo.dom);
                    dataFileInfo.downloadTime = new int[6];
                    dataFileInfo.downloadTime[0] = currentTime.Second;
                    dataFileInfo.downloadTime[1] = currentTime.Minute;
                    dataFileInfo.downloadTime[2] = currentTime.Hour;
                    dataFileInfo.downloadTime[3] = currentTime.Day;
                    dataFileInfo.downloadTime[4] = currentTime.Month;
                    dataFileInfo.downloadTime[5] = currentTime.Year;
                    dataFileInfo.loggerTime = new int[6];
                    dataFileInfo.loggerTime[0] = loggerTime[0];
                    dataFileInfo.loggerTime[1] = loggerTime[1];
                    dataFileInfo.loggerTime[2] = loggerTime[2];
                    dataFileInfo.loggerTime[3] = loggerTime[3];
                    dataFileInfo.loggerTime[4] = loggerTime[4];
                    dataFileInfo.loggerTime[5] = loggerTime[5];
                    dataFileInfo.storedFirstPointValue = 0;
                    dataFileInfo.storedLastPointValue = 0;
                    byte battery1Cutoff, battery2Cutoff;
                    this.loggerHeader.GetBattery(0, out dataFileInfo.batteryVoltage1Tenths, out battery1Cutoff, out battery2Cutoff);
                    this.loggerHeader.GetBattery(1, out dataFileInfo.batteryVoltage2Tenths, out battery1Cutoff, out battery2Cutoff);
                    dataFileInfo.gpsParametersValid = false;
                    dataFileInfo.gpsLoggerTime = null;
                    dataFileInfo.gpsUTCTime = null;
                    dataFileInfo.gpsTimeDifference50micros = 0;
                    dataFileInfo.gpsTimeDrift10SecondsMicroSeconds = 0;
                    dataFileInfo.gpsLatitude = "";
                    dataFileInfo.gpsNorthSouth = 0;
                    dataFileInfo.gpsLongitude = "";
                    dataFileInfo.gpsEastWest = 0;
                    dataFileInfo.latitude = 0.0;
                    dataFileInfo.longitude = 0.0;
                    dataFileInfo.cellBsic = 0;
                    dataFileInfo.cellCellID = 0;
                    dataFileInfo.cellLac = 0;
                    dataFileInfo.cellNetCode = 0;
                    dataFileInfo.timeSyncValid = false;
                    dataFileInfo.timeSyncError = 0;
                    // Repeats the write until it succeeds or DataFileCreationError returns true;
                    // with the base hook a failed write is tried once.
                    do
                    {
                        this.DataProcessed = GCRDatabase.CreateGCRXMLDataFile(loggerTextFolder, dataFileInfo);
                        if ((this.DataProcessed == false))
                        {
                            this.DataProcessed = this.DataFileCreationError(loggerTextFolder);
                        }
                    }
                    while ((this.DataProcessed == false));
                    // Parameter files are created next to the data file, so they are named from
                    // its path.
                    this.CreateDataFilePropertiesFiles(loggerTextFolder);
                    downloadedFile.filename = loggerTextFolder;
                    downloadedFile.fileNumber = fileNumber;
                    downloadedFile.identity = this.loggerHeader.GetIdentityString();
                    this.downloadedDataFiles.Add(downloadedFile);
                }
            }
            return this.DataProcessed;
        }

        /// <summary>
        /// Parameter file names are built from the database path in the stored configuration and
        /// the location name; the four name methods are virtual so a derived class can return an
        /// empty name.
        /// </summary>
        public virtual string CreateLoggerParametersFilename(string locationName)
        {
            return GCRDatabase.CreateLoggerParametersFilename(ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database1.databasePath, locationName);
        }

        public virtual string CreateControllerParametersFilename(string locationName)
        {
            return GCRDatabase.CreateControllerParametersFilename(ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database1.databasePath, locationName);
        }

        public virtual string CreateTelemetryParametersFilename(string locationName)
        {
            return GCRDatabase.CreateTelemetryParametersFilename(ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database1.databasePath, locationName);
        }

        public virtual string CreateAlarmParametersFilename(string locationName)
        {
            return GCRDatabase.CreateAlarmParametersFilename(ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database1.databasePath, locationName);
        }

        /// <summary>
        /// Creates or finds the logger's folder under the configured database path, named from
        /// loggerHeader's identity string. The callers treat a result above zero as success and
        /// then use the folder path given out.
        /// </summary>
        public virtual int CreateLoggerFolder(string identity, out string loggerFolder)
        {
            return gcrdatabase.GCRDatabase.CreateLoggerFolder(Configuration.GetInstance().GetConfiguration().Database1.databasePath, this.loggerHeader.GetIdentityString(), out loggerFolder);
        }

        /// <summary>
        /// Base version keeps all data and leaves the end time unchanged; the binary data methods
        /// take the returned array and the updated end time.
        /// </summary>
        public virtual double[] AdjustDataStoreDataLengthForRequiredStartEndTimeTicks(int fileNumber, ref double[] data, ref long downloadDataEndTimeTicks, long loggingRateTicks)
        {
            return data;
        }

        /// <summary>
        /// Writes the parameter files for one data file and copies each one over the logger's base
        /// parameter file of the same kind. An empty base logger file name skips all of it.
        /// Telemetry, alarms and controller files are written only when the generic header reports
        /// the feature and its header object is loaded.
        /// </summary>
        public void CreateDataFilePropertiesFiles(string dataFilename)
        {
            string baseParametersFilename;
            baseParametersFilename = CreateLoggerParametersFilename(this.loggerHeader.GetIdentityString());
            if( baseParametersFilename.Length > 0)
            {
                string loggerparametersFilename;
                loggerparametersFilename = gcrdatabase.GCRDatabase.CreateLoggerParametersFilenameFromDataFilename(dataFilename);
                gcrdatabase.gcrParametersLoggingFileInfo parameters;
                gcrdatabase.GCRDatabase.CreateLoggerParametersFileInfo(out parameters, ref this.genericHeader, ref this.loggerHeader);
                // The copy needs the file written here, so the write comes first; File.Copy with
                // true replaces any existing base file.
                gcrdatabase.GCRDatabase.CreateLoggerParametersFile(loggerparametersFilename, parameters);
                System.IO.File.Copy(loggerparametersFilename,baseParametersFilename, true);
                if (this.genericHeader.IsTelemetry() && this.telemetryHeader != null)
                {
                    string telemetryParametersFilename;
                    telemetryParametersFilename = gcrdatabase.GCRDatabase.CreateTelemetryParametersFilenameFromDataFilename(dataFilename);
                    gcrdatabase.gcrParametersTelemetryInfo telemetryParameters;
                    gcrdatabase.GCRDatabase.CreateTelemetryParametersFileInfo(out telemetryParameters, ref this.genericHeader, ref this.telemetryHeader);
                    gcrdatabase.GCRDatabase.CreateGCRXMLTelemetryParametersFile(telemetryParametersFilename, telemetryParameters);
                    string basicTelemetryParametersFilename;
                    basicTelemetryParametersFilename = CreateTelemetryParametersFilename(this.loggerHeader.GetIdentityString());
                    System.IO.File.Copy(telemetryParametersFilename, basicTelemetryParametersFilename, true);
                }
                if (this.genericHeader.SupportsAlarms() && this.alarmsHeader != null)
                {
                    string alarmsParametersFilename;
                    alarmsParametersFilename = gcrdatabase.GCRDatabase.CreateAlarmParametersFilenameFromDataFilename(dataFilename);
                    gcrdatabase.gcrParametersAlarmsInfo alarmsParameters;
                    gcrdatabase.GCRDatabase.CreateAlarmsParametersFileInfo(out alarmsParameters, ref this.genericHeader, ref this.alarmsHeader);
                    gcrdatabase.GCRDatabase.CreateGCRXMLAlarmsParametersFile(alarmsParametersFilename, alarmsParameters);
                    string alarmParametersFilename;
                    alarmParametersFilename = CreateAlarmParametersFilename(this.loggerHeader.GetIdentityString());
                    System.IO.File.Copy(alarmsParametersFilename, alarmParametersFilename, true);
                }
                if (this.genericHeader.IsController() && this.controllerHeader != null)
                {
                    string controllerParametersFilename;
                    controllerParametersFilename = gcrdatabase.GCRDatabase.CreateControllerParametersFilenameFromDataFilename(dataFilename);
                    gcrdatabase.gcrParametersControllerInfo controllerParameters;
                    gcrdatabase.GCRDatabase.CreateControllerParametersFileInfo(out controllerParameters, ref this.genericHeader, ref this.controllerHeader);
                    gcrdatabase.GCRDatabase.CreateGCRXMLControllerParametersFile(controllerParametersFilename, controllerParameters);
                    string basicControllerParametersFilename;
                    basicControllerParametersFilename = CreateControllerParametersFilename(this.loggerHeader.GetIdentityString());
                    System.IO.File.Copy(controllerParametersFilename, basicControllerParametersFilename, true);
                }
            }
        }

        /// <summary>
        /// Parses an incremental binary download the same way as ProcessGCRBinaryData and writes it
        /// to the same file name. Unlike the full download, it does not reload the file data header
        /// after the data arrives, so the times come from the header read earlier in the session.
        /// </summary>
        public bool ProcessGCRBinaryIncrementalData(int fileNumber)
        {
            string gcrFilename;
            
            gcrDataFileInfo dataFileInfo = new gcrDataFileInfo();
            
            downloadedFileStruct downloadedFile;
            
            ushort fileDefaultDataSize;
            
            valbeLia.FileDataSizeTypes sizeType;
            
            uint numberOfBytes;
            
            valbeLia.LoggingModes loggingMode;

            DateTime currentTime;
            currentTime = System.DateTime.Now;
            string firmwareVersionString;
            int firmwareVersionMajor;
            int firmwareVersionMinor;
            bool firmwareVersionBeta;
            
            firmwareVersionString = this.loggerHeader.GetFirmwareVersionString();
            this.loggerHeader.GetFirmwareVersion(out firmwareVersionMajor, out firmwareVersionMinor, out firmwareVersionBeta);
            gcrFilename = this.GcrComms.GetDownloadFilename();
            numberOfBytes = 0;
            fileDefaultDataSize = this.loggerHeader.GetFileDefaultDataSize(fileNumber, out sizeType);
            this.loggerHeader.GetLoggingMode(fileNumber, out loggingMode);
            // The decoder choice matches the full download: flags and fixed size data pass the
            // file's default size, and the flag passed for fixed and unlisted types is true unless
            // the mode is PITCumulative.
            switch (sizeType)
            {
                case valbeLia.FileDataSizeTypes.SYBEVANBinaryFlagsSizeData: 
                    numberOfBytes = this.GcrComms.GetGCRBinaryData(out dataFileInfo.data, true, gcrFilename, fileDefaultDataSize);
                    break;
                case valbeLia.FileDataSizeTypes.SYBEVANBinaryMSBSizeData: 
                    numberOfBytes = this.GcrComms.GetGCRBinaryMSBSizeData(out dataFileInfo.data, true, gcrFilename);
                    break;
                case valbeLia.FileDataSizeTypes.SYBEVANBinaryFixedSizeData:
                    
                default: 
                    bool dataTooSmall;
                    dataTooSmall = true;
                    if ((loggingMode == valbeLia.LoggingModes.PITCumulative))
                    {
                        dataTooSmall = false;
                    }
                    numberOfBytes = this.GcrComms.GetGCRBinaryFixedSizeData(out dataFileInfo.data, true, gcrFilename, fileDefaultDataSize, dataTooSmall);
                    break;
            }
            if ((numberOfBytes > 0))
            {
                dataFileInfo.locationName = this.loggerHeader.GetIdentityString();
                dataFileInfo.fileNumber = fileNumber;
                dataFileInfo.dataLength = dataFileInfo.data.Length;
                dataFileInfo.flags = new ushort[dataFileInfo.dataLength];
                
                dataFileInfo.unitSensorName = "";
                dataFileInfo.unitSensorCode = 0;
                dataFileInfo.unitsString = "";

                int[] lastDataTime;
                int[] loggerTime;
                this.loggerHeader.GetLastDataTime(fileNumber, out lastDataTime);
                this.loggerHeader.GetRecordStartTime(fileNumber, out dataFileInfo.recordStartTime);
                this.loggerHeader.GetRealTime(out loggerTime);
                
                int[] loggingRate;
                this.loggerHeader.GetDataLoggingRate(fileNumber, out loggingRate);
                
                int[] sampleRate;
                this.loggerHeader.GetDataSampleRate(fileNumber, out sampleRate);
                this.loggerHeader.GetLoggingMode(fileNumber, out loggingMode);
                dataFileInfo.loggingRate = TimeCoversions.TimeToTicks(loggingRate[3], loggingRate[0], loggingRate[1], loggingRate[2]);
                dataFileInfo.sampleRate = TimeCoversions.TimeToTicks(sampleRate[0], sampleRate[1], sampleRate[2]);
                long dataFileEndTimeTicks;
                dataFileEndTimeTicks = TimeCoversions.TimeArraySMHDMYToTicks(lastDataTime);
                // Adjust data array so that it starts at the last logged time and ends at the current logged time.
                // This removes any extraneous prelogged or post logged data at this stage in the download process.
                dataFileInfo.data = this.AdjustDataStoreDataLengthForRequiredStartEndTimeTicks(dataFileInfo.fileNumber, ref dataFileInfo.data, ref dataFileEndTimeTicks, (long)dataFileInfo.loggingRate);
                // Update the array length to be the correct value
                dataFileInfo.dataLength = dataFileInfo.data.Length;
                double startTicks;
                // The start time again comes from the possibly trimmed data: end time less samples
                // times the interval in ticks.
                startTicks = dataFileEndTimeTicks - (dataFileInfo.data.Length * dataFileInfo.loggingRate);
                dataFileInfo.dataStartTime = new int[6];
                TimeCoversions.TicksToTimeArraySMHDMY(((long)(startTicks)), dataFileInfo.dataStartTime);
                dataFileInfo.dataStartTimeMillisecondsOffset = 0;
                this.loggerHeader.GetRealTime(out dataFileInfo.eventLoggingEndTime);
                RecordingStatus recordingStatus;
                if ((this.loggerHeader.GetRecordingStatus(fileNumber, out recordingStatus) == true))
                {
                    switch (recordingStatus)
                    {
                        case valbeLia.RecordingStatus.Waiting: 
                            
                        case valbeLia.RecordingStatus.Stopped: 
                            
                        case valbeLia.RecordingStatus.Disabled: 
                            this.loggerHeader.GetRecordStopTime(fileNumber, out dataFileInfo.eventLoggingEndTime);
                            break;
                    }
                }
                this.loggerHeader.GetHardwareChannelMeterPulses(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out dataFileInfo.meterReadPulses);
                this.loggerHeader.GetHardwareChannelMeterPulsesTime(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out dataFileInfo.meterReadTime);
                this.loggerHeader.GetHardwareChannelMeterPulses(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out dataFileInfo.userMeterReadPulses);
                this.loggerHeader.GetHardwareChannelMeterPulsesTime(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out dataFileInfo.userMeterReadTime);
                // The rates become seconds only after the tick values have been used for the start
                // time.
                dataFileInfo.loggingRate /= TimeCoversions.tickSecond;
                dataFileInfo.sampleRate /= TimeCoversions.tickSecond;
                this.loggerHeader.GetHardwareChannelType(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out dataFileInfo.hardwareChannelType);
                dataFileInfo.loggerCalX = 1;
                dataFileInfo.loggerCalY = 1;
                ushort hardwareChannelCalX;
                ushort hardwareChannelCalY;
                uint fileCalX;
                uint fileCalY;
                int hardwareChannelOffset;
                this.loggerHeader.GetHardwareChannelCal(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out fileCalX, out fileCalY);
                this.loggerHeader.GetHardwareChannelOffset(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out hardwareChannelOffset);
                this.loggerHeader.GetFileCal(fileNumber, out hardwareChannelCalX, out hardwareChannelCalY);
                dataFileInfo.transducer.digitalUnitsPulseThousandths = (int)this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].unitsPerPulse;
                dataFileInfo.transducer.offsetThousandths = hardwareChannelOffset;
                dataFileInfo.transducer.mAmVEngUnitsValueLowThousandths = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVEngUnitsValueLow;
                dataFileInfo.transducer.mAmVEngUnitsValueHighThousandths = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVEngUnitsValueHigh;
                dataFileInfo.transducer.mAmVEngUnits = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVEngUnits;
                dataFileInfo.transducer.mAmVRawValueLow = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVLow;
                dataFileInfo.transducer.mAmVRawValueHigh = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].mAmVHigh;
                dataFileInfo.loggerCalX = hardwareChannelCalX;
                dataFileInfo.loggerCalY = hardwareChannelCalY;
                dataFileInfo.transducer.analogX = (int)fileCalX;
                dataFileInfo.transducer.analogY = (int)fileCalY;
                if (dataFileInfo.hardwareChannelType == HardwareChannelType.Pressure)
                {
                    if ((firmwareVersionMajor < 1) 
                                || ((firmwareVersionMajor == 1) 
                                && ((firmwareVersionMinor <= 1) 
                                || ((firmwareVersionMinor == 2) 
                                && !firmwareVersionBeta))))
                    {
                        dataFileInfo.loggerCalX = ((int)(fileCalX));
                        dataFileInfo.loggerCalY = ((int)(fileCalY));
                        dataFileInfo.transducer.analogX = hardwareChannelCalX;
                        dataFileInfo.transducer.analogY = hardwareChannelCalY;
                    }
                }
                dataFileInfo.userTransducer = dataFileInfo.transducer;
                dataFileInfo.loggingMode = ((int)(loggingMode));
                dataFileInfo.loggingModeName = this.GetLoggingModeText(loggingMode);

                // Set the default unit sensor type.
                byte unitSensorCode;                
                this.loggerHeader.GetHardwareChannelSensor(this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber, out unitSensorCode);
                dataFileInfo.unitSensorCode = unitSensorCode;
                UnitStore.Units.sensorTypeStruct sensorTypeStruct;
                int unitCount;
                int unitNumber;
                unitCount = UnitStore.Units.GetInstance().GetSensorTypeCount();
                for (unitNumber = 0; unitNumber < unitCount; unitNumber++)
                {
                    UnitStore.Units.GetInstance().GetSensorType(unitNumber, out sensorTypeStruct);
                    if (sensorTypeStruct.sensorTypeCode == dataFileInfo.unitSensorCode)
                    {
                        dataFileInfo.unitSensorName = sensorTypeStruct.sensorTypeName;
                    }
                }
                dataFileInfo.userUnitSensorName = dataFileInfo.unitSensorName;
                dataFileInfo.userUnitSensorCode = dataFileInfo.unitSensorCode;
                dataFileInfo.analogueCalibrationPointCount = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationPointCount;
                dataFileInfo.analogueCalibrationFSD = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationFSD;
                dataFileInfo.analogueCalibrationShiftValue = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationShiftValue;                
                dataFileInfo.analogueCalibrationX = new ushort[5];
                dataFileInfo.analogueCalibrationY = new ushort[5];
                dataFileInfo.analogueCalibrationX[0] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX0;
                dataFileInfo.analogueCalibrationX[1] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX1;
                dataFileInfo.analogueCalibrationX[2] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX2;
                dataFileInfo.analogueCalibrationX[3] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX3;
                dataFileInfo.analogueCalibrationX[4] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationX4;
                dataFileInfo.analogueCalibrationY[0] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY0;
                dataFileInfo.analogueCalibrationY[1] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY1;
                dataFileInfo.analogueCalibrationY[2] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY2;
                dataFileInfo.analogueCalibrationY[3] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY3;
                dataFileInfo.analogueCalibrationY[4] = this.loggerHeader.loggerChannelHeaders[this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber].analogueCalibrationY4;
                dataFileInfo.loggerSerial = System.Convert.ToString(this.loggerHeader.loggerHeader.loggerSerial);
                dataFileInfo.hardwareChannel = this.loggerHeader.loggerFileDataHeaders[fileNumber].hardwareChannelNumber;
                dataFileInfo.modemOnTimeSeconds = 0;
                dataFileInfo.telNumber = "";
                string loggerTextFolder;
                
                if ((this.CreateLoggerFolder(this.loggerHeader.GetIdentityString(), out loggerTextFolder) > 0))
                {
                    loggerTextFolder += "\\";
                    this.loggerHeader.GetRecordStartTime(fileNumber, out dataFileInfo.recordStartTime);
                    byte dataLoggingRateMode,dataLoggingRateValue;
                    this.loggerHeader.GetDataLoggingRateModeValue(fileNumber, out dataLoggingRateMode, out dataLoggingRateValue);
                    // The name is built from the same values as in ProcessGCRBinaryData and
                    // ProcessGCRBinaryHeader, so incremental data goes to the same file the
                    // incremental planner looked up.
                    loggerTextFolder += gcrdatabase.GCRDatabase.CreateDataFilename(this.loggerHeader.GetIdentityString(), fileNumber, dataFileInfo.recordStartTime, dataFileInfo.unitSensorCode,
                                        dataFileInfo.loggingMode, dataFileInfo.hardwareChannel, dataLoggingRateMode, dataLoggingRateValue);

                    byte[] loggerTypeArray;
                    tormeTro.TormeTro.CopyGenericHeaderIntoByteArray(this.genericHeader.genericHeader, out loggerTypeArray);
                    dataFileInfo.loggerType = "";
                    for (int loggerTypeArrayNumber = 0; (loggerTypeArrayNumber < loggerTypeArray.Length); loggerTypeArrayNumber += 1)
                    {
                        dataFileInfo.loggerType = dataFileInfo.loggerType + loggerTypeArray[loggerTypeArrayNumber].ToString("X2");
                        if ((loggerTypeArrayNumber < (loggerTypeArray.Length - 1)))
                        {
                            dataFileInfo.loggerType = dataFileInfo.loggerType + " ";
                        }
                    }
                    dataFileInfo.csq = this.loggerHeader.loggerHeader.csq;
                    dataFileInfo.fwVersion = (firmwareVersionMajor.ToString() + ("." + firmwareVersionMinor.ToString()));
                    dataFileInfo.swNameVersion = this.GetSWNameAndVersion();
                    dataFileInfo.hz32Count = this.loggerHeader.loggerHeader.hz32Count;
                    dataFileInfo.khz32Count = this.loggerHeader.loggerHeader.khz32Count;
                    dataFileInfo.pitPulseDivider = this.loggerHeader.loggerHeader.pitPulseDivider;
                    this.loggerHeader.GetDOM(out dataFileInfo.dom);
                    dataFileInfo.downloadTime = new int[6];
                    dataFileInfo.downloadTime[0] = currentTime.Second;
                    dataFileInfo.downloadTime[1] = currentTime.Minute;
                    dataFileInfo.downloadTime[2] = currentTime.Hour;
                    dataFileInfo.downloadTime[3] = currentTime.Day;
                    dataFileInfo.downloadTime[4] = currentTime.Month;
                    dataFileInfo.downloadTime[5] = currentTime.Year;
                    dataFileInfo.loggerTime = new int[6];
                    dataFileInfo.loggerTime[0] = loggerTime[0];
                    dataFileInfo.loggerTime[1] = loggerTime[1];
                    dataFileInfo.loggerTime[2] = loggerTime[2];
                    dataFileInfo.loggerTime[3] = loggerTime[3];
                    dataFileInfo.loggerTime[4] = loggerTime[4];
                    dataFileInfo.loggerTime[5] = loggerTime[5];
                    dataFileInfo.storedFirstPointValue = 0;
                    dataFileInfo.storedLastPointValue = 0;
                    byte battery1Cutoff, battery2Cutoff;
                    this.loggerHeader.GetBattery(0, out dataFileInfo.batteryVoltage1Tenths, out battery1Cutoff, out battery2Cutoff);
                    this.loggerHeader.GetBattery(1, out dataFileInfo.batteryVoltage2Tenths, out battery1Cutoff, out battery2Cutoff);
                    dataFileInfo.gpsParametersValid = false;
                    dataFileInfo.gpsLoggerTime = null;
                    dataFileInfo.gpsUTCTime = null;
                    dataFileInfo.gpsTimeDifference50micros = 0;
                    dataFileInfo.gpsTimeDrift10SecondsMicroSeconds = 0;
                    dataFileInfo.gpsLatitude = "";
                    dataFileInfo.gpsNorthSouth = 0;
                    dataFileInfo.gpsLongitude = "";
                    dataFileInfo.gpsEastWest = 0;
                    dataFileInfo.longitude = 0.0;
                    dataFileInfo.latitude = 0.0;
                    dataFileInfo.cellBsic = 0;
                    dataFileInfo.cellCellID = 0;
                    dataFileInfo.cellLac = 0;
                    dataFileInfo.cellNetCode = 0;
                    dataFileInfo.timeSyncValid = false;
                    dataFileInfo.timeSyncError = 0;
                    // The same write loop as the full download; afterwards the parameter files are
                    // refreshed and the file is added to the downloaded list.
                    do
                    {
                        this.DataProcessed = gcrdatabase.GCRDatabase.CreateGCRXMLDataFile(loggerTextFolder, dataFileInfo);
                        if ((this.DataProcessed == false))
                        {
                            this.DataProcessed = this.DataFileCreationError(loggerTextFolder);
                        }
                    }
                    while ((this.DataProcessed == false));
                    this.CreateDataFilePropertiesFiles(loggerTextFolder);
                    downloadedFile.filename = loggerTextFolder;
                    downloadedFile.fileNumber = fileNumber;
                    downloadedFile.identity = this.loggerHeader.GetIdentityString();
                    this.downloadedDataFiles.Add(downloadedFile);
                }
            }

            return this.DataProcessed;
        }
    }
}
