/*
 * Builds an editable parameter sheet for one logger header inside a custom list view, then turns
 * the edited values into an upload command. CreateGCRLoggerParametersListStandard fills the list
 * group by group and stores the long handle of each editable cell in fields. It must run before
 * the user-event handler or the upload method use those handles.
 * TransientLoggerConfigStandardUserEvent matches the edited cell against the handles, ticks the
 * Upload check of the cell's group and rebuilds dependent combos. DoGCRStandardUpload copies every
 * cell back into the header and appends records only for the ticked groups. It then sends them
 * through a comms dialog or writes them to a GPRS FTP file.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace cyviRel
{
    /// <summary>
    /// Every method reads and writes the one header reference held in a field. The handle fields
    /// describe the item set built by the most recent list creation, so events and uploads must
    /// refer to that same build.
    /// </summary>
    public class TransientLoggerConfigStandard
    {
        /// <summary>
        /// The caller's list view. Every cell handle below is valid only for the items made by the
        /// last CreateGCRLoggerParametersListStandard call, because that call clears all items
        /// before building.
        /// </summary>
        CustomListView.ListViewEx listViewExStandardModeConfig;
        /// <summary>
        /// Header that seeds the cells and takes their values back. The two-argument Create
        /// overload replaces it, and the stop-recording dialogs receive this field by ref, so later
        /// events and uploads act on whatever header is held at that moment.
        /// </summary>
        valbeLia.ValbeLia header;
        /// <summary>
        /// Number of hardware channel headers, set while the list is built. It bounds the
        /// per-channel loops in the event handler, in the header update and in the calibration
        /// upload.
        /// </summary>
        private Int32 channelCount;
        /// <summary>
        /// Parallel arrays: each value array comes from the header, and each string array is built
        /// from it entry by entry. String i therefore labels value i in the logging mode combos.
        /// </summary>
        private string[] loggingModeStringsAnalogue;
        private Int32[] loggingModeValuesAnalogue;
        private string[] loggingModeStringsDigital;
        private Int32[] loggingModeValuesDigital;
        private string[] loggingModeTransientStrings;
        private Int32[] loggingModeTransientValues;
        /// <summary>
        /// Long handles returned by the list view's Create methods. The event handler compares the
        /// edited cell's reference with them to find which setting changed. The fields ending in
        /// Upload hold the separator check boxes that gate each record group in DoGCRStandardUpload
        /// and RestartRequired.
        /// </summary>
        private long cellStandardModeIdentityCommentUpload;
        private long cellStandardModeIdentity;
        private long cellStandardModeScratchPadButton;
        private long cellStandardModeRecordingInfoUpload;
        private long cellStandardModeRecordingStartTime;
        private long cellStandardModeRecordingStartDate;
        private long cellStandardModeRecordingStopTime;
        private long cellStandardModeRecordingStopDate;
        private long cellStandardModeRecordingStopEnable;
        private long cellStandardModeRecordingLoggingRate;
        private long cellStandardModeTransientRecordingLoggingRate;
        private long cellStandardModeRecordingMemory;
        private long cellStandardModeChannelUpload;
        /// <summary>
        /// Per-channel handle arrays indexed by channel number. An entry stays -1 when the
        /// channel's type gets no such cell; for example, a 4-20 mA channel has no digital
        /// calibration or totalizer cell.
        /// </summary>
        private long[] cellStandardModeDigitalChannelCal;
        private long[] cellStandardModeTotalizer;
        private long[] cellStandardModeChannelCalmAmVEngUnitsLow;
        private long[] cellStandardModeChannelCalmAmVEngUnitsHigh;
        private long[] cellStandardModeChannelSensor;
        private long[] cellStandardModeChannelCalmAmVRawLow;
        private long[] cellStandardModeChannelCalmAmVRawHigh;
        private long[] cellStandardModeChannelCalmAmVUnits;
        private long cellStandardModeTransientFilesUpload;
        /// <summary>
        /// Per-file handle arrays for the transient rows. They are sized to the logger's data
        /// header count and indexed by file number, and every file that is not of transient type
        /// keeps -1.
        /// </summary>
        private long[] cellStandardModeTransientFileChannelCombos;
        private long[] cellStandardModeTransientFileLoggingModeCombos;
        private long[] cellStandardModeTransientFileRecordingStateButton;
        private long[] cellStandardModeTransientFileRecordingDurationPrompt;
        private long[] cellStandardModeTransientFileRecordingDuration;
        private long[] cellStandardModeTransientFileRecordingROCPrompt;
        private long[] cellStandardModeTransientFileRecordingROC;
        private long[] cellStandardModeTransientFileRecordingTheshold1;
        private long[] cellStandardModeTransientFileRecordingTheshold1Prompt;
        private long cellStandardModeFilesUpload;
        /// <summary>
        /// Per-file handle arrays for the standard and GPRS file rows. They are indexed the same
        /// way as the transient arrays, so transient file slots here stay -1.
        /// </summary>
        private long[] cellStandardModeFileChannelCombos;
        private long[] cellStandardModeFileLoggingModeCombos;
        private long[] cellStandardModeFileRecordingStateButton;
        private long cellStandardModeDisplayUpload;
        /// <summary>
        /// Display handle arrays of eight entries, one per display row. They are only allocated
        /// when the logger has a display, and every use is guarded by LoggerHasDisplay.
        /// </summary>
        private long[] cellStandardModeDisplay1ChannelCombos;
        private long[] cellStandardModeDisplay1ModeCombos;
        private long[] cellStandardModeDisplay2ChannelCombos;
        private long[] cellStandardModeDisplay2ModeCombos;
        private long[] cellStandardModeDisplay2RightPrompt;
        /// <summary>
        /// Working copy of each file's recording status. It is loaded from the header when the file
        /// groups are built and changed by the channel combos in the event handler. The header's
        /// own status is only written in UpdateGCRHeaderFromStandardList.
        /// </summary>
        private valbeLia.RecordingStatus[] currentRecordingStatus;
        private Form1 parentForm;
        /// <summary>
        /// Index of the transient file. The initial 3 is overwritten by the header's value in
        /// CreateGCRLoggerParametersListStandard before any group is built.
        /// </summary>
        private Int32 transientFileNumber = 3;

        /// <summary>
        /// Stores references only. The ref parameters are copied into fields, so reassigning the
        /// caller's variables afterwards has no effect here. No rows exist until
        /// CreateGCRLoggerParametersListStandard is called.
        /// </summary>
        public TransientLoggerConfigStandard(Form1 parent, ref CustomListView.ListViewEx configListView, ref valbeLia.ValbeLia configHeader)
        {
            listViewExStandardModeConfig = configListView;
            parentForm = parent;
            header = configHeader;
        }

        /// <summary>
        /// Maps a logging mode to its label from the word table. Any value that matches no case
        /// falls to the Count label, so every input yields some label.
        /// </summary>
        public string GetLoggingModeText(valbeLia.LoggingModes loggingMode)
        {
            string loggingModeStr;

            switch (loggingMode)
            {
                case valbeLia.LoggingModes.Cumulative:
                    loggingModeStr = WordFiles.Words.GetText((int)textIndex.Cumulative);
                    break;
                case valbeLia.LoggingModes.Event:
                    loggingModeStr = WordFiles.Words.GetText((int)textIndex.PITEvent);
                    break;
                case valbeLia.LoggingModes.Instantaneous:
                    loggingModeStr = WordFiles.Words.GetText((int)textIndex.Instantaneous);
                    break;
                case valbeLia.LoggingModes.Maximum:
                    loggingModeStr = WordFiles.Words.GetText((int)textIndex.Maximum);
                    break;
                case valbeLia.LoggingModes.Minimum:
                    loggingModeStr = WordFiles.Words.GetText((int)textIndex.Minimum);
                    break;
                case valbeLia.LoggingModes.MaximumCount:
                    loggingModeStr = WordFiles.Words.GetText((int)textIndex.MaximumCount);
                    break;
                case valbeLia.LoggingModes.MinimumCount:
                    loggingModeStr = WordFiles.Words.GetText((int)textIndex.MinimumCount);
                    break;
                case valbeLia.LoggingModes.MaximumEvent:
                    loggingModeStr = WordFiles.Words.GetText((int)textIndex.MaximumEvent);
                    break;
                case valbeLia.LoggingModes.MinimumEvent:
                    loggingModeStr = WordFiles.Words.GetText((int)textIndex.MinimumEvent);
                    break;
                case valbeLia.LoggingModes.Average:
                    loggingModeStr = WordFiles.Words.GetText((int)textIndex.Average);
                    break;
                default:
                    loggingModeStr = WordFiles.Words.GetText((int)textIndex.Count);
                    break;
            }

            return loggingModeStr;
        }

        /// <summary>
        /// Same mapping for transient modes. ThresholdFast shares the default branch, so any
        /// unlisted value is labelled ThresholdFast.
        /// </summary>
        public string GetTransientLoggingModeText(valbeLia.TransientLoggingModes loggingMode)
        {
            string loggingModeStr;

            switch (loggingMode)
            {
                case valbeLia.TransientLoggingModes.Simple:
                    loggingModeStr = WordFiles.Words.GetText((int)textIndex.TransientSimple);
                    break;
                case valbeLia.TransientLoggingModes.ROCSlow:
                    loggingModeStr = WordFiles.Words.GetText((int)textIndex.TransientROCSlow);
                    break;
                case valbeLia.TransientLoggingModes.ThresholdSlow:
                    loggingModeStr = WordFiles.Words.GetText((int)textIndex.TransientThresholdSlow);
                    break;
                case valbeLia.TransientLoggingModes.ROCFast:
                    loggingModeStr = WordFiles.Words.GetText((int)textIndex.TransientROCFast);
                    break;
                case valbeLia.TransientLoggingModes.ThresholdFast:
                default:
                    loggingModeStr = WordFiles.Words.GetText((int)textIndex.TransientThresholdFast);
                    break;
            }

            return loggingModeStr;
        }

        /// <summary>
        /// Handles one user edit. It fetches the edited cell's reference, finds its group by handle
        /// comparison and ticks that group's Upload check. Most edits stay in the cells until
        /// upload. The scratch pad, the transient logging mode and the display combos write to the
        /// header immediately, and the channel combos write the header channel and the working
        /// status.
        /// </summary>
        public void TransientLoggerConfigStandardUserEvent(Object sender, System.EventArgs e)
        {
            long cell = listViewExStandardModeConfig.GetUserEventCellItemReference();
            string sComboText, scratchPadString;
            int comboSelection;
            ScratchpadForm scratchPadForm;
            bool recordingMemory, restart;
            Int32 ii;

            // Editing the identity text only marks the Identity group; the text itself is read
            // from the cell in UpdateGCRHeaderFromStandardList.
            if (cell == cellStandardModeIdentity)
            {
                listViewExStandardModeConfig.UpdateCellCheck(cellStandardModeIdentityCommentUpload, true);
            }
            else if (cell == cellStandardModeScratchPadButton)
            {
                // Opens the comment editor seeded with the header's current comment. On OK the new
                // comment goes into the header at once and the button shows the header's display
                // form of it. The Identity upload is ticked because that group's upload also
                // carries the scratch pad record.
                scratchPadString = header.GetScratchPadString();
                scratchPadForm = new ScratchpadForm(WordFiles.Words.GetText((int)textIndex.LoggerComment), WordFiles.Words.GetText((int)textIndex.EnterEditLoggerComment), scratchPadString, 128);
                if (scratchPadForm.ShowDialog() == DialogResult.OK)
                {
                    scratchPadString = scratchPadForm.GetScratchPadString();
                    header.SetScratchPadString(scratchPadString);
                    scratchPadString = header.CreateScratchPadDisplayString(scratchPadString);
                    listViewExStandardModeConfig.SetCellText(cellStandardModeScratchPadButton, scratchPadString);
                    listViewExStandardModeConfig.UpdateCellCheck(cellStandardModeIdentityCommentUpload, true);
                }
                // Runs whether the dialog was accepted or cancelled, hiding the list view's
                // controls after the modal dialog closes.
                listViewExStandardModeConfig.HideControls();
            }
            else if ((cell == cellStandardModeRecordingStartTime) ||
                     (cell == cellStandardModeRecordingStartDate) ||
                     (cell == cellStandardModeRecordingStopTime) ||
                     (cell == cellStandardModeRecordingStopDate) ||
                     (cell == cellStandardModeRecordingStopEnable) ||
                     (cell == cellStandardModeRecordingLoggingRate)||
                     (cell == cellStandardModeTransientRecordingLoggingRate))
            {
                // Start, stop, stop-enable and both rate cells all belong to the Recordings
                // configuration group. Ticking its check also makes RestartRequired return true at
                // upload.
                listViewExStandardModeConfig.UpdateCellCheck(cellStandardModeRecordingInfoUpload, true);
            }
            else if (cell == cellStandardModeRecordingMemory)
            {
                // Compares the chosen memory type with file 0's cyclic flag in the header. Combo
                // value 0 is Cyclic and 1 is Block.
                header.GetIsCyclic(0, out restart);
                if (listViewExStandardModeConfig.GetUserEventComboSelection(out sComboText, out comboSelection))
                {
                    // Selection 1 (Block) gives false and anything else gives true. Example: the
                    // header is cyclic and the user picks Block, so false differs from true and
                    // the Recordings configuration upload is ticked. Picking the header's current
                    // type ticks nothing, but it never clears an earlier tick.
                    recordingMemory = (comboSelection == 1) ? false : true;
                    if (restart != recordingMemory)
                    {
                        listViewExStandardModeConfig.UpdateCellCheck(cellStandardModeRecordingInfoUpload, true);
                    }
                }
            }
            else
            {
                // No single-cell group matched, so the per-channel and per-file handles are
                // searched. The loops do not stop on a match, and each match only ticks a check,
                // so a repeated tick is harmless.
                for (ii = 0; ii < channelCount; ii++)
                {
                    // The digital arrays exist after every list build, filled with -1 for
                    // non-digital channels. A match on a units-per-pulse or register cell ticks
                    // the Calibration upload.
                    if ((cellStandardModeDigitalChannelCal != null) && (cellStandardModeTotalizer != null))
                    {
                        if ((cell == cellStandardModeDigitalChannelCal[ii]) ||
                            (cell == cellStandardModeTotalizer[ii]))
                        {
                            listViewExStandardModeConfig.UpdateCellCheck(cellStandardModeChannelUpload, true);
                        }
                    }
                    // The analogue arrays are only allocated when the logger has digital or 4-20
                    // mA channels, hence the null test. The raw and units arrays are allocated in
                    // the same block as the three that are tested.
                    if ((cellStandardModeChannelCalmAmVEngUnitsLow != null) &&
                        (cellStandardModeChannelCalmAmVEngUnitsHigh != null) &&
                        (cellStandardModeChannelSensor != null))
                    {
                        if ((cell == cellStandardModeChannelCalmAmVEngUnitsLow[ii]) ||
                            (cell == cellStandardModeChannelCalmAmVEngUnitsHigh[ii]) ||
                            (cell == cellStandardModeChannelSensor[ii]) ||
                            (cell == cellStandardModeChannelCalmAmVRawLow[ii]) ||
                            (cell == cellStandardModeChannelCalmAmVRawHigh[ii]) ||
                            (cell == cellStandardModeChannelCalmAmVUnits[ii]))
                        {
                            listViewExStandardModeConfig.UpdateCellCheck(cellStandardModeChannelUpload, true);
                        }
                    }
                }
                // Transient files. The loop covers every file index because the transient handle
                // arrays are sized to the data header count.
                for (ii = 0; ii < cellStandardModeTransientFileChannelCombos.Length; ii++)
                {
                    if (cell == cellStandardModeTransientFileLoggingModeCombos[ii])
                    {
                        // A changed transient mode is written to the header at once, and the
                        // duration, ROC and threshold cells are masked to match it. The selection
                        // is compared with, and cast to, the enum. This works because the combo's
                        // values come from the header's GetLoggingModeValuesTransient.
                        valbeLia.TransientLoggingModes oldTransientLoggingMode = default(valbeLia.TransientLoggingModes);
                        header.GetTransientLoggingMode(ii, out oldTransientLoggingMode);
                        if (listViewExStandardModeConfig.GetUserEventComboSelection(out sComboText, out comboSelection))
                        {
                            if (comboSelection != (int)oldTransientLoggingMode)
                            {
                                listViewExStandardModeConfig.UpdateCellCheck(cellStandardModeTransientFilesUpload, true);
                                header.SetTransientLoggingMode(ii, (valbeLia.TransientLoggingModes)comboSelection);
                                TransientLoggingModeUpdated((valbeLia.TransientLoggingModes)comboSelection, ii);
                            }
                        }
                    }
                    else if (cell == cellStandardModeTransientFileChannelCombos[ii])
                    {
                        // Upload is ticked when the channel number changes, or when the choice
                        // flips between Disabled (-1) and a real channel. Example: a disabled file
                        // whose header still names channel 2 is set back to channel 2. The first
                        // test fails, but the third passes, so the file becomes Recording in
                        // currentRecordingStatus and the Transient upload is ticked.
                        byte oldHardwareChannel;
                        header.GetHardwareChannel(ii, out oldHardwareChannel);
                        if (listViewExStandardModeConfig.GetUserEventComboSelection(out sComboText, out comboSelection))
                        {
                            if ((comboSelection != (int)oldHardwareChannel) ||
                                ((comboSelection < 0) && (currentRecordingStatus[ii] != valbeLia.RecordingStatus.Disabled)) ||
                                ((comboSelection >= 0) && (currentRecordingStatus[ii] == valbeLia.RecordingStatus.Disabled)))
                            {
                                // Only a real channel is written to the header. Choosing Disabled
                                // leaves the header channel unchanged and just marks the working
                                // status; UpdateGCRHeaderFromStandardList later turns that into a
                                // Disabled recording status.
                                if (comboSelection >= 0)
                                {
                                    header.SetHardwareChannel(ii, comboSelection);
                                    currentRecordingStatus[ii] = valbeLia.RecordingStatus.Recording;
                                }
                                else
                                {
                                    currentRecordingStatus[ii] = valbeLia.RecordingStatus.Disabled;
                                }
                                listViewExStandardModeConfig.UpdateCellCheck(cellStandardModeTransientFilesUpload, true);
                            }
                        }
                    }
                    else if (cell == cellStandardModeTransientFileRecordingStateButton[ii])
                    {
                        // Opens the stop-recording dialog on the held header, passed by ref so the
                        // dialog may replace it. On OK, UpdateFileRecordingStates redraws the
                        // state buttons of the standard and GPRS file rows from the header.
                        StopRecordingForm stopForm;

                        stopForm = new StopRecordingForm(ref header);
                        stopForm.ShowDialog();
                        if (stopForm.DialogResult == DialogResult.OK)
                        {
                            UpdateFileRecordingStates();
                        }
                        listViewExStandardModeConfig.HideControls();
                    }
                    else if ((cell == cellStandardModeTransientFileRecordingDuration[ii]) ||
                             (cell == cellStandardModeTransientFileRecordingROC[ii]) ||
                             (cell == cellStandardModeTransientFileRecordingTheshold1[ii]))
                    {
                        // Duration, ROC and threshold values are only read from their cells at
                        // upload, so this edit just ticks the Transient upload.
                        listViewExStandardModeConfig.UpdateCellCheck(cellStandardModeTransientFilesUpload, true);
                    }
                }
                for (ii = 0; ii < cellStandardModeFileChannelCombos.Length; ii++)
                {
                    if (cell == cellStandardModeFileLoggingModeCombos[ii])
                    {
                        // Unlike the transient mode, a standard logging mode change only ticks the
                        // Recordings upload. The header receives the value in
                        // UpdateGCRHeaderFromStandardList.
                        valbeLia.LoggingModes oldLoggingMode = default(valbeLia.LoggingModes);

                        header.GetLoggingModeForLoggerConfiguration(ii, out oldLoggingMode);
                        if (listViewExStandardModeConfig.GetUserEventComboSelection(out sComboText, out comboSelection))
                        {
                            if (comboSelection != (int)oldLoggingMode)
                            {
                                listViewExStandardModeConfig.UpdateCellCheck(cellStandardModeFilesUpload, true);
                            }
                        }
                    }
                    else if (cell == cellStandardModeFileChannelCombos[ii])
                    {
                        // Uses the same change test as the transient channels. In addition, the
                        // file's logging mode combo is refilled with the digital or analogue mode
                        // list that fits the newly chosen channel's type.
                        byte oldHardwareChannel;

                        header.GetHardwareChannel(ii, out oldHardwareChannel);
                        if (listViewExStandardModeConfig.GetUserEventComboSelection(out sComboText, out comboSelection))
                        {
                            if ((comboSelection != (int)oldHardwareChannel) ||
                                ((comboSelection < 0) && (currentRecordingStatus[ii] != valbeLia.RecordingStatus.Disabled)) ||
                                ((comboSelection >= 0) && (currentRecordingStatus[ii] == valbeLia.RecordingStatus.Disabled)))
                            {
                                if (comboSelection >= 0)
                                {
                                    header.SetHardwareChannel(ii, comboSelection);
                                    currentRecordingStatus[ii] = valbeLia.RecordingStatus.Recording;
                                }
                                else
                                {
                                    currentRecordingStatus[ii] = valbeLia.RecordingStatus.Disabled;
                                }
                                // Receives the raw selection as the channel. The mode list is
                                // picked by that channel's type and keeps the file's stored mode
                                // selected.
                                UpdateStandardLoggingModeCombo(ii, comboSelection);
                                listViewExStandardModeConfig.UpdateCellCheck(cellStandardModeFilesUpload, true);
                            }
                            else if ((comboSelection < 0) && (currentRecordingStatus[ii] != valbeLia.RecordingStatus.Disabled))
                            {
                                listViewExStandardModeConfig.UpdateCellCheck(cellStandardModeFilesUpload, true);
                            }
                        }
                    }
                    else if (cell == cellStandardModeFileRecordingStateButton[ii])
                    {
                        // Same stop-recording dialog for a standard file's state button, followed
                        // by the same redraw of the standard and GPRS state buttons.
                        StopRecordingForm stopForm;

                        stopForm = new StopRecordingForm(ref header);
                        stopForm.ShowDialog();
                        if (stopForm.DialogResult == DialogResult.OK)
                        {
                            UpdateFileRecordingStates();
                        }
                        listViewExStandardModeConfig.HideControls();
                    }
                }
            }

            // Runs after the chain above for every edit, whichever branch matched. It only acts
            // when the edited cell is one of a display row's four combos.
            if (header.LoggerHasDisplay())
            {
                Int32 ii2;
                string sComboText2;
                Int32 comboSelection2;
                int channel, channel1, displayMode, displayMode1;
                valbeLia.HardwareChannelType hardwareChannelType = default(valbeLia.HardwareChannelType);

                // Iterates over all eight display rows; at most one row's combos can match the
                // edited cell.
                for (ii2 = 0; ii2 < cellStandardModeDisplay1ChannelCombos.Length; ii2++)
                {
                    if ((cell == cellStandardModeDisplay1ChannelCombos[ii2]) ||
                        (cell == cellStandardModeDisplay2ChannelCombos[ii2]) ||
                        (cell == cellStandardModeDisplay1ModeCombos[ii2]) ||
                        (cell == cellStandardModeDisplay2ModeCombos[ii2]))
                    {
                        // All four combos of the row are copied into the header as bytes, not just
                        // the edited one, so the header holds the row as shown. The four values
                        // are then read back and used to rebuild the dependent mode lists.
                        listViewExStandardModeConfig.UpdateCellCheck(cellStandardModeDisplayUpload, true);
                        listViewExStandardModeConfig.GetCellComboText(cellStandardModeDisplay1ChannelCombos[ii2], out sComboText2, out comboSelection2);
                        header.SetDisplayChannelLeft(ii2, (byte)comboSelection2);
                        listViewExStandardModeConfig.GetCellComboText(cellStandardModeDisplay2ChannelCombos[ii2], out sComboText2, out comboSelection2);
                        header.SetDisplayChannelRight(ii2, (byte)comboSelection2);
                        listViewExStandardModeConfig.GetCellComboText(cellStandardModeDisplay1ModeCombos[ii2], out sComboText2, out comboSelection2);
                        header.SetDisplayModeLeft(ii2, (byte)comboSelection2);
                        listViewExStandardModeConfig.GetCellComboText(cellStandardModeDisplay2ModeCombos[ii2], out sComboText2, out comboSelection2);
                        header.SetDisplayModeRight(ii2, (byte)comboSelection2);
                        channel = header.GetDisplayChannelLeft(ii2);
                        channel1 = header.GetDisplayChannelRight(ii2);
                        displayMode = header.GetDisplayModeLeft(ii2);
                        displayMode1 = header.GetDisplayModeRight(ii2);
                        // A new left channel needs a left mode list for its type. Pressure gets
                        // the six-entry list, while 4-20 mA and every other type get the
                        // eight-entry flow list; the header's left mode is passed as the
                        // selection.
                        if (cell == cellStandardModeDisplay1ChannelCombos[ii2])
                        {
                            header.GetHardwareChannelType(channel, out hardwareChannelType);
                            if (hardwareChannelType == valbeLia.HardwareChannelType.mA420)
                            {
                                UpdateStandardDisplayLeftFlowChannelModeCombo(cellStandardModeDisplay1ModeCombos[ii2], displayMode);
                            }
                            else if (hardwareChannelType == valbeLia.HardwareChannelType.Pressure)
                            {
                                UpdateStandardDisplayLeftPressureChannelModeCombo(cellStandardModeDisplay1ModeCombos[ii2], displayMode);
                            }
                            else
                            {
                                UpdateStandardDisplayLeftFlowChannelModeCombo(cellStandardModeDisplay1ModeCombos[ii2], displayMode);
                            }
                        }
                        // The right mode list depends on the right channel's type and on the left
                        // mode. It is rebuilt when either the right channel or the left mode
                        // changes. For example, any left mode other than HISTORY leaves only
                        // Disabled on the right.
                        if ((cell == cellStandardModeDisplay2ChannelCombos[ii2]) || (cell == cellStandardModeDisplay1ModeCombos[ii2]))
                        {
                            header.GetHardwareChannelType(channel1, out hardwareChannelType);
                            if (hardwareChannelType == valbeLia.HardwareChannelType.mA420)
                            {
                                UpdateStandardDisplayRightFlowChannelModeCombo(cellStandardModeDisplay2ModeCombos[ii2], displayMode1, displayMode);
                            }
                            else if (hardwareChannelType == valbeLia.HardwareChannelType.Pressure)
                            {
                                UpdateStandardDisplayRightPressureChannelModeCombo(cellStandardModeDisplay2ModeCombos[ii2], displayMode1, displayMode);
                            }
                            else
                            {
                                UpdateStandardDisplayRightFlowChannelModeCombo(cellStandardModeDisplay2ModeCombos[ii2], displayMode1, displayMode);
                            }

                            // A left mode may have moved to or from disabled, so row visibility is
                            // recomputed from the header values just written.
                            HideDisabledDisplayItems();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows or masks a transient file's parameter cells to match its mode. Simple masks all
        /// six cells. The threshold modes unmask all six and label the threshold ThresholdHighm.
        /// The ROC modes unmask duration and threshold, mask the ROC pair and label the threshold
        /// SlowDiffm. Any other value changes nothing and skips the refresh.
        /// </summary>
        private void TransientLoggingModeUpdated(valbeLia.TransientLoggingModes loggingMode, int fileNumber)
        {
            switch (loggingMode)
            {
                case valbeLia.TransientLoggingModes.Simple:
                    listViewExStandardModeConfig.MaskCell(cellStandardModeTransientFileRecordingDurationPrompt[fileNumber], true);
                    listViewExStandardModeConfig.MaskCell(cellStandardModeTransientFileRecordingDuration[fileNumber], true);
                    listViewExStandardModeConfig.MaskCell(cellStandardModeTransientFileRecordingROC[fileNumber], true);
                    listViewExStandardModeConfig.MaskCell(cellStandardModeTransientFileRecordingROCPrompt[fileNumber], true);
                    listViewExStandardModeConfig.MaskCell(cellStandardModeTransientFileRecordingTheshold1[fileNumber], true);
                    listViewExStandardModeConfig.MaskCell(cellStandardModeTransientFileRecordingTheshold1Prompt[fileNumber], true);
                    listViewExStandardModeConfig.Refresh();
                    break;
                case valbeLia.TransientLoggingModes.ThresholdSlow:
                case valbeLia.TransientLoggingModes.ThresholdFast:
                    listViewExStandardModeConfig.MaskCell(cellStandardModeTransientFileRecordingDurationPrompt[fileNumber], false);
                    listViewExStandardModeConfig.MaskCell(cellStandardModeTransientFileRecordingDuration[fileNumber], false);
                    listViewExStandardModeConfig.MaskCell(cellStandardModeTransientFileRecordingROC[fileNumber], false);
                    listViewExStandardModeConfig.MaskCell(cellStandardModeTransientFileRecordingROCPrompt[fileNumber], false);
                    listViewExStandardModeConfig.MaskCell(cellStandardModeTransientFileRecordingTheshold1[fileNumber], false);
                    listViewExStandardModeConfig.MaskCell(cellStandardModeTransientFileRecordingTheshold1Prompt[fileNumber], false);
                    listViewExStandardModeConfig.SetCellText(cellStandardModeTransientFileRecordingTheshold1Prompt[fileNumber], WordFiles.Words.GetTextPrompt((int)textIndex.ThresholdHighm));
                    listViewExStandardModeConfig.Refresh();
                    break;
                case valbeLia.TransientLoggingModes.ROCSlow:
                case valbeLia.TransientLoggingModes.ROCFast:
                    listViewExStandardModeConfig.MaskCell(cellStandardModeTransientFileRecordingDurationPrompt[fileNumber], false);
                    listViewExStandardModeConfig.MaskCell(cellStandardModeTransientFileRecordingDuration[fileNumber], false);
                    listViewExStandardModeConfig.MaskCell(cellStandardModeTransientFileRecordingROC[fileNumber], true);
                    listViewExStandardModeConfig.MaskCell(cellStandardModeTransientFileRecordingROCPrompt[fileNumber], true);
                    listViewExStandardModeConfig.MaskCell(cellStandardModeTransientFileRecordingTheshold1[fileNumber], false);
                    listViewExStandardModeConfig.MaskCell(cellStandardModeTransientFileRecordingTheshold1Prompt[fileNumber], false);
                    listViewExStandardModeConfig.SetCellText(cellStandardModeTransientFileRecordingTheshold1Prompt[fileNumber], WordFiles.Words.GetTextPrompt((int)textIndex.SlowDiffm));
                    listViewExStandardModeConfig.Refresh();
                    break;
            }
        }
        /// <summary>
        /// Copies every cell's value into the header, whichever Upload checks are ticked, so the
        /// header matches the sheet before DoGCRStandardUpload serialises it. The shared rows
        /// (start, stop, stop enable, memory) go to every file. Rates, channels and modes go to
        /// each file according to whether its type is transient.
        /// </summary>
        private void UpdateGCRHeaderFromStandardList()
        {
            Int32 recordingCount;
            string identityString, sComboText;
            Int32 ii, hh, mm, ss;
            Int32 yyyy, mon, dd;
            bool check;
            int comboSelection;

            listViewExStandardModeConfig.GetCellText(cellStandardModeIdentity, out identityString);
            header.SetIdentityString(identityString);

            // The file count is the length of the standard file handle array, which was sized to
            // the logger's data header count.
            recordingCount = cellStandardModeFileChannelCombos.Length;

            listViewExStandardModeConfig.GetCellTime(cellStandardModeRecordingStartTime, out hh, out mm, out ss);
            listViewExStandardModeConfig.GetCellDate(cellStandardModeRecordingStartDate, out yyyy, out mon, out dd);
            for (ii = 0; ii < recordingCount; ii++)
            {
                // One start time and date is set on every file, including the transient one,
                // although the row was seeded from a single chosen file. The stop time, stop
                // enable and memory type below follow the same pattern.
                header.SetRecordStartTime(ii, hh, mm, ss, yyyy, mon, dd);
            }
            listViewExStandardModeConfig.GetCellTime(cellStandardModeRecordingStopTime, out hh, out mm, out ss);
            listViewExStandardModeConfig.GetCellDate(cellStandardModeRecordingStopDate, out yyyy, out mon, out dd);
            for (ii = 0; ii < recordingCount; ii++)
            {
                header.SetRecordStopTime(ii, hh, mm, ss, yyyy, mon, dd);
            }
            // The stop-enable check box holds one flag that is copied to every file.
            listViewExStandardModeConfig.GetCellCheck(cellStandardModeRecordingStopEnable, out check);
            for (ii = 0; ii < recordingCount; ii++)
            {
                header.SetStopEnabled(ii, check);
            }
            listViewExStandardModeConfig.GetCellComboText(cellStandardModeRecordingMemory, out sComboText, out comboSelection);
            for (ii = 0; ii < recordingCount; ii++)
            {
                // Memory combo value 0 is Cyclic, so 0 sets cyclic to true and 1 (Block) sets it
                // to false.
                header.SetIsCyclic(ii, (comboSelection == 0) ? true : false);
            }
            listViewExStandardModeConfig.GetCellTime(cellStandardModeRecordingLoggingRate, out hh, out mm, out ss);
            valbeLia.FileLoggingTypes fileType = default(valbeLia.FileLoggingTypes);
            for (ii = 0; ii < recordingCount; ii++)
            {
                // Standard files take the hour, minute and second rate with 0 in the fourth slot.
                // A file whose type cannot be read gets no rate in either loop.
                if (header.GetFileType(ii, out fileType) && (fileType != valbeLia.FileLoggingTypes.TransientLoggingFile))
                {
                    header.SetDataLoggingRate(ii, hh, mm, ss, 0);
                }
            }
            // Transient files get zeros for the time and the combo value in the fourth slot. This
            // is the slot read as element 3 of GetDataLoggingRate when the combo was seeded, so
            // the value round-trips.
            listViewExStandardModeConfig.GetCellComboText(cellStandardModeTransientRecordingLoggingRate, out sComboText, out comboSelection);
            for (ii = 0; ii < recordingCount; ii++)
            {
                if (header.GetFileType(ii, out fileType) && (fileType == valbeLia.FileLoggingTypes.TransientLoggingFile))
                {
                    header.SetDataLoggingRate(ii, 0, 0, 0, comboSelection);
                }
            }

            // Calibration cells exist only when the logger has digital or 4-20 mA channels, so the
            // reads are skipped otherwise. Pressure channels match neither case.
            if ((header.GetDigitalChannelCount() > 0) || (header.Get420mAChannelCount() > 0))
            {
                valbeLia.HardwareChannelType hardwareChannelType = default(valbeLia.HardwareChannelType);
                for (ii = 0; ii < channelCount; ii++)
                {
                    header.GetHardwareChannelType(ii, out hardwareChannelType);
                    switch (hardwareChannelType)
                    {
                        case valbeLia.HardwareChannelType.Digital:
                            {
                                UInt32 hardwareChannelUnitsPulse;
                                double digitalResult;
                                listViewExStandardModeConfig.GetCellDecimal(cellStandardModeDigitalChannelCal[ii], out digitalResult);
                                // Units per pulse are stored in thousandths, so a cell value of
                                // 0.25 becomes 250; the cast drops any further fraction. The
                                // register cell becomes pulses as value × 1000 ÷ unitsPulse ×
                                // 1000. Example: 12.5 with 250 gives 12500 ÷ 250 = 50, then 50000
                                // pulses. This inverts the display formula in the calibration
                                // group builder: 50000 × 250 ÷ 1000 ÷ 1000 = 12.5.
                                hardwareChannelUnitsPulse = (UInt32)(digitalResult * 1000);
                                header.SetHardwareChannelUnitsPulse(ii, hardwareChannelUnitsPulse);
                                listViewExStandardModeConfig.GetCellDecimal(cellStandardModeTotalizer[ii], out digitalResult);
                                digitalResult *= 1000;
                                digitalResult /= hardwareChannelUnitsPulse;
                                digitalResult *= 1000;
                                long digitalPulseResult = (long)digitalResult;
                                header.SetHardwareChannelMeterPulses(ii, digitalPulseResult);
                            }
                            break;
                        case valbeLia.HardwareChannelType.mA420:
                            {
                                double analogResult;
                                listViewExStandardModeConfig.GetCellDecimal(cellStandardModeChannelCalmAmVEngUnitsLow[ii], out analogResult);
                                // Engineering low and high are stored in thousandths as Int32; for
                                // example, -2.5 becomes -2500 and digits past the third decimal
                                // are dropped by the cast. The raw limits are whole numbers, and
                                // the units and sensor choices are stored as their combo values.
                                Int32 hardwareChannelLowmAmVEngUnits = (Int32)(analogResult * 1000);
                                listViewExStandardModeConfig.GetCellDecimal(cellStandardModeChannelCalmAmVEngUnitsHigh[ii], out analogResult);
                                Int32 hardwareChannelHighmAmVEngUnits = (Int32)(analogResult * 1000);
                                header.SetHardwareChannelmAmVEngUnitsRange(ii, hardwareChannelLowmAmVEngUnits, hardwareChannelHighmAmVEngUnits);
                                listViewExStandardModeConfig.GetCellComboText(cellStandardModeChannelCalmAmVUnits[ii], out sComboText, out comboSelection);
                                header.SetHardwareChannelmAmVEngUnits(ii, (ushort)comboSelection);
                                long analogmARawResult;
                                listViewExStandardModeConfig.GetCellNumber(cellStandardModeChannelCalmAmVRawLow[ii], out analogmARawResult);
                                Int32 hardwareChanneLowmAmVRaw = (Int32)analogmARawResult;
                                listViewExStandardModeConfig.GetCellNumber(cellStandardModeChannelCalmAmVRawHigh[ii], out analogmARawResult);
                                Int32 hardwareChannelHighmAmVRaw = (Int32)analogmARawResult;
                                header.SetHardwareChannelmARawRange(ii, hardwareChanneLowmAmVRaw, hardwareChannelHighmAmVRaw);
                                listViewExStandardModeConfig.GetCellComboText(cellStandardModeChannelSensor[ii], out sComboText, out comboSelection);
                                header.SetHardwareChannelSensor(ii, (byte)comboSelection);
                            }
                            break;
                    }
                }
            }

            // Channel and mode come from the transient row or the standard row, according to file
            // type. A file whose type cannot be read uses the standard row's cells.
            for (ii = 0; ii < recordingCount; ii++)
            {
                if (header.GetFileType(ii, out fileType) && (fileType == valbeLia.FileLoggingTypes.TransientLoggingFile))
                {
                    listViewExStandardModeConfig.GetCellComboText(cellStandardModeTransientFileChannelCombos[ii], out sComboText, out comboSelection);
                }
                else
                {
                    listViewExStandardModeConfig.GetCellComboText(cellStandardModeFileChannelCombos[ii], out sComboText, out comboSelection);
                }
                // A real channel sets the header channel and marks the file Recording. Disabled
                // (-1) keeps the header channel as it was and only sets the Disabled status,
                // matching what the channel combos did to currentRecordingStatus.
                if (comboSelection >= 0)
                {
                    header.SetHardwareChannel(ii, comboSelection);
                    header.SetRecordingStatus(ii, valbeLia.RecordingStatus.Recording);
                }
                else
                {
                    header.SetRecordingStatus(ii, valbeLia.RecordingStatus.Disabled);
                }
                if (header.GetFileType(ii, out fileType) && (fileType == valbeLia.FileLoggingTypes.TransientLoggingFile))
                {
                    // The transient mode is written again here, from the combo. It therefore
                    // agrees with the immediate write the event handler made when the mode
                    // changed.
                    listViewExStandardModeConfig.GetCellComboText(cellStandardModeTransientFileLoggingModeCombos[ii], out sComboText, out comboSelection);
                    header.SetTransientLoggingMode(ii, (valbeLia.TransientLoggingModes)comboSelection);
                    long recordingTime;
                    listViewExStandardModeConfig.GetCellNumber(cellStandardModeTransientFileRecordingDuration[ii], out recordingTime);
                    // The duration cell was created with the range 1 to UInt16.MaxValue, matching
                    // this UInt16 cast. ROC and threshold keep their decimal values unscaled.
                    header.SetTransientDuration(ii, (UInt16)recordingTime);
                    double transientROC;
                    listViewExStandardModeConfig.GetCellDecimal(cellStandardModeTransientFileRecordingROC[ii], out transientROC);
                    header.SetTransientROC(ii, transientROC);
                    double threasholdValue;
                    listViewExStandardModeConfig.GetCellDecimal(cellStandardModeTransientFileRecordingTheshold1[ii], out threasholdValue);
                    header.SetTransientThreshold1(ii, threasholdValue);
                }
                else
                {
                    listViewExStandardModeConfig.GetCellComboText(cellStandardModeFileLoggingModeCombos[ii], out sComboText, out comboSelection);
                    // The logging mode combo's value is cast straight to the enum; its values came
                    // from the header's digital or analogue mode value arrays.
                    header.SetLoggingMode(ii, (valbeLia.LoggingModes)comboSelection);
                }
            }

            // Display rows are rewritten from whatever their combos currently select. This
            // includes a right mode that a right-mode builder set to NONE but that no later edit
            // copied to the header.
            if (header.LoggerHasDisplay())
            {
                for (ii = 0; ii < cellStandardModeDisplay1ChannelCombos.Length; ii++)
                {
                    listViewExStandardModeConfig.GetCellComboText(cellStandardModeDisplay1ChannelCombos[ii], out sComboText, out comboSelection);
                    header.SetDisplayChannelLeft(ii, (byte)comboSelection);
                    listViewExStandardModeConfig.GetCellComboText(cellStandardModeDisplay2ChannelCombos[ii], out sComboText, out comboSelection);
                    header.SetDisplayChannelRight(ii, (byte)comboSelection);
                    listViewExStandardModeConfig.GetCellComboText(cellStandardModeDisplay1ModeCombos[ii], out sComboText, out comboSelection);
                    header.SetDisplayModeLeft(ii, (byte)comboSelection);
                    listViewExStandardModeConfig.GetCellComboText(cellStandardModeDisplay2ModeCombos[ii], out sComboText, out comboSelection);
                    header.SetDisplayModeRight(ii, (byte)comboSelection);
                }
            }
        }

        /// <summary>
        /// Rebuilds the sheet from the header already held.
        /// </summary>
        public void CreateGCRLoggerParametersListStandard(bool isCurrentDownloadHeader)
        {
            CreateGCRLoggerParametersListStandard(header, isCurrentDownloadHeader);
        }

        /// <summary>
        /// Replaces the held header and builds the mode label lists from the header's allowed mode
        /// values. It then clears the list, adds the columns and builds the groups in order. The
        /// transient group is built before the standard files group, and both reload
        /// currentRecordingStatus from the header. channelCount and transientFileNumber are set
        /// before the builders run, since the recording and display groups read them.
        /// </summary>
        public void CreateGCRLoggerParametersListStandard(valbeLia.ValbeLia configHeader, bool isCurrentDownloadHeader)
        {
            Int32 ii;

            header = configHeader;
            loggingModeValuesDigital = header.GetLoggingModeValuesDigital();
            loggingModeValuesAnalogue = header.GetLoggingModeValuesAnalogue();
            loggingModeTransientValues = header.GetLoggingModeValuesTransient();
            loggingModeStringsDigital = new string[loggingModeValuesDigital.Length];

            for (ii = 0; ii < loggingModeValuesDigital.Length; ii++)
            {
                // The cast relies on the header's mode value arrays holding enum values;
                // GetLoggingModeText labels anything unknown as Count.
                loggingModeStringsDigital[ii] = GetLoggingModeText((valbeLia.LoggingModes)loggingModeValuesDigital[ii]);
            }
            loggingModeStringsAnalogue = new string[loggingModeValuesAnalogue.Length];
            for (ii = 0; ii < loggingModeValuesAnalogue.Length; ii++)
            {
                loggingModeStringsAnalogue[ii] = GetLoggingModeText((valbeLia.LoggingModes)loggingModeValuesAnalogue[ii]);
            }
            loggingModeTransientStrings = new string[loggingModeTransientValues.Length];
            for (ii = 0; ii < loggingModeTransientValues.Length; ii++)
            {
                loggingModeTransientStrings[ii] = GetTransientLoggingModeText((valbeLia.TransientLoggingModes)loggingModeTransientValues[ii]);
            }
            listViewExStandardModeConfig.ClearAllItems();
            listViewExStandardModeConfig.GridLines = false;
            // Seven columns: a first column 1 pixel wide, a 150-pixel Parameter column and five
            // 100-pixel Value columns. The row builders place prompts and values across them.
            listViewExStandardModeConfig.Columns.Add("Parameter", 1, HorizontalAlignment.Left);
            listViewExStandardModeConfig.Columns.Add("Parameter", 150, HorizontalAlignment.Left);
            listViewExStandardModeConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewExStandardModeConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewExStandardModeConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewExStandardModeConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewExStandardModeConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);

            channelCount = header.GetLoggerHardwareChannelHeaderCount();
            // The header reports which file index is transient. The recording group uses it to
            // keep that file out of the standard file choice and to read the transient rate.
            header.GetFirstTransientFileNumber(out transientFileNumber);

            CreateStandardModeConfigIdentityGroup(isCurrentDownloadHeader);
            CreateStandardModeConfigRecordingInfoGroup();
            CreateStandardModeConfigChannelCalibrationGroup();
            CreateStandardModeConfigTransientFilesGroup();
            CreateStandardModeConfigFilesGroup();
            if (header.LoggerHasDisplay())
            {
                CreateStandardModeConfigDisplayGroup();
            }
        }

        /// <summary>
        /// Builds the Identity group: a separator with an Upload check excluded from printing, the
        /// editable identity text, a read-only logger clock row and the comment button. The clock
        /// row converts the header's six-part real time into ticks and then into a time string and
        /// a long date string.
        /// </summary>
        private void CreateStandardModeConfigIdentityGroup(bool isCurrentDownloadHeader)
        {
            long cellA;

            ListViewItem subgroupItem1 = listViewExStandardModeConfig.CreateListSeperatorItem(WordFiles.Words.GetText((int)textIndex.Identity), 3);
            listViewExStandardModeConfig.CreateListSeperatorItemSpacers(ref subgroupItem1, 3);
            // The Upload check starts unticked, as do the checks of every group. Only user edits
            // tick them, so an untouched sheet uploads nothing.
            cellStandardModeIdentityCommentUpload = listViewExStandardModeConfig.CreateListSeperatorCheckItem(ref subgroupItem1, WordFiles.Words.GetText((int)textIndex.Upload), false, 1, "Check to upload these parameters");
            listViewExStandardModeConfig.MakeCellPrintable(cellStandardModeIdentityCommentUpload, false);
            System.Windows.Forms.ListViewItem standardMode = listViewExStandardModeConfig.CreateListItem("");
            cellA = listViewExStandardModeConfig.CreateListPromptSubItem(ref standardMode, WordFiles.Words.GetTextPrompt((int)textIndex.Location), 1, "");
            listViewExStandardModeConfig.MakeCellEditable(cellA, false);
            cellStandardModeIdentity = listViewExStandardModeConfig.CreateListFolderSubItem(ref standardMode, header.GetIdentityString(), 64, 4, "");
            System.Windows.Forms.ListViewItem realTimeItem = listViewExStandardModeConfig.CreateListItem("");
            cellA = listViewExStandardModeConfig.CreateListPromptSubItem(ref realTimeItem, WordFiles.Words.GetTextPrompt((int)textIndex.LoggerTime), 1, "");
            listViewExStandardModeConfig.MakeCellEditable(cellA, false);
            Int32[] realTime;
            header.GetRealTime(out realTime);
            long realTimeTicks = timeConvert.TimeCoversions.TimeDateToTicks(realTime[0], realTime[1], realTime[2], realTime[3], realTime[4], realTime[5]);
            string systemDate;
            timeConvert.TimeCoversions.TicksToLongDateString(realTimeTicks, out systemDate);
            string systemTime;
            timeConvert.TimeCoversions.TicksToTimeString(realTimeTicks, out systemTime, true, false, true);
            cellA = listViewExStandardModeConfig.CreateListSubItem(ref realTimeItem, systemTime);
            cellA = listViewExStandardModeConfig.CreateListSubItem(ref realTimeItem, systemDate);
            Int64 realTimeError = header.GetRealTimeError();
            // The clock error is shown only for the header just downloaded, and only when it
            // reaches 300 in either direction. An error of -300 or 412 adds the ErrorSecs prompt
            // and the number; 299 or -12 adds nothing.
            if (isCurrentDownloadHeader == true)
            {
                if ((realTimeError >= 300) ||
                    (realTimeError <= -300))
                {
                    cellA = listViewExStandardModeConfig.CreateListSubItem(ref realTimeItem, WordFiles.Words.GetTextPrompt((int)textIndex.ErrorSecs));
                    cellA = listViewExStandardModeConfig.CreateListSubItem(ref realTimeItem, realTimeError.ToString());
                }
            }

            System.Windows.Forms.ListViewItem scratchPadItem = listViewExStandardModeConfig.CreateListItem("");
            cellA = listViewExStandardModeConfig.CreateListPromptSubItem(ref scratchPadItem, WordFiles.Words.GetTextPrompt((int)textIndex.LoggerComment), 1, "");
            listViewExStandardModeConfig.MakeCellEditable(cellA, false);
            string scratchPadString;
            scratchPadString = header.GetScratchPadString();
            scratchPadString = header.CreateScratchPadDisplayString(scratchPadString);
            // The button shows the header's display form of the comment, not the raw text. The
            // event handler rewrites it the same way after an edit.
            cellStandardModeScratchPadButton = listViewExStandardModeConfig.CreateListButtonSubItem(ref scratchPadItem, scratchPadString, 5, "");
            // An empty item separates this group from the next; every group builder ends with one.
            listViewExStandardModeConfig.CreateListItem("");
        }

        /// <summary>
        /// Builds the shared recording configuration rows. The sheet has one start, stop, memory
        /// and rate row for all files, so one file is chosen to seed them. Among non-transient
        /// files, the first Waiting file wins, then the first Recording file, then the first
        /// Stopped file, else file 0.
        /// </summary>
        private void CreateStandardModeConfigRecordingInfoGroup()
        {
            long celll;
            ListViewItem subgroupItem1 = listViewExStandardModeConfig.CreateListSeperatorItem(WordFiles.Words.GetText((int)textIndex.RecordingsConfiguration), 3);
            listViewExStandardModeConfig.CreateListSeperatorItemSpacers(ref subgroupItem1, 3);
            cellStandardModeRecordingInfoUpload = listViewExStandardModeConfig.CreateListSeperatorCheckItem(ref subgroupItem1, WordFiles.Words.GetText((int)textIndex.Upload), false, 1, "Check to upload these parameters");
            listViewExStandardModeConfig.MakeCellPrintable(cellStandardModeRecordingInfoUpload, false);

            Int32 ii;
            Int32 lockedFileNumber = -1;
            Int32 staticFileNumber = -1;
            Int32 dynamicFileNumber = -1;

            Int32 fileNumber = 0;
            Int32 recordingFileNumber = 0;
            Int32 numberFiles;
            valbeLia.RecordingStatus recordingStatus = default(valbeLia.RecordingStatus);
            numberFiles = header.GetLoggerDataHeaderCount();
            for (ii = 0; ii < numberFiles; ii++)
            {
                // Skips the transient file, files whose status cannot be read and disabled files.
                // Only the first file of each status is kept; later ones reach continue.
                if (header.GetRecordingStatus(ii, out recordingStatus) && (ii != transientFileNumber))
                {
                    switch (recordingStatus)
                    {
                        case valbeLia.RecordingStatus.Disabled:
                            // Disabled files are never chosen.
                            continue;

                        case valbeLia.RecordingStatus.Stopped:
                            if (lockedFileNumber != -1)
                            {
                                continue;
                            }
                            lockedFileNumber = ii;
                            continue;
                        case valbeLia.RecordingStatus.Recording:
                            if (staticFileNumber != -1)
                            {
                                continue;
                            }
                            staticFileNumber = ii;
                            continue;
                        case valbeLia.RecordingStatus.Waiting:
                            break;
                        default:
                            continue;
                    }
                    if (dynamicFileNumber == -1)
                    {
                        dynamicFileNumber = ii;
                    }
                }
            }
            // Later assignments override earlier ones, which gives the priority Waiting over
            // Recording over Stopped. Example: file 0 Stopped, file 1 Recording and file 2 Waiting
            // gives 2; without file 2 it gives 1; with only Disabled files it stays 0.
            fileNumber = 0;
            if (lockedFileNumber >= 0)
            {
                fileNumber = lockedFileNumber;
            }
            if (staticFileNumber >= 0)
            {
                fileNumber = staticFileNumber;
            }
            if (dynamicFileNumber >= 0)
            {
                fileNumber = dynamicFileNumber;
            }

            // The standard logging rate row keeps this non-transient choice. Start, stop, stop
            // enable and memory switch to the transient file when it is Waiting or Recording.
            // Example: with the choice above and transient file 3 Waiting, the times come from
            // file 3 and the logging rate from file 2.
            recordingFileNumber = fileNumber;
            if (header.GetRecordingStatus(transientFileNumber, out recordingStatus))
            {
                switch (recordingStatus)
                {
                    case valbeLia.RecordingStatus.Waiting:
                    case valbeLia.RecordingStatus.Recording:
                        fileNumber = transientFileNumber;
                        break;
                    default:
                        break;
                }
            }

            Int32[] tempStartTime;
            header.GetRecordStartTime(fileNumber, out tempStartTime);
            System.Windows.Forms.ListViewItem startTimeItem = listViewExStandardModeConfig.CreateListItem("");
            celll = listViewExStandardModeConfig.CreateListPromptSubItem(ref startTimeItem, WordFiles.Words.GetTextPrompt((int)textIndex.StartTime), 1, "");
            listViewExStandardModeConfig.MakeCellEditable(celll, false);
            // Both time and date cells take three consecutive elements of the header's six-element
            // array: 0 to 2 for the time and 3 to 5 for the date.
            cellStandardModeRecordingStartTime = listViewExStandardModeConfig.CreateListTimeSubItem(ref startTimeItem, tempStartTime[0], tempStartTime[1], tempStartTime[2], "Enter Main Recording Start Record Time");
            cellStandardModeRecordingStartDate = listViewExStandardModeConfig.CreateListDateSubItem(ref startTimeItem, tempStartTime[3], tempStartTime[4], tempStartTime[5], "Enter Main Recording Start Record Date");

            Int32[] tempStopTime;
            header.GetRecordStopTime(fileNumber, out tempStopTime);
            System.Windows.Forms.ListViewItem stopTimeItem = listViewExStandardModeConfig.CreateListItem("");
            celll = listViewExStandardModeConfig.CreateListPromptSubItem(ref stopTimeItem, WordFiles.Words.GetTextPrompt((int)textIndex.StopTime), 1, "");
            listViewExStandardModeConfig.MakeCellEditable(celll, false);
            cellStandardModeRecordingStopTime = listViewExStandardModeConfig.CreateListTimeSubItem(ref stopTimeItem, tempStopTime[0], tempStopTime[1], tempStopTime[2], "Enter Main Recording Stop Time");
            cellStandardModeRecordingStopDate = listViewExStandardModeConfig.CreateListDateSubItem(ref stopTimeItem, tempStopTime[3], tempStopTime[4], tempStopTime[5], "Enter Main Recording Stop Date");

            bool stopEnabled;
            header.GetStopEnabled(fileNumber, out stopEnabled);
            cellStandardModeRecordingStopEnable = listViewExStandardModeConfig.CreateListCheckItem(ref stopTimeItem, WordFiles.Words.GetText((int)textIndex.Enabled), stopEnabled);

            System.Windows.Forms.ListViewItem transientRecordingLoggingRateItem = listViewExStandardModeConfig.CreateListItem("");
            celll = listViewExStandardModeConfig.CreateListPromptSubItem(ref transientRecordingLoggingRateItem, WordFiles.Words.GetTextPrompt((int)textIndex.TransientLoggingRate), 1, "");
            listViewExStandardModeConfig.MakeCellEditable(celll, false);

            Int32[] tempLoggingRate;
            // The transient rate is element 3 of the transient file's rate array. The combo offers
            // four fixed values with matching labels.
            header.GetDataLoggingRate(transientFileNumber, out tempLoggingRate);

            string[] dataLoggingStrings = new string[4];
            dataLoggingStrings[0] = WordFiles.Words.GetTextDD((int)textIndex.d1mSecd2Hz, 100, 10);
            dataLoggingStrings[1] = WordFiles.Words.GetTextDD((int)textIndex.d1mSecd2Hz, 50, 20);
            dataLoggingStrings[2] = WordFiles.Words.GetTextDD((int)textIndex.d1mSecd2Hz, 10, 100);
            dataLoggingStrings[3] = WordFiles.Words.GetTextDD((int)textIndex.d1mSecd2KHz, 1, 1);

            Int32[] dataLoggingValues = new Int32[] { 100, 50, 10, 1 };

            Int32 transientDataLoggingRateIndex = tempLoggingRate[3];

            Int32 transientDataRateValue = 0;
            // If the stored rate equals a fixed value, the lists are used as they are. Otherwise
            // transientDataRateValue stays 0, and the branch below appends a fifth entry holding
            // the stored value so the combo can still select it.
            for (ii = 0; ii < dataLoggingValues.Length; ii++)
            {
                if (dataLoggingValues[ii] == transientDataLoggingRateIndex)
                {
                    transientDataRateValue = transientDataLoggingRateIndex;
                }
            }

            Int32[] tempDataLoggingValues;
            string[] tempDataLoggingStrings;

            if (transientDataRateValue <= 0)
            {
                tempDataLoggingValues = new Int32[dataLoggingValues.Length + 1];
                tempDataLoggingStrings = new string[dataLoggingValues.Length + 1];
                for (ii = 0; ii < dataLoggingValues.Length; ii++)
                {
                    tempDataLoggingValues[ii] = dataLoggingValues[ii];
                    tempDataLoggingStrings[ii] = dataLoggingStrings[ii];
                }
                tempDataLoggingValues[tempDataLoggingValues.Length - 1] = transientDataLoggingRateIndex;

                transientDataRateValue = transientDataLoggingRateIndex;

                // Label for an appended rate, using integer division: 3600 or more is shown in
                // hours, 60 or more in minutes, otherwise in seconds. For example, 7200 shows 2
                // hours, 90 shows 1 minute and 30 shows 30 seconds.
                if (transientDataRateValue >= 3600)
                {
                    tempDataLoggingStrings[tempDataLoggingValues.Length - 1] = WordFiles.Words.GetTextD((int)textIndex.dHours, transientDataRateValue / 3600);
                }
                else if (transientDataRateValue >= 60)
                {
                    tempDataLoggingStrings[tempDataLoggingValues.Length - 1] = WordFiles.Words.GetTextD((int)textIndex.dMinutes, transientDataRateValue / 60);
                }
                else
                {
                    tempDataLoggingStrings[tempDataLoggingValues.Length - 1] = WordFiles.Words.GetTextD((int)textIndex.dSeconds, transientDataRateValue);
                }
            }
            else
            {
                tempDataLoggingValues = dataLoggingValues;
                tempDataLoggingStrings = dataLoggingStrings;
            }

            // The selection passed is a value, not an index: either the matched fixed value or the
            // appended stored value.
            cellStandardModeTransientRecordingLoggingRate = listViewExStandardModeConfig.CreateListComboSubItem(ref transientRecordingLoggingRateItem, tempDataLoggingStrings, tempDataLoggingValues, transientDataRateValue, "Select Main Recording Sample Rate");

            System.Windows.Forms.ListViewItem loggingRateItem = listViewExStandardModeConfig.CreateListItem("");
            celll = listViewExStandardModeConfig.CreateListPromptSubItem(ref loggingRateItem, WordFiles.Words.GetTextPrompt((int)textIndex.LoggingRate), 1, "");
            listViewExStandardModeConfig.MakeCellEditable(celll, false);

            Int32[] tempChannelLoggingRate;
            // The standard rate row shows hours, minutes and seconds from the chosen non-transient
            // file; element 3 is not shown here.
            header.GetDataLoggingRate(recordingFileNumber, out tempChannelLoggingRate);
            cellStandardModeRecordingLoggingRate = listViewExStandardModeConfig.CreateListTimeSubItem(ref loggingRateItem, tempChannelLoggingRate[0], tempChannelLoggingRate[1], tempChannelLoggingRate[2], "Enter Main Recording Stop Time");

            System.Windows.Forms.ListViewItem recordingMemoryItem = listViewExStandardModeConfig.CreateListItem("");
            celll = listViewExStandardModeConfig.CreateListPromptSubItem(ref recordingMemoryItem, WordFiles.Words.GetTextPrompt((int)textIndex.MemoryMode), 1, "");
            listViewExStandardModeConfig.MakeCellEditable(celll, false);
            string[] recordingMemVStrings = new string[] { WordFiles.Words.GetText((int)textIndex.Cyclic), WordFiles.Words.GetText((int)textIndex.Block) };
            // The values are the string array's lower and upper bounds, so Cyclic is 0 and Block
            // is 1. A non-cyclic file selects 1. The event handler and
            // UpdateGCRHeaderFromStandardList both rely on this 0/1 meaning.
            Int32[] recordingMemVValues = new Int32[] { (int)recordingMemVStrings.GetLowerBound(0), (int)recordingMemVStrings.GetUpperBound(0) };
            bool cyclic;
            header.GetIsCyclic(fileNumber, out cyclic);
            cellStandardModeRecordingMemory = listViewExStandardModeConfig.CreateListComboSubItem(ref recordingMemoryItem, recordingMemVStrings, recordingMemVValues, (cyclic == false) ? (Int32)recordingMemVValues.GetUpperBound(0) : (Int32)recordingMemVValues.GetLowerBound(0), "Select Main Recording Memory Type");            
            listViewExStandardModeConfig.CreateListItem("");
        }

        /// <summary>
        /// Builds calibration rows for digital and 4-20 mA channels only. Pressure channels get no
        /// rows, and their handle entries stay -1. The digital arrays are allocated and set to -1
        /// before the channel-type test, so the event handler can index them by channel even when
        /// the whole group is left out.
        /// </summary>
        private void CreateStandardModeConfigChannelCalibrationGroup()
        {
            const double analogueEngUnitsLow = -10000.0;
            const double analogueEngUnitsHigh = 10000.0;

            channelCount = header.GetLoggerHardwareChannelHeaderCount();
                        
            cellStandardModeDigitalChannelCal = new long[channelCount];
            cellStandardModeTotalizer = new long[channelCount];

            long cell;

            Int32 ii;
            for (ii = 0; ii < channelCount; ii++ )
            {
                cellStandardModeDigitalChannelCal[ii] = -1;
                cellStandardModeTotalizer[ii] = -1;
            }

            string channelString;

            // The group, its Upload check and the analogue arrays exist only inside this test.
            // Elsewhere, the event handler's null checks and the matching tests in the header
            // update and the upload depend on it.
            if ((header.GetDigitalChannelCount() > 0) || (header.Get420mAChannelCount() > 0))
            {
                System.Windows.Forms.ListViewItem subgroupItem2 = listViewExStandardModeConfig.CreateListSeperatorItem(WordFiles.Words.GetText((int)textIndex.Calibration), 3);
                listViewExStandardModeConfig.CreateListSeperatorItemSpacers(ref subgroupItem2, 3);
                cellStandardModeChannelUpload = listViewExStandardModeConfig.CreateListSeperatorCheckItem(ref subgroupItem2, WordFiles.Words.GetText((int)textIndex.Upload), false, 1, "Check to upload these parameters");
                listViewExStandardModeConfig.MakeCellPrintable(cellStandardModeChannelUpload, false);

                channelCount = header.GetLoggerHardwareChannelHeaderCount();
                cellStandardModeDigitalChannelCal = new long[channelCount];
                cellStandardModeTotalizer = new long[channelCount];
                cellStandardModeChannelCalmAmVEngUnitsLow = new long[channelCount];
                cellStandardModeChannelCalmAmVEngUnitsHigh = new long[channelCount];
                cellStandardModeChannelSensor = new long[channelCount];
                cellStandardModeChannelCalmAmVRawLow = new long[channelCount];
                cellStandardModeChannelCalmAmVRawHigh = new long[channelCount];
                cellStandardModeChannelCalmAmVUnits = new long[channelCount];

                Int32 sensorCount;
                string[] sensorTypeNameCombo;
                Int32[] sensorTypeNameValue;
                UnitStore.Units.sensorTypeStruct sensorTypeIn = new UnitStore.Units.sensorTypeStruct();
                
                // The sensor combo lists every sensor type from the shared units store, labelled
                // by name with the type code as value. The header's sensor byte therefore selects
                // by code.
                sensorCount = UnitStore.Units.GetInstance().GetSensorTypeCount();
                sensorTypeNameCombo = new string[sensorCount];
                sensorTypeNameValue = new Int32[sensorCount];

                for (ii = 0; ii < sensorCount; ii++)
                {
                    UnitStore.Units.GetInstance().GetSensorType(ii, out sensorTypeIn);
                    sensorTypeNameCombo[ii] = sensorTypeIn.sensorTypeName;
                    sensorTypeNameValue[ii] = sensorTypeIn.sensorTypeCode;
                }

                valbeLia.HardwareChannelType hardwareChannelType = default(valbeLia.HardwareChannelType);
                Int32 channel;
                byte hardwareChannelSensor;
                double digitalResult;
                double analogResult;

                for (channel = 0; channel < channelCount; channel++)
                {
                    // Every handle is reset to -1 before the type switch, so only the cells built
                    // for this channel's type get real handles.
                    header.GetHardwareChannelType(channel, out hardwareChannelType);
                    cellStandardModeDigitalChannelCal[channel] = -1;
                    cellStandardModeTotalizer[channel] = -1;
                    cellStandardModeChannelCalmAmVEngUnitsLow[channel] = -1;
                    cellStandardModeChannelCalmAmVEngUnitsHigh[channel] = -1;
                    cellStandardModeChannelSensor[channel] = -1;
                    cellStandardModeChannelCalmAmVRawLow[channel] = -1;
                    cellStandardModeChannelCalmAmVRawHigh[channel] = -1;
                    cellStandardModeChannelCalmAmVUnits[channel] = -1;

                    header.GetHardwareChannelSensor(channel, out hardwareChannelSensor);
                    switch (hardwareChannelType)
                    {
                        case valbeLia.HardwareChannelType.Digital:
                            channelString = WordFiles.Words.GetTextD((int)textIndex.Channeld, channel+1);
                            channelString += " - ";
                            channelString += WordFiles.Words.GetTextPrompt((int)textIndex.Digital);
                            System.Windows.Forms.ListViewItem firstDigital = listViewExStandardModeConfig.CreateListItem("");
                            cell = listViewExStandardModeConfig.CreateListPromptSubItem(ref firstDigital, channelString, 1, "");
                            listViewExStandardModeConfig.MakeCellEditable(cell, false);
                            // On digital rows the sensor combo is read-only; on 4-20 mA rows it
                            // stays editable.
                            cellStandardModeChannelSensor[channel] = listViewExStandardModeConfig.CreateListComboSubItem(ref firstDigital, sensorTypeNameCombo, sensorTypeNameValue, (Int32)hardwareChannelSensor);
                            listViewExStandardModeConfig.MakeCellEditable(cellStandardModeChannelSensor[channel], false);
                            
                            double digitalEngUnitsLow = analogueEngUnitsLow;
                            double digitalEngUnitsHigh = analogueEngUnitsHigh;

                            UInt32 hardwareChannelUnitsPulse;
                            header.GetHardwareChannelUnitsPulse(channel, out hardwareChannelUnitsPulse);
                            // Stored units per pulse are thousandths, so 250 is shown as 0.25. The
                            // editable range is -10000 to 10000, the same limits used for the
                            // analogue engineering units.
                            digitalResult = hardwareChannelUnitsPulse;
                            digitalResult /= 1000;
                            cell = listViewExStandardModeConfig.CreateListSubItem(ref firstDigital, WordFiles.Words.GetTextPrompt((int)textIndex.Litrespulse));
                            cellStandardModeDigitalChannelCal[channel] = listViewExStandardModeConfig.CreateListDecimalSubItem(ref firstDigital, digitalResult, digitalEngUnitsLow, digitalEngUnitsHigh, "", 1, "");
                            cell = listViewExStandardModeConfig.CreateListSubItem(ref firstDigital, WordFiles.Words.GetTextPrompt((int)textIndex.Register), 1);
                            long hardwareMeterPulses = 0;
                            header.GetHardwareChannelMeterPulses(channel, out hardwareMeterPulses);
                            // The register shown is meter pulses × units per pulse ÷ 1000 ÷ 1000;
                            // for example, 50000 pulses at 250 give 12.5.
                            // UpdateGCRHeaderFromStandardList applies the inverse.
                            digitalResult = hardwareMeterPulses;
                            digitalResult *= hardwareChannelUnitsPulse;
                            digitalResult /= 1000;
                            digitalResult /= 1000;
                            // The register cell accepts 0 to 999999999 and is formatted with nine
                            // integer and four decimal digits.
                            cellStandardModeTotalizer[channel] = listViewExStandardModeConfig.CreateListDecimalSubItem(ref firstDigital, digitalResult, 0.0, 999999999.0, "000000000.0000", 1, "");
                            listViewExStandardModeConfig.UpdateCellDecimalColor(cellStandardModeTotalizer[channel], Color.Black, Color.Red);
                            break;
                        case valbeLia.HardwareChannelType.mA420:
                            double analogEngUnitsLow = analogueEngUnitsLow;
                            double analogEngUnitsHigh = analogueEngUnitsHigh;
                            channelString = WordFiles.Words.GetTextD((int)textIndex.Channeld, channel+1);
                            channelString += " - ";
                            channelString += WordFiles.Words.GetTextPrompt((int)textIndex.mA420);
                            System.Windows.Forms.ListViewItem firstAnalog = listViewExStandardModeConfig.CreateListItem("");
                            cell = listViewExStandardModeConfig.CreateListPromptSubItem(ref firstAnalog, channelString, 1, "");
                            listViewExStandardModeConfig.MakeCellEditable(cell, false);
                            cellStandardModeChannelSensor[channel] = listViewExStandardModeConfig.CreateListComboSubItem(ref firstAnalog, sensorTypeNameCombo, sensorTypeNameValue, (Int32)hardwareChannelSensor);

                            Int32 hardwareChanneLowmAmVRaw;
                            Int32 hardwareChannelHighmAmVRaw;
                            // First 4-20 mA row: sensor combo and raw low and high as whole
                            // numbers, limited to -10000 to 10000.
                            header.GetHardwareChannelmARawRange(channel, out hardwareChanneLowmAmVRaw, out hardwareChannelHighmAmVRaw);

                            cell = listViewExStandardModeConfig.CreateListSubItem(ref firstAnalog, WordFiles.Words.GetTextPrompt((int)textIndex.mAmVLow));
                            cellStandardModeChannelCalmAmVRawLow[channel] = listViewExStandardModeConfig.CreateListNumericSubItem(ref firstAnalog, hardwareChanneLowmAmVRaw, (Int64)analogEngUnitsLow, (Int64)analogEngUnitsHigh, "", 1, "");

                            cell = listViewExStandardModeConfig.CreateListSubItem(ref firstAnalog, WordFiles.Words.GetTextPrompt((int)textIndex.mAmVHigh));
                            cellStandardModeChannelCalmAmVRawHigh[channel] = listViewExStandardModeConfig.CreateListNumericSubItem(ref firstAnalog, hardwareChannelHighmAmVRaw, (Int64)analogEngUnitsLow, (Int64)analogEngUnitsHigh, "", 1, "");

                            // Second 4-20 mA row: a blank prompt, a prompt cell whose handle is
                            // kept as the units cell, and the engineering low and high. These show
                            // the stored value ÷ 1000 with three decimals, so 2500 shows 2.500.
                            System.Windows.Forms.ListViewItem firstmAmVCalibration = listViewExStandardModeConfig.CreateListItem("");
                            cell = listViewExStandardModeConfig.CreateListPromptSubItem(ref firstmAmVCalibration, "", 1, "");
                            listViewExStandardModeConfig.MakeCellEditable(cell, false);

                            cellStandardModeChannelCalmAmVUnits[channel] = listViewExStandardModeConfig.CreateListPromptSubItem(ref firstmAmVCalibration, "units combo", 1, "");

                            Int32 hardwareChanneLowmAmVEngUnits;
                            Int32 hardwareChannelHighmAmVEngUnits;
                            header.GetHardwareChannelmAmVEngUnitsRange(channel, out hardwareChanneLowmAmVEngUnits, out hardwareChannelHighmAmVEngUnits);
                            ushort analogEngUnits = 0;
                            header.GetHardwareChannelmAmVEngUnits(channel, out analogEngUnits);
                            analogResult = hardwareChanneLowmAmVEngUnits;
                            analogResult /= 1000;
                            cell = listViewExStandardModeConfig.CreateListSubItem(ref firstmAmVCalibration, WordFiles.Words.GetTextPrompt((int)textIndex.Low));
                            cellStandardModeChannelCalmAmVEngUnitsLow[channel] = listViewExStandardModeConfig.CreateListDecimalSubItem(ref firstmAmVCalibration, analogResult, analogEngUnitsLow, analogEngUnitsHigh, "0.000", 1, "");
                            analogResult = hardwareChannelHighmAmVEngUnits;
                            analogResult /= 1000;
                            cell = listViewExStandardModeConfig.CreateListSubItem(ref firstmAmVCalibration, WordFiles.Words.GetTextPrompt((int)textIndex.High));
                            cellStandardModeChannelCalmAmVEngUnitsHigh[channel] = listViewExStandardModeConfig.CreateListDecimalSubItem(ref firstmAmVCalibration, analogResult, analogEngUnitsLow, analogEngUnitsHigh, "0.000", 1, "");

                            break;
                    }
                }
                listViewExStandardModeConfig.CreateListItem("");
            }
        }

        /// <summary>
        /// Builds the Recordings group for non-transient files, one row per file with a channel
        /// combo, a logging mode combo and a state button. The channel list holds every channel,
        /// labelled with its type, plus a final Disabled entry valued -1, so it has channelCount +
        /// 1 entries.
        /// </summary>
        private void CreateStandardModeConfigFilesGroup()
        {
            long cell;

            Int32 fileCount;
            fileCount = header.GetLoggerDataHeaderCount();
            // Reloads currentRecordingStatus from the header, replacing the array the transient
            // group built just before.
            currentRecordingStatus = new valbeLia.RecordingStatus[fileCount];
            Int32 ii;
            for (ii = 0; ii < fileCount; ii++)
            {
                header.GetRecordingStatus(ii, out currentRecordingStatus[ii]);
            }

            System.Windows.Forms.ListViewItem subgroupItem3 = listViewExStandardModeConfig.CreateListSeperatorItem(WordFiles.Words.GetText((int)textIndex.Recordings), 3);
            listViewExStandardModeConfig.CreateListSeperatorItemSpacers(ref subgroupItem3, 3);
            cellStandardModeFilesUpload = listViewExStandardModeConfig.CreateListSeperatorCheckItem(ref subgroupItem3, WordFiles.Words.GetText((int)textIndex.Upload), false, 1, "Check to upload these parameters");
            listViewExStandardModeConfig.MakeCellPrintable(cellStandardModeFilesUpload, false);

            channelCount = header.GetLoggerHardwareChannelHeaderCount();

            valbeLia.RecordingStatus recordingStatus = default(valbeLia.RecordingStatus);
            System.Windows.Forms.ListViewItem channelItem;
            string channelString;
            string[] fileChannelNameCombo = new string[channelCount + 1];
            Int32[] fileChannelNameValue = new Int32[channelCount + 1];
            cellStandardModeFileLoggingModeCombos = new long[header.GetLoggerDataHeaderCount()];
            Int32 channel;
            valbeLia.HardwareChannelType hardwareChannelType = default(valbeLia.HardwareChannelType);

            for (channel = 0; channel < channelCount; channel++)
            {
                header.GetHardwareChannelType(channel, out hardwareChannelType);
                fileChannelNameCombo[channel] = WordFiles.Words.GetTextD((int)textIndex.Channeld, channel+1);
                fileChannelNameCombo[channel] += "   -   ";
                switch (hardwareChannelType)
                {
                    case valbeLia.HardwareChannelType.mA420:
                        fileChannelNameCombo[channel] += WordFiles.Words.GetText((int)textIndex.mA420);
                        break;
                    case valbeLia.HardwareChannelType.Pressure:
                        fileChannelNameCombo[channel] += WordFiles.Words.GetText((int)textIndex.Analogue);
                        break;
                    case valbeLia.HardwareChannelType.Digital:
                        fileChannelNameCombo[channel] += WordFiles.Words.GetText((int)textIndex.Digital);
                        break;
                }
                fileChannelNameValue[channel] = channel;
            }
            // After the loop, channel equals channelCount, so Disabled lands in the extra last
            // slot.
            fileChannelNameCombo[channel] = WordFiles.Words.GetText((int)textIndex.Disabled);
            fileChannelNameValue[channel] = -1;

            cellStandardModeFileChannelCombos = new long[fileCount];
            cellStandardModeFileRecordingStateButton = new long[fileCount];

            byte hardwareChannel;
            Int32 combo;
            valbeLia.LoggingModes loggingMode = default(valbeLia.LoggingModes);
            valbeLia.FileLoggingTypes fileType = default(valbeLia.FileLoggingTypes);

            // Every slot starts at -1; only files that are not of transient type, and whose type
            // can be read, get real handles.
            for (ii = 0; ii < fileCount; ii++)
            {
                cellStandardModeFileChannelCombos[ii] = -1;
                cellStandardModeFileLoggingModeCombos[ii] = -1;
                cellStandardModeFileRecordingStateButton[ii] = -1;
                if (header.GetFileType(ii, out fileType) && (fileType != valbeLia.FileLoggingTypes.TransientLoggingFile))
                {
                    channelString = WordFiles.Words.GetTextDPrompt((int)textIndex.Filed, ii+1);
                    channelItem = listViewExStandardModeConfig.CreateListItem("");
                    cell = listViewExStandardModeConfig.CreateListPromptSubItem(ref channelItem, channelString, 1, "");
                    listViewExStandardModeConfig.MakeCellEditable(cell, false);
                    header.GetRecordingStatus(ii, out recordingStatus);
                    header.GetHardwareChannel(ii, out hardwareChannel);
                    // A disabled file shows Disabled (-1) although the header still holds a
                    // channel number. The logging mode list is still chosen by that stored
                    // channel's type.
                    combo = hardwareChannel;

                    if (recordingStatus == valbeLia.RecordingStatus.Disabled)
                    {
                        combo = -1;
                    }
                    cellStandardModeFileChannelCombos[ii] = listViewExStandardModeConfig.CreateListComboSubItem(ref channelItem, fileChannelNameCombo, fileChannelNameValue, combo, 2, "Select Main Recording Memory Type");
                    header.GetLoggingModeForLoggerConfiguration(ii, out loggingMode);
                    header.GetHardwareChannelType(hardwareChannel, out hardwareChannelType);
                    // Pressure and 4-20 mA channels get the analogue modes; digital and any other
                    // type get the digital modes. The selection is the header's stored mode value.
                    switch (hardwareChannelType)
                    {
                        default:
                        case valbeLia.HardwareChannelType.Digital:
                            cellStandardModeFileLoggingModeCombos[ii] = listViewExStandardModeConfig.CreateListComboSubItem(ref channelItem, loggingModeStringsDigital, loggingModeValuesDigital, (int)loggingMode, 1, "Select Logging Mode");
                            break;
                        case valbeLia.HardwareChannelType.mA420:
                        case valbeLia.HardwareChannelType.Pressure:
                            cellStandardModeFileLoggingModeCombos[ii] = listViewExStandardModeConfig.CreateListComboSubItem(ref channelItem, loggingModeStringsAnalogue, loggingModeValuesAnalogue, (int)loggingMode, 1, "Select Logging Mode");
                            break;
                    }

                    long cellText = listViewExStandardModeConfig.CreateListPromptSubItem(ref channelItem, "", 1, "");
                    listViewExStandardModeConfig.MakeCellEditable(cellText, false);
                    cellStandardModeFileRecordingStateButton[ii] = listViewExStandardModeConfig.CreateListButtonSubItem(ref channelItem, "", 1, "");
                }
            }
            // The state button texts are filled only after all rows exist, because they are
            // written by handle.
            UpdateFileRecordingStates();
            listViewExStandardModeConfig.CreateListItem("");
        }

        /// <summary>
        /// Builds the transient recordings group for files of transient type. Only pressure
        /// channels can be chosen: they are counted first to size the channel list, then listed
        /// with their channel index as value, followed by Disabled (-1). Each transient file gets
        /// three rows: channel, mode and state button; duration and ROC; threshold.
        /// </summary>
        private void CreateStandardModeConfigTransientFilesGroup()
        {
            long cell;

            Int32 fileCount;
            fileCount = header.GetLoggerDataHeaderCount();
            currentRecordingStatus = new valbeLia.RecordingStatus[fileCount];
            Int32 ii;
            for (ii = 0; ii < fileCount; ii++)
            {
                header.GetRecordingStatus(ii, out currentRecordingStatus[ii]);
            }

            System.Windows.Forms.ListViewItem subgroupItem3 = listViewExStandardModeConfig.CreateListSeperatorItem(WordFiles.Words.GetText((int)textIndex.TransientRecordings), 3);
            listViewExStandardModeConfig.CreateListSeperatorItemSpacers(ref subgroupItem3, 3);
            cellStandardModeTransientFilesUpload = listViewExStandardModeConfig.CreateListSeperatorCheckItem(ref subgroupItem3, WordFiles.Words.GetText((int)textIndex.Upload), false, 1, "Check to upload these parameters");
            listViewExStandardModeConfig.MakeCellPrintable(cellStandardModeTransientFilesUpload, false);

            channelCount = header.GetLoggerHardwareChannelHeaderCount();

            // A local counter of pressure channels that hides the field of the same name within
            // this method. Example: channels Digital, Pressure, Pressure give 2 and a three-entry
            // list of Channel 2 (value 1), Channel 3 (value 2) and Disabled.
            Int32 transientFileNumber = 0;
            valbeLia.HardwareChannelType hardwareChannelType = default(valbeLia.HardwareChannelType);
            for (Int32 transientNumber = 0; transientNumber < channelCount; transientNumber++)
            {
                header.GetHardwareChannelType(transientNumber, out hardwareChannelType);
                switch (hardwareChannelType)
                {
                    case valbeLia.HardwareChannelType.Digital:
                        break;
                    case valbeLia.HardwareChannelType.mA420:
                        break;
                    case valbeLia.HardwareChannelType.Pressure:
                        transientFileNumber++;
                        break;
                }
            }

            valbeLia.RecordingStatus recordingStatus = default(valbeLia.RecordingStatus);
            System.Windows.Forms.ListViewItem channelItem;
            string channelString;
            string[] fileChannelNameCombo = new string[transientFileNumber + 1];
            Int32[] fileChannelNameValue = new Int32[transientFileNumber + 1];
            // Sized to the data header count, like the other transient arrays, so it can be
            // indexed by file number.
            cellStandardModeTransientFileLoggingModeCombos = new long[header.GetLoggerDataHeaderCount()];
            Int32 channel;
            Int32 transientFileCount = 0;
            for (channel = 0; channel < channelCount; channel++)
            {
                header.GetHardwareChannelType(channel, out hardwareChannelType);

                switch (hardwareChannelType)
                {
                    case valbeLia.HardwareChannelType.Digital:
                        continue;
                    case valbeLia.HardwareChannelType.mA420:
                        continue;
                    case valbeLia.HardwareChannelType.Pressure:
                        break;
                }

                fileChannelNameCombo[transientFileCount] = WordFiles.Words.GetTextD((int)textIndex.Channeld, channel+1);
                fileChannelNameCombo[transientFileCount] += "   -   ";
                switch (hardwareChannelType)
                {
                    case valbeLia.HardwareChannelType.Digital:
                        continue;
                    case valbeLia.HardwareChannelType.mA420:
                        continue;
                    case valbeLia.HardwareChannelType.Pressure:
                        fileChannelNameCombo[transientFileCount] += WordFiles.Words.GetText((int)textIndex.Analogue);
                        fileChannelNameValue[transientFileCount] = channel;
                        transientFileCount++;
                        break;
                }
            }
            // transientFileCount equals the number of pressure channels here, so Disabled fills
            // the last slot of the array sized count + 1.
            fileChannelNameCombo[transientFileCount] = WordFiles.Words.GetText((int)textIndex.Disabled);
            fileChannelNameValue[transientFileCount] = -1;

            cellStandardModeTransientFileChannelCombos = new long[fileCount];
            cellStandardModeTransientFileRecordingStateButton = new long[fileCount];
            cellStandardModeTransientFileRecordingDurationPrompt = new long[fileCount];
            cellStandardModeTransientFileRecordingDuration = new long[fileCount];
            cellStandardModeTransientFileRecordingROCPrompt = new long[fileCount];
            cellStandardModeTransientFileRecordingROC = new long[fileCount];
            cellStandardModeTransientFileRecordingTheshold1 = new long[fileCount];
            cellStandardModeTransientFileRecordingTheshold1Prompt = new long[fileCount];

            byte hardwareChannel;
            Int32 combo;
            valbeLia.TransientLoggingModes loggingMode = default(valbeLia.TransientLoggingModes);
            valbeLia.FileLoggingTypes fileType = default(valbeLia.FileLoggingTypes);

            for (ii = 0; ii < fileCount; ii++)
            {
                cellStandardModeTransientFileChannelCombos[ii] = -1;
                cellStandardModeTransientFileLoggingModeCombos[ii] = -1;
                cellStandardModeTransientFileRecordingStateButton[ii] = -1;
                cellStandardModeTransientFileRecordingDurationPrompt[ii] = -1;
                cellStandardModeTransientFileRecordingDuration[ii] = -1;
                cellStandardModeTransientFileRecordingROCPrompt[ii] = -1;
                cellStandardModeTransientFileRecordingROC[ii] = -1;
                cellStandardModeTransientFileRecordingTheshold1[ii] = -1;
                cellStandardModeTransientFileRecordingTheshold1Prompt[ii] = -1;

                if (header.GetFileType(ii, out fileType) && (fileType == valbeLia.FileLoggingTypes.TransientLoggingFile))
                {
                    channelString = WordFiles.Words.GetTextDPrompt((int)textIndex.Filed, ii+1);
                    channelItem = listViewExStandardModeConfig.CreateListItem("");
                    cell = listViewExStandardModeConfig.CreateListPromptSubItem(ref channelItem, channelString, 1, "");
                    listViewExStandardModeConfig.MakeCellEditable(cell, false);
                    header.GetRecordingStatus(ii, out recordingStatus);
                    header.GetHardwareChannel(ii, out hardwareChannel);
                    combo = hardwareChannel;
                    // As in the standard rows, a Disabled status shows -1 whatever channel the
                    // header holds.
                    if (recordingStatus == valbeLia.RecordingStatus.Disabled)
                    {
                        combo = -1;
                    }
                    cellStandardModeTransientFileChannelCombos[ii] = listViewExStandardModeConfig.CreateListComboSubItem(ref channelItem, fileChannelNameCombo, fileChannelNameValue, combo, 2, "Select Main Recording Memory Type");
                    header.GetTransientLoggingMode(ii, out loggingMode);
                    // The mode combo uses the transient label and value arrays built in
                    // CreateGCRLoggerParametersListStandard, with the header's stored mode as the
                    // selection.
                    cellStandardModeTransientFileLoggingModeCombos[ii] = listViewExStandardModeConfig.CreateListComboSubItem(ref channelItem, loggingModeTransientStrings, loggingModeTransientValues, (int)loggingMode, 1, "Select Logging Mode");

                    long cellText = listViewExStandardModeConfig.CreateListPromptSubItem(ref channelItem, "", 1, "");
                    listViewExStandardModeConfig.MakeCellEditable(cellText, false);
                    cellStandardModeTransientFileRecordingStateButton[ii] = listViewExStandardModeConfig.CreateListButtonSubItem(ref channelItem, "", 1, "");

                    UInt16 transientDuration;
                    header.GetTransientDuration(ii, out transientDuration);
                    channelItem = listViewExStandardModeConfig.CreateListItem("");
                    cellStandardModeTransientFileRecordingDurationPrompt[ii] = listViewExStandardModeConfig.CreateListPromptSubItem(ref channelItem, WordFiles.Words.GetTextPrompt((int)textIndex.DurationSeconds), 1, "");
                    listViewExStandardModeConfig.MakeCellEditable(cellStandardModeTransientFileRecordingDurationPrompt[ii], false);
                    // Duration accepts 1 to UInt16.MaxValue, matching the UInt16 cast in
                    // UpdateGCRHeaderFromStandardList. ROC and threshold use decimal cells over 1
                    // to 65535.
                    cellStandardModeTransientFileRecordingDuration[ii] = listViewExStandardModeConfig.CreateListNumericSubItem(ref channelItem, transientDuration, 1, UInt16.MaxValue, "");

                    double transientROC;
                    header.GetTransientROC(ii, out transientROC);
                    cellStandardModeTransientFileRecordingROCPrompt[ii] = listViewExStandardModeConfig.CreateListPromptSubItem(ref channelItem, WordFiles.Words.GetTextPrompt((int)textIndex.ROCms), 1, "");
                    listViewExStandardModeConfig.MakeCellEditable(cellStandardModeTransientFileRecordingROCPrompt[ii], false);
                    cellStandardModeTransientFileRecordingROC[ii] = listViewExStandardModeConfig.CreateListDecimalSubItem(ref channelItem, transientROC, 1, 65535, "");

                    double transientThreashold1;
                    header.GetTransientThreshold1(ii, out transientThreashold1);
                    channelItem = listViewExStandardModeConfig.CreateListItem("");
                    cell = listViewExStandardModeConfig.CreateListPromptSubItem(ref channelItem, "", 2, "");
                    listViewExStandardModeConfig.MakeCellEditable(cell, false);
                    // The threshold prompt starts as SlowDiffm. The call below changes it to
                    // ThresholdHighm for the threshold modes and masks cells as the stored mode
                    // requires.
                    cellStandardModeTransientFileRecordingTheshold1Prompt[ii] = listViewExStandardModeConfig.CreateListPromptSubItem(ref channelItem, WordFiles.Words.GetTextPrompt((int)textIndex.SlowDiffm), 1, "");
                    listViewExStandardModeConfig.MakeCellEditable(cellStandardModeTransientFileRecordingTheshold1Prompt[ii], false);
                    cellStandardModeTransientFileRecordingTheshold1[ii] = listViewExStandardModeConfig.CreateListDecimalSubItem(ref channelItem, transientThreashold1, 1, 65535, "");

                    TransientLoggingModeUpdated(loggingMode, ii);
                }
            }
            // The transient state buttons are filled after every transient row exists.
            UpdateTransientFileRecordingStates();
            listViewExStandardModeConfig.CreateListItem("");
        }

        /// <summary>
        /// Writes each standard or GPRS file's recording status onto its state button. Stopped and
        /// Disabled use plain text, while Waiting and Recording use button text. Buttons for any
        /// other status are made non-editable. This method never makes a button editable again, so
        /// a button stays read-only until the list is rebuilt.
        /// </summary>
        private void UpdateFileRecordingStates()
        {
            Int32 fileCount;
            valbeLia.RecordingStatus recordingStatus = default(valbeLia.RecordingStatus);
            string tempString;
            valbeLia.FileLoggingTypes fileType = default(valbeLia.FileLoggingTypes);

            fileCount = header.GetLoggerDataHeaderCount();
            Int32 ii;
            for (ii = 0; ii < fileCount; ii++)
            {
                if (header.GetFileType(ii, out fileType) && ((fileType == valbeLia.FileLoggingTypes.StandardLoggingFile) || (fileType == valbeLia.FileLoggingTypes.GprsLoggerFile)))
                {
                    header.GetRecordingStatus(ii, out recordingStatus);
                    tempString = "";
                    switch (recordingStatus)
                    {
                        case valbeLia.RecordingStatus.Stopped:
                            tempString += WordFiles.Words.GetText((int)textIndex.Stopped);
                            break;
                        case valbeLia.RecordingStatus.Waiting:
                            tempString += WordFiles.Words.GetTextButton((int)textIndex.Waiting);
                            break;
                        case valbeLia.RecordingStatus.Recording:
                            tempString += WordFiles.Words.GetTextButton((int)textIndex.Recording);
                            break;
                        default:
                        case valbeLia.RecordingStatus.Disabled:
                            tempString += WordFiles.Words.GetText((int)textIndex.Disabled);
                            break;
                    }
                    listViewExStandardModeConfig.SetCellText(cellStandardModeFileRecordingStateButton[ii], tempString);
                    switch (recordingStatus)
                    {
                        case valbeLia.RecordingStatus.Waiting:
                        case valbeLia.RecordingStatus.Recording:
                            break;
                        default:
                            listViewExStandardModeConfig.MakeCellEditable(cellStandardModeFileRecordingStateButton[ii], false);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Gives the transient files' state buttons the same status texts and the same editability
        /// rule.
        /// </summary>
        private void UpdateTransientFileRecordingStates()
        {
            Int32 fileCount;
            valbeLia.RecordingStatus recordingStatus = default(valbeLia.RecordingStatus);
            valbeLia.FileLoggingTypes fileType = default(valbeLia.FileLoggingTypes);
            string tempString;

            fileCount = header.GetLoggerDataHeaderCount();
            Int32 ii;
            for (ii = 0; ii < fileCount; ii++)
            {
                if (header.GetFileType(ii, out fileType) && (fileType == valbeLia.FileLoggingTypes.TransientLoggingFile))
                {
                    header.GetRecordingStatus(ii, out recordingStatus);
                    tempString = "";
                    switch (recordingStatus)
                    {
                        case valbeLia.RecordingStatus.Stopped:
                            tempString += WordFiles.Words.GetText((int)textIndex.Stopped);
                            break;
                        case valbeLia.RecordingStatus.Waiting:
                            tempString += WordFiles.Words.GetTextButton((int)textIndex.Waiting);
                            break;
                        case valbeLia.RecordingStatus.Recording:
                            tempString += WordFiles.Words.GetTextButton((int)textIndex.Recording);
                            break;
                        default:
                        case valbeLia.RecordingStatus.Disabled:
                            tempString += WordFiles.Words.GetText((int)textIndex.Disabled);
                            break;
                    }
                    listViewExStandardModeConfig.SetCellText(cellStandardModeTransientFileRecordingStateButton[ii], tempString);
                    switch (recordingStatus)
                    {
                        case valbeLia.RecordingStatus.Waiting:
                        case valbeLia.RecordingStatus.Recording:
                            break;
                        default:
                            listViewExStandardModeConfig.MakeCellEditable(cellStandardModeTransientFileRecordingStateButton[ii], false);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Refills a standard file's logging mode combo with the list for the channel's type,
        /// keeping the header's stored mode selected. The event handler uses it when the file's
        /// channel combo changes.
        /// </summary>
        private void UpdateStandardLoggingModeCombo(Int32 fileNumber, Int32 hardwareChannel)
        {
            valbeLia.HardwareChannelType hardwareChannelType = default(valbeLia.HardwareChannelType);
            valbeLia.LoggingModes loggingMode = default(valbeLia.LoggingModes);

            header.GetHardwareChannelType(hardwareChannel, out hardwareChannelType);
            header.GetLoggingModeForLoggerConfiguration(fileNumber, out loggingMode);
            switch (hardwareChannelType)
            {
                default:
                case valbeLia.HardwareChannelType.Digital:
                    listViewExStandardModeConfig.UpdateComboBoxItem(cellStandardModeFileLoggingModeCombos[fileNumber], loggingModeStringsDigital, loggingModeValuesDigital, (int)loggingMode);
                    break;
                case valbeLia.HardwareChannelType.mA420:
                case valbeLia.HardwareChannelType.Pressure:
                    listViewExStandardModeConfig.UpdateComboBoxItem(cellStandardModeFileLoggingModeCombos[fileNumber], loggingModeStringsAnalogue, loggingModeValuesAnalogue, (int)loggingMode);
                    break;
            }
         }

        /// <summary>
        /// Builds eight display rows. Each has a left channel and mode combo and a right prompt,
        /// channel and mode combo. Both channel combos list all channels as Channel 1 to n with
        /// index values. The mode combos are created as placeholders and filled by the Update
        /// methods, so the same code serves both creation and later edits.
        /// </summary>
        private void CreateStandardModeConfigDisplayGroup()
        {
            long cellA;

            System.Windows.Forms.ListViewItem subgroupItem4 = listViewExStandardModeConfig.CreateListSeperatorItem(WordFiles.Words.GetText((int)textIndex.LoggerDisplay), 3);
            listViewExStandardModeConfig.CreateListSeperatorItemSpacers(ref subgroupItem4, 3);
            cellStandardModeDisplayUpload = listViewExStandardModeConfig.CreateListSeperatorCheckItem(ref subgroupItem4, WordFiles.Words.GetText((int)textIndex.Upload), false, 1, "Check to upload these parameters");
            listViewExStandardModeConfig.MakeCellPrintable(cellStandardModeDisplayUpload, false);
            // Eight rows are fixed here. The event handler and the header update loop over these
            // arrays' lengths, and HideDisabledDisplayItems walks rows 7 to 0.
            cellStandardModeDisplay1ChannelCombos = new long[8];
            cellStandardModeDisplay1ModeCombos = new long[8];
            cellStandardModeDisplay2ChannelCombos = new long[8];
            cellStandardModeDisplay2ModeCombos = new long[8];
            cellStandardModeDisplay2RightPrompt = new long[8];

            string[] displayLeftChannelCombo = new string[channelCount];
            Int32[] displayLeftChannelValue = new Int32[channelCount];
            Int32 ii;
            valbeLia.HardwareChannelType hardwareChannelType = default(valbeLia.HardwareChannelType);
            for (ii = 0; ii < channelCount; ii++)
            {
                header.GetHardwareChannelType(ii, out hardwareChannelType);
                displayLeftChannelCombo[ii] = WordFiles.Words.GetTextD((int)textIndex.Channeld, ii+1);
                displayLeftChannelValue[ii] = ii;
            }

            ListViewItem displayItem;

            Int32 leftChannel, rightChannel, leftMode, rightMode;
            for (ii = 0; ii < 8; ii++)
            {
                leftChannel = header.GetDisplayChannelLeft(ii);
                rightChannel = header.GetDisplayChannelRight(ii);
                leftMode = header.GetDisplayModeLeft(ii);
                rightMode = header.GetDisplayModeRight(ii);
                displayItem = listViewExStandardModeConfig.CreateListItem("");
                cellA = listViewExStandardModeConfig.CreateListPromptSubItem(ref displayItem, WordFiles.Words.GetTextPrompt((int)textIndex.Left), 1, "");
                listViewExStandardModeConfig.MakeCellEditable(cellA, false);
                cellStandardModeDisplay1ChannelCombos[ii] = listViewExStandardModeConfig.CreateListComboSubItem(ref displayItem, displayLeftChannelCombo, displayLeftChannelValue, leftChannel, 1, "Select Left Display Channel");
                // The left mode list follows the left channel's type: Pressure gets the pressure
                // list, anything else the flow list.
                header.GetHardwareChannelType(leftChannel, out hardwareChannelType);
                switch (hardwareChannelType)
                {
                    default:
                    case valbeLia.HardwareChannelType.mA420:
                    case valbeLia.HardwareChannelType.Digital:
                        cellStandardModeDisplay1ModeCombos[ii] = CreateStandardDisplayLeftFlowChannelModeCombo(ref displayItem, leftMode);
                        break;
                    case valbeLia.HardwareChannelType.Pressure:
                        cellStandardModeDisplay1ModeCombos[ii] = CreateStandardDisplayLeftPressureChannelModeCombo(ref displayItem, leftMode);
                        break;
                }

                // The right prompt's handle is kept so HideDisabledDisplayItems can mask it
                // together with the row's combos.
                cellStandardModeDisplay2RightPrompt[ii] = listViewExStandardModeConfig.CreateListPromptSubItem(ref displayItem, WordFiles.Words.GetTextPrompt((int)textIndex.Right), 1, "");
                listViewExStandardModeConfig.MakeCellEditable(cellStandardModeDisplay2RightPrompt[ii], false);
                cellStandardModeDisplay2ChannelCombos[ii] = listViewExStandardModeConfig.CreateListComboSubItem(ref displayItem, displayLeftChannelCombo, displayLeftChannelValue, rightChannel, 1, "Select Right Display Channel");
                header.GetHardwareChannelType(rightChannel, out hardwareChannelType);
                switch (hardwareChannelType)
                {
                    default:
                    case valbeLia.HardwareChannelType.mA420:
                    case valbeLia.HardwareChannelType.Digital:
                        // The right mode list depends on the right channel's type and on this
                        // row's left mode.
                        cellStandardModeDisplay2ModeCombos[ii] = CreateStandardDisplayRightFlowChannelModeCombo(ref displayItem, rightMode, leftMode);
                        break;
                    case valbeLia.HardwareChannelType.Pressure:
                        cellStandardModeDisplay2ModeCombos[ii] = CreateStandardDisplayRightPressureChannelModeCombo(ref displayItem, rightMode, leftMode);
                        break;
                }
            }
            HideDisabledDisplayItems();
        }

        /// <summary>
        /// Masks trailing unused display rows, but always keeps row 0 and one disabled row after
        /// the last enabled row visible. It walks rows 7 down to 1 using the header's left modes,
        /// where 0 means disabled. A disabled row under a disabled row is masked, and a disabled
        /// row under an enabled row is unmasked. At the first enabled row, the inner loop unmasks
        /// that row and every row down to 1, which ends the walk.
        /// </summary>
        private void HideDisabledDisplayItems()
        {
            bool previusTurnedOff = false;
            int ii;
            bool refiresh = false;

            // Example with left modes 3,0,0,0,0,0,0,0: rows 7 to 2 are masked and row 1 is
            // unmasked, so rows 0 and 1 show. With 0,0,0,0,0,4,0,0: row 7 is masked, row 6 is
            // unmasked, and row 5 starts the unmasking of rows 5 to 1.
            for (ii = 7; ii > 0; ii--)
            {
                previusTurnedOff = false; //reset, this loop checks the section one up
                if ((header.GetDisplayModeLeft(ii - 1) == 0))
                {
                    previusTurnedOff = true;
                }
                if (header.GetDisplayModeLeft(ii) == 0)
                {
                    if (previusTurnedOff == true)
                    {
                        // Only the mode combo's return value decides the repaint. Masking that
                        // returns false, or unmasking that returns true, sets the flag; the other
                        // four calls' results are ignored.
                        if (listViewExStandardModeConfig.MaskCell(cellStandardModeDisplay1ModeCombos[ii], true) == false)
                        {
                        refiresh = true;
                        }
                        listViewExStandardModeConfig.MaskCell(cellStandardModeDisplay1ChannelCombos[ii], true);
                        listViewExStandardModeConfig.MaskCell(cellStandardModeDisplay2ModeCombos[ii], true);
                        listViewExStandardModeConfig.MaskCell(cellStandardModeDisplay2ChannelCombos[ii], true);
                        listViewExStandardModeConfig.MaskCell(cellStandardModeDisplay2RightPrompt[ii], true);
                    }
                    else
                    {
                        if (listViewExStandardModeConfig.MaskCell(cellStandardModeDisplay1ModeCombos[ii], false) == true)
                        {
                            refiresh = true;
                        }
                        listViewExStandardModeConfig.MaskCell(cellStandardModeDisplay1ChannelCombos[ii], false);
                        listViewExStandardModeConfig.MaskCell(cellStandardModeDisplay2ModeCombos[ii], false);
                        listViewExStandardModeConfig.MaskCell(cellStandardModeDisplay2ChannelCombos[ii], false);
                        listViewExStandardModeConfig.MaskCell(cellStandardModeDisplay2RightPrompt[ii], false);
                    }
                }
                else
                {
                    // Decrements ii to 0. The for loop's own decrement then makes it -1, so the
                    // walk ends.
                    while (ii > 0)
                    {
                        if (listViewExStandardModeConfig.MaskCell(cellStandardModeDisplay1ModeCombos[ii], false) == true)
                        {
                            refiresh = true;
                        }
                        listViewExStandardModeConfig.MaskCell(cellStandardModeDisplay1ChannelCombos[ii], false);
                        listViewExStandardModeConfig.MaskCell(cellStandardModeDisplay2ModeCombos[ii], false);
                        listViewExStandardModeConfig.MaskCell(cellStandardModeDisplay2ChannelCombos[ii], false);
                        listViewExStandardModeConfig.MaskCell(cellStandardModeDisplay2RightPrompt[ii], false);
                        ii--;
                    }
                }
            }

            if (refiresh == true)
            {
                listViewExStandardModeConfig.Refresh();
            }
        }

        /// <summary>
        /// Creates a placeholder combo with one empty entry valued 0, then fills it with the
        /// pressure left-mode list and returns its handle.
        /// </summary>
        long CreateStandardDisplayLeftPressureChannelModeCombo(ref System.Windows.Forms.ListViewItem displayItem, int mode)
        {
            string[] emptyDisplayLeftModeCombo;
            Int32[] emptyDisplayLeftModeValue;
            long cell;
            emptyDisplayLeftModeCombo = new string[1];
            emptyDisplayLeftModeValue = new Int32[1];
            emptyDisplayLeftModeCombo[0] = "";
            emptyDisplayLeftModeValue[0] = 0;
            cell = listViewExStandardModeConfig.CreateListComboSubItem(ref displayItem, emptyDisplayLeftModeCombo, emptyDisplayLeftModeValue, 0, 1, "Select Display Mode");
            UpdateStandardDisplayLeftPressureChannelModeCombo(cell, mode);
            return cell;
        }

        /// <summary>
        /// Fills a left mode combo for a pressure channel: Disabled valued 0 plus five labelled
        /// display modes, paired with the enum values by position. mode is passed as the selection.
        /// </summary>
        void UpdateStandardDisplayLeftPressureChannelModeCombo(long cell, int mode)
        {
            string[] displayLeftModeCombo;
            Int32[] displayLeftModeValue;
            Int32 comboNumber = 6;
            displayLeftModeCombo = new string[comboNumber];
            displayLeftModeValue = new Int32[comboNumber];
            displayLeftModeCombo[0] = WordFiles.Words.GetText((int)textIndex.Disabled);
            displayLeftModeValue[0] = 0;
            displayLeftModeCombo[1] = WordFiles.Words.GetText((int)textIndex.Time);
            displayLeftModeValue[1] = (int)valbeLia.DisplayItemModes.LOGGER_DISPLAY_ITEM_DAILY;
            displayLeftModeCombo[2] = WordFiles.Words.GetText((int)textIndex.Date);
            displayLeftModeValue[2] = (int)valbeLia.DisplayItemModes.LOGGER_DISPLAY_ITEM_MONTHLY;
            displayLeftModeCombo[3] = WordFiles.Words.GetText((int)textIndex.Value);
            displayLeftModeValue[3] = (int)valbeLia.DisplayItemModes.LOGGER_DISPLAY_ITEM_HISTORY;
            displayLeftModeCombo[4] = WordFiles.Words.GetText((int)textIndex.Minimum);
            displayLeftModeValue[4] = (int)valbeLia.DisplayItemModes.LOGGER_DISPLAY_ITEM_THRESHOLD_CONT;
            displayLeftModeCombo[5] = WordFiles.Words.GetText((int)textIndex.Maximum);
            displayLeftModeValue[5] = (int)valbeLia.DisplayItemModes.LOGGER_DISPLAY_ITEM_THRESHOLD_INTER;

            listViewExStandardModeConfig.UpdateComboBoxItem(cell, displayLeftModeCombo, displayLeftModeValue, mode);
        }

        /// <summary>
        /// Creates a placeholder right mode combo and fills it according to the left mode; returns
        /// the handle.
        /// </summary>
        long CreateStandardDisplayRightPressureChannelModeCombo(ref System.Windows.Forms.ListViewItem displayItem, int mode, int leftMode)
        {
            string[] rightModeCombo;
            Int32[] rightModeValue;
            long cell;

            rightModeCombo = new string[1];
            rightModeValue = new Int32[1];
            rightModeCombo[0] = "";
            rightModeValue[0] = 0;
            cell = listViewExStandardModeConfig.CreateListComboSubItem(ref displayItem, rightModeCombo, rightModeValue, 0, 1, "Select Display Mode");
            UpdateStandardDisplayRightPressureChannelModeCombo(cell, mode, leftMode);
            return cell;
        }

        /// <summary>
        /// The right mode options depend on the left mode. Only when the left shows HISTORY can the
        /// right show HISTORY too, offered next to Disabled, and a requested mode other than NONE
        /// or HISTORY becomes NONE. For any other left mode the list is just Disabled, with NONE
        /// selected. Example: left DAILY and right HISTORY give a one-entry list with NONE.
        /// </summary>
        void UpdateStandardDisplayRightPressureChannelModeCombo(long cell, int mode, int leftMode)
        {
            string[] rightModeCombo;
            Int32[] rightModeValue;
            if (leftMode == (int)valbeLia.DisplayItemModes.LOGGER_DISPLAY_ITEM_HISTORY)
            {
                Int32 comboNumber = 2;
                rightModeCombo = new string[comboNumber];
                rightModeValue = new Int32[comboNumber];
                rightModeCombo[0] = WordFiles.Words.GetText((int)textIndex.Disabled);
                rightModeValue[0] = 0;
                rightModeCombo[1] = WordFiles.Words.GetText((int)textIndex.Value);
                rightModeValue[1] = (int)valbeLia.DisplayItemModes.LOGGER_DISPLAY_ITEM_HISTORY;
                switch (mode)
                {
                    case (int)valbeLia.DisplayItemModes.LOGGER_DISPLAY_ITEM_NONE:
                    case (int)valbeLia.DisplayItemModes.LOGGER_DISPLAY_ITEM_HISTORY:
                        break;
                    default:
                        mode = (int)valbeLia.DisplayItemModes.LOGGER_DISPLAY_ITEM_NONE;
                        break;
                }
            }
            else
            {
                Int32 comboNumber = 1;
                rightModeCombo = new string[comboNumber];
                rightModeValue = new Int32[comboNumber];
                rightModeCombo[0] = WordFiles.Words.GetText((int)textIndex.Disabled);
                rightModeValue[0] = 0;
                mode = (int)valbeLia.DisplayItemModes.LOGGER_DISPLAY_ITEM_NONE;
            }
            
            // Only the combo changes here; the header takes the forced value at the next edit of
            // this row or in UpdateGCRHeaderFromStandardList.
            listViewExStandardModeConfig.UpdateComboBoxItem(cell, rightModeCombo, rightModeValue, mode);
        }

        /// <summary>
        /// Creates a placeholder left mode combo and fills it with the flow list; returns the
        /// handle.
        /// </summary>
        long CreateStandardDisplayLeftFlowChannelModeCombo(ref System.Windows.Forms.ListViewItem displayItem, int mode)
        {
            string[] emptyDisplayLeftModeCombo;
            Int32[] emptyDisplayLeftModeValue;
            long cell;
            emptyDisplayLeftModeCombo = new string[1];
            emptyDisplayLeftModeValue = new Int32[1];
            emptyDisplayLeftModeCombo[0] = "";
            emptyDisplayLeftModeValue[0] = 0;
            cell = listViewExStandardModeConfig.CreateListComboSubItem(ref displayItem, emptyDisplayLeftModeCombo, emptyDisplayLeftModeValue, 0, 1, "Select Display Mode");
            UpdateStandardDisplayLeftFlowChannelModeCombo(cell, mode);
            return cell;
        }

        /// <summary>
        /// Flow-channel left list: Disabled valued 0 plus seven labelled modes, eight entries in
        /// all, paired with the enum values by position.
        /// </summary>
        void UpdateStandardDisplayLeftFlowChannelModeCombo(long cell, int mode)
        {
            string[] displayLeftModeCombo;
            Int32[] displayLeftModeValue;
            Int32 comboNumber = 8;
            displayLeftModeCombo = new string[comboNumber];
            displayLeftModeValue = new Int32[comboNumber];
            displayLeftModeCombo[0] = WordFiles.Words.GetText((int)textIndex.Disabled);
            displayLeftModeValue[0] = 0;
            displayLeftModeCombo[1] = WordFiles.Words.GetText((int)textIndex.Time);
            displayLeftModeValue[1] = (int)valbeLia.DisplayItemModes.LOGGER_DISPLAY_ITEM_DAILY;
            displayLeftModeCombo[2] = WordFiles.Words.GetText((int)textIndex.Date);
            displayLeftModeValue[2] = (int)valbeLia.DisplayItemModes.LOGGER_DISPLAY_ITEM_MONTHLY;
            displayLeftModeCombo[3] = WordFiles.Words.GetText((int)textIndex.Value);
            displayLeftModeValue[3] = (int)valbeLia.DisplayItemModes.LOGGER_DISPLAY_ITEM_HISTORY;
            displayLeftModeCombo[4] = WordFiles.Words.GetText((int)textIndex.MNF);
            displayLeftModeValue[4] = (int)valbeLia.DisplayItemModes.LOGGER_DISPLAY_ITEM_TODAY;
            displayLeftModeCombo[5] = WordFiles.Words.GetText((int)textIndex.MeterLow);
            displayLeftModeValue[5] = (int)valbeLia.DisplayItemModes.LOGGER_DISPLAY_ITEM_YESTERDAY;
            displayLeftModeCombo[6] = WordFiles.Words.GetText((int)textIndex.MeterHigh);
            displayLeftModeValue[6] = (int)valbeLia.DisplayItemModes.LOGGER_DISPLAY_ITEM_INSTANTANEOUS;
            displayLeftModeCombo[7] = WordFiles.Words.GetText((int)textIndex.Total24);
            displayLeftModeValue[7] = (int)valbeLia.DisplayItemModes.LOGGER_DISPLAY_ITEM_RATE;

            listViewExStandardModeConfig.UpdateComboBoxItem(cell, displayLeftModeCombo, displayLeftModeValue, mode);
        }

        /// <summary>
        /// Creates a placeholder right mode combo for a flow channel and fills it according to the
        /// left mode.
        /// </summary>
        long CreateStandardDisplayRightFlowChannelModeCombo(ref System.Windows.Forms.ListViewItem displayItem, int mode, int leftMode)
        {
            string[] rightModeCombo;
            Int32[] rightModeValue;
            long cell;

            rightModeCombo = new string[1];
            rightModeValue = new Int32[1];
            rightModeCombo[0] = "";
            rightModeValue[0] = 0;
            cell = listViewExStandardModeConfig.CreateListComboSubItem(ref displayItem, rightModeCombo, rightModeValue, 0, 1, "Select Display Mode"); 
            UpdateStandardDisplayRightFlowChannelModeCombo(cell, mode, leftMode);
            return cell;
        }

        /// <summary>
        /// Builds the same right lists, with the same NONE fallback, as the pressure variant; the
        /// two differ only in name.
        /// </summary>
        void UpdateStandardDisplayRightFlowChannelModeCombo(long cell, int mode, int leftMode)
        {
            string[] rightModeCombo;
            Int32[] rightModeValue;
            if (leftMode == (int)valbeLia.DisplayItemModes.LOGGER_DISPLAY_ITEM_HISTORY)
            {
                Int32 comboNumber2 = 2;
                rightModeCombo = new string[comboNumber2];
                rightModeValue = new Int32[comboNumber2];
                rightModeCombo[0] = WordFiles.Words.GetText((int)textIndex.Disabled);
                rightModeValue[0] = 0;
                rightModeCombo[1] = WordFiles.Words.GetText((int)textIndex.Value);
                rightModeValue[1] = (int)valbeLia.DisplayItemModes.LOGGER_DISPLAY_ITEM_HISTORY;
                switch (mode)
                {
                    case (int)valbeLia.DisplayItemModes.LOGGER_DISPLAY_ITEM_NONE:
                    case (int)valbeLia.DisplayItemModes.LOGGER_DISPLAY_ITEM_HISTORY:
                        break;
                    default:
                        mode = (int)valbeLia.DisplayItemModes.LOGGER_DISPLAY_ITEM_NONE;
                        break;
                }
            }
            else
            {
                Int32 comboNumber2 = 1;
                rightModeCombo = new string[comboNumber2];
                rightModeValue = new Int32[comboNumber2];
                rightModeCombo[0] = WordFiles.Words.GetText((int)textIndex.Disabled);
                rightModeValue[0] = 0;
                mode = (int)valbeLia.DisplayItemModes.LOGGER_DISPLAY_ITEM_NONE;
            }

            listViewExStandardModeConfig.UpdateComboBoxItem(cell, rightModeCombo, rightModeValue, mode);
        }

        /// <summary>
        /// Copies the sheet into the header, then fills an upload buffer record by record: the real
        /// time on restart (not for gprsftp), then identity, calibration, recording configuration,
        /// standard files, transient files and display records for each ticked group, and finally
        /// one recording state record per file on restart. Returns whether anything was queued.
        /// With validateOnly the buffer is neither terminated nor sent, but the header has already
        /// been updated.
        /// </summary>
        public bool DoGCRStandardUpload(uploadTypes uploadType, string telNumber, bool validateOnly)
        {
            serialComms.GCRUploadCommandStringBuilder gcrUploadCmdStrBldr = new serialComms.GCRUploadCommandStringBuilder(uploadType != uploadTypes.gprsftp);
            bool doUpload = false;

            Byte[] gcrHeaderUploadByteArray;
            Int32 gcrHeaderUploadByteArrayIndex;
            Int32 gcrHeaderInitialHeaderSize = 0;

            // Must run first, because every Create...ByteArray call below serialises the header
            // and the cell values must already be in it.
            UpdateGCRHeaderFromStandardList();

            // Returns the write index into a buffer created with the argument 2500. Each
            // UpdateGCRUploadString call appends one record and advances the index and the header
            // size through ref.
            gcrHeaderUploadByteArrayIndex = gcrUploadCmdStrBldr.InitGCRUploadString(out gcrHeaderUploadByteArray, 2500);

            Int32 recordingStartCount;
            byte fileNumber;
            byte[] byteArray;
            bool doCheck;
            recordingStartCount = cellStandardModeFileChannelCombos.Length;

            bool restart;
            // Decided before any record is added; it depends only on the Upload checks and the
            // file types.
            restart = RestartRequired();

            valbeLia.FileLoggingTypes fileType = default(valbeLia.FileLoggingTypes);
            if (uploadType != uploadTypes.gprsftp)
            {
                if (restart == true)
                {
                    // When a restart is needed, the real-time record goes first, built with the
                    // configured logger time mode. gprsftp uploads never carry it.
                    header.CreateUploadRealTimeByteArray(out byteArray, ConfigurationStore.Configuration.GetInstance().GetLoggerTimeMode());
                    gcrUploadCmdStrBldr.UpdateGCRUploadString(gcrHeaderUploadByteArray, ref gcrHeaderUploadByteArrayIndex, byteArray, byteArray.Length, ref gcrHeaderInitialHeaderSize);
                }
            }

            listViewExStandardModeConfig.GetCellCheck(cellStandardModeIdentityCommentUpload, out doCheck);
            if (doCheck == true)
            {
                byte[] identityByteArray;
                // Identity and scratch pad travel together, which is why the event handler ticks
                // this check after a comment edit.
                header.CreateUploadIdentityByteArray(out identityByteArray);
                gcrUploadCmdStrBldr.UpdateGCRUploadString(gcrHeaderUploadByteArray, ref gcrHeaderUploadByteArrayIndex, identityByteArray, identityByteArray.Length, ref gcrHeaderInitialHeaderSize);
                byte[] scratchPadByteArray;
                header.CreateUploadLoggerScratchPadByteArray(out scratchPadByteArray);
                gcrUploadCmdStrBldr.UpdateGCRUploadString(gcrHeaderUploadByteArray, ref gcrHeaderUploadByteArrayIndex, scratchPadByteArray, scratchPadByteArray.Length, ref gcrHeaderInitialHeaderSize);
                doUpload = true;
            }

            if ((header.GetDigitalChannelCount() > 0) || (header.Get420mAChannelCount() > 0))
            {
                listViewExStandardModeConfig.GetCellCheck(cellStandardModeChannelUpload, out doCheck);
                if (doCheck == true)
                {
                    byte[] byteArray1 = null, byteArray2 = null, byteArray3 = null, byteArray4 = null, byteArray5 = null;
                    valbeLia.HardwareChannelType hardwareChannelType = default(valbeLia.HardwareChannelType);
                    // Every channel gets a sensor record. Digital and 4-20 mA channels add two
                    // more records and mark the upload as non-empty, while a pressure channel's
                    // sensor record alone leaves doUpload unchanged.
                    for (byte ll = 0; ll < channelCount; ll++)
                    {
                        header.CreateUploadSensorByteArray(out byteArray1, ll);
                        gcrUploadCmdStrBldr.UpdateGCRUploadString(gcrHeaderUploadByteArray, ref gcrHeaderUploadByteArrayIndex, byteArray1, byteArray1.Length, ref gcrHeaderInitialHeaderSize);
                        header.GetHardwareChannelType(ll, out hardwareChannelType);
                        switch (hardwareChannelType)
                        {
                            case valbeLia.HardwareChannelType.Digital:
                                header.CreateUploadDigitalUnitsPulseByteArray(out byteArray2, ll);
                                gcrUploadCmdStrBldr.UpdateGCRUploadString(gcrHeaderUploadByteArray, ref gcrHeaderUploadByteArrayIndex, byteArray2, byteArray2.Length, ref gcrHeaderInitialHeaderSize);
                                header.CreateUploadMeterReadPulsesByteArray(out byteArray3, ll);
                                gcrUploadCmdStrBldr.UpdateGCRUploadString(gcrHeaderUploadByteArray, ref gcrHeaderUploadByteArrayIndex, byteArray3, byteArray3.Length, ref gcrHeaderInitialHeaderSize);
                                doUpload = true;
                                break;
                            case valbeLia.HardwareChannelType.mA420:
                                header.CreateUploadmAMvEngUnitsByteArray(out byteArray4, ll);
                                gcrUploadCmdStrBldr.UpdateGCRUploadString(gcrHeaderUploadByteArray, ref gcrHeaderUploadByteArrayIndex, byteArray4, byteArray4.Length, ref gcrHeaderInitialHeaderSize);
                                header.CreateUploadmAMvRawByteArray(out byteArray5, ll);
                                gcrUploadCmdStrBldr.UpdateGCRUploadString(gcrHeaderUploadByteArray, ref gcrHeaderUploadByteArrayIndex, byteArray5, byteArray5.Length, ref gcrHeaderInitialHeaderSize);
                                doUpload = true;
                                break;
                        }
                    }
                }
            }

            listViewExStandardModeConfig.GetCellCheck(cellStandardModeRecordingInfoUpload, out doCheck);
            if ((doCheck == true) || ((restart == true) && (doCheck == true)))
            {
                byte[] byteArray1 = null, byteArray2 = null, byteArray3 = null, byteArray4 = null;
                for (byte kk = 0; kk < recordingStartCount; kk++)
                {
                    // For each file, a non-transient file first gets its sample rate set to
                    // 1,0,0,0 in the header. Then start, stop, sample rate and block/cyclic
                    // records are appended for every file.
                    header.GetFileType(kk, out fileType);
                    if (fileType != valbeLia.FileLoggingTypes.TransientLoggingFile)
                    {
                        header.SetDataSampleRate(kk, 1, 0, 0, 0);
                    }

                    header.CreateUploadStartRecordTimeByteArray(out byteArray1, kk);
                    gcrUploadCmdStrBldr.UpdateGCRUploadString(gcrHeaderUploadByteArray, ref gcrHeaderUploadByteArrayIndex, byteArray1, byteArray1.Length, ref gcrHeaderInitialHeaderSize);
                    header.CreateUploadStopRecordTimeByteArray(out byteArray2, kk);
                    gcrUploadCmdStrBldr.UpdateGCRUploadString(gcrHeaderUploadByteArray, ref gcrHeaderUploadByteArrayIndex, byteArray2, byteArray2.Length, ref gcrHeaderInitialHeaderSize);
                    header.CreateUploadSampleRateByteArray(out byteArray3, kk);
                    gcrUploadCmdStrBldr.UpdateGCRUploadString(gcrHeaderUploadByteArray, ref gcrHeaderUploadByteArrayIndex, byteArray3, byteArray3.Length, ref gcrHeaderInitialHeaderSize);
                    header.CreateUploadBlockCyclicByteArray(out byteArray4, kk);
                    gcrUploadCmdStrBldr.UpdateGCRUploadString(gcrHeaderUploadByteArray, ref gcrHeaderUploadByteArrayIndex, byteArray4, byteArray4.Length, ref gcrHeaderInitialHeaderSize);
                }
                doUpload = true;
            }

            listViewExStandardModeConfig.GetCellCheck(cellStandardModeFilesUpload, out doCheck);
            if ((doCheck == true) || ((restart == true) && (doCheck == true)))
            {
                byte[] byteArray1 = null, byteArray2 = null;
                for (byte kk = 0; kk < recordingStartCount; kk++)
                {
                    // Channel and logging mode records go only to non-transient files whose type
                    // can be read.
                    if (header.GetFileType(kk, out fileType) && (fileType != valbeLia.FileLoggingTypes.TransientLoggingFile))
                    {
                        header.CreateUploadHardwareChannelByteArray(out byteArray1, kk);
                        gcrUploadCmdStrBldr.UpdateGCRUploadString(gcrHeaderUploadByteArray, ref gcrHeaderUploadByteArrayIndex, byteArray1, byteArray1.Length, ref gcrHeaderInitialHeaderSize);
                        header.CreateUploadLoggingModeByteArray(out byteArray2, kk);
                        gcrUploadCmdStrBldr.UpdateGCRUploadString(gcrHeaderUploadByteArray, ref gcrHeaderUploadByteArrayIndex, byteArray2, byteArray2.Length, ref gcrHeaderInitialHeaderSize);
                        doUpload = true;
                    }
                }
            }

            listViewExStandardModeConfig.GetCellCheck(cellStandardModeTransientFilesUpload, out doCheck);
            if ((doCheck == true) || ((restart == true) && (doCheck == true)))
            {
                byte[] byteArray1 = null, byteArray2 = null, byteArray3 = null, byteArray4 = null;
                for (byte kk = 0; kk < recordingStartCount; kk++)
                {
                    // Transient files get four records: channel, logging mode, ROC threshold and
                    // ROC duration.
                    if (header.GetFileType(kk, out fileType) && (fileType == valbeLia.FileLoggingTypes.TransientLoggingFile))
                    {
                        header.CreateUploadHardwareChannelByteArray(out byteArray1, kk);
                        gcrUploadCmdStrBldr.UpdateGCRUploadString(gcrHeaderUploadByteArray, ref gcrHeaderUploadByteArrayIndex, byteArray1, byteArray1.Length, ref gcrHeaderInitialHeaderSize);
                        header.CreateUploadLoggingModeByteArray(out byteArray2, kk);
                        gcrUploadCmdStrBldr.UpdateGCRUploadString(gcrHeaderUploadByteArray, ref gcrHeaderUploadByteArrayIndex, byteArray2, byteArray2.Length, ref gcrHeaderInitialHeaderSize);
                        header.CreateUploadTransientROCThresholByteArray(out byteArray3, kk);
                        gcrUploadCmdStrBldr.UpdateGCRUploadString(gcrHeaderUploadByteArray, ref gcrHeaderUploadByteArrayIndex, byteArray3, byteArray3.Length, ref gcrHeaderInitialHeaderSize);
                        header.CreateUploadTransientROCDurationByteArray(out byteArray4, kk);
                        gcrUploadCmdStrBldr.UpdateGCRUploadString(gcrHeaderUploadByteArray, ref gcrHeaderUploadByteArrayIndex, byteArray4, byteArray4.Length, ref gcrHeaderInitialHeaderSize);
                        doUpload = true;
                    }
                }
            }

            Byte[] byteArrayX;
            if (header.LoggerHasDisplay())
            {
                listViewExStandardModeConfig.GetCellCheck(cellStandardModeDisplayUpload, out doCheck);
                if (doCheck == true)
                {
                    // One record covers the whole display configuration, which
                    // UpdateGCRHeaderFromStandardList wrote from the eight rows.
                    header.CreateUploadDisplayByteArray(out byteArrayX);
                    gcrUploadCmdStrBldr.UpdateGCRUploadString(gcrHeaderUploadByteArray, ref gcrHeaderUploadByteArrayIndex, byteArrayX, byteArrayX.Length, ref gcrHeaderInitialHeaderSize);
                    doUpload = true;
                }
            }

            Byte[] fileRecordingStateByteArray = null;

            // On restart, each file's recording state record follows all the parameter records.
            if (restart == true)
            {
                for (fileNumber = 0; fileNumber < recordingStartCount; fileNumber++)
                {
                    header.CreateUploadFileRecordingStateFileByteArray(out fileRecordingStateByteArray, fileNumber);
                    gcrUploadCmdStrBldr.UpdateGCRUploadString(gcrHeaderUploadByteArray, ref gcrHeaderUploadByteArrayIndex, fileRecordingStateByteArray, fileRecordingStateByteArray.Length, ref gcrHeaderInitialHeaderSize);
                    doUpload = true;
                }
            }

            // Only a real upload closes the buffer: an end-of-parameters record, then termination
            // with logger source and any destination, which yields the final length.
            if ((doUpload == true) && (validateOnly == false))
            {
                Byte[] endOfParametersByteArray;
                header.CreateUploadEndOfParametersFileByteArray(out endOfParametersByteArray);
                gcrUploadCmdStrBldr.UpdateGCRUploadString(gcrHeaderUploadByteArray, ref gcrHeaderUploadByteArrayIndex, endOfParametersByteArray, endOfParametersByteArray.Length, ref gcrHeaderInitialHeaderSize);
                Int32 gcrHeaderUploadStrLen;
                gcrUploadCmdStrBldr.TerminateGCRUploadString((byte)valbeLia.SourceTypes.ST_LOGGER, (byte)valbeLia.SourceTypes.ST_ANY, gcrHeaderUploadByteArray, 0,
                                                                    gcrHeaderUploadByteArrayIndex, gcrHeaderInitialHeaderSize, out gcrHeaderUploadStrLen);

                // gprsftp writes the buffer to a file under the configured database path for the
                // telephone number and asks the parent form to refresh its header. Other types
                // open the comms dialog for a modify upload to a standard logger on the first
                // serial port type; on OK the parent shows the headers the dialog downloaded.
                if (uploadType == uploadTypes.gprsftp)
                {
                    gcrUploadCmdStrBldr.WriteUploadStringToGPRSFTPFile(ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database1.databasePath, telNumber, 'L', gcrHeaderUploadByteArray, gcrHeaderUploadStrLen);
                    parentForm.UpdateLocationLoggerHeaderFromUploadModifyHeader();
                }
                else
                {
                    formcomms.FormComms parametersUploadDlg;
                    loggercomms.CommsStateMachine.commsCommandStruct commsSetupParameters = new loggercomms.CommsStateMachine.commsCommandStruct();
                    commsSetupParameters.command = loggercomms.CommsStateMachine.commsCommands.COMMS_UPLOAD_MODIFY_COMMAND;
                    commsSetupParameters.loggerType = loggercomms.CommsStateMachine.loggerTypes.LOGGERTYPE_STANDARD;
                    commsSetupParameters.telNumber = telNumber;
                    commsSetupParameters.portType = ConfigurationStore.Configuration.portType.PORT_SERIAL_FIRST;
                    parametersUploadDlg = new formcomms.FormComms(commsSetupParameters, gcrHeaderUploadByteArray, gcrHeaderUploadStrLen);
                    if (parametersUploadDlg.ShowDialog() == DialogResult.OK)
                    {
                        parentForm.DisplayDownloadedHeaders(ref parametersUploadDlg);
                    }
                }
            }
            else if (doUpload == false)
            {
                // When nothing was queued the user sees an error box, in validate-only mode as
                // well.
                MessageBox.Show(WordFiles.Words.GetText((int)textIndex.NothingSelectedToUpload), WordFiles.Words.GetText((int)textIndex.Error), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            return doUpload;
        }

        /// <summary>
        /// A restart is needed when the recording configuration check is ticked, when the
        /// Recordings check is ticked and at least one file is non-transient, or when the Transient
        /// check is ticked and at least one file is transient. Files whose type cannot be read
        /// count for neither group. The file count comes from the standard file handle array, so
        /// the list must be built first.
        /// </summary>
        bool RestartRequired()
        {
            bool restart = false;
            bool doCheck;
            Int32 recordingStartCount, ii;
            recordingStartCount = cellStandardModeFileChannelCombos.Length;
            valbeLia.FileLoggingTypes fileType = default(valbeLia.FileLoggingTypes);
            listViewExStandardModeConfig.GetCellCheck(cellStandardModeRecordingInfoUpload, out doCheck);
            if (doCheck == true)
            {
                restart = true;
            }
            listViewExStandardModeConfig.GetCellCheck(cellStandardModeFilesUpload, out doCheck);
            if (doCheck == true)
            {
                for (ii = 0; ii < recordingStartCount; ii++)
                {
                    if (header.GetFileType(ii, out fileType) && (fileType != valbeLia.FileLoggingTypes.TransientLoggingFile))
                    {
                        restart = true;
                    }
                }
            }
            listViewExStandardModeConfig.GetCellCheck(cellStandardModeTransientFilesUpload, out doCheck);
            if (doCheck == true)
            {
                for (ii = 0; ii < recordingStartCount; ii++)
                {
                    if (header.GetFileType(ii, out fileType) && (fileType == valbeLia.FileLoggingTypes.TransientLoggingFile))
                    {
                        restart = true;
                    }
                }
            }
            return restart;
        }
    }
}
