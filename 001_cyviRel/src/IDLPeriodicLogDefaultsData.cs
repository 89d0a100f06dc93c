/*
 * Connects logger communication progress and results to the main form, and sets up the pipe-test
 * view of a logged graph. Four CyviRelLoggerComms subclasses (instantaneous values, calibration,
 * re-zero and PRV instantaneous values) keep a Form1 reference and relay each override to the
 * Form1 method for their own progress bar, title, state text and finish handlers. PipeTestTabPage
 * wraps one graph tab page in a bottom-aligned tab control. Its LoadData takes a copy of a
 * time-series graph, estimates a default pressurisation window by finding the peak and the low
 * point before it, and passes that window to the graph page for configuration and reporting.
 */
using System;
using System.IO;
using System.Windows.Forms;

using norvetor;

using FileAccess = System.IO.FileAccess;
using FileMode = System.IO.FileMode;
using FileShare = System.IO.FileShare;

namespace cyviRel
{
    /// <summary>
    /// Relays comms callbacks for the instantaneous-values download to the Form1 methods for that
    /// download's progress bar and finish handlers.
    /// </summary>
    public class InstantaneousValuesLoggerComms : CyviRelLoggerComms
    {
        readonly Form1 parentForm;

        /// <summary>
        /// The command, payload buffer and payload length pass straight to the base constructor;
        /// this class only stores the form that receives the callbacks.
        /// </summary>
        public InstantaneousValuesLoggerComms(Form1 parent, loggercomms.CommsStateMachine.commsCommandStruct command, byte[] data, int dataLength) : base(command, data, dataLength)
        {
            this.parentForm = parent;
        }

        /// <summary>
        /// Sets the progress bar to zero expected blocks before the form's completion handler runs,
        /// so the bar is already reset when that handler takes over.
        /// </summary>
        public override void FinishOK()
        {
            this.InitialiseProgressBar(0);
            this.parentForm.DownloadInstantValuesFinishedOK();
        }

        public override void FinishError(string errorText)
        {
            this.parentForm.DownloadInstantValuesFinishError(errorText);
        }

        public override void SetCommsTitleText(string text)
        {
            this.parentForm.SetInstantValuesCommsTitleText(text);
        }

        /// <summary>
        /// State text is dropped for this download, so none of it reaches the form.
        /// </summary>
        public override void SetStateText(string text)
        {
            return;
        }

        public override void InitialiseProgressBar(int blocksExpected)
        {
            this.parentForm.InitialiseInstantValuesProgressBar(blocksExpected);
        }

        public override int GetProgressBarCurrentPosition()
        {
            return this.parentForm.GetInstantValuesProgressBarCurrentPosition();
        }

        public override int GetProgressBarMaxPosition()
        {
            return this.parentForm.GetInstantValuesProgressBarMaxPosition();
        }

        public override void UpdateProgressBarSending()
        {
            this.parentForm.UpdateInstantValuesProgressBarSending();
        }

        public override void UpdateProgressBarReceiving()
        {
            this.parentForm.UpdateInstantValuesProgressBarReceiving();
        }

        /// <summary>
        /// partialDivisionsInBlock is passed through unchanged; the form's method decides how it
        /// moves the bar within the current block.
        /// </summary>
        public override void UpdateProgressBarReceivingPartial(int partialDivisionsInBlock)
        {
            this.parentForm.UpdateInstantValuesProgressBarReceivingPartial(partialDivisionsInBlock);
        }

        public override void UpdateProgressBarSendingPartial(int partialDivisionsInBlock)
        {
            this.parentForm.UpdateInstantValuesProgressBarSendingPartial(partialDivisionsInBlock);
        }
    }

    /// <summary>
    /// Same relay pattern as the instantaneous-values class, but aimed at the calibration controls,
    /// and state text is forwarded rather than dropped.
    /// </summary>
    public class CalibrationLoggerComms : CyviRelLoggerComms
    {
        Form1 parentForm;

