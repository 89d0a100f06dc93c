/*
 * Builds the status section of a logger configuration editor in a shared ListViewEx from a
 * ValbeLia header, and later writes the edited cells back for upload.
 * CreateSYBEVANLoggerParametersListStatus clears the list and adds the logger type, diagnostics,
 * battery 1, battery 2 and hardware channel groups in that order, saving handles of the editable
 * cells in fields. DoSYBEVANStatusUpload copies those cells back into the header and packs header
 * segments into an upload buffer. For non-FTP uploads that are not validation-only, it then sends
 * a modem config-file upload through a FormComms dialog. Scaled fields are divided for display and
 * multiplied back on upload.
 */
using System;
using System.Windows.Forms;
using CustomListView;
using valbeLia;
using ConfigurationStore;
using WordFiles;
using timeConvert;
using serialComms;

namespace cyviRel
{
    public class LoggerConfigStatus
    {
        /// <summary>
        /// List passed in by the caller; every group method appends its rows to it in turn.
        /// </summary>
        private CustomListView.ListViewEx listViewExStatusConfig;
        /// <summary>
        /// Header the list is filled from and written back into; each call to the overload that
        /// takes a header replaces it.
        /// </summary>
        private ValbeLia header;

        /// <summary>
        /// Number of hardware channel headers, read when the list is built and used as the row
        /// count of the hardware channels group.
        /// </summary>
        int channelCount;

        /// <summary>
        /// Supplies the telemetry headers checked in the diagnostics group, and shows the returned
        /// headers after a successful upload dialog.
        /// </summary>
        private Form1 parentForm;

        /// <summary>
        /// When true, the serial number, manufacture date and both batteries' threshold, capacity
        /// and date cells are editable; otherwise every cell is read-only.
        /// </summary>
        private bool isProductionMode;

        /// <summary>
        /// The cell handles below are set while the list is built and read back in
        /// UpdateSYBEVANHeaderFromStatusList, so the list must be built before any upload.
        /// </summary>
        private long cellSerialNumber;
        private long cellDOM;

        /// <summary>
        /// Battery handles are numbered 1 and 2 here, but the header's battery date calls use index
        /// 0 for battery 1 and 1 for battery 2.
        /// </summary>
        private long cellBattery1Date;
        private long cellBattery2Date;
        private long cellBattery1AmpHour;
        private long cellBattery2AmpHour;
        private long cellBattery1VoltageThreshold;
        private long cellBattery2VoltageThreshold;




        /// <summary>
        /// The ref parameters are only read, so the caller's variables are never reassigned; the
        /// fields keep the same list and header objects.
        /// </summary>
        public LoggerConfigStatus(Form1 parent, ref CustomListView.ListViewEx configListView, ref ValbeLia configHeader, bool productionMode)
        {
            listViewExStatusConfig = configListView;
            parentForm = parent;
            this.header = configHeader;
            this.isProductionMode = productionMode;
        }

