/*
 * A modal dialog that collects a data request for one location: a start date and time, then either
 * an end date and time or a length, one or more recording files, and one of two FTP targets. Load
 * fills in localized captions and default values. OK reads the controls back into the public
 * fields, checks them, and closes with DialogResult.OK only when they pass, so a caller reads
 * those fields after ShowDialog returns. Both end-mode radio buttons call UpdateEnableStates, so
 * only the input for the chosen mode can be edited.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using CodeVendor.Controls;
using LocationConfigurationStore;

namespace cyviRel
{
	public class FormRequestGPRSData : Form
	{
		#region "Variables"
		private string databasePathString;
		private string locationNameString;
		public long dataLength;
		public bool useEndTime;
		/// <summary>
		/// Layout is second, minute, hour, day, month, year at indexes 0 to 5; endTimeArray uses
		/// the same layout. Both arrays are allocated in Load, so they are null until the form has
		/// loaded.
		/// </summary>
		public int[] startTimeArray;
		public int[] endTimeArray;
		/// <summary>
		/// Absolute difference between end and start in minutes. buttonOK computes it even when
		/// length mode is chosen.
		/// </summary>
		public double durationMinutes;
		/// <summary>
		/// One flag per configured file, in the same order as the items in checkedListBoxFiles.
		/// </summary>
		public bool[] selectedFiles;
		/// <summary>
		/// 0 means FTP 1 and 1 means FTP 2, set from the radio buttons in buttonOK.
		/// </summary>
		public int requestFTPNumberPosition;
		private System.ComponentModel.IContainer components = null;
		#endregion

		#region "Constructor"
		public FormRequestGPRSData(string databasePath, string locationName)
		{
			InitializeComponent();
			this.StartPosition = FormStartPosition.CenterParent;
			this.ShowInTaskbar = false;
			databasePathString = databasePath;
			locationNameString = locationName;
		}

		private void FormRequestGPRSData_Load(object sender, EventArgs e)
		{
			DateTime currentDateTime;
			DateTime tempDateTime;
			DateTime startDateTime;

			// Default length of 96 shown in numericUpDownLength.
			dataLength = 24 * 4;
			useEndTime = true;
			requestFTPNumberPosition = 0;
			startTimeArray = new int[6];
			endTimeArray = new int[6];

			Text = WordFiles.Words.GetText(499);
			requestDataHeaderGrouper.GroupTextBoxTitle = WordFiles.Words.GetText(499);
			requestDataHeaderGrouper.GroupTextDescriptionBoxTitle = locationNameString;

			grouperRequestTimes.GroupTextBoxTitle = WordFiles.Words.GetText(500);
			labelStartTime.Text = WordFiles.Words.GetTextPrompt(75);
			radioButtonEndTime.Text = WordFiles.Words.GetTextPrompt(436);
			radioButtonLength.Text = WordFiles.Words.GetTextPrompt(501);

			grouperSendDataTo.GroupTextBoxTitle = WordFiles.Words.GetTextPrompt(635);

			buttonOK.Text = WordFiles.Words.GetText(90);
			buttonCancel.Text = WordFiles.Words.GetText(91);

			// Defaults span the previous UTC day. For example, at 14:30 UTC on the 10th, start is
			// 00:00:00 on the 9th and end is 00:00:00 on the 10th. Each date picker and time
			// picker gets the same DateTime and shows only its own part; buttonOK combines them
			// again.
			currentDateTime = DateTime.UtcNow;
			tempDateTime = new DateTime(currentDateTime.Year, currentDateTime.Month, currentDateTime.Day);
			TimeSpan oneDay = new TimeSpan(1, 0, 0, 0);
			startDateTime = tempDateTime.Subtract(oneDay);
			dateTimePickerStartTime.Value = startDateTime;
			dateTimePickerStartDate.Value = startDateTime;
			dateTimePickerEndTime.Value = tempDateTime;
			dateTimePickerEndDate.Value = tempDateTime;
			startTimeArray[0] = startDateTime.Second;
			startTimeArray[1] = startDateTime.Minute;
			startTimeArray[2] = startDateTime.Hour;
			startTimeArray[3] = startDateTime.Day;
			startTimeArray[4] = startDateTime.Month;
			startTimeArray[5] = startDateTime.Year;
			endTimeArray[0] = tempDateTime.Second;
			endTimeArray[1] = tempDateTime.Minute;
			endTimeArray[2] = tempDateTime.Hour;
			endTimeArray[3] = tempDateTime.Day;
			endTimeArray[4] = tempDateTime.Month;
			endTimeArray[5] = tempDateTime.Year;

			// The range of 1 to 65535 whole numbers is set before Value, so the default of 96 is
			// checked against these bounds.
			numericUpDownLength.Minimum = 1;
			numericUpDownLength.Maximum = 65535;
			numericUpDownLength.Increment = 1;
			numericUpDownLength.DecimalPlaces = 0;
			numericUpDownLength.Value = dataLength;

			// useEndTime was set to true just above, so end-time mode starts selected.
			if (useEndTime == true) {
				radioButtonEndTime.Checked = true;
				radioButtonLength.Checked = false;
			} else {
				radioButtonEndTime.Checked = false;
				radioButtonLength.Checked = true;
			}

			UpdateEnableStates();

			grouperRequestFiles.GroupTextBoxTitle = WordFiles.Words.GetText(502);
			// Adds one unchecked item per file. Item k is labelled with GetTextD(84, k + 1), so
			// the numbers shown to the user start at 1.
			selectedFiles = new bool[LocationConfiguration.GetFileCount()];
			for (int k = 0; k < selectedFiles.Length; k++) {
				selectedFiles[k] = false;
				checkedListBoxFiles.Items.Add(WordFiles.Words.GetTextD(84, k + 1), selectedFiles[k] == true ? CheckState.Checked : CheckState.Unchecked);
			} // for (int k = 0; k < selectedFiles.Length; k++)

			if (requestFTPNumberPosition == 0) {
				radioButtonFTP1.Checked = true;
			} else {
				radioButtonFTP2.Checked = true;
			} // if (requestFTPNumberPosition == 0)

		}
		#endregion
		
		#region "Functions"
		/// <summary>
		/// End-time mode enables the end pickers and disables the length box, and length mode does
		/// the reverse.
		/// </summary>
		private void UpdateEnableStates()
		{
			if (radioButtonEndTime.Checked == true) {
				numericUpDownLength.Enabled = false;
				dateTimePickerEndTime.Enabled = true;
				dateTimePickerEndDate.Enabled = true;
			} else {
				numericUpDownLength.Enabled = true;
				dateTimePickerEndTime.Enabled = false;
				dateTimePickerEndDate.Enabled = false;
			}
		}

		/// <summary>
		/// Rebuilds start and end from separate date and time pickers, with seconds included. The
		/// duration is made positive, so an end time before the start still passes. For example,
		/// start 00:00 on the 9th and end 23:00 on the 8th gives -60, which becomes 60. Only equal
		/// times give 0 and fail the end-time check.
		/// </summary>
		private void buttonOK_Click(object sender, EventArgs e)
		{
			int k;
			DateTime startTimeOfDay, startDate, endTimeOfDay, endDate;
			DateTime startDateTime, endDateTime;
			TimeSpan difference;
			bool allValuesAreGood;
			string errorString;

			startTimeOfDay = dateTimePickerStartTime.Value;
			startDate = dateTimePickerStartDate.Value;
			startTimeArray[0] = startTimeOfDay.Second;
			startTimeArray[1] = startTimeOfDay.Minute;
			startTimeArray[2] = startTimeOfDay.Hour;
			startTimeArray[3] = startDate.Day;
			startTimeArray[4] = startDate.Month;
			startTimeArray[5] = startDate.Year;
			endTimeOfDay = dateTimePickerEndTime.Value;
			endDate = dateTimePickerEndDate.Value;
			endTimeArray[0] = endTimeOfDay.Second;
			endTimeArray[1] = endTimeOfDay.Minute;
			endTimeArray[2] = endTimeOfDay.Hour;
			endTimeArray[3] = endDate.Day;
			endTimeArray[4] = endDate.Month;
			endTimeArray[5] = endDate.Year;
			startDateTime = new DateTime(startDate.Year, startDate.Month, startDate.Day, startTimeOfDay.Hour, startTimeOfDay.Minute, startTimeOfDay.Second);
			endDateTime = new DateTime(endDate.Year, endDate.Month, endDate.Day, endTimeOfDay.Hour, endTimeOfDay.Minute, endTimeOfDay.Second);
			difference = endDateTime.Subtract(startDateTime);
			durationMinutes = difference.TotalMinutes;
			if (durationMinutes < 0) durationMinutes = -durationMinutes;

			dataLength = (long)numericUpDownLength.Value;
			useEndTime = radioButtonEndTime.Checked;

			// Check if any files were selected
			for (k = 0; k < selectedFiles.Length; k++) selectedFiles[k] = false;
			// Clearing every flag first means files unchecked since an earlier OK are reported as
			// not selected. The index test keeps writes inside selectedFiles.
			int selectedFileCount = 0;
			for (k = 0; k < checkedListBoxFiles.CheckedIndices.Count; k++) {
				int fileIndex = checkedListBoxFiles.CheckedIndices[k];
				if ((fileIndex >= 0) && (fileIndex < selectedFiles.Length)) {
					selectedFiles[fileIndex] = true;
					selectedFileCount++;
				} // if ((fileIndex >= 0) && (fileIndex < selectedFiles.Length))
			} // for k
			// Checks run in order and stop at the first failure: no file selected, then a zero
			// duration in end-time mode, then a non-positive length in length mode. Both time
			// errors show text 504.
			allValuesAreGood = true;
			errorString = "";
			if (selectedFileCount == 0) {
				allValuesAreGood = false;
				errorString = WordFiles.Words.GetText(503);
			} else if ((useEndTime == true) && (durationMinutes <= 0)) {
				allValuesAreGood = false;
				errorString = WordFiles.Words.GetText(504);
			} else if ((useEndTime == false) && (dataLength <= 0)) {
				allValuesAreGood = false;
				errorString = WordFiles.Words.GetText(504);
			}

			// The FTP choice, like the other public fields, is stored even when validation fails.
			if (radioButtonFTP1.Checked == true) {
				requestFTPNumberPosition = 0;
			} else {
				requestFTPNumberPosition = 1;
			} // if (radioButtonFTP1.Checked == true)

			// On failure a message box appears and the dialog stays open, so the user can correct
			// the input and press OK again.
			if (allValuesAreGood == true) {
				DialogResult = DialogResult.OK;
				Close();
			} else {
				MessageBox.Show(this, errorString, WordFiles.Words.GetText(92), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void radioButtonEndTime_CheckedChanged(object sender, EventArgs e)
		{
			UpdateEnableStates();
		}

		private void radioButtonLength_CheckedChanged(object sender, EventArgs e)
		{
			UpdateEnableStates();
		}

		/// <summary>
		/// Cancel leaves the public fields as Load or an earlier failed OK left them.
		/// </summary>
		private void buttonCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void grouperRequestTimes_Load(object sender, EventArgs e)
		{

		}

		private void radioButtonFTP1_CheckedChanged(object sender, EventArgs e)
		{
		}
		#endregion
		
		#region "Windows Generated Code"
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (!(components == null)) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout. The captions in angle brackets are replaced with localized text in
		/// FormRequestGPRSData_Load.
		/// </summary>
		private void InitializeComponent()
		{
			this.grouperSendDataTo = new CodeVendor.Controls.Grouper();
			this.radioButtonFTP2 = new System.Windows.Forms.RadioButton();
			this.radioButtonFTP1 = new System.Windows.Forms.RadioButton();
			this.grouperRequestFiles = new CodeVendor.Controls.Grouper();
			this.checkedListBoxFiles = new System.Windows.Forms.CheckedListBox();
			this.grouperRequestTimes = new CodeVendor.Controls.Grouper();
			this.numericUpDownLength = new System.Windows.Forms.NumericUpDown();
			this.dateTimePickerEndTime = new System.Windows.Forms.DateTimePicker();
			this.dateTimePickerEndDate = new System.Windows.Forms.DateTimePicker();
			this.radioButtonLength = new System.Windows.Forms.RadioButton();
			this.radioButtonEndTime = new System.Windows.Forms.RadioButton();
			this.dateTimePickerStartTime = new System.Windows.Forms.DateTimePicker();
			this.dateTimePickerStartDate = new System.Windows.Forms.DateTimePicker();
			this.labelStartTime = new System.Windows.Forms.Label();
			this.grouper2 = new CodeVendor.Controls.Grouper();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.requestDataHeaderGrouper = new CodeVendor.Controls.Grouper();
			this.grouperSendDataTo.SuspendLayout();
			this.grouperRequestFiles.SuspendLayout();
			this.grouperRequestTimes.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownLength)).BeginInit();
			this.grouper2.SuspendLayout();
			this.SuspendLayout();
			// 
			// grouperSendDataTo
			//
			this.grouperSendDataTo.BackgroundColor = System.Drawing.Color.White;
			this.grouperSendDataTo.BackgroundGradientColor = System.Drawing.Color.White;
			this.grouperSendDataTo.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.None;
			this.grouperSendDataTo.BorderColor = System.Drawing.Color.FromArgb(0, 108, 143);
			this.grouperSendDataTo.BorderThickness = 1F;
			this.grouperSendDataTo.Controls.Add(this.radioButtonFTP2);
			this.grouperSendDataTo.Controls.Add(this.radioButtonFTP1);
			this.grouperSendDataTo.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
			this.grouperSendDataTo.GroupTextBoxColor = System.Drawing.Color.FromArgb(0, 108, 143);
			this.grouperSendDataTo.GroupTextBoxFullWidth = true;
			this.grouperSendDataTo.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(127, 166, 191);
			this.grouperSendDataTo.GroupTextBoxHeightOffset = 2;
			this.grouperSendDataTo.GroupTextBoxIcon = null;
			this.grouperSendDataTo.GroupTextBoxImage = null;
			this.grouperSendDataTo.GroupTextBoxPaint = true;
			this.grouperSendDataTo.GroupTextBoxTextColor = System.Drawing.Color.White;
			this.grouperSendDataTo.GroupTextBoxTitle = "<Send Data To>";
			this.grouperSendDataTo.GroupTextDescriptionBoxTitle = "Description";
			this.grouperSendDataTo.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.None;
			this.grouperSendDataTo.Location = new System.Drawing.Point(15, 195);
			this.grouperSendDataTo.Name = "grouperSendDataTo";
			this.grouperSendDataTo.Padding = new System.Windows.Forms.Padding(20);
			this.grouperSendDataTo.RoundBottomLeftCorner = true;
			this.grouperSendDataTo.RoundBottomRightCorner = true;
			this.grouperSendDataTo.RoundCorners = 10;
			this.grouperSendDataTo.RoundTopLeftCorner = true;
			this.grouperSendDataTo.RoundTopRightCorner = true;
			this.grouperSendDataTo.ShadowColor = System.Drawing.Color.FromArgb(127, 166, 191);
			this.grouperSendDataTo.ShadowControl = true;
			this.grouperSendDataTo.ShadowThickness = 2;
			this.grouperSendDataTo.Size = new System.Drawing.Size(480, 55);
			this.grouperSendDataTo.TabIndex = 16;
			// 
			// radioButtonFTP2
			//
			this.radioButtonFTP2.AutoSize = true;
			this.radioButtonFTP2.Location = new System.Drawing.Point(150, 30);
			this.radioButtonFTP2.Name = "radioButtonFTP2";
			this.radioButtonFTP2.Size = new System.Drawing.Size(54, 17);
			this.radioButtonFTP2.TabIndex = 1;
			this.radioButtonFTP2.TabStop = true;
			this.radioButtonFTP2.Text = "FTP 2";
			this.radioButtonFTP2.UseVisualStyleBackColor = true;
			// 
			// radioButtonFTP1
			//
			this.radioButtonFTP1.AutoSize = true;
			this.radioButtonFTP1.Location = new System.Drawing.Point(20, 30);
			this.radioButtonFTP1.Name = "radioButtonFTP1";
			this.radioButtonFTP1.Size = new System.Drawing.Size(54, 17);
			this.radioButtonFTP1.TabIndex = 0;
			this.radioButtonFTP1.TabStop = true;
			this.radioButtonFTP1.Text = "FTP 1";
			this.radioButtonFTP1.UseVisualStyleBackColor = true;
			this.radioButtonFTP1.CheckedChanged += new System.EventHandler(this.radioButtonFTP1_CheckedChanged);
			// 
			// grouperRequestFiles
			//
			this.grouperRequestFiles.BackgroundColor = System.Drawing.Color.White;
			this.grouperRequestFiles.BackgroundGradientColor = System.Drawing.Color.White;
			this.grouperRequestFiles.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.None;
			this.grouperRequestFiles.BorderColor = System.Drawing.Color.FromArgb(0, 108, 143);
			this.grouperRequestFiles.BorderThickness = 1F;
			this.grouperRequestFiles.Controls.Add(this.checkedListBoxFiles);
			this.grouperRequestFiles.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
			this.grouperRequestFiles.GroupTextBoxColor = System.Drawing.Color.FromArgb(0, 108, 143);
			this.grouperRequestFiles.GroupTextBoxFullWidth = true;
			this.grouperRequestFiles.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(127, 166, 191);
			this.grouperRequestFiles.GroupTextBoxHeightOffset = 2;
			this.grouperRequestFiles.GroupTextBoxIcon = null;
			this.grouperRequestFiles.GroupTextBoxImage = null;
			this.grouperRequestFiles.GroupTextBoxPaint = true;
			this.grouperRequestFiles.GroupTextBoxTextColor = System.Drawing.Color.White;
			this.grouperRequestFiles.GroupTextBoxTitle = "<Request Data From Recording Files>";
			this.grouperRequestFiles.GroupTextDescriptionBoxTitle = "Description";
			this.grouperRequestFiles.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.None;
			this.grouperRequestFiles.Location = new System.Drawing.Point(15, 260);
			this.grouperRequestFiles.Name = "grouperRequestFiles";
			this.grouperRequestFiles.Padding = new System.Windows.Forms.Padding(20);
			this.grouperRequestFiles.RoundBottomLeftCorner = true;
			this.grouperRequestFiles.RoundBottomRightCorner = true;
			this.grouperRequestFiles.RoundCorners = 10;
			this.grouperRequestFiles.RoundTopLeftCorner = true;
			this.grouperRequestFiles.RoundTopRightCorner = true;
			this.grouperRequestFiles.ShadowColor = System.Drawing.Color.FromArgb(127, 166, 191);
			this.grouperRequestFiles.ShadowControl = true;
			this.grouperRequestFiles.ShadowThickness = 2;
			this.grouperRequestFiles.Size = new System.Drawing.Size(480, 125);
			this.grouperRequestFiles.TabIndex = 15;
			// 
			// checkedListBoxFiles
			//
			this.checkedListBoxFiles.FormattingEnabled = true;
			this.checkedListBoxFiles.Location = new System.Drawing.Point(20, 30);
			this.checkedListBoxFiles.Name = "checkedListBoxFiles";
			this.checkedListBoxFiles.Size = new System.Drawing.Size(440, 79);
			this.checkedListBoxFiles.TabIndex = 0;
			// 
			// grouperRequestTimes
			//
			this.grouperRequestTimes.BackgroundColor = System.Drawing.Color.White;
			this.grouperRequestTimes.BackgroundGradientColor = System.Drawing.Color.White;
			this.grouperRequestTimes.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.None;
			this.grouperRequestTimes.BorderColor = System.Drawing.Color.FromArgb(0, 108, 143);
			this.grouperRequestTimes.BorderThickness = 1F;
			this.grouperRequestTimes.Controls.Add(this.numericUpDownLength);
			this.grouperRequestTimes.Controls.Add(this.dateTimePickerEndTime);
			this.grouperRequestTimes.Controls.Add(this.dateTimePickerEndDate);
			this.grouperRequestTimes.Controls.Add(this.radioButtonLength);
			this.grouperRequestTimes.Controls.Add(this.radioButtonEndTime);
			this.grouperRequestTimes.Controls.Add(this.dateTimePickerStartTime);
			this.grouperRequestTimes.Controls.Add(this.dateTimePickerStartDate);
			this.grouperRequestTimes.Controls.Add(this.labelStartTime);
			this.grouperRequestTimes.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
			this.grouperRequestTimes.GroupTextBoxColor = System.Drawing.Color.FromArgb(0, 108, 143);
			this.grouperRequestTimes.GroupTextBoxFullWidth = true;
			this.grouperRequestTimes.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(127, 166, 191);
			this.grouperRequestTimes.GroupTextBoxHeightOffset = 2;
			this.grouperRequestTimes.GroupTextBoxIcon = null;
			this.grouperRequestTimes.GroupTextBoxImage = null;
			this.grouperRequestTimes.GroupTextBoxPaint = true;
			this.grouperRequestTimes.GroupTextBoxTextColor = System.Drawing.Color.White;
			this.grouperRequestTimes.GroupTextBoxTitle = "<Request Data Period>";
			this.grouperRequestTimes.GroupTextDescriptionBoxTitle = "Description";
			this.grouperRequestTimes.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.None;
			this.grouperRequestTimes.Location = new System.Drawing.Point(15, 70);
			this.grouperRequestTimes.Name = "grouperRequestTimes";
			this.grouperRequestTimes.Padding = new System.Windows.Forms.Padding(20);
			this.grouperRequestTimes.RoundBottomLeftCorner = true;
			this.grouperRequestTimes.RoundBottomRightCorner = true;
			this.grouperRequestTimes.RoundCorners = 10;
			this.grouperRequestTimes.RoundTopLeftCorner = true;
			this.grouperRequestTimes.RoundTopRightCorner = true;
			this.grouperRequestTimes.ShadowColor = System.Drawing.Color.FromArgb(127, 166, 191);
			this.grouperRequestTimes.ShadowControl = true;
			this.grouperRequestTimes.ShadowThickness = 2;
			this.grouperRequestTimes.Size = new System.Drawing.Size(480, 115);
			this.grouperRequestTimes.TabIndex = 14;
			this.grouperRequestTimes.Load += new System.EventHandler(this.grouperRequestTimes_Load);
			// 
			// numericUpDownLength
			//
			this.numericUpDownLength.Location = new System.Drawing.Point(150, 85);
			this.numericUpDownLength.Name = "numericUpDownLength";
			this.numericUpDownLength.Size = new System.Drawing.Size(120, 20);
			this.numericUpDownLength.TabIndex = 9;
			// 
			// dateTimePickerEndTime
			//
			this.dateTimePickerEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.dateTimePickerEndTime.Location = new System.Drawing.Point(150, 58);
			this.dateTimePickerEndTime.Name = "dateTimePickerEndTime";
			this.dateTimePickerEndTime.ShowUpDown = true;
			this.dateTimePickerEndTime.Size = new System.Drawing.Size(150, 20);
			this.dateTimePickerEndTime.TabIndex = 8;
			// 
			// dateTimePickerEndDate
			//
			this.dateTimePickerEndDate.Location = new System.Drawing.Point(310, 58);
			this.dateTimePickerEndDate.Name = "dateTimePickerEndDate";
			this.dateTimePickerEndDate.Size = new System.Drawing.Size(150, 20);
			this.dateTimePickerEndDate.TabIndex = 7;
			// 
			// radioButtonLength
			//
			this.radioButtonLength.AutoSize = true;
			this.radioButtonLength.Location = new System.Drawing.Point(35, 87);
			this.radioButtonLength.Name = "radioButtonLength";
			this.radioButtonLength.Size = new System.Drawing.Size(73, 17);
			this.radioButtonLength.TabIndex = 6;
			this.radioButtonLength.TabStop = true;
			this.radioButtonLength.Text = "<Length:>";
			this.radioButtonLength.UseVisualStyleBackColor = true;
			this.radioButtonLength.CheckedChanged += new System.EventHandler(this.radioButtonLength_CheckedChanged);
			// 
			// radioButtonEndTime
			//
			this.radioButtonEndTime.AutoSize = true;
			this.radioButtonEndTime.Location = new System.Drawing.Point(35, 60);
			this.radioButtonEndTime.Name = "radioButtonEndTime";
			this.radioButtonEndTime.Size = new System.Drawing.Size(85, 17);
			this.radioButtonEndTime.TabIndex = 5;
			this.radioButtonEndTime.TabStop = true;
			this.radioButtonEndTime.Text = "<End Time:>";
			this.radioButtonEndTime.UseVisualStyleBackColor = true;
			this.radioButtonEndTime.CheckedChanged += new System.EventHandler(this.radioButtonEndTime_CheckedChanged);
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
			// grouper2
			//
			this.grouper2.BackgroundColor = System.Drawing.Color.FromArgb(240, 240, 240);
			this.grouper2.BackgroundGradientColor = System.Drawing.Color.FromArgb(240, 240, 240);
			this.grouper2.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Vertical;
			this.grouper2.BorderColor = System.Drawing.Color.FromArgb(223, 223, 223);
			this.grouper2.BorderThickness = 1F;
			this.grouper2.Controls.Add(this.buttonCancel);
			this.grouper2.Controls.Add(this.buttonOK);
			this.grouper2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.grouper2.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
			this.grouper2.GroupTextBoxColor = System.Drawing.Color.FromArgb(240, 240, 240);
			this.grouper2.GroupTextBoxFullWidth = true;
			this.grouper2.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(4, 72, 117);
			this.grouper2.GroupTextBoxHeightOffset = 0;
			this.grouper2.GroupTextBoxIcon = null;
			this.grouper2.GroupTextBoxImage = null;
			this.grouper2.GroupTextBoxPaint = true;
			this.grouper2.GroupTextBoxTextColor = System.Drawing.Color.White;
			this.grouper2.GroupTextBoxTitle = "";
			this.grouper2.GroupTextDescriptionBoxTitle = "";
			this.grouper2.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.Footer;
			this.grouper2.Location = new System.Drawing.Point(0, 393);
			this.grouper2.Name = "grouper2";
			this.grouper2.Padding = new System.Windows.Forms.Padding(20);
			this.grouper2.RoundBottomLeftCorner = false;
			this.grouper2.RoundBottomRightCorner = false;
			this.grouper2.RoundCorners = 10;
			this.grouper2.RoundTopLeftCorner = false;
			this.grouper2.RoundTopRightCorner = false;
			this.grouper2.ShadowColor = System.Drawing.Color.FromArgb(240, 240, 240);
			this.grouper2.ShadowControl = false;
			this.grouper2.ShadowThickness = 2;
			this.grouper2.Size = new System.Drawing.Size(508, 44);
			this.grouper2.TabIndex = 12;
			// 
			// buttonCancel
			//
			this.buttonCancel.Location = new System.Drawing.Point(420, 10);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "<Cancel>";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonOK
			//
			this.buttonOK.Location = new System.Drawing.Point(335, 10);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 3;
			this.buttonOK.Text = "<OK>";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// requestDataHeaderGrouper
			//
			this.requestDataHeaderGrouper.BackgroundColor = System.Drawing.Color.FromArgb(0, 108, 143);
			this.requestDataHeaderGrouper.BackgroundGradientColor = System.Drawing.Color.FromArgb(127, 166, 191);
			this.requestDataHeaderGrouper.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
			this.requestDataHeaderGrouper.BorderColor = System.Drawing.Color.FromArgb(0, 108, 143);
			this.requestDataHeaderGrouper.BorderThickness = 1F;
			this.requestDataHeaderGrouper.Dock = System.Windows.Forms.DockStyle.Top;
			this.requestDataHeaderGrouper.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
			this.requestDataHeaderGrouper.GroupTextBoxColor = System.Drawing.Color.FromArgb(0, 108, 143);
			this.requestDataHeaderGrouper.GroupTextBoxFullWidth = true;
			this.requestDataHeaderGrouper.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(0, 108, 143);
			this.requestDataHeaderGrouper.GroupTextBoxHeightOffset = 0;
			this.requestDataHeaderGrouper.GroupTextBoxIcon = null;
			this.requestDataHeaderGrouper.GroupTextBoxImage = null;
			this.requestDataHeaderGrouper.GroupTextBoxPaint = true;
			this.requestDataHeaderGrouper.GroupTextBoxTextColor = System.Drawing.Color.White;
			this.requestDataHeaderGrouper.GroupTextBoxTitle = "<Request GPRS Data>";
			this.requestDataHeaderGrouper.GroupTextDescriptionBoxTitle = "<location>";
			this.requestDataHeaderGrouper.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.Header;
			this.requestDataHeaderGrouper.Location = new System.Drawing.Point(0, 0);
			this.requestDataHeaderGrouper.Name = "requestDataHeaderGrouper";
			this.requestDataHeaderGrouper.Padding = new System.Windows.Forms.Padding(20);
			this.requestDataHeaderGrouper.RoundBottomLeftCorner = true;
			this.requestDataHeaderGrouper.RoundBottomRightCorner = true;
			this.requestDataHeaderGrouper.RoundCorners = 10;
			this.requestDataHeaderGrouper.RoundTopLeftCorner = false;
			this.requestDataHeaderGrouper.RoundTopRightCorner = false;
			this.requestDataHeaderGrouper.ShadowColor = System.Drawing.Color.FromArgb(127, 166, 191);
			this.requestDataHeaderGrouper.ShadowControl = true;
			this.requestDataHeaderGrouper.ShadowThickness = 2;
			this.requestDataHeaderGrouper.Size = new System.Drawing.Size(508, 60);
			this.requestDataHeaderGrouper.TabIndex = 11;
			// 
			// FormRequestGPRSData
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(508, 437);
			this.Controls.Add(this.grouperSendDataTo);
			this.Controls.Add(this.grouperRequestFiles);
			this.Controls.Add(this.grouperRequestTimes);
			this.Controls.Add(this.grouper2);
			this.Controls.Add(this.requestDataHeaderGrouper);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormRequestGPRSData";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "FormRequestGPRSData";
			this.Load += new System.EventHandler(this.FormRequestGPRSData_Load);
			this.grouperSendDataTo.ResumeLayout(false);
			this.grouperSendDataTo.PerformLayout();
			this.grouperRequestFiles.ResumeLayout(false);
			this.grouperRequestTimes.ResumeLayout(false);
			this.grouperRequestTimes.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownLength)).EndInit();
			this.grouper2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		/// <summary>
		/// Controls created in InitializeComponent and read or updated by the handlers above.
		/// </summary>
		private CodeVendor.Controls.Grouper grouperRequestTimes;
		private System.Windows.Forms.DateTimePicker dateTimePickerStartTime;
		private System.Windows.Forms.DateTimePicker dateTimePickerStartDate;
		private System.Windows.Forms.Label labelStartTime;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private CodeVendor.Controls.Grouper grouper2;
		private CodeVendor.Controls.Grouper requestDataHeaderGrouper;
		private System.Windows.Forms.NumericUpDown numericUpDownLength;
		private System.Windows.Forms.DateTimePicker dateTimePickerEndTime;
		private System.Windows.Forms.DateTimePicker dateTimePickerEndDate;
		private System.Windows.Forms.RadioButton radioButtonLength;
		private System.Windows.Forms.RadioButton radioButtonEndTime;
		private CodeVendor.Controls.Grouper grouperRequestFiles;
		private System.Windows.Forms.CheckedListBox checkedListBoxFiles;
		private CodeVendor.Controls.Grouper grouperSendDataTo;
		private System.Windows.Forms.RadioButton radioButtonFTP2;
		private System.Windows.Forms.RadioButton radioButtonFTP1;
		#endregion
	}
}
