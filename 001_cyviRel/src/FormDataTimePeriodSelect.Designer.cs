namespace cyviRel
{
    partial class FormDataTimePeriodSelect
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
            this.dataTimePeriodSelectListViewEx = new CustomListView.ListViewEx();
            this.dataTimePeriodSelectFooterGrouper = new CodeVendor.Controls.Grouper();
            this.dataTimePeriodSelectCancelButton = new System.Windows.Forms.Button();
            this.dataTimePeriodSelectOKButton = new System.Windows.Forms.Button();
            this.dataTimePeriodSelectHeader = new CodeVendor.Controls.Grouper();
            this.dataTimePeriodSelectFooterGrouper.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataTimePeriodSelectListViewEx
            // 
            this.dataTimePeriodSelectListViewEx.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataTimePeriodSelectListViewEx.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F);
            this.dataTimePeriodSelectListViewEx.HideSelection = false;
            this.dataTimePeriodSelectListViewEx.Location = new System.Drawing.Point(10, 70);
            this.dataTimePeriodSelectListViewEx.Name = "dataTimePeriodSelectListViewEx";
            this.dataTimePeriodSelectListViewEx.OwnerDraw = true;
            this.dataTimePeriodSelectListViewEx.Size = new System.Drawing.Size(558, 96);
            this.dataTimePeriodSelectListViewEx.TabIndex = 6;
            this.dataTimePeriodSelectListViewEx.UseCompatibleStateImageBehavior = false;
            this.dataTimePeriodSelectListViewEx.View = System.Windows.Forms.View.Details;
            // 
            // dataTimePeriodSelectFooterGrouper
            // 
            this.dataTimePeriodSelectFooterGrouper.BackgroundColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.dataTimePeriodSelectFooterGrouper.BackgroundGradientColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.dataTimePeriodSelectFooterGrouper.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Vertical;
            this.dataTimePeriodSelectFooterGrouper.BorderColor = System.Drawing.Color.FromArgb(223, 223, 223);
            this.dataTimePeriodSelectFooterGrouper.BorderThickness = 1F;
            this.dataTimePeriodSelectFooterGrouper.Controls.Add(this.dataTimePeriodSelectCancelButton);
            this.dataTimePeriodSelectFooterGrouper.Controls.Add(this.dataTimePeriodSelectOKButton);
            this.dataTimePeriodSelectFooterGrouper.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dataTimePeriodSelectFooterGrouper.ForeColor = System.Drawing.Color.White;
            this.dataTimePeriodSelectFooterGrouper.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
            this.dataTimePeriodSelectFooterGrouper.GroupTextBoxColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.dataTimePeriodSelectFooterGrouper.GroupTextBoxFullWidth = true;
            this.dataTimePeriodSelectFooterGrouper.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(4, 72, 117);
            this.dataTimePeriodSelectFooterGrouper.GroupTextBoxHeightOffset = 0;
            this.dataTimePeriodSelectFooterGrouper.GroupTextBoxIcon = null;
            this.dataTimePeriodSelectFooterGrouper.GroupTextBoxImage = null;
            this.dataTimePeriodSelectFooterGrouper.GroupTextBoxPaint = true;
            this.dataTimePeriodSelectFooterGrouper.GroupTextBoxTextColor = System.Drawing.Color.White;
            this.dataTimePeriodSelectFooterGrouper.GroupTextBoxTitle = "";
            this.dataTimePeriodSelectFooterGrouper.GroupTextDescriptionBoxTitle = "";
            this.dataTimePeriodSelectFooterGrouper.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.Footer;
            this.dataTimePeriodSelectFooterGrouper.Location = new System.Drawing.Point(0, 177);
            this.dataTimePeriodSelectFooterGrouper.Name = "dataTimePeriodSelectFooterGrouper";
            this.dataTimePeriodSelectFooterGrouper.Padding = new System.Windows.Forms.Padding(20);
            this.dataTimePeriodSelectFooterGrouper.RoundBottomLeftCorner = false;
            this.dataTimePeriodSelectFooterGrouper.RoundBottomRightCorner = false;
            this.dataTimePeriodSelectFooterGrouper.RoundCorners = 10;
            this.dataTimePeriodSelectFooterGrouper.RoundTopLeftCorner = false;
            this.dataTimePeriodSelectFooterGrouper.RoundTopRightCorner = false;
            this.dataTimePeriodSelectFooterGrouper.ShadowColor = System.Drawing.Color.FromArgb(11, 78, 118);
            this.dataTimePeriodSelectFooterGrouper.ShadowControl = false;
            this.dataTimePeriodSelectFooterGrouper.ShadowThickness = 2;
            this.dataTimePeriodSelectFooterGrouper.Size = new System.Drawing.Size(579, 35);
            this.dataTimePeriodSelectFooterGrouper.TabIndex = 5;
            // 
            // dataTimePeriodSelectCancelButton
            // 
            this.dataTimePeriodSelectCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dataTimePeriodSelectCancelButton.ForeColor = System.Drawing.SystemColors.WindowText;
            this.dataTimePeriodSelectCancelButton.Location = new System.Drawing.Point(493, 5);
            this.dataTimePeriodSelectCancelButton.Name = "dataTimePeriodSelectCancelButton";
            this.dataTimePeriodSelectCancelButton.Size = new System.Drawing.Size(75, 23);
            this.dataTimePeriodSelectCancelButton.TabIndex = 1;
            this.dataTimePeriodSelectCancelButton.Text = "<Cancel>";
            this.dataTimePeriodSelectCancelButton.UseVisualStyleBackColor = true;
            this.dataTimePeriodSelectCancelButton.Click += new System.EventHandler(this.OnDataTimePeriodSelectCancelButtonClick);
            // 
            // dataTimePeriodSelectOKButton
            // 
            this.dataTimePeriodSelectOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dataTimePeriodSelectOKButton.ForeColor = System.Drawing.SystemColors.WindowText;
            this.dataTimePeriodSelectOKButton.Location = new System.Drawing.Point(413, 5);
            this.dataTimePeriodSelectOKButton.Name = "dataTimePeriodSelectOKButton";
            this.dataTimePeriodSelectOKButton.Size = new System.Drawing.Size(75, 23);
            this.dataTimePeriodSelectOKButton.TabIndex = 0;
            this.dataTimePeriodSelectOKButton.Text = "<OK>";
            this.dataTimePeriodSelectOKButton.UseVisualStyleBackColor = true;
            this.dataTimePeriodSelectOKButton.Click += new System.EventHandler(this.OnDataTimePeriodSelectOKButtonClick);
            // 
            // dataTimePeriodSelectHeader
            // 
            this.dataTimePeriodSelectHeader.BackgroundColor = System.Drawing.Color.FromArgb(0, 108, 143);
            this.dataTimePeriodSelectHeader.BackgroundGradientColor = System.Drawing.Color.FromArgb(127, 166, 191);
            this.dataTimePeriodSelectHeader.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
            this.dataTimePeriodSelectHeader.BorderColor = System.Drawing.Color.FromArgb(0, 108, 143);
            this.dataTimePeriodSelectHeader.BorderThickness = 1F;
            this.dataTimePeriodSelectHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.dataTimePeriodSelectHeader.ForeColor = System.Drawing.Color.White;
            this.dataTimePeriodSelectHeader.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
            this.dataTimePeriodSelectHeader.GroupTextBoxColor = System.Drawing.Color.FromArgb(0, 108, 143);
            this.dataTimePeriodSelectHeader.GroupTextBoxFullWidth = true;
            this.dataTimePeriodSelectHeader.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(0, 108, 143);
            this.dataTimePeriodSelectHeader.GroupTextBoxHeightOffset = 0;
            this.dataTimePeriodSelectHeader.GroupTextBoxIcon = null;
            this.dataTimePeriodSelectHeader.GroupTextBoxImage = null;
            this.dataTimePeriodSelectHeader.GroupTextBoxPaint = true;
            this.dataTimePeriodSelectHeader.GroupTextBoxTextColor = System.Drawing.Color.White;
            this.dataTimePeriodSelectHeader.GroupTextBoxTitle = "<Data Time Period>";
            this.dataTimePeriodSelectHeader.GroupTextDescriptionBoxTitle = "<Select/Enter the data time period required>";
            this.dataTimePeriodSelectHeader.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.Header;
            this.dataTimePeriodSelectHeader.Location = new System.Drawing.Point(0, 0);
            this.dataTimePeriodSelectHeader.Name = "dataTimePeriodSelectHeader";
            this.dataTimePeriodSelectHeader.Padding = new System.Windows.Forms.Padding(20);
            this.dataTimePeriodSelectHeader.RoundBottomLeftCorner = true;
            this.dataTimePeriodSelectHeader.RoundBottomRightCorner = true;
            this.dataTimePeriodSelectHeader.RoundCorners = 10;
            this.dataTimePeriodSelectHeader.RoundTopLeftCorner = false;
            this.dataTimePeriodSelectHeader.RoundTopRightCorner = false;
            this.dataTimePeriodSelectHeader.ShadowColor = System.Drawing.Color.FromArgb(161, 171, 181);
            this.dataTimePeriodSelectHeader.ShadowControl = true;
            this.dataTimePeriodSelectHeader.ShadowThickness = 2;
            this.dataTimePeriodSelectHeader.Size = new System.Drawing.Size(579, 55);
            this.dataTimePeriodSelectHeader.TabIndex = 4;
            // 
            // FormDataTimePeriodSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(579, 212);
            this.Controls.Add(this.dataTimePeriodSelectListViewEx);
            this.Controls.Add(this.dataTimePeriodSelectFooterGrouper);
            this.Controls.Add(this.dataTimePeriodSelectHeader);
            this.MinimizeBox = false;
            this.Name = "FormDataTimePeriodSelect";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "FormDataTimePeriodSelect";
            this.Load += new System.EventHandler(this.OnFormDataTimePeriodSelectLoad);
            this.dataTimePeriodSelectFooterGrouper.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button dataTimePeriodSelectCancelButton;
        private CustomListView.ListViewEx dataTimePeriodSelectListViewEx;
        private CodeVendor.Controls.Grouper dataTimePeriodSelectFooterGrouper;
        private System.Windows.Forms.Button dataTimePeriodSelectOKButton;
        private CodeVendor.Controls.Grouper dataTimePeriodSelectHeader;
    }
}
