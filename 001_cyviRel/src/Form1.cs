using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using ConfigurationStore;
using LocationConfigurationStore;
using WordFiles;
using gcrdatabase;

namespace cyviRel
{
	/// <summary>
	/// The main window: the two database trees with their search box on the left, the work pages on
	/// the right and the comms progress in the status strip. Form1 is split by job family into
	/// Form1.cs (start, window, database), Form1.Graphs.cs, Form1.Config.cs and Form1.Comms.cs.
	/// </summary>
	public partial class Form1 : Form
	{
		/// <summary>
		/// Full edition when the program runs as the CyviRel suite; the lite edition (CyviRelLite)
		/// hides the merge, export, location, logger and file parameter menu items.
		/// </summary>
		public bool IsFullVersion { get; private set; }

		/// <summary>
		/// The database paths the trees were last built for, compared with Config.xml by the quick
		/// start dialog.
		/// </summary>
		public string datatbasePath1;
		public string datatbasePath2;

		public DatabaseTabPage TabPageDatabase1;
		public DatabaseTabPage TabPageDatabase2;

		/// <summary>
		/// The location whose settings are being edited in the location properties.
		/// </summary>
		public LocationConfiguration locationConfig;

		public tormeTro.TormeTro genericHeader = new tormeTro.TormeTro();
		public gcrTelemetryHeader.GCRTelemetryHeader telemetryHeader = new gcrTelemetryHeader.GCRTelemetryHeader();

		/// <summary>
		/// The site last double-clicked in a database tree.
		/// </summary>
		public string selectedSiteDatabasePath = "";
		public string selectedSiteName = "";

		partial void InitialiseGraphs();
		partial void InitialiseConfiguration();
		partial void InitialiseComms();

		public Form1()
		{
			// The words file must be named before the first text is read.
			Words.SetWordFileName("CyviRelWordsXML");

			InitializeComponent();

			IsFullVersion = typeof(Form1).Assembly.GetName().Name == BelroRen.BelroRen.CyviRelSuite;

			// Main takes no arguments; the first argument after the program name selects production mode.
			Configuration.SetModeFromCommandLineArgs(Environment.GetCommandLineArgs().Skip(1).ToArray());

			Configuration configuration = Configuration.GetInstance();
			configuration.LoadSoftwareModeConfiguration();
			configuration.LoadLayoutConfiguration();

			SetFormTexts();
			CreateDatabaseTreeImages();

			if (configuration.GetConfiguration().Layout.fileSplitterPosition > 0)
			{
				splitContainer1.SplitterDistance = configuration.GetConfiguration().Layout.fileSplitterPosition;
			}

			InitialseDatabaseSelect();
			InitialiseDatabaseTreeStates();

			InitialiseGraphs();
			InitialiseConfiguration();
			InitialiseComms();

			this.Shown += new EventHandler(this.Form1_Shown);
		}

		private void SetFormTexts()
		{
			this.Text = Words.GetText((int)textIndex.Title);
			fileMenuItem.Text = Words.GetText((int)textIndex.MenuFile);
			exitMenuItem.Text = Words.GetText((int)textIndex.MenuExit);
			configurationMenuItem.Text = Words.GetText((int)textIndex.MenuConfiguration);
			quickStartMenuItem.Text = Words.GetTextButton((int)textIndex.QuickStart);
			helpMenuItem.Text = Words.GetText((int)textIndex.MenuHelp);
			aboutMenuItem.Text = Words.GetTextButton((int)textIndex.MenuAbout);
			searchLabel.Text = Words.GetTextPrompt((int)textIndex.SearchText);
			searchUpButton.Text = Words.GetText((int)textIndex.SearchUp);
			searchDownButton.Text = Words.GetText((int)textIndex.SearchDown);
		}

		/// <summary>
		/// State images of the database trees: 0 group and sub-group, 1 site, 2 file. The art is a
		/// blank placeholder.
		/// </summary>
		private void CreateDatabaseTreeImages()
		{
			for (int i = 0; i < 3; i++)
			{
				databaseTreeImageList.Images.Add(new Bitmap(16, 16));
			}
		}

		private void Form1_Load(object sender, EventArgs e)
		{
			Splash.FormSplash splash = new Splash.FormSplash();
			splash.Show();
		}

		private void Form1_Shown(object sender, EventArgs e)
		{
			if (Configuration.GetInstance().GetAlwaysShowQuickStart())
			{
				ShowQuickStartConfiguration();
			}
		}

		private void Form1_FormClosing(object sender, FormClosingEventArgs e)
		{
			Configuration.GetInstance().SaveLayoutConfiguration();
		}

