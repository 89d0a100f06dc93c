/*
 * Shows and edits the calibration of one graph: raw mAmV low and high readings, engineering low
 * and high values, a sensor type and a unit index. On load, the working calibration in
 * dataCalibration fills the public user* fields. The private reference set comes from
 * dataCalibrationBackup when that is initialised, and otherwise is a copy of the working values.
 * The reference set is shown in read-only labels, while the user set fills the text boxes and
 * combos. OK and Save both validate through UpdateValues and close with OK or Yes; the caller then
 * reads the user* fields and GetUserSensor, since the shown code writes nothing back to the graph.
 */
using System;
using System.Windows.Forms;
using WordFiles;
using UnitStore;
using ConfigurationStore;
using norvetor;

namespace cyviRel
{
    public partial class DataPropertiesCalibrationFSDForm : Form
    {
        /// <summary>
        /// Pairs a sensor type's display name with its code, so the text selected in the sensor
        /// combo can be mapped back to a code in UpdateValues.
        /// </summary>
        public struct comboSensorItemStruct
        {
            public string text;
            public int value;
        }
        /// <summary>
        /// Rebuilt by UpdateSensorTypeCombo with one entry per sensor type, in Units order; it is
        /// first filled during Load, and UpdateValues loops over it.
        /// </summary>
        comboSensorItemStruct[] comboSensors;

        private string graphNameString;
        /// <summary>
        /// Source of both calibration sets, the graph title and the filename that decides which
        /// fields are shown.
        /// </summary>
        private NorveTorData currentGraphData;

        /// <summary>
        /// Reference set, shown in the upper group and copied back into the user set by the restore
        /// button.
        /// </summary>
        private double mAmVEngUnitsValueHigh;
        private double mAmVEngUnitsValueLow;
        public int mAmVEngUnits;
        public int mAmVRawValueLow;
        public int mAmVRawValueHigh;

        /// <summary>
        /// Working set, edited in the lower group; public so the caller can read the accepted
        /// values once the dialog has closed.
        /// </summary>
        public double usermAmVEngUnitsValueHigh;
        public double usermAmVEngUnitsValueLow;
        public int usermAmVEngUnits;
        public int usermAmVRawValueLow;
        public int usermAmVRawValueHigh;

        /// <summary>
        /// sensor is the reference sensor behind labelDataSensorTypeValue and UpdateUnits;
        /// userSensor is the one chosen in the combo.
        /// </summary>
        public Units.sensorTypeStruct sensor;
        public Units.sensorTypeStruct userSensor;

        /// <summary>
        /// Only stores its inputs; all reading of the graph is left to the Load handler, after the
        /// controls exist.
        /// </summary>
        public DataPropertiesCalibrationFSDForm(string graphName, NorveTorData currentGraph)
        {
            graphNameString = graphName;
            currentGraphData = currentGraph;

            InitializeComponent();

            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
        }

