/*
 * Tab page holding an owner-drawn, details-view ListViewEx that fills the page, with no column
 * headers and tooltips enabled. The main header and the telemetry header are kept in fields. The
 * constructor configures the list, makes it editable or read-only from the stored configuration's
 * access level, adds it to the page and then calls CreateSMSConfig to set up the columns. Every
 * user event raised by the list is routed to TelemetryConfigUserEvent.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using valbeLia;

namespace cyviRel
{
    using CustomListView;

    using gcrTelemetryHeader;

    using WordFiles;

    public class TelemetryConfigSMSTabPage : TabPage
    {
        private Form1 parentForm;
        public ListViewEx listViewEx1;
        private ValbeLia header;
         private GCRTelemetryHeader telemetryHeader;

        public TelemetryConfigSMSTabPage(Form1 parent, ValbeLia header, GCRTelemetryHeader telemetryHeader, TabControl tabctrl)
            : base("")
        {
            this.parentForm = parent;
            this.header = header;
            this.telemetryHeader = telemetryHeader;
            String title = "<SMS>";
            this.Text = title;

            // The list is fully configured, including its event handler and read-only state,
            // before it is added to Controls and given columns.
            this.listViewEx1 = new ListViewEx();
            this.listViewEx1.ShowItemToolTips = true;
            this.listViewEx1.FullRowSelect = true;
            this.listViewEx1.Dock = DockStyle.Fill;
            this.listViewEx1.View = View.Details;
            this.listViewEx1.BorderStyle = BorderStyle.None;
            this.listViewEx1.HeaderStyle = ColumnHeaderStyle.None;
            this.listViewEx1.OwnerDraw = true;
            this.listViewEx1.UseCompatibleStateImageBehavior = false;
            listViewEx1.OnUserEvent += new ListViewEx.UserEvent(this.TelemetryConfigUserEvent);
          
            // The list is editable only when the configured telemetry access level is Full. Any
            // other level makes it read-only.
            if (
                ConfigurationStore.Configuration.GetInstance().GetConfiguration().CyvirelMode.
                    telemetryConfigurationAccessLevel == ConfigurationStore.Configuration.LoggerConfigurationAccessLevels.Full)
            {
                this.listViewEx1.IsReadOnly = false;
            }
            else
            {
                this.listViewEx1.IsReadOnly = true;
            }

            this.Controls.Add(this.listViewEx1);
            this.CreateSMSConfig();
        }

        /// <summary>
        /// Clears the list items, then appends six columns. The "Parameter" column is only 1 pixel
        /// wide, so it is effectively hidden; the visible widths are 160 + 150 + 150 + 150 + 69 =
        /// 679 pixels.
        /// </summary>
        public void CreateSMSConfig()
        {
            this.listViewEx1.ClearAllItems();

            this.listViewEx1.GridLines = false;

            this.listViewEx1.Columns.Add("Parameter", 1, HorizontalAlignment.Left);
            this.listViewEx1.Columns.Add("Value", 160, HorizontalAlignment.Left);
            this.listViewEx1.Columns.Add("Value", 150, HorizontalAlignment.Left);
            this.listViewEx1.Columns.Add("Value", 150, HorizontalAlignment.Left);
            this.listViewEx1.Columns.Add("Value", 150, HorizontalAlignment.Left);
            this.listViewEx1.Columns.Add("Value", 69, HorizontalAlignment.Left);
        }
        /// <summary>
        /// Subscribed in the constructor to listViewEx1.OnUserEvent, so it runs for every user
        /// event the list raises.
        /// </summary>
        private void TelemetryConfigUserEvent(Object sender, EventArgs e)
        {
            this.listViewEx1.GetUserEventCellItemReference();
        }

        public void UpdateTelemetryHeaderFromList()
        {
        }
    }
}
