namespace cyviRel
{
    partial class DataPropertiesCalibrationFSDForm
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
            this.comboBoxUnit = new System.Windows.Forms.ComboBox();
            this.textBoxmAmVRawLow = new System.Windows.Forms.TextBox();
            this.labelmAmVRawLowPrompt = new System.Windows.Forms.Label();
            this.textBoxmAmVRawHigh = new System.Windows.Forms.TextBox();
            this.labelmAmVRawHighPrompt = new System.Windows.Forms.Label();
            this.comboBoxSensorType = new System.Windows.Forms.ComboBox();
            this.labelSensorType = new System.Windows.Forms.Label();
            this.textBoxmAmVEngUnitsLow = new System.Windows.Forms.TextBox();
            this.labelmAmVEngUnitsLowPrompt = new System.Windows.Forms.Label();
            this.textBoxmAmVEngUnitsHigh = new System.Windows.Forms.TextBox();
            this.buttonRestoreTimes = new System.Windows.Forms.Button();
            this.labelmAmVEngUnitsHighPrompt = new System.Windows.Forms.Label();
            this.grouper2 = new CodeVendor.Controls.Grouper();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.grouperDataCalibration = new CodeVendor.Controls.Grouper();
            this.labelDataUnit = new System.Windows.Forms.Label();
            this.labelDatamAmVRawLow = new System.Windows.Forms.Label();
            this.labelDatamAmVRawLowPrompt = new System.Windows.Forms.Label();
            this.labelDatamAmVRawHigh = new System.Windows.Forms.Label();
            this.labelDatamAmVRawHighPrompt = new System.Windows.Forms.Label();
            this.labelDataSensorTypeValue = new System.Windows.Forms.Label();
            this.labelDataSensorType = new System.Windows.Forms.Label();
            this.labelDatamAmVEngUnitsLow = new System.Windows.Forms.Label();
            this.labelDatamAmVEngUnitsLowPrompt = new System.Windows.Forms.Label();
            this.labelDatamAmVEngUnitsHigh = new System.Windows.Forms.Label();
            this.labelDatamAmVEngUnitsHighPrompt = new System.Windows.Forms.Label();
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
            this.grouperDataCalibrationUpdate.Controls.Add(this.comboBoxUnit);
            this.grouperDataCalibrationUpdate.Controls.Add(this.textBoxmAmVRawLow);
            this.grouperDataCalibrationUpdate.Controls.Add(this.labelmAmVRawLowPrompt);
            this.grouperDataCalibrationUpdate.Controls.Add(this.textBoxmAmVRawHigh);
            this.grouperDataCalibrationUpdate.Controls.Add(this.labelmAmVRawHighPrompt);
            this.grouperDataCalibrationUpdate.Controls.Add(this.comboBoxSensorType);
            this.grouperDataCalibrationUpdate.Controls.Add(this.labelSensorType);
            this.grouperDataCalibrationUpdate.Controls.Add(this.textBoxmAmVEngUnitsLow);
            this.grouperDataCalibrationUpdate.Controls.Add(this.labelmAmVEngUnitsLowPrompt);
            this.grouperDataCalibrationUpdate.Controls.Add(this.textBoxmAmVEngUnitsHigh);
            this.grouperDataCalibrationUpdate.Controls.Add(this.buttonRestoreTimes);
            this.grouperDataCalibrationUpdate.Controls.Add(this.labelmAmVEngUnitsHighPrompt);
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
            this.grouperDataCalibrationUpdate.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.Normal;
            this.grouperDataCalibrationUpdate.Location = new System.Drawing.Point(15, 185);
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
            this.grouperDataCalibrationUpdate.Size = new System.Drawing.Size(635, 140);
            this.grouperDataCalibrationUpdate.TabIndex = 14;
            // 
            // comboBoxUnit
            // 
            this.comboBoxUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUnit.FormattingEnabled = true;
            this.comboBoxUnit.Location = new System.Drawing.Point(105, 66);
            this.comboBoxUnit.Name = "comboBoxUnit";
            this.comboBoxUnit.Size = new System.Drawing.Size(121, 21);
            this.comboBoxUnit.TabIndex = 18;
            this.comboBoxUnit.SelectedIndexChanged += new System.EventHandler(this.comboBoxUnit_SelectedIndexChanged);
            // 
            // textBoxmAmVRawLow
            // 
            this.textBoxmAmVRawLow.Location = new System.Drawing.Point(325, 35);
            this.textBoxmAmVRawLow.Name = "textBoxmAmVRawLow";
            this.textBoxmAmVRawLow.Size = new System.Drawing.Size(95, 20);
            this.textBoxmAmVRawLow.TabIndex = 16;
            // 
            // labelmAmVRawLowPrompt
            // 
            this.labelmAmVRawLowPrompt.AutoSize = true;
            this.labelmAmVRawLowPrompt.Location = new System.Drawing.Point(235, 40);
            this.labelmAmVRawLowPrompt.Name = "labelmAmVRawLowPrompt";
            this.labelmAmVRawLowPrompt.Size = new System.Drawing.Size(75, 13);
            this.labelmAmVRawLowPrompt.TabIndex = 15;
            this.labelmAmVRawLowPrompt.Text = "<mAmV Low:>";
            // 
            // textBoxmAmVRawHigh
            // 
            this.textBoxmAmVRawHigh.Location = new System.Drawing.Point(520, 35);
            this.textBoxmAmVRawHigh.Name = "textBoxmAmVRawHigh";
            this.textBoxmAmVRawHigh.Size = new System.Drawing.Size(95, 20);
            this.textBoxmAmVRawHigh.TabIndex = 14;
            // 
            // labelmAmVRawHighPrompt
            // 
            this.labelmAmVRawHighPrompt.AutoSize = true;
            this.labelmAmVRawHighPrompt.Location = new System.Drawing.Point(425, 40);
            this.labelmAmVRawHighPrompt.Name = "labelmAmVRawHighPrompt";
            this.labelmAmVRawHighPrompt.Size = new System.Drawing.Size(77, 13);
            this.labelmAmVRawHighPrompt.TabIndex = 13;
            this.labelmAmVRawHighPrompt.Text = "<mAmV High:>";
            // 
            // comboBoxSensorType
            // 
            this.comboBoxSensorType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSensorType.FormattingEnabled = true;
            this.comboBoxSensorType.Location = new System.Drawing.Point(105, 35);
            this.comboBoxSensorType.Name = "comboBoxSensorType";
            this.comboBoxSensorType.Size = new System.Drawing.Size(121, 21);
            this.comboBoxSensorType.TabIndex = 12;
            this.comboBoxSensorType.SelectedIndexChanged += new System.EventHandler(this.comboBoxSensorType_SelectedIndexChanged);
            // 
            // labelSensorType
            // 
            this.labelSensorType.AutoSize = true;
            this.labelSensorType.Location = new System.Drawing.Point(15, 40);
            this.labelSensorType.Name = "labelSensorType";
            this.labelSensorType.Size = new System.Drawing.Size(55, 13);
            this.labelSensorType.TabIndex = 11;
            this.labelSensorType.Text = "<Sensor:>";
            // 
            // textBoxmAmVEngUnitsLow
            // 
            this.textBoxmAmVEngUnitsLow.Location = new System.Drawing.Point(325, 65);
            this.textBoxmAmVEngUnitsLow.Name = "textBoxmAmVEngUnitsLow";
            this.textBoxmAmVEngUnitsLow.Size = new System.Drawing.Size(95, 20);
            this.textBoxmAmVEngUnitsLow.TabIndex = 5;
            // 
            // labelmAmVEngUnitsLowPrompt
            // 
            this.labelmAmVEngUnitsLowPrompt.AutoSize = true;
            this.labelmAmVEngUnitsLowPrompt.Location = new System.Drawing.Point(235, 70);
            this.labelmAmVEngUnitsLowPrompt.Name = "labelmAmVEngUnitsLowPrompt";
            this.labelmAmVEngUnitsLowPrompt.Size = new System.Drawing.Size(42, 13);
            this.labelmAmVEngUnitsLowPrompt.TabIndex = 4;
            this.labelmAmVEngUnitsLowPrompt.Text = "<Low:>";
            // 
            // textBoxmAmVEngUnitsHigh
            // 
            this.textBoxmAmVEngUnitsHigh.Location = new System.Drawing.Point(520, 65);
            this.textBoxmAmVEngUnitsHigh.Name = "textBoxmAmVEngUnitsHigh";
            this.textBoxmAmVEngUnitsHigh.Size = new System.Drawing.Size(95, 20);
            this.textBoxmAmVEngUnitsHigh.TabIndex = 3;
            // 
            // buttonRestoreTimes
            // 
            this.buttonRestoreTimes.Location = new System.Drawing.Point(450, 100);
            this.buttonRestoreTimes.Name = "buttonRestoreTimes";
            this.buttonRestoreTimes.Size = new System.Drawing.Size(165, 23);
            this.buttonRestoreTimes.TabIndex = 10;
            this.buttonRestoreTimes.Text = "<Restore Original Values>";
            this.buttonRestoreTimes.UseVisualStyleBackColor = true;
            this.buttonRestoreTimes.Click += new System.EventHandler(this.buttonRestoreTimes_Click);
            // 
            // labelmAmVEngUnitsHighPrompt
            // 
            this.labelmAmVEngUnitsHighPrompt.AutoSize = true;
            this.labelmAmVEngUnitsHighPrompt.Location = new System.Drawing.Point(425, 70);
            this.labelmAmVEngUnitsHighPrompt.Name = "labelmAmVEngUnitsHighPrompt";
            this.labelmAmVEngUnitsHighPrompt.Size = new System.Drawing.Size(44, 13);
            this.labelmAmVEngUnitsHighPrompt.TabIndex = 2;
            this.labelmAmVEngUnitsHighPrompt.Text = "<High:>";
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
            this.grouper2.Location = new System.Drawing.Point(0, 337);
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
            this.grouper2.Size = new System.Drawing.Size(664, 44);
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
            this.buttonCancel.Location = new System.Drawing.Point(575, 10);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "<Cancel>";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(490, 10);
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
            this.grouperDataCalibration.Controls.Add(this.labelDataUnit);
            this.grouperDataCalibration.Controls.Add(this.labelDatamAmVRawLow);
            this.grouperDataCalibration.Controls.Add(this.labelDatamAmVRawLowPrompt);
            this.grouperDataCalibration.Controls.Add(this.labelDatamAmVRawHigh);
            this.grouperDataCalibration.Controls.Add(this.labelDatamAmVRawHighPrompt);
            this.grouperDataCalibration.Controls.Add(this.labelDataSensorTypeValue);
            this.grouperDataCalibration.Controls.Add(this.labelDataSensorType);
            this.grouperDataCalibration.Controls.Add(this.labelDatamAmVEngUnitsLow);
            this.grouperDataCalibration.Controls.Add(this.labelDatamAmVEngUnitsLowPrompt);
            this.grouperDataCalibration.Controls.Add(this.labelDatamAmVEngUnitsHigh);
            this.grouperDataCalibration.Controls.Add(this.labelDatamAmVEngUnitsHighPrompt);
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
            this.grouperDataCalibration.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.Normal;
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
            this.grouperDataCalibration.Size = new System.Drawing.Size(635, 100);
            this.grouperDataCalibration.TabIndex = 13;
            // 
            // labelDataUnit
            // 
            this.labelDataUnit.AutoSize = true;
            this.labelDataUnit.Location = new System.Drawing.Point(105, 65);
            this.labelDataUnit.Name = "labelDataUnit";
            this.labelDataUnit.Size = new System.Drawing.Size(38, 13);
            this.labelDataUnit.TabIndex = 19;
            this.labelDataUnit.Text = "<Unit>";
            // 
            // labelDatamAmVRawLow
            // 
            this.labelDatamAmVRawLow.AutoSize = true;
            this.labelDatamAmVRawLow.Location = new System.Drawing.Point(325, 35);
            this.labelDatamAmVRawLow.Name = "labelDatamAmVRawLow";
            this.labelDatamAmVRawLow.Size = new System.Drawing.Size(37, 13);
            this.labelDatamAmVRawLow.TabIndex = 19;
            this.labelDatamAmVRawLow.Text = "xxxxxx";
            // 
            // labelDatamAmVRawLowPrompt
            // 
            this.labelDatamAmVRawLowPrompt.AutoSize = true;
            this.labelDatamAmVRawLowPrompt.Location = new System.Drawing.Point(235, 35);
            this.labelDatamAmVRawLowPrompt.Name = "labelDatamAmVRawLowPrompt";
            this.labelDatamAmVRawLowPrompt.Size = new System.Drawing.Size(75, 13);
            this.labelDatamAmVRawLowPrompt.TabIndex = 18;
            this.labelDatamAmVRawLowPrompt.Text = "<mAmV Low:>";
            // 
            // labelDatamAmVRawHigh
            // 
            this.labelDatamAmVRawHigh.AutoSize = true;
            this.labelDatamAmVRawHigh.Location = new System.Drawing.Point(520, 35);
            this.labelDatamAmVRawHigh.Name = "labelDatamAmVRawHigh";
            this.labelDatamAmVRawHigh.Size = new System.Drawing.Size(37, 13);
            this.labelDatamAmVRawHigh.TabIndex = 17;
            this.labelDatamAmVRawHigh.Text = "xxxxxx";
            // 
            // labelDatamAmVRawHighPrompt
            // 
            this.labelDatamAmVRawHighPrompt.AutoSize = true;
            this.labelDatamAmVRawHighPrompt.Location = new System.Drawing.Point(425, 35);
            this.labelDatamAmVRawHighPrompt.Name = "labelDatamAmVRawHighPrompt";
            this.labelDatamAmVRawHighPrompt.Size = new System.Drawing.Size(77, 13);
            this.labelDatamAmVRawHighPrompt.TabIndex = 16;
            this.labelDatamAmVRawHighPrompt.Text = "<mAmV High:>";
            // 
            // labelDataSensorTypeValue
            // 
            this.labelDataSensorTypeValue.AutoSize = true;
            this.labelDataSensorTypeValue.Location = new System.Drawing.Point(105, 30);
            this.labelDataSensorTypeValue.Name = "labelDataSensorTypeValue";
            this.labelDataSensorTypeValue.Size = new System.Drawing.Size(50, 13);
            this.labelDataSensorTypeValue.TabIndex = 15;
            this.labelDataSensorTypeValue.Text = "<sensor>";
            // 
            // labelDataSensorType
            // 
            this.labelDataSensorType.AutoSize = true;
            this.labelDataSensorType.Location = new System.Drawing.Point(15, 30);
            this.labelDataSensorType.Name = "labelDataSensorType";
            this.labelDataSensorType.Size = new System.Drawing.Size(55, 13);
            this.labelDataSensorType.TabIndex = 14;
            this.labelDataSensorType.Text = "<Sensor:>";
            // 
            // labelDatamAmVEngUnitsLow
            // 
            this.labelDatamAmVEngUnitsLow.AutoSize = true;
            this.labelDatamAmVEngUnitsLow.Location = new System.Drawing.Point(325, 65);
            this.labelDatamAmVEngUnitsLow.Name = "labelDatamAmVEngUnitsLow";
            this.labelDatamAmVEngUnitsLow.Size = new System.Drawing.Size(37, 13);
            this.labelDatamAmVEngUnitsLow.TabIndex = 13;
            this.labelDatamAmVEngUnitsLow.Text = "xxxxxx";
            // 
            // labelDatamAmVEngUnitsLowPrompt
            // 
            this.labelDatamAmVEngUnitsLowPrompt.AutoSize = true;
            this.labelDatamAmVEngUnitsLowPrompt.Location = new System.Drawing.Point(235, 65);
            this.labelDatamAmVEngUnitsLowPrompt.Name = "labelDatamAmVEngUnitsLowPrompt";
            this.labelDatamAmVEngUnitsLowPrompt.Size = new System.Drawing.Size(42, 13);
            this.labelDatamAmVEngUnitsLowPrompt.TabIndex = 12;
            this.labelDatamAmVEngUnitsLowPrompt.Text = "<Low:>";
            // 
            // labelDatamAmVEngUnitsHigh
            // 
            this.labelDatamAmVEngUnitsHigh.AutoSize = true;
            this.labelDatamAmVEngUnitsHigh.Location = new System.Drawing.Point(520, 65);
            this.labelDatamAmVEngUnitsHigh.Name = "labelDatamAmVEngUnitsHigh";
            this.labelDatamAmVEngUnitsHigh.Size = new System.Drawing.Size(37, 13);
            this.labelDatamAmVEngUnitsHigh.TabIndex = 11;
            this.labelDatamAmVEngUnitsHigh.Text = "xxxxxx";
            // 
            // labelDatamAmVEngUnitsHighPrompt
            // 
            this.labelDatamAmVEngUnitsHighPrompt.AutoSize = true;
            this.labelDatamAmVEngUnitsHighPrompt.Location = new System.Drawing.Point(425, 65);
            this.labelDatamAmVEngUnitsHighPrompt.Name = "labelDatamAmVEngUnitsHighPrompt";
            this.labelDatamAmVEngUnitsHighPrompt.Size = new System.Drawing.Size(44, 13);
            this.labelDatamAmVEngUnitsHighPrompt.TabIndex = 6;
            this.labelDatamAmVEngUnitsHighPrompt.Text = "<High:>";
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
            this.dataPropertiesCalibrationHeaderGrouper.GroupTextBoxTitle = "<Data Properties - 4-20mA Calibration>";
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
            this.dataPropertiesCalibrationHeaderGrouper.Size = new System.Drawing.Size(664, 60);
            this.dataPropertiesCalibrationHeaderGrouper.TabIndex = 11;
            // 
            // DataPropertiesCalibrationFSDForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(664, 381);
            this.Controls.Add(this.grouperDataCalibrationUpdate);
            this.Controls.Add(this.grouper2);
            this.Controls.Add(this.grouperDataCalibration);
            this.Controls.Add(this.dataPropertiesCalibrationHeaderGrouper);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DataPropertiesCalibrationFSDForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "DataPropertiesCalibrationFSDForm";
            this.Load += new System.EventHandler(this.DataPropertiesCalibrationFSDForm_Load);
            this.grouperDataCalibrationUpdate.ResumeLayout(false);
            this.grouperDataCalibrationUpdate.PerformLayout();
            this.grouper2.ResumeLayout(false);
            this.grouperDataCalibration.ResumeLayout(false);
            this.grouperDataCalibration.PerformLayout();
            this.ResumeLayout(false);
        }

        private CodeVendor.Controls.Grouper grouperDataCalibrationUpdate;
        private System.Windows.Forms.Label labelmAmVEngUnitsHighPrompt;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private CodeVendor.Controls.Grouper grouper2;
        private System.Windows.Forms.Label labelDatamAmVEngUnitsHigh;
        private CodeVendor.Controls.Grouper grouperDataCalibration;
        private System.Windows.Forms.Button buttonRestoreTimes;
        private System.Windows.Forms.Label labelDatamAmVEngUnitsHighPrompt;
        private CodeVendor.Controls.Grouper dataPropertiesCalibrationHeaderGrouper;
        private System.Windows.Forms.TextBox textBoxmAmVEngUnitsHigh;
        private System.Windows.Forms.Label labelDatamAmVEngUnitsLowPrompt;
        private System.Windows.Forms.TextBox textBoxmAmVEngUnitsLow;
        private System.Windows.Forms.Label labelmAmVEngUnitsLowPrompt;
        private System.Windows.Forms.Label labelDatamAmVEngUnitsLow;
        private System.Windows.Forms.ComboBox comboBoxSensorType;
        private System.Windows.Forms.Label labelSensorType;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Label labelDataSensorTypeValue;
        private System.Windows.Forms.Label labelDataSensorType;
        private System.Windows.Forms.Label labelDatamAmVRawLow;
        private System.Windows.Forms.Label labelDatamAmVRawLowPrompt;
        private System.Windows.Forms.Label labelDatamAmVRawHigh;
        private System.Windows.Forms.Label labelDatamAmVRawHighPrompt;
        private System.Windows.Forms.TextBox textBoxmAmVRawLow;
        private System.Windows.Forms.Label labelmAmVRawLowPrompt;
        private System.Windows.Forms.TextBox textBoxmAmVRawHigh;
        private System.Windows.Forms.Label labelmAmVRawHighPrompt;
        private System.Windows.Forms.ComboBox comboBoxUnit;
        private System.Windows.Forms.Label labelDataUnit;
    }
}
