/*
 * Shows and edits one recording file's settings from a ValbeLia header as rows of an owner-drawn
 * ListViewEx on a tab page. Building the page reads the header's current values into prompt,
 * combo, numeric, decimal, time, date, check and button cells, and keeps each editable cell's long
 * reference in a field. The user-event handler matches the changed cell against those references.
 * Logging mode, channel assignment and scratch pad changes go into the header at once, and a
 * logging mode change also shows or hides the transient cells. Any setting change ticks this
 * file's upload box and notifies the parent Form1. The remaining values stay only in the grid
 * until UpdateSYBEVANHeaderFromAdvancedList copies every cell back into the header.
 */
using System;
using System.Windows.Forms;
using valbeLia;
using CustomListView;

namespace cyviRel
{
    public class TransientLoggerConfigAdvancedFilesTabPage : TabPage
    {
        /// <summary>
        /// Owning form; it receives file-configuration-changed and upload-all notifications from
        /// the event handler.
        /// </summary>
        Form1 parentForm = null;
        public ListViewEx listViewEx1;
        TabControl tabCtrl = null;

        /// <summary>
        /// Number of hardware channel headers in the logger, read once when the page is built and
        /// used to size the channel selection list.
        /// </summary>
        int channelCount;
        ValbeLia header;
        /// <summary>
        /// Zero-based index of the recording file this page edits; every header call here passes
        /// it, and displayed titles use fileNumber + 1.
        /// </summary>
        int fileNumber;
        /// <summary>
        /// Each cell field holds the reference that ListViewEx returns when the cell is created.
        /// The event handler compares GetUserEventCellItemReference against these to find out which
        /// cell changed. They are only valid after CreateAdvancedModeConfigFilesGroup has run.
        /// </summary>
        long cellAdvancedModeFilesUpload;
        long cellAdvancedModeFilesUploadAll;
        long cellAdvancedModeRecordingStartTime;
        long cellAdvancedModeRecordingStartDate;
        long cellAdvancedModeRecordingStopTime;
        long cellAdvancedModeRecordingStopDate;
        long cellAdvancedModeRecordingStopEnable;
        long cellAdvancedModeRecordingLoggingRate;
        long cellAdvancedModeRecordingMemory;
        long cellAdvancedModeFileChannelCombos;
        long cellAdvancedModeFileLoggingModeCombos;
        long cellAdvancedModeFileScratchPadButton ;
        long cellAdvancedModeFileRecordingStateButton;
        /// <summary>
        /// The duration, ROC and two threshold cells, with their prompts, are masked or unmasked as
        /// a group by TransientLoggingModeUpdated according to the transient logging mode.
        /// </summary>
        long cellAdvancedModeTransientFileRecordingDurationPrompt;
        long cellAdvancedModeTransientFileRecordingDuration;
	    long cellAdvancedModeTransientFileRecordingROC;
        long cellAdvancedModeTransientFileRecordingROCPrompt;
		long cellAdvancedModeTransientFileRecordingTheshold1;
        long cellAdvancedModeTransientFileRecordingTheshold1Prompt;
		long cellAdvancedModeTransientFileRecordingTheshold2;
        long cellAdvancedModeTransientFileRecordingTheshold2Prompt;

        /// <summary>
        /// Parallel arrays for the logging mode combo: entry i shows loggingModeTransientStrings[i]
        /// and carries loggingModeTransientValues[i], a TransientLoggingModes value taken from the
        /// header.
        /// </summary>
        string[] loggingModeTransientStrings;
        int[] loggingModeTransientValues;
        /// <summary>
        /// Page-local copy of the file's recording status. It is read from the header when the page
        /// is built and then changed only by the channel combo handler, which uses it to detect
        /// switching between a real channel and the 'none' entry. The header's own status is
        /// written only by UpdateSYBEVANHeaderFromAdvancedList.
        /// </summary>
        RecordingStatus currentRecordingStatus;

        /// <summary>
        /// Header and fileNumber must be stored before CreateAdvancedModeConfigFilesGroup runs,
        /// because building the rows reads every value from the header for this file. The tab title
        /// is text 296 formatted with the one-based file number.
        /// </summary>
        public TransientLoggerConfigAdvancedFilesTabPage(Form1 parent, ValbeLia header, int fileNumber, TabControl tabctrl) : base("")
        {
            this.tabCtrl = tabctrl;
            this.parentForm = parent;
            this.header = header;
            this.fileNumber = fileNumber;

            string tabPageText = WordFiles.Words.GetTextD(296, this.fileNumber + 1);
            this.Text = tabPageText;

            this.listViewEx1 = new ListViewEx();

            this.listViewEx1.ShowItemToolTips = true;
            this.listViewEx1.FullRowSelect = true;
            this.listViewEx1.Dock = DockStyle.Fill;
            this.listViewEx1.View = View.Details;
            this.listViewEx1.BorderStyle = BorderStyle.None;
            this.listViewEx1.HeaderStyle = ColumnHeaderStyle.None;
            this.listViewEx1.OwnerDraw = true;
            this.listViewEx1.UseCompatibleStateImageBehavior = false;

            // The handler is subscribed before the rows are built, so every later edit of any cell
            // on this page is routed through TransientLoggerConfigAdvancedUserEvent.
            this.listViewEx1.OnUserEvent += new ListViewEx.UserEvent(TransientLoggerConfigAdvancedUserEvent);


            this.Controls.Add(listViewEx1);

            CreateAdvancedModeConfigFilesGroup();

        }

