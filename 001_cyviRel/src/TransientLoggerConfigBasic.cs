/*
 * Presents one logger configuration as an editable list view and sends the sections the user ticks
 * back to the logger. CreateGCRLoggerParametersListBasic reads the header object and builds four
 * groups in turn: identity, transient recording info, channel calibration and transient files.
 * Each cell reference it gets back is kept in a field. TransientLoggerConfigBasicUserEvent
 * compares the reference of each edited cell against those fields and ticks the matching group's
 * upload checkbox, so editing a value selects its section for upload. DoGCRBasicUpload first
 * copies every cell back into the header, then appends one byte block per ticked section to a
 * shared buffer. It sends the finished buffer either to a GPRS FTP file or through the comms
 * dialog.
 */
using System;

using System.Windows.Forms;
using System.IO.Ports;
using System.Drawing;

using WordFiles;

using serialComms;

using timeConvert;

using UnitStore;

using CustomListView;

using loggercomms;
using formcomms;

using ConfigurationStore;

namespace cyviRel
{
    /// <summary>
    /// Holds no data of its own beyond cell references and the shared header, so every read and
    /// write of configuration values goes through the list view and the header object passed in.
    /// </summary>
    public class TransientLoggerConfigBasic
    {
        /// <summary>
        /// The list view shared with the parent form; rows and cells are created here and later
        /// read back by cell reference.
        /// </summary>
        private ListViewEx listViewExBasicModeConfig;
        /// <summary>
        /// Header object that supplies the values shown and receives the edited ones;
        /// CreateGCRLoggerParametersListBasic can replace it with another header.
        /// </summary>
        private valbeLia.ValbeLia header;
        /// <summary>
        /// Number of hardware channels, refreshed from the header on each list build; it bounds the
        /// per-channel loops in the event handler, the write-back and the upload.
        /// </summary>
        int channelCount;

        /// <summary>
        /// Display strings built to run in parallel with loggingModeValuesAnalogue, index for
        /// index.
        /// </summary>
        string[] loggingModeStringsAnalogue;
        int[] loggingModeValuesAnalogue;

        /// <summary>
        /// Display strings built to run in parallel with loggingModeValuesDigital, index for index.
        /// </summary>
        string[] loggingModeStringsDigital;
        int[] loggingModeValuesDigital;


        /// <summary>
        /// Each of these longs is the reference the list view returned when a cell was created; the
        /// event handler and the write-back find a cell only through these values.
        /// </summary>
        long cellBasicModeIdentityCommentUpload;
        long cellBasicModeIdentity;
        long cellBasicModeScratchPadButton;

        /// <summary>
        /// Upload checkbox for the recording info group; ticking it, or the files checkbox, also
        /// makes RestartRequired return true.
        /// </summary>
        long cellBasicModeRecordingInfoUpload;

        long cellBasicModeTransientRecordingStartTime;
        long cellBasicModeTransientRecordingStartDate;
        long cellBasicModeTransientRecordingStopTime;
        long cellBasicModeTransientRecordingStopDate;
        long cellBasicModeTransientRecordingStopEnable;
        long cellBasicModeTransientRecordingLoggingRate;
        long cellBasicModeTransientRecordingMemory;

        long cellBasicModeChannelUpload;
        /// <summary>
        /// Per-channel cell references indexed by hardware channel number, with -1 stored for
        /// channels whose type did not create that cell.
        /// </summary>
        long[] cellBasicModeDigitalChannelCal;
        long[] cellBasicModeTotalizer;

        /// <summary>
        /// The six mA arrays are allocated only when the header reports digital or 4-20 mA
        /// channels, so they stay null for a logger without such channels on the first build.
        /// </summary>
        long[] cellBasicModeChannelCalmAmVEngUnitsLow;
        long[] cellBasicModeChannelCalmAmVEngUnitsHigh;
        long[] cellBasicModeChannelSensor;
        long[] cellBasicModeChannelCalmAmVRawLow;
        long[] cellBasicModeChannelCalmAmVRawHigh;
        long[] cellBasicModeChannelCalmAmVUnits;

        long cellBasicModeFilesUpload;
        /// <summary>
        /// Indexed by data header number rather than by row; entries for headers that are not
        /// transient logging files stay -1, which UpdateFileRecordingStates uses to skip them.
        /// </summary>
        long[] cellTransientFileEnabled;
        long[] cellTransientFileRecordingStateButton;


        /// <summary>
        /// Header index used for the recording start, stop, cyclic and logging rate values; the
        /// initial 3 is replaced by GetFirstTransientFileNumber on each list build.
        /// </summary>
        int transientFileNumber = 3;

        /// <summary>
        /// Parent form, used after an upload to refresh its header or to show headers downloaded by
        /// the comms dialog.
        /// </summary>
        Form1 parentForm;


        /// <summary>
        /// Only stores the references; no rows exist until CreateGCRLoggerParametersListBasic runs,
        /// so the cell reference fields are unset before then.
        /// </summary>
        public TransientLoggerConfigBasic(Form1 parent, ref ListViewEx configListView, ref valbeLia.ValbeLia configHeader)
        {
            this.listViewExBasicModeConfig = configListView;
            this.parentForm = parent;
            header = configHeader;
        }


        /// <summary>
        /// Maps a logging mode to its localized text through the Words table; values outside the
        /// listed cases fall to the default text, so a new mode still gets a label.
        /// </summary>
        public string GetLoggingModeText(valbeLia.LoggingModes loggingMode)
        {
            string ret;
            switch (loggingMode)
            {
                case valbeLia.LoggingModes.Cumulative:
                    ret = Words.GetText(163);    // Cumulative
                    break;

                case valbeLia.LoggingModes.Event:
                    ret = Words.GetText(486);    // PIT event
                    break;

                case valbeLia.LoggingModes.Instantaneous:
                    ret = Words.GetText(165);    // Instantaneous
                    break;

                case valbeLia.LoggingModes.Maximum:
                    ret = Words.GetText(166);    // Maximum
                    break;

                case valbeLia.LoggingModes.Minimum:
                    ret = Words.GetText(167);    // Minimum
                    break;

                case valbeLia.LoggingModes.MaximumCount:
                    ret = Words.GetText(305);    // Maximum count
                    break;

                case valbeLia.LoggingModes.MinimumCount:
                    ret = Words.GetText(306);    // Minimum count
                    break;

                case valbeLia.LoggingModes.MaximumEvent:
                    ret = Words.GetText(307);    // Maximum event
                    break;

                case valbeLia.LoggingModes.MinimumEvent:
                    ret = Words.GetText(308);    // Minimum event
                    break;

                case valbeLia.LoggingModes.Average:
                    ret = Words.GetText(168);    // Average
                    break;

                // future
                default:
                    // Covers any mode value not named above, including raw integers cast from the
                    // header's value arrays.
                    ret = Words.GetText(309);    // UnKnown
                    break;
            }

            return ret;
        }



