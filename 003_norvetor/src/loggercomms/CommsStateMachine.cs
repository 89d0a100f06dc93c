/*
 * Builds a fixed list of protocol steps for one logger or SMS modem command at construction, then
 * walks it one step per call. The caller reads the first step with GetCurrentState, runs it, and
 * passes the outcome to GetNextState, which advances, repeats or stops; None comes back once the
 * list is exhausted or stopped. RemoveDownloadDataState and
 * ReplaceCurrentIncrementalDataDownloadStateWithDataDownloadSate edit the list while it runs,
 * blanking file downloads or turning an incremental download into a full one. The enums add many
 * alternative names that share values with a smaller set of base members, so any alias selects the
 * same steps as its base name.
 */
namespace loggercomms
{
    public class CommsStateMachine
    {
        /// <summary>
        /// The fifteen base commands each get a case in InitialiseStates. Every later name is an
        /// alias with the same numeric value, so loggerUpload, TEST and output, for example, all
        /// build the UploadCommandsDownloadAllHeaders sequence.
        /// </summary>
        public enum commsCommands
        {
            GenericHeader, GenericAndLoggerHeader, LoggerHeader, FileHeaders, AllHeaders,
            HeadersAllData, HeadersIncrementalData,
            UploadCommands, GetSMSModemAllMessages, DeleteSMSModemMessages, 
            UploadCommandsDownloadAllHeaders, LoggerAndControllerHeader, 
            Send8BitSMS, Send7BitSMS, ForceRegistration,
            // The names the programs use for the commands above.
            Program = UploadCommands, INVOKE_RECORDER_COMMS = UploadCommands,
            WriteRam = UploadCommandsDownloadAllHeaders, loggerUpload = UploadCommandsDownloadAllHeaders,
            logger_upload_command = UploadCommandsDownloadAllHeaders, COMMS_UPLOAD_MODIFY_COMMAND = UploadCommandsDownloadAllHeaders,
            configFileUpload = UploadCommandsDownloadAllHeaders, output = UploadCommandsDownloadAllHeaders,
            TELEMETRY_CONFIG_UPLOAD = UploadCommandsDownloadAllHeaders, TEST = UploadCommandsDownloadAllHeaders,
            uploadInterval = UploadCommandsDownloadAllHeaders,
            cyviRelDownloadSpecifiedData = HeadersIncrementalData, cyviRelListSMSMessages = GetSMSModemAllMessages,
            cyviRelSendLoggerData = DeleteSMSModemMessages, cyviRelSendSMSMessage = Send8BitSMS,
            cyviRelSendSMSMessageNonExpandable = Send7BitSMS
        };

        /// <summary>
        /// Only three distinct values exist here; every later name equals one of CyviRel, GCRLogger
        /// or GCRLoggerFlow.
        /// </summary>
        public enum loggerTypes
        {
            CyviRel, GCRLogger, GCRLoggerFlow,
            // The names the programs use for the types above.
            UNKNOWN = CyviRel, ARGUS2cModem = CyviRel,
            gcr = GCRLogger, gcr2500 = GCRLogger, G3200 = GCRLogger, LOGGERTYPE_STANDARD = GCRLogger,
            recorderGCR3orGreater = GCRLogger, VdcTempLogger = GCRLogger
        };

        /// <summary>
        /// Everything needed to set up one run. InitialiseStates reads command and telNumber, and
        /// reads commandStateData only for DeleteSMSModemMessages.
        /// </summary>
        public struct commsCommandStruct
        {
            public ConfigurationStore.Configuration.portType portType;
            public string telNumber;
            public int baud;
            public CommsStateMachine.commsCommands command;
            public CommsStateMachine.loggerTypes loggerType;
            public byte[] commandStateData;
        };

