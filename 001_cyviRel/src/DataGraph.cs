/*
 * Connects a NorveTor graph to the tab page that hosts it and to a data grid. A cursor time is
 * turned into a sample index and then into a grid row, which is selected and scrolled into view.
 * Cursor values, meter values, graph changes and graph removal are passed on to the tab page, and
 * the arrow keys step the tab page's scroll bars. Extra context-menu items are also built here.
 * The key, value and menu methods use parentGraphTabPage without a null check, so SetGraphTabPage
 * must be called before they run.
 */
using System;

using System.Drawing;
using System.Windows.Forms;

using norvetor;

namespace cyviRel
{
    /// <summary>
    /// Subclass of NorveTor that overrides its display, key and menu hooks and forwards them to a
    /// GraphViewTabPage and a GraphDataGrid.
    /// </summary>
    public class DataGraph : NorveTor
    {
        private GraphViewTabPage parentGraphTabPage;
        private GraphDataGrid dataGrid;
        private CustomListView.ListViewEx dataBlockSelectList;

        /// <summary>
        /// All three links start null and are filled in afterwards by the Set methods.
        /// </summary>
        public DataGraph()
        {
            parentGraphTabPage = null;
            dataGrid = null;
            dataBlockSelectList = null;
        }

        public void SetGraphTabPage(GraphViewTabPage graphTabPage)
        {
            parentGraphTabPage = graphTabPage;
        }

        public void SetGrid(GraphDataGrid grid)
        {
            dataGrid = grid;
        }

        public void SetDataBlockSelectionList(CustomListView.ListViewEx list)
        {
            dataBlockSelectList = list;
        }

        public override void DisplayCursorPosition(long cursor_time)
        {
            // Nothing happens until a grid is attached and a current graph exists, since
            // GetCurrentGraph is negative when there is none.
            if ((dataGrid != null) && (GetCurrentGraph() >= 0))
            {
                //get the current graph
                NorveTorData currentGraphData = GetGraphData(GetCurrentGraph());
                //get the index

                long index = cursor_time - currentGraphData.graphData.dataInfo.startTimeUTCTicks;
                // Integer division truncates, so with start 1000, sample 10 and cursor 1250 the
                // index is 25, and 1259 also gives 25.
                index /= currentGraphData.graphData.dataInfo.sampleTimeTicks;

                long dataIndexBase, dataPointIndex;
                // The base class splits the sample index into a block base and a point offset, and
                // their sum is the grid row that the cursor maps to.
                currentGraphData.GetDataIndexBlockAndDataBlockPointIndex(index, out dataIndexBase, out dataPointIndex);
                index = dataIndexBase + dataPointIndex;
                HighlightCursorsDataIndex(index);

            }
        }