        /// <summary>
        /// Dispatches on the reference of the cell the user just changed; checks run in order and
        /// only the first matching branch acts, except in the final branch, which scans every
        /// channel and file cell.
        /// </summary>
        public void TransientLoggerConfigBasicUserEvent(object sender, EventArgs e)
        {
            // The reference is compared by value against the stored cell fields, so those fields
            // must come from the current list build.
            long userCellReference = this.listViewExBasicModeConfig.GetUserEventCellItemReference();

            // Editing the identity string only marks the identity group for upload; the text
            // itself is read later by UpdateGCRHeaderFromBasicList.
            if (userCellReference == this.cellBasicModeIdentity)
            {
                listViewExBasicModeConfig.UpdateCellCheck(cellBasicModeIdentityCommentUpload, true);
            }
            else if (userCellReference == this.cellBasicModeScratchPadButton)
            {
                string sp;
                // The scratchpad lives in the header, not in the cell, so the dialog is seeded
                // from the header's current string.
                sp = this.header.GetScratchPadString();

                ScratchpadForm spForm;
                // The last argument is the maximum scratchpad length of 128 that the dialog is
                // given.
                spForm = new ScratchpadForm(Words.GetText(265), Words.GetText(393), sp, 128);   // Scratch Pad - Scratch pad is upto 128 bytes in length.

                // On OK the header is updated at once, unlike other cells which are copied into
                // the header only at upload time.
                if (spForm.ShowDialog() == DialogResult.OK)
                {
                    sp = spForm.GetScratchPadString();
                    this.header.SetScratchPadString(sp);

                    // The cell shows a display form of the text built by the header, not the raw
                    // scratchpad string.
                    sp = this.header.CreateScratchPadDisplayString(sp);
                    listViewExBasicModeConfig.SetCellText(cellBasicModeScratchPadButton, sp);
                    listViewExBasicModeConfig.UpdateCellCheck(cellBasicModeIdentityCommentUpload, true);
                }

                // Runs after the dialog closes whatever its result.
                listViewExBasicModeConfig.HideControls();
            }

            else if (userCellReference == this.cellBasicModeTransientRecordingStartTime ||
                    userCellReference == this.cellBasicModeTransientRecordingStartDate ||
                    userCellReference == this.cellBasicModeTransientRecordingStopTime ||
                    userCellReference == this.cellBasicModeTransientRecordingStopDate ||
                    userCellReference == this.cellBasicModeTransientRecordingStopEnable ||
                    userCellReference == this.cellBasicModeTransientRecordingLoggingRate)
            {
                // Any edit to start or stop time, start or stop date, stop enable or logging rate
                // marks the recording info group for upload.
                listViewExBasicModeConfig.UpdateCellCheck(cellBasicModeRecordingInfoUpload, true);
            }

            else if (userCellReference == this.cellBasicModeTransientRecordingMemory)
            {

                string dataItem;
                bool isCyclic2;
                bool isCyclic;
                int comboIndex;

                // The current cyclic flag is read from header 0 for comparison with the new combo
                // choice.
                header.GetIsCyclic(0, out isCyclic2);

                if (listViewExBasicModeConfig.GetUserEventComboSelection(out dataItem, out comboIndex) == true)
                {
                    // Combo index 1 is the fill-once entry, so any other index means cyclic; this
                    // matches the comboIndex == 0 test used in the write-back.
                    isCyclic = !(comboIndex == 1);

                    // The recording info group is ticked only when the choice differs from the
                    // header, so reselecting the same memory type leaves the checkbox alone.
                    if (isCyclic2 != isCyclic)
                    {
                        listViewExBasicModeConfig.UpdateCellCheck(cellBasicModeRecordingInfoUpload, true);
                    }
                }
            }



            else
            {

                // Each channel is checked against every calibration cell reference; a match on any
                // channel ticks the calibration upload box, and the loop keeps running after a
                // match.
                for (int channel = 0; channel < channelCount; channel++)
                {


                    // The digital arrays are always allocated by the calibration group builder, so
                    // this guard passes once the list has been built.
                    if (cellBasicModeDigitalChannelCal != null && cellBasicModeTotalizer != null)
                    {
                        if (userCellReference == cellBasicModeDigitalChannelCal[channel] ||
                            userCellReference == cellBasicModeTotalizer[channel])
                        {
                            listViewExBasicModeConfig.UpdateCellCheck(cellBasicModeChannelUpload, true);
                        }
                    }

                    // Guards the mA references, which are null when the header has no digital or
                    // 4-20 mA channels.
                    if (cellBasicModeChannelCalmAmVEngUnitsLow != null && cellBasicModeChannelCalmAmVEngUnitsHigh != null && cellBasicModeChannelSensor != null)
                    {
                        if (userCellReference == cellBasicModeChannelCalmAmVEngUnitsLow[channel] ||
                            userCellReference == cellBasicModeChannelCalmAmVEngUnitsHigh[channel] ||
                            userCellReference == cellBasicModeChannelSensor[channel] ||
                            userCellReference == cellBasicModeChannelCalmAmVRawLow[channel] ||
                            userCellReference == cellBasicModeChannelCalmAmVRawHigh[channel] ||
                            userCellReference == cellBasicModeChannelCalmAmVUnits[channel])
                        {
                            listViewExBasicModeConfig.UpdateCellCheck(cellBasicModeChannelUpload, true);
                        }
                    }
                }


                // Scans every data header slot, including the -1 entries of non-transient headers.
                for (int fileInx = 0; fileInx < cellTransientFileEnabled.Length; fileInx++)
                {
                    // Toggling a file's enable checkbox marks the files group for upload.
                    if (userCellReference == cellTransientFileEnabled[fileInx])
                    {
                        listViewExBasicModeConfig.UpdateCellCheck(cellBasicModeFilesUpload, true);
                    }

                    // The state button opens the stop recording dialog on the shared header.
                    if (userCellReference == cellTransientFileRecordingStateButton[fileInx])
                    {
                        StopRecordingForm stopRecordingForm;
                        stopRecordingForm = new StopRecordingForm(ref header);
                        stopRecordingForm.ShowDialog();

                        // The button texts are redrawn only when the dialog returns OK, as the
                        // header's recording states may then have changed.
                        if (stopRecordingForm.DialogResult == DialogResult.OK)
                        {
                            this.UpdateFileRecordingStates();
                        }

                        // Runs whether or not the dialog returned OK.
                        listViewExBasicModeConfig.HideControls();
                    }
                }
            }
        }





