/*
 * Builds and runs one tab page that edits the advanced recording settings of a single logger file,
 * held in a shared ValbeLia header object. The constructor creates a ListViewEx grid, and
 * CreateAdvancedModeConfigFilesGroup fills it from the header, keeping the reference of each
 * editable cell in a long field. Grid user events are matched against those references. Edits that
 * change the configuration tick the file's upload box and notify the parent Form1. Dialogs for the
 * scratchpad and the recording stop write to the header at once. The other cell values go back
 * into the header only when UpdateSYBEVANHeaderFromAdvancedList is called.
 */
using System;
using System.Windows.Forms;
using CustomListView;
using valbeLia;
using WordFiles;

namespace cyviRel {
    public class LoggerConfigAdvancedFilesTabPage:TabPage {
        private Form1 parentForm = null;
        public ListViewEx listViewEx1;
        private TabControl tabCtrl = null;
        private int channelCount = 0;
        private ValbeLia header = null;
        private int fileNumber = 0;

        /// <summary>
        /// Each of these holds the reference that ListViewEx returned when the cell was created.
        /// They stay 0 until CreateAdvancedModeConfigFilesGroup runs. The event handler and the
        /// read-back method find a cell only by comparing against these values.
        /// </summary>
        private long cellAdvancedModeFilesUpload = 0;
        private long cellAdvancedModeFilesUploadAll = 0;
        private long cellAdvancedModeRecordingStartTime = 0;
        private long cellAdvancedModeRecordingStartDate = 0;
        private long cellAdvancedModeRecordingStopTime = 0;
        private long cellAdvancedModeRecordingStopDate = 0;
        private long cellAdvancedModeRecordingStopEnable = 0;
        private long cellAdvancedModeRecordingLoggingRate = 0;
        private long cellAdvancedModeRecordingSampleRatePrompt = 0;
        private long cellAdvancedModeRecordingSampleRate = 0;
        private long cellAdvancedModeRecordingMemory = 0;
        private long cellAdvancedModeFileChannelCombos = 0;
        private long cellAdvancedModeFileLoggingModeCombos = 0;
        private long cellAdvancedModeFileScratchPadButton = 0;
        private long cellAdvancedModeFileRecordingStateButton = 0;

        /// <summary>
        /// Two pairs of parallel arrays feed the logging mode combo. Entry i of a string array is
        /// the display text for entry i of the matching value array, and both are built from the
        /// header's mode lists.
        /// </summary>
        private string[] loggingModeStringsAnalogue;
        private int[] loggingModeValuesAnalogue;
        private string[] loggingModeStringsDigital;
        private int[] loggingModeValuesDigital;
        /// <summary>
        /// Starts as a copy of the header's recording status for this file. Channel combo events
        /// update it, but the event handler never writes it back to the header.
        /// </summary>
        private RecordingStatus currentRecordingStatus;

        /// <summary>
        /// The file number is zero-based and selects this page's file in every header call. The
        /// grid must exist and have its event hooked before CreateAdvancedModeConfigFilesGroup adds
        /// cells to it.
        /// </summary>
        public LoggerConfigAdvancedFilesTabPage(Form1 parent, ValbeLia header, int fileNumber, TabControl tabctrl):base("") {
            this.tabCtrl = tabctrl;
            this.parentForm = parent;
            this.header = header;
            this.fileNumber = fileNumber;

            // The displayed number is one above the index, so file 0 is titled as file 1.
            string strPageTitle = WordFiles.Words.GetTextD(84, fileNumber + 1);
            this.Text = strPageTitle;

            listViewEx1 = new ListViewEx();
            listViewEx1.ShowItemToolTips = true;
            listViewEx1.FullRowSelect = true;
            listViewEx1.Dock = DockStyle.Fill;
            listViewEx1.View = System.Windows.Forms.View.Details;
            listViewEx1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            listViewEx1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            listViewEx1.OwnerDraw = true;
            listViewEx1.UseCompatibleStateImageBehavior = false;
            listViewEx1.OnUserEvent += new ListViewEx.UserEvent(LoggerConfigAdvancedUserEvent);
            this.Controls.Add(listViewEx1);


            CreateAdvancedModeConfigFilesGroup();
        }

