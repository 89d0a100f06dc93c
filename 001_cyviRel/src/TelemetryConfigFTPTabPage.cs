/*
 * Builds a tab page whose owner-drawn list shows two blocks of FTP server settings read from the
 * telemetry header, and later copies the edited values back into that header. The constructor sets
 * up the list and fixes its read-only state from the configured telemetry access level. It then
 * fills the list through CreateFTPConfig, which builds group 1 and then group 2. Each group keeps
 * the references of its cells in fields: the edit handler compares an edited cell with them to
 * tick that group's upload box, and the update methods read the same cells to write the header.
 * Callers ask GetFTP1Upload and GetFTP2Upload which groups were marked for upload.
 */
using System;
using System.Windows.Forms;

using WordFiles;
using valbeLia;
using gcrTelemetryHeader;
using ConfigurationStore;

namespace cyviRel
{
    /// <summary>
    /// Tab page that shows the two FTP server settings from the telemetry header as an editable
    /// list and writes edits back. The list is writable only when the telemetry access level is
    /// Full.
    /// </summary>
    public class TelemetryConfigFTPTabPage : TabPage
    {
        private readonly Form1 parentForm;
        /// <summary>
        /// Holds every row and cell on the page. Cells are addressed by the long references the
        /// list returns when they are created, not by row or column index.
        /// </summary>
        private readonly CustomListView.ListViewEx listViewEx1 = null;

        readonly valbeLia.ValbeLia header = null;
        readonly GCRTelemetryHeader telemetryHeader = null;

        /// <summary>
        /// Upload check boxes on the two group header rows. Each starts unticked and is ticked by
        /// TelemetryConfigUserEvent when a cell of its group is edited.
        /// </summary>
        long cellUploadCheck1;
        long cellUploadCheck2;

        /// <summary>
        /// References to the six value cells of group 1, set in CreateFTPGroup1 and used both to
        /// match edits and to read values back. Like any long field, they hold 0 until the list has
        /// been built.
        /// </summary>
        long cellFTPAddress1;
        long cellFTPPath1;
        long cellFTPPassive1;
        long cellFTPPort1;
        long cellFTPUsername1;
        long cellFTPPassword1;

        /// <summary>
        /// Group 2 counterparts of the fields above, set in CreateFTPGroup2, so edits and
        /// write-back for the two groups never share a cell.
        /// </summary>
        long cellFTPAddress2;
        long cellFTPPath2;
        long cellFTPPassive2;
        long cellFTPPort2;
        long cellFTPUsername2;
        long cellFTPPassword2;

        public TelemetryConfigFTPTabPage(Form1 parent, ValbeLia header, GCRTelemetryHeader telemetryHeader, TabControl tabctrl) : base("")
        {
            parentForm = parent;
            this.header = header;
            this.telemetryHeader = telemetryHeader;
            string title = "FTP";

            Text = title;

            listViewEx1 = new CustomListView.ListViewEx();
            listViewEx1.ShowItemToolTips = true;
            listViewEx1.FullRowSelect = true;
            listViewEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            listViewEx1.View = System.Windows.Forms.View.Details;
            listViewEx1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            listViewEx1.HeaderStyle = ColumnHeaderStyle.None;
            listViewEx1.OwnerDraw = true;
            listViewEx1.UseCompatibleStateImageBehavior = false;
            // Subscribed before any rows exist. The handler only matches against cell fields that
            // are set when CreateFTPConfig runs at the end of the constructor.
            listViewEx1.OnUserEvent += new CustomListView.ListViewEx.UserEvent(TelemetryConfigUserEvent);

            // If access level to configuration is set to write, activate it.
            var configInstance = Configuration.GetInstance();
            // Any access level other than Full leaves the whole list read-only, so the values
            // can be viewed but not edited.
            if (configInstance.GetConfiguration().CyvirelMode.telemetryConfigurationAccessLevel == Configuration.LoggerConfigurationAccessLevels.Full)
            {
                listViewEx1.IsReadOnly = false;
            }
            else
            {
                listViewEx1.IsReadOnly = true;
            }

            Controls.Add(listViewEx1);

            CreateFTPConfig();
        }

