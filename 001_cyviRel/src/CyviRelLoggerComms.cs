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
            // Each logging mode maps to one fixed word-file entry. Any mode not listed, like Count,
            // falls to the default entry, so a new mode added to the header
            // shows the unknown text until a case is added here.
            switch (loggingMode)
            {
                case valbeLia.LoggingModes.Cumulative:
                    return (WordFiles.Words.GetText(163));
                case valbeLia.LoggingModes.Event:
                    return (WordFiles.Words.GetText(486));
                case valbeLia.LoggingModes.Instantaneous:
                    return (WordFiles.Words.GetText(165));
                case valbeLia.LoggingModes.Maximum:
                    return (WordFiles.Words.GetText(166));
                case valbeLia.LoggingModes.Minimum:
                    return (WordFiles.Words.GetText(167));
                case valbeLia.LoggingModes.MaximumCount:
                    return (WordFiles.Words.GetText(305));
                case valbeLia.LoggingModes.MinimumCount:
                    return (WordFiles.Words.GetText(306));
                case valbeLia.LoggingModes.MaximumEvent:
                    return (WordFiles.Words.GetText(307));
                case valbeLia.LoggingModes.MinimumEvent:
                    return (WordFiles.Words.GetText(308));
                case valbeLia.LoggingModes.PIT:
                    return (WordFiles.Words.GetText(585));
                case valbeLia.LoggingModes.PITCumulative:
                    return (WordFiles.Words.GetText(586));
                case valbeLia.LoggingModes.StateTime:
                    return (WordFiles.Words.GetText(587));
                case valbeLia.LoggingModes.Count:
                default:
                    return (WordFiles.Words.GetText(309));
            }
        }

        /// <summary>
        /// Sets the state text for the current state
        /// </summary>
        public override void SetCurrentStateText()
        {
            // The file number is read once for the current state and used by the per-file cases
            // below, which show it one-based in the text.
            byte stateFileNumber = GetStateFileNumber(CommState.GetCurrentState());

            // States with no case here leave the state text unchanged rather than clearing it.
            switch (CommState.GetCurrentState())
            {
                case CommsStateMachine.stateMachineStates.GCRDownloadGenericHeader:
                    SetStateText(WordFiles.Words.GetText(98));
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadLoggerHeader:
                    SetStateText(WordFiles.Words.GetText(99));
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadControllerHeader:
                    SetStateText(WordFiles.Words.GetText(399));
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadTelemetryHeader:
                    SetStateText(WordFiles.Words.GetText(410));
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadAlarmsHeader:
                    SetStateText(WordFiles.Words.GetText(651));
                    break;
                // All file header states share one text with the file number in it. With a state
                // file number of 0 the text shows 1, with 2 it shows 3.
                case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader0:
                case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader1:
                case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader2:
                case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader3:
                case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader4:
                case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader5:
                case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader6:
                case CommsStateMachine.stateMachineStates.GCRDownloadFileHeader7:
                    SetStateText(WordFiles.Words.GetTextD(100, stateFileNumber + 1));
                    break;
                case CommsStateMachine.stateMachineStates.GCRDownloadFileHeaderff:
                    SetStateText(WordFiles.Words.GetText(101));
                    break;
                case CommsStateMachine.stateMachineStates.GCRUploadCommands:
                    SetStateText(WordFiles.Words.GetText(102));
                    break;
                // File data states share one text with the one-based file number, the same way as
                // the file header states above.
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData0:
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData1:
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData2:
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData3:
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData4:
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData5:
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData6:
                case CommsStateMachine.stateMachineStates.GCRDownloadFileData7:
                    SetStateText(WordFiles.Words.GetTextD(103, stateFileNumber + 1));
                    break;
                // Incremental data states reuse the file data text and add a second word-file
                // entry after a space, so both phrases must read well when joined.
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData0:
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData1:
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData2:
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData3:
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData4:
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData5:
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData6:
                case CommsStateMachine.stateMachineStates.GCRDownloadFileIncrementalData7:
                    {
                        string settingsText;

                        settingsText = WordFiles.Words.GetTextD(103, stateFileNumber + 1);
                        settingsText += " ";
                        settingsText += WordFiles.Words.GetText(571);
                        SetStateText(settingsText);
                    }
                    break;
                case CommsStateMachine.stateMachineStates.ModemInitialise:
                    SetStateText(WordFiles.Words.GetText(572));
                    break;
                case CommsStateMachine.stateMachineStates.ModemSetReset:
                    SetStateText(WordFiles.Words.GetText(573));
                    break;
                case CommsStateMachine.stateMachineStates.ModemSetDefaultControlString:
                    SetStateText(WordFiles.Words.GetText(574));
                    break;
                // Both modem control strings show the same text.
                case CommsStateMachine.stateMachineStates.ModemSetUserControlString:
                    SetStateText(WordFiles.Words.GetText(574));
                    break;
                case CommsStateMachine.stateMachineStates.ModemDial:
                    SetStateText(WordFiles.Words.GetText(575));
                    break;
                case CommsStateMachine.stateMachineStates.ModemPlusPlusPlus:
                    SetStateText(WordFiles.Words.GetText(576));
                    break;
                case CommsStateMachine.stateMachineStates.ModemHangup:
                    SetStateText(WordFiles.Words.GetText(577));
                    break;
            }
        }
    }
}
