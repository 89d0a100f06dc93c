/*
 * Dialog that lets the user pick a start and end time to zoom a graph to, keeping the chosen range
 * in static fields that outlive each dialog instance. The constructor derives the span of the
 * graphed data and seeds the static range once; the Load handler fills in localized captions,
 * shows the graph's X limits and the data span, then copies the static range into the pickers. OK
 * reads the pickers back into tick values, orders them and clamps them to the graph's X limits
 * before closing with DialogResult.OK; Cancel leaves the static range untouched.
 */
using System;
using System.Windows.Forms;
using timeConvert;
using WordFiles;
using norvetor;

namespace cyviRel
{
    public partial class FormZoomTimeRegion : Form 
    {
        #region Variables
        private string graphNameString;
        /// <summary>
        /// Supplies the sample interval, sample count and first sample time that the data span is
        /// computed from.
        /// </summary>
        private NorveTorData currentGraphData;
        
        /// <summary>
        /// Queried through GetGraphSize for the X limits that are shown and that the OK handler
        /// clamps to.
        /// </summary>
        private NorveTor graphObject;

        /// <summary>
        /// Static, so only the first dialog constructed with non-null data seeds startTime and
        /// endTime; later dialogs start from the last range accepted with OK.
        /// </summary>
        private static bool initialised = false;

        /// <summary>
        /// Compared with TimeCoversions.tickSecond to decide whether the pickers get sub-second
        /// precision.
        /// </summary>
        long sampleRate;
        long graphStartTime;
        long graphEndTime;


        /// <summary>
        /// Shared by every instance; the OK handler writes the final range here.
        /// </summary>
        public static long startTime;
        public static long endTime;

        #endregion


        public FormZoomTimeRegion(NorveTor graph, string graphName, NorveTorData currentGraph)
        {

            graphObject = graph;
            graphNameString = graphName;
            currentGraphData = currentGraph;

            // Everything below, including building the controls, runs only when currentGraph is
            // not null.
            if (currentGraphData!=null)
            {
                long	length	= currentGraphData.graphData.dataInfo.length;

			    sampleRate				= currentGraphData.graphData.dataInfo.sampleTimeTicks;
			    // The span starts one sample before the recorded start and covers length samples,
			    // e.g. start 1000, sampleRate 10, length 5 gives 990 to 1040.
			    graphStartTime			= currentGraphData.graphData.dataInfo.startTimeUTCTicks - sampleRate;
                graphEndTime = graphStartTime + (sampleRate * length);

                if (!initialised) 
                {
                    startTime			= currentGraphData.graphData.dataInfo.startTimeUTCTicks - sampleRate;
                    endTime = startTime + (sampleRate * length);
                    initialised = true;
                }


                InitializeComponent();

                this.StartPosition = FormStartPosition.CenterParent;
                this.ShowInTaskbar = false;
            }
        }

        #region Event Handlers

        /// <summary>
        /// Captions are set here rather than in the designer so they come from the Words text
        /// table.
        /// </summary>
        private void FormZoomTimeRegion_Load(object sender, EventArgs e)
        {

            this.Text = Words.GetText((int)textIndex.ZoomTimePeriod);
            zoomTimePeriodHeaderGrouper.GroupTextBoxTitle = Words.GetText((int)textIndex.ZoomTimePeriod);
            zoomTimePeriodHeaderGrouper.GroupTextDescriptionBoxTitle = graphNameString;

            grouperDataTimes.GroupTextBoxTitle = Words.GetText((int)textIndex.GraphTimeSpan);

            labelGraphLimits.Text = Words.GetTextPrompt((int)textIndex.ZoomLimits);
            labelCurrentGraphLimits.Text = Words.GetTextPrompt((int)textIndex.CurrentGraphLimits);

            grouperZoomTimesUpdate.GroupTextBoxTitle = Words.GetText((int)textIndex.ZoomPeriod);
            labelStartTime.Text = Words.GetTextPrompt((int)textIndex.StartTime);
            labelEndTime.Text = Words.GetTextPrompt((int)textIndex.EndTime);



            buttonCancel.Text	= Words.GetText((int)textIndex.Cancel);
            buttonOK.Text		= Words.GetText((int)textIndex.OK);
            

            // SET THE Graph limit times (min and max)
            string	timeString;
            string	dateString;

            TimeCoversions.TicksToTimeString(graphObject.GetGraphSize().graphSizeXMin, out timeString, true, false, true);
            TimeCoversions.TicksToDateString(graphObject.GetGraphSize().graphSizeXMin, out dateString);
            string outString = timeString + " " + dateString;

            labelGraphLimitsStartTime.Text = outString;


            TimeCoversions.TicksToTimeString(graphObject.GetGraphSize().graphSizeXMax, out timeString, true, false, true);
            TimeCoversions.TicksToDateString(graphObject.GetGraphSize().graphSizeXMax, out dateString);
            outString = timeString + " " + dateString;

            labelGraphLimitsEndTime.Text = outString;


            // SET THE Graphed data / current graph times (min and max)

                       
            TimeCoversions.TicksToTimeString( graphStartTime, out timeString, true, false, true);
            TimeCoversions.TicksToDateString( graphStartTime, out dateString);
            outString = timeString + " " + dateString;

            labelCurrentGraphStartTime.Text = outString;


            TimeCoversions.TicksToTimeString(graphEndTime, out timeString, true, false, true);
            TimeCoversions.TicksToDateString(graphEndTime, out dateString);
            outString = timeString + " " + dateString;

            labelCurrentGraphEndTime.Text = outString;


            // Runs last so the pickers show the static range, not the data span shown in the
            // labels.
            UpdateUserValueFields();
        }

