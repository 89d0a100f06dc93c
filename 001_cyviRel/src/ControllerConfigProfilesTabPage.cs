/*
 * Shows one profile of an EvtaTia controller header as an editable ListViewEx grid on a tab page,
 * then writes the grid back into that header. When the page is built, it reads the profile from
 * controllerHeader and builds the groups in display order. These are the control mode group, a
 * times group for numbered profiles only, and a 16-row time and flow table group; every cell
 * handle is kept in a field. ControllerConfigUserEvent ticks the upload check of the group an
 * edited cell belongs to. A control mode change is written at once and re-masks the table columns.
 * UpdateControllerHeaderFromControllerList writes every cell back, packing checked table rows to
 * the front and sorting them before storing.
 */
using ConfigurationStore;
using CustomListView;
using evtaTia;
using valbeLia;
using System;
using System.Windows.Forms;
using WordFiles;

namespace cyviRel
{
    /// <summary>
    /// Profile 0 is a distinct base profile throughout. Its title comes from text 323 rather than a
    /// numbered text, it has no enable check and no times group, and it alone carries the manual
    /// control pressure row.
    /// </summary>
    public class ControllerConfigProfilesTabPage : TabPage
    {
        private readonly Form1 parentForm;
        public ListViewEx listViewEx1;
        private System.Windows.Forms.TabControl tabCtrl;
        private int channelCount;
        /// <summary>
        /// Source of hardware counts; its digital channel count decides how many control modes the
        /// mode combo offers.
        /// </summary>
        private ValbeLia header;
        /// <summary>
        /// Profile store. Every cell is seeded from it when the page is built, and it receives the
        /// values written by UpdateControllerHeaderFromControllerList and by a control mode change.
        /// </summary>
        private EvtaTia controllerHeader;
        /// <summary>
        /// Index of the profile this page edits, passed to every controllerHeader get and set call;
        /// 0 selects the base profile layout.
        /// </summary>
        private int profileNumber;
        /// <summary>
        /// Handles returned by the ListViewEx create calls. Each identifies one cell for reading,
        /// masking and matching the source of a user event. Handles for cells not built for this
        /// profile or controller type keep their default of 0.
        /// </summary>
        private long cellProfileControlModeUpload;
        private long cellControlModeCombo;
        private long cellProfileEnable;
        private long cellCommentEdit;
        private long cellManualControlPressureValue;
        private long cellManualControlPressureCombo;
        private long cellProfileTimeUpload;
        private long cellProfileTimeModeCombo;
        private long cellProfilePeriodTypeCombo;
        private long cellProfileFromDate;
        private long cellProfileToDate;
        private long cellProfileTablesUpload;
        private long cellTimePressureTimePrompt;
        private long cellTimePressurePressurePrompt;
        /// <summary>
        /// One handle per table row, 16 each, filled by CreateTimeAndFlowControlTableGroup. That
        /// method must run before the user event handler or the masking method touches these
        /// arrays.
        /// </summary>
        private long[] cellTimePressureEnableCheck;
        private long[] cellTimePressureTime;
        private long[] cellTimePressurePressure;
        private long[] cellTimePressureStateCombo;
        private long cellFlowPressureFlowPrompt;
        private long cellFlowPressurePressurePrompt;
        private long[] cellFlowPressureEnableCheck;
        private long[] cellFlowPressureFlow;
        private long[] cellFlowPressurePressure;
        private long[] cellFlowPressureStateCombo;

        /// <summary>
        /// Holds one time table row read back from the grid while the table is packed and sorted.
        /// pressureValue carries either the two-position state value or the FM pressure in tenths,
        /// depending on controller type.
        /// </summary>
        private struct timeTableStruct
        {
            /// <summary>
            /// Filled from the time cell, but neither used as a sort key nor written back to the
            /// header.
            /// </summary>
            public int seconds;
            public int minutes;
            public int hours;
            public ushort pressureValue;
            /// <summary>
            /// Filled while packing; the stored table carries activity only through the row order
            /// and the active point count.
            /// </summary>
            public bool checkState;
        }

        /// <summary>
        /// Same role for a flow table row. flowValue is the flow rounded to a whole number, and
        /// pressureValue has the same two meanings as in timeTableStruct.
        /// </summary>
        private struct flowTableStruct
        {
            public ushort flowValue;
            public ushort pressureValue;
            public bool checkState;
        }

        /// <summary>
        /// The whole grid is built here, so controllerHeader must already hold this profile's
        /// settings. The grid is read-only unless the configuration grants full controller
        /// configuration access.
        /// </summary>
        public ControllerConfigProfilesTabPage(Form1 parent, ValbeLia header, EvtaTia controllerHeader, int profileNumber, System.Windows.Forms.TabControl tabctrl)
            : base("")
        {
            tabCtrl = tabctrl;
            parentForm = parent;
            this.header = header;
            this.controllerHeader = controllerHeader;
            this.profileNumber = profileNumber;
            // Profile 0 gets a fixed title; any other profile passes its number into text 324, so
            // profile 3 passes 3.
            if (this.profileNumber == 0)
            {
                this.Text = Words.GetText(323);
            }
            else
            {
                this.Text = Words.GetTextD(324, this.profileNumber);
            }

            this.listViewEx1 = new CustomListView.ListViewEx();
            this.listViewEx1.ShowItemToolTips = true;
            this.listViewEx1.FullRowSelect = true;
            this.listViewEx1.Dock = DockStyle.Fill;
            this.listViewEx1.View = View.Details;
            this.listViewEx1.BorderStyle = BorderStyle.None;
            this.listViewEx1.HeaderStyle = ColumnHeaderStyle.None;
            this.listViewEx1.OwnerDraw = true;
            this.listViewEx1.UseCompatibleStateImageBehavior = false;

            // Every cell edit the grid reports arrives in ControllerConfigUserEvent, which decides
            // which group to mark for upload.
            listViewEx1.OnUserEvent += new CustomListView.ListViewEx.UserEvent(ControllerConfigUserEvent);

            if (Configuration.GetInstance().GetConfiguration().CyvirelMode.controllerConfigurationAccessLevel == Configuration.LoggerConfigurationAccessLevels.Full)
            {
                this.listViewEx1.IsReadOnly = false;
            }
            else
            {
                this.listViewEx1.IsReadOnly = true;
            }

            this.Controls.Add(this.listViewEx1);
            CreateProfileConfig();
        }

