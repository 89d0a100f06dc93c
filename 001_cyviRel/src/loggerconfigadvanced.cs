/*
 * Builds and runs the advanced logger configuration page. It is a list view with grouped rows for
 * identity and scratch pad, the logger clock, channel calibration, an optional PIT pulse divider
 * and, for loggers with a display, display units and eight display rows.
 * CreateGCRLoggerParametersListAdvanced fills the list from a ValbeLia header and keeps the cell
 * references it gets back in fields. LoggerConfigAdvancedUserEvent reacts to edits by ticking the
 * upload box of the section that changed; sensor, unit and display combo choices are also written
 * straight into the header. DoGCRAdvancedUpload copies the other edited cells into the header,
 * packs the byte arrays of each ticked section into one command buffer, and then sends it through
 * a comms dialog or writes it to a GPRS FTP file. The list must be built before any event or
 * upload arrives, because both depend on the cell reference fields and the channel count that the
 * build sets.
 */
using System;
using System.Windows.Forms;
using valbeLia;
using WordFiles;
using UnitStore;
using ConfigurationStore;
using CustomListView;
using timeConvert;
using serialComms;
using System.Drawing;
using loggercomms;
using formcomms;

namespace cyviRel
{
    /// <summary>
    /// Holds the shared list view and header, plus one stored reference for each editable or
    /// checkable cell. Events and uploads use these references to find the cells again after the
    /// build has placed them.
    /// </summary>
    public class LoggerConfigAdvanced
    {
        /// <summary>
        /// The list view that every group is built into. The constructor receives it by ref but
        /// stores only the reference, so every later rebuild draws into the same control the caller
        /// owns.
        /// </summary>
        private ListViewEx listViewExAdvancedModeConfig;
        /// <summary>
        /// The header that the list reads from and writes to.
        /// CreateGCRLoggerParametersListAdvanced(ValbeLia, bool) replaces it, so after a rebuild
        /// every event and upload works on the newly given header.
        /// </summary>
        private ValbeLia header;

        /// <summary>
        /// Hardware channel count, set from the header on each list build. The event handler, the
        /// header update and the upload loops all use it as the bound for per-channel arrays, so it
        /// must agree with the length of those arrays.
        /// </summary>
        private int channelCount;

        /// <summary>
        /// Set once in the constructor. It decides whether the PIT group is created, whether its
        /// events and header write happen, whether it is uploaded, and what RestartRequired
        /// returns.
        /// </summary>
        bool displayPITPulseDivider;

        /// <summary>
        /// Check cell in the identity separator row. When ticked, the upload sends the identity and
        /// the logger scratch pad together.
        /// </summary>
        private long cellAdvancedModeIdentityCommentUpload;
        /// <summary>
        /// Identity text cell. Its text reaches the header only in UpdateGCRHeaderFromAdvancedList.
        /// </summary>
        private long cellAdvancedModeIdentity;
		/// <summary>
		/// Button cell whose click opens the scratch pad dialog. The cell shows the display form of
		/// the scratch pad, not the raw text.
		/// </summary>
		private long cellAdvancedModeScratchPadButton;
        
        /// <summary>
        /// Check cell for the clock section. It is ticked by the user, by an edit event on this
        /// cell, or by SetTimeUploadCheck.
        /// </summary>
        private long cellAdvancedModeTimeUpload;

        /// <summary>
        /// Check cell for the whole channel calibration section. Any pulse, totaliser, range, units
        /// or sensor edit on any channel ticks it.
        /// </summary>
        private long cellAdvancedModeChannelUpload;
        /// <summary>
        /// Per-channel cell references, indexed by channel number, like the arrays below. An entry
        /// of -1 means the channel has no such cell; for example, a 4-20 mA channel has -1 here.
        /// </summary>
        private long[] cellAdvancedModeDigitalChannelCal;
        /// <summary>
        /// Totaliser cells of digital channels. They show the meter pulse count scaled by the pulse
        /// value.
        /// </summary>
        private long[] cellAdvancedModeTotalizer;
        /// <summary>
        /// Low engineering range cells of 4-20 mA channels, shown in units with three decimals.
        /// </summary>
        private long[] cellAdvancedModeChannelCalmAmVEngUnitsLow;
        private long[] cellAdvancedModeChannelCalmAmVEngUnitsHigh;
        /// <summary>
        /// Sensor type combo of each digital or 4-20 mA channel. Its values are sensor type codes
        /// from the Units table.
        /// </summary>
        private long[] cellAdvancedModeChannelSensor;
        /// <summary>
        /// Low and high raw range cells of 4-20 mA channels, held as whole numbers.
        /// </summary>
        private long[] cellAdvancedModeChannelCalmAmVRawLow;
        private long[] cellAdvancedModeChannelCalmAmVRawHigh;
        /// <summary>
        /// Engineering units combo of each 4-20 mA channel. Its values are list positions in the
        /// units table, not unit codes.
        /// </summary>
        private long[] cellAdvancedModeChannelCalmAmVUnitsCombos;
        
        /// <summary>
        /// PIT upload check cell and PIT value cell. Both are created only when
        /// displayPITPulseDivider is true.
        /// </summary>
        long cellAdvancedModePITPulseDividerUpload;
        long cellAdvancedModePITPulseDivider;
        
        /// <summary>
        /// Check cell for the display units section. Changing a sensor or a display unit ticks it.
        /// </summary>
        private long cellAdvancedModeDisplayUnitsUpload;
        /// <summary>
        /// Per-channel display unit combos, sized from channelCount. They exist only for loggers
        /// with a display.
        /// </summary>
        private long[] cellAdvancedModeDisplayChannelUnitsCombos;
        /// <summary>
        /// Check cell for the display layout section.
        /// </summary>
        private long cellAdvancedModeDisplayUpload;
        /// <summary>
        /// The next five arrays hold the eight display rows. Each row has a left channel, a left
        /// mode, a right prompt, a right channel and a right mode cell, all at the same index.
        /// </summary>
        private long[] cellAdvancedModeDisplay1ChannelCombos;
        private long[] cellAdvancedModeDisplay1ModeCombos;
        private long[] cellAdvancedModeDisplay2ChannelCombos;
        private long[] cellAdvancedModeDisplay2ModeCombos;
        private long[] cellAdvancedModeDisplay2RightPrompt;

        /// <summary>
        /// Form that is told to refresh its header data after an upload is written or sent.
        /// </summary>
        private readonly Form1 parentForm;

        /// <summary>
        /// Stores the shared list view, header and parent, and fixes the PIT flag from the protocol
        /// in force now. A later protocol change has no effect on an existing instance.
        /// </summary>
        public LoggerConfigAdvanced(Form1 parent, ref ListViewEx configListView, ref
            ValbeLia configHeader)
        {
            this.listViewExAdvancedModeConfig = configListView;
            this.parentForm = parent;
            this.header = configHeader;

            // The PIT pulse divider section is shown, edited and uploaded only under the
            // silo protocol. Every other protocol hides it.
            Configuration.SWProtocol swProtocol = Configuration.GetInstance().GetSWProtocol();
            switch (swProtocol)
            {
                case Configuration.SWProtocol.gcrrlog:
                    displayPITPulseDivider = false;
                    break;
                case Configuration.SWProtocol.silo:
                    displayPITPulseDivider = true;
                    break;
                default:
                    displayPITPulseDivider = false;
                    break;
            }
        }

        /// <summary>
        /// Maps a logging mode to its localised label through Words text ids. Any value not listed,
        /// including a number cast into the enum that matches no member, gets the default label.
        /// </summary>
        public string GetLoggingModeText(LoggingModes loggingMode)
        {
            string loggingModeText;
            switch (loggingMode)
            {
                case LoggingModes.Cumulative:
                    loggingModeText = Words.GetText(163);
                    break;
                case LoggingModes.Event:
                    loggingModeText = Words.GetText(486);
                    break;
                case LoggingModes.Instantaneous:
                    loggingModeText = Words.GetText(165);
                    break;
                case LoggingModes.Maximum:
                    loggingModeText = Words.GetText(166);
                    break;
                case LoggingModes.Minimum:
                    loggingModeText = Words.GetText(167);
                    break;
                case LoggingModes.MaximumCount:
                    loggingModeText = Words.GetText(305);
                    break;
                case LoggingModes.MinimumCount:
                    loggingModeText = Words.GetText(306);
                    break;
                case LoggingModes.MaximumEvent:
                    loggingModeText = Words.GetText(307);
                    break;
                case LoggingModes.MinimumEvent:
                    loggingModeText = Words.GetText(308);
                    break;
                case LoggingModes.Average:
                    loggingModeText = Words.GetText(168);
                    break;
                default:
                    loggingModeText = Words.GetText(309);
                    break;
            }
            return loggingModeText;
        }

