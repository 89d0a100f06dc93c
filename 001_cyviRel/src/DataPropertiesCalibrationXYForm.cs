/*
 * Shows a graph's original analogue X/Y calibration, offset and sensor type in read-only labels
 * beside editable copies, and hands the edited values back to the caller. On load, the graph's
 * current calibration fills the user fields and text boxes. The original fields come from the
 * backup calibration when one is initialised, and otherwise from the current values. OK and Save
 * both parse the inputs through UpdateValues before closing, with DialogResult OK or Yes. The
 * caller then reads the public user fields and GetUserSensor. Restore copies the originals back
 * into the user fields and rebuilds the sensor combo.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace cyviRel
{
    public partial class DataPropertiesCalibrationXYForm : Form
    {
        //******************************************************************

        public struct comboSensorItemStruct
        {
            //combo item
            public string text;
            /// <summary>
            /// Pairs a sensor's display name with its type code, so the text selected in the combo
            /// can be mapped back to a code.
            /// </summary>
            public int value;
        }

        /// <summary>
        /// Has the same order and index as the combo items and is rebuilt on every
        /// UpdateSensorTypeCombo call; UpdateValues reads it, so Load must have run first.
        /// </summary>
        private comboSensorItemStruct[] comboSensors;

        string graphNameString;

        private norvetor.NorveTorData currentGraphData;

        /// <summary>
        /// Original values, shown in the read-only labels and used as the source for Restore;
        /// offset is in whole units, not thousandths.
        /// </summary>
        private double calX;
        private double calY;
        private double offset;

        /// <summary>
        /// Edited values read by the caller after the dialog closes; UpdateValues overwrites them
        /// only when the text boxes parse.
        /// </summary>
        public double userCalX;
        public double userCalY;
        public double userOffset;

        /// <summary>
        /// sensor holds the original type for display and Restore; userSensor holds the type chosen
        /// in the combo.
        /// </summary>
        public UnitStore.Units.sensorTypeStruct sensor;
        public UnitStore.Units.sensorTypeStruct userSensor;

        //******************************************************************

        public DataPropertiesCalibrationXYForm(string graphName, norvetor.NorveTorData currentGraph)
        {
            // Stored before InitializeComponent because the Load handler reads the graph data.
            graphNameString = graphName;
            currentGraphData = currentGraph;

            InitializeComponent();

            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
        }

        //******************************************************************

        private void DataPropertiesCalibrationXYForm_Load(object sender, EventArgs e)
        {
            //******************

            string title = WordFiles.Words.GetText(171); //data properties
            title += " - ";
            title += WordFiles.Words.GetText(448);

            Text = title;
            dataPropertiesCalibrationHeaderGrouper.GroupTextBoxTitle = title;
            dataPropertiesCalibrationHeaderGrouper.GroupTextDescriptionBoxTitle = currentGraphData.GetGraphTitle();

            grouperDataCalibration.GroupTextBoxTitle = WordFiles.Words.GetText(449);
            grouperDataCalibrationUpdate.GroupTextBoxTitle = WordFiles.Words.GetText(450);



            labelDataSensorType.Text = WordFiles.Words.GetTextPrompt(444);
            labelSensorType.Text = WordFiles.Words.GetTextPrompt(444);
            buttonRestoreTimes.Text = WordFiles.Words.GetText(446);
            buttonSave.Text = WordFiles.Words.GetText(445);
            buttonOK.Text = WordFiles.Words.GetText(90);
            buttonCancel.Text = WordFiles.Words.GetText(91);

            labelDataCalXPrompt.Text = WordFiles.Words.GetTextPrompt(451);
            labelDataCalYPrompt.Text = WordFiles.Words.GetTextPrompt(452);
            labelDataOffsetPrompt.Text = WordFiles.Words.GetTextPrompt(443);

            labelCalX.Text = WordFiles.Words.GetTextPrompt(451);
            labelCalY.Text = WordFiles.Words.GetTextPrompt(452);
            labelOffet.Text = WordFiles.Words.GetTextPrompt(443);

            //**************************

            userCalX = currentGraphData.graphData.dataCalibration.transducerAnalogX;
            userCalY = currentGraphData.graphData.dataCalibration.transducerAnalogY;
            userOffset = currentGraphData.graphData.dataCalibration.transducerOffsetThousandths;
            // The stored value is in thousandths and the division is done on the double, so 2500
            // becomes 2.5 with no integer truncation.
            userOffset /= 1000;
            
            // The backup holds the values from before any edit; without one, the original and
            // current calibrations are the same.
            if (currentGraphData.graphData.dataCalibrationBackupInitialised == true)
            {
                calX = currentGraphData.graphData.dataCalibrationBackup.transducerAnalogX;
                calY = currentGraphData.graphData.dataCalibrationBackup.transducerAnalogY;
                offset = currentGraphData.graphData.dataCalibrationBackup.transducerOffsetThousandths;
                offset /= 1000;
            }
            else
            {
                calX = userCalX;
                calY = userCalY;
                offset = userOffset;
            }

            labelDataCalX.Text = calX.ToString();
            labelDataCalY.Text = calY.ToString();
            labelDataOffset.Text = offset.ToString();

            // The text boxes show the current user values, not the originals.
            UpdateUserCalXYValueFields();

            //**************************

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

            labelDataSensorTypeValue.Text = sensor.sensorTypeName;

            // Must come after userSensor is set, because the combo selects the entry whose code
            // matches userSensor.
            UpdateSensorTypeCombo();

            // For a graph with no file name, the numeric fields and Save are hidden; the sensor
            // combo, Restore, OK and Cancel stay visible.
            if (currentGraphData.graphData.filename.Length == 0)
            {
                //do not show extra fields if graph was created and not opened from file
                labelDataCalXPrompt.Visible = false;
                labelDataCalYPrompt.Visible = false;
                labelDataOffsetPrompt.Visible = false;
                labelCalX.Visible = false;
                labelCalY.Visible = false;
                labelOffet.Visible = false;
                labelDataCalX.Visible = false;
                labelDataCalY.Visible = false;
                labelDataOffset.Visible = false;
                textBoxCalX.Visible = false;
                textBoxCalY.Visible = false;
                textBoxOffset.Visible = false;
                buttonSave.Visible = false;
            }
        }

        //******************************************************************

        private void UpdateSensorTypeCombo()
        {
            //******************

            int sensorCount = UnitStore.Units.GetInstance().GetSensorTypeCount();
            // Cleared first, so the Restore button can call this method again without duplicating
            // entries.
            comboBoxSensorType.Items.Clear();

            comboSensors = new comboSensorItemStruct[sensorCount];

            UnitStore.Units.sensorTypeStruct tempSensor = new UnitStore.Units.sensorTypeStruct();

            for (int i = 0; i < sensorCount; i++)
            {
                UnitStore.Units.GetInstance().GetSensorType(i, out tempSensor);
                comboSensors[i].text = tempSensor.sensorTypeName;
                comboSensors[i].value = tempSensor.sensorTypeCode;
                comboBoxSensorType.Items.Add(tempSensor.sensorTypeName);

                // If several types share the code, the last one found is selected; if none match,
                // this loop selects nothing.
                if (tempSensor.sensorTypeCode == userSensor.sensorTypeCode)
                {
                    comboBoxSensorType.Text = tempSensor.sensorTypeName;
                }
            }
        }

        //******************************************************************

        private void UpdateUserCalXYValueFields()
        {
            //******************

            textBoxCalX.Text = userCalX.ToString();
            textBoxCalY.Text = userCalY.ToString();
            textBoxOffset.Text = userOffset.ToString();
        }

        //******************************************************************

        private bool UpdateValues()
        {
            bool result = true;

            // Maps the combo text back to a code by name. If no entry is selected, the text
            // matches nothing and userSensor keeps its previous value.
            for (int i = 0; i < comboSensors.Length; i++)
            {
                if (comboBoxSensorType.Text == comboSensors[i].text)
                {
                    userSensor.sensorTypeCode = comboSensors[i].value;
                    userSensor.sensorTypeName = comboSensors[i].text;
                }
            }

            try
            {
                userCalX = Convert.ToDouble(textBoxCalX.Text);
                userCalY = Convert.ToDouble(textBoxCalY.Text);
                userOffset = Convert.ToDouble(textBoxOffset.Text);
            }
            catch (Exception)
            {
                result = false;
                MessageBox.Show(WordFiles.Words.GetText(600));
            }

            return result;
        }

        //******************************************************************

        public void GetUserSensor(out UnitStore.Units.sensorTypeStruct sensor)
        {
            // The struct is assigned by value, so the caller gets a copy that later edits in the
            // dialog do not change.
            sensor = userSensor;
        }

        //******************************************************************

        private void buttonOK_Click(object sender, EventArgs e)
        {
            //******************

            if (UpdateValues() == true)
            {
                // The OK button closes only after every field parses.
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            //******************

            DialogResult = DialogResult.Cancel;
            Close();
        }

        //******************************************************************

        private void buttonRestoreTimes_Click(object sender, EventArgs e)
        {
            // Only the dialog's fields and controls change here; the caller sees the restored
            // values only after OK or Save.
            userCalX = calX;
            userCalY = calY;
            userOffset = offset;
            UpdateUserCalXYValueFields();

            userSensor = sensor;
            // The combo is rebuilt to reselect the original sensor, because the selection follows
            // userSensor.
            UpdateSensorTypeCombo();
        }

        //******************************************************************

        private void buttonSave_Click(object sender, EventArgs e)
        {
            if (UpdateValues() == true)
            {
                // Yes rather than OK tells the caller that Save, not OK, closed the dialog.
                DialogResult = DialogResult.Yes;
                Close();
            }
        }
    }
}