        /// <summary>
        /// Finds the group of the edited cell by comparing the reported handle with every stored
        /// handle, then ticks that group's upload check. There is no early return, so every
        /// comparison runs for each event. A control mode change is the only edit written straight
        /// into controllerHeader here, because the table masking reads the mode from there.
        /// </summary>
        private void ControllerConfigUserEvent(object sender, EventArgs e)
        {
            int i;
            long cellItemRef = listViewEx1.GetUserEventCellItemReference();
            PRVControlMode controlMode = default(PRVControlMode);

            if (cellItemRef == cellControlModeCombo)
            {
                // Acts only when the selection can be read and differs from the stored mode.
                // Re-picking the current mode neither re-masks the tables nor marks the group for
                // upload.
                controllerHeader.GetProfileControlMode(profileNumber, out controlMode);
                string selectionText;
                int selectionValue;
                if (listViewEx1.GetUserEventComboSelection(out selectionText, out selectionValue) && (int)controlMode != selectionValue)
                {
                    controllerHeader.SetProfileControlMode(profileNumber, (PRVControlMode)selectionValue);
                    // Must follow SetProfileControlMode, since the masking method reads the mode
                    // back from controllerHeader rather than taking it as an argument.
                    SetTimeAndFlowControlTableGroupForControlMode();
                    listViewEx1.UpdateCellCheck(cellProfileControlModeUpload, true);
                }
            }
            // Enable, comment and manual pressure cells belong to the control mode group, so they
            // share its upload check.
            if ((cellItemRef == cellProfileEnable) || (cellItemRef == cellCommentEdit) || (cellItemRef == cellManualControlPressureCombo) || (cellItemRef == cellManualControlPressureValue))
            {
                listViewEx1.UpdateCellCheck(cellProfileControlModeUpload, true);
            }


            // Time mode, period type and both date cells share the times group's upload check.
            if ((cellItemRef == cellProfileTimeModeCombo) || (cellItemRef == cellProfilePeriodTypeCombo) || (cellItemRef == cellProfileFromDate) || (cellItemRef == cellProfileToDate))
            {
                listViewEx1.UpdateCellCheck(cellProfileTimeUpload, true);
            }

            // Both tables share the single tables upload check. Each loop below scans all 16
            // handles of one column of the time table.
            if ((cellItemRef == cellTimePressureTimePrompt) || (cellItemRef == cellTimePressurePressurePrompt))
            {
                listViewEx1.UpdateCellCheck(cellProfileTablesUpload, true);
            }
            for (i = 0; i < cellTimePressureEnableCheck.Length; i++)
            {
                if (cellItemRef == cellTimePressureEnableCheck[i])
                {
                    listViewEx1.UpdateCellCheck(cellProfileTablesUpload, true);
                }
            }
            for (i = 0; i < cellTimePressureTime.Length; i++)
            {
                if (cellItemRef == cellTimePressureTime[i])
                {
                    listViewEx1.UpdateCellCheck(cellProfileTablesUpload, true);
                }
            }
            for (i = 0; i < cellTimePressurePressure.Length; i++)
            {
                if (cellItemRef == cellTimePressurePressure[i])
                {
                    listViewEx1.UpdateCellCheck(cellProfileTablesUpload, true);
                }
            }
            for (i = 0; i < cellTimePressureStateCombo.Length; i++)
            {
                if (cellItemRef == cellTimePressureStateCombo[i])
                {
                    listViewEx1.UpdateCellCheck(cellProfileTablesUpload, true);
                }
            }

            // Flow table cells mark the same tables check as the time table cells above.
            if ((cellItemRef == cellFlowPressureFlowPrompt) || (cellItemRef == cellFlowPressurePressurePrompt))
            {
                listViewEx1.UpdateCellCheck(cellProfileTablesUpload, true);
            }
            for (i = 0; i < cellFlowPressureEnableCheck.Length; i++)
            {
                if (cellItemRef == cellFlowPressureEnableCheck[i])
                {
                    listViewEx1.UpdateCellCheck(cellProfileTablesUpload, true);
                }
            }
            for (i = 0; i < cellFlowPressureFlow.Length; i++)
            {
                if (cellItemRef == cellFlowPressureFlow[i])
                {
                    listViewEx1.UpdateCellCheck(cellProfileTablesUpload, true);
                }
            }
            for (i = 0; i < cellFlowPressurePressure.Length; i++)
            {
                if (cellItemRef == cellFlowPressurePressure[i])
                {
                    listViewEx1.UpdateCellCheck(cellProfileTablesUpload, true);
                }
            }
            for (i = 0; i < cellFlowPressureStateCombo.Length; i++)
            {
                if (cellItemRef == cellFlowPressureStateCombo[i])
                {
                    listViewEx1.UpdateCellCheck(cellProfileTablesUpload, true);
                }
            }

        }

