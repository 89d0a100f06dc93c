/*
 * A dialog that shows a logger header's identity, its data files and the calibration of its
 * digital and 4-20 mA channels as rows of one ListViewEx grid, and lets the caller read back what
 * the user chose. Load builds three groups in a fixed order: identity, files, then channel
 * calibration. Each group stores the long cell references returned by the grid's create calls in
 * fields, and the public getters and UpdateGCRHeaderFromList later pass these back to read values.
 * The getters therefore depend on Load having run first. Grid user events keep the identity prefix
 * and the sensor-dependent unit lists current, and a one-second timer keeps OK disabled until
 * delayTime reaches zero.
 */
namespace cyviRel
{
    using CustomListView;
    using valbeLia;
    using global::WordFiles;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using UnitStore;

    public class DownloadingDataFilePropertiesForm : Form
    {
        /// <summary>
        /// Header object the dialog reads to build its rows and writes back to, both on sensor
        /// changes and in UpdateGCRHeaderFromList.
        /// </summary>
        private readonly ValbeLia loggerHeader;
        /// <summary>
        /// Cell reference of the read-only prefix shown before the identity; it is assigned only
        /// when propertiesMode is 2 and stays 0 otherwise.
        /// </summary>
        private long cellDownloadIdentityPrefix;
        /// <summary>
        /// Cell reference of the identity text that GetDownloadIdentity reads;
        /// CreateHeaderIdentityGroup assigns it twice, and the second row's cell is the one kept.
        /// </summary>
        private long cellDownloadIdentity;
        /// <summary>
        /// Per data header, the reference of its download checkbox, or -1 when no checkbox row was
        /// created for that file.
        /// </summary>
        private long[] downloadCheck;
        /// <summary>
        /// Shared start and end time/date cells, assigned only in the single-start-time layout of
        /// CreateFilesGroup.
        /// </summary>
        private long cellSingleDownloadStartTime;
        private long cellSingleDownloadStartDate;
        /// <summary>
        /// Per-file editable time/date cells, allocated only in the per-file layout; entries for
        /// files that get no rows keep the default 0.
        /// </summary>
        private long[] cellFileDownloadStartTime;
        private long[] cellFileDownloadStartDate;
        private long cellSingleDownloadEndTime;
        private long cellSingleDownloadEndDate;
        private long[] cellFileDownloadEndTime;
        private long[] cellFileDownloadEndDate;
        /// <summary>
        /// Per hardware channel calibration cell references, where -1 means no such cell exists for
        /// that channel; all arrays except the first two stay null when the logger has no digital
        /// or 4-20 mA channels.
        /// </summary>
        private long[] cellBasicModeDigitalChannelCal;
        private long[] cellBasicModeTotalizer;
        private long[] cellBasicModeChannelCalmAmVEngUnitsLow;
        private long[] cellBasicModeChannelCalmAmVEngUnitsHigh;
        private long[] cellBasicModeChannelSensor;
        private long[] cellBasicModeChannelCalmAmVRawLow;
        private long[] cellBasicModeChannelCalmAmVRawHigh;
        private long[] cellBasicModeChannelCalmAmVUnitsCombos;
        /// <summary>
        /// True while every Stopped, Recording or Waiting file has the same six-part start time; it
        /// selects both the layout and which cells the start and end getters read.
        /// </summary>
        private bool singleFileStartTime;
        /// <summary>
        /// Number of hardware channel headers, set in CreateConfigChannelCalibrationGroup; it
        /// bounds the loops in the event handler and in UpdateGCRHeaderFromList.
        /// </summary>
        private int channelCount;
        private System.Windows.Forms.Timer delayTimer;
        /// <summary>
        /// Remaining countdown ticks before OK is enabled; Timer_Tick decrements it and ignores
        /// ticks once it reaches 0.
        /// </summary>
        private uint delayTime;
        /// <summary>
        /// Mode value compared only against 2, which adds the start-date prefix to the identity.
        /// </summary>
        private readonly int propertiesMode;
        private IContainer components;
        private Button buttonOK;
        private ListViewEx listViewExDownloadingDataProperties;
        private Button buttonAbort;


        /// <summary>
        /// With waitRequired the countdown starts at 6, so OK is enabled on the sixth one-second
        /// tick; without it the count is 1 and OK is enabled on the first tick.
        /// </summary>
        public DownloadingDataFilePropertiesForm(ref ValbeLia header, bool waitRequired, int downloadFilePropertiesMode)
        {
            this.InitializeComponent();
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.loggerHeader = header;
            this.delayTime = 6;
            if (!waitRequired)
                this.delayTime = 1;
            this.propertiesMode = downloadFilePropertiesMode;
        }

        /// <summary>
        /// Both buttons set DialogResult before closing, so a caller can tell OK from Abort.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void buttonAbort_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Each tick lowers delayTime by one and shows the remaining count next to the waiting
        /// text; when it reaches 0 the OK text is swapped and the button enabled. For example,
        /// starting at 6 the button shows 5, 4, 3, 2 and 1, then is enabled on the sixth tick. The
        /// timer is not stopped, but later ticks do nothing because the guard requires delayTime
        /// above 0.
        /// </summary>
        public void Timer_Tick(object sender, EventArgs eArgs)
        {
            if ((sender == this.delayTimer) && (this.delayTime > 0))
            {
                --this.delayTime;
                if (this.delayTime > 0)
                {
                    string txt = this.delayTime.ToString();
                    this.buttonOK.Text = Words.GetText(470) + " " + txt;
                }
                else
                {
                    this.buttonOK.Text = Words.GetText(90);
                    this.buttonOK.Enabled = true;
                }
            }
        }

