using System;
using System.Drawing;
using System.Windows.Forms;

namespace AboutForm
{
    public partial class FormAbout
    {
        #region Private Data Members

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private CodeVendor.Controls.Grouper AboutHeader;
        private CodeVendor.Controls.Grouper aboutFooterGrouper;
        private CodeVendor.Controls.Grouper aboutCustomerSupportGrouper;
        private System.Windows.Forms.Button aboutOKButton;
        private System.Windows.Forms.LinkLabel aboutWebLinkLabel;
        private System.Windows.Forms.Label aboutEmailLabel;
        private System.Windows.Forms.LinkLabel aboutEmailLinkLabel;
        private System.Windows.Forms.Label aboutWebLabel;

        #endregion

        #region Public Disposer

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Private Designer Generated Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.aboutCustomerSupportGrouper = new CodeVendor.Controls.Grouper();
            this.aboutEmailLinkLabel = new System.Windows.Forms.LinkLabel();
            this.aboutWebLabel = new System.Windows.Forms.Label();
            this.aboutWebLinkLabel = new System.Windows.Forms.LinkLabel();
            this.aboutEmailLabel = new System.Windows.Forms.Label();
            this.aboutFooterGrouper = new CodeVendor.Controls.Grouper();
            this.aboutOKButton = new System.Windows.Forms.Button();
            // AboutHeader
            this.AboutHeader = new CodeVendor.Controls.Grouper();
            this.aboutCustomerSupportGrouper.SuspendLayout();
            this.aboutFooterGrouper.SuspendLayout();
            this.SuspendLayout();
            // 
            // aboutCustomerSupportGrouper
            // 
            this.aboutCustomerSupportGrouper.BackgroundColor = Color.White;
            this.aboutCustomerSupportGrouper.BackgroundGradientColor = Color.White;
            this.aboutCustomerSupportGrouper.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.None;
            this.aboutCustomerSupportGrouper.BorderColor = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
            this.aboutCustomerSupportGrouper.BorderThickness = 1F;
            this.aboutCustomerSupportGrouper.Controls.Add(this.aboutEmailLinkLabel);
            this.aboutCustomerSupportGrouper.Controls.Add(this.aboutWebLabel);
            this.aboutCustomerSupportGrouper.Controls.Add(this.aboutWebLinkLabel);
            this.aboutCustomerSupportGrouper.Controls.Add(this.aboutEmailLabel);
            this.aboutCustomerSupportGrouper.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
            this.aboutCustomerSupportGrouper.GroupTextBoxColor = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
            this.aboutCustomerSupportGrouper.GroupTextBoxFullWidth = true;
            this.aboutCustomerSupportGrouper.GroupTextBoxGradientColor = Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
            this.aboutCustomerSupportGrouper.GroupTextBoxHeightOffset = 2;
            this.aboutCustomerSupportGrouper.GroupTextBoxIcon = null;
            this.aboutCustomerSupportGrouper.GroupTextBoxImage = null;
            this.aboutCustomerSupportGrouper.GroupTextBoxPaint = true;
            this.aboutCustomerSupportGrouper.GroupTextBoxTextColor = Color.White;
            this.aboutCustomerSupportGrouper.GroupTextBoxTitle = "<Customer Support>";
            this.aboutCustomerSupportGrouper.GroupTextDescriptionBoxTitle = "Description";
            this.aboutCustomerSupportGrouper.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.Group;
            this.aboutCustomerSupportGrouper.Location = new System.Drawing.Point(12, 72);
            this.aboutCustomerSupportGrouper.Name = "aboutCustomerSupportGrouper";
            this.aboutCustomerSupportGrouper.Padding = new System.Windows.Forms.Padding(20);
            this.aboutCustomerSupportGrouper.RoundBottomLeftCorner = true;
            this.aboutCustomerSupportGrouper.RoundBottomRightCorner = true;
            this.aboutCustomerSupportGrouper.RoundCorners = 10;
            this.aboutCustomerSupportGrouper.RoundTopLeftCorner = true;
            this.aboutCustomerSupportGrouper.RoundTopRightCorner = true;
            this.aboutCustomerSupportGrouper.ShadowColor = Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(78)))), ((int)(((byte)(118)))));
            this.aboutCustomerSupportGrouper.ShadowControl = true;
            this.aboutCustomerSupportGrouper.ShadowThickness = 2;
            this.aboutCustomerSupportGrouper.Size = new System.Drawing.Size(383, 118);
            this.aboutCustomerSupportGrouper.TabIndex = 2;
            // 
            // aboutEmailLinkLabel
            // 
            this.aboutEmailLinkLabel.AutoSize = true;
            this.aboutEmailLinkLabel.Location = new System.Drawing.Point(85, 45);
            this.aboutEmailLinkLabel.Name = "aboutEmailLinkLabel";
            this.aboutEmailLinkLabel.Size = new System.Drawing.Size(31, 13);
            this.aboutEmailLinkLabel.TabIndex = 3;
            this.aboutEmailLinkLabel.TabStop = true;
            this.aboutEmailLinkLabel.Text = "email";
            this.aboutEmailLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked);
            // 
            // aboutWebLabel
            // 
            this.aboutWebLabel.AutoSize = true;
            this.aboutWebLabel.Location = new System.Drawing.Point(25, 70);
            this.aboutWebLabel.Name = "aboutWebLabel";
            this.aboutWebLabel.Size = new System.Drawing.Size(45, 13);
            this.aboutWebLabel.TabIndex = 2;
            this.aboutWebLabel.Text = "<Web:>";
            // 
            // aboutWebLinkLabel
            // 
            this.aboutWebLinkLabel.AutoSize = true;
            this.aboutWebLinkLabel.Location = new System.Drawing.Point(85, 70);
            this.aboutWebLinkLabel.Name = "aboutWebLinkLabel";
            this.aboutWebLinkLabel.Size = new System.Drawing.Size(27, 13);
            this.aboutWebLinkLabel.TabIndex = 1;
            this.aboutWebLinkLabel.TabStop = true;
            this.aboutWebLinkLabel.Text = "web";
            this.aboutWebLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // aboutEmailLabel
            // 
            this.aboutEmailLabel.AutoSize = true;
            this.aboutEmailLabel.Location = new System.Drawing.Point(25, 45);
            this.aboutEmailLabel.Name = "aboutEmailLabel";
            this.aboutEmailLabel.Size = new System.Drawing.Size(47, 13);
            this.aboutEmailLabel.TabIndex = 0;
            this.aboutEmailLabel.Text = "<Email:>";
            // 
            // aboutFooterGrouper
            // 
            this.aboutFooterGrouper.BackgroundColor = Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.aboutFooterGrouper.BackgroundGradientColor = Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.aboutFooterGrouper.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Vertical;
            this.aboutFooterGrouper.BorderColor = Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(223)))), ((int)(((byte)(223)))));
            this.aboutFooterGrouper.BorderThickness = 1F;
            this.aboutFooterGrouper.Controls.Add(this.aboutOKButton);
            this.aboutFooterGrouper.Dock = DockStyle.Bottom;
            this.aboutFooterGrouper.ForeColor = Color.White;
            this.aboutFooterGrouper.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
            this.aboutFooterGrouper.GroupTextBoxColor = Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.aboutFooterGrouper.GroupTextBoxFullWidth = true;
            this.aboutFooterGrouper.GroupTextBoxGradientColor = Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(72)))), ((int)(((byte)(117)))));
            this.aboutFooterGrouper.GroupTextBoxHeightOffset = 0;
            this.aboutFooterGrouper.GroupTextBoxIcon = null;
            this.aboutFooterGrouper.GroupTextBoxImage = null;
            this.aboutFooterGrouper.GroupTextBoxPaint = true;
            this.aboutFooterGrouper.GroupTextBoxTextColor = Color.White;
            this.aboutFooterGrouper.GroupTextBoxTitle = "";
            this.aboutFooterGrouper.GroupTextDescriptionBoxTitle = "";
            this.aboutFooterGrouper.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.Footer;
            this.aboutFooterGrouper.Location = new System.Drawing.Point(0, 201);
            this.aboutFooterGrouper.Name = "aboutFooterGrouper";
            this.aboutFooterGrouper.Padding = new System.Windows.Forms.Padding(20);
            this.aboutFooterGrouper.RoundBottomLeftCorner = false;
            this.aboutFooterGrouper.RoundBottomRightCorner = false;
            this.aboutFooterGrouper.RoundCorners = 10;
            this.aboutFooterGrouper.RoundTopLeftCorner = false;
            this.aboutFooterGrouper.RoundTopRightCorner = false;
            this.aboutFooterGrouper.ShadowColor = Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(78)))), ((int)(((byte)(118)))));
            this.aboutFooterGrouper.ShadowControl = false;
            this.aboutFooterGrouper.ShadowThickness = 2;
            this.aboutFooterGrouper.Size = new System.Drawing.Size(408, 35);
            this.aboutFooterGrouper.TabIndex = 1;
            // 
            // aboutOKButton
            // 
            this.aboutOKButton.ForeColor = SystemColors.WindowText;
            this.aboutOKButton.Location = new System.Drawing.Point(320, 5);
            this.aboutOKButton.Name = "aboutOKButton";
            this.aboutOKButton.Size = new System.Drawing.Size(75, 23);
            this.aboutOKButton.TabIndex = 0;
            this.aboutOKButton.Text = "<OK>";
            this.aboutOKButton.UseVisualStyleBackColor = true;
            this.aboutOKButton.Click += new System.EventHandler(this.aboutOKButton_Click);
            // 
            // AboutHeader
            // 
            this.AboutHeader.BackgroundColor = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
            this.AboutHeader.BackgroundGradientColor = Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
            this.AboutHeader.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
            this.AboutHeader.BorderColor = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
            this.AboutHeader.BorderThickness = 1F;
            this.AboutHeader.Dock = DockStyle.Top;
            this.AboutHeader.ForeColor = Color.White;
            this.AboutHeader.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
            this.AboutHeader.GroupTextBoxColor = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
            this.AboutHeader.GroupTextBoxFullWidth = true;
            this.AboutHeader.GroupTextBoxGradientColor = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
            this.AboutHeader.GroupTextBoxHeightOffset = 0;
            this.AboutHeader.GroupTextBoxIcon = null;
            this.AboutHeader.GroupTextBoxImage = null;
            this.AboutHeader.GroupTextBoxPaint = true;
            this.AboutHeader.GroupTextBoxTextColor = Color.White;
            this.AboutHeader.GroupTextBoxTitle = "<Program Name>";
            this.AboutHeader.GroupTextDescriptionBoxTitle = "<Version 1.0a>";
            this.AboutHeader.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.Header;
            this.AboutHeader.Location = new System.Drawing.Point(0, 0);
            this.AboutHeader.Name = "AboutHeader";
            this.AboutHeader.Padding = new System.Windows.Forms.Padding(20);
            this.AboutHeader.RoundBottomLeftCorner = true;
            this.AboutHeader.RoundBottomRightCorner = true;
            this.AboutHeader.RoundCorners = 10;
            this.AboutHeader.RoundTopLeftCorner = false;
            this.AboutHeader.RoundTopRightCorner = false;
            this.AboutHeader.ShadowColor = Color.FromArgb(((int)(((byte)(161)))), ((int)(((byte)(171)))), ((int)(((byte)(181)))));
            this.AboutHeader.ShadowControl = true;
            this.AboutHeader.ShadowThickness = 2;
            this.AboutHeader.Size = new System.Drawing.Size(408, 55);
            this.AboutHeader.TabIndex = 0;
            // 
            // FormAbout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new System.Drawing.Size(408, 236);
            this.Controls.Add(this.aboutCustomerSupportGrouper);
            this.Controls.Add(this.aboutFooterGrouper);
            this.Controls.Add(this.AboutHeader);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAbout";
            this.Text = "About";
            this.aboutCustomerSupportGrouper.ResumeLayout(false);
            this.aboutCustomerSupportGrouper.PerformLayout();
            this.aboutFooterGrouper.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
