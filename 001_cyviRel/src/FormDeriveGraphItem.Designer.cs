using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CodeVendor.Controls;


namespace cyviRel
{
    public partial class FormDeriveGraphItem
    {
        private Form1 parentForm;
        private IContainer components = null;
        private Grouper deriveGraphItemFooterGrouper;
        private Button okButton;
        private Button cancelButton;
        private Grouper deriveGraphItemHeader;
        private ComboBox comboBoxGraphSelect;
        private Label labelSelectGraph;
        private Label labelOperation;
        private ComboBox comboBoxOperator;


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
            this.comboBoxGraphSelect = new System.Windows.Forms.ComboBox();
            this.labelSelectGraph = new System.Windows.Forms.Label();
            this.labelOperation = new System.Windows.Forms.Label();
            this.comboBoxOperator = new System.Windows.Forms.ComboBox();
            this.deriveGraphItemHeader = new CodeVendor.Controls.Grouper();
            this.deriveGraphItemFooterGrouper = new CodeVendor.Controls.Grouper();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.deriveGraphItemFooterGrouper.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxGraphSelect
            // 
            this.comboBoxGraphSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxGraphSelect.FormattingEnabled = true;
            this.comboBoxGraphSelect.Location = new System.Drawing.Point(15, 140);
            this.comboBoxGraphSelect.Name = "comboBoxGraphSelect";
            this.comboBoxGraphSelect.Size = new System.Drawing.Size(315, 21);
            this.comboBoxGraphSelect.TabIndex = 6;
            // 
            // labelSelectGraph
            // 
            this.labelSelectGraph.AutoSize = true;
            this.labelSelectGraph.Location = new System.Drawing.Point(15, 115);
            this.labelSelectGraph.Name = "labelSelectGraph";
            this.labelSelectGraph.Size = new System.Drawing.Size(84, 13);
            this.labelSelectGraph.TabIndex = 7;
            this.labelSelectGraph.Text = "<Select Graph:>";
            // 
            // labelOperation
            // 
            this.labelOperation.AutoSize = true;
            this.labelOperation.Location = new System.Drawing.Point(15, 80);
            this.labelOperation.Name = "labelOperation";
            this.labelOperation.Size = new System.Drawing.Size(68, 13);
            this.labelOperation.TabIndex = 8;
            this.labelOperation.Text = "<Operation:>";
            // 
            // comboBoxOperator
            // 
            this.comboBoxOperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOperator.FormattingEnabled = true;
            this.comboBoxOperator.Location = new System.Drawing.Point(145, 75);
            this.comboBoxOperator.Name = "comboBoxOperator";
            this.comboBoxOperator.Size = new System.Drawing.Size(121, 21);
            this.comboBoxOperator.TabIndex = 9;
            // 
            // deriveGraphItemHeader
            // 
            this.deriveGraphItemHeader.BackgroundColor = System.Drawing.Color.FromArgb(0, 108, 143);
            this.deriveGraphItemHeader.BackgroundGradientColor = System.Drawing.Color.FromArgb(127, 166, 191);
            this.deriveGraphItemHeader.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.None;
            this.deriveGraphItemHeader.BorderColor = System.Drawing.Color.FromArgb(0, 108, 143);
            this.deriveGraphItemHeader.BorderThickness = 1F;
            this.deriveGraphItemHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.deriveGraphItemHeader.ForeColor = System.Drawing.Color.White;
            this.deriveGraphItemHeader.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.None;
            this.deriveGraphItemHeader.GroupTextBoxColor = System.Drawing.Color.FromArgb(0, 108, 143);
            this.deriveGraphItemHeader.GroupTextBoxFullWidth = true;
            this.deriveGraphItemHeader.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(0, 108, 143);
            this.deriveGraphItemHeader.GroupTextBoxHeightOffset = 0;
            this.deriveGraphItemHeader.GroupTextBoxIcon = null;
            this.deriveGraphItemHeader.GroupTextBoxImage = null;
            this.deriveGraphItemHeader.GroupTextBoxPaint = true;
            this.deriveGraphItemHeader.GroupTextBoxTextColor = System.Drawing.Color.White;
            this.deriveGraphItemHeader.GroupTextBoxTitle = "<Graph Item>";
            this.deriveGraphItemHeader.GroupTextDescriptionBoxTitle = "<Select graoh to include>";
            this.deriveGraphItemHeader.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.TitleTextDescription;
            this.deriveGraphItemHeader.Location = new System.Drawing.Point(0, 0);
            this.deriveGraphItemHeader.Name = "deriveGraphItemHeader";
            this.deriveGraphItemHeader.Padding = new System.Windows.Forms.Padding(20);
            this.deriveGraphItemHeader.RoundBottomLeftCorner = true;
            this.deriveGraphItemHeader.RoundBottomRightCorner = true;
            this.deriveGraphItemHeader.RoundCorners = 10;
            this.deriveGraphItemHeader.RoundTopLeftCorner = false;
            this.deriveGraphItemHeader.RoundTopRightCorner = false;
            this.deriveGraphItemHeader.ShadowColor = System.Drawing.Color.FromArgb(161, 171, 181);
            this.deriveGraphItemHeader.ShadowControl = true;
            this.deriveGraphItemHeader.ShadowThickness = 2;
            this.deriveGraphItemHeader.Size = new System.Drawing.Size(350, 55);
            this.deriveGraphItemHeader.TabIndex = 5;
            // 
            // deriveGraphItemFooterGrouper
            // 
            this.deriveGraphItemFooterGrouper.BackgroundColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.deriveGraphItemFooterGrouper.BackgroundGradientColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.deriveGraphItemFooterGrouper.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Vertical;
            this.deriveGraphItemFooterGrouper.BorderColor = System.Drawing.Color.FromArgb(223, 223, 223);
            this.deriveGraphItemFooterGrouper.BorderThickness = 1F;
            this.deriveGraphItemFooterGrouper.Controls.Add(this.okButton);
            this.deriveGraphItemFooterGrouper.Controls.Add(this.cancelButton);
            this.deriveGraphItemFooterGrouper.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.deriveGraphItemFooterGrouper.ForeColor = System.Drawing.Color.White;
            this.deriveGraphItemFooterGrouper.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.None;
            this.deriveGraphItemFooterGrouper.GroupTextBoxColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.deriveGraphItemFooterGrouper.GroupTextBoxFullWidth = true;
            this.deriveGraphItemFooterGrouper.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(4, 72, 117);
            this.deriveGraphItemFooterGrouper.GroupTextBoxHeightOffset = 0;
            this.deriveGraphItemFooterGrouper.GroupTextBoxIcon = null;
            this.deriveGraphItemFooterGrouper.GroupTextBoxImage = null;
            this.deriveGraphItemFooterGrouper.GroupTextBoxPaint = true;
            this.deriveGraphItemFooterGrouper.GroupTextBoxTextColor = System.Drawing.Color.White;
            this.deriveGraphItemFooterGrouper.GroupTextBoxTitle = "";
            this.deriveGraphItemFooterGrouper.GroupTextDescriptionBoxTitle = "";
            this.deriveGraphItemFooterGrouper.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.Title;
            this.deriveGraphItemFooterGrouper.Location = new System.Drawing.Point(0, 182);
            this.deriveGraphItemFooterGrouper.Name = "deriveGraphItemFooterGrouper";
            this.deriveGraphItemFooterGrouper.Padding = new System.Windows.Forms.Padding(20);
            this.deriveGraphItemFooterGrouper.RoundBottomLeftCorner = false;
            this.deriveGraphItemFooterGrouper.RoundBottomRightCorner = false;
            this.deriveGraphItemFooterGrouper.RoundCorners = 10;
            this.deriveGraphItemFooterGrouper.RoundTopLeftCorner = false;
            this.deriveGraphItemFooterGrouper.RoundTopRightCorner = false;
            this.deriveGraphItemFooterGrouper.ShadowColor = System.Drawing.Color.FromArgb(11, 78, 118);
            this.deriveGraphItemFooterGrouper.ShadowControl = false;
            this.deriveGraphItemFooterGrouper.ShadowThickness = 2;
            this.deriveGraphItemFooterGrouper.Size = new System.Drawing.Size(350, 35);
            this.deriveGraphItemFooterGrouper.TabIndex = 4;
            // 
            // okButton
            // 
            this.okButton.ForeColor = System.Drawing.SystemColors.WindowText;
            this.okButton.Location = new System.Drawing.Point(175, 5);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "<OK>";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cancelButton.Location = new System.Drawing.Point(260, 5);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "<Cancel>";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // FormDeriveGraphItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(350, 217);
            this.Controls.Add(this.comboBoxOperator);
            this.Controls.Add(this.labelOperation);
            this.Controls.Add(this.labelSelectGraph);
            this.Controls.Add(this.comboBoxGraphSelect);
            this.Controls.Add(this.deriveGraphItemHeader);
            this.Controls.Add(this.deriveGraphItemFooterGrouper);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDeriveGraphItem";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "FormDeriveGraphItem";
            this.deriveGraphItemFooterGrouper.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
