/*
 * Builds a tab page that shows a controller's settings as an editable grid and writes the edited
 * values back into the controller and logger headers. The constructor sets up the list view and
 * builds the rows, first the summer-time (BST/GMT) group, then the control group and, when digital
 * channels exist, a channel calibration group. Each editable cell's reference is kept in a field.
 * The edit handler compares the edited cell against those fields to tick the matching upload check
 * box. UpdateControllerHeaderFromControllerList reads the same cells back, so it relies on the
 * rows having been built first.
 */
using System;
using System.Windows.Forms;
using valbeLia;
using evtaTia;
using ConfigurationStore;
using WordFiles;

namespace cyviRel
{
    /// <summary>
    /// Tab page that holds one owner-drawn list view. Each setting is a cell in that view,
    /// addressed by the long reference returned when the cell is created.
    /// </summary>
    public class ControllerConfigCommonTabPage : TabPage
    {
        /// <summary>
        /// Stored from the constructor but not read anywhere in this class.
        /// </summary>
        private readonly Form1 parentForm;
        private TabControl tabCtrl;
        /// <summary>
        /// Logger header that supplies the channel counts and channel types, and receives the
        /// per-channel pulse calibration on write-back.
        /// </summary>
        private ValbeLia header;
        /// <summary>
        /// Controller header that is the source and destination of the summer-time table, the
        /// control settings and the controller type.
        /// </summary>
        private EvtaTia controllerHeader;
        public CustomListView.ListViewEx listViewEx1;

        /// <summary>
        /// Cell references are filled in while the rows are built. Fields for rows that the
        /// controller type or channel count leaves out keep their default value.
        /// </summary>
        private long cellSummerTimeUploadCheck;
        /// <summary>
        /// Five entries each, one per summer-time period, matching the fixed count of five used
        /// when the rows are built and read back.
        /// </summary>
        private long[] cellBSTFromDate;
        private long[] cellBSTToDate;
        private long cellDaylightSavingTimeAdjustCombo;
        private long cellSetDefaultDaylightSavingButton;

        private long cellControlUpload;
        private long cellControlRateCombo;
        private long cellFlowAveragingTimeCombo;
        private long cellManualOverridePressure;
        private long cellManualOverrideDuration;
        private long cellManualOverrideStartTime;
        private long cellLowOverridePressure;
        private long cellDeadBand;
        private long cellFlowFaultTimeCombo;
        private long cellActuatorPolarityCombo;
        private long cellTimedPressureOffset;
        private long cellTimedPressureOffsetDuration;
        private long cellControllerChannelUpload;
        /// <summary>
        /// Sized by the hardware channel header count. An entry of -1 means that channel has no
        /// cell.
        /// </summary>
        private long[] cellControllerDigitalChannelCal;
        private long[] cellControllerTotalizer;

        /// <summary>
        /// The base constructor gets an empty title, and the real tab caption is set from text id
        /// 333 below.
        /// </summary>
        public ControllerConfigCommonTabPage(Form1 parent, ValbeLia header, EvtaTia controllerHeader, TabControl tabctrl)
            : base("")
        {
            tabCtrl = tabctrl;
            parentForm = parent;
            this.header = header;
            this.controllerHeader = controllerHeader;
            string szText = Words.GetText(333);
            Text = szText;

            // Grid shape: details view, no column headers and no borders, so the rows read as a
            // form and not as a table.
            listViewEx1 = new CustomListView.ListViewEx
            {
                ShowItemToolTips = true,
                FullRowSelect = true,
                Dock = DockStyle.Fill,
                View = View.Details,
                BorderStyle = BorderStyle.None,
                HeaderStyle = ColumnHeaderStyle.None,
                OwnerDraw = true,
                UseCompatibleStateImageBehavior = false
            };
            // Cell edits and button clicks in the list view are routed here. The handler only
            // ticks upload check boxes and does not change the headers.
            listViewEx1.OnUserEvent += ControllerConfigUserEvent;
            // Only the Full access level allows edits. Every other level leaves the list
            // read-only.
            if (Configuration.GetInstance().GetConfiguration().CyvirelMode.controllerConfigurationAccessLevel == Configuration.LoggerConfigurationAccessLevels.Full)
            {
                listViewEx1.IsReadOnly = false;
            }
            else
            {
                listViewEx1.IsReadOnly = true;
            }
            // The list view is added before its rows are built, so it is already hosted on the
            // page when CreateProfileConfig fills it.
            Controls.Add(listViewEx1);
            CreateProfileConfig();
        }
        /// <summary>
        /// Reports whether the summer-time group's upload box is ticked, either by the user or
        /// because a summer-time cell was edited.
        /// </summary>
        public bool GetUploadSummerTime()
        {
            bool bCheck;
            listViewEx1.GetCellCheck(cellSummerTimeUploadCheck, out bCheck);
            return bCheck;
        }

