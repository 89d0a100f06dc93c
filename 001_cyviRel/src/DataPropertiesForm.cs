/*
 * Shows and edits the timing of one graph's data in a modal dialog: it displays the original
 * sample rate, start, end and length, and lets the user set a new sample rate and start time. The
 * constructor copies the original and current values out of the graph data. Load fills the labels
 * and pickers, and Restore copies the originals back into the pickers. OK turns the pickers back
 * into ticks in the public userSampleRate and userStartTime fields, then closes with
 * DialogResult.OK. Start times here sit one sample period before the graph's stored start: the
 * constructor subtracts that period and OK adds it back.
 */
using System;
using System.Windows.Forms;


namespace cyviRel
{
    public class DataPropertiesForm : Form
    {
        private string graphNameString;
        /// <summary>
        /// Result read by the caller after OK, in the same tick units as the graph's
        /// sampleTimeTicks.
        /// </summary>
        public long userSampleRate;
        /// <summary>
        /// Result read after OK, already shifted back to the graph's stored convention (picker
        /// start plus one sample period).
        /// </summary>
        public long userStartTime;
        private norvetor.NorveTorData currentGraphData;
        /// <summary>
        /// Original values from the source backup. They are shown read-only and reused by Restore,
        /// and startTime is already one sample period before the stored start.
        /// </summary>
        private long sampleRate;
        private long startTime;
        private long dataLength;
        private long userDataLength;
        private System.ComponentModel.IContainer components;
        private Label labelSampleRate;
        private DateTimePicker dateTimePickerSampleRate;
        private Button buttonCancel;
        private Button buttonOK;
        private CodeVendor.Controls.Grouper dataPropertiesHeaderGrouper;
        private CodeVendor.Controls.Grouper grouper2;
        private Label labelDataStartTimePrompt;
        private Label labelDataEndTimePrompt;
        private Label labelDataLengthPrompt;
        private CodeVendor.Controls.Grouper grouperDataTimes;
        private Label labelDataSampleRatePrompt;
        private Button buttonRestoreTimes;
        private CodeVendor.Controls.Grouper grouperDataTimesUpdate;
        private Label labelDataEndTime;
        private Label labelDataStartTime;
        private Label labelStartTime;
        private DateTimePicker dateTimePickerStartDate;
        private Label labelDataSampleRate;
        private Label labelDataLength;
        private DateTimePicker dateTimePickerStartTime;