        /// <summary>
        /// Handles the list view's user event. It finds which cell changed through
        /// GetUserEventCellItemReference and compares that reference with the stored ones. The
        /// if/else chain covers single cells, but the per-channel and display checks after it run
        /// on every event. The closing loop also copies all display rows to the header even when no
        /// display cell matched.
        /// </summary>
        public void LoggerConfigAdvancedUserEvent(object sender, EventArgs e)
        {
            long cellReference;
            string cellText;
            int settingsComboSelection;
            string currentText;
			
			cellReference = listViewExAdvancedModeConfig.GetUserEventCellItemReference();

            // Editing the identity text only ticks its upload box. The text itself is read into
            // the header later, when an upload starts.
            if (cellReference == cellAdvancedModeIdentity)
            {
                listViewExAdvancedModeConfig.UpdateCellCheck(cellAdvancedModeIdentityCommentUpload, true);
            }

			else if (cellReference == cellAdvancedModeScratchPadButton )
			{
                // The dialog starts from the header's raw scratch pad text, not the cell text,
                // because the cell holds the display form built by CreateScratchPadDisplayString.
                currentText = header.GetScratchPadString();
				ScratchpadForm scratchPadForm = new ScratchpadForm(Words.GetTextPrompt(265), Words.GetTextPrompt(393), currentText, 128);

				// Only on OK does anything change. The raw text goes to the header and the display
				// form goes to the cell.
				if( scratchPadForm.ShowDialog() == DialogResult.OK )
				{
					currentText = scratchPadForm.GetScratchPadString();
					header.SetScratchPadString( currentText );
					currentText = (header.CreateScratchPadDisplayString(currentText));

					listViewExAdvancedModeConfig.SetCellText(cellAdvancedModeScratchPadButton, currentText );
					
					// The logger scratch pad is sent inside the identity section of
					// DoGCRAdvancedUpload, so a scratch pad change ticks the identity upload box.
					listViewExAdvancedModeConfig.UpdateCellCheck(cellAdvancedModeIdentityCommentUpload, true);
				}

				// Runs on both OK and cancel.
				listViewExAdvancedModeConfig.HideControls();
			}
            else if (cellReference == cellAdvancedModeTimeUpload)
            {
                // Any event on the clock upload cell sets it to ticked.
                listViewExAdvancedModeConfig.UpdateCellCheck(cellAdvancedModeTimeUpload, true);
            }
            else if (cellReference == cellAdvancedModePITPulseDivider)
            {
                // The PIT cells exist only under the silo protocol. This test keeps an event from
                // ticking a PIT upload box that was never created.
                if (displayPITPulseDivider)
                {
                    listViewExAdvancedModeConfig.UpdateCellCheck(cellAdvancedModePITPulseDividerUpload, true);
                }
            }

            // Checks every channel, even after a match is found. The null tests cover an event
            // that arrives before the calibration group has created its arrays.
            for (int channel = 0; channel < channelCount; channel++)
            {
                // These two arrays are created at the start of every calibration build, even with
                // no digital or 4-20 mA channels. After a build this test passes, and the unused
                // entries are -1, which no cell reference matches.
                if ((cellAdvancedModeDigitalChannelCal != null) && (cellAdvancedModeTotalizer != null))
                {
                    if ((cellReference == cellAdvancedModeDigitalChannelCal[channel]) ||
                        (cellReference == cellAdvancedModeTotalizer[channel]))
                    {
                        listViewExAdvancedModeConfig.UpdateCellCheck(cellAdvancedModeChannelUpload, true);
                    }
                }
                // Only the two engineering arrays are tested. The raw and units arrays are created
                // in the same block, so they are non-null whenever these are.
                if ((cellAdvancedModeChannelCalmAmVEngUnitsLow != null) && (cellAdvancedModeChannelCalmAmVEngUnitsHigh != null))
                {
                    if ((cellReference == cellAdvancedModeChannelCalmAmVEngUnitsLow[channel]) ||
                        (cellReference == cellAdvancedModeChannelCalmAmVEngUnitsHigh[channel]) ||
                        (cellReference == cellAdvancedModeChannelCalmAmVRawLow[channel]) ||
                        (cellReference == cellAdvancedModeChannelCalmAmVRawHigh[channel]) ||
                        (cellReference == cellAdvancedModeChannelCalmAmVUnitsCombos[channel]))
                    {
                        listViewExAdvancedModeConfig.UpdateCellCheck(cellAdvancedModeChannelUpload, true);
                    }
                }
                if (cellAdvancedModeChannelSensor != null)
                {
                    if (cellReference == cellAdvancedModeChannelSensor[channel])
                    {
                        listViewExAdvancedModeConfig.UpdateCellCheck(cellAdvancedModeChannelUpload, true);
                        byte currentSensor;
                        // Reads the sensor type now held in the header, so choosing the same entry
                        // again leaves the unit combos and the header alone.
                        header.GetHardwareChannelSensor(channel, out currentSensor);
                        if (listViewExAdvancedModeConfig.GetUserEventComboSelection(out cellText, out settingsComboSelection))
                        {
                            // A real change writes the new sensor straight to the header, so the
                            // two combo rebuilds that follow already see it. Both unit lists
                            // depend on the sensor type. The display units box is ticked because
                            // the display unit list and its selection may now differ.
                            if (currentSensor != settingsComboSelection)
                            {
                                header.SetHardwareChannelSensor(channel, (byte)settingsComboSelection);
                                UpdateAdvancedModeConfigDisplayUnitsGroup(channel);
                                UpdateAdvancedModeConfigmAmVEngUnits(channel);
                                listViewExAdvancedModeConfig.UpdateCellCheck(cellAdvancedModeDisplayUnitsUpload, true);
                            }
                        }
                    }
                }
            }
            if (header.LoggerHasDisplay())
            {
                // Display unit combo values are unit codes such as 4098. A selection is cast to
                // ushort and stored only when it differs from the header's code, and only then is
                // the display units box ticked.
                for (int channel = 0; channel < cellAdvancedModeDisplayChannelUnitsCombos.Length; channel++)
                {
                    if (cellReference == cellAdvancedModeDisplayChannelUnitsCombos[channel])
                    {
                        ushort currentUnit = 0;
                        header.GetHardwareChannelUnits(channel, out currentUnit);
                        if (listViewExAdvancedModeConfig.GetUserEventComboSelection(out cellText, out settingsComboSelection))
                        {
                            if (currentUnit != (ushort)settingsComboSelection)
                            {
                                header.SetHardwareChannelUnits(channel, (ushort)settingsComboSelection);
                                listViewExAdvancedModeConfig.UpdateCellCheck(cellAdvancedModeDisplayUnitsUpload, true);
                            }
                        }
                    }
                }

                // A change to any of a row's four combos copies the whole row into the header, so
                // the four header values for that row stay in step with the cells.
                for (int row = 0; row < cellAdvancedModeDisplay1ChannelCombos.Length; row++)
                {
                    if ((cellReference == cellAdvancedModeDisplay1ChannelCombos[row]) ||
                        (cellReference == cellAdvancedModeDisplay2ChannelCombos[row]) ||
                        (cellReference == cellAdvancedModeDisplay1ModeCombos[row]) ||
                        (cellReference == cellAdvancedModeDisplay2ModeCombos[row]))
                    {
                        // Ticks the display upload box. The combo values are byte cast, so only
                        // their low eight bits are stored.
                        listViewExAdvancedModeConfig.UpdateCellCheck(cellAdvancedModeDisplayUpload, true);
                        listViewExAdvancedModeConfig.GetCellComboText(cellAdvancedModeDisplay1ChannelCombos[row], out cellText, out settingsComboSelection);
                        header.SetDisplayChannelLeft(row, (byte)settingsComboSelection);
                        listViewExAdvancedModeConfig.GetCellComboText(cellAdvancedModeDisplay2ChannelCombos[row], out cellText, out settingsComboSelection);
                        header.SetDisplayChannelRight(row, (byte)settingsComboSelection);
                        listViewExAdvancedModeConfig.GetCellComboText(cellAdvancedModeDisplay1ModeCombos[row], out cellText, out settingsComboSelection);
                        header.SetDisplayModeLeft(row, (byte)settingsComboSelection);
                        listViewExAdvancedModeConfig.GetCellComboText(cellAdvancedModeDisplay2ModeCombos[row], out cellText, out settingsComboSelection);
                        header.SetDisplayModeRight(row, (byte)settingsComboSelection);

                        // Reads the values back from the header, so the mode list rebuilds below
                        // work from what was just stored.
                        int channelLeftNo = header.GetDisplayChannelLeft(row);
                        int channelRightNo = header.GetDisplayChannelRight(row);
                        int modeLeft = header.GetDisplayModeLeft(row);
                        int modeRight = header.GetDisplayModeRight(row);
                        // A new left channel can change between pressure and flow, so the left
                        // mode list is rebuilt for the new channel's type. Pressure channels get
                        // the pressure list and all others the flow list.
                        if (cellReference == cellAdvancedModeDisplay1ChannelCombos[row])
                        {
                            HardwareChannelType channelType = default(HardwareChannelType);
                            header.GetHardwareChannelType(channelLeftNo, out channelType);
                            if (channelType == HardwareChannelType.Pressure)
                            {
                                UpdateAdvancedDisplayLeftPressureChannelModeCombo(cellAdvancedModeDisplay1ModeCombos[row], modeLeft);
                            }
                            else
                            {
                                UpdateAdvancedDisplayLeftFlowChannelModeCombo(cellAdvancedModeDisplay1ModeCombos[row], modeLeft);
                            }
                        }
                        // Right mode choices depend on the left mode, because left mode code 3
                        // allows a second right choice. So a new right channel or a new left mode
                        // rebuilds the right list, and that rebuild may reset the right selection
                        // to 0. Row masking is then redone from the header's left modes.
                        if ((cellReference == cellAdvancedModeDisplay2ChannelCombos[row]) ||
                            (cellReference == cellAdvancedModeDisplay1ModeCombos[row]))
                        {
                            HardwareChannelType channelType = default(HardwareChannelType);
                            header.GetHardwareChannelType(channelRightNo, out channelType);
                            if (channelType == HardwareChannelType.Pressure)
                            {
                                UpdateAdvancedDisplayRightPressureChannelModeCombo(cellAdvancedModeDisplay2ModeCombos[row], modeRight, modeLeft);
                            }
                            else
                            {
                                UpdateAdvancedDisplayRightFlowChannelModeCombo(cellAdvancedModeDisplay2ModeCombos[row], modeRight, modeLeft);
                            }
                            HideDisabledDisplayItems();
                        }
                    }
                }
                // Copies every row back again after the rebuilds above, which may have changed a
                // selection, such as a right mode forced to 0. Afterwards the header matches what
                // the combos show.
                for (int row = 0; row < cellAdvancedModeDisplay1ChannelCombos.Length; row++)
                {
                    listViewExAdvancedModeConfig.GetCellComboText(cellAdvancedModeDisplay1ChannelCombos[row], out cellText, out settingsComboSelection);
                    header.SetDisplayChannelLeft(row, (byte)settingsComboSelection);
                    listViewExAdvancedModeConfig.GetCellComboText(cellAdvancedModeDisplay2ChannelCombos[row], out cellText, out settingsComboSelection);
                    header.SetDisplayChannelRight(row, (byte)settingsComboSelection);
                    listViewExAdvancedModeConfig.GetCellComboText(cellAdvancedModeDisplay1ModeCombos[row], out cellText, out settingsComboSelection);
                    header.SetDisplayModeLeft(row, (byte)settingsComboSelection);
                    listViewExAdvancedModeConfig.GetCellComboText(cellAdvancedModeDisplay2ModeCombos[row], out cellText, out settingsComboSelection);
                    header.SetDisplayModeRight(row, (byte)settingsComboSelection);
                }
            }
        }
        /// <summary>
        /// Lets other code tick the clock upload box without an edit in that row.
        /// </summary>
        public void SetTimeUploadCheck()
        {
            listViewExAdvancedModeConfig.UpdateCellCheck(cellAdvancedModeTimeUpload, true);
        }

