/*
 * Shows a logger's standard-mode settings as an editable grid and sends the edited groups back to
 * the logger. CreateGCRLoggerParametersListStandard builds the grid from the header, group by
 * group, and keeps a long cell reference for each editable cell. LoggerConfigStandardUserEvent
 * handles each cell edit: it ticks the upload box of the group that changed, and for some cells it
 * writes to the header at once and rebuilds the combos that depend on it. DoGCRStandardUpload
 * copies every cell back into the header, then appends the byte arrays of each ticked group to one
 * upload string. It sends that string over the comms form or writes it to a GPRS/FTP file.
 */
using System;
using CustomListView;
using timeConvert;
using serialComms;
using valbeLia;
using loggercomms;
using formcomms;
using System.Windows.Forms;
using System.Drawing;
using UnitStore;
using ConfigurationStore;

namespace cyviRel
{
    public class LoggerConfigStandard
    {
        /// <summary>
        /// Grid passed in by the parent form. Every cell field below is a reference returned by one
        /// of its Create methods, and is compared against the reference reported for each user
        /// event.
        /// </summary>
        private ListViewEx listViewExStandardModeConfig;
        /// <summary>
        /// Header that the grid is built from and written back to. It is replaced whenever the
        /// two-argument list builder runs.
        /// </summary>
        private ValbeLia header;
        /// <summary>
        /// Hardware channel count read from the header. It sizes the per-channel cell arrays and
        /// bounds every per-channel loop, so it must be set before those arrays are built or used.
        /// </summary>
        private int channelCount;
        /// <summary>
        /// Set once in the constructor from the configured protocol. It decides whether the PIT
        /// divider group is built, whether its edits are tracked, and whether it is uploaded.
        /// </summary>
        private bool displayPITPulseDivider;

        /// <summary>
        /// Combo contents for the per-file logging mode. Strings and values are parallel arrays
        /// built from the header's allowed values; the analogue pair is used for pressure and mA
        /// channels, the digital pair for all others.
        /// </summary>
        private string[] loggingModeStringsAnalogue;
        private int[] loggingModeValuesAnalogue;
        private string[] loggingModeStringsDigital;
        private int[] loggingModeValuesDigital;

        /// <summary>
        /// Each group's upload check box starts unticked. The user event handler ticks it when a
        /// cell in that group changes, and DoGCRStandardUpload only sends groups whose box is
        /// ticked.
        /// </summary>
        private long cellStandardModeIdentityCommentUpload;     // Parameter Upload check box
        private long cellStandardModeIdentity;                  // Identity string edit box
        private long cellStandardModeScratchPadButton;          // Launch scratch pad edit form button

        private long cellStandardModeRecordingInfoUpload;       // Parameter Upload check box
        private long cellStandardModeRecordingStartTime;        // Main recording start record time
        private long cellStandardModeRecordingStartDate;        // Main recording start record date
        private long cellStandardModeRecordingStopTime;         // Main recording stop time
        private long cellStandardModeRecordingStopDate;         // Main recording stop date
        private long cellStandardModeRecordingStopEnable;       // Main recording stop enable
        private long cellStandardModeRecordingLoggingRate;      // Main recording logging rate
        private long cellStandardModeRecordingSampleRatePrompt;  // sample rate promt
        private long cellStandardModeRecordingSampleRate;       // Main recording sample rate
        private long cellStandardModeRecordingMemory;           // Main recording memory mode (linear or cyclic)

        private long cellStandardModeChannelUpload;             // Parameter Upload check box
        /// <summary>
        /// Per-channel arrays are indexed by hardware channel and hold -1 for channels that have no
        /// such cell. For example, a digital channel gets no raw range cells.
        /// </summary>
        private long[] cellStandardModeDigitalChannelCal;       // Digital Channel Calibration edit box
        private long[] cellStandardModeTotalizer;               // Digital Totaliser edit box
        private long[] cellStandardModeChannelCalmAmVEngUnitsLow;   // 4-20mA or 0-5V Eng Low edit box
        private long[] cellStandardModeChannelCalmAmVEngUnitsHigh;  // 4-20mA or 0-5V Eng High edit box
        private long[] cellStandardModeChannelSensor;           // 4-20mA or 0-5V Pressure, Level 1 or Level 2 combo
        private long[] cellStandardModeChannelCalmAmVRawLow;    // 4-20mA or 0-5V raw Low edit box
        private long[] cellStandardModeChannelCalmAmVRawHigh;   // 4-20mA or 0-5V raw High edit box
        private long[] cellStandardModeChannelCalmAmVUnitsCombos;   // 4-20mA or 0-5V Eng Units combo

        private long cellStandardModePITPulseDividerUpload;    // Parameter Upload check box
        private long cellStandardModePITPulseDivider;          // Pit Pulse Divider

        private long cellStandardModeFilesUpload;              // Parameter Upload check box
        /// <summary>
        /// Per-file arrays are indexed by data file. Their length, taken from the header's data
        /// header count, is used as the file count everywhere else in this class.
        /// </summary>
        private long[] cellStandardModeFileChannelCombos;       // Main recording hardware channel combo boxes
        private long[] cellStandardModeFileLoggingModeCombos;   // Main recording mode combo boxes
        private long[] cellStandardModeFileRecordingStateButton; // start, pause stop buttons
        /// <summary>
        /// Working copy of each file's recording status. The channel combo handler compares against
        /// it and updates it, so it can differ from the header until the upload copies the combos
        /// back.
        /// </summary>
        private RecordingStatus[] currentRecordingStatus;

        private long cellStandardModeDisplayUnitsUpload;        // Parameter Upload check box
        private long[] cellStandardModeDisplayChannelUnitsCombos; // Display channel units mode combo box

        private long cellStandardModeDisplayUpload;             // Parameter Upload check box
        private long[] cellStandardModeDisplay1ChannelCombos;   // Display 1 Channel combo box
        private long[] cellStandardModeDisplay1ModeCombos;      // Display 1 mode combo box
        private long[] cellStandardModeDisplay2ChannelCombos;   // Display 2 Channel combo box
        private long[] cellStandardModeDisplay2ModeCombos;      // Display 2 mode combo box
        private long[] cellStandardModeDisplay2RightPrompt;     // Display 2 right prompt expression

        /// <summary>
        /// Used after an upload to pass the freshly downloaded headers back, or to refresh the
        /// location header after an FTP write.
        /// </summary>
        private Form1 parentForm;

        /// <summary>
        /// Stores the grid, the header and the parent, but builds nothing. A list builder must run
        /// before any event or upload, because the cell fields and arrays are only set there.
        /// </summary>
        public LoggerConfigStandard(Form1 parent, ref ListViewEx configListView, ref ValbeLia configHeader)
        {
            listViewExStandardModeConfig = configListView;
            parentForm = parent;
            header = configHeader;

            // The PIT divider group, its event handling and its upload exist only under the silo
            // protocol.
            if (ConfigurationStore.Configuration.GetInstance().GetSWProtocol() == ConfigurationStore.Configuration.SWProtocol.silo)
            {
                displayPITPulseDivider = true;
            }
            else
            {
                displayPITPulseDivider = false;
            }
        }

        /// <summary>
        /// Maps a logging mode to the display text used in the mode combos. Each listed enum value
        /// has its own word-file entry; any other value falls to the default entry, so a mode
        /// without a case still gets a label.
        /// </summary>
        public string GetLoggingModeText(LoggingModes loggingMode)
        {
            string loggingModeText;

            switch (loggingMode)
            {
                case LoggingModes.Cumulative:
                    loggingModeText = WordFiles.Words.GetText(163);
                    break;
                case LoggingModes.Event:
                    loggingModeText = WordFiles.Words.GetText(486);
                    break;
                case LoggingModes.Instantaneous:
                    loggingModeText = WordFiles.Words.GetText(165);
                    break;
                case LoggingModes.Maximum:
                    loggingModeText = WordFiles.Words.GetText(166);
                    break;
                case LoggingModes.Minimum:
                    loggingModeText = WordFiles.Words.GetText(167);
                    break;
                case LoggingModes.MaximumCount:
                    loggingModeText = WordFiles.Words.GetText(305);
                    break;
                case LoggingModes.MinimumCount:
                    loggingModeText = WordFiles.Words.GetText(306);
                    break;
                case LoggingModes.MaximumEvent:
                    loggingModeText = WordFiles.Words.GetText(307);
                    break;
                case LoggingModes.MinimumEvent:
                    loggingModeText = WordFiles.Words.GetText(308);
                    break;
                case LoggingModes.Average:
                    loggingModeText = WordFiles.Words.GetText(168);
                    break;
                case LoggingModes.PIT:
                    loggingModeText = WordFiles.Words.GetText(585);
                    break;
                case LoggingModes.PITCumulative:
                    loggingModeText = WordFiles.Words.GetText(586);
                    break;
                case LoggingModes.StateTime:
                    loggingModeText = WordFiles.Words.GetText(587);
                    break;
                default:
                    loggingModeText = WordFiles.Words.GetText(309);
                    break;
            }

            return loggingModeText;
        }