        /// <summary>
        /// Fills all four pickers from startTime and endTime; each pair gets the same DateTime, and
        /// the Time-format picker shows its time part while the other shows its date part.
        /// </summary>
        void UpdateUserValueFields()
        {
            int[] spdhmy = new int[6];

            // Fills the array as seconds, minutes, hours, day, month, year at indexes 0 to 5, the
            // order the DateTime constructor below reads backwards.
            TimeCoversions.TicksToTimeArraySMHDMY(startTime, spdhmy);

            if (sampleRate < TimeCoversions.tickSecond)
            {
                // The remainder of ticks within one second, divided by 10000, becomes the
                // millisecond argument, e.g. a remainder of 2,500,000 gives 250.
                long oneSecTicks = startTime % (long)TimeCoversions.tickSecond;
                oneSecTicks = oneSecTicks / 10000;

                DateTime startPick = new DateTime(spdhmy[5], spdhmy[4], spdhmy[3], spdhmy[2], spdhmy[1], spdhmy[0], (int)oneSecTicks);

                dateTimePickerStartTime.Value = startPick;
                dateTimePickerStartDate.Value = startPick;

            }
            else
            {
                DateTime startPick = new DateTime(spdhmy[5], spdhmy[4], spdhmy[3], spdhmy[2], spdhmy[1], spdhmy[0]);

                dateTimePickerStartTime.Value = startPick;
                dateTimePickerStartDate.Value = startPick;
            } 


            // END TIME
            TimeCoversions.TicksToTimeArraySMHDMY(endTime, spdhmy);

            if (sampleRate < TimeCoversions.tickSecond)
            {
                long oneSecTicks = endTime % (long)TimeCoversions.tickSecond;
                oneSecTicks = oneSecTicks / 10000;

                DateTime startPick = new DateTime(spdhmy[5], spdhmy[4], spdhmy[3], spdhmy[2], spdhmy[1], spdhmy[0], (int)oneSecTicks);

                dateTimePickerEndTime.Value		= startPick;
                dateTimePickerEndDate.Value		= startPick;
            }
            else
            {
                DateTime startPick = new DateTime(spdhmy[5], spdhmy[4], spdhmy[3], spdhmy[2], spdhmy[1], spdhmy[0]);

                dateTimePickerEndTime.Value		= startPick;
                dateTimePickerEndDate.Value		= startPick;
            }
            
        }


        /// <summary>
        /// Each time comes from two pickers: hours, minutes and seconds from the time picker, day,
        /// month and year from the date picker, so any milliseconds shown in the pickers are
        /// dropped.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            int[]	spdhmy = new int[6];


            DateTime dateStartTime	= dateTimePickerStartTime.Value;
            DateTime dateStartDate	= dateTimePickerStartDate.Value;

            
            spdhmy[0]	= dateStartTime.Second ;
            spdhmy[1]	= dateStartTime.Minute;
            spdhmy[2]	= dateStartTime.Hour;
                                                   
            spdhmy[3]	= dateStartDate.Day;
            spdhmy[4]	= dateStartDate.Month;
            spdhmy[5]	= dateStartDate.Year;

            startTime = TimeCoversions.TimeArraySMHDMYToTicks(spdhmy);



            DateTime dateEndTime = dateTimePickerEndTime.Value;
            DateTime dateEndDate = dateTimePickerEndDate.Value;

            spdhmy[0] = dateEndTime.Second;
            spdhmy[1] = dateEndTime.Minute;
            spdhmy[2] = dateEndTime.Hour;

            spdhmy[3] = dateEndDate.Day;
            spdhmy[4] = dateEndDate.Month;
            spdhmy[5] = dateEndDate.Year;

            endTime = TimeCoversions.TimeArraySMHDMYToTicks(spdhmy);




            // A reversed range is swapped before clamping so the user may enter the ends in either
            // order.
            if (startTime > endTime)
            {

                long temp = startTime;
                startTime = endTime;
                endTime = temp;
            }


            // Clamp both ends into the graph's X limits, e.g. with limits 100 to 200, a start of
            // 50 becomes 100 and an end of 300 becomes 200.
            if (startTime < graphObject.GetGraphSize().graphSizeXMin)
            {
                startTime = graphObject.GetGraphSize().graphSizeXMin;
            }

            if (endTime > graphObject.GetGraphSize().graphSizeXMax)
            {
                endTime = graphObject.GetGraphSize().graphSizeXMax;
            }

            // Clamping can still leave start after end when both entries lie beyond the same
            // limit, e.g. start 250 and end 300 with a maximum of 200 give end 200, so start is
            // pulled down to 200 as well.
            if (startTime > endTime)
            {
                startTime = endTime;
            }

            if (endTime < startTime)
            {
                endTime = startTime;
            }


            // Setting DialogResult tells the caller the static range was updated; Close then ends
            // the modal dialog.
            DialogResult = DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // The static range keeps its previous values, so the next dialog shows the same range.
            DialogResult = DialogResult.Cancel;
            this.Close();   
        }

        private void labelDataStartTime_Click(object sender, EventArgs e)
        {

        }
        #endregion

        private void grouperDataTimes_Load(object sender, EventArgs e)
        {

        }
    }
}