        /// <summary>
        /// Copies into the header the cell values that the event handler does not write straight
        /// through, turning decimals into the header's scaled integers. DoGCRAdvancedUpload calls
        /// it first, so the header reflects the cells even for sections that are not ticked.
        /// </summary>
        private void UpdateGCRHeaderFromAdvancedList()
        {
            string cellText;
            // The identity cell text goes to the header as it is.
            listViewExAdvancedModeConfig.GetCellText(cellAdvancedModeIdentity, out cellText);
            header.SetIdentityString(cellText);

           
            int cellComboSelection;
            HardwareChannelType channelType = default(HardwareChannelType);
            // Runs only under the same condition that built the calibration cells, so the
            // per-channel arrays used below exist.
            if ((header.GetDigitalChannelCount() > 0) || (header.Get420mAChannelCount() > 0))
            {
                // Channel types other than digital and 4-20 mA match no case and keep their header
                // values.
                for (byte sensor = 0; sensor < channelCount; sensor++)
                {
                    header.GetHardwareChannelType(sensor, out channelType);
                    double inputValue;
                    long inputValueLong;
                    switch (channelType)
                    {
                        case HardwareChannelType.Digital:
                            listViewExAdvancedModeConfig.GetCellDecimal(cellAdvancedModeDigitalChannelCal[sensor], out inputValue);
                            // The pulse value is stored in thousandths. For example, 2.5 in the
                            // cell becomes 2500, and the cast drops any further fraction, so
                            // 2.5004 also gives 2500.
                            uint pulseUnits = (uint)(inputValue * 1000);                            
                            header.SetHardwareChannelUnitsPulse(sensor, pulseUnits);

                            // The totaliser cell shows a running total, which is turned back into
                            // a meter pulse count using the pulse value just stored. With a total
                            // of 10 and pulseUnits of 2500, 10 × 1000 = 10000, ÷ 2500 = 4, × 1000
                            // = 4000 pulses. The calibration group reverses this: 4000 × 2500 ÷
                            // 1000 ÷ 1000 = 10.
                            listViewExAdvancedModeConfig.GetCellDecimal(cellAdvancedModeTotalizer[sensor], out inputValue);
                                inputValue *= 1000;
                                inputValue /= pulseUnits;
                                inputValue *= 1000;
                                // The cast to long truncates toward zero and drops any fraction
                                // left by the division.
                                inputValueLong = (long)inputValue;
                            header.SetHardwareChannelMeterPulses(sensor, inputValueLong);
 
                            break;
                        case HardwareChannelType.mA420:

                            // The engineering range is stored in thousandths, so 4.000 and 20.000
                            // become 4000 and 20000. The cell limits of ±10000 give at most
                            // ±10,000,000, well inside int range.
                            listViewExAdvancedModeConfig.GetCellDecimal(cellAdvancedModeChannelCalmAmVEngUnitsLow[sensor], out inputValue);
                            int EUmALow = (int)(inputValue * 1000);
                            listViewExAdvancedModeConfig.GetCellDecimal(cellAdvancedModeChannelCalmAmVEngUnitsHigh[sensor], out inputValue);
                            int EUmAHigh = (int)(inputValue * 1000);
                            header.SetHardwareChannelmAmVEngUnitsRange(sensor, EUmALow, EUmAHigh);
                            listViewExAdvancedModeConfig.GetCellComboText(cellAdvancedModeChannelCalmAmVUnitsCombos[sensor], out cellText, out cellComboSelection);
                            // The units combo values are list positions from
                            // UpdateAdvancedModeCyviRelUnitsCombo, so what is stored is an index
                            // into the units table for this base type and sensor.
                            header.SetHardwareChannelmAmVEngUnits(sensor, (ushort)cellComboSelection);

                            // Raw range cells already hold whole numbers between -10000 and 10000,
                            // so the int casts keep their values.
                            listViewExAdvancedModeConfig.GetCellNumber(cellAdvancedModeChannelCalmAmVRawLow[sensor], out inputValueLong);
                            int RawmALow = (int)inputValueLong;
                            listViewExAdvancedModeConfig.GetCellNumber(cellAdvancedModeChannelCalmAmVRawHigh[sensor], out inputValueLong);
                            int RawmAHigh = (int)inputValueLong;
                            header.SetHardwareChannelmARawRange(sensor, RawmALow, RawmAHigh);

                            // The sensor combo's value is a Units sensor type code, and the byte
                            // cast keeps only its low eight bits. For digital channels the sensor
                            // reaches the header only through the event handler; here it is
                            // written again for 4-20 mA channels from the current cell.
                            listViewExAdvancedModeConfig.GetCellComboText(cellAdvancedModeChannelSensor[sensor], out cellText, out cellComboSelection);
                            header.SetHardwareChannelSensor(sensor, (byte)cellComboSelection);
                            break;
                    }
                }
            }
			
            // The PIT cell is limited to 1..100, so the byte cast keeps the value exactly.
            if (displayPITPulseDivider)
            {
                long inputValue;
                listViewExAdvancedModeConfig.GetCellNumber(cellAdvancedModePITPulseDivider, out inputValue);
                header.SetPITPulseDivider((byte)inputValue);
            }
			
            // Copies every display row into the header, in the same way as the end of the event
            // handler.
            if (header.LoggerHasDisplay())
            {
                for (int row = 0; row < cellAdvancedModeDisplay1ChannelCombos.Length; row++)
                {
                    listViewExAdvancedModeConfig.GetCellComboText(cellAdvancedModeDisplay1ChannelCombos[row], out cellText, out cellComboSelection);
                    header.SetDisplayChannelLeft(row, (byte)cellComboSelection);
                    listViewExAdvancedModeConfig.GetCellComboText(cellAdvancedModeDisplay2ChannelCombos[row], out cellText, out cellComboSelection);
                    header.SetDisplayChannelRight(row, (byte)cellComboSelection);
                    listViewExAdvancedModeConfig.GetCellComboText(cellAdvancedModeDisplay1ModeCombos[row], out cellText, out cellComboSelection);
                    header.SetDisplayModeLeft(row, (byte)cellComboSelection);
                    listViewExAdvancedModeConfig.GetCellComboText(cellAdvancedModeDisplay2ModeCombos[row], out cellText, out cellComboSelection);
                    header.SetDisplayModeRight(row, (byte)cellComboSelection);
                }
            }
        }

        /// <summary>
        /// Rebuilds the list from the header already held, with no change of header.
        /// </summary>
        public void CreateGCRLoggerParametersListAdvanced(bool isCurrentDownloadHeader)
        {
            CreateGCRLoggerParametersListAdvanced(this.header, isCurrentDownloadHeader);
        }
        /// <summary>
        /// Clears the list and rebuilds every group from the given header, which then becomes the
        /// header for all later events and uploads. The order of the group calls sets the order of
        /// rows on screen.
        /// </summary>
        public void CreateGCRLoggerParametersListAdvanced(ValbeLia configHeader, bool isCurrentDownloadHeader)
        {
            header = configHeader;
            listViewExAdvancedModeConfig.ClearAllItems();
            listViewExAdvancedModeConfig.GridLines = false;
            // One parameter column and five value columns. Each row places its sub items across
            // these columns from left to right.
            listViewExAdvancedModeConfig.Columns.Add("Parameter", 150, HorizontalAlignment.Left);
            listViewExAdvancedModeConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewExAdvancedModeConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewExAdvancedModeConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewExAdvancedModeConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewExAdvancedModeConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);

            // Set before the groups are built, because the display units and display groups size
            // their arrays from this field without reading the header again.
            channelCount = header.GetLoggerHardwareChannelHeaderCount();

            CreateAdvancedModeConfigIdentityGroup();
            CreateAdvancedModeConfigTimeGroup(isCurrentDownloadHeader);
            
            CreateAdvancedModeConfigChannelCalibrationGroup();

            CreateAdvancedModeConfigPITPulseDividerGroup();

