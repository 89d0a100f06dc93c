using loggercomms;


namespace cyviRel
{
    /// <summary>
    /// Logger comms specialised for this tool: supplies the localized error, logging-mode and
    /// progress text that the shared comms layer shows while it talks to a logger. All strings come
    /// from the word file by index, so the indices here must match that file.
    /// </summary>
    public class CyviRelLoggerComms : LoggerComms
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CyviRelLoggerComms(loggercomms.CommsStateMachine.commsCommandStruct command, byte[] data, int dataLength) : base(command, data, dataLength)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CyviRelLoggerComms(string portName, loggercomms.CommsStateMachine.commsCommandStruct command, byte[] data, int dataLength) : base(portName, command, data, dataLength)
        {
        }

        /// <summary>
        /// No open port error - Show the com port name it failed to open
        /// </summary>
        public override string GetOpenPortErrorText(string portName)
        {
            // The port name is appended after the localized message with a single space, so the
            // text always ends with the name of the port that failed to open.
            return WordFiles.Words.GetText(94) + " " + portName;
        }

        /// <summary>
        /// Get the mode text for the logging mode
        /// </summary>
        public override string GetLoggingModeText (valbeLia.LoggingModes loggingMode)
        {
            // Each logging mode maps to one fixed word-file entry. Any mode not listed, including
            // LoggingModeUnknown, falls to the default entry, so a new mode added to the header
            // shows the unknown text until a case is added here.
            switch (loggingMode)
            {
                case valbeLia.LoggingModes.LoggingModePrelimEasyLog:
                    return (WordFiles.Words.GetText(163));
                case valbeLia.LoggingModes.LoggingModeEasyLog:
                    return (WordFiles.Words.GetText(486));
                case valbeLia.LoggingModes.LoggingModeRTC:
                    return (WordFiles.Words.GetText(165));
                case valbeLia.LoggingModes.LoggingModeOnDemand:
                    return (WordFiles.Words.GetText(166));
                case valbeLia.LoggingModes.LoggingModeInterval:
                    return (WordFiles.Words.GetText(167));
                case valbeLia.LoggingModes.LoggingModeDontOverwrite:
                    return (WordFiles.Words.GetText(305));
                case valbeLia.LoggingModes.LoggingModeOverwrite:
                    return (WordFiles.Words.GetText(306));
                case valbeLia.LoggingModes.LoggingModeDontOverwriteUntil:
                    return (WordFiles.Words.GetText(307));
                case valbeLia.LoggingModes.LoggingModeDontOverwriteTrigger:
                    return (WordFiles.Words.GetText(308));
                case valbeLia.LoggingModes.LoggingModeEasyTagL:
                    return (WordFiles.Words.GetText(585));
                case valbeLia.LoggingModes.LoggingModeEasyTag6:
                    return (WordFiles.Words.GetText(586));
                case valbeLia.LoggingModes.LoggingModeEasyTagS:
                    return (WordFiles.Words.GetText(587));
                case valbeLia.LoggingModes.LoggingModeUnknown:
                default:
                    return (WordFiles.Words.GetText(309));
            }
        }

