/*
 * Shows one alarm condition's settings as rows of an owner-drawn ListViewEx inside a tab page,
 * filled from the shared alarms header object and written back to it by
 * UpdateAlarmsHeaderFromList. The constructor builds the rows through CreateAlarmConditionConfig
 * and CreateAlarmConditionGroup, which keep each created cell's reference in a long field.
 * AlarmsConfigUserEvent matches the edited cell's reference against those fields: many edits tick
 * the upload check, and a change of alarm type re-masks the level cells. GetAlarmsUpload and
 * UpdateAlarmsHeaderFromList read cells by these references, so they rely on the list having been
 * built first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CustomListView;
using WordFiles;
using oblaLix;
using valbeLia;
using ConfigurationStore;

namespace cyviRel
{
    public class AlarmConditionTabPage : System.Windows.Forms.TabPage
    {
        private Form1 parentForm;

        public CustomListView.ListViewEx listViewEx1;
        private valbeLia.ValbeLia header;
        private oblaLix.OblaLix alarmsHeader;

        /// <summary>
        /// Each cell field holds the reference the ListViewEx create methods return; it is the only
        /// handle used to read a cell or to recognise it in the user event.
        /// </summary>
        private long cellAlarmConditionUpload;
        private long cellFileCombo;
        private long cellAlarmTypeCombo;
        private long cellEnableItemClearCheck;
        private long cellEnableItemSMS1Check;
        private long cellSMS1Number;
        private long cellEnableItemSMS2Check;
        private long cellSMS2Number;
        private long cellSMSPersistenceTime;
        private long cellLowLevelPrompt;
        private long cellHighLevelPrompt;
        private long cellHysteresisLevelPrompt;
        private long cellMaxDailyLevelPrompt;
        private long cellLowLevel;
        private long cellHighLevel;
        private long cellHysteresisLevel;
        private long cellMaxDailyLevel;

        /// <summary>
        /// Index of the alarm condition this page edits; it is passed to every alarmsHeader getter
        /// and setter, so all reads and writes target one condition.
        /// </summary>
        private int alarmConditionNumber;

        public AlarmConditionTabPage(Form1 parent, valbeLia.ValbeLia header, oblaLix.OblaLix alarmsHeader, int alarmCondition, System.Windows.Forms.TabControl tabctrl)
            : base("")
        {
            parentForm = parent;
            this.header = header;
            this.alarmsHeader = alarmsHeader;

            alarmConditionNumber = alarmCondition;

            // The text lookup is given the condition index plus one, so condition 0 asks for entry
            // 1.
            string tempstr = Words.GetTextD(658, alarmConditionNumber + 1);
            this.Text = tempstr;

            //  Create the list view
            listViewEx1 = new CustomListView.ListViewEx();
            listViewEx1.ShowItemToolTips = true;
            listViewEx1.FullRowSelect = true;
            listViewEx1.Dock = DockStyle.Fill;
            listViewEx1.View = View.Details;
            listViewEx1.BorderStyle = BorderStyle.None;
            listViewEx1.HeaderStyle = ColumnHeaderStyle.None;
            listViewEx1.OwnerDraw = true;
            listViewEx1.UseCompatibleStateImageBehavior = false;

            // The handler is attached before the rows exist; the cell fields are still zero until
            // CreateAlarmConditionConfig below has run.
            listViewEx1.OnUserEvent += new ListViewEx.UserEvent(AlarmsConfigUserEvent);

            this.Controls.Add(listViewEx1);

            CreateAlarmConditionConfig();
        }

        /// <summary>
        /// Reports the state of the check box in the separator row, which the event handler ticks
        /// when a tracked cell changes.
        /// </summary>
        public bool GetAlarmsUpload()
        {
            bool ischeckd;
            listViewEx1.GetCellCheck(cellAlarmConditionUpload, out ischeckd);
            return ischeckd;
        }

        /// <summary>
        /// Clears the items, then adds seven columns: one "Parameter" column and six "Value"
        /// columns of set widths. The group rows that follow spread their sub-items across these
        /// columns.
        /// </summary>
        public void CreateAlarmConditionConfig()
        {
            listViewEx1.ClearAllItems();

            listViewEx1.GridLines = false;

            //  Create the column headings...
            listViewEx1.Columns.Add("Parameter", 100, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 130, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 150, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 100, HorizontalAlignment.Left);
            listViewEx1.Columns.Add("Value", 69, HorizontalAlignment.Left);

            CreateAlarmConditionGroup();
        }

        /// <summary>
        /// Handles every cell edit by comparing the edited cell's reference with the stored fields.
        /// Several branches can run for one event, and each one only sets checks, so running a
        /// branch twice does no harm. Picking an SMS number also ticks that SMS line's enable box,
        /// so the chosen number counts without a second click.
        /// </summary>
        private void AlarmsConfigUserEvent(object sender, EventArgs e)
        {
            long cellref = listViewEx1.GetUserEventCellItemReference();

            if (cellref == cellSMS1Number)
            {
                listViewEx1.UpdateCellCheck(cellEnableItemSMS1Check, true);
                listViewEx1.UpdateCellCheck(cellAlarmConditionUpload, true);
            }
            if (cellref == cellSMS2Number)
            {
                listViewEx1.UpdateCellCheck(cellEnableItemSMS2Check, true);
                listViewEx1.UpdateCellCheck(cellAlarmConditionUpload, true);
            }
            if (cellref == cellEnableItemSMS1Check || cellref == cellEnableItemSMS2Check)
            {
                //  This update the header...
                listViewEx1.UpdateCellCheck(cellAlarmConditionUpload, true);
            }
            // The combo's selected value, 0 to 5, is the alarm type. The level rows are re-masked
            // at once and the list redrawn, so the visible cells follow the new type.
            if (cellref == cellAlarmTypeCombo)
            {
                int type;
                string selectText;
                listViewEx1.GetUserEventComboSelection(out selectText, out type);
                AlarmTypeSelected(type);
                listViewEx1.Refresh();
            }
            if(cellref == cellFileCombo ||
               cellref == cellAlarmTypeCombo ||
               cellref == cellEnableItemClearCheck ||
               cellref == cellLowLevel ||
               cellref == cellHighLevel ||
               cellref == cellHysteresisLevel)
            {
                //  This update the header...
                listViewEx1.UpdateCellCheck(cellAlarmConditionUpload, true);
            }
            if (cellref == cellSMSPersistenceTime)
            {
                //  This update the header...
                listViewEx1.UpdateCellCheck(cellAlarmConditionUpload, true);
            }
        }

        /// <summary>
        /// Turns an alarm type into four on or off flags and applies each flag to a level cell and
        /// its prompt together. Type 0 turns on all four. Type 1 turns on high and daily max, and
        /// type 2 low and daily max. Types 3 and 4 turn on daily max only. Type 5 turns on low,
        /// high and hysteresis but not daily max. Hysteresis is set only in cases 0 and 5, and any
        /// other value leaves all four flags false.
        /// </summary>
        private void AlarmTypeSelected(int alarmType)
        {
            bool lowOn = false;
            bool highOn = false;
            bool dMaxOn = false;
            bool hystOn = false;


            switch (alarmType)
            {
                case 0:
                    lowOn = true;
                    highOn = true;
                    dMaxOn = true;
                    hystOn = true;
                    break;
                case 1:
                    lowOn = false;
                    highOn = true;
                    dMaxOn = true;
                    break;
                case 2:
                    lowOn = true;
                    highOn = false;
                    dMaxOn = true;
                    break;
                case 3:     // SYBEVAN_ALARMS_MISSING_TEST_ACTIVATION
                    lowOn = false;
                    highOn = false;
                    dMaxOn = true;
                    break;
                case 4:     // SYBEVAN_ALARMS_NO_ACTIVATION
                    lowOn = false;
                    highOn = false;
                    dMaxOn = true;
                    break;
                    case 5:     
                        lowOn = true;
                        highOn = true;
                        dMaxOn = false;
                        hystOn = true;
                        break;
            }

            listViewEx1.MaskCell(cellLowLevel, lowOn);
            listViewEx1.MaskCell(cellLowLevelPrompt, lowOn);
            listViewEx1.MaskCell(cellHighLevel, highOn);
            listViewEx1.MaskCell(cellHighLevelPrompt, highOn);
            listViewEx1.MaskCell(cellMaxDailyLevel, dMaxOn);
            listViewEx1.MaskCell(cellMaxDailyLevelPrompt, dMaxOn);
            listViewEx1.MaskCell(cellHysteresisLevel, hystOn);
            listViewEx1.MaskCell(cellHysteresisLevelPrompt, hystOn);
        }

        /// <summary>
        /// Builds a combo of contact numbers for one SMS row and returns its cell reference through
        /// cellname. Entry 0 is always the default number passed in. Only contacts with a non-empty
        /// number follow, each shown as "number  -  name", and each value equals its index. With
        /// contacts 123 and 456 plus one contact with no number, that gives three entries with
        /// values 0, 1 and 2.
        /// </summary>
        private void PopulateContactsCombo(ref ListViewItem parentItem, ref long cellname, string defaultNumber)
        {
            List<Configuration.contactItemStruct> contactsList = Configuration.GetInstance().GetContactList();

            // The first pass only counts, so the arrays can be sized exactly before they are
            // filled in the same order.
            int cnt = 0;
            foreach(Configuration.contactItemStruct item in contactsList)
            {
                if(item.number.Length > 0)
                {
                    cnt++;
                }
            }

            // Now add one for the default
            cnt++;

            string[] contnums = new string[cnt];
            int[] contvals = new int[cnt];
            cnt = 0;

            contnums[cnt] = defaultNumber;
            contvals[cnt] = cnt;
            cnt++;

            foreach (Configuration.contactItemStruct item in contactsList)
            {
                if (item.number.Length > 0)
                {
                    contnums[cnt] = item.number;
                    contnums[cnt]+= "  -  ";
                    contnums[cnt] += item.name;
                    contvals[cnt] = cnt;
                    cnt++;
                }
            }

            // Entry 0, the default number, is passed as the initial choice; the combo is the edit
            // kind, so its text can differ from the listed entries.
            cellname = listViewEx1.CreateListComboEditSubItem(ref parentItem, contnums, contvals, 0, 2, "");
        }


        /// <summary>
        /// Reads the combo's current text and reduces it to a bare number, so a picked "123  -
        /// name" entry is stored as "123".
        /// </summary>
        private string GetSelectedContactsNumber(long cellname)
        {
            string textvalue;
            listViewEx1.GetCellText(cellname, out textvalue);
            return ValidateSMSNumber(textvalue);
        }

        //  This takes the form text (whitespace and number or name, we want to strip all but the number)
        private string ValidateSMSNumber(string textValue)
        {
            // After trimming, only the text before the first space is kept, which drops the "  -
            // name" part that PopulateContactsCombo added.
            textValue = textValue.Trim();  // This is the number
            textValue = textValue.Split(' ')[0];

            //  Strip any chars on the end that are invalid...
            char [] tempChars = textValue.ToCharArray();
            int strip_pos = -1;

            // The scan runs from the end to the start, so strip_pos ends at the lowest invalid
            // index. Everything from the first invalid character onwards is cut, not just trailing
            // characters. "+44ab12" gives "+44", and "x12" gives an empty string.
            for (int i = textValue.Length - 1; i >= 0; i--)
            {
                bool valid = false;
                if (tempChars[i] >= '0' && tempChars[i] <= '9')
                {
                    valid = true;
                }

                if(!valid)
                {
                    // First char can be a '+'
                    if(i > 0 || (i == 0 && tempChars[i] != '+'))
                    {
                        strip_pos = i;
                    }
                }
            }

            // If every character is a digit, or only a leading '+' is not, strip_pos stays -1 and
            // the text is returned whole.
            if(strip_pos >= 0)
            {
                textValue = textValue.Substring(0, strip_pos);
            }

            return textValue;
        }

        /// <summary>
        /// Builds all the rows for this condition, each seeded from alarmsHeader. The steps must
        /// stay in order: AlarmTypeSelected is called only after all four level cells and their
        /// prompts exist, since it masks them by reference.
        /// </summary>
        private void CreateAlarmConditionGroup()
        {
            string[] enStrings;
            int[] enValues;
            // All level cells share this range and the "0.000" format.
            float minAlarmValue = -9999999f;
            float maxAlarmValue = 9999999f;

            enStrings = new string[8];
            enValues = new int[8];

            // Eight choices for the file combo, with values 0 to 7 that map to the header's file
            // number.
            for(int i = 0 ; i < enValues.Length ; i++)
            {
                enStrings[i] = Words.GetTextD(84, i + 1);
                enValues[i] = i;
            }

            //  Alarm 1st
            string tempstr = Words.GetTextD(659, alarmConditionNumber + 1);
            ListViewItem headItem = listViewEx1.CreateListSeperatorItem(tempstr, 2);
            listViewEx1.CreateListSeperatorItemSpacers(ref headItem, 3);
            // Sits in the separator row and is not printable. It is the upload flag that
            // GetAlarmsUpload returns and that the event handler sets.
            cellAlarmConditionUpload = listViewEx1.CreateListSeperatorCheckItem(ref headItem, Words.GetText(72), false, 1, "Check to upload these parameters");
            listViewEx1.MakeCellPrintable(cellAlarmConditionUpload, false);
            
            ListViewItem hsItem = listViewEx1.CreateListItem(Words.GetTextPrompt(257));
            cellFileCombo = listViewEx1.CreateListComboSubItem(ref hsItem, enStrings, enValues, (int)alarmsHeader.GetAlarmFileNumber(alarmConditionNumber), 1, "");
            listViewEx1.CreateListItem("");

            string[] alarmTypestr;
            int[] alarmTypenum;
            alarmTypestr = new string[6];
            alarmTypenum = new int[6];

            alarmTypestr[0] = Words.GetText(111);   // 0: Both
            alarmTypenum[0] = 0;
            alarmTypestr[1] = Words.GetText(664);   // 1: High only
            alarmTypenum[1] = 1;
            alarmTypestr[2] = Words.GetText(663);   // 2: Low only
            alarmTypenum[2] = 2;
            alarmTypestr[3] = Words.GetText(665);   // 3: Missing Test Alarm
            alarmTypenum[3] = 3;
            alarmTypestr[4] = Words.GetText(666);   // 4: No Test Alarm
            alarmTypenum[4] = 4;
            alarmTypestr[5] = Words.GetText(731);   // 5: All 
            alarmTypenum[5] = 5;


            ListViewItem modeItem = listViewEx1.CreateListItem(Words.GetTextPrompt(732));
            cellAlarmTypeCombo = listViewEx1.CreateListComboSubItem(ref modeItem, alarmTypestr, alarmTypenum, (int)alarmsHeader.GetAlarmType(alarmConditionNumber), 2, "");
            cellHighLevelPrompt = listViewEx1.CreateListPromptSubItem(ref modeItem, Words.GetTextPrompt(667), 1, "");
            listViewEx1.MakeCellEditable(cellHighLevelPrompt, false);
            cellHighLevel = listViewEx1.CreateListDecimalSubItem(ref modeItem, alarmsHeader.GetAlarmHighLevel(alarmConditionNumber), minAlarmValue, maxAlarmValue, "0.000", 1, "");

            // Each row below the mode row starts with a blank, read-only prompt spanning two
            // columns, so its prompt and value sit under the high-level prompt and value of the
            // mode row.
            ListViewItem filterItem = listViewEx1.CreateListItem("");
            long tempcell = listViewEx1.CreateListPromptSubItem(ref filterItem, "", 2, "");
            listViewEx1.MakeCellEditable(tempcell, false);
            cellLowLevelPrompt = listViewEx1.CreateListPromptSubItem(ref filterItem, Words.GetTextPrompt(668), 1, "");
            listViewEx1.MakeCellEditable(cellLowLevelPrompt, false);
            cellLowLevel = listViewEx1.CreateListDecimalSubItem(ref filterItem, alarmsHeader.GetAlarmLowLevel(alarmConditionNumber), minAlarmValue, maxAlarmValue, "0.000", 1, "");

            ListViewItem maxDailyItem = listViewEx1.CreateListItem("");
            tempcell = listViewEx1.CreateListPromptSubItem(ref maxDailyItem, "", 2, "");
            listViewEx1.MakeCellEditable(tempcell, false);
            cellMaxDailyLevelPrompt = listViewEx1.CreateListPromptSubItem(ref maxDailyItem, Words.GetTextPrompt(734), 1, "");
            listViewEx1.MakeCellEditable(cellMaxDailyLevelPrompt, false);
            cellMaxDailyLevel = listViewEx1.CreateListDecimalSubItem(ref maxDailyItem, alarmsHeader.GetAlarmDailyDemand(alarmConditionNumber), minAlarmValue, maxAlarmValue, "0.000", 1, "");

            ListViewItem hysteresisItem = listViewEx1.CreateListItem("");
            tempcell = listViewEx1.CreateListPromptSubItem(ref hysteresisItem, "", 2, "");
            listViewEx1.MakeCellEditable(tempcell, false);
            cellHysteresisLevelPrompt = listViewEx1.CreateListPromptSubItem(ref hysteresisItem, Words.GetTextPrompt(669), 1, "");
            listViewEx1.MakeCellEditable(cellHysteresisLevelPrompt, false);
            cellHysteresisLevel = listViewEx1.CreateListDecimalSubItem(ref hysteresisItem, alarmsHeader.GetAlarmHysteresisLevel(alarmConditionNumber), minAlarmValue, maxAlarmValue, "0.000", 1, "");

            // Applies the masking for the alarm type stored in the header, so the first view
            // matches that type before any user event.
            AlarmTypeSelected(alarmsHeader.GetAlarmType(alarmConditionNumber));

            ListViewItem ClearItem = listViewEx1.CreateListItem("");
            cellEnableItemClearCheck = listViewEx1.CreateListCheckItem(ref ClearItem, Words.GetText(670), alarmsHeader.GetAlarmClearEnabled(alarmConditionNumber), 2, "");

            listViewEx1.CreateListItem("");

            ListViewItem smsItem = listViewEx1.CreateListItem("");
            cellEnableItemSMS1Check = listViewEx1.CreateListCheckItem(ref smsItem, Words.GetTextDPrompt(713, 1), alarmsHeader.GetAlarmSendSMSEnabled(alarmConditionNumber, 0), 1, "");
            // The header's stored number becomes entry 0 of the combo, so the current setting
            // shows first.
            PopulateContactsCombo(ref smsItem,  ref cellSMS1Number, alarmsHeader.GetSMSNumberString(alarmConditionNumber, 0));
            long tempCell = listViewEx1.CreateListPromptSubItem(ref smsItem, Words.GetTextPrompt(714), 1, "");
            listViewEx1.MakeCellEditable(tempCell, false);

            ListViewItem sms2Item = listViewEx1.CreateListItem("");
            cellEnableItemSMS2Check = listViewEx1.CreateListCheckItem(ref sms2Item, Words.GetTextDPrompt(713, 2), alarmsHeader.GetAlarmSendSMSEnabled(alarmConditionNumber, 1), 1, "");
            PopulateContactsCombo(ref sms2Item, ref cellSMS2Number, alarmsHeader.GetSMSNumberString(alarmConditionNumber, 1));

            //  SMS Persistence time...
            int hours = alarmsHeader.GetAlarmSMSPersistenceTimeMinutes(alarmConditionNumber, 1) / 60;
            int mins = alarmsHeader.GetAlarmSMSPersistenceTimeMinutes(alarmConditionNumber, 1) % 60;
            int secs = 0;
            // The time cell is added to the second SMS row, after its number combo.
            cellSMSPersistenceTime = listViewEx1.CreateListTimeSubItem(ref sms2Item, secs, mins, hours);

            listViewEx1.CreateListItem("");
        }

        /// <summary>
        /// Copies the cell values back into alarmsHeader for this condition. It does not look at
        /// the upload check; callers can check GetAlarmsUpload first. Values are narrowed to the
        /// header's types: ushort for the file number, byte for the alarm type and float for
        /// levels.
        /// </summary>
        public void UpdateAlarmsHeaderFromList()
        {
            bool ischeckd = false;
            string selectedString;
            int selectedVal;
            double dvalue;

            listViewEx1.GetCellComboText(cellFileCombo, out selectedString, out selectedVal);
            alarmsHeader.SetAlarmFileNumber(alarmConditionNumber, (ushort)selectedVal);

            string mobNum;
            int alarmType;
            listViewEx1.GetCellComboText(cellAlarmTypeCombo, out selectedString, out alarmType);
            alarmsHeader.SetAlarmtype(alarmConditionNumber, (byte)alarmType);

            listViewEx1.GetCellCheck(cellEnableItemClearCheck, out ischeckd);
            alarmsHeader.SetAlarmClearEnabled(alarmConditionNumber, ischeckd);

            listViewEx1.GetCellCheck(cellEnableItemSMS1Check, out ischeckd);
            alarmsHeader.SetAlarmSendSMSEnabled(alarmConditionNumber, 0, ischeckd);
            mobNum = GetSelectedContactsNumber(cellSMS1Number);
            alarmsHeader.SetSMSNumberString(alarmConditionNumber, 0, mobNum); 

            listViewEx1.GetCellCheck(cellEnableItemSMS2Check, out ischeckd);
            alarmsHeader.SetAlarmSendSMSEnabled(alarmConditionNumber, 1, ischeckd);
            mobNum = GetSelectedContactsNumber(cellSMS2Number);
            alarmsHeader.SetSMSNumberString(alarmConditionNumber, 1, mobNum); 

            // Seconds are read but dropped: 2 h 15 min is stored as 2 * 60 + 15 = 135 minutes,
            // cast to ushort.
            int hours, mins, secs;
            //  SMS Persistence time...
            listViewEx1.GetCellTime(cellSMSPersistenceTime, out secs, out mins, out hours);
            alarmsHeader.SetAlarmSMSPersistenceTimeMinutes(alarmConditionNumber, 1, (ushort)(hours * 60 + mins));

            listViewEx1.GetCellDecimal(cellLowLevel, out dvalue);
            alarmsHeader.SetAlarmLowLevel(alarmConditionNumber, (float)dvalue);

            // Only type 5 stores the daily-demand cell, and then the high level is not written.
            // For any other type the high level is stored and the daily demand in the header stays
            // as it was.
            if (alarmType == 5)
            {
                listViewEx1.GetCellDecimal(cellMaxDailyLevel, out dvalue);
                alarmsHeader.SetAlarmDailyDemand(alarmConditionNumber, (float)dvalue);
            }
            else
            {
                listViewEx1.GetCellDecimal(cellHighLevel, out dvalue);
                alarmsHeader.SetAlarmHighLevel(alarmConditionNumber, (float)dvalue);
            }
            listViewEx1.GetCellDecimal(cellHysteresisLevel, out dvalue);
            alarmsHeader.SetAlarmHysteresisLevel(alarmConditionNumber, (float)dvalue);
        }

    }
}
