/*
 * Builds and runs a telemetry settings grid in a ListViewEx, loading each row from a
 * GCRTelemetryHeader and writing edits back to it. CreateTelemetryParametersList fills the grid
 * and keeps each cell's long reference in a field, so later code can find cells by reference.
 * TelemetryConfigUserEvent ticks a group's Upload check when a cell in that group is edited.
 * UpdateGCRHeaderFromTelemetryList copies every cell back into the telemetry header.
 * DoGCRTelemetryUpload then serialises only the ticked groups into one upload buffer and either
 * writes it to a GPRS FTP file or sends it through a modal comms dialog.
 */
using System;
using System.Windows.Forms;
using CustomListView;
using loggercomms;
using ConfigurationStore;
using serialComms;
using valbeLia;
using gcrTelemetryHeader;
using WordFiles;
using formcomms;

namespace cyviRel
{
    /// <summary>
    /// A class to manage ListViewEx functions for the FlowPro TelemetryConfig tab
    /// </summary>


    public class TelemetryConfig
    {
        /// <summary>
        /// Grid that holds every row this class creates; passed in by the owner and kept for the
        /// object's lifetime.
        /// </summary>
        private ListViewEx listViewExTelemetryConfig;

        /// <summary>
        /// Configuration header; it supplies the channel count and the end-of-parameters record
        /// appended to every upload.
        /// </summary>
        private ValbeLia header;
        /// <summary>
        /// Refreshed from the configuration header each time the list is rebuilt.
        /// </summary>
        private int channelCount = 0;
        /// <summary>
        /// Owning form; after an upload it is told to refresh its header copies.
        /// </summary>
        private Form1 parentForm;
        /// <summary>
        /// Each cell* field holds the long reference that ListViewEx returned when the cell was
        /// created. Reads, masks, check updates and event matching all find the cell through these
        /// references, so they are valid only after CreateTelemetryParametersList has run and until
        /// the grid is rebuilt.
        /// </summary>
        private long cellSIMUploadCheck;
        private long cellSIMNumber;

        /// <summary>
        /// The APN group's Upload check and its three text cells; editing any of the three ticks
        /// the check.
        /// </summary>
        private long cellAPNUploadCheck;
        private long cellAPN;
        private long cellAPNUsername;
        private long cellAPNPassword;
        
        /// <summary>
        /// Upload checks for the two configuration modes; DoGCRTelemetryUpload reads them to decide
        /// whether each mode's callout record is sent.
        /// </summary>
        private long cellTelemetryModeUpload1;
        private long cellTelemetryModeUpload2;
        /// <summary>
        /// Combo cells for connection type, call address, call mode and call frequency, one set per
        /// mode; each combo stores the integer paired with the chosen label.
        /// </summary>
        private long cellTelemetryTypeCombo1;
        private long cellTelemetryTypeCombo2;
        private long cellTelemetryAddressCombo1;
        private long cellTelemetryAddressCombo2;
        private long cellTelemetryCallModeCombo1;
        private long cellTelemetryCallModeCombo2;
        /// <summary>
        /// Read-only cells showing the header's maximum callouts per day; both modes show the same
        /// header value, and nothing reads them back.
        /// </summary>
        private long cellMaxCallouts1;
        private long cellMaxCallouts2;
        private long cellTelemetryFrequencyCombo1;
        private long cellTelemetryFrequencyCombo2;
        /// <summary>
        /// Upload checks plus one check cell per stored file for each mode; the arrays are sized
        /// from the location configuration's file count when the list is built.
        /// </summary>
        private long cellCallInFilesUpload1;
        private long[] cellCallInFilesCheck1;
        private long cellCallInFilesUpload2;
        private long[] cellCallInFilesCheck2;
        /// <summary>
        /// Four callout time cells per mode, in the same order as the header's callout time indices
        /// 0 to 3.
        /// </summary>
        private long cellTelemetryCallout1_1;
        private long cellTelemetryCallout1_2;
        private long cellTelemetryCallout1_3;
        private long cellTelemetryCallout1_4;
        /// <summary>
        /// Enabled checks paired with the callout time cells above; each check is read together
        /// with its time cell when written back to the header.
        /// </summary>
        private long cellTelemetryCalloutCheck1_1;
        private long cellTelemetryCalloutCheck1_2;
        private long cellTelemetryCalloutCheck1_3;
        private long cellTelemetryCalloutCheck1_4;
        private long cellTelemetryCallout2_1;
        private long cellTelemetryCallout2_2;
        private long cellTelemetryCallout2_3;
        private long cellTelemetryCallout2_4;
        private long cellTelemetryCalloutCheck2_1;
        private long cellTelemetryCalloutCheck2_2;
        private long cellTelemetryCalloutCheck2_3;
        private long cellTelemetryCalloutCheck2_4;

        /// <summary>
        /// When ticked, all four power window records are uploaded together.
        /// </summary>
        private long cellPowerWindowsUpload;

        /// <summary>
        /// Start time cells for power windows 1 to 4, matching header power window indices 0 to 3.
        /// </summary>
        private long cellTelemetryPowerWindow_1;
        private long cellTelemetryPowerWindow_2;
        private long cellTelemetryPowerWindow_3;
        private long cellTelemetryPowerWindow_4;

        /// <summary>
        /// Duration combo cells for the four power windows; the paired values are minutes.
        /// </summary>
        private long cellTelemetryPowerWindowDuration_1;
        private long cellTelemetryPowerWindowDuration_2;
        private long cellTelemetryPowerWindowDuration_3;
        private long cellTelemetryPowerWindowDuration_4;

        /// <summary>
        /// Upload check for the time server group, ticked by edits to the address, port or time
        /// shift cells.
        /// </summary>
        private long cellTimeServerUpload;

        /// <summary>
        /// Time server address text, port number and UTC shift combo cells.
        /// </summary>
        private long cellTimeServerURL;
        private long cellTimeServerPort;
        private long cellTimeServerTimeShift;

        /// <summary>
        /// Telemetry header that the grid reads from and writes to. It stays null until the
        /// two-argument CreateTelemetryParametersList stores one, so every other method needs that
        /// call first.
        /// </summary>
        private GCRTelemetryHeader telemetryHeader = null;

        /// <summary>
        /// Only stores the references. The grid stays empty and the telemetry header stays unset
        /// until CreateTelemetryParametersList is called with a header.
        /// </summary>
        public TelemetryConfig(Form1 parent,ref ListViewEx configListView, ref ValbeLia configHeader)
        {
            listViewExTelemetryConfig = configListView;
            parentForm = parent;
            header = configHeader;
        }

        /// <summary>
        /// Rebuilds the grid from the headers stored by the last two-argument call. Before any such
        /// call the telemetry header is still null.
        /// </summary>
        public void CreateTelemetryParametersList()
        {
            CreateTelemetryParametersList(header, telemetryHeader);
        }

        /// <summary>
        /// Stores both headers and rebuilds the whole grid from them, replacing all cell
        /// references. It then applies the call mode masking, which needs those references to
        /// exist.
        /// </summary>
        public void CreateTelemetryParametersList(ValbeLia configHeader, GCRTelemetryHeader telemetryHeader)
        {

            header = configHeader;
            this.telemetryHeader = telemetryHeader;

            // Clears the existing items before rows are added again, so each rebuild starts from
            // an empty item list.
            listViewExTelemetryConfig.ClearAllItems();
            listViewExTelemetryConfig.GridLines = false;
            // Lays out one parameter label column followed by five value columns; later sub-items
            // are placed into these columns.
            listViewExTelemetryConfig.Columns.Add("Parameter", 150, HorizontalAlignment.Left);
            listViewExTelemetryConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewExTelemetryConfig.Columns.Add("Value", 150, HorizontalAlignment.Left);
            listViewExTelemetryConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewExTelemetryConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewExTelemetryConfig.Columns.Add("Value", 70, HorizontalAlignment.Left);

            // Cached from the configuration header on every rebuild.
            channelCount = header.GetLoggerHardwareChannelHeaderCount();

            // Row order in the grid follows this call order: SIM, APN, then the mode, file, power
            // window and time server groups.
            CreateSIMGroup();
            CreateAPNGroup();
            CreateTelemetryConfigModeGroup();

            // Masking must run after creation because it addresses cells by the references the
            // Create* methods just stored, and it uses the header's current call modes.
            UpdateCallMode1ItemStates();
            UpdateCallMode2ItemStates();
            
        }