        /// <summary>
        /// None is value 0 and marks an unused slot or the end of the run. EmptyState marks a
        /// blanked step that GetNextState skips. The collector aliases reuse base values.
        /// </summary>
        public enum stateMachineStates
        {
            None, EmptyState,
            ModemInitialise, ModemSetReset, ModemSetDefaultControlString,
            ModemSetUserControlString, ModemDial, ModemPlusPlusPlus, ModemHangup,
            SMSModemSetReset,  SMSModemSetPDUMode, 
            SMSModemGetMessages, SMSModemDeleteMessage,
            SMSModemSend8BitMessage, SMSModemSend7BitMessage, SMSModemGetServiceCentreNumber,
            GCRDownloadGenericHeader,
            GCRDownloadLoggerHeader,
            GCRDownloadControllerHeader,
            GCRDownloadTelemetryHeader,
            GCRDownloadAlarmsHeader,
            GCRUploadCommands,
            GCRDownloadFileHeader0,
            GCRDownloadFileHeader1,
            GCRDownloadFileHeader2,
            GCRDownloadFileHeader3,
            GCRDownloadFileHeader4,
            GCRDownloadFileHeader5,
            GCRDownloadFileHeader6,
            GCRDownloadFileHeader7,
            GCRDownloadFileHeaderff,
            GCRDownloadFileData0,
            GCRDownloadFileData1,
            GCRDownloadFileData2,
            GCRDownloadFileData3,
            GCRDownloadFileData4,
            GCRDownloadFileData5,
            GCRDownloadFileData6,
            GCRDownloadFileData7,
            GCRDownloadFileIncrementalData0,
            GCRDownloadFileIncrementalData1,
            GCRDownloadFileIncrementalData2,
            GCRDownloadFileIncrementalData3,
            GCRDownloadFileIncrementalData4,
            GCRDownloadFileIncrementalData5,
            GCRDownloadFileIncrementalData6,
            GCRDownloadFileIncrementalData7,
            GCRUploadForceRegistration,
            // The data collector's names for the states above.
            SetupLoggerUSBPort = GCRDownloadGenericHeader, WriteToLoggerUSBPort = GCRDownloadLoggerHeader,
            ReadFromLoggerUSBPort = GCRDownloadControllerHeader, CloseLoggerUSBPort = GCRDownloadTelemetryHeader,
            ReadLoggerHead1File0 = GCRDownloadFileHeader0, ReadLoggerHead1File1 = GCRDownloadFileHeader1,
            ReadLoggerHead1File2 = GCRDownloadFileHeader2, ReadLoggerHead1File3 = GCRDownloadFileHeader3,
            ReadLoggerHead1File4 = GCRDownloadFileHeader4, ReadLoggerHead1File5 = GCRDownloadFileHeader5,
            ReadLoggerHead1File6 = GCRDownloadFileHeader6, ReadLoggerHead1File7 = GCRDownloadFileHeader7,
            DecodeLoggerHead1ReadHead2Files = GCRDownloadFileHeaderff, CheckLoggerHead1Filter = GCRUploadCommands,
            ReadLoggerHead2File0 = GCRDownloadFileData0, ReadLoggerHead2File1 = GCRDownloadFileData1,
            ReadLoggerHead2File2 = GCRDownloadFileData2, ReadLoggerHead2File3 = GCRDownloadFileData3,
            ReadLoggerHead2File4 = GCRDownloadFileData4, ReadLoggerHead2File5 = GCRDownloadFileData5,
            ReadLoggerHead2File6 = GCRDownloadFileData6, ReadLoggerHead2File7 = GCRDownloadFileData7,
            ReadLoggerSADDCFile0 = GCRDownloadFileIncrementalData0, ReadLoggerSADDCFile1 = GCRDownloadFileIncrementalData1,
            ReadLoggerSADDCFile2 = GCRDownloadFileIncrementalData2, ReadLoggerSADDCFile3 = GCRDownloadFileIncrementalData3,
            ReadLoggerSADDCFile4 = GCRDownloadFileIncrementalData4, ReadLoggerSADDCFile5 = GCRDownloadFileIncrementalData5,
            ReadLoggerSADDCFile6 = GCRDownloadFileIncrementalData6, ReadLoggerSADDCFile7 = GCRDownloadFileIncrementalData7,
            OpenLoggerComPort = ModemInitialise, CheckUSBPortType = ModemSetReset,
            SendPowerOnLogger = ModemSetDefaultControlString, SendPowerOnLoggerDelay = ModemSetUserControlString,
            SendConnectModem = ModemDial, SendDisconnectModem = ModemPlusPlusPlus,
            // States the programs name that no command here goes through.
            DecodeLoggerHead2ReadSADDCFiles = GCRUploadForceRegistration + 1,
            ReadLoggerConfiguration, WriteLoggerConfiguration, ConvertCyviRelDataToCSVWriteXML,
            ConvertCyviRelDataToCSVReadSDSDataFile, ConvertCyviRelDataToCSVReadSDSHeaderFile, CheckCommandSettings,
            ReadLoggerCommandResponse, ReadDataAvailable,
            commsCommandStateType, commsCommandStateOn, commsCommandStateOff, commsCommandStateDownloadCommand,
            commsCommandStateLimitsCommand, commsCommandStateLimitsCommandTemperatureInfo,
            commsCommandStateLimitsCommandTemperatureAlarmHigh, commsCommandStateLimitsCommandTemperatureAlarmLow,
            commsCommandStateLimitsCommandTemperatureFatalHigh, commsCommandStateLimitsCommandTemperatureFatalLow,
            commsCommandStateLimitsCommandAlarmHigh, commsCommandStateLimitsCommandAlarmLow,
            commsCommandStateLimitsCommandFatalHigh, commsCommandStateLimitsCommandBattery,
            commsCommandStateLimitsCommandLogMode, commsCommandStatePlotCommandTemperatureInfo,
            commsCommandStatePlotCommandTemperatureAlarmHigh, commsCommandStatePlotCommandTemperatureAlarmLow,
            commsCommandStatePlotCommandTemperatureFatalHigh, commsCommandStatePlotCommandTemperatureFatalLow,
            commsCommandStatePlotCommandAlarmHigh, commsCommandStatePlotCommandAlarmLow,
            commsCommandStatePlotCommandFatalHigh, commsCommandStateUploadCommandTemperatureInfo,
            commsCommandStateUploadCommandTemperatureAlarmHigh, commsCommandStateUploadCommandTemperatureAlarmLow,
            commsCommandStateUploadCommandTemperatureFatalHigh, commsCommandStateUploadCommandTemperatureFatalLow,
            commsCommandStateUploadCommandAlarmHigh, commsCommandStateUploadCommandAlarmLow,
            commsCommandStateUploadCommandFatalHigh, commsCommandStateInitStatusResponse,
            commsCommandStateInitBaseStatusResponse, commsCommandStateNextTag, commsCommandStateClearTag,
            commsCommandStateReadSummaryData, commsCommandStateLogStatus, commsCommandStateBattery
        };