        /// <summary>
        /// One handler serves every cell. It works out whether the edit changed the file's
        /// configuration, and if so ticks the file's upload box and tells the parent form. Separate
        /// checks then handle the two upload boxes.
        /// </summary>
        private void LoggerConfigAdvancedUserEvent(object sender, EventArgs e) {
            bool refreshUploadCells = false;
            long cellRef = listViewEx1.GetUserEventCellItemReference();
            // Any edit to a start, stop or rate cell counts as a change, even if the new value
            // matches the old one.
            if(cellRef == cellAdvancedModeRecordingStartTime ||
               cellRef == cellAdvancedModeRecordingStartDate ||
               cellRef == cellAdvancedModeRecordingStopTime||
               cellRef == cellAdvancedModeRecordingStopDate||
               cellRef == cellAdvancedModeRecordingStopEnable||
               cellRef == cellAdvancedModeRecordingLoggingRate ||
               cellRef == cellAdvancedModeRecordingSampleRate ) {
                refreshUploadCells = true;
            }
            // Memory combo value 0 means cyclic, so any value other than 1 is read as cyclic. For
            // example, a header that is cyclic (v true) with 1 picked gives v2 false, so the
            // upload box is refreshed. Picking 0 on the same file changes nothing.
            if(cellRef == cellAdvancedModeRecordingMemory) {
                header.GetIsCyclic(this.fileNumber, out bool v);
                if(listViewEx1.GetUserEventComboSelection(out string sVal, out int iVal)) {
                    bool v2 = !(iVal == 1);
                    if(v != v2) {
                        refreshUploadCells = true;
                    }
                }
            } if(cellRef == cellAdvancedModeFileLoggingModeCombos) {
                LoggingModes loggingMode = default;
                header.GetLoggingModeForLoggerConfiguration(this.fileNumber, out loggingMode);
                if(listViewEx1.GetUserEventComboSelection(out string sVal, out int iVal)) {
                    if(iVal != (int)loggingMode) {
                        refreshUploadCells = true;
                    }
                }
                // Runs whether or not the selection differed, so the sample rate cells always
                // follow the mode now shown in the combo.
                this.UpdateSampleRateVisibleState(this.fileNumber);
            } else if(cellRef == cellAdvancedModeFileChannelCombos) {
                byte hardwareChannel;
                header.GetHardwareChannel(this.fileNumber, out hardwareChannel);
                if(listViewEx1.GetUserEventComboSelection(out string sVal, out int iVal)) {
                    if((iVal != hardwareChannel) ||
                       ((iVal < 0) && (currentRecordingStatus != RecordingStatus.Disabled)) ||
                       ((iVal >= 0) && (currentRecordingStatus == RecordingStatus.Disabled))) {
                        // A real channel is written to the header at once. The status change stays
                        // local until the read-back method sets it in the header.
                        if(iVal >= 0) {
                            header.SetHardwareChannel(fileNumber, iVal);
                            currentRecordingStatus = RecordingStatus.Waiting;
                        } else {
                            currentRecordingStatus= RecordingStatus.Disabled;
                        }
                        // Rebuilds the logging mode choices for the new channel's type. -1 is
                        // passed through unchanged when "none" is chosen.
                        UpdateAdvancedLoggingModeCombo(this.fileNumber, iVal);
                        refreshUploadCells = true;
                    }
                }
            } else if(cellRef == this.cellAdvancedModeFileScratchPadButton) {
                string scratchpadstr;
                this.header.GetFileScratchPad(this.fileNumber, out scratchpadstr);
                ScratchpadForm sh = new ScratchpadForm(Words.GetText(266), Words.GetText(394), scratchpadstr, 128);
                if(sh.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    scratchpadstr = sh.GetScratchPadString();
                    this.header.SetFileScratchPad(this.fileNumber, scratchpadstr);
                    scratchpadstr = this.header.CreateScratchPadDisplayString(scratchpadstr);
                    listViewEx1.SetCellText(cellAdvancedModeFileScratchPadButton, scratchpadstr);
                    refreshUploadCells = true;
                }
                // Closes any inline editor the grid opened for the button, whether the dialog was
                // accepted or not.
                listViewEx1.HideControls();
            }
            if(cellRef == this.cellAdvancedModeFileRecordingStateButton) {
                // The stop dialog gets the shared header by reference. Only an OK result redraws
                // the status button from the header's current status.
                StopRecordingForm stopRecordingForm = new StopRecordingForm(ref this.header);
                stopRecordingForm.ShowDialog();
                if(stopRecordingForm.DialogResult == DialogResult.OK) {
                    this.UpdateFileRecordingStates();
                }
                listViewEx1.HideControls();
            }

            // Runs after every branch above, so any one of them that found a change ticks this
            // file's upload box.
            if(refreshUploadCells) {
                listViewEx1.UpdateCellCheck(cellAdvancedModeFilesUpload, true);
                parentForm.LoggerConfigAdvancedFileConfigurationUpdated();
            }
            // The "upload all" box passes its new tick state to the parent form to apply.
            if(cellRef == cellAdvancedModeFilesUploadAll) {
                listViewEx1.GetCellCheck(cellAdvancedModeFilesUploadAll, out bool isSelected);
                parentForm.LoggerConfigAdvancedAllFilesUpload(isSelected);
            }
            // Clicking this file's own upload box makes the parent clear the "upload all" state.
            // The value read into isSelected is not used.
            if(cellRef == cellAdvancedModeFilesUpload) {
                listViewEx1.GetCellCheck(cellAdvancedModeFilesUploadAll, out bool isSelected);
                parentForm.LoggerConfigAdvancedClearAllFilesUpload();
            }
        }

