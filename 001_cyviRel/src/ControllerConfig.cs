/*
 * Builds and manages a controller-configuration page in a custom list view, and packs the edited
 * header into a binary upload for a controller. CreateControllerParametersList must run first: it
 * stores the two header objects, lays out the columns, records the channel count and fills the
 * rows, keeping the handles of the interactive cells. ControllerConfigUserEvent then matches user
 * events against those handles, pushing scratchpad edits into the header and ticking the upload
 * check box. DoGCRControllerUpload reads the header and the check box, adds the selected sections
 * to one byte buffer in a fixed order, and either writes the buffer to a file or sends it through
 * a comms dialog.
 */
using CustomListView;
using ConfigurationStore;
using formcomms;
using evtaTia;
using valbeLia;
using loggercomms;
using System;
using System.Windows.Forms;
using timeConvert;
using WordFiles;
using serialComms;

namespace cyviRel
{
    /// <summary>
    /// Holds one list view and two header objects. The cell handles it records while filling the
    /// list must come from the same list view that later raises user events.
    /// </summary>
    public class ControllerConfig
    {
        /// <summary>
        /// The list view this class fills. It is the same instance the caller passed by ref, so the
        /// rows are added to the caller's control.
        /// </summary>
        ListViewEx listViewExControllerConfig;
        /// <summary>
        /// Logger-side header: it supplies identity, real time, scratchpad, channel and upload byte
        /// arrays, and receives the identity and scratchpad edits.
        /// </summary>
        ValbeLia header;
        /// <summary>
        /// Set by CreateControllerParametersList from the header's hardware channel count.
        /// DoGCRControllerUpload uses it as the channel loop bound, so it stays 0 until the list
        /// has been created.
        /// </summary>
        int channelCount;
        Form1 parentForm;
        /// <summary>
        /// Handle of the upload check box on the identity separator row. Editing the identity or
        /// saving the scratchpad ticks it, and the upload sends identity and scratchpad only when
        /// it is ticked.
        /// </summary>
        long cellControllerIdentityCommentUpload;
        /// <summary>
        /// Handle of the editable identity cell. It is compared with the event cell and read back
        /// into the header before an upload.
        /// </summary>
        long cellControllerIdentity;
        /// <summary>
        /// Handle of the scratchpad button cell that opens the scratchpad dialog.
        /// </summary>
        long cellControllerScratchPadButton;
        /// <summary>
        /// Handle of the controller type combo, which is shown read-only.
        /// </summary>
        long cellControllerTypeCombo;

        /// <summary>
        /// Controller-side header: it supplies controller type, target and present states, profiles
        /// and control upload arrays. It is only assigned by the three-argument
        /// CreateControllerParametersList, so it is null until that overload has run.
        /// </summary>
        EvtaTia controllerHeader;

        // configuration method
        public ControllerConfig(Form1 parent, ref ListViewEx configListView, ref ValbeLia configHeader)
        {
            // Only stores references; no rows or columns exist until
            // CreateControllerParametersList is called.
            listViewExControllerConfig = configListView;
            parentForm = parent;
            header = configHeader;
        }

        /// <summary>
        /// Copies the identity cell text into the header. DoGCRControllerUpload calls it first, so
        /// a typed identity reaches the upload even when the header was not updated on each
        /// keystroke.
        /// </summary>
        private void UpdateControllerHeaderFromControllerList()
        {
            string tempString;

            listViewExControllerConfig.GetCellText(cellControllerIdentity, out tempString);
            header.SetIdentityString(tempString);
        }

        /// <summary>
        /// Rebuilds the list from the stored headers. It passes the controllerHeader field, so it
        /// depends on an earlier call to the three-argument overload.
        /// </summary>
        public void CreateControllerParametersList(bool isCurrentDownloadHeader)
        {
            CreateControllerParametersList(header, controllerHeader, isCurrentDownloadHeader);
        }

