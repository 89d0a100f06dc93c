/*
 * Specialises the NorveTor graph control for the compare-graph view. The base control calls these
 * overrides, which forward cursor and meter values, current-graph changes, removals and menu
 * actions to the owning CompareGraphViewTabPage, and which scroll a data grid to the row under the
 * graph cursor. The owner, grid and block list are attached after construction through the three
 * setters. Several handlers use parentGraphTabPage or dataGrid without a null check, so these must
 * be set first. Unit conversion returns values unchanged. The graph context menu gains a
 * separator, a data-properties submenu and another separator.
 */
using System;
using norvetor;
using CustomListView;
using WordFiles;
using System.Windows.Forms;
using System.Drawing;

namespace cyviRel
{
    public class DataCompareGraph : NorveTor
    {
        private CompareGraphViewTabPage parentGraphTabPage;

        GraphDataGrid dataGrid;
        ListViewEx dataBlockSelectList;

        /// <summary>
        /// Filled only when menu item 1 is created; UpdateDerivedMenuItemsForCurrentGraph indexes
        /// into it, so it is null until then.
        /// </summary>
        MenuItem[] propertiesMenuItems;

        public DataCompareGraph()
        {
            parentGraphTabPage = null;
            dataGrid = null;
            dataBlockSelectList = null;
        }

        public void SetGraphTabPage(CompareGraphViewTabPage graphTabPage)
        {
            parentGraphTabPage = graphTabPage;
        }

        public void SetGrid(GraphDataGrid grid)
        {
            dataGrid = grid;
        }

        public void SetDataBlockSelectionList(ListViewEx list)
        {
            dataBlockSelectList = list;
        }

        public override void DisplayCursorPosition(long cursor_time)
        {
            if (dataGrid != null)
            {
                if (GetCurrentGraph() >= 0)
                {
                    NorveTorData graphData = GetGraphData(GetCurrentGraph());

                    // Cursor time becomes a sample count from the graph start. For example, a
                    // cursor 500 ticks after the start at 100 ticks per sample gives offset 5;
                    // integer division truncates any remainder.
                    long timeOffset = cursor_time - graphData.graphData.dataInfo.startTimeUTCTicks;
                    timeOffset /= (long) (graphData.graphData.dataInfo.sampleTimeTicks);

                    long dataIndex, dataBlockPointIndex;

                    // The sample offset is split into a data index and a point index within its
                    // block, and their sum is used as the grid row to highlight.
                    graphData.GetDataIndexBlockAndDataBlockPointIndex(timeOffset, out dataIndex, out dataBlockPointIndex);
                    timeOffset = dataIndex + dataBlockPointIndex;

                    HighlightCursorsDataIndex(timeOffset);
                }
            }
        }

        public void HighlightCursorsDataIndex(long index)
        {
            // Out-of-range indices are clamped to the first or last row. With an empty grid the
            // index ends at -1, and the guard below skips all scrolling.
            if (index < 0)
                index = 0;

            if (index >= dataGrid.RowCount)
                index = dataGrid.RowCount -1;

            if ((index >= 0) && (index < dataGrid.RowCount))
            {
                dataGrid.CurrentCell = null;

                Rectangle gridRect = dataGrid.DisplayRectangle;

                // Rows visible, from the row height; a third of it is the margin left above the
                // chosen row, e.g. 30 rows puts the row 10 below the top.
                int visibleRows =
                    gridRect.Height / dataGrid.RowTemplate.Height;

                visibleRows /= 3;

                // For rows in the first third, index - visibleRows would be negative, so the row
                // itself becomes the top visible row. Later rows get visibleRows rows above them.
                if (index < visibleRows)
                {
                    dataGrid.FirstDisplayedScrollingRowIndex = (int) index;
                }
                else
                {
                    dataGrid.FirstDisplayedScrollingRowIndex = (int) index - visibleRows;
                }

                // Making column 0 of the row current selects that row as the highlighted sample.
                dataGrid.CurrentCell = dataGrid[0,(int) index];
            }
        }

        public override void DisplayGraphValue(int graphNumber, float dataValue, bool dataValid, NorveTorData.GraphDataStruct graphData, long dataPointIndex)
        {
            parentGraphTabPage.UpdateGraphListStatsCursorValue(graphNumber, dataValue, dataValid);
        }

        public override void DisplayGraphMeterValue(int graphNumber, double meterValue, bool dataValid)
        {
            parentGraphTabPage.UpdateGraphListStatsMeterValue(graphNumber, meterValue, dataValid);
        }

        public override float GetUnitDataValue(float unit_value, int graph_number)
        {
            // The value passed in is returned unchanged, so the Y axis below shows the same values
            // as well.
            return unit_value;
        }

        public override float GetYAxisUnitDataValue(float unit_value, int graph_number)
        {
            return GetUnitDataValue(unit_value, graph_number);
        }