        /// <summary>
        /// Unticks only the "upload all" box and leaves this file's own upload tick as it is.
        /// </summary>
        public void ClearUploadAll() {
            listViewEx1.UpdateCellCheck(cellAdvancedModeFilesUploadAll, false);
        }

        /// <summary>
        /// Sets both boxes to the same state, so the per-file box follows an "upload all" choice.
        /// </summary>
        public void SetUploadAll(bool isSelected) {
            listViewEx1.UpdateCellCheck(cellAdvancedModeFilesUpload, isSelected);
            listViewEx1.UpdateCellCheck(cellAdvancedModeFilesUploadAll, isSelected);
        }

        /// <summary>
        /// Rebuilds the logging mode combo from the analogue or digital list, depending on the
        /// channel's type. It keeps the header's current mode as the selected value.
        /// </summary>
        private void UpdateAdvancedLoggingModeCombo(int fileNumber, int hardwareChannel) {
            HardwareChannelType chType = default;
            this.header.GetHardwareChannelType(hardwareChannel, out chType);
            LoggingModes loggingMode = default;
            header.GetLoggingModeForLoggerConfiguration(fileNumber, out loggingMode);
            // Pressure and 4-20 mA channels use the analogue list. Every other type, including an
            // invalid index, gets the digital list.
            if((chType == HardwareChannelType.Pressure) ||
               (chType == HardwareChannelType.mA420)) {
                listViewEx1.UpdateComboBoxItem(this.cellAdvancedModeFileLoggingModeCombos, this.loggingModeStringsAnalogue, this.loggingModeValuesAnalogue, (int)loggingMode);
            } else {
                listViewEx1.UpdateComboBoxItem(this.cellAdvancedModeFileLoggingModeCombos, this.loggingModeStringsDigital, this.loggingModeValuesDigital, (int)loggingMode);
            }

            // The rebuilt combo may now show a different mode, so the sample rate mask is set
            // again.
            this.UpdateSampleRateVisibleState(fileNumber);
        }

        /// <summary>
        /// Instantaneous logging does not use a sample rate, so the sample rate prompt and
        /// value are masked in that mode. The grid is redrawn when the mask changes.
        /// </summary>
        private void UpdateSampleRateVisibleState(int fileNumber) {
            bool needsRedraw = false;
            string itemText;
            int loggingMode;
            // Reads the mode from the combo cell rather than from the header, so it reflects a
            // selection not yet saved. It must only run after the combo cell exists.
            listViewEx1.GetCellComboText(cellAdvancedModeFileLoggingModeCombos, out itemText, out loggingMode);
            if(loggingMode == (int)LoggingModes.Instantaneous) {
                listViewEx1.MaskCell(this.cellAdvancedModeRecordingSampleRatePrompt, true);
                needsRedraw = listViewEx1.MaskCell(this.cellAdvancedModeRecordingSampleRate, true);
                if(!needsRedraw) needsRedraw = true;
            } else {
                listViewEx1.MaskCell(this.cellAdvancedModeRecordingSampleRatePrompt, false);
                needsRedraw = listViewEx1.MaskCell(this.cellAdvancedModeRecordingSampleRate, false);
                if(needsRedraw) needsRedraw = true;
            }
            // In the instantaneous branch the grid is always refreshed. Otherwise it is refreshed
            // only when MaskCell on the value cell returned true.
            if(needsRedraw) {
                listViewEx1.Refresh();
            }
        }

