/*
 * Runs the configuration page of the main window. Each entry point (menu items, page buttons,
 * database tree calls) first loads headers from a site's stored files, from the logger through the
 * comms dialog, from the channel type dialog or from a data file's stored parameters.
 * SetConfigurationHeaders then replaces the five shared header fields, and ShowConfigurationPage
 * rebuilds the editor list, the parameter list and the tab pages from them. The site fields and
 * the two flags must be set before ShowConfigurationPage reads them. UploadConfiguration runs the
 * current editor's upload twice: once to validate, then for real on the chosen route.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using ConfigurationStore;
using CustomListView;
using LocationConfigurationStore;
using WordFiles;
using formcomms;
using gcrdatabase;
using loggercomms;
using serialComms;

namespace cyviRel
{
	/// <summary>
	/// The configuration family of the main window: the configuration page of the work tab
	/// control (the editor's list and the tab control of its file, telemetry, controller and alarm
	/// pages), the headers being edited, their upload through the comms dialog or the GPRS upload
	/// folder, and the views of stored parameters.
	/// </summary>
	public partial class Form1
	{
		/// <summary>
		/// The editors the configuration page offers, in the order of its editor list.
		/// </summary>
		public enum ConfigurationEditors
		{
			/// <summary>
			/// The combo box does not index these values directly but goes through
			/// configEditorList. When telemetry or controller is left out, the editors after it
			/// move to lower combo indexes.
			/// </summary>
			LoggerStandard,
			LoggerAdvanced,
			LoggerStatus,
			TransientBasic,
			TransientStandard,
			TransientAdvanced,
			Telemetry,
			Controller,
			Alarms
		}

		// The headers being edited; genericHeader and telemetryHeader are declared in Form1.cs.
		public valbeLia.ValbeLia loggerHeader = new valbeLia.ValbeLia();
		/// <summary>
		/// ShowConfigurationPage hands these headers to the editors and tab pages it builds.
		/// Whenever a field is replaced, the page has to be rebuilt, and every entry point here
		/// does that.
		/// </summary>
		public evtaTia.EvtaTia controllerHeader = new evtaTia.EvtaTia();
		public oblaLix.OblaLix alarmsHeader = new oblaLix.OblaLix();

		/// <summary>
		/// Created in InitialiseConfiguration and inserted at the top of the Configuration menu.
		/// </summary>
		public ToolStripMenuItem configureLoggerMenuItem;
		public ToolStripMenuItem enterNewParametersMenuItem;

		/// <summary>
		/// Built on first use and rebuilt once disposed. DisplayDownloadedHeaders treats null as a
		/// sign that no editor has been shown yet.
		/// </summary>
		public TabPage configurationTabPage;
		public Label configTitleLabel;
		/// <summary>
		/// Its item indexes line up with configEditorList, because both are filled in the same
		/// pass.
		/// </summary>
		public ComboBox configEditorComboBox;
		public Button configDownloadButton;
		public Button configNewParametersButton;
		public Button configUploadButton;
		/// <summary>
		/// The one list every editor writes into. Each rebuild empties it and moves the user-event
		/// handler over to the new editor.
		/// </summary>
		public ListViewEx configListView;
		public TabControl configTabControl;

		/// <summary>
		/// The editor last shown. UploadConfiguration chooses which upload to run from it, and
		/// LoggerConfigAdvancedFileConfigurationUpdated checks it before using an editor object.
		/// </summary>
		public ConfigurationEditors configEditor;
		/// <summary>
		/// The editors currently offered, index for index with the combo box items.
		/// </summary>
		private readonly List<ConfigurationEditors> configEditorList = new List<ConfigurationEditors>();
		/// <summary>
		/// Set while ShowConfigurationPage refills the combo box and sets its index in code, so the
		/// SelectedIndexChanged handler does not start a second rebuild in the middle of the first.
		/// </summary>
		private bool configEditorListUpdating;

		// The site being configured; both are empty when the headers belong to no site.
		public string configDatabasePath = "";
		/// <summary>
		/// Code throughout uses configSiteName.Length &gt; 0 as the test for working on a site, so
		/// both fields must stay non-null.
		/// </summary>
		public string configSiteName = "";

		// True while the headers are the ones just read from the logger (the list then shows the
		// clock error); true while stored parameters are only being viewed.
		private bool configIsCurrentDownloadHeader;
		/// <summary>
		/// configReadOnly is only the starting value for a rebuild. ShowConfigurationPage can add
		/// read-only for telemetry or controller, but it never clears the flag.
		/// </summary>
		private bool configReadOnly;

		/// <summary>
		/// Each editor object is replaced when its editor is shown and is kept after a switch to
		/// another editor. Only the one matching configEditor belongs to the current page.
		/// </summary>
		public LoggerConfigStandard loggerConfigStandard;
		public LoggerConfigAdvanced loggerConfigAdvanced;
		public LoggerConfigStatus loggerConfigStatus;
		public TransientLoggerConfigBasic transientLoggerConfigBasic;
		public TransientLoggerConfigStandard transientLoggerConfigStandard;
		public TransientLoggerConfigAdvanced transientLoggerConfigAdvanced;
		public TelemetryConfig telemetryConfig;
		public ControllerConfig controllerConfig;
		/// <summary>
		/// The handler currently attached to configListView.OnUserEvent, kept so the next rebuild
		/// can detach it before attaching the new editor's handler.
		/// </summary>
		private ListViewEx.UserEvent configListUserEvent;

		partial void InitialiseConfiguration()
		{
			// The direct port the comms dialog opens (ScorpionConfig.xml; COM2 when there is none),
			// read once for the process.
			if (Configuration.GetInstance().GetScorpionDirectPortName() == null)
			{
				Configuration.GetInstance().LoadScorpionConfiguration();
			}

			// The two items and a separator go in at indexes 0, 1 and 2, ahead of whatever the
			// Configuration menu already holds.
			configureLoggerMenuItem = new ToolStripMenuItem(Words.GetTextButton((int)textIndex.ConfigureLogger), null, configureLoggerMenuItem_Click);
			enterNewParametersMenuItem = new ToolStripMenuItem(Words.GetTextButton((int)textIndex.EnterNewParameters), null, enterNewParametersMenuItem_Click);
			configurationMenuItem.DropDownItems.Insert(0, configureLoggerMenuItem);
			configurationMenuItem.DropDownItems.Insert(1, enterNewParametersMenuItem);
			configurationMenuItem.DropDownItems.Insert(2, new ToolStripSeparator());
		}

		private void configureLoggerMenuItem_Click(object sender, EventArgs e)
		{
			// Empty path and site, and fromDatabaseTree false: the page edits the current headers
			// with no site attached.
			ConfigureLogger(sender, e, "", "", false);
		}

		private void enterNewParametersMenuItem_Click(object sender, EventArgs e)
		{
			EnterNewParameters();
		}

		/// <summary>
		/// Opens the configuration page. From the database tree the page works for that site: it
		/// starts from the site's last stored parameters, a remote upload is filed under the site's
		/// SIM number and the site's parameter files follow each upload.
		/// </summary>
		public void ConfigureLogger(object sender, EventArgs e, string databasePath, string siteName, bool fromDatabaseTree)
		{
			// Outside the database tree the site fields are cleared even when arguments are
			// passed. Later downloads and uploads then write no stored site files.
			configDatabasePath = fromDatabaseTree ? databasePath : "";
			configSiteName = fromDatabaseTree ? siteName : "";
			// A fresh start: the clock error line is not shown and editing is allowed.
			configIsCurrentDownloadHeader = false;
			configReadOnly = false;

			if (fromDatabaseTree)
			{
				tormeTro.TormeTro storedGenericHeader;
				valbeLia.ValbeLia storedLoggerHeader;
				gcrTelemetryHeader.GCRTelemetryHeader storedTelemetryHeader;
				oblaLix.OblaLix storedAlarmsHeader;
				evtaTia.EvtaTia storedControllerHeader;
				// If the site's logger file cannot be read, the current headers stay as they are
				// and the page shows whatever was loaded last.
				if (ReadParametersFiles(GCRDatabase.CreateLoggerParametersFilename(databasePath, siteName),
					GCRDatabase.CreateTelemetryParametersFilename(databasePath, siteName),
					GCRDatabase.CreateAlarmParametersFilename(databasePath, siteName),
					GCRDatabase.CreateControllerParametersFilename(databasePath, siteName),
					out storedGenericHeader, out storedLoggerHeader, out storedTelemetryHeader, out storedAlarmsHeader, out storedControllerHeader))
				{
					SetConfigurationHeaders(storedGenericHeader, storedLoggerHeader, storedTelemetryHeader, storedAlarmsHeader, storedControllerHeader);
				}
			}
			// The default editor is chosen from the headers just set. For example, a logger header
			// with a transient file leads to a transient editor.
			ShowConfigurationPage(GetDefaultConfigurationEditor());
		}

		/// <summary>
		/// New default headers for the device and channel types chosen in the channel type
		/// dialog, edited without a logger.
		/// </summary>
		public void EnterNewParameters()
		{
			// Fresh headers that the dialog fills through ref. Telemetry and alarms are passed on
			// as null, so SetConfigurationHeaders gives them defaults.
			tormeTro.TormeTro newGenericHeader = new tormeTro.TormeTro();
			valbeLia.ValbeLia newLoggerHeader = new valbeLia.ValbeLia();
			evtaTia.EvtaTia newControllerHeader = new evtaTia.EvtaTia();
			using (FormChannelTypeSelect channelTypeSelect = new FormChannelTypeSelect(ref newGenericHeader, ref newLoggerHeader, ref newControllerHeader))
			{
				if (channelTypeSelect.ShowDialog(this) == DialogResult.OK)
				{
					SetConfigurationHeaders(newGenericHeader, newLoggerHeader, null, null, newControllerHeader);
					// The site fields are not touched here, unlike the flags.
					configIsCurrentDownloadHeader = false;
					configReadOnly = false;
					ShowConfigurationPage(GetDefaultConfigurationEditor());
				}
			}
		}

		/// <summary>
		/// Reads every header from the logger through the comms dialog and shows them.
		/// </summary>
		public void DownloadConfigurationHeaders()
		{
			// An AllHeaders read over the direct COM port with no phone number, with an empty byte
			// array and a count of 0 as upload data.
			CommsStateMachine.commsCommandStruct commsCommand = new CommsStateMachine.commsCommandStruct();
			commsCommand.command = CommsStateMachine.commsCommands.AllHeaders;
			commsCommand.loggerType = CommsStateMachine.loggerTypes.GCRLogger;
			commsCommand.portType = Configuration.portType.directComPort;
			commsCommand.telNumber = "";

			FormComms formComms = new FormComms(commsCommand, new byte[0], 0);
			// Only an OK result brings headers in; any other result leaves the page as it was.
			if (formComms.ShowDialog(this) == DialogResult.OK)
			{
				DisplayDownloadedHeaders(ref formComms);
			}
		}

		/// <summary>
		/// Takes the headers read back by the comms dialog (after a download or a direct upload)
		/// into the headers being edited, stores them as the site's last parameters and shows them
		/// again.
		/// </summary>
		public void DisplayDownloadedHeaders(ref FormComms formComms)
		{
			// Each getter's result goes through SetConfigurationHeaders, so a header returned as
			// null becomes a default one.
			SetConfigurationHeaders(formComms.GetTormeTro(), formComms.GetValbeLia(), formComms.GetGCRTelemetryHeader(), formComms.GetOblaLix(), formComms.GetEvtaTia());
			// Marks the headers as just read from the logger, which makes the editors show the
			// clock error.
			configIsCurrentDownloadHeader = true;
			configReadOnly = false;

			// With a site, all four stored parameter files are rewritten from the new headers.
			// Each file carries the generic header alongside its own header.
			if (configSiteName.Length > 0)
			{
				GCRDatabase.CreateLoggerParametersLoggingParametersFile(configDatabasePath, configSiteName, ref genericHeader, ref loggerHeader);
				GCRDatabase.CreateLoggerParametersTelemetryParametersFile(configDatabasePath, configSiteName, ref genericHeader, ref telemetryHeader);
				GCRDatabase.CreateLoggerParametersAlarmsParametersFile(configDatabasePath, configSiteName, ref genericHeader, ref alarmsHeader);
				GCRDatabase.CreateLoggerParametersControllerParametersFile(configDatabasePath, configSiteName, ref genericHeader, ref controllerHeader);
			}
			// When the page already exists, the editor the user had open is kept; only the first
			// display picks the default.
			ShowConfigurationPage(configurationTabPage == null ? GetDefaultConfigurationEditor() : configEditor);
		}

		/// <summary>
		/// After a remote upload the site's logger parameters become the header as uploaded.
		/// </summary>
		public void UpdateLocationLoggerHeaderFromUploadModifyHeader()
		{
			// Writes nothing unless there is both a site and an upload-modify copy. The stored
			// file gets that copy, started by InitialiseUploadModifyLoggerHeader before a remote
			// upload, rather than loggerHeader itself.
			if (configSiteName.Length > 0 && loggerHeader.uploadModifyLoggerHeader != null)
			{
				GCRDatabase.CreateLoggerParametersLoggingParametersFile(configDatabasePath, configSiteName, ref genericHeader, ref loggerHeader.uploadModifyLoggerHeader);
			}
		}

		public void UpdateLocationControllerHeaderFromUploadModifyHeader()
		{
			// Same rule as the logger variant, applied to the controller header's upload-modify
			// copy.
			if (configSiteName.Length > 0 && controllerHeader.uploadModifyControllerHeader != null)
			{
				GCRDatabase.CreateLoggerParametersControllerParametersFile(configDatabasePath, configSiteName, ref genericHeader, ref controllerHeader.uploadModifyControllerHeader);
			}
		}

		public void UpdateLocationTelemetryHeaderFromUploadModifyHeader()
		{
			// Same rule as the logger variant, applied to the telemetry header's upload-modify
			// copy.
			if (configSiteName.Length > 0 && telemetryHeader.uploadModifyTelemetryHeader != null)
			{
				GCRDatabase.CreateLoggerParametersTelemetryParametersFile(configDatabasePath, configSiteName, ref genericHeader, ref telemetryHeader.uploadModifyTelemetryHeader);
			}
		}

		public void UpdateLocationAlarmsHeaderFromUploadModifyHeader()
		{
			// DoGCRAlarmsUpload calls this right after writing a GPRS upload file, so the site's
			// stored alarms follow the upload.
			if (configSiteName.Length > 0 && alarmsHeader.uploadModifyAlarmsHeader != null)
			{
				GCRDatabase.CreateLoggerParametersAlarmsParametersFile(configDatabasePath, configSiteName, ref genericHeader, ref alarmsHeader.uploadModifyAlarmsHeader);
			}
		}

		/// <summary>
		/// "Upload all" on one file page ticks or clears every file page.
		/// </summary>
		public void LoggerConfigAdvancedAllFilesUpload(bool isSelected)
		{
			// Walks every tab page and acts only on the two advanced file page types. It serves
			// the logger and transient advanced editors alike and passes over every other page.
			foreach (TabPage page in configTabControl.TabPages)
			{
				if (page is LoggerConfigAdvancedFilesTabPage)
				{
					((LoggerConfigAdvancedFilesTabPage)page).SetUploadAll(isSelected);
				}
				else if (page is TransientLoggerConfigAdvancedFilesTabPage)
				{
					((TransientLoggerConfigAdvancedFilesTabPage)page).SetUploadAll(isSelected);
				}
			}
		}

		public void LoggerConfigAdvancedClearAllFilesUpload()
		{
			// Same walk as LoggerConfigAdvancedAllFilesUpload, clearing the pages instead of
			// setting them.
			foreach (TabPage page in configTabControl.TabPages)
			{
				if (page is LoggerConfigAdvancedFilesTabPage)
				{
					((LoggerConfigAdvancedFilesTabPage)page).ClearUploadAll();
				}
				else if (page is TransientLoggerConfigAdvancedFilesTabPage)
				{
					((TransientLoggerConfigAdvancedFilesTabPage)page).ClearUploadAll();
				}
			}
		}

		/// <summary>
		/// A file's recording settings changed: the logger clock goes with the upload, since the
		/// recordings restart.
		/// </summary>
		public void LoggerConfigAdvancedFileConfigurationUpdated()
		{
			// Each check pairs the editor object with configEditor, because the object field still
			// holds an earlier editor after a switch.
			if (loggerConfigAdvanced != null && configEditor == ConfigurationEditors.LoggerAdvanced)
			{
				loggerConfigAdvanced.SetTimeUploadCheck();
			}
			if (transientLoggerConfigAdvanced != null && configEditor == ConfigurationEditors.TransientAdvanced)
			{
				transientLoggerConfigAdvanced.SetTimeUploadCheck();
			}
		}

		/// <summary>
		/// The parameters stored for a site by its last download or upload, shown read-only.
		/// </summary>
		public void DisplayLoggerParameters(string databasePath, string siteName)
		{
			tormeTro.TormeTro storedGenericHeader;
			valbeLia.ValbeLia storedLoggerHeader;
			gcrTelemetryHeader.GCRTelemetryHeader storedTelemetryHeader;
			oblaLix.OblaLix storedAlarmsHeader;
			evtaTia.EvtaTia storedControllerHeader;
			// Same four filenames ConfigureLogger builds. Only a missing logger file leads to the
			// error box; the other three may be absent.
			if (ReadParametersFiles(GCRDatabase.CreateLoggerParametersFilename(databasePath, siteName),
				GCRDatabase.CreateTelemetryParametersFilename(databasePath, siteName),
				GCRDatabase.CreateAlarmParametersFilename(databasePath, siteName),
				GCRDatabase.CreateControllerParametersFilename(databasePath, siteName),
				out storedGenericHeader, out storedLoggerHeader, out storedTelemetryHeader, out storedAlarmsHeader, out storedControllerHeader))
			{
				displayFileParameters(storedGenericHeader, storedLoggerHeader, storedTelemetryHeader, storedAlarmsHeader, storedControllerHeader);
				// Appended here because displayFileParameters clears configSiteName, so the title
				// it sets has no site name in it.
				configTitleLabel.Text += " - " + siteName;
			}
			else
			{
				MessageBox.Show(Words.GetText((int)textIndex.FileParametersNotFound), Words.GetText((int)textIndex.LoggerParameters), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// The parameters stored beside a data file, shown read-only. The telemetry, alarms and
		/// controller headers may be null.
		/// </summary>
		public void displayFileParameters(tormeTro.TormeTro genericHeader, valbeLia.ValbeLia loggerHeader, gcrTelemetryHeader.GCRTelemetryHeader telemetryHeader, oblaLix.OblaLix alarmsHeader, evtaTia.EvtaTia controllerHeader)
		{
			SetConfigurationHeaders(genericHeader, loggerHeader, telemetryHeader, alarmsHeader, controllerHeader);
			// Clearing the site fields stops a later download from overwriting a site's stored
			// files while these viewed parameters are on screen.
			configDatabasePath = "";
			configSiteName = "";
			configIsCurrentDownloadHeader = false;
			// Read-only disables the upload button and marks the page's lists read-only on the
			// rebuild that follows.
			configReadOnly = true;
			ShowConfigurationPage(GetDefaultConfigurationEditor());
		}

		/// <summary>
		/// Stops recordings from the database tree: reads the logger's headers, then offers its recordings to
		/// stop.
		/// </summary>
		public void StopLogger(object sender, EventArgs e, string databasePath, string siteName)
		{
			// The same AllHeaders read over the direct port as DownloadConfigurationHeaders, but
			// the headers are not put on the configuration page.
			CommsStateMachine.commsCommandStruct commsCommand = new CommsStateMachine.commsCommandStruct();
			commsCommand.command = CommsStateMachine.commsCommands.AllHeaders;
			commsCommand.loggerType = CommsStateMachine.loggerTypes.GCRLogger;
			commsCommand.portType = Configuration.portType.directComPort;
			commsCommand.telNumber = "";

			FormComms formComms = new FormComms(commsCommand, new byte[0], 0);
			if (formComms.ShowDialog(this) == DialogResult.OK)
			{
				// Only the logger header goes to the stop dialog, by ref.
				valbeLia.ValbeLia stopHeader = formComms.GetValbeLia();
				using (StopRecordingForm stopRecordingForm = new StopRecordingForm(ref stopHeader))
				{
					stopRecordingForm.ShowDialog(this);
				}
			}
		}

		/// <summary>
		/// Replaces the headers being edited; a null header is replaced by a default one.
		/// </summary>
		private void SetConfigurationHeaders(tormeTro.TormeTro newGenericHeader, valbeLia.ValbeLia newLoggerHeader, gcrTelemetryHeader.GCRTelemetryHeader newTelemetryHeader, oblaLix.OblaLix newAlarmsHeader, evtaTia.EvtaTia newControllerHeader)
		{
			// Replacing null inputs with defaults keeps every header field non-null. Later code
			// calls methods on these fields without checking them first.
			genericHeader = newGenericHeader ?? new tormeTro.TormeTro();
			loggerHeader = newLoggerHeader ?? new valbeLia.ValbeLia();
			telemetryHeader = newTelemetryHeader ?? new gcrTelemetryHeader.GCRTelemetryHeader();
			alarmsHeader = newAlarmsHeader ?? new oblaLix.OblaLix();
			controllerHeader = newControllerHeader ?? new evtaTia.EvtaTia();
		}

		/// <summary>
		/// Reads a set of parameter files into headers. The logger file is required; the
		/// telemetry, alarms and controller headers are null where their file cannot be read.
		/// </summary>
		public static bool ReadParametersFiles(string loggerFilename, string telemetryFilename, string alarmsFilename, string controllerFilename,
			out tormeTro.TormeTro storedGenericHeader, out valbeLia.ValbeLia storedLoggerHeader, out gcrTelemetryHeader.GCRTelemetryHeader storedTelemetryHeader,
			out oblaLix.OblaLix storedAlarmsHeader, out evtaTia.EvtaTia storedControllerHeader)
		{
			// Out parameters must be assigned on every path. These nulls are what the caller gets
			// on a false return.
			storedGenericHeader = null;
			storedLoggerHeader = null;
			storedTelemetryHeader = null;
			storedAlarmsHeader = null;
			storedControllerHeader = null;

			gcrParametersLoggingFileInfo loggerInfo;
			// Without the logger file nothing else is read and the result is false, even if the
			// other three files exist.
			if (!GCRDatabase.ReadGCRLoggerParametersFile(loggerFilename, out loggerInfo))
			{
				return false;
			}

			byte[] data;
			storedGenericHeader = new tormeTro.TormeTro();
			// Each stored header is a hex string, turned back into bytes and handed to the
			// header's own parser.
			GCRDatabase.ConvertHexStringToByteArray(loggerInfo.genericHeaderString, out data);
			storedGenericHeader.GetTormeTroFromBinaryReader(data);

			storedLoggerHeader = new valbeLia.ValbeLia();
			GCRDatabase.ConvertHexStringToByteArray(loggerInfo.loggerHeaderString, out data);
			storedLoggerHeader.CopyByteArrayIntoLoggerHeader(data);
			// Channel and file headers are filled by their position in the stored arrays. For
			// example, the third channel string fills channel 2.
			for (int i = 0; i < loggerInfo.channelHeaderString.Length; i++)
			{
				GCRDatabase.ConvertHexStringToByteArray(loggerInfo.channelHeaderString[i], out data);
				storedLoggerHeader.CopyByteArrayIntoLoggerHardwareChannelHeader(i, data, 0);
			}
			for (int i = 0; i < loggerInfo.fileHeaderString.Length; i++)
			{
				GCRDatabase.ConvertHexStringToByteArray(loggerInfo.fileHeaderString[i], out data);
				storedLoggerHeader.CopyByteArrayIntoLoggerFileDataHeader(i, data, 0);
			}

			// Each optional file is read on its own. A failure leaves only that header null, and
			// the result is still true.
			gcrParametersTelemetryInfo telemetryInfo;
			if (GCRDatabase.ReadGCRTelemetryParametersFile(telemetryFilename, out telemetryInfo))
			{
				storedTelemetryHeader = new gcrTelemetryHeader.GCRTelemetryHeader();
				GCRDatabase.ConvertHexStringToByteArray(telemetryInfo.telemetryHeaderString, out data);
				storedTelemetryHeader.CopyByteArrayIntoTelemetryHeader(data);
			}

			gcrParametersAlarmsInfo alarmsInfo;
			if (GCRDatabase.ReadGCRAlarmsParametersFile(alarmsFilename, out alarmsInfo))
			{
				storedAlarmsHeader = new oblaLix.OblaLix();
				GCRDatabase.ConvertHexStringToByteArray(alarmsInfo.alarmsHeaderString, out data);
				storedAlarmsHeader.CopyByteArrayIntoAlarmsHeader(data);
			}

			gcrParametersControllerInfo controllerInfo;
			if (GCRDatabase.ReadGCRControllerParametersFile(controllerFilename, out controllerInfo))
			{
				storedControllerHeader = new evtaTia.EvtaTia();
				GCRDatabase.ConvertHexStringToByteArray(controllerInfo.controllerHeaderString, out data);
				storedControllerHeader.CopyByteArrayIntoControllerHeader(data);
				// Profiles follow the controller header, one hex string each, filled by position.
				for (int i = 0; i < controllerInfo.controllerHeaderProfileString.Length; i++)
				{
					GCRDatabase.ConvertHexStringToByteArray(controllerInfo.controllerHeaderProfileString[i], out data);
					storedControllerHeader.CopyByteArrayIntoControllerProfileHeader(i, data, 0);
				}
			}
			// True guarantees only the generic and logger headers; the other three may still be
			// null.
			return true;
		}

		/// <summary>
		/// The status view in production mode; otherwise the transient editor for a logger with a
		/// transient file and the standard one for others, each in its advanced form when
		/// Config.xml's configuration mode is 1.
		/// </summary>
		private ConfigurationEditors GetDefaultConfigurationEditor()
		{
			// Production mode always gives the status view, whatever the headers hold.
			if (Configuration.IsProductionMode)
			{
				return ConfigurationEditors.LoggerStatus;
			}
			// Any configuration mode other than 1 gives the standard forms.
			bool advanced = Configuration.GetInstance().GetDefaultLoggerConfigurationMethod() == 1;
			int transientFileNumber;
			// Only whether a transient file is found matters here; the file number itself is not
			// read.
			if (loggerHeader.GetFirstTransientFileNumber(out transientFileNumber))
			{
				return advanced ? ConfigurationEditors.TransientAdvanced : ConfigurationEditors.TransientStandard;
			}
			return advanced ? ConfigurationEditors.LoggerAdvanced : ConfigurationEditors.LoggerStandard;
		}

		private string GetConfigurationEditorText(ConfigurationEditors editor)
		{
			// Gives the labels for the editor list and the title. LoggerStandard, and any value
			// without a case, falls to the default text.
			switch (editor)
			{
				case ConfigurationEditors.LoggerAdvanced:
					return Words.GetText((int)textIndex.LoggerAdvancedConfiguration);
				case ConfigurationEditors.LoggerStatus:
					return Words.GetText((int)textIndex.LoggerStatus);
				case ConfigurationEditors.TransientBasic:
					return Words.GetText((int)textIndex.BasicTransientLoggerConfiguration);
				case ConfigurationEditors.TransientStandard:
					return Words.GetText((int)textIndex.StandardTransientLoggerConfiguration);
				case ConfigurationEditors.TransientAdvanced:
					return Words.GetText((int)textIndex.AdvancedTransientLoggerConfiguration);
				case ConfigurationEditors.Telemetry:
					return Words.GetText((int)textIndex.TelemetryConfiguration);
				case ConfigurationEditors.Controller:
					return Words.GetText((int)textIndex.ControllerConfiguration);
				case ConfigurationEditors.Alarms:
					return Words.GetText((int)textIndex.AlarmsConfiguration);
				default:
					return Words.GetText((int)textIndex.LoggerStandardConfiguration);
			}
		}

		private void CreateConfigurationPage()
		{
			// Builds the page once: a 58-pixel top panel with the title, editor list and three
			// buttons, and below it a horizontal split with the parameter list on top and the tab
			// control underneath.
			configurationTabPage = new TabPage(Words.GetText((int)textIndex.ConfigureLogger));

			Panel topPanel = new Panel();
			topPanel.Dock = DockStyle.Top;
			topPanel.Height = 58;

			configTitleLabel = new Label();
			configTitleLabel.AutoSize = false;
			configTitleLabel.Location = new Point(6, 4);
			configTitleLabel.Size = new Size(760, 20);
			configTitleLabel.Font = new Font(configTitleLabel.Font, FontStyle.Bold);

			configEditorComboBox = new ComboBox();
			configEditorComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			configEditorComboBox.MaxDropDownItems = 9;
			configEditorComboBox.Location = new Point(6, 28);
			configEditorComboBox.Size = new Size(260, 21);
			configEditorComboBox.SelectedIndexChanged += configEditorComboBox_SelectedIndexChanged;

			configDownloadButton = new Button();
			configDownloadButton.Text = Words.GetTextButton((int)textIndex.DownloadLogger);
			configDownloadButton.Location = new Point(276, 27);
			configDownloadButton.Size = new Size(150, 24);
			// The page buttons call the same methods as the menu items, so both routes behave
			// alike.
			configDownloadButton.Click += (s, e) => DownloadConfigurationHeaders();

			configNewParametersButton = new Button();
			configNewParametersButton.Text = Words.GetTextButton((int)textIndex.EnterNewParameters);
			configNewParametersButton.Location = new Point(432, 27);
			configNewParametersButton.Size = new Size(170, 24);
			configNewParametersButton.Click += (s, e) => EnterNewParameters();

			configUploadButton = new Button();
			configUploadButton.Text = Words.GetTextButton((int)textIndex.Upload);
			configUploadButton.Location = new Point(608, 27);
			configUploadButton.Size = new Size(100, 24);
			configUploadButton.Click += (s, e) => UploadConfiguration();

			topPanel.Controls.Add(configTitleLabel);
			topPanel.Controls.Add(configEditorComboBox);
			topPanel.Controls.Add(configDownloadButton);
			topPanel.Controls.Add(configNewParametersButton);
			topPanel.Controls.Add(configUploadButton);

			configListView = NewConfigurationListView();
			configTabControl = new TabControl();
			configTabControl.Dock = DockStyle.Fill;

			SplitContainer configSplit = new SplitContainer();
			configSplit.Dock = DockStyle.Fill;
			configSplit.Orientation = Orientation.Horizontal;
			configSplit.Panel1.Controls.Add(configListView);
			configSplit.Panel2.Controls.Add(configTabControl);

			// The split is added before the top panel, so docking gives the Top panel its strip
			// first and the Fill split takes the rest.
			configurationTabPage.Controls.Add(configSplit);
			configurationTabPage.Controls.Add(topPanel);
			AddWorkPage(configurationTabPage);
			// Set after the page is added to the work tab control. It splits the height in half,
			// so 400 pixels gives 200 to the list and 200 to the tab control.
			configSplit.SplitterDistance = configSplit.Height / 2;
		}

		private static ListViewEx NewConfigurationListView()
		{
			// An owner-drawn detail view with no header row or border. The editors add its columns
			// and items later.
			ListViewEx listView = new ListViewEx();
			listView.ShowItemToolTips = true;
			listView.FullRowSelect = true;
			listView.Dock = DockStyle.Fill;
			listView.View = View.Details;
			listView.BorderStyle = BorderStyle.None;
			listView.HeaderStyle = ColumnHeaderStyle.None;
			listView.OwnerDraw = true;
			listView.UseCompatibleStateImageBehavior = false;
			return listView;
		}

		private void configEditorComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Ignores changes that ShowConfigurationPage makes itself, and the -1 index of an
			// empty combo box. A user pick maps through configEditorList to an editor.
			if (!configEditorListUpdating && configEditorComboBox.SelectedIndex >= 0)
			{
				ShowConfigurationPage(configEditorList[configEditorComboBox.SelectedIndex]);
			}
		}

		/// <summary>
		/// Fills the editor list with the editors the headers and Mode.xml allow.
		/// </summary>
		private void FillConfigurationEditorList()
		{
			// The six logger and transient editors are always offered. Telemetry and controller
			// each need an access level other than none in the mode, and alarms need a generic
			// header that supports them.
			Configuration.SofwareModeStruct mode = Configuration.GetInstance().GetConfiguration().CyvirelMode;
			configEditorList.Clear();
			configEditorList.Add(ConfigurationEditors.LoggerStandard);
			configEditorList.Add(ConfigurationEditors.LoggerAdvanced);
			configEditorList.Add(ConfigurationEditors.LoggerStatus);
			configEditorList.Add(ConfigurationEditors.TransientBasic);
			configEditorList.Add(ConfigurationEditors.TransientStandard);
			configEditorList.Add(ConfigurationEditors.TransientAdvanced);
			if (mode.telemetryConfigurationAccessLevel != Configuration.LoggerConfigurationAccessLevels.NoAcsess)
			{
				configEditorList.Add(ConfigurationEditors.Telemetry);
			}
			if (mode.controllerConfigurationAccessLevel != Configuration.LoggerConfigurationAccessLevels.NoAcsess)
			{
				configEditorList.Add(ConfigurationEditors.Controller);
			}
			if (genericHeader.SupportsAlarms())
			{
				configEditorList.Add(ConfigurationEditors.Alarms);
			}
			// Items are added in list order, so combo index i names configEditorList[i].
			configEditorComboBox.Items.Clear();
			foreach (ConfigurationEditors editor in configEditorList)
			{
				configEditorComboBox.Items.Add(GetConfigurationEditorText(editor));
			}
		}

		/// <summary>
		/// Shows the configuration page with the given editor built from the headers being edited.
		/// </summary>
		public void ShowConfigurationPage(ConfigurationEditors editor)
		{
			// Recreates the page when it was never made or has been disposed, and re-adds it when
			// it was only taken off the work tab control.
			if (configurationTabPage == null || configurationTabPage.IsDisposed)
			{
				CreateConfigurationPage();
			}
			else if (!workTabControl.TabPages.Contains(configurationTabPage))
			{
				AddWorkPage(configurationTabPage);
			}
			workTabControl.SelectedTab = configurationTabPage;

			configEditorListUpdating = true;
			FillConfigurationEditorList();
			// An editor the list no longer offers falls back to LoggerStandard, which is always
			// present. For example, Alarms falls back after headers without alarm support are
			// loaded.
			if (!configEditorList.Contains(editor))
			{
				editor = ConfigurationEditors.LoggerStandard;
			}
			configEditor = editor;
			configEditorComboBox.SelectedIndex = configEditorList.IndexOf(editor);
			configEditorListUpdating = false;
			configTitleLabel.Text = GetConfigurationEditorText(editor) + (configSiteName.Length > 0 ? " - " + configSiteName : "");

			// Detaches the previous editor's handler, so only one editor answers list events.
			if (configListUserEvent != null)
			{
				configListView.OnUserEvent -= configListUserEvent;
				configListUserEvent = null;
			}
			// The pages are copied out before clearing so each can be disposed; clearing alone
			// removes them without disposing them.
			TabPage[] oldPages = new TabPage[configTabControl.TabPages.Count];
			((System.Collections.ICollection)configTabControl.TabPages).CopyTo(oldPages, 0);
			configTabControl.TabPages.Clear();
			foreach (TabPage page in oldPages)
			{
				page.Dispose();
			}
			// The same list is used by every editor, so it is emptied rather than recreated.
			configListView.ClearAllItems();

			// A local copy, so the telemetry and controller access checks can make this page
			// read-only without changing configReadOnly.
			bool readOnly = configReadOnly;
			// The advanced, status and transient advanced editors get one tab page per data file
			// header. UploadConfiguration later reads those pages back by the same index.
			int fileCount = loggerHeader.GetLoggerDataHeaderCount();
			switch (editor)
			{
				case ConfigurationEditors.LoggerStandard:
					loggerConfigStandard = new LoggerConfigStandard(this, ref configListView, ref loggerHeader);
					configListUserEvent = loggerConfigStandard.LoggerConfigStandardUserEvent;
					loggerConfigStandard.CreateGCRLoggerParametersListStandard(loggerHeader, configIsCurrentDownloadHeader);
					break;
				case ConfigurationEditors.LoggerAdvanced:
					loggerConfigAdvanced = new LoggerConfigAdvanced(this, ref configListView, ref loggerHeader);
					configListUserEvent = loggerConfigAdvanced.LoggerConfigAdvancedUserEvent;
					loggerConfigAdvanced.CreateGCRLoggerParametersListAdvanced(loggerHeader, configIsCurrentDownloadHeader);
					for (int i = 0; i < fileCount; i++)
					{
						configTabControl.TabPages.Add(new LoggerConfigAdvancedFilesTabPage(this, loggerHeader, i, configTabControl));
					}
					break;
				case ConfigurationEditors.LoggerStatus:
					loggerConfigStatus = new LoggerConfigStatus(this, ref configListView, ref loggerHeader, Configuration.IsProductionMode);
					configListUserEvent = loggerConfigStatus.LoggerConfigStatusUserEvent;
					loggerConfigStatus.CreateSYBEVANLoggerParametersListStatus(loggerHeader);
					for (int i = 0; i < fileCount; i++)
					{
						configTabControl.TabPages.Add(new LoggerConfigStatusFilesTabPage(this, loggerHeader, i, configTabControl));
					}
					break;
				case ConfigurationEditors.TransientBasic:
					transientLoggerConfigBasic = new TransientLoggerConfigBasic(this, ref configListView, ref loggerHeader);
					configListUserEvent = transientLoggerConfigBasic.TransientLoggerConfigBasicUserEvent;
					transientLoggerConfigBasic.CreateGCRLoggerParametersListBasic(loggerHeader, configIsCurrentDownloadHeader);
					break;
				case ConfigurationEditors.TransientStandard:
					transientLoggerConfigStandard = new TransientLoggerConfigStandard(this, ref configListView, ref loggerHeader);
					configListUserEvent = transientLoggerConfigStandard.TransientLoggerConfigStandardUserEvent;
					transientLoggerConfigStandard.CreateGCRLoggerParametersListStandard(loggerHeader, configIsCurrentDownloadHeader);
					break;
				case ConfigurationEditors.TransientAdvanced:
					transientLoggerConfigAdvanced = new TransientLoggerConfigAdvanced(this, ref configListView, ref loggerHeader);
					configListUserEvent = transientLoggerConfigAdvanced.TransientLoggerConfigAdvancedUserEvent;
					transientLoggerConfigAdvanced.CreateGCRLoggerParametersListAdvanced(loggerHeader, configIsCurrentDownloadHeader);
					for (int i = 0; i < fileCount; i++)
					{
						configTabControl.TabPages.Add(new TransientLoggerConfigAdvancedFilesTabPage(this, loggerHeader, i, configTabControl));
					}
					break;
				case ConfigurationEditors.Telemetry:
					telemetryConfig = new TelemetryConfig(this, ref configListView, ref loggerHeader);
					configListUserEvent = telemetryConfig.TelemetryConfigUserEvent;
					telemetryConfig.CreateTelemetryParametersList(loggerHeader, telemetryHeader);
					configTabControl.TabPages.Add(new TelemetryConfigFTPTabPage(this, loggerHeader, telemetryHeader, configTabControl));
					configTabControl.TabPages.Add(new TelemetryConfigHTTPTabPage(this, loggerHeader, telemetryHeader, configTabControl));
					configTabControl.TabPages.Add(new TelemetryConfigTCPTabPage(this, loggerHeader, telemetryHeader, configTabControl));
					configTabControl.TabPages.Add(new TelemetryConfigUDPTabPage(this, loggerHeader, telemetryHeader, configTabControl));
					configTabControl.TabPages.Add(new TelemetryConfigGSMTabPage(this, loggerHeader, telemetryHeader, configTabControl));
					configTabControl.TabPages.Add(new TelemetryConfigSMSTabPage(this, loggerHeader, telemetryHeader, configTabControl));
					// Read-only unless the telemetry access level is full. A lower level that is
					// not none shows the editor but blocks edits and upload.
					readOnly |= Configuration.GetInstance().GetConfiguration().CyvirelMode.telemetryConfigurationAccessLevel != Configuration.LoggerConfigurationAccessLevels.Full;
					break;
				case ConfigurationEditors.Controller:
					controllerConfig = new ControllerConfig(this, ref configListView, ref loggerHeader);
					configListUserEvent = controllerConfig.ControllerConfigUserEvent;
					controllerConfig.CreateControllerParametersList(loggerHeader, controllerHeader, configIsCurrentDownloadHeader);
					configTabControl.TabPages.Add(new ControllerConfigCommonTabPage(this, loggerHeader, controllerHeader, configTabControl));
					// Profile pages follow the common page, so profile i sits at tab index i + 1,
					// as UploadConfiguration expects.
					for (int i = 0; i < controllerHeader.GetControllerProfileCount(); i++)
					{
						configTabControl.TabPages.Add(new ControllerConfigProfilesTabPage(this, loggerHeader, controllerHeader, i, configTabControl));
					}
					readOnly |= Configuration.GetInstance().GetConfiguration().CyvirelMode.controllerConfigurationAccessLevel != Configuration.LoggerConfigurationAccessLevels.Full;
					break;
				case ConfigurationEditors.Alarms:
					// The alarm conditions have no list of their own; the list keeps the title.
					configListView.Columns.Add("Parameter", 300, HorizontalAlignment.Left);
					configListView.CreateListSeperatorItem(Words.GetText((int)textIndex.AlarmsConfiguration), 1);
					// The SMS number lists offer the main database's contacts.
					Configuration.GetInstance().LoadContactList(Configuration.GetInstance().GetConfiguration().Database1.databasePath);
					// One page per alarm condition, so a page's tab index is the alarm number
					// DoGCRAlarmsUpload uses.
					for (int i = 0; i < alarmsHeader.GetAlarmCount(); i++)
					{
						configTabControl.TabPages.Add(new AlarmConditionTabPage(this, loggerHeader, alarmsHeader, i, configTabControl));
					}
					break;
			}
			// Attached only after the new editor has filled the list.
			if (configListUserEvent != null)
			{
				configListView.OnUserEvent += configListUserEvent;
			}

			// Only list views placed directly on a tab page are marked; nested controls are not
			// changed. Read-only is only ever set here, never cleared, because the pages are new
			// on each rebuild.
			configListView.IsReadOnly = readOnly;
			foreach (TabPage page in configTabControl.TabPages)
			{
				foreach (Control control in page.Controls)
				{
					if (control is ListViewEx && readOnly)
					{
						((ListViewEx)control).IsReadOnly = true;
					}
				}
			}
			// A read-only page can still switch editors and download, but it cannot upload.
			configUploadButton.Enabled = !readOnly;
		}

		/// <summary>
		/// Checks that the editor has something to upload, asks for the route (direct cable or the
		/// GPRS upload folder) and uploads.
		/// </summary>
		public void UploadConfiguration()
		{
			// The first pass only validates, so the editor can check there is something to upload
			// before any dialog opens. A false result stops here.
			if (!UploadConfiguration(uploadTypes.direct, "", true))
			{
				return;
			}

			// Defaults: the direct port, and the trimmed SIM number from the telemetry header.
			Configuration.portType portType = Configuration.portType.directComPort;
			string simNumber = telemetryHeader.GetLoggerSimNumberString().Trim();
			if (configSiteName.Length > 0)
			{
				// With a site, its location configuration can change the port mode and supply a
				// SIM number, which is used only when it is not empty.
				LocationConfiguration location = new LocationConfiguration(configSiteName, configDatabasePath + "\\" + configSiteName);
				if (location.LoadLocationConfiguration())
				{
					portType = location.TelNumbers.PortMode;
					if (!string.IsNullOrEmpty(location.TelNumbers.SimNumber))
					{
						simNumber = location.TelNumbers.SimNumber;
					}
				}
			}

			// The telephone number is prefilled only for a PSTN port; the SIM number is passed in
			// every case.
			using (FormUploadTypeSelect uploadTypeSelect = new FormUploadTypeSelect(portType, portType == Configuration.portType.pstnComPort ? simNumber : "", simNumber))
			{
				if (uploadTypeSelect.ShowDialog(this) == DialogResult.OK)
				{
					// The second pass uses the chosen route and number; its result is not checked
					// here.
					UploadConfiguration(uploadTypeSelect.UploadType, uploadTypeSelect.TelNumber, false);
				}
			}
		}

		/// <summary>
		/// Runs the current editor's upload; a remote upload first starts the upload-modify copy of
		/// the header it changes, which then becomes the site's stored parameters.
		/// </summary>
		public bool UploadConfiguration(uploadTypes uploadType, string telNumber, bool validateOnly)
		{
			// Remote means a GPRS FTP upload that is actually carried out. A validate-only pass
			// never starts an upload-modify copy.
			bool remote = uploadType == uploadTypes.gprsftp && !validateOnly;
			bool[] fileUploadList;
			switch (configEditor)
			{
				case ConfigurationEditors.LoggerStandard:
					if (remote) loggerHeader.InitialiseUploadModifyLoggerHeader();
					return loggerConfigStandard.DoGCRStandardUpload(uploadType, telNumber, validateOnly);
				case ConfigurationEditors.LoggerAdvanced:
					// In this editor every tab page is a file page, so index i is file i. Each
					// page writes its list back into the header before its upload flag is read.
					fileUploadList = new bool[configTabControl.TabPages.Count];
					for (int i = 0; i < fileUploadList.Length; i++)
					{
						LoggerConfigAdvancedFilesTabPage page = (LoggerConfigAdvancedFilesTabPage)configTabControl.TabPages[i];
						page.UpdateSYBEVANHeaderFromAdvancedList();
						fileUploadList[i] = page.GetFileUploadState();
					}
					// The upload-modify copy is started only after every page has written its list
					// back into loggerHeader.
					if (remote) loggerHeader.InitialiseUploadModifyLoggerHeader();
					return loggerConfigAdvanced.DoGCRAdvancedUpload(uploadType, telNumber, fileUploadList, validateOnly);
				case ConfigurationEditors.LoggerStatus:
					fileUploadList = new bool[configTabControl.TabPages.Count];
					for (int i = 0; i < fileUploadList.Length; i++)
					{
						LoggerConfigStatusFilesTabPage page = (LoggerConfigStatusFilesTabPage)configTabControl.TabPages[i];
						page.UpdateSYBEVANHeaderFromStatusList();
						fileUploadList[i] = page.GetFileUploadState();
					}
					if (remote) loggerHeader.InitialiseUploadModifyLoggerHeader();
					return loggerConfigStatus.DoSYBEVANStatusUpload(uploadType, telNumber, fileUploadList, validateOnly);
				case ConfigurationEditors.TransientBasic:
					if (remote) loggerHeader.InitialiseUploadModifyLoggerHeader();
					return transientLoggerConfigBasic.DoGCRBasicUpload(uploadType, telNumber, validateOnly);
				case ConfigurationEditors.TransientStandard:
					if (remote) loggerHeader.InitialiseUploadModifyLoggerHeader();
					return transientLoggerConfigStandard.DoGCRStandardUpload(uploadType, telNumber, validateOnly);
				case ConfigurationEditors.TransientAdvanced:
					fileUploadList = new bool[configTabControl.TabPages.Count];
					for (int i = 0; i < fileUploadList.Length; i++)
					{
						TransientLoggerConfigAdvancedFilesTabPage page = (TransientLoggerConfigAdvancedFilesTabPage)configTabControl.TabPages[i];
						page.UpdateSYBEVANHeaderFromAdvancedList();
						fileUploadList[i] = page.GetFileUploadState();
					}
					if (remote) loggerHeader.InitialiseUploadModifyLoggerHeader();
					return transientLoggerConfigAdvanced.DoGCRAdvancedUpload(uploadType, telNumber, fileUploadList, validateOnly);
				case ConfigurationEditors.Telemetry:
					// The main list and each telemetry page write their lists back into the
					// headers. The FTP page is kept for its two upload flags.
					telemetryConfig.UpdateGCRHeaderFromTelemetryList();
					TelemetryConfigFTPTabPage ftpPage = null;
					foreach (TabPage page in configTabControl.TabPages)
					{
						if (page is TelemetryConfigFTPTabPage)
						{
							ftpPage = (TelemetryConfigFTPTabPage)page;
							ftpPage.UpdateTelemetryHeaderFromList();
						}
						else if (page is TelemetryConfigHTTPTabPage)
						{
							((TelemetryConfigHTTPTabPage)page).UpdateTelemetryHeaderFromList();
						}
						else if (page is TelemetryConfigTCPTabPage)
						{
							((TelemetryConfigTCPTabPage)page).UpdateTelemetryHeaderFromList();
						}
						else if (page is TelemetryConfigUDPTabPage)
						{
							((TelemetryConfigUDPTabPage)page).UpdateTelemetryHeaderFromList();
						}
						else if (page is TelemetryConfigGSMTabPage)
						{
							((TelemetryConfigGSMTabPage)page).UpdateTelemetryHeaderFromList();
						}
						else if (page is TelemetryConfigSMSTabPage)
						{
							((TelemetryConfigSMSTabPage)page).UpdateTelemetryHeaderFromList();
						}
					}
					if (remote) telemetryHeader.InitialiseUploadModifyTelemetryHeader();
					return telemetryConfig.DoGCRTelemetryUpload(uploadType, telNumber, ftpPage.GetFTP1Upload(), ftpPage.GetFTP2Upload(), validateOnly);
				case ConfigurationEditors.Controller:
					controllerConfig.UpdateGCRHeaderFromControllerList();
					// The common page is at index 0 and profile i at i + 1, matching the build
					// order in ShowConfigurationPage.
					ControllerConfigCommonTabPage commonPage = (ControllerConfigCommonTabPage)configTabControl.TabPages[0];
					commonPage.UpdateControllerHeaderFromControllerList();
					int profileCount = controllerHeader.GetControllerProfileCount();
					bool[] uploadProfileControlMode = new bool[profileCount];
					bool[] uploadProfileTime = new bool[profileCount];
					bool[] uploadProfileTables = new bool[profileCount];
					for (int i = 0; i < profileCount; i++)
					{
						ControllerConfigProfilesTabPage profilePage = (ControllerConfigProfilesTabPage)configTabControl.TabPages[i + 1];
						profilePage.UpdateControllerHeaderFromControllerList();
						uploadProfileControlMode[i] = profilePage.GetProfileControlModeUploadState();
						uploadProfileTime[i] = profilePage.GetProfileTimeUploadState();
						uploadProfileTables[i] = profilePage.GetProfileTablesUploadState();
					}
					// As in the logger cases, the copy starts after the common and profile pages
					// have written back.
					if (remote) controllerHeader.InitialiseUploadModifyControllerHeader();
					return controllerConfig.DoGCRControllerUpload(uploadType, telNumber, commonPage.GetUploadSummerTime(), commonPage.GetUploadControl(), commonPage.GetUploadCalibration(),
						uploadProfileControlMode, uploadProfileTime, uploadProfileTables, validateOnly);
				case ConfigurationEditors.Alarms:
					if (remote) alarmsHeader.InitialiseUploadModifyAlarmsHeader();
					return DoGCRAlarmsUpload(uploadType, telNumber, validateOnly);
			}
			// Reached only when configEditor matches no case.
			return false;
		}

		/// <summary>
		/// The alarm conditions whose upload box is ticked, each as its levels record and its
		/// SMS record, go as a logger upload (the 'L' part of a GPRS upload file).
		/// </summary>
		public bool DoGCRAlarmsUpload(uploadTypes uploadType, string telNumber, bool validateOnly)
		{
			// The builder's flag is true for every route except GPRS FTP.
			GCRUploadCommandStringBuilder commandStringBuilder = new GCRUploadCommandStringBuilder(uploadType != uploadTypes.gprsftp);
			byte[] byteArray;
			// InitGCRUploadString creates the buffer and returns the first write position. That
			// position and the record count are carried by ref through every append.
			int parameterStringIndex = commandStringBuilder.InitGCRUploadString(out byteArray, 2500);
			int parameterStringCount = 0;
			bool changesMade = false;

			foreach (TabPage page in configTabControl.TabPages)
			{
				AlarmConditionTabPage alarmPage = page as AlarmConditionTabPage;
				if (alarmPage == null)
				{
					continue;
				}
				alarmPage.UpdateAlarmsHeaderFromList();
				if (alarmPage.GetAlarmsUpload())
				{
					// The tab index is the alarm number, because ShowConfigurationPage adds alarm
					// page i at index i.
					int alarmNumber = configTabControl.TabPages.IndexOf(page);
					byte[] byteSubArray;
					// Each ticked alarm gives two records, levels then SMS. For example, ticking
					// alarms 0 and 2 appends four records.
					alarmsHeader.CreateUploadAlarmsByteArray(out byteSubArray, alarmNumber);
					commandStringBuilder.UpdateGCRUploadString(byteArray, ref parameterStringIndex, byteSubArray, byteSubArray.Length, ref parameterStringCount);
					alarmsHeader.CreateUploadAlarmsSMSByteArray(out byteSubArray, alarmNumber);
					commandStringBuilder.UpdateGCRUploadString(byteArray, ref parameterStringIndex, byteSubArray, byteSubArray.Length, ref parameterStringCount);
					changesMade = true;
				}
			}

			// A validate-only pass stops once the pages are read and returns whether anything was
			// ticked.
			if (changesMade && !validateOnly)
			{
				byte[] endOfParameters;
				// An end-of-parameters record from the logger header closes the list. Terminating
				// the buffer then gives uploadCount, the number of bytes to write or send.
				loggerHeader.CreateUploadEndOfParametersFileByteArray(out endOfParameters);
				commandStringBuilder.UpdateGCRUploadString(byteArray, ref parameterStringIndex, endOfParameters, endOfParameters.Length, ref parameterStringCount);
				int uploadCount;
				commandStringBuilder.TerminateGCRUploadString(0, 2, byteArray, 0, parameterStringIndex, parameterStringCount, out uploadCount);

				if (uploadType == uploadTypes.gprsftp)
				{
					// The GPRS file is written under the main database path with the phone number
					// and the part letter 'L'. The site's stored alarms file is updated from the
					// upload-modify copy afterwards.
					commandStringBuilder.WriteUploadStringToGPRSFTPFile(Configuration.GetInstance().GetConfiguration().Database1.databasePath, telNumber, 'L', byteArray, uploadCount);
					UpdateLocationAlarmsHeaderFromUploadModifyHeader();
				}
				else
				{
					// Direct route: a logger upload command over the direct port. An OK read-back
					// replaces the headers and refreshes the page.
					CommsStateMachine.commsCommandStruct commsCommand = new CommsStateMachine.commsCommandStruct();
					commsCommand.command = CommsStateMachine.commsCommands.loggerUpload;
					commsCommand.loggerType = CommsStateMachine.loggerTypes.GCRLogger;
					commsCommand.telNumber = telNumber;
					commsCommand.portType = Configuration.portType.directComPort;

					FormComms formComms = new FormComms(commsCommand, byteArray, uploadCount);
					if (formComms.ShowDialog(this) == DialogResult.OK)
					{
						DisplayDownloadedHeaders(ref formComms);
					}
				}
			}
			else if (!changesMade)
			{
				// Shown on either pass when nothing is ticked, so the first pass of
				// UploadConfiguration ends here with this message.
				MessageBox.Show(Words.GetText((int)textIndex.NothingSelectedToUpload), Words.GetText((int)textIndex.Error), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			return changesMade;
		}
	}
}
