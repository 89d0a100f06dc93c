/*
 * These tests drive the real main window, Form1, through the configuration page of one site and
 * check where each upload ends up. NewDatabase writes the settings files and the word list, then
 * builds a database holding one site. OnConfigurationPage runs Form1 in its own message loop and
 * opens the page for that site when the window is shown. It then runs the check and rethrows any
 * failure once the loop has ended. Checks edit cells through reflection helpers, then upload in
 * one of two ways: directly to a StandInLogger, whose Output text they inspect, or as gprsftp into
 * a file that UploadFile parses back into records. Answers replies to modal dialogs opened during
 * a call. Tests share the Configuration and Words singletons, so they belong to the non-parallel
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using ConfigurationStore;
using CustomListView;
using Xunit;
using cyviRel;

namespace Tests
{
    /// <summary>
    /// The configuration page of the main window: the editors as Form1 joins them, their uploads to
    /// the stand-in logger (direct) and into the GPRS upload folder (remote), and the stored
    /// parameters views.
    /// </summary>
    [Collection("CyviRel main window")]
    public class CyviRelConfigTests
    {
        /// <summary>
        /// Site is the only site folder that NewDatabase creates. Sim is passed to every gprsftp
        /// upload, and UploadFile uses it to build the name of the upload file.
        /// </summary>
        private const string Site = "Reservoir";
        private const string Sim = "07700900123";
        /// <summary>
        /// These flags find public and private instance members but not static ones. Every
        /// reflection helper below uses them.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// Reads an instance field by name, even a private one, and casts it to T. If no field has
        /// that name, GetField returns null and GetValue throws a NullReferenceException. If the
        /// field holds another type, the cast throws.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, Any).GetValue(owner);
        }

        /// <summary>
        /// Calls the grid's non-public FindCell(long) overload, choosing it by its parameter type.
        /// The returned cell object is what Masked, Type and SetTime read their "Masked", "Item",
        /// "Column", "B" and "C" fields from.
        /// </summary>
        private static object FindCell(ListViewEx grid, long cell)
        {
            return typeof(ListViewEx).GetMethod("FindCell", Any, null, new[] { typeof(long) }, null).Invoke(grid, new object[] { cell });
        }

        // Changes a cell and raises the grid's user event for it, as a user's edit does.
        private static void UserEdit(ListViewEx grid, long cell, Action<ListViewEx> change)
        {
            // The change is made before the event is raised, so handlers that read the cell see
            // the new value.
            change(grid);
            // RaiseUserEvent is found by name alone. It is called with the cell object that
            // FindCell returns for the same id.
            typeof(ListViewEx).GetMethod("RaiseUserEvent", Any).Invoke(grid, new[] { FindCell(grid, cell) });
        }

        /// <summary>
        /// GetField is called without binding flags here, so it finds "Masked" only if it is a
        /// public instance field of the cell.
        /// </summary>
        private static bool Masked(ListViewEx grid, long cell)
        {
            object found = FindCell(grid, cell);
            return (bool)found.GetType().GetField("Masked").GetValue(found);
        }

        // Types into a cell through the grid's own editor: click it, type, click away.
        private static void Type(ListViewEx grid, long cell, string text)
        {
            // The cell's row item and column index locate it on screen for the simulated clicks.
            object found = FindCell(grid, cell);
            ListViewItem item = (ListViewItem)found.GetType().GetField("Item").GetValue(found);
            int column = (int)found.GetType().GetField("Column").GetValue(found);
            // The row is scrolled into view first, so that item.Bounds gives a point inside the
            // client area.
            grid.EnsureVisible(item.Index);
            MethodInfo mouseDown = typeof(ListViewEx).GetMethod("OnMouseDown", Any);
            // x is 5 pixels past the left edge of the cell's column, found by adding up the widths
            // of the columns before it. For example, column 2 with earlier widths 100 and 80 gives
            // x = 185.
            int x = 5 + grid.Columns.Cast<ColumnHeader>().Take(column).Sum(c => c.Width);
            // The y coordinate is the vertical middle of the row. This first click opens the
            // grid's text editor on the cell.
            mouseDown.Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, item.Bounds.Y + item.Bounds.Height / 2, 0) });
            // Exactly one TextBox must be on the grid at this point, or Single throws. Its text
            // becomes the typed value.
            grid.Controls.OfType<TextBox>().Single().Text = text;
            // A second click near the bottom-left corner of the grid ends the edit. That is where
            // the grid checks the typed value, as the production-mode test relies on.
            mouseDown.Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, grid.ClientSize.Height - 2, 0) });
        }

        // The records (command code and payload) of one part of a GPRS upload file.
        private static List<KeyValuePair<int, byte[]>> Records(string hex)
        {
            // Every pair of hex digits becomes one byte, so "0A1B" gives { 0x0A, 0x1B }. With an
            // odd length, the last digit is dropped.
            byte[] bytes = Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
            List<KeyValuePair<int, byte[]>> records = new List<KeyValuePair<int, byte[]>>();
            // Each record is a two-byte little-endian code, then a two-byte little-endian payload
            // length, then the payload. The loop goes on while more than four bytes remain from
            // the current position.
            for (int position = 0; position + 4 < bytes.Length; )
            {
                // For example, bytes 00 02 03 00 41 42 43 give the code 0 | (2 << 8) = 512, the
                // length 3 and the payload "ABC". The next record then starts 4 + 3 bytes further
                // on.
                int length = bytes[position + 2] | (bytes[position + 3] << 8);
                // Take(length) returns fewer bytes if the data ends before the stated length.
                records.Add(new KeyValuePair<int, byte[]>(bytes[position] | (bytes[position + 1] << 8), bytes.Skip(position + 4).Take(length).ToArray()));
                position += 4 + length;
            }
            return records;
        }

        /// <summary>
        /// The file name joins the database path, the upload folder, "config", Sim and "_A.txt"
        /// with backslashes. Each gprsftp upload in a test therefore rewrites the same file, and
        /// this reads its latest contents.
        /// </summary>
        private static List<KeyValuePair<int, byte[]>> UploadFile(string database, char part)
        {
            string logger, controller, telemetry, request;
            new GPRSFTPFileManager.GPRSFTPFileManager().ReadFTPUploadFile(database + "\\CyviRel_FTPUpload\\config" + Sim + "_A.txt", out logger, out controller, out telemetry, out request);
            // 'L' picks the logger line and 'P' the controller line. Any other char, such as the
            // 'T' used by the telemetry test, picks the telemetry line. The request line is not
            // read.
            string line = part == 'L' ? logger : part == 'P' ? controller : telemetry;
            // The first character of the chosen line is dropped before the rest is read as hex
            // records.
            return Records(line.Substring(1));
        }

        /// <summary>
        /// Keeps only the command codes, in the order the records appear in the file.
        /// </summary>
        private static int[] Codes(List<KeyValuePair<int, byte[]>> records)
        {
            return records.Select(r => r.Key).ToArray();
        }

        /// <summary>
        /// Record keys are ints, so commands are cast to int before they are compared with them.
        /// </summary>
        private static int Code(valbeLia.SYBEVANUploadCommands command)
        {
            return (int)command;
        }

        // Settings as Program.Main leaves them; the main database holds one empty site.
        private static string NewDatabase()
        {
            string home = TestSettings.Home;
            // The word list is stored in the program's resources as bytes. It is written as a
            // settings file only if that file does not exist yet.
            byte[] words = (byte[])new ResourceManager("cyviRel.Properties.Resources", typeof(Form1).Assembly).GetObject("CyviRelWordsXML");
            Settings.SettingsManager.CreateBinConfigFileIfNotExisted("CyviRelWordsXML.eng", words);
            Dictionary<string, string> files = new Dictionary<string, string>();
            // The default XML files come from resources of the same names, with ".xml" added to
            // form the file names.
            foreach (string name in new[] { "Units", "DefaultUnits", "GraphConfig", "ReportsConfig", "Layout" })
            {
                files.Add(name + ".xml", (string)new ResourceManager("cyviRel.Properties.Resources", typeof(Form1).Assembly).GetObject(name));
            }
            Settings.SettingsManager.CreateDefaultXmlConfigFilesIfNotExisted(files);
            // The words are loaded before Form1 is built, because Form1 and the editors take their
            // text from them.
            WordFiles.Words.SetWordFileName("CyviRelWordsXML");
            WordFiles.Words.GetInstance().LoadWords(false);

            // The database is a fresh folder with a folder for the site and a DatabaseTree.xml
            // that lists the site as expanded.
            string database = TestSettings.NewFolder();
            Directory.CreateDirectory(Path.Combine(database, Site));
            File.WriteAllText(Path.Combine(database, "DatabaseTree.xml"), "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<DatabaseTree>\n    <Site id=\"" + Site + "\" expanded=\"True\" />\n</DatabaseTree>\n");
            // The Configuration singleton points the first database at this folder and the second
            // at a separate empty folder. QuickStart.alwaysShow is switched off and the settings
            // are saved, so the window built next starts with these values.
            Configuration configuration = Configuration.GetInstance();
            configuration.SetDatabaseName1("Main");
            configuration.SetDatabasePath1(database);
            configuration.SetDatabaseName2("Secondary");
            configuration.SetDatabasePath2(TestSettings.NewFolder());
            configuration.GetConfiguration().QuickStart.alwaysShow = false;
            configuration.SaveGeneralConfiguration();
            return database;
        }

        // Runs the main window with the configuration page opened for the site, and the check.
        // The comms and upload route dialogs go straight through (always direct).
        private static void OnConfigurationPage(string database, Action<Form1> check)
        {
            Form1 form = new Form1();
            // An exception thrown inside the Shown handler is stored here rather than propagated,
            // and it is rethrown after Application.Run returns.
            Exception failure = null;
            // A dialog still open after two minutes is closed, so that a stuck check fails.
            DateTime deadline = DateTime.Now.AddMinutes(2);
            bool timedOut = false;
            // This is a Windows Forms timer, so its ticks run on the UI thread, even while the
            // check is blocked inside a ShowDialog call.
            Timer watchdog = new Timer();
            watchdog.Interval = 500;
            watchdog.Tick += (s, e) =>
            {
                if (DateTime.Now > deadline)
                {
                    timedOut = true;
                    // Giving a modal form a DialogResult closes it. That ends its ShowDialog, so
                    // the blocked check returns and the window can close.
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                    {
                        dialog.DialogResult = DialogResult.Cancel;
                    }
                }
            };
            watchdog.Start();
            form.Shown += (s, e) =>
            {
                // Comms are set to always direct before ConfigureLogger, so the route dialogs that
                // ConfigureLogger and the uploads open go straight through.
                Configuration.GetInstance().SetCommsAlwaysDirect(true);
                try
                {
                    form.ConfigureLogger(form, EventArgs.Empty, database, Site, true);
                    check(form);
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                finally
                {
                    // Both flags are reset here even if the check fails, so the next test in the
                    // collection starts with the defaults. The production-mode test sets
                    // IsProductionMode before the window opens.
                    Configuration.GetInstance().SetCommsAlwaysDirect(false);
                    Configuration.IsProductionMode = false;
                }
                // Closing the form inside Shown ends Application.Run, and control returns to the
                // test.
                form.Close();
            };
            Application.Run(form);
            watchdog.Dispose();
            form.Dispose();
            // A timeout is reported before any stored failure, because closing a dialog early
            // usually also makes the check fail.
            Assert.False(timedOut, "a dialog was left open");
            if (failure != null)
            {
                // The check's exception is kept as the inner exception, so its own message and
                // stack trace are not lost.
                throw new Exception("configuration page check failed", failure);
            }
        }

        // Answers the next modal dialogs in turn, as a user would.
        private sealed class Answers : IDisposable
        {
            /// <summary>
            /// Each queued action answers one dialog, in the order the dialogs appear.
            /// </summary>
            private readonly Queue<Action<Form>> answers;
            /// <summary>
            /// Dialogs already handed an answer are remembered. A dialog still open while its
            /// answer runs is not picked up again.
            /// </summary>
            private readonly List<Form> answered = new List<Form>();
            /// <summary>
            /// Every 50 ms the timer looks for a new dialog to answer.
            /// </summary>
            private readonly Timer timer = new Timer();

            public Answers(params Action<Form>[] answers)
            {
                this.answers = new Queue<Action<Form>>(answers);
                timer.Interval = 50;
                timer.Tick += (s, e) =>
                {
                    // The last matching entry in OpenForms is taken as the newest modal dialog.
                    // FormComms is left alone because the always-direct setting takes it through
                    // by itself.
                    Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !answered.Contains(f) && !(f is formcomms.FormComms));
                    // Once the queue is empty, further dialogs are left untouched and are not
                    // counted as failures.
                    if (dialog != null && this.answers.Count > 0)
                    {
                        answered.Add(dialog);
                        Action<Form> answer = this.answers.Dequeue();
                        // BeginInvoke runs the answer on the dialog's message loop after this tick
                        // returns, not inside the timer handler.
                        dialog.BeginInvoke((Action)(() => answer(dialog)));
                    }
                };
                timer.Start();
            }

            public void Dispose()
            {
                timer.Stop();
                timer.Dispose();
                // If any answer is left in the queue, a dialog the test expected never appeared.
                Assert.Empty(answers);
            }
        }

        [Fact]
        public void StandardUploadGoesToTheLoggerComesBackAndIsTheSitesLastParameters()
        {
            string database = NewDatabase();
            // The StandInLogger is created with an empty string. Direct uploads go to it, and its
            // Output text records them.
            using (StandInLogger standIn = new StandInLogger(""))
            {
                OnConfigurationPage(database, form =>
                {
                    form.DownloadConfigurationHeaders();
                    Assert.Equal("STAND-IN LOGGER", form.loggerHeader.GetIdentityString());
                    Assert.Equal(Form1.ConfigurationEditors.LoggerStandard, form.configEditor);

                    // Only the identity cell changes. After the direct upload, the Output must
                    // name the Identity upload and the header must hold the new text.
                    UserEdit(form.configListView, Field<long>(form.loggerConfigStandard, "cellStandardModeIdentity"), g => g.SetCellText(Field<long>(form.loggerConfigStandard, "cellStandardModeIdentity"), "RESERVOIR NORTH"));
                    form.UploadConfiguration();
                    Assert.Contains("upload Identity", standIn.Output);
                    Assert.Equal("RESERVOIR NORTH", form.loggerHeader.GetIdentityString());

                    // B9: the site's last parameters are what the logger gave back, shown read-only.
                    form.loggerHeader = new valbeLia.ValbeLia();
                    form.DisplayLoggerParameters(database, Site);
                    Assert.Equal("RESERVOIR NORTH", form.loggerHeader.GetIdentityString());
                    Assert.True(form.configListView.IsReadOnly);
                    Assert.False(form.configUploadButton.Enabled);
                });
            }
        }

        [Fact]
        public void RemoteUploadFilesTheLoggerPartAndRestartsRecordingsOnlyWhenRecordingSettingsChange()
        {
            string database = NewDatabase();
            OnConfigurationPage(database, form =>
            {
                LoggerConfigStandard editor = form.loggerConfigStandard;
                long identity = Field<long>(editor, "cellStandardModeIdentity");
                UserEdit(form.configListView, identity, g => g.SetCellText(identity, "GPRS SITE"));
                Assert.True(form.UploadConfiguration(uploadTypes.gprsftp, Sim, false));
                int[] codes = Codes(UploadFile(database, 'L'));
                // After changing only the identity, the logger part holds exactly these three
                // records, in this order.
                Assert.Equal(new[] { Code(valbeLia.SYBEVANUploadCommands.Identity), Code(valbeLia.SYBEVANUploadCommands.Logger_ScratchPad), Code(valbeLia.SYBEVANUploadCommands.Final_Upload) }, codes);

                // H1: the site's stored parameters follow the remote upload.
                tormeTro.TormeTro generic;
                valbeLia.ValbeLia stored;
                gcrTelemetryHeader.GCRTelemetryHeader telemetry;
                oblaLix.OblaLix alarms;
                evtaTia.EvtaTia controller;
                // The three "none" paths name files that do not exist. The logger parameters file
                // of the site is the one read back.
                Assert.True(Form1.ReadParametersFiles(gcrdatabase.GCRDatabase.CreateLoggerParametersFilename(database, Site), database + "\\none", database + "\\none", database + "\\none", out generic, out stored, out telemetry, out alarms, out controller));
                Assert.Equal("GPRS SITE", stored.GetIdentityString());

                // A recording setting changed: every file gets its recording state (restart or
                // disable) after the settings; the clock is never in a remote upload.
                UserEdit(form.configListView, Field<long>(editor, "cellStandardModeRecordingStopEnable"), g => g.UpdateCellCheck(Field<long>(editor, "cellStandardModeRecordingStopEnable"), false));
                Assert.True(form.UploadConfiguration(uploadTypes.gprsftp, Sim, false));
                codes = Codes(UploadFile(database, 'L'));
                // The number of data headers is the number of logger files. Each file must get one
                // Start_Record_Time and either a Restart or a Disable_File.
                int files = form.loggerHeader.GetLoggerDataHeaderCount();
                Assert.Equal(files, codes.Count(c => c == Code(valbeLia.SYBEVANUploadCommands.Start_Record_Time)));
                Assert.Equal(files, codes.Count(c => c == Code(valbeLia.SYBEVANUploadCommands.Restart) || c == Code(valbeLia.SYBEVANUploadCommands.Disable_File)));
                // IndexOf returns -1 if no Disable_File is present, and then this check fails. So
                // at least one file must be disabled, and every Block_Cyclic record must come
                // before the first Disable_File.
                Assert.True(Array.LastIndexOf(codes, Code(valbeLia.SYBEVANUploadCommands.Block_Cyclic)) < Array.IndexOf(codes, Code(valbeLia.SYBEVANUploadCommands.Disable_File)));
                Assert.DoesNotContain(Code(valbeLia.SYBEVANUploadCommands.Real_Time), codes);
            });
        }

        [Fact]
        public void AdvancedUploadAllOnOneFilePageSendsEveryFile()
        {
            string database = NewDatabase();
            OnConfigurationPage(database, form =>
            {
                form.ShowConfigurationPage(Form1.ConfigurationEditors.LoggerAdvanced);
                // The cast throws unless every tab on the advanced page is a file tab page. There
                // must be one page per logger file.
                LoggerConfigAdvancedFilesTabPage[] pages = form.configTabControl.TabPages.Cast<LoggerConfigAdvancedFilesTabPage>().ToArray();
                Assert.Equal(form.loggerHeader.GetLoggerDataHeaderCount(), pages.Length);

                // Ticking "upload all" on the third file page, and raising the user event, sets
                // the upload state of every page.
                long uploadAll = Field<long>(pages[2], "cellAdvancedModeFilesUploadAll");
                UserEdit(pages[2].listViewEx1, uploadAll, g => g.UpdateCellCheck(uploadAll, true));
                Assert.True(pages.All(p => p.GetFileUploadState()));

                Assert.True(form.UploadConfiguration(uploadTypes.gprsftp, Sim, false));
                int[] codes = Codes(UploadFile(database, 'L'));
                // One File_ScratchPad record per page shows that every file went into the upload.
                Assert.Equal(pages.Length, codes.Count(c => c == Code(valbeLia.SYBEVANUploadCommands.File_ScratchPad)));
            });
        }

        [Fact]
        public void StatusInProductionModeRefusesAThresholdOutOfBoundsAndSendsTheSerialNumber()
        {
            string database = NewDatabase();
            using (StandInLogger standIn = new StandInLogger(""))
            {
                // Production mode is set before the window is built. OnConfigurationPage switches
                // it off again in its finally block.
                Configuration.IsProductionMode = true;
                OnConfigurationPage(database, form =>
                {
                    // In production mode, the page opens on the status editor.
                    Assert.Equal(Form1.ConfigurationEditors.LoggerStatus, form.configEditor);
                    LoggerConfigStatus editor = form.loggerConfigStatus;
                    long threshold = Field<long>(editor, "cellBattery1VoltageThreshold");
                    // 12.5 is accepted. 30 is typed next and refused, so the cell keeps 12.5.
                    Type(form.configListView, threshold, "12.5");
                    Type(form.configListView, threshold, "30");
                    double value;
                    form.configListView.GetCellDecimal(threshold, out value);
                    Assert.Equal(12.5, value);

                    // The serial number is set without a user event. It must still be uploaded
                    // together with the battery voltage threshold.
                    form.configListView.SetCellText(Field<long>(editor, "cellSerialNumber"), "4321");
                    form.UploadConfiguration();
                    Assert.Contains("upload Serial_Number", standIn.Output);
                    Assert.Contains("upload Battery_Voltage_Threshold", standIn.Output);
                });
            }
        }

        [Fact]
        public void NewParametersForATransientLoggerAndItsThreeEditorsUploadTheTransientFile()
        {
            string database = NewDatabase();
            OnConfigurationPage(database, form =>
            {
                // F8: the channel type dialog, device "transient logger".
                using (new Answers(dialog =>
                {
                    ((ComboBox)dialog.GetType().GetField("deviceComboBox", Any).GetValue(dialog)).SelectedIndex = 1;
                    ((Button)dialog.GetType().GetField("channelTypesOKButton", Any).GetValue(dialog)).PerformClick();
                }))
                {
                    form.EnterNewParameters();
                }
                Assert.Equal(belroRenDefinitions.CommonDefinitions.GCRPRODUCTCODE_IXSAZA_EHD, form.genericHeader.genericHeader.productCode);
                int transientFile;
                // The first transient file number is used below as the index of its tab on the
                // advanced page.
                Assert.True(form.loggerHeader.GetFirstTransientFileNumber(out transientFile));
                Assert.Equal(Form1.ConfigurationEditors.TransientStandard, form.configEditor);

                // Each of the three transient editors ticks its own upload box and uploads. Each
                // upload must contain a record that only that editor's files bring.
                long transientFiles = Field<long>(form.transientLoggerConfigStandard, "cellStandardModeTransientFilesUpload");
                UserEdit(form.configListView, transientFiles, g => g.UpdateCellCheck(transientFiles, true));
                Assert.True(form.UploadConfiguration(uploadTypes.gprsftp, Sim, false));
                Assert.Contains(Code(valbeLia.SYBEVANUploadCommands.Transient_ROC_Thresholds), Codes(UploadFile(database, 'L')));

                form.ShowConfigurationPage(Form1.ConfigurationEditors.TransientBasic);
                long basicFiles = Field<long>(form.transientLoggerConfigBasic, "cellBasicModeFilesUpload");
                UserEdit(form.configListView, basicFiles, g => g.UpdateCellCheck(basicFiles, true));
                Assert.True(form.UploadConfiguration(uploadTypes.gprsftp, Sim, false));
                Assert.Contains(Code(valbeLia.SYBEVANUploadCommands.Logging_Mode), Codes(UploadFile(database, 'L')));

                form.ShowConfigurationPage(Form1.ConfigurationEditors.TransientAdvanced);
                TransientLoggerConfigAdvancedFilesTabPage page = (TransientLoggerConfigAdvancedFilesTabPage)form.configTabControl.TabPages[transientFile];
                long fileUpload = Field<long>(page, "cellAdvancedModeFilesUpload");
                // This tick is made without a user event. The following upload must still contain
                // Transient_ROC_Duration.
                page.listViewEx1.UpdateCellCheck(fileUpload, true);
                Assert.True(form.UploadConfiguration(uploadTypes.gprsftp, Sim, false));
                Assert.Contains(Code(valbeLia.SYBEVANUploadCommands.Transient_ROC_Duration), Codes(UploadFile(database, 'L')));
            });
        }

        [Fact]
        public void TelemetryUploadWritesTheTelemetryPartAndTheSiteTelemetryParameters()
        {
            string database = NewDatabase();
            OnConfigurationPage(database, form =>
            {
                // The callout time is set on the header before the editor is shown. The editor's
                // cell then shows it as "06:30", so the editor reads its values from the header.
                form.telemetryHeader.SetCalloutTime1(0, 6, 30, true);
                form.ShowConfigurationPage(Form1.ConfigurationEditors.Telemetry);
                TelemetryConfig editor = form.telemetryConfig;
                string callTime;
                form.configListView.GetCellText(Field<long>(editor, "cellTelemetryCallout1_1"), out callTime);
                Assert.Equal("06:30", callTime);

                long sim = Field<long>(editor, "cellSIMNumber");
                UserEdit(form.configListView, sim, g => g.SetCellText(sim, "447700900456"));
                Assert.True(form.UploadConfiguration(uploadTypes.gprsftp, Sim, false));
                // The first record of the telemetry part must have the key 512, and its payload
                // must begin with the new SIM number in ASCII.
                List<KeyValuePair<int, byte[]>> records = UploadFile(database, 'T');
                Assert.Equal(512, records[0].Key);
                Assert.StartsWith("447700900456", System.Text.Encoding.ASCII.GetString(records[0].Value));

                gcrdatabase.gcrParametersTelemetryInfo stored;
                // The stored telemetry parameters hold the header as a hex string. It is turned
                // back into bytes and then into a header, so the SIM number can be compared after
                // trimming.
                Assert.True(gcrdatabase.GCRDatabase.ReadGCRTelemetryParametersFile(gcrdatabase.GCRDatabase.CreateTelemetryParametersFilename(database, Site), out stored));
                gcrTelemetryHeader.GCRTelemetryHeader telemetry = new gcrTelemetryHeader.GCRTelemetryHeader();
                byte[] data;
                gcrdatabase.GCRDatabase.ConvertHexStringToByteArray(stored.telemetryHeaderString, out data);
                telemetry.CopyByteArrayIntoTelemetryHeader(data);
                Assert.Equal("447700900456", telemetry.GetLoggerSimNumberString().Trim());
            });
        }

        [Fact]
        public void ControllerProfileTableShowsByModeAndUploadsItsActivePointsInTimeOrder()
        {
            string database = NewDatabase();
            OnConfigurationPage(database, form =>
            {
                form.ShowConfigurationPage(Form1.ConfigurationEditors.Controller);
                // The profile table is the second tab of the controller page.
                ControllerConfigProfilesTabPage profile = (ControllerConfigProfilesTabPage)form.configTabControl.TabPages[1];
                ListViewEx grid = profile.listViewEx1;
                long mode = Field<long>(profile, "cellControlModeCombo");
                // Time control unmasks the time cells of the profile and masks the flow cells.
                UserEdit(grid, mode, g => g.SetCellComboValue(mode, (int)evtaTia.PRVControlMode.TimeControl));
                long[] enable = Field<long[]>(profile, "cellTimePressureEnableCheck");
                long[] time = Field<long[]>(profile, "cellTimePressureTime");
                long[] pressure = Field<long[]>(profile, "cellTimePressurePressure");
                Assert.False(Masked(grid, time[0]));
                Assert.True(Masked(grid, Field<long[]>(profile, "cellFlowPressureFlow")[0]));

                // The point entered first has the later time, 06:30, and the second has 00:15.
                // Only the last pressure edit raises a user event, and the tables must still be
                // marked for upload.
                grid.UpdateCellCheck(enable[0], true);
                SetTime(grid, time[0], 6, 30);
                grid.UpdateCellDecimalValue(pressure[0], 35.5);
                grid.UpdateCellCheck(enable[1], true);
                SetTime(grid, time[1], 0, 15);
                UserEdit(grid, pressure[1], g => g.UpdateCellDecimalValue(pressure[1], 28.0));
                Assert.True(profile.GetProfileTablesUploadState());

                Assert.True(form.UploadConfiguration(uploadTypes.gprsftp, Sim, false));
                // Exactly one record with key 262 must be in the controller part. Its first eleven
                // bytes are compared as a whole.
                byte[] table = UploadFile(database, 'P').Single(r => r.Key == 262).Value;
                Assert.Equal(new byte[] { 0, 2, 0, 15, 0, 24, 1, 30, 6, 99, 1 }, table.Take(11).ToArray());
            });
        }

        // Hours and minutes into a time cell, as its editor leaves them.
        private static void SetTime(ListViewEx grid, long cell, int hour, int minute)
        {
            // The minute is written to the cell's field "B" and the hour to its field "C",
            // directly and without raising any event.
            object found = FindCell(grid, cell);
            found.GetType().GetField("B").SetValue(found, minute);
            found.GetType().GetField("C").SetValue(found, hour);
        }

        [Fact]
        public void AlarmConditionLevelsAndHysteresisGoIntoTheAlarmsHeaderAndTheUpload()
        {
            string database = NewDatabase();
            OnConfigurationPage(database, form =>
            {
                form.ShowConfigurationPage(Form1.ConfigurationEditors.Alarms);
                // The alarm condition is the second tab of the alarms page.
                AlarmConditionTabPage page = (AlarmConditionTabPage)form.configTabControl.TabPages[1];
                ListViewEx grid = page.listViewEx1;
                long type = Field<long>(page, "cellAlarmTypeCombo");
                // With type 2, the high level is unmasked and the low level masked. The two levels
                // that follow are set without user events.
                UserEdit(grid, type, g => g.SetCellComboValue(type, 2));
                Assert.False(Masked(grid, Field<long>(page, "cellHighLevel")));
                Assert.True(Masked(grid, Field<long>(page, "cellLowLevel")));
                grid.UpdateCellDecimalValue(Field<long>(page, "cellHighLevel"), 45.5);
                grid.UpdateCellDecimalValue(Field<long>(page, "cellHysteresisLevel"), 2.5);
                Assert.True(page.GetAlarmsUpload());

                Assert.True(form.UploadConfiguration(uploadTypes.gprsftp, Sim, false));
                Assert.Equal(2.5f, form.alarmsHeader.GetAlarmHysteresisLevel(1));
                // Exactly one record with key 0x0300 must be in the logger part. BitConverter
                // reads its floats at offsets 9 and 13 in the machine's byte order.
                byte[] levels = UploadFile(database, 'L').Single(r => r.Key == 0x0300).Value;
                Assert.Equal(1, levels[0]);
                Assert.Equal(2, levels[1]);
                Assert.Equal(45.5f, BitConverter.ToSingle(levels, 9));
                Assert.Equal(2.5f, BitConverter.ToSingle(levels, 13));

                gcrdatabase.gcrParametersAlarmsInfo stored;
                // The stored alarms parameters are decoded the same way as the telemetry ones: hex
                // string, then bytes, then a header read back for alarm 1.
                Assert.True(gcrdatabase.GCRDatabase.ReadGCRAlarmsParametersFile(gcrdatabase.GCRDatabase.CreateAlarmParametersFilename(database, Site), out stored));
                oblaLix.OblaLix alarms = new oblaLix.OblaLix();
                byte[] data;
                gcrdatabase.GCRDatabase.ConvertHexStringToByteArray(stored.alarmsHeaderString, out data);
                alarms.CopyByteArrayIntoAlarmsHeader(data);
                Assert.Equal(45.5f, alarms.GetAlarmHighLevel(1));
                Assert.Equal(2, alarms.GetAlarmType(1));
            });
        }

        [Fact]
        public void ScratchPadEditedInItsFormGoesWithTheIdentity()
        {
            string database = NewDatabase();
            OnConfigurationPage(database, form =>
            {
                long button = Field<long>(form.loggerConfigStandard, "cellStandardModeScratchPadButton");
                using (new Answers(dialog =>
                {
                    ((TextBox)dialog.GetType().GetField("scratchPadTextBox", Any).GetValue(dialog)).Text = "Valve chamber 3";
                    ((Button)dialog.GetType().GetField("oKButton", Any).GetValue(dialog)).PerformClick();
                }))
                {
                    // The empty change only raises the button cell's user event. That opens the
                    // scratch pad dialog, which the queued answer fills in and confirms.
                    UserEdit(form.configListView, button, g => { });
                }
                Assert.True(form.UploadConfiguration(uploadTypes.gprsftp, Sim, false));
                byte[] scratchPad = UploadFile(database, 'L').Single(r => r.Key == Code(valbeLia.SYBEVANUploadCommands.Logger_ScratchPad)).Value;
                // The payload is compared only at its start, since it may carry more bytes after
                // the text.
                Assert.StartsWith("Valve chamber 3", System.Text.Encoding.ASCII.GetString(scratchPad));
            });
        }

        [Fact]
        public void StopLoggerStopsTheChosenRecordingOnTheLogger()
        {
            string database = NewDatabase();
            using (StandInLogger standIn = new StandInLogger(""))
            {
                OnConfigurationPage(database, form =>
                {
                    // Two dialogs are answered in turn. The file choice ticks the first file and
                    // clicks OK, then the confirmation is answered Yes.
                    using (new Answers(
                        dialog =>
                        {
                            ListViewEx files = (ListViewEx)dialog.GetType().GetField("stopRecordingFilesListViewEx", Any).GetValue(dialog);
                            files.UpdateCellCheck(((long[])dialog.GetType().GetField("cellFileEnabled", Any).GetValue(dialog))[0], true);
                            ((Button)dialog.GetType().GetField("OKButton", Any).GetValue(dialog)).PerformClick();
                        },
                        confirm => confirm.DialogResult = DialogResult.Yes))
                    {
                        form.StopLogger(form, EventArgs.Empty, database, Site);
                    }
                    Assert.Contains("upload Stop", standIn.Output);
                });
            }
        }

        [Fact]
        public void FileParametersStoredBesideADataFileAreShownReadOnlyFromTheTree()
        {
            string database = NewDatabase();
            // The start time is stored as second, minute, hour, day, month, year, which here is 9
            // March 2024 at midnight. Each time field gets its own copy of the array.
            int[] start = { 0, 0, 0, 9, 3, 2024 };
            gcrdatabase.gcrDataFileInfo data = new gcrdatabase.gcrDataFileInfo();
            data.loggerType = "GCR";
            data.loggerSerial = "1234";
            data.locationName = Site;
            data.hardwareChannelType = valbeLia.HardwareChannelType.Pressure;
            data.telNumber = "";
            data.unitSensorName = "Pressure";
            data.userUnitSensorName = "Pressure";
            data.loggingModeName = "Average";
            data.analogueCalibrationX = new ushort[5];
            data.analogueCalibrationY = new ushort[5];
            data.recordStartTime = (int[])start.Clone();
            data.dataStartTime = (int[])start.Clone();
            data.loggingRate = 900;
            data.sampleRate = 30;
            data.data = new double[] { 2.5, 2.75 };
            data.flags = new ushort[2];
            data.dataLength = 2;
            // The data file is written into the site folder under the name that CreateDataFilename
            // builds.
            string name = gcrdatabase.GCRDatabase.CreateDataFilename(Site, 0, start, 2, 0, 0, 900.0);
            string file = database + "\\" + Site + "\\" + name;
            Assert.True(gcrdatabase.GCRDatabase.CreateGCRXMLDataFile(file, data));
            tormeTro.TormeTro generic = new tormeTro.TormeTro();
            valbeLia.ValbeLia logger = new valbeLia.ValbeLia();
            logger.SetIdentityString("STORED BESIDE FILE");
            gcrdatabase.gcrParametersLoggingFileInfo info;
            gcrdatabase.GCRDatabase.CreateLoggerParametersFileInfo(out info, ref generic, ref logger);
            // The parameters file is written beside the data file, under a name derived from the
            // data file's name, and holds the identity given above.
            gcrdatabase.GCRDatabase.CreateLoggerParametersFile(gcrdatabase.GCRDatabase.CreateLoggerParametersFilenameFromDataFilename(file), info);

            OnConfigurationPage(database, form =>
            {
                DatabaseTabPage page = form.TabPageDatabase1;
                // The file node is the first child of the site node under the tree's root.
                TreeNode fileNode = page.treeView1.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == Site).Nodes[0];
                // A right-click builds the context menu for the file node. The "file parameters"
                // item is found by its button text from the word list.
                page.TreeNodeMouseClickEventHandler(page.treeView1, new TreeNodeMouseClickEventArgs(fileNode, MouseButtons.Right, 1, 0, 0));
                page.treeView1.ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == WordFiles.Words.GetTextButton((int)textIndex.FileParameters)).PerformClick();

                // After ConfigureLogger has opened the site, this menu command replaces the header
                // with the one stored beside the file and shows it read-only.
                Assert.Equal("STORED BESIDE FILE", form.loggerHeader.GetIdentityString());
                Assert.True(form.configListView.IsReadOnly);
                Assert.False(form.configUploadButton.Enabled);
            });
        }
    }
}