        /// <summary>
        /// Reports whether this file's upload box is ticked. The header is not read.
        /// </summary>
        public bool GetFileUploadState() {
            bool retVal = false;
            listViewEx1.GetCellCheck(cellAdvancedModeFilesUpload, out retVal);
            return retVal;
        }

        /// <summary>
        /// Builds all rows for this file in display order: group header with upload boxes, channel
        /// and mode, start, stop, rates, memory type, scratchpad, then a blank row. Each cell
        /// reference is stored for the event handler and read-back.
        /// </summary>
        private void CreateAdvancedModeConfigFilesGroup() {
            this.channelCount = header.GetLoggerHardwareChannelHeaderCount();
            header.GetRecordingStatus(fileNumber, out currentRecordingStatus);

            // Display strings are made once here from the header's mode values, and
            // UpdateAdvancedLoggingModeCombo reuses them later.
            loggingModeValuesDigital = header.GetLoggingModeValuesDigital();
            loggingModeValuesAnalogue = header.GetLoggingModeValuesAnalogue();
            this.loggingModeStringsDigital = new string[this.loggingModeValuesDigital.Length];
            for(int i = 0; i < this.loggingModeValuesDigital.Length; i++) {
                loggingModeStringsDigital[i] = GetLoggingModeText((LoggingModes)this.loggingModeValuesDigital[i]);
            }
            this.loggingModeStringsAnalogue = new string[this.loggingModeValuesAnalogue.Length];
            for(int i = 0; i < this.loggingModeValuesAnalogue.Length; i++) {
                loggingModeStringsAnalogue[i] = GetLoggingModeText((LoggingModes)this.loggingModeValuesAnalogue[i]);
            }


            // Clears earlier rows before seven columns are added: one parameter column and six
            // value columns.
            listViewEx1.ClearAllItems();
            listViewEx1.GridLines = false;
            listViewEx1.Columns.Add("Parameter", 150, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 150, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 50, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 150, HorizontalAlignment.Left);

            RecordingStatus recStatus = default;

            string sTmp;
            // One slot more than the channel count holds the trailing "none" entry. With 3
            // channels the values are 0, 1, 2 and then -1.
            string[] strChannelList = new string[this.channelCount + 1];
            int[] iChannelValueList = new int[this.channelCount + 1];
            int chLoop = 0;
            HardwareChannelType cht = default;
            for(; chLoop < this.channelCount; chLoop++) {
                header.GetHardwareChannelType(chLoop, out cht);
                strChannelList[chLoop] = Words.GetTextD(83, chLoop + 1);
                strChannelList[chLoop] += "   -   ";
                // Pressure, 4-20 mA and digital channels get a type suffix after the separator.
                // Any other type keeps just the channel name and separator.
                switch(cht) {
                    case HardwareChannelType.Pressure:
                    strChannelList[chLoop] += Words.GetText(115);
                    break;
                    case HardwareChannelType.mA420:
                    strChannelList[chLoop] += Words.GetText(117);
                    break;
                    case HardwareChannelType.Digital:
                    strChannelList[chLoop] += Words.GetText(116);
                    break;
                }
                iChannelValueList[chLoop] = chLoop;
            }
            // chLoop equals channelCount after the loop, so this fills the extra last slot with
            // "none", value -1.
            strChannelList[chLoop] = Words.GetText(111);
            iChannelValueList[chLoop] = -1;

            int dataRecordsCount = header.GetLoggerDataHeaderCount();


            int iVal; byte hardwareChannel;
            LoggingModes loggingMode = default;

            string strGroupHeader = Words.GetTextD(174, fileNumber + 1);
            ListViewItem item8 = listViewEx1.CreateListSeperatorItem(strGroupHeader, 2);
            listViewEx1.CreateListSeperatorItemSpacers(ref item8, 3);
            // The two upload boxes sit in the group header row. They are not printable, so they
            // are left out of printed output.
            this.cellAdvancedModeFilesUpload = listViewEx1.CreateListSeperatorCheckItem(ref item8, Words.GetText(72), false,
                1, "Check to upload these parameters");
            this.listViewEx1.MakeCellPrintable(cellAdvancedModeFilesUpload, false);
            this.cellAdvancedModeFilesUploadAll = listViewEx1.CreateListSeperatorCheckItem(ref item8, Words.GetText(750), false,
                1, "Check to upload these parameters");
            this.listViewEx1.MakeCellPrintable(cellAdvancedModeFilesUploadAll, false);
            header.GetRecordingStatus(fileNumber, out recStatus);
            header.GetHardwareChannel(fileNumber, out hardwareChannel);
            sTmp = Words.GetTextDPrompt(84, fileNumber + 1);
            ListViewItem item9 = listViewEx1.CreateListItem(sTmp);
            // A disabled file shows "none" in the combo whatever channel number the header still
            // holds.
            iVal = hardwareChannel;
            if(recStatus == RecordingStatus.Disabled) iVal = -1;
            cellAdvancedModeFileChannelCombos = listViewEx1.CreateListComboSubItem(ref item9,
                strChannelList,
                iChannelValueList,
                iVal,
                2, "Select Main Recording Memory Type");

            // The mode list is picked from the stored channel's type, even when the file is
            // disabled and the combo shows "none".
            header.GetLoggingModeForLoggerConfiguration(fileNumber, out loggingMode);
            header.GetHardwareChannelType(hardwareChannel, out cht);
            if((cht == HardwareChannelType.Pressure) ||
               (cht == HardwareChannelType.mA420)) {
                cellAdvancedModeFileLoggingModeCombos = listViewEx1.CreateListComboSubItem(ref item9,
                    loggingModeStringsAnalogue,
                    loggingModeValuesAnalogue,
                    (int)loggingMode,
                    1, "Select Logging Mode");
            } else {
                cellAdvancedModeFileLoggingModeCombos = listViewEx1.CreateListComboSubItem(ref item9,
                    loggingModeStringsDigital,
                    loggingModeValuesDigital,
                    (int)loggingMode,
                    1, "Select Logging Mode");
            }

            // A blank, non-editable cell used as a spacer before the status button.
            long cellId = listViewEx1.CreateListPromptSubItem(ref item9, "", 1, "");
            listViewEx1.MakeCellEditable(cellId, false);

            // The button starts with empty text, and UpdateFileRecordingStates fills it in. That
            // call must come after this line because it uses the stored reference.
            cellAdvancedModeFileRecordingStateButton = listViewEx1.CreateListButtonSubItem(ref item9, "", 1, "");
            UpdateFileRecordingStates();



            // Each time array is read as three time parts at indices 0 to 2, then three date parts
            // at 3 to 5, in the same order the read-back passes them to the header setters.
            int[] timeParts;
            header.GetRecordStartTime(fileNumber, out timeParts);
            ListViewItem item10 = listViewEx1.CreateListItem(Words.GetTextPrompt(75));
            cellAdvancedModeRecordingStartTime = listViewEx1.CreateListTimeSubItem(ref item10,
                timeParts[0], timeParts[1], timeParts[2],
                "Enter Main Recording Start Record Time");
            cellAdvancedModeRecordingStartDate = listViewEx1.CreateListDateSubItem(ref item10,
                timeParts[3], timeParts[4], timeParts[5],
                "Enter Main Recording Start Record Date");

            int[] stopTimeParts;
            header.GetRecordStopTime(fileNumber, out stopTimeParts);
            ListViewItem item11 = listViewEx1.CreateListItem(Words.GetTextPrompt(76));
            cellAdvancedModeRecordingStopTime = listViewEx1.CreateListTimeSubItem(ref item11,
                stopTimeParts[0], stopTimeParts[1], stopTimeParts[2],
                "Enter Main Recording Stop Time");
            cellAdvancedModeRecordingStopDate = listViewEx1.CreateListDateSubItem(ref item11,
                stopTimeParts[3], stopTimeParts[4], stopTimeParts[5],
                "Enter Main Recording Stop Date");
            bool isStopEnabled;
            header.GetStopEnabled(fileNumber, out isStopEnabled);
            cellAdvancedModeRecordingStopEnable = listViewEx1.CreateListCheckItem(ref item11, Words.GetText(77), isStopEnabled);


            ListViewItem item12 = listViewEx1.CreateListItem(Words.GetTextPrompt(78));

            int[] logRate; int[] sampleRate;
            header.GetDataLoggingRate(fileNumber, out logRate);
            cellAdvancedModeRecordingLoggingRate = listViewEx1.CreateListTimeSubItem(ref item12,
                logRate[0], logRate[1], logRate[2],
                "Enter Main Recording Logging Rate");
            // The sample rate prompt is a separate non-editable cell, so it can be masked together
            // with the rate value.
            cellAdvancedModeRecordingSampleRatePrompt = listViewEx1.CreateListPromptSubItem(ref item12, Words.GetTextPrompt(267), 1, "");
            this.listViewEx1.MakeCellEditable(this.cellAdvancedModeRecordingSampleRatePrompt, false);
            header.GetDataSampleRate(fileNumber, out sampleRate);
            cellAdvancedModeRecordingSampleRate = listViewEx1.CreateListTimeSubItem(ref item12,
                sampleRate[0], sampleRate[1], sampleRate[2],
                "Enter Main Recording Sampling Rate");


            ListViewItem item13 = listViewEx1.CreateListItem(Words.GetTextPrompt(79));
            string[] memoryConfigs = new string[] {
                Words.GetText(80),
                Words.GetText(81)
            };
            int[] memoryConfigValues = new int[] {
                0,
                1
            };
            bool isCyclic;
            // Cyclic memory selects entry 0 and non-cyclic selects entry 1, the same mapping the
            // event handler and read-back use.
            header.GetIsCyclic(this.fileNumber, out isCyclic);
            cellAdvancedModeRecordingMemory = listViewEx1.CreateListComboSubItem(ref item13,
                memoryConfigs,
                memoryConfigValues,
                (isCyclic ? 0 : 1),
                "Select Main Recording Memory Type");

            ListViewItem item14 = listViewEx1.CreateListItem(Words.GetTextPrompt(266));
            string scratchPad;
            header.GetFileScratchPad(fileNumber, out scratchPad);
            // The grid shows the display form of the scratchpad. The raw text stays in the header.
            scratchPad = header.CreateScratchPadDisplayString(scratchPad);
            cellAdvancedModeFileScratchPadButton = listViewEx1.CreateListButtonSubItem(ref item14, scratchPad, 5, "");

            ListViewItem item24 = listViewEx1.CreateListItem("");

            // Runs last, once the mode combo and both sample rate cells exist, so the initial mask
            // matches the stored mode.
            UpdateSampleRateVisibleState(this.fileNumber);
        }

