/*
 * Supplies the user-facing text for logger communications: the port-open error, a name for each
 * logging mode, and a status line for the current comms state machine state. Every string is
 * looked up by number from the Words text table rather than written inline. The two constructors
 * only pass their arguments to LoggerComms. The text methods override LoggerComms members.
 * SetCurrentStateText delivers its result through SetStateText, which DownloadDataLoggerComms
 * overrides to reach a port's status strip.
 */
using loggercomms;
using static loggercomms.CommsStateMachine;
using WordFiles;
using valbeLia;

namespace RenlaDex  // RenlaDex v1.x
{
  /// <summary>
  /// Supplies text only; it adds no fields and no comms behaviour of its own.
  /// </summary>
  public class CyviRelLoggerComms : LoggerComms
  {
    /// <summary>
    /// Used when no port name is given; the other constructor also passes a port name to the base.
    /// </summary>
    public CyviRelLoggerComms(commsCommandStruct command, byte[] data, int dataLength)
      : base(command, data, dataLength)
    {
    }
    public CyviRelLoggerComms(string portName, commsCommandStruct command, byte[] data, int dataLength)
      : base(portName, command, data, dataLength)
    {
    }

    public override string GetOpenPortErrorText(string portName)
    {
      // The port name follows the looked-up message after one space, so a port named "COM3" gives
      // "<text 30> COM3".
      return Words.GetText(30) + " " + portName;
    }
    /// <summary>
    /// Count and any unlisted mode share one text.
    /// </summary>
    public override string GetLoggingModeText(LoggingModes loggingMode)
    {
      // Each listed mode selects its own text number, and the chosen text is returned unchanged.
      string loggingModeString;

      switch (loggingMode)
      {
        case LoggingModes.Cumulative:
          loggingModeString = Words.GetText(0);
          break;
        case LoggingModes.Event:
          loggingModeString = Words.GetText(1);
          break;
        case LoggingModes.Instantaneous:
          loggingModeString = Words.GetText(2);
          break;
        case LoggingModes.Maximum:
          loggingModeString = Words.GetText(3);
          break;
        case LoggingModes.Minimum:
          loggingModeString = Words.GetText(4);
          break;
        case LoggingModes.MaximumCount:
          loggingModeString = Words.GetText(6);
          break;
        case LoggingModes.MinimumCount:
          loggingModeString = Words.GetText(7);
          break;
        case LoggingModes.MaximumEvent:
          loggingModeString = Words.GetText(8);
          break;
        case LoggingModes.MinimumEvent:
          loggingModeString = Words.GetText(9);
          break;
        case LoggingModes.Count:
        default:
          loggingModeString = Words.GetText(10);
          break;
      }
      return (loggingModeString);
    }

