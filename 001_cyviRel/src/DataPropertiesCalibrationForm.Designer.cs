namespace cyviRel
{
    partial class DataPropertiesCalibrationForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.grouperDataCalibrationUpdate = new CodeVendor.Controls.Grouper();
            this.labelRegister = new System.Windows.Forms.Label();
            this.registerListViewEx = new CustomListView.ListViewEx();
            this.comboBoxSensorType = new System.Windows.Forms.ComboBox();
            this.labelSensorType = new System.Windows.Forms.Label();
            this.textBoxOffset = new System.Windows.Forms.TextBox();
            this.labelOffet = new System.Windows.Forms.Label();
            this.textBoxUnitsPulse = new System.Windows.Forms.TextBox();
            this.buttonRestoreTimes = new System.Windows.Forms.Button();
            this.labelUnitsPulse = new System.Windows.Forms.Label();
            this.grouper2 = new CodeVendor.Controls.Grouper();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.grouperDataCalibration = new CodeVendor.Controls.Grouper();
            this.labelDataRegisterPrompt = new System.Windows.Forms.Label();
            this.dataRegisterListViewEx = new CustomListView.ListViewEx();
            this.labelDataSensorTypeValue = new System.Windows.Forms.Label();
            this.labelDataSensorType = new System.Windows.Forms.Label();
            this.labelDataOffset = new System.Windows.Forms.Label();
            this.labelDataOffsetPrompt = new System.Windows.Forms.Label();
            this.labelDataUnitsPulse = new System.Windows.Forms.Label();
            this.labelDataUnitsPulsePrompt = new System.Windows.Forms.Label();
            this.dataPropertiesCalibrationHeaderGrouper = new CodeVendor.Controls.Grouper();
            this.grouperDataCalibrationUpdate.SuspendLayout();
            this.grouper2.SuspendLayout();
            this.grouperDataCalibration.SuspendLayout();
            this.SuspendLayout();
            // 
            // grouperDataCalibrationUpdate
            // 
            this.grouperDataCalibrationUpdate.BackgroundColor = System.Drawing.Color.White;
            this.grouperDataCalibrationUpdate.BackgroundGradientColor = System.Drawing.Color.White;
            this.grouperDataCalibrationUpdate.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.None;
            this.grouperDataCalibrationUpdate.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(72)))), ((int)(((byte)(117)))));
            this.grouperDataCalibrationUpdate.BorderThickness = 1F;
            this.grouperDataCalibrationUpdate.Controls.Add(this.labelRegister);
            this.grouperDataCalibrationUpdate.Controls.Add(this.registerListViewEx);
            this.grouperDataCalibrationUpdate.Controls.Add(this.comboBoxSensorType);
            this.grouperDataCalibrationUpdate.Controls.Add(this.labelSensorType);
            this.grouperDataCalibrationUpdate.Controls.Add(this.textBoxOffset);
            this.grouperDataCalibrationUpdate.Controls.Add(this.labelOffet);
            this.grouperDataCalibrationUpdate.Controls.Add(this.textBoxUnitsPulse);
            this.grouperDataCalibrationUpdate.Controls.Add(this.buttonRestoreTimes);
            this.grouperDataCalibrationUpdate.Controls.Add(this.labelUnitsPulse);
            this.grouperDataCalibrationUpdate.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
            this.grouperDataCalibrationUpdate.GroupTextBoxColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(72)))), ((int)(((byte)(117)))));
            this.grouperDataCalibrationUpdate.GroupTextBoxFullWidth = true;
            this.grouperDataCalibrationUpdate.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
            this.grouperDataCalibrationUpdate.GroupTextBoxHeightOffset = 2;
            this.grouperDataCalibrationUpdate.GroupTextBoxIcon = null;
            this.grouperDataCalibrationUpdate.GroupTextBoxImage = null;
            this.grouperDataCalibrationUpdate.GroupTextBoxPaint = true;
            this.grouperDataCalibrationUpdate.GroupTextBoxTextColor = System.Drawing.Color.White;
            this.grouperDataCalibrationUpdate.GroupTextBoxTitle = "<Current Data Calibration>";
            this.grouperDataCalibrationUpdate.GroupTextDescriptionBoxTitle = "Description";
            this.grouperDataCalibrationUpdate.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.GroupBox;
            this.grouperDataCalibrationUpdate.Location = new System.Drawing.Point(15, 225);
            this.grouperDataCalibrationUpdate.Name = "grouperDataCalibrationUpdate";
            this.grouperDataCalibrationUpdate.Padding = new System.Windows.Forms.Padding(20);
            this.grouperDataCalibrationUpdate.RoundBottomLeftCorner = true;
            this.grouperDataCalibrationUpdate.RoundBottomRightCorner = true;
            this.grouperDataCalibrationUpdate.RoundCorners = 10;
            this.grouperDataCalibrationUpdate.RoundTopLeftCorner = true;
            this.grouperDataCalibrationUpdate.RoundTopRightCorner = true;
            this.grouperDataCalibrationUpdate.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
            this.grouperDataCalibrationUpdate.ShadowControl = true;
            this.grouperDataCalibrationUpdate.ShadowThickness = 2;
            this.grouperDataCalibrationUpdate.Size = new System.Drawing.Size(530, 155);
            this.grouperDataCalibrationUpdate.TabIndex = 14;
            // 
            // labelRegister
            // 
            this.labelRegister.AutoSize = true;
            this.labelRegister.Location = new System.Drawing.Point(20, 115);
            this.labelRegister.Name = "labelRegister";
            this.labelRegister.Size = new System.Drawing.Size(61, 13);
            this.labelRegister.TabIndex = 14;
            this.labelRegister.Text = "<Register:>";
            // 
            // registerListViewEx
            // 
            this.registerListViewEx.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.registerListViewEx.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F);
            this.registerListViewEx.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.registerListViewEx.Location = new System.Drawing.Point(150, 115);
            this.registerListViewEx.Name = "registerListViewEx";
            this.registerListViewEx.OwnerDraw = true;
            this.registerListViewEx.Size = new System.Drawing.Size(375, 30);
            this.registerListViewEx.TabIndex = 13;
            this.registerListViewEx.UseCompatibleStateImageBehavior = false;
            this.registerListViewEx.View = System.Windows.Forms.View.Details;
            // 
            // comboBoxSensorType
            // 
            this.comboBoxSensorType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSensorType.FormattingEnabled = true;
            this.comboBoxSensorType.Location = new System.Drawing.Point(150, 31);
            this.comboBoxSensorType.Name = "comboBoxSensorType";
            this.comboBoxSensorType.Size = new System.Drawing.Size(121, 21);
            this.comboBoxSensorType.TabIndex = 12;
            // 
            // labelSensorType
            // 
            this.labelSensorType.AutoSize = true;
            this.labelSensorType.Location = new System.Drawing.Point(20, 35);
            this.labelSensorType.Name = "labelSensorType";
            this.labelSensorType.Size = new System.Drawing.Size(55, 13);
            this.labelSensorType.TabIndex = 11;
            this.labelSensorType.Text = "<Sensor:>";
            // 
            // textBoxOffset
            // 
            this.textBoxOffset.Location = new System.Drawing.Point(150, 85);
            this.textBoxOffset.Name = "textBoxOffset";
            this.textBoxOffset.Size = new System.Drawing.Size(115, 20);
            this.textBoxOffset.TabIndex = 5;
            // 
            // labelOffet
            // 
            this.labelOffet.AutoSize = true;
            this.labelOffet.Location = new System.Drawing.Point(20, 89);
            this.labelOffet.Name = "labelOffet";
            this.labelOffet.Size = new System.Drawing.Size(50, 13);
            this.labelOffet.TabIndex = 4;
            this.labelOffet.Text = "<Offset:>";
            // 
            // textBoxUnitsPulse
            // 
            this.textBoxUnitsPulse.Location = new System.Drawing.Point(150, 60);
            this.textBoxUnitsPulse.Name = "textBoxUnitsPulse";
            this.textBoxUnitsPulse.Size = new System.Drawing.Size(115, 20);
            this.textBoxUnitsPulse.TabIndex = 3;
            // 
            // buttonRestoreTimes
            // 
            this.buttonRestoreTimes.Location = new System.Drawing.Point(345, 80);
            this.buttonRestoreTimes.Name = "buttonRestoreTimes";
            this.buttonRestoreTimes.Size = new System.Drawing.Size(165, 23);
            this.buttonRestoreTimes.TabIndex = 10;
            this.buttonRestoreTimes.Text = "<Restore Original Values>";
            this.buttonRestoreTimes.UseVisualStyleBackColor = true;
            this.buttonRestoreTimes.Click += new System.EventHandler(this.buttonRestoreTimes_Click);
            // 
            // labelUnitsPulse
            // 
            this.labelUnitsPulse.AutoSize = true;
            this.labelUnitsPulse.Location = new System.Drawing.Point(20, 62);
            this.labelUnitsPulse.Name = "labelUnitsPulse";
            this.labelUnitsPulse.Size = new System.Drawing.Size(93, 13);
            this.labelUnitsPulse.TabIndex = 2;
            this.labelUnitsPulse.Text = "<Units per Pulse:>";
            // 
            // grouper2
            // 
            this.grouper2.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.grouper2.BackgroundGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.grouper2.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Vertical;
            this.grouper2.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(223)))), ((int)(((byte)(223)))));
            this.grouper2.BorderThickness = 1F;
            this.grouper2.Controls.Add(this.buttonSave);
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
            this.grouper2.Location = new System.Drawing.Point(0, 388);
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
            this.grouper2.Size = new System.Drawing.Size(558, 44);
            this.grouper2.TabIndex = 12;
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(15, 10);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(75, 23);
            this.buttonSave.TabIndex = 4;
            this.buttonSave.Text = "<Save>";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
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
            // grouperDataCalibration
            // 
            this.grouperDataCalibration.BackgroundColor = System.Drawing.Color.White;
            this.grouperDataCalibration.BackgroundGradientColor = System.Drawing.Color.White;
            this.grouperDataCalibration.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.None;
            this.grouperDataCalibration.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(72)))), ((int)(((byte)(117)))));
            this.grouperDataCalibration.BorderThickness = 1F;
            this.grouperDataCalibration.Controls.Add(this.labelDataRegisterPrompt);
            this.grouperDataCalibration.Controls.Add(this.dataRegisterListViewEx);
            this.grouperDataCalibration.Controls.Add(this.labelDataSensorTypeValue);
            this.grouperDataCalibration.Controls.Add(this.labelDataSensorType);
            this.grouperDataCalibration.Controls.Add(this.labelDataOffset);
            this.grouperDataCalibration.Controls.Add(this.labelDataOffsetPrompt);
            this.grouperDataCalibration.Controls.Add(this.labelDataUnitsPulse);
            this.grouperDataCalibration.Controls.Add(this.labelDataUnitsPulsePrompt);
            this.grouperDataCalibration.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
            this.grouperDataCalibration.GroupTextBoxColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(72)))), ((int)(((byte)(117)))));
            this.grouperDataCalibration.GroupTextBoxFullWidth = true;
            this.grouperDataCalibration.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
            this.grouperDataCalibration.GroupTextBoxHeightOffset = 2;
            this.grouperDataCalibration.GroupTextBoxIcon = null;
            this.grouperDataCalibration.GroupTextBoxImage = null;
            this.grouperDataCalibration.GroupTextBoxPaint = true;
            this.grouperDataCalibration.GroupTextBoxTextColor = System.Drawing.Color.White;
            this.grouperDataCalibration.GroupTextBoxTitle = "<Original Data Calibration>";
            this.grouperDataCalibration.GroupTextDescriptionBoxTitle = "Description";
            this.grouperDataCalibration.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.GroupBox;
            this.grouperDataCalibration.Location = new System.Drawing.Point(15, 70);
            this.grouperDataCalibration.Name = "grouperDataCalibration";
            this.grouperDataCalibration.Padding = new System.Windows.Forms.Padding(20);
            this.grouperDataCalibration.RoundBottomLeftCorner = true;
            this.grouperDataCalibration.RoundBottomRightCorner = true;
            this.grouperDataCalibration.RoundCorners = 10;
            this.grouperDataCalibration.RoundTopLeftCorner = true;
            this.grouperDataCalibration.RoundTopRightCorner = true;
            this.grouperDataCalibration.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
            this.grouperDataCalibration.ShadowControl = true;
            this.grouperDataCalibration.ShadowThickness = 2;
            this.grouperDataCalibration.Size = new System.Drawing.Size(530, 145);
            this.grouperDataCalibration.TabIndex = 13;
            // 
            // labelDataRegisterPrompt
            // 
            this.labelDataRegisterPrompt.AutoSize = true;
            this.labelDataRegisterPrompt.Location = new System.Drawing.Point(20, 110);
            this.labelDataRegisterPrompt.Name = "labelDataRegisterPrompt";
            this.labelDataRegisterPrompt.Size = new System.Drawing.Size(61, 13);
            this.labelDataRegisterPrompt.TabIndex = 17;
            this.labelDataRegisterPrompt.Text = "<Register:>";
            // 
            // dataRegisterListViewEx
            // 
            this.dataRegisterListViewEx.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataRegisterListViewEx.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F);
            this.dataRegisterListViewEx.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.dataRegisterListViewEx.Location = new System.Drawing.Point(150, 110);
            this.dataRegisterListViewEx.Name = "dataRegisterListViewEx";
            this.dataRegisterListViewEx.OwnerDraw = true;
            this.dataRegisterListViewEx.Size = new System.Drawing.Size(375, 25);
            this.dataRegisterListViewEx.TabIndex = 16;
            this.dataRegisterListViewEx.UseCompatibleStateImageBehavior = false;
            this.dataRegisterListViewEx.View = System.Windows.Forms.View.Details;
            // 
            // labelDataSensorTypeValue
            // 
            this.labelDataSensorTypeValue.AutoSize = true;
            this.labelDataSensorTypeValue.Location = new System.Drawing.Point(150, 30);
            this.labelDataSensorTypeValue.Name = "labelDataSensorTypeValue";
            this.labelDataSensorTypeValue.Size = new System.Drawing.Size(35, 13);
            this.labelDataSensorTypeValue.TabIndex = 15;
            this.labelDataSensorTypeValue.Text = "label1";
            // 
            // labelDataSensorType
            // 
            this.labelDataSensorType.AutoSize = true;
            this.labelDataSensorType.Location = new System.Drawing.Point(20, 30);
            this.labelDataSensorType.Name = "labelDataSensorType";
            this.labelDataSensorType.Size = new System.Drawing.Size(55, 13);
            this.labelDataSensorType.TabIndex = 14;
            this.labelDataSensorType.Text = "<Sensor:>";
            // 
            // labelDataOffset
            // 
            this.labelDataOffset.AutoSize = true;
            this.labelDataOffset.Location = new System.Drawing.Point(150, 84);
            this.labelDataOffset.Name = "labelDataOffset";
            this.labelDataOffset.Size = new System.Drawing.Size(37, 13);
            this.labelDataOffset.TabIndex = 13;
            this.labelDataOffset.Text = "xxxxxx";
            // 
            // labelDataOffsetPrompt
            // 
            this.labelDataOffsetPrompt.AutoSize = true;
            this.labelDataOffsetPrompt.Location = new System.Drawing.Point(20, 84);
            this.labelDataOffsetPrompt.Name = "labelDataOffsetPrompt";
            this.labelDataOffsetPrompt.Size = new System.Drawing.Size(50, 13);
            this.labelDataOffsetPrompt.TabIndex = 12;
            this.labelDataOffsetPrompt.Text = "<Offset:>";
            // 
            // labelDataUnitsPulse
            // 
            this.labelDataUnitsPulse.AutoSize = true;
            this.labelDataUnitsPulse.Location = new System.Drawing.Point(150, 57);
            this.labelDataUnitsPulse.Name = "labelDataUnitsPulse";
            this.labelDataUnitsPulse.Size = new System.Drawing.Size(37, 13);
            this.labelDataUnitsPulse.TabIndex = 11;
            this.labelDataUnitsPulse.Text = "xxxxxx";
            // 
            // labelDataUnitsPulsePrompt
            // 
            this.labelDataUnitsPulsePrompt.AutoSize = true;
            this.labelDataUnitsPulsePrompt.Location = new System.Drawing.Point(20, 57);
            this.labelDataUnitsPulsePrompt.Name = "labelDataUnitsPulsePrompt";
            this.labelDataUnitsPulsePrompt.Size = new System.Drawing.Size(93, 13);
            this.labelDataUnitsPulsePrompt.TabIndex = 6;
            this.labelDataUnitsPulsePrompt.Text = "<Units per Pulse:>";
            // 
            // dataPropertiesCalibrationHeaderGrouper
            // 
            this.dataPropertiesCalibrationHeaderGrouper.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(72)))), ((int)(((byte)(117)))));
            this.dataPropertiesCalibrationHeaderGrouper.BackgroundGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
            this.dataPropertiesCalibrationHeaderGrouper.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
            this.dataPropertiesCalibrationHeaderGrouper.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(72)))), ((int)(((byte)(117)))));
            this.dataPropertiesCalibrationHeaderGrouper.BorderThickness = 1F;
            this.dataPropertiesCalibrationHeaderGrouper.Dock = System.Windows.Forms.DockStyle.Top;
            this.dataPropertiesCalibrationHeaderGrouper.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
            this.dataPropertiesCalibrationHeaderGrouper.GroupTextBoxColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(72)))), ((int)(((byte)(117)))));
            this.dataPropertiesCalibrationHeaderGrouper.GroupTextBoxFullWidth = true;
            this.dataPropertiesCalibrationHeaderGrouper.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(72)))), ((int)(((byte)(117)))));
            this.dataPropertiesCalibrationHeaderGrouper.GroupTextBoxHeightOffset = 0;
            this.dataPropertiesCalibrationHeaderGrouper.GroupTextBoxIcon = null;
            this.dataPropertiesCalibrationHeaderGrouper.GroupTextBoxImage = null;
            this.dataPropertiesCalibrationHeaderGrouper.GroupTextBoxPaint = true;
            this.dataPropertiesCalibrationHeaderGrouper.GroupTextBoxTextColor = System.Drawing.Color.White;
            this.dataPropertiesCalibrationHeaderGrouper.GroupTextBoxTitle = "<Data Properties - Digital Calibration>";
            this.dataPropertiesCalibrationHeaderGrouper.GroupTextDescriptionBoxTitle = "<graph title>";
            this.dataPropertiesCalibrationHeaderGrouper.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.Header;
            this.dataPropertiesCalibrationHeaderGrouper.Location = new System.Drawing.Point(0, 0);
            this.dataPropertiesCalibrationHeaderGrouper.Name = "dataPropertiesCalibrationHeaderGrouper";
            this.dataPropertiesCalibrationHeaderGrouper.Padding = new System.Windows.Forms.Padding(20);
            this.dataPropertiesCalibrationHeaderGrouper.RoundBottomLeftCorner = true;
            this.dataPropertiesCalibrationHeaderGrouper.RoundBottomRightCorner = true;
            this.dataPropertiesCalibrationHeaderGrouper.RoundCorners = 10;
            this.dataPropertiesCalibrationHeaderGrouper.RoundTopLeftCorner = false;
            this.dataPropertiesCalibrationHeaderGrouper.RoundTopRightCorner = false;
            this.dataPropertiesCalibrationHeaderGrouper.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
            this.dataPropertiesCalibrationHeaderGrouper.ShadowControl = true;
            this.dataPropertiesCalibrationHeaderGrouper.ShadowThickness = 2;
            this.dataPropertiesCalibrationHeaderGrouper.Size = new System.Drawing.Size(558, 60);
            this.dataPropertiesCalibrationHeaderGrouper.TabIndex = 11;
            // 
            // DataPropertiesCalibrationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(558, 432);
            this.Controls.Add(this.grouperDataCalibrationUpdate);
            this.Controls.Add(this.grouper2);
            this.Controls.Add(this.grouperDataCalibration);
            this.Controls.Add(this.dataPropertiesCalibrationHeaderGrouper);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DataPropertiesCalibrationForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "DataPropertiesCalibrationForm";
            this.Load += new System.EventHandler(this.DataPropertiesCalibrationForm_Load);
            this.grouperDataCalibrationUpdate.ResumeLayout(false);
            this.grouperDataCalibrationUpdate.PerformLayout();
            this.grouper2.ResumeLayout(false);
            this.grouperDataCalibration.ResumeLayout(false);
            this.grouperDataCalibration.PerformLayout();
            this.ResumeLayout(false);

        }

        private CodeVendor.Controls.Grouper grouperDataCalibrationUpdate;
        private System.Windows.Forms.Label labelUnitsPulse;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private CodeVendor.Controls.Grouper grouper2;
        private System.Windows.Forms.Label labelDataUnitsPulse;
        private CodeVendor.Controls.Grouper grouperDataCalibration;
        private System.Windows.Forms.Button buttonRestoreTimes;
        private System.Windows.Forms.Label labelDataUnitsPulsePrompt;
        private CodeVendor.Controls.Grouper dataPropertiesCalibrationHeaderGrouper;
        private System.Windows.Forms.TextBox textBoxUnitsPulse;
        private System.Windows.Forms.Label labelDataOffsetPrompt;
        private System.Windows.Forms.TextBox textBoxOffset;
        private System.Windows.Forms.Label labelOffet;
        private System.Windows.Forms.Label labelDataOffset;
        private System.Windows.Forms.ComboBox comboBoxSensorType;
        private System.Windows.Forms.Label labelSensorType;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Label labelDataSensorTypeValue;
        private System.Windows.Forms.Label labelDataSensorType;
        private CustomListView.ListViewEx registerListViewEx;
        private System.Windows.Forms.Label labelRegister;
        private System.Windows.Forms.Label labelDataRegisterPrompt;
        private CustomListView.ListViewEx dataRegisterListViewEx;
    }
}