        /// <summary>
        /// Adds the SIM section: a separator with an Upload check, then one telephone number cell
        /// loaded from the header, then a blank spacer row.
        /// </summary>
        private void CreateSIMGroup()
        {
            // Separator row labelled with the SIM text; spacer cells fill the remaining columns so
            // the Upload check lands to the right.
            ListViewItem winSeperator = listViewExTelemetryConfig.CreateListSeperatorItem(Words.GetText((int)textIndex.SIMNumber), 2);
            listViewExTelemetryConfig.CreateListSeperatorItemSpacers(ref winSeperator, 3);
            // Upload starts unticked on every rebuild, so a group is uploaded only after an edit
            // ticks it or the user ticks it.
            cellSIMUploadCheck = listViewExTelemetryConfig.CreateListSeperatorCheckItem(ref winSeperator, Words.GetText((int)textIndex.Upload), false, 1, "Check to upload these parameters");
            // Excluded from printing, so a printed grid shows parameters and not the upload
            // selection.
            listViewExTelemetryConfig.MakeCellPrintable(cellSIMUploadCheck, false);

            ListViewItem loggerSIMNumberItem = listViewExTelemetryConfig.CreateListItem(Words.GetTextPrompt((int)textIndex.SIMNumber));
            // Telephone number cell seeded with the header's current SIM string.
            cellSIMNumber = listViewExTelemetryConfig.CreateListTelNumberSubItem(ref loggerSIMNumberItem, telemetryHeader.GetLoggerSimNumberString(), 20, 4);
            // Empty row used only as a visual gap between groups.
            listViewExTelemetryConfig.CreateListItem("");

        }