        /// <summary>
        /// Reports whether the control group's upload box is ticked.
        /// </summary>
        public bool GetUploadControl()
        {
            bool bCheck;

            listViewEx1.GetCellCheck(cellControlUpload, out bCheck);
            return bCheck;
        }

        /// <summary>
        /// Reports the channel calibration group's upload box. That cell exists only when the
        /// logger has digital channels.
        /// </summary>
        public bool GetUploadCalibration()
        {
            bool bCheck;
            listViewEx1.GetCellCheck(cellControllerChannelUpload, out bCheck);
            return bCheck;
        }

        /// <summary>
        /// Rebuilds the whole grid from the current header values. Any rows already present are
        /// cleared before the groups are recreated.
        /// </summary>
        public void CreateProfileConfig()
        {
            listViewEx1.ClearAllItems();
            listViewEx1.GridLines = false;
            // The first column is 1 pixel wide, which effectively hides it. The visible content
            // starts in the second column.
            listViewEx1.Columns.Add("Parameter", 1, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 160, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 150, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 150, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 150, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 69, HorizontalAlignment.Left);   //add a stuffer to the right to fill in extra width.
            CreateControllerProfileGroups();
        }

        /// <summary>
        /// Group order sets the row order on screen: summer time first, then control settings.
        /// </summary>
        public void CreateControllerProfileGroups()
        {
            CreateGMTBSTGroup();
            CreateControlGroup();
        }


        /// <summary>
        /// Finds out which cell raised the event and ticks the upload box of the group that owns
        /// it. The checks below are not exclusive, and a tick is only ever set here, never cleared.
        /// </summary>
        private void ControllerConfigUserEvent(object sender, EventArgs e)
        {
            int i;
            int[] ta = null, tb = null;
            long eventCell = listViewEx1.GetUserEventCellItemReference();
            // The default button rebuilds the controller header's summer-time table. It then
            // copies the new values into the five date rows and the adjustment combo, so the grid
            // matches the header again.
            if (eventCell == cellSetDefaultDaylightSavingButton)
            {
                controllerHeader.CreateDefaultDaylightSavingTable();

                for (i = 0; i < 5; i++)
                {
                    controllerHeader.GetBSTDate(i, out ta);
                    controllerHeader.GetGMTDate(i, out tb);
                    // Each date comes back as a three-element array, and its three parts are
                    // passed to the cell in the same order they were read.
                    listViewEx1.SetCellDate(cellBSTFromDate[i], ta[0], ta[1], ta[2]);
                    listViewEx1.SetCellDate(cellBSTToDate[i], tb[0], tb[1], tb[2]);
                }
                controllerHeader.GetDaylightSavingAdjustMinutes(out short daylightSavingAdjustMinutes);
                listViewEx1.SetCellComboValue(cellDaylightSavingTimeAdjustCombo, daylightSavingAdjustMinutes);
                // Loading the defaults counts as an edit, so the summer-time group is marked for
                // upload.
                listViewEx1.UpdateCellCheck(cellSummerTimeUploadCheck, true);
            }

            for (i = 0; i < 5; i++)
            {
                if (eventCell == cellBSTFromDate[i] || eventCell == cellBSTToDate[i])
                {
                    listViewEx1.UpdateCellCheck(cellSummerTimeUploadCheck, true);
                }
            }

            if (eventCell == cellDaylightSavingTimeAdjustCombo)
            {
                listViewEx1.UpdateCellCheck(cellSummerTimeUploadCheck, true);
            }

            // The loop bound is the hardware channel header count, the same count used to size the
            // channel cell arrays.
            int digitalChannelCount = header.GetLoggerHardwareChannelHeaderCount();
            for (i = 0; i < digitalChannelCount; i++)
            {
                if (eventCell == cellControllerDigitalChannelCal[i] || eventCell == cellControllerTotalizer[i])
                {
                    listViewEx1.UpdateCellCheck(cellControllerChannelUpload, true);
                }
            }

            // Any edited control-group cell marks the control group for upload, whichever
            // controller type is shown.
            if (eventCell == cellControlRateCombo ||
                eventCell == cellFlowAveragingTimeCombo ||
                eventCell == cellLowOverridePressure ||
                eventCell == cellManualOverridePressure ||
                eventCell == cellManualOverrideStartTime ||
                eventCell == cellManualOverrideDuration ||
                eventCell == cellDeadBand ||
                eventCell == cellFlowFaultTimeCombo ||
                eventCell == cellActuatorPolarityCombo ||
                eventCell == cellTimedPressureOffset ||
                eventCell == cellTimedPressureOffsetDuration)
            {
                listViewEx1.UpdateCellCheck(cellControlUpload, true);
            }

        }


