namespace cyviRel
{
	partial class Form1
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.MenuStrip menuStrip1;
		public System.Windows.Forms.ToolStripMenuItem fileMenuItem;
		public System.Windows.Forms.ToolStripMenuItem exitMenuItem;
		public System.Windows.Forms.ToolStripMenuItem configurationMenuItem;
		public System.Windows.Forms.ToolStripMenuItem quickStartMenuItem;
		public System.Windows.Forms.ToolStripMenuItem helpMenuItem;
		public System.Windows.Forms.ToolStripMenuItem aboutMenuItem;

		private System.Windows.Forms.SplitContainer splitContainer1;
		public System.Windows.Forms.TabControl databaseTabControl;
		private System.Windows.Forms.Panel searchPanel;
		private System.Windows.Forms.Label searchLabel;
		public System.Windows.Forms.TextBox searchTextBox;
		public System.Windows.Forms.Button searchUpButton;
		public System.Windows.Forms.Button searchDownButton;
		public System.Windows.Forms.TabControl workTabControl;
		private System.Windows.Forms.ImageList databaseTreeImageList;

		private System.Windows.Forms.StatusStrip statusStrip1;
		public System.Windows.Forms.ToolStripStatusLabel statusLabel;
		public System.Windows.Forms.ToolStripStatusLabel downloadCommsTitleLabel;
		public System.Windows.Forms.ToolStripStatusLabel downloadStateLabel;
		public ToolStripProgressBarEx.ToolStripProgressBarEx downloadProgressBar;
		public System.Windows.Forms.ToolStripStatusLabel instantValuesCommsTitleLabel;
		public ToolStripProgressBarEx.ToolStripProgressBarEx instantValuesProgressBar;
		public System.Windows.Forms.ToolStripStatusLabel calibrationCommsTitleLabel;
		public System.Windows.Forms.ToolStripStatusLabel calibrationStateLabel;
		public ToolStripProgressBarEx.ToolStripProgressBarEx calibrationProgressBar;
		public System.Windows.Forms.ToolStripStatusLabel reZeroCommsTitleLabel;
		public System.Windows.Forms.ToolStripStatusLabel reZeroStateLabel;
		public ToolStripProgressBarEx.ToolStripProgressBarEx reZeroProgressBar;
		public System.Windows.Forms.ToolStripStatusLabel prvInstantValuesCommsTitleLabel;
		public ToolStripProgressBarEx.ToolStripProgressBarEx prvInstantValuesProgressBar;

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
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.configurationMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.quickStartMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.databaseTabControl = new System.Windows.Forms.TabControl();
			this.searchPanel = new System.Windows.Forms.Panel();
			this.searchLabel = new System.Windows.Forms.Label();
			this.searchTextBox = new System.Windows.Forms.TextBox();
			this.searchUpButton = new System.Windows.Forms.Button();
			this.searchDownButton = new System.Windows.Forms.Button();
			this.workTabControl = new System.Windows.Forms.TabControl();
			this.databaseTreeImageList = new System.Windows.Forms.ImageList();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.downloadCommsTitleLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.downloadStateLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.downloadProgressBar = new ToolStripProgressBarEx.ToolStripProgressBarEx();
			this.instantValuesCommsTitleLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.instantValuesProgressBar = new ToolStripProgressBarEx.ToolStripProgressBarEx();
			this.calibrationCommsTitleLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.calibrationStateLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.calibrationProgressBar = new ToolStripProgressBarEx.ToolStripProgressBarEx();
			this.reZeroCommsTitleLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.reZeroStateLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.reZeroProgressBar = new ToolStripProgressBarEx.ToolStripProgressBarEx();
			this.prvInstantValuesCommsTitleLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.prvInstantValuesProgressBar = new ToolStripProgressBarEx.ToolStripProgressBarEx();
			this.menuStrip1.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.searchPanel.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.fileMenuItem,
				this.configurationMenuItem,
				this.helpMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(1016, 24);
			this.menuStrip1.TabIndex = 0;
			// 
			// fileMenuItem
			// 
			this.fileMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.exitMenuItem});
			this.fileMenuItem.Name = "fileMenuItem";
			this.fileMenuItem.Text = "<File>";
			// 
			// exitMenuItem
			// 
			this.exitMenuItem.Name = "exitMenuItem";
			this.exitMenuItem.Text = "<Exit>";
			this.exitMenuItem.Click += new System.EventHandler(this.exitMenuItem_Click);
			// 
			// configurationMenuItem
			// 
			this.configurationMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.quickStartMenuItem});
			this.configurationMenuItem.Name = "configurationMenuItem";
			this.configurationMenuItem.Text = "<Configuration>";
			// 
			// quickStartMenuItem
			// 
			this.quickStartMenuItem.Name = "quickStartMenuItem";
			this.quickStartMenuItem.Text = "<Quick start>";
			this.quickStartMenuItem.Click += new System.EventHandler(this.quickStartMenuItem_Click);
			// 
			// helpMenuItem
			// 
			this.helpMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.aboutMenuItem});
			this.helpMenuItem.Name = "helpMenuItem";
			this.helpMenuItem.Text = "<Help>";
			// 
			// aboutMenuItem
			// 
			this.aboutMenuItem.Name = "aboutMenuItem";
			this.aboutMenuItem.Text = "<About>";
			this.aboutMenuItem.Click += new System.EventHandler(this.aboutMenuItem_Click);
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 24);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel1.Controls.Add(this.databaseTabControl);
			this.splitContainer1.Panel1.Controls.Add(this.searchPanel);
			this.splitContainer1.Panel2.Controls.Add(this.workTabControl);
			this.splitContainer1.Size = new System.Drawing.Size(1016, 680);
			this.splitContainer1.SplitterDistance = 220;
			this.splitContainer1.TabIndex = 1;
			this.splitContainer1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer1_SplitterMoved);
			// 
			// databaseTabControl
			// 
			this.databaseTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.databaseTabControl.Name = "databaseTabControl";
			this.databaseTabControl.TabIndex = 0;
			// 
			// searchPanel
			// 
			this.searchPanel.Controls.Add(this.searchDownButton);
			this.searchPanel.Controls.Add(this.searchUpButton);
			this.searchPanel.Controls.Add(this.searchTextBox);
			this.searchPanel.Controls.Add(this.searchLabel);
			this.searchPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.searchPanel.Name = "searchPanel";
			this.searchPanel.Size = new System.Drawing.Size(220, 72);
			this.searchPanel.TabIndex = 1;
			// 
			// searchLabel
			// 
			this.searchLabel.AutoSize = true;
			this.searchLabel.Location = new System.Drawing.Point(3, 4);
			this.searchLabel.Name = "searchLabel";
			this.searchLabel.Text = "<Search text>";
			// 
			// searchTextBox
			// 
			this.searchTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.searchTextBox.Location = new System.Drawing.Point(3, 20);
			this.searchTextBox.Name = "searchTextBox";
			this.searchTextBox.Size = new System.Drawing.Size(214, 20);
			this.searchTextBox.TabIndex = 0;
			this.searchTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.searchTextBox_KeyDown);
			// 
			// searchUpButton
			// 
			this.searchUpButton.Location = new System.Drawing.Point(3, 44);
			this.searchUpButton.Name = "searchUpButton";
			this.searchUpButton.Size = new System.Drawing.Size(95, 24);
			this.searchUpButton.TabIndex = 1;
			this.searchUpButton.Text = "<Search up>";
			this.searchUpButton.UseVisualStyleBackColor = true;
			this.searchUpButton.Click += new System.EventHandler(this.searchUpButton_Click);
			// 
			// searchDownButton
			// 
			this.searchDownButton.Location = new System.Drawing.Point(102, 44);
			this.searchDownButton.Name = "searchDownButton";
			this.searchDownButton.Size = new System.Drawing.Size(95, 24);
			this.searchDownButton.TabIndex = 2;
			this.searchDownButton.Text = "<Search down>";
			this.searchDownButton.UseVisualStyleBackColor = true;
			this.searchDownButton.Click += new System.EventHandler(this.searchDownButton_Click);
			// 
			// workTabControl
			// 
			this.workTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.workTabControl.Name = "workTabControl";
			this.workTabControl.TabIndex = 0;
			// 
			// databaseTreeImageList
			// 
			this.databaseTreeImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.databaseTreeImageList.ImageSize = new System.Drawing.Size(16, 16);
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.statusLabel,
				this.downloadCommsTitleLabel,
				this.downloadStateLabel,
				this.downloadProgressBar,
				this.instantValuesCommsTitleLabel,
				this.instantValuesProgressBar,
				this.calibrationCommsTitleLabel,
				this.calibrationStateLabel,
				this.calibrationProgressBar,
				this.reZeroCommsTitleLabel,
				this.reZeroStateLabel,
				this.reZeroProgressBar,
				this.prvInstantValuesCommsTitleLabel,
				this.prvInstantValuesProgressBar});
			this.statusStrip1.AutoSize = false;
			this.statusStrip1.Location = new System.Drawing.Point(0, 704);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(1016, 22);
			this.statusStrip1.TabIndex = 2;
			// 
			// statusLabel
			// 
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Spring = true;
			this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// downloadCommsTitleLabel, downloadStateLabel, downloadProgressBar
			// 
			this.downloadCommsTitleLabel.Name = "downloadCommsTitleLabel";
			this.downloadCommsTitleLabel.Visible = false;
			this.downloadStateLabel.Name = "downloadStateLabel";
			this.downloadStateLabel.Visible = false;
			this.InitialiseStatusProgressBar(this.downloadProgressBar, "downloadProgressBar");
			// 
			// instantValuesCommsTitleLabel, instantValuesProgressBar
			// 
			this.instantValuesCommsTitleLabel.Name = "instantValuesCommsTitleLabel";
			this.instantValuesCommsTitleLabel.Visible = false;
			this.InitialiseStatusProgressBar(this.instantValuesProgressBar, "instantValuesProgressBar");
			// 
			// calibrationCommsTitleLabel, calibrationStateLabel, calibrationProgressBar
			// 
			this.calibrationCommsTitleLabel.Name = "calibrationCommsTitleLabel";
			this.calibrationCommsTitleLabel.Visible = false;
			this.calibrationStateLabel.Name = "calibrationStateLabel";
			this.calibrationStateLabel.Visible = false;
			this.InitialiseStatusProgressBar(this.calibrationProgressBar, "calibrationProgressBar");
			// 
			// reZeroCommsTitleLabel, reZeroStateLabel, reZeroProgressBar
			// 
			this.reZeroCommsTitleLabel.Name = "reZeroCommsTitleLabel";
			this.reZeroCommsTitleLabel.Visible = false;
			this.reZeroStateLabel.Name = "reZeroStateLabel";
			this.reZeroStateLabel.Visible = false;
			this.InitialiseStatusProgressBar(this.reZeroProgressBar, "reZeroProgressBar");
			// 
			// prvInstantValuesCommsTitleLabel, prvInstantValuesProgressBar
			// 
			this.prvInstantValuesCommsTitleLabel.Name = "prvInstantValuesCommsTitleLabel";
			this.prvInstantValuesCommsTitleLabel.Visible = false;
			this.InitialiseStatusProgressBar(this.prvInstantValuesProgressBar, "prvInstantValuesProgressBar");
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1016, 726);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.menuStrip1);
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "Form1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "<CyviRel>";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.searchPanel.ResumeLayout(false);
			this.searchPanel.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// The progress bars of the five comms families share one look; each stays hidden until its
		/// family starts.
		/// </summary>
		private void InitialiseStatusProgressBar(ToolStripProgressBarEx.ToolStripProgressBarEx progressBar, string name)
		{
			progressBar.Alignment = System.Windows.Forms.ToolStripItemAlignment.Left;
			progressBar.BlockDistance = ((byte)(0));
			progressBar.ColorBackGround = System.Drawing.Color.White;
			progressBar.ColorBarBorder = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(240)))), ((int)(((byte)(170)))));
			progressBar.ColorBarBorderOverlay = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
			progressBar.ColorBarCenter = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(150)))), ((int)(((byte)(10)))));
			progressBar.ColorBarCenterOverlay = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(72)))), ((int)(((byte)(117)))));
			progressBar.ColorText = System.Drawing.Color.Black;
			progressBar.ForeColor = System.Drawing.SystemColors.ControlText;
			progressBar.Name = name;
			progressBar.Position = 0;
			progressBar.PositionMax = 100;
			progressBar.PositionMin = 0;
			progressBar.Size = new System.Drawing.Size(150, 16);
			progressBar.Visible = false;
		}

		#endregion
	}
}