        /// <summary>
        /// Read from the grid's check state, so it reflects both a tick made by the user and the
        /// automatic ticks set in ControllerConfigUserEvent.
        /// </summary>
        public bool GetProfileControlModeUploadState()
        {
            bool checkstate;
            listViewEx1.GetCellCheck(cellProfileControlModeUpload, out checkstate);
            return checkstate;
        }
        /// <summary>
        /// For profile 0 the times group is never built, so cellProfileTimeUpload keeps its default
        /// handle.
        /// </summary>
        public bool GetProfileTimeUploadState()
        {
            bool checkstate;
            listViewEx1.GetCellCheck(cellProfileTimeUpload, out checkstate);
            return checkstate;
        }
        /// <summary>
        /// One check covers both the time and the flow table.
        /// </summary>
        public bool GetProfileTablesUploadState()
        {
            bool checkstate;
            listViewEx1.GetCellCheck(cellProfileTablesUpload, out checkstate);
            return checkstate;
        }

        /// <summary>
        /// Clears the grid and lays out nine columns: a 1-pixel first column, then value columns.
        /// Each row fills these from left to right with sub-items, using the widths that follow.
        /// </summary>
        public void CreateProfileConfig()
        {
            channelCount = header.GetLoggerHardwareChannelHeaderCount();
            listViewEx1.ClearAllItems();
            listViewEx1.GridLines = false;
            listViewEx1.Columns.Add("Parameter", 1, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 20, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 150, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 150, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 30, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 20, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 150, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 150, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 100, HorizontalAlignment.Left);
            CreateControllerProfileGroups();
        }

        /// <summary>
        /// Builds the groups top to bottom in display order. The masking call must come last,
        /// because it dereferences the table handle arrays created by
        /// CreateTimeAndFlowControlTableGroup.
        /// </summary>
        public void CreateControllerProfileGroups()
        {
            PRVControlMode controlMode = default(PRVControlMode);
            controllerHeader.GetProfileControlMode(profileNumber, out controlMode);
            CreateControllerControlModeGroup();
            // Only numbered profiles get a times group; profile 0 goes straight from the control
            // mode group to the tables.
            if (profileNumber != 0)
            {
                CreateProfileTimesGroup(profileNumber);
            }
            CreateTimeAndFlowControlTableGroup();
            SetTimeAndFlowControlTableGroupForControlMode();
        }

        /// <summary>
        /// Builds the control mode group. It has a separator row with its upload check, then a row
        /// with the enable check (numbered profiles) or a plain prompt (profile 0) followed by the
        /// mode combo. A comment row follows, then for profile 0 a manual pressure row, and a blank
        /// spacer row at the end.
        /// </summary>
        private void CreateControllerControlModeGroup()
        {
            long cellitem;

            // The separator title spans 3 columns and 4 spacer cells follow it. The upload check
            // starts unticked and is excluded from printing.
            System.Windows.Forms.ListViewItem item = listViewEx1.CreateListSeperatorItem(Words.GetText(349), 3);
            listViewEx1.CreateListSeperatorItemSpacers(ref item, 4);
            cellProfileControlModeUpload = listViewEx1.CreateListSeperatorCheckItem(ref item, Words.GetText(72), false, 1, "Check to upload these parameters");
            listViewEx1.MakeCellPrintable(cellProfileControlModeUpload, false);

            // Each data row opens with an empty, non-editable prompt cell before its real content.
            item = listViewEx1.CreateListItem("");
            cellitem = listViewEx1.CreateListPromptSubItem(ref item, "", 1, "");
            listViewEx1.MakeCellEditable(cellitem, false);

            if (profileNumber > 0)
            {
                bool state;
                controllerHeader.GetProfileControlEnabled(profileNumber, out state);
                // The enable check starts from the stored flag and is read back into
                // SetProfileControlEnabled when the page is saved.
                cellProfileEnable = listViewEx1.CreateListCheckItem(ref item, Words.GetTextPrompt(349), state, 1, "");
            }
            else
            {
                cellitem = listViewEx1.CreateListPromptSubItem(ref item, Words.GetTextPrompt(349), 1, "");
                listViewEx1.MakeCellEditable(cellitem, false);
            }

            PRVControlMode controlMode = default(PRVControlMode);
            controllerHeader.GetProfileControlMode(profileNumber, out controlMode);

            // Both controller type branches build the same combo; only the digital channel count
            // changes the choices. With digital channels all 7 modes, values 0 to 6, are offered;
            // without them only values 0 to 2. The stored mode is the initial selection.
            if (controllerHeader.GetControllerType() != ControllerTypes.TypeFullModulation)
            {
                if (header.GetDigitalChannelCount() > 0)
                {
                    string[] strings = new string[7] { Words.GetText(326), Words.GetText(327), Words.GetText(328), Words.GetText(329), Words.GetText(330), Words.GetText(759), Words.GetText(332) };
                    int[] values = new int[7] { 0, 1, 2, 3, 4, 5, 6 };
                    cellControlModeCombo = listViewEx1.CreateListComboSubItem(ref item, strings, values, (int)controlMode, 4, "Select Display Mode");
                }
                else
                {
                    string[] strings = new string[3] { Words.GetText(326), Words.GetText(327), Words.GetText(328) };
                    int[] values = new int[3] { 0, 1, 2 };
                    cellControlModeCombo = listViewEx1.CreateListComboSubItem(ref item, strings, values, (int)controlMode, 4, "Select Display Mode");

                }
            }
            else
            {
                if (header.GetDigitalChannelCount() > 0)
                {
                    string[] strings = new string[7] { Words.GetText(326), Words.GetText(327), Words.GetText(328), Words.GetText(329), Words.GetText(330), Words.GetText(759), Words.GetText(332) };
                    int[] values = new int[7] { 0, 1, 2, 3, 4, 5, 6 };
                    cellControlModeCombo = listViewEx1.CreateListComboSubItem(ref item, strings, values, (int)controlMode, 4, "Select Display Mode");
                }
                else
                {
                    string[] strings = new string[3] { Words.GetText(326), Words.GetText(327), Words.GetText(328) };
                    int[] values = new int[3] { 0, 1, 2 };
                    cellControlModeCombo = listViewEx1.CreateListComboSubItem(ref item, strings, values, (int)controlMode, 4, "Select Display Mode");

                }
            }
            item = listViewEx1.CreateListItem("");
            cellitem = listViewEx1.CreateListPromptSubItem(ref item, "", 1, "");
            listViewEx1.MakeCellEditable(cellitem, false);
            cellitem = listViewEx1.CreateListPromptSubItem(ref item, Words.GetTextPrompt(350), 1, "");
            listViewEx1.MakeCellEditable(cellitem, false);

            // The comment is loaded into an edit cell and read back as plain text when the page is
            // saved.
            string text;
            controllerHeader.GetProfileComment(profileNumber, out text);
            cellCommentEdit = listViewEx1.CreateListEditSubItem(ref item, text, 15, 1, "");

            // Manual pressure exists only on profile 0. The TypeFullModulation type
            // edits a decimal pressure; other types pick one of two states with values 1 and 2.
            if (profileNumber == 0)
            {
                item = listViewEx1.CreateListItem("");
                cellitem = listViewEx1.CreateListPromptSubItem(ref item, "", 1, "");
                listViewEx1.MakeCellEditable(cellitem, false);
                cellitem = listViewEx1.CreateListPromptSubItem(ref item, Words.GetTextPrompt(351), 1, "");
                listViewEx1.MakeCellEditable(cellitem, false);

                if (controllerHeader.GetControllerType() != ControllerTypes.TypeFullModulation)
                {
                    string[] strings = new string[2] { Words.GetText(234), Words.GetText(235) };
                    int[] values = new int[2] { 1, 2 };
                    byte value;
                    // The stored byte is passed as the initial selection, so it is matched against
                    // the combo values 1 and 2.
                    controllerHeader.GetManualControlPressure2P(out value);
                    cellManualControlPressureCombo = listViewEx1.CreateListComboSubItem(ref item, strings, values, value, 1, "Select Display Mode");
                }
                else
                {
                    ushort value;
                    // The FM value is stored in tenths, so a stored 125 shows as 12.5. Saving
                    // multiplies by 10 and rounds on the way back.
                    controllerHeader.GetManualControlPressureFM(out value);
                    float pressure = value;
                    pressure = pressure / 10;
                    cellManualControlPressureValue = listViewEx1.CreateListDecimalSubItem(ref item, pressure, 0, 65535, "0.0");
                }
            }
            // Blank row separating this group from the next.
            item = listViewEx1.CreateListItem("");
        }

