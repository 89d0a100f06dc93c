namespace cyviRel
{
	partial class FormDeriveGraph
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private CodeVendor.Controls.Grouper grouperDeriveGraphItems;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.Button buttonValue;
		private System.Windows.Forms.Button buttonGraph;
		private CodeVendor.Controls.Grouper deriveGraphHeader;
		private CodeVendor.Controls.Grouper deriveGraphFooterGrouper;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Label labelDerivedGraphName;
		private System.Windows.Forms.ListView listViewDeriveList;
		private System.Windows.Forms.TextBox textBoxDerivedGraphName;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Windows Form Designer generated code
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.grouperDeriveGraphItems = new CodeVendor.Controls.Grouper();
			this.listViewDeriveList = new System.Windows.Forms.ListView();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.buttonValue = new System.Windows.Forms.Button();
			this.buttonGraph = new System.Windows.Forms.Button();
			this.deriveGraphHeader = new CodeVendor.Controls.Grouper();
			this.deriveGraphFooterGrouper = new CodeVendor.Controls.Grouper();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.labelDerivedGraphName = new System.Windows.Forms.Label();
			this.textBoxDerivedGraphName = new System.Windows.Forms.TextBox();
			this.deriveGraphFooterGrouper.SuspendLayout();
			this.grouperDeriveGraphItems.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelDerivedGraphName
			// 
			this.labelDerivedGraphName.AutoSize = true;
			this.labelDerivedGraphName.Location = new System.Drawing.Point(15, 80);
			this.labelDerivedGraphName.Name = "labelDerivedGraphName";
			this.labelDerivedGraphName.Size = new System.Drawing.Size(74, 13);
			this.labelDerivedGraphName.TabIndex = 4;
			this.labelDerivedGraphName.Text = "<Graph Title:>";
			// 
			// textBoxDerivedGraphName
			// 
			this.textBoxDerivedGraphName.Location = new System.Drawing.Point(130, 73);
			this.textBoxDerivedGraphName.Name = "textBoxDerivedGraphName";
			this.textBoxDerivedGraphName.Size = new System.Drawing.Size(325, 20);
			this.textBoxDerivedGraphName.TabIndex = 5;
			// 
			// deriveGraphFooterGrouper
			// 
			this.deriveGraphFooterGrouper.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
			this.deriveGraphFooterGrouper.BackgroundGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
			this.deriveGraphFooterGrouper.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Vertical;
			this.deriveGraphFooterGrouper.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(223)))), ((int)(((byte)(223)))));
			this.deriveGraphFooterGrouper.BorderThickness = 1F;
			this.deriveGraphFooterGrouper.Controls.Add(this.okButton);
			this.deriveGraphFooterGrouper.Controls.Add(this.cancelButton);
			this.deriveGraphFooterGrouper.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.deriveGraphFooterGrouper.ForeColor = System.Drawing.Color.White;
			this.deriveGraphFooterGrouper.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.None;
			this.deriveGraphFooterGrouper.GroupTextBoxColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
			this.deriveGraphFooterGrouper.GroupTextBoxFullWidth = true;
			this.deriveGraphFooterGrouper.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(72)))), ((int)(((byte)(117)))));
			this.deriveGraphFooterGrouper.GroupTextBoxHeightOffset = 0;
			this.deriveGraphFooterGrouper.GroupTextBoxIcon = null;
			this.deriveGraphFooterGrouper.GroupTextBoxImage = null;
			this.deriveGraphFooterGrouper.GroupTextBoxPaint = true;
			this.deriveGraphFooterGrouper.GroupTextBoxTextColor = System.Drawing.Color.White;
			this.deriveGraphFooterGrouper.GroupTextBoxTitle = "";
			this.deriveGraphFooterGrouper.GroupTextDescriptionBoxTitle = "";
			this.deriveGraphFooterGrouper.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.GroupBox;
			this.deriveGraphFooterGrouper.Location = new System.Drawing.Point(0, 394);
			this.deriveGraphFooterGrouper.Name = "deriveGraphFooterGrouper";
			this.deriveGraphFooterGrouper.Padding = new System.Windows.Forms.Padding(20);
			this.deriveGraphFooterGrouper.RoundBottomLeftCorner = false;
			this.deriveGraphFooterGrouper.RoundBottomRightCorner = false;
			this.deriveGraphFooterGrouper.RoundCorners = 10;
			this.deriveGraphFooterGrouper.RoundTopLeftCorner = false;
			this.deriveGraphFooterGrouper.RoundTopRightCorner = false;
			this.deriveGraphFooterGrouper.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(78)))), ((int)(((byte)(118)))));
			this.deriveGraphFooterGrouper.ShadowControl = false;
			this.deriveGraphFooterGrouper.ShadowThickness = 2;
			this.deriveGraphFooterGrouper.Size = new System.Drawing.Size(470, 35);
			this.deriveGraphFooterGrouper.TabIndex = 3;
			// 
			// okButton
			// 
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.okButton.ForeColor = System.Drawing.SystemColors.WindowText;
			this.okButton.Location = new System.Drawing.Point(300, 5);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 2;
			this.okButton.Text = "<OK>";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.ForeColor = System.Drawing.SystemColors.WindowText;
			this.cancelButton.Location = new System.Drawing.Point(385, 5);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 1;
			this.cancelButton.Text = "<Cancel>";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// deriveGraphHeader
			// 
			this.deriveGraphHeader.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
			this.deriveGraphHeader.BackgroundGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
			this.deriveGraphHeader.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.None;
			this.deriveGraphHeader.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
			this.deriveGraphHeader.BorderThickness = 1F;
			this.deriveGraphHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.deriveGraphHeader.ForeColor = System.Drawing.Color.White;
			this.deriveGraphHeader.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.None;
			this.deriveGraphHeader.GroupTextBoxColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
			this.deriveGraphHeader.GroupTextBoxFullWidth = true;
			this.deriveGraphHeader.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
			this.deriveGraphHeader.GroupTextBoxHeightOffset = 0;
			this.deriveGraphHeader.GroupTextBoxIcon = null;
			this.deriveGraphHeader.GroupTextBoxImage = null;
			this.deriveGraphHeader.GroupTextBoxPaint = true;
			this.deriveGraphHeader.GroupTextBoxTextColor = System.Drawing.Color.White;
			this.deriveGraphHeader.GroupTextBoxTitle = "<Derive Graph>";
			this.deriveGraphHeader.GroupTextDescriptionBoxTitle = "<Combine graphs and constant values>";
			this.deriveGraphHeader.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.GroupTextBoxAndDescription;
			this.deriveGraphHeader.Location = new System.Drawing.Point(0, 0);
			this.deriveGraphHeader.Name = "deriveGraphHeader";
			this.deriveGraphHeader.Padding = new System.Windows.Forms.Padding(20);
			this.deriveGraphHeader.RoundBottomLeftCorner = true;
			this.deriveGraphHeader.RoundBottomRightCorner = true;
			this.deriveGraphHeader.RoundCorners = 10;
			this.deriveGraphHeader.RoundTopLeftCorner = false;
			this.deriveGraphHeader.RoundTopRightCorner = false;
			this.deriveGraphHeader.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(161)))), ((int)(((byte)(171)))), ((int)(((byte)(181)))));
			this.deriveGraphHeader.ShadowControl = true;
			this.deriveGraphHeader.ShadowThickness = 2;
			this.deriveGraphHeader.Size = new System.Drawing.Size(470, 55);
			this.deriveGraphHeader.TabIndex = 2;
			// 
			// grouperDeriveGraphItems
			// 
			this.grouperDeriveGraphItems.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.grouperDeriveGraphItems.BackgroundColor = System.Drawing.Color.White;
			this.grouperDeriveGraphItems.BackgroundGradientColor = System.Drawing.Color.White;
			this.grouperDeriveGraphItems.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.BackwardDiagonal;
			this.grouperDeriveGraphItems.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
			this.grouperDeriveGraphItems.BorderThickness = 1F;
			this.grouperDeriveGraphItems.Controls.Add(this.listViewDeriveList);
			this.grouperDeriveGraphItems.Controls.Add(this.buttonDelete);
			this.grouperDeriveGraphItems.Controls.Add(this.buttonValue);
			this.grouperDeriveGraphItems.Controls.Add(this.buttonGraph);
			this.grouperDeriveGraphItems.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.None;
			this.grouperDeriveGraphItems.GroupTextBoxColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
			this.grouperDeriveGraphItems.GroupTextBoxFullWidth = true;
			this.grouperDeriveGraphItems.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
			this.grouperDeriveGraphItems.GroupTextBoxHeightOffset = 2;
			this.grouperDeriveGraphItems.GroupTextBoxIcon = null;
			this.grouperDeriveGraphItems.GroupTextBoxImage = null;
			this.grouperDeriveGraphItems.GroupTextBoxPaint = true;
			this.grouperDeriveGraphItems.GroupTextBoxTextColor = System.Drawing.Color.White;
			this.grouperDeriveGraphItems.GroupTextBoxTitle = "<Items>";
			this.grouperDeriveGraphItems.GroupTextDescriptionBoxTitle = "Description";
			this.grouperDeriveGraphItems.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.GroupTextBox;
			this.grouperDeriveGraphItems.Location = new System.Drawing.Point(15, 110);
			this.grouperDeriveGraphItems.Name = "grouperDeriveGraphItems";
			this.grouperDeriveGraphItems.Padding = new System.Windows.Forms.Padding(20);
			this.grouperDeriveGraphItems.RoundBottomLeftCorner = true;
			this.grouperDeriveGraphItems.RoundBottomRightCorner = true;
			this.grouperDeriveGraphItems.RoundCorners = 10;
			this.grouperDeriveGraphItems.RoundTopLeftCorner = true;
			this.grouperDeriveGraphItems.RoundTopRightCorner = true;
			this.grouperDeriveGraphItems.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
			this.grouperDeriveGraphItems.ShadowControl = true;
			this.grouperDeriveGraphItems.ShadowThickness = 2;
			this.grouperDeriveGraphItems.Size = new System.Drawing.Size(445, 270);
			this.grouperDeriveGraphItems.TabIndex = 0;
			// 
			// listViewDeriveList
			// 
			this.listViewDeriveList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.listViewDeriveList.HideSelection = false;
			this.listViewDeriveList.Location = new System.Drawing.Point(20, 40);
			this.listViewDeriveList.Name = "listViewDeriveList";
			this.listViewDeriveList.Size = new System.Drawing.Size(405, 175);
			this.listViewDeriveList.TabIndex = 3;
			this.listViewDeriveList.UseCompatibleStateImageBehavior = false;
			this.listViewDeriveList.View = System.Windows.Forms.View.List;
			// 
			// buttonDelete
			// 
			this.buttonDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonDelete.Location = new System.Drawing.Point(345, 230);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.Size = new System.Drawing.Size(75, 23);
			this.buttonDelete.TabIndex = 2;
			this.buttonDelete.Text = "<Delete>";
			this.buttonDelete.UseVisualStyleBackColor = true;
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// buttonValue
			// 
			this.buttonValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonValue.Location = new System.Drawing.Point(155, 230);
			this.buttonValue.Name = "buttonValue";
			this.buttonValue.Size = new System.Drawing.Size(110, 23);
			this.buttonValue.TabIndex = 1;
			this.buttonValue.Text = "<Add Value...>";
			this.buttonValue.UseVisualStyleBackColor = true;
			this.buttonValue.Click += new System.EventHandler(this.buttonValue_Click);
			// 
			// buttonGraph
			// 
			this.buttonGraph.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonGraph.Location = new System.Drawing.Point(25, 230);
			this.buttonGraph.Name = "buttonGraph";
			this.buttonGraph.Size = new System.Drawing.Size(110, 23);
			this.buttonGraph.TabIndex = 0;
			this.buttonGraph.Text = "<Add Graph...>";
			this.buttonGraph.UseVisualStyleBackColor = true;
			this.buttonGraph.Click += new System.EventHandler(this.buttonGraph_Click);
			// 
			// FormDeriveGraph
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(470, 429);
			this.Controls.Add(this.textBoxDerivedGraphName);
			this.Controls.Add(this.labelDerivedGraphName);
			this.Controls.Add(this.deriveGraphFooterGrouper);
			this.Controls.Add(this.deriveGraphHeader);
			this.Controls.Add(this.grouperDeriveGraphItems);
			this.MinimizeBox = false;
			this.Name = "FormDeriveGraph";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "FormDeriveGraph";
			this.deriveGraphFooterGrouper.ResumeLayout(false);
			this.grouperDeriveGraphItems.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
