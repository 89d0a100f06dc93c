using System;
using Microsoft.Win32;
using System.Resources;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using CustomListView;
using norvetor;


namespace cyviRel
{
    public class PipeTestGraph : NorveTor
    {
        #region class variables

        // Variables
        PipeTestGraphViewTabPage parentGraphTabPage;

        public ListViewEx pipeTestConigListViewEx1;

        // Menu items (need to keep track of some so they can be enabled/disabled)
        private System.Windows.Forms.MenuItem[] propertiesMenuItems = null;

        #endregion class variables


        #region constructors/destructors

        /// <summary>
        ///   Default constructor for creating graph objects.
        /// </summary>
        public PipeTestGraph()
        {
            this.parentGraphTabPage = null;
        }

        #endregion constructors/destructors


        #region display methods

        /// <summary>
        /// The owning page receives removal notices and opens the time and calibration property
        /// views.
        /// </summary>
        public void SetGraphTabPage(PipeTestGraphViewTabPage graphTabPage)
        {
            this.parentGraphTabPage = graphTabPage;
        }


        public void SetGrid(GraphDataGrid grid)
        {
        }


        /// <summary>
        ///   Displays graph's cursor position labels
        /// </summary>
        /// <param name="cursor_time">
        ///   time of cursor
        /// </param>
        public override void DisplayCursorPosition(long cursor_time)
        {
        }


        public void HighlightCursorsDataIndex(long index)
        {
        }



        /// <summary>
        ///   DisplayGraphValue
        /// </summary>
        /// <param name="graphNumber">
        ///   graph_number
        /// </param>
        /// <param name="dataValue">
        ///   dataValue
        /// </param>
        /// <param name="dataValid">
        ///   dataValid
        /// </param>
        public override void DisplayGraphValue(int graphNumber, float dataValue,
                                bool dataValid, NorveTorData.GraphDataStruct graphData, long dataPointIndex)
        {
        }


        public override void DisplayGraphMeterValue(int graphNumber, double meterValue,
                                                bool dataValid)
        {
        }


        // Function to change from value to unit values
        public override float GetUnitDataValue(float unit_value, int graph_number)
        {
            // Values pass through unchanged, so a stored 12.5 is shown as 12.5 in units.
            float returnValue = unit_value;

            return returnValue;
        }


        // Function to change from value to unit values
        public override float GetYAxisUnitDataValue(float unit_value, int graph_number)
        {
            // The Y axis uses the same unchanged conversion as data values.
            return GetUnitDataValue(unit_value, graph_number);
        }


        /// <summary>
        ///   Update graph text box
        /// </summary>
        /// <param name="graph_number">
        ///   graph_number
        /// </param>
        public override void UpdateGraphData(int graph_number)
        {
            // Does nothing for Log View
        }


        /// <summary>
        ///   Updates GraphDataSet if graph is being removed
        /// </summary>
        /// <param name="graph_number">
        ///   graph_number being removed
        /// </param>
        /// <returns>
        ///   true if removing should ocurr (graphData set correctly) and false if not
        /// </returns>
        public override bool RemoveingCurrentGraph(int graphNumber)
        {
            // Removal is never refused here, whatever the tab page does with the notice.
            bool rtnValue = true;

            // Without a tab page the removal is still allowed; the page is only notified when one
            // has been set.
            if (this.parentGraphTabPage != null)
            {
                this.parentGraphTabPage.RemoveingCurrentGraph(graphNumber);
            }

            return rtnValue;
        }

        #endregion dispaly methods


        #region menu item methods

        public override int GetDerivedMenuItemsCount()
        {
            // A count of zero means this graph adds no derived menu items of its own, so
            // CreateDerivedMenuItem returning null is never needed.
            return 0;
        }


        public override MenuItem CreateDerivedMenuItem(int itemNumber)
        {
            return null;
        }
  

        public override void UpdateDerivedMenuItemsForCurrentGraph()
        {
            // A negative current graph means no graph is selected, so the menu is left exactly as
            // it was.
            if (GetCurrentGraph() >= 0)
            {
                // Only the calibration mode of the current graph decides the entry's visibility; a
                // mode of none hides it, every other mode shows it.
                if (GetGraphData(GetCurrentGraph()).graphData.dataCalibration.calMode == NorveTorData.GraphCalibrationType.none)
                {
                    // hide it
                    if (this.propertiesMenuItems != null)
                    {
                        // Index 1 is the calibration properties entry; the array must hold at
                        // least two items once it is assigned.
                        this.propertiesMenuItems[1].Visible = false;
                    }
                }
                else
                {
                    // Enable it to display for all other graph types
                    if (this.propertiesMenuItems != null)
                    {
                        this.propertiesMenuItems[1].Visible = true;
                    }
                }
            }
        }


        private void graphMenuPropertiesTimes(Object sender, EventArgs e)
        {
            // Assumes SetGraphTabPage has been called before the menu can raise this handler; the
            // field is null from construction until then.
            this.parentGraphTabPage.DisplayCurrentGraphTimeProperties();
        }


        private void graphMenuPropertiesCalibration(Object sender, EventArgs e)
        {
            this.parentGraphTabPage.DisplayCurrentGraphCalibrationProperties();
        }

        #endregion menu item methods

    }
}