        /// <summary>
        /// Reports whether group 1's upload box is ticked, either by the user or through an edit to
        /// one of its cells in TelemetryConfigUserEvent. UpdateTelemetryHeaderFromList does not
        /// consult it; the caller decides what to do with the answer.
        /// </summary>
        public bool GetFTP1Upload()
        {
            bool check;
            listViewEx1.GetCellCheck(cellUploadCheck1, out check);
            return check;
        }

        /// <summary>
        /// Same as GetFTP1Upload, but for the group 2 box, which is ticked independently of group
        /// 1.
        /// </summary>
        public bool GetFTP2Upload()
        {
            bool check;
            listViewEx1.GetCellCheck(cellUploadCheck2, out check);
            return check;
        }


        /// <summary>
        /// Rebuilds the list: first the columns, then the group 1 rows followed by the group 2
        /// rows, so the groups appear on screen in that order.
        /// </summary>
        public void CreateFTPConfig()
        {
            listViewEx1.ClearAllItems();
            listViewEx1.GridLines = false;

            // The first column is 1 pixel wide, so the empty item text of each row is in effect
            // hidden and the visible content sits in the five value columns. The widths add up to
            // 1 + 160 + 150 + 150 + 150 + 69 = 680 pixels.
            listViewEx1.Columns.Add("Parameter", 1, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 160, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 150, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 150, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 150, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 69, HorizontalAlignment.Left);

            CreateFTPGroup1();

            CreateFTPGroup2();

        }

        /// <summary>
        /// Runs when the list raises a user event for a cell. The reported cell reference is
        /// compared with each group's six value cells, and a match ticks that group's upload box.
        /// For example, editing the group 1 port ticks only the group 1 box and leaves group 2 as
        /// it was. Ticking is one-way: this handler never clears a box.
        /// </summary>
        void TelemetryConfigUserEvent(Object sender, EventArgs e)
        {
            long cellItemReference = listViewEx1.GetUserEventCellItemReference();

            // Group 1
            if (cellItemReference == cellFTPAddress1 ||
               cellItemReference == cellFTPPath1 ||
               cellItemReference == cellFTPPassive1 ||
               cellItemReference == cellFTPPort1 ||
               cellItemReference == cellFTPUsername1 ||
               cellItemReference == cellFTPPassword1)
            {
                listViewEx1.UpdateCellCheck(cellUploadCheck1, true);
            }

            // Group 2
            if (cellItemReference == cellFTPAddress2 ||
               cellItemReference == cellFTPPath2 ||
               cellItemReference == cellFTPPassive2 ||
               cellItemReference == cellFTPPort2 ||
               cellItemReference == cellFTPUsername2 ||
               cellItemReference == cellFTPPassword2)
            {
                listViewEx1.UpdateCellCheck(cellUploadCheck2, true);
            }
        }

