/*
 * Builds a tab page with an owner-drawn list for GSM settings, holding a single group header row
 * that carries an upload check box. The constructor configures the list, makes it editable only at
 * the Full telemetry access level, and then builds the rows through CreateGSMConfig. The column
 * layout matches the other telemetry tabs, including the 1-pixel first column that hides each
 * row's item text.
 */
using valbeLia;
using gcrTelemetryHeader;
using ConfigurationStore;
using WordFiles;
using System;
using System.Windows.Forms;

namespace cyviRel
{
    public class TelemetryConfigGSMTabPage : TabPage
    {
        private Form1 parentForm;
        public CustomListView.ListViewEx listViewEx1 = null;

        ValbeLia header = null;
        GCRTelemetryHeader telemetryHeader = null;

        /// <summary>
        /// Reference to the upload check box on the group header row. It is set in CreateGSMGroup,
        /// starts unticked and is excluded from printing.
        /// </summary>
        long cellUploadCheck;

        public TelemetryConfigGSMTabPage(Form1 parent, ValbeLia header, GCRTelemetryHeader telemetryHeader, TabControl tabctrl) : base("")
        {
            parentForm = parent;
            this.header = header;
            this.telemetryHeader = telemetryHeader;
            string title = "<GSM>";

            Text = title;

            // Same list settings as the other telemetry tabs: details view with no column headers,
            // owner drawn, filling the whole tab.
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

            CreateGSMConfig();
        }

        /// <summary>
        /// Clears the list and adds six columns of 1, 160, 150, 150, 150 and 69 pixels (680 in
        /// total), then adds the GSM group.
        /// </summary>
        public void CreateGSMConfig()
        {
            listViewEx1.ClearAllItems();
            listViewEx1.GridLines = false;

            listViewEx1.Columns.Add("Parameter", 1, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 160, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 150, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 150, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 150, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 69, HorizontalAlignment.Left);

            CreateGSMGroup();

        }

        void TelemetryConfigUserEvent(Object sender, EventArgs e)
        {
            long cellItemReference = listViewEx1.GetUserEventCellItemReference();

        }

        /// <summary>
        /// Adds the header row with three spacer cells and the upload box, then an empty row below
        /// it.
        /// </summary>
        void CreateGSMGroup()
        {
            ListViewItem item = listViewEx1.CreateListSeperatorItem("<GSM Configuration>", 2);
            listViewEx1.CreateListSeperatorItemSpacers(ref item, 3);


            cellUploadCheck = listViewEx1.CreateListSeperatorCheckItem(ref item, Words.GetText(72), false, 1, "Check to upload these parameters");
            listViewEx1.MakeCellPrintable(cellUploadCheck, false);                                 // and not printable

            listViewEx1.CreateListItem("");

        }

        public void UpdateTelemetryHeaderFromList()
        {
        }


    }
}
