using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using ConfigurationStore;
using gcrdatabase;
using ixranor;
using timeConvert;
using WordFiles;

namespace RenlaDex
{
	/// <summary>
	/// The GPRS file job of the main window. On the FTP period of DataCollector.xml, and at once from
	/// Force download / Force upload, it fetches the loggers' GPRS files from the FTP server (or from
	/// the local folder the settings name), processes each file not yet in the processed-file log into
	/// the site database, runs the closed-loop check on the pressure points, mails the alarms the
	/// file holds, and uploads the queued files of CyviRel_FTPUpload. The job runs on a worker
	/// thread and reports on the FTP status line.
	/// </summary>
	public partial class Form1
	{
		internal ProcessedFileLog processedFileLog;
		private BackgroundWorker gprsWorker;
		private bool dataCollectorConfigured;
		private long nextFTPDownloadTicks;

		const string ftpUploadFolder = "CyviRel_FTPUpload";

		private void InitialiseGPRSFileJob(bool configured)
		{
			// Without DataCollector.xml the FTP settings are only the library's placeholders, so
			// nothing is fetched.
			dataCollectorConfigured = configured;
			processedFileLog = new ProcessedFileLog(Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, "RenlaDexProcessedFiles.csv"));
			gprsWorker = new BackgroundWorker();
			gprsWorker.DoWork += gprsWorker_DoWork;
			gprsWorker.RunWorkerCompleted += gprsWorker_RunWorkerCompleted;
			SetNextFTPDownloadTime();
		}

		/// <summary>
		/// The next slot of the FTP period on the logging clock, moved by the period offset. Example:
		/// a period of 900 s and an offset of 60 s gives 00:01, 00:16, 00:31 ...
		/// </summary>
		private void SetNextFTPDownloadTime()
		{
			Configuration configuration = Configuration.GetInstance();
			long periodSeconds = configuration.GetDataCollectorFTPCallFrequency();
			if (periodSeconds == 0)
			{
				periodSeconds = 60;
			}
			long offsetSeconds = configuration.GetDataCollectorFTPCallFrequencySecondsOffset();
			long currentTimeSeconds = TimeCoversionsLocal.GetCurrentLoggingTimeTicks() / TimeCoversions.tickSecond;
			long nextSeconds = ((currentTimeSeconds - offsetSeconds) / periodSeconds + 1) * periodSeconds + offsetSeconds;
			nextFTPDownloadTicks = nextSeconds * TimeCoversions.tickSecond;

			if (dataCollectorConfigured && configuration.GetDataCollectorFTPEnabled())
			{
				string dateString;
				string timeString;
				TimeCoversions.TicksToDateString(nextFTPDownloadTicks, out dateString);
				TimeCoversions.TicksToTimeString(nextFTPDownloadTicks, out timeString, true, false, true);
				textIndex nextText = configuration.GetDataCollectorFTPFromLocalFolder() ? textIndex.NextFileProcessing : textIndex.NextFTPDownload;
				ftpStatusLabel.Text = Words.GetTextPrompt((int)nextText) + " " + timeString + " " + dateString;
			}
		}

		private void GPRSFileJobTick()
		{
			if (dataCollectorConfigured && Configuration.GetInstance().GetDataCollectorFTPEnabled()
				&& (TimeCoversionsLocal.GetCurrentLoggingTimeTicks() >= nextFTPDownloadTicks))
			{
				StartGPRSFileJob(true, true);
			}
		}

		private void StartGPRSFileJob(bool download, bool upload)
		{
			if (dataCollectorConfigured && !gprsWorker.IsBusy)
			{
				ftpStatusLabel.Text = Words.GetText((int)textIndex.PleaseWait);
				gprsWorker.RunWorkerAsync(new bool[] { download, upload });
			}
		}

		private void forceDownload_Click(object sender, EventArgs e)
		{
			StartGPRSFileJob(true, false);
		}

		private void forceUpload_Click(object sender, EventArgs e)
		{
			StartGPRSFileJob(false, true);
		}

