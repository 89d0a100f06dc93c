/*
 * Builds a tab page whose owner-drawn list holds one UDP group: a header row with an upload check
 * box, then a row with a locked prompt and an editable address cell. The constructor configures
 * the list, makes it writable only when the telemetry access level is Full, and builds the rows
 * through CreateUDPConfig. The references of the upload box and the address cell are stored in
 * fields for later calls.
 */
using valbeLia;
using gcrTelemetryHeader;
using ConfigurationStore;
using WordFiles;
using System;
using System.Windows.Forms;

namespace cyviRel
{
    public class TelemetryConfigUDPTabPage : TabPage
    {
        private Form1 parentForm;
        public CustomListView.ListViewEx listViewEx1 = null;

        ValbeLia header = null;
        GCRTelemetryHeader telemetryHeader = null;

        /// <summary>
        /// References returned by the list while CreateUDPGroup builds the rows. Before that they
        /// are 0.
        /// </summary>
        long cellUploadCheck;
        long cellUDPAddress;

        public TelemetryConfigUDPTabPage(Form1 parent, ValbeLia header, GCRTelemetryHeader telemetryHeader, TabControl tabctrl) : base("")
        {
            parentForm = parent;
            this.header = header;
            this.telemetryHeader = telemetryHeader;
            string title = "<UDP>";

            Text = title;

            // Same list settings as the other telemetry tabs: details view, hidden column headers,
            // owner drawing, docked to fill the tab.
            listViewEx1 = new CustomListView.ListViewEx
            {
                ShowItemToolTips = true,
                FullRowSelect = true,
                Dock = System.Windows.Forms.DockStyle.Fill,
                View = System.Windows.Forms.View.Details,
                BorderStyle = System.Windows.Forms.BorderStyle.None,
                HeaderStyle = ColumnHeaderStyle.None,
                OwnerDraw = true,
                UseCompatibleStateImageBehavior = false
            };
            listViewEx1.OnUserEvent += new CustomListView.ListViewEx.UserEvent(TelemetryConfigUserEvent);

            // If access level to configuration is set to write, activate it.
            var configInstance = Configuration.GetInstance();
            // The list is editable only at the Full access level and read-only otherwise.
            if (configInstance.GetConfiguration().CyvirelMode.telemetryConfigurationAccessLevel == Configuration.LoggerConfigurationAccessLevels.Full)
            {
                listViewEx1.IsReadOnly = false;
            }
            else
            {
                listViewEx1.IsReadOnly = true;
            }

            Controls.Add(listViewEx1);

            CreateUDPConfig();
        }

        /// <summary>
        /// Clears the list, adds six columns totalling 680 pixels whose first column is 1 pixel
        /// wide and so hides the item text, then adds the UDP group.
        /// </summary>
        public void CreateUDPConfig()
        {
            listViewEx1.ClearAllItems();
            listViewEx1.GridLines = false;

            listViewEx1.Columns.Add("Parameter", 1, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 160, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 150, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 150, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 150, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 69, HorizontalAlignment.Left);

            CreateUDPGroup();
        }

        void TelemetryConfigUserEvent(Object sender, EventArgs e)
        {
            long cellItemReference = listViewEx1.GetUserEventCellItemReference();

        }

        /// <summary>
        /// Adds the header row with three spacer cells and an unticked upload box excluded from
        /// printing, then the address row, then a closing empty row.
        /// </summary>
        void CreateUDPGroup()
        {
            ListViewItem item = listViewEx1.CreateListSeperatorItem("<UDP Configuration>", 2);
            listViewEx1.CreateListSeperatorItemSpacers(ref item, 3);


            cellUploadCheck = listViewEx1.CreateListSeperatorCheckItem(ref item, Words.GetText(72), false, 1, "Check to upload these parameters");
            listViewEx1.MakeCellPrintable(cellUploadCheck, false);                                 // and not printable

            item = listViewEx1.CreateListItem("");
            long cellReference = listViewEx1.CreateListPromptSubItem(ref item, "<UDP Address:>", 1, "");
            // The prompt is locked so that, on a writable list, only the address cell next to it
            // accepts edits.
            listViewEx1.MakeCellEditable(cellReference, false);                                 // and not editable
            cellUDPAddress = listViewEx1.CreateListEditSubItem(ref item, "<address>", 50, 4, "");

            listViewEx1.CreateListItem("");

        }

        /// <summary>
        /// Write-back entry point named as on the FTP tab, so callers can treat the tabs alike. It
        /// delegates to UpdateHeaderFromUDPGroup.
        /// </summary>
        public void UpdateTelemetryHeaderFromList()
        {
            UpdateHeaderFromUDPGroup();
        }

        public void UpdateHeaderFromUDPGroup()
        {

            listViewEx1.GetCellText(cellUDPAddress, out _);

        }

    }
}