        /// <summary>
        /// Adds the APN section. The three strings come back from one header call and each goes
        /// into its own editable text cell.
        /// </summary>
        private void CreateAPNGroup()
        {
            string strAPN;
            string strUsername;
            string strPassword;

            // Fills all three strings at once; they are written back together by
            // UpdateHeaderFromAPNGroup.
            telemetryHeader.GetAPNUsernamePasswordString(out strAPN, out strUsername, out strPassword);

            ListViewItem winSeperator = listViewExTelemetryConfig.CreateListSeperatorItem("APN", 2);
            listViewExTelemetryConfig.CreateListSeperatorItemSpacers(ref winSeperator, 3);
            cellAPNUploadCheck = listViewExTelemetryConfig.CreateListSeperatorCheckItem(ref winSeperator, Words.GetText((int)textIndex.Upload), false, 1, "Check to upload these parameters");
            listViewExTelemetryConfig.MakeCellPrintable(cellAPNUploadCheck, false);

            ListViewItem apnItem = listViewExTelemetryConfig.CreateListItem("APN:");
            // APN, username and password cells use the same edit width; the password is shown as
            // plain cell text.
            cellAPN = listViewExTelemetryConfig.CreateListEditSubItem(ref apnItem, strAPN, 50, 4);

            ListViewItem apnUsernameItem = listViewExTelemetryConfig.CreateListItem(Words.GetTextPrompt((int)textIndex.Username));
            cellAPNUsername = listViewExTelemetryConfig.CreateListEditSubItem(ref apnUsernameItem, strUsername, 50, 4);

            ListViewItem apnPasswordItem = listViewExTelemetryConfig.CreateListItem(Words.GetTextPrompt((int)textIndex.Password));
            cellAPNPassword = listViewExTelemetryConfig.CreateListEditSubItem(ref apnPasswordItem, strPassword, 50, 4);

            // Blank spacer row after the APN group.
            listViewExTelemetryConfig.CreateListItem("");

        }
        /// <summary>
        /// Builds both configuration modes, both call-in file lists, four power windows and the
        /// time server group. The label and value arrays are shared by both modes, so a change to
        /// one list affects both identically. Every combo pairs a label array with a value array by
        /// index, so the two arrays in each pair must keep the same length and order.
        /// </summary>
        private void CreateTelemetryConfigModeGroup()
        {
            // Connection type labels paired by index with 0 to 5; the first label is localised
            // text and the rest are fixed strings.
            string[] packetEncodingStrings = {Words.GetText((int)textIndex.None),
                                          "SMS",
                                          "FTP.xml", 
                                          "FTP.bin", 
                                          "CDG",
                                          "CSV" };


            // Choosing "FTP.bin" (index 3) stores 3, because label and value share an index.
            int[] packetEncodingValues = { 0, 1, 2, 3, 4, 5};

            // Call address choices; FTP 1 stores 0 and FTP 2 stores 1.
            string[] callModeStrings = {"FTP 1",
                                          "FTP 2"          };

            // Call address values read back with a ushort cast in
            // UpdateGCRHeaderFromTelemetryList.
            int[] callModeValues = { 0, 1 };

            // Call mode labels are not in value order: None stores 0, the call frequency label
            // stores 2 and the call times label stores 1.
            string[] callPeriodStrings = {Words.GetText((int)textIndex.None),
                                          Words.GetText((int)textIndex.CallFrequency),
                                          Words.GetText((int)textIndex.CallTimes)  };

            // The initial selection is found by the header's stored value, not by list position,
            // so stored 1 selects the third label.
            int[] callPeriodValues = { 0, 2, 1 };

            // Twelve frequency labels paired by index with the twelve values below.
            string[] callFrequencyStrings = {Words.GetTextD((int)textIndex.dMinutes, 15), 
                                          Words.GetTextD((int)textIndex.dMinutes, 30), 
                                          Words.GetTextD((int)textIndex.dHour, 1), 
                                          Words.GetTextD((int)textIndex.dHours, 2), 
                                          Words.GetTextD((int)textIndex.dHours, 4), 
                                          Words.GetTextD((int)textIndex.dHours, 6), 
                                          Words.GetTextD((int)textIndex.dHours, 12),
                                          Words.GetTextD((int)textIndex.dDay, 1),
                                          Words.GetTextD((int)textIndex.dDays, 2),
                                          Words.GetTextD((int)textIndex.dDays, 3),
                                          Words.GetTextD((int)textIndex.dDays, 7),
                                          Words.GetTextD((int)textIndex.dDays, 30) };


            // Values paired by index with the twelve frequency labels above; selecting "1 hour"
            // (index 2) stores 65 and "1 day" (index 7) stores 129.
            int[] callFrequencyValues = { 15,
                                            30,
                                            65,
                                            66,
                                            68,
                                            70,
                                            76,
                                            129,
                                            130,
                                            131,
                                            135,
                                         158 };

            // Reused as out targets for every callout time and power window read below.
            byte hour, minute;
            ushort uintDur = 0;
            bool boolCheck;

            // Mode separator label is the localised mode text plus " 1"; mode 2 uses " 2".
            string tmpText1 = Words.GetText((int)textIndex.ConfigurationMode);
            tmpText1 += " 1";
            ListViewItem winSeperator1 = listViewExTelemetryConfig.CreateListSeperatorItem(tmpText1, 2);
            listViewExTelemetryConfig.CreateListSeperatorItemSpacers(ref winSeperator1, 3);
            // Upload check for mode 1, unticked on every rebuild like the other groups.
            cellTelemetryModeUpload1 = listViewExTelemetryConfig.CreateListSeperatorCheckItem(ref winSeperator1, 
                                                                                                Words.GetText((int)textIndex.Upload), 
                                                                                                false, 
                                                                                                1,
                                                                                                "Check to upload these parameters");
            listViewExTelemetryConfig.MakeCellPrintable(cellTelemetryModeUpload1, false);

            ListViewItem loggerCallOutTypeItem = listViewExTelemetryConfig.CreateListItem(Words.GetTextPrompt((int)textIndex.ConnectionType));
            // Combo preselected from the header's mode 1 connection type.
            cellTelemetryTypeCombo1 = listViewExTelemetryConfig.CreateListComboSubItem(ref loggerCallOutTypeItem,
                                                                                          packetEncodingStrings,
                                                                                          packetEncodingValues,
                                                                                          (int)telemetryHeader.GetCallOutModeType1(),
                                                                                          2);

            ListViewItem loggerCallOutAddressModeItem = listViewExTelemetryConfig.CreateListItem(Words.GetTextPrompt((int)textIndex.CallAddress));
            cellTelemetryAddressCombo1 = listViewExTelemetryConfig.CreateListComboSubItem(ref loggerCallOutAddressModeItem,
                                                                                              callModeStrings,
                                                                                              callModeValues,
                                                                                              (int)telemetryHeader.GetCalloutAddress1(),
                                                                                              2);

            ListViewItem loggerCallOutModeItem = listViewExTelemetryConfig.CreateListItem(Words.GetTextPrompt((int)textIndex.CallMode));
            cellTelemetryCallModeCombo1 = listViewExTelemetryConfig.CreateListComboSubItem(ref loggerCallOutModeItem,
                                                                                               callPeriodStrings,
                                                                                               callPeriodValues,
                                                                                               (int)telemetryHeader.GetCallOutModePeriod1(),
                                                                                               2);


            ListViewItem maxCalloutsItem = listViewExTelemetryConfig.CreateListItem(Words.GetTextPrompt((int)textIndex.MaxCalloutsPerDay));
            // Max callouts is shown as text and made read-only on the next line; it shows the
            // header value only.
            cellMaxCallouts1 = listViewExTelemetryConfig.CreateListEditSubItem(ref maxCalloutsItem, 
                                                                                   telemetryHeader.GetMaxCalloutsPerDay().ToString(), 
                                                                                   64, 
                                                                                   1);
            // Read-only, so this cell never raises an edit that would tick an Upload check.
            listViewExTelemetryConfig.MakeCellEditable(cellMaxCallouts1, false);

            ListViewItem loggerCallOutPeriodItem = listViewExTelemetryConfig.CreateListItem(Words.GetTextPrompt((int)textIndex.CallFrequency));
            // Frequency combo preselected from the header's stored mode 1 frequency value.
            cellTelemetryFrequencyCombo1 = listViewExTelemetryConfig.CreateListComboSubItem(ref loggerCallOutPeriodItem,
                                                                                                callFrequencyStrings,
                                                                                                callFrequencyValues,
                                                                                                (int)telemetryHeader.GetCalloutFrequency1(),
                                                                                                2);


            // Each callout time row holds a time cell and an Enabled check; the row label is the
            // call time text with its number 1 to 4.
            ListViewItem loggerCallOutTime_1_Item = listViewExTelemetryConfig.CreateListItem(Words.GetTextDPrompt((int)textIndex.CallTimed , 1));
            // Index 0 reads the first of the header's four mode 1 callout times; hour, minute and
            // enabled flag come back together.
            telemetryHeader.GetCalloutTime1(0,out hour,out minute,out boolCheck);
            // Minute is passed before hour, the same order GetCellTime later returns them.
            cellTelemetryCallout1_1 = listViewExTelemetryConfig.CreateListTimeSubItem(ref loggerCallOutTime_1_Item, -1, (int)minute, (int)hour);
            // Enabled check on the same row, initialised from the header flag.
            cellTelemetryCalloutCheck1_1 = listViewExTelemetryConfig.CreateListCheckItem(ref loggerCallOutTime_1_Item, Words.GetText((int)textIndex.Enabled), boolCheck);
            
            ListViewItem loggerCallOutTime_2_Item = listViewExTelemetryConfig.CreateListItem(Words.GetTextDPrompt((int)textIndex.CallTimed, 2));
            telemetryHeader.GetCalloutTime1(1, out hour, out minute, out boolCheck);
            cellTelemetryCallout1_2 = listViewExTelemetryConfig.CreateListTimeSubItem(ref loggerCallOutTime_2_Item, -1, (int)minute, (int)hour);
            cellTelemetryCalloutCheck1_2 = listViewExTelemetryConfig.CreateListCheckItem(ref loggerCallOutTime_2_Item, Words.GetText((int)textIndex.Enabled), boolCheck);

            ListViewItem loggerCallOutTime_3_Item = listViewExTelemetryConfig.CreateListItem(Words.GetTextDPrompt((int)textIndex.CallTimed, 3));
            telemetryHeader.GetCalloutTime1(2, out hour, out minute, out boolCheck);
            cellTelemetryCallout1_3 = listViewExTelemetryConfig.CreateListTimeSubItem(ref loggerCallOutTime_3_Item, -1, (int)minute, (int)hour);
            cellTelemetryCalloutCheck1_3 = listViewExTelemetryConfig.CreateListCheckItem(ref loggerCallOutTime_3_Item, Words.GetText((int)textIndex.Enabled), boolCheck);

            ListViewItem loggerCallOutTime_4_Item = listViewExTelemetryConfig.CreateListItem(Words.GetTextDPrompt((int)textIndex.CallTimed, 4));
            telemetryHeader.GetCalloutTime1(3, out hour, out minute, out boolCheck);
            cellTelemetryCallout1_4 = listViewExTelemetryConfig.CreateListTimeSubItem(ref loggerCallOutTime_4_Item, -1, (int)minute, (int)hour);
            cellTelemetryCalloutCheck1_4 = listViewExTelemetryConfig.CreateListCheckItem(ref loggerCallOutTime_4_Item, Words.GetText((int)textIndex.Enabled), boolCheck);

            listViewExTelemetryConfig.CreateListItem("");

            // Call-in files section for mode 1, with its own Upload check.
            tmpText1 = Words.GetText((int)textIndex.callInFiles);
            tmpText1 += " 1";
            ListViewItem winSeperatorFiles1 = listViewExTelemetryConfig.CreateListSeperatorItem(tmpText1, 2);
            listViewExTelemetryConfig.CreateListSeperatorItemSpacers(ref winSeperatorFiles1, 3);
            cellCallInFilesUpload1 = listViewExTelemetryConfig.CreateListSeperatorCheckItem(ref winSeperatorFiles1, Words.GetText((int)textIndex.Upload), false, 1, "Check to upload these parameters");
            listViewExTelemetryConfig.MakeCellPrintable(cellCallInFilesUpload1, false);

            // One check row per file in the location configuration; a count of zero gives an empty
            // array and no rows.
            cellCallInFilesCheck1 = new long[LocationConfigurationStore.LocationConfiguration.GetFileCount()];
            for (int i = 0; i < cellCallInFilesCheck1.Length; i++)
            {
                ListViewItem loggerCallInFileItem = listViewExTelemetryConfig.CreateListItem("");
                // The label shows i + 1, so file index 0 appears as file 1; the check state comes
                // from the header flag for index i.
                cellCallInFilesCheck1[i] = listViewExTelemetryConfig.CreateListCheckItem(ref loggerCallInFileItem, Words.GetTextD((int)textIndex.Filed, i + 1), telemetryHeader.GetFileCalloutEnabled1(i));
            }

            listViewExTelemetryConfig.CreateListItem("");

            // Mode 2 repeats the mode 1 rows using the mode 2 header getters and the same shared
            // label and value arrays.
            tmpText1 = Words.GetText((int)textIndex.ConfigurationMode);
            tmpText1 += " 2";
            ListViewItem winSeperator2 = listViewExTelemetryConfig.CreateListSeperatorItem(tmpText1, 2);
            listViewExTelemetryConfig.CreateListSeperatorItemSpacers(ref winSeperator2, 3);
            cellTelemetryModeUpload2 = listViewExTelemetryConfig.CreateListSeperatorCheckItem(ref winSeperator2, Words.GetText((int)textIndex.Upload), false, 1, "Check to upload these parameters");
            listViewExTelemetryConfig.MakeCellPrintable(cellTelemetryModeUpload2, false);

            ListViewItem loggerCallOut2TypeItem = listViewExTelemetryConfig.CreateListItem(Words.GetTextPrompt((int)textIndex.ConnectionType));
            // Connection type combo for mode 2, preselected from the mode 2 header value.
            cellTelemetryTypeCombo2 = listViewExTelemetryConfig.CreateListComboSubItem(ref loggerCallOut2TypeItem, packetEncodingStrings, packetEncodingValues, (int)telemetryHeader.GetCallOutModeType2(), 2);

            ListViewItem loggerCallOutAddress2ModeItem = listViewExTelemetryConfig.CreateListItem(Words.GetTextPrompt((int)textIndex.CallAddress));
            cellTelemetryAddressCombo2 = listViewExTelemetryConfig.CreateListComboSubItem(ref loggerCallOutAddress2ModeItem,
                                                                                              callModeStrings,
                                                                                              callModeValues,
                                                                                              (int)telemetryHeader.GetCalloutAddress2(),
                                                                                              2);

            ListViewItem logger2CallOutModeItem = listViewExTelemetryConfig.CreateListItem(Words.GetTextPrompt((int)textIndex.CallMode));
            cellTelemetryCallModeCombo2 = listViewExTelemetryConfig.CreateListComboSubItem(ref logger2CallOutModeItem,
                                                                                               callPeriodStrings,
                                                                                               callPeriodValues,
                                                                                               (int)telemetryHeader.GetCallOutModePeriod2(),
                                                                                               2);

            ListViewItem maxCallouts2Item = listViewExTelemetryConfig.CreateListItem(Words.GetTextPrompt((int)textIndex.MaxCalloutsPerDay));
            // Shows the same GetMaxCalloutsPerDay value as mode 1, since the header exposes one
            // figure for both.
            cellMaxCallouts2 = listViewExTelemetryConfig.CreateListEditSubItem(ref maxCallouts2Item, 
                                                                                   telemetryHeader.GetMaxCalloutsPerDay().ToString(), 
                                                                                   64, 
                                                                                   1);
            listViewExTelemetryConfig.MakeCellEditable(cellMaxCallouts2, false);

            ListViewItem logger2CallOutPeriod2Item = listViewExTelemetryConfig.CreateListItem(Words.GetTextPrompt((int)textIndex.CallFrequency));
            cellTelemetryFrequencyCombo2 = listViewExTelemetryConfig.CreateListComboSubItem(ref logger2CallOutPeriod2Item,
                                                                                                callFrequencyStrings,
                                                                                                callFrequencyValues,
                                                                                                (int)telemetryHeader.GetCalloutFrequency2(),
                                                                                                2);

            ListViewItem logger2CallOutTime_1_Item = listViewExTelemetryConfig.CreateListItem(Words.GetTextDPrompt((int)textIndex.CallTimed, 1));
            // Reads the header's mode 2 callout times with indices 0 to 3, in the same way as mode
            // 1.
            telemetryHeader.GetCalloutTime2(0, out hour, out minute, out boolCheck);
            cellTelemetryCallout2_1 = listViewExTelemetryConfig.CreateListTimeSubItem(ref logger2CallOutTime_1_Item, -1, (int)minute, (int)hour);
            cellTelemetryCalloutCheck2_1 = listViewExTelemetryConfig.CreateListCheckItem(ref logger2CallOutTime_1_Item, Words.GetText((int)textIndex.Enabled), boolCheck);

            ListViewItem logger2CallOutTime_2_Item = listViewExTelemetryConfig.CreateListItem(Words.GetTextDPrompt((int)textIndex.CallTimed, 2));
            telemetryHeader.GetCalloutTime2(1, out hour, out minute, out boolCheck);
            cellTelemetryCallout2_2 = listViewExTelemetryConfig.CreateListTimeSubItem(ref logger2CallOutTime_2_Item, -1, (int)minute, (int)hour);
            cellTelemetryCalloutCheck2_2 = listViewExTelemetryConfig.CreateListCheckItem(ref logger2CallOutTime_2_Item, Words.GetText((int)textIndex.Enabled), boolCheck);

            ListViewItem logger2CallOutTime_3_Item = listViewExTelemetryConfig.CreateListItem(Words.GetTextDPrompt((int)textIndex.CallTimed, 3));
            telemetryHeader.GetCalloutTime2(2, out hour, out minute, out boolCheck);
            cellTelemetryCallout2_3 = listViewExTelemetryConfig.CreateListTimeSubItem(ref logger2CallOutTime_3_Item, -1, (int)minute, (int)hour);
            cellTelemetryCalloutCheck2_3 = listViewExTelemetryConfig.CreateListCheckItem(ref logger2CallOutTime_3_Item, Words.GetText((int)textIndex.Enabled), boolCheck);

            ListViewItem logger2CallOutTime_4_Item = listViewExTelemetryConfig.CreateListItem(Words.GetTextDPrompt((int)textIndex.CallTimed, 4));
            telemetryHeader.GetCalloutTime2(3, out hour, out minute, out boolCheck);
            cellTelemetryCallout2_4 = listViewExTelemetryConfig.CreateListTimeSubItem(ref logger2CallOutTime_4_Item, -1, (int)minute, (int)hour);
            cellTelemetryCalloutCheck2_4 = listViewExTelemetryConfig.CreateListCheckItem(ref logger2CallOutTime_4_Item, Words.GetText((int)textIndex.Enabled), boolCheck);

            listViewExTelemetryConfig.CreateListItem("");

            // Call-in files section for mode 2, built the same way as mode 1's.
            tmpText1 = Words.GetText((int)textIndex.callInFiles);
            tmpText1 += " 2";
            ListViewItem winSeperatorFiles2 = listViewExTelemetryConfig.CreateListSeperatorItem(tmpText1, 2);
            listViewExTelemetryConfig.CreateListSeperatorItemSpacers(ref winSeperatorFiles2, 3);
            cellCallInFilesUpload2 = listViewExTelemetryConfig.CreateListSeperatorCheckItem(ref winSeperatorFiles2, 
                                                                                                Words.GetText((int)textIndex.Upload), 
                                                                                                false, 
                                                                                                1,
                                                                                                "Check to upload these parameters");
            listViewExTelemetryConfig.MakeCellPrintable(cellCallInFilesUpload2, false);

            // Sized from the file count again, so both file arrays have equal length.
            cellCallInFilesCheck2 = new long[LocationConfigurationStore.LocationConfiguration.GetFileCount()];
            for (int i = 0; i < cellCallInFilesCheck2.Length; i++)
            {
                ListViewItem loggerCallInFile2Item = listViewExTelemetryConfig.CreateListItem("");
                cellCallInFilesCheck2[i] = listViewExTelemetryConfig.CreateListCheckItem(ref loggerCallInFile2Item, Words.GetTextD((int)textIndex.Filed, i + 1), telemetryHeader.GetFileCalloutEnabled2(i));
            }

            listViewExTelemetryConfig.CreateListItem("");

            //power windows
            string[] windowDurationStrings = {   Words.GetText((int)textIndex.None),
                                          Words.GetTextD((int)textIndex.dMinutes, 5), 
                                          Words.GetTextD((int)textIndex.dMinutes, 10), 
                                          Words.GetTextD((int)textIndex.dMinutes, 15), 
                                          Words.GetTextD((int)textIndex.dMinutes, 30), 
                                          Words.GetTextD((int)textIndex.dMinutes, 45), 
                                          Words.GetTextD((int)textIndex.dHour, 1), 
                                          Words.GetTextD((int)textIndex.dHours, 2), 
                                          Words.GetTextD((int)textIndex.dHours, 3),
                                          Words.GetTextD((int)textIndex.dHours, 4),
                                          Words.GetTextD((int)textIndex.dHours, 5),
                                          Words.GetTextD((int)textIndex.dHours, 6),
                                          Words.GetTextD((int)textIndex.dHours, 7),
                                          Words.GetTextD((int)textIndex.dHours, 8),
                                          Words.GetTextD((int)textIndex.dHours, 9),
                                          Words.GetTextD((int)textIndex.dHours, 10),
                                          Words.GetTextD((int)textIndex.dHours, 11),
                                         Words.GetTextD((int)textIndex.dHours, 12) };


            // Eighteen duration values in minutes, paired by index with the labels above; "2
            // hours" stores 120 and "None" stores 0.
            int[] windowDurationValues = {0,
                                            5,
                                            10,
                                            15,
                                            30,
                                            45,
                                            60,
                                            120,
                                            180,
                                            240,
                                            300,
                                            360,
                                            420,
                                            480,
                                            540,
                                            600,
                                            660,
                                         720 };

            // Power windows section; one Upload check covers all four windows.
            ListViewItem winSeperator3 = listViewExTelemetryConfig.CreateListSeperatorItem(Words.GetText((int)textIndex.PowerWindows), 2);
            listViewExTelemetryConfig.CreateListSeperatorItemSpacers(ref winSeperator3, 3);
            cellPowerWindowsUpload = listViewExTelemetryConfig.CreateListSeperatorCheckItem(ref winSeperator3, Words.GetText((int)textIndex.Upload), false, 1, "Check to upload these parameters");
            listViewExTelemetryConfig.MakeCellPrintable(cellPowerWindowsUpload, false);

            ListViewItem tempPowerWindow_1 = listViewExTelemetryConfig.CreateListItem(Words.GetTextDPrompt((int)textIndex.PowerWindowd, 1));
            // Index 0 to 3 selects the window; the duration comes back as a ushort in minutes.
            telemetryHeader.GetPowerWindow(0, out hour, out minute, out uintDur);
            // Hour and minute are bytes here and widen to int without casts; minute again comes
            // before hour.
            cellTelemetryPowerWindow_1 = listViewExTelemetryConfig.CreateListTimeSubItem(ref tempPowerWindow_1, -1, minute, hour);
            // Plain "Duration" label cell; it holds no reference and is never read back.
            listViewExTelemetryConfig.CreateListSubItem(ref tempPowerWindow_1, Words.GetTextPrompt((int)textIndex.Duration), 1);
            // Duration combo preselected by the stored minute value.
            cellTelemetryPowerWindowDuration_1 = listViewExTelemetryConfig.CreateListComboSubItem(ref tempPowerWindow_1,
                                                                                                        windowDurationStrings,
                                                                                                        windowDurationValues,
                                                                                                        uintDur,
                                                                                                        2);


            // Window 2 follows the same pattern with header index 1.
            ListViewItem tempPowerWindow_2 = listViewExTelemetryConfig.CreateListItem(Words.GetTextDPrompt((int)textIndex.PowerWindowd, 2));
            telemetryHeader.GetPowerWindow(1, out hour, out minute, out uintDur);
            cellTelemetryPowerWindow_2 = listViewExTelemetryConfig.CreateListTimeSubItem(ref tempPowerWindow_2, -1, minute, hour);
            listViewExTelemetryConfig.CreateListSubItem(ref tempPowerWindow_2, Words.GetTextPrompt((int)textIndex.Duration), 1);
            cellTelemetryPowerWindowDuration_2 = listViewExTelemetryConfig.CreateListComboSubItem(ref tempPowerWindow_2,
                                                                                                        windowDurationStrings,
                                                                                                        windowDurationValues,
                                                                                                        uintDur,
                                                                                                        2);

            // Window 3 uses header index 2.
            ListViewItem tempPowerWindow_3 = listViewExTelemetryConfig.CreateListItem(Words.GetTextDPrompt((int)textIndex.PowerWindowd, 3));
            telemetryHeader.GetPowerWindow(2, out hour, out minute, out uintDur);
            cellTelemetryPowerWindow_3 = listViewExTelemetryConfig.CreateListTimeSubItem(ref tempPowerWindow_3, -1, minute, hour);
            listViewExTelemetryConfig.CreateListSubItem(ref tempPowerWindow_3, Words.GetTextPrompt((int)textIndex.Duration), 1);
            cellTelemetryPowerWindowDuration_3 = listViewExTelemetryConfig.CreateListComboSubItem(ref tempPowerWindow_3,
                                                                                                        windowDurationStrings,
                                                                                                        windowDurationValues,
                                                                                                        uintDur,
                                                                                                        2);

            // Window 4 uses header index 3.
            ListViewItem tempPowerWindow_4 = listViewExTelemetryConfig.CreateListItem(Words.GetTextDPrompt((int)textIndex.PowerWindowd, 4));
            telemetryHeader.GetPowerWindow(3, out hour, out minute, out uintDur);
            cellTelemetryPowerWindow_4 = listViewExTelemetryConfig.CreateListTimeSubItem(ref tempPowerWindow_4, -1, minute, hour);
            listViewExTelemetryConfig.CreateListSubItem(ref tempPowerWindow_4, Words.GetTextPrompt((int)textIndex.Duration), 1);
            cellTelemetryPowerWindowDuration_4 = listViewExTelemetryConfig.CreateListComboSubItem(ref tempPowerWindow_4,
                                                                                                        windowDurationStrings,
                                                                                                        windowDurationValues,
                                                                                                        uintDur,
                                                                                                        2);

            listViewExTelemetryConfig.CreateListItem("");

            // Time server section with address, port and UTC shift rows.
            ListViewItem winSeperator4 = listViewExTelemetryConfig.CreateListSeperatorItem(Words.GetText((int)textIndex.TimeServer), 2);
            listViewExTelemetryConfig.CreateListSeperatorItemSpacers(ref winSeperator4, 3);
            cellTimeServerUpload = listViewExTelemetryConfig.CreateListSeperatorCheckItem(ref winSeperator4, Words.GetText((int)textIndex.Upload), false, 1, "Check to upload these parameters");
            listViewExTelemetryConfig.MakeCellPrintable(cellTimeServerUpload, false);

            ListViewItem timeServerUrlSubItem = listViewExTelemetryConfig.CreateListItem(Words.GetTextPrompt((int)textIndex.Address));
            // Address edit cell seeded with the header's time server address string, limited to
            // 32.
            cellTimeServerURL = listViewExTelemetryConfig.CreateListEditSubItem(ref timeServerUrlSubItem, telemetryHeader.GetTimeServerIPAddress(), 32, 4);


            ListViewItem timeServerPortSubItem = listViewExTelemetryConfig.CreateListItem(Words.GetTextPrompt((int)textIndex.Port));
            // Numeric cell bounded 0 to 99999999 with an empty unit suffix.
            cellTimeServerPort = listViewExTelemetryConfig.CreateListNumericSubItem(ref timeServerPortSubItem, telemetryHeader.GetTimeServerPort(), 0, 99999999, "", 1);

            // 193 entries cover -1440 to +1440 minutes in 15-minute steps: 2880 / 15 + 1 = 193.
            string[] utcStrings = new string[193];
            int[] utcValues = new int[193];

            int ivalue = 0;
            // Builds signed "hh:mm" labels; itime -90 gives "-01:30", 0 gives "00:00" at index 96,
            // and 1440 gives "24:00" at index 192.
            for (int itime = -1440; itime <= 1440; itime = itime + 15)
            {
                utcValues[ivalue] = itime;
                utcStrings[ivalue] = "";
                int shiftMinutes = itime;
                // A negative shift is made positive for formatting, and its sign is kept as a
                // leading "-" prefix.
                if (shiftMinutes < 0)
                {
                    shiftMinutes = -shiftMinutes;
                    utcStrings[ivalue] = "-";
                }
                // Splits absolute minutes into hours and remainder; 135 gives 2 and 15, shown as
                // "02:15".
                int uncstring = shiftMinutes / 60;
                int unmstring = shiftMinutes % 60;
                utcStrings[ivalue] += uncstring.ToString("00");
                utcStrings[ivalue] += ":";
                utcStrings[ivalue] += unmstring.ToString("00");
                ivalue++;
            }
            ListViewItem timeServerShiftSubItem = listViewExTelemetryConfig.CreateListItem(Words.GetTextPrompt((int)textIndex.TimeShift));
            // Preselected by the header's signed shift in minutes; the chosen value is stored back
            // unchanged as an int.
            cellTimeServerTimeShift = listViewExTelemetryConfig.CreateListComboSubItem(ref timeServerShiftSubItem, utcStrings, utcValues, telemetryHeader.GetUTCTimeShiftMinutes(), 1);


            listViewExTelemetryConfig.CreateListItem("");

        }

