/*
 * Runs the RenlaDex collector end to end. The constructor points the configuration at a fresh
 * database folder, clears the processed-file log and writes an empty DataCollector.xml. Each test
 * then writes sites, Location.prp files and ports, builds Form1 after loading the words file, and
 * drives its jobs. Serial ports come from StandInLogger, FTP and SMTP from python3 server
 * processes on free loopback ports. The UI runs by pumping the message loop until a condition
 * holds. The last group of tests pins the rules the jobs rest on: the next call time on the
 * logging clock, the closed-loop offset, and log sorting.
 */
extern alias RenlaDexApp;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ConfigurationStore;
using RenlaDexApp::RenlaDex;
using timeConvert;
using Xunit;

namespace Tests
{
    /// <summary>
    /// RenlaDex's tests change process-wide state (the words file, the configuration, the time
    /// zone), so they run alone, after the parallel collections.
    /// </summary>
    [CollectionDefinition("RenlaDex", DisableParallelization = true)]
    public class RenlaDexCollection
    {
    }

    [Collection("RenlaDex")]
    public class RenlaDexTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own database folder.
        /// </summary>
        private readonly string database;

        public RenlaDexTests()
        {
            string home = TestSettings.Home;
            database = TestSettings.NewFolder();
            // Configuration is a process-wide singleton, so its database path must be reset for
            // every test.
            Configuration.GetInstance().SetDatabasePath1(database);
            // Deleting the processed-file log stops files handled by an earlier test from being
            // skipped.
            File.Delete(Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, "RenlaDexProcessedFiles.csv"));
            // FTP off and no ports is the baseline; tests that need ports or FTP write the file
            // again.
            WriteDataCollector("", false);
        }

        // ---------- settings, sites and the window as Program.Main makes them ----------

        private static void WriteDataCollector(string ports, bool ftpEnabled, int ftpPort = 21, string ftpFolder = "/")
        {
            // ports holds the PortItem elements built by Port. The FTP settings point at the
            // loopback address with the credentials the local FTP server is started with.
            File.WriteAllText(Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, "DataCollector.xml"),
                "<RenlaDexConfiguration>\n<FTP Enabled=\"" + (ftpEnabled ? 1 : 0) + "\" Address=\"127.0.0.1\" Folder=\"" + ftpFolder
                + "\" UserName=\"collector\" Password=\"secret\" PortNumber=\"" + ftpPort + "\" Passive=\"1\" FrequencySeconds=\"3600\" DeleteFiles=\"0\" />\n"
                + ports + "</RenlaDexConfiguration>\n");
        }

        private static string Port(int slot, string name, Configuration.portType mode, bool enabled = true)
        {
            // Mode is written as the portType's integer value, and slots need not be contiguous.
            return "<PortItem" + slot + " Enabled=\"" + (enabled ? 1 : 0) + "\" Port=\"" + name + "\" Mode=\"" + (int)mode + "\" />\n";
        }

        private void WriteSites(params string[] sites)
        {
            // Only the text before the first '|' becomes the site id, and every site sits in one
            // Network group.
            File.WriteAllText(Path.Combine(database, "DatabaseTree.xml"), "<DatabaseTree>\n<Group id=\"Network\">\n"
                + string.Concat(sites.Select(site => "<Site id=\"" + site.Split('|')[0] + "\" />\n")) + "</Group>\n</DatabaseTree>\n");
        }

        /// <summary>
        /// A site folder with its Location.prp; callTime and period in seconds.
        /// </summary>
        private string WriteLocation(string name, Configuration.portType mode, string voice, bool enabled, long callTime, long period, string alarmEmail = "")
        {
            string folder = Path.Combine(database, name);
            Directory.CreateDirectory(folder);
            // The alarm email is enabled only when an address is given.
            File.WriteAllText(Path.Combine(folder, "Location.prp"), "<LocationConfiguration>\n<Location Name=\"" + name + "\" />\n"
                + "<ConnectionType Mode=\"" + (int)mode + "\" />\n<TelNumbers Voice=\"" + voice + "\" />\n"
                + "<DataCollector DataCollectorEnabled=\"" + (enabled ? 1 : 0) + "\" DataCollectorCallTimeSeconds=\"" + callTime
                + "\" DataCollectorCallFrequencySeconds=\"" + period + "\" />\n"
                + "<AlarmEmail EmailIndex=\"1\" EmailEnabled=\"" + (alarmEmail.Length > 0 ? 1 : 0) + "\" EmailAddress=\"" + alarmEmail + "\" />\n"
                + "</LocationConfiguration>\n");
            return folder;
        }

        private static long LoggingSecondOfDay()
        {
            // File-time ticks on the logging clock are divided by ticks per second, then taken
            // modulo 86400, giving the second of the day.
            return TimeCoversionsLocal.GetCurrentLoggingTimeTicks() / TimeCoversions.tickSecond % 86400;
        }

        private static Form1 NewForm()
        {
            // Form1 needs the words loaded. The file is written from the embedded resource only
            // when it is absent, so an edited copy on disk is kept.
            Settings.SettingsManager.CreateBinConfigFileIfNotExisted("RenlaDexWordsXML.eng", Resources());
            WordFiles.Words.SetWordFileName("RenlaDexWordsXML");
            WordFiles.Words.GetInstance().LoadWords(false);
            return new Form1();
        }

        private static byte[] Resources()
        {
            return (byte[])new System.Resources.ResourceManager("RenlaDex.Properties.Resources", typeof(Form1).Assembly).GetObject("RenlaDexWordsXML");
        }

        /// <summary>
        /// Runs the message loop while waiting, so the form's timers and control events fire on
        /// this thread. A timeout fails the assert with its limit in seconds.
        /// </summary>
        private static void Pump(Func<bool> done, int seconds)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done() && clock.Elapsed.TotalSeconds < seconds)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
            Assert.True(done(), "not done in " + seconds + " s");
        }

        // ---------- the jobs ----------

        [Fact]
        public void StartWritesTheWordsFileOnlyWhenMissingAndMakesOneStripPerEnabledPort()
        {
            string wordsFile = Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, "RenlaDexWordsXML.eng");
            File.Delete(wordsFile);
            // With the file deleted first, the create writes exactly the resource bytes. The edit
            // to w15 then shows whether the form reads the words from disk, because its title
            // becomes "Edited".
            Settings.SettingsManager.CreateBinConfigFileIfNotExisted("RenlaDexWordsXML.eng", Resources());
            Assert.Equal(Resources(), File.ReadAllBytes(wordsFile));
            File.WriteAllText(wordsFile, File.ReadAllText(wordsFile).Replace("<w15>RenlaDex</w15>", "<w15>Edited</w15>"));
            BelroRen.Log.LogManager.Initialize("RenlaDex");
            WriteSites();
            // Slot 3 is disabled, so only slots 0 and 7 get a status strip and a port object, in
            // slot order.
            WriteDataCollector(Port(0, "/dev/null0", Configuration.portType.directComPort) + Port(3, "/dev/null3", Configuration.portType.pstnComPort, false)
                + Port(7, "/dev/null7", Configuration.portType.smsComPort), false);

            using (Form1 form = NewForm())
            {
                Assert.Equal("Edited", form.Text);
                Assert.Equal(2, form.Controls.OfType<commPortStatusStrip>().Count());
                Assert.Equal(new[] { "/dev/null0", "/dev/null7" }, form.ports.Select(port => port.portName));
            }
            // Startup logs the number of enabled ports, 2 here.
            Assert.Contains("RenlaDex started, 2 ports", File.ReadAllText(Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.LogFiles, "RenlaDex.log")));
            // Removing the edited file lets later forms write the resource's words again.
            File.Delete(wordsFile);
        }

        [Fact]
        public void CallListsComeFromTheSitesAndTheSMSPortGetsCheckSMS()
        {
            // NoFolder has no Location.prp and yields no item. Called is enabled and goes to the
            // call-out list; Listening is not enabled and goes to the call-in list.
            WriteSites("Called", "Listening", "NoFolder");
            WriteLocation("Called", Configuration.portType.pstnComPort, " 01234567 ", true, 36000, 7200);
            WriteLocation("Listening", Configuration.portType.directComPort, "+447700900123", false, 0, 86400);
            WriteDataCollector(Port(0, "/dev/nullSMS", Configuration.portType.smsComPort), false);

            using (Form1 form = NewForm())
            {
                Assert.Equal(new[] { "Called", "Check SMS" }, form.callScheduler.callOutList.Cast<callListStruct>().Select(item => item.locationName));
                callListStruct called = form.callScheduler.callOutList[0];
                // The spaces around the voice number are trimmed.
                Assert.Equal("01234567", called.telNumber);
                Assert.Equal(Configuration.portType.pstnComPort, called.portType);
                // On the two-hour grid from 10:00, within the next two hours.
                Assert.Equal(36000 % 7200, called.callOutNextCallTimeTicks / TimeCoversions.tickSecond % 7200);
                Assert.InRange(called.callOutNextCallTimeTicks - TimeCoversionsLocal.GetCurrentLoggingTimeTicks(), 0, 7200 * TimeCoversions.tickSecond);
                Assert.Equal("Listening", form.callScheduler.callInList[0].locationName);
                // The SMS modem port holds the Check SMS item, due within the minute.
                Assert.Equal("Check SMS", form.ports[0].callItem.locationName);
                Assert.InRange(form.ports[0].callItem.callOutNextCallTimeTicks - TimeCoversionsLocal.GetCurrentLoggingTimeTicks(), 0, 60 * TimeCoversions.tickSecond);
            }
        }

        [Fact]
        public void ADueSiteIsCalledAndItsDataSavedThenItsNextCallIsSet()
        {
            using (StandInLogger standIn = new StandInLogger(""))
            {
                WriteSites("STAND-IN LOGGER");
                // The call time is two seconds from now on the logging clock, wrapped at midnight,
                // so the first call falls due almost at once. The period is one hour.
                string siteFolder = WriteLocation("STAND-IN LOGGER", Configuration.portType.directComPort, "", true, (LoggingSecondOfDay() + 2) % 86400, 3600);
                WriteDataCollector(Port(0, standIn.PortName, Configuration.portType.directComPort), false);

                using (Form1 form = NewForm())
                {
                    dataCollectorPort port = form.ports[0];
                    long firstCall = port.callItem.callOutNextCallTimeTicks;
                    // First wait for the call to begin, then for it to end with the next call time
                    // moved on.
                    Pump(() => port.IsBusy, 20);
                    Pump(() => !port.IsBusy && port.callItem.callOutNextCallTimeTicks > firstCall, 120);
                    // The next call is exactly one period after the scheduled one, not one period
                    // after the call ended.
                    Assert.Equal(firstCall + 3600 * TimeCoversions.tickSecond, port.callItem.callOutNextCallTimeTicks);
                    Assert.Equal(2, Directory.GetFiles(siteFolder, "*_STAND-IN LOGGER.xml").Length);
                    string errorFolder = Path.Combine(database, "_SYBEVANLogs", "DataCollectorError");
                    // No DataCollectorError folder may appear. If one does, its files' text
                    // becomes the failure message.
                    Assert.False(Directory.Exists(errorFolder), Directory.Exists(errorFolder) ? string.Concat(Directory.GetFiles(errorFolder).Select(File.ReadAllText)) : "");
                }
            }
        }

        [Fact]
        public void CheckSMSSendsTheQueueListsAndDeletesTheReceivedMessages()
        {
            using (StandInLogger standIn = new StandInLogger("modem"))
            {
                WriteSites();
                string queue = Path.Combine(database, "CyviRel_SMSUpload");
                Directory.CreateDirectory(queue);
                // Two queued files, one with text and one empty.
                File.WriteAllText(Path.Combine(queue, "SMS+27838890001_04.txt"), "0A1F\r\n");
                File.WriteAllText(Path.Combine(queue, "SMS+27838890002_04.txt"), "");
                WriteDataCollector(Port(0, standIn.PortName, Configuration.portType.smsComPort), false);

                using (Form1 form = NewForm())
                {
                    dataCollectorPort port = form.ports[0];
                    // Three cycles, each one made due at once: one queued file goes per cycle, the
                    // last finds nothing left to send or list.
                    for (int cycle = 0; cycle < 3; cycle++)
                    {
                        port.callItem.callOutNextCallTimeTicks = TimeCoversionsLocal.GetCurrentLoggingTimeTicks();
                        Pump(() => !port.IsBusy && port.callItem.callOutNextCallTimeTicks > TimeCoversionsLocal.GetCurrentLoggingTimeTicks(), 60);
                    }
                    Assert.Empty(Directory.GetFiles(queue));
                    // The queued text must reach what the port received.
                    Assert.Contains("0A1F", standIn.Output);
                    // Two received messages are listed and written to SMSMessages.csv, and the
                    // queue folder ends up empty.
                    Assert.Equal(2, form.smsListView.Items.Count);
                    Assert.Equal("How are you?", form.smsListView.Items[0].SubItems[2].Text);
                    Assert.Equal(2, File.ReadAllLines(Path.Combine(database, "SMSMessages.csv")).Length);
                }
            }
        }

        [Fact]
        public void ForceCallStartsTheCallNowAndAFailedCallIsLoggedAndRetried()
        {
            WriteSites("Far Site");
            // The call time is twelve hours away, so the call is not due on its own; Force Call
            // has to make it due now.
            WriteLocation("Far Site", Configuration.portType.directComPort, "", true, (LoggingSecondOfDay() + 43200) % 86400, 86400);
            // The port path names a file that is never created, so opening the port fails.
            WriteDataCollector(Port(0, Path.Combine(database, "ttyMissing"), Configuration.portType.directComPort), false);

            using (Form1 form = NewForm())
            using (FormCallList callList = new FormCallList(form))
            {
                callList.Show();
                // The list and the button are private fields of FormCallList, so they are reached
                // by reflection.
                ListView direct = (ListView)typeof(FormCallList).GetField("directCallListListViewEx", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(callList);
                Assert.Equal("Far Site", direct.Items[0].Text);
                direct.Items[0].Selected = true;
                ((Button)typeof(FormCallList).GetField("forceCallButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(callList)).PerformClick();

                dataCollectorPort port = form.ports[0];
                long now = TimeCoversionsLocal.GetCurrentLoggingTimeTicks();
                Assert.Equal("Far Site", port.callItem.locationName);
                Assert.True(port.callItem.callOutNextCallTimeTicks <= now);

                // The port does not open: the call ends inside its start and is dealt with on the
                // next tick, which logs it and sets the one quick retry.
                form.StartDueCalls();
                form.ProcessFinishedCalls();
                string[] errors = Directory.GetFiles(Path.Combine(database, "_SYBEVANLogs", "DataCollectorError"));
                Assert.Contains("ttyMissing", File.ReadAllText(errors.Single()));
                // The window of 29 to 32 seconds after now allows for the time the steps
                // themselves took.
                Assert.InRange(port.callItem.callOutNextCallTimeTicks - now, 29 * TimeCoversions.tickSecond, 32 * TimeCoversions.tickSecond);
            }
        }

        [Fact]
        public void GPRSFilesAreFetchedProcessedOnceAndTheQueueIsUploaded()
        {
            string ftpRoot = TestSettings.NewFolder();
            Directory.CreateDirectory(Path.Combine(ftpRoot, "gprs"));
            // The start is nine minutes ago, cut to a whole minute, so the points fall within the
            // 60-minute persistence. The hex values 0190, 0118 and 00F0 are 400, 280 and 240, and
            // the last is the 240 dm point asserted below.
            DateTime start = DateTime.UtcNow.AddMinutes(-9);
            start = start.AddSeconds(-start.Second).AddMilliseconds(-start.Millisecond);
            File.WriteAllText(Path.Combine(ftpRoot, "gprs", "g1.xml"), "<GCRGPRSFile1>\n<Location Name=\"CP Site\" />\n"
                + "<StartTime>" + start.ToString("dd/MM/yyyy HH:mm:ss") + "</StartTime>\n<DStartTime>" + start.ToString("dd/MM/yyyy HH:mm:ss") + "</DStartTime>\n"
                + "<LrateX>3C</LrateX>\n<Chno>1</Chno>\n<Fileno>1</Fileno>\n<Chtype>2</Chtype>\n<DlengthX>3</DlengthX>\n"
                + "<X v=\"0190\" />\n<X v=\"0118\" />\n<X v=\"00F0\" />\n</GCRGPRSFile1>\n");
            // A binary alarm file for the same site, with type 129 and a time of now in seconds
            // from the DateTime base in the call.
            File.WriteAllBytes(Path.Combine(ftpRoot, "gprs", "g2.bin"), AlarmFile("CP Site", 129, (int)(DateTime.UtcNow - new DateTime(2000, 1, 1)).TotalSeconds));
            // Links CP Site to PRV Site, with threshold 300, maximum offset 50, gain 10 and a date
            // range that holds today.
            File.WriteAllText(Path.Combine(database, "CloasedLoop.xml"), "<GCRClosedLoopFile>\n<Item CP=\"CP Site\" PRV=\"PRV Site\" CPFile=\"1\" Enabled=\"1\" "
                + "PressureThresholddm=\"300\" PersistanceMins=\"60\" PRVMaxPressureOffsetdm=\"50\" PRVFixedPressureOffsetEnabled=\"0\" PRVPressureOffsetDurationMins=\"30\" "
                + "ControlGain=\"10\" PRVFromDate=\"01/01/2000\" PRVToDate=\"31/12/2099\" PRVFromMins=\"0\" PRVToMins=\"1439\" />\n</GCRClosedLoopFile>\n");
            WriteSites("CP Site", "PRV Site");
            WriteLocation("CP Site", Configuration.portType.directComPort, "", false, 0, 86400, "operator@water.example");
            WriteLocation("PRV Site", Configuration.portType.directComPort, "+447700900555", false, 0, 86400);
            Directory.CreateDirectory(Path.Combine(database, "CyviRel_FTPUpload"));
            // A queued upload file that must reach the FTP folder unchanged and then be removed
            // here.
            File.WriteAllText(Path.Combine(database, "CyviRel_FTPUpload", "config+447700900999_A.txt"), "L0102\r\n");

            int ftpPort = FreePort();
            int smtpPort = FreePort();
            using (LocalServer ftp = new LocalServer("-m pyftpdlib -i 127.0.0.1 -p " + ftpPort + " -u collector -P secret -w -d " + ftpRoot, ftpPort))
            using (LocalServer smtp = new LocalServer("-m aiosmtpd -n -l 127.0.0.1:" + smtpPort + " -c aiosmtpd.handlers.Debugging", smtpPort))
            {
                // The email settings live on the singleton, so they are set in memory after the
                // SMTP server is up.
                Configuration.GetInstance().GetConfiguration().Email.host = "127.0.0.1";
                Configuration.GetInstance().GetConfiguration().Email.port = smtpPort;
                Configuration.GetInstance().GetConfiguration().Email.from = "collector@water.example";
                Configuration.GetInstance().GetConfiguration().Email.username = "collector";
                Configuration.GetInstance().GetConfiguration().Email.password = "secret";
                WriteDataCollector("", true, ftpPort, "/gprs");
                using (Form1 form = NewForm())
                {
                    form.RunGPRSFileJob(true, true);
                }
                Assert.Single(Directory.GetFiles(Path.Combine(database, "CP Site"), "*_CP Site.xml"));
                // 240 dm is under the 300 dm threshold: (300 - 240) x 10 / 10 = 60, capped at 50 (0x32).
                Assert.StartsWith("P0203040032001E00FFFF0000", File.ReadAllText(Path.Combine(ftpRoot, "gprs", "config+447700900555_A.txt")));
                Assert.Equal("L0102\r\n", File.ReadAllText(Path.Combine(ftpRoot, "gprs", "config+447700900999_A.txt")));
                Assert.Empty(Directory.GetFiles(Path.Combine(database, "CyviRel_FTPUpload")));
                // The alarm email appears in the SMTP server's output some time after the job
                // returns, so the loop is pumped until it arrives.
                Pump(() => smtp.Output.Contains("Alarm Type: \tLow level"), 10);
                Assert.Contains("To: operator@water.example", smtp.Output);

                // After a restart the processed-file log keeps both files from being processed again.
                using (Form1 form = NewForm())
                {
                    // After a restart the log still records g2.bin once, and running the job again
                    // must not reprocess either file.
                    Assert.Equal(1, form.processedFileLog.GetFileProcessedRecordCount("g2.bin"));
                    form.RunGPRSFileJob(true, false);
                }
                // Wait a second, then require exactly one "Alarm Type:" in all SMTP output, so the
                // restart sent no second email.
                Thread.Sleep(1000);
                Assert.Single(smtp.Output.Split(new[] { "Alarm Type:" }, StringSplitOptions.None).Skip(1));
            }
        }

        [Fact]
        public void HelpAboutShowsTheAboutBoxAndFileExitCloses()
        {
            WriteSites();
            Form1 form = NewForm();
            form.Show();
            string aboutTitle = null;
            // The About box is modal, so PerformClick returns only after it closes. A WinForms
            // timer, still firing inside that modal loop, records the box's title and closes it.
            System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 100 };
            closer.Tick += (sender, e) =>
            {
                foreach (Form open in Application.OpenForms.Cast<Form>().ToList().OfType<AboutForm.FormAbout>())
                {
                    aboutTitle = open.Text;
                    open.Close();
                }
            };
            closer.Start();
            ((ToolStripMenuItem)form.MainMenuStrip.Items[2]).DropDownItems[0].PerformClick();
            closer.Stop();
            Assert.Equal("About RenlaDex", aboutTitle);

            ((ToolStripMenuItem)form.MainMenuStrip.Items[0]).DropDownItems[0].PerformClick();
            Assert.True(form.IsDisposed);
        }

        // ---------- the rules they rest on ----------

        /// <summary>
        /// The call time is worked out on the logging clock, which is an hour back while daylight
        /// saving is on; a call time already passed today goes to tomorrow, over midnight.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void NextCallTimeWrapsOverMidnightOnTheLoggingClockWithOrWithoutDaylightSaving(bool daylightSaving)
        {
            // Picks the first zone whose daylight saving state right now matches the case. UTC
            // never has it, so the false case always finds a zone.
            string zone = new[] { "Europe/London", "Australia/Sydney", "America/Santiago", "UTC" }
                .First(id => TimeZoneInfo.FindSystemTimeZoneById(id).IsDaylightSavingTime(DateTime.UtcNow) == daylightSaving);
            try
            {
                Environment.SetEnvironmentVariable("TZ", zone);
                // On Unix .NET takes the local zone from TZ; clearing the cache makes the change
                // take effect at once.
                TimeZoneInfo.ClearCachedData();
                Assert.Equal(daylightSaving, DateTime.Now.IsDaylightSavingTime());
                long hourTicks = 3600 * TimeCoversions.tickSecond;
                // The logging clock is UTC file time less one hour while daylight saving is on,
                // checked to within 10,000,000 ticks, one second.
                Assert.InRange(DateTime.UtcNow.ToFileTimeUtc() - TimeCoversionsLocal.GetCurrentLoggingTimeTicks(), (daylightSaving ? hourTicks : 0) - 10000000, (daylightSaving ? hourTicks : 0) + 10000000);

                CallScheduler scheduler = new CallScheduler();
                long now = LoggingSecondOfDay();
                // passed is daily at ten minutes ago, so its next call is tomorrow, 86400 − 600
                // seconds ahead. comingOnAGrid sits five two-hour periods plus ten minutes ahead,
                // so its nearest grid point is 600 seconds ahead. Both ranges allow ±2 seconds.
                callListStruct passed = new callListStruct { callOutDayStartTimeSeconds = (now + 86400 - 600) % 86400, callOutFrequencySeconds = 86400 };
                callListStruct comingOnAGrid = new callListStruct { callOutDayStartTimeSeconds = (now + 600 + 5 * 7200) % 86400, callOutFrequencySeconds = 7200 };
                scheduler.CalculateItemsNextScheduledCallTime(ref passed);
                scheduler.CalculateItemsNextScheduledCallTime(ref comingOnAGrid);
                long nowTicks = TimeCoversionsLocal.GetCurrentLoggingTimeTicks();
                Assert.InRange(passed.callOutNextCallTimeTicks - nowTicks, (86400 - 602) * TimeCoversions.tickSecond, (86400 - 598) * TimeCoversions.tickSecond);
                Assert.InRange(comingOnAGrid.callOutNextCallTimeTicks - nowTicks, 598 * TimeCoversions.tickSecond, 602 * TimeCoversions.tickSecond);
            }
            finally
            {
                // Restores the local zone even when an assert fails, since it is process-wide.
                Environment.SetEnvironmentVariable("TZ", null);
                TimeZoneInfo.ClearCachedData();
            }
        }

        /// <summary>
        /// The PRV gets an offset only for a point under the threshold, recent, inside the minutes
        /// of the day and inside the date range (which may wrap over the year end); the offset is
        /// the shortfall times the gain in tenths, capped, at least 1, or the fixed offset.
        /// </summary>
        [Theory]
        [InlineData(280, 0, 0, -5, 5, false, "1E00")]        // (300 - 280) x 15 / 10 = 30
        [InlineData(100, 0, 0, -5, 5, false, "3200")]        // capped at 50
        [InlineData(299, 0, 0, -5, 5, false, "0100")]        // 1 x 15 / 10 = 1
        [InlineData(280, 0, 0, -5, 5, true, "0700")]         // fixed offset 7
        [InlineData(300, 0, 0, -5, 5, false, null)]          // not under the threshold
        [InlineData(280, 0, 0, 10, 20, false, null)]         // outside the minutes of the day
        [InlineData(280, 10, -10, -5, 5, false, null)]       // wrapped date range whose gap holds today
        [InlineData(280, -10, -20, -5, 5, false, "1E00")]    // wrapped date range holding today
        [InlineData(280, 0, 0, -5, 5, false, null, 90)]      // older than the persistence
        public void ClosedLoopWindowAndOffsetRules(int valuedm, int fromDays, int toDays, int fromMinutes, int toMinutes, bool fixedOffset, string offset, int ageMinutes = 0)
        {
            // Dates and minutes come from the logging clock, which is the clock the window is
            // checked against.
            DateTime today = DateTime.FromFileTimeUtc(TimeCoversionsLocal.GetCurrentLoggingTimeTicks());
            int minuteOfDay = (int)(LoggingSecondOfDay() / 60);
            DateTime from = today.AddDays(fromDays);
            DateTime to = today.AddDays(toDays);
            File.WriteAllText(Path.Combine(database, "CloasedLoop.xml"), "<GCRClosedLoopFile>\n<Item CP=\"CP\" PRV=\"PRV\" CPFile=\"2\" Enabled=\"1\" "
                + "PressureThresholddm=\"300\" PersistanceMins=\"60\" PRVMaxPressureOffsetdm=\"50\" PRVFixedPressureOffsetEnabled=\"" + (fixedOffset ? 1 : 0)
                + "\" PRVFixedPressureOffsetdm=\"7\" PRVPressureOffsetDurationMins=\"30\" ControlGain=\"15\" PRVFromDate=\"" + from.ToString("dd/MM/yyyy")
                + "\" PRVToDate=\"" + to.ToString("dd/MM/yyyy") + "\" PRVFromMins=\"" + (minuteOfDay + fromMinutes) + "\" PRVToMins=\"" + (minuteOfDay + toMinutes) + "\" />\n</GCRClosedLoopFile>\n");
            WriteLocation("PRV", Configuration.portType.directComPort, "+447700900555", false, 0, 86400);

            ClosedLoop closedLoop = new ClosedLoop();
            // The point is stamped ageMinutes ago, so 90 lies past the 60-minute persistence.
            closedLoop.ClosedLoopDataCheck(valuedm, TimeCoversionsLocal.GetCurrentLoggingTimeTicks() - ageMinutes * 60 * TimeCoversions.tickSecond, 1, "CP");

            string upload = Path.Combine(database, "CyviRel_FTPUpload", "config+447700900555_A.txt");
            if (offset == null)
            {
                Assert.False(File.Exists(upload));
            }
            else
            {
                // The offset is two bytes, low byte first: 30 is written 1E00 and 50 is written
                // 3200.
                Assert.StartsWith("P02030400" + offset + "1E00FFFF0000", File.ReadAllText(upload));
            }
        }

        /// <summary>
        /// The first line is not the loggers'; the rest sort by code (then file number), date and
        /// time as text, and only the last line of each run is kept: the newest, or with
        /// returnnewest false the oldest.
        /// </summary>
        [Fact]
        public void LogFileReaderKeepsOneLinePerCodeAndFileInTimeOrder()
        {
            string log = Path.Combine(database, "log.csv");
            File.WriteAllLines(log, new[] {
                "Header, not ours",
                "P, 1, 2026/12/13, 10:00:00, 41",
                "F, 1, 2026/12/13, 09:00:00, 7",
                "P, 2, 2026/12/14, 08:00:00, 40",
                "P, 1, 2026/12/13, 11:30:00, 39",
                "F, 1, 2026/12/12, 23:00:00, 5" });
            LogFileReader reader = new LogFileReader();
            string[] lines;
            int count;

            // Newest first: F keeps 12/13 09:00 over 12/12 23:00. Since file numbers are ignored,
            // P keeps 12/14 08:00 from file 2.
            reader.SortLog(log, true, out lines, out count);
            Assert.Equal(new[] { "F, 1, 2026/12/13, 09:00:00, 7", "P, 2, 2026/12/14, 08:00:00, 40" }, lines.Take(count));
            // Oldest: P keeps 12/13 10:00 and F keeps 12/12 23:00.
            reader.SortLog(log, false, out lines, out count);
            Assert.Equal(new[] { "P, 1, 2026/12/13, 10:00:00, 41", "F, 1, 2026/12/12, 23:00:00, 5" }, lines.Take(count));
            // With file numbers, P 1 and P 2 form separate runs, so P 1 keeps 11:30 and P 2 keeps
            // 08:00.
            reader.SortLogWithFileNumbers(log, true, out lines, out count);
            Assert.Equal(new[] { "F, 1, 2026/12/13, 09:00:00, 7", "P, 1, 2026/12/13, 11:30:00, 39", "P, 2, 2026/12/14, 08:00:00, 40" }, lines.Take(count));
        }

        // ---------- local servers for the GPRS job ----------

        private static int FreePort()
        {
            // Port 0 asks the system for any free loopback port, which is read back and then
            // released for the server to bind.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// A binary GPRS file holding the site name and one alarm record for file 1, with the
        /// file's CRC.
        /// </summary>
        private static byte[] AlarmFile(string site, byte alarmType, int alarmTimeSeconds)
        {
            MemoryStream file = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(file);
            // Each field is a ushort tag, a ushort length and the bytes: the site name, then
            // "1234", then a 26-byte alarm record. The record is 6 header bytes holding the alarm
            // type, a 4-byte time and four 4-byte floats: 6 + 4 + 16 = 26.
            writer.Write((ushort)1);
            writer.Write((ushort)site.Length);
            writer.Write(Encoding.ASCII.GetBytes(site));
            writer.Write((ushort)2);
            writer.Write((ushort)4);
            writer.Write(Encoding.ASCII.GetBytes("1234"));
            writer.Write((ushort)0xC0);
            writer.Write((ushort)26);
            writer.Write(new byte[] { 3, 0, 0, 2, alarmType, 0 });
            writer.Write(alarmTimeSeconds);
            writer.Write(23.0f);
            writer.Write(30.0f);
            writer.Write(80.0f);
            writer.Write(1.0f);
            // CRC-16 with the reflected polynomial 0xA001, starting from 0, over every byte
            // written so far, then appended as a ushort.
            ushort crc = 0;
            foreach (byte value in file.ToArray())
            {
                crc ^= value;
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (ushort)(((crc & 1) != 0) ? ((crc >> 1) ^ 0xA001) : (crc >> 1));
                }
            }
            writer.Write(crc);
            return file.ToArray();
        }

        /// <summary>
        /// A Debian python3 server module on 127.0.0.1 (python3-pyftpdlib, python3-aiosmtpd),
        /// ready once its port answers; its output is kept.
        /// </summary>
        private sealed class LocalServer : IDisposable
        {
            private readonly Process process;
            private readonly StringBuilder output = new StringBuilder();

            public LocalServer(string arguments, int port)
            {
                // -u makes python unbuffered, so its output arrives line by line.
                ProcessStartInfo start = new ProcessStartInfo("/usr/bin/python3", "-u " + arguments);
                start.UseShellExecute = false;
                start.RedirectStandardOutput = true;
                start.RedirectStandardError = true;
                process = Process.Start(start);
                // Output events arrive on other threads, so every use of the buffer locks it.
                process.OutputDataReceived += (sender, e) => { lock (output) { output.AppendLine(e.Data); } };
                process.ErrorDataReceived += (sender, e) => { lock (output) { output.AppendLine(e.Data); } };
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                // Up to 100 tries 100 ms apart, about ten seconds in all. The first connection
                // that succeeds returns at once.
                for (int wait = 0; wait < 100; wait++)
                {
                    try
                    {
                        using (new TcpClient("127.0.0.1", port))
                        {
                            return;
                        }
                    }
                    catch (SocketException)
                    {
                        Thread.Sleep(100);
                    }
                }
                // On timeout the process is killed before the failure is raised, and the message
                // carries its output.
                Dispose();
                Assert.True(false, "python3 " + arguments + " did not start: " + Output);
            }

            public string Output
            {
                get { lock (output) { return output.ToString(); } }
            }

            public void Dispose()
            {
                // Kills a server that is still running, then waits so the port is free before the
                // next test.
                if (!process.HasExited) process.Kill();
                process.WaitForExit();
            }
        }
    }
}