        public void LoggerConfigStatusUserEvent(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Copies the cells that production mode can edit back into header fields, reversing the
        /// scaling used when the list was built. Every read uses a handle saved by a group method,
        /// so the list must be built first.
        /// </summary>
        private void UpdateSYBEVANHeaderFromStatusList()
        {
            int d, m, y;
            long ticks;

            listViewExStatusConfig.GetCellNumber(cellSerialNumber, out ticks);
            // The serial cell was created with the range 0 to 65535, so the ushort cast keeps the
            // whole value.
            header.loggerHeader.loggerSerial = (ushort)ticks;

            listViewExStatusConfig.GetCellDate(cellDOM, out d, out m, out y);
            // Undoes the +2000 added when the date cell was built: a cell year of 2012 becomes 12
            // before SetDOM.
            y %= 1000;
            header.SetDOM(d, m, y);

            listViewExStatusConfig.GetCellDate(cellBattery1Date, out d, out m, out y);
            y %= 1000;
            // Index 0 is battery 1 in the header, matching GetBatteryDate(0, ...) in
            // CreateStatusBattery1Group.
            header.SetBatteryDate(0, d, m, y);

            listViewExStatusConfig.GetCellDate(cellBattery2Date, out d, out m, out y);
            y %= 1000;
            header.SetBatteryDate(1, d, m, y);

            double dValue;
            listViewExStatusConfig.GetCellDecimal(cellBattery1AmpHour, out dValue);
            // Capacity is stored in fifths of an amp-hour, so 10.0 Ah becomes 50. The cell maximum
            // of 50.1 gives 250.5, which the byte cast truncates to 250.
            dValue *= 5;
            header.loggerHeader.bt1BatteryAmpHour = (byte)dValue;

            listViewExStatusConfig.GetCellDecimal(cellBattery2AmpHour, out dValue);
            dValue *= 5;
            header.loggerHeader.bt2BatteryAmpHour = (byte)dValue;


            listViewExStatusConfig.GetCellDecimal(cellBattery1VoltageThreshold, out dValue);
            // The threshold is stored in tenths of a volt, so 12.0 V becomes 120. The cell maximum
            // of 25.5 gives 255, the largest byte value, and the cast drops any fraction rather
            // than rounding.
            dValue *= 10;
            header.loggerHeader.bt1BatteryVoltageThreshold = (byte)dValue;

            listViewExStatusConfig.GetCellDecimal(cellBattery2VoltageThreshold, out dValue);
            dValue *= 10;
            header.loggerHeader.bt2BatteryVoltageThreshold = (byte)dValue;
        }


        /// <summary>
        /// Rebuilds the list from the header already held.
        /// </summary>
        public void CreateSYBEVANLoggerParametersListStatus()
        {
            CreateSYBEVANLoggerParametersListStatus(header);
        }


        /// <summary>
        /// Clears the list and rebuilds every group in display order. The group methods write the
        /// cell handles the upload reads back, so this must run before DoSYBEVANStatusUpload.
        /// </summary>
        public void CreateSYBEVANLoggerParametersListStatus(ValbeLia configHeader)
        {
            // After this, the next upload writes the edited values into this header.
            header = configHeader;
            listViewExStatusConfig.ClearAllItems();

            listViewExStatusConfig.GridLines = false;
            listViewExStatusConfig.Columns.Add("Parameter", 150, HorizontalAlignment.Left);
            listViewExStatusConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewExStatusConfig.Columns.Add("Value", 150, HorizontalAlignment.Left);
            listViewExStatusConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewExStatusConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewExStatusConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);


            // Read before the groups are built, so CreateStatusHardwareChannelsGroup loops over
            // the current header's channel count.
            channelCount = header.GetLoggerHardwareChannelHeaderCount();

            // The order of these calls fixes the order of the groups in the list.
            CreateStatusConfigLoggerTypeGroup();
            CreateStatusConfigDiagnosticsGroup();

            CreateStatusBattery1Group();
            CreateStatusBattery2Group();

            CreateStatusHardwareChannelsGroup();
        }

