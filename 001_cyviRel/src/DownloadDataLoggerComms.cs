/*
 * Connects the logger comms state machine to the main form: the overridden callbacks for
 * completion, errors, status text, progress bar, file-creation failures and header checks are
 * forwarded to Form1. It also keeps a required start and end time in ticks for each download file,
 * set through the two setter methods. When data arrives,
 * AdjustDataStoreDataLengthForRequiredStartEndTimeTicks uses those times to cut the received
 * samples down to the required window. It then moves the reported end time back to match.
 */
using System.Windows.Forms;
using norvetor;

namespace cyviRel
{
    public class DownloadDataLoggerComms : CyviRelLoggerComms
    {
        private Form1 parentForm;
        /// <summary>
        /// Holds one entry per download file, indexed by file number; entries that are not set stay
        /// 0.
        /// </summary>
        private long[] requiredDownloadTimeTicks;
        private long[] requiredDownloadEndTimeTicks;

        // Constructors
        public DownloadDataLoggerComms(Form1 parent, loggercomms.CommsStateMachine.commsCommandStruct command, byte[] data, int dataLength)
            : base(command, data, dataLength)
        {
            parentForm = parent;
        }

        // Abstract functions that need implementing
        public override void FinishOK()
        {
            // The progress bar is reset to zero blocks before the form is told the download
            // finished.
            InitialiseProgressBar(0);
            parentForm.DownloadDataFinishedOK();
        }
        public override void FinishError(string errorText)
        {
            parentForm.DownloadDataFinishError(errorText);
        }

        public override string GetSWNameAndVersion()
        {
            return parentForm.GetSWNameAndVersion();
        }

        public override bool DataFileCreationError(string fileName)
        {
            return parentForm.DataFileCreationError(fileName);
        }

        public override void SetCommsTitleText(string text)
        {
            parentForm.SetCommsTitleText(text);
        }
        public override void SetStateText(string text)
        {
            parentForm.SetStateText(text);
        }

        public override void InitialiseProgressBar(int blocksExpected)
        {
            parentForm.InitialiseProgressBar(blocksExpected);
        }

        public override int GetProgressBarCurrentPosition()
        {
            return parentForm.GetProgressBarCurrentPosition();
        }

        public override int GetProgressBarMaxPosition()
        {
            return parentForm.GetProgressBarMaxPosition();
        }

        public override void UpdateProgressBarSending()
        {
            parentForm.UpdateProgressBarSending();
        }
        public override void UpdateProgressBarReceiving()
        {
            parentForm.UpdateProgressBarReceiving();
        }

        public override void UpdateProgressBarReceivingPartial(int partialDivisionsInBlock)
        {
            parentForm.UpdateProgressBarReceivingPartial(partialDivisionsInBlock);
        }

        public override void UpdateProgressBarSendingPartial(int partialDivisionsInBlock)
        {
            parentForm.UpdateProgressBarSendingPartial(partialDivisionsInBlock);
        }

        // Check we have the header blocks already.
        public override bool HeadersDownloaded()
        {
            return parentForm.HeadersDownloaded();
        }


        public void SetFileDownloadRequiredDataStartTime(int fileCount, int fileNumber, int[] requiredStartTime)
        {
            // The array is reallocated, dropping every earlier time, whenever fileCount differs
            // from its length. All times for one download should therefore be set with the same
            // fileCount.
            if (requiredDownloadTimeTicks == null || requiredDownloadTimeTicks.Length != fileCount) 
            { 
                requiredDownloadTimeTicks = new long[fileCount];
                for(int i = 0; i < fileCount; i++)
                {
                    requiredDownloadTimeTicks[i] = 0;
                }
            }

            // A fileNumber at or beyond fileCount is ignored, leaving the array allocated but
            // unchanged.
            if (fileNumber < fileCount)
            {
                requiredDownloadTimeTicks[fileNumber] = timeConvert.TimeCoversions.TimeArraySMHDMYToTicks(requiredStartTime);
            }
        }

