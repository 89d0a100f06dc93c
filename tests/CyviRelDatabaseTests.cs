/*
 * These tests drive Form1's two database tabs against folders built on disk. Each folder holds a
 * DatabaseTree.xml and one folder per site. UseDatabases writes the word list, Mode.xml and
 * Config.xml so that both tabs open on those folders. OnShownMainWindow runs the window and the
 * check, and rethrows failures after the window closes. Tree commands are run by calling the
 * page's right-click handler and clicking an item of the context menu it builds. DialogAnswers
 * answers the modal dialogs a command opens and fails the test on any dialog it did not expect.
 * Results are checked both in the tree view and on disk, often after the tree is reloaded from its
 * XML.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Xunit;
using cyviRel;

namespace Tests
{
    // The main window shares the configuration, words and settings singletons: these tests run alone.
    [CollectionDefinition("CyviRel main window", DisableParallelization = true)]
    public class CyviRelMainWindowCollection
    {
    }

    [Collection("CyviRel main window")]
    public class CyviRelDatabaseTests
    {
        /// <summary>
        /// North is expanded and holds the subgroup Hill, with the collapsed site Reservoir, and an
        /// empty group called Empty. Pump sits at the top level. A site only has a folder when a
        /// test passes its name to NewDatabase.
        /// </summary>
        private const string Tree = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<DatabaseTree>\n"
            + "    <Group id=\"North\" expanded=\"True\">\n"
            + "        <SubGroup id=\"Hill\" expanded=\"True\">\n"
            + "            <Site id=\"Reservoir\" expanded=\"False\" />\n"
            + "        </SubGroup>\n"
            + "        <Group id=\"Empty\" expanded=\"False\" />\n"
            + "    </Group>\n"
            + "    <Site id=\"Pump\" expanded=\"False\" />\n"
            + "</DatabaseTree>\n";

        /// <summary>
        /// Text returns the plain word from the word list and Button the button form. Each test
        /// uses whichever one matches the menu item it clicks.
        /// </summary>
        private static string Text(textIndex id)
        {
            return WordFiles.Words.GetText((int)id);
        }

        private static string Button(textIndex id)
        {
            return WordFiles.Words.GetTextButton((int)id);
        }

        /// <summary>
        /// The field may be public or private. As in the configuration tests, GetValue throws a
        /// NullReferenceException if no field has that name.
        /// </summary>
        private static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        // A database folder with the given tree file and an empty folder per site.
        private static string NewDatabase(string tree, params string[] sites)
        {
            string database = TestSettings.NewFolder();
            File.WriteAllText(Path.Combine(database, "DatabaseTree.xml"), tree);
            // A tree may name sites that have no folder. With no site names passed, the folder
            // holds only the tree file.
            foreach (string site in sites)
            {
                Directory.CreateDirectory(Path.Combine(database, site));
            }
            return database;
        }

        // One recording of four 15-minute samples; returns the file name in the site folder.
        private static string WriteDataFile(string database, string site, DateTime start)
        {
            // The start time is stored as second, minute, hour, day, month, year. For example, 9
            // March 2024 at 14:30:00 gives { 0, 30, 14, 9, 3, 2024 }.
            int[] startTime = { start.Second, start.Minute, start.Hour, start.Day, start.Month, start.Year };
            gcrdatabase.gcrDataFileInfo data = new gcrdatabase.gcrDataFileInfo();
            data.loggerType = "GCR";
            data.loggerSerial = "1234";
            data.locationName = site;
            data.hardwareChannelType = valbeLia.HardwareChannelType.Pressure;
            data.telNumber = "";
            data.unitSensorName = "Pressure";
            data.unitSensorCode = 2;
            data.userUnitSensorName = "Pressure";
            data.loggingMode = (int)valbeLia.LoggingModes.Average;
            data.loggingModeName = "Average";
            data.analogueCalibrationX = new ushort[5];
            data.analogueCalibrationY = new ushort[5];
            data.recordStartTime = (int[])startTime.Clone();
            data.dataStartTime = (int[])startTime.Clone();
            // The logging rate is 900 s, so the four samples cover one hour from the start.
            data.loggingRate = 900;
            data.sampleRate = 30;
            data.data = new double[] { 2.5, 2.75, 3.0, 2.25 };
            data.flags = new ushort[4];
            data.dataLength = 4;
            // The returned name depends on the start time. Tests that write two files into one
            // site expect to find both.
            string name = gcrdatabase.GCRDatabase.CreateDataFilename(site, 0, startTime, 2, data.loggingMode, 0, 900.0);
            Assert.True(gcrdatabase.GCRDatabase.CreateGCRXMLDataFile(database + "\\" + site + "\\" + name, data));
            return name;
        }

        // Settings as Program.Main leaves them, with both databases of Config.xml pointed at the
        // given folders; Mode.xml selects the master mode, which offers archiving.
        private static void UseDatabases(string database1, string database2)
        {
            string home = TestSettings.Home;
            byte[] words = (byte[])new ResourceManager("cyviRel.Properties.Resources", typeof(Form1).Assembly).GetObject("CyviRelWordsXML");
            Settings.SettingsManager.CreateBinConfigFileIfNotExisted("CyviRelWordsXML.eng", words);
            WordFiles.Words.SetWordFileName("CyviRelWordsXML");
            WordFiles.Words.GetInstance().LoadWords(false);
            // Mode.xml is written straight into the settings folder. Any mode the file held before
            // is replaced.
            File.WriteAllText(Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, "Mode.xml"),
                "<ModeConfiguration><Mode><CyviRel>3</CyviRel><Protocol>0</Protocol><QuickStart>0</QuickStart></Mode></ModeConfiguration>");

            ConfigurationStore.Configuration configuration = ConfigurationStore.Configuration.GetInstance();
            configuration.SetDatabaseName1("Main");
            configuration.SetDatabasePath1(database1);
            configuration.SetDatabaseName2("Secondary");
            configuration.SetDatabasePath2(database2);
            // The three export folders sit under a fresh folder but are not created here. The
            // export tests check which of them exist afterwards.
            string exports = TestSettings.NewFolder();
            configuration.GetConfiguration().Export.LmarsExportPath = Path.Combine(exports, "lmars");
            configuration.GetConfiguration().Export.CsvExportPath = Path.Combine(exports, "csv");
            configuration.GetConfiguration().Export.WesnetExportPath = Path.Combine(exports, "wesnet");
            configuration.SetGraphFileSelectionMode(ConfigurationStore.Configuration.DataSelectionMethod.byFile);
            // The changes made on the singleton are saved, so the window built next starts with
            // these databases and export paths.
            configuration.SaveGeneralConfiguration();
        }

        // Runs the main window and the check once it is shown.
        private static void OnShownMainWindow(Action<Form1> check)
        {
            Form1 form = new Form1();
            // As in the configuration tests, a failure inside Shown is stored, the window is
            // closed either way, and the failure is rethrown once Application.Run returns.
            Exception failure = null;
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
            if (failure != null)
            {
                throw new Exception("main window check failed", failure);
            }
        }

        // Answers the next modal dialogs in turn, as a user would.
        private sealed class DialogAnswers : IDisposable
        {
            /// <summary>
            /// The queued answers are used in order, one for each new modal dialog.
            /// </summary>
            private readonly Queue<Action<Form>> answers;
            private readonly List<Form> answered = new List<Form>();
            /// <summary>
            /// This holds the titles of the dialogs that appeared after all the answers were used
            /// up.
            /// </summary>
            private string unexpected = "";
            private readonly Timer timer = new Timer();

            public DialogAnswers(params Action<Form>[] answers)
            {
                this.answers = new Queue<Action<Form>>(answers);
                timer.Interval = 50;
                timer.Tick += OnTick;
                timer.Start();
            }

            private void OnTick(object sender, EventArgs e)
            {
                // The newest visible modal form not yet seen is taken. Each form is handled once,
                // even if it is still open at the next tick.
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !answered.Contains(f));
                if (dialog != null)
                {
                    answered.Add(dialog);
                    if (answers.Count > 0)
                    {
                        // The answer runs inside the tick handler while the dialog's ShowDialog is
                        // still running. Closing the dialog ends that call.
                        answers.Dequeue()(dialog);
                    }
                    else
                    {
                        // Extra dialogs are cancelled so the command can return. Their titles are
                        // kept, and Dispose then fails the test.
                        unexpected += dialog.Text + " ";
                        dialog.DialogResult = DialogResult.Cancel;
                    }
                }
            }

            public void Dispose()
            {
                timer.Stop();
                timer.Dispose();
                // Both an unused answer and an unexpected dialog make the test fail.
                Assert.Empty(answers);
                Assert.Equal("", unexpected);
            }
        }

        private static void Answer(Form dialog, DialogResult result)
        {
            // Setting DialogResult on a modal form closes it and makes ShowDialog return that
            // result.
            dialog.DialogResult = result;
        }

        // Right-clicks the node and clicks the item of its context menu that has the text.
        private static void ClickTreeMenu(DatabaseTabPage page, TreeNode node, string text)
        {
            // The page's handler builds the context menu for the right-clicked node.
            page.TreeNodeMouseClickEventHandler(page.treeView1, new TreeNodeMouseClickEventArgs(node, MouseButtons.Right, 1, 0, 0));
            // Exactly one visible item with this text must be in the menu, or Single throws.
            MenuItem item = page.treeView1.ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == text && m.Visible);
            item.PerformClick();
        }

        private static TreeNode Node(DatabaseTabPage page, params string[] path)
        {
            // The path starts below the root node, whose text is the database path. Each step must
            // match exactly one child by its text.
            TreeNode node = page.treeView1.Nodes[0];
            foreach (string text in path)
            {
                node = node.Nodes.Cast<TreeNode>().Single(n => n.Text == text);
            }
            return node;
        }

        private static string[] Children(TreeNode node)
        {
            return node.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        [Fact]
        public void StartWritesOnlyTheMissingDefaultSettingsAndOpensTheMainWindow()
        {
            string home = TestSettings.Home;
            // The settings name is switched to the program's own, so the entry point finds the
            // files prepared here.
            Settings.SettingsManager.Initialize("CyviRel");
            string config = Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, "Config.xml");
            // Config.xml already exists with minimal content and Mode.xml is removed. Start-up
            // must leave the first file alone and write the second again.
            File.WriteAllText(config, "<Configuration/>");
            File.Delete(Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, "Mode.xml"));
            Form1 shown = null;
            int databaseTabs = 0;
            Timer closer = new Timer();
            closer.Interval = 100;
            // The timer runs inside the message loop that the entry point starts. It closes the
            // first visible Form1 so the entry point can return, and counts the database tabs
            // first.
            closer.Tick += (s, e) =>
            {
                shown = Application.OpenForms.OfType<Form1>().FirstOrDefault(f => f.Visible);
                if (shown != null)
                {
                    closer.Stop();
                    databaseTabs = shown.databaseTabControl.TabPages.OfType<DatabaseTabPage>().Count();
                    shown.Close();
                }
            };
            closer.Start();
            try
            {
                typeof(Form1).Assembly.EntryPoint.Invoke(null, null);
            }
            finally
            {
                closer.Dispose();
                // The test settings name is restored even if start-up throws, so later tests use
                // their own folders again.
                Settings.SettingsManager.Initialize("CyviRelTest");
            }

            string folder = Path.GetDirectoryName(config);
            Assert.Equal("<Configuration/>", File.ReadAllText(config));
            // The Mode.xml written again holds the value 2, not the 3 that UseDatabases writes.
            Assert.Contains("<CyviRel>2</CyviRel>", File.ReadAllText(Path.Combine(folder, "Mode.xml")));
            foreach (string name in new[] { "Contacts.xml", "DataCollector.xml", "DefaultUnits.xml", "GraphConfig.xml", "Layout.xml", "ReportsConfig.xml", "Units.xml", "CyviRelWordsXML.eng" })
            {
                Assert.True(File.Exists(Path.Combine(folder, name)), name);
            }
            Assert.NotNull(shown);
            Assert.Equal(2, databaseTabs);
        }

        [Fact]
        public void QuickStartPointsBothTreesAtTheNewDatabases()
        {
            // Both tabs first open on databases using Tree. The quick start dialog then points
            // them at the two single-site databases.
            UseDatabases(NewDatabase(Tree, "Pump"), NewDatabase(Tree));
            string spring = NewDatabase("<DatabaseTree><Site id=\"Spring\" /></DatabaseTree>", "Spring");
            string well = NewDatabase("<DatabaseTree><Site id=\"Well\" /></DatabaseTree>", "Well");
            OnShownMainWindow(form =>
            {
                using (new DialogAnswers(dialog =>
                {
                    CustomListView.ListViewEx list = (CustomListView.ListViewEx)Field(dialog, "listViewEx");
                    list.SetCellText((long)Field(dialog, "cellDatabasePath1"), spring);
                    list.SetCellText((long)Field(dialog, "cellDatabasePath2"), well);
                    ((Button)Field(dialog, "okButton")).PerformClick();
                }))
                {
                    form.quickStartMenuItem.PerformClick();
                }

                // Both the form's first path and the configuration's second path must have
                // changed, and each tree is reloaded from its new folder.
                Assert.Equal(spring, form.datatbasePath1);
                Assert.Equal(well, ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database2.databasePath);
                Assert.Equal(new[] { "Spring" }, Children(form.TabPageDatabase1.treeView1.Nodes[0]));
                Assert.Equal(new[] { "Well" }, Children(form.TabPageDatabase2.treeView1.Nodes[0]));
                // After the reload, the first tab is still the first database's page.
                Assert.Same(form.TabPageDatabase1, form.databaseTabControl.TabPages[0]);
            });
        }

        [Fact]
        public void AboutNamesTheProgramAndItsVersion()
        {
            UseDatabases(NewDatabase(Tree), NewDatabase(Tree));
            OnShownMainWindow(form =>
            {
                Form about = null;
                // The dialog is captured and closed, so its type and title can be checked after
                // the menu call returns.
                using (new DialogAnswers(dialog => { about = dialog; dialog.Close(); }))
                {
                    form.aboutMenuItem.PerformClick();
                }
                Assert.IsType<AboutForm.FormAbout>(about);
                Assert.Equal("About CyviRel", about.Text);
            });
        }

        [Fact]
        public void TheSplashShowsOverTheMainWindowAtStart()
        {
            UseDatabases(NewDatabase(Tree), NewDatabase(Tree));
            OnShownMainWindow(form =>
            {
                // The splash must still be visible when the main window's Shown event fires.
                Assert.Contains(Application.OpenForms.Cast<Form>(), f => f is Splash.FormSplash && f.Visible);
            });
        }

        [Fact]
        public void BothTreesShowTheirGroupsSitesAndDataFiles()
        {
            string main = NewDatabase(Tree, "Reservoir", "Pump");
            string file = WriteDataFile(main, "Reservoir", new DateTime(2024, 3, 9, 14, 30, 0));
            string secondary = NewDatabase("<DatabaseTree><Site id=\"Tank\" /></DatabaseTree>", "Tank");
            UseDatabases(main, secondary);
            OnShownMainWindow(form =>
            {
                // The tab texts are the database names set in UseDatabases, and each root node
                // shows the database path.
                Assert.Equal(new[] { "Main", "Secondary" }, form.databaseTabControl.TabPages.Cast<TabPage>().Select(p => p.Text).ToArray());
                Assert.Equal(main, form.TabPageDatabase1.treeView1.Nodes[0].Text);
                Assert.Equal(new[] { "North", "Pump" }, Children(form.TabPageDatabase1.treeView1.Nodes[0]));
                // The XML lists Hill before Empty, yet the tree shows Empty first, so the page
                // orders children by their text.
                Assert.Equal(new[] { "Empty", "Hill" }, Children(Node(form.TabPageDatabase1, "North")));
                TreeNode fileNode = Node(form.TabPageDatabase1, "North", "Hill", "Reservoir").Nodes.Cast<TreeNode>().Single();
                // A file node's tag is tagFileString followed by the file name.
                Assert.Equal(DatabaseTabPage.tagFileString + file, fileNode.Tag);
                // The node text starts with the start time as two-digit day, month and year, then
                // the time. 2024-03-09 14:30:00 shows as "09/03/24 14:30:00".
                Assert.StartsWith("09/03/24 14:30:00", fileNode.Text);
                Assert.True(Node(form.TabPageDatabase1, "North").IsExpanded);
                Assert.Equal(new[] { "Tank" }, Children(form.TabPageDatabase2.treeView1.Nodes[0]));

                // The handler is called with a null sender and the second tab's root. Its menu
                // must offer a merge into the first database, named after it.
                form.TabPageDatabase2.TreeNodeMouseClickEventHandler(null, new TreeNodeMouseClickEventArgs(form.TabPageDatabase2.treeView1.Nodes[0], MouseButtons.Right, 1, 0, 0));
                Assert.Contains(form.TabPageDatabase2.treeView1.ContextMenu.MenuItems.Cast<MenuItem>(), m => m.Text == "Merge into Main" && m.Visible);
            });
        }

        [Fact]
        public void TreeEditsAreReadBackFromDatabaseTreeXml()
        {
            string main = NewDatabase(Tree, "Reservoir", "Pump");
            UseDatabases(main, NewDatabase(Tree));
            OnShownMainWindow(form =>
            {
                DatabaseTabPage page = form.TabPageDatabase1;
                TreeView tree = page.treeView1;

                // The new group is left with its default name when the label edit ends without
                // being cancelled.
                ClickTreeMenu(page, tree.Nodes[0], Text(textIndex.NewGroup));
                tree.SelectedNode.EndEdit(false);

                ClickTreeMenu(page, Node(page, "Pump"), Text(textIndex.Rename));
                // Renaming Pump opens a dialog, which is answered OK. The typed name is committed
                // by ending the label edit.
                using (new DialogAnswers(dialog => Answer(dialog, DialogResult.OK)))
                {
                    tree.Controls.OfType<TextBox>().Single().Text = "Booster";
                    tree.SelectedNode.EndEdit(false);
                }

                // Deleting the Empty group asks for confirmation, which is answered Yes.
                using (new DialogAnswers(dialog => Answer(dialog, DialogResult.Yes)))
                {
                    ClickTreeMenu(page, Node(page, "North", "Empty"), Text(textIndex.DeleteItem));
                }

                TreeNode north = Node(page, "North");
                Rectangle bounds = north.Bounds;
                // The drop point is just inside North's left edge, halfway down the node. It is
                // converted to screen coordinates because DragEventArgs carries screen
                // coordinates.
                Point drop = tree.PointToScreen(new Point(bounds.X + 2, bounds.Y + bounds.Height / 2));
                MethodInfo dragDrop = typeof(DatabaseTabPage).GetMethod("treeView1_DragDrop", BindingFlags.Instance | BindingFlags.NonPublic);
                // The private drop handler is called with Booster's node as the dragged data,
                // moving it under North.
                dragDrop.Invoke(page, new object[] { tree, new DragEventArgs(new DataObject(Node(page, "Booster")), 0, drop.X, drop.Y, DragDropEffects.Move, DragDropEffects.Move) });

                // The tree is rebuilt from DatabaseTree.xml, so the checks that follow show that
                // each edit was saved. The children are sorted first so the checks do not depend
                // on their order.
                page.RefreshDatabaseTree();
                Assert.Equal(new[] { "New group1", "North" }, Children(tree.Nodes[0]).OrderBy(t => t).ToArray());
                Assert.Equal(new[] { "Booster", "Hill" }, Children(Node(page, "North")).OrderBy(t => t).ToArray());
                Assert.Equal("Site:", Node(page, "North", "Booster").Tag);
                // The rename also renamed the site folder on disk.
                Assert.True(Directory.Exists(Path.Combine(main, "Booster")));
                Assert.False(Directory.Exists(Path.Combine(main, "Pump")));
            });
        }

        [Fact]
        public void MergeIntoASiteOfTheSameNameAddsTheFileToThatSite()
        {
            string main = NewDatabase(Tree, "Reservoir", "Pump");
            string file = WriteDataFile(main, "Pump", new DateTime(2024, 3, 9, 14, 30, 0));
            // The second database already has a site called Pump, inside the group East.
            string secondary = NewDatabase("<DatabaseTree><Group id=\"East\"><Site id=\"Pump\" /></Group></DatabaseTree>", "Pump");
            UseDatabases(main, secondary);
            OnShownMainWindow(form =>
            {
                // Merging the first database's Pump copies its data file into the Pump folder of
                // the second database.
                ClickTreeMenu(form.TabPageDatabase1, Node(form.TabPageDatabase1, "Pump"), "Merge into Secondary");

                Assert.True(File.Exists(Path.Combine(secondary, "Pump", file)));
                Assert.Equal(new[] { "East" }, Children(form.TabPageDatabase2.treeView1.Nodes[0]));
                TreeNode pump = Node(form.TabPageDatabase2, "East", "Pump");
                Assert.Equal(DatabaseTabPage.tagFileString + file, pump.Nodes[0].Tag);
                // Splitting on the quoted name and subtracting one counts how often it occurs. One
                // occurrence gives two parts, so 1, which means no second Pump entry was added to
                // the tree file.
                Assert.Equal(1, File.ReadAllText(Path.Combine(secondary, "DatabaseTree.xml")).Split(new[] { "\"Pump\"" }, StringSplitOptions.None).Length - 1);
            });
        }

        [Fact]
        public void ExportFromTheTreeWritesTheTypesAndNamesChosenInTheDialog()
        {
            string main = NewDatabase(Tree, "Reservoir", "Pump");
            WriteDataFile(main, "Pump", new DateTime(2024, 3, 9, 14, 30, 0));
            UseDatabases(main, NewDatabase(Tree));
            OnShownMainWindow(form =>
            {
                using (new DialogAnswers(dialog =>
                {
                    CustomListView.ListViewEx list = (CustomListView.ListViewEx)Field(dialog, "listViewExExportPeriod");
                    // The dialog chooses file names built from the location name and file number,
                    // and turns CSV export on.
                    list.SetCellComboValue((long)Field(dialog, "cellFilenameModeCombo"), (int)ConfigurationStore.Configuration.ExportFilenameModes.LocationNameFileNumber);
                    list.UpdateCellCheck((long)Field(dialog, "cellExportCSVEnableCheck"), true);
                    ((Button)Field(dialog, "buttonOK")).PerformClick();
                }))
                {
                    ClickTreeMenu(form.TabPageDatabase1, Node(form.TabPageDatabase1, "Pump"), Button(textIndex.Export));
                }

                string csv = ConfigurationStore.Configuration.GetInstance().GetConfiguration().Export.CsvExportPath;
                // The CSV folder must hold only "Pump_1.csv", and the LMARS folder must not have
                // been created.
                Assert.Equal(new[] { "Pump_1.csv" }, Directory.GetFiles(csv).Select(Path.GetFileName).ToArray());
                Assert.False(Directory.Exists(ConfigurationStore.Configuration.GetInstance().GetConfiguration().Export.LmarsExportPath));
            });
        }

        [Fact]
        public void MergeIntoMainExportsByTheLocationSettings()
        {
            string main = NewDatabase(Tree, "Reservoir", "Pump");
            // The location settings of Pump in the first database turn on the first LMARS export
            // and name its file.
            LocationConfigurationStore.LocationConfiguration location = new LocationConfigurationStore.LocationConfiguration("Pump", Path.Combine(main, "Pump"));
            location.Lmars[0].ExportData = true;
            location.Lmars[0].ExportFileFilename = "pump.lmars";
            Assert.True(location.SaveLocationConfiguration());
            string secondary = NewDatabase("<DatabaseTree><Site id=\"Pump\" /></DatabaseTree>", "Pump");
            string file = WriteDataFile(secondary, "Pump", new DateTime(2024, 3, 9, 14, 30, 0));
            UseDatabases(main, secondary);
            // The override is switched off only on the singleton in memory, after the settings
            // were saved. The merge must then follow the location's own export choices.
            ConfigurationStore.Configuration.GetInstance().GetConfiguration().Export.ExportTypeAndFilenameOverride.OverrideEnable = false;
            OnShownMainWindow(form =>
            {
                ClickTreeMenu(form.TabPageDatabase2, Node(form.TabPageDatabase2, "Pump"), "Merge into Main");

                Assert.True(File.Exists(Path.Combine(main, "Pump", file)));
                string lmars = ConfigurationStore.Configuration.GetInstance().GetConfiguration().Export.LmarsExportPath;
                // The merge into the first database exported under the location's file name.
                Assert.Equal(new[] { "pump.lmars" }, Directory.GetFiles(lmars).Select(Path.GetFileName).ToArray());
            });
        }

        [Fact]
        public void RestoreAddsSiteFoldersMissingFromTheTree()
        {
            // The Orphan folder exists on disk but is not listed in the tree.
            string main = NewDatabase(Tree, "Reservoir", "Pump", "Orphan");
            UseDatabases(main, NewDatabase(Tree));
            OnShownMainWindow(form =>
            {
                DatabaseTabPage page = form.TabPageDatabase1;
                using (new DialogAnswers(dialog => Answer(dialog, DialogResult.OK)))
                {
                    ClickTreeMenu(page, page.treeView1.Nodes[0], Text(textIndex.RestoreDatabaseTree));
                }
                // Restoring adds Orphan at the top level, among North and Pump.
                Assert.Equal(new[] { "North", "Orphan", "Pump" }, Children(page.treeView1.Nodes[0]));

                // Collapsing and then expanding the whole list also reaches the nested Hill node.
                ClickTreeMenu(page, page.treeView1.Nodes[0], Text(textIndex.CollapseList));
                Assert.False(Node(page, "North").IsExpanded);
                ClickTreeMenu(page, page.treeView1.Nodes[0], Text(textIndex.ExpandList));
                Assert.True(Node(page, "North", "Hill").IsExpanded);
            });
        }

        [Fact]
        public void SearchDownWrapsRoundFromTheLastMatchToTheFirst()
        {
            // Only two site names contain "pump": Pump A inside a group and Pump B at the top
            // level.
            string tree = "<DatabaseTree><Group id=\"North\"><Site id=\"Pump A\" /></Group><Site id=\"Pump B\" /><Site id=\"Tank\" /></DatabaseTree>";
            UseDatabases(NewDatabase(tree), NewDatabase(Tree));
            OnShownMainWindow(form =>
            {
                TreeView tree1 = form.TabPageDatabase1.treeView1;
                // The lower-case search text matches both sites, so the search ignores case.
                form.searchTextBox.Text = "pump";
                List<string> found = new List<string>();
                for (int i = 0; i < 3; i++)
                {
                    form.searchDownButton.PerformClick();
                    found.Add(tree1.SelectedNode.Text);
                }
                // The third search down wraps from Pump B back to Pump A.
                Assert.Equal(new[] { "Pump A", "Pump B", "Pump A" }, found);

                // Searching up from Pump A wraps back to Pump B.
                form.searchUpButton.PerformClick();
                Assert.Equal("Pump B", tree1.SelectedNode.Text);
            });
        }

        [Fact]
        public void ArchiveMovesOnlyDataOlderThanTheArchiveAgeAndEmptyLocationsGo()
        {
            string main = NewDatabase(Tree, "Reservoir", "Pump");
            // The two files are 40 and 20 days old. With an archive age of 30 days, only the first
            // is older than the limit.
            string old = WriteDataFile(main, "Pump", DateTime.Now.AddDays(-40));
            string recent = WriteDataFile(main, "Pump", DateTime.Now.AddDays(-20));
            UseDatabases(main, NewDatabase(Tree));
            string archive = TestSettings.NewFolder();
            ConfigurationStore.Configuration.GetInstance().SetArchivePath(archive);
            ConfigurationStore.Configuration.GetInstance().SetArchiveAgeDays(30);
            OnShownMainWindow(form =>
            {
                DatabaseTabPage page = form.TabPageDatabase1;
                using (new DialogAnswers(dialog => Answer(dialog, DialogResult.OK)))
                {
                    ClickTreeMenu(page, page.treeView1.Nodes[0], Text(textIndex.ArchiveData));
                }
                Assert.True(File.Exists(Path.Combine(archive, "Pump", old)));
                // Only the recent file is left in the Pump folder, and the archive gets its own
                // DatabaseTree.xml.
                Assert.Equal(new[] { recent }, Directory.GetFiles(Path.Combine(main, "Pump")).Select(Path.GetFileName).ToArray());
                Assert.True(File.Exists(Path.Combine(archive, "DatabaseTree.xml")));

                using (new DialogAnswers(dialog => Answer(dialog, DialogResult.OK)))
                {
                    // Removing empty locations deletes Reservoir, which has a folder but no files,
                    // and leaves Hill empty. The Empty group is filtered out before the check, so
                    // whether it stays is not tested.
                    ClickTreeMenu(page, page.treeView1.Nodes[0], Text(textIndex.RemoveEmptyLocations));
                }
                Assert.False(Directory.Exists(Path.Combine(main, "Reservoir")));
                Assert.Equal(new[] { "Hill" }, Children(Node(page, "North")).Where(t => t != "Empty").ToArray());
                Assert.Empty(Children(Node(page, "North", "Hill")));
                Assert.Contains("Pump", Children(page.treeView1.Nodes[0]));
            });
        }

        [Fact]
        public void TheDatabaseReportListsEachSiteWithItsFilesUnderItsGroups()
        {
            string main = NewDatabase(Tree, "Reservoir", "Pump");
            WriteDataFile(main, "Reservoir", new DateTime(2024, 3, 9, 14, 30, 0));
            WriteDataFile(main, "Reservoir", new DateTime(2024, 3, 10, 6, 0, 0));
            UseDatabases(main, NewDatabase(Tree));
            OnShownMainWindow(form =>
            {
                string[][] rows = null;
                using (new DialogAnswers(dialog =>
                {
                    // The report dialog holds a single ListView. Its rows are copied as the texts
                    // of their subitems before the dialog is closed.
                    ListView report = dialog.Controls.OfType<ListView>().Single();
                    rows = report.Items.Cast<ListViewItem>().Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToArray();
                    dialog.Close();
                }))
                {
                    ClickTreeMenu(form.TabPageDatabase1, form.TabPageDatabase1.treeView1.Nodes[0], Button(textIndex.DatabaseReport));
                }
                // A group row has a name and two empty columns.
                Assert.Equal(new[] { "North", "", "" }, rows[0]);
                // Reservoir is indented under its groups and shows two files. Its time equals the
                // start of the later file, 06:00, plus four samples of 900 s, which gives
                // 07:00:00.
                Assert.Equal(new[] { "        Reservoir", "2", new DateTime(2024, 3, 10).ToShortDateString() + " 07:00:00" }, rows.Single(r => r[0].Trim() == "Reservoir"));
                // A site without files shows 0 and an empty time.
                Assert.Equal(new[] { "Pump", "0", "" }, rows.Single(r => r[0] == "Pump"));
                Assert.Equal(new[] { Text(textIndex.Total) + " (2)", "2", "" }, rows.Last());
            });
        }

        [Fact]
        public void LocationSettingsSaveTheExportChoicesInTheSiteLocationFile()
        {
            string main = NewDatabase(Tree, "Reservoir", "Pump");
            UseDatabases(main, NewDatabase(Tree));
            OnShownMainWindow(form =>
            {
                using (new DialogAnswers(dialog =>
                {
                    // The location properties dialog has one TabControl. The test edits the second
                    // row of its CSV page and confirms with the dialog's accept button.
                    ExportCSVTabPage csv = dialog.Controls.OfType<TabControl>().Single().TabPages.OfType<ExportCSVTabPage>().Single();
                    long[] checks = (long[])Field(csv, "cellExportCSVEnableCheck");
                    long[] names = (long[])Field(csv, "cellExportCSVFileName");
                    csv.locationPropertiesExportTabPageListViewEx.UpdateCellCheck(checks[1], true);
                    csv.locationPropertiesExportTabPageListViewEx.SetCellText(names[1], "pump2.csv");
                    ((Button)dialog.AcceptButton).PerformClick();
                }))
                {
                    ClickTreeMenu(form.TabPageDatabase1, Node(form.TabPageDatabase1, "Pump"), Button(textIndex.LocationProperties));
                }
            });

            // The check runs after the window has closed, reading the Pump folder's location file
            // directly.
            LocationConfigurationStore.LocationConfiguration saved = new LocationConfigurationStore.LocationConfiguration("Pump", Path.Combine(main, "Pump"));
            Assert.True(saved.LoadLocationConfiguration());
            Assert.True(saved.Csv[1].ExportData);
            Assert.Equal("pump2.csv", saved.Csv[1].ExportFileFilename);
            // The first CSV row was not edited, so it stays off.
            Assert.False(saved.Csv[0].ExportData);
        }

        [Fact]
        public void LocationSelectReturnsAPickedSiteOrCreatesATypedOne()
        {
            string main = NewDatabase(Tree, "Reservoir", "Pump");
            UseDatabases(main, NewDatabase(Tree));
            OnShownMainWindow(form =>
            {
                ImageList images = null;
                // The form fills in the image list that its database tree uses, and the selection
                // dialog is given the same list.
                form.GetDatabaseTreeImageList(ref images);
                FormLocationSelect pick = new FormLocationSelect(main, ref images);
                using (new DialogAnswers(dialog =>
                {
                    TreeView tree = (TreeView)Field(dialog, "treeView1");
                    tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Pump");
                    ((Button)Field(dialog, "OKButton")).PerformClick();
                }))
                {
                    // ShowDialog makes the dialog modal, which is what lets DialogAnswers find and
                    // answer it.
                    Assert.Equal(DialogResult.OK, pick.ShowDialog(form));
                }
                Assert.Equal("Pump", pick.selectedLocation);

                FormLocationSelect typed = new FormLocationSelect(main, ref images);
                using (new DialogAnswers(dialog =>
                {
                    ((TextBox)Field(dialog, "locationTextBox")).Text = " Well ";
                    ((Button)Field(dialog, "OKButton")).PerformClick();
                }))
                {
                    Assert.Equal(DialogResult.OK, typed.ShowDialog(form));
                }
                Assert.Equal("Well", typed.selectedLocation);
                Assert.True(Directory.Exists(Path.Combine(main, "Well")));
                Assert.Contains("<Site id=\"Well\"", File.ReadAllText(Path.Combine(main, "DatabaseTree.xml")));
            });
        }

        [Fact]
        public void DoubleClickingASiteMakesItTheSelectedSite()
        {
            string main = NewDatabase(Tree, "Reservoir", "Pump");
            UseDatabases(main, NewDatabase(Tree));
            OnShownMainWindow(form =>
            {
                TreeView tree = form.TabPageDatabase1.treeView1;
                tree.SelectedNode = Node(form.TabPageDatabase1, "Pump");
                // The private double-click handler acts on the tree's selected node, which is set
                // to Pump just before.
                MethodInfo doubleClick = typeof(DatabaseTabPage).GetMethod("TreeViewDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic);
                doubleClick.Invoke(form.TabPageDatabase1, new object[] { tree, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0) });

                // The site becomes the form's selected site, with the first database's path, and
                // the status bar shows its name.
                Assert.Equal("Pump", form.selectedSiteName);
                Assert.Equal(main, form.selectedSiteDatabasePath);
                Assert.Contains("Pump", form.statusLabel.Text);
            });
        }
    }
}