    public override void SetCurrentStateText()
    {
      // The file number is computed once, before the switch. Only the file-reading cases use it.
      byte fileNumber = GetStateFileNumber(CommState.GetCurrentState());

      // A state with no case here never calls SetStateText, so the status strip keeps whatever
      // text it showed before.
      switch (CommState.GetCurrentState())
      {
        case CommsStateMachine.stateMachineStates.SetupLoggerUSBPort:
          SetStateText(Words.GetText(31));
          break;
        case CommsStateMachine.stateMachineStates.WriteToLoggerUSBPort:
          SetStateText(Words.GetText(32));
          break;
        case CommsStateMachine.stateMachineStates.ReadFromLoggerUSBPort:
          SetStateText(Words.GetText(33));
          break;
        case CommsStateMachine.stateMachineStates.CloseLoggerUSBPort:
          SetStateText(Words.GetText(34));
          break;
        case CommsStateMachine.stateMachineStates.ReadLoggerHead1File0:
        case CommsStateMachine.stateMachineStates.ReadLoggerHead1File1:
        case CommsStateMachine.stateMachineStates.ReadLoggerHead1File2:
        case CommsStateMachine.stateMachineStates.ReadLoggerHead1File3:
        case CommsStateMachine.stateMachineStates.ReadLoggerHead1File4:
        case CommsStateMachine.stateMachineStates.ReadLoggerHead1File5:
        case CommsStateMachine.stateMachineStates.ReadLoggerHead1File6:
        case CommsStateMachine.stateMachineStates.ReadLoggerHead1File7:
          // The number is shifted up by one before formatting. If GetStateFileNumber returns 0,
          // the text is formatted with 1.
          SetStateText(Words.GetTextD(35, fileNumber + 1));
          break;
        case CommsStateMachine.stateMachineStates.DecodeLoggerHead1ReadHead2Files:
          SetStateText(Words.GetText(36));
          break;
        case CommsStateMachine.stateMachineStates.CheckLoggerHead1Filter:
          SetStateText(Words.GetText(37));
          break;
        case CommsStateMachine.stateMachineStates.ReadLoggerHead2File0:
        case CommsStateMachine.stateMachineStates.ReadLoggerHead2File1:
        case CommsStateMachine.stateMachineStates.ReadLoggerHead2File2:
        case CommsStateMachine.stateMachineStates.ReadLoggerHead2File3:
        case CommsStateMachine.stateMachineStates.ReadLoggerHead2File4:
        case CommsStateMachine.stateMachineStates.ReadLoggerHead2File5:
        case CommsStateMachine.stateMachineStates.ReadLoggerHead2File6:
        case CommsStateMachine.stateMachineStates.ReadLoggerHead2File7:
          // Head-2 reads use their own text number with the same one-up file number as the head-1
          // reads above.
          SetStateText(Words.GetTextD(38, fileNumber + 1));
          break;
        case CommsStateMachine.stateMachineStates.DecodeLoggerHead2ReadSADDCFiles:
        case CommsStateMachine.stateMachineStates.ReadLoggerSADDCFile0:
        case CommsStateMachine.stateMachineStates.ReadLoggerSADDCFile1:
        case CommsStateMachine.stateMachineStates.ReadLoggerSADDCFile2:
        case CommsStateMachine.stateMachineStates.ReadLoggerSADDCFile3:
        case CommsStateMachine.stateMachineStates.ReadLoggerSADDCFile4:
        case CommsStateMachine.stateMachineStates.ReadLoggerSADDCFile5:
        case CommsStateMachine.stateMachineStates.ReadLoggerSADDCFile6:
        case CommsStateMachine.stateMachineStates.ReadLoggerSADDCFile7:
          {
            // These states reuse the head-2 text and file number, then append text 39 after a
            // space. The decode step that starts these reads is included and shows the same
            // combined line.
            string text = Words.GetTextD(38, fileNumber + 1);
            text += " ";
            text += Words.GetText(39);
            SetStateText(text);
          }
          break;
        case CommsStateMachine.stateMachineStates.OpenLoggerComPort:
          SetStateText(Words.GetText(40));
          break;
        case CommsStateMachine.stateMachineStates.CheckUSBPortType:
          SetStateText(Words.GetText(41));
          break;
        case CommsStateMachine.stateMachineStates.SendPowerOnLogger:
          SetStateText(Words.GetText(42));
          break;
        // The delay state shows the same text as the power-on state, so the status line does not
        // change while the delay runs.
        case CommsStateMachine.stateMachineStates.SendPowerOnLoggerDelay:
          SetStateText(Words.GetText(42));
          break;
        case CommsStateMachine.stateMachineStates.SendConnectModem:
          SetStateText(Words.GetText(43));
          break;
        case CommsStateMachine.stateMachineStates.SendDisconnectModem:
          SetStateText(Words.GetText(44));
          break;
        case CommsStateMachine.stateMachineStates.ReadLoggerConfiguration:
        case CommsStateMachine.stateMachineStates.WriteLoggerConfiguration:
        case CommsStateMachine.stateMachineStates.ConvertCyviRelDataToCSVWriteXML:
        case CommsStateMachine.stateMachineStates.ConvertCyviRelDataToCSVReadSDSDataFile:
        case CommsStateMachine.stateMachineStates.ConvertCyviRelDataToCSVReadSDSHeaderFile:
        case CommsStateMachine.stateMachineStates.CheckCommandSettings:
        case CommsStateMachine.stateMachineStates.ReadLoggerCommandResponse:
        case CommsStateMachine.stateMachineStates.ReadDataAvailable:
          // All eight of these states share one general text, so the display does not tell them
          // apart.
          SetStateText(Words.GetText(45));
          break;
      }
    }
  }
}