        /// <summary>
        /// Copies every editable cell back into the header so the byte arrays built for upload
        /// reflect the user's edits; DoGCRBasicUpload calls it before building anything.
        /// </summary>
        private void UpdateGCRHeaderFromBasicList()
        {
            string nameStr;
            listViewExBasicModeConfig.GetCellText(cellBasicModeIdentity, out nameStr);
            header.SetIdentityString(nameStr);



            int hours;
            int minutes;
            int seconds;
            int days;
            int months;
            int years;

            int headerCount;
            byte headerNumber;

            valbeLia.FileLoggingTypes fileType = default(valbeLia.FileLoggingTypes);


            // Number of data headers; time, stop enable and cyclic values are applied to every one
            // of them, not only to transient files.
            headerCount = header.GetLoggerDataHeaderCount();

            //  TRANSIENT =========================================

            listViewExBasicModeConfig.GetCellTime(cellBasicModeTransientRecordingStartTime, out hours, out minutes, out seconds);
            // The same start time and date taken from the single pair of cells are written to each
            // data header below.
            listViewExBasicModeConfig.GetCellDate(cellBasicModeTransientRecordingStartDate, out days, out months, out years);

            for (headerNumber = 0; headerNumber < headerCount; headerNumber++)
            {
                header.SetRecordStartTime(headerNumber, hours, minutes, seconds, days, months, years);
            }



            // The stop time and date are likewise written to each data header.
            listViewExBasicModeConfig.GetCellTime(cellBasicModeTransientRecordingStopTime, out hours, out minutes, out seconds);
            listViewExBasicModeConfig.GetCellDate(cellBasicModeTransientRecordingStopDate, out days, out months, out years);

            for (headerNumber = 0; headerNumber < headerCount; headerNumber++)
            {
                header.SetRecordStopTime(headerNumber, hours, minutes, seconds, days, months, years);
            }

            bool stopEnabled;
            // The stop enable checkbox value is applied to every header.
            listViewExBasicModeConfig.GetCellCheck(cellBasicModeTransientRecordingStopEnable, out stopEnabled);

            for (headerNumber = 0; headerNumber < headerCount; headerNumber++)
            {
                header.SetStopEnabled(headerNumber, stopEnabled);
            }


            string dataItem;
            int comboIndex;
            // Combo index 0 is wrap-around memory, so it becomes cyclic true for each header;
            // index 1 gives false.
            listViewExBasicModeConfig.GetCellComboText(cellBasicModeTransientRecordingMemory, out dataItem, out comboIndex);
            for (headerNumber = 0; headerNumber < headerCount; headerNumber++)
            {
                header.SetIsCyclic(headerNumber, (comboIndex == 0));
            }


            // Only the combo index is read here, and it is passed as the last field of the logging
            // rate.
            listViewExBasicModeConfig.GetCellComboText(cellBasicModeTransientRecordingLoggingRate, out dataItem, out comboIndex);
            for (headerNumber = 0; headerNumber < headerCount; headerNumber++)
            {
                // GetFileType must succeed and report a transient logging file for the rate to be
                // written.
                if ((header.GetFileType(headerNumber, out fileType)) && (fileType == valbeLia.FileLoggingTypes.TransientLoggingFile))
                {

                    // the thing has to be changed to the same as the basic header
                    header.SetDataLoggingRate(transientFileNumber, 0, 0, 0, comboIndex);
                }
            }



            //  DIGITAL CHANNEL ========================================


            bool cellCheck;
            int combo;
            double currentValue;
            long longValue;
            valbeLia.HardwareChannelType currentType = default(valbeLia.HardwareChannelType);

            // Calibration cells exist only when the header reports digital or 4-20 mA channels, so
            // this guard matches the one used when the list was built.
            if ((this.header.GetDigitalChannelCount() > 0) || (this.header.Get420mAChannelCount() > 0))
            {
                for (int channel = 0; channel < channelCount; channel++)
                {
                    // The channel type chooses which calibration cells are read; other channel
                    // types write nothing back.
                    header.GetHardwareChannelType(channel, out currentType);

                    switch (currentType)
                    {
                        case valbeLia.HardwareChannelType.Digital:
                            uint unitsPulse;
                            // pulse calibration sent as milli pulses per millisec
                            listViewExBasicModeConfig.GetCellDecimal(cellBasicModeDigitalChannelCal[channel], out currentValue);
                            // The ratio is stored times 1000; a cell value of 2.5 becomes 2500.
                            unitsPulse = (uint)(currentValue * 1000);
                            header.SetHardwareChannelUnitsPulse(channel, unitsPulse);


                            // receieved a meter reading in eng units
                            // must be converted to micro pulses
                            listViewExBasicModeConfig.GetCellDecimal(cellBasicModeTotalizer[channel], out currentValue);
                            currentValue *= 1000.00;
                            currentValue /= unitsPulse;
                            currentValue *= 1000.00;

                            // The cast to long drops any fraction left after the scaling.
                            longValue = (long)currentValue;
                            // The builder reverses this on display: 493800 * 2500 / 1000 / 1000
                            // gives back 1234.5.
                            header.SetHardwareChannelMeterPulses(channel, longValue);
                            break;


                        case valbeLia.HardwareChannelType.mA420:
                            int engLow, engHigh;

                            listViewExBasicModeConfig.GetCellDecimal(cellBasicModeChannelCalmAmVEngUnitsLow[channel], out currentValue);
                            // Engineering unit limits are stored as thousandths; 4.5 becomes 4500
                            // and the fraction below 0.001 is dropped by the int cast.
                            engLow = (int)(currentValue * 1000.00);
                            listViewExBasicModeConfig.GetCellDecimal(cellBasicModeChannelCalmAmVEngUnitsHigh[channel], out currentValue);
                            engHigh = (int)(currentValue * 1000.00);
                            header.SetHardwareChannelmAmVEngUnitsRange(channel, engLow, engHigh);

                            listViewExBasicModeConfig.GetCellComboText(cellBasicModeChannelCalmAmVUnits[channel], out dataItem, out comboIndex);
                            // The units combo index is stored directly as the units code.
                            header.SetHardwareChannelmAmVEngUnits(channel, (ushort)comboIndex);

                            int rawLow, rawHigh;
                            listViewExBasicModeConfig.GetCellNumber(cellBasicModeChannelCalmAmVRawLow[channel], out longValue);
                            // Raw calibration values come from numeric cells and are narrowed from
                            // long to int.
                            rawLow = (int)longValue;
                            listViewExBasicModeConfig.GetCellNumber(cellBasicModeChannelCalmAmVRawHigh[channel], out longValue);
                            rawHigh = (int)longValue;
                            header.SetHardwareChannelmARawRange(channel, rawLow, rawHigh);

                            listViewExBasicModeConfig.GetCellComboText(cellBasicModeChannelSensor[channel], out dataItem, out comboIndex);
                            // The sensor combo index is stored as the sensor byte.
                            header.SetHardwareChannelSensor(channel, (byte)comboIndex);

                            break;
                    }
                }
            }

            // Recording status and logging mode are rewritten for every data header on each
            // write-back.
            for (headerNumber = 0; headerNumber < headerCount; headerNumber++)
            {
                if ((header.GetFileType(headerNumber, out fileType)) && (fileType == valbeLia.FileLoggingTypes.TransientLoggingFile))
                {
                    // Each transient file is assigned hardware channel 0.
                    header.SetHardwareChannel(headerNumber, 0);

                    // An enabled file becomes Waiting and a disabled one Disabled, so a file that
                    // was Recording or Stopped is reset to one of these two states.
                    listViewExBasicModeConfig.GetCellCheck(cellTransientFileEnabled[headerNumber], out cellCheck);
                    if (cellCheck)
                    {
                        header.SetRecordingStatus(headerNumber, valbeLia.RecordingStatus.Waiting);
                    }
                    else
                    {
                        header.SetRecordingStatus(headerNumber, valbeLia.RecordingStatus.Disabled);
                    }

                }
                else
                {
                    // Headers that are not transient logging files are always written as Disabled.
                    header.SetRecordingStatus(headerNumber, valbeLia.RecordingStatus.Disabled);
                }

                if ((header.GetFileType(headerNumber, out fileType)) && (fileType == valbeLia.FileLoggingTypes.TransientLoggingFile))
                {
                    // Transient files get transient logging mode 0 and other headers get logging
                    // mode 0; the cells give no choice of mode.
                    combo = 0;
                    header.SetTransientLoggingMode(headerNumber, (valbeLia.TransientLoggingModes)combo);
                }
                else
                {
                    combo = 0;
                    header.SetLoggingMode(headerNumber, (valbeLia.LoggingModes)combo);
                }
            }
        }


        /// <summary>
        /// Rebuilds the list from the header already held.
        /// </summary>
        public void CreateGCRLoggerParametersListBasic(bool isCurrentDownloadHeader)
        {
            this.CreateGCRLoggerParametersListBasic(this.header, isCurrentDownloadHeader);
        }