        /// <summary>
        /// Builds the identity rows: product type with firmware version, header type with revision,
        /// serial number with manufacture date, and display type. Each row is a prompt followed by
        /// value cells appended left to right, so sub-item order sets the columns. Only the serial
        /// and date cells keep handles, because only they are read back on upload.
        /// </summary>
        private void CreateStatusConfigLoggerTypeGroup()
        {

            ListViewItem lvi = listViewExStatusConfig.CreateListSeperatorItem(Words.GetText(372), 2);
            listViewExStatusConfig.CreateListSeperatorItemSpacers(ref lvi, 3);

            ListViewItem newItem1 = listViewExStatusConfig.CreateListItem(Words.GetTextPrompt(372));
            long cell1 = listViewExStatusConfig.CreateListEditSubItem(ref newItem1, header.GetProductType(), 64, 1, "");
            listViewExStatusConfig.MakeCellEditable(cell1, false);


            long cell3 = listViewExStatusConfig.CreateListPromptSubItem(ref newItem1, Words.GetTextPrompt(373), 1, "");
            listViewExStatusConfig.MakeCellEditable(cell3, false);
            long cell2 = listViewExStatusConfig.CreateListEditSubItem(ref newItem1, header.GetFirmwareVersionString(), 64, 1, "");
            listViewExStatusConfig.MakeCellEditable(cell2, false);


            ListViewItem newItem2 = listViewExStatusConfig.CreateListItem(Words.GetTextPrompt(374));
            long cell4 = listViewExStatusConfig.CreateListEditSubItem(ref newItem2, header.loggerHeader.headerType.ToString(), 64, 1, "");
            listViewExStatusConfig.MakeCellEditable(cell4, false);


            long cell6 = listViewExStatusConfig.CreateListPromptSubItem(ref newItem2, Words.GetTextPrompt(375), 1, "");
            listViewExStatusConfig.MakeCellEditable(cell6, false);
            long cell5 = listViewExStatusConfig.CreateListEditSubItem(ref newItem2, header.loggerHeader.headerRevision.ToString(), 64, 1, "");
            listViewExStatusConfig.MakeCellEditable(cell5, false);

            ListViewItem newItemSerialNumber = listViewExStatusConfig.CreateListItem(Words.GetTextPrompt(376));
            // The range 0 to 65535 matches the ushort loggerSerial the value is read back into.
            cellSerialNumber = listViewExStatusConfig.CreateListNumericSubItem(ref newItemSerialNumber, header.loggerHeader.loggerSerial, 0, 65535, "", 1, "");
            listViewExStatusConfig.MakeCellEditable(cellSerialNumber, isProductionMode);
            

            long cell8 = listViewExStatusConfig.CreateListPromptSubItem(ref newItemSerialNumber, Words.GetTextPrompt(377), 1, "");
            listViewExStatusConfig.MakeCellEditable(cell8, false);
            int[] dayMonthYear;
            header.GetDOM(out dayMonthYear);
            // The header stores the year without the century; adding 2000 shows 12 as 2012, and
            // UpdateSYBEVANHeaderFromStatusList takes it back off.
            dayMonthYear[2] += 2000;
            cellDOM = listViewExStatusConfig.CreateListDateSubItem(ref newItemSerialNumber, dayMonthYear[0], dayMonthYear[1], dayMonthYear[2], 1, "");
            listViewExStatusConfig.MakeCellEditable(cellDOM, isProductionMode);
            
            ListViewItem newNewItem2 = listViewExStatusConfig.CreateListItem(Words.GetTextPrompt(378));
            long cell10 = listViewExStatusConfig.CreateListEditSubItem(ref newNewItem2, header.loggerHeader.displayType.ToString(), 64, 1, "");
            listViewExStatusConfig.MakeCellEditable(cell10, false);

            // A blank row separates this group from the next.
            listViewExStatusConfig.CreateListItem("");
        }


        /// <summary>
        /// Shows the header's clock and its diagnostics status, plus signal and call-out rows for
        /// telemetry loggers. None of these cells are editable or read back.
        /// </summary>
        private void CreateStatusConfigDiagnosticsGroup()
        {
            ListViewItem lvi = listViewExStatusConfig.CreateListSeperatorItem(Words.GetText(379), 2);
            listViewExStatusConfig.CreateListSeperatorItemSpacers(ref lvi, 3);

            ListViewItem newItem1 = listViewExStatusConfig.CreateListItem(Words.GetTextPrompt(175));
            int[] date;
            header.GetRealTime(out date);
            // The six date components go to TimeDateToTicks in order; the time string fills the
            // first value column and the long date the next.
            Int64 ticks = TimeCoversions.TimeDateToTicks(date[0], date[1], date[2], date[3], date[4], date[5]);
            string st;
            TimeCoversions.TicksToLongDateString(ticks, out st);

            string st2;
            TimeCoversions.TicksToTimeString(ticks, out st2, true, false, true);
            listViewExStatusConfig.CreateListSubItem(ref newItem1, st2);
            listViewExStatusConfig.CreateListSubItem(ref newItem1, st);

            ListViewItem newItem2 = listViewExStatusConfig.CreateListItem(Words.GetTextPrompt(380));
            // Formatted as unpadded hexadecimal, so a status of 26 shows as 1A.
            long cell2 = listViewExStatusConfig.CreateListEditSubItem(ref newItem2, header.loggerHeader.diagnosticsStatus.ToString("X"), 64, 1, "");
            listViewExStatusConfig.MakeCellEditable(cell2, false);

            // The telemetry check and the maximum call-outs come from headers on the parent form,
            // not from the header this list was built from.
            if (parentForm.genericHeader.IsTelemetry())
            {
                ListViewItem newItem3 = listViewExStatusConfig.CreateListItem(Words.GetTextPrompt(468));
                String s;
                // Scales csq so that 31 maps to 100 percent, adding 0.5 before truncation to
                // round. For csq 20: 2000 / 31 = 64.5, plus 0.5 truncates to 65, shown as "65%
                // (20)".
                int percentage = (int)(((float)(((float)header.loggerHeader.csq) * 100.0f) / 31.0f)+0.5f);
                s = percentage.ToString();
                s += "% (";
                s += header.loggerHeader.csq.ToString();
                s += ")";
                long cell3 = listViewExStatusConfig.CreateListEditSubItem(ref newItem3, s, 64, 1, "");
                listViewExStatusConfig.MakeCellEditable(cell3, false);

                ListViewItem newItem4 = listViewExStatusConfig.CreateListItem(Words.GetTextPrompt(469));
                long cell4 = listViewExStatusConfig.CreateListEditSubItem(ref newItem4, parentForm.telemetryHeader.GetMaxCalloutsPerDay().ToString(), 64, 1, "");
                listViewExStatusConfig.MakeCellEditable(cell4, false);
            }


            listViewExStatusConfig.CreateListItem("");
        }

