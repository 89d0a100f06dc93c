using loggercomms;
using static loggercomms.CommsStateMachine;
using ConfigurationStore;
using valbeLia;
using WordFiles;
using timeConvert;
using serialComms;
using SMSBuilderDecoder;

namespace RenlaDex   // RenlaDex v1.x
{
  /// <summary>
  /// Session that reports to its owning port and can cut downloaded data to a required start and
  /// end time.
  /// </summary>
  public class DownloadDataLoggerComms : CyviRelLoggerComms
  {
    dataCollectorPort parentPort;
    long[] requiredDownloadTimeTicks;  // ticks per file..
    long[] requiredDownloadEndTimeTicks;  // ticks per file..

    public DownloadDataLoggerComms(dataCollectorPort parent, commsCommandStruct command, byte[] data, int dataLength)
      : base(command, data, dataLength)
    {
      parentPort = parent;
    }
    public DownloadDataLoggerComms(dataCollectorPort parent, string portName, commsCommandStruct command, byte[] data, int dataLength)
      : base(portName, command, data, dataLength)
    {
        parentPort = parent;
    }

    /// <summary>
    /// The bar is reset before FinishedComms so the strip is empty when the form starts the next
    /// session.
    /// </summary>
    public override void FinishOK()
    {
      InitialiseProgressBar(0);
      parentPort.FinishedComms(true, "");
    }
    public override void FinishError(string errorText)
    {
      InitialiseProgressBar(0);
      parentPort.FinishedComms(false, errorText);
    }
    public override void SetCommsTitleText(string text)
    {
      parentPort.SetCommsTitleText(text);
    }
    public override void SetStateText(string text)
    {
      parentPort.SetStateText(text);
    }
    public override void InitialiseProgressBar(int blocksExpected)
    {
      parentPort.InitialiseProgressBar(blocksExpected);
    }
    public override int GetProgressBarCurrentPosition()
    {
      return parentPort.GetProgressBarCurrentPosition();
    }
    public override int GetProgressBarMaxPosition()
    {
      return parentPort.GetProgressBarMaxPosition();
    }
    public override void UpdateProgressBarSending()
    {
      parentPort.UpdateProgressBarSending();
    }
    public override void UpdateProgressBarReceiving()
    {
      parentPort.UpdateProgressBarReceiving();
    }
    public override void UpdateProgressBarReceivingPartial(int partialDivisionsInBlock)
    {
      parentPort.UpdateProgressBarReceivingPartial(partialDivisionsInBlock);
    }
    public override void UpdateProgressBarSendingPartial(int partialDivisionsInBlock)
    {
      parentPort.UpdateProgressBarSendingPartial(partialDivisionsInBlock);
    }
    public override bool ProcessSMSMessages(string filename)
    {
      parentPort.ProcessSMSMessages(filename);
      return true;
    }
    /// <summary>
    /// Always true, so the header-download step never holds the session here.
    /// </summary>
    public override bool HeadersDownloaded()
    {
      return true;
    }
    public void SetFileDownloadRequiredDataStartTime(int fileCount, int fileNumber, int[] requiredStartTime)
    {
      // if this is the first call to this, initialise the required download time list..
      if (requiredDownloadTimeTicks == null || requiredDownloadTimeTicks.Length != fileCount)
      {
        requiredDownloadTimeTicks = new long[fileCount];
        for (int i = 0; i < fileCount; i++)
        {
          requiredDownloadTimeTicks[i] = 0;
        }
      }
      // set this files required start time..
      if (fileNumber < fileCount)
        requiredDownloadTimeTicks[fileNumber] = TimeCoversions.TimeArraySMHDMYToTicks(requiredStartTime);
    }

    public void SetFileDownloadRequiredDataEndTime(int fileCount, int fileNumber, int[] requiredEndTime)
    {
      // if this is the first call to this, initialise the required download time list..
      if (requiredDownloadEndTimeTicks == null || requiredDownloadEndTimeTicks.Length != fileCount)
      {
        requiredDownloadEndTimeTicks = new long[fileCount];
        for (int i = 0; i < fileCount; i++)
        {
          requiredDownloadEndTimeTicks[i] = 0;
        }
      }
      // set this files required end time..
      if (fileNumber < fileCount)
        requiredDownloadEndTimeTicks[fileNumber] = TimeCoversions.TimeArraySMHDMYToTicks(requiredEndTime);
    }

    // alter the data length if required..
    public override double[] AdjustDataStoreDataLengthForRequiredStartEndTimeTicks(int fileNumber, ref double[] data, ref long downloadDataEndTimeTicks, long loggingRateTicks)
    {
      // Trimming the end drops (downloadEnd - requiredEnd) / rate points, e.g. 100 points 30 ticks
      // past the end at rate 10 keeps indices 0..96.
      double[] outData = data;

      long newStart; 
      long newEnd; 

      long offsetDataStart = 0;

      // check to see if we have an end time and need to reduce the number of data points required..
      newStart = 0;
      newEnd = data.Length - 1;

      // adjust by the number of blocks..
      // the number of datapoints in the data is the loggedNumber of values - 1 );

      if (requiredDownloadEndTimeTicks != null)
      {
        if(requiredDownloadEndTimeTicks.Length > fileNumber)
        {
          if (downloadDataEndTimeTicks > requiredDownloadEndTimeTicks[fileNumber])
          {
            newEnd -= ((downloadDataEndTimeTicks - requiredDownloadEndTimeTicks[fileNumber])) / loggingRateTicks;
          }
        }
      }
      // if we have a required start time, adjust the offset of non zero data before collecting..
      if (requiredDownloadTimeTicks != null)
      {
        if(requiredDownloadTimeTicks.Length > fileNumber)
        {
          // If the required start is not before the data end, tempStart is not divided, so the
          // offset uses raw ticks.
          long tempStart = (downloadDataEndTimeTicks - requiredDownloadTimeTicks[fileNumber]);
          if (tempStart > 0)
          {
            tempStart = tempStart / loggingRateTicks;
          }
          // The offset counts back from the end, e.g. 100 points with a start 40 intervals back
          // gives offset 60.
          offsetDataStart = (data.Length) - tempStart;
        }
      }

      // make sure not to access before the start point..
      if (offsetDataStart < 0)
        offsetDataStart = 0;

      // The output runs from the start offset to the end cut, as in CyviRel's copy, so the copy
      // stays inside data.
      outData = new double[newEnd - offsetDataStart + 1];

      // allocate and copy data into the new double data array object..
      for (long i = 0; i < outData.Length; i++)
      {
        // data will be zero unless corrupt at the required end of data..
        // otherwise for read continuous logging, non zero data from the start of the downloaded data set..
        outData[i] = data[i + offsetDataStart];
      }

      // update the end time.. sets data.length_1 to the end time in ticks of the last datapoint in data[]..
      if (newEnd < (data.Length - 1))
        downloadDataEndTimeTicks = downloadDataEndTimeTicks - ((data.Length - 1 - newEnd) * loggingRateTicks);

      return outData;
    }
  }
}