        private void DataPropertiesCalibrationFSDForm_Load(object sender, EventArgs e)
        {
            // The same joined text becomes both the window caption and the header title.
            string s = Words.GetText(171);
            s += " - ";
            s += Words.GetText(482);
            this.Text = s;
            dataPropertiesCalibrationHeaderGrouper.GroupTextBoxTitle = s;
            dataPropertiesCalibrationHeaderGrouper.GroupTextDescriptionBoxTitle = currentGraphData.GetGraphTitle();

            grouperDataCalibration.GroupTextBoxTitle = Words.GetText(449);
            grouperDataCalibrationUpdate.GroupTextBoxTitle = Words.GetText(450);

            labelDataSensorType.Text = Words.GetTextPrompt(444);
            labelSensorType.Text = Words.GetTextPrompt(444);
            buttonRestoreTimes.Text = Words.GetText(446);
            buttonSave.Text = Words.GetText(445);
            buttonOK.Text = Words.GetText(90);
            buttonCancel.Text = Words.GetText(91);

            this.labelDatamAmVRawHighPrompt.Text = Words.GetTextPrompt(483);
            this.labelDatamAmVRawLowPrompt.Text = Words.GetTextPrompt(484);
            this.labelDatamAmVEngUnitsHighPrompt.Text = Words.GetTextPrompt(235);
            this.labelDatamAmVEngUnitsLowPrompt.Text = Words.GetTextPrompt(234);

            this.labelmAmVRawHighPrompt.Text = Words.GetTextPrompt(483);
            this.labelmAmVRawLowPrompt.Text = Words.GetTextPrompt(484);
            this.labelmAmVEngUnitsHighPrompt.Text = Words.GetTextPrompt(235);
            this.labelmAmVEngUnitsLowPrompt.Text = Words.GetTextPrompt(234);

            // Engineering values are stored as integer thousandths, so for example 12500 becomes
            // 12.5 here.
            usermAmVEngUnitsValueHigh = (double)currentGraphData.graphData.dataCalibration.transducermAmVEngUnitsValueHighThousandths;
            usermAmVEngUnitsValueHigh /= 1000.0;
            usermAmVEngUnitsValueLow = (double)currentGraphData.graphData.dataCalibration.transducermAmVEngUnitsValueLowThousandths;
            usermAmVEngUnitsValueLow /= 1000.0;
            usermAmVEngUnits = currentGraphData.graphData.dataCalibration.transducermAmVEngUnits;
            usermAmVRawValueLow = currentGraphData.graphData.dataCalibration.transducermAmVRawValueLow;
            usermAmVRawValueHigh = currentGraphData.graphData.dataCalibration.transducermAmVRawValueHigh;

            // With no backup, the reference set equals the working set, so restoring simply
            // returns to the values as loaded.
            if (currentGraphData.graphData.dataCalibrationBackupInitialised == true)
            {
                mAmVEngUnitsValueHigh = (double)currentGraphData.graphData.dataCalibrationBackup.transducermAmVEngUnitsValueHighThousandths;
                mAmVEngUnitsValueHigh /= 1000.0;
                mAmVEngUnitsValueLow = (double)currentGraphData.graphData.dataCalibrationBackup.transducermAmVEngUnitsValueLowThousandths;
                mAmVEngUnitsValueLow /= 1000.0;
                mAmVEngUnits = currentGraphData.graphData.dataCalibrationBackup.transducermAmVEngUnits;
                mAmVRawValueLow = currentGraphData.graphData.dataCalibrationBackup.transducermAmVRawValueLow;
                mAmVRawValueHigh = currentGraphData.graphData.dataCalibrationBackup.transducermAmVRawValueHigh;
            }
            else
            {
                mAmVEngUnitsValueHigh = usermAmVEngUnitsValueHigh;
                mAmVEngUnitsValueLow = usermAmVEngUnitsValueLow;
                mAmVEngUnits = usermAmVEngUnits;
                mAmVRawValueLow = usermAmVRawValueLow;
                mAmVRawValueHigh = usermAmVRawValueHigh;
            }

            labelDatamAmVRawHigh.Text = mAmVRawValueHigh.ToString();
            labelDatamAmVRawLow.Text = mAmVRawValueLow.ToString();
            labelDatamAmVEngUnitsHigh.Text = mAmVEngUnitsValueHigh.ToString();
            labelDatamAmVEngUnitsLow.Text = mAmVEngUnitsValueLow.ToString();

            // userSensor must be set before UpdateUserValueFields, because the sensor combo
            // selects its item by userSensor.sensorTypeCode.
            userSensor.sensorTypeName = currentGraphData.graphData.dataCalibration.sensorName;
            userSensor.sensorTypeCode = currentGraphData.graphData.dataCalibration.sensorTypeCode;

            UpdateUserValueFields();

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
            labelDataSensorTypeValue.Text = sensor.sensorTypeName;

            // Runs after sensor and mAmVEngUnits are set, since it looks up the reference unit
            // name from both.
            UpdateUnits();

            // With an empty filename, every value field, both unit displays and Save are hidden,
            // leaving the sensor displays, OK, Cancel and Restore.
            if (currentGraphData.graphData.filename.Length == 0)
            {
                labelDatamAmVEngUnitsHigh.Visible = false;
                labelDatamAmVEngUnitsHighPrompt.Visible = false;
                labelDatamAmVEngUnitsLow.Visible = false;
                labelDatamAmVEngUnitsLowPrompt.Visible = false;
                labelDatamAmVRawHigh.Visible = false;
                labelDatamAmVRawHighPrompt.Visible = false;
                labelDatamAmVRawLow.Visible = false;
                labelDatamAmVRawLowPrompt.Visible = false;
                labelDataUnit.Visible = false;

                this.labelmAmVEngUnitsHighPrompt.Visible = false;
                this.labelmAmVEngUnitsLowPrompt.Visible = false;
                this.labelmAmVRawHighPrompt.Visible = false;
                this.labelmAmVRawLowPrompt.Visible = false;
                this.textBoxmAmVEngUnitsHigh.Visible = false;
                this.textBoxmAmVEngUnitsLow.Visible = false;
                this.textBoxmAmVRawHigh.Visible = false;
                this.textBoxmAmVRawLow.Visible = false;

                this.comboBoxUnit.Visible = false;

                buttonSave.Visible = false;
            }
        }

