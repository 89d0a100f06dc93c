/*
 * Dialog that sends one test message with SMTP settings given to its constructor, so the user can
 * check them against a recipient typed into the form. The constructor stores the host, SSL flag,
 * port, credentials and sender, then sets the localized texts. testButton_Click validates the
 * typed address, sends through Email.SendEmail and shows any failure in a message box. The form
 * stays open after a test and closes only through the cancel button.
 */
using System;
using System.Windows.Forms;
using DrareNor;
using WordFiles;

namespace cyviRel
{
	/// <summary>
	/// Summary description for FormEmailTest.
	/// </summary>
	public class FormEmailTest : Form
	{
		private string testEmailHost;
		private bool testSsl;
		private int testEmailPort;
		private string testUserName;
		private string testPassWord;
		private string testFromAddress;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private Label toAdressLabel;
		private TextBox toAddressTextBox;
		private Button testButton;
		private Button cancelButton;
		private CodeVendor.Controls.Grouper emailTestFooterGrouper;
		private CodeVendor.Controls.Grouper emailTestHeader;

		public FormEmailTest(string emailHost, bool ssl, long emailPort, 
			string userName, string passWord, string fromAddress)
		{
			this.testEmailHost = emailHost;
			this.testSsl = ssl;
			// The cast from long is unchecked by default, so a port outside int range is truncated
			// rather than rejected.
			this.testEmailPort = (int)emailPort;
			this.testUserName = userName;
			this.testPassWord = passWord;
			this.testFromAddress = fromAddress;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.StartPosition = FormStartPosition.CenterParent;
			this.ShowInTaskbar = false;

			// set up text
			this.Text = Words.GetText(728);
			this.emailTestHeader.GroupTextBoxTitle = Words.GetText(728);
			this.emailTestHeader.GroupTextDescriptionBoxTitle = Words.GetText(730);
			this.cancelButton.Text = Words.GetText(91);
			this.toAdressLabel.Text = Words.GetTextPrompt(336);
			this.testButton.Text = Words.GetText(729);
		}

