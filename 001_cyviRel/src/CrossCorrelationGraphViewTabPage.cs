/*
 * Builds and drives a tab page that shows a cross-correlation graph. The graph sits with its
 * scroll bars in the left pane of a side-by-side splitter, a two-column settings list sits in the
 * right pane, and a statistics table sits in the bottom pane of a top-and-bottom splitter. Series
 * are added through LoadData, which registers each one with the graph and adds a table row tagged
 * with the graph number. Selection, colour, statistics and cursor readouts are all matched through
 * that number. The remaining methods act on the graph's current series: exporting or opening it as
 * a file, changing its timing or calibration and redrawing it, or printing the page with the table
 * under the graph.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using CustomListView;
using norvetor;
using UnitStore;
using LocationConfigurationStore;
using splitcontainerex;
using timeConvert;
using exportdata;
using System.Diagnostics;
using ConfigurationStore;
using gcrdatabase;
using printingHeadersFooters;
using WordFiles;

namespace cyviRel
{
    //***********************************
    //**	Cross correlation tab page	**
    //***********************************
    public class CrossCorrelationGraphViewTabPage : TabPage
    {
        /// <summary>
        /// Top/bottom splitter: Panel1 holds the graph splitter and Panel2 holds the statistics
        /// table. FixGraphStatsSplitter and ResizeGraphListViewHeight move its SplitterDistance as
        /// table rows are added or removed.
        /// </summary>
        public SplitContainer splitterGraphStats;
        /// <summary>
        /// Left/right splitter inside the top pane: Panel1 holds the graph and its scroll bars,
        /// Panel2 holds the cross-correlation settings list.
        /// </summary>
        SplitContainerEx splitterGraphCursorValues;

        /// <summary>
        /// Owning form; property displays, mouse handling and line-type defaults are delegated to
        /// it.
        /// </summary>
        Form1 parentForm;
        /// <summary>
        /// Graph control that stores every series by graph number and tracks which one is current;
        /// most methods here read or change data through it.
        /// </summary>
        public CrossCorrelationGraph dataGraph;
        /// <summary>
        /// Scroll bars are created here but handed to the graph in InitialiseGraph; their
        /// ValueChanged events feed positions back to the graph.
        /// </summary>
        HScrollBar hScrollBar1;
        VScrollBar vScrollBar1;

        /// <summary>
        /// Statistics table with one row per loaded series; each row's Tag holds the graph number,
        /// which the selection, colour, statistics and cursor code use to find the series.
        /// </summary>
        public ListViewEx listViewEx1;

        /// <summary>
        /// Keeps the name passed to the constructor.
        /// </summary>
        public string realTabName;

        public long pipeVelocity = 1000;
        public double pipeLength = 100;

        /// <summary>
        /// Name/value list with a label column and a value column, filled by
        /// InitialiseCrossCorrelationConfig with the two source series and the peak lag.
        /// </summary>
        public ListViewEx crossCorrelationConigListViewEx1;

        TabControl tabCtrl;
        //*****************************
        //**	On create					**
        //*****************************
        public CrossCorrelationGraphViewTabPage(Form1 parent,string tabName,TabControl tabctrl)
            : base(tabName)
        {
            tabCtrl = tabctrl;

            parentForm = parent;

            realTabName = tabName;

            // All child controls and the graph are built before the constructor returns, so the
            // page can take data straight away.
            InitialiseSplitter();
        }
        public void InitialiseSplitter()
        {
            // The graph/settings splitter is configured first because it is nested inside the
            // statistics splitter's top pane further down.
            splitterGraphCursorValues = new SplitContainerEx();

            splitterGraphCursorValues.Panel1MinSize = 0;
            // A 10-pixel minimum keeps a sliver of the settings pane, while the graph pane may
            // shrink to nothing.
            splitterGraphCursorValues.Panel2MinSize = 10;
            splitterGraphCursorValues.Orientation = Orientation.Vertical;
            splitterGraphCursorValues.Dock = DockStyle.Fill;
            splitterGraphCursorValues.InitHide();


            // Both statistics panes have a minimum size of 0, so ResizeGraphListViewHeight can
            // push the splitter to the full height and hide the table when it is empty.
            splitterGraphStats = new SplitContainer();

            splitterGraphStats.Panel1MinSize = 0;
            splitterGraphStats.Panel2MinSize = 0;
            splitterGraphStats.Orientation = Orientation.Horizontal;
            splitterGraphStats.Dock = DockStyle.Fill;

            hScrollBar1 = new HScrollBar();
            hScrollBar1.Dock = DockStyle.Bottom;
            hScrollBar1.Name = "hScrollBar1";
            // Scroll changes go straight to the graph through the handlers further down. The graph
            // receives the scroll bars themselves in InitialiseGraph.
            hScrollBar1.ValueChanged += new EventHandler(hScrollBar_ValueChanged);

            vScrollBar1 = new VScrollBar();
            vScrollBar1.Dock = DockStyle.Right;
            vScrollBar1.Name = "vScrollBar1";
            vScrollBar1.ValueChanged += new EventHandler(vScrollBar_ValueChanged);



            dataGraph = new CrossCorrelationGraph();
            dataGraph.Dock = DockStyle.Fill;
            // Entering the graph with the mouse is reported to the parent form (see
            // dataGraph_MouseEnter).
            dataGraph.MouseEnter += new EventHandler(dataGraph_MouseEnter);

            // Gives the graph a reference back to this page.
            dataGraph.SetGraphTabPage(this);

            // Labels for the graph are looked up by index in the word table. The arguments are
            // positional, so their order has to match SetText's parameter order exactly.
            dataGraph.SetText(WordFiles.Words.GetText(21),
                            WordFiles.Words.GetText(22),
                            WordFiles.Words.GetText(23),
                            WordFiles.Words.GetText(24),
                            WordFiles.Words.GetText(25),
                            WordFiles.Words.GetText(26),
                            WordFiles.Words.GetText(437),
                            WordFiles.Words.GetText(438),
                            WordFiles.Words.GetText(439),
                            WordFiles.Words.GetText(440),

                            WordFiles.Words.GetText(27),
                            WordFiles.Words.GetText(28),
                            WordFiles.Words.GetText(29),
                            WordFiles.Words.GetText(30),
                            WordFiles.Words.GetText(31),
                            WordFiles.Words.GetText(32),
                            WordFiles.Words.GetText(33),
                            WordFiles.Words.GetText(34),
                            WordFiles.Words.GetText(35),
                            WordFiles.Words.GetText(36),
                            WordFiles.Words.GetText(37),
                            WordFiles.Words.GetText(38),
                            WordFiles.Words.GetText(39),
                            WordFiles.Words.GetText(40),
                            WordFiles.Words.GetText(681),
                            WordFiles.Words.GetText(41),
                            WordFiles.Words.GetText(42),
                            WordFiles.Words.GetText(132));


            // The configured default zoom mode selects which zoom flag the graph starts with. A
            // value of 0, or any value other than 1, 2 or 3, sets no flag and leaves the graph's
            // own default.
            switch (ConfigurationStore.Configuration.GetInstance().
                GetConfigurationDefaultZoomMode())
            {
                case 1:
                    dataGraph.SetZoomRegionFlag();
                    break;
                case 2:
                    dataGraph.SetZoomXRegionFlag();
                    break;
                case 3:
                    dataGraph.SetZoomYRegionFlag();
                    break;
                case 0:
                default:
                    break;
            }

            // The statistics table is configured before CreateGraphListView adds its columns and
            // hooks the selection handler.
            listViewEx1 = new ListViewEx();
            listViewEx1.ShowItemToolTips = true;
            listViewEx1.FullRowSelect = true;

            listViewEx1.Dock = DockStyle.Fill;

            listViewEx1.View = View.Details;
            listViewEx1.BorderStyle = BorderStyle.None;
            listViewEx1.shadeAllItemBackgrounds = true;

            listViewEx1.Size = new Size(100, 0);

            CreateGraphListView();


            // The settings list is built the same way. Its first column takes a header from the
            // word table and its second has a blank header, so it reads as label/value pairs.
            crossCorrelationConigListViewEx1 = new ListViewEx();
            crossCorrelationConigListViewEx1.ShowItemToolTips = true;
            crossCorrelationConigListViewEx1.FullRowSelect = true;

            crossCorrelationConigListViewEx1.Dock = DockStyle.Fill;

            crossCorrelationConigListViewEx1.View = View.Details;
            crossCorrelationConigListViewEx1.BorderStyle = BorderStyle.None;
            crossCorrelationConigListViewEx1.shadeAllItemBackgrounds = true;

            // The 360-pixel width is the starting size of the settings pane; FixGraphStatsSplitter
            // later sizes that pane from the list's preferred width.
            crossCorrelationConigListViewEx1.Size = new Size(360, 0);


            crossCorrelationConigListViewEx1.Columns.Add(WordFiles.Words.GetText(680), 150, HorizontalAlignment.Left);
            crossCorrelationConigListViewEx1.Columns.Add("", 200, HorizontalAlignment.Left);


            splitterGraphStats.Panel2.Controls.Add(listViewEx1);

            splitterGraphStats.Panel2.Controls.Add(listViewEx1);

            // The graph and both scroll bars share Panel1. The scroll bars dock to the bottom and
            // right edges and the graph fills the rest.
            splitterGraphCursorValues.Panel1.Controls.Add(dataGraph);
            splitterGraphCursorValues.Panel1.Controls.Add(hScrollBar1);
            splitterGraphCursorValues.Panel1.Controls.Add(vScrollBar1);

            splitterGraphCursorValues.Panel2.Controls.Add(crossCorrelationConigListViewEx1);





            // Nesting the graph/settings splitter in the top pane gives the final layout: graph
            // and settings side by side above the statistics table.
            splitterGraphStats.Panel1.Controls.Add(splitterGraphCursorValues);

            Color bgColor = Color.FromArgb(220, 232, 249);
            listViewEx1.BackColor = bgColor;

            // The controls have to be in the tab page before InitialiseGraph and the splitter
            // distances below, which size against the current client area.
            this.Controls.Add(splitterGraphStats);

            InitialiseGraph();

            // Leaves 30 pixels for the statistics pane under the graph; ClientRectangle.Y is
            // normally 0, so this is height minus 30.
            splitterGraphStats.SplitterDistance = splitterGraphStats.ClientRectangle.Y
                                                + splitterGraphStats.ClientRectangle.Height
                                                - 30;

            splitterGraphCursorValues.DisplayPane1();

            splitterGraphCursorValues.DisplayPane1();

            // Places the vertical splitter 71 pixels from the right edge, leaving a narrow
            // settings pane until FixGraphStatsSplitter resizes it.
            splitterGraphCursorValues.SplitterDistance = splitterGraphCursorValues.ClientRectangle.X
                                                       + splitterGraphCursorValues.ClientRectangle.Width
                                                       - 71;
        }

        void CrossCorrelationConfigUserEvent(object sender, EventArgs e)
        {
            crossCorrelationConigListViewEx1.GetUserEventCellItemReference();
        }

        /// <summary>
        /// Fills the settings list for a correlation result. graphData is the correlation series,
        /// and graph1 and graph2 are the two source series whose titles make up the first two rows.
        /// The third row shows the lag of the correlation peak in milliseconds. None of the ref
        /// parameters are reassigned.
        /// </summary>
        public void InitialiseCrossCorrelationConfig(ref NorveTorData graphData, ref NorveTorData graph1, ref NorveTorData graph2)
        {
            ListViewItem sensorTypeItem = crossCorrelationConigListViewEx1.CreateListItem(Words.GetTextD(20, 1));
            crossCorrelationConigListViewEx1.CreateListPromptSubItem(ref sensorTypeItem, graph1.graphData.graphTitle, 1, "");

            ListViewItem sensorTypeItem2 = crossCorrelationConigListViewEx1.CreateListItem(Words.GetTextD(20, 2));
            crossCorrelationConigListViewEx1.CreateListPromptSubItem(ref sensorTypeItem2, graph2.graphData.graphTitle, 1, "");



            float minY;
            // The peak search starts from element 0 with maxX at 0. Because the comparison below
            // is a strict greater-than, the earliest index wins when several samples share the
            // highest value.
            float maxY = graphData.GetGraphDataValue(0).yValue;
            long maxX = 0;

            for (int i = 1; i < graphData.graphData.dataInfo.length; i++)
            {
                float tmpY = graphData.GetGraphDataValue(i).yValue;
                if (tmpY > maxY)
                {
                    maxY = tmpY;
                    maxX = i;
                }
            }
            // The lag is measured in the sample interval of the first source series, not of the
            // correlation series.
            long pipeTimeMilliseconds = graph1.graphData.dataInfo.sampleTimeTicks;
            // tickSecond/1000 is the number of ticks per millisecond. The long division truncates,
            // so any fraction of a millisecond in the sample interval is dropped.
            pipeTimeMilliseconds /= TimeCoversions.tickSecond / 1000;

            // Takes the peak index relative to the middle of the correlation. For example, with 61
            // points, length/2 is 30 by integer division; a peak at index 40 gives +10, a peak at
            // 30 gives 0, and a peak at 20 gives -10. The result is computed as a long and stored
            // in the float.
            minY = maxX - graphData.graphData.dataInfo.length / 2;

            // Scale the centred index by the first series' sample time in whole milliseconds.
            // Example: 30 samples of 500 ms give 15000 ms.
            minY *= pipeTimeMilliseconds;

            // The third row's label comes from the word table, and its value is the millisecond
            // lag in float's default ToString format.
            ListViewItem sensorTypeItem3 = crossCorrelationConigListViewEx1.CreateListItem(Words.GetText(679));
            crossCorrelationConigListViewEx1.CreateListPromptSubItem(ref sensorTypeItem3, minY.ToString(), 1, "");

        }

        //*****************************************
        //*		DisplayCurrentGraphTimeProperties	*
        //*****************************************
        public void DisplayCurrentGraphTimeProperties()
        {
            // Forwards to the parent form, which owns the property panels.
            parentForm.DisplayCurrentGraphTimeProperties();
        }


        //*************************************************
        //**		DisplayCurrentGraphCalibrationProperties	**
        //*************************************************
        public void DisplayCurrentGraphCalibrationProperties()
        {
            parentForm.DisplayCurrentGraphCalibrationProperties();
        }


        //*****************************
        //**		VScrollBar_ValueChanged **
        //*****************************
        private void vScrollBar_ValueChanged(object sender, EventArgs e)
        {
            // Passes the raw scroll-bar position to the graph; the graph decides what range of the
            // data that position means.
            dataGraph.VerticalScrollEvent(vScrollBar1.Value);
        }


        //*****************************
        //**		HScrollBar_ValueChanged **
        //*****************************
        private void hScrollBar_ValueChanged(object sender, EventArgs e)
        {
            dataGraph.HorizontalScrollEvent(hScrollBar1.Value);
        }
        //^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^
        //^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^
        //^^^^	Graph/List view area		^^^^
        //^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^


        //*********************************
        //**	FixGraphStatsSplitter			**
        //*********************************
        public void FixGraphStatsSplitter()
        {
            // Each block runs only while its splitter's FixedPanel is not yet Panel2, so the
            // sizing happens once. After that, resizing the tab changes the graph area and leaves
            // the table and settings panes at their sizes.
            if (splitterGraphStats.FixedPanel != FixedPanel.Panel2)
            {
                Size preferedSize = listViewEx1.PreferredSize;

                splitterGraphStats.FixedPanel = FixedPanel.Panel2;

                // Sizes the bottom pane to the table's preferred height, measured from the tab
                // page rather than from the splitter.
                splitterGraphStats.SplitterDistance = this.ClientRectangle.Height - preferedSize.Height;
            }
            if (splitterGraphCursorValues.FixedPanel != FixedPanel.Panel2)
            {
                Size preferedSize = crossCorrelationConigListViewEx1.PreferredSize;

                splitterGraphCursorValues.FixedPanel = FixedPanel.Panel2;

                // Gives the settings pane its preferred width less 10 pixels. For example, a page
                // 800 pixels wide and a list wanting 360 gives a distance of 800 - 350 = 450.
                splitterGraphCursorValues.SplitterDistance = this.ClientRectangle.Width - (preferedSize.Width - 10);
            }
        }


        //*********************************
        //**	CreateGraphListView				**
        //*********************************
        public void CreateGraphListView()
        {
            // Clear removes both items and columns, so the five columns are rebuilt from scratch:
            // title, three statistics and a time column.
            listViewEx1.Clear();

            listViewEx1.Columns.Add(WordFiles.Words.GetText(63), 200, HorizontalAlignment.Left);
            listViewEx1.Columns.Add(WordFiles.Words.GetText(127), 70, HorizontalAlignment.Left);
            listViewEx1.Columns.Add(WordFiles.Words.GetText(128), 70, HorizontalAlignment.Left);
            listViewEx1.Columns.Add(WordFiles.Words.GetText(129), 70, HorizontalAlignment.Left);
            // A width of -2 tells the list view to size the column to its header text;
            // lastColumFitToWidth then lets that column take the remaining width.
            listViewEx1.Columns.Add(WordFiles.Words.GetText(131), -2, HorizontalAlignment.Left);

            listViewEx1.lastColumFitToWidth = true;

            // The handler is added on every call; in the shown code this method is called once,
            // from InitialiseSplitter.
            listViewEx1.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(listViewEx1_ItemSelectionChanged);
        }

        private void listMenuProperties(System.Object sender, System.EventArgs e)
        {
            if (listViewEx1.SelectedItems.Count > 0)
            {
                parentForm.DisplayCurrentGraphTimeProperties();
            }
        }

        /// <summary>
        /// Clicking a row makes its series the graph's current one. Deselection events are ignored,
        /// and so are rows without a Tag.
        /// </summary>
        private void listViewEx1_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {

            if (e.IsSelected)
            {
                int selected = e.ItemIndex;
                // Guards against an index from the event that no longer exists in the item
                // collection.
                if (selected < listViewEx1.Items.Count)
                {
                    ListViewItem lviEx = listViewEx1.Items[selected];

                    if (lviEx.Tag != null)
                    {
                        // The Tag is always set to an int graph number by ListViewAddGraphItem, so
                        // the unboxing cast matches.
                        int selectedGraph = (int)lviEx.Tag;
                        dataGraph.SetCurrentGraph(selectedGraph);
                    }
                }

            }
        }


        //*********************************
        //**	UpdateGraphListView				**
        //*********************************
        public void UpdateGraphListView()
        {
            // Repaints each row's colour swatch from the graph's current colour for that series.
            // Convert.ToInt32 turns a null Tag into 0, so such a row would take graph 0's colour.
            int tmpGraph;
            Color tmpColor;
            for (int j = 0; j < listViewEx1.Items.Count; j++)
            {
                tmpGraph = Convert.ToInt32(listViewEx1.Items[j].Tag);
                tmpColor = dataGraph.GetGraphColor(tmpGraph);

                // Column 0 is the colour-prompt cell made by CreateListColorPromptItem.
                listViewEx1.SetColorPromptColor(j, 0, tmpColor);
            }
            listViewEx1.Refresh();
        }

        //*********************************
        //**	ListViewRemoveGraphItem			**
        //*********************************
        void ListViewRemoveGraphItem(int graphNumber)
        {
            // Finds the row whose Tag equals graphNumber. Setting count to 0 ends the loop after
            // the first match, and j stays -1 when there is no match, in which case nothing is
            // removed.
            int j = -1;
            int count = listViewEx1.Items.Count;
            for (int i = 0; i < count; i++)
            {
                if ((int)listViewEx1.Items[i].Tag == graphNumber)
                {
                    j = i;
                    count = 0;
                }
            }

            if (j >= 0)
            {
                listViewEx1.RemoveRow(j);
            }
            // The table height and column widths are recomputed after every removal, including
            // when the number was not found.
            ResizeGraphListViewHeight();

            AutoSizeGraphListViewColumns();
        }



        //*********************************
        //**	ListViewAddGraphItem			**
        //*********************************
        void ListViewAddGraphItem(int graphNumber)
        {
            // Short form used by LoadData: it looks the series up by number and refreshes the
            // statistics for every row.
            bool updateStats = true;
            NorveTorData graphDataPointer = null;
            ListViewAddGraphItem(graphNumber, ref graphDataPointer, updateStats);
        }
        /// <summary>
        /// Adds one table row for a series. If graphDataPointer is non-null, its title is used
        /// instead of the graph's stored data, but the colour and the Tag still come from
        /// graphNumber. When updateStats is false, the caller is left to call UpdateGraphListStats
        /// later.
        /// </summary>
        void ListViewAddGraphItem(int graphNumber, ref NorveTorData graphDataPointer, bool updateStats)
        {
            // Fixing the splitters first means the layout is settled from the table's preferred
            // size before the new row changes it.
            FixGraphStatsSplitter();

            NorveTorData tmpGraphData = dataGraph.GetGraphData(graphNumber);



            if (graphDataPointer != null)
            {
                tmpGraphData = graphDataPointer;
            }

            // No row is added when the graph has no data for this number and no override was
            // supplied.
            if (tmpGraphData != null)
            {

                Color tmpColor = dataGraph.GetGraphColor(graphNumber);

                ListViewItem lvItem = listViewEx1.CreateListColorPromptItem(tmpGraphData.GetGraphTitle(), tmpColor, "");
                // This Tag is the link every other table method relies on to reach the series.
                lvItem.Tag = graphNumber;

                // Placeholder sub-items create cells 1 to 4 so UpdateGraphListStats and the cursor
                // readout can write to SubItems[1]..[4] by index. The last cell gets wider
                // padding.
                listViewEx1.CreateListSubItem(ref lvItem, "          ");
                listViewEx1.CreateListSubItem(ref lvItem, "          ");
                listViewEx1.CreateListSubItem(ref lvItem, "          ");
                listViewEx1.CreateListSubItem(ref lvItem, "                           ");

                if (updateStats)
                {
                    UpdateGraphListStats();
                }

                ResizeGraphListViewHeight();

                AutoSizeGraphListViewColumns();
            }
        }
        void AutoSizeGraphListViewColumns()
        {
            // Graph drawing is suspended while the columns resize and the splitter moves, then
            // turned back on at the end. An exception in between would leave drawing off.
            dataGraph.mAllowGraphDrawing = false;
            listViewEx1.AutoResizeColumn(1, ColumnHeaderAutoResizeStyle.ColumnContent);
            listViewEx1.AutoResizeColumn(2, ColumnHeaderAutoResizeStyle.ColumnContent);
            listViewEx1.AutoResizeColumn(3, ColumnHeaderAutoResizeStyle.ColumnContent);
            // Columns 1 to 3 fit their numeric content. Column 4 is left alone because it holds
            // text that changes with the cursor.
            listViewEx1.AutoResizeColumn(4, ColumnHeaderAutoResizeStyle.None);


            // Moving the splitter by one pixel and back leaves the distance unchanged but makes
            // the split container lay out again, so the table picks up its new column widths.
            splitterGraphStats.SplitterDistance--;
            splitterGraphStats.SplitterDistance++;

            dataGraph.mAllowGraphDrawing = true;

        }

        //*********************************
        //**	UpdateGraphListStats				**
        //*********************************
        public void UpdateGraphListStats()
        {
            // BeginUpdate/EndUpdate wrap the loop so the table repaints once at the end instead of
            // for every cell.
            listViewEx1.BeginUpdate();

            int graphNumber;
            ListViewItem lvItem;

            NorveTorData tmpGraphData;


            float minY = 0;
            float maxY = 0;
            float avgY = 0;
            double totalY = 0;

            for (int j = 0; j < listViewEx1.Items.Count; j++)
            {

                lvItem = listViewEx1.Items[j];
                if (lvItem.Tag != null)
                {

                    graphNumber = (int)lvItem.Tag;

                    tmpGraphData = dataGraph.GetGraphData(graphNumber);
                    if (tmpGraphData != null)
                    {

                        // The min, max and average cover only the part of the series the graph
                        // currently shows, so these columns change as the user zooms or scrolls.
                        dataGraph.GetGraphVisibleMinMaxAvgTotal(ref tmpGraphData, out minY, out maxY, out avgY, out totalY);

                        switch (tmpGraphData.graphData.dataCalibration.sensorTypeCode)
                        {
                            case 0:
                                totalY /= tmpGraphData.graphData.dataUnits.unitFactorX;
                                totalY *= tmpGraphData.graphData.dataUnits.unitFactorY;


                                if (Configuration.GetInstance().GetConfiguration().Units.unitsBaseType == 1)
                                {
                                    if (tmpGraphData.graphData.dataInfo.sampleTimeTicks >= TimeCoversions.tickSecond)
                                    {
                                        totalY *= tmpGraphData.graphData.dataInfo.sampleTimeTicks;
                                        totalY /= TimeCoversions.tickSecond;
                                        totalY /= 1000;
                                    }
                                    else
                                    {
                                        totalY /= 1000;
                                    }
                                }
                                else
                                {
                                    totalY *= tmpGraphData.graphData.dataInfo.sampleTimeTicks;
                                    totalY /= TimeCoversions.tickSecond;
                                }
                                break;
                            case 1:
                                break;
                        }

                        // The statistics are always written with three decimals, whatever the
                        // units.
                        lvItem.SubItems[1].Text = minY.ToString("0.000");
                        lvItem.SubItems[2].Text = maxY.ToString("0.000");
                        lvItem.SubItems[3].Text = avgY.ToString("0.000");
                        // This value is the series' sample interval, not the length of the record.
                        // Dividing by tickSecond with long division gives whole seconds, so any
                        // interval under one second becomes 0 and is handled by the millisecond
                        // branch further down.
                        long totalTimeInSeconds = tmpGraphData.graphData.dataInfo.sampleTimeTicks;
                        totalTimeInSeconds /= TimeCoversions.tickSecond;


                        string tmpStr;
                        if (totalTimeInSeconds > 0)
                        {
                            // Splits the interval into hours, minutes and seconds. For example,
                            // 5400 s gives 1 h, 0 min, 0 s.
                            long hours = totalTimeInSeconds / 3600;
                            totalTimeInSeconds = totalTimeInSeconds % 3600;

                            long mins = totalTimeInSeconds / 60;
                            long secs = totalTimeInSeconds % 60;


                            // When exactly one unit is non-zero, a worded singular or plural form
                            // is used. For example, 1 s takes the singular text, 45 s the plural,
                            // 120 s becomes 2 minutes and 7200 s becomes 2 hours.
                            if ((secs > 0) && (mins == 0) && (hours == 0))
                            {
                                if (secs == 1)
                                {
                                    tmpStr = Words.GetTextD(120, secs);
                                }
                                else
                                {
                                    tmpStr = Words.GetTextD(123, secs);
                                }
                            }
                            else
                            {
                                if ((secs == 0) && (mins > 0) && (hours == 0))
                                {
                                    if (mins == 1)
                                    {
                                        tmpStr = Words.GetTextD(121, mins);
                                    }
                                    else
                                    {
                                        tmpStr = Words.GetTextD(124, mins);
                                    }
                                }
                                else
                                {
                                    if ((secs == 0) && (mins == 0) && (hours > 0))
                                    {
                                        if (hours == 1)
                                        {
                                            tmpStr = Words.GetTextD(122, hours);
                                        }
                                        else
                                        {
                                            tmpStr = Words.GetTextD(125, hours);
                                        }
                                    }
                                    else
                                    {
                                        // Any mixed interval falls back to hh:mm:ss with the
                                        // invariant culture. For example, 90 s shows as 00:01:30.
                                        // Hours of 100 or more print with three digits.
                                        tmpStr = hours.ToString("00", System.Globalization.CultureInfo.InvariantCulture);
                                        tmpStr += ":";
                                        tmpStr += mins.ToString("00", System.Globalization.CultureInfo.InvariantCulture);
                                        tmpStr += ":";
                                        tmpStr += secs.ToString("00", System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The interval is under a second. If it is not a whole number of
                            // milliseconds, it is shown as a fractional millisecond value through
                            // GetTextF; otherwise it is shown as a whole number through GetTextD.
                            // For example, 250 ms takes the whole-number form.
                            if ((tmpGraphData.graphData.dataInfo.sampleTimeTicks %
                                        (TimeCoversions.tickSecond / 1000)) != 0)
                            {
                                float sampleRate = tmpGraphData.graphData.dataInfo.sampleTimeTicks;
                                sampleRate /= TimeCoversions.tickSecond / 1000;
                                tmpStr = Words.GetTextF(629, sampleRate);
                            }
                            else
                            {
                                long sampleRate = tmpGraphData.graphData.dataInfo.sampleTimeTicks;
                                sampleRate /= (TimeCoversions.tickSecond / 1000);
                                tmpStr = Words.GetTextD(253, sampleRate);
                            }
                        }

                        // Column 4 shows the sample interval until UpdateGraphListStatsCursorValue
                        // replaces it with a cursor readout.
                        lvItem.SubItems[4].Text = tmpStr;

                    }
                }
            }
            listViewEx1.EndUpdate();
        }




        /// <summary>
        /// Writes the cursor readout into the matching series' time column. Subtracting half the
        /// data length turns the cursor position into a lag from the centre of the correlation. For
        /// example, length 200 and cursor 130 show "30.000 (value)". When dataValid is false, the
        /// cell is emptied.
        /// </summary>
        public void UpdateGraphListStatsCursorValue(int graphNumber, float dataValue, double cursorValue, long dataLength, bool dataValid)
        {
            for (int j = 0; j < listViewEx1.Items.Count; j++)
            {
                ListViewItem lviEx = listViewEx1.Items[j];
                if ((lviEx.Tag != null) && (graphNumber == (int)lviEx.Tag))
                {
                    cursorValue -= (double)dataLength / 2.0;

                    if (dataValid)
                    {
                        string tmpStr;

                        tmpStr = cursorValue.ToString("0.000") + " (" + dataValue.ToString() + ")";

                        lviEx.SubItems[4].Text = tmpStr;
                    }
                    else
                    {
                        lviEx.SubItems[4].Text = "";
                    }
                    j = 100;
                }
            }
        }
        //*********************************
        //**	ResizeGraphListViewHeight		**
        //*********************************
        private void ResizeGraphListViewHeight()
        {
            // Sizes the bottom pane to fit the rows, but never lets it take more than half the
            // splitter. neededHeight counts one extra row height for the column header. The
            // variable panel1Size holds the height of Panel2, the table pane.
            if (listViewEx1.Items.Count > 0)
            {
                ListViewItem testItem = listViewEx1.Items[0];

                int panel1Size = splitterGraphStats.Panel2.Bounds.Height;
                int percentHeight = splitterGraphStats.ClientRectangle.Height / 2;
                int neededHeight = (listViewEx1.Items.Count + 1) * testItem.Bounds.Height;


                // The table only grows when it is too short for its rows, the graph pane is still
                // the larger one, and the splitter is below the midpoint.
                if ((panel1Size < neededHeight) &&
                    (splitterGraphStats.Panel1.Bounds.Height > splitterGraphStats.Panel2.Bounds.Height) &&

                    (splitterGraphStats.SplitterDistance > percentHeight))
                {
                    // Example: client height 600, 3 rows of 17 pixels gives a needed height of 68.
                    // With a 4-pixel splitter the distance becomes 600 - 68 - 8 = 524. Anything
                    // that would land above the midpoint (300 here) is held at 300.
                    int newDistance = splitterGraphStats.ClientRectangle.Height - neededHeight;
                    newDistance -= splitterGraphStats.SplitterWidth * 2;

                    if (newDistance < percentHeight)
                    {
                        newDistance = percentHeight;
                    }

                    splitterGraphStats.SplitterDistance = newDistance;
                }
                else
                {
                    // If the table is not grown, it is still cut back to half the height when its
                    // pane has become taller than that.
                    if (panel1Size > percentHeight)
                    {
                        splitterGraphStats.SplitterDistance = percentHeight;
                    }
                }
            }
            else
            {
                // With no rows, the splitter goes to the full height; since Panel2MinSize is 0,
                // the table pane collapses.
                splitterGraphStats.SplitterDistance = splitterGraphStats.ClientRectangle.Height;
            }
        }

        //*****************************
        //**	dataGraph_MouseEnter				**
        //*****************************
        void dataGraph_MouseEnter(object sender, EventArgs e)
        {
            // The parent form's DoMouseLeave runs whenever the pointer enters the graph.
            parentForm.DoMouseLeave();
        }





        public void PageSelected()
        {
            // Redraws the graph when this tab becomes the selected page.
            dataGraph.Redisplay();
        }

        public void InitialiseGraph()
        {
            // OnCreate runs before the scroll bars and display options are handed over, so those
            // settings apply to an initialised graph.
            dataGraph.OnCreate();
            dataGraph.SetHorizontalScrollBar(hScrollBar1);
            dataGraph.SetVerticalScrollBar(vScrollBar1);
            dataGraph.SetDisplayYAxisName(true);
            dataGraph.SetFontScalingFlag(false);

            // X-axis labels are drawn at -45 degrees.
            dataGraph.mXAxisTextAngle = -45;
        }

        /// <summary>
        /// Adds a series to this page. The parent form applies line-type defaults before the graph
        /// stores the data. AddGraphData then returns the graph number through its out parameter,
        /// the graph is told of the new data and made current, and finally a table row is added and
        /// every row's statistics are refreshed.
        /// </summary>
        public void LoadData(ref NorveTorData graphData)
        {
            parentForm.SetGraphLineTypeDefaults(graphData);

            int graphNumber;
            dataGraph.AddGraphData(graphData, out graphNumber);

            dataGraph.NewGraphData(graphNumber);
            dataGraph.CurrentGraphChanged(graphNumber);

            ListViewAddGraphItem(graphNumber);


        }
        //*****************************
        //**	RemoveingCurrentGraph		**
        //*****************************
        public void RemoveingCurrentGraph(int graphNumber)
        {
        }

        /// <summary>
        /// Regenerates unit data for every loaded series whose sensor type matches the new default
        /// unit. Slots that return null are empty and skipped. The y-axis is rescaled once after
        /// the loop.
        /// </summary>
        public void UpdateGraphUnits(Units.unitStruct defaultUnit)
        {
            for (int i = 0; i < dataGraph.GetMaxGraphCount(); i++)
            {
                NorveTorData tmpGraphData = dataGraph.GetGraphData(i);
                if (tmpGraphData != null)
                {
                    if (tmpGraphData.graphData.dataCalibration.sensorTypeCode == defaultUnit.sensorTypeCode)
                    {
                        tmpGraphData.CreateUnitData(defaultUnit);
                    }
                }

            }

            dataGraph.UpdateYaxisScaling();
        }


        //*****************************
        //**	OpenCurrentGraphASCII		**
        //*****************************
        public void OpenCurrentGraphASCII()
        {	//**	Open graph data
            // A negative current graph means none is selected, and the method does nothing. The
            // same check starts every method below that works on the current series.
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                NorveTorData tmpGraphData = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if (tmpGraphData != null)
                {
                    ExportData exportData = new ExportData();
                    string picPath = Configuration.GetInstance().GetConfiguration().TempInfo.tempFilePath;

                    // CreateDirectory does nothing if the folder already exists, so it is called
                    // on every export.
                    Directory.CreateDirectory(picPath);

                    // The temporary file name is fixed, so each open of this kind overwrites the
                    // previous file.
                    picPath += "\\temp.txt";



                    // Values and their per-sample flags are copied into parallel arrays covering
                    // the whole series, not just the part on screen.
                    float[] floatArray = new float[tmpGraphData.graphData.dataInfo.length];
                    ushort[] flagsArray = new ushort[tmpGraphData.graphData.dataInfo.length];

                    for (int i = 0; i < floatArray.Length; i++)
                    {
                        NorveTorData.graphDataValue gpv = tmpGraphData.GetGraphDataValue(i);

                        floatArray[i] = gpv.yValue;
                        flagsArray[i] = gpv.dataFlag;
                    }

                    // Writes the series from index 0 for its full length, with its UTC start time
                    // and sample interval, then passes the file to Process.Start so it opens.
                    exportData.ExportAsciiLmarsData(picPath, floatArray, flagsArray, tmpGraphData.graphData.dataInfo.startTimeUTCTicks,
                                                             0, floatArray.Length,
                                                             tmpGraphData.graphData.dataInfo.sampleTimeTicks);

                    Process.Start(picPath);
                }
            }
        }
        //*****************************
        //**	ExportCurrentGraphASCII		**
        //*****************************
        public void ExportCurrentGraphASCII()
        {	//**	Export graph data
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                NorveTorData tmpGraphData = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if (tmpGraphData != null)
                {
                    ExportData exportData = new ExportData();

                    // Builds the default file name from the location name: it is cut to 8
                    // characters, and spaces, '*' and '?' become underscores. For example, "North
                    // Main Pipe" becomes "North Ma" and then "North_Ma".
                    string tmpStr = tmpGraphData.graphData.locationName;
                    if (tmpStr.Length > 8)
                    {
                        tmpStr = tmpStr.Remove(8);
                    }
                    tmpStr = tmpStr.Replace(' ', '_');
                    tmpStr = tmpStr.Replace('*', '_');
                    tmpStr = tmpStr.Replace('?', '_');
                    string outPath;
                    // Only when CreateLoggerFolder returns 2 is the location configuration loaded.
                    // A non-empty export name stored for this series' file number then replaces
                    // the default name.
                    if (GCRDatabase.CreateLoggerFolder(Configuration.GetInstance().GetConfiguration().Database1.databasePath,
                                                      tmpGraphData.graphData.locationName, out outPath) == 2)
                    {
                        LocationConfiguration locConfig = new LocationConfiguration(tmpGraphData.graphData.locationName, outPath);
                        locConfig.LoadLocationConfiguration();

                        if (locConfig.Lmars[tmpGraphData.graphData.fileNumber].ExportFileFilename.Length > 0)
                        {
                            tmpStr = locConfig.Lmars[tmpGraphData.graphData.fileNumber].ExportFileFilename;
                        }

                    }

                    // The export folder is created first so the dialog can open in it with the
                    // proposed name already filled in.
                    Directory.CreateDirectory(Configuration.GetInstance().GetConfiguration().Export.LmarsExportPath);

                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    saveFileDialog.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
                    saveFileDialog.FilterIndex = 1;

                    saveFileDialog.FileName = Configuration.GetInstance().GetConfiguration().Export.LmarsExportPath;
                    saveFileDialog.FileName += "\\";
                    saveFileDialog.FileName += tmpStr;
                    saveFileDialog.FileName += ".txt";

                    // Data is copied and written only when the user confirms the dialog;
                    // cancelling writes nothing.
                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        float[] floatArray = new float[tmpGraphData.graphData.dataInfo.length];
                        ushort[] flagsArray = new ushort[tmpGraphData.graphData.dataInfo.length];

                        for (int i = 0; i < floatArray.Length; i++)
                        {
                            NorveTorData.graphDataValue gpv = tmpGraphData.GetGraphDataValue(i);
                            floatArray[i] = gpv.yValue;
                            flagsArray[i] = gpv.dataFlag;
                        }

                        exportData.ExportAsciiLmarsData(saveFileDialog.FileName, floatArray, flagsArray, tmpGraphData.graphData.dataInfo.startTimeUTCTicks,
                                                                 0, floatArray.Length,
                                                                 tmpGraphData.graphData.dataInfo.sampleTimeTicks);
                    }
                }
            }
        }


        //*****************************
        //**	OpenCurrentGraphCSV		**
        //*****************************
        public void OpenCurrentGraphCSV()
        {	//**	Open graph data
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                NorveTorData tmpGraphData = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if (tmpGraphData != null)
                {

                    ExportData exportData = new ExportData();
                    string picPath = Configuration.GetInstance().GetConfiguration().TempInfo.tempFilePath;

                    Directory.CreateDirectory(picPath);

                    // The open-as-CSV variants here share the temporary name temp.csv, so
                    // whichever runs last overwrites the file.
                    picPath += "\\temp.csv";



                    float[] floatArray = new float[tmpGraphData.graphData.dataInfo.length];
                    ushort[] flagsArray = new ushort[tmpGraphData.graphData.dataInfo.length];

                    for (int i = 0; i < floatArray.Length; i++)
                    {
                        NorveTorData.graphDataValue gpv = tmpGraphData.GetGraphDataValue(i);
                        floatArray[i] = gpv.yValue;
                        flagsArray[i] = gpv.dataFlag;
                    }

                    // Same whole-series export as the ASCII version, with the values and flags
                    // written in CSV form.
                    exportData.ExportCSVData(picPath, floatArray, flagsArray, tmpGraphData.graphData.dataInfo.startTimeUTCTicks,
                                                             0, floatArray.Length,
                                                             tmpGraphData.graphData.dataInfo.sampleTimeTicks);

                    Process.Start(picPath);
                }
            }
        }
        //*****************************
        //**	ExportCurrentGraphCSV		**
        //*****************************
        public void ExportCurrentGraphCSV()
        {	//**	Export graph data
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                NorveTorData tmpGraphData = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if (tmpGraphData != null)
                {
                    ExportData exportData = new ExportData();

                    // Default-name and per-location override logic identical to the ASCII export,
                    // but it reads the Csv export settings.
                    string tmpStr = tmpGraphData.graphData.locationName;
                    if (tmpStr.Length > 8)
                    {
                        tmpStr = tmpStr.Remove(8);
                    }
                    tmpStr = tmpStr.Replace(' ', '_');
                    tmpStr = tmpStr.Replace('*', '_');
                    tmpStr = tmpStr.Replace('?', '_');
                    string outPath;
                    if (GCRDatabase.CreateLoggerFolder(Configuration.GetInstance().GetConfiguration().Database1.databasePath,
                                                      tmpGraphData.graphData.locationName, out outPath) == 2)
                    {
                        LocationConfiguration locConfig = new LocationConfiguration(tmpGraphData.graphData.locationName, outPath);
                        locConfig.LoadLocationConfiguration();
                        if (locConfig.Csv[tmpGraphData.graphData.fileNumber].ExportFileFilename.Length > 0)
                        {
                            tmpStr = locConfig.Csv[tmpGraphData.graphData.fileNumber].ExportFileFilename;
                        }
                    }

                    Directory.CreateDirectory(Configuration.GetInstance().GetConfiguration().Export.CsvExportPath);

                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    saveFileDialog.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
                    saveFileDialog.FilterIndex = 1;

                    saveFileDialog.FileName = Configuration.GetInstance().GetConfiguration().Export.CsvExportPath;
                    saveFileDialog.FileName += "\\";
                    saveFileDialog.FileName += tmpStr;
                    saveFileDialog.FileName += ".csv";

                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        float[] floatArray = new float[tmpGraphData.graphData.dataInfo.length];
                        ushort[] flagsArray = new ushort[tmpGraphData.graphData.dataInfo.length];

                        for (int i = 0; i < floatArray.Length; i++)
                        {
                            NorveTorData.graphDataValue gpv = tmpGraphData.GetGraphDataValue(i);
                            floatArray[i] = gpv.yValue;
                            flagsArray[i] = gpv.dataFlag;
                        }

                        exportData.ExportCSVData(saveFileDialog.FileName, floatArray, flagsArray, tmpGraphData.graphData.dataInfo.startTimeUTCTicks,
                                                                 0, floatArray.Length,
                                                                 tmpGraphData.graphData.dataInfo.sampleTimeTicks);
                    }
                }
            }
        }
        //*****************************
        //**	OpenCurrentGraphCSV192		**
        //*****************************
        public void OpenCurrentGraphCSV192()
        {	//**	Open graph data
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                NorveTorData tmpGraphData = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if (tmpGraphData != null)
                {

                    ExportData exportData = new ExportData();
                    string picPath = Configuration.GetInstance().GetConfiguration().TempInfo.tempFilePath;

                    Directory.CreateDirectory(picPath);

                    picPath += "\\temp.csv";



                    // This format takes values only; per-sample flags are not collected.
                    float[] floatArray = new float[tmpGraphData.graphData.dataInfo.length];

                    for (int i = 0; i < floatArray.Length; i++)
                    {
                        NorveTorData.graphDataValue gpv = tmpGraphData.GetGraphDataValue(i);
                        floatArray[i] = gpv.yValue;
                    }

                    exportData.ExportCSV192Data(picPath, floatArray, tmpGraphData.graphData.dataInfo.startTimeUTCTicks, 0,
                                                             floatArray.Length,
                                                             tmpGraphData.graphData.dataInfo.sampleTimeTicks);

                    Process.Start(picPath);
                }
            }
        }

        //*****************************
        //**	OpenCurrentGraphSLI		**
        //*****************************
        public void OpenCurrentGraphSLI()
        {	//**	Open graph data
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                NorveTorData tmpGraphData = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if (tmpGraphData != null)
                {

                    ExportData exportData = new ExportData();
                    string picPath = Configuration.GetInstance().GetConfiguration().TempInfo.tempFilePath;

                    Directory.CreateDirectory(picPath);

                    // The SLI, SLI3 and SLI3R variants share the temporary name temp.sli and
                    // overwrite one another.
                    picPath += "\\temp.sli";



                    float[] floatArray = new float[tmpGraphData.graphData.dataInfo.length];

                    for (int i = 0; i < floatArray.Length; i++)
                    {
                        floatArray[i] = tmpGraphData.GetGraphDataValue(i).yValue;
                    }

                    // SLI output also carries the location name and the sensor type code of the
                    // series.
                    exportData.ExportSLIData(picPath, tmpGraphData.graphData.locationName,
                                                            floatArray, tmpGraphData.graphData.dataInfo.startTimeUTCTicks,
                                                                0, floatArray.Length,
                                                             tmpGraphData.graphData.dataInfo.sampleTimeTicks,
                                                             tmpGraphData.graphData.dataCalibration.sensorTypeCode);

                    Process.Start(picPath);
                }
            }
        }

        //*****************************
        //**	OpenCurrentGraphSLI3		**
        //*****************************
        public void OpenCurrentGraphSLI3()
        {	//**	Open graph data
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                NorveTorData tmpGraphData = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if (tmpGraphData != null)
                {

                    ExportData exportData = new ExportData();
                    string picPath = Configuration.GetInstance().GetConfiguration().TempInfo.tempFilePath;

                    Directory.CreateDirectory(picPath);

                    picPath += "\\temp.sli";



                    float[] floatArray = new float[tmpGraphData.graphData.dataInfo.length];

                    for (int i = 0; i < floatArray.Length; i++)
                    {
                        floatArray[i] = tmpGraphData.GetGraphDataValue(i).yValue;
                    }

                    // SLI3 adds the series' hardware channel to what the SLI export passes.
                    exportData.ExportSLI3Data(picPath, tmpGraphData.graphData.locationName,
                                                            floatArray, tmpGraphData.graphData.dataInfo.startTimeUTCTicks,
                                                                0, floatArray.Length,
                                                             tmpGraphData.graphData.dataInfo.sampleTimeTicks,
                                                             tmpGraphData.graphData.dataCalibration.sensorTypeCode,
                                                             tmpGraphData.graphData.reportConfig.hardwareChannel);

                    Process.Start(picPath);
                }
            }
        }




        //*****************************
        //**	OpenCurrentGraphSLI3R		**
        //*****************************
        public void OpenCurrentGraphSLI3R()
        {	//**	Open graph data
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                NorveTorData tmpGraphData = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if (tmpGraphData != null)
                {

                    ExportData exportData = new ExportData();
                    string picPath = Configuration.GetInstance().GetConfiguration().TempInfo.tempFilePath;

                    Directory.CreateDirectory(picPath);

                    picPath += "\\temp.sli";



                    float[] floatArray = new float[tmpGraphData.graphData.dataInfo.length];

                    for (int i = 0; i < floatArray.Length; i++)
                    {
                        floatArray[i] = tmpGraphData.GetGraphDataValue(i).yValue;
                    }

                    // SLI3R takes the same arguments as SLI3 but writes through ExportSLI3RData.
                    exportData.ExportSLI3RData(picPath, tmpGraphData.graphData.locationName,
                                                            floatArray, tmpGraphData.graphData.dataInfo.startTimeUTCTicks,
                                                                0, floatArray.Length,
                                                             tmpGraphData.graphData.dataInfo.sampleTimeTicks,
                                                             tmpGraphData.graphData.dataCalibration.sensorTypeCode,
                                                             tmpGraphData.graphData.reportConfig.hardwareChannel);
                    Process.Start(picPath);
                }
            }
        }



        //*****************************
        //**	OpenCurrentGraphWESNET		**
        //*****************************
        public void OpenCurrentGraphWESNET()
        {	//**	Open graph data
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                NorveTorData tmpGraphData = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if (tmpGraphData != null)
                {

                    ExportData exportData = new ExportData();
                    string picPath = Configuration.GetInstance().GetConfiguration().TempInfo.tempFilePath;

                    Directory.CreateDirectory(picPath);

                    // Wesnet output goes to temp.wes and carries the sensor type code and hardware
                    // channel, but no location name.
                    picPath += "\\temp.wes";



                    float[] floatArray = new float[tmpGraphData.graphData.dataInfo.length];

                    for (int i = 0; i < floatArray.Length; i++)
                    {
                        NorveTorData.graphDataValue gpv = tmpGraphData.GetGraphDataValue(i);
                        floatArray[i] = gpv.yValue;

                    }

                    exportData.ExportWesnetData(picPath, floatArray, tmpGraphData.graphData.dataInfo.startTimeUTCTicks, 0, floatArray.Length,
                                                             tmpGraphData.graphData.dataInfo.sampleTimeTicks,
                                                             tmpGraphData.graphData.dataCalibration.sensorTypeCode,
                                                             tmpGraphData.graphData.reportConfig.hardwareChannel);

                    Process.Start(picPath);
                }
            }
        }



        //*****************************
        //**	OpenCurrentGraphSLICSV		**
        //*****************************
        public void OpenCurrentGraphSLICSV()
        {	//**	Open graph data
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                NorveTorData tmpGraphData = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if (tmpGraphData != null)
                {

                    ExportData exportData = new ExportData();
                    string picPath = Configuration.GetInstance().GetConfiguration().TempInfo.tempFilePath;

                    Directory.CreateDirectory(picPath);

                    picPath += "\\temp.csv";



                    float[] floatArray = new float[tmpGraphData.graphData.dataInfo.length];

                    for (int i = 0; i < floatArray.Length; i++)
                    {
                        floatArray[i] = tmpGraphData.GetGraphDataValue(i).yValue;
                    }

                    // Writes SLI-style data as CSV, with the same location, sensor type and
                    // channel arguments as SLI3, to the shared temp.csv.
                    exportData.ExportSLICSVData(picPath, tmpGraphData.graphData.locationName,
                                                            floatArray, tmpGraphData.graphData.dataInfo.startTimeUTCTicks,
                                                                0, floatArray.Length,
                                                             tmpGraphData.graphData.dataInfo.sampleTimeTicks,
                                                             tmpGraphData.graphData.dataCalibration.sensorTypeCode,
                                                             tmpGraphData.graphData.reportConfig.hardwareChannel);

                    Process.Start(picPath);
                }
            }
        }




        //*************************************
        //**	ExportCurrentGraphWESNET		**
        //*************************************
        public void ExportCurrentGraphWESNET()
        {	//**	Export Wesnet data to a chosen file.
            if (dataGraph.GetCurrentGraph() >= 0)
            {

                NorveTorData tmpGraphData = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if (tmpGraphData != null)
                {
                    ExportData exportData = new ExportData();

                    // Same default-name and location override logic as the other exports, using
                    // the Wesnet settings and the .wes extension.
                    string tmpStr = tmpGraphData.graphData.locationName;
                    if (tmpStr.Length > 8)
                    {
                        tmpStr = tmpStr.Remove(8);
                    }
                    tmpStr = tmpStr.Replace(' ', '_');
                    tmpStr = tmpStr.Replace('*', '_');
                    tmpStr = tmpStr.Replace('?', '_');
                    string outPath;
                    if (GCRDatabase.CreateLoggerFolder(Configuration.GetInstance().GetConfiguration().Database1.databasePath,
                                                      tmpGraphData.graphData.locationName, out outPath) == 2)
                    {
                        LocationConfiguration locConfig = new LocationConfiguration(tmpGraphData.graphData.locationName, outPath);
                        locConfig.LoadLocationConfiguration();
                        if (locConfig.Wesnet[tmpGraphData.graphData.fileNumber].ExportFileFilename.Length > 0)
                        {
                            tmpStr = locConfig.Wesnet[tmpGraphData.graphData.fileNumber].ExportFileFilename;
                        }
                    }



                    Directory.CreateDirectory(Configuration.GetInstance().GetConfiguration().Export.WesnetExportPath);

                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    saveFileDialog.Filter = "wesnet files (*.wes)|*.wes|All files (*.*)|*.*";
                    saveFileDialog.FilterIndex = 1;

                    saveFileDialog.FileName = Configuration.GetInstance().GetConfiguration().Export.WesnetExportPath;
                    saveFileDialog.FileName += "\\";
                    saveFileDialog.FileName += tmpStr;
                    saveFileDialog.FileName += ".wes";

                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        float[] floatArray = new float[tmpGraphData.graphData.dataInfo.length];

                        for (int i = 0; i < floatArray.Length; i++)
                        {
                            NorveTorData.graphDataValue gpv = tmpGraphData.GetGraphDataValue(i);
                            floatArray[i] = gpv.yValue;
                        }

                        exportData.ExportWesnetData(saveFileDialog.FileName, floatArray, tmpGraphData.graphData.dataInfo.startTimeUTCTicks, 0, floatArray.Length,
                                                                 tmpGraphData.graphData.dataInfo.sampleTimeTicks,
                                                                 tmpGraphData.graphData.dataCalibration.sensorTypeCode,
                                                                 tmpGraphData.graphData.reportConfig.hardwareChannel);
                    }

                }
            }
        }

        public string GetCurrentGraphTitle()
        {
            // Returns an empty string when no series is current or its slot holds no data.
            string tmpStr = "";
            if (dataGraph.GetCurrentGraph() >= 0)
            {

                NorveTorData tmpGraphData = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if (tmpGraphData != null)
                {
                    tmpStr = tmpGraphData.graphData.graphTitle;
                }
            }

            return tmpStr;
        }

        public NorveTorData GetCurrentGraphData()
        {
            // Returns null when no series is current; otherwise it returns whatever the graph
            // holds for that number, which may also be null.
            NorveTorData tmpGraphData = null;

            if (dataGraph.GetCurrentGraph() >= 0)
            {

                tmpGraphData = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());

            }

            return tmpGraphData;
        }

        public long GetCurrentGraphSampleRateTicks()
        {
            // -1 is returned when there is no current series with data, and callers can test for
            // it.
            long totalTimeTicks = -1;
            if (dataGraph.GetCurrentGraph() >= 0)
            {

                NorveTorData tmpGraphData = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if (tmpGraphData != null)
                {
                    totalTimeTicks = (long)tmpGraphData.graphData.dataInfo.sampleTimeTicks;
                }
            }
            return totalTimeTicks;
        }


        public void UpdateCurrentGraphTimes(long sampleRateTicks, long startTimeTicks)
        {
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                NorveTorData tmpGraphData = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if (tmpGraphData != null)
                {
                    // The sample rate is changed before the start time. The graph then rescales
                    // its y-axis and reloads the series so the new timing is drawn.
                    tmpGraphData.AdjustSeriesDataSampleRate(sampleRateTicks);
                    tmpGraphData.AdjustSeriesDataStartTime(startTimeTicks);


                    dataGraph.UpdateYaxisScaling();
                    dataGraph.NewGraphData(dataGraph.GetCurrentGraph());
                }
            }
        }

        public void UpdateCurrentDigitalCalibration(int sensorCode, string sensorName, double unitsPulse, double offset)
        {
            if (dataGraph.GetCurrentGraph() >= 0)
            {

                NorveTorData tmpGraphData = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if (tmpGraphData != null)
                {

                    // Recalibrates the current series from a pulse factor and offset, then
                    // rescales and redraws it.
                    tmpGraphData.AdjustDigitalDataCalibration(sensorCode, sensorName, unitsPulse, offset);

                    dataGraph.UpdateYaxisScaling();
                    dataGraph.NewGraphData(dataGraph.GetCurrentGraph());
                }
            }
        }

        public void UpdateCurrentAnalogueCalibration(int sensorCode, string sensorName, int calX, int calY, double offset)
        {

            if (dataGraph.GetCurrentGraph() >= 0)
            {

                NorveTorData tmpGraphData = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if (tmpGraphData != null)
                {

                    // Recalibrates the current series from calX/calY and an offset, then rescales
                    // and redraws it.
                    tmpGraphData.AdjustAnalogueDataCalibration(sensorCode, sensorName, calX, calY, offset);

                    dataGraph.UpdateYaxisScaling();
                    dataGraph.NewGraphData(dataGraph.GetCurrentGraph());
                }
            }
        }
        public void UpdateCurrent420mACalibration(int sensorCode, string sensorName, double unitHigh, double unitLow,
                                                      int rawHigh, int rawLow)
        {

            if (dataGraph.GetCurrentGraph() >= 0)
            {

                NorveTorData tmpGraphData = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if (tmpGraphData != null)
                {

                    // Recalibrates the current series from a raw-to-unit range given by its high
                    // and low points, then rescales and redraws it.
                    tmpGraphData.Adjust420mADataCalibration(sensorCode, sensorName, unitHigh, unitLow, rawHigh, rawLow);

                    dataGraph.UpdateYaxisScaling();
                    dataGraph.NewGraphData(dataGraph.GetCurrentGraph());
                }
            }
        }


        /// <summary>
        /// Prints the page in this order: header, footer, the statistics table just above the
        /// footer, and the graph in the space that remains. The header image settings come from
        /// configuration on every call.
        /// </summary>
        public void documentPrintPage(object sender, PrintPageEventArgs e)
        {

            printingHeadersFooters.printHeaderStruct printHeaders = new printingHeadersFooters.printHeaderStruct();

            Configuration.GetInstance().GetPrintingHeaderImageLeft(out printHeaders.headerImageFileLeftEnable,
                                                                  out printHeaders.headerImageFileLeft,
                                                                  out printHeaders.headerImageFileLeftScalingPercentage);
            Configuration.GetInstance().GetPrintingHeaderImageCenter(out printHeaders.headerImageFileCenterEnable,
                                                                  out printHeaders.headerImageFileCenter,
                                                                  out printHeaders.headerImageFileCenterScalingPercentage);
            Configuration.GetInstance().GetPrintingHeaderImageRight(out printHeaders.headerImageFileRightEnable,
                                                                   out printHeaders.headerImageFileRight,
                                                                   out printHeaders.headerImageFileRightScalingPercentage);
            printingHeadersFooters.PrintingHeadersFooters printingHeadersFootersClass =
                new printingHeadersFooters.PrintingHeadersFooters(printHeaders);


            // PrintHeaderAndTitle returns the height used by the header, which the graph later
            // takes as its top margin.
            int topMargin = printingHeadersFootersClass.PrintHeaderAndTitle(e.Graphics, e.MarginBounds, 0, 0, "");

            int bottomMargin = printingHeadersFootersClass.GetFooterHeight();


            // fittedRectangle is the margin area minus the footer, and both the footer and the
            // table are placed within it.
            Rectangle fittedRectangle = e.MarginBounds;
            fittedRectangle.Height -= bottomMargin;

            printingHeadersFootersClass.PrintFooter(e.Graphics, fittedRectangle, 0, 0);


            int tableOffset = listViewEx1.GetTablePrintHeight(e.Graphics);

            // The table is printed so that it ends 5 pixels above the bottom of the fitted area.
            // For example, with a top of 100, a fitted height of 860 and a table height of 120, it
            // starts at 100 + 740 - 5 = 835.
            listViewEx1.PrintTableRows(e.Graphics, 0, listViewEx1.Items.Count - 1, fittedRectangle, fittedRectangle.Top + (fittedRectangle.Height - tableOffset) - 5);

            // The graph's bottom margin is the footer height plus the table height plus 10 pixels.
            // In the example above, with a 40-pixel footer, that is 40 + 130 = 170, so the graph
            // stops above the table.
            tableOffset += 10;
            bottomMargin += tableOffset;

            dataGraph.documentPrintPage(sender, e, topMargin, bottomMargin);
        }



    }

}