        /// <summary>
        /// Adds one row per hardware channel, labelled with its 1-based number and showing its
        /// type. Pressure and 4-20 mA channels also get a last calibration date.
        /// </summary>
        private void CreateStatusHardwareChannelsGroup()
        {
            ListViewItem lvi = listViewExStatusConfig.CreateListSeperatorItem(Words.GetText(381), 2);
            listViewExStatusConfig.CreateListSeperatorItemSpacers(ref lvi, 3);

            HardwareChannelType hcType = default(HardwareChannelType);
            string typeStr;
            ListViewItem hwItem;
            byte day = 0, month = 0, year = 0;
            string dateString = null;

            for (int i = 0; i < channelCount; i++)
            {
                // The type picks the label; any other type shows an empty type column and no
                // calibration cells.
                header.GetHardwareChannelType(i, out hcType);

                switch (hcType)
                {
                    case HardwareChannelType.Pressure:
                        typeStr = Words.GetText(115);
                        break;
                    case HardwareChannelType.mA420:
                        typeStr = Words.GetText(117);
                        break;
                    case HardwareChannelType.Digital:
                        typeStr = Words.GetText(116);
                        break;
                    default:
                        typeStr = "";
                        break;
                }

                // i + 1 makes the first channel's label 1.
                hwItem = listViewExStatusConfig.CreateListItem(Words.GetTextDPrompt(83, i + 1));
                listViewExStatusConfig.CreateListSubItem(ref hwItem, typeStr);

                // Only pressure and 4-20 mA channels carry a last-calibration date. "..." stands in
                // when the header reports no date.
                if ((hcType == HardwareChannelType.Pressure) || (hcType == HardwareChannelType.mA420))
                {
                    listViewExStatusConfig.CreateListSubItem(ref hwItem, Words.GetTextPrompt(485));
                    if (header.GetLastCalDate(i, out day, out month, out year))
                    {
                        TimeCoversions.DateComponentsToLongDateString(day, month, year, out dateString);
                        listViewExStatusConfig.CreateListSubItem(ref hwItem, dateString);
                    }
                    else
                    {
                        listViewExStatusConfig.CreateListSubItem(ref hwItem, "...");
                    }
                }
            }
            listViewExStatusConfig.CreateListItem("");
        }