        /// <summary>
        /// Shows the recording status on the button. Only waiting and recording files keep the
        /// button editable and so can open the stop dialog. Other states lock it. This method never
        /// makes the button editable again once it has been locked.
        /// </summary>
        private void UpdateFileRecordingStates() {
            RecordingStatus recStatus = default;
            // Reads the status from the header, not from currentRecordingStatus, so it shows
            // changes made through the stop dialog.
            header.GetRecordingStatus(fileNumber, out recStatus);
            string recordState = "";
            switch(recStatus) {
                case RecordingStatus.Stopped:
                recordState += Words.GetText(254);
                break;
                case RecordingStatus.Waiting:
                recordState += Words.GetTextButton(255);
                break;
                case RecordingStatus.Recording:
                recordState += Words.GetTextButton(256);
                break;
                case RecordingStatus.Disabled:
                // Disabled and any unlisted status both show the same text as the "none" channel
                // entry.
                default:
                recordState += Words.GetText(111);
                break;
            }
            this.listViewEx1.SetCellText(this.cellAdvancedModeFileRecordingStateButton, recordState);
            switch(recStatus) {
                case RecordingStatus.Waiting:
                case RecordingStatus.Recording:
                break;
                case RecordingStatus.Stopped:
                default:
                this.listViewEx1.MakeCellEditable(this.cellAdvancedModeFileRecordingStateButton, false);
                break;
            }
        }