        private void DownloadingDataFilePropertiesForm_Load(object sender, EventArgs e)
        {
            // The timer is created and started here rather than in the constructor, so the
            // countdown runs only once the form is loading.
            this.delayTimer = new System.Windows.Forms.Timer();
            this.delayTimer.Tick += new EventHandler(this.Timer_Tick);
            this.delayTimer.Interval = 1000;
            this.delayTimer.Start();
            // OK starts disabled and is enabled only by Timer_Tick.
            this.buttonOK.Enabled = false;
            this.buttonOK.Text = Words.GetText(470);
            this.buttonAbort.Text = Words.GetText(97);
            this.Text = Words.GetText(471);
            this.listViewExDownloadingDataProperties.ClearAllItems();
            this.listViewExDownloadingDataProperties.GridLines = false;
            // Six columns: one parameter column of width 150 and five value columns of width 100;
            // the separator spacers and the span counts used by the Create methods fit this
            // layout.
            this.listViewExDownloadingDataProperties.Columns.Add("Parameter", 150, HorizontalAlignment.Left);
            this.listViewExDownloadingDataProperties.Columns.Add("Value", 100, HorizontalAlignment.Left);
            this.listViewExDownloadingDataProperties.Columns.Add("Value", 100, HorizontalAlignment.Left);
            this.listViewExDownloadingDataProperties.Columns.Add("Value", 100, HorizontalAlignment.Left);
            this.listViewExDownloadingDataProperties.Columns.Add("Value", 100, HorizontalAlignment.Left);
            this.listViewExDownloadingDataProperties.Columns.Add("Value", 100, HorizontalAlignment.Left);
            // The groups must be built in this order because rows are appended in sequence, and
            // the calibration group sets channelCount, which the user-event handler loops over.
            this.CreateHeaderIdentityGroup();
            this.CreateFilesGroup();
            this.CreateConfigChannelCalibrationGroup();
            // The handler is attached after every cell reference field has been assigned by the
            // three groups above.
            this.listViewExDownloadingDataProperties.OnUserEvent += new ListViewEx.UserEvent(this.LoggerConfigBasicUserEvent);
        }