        /// <summary>
        /// Handles a cell edit in the grid. The edited cell's reference is compared with each
        /// stored reference, and the owning group's Upload check is ticked. SIM edits and call mode
        /// changes are also written into the header at once. Needs the grid to have been built,
        /// because the file loops read the reference arrays.
        /// </summary>
        public void TelemetryConfigUserEvent(object sender, EventArgs e)
        {
            // Reference of the cell the user just changed; each test below compares against the
            // references stored at build time.
            long cellItemRefNumber = listViewExTelemetryConfig.GetUserEventCellItemReference();
            
            // A SIM edit both ticks Upload and writes the new number into the header immediately.
            if (cellItemRefNumber == cellSIMNumber)
            {
                listViewExTelemetryConfig.UpdateCellCheck(cellSIMUploadCheck, true);
                UpdateHeaderFromSIMGroup();
            }

            // APN text edits only tick Upload; the header gets these values when
            // UpdateGCRHeaderFromTelemetryList runs.
            if (cellItemRefNumber == cellAPN || cellItemRefNumber == cellAPNUsername || cellItemRefNumber == cellAPNPassword)
            {
                listViewExTelemetryConfig.UpdateCellCheck(cellAPNUploadCheck, true);
            }

            // Any mode 1 combo, time or Enabled check edit marks mode 1 for upload; the read-only
            // max callouts cell is not listed.
            if (cellItemRefNumber == cellTelemetryTypeCombo1 ||
                cellItemRefNumber == cellTelemetryAddressCombo1 ||
                cellItemRefNumber == cellTelemetryCallModeCombo1 ||
                cellItemRefNumber == cellTelemetryFrequencyCombo1 ||
                cellItemRefNumber == cellTelemetryCallout1_1 ||
                cellItemRefNumber == cellTelemetryCallout1_2 ||
                cellItemRefNumber == cellTelemetryCallout1_3 ||
                cellItemRefNumber == cellTelemetryCallout1_4 ||
                cellItemRefNumber == cellTelemetryCalloutCheck1_1 ||
                cellItemRefNumber == cellTelemetryCalloutCheck1_2 ||
                cellItemRefNumber == cellTelemetryCalloutCheck1_3 ||
                cellItemRefNumber == cellTelemetryCalloutCheck1_4)
            {
                listViewExTelemetryConfig.UpdateCellCheck(cellTelemetryModeUpload1, true);
            }

            // The same rule for mode 2's cells.
            if (cellItemRefNumber == cellTelemetryTypeCombo2 ||
                cellItemRefNumber == cellTelemetryAddressCombo2 ||
                cellItemRefNumber == cellTelemetryCallModeCombo2 ||
                cellItemRefNumber == cellTelemetryFrequencyCombo2 ||
                cellItemRefNumber == cellTelemetryCallout2_1 ||
                cellItemRefNumber == cellTelemetryCallout2_2 ||
                cellItemRefNumber == cellTelemetryCallout2_3 ||
                cellItemRefNumber == cellTelemetryCallout2_4 ||
                cellItemRefNumber == cellTelemetryCalloutCheck2_1 ||
                cellItemRefNumber == cellTelemetryCalloutCheck2_2 ||
                cellItemRefNumber == cellTelemetryCalloutCheck2_3 ||
                cellItemRefNumber == cellTelemetryCalloutCheck2_4)
            {
                listViewExTelemetryConfig.UpdateCellCheck(cellTelemetryModeUpload2, true);
            }

            // A call mode change is written to the header before the masks are refreshed, because
            // UpdateCallMode1ItemStates reads the mode from the header, not from the combo.
            if (cellItemRefNumber == cellTelemetryCallModeCombo1 && listViewExTelemetryConfig.GetUserEventComboSelection(out string tmpString, out int itemValue))
            {
                telemetryHeader.SetCallOutModePeriod1((byte)itemValue);
                UpdateCallMode1ItemStates();
            }

            // Mode 2 follows the same order; tmpString is reused from the mode 1 test.
            if (cellItemRefNumber == cellTelemetryCallModeCombo2 && listViewExTelemetryConfig.GetUserEventComboSelection(out tmpString, out int itemValue1))
            {
                telemetryHeader.SetCallOutModePeriod2((byte)itemValue1);
                UpdateCallMode2ItemStates();
            }

            // Any power window time or duration edit marks all four windows for upload.
            if (cellItemRefNumber == cellTelemetryPowerWindow_1 ||
                cellItemRefNumber == cellTelemetryPowerWindow_2 ||
                cellItemRefNumber == cellTelemetryPowerWindow_3 ||
                cellItemRefNumber == cellTelemetryPowerWindow_4 ||
                cellItemRefNumber == cellTelemetryPowerWindowDuration_1 ||
                cellItemRefNumber == cellTelemetryPowerWindowDuration_2 ||
                cellItemRefNumber == cellTelemetryPowerWindowDuration_3 ||
                cellItemRefNumber == cellTelemetryPowerWindowDuration_4)
            {
                listViewExTelemetryConfig.UpdateCellCheck(cellPowerWindowsUpload, true);
            }


            // Address, port or time shift edits tick the time server Upload check.
            if (cellItemRefNumber == cellTimeServerURL ||
                cellItemRefNumber == cellTimeServerPort ||
                cellItemRefNumber == cellTimeServerTimeShift)
            {
                listViewExTelemetryConfig.UpdateCellCheck(cellTimeServerUpload, true);
            }

            // Compares against every file check of each mode; a match in mode 1 or mode 2 ticks
            // that mode's call-in files Upload.
            for (int i = 0; i < cellCallInFilesCheck1.Length; i++)
            {
                if (cellItemRefNumber == cellCallInFilesCheck1[i])
                {
                    listViewExTelemetryConfig.UpdateCellCheck(cellCallInFilesUpload1, true);
                }
            }

            for (int i = 0; i < cellCallInFilesCheck2.Length; i++)
            {
                if (cellItemRefNumber == cellCallInFilesCheck2[i])
                {
                    listViewExTelemetryConfig.UpdateCellCheck(cellCallInFilesUpload2, true);
                }
            }
        }

