using System.Windows.Forms;
namespace cyviRel
{
	partial class FormUploadTypeSelect
	{
		private System.ComponentModel.IContainer components;

		private CodeVendor.Controls.Grouper uploadTypeHeader;
		private CodeVendor.Controls.Grouper uploadTypeFooterGrouper;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.TextBox telnumberTextBox;
		private Label telNumberlabel;
		private ComboBox connectionComboBox;
		private Label connectionLable;
		private System.Windows.Forms.Button uploadButton;

		protected override void Dispose (bool disposing)
		{
			if (disposing && (components != null)) components.Dispose();
			base.Dispose (disposing);
		}

		private void InitializeComponent ()
		{
			this.telnumberTextBox = new System.Windows.Forms.TextBox();
			this.telNumberlabel = new System.Windows.Forms.Label();
			this.connectionComboBox = new System.Windows.Forms.ComboBox();
			this.connectionLable = new System.Windows.Forms.Label();
			this.uploadTypeFooterGrouper = new CodeVendor.Controls.Grouper();
			this.uploadButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.uploadTypeHeader = new CodeVendor.Controls.Grouper();
			this.uploadTypeFooterGrouper.SuspendLayout();
			this.SuspendLayout();
			// 
			// telnumberTextBox
			// 
			this.telnumberTextBox.Location = new System.Drawing.Point(185, 105);
			this.telnumberTextBox.Name = "telnumberTextBox";
			this.telnumberTextBox.Size = new System.Drawing.Size(155, 20);
			this.telnumberTextBox.TabIndex = 15;
			// 
			// telNumberlabel
			// 
			this.telNumberlabel.AutoSize = true;
			this.telNumberlabel.Location = new System.Drawing.Point(20, 109);
			this.telNumberlabel.Name = "telNumberlabel";
			this.telNumberlabel.Size = new System.Drawing.Size(77, 13);
			this.telNumberlabel.TabIndex = 14;
			this.telNumberlabel.Text = "<Tel Number:>";
			// 
			// connectionComboBox
			// 
			this.connectionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.connectionComboBox.FormattingEnabled = true;
			this.connectionComboBox.Location = new System.Drawing.Point(185, 75);
			this.connectionComboBox.Name = "connectionComboBox";
			this.connectionComboBox.Size = new System.Drawing.Size(155, 21);
			this.connectionComboBox.TabIndex = 13;
			this.connectionComboBox.SelectedIndexChanged += new System.EventHandler(this.OnConnectionComboBoxSelectedIndexChanged);
			// 
			// connectionLable
			// 
			this.connectionLable.AutoSize = true;
			this.connectionLable.Location = new System.Drawing.Point(20, 80);
			this.connectionLable.Name = "connectionLable";
			this.connectionLable.Size = new System.Drawing.Size(76, 13);
			this.connectionLable.TabIndex = 12;
			this.connectionLable.Text = "<Connection:>";
			// 
			// uploadTypeFooterGrouper
			// 
			this.uploadTypeFooterGrouper.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
			this.uploadTypeFooterGrouper.BackgroundGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
			this.uploadTypeFooterGrouper.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
			this.uploadTypeFooterGrouper.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(223)))), ((int)(((byte)(223)))));
			this.uploadTypeFooterGrouper.BorderThickness = 1F;
			this.uploadTypeFooterGrouper.Controls.Add(this.uploadButton);
			this.uploadTypeFooterGrouper.Controls.Add(this.cancelButton);
			this.uploadTypeFooterGrouper.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.uploadTypeFooterGrouper.ForeColor = System.Drawing.Color.White;
			this.uploadTypeFooterGrouper.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Vertical;
			this.uploadTypeFooterGrouper.GroupTextBoxColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
			this.uploadTypeFooterGrouper.GroupTextBoxFullWidth = true;
			this.uploadTypeFooterGrouper.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(72)))), ((int)(((byte)(117)))));
			this.uploadTypeFooterGrouper.GroupTextBoxHeightOffset = 0;
			this.uploadTypeFooterGrouper.GroupTextBoxIcon = null;
			this.uploadTypeFooterGrouper.GroupTextBoxImage = null;
			this.uploadTypeFooterGrouper.GroupTextBoxPaint = true;
			this.uploadTypeFooterGrouper.GroupTextBoxTextColor = System.Drawing.Color.White;
			this.uploadTypeFooterGrouper.GroupTextBoxTitle = "";
			this.uploadTypeFooterGrouper.GroupTextDescriptionBoxTitle = "";
			this.uploadTypeFooterGrouper.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.LabelLine;
			this.uploadTypeFooterGrouper.Location = new System.Drawing.Point(0, 155);
			this.uploadTypeFooterGrouper.Name = "uploadTypeFooterGrouper";
			this.uploadTypeFooterGrouper.Padding = new System.Windows.Forms.Padding(20);
			this.uploadTypeFooterGrouper.RoundBottomLeftCorner = false;
			this.uploadTypeFooterGrouper.RoundBottomRightCorner = false;
			this.uploadTypeFooterGrouper.RoundCorners = 10;
			this.uploadTypeFooterGrouper.RoundTopLeftCorner = false;
			this.uploadTypeFooterGrouper.RoundTopRightCorner = false;
			this.uploadTypeFooterGrouper.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(78)))), ((int)(((byte)(118)))));
			this.uploadTypeFooterGrouper.ShadowControl = false;
			this.uploadTypeFooterGrouper.ShadowThickness = 2;
			this.uploadTypeFooterGrouper.Size = new System.Drawing.Size(364, 35);
			this.uploadTypeFooterGrouper.TabIndex = 2;
			// 
			// uploadButton
			// 
			this.uploadButton.ForeColor = System.Drawing.SystemColors.WindowText;
			this.uploadButton.Location = new System.Drawing.Point(195, 5);
			this.uploadButton.Name = "uploadButton";
			this.uploadButton.Size = new System.Drawing.Size(75, 23);
			this.uploadButton.TabIndex = 2;
			this.uploadButton.Text = "<Upload>";
			this.uploadButton.UseVisualStyleBackColor = true;
			this.uploadButton.Click += new System.EventHandler(this.OnUploadButtonClick);
			// 
			// cancelButton
			// 
			this.cancelButton.ForeColor = System.Drawing.SystemColors.WindowText;
			this.cancelButton.Location = new System.Drawing.Point(280, 5);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 1;
			this.cancelButton.Text = "<Cancel>";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.OnCancelButtonClick);
			// 
			// uploadTypeHeader
			// 
			this.uploadTypeHeader.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
			this.uploadTypeHeader.BackgroundGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
			this.uploadTypeHeader.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Vertical;
			this.uploadTypeHeader.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
			this.uploadTypeHeader.BorderThickness = 1F;
			this.uploadTypeHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.uploadTypeHeader.ForeColor = System.Drawing.Color.White;
			this.uploadTypeHeader.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Vertical;
			this.uploadTypeHeader.GroupTextBoxColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
			this.uploadTypeHeader.GroupTextBoxFullWidth = true;
			this.uploadTypeHeader.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
			this.uploadTypeHeader.GroupTextBoxHeightOffset = 0;
			this.uploadTypeHeader.GroupTextBoxIcon = null;
			this.uploadTypeHeader.GroupTextBoxImage = null;
			this.uploadTypeHeader.GroupTextBoxPaint = true;
			this.uploadTypeHeader.GroupTextBoxTextColor = System.Drawing.Color.White;
			this.uploadTypeHeader.GroupTextBoxTitle = "<Upload Method>";
			this.uploadTypeHeader.GroupTextDescriptionBoxTitle = "<Select how to configure the logger>";
			this.uploadTypeHeader.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.FullTextBox;
			this.uploadTypeHeader.Location = new System.Drawing.Point(0, 0);
			this.uploadTypeHeader.Name = "uploadTypeHeader";
			this.uploadTypeHeader.Padding = new System.Windows.Forms.Padding(20);
			this.uploadTypeHeader.RoundBottomLeftCorner = true;
			this.uploadTypeHeader.RoundBottomRightCorner = true;
			this.uploadTypeHeader.RoundCorners = 10;
			this.uploadTypeHeader.RoundTopLeftCorner = false;
			this.uploadTypeHeader.RoundTopRightCorner = false;
			this.uploadTypeHeader.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(161)))), ((int)(((byte)(171)))), ((int)(((byte)(181)))));
			this.uploadTypeHeader.ShadowControl = true;
			this.uploadTypeHeader.ShadowThickness = 2;
			this.uploadTypeHeader.Size = new System.Drawing.Size(364, 55);
			this.uploadTypeHeader.TabIndex = 1;
			// 
			// FormUploadTypeSelect
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(364, 190);
			this.Controls.Add(this.telnumberTextBox);
			this.Controls.Add(this.telNumberlabel);
			this.Controls.Add(this.connectionComboBox);
			this.Controls.Add(this.connectionLable);
			this.Controls.Add(this.uploadTypeFooterGrouper);
			this.Controls.Add(this.uploadTypeHeader);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormUploadTypeSelect";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "FormUploadTypeSelect";
			this.Load += new System.EventHandler(this.OnFormUploadTypeSelectLoad);
			this.uploadTypeFooterGrouper.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