        /// <summary>
        /// Builds the tables group: a separator with the shared upload check, then a heading row.
        /// After those come 16 rows, each holding one time table entry on the left and one flow
        /// table entry on the right, with an empty cell between them.
        /// </summary>
        private void CreateTimeAndFlowControlTableGroup()
        {
            long cellitem;

            System.Windows.Forms.ListViewItem item = listViewEx1.CreateListSeperatorItem(Words.GetText(338), 3);
            listViewEx1.CreateListSeperatorItemSpacers(ref item, 4);
            cellProfileTablesUpload = listViewEx1.CreateListSeperatorCheckItem(ref item, Words.GetText(72), false, 1, "Check to upload these parameters");
            listViewEx1.MakeCellPrintable(cellProfileTablesUpload, false);

            // Heading cells sit over the row cells below. Blank headings stand over the enable
            // checks and the gap cell; the time, pressure, flow and pressure prompts stand over
            // their values.
            item = listViewEx1.CreateListItem("");
            cellitem = listViewEx1.CreateListPromptSubItem(ref item, "", 1, "");
            listViewEx1.MakeCellEditable(cellitem, false);
            cellTimePressureTimePrompt = listViewEx1.CreateListPromptSubItem(ref item, Words.GetText(352), 1, "");
            listViewEx1.MakeCellEditable(cellTimePressureTimePrompt, false);
            cellTimePressurePressurePrompt = listViewEx1.CreateListPromptSubItem(ref item, Words.GetText(353), 1, "");
            listViewEx1.MakeCellEditable(cellTimePressurePressurePrompt, false);
            cellitem = listViewEx1.CreateListPromptSubItem(ref item, "", 1, "");
            listViewEx1.MakeCellEditable(cellitem, false);
            cellitem = listViewEx1.CreateListPromptSubItem(ref item, "", 1, "");
            listViewEx1.MakeCellEditable(cellitem, false);
            cellFlowPressureFlowPrompt = listViewEx1.CreateListPromptSubItem(ref item, Words.GetText(354), 1, "");
            listViewEx1.MakeCellEditable(cellFlowPressureFlowPrompt, false);
            cellFlowPressurePressurePrompt = listViewEx1.CreateListPromptSubItem(ref item, Words.GetText(353), 1, "");
            listViewEx1.MakeCellEditable(cellFlowPressurePressurePrompt, false);

            // Each array is always 16 long, the same fixed row count the two store methods loop
            // over.
            cellTimePressureEnableCheck = new long[16];
            cellTimePressureTime = new long[16];
            cellTimePressurePressure = new long[16];
            cellTimePressureStateCombo = new long[16];
            cellFlowPressureEnableCheck = new long[16];
            cellFlowPressureFlow = new long[16];
            cellFlowPressurePressure = new long[16];
            cellFlowPressureStateCombo = new long[16];

            // The active point counts say how many leading rows are in use. The store methods keep
            // active entries packed at the front, so checking rows 0 to count minus 1 reproduces
            // the saved state.
            ushort timePoints;
            controllerHeader.GetProfileTimeControlTableActivePoints(profileNumber, out timePoints);
            ushort flowPoints;
            controllerHeader.GetProfileFlowControlTableActivePoints(profileNumber, out flowPoints);


            for (int i = 0; i < 16; i++)
            {
                int minutes = 0;
                int hours = 0;

                item = listViewEx1.CreateListItem("");
                // timePoints - 1 is computed as int, so a count of 0 gives -1 and no row is
                // checked. A count of 3 checks rows 0, 1 and 2.
                cellTimePressureEnableCheck[i] = listViewEx1.CreateListCheckItem(ref item, "", (i <= (timePoints - 1)), "");

                // The table holds minutes and hours only, so the time cell is built with -1 as
                // its seconds. The store path reads the cell back as seconds, minutes and hours.
                controllerHeader.GetProfileTimeControlTableTime(profileNumber, i, out minutes, out hours);
                cellTimePressureTime[i] = listViewEx1.CreateListTimeSubItem(ref item, -1, minutes, hours);

                // Four state choices with values 1 to 4, shared by the time and flow combos of
                // every row.
                string[] strings = new string[4] { Words.GetText(234), Words.GetText(235), Words.GetText(320), Words.GetText(321) };
                int[] values = new int[4] { 1, 2, 3, 4 };

                // The time table has either a state combo (two-position controllers) or an FM
                // pressure cell (TypeFullModulation), never both. The reference array
                // for the other kind stays all 0.
                if (controllerHeader.GetControllerType() != ControllerTypes.TypeFullModulation)
                {
                    byte value = 0;
                    controllerHeader.GetProfileTimeControlTable2PState(profileNumber, i, out value);
                    cellTimePressureStateCombo[i] = listViewEx1.CreateListComboSubItem(ref item, strings, values, value, 1, "Select Display Mode");
                }
                else
                {
                    float pressure;
                    ushort value = 0;

                    // Stored in tenths and shown with two decimals, so a stored 47 shows as 4.70.
                    controllerHeader.GetProfileTimeControlTableFMPressure(profileNumber, i, out value);
                    pressure = value;
                    pressure = pressure / 10;
                    cellTimePressurePressure[i] = listViewEx1.CreateListDecimalSubItem(ref item, pressure, 0, 65535, "0.00");
                }
                cellitem = listViewEx1.CreateListPromptSubItem(ref item, "", 1, "");
                listViewEx1.MakeCellEditable(cellitem, false);
                // Same leading-rows rule as the time checks, driven by flowPoints.
                cellFlowPressureEnableCheck[i] = listViewEx1.CreateListCheckItem(ref item, "", (i <= (flowPoints - 1)), "");

                ushort flow = 0;
                // Flow is shown unscaled with six decimals. The store path adds 0.5 and truncates
                // it to a whole number before writing it back.
                controllerHeader.GetProfileFlowControlTableFlowDLS(profileNumber, i, out flow);
                cellFlowPressureFlow[i] = listViewEx1.CreateListDecimalSubItem(ref item, flow, 0, 65535, "0.000000");

                if (controllerHeader.GetControllerType() != ControllerTypes.TypeFullModulation)
                {
                    byte value = 0;
                    controllerHeader.GetProfileFlowControlTable2PState(profileNumber, i, out value);
                    cellFlowPressureStateCombo[i] = listViewEx1.CreateListComboSubItem(ref item, strings, values, value, 1, "Select Display Mode");
                }
                else
                {
                    ushort value = 0;
                    float pressure;

                    // FM flow pressure uses the same tenths scaling as the time table pressure.
                    controllerHeader.GetProfileFlowControlTableFMPressure(profileNumber, i, out value);
                    pressure = value;
                    pressure = pressure / 10;
                    cellFlowPressurePressure[i] = listViewEx1.CreateListDecimalSubItem(ref item, pressure, 0, 65535, "0.00");
                }

            }
            // Trailing blank row after the last table row.
            item = listViewEx1.CreateListItem("");
        }