        /// <summary>
        /// Copies every editable cell into the telemetry header, whether or not its group is ticked
        /// for upload. DoGCRTelemetryUpload builds its records from the header, so this must run
        /// first for edits to be sent.
        /// </summary>
        public void UpdateGCRHeaderFromTelemetryList()
        {
            // SIM and APN text are copied through the same helpers the event handler and callers
            // use.
            UpdateHeaderFromSIMGroup();
            UpdateHeaderFromAPNGroup();

            //setup new callout mode
            listViewExTelemetryConfig.GetCellComboText(cellTelemetryTypeCombo1, out string comboString, out int comboValue);
            // The combo's paired integer, not its label, is stored, cast to the byte width the
            // setter takes.
            telemetryHeader.SetCallOutModeType1((byte)comboValue);

            listViewExTelemetryConfig.GetCellComboText(cellTelemetryTypeCombo2, out comboString, out comboValue);
            telemetryHeader.SetCallOutModeType2((byte)comboValue);
            
            listViewExTelemetryConfig.GetCellComboText( cellTelemetryAddressCombo1, out comboString, out comboValue);
            // Call address values 0 or 1 are passed as ushort.
            telemetryHeader.SetCalloutAddress1((ushort)comboValue);
            
            listViewExTelemetryConfig.GetCellComboText(cellTelemetryAddressCombo2, out comboString, out comboValue);
            telemetryHeader.SetCalloutAddress2((ushort)comboValue);

            listViewExTelemetryConfig.GetCellComboText(cellTelemetryCallModeCombo1, out comboString, out comboValue);
            // Call mode is written again here from the combo, matching what the event handler
            // wrote when it changed.
            telemetryHeader.SetCallOutModePeriod1((byte)comboValue);

            listViewExTelemetryConfig.GetCellComboText(cellTelemetryCallModeCombo2, out comboString, out comboValue);
            telemetryHeader.SetCallOutModePeriod2((byte)comboValue);

            listViewExTelemetryConfig.GetCellComboText(cellTelemetryFrequencyCombo1, out comboString, out comboValue);
            // Frequency values up to 158 fit the ushort setter.
            telemetryHeader.SetCalloutFrequency1((ushort)comboValue);

            listViewExTelemetryConfig.GetCellComboText(cellTelemetryFrequencyCombo2, out comboString, out comboValue);
            telemetryHeader.SetCalloutFrequency2((ushort)comboValue);

            // itemValue from the time cell is not used; only minute and hour go to the header.
            listViewExTelemetryConfig.GetCellTime(cellTelemetryCallout1_1, out int itemValue, out int minValue, out int hourValue);
            listViewExTelemetryConfig.GetCellCheck(cellTelemetryCalloutCheck1_1, out bool cellChecked);
            // The setter takes hour before minute, the reverse of the cell's out order, plus the
            // row's Enabled flag.
            telemetryHeader.SetCalloutTime1(0, (byte)hourValue, (byte)minValue, cellChecked);

            listViewExTelemetryConfig.GetCellTime(cellTelemetryCallout1_2,out itemValue, out minValue, out hourValue);
            listViewExTelemetryConfig.GetCellCheck(cellTelemetryCalloutCheck1_2, out cellChecked);
            telemetryHeader.SetCalloutTime1(1, (byte)hourValue, (byte)minValue, cellChecked);

            listViewExTelemetryConfig.GetCellTime(cellTelemetryCallout1_3,out itemValue, out minValue, out hourValue);
            listViewExTelemetryConfig.GetCellCheck(cellTelemetryCalloutCheck1_3, out cellChecked);
            telemetryHeader.SetCalloutTime1(2, (byte)hourValue, (byte)minValue, cellChecked);

            listViewExTelemetryConfig.GetCellTime(cellTelemetryCallout1_4, out itemValue, out minValue, out hourValue);
            listViewExTelemetryConfig.GetCellCheck(cellTelemetryCalloutCheck1_4, out cellChecked);
            telemetryHeader.SetCalloutTime1(3, (byte)hourValue, (byte)minValue, cellChecked);

            // Mode 2's four times and checks go to SetCalloutTime2 with the same indices.
            listViewExTelemetryConfig.GetCellTime(cellTelemetryCallout2_1, out itemValue, out minValue, out hourValue);
            listViewExTelemetryConfig.GetCellCheck(cellTelemetryCalloutCheck2_1, out cellChecked);
            telemetryHeader.SetCalloutTime2(0, (byte)hourValue, (byte)minValue, cellChecked);

            listViewExTelemetryConfig.GetCellTime(cellTelemetryCallout2_2, out itemValue, out minValue, out hourValue);
            listViewExTelemetryConfig.GetCellCheck(cellTelemetryCalloutCheck2_2, out cellChecked);
            telemetryHeader.SetCalloutTime2(1, (byte)hourValue, (byte)minValue, cellChecked);

            listViewExTelemetryConfig.GetCellTime(cellTelemetryCallout2_3, out itemValue, out minValue, out hourValue);
            listViewExTelemetryConfig.GetCellCheck(cellTelemetryCalloutCheck2_3, out cellChecked);
            telemetryHeader.SetCalloutTime2(2, (byte)hourValue, (byte)minValue, cellChecked);

            listViewExTelemetryConfig.GetCellTime(cellTelemetryCallout2_4, out itemValue, out minValue, out hourValue);
            listViewExTelemetryConfig.GetCellCheck(cellTelemetryCalloutCheck2_4, out cellChecked);
            telemetryHeader.SetCalloutTime2(3, (byte)hourValue, (byte)minValue, cellChecked);


            // Each power window pairs its time cell with its duration combo's minute value, for
            // indices 0 to 3.
            listViewExTelemetryConfig.GetCellTime(cellTelemetryPowerWindow_1, out itemValue, out minValue, out hourValue);
            listViewExTelemetryConfig.GetCellComboText(cellTelemetryPowerWindowDuration_1, out comboString, out comboValue);
            telemetryHeader.SetPowerWindow(0, (byte)hourValue, (byte)minValue, (ushort)comboValue);


            listViewExTelemetryConfig.GetCellTime(cellTelemetryPowerWindow_2, out itemValue, out minValue, out hourValue);
            listViewExTelemetryConfig.GetCellComboText(cellTelemetryPowerWindowDuration_2, out comboString, out comboValue);
            telemetryHeader.SetPowerWindow(1, (byte)hourValue, (byte)minValue, (ushort)comboValue);
            
            listViewExTelemetryConfig.GetCellTime(cellTelemetryPowerWindow_3, out itemValue, out minValue, out hourValue);
            listViewExTelemetryConfig.GetCellComboText(cellTelemetryPowerWindowDuration_3, out comboString, out comboValue);
            telemetryHeader.SetPowerWindow(2, (byte)hourValue, (byte)minValue, (ushort)comboValue);

            listViewExTelemetryConfig.GetCellTime(cellTelemetryPowerWindow_4, out itemValue, out minValue, out hourValue);
            listViewExTelemetryConfig.GetCellComboText(cellTelemetryPowerWindowDuration_4, out comboString, out comboValue);
            telemetryHeader.SetPowerWindow(3, (byte)hourValue, (byte)minValue, (ushort)comboValue);

            listViewExTelemetryConfig.GetCellComboText(cellTimeServerTimeShift, out comboString, out comboValue);
            // The shift stays a signed int, so negative offsets such as -90 are kept.
            telemetryHeader.SetUTCTimeShiftMinutes(comboValue);
            
            listViewExTelemetryConfig.GetCellText(cellTimeServerURL, out string strValue);
            // Time server address text is written as typed.
            telemetryHeader.SetTimeServerIPAddress(strValue);
             
            listViewExTelemetryConfig.GetCellNumber(cellTimeServerPort, out long longValue);
            // Numeric cell read as a long and passed through a ushort cast.
            telemetryHeader.SetTimeServerPort((ushort)longValue);

            // Clearing first means only files whose check is ticked now end up enabled; unticked
            // ones are not left over from earlier state.
            telemetryHeader.ClearFileCalloutEnabled1();
            for (int i = 0; i < cellCallInFilesCheck1.Length; i++)
            {
                listViewExTelemetryConfig.GetCellCheck(cellCallInFilesCheck1[i], out bool boolValue);
                if (boolValue)
                {
                    telemetryHeader.SetFileCalloutEnabled1(i);
                }
            }

            // Mode 2 file flags are cleared and rebuilt the same way.
            telemetryHeader.ClearFileCalloutEnabled2();
            for (int i = 0; i < cellCallInFilesCheck2.Length; i++)
            {
                listViewExTelemetryConfig.GetCellCheck(cellCallInFilesCheck2[i], out bool boolValue);
                if (boolValue)
                {
                    telemetryHeader.SetFileCalloutEnabled2(i);
                }
            }
        }