        /// <summary>
        /// Replaces both stored headers and rebuilds the whole page. Clearing first means repeated
        /// calls do not stack rows, and the cell handle fields are overwritten by the new build.
        /// </summary>
        public void CreateControllerParametersList(ValbeLia configHeader, EvtaTia controllerHeader, bool isCurrentDownloadHeader)
        {
            header = configHeader;
            this.controllerHeader = controllerHeader;

            listViewExControllerConfig.ClearAllItems();
            listViewExControllerConfig.GridLines = false;

            // Six columns: one parameter label and five value columns. The sub-item calls below
            // fill them left to right per row.
            listViewExControllerConfig.Columns.Add("Parameter", 150, HorizontalAlignment.Left);
            listViewExControllerConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewExControllerConfig.Columns.Add("Value", 150, HorizontalAlignment.Left);
            listViewExControllerConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewExControllerConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewExControllerConfig.Columns.Add("Value", 70, HorizontalAlignment.Left);

            // Cached here because the upload loop needs the channel count and does not read it
            // from the header again.
            channelCount = header.GetLoggerHardwareChannelHeaderCount();

            CreateControllerConfigIdentityGroup(isCurrentDownloadHeader);
        }

        /// <summary>
        /// Adds the rows in display order: identity separator with upload check, identity, real
        /// time with optional error, scratchpad, controller type, PRV target and present pressure,
        /// and active profile with its mode. Each value that was downloaded from the controller is
        /// locked against editing.
        /// </summary>
        private void CreateControllerConfigIdentityGroup(bool isCurrentDownloadHeader)
        {
            ListViewItem seperatorItem;
            ListViewItem dataItem;
            int[] dateArray = new int[6];
            string dateString;
            string timeString;
            ListViewItem scratchPadItem;
            ListViewItem controllerTypeItem;
            string[] controllerTypes;
            int[] controllerTypeIndexes;
            ListViewItem targetItem;
            ListViewItem activeProfileItem;
            string profileString;
            long longData2;
            string modeString;
            long longData3;
            long error;

            // seperator for header
            seperatorItem = listViewExControllerConfig.CreateListSeperatorItem(Words.GetText(71), 2);
            // Pads the separator with three spacer cells so the upload check box lands further
            // along the row.
            listViewExControllerConfig.CreateListSeperatorItemSpacers(ref seperatorItem, 3);
            cellControllerIdentityCommentUpload = listViewExControllerConfig.CreateListSeperatorCheckItem(ref seperatorItem,
                 Words.GetText(72), false, 1, "Check to upload these parameters");
            // The upload check box is excluded from printing, since it is a UI control and not a
            // parameter value.
            listViewExControllerConfig.MakeCellPrintable(cellControllerIdentityCommentUpload, false);
            // logger identity string
            dataItem = listViewExControllerConfig.CreateListItem(Words.GetTextPrompt(73));
            // The identity is the one free-text editable cell here; 64 is passed to the list view
            // with the header's current identity string.
            cellControllerIdentity = listViewExControllerConfig.CreateListFolderSubItem(ref dataItem,
                header.GetIdentityString(), 64, 4, "");

            // logger real time
            dataItem = listViewExControllerConfig.CreateListItem(Words.GetTextPrompt(175));
            // The header fills six integers, passed in order to TimeDateToTicks. The resulting
            // ticks value is then formatted twice: time goes in the first value column, date in
            // the second.
            header.GetRealTime(out dateArray);
            long seconds = TimeCoversions.TimeDateToTicks(dateArray[0], dateArray[1], dateArray[2], dateArray[3],dateArray[4], dateArray[5]);
            TimeCoversions.TicksToLongDateString(seconds, out dateString);
            TimeCoversions.TicksToTimeString(seconds, out timeString, true, false, true);
            listViewExControllerConfig.CreateListSubItem(ref dataItem, timeString);
            listViewExControllerConfig.CreateListSubItem(ref dataItem, dateString);

            // logger real time error
            // a comms error is not shown in cvs files because it must be a misread
            error = header.GetRealTimeError();
            // The error is only shown for the header just downloaded, and only when its size is at
            // least 300 either way. For example, 299 and -299 add nothing, while 300 or -300 add a
            // prompt cell and the number.
            if (isCurrentDownloadHeader)
            {
                if (error >= 300 || error <= -300)
                {
                    listViewExControllerConfig.CreateListSubItem(ref dataItem, Words.GetTextPrompt(181));
                    listViewExControllerConfig.CreateListSubItem(ref dataItem, error.ToString());
                }
            }
            // Scratchpad
            scratchPadItem = listViewExControllerConfig.CreateListItem(Words.GetTextPrompt(265));

            // logger user screen
            string tempString = header.GetScratchPadString();
            // The raw scratchpad string is converted to a display form for the button caption; the
            // raw form stays in the header for editing and upload.
            tempString = header.CreateScratchPadDisplayString(tempString);

            cellControllerScratchPadButton = listViewExControllerConfig.CreateListButtonSubItem(ref scratchPadItem,
                tempString, 5, "");


            // Controller type
            int controllerType = (int)controllerHeader.GetControllerType();
            controllerTypeItem = listViewExControllerConfig.CreateListItem(Words.GetTextPrompt(312));
            controllerTypes = new string[] {Words.GetText(313), Words.GetText(314), Words.GetText(315), 
                Words.GetText(316), Words.GetText(317) };
            controllerTypeIndexes = new int[] { 0, 1, 2, 3, 4 };
            cellControllerTypeCombo = listViewExControllerConfig.CreateListComboSubItem(
                ref controllerTypeItem, controllerTypes, controllerTypeIndexes, controllerType, 2, "");
            listViewExControllerConfig.MakeCellEditable(cellControllerTypeCombo, false);

            // PRV target
            targetItem = listViewExControllerConfig.CreateListItem(Words.GetTextPrompt(318));
            // Only a full modulation controller has a numeric pressure. Every other controller type
            // shows a state word.
            if (controllerHeader.GetControllerType() != ControllerTypes.TypeFullModulation)
            {
                // Two-position state byte: 1, 2 and 3 map to their own texts, and any other value,
                // including 0, shows text 321.
                byte target;
                controllerHeader.GetTarget2PState(out target);
                string targetState;
                switch (target)
                {
                    case 1:
                        targetState = Words.GetText(234);
                        break;
                    case 2:
                        targetState = Words.GetText(235);
                        break;
                    case 3:
                        targetState = Words.GetText(320);
                        break;
                    default:
                        targetState = Words.GetText(321);
                        break;
                }
                long cellTarget = listViewExControllerConfig.CreateListPromptSubItem(ref targetItem,
                    targetState, 1, "");
                // Value is downloaded from controller - do not overwite it
                listViewExControllerConfig.MakeCellEditable(cellTarget, false);
            }
            else
            {
                // The full modulation target arrives in tenths, so 125 is shown as 12.5. The
                // decimal cell is given a range of 0 to 65535, while a ushort divided by 10 can
                // reach at most 6553.5.
                ushort flowMeterTarget;
                controllerHeader.GetTargetFMPressure(out flowMeterTarget);
                float floatPressure = flowMeterTarget;
                floatPressure /= 10F;

                long cellTarget = listViewExControllerConfig.CreateListDecimalSubItem(
                    ref targetItem, floatPressure, 0, 65535D, "");
                // Value is downloaded from controller - do not overwite it
                listViewExControllerConfig.MakeCellEditable(cellTarget, false);

            }

            // A fixed prompt cell after the target value on the same row, also locked.
            longData3 = listViewExControllerConfig.CreateListPromptSubItem(ref targetItem,
                Words.GetTextPrompt(319), 1, "");
            // Value is downloaded from controller - do not overwite it
            listViewExControllerConfig.MakeCellEditable(longData3, false);


            // PRV present pressure
            if (controllerHeader.GetControllerType() != ControllerTypes.TypeFullModulation)
            {
                // Same byte-to-text mapping as the target state, so both cells read the same words
                // for the same state.
                byte present;
                controllerHeader.GetPresent2PState(out present);
                string presentState;
                switch (present)
                {
                    case 1:
                        presentState = Words.GetText(234);
                        break;
                    case 2:
                        presentState = Words.GetText(235);
                        break;
                    case 3:
                        presentState = Words.GetText(320);
                        break;
                    default:
                        presentState = Words.GetText(321);
                        break;
                }
                long cellPresent = listViewExControllerConfig.CreateListPromptSubItem(ref targetItem,
                    presentState, 1, "");
                // Value is downloaded from controller - do not overwite it
                listViewExControllerConfig.MakeCellEditable(cellPresent, false);
            }
            else
            {
                // Also in tenths: 87 becomes 8.7.
                ushort flowMeterPresent;
                controllerHeader.GetPresentFMPressure(out flowMeterPresent);
                float floatTarget = flowMeterPresent;
                floatTarget /= 10F;

                long cellPresent = listViewExControllerConfig.CreateListDecimalSubItem(
                    ref targetItem, floatTarget, 0, 65535D, "");
                // Value is downloaded from controller - do not overwite it
                listViewExControllerConfig.MakeCellEditable(cellPresent, false);

            }



            // Active control profile
            activeProfileItem = listViewExControllerConfig.CreateListItem(Words.GetTextPrompt(322));
            byte profile;
            PRVControlMode mode = default(PRVControlMode);
            // Profile 0 gets its own text; any other number is formatted into text 324, so profile
            // 3 gives text 324 with 3 inserted.
            controllerHeader.GetActiveControlProfile(out profile);
            if (profile == 0)
            {
                profileString = Words.GetText(323);
            }
            else
            {
                profileString = Words.GetTextD(324, (long)profile);
            }

            longData2 = listViewExControllerConfig.CreateListPromptSubItem(ref activeProfileItem,
                profileString, 1, "");
            // Value is downloaded from controller - do not overwite it
            listViewExControllerConfig.MakeCellEditable(longData2, false);


            // longData3 is reused as a scratch handle. Each prompt cell is locked as soon as it is
            // created, so the earlier handle is no longer needed.
            longData3 = listViewExControllerConfig.CreateListPromptSubItem(ref activeProfileItem,
                Words.GetTextPrompt(325), 1, "");
            // Value is downloaded from controller - do not overwite it
            listViewExControllerConfig.MakeCellEditable(longData3, false);

            // The mode is read for the active profile byte found above, so it always describes the
            // profile shown in this row.
            controllerHeader.GetProfileControlMode(profile, out mode);
            // The enum is switched as int; any value outside 0 to 6 leaves the mode cell empty
            // rather than failing.
            switch ((int)mode)
            {
                case 0:
                    modeString = Words.GetText(326); // "off";
                    break;
                case 1:
                    modeString = Words.GetText(327); // "timed manual";
                    break;
                case 2:
                    modeString = Words.GetText(328); // "auto";
                    break;
                case 3:
                    modeString = Words.GetText(329); // "timed pascm";
                    break;
                case 4:
                    modeString = Words.GetText(330); // "flow";
                    break;
                case 5:
                    modeString = Words.GetText(759); // "sum of factors"
                    break;
                case 6:
                    modeString = Words.GetText(332); // "proportional"
                    break;
                default:
                    modeString = "";
                    break;
            }
            longData3 = listViewExControllerConfig.CreateListPromptSubItem(ref activeProfileItem,
                modeString, 3, "");
            // Value is downloaded from controller - do not overwite it
            listViewExControllerConfig.MakeCellEditable(longData3, false);
        }