            // The display groups and their cell arrays are made only for loggers with a display.
            // The event handler and the upload check LoggerHasDisplay before using them.
            if (header.LoggerHasDisplay())
            {
                CreateAdvancedModeConfigDisplayUnitsGroup();

                CreateAdvancedModeConfigDisplayGroup();
            }
        }
        /// <summary>
        /// Adds the identity separator with its upload box, then a row with the identity text, then
        /// a row with the scratch pad button.
        /// </summary>
        private void CreateAdvancedModeConfigIdentityGroup()
        {
            string cellText;

            // The separator takes the group title, spacers and an unticked upload check. Every
            // group begins with this same pattern.
            ListViewItem item = listViewExAdvancedModeConfig.CreateListSeperatorItem(Words.GetText(71),2);
            listViewExAdvancedModeConfig.CreateListSeperatorItemSpacers(ref item, 3);
            cellAdvancedModeIdentityCommentUpload = listViewExAdvancedModeConfig.CreateListSeperatorCheckItem(ref item, Words.GetText(72),
                false, (1), "Check to upload these parameters");
			 // Marks the upload check as not printable, as is done for every group's upload check.
			 listViewExAdvancedModeConfig.MakeCellPrintable(cellAdvancedModeIdentityCommentUpload, false);

            item = listViewExAdvancedModeConfig.CreateListItem(Words.GetTextPrompt(73));
            // The identity cell starts from the header's identity string.
            cellAdvancedModeIdentity = listViewExAdvancedModeConfig.CreateListFolderSubItem(ref item, header.GetIdentityString(), 64, 4);
			
			item = listViewExAdvancedModeConfig.CreateListItem(Words.GetTextPrompt(265));
            cellText = header.GetScratchPadString();
			// The button shows the display form of the logger scratch pad, built the same way as
			// after an edit in the event handler.
			cellText = (header.CreateScratchPadDisplayString(cellText));
			
			cellAdvancedModeScratchPadButton = listViewExAdvancedModeConfig.CreateListButtonSubItem(ref item, cellText, 5);
			
			// The empty item sets this group apart from the next one; every group ends with one.
			listViewExAdvancedModeConfig.CreateListItem("");
        }
        /// <summary>
        /// Shows the header's logger clock as a time and a long date. For the header of the current
        /// download, it also shows the clock error when that error is large.
        /// </summary>
        private void CreateAdvancedModeConfigTimeGroup(bool isCurrentDownloadHeader)
        {
            string cellText;
            string dateText;

            ListViewItem item = listViewExAdvancedModeConfig.CreateListSeperatorItem(Words.GetText(189),2);
            listViewExAdvancedModeConfig.CreateListSeperatorItemSpacers(ref item, 3);
            cellAdvancedModeTimeUpload = listViewExAdvancedModeConfig.CreateListSeperatorCheckItem(ref item, Words.GetText(72),
                false, (1), "Check to upload these parameters");
			 listViewExAdvancedModeConfig.MakeCellPrintable(cellAdvancedModeTimeUpload, false);

            item = listViewExAdvancedModeConfig.CreateListItem(Words.GetTextPrompt(175));
            int[] actualtime;
            // GetRealTime returns six fields, which are passed in order to TimeDateToTicks to get
            // one tick value for both strings.
            header.GetRealTime(out actualtime);
            long ticks = TimeCoversions.TimeDateToTicks(actualtime[0], actualtime[1], actualtime[2], actualtime[3], actualtime[4], actualtime[5]);
            TimeCoversions.TicksToLongDateString(ticks, out dateText);
            TimeCoversions.TicksToTimeString(ticks, out cellText, true, false, true);
            listViewExAdvancedModeConfig.CreateListSubItem(ref item, cellText);
            listViewExAdvancedModeConfig.CreateListSubItem(ref item, dateText);

            // The error is shown only for the current download header, and only when it is 300 or
            // more in either direction. For example, -450 or 300 adds a prompt cell and the
            // number, while 299 or -120 adds nothing.
            long timemSErrror = header.GetRealTimeError();
            if (isCurrentDownloadHeader)
            {
                if ((timemSErrror >= 300) || (timemSErrror <= -300))
                {
                    listViewExAdvancedModeConfig.CreateListSubItem(ref item, Words.GetTextPrompt(181));
                    listViewExAdvancedModeConfig.CreateListSubItem(ref item, timemSErrror.ToString());
                }
            }

            listViewExAdvancedModeConfig.CreateListItem("");
        }
        /// <summary>
        /// Builds the calibration group, one row per digital channel or two rows per 4-20 mA
        /// channel. It records each cell in the per-channel arrays and leaves -1 where a channel
        /// has no such cell.
        /// </summary>
        private void CreateAdvancedModeConfigChannelCalibrationGroup()
        {
            // Recounts the channels so the arrays match this header, even when called on its own.
            channelCount = header.GetLoggerHardwareChannelHeaderCount();

            // These two arrays are created and filled with -1 before the channel test, so they
            // exist even when there are no digital or 4-20 mA channels; the event handler's null
            // test relies on this. If the group is shown, they are replaced below.
            cellAdvancedModeDigitalChannelCal = new long[channelCount];
            cellAdvancedModeTotalizer = new long[channelCount];
            for (int channel = 0; channel < channelCount; channel++)
            {
                cellAdvancedModeDigitalChannelCal[channel] = -1;
                cellAdvancedModeTotalizer[channel] = -1;
            }

            string cellText;
            ListViewItem item;
            ListViewItem itemsubheadings;
            HardwareChannelType channelType = default(HardwareChannelType);

            if ((header.GetDigitalChannelCount() > 0) || (header.Get420mAChannelCount() > 0))
            {
                itemsubheadings = listViewExAdvancedModeConfig.CreateListSeperatorItem(Words.GetText(173),2);
                listViewExAdvancedModeConfig.CreateListSeperatorItemSpacers(ref itemsubheadings, 3);
                cellAdvancedModeChannelUpload = listViewExAdvancedModeConfig.CreateListSeperatorCheckItem(ref itemsubheadings, Words.GetText(72),
                    false, (1), "Check to upload these parameters");
				 listViewExAdvancedModeConfig.MakeCellPrintable(cellAdvancedModeChannelUpload, false);

                // Sensor names and codes come from the Units singleton in table order. Every
                // channel's sensor combo uses these same two lists, with the code as the value and
                // the header's sensor type as the selection.
                int sensorTypes = Units.GetInstance().GetSensorTypeCount();
                string[] strSensorNames = new string[sensorTypes];
                int[] intSensorCodes = new int[sensorTypes];
                for (int sensorNoCount = 0; sensorNoCount < sensorTypes; sensorNoCount++)
                {
                    Units.sensorTypeStruct sensorTypeStruct = new Units.sensorTypeStruct();
                    Units.GetInstance().GetSensorType(sensorNoCount, out sensorTypeStruct);
                    strSensorNames[sensorNoCount] = sensorTypeStruct.sensorTypeName;
                    intSensorCodes[sensorNoCount] = sensorTypeStruct.sensorTypeCode;
                }


                // Fresh arrays sized to the current count. Any references from an earlier build
                // are dropped along with the old list items.
                channelCount = header.GetLoggerHardwareChannelHeaderCount();
                cellAdvancedModeDigitalChannelCal = new long[channelCount];
                cellAdvancedModeTotalizer = new long[channelCount];
                cellAdvancedModeChannelCalmAmVEngUnitsLow = new long[channelCount];
                cellAdvancedModeChannelCalmAmVEngUnitsHigh = new long[channelCount];
                cellAdvancedModeChannelSensor = new long[channelCount];
                cellAdvancedModeChannelCalmAmVRawLow = new long[channelCount];
                cellAdvancedModeChannelCalmAmVRawHigh = new long[channelCount];
                cellAdvancedModeChannelCalmAmVUnitsCombos = new long[channelCount];

                // Every entry starts at -1, and only the cells that suit the channel type replace
                // it. So a 4-20 mA channel keeps -1 in the digital arrays, and a digital channel
                // keeps -1 in the 4-20 mA arrays.
                for (int channel = 0; channel < channelCount; channel++)
                {
                    header.GetHardwareChannelType(channel, out channelType);
                    cellAdvancedModeDigitalChannelCal[channel] = -1;
                    cellAdvancedModeTotalizer[channel] = -1;
                    cellAdvancedModeChannelCalmAmVEngUnitsLow[channel] = -1;
                    cellAdvancedModeChannelCalmAmVEngUnitsHigh[channel] = -1;
                    cellAdvancedModeChannelSensor[channel] = -1;
                    cellAdvancedModeChannelCalmAmVRawLow[channel] = -1;
                    cellAdvancedModeChannelCalmAmVRawHigh[channel] = -1;
                    cellAdvancedModeChannelCalmAmVUnitsCombos[channel] = -1;

                    byte sensorType;
                    header.GetHardwareChannelSensor(channel, out sensorType);

                    // Channel types other than digital and 4-20 mA get no row at all.
                    switch (channelType)
                    {
                        default:
                            break;
                        case HardwareChannelType.Digital:
                            cellText = Words.GetTextD(83, (channel + 1));
                            cellText += " - ";
                            cellText += Words.GetTextPrompt(116);
                            item = listViewExAdvancedModeConfig.CreateListItem(cellText);

                            cellAdvancedModeChannelSensor[channel] = listViewExAdvancedModeConfig.CreateListComboSubItem(ref item, strSensorNames, intSensorCodes, sensorType);
                            // On digital rows the sensor combo is made not editable. The 4-20 mA
                            // row below does not make this call.
                            listViewExAdvancedModeConfig.MakeCellEditable(cellAdvancedModeChannelSensor[channel], false);


                            double pulseMin = -10000;
                            double pulseMax = 10000;
                            uint readPulses;
                            // The header holds the pulse value in thousandths, so 2500 is shown as
                            // 2.5. The cell accepts values from -10000 to 10000.
                            header.GetHardwareChannelUnitsPulse(channel, out readPulses);
                            double pulseVs = readPulses;
                            pulseVs /= 1000;
                            listViewExAdvancedModeConfig.CreateListSubItem(ref item, Words.GetTextPrompt(176));
                            cellAdvancedModeDigitalChannelCal[channel] = listViewExAdvancedModeConfig.CreateListDecimalSubItem(ref item, (double)pulseVs, pulseMin, pulseMax);

                            listViewExAdvancedModeConfig.CreateListSubItem(ref item, Words.GetTextPrompt(178), 1);
                            // The shown totaliser is meter pulses × pulse value ÷ 1,000,000. For
                            // example, 4000 pulses at 2500 shows as 10. It is limited to
                            // 0..999999999 and formatted with nine whole digits and four decimals.
                            long meterPulses = 0;
                            header.GetHardwareChannelMeterPulses(channel, out meterPulses);
                            double pulseTotalizer = meterPulses;
                            pulseTotalizer *= readPulses;
                            pulseTotalizer /= 1000;
                            pulseTotalizer /= 1000;
                            cellAdvancedModeTotalizer[channel] = listViewExAdvancedModeConfig.CreateListDecimalSubItem(ref item, pulseTotalizer, 0.0, 999999999.0, "000000000.0000");
                            // Black and red are passed as the two colours for this decimal cell.
                            listViewExAdvancedModeConfig.UpdateCellDecimalColor(cellAdvancedModeTotalizer[channel], System.Drawing.Color.Black, System.Drawing.Color.Red);
                            break;
                        case HardwareChannelType.mA420:
                            pulseMin = -10000;
                            pulseMax = 10000;
                            cellText = Words.GetTextD(83, (channel + 1));
                            cellText += " - ";
                            cellText += Words.GetTextPrompt(117);
                            item = listViewExAdvancedModeConfig.CreateListItem(cellText);

                            cellAdvancedModeChannelSensor[channel] = listViewExAdvancedModeConfig.CreateListComboSubItem(ref item, strSensorNames, intSensorCodes, sensorType);

                            int rawmALow;
                            int rawmAHigh;
                            // The raw range limits come from the same ±10000 values used for the
                            // decimal cells.
                            header.GetHardwareChannelmARawRange(channel, out rawmALow, out rawmAHigh);

                            listViewExAdvancedModeConfig.CreateListSubItem(ref item, Words.GetTextPrompt(484));
                            cellAdvancedModeChannelCalmAmVRawLow[channel] = listViewExAdvancedModeConfig.CreateListNumericSubItem(ref item, rawmALow, (long)pulseMin, (long)pulseMax);

                            listViewExAdvancedModeConfig.CreateListSubItem(ref item, Words.GetTextPrompt(483));
                            cellAdvancedModeChannelCalmAmVRawHigh[channel] = listViewExAdvancedModeConfig.CreateListNumericSubItem(ref item, rawmAHigh, (long)pulseMin, (long)pulseMax);


                            // A second row with an empty label holds the units combo and the
                            // engineering range.
                            ListViewItem itemunits = listViewExAdvancedModeConfig.CreateListItem("");
                            string[] cellUnits = { "" };
                            int[] cellUnitChoicesValues = { 0 };

                            // Created with a one-entry placeholder list so that a cell reference
                            // exists. UpdateAdvancedModeConfigmAmVEngUnits then fills it from the
                            // units table for this channel's sensor type.
                            cellAdvancedModeChannelCalmAmVUnitsCombos[channel] = listViewExAdvancedModeConfig.CreateListComboSubItem(ref itemunits, cellUnits, cellUnitChoicesValues, 0, 1);
                            UpdateAdvancedModeConfigmAmVEngUnits(channel);

                            int emALow;
                            int emAHigh;
                            header.GetHardwareChannelmAmVEngUnitsRange(channel, out emALow, out emAHigh);

                            ushort emAUnits = 0;
                            header.GetHardwareChannelmAmVEngUnits(channel, out emAUnits);

                            // The engineering range is held in thousandths, so 4000 is shown as
                            // 4.000 with three decimals.
                            pulseVs = emALow;
                            pulseVs /= 1000;
                            listViewExAdvancedModeConfig.CreateListSubItem(ref itemunits, Words.GetTextPrompt(234));
                            cellAdvancedModeChannelCalmAmVEngUnitsLow[channel] = listViewExAdvancedModeConfig.CreateListDecimalSubItem(ref itemunits, (double)pulseVs, pulseMin, pulseMax, "0.000");
                            pulseVs = emAHigh;
                            pulseVs /= 1000;
                            listViewExAdvancedModeConfig.CreateListSubItem(ref itemunits, Words.GetTextPrompt(235));
                            cellAdvancedModeChannelCalmAmVEngUnitsHigh[channel] = listViewExAdvancedModeConfig.CreateListDecimalSubItem(ref itemunits, (double)pulseVs, pulseMin, pulseMax, "0.000");
                            break;
                    }
                }
            }

            listViewExAdvancedModeConfig.CreateListItem("");
        }

