/*
 * Lets the user pick an export format and an export time period, and hands both back through the
 * public ExportType and ExportPeriod fields. The constructor stores the caller's default format
 * and the GCR flag, and presets the period to visible data. The Load handler then fills the combo
 * box and the localized texts from those values and checks the matching radio button. OK copies
 * the combo box index and the checked radio button back into the fields and sets DialogResult to
 * OK. Cancel only sets DialogResult, so the fields keep the values they had before the dialog
 * opened.
 */
using CodeVendor.Controls;
using System.ComponentModel;

namespace cyviRel
{
    public class FormExportDataPeriodSelect : System.Windows.Forms.Form
    {
        /// <summary>
        /// Holds the caller's default format until OK is clicked, then the format chosen in the
        /// combo box; when it starts as PIT it stays PIT.
        /// </summary>
        public ExportGraphDataType ExportType;

        /// <summary>
        /// Selected time period: preset to visibleData by the constructor, read by Load to check
        /// the matching radio button, and overwritten by OK.
        /// </summary>
        public exportDataPeriod ExportPeriod;
        /// <summary>
        /// When true, Load appends the GCR entries after the standard formats, so they take combo
        /// indexes from exportTypes.Length onward, which is 3 with the list below.
        /// </summary>
        private bool includeGCRExport;

        #region Component Designer generated code
        private System.ComponentModel.IContainer components;
        private CodeVendor.Controls.Grouper grouperExportTimePeriod;
        private System.Windows.Forms.RadioButton radioButtonUserDefinedData;
        private System.Windows.Forms.RadioButton radioButtonVisibleData;
        private System.Windows.Forms.RadioButton radioButtonAllData;
        private System.Windows.Forms.Button OKButton;
        private CodeVendor.Controls.Grouper footerGrouper;
        private CodeVendor.Controls.Grouper ExportHeader;
        private System.Windows.Forms.Button Cancelbutton;
        private System.Windows.Forms.ComboBox comboBoxExportDataType;

        /// <summary>
        /// Order matters here: Load selects the index equal to (int)ExportType, and OK casts the
        /// selected index straight back to ExportGraphDataType, so entry 0 must match enum value 0,
        /// entry 1 value 1, and so on.
        /// </summary>
        private readonly string[] exportTypes = new string[] { "ASCII/LMARS", "CSV", "WESNET" };
        /// <summary>
        /// Only entry offered when the dialog opens with PIT; OK does not cast this index back, so
        /// ExportType stays PIT.
        /// </summary>
        private readonly string[] exportTypesPIT = new string[] { "PIT" };
        private readonly string[] exportGCRTypes = new string[] { "GCR User Data File" };


        #endregion Component Designer generated code
        //-----------------------------------------------------------------------------