        public CalibrationLoggerComms(Form1 parent, loggercomms.CommsStateMachine.commsCommandStruct command, byte[] data, int dataLength) : base(command, data, dataLength)
        {
            this.parentForm = parent;
        }

        /// <summary>
        /// Resets the calibration progress bar before reporting success, the same order the other
        /// comms classes in this file use.
        /// </summary>
        public override void FinishOK()
        {
            this.InitialiseProgressBar(0);
            this.parentForm.DownloadCalibrationFinishedOK();
        }

        public override void FinishError(string errorText)
        {
            this.parentForm.DownloadCalibrationFinishError(errorText);
        }

        public override void SetCommsTitleText(string text)
        {
            this.parentForm.SetcalibrationCommsTitleText(text);
        }

        public override void SetStateText(string text)
        {
            this.parentForm.SetCalibrationStateText(text);
        }

        public override void InitialiseProgressBar(int blocksExpected)
        {
            this.parentForm.InitialiseCalibrationProgressBar(blocksExpected);
        }

        public override int GetProgressBarCurrentPosition()
        {
            return this.parentForm.GetCalibrationProgressBarCurrentPosition();
        }

        public override int GetProgressBarMaxPosition()
        {
            return this.parentForm.GetCalibrationProgressBarMaxPosition();
        }

        public override void UpdateProgressBarSending()
        {
            this.parentForm.UpdateCalibrationProgressBarSending();
        }

        public override void UpdateProgressBarReceiving()
        {
            this.parentForm.UpdateCalibrationProgressBarReceiving();
        }

        public override void UpdateProgressBarReceivingPartial(int partialDivisionsInBlock)
        {
            this.parentForm.UpdateCalibrationProgressBarReceivingPartial(partialDivisionsInBlock);
        }

        public override void UpdateProgressBarSendingPartial(int partialDivisionsInBlock)
        {
            this.parentForm.UpdateCalibrationProgressBarSendingPartial(partialDivisionsInBlock);
        }
    }

    /// <summary>
    /// Relays re-zero comms callbacks to the form's re-zero controls, including state text.
    /// </summary>
    public class ReZeroLoggerComms : CyviRelLoggerComms
    {
        readonly Form1 parentForm;
        public ReZeroLoggerComms(Form1 parent, loggercomms.CommsStateMachine.commsCommandStruct command, byte[] data, int dataLength) : base(command, data, dataLength)
        {
            this.parentForm = parent;
        }

        /// <summary>
        /// This overload also passes a port name to the base constructor; the other overload leaves
        /// the port to the base class's own choice.
        /// </summary>
        public ReZeroLoggerComms(Form1 parent, string portName, loggercomms.CommsStateMachine.commsCommandStruct command, byte[] data, int dataLength) : base(portName, command, data, dataLength)
        {
            this.parentForm = parent;
        }

        public override void FinishOK()
        {
            this.InitialiseProgressBar(0);
            this.parentForm.DownloadReZeroFinishedOK();
        }

        public override void FinishError(string errorText)
        {
            this.parentForm.DownloadReZeroFinishError(errorText);
        }

        public override void SetCommsTitleText(string text)
        {
            this.parentForm.SetreZeroCommsTitleText(text);
        }

        public override void SetStateText(string text)
        {
            this.parentForm.SetReZeroStateText(text);
        }

        public override void InitialiseProgressBar(int blocksExpected)
        {
            this.parentForm.InitialiseReZeroProgressBar(blocksExpected);
        }

        public override int GetProgressBarCurrentPosition()
        {
            return this.parentForm.GetReZeroProgressBarCurrentPosition();
        }

        public override int GetProgressBarMaxPosition()
        {
            return this.parentForm.GetReZeroProgressBarMaxPosition();
        }

        public override void UpdateProgressBarSending()
        {
            this.parentForm.UpdateReZeroProgressBarSending();
        }

