using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ConfigurationStore;
using timeConvert;
using WordFiles;
using RenlaDex.Properties;

namespace RenlaDex
{
	/// <summary>
	/// The data collector's main window. It owns one status strip and one dataCollectorPort for each
	/// enabled port of DataCollector.xml, the call scheduler that gives each port its next call, the
	/// closed-loop rules, the list of received SMS and the GPRS file job (Form1.2.cs). A timer starts
	/// the calls that are due; a port reports the end of each session through
	/// FinishedLoggerDataDownload, which may come inside the start call itself when the port does not
	/// open, so the next session is only started from the timer.
	/// </summary>
	public partial class Form1 : Form
	{
		public CallScheduler callScheduler;
		internal List<dataCollectorPort> ports = new List<dataCollectorPort>();
		private ClosedLoop closedLoop;
		internal ListView smsListView;
		private Timer callTimer;

		/// <summary>
		/// Sessions that ended and have not been dealt with yet, as port index and result.
		/// </summary>
		Queue<KeyValuePair<int, bool>> finishedCalls = new Queue<KeyValuePair<int, bool>>();
		/// <summary>
		/// Step of the Check SMS cycle each port is on: 0 send, 1 list, 2 delete, 3 done.
		/// </summary>
		Dictionary<int, int> smsSteps = new Dictionary<int, int>();

		const string checkSMSItemName = "Check SMS";

		private System.ComponentModel.IContainer components;
		private MenuStrip menuStrip;
		private ToolStrip toolStrip;
		private StatusStrip ftpStatusStrip;
		private ToolStripStatusLabel ftpStatusLabel;