        /// <summary>
        /// Event handler for list view cell actions. It compares the event cell with the handles
        /// stored during list creation, so it only reacts to cells from the latest build; other
        /// cells are ignored.
        /// </summary>
        public void ControllerConfigUserEvent(object sender, EventArgs e)
        {
            long	userCell;

            userCell = listViewExControllerConfig.GetUserEventCellItemReference();
            // An edit to the identity ticks the upload box, so the changed identity is included in
            // the next upload without the user ticking it.
            if (userCell == cellControllerIdentity)
            {
                listViewExControllerConfig.UpdateCellCheck(cellControllerIdentityCommentUpload, true);

            }
            else if (userCell == cellControllerScratchPadButton)
            {
                // create scratchpad popup form
                string scratchPad = header.GetScratchPadString();
                // The dialog gets the scratchpad title and prompt texts, the current raw
                // scratchpad, and 128.
                ScratchpadForm userScreen = new ScratchpadForm(Words.GetText(265),
                    Words.GetText(393), scratchPad, 128);

                // Only OK writes back. Cancel leaves the header, the button text and the check box
                // unchanged.
                if (userScreen.ShowDialog() == DialogResult.OK)
                {
                    scratchPad = userScreen.GetScratchPadString();
                    header.SetScratchPadString(scratchPad);

                    // update parameter list
                    scratchPad = header.CreateScratchPadDisplayString(scratchPad);
                    listViewExControllerConfig.SetCellText(cellControllerScratchPadButton,
                        scratchPad);
                    // The scratchpad is only uploaded together with identity under this one check
                    // box, so saving it ticks the box.
                    listViewExControllerConfig.UpdateCellCheck(cellControllerIdentityCommentUpload, true);
                }
                // Runs after OK or cancel, so any list view edit controls are hidden once the
                // dialog closes.
                listViewExControllerConfig.HideControls();
            }
        }