        public override void UpdateProgressBarReceiving()
        {
            this.parentForm.UpdateReZeroProgressBarReceiving();
        }

        public override void UpdateProgressBarReceivingPartial(int partialDivisionsInBlock)
        {
            this.parentForm.UpdateReZeroProgressBarReceivingPartial(partialDivisionsInBlock);
        }

        public override void UpdateProgressBarSendingPartial(int partialDivisionsInBlock)
        {
            this.parentForm.UpdateReZeroProgressBarSendingPartial(partialDivisionsInBlock);
        }
    }

    /// <summary>
    /// A tab page that holds a single graph view for pipe tests, plus the pressurisation window
    /// that the graph view uses.
    /// </summary>
    public class PipeTestTabPage : TabPage
    {
        /// <summary>
        /// Graph is the only mode, so every check against currentPageType in this class is true
        /// once the constructor has run.
        /// </summary>
        enum CurrentPageType
        {
            Graph
        };

        CurrentPageType currentPageType;
        CustomTabControl.TabControlEx displayModeTabCtrl;
        public PipeTestGraphViewTabPage graphViewTabPage;
        NorveTorData pipeTestData;
        Form1 parentForm;

        /// <summary>
        /// Both times are absolute values: a sample index times the sample period, plus the graph's
        /// start time in UTC ticks. Both are 0 until FindDefaultPressurisationTimes runs with data.
        /// </summary>
        long pressurisationStartTime;
        long pressurisationStopTime;
        /// <summary>
        /// Keeps the tab name given to the constructor, because the page's displayed Text can be
        /// changed by other code.
        /// </summary>
        public string realTabName;

        public PipeTestTabPage(Form1 parent, string tabName) : base(tabName)
        {
            this.parentForm = parent;
            this.realTabName = tabName;

            this.displayModeTabCtrl = new CustomTabControl.TabControlEx();
            this.displayModeTabCtrl.SelectedIndexChanged += new System.EventHandler(this.displayModeTabCtrl_SelectedIndexChanged);
            this.displayModeTabCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            // The mode tabs sit along the bottom edge, so the graph page fills the area above
            // them.
            this.displayModeTabCtrl.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.displayModeTabCtrl.Appearance = System.Windows.Forms.TabAppearance.Normal;

            // The graph page receives the inner tab control as well as the form, and its caption
            // comes from word-table entry 191.
            this.graphViewTabPage = new PipeTestGraphViewTabPage(parent, WordFiles.Words.GetText(191), this.displayModeTabCtrl);
            this.displayModeTabCtrl.TabPages.Add(this.graphViewTabPage);

            this.Controls.Add(this.displayModeTabCtrl);
            this.Tag = TabPageTypes.PipeTest;
            this.currentPageType = CurrentPageType.Graph;
            this.pipeTestData = null;
        }

        /// <summary>
        /// Only index 0 sets the mode. Any other index leaves currentPageType as it was, and
        /// PageSelected is still called either way.
        /// </summary>
        private void displayModeTabCtrl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.displayModeTabCtrl.SelectedIndex == 0)
            {
                this.currentPageType = CurrentPageType.Graph;
            }

