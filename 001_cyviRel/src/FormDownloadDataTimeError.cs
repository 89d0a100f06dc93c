/*
 * Shows a dialog that compares two clock values from a logger header, shows the error between
 * them, and returns the user's choice as a DialogResult. The constructor keeps the header, and the
 * Load handler fills every label from it. Load also starts a one-second timer that keeps the OK
 * and Ignore buttons disabled during a six-step countdown. Timer_Tick decrements the shared
 * delayTime counter and enables both buttons when it reaches zero.
 */
using System;
using System.Windows.Forms;
using valbeLia;
using timeConvert;
using WordFiles;

namespace cyviRel
{
	/// <summary>
	/// Summary description for FormDownloadDataTimeError.
	/// </summary>
	public class FormDownloadDataTimeError : Form
	{
		private CodeVendor.Controls.Grouper grouperLoggerTimes;
		private Label labelLoggerTimeValue;
		private Label labelLoggerTime;
		private Label labelRealTimeValue;
		private Label labelRealTime;
		private CodeVendor.Controls.Grouper downloadDataTimeErrorHeaderGrouper;
		private CodeVendor.Controls.Grouper grouper2;
		private Button buttonCancel;
		private Button buttonOK;
		private ValbeLia loggerHeader;
		private Timer delayTimer;
		/// <summary>
		/// Seconds left in the countdown; Load sets it to 6 and Timer_Tick counts it down to zero.
		/// </summary>
		private uint delayTime;
		private Label labelTimeErrorValue;
		private Label labelTimeError;
		private Button buttonIgnore;
		private System.ComponentModel.IContainer components;

		public void Timer_Tick(Object sender, EventArgs eArgs)
		{
			if(sender == this.delayTimer)
			{
				// The timer is never stopped, so ticks keep arriving after the countdown; this
				// guard stops the unsigned counter from wrapping below zero, and those late ticks
				// change nothing.
				if(this.delayTime > 0)
				{
					this.delayTime--;
					// Starting from 6, the first five ticks show 5 down to 1 after text 470. The
					// sixth tick reaches 0, so both buttons get their final texts and are enabled
					// about six seconds after Load.
					if(this.delayTime > 0)
					{
						string timeString = this.delayTime.ToString();
						this.buttonOK.Text = Words.GetText(470) + " " + timeString;
						this.buttonIgnore.Text = Words.GetText(470) + " " + timeString;
					}
					else
					{
						this.buttonOK.Text = Words.GetText(509);
						this.buttonOK.Enabled = true;
						this.buttonIgnore.Text = Words.GetText(510);
						this.buttonIgnore.Enabled = true;
					}
				}
			}
		}

		/// <summary>
		/// Only the reference is stored; nothing is read from the header until the Load handler
		/// runs.
		/// </summary>
		public FormDownloadDataTimeError(ref ValbeLia header)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.loggerHeader = header;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void FormDownloadDataTimeError_Load(object sender, EventArgs e)
		{
			// start the mandatory pause timer:
			this.delayTime = 6;
			this.delayTimer = new System.Windows.Forms.Timer();
			this.delayTimer.Tick += new EventHandler(Timer_Tick);
			this.delayTimer.Interval = 1000; // 1 second
			this.delayTimer.Start();

			// disable the 2 buttons:
			this.buttonOK.Enabled = false;
			// Both buttons start disabled, showing text 470 alone; Cancel stays usable during the
			// whole countdown.
			this.buttonOK.Text = Words.GetText(470);
			this.buttonIgnore.Enabled = false;
			this.buttonIgnore.Text = Words.GetText(470);

			// set button texts:
			this.buttonCancel.Text = Words.GetText(97);

			// set up page headings:
			this.Text = Words.GetText(508);
			this.downloadDataTimeErrorHeaderGrouper.GroupTextBoxTitle = Words.GetText(508);
			this.downloadDataTimeErrorHeaderGrouper.GroupTextDescriptionBoxTitle
				= this.loggerHeader.GetIdentityString();
			this.grouperLoggerTimes.GroupTextBoxTitle = Words.GetText(508);

			// set up logger time and real time labels:
			this.labelLoggerTime.Text = Words.GetTextPrompt(175);
			this.labelRealTime.Text = Words.GetTextPrompt(182);
		
			int[] realTime;
			string dateString;
			string timeString;
			string timeDateString;

			// get real time and format:
			this.loggerHeader.GetRealTime(out realTime);
			long realTimeTicks = TimeCoversions.TimeDateToTicks(
				realTime[0],
				realTime[1],
				realTime[2],
				realTime[3],
				realTime[4],
				realTime[5]);
			TimeCoversions.TicksToLongDateString(realTimeTicks, out dateString);
			TimeCoversions.TicksToTimeString(realTimeTicks, out timeString, true, false, true);
			timeDateString = timeString + " " + dateString;
			this.labelLoggerTimeValue.Text = timeDateString;

			// get download time and format:
			TimeCoversions.TicksToLongDateString(this.loggerHeader.downloadTimeTicks, out dateString);
			TimeCoversions.TicksToTimeString(this.loggerHeader.downloadTimeTicks, out timeString, true, false, true);
			timeDateString = timeString + " " + dateString;
			this.labelRealTimeValue.Text = timeDateString;

			// set up time error labels:
			this.labelTimeError.Text = Words.GetTextPrompt(181);
			this.labelTimeErrorValue.Text = this.loggerHeader.GetRealTimeError().ToString();
			
		}

