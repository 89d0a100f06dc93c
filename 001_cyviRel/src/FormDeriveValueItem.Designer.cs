using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CodeVendor.Controls;


namespace cyviRel
{
    public partial class FormDeriveValueItem
    {
        private IContainer components = null;
        private Grouper deriveValueItemFooterGrouper;
        private Button okButton;
        private Button cancelButton;
        private Grouper deriveValueItemHeader;
        private NumericUpDown numericUpDownValue;
        private Label labelEnterValue;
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
            this.numericUpDownValue = new System.Windows.Forms.NumericUpDown();
            this.labelEnterValue = new System.Windows.Forms.Label();
            this.labelOperation = new System.Windows.Forms.Label();
            this.comboBoxOperator = new System.Windows.Forms.ComboBox();
            this.deriveValueItemHeader = new CodeVendor.Controls.Grouper();
            this.deriveValueItemFooterGrouper = new CodeVendor.Controls.Grouper();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownValue)).BeginInit();
            this.deriveValueItemFooterGrouper.SuspendLayout();
            this.SuspendLayout();
            // 
            // numericUpDownValue
            // 
            this.numericUpDownValue.DecimalPlaces = 3;
            this.numericUpDownValue.Location = new System.Drawing.Point(15, 140);
            this.numericUpDownValue.Maximum = new decimal(new int[] { 999999999, 0, 0, 0 });
            this.numericUpDownValue.Minimum = new decimal(new int[] { 999999999, 0, 0, -2147483648 });
            this.numericUpDownValue.Name = "numericUpDownValue";
            this.numericUpDownValue.Size = new System.Drawing.Size(315, 20);
            this.numericUpDownValue.TabIndex = 6;
            this.numericUpDownValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labelEnterValue
            // 
            this.labelEnterValue.AutoSize = true;
            this.labelEnterValue.Location = new System.Drawing.Point(15, 115);
            this.labelEnterValue.Name = "labelEnterValue";
            this.labelEnterValue.Size = new System.Drawing.Size(84, 13);
            this.labelEnterValue.TabIndex = 7;
            this.labelEnterValue.Text = "<Enter Value:>";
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
            // deriveValueItemHeader
            // 
            this.deriveValueItemHeader.BackgroundColor = System.Drawing.Color.FromArgb(0, 108, 143);
            this.deriveValueItemHeader.BackgroundGradientColor = System.Drawing.Color.FromArgb(127, 166, 191);
            this.deriveValueItemHeader.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.None;
            this.deriveValueItemHeader.BorderColor = System.Drawing.Color.FromArgb(0, 108, 143);
            this.deriveValueItemHeader.BorderThickness = 1F;
            this.deriveValueItemHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.deriveValueItemHeader.ForeColor = System.Drawing.Color.White;
            this.deriveValueItemHeader.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.None;
            this.deriveValueItemHeader.GroupTextBoxColor = System.Drawing.Color.FromArgb(0, 108, 143);
            this.deriveValueItemHeader.GroupTextBoxFullWidth = true;
            this.deriveValueItemHeader.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(0, 108, 143);
            this.deriveValueItemHeader.GroupTextBoxHeightOffset = 0;
            this.deriveValueItemHeader.GroupTextBoxIcon = null;
            this.deriveValueItemHeader.GroupTextBoxImage = null;
            this.deriveValueItemHeader.GroupTextBoxPaint = true;
            this.deriveValueItemHeader.GroupTextBoxTextColor = System.Drawing.Color.White;
            this.deriveValueItemHeader.GroupTextBoxTitle = "<Value Item>";
            this.deriveValueItemHeader.GroupTextDescriptionBoxTitle = "<Enter value and maths operator>";
            this.deriveValueItemHeader.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.TitleTextDescription;
            this.deriveValueItemHeader.Location = new System.Drawing.Point(0, 0);
            this.deriveValueItemHeader.Name = "deriveValueItemHeader";
            this.deriveValueItemHeader.Padding = new System.Windows.Forms.Padding(20);
            this.deriveValueItemHeader.RoundBottomLeftCorner = true;
            this.deriveValueItemHeader.RoundBottomRightCorner = true;
            this.deriveValueItemHeader.RoundCorners = 10;
            this.deriveValueItemHeader.RoundTopLeftCorner = false;
            this.deriveValueItemHeader.RoundTopRightCorner = false;
            this.deriveValueItemHeader.ShadowColor = System.Drawing.Color.FromArgb(161, 171, 181);
            this.deriveValueItemHeader.ShadowControl = true;
            this.deriveValueItemHeader.ShadowThickness = 2;
            this.deriveValueItemHeader.Size = new System.Drawing.Size(350, 55);
            this.deriveValueItemHeader.TabIndex = 5;
            // 
            // deriveValueItemFooterGrouper
            // 
            this.deriveValueItemFooterGrouper.BackgroundColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.deriveValueItemFooterGrouper.BackgroundGradientColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.deriveValueItemFooterGrouper.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Vertical;
            this.deriveValueItemFooterGrouper.BorderColor = System.Drawing.Color.FromArgb(223, 223, 223);
            this.deriveValueItemFooterGrouper.BorderThickness = 1F;
            this.deriveValueItemFooterGrouper.Controls.Add(this.okButton);
            this.deriveValueItemFooterGrouper.Controls.Add(this.cancelButton);
            this.deriveValueItemFooterGrouper.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.deriveValueItemFooterGrouper.ForeColor = System.Drawing.Color.White;
            this.deriveValueItemFooterGrouper.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.None;
            this.deriveValueItemFooterGrouper.GroupTextBoxColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.deriveValueItemFooterGrouper.GroupTextBoxFullWidth = true;
            this.deriveValueItemFooterGrouper.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(4, 72, 117);
            this.deriveValueItemFooterGrouper.GroupTextBoxHeightOffset = 0;
            this.deriveValueItemFooterGrouper.GroupTextBoxIcon = null;
            this.deriveValueItemFooterGrouper.GroupTextBoxImage = null;
            this.deriveValueItemFooterGrouper.GroupTextBoxPaint = true;
            this.deriveValueItemFooterGrouper.GroupTextBoxTextColor = System.Drawing.Color.White;
            this.deriveValueItemFooterGrouper.GroupTextBoxTitle = "";
            this.deriveValueItemFooterGrouper.GroupTextDescriptionBoxTitle = "";
            this.deriveValueItemFooterGrouper.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.Title;
            this.deriveValueItemFooterGrouper.Location = new System.Drawing.Point(0, 182);
            this.deriveValueItemFooterGrouper.Name = "deriveValueItemFooterGrouper";
            this.deriveValueItemFooterGrouper.Padding = new System.Windows.Forms.Padding(20);
            this.deriveValueItemFooterGrouper.RoundBottomLeftCorner = false;
            this.deriveValueItemFooterGrouper.RoundBottomRightCorner = false;
            this.deriveValueItemFooterGrouper.RoundCorners = 10;
            this.deriveValueItemFooterGrouper.RoundTopLeftCorner = false;
            this.deriveValueItemFooterGrouper.RoundTopRightCorner = false;
            this.deriveValueItemFooterGrouper.ShadowColor = System.Drawing.Color.FromArgb(11, 78, 118);
            this.deriveValueItemFooterGrouper.ShadowControl = false;
            this.deriveValueItemFooterGrouper.ShadowThickness = 2;
            this.deriveValueItemFooterGrouper.Size = new System.Drawing.Size(350, 35);
            this.deriveValueItemFooterGrouper.TabIndex = 4;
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
            // FormDeriveValueItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(350, 217);
            this.Controls.Add(this.comboBoxOperator);
            this.Controls.Add(this.labelOperation);
            this.Controls.Add(this.labelEnterValue);
            this.Controls.Add(this.numericUpDownValue);
            this.Controls.Add(this.deriveValueItemHeader);
            this.Controls.Add(this.deriveValueItemFooterGrouper);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDeriveValueItem";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "FormDeriveValueItem";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownValue)).EndInit();
            this.deriveValueItemFooterGrouper.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