		private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
		{
			Configuration.GetInstance().SetFileSplitDistance(splitContainer1.SplitterDistance);
		}

		private void exitMenuItem_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void quickStartMenuItem_Click(object sender, EventArgs e)
		{
			ShowQuickStartConfiguration();
		}

		public void ShowQuickStartConfiguration()
		{
			Form1 parent = this;
			using (FormQuickStartConfiguration quickStart = new FormQuickStartConfiguration(ref parent))
			{
				quickStart.ShowDialog(this);
			}
		}

		private void aboutMenuItem_Click(object sender, EventArgs e)
		{
			using (AboutForm.FormAbout about = new AboutForm.FormAbout(
				Words.GetText((int)textIndex.Title),
				Words.GetText((int)textIndex.Version),
				global::Version.Version.GetVersion(),
				Words.GetText((int)textIndex.About),
				Words.GetText((int)textIndex.CustomerSupport),
				Words.GetTextPrompt((int)textIndex.Email),
				Words.GetTextPrompt((int)textIndex.Web),
				Words.GetText((int)textIndex.OK),
				"",
				""))
			{
				about.ShowDialog(this);
			}
		}

		/// <summary>
		/// Adds a page to the work tab control and brings it to the front.
		/// </summary>
		public void AddWorkPage(TabPage page)
		{
			workTabControl.TabPages.Add(page);
			workTabControl.SelectedTab = page;
		}

		private DatabaseTabPage GetSelectedDatabaseTabPage()
		{
			return databaseTabControl.SelectedTab as DatabaseTabPage;
		}

		private void searchUpButton_Click(object sender, EventArgs e)
		{
			DatabaseTabPage page = GetSelectedDatabaseTabPage();
			if (page != null && searchTextBox.Text.Length > 0)
			{
				page.DoSearchUp(searchTextBox.Text);
			}
		}

		private void searchDownButton_Click(object sender, EventArgs e)
		{
			DatabaseTabPage page = GetSelectedDatabaseTabPage();
			if (page != null && searchTextBox.Text.Length > 0)
			{
				page.DoSearchDown(searchTextBox.Text);
			}
		}