        public DataPropertiesForm(string graphName, norvetor.NorveTorData currentGraph)
        {
            graphNameString = graphName;
            currentGraphData = currentGraph;
            if (currentGraphData != null)
            {
                dataLength = currentGraphData.graphData.sourceDataInfoBackup.length;
                userDataLength = currentGraphData.graphData.dataInfo.length;
                sampleRate = currentGraphData.graphData.sourceDataInfoBackup.sampleTimeTicks;
                userSampleRate = currentGraphData.graphData.dataInfo.sampleTimeTicks;
                // Subtracting one period gives the start that is shown. For example, a stored
                // start of 10:00:01 with a 1 s rate shows 10:00:00, and buttonOK_Click adds the
                // period back.
                startTime = currentGraphData.graphData.sourceDataInfoBackup.startTimeUTCTicks - sampleRate;
                userStartTime = currentGraphData.graphData.dataInfo.startTimeUTCTicks - userSampleRate;


                // Without an initialised backup, the current values stand in as the originals, so
                // Restore then reproduces what is already in the pickers.
                if (currentGraphData.graphData.sourceDataInfoBackupInitialised == false)
                {
                    sampleRate = userSampleRate;
                    startTime = userStartTime;
                    dataLength = userDataLength;
                }
                InitializeComponent();
                this.StartPosition = FormStartPosition.CenterParent;
                this.ShowInTaskbar = false;
            }
        }
        //******************************************************************************************
        private void DataPropertiesForm_Load(object sender, EventArgs e)
        {
            //load form words
            this.Text = WordFiles.Words.GetText(441);
            dataPropertiesHeaderGrouper.GroupTextBoxTitle = WordFiles.Words.GetText(441);
            dataPropertiesHeaderGrouper.GroupTextDescriptionBoxTitle = graphNameString;
            grouperDataTimes.GroupTextBoxTitle = WordFiles.Words.GetText(453);
            grouperDataTimesUpdate.GroupTextBoxTitle = WordFiles.Words.GetText(454);
            labelDataStartTimePrompt.Text = WordFiles.Words.GetTextPrompt(75);
            labelDataEndTimePrompt.Text = WordFiles.Words.GetTextPrompt(436);
            labelDataLengthPrompt.Text = WordFiles.Words.GetTextPrompt(455);
            labelDataSampleRatePrompt.Text = WordFiles.Words.GetTextPrompt(78);
            labelStartTime.Text = WordFiles.Words.GetTextPrompt(75);
            labelSampleRate.Text = WordFiles.Words.GetTextPrompt(78);
            buttonRestoreTimes.Text = WordFiles.Words.GetText(446);
            buttonCancel.Text = WordFiles.Words.GetText(91);
            buttonOK.Text = WordFiles.Words.GetText(90);
            labelSampleRate.Text = WordFiles.Words.GetTextPrompt(78);
            //sortout the data times
            string timeString, dateString;
            timeConvert.TimeCoversions.TicksToTimeString(sampleRate,
                out timeString, true, false, false);
            labelDataSampleRate.Text = timeString;

            timeConvert.TimeCoversions.TicksToTimeString(startTime,
                out timeString, true, false, true);
            timeConvert.TimeCoversions.TicksToDateString(startTime,
                out dateString);
            labelDataStartTime.Text = timeString + " " + dateString;

            // End is start plus one period per sample. For example, start 10:00:00 with a 1 min
            // rate and 60 samples gives 11:00:00.
            timeConvert.TimeCoversions.TicksToTimeString(startTime +
                sampleRate * dataLength, out timeString, true, false, true);
            timeConvert.TimeCoversions.TicksToDateString(startTime +
                sampleRate * dataLength, out dateString);
            labelDataEndTime.Text = timeString + " " + dateString;
            labelDataLength.Text = dataLength.ToString();
            //load users times into fields
            UpdateUserValueFields();
            //if data blocks preventing change
            if (currentGraphData.graphData.dataBlocks.Length > 1)
            {
                // With more than one data block the rate can't be changed here, so its picker is
                // locked.
                dateTimePickerSampleRate.Enabled = false;
            }
            // The rate is edited as hours, minutes and seconds of the picker's time of day.
            dateTimePickerSampleRate.Format = DateTimePickerFormat.Custom;
            dateTimePickerSampleRate.CustomFormat = "HH:mm:ss"; 
        }
        //******************************************************************************************
        private void UpdateUserValueFields()
        {
            DateTime sampleRateDateTime;

            // The rate is shown as a time of day by adding its ticks to midnight of 1 Jan 2000, a
            // base that buttonOK_Click subtracts again. A 90 s rate shows as 00:01:30.
            DateTime newDataTime = new DateTime(2000, 1, 1);
            newDataTime = newDataTime.AddTicks(userSampleRate);
            dateTimePickerSampleRate.Value = newDataTime;

            // Index 0 holds seconds up to index 5 holding years, so the DateTime constructor below
            // reads the array in reverse.
            int[] timeArray = new int[6];
            timeConvert.TimeCoversions.TicksToTimeArraySMHDMY(userStartTime,
                timeArray);

            // Milliseconds are kept only when the original rate is under a second; the test uses
            // sampleRate, not userSampleRate.
            if (sampleRate < timeConvert.TimeCoversions.tickSecond)
            {
                // This is the part below a whole second. Dividing by 10000 turns 100 ns ticks into
                // milliseconds, so 5,000,000 ticks gives 500 ms.
                long ticksError = userStartTime % timeConvert.TimeCoversions.tickSecond;
                ticksError /= 10000L;
                sampleRateDateTime = new DateTime(timeArray[5], timeArray[4],
                    timeArray[3],
                    timeArray[2], timeArray[1], timeArray[0], (int)ticksError);
                // Both pickers get the same value; one shows its time part and the other its date
                // part.
                dateTimePickerStartTime.Value = sampleRateDateTime;
                dateTimePickerStartDate.Value = sampleRateDateTime;

            }
            else  //must not have milliseconds
            {
                sampleRateDateTime = new DateTime(timeArray[5], timeArray[4],
                    timeArray[3],
                    timeArray[2], timeArray[1], timeArray[0]);
                dateTimePickerStartTime.Value = sampleRateDateTime;
                dateTimePickerStartDate.Value = sampleRateDateTime;
            }
        }
        //******************************************************************************************
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Subtracting the 1 Jan 2000 base leaves the rate in ticks, so 00:01:30 gives
            // 900,000,000 ticks.
            DateTime rate = dateTimePickerSampleRate.Value;
            DateTime newDataTime = new DateTime(2000, 1, 1);
            rate = rate.AddTicks(-newDataTime.Ticks);
            userSampleRate = rate.Ticks;

