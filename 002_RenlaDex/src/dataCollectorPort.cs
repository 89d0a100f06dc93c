/*
 * Runs the data collector's work on one port. Four entry points each fill in a commsCommandStruct
 * and start a fresh DownloadDataLoggerComms with this object as its parent: sending a queued SMS
 * file, listing received SMS messages, deleting listed messages, and downloading logger data. The
 * comms object calls back here for status text and progress, which are passed on to the port's
 * status strip. It also calls ProcessSMSMessages with the listing file and FinishedComms when it
 * ends. Two pieces of state link the calls: sendSMSFilename holds the file being sent until
 * FinishedComms decides its fate, and messageDeleteArray carries the ids found by
 * ProcessSMSMessages to the next CheckDeleteSMS.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ConfigurationStore;
using System.IO;
using loggercomms;
using static loggercomms.CommsStateMachine;
using serialComms;
using timeConvert;
using SMSFileManager;
using WordFiles;
using valbeLia;
using SMSBuilderDecoder;

namespace RenlaDex   // RenlaDex v1.x
{
  public class dataCollectorPort
  {
    public callListStruct callItem;
    /// <summary>
    /// Replaced each time an operation starts, so it always refers to the most recently started
    /// comms run on this port.
    /// </summary>
    public DownloadDataLoggerComms downloadDataComms;
    public int portIndex;
    public string portName;
    public Configuration.portType portType;
    private Form1 parent;
    public commPortStatusStrip portStatusStrip;
    /// <summary>
    /// Set by CheckSendSMS. After a run, FinishedComms either deletes this file or clears the name
    /// and keeps the file.
    /// </summary>
    private string sendSMSFilename;
    /// <summary>
    /// Null until a listing has been processed. After that it holds the message ids to delete, with
    /// -1 in unused entries, until CheckDeleteSMS consumes it.
    /// </summary>
    int[] messageDeleteArray;

    public bool IsBusy { get; set; }  // true if the data collector from this port is busy collecting or sending data, false if its finished and waiting.
    public dataCollectorPort(Form1 parentForm, int comPortIndex, string comPortName, Configuration.portType comPortType, commPortStatusStrip statusStrip)
    {
      parent = parentForm;
      portIndex = comPortIndex;
      portName = comPortName;
      portType = comPortType;
      portStatusStrip = statusStrip;
      callItem = new callListStruct();
      IsBusy = false;
      sendSMSFilename = "";
    }

    public bool CheckSendSMS()
    {
      bool messageIsWaiting = false;

      // Queued messages are files in a fixed subfolder of the configured database path.
      string dbPath = ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database1.databasePath + "\\" + GCRUploadCommandStringBuilder.CyviRelSendSMSFileFolder;
      DirectoryInfo dir = new DirectoryInfo(dbPath);

      // check to see if the directory exists..
      if (dir.Exists)
      {
        // get the list of files..
        FileInfo[] fileInfo = dir.GetFiles();

        // Only the first file returned is handled on each call. Any others wait for later calls.
        if(fileInfo.Length > 0)
        {
          IsBusy = true;

          // create an SMS File manager..
          SMSFileManager.SMSFileManager sfm = new SMSFileManager.SMSFileManager();

          // save the filename of the file we're working on..
          sendSMSFilename = fileInfo[0].FullName;

          // work out what the telephone number is..
          string telephoneNumber;
          byte instruction;
          bool telephoneNumberIsValid;

          // The telephone number and an instruction byte come from the file name, not the file
          // contents.
          telephoneNumberIsValid = sfm.DecodeSMSUploadFilename(fileInfo[0].Name, out telephoneNumber, out instruction);

          if (telephoneNumberIsValid)
          {
            try
            {
              // read the contents of the file into a byte array..
              StreamReader sr = new StreamReader(sendSMSFilename);
              // Only the first line of the file is used as the message data.
              string data = sr.ReadLine();
              sr.Close();
              if (data == null)
                data = "";

              commsCommandStruct cmd = new commsCommandStruct();

              // Instruction values 4 and 244 select the expandable send command. Every other value
              // selects the non-expandable one.
              if ((instruction == 4) ||
                  (instruction == 244))
                cmd.command = commsCommands.cyviRelSendSMSMessage;
              else
                cmd.command = commsCommands.cyviRelSendSMSMessageNonExpandable;   // remove the header bytes..
              cmd.loggerType = loggerTypes.ARGUS2cModem;  // don't care..
              cmd.portType = portType;
              cmd.telNumber = telephoneNumber;
              // Sized for one byte per pair of characters. With an odd-length line, the last
              // character is not used: "0A1" gives one byte, 0x0A.
              cmd.commandStateData = new byte[data.Length / 2];
              char[] chars = data.ToCharArray();

              string twoHexCharsToByte;
              // An empty file is not valid either, so it is deleted below rather than left to
              // block the queue.
              bool dataIsValidHexadecimal = (chars.Length > 0);

              // Every character must be a hex digit in either case. One bad character marks the
              // whole file invalid, and the file is deleted.
              for (int i = 0; i < chars.Length; i++)
              {
                if ((chars[i] < '0' || chars[i] > '9') &&
                    (chars[i] < 'a' || chars[i] > 'f') &&
                    (chars[i] < 'A' || chars[i] > 'F'))
                {
                  dataIsValidHexadecimal = false;
                }
              }
              if (dataIsValidHexadecimal)
              {
                for (int i = 0; i < chars.Length / 2; i++)
                {
                  twoHexCharsToByte = "";
                  twoHexCharsToByte += chars[i * 2];
                  twoHexCharsToByte += chars[i * 2 + 1];
                  // Each pair of characters is parsed as one byte, so "1F" becomes 31.
                  cmd.commandStateData[i] = byte.Parse(twoHexCharsToByte, System.Globalization.NumberStyles.HexNumber);
                }

                // Sending only starts on the logger RS-232 port type. On other port types the file
                // is kept and the method returns false.
                if(portType == Configuration.portType.logger232port)
                {
                  // start communications..
                  downloadDataComms = new DownloadDataLoggerComms(this, portName, cmd, null, 0);
                  CommsResult res = downloadDataComms.StartComms();
                  // If StartComms does not return OK, the file stays on disk for a later attempt.
                  if (res == CommsResult.OK)
                    messageIsWaiting = true;
                }
              }
              else
              {
                DeleteSendSMSFile();
              }
            }
            catch (Exception)
            {
            }
          }
          else // an invalid telephone number file exists, so delete the file..
          {
            // The invalid file is removed so it does not keep blocking the files queued behind it.
            DeleteSendSMSFile();
          }
        }
      }

      // True only when a send was started. In that case FinishedComms later clears IsBusy.
      IsBusy = messageIsWaiting;
      return messageIsWaiting;
    }

    private void DeleteSendSMSFile()
    {
      // Also clears the stored name, so a later FinishedComms after a non-SMS run finds nothing to
      // delete.
      if (File.Exists(sendSMSFilename))
        File.Delete(sendSMSFilename);

      sendSMSFilename = "";
    }

    public void CheckReceiveSMS()
    {
      commsCommandStruct cmd = new commsCommandStruct();

      cmd.command = commsCommands.cyviRelListSMSMessages;
      cmd.loggerType = loggerTypes.ARGUS2cModem;  // don't care..
      cmd.portType = portType;


      // Only the logger RS-232 port type lists messages. On other port types IsBusy is left
      // unchanged and nothing is started.
      if(portType == Configuration.portType.logger232port)
      {
        IsBusy = true;
        // start communications..
        downloadDataComms = new DownloadDataLoggerComms(this, portName, cmd, null, 0);
        downloadDataComms.StartComms();
      }
    }

    public void StartLoggerDataDownload()
    {
      IsBusy = true;

      commsCommandStruct cmd = new commsCommandStruct();

      cmd.command = commsCommands.cyviRelDownloadSpecifiedData;
      cmd.loggerType = loggerTypes.ARGUS2cModem;  // don't care..
      cmd.portType = portType;
      // Only a GSM modem port uses the telephone number from the current call item. Other port
      // types send an empty number.
      switch (portType)
      {
        case Configuration.portType.gsmModem:
          cmd.telNumber = callItem.telNumber;
          break;
        default:
          cmd.telNumber = "";
          break;
      }

      // start communications..
      downloadDataComms = new DownloadDataLoggerComms(this, portName, cmd, null, 0);
      downloadDataComms.StartComms();
    }

    public void FinishedComms(bool downloadOK, string errorText)
    {
      // On success the queued SMS file just sent is deleted. On failure only the name is dropped,
      // so CheckSendSMS finds the same file again and retries it.
      if(downloadOK)
      {
        DeleteSendSMSFile();
      }
      else
      {
        sendSMSFilename = "";
        WriteErrorLog(errorText);
      }
      IsBusy = false;
      // IsBusy is cleared before Form1 is told, so Form1 sees this port as free when it handles
      // the result.
      parent.FinishedLoggerDataDownload(portIndex, downloadOK);
    }

    public void WriteErrorLog(string errorText)
    {
      string path;

      path = ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database1.databasePath;
	    // Error logs go to a fixed folder under the database path. CreateDirectory does nothing if
	    // the folder already exists.
	    path += "\\_SYBEVANLogs\\DataCollectorError";

      // create the directory (if it doesn't already exist)
      System.IO.Directory.CreateDirectory(path);

      string dateStr = "";
      string timeStr = "";

      string filename;

      CSVWriter csvWriter = new CSVWriter();

      filename = csvWriter.CreateDailyLogFilename(path, "error", 0);
      long currentTicks = TimeCoversionsLocal.GetCurrentLoggingTimeTicks();
      TimeCoversionsLocal.TicksToLongDateString(currentTicks, out dateStr);
      TimeCoversionsLocal.TicksToTimeString(currentTicks, out timeStr, true, false, true);

      // Each logged error is one CSV row with the date, the time and the error text.
      csvWriter.WriteFirstField(dateStr);
      csvWriter.WriteNextField(timeStr);
      csvWriter.WriteNextField(errorText);
      csvWriter.Open(filename, true);
      csvWriter.WriteLine();
      csvWriter.Close();
    }
    public void SetCommsTitleText(string text)
    {
      portStatusStrip.UpdateCOMMStatusTitle(text);
    }
    public void SetStateText(string text)
    {
      portStatusStrip.UpdateCOMMStateText(text);
    }

    public void InitialiseProgressBar(int blocksExpected)
    {
      portStatusStrip.InitialiseCOMMProgressBar(blocksExpected);
    }
    public int GetProgressBarCurrentPosition()
    {
      return portStatusStrip.GetCOMMProgressBarCurrentPosition();
    }
    public int GetProgressBarMaxPosition()
    {
      return portStatusStrip.GetCOMMProgressBarMaxPosition();
    }
    public void UpdateProgressBarSending()
    {
      portStatusStrip.UpdateCOMMProgressBarSending();
    }
    public void UpdateProgressBarReceiving()
    {
      portStatusStrip.UpdateCOMMProgressBarReceiving();
    }
    public void UpdateProgressBarReceivingPartial(int partialDivisionsInBlock)
    {
      portStatusStrip.UpdateCOMMProgressBarReceivingPartial(partialDivisionsInBlock);
    }
    public void UpdateProgressBarSendingPartial(int partialDivisionsInBlock)
    {
      portStatusStrip.UpdateCOMMProgressBarSendingPartial(partialDivisionsInBlock);
    }

    public bool CheckDeleteSMS()
    {
      bool deleteIsRequired = false;

      if(messageDeleteArray != null)
      {
        IsBusy = true;
        int maxValue = -1;
        // find the maximum value..
        for(int i = 0; i < messageDeleteArray.Length; i++)
        {
          // Finds the highest message id, which sets the size of the flag array sent to the
          // logger.
          if(messageDeleteArray[i] > maxValue)
            maxValue = messageDeleteArray[i];
        }
        if(maxValue >= 0)
        {
          deleteIsRequired = true;
          // One flag byte per message index, from 0 to the highest id. For ids {3, 1, -1, ...} the
          // length is 4 and the flags become [0, 1, 0, 1].
          byte[] responseData = new byte[maxValue + 1];

          // fill in the response data..
          for(int i = 0; i < responseData.Length; i++)
          {
            if((messageDeleteArray[i] >= 0) && (messageDeleteArray[i] < responseData.Length))
              responseData[messageDeleteArray[i]] = 1;  // mark the byte as being a message to be deleted..
          }

          commsCommandStruct cmd = new commsCommandStruct();
      
          cmd.command = commsCommands.cyviRelSendLoggerData;
          cmd.loggerType = loggerTypes.ARGUS2cModem;
          cmd.commandStateData = responseData;
          // The delete command always goes out on the logger RS-232 port type, whatever this
          // port's own type is.
          cmd.portType = Configuration.portType.logger232port;
          // start communications..
          downloadDataComms = new DownloadDataLoggerComms(this, portName, cmd, null, 0);
          downloadDataComms.StartComms();

          // Clearing the array makes the next call return false until another listing is
          // processed.
          messageDeleteArray = null;
        }
      }
      IsBusy = deleteIsRequired;
      return deleteIsRequired;
    }

    public void ProcessSMSMessages(string filename)
    {
      string[] values;
      int delimiterPosition;
      int i, k;

      int deleteArrayIndex = 0;
      // A new array of 1000 ids, all set to -1, replaces any earlier one on each listing.
      messageDeleteArray = new int[1000];

      for (i = 0; i < messageDeleteArray.Length; i++)
        messageDeleteArray[i] = -1;

      try
      {
        string line = null;
        TextReader tr = new StreamReader(filename);
        TextWriter tw = new StreamWriter(ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database1.databasePath + "\\SMSMessages.csv", true);

        // read the first line of the file..
        line = tr.ReadLine();

        while (line != null)
        {
          // find the +CMGL: identifier..
          delimiterPosition = line.IndexOf("+CMGL:");

          // Only lines carrying the +CMGL: listing header are handled. Every other line is
          // skipped.
          if (delimiterPosition >= 0)
          {
            // strip the +CMGL: tag off of the string..
            line = line.Substring(delimiterPosition + 6);
            line = line.TrimStart();
            line = line.TrimEnd();
            // A header such as "+CMGL: 2,1,,25" splits into "2", "1", "" and "25": the first field
            // is the message id and the last is the length.
            values = line.Split(',');

            for (i = 0; i < values.Length; i++)
            {
              values[i] = values[i].TrimStart();
              values[i] = values[i].TrimEnd();
            }

            // get the message id
            int messageId;
            messageId = Convert.ToInt16(values[0]);

            // get the message length..
            int messageLength = Convert.ToInt16(values[values.Length - 1]);

            // the next line is the body of the message..
            line = tr.ReadLine();

            // if this line is null, the SIM message was corrupted..
            if (line != null)
            {
              // The array is one element longer than the line, and that extra element stays '\0'.
              char[] message = new char[line.Length + 1];

              line.CopyTo(0, message, 0, line.Length);

              // take the message apart..
              int position = 0;
              char[] number = new char[30];
              String time = "";
              byte messageType = 0;
              SMSBuilderDecoder.SMSDecoder smsDec = new SMSBuilderDecoder.SMSDecoder();

              // Returns the raw bytes and moves position to the byte that holds the septet count.
              // It also fills in the sender number, the time and the message type.
              byte[] rawMessage = smsDec.ReadMessageHeader(message, message.Length, messageLength, ref position,
                ref number, ref time, ref messageType);

              if (rawMessage != null)
              {
                // get the string length  in septets..
                int numSeptets = rawMessage[position];

                // Drops everything up to and including the septet count byte, leaving only the
                // packed 7-bit user data.
                byte[] readBytes = new byte[rawMessage.Length - position - 1];

                // remove the length field and the header from the raw message..
                for (k = 0; k < readBytes.Length; k++)
                {
                  readBytes[k] = rawMessage[k + position + 1];
                }

                // decode the 7 bit message..
                char[] ascMessage = smsDec.DecodePDU7BitSMSMessage(readBytes, numSeptets);

                string phoneNumberText = "";
                string smsDisplayText = "";

                // The number is read up to its first zero character, then k is set past the end to
                // stop the loop.
                for (k = 0; k < number.Length; k++)
                {
                  if (number[k] != 0)
                  {
                    phoneNumberText += number[k].ToString();
                  }
                  else
                    k = number.Length;
                }

                // Text is read up to the first zero character. Carriage returns and line feeds are
                // dropped so each message fits on one CSV line.
                for (k = 0; k < ascMessage.Length; k++)
                {
                  if (ascMessage[k] != 0)
                  {
                    if ((ascMessage[k] != '\r') && (ascMessage[k] != '\n'))
                      smsDisplayText += ascMessage[k].ToString();
                  }
                  else
                    k = ascMessage.Length; ;
                }
                // Each decoded message is appended to SMSMessages.csv and also shown in the form's
                // received list.
                tw.WriteLine("TEL " + phoneNumberText + ", " + time + ", " + smsDisplayText);

                // add this item to the messages received list..
                parent.AddSMSItem(time, phoneNumberText, smsDisplayText);
              }
            }

            // The id is recorded for deletion even when the body line is missing or the header
            // does not decode.
            messageDeleteArray[deleteArrayIndex] = messageId;
            deleteArrayIndex++;
          }
          line = tr.ReadLine();
        }

        tr.Close();
        tr = null;

        tw.Close();
        tw = null;
      }
      catch(Exception)
      {
      }
    }
  }
}