        /// <summary>
        /// Called for user edits in the grid, it identifies the edited cell by comparing the grid's
        /// reference with the stored fields. A change to the shared start date in mode 2 rebuilds
        /// the identity prefix from the edited start time. A changed sensor selection is written to
        /// the header first and only then is the unit list rebuilt, because
        /// UpdateBasicModeCyviRelUnitsCombo reads the sensor type back from the header.
        /// </summary>
        public void LoggerConfigBasicUserEvent(object sender, EventArgs e)
        {
            int y;

            long reference = this.listViewExDownloadingDataProperties.GetUserEventCellItemReference();
            if ((reference == this.cellSingleDownloadStartDate) && (this.propertiesMode == 2))
            {

                int[] startTime;
                // File 0 is read here; in the single-start-time layout the file number is ignored
                // and the shared cells are returned.
                this.GetFileDownloadStartTime(0, out startTime);

                string prefix = this.GetPropertiesMode2DownloadIdenityPrefix(startTime);
                this.listViewExDownloadingDataProperties.SetCellText(this.cellDownloadIdentityPrefix, prefix);
            }

            for (int channel = 0; channel < this.channelCount; channel++)
            {
                /////////Setting channel preferences///////////////////////////////////////
                if (this.cellBasicModeChannelSensor != null && reference == this.cellBasicModeChannelSensor[channel])
                {
                    byte sensorType;
                    this.loggerHeader.GetHardwareChannelSensor(channel, out sensorType);
                    // The header is changed only when the combo reports a selection whose value
                    // differs from the stored sensor type; the selected value is narrowed to a
                    // byte.
                    if (this.listViewExDownloadingDataProperties.GetUserEventComboSelection(out string str, out y) && (sensorType != y))
                    {
                        this.loggerHeader.SetHardwareChannelSensor(channel, (byte)y);
                        this.UpdateBasicModeConfigmAmVEngUnits(channel);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a prefix from a six-element time array: element 4 selects a month abbreviation,
        /// element 3 follows as two digits, then a space, the year from element 5 and a trailing
        /// space. For example, element 4 of 3 gives "MAR" and element 3 of 7 gives "07". When
        /// element 4 is outside 1 to 12 the result is an empty string.
        /// </summary>
        private string GetPropertiesMode2DownloadIdenityPrefix(int[] startTime)
        {
            string prefix1 = "";

            string[] monthNames = { "JAN", "FEB", "MAR", "APR", "MAY", "JUN", "JUL", "AUG", "SEP", "OCT", "NOV", "DEC" };
            if ((startTime[4] >= 1) && (startTime[4] <= 12))
            {
                prefix1 = monthNames[startTime[4] - 1];
                prefix1 += startTime[3].ToString("D2");
                prefix1 += " ";

                // A year below 1000 keeps its last two digits and has 2000 added, so 345 becomes
                // 45 and then 2045, while values of 1000 or more are used as they are. The
                // adjusted value is written back into the array passed in.
                if (startTime[5] < 1000)
                {
                    startTime[5] = startTime[5] % 100;
                    startTime[5] = startTime[5] + 2000;
                }

                prefix1 += startTime[5].ToString();
                prefix1 += " ";
            }

            return prefix1;
        }

        /// <summary>
        /// Adds the identity group: a separator, a read-only row holding the header identity, and a
        /// second row whose identity cell replaces the reference stored from the first row. In mode
        /// 2 the second row starts with a read-only prefix cell derived from the start time of
        /// record 0, and the identity spans three columns instead of four so that the row keeps the
        /// same width.
        /// </summary>
        private void CreateHeaderIdentityGroup()
        {
            ListViewItem item4 = this.listViewExDownloadingDataProperties.CreateListSeperatorItem(Words.GetText(71), 2);
            this.listViewExDownloadingDataProperties.CreateListSeperatorItemSpacers(ref item4, 4);

            ListViewItem item = this.listViewExDownloadingDataProperties.CreateListItem(Words.GetTextPrompt(73));
            this.cellDownloadIdentity = this.listViewExDownloadingDataProperties.CreateListFolderSubItem(ref item, this.loggerHeader.GetIdentityString(), 0x40, 4, "");
            this.listViewExDownloadingDataProperties.MakeCellEditable(this.cellDownloadIdentity, false);

            ListViewItem item3 = this.listViewExDownloadingDataProperties.CreateListItem(Words.GetTextPrompt(465));
            string identity = this.loggerHeader.GetIdentityString();
            const int IDENTITY_TIME_START_SAVE_INDEX = 0;
            switch (this.propertiesMode)
            {
                case 2:
                    {
                        int[] startTime;
                        this.loggerHeader.GetRecordStartTime(IDENTITY_TIME_START_SAVE_INDEX, out startTime);

                        this.cellDownloadIdentityPrefix = this.listViewExDownloadingDataProperties.CreateListPromptSubItem(ref item3, this.GetPropertiesMode2DownloadIdenityPrefix(startTime), 1, "");
                        this.listViewExDownloadingDataProperties.MakeCellEditable(this.cellDownloadIdentityPrefix, false);

                        this.cellDownloadIdentity = this.listViewExDownloadingDataProperties.CreateListFolderSubItem(ref item3, this.loggerHeader.GetIdentityString(), 64, 3, "");
                        break;
                    }
                default:
                    {
                        this.cellDownloadIdentity = this.listViewExDownloadingDataProperties.CreateListFolderSubItem(ref item3, identity, 64, 4, "");
                        break;
                    }
            }

            // Ends the group with an empty-caption row.
            ListViewItem item2 = this.listViewExDownloadingDataProperties.CreateListItem("");
        }

        /// <summary>
        /// In mode 2 the prefix cell text is put before the identity cell text, so the caller gets
        /// the combined string; in other modes only the identity cell is returned.
        /// </summary>
        public string GetDownloadIdentity()
        {
            string txt;
            this.listViewExDownloadingDataProperties.GetCellText(this.cellDownloadIdentity, out txt);

            if (this.propertiesMode == 2)
            {
                this.listViewExDownloadingDataProperties.GetCellText(this.cellDownloadIdentityPrefix, out string prefix);
                txt = prefix + txt;
            }
            return txt;
        }

        /// <summary>
        /// Files that got no checkbox keep the value -1 in downloadCheck and always report false.
        /// That covers waiting files and files in states that are not listed.
        /// </summary>
        public bool GetFileDownloadEnable(int fileNumber)
        {
            bool enable = false;

            if (this.downloadCheck[fileNumber] >= 0)
                this.listViewExDownloadingDataProperties.GetCellCheck(this.downloadCheck[fileNumber], out enable);

            return enable;
        }

        /// <summary>
        /// Fills a new six-element array: elements 0 to 2 come from the time cell and elements 3 to
        /// 5 from the date cell. When singleFileStartTime is set, every file number returns the
        /// shared cells; otherwise the per-file cells for fileNumber are read.
        /// </summary>
        public void GetFileDownloadStartTime(int fileNumber, out int[] startTime)
        {
            startTime = new int[6];

            if (this.singleFileStartTime)
            {
                this.listViewExDownloadingDataProperties.GetCellTime(this.cellSingleDownloadStartTime, out startTime[0], out startTime[1], out startTime[2]);
                this.listViewExDownloadingDataProperties.GetCellDate(this.cellSingleDownloadStartDate, out startTime[3], out startTime[4], out startTime[5]);
                return;
            }

            this.listViewExDownloadingDataProperties.GetCellTime(this.cellFileDownloadStartTime[fileNumber], out startTime[0], out startTime[1], out startTime[2]);
            this.listViewExDownloadingDataProperties.GetCellDate(this.cellFileDownloadStartDate[fileNumber], out startTime[3], out startTime[4], out startTime[5]);
        }

        /// <summary>
        /// Uses singleFileStartTime as well, so the end cells follow the same layout choice that
        /// the start times decided.
        /// </summary>
        public void GetFileDownloadEndTime(int fileNumber, out int[] endTime)
        {
            endTime = new int[6];

            if (this.singleFileStartTime)
            {
                this.listViewExDownloadingDataProperties.GetCellTime(this.cellSingleDownloadEndTime, out endTime[0], out endTime[1], out endTime[2]);
                this.listViewExDownloadingDataProperties.GetCellDate(this.cellSingleDownloadEndDate, out endTime[3], out endTime[4], out endTime[5]);
                return;
            }

            this.listViewExDownloadingDataProperties.GetCellTime(this.cellFileDownloadEndTime[fileNumber], out endTime[0], out endTime[1], out endTime[2]);
            this.listViewExDownloadingDataProperties.GetCellDate(this.cellFileDownloadEndDate[fileNumber], out endTime[3], out endTime[4], out endTime[5]);
        }

        /// <summary>
        /// Lists the data files and decides between two layouts. The first pass records each file's
        /// status, resets its checkbox reference to -1 and compares the start time of every
        /// Stopped, Recording or Waiting file with the first such file; any difference in the six
        /// fields clears singleFileStartTime. The per-file layout then gives each Stopped or
        /// Recording file its own editable start and end cells, and the shared layout gives one
        /// editable start/end pair plus one checkbox row per file.
        /// </summary>
        private void CreateFilesGroup() 
        {
            int dataHeaderCount = this.loggerHeader.GetLoggerDataHeaderCount();

            ListViewItem item1 = this.listViewExDownloadingDataProperties.CreateListSeperatorItem(Words.GetText(82), 2);
            this.listViewExDownloadingDataProperties.CreateListSeperatorItemSpacers(ref item1, 4);

            valbeLia.RecordingStatus[] status = new valbeLia.RecordingStatus[dataHeaderCount];
            this.downloadCheck = new long[dataHeaderCount];
            this.singleFileStartTime = true;
            int[] startTime = null, endTime = null;
            // Despite its name, this flag only marks that the first qualifying file has supplied
            // the reference start and end times.
            bool anyRecordingInProgress = false;
            int dataHeaderIndex;
            for (dataHeaderIndex = 0; dataHeaderIndex < dataHeaderCount; dataHeaderIndex++)
            {
                this.downloadCheck[dataHeaderIndex] = -1;

                this.loggerHeader.GetRecordingStatus(dataHeaderIndex, out status[dataHeaderIndex]);

                // Waiting files take part in the start-time comparison but never get rows
                // below, because the row loops accept only Stopped and Recording.
                if ((status[dataHeaderIndex] == valbeLia.RecordingStatus.Stopped)
                    || (status[dataHeaderIndex] == valbeLia.RecordingStatus.Recording)
                    || (status[dataHeaderIndex] == valbeLia.RecordingStatus.Waiting))
                {
                    if (!anyRecordingInProgress)
                    {
                        this.loggerHeader.GetRecordStartTime(dataHeaderIndex, out startTime);
                        this.loggerHeader.GetLastDataTime(dataHeaderIndex, out endTime);
                        anyRecordingInProgress = true;
                    }
                    else
                    {
                        int[] startTimeCheck;
                        this.loggerHeader.GetRecordStartTime(dataHeaderIndex, out startTimeCheck);
                        // Example: two files whose start arrays differ only in element 2 clear the
                        // flag, while identical arrays for all files leave it true.
                        if ((startTimeCheck[0] != startTime[0])
                            || (startTimeCheck[1] != startTime[1])
                            || (startTimeCheck[2] != startTime[2])
                            || (startTimeCheck[3] != startTime[3])
                            || (startTimeCheck[4] != startTime[4])
                            || (startTimeCheck[5] != startTime[5]))
                        {
                            this.singleFileStartTime = false;
                        }
                    }
                }
            }

            if (!this.singleFileStartTime)
            {
                // These arrays are sized for every data header, but only indices of Stopped or
                // Recording files receive cell references.
                this.cellFileDownloadStartTime = new long[dataHeaderCount];
                this.cellFileDownloadStartDate = new long[dataHeaderCount];
                this.cellFileDownloadEndTime = new long[dataHeaderCount];
                this.cellFileDownloadEndDate = new long[dataHeaderCount];

                for (dataHeaderIndex = 0; dataHeaderIndex < dataHeaderCount; dataHeaderIndex++)
                {
                    if ((status[dataHeaderIndex] == valbeLia.RecordingStatus.Stopped)
                        || (status[dataHeaderIndex] == valbeLia.RecordingStatus.Recording))
                    {
                        // Each file gets four rows: a read-only heading with its file and hardware
                        // channel numbers and recorded start, a row with the checkbox and editable
                        // start, a read-only row with the last data time, and a row with the
                        // editable end. A separator line spanning six columns follows.
                        ListViewItem item5 = this.listViewExDownloadingDataProperties.CreateListItem(Words.GetTextDPrompt(84, dataHeaderIndex + 1));

                        this.loggerHeader.GetHardwareChannel(dataHeaderIndex, out byte hardwareChannel);
                        long cell = this.listViewExDownloadingDataProperties.CreateListPromptSubItem(ref item5, Words.GetTextD(83, hardwareChannel + 1), 1, "");
                        this.listViewExDownloadingDataProperties.MakeCellEditable(cell, false);

                        // startTime and endTime are reloaded for each file here, so the comparison
                        // values from the first pass are no longer used in this branch.
                        this.loggerHeader.GetRecordStartTime(dataHeaderIndex, out startTime);
                        cell = this.listViewExDownloadingDataProperties.CreateListPromptSubItem(ref item5, Words.GetTextPrompt(75), 1, "");
                        this.listViewExDownloadingDataProperties.MakeCellEditable(cell, false);
                        cell = this.listViewExDownloadingDataProperties.CreateListTimeSubItem(ref item5, startTime[0], startTime[1], startTime[2], "Enter Main Recording Start Record Time");
                        this.listViewExDownloadingDataProperties.MakeCellEditable(cell, false);
                        cell = this.listViewExDownloadingDataProperties.CreateListDateSubItem(ref item5, startTime[3], startTime[4], startTime[5], "Enter Main Recording Start Record Date");
                        this.listViewExDownloadingDataProperties.MakeCellEditable(cell, false);

                        //start time

                        ListViewItem item6 = this.listViewExDownloadingDataProperties.CreateListItem("");

                        // The checkbox is created checked, so every listed file is enabled for
                        // download unless the user clears it.
                        this.downloadCheck[dataHeaderIndex] = this.listViewExDownloadingDataProperties.CreateListCheckItem(ref item6, Words.GetText(113), true);

                        cell = this.listViewExDownloadingDataProperties.CreateListPromptSubItem(ref item6, "", 1, "");
                        this.listViewExDownloadingDataProperties.MakeCellEditable(cell, false);
                        this.cellFileDownloadStartTime[dataHeaderIndex] = this.listViewExDownloadingDataProperties.CreateListTimeSubItem(ref item6, startTime[0], startTime[1], startTime[2], "Enter Main Recording Start Record Time");
                        this.cellFileDownloadStartDate[dataHeaderIndex] = this.listViewExDownloadingDataProperties.CreateListDateSubItem(ref item6, startTime[3], startTime[4], startTime[5], "Enter Main Recording Start Record Date");


                        ListViewItem item7 = this.listViewExDownloadingDataProperties.CreateListItem("");

                        cell = this.listViewExDownloadingDataProperties.CreateListPromptSubItem(ref item7, "", 1, "");
                        this.listViewExDownloadingDataProperties.MakeCellEditable(cell, false);
                        this.loggerHeader.GetLastDataTime(dataHeaderIndex, out endTime);
                        cell = this.listViewExDownloadingDataProperties.CreateListPromptSubItem(ref item7, Words.GetTextPrompt(436), 1, "");
                        this.listViewExDownloadingDataProperties.MakeCellEditable(cell, false);
                        cell = this.listViewExDownloadingDataProperties.CreateListTimeSubItem(ref item7, endTime[0], endTime[1], endTime[2], "Enter Main Recording Start Record Time");
                        this.listViewExDownloadingDataProperties.MakeCellEditable(cell, false);
                        cell = this.listViewExDownloadingDataProperties.CreateListDateSubItem(ref item7, endTime[3], endTime[4], endTime[5], "Enter Main Recording Start Record Date");
                        this.listViewExDownloadingDataProperties.MakeCellEditable(cell, false);

                        //end time

                        ListViewItem item8 = this.listViewExDownloadingDataProperties.CreateListItem("");

                        cell = this.listViewExDownloadingDataProperties.CreateListPromptSubItem(ref item8, "", 2, "");
                        this.listViewExDownloadingDataProperties.MakeCellEditable(cell, false);
                        this.cellFileDownloadEndTime[dataHeaderIndex] = this.listViewExDownloadingDataProperties.CreateListTimeSubItem(ref item8, endTime[0], endTime[1], endTime[2], "Enter Main Recording Start Record Time");
                        this.cellFileDownloadEndDate[dataHeaderIndex] = this.listViewExDownloadingDataProperties.CreateListDateSubItem(ref item8, endTime[3], endTime[4], endTime[5], "Enter Main Recording Start Record Date");

                        this.listViewExDownloadingDataProperties.CreateListSeperatorLineItem(5 + 1);

                    }
                }
            }
            else if (startTime != null)
            {
                // The read-only rows show the reference start and last data time taken from the
                // first qualifying file, with editable copies below them that the getters read.
                ListViewItem item15 = this.listViewExDownloadingDataProperties.CreateListItem(Words.GetTextPrompt(75));
                long cell = this.listViewExDownloadingDataProperties.CreateListTimeSubItem(ref item15, startTime[0], startTime[1], startTime[2], "Enter Main Recording Start Record Time");
                this.listViewExDownloadingDataProperties.MakeCellEditable(cell, false);
                cell = this.listViewExDownloadingDataProperties.CreateListDateSubItem(ref item15, startTime[3], startTime[4], startTime[5], "Enter Main Recording Start Record Date");
                this.listViewExDownloadingDataProperties.MakeCellEditable(cell, false);

                ListViewItem item3 = this.listViewExDownloadingDataProperties.CreateListItem(Words.GetTextPrompt(466));
                this.cellSingleDownloadStartTime = this.listViewExDownloadingDataProperties.CreateListTimeSubItem(ref item3, startTime[0], startTime[1], startTime[2], "Enter Main Recording Start Record Time");
                this.cellSingleDownloadStartDate = this.listViewExDownloadingDataProperties.CreateListDateSubItem(ref item3, startTime[3], startTime[4], startTime[5], "Enter Main Recording Start Record Date");


                ListViewItem item4 = this.listViewExDownloadingDataProperties.CreateListItem(Words.GetTextPrompt(436));
                cell = this.listViewExDownloadingDataProperties.CreateListTimeSubItem(ref item4, endTime[0], endTime[1], endTime[2], "Enter Main Recording Start Record Time");
                this.listViewExDownloadingDataProperties.MakeCellEditable(cell, false);
                cell = this.listViewExDownloadingDataProperties.CreateListDateSubItem(ref item4, endTime[3], endTime[4], endTime[5], "Enter Main Recording Start Record Date");
                this.listViewExDownloadingDataProperties.MakeCellEditable(cell, false);
                
                ListViewItem item5 = this.listViewExDownloadingDataProperties.CreateListItem(Words.GetTextPrompt(467));
                this.cellSingleDownloadEndTime = this.listViewExDownloadingDataProperties.CreateListTimeSubItem(ref item5, endTime[0], endTime[1], endTime[2], "Enter Main Recording Start Record Time");
                this.cellSingleDownloadEndDate = this.listViewExDownloadingDataProperties.CreateListDateSubItem(ref item5, endTime[3], endTime[4], endTime[5], "Enter Main Recording Start Record Date");


                this.listViewExDownloadingDataProperties.CreateListSeperatorLineItem(6);

                for (dataHeaderIndex = 0; dataHeaderIndex < dataHeaderCount; dataHeaderIndex++)
                {
                    // In this layout each file gets only its heading and checkbox in one row,
                    // because all files share the start and end cells above.
                    if ((status[dataHeaderIndex] == valbeLia.RecordingStatus.Stopped)
                        || (status[dataHeaderIndex] == valbeLia.RecordingStatus.Recording))
                    {
                        ListViewItem item = this.listViewExDownloadingDataProperties.CreateListItem(Words.GetTextDPrompt(84, dataHeaderIndex + 1));

                        this.loggerHeader.GetHardwareChannel(dataHeaderIndex, out byte hardwareChannel);
                        cell = this.listViewExDownloadingDataProperties.CreateListPromptSubItem(ref item, Words.GetTextD(83, hardwareChannel + 1), 1, "");
                        this.listViewExDownloadingDataProperties.MakeCellEditable(cell, false);

                        this.downloadCheck[dataHeaderIndex] = this.listViewExDownloadingDataProperties.CreateListCheckItem(ref item, Words.GetText(113), true);
                    }
                }
            }

            // Ends the group with an empty-caption row.
            ListViewItem item9 = this.listViewExDownloadingDataProperties.CreateListItem("");
        }


        /// <summary>
        /// Builds the calibration group for digital and 4-20 mA channels and stores -1 for every
        /// cell that does not exist. The two arrays set up first guarantee -1 entries even when the
        /// group is skipped; inside the group all eight arrays are reallocated. The sensor names
        /// and codes come from the Units instance and are shared by every channel's sensor combo.
        /// </summary>
        private void CreateConfigChannelCalibrationGroup()
        {
            this.channelCount = this.loggerHeader.GetLoggerHardwareChannelHeaderCount();
            this.cellBasicModeDigitalChannelCal = new long[this.channelCount];
            this.cellBasicModeTotalizer = new long[this.channelCount];

            for (int channel = 0; channel < this.channelCount; channel++)
            {
                this.cellBasicModeDigitalChannelCal[channel] = -1L;
                this.cellBasicModeTotalizer[channel] = -1L;
            }
            // Without digital or 4-20 mA channels no rows are added and the six other calibration
            // arrays stay null.
            if ((this.loggerHeader.GetDigitalChannelCount() > 0) || (this.loggerHeader.Get420mAChannelCount() > 0))
            {
                ListViewItem item2 = this.listViewExDownloadingDataProperties.CreateListSeperatorItem(Words.GetText(173), 2);
                this.listViewExDownloadingDataProperties.CreateListSeperatorItemSpacers(ref item2, 4);

                this.channelCount = this.loggerHeader.GetLoggerHardwareChannelHeaderCount();
                this.cellBasicModeDigitalChannelCal = new long[this.channelCount];
                this.cellBasicModeTotalizer = new long[this.channelCount];
                this.cellBasicModeChannelCalmAmVEngUnitsLow = new long[this.channelCount];
                this.cellBasicModeChannelCalmAmVEngUnitsHigh = new long[this.channelCount];
                this.cellBasicModeChannelSensor = new long[this.channelCount];
                this.cellBasicModeChannelCalmAmVRawLow = new long[this.channelCount];
                this.cellBasicModeChannelCalmAmVRawHigh = new long[this.channelCount];
                this.cellBasicModeChannelCalmAmVUnitsCombos = new long[this.channelCount];

                Units.sensorTypeStruct sensorTypeStruct = new Units.sensorTypeStruct();
                int sensorCount = Units.GetInstance().GetSensorTypeCount();
                string[] sensorNames = new string[sensorCount];
                int[] sensorCodes = new int[sensorCount];
                for (int sensorIndex = 0; sensorIndex < sensorCount; sensorIndex++)
                {
                    Units.GetInstance().GetSensorType(sensorIndex, out sensorTypeStruct);
                    sensorNames[sensorIndex] = sensorTypeStruct.sensorTypeName;
                    sensorCodes[sensorIndex] = sensorTypeStruct.sensorTypeCode;
                }



                for (int hardwareChannelIndex = 0; hardwareChannelIndex < this.channelCount; hardwareChannelIndex++)
                {
                    valbeLia.HardwareChannelType hardwareType = default;
                    this.loggerHeader.GetHardwareChannelType(hardwareChannelIndex, out hardwareType);
                    this.cellBasicModeDigitalChannelCal[hardwareChannelIndex] = -1L;
                    this.cellBasicModeTotalizer[hardwareChannelIndex] = -1L;
                    this.cellBasicModeChannelCalmAmVEngUnitsLow[hardwareChannelIndex] = -1L;
                    this.cellBasicModeChannelCalmAmVEngUnitsHigh[hardwareChannelIndex] = -1L;
                    this.cellBasicModeChannelSensor[hardwareChannelIndex] = -1L;
                    this.cellBasicModeChannelCalmAmVRawLow[hardwareChannelIndex] = -1L;
                    this.cellBasicModeChannelCalmAmVRawHigh[hardwareChannelIndex] = -1L;
                    this.cellBasicModeChannelCalmAmVUnitsCombos[hardwareChannelIndex] = -1L;
                    this.loggerHeader.GetHardwareChannelSensor(hardwareChannelIndex, out byte sensorType);
                    // Channel types other than Digital and mA420 get no row and keep -1 in every
                    // array.
                    if (hardwareType == valbeLia.HardwareChannelType.Digital)
                    {
                        string str = Words.GetTextD(83, hardwareChannelIndex + 1);
                        str += " - ";
                        str += Words.GetTextPrompt(116);
                        ListViewItem item = this.listViewExDownloadingDataProperties.CreateListItem(str);
                        // The digital sensor combo shows the stored sensor code and is made
                        // read-only.
                        this.cellBasicModeChannelSensor[hardwareChannelIndex] = this.listViewExDownloadingDataProperties.CreateListComboSubItem(ref item, sensorNames, sensorCodes, sensorType);
                        this.listViewExDownloadingDataProperties.MakeCellEditable(this.cellBasicModeChannelSensor[hardwareChannelIndex], false);
                        double minimum = -10000.0;
                        double maximum = 10000.0;
                        // The stored units per pulse are shown divided by 1000, so 2500 appears as
                        // 2.5, editable within -10000 to 10000.
                        this.loggerHeader.GetHardwareChannelUnitsPulse(hardwareChannelIndex, out uint units);
                        double num11 = units;
                        num11 /= 1000.0;
                        this.listViewExDownloadingDataProperties.CreateListSubItem(ref item, Words.GetTextPrompt(176));
                        this.cellBasicModeDigitalChannelCal[hardwareChannelIndex] = this.listViewExDownloadingDataProperties.CreateListDecimalSubItem(ref item, num11, minimum, maximum, "", 1, "");

                        this.listViewExDownloadingDataProperties.CreateListSubItem(ref item, Words.GetTextPrompt(178), 1);
                        long meterPulses = 0;
                        this.loggerHeader.GetHardwareChannelMeterPulses(hardwareChannelIndex, out meterPulses);
                        // Totals are pulses times units divided by 1,000,000; for example 4000
                        // pulses at units 2500 give 10,000,000 / 1,000,000 = 10.0, shown with nine
                        // integer digits and four decimals and limited to 0 to 999999999.
                        double globalMemberModelTotal = meterPulses;
                        globalMemberModelTotal *= (double)units;
                        globalMemberModelTotal /= 1000.0;
                        globalMemberModelTotal /= 1000.0;

                        this.cellBasicModeTotalizer[hardwareChannelIndex] = this.listViewExDownloadingDataProperties.CreateListDecimalSubItem(ref item, globalMemberModelTotal, 0.0, 999999999.0, "000000000.0000", 1, "");
                        this.listViewExDownloadingDataProperties.UpdateCellDecimalColor(this.cellBasicModeTotalizer[hardwareChannelIndex], Color.Black, Color.Red);
                    }
                    else if (hardwareType == valbeLia.HardwareChannelType.mA420)
                    {
                        double minimum = -10000.0;
                        double maximum = 10000.0;
                        string str = Words.GetTextD(83, hardwareChannelIndex + 1);
                        str += " - ";
                        str += Words.GetTextPrompt(117);
                        ListViewItem item = this.listViewExDownloadingDataProperties.CreateListItem(str);
                        // Unlike the digital row, this sensor combo is not passed to
                        // MakeCellEditable here, and its selection changes are handled in
                        // LoggerConfigBasicUserEvent.
                        this.cellBasicModeChannelSensor[hardwareChannelIndex] = this.listViewExDownloadingDataProperties.CreateListComboSubItem(ref item, sensorNames, sensorCodes, sensorType);
                        this.loggerHeader.GetHardwareChannelmARawRange(hardwareChannelIndex, out int mARawLow, out int mARawHigh);

                        this.listViewExDownloadingDataProperties.CreateListSubItem(ref item, Words.GetTextPrompt(484));
                        // Raw range limits are whole numbers; the double bounds are cast to int,
                        // giving -10000 to 10000.
                        this.cellBasicModeChannelCalmAmVRawLow[hardwareChannelIndex] = this.listViewExDownloadingDataProperties.CreateListNumericSubItem(ref item, mARawLow, (int)minimum, (int)maximum, "", 1, "");

                        this.listViewExDownloadingDataProperties.CreateListSubItem(ref item, Words.GetTextPrompt(483));
                        this.cellBasicModeChannelCalmAmVRawHigh[hardwareChannelIndex] = this.listViewExDownloadingDataProperties.CreateListNumericSubItem(ref item, mARawHigh, (int)minimum, (int)maximum, "", 1, "");

                        ListViewItem item6 = this.listViewExDownloadingDataProperties.CreateListItem("");

                        string[] unitsArray = { "" };

                        int[] unitIndices = new int[1];

                        // The units combo is created with a single empty placeholder, then filled
                        // at once from the channel's sensor type by
                        // UpdateBasicModeConfigmAmVEngUnits.
                        this.cellBasicModeChannelCalmAmVUnitsCombos[hardwareChannelIndex] = this.listViewExDownloadingDataProperties.CreateListComboSubItem(ref item6, unitsArray, unitIndices, 0, 1, "");
                        this.UpdateBasicModeConfigmAmVEngUnits(hardwareChannelIndex);

                        this.loggerHeader.GetHardwareChannelmAmVEngUnitsRange(hardwareChannelIndex, out int enumLow, out int enumHigh);
                        ushort engUnits = 0;
                        this.loggerHeader.GetHardwareChannelmAmVEngUnits(hardwareChannelIndex, out engUnits);

                        // The stored engineering range is divided by 1000 for display with three
                        // decimals, so a stored 20000 shows as 20.000.
                        double num15 = enumLow;
                        num15 /= 1000.0;
                        this.listViewExDownloadingDataProperties.CreateListSubItem(ref item6, Words.GetTextPrompt(234));
                        this.cellBasicModeChannelCalmAmVEngUnitsLow[hardwareChannelIndex] = this.listViewExDownloadingDataProperties.CreateListDecimalSubItem(ref item6, num15, minimum, maximum, "0.000", 1, "");

                        num15 = enumHigh;
                        num15 /= 1000.0;
                        this.listViewExDownloadingDataProperties.CreateListSubItem(ref item6, Words.GetTextPrompt(235));
                        this.cellBasicModeChannelCalmAmVEngUnitsHigh[hardwareChannelIndex] = this.listViewExDownloadingDataProperties.CreateListDecimalSubItem(ref item6, num15, minimum, maximum, "0.000", 1, "");
                    }
                }

                ListViewItem item4 = this.listViewExDownloadingDataProperties.CreateListItem("");
            }
        }

        /// <summary>
        /// Refills a channel's units combo with the unit code fixed at 0 and then makes that combo
        /// read-only; the cellBasicModeChannelCalmAmVUnitsCombos array must already hold the
        /// channel's cell.
        /// </summary>
        private void UpdateBasicModeConfigmAmVEngUnits(int channel)
        {
            ushort unit = 0;
            this.UpdateBasicModeCyviRelUnitsCombo(channel, this.cellBasicModeChannelCalmAmVUnitsCombos[channel], unit);
            this.listViewExDownloadingDataProperties.MakeCellEditable(this.cellBasicModeChannelCalmAmVUnitsCombos[channel], false);
        }

        /// <summary>
        /// Only the low byte of unitCode is kept, so 0x0105 selects 0x05. The unit list depends on
        /// the configured base unit type and the sensor type currently stored in the header, and
        /// each item's id is its position in that list, so the selection is matched against list
        /// positions.
        /// </summary>
        private void UpdateBasicModeCyviRelUnitsCombo(int channel, long cellcombo, ushort unitCode)
        {
            unitCode &= 0xFF;

            Units.unitStruct unitStruct = new Units.unitStruct();
            this.loggerHeader.GetHardwareChannelSensor(channel, out byte sensorType);
            
            int count = Units.GetInstance().GetCount(ConfigurationStore.Configuration.GetInstance().GetConfiguration().Units.unitsBaseType, sensorType);
            string[] items = new string[count];
            int[] itemsId = new int[count];
            for (int index = 0; index < count; index++)
            {
                Units.GetInstance().GetUnit(index, ConfigurationStore.Configuration.GetInstance().GetConfiguration().Units.unitsBaseType, sensorType, out unitStruct);
                items[index] = unitStruct.unitName;
                itemsId[index] = index;
            }
            this.listViewExDownloadingDataProperties.UpdateComboBoxItem(cellcombo, items, itemsId, unitCode);
        }

        /// <summary>
        /// Copies the calibration cells back into the header using the same scaling as the display,
        /// in reverse; it runs only under the same channel-count condition that created the cells,
        /// so the null arrays are never touched.
        /// </summary>
        public void UpdateGCRHeaderFromList()
        {
            int units;
            string txt;
            long num3;
            if ((this.loggerHeader.GetDigitalChannelCount() > 0) || (this.loggerHeader.Get420mAChannelCount() > 0))
            {
                for (int index = 0; index < this.channelCount; index++)
                {
                    valbeLia.HardwareChannelType hardwareType = default;
                    this.loggerHeader.GetHardwareChannelType(index, out hardwareType);
                    if (hardwareType == valbeLia.HardwareChannelType.Digital)
                    {
                        this.listViewExDownloadingDataProperties.GetCellDecimal(this.cellBasicModeDigitalChannelCal[index], out double num2);
                       
                        // Displayed units are multiplied by 1000 and truncated, so 2.5 becomes
                        // 2500.
                        uint units1 = (uint)(num2 * 1000.0);
                        this.loggerHeader.SetHardwareChannelUnitsPulse(index, units1);


                        // The totalizer conversion uses the new units value just stored, so it
                        // must come after it: 10.0 times 1000 is 10000, divided by 2500 is 4,
                        // times 1000 gives 4000 pulses. The cast to long drops any fraction.
                        this.listViewExDownloadingDataProperties.GetCellDecimal(this.cellBasicModeTotalizer[index], out num2);
                        num2 *= 1000.0;
                        num2 /= units1;
                        num2 *= 1000.0;
                        long meterPulses = (long)num2;
                        this.loggerHeader.SetHardwareChannelMeterPulses(index, meterPulses);


                    }
                    else if (hardwareType == valbeLia.HardwareChannelType.mA420)
                    {
                        this.listViewExDownloadingDataProperties.GetCellDecimal(this.cellBasicModeChannelCalmAmVEngUnitsLow[index], out double num2);

                        // Engineering limits are multiplied by 1000 and truncated to int, the
                        // inverse of the division in CreateConfigChannelCalibrationGroup.
                        int mAmVEngUnitsLow = (int)(num2 * 1000.0);
                        this.listViewExDownloadingDataProperties.GetCellDecimal(this.cellBasicModeChannelCalmAmVEngUnitsHigh[index], out num2);
                        int mAmVEngUnitsHigh = (int)(num2 * 1000.0);
                        this.loggerHeader.SetHardwareChannelmAmVEngUnitsRange(index, mAmVEngUnitsLow, mAmVEngUnitsHigh);


                        // The units combo's selected value, which is a list position, is stored as
                        // the engineering unit code.
                        this.listViewExDownloadingDataProperties.GetCellComboText(this.cellBasicModeChannelCalmAmVUnitsCombos[index], out txt, out units);
                        this.loggerHeader.SetHardwareChannelmAmVEngUnits(index, (ushort)units);

                        this.listViewExDownloadingDataProperties.GetCellNumber(this.cellBasicModeChannelCalmAmVRawLow[index], out num3);
                        int mAmVRawLow = (int)num3;
                        this.listViewExDownloadingDataProperties.GetCellNumber(this.cellBasicModeChannelCalmAmVRawHigh[index], out num3);
                        int mAmVRawHigh = (int)num3;
                        this.loggerHeader.SetHardwareChannelmARawRange(index, mAmVRawLow, mAmVRawHigh);

                        // The sensor is written last, from the combo's selected value narrowed to
                        // a byte.
                        this.listViewExDownloadingDataProperties.GetCellComboText(this.cellBasicModeChannelSensor[index], out txt, out units);
                        this.loggerHeader.SetHardwareChannelSensor(index, (byte)units);
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the designer container when disposing, then lets the base form release its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the two buttons and the owner-drawn grid, anchors the buttons to the
        /// bottom-right corner and the grid to all four edges, and hooks the Click and Load
        /// handlers; the placeholder texts set here are replaced in Load with text from Words.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonAbort = new System.Windows.Forms.Button();
            this.listViewExDownloadingDataProperties = new CustomListView.ListViewEx();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(601, 407);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "<OK>";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonAbort
            // 
            this.buttonAbort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAbort.Location = new System.Drawing.Point(516, 407);
            this.buttonAbort.Name = "buttonAbort";
            this.buttonAbort.Size = new System.Drawing.Size(75, 23);
            this.buttonAbort.TabIndex = 2;
            this.buttonAbort.Text = "<Abort>";
            this.buttonAbort.UseVisualStyleBackColor = true;
            this.buttonAbort.Click += new System.EventHandler(this.buttonAbort_Click);
            // 
            // listViewExDownloadingDataProperties
            // 
            this.listViewExDownloadingDataProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewExDownloadingDataProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F);
            this.listViewExDownloadingDataProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewExDownloadingDataProperties.Location = new System.Drawing.Point(15, 15);
            this.listViewExDownloadingDataProperties.Name = "listViewExDownloadingDataProperties";
            this.listViewExDownloadingDataProperties.OwnerDraw = true;
            this.listViewExDownloadingDataProperties.Size = new System.Drawing.Size(661, 382);
            this.listViewExDownloadingDataProperties.TabIndex = 1;
            this.listViewExDownloadingDataProperties.UseCompatibleStateImageBehavior = false;
            this.listViewExDownloadingDataProperties.View = System.Windows.Forms.View.Details;
            // 
            // DownloadingDataFilePropertiesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(691, 441);
            this.Controls.Add(this.buttonAbort);
            this.Controls.Add(this.listViewExDownloadingDataProperties);
            this.Controls.Add(this.buttonOK);
            this.MinimizeBox = false;
            this.Name = "DownloadingDataFilePropertiesForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "DownloadingDataFilePropertiesForm";
            this.Load += new System.EventHandler(this.DownloadingDataFilePropertiesForm_Load);
            this.ResumeLayout(false);

        }
    }
}