        public FormExportDataPeriodSelect(ExportGraphDataType defaultExportType, bool allowGCRExport)
        {
            InitializeComponent();
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            this.ExportType = defaultExportType;
            // Set before Load runs, so the visible-data radio button is the one checked by
            // default.
            ExportPeriod.exportType = ExportPeriodtypes.visibleData;
            this.includeGCRExport = allowGCRExport;
        }
        //-----------------------------------------------------------------------------
        private void OnFormExportDataPeriodSelectLoad(object sender, System.EventArgs e)
        {

            if (includeGCRExport)
            {
                this.Text = WordFiles.Words.GetText((int)textIndex.ExportData);
                this.ExportHeader.GroupTextBoxTitle = WordFiles.Words.GetText((int)textIndex.ExportData);
                this.ExportHeader.GroupTextDescriptionBoxTitle = WordFiles.Words.GetText((int)textIndex.SelectTimePeriodToExport);
            }
            else
            {
                this.Text = WordFiles.Words.GetText((int)textIndex.ExportData);
                this.ExportHeader.GroupTextBoxTitle = WordFiles.Words.GetText((int)textIndex.ExportData);
                this.ExportHeader.GroupTextDescriptionBoxTitle = WordFiles.Words.GetText((int)textIndex.SelectTimePeriodToExport);
            }

            // PIT gets its own one-item list; any other default gets the standard formats and, if
            // allowed, the GCR entries.
            if (this.ExportType == ExportGraphDataType.PIT)
            {
                for (int index = 0; index < exportTypesPIT.Length; index++)
                {
                    this.comboBoxExportDataType.Items.Add(exportTypesPIT[index]);
                }

                comboBoxExportDataType.SelectedIndex = 0;
            }
            else
            {
                for (int index = 0; index < exportTypes.Length; index++)
                {
                    this.comboBoxExportDataType.Items.Add(exportTypes[index]);
                }

                if (includeGCRExport)
                {
                    for (int index = 0; index < exportGCRTypes.Length; index++)
                    {
                        this.comboBoxExportDataType.Items.Add(exportGCRTypes[index]);
                    }
                }

                // Preselects the caller's default by its enum value, so a value of 1 selects CSV.
                // A value at or beyond the item count makes SelectedIndex throw
                // ArgumentOutOfRangeException.
                comboBoxExportDataType.SelectedIndex = (int)this.ExportType;
            }

            grouperExportTimePeriod.GroupTextBoxTitle = WordFiles.Words.GetText((int)textIndex.ExportDataTimePeriod);
            radioButtonAllData.Text = WordFiles.Words.GetText((int)textIndex.AllData);
            this.radioButtonVisibleData.Text = WordFiles.Words.GetText((int)textIndex.VisibleData);
            this.OKButton.Text = WordFiles.Words.GetText((int)textIndex.OK);
            this.Cancelbutton.Text = WordFiles.Words.GetText((int)textIndex.Cancel);

            // All three are cleared first, so only the case matched below ends up checked.
            this.radioButtonAllData.Checked = false;
            this.radioButtonVisibleData.Checked = false;
            this.radioButtonUserDefinedData.Checked = false;

            switch (ExportPeriod.exportType)
            {
                case ExportPeriodtypes.allData:
                    this.radioButtonAllData.Checked = true;
                    break;
                case ExportPeriodtypes.visibleData:
                    this.radioButtonVisibleData.Checked = true;
                    break;
                case ExportPeriodtypes.userDefinedData:
                    this.radioButtonUserDefinedData.Checked = true;
                    break;
            }

            // The user-defined option is hidden here and created disabled in InitializeComponent,
            // so the user cannot pick it.
            this.radioButtonUserDefinedData.Visible = false;
        }
        //-----------------------------------------------------------------------------
        private void OnOKButtonClick(object sender, System.EventArgs e)
        {
            // For PIT the combo box holds only index 0, and that index is not cast back, so
            // ExportType stays PIT.
            if (ExportType != ExportGraphDataType.PIT)
            {
                this.ExportType = (ExportGraphDataType)comboBoxExportDataType.SelectedIndex;
            }

            // These are independent ifs, but radio buttons in the same container exclude each
            // other, so at most one applies; if none is checked, the preset period is kept.
            if (this.radioButtonAllData.Checked)
            {
                this.ExportPeriod.exportType = ExportPeriodtypes.allData;
            }
            if (this.radioButtonVisibleData.Checked)
            {
                this.ExportPeriod.exportType = ExportPeriodtypes.visibleData;
            }
            if (this.radioButtonUserDefinedData.Checked)
            {
                this.ExportPeriod.exportType = ExportPeriodtypes.userDefinedData;
            }
            // Setting DialogResult closes a form shown with ShowDialog and reports OK to the
            // caller.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
        //-----------------------------------------------------------------------------
        private void OnCancelbuttonClick(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }
        //-----------------------------------------------------------------------------
        /// <summary>
        ///     Return the selected export data period
        /// </summary>
        /// <returns></returns>
        public exportDataPeriod GetExportPeriod()
        {
            return this.ExportPeriod;
        }
        //-----------------------------------------------------------------------------
        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose, not on the finalizer
            // path.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        //-----------------------------------------------------------------------------
        private void InitializeComponent()
        {
            grouperExportTimePeriod = new CodeVendor.Controls.Grouper();
            this.comboBoxExportDataType = new System.Windows.Forms.ComboBox();
            this.radioButtonUserDefinedData = new System.Windows.Forms.RadioButton();
            this.radioButtonVisibleData = new System.Windows.Forms.RadioButton();
            this.radioButtonAllData = new System.Windows.Forms.RadioButton();
            footerGrouper = new CodeVendor.Controls.Grouper();
            Cancelbutton = new System.Windows.Forms.Button();
            OKButton = new System.Windows.Forms.Button();
            ExportHeader = new CodeVendor.Controls.Grouper();
            grouperExportTimePeriod.SuspendLayout();
            footerGrouper.SuspendLayout();
            this.SuspendLayout();
            // 
            // grouperExportTimePeriod
            // 
            grouperExportTimePeriod.BackgroundColor = System.Drawing.Color.White;
            grouperExportTimePeriod.BackgroundGradientColor = System.Drawing.Color.White;
            grouperExportTimePeriod.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.None;
            grouperExportTimePeriod.BorderColor = System.Drawing.Color.FromArgb(0, 108, 143);
            grouperExportTimePeriod.BorderThickness = 1F;
            grouperExportTimePeriod.Controls.Add(this.comboBoxExportDataType);
            grouperExportTimePeriod.Controls.Add(this.radioButtonUserDefinedData);
            grouperExportTimePeriod.Controls.Add(this.radioButtonVisibleData);
            grouperExportTimePeriod.Controls.Add(this.radioButtonAllData);
            grouperExportTimePeriod.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
            grouperExportTimePeriod.GroupTextBoxColor = System.Drawing.Color.FromArgb(0, 108, 143);
            grouperExportTimePeriod.GroupTextBoxFullWidth = true;
            grouperExportTimePeriod.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(127, 166, 191);
            grouperExportTimePeriod.GroupTextBoxHeightOffset = 2;
            grouperExportTimePeriod.GroupTextBoxIcon = null;
            grouperExportTimePeriod.GroupTextBoxImage = null;
            grouperExportTimePeriod.GroupTextBoxPaint = true;
            grouperExportTimePeriod.GroupTextBoxTextColor = System.Drawing.Color.White;
            grouperExportTimePeriod.GroupTextBoxTitle = "<Export Data Time Period>";
            grouperExportTimePeriod.GroupTextDescriptionBoxTitle = "Description";
            grouperExportTimePeriod.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.Boxed;
            grouperExportTimePeriod.Location = new System.Drawing.Point(10, 65);
            grouperExportTimePeriod.Name = "grouperExportTimePeriod";
            grouperExportTimePeriod.Padding = new System.Windows.Forms.Padding(20);
            grouperExportTimePeriod.RoundBottomLeftCorner = true;
            grouperExportTimePeriod.RoundBottomRightCorner = true;
            grouperExportTimePeriod.RoundCorners = 10;
            grouperExportTimePeriod.RoundTopLeftCorner = true;
            grouperExportTimePeriod.RoundTopRightCorner = true;
            grouperExportTimePeriod.ShadowColor = System.Drawing.Color.FromArgb(127, 166, 191);
            grouperExportTimePeriod.ShadowControl = true;
            grouperExportTimePeriod.ShadowThickness = 2;
            grouperExportTimePeriod.Size = new System.Drawing.Size(395, 150);
            grouperExportTimePeriod.TabIndex = 4;
            // 
            // comboBoxExportDataType
            // 
            this.comboBoxExportDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxExportDataType.FormattingEnabled = true;
            this.comboBoxExportDataType.Location = new System.Drawing.Point(15, 30);
            this.comboBoxExportDataType.Name = "comboBoxExportDataType";
            this.comboBoxExportDataType.Size = new System.Drawing.Size(360, 21);
            this.comboBoxExportDataType.TabIndex = 0;
            // 
            // radioButtonUserDefinedData
            // 
            this.radioButtonUserDefinedData.AutoSize = true;
            this.radioButtonUserDefinedData.Enabled = false;
            this.radioButtonUserDefinedData.Location = new System.Drawing.Point(30, 120);
            this.radioButtonUserDefinedData.Name = "radioButtonUserDefinedData";
            this.radioButtonUserDefinedData.Size = new System.Drawing.Size(101, 17);
            this.radioButtonUserDefinedData.TabIndex = 2;
            this.radioButtonUserDefinedData.TabStop = true;
            this.radioButtonUserDefinedData.Text = "<Define Period>";
            this.radioButtonUserDefinedData.UseVisualStyleBackColor = true;
            // 
            // radioButtonVisibleData
            // 
            this.radioButtonVisibleData.AutoSize = true;
            this.radioButtonVisibleData.Location = new System.Drawing.Point(30, 90);
            this.radioButtonVisibleData.Name = "radioButtonVisibleData";
            this.radioButtonVisibleData.Size = new System.Drawing.Size(93, 17);
            this.radioButtonVisibleData.TabIndex = 1;
            this.radioButtonVisibleData.TabStop = true;
            this.radioButtonVisibleData.Text = "<Visible Data>";
            this.radioButtonVisibleData.UseVisualStyleBackColor = true;
            // 
            // radioButtonAllData
            // 
            this.radioButtonAllData.AutoSize = true;
            this.radioButtonAllData.Location = new System.Drawing.Point(30, 60);
            this.radioButtonAllData.Name = "radioButtonAllData";
            this.radioButtonAllData.Size = new System.Drawing.Size(74, 17);
            this.radioButtonAllData.TabIndex = 0;
            this.radioButtonAllData.TabStop = true;
            this.radioButtonAllData.Text = "<All Data>";
            this.radioButtonAllData.UseVisualStyleBackColor = true;
            // 
            // footerGrouper
            // 
            footerGrouper.BackgroundColor = System.Drawing.Color.FromArgb(240, 240, 240);
            footerGrouper.BackgroundGradientColor = System.Drawing.Color.FromArgb(240, 240, 240);
            footerGrouper.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Vertical;
            footerGrouper.BorderColor = System.Drawing.Color.FromArgb(223, 223, 223);
            footerGrouper.BorderThickness = 1F;
            footerGrouper.Controls.Add(Cancelbutton);
            footerGrouper.Controls.Add(OKButton);
            footerGrouper.Dock = System.Windows.Forms.DockStyle.Bottom;
            footerGrouper.ForeColor = System.Drawing.Color.White;
            footerGrouper.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
            footerGrouper.GroupTextBoxColor = System.Drawing.Color.FromArgb(240, 240, 240);
            footerGrouper.GroupTextBoxFullWidth = true;
            footerGrouper.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(4, 72, 117);
            footerGrouper.GroupTextBoxHeightOffset = 0;
            footerGrouper.GroupTextBoxIcon = null;
            footerGrouper.GroupTextBoxImage = null;
            footerGrouper.GroupTextBoxPaint = true;
            footerGrouper.GroupTextBoxTextColor = System.Drawing.Color.White;
            footerGrouper.GroupTextBoxTitle = "";
            footerGrouper.GroupTextDescriptionBoxTitle = "";
            footerGrouper.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.Footer;
            footerGrouper.Location = new System.Drawing.Point(0, 229);
            footerGrouper.Name = "footerGrouper";
            footerGrouper.Padding = new System.Windows.Forms.Padding(20);
            footerGrouper.RoundBottomLeftCorner = false;
            footerGrouper.RoundBottomRightCorner = false;
            footerGrouper.RoundCorners = 10;
            footerGrouper.RoundTopLeftCorner = false;
            footerGrouper.RoundTopRightCorner = false;
            footerGrouper.ShadowColor = System.Drawing.Color.FromArgb(11, 78, 118);
            footerGrouper.ShadowControl = false;
            footerGrouper.ShadowThickness = 2;
            footerGrouper.Size = new System.Drawing.Size(414, 35);
            footerGrouper.TabIndex = 5;
            // 
            // Cancelbutton
            // 
            Cancelbutton.ForeColor = System.Drawing.SystemColors.WindowText;
            Cancelbutton.Location = new System.Drawing.Point(330, 5);
            Cancelbutton.Name = "Cancelbutton";
            Cancelbutton.Size = new System.Drawing.Size(75, 23);
            Cancelbutton.TabIndex = 1;
            Cancelbutton.Text = "<Cancel>";
            Cancelbutton.UseVisualStyleBackColor = true;
            Cancelbutton.Click += new System.EventHandler(this.OnCancelbuttonClick);
            // 
            // OKButton
            // 
            OKButton.ForeColor = System.Drawing.SystemColors.WindowText;
            OKButton.Location = new System.Drawing.Point(245, 5);
            OKButton.Name = "OKButton";
            OKButton.Size = new System.Drawing.Size(75, 23);
            OKButton.TabIndex = 0;
            OKButton.Text = "<OK>";
            OKButton.UseVisualStyleBackColor = true;
            OKButton.Click += new System.EventHandler(this.OnOKButtonClick);
            // 
            // ExportHeader
            // 
            ExportHeader.BackgroundColor = System.Drawing.Color.FromArgb(0, 108, 143);
            ExportHeader.BackgroundGradientColor = System.Drawing.Color.FromArgb(127, 166, 191);
            ExportHeader.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
            ExportHeader.BorderColor = System.Drawing.Color.FromArgb(0, 108, 143);
            ExportHeader.BorderThickness = 1F;
            ExportHeader.Dock = System.Windows.Forms.DockStyle.Top;
            ExportHeader.ForeColor = System.Drawing.Color.White;
            ExportHeader.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
            ExportHeader.GroupTextBoxColor = System.Drawing.Color.FromArgb(0, 108, 143);
            ExportHeader.GroupTextBoxFullWidth = true;
            ExportHeader.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(0, 108, 143);
            ExportHeader.GroupTextBoxHeightOffset = 0;
            ExportHeader.GroupTextBoxIcon = null;
            ExportHeader.GroupTextBoxImage = null;
            ExportHeader.GroupTextBoxPaint = true;
            ExportHeader.GroupTextBoxTextColor = System.Drawing.Color.White;
            ExportHeader.GroupTextBoxTitle = "<Export Data>";
            ExportHeader.GroupTextDescriptionBoxTitle = "<Select time period to export>>";
            ExportHeader.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.Header;
            ExportHeader.Location = new System.Drawing.Point(0, 0);
            ExportHeader.Name = "ExportHeader";
            ExportHeader.Padding = new System.Windows.Forms.Padding(20);
            ExportHeader.RoundBottomLeftCorner = true;
            ExportHeader.RoundBottomRightCorner = true;
            ExportHeader.RoundCorners = 10;
            ExportHeader.RoundTopLeftCorner = false;
            ExportHeader.RoundTopRightCorner = false;
            ExportHeader.ShadowColor = System.Drawing.Color.FromArgb(161, 171, 181);
            ExportHeader.ShadowControl = true;
            ExportHeader.ShadowThickness = 2;
            ExportHeader.Size = new System.Drawing.Size(414, 55);
            ExportHeader.TabIndex = 6;
            // 
            // FormExportDataPeriodSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(414, 264);
            this.Controls.Add(grouperExportTimePeriod);
            this.Controls.Add(footerGrouper);
            this.Controls.Add(ExportHeader);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormExportDataPeriodSelect";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "FormExportDataPeriodSelect";
            this.Load += new System.EventHandler(this.OnFormExportDataPeriodSelectLoad);
            grouperExportTimePeriod.ResumeLayout(false);
            grouperExportTimePeriod.PerformLayout();
            footerGrouper.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
