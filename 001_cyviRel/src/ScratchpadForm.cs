/*
 * Modal dialog for editing one string in a multi-line, length-limited text box. The constructor
 * only stores the title, description, initial text and limit. ScratchpadForm_Load then copies them
 * into the window caption, the header and the text box, and sets the localized button captions. OK
 * and Cancel each set DialogResult and close the form. The caller then reads the edited text back
 * through GetScratchPadString.
 */
namespace cyviRel
{
    using System;

    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    #region

    using System.Resources;
    using WordFiles;

    #endregion

    public class ScratchpadForm : System.Windows.Forms.Form
    {
        private string windowTitle;
        private string windowDescription;
        private string scratchPadEditString;
        private int scratchPadEditStringMaxLength;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox scratchPadTextBox;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button oKButton;
        private CodeVendor.Controls.Grouper scratchpadFooterGrouper;
        private CodeVendor.Controls.Grouper scratchpadHeader;


        #region Methods

        /// <summary>
        /// The arguments are only kept in fields and no control changes here; they take effect when
        /// ScratchpadForm_Load runs as the form is first shown.
        /// </summary>
        public ScratchpadForm(string title, string description, string scratchPadString, int maxLength)
        {
            // The InitializeComponent() call is required for Windows Forms
            // designer support.
            this.InitializeComponent();

            this.windowTitle = title;
            this.windowDescription = description;
            this.scratchPadEditString = scratchPadString;
            this.scratchPadEditStringMaxLength = maxLength;
        }

        private void ScratchpadForm_Load(object sender, System.EventArgs e)
        {
            Text = windowTitle;
            this.scratchpadHeader.GroupTextBoxTitle = this.windowTitle;
            this.scratchpadHeader.GroupTextDescriptionBoxTitle = this.windowDescription;

            scratchPadTextBox.Text = this.scratchPadEditString;
            // MaxLength only limits what the user types, and 0 means no limit; the initial text
            // assigned just above is not cut to this length.
            scratchPadTextBox.MaxLength = this.scratchPadEditStringMaxLength;

            oKButton.Text = Words.GetText((int)textIndex.OK);
            cancelButton.Text = Words.GetText((int)textIndex.Cancel);
            this.CenterToParent();
        }