        /// <summary>
        /// Built only under the silo protocol. The numeric cell limits the divider to 1..100, so it
        /// always fits the byte the header update stores.
        /// </summary>
        private void CreateAdvancedModeConfigPITPulseDividerGroup()
        {
            if (displayPITPulseDivider)
            {
                ListViewItem item;                
                item = listViewExAdvancedModeConfig.CreateListSeperatorItem("PIT", 2);
                listViewExAdvancedModeConfig.CreateListSeperatorItemSpacers(ref item, 3);
                cellAdvancedModePITPulseDividerUpload = listViewExAdvancedModeConfig.CreateListSeperatorCheckItem(ref item, Words.GetText(72), false, (1), "Check to upload these parameters");
				 listViewExAdvancedModeConfig.MakeCellPrintable(cellAdvancedModePITPulseDividerUpload, false);

                item = listViewExAdvancedModeConfig.CreateListItem(Words.GetTextPrompt(657));
                cellAdvancedModePITPulseDivider = listViewExAdvancedModeConfig.CreateListNumericSubItem(ref item,header.GetPITPulseDivider() , 1, 100, "", "");

                listViewExAdvancedModeConfig.CreateListItem("");
            }
        }
        /// <summary>
        /// One row per channel, with a type label and a units combo. The array is sized from
        /// channelCount, which the caller has already set. Entries are not reset to -1 because
        /// every channel gets a combo.
        /// </summary>
        private void CreateAdvancedModeConfigDisplayUnitsGroup()
        {
            cellAdvancedModeDisplayChannelUnitsCombos = new long[channelCount];
            ListViewItem itemsubheadingsUnits = listViewExAdvancedModeConfig.CreateListSeperatorItem(Words.GetText(404), 2);
            listViewExAdvancedModeConfig.CreateListSeperatorItemSpacers(ref itemsubheadingsUnits, 3);
            cellAdvancedModeDisplayUnitsUpload = listViewExAdvancedModeConfig.CreateListSeperatorCheckItem(ref itemsubheadingsUnits, Words.GetText(72),
                false, (1), "Check to upload these parameters");
			 listViewExAdvancedModeConfig.MakeCellPrintable(cellAdvancedModeDisplayUnitsUpload, false);

            string[] cellUnits = { "" };
            int[] cellUnitChoicesValues = { 0 };

            string displayName;
            HardwareChannelType channelType = default(HardwareChannelType);
            for (int channel = 0; channel < channelCount; channel++)
            {
                displayName = Words.GetTextD(83, (channel + 1));
                {
                    ListViewItem itemUnit = listViewExAdvancedModeConfig.CreateListItem(displayName);

                    // Pressure, 4-20 mA and digital channels get a localised type label; any other
                    // type gets an empty label.
                    header.GetHardwareChannelType(channel, out channelType);
                    string type;
                    switch (channelType)
                    {
                        case HardwareChannelType.Pressure:
                            type = Words.GetText(115);
                            break;
                        case HardwareChannelType.mA420:
                            type = Words.GetText(117);
                            break;
                        case HardwareChannelType.Digital:
                            type = Words.GetText(116);
                            break;
                        default:
                            type = "";
                            break;
                    }
                    listViewExAdvancedModeConfig.CreateListSubItem(ref itemUnit, type);

                    // Starts with a one-entry placeholder list, which
                    // UpdateAdvancedModeConfigDisplayUnitsGroup then replaces with the list for
                    // the channel's type.
                    cellAdvancedModeDisplayChannelUnitsCombos[channel] = listViewExAdvancedModeConfig.CreateListComboSubItem(ref itemUnit, cellUnits, cellUnitChoicesValues, 0, 1);
                    UpdateAdvancedModeConfigDisplayUnitsGroup(channel);
                }
            }

            listViewExAdvancedModeConfig.CreateListItem("");
        }
        /// <summary>
        /// Refills one channel's 4-20 mA engineering units combo with unit code 0 selected; since
        /// codes are list positions, that is the first entry. It is called after a build and after
        /// a sensor change, and leaves the combo not editable.
        /// </summary>
        private void UpdateAdvancedModeConfigmAmVEngUnits(int channel)
        {
            ushort unitCode = 0;

            UpdateAdvancedModeCyviRelUnitsCombo(channel, cellAdvancedModeChannelCalmAmVUnitsCombos[channel], unitCode);
            listViewExAdvancedModeConfig.MakeCellEditable(cellAdvancedModeChannelCalmAmVUnitsCombos[channel], false);
        }
        /// <summary>
        /// Fills a combo with the units that the Units table gives for the configured base type and
        /// this channel's sensor type. Each entry's value is its position, so the header ends up
        /// holding a position, not a unit code.
        /// </summary>
        private void UpdateAdvancedModeCyviRelUnitsCombo(int channel, long cellcombo, ushort unitCode)
        {
            // Only the low byte selects an entry. For example, 0x0103 selects position 3.
            unitCode &= 0x00FF;
            Units.unitStruct unitStructure = new Units.unitStruct();

            byte sensorType;
            header.GetHardwareChannelSensor(channel, out sensorType);

            // If the count is zero, the combo gets empty lists.
            int unitCount = Units.GetInstance().GetCount(Configuration.GetInstance().GetConfiguration().Units.unitsBaseType, sensorType );
            string[] cyviRelUnitNames = new string[unitCount];
            int[] cyviRelUnitCodes = new int[unitCount];
            for (int count = 0; count < unitCount; count++)
            {
                Units.GetInstance().GetUnit(count, Configuration.GetInstance().GetConfiguration().Units.unitsBaseType, sensorType, out unitStructure);
                cyviRelUnitNames[count] = unitStructure.unitName;
                cyviRelUnitCodes[count] = count;
            }

            listViewExAdvancedModeConfig.UpdateComboBoxItem(cellcombo, cyviRelUnitNames, cyviRelUnitCodes, unitCode);
        }
        /// <summary>
        /// Refills one channel's display units combo for its type, selecting the header's stored
        /// unit.
        /// </summary>
        private void UpdateAdvancedModeConfigDisplayUnitsGroup(int channel)
        {
            ushort unit = 0;
            header.GetHardwareChannelUnits(channel, out unit);
            UpdateAdvancedModeConfigUnitsCombo(channel, cellAdvancedModeDisplayChannelUnitsCombos[channel], unit);
        }
        /// <summary>
        /// Picks a fixed unit list by channel type, sensor type and base type, and selects the
        /// header's current unit code. If that code falls outside the chosen list's range, the
        /// list's first code is selected instead.
        /// </summary>
        private void UpdateAdvancedModeConfigUnitsCombo(int channel, long cellcombo, ushort unit)
        {
            // Names and codes are parallel arrays: the name at position i is shown for the code at
            // position i.
            string[] unitNamesFlow = {  "Litres/sec", 
                                        "Litres/Min", 
                                        "Litres/Hour", 
                                        "Litres/Day", 
                                        "m3/sec", 
                                        "m3/Min",                                        
                                        "m3/Hour",
                                        "m3/Day"
                                     };
            // Metric flow codes run 256..263, imperial flow 512..515 and pressure 4096..4100. The
            // range tests below use only the first and last entries, so each code array must stay
            // consecutive and ascending.
            int[] unitCodesFlow = { 256,
                                    257,
                                    258,
                                    259,
                                    260,
                                    261,
                                    262,
                                    263};

            string[] unitNamesFlowImperial = { 
                                                "Gallons/sec", 
                                                "Gallons/Min",                                        
                                                "Gallons/Hour", 
                                                "Gallons/Day"
                                             };
            int[] unitCodesFlowImperial = { 512, 513, 514, 515 };

            string[] unitNamesPressure = { "m", "PSI", "Bar", "Inches", "Feet"};
            int[] unitCodesPressure = { 4096,
                                            4097,
                                            4098,
                                            4099,
                                            4100 
                                            };
            // Blank list for channels without a unit choice. Its only code is 4096, and the stored
            // unit is passed unchanged as the selection.
            string[] unitNamesNone = { "" };
            int[] unitCodesNone = { 4096 };

            HardwareChannelType channelType = default(HardwareChannelType);
            header.GetHardwareChannelType(channel, out channelType);

            ushort unitCode = 0;
            header.GetHardwareChannelUnits(channel, out unitCode);

            switch (channelType)
            {
                case HardwareChannelType.Pressure:
                    // For example, a pressure channel holding 258, a flow code, is outside
                    // 4096..4100, so 4096, the first pressure code, is selected.
                    if ((unitCode < unitCodesPressure[0]) || (unitCode > unitCodesPressure[unitCodesPressure.Length - 1]))
                    {
                        unitCode = (ushort)unitCodesPressure[0];
                    }
                    listViewExAdvancedModeConfig.UpdateComboBoxItem(cellcombo, unitNamesPressure, unitCodesPressure, unitCode);
                    break;
                case HardwareChannelType.Digital:
                    // Base type 2 uses the imperial flow list; 1 and any other value use the
                    // metric flow list.
                    switch (Configuration.GetInstance().GetConfiguration().Units.unitsBaseType)
                    {
                        default:
                        case 1:
                            if ((unitCode < unitCodesFlow[0]) || (unitCode > unitCodesFlow[unitCodesFlow.Length - 1]))
                            {
                                unitCode = (ushort)unitCodesFlow[0];
                            }
                            listViewExAdvancedModeConfig.UpdateComboBoxItem(cellcombo, unitNamesFlow, unitCodesFlow, unitCode);
                            break;
                        case 2:
                            if ((unitCode < unitCodesFlowImperial[0]) || (unitCode > unitCodesFlowImperial[unitCodesFlowImperial.Length - 1]))
                            {
                                unitCode = (ushort)unitCodesFlowImperial[0];
                            }
                            listViewExAdvancedModeConfig.UpdateComboBoxItem(cellcombo, unitNamesFlowImperial, unitCodesFlowImperial, unitCode);
                            break;
                    }
                    break;
                case HardwareChannelType.mA420:
                    byte sensorType;
                    header.GetHardwareChannelSensor(channel, out sensorType);

                    // For 4-20 mA channels the list follows the sensor type: 0 uses the flow lists
                    // by base type, 1 uses the pressure list, and any other value uses the blank
                    // list.
                    switch (sensorType)
                    {
                        case 0:
                            switch (Configuration.GetInstance().GetConfiguration().Units.unitsBaseType)
                            {
                                default:
                                case 1:
                                    if ((unitCode < unitCodesFlow[0]) || (unitCode > unitCodesFlow[unitCodesFlow.Length - 1]))
                                    {
                                        unitCode = (ushort)unitCodesFlow[0];
                                    }
                                    listViewExAdvancedModeConfig.UpdateComboBoxItem(cellcombo, unitNamesFlow, unitCodesFlow, unitCode);
                                    break;
                                case 2:
                                    if ((unitCode < unitCodesFlowImperial[0]) || (unitCode > unitCodesFlowImperial[unitCodesFlowImperial.Length - 1]))
                                    {
                                        unitCode = (ushort)unitCodesFlowImperial[0];
                                    }
                                    listViewExAdvancedModeConfig.UpdateComboBoxItem(cellcombo, unitNamesFlowImperial, unitCodesFlowImperial, unitCode);
                                    break;
                            }
                            break;
                        case 1:
                            if ((unitCode < unitCodesPressure[0]) || (unitCode > unitCodesPressure[unitCodesPressure.Length - 1]))
                            {
                                unitCode = (ushort)unitCodesPressure[0];
                            }
                            listViewExAdvancedModeConfig.UpdateComboBoxItem(cellcombo, unitNamesPressure, unitCodesPressure, unitCode);
                            break;
                        default:
                            listViewExAdvancedModeConfig.UpdateComboBoxItem(cellcombo, unitNamesNone, unitCodesNone, unitCode);
                            break;
                    }
                    break;
                default:
                    listViewExAdvancedModeConfig.UpdateComboBoxItem(cellcombo, unitNamesNone, unitCodesNone, unitCode);
                    break;
            }
        }
        /// <summary>
        /// Builds eight display rows, each with a left channel, left mode, prompt, right channel
        /// and right mode cell. Each row starts from the header's values for that row, and trailing
        /// unused rows are masked once all rows exist.
        /// </summary>
        private void CreateAdvancedModeConfigDisplayGroup()
        {
            ListViewItem itemsubheadingsDisplay = listViewExAdvancedModeConfig.CreateListSeperatorItem(Words.GetText(208), 2);
            listViewExAdvancedModeConfig.CreateListSeperatorItemSpacers(ref itemsubheadingsDisplay, 3);
            cellAdvancedModeDisplayUpload = listViewExAdvancedModeConfig.CreateListSeperatorCheckItem(ref itemsubheadingsDisplay, Words.GetText(72),
                false, (1), "Check to upload these parameters");
			 listViewExAdvancedModeConfig.MakeCellPrintable(cellAdvancedModeDisplayUpload, false);

            // Define the number of display 'rows'
            cellAdvancedModeDisplay1ChannelCombos = new long[8];
            cellAdvancedModeDisplay1ModeCombos = new long[8];
            cellAdvancedModeDisplay2ChannelCombos = new long[8];
            cellAdvancedModeDisplay2ModeCombos = new long[8];
            cellAdvancedModeDisplay2RightPrompt = new long[8];

            // The channel choices are the same for every row. Each label is built from the 1-based
            // number and each value is the 0-based channel index, so the stored channel of row 0
            // selects the first label.
            string[] cellChannelNames = new string[channelCount];
            int[] cellChannelCodes = new int[channelCount];
            HardwareChannelType channelType = default(HardwareChannelType);
            for (int sensor = 0; sensor < channelCount; sensor++)
            {
                header.GetHardwareChannelType(sensor, out channelType);
                cellChannelNames[sensor] = Words.GetTextD(83, (sensor + 1));
                cellChannelCodes[sensor] = sensor;
            }

            for (int row = 0; row < 8; row++)
            {
                int channelLeftNo = header.GetDisplayChannelLeft(row);
                int channelRightNo = header.GetDisplayChannelRight(row);
                int modeLeft = header.GetDisplayModeLeft(row);
                int modeRight = header.GetDisplayModeRight(row);

                ListViewItem displayItem = listViewExAdvancedModeConfig.CreateListItem(Words.GetTextPrompt(209));

                cellAdvancedModeDisplay1ChannelCombos[row] = listViewExAdvancedModeConfig.CreateListComboSubItem(ref displayItem, cellChannelNames, cellChannelCodes, channelLeftNo, 1);
                // The left mode list depends on the left channel's type: pressure channels get six
                // modes, and every other type gets the eight-entry flow list.
                header.GetHardwareChannelType(channelLeftNo, out channelType);
                if (channelType == HardwareChannelType.Pressure)
                {
                    cellAdvancedModeDisplay1ModeCombos[row] = CreateAdvancedDisplayLeftPressureChannelModeCombo(ref displayItem, modeLeft);
                }
                else
                {
                    cellAdvancedModeDisplay1ModeCombos[row] = CreateAdvancedDisplayLeftFlowChannelModeCombo(ref displayItem, modeLeft);
                }

                // The prompt between the left and right halves is made not editable.
                cellAdvancedModeDisplay2RightPrompt[row] = listViewExAdvancedModeConfig.CreateListPromptSubItem(ref displayItem, Words.GetTextPrompt(210), 1);
                listViewExAdvancedModeConfig.MakeCellEditable(cellAdvancedModeDisplay2RightPrompt[row], false);

                cellAdvancedModeDisplay2ChannelCombos[row] = listViewExAdvancedModeConfig.CreateListComboSubItem(ref displayItem, cellChannelNames, cellChannelCodes, channelRightNo, 1, "Select Right Display Channel");
                // The right mode list depends on the left mode as well as the right channel's
                // type. The pressure and flow right lists are built the same way.
                header.GetHardwareChannelType(channelRightNo, out channelType);
                if (channelType == HardwareChannelType.Pressure)
                {
                    cellAdvancedModeDisplay2ModeCombos[row] = CreateAdvancedDisplayRightPressureChannelModeCombo(ref displayItem, modeRight, modeLeft);
                }
                else
                {
                    cellAdvancedModeDisplay2ModeCombos[row] = CreateAdvancedDisplayRightFlowChannelModeCombo(ref displayItem, modeRight, modeLeft);
                }
            }
            listViewExAdvancedModeConfig.CreateListItem("");
            // Masking runs only after all rows exist, because it reaches cells in rows after the
            // one it checks.
            HideDisabledDisplayItems();
        }
        /// <summary>
        /// Masks trailing unused display rows, where a row counts as used when its left mode is not
        /// 0. One unused row after the last used one stays visible so the user can fill it in. It
        /// walks from row 7 down to row 1, so row 0 is never masked.
        /// </summary>
        private void HideDisabledDisplayItems()
        {
            bool rowHidden = false;
            bool hiddenOrVisible;
            byte mode;
            bool updateNeeded = false;

            // Example with left modes 1, 2, 0, 0, 0, 0, 0, 0. Rows 7 down to 3 each follow an
            // unused row and are masked. Row 2 follows a used row and is shown. At row 1 the left
            // mode is 2, so rows 1 and down are shown and the walk stops. Rows 0–2 end up visible
            // and rows 3–7 masked.
            for (int row = 7; row > 0; row--)
            {
                /* For each display row sample the left mode and right mode row previous
                 * The check to see if it is enabled before we disable all following rows.
                 * get left row mode and right mode first*/
                rowHidden = false;
                // Only the left mode of the previous row decides whether it counts as unused.
                mode = header.GetDisplayModeLeft(row - 1);
                header.GetDisplayModeRight(row - 1);
                if (mode == 0)
                {
                    rowHidden = true;
                }
                /* then get the mode and rigth mode for this row */
                mode = header.GetDisplayModeLeft(row);
                header.GetDisplayModeRight(row);
                /* Now we need to see if it has just become visible or invisiblle*/
                /* and take the appropriate action*/
                if (mode == 0)
                {
                    // This row and the one before it are both unused, so all five cells of this
                    // row are masked.
                    if (rowHidden)
                    {
                        // Judging by how the result is used, MaskCell returns the cell's earlier
                        // masked state; a false result while hiding means the cell was showing, so
                        // a redraw is needed. Only the left mode cell's result is tested, since
                        // the other four cells always change with it.
                        hiddenOrVisible = listViewExAdvancedModeConfig.MaskCell(cellAdvancedModeDisplay1ModeCombos[row], true);
                        if (hiddenOrVisible == false)
                        {
                            updateNeeded = true;
                        }
                        listViewExAdvancedModeConfig.MaskCell(cellAdvancedModeDisplay1ChannelCombos[row], true);
                        listViewExAdvancedModeConfig.MaskCell(cellAdvancedModeDisplay2ModeCombos[row], true);
                        listViewExAdvancedModeConfig.MaskCell(cellAdvancedModeDisplay2ChannelCombos[row], true);
                        listViewExAdvancedModeConfig.MaskCell(cellAdvancedModeDisplay2RightPrompt[row], true);
                    }
                    else
                    {
                        // hidden or visible 
                        hiddenOrVisible = listViewExAdvancedModeConfig.MaskCell(cellAdvancedModeDisplay1ModeCombos[row], false);
                        // This is the first unused row after a used one, so it stays shown. A true
                        // result means it was masked until now.
                        if (hiddenOrVisible == true)
                        {
                            updateNeeded = true;
                        }
                        listViewExAdvancedModeConfig.MaskCell(cellAdvancedModeDisplay1ChannelCombos[row], false);
                        listViewExAdvancedModeConfig.MaskCell(cellAdvancedModeDisplay2ModeCombos[row], false);
                        listViewExAdvancedModeConfig.MaskCell(cellAdvancedModeDisplay2ChannelCombos[row], false);
                        listViewExAdvancedModeConfig.MaskCell(cellAdvancedModeDisplay2RightPrompt[row], false);
                    }
                }
                else
                {
                    /* This row is in use, so it and every row before it are shown */
                    for (int visibleRow = row; visibleRow > 0; visibleRow--)
                    {
                        // This is the last used row, so it and every row below it down to row 1
                        // are shown. The break ends the walk; rows after it keep the state already
                        // set earlier in this walk.
                        hiddenOrVisible = listViewExAdvancedModeConfig.MaskCell(cellAdvancedModeDisplay1ModeCombos[visibleRow], false);
                        if (hiddenOrVisible == true)
                        {
                            updateNeeded = true;
                        }
                        listViewExAdvancedModeConfig.MaskCell(cellAdvancedModeDisplay1ChannelCombos[visibleRow], false);
                        listViewExAdvancedModeConfig.MaskCell(cellAdvancedModeDisplay2ModeCombos[visibleRow], false);
                        listViewExAdvancedModeConfig.MaskCell(cellAdvancedModeDisplay2ChannelCombos[visibleRow], false);
                        listViewExAdvancedModeConfig.MaskCell(cellAdvancedModeDisplay2RightPrompt[visibleRow], false);
                    }
                    break;
                }
            }
            // The list is refreshed only when some row changed state, not on every event.
            if (updateNeeded)
            {
                listViewExAdvancedModeConfig.Refresh();
            }
        }
        /// <summary>
        /// Each pair of Create and Update mode methods works the same way. Create makes the combo
        /// with a one-entry blank list to get a cell reference, and the matching Update fills it.
        /// The event handler calls the Update methods again when a channel or mode changes.
        /// </summary>
        private long CreateAdvancedDisplayLeftPressureChannelModeCombo(ref ListViewItem displayItem, int mode)
        {
            string[] cellChannelNames = new string[1];
            int[] cellChannelCodes = new int[1];

            cellChannelNames[0] = "";
            cellChannelCodes[0] = 0;

            long channelCombo = listViewExAdvancedModeConfig.CreateListComboSubItem(ref displayItem, cellChannelNames, cellChannelCodes, 0, 1, "Select Display Mode");

            UpdateAdvancedDisplayLeftPressureChannelModeCombo(channelCombo, mode);

            return channelCombo;
        }