		private void buttonIgnore_Click(object sender, EventArgs e)
		{
			// Ignore returns OK and the correct-time button returns Yes, so the caller tells these
			// two apart only by DialogResult.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Yes;
			this.Close();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.grouper2 = new CodeVendor.Controls.Grouper();
			this.buttonIgnore = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.grouperLoggerTimes = new CodeVendor.Controls.Grouper();
			this.labelTimeErrorValue = new System.Windows.Forms.Label();
			this.labelTimeError = new System.Windows.Forms.Label();
			this.labelLoggerTimeValue = new System.Windows.Forms.Label();
			this.labelLoggerTime = new System.Windows.Forms.Label();
			this.labelRealTimeValue = new System.Windows.Forms.Label();
			this.labelRealTime = new System.Windows.Forms.Label();
			this.downloadDataTimeErrorHeaderGrouper = new CodeVendor.Controls.Grouper();
			this.grouper2.SuspendLayout();
			this.grouperLoggerTimes.SuspendLayout();
			this.SuspendLayout();
			// 
			// grouper2
			// 
			this.grouper2.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
			this.grouper2.BackgroundGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
			this.grouper2.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Vertical;
			this.grouper2.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(223)))), ((int)(((byte)(223)))));
			this.grouper2.BorderThickness = 1F;
			this.grouper2.Controls.Add(this.buttonIgnore);
			this.grouper2.Controls.Add(this.buttonCancel);
			this.grouper2.Controls.Add(this.buttonOK);
			this.grouper2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.grouper2.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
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
			this.grouper2.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.Footer;
			this.grouper2.Location = new System.Drawing.Point(0, 222);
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
			this.grouper2.Size = new System.Drawing.Size(521, 44);
			this.grouper2.TabIndex = 16;
			// 
			// buttonIgnore
			// 
			this.buttonIgnore.Location = new System.Drawing.Point(225, 10);
			this.buttonIgnore.Name = "buttonIgnore";
			this.buttonIgnore.Size = new System.Drawing.Size(75, 23);
			this.buttonIgnore.TabIndex = 4;
			this.buttonIgnore.Text = "<Ignore>";
			this.buttonIgnore.UseVisualStyleBackColor = true;
			this.buttonIgnore.Click += new System.EventHandler(this.buttonIgnore_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(440, 10);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "<Abort>";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(310, 10);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(120, 23);
			this.buttonOK.TabIndex = 3;
			this.buttonOK.Text = "<Correct Time>";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// grouperLoggerTimes
			// 
			this.grouperLoggerTimes.BackgroundColor = System.Drawing.Color.White;
			this.grouperLoggerTimes.BackgroundGradientColor = System.Drawing.Color.White;
			this.grouperLoggerTimes.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.None;
			this.grouperLoggerTimes.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
			this.grouperLoggerTimes.BorderThickness = 1F;
			this.grouperLoggerTimes.Controls.Add(this.labelTimeErrorValue);
			this.grouperLoggerTimes.Controls.Add(this.labelTimeError);
			this.grouperLoggerTimes.Controls.Add(this.labelLoggerTimeValue);
			this.grouperLoggerTimes.Controls.Add(this.labelLoggerTime);
			this.grouperLoggerTimes.Controls.Add(this.labelRealTimeValue);
			this.grouperLoggerTimes.Controls.Add(this.labelRealTime);
			this.grouperLoggerTimes.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
			this.grouperLoggerTimes.GroupTextBoxColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
			this.grouperLoggerTimes.GroupTextBoxFullWidth = true;
			this.grouperLoggerTimes.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
			this.grouperLoggerTimes.GroupTextBoxHeightOffset = 2;
			this.grouperLoggerTimes.GroupTextBoxIcon = null;
			this.grouperLoggerTimes.GroupTextBoxImage = null;
			this.grouperLoggerTimes.GroupTextBoxPaint = true;
			this.grouperLoggerTimes.GroupTextBoxTextColor = System.Drawing.Color.White;
			this.grouperLoggerTimes.GroupTextBoxTitle = "<Logger/Real Time>";
			this.grouperLoggerTimes.GroupTextDescriptionBoxTitle = "Description";
			this.grouperLoggerTimes.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.SingleLabel;
			this.grouperLoggerTimes.Location = new System.Drawing.Point(10, 70);
			this.grouperLoggerTimes.Name = "grouperLoggerTimes";
			this.grouperLoggerTimes.Padding = new System.Windows.Forms.Padding(20);
			this.grouperLoggerTimes.RoundBottomLeftCorner = true;
			this.grouperLoggerTimes.RoundBottomRightCorner = true;
			this.grouperLoggerTimes.RoundCorners = 10;
			this.grouperLoggerTimes.RoundTopLeftCorner = true;
			this.grouperLoggerTimes.RoundTopRightCorner = true;
			this.grouperLoggerTimes.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
			this.grouperLoggerTimes.ShadowControl = true;
			this.grouperLoggerTimes.ShadowThickness = 2;
			this.grouperLoggerTimes.Size = new System.Drawing.Size(500, 130);
			this.grouperLoggerTimes.TabIndex = 15;
			// 
			// labelTimeErrorValue
			// 
			this.labelTimeErrorValue.AutoSize = true;
			this.labelTimeErrorValue.Location = new System.Drawing.Point(185, 95);
			this.labelTimeErrorValue.Name = "labelTimeErrorValue";
			this.labelTimeErrorValue.Size = new System.Drawing.Size(88, 13);
			this.labelTimeErrorValue.TabIndex = 16;
			this.labelTimeErrorValue.Text = "<1234 Seconds>";
			// 
			// labelTimeError
			// 
			this.labelTimeError.AutoSize = true;
			this.labelTimeError.Location = new System.Drawing.Point(20, 95);
			this.labelTimeError.Name = "labelTimeError";
			this.labelTimeError.Size = new System.Drawing.Size(70, 13);
			this.labelTimeError.TabIndex = 15;
			this.labelTimeError.Text = "<Time Error:>";
			// 
			// labelLoggerTimeValue
			// 
			this.labelLoggerTimeValue.AutoSize = true;
			this.labelLoggerTimeValue.Location = new System.Drawing.Point(185, 35);
			this.labelLoggerTimeValue.Name = "labelLoggerTimeValue";
			this.labelLoggerTimeValue.Size = new System.Drawing.Size(110, 13);
			this.labelLoggerTimeValue.TabIndex = 14;
			this.labelLoggerTimeValue.Text = "88:88:88 88/88/8888";
			// 
			// labelLoggerTime
			// 
			this.labelLoggerTime.AutoSize = true;
			this.labelLoggerTime.Location = new System.Drawing.Point(20, 35);
			this.labelLoggerTime.Name = "labelLoggerTime";
			this.labelLoggerTime.Size = new System.Drawing.Size(84, 13);
			this.labelLoggerTime.TabIndex = 13;
			this.labelLoggerTime.Text = "<Logger Time :>";
			// 
			// labelRealTimeValue
			// 
			this.labelRealTimeValue.AutoSize = true;
			this.labelRealTimeValue.Location = new System.Drawing.Point(185, 65);
			this.labelRealTimeValue.Name = "labelRealTimeValue";
			this.labelRealTimeValue.Size = new System.Drawing.Size(110, 13);
			this.labelRealTimeValue.TabIndex = 11;
			this.labelRealTimeValue.Text = "88:88:88 88/88/8888";
			// 
			// labelRealTime
			// 
			this.labelRealTime.AutoSize = true;
			this.labelRealTime.Location = new System.Drawing.Point(20, 65);
			this.labelRealTime.Name = "labelRealTime";
			this.labelRealTime.Size = new System.Drawing.Size(73, 13);
			this.labelRealTime.TabIndex = 6;
			this.labelRealTime.Text = "<Real Time :>";
			// 
			// downloadDataTimeErrorHeaderGrouper
			// 
			this.downloadDataTimeErrorHeaderGrouper.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
			this.downloadDataTimeErrorHeaderGrouper.BackgroundGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
			this.downloadDataTimeErrorHeaderGrouper.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
			this.downloadDataTimeErrorHeaderGrouper.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
			this.downloadDataTimeErrorHeaderGrouper.BorderThickness = 1F;
			this.downloadDataTimeErrorHeaderGrouper.Dock = System.Windows.Forms.DockStyle.Top;
			this.downloadDataTimeErrorHeaderGrouper.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
			this.downloadDataTimeErrorHeaderGrouper.GroupTextBoxColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
			this.downloadDataTimeErrorHeaderGrouper.GroupTextBoxFullWidth = true;
			this.downloadDataTimeErrorHeaderGrouper.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
			this.downloadDataTimeErrorHeaderGrouper.GroupTextBoxHeightOffset = 0;
			this.downloadDataTimeErrorHeaderGrouper.GroupTextBoxIcon = null;
			this.downloadDataTimeErrorHeaderGrouper.GroupTextBoxImage = null;
			this.downloadDataTimeErrorHeaderGrouper.GroupTextBoxPaint = true;
			this.downloadDataTimeErrorHeaderGrouper.GroupTextBoxTextColor = System.Drawing.Color.White;
			this.downloadDataTimeErrorHeaderGrouper.GroupTextBoxTitle = "<Logger Time Error>";
			this.downloadDataTimeErrorHeaderGrouper.GroupTextDescriptionBoxTitle = "<logger identity>";
			this.downloadDataTimeErrorHeaderGrouper.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.Header;
			this.downloadDataTimeErrorHeaderGrouper.Location = new System.Drawing.Point(0, 0);
			this.downloadDataTimeErrorHeaderGrouper.Name = "downloadDataTimeErrorHeaderGrouper";
			this.downloadDataTimeErrorHeaderGrouper.Padding = new System.Windows.Forms.Padding(20);
			this.downloadDataTimeErrorHeaderGrouper.RoundBottomLeftCorner = true;
			this.downloadDataTimeErrorHeaderGrouper.RoundBottomRightCorner = true;
			this.downloadDataTimeErrorHeaderGrouper.RoundCorners = 10;
			this.downloadDataTimeErrorHeaderGrouper.RoundTopLeftCorner = false;
			this.downloadDataTimeErrorHeaderGrouper.RoundTopRightCorner = false;
			this.downloadDataTimeErrorHeaderGrouper.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
			this.downloadDataTimeErrorHeaderGrouper.ShadowControl = true;
			this.downloadDataTimeErrorHeaderGrouper.ShadowThickness = 2;
			this.downloadDataTimeErrorHeaderGrouper.Size = new System.Drawing.Size(521, 60);
			this.downloadDataTimeErrorHeaderGrouper.TabIndex = 14;
			// 
			// FormDownloadDataTimeError
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(521, 266);
			this.Controls.Add(this.grouper2);
			this.Controls.Add(this.grouperLoggerTimes);
			this.Controls.Add(this.downloadDataTimeErrorHeaderGrouper);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormDownloadDataTimeError";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "FormDownloadDataTimeError";
			this.Load += new System.EventHandler(this.FormDownloadDataTimeError_Load);
			this.grouper2.ResumeLayout(false);
			this.grouperLoggerTimes.ResumeLayout(false);
			this.grouperLoggerTimes.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
