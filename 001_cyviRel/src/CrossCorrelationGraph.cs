using System;
using System.Windows.Forms;
using norvetor;

namespace cyviRel
{
    public class CrossCorrelationGraph : NorveTor
    {
        // Tab page that owns this graph; it shows the cursor stats.
        private CrossCorrelationGraphViewTabPage parentGraphTabPage;

        /// <summary>
        /// Public field, kept under its existing name.
        /// </summary>
        public CustomListView.ListViewEx crossCorrelationConigListViewEx1;

        private System.Windows.Forms.MenuItem[] propertiesMenuItems;

        public CrossCorrelationGraph()
        {
            // parent tab page is set later via SetGraphTabPage
            parentGraphTabPage = null;

            // Sets the X axis to plot data values rather than time.
            mGraphXAxisType = GraphAxisType.DataAxis;
        }

        public void SetGraphTabPage(CrossCorrelationGraphViewTabPage graphTabPage)
        {
            parentGraphTabPage = graphTabPage;
        }

        public void SetGrid(GraphDataGrid grid)
        {
        }

        //
        // ==== required overrides from NorveTor ====
        //

        public override void DisplayCursorPosition(long cursor_time)
        {
        }

        public void HighlightCursorsDataIndex(long index)
        {
        }

        // Pushes the value at the cursor to the parent tab page's stats list.
        public override void DisplayGraphValue(
            int graphNumber,
            float dataValue,
            bool dataValid,
            NorveTorData.GraphDataStruct graphData,
            long dataPointIndex
        )
        {
            // Assumes SetGraphTabPage was called with a non-null page first; this method has no
            // null check, unlike RemoveingCurrentGraph. The trailing true is passed
            // unconditionally, whatever dataValid says.
            parentGraphTabPage.UpdateGraphListStatsCursorValue(
                graphNumber,
                dataValue,
                dataPointIndex,
                graphData.dataInfo.length,
                true
            );
        }

        // Cross-correlation values are shown without calibration scaling.
        public override float GetUnitDataValue(float unit_value, int graph_number)
        {
            // passthrough
            return unit_value;
        }

        /// <summary>
        /// Routing through GetUnitDataValue keeps Y-axis readings consistent with any change to the
        /// single conversion rule.
        /// </summary>
        public override float GetYAxisUnitDataValue(float unit_value, int graph_number)
        {
            // passthrough
            return GetUnitDataValue(unit_value, graph_number);
        }

        public override void UpdateGraphData(int graph_number)
        {
        }

        // Cross-correlation graphs are removable; the parent does the cleanup.
        public override bool RemoveingCurrentGraph(int graphNumber)
        {
            // Always true, so the base graph removes the graph even when no parent tab page is
            // attached to clean up.
            bool remove_graph = true;
            if (parentGraphTabPage != null)
            {
                parentGraphTabPage.RemoveingCurrentGraph(graphNumber);
            }
            return remove_graph;
        }

        //
        // ==== Derived right-click menus for THIS graph only ====
        //

        public override int GetDerivedMenuItemsCount()
        {
            // Zero derived items, so CreateDerivedMenuItem is not expected to be asked for any
            // item.
            return 0;
        }

        public override MenuItem CreateDerivedMenuItem(int itemNumber)
        {
            return null;
        }

        // Hides the calibration menu item when the current graph has no calibration.
        public override void UpdateDerivedMenuItemsForCurrentGraph()
        {
            // A negative current-graph index means no graph is selected; the menu visibility is
            // then left as it was.
            if (GetCurrentGraph() >= 0)
            {
                if (GetGraphData(GetCurrentGraph()).graphData.dataCalibration.calMode
                    == NorveTorData.GraphCalibrationType.none)
                {
                    // Index 1 is the calibration entry; the null check skips the update while the
                    // properties menu has not been built.
                    if (propertiesMenuItems != null)
                        propertiesMenuItems[1].Visible = false;
                }
                else
                {
                    if (propertiesMenuItems != null)
                        propertiesMenuItems[1].Visible = true;
                }
            }
        }

        /// <summary>
        /// Menu handlers forward to the parent tab page and need it set.
        /// </summary>
        private void graphMenuPropertiesTimes(Object sender, EventArgs e)
        {
            parentGraphTabPage.DisplayCurrentGraphTimeProperties();
        }

        private void graphMenuPropertiesCalibration(Object sender, EventArgs e)
        {
            parentGraphTabPage.DisplayCurrentGraphCalibrationProperties();
        }
    }
}