        /// <summary>
        /// Shows or hides the time and flow table cells for the current mode in the header. The two
        /// flags are passed as the mask state, so true hides: no control and manual control hide
        /// both tables, time control shows the time table only, flow control the flow table only,
        /// and the combined modes show both.
        /// </summary>
        private void SetTimeAndFlowControlTableGroupForControlMode()
        {
            PRVControlMode controlMode = default(PRVControlMode);
            controllerHeader.GetProfileControlMode(profileNumber, out controlMode);

            bool showTimeCells = true;
            bool showFlowCells = true;

            // Any mode value without a case keeps both flags true and so hides both tables.
            switch (controlMode)
            {
                case PRVControlMode.FlowControl:
                    showFlowCells = false;
                    break;
                case PRVControlMode.TimeFlowControl:
                    showTimeCells = false;
                    showFlowCells = false;
                    break;
                case PRVControlMode.TimeControl:
                    showTimeCells = false;
                    break;
                case PRVControlMode.FlowControlTimeOverride:
                    showTimeCells = false;
                    showFlowCells = false;
                    break;
                case PRVControlMode.FlowTimeBackup:
                    showTimeCells = false;
                    showFlowCells = false;
                    break;
                case PRVControlMode.NoControl:
                    break;
                case PRVControlMode.ManualControl:
                    break;
                default:
                    break;
            }
            // Heading prompts follow the same flag as the columns they label.
            listViewEx1.MaskCell(cellTimePressureTimePrompt, showTimeCells);
            listViewEx1.MaskCell(cellTimePressurePressurePrompt, showTimeCells);
            listViewEx1.MaskCell(cellFlowPressureFlowPrompt, showFlowCells);
            listViewEx1.MaskCell(cellFlowPressurePressurePrompt, showFlowCells);
            for (int i = 0; i < 16; i++)
            {
                listViewEx1.MaskCell(cellTimePressureEnableCheck[i], showTimeCells);
                listViewEx1.MaskCell(cellTimePressureTime[i], showTimeCells);
                // Masks only the pressure kind that was built for this controller type, the state
                // combo or the FM pressure cell.
                if (controllerHeader.GetControllerType() != ControllerTypes.TypeFullModulation)
                {
                    listViewEx1.MaskCell(cellTimePressureStateCombo[i], showTimeCells);
                }
                else
                {
                    listViewEx1.MaskCell(cellTimePressurePressure[i], showTimeCells);
                }

                listViewEx1.MaskCell(cellFlowPressureEnableCheck[i], showFlowCells);
                listViewEx1.MaskCell(cellFlowPressureFlow[i], showFlowCells);
                if (controllerHeader.GetControllerType() != ControllerTypes.TypeFullModulation)
                {
                    listViewEx1.MaskCell(cellFlowPressureStateCombo[i], showFlowCells);
                }
                else
                {
                    listViewEx1.MaskCell(cellFlowPressurePressure[i], showFlowCells);
                }
            }
            // Refresh repaints the owner-drawn grid so the new mask state shows at once.
            listViewEx1.Refresh();
        }