		private void testButton_Click(object sender, EventArgs e)
		{
			try
			{
				VerifyEmailAddress veAddress = new VerifyEmailAddress();
				string toAddress = this.toAddressTextBox.Text;
				// An address that fails IsValidEmail is never sent, and the error message quotes
				// it back to the user.
				if (veAddress.IsValidEmail(toAddress))
				{
					Email emailer = new Email();
					// Subject and body are both the fixed text "CyviRel Test", so the received
					// message can be matched to this test.
					if (!emailer.SendEmail(toAddress, this.testFromAddress, "CyviRel Test", 
						"CyviRel Test", this.testEmailHost, this.testEmailPort, this.testSsl, 
						this.testUserName, this.testPassWord))
					{
						// SendEmail signals failure by returning false and putting the reason in
						// lastError; a successful send shows no confirmation.
						MessageBox.Show(emailer.lastError, Words.GetText(92),
							MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
				else 
				{
					MessageBox.Show("'" + toAddress + "' " + Words.GetText(726),
						Words.GetText(725), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			catch (Exception ex)
			{
				// Any exception from validation or sending is shown in the same error box, so it
				// does not escape the handler.
				MessageBox.Show(ex.Message, Words.GetText(92),
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}


		private void cancelButton_Click(object sender, EventArgs e)
		{
			// Cancel is the only result this form sets; a test, whether it succeeds or fails,
			// leaves DialogResult unchanged.
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.toAdressLabel = new System.Windows.Forms.Label();
			this.toAddressTextBox = new System.Windows.Forms.TextBox();
			this.testButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.emailTestFooterGrouper = new CodeVendor.Controls.Grouper();
			this.emailTestHeader = new CodeVendor.Controls.Grouper();
			this.emailTestFooterGrouper.SuspendLayout();
			this.SuspendLayout();
			// 
			// toAdressLabel
			// 
			this.toAdressLabel.AutoSize = true;
			this.toAdressLabel.Location = new System.Drawing.Point(15, 75);
			this.toAdressLabel.Name = "toAdressLabel";
			this.toAdressLabel.Size = new System.Drawing.Size(35, 13);
			this.toAdressLabel.TabIndex = 0;
			this.toAdressLabel.Text = "<To:>";
			// 
			// toAddressTextBox
			// 
			this.toAddressTextBox.Location = new System.Drawing.Point(35, 100);
			this.toAddressTextBox.Name = "toAddressTextBox";
			this.toAddressTextBox.Size = new System.Drawing.Size(255, 20);
			this.toAddressTextBox.TabIndex = 1;
			// 
			// testButton
			// 
			this.testButton.ForeColor = System.Drawing.SystemColors.WindowText;
			this.testButton.Location = new System.Drawing.Point(300, 100);
			this.testButton.Name = "testButton";
			this.testButton.Size = new System.Drawing.Size(75, 23);
			this.testButton.TabIndex = 2;
			this.testButton.Text = "<Send>";
			this.testButton.UseVisualStyleBackColor = true;
			this.testButton.Click += new System.EventHandler(this.testButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.ForeColor = System.Drawing.SystemColors.WindowText;
			this.cancelButton.Location = new System.Drawing.Point(300, 5);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = "<Cancel>";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// emailTestFooterGrouper
			// 
			this.emailTestFooterGrouper.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
			this.emailTestFooterGrouper.BackgroundGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
			this.emailTestFooterGrouper.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Vertical;
			this.emailTestFooterGrouper.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(223)))), ((int)(((byte)(223)))));
			this.emailTestFooterGrouper.BorderThickness = 1F;
			this.emailTestFooterGrouper.Controls.Add(this.cancelButton);
			this.emailTestFooterGrouper.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.emailTestFooterGrouper.ForeColor = System.Drawing.Color.White;
			this.emailTestFooterGrouper.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
			this.emailTestFooterGrouper.GroupTextBoxColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
			this.emailTestFooterGrouper.GroupTextBoxFullWidth = true;
			this.emailTestFooterGrouper.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(72)))), ((int)(((byte)(117)))));
			this.emailTestFooterGrouper.GroupTextBoxHeightOffset = 0;
			this.emailTestFooterGrouper.GroupTextBoxIcon = null;
			this.emailTestFooterGrouper.GroupTextBoxImage = null;
			this.emailTestFooterGrouper.GroupTextBoxPaint = true;
			this.emailTestFooterGrouper.GroupTextBoxTextColor = System.Drawing.Color.White;
			this.emailTestFooterGrouper.GroupTextBoxTitle = "";
			this.emailTestFooterGrouper.GroupTextDescriptionBoxTitle = "";
			this.emailTestFooterGrouper.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.Footer;
			this.emailTestFooterGrouper.Location = new System.Drawing.Point(0, 148);
			this.emailTestFooterGrouper.Name = "emailTestFooterGrouper";
			this.emailTestFooterGrouper.Padding = new System.Windows.Forms.Padding(20);
			this.emailTestFooterGrouper.RoundBottomLeftCorner = false;
			this.emailTestFooterGrouper.RoundBottomRightCorner = false;
			this.emailTestFooterGrouper.RoundCorners = 10;
			this.emailTestFooterGrouper.RoundTopLeftCorner = false;
			this.emailTestFooterGrouper.RoundTopRightCorner = false;
			this.emailTestFooterGrouper.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(78)))), ((int)(((byte)(118)))));
			this.emailTestFooterGrouper.ShadowControl = false;
			this.emailTestFooterGrouper.ShadowThickness = 2;
			this.emailTestFooterGrouper.Size = new System.Drawing.Size(387, 35);
			this.emailTestFooterGrouper.TabIndex = 4;
			// 
			// emailTestHeader
			// 
			this.emailTestHeader.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
			this.emailTestHeader.BackgroundGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
			this.emailTestHeader.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
			this.emailTestHeader.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
			this.emailTestHeader.BorderThickness = 1F;
			this.emailTestHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.emailTestHeader.ForeColor = System.Drawing.Color.White;
			this.emailTestHeader.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
			this.emailTestHeader.GroupTextBoxColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
			this.emailTestHeader.GroupTextBoxFullWidth = true;
			this.emailTestHeader.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
			this.emailTestHeader.GroupTextBoxHeightOffset = 0;
			this.emailTestHeader.GroupTextBoxIcon = null;
			this.emailTestHeader.GroupTextBoxImage = null;
			this.emailTestHeader.GroupTextBoxPaint = true;
			this.emailTestHeader.GroupTextBoxTextColor = System.Drawing.Color.White;
			this.emailTestHeader.GroupTextBoxTitle = "<Email Test>";
			this.emailTestHeader.GroupTextDescriptionBoxTitle = "<Enter recipient and press Send to test the email configuration>";
			this.emailTestHeader.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.Header;
			this.emailTestHeader.Location = new System.Drawing.Point(0, 0);
			this.emailTestHeader.Name = "emailTestHeader";
			this.emailTestHeader.Padding = new System.Windows.Forms.Padding(20);
			this.emailTestHeader.RoundBottomLeftCorner = true;
			this.emailTestHeader.RoundBottomRightCorner = true;
			this.emailTestHeader.RoundCorners = 10;
			this.emailTestHeader.RoundTopLeftCorner = false;
			this.emailTestHeader.RoundTopRightCorner = false;
			this.emailTestHeader.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(161)))), ((int)(((byte)(171)))), ((int)(((byte)(181)))));
			this.emailTestHeader.ShadowControl = true;
			this.emailTestHeader.ShadowThickness = 2;
			this.emailTestHeader.Size = new System.Drawing.Size(387, 55);
			this.emailTestHeader.TabIndex = 5;
			// 
			// FormEmailTest
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(387, 183);
			this.Controls.Add(this.emailTestHeader);
			this.Controls.Add(this.testButton);
			this.Controls.Add(this.toAddressTextBox);
			this.Controls.Add(this.toAdressLabel);
			this.Controls.Add(this.emailTestFooterGrouper);
			this.Name = "FormEmailTest";
			this.Text = "FormEmailTest";
			this.emailTestFooterGrouper.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
