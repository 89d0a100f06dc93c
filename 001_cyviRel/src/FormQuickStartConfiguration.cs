/*
 * A configuration dialog for two database names and paths and the always-direct communications
 * flag, laid out as rows in a ListViewEx. The constructor builds the rows from the
 * ConfigurationStore singleton and keeps the long reference each create call returns. Those
 * references are later used to read cells back and to tell which cell raised a user event. The
 * Browse buttons raise that event, and the handler opens a folder browser that writes into the
 * matching path cell. OK writes every value to the configuration and persists it. If either
 * database path no longer matches the parent form, the parent's paths are updated and its database
 * selection and tree states are reinitialised; Cancel closes without writing anything.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using CodeVendor.Controls;
using CustomListView;
using WordFiles;
using ConfigurationStore;

namespace cyviRel
{
    public class FormQuickStartConfiguration : Form
    {
        /// <summary>
        /// The owning main form, whose datatbasePath1 and datatbasePath2 fields are compared and
        /// updated in SaveGeneralDefaults.
        /// </summary>
        readonly Form1 parentForm;

        // Widget handles
        private long cellDatabaseName1;
        /// <summary>
        /// Each field holds the reference ListViewEx returned when the cell was created.
        /// GetCellText, SetCellText and GetCellCheck take these references, and
        /// GeneralConfigUserEvent compares incoming event references against the button ones.
        /// </summary>
        private long cellDatabasePath1;
        private long cellDatabasePath1BrowseButton;
        private long cellDatabaseName2;
        private long cellDatabasePath2;
        private long cellDatabasePath2BrowseButton;
        private long cellAlwaysDirectCommsCheck;

        private System.ComponentModel.IContainer components = null;
        private ListViewEx listViewEx;
        private CodeVendor.Controls.Grouper quickStartConfigHeader;
        private CodeVendor.Controls.Grouper quickStartConfigFooterGrouper;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;

        public FormQuickStartConfiguration(ref Form1 parent)
        {
            InitializeComponent();
            parentForm = parent;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;

            //set the form texts
            this.Text = Words.GetText(752);
            quickStartConfigHeader.GroupTextBoxTitle = Words.GetText(548);
            quickStartConfigHeader.GroupTextDescriptionBoxTitle = Words.GetText(44);
            okButton.Text = Words.GetText(53);
            cancelButton.Text = Words.GetText(91);

            //setup the list view
            listViewEx.OnUserEvent += new ListViewEx.UserEvent(this.GeneralConfigUserEvent);
            listViewEx.Items.Clear();
            listViewEx.Groups.Clear();
            listViewEx.Columns.Clear();
            listViewEx.GridLines = false;
            // Seven columns: a 200-pixel parameter column and six 100-pixel value columns, with
            // the headers hidden below.
            listViewEx.Columns.Add("Parameter", 200, HorizontalAlignment.Left);
            listViewEx.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewEx.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewEx.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewEx.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewEx.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewEx.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewEx.HeaderStyle = ColumnHeaderStyle.None;        //column names not displayed

            const int backgroundIndentIndex = 2;
            const int textIndentIndex = 5;
            ListViewItem settingsGroupHeading = listViewEx.CreateListSeperatorItem(Words.GetText(45), backgroundIndentIndex);
            listViewEx.CreateListSeperatorItemSpacers(ref settingsGroupHeading, textIndentIndex);

            ListViewItem databaseName1 = listViewEx.CreateListItem(Words.GetTextPrompt(46));
            // Cells are seeded from the current stored configuration, so the dialog opens showing
            // the saved values.
            string name1 = ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database1.databaseName;
            cellDatabaseName1 = listViewEx.CreateListEditSubItem(ref databaseName1, name1, 255, textIndentIndex, "");

            ListViewItem comboId1 = listViewEx.CreateListItem(Words.GetTextPrompt(47));
            // The first pass sizes the arrays: one slot for the current path plus one for each
            // non-null, non-empty history entry among indices 0 to 9. For example, if entries 0
            // and 3 are filled, sel1 becomes [current, h0, h3] and sel1ID becomes [0, 1, 4]. Both
            // passes use the same filter, so the second pass fills exactly the slots counted here.
            int sel1Count = 1;
            for (int i = 0; i < 10; i++)
            {
                string tmpDatabasePath = ConfigurationStore.Configuration.GetInstance().GetDatabasePath1History(i);
                if (tmpDatabasePath != null && tmpDatabasePath.Length > 0)
                {
                    sel1Count++;
                }
            }

            string[] sel1 = new string[sel1Count];
            int[] sel1ID = new int[sel1Count];
            int tmp_count = 0;
            // Slot 0 always holds the configured path, with ID 0; each history entry gets ID
            // history index + 1.
            sel1[tmp_count] = ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database1.databasePath;
            sel1ID[tmp_count++] = 0;
            for (int i = 0; i < 10; i++)
            {
                string tmpDatabasePath = ConfigurationStore.Configuration.GetInstance().GetDatabasePath1History(i);
                if (tmpDatabasePath != null && tmpDatabasePath.Length > 0)
                {
                    sel1[tmp_count] = tmpDatabasePath;
                    sel1ID[tmp_count++] = i + 1;
                }
            }

            cellDatabasePath1 = listViewEx.CreateListComboEditFolderPathSubItem(ref comboId1, sel1, sel1ID, 0, textIndentIndex, "");
            cellDatabasePath1BrowseButton = listViewEx.CreateListButtonSubItem(ref comboId1, Words.GetTextButton(50));
            listViewEx.MakeCellPrintable(cellDatabasePath1BrowseButton, false);

            ListViewItem databaseName2 = listViewEx.CreateListItem(Words.GetTextPrompt(48));
            string name2 = ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database2.databaseName;
            cellDatabaseName2 = listViewEx.CreateListEditSubItem(ref databaseName2, name2, 255, textIndentIndex, "");

            ListViewItem comboId2 = listViewEx.CreateListItem(Words.GetTextPrompt(49));
            // Same two-pass build as database 1, but using the database 2 history and configured
            // path.
            int sel2Count = 1;
            for (int i = 0; i < 10; i++)
            {
                string tmpDatabasePath = ConfigurationStore.Configuration.GetInstance().GetDatabasePath2History(i);
                if (tmpDatabasePath != null && tmpDatabasePath.Length > 0)
                {
                    sel2Count++;
                }
            }

            string[] sel2 = new string[sel2Count];
            int[] sel2ID = new int[sel2Count];
            tmp_count = 0;
            sel2[tmp_count] = ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database2.databasePath;
            sel2ID[tmp_count++] = 0;
            for (int i = 0; i < 10; i++)
            {
                string tmpDatabasePath = ConfigurationStore.Configuration.GetInstance().GetDatabasePath2History(i);
                if (tmpDatabasePath != null && tmpDatabasePath.Length > 0)
                {
                    sel2[tmp_count] = tmpDatabasePath;
                    sel2ID[tmp_count++] = i + 1;
                }
            }

            cellDatabasePath2 = listViewEx.CreateListComboEditFolderPathSubItem(ref comboId2, sel2, sel2ID, 0, textIndentIndex, "");
            cellDatabasePath2BrowseButton = listViewEx.CreateListButtonSubItem(ref comboId2, Words.GetTextButton(50));
            listViewEx.MakeCellPrintable(cellDatabasePath2BrowseButton, false);
            //filler
            listViewEx.CreateListItem("");

            //Communications
            ListViewItem communicationsGroupHeading = listViewEx.CreateListSeperatorItem(Words.GetText(51), backgroundIndentIndex);
            listViewEx.CreateListSeperatorItemSpacers(ref communicationsGroupHeading, textIndentIndex);

            ListViewItem alwaysDirect = listViewEx.CreateListItem(Words.GetTextPrompt(522));
            // The check box starts from the stored always-direct setting.
            cellAlwaysDirectCommsCheck = listViewEx.CreateListCheckItem(ref alwaysDirect, Words.GetText(523), ConfigurationStore.Configuration.GetInstance().GetCommsAlwaysDirect(), textIndentIndex, "");

        }

        /// <summary>
        /// Only the two browse-button references trigger an action; events from any other cell are
        /// ignored.
        /// </summary>
        private void GeneralConfigUserEvent(object sender, EventArgs e)        //this is a call back handler for the user event call back mechanism of the listviewtext box. 
        {
            //need to decide what type of user event this is
            long cellReference = listViewEx.GetUserEventCellItemReference();            //it is cell in a row in the listview
            if (cellReference == cellDatabasePath1BrowseButton)
            {
                UpdateDatabase1();
            }
            if (cellReference == cellDatabasePath2BrowseButton)
            {
                UpdateDatabase2();
            }
        }

        /// <summary>
        /// The browser opens at the cell's current text, and the new-folder button is hidden, so
        /// only existing folders can be picked. Cancelling leaves the cell unchanged.
        /// </summary>
        private void UpdateDatabase1()
        {
            string currentPath;
            listViewEx.GetCellText(cellDatabasePath1, out currentPath);
            FolderBrowserDialog fb;
            fb = new FolderBrowserDialog();
            fb.Description = Words.GetText(137);		//"Select the folder for database";  
            fb.SelectedPath = currentPath;
            fb.ShowNewFolderButton = false;
            if (fb.ShowDialog() == DialogResult.OK)
            {
                listViewEx.SetCellText(cellDatabasePath1, fb.SelectedPath);
            }
        }

        /// <summary>
        /// Same behaviour as UpdateDatabase1, applied to the database 2 path cell.
        /// </summary>
        private void UpdateDatabase2()
        {
            string currentPath;
            listViewEx.GetCellText(cellDatabasePath2, out currentPath);
            FolderBrowserDialog fb;
            fb = new FolderBrowserDialog();
            fb.Description = Words.GetText(137);		//"Select the folder for database";  
            fb.SelectedPath = currentPath;
            fb.ShowNewFolderButton = false;
            if (fb.ShowDialog() == DialogResult.OK)
            {
                listViewEx.SetCellText(cellDatabasePath2, fb.SelectedPath);
            }
        }

        /// <summary>
        /// Cell values are written through the configuration setters and then persisted by
        /// SaveGeneralConfiguration. The change check that follows reads paths back from the
        /// configuration, so it compares the parent's fields with the values just stored.
        /// </summary>
        public void SaveGeneralDefaults()
        {
            ConfigurationStore.Configuration.DatabaseStruct currentDatabase1 = ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database1;
            ConfigurationStore.Configuration.DatabaseStruct currentDatabase2 = ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database2;
            ConfigurationStore.Configuration.DataSelectionMethod currentExpandShowComment = ConfigurationStore.Configuration.GetInstance().GetGraphFileSelectionMode();

            //get all the values from the displayed panels
            string database1Name;
            listViewEx.GetCellText(cellDatabaseName1, out database1Name);
            string database1Path;
            listViewEx.GetCellText(cellDatabasePath1, out database1Path);
            string database2Name;
            listViewEx.GetCellText(cellDatabaseName2, out database2Name);
            string database2Path;
            listViewEx.GetCellText(cellDatabasePath2, out database2Path);

            ConfigurationStore.Configuration.GetInstance().SetDatabaseName1(database1Name);
            ConfigurationStore.Configuration.GetInstance().SetDatabasePath1(database1Path);
            ConfigurationStore.Configuration.GetInstance().SetDatabaseName2(database2Name);
            ConfigurationStore.Configuration.GetInstance().SetDatabasePath2(database2Path);


            //directcomms
            bool alwaysdirect;
            listViewEx.GetCellCheck(cellAlwaysDirectCommsCheck, out alwaysdirect);
            ConfigurationStore.Configuration.GetInstance().SetCommsAlwaysDirect(alwaysdirect);

            ConfigurationStore.Configuration.GetInstance().SaveGeneralConfiguration();

            //check the databases are changed; if so report so they can be updated
            if ((parentForm.datatbasePath1 != ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database1.databasePath) || (parentForm.datatbasePath2 != ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database2.databasePath))
            {
                // Both paths are copied even if only one changed, and the parent's select and
                // tree-state setup then run once.
                parentForm.datatbasePath1 = ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database1.databasePath;
                parentForm.datatbasePath2 = ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database2.databasePath;
                parentForm.InitialseDatabaseSelect();
                parentForm.InitialiseDatabaseTreeStates();
            }
        }

        /// <summary>
        /// Saving happens before the result is set, so an exception in SaveGeneralDefaults leaves
        /// the dialog open.
        /// </summary>
        private void OnOkButtonClick(object sender, System.EventArgs e)
        {
            SaveGeneralDefaults();
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Nothing is written until SaveGeneralDefaults, so cancelling discards all edits,
        /// including folders picked with Browse.
        /// </summary>
        private void OnCancelButtonClick(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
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
        /// Designer layout; the bracketed texts are replaced in the constructor with localized
        /// strings.
        /// </summary>
        private void InitializeComponent()
        {
            this.quickStartConfigFooterGrouper = new CodeVendor.Controls.Grouper();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.quickStartConfigHeader = new CodeVendor.Controls.Grouper();
            this.listViewEx = new ListViewEx();
            this.quickStartConfigFooterGrouper.SuspendLayout();
            this.SuspendLayout();
            // 
            // quickStartConfigFooterGrouper
            // 
            this.quickStartConfigFooterGrouper.BackgroundColor = Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.quickStartConfigFooterGrouper.BackgroundGradientColor = Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.quickStartConfigFooterGrouper.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Vertical;
            this.quickStartConfigFooterGrouper.BorderColor = Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(223)))), ((int)(((byte)(223)))));
            this.quickStartConfigFooterGrouper.BorderThickness = 1F;
            this.quickStartConfigFooterGrouper.Controls.Add(this.okButton);
            this.quickStartConfigFooterGrouper.Controls.Add(this.cancelButton);
            this.quickStartConfigFooterGrouper.Dock = DockStyle.Bottom;
            this.quickStartConfigFooterGrouper.ForeColor = Color.White;
            this.quickStartConfigFooterGrouper.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.None;
            this.quickStartConfigFooterGrouper.GroupTextBoxColor = Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.quickStartConfigFooterGrouper.GroupTextBoxFullWidth = true;
            this.quickStartConfigFooterGrouper.GroupTextBoxGradientColor = Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(72)))), ((int)(((byte)(117)))));
            this.quickStartConfigFooterGrouper.GroupTextBoxHeightOffset = 0;
            this.quickStartConfigFooterGrouper.GroupTextBoxIcon = null;
            this.quickStartConfigFooterGrouper.GroupTextBoxImage = null;
            this.quickStartConfigFooterGrouper.GroupTextBoxPaint = true;
            this.quickStartConfigFooterGrouper.GroupTextBoxTextColor = Color.White;
            this.quickStartConfigFooterGrouper.GroupTextBoxTitle = "";
            this.quickStartConfigFooterGrouper.GroupTextDescriptionBoxTitle = "";
            this.quickStartConfigFooterGrouper.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.Button;
            this.quickStartConfigFooterGrouper.Location = new System.Drawing.Point(0, 366);
            this.quickStartConfigFooterGrouper.Name = "quickStartConfigFooterGrouper";
            this.quickStartConfigFooterGrouper.Padding = new Padding(20);
            this.quickStartConfigFooterGrouper.RoundBottomLeftCorner = false;
            this.quickStartConfigFooterGrouper.RoundBottomRightCorner = false;
            this.quickStartConfigFooterGrouper.RoundCorners = 10;
            this.quickStartConfigFooterGrouper.RoundTopLeftCorner = false;
            this.quickStartConfigFooterGrouper.RoundTopRightCorner = false;
            this.quickStartConfigFooterGrouper.ShadowColor = Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(78)))), ((int)(((byte)(118)))));
            this.quickStartConfigFooterGrouper.ShadowControl = false;
            this.quickStartConfigFooterGrouper.ShadowThickness = 2;
            this.quickStartConfigFooterGrouper.Size = new System.Drawing.Size(845, 35);
            this.quickStartConfigFooterGrouper.TabIndex = 7;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.okButton.ForeColor = SystemColors.WindowText;
            this.okButton.Location = new System.Drawing.Point(670, 5);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "<OK>";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.OnOkButtonClick);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.cancelButton.ForeColor = SystemColors.WindowText;
            this.cancelButton.Location = new System.Drawing.Point(755, 5);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "<Cancel>";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.OnCancelButtonClick);
            // 
            // quickStartConfigHeader
            // 
            this.quickStartConfigHeader.BackgroundColor = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
            this.quickStartConfigHeader.BackgroundGradientColor = Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
            this.quickStartConfigHeader.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.None;
            this.quickStartConfigHeader.BorderColor = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
            this.quickStartConfigHeader.BorderThickness = 1F;
            this.quickStartConfigHeader.Dock = DockStyle.Top;
            this.quickStartConfigHeader.ForeColor = Color.White;
            this.quickStartConfigHeader.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.None;
            this.quickStartConfigHeader.GroupTextBoxColor = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
            this.quickStartConfigHeader.GroupTextBoxFullWidth = true;
            this.quickStartConfigHeader.GroupTextBoxGradientColor = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
            this.quickStartConfigHeader.GroupTextBoxHeightOffset = 0;
            this.quickStartConfigHeader.GroupTextBoxIcon = null;
            this.quickStartConfigHeader.GroupTextBoxImage = null;
            this.quickStartConfigHeader.GroupTextBoxPaint = true;
            this.quickStartConfigHeader.GroupTextBoxTextColor = Color.White;
            this.quickStartConfigHeader.GroupTextBoxTitle = "<Configuration>";
            this.quickStartConfigHeader.GroupTextDescriptionBoxTitle = "<>";
            this.quickStartConfigHeader.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.Header;
            this.quickStartConfigHeader.Location = new System.Drawing.Point(0, 0);
            this.quickStartConfigHeader.Name = "quickStartConfigHeader";
            this.quickStartConfigHeader.Padding = new Padding(20);
            this.quickStartConfigHeader.RoundBottomLeftCorner = true;
            this.quickStartConfigHeader.RoundBottomRightCorner = true;
            this.quickStartConfigHeader.RoundCorners = 10;
            this.quickStartConfigHeader.RoundTopLeftCorner = false;
            this.quickStartConfigHeader.RoundTopRightCorner = false;
            this.quickStartConfigHeader.ShadowColor = Color.FromArgb(((int)(((byte)(161)))), ((int)(((byte)(171)))), ((int)(((byte)(181)))));
            this.quickStartConfigHeader.ShadowControl = true;
            this.quickStartConfigHeader.ShadowThickness = 2;
            this.quickStartConfigHeader.Size = new System.Drawing.Size(845, 55);
            this.quickStartConfigHeader.TabIndex = 6;
            // 
            // listViewEx
            // 
            this.listViewEx.Anchor = ((AnchorStyles)(((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right))));
            this.listViewEx.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F);
            this.listViewEx.HideSelection = false;
            this.listViewEx.Location = new System.Drawing.Point(10, 65);
            this.listViewEx.Name = "listViewEx";
            this.listViewEx.OwnerDraw = true;
            this.listViewEx.Size = new System.Drawing.Size(821, 290);
            this.listViewEx.TabIndex = 0;
            this.listViewEx.UseCompatibleStateImageBehavior = false;
            this.listViewEx.View = View.Details;
            // 
            // FormQuickStartConfiguration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(845, 401);
            this.Controls.Add(this.quickStartConfigFooterGrouper);
            this.Controls.Add(this.quickStartConfigHeader);
            this.Controls.Add(this.listViewEx);
            this.Name = "FormQuickStartConfiguration";
            this.Text = "FormQuickStartConfiguration";
            this.quickStartConfigFooterGrouper.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