            this.PageSelected();
        }

        /// <summary>
        /// Passes page activation down to the graph page, which handles its own refresh.
        /// </summary>
        public void PageSelected()
        {
            if (this.currentPageType == CurrentPageType.Graph)
            {
                this.graphViewTabPage.PageSelected();
            }
        }

        public void FixGraphStatsSplitter()
        {
            this.graphViewTabPage.FixGraphStatsSplitter();
        }

        /// <summary>
        /// Order matters here: pipeTestData must be set before the pressurisation search reads it,
        /// and the graph page loads the data before it is configured and before the report is built
        /// from the same window.
        /// </summary>
        public void LoadData(ref NorveTorData sourceGraphData, long graphVisibleStartIndex)
        {
            // Builds a new time-series container and fills it from the source, so this page holds
            // its own NorveTorData instance and not the caller's.
            pipeTestData = new NorveTorData(NorveTorData.GraphDataType.TimeSeries, "");
            pipeTestData.Copy(sourceGraphData, true);

            FindDefaultPressurisationTimes(graphVisibleStartIndex);

            this.graphViewTabPage.LoadData(ref pipeTestData);

            graphViewTabPage.InitialisePipeTestConfig(pressurisationStartTime, pressurisationStopTime, ref pipeTestData);

            // The 0.4f argument goes to the report builder unchanged; this class does not use it
            // anywhere else.
            graphViewTabPage.CreatePipeTestReport(pressurisationStartTime, pressurisationStopTime, 0.4f, pipeTestData);
        }

        /// <summary>
        /// Sets the default window: the stop time is the first highest sample at or after
        /// graphVisibleStartIndex, and the start time is where the strictly falling run of samples
        /// ends when you walk back from that peak.
        /// </summary>
        private void FindDefaultPressurisationTimes(long graphVisibleStartIndex)
        {
            // Both times are cleared first, so with no data the window stays 0 to 0.
            pressurisationStartTime = 0;
            pressurisationStopTime = 0;

            long index = 0;
            long indexMax = 0;

            if (pipeTestData != null)
            {
                // The peak search starts at the first visible sample, so samples scrolled off to
                // the left never count as the peak.
                float max = pipeTestData.GetGraphDataValue(graphVisibleStartIndex).yValue;
                indexMax = graphVisibleStartIndex;
                // find max value from visible start to end
                for (long i = graphVisibleStartIndex + 1; i < pipeTestData.graphData.dataInfo.length; i++)
                {
                    float val = pipeTestData.GetGraphDataValue(i).yValue;
                    // The comparison is strict, so when several samples share the peak value the
                    // earliest one is kept.
                    if (val > max)
                    {
                        max = val;
                        indexMax = i;
                    }
                }
                // find lowest point before max, the same or greater than the previous
                float lastVal = max;
                bool found = false;
                // The backward walk is not bounded by graphVisibleStartIndex, so the start can
                // fall before the visible area. The condition i > 0 means sample 0 is never read.
                // Worked example: values 5,3,2,4,8,6 with visible start 0 give a peak at 4;
                // walking back reads 4, then 2, then 3 at i=1, which is not below 2, so the start
                // index is 2.
                for (long i = indexMax - 1; i > 0 && !found; i--)
                {
                    float val = pipeTestData.GetGraphDataValue(i).yValue;
                    if (val >= lastVal)
                    {
                        // i itself stopped the descent, so the low point is the sample just after
                        // it.
                        index = i + 1;
                        found = true;
                    }
                    else
                    {
                        lastVal = val;
                    }
                }
                // Reached when the descent runs down to index 1 without a rise, or when the peak
                // is at index 0 or 1. The start is then the first sample.
                if (!found)
                {
                    index = 0;
                }

                // Worked example: with start index 2, a sampleTimeTicks of 10,000,000 and
                // startTimeUTCTicks of S, the start time is S + 20,000,000.
                pressurisationStartTime = (index * pipeTestData.graphData.dataInfo.sampleTimeTicks) + pipeTestData.graphData.dataInfo.startTimeUTCTicks;
                pressurisationStopTime = (indexMax * pipeTestData.graphData.dataInfo.sampleTimeTicks) + pipeTestData.graphData.dataInfo.startTimeUTCTicks;
            }
        }

        /// <summary>
        /// The open and export methods below pass through to the graph page, which owns the file
        /// format handling.
        /// </summary>
        public void OpenCurrentGraphASCII()
        {
            graphViewTabPage.OpenCurrentGraphASCII();
        }

        public void ExportCurrentGraphASCII()
        {
            graphViewTabPage.ExportCurrentGraphASCII();
        }

        public void OpenCurrentGraphCSV()
        {
            graphViewTabPage.OpenCurrentGraphCSV();
        }

        public void ExportCurrentGraphCSV()
        {
            graphViewTabPage.ExportCurrentGraphCSV();
        }

        public void OpenCurrentGraphWESNET()
        {
            graphViewTabPage.OpenCurrentGraphWESNET();
        }

        public void ExportCurrentGraphWESNET()
        {
            graphViewTabPage.ExportCurrentGraphWESNET();
        }

        /// <summary>
        /// Print callbacks are only forwarded while the graph mode is active; since Graph is the
        /// only mode, that is always the case after construction.
        /// </summary>
        public void documentPrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            if (this.currentPageType == CurrentPageType.Graph)
            {
                this.graphViewTabPage.documentPrintPage(sender, e);
            }
        }

        public void BeginPrint()
        {
            if (this.currentPageType == CurrentPageType.Graph)
            {
                // The second header line of the printed list is word-table entry 505.
                string headerLine2 = WordFiles.Words.GetText(505);
                this.graphViewTabPage.listViewEx1.BeginPrint(headerLine2);
            }
        }
    }

    /// <summary>
    /// Relays PRV instantaneous-values comms callbacks to the form's PRV controls; like the plain
    /// instantaneous-values class, it drops state text.
    /// </summary>
    public class PRVInstantaneousValuesLoggerComms : CyviRelLoggerComms
    {
        readonly Form1 parentForm;

        public PRVInstantaneousValuesLoggerComms(Form1 parent, loggercomms.CommsStateMachine.commsCommandStruct command, byte[] data, int dataLength) : base(command, data, dataLength)
        {
            this.parentForm = parent;
        }

        /// <summary>
        /// The extra portName parameter is passed to the base constructor, as in the re-zero class.
        /// </summary>
        public PRVInstantaneousValuesLoggerComms(Form1 parent, string portName, loggercomms.CommsStateMachine.commsCommandStruct command, byte[] data, int dataLength) : base(portName, command, data, dataLength)
        {
            this.parentForm = parent;
        }

        public override void FinishOK()
        {
            // Clears the PRV progress bar first, so the form's success handler sees an empty bar.
            this.InitialiseProgressBar(0);
            this.parentForm.DownloadPRVInstantValuesFinishedOK();
        }

        public override void FinishError(string errorText)
        {
            this.parentForm.DownloadPRVInstantValuesFinishError(errorText);
        }

        public override void SetCommsTitleText(string text)
        {
            this.parentForm.SetPRVInstantValuesCommsTitleText(text);
        }

        /// <summary>
        /// No state text is shown for the PRV download.
        /// </summary>
        public override void SetStateText(string text)
        {
            return;
        }

        public override void InitialiseProgressBar(int blocksExpected)
        {
            this.parentForm.InitialisePRVInstantValuesProgressBar(blocksExpected);
        }

        public override int GetProgressBarCurrentPosition()
        {
            return this.parentForm.GetPRVInstantValuesProgressBarCurrentPosition();
        }

        public override int GetProgressBarMaxPosition()
        {
            return this.parentForm.GetPRVInstantValuesProgressBarMaxPosition();
        }

        public override void UpdateProgressBarSending()
        {
            this.parentForm.UpdatePRVInstantValuesProgressBarSending();
        }

        public override void UpdateProgressBarReceiving()
        {
            this.parentForm.UpdatePRVInstantValuesProgressBarReceiving();
        }

        public override void UpdateProgressBarReceivingPartial(int partialDivisionsInBlock)
        {
            this.parentForm.UpdatePRVInstantValuesProgressBarReceivingPartial(partialDivisionsInBlock);
        }

        public override void UpdateProgressBarSendingPartial(int partialDivisionsInBlock)
        {
            this.parentForm.UpdatePRVInstantValuesProgressBarSendingPartial(partialDivisionsInBlock);
        }
    }
}
