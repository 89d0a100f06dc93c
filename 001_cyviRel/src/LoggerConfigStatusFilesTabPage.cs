/*
 * Shows one memory file's address layout from a ValbeLia header as read-only rows on its own tab
 * page. The constructor sets the tab title from the 1-based file number, creates and docks an
 * owner-drawn ListViewEx, hooks its user event and fills the list. The list is filled only from
 * the constructor. The rows show the start and end addresses with the span between them, the
 * mission and DL addresses with the distance between them, and the config value.
 */
using System;
using System.Windows.Forms;
using CustomListView;
using valbeLia;
using ConfigurationStore;
using WordFiles;
using timeConvert;


namespace cyviRel
{
    public class LoggerConfigStatusFilesTabPage : TabPage
    {
        private Form1 parentForm;
        public CustomListView.ListViewEx listViewEx1;

        private TabControl tabCtrl;

        private int channelCount;

        ValbeLia header;
        int fileNumber;

        public LoggerConfigStatusFilesTabPage(Form1 parent, ValbeLia header, int fileNumber, TabControl tabctrl)
            : base("")
        {
            tabCtrl = tabctrl;
            parentForm = parent;
            this.header = header;
            this.fileNumber = fileNumber;
            // fileNumber is zero-based; adding 1 gives the number shown in the tab text, so file 0
            // is labelled 1.
            String tabTxt = Words.GetTextD(84, fileNumber+1);
            this.Text = tabTxt;

            listViewEx1 = new CustomListView.ListViewEx();
            listViewEx1.ShowItemToolTips = true;
            listViewEx1.FullRowSelect = true;
            listViewEx1.Dock = DockStyle.Fill;
            listViewEx1.View = System.Windows.Forms.View.Details;
            listViewEx1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // Column headers are hidden, so the column titles added later are never shown.
            this.listViewEx1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;            
            this.listViewEx1.OwnerDraw = true;
            this.listViewEx1.UseCompatibleStateImageBehavior = false;
            this.listViewEx1.OnUserEvent += new CustomListView.ListViewEx.UserEvent(LoggerConfigStatusUserEvent);

            this.Controls.Add(this.listViewEx1);

            this.CreateStatusConfigFilesGroup();

        }

        private void LoggerConfigStatusUserEvent(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Always reports false.
        /// </summary>
        public bool GetFileUploadState()
        {
            return false;
        }

        private void CreateStatusConfigFilesGroup()
        {
            // The channel count is read but this page's rows do not use it.
            channelCount = header.GetLoggerHardwareChannelHeaderCount();
            listViewEx1.ClearAllItems();

            listViewEx1.GridLines = false;
            listViewEx1.Columns.Add("Parameter", 150, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 150, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 100, HorizontalAlignment.Left);

            String cfgStr = Words.GetTextD(174, fileNumber+1);

            ListViewItem lvi = listViewEx1.CreateListSeperatorItem(cfgStr, 2);
            listViewEx1.CreateListSeperatorItemSpacers(ref lvi, 3);

            uint startAddress, endAddress, missionAddress, DLAddress;
            ushort config;
            // All five values come from the header for this page's file number.
            header.GetMemoryAddresses(fileNumber, out startAddress, out endAddress, out missionAddress, out DLAddress, out config);

            string startString = startAddress.ToString();
            String endString = endAddress.ToString();
            String missionString = missionAddress.ToString();
            String DLString = DLAddress.ToString();
            String configString = config.ToString();

            ListViewItem newItem1 = listViewEx1.CreateListItem(Words.GetTextPrompt(388));
            long cellk1 = listViewEx1.CreateListEditSubItem(ref newItem1, startString, 64, 1, "");
            listViewEx1.MakeCellEditable(cellk1, false);


            endString += " (";
            // Appends the span in brackets: a start of 1000 and an end of 5000 show as "5000
            // (4000)".
            endString += (endAddress - startAddress).ToString();
            endString += ")";
            long cellk3 = listViewEx1.CreateListPromptSubItem(ref newItem1, Words.GetTextPrompt(389), 1, "");
            listViewEx1.MakeCellEditable(cellk3, false);

            long cellk2 = listViewEx1.CreateListEditSubItem(ref newItem1, endString, 64, 1, "");
            listViewEx1.MakeCellEditable(cellk2, false);



            ListViewItem newItem2 = listViewEx1.CreateListItem(Words.GetTextPrompt(390));
            long cellk4 = listViewEx1.CreateListEditSubItem(ref newItem2, missionString, 64, 1, "");
            listViewEx1.MakeCellEditable(cellk4, false);


            DLString += " (";
            uint difference;
            // Treats the area from start to end as circular. If DL is past mission, the distance
            // is DL minus mission; otherwise it wraps through the end. For start 0, end 1000,
            // mission 800 and DL 200, the result is 200 + 200 = 400. Equal DL and mission
            // addresses take the wrap branch and give end minus start.
            if (DLAddress > missionAddress)
                difference = DLAddress - missionAddress;
            else
            {
                difference = endAddress - missionAddress;
                difference += DLAddress - startAddress;
            }
            DLString += difference.ToString();
            DLString += ")";
            long cellk6 = listViewEx1.CreateListPromptSubItem(ref newItem2, Words.GetTextPrompt(391), 1, "");
            listViewEx1.MakeCellEditable(cellk6, false);

            long cellk5 = listViewEx1.CreateListEditSubItem(ref newItem2, DLString, 64, 1, "");
            listViewEx1.MakeCellEditable(cellk5, false);



            ListViewItem newItem3 = listViewEx1.CreateListItem(Words.GetTextPrompt(392));
            long cellk7 = listViewEx1.CreateListEditSubItem(ref newItem3, configString, 64, 1, "");
            listViewEx1.MakeCellEditable(cellk7, false);

            listViewEx1.CreateListItem("");
        }

        public void UpdateSYBEVANHeaderFromStatusList()
        {
        }
    }
}