        /// <summary>
        /// A copy of the caller's struct; the commandStateData array inside it is still the
        /// caller's array, because only the reference is copied.
        /// </summary>
        private commsCommandStruct commsCommand;
        /// <summary>
        /// Index into states of the step being run. It is -1 after a stop and can move past the
        /// last slot after the run walks off the end.
        /// </summary>
        private int currentStatePosition;
        /// <summary>
        /// Fixed at 50 slots. Steps are written from slot 0 in run order, and the remaining slots
        /// stay None.
        /// </summary>
        private stateMachineStates[] states;

        /// <summary>
        /// Builds the whole step list at once, so the first step is ready for GetCurrentState
        /// without any call to GetNextState.
        /// </summary>
        public CommsStateMachine(commsCommandStruct command)
        {
            commsCommand = command;
            InitialiseStates();
        }


        /// <summary>
        /// Fills states in three parts, using stateIndex as the write cursor: an optional modem
        /// dial prefix, the command's own steps, then an optional hang-up suffix. The largest fixed
        /// sequence, HeadersAllData or HeadersIncrementalData over a modem, takes 6 + 14 + 3 = 23
        /// slots. DeleteSMSModemMessages adds one step for each byte equal to 1 in
        /// commandStateData. That array must therefore be non-null and hold at most 46 such bytes,
        /// or the writes run past slot 49 and throw IndexOutOfRangeException.
        /// </summary>
        private void InitialiseStates()
        {
            int stateIndex;
            // Resetting the position here starts the run at its first step.
            currentStatePosition = 0;
            states = new stateMachineStates[50];

            stateIndex = 0;
            // Clearing every slot to None makes each slot after the last written step read as the
            // end of the run.
            for (int index = 0; index < states.Length; index++)
            {
                states[index] = stateMachineStates.None;
            }
       
            // The dial prefix is added only when the telephone number is non-empty and the command
            // is neither an SMS command nor ForceRegistration. The SMS cases build their own modem
            // set-up further down. With no number, the list starts directly with the command's own
            // steps.
            if ((commsCommand.command != commsCommands.GetSMSModemAllMessages) &&
                (commsCommand.command != commsCommands.DeleteSMSModemMessages) &&
                (commsCommand.command != commsCommands.Send8BitSMS) &&
                (commsCommand.command != commsCommands.Send7BitSMS) &&
                (commsCommand.command != commsCommands.ForceRegistration) &&       // Port already configured for modem.
                (commsCommand.telNumber != null) &&
                (commsCommand.telNumber.Length > 0))
            {
                // Modem Configuration.
                states[stateIndex++] = stateMachineStates.ModemPlusPlusPlus;
                states[stateIndex++] = stateMachineStates.ModemInitialise;
                states[stateIndex++] = stateMachineStates.ModemSetReset;
                states[stateIndex++] = stateMachineStates.ModemSetDefaultControlString;
                states[stateIndex++] = stateMachineStates.ModemSetUserControlString;
                states[stateIndex++] = stateMachineStates.ModemDial;
            }

            // Each case appends the steps of one base command, and an alias lands in the same case
            // because it has the same value. The SMS cases begin with their own ModemPlusPlusPlus,
            // ModemInitialise and SMSModemSetReset steps before PDU mode.
            switch (commsCommand.command)
            {
                case commsCommands.Send8BitSMS:
                    states[stateIndex++] = stateMachineStates.ModemPlusPlusPlus;
                    states[stateIndex++] = stateMachineStates.ModemInitialise;
                    states[stateIndex++] = stateMachineStates.SMSModemSetReset;
                    states[stateIndex++] = stateMachineStates.SMSModemSetPDUMode;
                    states[stateIndex++] = stateMachineStates.SMSModemGetServiceCentreNumber;
                    states[stateIndex++] = stateMachineStates.SMSModemSend8BitMessage;
                    break;
                case commsCommands.Send7BitSMS:
                    states[stateIndex++] = stateMachineStates.ModemPlusPlusPlus;
                    states[stateIndex++] = stateMachineStates.ModemInitialise;
                    states[stateIndex++] = stateMachineStates.SMSModemSetReset;
                    states[stateIndex++] = stateMachineStates.SMSModemSetPDUMode;
                    states[stateIndex++] = stateMachineStates.SMSModemGetServiceCentreNumber;
                    states[stateIndex++] = stateMachineStates.SMSModemSend7BitMessage;
                    break;
                case commsCommands.GetSMSModemAllMessages:
                    states[stateIndex++] = stateMachineStates.ModemPlusPlusPlus;
                    states[stateIndex++] = stateMachineStates.ModemInitialise;
                    states[stateIndex++] = stateMachineStates.SMSModemSetReset;
                    states[stateIndex++] = stateMachineStates.SMSModemSetPDUMode;
                    states[stateIndex++] = stateMachineStates.SMSModemGetMessages;
                    break;
                case commsCommands.DeleteSMSModemMessages:
                    states[stateIndex++] = stateMachineStates.ModemPlusPlusPlus;
                    states[stateIndex++] = stateMachineStates.ModemInitialise;
                    states[stateIndex++] = stateMachineStates.SMSModemSetReset;
                    states[stateIndex++] = stateMachineStates.SMSModemSetPDUMode;
                    // Adds one delete step for each entry equal to 1; any other byte value adds
                    // nothing. Example: commandStateData {1, 0, 1} gives two SMSModemDeleteMessage
                    // steps after PDU mode, six steps in all.
                    for (int index = 0; index < commsCommand.commandStateData.Length; index++)
                    {
                        if (commsCommand.commandStateData[index] == 1)
                        {
                            states[stateIndex++] = stateMachineStates.SMSModemDeleteMessage;
                        }
                    }
                    break;
                case commsCommands.GenericHeader:
                    states[stateIndex++] = stateMachineStates.GCRDownloadGenericHeader;
                    break;
                case commsCommands.GenericAndLoggerHeader:
                    states[stateIndex++] = stateMachineStates.GCRDownloadGenericHeader;
                    states[stateIndex++] = stateMachineStates.GCRDownloadLoggerHeader;
                    break;
                case commsCommands.LoggerHeader:
                    states[stateIndex++] = stateMachineStates.GCRDownloadLoggerHeader;
                    break;
                case commsCommands.LoggerAndControllerHeader:
                    states[stateIndex++] = stateMachineStates.GCRDownloadLoggerHeader;
                    states[stateIndex++] = stateMachineStates.GCRDownloadControllerHeader;
                    break;
                case commsCommands.FileHeaders:
                    // Only the ff header step is queued. The numbered GCRDownloadFileHeader0 to 7
                    // states are never placed in the list by this method.
                    states[stateIndex++] = stateMachineStates.GCRDownloadFileHeaderff;
                    break;
                case commsCommands.AllHeaders:
                    states[stateIndex++] = stateMachineStates.GCRDownloadGenericHeader;
                    states[stateIndex++] = stateMachineStates.GCRDownloadLoggerHeader;
                    states[stateIndex++] = stateMachineStates.GCRDownloadFileHeaderff;
                    states[stateIndex++] = stateMachineStates.GCRDownloadControllerHeader;
                    states[stateIndex++] = stateMachineStates.GCRDownloadTelemetryHeader;
                    states[stateIndex++] = stateMachineStates.GCRDownloadAlarmsHeader;
                    break;
                case commsCommands.HeadersAllData:
                    states[stateIndex++] = stateMachineStates.GCRDownloadGenericHeader;
                    states[stateIndex++] = stateMachineStates.GCRDownloadLoggerHeader;
                    states[stateIndex++] = stateMachineStates.GCRDownloadFileHeaderff;
                    states[stateIndex++] = stateMachineStates.GCRDownloadControllerHeader;
                    states[stateIndex++] = stateMachineStates.GCRDownloadTelemetryHeader;
                    states[stateIndex++] = stateMachineStates.GCRDownloadAlarmsHeader;
                    // The eight file data steps come after all headers, one for each file number 0
                    // to 7, so RemoveDownloadDataState(n) can blank the step for file n before the
                    // run reaches it.
                    states[stateIndex++] = stateMachineStates.GCRDownloadFileData0;
                    states[stateIndex++] = stateMachineStates.GCRDownloadFileData1;
                    states[stateIndex++] = stateMachineStates.GCRDownloadFileData2;
                    states[stateIndex++] = stateMachineStates.GCRDownloadFileData3;
                    states[stateIndex++] = stateMachineStates.GCRDownloadFileData4;
                    states[stateIndex++] = stateMachineStates.GCRDownloadFileData5;
                    states[stateIndex++] = stateMachineStates.GCRDownloadFileData6;
                    states[stateIndex++] = stateMachineStates.GCRDownloadFileData7;
                    break;
                case commsCommands.HeadersIncrementalData:
                    states[stateIndex++] = stateMachineStates.GCRDownloadGenericHeader;
                    states[stateIndex++] = stateMachineStates.GCRDownloadLoggerHeader;
                    states[stateIndex++] = stateMachineStates.GCRDownloadFileHeaderff;
                    states[stateIndex++] = stateMachineStates.GCRDownloadControllerHeader;
                    states[stateIndex++] = stateMachineStates.GCRDownloadTelemetryHeader;
                    states[stateIndex++] = stateMachineStates.GCRDownloadAlarmsHeader;
                    // Uses the same header block as HeadersAllData, but with the incremental
                    // variant of each file step.
                    // ReplaceCurrentIncrementalDataDownloadStateWithDataDownloadSate can turn any
                    // of these into the full variant when it becomes current.
                    states[stateIndex++] = stateMachineStates.GCRDownloadFileIncrementalData0;
                    states[stateIndex++] = stateMachineStates.GCRDownloadFileIncrementalData1;
                    states[stateIndex++] = stateMachineStates.GCRDownloadFileIncrementalData2;
                    states[stateIndex++] = stateMachineStates.GCRDownloadFileIncrementalData3;
                    states[stateIndex++] = stateMachineStates.GCRDownloadFileIncrementalData4;
                    states[stateIndex++] = stateMachineStates.GCRDownloadFileIncrementalData5;
                    states[stateIndex++] = stateMachineStates.GCRDownloadFileIncrementalData6;
                    states[stateIndex++] = stateMachineStates.GCRDownloadFileIncrementalData7;
                    break;
                case commsCommands.UploadCommands:
                    states[stateIndex++] = stateMachineStates.GCRUploadCommands;
                    break;
                case commsCommands.UploadCommandsDownloadAllHeaders:
                    // Commands are uploaded first, followed by the same six header steps as
                    // AllHeaders.
                    states[stateIndex++] = stateMachineStates.GCRUploadCommands;
                    states[stateIndex++] = stateMachineStates.GCRDownloadGenericHeader;
                    states[stateIndex++] = stateMachineStates.GCRDownloadLoggerHeader;
                    states[stateIndex++] = stateMachineStates.GCRDownloadFileHeaderff;
                    states[stateIndex++] = stateMachineStates.GCRDownloadControllerHeader;
                    states[stateIndex++] = stateMachineStates.GCRDownloadTelemetryHeader;
                    states[stateIndex++] = stateMachineStates.GCRDownloadAlarmsHeader;
                    break;
                case commsCommands.ForceRegistration:
                    states[stateIndex++] = stateMachineStates.GCRUploadForceRegistration;
                    break;
                // Reached only by a value outside the fifteen base commands. The list then holds
                // just the modem prefix and suffix, or nothing at all.
                default:
                    break;
            }

            // Uses the same test as the prefix, so every list that dials also ends with the
            // hang-up steps.
            if ((commsCommand.command != commsCommands.GetSMSModemAllMessages) &&
                (commsCommand.command != commsCommands.DeleteSMSModemMessages) &&
                (commsCommand.command != commsCommands.Send8BitSMS) &&
                (commsCommand.command != commsCommands.Send7BitSMS) &&
                (commsCommand.command != commsCommands.ForceRegistration) &&
                (commsCommand.telNumber != null) &&
                (commsCommand.telNumber.Length > 0))
            {
                // Modem Deconfiguration.
                states[stateIndex++] = stateMachineStates.ModemPlusPlusPlus;
                states[stateIndex++] = stateMachineStates.ModemHangup;
                states[stateIndex++] = stateMachineStates.ModemSetReset;
            }
        }

