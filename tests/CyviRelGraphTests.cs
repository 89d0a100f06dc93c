/*
 * End-to-end xUnit tests of the cyviRel main window and its graph, report, compare, correlation,
 * pipe-test, export and print features. Each test first builds a fresh database folder of sites
 * and XML data files with NewDatabase and WriteDataFile. OnShownMainWindow then runs a real Form1
 * message loop and executes the checks inside its Shown handler. Calls that open modal dialogs are
 * wrapped in a using block of Answers, whose UI timer fills in and clicks each dialog in turn.
 * Private fields and methods are reached through reflection. The configuration, word and unit
 * singletons, and the clipboard, are shared by every test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Xunit;
using cyviRel;
using norvetor;

namespace Tests
{
    /// <summary>
    /// xUnit runs classes of the same named collection one after another rather than in parallel,
    /// so two tests never drive the shared singletons, clipboard and message loop at once.
    /// </summary>
    [Collection("CyviRel main window")]
    public class CyviRelGraphTests
    {
        /// <summary>
        /// The order runs seconds, minutes, hours, day, month, year, the same order PickerTime
        /// reads back from TicksToTimeArraySMHDMY.
        /// </summary>
        internal static readonly int[] Start = { 0, 0, 0, 9, 3, 2024 };   // 00:00:00 09/03/2024

        // A data file of the site (pressure unless said): channel 1, file 1, average, one sample every rateSeconds.
        internal static string WriteDataFile(string database, string site, int rateSeconds, double[] values)
        {
            // Pressure is the default channel type, so the analogue calibration path applies
            // unless a caller passes another type.
            return WriteDataFile(database, site, rateSeconds, values, valbeLia.HardwareChannelType.Pressure);
        }

        internal static string WriteDataFile(string database, string site, int rateSeconds, double[] values, valbeLia.HardwareChannelType type)
        {
            // The logger identity is fixed and every calibration factor is 1. The value checks
            // rely on stored samples coming back as written: for example, Ramp(i * 0.5) reads 2.5
            // at index 5.
            gcrdatabase.gcrDataFileInfo data = new gcrdatabase.gcrDataFileInfo();
            data.loggerType = "GCR";
            data.loggerSerial = "1234";
            data.locationName = site;
            data.hardwareChannelType = type;
            data.telNumber = "";
            data.unitSensorCode = 1;
            data.userUnitSensorCode = 1;
            data.unitSensorName = "Pressure";
            data.userUnitSensorName = "Pressure";
            data.loggingMode = (int)valbeLia.LoggingModes.Average;
            data.loggingModeName = "Average";
            data.analogueCalibrationX = new ushort[5];
            data.analogueCalibrationY = new ushort[5];
            data.loggerCalX = 1;
            data.loggerCalY = 1;
            data.transducer.analogX = 1;
            data.transducer.analogY = 1;
            data.userTransducer.analogX = 1;
            data.userTransducer.analogY = 1;
            // Each record gets its own copy of Start, so nothing written into this record's time
            // arrays reaches the shared array or the other time array.
            data.recordStartTime = (int[])Start.Clone();
            data.dataStartTime = (int[])Start.Clone();
            data.loggingRate = rateSeconds;
            data.sampleRate = rateSeconds;
            data.data = values;
            // One flag word per sample, all zero.
            data.flags = new ushort[values.Length];
            data.dataLength = values.Length;
            // The site folder is created here as well, so a file can be written for a site even
            // when NewDatabase did not list it.
            Directory.CreateDirectory(Path.Combine(database, site));
            // The name is derived from the site, the Start time, channel 1, the logging mode and
            // the rate. The path is joined with a backslash, the same form the tests use later for
            // paths under the database.
            string name = gcrdatabase.GCRDatabase.CreateDataFilename(site, 0, Start, 1, data.loggingMode, 0, (double)rateSeconds);
            string file = database + "\\" + site + "\\" + name;
            // A failed write stops the test here, before any window is started.
            Assert.True(gcrdatabase.GCRDatabase.CreateGCRXMLDataFile(file, data));
            return file;
        }

        // Settings as Program.Main leaves them, the main database a new folder holding the sites.
        internal static string NewDatabase(params string[] sites)
        {
            string home = TestSettings.Home;
            // The word file is written from the embedded resource only when it does not already
            // exist; the five XML configs below are overwritten on every call.
            byte[] words = (byte[])new ResourceManager("cyviRel.Properties.Resources", typeof(Form1).Assembly).GetObject("CyviRelWordsXML");
            Settings.SettingsManager.CreateBinConfigFileIfNotExisted("CyviRelWordsXML.eng", words);
            // Rewriting these configs on every call returns each test to the resource defaults,
            // whatever an earlier test saved.
            foreach (string name in new[] { "Units", "DefaultUnits", "GraphConfig", "ReportsConfig", "Layout" })
            {
                string text = (string)new ResourceManager("cyviRel.Properties.Resources", typeof(Form1).Assembly).GetObject(name);
                File.WriteAllText(Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, name + ".xml"), text);
            }
            WordFiles.Words.SetWordFileName("CyviRelWordsXML");
            // The word file is named first and then loaded, so WordFiles.Words.GetText in the
            // pipe-test check can resolve word numbers.
            WordFiles.Words.GetInstance().LoadWords(false);
            // the units are loaded once, perhaps by an earlier test before these files were there
            UnitStore.Units.SetUnitsFileName("units.xml");
            // Invokes the non-public, parameterless LoadUnits instance method on the singleton, so
            // the units are read again from the units.xml just written.
            typeof(UnitStore.Units).GetMethod("LoadUnits", BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(UnitStore.Units.GetInstance(), null);

            string database = TestSettings.NewFolder();
            // Each site becomes an expanded Site element whose id is the site name inserted
            // verbatim. The folder created for it must carry the same name.
            string tree = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<DatabaseTree>\n";
            foreach (string site in sites)
            {
                Directory.CreateDirectory(Path.Combine(database, site));
                tree += "    <Site id=\"" + site + "\" expanded=\"True\" />\n";
            }
            File.WriteAllText(Path.Combine(database, "DatabaseTree.xml"), tree + "</DatabaseTree>\n");

            // Only the first database points at the new folder; the second is a separate empty
            // folder.
            ConfigurationStore.Configuration configuration = ConfigurationStore.Configuration.GetInstance();
            configuration.SetDatabaseName1("Main");
            configuration.SetDatabasePath1(database);
            configuration.SetDatabaseName2("Secondary");
            configuration.SetDatabasePath2(TestSettings.NewFolder());
            configuration.GetConfiguration().QuickStart.alwaysShow = false;
            // Graph file selection is set to byFile.
            configuration.SetGraphFileSelectionMode(ConfigurationStore.Configuration.DataSelectionMethod.byFile);
            // Saved to disk before OnShownMainWindow constructs any Form1.
            configuration.SaveGeneralConfiguration();
            return database;
        }

        // Runs the main window and the check once it is shown.
        internal static void OnShownMainWindow(Action<Form1> check)
        {
            // Application.Run blocks until the form closes. The check therefore runs on the UI
            // thread inside Shown, and closing the form is what ends the loop.
            Form1 form = new Form1();
            Exception failure = null;
            // Any exception from the check is held rather than left to escape the event handler.
            // The form is then closed either way, so the loop always ends.
            form.Shown += (s, e) =>
            {
                try
                {
                    check(form);
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                form.Close();
            };
            Application.Run(form);
            form.Dispose();
            // The held failure is rethrown as the inner exception only after the form is disposed,
            // so the next test starts with no window left open.
            if (failure != null)
            {
                throw new Exception("main window check failed", failure);
            }
        }
            private static object Field(object owner, string name)
        {
            // Looks up an instance field, public or not, on the runtime type of the owner. Tests
            // use it to reach designer controls and private report arrays by name; an unknown name
            // gives a null field and a NullReferenceException.
            return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        /// <summary>
        /// Clicks a dialog button found by its field name, raising its Click handlers as a user
        /// click would.
        /// </summary>
        private static void Click(Form dialog, string button)
        {
            ((Button)Field(dialog, button)).PerformClick();
        }

        // Answers the next modal dialogs in turn, as a user would; any further one is cancelled and fails the test.
        private sealed class Answers : IDisposable
        {
            /// <summary>
            /// Answers are consumed first to last, one for each modal dialog that appears. An empty
            /// queue means any dialog at all is unexpected.
            /// </summary>
            private readonly Queue<Action<Form>> answers;
            /// <summary>
            /// Holds the dialogs already handled. A dialog can stay open and visible for a few
            /// ticks after its answer, so this keeps it from taking a second answer.
            /// </summary>
            private readonly List<Form> answered = new List<Form>();
            private string unexpected = "";
            /// <summary>
            /// This is the Windows Forms timer, so its ticks run on the UI thread. They keep
            /// arriving while a modal dialog runs its own loop inside the blocked call under test.
            /// </summary>
            private readonly Timer timer = new Timer();

            public Answers(params Action<Form>[] answers)
            {
                this.answers = new Queue<Action<Form>>(answers);
                timer.Interval = 50;
                timer.Tick += (s, e) =>
                {
                    // LastOrDefault picks the most recently opened modal, visible, unanswered
                    // form, which is the innermost dialog when dialogs nest.
                    Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !answered.Contains(f));
                    if (dialog != null && this.answers.Count > 0)
                    {
                        answered.Add(dialog);
                        // The answer runs inside the tick. An answer that itself opens a dialog
                        // would block further ticks, which is why the derive test posts its clicks
                        // with BeginInvoke.
                        this.answers.Dequeue()(dialog);
                    }
                    else if (dialog != null)
                    {
                        answered.Add(dialog);
                        unexpected += dialog.Text + " ";
                        // Setting DialogResult on a modal form closes it, so an unexpected dialog
                        // cannot leave the call under test hanging. Its title is recorded to fail
                        // the test at Dispose.
                        dialog.DialogResult = DialogResult.Cancel;
                    }
                };
                timer.Start();
            }

            /// <summary>
            /// The instance must be created before the call that shows the dialog and disposed
            /// after it returns, as the using blocks do.
            /// </summary>
            public void Dispose()
            {
                timer.Stop();
                timer.Dispose();
                // Fails if any queued answer never found its dialog, or if an unexpected dialog
                // was cancelled.
                Assert.Empty(answers);
                Assert.Equal("", unexpected);
            }
        }

        private static double[] Ramp(int count, Func<int, double> value)
        {
            // Sample i gets value(i); for example, Ramp(3, i => 100 - i) gives 100, 99, 98.
            return Enumerable.Range(0, count).Select(value).ToArray();
        }

        private static GraphViewTabPage GraphPage(Form1 form)
        {
            // Casts the page in front, so it throws InvalidCastException if a compare, correlation
            // or pipe-test page is selected.
            return ((GraphTabPage)form.workTabControl.SelectedTab).graphViewTabPage;
        }

        private static float Value(NorveTorData data, long index)
        {
            // Reads the y value of the sample at that index in the graph data.
            return data.GetGraphDataValue(index).yValue;
        }

        [Fact]
        public void FilesOpenFromTheDatabaseByFileByTimeAsUserFileAndAsSli()
        {
            // 192 samples of 900 seconds each cover two days per site.
            string db = NewDatabase("North", "South");
            string north = WriteDataFile(db, "North", 900, Ramp(192, i => i * 0.5));
            string south = WriteDataFile(db, "South", 900, Ramp(192, i => 100 - i));
            OnShownMainWindow(form =>
            {
                // C1: the files of one recording share the graph page in front
                form.LoadDataFile("north", north, db, "North");
                form.LoadDataFile("south", south, db, "South");
                // Both files land on the one page in front; LoadDataFile made no second tab.
                Assert.Single(form.workTabControl.TabPages.Cast<TabPage>());
                DataGraph graph = GraphPage(form).dataGraph;
                // North sample 5 is 5 * 0.5 = 2.5, and South sample 5 is 100 - 5 = 95.
                Assert.Equal(2.5f, Value(graph.GetGraphData(0), 5));
                Assert.Equal(95f, Value(graph.GetGraphData(1), 5));

                // C2: the last day of the file on a new page
                form.CreateGraphTabPage();
                cyviRel.Configurations.DataPeriodSelection period = new cyviRel.Configurations.DataPeriodSelection();
                period.DataSelectionMode = ConfigurationStore.Configuration.DataSelectionMethod.lastDaysFromEndOfFile;
                period.DataSelectionDayCount = 1;
                // Only the last day of the file is selected: 86400 / 900 = 96 samples.
                form.LoadDataFileByTime("north", north, db, "North", period);
                NorveTorData lastDay = GraphPage(form).GetCurrentGraphData();
                // The length is allowed one sample either way, so either boundary may be included.
                Assert.InRange(lastDay.graphData.dataInfo.length, 95, 97);
                // The last sample of the file is index 191, and 191 * 0.5 = 95.5.
                Assert.Equal(95.5f, Value(lastDay, lastDay.graphData.dataInfo.length - 1));

                // C3: a user file written by the export
                long sample = 900 * timeConvert.TimeCoversions.tickSecond;
                // The user file sits beside the North data file, with the same name and a .usr
                // extension.
                string user = db + "\\North\\" + Path.GetFileName(north).Replace(".xml", ".usr");
                // The four values start at the start time of the last-day selection.
                Assert.True(new exportdata.ExportData().ExportXMLDataType(user, "North", new float[] { 7, 8, 9, 10 }, new ushort[4], "", lastDay.graphData.dataInfo.startTimeUTCTicks, 0, 4, sample, 1, "Pressure", 0, false, 0, 0));
                form.CreateGraphTabPage();
                form.LoadSYBEVANUserDataFile("user", user, db, "North");
                Assert.Equal(new float[] { 7, 8, 9, 10 }, Enumerable.Range(0, 4).Select(i => Value(GraphPage(form).GetCurrentGraphData(), i)));

                // C4: an SLI file imported on the graph page
                string sli = Path.Combine(TestSettings.NewFolder(), "north.sli");
                Assert.True(new exportdata.ExportData().ExportSLIData(sli, "North", new float[] { 1.5f, 2.5f, 3.5f }, lastDay.graphData.dataInfo.startTimeUTCTicks, 0, 3, sample, 1));
                GraphTabPage sliPage = form.CreateGraphTabPage();
                Assert.True(sliPage.graphViewTabPage.LoadSLIDataFile(sli));
                // Index 2 is the third exported value, 3.5.
                Assert.Equal(3.5f, Value(sliPage.graphViewTabPage.GetCurrentGraphData(), 2));
            });
        }
            private static DateTime PickerTime(long ticks)
        {
            int[] time = new int[6];
            // The array comes back in seconds-to-year order, so index 5 is the year and index 0
            // the seconds.
            timeConvert.TimeCoversions.TicksToTimeArraySMHDMY(ticks, time);
            return new DateTime(time[5], time[4], time[3], time[2], time[1], time[0]);
        }

        /// <summary>
        /// Both pickers of a pair are given the same full moment.
        /// </summary>
        private static void SetPickers(Form dialog, string timePicker, string datePicker, long ticks)
        {
            ((DateTimePicker)Field(dialog, timePicker)).Value = PickerTime(ticks);
            ((DateTimePicker)Field(dialog, datePicker)).Value = PickerTime(ticks);
        }

        [Fact]
        public void GraphTypeZoomToAPeriodAndTextSavedWithTheFileThenTheGraphRemoved()
        {
            string db = NewDatabase("North");
            // 96 samples at 900 seconds make one day, with the value equal to the index.
            string north = WriteDataFile(db, "North", 900, Ramp(96, i => i));
            long sample = 900 * timeConvert.TimeCoversions.tickSecond;
            long hour = 3600 * timeConvert.TimeCoversions.tickSecond;
            OnShownMainWindow(form =>
            {
                form.LoadDataFile("north", north, db, "North");
                DataGraph graph = GraphPage(form).dataGraph;
                NorveTorData data = GraphPage(form).GetCurrentGraphData();
                // The zoom times are measured from one sample interval before the first sample.
                long start = data.graphData.dataInfo.startTimeUTCTicks - sample;

                graph.SetCurrentGraphType(NorveTorData.GraphLineType.Bar);
                // The type set on the graph is read back from the same data object.
                Assert.Equal(NorveTorData.GraphLineType.Bar, data.graphData.graphLineType);

                // C6: zoom to 02:00 - 06:00
                using (new Answers(d => { SetPickers(d, "dateTimePickerStartTime", "dateTimePickerStartDate", start + 2 * hour); SetPickers(d, "dateTimePickerEndTime", "dateTimePickerEndDate", start + 6 * hour); Click(d, "buttonOK"); }))
                {
                    form.DisplayZoomTimePeriodSelect();
                }
                // The visible bounds may sit up to one sample interval either side of the
                // requested times.
                Assert.InRange(graph.mGraphSize.visibleTimeMin, start + 2 * hour - sample, start + 2 * hour + sample);
                Assert.InRange(graph.mGraphSize.visibleTimeMax, start + 6 * hour - sample, start + 6 * hour + sample);

                // C5: a point text, saved into the site's text file as the graph is removed
                GraphTextStruct text = new GraphTextStruct();
                text.text = "valve closed";
                text.isPointText = true;
                // The point is the fifth sample. The reload below must map this time back to
                // pointTextIndex 4.
                text.pointTime = data.graphData.dataInfo.startTimeUTCTicks + 4 * sample;
                text.regionXCentreTime = text.pointTime + hour;
                text.regionYCentreValue = 50f;
                text.regionWidth = 80;
                text.regionHeight = 20;
                data.graphData.graphText.Add(text);
                // The text was added directly to the list, so the flag is set by hand. Removing
                // the graph then asks whether to save, and the answer below is Yes.
                data.TextUpdated = true;
                using (new Answers(d => d.DialogResult = DialogResult.Yes))
                {
                    form.RemoveCurrentGraph();
                }
                Assert.Null(GraphPage(form).GetCurrentGraphData());
                // The site's text file must exist after removal; the two zero arguments match
                // those given to CreateDataFilename.
                Assert.True(File.Exists(gcrdatabase.GCRDatabase.CreateDataTextFileName(Path.Combine(db, "North"), "North", 0, 0)));

                // Loading the same file again reads the text back from that file.
                form.LoadDataFile("north", north, db, "North");
                GraphTextStruct loaded = GraphPage(form).GetCurrentGraphData().graphData.graphText[0];
                Assert.Equal("valve closed", loaded.text);
                Assert.True(loaded.isPointText);
                Assert.Equal(4, loaded.pointTextIndex);
            });
        }

        [Fact]
        public void TimingAndDigitalAnalogueAnd420mACalibrationAreAppliedToTheSamples()
        {
            // One site each for the digital, pressure and 4-20 mA channel types, all holding
            // Ramp(i).
            string db = NewDatabase("Meter", "Pressure", "Current");
            string meter = WriteDataFile(db, "Meter", 900, Ramp(96, i => i), valbeLia.HardwareChannelType.Digital);
            string pressure = WriteDataFile(db, "Pressure", 900, Ramp(96, i => i), valbeLia.HardwareChannelType.Pressure);
            string current = WriteDataFile(db, "Current", 900, Ramp(96, i => i), valbeLia.HardwareChannelType.mA420);
            OnShownMainWindow(form =>
            {
                // C7: the sample interval 15 to 30 minutes, the start an hour later
                form.LoadDataFile("pressure", pressure, db, "Pressure");
                NorveTorData data = GraphPage(form).GetCurrentGraphData();
                long start = data.graphData.dataInfo.startTimeUTCTicks;
                long hour = 3600 * timeConvert.TimeCoversions.tickSecond;
                using (new Answers(d =>
                {
                    ((DateTimePicker)Field(d, "dateTimePickerSampleRate")).Value = new DateTime(2000, 1, 1, 0, 30, 0);
                    // The start picker is set to the first sample time minus 15 minutes plus one
                    // hour, that is 45 minutes later than before.
                    SetPickers(d, "dateTimePickerStartTime", "dateTimePickerStartDate", start - 15 * 60 * timeConvert.TimeCoversions.tickSecond + hour);
                    Click(d, "buttonOK");
                }))
                {
                    form.DisplayCurrentGraphTimeProperties();
                }
                Assert.Equal(30 * 60 * timeConvert.TimeCoversions.tickSecond, data.graphData.dataInfo.sampleTimeTicks);
                // The resulting start is the picker time plus the new 30-minute interval: the
                // original start + 45 minutes + 30 minutes.
                Assert.Equal(start - 15 * 60 * timeConvert.TimeCoversions.tickSecond + hour + 30 * 60 * timeConvert.TimeCoversions.tickSecond, data.graphData.dataInfo.startTimeUTCTicks);

                // C8 analogue: value = raw * Y / X + offset; Save writes it into the file
                form.CreateGraphTabPage();
                // A fresh copy of the file on a new page, so the timing change above does not
                // affect the calibration check.
                form.LoadDataFile("pressure", pressure, db, "Pressure");
                data = GraphPage(form).GetCurrentGraphData();
                using (new Answers(d => { ((TextBox)Field(d, "textBoxCalX")).Text = "2"; ((TextBox)Field(d, "textBoxCalY")).Text = "3"; ((TextBox)Field(d, "textBoxOffset")).Text = "1"; Click(d, "buttonSave"); }))
                {
                    form.DisplayCurrentGraphCalibrationProperties();
                }
                // Raw 10 with X = 2, Y = 3 and offset 1 gives 10 * 3 / 2 + 1 = 16, compared to 3
                // decimal places.
                Assert.Equal(10 * 1.5f + 1, Value(data, 10), 3);
                gcrdatabase.gcrDataFileInfo[] saved;
                // Save rather than OK, and the file on disk now holds the user transducer factors.
                Assert.True(gcrdatabase.GCRDatabase.ReadGCRDataFile(pressure, out saved, false));
                Assert.Equal(2, saved[0].userTransducer.analogX);
                Assert.Equal(3, saved[0].userTransducer.analogY);

                // C8 digital: value = pulses * units per pulse + offset
                form.CreateGraphTabPage();
                form.LoadDataFile("meter", meter, db, "Meter");
                data = GraphPage(form).GetCurrentGraphData();
                using (new Answers(d => { ((TextBox)Field(d, "textBoxUnitsPulse")).Text = "2.5"; ((TextBox)Field(d, "textBoxOffset")).Text = "0"; Click(d, "buttonOK"); }))
                {
                    form.DisplayCurrentGraphCalibrationProperties();
                }
                // 10 pulses at 2.5 units per pulse with offset 0 gives 25.
                Assert.Equal(10 * 2.5f, Value(data, 10), 3);

                // C8 4-20 mA: raw 0..100 spans 0..10 units
                form.CreateGraphTabPage();
                form.LoadDataFile("current", current, db, "Current");
                data = GraphPage(form).GetCurrentGraphData();
                using (new Answers(d =>
                {
                    ((TextBox)Field(d, "textBoxmAmVRawLow")).Text = "0";
                    ((TextBox)Field(d, "textBoxmAmVRawHigh")).Text = "100";
                    ((TextBox)Field(d, "textBoxmAmVEngUnitsLow")).Text = "0";
                    ((TextBox)Field(d, "textBoxmAmVEngUnitsHigh")).Text = "10";
                    Click(d, "buttonOK");
                }))
                {
                    form.DisplayCurrentGraphCalibrationProperties();
                }
                // Raw 40 within 0..100 maps linearly onto 0..10 units, giving 4.
                Assert.Equal(4f, Value(data, 40), 3);
            });
        }

        [Fact]
        public void DerivedGraphFromGraphsAndValuesWithEachOperation()
        {
            string db = NewDatabase("North", "South");
            string north = WriteDataFile(db, "North", 900, Ramp(96, i => i));
            string south = WriteDataFile(db, "South", 900, Ramp(96, i => 100 - i));
            OnShownMainWindow(form =>
            {
                form.LoadDataFile("north", north, db, "North");
                form.LoadDataFile("south", south, db, "South");
                // Picks graph number graph and operator number operation in one item dialog, then
                // confirms it. Operator 0 is addition and 2 is multiplication, the same order as
                // the expected array below.
                Action<Form, int, int> graphItem = (d, graph, operation) =>
                {
                    ((ComboBox)Field(d, "comboBoxGraphSelect")).SelectedIndex = graph;
                    ((ComboBox)Field(d, "comboBoxOperator")).SelectedIndex = operation;
                    Click(d, "okButton");
                };
                // C9: ([north] + [south]) * 2 on the graph page in front
                using (new Answers(
                    // queued, so the next dialogs are answered while this one waits for them
                    d => d.BeginInvoke((Action)(() => { Click(d, "buttonGraph"); Click(d, "buttonGraph"); Click(d, "buttonValue"); Click(d, "okButton"); })),
                    d => graphItem(d, 0, 0),
                    d => graphItem(d, 1, 0),
                    d => { ((NumericUpDown)Field(d, "numericUpDownValue")).Value = 2; ((ComboBox)Field(d, "comboBoxOperator")).SelectedIndex = 2; Click(d, "okButton"); }))
                {
                    form.DisplayDeriveGraph();
                }
                NorveTorData derived = GraphPage(form).GetCurrentGraphData();
                Assert.Equal(NorveTorData.GraphDataSource.DerivedUnitData, derived.graphData.dataSource);
                // North i plus South 100 - i always makes 100, times 2 gives 200 at every index.
                Assert.Equal(new float[] { 200, 200, 200 }, new[] { 0, 50, 95 }.Select(i => Value(derived, i)));

                // OK on an empty list derives nothing
                using (new Answers(d => Click(d, "okButton")))
                {
                    form.DisplayDeriveGraph();
                }
                // Only North, South and the first derived graph exist among the first ten slots.
                Assert.Equal(3, Enumerable.Range(0, 10).Count(g => GraphPage(form).dataGraph.GetGraphData(g) != null));

                // each operation, graph with graph and graph with value
                Form1 parent = form;
                // The derive form is built directly, so its combine and constant methods can be
                // called without showing it.
                FormDeriveGraph derive = new FormDeriveGraph(ref parent);
                NorveTorData a = GraphPage(form).dataGraph.GetGraphData(0);
                NorveTorData b = GraphPage(form).dataGraph.GetGraphData(1);
                // At index 10 North is 10 and South is 90; the entries are add, subtract, multiply
                // and divide, in mode order 0 to 3.
                float[] expected = { 10 + 90, 10 - 90, 10 * 90, 10f / 90 };
                for (int operation = 0; operation < 4; operation++)
                {
                    NorveTorData result;
                    derive.DeriveGraphDataCombine(out result, ref a, ref b, (GraphViewTabPage.DeriveGraphDataMode)operation);
                    Assert.Equal(expected[operation], Value(result, 10), 3);
                    // The constant 4 is applied with the same mode to the combined result; for
                    // example, mode 2 gives 900 * 4 = 3600.
                    derive.DeriveGraphDataApplyConstant(ref result, 4, (GraphViewTabPage.DeriveGraphDataMode)operation);
                    float[] withValue = { expected[operation] + 4, expected[operation] - 4, expected[operation] * 4, expected[operation] / 4 };
                    Assert.Equal(withValue[operation], Value(result, 10), 3);
                }
                derive.Dispose();
            });
        }

        [Fact]
        public void CopyMapAndReportsOfTheGraphPage()
        {
            string db = NewDatabase("North");
            // two days: peaks and troughs mid-day, 10 elsewhere
            string north = WriteDataFile(db, "North", 900, Ramp(192, i => i == 40 ? 100 : i == 60 ? -5 : i == 130 ? 80 : i == 150 ? -20 : 10));
            // The site position is saved before the window starts, for the map page to use.
            LocationConfigurationStore.LocationConfiguration location = new LocationConfigurationStore.LocationConfiguration("North", db + "\\North");
            location.LoadLocationConfiguration();
            location.Position.Latitude = 51.5;
            location.Position.Longitude = -0.125;
            location.SaveLocationConfiguration();
            OnShownMainWindow(form =>
            {
                form.LoadDataFile("north", north, db, "North");
                GraphTabPage page = (GraphTabPage)form.workTabControl.SelectedTab;

                // C10
                Clipboard.Clear();
                // The copy must leave an image on the cleared clipboard.
                page.copyGraphToClipboard();
                Assert.True(Clipboard.ContainsImage());

                // C11: the map page of the site, written for the browser; Mono has no browser
                // engine, so the browser keeps no address: the settings made as the page is sent
                // to it show it got there
                string html = null;
                bool sent = false;
                using (new Answers(d =>
                {
                    WebBrowser browser = (WebBrowser)Field(d, "webBrowser1");
                    sent = browser.ScriptErrorsSuppressed && !browser.AllowWebBrowserDrop;
                    // The map dialog is closed only after the written HTML has been read.
                    html = File.ReadAllText(new maptest.GMaps().CreateFullHtmlFilename("FormGMap"));
                    d.Close();
                }))
                {
                    form.DisplayCurrentGraphMap();
                }
                Assert.True(sent);
                // The page must carry the saved position, the map key and the site name.
                Assert.Contains("new google.maps.LatLng(51.5, -0.125)", html);
                Assert.Contains("key=mapkey", html);
                Assert.Contains("North", html);

                // C12: the report page, then daily min/max, exceedance and daily summary
                ((TabControl)page.Controls[0]).SelectedIndex = 1;
                ReportViewTabPage report = page.reportViewTabPage;
                Assert.True(report.grid.RowCount > 0);
                NorveTorData data = page.graphViewTabPage.GetCurrentGraphData();
                // The bands are 0..5 for low exceedance and 50..90 for high exceedance.
                data.graphData.reportConfig.reportExceedanceConfig.lowExceedanceLow = 0;
                data.graphData.reportConfig.reportExceedanceConfig.lowExceedanceHigh = 5;
                data.graphData.reportConfig.reportExceedanceConfig.highExceedanceLow = 50;
                data.graphData.reportConfig.reportExceedanceConfig.highExceedanceHigh = 90;

                report.reportType = ReportViewTabPage.ReportType.TabularDataExceedance;
                report.PageSelected();
                // Samples 40 and 130 are the daily maxima and 60 and 150 the daily minima.
                Assert.Contains(40L, (long[])Field(report, "dataIndexArrayDailyMax"));
                Assert.Contains(130L, (long[])Field(report, "dataIndexArrayDailyMax"));
                Assert.Contains(60L, (long[])Field(report, "dataIndexArrayDailyMin"));
                Assert.Contains(150L, (long[])Field(report, "dataIndexArrayDailyMin"));
                // The two negative samples, -5 and -20, are the only values below 0. No sample is
                // placed in the low-high array, so it stays null. Sample 130 (80) lies within
                // 50..90 and sample 40 (100) lies above 90.
                Assert.Equal(new long[] { 60, 150 }, (long[])Field(report, "dataIndexArrayExceedanceLowExceedanceLow"));
                Assert.Null(Field(report, "dataIndexArrayExceedanceLowExceedanceHigh"));
                Assert.Equal(new long[] { 130 }, (long[])Field(report, "dataIndexArrayExceedanceHighExceedanceLow"));
                Assert.Equal(new long[] { 40 }, (long[])Field(report, "dataIndexArrayExceedanceHighExceedanceHigh"));

                report.reportType = ReportViewTabPage.ReportType.DailyMinMaxSummary;
                report.PageSelected();
                Array days = (Array)Field(report, "dailySummary");
                // Each daily summary element has its public maximum field read by reflection.
                float[] maxima = days.Cast<object>().Select(day => (float)day.GetType().GetField("maximum").GetValue(day)).ToArray();
                Assert.Contains(100f, maxima);
                Assert.Contains(80f, maxima);
            });
        }

        [Fact]
        public void CompareAndCrossCorrelationPagesOfTwoSites()
        {
            string db = NewDatabase("North", "South");
            // The profile is a daily wave over 96 samples plus a 13-sample ripple, rounded to 2
            // decimals, over three days.
            Func<int, double> demand = i => Math.Round(40 - 8 * Math.Sin(2 * Math.PI * i / 96.0) - 3 * Math.Sin(2 * Math.PI * i / 13.0), 2);
            string north = WriteDataFile(db, "North", 900, Ramp(288, demand));
            // South is North delayed by 3 samples and 5 lower.
            string south = WriteDataFile(db, "South", 900, Ramp(288, i => demand(i - 3) - 5));
            OnShownMainWindow(form =>
            {
                form.LoadDataFile("north", north, db, "North");
                form.LoadDataFile("south", south, db, "South");
                GraphTabPage graphPage = (GraphTabPage)form.workTabControl.SelectedTab;

                // D2: south follows north 3 samples (45 minutes) later
                form.DisplayCurrentGraphCrossCorrelation();
                CrossCorrelationTabPage correlation = (CrossCorrelationTabPage)form.workTabControl.SelectedTab;
                // Row 2, column 1 must read -3 * 900 * 1000, which is -2700000.
                Assert.Equal((-3 * 900 * 1000).ToString(), correlation.graphViewTabPage.crossCorrelationConigListViewEx1.Items[2].SubItems[1].Text);

                // D1: both graphs on one compare page
                form.workTabControl.SelectedTab = graphPage;
                // The first compare takes the current graph. Graph 0 is then made current and
                // compared again, which must join the same compare page.
                form.DisplayCurrentGraphCompare();
                form.workTabControl.SelectedTab = graphPage;
                graphPage.graphViewTabPage.dataGraph.SetCurrentGraph(0);
                form.DisplayCurrentGraphCompare();
                CompareGraphTabPage compare = (CompareGraphTabPage)form.workTabControl.SelectedTab;
                Assert.Single(form.workTabControl.TabPages.OfType<CompareGraphTabPage>());
                // Compare graph 0 holds South, since its sample 10 equals demand(7) - 5, and graph
                // 1 holds North.
                Assert.Equal(demand(7) - 5, Value(compare.graphViewTabPage.dataGraph.GetGraphData(0), 10), 3);
                Assert.Equal(demand(10), Value(compare.graphViewTabPage.dataGraph.GetGraphData(1), 10), 3);
            });
        }

        // One-minute samples: 10 at rest, 20 pressurising to 100, then P = 100 ((t + 0.4T) / 0.4T)^-n.
        private static double[] PipeTest(double n)
        {
            // Samples before index 10 are 2. From 10 to 30 they rise 4.9 per sample to 100, then
            // decay with 8 as 0.4T. For example, at index 110 the factor is 11^-0.07 ≈ 0.845 for
            // the sound pipe and 11^-0.3 ≈ 0.487 for the leak.
            return Ramp(380, i => i < 10 ? 2 : i <= 30 ? 2 + (i - 10) * 4.9 : Math.Round(100 * Math.Pow((i - 30 + 8.0) / 8.0, -n), 3));
        }

        [Fact]
        public void PipeTestPassesASlowDecayFailsALeakAndFindsThePeakFromTheFirstVisibleSample()
        {
            string db = NewDatabase("Sound", "Leaking");
            string sound = WriteDataFile(db, "Sound", 60, PipeTest(0.07));
            string leaking = WriteDataFile(db, "Leaking", 60, PipeTest(0.3));
            OnShownMainWindow(form =>
            {
                NorveTorData data = null;
                foreach (string file in new[] { sound, leaking })
                {
                    form.CreateGraphTabPage();
                    form.LoadDataFile("test", file, db, file == sound ? "Sound" : "Leaking");
                    data = GraphPage(form).GetCurrentGraphData();
                    // No answers are queued, so any dialog the pipe test opens fails the check.
                    using (new Answers())
                    {
                        form.DisplayCurrentGraphPipeTest();
                    }
                    PipeTestTabPage pipeTest = (PipeTestTabPage)form.workTabControl.SelectedTab;
                    // The result cell must match word 556 for the slow decay and word 553 for the
                    // leak.
                    Assert.Equal(WordFiles.Words.GetText(file == sound ? 556 : 553), pipeTest.graphViewTabPage.listViewEx1.Items[0].SubItems[1].Text);
                }

                // the earlier, higher samples are scrolled off: the peak is the first visible one
                NorveTorData shifted = new NorveTorData(NorveTorData.GraphDataType.TimeSeries, "");
                shifted.Copy(data, true);
                shifted.graphData.dataBlocks[0].data[5].yValue = 500;
                PipeTestTabPage page = new PipeTestTabPage(form, "test");
                form.AddWorkPage(page);
                using (new Answers())
                {
                    // The second argument, 30, is the first visible sample, so the raised sample 5
                    // lies before it.
                    page.LoadData(ref shifted, 30);
                }
                long sample = 60 * timeConvert.TimeCoversions.tickSecond;
                // The pressurisation stop time is sample 30, the ramp's top at 100, and not the
                // raised sample 5.
                Assert.Equal(data.graphData.dataInfo.startTimeUTCTicks + 30 * sample, (long)Field(page, "pressurisationStopTime"));
            });
        }

        [Fact]
        public void ExportOfTheVisibleDataAndPrintOfTheCurrentPage()
        {
            string db = NewDatabase("North");
            string north = WriteDataFile(db, "North", 900, Ramp(96, i => i));
            string exports = TestSettings.NewFolder();
            long hour = 3600 * timeConvert.TimeCoversions.tickSecond;
            OnShownMainWindow(form =>
            {
                form.LoadDataFile("north", north, db, "North");
                NorveTorData data = GraphPage(form).GetCurrentGraphData();
                // Hours 2 to 6 are visible on the time axis, with a value range of 0 to 100.
                GraphPage(form).dataGraph.ZoomIn(data.graphData.dataInfo.startTimeUTCTicks + 2 * hour, data.graphData.dataInfo.startTimeUTCTicks + 6 * hour, 0, 100);

                // E1: CSV of the visible data, the user file type offered too (Mono's save
                // dialog is not driven here: the rows are written as the export writes them)
                int types = 0;
                long start, length, startTicks;
                ExportGraphDataType exportType;
                using (new Answers(d =>
                {
                    ComboBox type = (ComboBox)Field(d, "comboBoxExportDataType");
                    types = type.Items.Count;
                    type.SelectedIndex = (int)ExportGraphDataType.CSV;
                    ((RadioButton)Field(d, "radioButtonVisibleData")).Checked = true;
                    Click(d, "OKButton");
                }))
                {
                    // The period is read while the dialog is answered: a start index, a length and
                    // the start ticks of the visible data.
                    Assert.True(GraphPage(form).GetExportDataPeriod(data, true, out start, out length, out startTicks, out exportType));
                }
                // The type list offers four export types.
                Assert.Equal(4, types);
                Assert.Equal(ExportGraphDataType.CSV, exportType);
                string csv = Path.Combine(exports, "North.csv");
                float[] visible = Enumerable.Range(0, (int)length).Select(i => Value(data, start + i)).ToArray();
                Assert.True(new exportdata.ExportData().ExportCSVData(csv, visible, new ushort[length], startTicks, 0, length, data.graphData.dataInfo.sampleTimeTicks));
                // The third comma-separated column holds the value, parsed with the invariant
                // culture.
                float[] values = File.ReadAllLines(csv).Select(line => float.Parse(line.Split(',')[2], System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                // Four hours of 15-minute samples is about 16 rows, and 2 hours is index 8, where
                // each value equals its index.
                Assert.InRange(values.Length, 15, 18);
                Assert.InRange(values[0], 6, 9);
                // The rows must be consecutive whole values starting at the first one.
                Assert.Equal(Enumerable.Range((int)values[0], values.Length).Select(v => (float)v), values);
                // The start ticks are the first sample time plus start whole sample intervals.
                Assert.Equal(data.graphData.dataInfo.startTimeUTCTicks + start * data.graphData.dataInfo.sampleTimeTicks, startTicks);

                // E3: the page in front printed, as the print and preview of the File menu do
                // (Mono's preview wants an installed printer: the page is printed on a bitmap)
                System.Drawing.Bitmap sheet = new System.Drawing.Bitmap(850, 1100);
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(sheet))
                {
                    graphics.Clear(System.Drawing.Color.White);
                    System.Drawing.Rectangle margins = new System.Drawing.Rectangle(50, 50, 750, 1000);
                    // BeginPrint is called before PrintPage, in the order a print run raises them;
                    // the page settings argument is null.
                    typeof(Form1).GetMethod("printDocument_BeginPrint", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form.printDocument, new System.Drawing.Printing.PrintEventArgs() });
                    typeof(Form1).GetMethod("printDocument_PrintPage", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form.printDocument, new System.Drawing.Printing.PrintPageEventArgs(graphics, margins, new System.Drawing.Rectangle(0, 0, 850, 1100), null) });
                }
                int colour = GraphPage(form).dataGraph.GetGraphColor(0).ToArgb();
                // Every seventh pixel is probed, 133571 points in row-major order, for the colour
                // of graph 0's line.
                Assert.Contains(Enumerable.Range(0, 850 * 1100 / 7), p => sheet.GetPixel(p * 7 % 850, p * 7 / 850).ToArgb() == colour);
            });
        }
    }
}