        /// <summary>
        /// Dispatches a cell edit by comparing the edited cell's reference with the stored cell
        /// fields. Plain time, date, stop-enable and rate edits only mark a configuration change.
        /// Memory, logging mode and channel edits mark a change only when the new selection differs
        /// from the header. The scratch pad and stop-recording buttons open modal dialogs.
        /// Afterwards, a change ticks this file's upload cell and tells the parent. The upload and
        /// upload-all checks are passed on to the parent without being treated as a change.
        /// </summary>
        private void TransientLoggerConfigAdvancedUserEvent(object sender, EventArgs e)
        {
            bool configChange = false;

            long modifyCellReference = listViewEx1.GetUserEventCellItemReference();
            if (modifyCellReference == cellAdvancedModeRecordingStartTime
                || modifyCellReference == cellAdvancedModeRecordingStartDate
                || modifyCellReference == cellAdvancedModeRecordingStopTime
                || modifyCellReference == cellAdvancedModeRecordingStopDate
                || modifyCellReference == cellAdvancedModeRecordingStopEnable
                || modifyCellReference == cellAdvancedModeRecordingLoggingRate)
            {
                configChange = true;
            }

            // A memory combo change counts only when it actually flips cyclic versus linear
            // against the header, so reselecting the current entry does not tick the upload box.
            if (modifyCellReference == cellAdvancedModeRecordingMemory)
            {
                this.header.GetIsCyclic(this.fileNumber, out bool isCyclic);
                bool match = listViewEx1.GetUserEventComboSelection(out _, out int cellItemSelectedIntValue);
                if (match)
                {
                    // In the memory combo, value 0 is the cyclic entry and value 1 the other
                    // entry, matching how the combo is built with isCyclic ? 0 : 1. For example,
                    // selecting 1 gives doUploadAsCyclic false.
                    bool doUploadAsCyclic = !(cellItemSelectedIntValue == 1);
                    if (isCyclic != doUploadAsCyclic)
                    {
                        configChange = true;
                    }
                }
            }

            // The logging mode, channel and scratch pad branches form one else-if chain. The
            // comparison uses the mode from GetLoggingModeForLoggerConfiguration cast to int
            // against the combo value.
            if (modifyCellReference == cellAdvancedModeFileLoggingModeCombos)
            {
                LoggingModes currLoggingMode = default;
                this.header.GetLoggingModeForLoggerConfiguration(this.fileNumber, out currLoggingMode);
                bool match = listViewEx1.GetUserEventComboSelection(out _, out int cellItemSelectedIntValue);
                if (match)
                {
                    if (cellItemSelectedIntValue != (int)currLoggingMode)
                    {
                        configChange = true;
                        // Unlike most settings, the new transient mode is written to the header
                        // straight away, and the dependent cells are re-masked so that only the
                        // inputs relevant to that mode stay visible.
                        this.header.SetTransientLoggingMode(this.fileNumber, (TransientLoggingModes)cellItemSelectedIntValue);
                        TransientLoggingModeUpdated((TransientLoggingModes)cellItemSelectedIntValue);
                    }
                }
            }
            else if (modifyCellReference == cellAdvancedModeFileChannelCombos)
            {
                this.header.GetHardwareChannel(this.fileNumber, out byte currHardwareChannel);
                bool match = listViewEx1.GetUserEventComboSelection(out _, out int cellItemSelectedIntValue);
                if (match)
                {
                    // The selection counts as a change when the channel number differs, or when
                    // the choice moves between 'none' (negative) and a real channel even if the
                    // number matches. Example: header channel 2 with status Disabled, user picks
                    // 2. The first test is false, but the third is true, so the channel is set and
                    // the status becomes Waiting. Picking -1 while Waiting gives Disabled.
                    if ((cellItemSelectedIntValue != currHardwareChannel) ||
                        ((cellItemSelectedIntValue < 0) && (currentRecordingStatus != RecordingStatus.Disabled)) ||
                        ((cellItemSelectedIntValue >= 0) && (currentRecordingStatus == RecordingStatus.Disabled)))
                    {
                        
                        if (cellItemSelectedIntValue >= 0)
                        {
                            // Only a non-negative selection is written to the header. The 'none'
                            // entry (-1) leaves the stored channel number as it is and only
                            // changes the page-local status.
                            this.header.SetHardwareChannel(this.fileNumber, cellItemSelectedIntValue);
                            currentRecordingStatus = RecordingStatus.Waiting;
                        }
                        else
                        {
                            currentRecordingStatus = RecordingStatus.Disabled;
                        }

                        UpdateAdvancedLoggingModeCombo(this.fileNumber, cellItemSelectedIntValue);

                        configChange = true;
                    }
                }
            }
            else if (modifyCellReference == cellAdvancedModeFileScratchPadButton)
            {

                // The dialog starts from the header's current scratch pad text and receives a
                // limit of 128. On OK, the raw text goes into the header and the cell shows the
                // header's display form of it.
                this.header.GetFileScratchPad(this.fileNumber, out string scratchPadValue);
                ScratchpadForm scratchPadForm = new ScratchpadForm(WordFiles.Words.GetText(266), WordFiles.Words.GetText(394), scratchPadValue, 128);
                if (scratchPadForm.ShowDialog() == DialogResult.OK)
                {
                    scratchPadValue = scratchPadForm.GetScratchPadString();
                    this.header.SetFileScratchPad(this.fileNumber, scratchPadValue);
                    scratchPadValue = this.header.CreateScratchPadDisplayString(scratchPadValue);

                    listViewEx1.SetCellText(cellAdvancedModeFileScratchPadButton, scratchPadValue);

                    configChange = true;
                }
                // Called after the dialog closes whether or not it was accepted, so that the
                // list's in-place controls are hidden after the modal interruption.
                listViewEx1.HideControls();
            }

            // The stop-recording dialog gets the header by reference and may change recording
            // states. On OK only the state button text is refreshed; this path does not set
            // configChange.
            if (modifyCellReference == cellAdvancedModeFileRecordingStateButton)
            {
                //Open the stop recording dialog
                StopRecordingForm stopform = new StopRecordingForm(ref this.header);
                stopform.ShowDialog();
                if (stopform.DialogResult == DialogResult.OK)
                {
                    UpdateFileRecordingStates();
                }
                listViewEx1.HideControls();
            }

            if (modifyCellReference == cellAdvancedModeTransientFileRecordingDuration ||
                modifyCellReference == cellAdvancedModeTransientFileRecordingROC ||
                modifyCellReference == cellAdvancedModeTransientFileRecordingTheshold1 ||
                modifyCellReference == cellAdvancedModeTransientFileRecordingTheshold2)
            {
                configChange = true;
            }

            // Any accepted change marks this file for upload by ticking its upload cell in code,
            // then lets the parent react to the changed file configuration.
            if (configChange == true)
            {
                //Filename upload setting
                listViewEx1.UpdateCellCheck(cellAdvancedModeFilesUpload, true);
                parentForm.LoggerConfigAdvancedFileConfigurationUpdated();
            }

            // Reads the upload-all tick after the user toggles it and hands it to the parent,
            // which coordinates the upload-all state across the file pages.
            if (modifyCellReference == cellAdvancedModeFilesUploadAll)
            {
                //Upload All setting
                bool isSelected = false;
                listViewEx1.GetCellCheck(cellAdvancedModeFilesUploadAll, out isSelected);
                parentForm.LoggerConfigAdvancedAllFilesUpload(isSelected);

            }

            // Toggling this file's own upload tick asks the parent to clear upload-all, since
            // upload-all may no longer reflect every file.
            if (modifyCellReference == cellAdvancedModeFilesUpload)
            {
                //Upload check changed so state of upload all uncertain
                bool isSelected = false;
                listViewEx1.GetCellCheck(cellAdvancedModeFilesUploadAll, out isSelected);
                parentForm.LoggerConfigAdvancedClearAllFilesUpload();

            } 

        }