        /// <summary>
        /// Lists every sensor type known to Units and selects the one whose code matches
        /// userSensor; if none matches, the combo is left with no selection. Setting Text on a
        /// DropDownList combo selects the matching item, which raises SelectedIndexChanged and so
        /// runs comboBoxSensorType_SelectedIndexChanged.
        /// </summary>
        private void UpdateSensorTypeCombo()
        {
            int numSensors = Units.GetInstance().GetSensorTypeCount();

            comboBoxSensorType.Items.Clear();
            comboSensors = new comboSensorItemStruct[numSensors];

            // This local shadows the sensor field, so the reference sensor is not touched by the
            // loop.
            Units.sensorTypeStruct sensor = new Units.sensorTypeStruct();
            for (int index = 0; index < numSensors; index++)
            {
                Units.GetInstance().GetSensorType(index, out sensor);
                comboSensors[index].text = sensor.sensorTypeName;
                comboSensors[index].value = sensor.sensorTypeCode;
                comboBoxSensorType.Items.Add(sensor.sensorTypeName);

                if (sensor.sensorTypeCode == userSensor.sensorTypeCode)
                {
                    comboBoxSensorType.Text = sensor.sensorTypeName;
                }
            }
        }

        /// <summary>
        /// Sets labelDataUnit to the name at position mAmVEngUnits among the units for the
        /// configured base type and the reference sensor type. If the index is out of range, for
        /// example 5 with 3 units, the label keeps its previous text.
        /// </summary>
        private void UpdateUnits()
        {
            Units.unitStruct unit = new Units.unitStruct();
            int numUnits, index;
            int sensorType = sensor.sensorTypeCode;

            numUnits = Units.GetInstance().GetCount(Configuration.GetInstance().GetConfiguration().Units.unitsBaseType, sensorType);
            string[] units = new string[numUnits];
            int[] unitIndex = new int[numUnits];

            for (index = 0; index < numUnits; index++)
            {
                Units.GetInstance().GetUnit(index, Configuration.GetInstance().GetConfiguration().Units.unitsBaseType, sensorType, out unit);
                units[index] = unit.unitName;
                unitIndex[index] = index;
                if (unitIndex[index] == mAmVEngUnits)
                {
                    labelDataUnit.Text = units[index];
                }
            }
        }
        /// <summary>
        /// Rebuilds the unit list for userSensor's type and selects position usermAmVEngUnits;
        /// UpdateValues never reads this combo back.
        /// </summary>
        private void UpdateUnitsCombo()
        {
            this.comboBoxUnit.Enabled = false;

            Units.unitStruct unit = new Units.unitStruct();
            int numUnits, index;
            int sensorType = userSensor.sensorTypeCode;

            numUnits = Units.GetInstance().GetCount(Configuration.GetInstance().GetConfiguration().Units.unitsBaseType, sensorType);
            string[] units = new string[numUnits];
            int[] unitIndex = new int[numUnits];
            this.comboBoxUnit.Items.Clear();

            int idx = 0;

            for (index = 0; index < numUnits; index++)
            {
                Units.GetInstance().GetUnit(index, Configuration.GetInstance().GetConfiguration().Units.unitsBaseType, sensorType, out unit);
                units[index] = unit.unitName;
                unitIndex[index] = index;
                // Because the combo was just cleared, the returned position equals index.
                idx = this.comboBoxUnit.Items.Add(unit.unitName);
                if (index == usermAmVEngUnits)
                {
                    this.comboBoxUnit.SelectedIndex = idx;
                }
            }
        }