        /// <summary>
        /// Six left modes for pressure channels, with codes 0..5 equal to their list positions.
        /// </summary>
        private void UpdateAdvancedDisplayLeftPressureChannelModeCombo(long cell, int mode)
        {
            int numberOfModes = 6;
            string[] cellChannelNames = new string[numberOfModes];
            int[] cellChannelCodes = new int[numberOfModes];

            cellChannelNames[0] = Words.GetText(111);
            cellChannelCodes[0] = 0;

            cellChannelNames[1] = Words.GetText(189);
            cellChannelCodes[1] = 1;

            cellChannelNames[2] = Words.GetText(190);
            cellChannelCodes[2] = 2;

            cellChannelNames[3] = Words.GetText(211);
            cellChannelCodes[3] = 3;

            cellChannelNames[4] = Words.GetText(167);
            cellChannelCodes[4] = 4;

            cellChannelNames[5] = Words.GetText(166);
            cellChannelCodes[5] = 5;

            listViewExAdvancedModeConfig.UpdateComboBoxItem(cell, cellChannelNames, cellChannelCodes, mode);
        }

        private long CreateAdvancedDisplayRightPressureChannelModeCombo(ref ListViewItem displayItem, int mode, int leftMode)
        {
            string[] cellChannelNames = new string[1];
            int[] cellChannelCodes = new int[1];

            cellChannelNames[0] = "";
            cellChannelCodes[0] = 0;

            long channelCombo = listViewExAdvancedModeConfig.CreateListComboSubItem(ref displayItem, cellChannelNames, cellChannelCodes, 0, 1, "Select Display Mode");

            UpdateAdvancedDisplayRightPressureChannelModeCombo(channelCombo, mode, leftMode);

            return channelCombo;
        }