            DateTime startTime = dateTimePickerStartTime.Value;
            DateTime startDate = dateTimePickerStartDate.Value;
            int[] timeArray = new int[6];
            // Time comes from the time picker and date from the date picker. Milliseconds are not
            // carried over, so a sub-second start drops to the whole second.
            timeArray[0] = startTime.Second;
            timeArray[1] = startTime.Minute;
            timeArray[2] = startTime.Hour;
            timeArray[3] = startDate.Day;
            timeArray[4] = startDate.Month;
            timeArray[5] = startDate.Year;
            userStartTime = timeConvert.TimeCoversions.TimeArraySMHDMYToTicks(
                timeArray);
            // Adds back the period taken off in the constructor, returning to the graph's stored
            // start convention.
            userStartTime += userSampleRate;

            // Only an OK result signals that userSampleRate and userStartTime hold values to
            // apply.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        //******************************************************************************************
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Restore may already have changed the public fields, so on Cancel the caller should
            // ignore them.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        //******************************************************************************************
        private void buttonRestoreTimes_Click(object sender, EventArgs e)
        {
            // Resets only the rate and start in the pickers; the form stays open and nothing is
            // returned until OK.
            userSampleRate = sampleRate;
            userStartTime = startTime;
            UpdateUserValueFields();
        }
        //******************************************************************************************
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Each bracketed placeholder text and title is replaced in
        /// DataPropertiesForm_Load from the word table or the graph name.
        /// </summary>
        private void InitializeComponent()
        {
            this.grouperDataTimesUpdate = new CodeVendor.Controls.Grouper();
            this.dateTimePickerStartTime = new System.Windows.Forms.DateTimePicker();
            this.dateTimePickerStartDate = new System.Windows.Forms.DateTimePicker();
            this.labelStartTime = new System.Windows.Forms.Label();
            this.dateTimePickerSampleRate = new System.Windows.Forms.DateTimePicker();
            this.labelSampleRate = new System.Windows.Forms.Label();
            this.grouperDataTimes = new CodeVendor.Controls.Grouper();
            this.labelDataSampleRate = new System.Windows.Forms.Label();
            this.labelDataLength = new System.Windows.Forms.Label();
            this.labelDataEndTime = new System.Windows.Forms.Label();
            this.labelDataStartTime = new System.Windows.Forms.Label();
            this.buttonRestoreTimes = new System.Windows.Forms.Button();
            this.labelDataSampleRatePrompt = new System.Windows.Forms.Label();
            this.labelDataEndTimePrompt = new System.Windows.Forms.Label();
            this.labelDataLengthPrompt = new System.Windows.Forms.Label();
            this.labelDataStartTimePrompt = new System.Windows.Forms.Label();
            this.grouper2 = new CodeVendor.Controls.Grouper();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.dataPropertiesHeaderGrouper = new CodeVendor.Controls.Grouper();
            this.grouperDataTimesUpdate.SuspendLayout();
            this.grouperDataTimes.SuspendLayout();
            this.grouper2.SuspendLayout();
            this.SuspendLayout();
            // 
            // grouperDataTimesUpdate
            // 
            this.grouperDataTimesUpdate.BackgroundColor = System.Drawing.Color.White;
            this.grouperDataTimesUpdate.BackgroundGradientColor = System.Drawing.Color.White;
            this.grouperDataTimesUpdate.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.ForwardDiagonal;
            this.grouperDataTimesUpdate.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(72)))), ((int)(((byte)(117)))));
            this.grouperDataTimesUpdate.BorderThickness = 1F;
            this.grouperDataTimesUpdate.Controls.Add(this.dateTimePickerStartTime);
            this.grouperDataTimesUpdate.Controls.Add(this.dateTimePickerStartDate);
            this.grouperDataTimesUpdate.Controls.Add(this.labelStartTime);
            this.grouperDataTimesUpdate.Controls.Add(this.dateTimePickerSampleRate);
            this.grouperDataTimesUpdate.Controls.Add(this.labelSampleRate);
            this.grouperDataTimesUpdate.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Vertical;
            this.grouperDataTimesUpdate.GroupTextBoxColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(72)))), ((int)(((byte)(117)))));
            this.grouperDataTimesUpdate.GroupTextBoxFullWidth = true;
            this.grouperDataTimesUpdate.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
            this.grouperDataTimesUpdate.GroupTextBoxHeightOffset = 2;
            this.grouperDataTimesUpdate.GroupTextBoxIcon = null;
            this.grouperDataTimesUpdate.GroupTextBoxImage = null;
            this.grouperDataTimesUpdate.GroupTextBoxPaint = true;
            this.grouperDataTimesUpdate.GroupTextBoxTextColor = System.Drawing.Color.White;
            this.grouperDataTimesUpdate.GroupTextBoxTitle = "<Current Data Times>";
            this.grouperDataTimesUpdate.GroupTextDescriptionBoxTitle = "Description";
            this.grouperDataTimesUpdate.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.FullBorder;
            this.grouperDataTimesUpdate.Location = new System.Drawing.Point(15, 200);
            this.grouperDataTimesUpdate.Name = "grouperDataTimesUpdate";
            this.grouperDataTimesUpdate.Padding = new System.Windows.Forms.Padding(20);
            this.grouperDataTimesUpdate.RoundBottomLeftCorner = true;
            this.grouperDataTimesUpdate.RoundBottomRightCorner = true;
            this.grouperDataTimesUpdate.RoundCorners = 10;
            this.grouperDataTimesUpdate.RoundTopLeftCorner = true;
            this.grouperDataTimesUpdate.RoundTopRightCorner = true;
            this.grouperDataTimesUpdate.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
            this.grouperDataTimesUpdate.ShadowControl = true;
            this.grouperDataTimesUpdate.ShadowThickness = 2;
            this.grouperDataTimesUpdate.Size = new System.Drawing.Size(500, 113);
            this.grouperDataTimesUpdate.TabIndex = 10;
            // 
            // dateTimePickerStartTime
            // 
            this.dateTimePickerStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dateTimePickerStartTime.Location = new System.Drawing.Point(150, 31);
            this.dateTimePickerStartTime.Name = "dateTimePickerStartTime";
            this.dateTimePickerStartTime.ShowUpDown = true;
            this.dateTimePickerStartTime.Size = new System.Drawing.Size(150, 20);
            this.dateTimePickerStartTime.TabIndex = 4;
            // 
            // dateTimePickerStartDate
            // 
            this.dateTimePickerStartDate.Location = new System.Drawing.Point(310, 31);
            this.dateTimePickerStartDate.Name = "dateTimePickerStartDate";
            this.dateTimePickerStartDate.Size = new System.Drawing.Size(150, 20);
            this.dateTimePickerStartDate.TabIndex = 3;
            // 
            // labelStartTime
            // 
            this.labelStartTime.AutoSize = true;
            this.labelStartTime.Location = new System.Drawing.Point(20, 35);
            this.labelStartTime.Name = "labelStartTime";
            this.labelStartTime.Size = new System.Drawing.Size(70, 13);
            this.labelStartTime.TabIndex = 2;
            this.labelStartTime.Text = "<Start Time:>";
            // 
            // dateTimePickerSampleRate
            // 
            this.dateTimePickerSampleRate.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dateTimePickerSampleRate.Location = new System.Drawing.Point(150, 55);
            this.dateTimePickerSampleRate.Name = "dateTimePickerSampleRate";
            this.dateTimePickerSampleRate.ShowUpDown = true;
            this.dateTimePickerSampleRate.Size = new System.Drawing.Size(150, 20);
            this.dateTimePickerSampleRate.TabIndex = 1;
            // 
            // labelSampleRate
            // 
            this.labelSampleRate.AutoSize = true;
            this.labelSampleRate.Location = new System.Drawing.Point(20, 59);
            this.labelSampleRate.Name = "labelSampleRate";
            this.labelSampleRate.Size = new System.Drawing.Size(83, 13);
            this.labelSampleRate.TabIndex = 0;
            this.labelSampleRate.Text = "<Sample Rate:>";
            // 
            // grouperDataTimes
            // 
            this.grouperDataTimes.BackgroundColor = System.Drawing.Color.White;
            this.grouperDataTimes.BackgroundGradientColor = System.Drawing.Color.White;
            this.grouperDataTimes.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.ForwardDiagonal;
            this.grouperDataTimes.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(72)))), ((int)(((byte)(117)))));
            this.grouperDataTimes.BorderThickness = 1F;
            this.grouperDataTimes.Controls.Add(this.labelDataSampleRate);
            this.grouperDataTimes.Controls.Add(this.labelDataLength);
            this.grouperDataTimes.Controls.Add(this.labelDataEndTime);
            this.grouperDataTimes.Controls.Add(this.labelDataStartTime);
            this.grouperDataTimes.Controls.Add(this.buttonRestoreTimes);
            this.grouperDataTimes.Controls.Add(this.labelDataSampleRatePrompt);
            this.grouperDataTimes.Controls.Add(this.labelDataEndTimePrompt);
            this.grouperDataTimes.Controls.Add(this.labelDataLengthPrompt);
            this.grouperDataTimes.Controls.Add(this.labelDataStartTimePrompt);
            this.grouperDataTimes.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Vertical;
            this.grouperDataTimes.GroupTextBoxColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(72)))), ((int)(((byte)(117)))));
            this.grouperDataTimes.GroupTextBoxFullWidth = true;
            this.grouperDataTimes.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
            this.grouperDataTimes.GroupTextBoxHeightOffset = 2;
            this.grouperDataTimes.GroupTextBoxIcon = null;
            this.grouperDataTimes.GroupTextBoxImage = null;
            this.grouperDataTimes.GroupTextBoxPaint = true;
            this.grouperDataTimes.GroupTextBoxTextColor = System.Drawing.Color.White;
            this.grouperDataTimes.GroupTextBoxTitle = "<Original Data Times>";
            this.grouperDataTimes.GroupTextDescriptionBoxTitle = "Description";
            this.grouperDataTimes.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.FullBorder;
            this.grouperDataTimes.Location = new System.Drawing.Point(15, 70);
            this.grouperDataTimes.Name = "grouperDataTimes";
            this.grouperDataTimes.Padding = new System.Windows.Forms.Padding(20);
            this.grouperDataTimes.RoundBottomLeftCorner = true;
            this.grouperDataTimes.RoundBottomRightCorner = true;
            this.grouperDataTimes.RoundCorners = 10;
            this.grouperDataTimes.RoundTopLeftCorner = true;
            this.grouperDataTimes.RoundTopRightCorner = true;
            this.grouperDataTimes.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
            this.grouperDataTimes.ShadowControl = true;
            this.grouperDataTimes.ShadowThickness = 2;
            this.grouperDataTimes.Size = new System.Drawing.Size(500, 120);
            this.grouperDataTimes.TabIndex = 9;
            // 
            // labelDataSampleRate
            // 
            this.labelDataSampleRate.AutoSize = true;
            this.labelDataSampleRate.Location = new System.Drawing.Point(365, 65);
            this.labelDataSampleRate.Name = "labelDataSampleRate";
            this.labelDataSampleRate.Size = new System.Drawing.Size(35, 13);
            this.labelDataSampleRate.TabIndex = 14;
            this.labelDataSampleRate.Text = "label2";
            // 
            // labelDataLength
            // 
            this.labelDataLength.AutoSize = true;
            this.labelDataLength.Location = new System.Drawing.Point(130, 65);
            this.labelDataLength.Name = "labelDataLength";
            this.labelDataLength.Size = new System.Drawing.Size(35, 13);
            this.labelDataLength.TabIndex = 13;
            this.labelDataLength.Text = "label1";
            // 
            // labelDataEndTime
            // 
            this.labelDataEndTime.AutoSize = true;
            this.labelDataEndTime.Location = new System.Drawing.Point(365, 35);
            this.labelDataEndTime.Name = "labelDataEndTime";
            this.labelDataEndTime.Size = new System.Drawing.Size(110, 13);
            this.labelDataEndTime.TabIndex = 12;
            this.labelDataEndTime.Text = "88:88:88 88/88/8888";
            // 
            // labelDataStartTime
            // 
            this.labelDataStartTime.AutoSize = true;
            this.labelDataStartTime.Location = new System.Drawing.Point(130, 35);
            this.labelDataStartTime.Name = "labelDataStartTime";
            this.labelDataStartTime.Size = new System.Drawing.Size(110, 13);
            this.labelDataStartTime.TabIndex = 11;
            this.labelDataStartTime.Text = "88:88:88 88/88/8888";
            // 
            // buttonRestoreTimes
            // 
            this.buttonRestoreTimes.Location = new System.Drawing.Point(315, 85);
            this.buttonRestoreTimes.Name = "buttonRestoreTimes";
            this.buttonRestoreTimes.Size = new System.Drawing.Size(165, 23);
            this.buttonRestoreTimes.TabIndex = 10;
            this.buttonRestoreTimes.Text = "<Restore Original Values>";
            this.buttonRestoreTimes.UseVisualStyleBackColor = true;
            this.buttonRestoreTimes.Click += new System.EventHandler(this.buttonRestoreTimes_Click);
            // 
            // labelDataSampleRatePrompt
            // 
            this.labelDataSampleRatePrompt.AutoSize = true;
            this.labelDataSampleRatePrompt.Location = new System.Drawing.Point(260, 65);
            this.labelDataSampleRatePrompt.Name = "labelDataSampleRatePrompt";
            this.labelDataSampleRatePrompt.Size = new System.Drawing.Size(83, 13);
            this.labelDataSampleRatePrompt.TabIndex = 9;
            this.labelDataSampleRatePrompt.Text = "<Sample Rate:>";
            // 
            // labelDataEndTimePrompt
            // 
            this.labelDataEndTimePrompt.AutoSize = true;
            this.labelDataEndTimePrompt.Location = new System.Drawing.Point(260, 35);
            this.labelDataEndTimePrompt.Name = "labelDataEndTimePrompt";
            this.labelDataEndTimePrompt.Size = new System.Drawing.Size(67, 13);
            this.labelDataEndTimePrompt.TabIndex = 7;
            this.labelDataEndTimePrompt.Text = "<End Time:>";
            // 
            // labelDataLengthPrompt
            // 
            this.labelDataLengthPrompt.AutoSize = true;
            this.labelDataLengthPrompt.Location = new System.Drawing.Point(15, 65);
            this.labelDataLengthPrompt.Name = "labelDataLengthPrompt";
            this.labelDataLengthPrompt.Size = new System.Drawing.Size(81, 13);
            this.labelDataLengthPrompt.TabIndex = 8;
            this.labelDataLengthPrompt.Text = "<Data Length:>";
            // 
            // labelDataStartTimePrompt
            // 
            this.labelDataStartTimePrompt.AutoSize = true;
            this.labelDataStartTimePrompt.Location = new System.Drawing.Point(15, 35);
            this.labelDataStartTimePrompt.Name = "labelDataStartTimePrompt";
            this.labelDataStartTimePrompt.Size = new System.Drawing.Size(70, 13);
            this.labelDataStartTimePrompt.TabIndex = 6;
            this.labelDataStartTimePrompt.Text = "<Start Time:>";
            // 
            // grouper2
            // 
            this.grouper2.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.grouper2.BackgroundGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.grouper2.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.BackwardDiagonal;
            this.grouper2.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(223)))), ((int)(((byte)(223)))));
            this.grouper2.BorderThickness = 1F;
            this.grouper2.Controls.Add(this.buttonCancel);
            this.grouper2.Controls.Add(this.buttonOK);
            this.grouper2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.grouper2.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Vertical;
            this.grouper2.GroupTextBoxColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.grouper2.GroupTextBoxFullWidth = true;
            this.grouper2.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(72)))), ((int)(((byte)(117)))));
            this.grouper2.GroupTextBoxHeightOffset = 0;
            this.grouper2.GroupTextBoxIcon = null;
            this.grouper2.GroupTextBoxImage = null;
            this.grouper2.GroupTextBoxPaint = true;
            this.grouper2.GroupTextBoxTextColor = System.Drawing.Color.White;
            this.grouper2.GroupTextBoxTitle = "";
            this.grouper2.GroupTextDescriptionBoxTitle = "";
            this.grouper2.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.BottomBorder;
            this.grouper2.Location = new System.Drawing.Point(0, 324);
            this.grouper2.Name = "grouper2";
            this.grouper2.Padding = new System.Windows.Forms.Padding(20);
            this.grouper2.RoundBottomLeftCorner = false;
            this.grouper2.RoundBottomRightCorner = false;
            this.grouper2.RoundCorners = 10;
            this.grouper2.RoundTopLeftCorner = false;
            this.grouper2.RoundTopRightCorner = false;
            this.grouper2.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.grouper2.ShadowControl = false;
            this.grouper2.ShadowThickness = 2;
            this.grouper2.Size = new System.Drawing.Size(527, 44);
            this.grouper2.TabIndex = 5;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(440, 10);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "<Cancel>";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(355, 10);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 3;
            this.buttonOK.Text = "<OK>";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // dataPropertiesHeaderGrouper
            // 
            this.dataPropertiesHeaderGrouper.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(72)))), ((int)(((byte)(117)))));
            this.dataPropertiesHeaderGrouper.BackgroundGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
            this.dataPropertiesHeaderGrouper.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Vertical;
            this.dataPropertiesHeaderGrouper.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(72)))), ((int)(((byte)(117)))));
            this.dataPropertiesHeaderGrouper.BorderThickness = 1F;
            this.dataPropertiesHeaderGrouper.Dock = System.Windows.Forms.DockStyle.Top;
            this.dataPropertiesHeaderGrouper.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Vertical;
            this.dataPropertiesHeaderGrouper.GroupTextBoxColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(72)))), ((int)(((byte)(117)))));
            this.dataPropertiesHeaderGrouper.GroupTextBoxFullWidth = true;
            this.dataPropertiesHeaderGrouper.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(72)))), ((int)(((byte)(117)))));
            this.dataPropertiesHeaderGrouper.GroupTextBoxHeightOffset = 0;
            this.dataPropertiesHeaderGrouper.GroupTextBoxIcon = null;
            this.dataPropertiesHeaderGrouper.GroupTextBoxImage = null;
            this.dataPropertiesHeaderGrouper.GroupTextBoxPaint = true;
            this.dataPropertiesHeaderGrouper.GroupTextBoxTextColor = System.Drawing.Color.White;
            this.dataPropertiesHeaderGrouper.GroupTextBoxTitle = "<Data Properties>";
            this.dataPropertiesHeaderGrouper.GroupTextDescriptionBoxTitle = "<graph title>";
            this.dataPropertiesHeaderGrouper.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.Header;
            this.dataPropertiesHeaderGrouper.Location = new System.Drawing.Point(0, 0);
            this.dataPropertiesHeaderGrouper.Name = "dataPropertiesHeaderGrouper";
            this.dataPropertiesHeaderGrouper.Padding = new System.Windows.Forms.Padding(20);
            this.dataPropertiesHeaderGrouper.RoundBottomLeftCorner = true;
            this.dataPropertiesHeaderGrouper.RoundBottomRightCorner = true;
            this.dataPropertiesHeaderGrouper.RoundCorners = 10;
            this.dataPropertiesHeaderGrouper.RoundTopLeftCorner = false;
            this.dataPropertiesHeaderGrouper.RoundTopRightCorner = false;
            this.dataPropertiesHeaderGrouper.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
            this.dataPropertiesHeaderGrouper.ShadowControl = true;
            this.dataPropertiesHeaderGrouper.ShadowThickness = 2;
            this.dataPropertiesHeaderGrouper.Size = new System.Drawing.Size(527, 60);
            this.dataPropertiesHeaderGrouper.TabIndex = 4;
            // 
            // DataPropertiesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(527, 368);
            this.Controls.Add(this.grouperDataTimesUpdate);
            this.Controls.Add(this.grouperDataTimes);
            this.Controls.Add(this.grouper2);
            this.Controls.Add(this.dataPropertiesHeaderGrouper);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DataPropertiesForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "<Data Properties>";
            this.Load += new System.EventHandler(this.DataPropertiesForm_Load);
            this.grouperDataTimesUpdate.ResumeLayout(false);
            this.grouperDataTimesUpdate.PerformLayout();
            this.grouperDataTimes.ResumeLayout(false);
            this.grouperDataTimes.PerformLayout();
            this.grouper2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