        /// <summary>
        /// Builds the times group for a numbered profile. One row holds a time mode combo (10
        /// choices, values 0 to 9) and a period type combo (3 choices, values 0 to 2). Next comes a
        /// row of from and to labels, then a row with the two date cells. index drives the dates
        /// and profileNumber the time mode; the only caller passes profileNumber for both.
        /// </summary>
        private void CreateProfileTimesGroup(int index)
        {
            long cellitem;
            System.Windows.Forms.ListViewItem item = listViewEx1.CreateListSeperatorItem(Words.GetText(355), 3);
            listViewEx1.CreateListSeperatorItemSpacers(ref item, 4);
            cellProfileTimeUpload = listViewEx1.CreateListSeperatorCheckItem(ref item, Words.GetText(72), false, 1, "Check to upload these parameters");
            listViewEx1.MakeCellPrintable(cellProfileTimeUpload, false);

            item = listViewEx1.CreateListItem("");
            cellitem = listViewEx1.CreateListPromptSubItem(ref item, "", 1, "");
            listViewEx1.MakeCellEditable(cellitem, false);
            cellitem = listViewEx1.CreateListPromptSubItem(ref item, Words.GetTextPrompt(356), 1, "");
            listViewEx1.MakeCellEditable(cellitem, false);
            string[] strings = new string[10] { Words.GetText(357), Words.GetText(358), Words.GetText(359), Words.GetText(360), Words.GetText(361), Words.GetText(362), Words.GetText(363), Words.GetText(364), Words.GetText(365), Words.GetText(366) };
            int[] values = new int[10] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
            ProfileTimeMode modeValue = default(ProfileTimeMode);
            ProfileTimeModePeriodType periodTypeValue = default(ProfileTimeModePeriodType);
            controllerHeader.GetProfileTimeMode(profileNumber, out modeValue, out periodTypeValue);
            // The combo value is the enum number, and saving casts it straight back to
            // ProfileTimeMode.
            cellProfileTimeModeCombo = listViewEx1.CreateListComboSubItem(ref item, strings, values, (int)modeValue, 1, "Select Display Mode");
            cellitem = listViewEx1.CreateListPromptSubItem(ref item, "", 1, "");
            listViewEx1.MakeCellEditable(cellitem, false);
            cellitem = listViewEx1.CreateListPromptSubItem(ref item, "", 1, "");
            listViewEx1.MakeCellEditable(cellitem, false);
            cellitem = listViewEx1.CreateListPromptSubItem(ref item, Words.GetTextPrompt(367), 1, "");
            listViewEx1.MakeCellEditable(cellitem, false);
            strings = new string[3] { Words.GetText(368), Words.GetText(369), Words.GetText(370) };
            values = new int[3] { 0, 1, 2 };
            cellProfilePeriodTypeCombo = listViewEx1.CreateListComboSubItem(ref item, strings, values, (int)periodTypeValue, 1, "Select Display Mode");

            System.Windows.Forms.ListViewItem item1 = listViewEx1.CreateListItem("");
            cellitem = listViewEx1.CreateListPromptSubItem(ref item1, "", 1, "");
            listViewEx1.MakeCellEditable(cellitem, false);
            cellitem = listViewEx1.CreateListPromptSubItem(ref item1, Words.GetText(335), 1, "");
            listViewEx1.MakeCellEditable(cellitem, false);
            cellitem = listViewEx1.CreateListPromptSubItem(ref item1, Words.GetText(336), 1, "");
            listViewEx1.MakeCellEditable(cellitem, false);

            // Each date array is read by position, and elements 0, 1 and 2 go in that order into
            // the date cell.
            int[] startDateArray;
            controllerHeader.GetProfileStartDate(index, out startDateArray);
            int[] endDateArray;
            controllerHeader.GetProfileEndDate(index, out endDateArray);

            item = listViewEx1.CreateListItem("");
            cellitem = listViewEx1.CreateListPromptSubItem(ref item, "", 1, "");
            listViewEx1.MakeCellEditable(cellitem, false);
            cellProfileFromDate = listViewEx1.CreateListDateSubItem(ref item, startDateArray[0], startDateArray[1], startDateArray[2], "");
            cellProfileToDate = listViewEx1.CreateListDateSubItem(ref item, endDateArray[0], endDateArray[1], endDateArray[2], "");
            item = listViewEx1.CreateListItem("");
        }