        /// <summary>
        /// Right mode choices depend on the left mode. Left mode 3 allows codes 0 and 3, and any
        /// other left mode allows only code 0.
        /// </summary>
        private void UpdateAdvancedDisplayRightPressureChannelModeCombo(long cell, int mode, int leftMode)
        {
            string[] cellChannelNames;
            int[] cellChannelCodes;
            if (leftMode == 3)
            {
                int numberOfChannels = 2;
                cellChannelNames = new string[numberOfChannels];
                cellChannelCodes = new int[numberOfChannels];

                cellChannelNames[0] = Words.GetText(111);
                cellChannelCodes[0] = 0;

                cellChannelNames[1] = Words.GetText(211);
                cellChannelCodes[1] = 3;                

                // For example, left 3 with right 5 resets right to 0; left 3 with right 3 keeps 3;
                // left 2 always gives right 0.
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
                int numberOfChannels = 1;
                cellChannelNames = new string[numberOfChannels];
                cellChannelCodes = new int[numberOfChannels];

                cellChannelNames[0] = Words.GetText(111);
                cellChannelCodes[0] = 0;

                mode = 0;
            }

            listViewExAdvancedModeConfig.UpdateComboBoxItem(cell, cellChannelNames, cellChannelCodes, mode);
        }
        private long CreateAdvancedDisplayLeftFlowChannelModeCombo(ref ListViewItem displayItem, int mode)
        {
            string[] cellChannelNames = new string[1];
            int[] cellChannelCodes = new int[1];

            cellChannelNames[0] = "";
            cellChannelCodes[0] = 0;

            long channelCombo = listViewExAdvancedModeConfig.CreateListComboSubItem(ref displayItem, cellChannelNames, cellChannelCodes, 0, 1, "Select Display Mode");

            UpdateAdvancedDisplayLeftFlowChannelModeCombo(channelCombo, mode);

            return channelCombo;
        }

        /// <summary>
        /// Eight left modes for flow channels. Codes 4 and 5 are absent, so code 6 sits at position
        /// 4 and code 11 at position 7. The selection is by code, not by position.
        /// </summary>
        private void UpdateAdvancedDisplayLeftFlowChannelModeCombo(long cell, int mode)
        {
            int numberOfModes = 8;
            string[] cellChannelNames = new string[numberOfModes];
            int[] cellChannelCodes = new int[numberOfModes];

            cellChannelNames[0] = Words.GetText(111);
            cellChannelCodes[0] = 0;

            cellChannelNames[1] = Words.GetText(189);
            cellChannelCodes[1] = 1;

            cellChannelNames[2] = Words.GetText(190);
            cellChannelCodes[2] = 2;

            cellChannelNames[3] = Words.GetText(211);
            cellChannelCodes[3] = 3;

            cellChannelNames[4] = Words.GetText(212);
            cellChannelCodes[4] = 6;

            cellChannelNames[5] = Words.GetText(213);
            cellChannelCodes[5] = 7;

            cellChannelNames[6] = Words.GetText(214);
            cellChannelCodes[6] = 8;

            cellChannelNames[7] = Words.GetText(217);
            cellChannelCodes[7] = 11;

            listViewExAdvancedModeConfig.UpdateComboBoxItem(cell, cellChannelNames, cellChannelCodes, mode);
        }
        private long CreateAdvancedDisplayRightFlowChannelModeCombo(ref ListViewItem displayItem, int mode, int leftMode)
        {
            string[] cellChannelNames = new string[1];
            int[] cellChannelCodes = new int[1];

            cellChannelNames[0] = "";
            cellChannelCodes[0] = 0;

            long channelCombo = listViewExAdvancedModeConfig.CreateListComboSubItem(ref displayItem, cellChannelNames, cellChannelCodes, 0, 1, "Select Display Mode");

            UpdateAdvancedDisplayRightFlowChannelModeCombo(channelCombo, mode, leftMode);

            return channelCombo;
        }

        /// <summary>
        /// Same rule and lists as the right pressure mode combo: left mode 3 allows codes 0 and 3,
        /// and anything else forces 0.
        /// </summary>
        private void UpdateAdvancedDisplayRightFlowChannelModeCombo(long cell, int mode, int leftMode)
        {
            string[] cellChannelNames;
            int[] cellChannelCodes;
            if (leftMode == 3)
            {
                int numberOfChannels = 2;
                cellChannelNames = new string[numberOfChannels];
                cellChannelCodes = new int[numberOfChannels];

                cellChannelNames[0] = Words.GetText(111);
                cellChannelCodes[0] = 0;

                cellChannelNames[1] = Words.GetText(211);
                cellChannelCodes[1] = 3;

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
                int numberOfChannels = 1;
                cellChannelNames = new string[numberOfChannels];
                cellChannelCodes = new int[numberOfChannels];

                cellChannelNames[0] = Words.GetText(111);
                cellChannelCodes[0] = 0;

                mode = 0;
            }

            listViewExAdvancedModeConfig.UpdateComboBoxItem(cell, cellChannelNames, cellChannelCodes, mode);
        }