        /// <summary>
        /// Masks or unmasks mode 1 rows to suit the header's mode 1 call mode, then refreshes the
        /// grid. Called after build and after each call mode edit, so the header must already hold
        /// the chosen mode.
        /// </summary>
        public void UpdateCallMode1ItemStates()
        {
            // The mode and max callouts both come from the header; the displayed combo is not
            // consulted.
            byte callMode = telemetryHeader.GetCallOutModePeriod1();
            byte maxCalloutsPerDay = telemetryHeader.GetMaxCalloutsPerDay();

            // No default branch: a call mode matching none of the three cases leaves every mask as
            // it was.
            switch (callMode)
            {
                // Off masks max callouts, frequency, and all four time rows with their checks.
                case ((byte)gcrTelemetryHeader.CalloutPeriodMode.CALLOUT_MODE_OFF):
                    listViewExTelemetryConfig.MaskCell(cellMaxCallouts1, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryFrequencyCombo1, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCallout1_1, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCallout1_2, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCallout1_3, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCallout1_4, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck1_1, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck1_2, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck1_3, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck1_4, true);
                    break;
                // This case shows max callouts, hides frequency, and shows one time row per
                // allowed callout.
                case ((byte)gcrTelemetryHeader.CalloutPeriodMode.CALLOUT_MODE_HOUR):
                    listViewExTelemetryConfig.MaskCell(cellMaxCallouts1, false);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryFrequencyCombo1, true);
                    // Each row n is shown only if maxCalloutsPerDay >= n; with 2, rows 1 and 2
                    // show and rows 3 and 4 are masked; with 0, all four are masked.
                    if (maxCalloutsPerDay >= 1)
                    {
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCallout1_1, false);
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck1_1, false);  
                    }
                    else
                    {
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCallout1_1, true);
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck1_1, true);  
                    }

                    if (maxCalloutsPerDay >= 2)
                    {
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCallout1_2, false);
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck1_2, false);  
                    }
                    else
                    {
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCallout1_2, true);
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck1_2, true);  
                    }

                    if (maxCalloutsPerDay >= 3)
                    {
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCallout1_3, false);
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck1_3, false);  
                    }
                    else
                    {
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCallout1_3, true);
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck1_3, true);  
                    }

                    if (maxCalloutsPerDay >= 4)
                    {
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCallout1_4, false);
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck1_4, false);  
                    }
                    else
                    {
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCallout1_4, true);
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck1_4, true);  
                    }
         

                    break;
                // This case shows max callouts and frequency and masks all four time rows and
                // checks.
                case ((byte)gcrTelemetryHeader.CalloutPeriodMode.CALLOUT_MODE_DAY):
                    listViewExTelemetryConfig.MaskCell(cellMaxCallouts1, false);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryFrequencyCombo1, false);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCallout1_1, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCallout1_2, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCallout1_3, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCallout1_4, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck1_1, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck1_2, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck1_3, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck1_4, true);
                    break;
            }
            // Redraws so the new mask states appear at once.
            listViewExTelemetryConfig.Refresh();
        }

        /// <summary>
        /// Mode 2 counterpart of UpdateCallMode1ItemStates, reading the mode 2 period and masking
        /// the mode 2 cells the same way.
        /// </summary>
        public void UpdateCallMode2ItemStates()
        {
            byte callMode = telemetryHeader.GetCallOutModePeriod2();
            byte maxCalloutsPerDay = telemetryHeader.GetMaxCalloutsPerDay();

            switch (callMode)
            {
                case ((byte)gcrTelemetryHeader.CalloutPeriodMode.CALLOUT_MODE_OFF):
                    listViewExTelemetryConfig.MaskCell(cellMaxCallouts2, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryFrequencyCombo2, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCallout2_1, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCallout2_2, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCallout2_3, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCallout2_4, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck2_1, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck2_2, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck2_3, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck2_4, true);
                    break;
                case ((byte)gcrTelemetryHeader.CalloutPeriodMode.CALLOUT_MODE_HOUR):
                    listViewExTelemetryConfig.MaskCell(cellMaxCallouts2, false);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryFrequencyCombo2, true);
                    if (maxCalloutsPerDay >= 1)
                    {
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCallout2_1, false);
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck2_1, false);  
                    }
                    else
                    {
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCallout2_1, true);
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck2_1, true);  
                    }

                    if (maxCalloutsPerDay >= 2)
                    {
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCallout2_2, false);
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck2_2, false);  
                    }
                    else
                    {
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCallout2_2, true);
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck2_2, true);  
                    }

                    if (maxCalloutsPerDay >= 3)
                    {
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCallout2_3, false);
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck2_3, false);  
                    }
                    else
                    {
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCallout2_3, true);
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck2_3, true);  
                    }

                    if (maxCalloutsPerDay >= 4)
                    {
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCallout2_4, false);
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck2_4, false);  
                    }
                    else
                    {
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCallout2_4, true);
                        listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck2_4, true);  
                    }
         

                    break;
                case ((byte)gcrTelemetryHeader.CalloutPeriodMode.CALLOUT_MODE_DAY):
                    listViewExTelemetryConfig.MaskCell(cellMaxCallouts2, false);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryFrequencyCombo2, false);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCallout2_1, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCallout2_2, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCallout2_3, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCallout2_4, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck2_1, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck2_2, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck2_3, true);
                    listViewExTelemetryConfig.MaskCell(cellTelemetryCalloutCheck2_4, true);
                    break;
            }
            listViewExTelemetryConfig.Refresh();
        }
        /// <summary>
        /// Writes the SIM cell's text into the header; called on each SIM edit and from
        /// UpdateGCRHeaderFromTelemetryList.
        /// </summary>
        public void UpdateHeaderFromSIMGroup()
        {
            listViewExTelemetryConfig.GetCellText(cellSIMNumber, out string strValue);
            telemetryHeader.SetLoggerSimNumberString(strValue);
        }

        /// <summary>
        /// Reads all three APN cells and sets them in one header call, so the three are always
        /// written together.
        /// </summary>
        public void UpdateHeaderFromAPNGroup()
        {
            listViewExTelemetryConfig.GetCellText(cellAPN, out string apnString);
            listViewExTelemetryConfig.GetCellText(cellAPNUsername, out string usernameString);
            listViewExTelemetryConfig.GetCellText(cellAPNPassword, out string passwordString);

            telemetryHeader.SetAPNUsernamePasswordString(apnString, usernameString, passwordString);
        }
        /// <summary>
        /// Builds one upload buffer from the header, holding only the ticked groups plus the FTP
        /// address and path records chosen by the flags. Records are appended in a fixed order, the
        /// end-of-parameters record always closes the list, and a checksum is carried through every
        /// append. With validateOnly the buffer is built but not sent. It always returns true.
        /// </summary>
        public bool DoGCRTelemetryUpload(uploadTypes uploadType, string telNumber, bool uploadFTP1, bool uploadFTP2, bool validateOnly)
        {
            // The encode flag is true for every upload type except gprsftp.
            GCRUploadCommandStringBuilder commandStringBuilder = new GCRUploadCommandStringBuilder((uploadType != uploadTypes.gprsftp)); //set xml encode option

            byte[] uploadData;
            int length;
            int paramCheckSum = 0;

            // Starts the buffer with a 2500 size argument and returns the running length that
            // every append advances.
            length = commandStringBuilder.InitGCRUploadString(out uploadData, 2500);

            int uploadCheckSum;

            // Each group checks its Upload cell and, if ticked, appends the header's record.
            // paramCheckSum and length are passed by ref so they accumulate across appends.
            listViewExTelemetryConfig.GetCellCheck(cellSIMUploadCheck, out bool Checked);
            if (Checked)
            {
                telemetryHeader.CreateUploadSimNumberByteArray(out byte[] uploadByteArray);
                commandStringBuilder.UpdateGCRUploadString(uploadData, ref length, uploadByteArray, uploadByteArray.Length, ref paramCheckSum);
            }

            listViewExTelemetryConfig.GetCellCheck(cellAPNUploadCheck, out Checked);
            if (Checked)
            {
                telemetryHeader.CreateUploadAPNByteArray(out byte[] uploadByteArray);
                commandStringBuilder.UpdateGCRUploadString(uploadData, ref length, uploadByteArray, uploadByteArray.Length, ref paramCheckSum);
            }

            // FTP 1 address and path records depend only on the uploadFTP1 argument, not on any
            // Upload check in the grid.
            if (uploadFTP1)
            {
                telemetryHeader.CreateUploadAddressByteArray(out byte[] addressUploadByteArray, 0);
                commandStringBuilder.UpdateGCRUploadString(uploadData, ref length, addressUploadByteArray, addressUploadByteArray.Length, ref paramCheckSum);

                telemetryHeader.CreateUploadPathByteArray(out byte[] pathUploadByteArray, 0);
                commandStringBuilder.UpdateGCRUploadString(uploadData, ref length, pathUploadByteArray, pathUploadByteArray.Length, ref paramCheckSum);
            }

            if (uploadFTP2)
            {
                telemetryHeader.CreateUploadAddressByteArray(out byte[] addressUploadByteArray, 1);
                commandStringBuilder.UpdateGCRUploadString(uploadData, ref length, addressUploadByteArray, addressUploadByteArray.Length, ref paramCheckSum);

                telemetryHeader.CreateUploadPathByteArray(out byte[] pathUploadByteArray, 1);
                commandStringBuilder.UpdateGCRUploadString(uploadData, ref length, pathUploadByteArray, pathUploadByteArray.Length, ref paramCheckSum);
            }


            // Callout records use index 0 for mode 1 and index 1 for mode 2.
            listViewExTelemetryConfig.GetCellCheck(cellTelemetryModeUpload1, out bool cellChecked);
            if (cellChecked)
            {
                telemetryHeader.CreateUploadCallOutByteArray(out byte[] uploadByteArray, 0);
                commandStringBuilder.UpdateGCRUploadString(uploadData, ref length, uploadByteArray, uploadByteArray.Length, ref paramCheckSum);
            }

            listViewExTelemetryConfig.GetCellCheck(cellTelemetryModeUpload2, out cellChecked);
            if (cellChecked)
            {
                telemetryHeader.CreateUploadCallOutByteArray(out byte[] uploadByteArray, 1);
                commandStringBuilder.UpdateGCRUploadString(uploadData, ref length, uploadByteArray, uploadByteArray.Length, ref paramCheckSum);
            }

            // All four power window records, indices 0 to 3, are appended in order under the
            // single Upload check.
            listViewExTelemetryConfig.GetCellCheck(cellPowerWindowsUpload, out cellChecked);
            if (cellChecked)
            {
                telemetryHeader.CreateUploadPowerWindowsByteArray(out byte[] uploadByteArray, 0);
                commandStringBuilder.UpdateGCRUploadString(uploadData, ref length, uploadByteArray, uploadByteArray.Length, ref paramCheckSum);
                telemetryHeader.CreateUploadPowerWindowsByteArray(out byte[] uploadByteArray2, 1);
                commandStringBuilder.UpdateGCRUploadString(uploadData, ref length, uploadByteArray2, uploadByteArray2.Length, ref paramCheckSum);
                telemetryHeader.CreateUploadPowerWindowsByteArray(out byte[] uploadByteArray3, 2);
                commandStringBuilder.UpdateGCRUploadString(uploadData, ref length, uploadByteArray3, uploadByteArray3.Length, ref paramCheckSum);
                telemetryHeader.CreateUploadPowerWindowsByteArray(out byte[] uploadByteArray4, 3);
                commandStringBuilder.UpdateGCRUploadString(uploadData, ref length, uploadByteArray4, uploadByteArray4.Length, ref paramCheckSum);
            }

            // Time server record is appended when its check is ticked.
            listViewExTelemetryConfig.GetCellCheck(cellTimeServerUpload, out cellChecked);
            if (cellChecked)
            {
                telemetryHeader.CreateUploadTimeServerByteArray(out byte[] uploadByteArray);
                commandStringBuilder.UpdateGCRUploadString(uploadData, ref length, uploadByteArray, uploadByteArray.Length, ref paramCheckSum);
            }

            // Call-in file flag records use index 0 for mode 1 and 1 for mode 2.
            listViewExTelemetryConfig.GetCellCheck(cellCallInFilesUpload1, out cellChecked);
            if (cellChecked)
            {
                telemetryHeader.CreateUploadEnabledCallFilesByteArray(out byte[] uploadByteArray, 0);
                commandStringBuilder.UpdateGCRUploadString(uploadData, ref length, uploadByteArray, uploadByteArray.Length, ref paramCheckSum);
            }

            listViewExTelemetryConfig.GetCellCheck(cellCallInFilesUpload2, out cellChecked);
            if (cellChecked)
            {
                telemetryHeader.CreateUploadEnabledCallFilesByteArray(out byte[] uploadByteArray, 1);
                commandStringBuilder.UpdateGCRUploadString(uploadData, ref length, uploadByteArray, uploadByteArray.Length, ref paramCheckSum);
            }

            //flush header
            header.CreateUploadEndOfParametersFileByteArray(out byte[] endOfParamUploadArray);
            // The end-of-parameters record comes from the configuration header and is appended
            // even when no group is ticked.
            commandStringBuilder.UpdateGCRUploadString(uploadData, ref length, endOfParamUploadArray, endOfParamUploadArray.Length, ref paramCheckSum);

            // Closes the buffer over bytes 0 to length using the accumulated parameter checksum
            // and returns uploadCheckSum, which is used by both send paths below.
            commandStringBuilder.TerminateGCRUploadString((byte)0, (byte)2, uploadData, 0, length, paramCheckSum, out uploadCheckSum);

            // validateOnly stops here, after the whole buffer has been built.
            if (!validateOnly)
            {
                if (uploadType == uploadTypes.gprsftp)
                {
                    // The GPRS FTP path writes the buffer to a file under the first database path,
                    // keyed by telNumber and the 'T' marker, then has the parent form refresh its
                    // location header.
                    commandStringBuilder.WriteUploadStringToGPRSFTPFile(Configuration.GetInstance().GetConfiguration().Database1.databasePath, telNumber, 'T', uploadData, uploadCheckSum);
                    //update the logger telemetry header to reflect the upload parameters
                    parentForm.UpdateLocationTelemetryHeaderFromUploadModifyHeader();
                }
                else
                {
                    // The other path sends a telemetry config upload command for a gcr2500 logger
                    // on the serial port type.
                    CommsStateMachine.commsCommandStruct newCommand = new CommsStateMachine.commsCommandStruct();
                    newCommand.command = CommsStateMachine.commsCommands.TELEMETRY_CONFIG_UPLOAD;
                    newCommand.loggerType = CommsStateMachine.loggerTypes.gcr2500;
                    newCommand.telNumber = telNumber;
                    newCommand.portType = Configuration.portType.glowSerial;

                    FormComms formComms = new FormComms(newCommand, uploadData, uploadCheckSum);
                    // The comms dialog is modal; only an OK result passes the dialog to the parent
                    // form to show the returned headers.
                    if (formComms.ShowDialog() == DialogResult.OK)
                    {
                        //pass the created loggerheader to the main window
                        parentForm.DisplayDownloadedHeaders(ref formComms);
                    }
                }
            }
            // Returned on every path, including validateOnly and a cancelled dialog.
            return true;
        }
    }
}