        /// <summary>
        /// Scans all 50 slots without stopping at the first hit, and reports whether any slot holds
        /// findState, including steps already run. Asking for None returns true whenever fewer than
        /// 50 steps were written, because unused slots hold None. Removed steps match EmptyState,
        /// not their old state.
        /// </summary>
        public bool CheckStateExists(stateMachineStates findState)
        {
            bool retVal = false;

            for (int index = 0; index < states.Length; index++)
            {
                if (states[index] == findState)
                {
                    retVal = true;
                }
            }

            return (retVal);
        }

        /// <summary>
        /// Blanks the full and incremental download steps for fileNumber 0 to 7 by overwriting them
        /// with EmptyState in place, anywhere in the list, including steps already run. Slots are
        /// not shifted, so currentStatePosition stays valid. Any other fileNumber leaves both
        /// targets None and changes nothing. Example: RemoveDownloadDataState(2) turns
        /// GCRDownloadFileData2 and GCRDownloadFileIncrementalData2 into EmptyState.
        /// </summary>
        public void RemoveDownloadDataState(int fileNumber)
        {
            stateMachineStates downloadState = stateMachineStates.None;
            stateMachineStates downloadIncrementalState = stateMachineStates.None;

            switch (fileNumber)
            {
                case 0:
                    downloadState = stateMachineStates.GCRDownloadFileData0;
                    downloadIncrementalState = stateMachineStates.GCRDownloadFileIncrementalData0;
                    break;
                case 1:
                    downloadState = stateMachineStates.GCRDownloadFileData1;
                    downloadIncrementalState = stateMachineStates.GCRDownloadFileIncrementalData1;
                    break;
                case 2:
                    downloadState = stateMachineStates.GCRDownloadFileData2;
                    downloadIncrementalState = stateMachineStates.GCRDownloadFileIncrementalData2;
                    break;
                case 3:
                    downloadState = stateMachineStates.GCRDownloadFileData3;
                    downloadIncrementalState = stateMachineStates.GCRDownloadFileIncrementalData3;
                    break;
                case 4:
                    downloadState = stateMachineStates.GCRDownloadFileData4;
                    downloadIncrementalState = stateMachineStates.GCRDownloadFileIncrementalData4;
                    break;
                case 5:
                    downloadState = stateMachineStates.GCRDownloadFileData5;
                    downloadIncrementalState = stateMachineStates.GCRDownloadFileIncrementalData5;
                    break;
                case 6:
                    downloadState = stateMachineStates.GCRDownloadFileData6;
                    downloadIncrementalState = stateMachineStates.GCRDownloadFileIncrementalData6;
                    break;
                case 7:
                    downloadState = stateMachineStates.GCRDownloadFileData7;
                    downloadIncrementalState = stateMachineStates.GCRDownloadFileIncrementalData7;
                    break;
            }

            // The None guard stops an out-of-range file number from matching the unused None slots
            // and blanking them.
            if (downloadState != stateMachineStates.None)
            {
                for (int index = 0; index < states.Length; index++)
                {
                    if (states[index] == downloadState)
                    {
                        states[index] = stateMachineStates.EmptyState;
                    }
                }
            }

            if (downloadIncrementalState != stateMachineStates.None)
            {
                for (int index = 0; index < states.Length; index++)
                {
                    if (states[index] == downloadIncrementalState)
                    {
                        states[index] = stateMachineStates.EmptyState;
                    }
                }
            }
        }