        /// <summary>
        /// Writes every cell of the page back into controllerHeader, whatever the upload checks
        /// show. Apart from a control mode change, nothing reaches the header until this runs.
        /// </summary>
        public void UpdateControllerHeaderFromControllerList()
        {
            bool checkstate;
            listViewEx1.GetCellCheck(cellProfileEnable, out checkstate);
            controllerHeader.SetProfileControlEnabled(profileNumber, checkstate);

            string sValue;

            int modeValue;
            // The combo value is cast directly, so combo values must equal PRVControlMode numbers.
            listViewEx1.GetCellComboText(cellControlModeCombo, out sValue, out modeValue);
            controllerHeader.SetProfileControlMode(profileNumber, (PRVControlMode)modeValue);

            string text;
            listViewEx1.GetCellText(cellCommentEdit, out text);
            controllerHeader.SetProfileComment(profileNumber, text);

            if (profileNumber == 0)
            {
                if (controllerHeader.GetControllerType() != ControllerTypes.TypeFullModulation)
                {
                    // The two-position combo values 1 and 2 are stored as a byte unchanged.
                    listViewEx1.GetCellComboText(cellManualControlPressureCombo, out sValue, out modeValue);
                    controllerHeader.SetManualControlPressure2P((byte)modeValue);
                }
                else
                {
                    double pressure;
                    listViewEx1.GetCellDecimal(cellManualControlPressureValue, out pressure);
                    // Scaled back to tenths and rounded half up by adding 0.5 before truncation:
                    // 12.36 becomes 123.6, then 124.1, and is stored as 124.
                    pressure = pressure * 10;
                    pressure = pressure + 0.5;
                    controllerHeader.SetManualControlPressureFM((ushort)pressure);
                }

            }

            // Dates are written as day, month and year, then the time mode pair, all for numbered
            // profiles only.
            if (profileNumber != 0)
            {
                int day, month, year;
                listViewEx1.GetCellDate(cellProfileFromDate, out day, out month, out year);
                controllerHeader.SetProfileStartDate(profileNumber, day, month, year);
                listViewEx1.GetCellDate(cellProfileToDate, out day, out month, out year);
                controllerHeader.SetProfileEndDate(profileNumber, day, month, year);
                int value1;
                listViewEx1.GetCellComboText(cellProfileTimeModeCombo, out sValue, out value1);
                ProfileTimeMode profileTimeModeValue = (ProfileTimeMode)value1;
                listViewEx1.GetCellComboText(cellProfilePeriodTypeCombo, out sValue, out value1);
                ProfileTimeModePeriodType profilePeriodTypeValue = (ProfileTimeModePeriodType)value1;
                controllerHeader.SetProfileTimeMode(profileNumber, profileTimeModeValue, profilePeriodTypeValue);
            }
            // Both tables are stored for every profile, including profile 0.
            SortAndStoreTimeControlTable();
            SortAndStoreFlowControlTable();
        }

        /// <summary>
        /// Reads all 16 time rows and packs checked rows to the front, unchecked ones after them.
        /// It then sorts each part by time of day, writes all 16 rows back and stores the active
        /// count last.
        /// </summary>
        private void SortAndStoreTimeControlTable()
        {
            // First pass only counts checked rows, so the second pass knows where the unchecked
            // part begins.
            ushort activePoints;
            timeTableStruct[] tableRow = new timeTableStruct[16];
            activePoints = 0;

            for (int i = 0; i < 16; i++)
            {
                bool checkstate;
                listViewEx1.GetCellCheck(cellTimePressureEnableCheck[i], out checkstate);
                if (checkstate)
                {
                    activePoints++;
                }
            }

            // ptr0 fills slots from 0 and ptrnot0 from activePoints, so checked rows keep their
            // grid order in front and unchecked rows follow. For example, checks on rows 2, 5 and
            // 9 give activePoints 3; those rows land in slots 0, 1 and 2, and row 0 lands in slot
            // 3.
            int ptr0 = 0;
            int ptrnot0 = activePoints;

            for (int i = 0; i < 16; i++)
            {
                bool checkstate;
                int ptr;
                listViewEx1.GetCellCheck(cellTimePressureEnableCheck[i], out checkstate);
                if (checkstate)
                {
                    ptr = ptr0++;
                }
                else
                {
                    ptr = ptrnot0++;
                }
                tableRow[ptr].checkState = checkstate;
                listViewEx1.GetCellTime(cellTimePressureTime[i], out tableRow[ptr].seconds, out tableRow[ptr].minutes, out tableRow[ptr].hours);
                // Two-position controllers keep the combo value, 1 to 4. FM controllers keep
                // pressure in tenths, rounded half up.
                if (controllerHeader.GetControllerType() != ControllerTypes.TypeFullModulation)
                {
                    string sValue;
                    int value;
                    listViewEx1.GetCellComboText(cellTimePressureStateCombo[i], out sValue, out value);
                    tableRow[ptr].pressureValue = (ushort)value;
                }
                else
                {
                    double pressure;

                    listViewEx1.GetCellDecimal(cellTimePressurePressure[i], out pressure);
                    pressure = pressure * 10;
                    pressure = pressure + 0.5;
                    tableRow[ptr].pressureValue = (ushort)pressure;
                }
            }

            // Sort the active times in ascending order using a simple sort  
            for (int i = 0; i < activePoints; i++)
            {
                // The sort key is minutes of the day, ignoring seconds. Rows at 08:30, 06:00 and
                // 07:15 give 510, 360 and 435 and end up ordered 360, 435, 510.
                long curTime = tableRow[i].minutes + (tableRow[i].hours * 60);

                for (int j = i + 1; j < activePoints; j++)
                {
                    long compTime = tableRow[j].minutes + (tableRow[j].hours * 60);

                    if (curTime > compTime)
                    {
                        timeTableStruct tempTableRow;
                        tempTableRow = tableRow[i];
                        tableRow[i] = tableRow[j];
                        tableRow[j] = tempTableRow;
                        // curTime follows the row now in slot i, so after the inner loop slot i
                        // holds the smallest remaining key. Rows with equal keys are never swapped
                        // with each other.
                        curTime = compTime;
                    }
                }
            }


            // Sort the inactive times in ascending order using a simple sort  
            for (int i = activePoints; i < 16; i++)
            {
                // Unchecked rows are sorted too, so they sit in time order behind the active ones.
                long curTime = tableRow[i].minutes + (tableRow[i].hours * 60);

                for (int j = (i + 1); j < 16; j++)
                {
                    long compTime = tableRow[j].minutes + (tableRow[j].hours * 60);

                    if (curTime > compTime)
                    {
                        timeTableStruct tempTableRow;
                        tempTableRow = tableRow[i];
                        tableRow[i] = tableRow[j];
                        tableRow[j] = tempTableRow;
                        curTime = compTime;
                    }
                }
            }


            // Store sorted settings back into memory
            for (int i = 0; i < 16; i++)
            {
                // All 16 rows are written, so unchecked entries keep their values behind the
                // active ones.
                controllerHeader.SetProfileTimeControlTableTime(profileNumber, i, tableRow[i].minutes, tableRow[i].hours);
                if (controllerHeader.GetControllerType() != ControllerTypes.TypeFullModulation)
                {
                    // For two-position controllers pressureValue holds a combo value from 1 to 4,
                    // so the byte cast keeps it whole.
                    controllerHeader.SetProfileTimeControlTable2PState(profileNumber, i, (byte)tableRow[i].pressureValue);
                }
                else
                {
                    controllerHeader.SetProfileTimeControlTableFMPressure(profileNumber, i, tableRow[i].pressureValue);
                }
            }
            // The count is written last. With the packing above, it marks which leading rows are
            // active, which is how CreateTimeAndFlowControlTableGroup rebuilds the enable checks.
            controllerHeader.SetProfileTimeControlTableActivePoints(profileNumber, activePoints);
        }