        /// <summary>
        /// Reads group 1's address, user name, password, port and passive flag from the telemetry
        /// header in one call, and the path in a separate call. It then adds a header row carrying
        /// the upload box, followed by one row per setting. Each row pairs a prompt cell with a
        /// value cell whose reference is kept for the handler and for UpdateHeaderFromFTPGroup1.
        /// </summary>
        void CreateFTPGroup1()
        {

            long cellReference = 0L;

            string ftpAddress1;
            string userName1;
            string password1;
            int port1;
            bool passive1;

            telemetryHeader.GetFTPHttp1(out ftpAddress1, out userName1, out password1, out port1, out passive1);


            ListViewItem item = listViewEx1.CreateListSeperatorItem("FTP 1", 2);
            listViewEx1.CreateListSeperatorItemSpacers(ref item, 3);

            cellUploadCheck1 = listViewEx1.CreateListSeperatorCheckItem(ref item, Words.GetText(72), false, 1, "Check to upload these parameters");
            listViewEx1.MakeCellPrintable(cellUploadCheck1, false);                // and not printable

            item = listViewEx1.CreateListItem("");
            // Prompt cells are locked so that, even when the list is writable, only the value
            // cells beside them can change.
            cellReference = listViewEx1.CreateListPromptSubItem(ref item, Words.GetTextPrompt(424), 1, "");
            listViewEx1.MakeCellEditable(cellReference, false);                                 // and not editable
            cellFTPAddress1 = listViewEx1.CreateListEditSubItem(ref item, ftpAddress1, 64, 4, "");

            item = listViewEx1.CreateListItem("");
            cellReference = listViewEx1.CreateListPromptSubItem(ref item, Words.GetTextPrompt(425), 1, "");
            listViewEx1.MakeCellEditable(cellReference, false);                                 // and not editable
            cellFTPPath1 = listViewEx1.CreateListEditSubItem(ref item, telemetryHeader.GetFTPPath1(), 32, 4, "");

            item = listViewEx1.CreateListItem("");
            cellReference = listViewEx1.CreateListPromptSubItem(ref item, Words.GetTextPrompt(426), 1, "");
            listViewEx1.MakeCellEditable(cellReference, false);                             // and not editable

            // The passive setting is a check cell rather than an edit cell. Its reference is read
            // back with GetCellCheck, not GetCellText.
            cellFTPPassive1 = listViewEx1.CreateListCheckItem(ref item, Words.GetText(427), passive1, 1, "");

            item = listViewEx1.CreateListItem("");
            cellReference = listViewEx1.CreateListPromptSubItem(ref item, Words.GetTextPrompt(428), 1, "");
            listViewEx1.MakeCellEditable(cellReference, false);                                 // and not editable
            // The port cell is numeric with bounds 0 to 99999999. That upper bound is below
            // int.MaxValue (2147483647), so a value inside these bounds survives the (int) cast
            // made when writing back.
            cellFTPPort1 = listViewEx1.CreateListNumericSubItem(ref item, port1, 0, 99999999, "", 1, "");

            item = listViewEx1.CreateListItem("");
            cellReference = listViewEx1.CreateListPromptSubItem(ref item, Words.GetTextPrompt(413), 1, "");
            listViewEx1.MakeCellEditable(cellReference, false);                                 // and not editable
            cellFTPUsername1 = listViewEx1.CreateListEditSubItem(ref item, userName1, 50, 4, "");

            item = listViewEx1.CreateListItem("");
            cellReference = listViewEx1.CreateListPromptSubItem(ref item, Words.GetTextPrompt(414), 1, "");
            listViewEx1.MakeCellEditable(cellReference, false);                                 // and not editable
            cellFTPPassword1 = listViewEx1.CreateListEditSubItem(ref item, password1, 50, 4, "");

            // Adds an empty row that separates this group from the FTP 2 header row added next.
            listViewEx1.CreateListItem("");
        }

        /// <summary>
        /// Uses the same layout as CreateFTPGroup1, but reads the header's second FTP settings and
        /// stores the references in the group 2 fields.
        /// </summary>
        void CreateFTPGroup2()
        {

            long cellReference = 0L;

            string ftpAddress2;
            string userName2;
            string password2;
            int port2;
            bool passive2;

            telemetryHeader.GetFTPHttp2(out ftpAddress2, out userName2, out password2, out port2, out passive2);


            ListViewItem item = listViewEx1.CreateListSeperatorItem("FTP 2", 2);
            listViewEx1.CreateListSeperatorItemSpacers(ref item, 3);

            cellUploadCheck2 = listViewEx1.CreateListSeperatorCheckItem(ref item, Words.GetText(72), false, 1, "Check to upload these parameters");
            listViewEx1.MakeCellPrintable(cellUploadCheck2, false);                // and not printable

            item = listViewEx1.CreateListItem("");
            cellReference = listViewEx1.CreateListPromptSubItem(ref item, Words.GetTextPrompt(424), 1, "");
            listViewEx1.MakeCellEditable(cellReference, false);                                 // and not editable
            cellFTPAddress2 = listViewEx1.CreateListEditSubItem(ref item, ftpAddress2, 64, 4, "");

            item = listViewEx1.CreateListItem("");
            cellReference = listViewEx1.CreateListPromptSubItem(ref item, Words.GetTextPrompt(425), 1, "");
            listViewEx1.MakeCellEditable(cellReference, false);                                 // and not editable
            cellFTPPath2 = listViewEx1.CreateListEditSubItem(ref item, telemetryHeader.GetFTPPath2(), 32, 4, "");

            item = listViewEx1.CreateListItem("");
            cellReference = listViewEx1.CreateListPromptSubItem(ref item, Words.GetTextPrompt(426), 1, "");
            listViewEx1.MakeCellEditable(cellReference, false);                             // and not editable

            cellFTPPassive2 = listViewEx1.CreateListCheckItem(ref item, Words.GetText(427), passive2, 1, "");

            item = listViewEx1.CreateListItem("");
            cellReference = listViewEx1.CreateListPromptSubItem(ref item, Words.GetTextPrompt(428), 1, "");
            listViewEx1.MakeCellEditable(cellReference, false);                                 // and not editable
            cellFTPPort2 = listViewEx1.CreateListNumericSubItem(ref item, port2, 0, 99999999, "", 1, "");

            item = listViewEx1.CreateListItem("");
            cellReference = listViewEx1.CreateListPromptSubItem(ref item, Words.GetTextPrompt(413), 1, "");
            listViewEx1.MakeCellEditable(cellReference, false);                                 // and not editable
            cellFTPUsername2 = listViewEx1.CreateListEditSubItem(ref item, userName2, 50, 4, "");

            item = listViewEx1.CreateListItem("");
            cellReference = listViewEx1.CreateListPromptSubItem(ref item, Words.GetTextPrompt(414), 1, "");
            listViewEx1.MakeCellEditable(cellReference, false);                                 // and not editable
            cellFTPPassword2 = listViewEx1.CreateListEditSubItem(ref item, password2, 50, 4, "");

            // Adds an empty row after the last group, at the end of the list.
            listViewEx1.CreateListItem("");
        }

