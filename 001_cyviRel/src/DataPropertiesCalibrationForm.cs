/*
 * Shows a graph's data calibration in two panels and lets the user edit one of them: units per
 * pulse, offset, sensor type, and a register reading with its time and date. The read-only panel
 * holds the backup values when the graph's backup flags are set, or otherwise a copy of the
 * current values. The editable panel starts from the current values. OK or Save check the edited
 * register time against the graph's sample time span before storing anything in the public user
 * fields, which the caller reads once the dialog closes. OK closes with DialogResult.OK, Save with
 * DialogResult.Yes, and Cancel with DialogResult.Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace cyviRel
{
    public partial class DataPropertiesCalibrationForm : Form
    {
        /// <summary>
        /// Pairs a sensor name with its code, one entry per combo box row, so the selected name can
        /// be mapped back to a code.
        /// </summary>
        public struct comboSensorItemStruct
        {
            public string text;
            public int value;
        }

        /// <summary>
        /// Filled in the same order as comboBoxSensorType.Items, so index i in this array matches
        /// item i in the combo box.
        /// </summary>
        private comboSensorItemStruct[] comboSensors;

        private string graphNameString;

        private norvetor.NorveTorData currentGraphData;

        /// <summary>
        /// The reference values shown read-only and restored by the Restore button; the matching
        /// user fields hold the edited values that the caller reads back.
        /// </summary>
        private double unitsPulse;
        private double offset;
        public double userUnitsPulse;
        public double userOffset;

        public UnitStore.Units.sensorTypeStruct sensor;
        public UnitStore.Units.sensorTypeStruct userSensor;

        public long registerTimeTicks;
        public double registerValue;
        public long userRegisterTimeTicks;
        public double userRegisterValue;

        /// <summary>
        /// Cell handles returned by the ListViewEx create calls; UpdateValues reads the edited
        /// register back through the cellUser handles, so UpdateUserRegisterValue must run before
        /// it.
        /// </summary>
        private long cellDataBasicModeTotalizer;
        private long cellDataTotalizerTime;
        private long cellDataTotalizerDate;
        private long cellUserBasicModeTotalizer;
        private long cellUserTotalizerTime;
        private long cellUserTotalizerDate;

        /// <summary>
        /// Only the arguments are stored here; the Load handler reads from currentGraphData, so it
        /// must not be null when the form is shown.
        /// </summary>
        public DataPropertiesCalibrationForm(string graphName, norvetor.NorveTorData currentGraph)
        {
            graphNameString = graphName;

            currentGraphData = currentGraph;

            InitializeComponent();

            this.StartPosition = FormStartPosition.CenterParent;

            this.ShowInTaskbar = false;
        }

        private void DataPropertiesCalibrationForm_Load(object sender, EventArgs e)
        {
            int[] timeArray = new int[6];

            // Stored values are in thousandths, so a stored 2500 becomes 2.5 here.
            userUnitsPulse = (double)currentGraphData.graphData.dataCalibration.transducerDigitalUnitsPulseThousandths;
            userUnitsPulse /= 1000;
            userOffset = (double)currentGraphData.graphData.dataCalibration.transducerOffsetThousandths;
            userOffset /= 1000;

            // Without a backup, the reference values are the current ones, so Restore has nothing
            // different to bring back.
            if (currentGraphData.graphData.dataCalibrationBackupInitialised == true)
            {
                unitsPulse = (double)currentGraphData.graphData.dataCalibrationBackup.transducerDigitalUnitsPulseThousandths;
                unitsPulse /= 1000;
                offset = (double)currentGraphData.graphData.dataCalibrationBackup.transducerOffsetThousandths;
                offset /= 1000;
            }
            else
            {
                unitsPulse = userUnitsPulse;
                offset = userOffset;
            }

            userSensor.sensorTypeName = currentGraphData.graphData.dataCalibration.sensorName;
            userSensor.sensorTypeCode = currentGraphData.graphData.dataCalibration.sensorTypeCode;
            if (currentGraphData.graphData.dataCalibrationBackupInitialised == true)
            {
                sensor.sensorTypeName = currentGraphData.graphData.dataCalibrationBackup.sensorName;
                sensor.sensorTypeCode = currentGraphData.graphData.dataCalibrationBackup.sensorTypeCode;
            }
            else
            {
                sensor.sensorTypeName = userSensor.sensorTypeName;
                sensor.sensorTypeCode = userSensor.sensorTypeCode;
            }

            userRegisterTimeTicks = currentGraphData.graphData.dataInfo.meterReadPulsesTimeUTCTicks;
            userRegisterValue = currentGraphData.graphData.dataInfo.meterRead;

            // The register reading gets its own backup flag, separate from the calibration backup
            // flag.
            if (currentGraphData.graphData.dataInfo.meterBackupInitialised == true)
            {
                registerTimeTicks = currentGraphData.graphData.dataInfo.meterReadPulsesTimeUTCTicksBackup;
                registerValue = currentGraphData.graphData.dataInfo.meterReadBackup;
            }
            else
            {
                registerTimeTicks = userRegisterTimeTicks;
                registerValue = userRegisterValue;
            }

            string t;

            t = WordFiles.Words.GetText(171);
            t += " - ";
            t += WordFiles.Words.GetText(447);

            this.Text = t;

            this.dataPropertiesCalibrationHeaderGrouper.GroupTextBoxTitle = t;
            this.dataPropertiesCalibrationHeaderGrouper.GroupTextDescriptionBoxTitle = currentGraphData.GetGraphTitle();

            this.grouperDataCalibration.GroupTextBoxTitle = WordFiles.Words.GetText(449);
            this.grouperDataCalibrationUpdate.GroupTextBoxTitle = WordFiles.Words.GetText(450);

            this.labelDataSensorType.Text = WordFiles.Words.GetTextPrompt(444);
            this.labelSensorType.Text = WordFiles.Words.GetTextPrompt(444);

            this.labelDataRegisterPrompt.Text = WordFiles.Words.GetTextPrompt(178);

            this.buttonRestoreTimes.Text = WordFiles.Words.GetText(446);
            this.buttonSave.Text = WordFiles.Words.GetText(445);
            this.buttonOK.Text = WordFiles.Words.GetText(90);
            this.buttonCancel.Text = WordFiles.Words.GetText(91);

            this.labelDataUnitsPulsePrompt.Text = WordFiles.Words.GetTextPrompt(442);
            this.labelDataOffsetPrompt.Text = WordFiles.Words.GetTextPrompt(443);

            this.labelUnitsPulse.Text = WordFiles.Words.GetTextPrompt(442);
            this.labelOffet.Text = WordFiles.Words.GetTextPrompt(443);


            this.labelDataUnitsPulse.Text = unitsPulse.ToString();
            this.labelDataOffset.Text = offset.ToString();

            this.labelRegister.Text = WordFiles.Words.GetTextPrompt(178);

            UpdateUserUnitsPulseValueFields();

            this.labelDataSensorTypeValue.Text = sensor.sensorTypeName;

            UpdateSensorTypeCombo();

            // With an empty filename the units, offset and Save controls are hidden. Their text
            // boxes still hold the loaded values, so UpdateValues parses those values back
            // unchanged.
            if (currentGraphData.graphData.filename.Length == 0)
            {
                this.labelDataUnitsPulsePrompt.Visible = false;
                this.labelDataOffsetPrompt.Visible = false;
                this.labelUnitsPulse.Visible = false;
                this.labelOffet.Visible = false;
                this.labelDataUnitsPulse.Visible = false;
                this.labelDataOffset.Visible = false;
                this.textBoxUnitsPulse.Visible = false;
                this.textBoxOffset.Visible = false;
                this.buttonSave.Visible = false;
            }

            registerListViewEx.ClearAllItems();
            this.registerListViewEx.GridLines = false;

            // The first column is 1 pixel wide and its item text is empty, so only the time, date
            // and value columns are visible.
            this.dataRegisterListViewEx.Columns.Add("Parameter", 1, HorizontalAlignment.Left);
            this.dataRegisterListViewEx.Columns.Add("Value", 120, HorizontalAlignment.Left);
            this.dataRegisterListViewEx.Columns.Add("Value", 120, HorizontalAlignment.Left);
            this.dataRegisterListViewEx.Columns.Add("Value", 120, HorizontalAlignment.Left);

            // Fills timeArray with seconds, minutes, hours, day, month and year in that order; the
            // time and date cells below take elements 0-2 and 3-5.
            timeConvert.TimeCoversions.TicksToTimeArraySMHDMY(this.registerTimeTicks, timeArray);

            ListViewItem listViewItem = this.dataRegisterListViewEx.CreateListItem("");

            cellDataTotalizerTime = this.dataRegisterListViewEx.CreateListTimeSubItem(ref listViewItem, timeArray[0], timeArray[1], timeArray[2]);
            cellDataTotalizerDate = this.dataRegisterListViewEx.CreateListDateSubItem(ref listViewItem, timeArray[3], timeArray[4], timeArray[5]);

            // The register value cell accepts 0 to 999999999 and shows it with nine integer digits
            // and four decimals.
            cellDataBasicModeTotalizer = this.dataRegisterListViewEx.CreateListDecimalSubItem(ref listViewItem, this.registerValue, 0.0, 999999999.0, "000000000.0000", 1, "");
            this.dataRegisterListViewEx.UpdateCellDecimalColor(cellDataBasicModeTotalizer, Color.Black, Color.Red);

            // The reference row is made read-only; the user row built in UpdateUserRegisterValue
            // is left editable.
            this.dataRegisterListViewEx.MakeCellEditable(cellDataTotalizerTime, false);
            this.dataRegisterListViewEx.MakeCellEditable(cellDataTotalizerDate, false);
            this.dataRegisterListViewEx.MakeCellEditable(cellDataBasicModeTotalizer, false);

            // Also sets the cellUser handles that UpdateValues relies on.
            UpdateUserRegisterValue();

        }

        /// <summary>
        /// Rebuilds the editable register row from userRegisterTimeTicks and userRegisterValue.
        /// Load calls it, and so does Restore after copying the reference values back.
        /// </summary>
        private void UpdateUserRegisterValue()
        {
            int[] timeArray = new int[6];

            registerListViewEx.ClearAllItems();
            this.registerListViewEx.GridLines = false;

            this.registerListViewEx.Columns.Add("Parameter", 1, HorizontalAlignment.Left);
            this.registerListViewEx.Columns.Add("Value", 120, HorizontalAlignment.Left);
            this.registerListViewEx.Columns.Add("Value", 120, HorizontalAlignment.Left);
            this.registerListViewEx.Columns.Add("Value", 120, HorizontalAlignment.Left);

            timeConvert.TimeCoversions.TicksToTimeArraySMHDMY(this.userRegisterTimeTicks, timeArray);

            ListViewItem listViewItem = this.registerListViewEx.CreateListItem("");

            cellUserTotalizerTime = this.registerListViewEx.CreateListTimeSubItem(ref listViewItem, timeArray[0], timeArray[1], timeArray[2]);
            cellUserTotalizerDate = this.registerListViewEx.CreateListDateSubItem(ref listViewItem, timeArray[3], timeArray[4], timeArray[5]);

            cellUserBasicModeTotalizer = this.registerListViewEx.CreateListDecimalSubItem(ref listViewItem, this.userRegisterValue, 0.0, 999999999.0, "000000000.0000", 1, "");
            this.registerListViewEx.UpdateCellDecimalColor(cellUserBasicModeTotalizer, Color.Black, Color.Red);
        }

        /// <summary>
        /// Rebuilds the combo box and comboSensors from the shared UnitStore.Units instance and
        /// selects the entry whose code matches userSensor. If no code matches, no entry is
        /// selected by this loop.
        /// </summary>
        private void UpdateSensorTypeCombo()
        {
            UnitStore.Units.sensorTypeStruct mySensor = default(UnitStore.Units.sensorTypeStruct);

            int mySensorTypeCount;

            int i;

            mySensorTypeCount = UnitStore.Units.GetInstance().GetSensorTypeCount();

            this.comboBoxSensorType.Items.Clear();

            comboSensors = new comboSensorItemStruct[mySensorTypeCount];

            for (i = 0; i < mySensorTypeCount; i++)
            {
                UnitStore.Units.GetInstance().GetSensorType(i, out mySensor);
                comboSensors[i].text = mySensor.sensorTypeName;
                comboSensors[i].value = mySensor.sensorTypeCode;
                this.comboBoxSensorType.Items.Add(mySensor.sensorTypeName);
                if (mySensor.sensorTypeCode == userSensor.sensorTypeCode)
                {
                    this.comboBoxSensorType.Text = mySensor.sensorTypeName;
                }
            }

        }


        private void UpdateUserUnitsPulseValueFields()
        {
            this.textBoxUnitsPulse.Text = userUnitsPulse.ToString();
            this.textBoxOffset.Text = userOffset.ToString();
        }

        /// <summary>
        /// Returns the sensor chosen in the dialog; it is only updated by a successful pass through
        /// UpdateValues or by Restore.
        /// </summary>
        public void GetUserSensor(out UnitStore.Units.sensorTypeStruct sensor)
        {
            sensor = userSensor;
        }

        /// <summary>
        /// Checks and commits the edited values, returning true only if the register time falls
        /// inside the graph's data and both text boxes parse as numbers.
        /// </summary>
        private bool UpdateValues()
        {
            bool result = false;
            int i;
            int year;
            int month;
            int day;
            int hour;
            int min;
            int sec;
            double totalizer;

            long fileTimeUTCTicks;
            long endOfFileTimeUTCTicks;

            // The cell handles come from the latest UpdateUserRegisterValue call, which rebuilds
            // the row.
            registerListViewEx.GetCellDecimal(cellUserBasicModeTotalizer, out totalizer);

            registerListViewEx.GetCellDate(cellUserTotalizerDate, out year, out month, out day);
            registerListViewEx.GetCellTime(cellUserTotalizerTime, out hour, out min, out sec);

            long totalizerTimeUTCTicks;

            totalizerTimeUTCTicks = timeConvert.TimeCoversions.TimeDateToTicks(hour, min, sec, year, month, day);

            long length = currentGraphData.graphData.dataInfo.length;
            long sampleTimeTicks = currentGraphData.graphData.dataInfo.sampleTimeTicks;

            fileTimeUTCTicks = currentGraphData.graphData.dataInfo.startTimeUTCTicks;

            // The last sample time is start + sampleTime × (length − 1); for example a start of
            // 1000, a sample time of 10 and a length of 5 give an end of 1040. Both ends of this
            // range are accepted.
            endOfFileTimeUTCTicks = fileTimeUTCTicks + (sampleTimeTicks * (length - 1));

            if ((totalizerTimeUTCTicks >= fileTimeUTCTicks) &&
                (totalizerTimeUTCTicks <= endOfFileTimeUTCTicks))
            {
                result = true;
                // The register time and value are committed before the text boxes are parsed, so
                // they stay updated even if the parse below fails.
                userRegisterTimeTicks = totalizerTimeUTCTicks;
                userRegisterValue = totalizer;

                try
                {
                    userUnitsPulse = (double)Convert.ToDouble(this.textBoxUnitsPulse.Text);
                    userOffset = (double)Convert.ToDouble(this.textBoxOffset.Text);

                    // Maps the selected name back to a code by comparing text. If several entries
                    // share the name, the last one wins; if none matches, userSensor is left
                    // unchanged.
                    for (i = 0; i < comboSensors.Length; i++)
                    {
                        if (this.comboBoxSensorType.Text == comboSensors[i].text)
                        {
                            userSensor.sensorTypeCode = comboSensors[i].value;
                            userSensor.sensorTypeName = comboSensors[i].text;
                        }
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(WordFiles.Words.GetText(600));
                    result = false;
                }
            }
            else
            {
                // Builds the start and end of the data span as "time date" strings, so the error
                // message can show the range the register time must fall in.
                string tempDateString;
                string tempTimeString;

                string tempDateString1;
                string tempTimeString1;

                string startTime;

                timeConvert.TimeCoversions.TicksToTimeString((long)fileTimeUTCTicks, out tempTimeString, true, false, true);
                timeConvert.TimeCoversions.TicksToDateString(fileTimeUTCTicks, out tempDateString);
                tempTimeString += " ";
                tempTimeString += tempDateString;

                startTime = tempTimeString;

                timeConvert.TimeCoversions.TicksToTimeString(endOfFileTimeUTCTicks, out tempTimeString1, true, false, true);
                timeConvert.TimeCoversions.TicksToDateString(endOfFileTimeUTCTicks, out tempDateString1);
                tempTimeString1 += " ";
                tempTimeString1 += tempDateString1;

                MessageBox.Show(WordFiles.Words.GetText(735) + ":\n\n" + startTime + " - " + tempTimeString1, WordFiles.Words.GetText(92), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return result;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The dialog stays open when validation fails, so the user can correct the fields
            // after the message.
            if (UpdateValues())
            {
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Copies every reference value back into the user fields and refreshes the three editable
        /// areas; nothing is committed until OK or Save.
        /// </summary>
        private void buttonRestoreTimes_Click(object sender, EventArgs e)
        {
            userUnitsPulse = unitsPulse;
            userOffset = offset;
            UpdateUserUnitsPulseValueFields();

            userSensor = sensor;
            UpdateSensorTypeCombo();

            userRegisterTimeTicks = registerTimeTicks;
            userRegisterValue = registerValue;
            UpdateUserRegisterValue();
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            if (UpdateValues())
            {
                // Yes instead of OK lets the caller tell a Save from a plain OK; the edited values
                // are committed the same way for both.
                this.DialogResult = System.Windows.Forms.DialogResult.Yes;
                this.Close();
            }
        }
    }
}