        public override void UpdateGraphData(int graph_number)
        {
		}

        public override void CurrentGraphChanged(int new_current_graph)
        {
            if (parentGraphTabPage != null)
            {
                // Both the grid and the block selection list are rebuilt for the newly current
                // graph; nothing happens until a tab page is attached.
                parentGraphTabPage.UpdateDataGrid(new_current_graph);
                parentGraphTabPage.UpdateDataBlockSelectionList(new_current_graph);
            }
        }

        public override bool RemoveingCurrentGraph(int graphNumber)
        {
            // Removal is never vetoed: the owner is told about it, and true is returned
            // regardless.
            bool okToRemoveCurrentGraph = true;

            if (parentGraphTabPage != null)
            {
                parentGraphTabPage.RemoveingCurrentGraph(graphNumber);
            }

            return okToRemoveCurrentGraph;
        }
        public override void DownKeyPressed()
        {
            // Each arrow key moves its matching scroll bar one step, bounded by Minimum and
            // Maximum, and passes the new position to the base scroll handler. At a limit the key
            // does nothing.
            int vscrollValue = parentGraphTabPage.vScrollBar1.Value;

            if (vscrollValue < parentGraphTabPage.vScrollBar1.Maximum)
            {
                vscrollValue++;
                parentGraphTabPage.vScrollBar1.Value = vscrollValue;
                VerticalScrollEvent(parentGraphTabPage.vScrollBar1.Value);
            }
        }
        public override void UpKeyPressed()
        {
            int vscrollValue = parentGraphTabPage.vScrollBar1.Value;

            if (vscrollValue > parentGraphTabPage.vScrollBar1.Minimum)
            {
                vscrollValue--;
                parentGraphTabPage.vScrollBar1.Value = vscrollValue;
                VerticalScrollEvent(parentGraphTabPage.vScrollBar1.Value);
            }
        }

        public override void LeftKeyPressed()
        {
            int hscrollValue = parentGraphTabPage.hScrollBar1.Value;

            if (hscrollValue > parentGraphTabPage.hScrollBar1.Minimum)
            {
                hscrollValue--;
                parentGraphTabPage.hScrollBar1.Value = hscrollValue;
                HorizontalScrollEvent(parentGraphTabPage.hScrollBar1.Value);
            }
        }

        public override void RightKeyPressed()
        {
            int hscrollValue = parentGraphTabPage.hScrollBar1.Value;

            if (hscrollValue < parentGraphTabPage.hScrollBar1.Maximum)
            {
                hscrollValue++;
                parentGraphTabPage.hScrollBar1.Value = hscrollValue;
                HorizontalScrollEvent(parentGraphTabPage.hScrollBar1.Value);
            }
        }


        public override int GetDerivedMenuItemsCount()
        {
            // Must match the cases in CreateDerivedMenuItem. Items 0 to 2 are a separator, the
            // data-properties submenu and another separator; any other number yields null.
            int count = 3;
            return count;
        }

        public override MenuItem CreateDerivedMenuItem(int itemNumber)
        {
            MenuItem derivedMenuItem = null;

            switch (itemNumber)
            {
                case 0:
                    derivedMenuItem = new MenuItem("-");
                    break;
                case 1:
                    // Recreated each time item 1 is built, so the visibility update below always
                    // refers to the latest submenu.
                    propertiesMenuItems = new MenuItem[2];

                    propertiesMenuItems[0] = new MenuItem(Words.GetTextButton((int)textIndex.Times), new EventHandler(graphMenuPropertiesTimes));
                    propertiesMenuItems[1] = new MenuItem(Words.GetTextButton((int)textIndex.Calibration), new EventHandler(graphMenuPropertiesCalibration));
                    derivedMenuItem = new MenuItem(Words.GetText((int)textIndex.DataProperties), propertiesMenuItems);
                    break;
                case 2:
                    derivedMenuItem = new MenuItem("-");
                    break;
             }
            
            return derivedMenuItem;
        }

        public override void UpdateDerivedMenuItemsForCurrentGraph()
        {
            if (GetCurrentGraph() >= 0)
            {
                NorveTorData graphData = GetGraphData(GetCurrentGraph());

                // Only the calibration entry is changed, and only while a current graph exists.
                propertiesMenuItems[1].Visible = true;
            }
        }

        public override void DoGraphMenuTimePeriod()
        {
            // The time-period menu action is handed to the owning page, which shows its zoom
            // period selection.
            parentGraphTabPage.DisplayZoomTimePeriodSelect();
        }

        private void graphMenuPropertiesTimes(object sender, System.EventArgs e)
        {
            parentGraphTabPage.DisplayCurrentGraphTimeProperties();
        }
        private void graphMenuPropertiesCalibration(object sender, System.EventArgs e)
        {
            parentGraphTabPage.DisplayCurrentGraphCalibrationProperties();
        }
    }

}