        /// <summary>
        /// Adds the control settings group. Some rows depend on the controller type, and others are
        /// masked or left out when the logger has no digital channels.
        /// </summary>
        private void CreateControlGroup()
        {
            string tb;
            string[] comboStringArray;
            int[] comboIntegerArray;

            string szTitle = Words.GetText(338);

            ListViewItem lviGroup = listViewEx1.CreateListSeperatorItem(szTitle, 2);
            listViewEx1.CreateListSeperatorItemSpacers(ref lviGroup, 3);
            // The group's upload box starts unticked and is left out of printing. Edits tick it
            // through the user event handler.
            cellControlUpload = listViewEx1.CreateListSeperatorCheckItem(ref lviGroup, Words.GetText(72), false, 1, "Check to upload these parameters");
            listViewEx1.MakeCellPrintable(cellControlUpload, false);

            controllerHeader.GetControlRate(out ushort wControl);
            ListViewItem controlRateItem = listViewEx1.CreateListItem();
            long tempCell = listViewEx1.CreateListPromptSubItem(ref controlRateItem, Words.GetTextPrompt(339), 1);
            // Prompt cells are labels and are made non-editable, so only the value cell beside
            // each one accepts input.
            listViewEx1.MakeCellEditable(tempCell, false);
            comboStringArray = new string[8];
            // Selectable control rates. Each number is the combo's stored value and is also
            // formatted into its label with text id 123.
            comboIntegerArray = new[] { 5, 10, 20, 30, 45, 60, 90, 120 };
            for (int i = 0; i < comboIntegerArray.Length; i++)
            {
                comboStringArray[i] = Words.GetTextD(123, comboIntegerArray[i]);
            }
            cellControlRateCombo = listViewEx1.CreateListComboSubItem(ref controlRateItem, comboStringArray, comboIntegerArray, wControl);
            // The control-rate cells are always created but are hidden on controllers other than
            // full modulation ones. This keeps the row layout the same for both types.
            if (controllerHeader.GetControllerType() != ControllerTypes.TypeFullModulation)
            {
                listViewEx1.MaskCell(tempCell, true);
                listViewEx1.MaskCell(cellControlRateCombo, true);
            }

            // The flow averaging prompt and combo go onto the same row as the control rate, as a
            // second label/value pair.
            controllerHeader.GetFlowAveragingTime(out ushort tc);
            tempCell = listViewEx1.CreateListPromptSubItem(ref controlRateItem, Words.GetTextPrompt(340), 1);
            listViewEx1.MakeCellEditable(tempCell, false);
            comboStringArray = new string[9];
            comboIntegerArray = new[] { 1, 2, 5, 10, 15, 20, 30, 45, 60 };
            for (int i = 0; i < comboIntegerArray.Length; i++)
            {
                // Value 1 is labelled with text id 121. Every other value uses id 124.
                if (comboIntegerArray[i] == 1)
                {
                    comboStringArray[i] = Words.GetTextD(121, comboIntegerArray[i]);
                }
                else
                {
                    comboStringArray[i] = Words.GetTextD(124, comboIntegerArray[i]);
                }
            }
            cellFlowAveragingTimeCombo = listViewEx1.CreateListComboSubItem(ref controlRateItem, comboStringArray, comboIntegerArray, tc, 1);
            // Without digital channels the flow averaging cells are masked, not removed, so the
            // row layout does not change.
            if (header.GetDigitalChannelCount() == 0)
            {
                listViewEx1.MaskCell(tempCell, true);
                listViewEx1.MaskCell(cellFlowAveragingTimeCombo, true);
            }

            ListViewItem tempItem;
            // Controllers other than full modulation ones get only a low override pressure. Full
            // modulation controllers get the timed manual override, the start time, the duration
            // and the dead band instead. The cell fields of the other branch are never assigned.
            if (controllerHeader.GetControllerType() != ControllerTypes.TypeFullModulation)
            {
                controllerHeader.GetLowOverridePressure(out ushort wValue);
                // The header stores the pressure in tenths. For example a raw 35 is shown as 3.5.
                float fValue = wValue;
                fValue /= 10.0F;
                tempItem = listViewEx1.CreateListItem();
                tempCell = listViewEx1.CreateListPromptSubItem(ref tempItem, Words.GetTextPrompt(341), 1);
                listViewEx1.MakeCellEditable(tempCell, false);
                // The decimal cell is limited to 0 through 0xFFFF and formatted with one decimal
                // place.
                cellLowOverridePressure = listViewEx1.CreateListDecimalSubItem(ref tempItem, fValue, 0.0D, (double)0xFFFF, "0.0");
            }
            else
            {
                controllerHeader.GetTimedManualOverridePressure(out ushort manualOveridePressure);
                controllerHeader.GetTimedManualOverrideDuration(out ushort manualOverrideDurarion);
                float overridePressure;
                overridePressure = manualOveridePressure;
                overridePressure /= 10.0F;
                tempItem = listViewEx1.CreateListItem();
                tempCell = listViewEx1.CreateListPromptSubItem(ref tempItem, Words.GetTextPrompt(342), 1);
                listViewEx1.MakeCellEditable(tempCell, false);
                cellManualOverridePressure = listViewEx1.CreateListDecimalSubItem(ref tempItem, overridePressure, 0.0D, (double)0xFFFF, "0.0");

                ListViewItem overrideTimeitem = listViewEx1.CreateListItem();
                long tempCell2 = listViewEx1.CreateListPromptSubItem(ref overrideTimeitem, Words.GetTextPrompt(401), 1);
                listViewEx1.MakeCellEditable(tempCell2, false);
                controllerHeader.GetTimedManualOverrideStartTime(out byte overrideMinute, out byte overrideHour);
                // The start time cell is built from the header's minute and hour bytes.
                cellManualOverrideStartTime = listViewEx1.CreateListTimeSubItem(ref overrideTimeitem, -1, overrideMinute, overrideHour);
                tempCell = listViewEx1.CreateListPromptSubItem(ref overrideTimeitem, Words.GetTextPrompt(343), 1);
                listViewEx1.MakeCellEditable(tempCell, false);
                // The duration is stored as whole minutes and split for the time cell. For example
                // 135 minutes shows as 2 hours 15 minutes.
                cellManualOverrideDuration = listViewEx1.CreateListTimeSubItem(ref overrideTimeitem, -1, manualOverrideDurarion % 60, manualOverrideDurarion / 60);

                controllerHeader.GetDeadBand(out ushort wValue);
                float fValue;
                fValue = wValue;
                fValue /= 10.0F;
                tempItem = listViewEx1.CreateListItem();
                tempCell = listViewEx1.CreateListPromptSubItem(ref tempItem, Words.GetTextPrompt(344), 1);
                listViewEx1.MakeCellEditable(tempCell, false);
                // The dead band uses the same tenths scaling as the pressures, but is given an
                // empty format string.
                cellDeadBand = listViewEx1.CreateListDecimalSubItem(ref tempItem, fValue, 0.0D, (double)0xFFFF, "");
            }

            // Flow fault time and actuator polarity share this row.
            tempItem = listViewEx1.CreateListItem();
            controllerHeader.GetFlowFaultTime(out ushort tc1);
            tempCell = listViewEx1.CreateListPromptSubItem(ref tempItem, Words.GetTextPrompt(345), 1);
            listViewEx1.MakeCellEditable(tempCell, false);
            comboStringArray = new string[8];
            comboIntegerArray = new[] { 5, 10, 15, 30, 45, 60, 90, 120 };
            for (int i = 0; i < comboIntegerArray.Length; i++)
            {
                comboStringArray[i] = Words.GetTextD(124, comboIntegerArray[i]);
            }
            // Masked, like flow averaging, when the logger has no digital channels.
            cellFlowFaultTimeCombo = listViewEx1.CreateListComboSubItem(ref tempItem, comboStringArray, comboIntegerArray, tc1, 1);
            if (header.GetDigitalChannelCount() == 0)
            {
                listViewEx1.MaskCell(tempCell, true);
                listViewEx1.MaskCell(cellFlowFaultTimeCombo, true);
            }

            controllerHeader.GetActuatorPolarity(out byte tempByte);
            tempCell = listViewEx1.CreateListPromptSubItem(ref tempItem, Words.GetTextPrompt(346), 1);
            listViewEx1.MakeCellEditable(tempCell, false);
            tb = Words.GetText(347);
            string tbl = Words.GetText(348);
            // The two polarity labels map to stored values 0 and 1 in that order.
            comboStringArray = new[] { tb, tbl };
            comboIntegerArray = new[] { 0, 1 };
            cellActuatorPolarityCombo = listViewEx1.CreateListComboSubItem(ref tempItem, comboStringArray, comboIntegerArray, tempByte, 1);

            // The timed pressure offset row exists only on full modulation controllers.
            if (controllerHeader.GetControllerType() == ControllerTypes.TypeFullModulation)
            {
                // Adds an empty row as a gap before the offset row. The returned item is not kept.
                listViewEx1.CreateListItem();
                controllerHeader.GetOffsetOverridePressure(out ushort offsetOveridePressure);
                controllerHeader.GetOffsetOverrideDuration(out ushort offsetOverrideDurarion);
                float overridePressure;
                overridePressure = offsetOveridePressure;
                overridePressure /= 10.0F;
                tempItem = listViewEx1.CreateListItem();
                tempCell = listViewEx1.CreateListPromptSubItem(ref tempItem, Words.GetTextPrompt(760), 1);
                listViewEx1.MakeCellEditable(tempCell, false);
                // The offset pressure is shown in tenths, the same way as the override pressure.
                cellTimedPressureOffset = listViewEx1.CreateListDecimalSubItem(ref tempItem, overridePressure, 0.0D, (double)0xFFFF, "");
                tempCell = listViewEx1.CreateListPromptSubItem(ref tempItem, Words.GetTextPrompt(343), 1);
                listViewEx1.MakeCellEditable(tempCell, false);
                // Its duration is also stored in minutes and split into hours and minutes, for
                // example 90 becomes 1:30.
                cellTimedPressureOffsetDuration = listViewEx1.CreateListTimeSubItem(ref tempItem, -1, offsetOverrideDurarion % 60, offsetOverrideDurarion / 60);

            }
            // Adds an empty row to close the control group.
            listViewEx1.CreateListItem();

            // The channel calibration group is only built when the logger reports digital
            // channels. Otherwise its cell arrays and upload cell are never set.
            if (header.GetDigitalChannelCount() > 0)
            {
                string szText;

                szTitle = Words.GetText(173);

                lviGroup = listViewEx1.CreateListSeperatorItem(szTitle, 2);
                listViewEx1.CreateListSeperatorItemSpacers(ref lviGroup, 3);
                cellControllerChannelUpload = listViewEx1.CreateListSeperatorCheckItem(ref lviGroup, Words.GetText(72), false, 1, "Check to upload these parameters");
                listViewEx1.MakeCellPrintable(cellControllerChannelUpload, false);

                int channelCount = header.GetLoggerHardwareChannelHeaderCount();

                // Both arrays cover every hardware channel, but only digital channels get a cell.
                cellControllerDigitalChannelCal = new long[channelCount];
                cellControllerTotalizer = new long[channelCount];
                HardwareChannelType hct = default;
                for (int i = 0; i < channelCount; i++)
                {
                    header.GetHardwareChannelType(i, out hct);
                    switch (hct)
                    {
                        case HardwareChannelType.Pressure:
                            szText = Words.GetText(115);
                            break;
                        case HardwareChannelType.mA420:
                            szText = Words.GetText(117);
                            break;
                        case HardwareChannelType.Digital:
                            szText = Words.GetText(116);
                            break;
                    }

                    // Channels that are not digital keep -1 in both arrays. The totalizer entries
                    // are not set to a cell anywhere in this method.
                    cellControllerDigitalChannelCal[i] = -1;    //set to none
                    cellControllerTotalizer[i] = -1;
                    if (hct == HardwareChannelType.Digital)
                    {
                        tempItem = listViewEx1.CreateListItem();
                        // Channel numbers in the prompt start at 1, while the array index starts
                        // at 0.
                        tempCell = listViewEx1.CreateListPromptSubItem(ref tempItem, Words.GetTextDPrompt(83, i + 1), 1);
                        listViewEx1.MakeCellEditable(tempCell, false);
                        double foptemp = 1.0D;
                        double foptempLow = -10000.0D;
                        double foptempHigh = 10000.0D;
                        header.GetHardwareChannelUnitsPulse(i, out uint ic);
                        foptemp = ic;
                        // Units per pulse are stored in thousandths. For example a raw 2500 is
                        // shown as 2.5, within the cell's range of -10000 to 10000.
                        foptemp /= 1000.0D;
                        // A plain label sub-item goes between the channel prompt and the
                        // calibration value.
                        listViewEx1.CreateListSubItem(ref tempItem, Words.GetTextPrompt(176));
                        tempCell = listViewEx1.CreateListDecimalSubItem(ref tempItem, foptemp, foptempLow, foptempHigh, "", 1);
                        cellControllerDigitalChannelCal[i] = tempCell;
                    }
                }
            }
        }