        /// <summary>
        /// Value boxes first, then the sensor combo before the unit combo, because selecting a
        /// sensor can replace userSensor and rebuild the units.
        /// </summary>
        private void UpdateUserValueFields()
        {
            this.textBoxmAmVRawHigh.Text = usermAmVRawValueHigh.ToString();
            this.textBoxmAmVRawLow.Text = usermAmVRawValueLow.ToString();
            this.textBoxmAmVEngUnitsHigh.Text = usermAmVEngUnitsValueHigh.ToString();
            this.textBoxmAmVEngUnitsLow.Text = usermAmVEngUnitsValueLow.ToString();
            UpdateSensorTypeCombo();
            UpdateUnitsCombo();
        }
        
        /// <summary>
        /// Parses all four boxes with Convert, which uses the current culture. Any empty or
        /// non-numeric entry, or a raw value outside the int range, throws, shows text 600 and
        /// returns false. A zero engineering high shows text 540 and returns false. In both failure
        /// cases no user field is changed.
        /// </summary>
        private bool UpdateValues()
        {
            bool done = true;
            double valueHigh = 0;
            double valueLow = 0;
            int unitsValue = 0;
            int value = 0;

            try
            {
                valueHigh = Convert.ToDouble(this.textBoxmAmVEngUnitsHigh.Text);
                valueLow = Convert.ToDouble(this.textBoxmAmVEngUnitsLow.Text);
                // value receives the raw high and unitsValue the raw low.
                value = Convert.ToInt32(this.textBoxmAmVRawHigh.Text);
                unitsValue = Convert.ToInt32(this.textBoxmAmVRawLow.Text);
                // Only the engineering high is checked; a zero low, or a low above the high, is
                // accepted.
                if (valueHigh != 0)
                {
                    this.usermAmVEngUnitsValueHigh = valueHigh;
                    this.usermAmVEngUnitsValueLow = valueLow;
                    this.usermAmVRawValueHigh = value;
                    this.usermAmVRawValueLow = unitsValue;
                    // Maps the combo text back to a code by name; if no name matches, userSensor
                    // keeps its current value.
                    for (int i = 0; i < comboSensors.Length; i++)
                    {
                        if (comboBoxSensorType.Text == comboSensors[i].text)
                        {
                            userSensor.sensorTypeCode = comboSensors[i].value;
                            userSensor.sensorTypeName = comboSensors[i].text;
                        }
                    }
                }
                else
                {
                    MessageBox.Show(Words.GetTextD(540, (long)0), Words.GetText(539), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    done = false;
                }
            }
            catch (Exception)
            {
                MessageBox.Show(Words.GetText(600));
                done = false;
            }
            return done;
        }

        /// <summary>
        /// Lets the caller fetch the sensor that was accepted by OK or Save.
        /// </summary>
        public void GetUserSensor(out Units.sensorTypeStruct sensor)
        {
            sensor = this.userSensor;
        }

        /// <summary>
        /// OK and Save differ only in the result they return, OK or Yes, which is how the caller
        /// tells them apart.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (UpdateValues() == true)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Copies the reference values and sensor into the working set, then refreshes the lower
        /// group, which reselects the sensor and rebuilds the unit combo.
        /// </summary>
        private void buttonRestoreTimes_Click(object sender, EventArgs e)
        {
            usermAmVRawValueHigh = mAmVRawValueHigh;
            usermAmVRawValueLow = mAmVRawValueLow;
            usermAmVEngUnitsValueHigh = mAmVEngUnitsValueHigh;
            usermAmVEngUnitsValueLow = mAmVEngUnitsValueLow;
            userSensor = sensor;
            UpdateUserValueFields();
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            if (UpdateValues() == true)
            {
                this.DialogResult = DialogResult.Yes;
                this.Close();
            }
        }

        private void comboBoxUnit_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Takes the chosen name, then replaces all of userSensor with the entry Units finds for
        /// that name, before listing the units for its type.
        /// </summary>
        private void comboBoxSensorType_SelectedIndexChanged(object sender, EventArgs e)
        {
            userSensor.sensorTypeName = (string)this.comboBoxSensorType.SelectedItem;
            Units.GetInstance().GetSensorFromName(userSensor.sensorTypeName, out userSensor);
            UpdateUnitsCombo();
        }
    }
}
