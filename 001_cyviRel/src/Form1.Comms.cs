/*
 * Runs the main window's logger communication from its menu commands. A site is taken from the
 * database tree, its port and number come from the site settings, and a comms object is started
 * that calls back into the public progress, Finished and Error methods here. A download stops at
 * HeadersDownloaded between its header and data steps, backs the site folder up, restores it if
 * the download fails, and then shows the files on graph pages. The real-time page reads values in
 * a timer-driven loop and holds uploads until the reading in flight ends. A non-null downloadComms
 * or realTimeComms marks the port as in use.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using ConfigurationStore;
using LocationConfigurationStore;
using WordFiles;
using loggercomms;
using serialComms;
using valbeLia;

namespace cyviRel
{
	/// <summary>
	/// The comms of the main window: data download (all, incremental, repeated), the real-time
	/// values page with its calibration, re-zero and PRV commands, the GPRS and SMS requests and the
	/// e-mail test. Every comms family reports to its own label and progress bar on the status
	/// strip; one serial port is shared, so one session runs at a time.
	/// </summary>
	public partial class Form1
	{
		/// <summary>
		/// Created in InitialiseComms and placed on the main menu in front of the Help menu.
		/// </summary>
		public ToolStripMenuItem commsMenuItem;
		public ToolStripMenuItem emailTestMenuItem;

		/// <summary>
		/// Set by StartDownload and cleared by the first line of either download callback;
		/// CommsBusy and the repeat timer treat a non-null value as the port being taken.
		/// </summary>
		private DownloadDataLoggerComms downloadComms;
		private string downloadSiteName;
		/// <summary>
		/// False for repeated downloads, so HeadersDownloaded asks nothing and a repeat can run
		/// unattended.
		/// </summary>
		private bool downloadShowDialogs;
		/// <summary>
		/// Set only when a dialog in HeadersDownloaded is cancelled; DownloadDataFinishedOK then
		/// reports an abort and shows no files.
		/// </summary>
		private bool downloadAborted;
		/// <summary>
		/// These two folders are set only once HeadersDownloaded has made the backup; while either
		/// is null, a failed download has nothing to restore.
		/// </summary>
		private string downloadLoggerFolder;
		private string downloadBackupFolder;

		/// <summary>
		/// A WinForms timer, so its ticks run on the UI thread with the comms callbacks; it stays
		/// running for the whole repeat span.
		/// </summary>
		private Timer repeatDownloadTimer;
		private string repeatDatabasePath;
		private string repeatSiteName;
		/// <summary>
		/// The repeat period in minutes, already converted from hours by the dialog.
		/// </summary>
		private int repeatDownloadMinutes;
		/// <summary>
		/// The time the next repeat is due, which is moved forward on each start, and the time
		/// after which no repeat is scheduled.
		/// </summary>
		private DateTime repeatDownloadNext;
		private DateTime repeatDownloadUntil;

		public TabPage realTimeTabPage;
		public ListView realTimeListView;
		private Label realTimeSiteLabel;
		private Button realTimeStartButton;
		private Label realTimeActiveLabel;
		private ComboBox calibrationChannelComboBox;
		private NumericUpDown calibrationPointCountUpDown;
		private Label calibrationPointCountLabel;
		/// <summary>
		/// Five controls of each kind, indexed by calibration point; each Set button's Tag holds
		/// the same index.
		/// </summary>
		private NumericUpDown[] calibrationValueUpDowns;
		private NumericUpDown[] calibrationRawUpDowns;
		private Button[] calibrationSetButtons;
		private Button calibrationUploadButton;
		private Button reZeroUploadButton;
		private Button prvButton;
		private Label prvTargetPressureLabel;
		private NumericUpDown prvTargetPressureUpDown;
		private Button prvUpdateButton;
		/// <summary>
		/// Stopped by its own tick handler and started again only when a session ends with readings
		/// still on, so each reading starts about one second after the previous one ends.
		/// </summary>
		private Timer realTimeTimer;
		/// <summary>
		/// Set once the form is closing, so the error callbacks from the aborted sessions only
		/// write the status label.
		/// </summary>
		private bool commsClosing;

		private string realTimeDatabasePath;
		private string realTimeSiteName;
		/// <summary>
		/// Whether the reading loop should go on; realTimeComms says whether a session is actually
		/// on the port.
		/// </summary>
		private bool realTimeActive;
		/// <summary>
		/// Switched on by the PRV button; ReadRealTimeValues then uses the controller reading once
		/// a generic header marks the logger as a controller.
		/// </summary>
		private bool realTimePRV;
		private CyviRelLoggerComms realTimeComms;
		/// <summary>
		/// Holds at most one upload; a second click before the reading ends replaces the first.
		/// </summary>
		private Action pendingRealTimeAction;
		/// <summary>
		/// These headers are replaced after each successful session and cleared when another site
		/// is opened; UpdateRealTimeButtons enables the upload buttons from them.
		/// </summary>
		private tormeTro.TormeTro realTimeGenericHeader;
		public ValbeLia realTimeLoggerHeader;
		public evtaTia.EvtaTia realTimeControllerHeader;

		partial void InitialiseComms()
		{
			// Each item's delegate captures its own incremental and repeat flags and resolves the
			// site only when it is clicked.
			commsMenuItem = new ToolStripMenuItem(Words.GetText((int)textIndex.Communications));
			commsMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				new ToolStripMenuItem(Words.GetTextButton((int)textIndex.DownloadData), null, delegate { DownloadSelectedSite(false, false); }),
				new ToolStripMenuItem(Words.GetTextButton((int)textIndex.DownloadIncrementalData), null, delegate { DownloadSelectedSite(true, false); }),
				new ToolStripMenuItem(Words.GetTextButton((int)textIndex.RepeatDownload), null, delegate { DownloadSelectedSite(false, true); }),
				new ToolStripSeparator(),
				new ToolStripMenuItem(Words.GetTextButton((int)textIndex.LoggerRealTimeValues), null, delegate { RunForSelectedSite(delegate(string db, string site) { DownloadInstantaneous(this, EventArgs.Empty, db, site); }); }),
				new ToolStripSeparator(),
				new ToolStripMenuItem(Words.GetTextButton((int)textIndex.RequestData), null, delegate { RunForSelectedSite(RequestGPRSData); }),
				new ToolStripMenuItem(Words.GetTextButton((int)textIndex.SendSMSDataUpdateRequest), null, delegate { RunForSelectedSite(SendSMSDataUpdateRequest); }) });
			// Inserting at Help's index puts the Communications menu just left of Help.
			menuStrip1.Items.Insert(menuStrip1.Items.IndexOf(helpMenuItem), commsMenuItem);

			emailTestMenuItem = new ToolStripMenuItem(Words.GetTextButton((int)textIndex.EmailSendTest), null, delegate { DisplayEmailTest(); });
			configurationMenuItem.DropDownItems.Add(emailTestMenuItem);

			// The bars have no text to size them by: they keep the designer's size.
			foreach (ToolStripItem progressBar in new ToolStripItem[] { downloadProgressBar, instantValuesProgressBar, calibrationProgressBar, reZeroProgressBar, prvInstantValuesProgressBar })
			{
				// With AutoSize left on, a bar with no text would shrink, so each one gets a fixed
				// 150 by 16 size.
				progressBar.AutoSize = false;
				progressBar.Size = new Size(150, 16);
			}

			repeatDownloadTimer = new Timer();
			// One second for both timers; the repeat timer only compares clocks, and the real-time
			// timer only spaces the readings.
			repeatDownloadTimer.Interval = 1000;
			repeatDownloadTimer.Tick += new EventHandler(repeatDownloadTimer_Tick);

			realTimeTimer = new Timer();
			realTimeTimer.Interval = 1000;
			realTimeTimer.Tick += new EventHandler(realTimeTimer_Tick);

			// The handler stops the loops and aborts any session before the window goes.
			FormClosing += new FormClosingEventHandler(Form1Comms_FormClosing);
		}

		/// <summary>
		/// A session still running is aborted; its error is not put to the user.
		/// </summary>
		private void Form1Comms_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Set before the aborts, so any error callback raised by an abort already finds it
			// true.
			commsClosing = true;
			// The timers are stopped first, so no tick can start a new session while the running
			// ones are being aborted.
			repeatDownloadTimer.Stop();
			realTimeTimer.Stop();
			realTimeActive = false;
			if (downloadComms != null)
			{
				downloadComms.Abort();
			}
			if (realTimeComms != null)
			{
				realTimeComms.Abort();
			}
		}

		/// <summary>
		/// The site selected in the database tree in front, or the site last double-clicked.
		/// </summary>
		private void RunForSelectedSite(Action<string, string> action)
		{
			// The front database page wins, but only when its selected node is tagged as a site.
			DatabaseTabPage page = GetSelectedDatabaseTabPage();
			if (page != null && page.treeView1.SelectedNode != null && DatabaseTabPage.GetNodeTagType(page.treeView1.SelectedNode) == DatabaseTabPage.tagSiteString)
			{
				action(page.databasePath, page.treeView1.SelectedNode.Text);
			}
			else if (selectedSiteName.Length > 0)
			{
				action(selectedSiteDatabasePath, selectedSiteName);
			}
		}

		private void DownloadSelectedSite(bool incremental, bool repeat)
		{
			RunForSelectedSite(delegate(string db, string site) { DownloadData(this, EventArgs.Empty, db, site, incremental, repeat); });
		}

		/// <summary>
		/// Port and number from the site's settings: a modem site is dialled unless Config.xml
		/// says the logger is always on the direct cable.
		/// </summary>
		private CommsStateMachine.commsCommandStruct CreateCommsCommand(string databasePath, string siteName, CommsStateMachine.commsCommands command)
		{
			// Site settings are read from a folder named after the site inside the database
			// folder.
			LocationConfiguration location = new LocationConfiguration(siteName, databasePath + "\\" + siteName);
			location.LoadLocationConfiguration();

			CommsStateMachine.commsCommandStruct commsCommand = new CommsStateMachine.commsCommandStruct();
			commsCommand.command = command;
			commsCommand.loggerType = CommsStateMachine.loggerTypes.GCRLogger;
			commsCommand.portType = location.TelNumbers.PortMode;
			commsCommand.telNumber = "";
			// The Config.xml switch overrides every site's port mode.
			if (Configuration.GetInstance().GetConfiguration().Communications.AlwaysDirect)
			{
				commsCommand.portType = Configuration.portType.directComPort;
			}
			else if (commsCommand.portType == Configuration.portType.pstnComPort && location.TelNumbers.SimNumber != null)
			{
				commsCommand.telNumber = location.TelNumbers.SimNumber;
			}
			return commsCommand;
		}

		private bool CommsBusy()
		{
			// A download is checked first, so its message is the one shown when both could apply.
			if (downloadComms != null)
			{
				MessageBox.Show(this, Words.GetText((int)textIndex.DataDownloadMustEndOrBeAbortedBeforeChangingTasks), Words.GetText((int)textIndex.Communications), MessageBoxButtons.OK, MessageBoxIcon.Information);
				return true;
			}
			// A stopped real-time page with no session in flight does not count as busy.
			if (realTimeComms != null || realTimeActive)
			{
				MessageBox.Show(this, Words.GetText((int)textIndex.InstantaneousDownloadMustBeAbortedBeforeChangingTasks), Words.GetText((int)textIndex.Communications), MessageBoxButtons.OK, MessageBoxIcon.Information);
				return true;
			}
			return false;
		}

		// ---------- the progress families on the status strip ----------

		private static void InitialiseStatusProgressBar(ToolStripProgressBarEx.ToolStripProgressBarEx progressBar, int blocksExpected)
		{
			// Each family's bar counts whole blocks, from 0 up to the number the comms object
			// expects.
			progressBar.ResetProgressBar();
			progressBar.Minimum = 0;
			progressBar.Maximum = blocksExpected;
		}

		private static void ShowCommsFamily(ToolStripStatusLabel titleLabel, ToolStripStatusLabel stateLabel, ToolStripProgressBarEx.ToolStripProgressBarEx progressBar, bool show)
		{
			titleLabel.Visible = show;
			// Real-time families have no state label and pass null; a state label that is shown or
			// hidden is also cleared.
			if (stateLabel != null)
			{
				stateLabel.Visible = show;
				stateLabel.Text = "";
			}
			progressBar.Visible = show;
		}

		/// <summary>
		/// The download family's bar; the comms object sets its size, reads it back and steps it by
		/// one block, or by a part of one, when sending or receiving.
		/// </summary>
		public void InitialiseProgressBar(int blocksExpected)
		{
			InitialiseStatusProgressBar(downloadProgressBar, blocksExpected);
		}

		public int GetProgressBarCurrentPosition()
		{
			return downloadProgressBar.Value;
		}

		public int GetProgressBarMaxPosition()
		{
			return downloadProgressBar.Maximum;
		}

		public void UpdateProgressBarSending()
		{
			downloadProgressBar.Increment(1, true);
		}

		public void UpdateProgressBarReceiving()
		{
			downloadProgressBar.Increment(1, false);
		}

		public void UpdateProgressBarReceivingPartial(int partialDivisionsInBlock)
		{
			downloadProgressBar.IncrementPartial(1, partialDivisionsInBlock, false);
		}

		public void UpdateProgressBarSendingPartial(int partialDivisionsInBlock)
		{
			downloadProgressBar.IncrementPartial(1, partialDivisionsInBlock, true);
		}

		public void SetCommsTitleText(string text)
		{
			// Setting the title is what makes the family's label, state label and bar visible for
			// a new session.
			ShowCommsFamily(downloadCommsTitleLabel, downloadStateLabel, downloadProgressBar, true);
			downloadCommsTitleLabel.Text = text;
		}

		public void SetStateText(string text)
		{
			downloadStateLabel.Text = text;
		}

		/// <summary>
		/// The four families below repeat the download family on their own label and bar.
		/// </summary>
		public void InitialiseInstantValuesProgressBar(int blocksExpected)
		{
			InitialiseStatusProgressBar(instantValuesProgressBar, blocksExpected);
		}

		public int GetInstantValuesProgressBarCurrentPosition()
		{
			return instantValuesProgressBar.Value;
		}

		public int GetInstantValuesProgressBarMaxPosition()
		{
			return instantValuesProgressBar.Maximum;
		}

		public void UpdateInstantValuesProgressBarSending()
		{
			instantValuesProgressBar.Increment(1, true);
		}

		public void UpdateInstantValuesProgressBarReceiving()
		{
			instantValuesProgressBar.Increment(1, false);
		}

		public void UpdateInstantValuesProgressBarReceivingPartial(int partialDivisionsInBlock)
		{
			instantValuesProgressBar.IncrementPartial(1, partialDivisionsInBlock, false);
		}

		public void UpdateInstantValuesProgressBarSendingPartial(int partialDivisionsInBlock)
		{
			instantValuesProgressBar.IncrementPartial(1, partialDivisionsInBlock, true);
		}

		public void SetInstantValuesCommsTitleText(string text)
		{
			ShowCommsFamily(instantValuesCommsTitleLabel, null, instantValuesProgressBar, true);
			instantValuesCommsTitleLabel.Text = text;
		}

		public void InitialiseCalibrationProgressBar(int blocksExpected)
		{
			InitialiseStatusProgressBar(calibrationProgressBar, blocksExpected);
		}

		public int GetCalibrationProgressBarCurrentPosition()
		{
			return calibrationProgressBar.Value;
		}

		public int GetCalibrationProgressBarMaxPosition()
		{
			return calibrationProgressBar.Maximum;
		}

		public void UpdateCalibrationProgressBarSending()
		{
			calibrationProgressBar.Increment(1, true);
		}

		public void UpdateCalibrationProgressBarReceiving()
		{
			calibrationProgressBar.Increment(1, false);
		}

		public void UpdateCalibrationProgressBarReceivingPartial(int partialDivisionsInBlock)
		{
			calibrationProgressBar.IncrementPartial(1, partialDivisionsInBlock, false);
		}

		public void UpdateCalibrationProgressBarSendingPartial(int partialDivisionsInBlock)
		{
			calibrationProgressBar.IncrementPartial(1, partialDivisionsInBlock, true);
		}

		/// <summary>
		/// The title setters for calibration and re-zero also show their state labels; the two
		/// instant values families have none.
		/// </summary>
		public void SetcalibrationCommsTitleText(string text)
		{
			ShowCommsFamily(calibrationCommsTitleLabel, calibrationStateLabel, calibrationProgressBar, true);
			calibrationCommsTitleLabel.Text = text;
		}

		public void SetCalibrationStateText(string text)
		{
			calibrationStateLabel.Text = text;
		}

		public void InitialiseReZeroProgressBar(int blocksExpected)
		{
			InitialiseStatusProgressBar(reZeroProgressBar, blocksExpected);
		}

		public int GetReZeroProgressBarCurrentPosition()
		{
			return reZeroProgressBar.Value;
		}

		public int GetReZeroProgressBarMaxPosition()
		{
			return reZeroProgressBar.Maximum;
		}

		public void UpdateReZeroProgressBarSending()
		{
			reZeroProgressBar.Increment(1, true);
		}

		public void UpdateReZeroProgressBarReceiving()
		{
			reZeroProgressBar.Increment(1, false);
		}

		public void UpdateReZeroProgressBarReceivingPartial(int partialDivisionsInBlock)
		{
			reZeroProgressBar.IncrementPartial(1, partialDivisionsInBlock, false);
		}

		public void UpdateReZeroProgressBarSendingPartial(int partialDivisionsInBlock)
		{
			reZeroProgressBar.IncrementPartial(1, partialDivisionsInBlock, true);
		}

		public void SetreZeroCommsTitleText(string text)
		{
			ShowCommsFamily(reZeroCommsTitleLabel, reZeroStateLabel, reZeroProgressBar, true);
			reZeroCommsTitleLabel.Text = text;
		}

		public void SetReZeroStateText(string text)
		{
			reZeroStateLabel.Text = text;
		}

		public void InitialisePRVInstantValuesProgressBar(int blocksExpected)
		{
			InitialiseStatusProgressBar(prvInstantValuesProgressBar, blocksExpected);
		}

		public int GetPRVInstantValuesProgressBarCurrentPosition()
		{
			return prvInstantValuesProgressBar.Value;
		}

		public int GetPRVInstantValuesProgressBarMaxPosition()
		{
			return prvInstantValuesProgressBar.Maximum;
		}

		public void UpdatePRVInstantValuesProgressBarSending()
		{
			prvInstantValuesProgressBar.Increment(1, true);
		}

		public void UpdatePRVInstantValuesProgressBarReceiving()
		{
			prvInstantValuesProgressBar.Increment(1, false);
		}

		public void UpdatePRVInstantValuesProgressBarReceivingPartial(int partialDivisionsInBlock)
		{
			prvInstantValuesProgressBar.IncrementPartial(1, partialDivisionsInBlock, false);
		}

		public void UpdatePRVInstantValuesProgressBarSendingPartial(int partialDivisionsInBlock)
		{
			prvInstantValuesProgressBar.IncrementPartial(1, partialDivisionsInBlock, true);
		}

		public void SetPRVInstantValuesCommsTitleText(string text)
		{
			ShowCommsFamily(prvInstantValuesCommsTitleLabel, null, prvInstantValuesProgressBar, true);
			prvInstantValuesCommsTitleLabel.Text = text;
		}

		// ---------- data download ----------

		public void DownloadData(object sender, EventArgs e, string databasePath, string siteName, bool incremental, bool repeat)
		{
			// A busy port shows its message and nothing is scheduled, not even a repeat.
			if (CommsBusy())
			{
				return;
			}
			if (repeat)
			{
				int minutes;
				DateTime until;
				// Cancelling the repeat dialog starts nothing, not even the first download.
				if (!ShowRepeatDownloadDialog(siteName, out minutes, out until))
				{
					return;
				}
				repeatDatabasePath = databasePath;
				repeatSiteName = siteName;
				repeatDownloadMinutes = minutes;
				repeatDownloadUntil = until;
				// The first download starts now and the second is due one period later: with 15
				// minutes, a start at 10:00 makes the next due at 10:15.
				repeatDownloadNext = DateTime.Now.AddMinutes(minutes);
				repeatDownloadTimer.Start();
			}
			// The first run of a repeat is incremental or full as chosen and shows its dialogs;
			// later runs are always incremental and quiet.
			StartDownload(databasePath, siteName, incremental, true);
		}

		/// <summary>
		/// One session reads the headers and then the data; the pre-download dialogs are shown
		/// from HeadersDownloaded, between the two.
		/// </summary>
		private void StartDownload(string databasePath, string siteName, bool incremental, bool showDialogs)
		{
			CommsStateMachine.commsCommandStruct command = CreateCommsCommand(databasePath, siteName,
				incremental ? CommsStateMachine.commsCommands.HeadersIncrementalData : CommsStateMachine.commsCommands.HeadersAllData);
			downloadSiteName = siteName;
			downloadShowDialogs = showDialogs;
			downloadAborted = false;
			// The folders are cleared so that an earlier download's folders are never restored or
			// deleted by this one.
			downloadLoggerFolder = null;
			downloadBackupFolder = null;
			// A download uploads nothing, so the byte array is empty with a length of 0.
			downloadComms = new DownloadDataLoggerComms(this, command, new byte[0], 0);
			string title = Words.GetText((int)textIndex.DownloadingLogger) + " - " + siteName;
			if (incremental)
			{
				title += " (" + Words.GetText((int)textIndex.Incremental) + ")";
			}
			downloadComms.SetCommsTitleText(title);
			downloadComms.StartComms();
		}

		/// <summary>
		/// Called when the file headers are in: the logger time error and the download properties
		/// are put to the user, the files go to the site's folder, and the stored files are kept
		/// aside so that a download that fails leaves them as they were. False removes every data
		/// step.
		/// </summary>
		public bool HeadersDownloaded()
		{
			ValbeLia header = downloadComms.GetValbeLia();
			Configuration configuration = Configuration.GetInstance();

			// The time error dialog is shown only with dialogs on, when Config.xml enables it and
			// when the error is not zero; Yes corrects the data times by that error, and No keeps
			// them.
			if (downloadShowDialogs && configuration.GetDisplayDataDnldTimeErrorDlg() && header.GetRealTimeError() != 0)
			{
				using (FormDownloadDataTimeError timeError = new FormDownloadDataTimeError(ref header))
				{
					DialogResult result = timeError.ShowDialog(this);
					if (result == DialogResult.Cancel)
					{
						downloadAborted = true;
						return false;
					}
					if (result == DialogResult.Yes)
					{
						header.ApplyDataTimeCorrection(header.GetRealTimeError());
					}
				}
			}

			// The site name becomes the identity unless the properties dialog gives another.
			header.SetIdentityString(downloadSiteName);
			// Any value above 0 shows the properties dialog in that mode; 0 skips it and every
			// file is downloaded whole.
			int propertiesMode = configuration.GetConfiguration().CyvirelMode.displayDownloadDataProperties;
			if (downloadShowDialogs && propertiesMode > 0)
			{
				using (DownloadingDataFilePropertiesForm properties = new DownloadingDataFilePropertiesForm(ref header, false, propertiesMode))
				{
					if (properties.ShowDialog(this) != DialogResult.OK)
					{
						downloadAborted = true;
						return false;
					}
					properties.UpdateGCRHeaderFromList();
					header.SetIdentityString(properties.GetDownloadIdentity());
					int fileCount = header.GetLoggerDataHeaderCount();
					// The time span is set for each enabled file and the data step of each
					// disabled file is removed, so only the chosen files are read.
					for (int fileNumber = 0; fileNumber < fileCount; fileNumber++)
					{
						if (properties.GetFileDownloadEnable(fileNumber))
						{
							int[] startTime;
							int[] endTime;
							properties.GetFileDownloadStartTime(fileNumber, out startTime);
							properties.GetFileDownloadEndTime(fileNumber, out endTime);
							downloadComms.SetFileDownloadRequiredDataStartTime(fileCount, fileNumber, startTime);
							downloadComms.SetFileDownloadRequiredDataEndTime(fileCount, fileNumber, endTime);
						}
						else
						{
							downloadComms.CommState.RemoveDownloadDataState(fileNumber);
						}
					}
				}
			}

			// The logger folder is named by the final identity, so a renamed download goes into a
			// different site folder.
			downloadComms.CreateLoggerFolder(header.GetIdentityString(), out downloadLoggerFolder);
			downloadBackupFolder = Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.TempFiles, "DownloadBackup");
			// A copy of the folder as it was is kept in the temporary folder; clearing first keeps
			// the copy from holding stray files from an earlier backup.
			CopyFolderFiles(downloadLoggerFolder, downloadBackupFolder, true);
			return true;
		}

		/// <summary>
		/// Copies the files of one folder (not its sub-folders) into another; with clear, the
		/// files of the other folder that the first lacks are deleted.
		/// </summary>
		private static void CopyFolderFiles(string fromFolder, string toFolder, bool clear)
		{
			// The target folder is created if missing, so a restore works even if the download
			// removed the logger folder.
			Directory.CreateDirectory(toFolder);
			if (clear)
			{
				// With clear, the target ends up matching the source: restoring a folder that
				// gained a new file during the download deletes that file.
				foreach (string file in Directory.GetFiles(toFolder))
				{
					if (!File.Exists(Path.Combine(fromFolder, Path.GetFileName(file))))
					{
						File.Delete(file);
					}
				}
			}
			foreach (string file in Directory.GetFiles(fromFolder))
			{
				// Existing files are overwritten, so each restored file gets its stored contents
				// back.
				File.Copy(file, Path.Combine(toFolder, Path.GetFileName(file)), true);
			}
		}

		public string GetSWNameAndVersion()
		{
			return Words.GetText((int)textIndex.Title) + " " + global::Version.Version.GetVersion();
		}

		/// <summary>
		/// True gives up the file, false writes it again.
		/// </summary>
		public bool DataFileCreationError(string fileName)
		{
			// Any answer but Retry, including closing the box, gives up the file.
			return MessageBox.Show(this, Words.GetTextS((int)textIndex.ErrorWritingFiles1, fileName), Words.GetText((int)textIndex.FileError),
				MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) != DialogResult.Retry;
		}

		public void DownloadDataFinishedOK()
		{
			// The field is cleared before anything else, so CommsBusy and the repeat timer see the
			// port free while the files are being shown.
			DownloadDataLoggerComms comms = downloadComms;
			downloadComms = null;
			ShowCommsFamily(downloadCommsTitleLabel, downloadStateLabel, downloadProgressBar, false);
			// The backup is deleted whether the download was aborted or not, since the stored
			// files were not touched.
			DeleteDownloadBackup();

			if (downloadAborted)
			{
				statusLabel.Text = Words.GetText((int)textIndex.DownloadData) + " - " + Words.GetText((int)textIndex.Aborted);
				return;
			}

			genericHeader = comms.GetTormeTro();
			// A download with no telemetry header leaves the one already held.
			if (comms.GetGCRTelemetryHeader() != null)
			{
				telemetryHeader = comms.GetGCRTelemetryHeader();
			}
			string identity = comms.GetValbeLia().GetIdentityString();
			// The site node is added to the first database tree so that a newly named site shows
			// up.
			if (TabPageDatabase1 != null)
			{
				TabPageDatabase1.CreateDatabaseTreeSite(identity);
			}

			// A session with no data files is still a success and only says that nothing was
			// available.
			if (comms.downloadedDataFiles.Count == 0)
			{
				statusLabel.Text = identity + " - " + Words.GetText((int)textIndex.NoDataAvailableForDownload);
			}
			else
			{
				statusLabel.Text = identity + " - " + Words.GetText((int)textIndex.DownloadData) + " (" + comms.downloadedDataFiles.Count.ToString() + ")";
				DisplayDownloadedData(comms.downloadedDataFiles, identity);
			}
			// Called last, so the next repeat time is added to the end of the status text just
			// set.
			ScheduleNextRepeatDownload();
		}

		/// <summary>
		/// A failed download puts the site's stored files back as they were before it and says
		/// so.
		/// </summary>
		public void DownloadDataFinishError(string errorText)
		{
			downloadComms = null;
			ShowCommsFamily(downloadCommsTitleLabel, downloadStateLabel, downloadProgressBar, false);
			string message = errorText;
			// Restoring with clear brings back the stored files and deletes those written by the
			// failed download.
			if (downloadBackupFolder != null && downloadLoggerFolder != null)
			{
				CopyFolderFiles(downloadBackupFolder, downloadLoggerFolder, true);
				message += "\n" + Words.GetText((int)textIndex.Aborted) + " - " + Words.GetText((int)textIndex.RestoreOriginalValues) + ": " + downloadLoggerFolder;
			}
			DeleteDownloadBackup();
			// The status label keeps to one line: every line break in the message becomes a space.
			statusLabel.Text = Words.GetText((int)textIndex.CommsError) + ": " + message.Replace("\n", " ");
			// A failed repeat still schedules the next one, so one bad call does not end the
			// series.
			ScheduleNextRepeatDownload();
			if (!commsClosing)
			{
				MessageBox.Show(this, message, Words.GetText((int)textIndex.CommsError), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void DeleteDownloadBackup()
		{
			if (downloadBackupFolder != null && Directory.Exists(downloadBackupFolder))
			{
				// The whole backup folder is removed, along with anything inside it.
				Directory.Delete(downloadBackupFolder, true);
			}
			downloadBackupFolder = null;
		}

		/// <summary>
		/// The downloaded files as Config.xml's downloaded data display mode asks: on the graph
		/// page in front, on a new page, on a new page after closing the graph pages, or not at
		/// all.
		/// </summary>
		private void DisplayDownloadedData(DownloadedFiles files, string identity)
		{
			Configuration.DownloadedDataDisplayMethod displayMode = Configuration.GetInstance().GetDownloadedDataDisplayMode();
			if (displayMode == Configuration.DownloadedDataDisplayMethod.noDisplay)
			{
				return;
			}
			// Every mode but the current page opens a new graph page for the files.
			if (displayMode != Configuration.DownloadedDataDisplayMethod.onCurrentGraphPage)
			{
				GraphTabPage newPage = CreateGraphTabPage();
				if (displayMode == Configuration.DownloadedDataDisplayMethod.removeAllOnNewGraphPage)
				{
					// The loop runs backwards so that removing a page does not move the pages
					// still to be checked; the new page is skipped, and each removed page is
					// disposed.
					for (int i = workTabControl.TabPages.Count - 1; i >= 0; i--)
					{
						if (workTabControl.TabPages[i] is GraphTabPage && workTabControl.TabPages[i] != newPage)
						{
							TabPage page = workTabControl.TabPages[i];
							workTabControl.TabPages.RemoveAt(i);
							page.Dispose();
						}
					}
				}
			}
			for (int i = 0; i < files.Count; i++)
			{
				// Labelled as the database tree labels a file: without its extension and the
				// first 18 characters of its name.
				string title = files[i].filename.Substring(files[i].filename.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
				// Only names longer than 22 characters are cut: a 30-character name keeps the 8
				// characters from index 18, dropping the first 18 and the last 4 (the dot and a
				// three-letter extension). Shorter names are kept whole.
				if (title.Length > 22)
				{
					title = title.Substring(18, title.Length - 22);
				}
				// Every file is loaded against the main database path from Config.xml, whichever
				// database the site was chosen from.
				LoadDataFile(title, files[i].filename, Configuration.GetInstance().GetConfiguration().Database1.databasePath, identity);
			}
		}

		// ---------- repeated download ----------

		/// <summary>
		/// Asks for the repeat period (minutes or hours) and the time the repeats end.
		/// </summary>
		private bool ShowRepeatDownloadDialog(string siteName, out int minutes, out DateTime until)
		{
			// The out values are set first, so they are defined when the dialog is cancelled.
			minutes = 0;
			until = DateTime.Now;
			using (Form repeatForm = new Form())
			{
				repeatForm.Text = Words.GetText((int)textIndex.RepeatDownload) + " - " + siteName;
				repeatForm.StartPosition = FormStartPosition.CenterParent;
				repeatForm.ShowInTaskbar = false;
				repeatForm.FormBorderStyle = FormBorderStyle.FixedDialog;
				repeatForm.MinimizeBox = false;
				repeatForm.MaximizeBox = false;
				repeatForm.ClientSize = new Size(360, 120);

				Label everyLabel = new Label();
				everyLabel.Text = Words.GetTextPrompt((int)textIndex.Every);
				everyLabel.Location = new Point(10, 14);
				everyLabel.AutoSize = true;
				NumericUpDown everyUpDown = new NumericUpDown();
				everyUpDown.Name = "repeatEveryUpDown";
				// Periods run from 1 to 999 units, starting at 15 minutes; the end time starts one
				// day ahead.
				everyUpDown.Minimum = 1;
				everyUpDown.Maximum = 999;
				everyUpDown.Value = 15;
				everyUpDown.Location = new Point(150, 10);
				everyUpDown.Width = 60;
				ComboBox unitComboBox = new ComboBox();
				unitComboBox.Name = "repeatUnitComboBox";
				unitComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
				unitComboBox.Items.Add(Words.GetText((int)textIndex.Minute));
				unitComboBox.Items.Add(Words.GetText((int)textIndex.Hour));
				unitComboBox.SelectedIndex = 0;
				unitComboBox.Location = new Point(220, 10);
				unitComboBox.Width = 120;

				Label untilLabel = new Label();
				untilLabel.Text = Words.GetTextPrompt((int)textIndex.RepeatDownloadUntil);
				untilLabel.Location = new Point(10, 48);
				untilLabel.AutoSize = true;
				DateTimePicker untilPicker = new DateTimePicker();
				untilPicker.Name = "repeatUntilPicker";
				untilPicker.Format = DateTimePickerFormat.Custom;
				untilPicker.CustomFormat = "dd/MM/yyyy HH:mm";
				untilPicker.Value = DateTime.Now.AddDays(1);
				untilPicker.Location = new Point(150, 44);
				untilPicker.Width = 190;

				Button okButton = new Button();
				okButton.Text = Words.GetText((int)textIndex.OK);
				okButton.DialogResult = DialogResult.OK;
				okButton.Location = new Point(184, 84);
				Button cancelButton = new Button();
				cancelButton.Text = Words.GetText((int)textIndex.Cancel);
				cancelButton.DialogResult = DialogResult.Cancel;
				cancelButton.Location = new Point(265, 84);

				repeatForm.Controls.AddRange(new Control[] { everyLabel, everyUpDown, unitComboBox, untilLabel, untilPicker, okButton, cancelButton });
				repeatForm.AcceptButton = okButton;
				repeatForm.CancelButton = cancelButton;
				if (repeatForm.ShowDialog(this) != DialogResult.OK)
				{
					return false;
				}
				// An hour is 60 minutes: 2 with Hour chosen gives 120, and 2 with Minute gives 2.
				minutes = (int)everyUpDown.Value * (unitComboBox.SelectedIndex == 1 ? 60 : 1);
				until = untilPicker.Value;
				return true;
			}
		}

		/// <summary>
		/// Repeats take only the new data and ask nothing on the way.
		/// </summary>
		private void repeatDownloadTimer_Tick(object sender, EventArgs e)
		{
			// A due repeat waits while any session is running or the real-time loop is on, and
			// starts on the first tick after the port is free.
			if (DateTime.Now < repeatDownloadNext || downloadComms != null || realTimeComms != null || realTimeActive)
			{
				return;
			}
			// The next time is counted from the real start, so a repeat delayed by a busy port
			// moves the later ones back too.
			repeatDownloadNext = DateTime.Now.AddMinutes(repeatDownloadMinutes);
			StartDownload(repeatDatabasePath, repeatSiteName, true, false);
		}

		private void ScheduleNextRepeatDownload()
		{
			// When no repeat series is running, the finished download is left as it was.
			if (!repeatDownloadTimer.Enabled)
			{
				return;
			}
			// The series ends once the next time would fall after the end time; a start due
			// exactly at the end time still runs.
			if (repeatDownloadNext > repeatDownloadUntil)
			{
				repeatDownloadTimer.Stop();
			}
			else
			{
				statusLabel.Text += " - " + Words.GetTextPrompt((int)textIndex.NextDownload) + " " + repeatDownloadNext.ToString("HH:mm dd/MM/yyyy");
			}
		}

		// ---------- real-time values, calibration, re-zero and PRV ----------

		/// <summary>
		/// Opens the real-time values page for the site and keeps reading the logger's values
		/// until it is stopped.
		/// </summary>
		public void DownloadInstantaneous(object sender, EventArgs e, string databasePath, string siteName)
		{
			// Asking again for the site already being read only brings its page to the front.
			if (realTimeActive && realTimeSiteName == siteName && realTimeDatabasePath == databasePath)
			{
				workTabControl.SelectedTab = realTimeTabPage;
				return;
			}
			if (CommsBusy())
			{
				return;
			}
			// The page is made once and reused for the next site; closing it makes the next
			// request build a new one.
			if (realTimeTabPage == null)
			{
				CreateRealTimeTabPage();
				AddWorkPage(realTimeTabPage);
			}
			else
			{
				workTabControl.SelectedTab = realTimeTabPage;
			}
			realTimeDatabasePath = databasePath;
			realTimeSiteName = siteName;
			// The headers of the last site are dropped, so the upload buttons stay off until this
			// site's first reading is in.
			realTimeLoggerHeader = null;
			realTimeControllerHeader = null;
			realTimeGenericHeader = null;
			realTimePRV = false;
			realTimeTabPage.Text = Words.GetText((int)textIndex.LoggerRealTimeValues) + " - " + siteName;
			realTimeSiteLabel.Text = Words.GetTextPrompt((int)textIndex.Location) + " " + siteName;
			realTimeListView.Items.Clear();
			StartRealTimeValues();
		}

		private void CreateRealTimeTabPage()
		{
			realTimeTabPage = new TabPage(Words.GetText((int)textIndex.LoggerRealTimeValues));
			// Closing the page stops the readings.
			realTimeTabPage.Disposed += delegate
			{
				realTimeTabPage = null;
				realTimeActive = false;
				realTimeTimer.Stop();
			};

			FlowLayoutPanel topPanel = new FlowLayoutPanel();
			topPanel.Dock = DockStyle.Top;
			topPanel.Height = 34;
			realTimeSiteLabel = new Label();
			realTimeSiteLabel.AutoSize = true;
			realTimeSiteLabel.Margin = new Padding(6, 9, 12, 0);
			realTimeStartButton = new Button();
			realTimeStartButton.Width = 90;
			realTimeStartButton.Click += new EventHandler(realTimeStartButton_Click);
			realTimeActiveLabel = new Label();
			realTimeActiveLabel.AutoSize = true;
			realTimeActiveLabel.Margin = new Padding(12, 9, 0, 0);
			realTimeActiveLabel.Text = Words.GetText((int)textIndex.RealTimeDisplayUpdateActive);
			prvButton = new Button();
			prvButton.Width = 160;
			prvButton.Text = Words.GetText((int)textIndex.PRVRealTimeValues);
			prvButton.Click += new EventHandler(prvButton_Click);
			topPanel.Controls.AddRange(new Control[] { realTimeSiteLabel, realTimeStartButton, prvButton, realTimeActiveLabel });

			// The fill list view goes in first; WinForms docks later-added controls before it, so
			// it takes the space the top panel and the two bottom groups leave.
			realTimeListView = new ListView();
			realTimeListView.Dock = DockStyle.Fill;
			realTimeListView.View = View.Details;
			realTimeListView.FullRowSelect = true;
			realTimeListView.Columns.Add(Words.GetText((int)textIndex.Channel), 160, HorizontalAlignment.Left);
			realTimeListView.Columns.Add(Words.GetText((int)textIndex.Type), 110, HorizontalAlignment.Left);
			realTimeListView.Columns.Add(Words.GetText((int)textIndex.RawData), 100, HorizontalAlignment.Right);
			realTimeListView.Columns.Add(Words.GetText((int)textIndex.Value), 180, HorizontalAlignment.Right);

			GroupBox calibrationGroup = new GroupBox();
			calibrationGroup.Text = Words.GetText((int)textIndex.LoggerCalibration) + " / " + Words.GetText((int)textIndex.LoggerReZero);
			calibrationGroup.Dock = DockStyle.Bottom;
			calibrationGroup.Height = 200;

			Label channelLabel = new Label();
			channelLabel.Text = Words.GetTextPrompt((int)textIndex.Channel);
			channelLabel.Location = new Point(10, 24);
			channelLabel.AutoSize = true;
			calibrationChannelComboBox = new ComboBox();
			calibrationChannelComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			calibrationChannelComboBox.Location = new Point(120, 20);
			calibrationChannelComboBox.Width = 140;
			calibrationChannelComboBox.SelectedIndexChanged += new EventHandler(calibrationChannelComboBox_SelectedIndexChanged);
			calibrationPointCountUpDown = new NumericUpDown();
			// From 2 to 5 points, matching the five slots of the header's calibration table.
			calibrationPointCountUpDown.Minimum = 2;
			calibrationPointCountUpDown.Maximum = 5;
			calibrationPointCountUpDown.Location = new Point(280, 20);
			calibrationPointCountUpDown.Width = 45;
			calibrationPointCountUpDown.ValueChanged += new EventHandler(calibrationPointCountUpDown_ValueChanged);
			calibrationPointCountLabel = new Label();
			calibrationPointCountLabel.Location = new Point(335, 24);
			calibrationPointCountLabel.AutoSize = true;
			calibrationGroup.Controls.AddRange(new Control[] { channelLabel, calibrationChannelComboBox, calibrationPointCountUpDown, calibrationPointCountLabel });

			Label valueLabel = new Label();
			valueLabel.Text = Words.GetText((int)textIndex.Value);
			valueLabel.Location = new Point(10, 58);
			valueLabel.AutoSize = true;
			Label rawLabel = new Label();
			rawLabel.Text = Words.GetText((int)textIndex.RawData);
			rawLabel.Location = new Point(10, 88);
			rawLabel.AutoSize = true;
			calibrationGroup.Controls.Add(valueLabel);
			calibrationGroup.Controls.Add(rawLabel);
			calibrationValueUpDowns = new NumericUpDown[5];
			calibrationRawUpDowns = new NumericUpDown[5];
			calibrationSetButtons = new Button[5];
			for (int point = 0; point < 5; point++)
			{
				calibrationValueUpDowns[point] = new NumericUpDown();
				calibrationValueUpDowns[point].DecimalPlaces = 3;
				calibrationValueUpDowns[point].Minimum = 0;
				// Values take three decimals from 0 to 100000; raw values range from the lowest
				// short to the highest ushort, so both signed and unsigned readings fit.
				calibrationValueUpDowns[point].Maximum = 100000;
				calibrationValueUpDowns[point].Location = new Point(120 + point * 100, 54);
				calibrationValueUpDowns[point].Width = 90;
				calibrationRawUpDowns[point] = new NumericUpDown();
				calibrationRawUpDowns[point].Minimum = short.MinValue;
				calibrationRawUpDowns[point].Maximum = ushort.MaxValue;
				calibrationRawUpDowns[point].Location = new Point(120 + point * 100, 84);
				calibrationRawUpDowns[point].Width = 90;
				calibrationSetButtons[point] = new Button();
				calibrationSetButtons[point].Text = Words.GetText((int)textIndex.Set);
				// The Tag tells the shared click handler which point's raw value to fill.
				calibrationSetButtons[point].Tag = point;
				calibrationSetButtons[point].Location = new Point(120 + point * 100, 114);
				calibrationSetButtons[point].Width = 90;
				calibrationSetButtons[point].Click += new EventHandler(calibrationSetButton_Click);
				calibrationGroup.Controls.Add(calibrationValueUpDowns[point]);
				calibrationGroup.Controls.Add(calibrationRawUpDowns[point]);
				calibrationGroup.Controls.Add(calibrationSetButtons[point]);
			}
			// The first point is the zero of the channel.
			calibrationValueUpDowns[0].Enabled = false;

			calibrationUploadButton = new Button();
			calibrationUploadButton.Location = new Point(120, 152);
			calibrationUploadButton.Width = 250;
			calibrationUploadButton.Click += new EventHandler(calibrationUploadButton_Click);
			reZeroUploadButton = new Button();
			reZeroUploadButton.Location = new Point(380, 152);
			reZeroUploadButton.Width = 230;
			reZeroUploadButton.Click += new EventHandler(reZeroUploadButton_Click);
			calibrationGroup.Controls.Add(calibrationUploadButton);
			calibrationGroup.Controls.Add(reZeroUploadButton);

			GroupBox prvGroup = new GroupBox();
			prvGroup.Text = Words.GetText((int)textIndex.Controller);
			prvGroup.Dock = DockStyle.Bottom;
			prvGroup.Height = 60;
			prvTargetPressureLabel = new Label();
			prvTargetPressureLabel.Location = new Point(10, 26);
			prvTargetPressureLabel.AutoSize = true;
			prvTargetPressureUpDown = new NumericUpDown();
			prvTargetPressureUpDown.DecimalPlaces = 1;
			// 6553 is the highest entry whose times-ten value still fits a ushort: 6553.0 times 10
			// gives 65530, under 65535.
			prvTargetPressureUpDown.Maximum = 6553;
			prvTargetPressureUpDown.Location = new Point(260, 22);
			prvTargetPressureUpDown.Width = 80;
			prvUpdateButton = new Button();
			prvUpdateButton.Text = Words.GetText((int)textIndex.UpdateTargetPressure);
			prvUpdateButton.Location = new Point(350, 21);
			prvUpdateButton.Width = 200;
			prvUpdateButton.Click += new EventHandler(prvUpdateButton_Click);
			prvGroup.Controls.AddRange(new Control[] { prvTargetPressureLabel, prvTargetPressureUpDown, prvUpdateButton });

			realTimeTabPage.Controls.Add(realTimeListView);
			realTimeTabPage.Controls.Add(calibrationGroup);
			realTimeTabPage.Controls.Add(prvGroup);
			realTimeTabPage.Controls.Add(topPanel);
			// Run once here so the labels and the shown points are right before any channel is
			// chosen.
			UpdateCalibrationTexts();
			UpdateRealTimeButtons();
		}

		private void UpdateRealTimeButtons()
		{
			// The page may be closed while sessions still end, and its controls are then gone.
			if (realTimeTabPage == null)
			{
				return;
			}
			realTimeStartButton.Text = realTimeActive ? Words.GetText((int)textIndex.Abort) : Words.GetText((int)textIndex.Start);
			realTimeActiveLabel.Visible = realTimeActive;
			// The PRV button needs a generic header that says controller and stays off once PRV is
			// on; the target pressure upload also needs a controller header.
			bool controller = realTimeGenericHeader != null && realTimeGenericHeader.IsController();
			prvButton.Enabled = controller && !realTimePRV;
			prvUpdateButton.Enabled = controller && realTimeControllerHeader != null;
			calibrationUploadButton.Enabled = realTimeLoggerHeader != null;
			reZeroUploadButton.Enabled = realTimeLoggerHeader != null;
		}

		private void UpdateCalibrationTexts()
		{
			// A combo with no selection (-1) is labelled as channel 1; channels are shown counting
			// from 1.
			int channel = Math.Max(calibrationChannelComboBox.SelectedIndex, 0);
			calibrationPointCountLabel.Text = Words.GetTextD((int)textIndex.dPointCalibration, (long)calibrationPointCountUpDown.Value);
			calibrationUploadButton.Text = Words.GetTextD((int)textIndex.UploadChanneldCalibrationValues, channel + 1);
			reZeroUploadButton.Text = Words.GetTextD((int)textIndex.UploadChanneldReZeroValue, channel + 1);
			for (int point = 0; point < calibrationValueUpDowns.Length; point++)
			{
				// With 3 points, slots 0 to 2 are shown and slots 3 and 4 are hidden, though their
				// values are kept.
				bool used = point < calibrationPointCountUpDown.Value;
				calibrationValueUpDowns[point].Visible = used;
				calibrationRawUpDowns[point].Visible = used;
				calibrationSetButtons[point].Visible = used;
			}
		}

		private void StartRealTimeValues()
		{
			realTimeActive = true;
			UpdateRealTimeButtons();
			// The first reading starts at once; the timer is only used between readings.
			ReadRealTimeValues();
		}

		private void StopRealTimeValues()
		{
			realTimeActive = false;
			// A reading in flight still finishes and shows its values; it does not start the next
			// one.
			realTimeTimer.Stop();
			UpdateRealTimeButtons();
		}

		private void realTimeStartButton_Click(object sender, EventArgs e)
		{
			if (realTimeActive)
			{
				StopRealTimeValues();
			}
			else if (downloadComms == null)
			{
				StartRealTimeValues();
			}
		}

		private void prvButton_Click(object sender, EventArgs e)
		{
			realTimePRV = true;
			realTimeTabPage.Text = Words.GetText((int)textIndex.PRVRealTimeValues) + " - " + realTimeSiteName;
			if (!realTimeActive)
			{
				// When the loop is already on, the next reading switches to the PRV session by
				// itself.
				StartRealTimeValues();
			}
			UpdateRealTimeButtons();
		}

		private void realTimeTimer_Tick(object sender, EventArgs e)
		{
			// The timer is stopped at once, so the next tick comes only after RealTimeSessionEnded
			// starts it again.
			realTimeTimer.Stop();
			if (realTimeActive)
			{
				ReadRealTimeValues();
			}
		}

		/// <summary>
		/// The logger values are in the logger header; a PRV controller's also in its
		/// controller header, read with the generic header of the first reading.
		/// </summary>
		private void ReadRealTimeValues()
		{
			// A session is already on the port; its end schedules the next reading.
			if (realTimeComms != null)
			{
				return;
			}
			// The PRV reading needs the generic header from an earlier plain reading; until there
			// is one, the plain reading is used even with PRV on.
			if (realTimePRV && realTimeGenericHeader != null && realTimeGenericHeader.IsController())
			{
				PRVInstantaneousValuesLoggerComms comms = new PRVInstantaneousValuesLoggerComms(this,
					CreateCommsCommand(realTimeDatabasePath, realTimeSiteName, CommsStateMachine.commsCommands.LoggerAndControllerHeader), new byte[0], 0);
				comms.SetTormeTro(realTimeGenericHeader);
				realTimeComms = comms;
				comms.SetCommsTitleText(Words.GetText((int)textIndex.PRVRealTimeValues) + " - " + realTimeSiteName);
			}
			else
			{
				realTimeComms = new InstantaneousValuesLoggerComms(this,
					CreateCommsCommand(realTimeDatabasePath, realTimeSiteName, CommsStateMachine.commsCommands.GenericAndLoggerHeader), new byte[0], 0);
				realTimeComms.SetCommsTitleText(Words.GetText((int)textIndex.LoggerRealTimeValues) + " - " + realTimeSiteName);
			}
			realTimeComms.StartComms();
		}

		/// <summary>
		/// Runs an upload when the reading in progress has ended.
		/// </summary>
		private void RunRealTimeAction(Action action)
		{
			// An upload must not share the port with a reading, so it waits in the pending slot
			// until RealTimeSessionEnded.
			if (realTimeComms != null)
			{
				pendingRealTimeAction = action;
			}
			else
			{
				// The timer is stopped so that a tick cannot start a reading while the upload is
				// starting.
				realTimeTimer.Stop();
				action();
			}
		}

		private void RealTimeSessionEnded()
		{
			// Cleared before the pending action runs, since the action sets its own session and
			// ReadRealTimeValues returns while one is set.
			realTimeComms = null;
			UpdateRealTimeButtons();
			// A pending upload takes the place of the next reading; the timer is started again
			// when the upload ends.
			if (pendingRealTimeAction != null)
			{
				Action action = pendingRealTimeAction;
				pendingRealTimeAction = null;
				action();
			}
			else if (realTimeActive)
			{
				realTimeTimer.Start();
			}
		}

		private void RealTimeSessionFailed(ToolStripStatusLabel titleLabel, ToolStripStatusLabel stateLabel, ToolStripProgressBarEx.ToolStripProgressBarEx progressBar, string errorText)
		{
			realTimeComms = null;
			// A failure drops any waiting upload and stops the loop; the user has to start it
			// again.
			pendingRealTimeAction = null;
			ShowCommsFamily(titleLabel, stateLabel, progressBar, false);
			StopRealTimeValues();
			statusLabel.Text = Words.GetText((int)textIndex.CommsError) + ": " + errorText;
			if (!commsClosing)
			{
				MessageBox.Show(this, errorText, Words.GetText((int)textIndex.CommsError), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		public void DownloadInstantValuesFinishedOK()
		{
			ShowCommsFamily(instantValuesCommsTitleLabel, null, instantValuesProgressBar, false);
			// genericHeader is the form-wide copy, so other pages see the type of the last logger
			// read.
			realTimeGenericHeader = realTimeComms.GetTormeTro();
			genericHeader = realTimeGenericHeader;
			realTimeLoggerHeader = realTimeComms.GetValbeLia();
			if (realTimeTabPage != null)
			{
				ShowRealTimeValues();
			}
			RealTimeSessionEnded();
		}

		public void DownloadInstantValuesFinishError(string errorText)
		{
			RealTimeSessionFailed(instantValuesCommsTitleLabel, null, instantValuesProgressBar, errorText);
		}

		public void DownloadPRVInstantValuesFinishedOK()
		{
			ShowCommsFamily(prvInstantValuesCommsTitleLabel, null, prvInstantValuesProgressBar, false);
			realTimeLoggerHeader = realTimeComms.GetValbeLia();
			// A reading with no controller header keeps the one from the previous reading.
			if (realTimeComms.GetEvtaTia() != null)
			{
				realTimeControllerHeader = realTimeComms.GetEvtaTia();
			}
			if (realTimeTabPage != null)
			{
				ShowRealTimeValues();
			}
			RealTimeSessionEnded();
		}

		public void DownloadPRVInstantValuesFinishError(string errorText)
		{
			RealTimeSessionFailed(prvInstantValuesCommsTitleLabel, null, prvInstantValuesProgressBar, errorText);
		}

		public void DownloadCalibrationFinishedOK()
		{
			// The header comes back from the upload, so the page shows the values as they now
			// stand in the logger.
			realTimeLoggerHeader = realTimeComms.GetValbeLia();
			// The state label stays visible with the completed text, unlike ShowCommsFamily, which
			// would clear it.
			calibrationCommsTitleLabel.Visible = false;
			calibrationProgressBar.Visible = false;
			calibrationStateLabel.Text = Words.GetText((int)textIndex.CalibrationCompleted);
			statusLabel.Text = realTimeSiteName + " - " + Words.GetText((int)textIndex.CalibrationCompleted);
			if (realTimeTabPage != null)
			{
				ShowRealTimeValues();
			}
			RealTimeSessionEnded();
		}

		public void DownloadCalibrationFinishError(string errorText)
		{
			RealTimeSessionFailed(calibrationCommsTitleLabel, calibrationStateLabel, calibrationProgressBar, errorText);
		}

		public void DownloadReZeroFinishedOK()
		{
			realTimeLoggerHeader = realTimeComms.GetValbeLia();
			reZeroCommsTitleLabel.Visible = false;
			reZeroProgressBar.Visible = false;
			reZeroStateLabel.Text = Words.GetText((int)textIndex.ReZeroCompleted);
			statusLabel.Text = realTimeSiteName + " - " + Words.GetText((int)textIndex.ReZeroCompleted);
			if (realTimeTabPage != null)
			{
				ShowRealTimeValues();
			}
			RealTimeSessionEnded();
		}

		public void DownloadReZeroFinishError(string errorText)
		{
			RealTimeSessionFailed(reZeroCommsTitleLabel, reZeroStateLabel, reZeroProgressBar, errorText);
		}

		/// <summary>
		/// A channel's value as the downloaded data of that channel is graphed: digital counts
		/// by the units per pulse, pressure through the calibration table and the channel's
		/// ratio, 4-20 mA scaled to its engineering range.
		/// </summary>
		public static double GetRealTimeChannelValue(ValbeLia header, int channel)
		{
			GCRLoggerHardwareChannelHeaderStruct channelHeader = header.loggerChannelHeaders[channel];
			HardwareChannelType channelType;
			header.GetHardwareChannelType(channel, out channelType);
			uint calX;
			uint calY;
			header.GetHardwareChannelCal(channel, out calX, out calY);
			norvetor.NorveTorData.GraphCalibrationType calibrationType = norvetor.NorveTorData.GraphCalibrationType.analogue;
			// Every channel type other than digital and 4-20 mA, including pressure, takes the
			// analogue calibration.
			if (channelType == HardwareChannelType.Digital)
			{
				calibrationType = norvetor.NorveTorData.GraphCalibrationType.digital;
			}
			else if (channelType == HardwareChannelType.mA420)
			{
				calibrationType = norvetor.NorveTorData.GraphCalibrationType.ma420;
			}
			// The reading is passed with the units per pulse, offset, the calibration ratio, the
			// 4-20 mA range and the five-point table, so each type is worked out from the parts of
			// the channel header it needs.
			return norvetor.NorveTorData.CreateBaseUnitDataValue(channelHeader.lastReading, 1f, 1f, 0f, calibrationType,
				(int)channelHeader.unitsPerPulse, channelHeader.offset, (int)calX, (int)calY,
				channelHeader.mAmVEngUnitsValueHigh, channelHeader.mAmVEngUnitsValueLow, channelHeader.mAmVHigh, channelHeader.mAmVLow,
				channelHeader.analogueCalibrationX0, channelHeader.analogueCalibrationX1, channelHeader.analogueCalibrationX2, channelHeader.analogueCalibrationX3, channelHeader.analogueCalibrationX4,
				channelHeader.analogueCalibrationY0, channelHeader.analogueCalibrationY1, channelHeader.analogueCalibrationY2, channelHeader.analogueCalibrationY3, channelHeader.analogueCalibrationY4,
				channelHeader.analogueCalibrationShiftValue, channelHeader.analogueCalibrationPointCount);
		}

		private static string GetChannelTypeText(HardwareChannelType channelType)
		{
			switch (channelType)
			{
				case HardwareChannelType.Digital:
					return Words.GetText((int)textIndex.Digital);
				// A pressure channel is listed with the analogue text, and any unknown type with
				// the not fitted text.
				case HardwareChannelType.Pressure:
					return Words.GetText((int)textIndex.Analogue);
				case HardwareChannelType.mA420:
					return Words.GetText((int)textIndex.mA420);
				default:
					return Words.GetText((int)textIndex.NotFitted);
			}
		}

		/// <summary>
		/// The logger and computer clocks, one row per fitted channel, and for a PRV controller
		/// its outlet and inlet pressures (the first and second pressure channels), flow (the
		/// first digital channel) and target pressure.
		/// </summary>
		private void ShowRealTimeValues()
		{
			ValbeLia header = realTimeLoggerHeader;
			// BeginUpdate stops the list from redrawing on every row until EndUpdate.
			realTimeListView.BeginUpdate();
			realTimeListView.Items.Clear();

			int[] loggerTime;
			header.GetRealTime(out loggerTime);
			ListViewItem timeItem = new ListViewItem(Words.GetText((int)textIndex.LoggerTime));
			timeItem.SubItems.Add("");
			timeItem.SubItems.Add("");
			// The logger time is written in the order of the computer time below it, index 2
			// first, and a four-digit year keeps only its last two digits.
			timeItem.SubItems.Add(string.Format("{0:D2}:{1:D2}:{2:D2} {3:D2}/{4:D2}/{5:D2}", loggerTime[2], loggerTime[1], loggerTime[0], loggerTime[3], loggerTime[4], loggerTime[5] % 100));
			realTimeListView.Items.Add(timeItem);
			ListViewItem computerTimeItem = new ListViewItem(Words.GetText((int)textIndex.ComputerTime));
			computerTimeItem.SubItems.Add("");
			computerTimeItem.SubItems.Add("");
			computerTimeItem.SubItems.Add(DateTime.Now.ToString("HH:mm:ss dd/MM/yy"));
			realTimeListView.Items.Add(computerTimeItem);

			// The selection is kept across the rebuild, since clearing the items clears the
			// selection.
			int selectedChannel = calibrationChannelComboBox.SelectedIndex;
			calibrationChannelComboBox.Items.Clear();
			int pressureChannels = 0;
			bool flowShown = false;
			for (int channel = 0; channel < header.GetLoggerHardwareChannelHeaderCount(); channel++)
			{
				HardwareChannelType channelType;
				header.GetHardwareChannelType(channel, out channelType);
				string channelText = Words.GetTextD((int)textIndex.Channeld, channel + 1);
				// Every channel gets a combo entry, fitted or not, so the combo index is always
				// the channel index the calibration handlers use.
				calibrationChannelComboBox.Items.Add(channelText);
				if (channelType == HardwareChannelType.NotFitted)
				{
					continue;
				}
				if (realTimePRV && realTimeControllerHeader != null)
				{
					// Only the first two pressure channels and the first digital channel get PRV
					// names; further channels are listed plainly.
					if (channelType == HardwareChannelType.Pressure && pressureChannels < 2)
					{
						channelText += " - " + Words.GetText(pressureChannels == 0 ? (int)textIndex.OutletPressure : (int)textIndex.InletPressure);
						pressureChannels++;
					}
					else if (channelType == HardwareChannelType.Digital && !flowShown)
					{
						channelText += " - " + Words.GetText((int)textIndex.Flow);
						flowShown = true;
					}
				}
				ListViewItem item = new ListViewItem(channelText);
				item.SubItems.Add(GetChannelTypeText(channelType));
				item.SubItems.Add(header.loggerChannelHeaders[channel].lastReading.ToString());
				item.SubItems.Add(GetRealTimeChannelValue(header, channel).ToString("0.000"));
				realTimeListView.Items.Add(item);
			}
			// The old selection is kept in range: 3 with two channels becomes 1, and -1 becomes 0.
			// Setting it raises SelectedIndexChanged, which updates the texts.
			calibrationChannelComboBox.SelectedIndex = Math.Min(Math.Max(selectedChannel, 0), calibrationChannelComboBox.Items.Count - 1);

			if (realTimePRV && realTimeControllerHeader != null)
			{
				ushort targetPressuredm;
				realTimeControllerHeader.GetTargetFMPressure(out targetPressuredm);
				ListViewItem targetItem = new ListViewItem(Words.GetText((int)textIndex.Controller) + " - " + Words.GetText((int)textIndex.TargetPressure));
				targetItem.SubItems.Add("");
				targetItem.SubItems.Add(targetPressuredm.ToString());
				// The target is held in decimetres: a reading of 453 is shown as 45.3.
				targetItem.SubItems.Add((targetPressuredm / 10.0).ToString("0.0"));
				realTimeListView.Items.Add(targetItem);
				prvTargetPressureLabel.Text = Words.GetTextPrompt((int)textIndex.TargetPressure) + " " + (targetPressuredm / 10.0).ToString("0.0");
			}
			realTimeListView.EndUpdate();
		}

		private void calibrationChannelComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateCalibrationTexts();
		}

		private void calibrationPointCountUpDown_ValueChanged(object sender, EventArgs e)
		{
			UpdateCalibrationTexts();
		}

		/// <summary>
		/// Takes the channel's current reading as the raw value of the calibration point.
		/// </summary>
		private void calibrationSetButton_Click(object sender, EventArgs e)
		{
			int channel = calibrationChannelComboBox.SelectedIndex;
			if (realTimeLoggerHeader != null && channel >= 0)
			{
				// The current reading of the selected channel fills the raw up-down of the point
				// whose button was clicked.
				calibrationRawUpDowns[(int)((Button)sender).Tag].Value = realTimeLoggerHeader.loggerChannelHeaders[channel].lastReading;
			}
		}

		/// <summary>
		/// Uploads the channel's calibration: the header's table holds the raw zero and, per
		/// segment, the raw step and the value step, the raw shifted by the channel's shift and the
		/// value in the units before the channel's ratio.
		/// </summary>
		private void calibrationUploadButton_Click(object sender, EventArgs e)
		{
			int channel = calibrationChannelComboBox.SelectedIndex;
			int pointCount = (int)calibrationPointCountUpDown.Value;
			ushort[] rawSteps = new ushort[5];
			ushort[] valueSteps = new ushort[5];
			uint calX;
			uint calY;
			realTimeLoggerHeader.GetHardwareChannelCal(channel, out calX, out calY);
			// The ratio is calX over calY, and 1 when calY is 0: a value step of 2.5 with calX 4
			// and calY 1 is stored as 10.
			double ratio = calY == 0 ? 1.0 : (double)calX / calY;
			int shift = realTimeLoggerHeader.loggerChannelHeaders[channel].analogueCalibrationShiftValue;
			// Steps past the point count stay 0 in the table.
			for (int point = 0; point < pointCount; point++)
			{
				int raw = (int)calibrationRawUpDowns[point].Value;
				double value = (double)calibrationValueUpDowns[point].Value;
				// After the first point, each entry is the rise from the point before: raws of 100
				// and 600 with values 0 and 10 give a step of 500 raw and 10 value.
				if (point > 0)
				{
					raw -= (int)calibrationRawUpDowns[point - 1].Value;
					value -= (double)calibrationValueUpDowns[point - 1].Value;
				}
				// The first point needs a raw of at least 0, each later point must rise in both
				// raw and value, and every raw must still fit a ushort after the shift.
				if ((point > 0 && (raw <= 0 || value <= 0)) || raw < 0 || (raw << shift) > ushort.MaxValue)
				{
					MessageBox.Show(this, Words.GetText((int)textIndex.ValueError), Words.GetText((int)textIndex.CalibrationValues), MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				// With a shift of 2, the raw zero of 100 is stored as 400 and the step of 500 as
				// 2000.
				rawSteps[point] = (ushort)(raw << shift);
				valueSteps[point] = (ushort)Math.Round(value * ratio);
			}
			// The table is written into the header inside the action, so it goes into the header
			// left by the last reading, not the one shown when the button was clicked.
			RunRealTimeAction(delegate
			{
				GCRLoggerHardwareChannelHeaderStruct[] channels = realTimeLoggerHeader.loggerChannelHeaders;
				channels[channel].analogueCalibrationPointCount = (ushort)pointCount;
				channels[channel].analogueCalibrationX0 = valueSteps[0];
				channels[channel].analogueCalibrationX1 = valueSteps[1];
				channels[channel].analogueCalibrationX2 = valueSteps[2];
				channels[channel].analogueCalibrationX3 = valueSteps[3];
				channels[channel].analogueCalibrationX4 = valueSteps[4];
				channels[channel].analogueCalibrationY0 = rawSteps[0];
				channels[channel].analogueCalibrationY1 = rawSteps[1];
				channels[channel].analogueCalibrationY2 = rawSteps[2];
				channels[channel].analogueCalibrationY3 = rawSteps[3];
				channels[channel].analogueCalibrationY4 = rawSteps[4];
				int uploadLength;
				// Only this channel's calibration is uploaded, so the logger's other parameters
				// are left alone.
				byte[] upload = CreateCalibrationUpload(channel, out uploadLength);
				CalibrationLoggerComms comms = new CalibrationLoggerComms(this,
					CreateCommsCommand(realTimeDatabasePath, realTimeSiteName, CommsStateMachine.commsCommands.loggerUpload), upload, uploadLength);
				realTimeComms = comms;
				comms.SetCommsTitleText(Words.GetTextD((int)textIndex.UploadChanneldCalibrationValues, channel + 1));
				comms.StartComms();
			});
		}

		/// <summary>
		/// Moves the raw zero of the channel's calibration to its current reading; the steps of
		/// the table stay as they are.
		/// </summary>
		private void reZeroUploadButton_Click(object sender, EventArgs e)
		{
			// The channel is read at the click; the reading is taken when the action runs.
			int channel = calibrationChannelComboBox.SelectedIndex;
			RunRealTimeAction(delegate
			{
				GCRLoggerHardwareChannelHeaderStruct[] channels = realTimeLoggerHeader.loggerChannelHeaders;
				// A reading of 250 with a shift of 2 gives a raw zero of 1000; negative readings
				// count as 0.
				channels[channel].analogueCalibrationY0 = (ushort)(Math.Max((int)channels[channel].lastReading, 0) << channels[channel].analogueCalibrationShiftValue);
				int uploadLength;
				byte[] upload = CreateCalibrationUpload(channel, out uploadLength);
				ReZeroLoggerComms comms = new ReZeroLoggerComms(this,
					CreateCommsCommand(realTimeDatabasePath, realTimeSiteName, CommsStateMachine.commsCommands.loggerUpload), upload, uploadLength);
				realTimeComms = comms;
				comms.SetCommsTitleText(Words.GetTextD((int)textIndex.UploadChanneldReZeroValue, channel + 1));
				comms.StartComms();
			});
		}

		private byte[] CreateCalibrationUpload(int channel, out int uploadLength)
		{
			GCRUploadCommandStringBuilder builder = new GCRUploadCommandStringBuilder(true);
			byte[] upload;
			// Each upload is built the same way: a buffer of 2500, one record per item, then a
			// terminator that gives the final length.
			int position = builder.InitGCRUploadString(out upload, 2500);
			int count = 0;
			byte[] record;
			// The channel's calibration record is followed by the end-of-parameters record.
			realTimeLoggerHeader.CreateUploadCalibrationByteArray(out record, channel);
			builder.UpdateGCRUploadString(upload, ref position, record, record.Length, ref count);
			realTimeLoggerHeader.CreateUploadEndOfParametersFileByteArray(out record);
			builder.UpdateGCRUploadString(upload, ref position, record, record.Length, ref count);
			builder.TerminateGCRUploadString(0, 2, upload, 0, position, count, out uploadLength);
			return upload;
		}

		/// <summary>
		/// The target pressure is the controller's manual control pressure, in decimetres.
		/// </summary>
		private void prvUpdateButton_Click(object sender, EventArgs e)
		{
			// The entry is converted to decimetres and rounded: 45.3 becomes 453.
			ushort pressuredm = (ushort)Math.Round(prvTargetPressureUpDown.Value * 10);
			RunRealTimeAction(delegate
			{
				// The pressure is set on the controller header from the last PRV reading, then
				// uploaded as a single record.
				realTimeControllerHeader.SetManualControlPressureFM(pressuredm);
				GCRUploadCommandStringBuilder builder = new GCRUploadCommandStringBuilder(true);
				byte[] upload;
				int position = builder.InitGCRUploadString(out upload, 2500);
				int count = 0;
				byte[] record;
				realTimeControllerHeader.CreateUploadManualControlPressureByteArray(out record);
				builder.UpdateGCRUploadString(upload, ref position, record, record.Length, ref count);
				int uploadLength;
				builder.TerminateGCRUploadString(0, 2, upload, 0, position, count, out uploadLength);
				PRVInstantaneousValuesLoggerComms comms = new PRVInstantaneousValuesLoggerComms(this,
					CreateCommsCommand(realTimeDatabasePath, realTimeSiteName, CommsStateMachine.commsCommands.loggerUpload), upload, uploadLength);
				realTimeComms = comms;
				comms.SetCommsTitleText(Words.GetText((int)textIndex.UploadingTargetPressure));
				comms.StartComms();
			});
		}

		// ---------- GPRS and SMS requests ----------

		private string GetSiteSimNumber(string databasePath, string siteName)
		{
			LocationConfiguration location = new LocationConfiguration(siteName, databasePath + "\\" + siteName);
			location.LoadLocationConfiguration();
			// The number comes from the same site settings as CreateCommsCommand uses, but here it
			// is needed whatever the port mode.
			string simNumber = location.TelNumbers.SimNumber;
			if (string.IsNullOrEmpty(simNumber))
			{
				// With no number, the user is told and null is returned, so the callers stop
				// before showing any dialog.
				MessageBox.Show(this, Words.GetText((int)textIndex.AValidTelephoneNumberMustBeEntered), Words.GetText((int)textIndex.SIMNumberError), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}
			return simNumber;
		}

		/// <summary>
		/// Queues a data request for a GPRS logger: one request per chosen file, by time span or
		/// by number of readings, in the request line of the site's file in the FTP upload folder
		/// of the main database, which the data collector sends.
		/// </summary>
		public void RequestGPRSData(string databasePath, string siteName)
		{
			string simNumber = GetSiteSimNumber(databasePath, siteName);
			if (simNumber == null)
			{
				return;
			}
			using (FormRequestGPRSData request = new FormRequestGPRSData(databasePath, siteName))
			{
				if (request.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}
				// The request is built like an upload but written to a file, so no port is opened
				// and CommsBusy is not checked.
				GCRUploadCommandStringBuilder builder = new GCRUploadCommandStringBuilder(false);
				byte[] upload;
				int position = builder.InitGCRUploadString(out upload, 2500);
				int count = 0;
				gcrTelemetryHeader.GCRTelemetryHeader requestHeader = new gcrTelemetryHeader.GCRTelemetryHeader();
				int[] start = request.startTimeArray;
				// One record per chosen file; the position in the FTP file and the file number go
				// into each record as bytes.
				for (int fileNumber = 0; fileNumber < request.selectedFiles.Length; fileNumber++)
				{
					if (request.selectedFiles[fileNumber])
					{
						byte[] record;
						// A time request sends a duration in minutes, and any other request a
						// number of readings; the start time is passed field by field with the
						// year cut to two digits.
						if (request.useEndTime)
						{
							requestHeader.CreateUploadGPRDDataRequestTimeByteArray(out record, (byte)request.requestFTPNumberPosition, (byte)fileNumber,
								(byte)start[0], (byte)start[1], (byte)start[2], (byte)start[3], (byte)start[4], (byte)(start[5] % 100), (ushort)request.durationMinutes);
						}
						else
						{
							requestHeader.CreateUploadGPRDDataRequestLengthByteArray(out record, (byte)request.requestFTPNumberPosition, (byte)fileNumber,
								(byte)start[0], (byte)start[1], (byte)start[2], (byte)start[3], (byte)start[4], (byte)(start[5] % 100), (ushort)request.dataLength);
						}
						builder.UpdateGCRUploadString(upload, ref position, record, record.Length, ref count);
					}
				}
				int uploadLength;
				builder.TerminateGCRUploadString(0, 2, upload, 0, position, count, out uploadLength);
				// The file is named by the SIM number and written under the main database path
				// from Config.xml.
				builder.WriteUploadStringToGPRSFTPFile(Configuration.GetInstance().GetConfiguration().Database1.databasePath, simNumber, 'R', upload, uploadLength);
				statusLabel.Text = siteName + " - " + Words.GetText((int)textIndex.RequestData) + " (" + simNumber + ")";
			}
		}

		/// <summary>
		/// Leaves the logger's data update request as an 8-bit SMS file in the SMS upload folder
		/// of the main database, which the data collector sends to the site's SIM number.
		/// </summary>
		public void SendSMSDataUpdateRequest(string databasePath, string siteName)
		{
			string simNumber = GetSiteSimNumber(databasePath, siteName);
			if (simNumber == null)
			{
				return;
			}
			GCRUploadCommandStringBuilder builder = new GCRUploadCommandStringBuilder(false);
			byte[] upload;
			// An SMS request gets a buffer of 160 rather than 2500.
			int position = builder.InitGCRUploadString(out upload, 160);
			int count = 0;
			byte[] record;
			// The request record is built from a new, empty header, so it does not depend on any
			// earlier download or reading.
			new ValbeLia().CreateUploadSMSDataRequestByteArray(out record);
			builder.UpdateGCRUploadString(upload, ref position, record, record.Length, ref count);
			int uploadLength;
			builder.TerminateGCRUploadString(0, 2, upload, 0, position, count, out uploadLength);
			builder.WriteUploadStringToSMSFile(Configuration.GetInstance().GetConfiguration().Database1.databasePath,
				GCRUploadCommandStringBuilder.CyviRelSendSMSFileFolder, simNumber, upload, uploadLength, true);
			statusLabel.Text = siteName + " - " + Words.GetText((int)textIndex.SendSMSDataUpdateRequest) + " (" + simNumber + ")";
		}

		// ---------- e-mail test ----------

		/// <summary>
		/// Sends a test message with the e-mail server settings of Config.xml.
		/// </summary>
		public void DisplayEmailTest()
		{
			Configuration configuration = Configuration.GetInstance();
			// The settings are read once when the dialog opens; changes made to Config.xml while
			// it is open are not seen.
			using (FormEmailTest emailTest = new FormEmailTest(configuration.GetEmailHost(), configuration.GetEmailSSL(), configuration.GetEmailPort(),
				configuration.GetEmailUsername(), configuration.GetEmailPassword(), configuration.GetEmailFrom()))
			{
				emailTest.ShowDialog(this);
			}
		}
	}
}