        /// <summary>
        /// Adds the summer-time group. A heading row with two column prompts is followed by five
        /// from/to date rows, a gap, and a row holding the adjustment combo and the defaults
        /// button.
        /// </summary>
        private void CreateGMTBSTGroup()
        {
            string szTitle = Words.GetText(334);

            ListViewItem lviGroup = listViewEx1.CreateListSeperatorItem(szTitle, 2);
            listViewEx1.CreateListSeperatorItemSpacers(ref lviGroup, 3);
            cellSummerTimeUploadCheck = listViewEx1.CreateListSeperatorCheckItem(ref lviGroup, Words.GetText(72), false, 1, "Check to upload these parameters");
            listViewEx1.MakeCellPrintable(cellSummerTimeUploadCheck, false);
            long tempCell;
            ListViewItem tempItem = listViewEx1.CreateListItem();
            tempCell = listViewEx1.CreateListPromptSubItem(ref tempItem, Words.GetText(335), 1);
            listViewEx1.MakeCellEditable(tempCell, false);
            tempCell = listViewEx1.CreateListPromptSubItem(ref tempItem, Words.GetText(336), 1);
            listViewEx1.MakeCellEditable(tempCell, false);

            cellBSTFromDate = new long[5];
            cellBSTToDate = new long[5];
            int[] ta = null, tb = null;
            ListViewItem dateItem, selectItem;
            long dateCell;
            // Each row pairs the start date of a period (BST) with its end date (GMT) for the same
            // index.
            for (int i = 0; i < 5; i++)
            {
                controllerHeader.GetBSTDate(i, out ta);
                controllerHeader.GetGMTDate(i, out tb);
                dateItem = listViewEx1.CreateListItem();
                cellBSTFromDate[i] = listViewEx1.CreateListDateSubItem(ref dateItem, ta[0], ta[1], ta[2], "");
                cellBSTToDate[i] = listViewEx1.CreateListDateSubItem(ref dateItem, tb[0], tb[1], tb[2], "");
            }
            // Adds an empty row to separate the date table from the adjustment row.
            listViewEx1.CreateListItem();
            selectItem = listViewEx1.CreateListItem();
            dateCell = listViewEx1.CreateListPromptSubItem(ref selectItem, Words.GetText(337), 1);
            listViewEx1.MakeCellEditable(dateCell, false);
            controllerHeader.GetDaylightSavingAdjustMinutes(out short daylightSavingAdjustMinutes);
            string[] daylighSavingAdjustments = new string[25];
            int[] daylighSavingAdjustmentsMinutes = new int[25];
            int daylightSavingIndex = 0;
            // Steps from -360 to +360 minutes in 30-minute steps, which gives exactly 25 entries
            // and fills both arrays.
            for (int daylightSavingAdjustment = -(6 * 60); daylightSavingAdjustment <= (6 * 60); daylightSavingAdjustment += 30)
            {
                // C# integer division and remainder truncate toward zero, so -90 gives hours -1
                // and minutes -30. After the sign is dropped from the minutes, the label is
                // "-01:30".
                int hours = daylightSavingAdjustment / 60;
                int minutes = daylightSavingAdjustment % 60;
                // For -30 the hours part is 0 and formats without a sign, so "-00" is written
                // explicitly to give "-00:30".
                if (hours == 0 && minutes < 0)
                {
                    daylighSavingAdjustments[daylightSavingIndex] = "-" + "00";
                }
                else
                {
                    daylighSavingAdjustments[daylightSavingIndex] = hours.ToString("00");
                }
                daylighSavingAdjustments[daylightSavingIndex] += ":"; 
                if (minutes < 0)
                {
                    minutes = -minutes;
                }
                daylighSavingAdjustments[daylightSavingIndex] += minutes.ToString("00");
                // The combo's stored value is the signed minute offset itself. The label is only
                // for display.
                daylighSavingAdjustmentsMinutes[daylightSavingIndex] = daylightSavingAdjustment;
                daylightSavingIndex++;
            }
            cellDaylightSavingTimeAdjustCombo = listViewEx1.CreateListComboSubItem(ref selectItem, daylighSavingAdjustments, daylighSavingAdjustmentsMinutes, daylightSavingAdjustMinutes, 1);
            // An empty, non-editable prompt cell acts as a spacer before the button.
            dateCell = listViewEx1.CreateListPromptSubItem(ref selectItem, "", 1);
            listViewEx1.MakeCellEditable(dateCell, false);
            cellSetDefaultDaylightSavingButton = listViewEx1.CreateListButtonSubItem(ref selectItem,  Words.GetText(403), 2);
            listViewEx1.CreateListItem();
        }