        /// <summary>
        /// Writes the current cells into the header, then adds each ticked section to one upload
        /// command in this order: clock, identity and scratch pad, channel calibration, record
        /// headers, PIT divider, display units, display. It returns whether any block that sets
        /// didGCRRecorderUpload was added. With validateOnly true the command is built but neither
        /// terminated nor sent.
        /// </summary>
        public bool DoGCRAdvancedUpload(uploadTypes uploadType, string telNumber, bool[] fileUploadList, bool validateOnly)
        {
            // The builder flag is true for every upload type except GPRS FTP.
            GCRUploadCommandStringBuilder uploadCommandStringBuilder = new GCRUploadCommandStringBuilder(uploadType != uploadTypes.gprsftp);

            bool didGCRRecorderUpload = false;
            byte[] gcrCommand;
            // inputIndex is the write position in gcrCommand and byteCount is the running payload
            // count. Each UpdateGCRUploadString call advances both, and TerminateGCRUploadString
            // uses both at the end.
            int inputIndex = uploadCommandStringBuilder.InitGCRUploadString(out gcrCommand, 2500);
            int byteCount = 0;

            // Must come first, because the Create…ByteArray calls below read the header, not the
            // cells.
            UpdateGCRHeaderFromAdvancedList();

            int dataHeaders = header.GetLoggerDataHeaderCount();


            // Under silo, a ticked PIT box forces every record's recording state into the upload
            // below.
            bool restartRequired = RestartRequired();

            bool doUploadSection;
            
            listViewExAdvancedModeConfig.GetCellCheck(cellAdvancedModeTimeUpload, out doUploadSection);
            // The clock section is skipped for GPRS FTP and does not set didGCRRecorderUpload. An
            // upload with only the clock ticked therefore ends with the error message and sends
            // nothing.
            if (uploadType != uploadTypes.gprsftp)
            {
                if (doUploadSection)
                {
                    byte[] realTimeByteArray;
                    header.CreateUploadRealTimeByteArray(out realTimeByteArray, Configuration.GetInstance().GetLoggerTimeMode());
                    uploadCommandStringBuilder.UpdateGCRUploadString(gcrCommand, ref inputIndex, realTimeByteArray, realTimeByteArray.Length, ref byteCount);
                }
            }
            
            // The identity block is followed by the logger scratch pad block under the same tick,
            // matching the event handler, which ticks this box after a scratch pad edit.
            listViewExAdvancedModeConfig.GetCellCheck(cellAdvancedModeIdentityCommentUpload, out doUploadSection);
            if (doUploadSection)
            {
                byte[] identityByteArray;
                header.CreateUploadIdentityByteArray(out identityByteArray);
                uploadCommandStringBuilder.UpdateGCRUploadString(gcrCommand, ref inputIndex, identityByteArray, identityByteArray.Length, ref byteCount);

                // Also upload the Logger ScratchPad 
                byte[] scratchPadByteArray;
                header.CreateUploadLoggerScratchPadByteArray(out scratchPadByteArray);
                uploadCommandStringBuilder.UpdateGCRUploadString(gcrCommand, ref inputIndex, scratchPadByteArray, scratchPadByteArray.Length, ref byteCount);
                didGCRRecorderUpload = true;
            }

            HardwareChannelType channelType = default(HardwareChannelType);
            byte sensor;
            if ((header.GetDigitalChannelCount() > 0) || (header.Get420mAChannelCount() > 0))
            {
                listViewExAdvancedModeConfig.GetCellCheck(cellAdvancedModeChannelUpload, out doUploadSection);
               if (doUploadSection)
                {
                    // Each channel gets a sensor block and then blocks for its type. A channel of
                    // any other type adds only its sensor block, which does not set the flag.
                    for (sensor = 0; sensor < channelCount; sensor++)
                    {
                        byte[] hardwareChannelByteArray=null;
                        header.CreateUploadSensorByteArray(out hardwareChannelByteArray, sensor);
                        uploadCommandStringBuilder.UpdateGCRUploadString(gcrCommand, ref inputIndex, hardwareChannelByteArray, hardwareChannelByteArray.Length, ref byteCount);

                        header.GetHardwareChannelType(sensor, out channelType);
                        switch (channelType)
                        {
                            case HardwareChannelType.Digital:
                                byte[] unitsPulsesByteArray = null;
                                header.CreateUploadDigitalUnitsPulseByteArray(out unitsPulsesByteArray, sensor);
                                uploadCommandStringBuilder.UpdateGCRUploadString(gcrCommand, ref inputIndex, unitsPulsesByteArray, unitsPulsesByteArray.Length, ref byteCount);
                                byte[] pulseLifeTimeCountByteArray = null;
                                header.CreateUploadMeterReadPulsesByteArray(out pulseLifeTimeCountByteArray, sensor);
                                uploadCommandStringBuilder.UpdateGCRUploadString(gcrCommand, ref inputIndex, pulseLifeTimeCountByteArray, pulseLifeTimeCountByteArray.Length, ref byteCount);
                                didGCRRecorderUpload = true;
                                break;
                            case HardwareChannelType.mA420:
                                byte[] mAmVEngByteArray = null;
                                header.CreateUploadmAMvEngUnitsByteArray(out mAmVEngByteArray, sensor);
                                uploadCommandStringBuilder.UpdateGCRUploadString(gcrCommand, ref inputIndex, mAmVEngByteArray, mAmVEngByteArray.Length, ref byteCount);
                                byte[] mAmVRawByteArray = null;
                                header.CreateUploadmAMvRawByteArray(out mAmVRawByteArray, sensor);
                                uploadCommandStringBuilder.UpdateGCRUploadString(gcrCommand, ref inputIndex, mAmVRawByteArray, mAmVRawByteArray.Length, ref byteCount);
                                didGCRRecorderUpload = true;
                                break;
                        }
                    }
                }
            }
           
            // Upload Headers
            for (byte rec = 0; rec < dataHeaders; rec++)
            {
                // fileUploadList is indexed by record number and must hold at least dataHeaders
                // entries. A selected record adds seven blocks: start time, stop time, sample
                // rate, block cyclic, hardware channel, logging mode and file scratch pad.
                if (fileUploadList[rec])
                {
                    byte[] recordStartTimeByteArray = null;
                    header.CreateUploadStartRecordTimeByteArray(out recordStartTimeByteArray, rec);
                    uploadCommandStringBuilder.UpdateGCRUploadString(gcrCommand, ref inputIndex, recordStartTimeByteArray, recordStartTimeByteArray.Length, ref byteCount);
                    byte[] recordStopTimeByteArray = null;
                    header.CreateUploadStopRecordTimeByteArray(out recordStopTimeByteArray, rec);
                    uploadCommandStringBuilder.UpdateGCRUploadString(gcrCommand, ref inputIndex, recordStopTimeByteArray, recordStopTimeByteArray.Length, ref byteCount);
                    byte[] sampleRateByteArray = null;
                    header.CreateUploadSampleRateByteArray(out sampleRateByteArray, rec);
                    uploadCommandStringBuilder.UpdateGCRUploadString(gcrCommand, ref inputIndex, sampleRateByteArray, sampleRateByteArray.Length, ref byteCount);
                    byte[] blockCyclicByteArray = null;
                    header.CreateUploadBlockCyclicByteArray(out blockCyclicByteArray, rec);
                    uploadCommandStringBuilder.UpdateGCRUploadString(gcrCommand, ref inputIndex, blockCyclicByteArray, blockCyclicByteArray.Length, ref byteCount);
                    byte[] hardwareChannelByteArray = null;
                    header.CreateUploadHardwareChannelByteArray(out hardwareChannelByteArray, rec);
                    uploadCommandStringBuilder.UpdateGCRUploadString(gcrCommand, ref inputIndex, hardwareChannelByteArray, hardwareChannelByteArray.Length, ref byteCount);
                    byte[] loggingModeByteArray = null;
                    header.CreateUploadLoggingModeByteArray(out loggingModeByteArray, rec);
                    uploadCommandStringBuilder.UpdateGCRUploadString(gcrCommand, ref inputIndex, loggingModeByteArray, loggingModeByteArray.Length, ref byteCount);
                    byte[] scratchPadByteArray = null;
                    header.CreateUploadFileScratchPadByteArray(out scratchPadByteArray, rec);
                    uploadCommandStringBuilder.UpdateGCRUploadString(gcrCommand, ref inputIndex, scratchPadByteArray, scratchPadByteArray.Length, ref byteCount);
                    didGCRRecorderUpload = true;
                }
                // The recording state is added for selected records and, when RestartRequired is
                // true, for every record. For example, with three records, none selected, and the
                // PIT box ticked under silo, three recording state blocks are added and the flag
                // becomes true.
                if ((fileUploadList[rec]) || (restartRequired))
                {
                    byte[] recordingStateByteArray = null;
                    header.CreateUploadFileRecordingStateFileByteArray(out recordingStateByteArray, rec);
                    uploadCommandStringBuilder.UpdateGCRUploadString(gcrCommand, ref inputIndex, recordingStateByteArray, recordingStateByteArray.Length, ref byteCount);
                    didGCRRecorderUpload = true;
                }
            }
            // Upload PIT Pulse Divider
            if (displayPITPulseDivider)
            {
                // The PIT block does not set the flag itself. It is sent when a ticked PIT box
                // forces the recording states above, which needs at least one data header, or when
                // another block sets the flag.
                listViewExAdvancedModeConfig.GetCellCheck(cellAdvancedModePITPulseDividerUpload, out doUploadSection);
                if (doUploadSection)
                {
                    byte[] unitsChannelByteArray;
                    header.CreateUploadPITPulseDividerByteArray(out unitsChannelByteArray);
                    uploadCommandStringBuilder.UpdateGCRUploadString(gcrCommand, ref inputIndex, unitsChannelByteArray, unitsChannelByteArray.Length, ref byteCount);
                }
            }
            if (header.LoggerHasDisplay())
            {
                // One units block is added per channel, each from the header's stored unit for
                // that channel.
                listViewExAdvancedModeConfig.GetCellCheck(cellAdvancedModeDisplayUnitsUpload, out doUploadSection);
                if (doUploadSection)
                {
                    byte[] unitsChannelByteArray = null;
                    for (int channel = 0; channel < channelCount; channel++)
                    {
                        header.CreateUploadUnitsByteArray(out unitsChannelByteArray, channel);
                        uploadCommandStringBuilder.UpdateGCRUploadString(gcrCommand, ref inputIndex, unitsChannelByteArray, unitsChannelByteArray.Length, ref byteCount);
                        didGCRRecorderUpload = true;
                    }
                }
                listViewExAdvancedModeConfig.GetCellCheck(cellAdvancedModeDisplayUpload, out doUploadSection);
                if (doUploadSection)
                {
                    byte[] displayByteArray;
                    header.CreateUploadDisplayByteArray(out displayByteArray);
                    uploadCommandStringBuilder.UpdateGCRUploadString(gcrCommand, ref inputIndex, displayByteArray, displayByteArray.Length, ref byteCount);
                    didGCRRecorderUpload = true;
                }
            }

            // With validateOnly true, nothing is terminated or sent and no message is shown; the
            // flag is simply returned.
            if (didGCRRecorderUpload && (!validateOnly))
            {
                byte[] logEndByteArray;
                header.CreateUploadEndOfParametersFileByteArray(out logEndByteArray);
                uploadCommandStringBuilder.UpdateGCRUploadString(gcrCommand, ref inputIndex, logEndByteArray, logEndByteArray.Length, ref byteCount);

                // The end-of-parameters block is added before the buffer is terminated. After this
                // call, inputIndex holds the command length that is passed on.
                uploadCommandStringBuilder.TerminateGCRUploadString(0, 2, gcrCommand, 0, inputIndex, byteCount, out inputIndex);
                
                // For GPRS FTP the command is written to a file under the configured database
                // path, keyed by telNumber and type 'L'. The parent form then updates its stored
                // logger header, and no dialog is shown.
                if (uploadType == uploadTypes.gprsftp)
                {
                    uploadCommandStringBuilder.WriteUploadStringToGPRSFTPFile(Configuration.GetInstance().GetConfiguration().Database1.databasePath, telNumber, 'L', gcrCommand, inputIndex);
                    parentForm.UpdateLocationLoggerHeaderFromUploadModifyHeader();
                }
                else
                {
                    // For other upload types the command goes to a FormComms dialog as a recorder
                    // upload over UART to telNumber. If the dialog returns OK, the parent form
                    // shows the headers it gathered.
                    CommsStateMachine.commsCommandStruct communicationCommand = new CommsStateMachine.commsCommandStruct();
                    communicationCommand.command = CommsStateMachine.commsCommands.logger_upload_command;
                    communicationCommand.loggerType = CommsStateMachine.loggerTypes.recorderGCR3orGreater;
                    communicationCommand.telNumber = telNumber;
                    communicationCommand.portType = Configuration.portType.uart;
                    FormComms formCommunicate = new FormComms(communicationCommand, gcrCommand, inputIndex);
                    if (formCommunicate.ShowDialog() == DialogResult.OK)
                    {
                        parentForm.DisplayDownloadedHeaders(ref formCommunicate);
                    }
                }
            }
            else if (!didGCRRecorderUpload)
            {
                // Shown whenever nothing that sets the flag was added, whether or not validateOnly
                // is true.
                MessageBox.Show(Words.GetText(218), Words.GetText(92), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return didGCRRecorderUpload;
        }
        /// <summary>
        /// Returns true only under the silo protocol with the PIT upload box ticked. In that case
        /// DoGCRAdvancedUpload sends every record's recording state.
        /// </summary>
        private bool RestartRequired()
        {
            bool result = false;

            if(displayPITPulseDivider == true)
            {
                bool checkUploadCell;
                listViewExAdvancedModeConfig.GetCellCheck(cellAdvancedModePITPulseDividerUpload, out checkUploadCell);
                if (checkUploadCell)
                {
                    result = true;
                }
            }
            return result;
        }
    }
}