        /// <summary>
        /// Unticks only the upload-all cell and leaves this file's own upload tick unchanged.
        /// </summary>
        public void ClearUploadAll()
        {
            listViewEx1.UpdateCellCheck(cellAdvancedModeFilesUploadAll, false);
        }

        /// <summary>
        /// Sets both this file's upload tick and the upload-all tick to the same value.
        /// </summary>
        public void SetUploadAll(bool isSelected)
        {
            listViewEx1.UpdateCellCheck(cellAdvancedModeFilesUpload, isSelected);
            listViewEx1.UpdateCellCheck(cellAdvancedModeFilesUploadAll, isSelected);
        }

        /// <summary>
        /// Shows or hides the transient input cells for a mode. Simple hides duration, ROC and both
        /// thresholds. ROCSlow and ROCFast show duration, ROC and threshold 1 (relabelled with
        /// prompt 655) and hide threshold 2. ThresholdSlow and ThresholdFast show duration and both
        /// thresholds (threshold 1 relabelled with prompt 397) and hide ROC. Any other value leaves
        /// the masking unchanged. Every handled case ends with Refresh so the owner-drawn list
        /// repaints.
        /// </summary>
        private void TransientLoggingModeUpdated(TransientLoggingModes loggingMode)
        {
            switch (loggingMode)
            {
                case TransientLoggingModes.Simple:
                    //Hide differentiator
                    listViewEx1.MaskCell(this.cellAdvancedModeTransientFileRecordingDurationPrompt, true);
                    listViewEx1.MaskCell(this.cellAdvancedModeTransientFileRecordingDuration, true);
                    //Hide the rate of change
                    listViewEx1.MaskCell(this.cellAdvancedModeTransientFileRecordingROC, true);
                    listViewEx1.MaskCell(this.cellAdvancedModeTransientFileRecordingROCPrompt, true);
                    //Hide the threshold 1
                    listViewEx1.MaskCell(this.cellAdvancedModeTransientFileRecordingTheshold1, true);
                    listViewEx1.MaskCell(this.cellAdvancedModeTransientFileRecordingTheshold1Prompt, true);
                    //Hide the threshold 2
                    listViewEx1.MaskCell(this.cellAdvancedModeTransientFileRecordingTheshold2, true);
                    listViewEx1.MaskCell(this.cellAdvancedModeTransientFileRecordingTheshold2Prompt, true);
                    listViewEx1.Refresh();
                    break;
                case TransientLoggingModes.ROCSlow:
                case TransientLoggingModes.ROCFast:
                    //Show differentiator
                    listViewEx1.MaskCell(this.cellAdvancedModeTransientFileRecordingDurationPrompt, false);
                    listViewEx1.MaskCell(this.cellAdvancedModeTransientFileRecordingDuration, false);
                    //Show the rate of change
                    listViewEx1.MaskCell(this.cellAdvancedModeTransientFileRecordingROC, false);
                    listViewEx1.MaskCell(this.cellAdvancedModeTransientFileRecordingROCPrompt, false);
                    //Show the threshold 1
                    listViewEx1.MaskCell(this.cellAdvancedModeTransientFileRecordingTheshold1, false);
                    listViewEx1.MaskCell(this.cellAdvancedModeTransientFileRecordingTheshold1Prompt, false);
                    // The threshold 1 cell is shared between the ROC and threshold modes, so its
                    // prompt text is rewritten each time the mode group changes.
                    listViewEx1.SetCellText(this.cellAdvancedModeTransientFileRecordingTheshold1Prompt, WordFiles.Words.GetTextPrompt(655));
                    //Hide the threshold 2
                    listViewEx1.MaskCell(this.cellAdvancedModeTransientFileRecordingTheshold2, true);
                    listViewEx1.MaskCell(this.cellAdvancedModeTransientFileRecordingTheshold2Prompt, true);
                    listViewEx1.Refresh();
                    break;
                case TransientLoggingModes.ThresholdSlow:
                case TransientLoggingModes.ThresholdFast: 
                    //Show differentiator
                    listViewEx1.MaskCell(this.cellAdvancedModeTransientFileRecordingDurationPrompt, false);
                    listViewEx1.MaskCell(this.cellAdvancedModeTransientFileRecordingDuration, false);
                    //Hide the rate of change
                    listViewEx1.MaskCell(this.cellAdvancedModeTransientFileRecordingROC, true);
                    listViewEx1.MaskCell(this.cellAdvancedModeTransientFileRecordingROCPrompt, true);

                    //Show the threshold 1
                    listViewEx1.MaskCell(this.cellAdvancedModeTransientFileRecordingTheshold1, false);
                    listViewEx1.MaskCell(this.cellAdvancedModeTransientFileRecordingTheshold1Prompt, false);
                    listViewEx1.SetCellText(this.cellAdvancedModeTransientFileRecordingTheshold1Prompt, WordFiles.Words.GetTextPrompt(397)); 

                    //Show the threshold 2
                    listViewEx1.MaskCell(this.cellAdvancedModeTransientFileRecordingTheshold2, false);
                    listViewEx1.MaskCell(this.cellAdvancedModeTransientFileRecordingTheshold2Prompt, false);
                    listViewEx1.Refresh();
                    break;
            }
        }