        /// <summary>
        /// Copies the identity cell back into the header in the same way the private method does,
        /// and can be called from outside the class.
        /// </summary>
        public void UpdateGCRHeaderFromControllerList()
        {
            string tempString;

            listViewExControllerConfig.GetCellText(cellControllerIdentity, out tempString);
            header.SetIdentityString(tempString);
        }

        /// <summary>
        /// Builds the full upload buffer and, unless validateOnly is set, sends it. The flag arrays
        /// are indexed by profile number and must hold at least GetControllerProfileCount entries,
        /// or the profile loop throws. The method returns true on every path that does not throw.
        /// </summary>
        public bool DoGCRControllerUpload(uploadTypes uploadType, string telNumber, bool uploadSummerTime,
            bool uploadControl, bool uploadCalibration, bool[] uploadProfileControlMode,
            bool[] uploadProfileTime, bool[] uploadProfileTables, bool validateOnly)
        {
            // The builder is told whether the route is anything other than the file route.
            GCRUploadCommandStringBuilder uploadString = new GCRUploadCommandStringBuilder(uploadType != uploadTypes.gprsftp);
            byte[] uploadStringBytes;
            int controllerHeaderSize, uploadSize, totalSize = 0;
            bool restartControl = false;

            // The header must hold the edited identity before any identity bytes are created
            // below.
            UpdateControllerHeaderFromControllerList();

            // Initialise the memory allocated for the upload string
            controllerHeaderSize = uploadString.InitGCRUploadString(out uploadStringBytes, 2500);

            // The real-time section here and the recording-state section at the end are both added
            // only when RestartRequired returns true.
            restartControl = RestartRequired();

            // The real-time block is only added for direct uploads, never for the file route. It
            // is built using the logger time mode from the global configuration.
            if (uploadType != uploadTypes.gprsftp)
            {
                if (restartControl)
                {
                    byte[] realTimeAndErrors;
                    header.CreateUploadRealTimeByteArray(out realTimeAndErrors,
                        Configuration.GetInstance().GetLoggerTimeMode());
                    uploadString.UpdateGCRUploadString(uploadStringBytes, ref controllerHeaderSize, 
                        realTimeAndErrors, realTimeAndErrors.Length, ref totalSize);
                }
            }

            bool checked1;
            byte[] identity;
            byte[] scratchpad;
            // Identity and scratchpad travel together and depend only on the separator check box,
            // not on the method's flags.
            listViewExControllerConfig.GetCellCheck(cellControllerIdentityCommentUpload, out checked1);
            if (checked1)
            {
                header.CreateUploadIdentityByteArray(out identity);
                uploadString.UpdateGCRUploadString(uploadStringBytes, ref controllerHeaderSize, 
                    identity, identity.Length, ref totalSize);
                header.CreateUploadLoggerScratchPadByteArray(out scratchpad);
                uploadString.UpdateGCRUploadString(uploadStringBytes, ref controllerHeaderSize, 
                    scratchpad, scratchpad.Length, ref totalSize);
            }

            // Update the channels 
            byte i;
            HardwareChannelType hardwareChannelType = default(HardwareChannelType);
            byte[] sensor = null;
            byte[] digitalUnits = null;
            // Calibration is only sent when the header has at least one digital channel. A sensor
            // block is then added for every channel from 0 to channelCount - 1, and a units and
            // pulse block is also added for each channel whose hardware type is digital.
            if (header.GetDigitalChannelCount() > 0)
            {
                if (uploadCalibration)
                {
                    for (i = 0; i < channelCount; i++)
                    {
                        header.CreateUploadSensorByteArray(out sensor, i);
                        uploadString.UpdateGCRUploadString(uploadStringBytes, ref controllerHeaderSize, 
                            sensor, sensor.Length, ref totalSize);
                        // update digital channel
                        header.GetHardwareChannelType(i, out hardwareChannelType);
                        if (hardwareChannelType == HardwareChannelType.Digital)
                        {
                            header.CreateUploadDigitalUnitsPulseByteArray(out digitalUnits, i);
                            uploadString.UpdateGCRUploadString(uploadStringBytes, ref controllerHeaderSize, 
                                digitalUnits, digitalUnits.Length, ref totalSize);
                        }
                    }
                }
            }

            byte[] bSTDates = null;
            // Summer-time dates come from the controller header, not the logger header.
            if (uploadSummerTime)
            {
                controllerHeader.CreateUploadBSTDatesByteArray(out bSTDates);
                uploadString.UpdateGCRUploadString(uploadStringBytes, ref controllerHeaderSize, 
                    bSTDates, bSTDates.Length, ref totalSize);
            }


            byte[] controlRate = null;
            byte[] manualPressure = null;
            byte[] averageingTime = null;
            byte[] flowPressure = null;
            byte[] deadBand = null;
            byte[] overflowTime = null;
            byte[] polarity = null;
            byte[] offsetArray = null;
            // One flag sends all eight control sections together, in this fixed order; there is no
            // way to send just one of them.
            if (uploadControl)
            {
                controllerHeader.CreateUploadProfileControlRateByteArray(out controlRate);
                uploadString.UpdateGCRUploadString(uploadStringBytes, ref controllerHeaderSize, 
                    controlRate, controlRate.Length, ref totalSize);
                controllerHeader.CreateUploadTimedManualOverridePressureByteArray(out manualPressure);
                uploadString.UpdateGCRUploadString(uploadStringBytes, ref controllerHeaderSize, 
                    manualPressure, manualPressure.Length, ref totalSize);
                controllerHeader.CreateUploadFlowAverageingTimeByteArray(out averageingTime);
                uploadString.UpdateGCRUploadString(uploadStringBytes, ref controllerHeaderSize, 
                    averageingTime, averageingTime.Length, ref totalSize);
                controllerHeader.CreateUploadFlowOverridePressureByteArray(out flowPressure);
                uploadString.UpdateGCRUploadString(uploadStringBytes, ref controllerHeaderSize, 
                    flowPressure, flowPressure.Length, ref totalSize);
                controllerHeader.CreateUploadDeadBandByteArray(out deadBand);
                uploadString.UpdateGCRUploadString(uploadStringBytes, ref controllerHeaderSize, 
                    deadBand, deadBand.Length, ref totalSize);
                controllerHeader.CreateUploadFlowFaultTimeByteArray(out overflowTime);
                uploadString.UpdateGCRUploadString(uploadStringBytes, ref controllerHeaderSize, 
                    overflowTime, overflowTime.Length, ref totalSize);
                controllerHeader.CreateUploadActuatorPolarityByteArray(out polarity);
                uploadString.UpdateGCRUploadString(uploadStringBytes, ref controllerHeaderSize, 
                    polarity, polarity.Length, ref totalSize);
                controllerHeader.CreateUploadTimedPressureOffsetByteArray(out offsetArray);
                uploadString.UpdateGCRUploadString(uploadStringBytes, ref controllerHeaderSize, 
                    offsetArray, offsetArray.Length, ref totalSize);
            }



            byte j;
            byte[] enable = null;
            byte[] modeArray = null;
            byte[] comment = null;
            byte[] timeTable = null;
            byte[] flowTable = null;
            byte[] startEndDates = null;

            // For each profile, the three flags are checked independently, so any mix of mode,
            // time and table sections can be sent.
            for (j = 0; j < controllerHeader.GetControllerProfileCount(); j++)
            {
                // Update the control mode
                if (uploadProfileControlMode[j])
                {
                    controllerHeader.CreateUploadProfileEnableByteArray(out enable, j);
                    uploadString.UpdateGCRUploadString(uploadStringBytes, ref controllerHeaderSize, 
                        enable, enable.Length, ref totalSize);
                    controllerHeader.CreateUploadProfileModeByteArray(out modeArray, j);
                    uploadString.UpdateGCRUploadString(uploadStringBytes, ref controllerHeaderSize, 
                        modeArray, modeArray.Length, ref totalSize);
                    controllerHeader.CreateUploadProfileCommentByteArray(out comment, j);
                    uploadString.UpdateGCRUploadString(uploadStringBytes, ref controllerHeaderSize, 
                        comment, comment.Length, ref totalSize);
                    // Profile 0 also carries the manual control pressure, in addition to its
                    // enable, mode and comment blocks.
                    if (j == 0)
                    {
                        byte[] tempTarget;
                        controllerHeader.CreateUploadManualControlPressureByteArray(out tempTarget);
                        uploadString.UpdateGCRUploadString(uploadStringBytes, ref controllerHeaderSize, 
                            tempTarget, tempTarget.Length, ref totalSize);
                    }
                }
                // Update the profile time table
                if (uploadProfileTime[j] && j > 0)
                {
                    // only the profiles have a start and stop date and time
                    controllerHeader.CreateUploadProfileStartEndDateByteArray(out startEndDates, j);
                    uploadString.UpdateGCRUploadString(uploadStringBytes, ref controllerHeaderSize, 
                        startEndDates, startEndDates.Length, ref totalSize);
                }
                // Update the profile pressure table
                if (uploadProfileTables[j])
                {
                    // The time table and flow table are always sent as a pair for a profile.
                    controllerHeader.CreateUploadProfileTimeTableByteArray(out timeTable, j);
                    uploadString.UpdateGCRUploadString(uploadStringBytes, ref controllerHeaderSize, 
                        timeTable, timeTable.Length, ref totalSize);
                    controllerHeader.CreateUploadProfileFlowTableByteArray(out flowTable, j);
                    uploadString.UpdateGCRUploadString(uploadStringBytes, ref controllerHeaderSize, 
                        flowTable, flowTable.Length, ref totalSize);
                }
            }

            // record state of loggers
            int loggerHeaderCount;
            byte loggerNum;
            byte[] upload = null;

            
            if (restartControl)
            {
                // One recording-state block per logger data header, numbered from 0.
                loggerHeaderCount = header.GetLoggerDataHeaderCount();
                for (loggerNum = 0; loggerNum < loggerHeaderCount; loggerNum++)
                {
                    header.CreateUploadFileRecordingStateFileByteArray(out upload, loggerNum);
                    uploadString.UpdateGCRUploadString(uploadStringBytes, ref controllerHeaderSize, 
                        upload, upload.Length, ref totalSize);
                }
            }

            // Call file termination
            byte[] endHeader;
            // The end-of-parameters block is added after every optional section, so it is always
            // the last section of the body.
            header.CreateUploadEndOfParametersFileByteArray(out endHeader);
            uploadString.UpdateGCRUploadString(uploadStringBytes, ref controllerHeaderSize, 
                endHeader, endHeader.Length, ref totalSize);
            // Finishes the buffer with the final offset and total. It returns in uploadSize the
            // byte count that both send routes use.
            uploadString.TerminateGCRUploadString(0, 2, uploadStringBytes, 0, controllerHeaderSize, 
                totalSize, out uploadSize);
            // With validateOnly the full buffer is still built, so building errors show up, but
            // nothing is written or sent.
            if (!validateOnly)
            {
                // write binary file
                if (uploadType == uploadTypes.gprsftp)
                {
                    // Write to file specified in configuration form
                    uploadString.WriteUploadStringToGPRSFTPFile(Configuration.GetInstance().GetConfiguration().Database1.databasePath,
                        telNumber, 'P', uploadStringBytes, uploadSize);
                    // On the file route the location's stored syririo is refreshed
                    // straight away, because no device reply will arrive to do it.
                    parentForm.UpdateLocationControllerHeaderFromUploadModifyHeader();
                }
                else
                {
                    // upload via direct connection
                    CommsStateMachine.commsCommandStruct commsCommand = new CommsStateMachine.commsCommandStruct();
                    // The direct route always uses the TEST command, the G3200 logger type and a
                    // serial port, whatever the selected upload type was.
                    commsCommand.command = CommsStateMachine.commsCommands.TEST;
                    commsCommand.loggerType = CommsStateMachine.loggerTypes.G3200;
                    commsCommand.telNumber = telNumber;
                    commsCommand.portType = Configuration.portType.Serial;

                    // The comms dialog receives the buffer and the size from the terminate step.
                    FormComms formGCComms = new FormComms(commsCommand, uploadStringBytes, uploadSize);

                    // Only a dialog that returns OK passes its headers back to the parent form;
                    // any other result drops them.
                    if (formGCComms.ShowDialog() == DialogResult.OK)
                    {
                        parentForm.DisplayDownloadedHeaders(ref formGCComms);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Decides whether real time and logger recording states are added to the upload. As
        /// written it returns false.
        /// </summary>
        private bool RestartRequired()
        {
            return false;
        }
    }
}