        public void SetFileDownloadRequiredDataEndTime(int fileCount, int fileNumber, int[] requiredEndTime)
        {
            if (requiredDownloadEndTimeTicks == null || requiredDownloadEndTimeTicks.Length != fileCount)
            {
                requiredDownloadEndTimeTicks = new long[fileCount];
                for (int i = 0; i < fileCount; i++)
                {
                    requiredDownloadEndTimeTicks[i] = 0;
                }
            }

            if (fileNumber < fileCount)
            {
                requiredDownloadEndTimeTicks[fileNumber] = timeConvert.TimeCoversions.TimeArraySMHDMYToTicks(requiredEndTime);
            }
        }


        public override double[] AdjustDataStoreDataLengthForRequiredStartEndTimeTicks(int fileNumber, ref double[] data, ref long downloadDataEndTimeTicks, long loggingRateTicks)
        {
            double[] adjustedData = data;

            long blocksToRemoveFromStart = 0;
            // Holds the index of the last sample to keep, starting at the final one; with empty
            // data it is -1.
            long blocksToRemoveFromEnd = data.Length -1;

            if (requiredDownloadEndTimeTicks != null && requiredDownloadEndTimeTicks.Length > fileNumber)
            {
                if (downloadDataEndTimeTicks > requiredDownloadEndTimeTicks[fileNumber])
                {
                    // Samples logged after the required end are dropped. For example, 100 samples
                    // at 10 ticks each, ending at 1000, with a required end of 900 give last index
                    // 99 - 100/10 = 89.
                    blocksToRemoveFromEnd -= (downloadDataEndTimeTicks - requiredDownloadEndTimeTicks[fileNumber]) / loggingRateTicks;
                }
            }

            // Calculate number of points to ignore from data array start to match logging start time.
            if (requiredDownloadTimeTicks != null && requiredDownloadTimeTicks.Length > fileNumber)
            {
                // The start is counted back from the download end. A required start of 700 with an
                // end of 1000 gives 300/10 = 30 samples kept from the tail, so the first kept
                // index is 100 - 30 = 70.
                long totaltimeToSkip = downloadDataEndTimeTicks - requiredDownloadTimeTicks[fileNumber];
                // When the required start is not before the download end, the difference is not
                // divided and the start index becomes at least data.Length, leaving nothing to
                // keep.
                if (totaltimeToSkip > 0)
                {
                    totaltimeToSkip /= loggingRateTicks;
                }

                blocksToRemoveFromStart = data.Length - totaltimeToSkip;
           }

            // A required start earlier than the first sample, including an unset 0, gives a
            // negative count; it is clamped so copying begins at index 0.
            if (blocksToRemoveFromStart < 0)
            {
                blocksToRemoveFromStart = 0;
            }

            // Continuing the example, indices 70 to 89 give 20 samples to keep.
            long blocksToKeep = (blocksToRemoveFromEnd - blocksToRemoveFromStart) + 1;
            
            // Null is returned when no sample falls inside the window.
            adjustedData = null;

            // Copy the required blocks into the new buffer
            if (blocksToKeep > 0)    
            {
                adjustedData = new double[blocksToKeep];

                for (long i = 0; i < adjustedData.Length; i++)
                {
                    adjustedData[i] = data[i + blocksToRemoveFromStart];
                }

                if (blocksToRemoveFromEnd < (data.Length - 1))
                {
                    // The caller's end time moves back by the samples cut from the tail: 1000 -
                    // (99 - 89) * 10 = 900. It is left unchanged when nothing was cut from the
                    // end.
                    downloadDataEndTimeTicks = downloadDataEndTimeTicks - ((((data.Length - 1) - blocksToRemoveFromEnd) * loggingRateTicks));
                }
            }
 
            return adjustedData;
        }




    }

}