        /// <summary>
        /// Maps a logging mode to its display text. Any mode without its own case gets one shared
        /// fallback text.
        /// </summary>
        public string GetLoggingModeText(LoggingModes loggingMode) {
            string retStr;

            switch(loggingMode) {
                case LoggingModes.Cumulative:
                retStr = Words.GetText(163);
                break;
                case LoggingModes.Event:
                retStr = Words.GetText(486);
                break;
                case LoggingModes.Instantaneous:
                retStr = Words.GetText(165);
                break;
                case LoggingModes.Maximum:
                retStr = Words.GetText(166);
                break;
                case LoggingModes.Minimum:
                retStr = Words.GetText(167);
                break;
                case LoggingModes.MaximumCount:
                retStr = Words.GetText(305);
                break;
                case LoggingModes.MinimumCount:
                retStr = Words.GetText(306);
                break;
                case LoggingModes.MaximumEvent:
                retStr = Words.GetText(307);
                break;
                case LoggingModes.MinimumEvent:
                retStr = Words.GetText(308);
                break;
                case LoggingModes.Average:
                retStr = Words.GetText(168);
                break;
                case LoggingModes.PIT:
                retStr = Words.GetText(585);
                break;
                case LoggingModes.PITCumulative:
                retStr = Words.GetText(586);
                break;
                case LoggingModes.StateTime:
                retStr = Words.GetText(587);
                break;
                default:
                retStr = Words.GetText(309);
                break;
            }

            return retStr;
        }