        private void oKButton_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }


        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }


        /// <summary>
        /// Reads the text box at the time of the call and refreshes the stored copy, so it returns
        /// the edited text whichever button closed the form; DialogResult is not consulted here.
        /// </summary>
        public string GetScratchPadString()
        {
            this.scratchPadEditString = scratchPadTextBox.Text;
            return this.scratchPadEditString;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.scratchPadTextBox = new System.Windows.Forms.TextBox();
            this.scratchpadHeader = new CodeVendor.Controls.Grouper();
            this.scratchpadFooterGrouper = new CodeVendor.Controls.Grouper();
            this.cancelButton = new System.Windows.Forms.Button();
            this.oKButton = new System.Windows.Forms.Button();
            this.scratchpadFooterGrouper.SuspendLayout();
            this.SuspendLayout();
            // 
            // scratchPadTextBox
            // 
            this.scratchPadTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.scratchPadTextBox.Location = new System.Drawing.Point(15, 65);
            this.scratchPadTextBox.Multiline = true;
            this.scratchPadTextBox.Name = "scratchPadTextBox";
            this.scratchPadTextBox.Size = new System.Drawing.Size(355, 110);
            this.scratchPadTextBox.TabIndex = 0;
            // 
            // scratchpadHeader
            // 
            this.scratchpadHeader.BackgroundColor = System.Drawing.Color.FromArgb(4, 72, 117);
            this.scratchpadHeader.BackgroundGradientColor = System.Drawing.Color.FromArgb(127, 166, 191);
            this.scratchpadHeader.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
            this.scratchpadHeader.BorderColor = System.Drawing.Color.FromArgb(4, 72, 117);
            this.scratchpadHeader.BorderThickness = 1F;
            this.scratchpadHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.scratchpadHeader.ForeColor = System.Drawing.Color.White;
            this.scratchpadHeader.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
            this.scratchpadHeader.GroupTextBoxColor = System.Drawing.Color.FromArgb(4, 72, 117);
            this.scratchpadHeader.GroupTextBoxFullWidth = true;
            this.scratchpadHeader.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(4, 72, 117);
            this.scratchpadHeader.GroupTextBoxHeightOffset = 0;
            this.scratchpadHeader.GroupTextBoxIcon = null;
            this.scratchpadHeader.GroupTextBoxImage = null;
            this.scratchpadHeader.GroupTextBoxPaint = true;
            this.scratchpadHeader.GroupTextBoxTextColor = System.Drawing.Color.White;
            this.scratchpadHeader.GroupTextBoxTitle = "<Scratchpad>";
            this.scratchpadHeader.GroupTextDescriptionBoxTitle = "<Enter/Edit Scrathpad text>";
            this.scratchpadHeader.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.Header;
            this.scratchpadHeader.Location = new System.Drawing.Point(0, 0);
            this.scratchpadHeader.Name = "scratchpadHeader";
            this.scratchpadHeader.Padding = new System.Windows.Forms.Padding(20);
            this.scratchpadHeader.RoundBottomLeftCorner = true;
            this.scratchpadHeader.RoundBottomRightCorner = true;
            this.scratchpadHeader.RoundCorners = 10;
            this.scratchpadHeader.RoundTopLeftCorner = false;
            this.scratchpadHeader.RoundTopRightCorner = false;
            this.scratchpadHeader.ShadowColor = System.Drawing.Color.FromArgb(161, 171, 181);
            this.scratchpadHeader.ShadowControl = true;
            this.scratchpadHeader.ShadowThickness = 2;
            this.scratchpadHeader.Size = new System.Drawing.Size(378, 55);
            this.scratchpadHeader.TabIndex = 6;
            // 
            // scratchpadFooterGrouper
            // 
            this.scratchpadFooterGrouper.BackgroundColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.scratchpadFooterGrouper.BackgroundGradientColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.scratchpadFooterGrouper.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Vertical;
            this.scratchpadFooterGrouper.BorderColor = System.Drawing.Color.FromArgb(223, 223, 223);
            this.scratchpadFooterGrouper.BorderThickness = 1F;
            this.scratchpadFooterGrouper.Controls.Add(this.cancelButton);
            this.scratchpadFooterGrouper.Controls.Add(this.oKButton);
            this.scratchpadFooterGrouper.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.scratchpadFooterGrouper.ForeColor = System.Drawing.Color.White;
            this.scratchpadFooterGrouper.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
            this.scratchpadFooterGrouper.GroupTextBoxColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.scratchpadFooterGrouper.GroupTextBoxFullWidth = true;
            this.scratchpadFooterGrouper.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(4, 72, 117);
            this.scratchpadFooterGrouper.GroupTextBoxHeightOffset = 0;
            this.scratchpadFooterGrouper.GroupTextBoxIcon = null;
            this.scratchpadFooterGrouper.GroupTextBoxImage = null;
            this.scratchpadFooterGrouper.GroupTextBoxPaint = true;
            this.scratchpadFooterGrouper.GroupTextBoxTextColor = System.Drawing.Color.White;
            this.scratchpadFooterGrouper.GroupTextBoxTitle = "";
            this.scratchpadFooterGrouper.GroupTextDescriptionBoxTitle = "";
            this.scratchpadFooterGrouper.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.Footer;
            this.scratchpadFooterGrouper.Location = new System.Drawing.Point(0, 188);
            this.scratchpadFooterGrouper.Name = "scratchpadFooterGrouper";
            this.scratchpadFooterGrouper.Padding = new System.Windows.Forms.Padding(20);
            this.scratchpadFooterGrouper.RoundBottomLeftCorner = false;
            this.scratchpadFooterGrouper.RoundBottomRightCorner = false;
            this.scratchpadFooterGrouper.RoundCorners = 10;
            this.scratchpadFooterGrouper.RoundTopLeftCorner = false;
            this.scratchpadFooterGrouper.RoundTopRightCorner = false;
            this.scratchpadFooterGrouper.ShadowColor = System.Drawing.Color.FromArgb(11, 78, 118);
            this.scratchpadFooterGrouper.ShadowControl = false;
            this.scratchpadFooterGrouper.ShadowThickness = 2;
            this.scratchpadFooterGrouper.Size = new System.Drawing.Size(378, 35);
            this.scratchpadFooterGrouper.TabIndex = 5;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.cancelButton.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cancelButton.Location = new System.Drawing.Point(295, 6);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "<cancel>";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // oKButton
            // 
            this.oKButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.oKButton.ForeColor = System.Drawing.SystemColors.WindowText;
            this.oKButton.Location = new System.Drawing.Point(210, 6);
            this.oKButton.Name = "oKButton";
            this.oKButton.Size = new System.Drawing.Size(75, 23);
            this.oKButton.TabIndex = 2;
            this.oKButton.Text = "<OK>";
            this.oKButton.UseVisualStyleBackColor = true;
            this.oKButton.Click += new System.EventHandler(this.oKButton_Click);
            // 
            // ScratchpadForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(378, 223);
            this.Controls.Add(this.scratchpadHeader);
            this.Controls.Add(this.scratchpadFooterGrouper);
            this.Controls.Add(this.scratchPadTextBox);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScratchpadForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "ScratchpadForm";
            this.Load += new System.EventHandler(this.ScratchpadForm_Load);
            this.scratchpadFooterGrouper.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }


        #endregion Methods
    }
}