        /// <summary>
        /// Battery 1 rows: the voltage threshold and the latest voltage reading share one row, then
        /// the capacity and the battery date. The threshold, capacity and date cells keep handles
        /// for upload; the reading is for display only.
        /// </summary>
        private void CreateStatusBattery1Group()
        {

            ListViewItem lvi = listViewExStatusConfig.CreateListSeperatorItem(Words.GetText(382), 2);
            listViewExStatusConfig.CreateListSeperatorItemSpacers(ref lvi, 3);

            double ampHourValue;
            double voltageThresholdValue;
            double voltageReadingValue;

            String batteryReading;

            // The raw byte is in tenths of a volt, so 120 displays as 12.0, and the cell range of
            // 0.0 to 25.5 covers every byte value.
            voltageThresholdValue = (double)(header.loggerHeader.bt1BatteryVoltageThreshold);
            voltageThresholdValue /= 10.0;

            ListViewItem newItem1 = listViewExStatusConfig.CreateListItem(Words.GetTextPrompt(383));
            cellBattery1VoltageThreshold = listViewExStatusConfig.CreateListDecimalSubItem(ref newItem1, voltageThresholdValue, 0.0, 25.5, "", 1, ""); 
            listViewExStatusConfig.MakeCellEditable(cellBattery1VoltageThreshold, isProductionMode);

             

            voltageReadingValue = (double)(header.loggerHeader.bt1BatteryVoltageReading);
            voltageReadingValue /= 10.0;
            // A raw reading of 0xff shows as N/A rather than 25.5; any other value, such as 123,
            // shows as 12.3.
            batteryReading = "N/A";
            if (header.loggerHeader.bt1BatteryVoltageReading != 0xff)
            {
                batteryReading = voltageReadingValue.ToString();
            }

            long cellvt1 = listViewExStatusConfig.CreateListPromptSubItem(ref newItem1, Words.GetTextPrompt(384), 1, "");
            listViewExStatusConfig.MakeCellEditable(cellvt1, false);
            long cellvt2 = listViewExStatusConfig.CreateListPromptSubItem(ref newItem1, batteryReading, 1, "");
            listViewExStatusConfig.MakeCellEditable(cellvt2, false);
            
           
            ampHourValue = (double)(header.loggerHeader.bt1BatteryAmpHour);
            // The raw byte is in fifths of an amp-hour, so 50 displays as 10.0. The 50.1 maximum
            // allows up to 250.5, which truncates to 250 on upload.
            ampHourValue /= 5.0;
            ListViewItem newItem2 = listViewExStatusConfig.CreateListItem(Words.GetTextPrompt(385));
            cellBattery1AmpHour = listViewExStatusConfig.CreateListDecimalSubItem(ref newItem2, ampHourValue , 0.0, 50.1, "", 1, "");
            listViewExStatusConfig.MakeCellEditable(cellBattery1AmpHour, isProductionMode);

            long cell8 = listViewExStatusConfig.CreateListPromptSubItem(ref newItem2, Words.GetTextPrompt(386), 1, "");
            listViewExStatusConfig.MakeCellEditable(cell8, false);
            int[] dayMonthYear;
            // Index 0 selects battery 1; the year gets 2000 added for display, as the manufacture
            // date does.
            header.GetBatteryDate(0, out dayMonthYear);
            dayMonthYear[2] += 2000;
            cellBattery1Date = listViewExStatusConfig.CreateListDateSubItem(ref newItem2, dayMonthYear[0], dayMonthYear[1], dayMonthYear[2], 1, "");
            listViewExStatusConfig.MakeCellEditable(cellBattery1Date, isProductionMode);
            

            listViewExStatusConfig.CreateListItem("");
        }

        /// <summary>
        /// Uses the same layout and scaling as CreateStatusBattery1Group, but reads the bt2 fields
        /// and battery index 1 and saves the battery 2 cell handles.
        /// </summary>
        private void CreateStatusBattery2Group()
        {
            ListViewItem lvi = listViewExStatusConfig.CreateListSeperatorItem(Words.GetText(387), 2);
            listViewExStatusConfig.CreateListSeperatorItemSpacers(ref lvi, 3);


            double ampHourValue;
            double voltageThresholdValue;
            double voltageReadingValue;

            String batteryReading;

            voltageThresholdValue = (double)(header.loggerHeader.bt2BatteryVoltageThreshold);
            voltageThresholdValue /= 10.0;

            ListViewItem newItem1 = listViewExStatusConfig.CreateListItem(Words.GetTextPrompt(383));
            cellBattery2VoltageThreshold = listViewExStatusConfig.CreateListDecimalSubItem(ref newItem1, voltageThresholdValue, 0.0, 25.5, "", 1, "");
            listViewExStatusConfig.MakeCellEditable(cellBattery2VoltageThreshold, isProductionMode);



            voltageReadingValue = (double)(header.loggerHeader.bt2BatteryVoltageReading);
            voltageReadingValue /= 10.0;
            batteryReading = "N/A";
            if (header.loggerHeader.bt2BatteryVoltageReading != 0xff)
            {
                batteryReading = voltageReadingValue.ToString();
            }

            long cellvt1 = listViewExStatusConfig.CreateListPromptSubItem(ref newItem1, Words.GetTextPrompt(384), 1, "");
            listViewExStatusConfig.MakeCellEditable(cellvt1, false);
            long cellvt2 = listViewExStatusConfig.CreateListPromptSubItem(ref newItem1, batteryReading, 1, "");
            listViewExStatusConfig.MakeCellEditable(cellvt2, false);

            
            ampHourValue = (double)(header.loggerHeader.bt2BatteryAmpHour);
            ampHourValue /= 5.0;

            ListViewItem newItem2 = listViewExStatusConfig.CreateListItem(Words.GetTextPrompt(385));
            cellBattery2AmpHour = listViewExStatusConfig.CreateListDecimalSubItem(ref newItem2, ampHourValue , 0.0, 50.1, "", 1, "");
            listViewExStatusConfig.MakeCellEditable(cellBattery2AmpHour, isProductionMode);

            long cell8 = listViewExStatusConfig.CreateListPromptSubItem(ref newItem2, Words.GetTextPrompt(386), 1, "");
            listViewExStatusConfig.MakeCellEditable(cell8, false);
            int[] dayMonthYear;
            header.GetBatteryDate(1, out dayMonthYear);
            dayMonthYear[2] += 2000;
            cellBattery2Date = listViewExStatusConfig.CreateListDateSubItem(ref newItem2, dayMonthYear[0], dayMonthYear[1], dayMonthYear[2], 1, "");
            listViewExStatusConfig.MakeCellEditable(cellBattery2Date, isProductionMode);
                     

            listViewExStatusConfig.CreateListItem("");
        }