		public Form1()
		{
			// The words file must be named before the first text is fetched.
			Words.SetWordFileName("RenlaDexWordsXML");

			Configuration.GetInstance().LoadSoftwareModeConfiguration();
			bool dataCollectorConfigured = Configuration.GetInstance().LoadDataCollectorConfiguration();

			InitializeComponent();
			CreatePorts();

			callScheduler = new CallScheduler();
			callScheduler.CreateLocationCallLists();
			callScheduler.CreateCheckSMSCallItem();

			closedLoop = new ClosedLoop();

			SetPortCallItems();
			InitialiseGPRSFileJob(dataCollectorConfigured);

			BelroRen.Log.LogManager.Log("RenlaDex started, " + ports.Count.ToString() + " ports");

			callTimer.Start();
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this.Text = Words.GetText((int)textIndex.Title);
			this.ClientSize = new Size(760, 420);

			menuStrip = new MenuStrip();
			ToolStripMenuItem fileMenu = new ToolStripMenuItem(Words.GetText((int)textIndex.MenuFile));
			fileMenu.DropDownItems.Add(Words.GetText((int)textIndex.MenuExit), null, exitMenuItem_Click);
			ToolStripMenuItem optionsMenu = new ToolStripMenuItem(Words.GetText((int)textIndex.MenuOptions));
			optionsMenu.DropDownItems.Add(Words.GetText((int)textIndex.MenuForceDownload), Resources.ToolbarFTPDownload, forceDownload_Click);
			optionsMenu.DropDownItems.Add(Words.GetText((int)textIndex.MenuForceUpload), Resources.ToolbarFTPUpload, forceUpload_Click);
			optionsMenu.DropDownItems.Add(Words.GetText((int)textIndex.CallList), null, callListMenuItem_Click);
			ToolStripMenuItem helpMenu = new ToolStripMenuItem(Words.GetText((int)textIndex.MenuHelp));
			helpMenu.DropDownItems.Add(Words.GetText((int)textIndex.MenuAbout), null, aboutMenuItem_Click);
			menuStrip.Items.AddRange(new ToolStripItem[] { fileMenu, optionsMenu, helpMenu });

			toolStrip = new ToolStrip();
			ToolStripButton downloadButton = new ToolStripButton(Resources.ToolbarFTPDownload);
			downloadButton.ToolTipText = Words.GetText((int)textIndex.MenuForceDownload);
			downloadButton.Click += forceDownload_Click;
			ToolStripButton uploadButton = new ToolStripButton(Resources.ToolbarFTPUpload);
			uploadButton.ToolTipText = Words.GetText((int)textIndex.MenuForceUpload);
			uploadButton.Click += forceUpload_Click;
			toolStrip.Items.AddRange(new ToolStripItem[] { downloadButton, uploadButton });

			smsListView = new ListView();
			smsListView.View = View.Details;
			smsListView.FullRowSelect = true;
			smsListView.GridLines = true;
			smsListView.Dock = DockStyle.Fill;
			smsListView.Columns.Add(Words.GetText((int)textIndex.Time), 150, HorizontalAlignment.Left);
			smsListView.Columns.Add(Words.GetText((int)textIndex.Number), 150, HorizontalAlignment.Left);
			smsListView.Columns.Add(Words.GetText((int)textIndex.Message), 420, HorizontalAlignment.Left);

			ftpStatusStrip = new StatusStrip();
			ftpStatusStrip.SizingGrip = false;
			ftpStatusLabel = new ToolStripStatusLabel();
			ftpStatusLabel.Spring = true;
			ftpStatusLabel.TextAlign = ContentAlignment.MiddleLeft;
			ftpStatusStrip.Items.Add(ftpStatusLabel);

			// Docked controls are laid out from the last added, so the fill list goes in first.
			this.Controls.Add(smsListView);
			this.Controls.Add(ftpStatusStrip);
			this.Controls.Add(toolStrip);
			this.Controls.Add(menuStrip);
			this.MainMenuStrip = menuStrip;

			callTimer = new Timer(components);
			callTimer.Interval = 1000;
			callTimer.Tick += callTimer_Tick;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// One strip and one collector per enabled slot; the port index is the place in ports, as
		/// the collectors pass it back to FinishedLoggerDataDownload.
		/// </summary>
		private void CreatePorts()
		{
			Configuration.dataCollectorComPortConfigurationStruct[] comPorts = Configuration.GetInstance().GetConfiguration().DataCollector.comPortConfiguration;
			for (int i = 0; i < comPorts.Length; i++)
			{
				if (comPorts[i].enabled)
				{
					commPortStatusStrip statusStrip = new commPortStatusStrip();
					statusStrip.Dock = DockStyle.Bottom;
					statusStrip.SizingGrip = false;
					statusStrip.UpdateCOMMStatusTitle(comPorts[i].portName);
					statusStrip.UpdateCOMMStateText(PortTypeText(comPorts[i].portMode));
					statusStrip.UpdateCOMMTimeDateText("");
					statusStrip.UpdateCOMMLocationNameText("");
					this.Controls.Add(statusStrip);
					ports.Add(new dataCollectorPort(this, ports.Count, comPorts[i].portName, comPorts[i].portMode, statusStrip));
				}
			}
		}

		private static string PortTypeText(Configuration.portType portType)
		{
			switch (portType)
			{
				case Configuration.portType.pstnComPort:
					return Words.GetText((int)textIndex.PSTNModem);
				case Configuration.portType.smsComPort:
					return Words.GetText((int)textIndex.SMSModem);
				default:
					return Words.GetText((int)textIndex.Direct);
			}
		}

		private static bool HasCallItem(dataCollectorPort port)
		{
			return !string.IsNullOrEmpty(port.callItem.locationName);
		}

		/// <summary>
		/// Gives every idle port without an item its earliest call (the scheduler marks it as being
		/// called) and shows it on the port's strip.
		/// </summary>
		public void SetPortCallItems()
		{
			foreach (dataCollectorPort port in ports)
			{
				if (!port.IsBusy && !HasCallItem(port))
				{
					if (callScheduler.GetFirstScheduledCallItem(port.portType, ref port.callItem))
					{
						string dateString;
						string timeString;
						TimeCoversions.TicksToDateString(port.callItem.callOutNextCallTimeTicks, out dateString);
						TimeCoversions.TicksToTimeString(port.callItem.callOutNextCallTimeTicks, out timeString, true, false, true);
						port.portStatusStrip.UpdateCOMMStateText(PortTypeText(port.portType));
						port.portStatusStrip.UpdateCOMMTimeDateText(Words.GetTextPrompt((int)textIndex.NextCallTime) + " " + timeString + " " + dateString);
						port.portStatusStrip.UpdateCOMMLocationNameText(port.callItem.locationName);
					}
					else
					{
						port.callItem = new callListStruct();
					}
				}
			}
		}

		/// <summary>
		/// Hands the idle ports' items back to the scheduler, so that new call times can be set
		/// before SetPortCallItems picks again.
		/// </summary>
		public void ClearPortCallItems()
		{
			foreach (dataCollectorPort port in ports)
			{
				if (!port.IsBusy && HasCallItem(port))
				{
					callScheduler.RemoveItemIsBeingCalledFlag(ref port.callItem);
					port.callItem = new callListStruct();
				}
			}
		}

		/// <summary>
		/// Called by a port at the end of every session, possibly from inside the call that started
		/// it; the result is dealt with on the next tick.
		/// </summary>
		public void FinishedLoggerDataDownload(int portIndex, bool downloadOK)
		{
			finishedCalls.Enqueue(new KeyValuePair<int, bool>(portIndex, downloadOK));
		}

		public void AddSMSItem(string time, string number, string text)
		{
			ListViewItem item = smsListView.Items.Add(time);
			item.SubItems.Add(number);
			item.SubItems.Add(text);
		}

		private void callTimer_Tick(object sender, EventArgs e)
		{
			ProcessFinishedCalls();
			StartDueCalls();
			GPRSFileJobTick();
		}

		internal void ProcessFinishedCalls()
		{
			while (finishedCalls.Count > 0)
			{
				KeyValuePair<int, bool> finished = finishedCalls.Dequeue();
				dataCollectorPort port = ports[finished.Key];
				// The session is over, whatever the start call set afterwards.
				port.IsBusy = false;
				if (port.callItem.locationName == checkSMSItemName)
				{
					smsSteps[port.portIndex]++;
					NextCheckSMSStep(port);
				}
				else if (HasCallItem(port))
				{
					RescheduleCallItem(port, finished.Value);
				}
			}
		}

		internal void StartDueCalls()
		{
			long currentTimeTicks = TimeCoversionsLocal.GetCurrentLoggingTimeTicks();
			foreach (dataCollectorPort port in ports)
			{
				if (!port.IsBusy && HasCallItem(port) && (port.callItem.callOutNextCallTimeTicks <= currentTimeTicks))
				{
					if (port.callItem.locationName == checkSMSItemName)
					{
						smsSteps[port.portIndex] = 0;
						NextCheckSMSStep(port);
					}
					else
					{
						port.StartLoggerDataDownload();
					}
				}
			}
		}

		/// <summary>
		/// Runs the Check SMS cycle from the port's current step: send one queued SMS, list the
		/// received ones, delete those listed. A step that starts a session waits for its end; a step
		/// with nothing to do moves straight on; after the last the item is rescheduled.
		/// </summary>
		private void NextCheckSMSStep(dataCollectorPort port)
		{
			while (smsSteps[port.portIndex] < 3)
			{
				int finishedBefore = finishedCalls.Count;
				switch (smsSteps[port.portIndex])
				{
					case 0:
						port.CheckSendSMS();
						break;
					case 1:
						port.CheckReceiveSMS();
						break;
					default:
						port.CheckDeleteSMS();
						break;
				}
				if ((finishedCalls.Count > finishedBefore) || port.IsBusy)
				{
					return;
				}
				smsSteps[port.portIndex]++;
			}
			RescheduleCallItem(port, true);
		}

		private void RescheduleCallItem(dataCollectorPort port, bool callOK)
		{
			if (callOK)
			{
				callScheduler.PutItemUpdateScheduledCallTime(ref port.callItem);
			}
			else
			{
				callScheduler.PutItemUpdateRetryCallTime(ref port.callItem);
			}
			port.callItem = new callListStruct();
			SetPortCallItems();
		}

		private void callListMenuItem_Click(object sender, EventArgs e)
		{
			FormCallList callList = new FormCallList(this);
			callList.ShowDialog(this);
		}

		private void aboutMenuItem_Click(object sender, EventArgs e)
		{
			AboutForm.FormAbout about = new AboutForm.FormAbout(
				Words.GetText((int)textIndex.Title),
				Words.GetText((int)textIndex.Version),
				Version.Version.GetVersion(),
				Words.GetText((int)textIndex.About),
				Words.GetText((int)textIndex.CustomerSupport),
				Words.GetText((int)textIndex.Email),
				Words.GetText((int)textIndex.Web),
				Words.GetText((int)textIndex.OK),
				Words.GetText((int)textIndex.EmailAddress),
				Words.GetText((int)textIndex.WebAddress));
			about.ShowDialog(this);
		}

		private void exitMenuItem_Click(object sender, EventArgs e)
		{
			this.Close();
		}
	}
}