        /// <summary>
        /// Copies every value from the grid back into the controller and logger headers. It assumes
        /// the rows were built by CreateProfileConfig, and it does not look at the upload check
        /// boxes.
        /// </summary>
        public void UpdateControllerHeaderFromControllerList()
        {
            int iVar1, iVar2, iVar3;
            for (int i = 0; i < 5; i++)
            {
                listViewEx1.GetCellDate(cellBSTFromDate[i], out iVar1, out iVar2, out iVar3);
                controllerHeader.SetBSTDate(i, iVar1, iVar2, iVar3);
                listViewEx1.GetCellDate(cellBSTToDate[i], out iVar1, out iVar2, out iVar3);
                controllerHeader.SetGMTDate(i, iVar1, iVar2, iVar3);
            }

            // The combo's integer is the signed minute offset from the list built in
            // CreateGMTBSTGroup, cast back to a short.
            listViewEx1.GetCellComboText(cellDaylightSavingTimeAdjustCombo, out string doublevalue, out int intValue);
            controllerHeader.SetDaylightSavingAdjustMinutes((short)intValue);

            // Control rate and flow averaging are read back even when their cells are masked.
            listViewEx1.GetCellComboText(cellControlRateCombo, out string szValue, out int controlRate);
            controllerHeader.SetControlRate((ushort)controlRate);
            listViewEx1.GetCellComboText(cellFlowAveragingTimeCombo, out szValue, out int flowAveragingTime);
            controllerHeader.SetFlowAveragingTime((ushort)flowAveragingTime);
            if (controllerHeader.GetControllerType() == ControllerTypes.TypeFullModulation)
            {
                listViewEx1.GetCellDecimal(cellManualOverridePressure, out double overridePressure);
                // Tenths are restored with rounding: 3.46 becomes 34.6, then 35.1, and the cast
                // truncates that to 35.
                overridePressure *= 10.0D;
                overridePressure += 0.5;
                controllerHeader.SetTimedManualOverridePressure((ushort)overridePressure);
                listViewEx1.GetCellTime(cellManualOverrideDuration, out int iVar, out int minutes, out int hours);
                // The time cell's hours and minutes are joined back into minutes. For example 2
                // hours 15 minutes gives 135.
                controllerHeader.SetTimedManualOverrideDuration((ushort) (hours * 60 + minutes));
                listViewEx1.GetCellTime(cellManualOverrideStartTime, out iVar1, out int minutes1,  out int hours1);
                controllerHeader.SetTimedManualOverrideStartTime((byte) minutes1, (byte) hours1);
            }

            // Only the pressure rows that exist for this controller type are read. Low override
            // goes with other controller types and the dead band with full modulation.
            if (controllerHeader.GetControllerType() != ControllerTypes.TypeFullModulation)
            {
                listViewEx1.GetCellDecimal(cellLowOverridePressure, out double lowOverridePressure);
                lowOverridePressure *= 10.0D;
                lowOverridePressure += 0.5;
                controllerHeader.SetLowOverridePressure((ushort)lowOverridePressure);
            }
            else
            {
                listViewEx1.GetCellDecimal(cellDeadBand, out double deadband);
                deadband *= 10.0D;
                deadband += 0.5;
                controllerHeader.SetDeadBand((ushort)deadband);
            }
            
            listViewEx1.GetCellComboText(cellFlowFaultTimeCombo, out string dummy, out int flowFaultTime);
            controllerHeader.SetFlowFaultTime((ushort) flowFaultTime);
            listViewEx1.GetCellComboText(cellActuatorPolarityCombo, out dummy, out int actuatorPolarity);
            controllerHeader.SetActuatorPolarity((byte)actuatorPolarity);

            // The offset pressure and its duration exist only on full modulation controllers. They
            // use the same tenths rounding and minute joining as above.
            if (controllerHeader.GetControllerType() == ControllerTypes.TypeFullModulation)
            {
                listViewEx1.GetCellDecimal(cellTimedPressureOffset, out double offsetOverridePressure);
                offsetOverridePressure *= 10.0D;
                offsetOverridePressure += 0.5;
                controllerHeader.SetOffsetOverridePressure((ushort)offsetOverridePressure);
                listViewEx1.GetCellTime(cellTimedPressureOffsetDuration, out int iVar, out int minutes, out int hours);
                controllerHeader.SetOffsetOverrideDuration((ushort)(hours * 60 + minutes));
            }

            HardwareChannelType hct = default;
            // The pulse calibration is read back only when the channel group was built, looping
            // over the same indices used to size its arrays.
            if (header.GetDigitalChannelCount() > 0)
            {
                int i;
                for (i = 0; i < cellControllerDigitalChannelCal.Length; i++)
                {
                    header.GetHardwareChannelType(i, out hct);
                    if (hct == HardwareChannelType.Digital)
                    {
                        listViewEx1.GetCellDecimal(cellControllerDigitalChannelCal[i], out double fValue);
                        // Thousandths are restored by truncation with no rounding. For example 2.5
                        // gives 2500.
                        uint iValue = (uint)(fValue * 1000.0D);
                        // The units per pulse are written first, and the meter-pulse value below
                        // is computed from that new value.
                        header.SetHardwareChannelUnitsPulse(i, iValue);

                        listViewEx1.GetCellDecimal(cellControllerTotalizer[i], out fValue);
                        // Meter pulses are the cell value times 1000, divided by the units per
                        // pulse, times 1000 again. For example 10 with 2500 gives 10000 / 2500 =
                        // 4, then 4000.
                        fValue *= 1000.0D;
                        fValue /= iValue;
                        fValue *= 1000.0D;
                        long lValue = (long)fValue;
                        header.SetHardwareChannelMeterPulses(i, lValue);
                    }
                }
            }
        }
    }
}
