/*
 * Builds a tab page whose owner-drawn list holds one HTTP group: a header row with an upload check
 * box, then a row with a locked prompt and an editable address cell. The constructor configures
 * the list, sets it read-only unless the telemetry access level is Full, and then builds the rows
 * through CreateHTTPConfig. The cell references the list returns are kept in fields, so later
 * calls can reach the same cells.
 */
using valbeLia;
using gcrTelemetryHeader;
using ConfigurationStore;
using WordFiles;
using System;
using System.Windows.Forms;

namespace cyviRel
{
    public class TelemetryConfigHTTPTabPage : TabPage
    {
        private Form1 parentForm;
        public CustomListView.ListViewEx listViewEx1 = null;

        ValbeLia header = null;
        GCRTelemetryHeader telemetryHeader = null;

        /// <summary>
        /// References returned by the list when the rows are created. They stay 0 until
        /// CreateHTTPGroup runs from the constructor.
        /// </summary>
        long cellUploadCheck;
        long cellHTTPAddress;

        public TelemetryConfigHTTPTabPage(Form1 parent, ValbeLia header, GCRTelemetryHeader telemetryHeader, TabControl tabctrl) : base("")
        {
            parentForm = parent;
            this.header = header;
            this.telemetryHeader = telemetryHeader;
            string title = "<HTTP>";

            Text = title;

            // Configured property by property, with the same settings the other telemetry tabs
            // use: details view, no column headers, owner drawn, docked to fill the tab.
            listViewEx1 = new CustomListView.ListViewEx();

            listViewEx1.ShowItemToolTips = true;
            listViewEx1.FullRowSelect = true;
            listViewEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            listViewEx1.View = System.Windows.Forms.View.Details;
            listViewEx1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            listViewEx1.HeaderStyle = ColumnHeaderStyle.None;
            listViewEx1.OwnerDraw = true;
            listViewEx1.UseCompatibleStateImageBehavior = false;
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

            CreateHTTPConfig();
        }

        /// <summary>
        /// Clears the list and adds six columns whose widths total 680 pixels. The first column is
        /// only 1 pixel wide, so each row's empty item text stays out of sight.
        /// </summary>
        public void CreateHTTPConfig()
        {
            listViewEx1.ClearAllItems();
            listViewEx1.GridLines = false;

            listViewEx1.Columns.Add("Parameter", 1, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 160, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 150, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 150, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 150, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 69, HorizontalAlignment.Left);

            CreateHTTPGroup();

        }

        void TelemetryConfigUserEvent(Object sender, EventArgs e)
        {
            long cellItemReference = listViewEx1.GetUserEventCellItemReference();

        }

        /// <summary>
        /// Builds the header row with three spacers and the unticked upload box, which is not
        /// printable. It then adds the address row and an empty row that closes the group.
        /// </summary>
        void CreateHTTPGroup()
        {

            long cellReference = 0L;

            ListViewItem item = listViewEx1.CreateListSeperatorItem("<HTTP>", 2);
            listViewEx1.CreateListSeperatorItemSpacers(ref item, 3);


            cellUploadCheck = listViewEx1.CreateListSeperatorCheckItem(ref item, Words.GetText(72), false, 1, "Check to upload these parameters");
            listViewEx1.MakeCellPrintable(cellUploadCheck, false);                                 // and not printable

            item = listViewEx1.CreateListItem("");
            // The prompt cell is locked right after it is created, so only the address cell beside
            // it can be edited when the list is writable.
            cellReference = listViewEx1.CreateListPromptSubItem(ref item, "<HTTP Address:>", 1, "");
            listViewEx1.MakeCellEditable(cellReference, false);                                 // and not editable
            cellHTTPAddress = listViewEx1.CreateListEditSubItem(ref item, "<address>", 50, 4, "");

            listViewEx1.CreateListItem("");

        }

        /// <summary>
        /// Write-back entry point with the same name as on the FTP tab, so callers can treat the
        /// tabs alike. It hands off to UpdateHeaderFromHTTPGroup.
        /// </summary>
        public void UpdateTelemetryHeaderFromList()
        {
            UpdateHeaderFromHTTPGroup();
        }

        public void UpdateHeaderFromHTTPGroup()
        {

            string address;
            listViewEx1.GetCellText(cellHTTPAddress, out address);

        }

    }
}