        /// <summary>
        /// Same count, pack, sort and store sequence as SortAndStoreTimeControlTable, keyed on flow
        /// instead of time of day.
        /// </summary>
        private void SortAndStoreFlowControlTable()
        {
            ushort activePoints;
            flowTableStruct[] tableRow = new flowTableStruct[16];
            activePoints = 0;
            for (int i = 0; i < 16; i++)
            {
                bool checkstate;
                listViewEx1.GetCellCheck(cellFlowPressureEnableCheck[i], out checkstate);
                if (checkstate)
                {
                    activePoints++;
                }
            }

            // Checked rows fill slots from 0 and unchecked rows fill slots from activePoints, each
            // part in grid order.
            int ptr0 = 0;
            int ptrnot0 = activePoints;

            for (int i = 0; i < 16; i++)
            {
                bool checkstate;
                int ptr;
                listViewEx1.GetCellCheck(cellFlowPressureEnableCheck[i], out checkstate);
                if (checkstate)
                {
                    ptr = ptr0++;
                }
                else
                {
                    ptr = ptrnot0++;
                }
                tableRow[ptr].checkState = checkstate;
                double flow;
                listViewEx1.GetCellDecimal(cellFlowPressureFlow[i], out flow);
                // Rounded half up to a whole number with no scaling: 12.6 becomes 13.1 and is
                // stored as 13.
                flow = flow + 0.5;
                tableRow[ptr].flowValue = (ushort)flow;
                if (controllerHeader.GetControllerType() != ControllerTypes.TypeFullModulation)
                {
                    string sValue;
                    int value;
                    listViewEx1.GetCellComboText(cellFlowPressureStateCombo[i], out sValue, out value);
                    tableRow[ptr].pressureValue = (ushort)value;
                }
                else
                {
                    double pressure;

                    // FM pressure is scaled back to tenths and rounded the same way as in the time
                    // table.
                    listViewEx1.GetCellDecimal(cellFlowPressurePressure[i], out pressure);
                    pressure = pressure * 10;
                    pressure = pressure + 0.5;
                    tableRow[ptr].pressureValue = (ushort)pressure;
                }
            }

            // Sort the active flows in ascending order using a simple sort  
            for (int i = 0; i < activePoints; i++)
            {
                // Active flows are sorted ascending by the rounded value, so 40, 15 and 25 end as
                // 15, 25, 40.
                long curFlow = tableRow[i].flowValue;

                for (int j = i + 1; j < activePoints; j++)
                {
                    long compFlow = tableRow[j].flowValue;

                    if (curFlow > compFlow)
                    {
                        flowTableStruct tempTableRow;
                        tempTableRow = tableRow[i];
                        tableRow[i] = tableRow[j];
                        tableRow[j] = tempTableRow;
                        curFlow = compFlow;
                    }
                }
            }


            // Sort the inactive flows in ascending order using a simple sort  
            for (int i = activePoints; i < 16; i++)
            {
                // Unchecked flows are sorted in the same way within their own part of the table.
                long curFlow = tableRow[i].flowValue;

                for (int j = (i + 1); j < 16; j++)
                {
                    long compFlow = tableRow[j].flowValue;

                    if (curFlow > compFlow)
                    {
                        flowTableStruct tempTableRow;
                        tempTableRow = tableRow[i];
                        tableRow[i] = tableRow[j];
                        tableRow[j] = tempTableRow;
                        curFlow = compFlow;
                    }
                }
            }


            // Store sorted settings back into memory
            for (int i = 0; i < 16; i++)
            {
                // All 16 rows are written back, active ones first in ascending flow.
                controllerHeader.SetProfileFlowControlTableFlowDLS(profileNumber, i, tableRow[i].flowValue);
                if (controllerHeader.GetControllerType() != ControllerTypes.TypeFullModulation)
                {
                    controllerHeader.SetProfileFlowControlTable2PState(profileNumber, i, (byte)tableRow[i].pressureValue);
                }
                else
                {
                    controllerHeader.SetProfileFlowControlTableFMPressure(profileNumber, i, tableRow[i].pressureValue);
                }
            }
            // The active count is stored last, matching the packed row order so the checks rebuild
            // correctly.
            controllerHeader.SetProfileFlowControlTableActivePoints(profileNumber, activePoints);
        }
    }
}