		private void searchTextBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				searchDownButton_Click(sender, e);
				e.SuppressKeyPress = true;
			}
		}

		/// <summary>
		/// Builds the two database tab pages from Config.xml's names and paths, each the merge
		/// target of the other.
		/// </summary>
		public void InitialseDatabaseSelect()
		{
			Configuration configuration = Configuration.GetInstance();
			datatbasePath1 = configuration.GetConfiguration().Database1.databasePath;
			datatbasePath2 = configuration.GetConfiguration().Database2.databasePath;
			string databaseName1 = configuration.GetConfiguration().Database1.databaseName;
			string databaseName2 = configuration.GetConfiguration().Database2.databaseName;

			databaseTabControl.TabPages.Clear();
			if (TabPageDatabase1 != null)
			{
				TabPageDatabase1.Dispose();
			}
			if (TabPageDatabase2 != null)
			{
				TabPageDatabase2.Dispose();
			}

			TabPageDatabase1 = new DatabaseTabPage(this, databaseName1, datatbasePath1, databaseName2, datatbasePath2);
			TabPageDatabase2 = new DatabaseTabPage(this, databaseName2, datatbasePath2, databaseName1, datatbasePath1);
			TabPageDatabase1.SetMergeToTabPage(TabPageDatabase2);
			TabPageDatabase2.SetMergeToTabPage(TabPageDatabase1);

			databaseTabControl.TabPages.Add(TabPageDatabase1);
			databaseTabControl.TabPages.Add(TabPageDatabase2);
			databaseTabControl.SelectedTab = TabPageDatabase1;
		}

		/// <summary>
		/// Opens the first level of both trees; deeper nodes keep the expanded state saved in
		/// DatabaseTree.xml.
		/// </summary>
		public void InitialiseDatabaseTreeStates()
		{
			TabPageDatabase1.treeView1.Nodes[0].Expand();
			TabPageDatabase2.treeView1.Nodes[0].Expand();
		}

		public void GetDatabaseTreeImageList(ref ImageList imageList)
		{
			imageList = databaseTreeImageList;
		}

		public void SelectedSite(string databasePath, string siteName)
		{
			selectedSiteDatabasePath = databasePath;
			selectedSiteName = siteName;
			statusLabel.Text = Words.GetTextPrompt((int)textIndex.Location) + " " + siteName;
		}

		/// <summary>
		/// Reloads the tree of the database a merge has written into.
		/// </summary>
		public void DatabaseUpdated(string databasePath)
		{
			if (TabPageDatabase1.databasePath == databasePath)
			{
				TabPageDatabase1.RefreshDatabaseTree();
			}
			if (TabPageDatabase2.databasePath == databasePath)
			{
				TabPageDatabase2.RefreshDatabaseTree();
			}
		}

		/// <summary>
		/// Exports a data file a download has written into the main database by its location's
		/// export settings, as a merge into the main database does.
		/// </summary>
		public void ExportDownloadedDataFile(string fileName, string siteName)
		{
			TabPageDatabase1.ExportMergedDataFile(datatbasePath1, fileName, siteName);
		}

		/// <summary>
		/// Shows the export settings of a site, one tab per export type, and saves them to the
		/// site's Location.prp on OK.
		/// </summary>
		public void DisplayLocationProperties(string databasePath, string siteName)
		{
			locationConfig = new LocationConfiguration(siteName, databasePath + "\\" + siteName);
			locationConfig.LoadLocationConfiguration();

			ExportLMARSTabPage lmarsPage = new ExportLMARSTabPage(this, Words.GetText((int)textIndex.MenuAsciiLmars));
			ExportCSVTabPage csvPage = new ExportCSVTabPage(this, Words.GetText((int)textIndex.MenuCsv));
			ExportWESNETTabPage wesnetPage = new ExportWESNETTabPage(this, Words.GetText((int)textIndex.MenuWesnet));
			ExportCSVMultipleFilesTabPage csvMultipleFilesPage = new ExportCSVMultipleFilesTabPage(this, Words.GetText((int)textIndex.CSVMultipleFiles));

			using (Form locationForm = new Form())
			{
				locationForm.Text = Words.GetText((int)textIndex.LocationProperties) + " - " + siteName;
				locationForm.StartPosition = FormStartPosition.CenterParent;
				locationForm.ShowInTaskbar = false;
				locationForm.ClientSize = new Size(640, 420);

				TabControl locationTabControl = new TabControl();
				locationTabControl.Dock = DockStyle.Fill;
				locationTabControl.TabPages.Add(lmarsPage);
				locationTabControl.TabPages.Add(csvPage);
				locationTabControl.TabPages.Add(wesnetPage);
				locationTabControl.TabPages.Add(csvMultipleFilesPage);

				Panel buttonPanel = new Panel();
				buttonPanel.Dock = DockStyle.Bottom;
				buttonPanel.Height = 36;
				Button okButton = new Button();
				okButton.Text = Words.GetText((int)textIndex.OK);
				okButton.DialogResult = DialogResult.OK;
				okButton.Location = new Point(470, 6);
				Button cancelButton = new Button();
				cancelButton.Text = Words.GetText((int)textIndex.Cancel);
				cancelButton.DialogResult = DialogResult.Cancel;
				cancelButton.Location = new Point(555, 6);
				buttonPanel.Controls.Add(okButton);
				buttonPanel.Controls.Add(cancelButton);

				locationForm.Controls.Add(locationTabControl);
				locationForm.Controls.Add(buttonPanel);
				locationForm.AcceptButton = okButton;
				locationForm.CancelButton = cancelButton;

				if (locationForm.ShowDialog(this) == DialogResult.OK)
				{
					lmarsPage.UpdateLocationExportConfiguration();
					csvPage.UpdateLocationExportConfiguration();
					wesnetPage.UpdateLocationExportConfiguration();
					csvMultipleFilesPage.UpdateLocationExportConfiguration();
					locationConfig.SaveLocationConfiguration();
				}
			}
		}

		/// <summary>
		/// Takes the coordinates clicked on a location map page, "latitude, longitude" with or
		/// without brackets, into the location being edited.
		/// </summary>
		public void DatabaseCoordsFromScript(string scriptText)
		{
			string[] coords = scriptText.Trim('(', ')', ' ').Split(',');
			double latitude;
			double longitude;
			if (locationConfig != null && coords.Length == 2 &&
				double.TryParse(coords[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out latitude) &&
				double.TryParse(coords[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out longitude))
			{
				locationConfig.Position.Latitude = latitude;
				locationConfig.Position.Longitude = longitude;
			}
		}

		/// <summary>
		/// Lists the database tree: each group and sub-group, and under them each site with its
		/// number of data files and the end time of its latest data.
		/// </summary>
		public void DisplayDatabaseReport(string databasePath)
		{
			DatabaseTabPage page = TabPageDatabase1.databasePath == databasePath ? TabPageDatabase1 : TabPageDatabase2;

			ListView reportList = new ListView();
			reportList.Dock = DockStyle.Fill;
			reportList.View = View.Details;
			reportList.FullRowSelect = true;
			reportList.Columns.Add(Words.GetText((int)textIndex.Name), 300, HorizontalAlignment.Left);
			reportList.Columns.Add(Words.GetText((int)textIndex.File), 80, HorizontalAlignment.Right);
			reportList.Columns.Add(Words.GetText((int)textIndex.DataEndTime), 180, HorizontalAlignment.Left);

			int siteCount = 0;
			int fileCount = 0;
			foreach (TreeNode node in page.treeView1.Nodes[0].Nodes)
			{
				AddDatabaseReportNode(reportList, databasePath, node, 0, ref siteCount, ref fileCount);
			}

			ListViewItem totalItem = new ListViewItem(Words.GetText((int)textIndex.Total) + " (" + siteCount.ToString() + ")");
			totalItem.SubItems.Add(fileCount.ToString());
			totalItem.SubItems.Add("");
			totalItem.Font = new Font(reportList.Font, FontStyle.Bold);
			reportList.Items.Add(totalItem);

			using (Form reportForm = new Form())
			{
				reportForm.Text = Words.GetText((int)textIndex.DatabaseReport) + " - " + page.Text + " (" + databasePath + ")";
				reportForm.StartPosition = FormStartPosition.CenterParent;
				reportForm.ShowInTaskbar = false;
				reportForm.ClientSize = new Size(600, 450);
				Panel buttonPanel = new Panel();
				buttonPanel.Dock = DockStyle.Bottom;
				buttonPanel.Height = 36;
				Button okButton = new Button();
				okButton.Text = Words.GetText((int)textIndex.OK);
				okButton.DialogResult = DialogResult.OK;
				okButton.Location = new Point(515, 6);
				buttonPanel.Controls.Add(okButton);
				reportForm.Controls.Add(reportList);
				reportForm.Controls.Add(buttonPanel);
				reportForm.AcceptButton = okButton;
				reportForm.CancelButton = okButton;
				reportForm.ShowDialog(this);
			}
		}

		private void AddDatabaseReportNode(ListView reportList, string databasePath, TreeNode node, int level, ref int siteCount, ref int fileCount)
		{
			string nodeType = DatabaseTabPage.GetNodeTagType(node);
			ListViewItem item = new ListViewItem(new string(' ', level * 4) + node.Text);

			if (nodeType == DatabaseTabPage.tagSiteString)
			{
				int siteFileCount = 0;
				double dataEndTimeTicksLast = 0;
				string siteFolder = databasePath + "\\" + node.Text;
				foreach (TreeNode fileNode in node.Nodes)
				{
					if (DatabaseTabPage.GetNodeTagType(fileNode) == DatabaseTabPage.tagFileString)
					{
						siteFileCount++;
						string fileName = siteFolder + "\\" + ((string)fileNode.Tag).Substring(DatabaseTabPage.tagFileString.Length);
						gcrDataFileInfo[] fileInfoList;
						if (GCRDatabase.GetGCRDataFileDataInfo(fileName, out fileInfoList) && fileInfoList != null)
						{
							foreach (gcrDataFileInfo fileInfo in fileInfoList)
							{
								double dataEndTimeTicks = timeConvert.TimeCoversions.TimeArraySMHDMYToTicks(fileInfo.dataStartTime);
								dataEndTimeTicks += ((double)fileInfo.dataLength) * fileInfo.loggingRate * timeConvert.TimeCoversions.tickSecond;
								if (dataEndTimeTicks > dataEndTimeTicksLast)
								{
									dataEndTimeTicksLast = dataEndTimeTicks;
								}
							}
						}
					}
				}

				string dataEndTimeString = "";
				if (dataEndTimeTicksLast > 0)
				{
					string dateString;
					string timeString;
					timeConvert.TimeCoversions.TicksToDateString((long)dataEndTimeTicksLast, out dateString);
					timeConvert.TimeCoversions.TicksToTimeString((long)dataEndTimeTicksLast, out timeString, true, false, false);
					dataEndTimeString = dateString + " " + timeString;
				}

				item.SubItems.Add(siteFileCount.ToString());
				item.SubItems.Add(dataEndTimeString);
				reportList.Items.Add(item);
				siteCount++;
				fileCount += siteFileCount;
			}
			else if (nodeType == DatabaseTabPage.tagGroupString || nodeType == DatabaseTabPage.tagSubGroupString)
			{
				item.SubItems.Add("");
				item.SubItems.Add("");
				item.Font = new Font(reportList.Font, FontStyle.Bold);
				reportList.Items.Add(item);
				foreach (TreeNode childNode in node.Nodes)
				{
					AddDatabaseReportNode(reportList, databasePath, childNode, level + 1, ref siteCount, ref fileCount);
				}
			}
		}
	}
}