        /// <summary>
        /// Builds the whole list in a fixed order; the files group relies on channelCount being set
        /// first and the recording info group on transientFileNumber.
        /// </summary>
        public void CreateGCRLoggerParametersListBasic(valbeLia.ValbeLia configHeader, bool isCurrentDownloadHeader)
        {
            this.header = configHeader;

            // The value arrays come from the header, and each value is cast to LoggingModes to get
            // its text.
            loggingModeValuesDigital = this.header.GetLoggingModeValuesDigital();
            loggingModeValuesAnalogue = this.header.GetLoggingModeValuesAnalogue();

            this.loggingModeStringsDigital = new string[loggingModeValuesDigital.Length];

            for (int i = 0; i < loggingModeValuesDigital.Length; i++)
            {
                this.loggingModeStringsDigital[i] = this.GetLoggingModeText((valbeLia.LoggingModes)loggingModeValuesDigital[i]);
            }


            this.loggingModeStringsAnalogue = new string[loggingModeValuesAnalogue.Length];

            for (int i = 0; i < loggingModeValuesAnalogue.Length; i++)
            {
                this.loggingModeStringsAnalogue[i] = this.GetLoggingModeText((valbeLia.LoggingModes)loggingModeValuesAnalogue[i]);
            }

            // The list is cleared before the columns are added on each rebuild.
            this.listViewExBasicModeConfig.ClearAllItems();

            listViewExBasicModeConfig.GridLines = false;

            // One parameter column and six value columns give rows room for up to six value cells.
            this.listViewExBasicModeConfig.Columns.Add("Parameter", 150, HorizontalAlignment.Left);
            this.listViewExBasicModeConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);
            this.listViewExBasicModeConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);
            this.listViewExBasicModeConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);
            this.listViewExBasicModeConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);
            this.listViewExBasicModeConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);
            this.listViewExBasicModeConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);


            // Set here and read again in the calibration builder.
            channelCount = this.header.GetLoggerHardwareChannelHeaderCount();
            // Must run before the recording info group, which reads start, stop, rate and cyclic
            // values from this header index.
            header.GetFirstTransientFileNumber(out transientFileNumber);

            this.CreateBasicModeConfigIdentityGroup(isCurrentDownloadHeader);

            this.CreateBasicModeConfigTransientRecordingInfoGroup();

            this.CreateBasicModeConfigChannelCalibrationGroup();

            this.CreateBasicModeConfigTransientFilesGroup();
        }



        /// <summary>
        /// Builds the identity section: a separator row carrying the upload checkbox, the identity
        /// string cell, the logger clock row and the scratchpad button row.
        /// </summary>
        private void CreateBasicModeConfigIdentityGroup(bool isCurrentDownloadHeader)
        {
            // Identity

            ListViewItem identityGroupItem1 = this.listViewExBasicModeConfig.CreateListSeperatorItem(Words.GetText(71), 2);     // Identity
            this.listViewExBasicModeConfig.CreateListSeperatorItemSpacers(ref identityGroupItem1, 3);
            // The upload checkbox starts unticked; user edits tick it through the event handler.
            cellBasicModeIdentityCommentUpload = this.listViewExBasicModeConfig.CreateListSeperatorCheckItem(ref identityGroupItem1, Words.GetText(72), false, 1, "Check to upload these parameters");      //72 - upload
            // The upload checkbox is made non-printable.
            this.listViewExBasicModeConfig.MakeCellPrintable(cellBasicModeIdentityCommentUpload, false);

            ListViewItem identityGroupItem = this.listViewExBasicModeConfig.CreateListItem(Words.GetTextPrompt(73)); // Identity String
            // The identity cell is seeded from the header's current identity string.
            cellBasicModeIdentity = this.listViewExBasicModeConfig.CreateListFolderSubItem(ref identityGroupItem, header.GetIdentityString(), 64, 4, "");



            // Logger Time
            ListViewItem identityGroupItem2 = this.listViewExBasicModeConfig.CreateListItem(Words.GetTextPrompt(175));

            int[] realTime;
            // The logger clock is read as an array whose first six entries are passed in order to
            // TimeDateToTicks, then formatted as separate time and date cells.
            header.GetRealTime(out realTime);
            long ltime = TimeCoversions.TimeDateToTicks(realTime[0], realTime[1], realTime[2], realTime[3], realTime[4], realTime[5]);

            string timeDateString;
            TimeCoversions.TicksToLongDateString(ltime, out timeDateString);

            string timeString;
            TimeCoversions.TicksToTimeString(ltime, out timeString, true, false, true);

            this.listViewExBasicModeConfig.CreateListSubItem(ref identityGroupItem2, timeString);
            this.listViewExBasicModeConfig.CreateListSubItem(ref identityGroupItem2, timeDateString);

            // The error value is shown only for the header of the current download, and only when
            // its magnitude is at least 300, so -300 and 300 both show and 299 does not.
            long timeError = this.header.GetRealTimeError();

            if (isCurrentDownloadHeader)
            {
                if ((timeError >= 300) || (timeError <= -300))
                {
                    this.listViewExBasicModeConfig.CreateListSubItem(ref identityGroupItem2, Words.GetTextPrompt(181));
                    this.listViewExBasicModeConfig.CreateListSubItem(ref identityGroupItem2, timeError.ToString());
                }
            }



            // ScratchPad   
            ListViewItem commentPannel = this.listViewExBasicModeConfig.CreateListItem(Words.GetTextPrompt(265));

            string strHolder;
            // The scratchpad button shows the header's display form of the text; pressing it opens
            // the editor in the event handler.
            strHolder = header.GetScratchPadString();
            strHolder = header.CreateScratchPadDisplayString(strHolder);
            cellBasicModeScratchPadButton = this.listViewExBasicModeConfig.CreateListButtonSubItem(ref commentPannel, strHolder, 5, "");

            // An empty row separates this group from the next.
            this.listViewExBasicModeConfig.CreateListItem("");
        }





        /// <summary>
        /// Builds the recording info section from the header at transientFileNumber: start time and
        /// date, stop time, date and enable, logging rate combo and memory type combo.
        /// </summary>
        private void CreateBasicModeConfigTransientRecordingInfoGroup()
        {
            // Transient Recording Info
            ListViewItem pendingDataPannelSeperator = this.listViewExBasicModeConfig.CreateListSeperatorItem(Words.GetText(74), 2);    // 74  Main Recording Information
            this.listViewExBasicModeConfig.CreateListSeperatorItemSpacers(ref pendingDataPannelSeperator, 3);
            // Edits to any cell of this group tick this checkbox, which in turn makes
            // RestartRequired true.
            cellBasicModeRecordingInfoUpload = this.listViewExBasicModeConfig.CreateListSeperatorCheckItem(ref pendingDataPannelSeperator, Words.GetText(72), false, 1, "Check to upload these parameters");        //72 - upload
            this.listViewExBasicModeConfig.MakeCellPrintable(cellBasicModeRecordingInfoUpload, false);





            bool stopEnabled;
            bool isCyclic;

            valbeLia.RecordingStatus status = default(valbeLia.RecordingStatus);

            int recordingStartTimeIndex = -1;
            int recordingStopTimeIndex = -1;
            int recordingSingleTimeIndex = -1;
            int channelCount = header.GetLoggerDataHeaderCount();
            int headerIndex = 0;

            #region get index of important headers
            #region find headers shat to be recorded to be summarized.

            // Records the first stopped, first waiting and first recording header; disabled headers
            // are skipped.
            for (int cc = 0; cc < channelCount; cc++)
            {
                if (header.GetRecordingStatus(cc, out status))
                {
                    switch (status)
                    {
                        case valbeLia.RecordingStatus.Disabled:
                            continue;

                        case valbeLia.RecordingStatus.Stopped:

                            if (recordingStartTimeIndex != -1)
                            {
                                continue;
                            }
                            else
                            {
                                recordingStartTimeIndex = cc;
                            }

                            break;

                        case valbeLia.RecordingStatus.Waiting:

                            if (recordingStopTimeIndex != -1)
                            {
                                continue;
                            }
                            else
                            {
                                recordingStopTimeIndex = cc;
                            }

                            break;


                        case valbeLia.RecordingStatus.Recording:

                            if (recordingSingleTimeIndex == -1)
                            {
                                recordingSingleTimeIndex = cc;
                            }


                            break;
                    }
                }
            }

            #endregion

            headerIndex = transientFileNumber;
            #endregion




            // --

            int[] timeUnits;
            // The start time array is read as hours, minutes, seconds, then day, month, year,
            // matching the order of the cell constructors.
            header.GetRecordStartTime(headerIndex, out timeUnits);
            ListViewItem configItem = this.listViewExBasicModeConfig.CreateListItem(Words.GetTextPrompt(75));
            cellBasicModeTransientRecordingStartTime = this.listViewExBasicModeConfig.CreateListTimeSubItem(ref configItem, timeUnits[0], timeUnits[1], timeUnits[2], "Enter Main Recording Start Record Time");
            cellBasicModeTransientRecordingStartDate = this.listViewExBasicModeConfig.CreateListDateSubItem(ref configItem, timeUnits[3], timeUnits[4], timeUnits[5], "Enter Main Recording Start Record Date");


            // --
            int[] timeUnits2;
            // The stop time array uses the same six-entry layout.
            header.GetRecordStopTime(headerIndex, out timeUnits2);
            ListViewItem configItem2 = this.listViewExBasicModeConfig.CreateListItem(Words.GetTextPrompt(76));
            cellBasicModeTransientRecordingStopTime = this.listViewExBasicModeConfig.CreateListTimeSubItem(ref configItem2, timeUnits2[0], timeUnits2[1], timeUnits2[2], "Enter Main Recording Stop Time");
            cellBasicModeTransientRecordingStopDate = this.listViewExBasicModeConfig.CreateListDateSubItem(ref configItem2, timeUnits2[3], timeUnits2[4], timeUnits2[5], "Enter Main Recording Stop Date");
            // The stop enable checkbox sits on the same row as the stop time.
            header.GetStopEnabled(headerIndex, out stopEnabled);
            cellBasicModeTransientRecordingStopEnable = this.listViewExBasicModeConfig.CreateListCheckItem(ref configItem2, Words.GetText(77), stopEnabled);


            // --

            ListViewItem configItem4 = this.listViewExBasicModeConfig.CreateListItem(Words.GetTextPrompt(293));

            int[] dataLoggingRate;
            // Entry 3 of the logging rate array is taken as the sample rate to select.
            header.GetDataLoggingRate(transientFileNumber, out dataLoggingRate);

            // Four fixed rate choices whose labels come from the Words table, paired index for
            // index with the values 100, 50, 10 and 1.
            string[] keys = new string[4];
            keys[0] = Words.GetTextDD(294, 100, 10);
            keys[1] = Words.GetTextDD(294, 50, 20);
            keys[2] = Words.GetTextDD(294, 10, 100);
            keys[3] = Words.GetTextDD(295, 1, 1);

            int[] values = new int[] { 100, 50, 10, 1 };

            int sampleRate = dataLoggingRate[3];
            int interval = 0;

            // interval stays 0 unless the header's rate equals one of the fixed values.
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] == sampleRate)
                {
                    interval = sampleRate;
                }
            }

            int[] values2;
            string[] keys2;

            // When the rate matches, the fixed arrays are used as they are and interval holds the
            // matched value.
            if (interval > 0)
            {
                values2 = values;
                keys2 = keys;
            }
            else
            {
                // add sampleRate to values
                values2 = new int[values.Length + 1];
                keys2 = new string[values.Length + 1]; ;

                for (int i = 0; i < values.Length; i++)
                {
                    values2[i] = values[i];
                    keys2[i] = keys[i];
                }

                values2[values2.Length - 1] = sampleRate;
                interval = sampleRate;

                // The label uses whole units by integer division: 7200 gives 2 hours, 90 gives 1
                // minute, 30 gives 30 seconds; a rate of 0 gets a seconds label with 0.
                if (interval >= 3600)
                {
                    keys2[values2.Length - 1] = Words.GetTextD(125, interval / 3600);       //Hours
                }
                else if (interval >= 60)
                {
                    keys2[values2.Length - 1] = Words.GetTextD(124, interval / 60);       //Minutes
                }
                else
                {
                    keys2[values2.Length - 1] = Words.GetTextD(123, interval);       //Seconds
                }

            }


            // interval is passed as the choice to select, the matched or appended rate.
            cellBasicModeTransientRecordingLoggingRate = this.listViewExBasicModeConfig.CreateListComboSubItem(ref configItem4, keys2, values2, interval, "Select Main Recording Sample Rate");


            // --

            ListViewItem configItem5 = this.listViewExBasicModeConfig.CreateListItem(Words.GetTextPrompt(79));

            // Index 0 is wrap-around and index 1 is fill-once; the event handler and write-back
            // rely on this order.
            string[] keys3 = new string[2];
            keys3[0] = Words.GetText(80); //Select Wrap Around - 80 - Fills up and wraps to beginning of memory
            keys3[1] = Words.GetText(81); //Select To Fill - 81 - Perform single memory fill

            int[] values3 = new int[2];
            values3[0] = (int)0;
            values3[1] = (int)1;

            header.GetIsCyclic(headerIndex, out isCyclic);

            // A cyclic header selects 0 and a non-cyclic one selects 1.
            cellBasicModeTransientRecordingMemory = this.listViewExBasicModeConfig.CreateListComboSubItem(ref configItem5, keys3, values3, !isCyclic ? 1 : 0, "Select Main Recording Memory Type");

            this.listViewExBasicModeConfig.CreateListItem("");
        }







        /// <summary>
        /// Builds one or two rows per digital or 4-20 mA channel, storing each editable cell's
        /// reference in the per-channel arrays so the handler and write-back can find it.
        /// </summary>
        private void CreateBasicModeConfigChannelCalibrationGroup()
        {
            this.channelCount = this.header.GetLoggerHardwareChannelHeaderCount();

            // The two digital arrays are allocated and filled with -1 even when no calibration
            // group is built, so the event handler's null check on them always passes after a
            // build.
            cellBasicModeDigitalChannelCal = new long[this.channelCount];
            cellBasicModeTotalizer = new long[this.channelCount];
            for (int i = 0; i < this.channelCount; i++)
            {
                cellBasicModeDigitalChannelCal[i] = -1;
                cellBasicModeTotalizer[i] = -1;
            }


            string displayString;

            ListViewItem itemHolder;
            ListViewItem itemHolder2;
            ListViewItem itemHolder3;

            valbeLia.HardwareChannelType type = default(valbeLia.HardwareChannelType);

            // Channel Calibration
            if ((this.header.GetDigitalChannelCount() > 0) || (this.header.Get420mAChannelCount() > 0))
            {


                // The separator and its upload checkbox appear only when calibration rows follow.
                itemHolder3 = this.listViewExBasicModeConfig.CreateListSeperatorItem(Words.GetText(173), 2);     // 173 Channel Calibration
                this.listViewExBasicModeConfig.CreateListSeperatorItemSpacers(ref itemHolder3, 3);
                cellBasicModeChannelUpload = this.listViewExBasicModeConfig.CreateListSeperatorCheckItem(ref itemHolder3, Words.GetText(72), false, 1, "Check to upload these parameters");        //72 - upload
                this.listViewExBasicModeConfig.MakeCellPrintable(cellBasicModeChannelUpload, false);



                // All eight arrays are reallocated at the current channel count, replacing those
                // set just above.
                this.channelCount = this.header.GetLoggerHardwareChannelHeaderCount();

                cellBasicModeDigitalChannelCal = new long[this.channelCount];
                cellBasicModeTotalizer = new long[this.channelCount];

                cellBasicModeChannelCalmAmVEngUnitsLow = new long[this.channelCount];
                cellBasicModeChannelCalmAmVEngUnitsHigh = new long[this.channelCount];
                cellBasicModeChannelSensor = new long[this.channelCount];
                cellBasicModeChannelCalmAmVRawLow = new long[this.channelCount];
                cellBasicModeChannelCalmAmVRawHigh = new long[this.channelCount];
                cellBasicModeChannelCalmAmVUnits = new long[this.channelCount];


                int sensorCount;
                string[] sensorTypes;
                int[] sensorCodes;
                UnitStore.Units.sensorTypeStruct tempSensor = default(UnitStore.Units.sensorTypeStruct);


                // The sensor combo lists every sensor type from the shared Units instance, names
                // paired with codes by index.
                sensorCount = UnitStore.Units.GetInstance().GetSensorTypeCount();
                sensorTypes = new string[sensorCount];
                sensorCodes = new int[sensorCount];
                for (int i = 0; i < sensorCount; i++)
                {
                    UnitStore.Units.GetInstance().GetSensorType(i, out tempSensor);
                    sensorTypes[i] = tempSensor.sensorTypeName;
                    sensorCodes[i] = tempSensor.sensorTypeCode;

                }


                byte currentSensor;
                int calNumerator;
                int calDenominator;

                double dispLow;
                double dispHigh;
                int tempLow;
                int tempHigh;



                // Limits given to the calibration cells; each case resets them to the same ±10000
                // before use.
                double calMax = 10000.0;
                double calMin = -10000.0;






                // Every reference is reset to -1 first, so a channel of any other type has no
                // cells and matches no user event.
                for (int channel = 0; channel < this.channelCount; channel++)
                {
                    header.GetHardwareChannelType(channel, out type);
                    cellBasicModeDigitalChannelCal[channel] = -1;
                    cellBasicModeTotalizer[channel] = -1;
                    cellBasicModeChannelCalmAmVEngUnitsLow[channel] = -1;
                    cellBasicModeChannelCalmAmVEngUnitsHigh[channel] = -1;
                    cellBasicModeChannelSensor[channel] = -1;
                    cellBasicModeChannelCalmAmVRawLow[channel] = -1;
                    cellBasicModeChannelCalmAmVRawHigh[channel] = -1;
                    cellBasicModeChannelCalmAmVUnits[channel] = -1;




                    // The stored sensor byte is passed as the sensor combo's selected entry.
                    header.GetHardwareChannelSensor(channel, out currentSensor);

                    switch (type)
                    {
                        case valbeLia.HardwareChannelType.Digital:

                            displayString = Words.GetTextD(83, channel + 1);        // channel 1
                            displayString += " - ";
                            displayString += Words.GetTextPrompt(116);   // counter input


                            itemHolder = this.listViewExBasicModeConfig.CreateListItem(displayString);


                            // For counter inputs the sensor combo is shown but not editable.
                            cellBasicModeChannelSensor[channel] = this.listViewExBasicModeConfig.CreateListComboSubItem(ref itemHolder, sensorTypes, sensorCodes, (int)currentSensor);
                            this.listViewExBasicModeConfig.MakeCellEditable(cellBasicModeChannelSensor[channel], false);




                            uint pulseCount;
                            double pulseCal;

                            calMin = -10000.0;
                            calMax = 10000.0;


                            // The stored pulse ratio is held times 1000, so 2500 displays as 2.5.
                            header.GetHardwareChannelUnitsPulse(channel, out pulseCount);
                            pulseCal = (double)pulseCount;
                            pulseCal = pulseCal / 1000.0;



                            this.listViewExBasicModeConfig.CreateListSubItem(ref itemHolder, Words.GetTextPrompt(176));       //176 - Eng. Units Ratio

                            // The ratio cell accepts values within ±10000.
                            cellBasicModeDigitalChannelCal[channel] = this.listViewExBasicModeConfig.CreateListDecimalSubItem(ref itemHolder, pulseCal, calMin, calMax, "", 1, "");


                            this.listViewExBasicModeConfig.CreateListSubItem(ref itemHolder, Words.GetTextPrompt(178), 1);      //178 - Meter


                            long pulses = 0;
                            double pulseTotal;


                            // The meter reading shown is pulses times the stored ratio divided by
                            // 1,000,000; 493800 pulses at ratio 2500 display as 1234.5.
                            header.GetHardwareChannelMeterPulses(channel, out pulses);
                            pulseTotal = (double)pulses;

                            pulseTotal *= (double)pulseCount;
                            pulseTotal /= 1000.0;
                            pulseTotal /= 1000.0;


                            
                            // The meter cell accepts 0 to 999999999 and shows four decimal places.
                            cellBasicModeTotalizer[channel] = this.listViewExBasicModeConfig.CreateListDecimalSubItem(ref itemHolder, pulseTotal, 0, 999999999, "000000000.0000", 1, "");
                            // Passes black and red as the cell's decimal colours.
                            this.listViewExBasicModeConfig.UpdateCellDecimalColor(cellBasicModeTotalizer[channel], Color.Black, Color.Red);
                            
                            break;

                        case valbeLia.HardwareChannelType.mA420:


                            calMin = -10000.0;
                            calMax = 10000.0;
                            displayString = Words.GetTextD(83, channel + 1);       // channel 1
                            displayString += " - ";
                            displayString += Words.GetTextPrompt(117);   // 4-20 mA


                            itemHolder = this.listViewExBasicModeConfig.CreateListItem(displayString);



                            // Unlike the counter case, the sensor combo stays editable for 4-20 mA
                            // channels.
                            cellBasicModeChannelSensor[channel] = this.listViewExBasicModeConfig.CreateListComboSubItem(ref itemHolder, sensorTypes, sensorCodes, (int)currentSensor);





                            // The two stored raw calibration values fill the raw low and raw high
                            // numeric cells, limited to ±10000 after casting to long.
                            header.GetHardwareChannelmARawRange(channel, out calNumerator, out calDenominator);


                            this.listViewExBasicModeConfig.CreateListSubItem(ref itemHolder, Words.GetTextPrompt(484));     // Raw Calibration 


                            cellBasicModeChannelCalmAmVRawLow[channel] = this.listViewExBasicModeConfig.CreateListNumericSubItem(ref itemHolder, calNumerator, (long)calMin, (long)calMax, "", 1, "");


                            this.listViewExBasicModeConfig.CreateListSubItem(ref itemHolder, Words.GetTextPrompt(483));     // Raw Calibration 


                            cellBasicModeChannelCalmAmVRawHigh[channel] = this.listViewExBasicModeConfig.CreateListNumericSubItem(ref itemHolder, calDenominator, (long)calMin, (long)calMax, "", 1, "");


                            // A second, unlabelled row holds the units cell and the engineering
                            // unit limits for this channel.
                            itemHolder2 = this.listViewExBasicModeConfig.CreateListItem("");
                            // The units cell is created as a prompt cell with fixed text, while
                            // the write-back reads it as a combo.
                            cellBasicModeChannelCalmAmVUnits[channel] = this.listViewExBasicModeConfig.CreateListPromptSubItem(ref itemHolder2, "units combo", 1, "");




                            ushort units = 0;

                            // The units code is read here but is not passed to any cell.
                            header.GetHardwareChannelmAmVEngUnitsRange(channel, out tempLow, out tempHigh);
                            
                            header.GetHardwareChannelmAmVEngUnits(channel, out units);
                            

                            // Stored limits are thousandths, so 4500 displays as 4.500 with the
                            // three-decimal format.
                            dispLow = tempLow;
                            dispLow /= 1000.0;
                            this.listViewExBasicModeConfig.CreateListSubItem(ref itemHolder2, Words.GetTextPrompt(234));        // Eng. Units Low
                            cellBasicModeChannelCalmAmVEngUnitsLow[channel] = this.listViewExBasicModeConfig.CreateListDecimalSubItem(ref itemHolder2, dispLow, calMin, calMax, "0.000", 1, "");


                            dispHigh = tempHigh;
                            dispHigh /= 1000.0;
                            this.listViewExBasicModeConfig.CreateListSubItem(ref itemHolder2, Words.GetTextPrompt(235));        // Eng. Units High
                            cellBasicModeChannelCalmAmVEngUnitsHigh[channel] = this.listViewExBasicModeConfig.CreateListDecimalSubItem(ref itemHolder2, dispHigh, calMin, calMax, "0.000", 1, "");
                            break;



                    }
                }

                // An empty row ends the calibration group.
                itemHolder2 = this.listViewExBasicModeConfig.CreateListItem("");

            }
        }




        /// <summary>
        /// Builds one row per data header that is a transient logging file, then sets the state
        /// button texts through UpdateFileRecordingStates.
        /// </summary>
        private void CreateBasicModeConfigTransientFilesGroup()
        {
            // Pending Data Files
            ListViewItem pendingDataPannelSeperator = this.listViewExBasicModeConfig.CreateListSeperatorItem(Words.GetText(292), 2);     // 292 - Transient File Configuration
            this.listViewExBasicModeConfig.CreateListSeperatorItemSpacers(ref pendingDataPannelSeperator, 3);
            // Ticked automatically below when a file has to be forced on.
            cellBasicModeFilesUpload = this.listViewExBasicModeConfig.CreateListSeperatorCheckItem(ref pendingDataPannelSeperator, Words.GetText(72), false, 1, "Check to upload these parameters");        //72 - upload
            this.listViewExBasicModeConfig.MakeCellPrintable(cellBasicModeFilesUpload, false);



            // Both arrays are sized by data header count so their index is the header number, even
            // though only transient files get rows.
            int recordHeadersCount = header.GetLoggerDataHeaderCount();
            this.cellTransientFileEnabled = new long[recordHeadersCount];
            this.cellTransientFileRecordingStateButton = new long[recordHeadersCount];



            string displayString;
            ListViewItem pendingDataPannel;
            valbeLia.HardwareChannelType type = default(valbeLia.HardwareChannelType);
            string pendingHwChannel;
            valbeLia.RecordingStatus status = default(valbeLia.RecordingStatus);
            bool recordingEnabled;
            valbeLia.FileLoggingTypes fileType = default(valbeLia.FileLoggingTypes);




            for (int i = 0; i < recordHeadersCount; i++)
            {
                // Only the enable array is set to -1 here; UpdateFileRecordingStates uses that
                // sentinel to skip non-transient headers.
                this.cellTransientFileEnabled[i] = -1;
                header.GetFileType(i, out fileType);

                if (fileType == valbeLia.FileLoggingTypes.TransientLoggingFile)
                {

                    // The row label numbers files from 1, so header 0 shows as file 1.
                    displayString = Words.GetTextDPrompt(84, i + 1); // file 1

                    pendingDataPannel = this.listViewExBasicModeConfig.CreateListItem(displayString);      //84 - Pending Data File Number




                    // Select channel from transient logging configuration
                    header.GetHardwareChannelType(0, out type);

                    // The channel text always names channel 1 and takes its type from hardware
                    // channel 0, matching the write-back that assigns channel 0 to every transient
                    // file.
                    pendingHwChannel = Words.GetTextD(83, 1);        // channel 1
                    pendingHwChannel += " - ";
                    // Types other than the three listed leave only the channel 1 prefix.
                    switch (type)
                    {
                        case valbeLia.HardwareChannelType.Pressure:
                            pendingHwChannel += Words.GetText(115);      // Analogue
                            break;
                        case valbeLia.HardwareChannelType.mA420:
                            pendingHwChannel += Words.GetText(117);      // 4-20 mA
                            break;

                        case valbeLia.HardwareChannelType.Digital:
                            pendingHwChannel += Words.GetText(116);      // Digital
                            break;
                    }


                    // Pending Data File's assigned hardware channel.
                    long cellData1 = this.listViewExBasicModeConfig.CreateListPromptSubItem(ref pendingDataPannel, pendingHwChannel, 2, "");
                    // The channel cell is read-only; the assignment cannot be changed here.
                    this.listViewExBasicModeConfig.MakeCellEditable(cellData1, false);






                    // Enabled
                    header.GetRecordingStatus(i, out status);
                    // Any status other than Disabled counts as enabled, so Waiting, Recording and
                    // Stopped files all show ticked.
                    recordingEnabled = (status != valbeLia.RecordingStatus.Disabled);


                    // force files 1 to be enabled if only one hardware channel
                    if ((channelCount == 1) && (!recordingEnabled))
                    {
                        // With a single hardware channel a disabled file is shown enabled and the
                        // files group is marked for upload, so the next upload writes it back as
                        // Waiting.
                        recordingEnabled = true;
                        this.listViewExBasicModeConfig.UpdateCellCheck(cellBasicModeFilesUpload, true);
                    }



                    // The enable checkbox reference is kept per header for the event handler and
                    // write-back.
                    cellTransientFileEnabled[i] = this.listViewExBasicModeConfig.CreateListCheckItem(ref pendingDataPannel, Words.GetText(77), recordingEnabled);

                    // State     
                    long cellData4 = this.listViewExBasicModeConfig.CreateListPromptSubItem(ref pendingDataPannel, "", 1, "");
                    // A blank read-only cell placed between the checkbox and the state button.
                    this.listViewExBasicModeConfig.MakeCellEditable(cellData4, false);


                    // Created with empty text; the text is filled in by UpdateFileRecordingStates
                    // after the loop.
                    cellTransientFileRecordingStateButton[i] = this.listViewExBasicModeConfig.CreateListButtonSubItem(ref pendingDataPannel, "", 1, "");

                }

            }

            // Must run after the loop, once every button reference exists.
            this.UpdateFileRecordingStates();



            this.listViewExBasicModeConfig.CreateListItem("");
        }


        /// <summary>
        /// Sets each transient file's state button text from the header's recording status and
        /// makes the button read-only unless the file is waiting or recording.
        /// </summary>
        private void UpdateFileRecordingStates()
        {

            // file recording states
            valbeLia.RecordingStatus status = default(valbeLia.RecordingStatus);

            for (int i = 0; i < this.cellTransientFileEnabled.Length; i++)
            {

                // Skips headers that have no row, marked by -1 in the enable array.
                if (cellTransientFileEnabled[i] != -1)
                {
                    header.GetRecordingStatus(i, out status);


                    string displayString = "";
                    // Stopped and unlisted states use plain text while Waiting and Recording use
                    // button text; Disabled falls to the default text.
                    switch (status)
                    {

                        case valbeLia.RecordingStatus.Stopped:
                            displayString += Words.GetText(254);
                            break;

                        case valbeLia.RecordingStatus.Waiting:
                            displayString += Words.GetTextButton(255);
                            break;

                        case valbeLia.RecordingStatus.Recording:
                            displayString += Words.GetTextButton(256);
                            break;

                        default:
                            displayString += Words.GetText(111);
                            break;
                    }

                    // Called again after the stop recording dialog returns OK so the texts follow
                    // status changes.
                    this.listViewExBasicModeConfig.SetCellText(cellTransientFileRecordingStateButton[i], displayString);



                    switch (status)
                    {
                        // Only waiting and recording files keep an active state button; every
                        // other state becomes read-only.
                        case valbeLia.RecordingStatus.Recording:
                        case valbeLia.RecordingStatus.Waiting:

                            break;

                        default:

                            this.listViewExBasicModeConfig.MakeCellEditable(cellTransientFileRecordingStateButton[i], false);

                            break;
                    }
                }


            }
        }



        /// <summary>
        /// Builds one upload buffer from the ticked groups and sends it unless validateOnly is set;
        /// returns true when at least one block was added, and shows an error box when none was.
        /// </summary>
        public bool DoGCRBasicUpload(uploadTypes uploadType, string telNumber, bool validateOnly)
        {
            // The builder is given false for GPRS FTP uploads and true for every other upload
            // type.
            GCRUploadCommandStringBuilder gcrUploadCommand = new GCRUploadCommandStringBuilder(uploadType == uploadTypes.gprsftp ? false : true);

            bool atLeastOneUploadParameter = false;

            byte[] uploadArray;
            int bufferSize;
            int uploadStringLength = 0;


            // Must run first, because every byte array below is built from the header, not from
            // the list cells; it runs even when validateOnly is true, so the header is updated
            // either way.
            this.UpdateGCRHeaderFromBasicList();


            // Starts the buffer with a requested size of 2500; bufferSize and uploadStringLength
            // are then passed by ref to every append.
            bufferSize = gcrUploadCommand.InitGCRUploadString(out uploadArray, 2500);




            int loggerDataHeaderCount = this.header.GetLoggerDataHeaderCount();

            // Real Time

            bool restartRequired;
            // True when the recording info or files group is ticked; it controls both the real
            // time block and the recording state blocks.
            restartRequired = this.RestartRequired();




            byte[] uploadStringBytes = null;
            // The logger clock block is left out for GPRS FTP uploads, and is added otherwise only
            // when a restart is needed, using the configured time mode.
            if (uploadType != uploadTypes.gprsftp)
            {
                if (restartRequired)
                {
                    this.header.CreateUploadRealTimeByteArray(out uploadStringBytes, ConfigurationStore.Configuration.GetInstance().GetLoggerTimeMode());
                    gcrUploadCommand.UpdateGCRUploadString(uploadArray, ref bufferSize, uploadStringBytes, uploadStringBytes.Length, ref uploadStringLength);
                }
            }






            // Identity and scratchpad 
            bool uploadGroup;
            // Identity and scratchpad are sent together under one checkbox.
            this.listViewExBasicModeConfig.GetCellCheck(cellBasicModeIdentityCommentUpload, out uploadGroup);
            if (uploadGroup == true)
            {
                // Identity
                this.header.CreateUploadIdentityByteArray(out uploadStringBytes);
                gcrUploadCommand.UpdateGCRUploadString(uploadArray, ref bufferSize, uploadStringBytes, uploadStringBytes.Length, ref uploadStringLength);

                // Scratchpad
                this.header.CreateUploadLoggerScratchPadByteArray(out uploadStringBytes);
                gcrUploadCommand.UpdateGCRUploadString(uploadArray, ref bufferSize, uploadStringBytes, uploadStringBytes.Length, ref uploadStringLength);

                atLeastOneUploadParameter = true;
            }






            // channels
            valbeLia.HardwareChannelType currentType = default(valbeLia.HardwareChannelType);
            // Uses the same channel guard as the builder, so the calibration checkbox is read only
            // when it exists.
            if ((this.header.GetDigitalChannelCount() > 0) || (this.header.Get420mAChannelCount() > 0))
            {
                this.listViewExBasicModeConfig.GetCellCheck(cellBasicModeChannelUpload, out uploadGroup);
                if (uploadGroup)
                {

                    // Every channel gets a sensor block; counter and 4-20 mA channels also get
                    // their calibration blocks and set the flag, while other types add only the
                    // sensor block.
                    for (byte channel = 0; channel < this.channelCount; channel++)
                    {
                        this.header.CreateUploadSensorByteArray(out uploadStringBytes, channel);
                        gcrUploadCommand.UpdateGCRUploadString(uploadArray, ref bufferSize, uploadStringBytes, uploadStringBytes.Length, ref uploadStringLength);


                        this.header.GetHardwareChannelType(channel, out currentType);
                        switch (currentType)
                        {
                            case valbeLia.HardwareChannelType.Digital:
                                this.header.CreateUploadDigitalUnitsPulseByteArray(out uploadStringBytes, channel);
                                gcrUploadCommand.UpdateGCRUploadString(uploadArray, ref bufferSize, uploadStringBytes, uploadStringBytes.Length, ref uploadStringLength);


                                this.header.CreateUploadMeterReadPulsesByteArray(out uploadStringBytes, channel);
                                gcrUploadCommand.UpdateGCRUploadString(uploadArray, ref bufferSize, uploadStringBytes, uploadStringBytes.Length, ref uploadStringLength);

                                atLeastOneUploadParameter = true;
                                break;


                            case valbeLia.HardwareChannelType.mA420:
                                this.header.CreateUploadmAMvEngUnitsByteArray(out uploadStringBytes, channel);
                                gcrUploadCommand.UpdateGCRUploadString(uploadArray, ref bufferSize, uploadStringBytes, uploadStringBytes.Length, ref uploadStringLength);

                                this.header.CreateUploadmAMvRawByteArray(out uploadStringBytes, channel);
                                gcrUploadCommand.UpdateGCRUploadString(uploadArray, ref bufferSize, uploadStringBytes, uploadStringBytes.Length, ref uploadStringLength);

                                atLeastOneUploadParameter = true;
                                break;

                            default:
                                break;
                        }
                    }
                }
            }



            // Transient Recording Infomation
            valbeLia.FileLoggingTypes fileType = default(valbeLia.FileLoggingTypes);
            this.listViewExBasicModeConfig.GetCellCheck(cellBasicModeRecordingInfoUpload, out uploadGroup);
            if (uploadGroup == true)
            {
                // For every data header, non-transient ones first get their sample rate set to
                // 1,0,0,0 in the header, then the start, stop, sample rate and cyclic blocks are
                // appended for all headers.
                for (byte dataHeaderCount = 0; dataHeaderCount < loggerDataHeaderCount; dataHeaderCount++)
                {
                    this.header.GetFileType(dataHeaderCount, out fileType);
                    if (fileType != valbeLia.FileLoggingTypes.TransientLoggingFile)
                    {
                        // This change is made to the header itself, so it stays after the upload.
                        this.header.SetDataSampleRate(dataHeaderCount, 1, 0, 0, 0);
                    }

                    this.header.CreateUploadStartRecordTimeByteArray(out uploadStringBytes, dataHeaderCount);
                    gcrUploadCommand.UpdateGCRUploadString(uploadArray, ref bufferSize, uploadStringBytes, uploadStringBytes.Length, ref uploadStringLength);


                    this.header.CreateUploadStopRecordTimeByteArray(out uploadStringBytes, dataHeaderCount);
                    gcrUploadCommand.UpdateGCRUploadString(uploadArray, ref bufferSize, uploadStringBytes, uploadStringBytes.Length, ref uploadStringLength);




                    this.header.CreateUploadSampleRateByteArray(out uploadStringBytes, dataHeaderCount);
                    gcrUploadCommand.UpdateGCRUploadString(uploadArray, ref bufferSize, uploadStringBytes, uploadStringBytes.Length, ref uploadStringLength);


                    this.header.CreateUploadBlockCyclicByteArray(out uploadStringBytes, dataHeaderCount);
                    gcrUploadCommand.UpdateGCRUploadString(uploadArray, ref bufferSize, uploadStringBytes, uploadStringBytes.Length, ref uploadStringLength);
                }

                atLeastOneUploadParameter = true;
            }




            // Transient Files    
            this.listViewExBasicModeConfig.GetCellCheck(cellBasicModeFilesUpload, out uploadGroup);
            if (uploadGroup == true)
            {
                // Sends the hardware channel and logging mode of every data header, as set by the
                // write-back: channel 0 and mode 0.
                for (byte dataHeaderCount = 0; dataHeaderCount < loggerDataHeaderCount; dataHeaderCount++)
                {

                    this.header.CreateUploadHardwareChannelByteArray(out uploadStringBytes, dataHeaderCount);
                    gcrUploadCommand.UpdateGCRUploadString(uploadArray, ref bufferSize, uploadStringBytes, uploadStringBytes.Length, ref uploadStringLength);


                    this.header.CreateUploadLoggingModeByteArray(out uploadStringBytes, dataHeaderCount);
                    gcrUploadCommand.UpdateGCRUploadString(uploadArray, ref bufferSize, uploadStringBytes, uploadStringBytes.Length, ref uploadStringLength);
                }

                atLeastOneUploadParameter = true;

            }



            if (restartRequired)
            {
                // Each header's recording state is sent whenever the recording info or files group
                // is ticked.
                for (byte dataHeaderCount = 0; dataHeaderCount < loggerDataHeaderCount; dataHeaderCount++)
                {
                    this.header.CreateUploadFileRecordingStateFileByteArray(out uploadStringBytes, dataHeaderCount);
                    gcrUploadCommand.UpdateGCRUploadString(uploadArray, ref bufferSize, uploadStringBytes, uploadStringBytes.Length, ref uploadStringLength);

                    atLeastOneUploadParameter = true;
                }
            }



            // With validateOnly set, the buffer is built but neither terminated nor sent, and no
            // error box is shown if blocks were added.
            if ((atLeastOneUploadParameter == true) && (!validateOnly))
            {
                byte[] endOfParametersStringBytes;
                // The end of parameters block is appended last, after all group blocks.
                this.header.CreateUploadEndOfParametersFileByteArray(out endOfParametersStringBytes);
                gcrUploadCommand.UpdateGCRUploadString(uploadArray, ref bufferSize, endOfParametersStringBytes, endOfParametersStringBytes.Length, ref uploadStringLength);

                // Finishes the buffer and returns in uploadByteCount the number of bytes to send,
                // used by both send paths below.
                gcrUploadCommand.TerminateGCRUploadString(0, 0x02, uploadArray, 0, bufferSize, uploadStringLength, out int uploadByteCount);





                if (uploadType == uploadTypes.gprsftp)
                {
                    // SEND TO GPRG FTP FILE
                    gcrUploadCommand.WriteUploadStringToGPRSFTPFile(ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database1.databasePath, telNumber, 'L', uploadArray, uploadByteCount);

                    // After the file is written the parent form updates its location header.
                    this.parentForm.UpdateLocationLoggerHeaderFromUploadModifyHeader();

                }
                else
                {

                    // Direct uploads go out through the comms dialog as an output command over the
                    // computer serial port type.
                    CommsStateMachine.commsCommandStruct commsParameters = new CommsStateMachine.commsCommandStruct();

                    commsParameters.command = CommsStateMachine.commsCommands.output;
                    commsParameters.loggerType = CommsStateMachine.loggerTypes.VdcTempLogger;
                    commsParameters.telNumber = telNumber;
                    {
                        commsParameters.portType = ConfigurationStore.Configuration.portType.computerSerialGCR;
                    }

                    FormComms formComms = new FormComms(commsParameters, uploadArray, uploadByteCount);



                    // Headers are handed back to the parent form only when the dialog returns OK.
                    if (formComms.ShowDialog() == DialogResult.OK)
                    {
                        this.parentForm.DisplayDownloadedHeaders(ref formComms);
                    }
                }
            }
            else if (atLeastOneUploadParameter == false)
            {
                // Shown whenever no group was ticked, including during validate-only calls.
                MessageBox.Show(Words.GetText(218), Words.GetText(92), MessageBoxButtons.OK, MessageBoxIcon.Stop);        //"No Paramters Selected To Upload.", "Error",

            }

            // The return value reports only whether any block was added, not whether sending
            // succeeded.
            return atLeastOneUploadParameter;
        }









        /// <summary>
        /// True when either the recording info or the files upload checkbox is ticked; either group
        /// changes recording settings, so DoGCRBasicUpload then adds the logger time on non-FTP
        /// uploads and the per-file recording state blocks.
        /// </summary>
        private bool RestartRequired()
        {
            bool ret = false;
            bool cellCheck;

            this.listViewExBasicModeConfig.GetCellCheck(cellBasicModeRecordingInfoUpload, out cellCheck);
            if (cellCheck == true)
            {
                ret = true;
            }


            this.listViewExBasicModeConfig.GetCellCheck(cellBasicModeFilesUpload, out cellCheck);
            if (cellCheck == true)
            {
                ret = true;
            }

            return ret;
        }


    }
}