        /// <summary>
        /// Copies every cell of this file back into the header. Choosing a real channel always sets
        /// the status to waiting, whatever status the file had before. Choosing "none" sets it to
        /// disabled.
        /// </summary>
        public void UpdateSYBEVANHeaderFromAdvancedList() {
            int dataRecordsCount = this.header.GetLoggerDataHeaderCount();

            int iHour, iMinute, iSecond;
            int iDay, iMonth, iYear;
            // The header gets each cell's current value whether or not it was edited. The date
            // parts are passed after the time parts, as the setters take them.
            listViewEx1.GetCellTime(cellAdvancedModeRecordingStartTime, out iHour, out iMinute, out iSecond);
            listViewEx1.GetCellDate(cellAdvancedModeRecordingStartDate, out iDay, out iMonth, out iYear);
            this.header.SetRecordStartTime(fileNumber, iHour, iMinute, iSecond, iDay, iMonth, iYear);
            listViewEx1.GetCellTime(cellAdvancedModeRecordingStopTime, out iHour, out iMinute, out iSecond);
            listViewEx1.GetCellDate(cellAdvancedModeRecordingStopDate, out iDay, out iMonth, out iYear);
            this.header.SetRecordStopTime(fileNumber, iHour, iMinute, iSecond, iDay, iMonth, iYear);
            bool bChecked;
            listViewEx1.GetCellCheck(cellAdvancedModeRecordingStopEnable, out bChecked);
            this.header.SetStopEnabled(fileNumber, bChecked);


            int loggingMode;
            // This variable holds the memory combo value here. 0 means cyclic, matching how the
            // combo was filled.
            listViewEx1.GetCellComboText(cellAdvancedModeRecordingMemory, out string sVal, out loggingMode);
            this.header.SetIsCyclic(fileNumber, (loggingMode == 0));

            listViewEx1.GetCellTime(cellAdvancedModeRecordingLoggingRate, out iHour, out iMinute, out iSecond);
            // Both rates are written as three time parts, with 0 passed as the fourth argument.
            this.header.SetDataLoggingRate(fileNumber, iHour, iMinute, iSecond, 0);
            listViewEx1.GetCellTime(cellAdvancedModeRecordingSampleRate, out iHour, out iMinute, out iSecond);
            this.header.SetDataSampleRate(fileNumber, iHour, iMinute, iSecond, 0);

            // set channel
            int iTmp;
            // A real channel always sets Waiting, even if the header said Recording or Stopped
            // before. -1 sets Disabled and leaves the stored channel number unchanged.
            listViewEx1.GetCellComboText(cellAdvancedModeFileChannelCombos, out sVal, out iTmp);
            if(iTmp >= 0) {
                header.SetHardwareChannel(fileNumber, iTmp);
                header.SetRecordingStatus(fileNumber, RecordingStatus.Waiting);
            } else {
                header.SetRecordingStatus(fileNumber, RecordingStatus.Disabled);
            }

            // set logging mode
            listViewEx1.GetCellComboText(cellAdvancedModeFileLoggingModeCombos, out sVal, out loggingMode);
            this.header.SetLoggingMode(fileNumber, (LoggingModes)loggingMode);
        }
    }
}