        public void LoggerConfigStandardUserEvent(object sender, EventArgs e)
        {
            // Reference of the cell the user just edited. It is matched against the stored
            // references below, and the first matching branch decides which group's upload box is
            // ticked.
            long cell = listViewExStandardModeConfig.GetUserEventCellItemReference();

            if (cell == cellStandardModeIdentity)
            {
                // Editing the identity text only marks the identity group for upload. The text
                // itself is read back later by UpdateGCRHeaderFromStandardList.
                listViewExStandardModeConfig.UpdateCellCheck(cellStandardModeIdentityCommentUpload, true);
            }
            else if (cell == cellStandardModeScratchPadButton)
            {
                // The scratch pad is not edited in the grid. A modal form edits it instead, and
                // only an OK result writes it to the header, refreshes the button text and ticks
                // the identity upload box.
                string scratchPad;

                scratchPad = header.GetScratchPadString();
                ScratchpadForm scratchPadForm = new ScratchpadForm(WordFiles.Words.GetText(265), WordFiles.Words.GetText(393), scratchPad, 128);
                if (scratchPadForm.ShowDialog() == DialogResult.OK)
                {
                    scratchPad = scratchPadForm.GetScratchPadString();
                    header.SetScratchPadString(scratchPad);
                    // The button shows the header's display form of the scratch pad rather than
                    // the raw string.
                    scratchPad = header.CreateScratchPadDisplayString(scratchPad);
                    listViewExStandardModeConfig.SetCellText(cellStandardModeScratchPadButton, scratchPad);
                    listViewExStandardModeConfig.UpdateCellCheck(cellStandardModeIdentityCommentUpload, true);
                }
                // Any inline editor is hidden after the modal form closes, whether or not it was
                // cancelled.
                listViewExStandardModeConfig.HideControls();
            }
            else if (cell == cellStandardModeRecordingStartTime ||
                     cell == cellStandardModeRecordingStartDate ||
                     cell == cellStandardModeRecordingStopTime ||
                     cell == cellStandardModeRecordingStopDate ||
                     cell == cellStandardModeRecordingStopEnable ||
                     cell == cellStandardModeRecordingLoggingRate ||
                     cell == cellStandardModeRecordingSampleRate)
            {
                // Any time, date, stop-enable or rate edit ticks the recording info upload. These
                // values apply to all files together when they are copied back.
                listViewExStandardModeConfig.UpdateCellCheck(cellStandardModeRecordingInfoUpload, true);
            }
            else if (cell == cellStandardModeRecordingMemory)
            {
                // Compares against file 0's stored flag. Item 1 is the entry built for a
                // non-cyclic memory, so item 0 means cyclic. The box is ticked only if the choice
                // differs from what is stored.
                header.GetIsCyclic(0, out bool currentIsCyclic);
                if (listViewExStandardModeConfig.GetUserEventComboSelection(out string comboText, out int comboItem))
                {
                    bool newIsCyclic = comboItem != 1;
                    if (currentIsCyclic != newIsCyclic)
                    {
                        listViewExStandardModeConfig.UpdateCellCheck(cellStandardModeRecordingInfoUpload, true);
                    }
                }
            }

            else
            {
                // Channel cells are checked per channel. An edit anywhere in a channel's
                // calibration row ticks the channel upload box.
                for (int i = 0; i < channelCount; i++)
                {
                    // The calibration arrays stay null when the logger has no digital or mA
                    // channels, because the calibration group is skipped then. These null checks
                    // keep this loop from failing in that case.
                    if (cellStandardModeDigitalChannelCal != null && cellStandardModeTotalizer != null)
                    {
                        if ((cell == cellStandardModeDigitalChannelCal[i]) ||
                            (cell == cellStandardModeTotalizer[i]))
                        {
                            listViewExStandardModeConfig.UpdateCellCheck(cellStandardModeChannelUpload, true);
                        }
                    }
                    if (cellStandardModeChannelCalmAmVEngUnitsLow != null && cellStandardModeChannelCalmAmVEngUnitsHigh != null)
                    {
                        if ((cell == cellStandardModeChannelCalmAmVEngUnitsLow[i]) ||
                        (cell == cellStandardModeChannelCalmAmVEngUnitsHigh[i]) ||
                        (cell == cellStandardModeChannelCalmAmVRawLow[i]) ||
                        (cell == cellStandardModeChannelCalmAmVRawHigh[i]) ||
                        (cell == cellStandardModeChannelCalmAmVUnitsCombos[i]))
                        {
                            listViewExStandardModeConfig.UpdateCellCheck(cellStandardModeChannelUpload, true);
                        }
                    }
                    // A sensor change is written to the header at once. The display units and
                    // engineering units combos read the sensor from the header, so they must be
                    // rebuilt after the write, and the display units group is marked for upload as
                    // well.
                    if (cellStandardModeChannelSensor != null && cell == cellStandardModeChannelSensor[i])
                    {
                        listViewExStandardModeConfig.UpdateCellCheck(cellStandardModeChannelUpload, true);
                        // The sensor combo is built with the sensor codes as its values, so the
                        // selected item is compared directly with the stored code.
                        header.GetHardwareChannelSensor(i, out byte currentSensorCode);
                        if (listViewExStandardModeConfig.GetUserEventComboSelection(out string comboText, out int comboItem))
                        {
                            if (currentSensorCode != comboItem)
                            {
                                header.SetHardwareChannelSensor(i, (byte)comboItem);
                                UpdateStandardModeConfigDisplayUnitsGroup(i);
                                UpdateStandardModeConfigmAmVEngUnits(i);
                                listViewExStandardModeConfig.UpdateCellCheck(cellStandardModeDisplayUnitsUpload, true);
                            }
                        }
                    }
                }

                // Per-file cells are matched in turn across every data file. Each file row has a
                // channel combo, a logging mode combo and a recording state button.
                for (int i = 0; i < cellStandardModeFileChannelCombos.Length; i++)
                {
                    if (cell == cellStandardModeFileLoggingModeCombos[i])
                    {
                        // The mode upload box is ticked only if the picked value differs from the
                        // stored mode; the header is not updated here.
                        LoggingModes loggingMode = default;
                        header.GetLoggingModeForLoggerConfiguration(i, out loggingMode);
                        if (listViewExStandardModeConfig.GetUserEventComboSelection(out string comboText, out int comboItem))
                        {
                            if (comboItem != (int)loggingMode)
                            {
                                listViewExStandardModeConfig.UpdateCellCheck(cellStandardModeFilesUpload, true);
                            }
                        }
                    }

                    else if (cell == cellStandardModeFileChannelCombos[i])
                    {
                        // The channel combo value is the hardware channel index, or -1 for the
                        // disabled entry at the end of the list.
                        header.GetHardwareChannel(i, out byte currentChannelCode);
                        if (listViewExStandardModeConfig.GetUserEventComboSelection(out string comboText, out int comboItem))
                        {
                            // Reacts to a new channel, or to a toggle between disabled and enabled
                            // on the same channel. For example, file 2 is disabled with stored
                            // channel 1 and the user picks channel 1: the codes match, but the
                            // status is Disabled, so the file is set to Waiting.
                            if (comboItem != currentChannelCode ||
                                (comboItem < 0 && currentRecordingStatus[i] != RecordingStatus.Disabled) ||
                                (comboItem >= 0 && currentRecordingStatus[i] == RecordingStatus.Disabled))
                            
                            {
                                // Only a real channel is written to the header. Choosing disabled
                                // leaves the stored channel as it was and changes only the working
                                // status.
                                if (comboItem >= 0)
                                {
                                    header.SetHardwareChannel(i, comboItem);
                                    currentRecordingStatus[i] = RecordingStatus.Waiting;
                                }
                                else
                                {
                                    currentRecordingStatus[i] = RecordingStatus.Disabled;
                                }
                                // The mode list differs for analogue and digital channels, so the
                                // mode combo is rebuilt for the newly chosen channel.
                                UpdateStandardLoggingModeCombo(i, comboItem);
                                listViewExStandardModeConfig.UpdateCellCheck(cellStandardModeFilesUpload, true);
                            }
                            else if (comboItem < 0 && currentRecordingStatus[i] != RecordingStatus.Disabled)
                            {
                                listViewExStandardModeConfig.UpdateCellCheck(cellStandardModeFilesUpload, true);
                            }
                        }
                    }

                    else if (cell == cellStandardModePITPulseDivider && displayPITPulseDivider)
                    {
                        // PIT divider edits are tracked only when the group exists. Otherwise its
                        // cell reference is never set.
                        listViewExStandardModeConfig.UpdateCellCheck(cellStandardModePITPulseDividerUpload, true);
                    }

                    else if (cell == cellStandardModeFileRecordingStateButton[i])
                    {
                        // The state button opens a stop form on the shared header. On OK the state
                        // buttons are redrawn from the header's statuses.
                        StopRecordingForm stopForm = new StopRecordingForm(ref header);
                        stopForm.ShowDialog();
                        if (stopForm.DialogResult == DialogResult.OK)
                        {
                            UpdateFileRecordingStates();
                        }
                        listViewExStandardModeConfig.HideControls();
                    }
                }
            }

            // CosMic specific

            if (header.LoggerHasDisplay())
            {
                // Runs after the branch chain above for every event, so display cells are checked
                // even when an earlier branch matched. The display arrays exist only for loggers
                // with a display.
                for (int i = 0; i < cellStandardModeDisplayChannelUnitsCombos.Length; i++)
                {
                    if (cell == cellStandardModeDisplayChannelUnitsCombos[i])
                    {
                        // A display units change is written to the header straight away, and only
                        // when the selected code differs from the stored one.
                        ushort currentUnits = 0;
                        header.GetHardwareChannelUnits(i, out currentUnits);
                        if (listViewExStandardModeConfig.GetUserEventComboSelection(out string comboText, out int comboItem))
                        {
                            if (currentUnits != (ushort)comboItem)
                            {
                                header.SetHardwareChannelUnits(i, (ushort)comboItem);
                                listViewExStandardModeConfig.UpdateCellCheck(cellStandardModeDisplayUnitsUpload, true);
                            }
                        }
                    }
                }

                for (int i = 0; i < cellStandardModeDisplay1ChannelCombos.Length; i++)
                {
                    // Any of the four combos in display row i counts as a change to that row. The
                    // display group is ticked, then all four selections are read from the grid.
                    if (cell == cellStandardModeDisplay1ChannelCombos[i] ||
                        cell == cellStandardModeDisplay2ChannelCombos[i] ||
                        cell == cellStandardModeDisplay1ModeCombos[i] ||
                        cell == cellStandardModeDisplay2ModeCombos[i])
                    {
                        listViewExStandardModeConfig.UpdateCellCheck(cellStandardModeDisplayUpload, true);

                        // All four values go to the header before anything is rebuilt. The
                        // rebuilds below read the new channel types and left mode from the header,
                        // not from the combos.
                        listViewExStandardModeConfig.GetCellComboText(cellStandardModeDisplay1ChannelCombos[i], out string unitsText, out int leftChannel);
                        header.SetDisplayChannelLeft(i, (byte)leftChannel);
                        listViewExStandardModeConfig.GetCellComboText(cellStandardModeDisplay2ChannelCombos[i], out unitsText, out int rightChannel);
                        header.SetDisplayChannelRight(i, (byte)rightChannel);
                        listViewExStandardModeConfig.GetCellComboText(cellStandardModeDisplay1ModeCombos[i], out unitsText, out int leftMode);
                        header.SetDisplayModeLeft(i, (byte)leftMode);
                        listViewExStandardModeConfig.GetCellComboText(cellStandardModeDisplay2ModeCombos[i], out unitsText, out int rightMode);
                        header.SetDisplayModeRight(i, (byte)rightMode);

                        int currentLeftChannel = header.GetDisplayChannelLeft(i);
                        int currentRightChannel = header.GetDisplayChannelRight(i);
                        int currentLeftMode = header.GetDisplayModeLeft(i);
                        int currentRightMode = header.GetDisplayModeRight(i);

                        // A new left channel may change its type between pressure and flow, which
                        // offer different left modes, so the left mode combo is rebuilt, keeping
                        // the stored mode as the selection.
                        if (cell == cellStandardModeDisplay1ChannelCombos[i])
                        {
                            HardwareChannelType analogueType = default;
                            header.GetHardwareChannelType(currentLeftChannel, out analogueType);

                            switch (analogueType)
                            {
                                case HardwareChannelType.Pressure:
                                    UpdateStandardDisplayLeftPressureChannelModeCombo(cellStandardModeDisplay1ModeCombos[i], currentLeftMode);
                                    break;                     
                                default:
                                    UpdateStandardDisplayLeftFlowChannelModeCombo(cellStandardModeDisplay1ModeCombos[i], currentLeftMode);
                                    break;
                            }
                        }

                        // The right mode list depends on the right channel's type and on whether
                        // the left mode is 3. So it is rebuilt when either of those changes, and
                        // masking is then reapplied because left modes decide which rows are
                        // visible.
                        if (cell == cellStandardModeDisplay2ChannelCombos[i] || cell == cellStandardModeDisplay1ModeCombos[i])
                        {
                            HardwareChannelType analogueType = default;
                            header.GetHardwareChannelType(currentRightChannel, out analogueType);

                            switch (analogueType)
                            {
                                case HardwareChannelType.Pressure:
                                    UpdateStandardDisplayRightPressureChannelModeCombo(cellStandardModeDisplay2ModeCombos[i], currentRightMode, currentLeftMode);
                                    break;
                                default:
                                    UpdateStandardDisplayRightFlowChannelModeCombo(cellStandardModeDisplay2ModeCombos[i], currentRightMode, currentLeftMode);
                                    break;
                            }

                            HideDisabledDisplayItems();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies every grid cell back into the header, in place of the values loaded when the grid
        /// was built. DoGCRStandardUpload runs this before building any byte arrays, so the arrays
        /// reflect the grid, including cells in groups that are not ticked.
        /// </summary>
        private void UpdateGCRHeaderFromStandardList()
        {
            listViewExStandardModeConfig.GetCellText(cellStandardModeIdentity, out string identityString);
            header.SetIdentityString(identityString);

            byte index;

            // The recording info cells hold one set of values. Each setter below writes the same
            // value to every file.
            int files = cellStandardModeFileChannelCombos.Length;

            listViewExStandardModeConfig.GetCellTime(cellStandardModeRecordingStartTime, out int hours, out int minutes, out int seconds);
            listViewExStandardModeConfig.GetCellDate(cellStandardModeRecordingStartDate, out int day, out int month, out int year);
            for (index = 0; index < files; ++index)
            {
                header.SetRecordStartTime(index, hours, minutes, seconds, day, month, year);         
            }

            listViewExStandardModeConfig.GetCellTime(cellStandardModeRecordingStopTime, out hours, out minutes, out seconds);
            listViewExStandardModeConfig.GetCellDate(cellStandardModeRecordingStopDate, out day, out month, out year);
            for (index = 0; index < files; ++index)
            {
                header.SetRecordStopTime(index, hours, minutes, seconds, day, month, year);
            }

            listViewExStandardModeConfig.GetCellCheck(cellStandardModeRecordingStopEnable, out bool stopTime);
            for (index = 0; index < files; ++index)
            {
                header.SetStopEnabled(index, stopTime);
            }

            listViewExStandardModeConfig.GetCellComboText(cellStandardModeRecordingMemory, out string memoryText, out int memory);
            for (index = 0; index < files; ++index)
            {
                // Combo value 0 is the cyclic entry, as in the recording info group.
                header.SetIsCyclic(index, memory == 0);
            }

            listViewExStandardModeConfig.GetCellTime(cellStandardModeRecordingLoggingRate, out hours, out minutes, out seconds);
            for (index = 0; index < files; ++index)
            {
                // Rates are written as hours, minutes and seconds with a trailing 0.
                header.SetDataLoggingRate(index, hours, minutes, seconds, 0);
            }

            listViewExStandardModeConfig.GetCellTime(cellStandardModeRecordingSampleRate, out hours, out minutes, out seconds);
            for (index = 0; index < files; ++index)
            {
                header.SetDataSampleRate(index, hours, minutes, seconds, 0);
            }

            long valueLong;

            // The calibration cells exist only when the logger has digital or mA channels, and
            // this guard matches the one that built them.
            if (header.GetDigitalChannelCount() > 0 || header.Get420mAChannelCount() > 0)
            {
                for (int i = 0; i < channelCount; ++i)
                {
                    HardwareChannelType analogueType = default;
                    header.GetHardwareChannelType(i, out analogueType);
                    switch (analogueType)
                    {
                        case HardwareChannelType.Digital:
                            // Units per pulse are kept in thousandths. For example, 2.5 in the
                            // cell becomes 2500, and the fraction is cut off by the cast.
                            listViewExStandardModeConfig.GetCellDecimal(cellStandardModeDigitalChannelCal[i], out double doubleValue);
                            uint cal = (uint)(doubleValue * 1000);
                            header.SetHardwareChannelUnitsPulse(i, cal);

                            // The totaliser reading becomes a meter pulse count, the inverse of
                            // the grid's display formula. With cal 2500 and a reading of 1000:
                            // 1000 × 1000 / 2500 × 1000 = 400000 pulses.
                            listViewExStandardModeConfig.GetCellDecimal(cellStandardModeTotalizer[i], out doubleValue);
                            doubleValue *= 1000;
                            doubleValue /= cal;
                            doubleValue *= 1000;
                            long dblong = (long)doubleValue;
                            header.SetHardwareChannelMeterPulses(i, dblong);
                            break;
                        case HardwareChannelType.mA420:
                            // Engineering limits are also kept in thousandths. For example, 12.345
                            // becomes 12345, and the rest is cut off by the int cast.
                            listViewExStandardModeConfig.GetCellDecimal(cellStandardModeChannelCalmAmVEngUnitsLow[i], out doubleValue);
                            int englow = (int)(doubleValue * 1000);
                            listViewExStandardModeConfig.GetCellDecimal(cellStandardModeChannelCalmAmVEngUnitsHigh[i], out doubleValue);
                            int enghigh = (int)(doubleValue * 1000);
                            header.SetHardwareChannelmAmVEngUnitsRange(i, englow, enghigh);

                            // The units combo values are unit list indexes built in
                            // UpdateStandardModeCyviRelUnitsCombo, stored here as the channel's
                            // engineering units code.
                            listViewExStandardModeConfig.GetCellComboText(cellStandardModeChannelCalmAmVUnitsCombos[i], out string unitsText, out int unitsCode);

                            header.SetHardwareChannelmAmVEngUnits(i, (ushort)unitsCode);


                            // Raw limits are whole numbers, read from numeric cells and narrowed
                            // to int.
                            listViewExStandardModeConfig.GetCellNumber(cellStandardModeChannelCalmAmVRawLow[i], out valueLong);
                            int rawlow = (int)valueLong;
                            listViewExStandardModeConfig.GetCellNumber(cellStandardModeChannelCalmAmVRawHigh[i], out valueLong);
                            int rawhigh = (int)valueLong;
                            header.SetHardwareChannelmARawRange(i, rawlow, rawhigh);

                            // The sensor combo is read back last for mA channels. The event
                            // handler may already have written the same value.
                            listViewExStandardModeConfig.GetCellComboText(cellStandardModeChannelSensor[i], out unitsText, out unitsCode);
                            header.SetHardwareChannelSensor(i, (byte)unitsCode);

                            break;
                    }
                }
            }
            // A channel combo value of 0 or more sets that channel and makes the file Waiting. The
            // -1 entry disables the file and leaves its stored channel unchanged.
            for (index = 0; index < files; ++index)
            {
                listViewExStandardModeConfig.GetCellComboText(cellStandardModeFileChannelCombos[index], out string comboText, out int comboNum);
                if (comboNum >= 0)
                {
                    header.SetHardwareChannel(index, comboNum);
                    header.SetRecordingStatus(index, RecordingStatus.Waiting);
                }
                else
                {
                    header.SetRecordingStatus(index, RecordingStatus.Disabled);
                }

                listViewExStandardModeConfig.GetCellComboText(cellStandardModeFileLoggingModeCombos[index], out comboText, out comboNum);
                // The combo values are the LoggingModes numbers themselves, so they are cast back
                // directly.
                header.SetLoggingMode(index, (LoggingModes)comboNum);
            }

            if (displayPITPulseDivider)
            {
                // The numeric cell is limited to 1–100 when created, so the byte cast keeps the
                // value.
                listViewExStandardModeConfig.GetCellNumber(cellStandardModePITPulseDivider, out long divider);
                header.SetPITPulseDivider((byte)divider);
            }

            // CosMic specific
            if (header.LoggerHasDisplay())
            {
                // Display rows are copied back from the same four combos that the event handler
                // reads.
                for (int i = 0; i < cellStandardModeDisplay1ChannelCombos.Length; ++i)
                {
                    listViewExStandardModeConfig.GetCellComboText(cellStandardModeDisplay1ChannelCombos[i], out string comboText, out int comboNum);
                    header.SetDisplayChannelLeft(i, (byte)comboNum);
                    listViewExStandardModeConfig.GetCellComboText(cellStandardModeDisplay2ChannelCombos[i], out comboText, out comboNum);
                    header.SetDisplayChannelRight(i, (byte)comboNum);
                    listViewExStandardModeConfig.GetCellComboText(cellStandardModeDisplay1ModeCombos[i], out comboText, out comboNum);
                    header.SetDisplayModeLeft(i, (byte)comboNum);
                    listViewExStandardModeConfig.GetCellComboText(cellStandardModeDisplay2ModeCombos[i], out comboText, out comboNum);
                    header.SetDisplayModeRight(i, (byte)comboNum);
                }
            }
        }

        /// <summary>
        /// Rebuilds the grid from the header this object already holds.
        /// </summary>
        public void CreateGCRLoggerParametersListStandard(bool isCurrentDownloadHeader)
        {
            CreateGCRLoggerParametersListStandard(header, isCurrentDownloadHeader);
        }

        /// <summary>
        /// Builds the whole grid from configHeader. The header is kept for all later events and
        /// uploads, and the groups are added top to bottom in display order.
        /// </summary>
        public void CreateGCRLoggerParametersListStandard(ValbeLia configHeader, bool isCurrentDownloadHeader)
        {
            header = configHeader;
            // The mode strings must be ready before the files group builds its mode combos.
            loggingModeValuesDigital = header.GetLoggingModeValuesDigital();
            loggingModeValuesAnalogue = header.GetLoggingModeValuesAnalogue();
            loggingModeStringsDigital = new string[loggingModeValuesDigital.Length];
            for (int i = 0; i < loggingModeValuesDigital.Length; i++)
            {
                loggingModeStringsDigital[i] = GetLoggingModeText((LoggingModes)loggingModeValuesDigital[i]);
            }
            loggingModeStringsAnalogue = new string[loggingModeValuesAnalogue.Length];
            for (int i = 0; i < loggingModeValuesAnalogue.Length; i++)
            {
                loggingModeStringsAnalogue[i] = GetLoggingModeText((LoggingModes)loggingModeValuesAnalogue[i]);
            }


            // Clears the grid and sets up one parameter column and five value columns, then lays
            // out every group from scratch.
            listViewExStandardModeConfig.ClearAllItems();
            listViewExStandardModeConfig.GridLines = false;
            listViewExStandardModeConfig.Columns.Add("Parameter", 150, HorizontalAlignment.Left);
            listViewExStandardModeConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewExStandardModeConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewExStandardModeConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewExStandardModeConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewExStandardModeConfig.Columns.Add("Value", 100, HorizontalAlignment.Left); // channel calibration


            // Set again before the groups are built, because the calibration, files and display
            // groups all size arrays from it.
            channelCount = header.GetLoggerHardwareChannelHeaderCount();

            CreateStandardModeConfigIdentityGroup(isCurrentDownloadHeader);
            CreateStandardModeConfigRecordingInfoGroup();
            CreateStandardModeConfigChannelCalibrationGroup();
            CreateStandardModeConfigPITPulseDividerGroup();
            CreateStandardModeConfigFilesGroup();

            // The display units and display groups are built only for loggers with a display.
            // Their arrays stay unset otherwise, which is why the event and upload code checks
            // LoggerHasDisplay first.
            if (header.LoggerHasDisplay())
            {
                CreateStandardModeConfigDisplayUnitsGroup();
                CreateStandardModeConfigDisplayGroup();
            }
        }

        /// <summary>
        /// Identity group: the upload box, the editable identity text, the logger clock, and the
        /// scratch pad button. It ends with an empty spacer row.
        /// </summary>
        private void CreateStandardModeConfigIdentityGroup(bool isCurrentDownloadHeader)
        {
            ListViewItem separatorItem = listViewExStandardModeConfig.CreateListSeperatorItem(WordFiles.Words.GetText(71), 2);
            listViewExStandardModeConfig.CreateListSeperatorItemSpacers(ref separatorItem, 3);
            // Each group's upload box is created unticked and is not printable.
            cellStandardModeIdentityCommentUpload = listViewExStandardModeConfig.CreateListSeperatorCheckItem(ref separatorItem, WordFiles.Words.GetText(72), false, 1, "Check to upload these parameters");
            listViewExStandardModeConfig.MakeCellPrintable(cellStandardModeIdentityCommentUpload, false);

            // Identity Edit Box
            ListViewItem item;
            item = listViewExStandardModeConfig.CreateListItem(WordFiles.Words.GetTextPrompt(73));
            // The identity text edit cell, built from the header's identity string.
            cellStandardModeIdentity = listViewExStandardModeConfig.CreateListFolderSubItem(ref item, this.header.GetIdentityString(), 64, 4, "");

            // Get the logger's real-time clock
            ListViewItem loggertimeitem;

            loggertimeitem = listViewExStandardModeConfig.CreateListItem(WordFiles.Words.GetTextPrompt(175));

            int[] time;
            header.GetRealTime(out time);

            // The header's clock array holds time first, then date: hours, minutes and seconds,
            // then day, month and year. It is shown as a time cell and a long date cell.
            long loggerTime = TimeCoversions.TimeDateToTicks(time[0], time[1], time[2],
                            time[3], time[4], time[5]);
            TimeCoversions.TicksToLongDateString(loggerTime, out string timechar);
            TimeCoversions.TicksToTimeString(loggerTime, out string timechar1, true, false, true);

            listViewExStandardModeConfig.CreateListSubItem(ref loggertimeitem, timechar1);
            listViewExStandardModeConfig.CreateListSubItem(ref loggertimeitem, timechar);

            // Clock error from the header. It is shown only for the header just downloaded, and
            // only when it is at least 300 in size. For example, -450 is shown and 299 is not.
            long timeOffset = header.GetRealTimeError();

            if (isCurrentDownloadHeader)
            {
                if (timeOffset >= 300 || timeOffset <= -300)
                {
                    listViewExStandardModeConfig.CreateListSubItem(ref loggertimeitem, WordFiles.Words.GetTextPrompt(181));
                    listViewExStandardModeConfig.CreateListSubItem(ref loggertimeitem, timeOffset.ToString());
                }
            }

            ListViewItem item5 = listViewExStandardModeConfig.CreateListItem(WordFiles.Words.GetTextPrompt(265));
            string scratchPad = header.GetScratchPadString();
            scratchPad = header.CreateScratchPadDisplayString(scratchPad);
            // The button shows the display form of the scratch pad. Clicking it opens the editor
            // form in the user event handler.
            cellStandardModeScratchPadButton = listViewExStandardModeConfig.CreateListButtonSubItem(ref item5, scratchPad, 5, "");

            listViewExStandardModeConfig.CreateListItem("");
        }

        private void CreateStandardModeConfigRecordingInfoGroup()
        {
            ListViewItem separatorItem = listViewExStandardModeConfig.CreateListSeperatorItem(WordFiles.Words.GetText(74), 2);
            listViewExStandardModeConfig.CreateListSeperatorItemSpacers(ref separatorItem, 3);
            cellStandardModeRecordingInfoUpload = listViewExStandardModeConfig.CreateListSeperatorCheckItem(ref separatorItem, WordFiles.Words.GetText(72), false, 1, "Check to upload these parameters");
            listViewExStandardModeConfig.MakeCellPrintable(cellStandardModeRecordingInfoUpload, false);

            // Picks which file's recording settings fill the single set of cells: the first file
            // found in each of the stopped, waiting and recording states.
            int lastIndex = -1;
            int lastEnabledIndex = -1;
            int lastModeIndex = -1;
            int displayIndex = 0;
            RecordingStatus fileStatus = default;
            int files = header.GetLoggerDataHeaderCount();
            for (int i = 0; i < files; i++)
            {
                // Files whose status cannot be read are skipped, the same as disabled files.
                if (!header.GetRecordingStatus(i, out fileStatus))
                    continue;

                switch (fileStatus)
                {
                    case RecordingStatus.Disabled:
                        continue;
                    case RecordingStatus.Stopped:
                        if (lastIndex != -1)
                            continue;
                        lastIndex = i;
                        continue;
                    case RecordingStatus.Waiting:
                        if (lastEnabledIndex != -1)
                            continue;
                        lastEnabledIndex = i;
                        continue;
                    case RecordingStatus.Recording:
                        if (lastModeIndex != -1)
                            continue;
                        lastModeIndex = i;
                        continue;
                    default:
                        continue;
                }
            }
            // Later tests override earlier ones, so the priority is recording, then waiting, then
            // stopped, then file 0. For example, with file 1 stopped and file 3 waiting, file 3's
            // times are shown.
            displayIndex = 0;
            // The checks run from lowest to highest priority, so each match overrides the one
            // before it.
            if (lastIndex >= 0)
            {
                displayIndex = lastIndex;
            }
            if (lastEnabledIndex >= 0)
            {
                displayIndex = lastEnabledIndex;
            }
            if (lastModeIndex >= 0)
            {
                displayIndex = lastModeIndex;
            }

            // Record start time
            header.GetRecordStartTime(displayIndex, out int[] time);
            // Start time and date cells come from the chosen file's time array, laid out as hours,
            // minutes and seconds, then day, month and year.
            ListViewItem startTimeItem = listViewExStandardModeConfig.CreateListItem(WordFiles.Words.GetTextPrompt(75));
            cellStandardModeRecordingStartTime = listViewExStandardModeConfig.CreateListTimeSubItem(ref startTimeItem, time[0], time[1], time[2], "Enter Main Recording Start Record Time");
            cellStandardModeRecordingStartDate = listViewExStandardModeConfig.CreateListDateSubItem(ref startTimeItem, time[3], time[4], time[5], "Enter Main Recording Start Record Date");

            // Record stop time
            header.GetRecordStopTime(displayIndex, out time);
            ListViewItem stopTimeItem = listViewExStandardModeConfig.CreateListItem(WordFiles.Words.GetTextPrompt(76));
            cellStandardModeRecordingStopTime = listViewExStandardModeConfig.CreateListTimeSubItem(ref stopTimeItem, time[0], time[1], time[2], "Enter Main Recording Stop Time");
            cellStandardModeRecordingStopDate = listViewExStandardModeConfig.CreateListDateSubItem(ref stopTimeItem, time[3], time[4], time[5], "Enter Main Recording Stop Date");
            // Stop-enable check cell, on the same row as the stop time.
            header.GetStopEnabled(displayIndex, out bool stopTime);
            cellStandardModeRecordingStopEnable = listViewExStandardModeConfig.CreateListCheckItem(ref stopTimeItem, WordFiles.Words.GetText(77), stopTime);

            // Record data logging rate
            ListViewItem recordingItem = listViewExStandardModeConfig.CreateListItem(WordFiles.Words.GetTextPrompt(78));
            header.GetDataLoggingRate(displayIndex, out int[] hhmmss);
            cellStandardModeRecordingLoggingRate = listViewExStandardModeConfig.CreateListTimeSubItem(ref recordingItem, hhmmss[0], hhmmss[1], hhmmss[2], "Enter Main Recording Stop Time");

            // The sample rate prompt is label text on the rate row and is made read-only.
            cellStandardModeRecordingSampleRatePrompt = listViewExStandardModeConfig.CreateListPromptSubItem(ref recordingItem, WordFiles.Words.GetTextPrompt(267), 1, "");
            listViewExStandardModeConfig.MakeCellEditable(cellStandardModeRecordingSampleRatePrompt, false);

            header.GetDataSampleRate(displayIndex, out int[] hhmmss2);
            cellStandardModeRecordingSampleRate = listViewExStandardModeConfig.CreateListTimeSubItem(ref recordingItem, hhmmss2[0], hhmmss2[1], hhmmss2[2], "Enter Main Recording Stop Time");

            // Memory Type
            ListViewItem memoryItem = listViewExStandardModeConfig.CreateListItem(WordFiles.Words.GetTextPrompt(79));
            string[] memoryStrings = { WordFiles.Words.GetText(80), WordFiles.Words.GetText(81) };
            int[] memoryValues = { 0, 1 };
            header.GetIsCyclic(displayIndex, out bool isCyclic);
            // Item 0 is the cyclic entry and item 1 the other one. The same mapping is used when
            // the choice is read back.
            cellStandardModeRecordingMemory = listViewExStandardModeConfig.CreateListComboSubItem(ref memoryItem, memoryStrings, memoryValues, isCyclic ? 0 : 1, "Select Main Recording Memory Type");
            listViewExStandardModeConfig.CreateListItem("");
        }

        /// <summary>
        /// Calibration group: one row per digital channel and two rows per mA channel. Cell
        /// references go into the per-channel arrays, and -1 marks cells a channel does not have.
        /// </summary>
        private void CreateStandardModeConfigChannelCalibrationGroup()
        {
            channelCount = header.GetLoggerHardwareChannelHeaderCount();

            // These two arrays are set even when the group is skipped, so the user event handler
            // can still index them. The other calibration arrays stay null then.
            cellStandardModeDigitalChannelCal = new long[channelCount];
            cellStandardModeTotalizer = new long[channelCount];
            for (int i = 0; i < channelCount; i++)
            {
                cellStandardModeDigitalChannelCal[i] = -1;
                cellStandardModeTotalizer[i] = -1;
            }

            string prompt;
            ListViewItem item;

            // The group, with its upload box, exists only when the logger has digital or mA
            // channels.
            if (header.GetDigitalChannelCount() > 0 || header.Get420mAChannelCount() > 0)
            {
                ListViewItem separatorItem = listViewExStandardModeConfig.CreateListSeperatorItem(WordFiles.Words.GetText(173), 2);
                listViewExStandardModeConfig.CreateListSeperatorItemSpacers(ref separatorItem, 3);
                cellStandardModeChannelUpload = listViewExStandardModeConfig.CreateListSeperatorCheckItem(ref separatorItem, WordFiles.Words.GetText(72), false, 1, "Check to upload these parameters");
                listViewExStandardModeConfig.MakeCellPrintable(cellStandardModeChannelUpload, false);
                channelCount = header.GetLoggerHardwareChannelHeaderCount();
                cellStandardModeDigitalChannelCal = new long[channelCount];
                cellStandardModeTotalizer = new long[channelCount];
                cellStandardModeChannelCalmAmVEngUnitsLow = new long[channelCount];
                cellStandardModeChannelCalmAmVEngUnitsHigh = new long[channelCount];
                cellStandardModeChannelSensor = new long[channelCount];
                cellStandardModeChannelCalmAmVRawLow = new long[channelCount];
                cellStandardModeChannelCalmAmVRawHigh = new long[channelCount];
                cellStandardModeChannelCalmAmVUnitsCombos = new long[channelCount];

                // Sensor names and codes from the unit store, shared by every channel's sensor
                // combo.
                int sensorTypeCount = Units.GetInstance().GetSensorTypeCount();
                string[] strSensorType = new string[sensorTypeCount];
                int[] sensorTypeCode = new int[sensorTypeCount];
                Units.sensorTypeStruct sensorType = new Units.sensorTypeStruct();
                for (int i = 0; i < sensorTypeCount; i++)
                {
                    Units.GetInstance().GetSensorType(i, out sensorType);
                    strSensorType[i] = sensorType.sensorTypeName;
                    sensorTypeCode[i] = sensorType.sensorTypeCode;
                }

                for (int i = 0; i < channelCount; i++)
                {
                    HardwareChannelType analogueType = default;
                    header.GetHardwareChannelType(i, out analogueType);
                    cellStandardModeDigitalChannelCal[i] = -1;    //Initialise controls to none
                    cellStandardModeTotalizer[i] = -1;
                    cellStandardModeChannelCalmAmVEngUnitsLow[i] = -1;
                    cellStandardModeChannelCalmAmVEngUnitsHigh[i] = -1;
                    cellStandardModeChannelSensor[i] = -1;
                    cellStandardModeChannelCalmAmVRawLow[i] = -1;
                    cellStandardModeChannelCalmAmVRawHigh[i] = -1;
                    cellStandardModeChannelCalmAmVUnitsCombos[i] = -1;
                    // The stored sensor code picks the combo item, since the combo values are the
                    // sensor codes.
                    header.GetHardwareChannelSensor(i, out byte headerSenserCode);

                    switch (analogueType)
                    {
                        case HardwareChannelType.Digital:
                            prompt = WordFiles.Words.GetTextD(83, (i + 1));
                            prompt += " - ";
                            prompt += WordFiles.Words.GetTextPrompt(116);
                            item = listViewExStandardModeConfig.CreateListItem(prompt);
                            // Digital channels show the sensor combo read-only.
                            cellStandardModeChannelSensor[i] = listViewExStandardModeConfig.CreateListComboSubItem(ref item, strSensorType, sensorTypeCode, headerSenserCode);
                            listViewExStandardModeConfig.MakeCellEditable(cellStandardModeChannelSensor[i], false);

                            double dblMin = -10000.0;
                            double dblMax = 10000.0;
                            double dvdend;

                            // Units per pulse are kept in thousandths, so 2500 shows as 2.5.
                            header.GetHardwareChannelUnitsPulse(i, out uint units);
                            double unitsFraction = units;
                            unitsFraction /= 1000.0;
                            listViewExStandardModeConfig.CreateListSubItem(ref item, WordFiles.Words.GetTextPrompt(176));
                            cellStandardModeDigitalChannelCal[i] = listViewExStandardModeConfig.CreateListDecimalSubItem(ref item, unitsFraction, dblMin, dblMax, "", 1, "");

                            listViewExStandardModeConfig.CreateListSubItem(ref item, WordFiles.Words.GetTextPrompt(178), 1);
                            long meterPulses = 0;
                            header.GetHardwareChannelMeterPulses(i, out meterPulses);

                            // Meter pulses converted to a totaliser reading: pulses × units / 1000
                            // / 1000. For example, 400000 × 2500 / 1,000,000 = 1000. This is the
                            // inverse of the write-back.
                            dvdend = meterPulses;
                            dvdend *= units;
                            dvdend /= 1000.0;
                            dvdend /= 1000.0;

                            // The totaliser cell takes values from 0 up to 999999999 and is shown
                            // with four decimal places.
                            cellStandardModeTotalizer[i] = listViewExStandardModeConfig.CreateListDecimalSubItem(ref item, dvdend, 0, 999999999.0, "000000000.0000", 1, "");
                            listViewExStandardModeConfig.UpdateCellDecimalColor(cellStandardModeTotalizer[i], Color.Black, Color.Red);
                            break;
                        case HardwareChannelType.mA420:
                            dblMin = -10000.0;
                            dblMax = 10000.0;
                            prompt = WordFiles.Words.GetTextD(83, (i + 1));
                            prompt += " - ";
                            prompt += WordFiles.Words.GetTextPrompt(117);
                            item = listViewExStandardModeConfig.CreateListItem(prompt);
                            // mA channels keep the sensor combo editable. A change there rebuilds
                            // this channel's units combo and display units in the event handler.
                            cellStandardModeChannelSensor[i] = listViewExStandardModeConfig.CreateListComboSubItem(ref item, strSensorType, sensorTypeCode, headerSenserCode);

                            header.GetHardwareChannelmARawRange(i, out int rawlow, out int rawhigh);

                            listViewExStandardModeConfig.CreateListSubItem(ref item, WordFiles.Words.GetTextPrompt(484));
                            // Raw limits are numeric cells limited to -10000..10000.
                            cellStandardModeChannelCalmAmVRawLow[i] = listViewExStandardModeConfig.CreateListNumericSubItem(ref item, rawlow, (long)dblMin, (long)dblMax, "", 1, "");
                            listViewExStandardModeConfig.CreateListSubItem(ref item, WordFiles.Words.GetTextPrompt(483));
                            cellStandardModeChannelCalmAmVRawHigh[i] = listViewExStandardModeConfig.CreateListNumericSubItem(ref item, rawhigh, (long)dblMin, (long)dblMax, "", 1, "");

                            // A second row holds the units combo and the engineering limits. The
                            // combo starts with a single blank entry and is filled by
                            // UpdateStandardModeConfigmAmVEngUnits.
                            ListViewItem item2 = listViewExStandardModeConfig.CreateListItem("");
                            cellStandardModeChannelCalmAmVUnitsCombos[i] = listViewExStandardModeConfig.CreateListComboSubItem(ref item2, new string[1] { "" }, new int[1] { 0 }, 0, 1, "");
                            UpdateStandardModeConfigmAmVEngUnits(i);

                            header.GetHardwareChannelmAmVEngUnitsRange(i, out int mAEnglow, out int mAEnghigh);
                            ushort mAEngUnits = 0;
                            header.GetHardwareChannelmAmVEngUnits(i, out mAEngUnits);

                            // Engineering limits are kept in thousandths, so 12345 shows as
                            // 12.345, with three decimal places.
                            unitsFraction = mAEnglow;
                            unitsFraction /= 1000.0;
                            listViewExStandardModeConfig.CreateListSubItem(ref item2, WordFiles.Words.GetTextPrompt(234));
                            cellStandardModeChannelCalmAmVEngUnitsLow[i] = listViewExStandardModeConfig.CreateListDecimalSubItem(ref item2, unitsFraction, dblMin, dblMax, "0.000", 1, "");

                            unitsFraction = mAEnghigh;
                            unitsFraction /= 1000.0;
                            listViewExStandardModeConfig.CreateListSubItem(ref item2, WordFiles.Words.GetTextPrompt(235));
                            cellStandardModeChannelCalmAmVEngUnitsHigh[i] = listViewExStandardModeConfig.CreateListDecimalSubItem(ref item2, unitsFraction, dblMin, dblMax, "0.000", 1, "");
                            break;
                        // Pressure and other channel types get no calibration row.
                        default:
                            break;
                    }
                }
            }
            listViewExStandardModeConfig.CreateListItem("");
        }

        private void CreateStandardModeConfigPITPulseDividerGroup()
        {
            // The group exists only for the silo protocol. Its cell references stay unset
            // otherwise.
            if (displayPITPulseDivider)
            {
                ListViewItem separatorItem = listViewExStandardModeConfig.CreateListSeperatorItem("PIT", 2);
                listViewExStandardModeConfig.CreateListSeperatorItemSpacers(ref separatorItem, 3);
                cellStandardModePITPulseDividerUpload = listViewExStandardModeConfig.CreateListSeperatorCheckItem(ref separatorItem, WordFiles.Words.GetText(72), false, 1, "Check to upload these parameters");
                listViewExStandardModeConfig.MakeCellPrintable(cellStandardModePITPulseDividerUpload, false);

                ListViewItem pitPulseDividerItem = listViewExStandardModeConfig.CreateListItem(WordFiles.Words.GetTextPrompt(657));
                // The divider cell takes values from 1 to 100.
                cellStandardModePITPulseDivider = listViewExStandardModeConfig.CreateListNumericSubItem(ref pitPulseDividerItem, (long)header.GetPITPulseDivider(), 1, 100, "", "");
                listViewExStandardModeConfig.CreateListItem("");
            }
        }

        private void CreateStandardModeConfigFilesGroup()
        {
            // The working status array is refreshed from the header each time the grid is built.
            int fileCount = header.GetLoggerDataHeaderCount();
            currentRecordingStatus = new RecordingStatus[fileCount];
            for (int i = 0; i < fileCount; i++)
            {
                header.GetRecordingStatus(i, out currentRecordingStatus[i]);
            }

            ListViewItem separatorItem = listViewExStandardModeConfig.CreateListSeperatorItem(WordFiles.Words.GetText(82), 2);
            listViewExStandardModeConfig.CreateListSeperatorItemSpacers(ref separatorItem, 3);
            cellStandardModeFilesUpload = listViewExStandardModeConfig.CreateListSeperatorCheckItem(ref separatorItem, WordFiles.Words.GetText(72), false, 1, "Check to upload these parameters");
            listViewExStandardModeConfig.MakeCellPrintable(cellStandardModeFilesUpload, false);


            channelCount = header.GetLoggerHardwareChannelHeaderCount();
            RecordingStatus recordingStatus = default;

            ListViewItem item;
            string prompt;

            // One extra entry: each channel maps to its index, and a final entry maps to -1 for no
            // channel. For example, 3 channels give codes 0, 1, 2 and -1.
            string[] strChannel = new string[channelCount + 1];
            int[] channelCode = new int[channelCount + 1];

            cellStandardModeFileLoggingModeCombos = new long[header.GetLoggerDataHeaderCount()];

            for (int i = 0; i < channelCount; i++)
            {
                HardwareChannelType analogueType = default;
                header.GetHardwareChannelType(i, out analogueType);
                strChannel[i] = WordFiles.Words.GetTextD(83, (i + 1));
                strChannel[i] += "   -   ";
                switch (analogueType)
                {
                    case HardwareChannelType.Pressure:
                        strChannel[i] += WordFiles.Words.GetText(115);
                        break;
                    case HardwareChannelType.mA420:
                        strChannel[i] += WordFiles.Words.GetText(117);
                        break;
                    case HardwareChannelType.Digital:
                        strChannel[i] += WordFiles.Words.GetText(116);
                        break;
                }
                channelCode[i] = i;
            }
            strChannel[channelCount] = WordFiles.Words.GetText(111);
            channelCode[channelCount] = -1;

            cellStandardModeFileChannelCombos = new long[fileCount];
            cellStandardModeFileRecordingStateButton = new long[fileCount];

            for (int i = 0; i < fileCount; i++)
            {
                // One row per file: a channel combo, a logging mode combo, a read-only spacer, and
                // a state button.
                prompt = WordFiles.Words.GetTextDPrompt(84, (i + 1));
                item = listViewExStandardModeConfig.CreateListItem(prompt);
                header.GetRecordingStatus(i, out recordingStatus);
                header.GetHardwareChannel(i, out byte recordingChannel);
                int comboCode = recordingChannel;
                // A disabled file shows the -1 entry, whatever channel is stored for it.
                if (recordingStatus == RecordingStatus.Disabled)
                {
                    comboCode = -1;
                }
                cellStandardModeFileChannelCombos[i] = listViewExStandardModeConfig.CreateListComboSubItem(ref item, strChannel, channelCode, comboCode, 2, "Select Main Recording Memory Type");

                LoggingModes loggingMode = default;
                header.GetLoggingModeForLoggerConfiguration(i, out loggingMode);
                HardwareChannelType analogueType = default;
                // The mode list comes from the stored channel's type even for a disabled file.
                // Pressure and mA use the analogue list; any other type uses the digital list.
                header.GetHardwareChannelType(recordingChannel, out analogueType);

                switch (analogueType)
                {
                    case HardwareChannelType.Pressure:
                    case HardwareChannelType.mA420:
                        cellStandardModeFileLoggingModeCombos[i] = listViewExStandardModeConfig.CreateListComboSubItem(ref item, loggingModeStringsAnalogue, loggingModeValuesAnalogue, (int)loggingMode, 1, "Select Logging Mode");
                        break;
                    default:
                        cellStandardModeFileLoggingModeCombos[i] = listViewExStandardModeConfig.CreateListComboSubItem(ref item, loggingModeStringsDigital, loggingModeValuesDigital, (int)loggingMode, 1, "Select Logging Mode");
                        break;
                }

                long recordingStateButton = listViewExStandardModeConfig.CreateListPromptSubItem(ref item, "", 1, "");
                listViewExStandardModeConfig.MakeCellEditable(recordingStateButton, false);
                cellStandardModeFileRecordingStateButton[i] = listViewExStandardModeConfig.CreateListButtonSubItem(ref item, "", 1, "");
            }

            // Sets the state button texts once all buttons exist.
            UpdateFileRecordingStates();

            listViewExStandardModeConfig.CreateListItem("");
        }
        /// <summary>
        /// Sets each file's state button text from the header status and makes the button read-only
        /// unless the file is recording or waiting.
        /// </summary>
        private void UpdateFileRecordingStates()
        {
            RecordingStatus recordingStatus = default;
            int fileCount = header.GetLoggerDataHeaderCount();
            for (int i = 0; i < fileCount; i++)
            {
                header.GetRecordingStatus(i, out recordingStatus);
                string buttonText = "";
                switch (recordingStatus)
                {
                    case RecordingStatus.Stopped:
                        buttonText += WordFiles.Words.GetText(254);
                        break;
                    case RecordingStatus.Waiting:
                        buttonText += WordFiles.Words.GetTextButton(255);
                        break;
                    case RecordingStatus.Recording:
                        buttonText += WordFiles.Words.GetTextButton(256);
                        break;
                    case RecordingStatus.Disabled:
                    default:
                        buttonText += WordFiles.Words.GetText(111);
                        break;
                }
                // Disabled files, and any unlisted status, show the same text as the disabled
                // channel entry.
                listViewExStandardModeConfig.SetCellText(cellStandardModeFileRecordingStateButton[i], buttonText);

                // The state button stays editable only while a file is recording or waiting, the
                // only states the stop form can act on.
                switch (recordingStatus)
                {
                    case RecordingStatus.Recording:
                    case RecordingStatus.Waiting:
                        break;
                    case RecordingStatus.Stopped:
                    default:
                        listViewExStandardModeConfig.MakeCellEditable(cellStandardModeFileRecordingStateButton[i], false);
                        break;
                }
            }
        }


        /// <summary>
        /// Rebuilds a file's mode combo for the analogue or digital list of the given channel,
        /// keeping the file's stored mode as the selection. The event handler passes the raw combo
        /// value, which is -1 for a disabled file.
        /// </summary>
        private void UpdateStandardLoggingModeCombo(int fileNumber, int hardwareChannel)
        {
            HardwareChannelType analogueType = default;
            header.GetHardwareChannelType(hardwareChannel, out analogueType);
            LoggingModes currentLoggingMode = default;
            header.GetLoggingModeForLoggerConfiguration(fileNumber, out currentLoggingMode);

            switch (analogueType)
            {
                case HardwareChannelType.Pressure:
                case HardwareChannelType.mA420:
                    listViewExStandardModeConfig.UpdateComboBoxItem(cellStandardModeFileLoggingModeCombos[fileNumber], loggingModeStringsAnalogue, loggingModeValuesAnalogue, (int)currentLoggingMode);
                    break;
                default:
                    listViewExStandardModeConfig.UpdateComboBoxItem(cellStandardModeFileLoggingModeCombos[fileNumber], loggingModeStringsDigital, loggingModeValuesDigital, (int)currentLoggingMode);
                    break;
            }
        }


        private void CreateStandardModeConfigDisplayUnitsGroup()
        {
            // CosMic Specific
            cellStandardModeDisplayChannelUnitsCombos = new long[channelCount];

            ListViewItem separatorItem = listViewExStandardModeConfig.CreateListSeperatorItem(WordFiles.Words.GetText(404), 2);
            listViewExStandardModeConfig.CreateListSeperatorItemSpacers(ref separatorItem, 3);
            cellStandardModeDisplayUnitsUpload = listViewExStandardModeConfig.CreateListSeperatorCheckItem(ref separatorItem, WordFiles.Words.GetText(72), false, 1, "Check to upload these parameters");
            listViewExStandardModeConfig.MakeCellPrintable(cellStandardModeDisplayUnitsUpload, false);

            string[] strChannel = new string[1] { "" };
            int[] channelCode = new int[1] { 0 };

            for (int i = 0; i < channelCount; i++)
            {
                string prompt = WordFiles.Words.GetTextD(83, (i + 1));
                ListViewItem item = listViewExStandardModeConfig.CreateListItem(prompt);

                HardwareChannelType analogueType = default;
                header.GetHardwareChannelType(i, out analogueType);

                string channelType;
                switch (analogueType)
                {
                    case HardwareChannelType.Pressure:
                        channelType = WordFiles.Words.GetText(115);
                        break;
                    case HardwareChannelType.mA420:
                        channelType = WordFiles.Words.GetText(117);
                        break;
                    case HardwareChannelType.Digital:
                        channelType = WordFiles.Words.GetText(116);
                        break;
                    default:
                        channelType = "";
                        break;
                }
                // A read-only type label, then the units combo, on each channel's row.
                listViewExStandardModeConfig.CreateListSubItem(ref item, channelType);
                cellStandardModeDisplayChannelUnitsCombos[i] = listViewExStandardModeConfig.CreateListComboSubItem(ref item, strChannel, channelCode, 0, 1, "");
                UpdateStandardModeConfigDisplayUnitsGroup(i);
            }
            listViewExStandardModeConfig.CreateListItem("");
        }

        /// <summary>
        /// Fills a channel's engineering units combo from the unit store for the channel's current
        /// sensor, always selecting code 0, and makes it read-only.
        /// </summary>
        private void UpdateStandardModeConfigmAmVEngUnits(int channel)
        {
            ushort currrentSensor = 0;
            UpdateStandardModeCyviRelUnitsCombo(channel, cellStandardModeChannelCalmAmVUnitsCombos[channel], currrentSensor);
            listViewExStandardModeConfig.MakeCellEditable(cellStandardModeChannelCalmAmVUnitsCombos[channel], false);
        }

        private void UpdateStandardModeCyviRelUnitsCombo(int channel, long cellcombo, ushort unitCode)
        {
            // Only the low byte of the code is kept as the selection. For example, 0x0102 becomes
            // 0x02.
            unitCode &= 0x0ff;
            Units.unitStruct unitstruct = new Units.unitStruct();
            header.GetHardwareChannelSensor(channel, out byte sensor);
            // The list depends on the configured units base type and on the sensor stored in the
            // header, so it must be rebuilt after a sensor change.
            int unitCount = Units.GetInstance().GetCount(ConfigurationStore.Configuration.GetInstance().GetConfiguration().Units.unitsBaseType, sensor);
            string[] strUnits = new string[unitCount];
            int[] unitCode1 = new int[unitCount];
            for (int index = 0; index < unitCount; ++index)
            {
                Units.GetInstance().GetUnit(index, ConfigurationStore.Configuration.GetInstance().GetConfiguration().Units.unitsBaseType,sensor, out unitstruct);
                strUnits[index] = unitstruct.unitName;
                // The combo values are plain indexes 0..count-1, not unit codes from the store.
                unitCode1[index] = index;
            }
            listViewExStandardModeConfig.UpdateComboBoxItem(cellcombo, strUnits, unitCode1, unitCode);
        }

        /// <summary>
        /// Refreshes a channel's display units combo from the header's stored units. Called when
        /// the group is built and again when a sensor changes.
        /// </summary>
        private void UpdateStandardModeConfigDisplayUnitsGroup(int channel)
        {
            ushort currrentUnits = 0;
            header.GetHardwareChannelUnits(channel, out currrentUnits);            
            UpdateStandardModeConfigUnitsCombo(channel, cellStandardModeDisplayChannelUnitsCombos[channel], currrentUnits);
        }

        /// <summary>
        /// Fills a display units combo from fixed code tables, chosen by channel type, sensor and
        /// units base type. The selection is the header's stored units, read again here.
        /// </summary>
        private void UpdateStandardModeConfigUnitsCombo(int channel, long cellcombo, ushort unit)
        {
            string[] m3Units = new string[8] { "Litres/sec", "Litres/Min", "Litres/Hour", "Litres/Day",
                            "m3/sec", "m3/Min", "m3/Hour", "m3/Day" };
            int[] m3UnitCode = new int[8] { 0x100, 0x101, 0x102, 0x103, 0x104, 0x105, 0x106, 0x107 };
            string[] gallonsUnits = new string[4] { "Gallons/sec", "Gallons/Min", "Gallons/Hour", "Gallons/Day" };
            int[] gallonsUnitCode = new int[4] { 0x200, 0x201, 0x202, 0x203 };
            string[] presUnits = new string[5] { "m", "PSI", "Bar", "Inches", "Feet" };
            int[] presUnitCode = new int[5] { 0x1000, 0x1001, 0x1002, 0x1003, 0x1004 };
            string[] undefUnits = new string[1] { "" };
            int[] undefUnitCode = new int[1] { 0x1000 };

            HardwareChannelType analogueType = default;
            header.GetHardwareChannelType(channel, out analogueType);

            ushort currentUnits = 0;
            header.GetHardwareChannelUnits(channel, out currentUnits);

            switch (analogueType)
            {
                case HardwareChannelType.Pressure:
                    // A stored code outside the chosen table falls back to the table's first code.
                    // For example, a pressure channel holding 0x102 selects 0x1000.
                    if (currentUnits < presUnitCode[0] || currentUnits > presUnitCode[presUnitCode.Length - 1])
                    {
                        currentUnits = (ushort)presUnitCode[0];
                    }
                    listViewExStandardModeConfig.UpdateComboBoxItem(cellcombo, presUnits, presUnitCode, currentUnits);
                    break;
                case HardwareChannelType.Digital:
                    // Digital channels use the gallons table for base type 2 and the litres/m3
                    // table for any other base type.
                    switch (ConfigurationStore.Configuration.GetInstance().GetConfiguration().Units.unitsBaseType)
                    {
                        case 1:
                        default:
                            if (currentUnits < m3UnitCode[0] || currentUnits > m3UnitCode[m3UnitCode.Length - 1])
                            {
                                currentUnits = (ushort)m3UnitCode[0];
                            }
                            listViewExStandardModeConfig.UpdateComboBoxItem(cellcombo, m3Units, m3UnitCode, currentUnits);
                            break;
                        case 2:
                            if (currentUnits < gallonsUnitCode[0] || currentUnits > gallonsUnitCode[gallonsUnitCode.Length - 1])
                            {
                                currentUnits = (ushort)gallonsUnitCode[0];
                            }
                            listViewExStandardModeConfig.UpdateComboBoxItem(cellcombo, gallonsUnits, gallonsUnitCode, currentUnits);
                            break;
                    }
                    break;
                case HardwareChannelType.mA420:
                    header.GetHardwareChannelSensor(channel,out byte sensor);
                    // mA channels use the sensor: code 0 gets the flow tables, code 1 the pressure
                    // table, and any other code a single blank entry.
                    switch(sensor)
                    {
                        case 0:
                            switch (ConfigurationStore.Configuration.GetInstance().GetConfiguration().Units.unitsBaseType)
                            {
                                case 1:
                                default:
                                    if (currentUnits < m3UnitCode[0] || currentUnits > m3UnitCode[m3UnitCode.Length - 1])
                                    {
                                        currentUnits = (ushort)m3UnitCode[0];
                                    }
                                    listViewExStandardModeConfig.UpdateComboBoxItem(cellcombo, m3Units, m3UnitCode, currentUnits);
                                    break;
                                case 2:
                                    if (currentUnits < gallonsUnitCode[0] || currentUnits > gallonsUnitCode[gallonsUnitCode.Length - 1])
                                    {
                                        currentUnits = (ushort)gallonsUnitCode[0];
                                    }
                                    listViewExStandardModeConfig.UpdateComboBoxItem(cellcombo, gallonsUnits, gallonsUnitCode, currentUnits);
                                    break;
                            }
                            break;
                        case 1:
                            if (currentUnits < presUnitCode[0] || currentUnits > presUnitCode[presUnitCode.Length - 1])
                            {
                                currentUnits = (ushort)presUnitCode[0];
                            }
                            listViewExStandardModeConfig.UpdateComboBoxItem(cellcombo, presUnits, presUnitCode, currentUnits);
                            break;
                        default:
                            listViewExStandardModeConfig.UpdateComboBoxItem(cellcombo, undefUnits, undefUnitCode, currentUnits);
                            break;
                    }
                    break;
                default:
                    listViewExStandardModeConfig.UpdateComboBoxItem(cellcombo, undefUnits, undefUnitCode, currentUnits);
                    break;
            }
        }

        /// <summary>
        /// Eight display rows, each with a left channel, left mode, a prompt, a right channel and
        /// right mode. The rows are built from the header's display settings, and the unused rows
        /// are masked at the end.
        /// </summary>
        private void CreateStandardModeConfigDisplayGroup()
        {

            ListViewItem separatorItem = listViewExStandardModeConfig.CreateListSeperatorItem(WordFiles.Words.GetText(208), 2);
            listViewExStandardModeConfig.CreateListSeperatorItemSpacers(ref separatorItem, 3);
            cellStandardModeDisplayUpload = listViewExStandardModeConfig.CreateListSeperatorCheckItem(ref separatorItem, WordFiles.Words.GetText(72), false, 1, "Check to upload these parameters");
            listViewExStandardModeConfig.MakeCellPrintable(cellStandardModeDisplayUpload, false);
            cellStandardModeDisplay1ChannelCombos = new long[8];
            cellStandardModeDisplay1ModeCombos = new long[8];
            cellStandardModeDisplay2ChannelCombos = new long[8];
            cellStandardModeDisplay2ModeCombos = new long[8];
            cellStandardModeDisplay2RightPrompt = new long[8];

            // Display channel combos list each hardware channel, with the channel index as the
            // value.
            string[] fileStrings = new string[channelCount];
            int[] fileValues = new int[channelCount];
            for (int index = 0; index < channelCount; index++)
            {
                HardwareChannelType analogueType = default;
                header.GetHardwareChannelType(index, out analogueType);
                fileStrings[index] = WordFiles.Words.GetTextD(83, (index + 1));
                fileValues[index] = index;
            }

            int display1LeftChannel, display1RightChannel;
            int display1LeftMode, display1RightMode;
            for (int display = 0; display < 8; display++)
            {
                display1LeftChannel = header.GetDisplayChannelLeft(display);
                display1RightChannel = header.GetDisplayChannelRight(display);
                display1LeftMode = header.GetDisplayModeLeft(display);
                display1RightMode = header.GetDisplayModeRight(display);

                ListViewItem item = listViewExStandardModeConfig.CreateListItem(WordFiles.Words.GetTextPrompt(209));
                cellStandardModeDisplay1ChannelCombos[display] = listViewExStandardModeConfig.CreateListComboSubItem(ref item, fileStrings, fileValues, display1LeftChannel, 1, "");

                HardwareChannelType analogueType = default;
                // The left mode list comes from the left channel's type: pressure gets the
                // pressure list and anything else the flow list.
                header.GetHardwareChannelType(display1LeftChannel, out analogueType);

                switch (analogueType)
                {
                    case HardwareChannelType.Pressure:
                        cellStandardModeDisplay1ModeCombos[display] = CreateStandardDisplayLeftPressureChannelModeCombo(ref item, display1LeftMode);                        
                        break;
                    default:
                        cellStandardModeDisplay1ModeCombos[display] = CreateStandardDisplayLeftFlowChannelModeCombo(ref item, display1LeftMode);
                        break;
                }

                // The prompt before the right side is read-only text, masked along with the rest
                // of the row.
                cellStandardModeDisplay2RightPrompt[display] = listViewExStandardModeConfig.CreateListPromptSubItem(ref item, WordFiles.Words.GetTextPrompt(210), 1, "");
                listViewExStandardModeConfig.MakeCellEditable(cellStandardModeDisplay2RightPrompt[display], false);

                cellStandardModeDisplay2ChannelCombos[display] = listViewExStandardModeConfig.CreateListComboSubItem(ref item, fileStrings, fileValues, display1RightChannel, 1, "Select Right Display Channel");

                header.GetHardwareChannelType(display1RightChannel, out analogueType);

                switch (analogueType)
                {
                    case HardwareChannelType.Pressure:
                        // Right mode choices depend on the left mode, so the left mode is passed
                        // along with the right channel's stored mode.
                        cellStandardModeDisplay2ModeCombos[display] = CreateStandardDisplayRightPressureChannelModeCombo(ref item, display1RightMode, display1LeftMode);
                        break;
                    default:
                        cellStandardModeDisplay2ModeCombos[display] = CreateStandardDisplayRightFlowChannelModeCombo(ref item, display1RightMode, display1LeftMode);
                        break;
                }
            }


            // Masks rows after the first disabled one, using the left modes just read from the
            // header.
            HideDisabledDisplayItems();    

            
        }

        /// <summary>
        /// Scans rows 7 down to 1 using the header's left modes, where 0 means disabled. A disabled
        /// row is masked if the row above is also disabled, and left visible if not, so one free
        /// slot shows after the last used row. The first enabled row met unmasks itself and every
        /// row above it, then the scan stops. Row 0 is never masked. For example, left modes
        /// 1,2,0,0,0,0,0,0 hide rows 3–7 and show rows 0–2.
        /// </summary>
        private void HideDisabledDisplayItems()
        {
            bool hideAbove = false;
            int index;
            bool updateDisplay = false;

            for (index = 7; index > 0; index--)
            {
                hideAbove = false;
                byte leftAbove = header.GetDisplayModeLeft(index - 1);
                byte rightAbove = header.GetDisplayModeRight(index - 1);
                if (leftAbove == 0)
                    hideAbove = true;

                byte leftThis = header.GetDisplayModeLeft(index);
                byte rightThis = header.GetDisplayModeRight(index);
                if (leftThis == 0)
                {
                    if (hideAbove)
                    {
                        // The grid is refreshed at the end only when the mask call on the left
                        // mode cell reports a change.
                        if (!listViewExStandardModeConfig.MaskCell(cellStandardModeDisplay1ModeCombos[index], true))
                            updateDisplay = true;
                        listViewExStandardModeConfig.MaskCell(cellStandardModeDisplay1ChannelCombos[index], true);
                        listViewExStandardModeConfig.MaskCell(cellStandardModeDisplay2ModeCombos[index], true);
                        listViewExStandardModeConfig.MaskCell(cellStandardModeDisplay2ChannelCombos[index], true);
                        listViewExStandardModeConfig.MaskCell(cellStandardModeDisplay2RightPrompt[index], true);
                    }
                    else
                    {
                        if (listViewExStandardModeConfig.MaskCell(cellStandardModeDisplay1ModeCombos[index], false))
                            updateDisplay = true;
                        listViewExStandardModeConfig.MaskCell(cellStandardModeDisplay1ChannelCombos[index], false);
                        listViewExStandardModeConfig.MaskCell(cellStandardModeDisplay2ModeCombos[index], false);
                        listViewExStandardModeConfig.MaskCell(cellStandardModeDisplay2ChannelCombos[index], false);
                        listViewExStandardModeConfig.MaskCell(cellStandardModeDisplay2RightPrompt[index], false);
                    }
                }
                else
                {
                    // Unmasks this row and every row above it down to row 1. This leaves index at
                    // 0, so the outer loop ends after its own decrement.
                    while (index > 0)
                    {
                        if (listViewExStandardModeConfig.MaskCell(cellStandardModeDisplay1ModeCombos[index], false))
                            updateDisplay = true;
                        listViewExStandardModeConfig.MaskCell(cellStandardModeDisplay1ChannelCombos[index], false);
                        listViewExStandardModeConfig.MaskCell(cellStandardModeDisplay2ModeCombos[index], false);
                        listViewExStandardModeConfig.MaskCell(cellStandardModeDisplay2ChannelCombos[index], false);
                        listViewExStandardModeConfig.MaskCell(cellStandardModeDisplay2RightPrompt[index], false);
                        index--;
                    }
                }
            }

            if (updateDisplay)
                listViewExStandardModeConfig.Refresh();
        }

        /// <summary>
        /// Creates the left mode combo with one blank entry, then fills it with the pressure mode
        /// list. Returns the cell reference for the display arrays.
        /// </summary>
        private long CreateStandardDisplayLeftPressureChannelModeCombo(ref ListViewItem displayItem, int mode)
        {
            string[] modeStrings = new string[1];
            int[] modeValues = new int[1];
            modeStrings[0] = "";
            modeValues[0] = 0;
            long cell = listViewExStandardModeConfig.CreateListComboSubItem(ref displayItem, modeStrings, modeValues, 0, 1, "Select Display Mode");

            UpdateStandardDisplayLeftPressureChannelModeCombo(cell, mode);

            return cell;
        }

        /// <summary>
        /// The pressure left list has values 0–5 and selects the given mode. Value 0 is disable,
        /// which HideDisabledDisplayItems reads as an unused row.
        /// </summary>
        private void UpdateStandardDisplayLeftPressureChannelModeCombo(long cell, int mode)
        {
            // 0x00: disable
            // 0x01: Litres / sec (enabled)
            // 0x02: Litres / min (enabled)
            // 0x03: bar
            // 0x04: lev1
            // 0x05: lev2

            int n = 6;
            string[] modeStrings = new string[n];
            int[] modeValues = new int[n];
            modeStrings[0] = WordFiles.Words.GetText(111);
            modeValues[0] = 0;
            modeStrings[1] = WordFiles.Words.GetText(189);  // Litres / sec
            modeValues[1] = 1;
            modeStrings[2] = WordFiles.Words.GetText(190);  // Litres / min
            modeValues[2] = 2;
            modeStrings[3] = WordFiles.Words.GetText(211);  // Bar
            modeValues[3] = 3;
            modeStrings[4] = WordFiles.Words.GetText(167);  // Level 1
            modeValues[4] = 4;
            modeStrings[5] = WordFiles.Words.GetText(166);  // Level 2
            modeValues[5] = 5;

            listViewExStandardModeConfig.UpdateComboBoxItem(cell, modeStrings, modeValues, mode);
        }

        private long CreateStandardDisplayRightPressureChannelModeCombo(ref ListViewItem displayItem, int mode, int leftMode)
        {
            string[] modeStrings = new string[1];
            int[] modeValues = new int[1];
            modeStrings[0] = "";
            modeValues[0] = 0;
            long cell = listViewExStandardModeConfig.CreateListComboSubItem(ref displayItem, modeStrings, modeValues, 0, 1, "Select Display Mode");

            UpdateStandardDisplayRightPressureChannelModeCombo(cell, mode, leftMode);

            return cell;
        }

        /// <summary>
        /// The right side offers disable and mode 3 only when the left mode is 3; any other right
        /// mode is reset to 0 then. For any other left mode, only disable is offered and mode is
        /// forced to 0. For example, left 3 with right 5 selects 0.
        /// </summary>
        private void UpdateStandardDisplayRightPressureChannelModeCombo(long cell, int mode, int leftMode)
        {
            // 0x00: disable
            // 0x03: bar

            string[] modeStrings;
            int[] modeValues;
            int n;
            if (leftMode == 3)
            {
                n = 2;
                modeStrings = new string[n];
                modeValues = new int[n];
                modeStrings[0] = WordFiles.Words.GetText(111);
                modeValues[0] = 0;
                modeStrings[1] = WordFiles.Words.GetText(211);  // Bar
                modeValues[1] = 3;

                switch (mode)
                {
                    case 0:
                    case 3:
                        break;
                    default:
                        mode = 0;
                        break;
                }
            }            
            else
            {
                n = 1;
                modeStrings = new string[n];
                modeValues = new int[n];
                modeStrings[0] = WordFiles.Words.GetText(111);
                modeValues[0] = 0;
                mode = 0;
            }


            listViewExStandardModeConfig.UpdateComboBoxItem(cell, modeStrings, modeValues, mode);
        }


        /// <summary>
        /// Same as the pressure version, but filled with the flow mode list.
        /// </summary>
        private long CreateStandardDisplayLeftFlowChannelModeCombo(ref ListViewItem displayItem, int mode)
        {
            string[] modeStrings = new string[1];
            int[] modeValues = new int[1];
            modeStrings[0] = "";
            modeValues[0] = 0;
            long cell = listViewExStandardModeConfig.CreateListComboSubItem(ref displayItem, modeStrings, modeValues, 0, 1, "Select Display Mode");

            UpdateStandardDisplayLeftFlowChannelModeCombo(cell, mode);

            return cell;
        }

        /// <summary>
        /// The flow list skips values 4 and 5 and adds 6, 7, 8 and 11. A stored mode outside the
        /// list is passed on as the selection unchanged.
        /// </summary>
        private void UpdateStandardDisplayLeftFlowChannelModeCombo(long cell, int mode)
        {
            // 0x00: disable
            // 0x01: Litres / sec (enabled)
            // 0x02: Litres / min (enabled)
            // 0x06: m3 / hour
            // 0x07: gallons / hour
            // 0x08: tracker
            // 0x0b: sq rt(diff P)

            int n = 8;
            string[] modeStrings = new string[n];
            int[] modeValues = new int[n];
            modeStrings[0] = WordFiles.Words.GetText(111);
            modeValues[0] = 0;
            modeStrings[1] = WordFiles.Words.GetText(189);  // Litres / sec
            modeValues[1] = 1;
            modeStrings[2] = WordFiles.Words.GetText(190);  // Litres / min
            modeValues[2] = 2;
            modeStrings[3] = WordFiles.Words.GetText(211);  // Bar
            modeValues[3] = 3;
            modeStrings[4] = WordFiles.Words.GetText(212);  // m3/hr
            modeValues[4] = 6;
            modeStrings[5] = WordFiles.Words.GetText(213);  // gal/hr
            modeValues[5] = 7;
            modeStrings[6] = WordFiles.Words.GetText(214);  // Tracker
            modeValues[6] = 8;
            modeStrings[7] = WordFiles.Words.GetText(217);  // SQ_rt_diffP
            modeValues[7] = 11;

            listViewExStandardModeConfig.UpdateComboBoxItem(cell, modeStrings, modeValues, mode);
        }

        private long CreateStandardDisplayRightFlowChannelModeCombo(ref ListViewItem displayItem, int mode, int leftMode)
        {
            string[] modeStrings = new string[1];
            int[] modeValues = new int[1];
            modeStrings[0] = "";
            modeValues[0] = 0;
            long cell = listViewExStandardModeConfig.CreateListComboSubItem(ref displayItem, modeStrings, modeValues, 0, 1, "Select Display Mode");

            UpdateStandardDisplayRightFlowChannelModeCombo(cell, mode, leftMode);

            return cell;
        }

        /// <summary>
        /// Same rule as the pressure right side: mode 3 is allowed only when the left mode is 3.
        /// </summary>
        private void UpdateStandardDisplayRightFlowChannelModeCombo(long cell, int mode, int leftMode)
        {
            // 0x00: disable
            // 0x03: bar

            string[] modeStrings;
            int[] modeValues;
            int n;
            if (leftMode == 3)
            {
                n = 2;
                modeStrings = new string[n];
                modeValues = new int[n];
                modeStrings[0] = WordFiles.Words.GetText(111);
                modeValues[0] = 0;
                modeStrings[1] = WordFiles.Words.GetText(211);  // Bar
                modeValues[1] = 3;

                switch (mode)
                {
                    case 0:
                    case 3:
                        break;
                    default:
                        mode = 0;
                        break;
                }
            }
            else
            {
                n = 1;
                modeStrings = new string[n];
                modeValues = new int[n];
                modeStrings[0] = WordFiles.Words.GetText(111);
                modeValues[0] = 0;
                mode = 0;
            }

            listViewExStandardModeConfig.UpdateComboBoxItem(cell, modeStrings, modeValues, mode);
        }



        /// <summary>
        /// Builds one upload string from the ticked groups and sends it, unless validateOnly is
        /// set. Returns whether any group was added. The header is updated from the grid in every
        /// case, even when nothing is sent.
        /// </summary>
        public bool DoGCRStandardUpload(uploadTypes uploadType, string telNumber,bool validateOnly)
        {
            GCRUploadCommandStringBuilder commandStringBuilder = new GCRUploadCommandStringBuilder(uploadType != uploadTypes.gprsftp);
            bool changesMade = false;

            byte[] byteArray;
            int parameterStringIndex;
            int parameterStringCount = 0;
            byte index;

            #region create parameter string

            UpdateGCRHeaderFromStandardList();
            // Buffer of 2500 bytes. Each group appends its header byte arrays through
            // UpdateGCRUploadString, which advances the write index and the parameter count.
            parameterStringIndex = commandStringBuilder.InitGCRUploadString(out byteArray, 2500);

            int files = cellStandardModeFileChannelCombos.Length;
            bool getValue;
            // Evaluated before any sub-array is added, so that the real-time array can go first
            // and the recording state arrays can go last.
            bool restartRequired = RestartRequired();

            // The logger's clock is uploaded first when a restart is needed, except for GPRS/FTP
            // uploads.
            if (uploadType != uploadTypes.gprsftp && restartRequired)
            {

                header.CreateUploadRealTimeByteArray(out byte[] byteSubArray, ConfigurationStore.Configuration.GetInstance().GetLoggerTimeMode());
                commandStringBuilder.UpdateGCRUploadString(byteArray, ref parameterStringIndex, byteSubArray, byteSubArray.Length, ref parameterStringCount);
            }
            listViewExStandardModeConfig.GetCellCheck(cellStandardModeIdentityCommentUpload, out getValue);
            if (getValue)
            {
                // The identity group sends the identity and scratch pad arrays together.
                header.CreateUploadIdentityByteArray(out byte[] byteSubArray);
                commandStringBuilder.UpdateGCRUploadString(byteArray, ref parameterStringIndex, byteSubArray, byteSubArray.Length, ref parameterStringCount);
                header.CreateUploadLoggerScratchPadByteArray(out byte[] byteSubArray2);
                commandStringBuilder.UpdateGCRUploadString(byteArray, ref parameterStringIndex, byteSubArray2, byteSubArray2.Length, ref parameterStringCount);
                changesMade = true;
            }

            if (header.GetDigitalChannelCount() > 0 || header.Get420mAChannelCount() > 0)
            {
                listViewExStandardModeConfig.GetCellCheck(cellStandardModeChannelUpload, out getValue);
                if (getValue)
                {
                    HardwareChannelType analogueType = default;
                    byte[] byteSubArray = null;
                    byte[] byteSubArray1 = null;
                    byte[] byteSubArray2 = null;
                    byte[] byteSubArray3 = null;
                    byte[] byteSubArray4 = null;

                    // For each channel, the sensor array is sent first, then the digital or mA
                    // calibration arrays. Channels of other types add only the sensor array and do
                    // not set changesMade.
                    for (index = 0; index < channelCount; index++)
                    {
                        header.CreateUploadSensorByteArray(out byteSubArray, index);
                        commandStringBuilder.UpdateGCRUploadString(byteArray, ref parameterStringIndex, byteSubArray, byteSubArray.Length, ref parameterStringCount);
                        header.GetHardwareChannelType(index, out analogueType);

                        switch (analogueType)
                        {
                            case HardwareChannelType.Digital:
                                header.CreateUploadDigitalUnitsPulseByteArray(out byteSubArray1, index);
                                commandStringBuilder.UpdateGCRUploadString(byteArray, ref parameterStringIndex, byteSubArray1, byteSubArray1.Length, ref parameterStringCount);
                                header.CreateUploadMeterReadPulsesByteArray(out byteSubArray2, index);
                                commandStringBuilder.UpdateGCRUploadString(byteArray, ref parameterStringIndex, byteSubArray2, byteSubArray2.Length, ref parameterStringCount);
                                changesMade = true;
                                break;
                            case HardwareChannelType.mA420:
                                header.CreateUploadmAMvEngUnitsByteArray(out byteSubArray3, index);
                                commandStringBuilder.UpdateGCRUploadString(byteArray, ref parameterStringIndex, byteSubArray3, byteSubArray3.Length, ref parameterStringCount);
                                header.CreateUploadmAMvRawByteArray(out byteSubArray4, index);
                                commandStringBuilder.UpdateGCRUploadString(byteArray, ref parameterStringIndex, byteSubArray4, byteSubArray4.Length, ref parameterStringCount);
                                changesMade = true;
                                break;
                        }
                    }
                }
            }

            listViewExStandardModeConfig.GetCellCheck(cellStandardModeRecordingInfoUpload, out getValue);
            if (getValue)
            {
                byte[] byteSubArray = null;
                byte[] byteSubArray2 = null;
                byte[] byteSubArray3 = null;
                byte[] byteSubArray4 = null;

                // Per file: start time, stop time, sample rate and cyclic block arrays. All are
                // built from the values UpdateGCRHeaderFromStandardList wrote for each file.
                for (index = 0; index < files; index++)
                {
                    header.CreateUploadStartRecordTimeByteArray(out byteSubArray, index);
                    commandStringBuilder.UpdateGCRUploadString(byteArray, ref parameterStringIndex, byteSubArray, byteSubArray.Length, ref parameterStringCount);
                    header.CreateUploadStopRecordTimeByteArray(out byteSubArray2, index);
                    commandStringBuilder.UpdateGCRUploadString(byteArray, ref parameterStringIndex, byteSubArray2, byteSubArray2.Length, ref parameterStringCount);
                    header.CreateUploadSampleRateByteArray(out byteSubArray3, index);
                    commandStringBuilder.UpdateGCRUploadString(byteArray, ref parameterStringIndex, byteSubArray3, byteSubArray3.Length, ref parameterStringCount);
                    header.CreateUploadBlockCyclicByteArray(out byteSubArray4, index);
                    commandStringBuilder.UpdateGCRUploadString(byteArray, ref parameterStringIndex, byteSubArray4, byteSubArray4.Length, ref parameterStringCount);
                }
                changesMade = true;
            }

            listViewExStandardModeConfig.GetCellCheck(cellStandardModeFilesUpload, out getValue);
            if (getValue)
            {
                LoggingModes value = default;
                byte[] byteSubArray = null;
                byte[] byteSubArray2 = null;

                for (index = 0; index < files; index++)
                {
                    // The value read here is not used. The channel and mode arrays come from the
                    // header.
                    header.GetLoggingModeForLoggerConfiguration(index, out value);
                    header.CreateUploadHardwareChannelByteArray(out byteSubArray, index);
                    commandStringBuilder.UpdateGCRUploadString(byteArray, ref parameterStringIndex, byteSubArray, byteSubArray.Length, ref parameterStringCount);
                    header.CreateUploadLoggingModeByteArray(out byteSubArray2, index);
                    commandStringBuilder.UpdateGCRUploadString(byteArray, ref parameterStringIndex, byteSubArray2, byteSubArray2.Length, ref parameterStringCount);
                }
                // When the PIT group exists, the divider is also appended with the files group,
                // whether or not the PIT group is ticked.
                if (displayPITPulseDivider)
                {
                    header.CreateUploadPITPulseDividerByteArray(out byte[] byteSubArray3);
                    commandStringBuilder.UpdateGCRUploadString(byteArray, ref parameterStringIndex, byteSubArray3, byteSubArray3.Length, ref parameterStringCount); 
                }
                changesMade = true;
            }

            if (displayPITPulseDivider)
            {
                listViewExStandardModeConfig.GetCellCheck(cellStandardModePITPulseDividerUpload, out getValue);
                if (getValue)
                {
                    header.CreateUploadPITPulseDividerByteArray(out byte[] byteSubArray);
                    commandStringBuilder.UpdateGCRUploadString(byteArray, ref parameterStringIndex, byteSubArray, byteSubArray.Length, ref parameterStringCount);
                    changesMade = true;
                }
            }

            // CosMic specific
            if (header.LoggerHasDisplay())
            {
                // Units arrays go per channel, for every hardware channel, when the display units
                // group is ticked.
                listViewExStandardModeConfig.GetCellCheck(cellStandardModeDisplayUnitsUpload, out getValue);
                if (getValue)
                {
                    byte[] byteSubArray = null;
                    for (int channel = 0; channel < channelCount; channel++)
                    {
                        header.CreateUploadUnitsByteArray(out byteSubArray, channel);
                        commandStringBuilder.UpdateGCRUploadString(byteArray, ref parameterStringIndex, byteSubArray, byteSubArray.Length, ref parameterStringCount);
                        changesMade = true;
                    }
                }

                listViewExStandardModeConfig.GetCellCheck(cellStandardModeDisplayUpload, out getValue);
                if (getValue)
                {
                    header.CreateUploadDisplayByteArray(out byte[] byteSubArray2);
                    commandStringBuilder.UpdateGCRUploadString(byteArray, ref parameterStringIndex, byteSubArray2, byteSubArray2.Length, ref parameterStringCount);
                    changesMade = true;
                }
            }

            // After a recording info, files or PIT change, each file's recording state array is
            // appended at the end.
            if (restartRequired)
            {
                byte[] byteSubArray = null;
                for (index = 0; index < files; index++)
                {
                    header.CreateUploadFileRecordingStateFileByteArray(out byteSubArray, index);
                    commandStringBuilder.UpdateGCRUploadString(byteArray, ref parameterStringIndex, byteSubArray, byteSubArray.Length, ref parameterStringCount);
                    changesMade = true;
                }
            }

            #endregion


            // The end-of-parameters array and the terminate call finish the string. The terminate
            // call gives the byte count to send.
            if (changesMade && !validateOnly)
            {
                header.CreateUploadEndOfParametersFileByteArray(out byte[] byteSubArray);
                commandStringBuilder.UpdateGCRUploadString(byteArray, ref parameterStringIndex, byteSubArray, byteSubArray.Length, ref parameterStringCount);
                commandStringBuilder.TerminateGCRUploadString(0, 2, byteArray, 0, parameterStringIndex, parameterStringCount, out int uploadCount);

                // Serial uploads run through the modal comms form. On OK the parent shows the
                // headers it returns.
                if (uploadType != uploadTypes.gprsftp)
                {
                    CommsStateMachine.commsCommandStruct commsCommand = new CommsStateMachine.commsCommandStruct();
                    commsCommand.command = CommsStateMachine.commsCommands.loggerUpload;
                    commsCommand.loggerType = CommsStateMachine.loggerTypes.GCRLogger;
                    commsCommand.telNumber = telNumber;
                    commsCommand.portType = Configuration.portType.serial;

                    FormComms formComms = new FormComms(commsCommand, byteArray, uploadCount);
                    if (formComms.ShowDialog() == DialogResult.OK)
                    {
                        parentForm.DisplayDownloadedHeaders(ref formComms);
                    }
                }
                else
                {
                    // GPRS/FTP uploads are written to a file under the configured database path
                    // with the 'L' marker, and the parent then updates its stored location header.
                    commandStringBuilder.WriteUploadStringToGPRSFTPFile(ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database1.databasePath, telNumber, 'L', byteArray, uploadCount);
                    parentForm.UpdateLocationLoggerHeaderFromUploadModifyHeader();
                }
            }
            else if (!changesMade)
            {
                // With nothing ticked, a message is shown, whether or not this is a validate-only
                // call.
                MessageBox.Show(WordFiles.Words.GetText(218), WordFiles.Words.GetText(92), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return (changesMade);
        }


        /// <summary>
        /// True when the recording info group is ticked, the files group is ticked, or, when it
        /// exists, the PIT divider group is ticked. These are the groups that cause the clock and
        /// recording state arrays to be uploaded.
        /// </summary>
        private bool RestartRequired()
        {
            bool retVal = false;
            listViewExStandardModeConfig.GetCellCheck(cellStandardModeRecordingInfoUpload, out bool getValue);
            if (getValue)
            {
                retVal = true;
            }
            listViewExStandardModeConfig.GetCellCheck(cellStandardModeFilesUpload, out getValue);
            if (getValue)
            {
                retVal = true;
            }
            if (displayPITPulseDivider)
            {
                listViewExStandardModeConfig.GetCellCheck(cellStandardModePITPulseDividerUpload, out getValue);
                if (getValue)
                {
                    retVal = true;
                }
            }
            return (retVal);
        }
    }
}