        /// <summary>
        /// Writes both groups back to the telemetry header, group 1 first, whatever the state of
        /// the upload boxes.
        /// </summary>
        public void UpdateTelemetryHeaderFromList()
        {
            UpdateHeaderFromFTPGroup1();
            UpdateHeaderFromFTPGroup2();
        }

        /// <summary>
        /// Reads each group 1 value cell through the references saved by CreateFTPGroup1 and sets
        /// the header's first FTP settings from them. The list has to be built before this runs,
        /// because the references are filled in only then.
        /// </summary>
        public void UpdateHeaderFromFTPGroup1()
        {

            // update telemetry header object
            string ftpAddress;
            listViewEx1.GetCellText(cellFTPAddress1, out ftpAddress);

            string ftpPath;
            listViewEx1.GetCellText(cellFTPPath1, out ftpPath);

            long port;

            bool passive;

            listViewEx1.GetCellCheck(cellFTPPassive1, out passive);
            // The numeric cell returns the port as a long, which is narrowed to int for
            // SetFTPHttp1 below.
            listViewEx1.GetCellNumber(cellFTPPort1, out port);

            string userName;
            listViewEx1.GetCellText(cellFTPUsername1, out userName);
            string password;
            listViewEx1.GetCellText(cellFTPPassword1, out password);

            // Address, user name, password, port and passive flag go through one setter, and the
            // path goes through its own, in the same split that CreateFTPGroup1 used to read them.
            telemetryHeader.SetFTPHttp1(ftpAddress, userName, password, (int)port, passive);
            telemetryHeader.SetFTPPath1(ftpPath);
        }

        /// <summary>
        /// Group 2 counterpart of UpdateHeaderFromFTPGroup1. It reads the group 2 cells and writes
        /// the header's second FTP settings.
        /// </summary>
        public void UpdateHeaderFromFTPGroup2()
        {
            // update telemetry header object
            string ftpAddress;
            listViewEx1.GetCellText(cellFTPAddress2, out ftpAddress);

            string ftpPath;
            listViewEx1.GetCellText(cellFTPPath2, out ftpPath);

            long port;

            bool passive;

            listViewEx1.GetCellCheck(cellFTPPassive2, out passive);
            listViewEx1.GetCellNumber(cellFTPPort2, out port);

            string userName;
            listViewEx1.GetCellText(cellFTPUsername2, out userName);
            string password;
            listViewEx1.GetCellText(cellFTPPassword2, out password);

            telemetryHeader.SetFTPHttp2(ftpAddress, userName, password, (int)port, passive);
            telemetryHeader.SetFTPPath2(ftpPath);
        }

    }
}