        /// <summary>
        /// Packs the serial number, manufacture date, battery voltage threshold and
        /// end-of-parameters segments into one buffer, in that order, carrying uploadStringIndex
        /// and fileIndex through each append. When validateOnly is set, or the type is gprsftp, the
        /// buffer is built but not sent. Returns true on every path, including a cancelled dialog.
        /// </summary>
        public bool DoSYBEVANStatusUpload(uploadTypes uploadType, string telNumber, bool[] fileUploadList, bool validateOnly)
        {
            // The builder flag is true for every upload type except gprsftp.
            GCRUploadCommandStringBuilder sybeVanUploadCommandStringBuilder = new GCRUploadCommandStringBuilder(!(uploadType == uploadTypes.gprsftp));
            int fileIndex = 0;

            // Runs first so the header holds the edited cell values before any segment is built
            // from it; it also needs the cell handles set by a prior list build.
            UpdateSYBEVANHeaderFromStatusList();

            byte[] uploadByteString;
            // Returns the starting write position, which each append then advances by ref.
            int uploadStringIndex = sybeVanUploadCommandStringBuilder.InitGCRUploadString(out uploadByteString, 2500);


            byte[] byteArray7a;
            header.CreateUploadSerialNumberByteArray(out byteArray7a);
            sybeVanUploadCommandStringBuilder.UpdateGCRUploadString(uploadByteString, ref uploadStringIndex, byteArray7a, byteArray7a.Length, ref fileIndex);


            byte[] byteArray7b;
            header.CreateUploadDateOfManufactureByteArray(out byteArray7b);
            sybeVanUploadCommandStringBuilder.UpdateGCRUploadString(uploadByteString, ref uploadStringIndex, byteArray7b, byteArray7b.Length, ref fileIndex);

            byte[] byteArray8b;
            header.CreateUploadBatteryVoltageThresholdByteArray(out byteArray8b);
            sybeVanUploadCommandStringBuilder.UpdateGCRUploadString(uploadByteString, ref uploadStringIndex, byteArray8b, byteArray8b.Length, ref fileIndex);

            byte[] byteArray8;
            header.CreateUploadEndOfParametersFileByteArray(out byteArray8);
            sybeVanUploadCommandStringBuilder.UpdateGCRUploadString(uploadByteString, ref uploadStringIndex, byteArray8, byteArray8.Length, ref fileIndex);


            // Closes the buffer; the final length comes back in uploadStringIndex and is passed to
            // the comms form.
            sybeVanUploadCommandStringBuilder.TerminateGCRUploadString(0, 2, uploadByteString, 0u, uploadStringIndex, fileIndex, out uploadStringIndex);


            if (!validateOnly)
            {
                // gprsftp uploads end here, after the buffer is built.
                if (uploadType != uploadTypes.gprsftp)
                {
                    loggercomms.CommsStateMachine.commsCommandStruct commandStruct = new loggercomms.CommsStateMachine.commsCommandStruct()
                    {
                        command = loggercomms.CommsStateMachine.commsCommands.configFileUpload,
                        loggerType = 0,
                        telNumber = telNumber,
                        portType = Configuration.portType.modem
                    };

                    // The dialog gets the modem command together with the buffer and its length;
                    // only an OK result passes the form to the parent to show the returned
                    // headers.
                    formcomms.FormComms downloadInfoForm = new formcomms.FormComms(commandStruct, uploadByteString, uploadStringIndex);
                    if (downloadInfoForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        parentForm.DisplayDownloadedHeaders(ref downloadInfoForm);
                    }
                }
            }
            
            return true;
        }
        


    }

}
