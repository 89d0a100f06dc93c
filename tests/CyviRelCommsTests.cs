/*
 * Drives the CyviRel main window (Form1) against a StandInLogger on the direct port, then checks
 * the data files on disk, the window's controls and the commands in the logger's output. The
 * constructor loads the word file and points the Configuration from GetInstance at a fresh
 * database folder that holds one site. The tests change that shared configuration, so the
 * collection runs them one at a time. Each test calls a window method or clicks a control, then
 * calls Pump to run the message loop until a reflected field or a label shows the job has ended.
 * While the loop runs, DialogAnswers answers modal dialogs from a timer, and the data helpers
 * compare every sample with LoggerStandIn.Program.Signal.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using ConfigurationStore;
using cyviRel;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Turning off parallel runs stops these tests overlapping with other collections, because they
    /// all share the Configuration instance and open WinForms windows.
    /// </summary>
    [CollectionDefinition("CyviRel comms", DisableParallelization = true)]
    public class CyviRelCommsCollection
    {
    }

    /// <summary>
    /// CyviRel's main window with the stand-in logger on the direct port: the download, real-time,
    /// calibration, re-zero and PRV jobs, the GPRS and SMS requests and the e-mail test.
    /// </summary>
    [Collection("CyviRel comms")]
    public class CyviRelCommsTests
    {
        /// <summary>
        /// The name is used both for the folder under the database and for the Site id in
        /// DatabaseTree.xml, and the downloaded data and .prl files are expected under that folder.
        /// </summary>
        private const string Site = "Reservoir";
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own empty database
        /// folder.
        /// </summary>
        private readonly string database;

        public CyviRelCommsTests()
        {
            string home = TestSettings.Home;
            // The word table is read from the cyviRel assembly's resources, so the tests use the
            // same words as the window.
            byte[] words = (byte[])new ResourceManager("cyviRel.Properties.Resources", typeof(Form1).Assembly).GetObject("CyviRelWordsXML");
            Settings.SettingsManager.CreateBinConfigFileIfNotExisted("CyviRelWordsXML.eng", words);
            WordFiles.Words.SetWordFileName("CyviRelWordsXML");
            // Loading the words here lets WordFiles.Words.GetText in the tests return the same
            // text the window shows, which the status-label and menu checks depend on.
            WordFiles.Words.GetInstance().LoadWords(false);
            database = TestSettings.NewFolder();
            Directory.CreateDirectory(Path.Combine(database, Site));
            // The tree holds only this one site, collapsed, so the site node found under the first
            // root node is unique.
            File.WriteAllText(Path.Combine(database, "DatabaseTree.xml"), "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<DatabaseTree>\n    <Site id=\"" + Site + "\" expanded=\"False\" />\n</DatabaseTree>\n");
            Configuration configuration = Configuration.GetInstance();
            configuration.SetDatabasePath1(database);
            configuration.SetDatabasePath2(TestSettings.NewFolder());
            configuration.SetDownloadedDataDisplayMode(Configuration.DownloadedDataDisplayMethod.removeAllOnNewGraphPage);
            // The time-error dialog is off by default, and only the tests that need it switch it
            // on.
            configuration.SetDisplayDataDnldTimeErrorDlg(false);
            // With this left at 0, a plain download is expected to open no properties dialog; only
            // the first test sets it to 1 and answers that dialog.
            configuration.GetConfiguration().CyvirelMode.displayDownloadDataProperties = 0;
        }

        /// <summary>
        /// GetField looks only at the runtime type's own instance fields, public or not, so a
        /// misspelled name gives null and GetValue then throws.
        /// </summary>
        private static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        private static void SetField(object owner, string name, object value)
        {
            owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(owner, value);
        }

        /// <summary>
        /// Searches all nested children; Single fails the test if the name matches no control or
        /// more than one.
        /// </summary>
        private static Control Find(Control parent, string name)
        {
            return parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Runs the window's messages until the condition holds.
        /// </summary>
        private static void Pump(Func<bool> condition, string what)
        {
            // Waits at most 90 seconds; each DoEvents runs the window's timers and comms
            // callbacks, including the DialogAnswers timer.
            Stopwatch clock = Stopwatch.StartNew();
            while (!condition() && clock.Elapsed.TotalSeconds < 90)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
            // The condition is checked once more after the loop, so a timeout fails with the
            // message in what.
            Assert.True(condition(), what);
        }

        private static Form1 ShowMainWindow()
        {
            // Quick start is switched off before the window is built, so no extra form opens over
            // it.
            Configuration.GetInstance().SetAlwaysShowQuickStart(false);
            Form1 form = new Form1();
            form.Show();
            // One pass of the message loop handles the messages from showing the window before the
            // test acts on it.
            Application.DoEvents();
            return form;
        }

        private static bool Downloading(Form1 form)
        {
            // The window holds a downloadComms object only while a download is running, so a null
            // field means the job has ended.
            return Field(form, "downloadComms") != null;
        }

        private static void Download(Form1 form, string site, bool incremental)
        {
            // The database path is the one the constructor set, the first flag picks an
            // incremental download, and the final false means no repeat, as the repeat test passes
            // true there.
            form.DownloadData(null, EventArgs.Empty, Configuration.GetInstance().GetConfiguration().Database1.databasePath, site, incremental, false);
            Pump(() => !Downloading(form), "the download ended");
        }

        private string[] DataFiles()
        {
            // Sorting by name keeps the order stable, so index 0 is the same file on every call.
            return Directory.GetFiles(Path.Combine(database, Site), "*.xml").OrderBy(f => f).ToArray();
        }

        private static DateTime Time(int[] smhdmy)
        {
            // The array runs seconds, minutes, hours, day, month, year, and a year below 100 has
            // 2000 added so both two- and four-digit years work.
            return new DateTime(smhdmy[5] < 100 ? smhdmy[5] + 2000 : smhdmy[5], smhdmy[4], smhdmy[3], smhdmy[2], smhdmy[1], smhdmy[0]);
        }

        private static gcrdatabase.gcrDataFileInfo ReadData(string file)
        {
            gcrdatabase.gcrDataFileInfo[] info;
            // The call must report success, and only the first file description it returns is
            // used.
            Assert.True(gcrdatabase.GCRDatabase.GetGCRDataFileData(file, out info));
            return info[0];
        }

        /// <summary>
        /// Every sample of the pressure file is the stand-in's signal at its time.
        /// </summary>
        private static void AssertPressureSignal(gcrdatabase.gcrDataFileInfo data, int samples)
        {
            // A recording of an hour, or a minute more when the minute turned on the way.
            Assert.InRange(data.data.Length, samples, samples + 1);
            // Samples are taken one minute apart, so sample i belongs at the start time plus i
            // minutes.
            DateTime start = Time(data.dataStartTime);
            for (int sample = 0; sample < data.data.Length; sample++)
            {
                Assert.Equal(LoggerStandIn.Program.Signal(0, start.AddMinutes(sample)), (long)data.data[sample]);
            }
        }

        /// <summary>
        /// The pressure file's last data request asked from the stored samples' end to the
        /// logger's newest sample, and the file now holds them all, as the signal.
        /// </summary>
        private void AssertOnlyNewDataWasAsked(StandInLogger standIn, int storedSamples)
        {
            // The last "data 0 " line the logger logged is split on spaces: word 2 is the start
            // offset and word 3 the length asked for.
            string[] request = standIn.Output.Split('\n').Last(l => l.StartsWith("data 0 ")).Split(' ');
            // With two-byte samples the offset is twice the stored count; for example, 60 stored
            // samples must give an offset of "120".
            Assert.Equal((2 * storedSamples).ToString(), request[2]);
            // Adds the requested length halved to the stored count; for example, 60 stored and a
            // length of 120 make 120 samples, inside the range of 119 to 122 allowed by the hour
            // the clock moved plus the run time.
            int samples = storedSamples + int.Parse(request[3]) / 2;
            Assert.InRange(samples, storedSamples + 59, storedSamples + 62);
            AssertPressureSignal(ReadData(DataFiles()[0]), samples);
        }

        /// <summary>
        /// Moves the stand-in's clock an hour on, as a logger left running an hour longer with a
        /// clock that is wrong by the hour.
        /// </summary>
        private static void MoveLoggerClockOnAnHour()
        {
            // An upload string of a real-time record is built and sent to the logger through
            // RecordingLoggerComms as a loggerUpload on the direct port.
            valbeLia.ValbeLia header = new valbeLia.ValbeLia();
            serialComms.GCRUploadCommandStringBuilder builder = new serialComms.GCRUploadCommandStringBuilder(true);
            byte[] upload;
            // Init, Update and Terminate must run in that order, because position and count are
            // carried between them by ref and Terminate works out the final uploadLength.
            int position = builder.InitGCRUploadString(out upload, 2500);
            int count = 0;
            byte[] record;
            header.CreateUploadRealTimeByteArray(out record, 1);
            builder.UpdateGCRUploadString(upload, ref position, record, record.Length, ref count);
            int uploadLength;
            builder.TerminateGCRUploadString(0, 2, upload, 0, position, count, out uploadLength);
            // A null ErrorText means the upload went through.
            Assert.Null(new RecordingLoggerComms(RecordingLoggerComms.Command(loggercomms.CommsStateMachine.commsCommands.loggerUpload,
                Configuration.portType.directComPort, ""), upload, uploadLength).Run().ErrorText);
        }

        /// <summary>
        /// Answers the modal dialogs the window opens, in turn, as a user would.
        /// </summary>
        private sealed class DialogAnswers : IDisposable
        {
            /// <summary>
            /// Answers are used in the order given, one for each new modal dialog.
            /// </summary>
            private readonly Queue<Action<Form>> answers;
            /// <summary>
            /// Forms already handed to an answer are remembered, so a dialog that is still closing
            /// on the next tick is not answered twice.
            /// </summary>
            private readonly List<Form> answered = new List<Form>();
            /// <summary>
            /// A WinForms timer ticks on the UI thread only while messages are pumped, either in a
            /// dialog's modal loop or in Pump's DoEvents.
            /// </summary>
            private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            public string Unexpected = "";

            public DialogAnswers(params Action<Form>[] answerList)
            {
                answers = new Queue<Action<Form>>(answerList);
                timer.Interval = 50;
                timer.Tick += delegate
                {
                    // Picks the most recently opened visible modal form that has not been answered
                    // yet.
                    Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !answered.Contains(f));
                    if (dialog != null)
                    {
                        answered.Add(dialog);
                        if (answers.Count > 0)
                        {
                            // The answer runs on the UI thread inside the dialog's modal loop, and
                            // setting DialogResult there closes the dialog.
                            answers.Dequeue()(dialog);
                        }
                        else
                        {
                            Unexpected += dialog.GetType().Name + " " + dialog.Text + ";";
                            // A dialog with no answer left is noted and cancelled, so the test
                            // goes on instead of waiting for a user.
                            dialog.DialogResult = DialogResult.Cancel;
                        }
                    }
                };
                timer.Start();
            }

            /// <summary>
            /// The asserts run when the using block ends, so every answer must have been used and
            /// no extra dialog seen.
            /// </summary>
            public void Dispose()
            {
                timer.Dispose();
                Assert.Equal("", Unexpected);
                Assert.Empty(answers);
            }
        }

        [Fact]
        public void DownloadPutsTheChosenFilesInTheSiteFolderAndGraphsThem()
        {
            using (new StandInLogger(""))
            {
                Form1 form = ShowMainWindow();
                // Set after the window is built so this download opens the properties dialog that
                // the answer below expects.
                Configuration.GetInstance().GetConfiguration().CyvirelMode.displayDownloadDataProperties = 1;
                bool progressShown = false;
                using (new DialogAnswers(properties =>
                {
                    Assert.IsType<DownloadingDataFilePropertiesForm>(properties);
                    // Read while the properties dialog is open, in the middle of the download: the
                    // progress bar must be showing and the title must name the site.
                    progressShown = form.downloadProgressBar.Visible && form.downloadCommsTitleLabel.Text.Contains(Site);
                    // The digital file is left out.
                    long[] downloadCheck = (long[])Field(properties, "downloadCheck");
                    ((CustomListView.ListViewEx)Field(properties, "listViewExDownloadingDataProperties")).UpdateCellCheck(downloadCheck[1], false);
                    properties.DialogResult = DialogResult.OK;
                }))
                {
                    Download(form, Site, false);
                }
                Assert.True(progressShown);
                Assert.False(form.downloadProgressBar.Visible);
                string[] files = DataFiles();
                // With the digital file unchecked, only the pressure file is stored.
                Assert.Single(files);
                // Sixty one-minute samples make an hour of data.
                AssertPressureSignal(ReadData(files[0]), 60);
                Assert.True(File.Exists(Path.Combine(database, Site, Site + ".prl")));
                GraphTabPage graphPage = form.workTabControl.TabPages.OfType<GraphTabPage>().Single();
                Assert.Same(graphPage, form.workTabControl.SelectedTab);
                // After the download, the site node in the database tree holds exactly one child.
                Assert.Single(form.TabPageDatabase1.treeView1.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == Site).Nodes);
                form.Close();
            }
        }

        [Fact]
        public void IncrementalDownloadTakesOnlyTheDataAfterTheLastStoredSample()
        {
            using (StandInLogger standIn = new StandInLogger(""))
            {
                Form1 form = ShowMainWindow();
                Download(form, Site, false);
                // A first download with no stored data asks for everything from offset 0.
                Assert.Contains("data 0 0 all", standIn.Output);
                int stored = ReadData(DataFiles()[0]).data.Length;
                // Moving the logger's clock on makes about an hour of new samples to fetch.
                MoveLoggerClockOnAnHour();
                Download(form, Site, true);
                // Two-byte samples: the hour since the last stored one is asked for.
                AssertOnlyNewDataWasAsked(standIn, stored);
                form.Close();
            }
        }

        [Fact]
        public void LoggerTimeErrorIsIgnoredCorrectedOrAbortsTheDownload()
        {
            // The time-error dialog is switched on here because the logger's clock is moved an
            // hour away from the computer's below.
            Configuration.GetInstance().SetDisplayDataDnldTimeErrorDlg(true);
            using (new StandInLogger(""))
            {
                MoveLoggerClockOnAnHour();
                Form1 form = ShowMainWindow();
                DateTime now = DateTime.Now;
                foreach (DialogResult choice in new[] { DialogResult.Cancel, DialogResult.OK, DialogResult.Yes })
                {
                    // Removing the files each round makes every download a full one that writes a
                    // fresh file 0.
                    foreach (string file in DataFiles())
                    {
                        File.Delete(file);
                    }
                    using (new DialogAnswers(timeError =>
                    {
                        Assert.IsType<FormDownloadDataTimeError>(timeError);
                        timeError.DialogResult = choice;
                    }))
                    {
                        Download(form, Site, false);
                    }
                    if (choice == DialogResult.Cancel)
                    {
                        // Cancelling the time-error dialog stores nothing, and the status line
                        // says the download was aborted.
                        Assert.Empty(DataFiles());
                        Assert.Contains(WordFiles.Words.GetText((int)textIndex.Aborted), form.statusLabel.Text);
                        continue;
                    }
                    gcrdatabase.gcrDataFileInfo data = ReadData(DataFiles()[0]);
                    DateTime end = Time(data.dataStartTime).AddMinutes(data.data.Length);
                    // Ignored, the data keeps the logger's clock; corrected, the computer's.
                    double hoursAhead = choice == DialogResult.OK ? 1 : 0;
                    // The allowed error of 0.05 hours is three minutes either side.
                    Assert.InRange((end - now).TotalHours, hoursAhead - 0.05, hoursAhead + 0.05);
                }
                form.Close();
            }
        }

        [Fact]
        public void DownloadFailingHalfWayLeavesTheStoredFilesAsTheyWereAndSaysSo()
        {
            Form1 form = ShowMainWindow();
            using (new StandInLogger(""))
            {
                Download(form, Site, false);
            }
            string[] stored = DataFiles();
            // A full download stores two files, the pressure file sorting first.
            Assert.Equal(2, stored.Length);
            File.Delete(stored[0]);
            // The second file's bytes are kept so the test can show that the failed download did
            // not touch it.
            byte[] kept = File.ReadAllBytes(stored[1]);
            string message = null;
            // The headers and file 1's data come; file 2's data does not.
            using (StandInLogger standIn = new StandInLogger("failafter=7"))
            using (new DialogAnswers(box =>
            {
                message = box.Controls.Cast<Control>().Select(c => c.Text).Aggregate("", (a, b) => a + " " + b);
                box.DialogResult = DialogResult.OK;
            }))
            {
                Download(form, Site, false);
                Assert.Contains("data 0 0 all", standIn.Output);
            }
            // The deleted file is not brought back and the other file is still there.
            Assert.Equal(new[] { stored[1] }, DataFiles());
            // The remaining file must be unchanged byte for byte.
            Assert.Equal(kept, File.ReadAllBytes(stored[1]));
            // The status line must say the original values were restored and name the site.
            Assert.Contains(WordFiles.Words.GetText((int)textIndex.RestoreOriginalValues), form.statusLabel.Text);
            Assert.Contains(Site, form.statusLabel.Text);
            form.Close();
        }

        [Fact]
        public void RepeatDownloadTakesTheNewDataEveryPeriodUntilItsEnd()
        {
            using (StandInLogger standIn = new StandInLogger(""))
            {
                Form1 form = ShowMainWindow();
                System.Windows.Forms.Timer repeatTimer = (System.Windows.Forms.Timer)Field(form, "repeatDownloadTimer");
                using (new DialogAnswers(repeat =>
                {
                    ((NumericUpDown)Find(repeat, "repeatEveryUpDown")).Value = 1;
                    ((DateTimePicker)Find(repeat, "repeatUntilPicker")).Value = DateTime.Now.AddSeconds(61);
                    repeat.DialogResult = DialogResult.OK;
                }))
                {
                    // The final true asks for a repeating download, which opens the repeat dialog
                    // answered above.
                    form.DownloadData(null, EventArgs.Empty, database, Site, false, true);
                    Pump(() => !Downloading(form), "the first download ended");
                }
                // The repeat timer is running after the first download, and the status line shows
                // when the next one is due.
                Assert.True(repeatTimer.Enabled);
                Assert.Contains(WordFiles.Words.GetTextPrompt((int)textIndex.NextDownload), form.statusLabel.Text);
                int stored = ReadData(DataFiles()[0]).data.Length;

                // When it is due, the next download takes the new data and asks nothing, not even
                // about the logger's clock; the one after would be past the end.
                MoveLoggerClockOnAnHour();
                // With the time-error dialog on and no answers given, any dialog the repeat opens
                // is counted as unexpected and fails the test.
                Configuration.GetInstance().SetDisplayDataDnldTimeErrorDlg(true);
                using (new DialogAnswers())
                {
                    // Setting the due time to now makes the timer start the repeat on its next
                    // tick instead of after a full period.
                    SetField(form, "repeatDownloadNext", DateTime.Now);
                    Pump(() => Downloading(form), "the repeat started");
                    Pump(() => !Downloading(form), "the repeat ended");
                }
                AssertOnlyNewDataWasAsked(standIn, stored);
                // The timer stops once the next period would fall past the end time.
                Assert.False(repeatTimer.Enabled);
                form.Close();
            }
        }

        [Fact]
        public void RealTimeValuesShowTheLoggerChannels()
        {
            using (new StandInLogger(""))
            {
                Form1 form = ShowMainWindow();
                // From the site's Communications menu in the database tree.
                DatabaseTabPage page = form.TabPageDatabase1;
                TreeNode siteNode = page.treeView1.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == Site);
                // Calling the tree's mouse-click handler with a right click builds the site's
                // context menu, as a click on the site node would.
                page.TreeNodeMouseClickEventHandler(page.treeView1, new TreeNodeMouseClickEventArgs(siteNode, MouseButtons.Right, 1, 0, 0));
                MenuItem commsMenu = page.treeView1.ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == WordFiles.Words.GetText((int)textIndex.Communications));
                commsMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == WordFiles.Words.GetTextButton((int)textIndex.LoggerRealTimeValues)).PerformClick();
                // The window stores a logger header when the real-time values arrive.
                Pump(() => form.realTimeLoggerHeader != null, "the values came");
                Assert.Same(form.realTimeTabPage, form.workTabControl.SelectedTab);
                // The row is found by its label, the word for channel 2.
                ListViewItem pressure = form.realTimeListView.Items.Cast<ListViewItem>().Single(i => i.Text == WordFiles.Words.GetTextD((int)textIndex.Channeld, 2));
                long signal = LoggerStandIn.Program.Signal(0, DateTime.Now);
                // The raw reading in column 2 must match the signal value computed afterwards, or
                // be one below it.
                Assert.InRange(long.Parse(pressure.SubItems[2].Text), signal - 1, signal);
                // The raw reading and the displayed value, columns 2 and 3, must be the same
                // number.
                Assert.Equal(double.Parse(pressure.SubItems[2].Text), double.Parse(pressure.SubItems[3].Text));
                // It keeps reading until stopped.
                valbeLia.ValbeLia first = form.realTimeLoggerHeader;
                // Reading goes on until stopped, so a new header object soon replaces the first.
                Pump(() => form.realTimeLoggerHeader != first, "the values came again");
                form.Close();
            }
        }

        private static ListViewItem ChannelRow(Form1 form, int channel)
        {
            // StartsWith is used because a row's text may have more after the channel label, as
            // the PRV rows do.
            return form.realTimeListView.Items.Cast<ListViewItem>().Single(i => i.Text.StartsWith(WordFiles.Words.GetTextD((int)textIndex.Channeld, channel)));
        }

        [Fact]
        public void CalibrationAndReZeroOfAChannelAreUploadedAndShown()
        {
            using (new StandInLogger(""))
            {
                Form1 form = ShowMainWindow();
                form.DownloadInstantaneous(null, EventArgs.Empty, database, Site);
                Pump(() => form.realTimeLoggerHeader != null, "the values came");
                TabPage page = form.realTimeTabPage;
                // Header index 1 is the row labelled channel 2.
                int raw = form.realTimeLoggerHeader.loggerChannelHeaders[1].lastReading;

                // Two points: the raw reading 100 below now is zero, 500 above that is 50.
                ((ComboBox)Field(form, "calibrationChannelComboBox")).SelectedIndex = 1;
                // The first value is left as it is, and the comment above takes it as zero.
                NumericUpDown[] values = (NumericUpDown[])Field(form, "calibrationValueUpDowns");
                NumericUpDown[] raws = (NumericUpDown[])Field(form, "calibrationRawUpDowns");
                raws[0].Value = raw - 100;
                raws[1].Value = raw + 400;
                values[1].Value = 50;
                ((Button)Field(form, "calibrationUploadButton")).PerformClick();
                Pump(() => form.statusLabel.Text.Contains(WordFiles.Words.GetText((int)textIndex.CalibrationCompleted)), "the calibration was uploaded");
                valbeLia.GCRLoggerHardwareChannelHeaderStruct channel = form.realTimeLoggerHeader.loggerChannelHeaders[1];
                // The logger stores the first raw point as Y0 and the gap between the two raw
                // points as Y1: (raw + 400) minus (raw − 100) makes 500.
                Assert.Equal(2, channel.analogueCalibrationPointCount);
                Assert.Equal(raw - 100, channel.analogueCalibrationY0);
                Assert.Equal(500, channel.analogueCalibrationY1);
                Assert.Equal(50, channel.analogueCalibrationX1);
                // A reading near raw is (raw − (raw − 100)) × 50 / 500 = 10, and the range allows
                // the reading to drift by a count or two.
                Assert.InRange(double.Parse(ChannelRow(form, 2).SubItems[3].Text), 9.9, 10.2);

                // Re-zero: the reading now is the zero.
                int readingNow = form.realTimeLoggerHeader.loggerChannelHeaders[1].lastReading;
                ((Button)Field(form, "reZeroUploadButton")).PerformClick();
                Pump(() => form.statusLabel.Text.Contains(WordFiles.Words.GetText((int)textIndex.ReZeroCompleted)), "the re-zero was uploaded");
                channel = form.realTimeLoggerHeader.loggerChannelHeaders[1];
                // Re-zero moves only the zero point to the current reading, allowing one count of
                // drift, while the span of 500 is kept.
                Assert.InRange(channel.analogueCalibrationY0, readingNow, readingNow + 1);
                Assert.Equal(500, channel.analogueCalibrationY1);
                // With the zero at the current reading, the value shown is close to 0.
                Assert.InRange(double.Parse(ChannelRow(form, 2).SubItems[3].Text), -0.2, 0.2);
                form.Close();
            }
        }

        [Fact]
        public void PRVValuesShowTheControllerAndTheTargetPressureIsUpdated()
        {
            using (StandInLogger standIn = new StandInLogger(""))
            {
                Form1 form = ShowMainWindow();
                form.DownloadInstantaneous(null, EventArgs.Empty, database, Site);
                Pump(() => form.realTimeLoggerHeader != null, "the values came");
                ((Button)Field(form, "prvButton")).PerformClick();
                // The PRV button makes the window read the controller too, and it stores a
                // controller header when the values arrive.
                Pump(() => form.realTimeControllerHeader != null, "the controller values came");
                // Once the controller values are read, channel 2 is labelled as outlet pressure
                // and channel 1 as flow.
                Assert.Contains(WordFiles.Words.GetText((int)textIndex.OutletPressure), ChannelRow(form, 2).Text);
                Assert.Contains(WordFiles.Words.GetText((int)textIndex.Flow), ChannelRow(form, 1).Text);

                ((NumericUpDown)Field(form, "prvTargetPressureUpDown")).Value = 35.0m;
                ((Button)Field(form, "prvUpdateButton")).PerformClick();
                ushort target = 0;
                // The target comes back in tenths, so 35.0 is stored as 350, and the loop re-reads
                // it until the upload has taken effect.
                Pump(() => { form.realTimeControllerHeader.GetTargetFMPressure(out target); return target == 350; }, "the target pressure was updated");
                Assert.Contains("upload 269", standIn.Output);
                ListViewItem targetRow = form.realTimeListView.Items.Cast<ListViewItem>().Single(i => i.Text.EndsWith(WordFiles.Words.GetText((int)textIndex.TargetPressure)));
                // The target row shows the value back with one decimal place.
                Assert.Equal("35.0", targetRow.SubItems[3].Text);
                form.Close();
            }
        }

        private void SetSimNumber(string simNumber)
        {
            // The SIM number is saved in the site's own folder, and the GPRS request file's name
            // below is built from it.
            LocationConfigurationStore.LocationConfiguration location = new LocationConfigurationStore.LocationConfiguration(Site, database + "\\" + Site);
            location.TelNumbers.SimNumber = simNumber;
            Assert.True(location.SaveLocationConfiguration());
        }

        [Fact]
        public void GPRSDataRequestIsQueuedInTheRequestLine()
        {
            SetSimNumber("07700900123");
            Form1 form = ShowMainWindow();
            using (new DialogAnswers(requestForm =>
            {
                CheckedListBox files = (CheckedListBox)Find(requestForm, "checkedListBoxFiles");
                // Files 0 and 2 are ticked, which gives the two entries expected below with file
                // numbers 0000 and 0002.
                files.SetItemChecked(0, true);
                files.SetItemChecked(2, true);
                ((Button)Find(requestForm, "buttonOK")).PerformClick();
            }))
            {
                form.RequestGPRSData(database, Site);
            }
            string logger, controller, telemetry, request;
            new GPRSFTPFileManager.GPRSFTPFileManager().ReadFTPUploadFile(Path.Combine(database, "CyviRel_FTPUpload", "config07700900123_A.txt"),
                out logger, out controller, out telemetry, out request);
            // Per file: command 521 (by time), 10 bytes, FTP 1, the file, the start a day ago at
            // midnight (UTC), 1440 minutes; then the checksum.
            DateTime start = DateTime.UtcNow.Date.AddDays(-1);
            // The time has the same order as the Time helper, seconds first and year last, each
            // byte as two hex digits; seconds, minutes and hours are zero for midnight.
            string time = string.Format("{0:X2}{1:X2}{2:X2}{3:X2}{4:X2}{5:X2}", 0, 0, 0, start.Day, start.Month, start.Year % 100);
            Assert.StartsWith("R" + "09020A00" + "0000" + time + "A005" + "09020A00" + "0002" + time + "A005", request);
            // Length 59 is the leading "R", two entries of 14 bytes at two hex digits each, and a
            // two-digit checksum; each entry is 4 + 2 + 6 + 2 bytes.
            Assert.Equal(1 + 2 * 14 * 2 + 2, request.Length);
            form.Close();
        }

        [Fact]
        public void SMSDataUpdateRequestIsLeftForTheDataCollector()
        {
            SetSimNumber("+447700900123");
            Form1 form = ShowMainWindow();
            form.SendSMSDataUpdateRequest(database, Site);
            // Exactly one upload file must be written, and its name holds the number and the
            // instruction.
            string file = Directory.GetFiles(Path.Combine(database, "CyviRel_SMSUpload")).Single();
            string number;
            byte instruction;
            Assert.True(new SMSFileManager.SMSFileManager().DecodeSMSUploadFilename(Path.GetFileName(file), out number, out instruction));
            Assert.Equal("+447700900123", number);
            // Instruction 4: the collector sends it as an 8-bit message.
            Assert.Equal(4, instruction);
            // Request_Data (32), one byte 0, and the checksum making the sum 0.
            Assert.Equal("2000010000DF", File.ReadAllLines(file)[0]);
            form.Close();
        }

        /// <summary>
        /// A Python SMTP sink: it listens on a free loopback port, prints that port, takes one
        /// connection and writes every line it receives to the file named by its first argument. It
        /// replies 250 to most commands, 354 to DATA and 250 at the lone dot, and exits at QUIT. It
        /// waits 60 seconds for the connection and 30 seconds for each read.
        /// </summary>
        private const string SmtpSink = @"
import socket, sys
server = socket.socket()
server.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
server.bind(('127.0.0.1', 0))
server.listen(1)
server.settimeout(60)
print(server.getsockname()[1], flush=True)
connection, _ = server.accept()
connection.settimeout(30)
out = open(sys.argv[1], 'w')
def send(text):
    connection.sendall((text + '\r\n').encode())
send('220 sink')
data = False
buffer = b''
while True:
    chunk = connection.recv(4096)
    if not chunk:
        break
    buffer += chunk
    while b'\r\n' in buffer:
        line, buffer = buffer.split(b'\r\n', 1)
        text = line.decode('latin-1')
        out.write(text + '\n')
        out.flush()
        if data:
            if text == '.':
                data = False
                send('250 queued')
            continue
        verb = text[:4].upper()
        if verb == 'EHLO':
            send('250 sink')
        elif verb == 'DATA':
            data = True
            send('354 go on')
        elif verb == 'QUIT':
            send('221 bye')
            connection.close()
            sys.exit(0)
        else:
            send('250 ok')
";

        [Fact]
        public void EmailTestSendsThroughTheConfiguredServer()
        {
            string folder = TestSettings.NewFolder();
            string script = Path.Combine(folder, "sink.py");
            string received = Path.Combine(folder, "received.txt");
            File.WriteAllText(script, SmtpSink);
            // The test needs python3 on the PATH, and standard output is redirected so the port
            // the sink prints can be read.
            ProcessStartInfo start = new ProcessStartInfo("python3", script + " " + received);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            using (Process sink = Process.Start(start))
            {
                // The first line the sink writes is the port it bound to, so the mail settings can
                // point at it.
                int port = int.Parse(sink.StandardOutput.ReadLine());
                Configuration configuration = Configuration.GetInstance();
                configuration.SetEmailHost("127.0.0.1");
                configuration.SetEmailPort(port);
                // SSL is turned off because the sink talks plain SMTP.
                configuration.SetEmailSSL(false);
                configuration.SetEmailFrom("cyvirel@sender.example");
                Form1 form = ShowMainWindow();
                using (new DialogAnswers(emailTest =>
                {
                    Find(emailTest, "toAddressTextBox").Text = "engineer@receiver.example";
                    ((Button)Find(emailTest, "testButton")).PerformClick();
                    // The test button sends the mail before the dialog is cancelled, since the
                    // answer runs inside the dialog's modal loop.
                    emailTest.DialogResult = DialogResult.Cancel;
                }))
                {
                    form.DisplayEmailTest();
                }
                // The sink exits only after QUIT, or when its timeouts run out, so the wait shows
                // whether the mail session ended.
                Assert.True(sink.WaitForExit(30000));
                string mail = File.ReadAllText(received);
                // The captured session must include the recipient typed into the dialog and the
                // test subject.
                Assert.Contains("RCPT TO:<engineer@receiver.example>", mail);
                Assert.Contains("Subject: CyviRel Test", mail);
                form.Close();
            }
        }
    }
}