        /// <summary>
        /// Sets the state text for the current state
        /// </summary>
        public override void SetCurrentStateText()
        {
            // The file number is read once for the current state and used by the per-channel cases
            // below, which show it one-based in the text.
            byte stateFileNumber = GetStateFileNumber(CommState.GetCurrentState());

            // States with no case here leave the state text unchanged rather than clearing it.
            switch (CommState.GetCurrentState())
            {
                case CommsStateMachine.stateMachineStates.commsCommandStateType:
                    SetStateText(WordFiles.Words.GetText(98));
                    break;
                case CommsStateMachine.stateMachineStates.commsCommandStateOn:
                    SetStateText(WordFiles.Words.GetText(99));
                    break;
                case CommsStateMachine.stateMachineStates.commsCommandStateOff:
                    SetStateText(WordFiles.Words.GetText(399));
                    break;
                case CommsStateMachine.stateMachineStates.commsCommandStateDownloadCommand:
                    SetStateText(WordFiles.Words.GetText(410));
                    break;
                case CommsStateMachine.stateMachineStates.commsCommandStateLimitsCommand:
                    SetStateText(WordFiles.Words.GetText(651));
                    break;
                // All limit-read states share one text with the channel number in it. With a state
                // file number of 0 the text shows 1, with 2 it shows 3.
                case CommsStateMachine.stateMachineStates.commsCommandStateLimitsCommandTemperatureInfo:
                case CommsStateMachine.stateMachineStates.commsCommandStateLimitsCommandTemperatureAlarmHigh:
                case CommsStateMachine.stateMachineStates.commsCommandStateLimitsCommandTemperatureAlarmLow:
                case CommsStateMachine.stateMachineStates.commsCommandStateLimitsCommandTemperatureFatalHigh:
                case CommsStateMachine.stateMachineStates.commsCommandStateLimitsCommandTemperatureFatalLow:
                case CommsStateMachine.stateMachineStates.commsCommandStateLimitsCommandAlarmHigh:
                case CommsStateMachine.stateMachineStates.commsCommandStateLimitsCommandAlarmLow:
                case CommsStateMachine.stateMachineStates.commsCommandStateLimitsCommandFatalHigh:
                    SetStateText(WordFiles.Words.GetTextD(100, stateFileNumber + 1));
                    break;
                case CommsStateMachine.stateMachineStates.commsCommandStateLimitsCommandBattery:
                    SetStateText(WordFiles.Words.GetText(101));
                    break;
                case CommsStateMachine.stateMachineStates.commsCommandStateLimitsCommandLogMode:
                    SetStateText(WordFiles.Words.GetText(102));
                    break;
                // Plot states share one text with the one-based channel number, the same way as
                // the limit states above.
                case CommsStateMachine.stateMachineStates.commsCommandStatePlotCommandTemperatureInfo:
                case CommsStateMachine.stateMachineStates.commsCommandStatePlotCommandTemperatureAlarmHigh:
                case CommsStateMachine.stateMachineStates.commsCommandStatePlotCommandTemperatureAlarmLow:
                case CommsStateMachine.stateMachineStates.commsCommandStatePlotCommandTemperatureFatalHigh:
                case CommsStateMachine.stateMachineStates.commsCommandStatePlotCommandTemperatureFatalLow:
                case CommsStateMachine.stateMachineStates.commsCommandStatePlotCommandAlarmHigh:
                case CommsStateMachine.stateMachineStates.commsCommandStatePlotCommandAlarmLow:
                case CommsStateMachine.stateMachineStates.commsCommandStatePlotCommandFatalHigh:
                    SetStateText(WordFiles.Words.GetTextD(103, stateFileNumber + 1));
                    break;
                // Upload states reuse the plot text for the channel and add a second word-file
                // entry after a space, so both phrases must read well when joined.
                case CommsStateMachine.stateMachineStates.commsCommandStateUploadCommandTemperatureInfo:
                case CommsStateMachine.stateMachineStates.commsCommandStateUploadCommandTemperatureAlarmHigh:
                case CommsStateMachine.stateMachineStates.commsCommandStateUploadCommandTemperatureAlarmLow:
                case CommsStateMachine.stateMachineStates.commsCommandStateUploadCommandTemperatureFatalHigh:
                case CommsStateMachine.stateMachineStates.commsCommandStateUploadCommandTemperatureFatalLow:
                case CommsStateMachine.stateMachineStates.commsCommandStateUploadCommandAlarmHigh:
                case CommsStateMachine.stateMachineStates.commsCommandStateUploadCommandAlarmLow:
                case CommsStateMachine.stateMachineStates.commsCommandStateUploadCommandFatalHigh:
                    {
                        string settingsText;

                        settingsText = WordFiles.Words.GetTextD(103, stateFileNumber + 1);
                        settingsText += " ";
                        settingsText += WordFiles.Words.GetText(571);
                        SetStateText(settingsText);
                    }
                    break;
                case CommsStateMachine.stateMachineStates.commsCommandStateInitStatusResponse:
                    SetStateText(WordFiles.Words.GetText(572));
                    break;
                case CommsStateMachine.stateMachineStates.commsCommandStateInitBaseStatusResponse:
                    SetStateText(WordFiles.Words.GetText(573));
                    break;
                case CommsStateMachine.stateMachineStates.commsCommandStateNextTag:
                    SetStateText(WordFiles.Words.GetText(574));
                    break;
                // Clearing a tag shows the same text as moving to the next tag.
                case CommsStateMachine.stateMachineStates.commsCommandStateClearTag:
                    SetStateText(WordFiles.Words.GetText(574));
                    break;
                case CommsStateMachine.stateMachineStates.commsCommandStateReadSummaryData:
                    SetStateText(WordFiles.Words.GetText(575));
                    break;
                case CommsStateMachine.stateMachineStates.commsCommandStateLogStatus:
                    SetStateText(WordFiles.Words.GetText(576));
                    break;
                case CommsStateMachine.stateMachineStates.commsCommandStateBattery:
                    SetStateText(WordFiles.Words.GetText(577));
                    break;
            }
        }
    }
}