        public void HighlightCursorsDataIndex(long index)
        {
            // Clamps the index to the range 0 to RowCount-1. For an empty grid this gives -1, and
            // the range check below then skips all work.
            if (index < 0) index = 0;
            if (index >= dataGrid.RowCount) index = dataGrid.RowCount - 1;

            if ((index >= 0) && (index < dataGrid.RowCount))
            {
                // The current cell is cleared before scrolling, and the last line selects the
                // target row again.
                dataGrid.CurrentCell = null;
                Rectangle rect2 = dataGrid.DisplayRectangle;
                // Rows that fit on screen are estimated from the row height. With 300 px of
                // display and 20 px rows that is 15 rows, divided by 3 gives 5, so the cursor row
                // sits about a third of the way down.
                int rowsDisplayed = rect2.Height / dataGrid.RowTemplate.Height;
                rowsDisplayed /= 3;
                // Rows near the top scroll to themselves so the first displayed row never goes
                // negative. With rowsDisplayed 5, index 3 gives first row 3 and index 40 gives
                // first row 35.
                if (index < rowsDisplayed)
                {
                    dataGrid.FirstDisplayedScrollingRowIndex = (int)index;
                }
                else
                {
                    dataGrid.FirstDisplayedScrollingRowIndex = (int)index - rowsDisplayed;
                }

                dataGrid.CurrentCell = dataGrid[0, (int)index];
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




        /// <summary>
        /// Identity mapping, so values are shown in raw data units. The Y axis reuses it, so both
        /// axes stay consistent.
        /// </summary>
        public override float GetUnitDataValue(float unit_value, int graph_number)
        {
            return unit_value;
        }

        public override float GetYAxisUnitDataValue(float unit_value, int graph_number)
        {
            return GetUnitDataValue(unit_value, graph_number);
        }


        /// <summary>
        /// Intentionally empty: this subclass does no extra work when graph data changes.
        /// </summary>
        public override void UpdateGraphData(int graph_number)
        {
        }



        public override void CurrentGraphChanged(int new_current_graph)
        {
            if (parentGraphTabPage != null)
            {
                parentGraphTabPage.UpdateDataGrid(new_current_graph);
                parentGraphTabPage.UpdateDataBlockSelectionList(new_current_graph);
            }
        }



        /// <summary>
        /// Always returns true after telling the tab page, whether or not a tab page is set.
        /// </summary>
        public override bool RemoveingCurrentGraph(int graphNumber)
        {
            bool result = true;
            if (parentGraphTabPage != null)
            {
                parentGraphTabPage.RemoveingCurrentGraph(graphNumber);
            }
            return result;
        }



        public override void DownKeyPressed()
        {
            // Each arrow key moves its scroll bar by one step, kept between Minimum and Maximum.
            // The base class is then told the new value through VerticalScrollEvent or
            // HorizontalScrollEvent. At either limit nothing changes.
            int value = parentGraphTabPage.vScrollBar1.Value;
            if (value < parentGraphTabPage.vScrollBar1.Maximum)
            {
                value++;
                parentGraphTabPage.vScrollBar1.Value = value;
                this.VerticalScrollEvent(parentGraphTabPage.vScrollBar1.Value);
            }
        }

        public override void UpKeyPressed()
        {
            int value = parentGraphTabPage.vScrollBar1.Value;
            if (value > parentGraphTabPage.vScrollBar1.Minimum)
            {
                value--;
                parentGraphTabPage.vScrollBar1.Value = value;
                this.VerticalScrollEvent(parentGraphTabPage.vScrollBar1.Value);
            }
        }

        public override void LeftKeyPressed()
        {
            int value = parentGraphTabPage.hScrollBar1.Value;
            if (value > parentGraphTabPage.hScrollBar1.Minimum)
            {
                value--;
                parentGraphTabPage.hScrollBar1.Value = value;
                this.HorizontalScrollEvent(parentGraphTabPage.hScrollBar1.Value);
            }
        }

        public override void RightKeyPressed()
        {
            int value = parentGraphTabPage.hScrollBar1.Value;
            if (value < parentGraphTabPage.hScrollBar1.Maximum)
            {
                value++;
                parentGraphTabPage.hScrollBar1.Value = value;
                this.HorizontalScrollEvent(parentGraphTabPage.hScrollBar1.Value);
            }
        }



        /// <summary>
        /// Must match the number of cases in CreateDerivedMenuItem, which covers indices 0 to 7.
        /// </summary>
        public override int GetDerivedMenuItemsCount()
        {
            return 8;
        }

        public override MenuItem CreateDerivedMenuItem(int itemNumber)
        {
            MenuItem menuItem = null;

            // Even indices give "-" separators, which WinForms draws as divider lines. Odd indices
            // give commands whose captions come from WordFiles.Words by id.
            switch (itemNumber)
            {
                case 0:
                    menuItem = new MenuItem("-");
                    break;

                case 1:
                    // The submenu array is kept in a field so
                    // UpdateDerivedMenuItemsForCurrentGraph can reach the calibration entry later.
                    propertiesMenuItems = new MenuItem[2];
                    propertiesMenuItems[0] = new MenuItem(WordFiles.Words.GetTextButton(441),
                        new EventHandler(graphMenuPropertiesTimes));
                    propertiesMenuItems[1] = new MenuItem(WordFiles.Words.GetTextButton(173),
                        new EventHandler(graphMenuPropertiesCalibration));
                    menuItem = new MenuItem(WordFiles.Words.GetText(171), propertiesMenuItems);
                    break;


                case 2:
                    menuItem = new MenuItem("-");
                    break;
 
               case 3:
                    menuItem = new MenuItem(WordFiles.Words.GetTextButton(688),
                        new EventHandler(graphMenuMap));
                    break;

                case 4:
                    menuItem = new MenuItem("-");
                    break;
 
                case 5:
                    menuItem = new MenuItem(WordFiles.Words.GetTextButton(674),
                        new EventHandler(graphMenuCorrelate));
                    break;

                case 6:
                    menuItem = new MenuItem("-");
                    break;
 
                case 7:
                    menuItem = new MenuItem(WordFiles.Words.GetTextButton(676),
                        new EventHandler(graphMenuCompare));
                    break;

           }

            return menuItem;
        }

        /// <summary>
        /// Filled only when item 1 is created, so UpdateDerivedMenuItemsForCurrentGraph needs
        /// CreateDerivedMenuItem(1) to have run first.
        /// </summary>
        private MenuItem[] propertiesMenuItems;


        public override void UpdateDerivedMenuItemsForCurrentGraph()
        {
            // Only ever makes the calibration entry visible; nothing here hides it again.
            if (GetCurrentGraph() >= 0)
            {
                propertiesMenuItems[1].Visible = true;
            }
        }


        public override void DoGraphMenuTimePeriod()
        {
            parentGraphTabPage.DisplayZoomTimePeriodSelect();
        }

        private void graphMenuPropertiesTimes(Object sender, EventArgs e)
        {
            parentGraphTabPage.DisplayCurrentGraphTimeProperties();
        }

        private void graphMenuPropertiesCalibration(Object sender, EventArgs e)
        {
            parentGraphTabPage.DisplayCurrentGraphCalibrationProperties();
        }


        private void graphMenuMap(Object sender, EventArgs e)
        {
            parentGraphTabPage.DisplayCurrentGraphMap();
        }

        private void graphMenuCorrelate(Object sender, EventArgs e)
        {
            // Correlation and compare go to the tab page's parent form, not to the tab page
            // itself.
            parentGraphTabPage.parentForm.DisplayCurrentGraphCrossCorrelation();
        }

        private void graphMenuCompare(Object sender, EventArgs e)
        {
            parentGraphTabPage.parentForm.DisplayCurrentGraphCompare();
        }


    }
}