		private void gprsWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			bool[] parts = (bool[])e.Argument;
			RunGPRSFileJob(parts[0], parts[1]);
		}

		private void gprsWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			SetNextFTPDownloadTime();
			if (e.Error != null)
			{
				ftpStatusLabel.Text = e.Error.Message;
				BelroRen.Log.LogManager.Log("GPRS file job: " + e.Error.Message);
			}
		}

		private void ReportGPRSStatus(string text)
		{
			if (InvokeRequired)
			{
				BeginInvoke((Action)(() => ftpStatusLabel.Text = text));
			}
			else
			{
				ftpStatusLabel.Text = text;
			}
			if (Configuration.GetInstance().GetDataCollectorFTPCreateLogFile())
			{
				BelroRen.Log.LogManager.Log(text);
			}
		}

		/// <summary>
		/// Fetches and processes the new GPRS files, then uploads the queued ones; a failure to reach
		/// the server ends the run with an exception, a failure on one file is logged and the next
		/// file is tried.
		/// </summary>
		internal void RunGPRSFileJob(bool download, bool upload)
		{
			Configuration configuration = Configuration.GetInstance();
			bool fromLocalFolder = configuration.GetDataCollectorFTPFromLocalFolder();
			if (download)
			{
				if (fromLocalFolder)
				{
					ReportGPRSStatus(Words.GetTextPrompt((int)textIndex.Folder) + " " + configuration.GetDataCollectorLocalPathString());
					foreach (FileInfo file in new DirectoryInfo(configuration.GetDataCollectorLocalPathString()).GetFiles())
					{
						if (!IsUploadFileName(file.Name))
						{
							ProcessNewGPRSFile(file.Name, file.FullName);
							DeleteOldLocalFile(file);
						}
					}
				}
				else
				{
					DownloadGPRSFiles();
				}
				processedFileLog.RemoveOldEntries();
				processedFileLog.Save();
			}
			if (upload)
			{
				UploadQueuedFiles(fromLocalFolder);
			}
		}

		private void DownloadGPRSFiles()
		{
			ReportGPRSStatus(Words.GetText((int)textIndex.ConnectingToFTP) + " " + Words.GetText((int)textIndex.PleaseWait));
			List<string> fileNames = new List<string>();
			using (WebResponse response = CreateFTPRequest("", WebRequestMethods.Ftp.ListDirectory).GetResponse())
			using (StreamReader reader = new StreamReader(response.GetResponseStream()))
			{
				ReportGPRSStatus(Words.GetText((int)textIndex.GettingFileList));
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					line = Path.GetFileName(line.Trim());
					if ((line.Length > 0) && !IsUploadFileName(line))
					{
						fileNames.Add(line);
					}
				}
			}

			string downloadFolder = Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.FtpDownloadFiles);
			foreach (string fileName in fileNames)
			{
				try
				{
					if (processedFileLog.GetFileProcessedRecordCount(fileName) == 0)
					{
						ReportGPRSStatus(Words.GetText((int)textIndex.Downloading) + " " + fileName);
						string localFile = Path.Combine(downloadFolder, fileName);
						using (WebResponse response = CreateFTPRequest(fileName, WebRequestMethods.Ftp.DownloadFile).GetResponse())
						using (Stream ftpStream = response.GetResponseStream())
						using (FileStream fileStream = File.Create(localFile))
						{
							ftpStream.CopyTo(fileStream);
						}
						ProcessNewGPRSFile(fileName, localFile);
					}
					DeleteOldServerFile(fileName);
				}
				catch (Exception e)
				{
					BelroRen.Log.LogManager.Log("GPRS file " + fileName + ": " + e.Message);
				}
			}
		}

		/// <summary>
		/// The configuration files uploaded for the loggers (config&lt;number&gt;_A.txt) share the
		/// folder and are not theirs to process.
		/// </summary>
		private static bool IsUploadFileName(string fileName)
		{
			return fileName.StartsWith("config") && fileName.EndsWith("_A.txt");
		}

		private void ProcessNewGPRSFile(string fileName, string localFile)
		{
			if (processedFileLog.GetFileProcessedRecordCount(fileName) == 0)
			{
				ReportGPRSStatus(Words.GetText((int)textIndex.Processing) + " " + fileName);
				processedFileLog.AddItem(fileName, ProcessGPRSFile(localFile));
			}
		}

		/// <summary>
		/// Processed files are removed from the server once they are DeleteFiles days old; 0 keeps
		/// them. The processed-file log forgets a file after two days, so a file left longer is
		/// processed again.
		/// </summary>
		private void DeleteOldServerFile(string fileName)
		{
			int deleteDays = Configuration.GetInstance().GetDataCollectorFTPDeleteFilesOnDay();
			if ((deleteDays > 0) && (processedFileLog.GetFileProcessedRecordCount(fileName) > 0))
			{
				DateTime fileTime;
				using (FtpWebResponse response = (FtpWebResponse)CreateFTPRequest(fileName, WebRequestMethods.Ftp.GetDateTimestamp).GetResponse())
				{
					fileTime = response.LastModified;
				}
				if ((DateTime.Now - fileTime).TotalDays >= deleteDays)
				{
					using (CreateFTPRequest(fileName, WebRequestMethods.Ftp.DeleteFile).GetResponse())
					{
					}
				}
			}
		}

		private void DeleteOldLocalFile(FileInfo file)
		{
			int deleteDays = Configuration.GetInstance().GetDataCollectorFTPDeleteFilesOnDay();
			if ((deleteDays > 0) && (processedFileLog.GetFileProcessedRecordCount(file.Name) > 0)
				&& ((DateTime.Now - file.LastWriteTime).TotalDays >= deleteDays))
			{
				file.Delete();
			}
		}

		/// <summary>
		/// Sends each file queued in CyviRel_FTPUpload (the configuration strings the loggers and
		/// controllers fetch) to the FTP folder, or copies it to the local folder, and removes it
		/// from the queue.
		/// </summary>
		private void UploadQueuedFiles(bool toLocalFolder)
		{
			Configuration configuration = Configuration.GetInstance();
			DirectoryInfo uploadFolder = new DirectoryInfo(configuration.GetConfiguration().Database1.databasePath + "\\" + ftpUploadFolder);
			if (uploadFolder.Exists)
			{
				foreach (FileInfo file in uploadFolder.GetFiles())
				{
					ReportGPRSStatus(Words.GetText((int)textIndex.MenuForceUpload) + " " + file.Name);
					if (toLocalFolder)
					{
						file.CopyTo(Path.Combine(configuration.GetDataCollectorLocalPathString(), file.Name), true);
					}
					else
					{
						FtpWebRequest request = CreateFTPRequest(file.Name, WebRequestMethods.Ftp.UploadFile);
						using (Stream ftpStream = request.GetRequestStream())
						using (FileStream fileStream = file.OpenRead())
						{
							fileStream.CopyTo(ftpStream);
						}
						using (request.GetResponse())
						{
						}
					}
					file.Delete();
				}
			}
		}

		/// <summary>
		/// A request for a file in the FTP folder of DataCollector.xml; an empty name is the folder
		/// itself.
		/// </summary>
		private FtpWebRequest CreateFTPRequest(string fileName, string method)
		{
			Configuration configuration = Configuration.GetInstance();
			string address = configuration.GetDataCollectorFTPAddressString();
			if (!address.StartsWith("ftp://", StringComparison.OrdinalIgnoreCase))
			{
				address = "ftp://" + address;
			}
			UriBuilder uri = new UriBuilder(address);
			if (configuration.GetDataCollectorFTPPortNumber() > 0)
			{
				uri.Port = (int)configuration.GetDataCollectorFTPPortNumber();
			}
			uri.Path = configuration.GetDataCollectorFTPPathString().TrimEnd('/') + "/" + fileName;

			FtpWebRequest request = (FtpWebRequest)WebRequest.Create(uri.Uri);
			request.Method = method;
			request.Credentials = new NetworkCredential(configuration.GetDataCollectorFTPUserName(), configuration.GetDataCollectorFTPPassword());
			request.UsePassive = configuration.GetDataCollectorFTPIsPassive();
			request.UseBinary = true;
			request.KeepAlive = false;
			request.Timeout = 30000;
			return request;
		}

		/// <summary>
		/// Reads one GPRS file (XML by its extension, otherwise binary) and saves each recording into
		/// its site's folder, merged with the data file already there; returns the number of
		/// recordings and alarms it held. A site seen for the first time gets its folder and its
		/// place in DatabaseTree.xml.
		/// </summary>
		private int ProcessGPRSFile(string filename)
		{
			string databasePath = Configuration.GetInstance().GetConfiguration().Database1.databasePath;
			string swNameVersion = Words.GetText((int)textIndex.Title) + " " + Version.Version.GetVersion();
			gcrDataFileInfo[] data;
			GCRGPRSProcessing.alarmDataStruct[] alarms = null;
			bool isLoggerFile;

			if (Path.GetExtension(filename).ToLower() == ".xml")
			{
				isLoggerFile = GCRGPRSProcessing.ReadGCRGPRSXMLDataFile(filename, out data, true, swNameVersion);
			}
			else
			{
				GCRGPRSProcessing.TransientFilesRecordingDataStruct[] transientData;
				bool hasLoggerHeader = false;
				bool hasTelemetryHeader = false;
				bool supportsAlarms = false;
				bool isController = false;
				isLoggerFile = GCRGPRSProcessing.ReadGCRGPRSBinaryDataFile(filename, out data, out transientData, out alarms, true, swNameVersion,
					new tormeTro.TormeTro(), new valbeLia.ValbeLia(), ref hasLoggerHeader, new gcrTelemetryHeader.GCRTelemetryHeader(), ref hasTelemetryHeader,
					new oblaLix.OblaLix(), ref supportsAlarms, new evtaTia.EvtaTia(), ref isController);
			}

			int records = 0;
			if (isLoggerFile && (data != null))
			{
				for (int i = 0; i < data.Length; i++)
				{
					if ((data[i].dataLength > 0) && (data[i].data != null) && !string.IsNullOrEmpty(data[i].locationName))
					{
						string locationFolder;
						int folderResult = GCRDatabase.CreateLoggerFolder(databasePath, data[i].locationName, out locationFolder);
						if (folderResult == 1)
						{
							GCRDatabase.AddNewLocationToDatabaseTree(data[i].locationName, databasePath);
						}
						if (folderResult > 0)
						{
							string dataFilename = locationFolder + "\\" + GCRDatabase.CreateDataFilename(data[i].locationName, data[i].fileNumber,
								data[i].recordStartTime, data[i].unitSensorCode, data[i].loggingMode, data[i].hardwareChannel, data[i].loggingRate);
							if (GCRDatabase.CreateGCRXMLDataFile(dataFilename, data[i]))
							{
								records++;
								CheckClosedLoopPoints(data[i]);
							}
						}
					}
				}
				if (alarms != null)
				{
					foreach (GCRGPRSProcessing.alarmDataStruct alarm in alarms)
					{
						SendAlarmEmails(databasePath, alarm, data[0]);
						records++;
					}
				}
			}
			return records;
		}

		/// <summary>
		/// Each point of a pressure recording goes to the closed-loop check, which itself passes
		/// over the points older than its persistence window.
		/// </summary>
		private void CheckClosedLoopPoints(gcrDataFileInfo recording)
		{
			if (recording.hardwareChannelType == valbeLia.HardwareChannelType.Pressure)
			{
				long startTicks = TimeCoversions.TimeArraySMHDMYToTicks(recording.dataStartTime);
				long rateTicks = (long)(recording.loggingRate * TimeCoversions.tickSecond);
				for (long point = 0; (point < recording.dataLength) && (point < recording.data.Length); point++)
				{
					closedLoop.ClosedLoopDataCheck(recording.data[point], startTicks + point * rateTicks, recording.fileNumber, recording.locationName);
				}
			}
		}

		/// <summary>
		/// Mails an alarm to every enabled alarm address of its site's Location.prp, through the SMTP
		/// server of Config.xml.
		/// </summary>
		private void SendAlarmEmails(string databasePath, GCRGPRSProcessing.alarmDataStruct alarm, gcrDataFileInfo fileInfo)
		{
			string locationFolder;
			if (GCRDatabase.CreateLoggerFolder(databasePath, alarm.locationName, out locationFolder) > 0)
			{
				LocationConfigurationStore.LocationConfiguration locationConfiguration
					= new LocationConfigurationStore.LocationConfiguration(alarm.locationName, locationFolder);
				if (locationConfiguration.LoadLocationConfiguration())
				{
					int[] alarmTime = new int[6];
					TimeCoversions.SecondsToTimeArraySMHDMY(alarm.alarmTimeUTC, 2000, alarmTime);
					long alarmTicks = TimeCoversions.TimeArraySMHDMYToTicks(alarmTime);
					string dateString;
					string timeString;
					TimeCoversions.TicksToDateString(alarmTicks, out dateString);
					TimeCoversions.TicksToTimeString(alarmTicks, out timeString, true, false, true);

					DrareNor.Email email = new DrareNor.Email();
					foreach (cyviRel.Configurations.LocationAlarms alarmEmail in locationConfiguration.Alarms)
					{
						if (alarmEmail.EmailEnabled && !string.IsNullOrEmpty(alarmEmail.EmailAddress))
						{
							if (!email.SendAlarm(alarmEmail.EmailAddress, alarm.locationName, alarm.fileNumber + 1, alarm.channelNumber + 1,
								alarm.channelType.ToString(), AlarmTypeText(alarm.type), timeString + " " + dateString, alarm.alarmData,
								alarm.lowLevel, alarm.highLevel, alarm.hysteresis, fileInfo.csq, fileInfo.batteryVoltage1Tenths, alarm.alarmConditionNo))
							{
								BelroRen.Log.LogManager.Log("Alarm e-mail to " + alarmEmail.EmailAddress + ": " + email.lastError);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The alarm codes are those of RecordStore.AlarmStore: logger alarms 0 to 4, data alarms
		/// 128 to 132.
		/// </summary>
		private static string AlarmTypeText(byte alarmType)
		{
			switch ((RecordStore.AlarmStore.alarmTypes)alarmType)
			{
				case RecordStore.AlarmStore.alarmTypes.loggerLowLevel:
				case RecordStore.AlarmStore.alarmTypes.dataLowLevel:
					return Words.GetText((int)textIndex.LowLevel);
				case RecordStore.AlarmStore.alarmTypes.loggerHighLevel:
				case RecordStore.AlarmStore.alarmTypes.dataHighLevel:
					return Words.GetText((int)textIndex.HighLevel);
				case RecordStore.AlarmStore.alarmTypes.loggerInBand:
					return Words.GetText((int)textIndex.InBand);
				case RecordStore.AlarmStore.alarmTypes.loggerOutOfBand:
					return Words.GetText((int)textIndex.OutOfBand);
				case RecordStore.AlarmStore.alarmTypes.loggerMaxDailyDemand:
					return Words.GetText((int)textIndex.MaximumDailyDemand);
				case RecordStore.AlarmStore.alarmTypes.dataLowLowLevel:
					return Words.GetText((int)textIndex.LowLowLevel);
				case RecordStore.AlarmStore.alarmTypes.dataHighHighLevel:
					return Words.GetText((int)textIndex.HighHighLevel);
				case RecordStore.AlarmStore.alarmTypes.dataTransientEvent:
					return Words.GetText((int)textIndex.TransientEvent);
				default:
					return alarmType.ToString();
			}
		}
	}
}
