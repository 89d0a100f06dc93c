namespace cyviRel
{
    partial class FormZoomTimeRegion
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.grouperZoomTimesUpdate = new CodeVendor.Controls.Grouper();
            this.dateTimePickerEndTime = new System.Windows.Forms.DateTimePicker();
            this.dateTimePickerEndDate = new System.Windows.Forms.DateTimePicker();
            this.labelEndTime = new System.Windows.Forms.Label();
            this.dateTimePickerStartTime = new System.Windows.Forms.DateTimePicker();
            this.dateTimePickerStartDate = new System.Windows.Forms.DateTimePicker();
            this.labelStartTime = new System.Windows.Forms.Label();
            this.grouper2 = new CodeVendor.Controls.Grouper();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.grouperDataTimes = new CodeVendor.Controls.Grouper();
            this.labelGraphLimitsEndTime = new System.Windows.Forms.Label();
            this.labelGraphLimitsStartTime = new System.Windows.Forms.Label();
            this.labelGraphLimits = new System.Windows.Forms.Label();
            this.labelCurrentGraphEndTime = new System.Windows.Forms.Label();
            this.labelCurrentGraphStartTime = new System.Windows.Forms.Label();
            this.labelCurrentGraphLimits = new System.Windows.Forms.Label();
            this.zoomTimePeriodHeaderGrouper = new CodeVendor.Controls.Grouper();
            this.grouperZoomTimesUpdate.SuspendLayout();
            this.grouper2.SuspendLayout();
            this.grouperDataTimes.SuspendLayout();
            this.SuspendLayout();
            // 
            // grouperZoomTimesUpdate
            // 
            this.grouperZoomTimesUpdate.BackgroundColor = System.Drawing.Color.White;
            this.grouperZoomTimesUpdate.BackgroundGradientColor = System.Drawing.Color.White;
            this.grouperZoomTimesUpdate.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Diagonal_TL_DR;
            this.grouperZoomTimesUpdate.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
            this.grouperZoomTimesUpdate.BorderThickness = 1F;
            this.grouperZoomTimesUpdate.Controls.Add(this.dateTimePickerEndTime);
            this.grouperZoomTimesUpdate.Controls.Add(this.dateTimePickerEndDate);
            this.grouperZoomTimesUpdate.Controls.Add(this.labelEndTime);
            this.grouperZoomTimesUpdate.Controls.Add(this.dateTimePickerStartTime);
            this.grouperZoomTimesUpdate.Controls.Add(this.dateTimePickerStartDate);
            this.grouperZoomTimesUpdate.Controls.Add(this.labelStartTime);
            this.grouperZoomTimesUpdate.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
            this.grouperZoomTimesUpdate.GroupTextBoxColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
            this.grouperZoomTimesUpdate.GroupTextBoxFullWidth = true;
            this.grouperZoomTimesUpdate.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
            this.grouperZoomTimesUpdate.GroupTextBoxHeightOffset = 2;
            this.grouperZoomTimesUpdate.GroupTextBoxIcon = null;
            this.grouperZoomTimesUpdate.GroupTextBoxImage = null;
            this.grouperZoomTimesUpdate.GroupTextBoxPaint = true;
            this.grouperZoomTimesUpdate.GroupTextBoxTextColor = System.Drawing.Color.White;
            this.grouperZoomTimesUpdate.GroupTextBoxTitle = "<Zoom Period>";
            this.grouperZoomTimesUpdate.GroupTextDescriptionBoxTitle = "Description";
            this.grouperZoomTimesUpdate.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.Normal;
            this.grouperZoomTimesUpdate.Location = new System.Drawing.Point(15, 175);
            this.grouperZoomTimesUpdate.Name = "grouperZoomTimesUpdate";
            this.grouperZoomTimesUpdate.Padding = new System.Windows.Forms.Padding(20, 20, 20, 20);
            this.grouperZoomTimesUpdate.RoundBottomLeftCorner = true;
            this.grouperZoomTimesUpdate.RoundBottomRightCorner = true;
            this.grouperZoomTimesUpdate.RoundCorners = 10;
            this.grouperZoomTimesUpdate.RoundTopLeftCorner = true;
            this.grouperZoomTimesUpdate.RoundTopRightCorner = true;
            this.grouperZoomTimesUpdate.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
            this.grouperZoomTimesUpdate.ShadowControl = true;
            this.grouperZoomTimesUpdate.ShadowThickness = 2;
            this.grouperZoomTimesUpdate.Size = new System.Drawing.Size(500, 113);
            this.grouperZoomTimesUpdate.TabIndex = 14;
            // 
            // dateTimePickerEndTime
            // 
            this.dateTimePickerEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dateTimePickerEndTime.Location = new System.Drawing.Point(150, 60);
            this.dateTimePickerEndTime.Name = "dateTimePickerEndTime";
            this.dateTimePickerEndTime.ShowUpDown = true;
            this.dateTimePickerEndTime.Size = new System.Drawing.Size(150, 20);
            this.dateTimePickerEndTime.TabIndex = 7;
            // 
            // dateTimePickerEndDate
            // 
            this.dateTimePickerEndDate.Location = new System.Drawing.Point(310, 60);
            this.dateTimePickerEndDate.Name = "dateTimePickerEndDate";
            this.dateTimePickerEndDate.Size = new System.Drawing.Size(150, 20);
            this.dateTimePickerEndDate.TabIndex = 6;
            // 
            // labelEndTime
            // 
            this.labelEndTime.AutoSize = true;
            this.labelEndTime.Location = new System.Drawing.Point(20, 64);
            this.labelEndTime.Name = "labelEndTime";
            this.labelEndTime.Size = new System.Drawing.Size(67, 13);
            this.labelEndTime.TabIndex = 5;
            this.labelEndTime.Text = "<End Time:>";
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
            this.grouper2.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.grouper2.BackgroundGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.grouper2.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Vertical;
            this.grouper2.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(223)))), ((int)(((byte)(223)))));
            this.grouper2.BorderThickness = 1F;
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
            this.grouper2.Location = new System.Drawing.Point(0, 298);
            this.grouper2.Name = "grouper2";
            this.grouper2.Padding = new System.Windows.Forms.Padding(20, 20, 20, 20);
            this.grouper2.RoundBottomLeftCorner = false;
            this.grouper2.RoundBottomRightCorner = false;
            this.grouper2.RoundCorners = 10;
            this.grouper2.RoundTopLeftCorner = false;
            this.grouper2.RoundTopRightCorner = false;
            this.grouper2.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.grouper2.ShadowControl = false;
            this.grouper2.ShadowThickness = 2;
            this.grouper2.Size = new System.Drawing.Size(536, 44);
            this.grouper2.TabIndex = 12;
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
            // grouperDataTimes
            // 
            this.grouperDataTimes.BackgroundColor = System.Drawing.Color.White;
            this.grouperDataTimes.BackgroundGradientColor = System.Drawing.Color.White;
            this.grouperDataTimes.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Diagonal_TL_DR;
            this.grouperDataTimes.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
            this.grouperDataTimes.BorderThickness = 1F;
            this.grouperDataTimes.Controls.Add(this.labelGraphLimitsEndTime);
            this.grouperDataTimes.Controls.Add(this.labelGraphLimitsStartTime);
            this.grouperDataTimes.Controls.Add(this.labelGraphLimits);
            this.grouperDataTimes.Controls.Add(this.labelCurrentGraphEndTime);
            this.grouperDataTimes.Controls.Add(this.labelCurrentGraphStartTime);
            this.grouperDataTimes.Controls.Add(this.labelCurrentGraphLimits);
            this.grouperDataTimes.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
            this.grouperDataTimes.GroupTextBoxColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
            this.grouperDataTimes.GroupTextBoxFullWidth = true;
            this.grouperDataTimes.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
            this.grouperDataTimes.GroupTextBoxHeightOffset = 2;
            this.grouperDataTimes.GroupTextBoxIcon = null;
            this.grouperDataTimes.GroupTextBoxImage = null;
            this.grouperDataTimes.GroupTextBoxPaint = true;
            this.grouperDataTimes.GroupTextBoxTextColor = System.Drawing.Color.White;
            this.grouperDataTimes.GroupTextBoxTitle = "<Graph Time Span>";
            this.grouperDataTimes.GroupTextDescriptionBoxTitle = "Description";
            this.grouperDataTimes.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.Normal;
            this.grouperDataTimes.Location = new System.Drawing.Point(15, 70);
            this.grouperDataTimes.Name = "grouperDataTimes";
            this.grouperDataTimes.Padding = new System.Windows.Forms.Padding(20, 20, 20, 20);
            this.grouperDataTimes.RoundBottomLeftCorner = true;
            this.grouperDataTimes.RoundBottomRightCorner = true;
            this.grouperDataTimes.RoundCorners = 10;
            this.grouperDataTimes.RoundTopLeftCorner = true;
            this.grouperDataTimes.RoundTopRightCorner = true;
            this.grouperDataTimes.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
            this.grouperDataTimes.ShadowControl = true;
            this.grouperDataTimes.ShadowThickness = 2;
            this.grouperDataTimes.Size = new System.Drawing.Size(500, 95);
            this.grouperDataTimes.TabIndex = 13;
            this.grouperDataTimes.Load += new System.EventHandler(this.grouperDataTimes_Load);
            // 
            // labelGraphLimitsEndTime
            // 
            this.labelGraphLimitsEndTime.AutoSize = true;
            this.labelGraphLimitsEndTime.Location = new System.Drawing.Point(335, 35);
            this.labelGraphLimitsEndTime.Name = "labelGraphLimitsEndTime";
            this.labelGraphLimitsEndTime.Size = new System.Drawing.Size(110, 13);
            this.labelGraphLimitsEndTime.TabIndex = 15;
            this.labelGraphLimitsEndTime.Text = "88:88:88 88/88/8888";
            // 
            // labelGraphLimitsStartTime
            // 
            this.labelGraphLimitsStartTime.AutoSize = true;
            this.labelGraphLimitsStartTime.Location = new System.Drawing.Point(185, 35);
            this.labelGraphLimitsStartTime.Name = "labelGraphLimitsStartTime";
            this.labelGraphLimitsStartTime.Size = new System.Drawing.Size(110, 13);
            this.labelGraphLimitsStartTime.TabIndex = 14;
            this.labelGraphLimitsStartTime.Text = "88:88:88 88/88/8888";
            // 
            // labelGraphLimits
            // 
            this.labelGraphLimits.AutoSize = true;
            this.labelGraphLimits.Location = new System.Drawing.Point(20, 35);
            this.labelGraphLimits.Name = "labelGraphLimits";
            this.labelGraphLimits.Size = new System.Drawing.Size(81, 13);
            this.labelGraphLimits.TabIndex = 13;
            this.labelGraphLimits.Text = "<Zoom Limits :>";
            // 
            // labelCurrentGraphEndTime
            // 
            this.labelCurrentGraphEndTime.AutoSize = true;
            this.labelCurrentGraphEndTime.Location = new System.Drawing.Point(335, 65);
            this.labelCurrentGraphEndTime.Name = "labelCurrentGraphEndTime";
            this.labelCurrentGraphEndTime.Size = new System.Drawing.Size(110, 13);
            this.labelCurrentGraphEndTime.TabIndex = 12;
            this.labelCurrentGraphEndTime.Text = "88:88:88 88/88/8888";
            // 
            // labelCurrentGraphStartTime
            // 
            this.labelCurrentGraphStartTime.AutoSize = true;
            this.labelCurrentGraphStartTime.Location = new System.Drawing.Point(185, 65);
            this.labelCurrentGraphStartTime.Name = "labelCurrentGraphStartTime";
            this.labelCurrentGraphStartTime.Size = new System.Drawing.Size(110, 13);
            this.labelCurrentGraphStartTime.TabIndex = 11;
            this.labelCurrentGraphStartTime.Text = "88:88:88 88/88/8888";
            this.labelCurrentGraphStartTime.Click += new System.EventHandler(this.labelDataStartTime_Click);
            // 
            // labelCurrentGraphLimits
            // 
            this.labelCurrentGraphLimits.AutoSize = true;
            this.labelCurrentGraphLimits.Location = new System.Drawing.Point(20, 65);
            this.labelCurrentGraphLimits.Name = "labelCurrentGraphLimits";
            this.labelCurrentGraphLimits.Size = new System.Drawing.Size(120, 13);
            this.labelCurrentGraphLimits.TabIndex = 6;
            this.labelCurrentGraphLimits.Text = "<Current Graph Limits :>";
            // 
            // zoomTimePeriodHeaderGrouper
            // 
            this.zoomTimePeriodHeaderGrouper.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
            this.zoomTimePeriodHeaderGrouper.BackgroundGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
            this.zoomTimePeriodHeaderGrouper.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
            this.zoomTimePeriodHeaderGrouper.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
            this.zoomTimePeriodHeaderGrouper.BorderThickness = 1F;
            this.zoomTimePeriodHeaderGrouper.Dock = System.Windows.Forms.DockStyle.Top;
            this.zoomTimePeriodHeaderGrouper.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
            this.zoomTimePeriodHeaderGrouper.GroupTextBoxColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
            this.zoomTimePeriodHeaderGrouper.GroupTextBoxFullWidth = true;
            this.zoomTimePeriodHeaderGrouper.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
            this.zoomTimePeriodHeaderGrouper.GroupTextBoxHeightOffset = 0;
            this.zoomTimePeriodHeaderGrouper.GroupTextBoxIcon = null;
            this.zoomTimePeriodHeaderGrouper.GroupTextBoxImage = null;
            this.zoomTimePeriodHeaderGrouper.GroupTextBoxPaint = true;
            this.zoomTimePeriodHeaderGrouper.GroupTextBoxTextColor = System.Drawing.Color.White;
            this.zoomTimePeriodHeaderGrouper.GroupTextBoxTitle = "<Zoom Time Period>";
            this.zoomTimePeriodHeaderGrouper.GroupTextDescriptionBoxTitle = "<graph title>";
            this.zoomTimePeriodHeaderGrouper.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.Header;
            this.zoomTimePeriodHeaderGrouper.Location = new System.Drawing.Point(0, 0);
            this.zoomTimePeriodHeaderGrouper.Name = "zoomTimePeriodHeaderGrouper";
            this.zoomTimePeriodHeaderGrouper.Padding = new System.Windows.Forms.Padding(20, 20, 20, 20);
            this.zoomTimePeriodHeaderGrouper.RoundBottomLeftCorner = true;
            this.zoomTimePeriodHeaderGrouper.RoundBottomRightCorner = true;
            this.zoomTimePeriodHeaderGrouper.RoundCorners = 10;
            this.zoomTimePeriodHeaderGrouper.RoundTopLeftCorner = false;
            this.zoomTimePeriodHeaderGrouper.RoundTopRightCorner = false;
            this.zoomTimePeriodHeaderGrouper.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
            this.zoomTimePeriodHeaderGrouper.ShadowControl = true;
            this.zoomTimePeriodHeaderGrouper.ShadowThickness = 2;
            this.zoomTimePeriodHeaderGrouper.Size = new System.Drawing.Size(536, 60);
            this.zoomTimePeriodHeaderGrouper.TabIndex = 11;
            // 
            // FormZoomTimeRegion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(536, 342);
            this.Controls.Add(this.grouperZoomTimesUpdate);
            this.Controls.Add(this.grouper2);
            this.Controls.Add(this.grouperDataTimes);
            this.Controls.Add(this.zoomTimePeriodHeaderGrouper);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormZoomTimeRegion";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "FormZoomTimeRegion";
            this.Load += new System.EventHandler(this.FormZoomTimeRegion_Load);
            this.grouperZoomTimesUpdate.ResumeLayout(false);
            this.grouperZoomTimesUpdate.PerformLayout();
            this.grouper2.ResumeLayout(false);
            this.grouperDataTimes.ResumeLayout(false);
            this.grouperDataTimes.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private CodeVendor.Controls.Grouper grouperZoomTimesUpdate;
        private System.Windows.Forms.DateTimePicker dateTimePickerStartTime;
        private System.Windows.Forms.DateTimePicker dateTimePickerStartDate;
        private System.Windows.Forms.Label labelStartTime;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private CodeVendor.Controls.Grouper grouper2;
        private CodeVendor.Controls.Grouper zoomTimePeriodHeaderGrouper;
        private System.Windows.Forms.DateTimePicker dateTimePickerEndTime;
        private System.Windows.Forms.DateTimePicker dateTimePickerEndDate;
        private System.Windows.Forms.Label labelEndTime;
        private System.Windows.Forms.Label labelCurrentGraphLimits;
        private System.Windows.Forms.Label labelCurrentGraphStartTime;
        private System.Windows.Forms.Label labelCurrentGraphEndTime;
        private CodeVendor.Controls.Grouper grouperDataTimes;
        private System.Windows.Forms.Label labelGraphLimitsEndTime;
        private System.Windows.Forms.Label labelGraphLimitsStartTime;
        private System.Windows.Forms.Label labelGraphLimits;
    }
}