        /// <summary>
        /// Returns None for a position outside the array, which covers -1 after a stop and any
        /// position past slot 49. An unused slot also yields None, so a None result always means
        /// there are no more steps.
        /// </summary>
        public stateMachineStates GetCurrentState()
        {
            stateMachineStates currentState;

            currentState = stateMachineStates.None;
            if ((currentStatePosition >= 0) && (currentStatePosition < states.Length))
            {
                currentState = states[currentStatePosition];
            }

            return (currentState);
        }

        /// <summary>
        /// If the current step is an incremental file download 0 to 7, swaps it for the full
        /// download of the same file and returns the state as it was before the swap. Example: at
        /// GCRDownloadFileIncrementalData3 the slot becomes GCRDownloadFileData3 and
        /// GCRDownloadFileIncrementalData3 is returned, so a later GetNextState(1) repeats that
        /// slot as a full download. Any other current state is returned unchanged and the list is
        /// left as it was.
        /// </summary>
        public stateMachineStates ReplaceCurrentIncrementalDataDownloadStateWithDataDownloadSate()
        {
            stateMachineStates currentState;

            currentState = stateMachineStates.None;
            if ((currentStatePosition >= 0) && (currentStatePosition < states.Length))
            {
                currentState = states[currentStatePosition];
                switch (currentState)
                {
                    case stateMachineStates.GCRDownloadFileIncrementalData0:
                        states[currentStatePosition] = stateMachineStates.GCRDownloadFileData0;
                        break;
                    case stateMachineStates.GCRDownloadFileIncrementalData1:
                        states[currentStatePosition] = stateMachineStates.GCRDownloadFileData1;
                        break;
                    case stateMachineStates.GCRDownloadFileIncrementalData2:
                        states[currentStatePosition] = stateMachineStates.GCRDownloadFileData2;
                        break;
                    case stateMachineStates.GCRDownloadFileIncrementalData3:
                        states[currentStatePosition] = stateMachineStates.GCRDownloadFileData3;
                        break;
                    case stateMachineStates.GCRDownloadFileIncrementalData4:
                        states[currentStatePosition] = stateMachineStates.GCRDownloadFileData4;
                        break;
                    case stateMachineStates.GCRDownloadFileIncrementalData5:
                        states[currentStatePosition] = stateMachineStates.GCRDownloadFileData5;
                        break;
                    case stateMachineStates.GCRDownloadFileIncrementalData6:
                        states[currentStatePosition] = stateMachineStates.GCRDownloadFileData6;
                        break;
                    case stateMachineStates.GCRDownloadFileIncrementalData7:
                        states[currentStatePosition] = stateMachineStates.GCRDownloadFileData7;
                        break;
                }
            }

            return (currentState);
        }

        /// <summary>
        /// Moves the run according to the outcome of the step just performed: 0 advances, 1
        /// repeats, and any other code stops by setting the position to -1, so the call returns
        /// None. The returned state is the step to run next.
        /// </summary>
        public stateMachineStates GetNextState(int commsErrorCode)
        {
            stateMachineStates currentState;

            switch(commsErrorCode)
            {
                case 0:
                    // Go to next state.
                    currentStatePosition++;
                    break;
                case 1:
                    // Repeat current state.
                    break;
                default:
                    // Stop everything.
                    currentStatePosition = -1;
                    break;
            }

            currentState = GetCurrentState();
            // Skips blanked steps. The loop ends because GetCurrentState returns None rather than
            // EmptyState once the position leaves the array. Example: at position 7 with slots 8
            // and 9 blanked, code 0 returns the step in slot 10.
            while (currentState == stateMachineStates.EmptyState)
            {
                currentStatePosition++;
                currentState = GetCurrentState();
            }

            return (currentState);
        }
    }
}