        /// <summary>
        /// Refills the logging mode combo with the same stored strings and values, selecting the
        /// file's current transient mode from the header. It is called after the channel selection
        /// changes.
        /// </summary>
        private void UpdateAdvancedLoggingModeCombo(int fileNumber, int hardwareChannel)
        {
            HardwareChannelType hardwareChannelType = default;
            this.header.GetHardwareChannelType(hardwareChannel, out hardwareChannelType);
            TransientLoggingModes currentLoggingMode = default;
            this.header.GetTransientLoggingMode(fileNumber, out currentLoggingMode);

            //update the combo box items
            listViewEx1.UpdateComboBoxItem(this.cellAdvancedModeFileLoggingModeCombos, this.loggingModeTransientStrings, this.loggingModeTransientValues, (int)currentLoggingMode);
        }

        /// <summary>
        /// Returns this file's upload tick as the grid currently shows it, including ticks set in
        /// code after a configuration change.
        /// </summary>
        public bool GetFileUploadState()
        {
            //Filename upload setting
            bool isSelected = false;
            listViewEx1.GetCellCheck(cellAdvancedModeFilesUpload, out isSelected);
            return isSelected;
        }

        /// <summary>
        /// Builds all rows in a fixed order: the upload and upload-all header, the channel, mode
        /// and state row, the duration and ROC row, threshold 1, threshold 2, start time, stop
        /// time, logging rate, memory type, scratch pad, and a trailing blank row. The cell fields
        /// are assigned as the rows are created. Masking and state text are applied only after the
        /// cells they touch exist.
        /// </summary>
        private void CreateAdvancedModeConfigFilesGroup()
        {
            //This function is different to the upload inspection where it is the channels assigned to each recording
            this.channelCount = this.header.GetLoggerHardwareChannelHeaderCount();
            // Initialises the page-local status that the channel handler later compares against.
            this.header.GetRecordingStatus(fileNumber, out currentRecordingStatus); 
            this.loggingModeTransientValues = this.header.GetLoggingModeValuesTransient();
            // Builds display texts for the header's transient mode values, keeping both arrays in
            // the same order and length.
            this.loggingModeTransientStrings = new string[this.loggingModeTransientValues.Length];
            for (int i = 0; i < this.loggingModeTransientValues.Length; i++)
            {
                this.loggingModeTransientStrings[i] = GetTransientLoggingModeText((TransientLoggingModes)this.loggingModeTransientValues[i]);
            }
            

            listViewEx1.ClearAllItems();
            listViewEx1.GridLines = false;

            //Add columns to the list view - but invisible as just needed to clearly arrange the items on the list
            listViewEx1.Columns.Add("Parameter", 1, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Parameter", 150, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 150, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 50, HorizontalAlignment.Left); //Spacer
            listViewEx1.Columns.Add("Value", 100, HorizontalAlignment.Left); //Spacer
            listViewEx1.Columns.Add("Value", 150, HorizontalAlignment.Left);

            ListViewItem listItem;
            string dispText;
            long promptRef;
            HardwareChannelType hardwareChannelType = default;

            //Count the channels that can be assigned to the recording
            int assignableChannelCount = 0;
            // The first pass counts pressure-type channels only, so the arrays are sized to those
            // plus one slot for 'none'.
            for (int channel = 0; channel < this.channelCount; channel++)
            {
                this.header.GetHardwareChannelType(channel, out hardwareChannelType);
                if (hardwareChannelType == HardwareChannelType.Pressure)
                {
                    assignableChannelCount++;
                }
            }

            //Build the channel selection list with a final 'none' entry
            string[] channelStrings = new string[assignableChannelCount + 1];
            int[] channelValues = new int[assignableChannelCount + 1];
            int channelIndex = 0;
            // Each channel's label is written into the current slot before its type is checked.
            // For a non-pressure channel the slot is overwritten by the next pressure channel, or
            // by 'none' if no pressure channel follows. Example with types Pressure, Other,
            // Pressure: slot 0 gets channel 1 with value 0, slot 1 is overwritten by channel 3
            // with value 2, and slot 2 becomes 'none' with value -1.
            for (int channel = 0; channel < this.channelCount; channel++)
            {
                this.header.GetHardwareChannelType(channel, out hardwareChannelType);
                channelStrings[channelIndex] = WordFiles.Words.GetTextD(83, channel + 1);
                channelStrings[channelIndex] += "   -   ";
                if (hardwareChannelType != HardwareChannelType.Pressure)
                {
                    continue;
                }
                channelStrings[channelIndex] += WordFiles.Words.GetText(115);
                channelValues[channelIndex] = channel;
                channelIndex++;
            }
            // The 'none' entry's value is -1. The event handler and
            // UpdateSYBEVANHeaderFromAdvancedList treat any negative selection as unassigned.
            channelStrings[channelIndex] = WordFiles.Words.GetText(111);
            channelValues[channelIndex] = -1;

            this.header.GetLoggerDataHeaderCount();

            ListViewItem seperator00 = listViewEx1.CreateListSeperatorItem(WordFiles.Words.GetTextD(174, this.fileNumber + 1), 3);
            listViewEx1.CreateListSeperatorItemSpacers(ref seperator00, 3);
            // The upload and upload-all checks are built into the file's separator row and made
            // non-printable, while the other cells keep their default printability.
            this.cellAdvancedModeFilesUpload = listViewEx1.CreateListSeperatorCheckItem(ref seperator00, WordFiles.Words.GetText(72), false, 1, "Check to upload these parameters");
            listViewEx1.MakeCellPrintable(this.cellAdvancedModeFilesUpload, false);
            this.cellAdvancedModeFilesUploadAll = listViewEx1.CreateListSeperatorCheckItem(ref seperator00, WordFiles.Words.GetText(750), false, 1, "Check to upload these parameters");
            listViewEx1.MakeCellPrintable(this.cellAdvancedModeFilesUploadAll, false);

            //file assignement combo
            RecordingStatus recordingStatus = default;
            this.header.GetRecordingStatus(fileNumber, out recordingStatus);
            this.header.GetHardwareChannel(fileNumber, out byte assignedHardwareChannel);
            dispText = WordFiles.Words.GetTextDPrompt(84, this.fileNumber + 1);
            listItem = listViewEx1.CreateListItem("");
            promptRef = listViewEx1.CreateListPromptSubItem(ref listItem, dispText, 1, "");
            listViewEx1.MakeCellEditable(promptRef, false);
            // A disabled file selects -1, the 'none' entry, so the combo shows no channel even
            // though the header still holds a channel number.
            int selectedChannel = assignedHardwareChannel;
            if (recordingStatus == RecordingStatus.Disabled)
            {
                selectedChannel = -1;
            }
            this.cellAdvancedModeFileChannelCombos = listViewEx1.CreateListComboSubItem(ref listItem, channelStrings, channelValues, selectedChannel, 2, "Select Main Recording Memory Type");
            TransientLoggingModes currLoggingMode = default;
            this.header.GetTransientLoggingMode(fileNumber, out currLoggingMode);
            this.header.GetHardwareChannelType(assignedHardwareChannel, out hardwareChannelType);

            // The mode combo starts at the header's transient mode, the same value later passed to
            // TransientLoggingModeUpdated, so the initial masking matches the selection.
            this.cellAdvancedModeFileLoggingModeCombos = listViewEx1.CreateListComboSubItem(ref listItem, this.loggingModeTransientStrings, this.loggingModeTransientValues, (int)currLoggingMode, 1, "Select Logging Mode");
            
            promptRef = listViewEx1.CreateListPromptSubItem(ref listItem, "", 1, "");
            listViewEx1.MakeCellEditable(promptRef, false);

            // The state button starts with empty text; UpdateFileRecordingStates fills it in once
            // the transient rows have been created.
            this.cellAdvancedModeFileRecordingStateButton = listViewEx1.CreateListButtonSubItem(ref listItem, "", 1, "");
            /////////////Transient recording settings
            this.header.GetTransientDuration(fileNumber, out ushort currentDurationValue );
            listItem = listViewEx1.CreateListItem("");
            this.cellAdvancedModeTransientFileRecordingDurationPrompt = listViewEx1.CreateListPromptSubItem(ref listItem, WordFiles.Words.GetTextPrompt(395), 1, "");
            listViewEx1.MakeCellEditable(this.cellAdvancedModeTransientFileRecordingDurationPrompt, false);
            // Duration is limited to 1..65535 in the cell, which keeps the later (ushort) cast in
            // UpdateSYBEVANHeaderFromAdvancedList within range.
            this.cellAdvancedModeTransientFileRecordingDuration = listViewEx1.CreateListNumericSubItem(ref listItem, currentDurationValue, 1, 65535, "");

            //Rate of change
            this.header.GetTransientROC(fileNumber, out double currentROCValue);
            this.cellAdvancedModeTransientFileRecordingROCPrompt = listViewEx1.CreateListPromptSubItem(ref listItem, WordFiles.Words.GetTextPrompt(396), 1, "");
            listViewEx1.MakeCellEditable(this.cellAdvancedModeTransientFileRecordingROCPrompt, false);
            this.cellAdvancedModeTransientFileRecordingROC = listViewEx1.CreateListDecimalSubItem(ref listItem, currentROCValue, 1, 65535, "");

            //The Threshold 1
            this.header.GetTransientThreshold1(fileNumber, out double currentthresholdValue1);
            listItem = listViewEx1.CreateListItem("");
            // An empty, non-editable prompt is placed in front of each threshold row to line the
            // threshold cells up under the ROC cells of the row above.
            promptRef = listViewEx1.CreateListPromptSubItem(ref listItem, "", 2, "");
            listViewEx1.MakeCellEditable(promptRef, false);
            this.cellAdvancedModeTransientFileRecordingTheshold1Prompt = listViewEx1.CreateListPromptSubItem(ref listItem, WordFiles.Words.GetTextPrompt(397), 1, "");
            listViewEx1.MakeCellEditable(this.cellAdvancedModeTransientFileRecordingTheshold1Prompt, false);
            this.cellAdvancedModeTransientFileRecordingTheshold1 = listViewEx1.CreateListDecimalSubItem(ref listItem, currentthresholdValue1, 1, 65535, "");

            //The Threshold 2
            this.header.GetTransientThreshold2(fileNumber, out double currentthresholdValue2);
            listItem = listViewEx1.CreateListItem("");
            promptRef = listViewEx1.CreateListPromptSubItem(ref listItem, "", 2, "");
            listViewEx1.MakeCellEditable(promptRef, false);
            this.cellAdvancedModeTransientFileRecordingTheshold2Prompt = listViewEx1.CreateListPromptSubItem(ref listItem, WordFiles.Words.GetTextPrompt(398), 1, "");
            listViewEx1.MakeCellEditable(this.cellAdvancedModeTransientFileRecordingTheshold2Prompt, false);
            this.cellAdvancedModeTransientFileRecordingTheshold2 = listViewEx1.CreateListDecimalSubItem(ref listItem, currentthresholdValue2, 1, 65535, "");

            // Applies the initial masking now that every transient cell reference is set; calling
            // it earlier would mask cells that did not yet exist.
            TransientLoggingModeUpdated(currLoggingMode);

            UpdateFileRecordingStates();

            //Recording start time
            this.header.GetRecordStartTime(fileNumber, out int[] timeDate);
            ListViewItem item9 = listViewEx1.CreateListItem("");
            promptRef = listViewEx1.CreateListPromptSubItem(ref item9, WordFiles.Words.GetTextPrompt(75), 1, "");
            listViewEx1.MakeCellEditable(promptRef, false);
            this.cellAdvancedModeRecordingStartTime = listViewEx1.CreateListTimeSubItem(ref item9, timeDate[0], timeDate[1], timeDate[2], "Enter Main Recording Start Record Time");
            this.cellAdvancedModeRecordingStartDate = listViewEx1.CreateListDateSubItem(ref item9, timeDate[3], timeDate[4], timeDate[5], "Enter Main Recording Start Record Date");

            //Recording stop time
            this.header.GetRecordStopTime(fileNumber, out int[] timeDated);
            ListViewItem item10 = listViewEx1.CreateListItem("");
            promptRef = listViewEx1.CreateListPromptSubItem(ref item10, WordFiles.Words.GetTextPrompt(76), 1, "");
            listViewEx1.MakeCellEditable(promptRef, false);
            this.cellAdvancedModeRecordingStopTime = listViewEx1.CreateListTimeSubItem(ref item10, timeDated[0], timeDated[1], timeDated[2], "Enter Main Recording Stop Time");
            this.cellAdvancedModeRecordingStopDate = listViewEx1.CreateListDateSubItem(ref item10, timeDated[3], timeDated[4], timeDated[5], "Enter Main Recording Stop Date");
            this.header.GetStopEnabled(fileNumber, out bool stopTimeEnabled);
            this.cellAdvancedModeRecordingStopEnable = listViewEx1.CreateListCheckItem(ref item10, WordFiles.Words.GetText(77), stopTimeEnabled);

            //Data logging rate - create the list depending on current value
            ListViewItem item12 = listViewEx1.CreateListItem("");
            promptRef = listViewEx1.CreateListPromptSubItem(ref item12, WordFiles.Words.GetTextPrompt(293), 1, "");
            listViewEx1.MakeCellEditable(promptRef, false);
            this.header.GetDataLoggingRate(fileNumber, out int[] loggerRate);
            string[] ratesStrings = new string[4] { WordFiles.Words.GetTextDD(294, 100, 10), WordFiles.Words.GetTextDD(294, 50, 20), WordFiles.Words.GetTextDD(294, 10, 100), WordFiles.Words.GetTextDD(295, 1, 1) };
            int[] ratesValues = new int[4] { 100, 50, 10, 1 };
            int[] itemValues;
            string[] itemStrings;
            int newValue = 0;
            // Element 3 of the rate array holds the interval; it is the value written back by the
            // second SetDataLoggingRate call on save.
            int newValueIndex = loggerRate[3];
            for (int i = 0; i < ratesValues.Length; i++)
            {
                if (ratesValues[i] == newValueIndex)
                {
                    newValue = newValueIndex;
                }
            }
            // When the current interval matches one of the preset values 100, 50, 10 or 1, the
            // preset list is used as it is. Otherwise the list is copied with the current interval
            // appended as an extra entry and selected, so an unusual stored rate survives a save.
            if (newValue > 0)
            {
                itemValues = ratesValues;
                itemStrings = ratesStrings;
            }
            else
            {
                itemValues = new int[ratesValues.Length + 1];
                itemStrings = new string[ratesValues.Length + 1];
                for (int i = 0; i < ratesValues.Length; i++)
                {
                    itemValues[i] = ratesValues[i];
                    itemStrings[i] = ratesStrings[i];
                }
                itemValues[itemValues.Length - 1] = newValueIndex;
                newValue = newValueIndex;

                //Set the last item to be the new value
                if (newValue >= 3600)
                {
                    itemStrings[itemValues.Length - 1] = WordFiles.Words.GetTextD(125, newValue / 3600);
                }
                else if (newValue >= 60)
                {
                    itemStrings[itemValues.Length - 1] = WordFiles.Words.GetTextD(124, newValue / 60);
                }
                else
                {
                    itemStrings[itemValues.Length - 1] = WordFiles.Words.GetTextD(123, newValue);
                }
            }
            this.cellAdvancedModeRecordingLoggingRate = listViewEx1.CreateListComboSubItem(ref item12, itemStrings, itemValues, newValue, "Select Main Recording Sample Rate");

            //Recording memory
            ListViewItem item113 = listViewEx1.CreateListItem("");
            promptRef = listViewEx1.CreateListPromptSubItem(ref item113, WordFiles.Words.GetTextPrompt(79), 1, "");
            listViewEx1.MakeCellEditable(promptRef, false);
            string[] stringList = new string[2] { WordFiles.Words.GetText(80), WordFiles.Words.GetText(81) };
            int[] intList = new int[2] { 0, 1 };//make a list of ints to hold text of Cyclic/Linear - thsi makes it so can use same code for reading it back next
            this.header.GetIsCyclic(fileNumber, out bool isCyclic);
            // Cyclic maps to value 0 and the other memory type to 1. Both the event handler and
            // the save method rely on this mapping.
            this.cellAdvancedModeRecordingMemory = listViewEx1.CreateListComboSubItem(ref item113, stringList, intList, isCyclic ? 0 : 1, "Select Main Recording Memory Type");

            /////////////////Scratch Pad
            ListViewItem item14 = listViewEx1.CreateListItem("");
            promptRef = listViewEx1.CreateListPromptSubItem(ref item14, WordFiles.Words.GetTextPrompt(266), 1, "");
            listViewEx1.MakeCellEditable(promptRef, false);
            this.header.GetFileScratchPad(fileNumber, out string scratchpadValue);
            // The cell shows the header's display form of the scratch pad text, as the dialog path
            // does after an edit.
            scratchpadValue = this.header.CreateScratchPadDisplayString(scratchpadValue);
            this.cellAdvancedModeFileScratchPadButton = listViewEx1.CreateListButtonSubItem(ref item14, scratchpadValue, 5, "");

            //Create a blank list item to stop the button advancedOptionsOnlyTickBox being pressed by odered tick box at the top of the page
            listViewEx1.CreateListItem("");
        }


        /// <summary>
        /// Sets the state button's text from the header's recording status. For stopped, disabled
        /// and unknown states it makes the button not editable. Waiting and recording leave the
        /// button's editable state as it is.
        /// </summary>
        private void UpdateFileRecordingStates()
        {
            // Reads the status from the header, not from the page-local currentRecordingStatus, so
            // it reflects changes made through the stop-recording dialog.
            RecordingStatus recordingStatus = default;
            this.header.GetRecordingStatus(this.fileNumber, out recordingStatus);

            string dispText = "";
            switch (recordingStatus)
            {
                case RecordingStatus.Stopped:
                    dispText += WordFiles.Words.GetText(254);
                    break;
                case RecordingStatus.Waiting:
                    dispText += WordFiles.Words.GetTextButton(255);
                    break;
                case RecordingStatus.Recording:
                    dispText += WordFiles.Words.GetTextButton(256);
                    break;
                case RecordingStatus.Disabled:
                default:
                    dispText += WordFiles.Words.GetText(111); //none
                    break;
            }
            listViewEx1.SetCellText(this.cellAdvancedModeFileRecordingStateButton, dispText);

            // Only stopped, disabled and unknown states are made non-editable here; nothing in
            // this method makes the button editable again for waiting or recording.
            switch (recordingStatus)
            {
                case RecordingStatus.Waiting:
                case RecordingStatus.Recording:
                    break;
                case RecordingStatus.Stopped:
                case RecordingStatus.Disabled:
                default:
                    listViewEx1.MakeCellEditable(this.cellAdvancedModeFileRecordingStateButton, false);
                    break;
            }
        }

        /// <summary>
        /// Maps a transient mode to its display text. Any value outside the five named cases falls
        /// through to the ROCFast text.
        /// </summary>
        public string GetTransientLoggingModeText(TransientLoggingModes loggingMode)
        {
            string retStr;
            switch (loggingMode)
            {
                case TransientLoggingModes.Simple:
                    retStr = WordFiles.Words.GetText(297);
                    break;
                case TransientLoggingModes.ThresholdSlow:
                    retStr = WordFiles.Words.GetText(298);
                    break;
                case TransientLoggingModes.ROCSlow:
                    retStr = WordFiles.Words.GetText(299);
                    break;
                case TransientLoggingModes.ThresholdFast:
                    retStr = WordFiles.Words.GetText(300);
                    break;
                case TransientLoggingModes.ROCFast:
                default:
                    retStr = WordFiles.Words.GetText(301);
                    break;
            }
            return retStr;
        }

        /// <summary>
        /// Copies every cell into the header for this file: start and stop times, stop enable,
        /// memory type, logging rate, channel and status, transient mode, duration, ROC and
        /// thresholds. It overwrites header values that the event handler may already have set, so
        /// the grid is the final source.
        /// </summary>
        public void UpdateSYBEVANHeaderFromAdvancedList()
        {
            int channelHeaderCount = this.header.GetLoggerDataHeaderCount();

            //Save the values to the sybevan logger program object
            listViewEx1.GetCellTime(this.cellAdvancedModeRecordingStartTime, out int hour, out int min, out int sec);
            listViewEx1.GetCellDate(this.cellAdvancedModeRecordingStartDate, out int day, out int month, out int year);
            this.header.SetRecordStartTime(this.fileNumber, hour, min, sec, day, month, year);

            listViewEx1.GetCellTime(this.cellAdvancedModeRecordingStopTime, out hour, out min, out sec);
            listViewEx1.GetCellDate(this.cellAdvancedModeRecordingStopDate, out day, out month, out year);
            this.header.SetRecordStopTime(this.fileNumber, hour, min, sec, day, month, year);

            listViewEx1.GetCellCheck(this.cellAdvancedModeRecordingStopEnable, out bool isSelected);
            this.header.SetStopEnabled(this.fileNumber, isSelected);

            listViewEx1.GetCellComboText(this.cellAdvancedModeRecordingMemory, out _, out int isCyclic);
            // Combo value 0 is the cyclic entry, so the comparison converts the selection back
            // into the boolean the header stores.
            this.header.SetIsCyclic(this.fileNumber, isCyclic == 0);

            listViewEx1.GetCellTime(this.cellAdvancedModeRecordingLoggingRate, out hour, out min, out sec);
            this.header.SetDataLoggingRate(this.fileNumber, hour, min, sec, 0);

            //Replace the values above with the interval selected in the combo
            listViewEx1.GetCellComboText(this.cellAdvancedModeRecordingLoggingRate, out _, out int interval);
            // The interval is the value carried by the selected rate entry, either a preset or the
            // appended current value.
            this.header.SetDataLoggingRate(this.fileNumber, 0, 0, 0, interval);

            //Files are assigned based on master channel
            listViewEx1.GetCellComboText(this.cellAdvancedModeFileChannelCombos, out _, out int assignedChannel);
            // The channel combo also decides the file's recording status: a non-negative channel
            // sets it to Waiting whatever the previous status, and 'none' (-1) sets Disabled
            // without changing the stored channel.
            if (assignedChannel >= 0)
            {
                this.header.SetHardwareChannel(this.fileNumber, assignedChannel);
                this.header.SetRecordingStatus(this.fileNumber, RecordingStatus.Waiting);
            }
            else
            {
                this.header.SetRecordingStatus(this.fileNumber, RecordingStatus.Disabled);
            }

            //The logging mode is defined sepearately for each channel
            listViewEx1.GetCellComboText(this.cellAdvancedModeFileLoggingModeCombos, out _, out int loggingMode);
            this.header.SetTransientLoggingMode(this.fileNumber, (TransientLoggingModes)loggingMode);

            listViewEx1.GetCellNumber(this.cellAdvancedModeTransientFileRecordingDuration, out long newValue);
            // The numeric cell range of 1..65535 keeps this cast from a long within ushort range.
            this.header.SetTransientDuration(this.fileNumber, (ushort)newValue);
            listViewEx1.GetCellDecimal(this.cellAdvancedModeTransientFileRecordingROC, out double newROCValue);
            this.header.SetTransientROC(this.fileNumber, newROCValue);
            listViewEx1.GetCellDecimal(this.cellAdvancedModeTransientFileRecordingTheshold1, out double newThresholdValue1);
            this.header.SetTransientThreshold1(this.fileNumber, newThresholdValue1);
            listViewEx1.GetCellDecimal(this.cellAdvancedModeTransientFileRecordingTheshold2, out double newThresholdValue2);
            this.header.SetTransientThreshold2(this.fileNumber, newThresholdValue2);
        }

    }
}
