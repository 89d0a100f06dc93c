/*
 * Hosts a comparison graph on a tab page, together with its scroll bars, a statistics list with
 * one row per loaded graph, a virtual-mode value grid for the current graph, and a list of
 * recordings that can be clicked to zoom to them. The constructor builds the nested splitters and
 * wires every event handler. Graph data enters through LoadSLIDataFile or AddCompareGraphData, is
 * handed to dataGraph, and gets a list row whose Tag holds the graph number; that number is the
 * key every later lookup uses. Scroll, selection and calibration changes are pushed into
 * dataGraph, after which the statistics, grid and recordings list are refreshed from it. Export,
 * clipboard copy and printing read the current graph and its visible range, and two helpers derive
 * new series from a constant or from a pair of series.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Drawing.Printing;
using System.Windows.Forms;
using CustomListView;
using UnitStore;
using LocationConfigurationStore;
using splitcontainerex;
using printingHeadersFooters;
using System.Diagnostics;
using norvetor;
using System.IO;
using exportdata;
using timeConvert;
using WordFiles;
using ConfigurationStore;
using gcrdatabase;
using valbeLia;

namespace cyviRel
{
    /// <summary>
    /// Owns every child control it creates and is the only place they are wired to dataGraph, so a
    /// new pane has to be built and added inside InitialiseSplitter.
    /// </summary>
    public class CompareGraphViewTabPage : System.Windows.Forms.TabPage
    {
        
        /// <summary>
        /// Top/bottom splitter: Panel1 holds the graph-and-values splitter and Panel2 holds the
        /// statistics list; its splitter position is recalculated whenever rows are added or
        /// removed.
        /// </summary>
        public SplitContainer splitterGraphStats = null;
        
        /// <summary>
        /// Left/right splitter: Panel1 carries the graph and both scroll bars, Panel2 carries the
        /// grid-over-recordings splitter; it starts hidden and is shown at the end of
        /// InitialiseSplitter.
        /// </summary>
        SplitContainerEx splitterGraphCursorValues = null;
        /// <summary>
        /// Stacks the value grid (Panel1) above the recordings list (Panel2);
        /// ResizeDataBlockListViewHeight moves its splitter to fit the recordings.
        /// </summary>
        SplitContainer splitterGraphCursorValuesTransients = null;
        
        /// <summary>
        /// Recordings list with one row per group of overlapping data blocks; hidden subitems 2 and
        /// 3 hold the group's start and end data indices, which DataBlockSelected reads back by
        /// position.
        /// </summary>
        public ListViewEx dataBlocksListViewEx = null;

        /// <summary>
        /// Receives the requests this page cannot handle itself, such as showing property dialogs
        /// or removing the current graph.
        /// </summary>
        public Form1 parentForm = null;
        public DataCompareGraph dataGraph = null;
        public HScrollBar hScrollBar1 = null;
        public VScrollBar vScrollBar1 = null;
        /// <summary>
        /// Statistics list; each row's Tag is the boxed int graph number used by every handler that
        /// maps a row back to dataGraph.
        /// </summary>
        public ListViewEx listViewEx1 = null;
        /// <summary>
        /// Keeps the tab name passed to the constructor, which is also given to the TabPage base as
        /// its text.
        /// </summary>
        public string realTabName = "";

        /// <summary>
        /// Created as a GraphDataGrid in virtual mode, so it holds no values itself and asks
        /// GridCellValueNeeded for each cell it paints.
        /// </summary>
        DataGridView grid = null;
        TabControl tabCtrl = null;

        /// <summary>
        /// Operation used by DeriveGraphDataApplyConstant and DeriveGraphDataCombine; both treat
        /// any value not listed here as addition through their default case.
        /// </summary>
        public enum DeriveGraphDataMode
        {
            DeriveAdd,
            DeriveSubtract,
            DeriveMultiply,
            DeriveDivide,
        };

        /// <summary>
        /// Stores the parent form and tab name, then builds the whole control tree immediately, so
        /// the page is complete as soon as it is constructed.
        /// </summary>
        public

        CompareGraphViewTabPage(Form1 parent, string tabName, TabControl tabctrl) : base(tabName)
        {
            tabCtrl = tabctrl;
            this.parentForm = parent;
            this.realTabName = tabName;
            InitialiseSplitter();
         }

        
        /// <summary>
        /// Builds the layout this &gt; splitterGraphStats &gt; (splitterGraphCursorValues &gt;
        /// (graph with scroll bars | splitterGraphCursorValuesTransients &gt; (grid | recordings))
        /// | statistics list). The controls are added to this page before InitialiseGraph and
        /// before the splitter distances are set, because those steps read the scroll bars and
        /// client sizes that only exist once the tree is in place.
        /// </summary>
        public void InitialiseSplitter()
        {
            splitterGraphCursorValues = new SplitContainerEx();
            // A zero minimum lets the graph pane collapse entirely, while the value pane keeps at
            // least 10 pixels.
            splitterGraphCursorValues.Panel1MinSize = 0;
            splitterGraphCursorValues.Panel2MinSize = 10;
            splitterGraphCursorValues.Orientation = System.Windows.Forms.Orientation.Vertical;
            splitterGraphCursorValues.Dock = DockStyle.Fill;
            // The splitter starts hidden and is revealed by DisplayPane1 after layout, at the end
            // of this method.
            splitterGraphCursorValues.InitHide();

           



            splitterGraphStats = new SplitContainer();
            splitterGraphStats.Panel1MinSize = 0;
            splitterGraphStats.Panel2MinSize = 0;

            splitterGraphStats.Orientation = Orientation.Horizontal;
            splitterGraphStats.Dock = DockStyle.Fill;

            hScrollBar1 = new HScrollBar();
            hScrollBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            hScrollBar1.Name = "hScrollBar1";
            // Scrolling is routed into dataGraph through ValueChanged, and the arrow keys are
            // routed through KeyDown so the keyboard can move the graph from either bar.
            hScrollBar1.ValueChanged += new System.EventHandler(this.hScrollBar_ValueChanged);
            hScrollBar1.KeyDown += new KeyEventHandler(hScrollBar1_KeyDown);

            vScrollBar1 = new VScrollBar();
            vScrollBar1.Dock = System.Windows.Forms.DockStyle.Right;
            vScrollBar1.Name = "vScrollBar1";
            vScrollBar1.ValueChanged += new System.EventHandler(this.vScrollBar_ValueChanged);
            vScrollBar1.KeyDown += new KeyEventHandler(vScrollBar1_KeyDown);


            dataGraph = new DataCompareGraph();
            dataGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            dataGraph.MouseEnter += new System.EventHandler(dataGraph_MouseEnter);
            // Gives dataGraph a reference back to this page, so the graph can reach the page's
            // public members.
            dataGraph.SetGraphTabPage(this);

            // Localised captions are passed by Words text id in the exact positional order SetText
            // expects, so adding or moving an argument shifts every caption after it.
            dataGraph.SetText(Words.GetText(21),
                   Words.GetText(22), Words.GetText(23), Words.GetText(24), Words.GetText(25), Words.GetText(26), Words.GetText(437), Words.GetText(438), Words.GetText(439), Words.GetTextButton(440),
                   Words.GetText(27), Words.GetText(28), Words.GetText(29), Words.GetText(30), Words.GetText(31), Words.GetText(32), Words.GetText(33), Words.GetText(34), Words.GetText(35), Words.GetText(36), Words.GetText(37), Words.GetText(38),
                   Words.GetText(39), Words.GetText(40), Words.GetText(681), Words.GetText(41), Words.GetText(42), Words.GetText(132));


          
            // Applies the configured default zoom mode: 1 sets region zoom, 2 X-only zoom and 3
            // Y-only zoom; 0 and any other value leave dataGraph's default.
            switch (Configuration.GetInstance().GetConfigurationDefaultZoomMode())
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
                    break;
            }


            listViewEx1 = new ListViewEx();
            listViewEx1.ShowItemToolTips = true;
            listViewEx1.FullRowSelect = true;
            listViewEx1.Dock = DockStyle.Fill;
            listViewEx1.View = System.Windows.Forms.View.Details;
            listViewEx1.BorderStyle = BorderStyle.None;
            listViewEx1.shadeAllItemBackgrounds = true;
            listViewEx1.Size = new Size(100, 0);

            // Adds the columns and context menu before the list is placed in its panel.
            CreateGraphListView();

            // The grid must be a GraphDataGrid, because it is cast to that type below and passed
            // to dataGraph.
            grid = new GraphDataGrid();

            grid.Dock = DockStyle.Fill;
            grid.ColumnHeadersVisible = true;
            // Starts with one row and two columns: column 0 shows the sample date and time, column
            // 1 the value, as filled in by GridCellValueNeeded.
            grid.RowCount = 1;
            grid.ColumnCount = 2;
            grid.AllowUserToResizeRows = false;
            grid.VirtualMode = true;
            // Subscribed while the grid is enabled, which is the state EnableGridView expects: the
            // handler is attached exactly when grid.Enabled is true.
            grid.CellValueNeeded += new DataGridViewCellValueEventHandler(GridCellValueNeeded);


            grid.BorderStyle = BorderStyle.None;
            grid.RowHeadersWidth = 25;
            grid.RowHeadersVisible = false;
            Color col = Color.FromArgb(220, 232, 249);
            grid.BackgroundColor = col;
            grid.GridColor = Color.DarkGray;
            // Uses a separate Font with the same family and size, so the row style does not share
            // the grid's own Font object.
            Font f = new Font(grid.Font.FontFamily, grid.Font.Size);
            // The row style is read, changed and assigned back, so the new colour and font apply
            // to every row the virtual grid creates.
            DataGridViewCellStyle rowStype = grid.RowsDefaultCellStyle;
            rowStype.BackColor = col;
            rowStype.Font = f;
            grid.RowsDefaultCellStyle = rowStype;

           
            GraphDataGrid g = (GraphDataGrid)grid;

            this.dataGraph.SetGrid(g);


            // Header back colours only take effect because EnableHeadersVisualStyles is turned off
            // below; with visual styles on, the system theme paints the headers instead.
            grid.Columns[0].HeaderCell.Style.BackColor = col;
            grid.Columns[1].HeaderCell.Style.BackColor = col;
            // disable built in windows xp/2000/ vista styles

            grid.EnableHeadersVisualStyles = false;
            grid.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Raised;             

            // Column 1's header is left empty here and is set to the current graph's unit name in
            // UpdateDataGrid.
            grid.Columns[0].HeaderText = Words.GetText(131);
            splitterGraphStats.Panel2.Controls.Add(this.listViewEx1);
            splitterGraphCursorValues.Panel1.Controls.Add(this.dataGraph);
            splitterGraphCursorValues.Panel1.Controls.Add(this.hScrollBar1);
            splitterGraphCursorValues.Panel1.Controls.Add(this.vScrollBar1);


            dataBlocksListViewEx = new ListViewEx();
            dataBlocksListViewEx.ShowItemToolTips = true;
            dataBlocksListViewEx.FullRowSelect = true;
            dataBlocksListViewEx.Dock = DockStyle.Fill;
            dataBlocksListViewEx.View = System.Windows.Forms.View.Details;
            dataBlocksListViewEx.BorderStyle = BorderStyle.None;
            dataBlocksListViewEx.shadeAllItemBackgrounds = true;
            dataBlocksListViewEx.Size = new Size(100, 20);
            dataBlocksListViewEx.BackColor = col;
            
            // One placeholder column for the empty list; UpdateDataBlockSelectionList replaces it
            // with four columns whenever it fills the list.
            dataBlocksListViewEx.Columns.Add("Recordings", 200, HorizontalAlignment.Left);
            dataBlocksListViewEx.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(dataBlocksListViewEx_ItemSelectionChanged);

            // Gives dataGraph the recordings list so the graph can ask for it to be rebuilt when
            // the current graph changes.
            dataGraph.SetDataBlockSelectionList(dataBlocksListViewEx);

            splitterGraphCursorValuesTransients = new SplitContainer();
            // A 20-pixel minimum keeps a strip of the grid visible even when the recordings list
            // takes most of the height; the 120-pixel distance is only a starting value, since
            // ResizeDataBlockListViewHeight overrides it.
            splitterGraphCursorValuesTransients.Panel1MinSize = 20;
            splitterGraphCursorValuesTransients.Panel2MinSize = 0;

            splitterGraphCursorValuesTransients.SplitterDistance = 120;
            splitterGraphCursorValuesTransients.IsSplitterFixed = false;

            splitterGraphCursorValuesTransients.Orientation = Orientation.Horizontal;
            splitterGraphCursorValuesTransients.Dock = DockStyle.Fill;
            splitterGraphCursorValues.Panel2.Controls.Add(splitterGraphCursorValuesTransients);
            splitterGraphCursorValuesTransients.Panel2.Controls.Add(dataBlocksListViewEx);
            splitterGraphCursorValuesTransients.Panel1.Controls.Add(grid);
            splitterGraphCursorValuesTransients.Panel1Collapsed = false;

            splitterGraphStats.Panel1.Controls.Add(splitterGraphCursorValues);
            listViewEx1.BackColor = col;
            this.Controls.Add(splitterGraphStats);


            // Has to run after the scroll bars exist, because it hands them to dataGraph.
            InitialiseGraph();

            // Puts the stats splitter 30 pixels above the bottom of its client area, leaving the
            // statistics list a thin strip until graphs are added and ResizeGraphListViewHeight
            // recalculates it.
            splitterGraphStats.SplitterDistance = ((splitterGraphStats.ClientRectangle.Y +  splitterGraphStats.ClientRectangle.Height) - 30 );
            splitterGraphCursorValues.DisplayPane1();
            // With no recordings yet, this pushes the splitter to the bottom and hides the
            // recordings list.
            ResizeDataBlockListViewHeight();
        }

        /// <summary>
        /// Up and Down on the horizontal bar move the graph with drawing suspended, then restore
        /// the saved drawing flag (so a suspension set by a caller is kept) and move focus to the
        /// vertical bar. Left and Right are left to the bar's own scrolling. Because focus
        /// alternates between the bars, each bar handles the two arrow keys it does not scroll
        /// itself.
        /// </summary>
        void hScrollBar1_KeyDown(object sender, KeyEventArgs e)
        {
            bool allowGraphDrawing = dataGraph.mAllowGraphDrawing;
            switch (e.KeyData)
            {
                case Keys.Up:
                    dataGraph.mAllowGraphDrawing = false;
                    dataGraph.UpKeyPressed();
                    dataGraph.RightKeyPressed();
                    dataGraph.mAllowGraphDrawing = allowGraphDrawing;
                    vScrollBar1.Focus();
                    break;
                case Keys.Down:
                    dataGraph.mAllowGraphDrawing = false;
                    dataGraph.DownKeyPressed();
                    dataGraph.LeftKeyPressed();
                    dataGraph.mAllowGraphDrawing = allowGraphDrawing;
                    vScrollBar1.Focus();
                    break;
                case Keys.Left:
                    break;
                case Keys.Right:
                    break;
            }
        }

        /// <summary>
        /// Mirror of hScrollBar1_KeyDown: Left and Right are handled here by pairing LeftKeyPressed
        /// with DownKeyPressed (and RightKeyPressed with UpKeyPressed) with drawing suspended, then
        /// focus passes to the horizontal bar.
        /// </summary>
        void vScrollBar1_KeyDown(object sender, KeyEventArgs e)
        {
            bool allowGraphDrawing = dataGraph.mAllowGraphDrawing;
            switch (e.KeyData)
            {
                case Keys.Left:
                    dataGraph.mAllowGraphDrawing = false;
                    dataGraph.LeftKeyPressed();
                    dataGraph.DownKeyPressed();
                    dataGraph.mAllowGraphDrawing = allowGraphDrawing;
                    hScrollBar1.Focus();
                    break;
                case Keys.Right:
                    dataGraph.mAllowGraphDrawing = false;
                    dataGraph.RightKeyPressed();
                    dataGraph.UpKeyPressed();
                    dataGraph.mAllowGraphDrawing = allowGraphDrawing;
                    hScrollBar1.Focus();
                    break;
                case Keys.Up:
                    break;
                case Keys.Down:
                    break;
            }
        }

        /// <summary>
        /// These three members only forward to the parent form, so code holding this page can open
        /// the zoom-period and property dialogs.
        /// </summary>
        public void DisplayZoomTimePeriodSelect()
        {
            parentForm.DisplayZoomTimePeriodSelect();
        }
        public void DisplayCurrentGraphTimeProperties()
        {
            parentForm.DisplayCurrentGraphTimeProperties();
        }
        public void DisplayCurrentGraphCalibrationProperties()
        {
            parentForm.DisplayCurrentGraphCalibrationProperties();
        }

        /// <summary>
        /// Acts only on selection. The row is deselected right after zooming, so clicking the same
        /// row again raises a new selection; the deselection event itself arrives with IsSelected
        /// false and is ignored.
        /// </summary>
        void dataBlocksListViewEx_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (e.IsSelected == true)
            {
                int itemIndex = e.ItemIndex;
                if (itemIndex < dataBlocksListViewEx.Items.Count)
                {
                    ListViewItem selectedItem = dataBlocksListViewEx.Items[itemIndex];
                    DataBlockSelected(ref selectedItem);
                    dataBlocksListViewEx.Items[itemIndex].Selected = false;
                }
            }
        }

        /// <summary>
        /// Zooms to a recording group and puts the cursor at its start. It reads the start and end
        /// data indices from hidden subitems 2 and 3 (Convert.ToInt64 throws if they are not
        /// numeric), widens the span by a tenth on each side, clamps it to the data, converts
        /// indices to ticks and adds one sample of margin on each side.
        /// </summary>
        void DataBlockSelected(ref ListViewItem selectedItem)
        {
            string sIndex = selectedItem.SubItems[2].Text;
            string eIndex = selectedItem.SubItems[3].Text;

            Int64 sDataIndex = Convert.ToInt64(sIndex);
            Int64 eDataIndex = Convert.ToInt64(eIndex);

            if (dataGraph != null)
            {

                NorveTorData graphData = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if (graphData != null)
                {

                    // With blocks shown as one recording, the clicked row's indices are replaced
                    // by the span from the first block's start to the last block's end.
                    if (graphData.graphData.displayBlocksAsSingleRecording == true)
                    {
                        sDataIndex = graphData.graphData.dataBlocks[0].dataStartIndex;
                        eDataIndex = graphData.graphData.dataBlocks[graphData.graphData.dataBlocks.Length - 1].dataStartIndex;
                        eDataIndex += graphData.graphData.dataBlocks[graphData.graphData.dataBlocks.Length - 1].data.Length;
                    }
                    // Integer division: for start 1000 and end 2000 the padding is 100, giving
                    // 900..2100, and an end past length-1 (for example with length 2050) is
                    // clamped to 2049; spans shorter than 10 samples get no padding.
                    Int64 diffDataIndex = (eDataIndex - sDataIndex)/10;
                    sDataIndex -= (diffDataIndex);
                    if(sDataIndex < 0)
                        sDataIndex = 0;

                    eDataIndex += (diffDataIndex);
                    if(eDataIndex >= graphData.graphData.dataInfo.length)
                        eDataIndex = graphData.graphData.dataInfo.length -1;


                    // Converts indices to absolute ticks: with sampleTimeTicks 10, index 900
                    // becomes startTimeUTCTicks + 9000, and the extra sample of margin below moves
                    // it to +8990.
                    Int64 gStart = graphData.graphData.dataInfo.startTimeUTCTicks;
                    gStart += (sDataIndex * graphData.graphData.dataInfo.sampleTimeTicks);

                    Int64 gEnd = graphData.graphData.dataInfo.startTimeUTCTicks;
                    gEnd += (eDataIndex * graphData.graphData.dataInfo.sampleTimeTicks);

                    gStart -= graphData.graphData.dataInfo.sampleTimeTicks;
                    gEnd += graphData.graphData.dataInfo.sampleTimeTicks;

                    // Drawing is suspended so ZoomFull and ZoomIn repaint once at the end rather
                    // than each time; ZoomIn keeps the current displayed Y range, so only the time
                    // axis changes.
                    dataGraph.SetAllowGraphDraw(false);
                    dataGraph.ZoomFull();
                    dataGraph.ZoomIn(gStart,gEnd,graphData.mGraphDataStatus.displayYMinValue,graphData.mGraphDataStatus.displayYMaxValue, true);
                    dataGraph.SetAllowGraphDraw(true);
                    dataGraph.DisplayCursorPosition(gStart);

                }
            }

        }


        /// <summary>
        /// Rebuilds the recordings list for one graph. A missing graph or single-recording mode
        /// counts as one recording. The list is cleared and given four columns: label, range, and
        /// two 1-pixel columns that hold the hidden start and end indices. Adjacent blocks are
        /// merged into one row while each next block starts at or before the running end of the
        /// group.
        /// </summary>
        public void UpdateDataBlockSelectionList(int graphNumber)
        {
            int recordingsCount = 0;
            NorveTorData graphData = null;

            if (dataBlocksListViewEx != null)
            {
                graphData = dataGraph.GetGraphData(graphNumber);
                if(graphData != null)
                {
                    recordingsCount = graphData.graphData.dataBlocks.Length;
                    if(graphData.graphData.displayBlocksAsSingleRecording == true)
                        recordingsCount = 1;
                }
                else
                    recordingsCount = 1;

                dataBlocksListViewEx.ClearAllItems();
                // Column order is part of the contract with DataBlockSelected, which reads
                // subitems 2 and 3 as the start and end indices.
                dataBlocksListViewEx.Columns.Add("Recordings", 135, HorizontalAlignment.Left);
                dataBlocksListViewEx.Columns.Add("Range", 65, HorizontalAlignment.Left);
                dataBlocksListViewEx.Columns.Add("", 1, HorizontalAlignment.Left);
                dataBlocksListViewEx.Columns.Add("", 1, HorizontalAlignment.Left);


                if(graphData != null)
                {
                    float blockMaxValue = 0f;
                    float blockMinValue = 0f;

                    bool secondClock = false;
                    bool minuteClock = false;

                    // Sample intervals under one second or under one minute set these flags, which
                    // tell CreateTimeDateDisplayStrings how to format the row label.
                    secondClock = graphData.graphData.dataInfo.sampleTimeTicks < timeConvert.TimeCoversions.tickSecond;
                    minuteClock = graphData.graphData.dataInfo.sampleTimeTicks < (timeConvert.TimeCoversions.tickSecond * 60);

                    int count = 0;

                    // The loop has no increment of its own; count is advanced by the first block
                    // of each group and by every block merged into that group.
                    for(count = 0; count < recordingsCount;)
                    {
                        string bStart;
                        string bEnd;

                        Int64 dateTimeTicks;
                        Int64 startPoint;
                        Int64 endPoint;

                        ListViewItem item;

                        // A group's end is the block's start index plus its sample count, so a
                        // block at index 0 with 100 samples ends at 100.
                        startPoint = (Int64) graphData.graphData.dataBlocks[count].dataStartIndex;
                        endPoint = (Int64) graphData.graphData.dataBlocks[count].dataStartIndex +
                            graphData.graphData.dataBlocks[count].data.Length;

                        // we find the first block and the last block of recordings that are linked
                        // this is because the meter reads can jump around between locations but we
                        // are only interested in the ones that have overlaping data
                        GetBlockMinMaxValues(ref graphData.graphData.dataBlocks[count], true, ref blockMinValue, ref blockMaxValue);
                        // Merging only compares each block with the running end of the group, so
                        // it relies on dataBlocks being ordered by dataStartIndex.
                        count++;
                        // Blocks (0,100), (100,50) and (300,20) give two rows: 0..150, because 100
                        // <= 100 joins the second block, and 300..320, because 300 > 150 starts a
                        // new group.
                        for (; count < recordingsCount && graphData.graphData.dataBlocks[count].dataStartIndex <= (endPoint); )
                        {
                            endPoint = (Int64)graphData.graphData.dataBlocks[count].dataStartIndex +
                           graphData.graphData.dataBlocks[count].data.Length;
                            GetBlockMinMaxValues(ref graphData.graphData.dataBlocks[count], false, ref blockMinValue, ref blockMaxValue);
                            count++;
                        }

                        // The row label shows the time of the group's first sample: start time
                        // plus start index times the sample interval.
                        dateTimeTicks = graphData.graphData.dataInfo.startTimeUTCTicks;
                        dateTimeTicks += startPoint * graphData.graphData.dataInfo.sampleTimeTicks;

                        dataGraph.CreateTimeDateDisplayStrings(dateTimeTicks, minuteClock,
                            secondClock, out bStart, out bEnd);

                        if (graphData.graphData.displayBlocksAsSingleRecording == true)
                        {
                            blockMinValue = (float)graphData.graphData.dataInfo.yDataMinValue;
                            blockMaxValue = (float)graphData.graphData.dataInfo.yDataMinValue;
                            if (blockMaxValue == blockMinValue)
                                blockMinValue = 0;
                            
                        }

                        item = dataBlocksListViewEx.CreateListItem(bStart + " " + bEnd);
                        item.Tag = item.Index;

                        // The range column is the spread of the group's values, max minus min,
                        // formatted with three decimals.
                        float diff = blockMaxValue - blockMinValue;

                        dataBlocksListViewEx.CreateListPromptSubItem(ref item, diff.ToString("0.000"), 1, "");

                        // Start and end indices are stored as masked subitems so they stay hidden
                        // in the list while DataBlockSelected can still read them back.
                        Int64 tmpId = dataBlocksListViewEx.CreateListPromptSubItem(ref item,startPoint.ToString(), 1, "");
                        dataBlocksListViewEx.MaskCell(tmpId, true);
                            
                       Int64 tmpId2 = dataBlocksListViewEx.CreateListPromptSubItem(ref item, endPoint.ToString(), 1, "");
                       dataBlocksListViewEx.MaskCell(tmpId2, true);
                    }
                }
                // Called after every rebuild so the pane grows or shrinks to the new row count,
                // and is hidden when the list is empty.
                ResizeDataBlockListViewHeight();
            }
        }

        /// <summary>
        /// Widens the running min and max with every yValue in the block. A true isFirstBlock seeds
        /// both from element 0, so values from the previous group do not carry over; a block whose
        /// data is null leaves both unchanged.
        /// </summary>
        void GetBlockMinMaxValues(ref NorveTorData.graphDataBlock block, bool isFirstBlock,
            ref float blockMinValue, ref float blockMaxValue)
        {
            if (block.data != null)
            {
                if(isFirstBlock == true)
                {
                    blockMaxValue = block.data[0].yValue;
                    blockMinValue = block.data[0].yValue;
                }

                for (int i = 0; i < block.data.Length; i++)
                {
                    if (blockMaxValue < block.data[i].yValue)
                        blockMaxValue = block.data[i].yValue;
                    if (blockMinValue > block.data[i].yValue)
                        blockMinValue = block.data[i].yValue;
                }
            }
        }


        /// <summary>
        /// Sizes the virtual grid for one graph: one row per data point in its blocks plus one per
        /// block, as reported by GetDataBlocksDataPointCount, or a single row when the graph is
        /// missing.
        /// </summary>
        public void UpdateDataGrid(int graphNumber)
        {
            if (grid != null)
            {
                int count;
                NorveTorData graphData = dataGraph.GetGraphData(graphNumber);
                if (graphData != null)
                {
                    count = (int)graphData.graphData.dataInfo.length+1;
                }
                else
                    count = 1;

                
                if (graphData != null)
                {
                    long dataCountNoBlocks, blockCount;

                    graphData.GetDataBlocksDataPointCount(out dataCountNoBlocks,out blockCount);

                    count = (int)dataCountNoBlocks;
                    count += (int)blockCount;
                }
                else
                    count = 1;

                // The grid is disabled, and its value handler detached, while rows are cleared and
                // the row count is reset, so no cell values are requested against rows that are
                // still being rebuilt.
                EnableGridView(false);
                grid.Rows.Clear();
                grid.RowCount = count;

                // Header text takes the graph's line colour, so the grid visibly belongs to the
                // current graph.
                grid.ColumnHeadersDefaultCellStyle.ForeColor = dataGraph.GetGraphColor(graphNumber);

                grid.Columns[1].HeaderText = "";
                if (graphData != null)
                {
                    grid.Columns[1].HeaderText = graphData.graphData.dataUnits.unitName;
                }
                
                EnableGridView(true);

            }
        }
        
        /// <summary>
        /// Keeps the CellValueNeeded subscription in step with grid.Enabled. Each branch checks the
        /// current Enabled state first, so calling it twice with the same argument neither adds a
        /// second handler nor removes one that is not attached.
        /// </summary>
        public void EnableGridView(bool enable)
        {
            if (grid != null)
            {
                if (enable == true)
                {
                    if (grid.Enabled == false)
                    {
                        grid.CellValueNeeded += new DataGridViewCellValueEventHandler(GridCellValueNeeded);
                        grid.Enabled = true;
                    }
                }
                else
                {
                    if (grid.Enabled == true)
                    {
                        grid.CellValueNeeded -= new DataGridViewCellValueEventHandler(GridCellValueNeeded);
                        grid.Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Supplies the text of one virtual cell for the current graph. The grid row is mapped to a
        /// real data index through GetRealDataIndexForCompressedGridIndex, and a negative index
        /// leaves the cell blank. Column 0 gets the day and date of that sample; column 1 gets the
        /// value with three decimals, prefixed by its flag when the flag is non-zero.
        /// </summary>
        public void GridCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
           
            e.Value = "";
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                NorveTorData.graphDataValue val;
                bool valid;
                NorveTorData graphData = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                int blockCount = graphData.graphData.dataBlocks.Count();
                // Rows at or beyond length + blockCount - 1 are left blank.
                if (e.RowIndex < ((int)graphData.graphData.dataInfo.length + (blockCount-1)))
                {
                    Int64 realDataBlockIndex;
                    graphData.GetRealDataIndexForCompressedGridIndex(e.RowIndex, out realDataBlockIndex);

                    if (realDataBlockIndex >= 0)
                    {
                        if (e.ColumnIndex == 0)
                        {

                            Int64 dateTimeTicks = graphData.graphData.dataInfo.startTimeUTCTicks;
                            // Sample time is start time plus index times the sample interval, so
                            // index 3 with an interval of 10 ticks is start + 30.
                            dateTimeTicks += (Int64)(graphData.graphData.dataInfo.sampleTimeTicks * realDataBlockIndex);

                            string dayStr;
                            string date;

                            dataGraph.CreateTimeDateDisplayStrings(dateTimeTicks, out dayStr,out date);

                            e.Value = (dayStr + " " + date);

                            return;
                        }
                        else
                        {
                            val = graphData.GetGraphDataValue(realDataBlockIndex, out valid);
                            if (valid == true)
                            {
                                e.Value = (val.yValue.ToString("0.000"));

                                // A flagged value shows its flag first: flag 2 with value 1.5
                                // becomes "[F2]1.500".
                                if (val.dataFlag != 0)
                                {
                                    string str = "[F" + val.dataFlag.ToString() + "]" + val.yValue.ToString("0.000");
                                    e.Value = (str);
                                }
                            }
                            else
                            {
                                e.Value = (val.yValue.ToString("..."));
                            }
                        }


                    }
                    else
                    {
                        e.Value = "";
                    }
                }
            }
        }

        /// <summary>
        /// Runs dataGraph's vertical scroll handling with drawing suspended, restores the caller's
        /// drawing flag, and then repaints once.
        /// </summary>
        private void vScrollBar_ValueChanged(object sender, System.EventArgs e)
        {
            bool allowGraphDrawing = dataGraph.mAllowGraphDrawing;
            dataGraph.mAllowGraphDrawing = false;
            dataGraph.VerticalScrollEvent((Int64)vScrollBar1.Value);
            dataGraph.mAllowGraphDrawing = allowGraphDrawing;

            dataGraph.Refresh();
        }

        /// <summary>
        /// Same pattern as the vertical bar, but a horizontal scroll changes the visible time
        /// range, and the list statistics are computed over the visible data, so they are
        /// recalculated before the repaint.
        /// </summary>
        private void hScrollBar_ValueChanged(object sender, System.EventArgs e)
        {
            bool allowGraphDrawing = dataGraph.mAllowGraphDrawing;
            
            dataGraph.mAllowGraphDrawing = false;
            dataGraph.HorizontalScrollEvent((Int64)hScrollBar1.Value);
            UpdateGraphListStats();
            dataGraph.mAllowGraphDrawing = allowGraphDrawing;

            dataGraph.Refresh();
        }


        /// <summary>
        /// Runs its work at most once per splitter, guarded by FixedPanel. Pinning Panel2 makes
        /// later page resizes go to the graph rather than to the lists. The stats splitter is
        /// placed so the list gets its preferred height (page height 600 with a preferred height of
        /// 120 puts it at 480), and the value pane gets 10 pixels less than the grid's preferred
        /// width.
        /// </summary>
        public void FixGraphStatsSplitter()
        {
            if (splitterGraphStats.FixedPanel != FixedPanel.Panel2)
            {
                Size sz = listViewEx1.PreferredSize;
                splitterGraphStats.FixedPanel = FixedPanel.Panel2;
                splitterGraphStats.SplitterDistance = ClientRectangle.Height - sz.Height;
            }

            if (splitterGraphCursorValues.FixedPanel != FixedPanel.Panel2)
            {
                Size sz = grid.PreferredSize;
                splitterGraphCursorValues.FixedPanel = FixedPanel.Panel2;                
                splitterGraphCursorValues.SplitterDistance = ClientRectangle.Width - (sz.Width-10);
            }
        }

        /// <summary>
        /// Clear removes both the items and the columns, so the nine columns are added again in
        /// fixed order. Their positions must match the SubItems indices written elsewhere: 1 units,
        /// 2 min, 3 max, 4 average, 5 total, 6 sample interval, 7 cursor value, 8 meter value.
        /// </summary>
        public void CreateGraphListView()
        {
            listViewEx1.Clear();
            

            listViewEx1.Columns.Add(Words.GetText(63), 200, HorizontalAlignment.Left);
            listViewEx1.Columns.Add(Words.GetText(126), 70, HorizontalAlignment.Left);
            listViewEx1.Columns.Add(Words.GetText(127), 70, HorizontalAlignment.Left);
            listViewEx1.Columns.Add(Words.GetText(128), 70, HorizontalAlignment.Left);
            listViewEx1.Columns.Add(Words.GetText(129), 70, HorizontalAlignment.Left);
            listViewEx1.Columns.Add(Words.GetText(130), 70, HorizontalAlignment.Left);
            listViewEx1.Columns.Add(Words.GetText(78), 80, HorizontalAlignment.Left);
            listViewEx1.Columns.Add(Words.GetText(131), 80, HorizontalAlignment.Left);
            // A width of -2 is the ListView convention for sizing the column to its header text.
            listViewEx1.Columns.Add(Words.GetText(178), -2, HorizontalAlignment.Left);
            listViewEx1.lastColumFitToWidth = true;

            listViewEx1.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(listViewEx1_ItemSelectionChanged);

            // The calibrate entry is a drop-down holding the time-properties and
            // calibration-properties items; pipe test and remove are plain buttons, separated by
            // "-" entries.
            ToolStripDropDownButton calibrate = new ToolStripDropDownButton(Words.GetText(171));
            calibrate.ShowDropDownArrow = true;
            calibrate.DropDownItems.Add((Words.GetTextButton(441)), null, listMenuPropertiesTimes);
            calibrate.DropDownItems.Add((Words.GetTextButton(173)), null, listMenuPropertiesCalibration);

            ToolStripDropDownButton pipeTest = new ToolStripDropDownButton((Words.GetTextButton(505)), null, listMenuPipeTest);
            pipeTest.ShowDropDownArrow = false;
            ToolStripDropDownButton remove = new ToolStripDropDownButton((Words.GetText(132)), null, listMenuRemoveGraph);
            remove.ShowDropDownArrow = false;

            listViewEx1.ContextMenuStrip = new ContextMenuStrip();
            listViewEx1.ContextMenuStrip.Items.Add(pipeTest);
            listViewEx1.ContextMenuStrip.Items.Add("-");
            listViewEx1.ContextMenuStrip.Items.Add(remove);
            listViewEx1.ContextMenuStrip.Items.Add("-");
            listViewEx1.ContextMenuStrip.Items.Add(calibrate);

            listViewEx1.ContextMenuStrip.Dock = DockStyle.None;
            // Measures the calibrate caption with the menu's font so the drop-down button is made
            // just wide enough for it; the Graphics object is disposed once measured.
            Graphics g = CreateGraphics();
            SizeF strSz = g.MeasureString(calibrate.Text, listViewEx1.ContextMenuStrip.Font);
            calibrate.Width = (int)strSz.Width;
            g.Dispose();

            
        }

        /// <summary>
        /// Each menu handler does nothing without a selected row. Selecting a row already made that
        /// graph current through listViewEx1_ItemSelectionChanged, and that is the graph the parent
        /// form's "current graph" actions apply to.
        /// </summary>
        void listMenuPropertiesTimes(object sender, EventArgs e)
        {
            if (listViewEx1.SelectedItems.Count > 0)
            {
                parentForm.DisplayCurrentGraphTimeProperties();
            }
        }

        void listMenuPropertiesCalibration(object sender, EventArgs e)
        {
            if (listViewEx1.SelectedItems.Count > 0)
            {
                parentForm.DisplayCurrentGraphCalibrationProperties();
            }
        }

        void listMenuRemoveGraph(object sender, EventArgs e)
        {
            if (listViewEx1.SelectedItems.Count > 0)
            {
                parentForm.RemoveCurrentGraph();
            }
        }

        void listMenuPipeTest(object sender, EventArgs e)
        {
            if (listViewEx1.SelectedItems.Count > 0)
            {
                parentForm.DisplayCurrentGraphPipeTest();
            }
        }

        /// <summary>
        /// Selecting a row makes its graph current in dataGraph; the (int) cast needs a boxed int
        /// in Tag, which is what ListViewAddGraphItem stores.
        /// </summary>
        void listViewEx1_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if( e.IsSelected == true )
            {
                int itemIndex = e.ItemIndex;
                if (itemIndex < listViewEx1.Items.Count)
                {
                    ListViewItem item = listViewEx1.Items[itemIndex];
                    if (item.Tag != null)
                    {
                        int graphNumber = (int)item.Tag;
                        dataGraph.SetCurrentGraph(graphNumber);
                    }
                }
            }
        }

        /// <summary>
        /// Recolours the colour swatch in column 0 of every row from dataGraph, then gives the grid
        /// header the current graph's colour, so both follow any change to the graph colours.
        /// </summary>
        public void UpdateGraphListView()
        {
            int graphNumber;
            Color col;

            for (int i = 0; i < listViewEx1.Items.Count; i++)
            {
                graphNumber = Convert.ToInt32(listViewEx1.Items[i].Tag);

                col = dataGraph.GetGraphColor(graphNumber);
                listViewEx1.SetColorPromptColor(i, 0, col);


            }

            listViewEx1.Refresh();
            grid.ColumnHeadersDefaultCellStyle.ForeColor = dataGraph.GetGraphColor(dataGraph.GetCurrentGraph());
            grid.Refresh();
        }

        /// <summary>
        /// Removes the first row whose Tag equals graphNumber; setting count to 0 ends the search.
        /// The list is resized and its columns are autosized even when no row matches.
        /// </summary>
        void ListViewRemoveGraphItem(int graphNumber)
        {
            int removeItem = -1;
            int count = listViewEx1.Items.Count;
            for (int i = 0; i < count; i++)
            {
                if ((int)listViewEx1.Items[i].Tag == graphNumber)
                {
                    removeItem = i;
                    count = 0;
                }
            }

            if (removeItem >= 0)
                listViewEx1.RemoveRow(removeItem);

            ResizeGraphListViewHeight();
            AutoSizeGraphListViewColumns();
        }


        /// <summary>
        /// Convenience overload: a null data reference makes the main overload look the data up in
        /// dataGraph, and the statistics are refreshed.
        /// </summary>
        void ListViewAddGraphItem(int graphNumber)
        {
            bool updateStats = true;
            NorveTorData graphData = null;

            ListViewAddGraphItem(graphNumber,ref graphData,updateStats);
        }

        /// <summary>
        /// Adds one statistics row for a graph already registered in dataGraph, preferring
        /// graphDataPointer when it is non-null. It pins the splitters first, so the new row's
        /// height is accounted for when ResizeGraphListViewHeight runs at the end.
        /// </summary>
        void ListViewAddGraphItem(int graphNumber, ref NorveTorData graphDataPointer, bool updateStats)
        {
            
            FixGraphStatsSplitter();
            
            NorveTorData graphData;

            graphData = dataGraph.GetGraphData(graphNumber);
            if (graphDataPointer != null)
            {
                graphData = graphDataPointer;
            }


            if (graphData != null)
            {
                ListViewItem item;

                Color col;

                col = dataGraph.GetGraphColor(graphNumber);

                // The row carries the graph's colour swatch and title, and its Tag is set to
                // graphNumber so every later handler can map the row back to dataGraph.
                item = listViewEx1.CreateListColorPromptItem(graphData.GetGraphTitle(), col, "");

                item.Tag = graphNumber;

                listViewEx1.CreateListSubItem(ref item, graphData.graphData.dataUnits.unitName);

                // Six placeholder subitems reserve columns 2 to 7, so later code can write
                // SubItems[2..7] by index. Their runs of spaces also give each column a minimum
                // content width when the columns are autosized.
                listViewEx1.CreateListSubItem(ref item, "          ");
                listViewEx1.CreateListSubItem(ref item, "          ");
                listViewEx1.CreateListSubItem(ref item, "          ");
                listViewEx1.CreateListSubItem(ref item, "                   ");
                listViewEx1.CreateListSubItem(ref item, "                           ");
                listViewEx1.CreateListSubItem(ref item, "                           ");

                // Only sensor type 0 data that is not derived gets column 8, the meter value;
                // UpdateGraphListStatsMeterValue checks SubItems.Count > 8 for this reason.
                if (graphData.graphData.dataCalibration.sensorTypeCode == 0 &&
                    graphData.graphData.dataSource != NorveTorData.GraphDataSource.DerivedUnitData)
                {
                    UInt32 value;

                    
                    // Meter value in UInt32 arithmetic: 5000 pulses times 2500 thousandths is
                    // 12,500,000; dividing by 1000 twice gives 12, with the fraction truncated. A
                    // product above UInt32.MaxValue wraps unless overflow checking is enabled for
                    // the build.
                    value = (UInt32)graphData.graphData.dataInfo.meterReadPulses;
                    value *= (UInt32)graphData.graphData.dataCalibration.transducerDigitalUnitsPulseThousandths;
                    value /= (UInt32)1000;
                    value /= (UInt32)1000;

                    Int64 viPos;
                    viPos = listViewEx1.CreateListDecimalSubItem(ref item,value,0,999999999,
                        "000000000.0000",1,"");
                    listViewEx1.UpdateCellDecimalColor(viPos, Color.Black, Color.Red);
                }
                
                
                if (updateStats)
                {
                    UpdateGraphListStats();
                }
          
                ResizeGraphListViewHeight();
                AutoSizeGraphListViewColumns();
            }
        }
        

        /// <summary>
        /// Sizes columns 0 to 7 to their content and leaves column 8 as it is, with graph drawing
        /// suspended during the work. Moving the splitter by one pixel and back leaves it in place
        /// but makes the container lay out its panels again. Drawing is set to true at the end
        /// rather than restored, so a caller's earlier suspension is not kept.
        /// </summary>
        void AutoSizeGraphListViewColumns()
        {
            dataGraph.mAllowGraphDrawing = false;
            listViewEx1.AutoResizeColumn(0, ColumnHeaderAutoResizeStyle.ColumnContent);
            listViewEx1.AutoResizeColumn(1, ColumnHeaderAutoResizeStyle.ColumnContent);
            listViewEx1.AutoResizeColumn(2, ColumnHeaderAutoResizeStyle.ColumnContent);
            listViewEx1.AutoResizeColumn(3, ColumnHeaderAutoResizeStyle.ColumnContent);
            listViewEx1.AutoResizeColumn(4, ColumnHeaderAutoResizeStyle.ColumnContent);
            listViewEx1.AutoResizeColumn(5, ColumnHeaderAutoResizeStyle.ColumnContent);
            listViewEx1.AutoResizeColumn(6, ColumnHeaderAutoResizeStyle.ColumnContent);
            listViewEx1.AutoResizeColumn(7, ColumnHeaderAutoResizeStyle.ColumnContent);
            listViewEx1.AutoResizeColumn(8, ColumnHeaderAutoResizeStyle.None);
            splitterGraphStats.SplitterDistance--;
            splitterGraphStats.SplitterDistance++;
            dataGraph.mAllowGraphDrawing = true;
       }



        /// <summary>
        /// Recomputes units, min, max, average, total and sample interval for every tagged row,
        /// over the graph's currently visible range. BeginUpdate and EndUpdate batch the changes
        /// into one repaint.
        /// </summary>
        public void UpdateGraphListStats()
        {
            listViewEx1.BeginUpdate();

            Int32 graphNumber;
            ListViewItem it;
            NorveTorData GPointer;

            float min = 0, max = 0, avg=0;
            double total = 0;

            for (int j = 0; j < listViewEx1.Items.Count; j++)
            {
                it = listViewEx1.Items[j];
                if (it.Tag != null)
                {
                    {
                        graphNumber = (Int32)it.Tag;
                        GPointer = dataGraph.GetGraphData(graphNumber);
                        if (GPointer != null)
                        {
                            it.SubItems[1].Text = GPointer.graphData.dataUnits.unitName;

                            dataGraph.GetGraphVisibleMinMaxAvgTotal(ref GPointer,
                                                                out min, out max, out avg, out total);

                            bool isValid = false;
                            string txt ="";
                            // How the total is shown depends on sensor type: type 0 is converted
                            // to a volume with a unit suffix, type 1 shows no total, and every
                            // other type shows the raw visible total.
                            switch (GPointer.graphData.dataCalibration.sensorTypeCode)
                            {

                                case 0:
                                    // For sensor type 0 the total is first rescaled by the unit's
                                    // X and Y factors.
                                    total /= GPointer.graphData.dataUnits.unitFactorX;
                                    total *= GPointer.graphData.dataUnits.unitFactorY;

                                    if (Configuration.GetInstance().GetConfiguration().Units.unitsBaseType == 1)
                                    {
                                        // For unit base type 1, sub-second data is divided by
                                        // 1000. Otherwise the sum is multiplied by the sample
                                        // interval in seconds and then divided by 1000: a visible
                                        // sum of 200 at 900-second samples becomes 200 * 900 /
                                        // 1000 = 180 (m3).
                                        if (GPointer.graphData.dataInfo.sampleTimeTicks < TimeCoversions.tickSecond)   // this data will be from the PIT file
                                        {
                                            total /= 1000.0f;
                                            total *= 1;
                                            txt = " (m3)";
                                        }
                                        else
                                        {
                                            total *= GPointer.graphData.dataInfo.sampleTimeTicks;
                                            total /= TimeCoversions.tickSecond;
                                            total /= 1000.0;
                                            txt = " (m3)";
                                        }
                                    }
                                    else
                                    {
                                        // Other unit base types multiply the sum by the sample
                                        // interval in seconds and label the result in gallons.
                                        total *= (double)GPointer.graphData.dataInfo.sampleTimeTicks;
                                        total /= (double)TimeCoversions.tickSecond;
                                        txt = " (gallons)";
                                    }

                                    isValid = true;
                                    break;
                                case 1:
                                    isValid = false;
                                    break;
                                default:
                                    isValid = true;
                                    break;
                            }


                            it.SubItems[2].Text = min.ToString("0.000");
                            it.SubItems[3].Text = max.ToString("0.000");
                            it.SubItems[4].Text = avg.ToString("0.000");

                            if (isValid == true)
                            {
                                // The total uses the invariant culture, while min, max and average
                                // use the current culture.
                                it.SubItems[5].Text = (total.ToString("0.00",
                                    CultureInfo.InvariantCulture))+txt;
                            }
                            else
                            {
                                it.SubItems[5].Text = "        ";
                            }

                            string sScale;

                            // Whole seconds in the sample interval, using integer division, so any
                            // interval under one second gives 0 and takes the millisecond branch.
                            Int64 sTime = GPointer.graphData.dataInfo.sampleTimeTicks / TimeCoversions.tickSecond;

                            if (sTime != 0)
                            {

                                Int64 sHr, sMin, sSec;

                                // A pure second, minute or hour count uses the localised singular
                                // or plural text; a mixed value is shown as hh:mm:ss with hours
                                // taken modulo 24, so 90 seconds becomes "00:01:30".
                                sHr = sTime / 3600;
                                sTime %= 3600;
                                sMin = sTime / 60;
                                sSec = sTime % 60;

                                if (sSec > 0 && sMin == 0 && sHr == 0)
                                {
                                    if (sSec == 1)
                                        sScale = Words.GetTextD(120, (Int64)sSec);	// second
                                    else
                                        sScale = Words.GetTextD(123, (Int64)sSec); // seconds
                                }
                                else
                                    if (sSec == 0 && sMin > 0 && sHr == 0)
                                    {
                                        if (sMin == 1)
                                            sScale = Words.GetTextD(121, (Int64)sMin);	// minute
                                        else
                                            sScale = Words.GetTextD(124, (Int64)sMin); // minutes
                                    }
                                    else
                                        if (sSec == 0 && sMin == 0 && sHr > 0)
                                        {
                                            if (sHr == 1)
                                                sScale = Words.GetTextD(122, (Int64)sHr);	// hour
                                            else
                                                sScale = Words.GetTextD(125, (Int64)sHr); // hours
                                        }
                                        else
                                        {
                                            sHr = sHr % 24;
                                            sScale = sHr.ToString("00");
                                            sScale += ":";
                                            sScale += sMin.ToString("00");
                                            sScale += ":";
                                            sScale += sSec.ToString("00");
                                        }
                            }
                            else
                                if (GPointer.graphData.dataInfo.sampleTimeTicks % (TimeCoversions.tickSecond / 1000) != 0)
                                {
                                    float miliSeconds = (float)GPointer.graphData.dataInfo.sampleTimeTicks;
                                    miliSeconds /= (TimeCoversions.tickSecond / 1000);
                                    sScale = Words.GetTextF(629, (double)miliSeconds);	// 1 milliseconds;
                                }
                                else
                                {
                                    sTime = GPointer.graphData.dataInfo.sampleTimeTicks / (TimeCoversions.tickSecond / 1000);
                                    sScale = Words.GetTextD(253, (Int64)sTime);    // milliseconds
                                }

                            it.SubItems[6].Text = sScale;
                            

                        }
                    }
                }
            }
            listViewEx1.EndUpdate();

        }

        /// <summary>
        /// Writes the cursor value into column 7 of the matching row, or blanks it when the value
        /// is not valid; setting j to the item count stops the loop after the first match.
        /// </summary>
        public void UpdateGraphListStatsCursorValue(int graphNumber,float dataValue,bool dataValid)
        {
            for(int j=0;j<listViewEx1.Items.Count;j++)
            { 
                ListViewItem it = listViewEx1.Items[j];
                if (it.Tag != null)
                {
                    if( graphNumber == (int)it.Tag)
                    {
                        if (dataValid)
                        {
                            it.SubItems[7].Text = dataValue.ToString("0.000");
                        }
                        else
                        {
                            it.SubItems[7].Text = "";
                        }
                        j =  listViewEx1.Items.Count;
                    }
                }
            
            }
        }

        /// <summary>
        /// Writes the meter value into column 8 of the matching row, but only for rows that were
        /// given that column; the format keeps nine integer digits, so 12.5 shows as
        /// "000000012.5000".
        /// </summary>
        public void UpdateGraphListStatsMeterValue(int graphNumber, double meterValue, bool dataValid)
        {
            for(int j=0;j<listViewEx1.Items.Count;j++)
            { 
                ListViewItem it = listViewEx1.Items[j];
                if (it.Tag != null)
                {
                    if( graphNumber == (int)it.Tag)
                    {
                        if (it.SubItems.Count > 8)
                        {
                            if (dataValid)
                            {

                                  it.SubItems[8].Text = meterValue.ToString("000000000.0000");
                            }
                            else
                            {
                                it.SubItems[8].Text = "";
                            }
                        }
                        j = listViewEx1.Items.Count;
                    }
                }
            }
        }

        /// <summary>
        /// Fits the stats splitter to the list. The height needed is one row height per item plus
        /// one. When the list pane is shorter than that, the graph pane is the larger one and the
        /// splitter is below the middle, the splitter moves up to fit the list, but never above the
        /// middle. When the list pane is already taller than half, it is reset to the middle. With
        /// no rows the splitter goes to the bottom.
        /// </summary>
        private void ResizeGraphListViewHeight()
        {
            
            if (listViewEx1.Items.Count > 0)
            {

                ListViewItem it = listViewEx1.Items[0];
                int total = 0;
                int panesize = splitterGraphStats.Panel2.Bounds.Height;
                int defpaneSize = splitterGraphStats.ClientRectangle.Height / 2;
                total = ((listViewEx1.Items.Count + 1) * it.Bounds.Height);
                if (panesize < total && splitterGraphStats.Panel1.Bounds.Height > splitterGraphStats.Panel2.Bounds.Height &&
                    splitterGraphStats.SplitterDistance > defpaneSize)
                {
                    // For example, client height 600, row height 17 and three rows need 68 pixels;
                    // with a splitter width of 4 the new distance is 600 - 68 - 8 = 524.
                    int t = splitterGraphStats.ClientRectangle.Height - total;
                    t -= splitterGraphStats.SplitterWidth * 2;
                    if (t < defpaneSize)
                        t = defpaneSize;

                    splitterGraphStats.SplitterDistance = t;
                }
                else
                {
                    if (panesize > defpaneSize)
                    {// we shog it back to default
                        splitterGraphStats.SplitterDistance = defpaneSize;
                    }
                }
            }
            else
                splitterGraphStats.SplitterDistance = splitterGraphStats.ClientRectangle.Height;
        }


        /// <summary>
        /// Same fitting as ResizeGraphListViewHeight, applied to the recordings pane. Here the pane
        /// is also shrunk when it is taller than the rows need, 2 more pixels are subtracted, and
        /// the list is shown. When the list is empty, the splitter moves to the full height of both
        /// panels so the grid fills the column, and the list is hidden.
        /// </summary>
        private void ResizeDataBlockListViewHeight()
        {

            if (dataBlocksListViewEx.Items.Count > 0)
            {
                dataBlocksListViewEx.Show();
                ListViewItem it = dataBlocksListViewEx.Items[0];
                int total = 0;
                int panesize = splitterGraphCursorValuesTransients.Panel2.Bounds.Height;
                int defpaneSize = splitterGraphCursorValuesTransients.ClientRectangle.Height / 2;
                total = ((dataBlocksListViewEx.Items.Count + 1) * it.Bounds.Height);
                if ((panesize < total && splitterGraphCursorValuesTransients.Panel1.Bounds.Height > splitterGraphCursorValuesTransients.Panel2.Bounds.Height &&
                    splitterGraphCursorValuesTransients.SplitterDistance > defpaneSize) || panesize > total)
                {
                    int t = splitterGraphCursorValuesTransients.ClientRectangle.Height - total;
                    t -= splitterGraphCursorValuesTransients.SplitterWidth * 2;
                    if (t < defpaneSize)
                        t = defpaneSize;
                    t -= 2;
                    
                    splitterGraphCursorValuesTransients.SplitterDistance = t;
                }
                else
                {
                    if (panesize > defpaneSize)
                    {// we shog it back to default
                        splitterGraphCursorValuesTransients.SplitterDistance = defpaneSize;
                    }
                }
            }
            else
            {
                splitterGraphCursorValuesTransients.SplitterDistance = splitterGraphCursorValuesTransients.Panel1.Bounds.Height + splitterGraphCursorValuesTransients.Panel2.Bounds.Height;
                dataBlocksListViewEx.Hide();
            }
        }


        /// <summary>
        /// Entering the graph with the mouse notifies the parent form through DoMouseLeave.
        /// </summary>
        void dataGraph_MouseEnter(object sender, EventArgs e)
        {
            parentForm.DoMouseLeave();
        }

        public void PageSelected()
        {
            dataGraph.Redisplay();
        }

        /// <summary>
        /// OnCreate runs before the scroll bars are attached. The axis settings make the graph show
        /// its Y-axis name, turn off font scaling and draw X-axis labels at -45 degrees.
        /// </summary>
        public void InitialiseGraph()
        {
            dataGraph.OnCreate();
            dataGraph.SetHorizontalScrollBar(this.hScrollBar1);
            dataGraph.SetVerticalScrollBar(this.vScrollBar1);

            dataGraph.SetDisplayYAxisName(true);
            dataGraph.SetFontScalingFlag(false);

            dataGraph.mXAxisTextAngle = -45;
        }

        /// <summary>
        /// Removes only the statistics row; removing the graph from dataGraph is done by the
        /// caller.
        /// </summary>
        public void RemoveingCurrentGraph(int graphNumber)
        {
            ListViewRemoveGraphItem(graphNumber);
        }

        /// <summary>
        /// Rebuilds the unit data of every graph slot whose sensor type matches the new default
        /// unit; graphs of other sensor types keep their units. The statistics, the current graph's
        /// grid and the Y-axis scaling are then refreshed to show the converted values.
        /// </summary>
        public void UpdateGraphUnits(UnitStore.Units.unitStruct defaultUnit)
        {
            int GraphCount;
            NorveTorData GraphPtr;

            /* update all units from analog or digital channels */
            GraphCount = dataGraph.GetMaxGraphCount();
            for (int i = 0; i < GraphCount; i++)
            {
                GraphPtr = dataGraph.GetGraphData(i);
                if (GraphPtr != null)
                {
                    if (GraphPtr.graphData.dataCalibration.sensorTypeCode == defaultUnit.sensorTypeCode)
                    {
                        GraphPtr.CreateUnitData(defaultUnit);
                    }
                }

            }

            UpdateGraphListStats();
            UpdateDataGrid(dataGraph.GetCurrentGraph());
            dataGraph.UpdateYaxisScaling();
        }

        /// <summary>
        /// Copies what is on screen over the graph plus the height of the statistics list into a
        /// bitmap and puts it on the clipboard. Because this is a screen capture, the page must be
        /// visible and unobscured for the image to show the graph.
        /// </summary>
        public void copyGraphToClipboard()
        {
            System.Drawing.Size sz;
            sz = new Size();

            Rectangle rectGraph = dataGraph.ClientRectangle;
            Rectangle rectList = listViewEx1.ClientRectangle;

            rectGraph.Height += rectList.Height;

            rectGraph = this.RectangleToScreen(rectGraph);
            
            int x = rectGraph.Left;
            int y = rectGraph.Top;
            sz.Height =  rectGraph.Height;
            sz.Width = rectGraph.Width;

            
            Bitmap myBitmap = new Bitmap(sz.Width, sz.Height,System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            Graphics g = Graphics.FromImage(myBitmap);
            g.CopyFromScreen(x, y, 0, 0,sz ,CopyPixelOperation.SourceCopy);

            Clipboard.SetImage(myBitmap);
		        
        }

        /// <summary>
        /// Asks the user for an export format and period for one graph. It returns false, with
        /// zeros, when the dialog is cancelled. Sensor type 0 data sampled faster than once a
        /// second offers the PIT format by default, and PIT leaves the start, length and start time
        /// at zero. The other formats receive an index range and the start time of its first
        /// sample.
        /// </summary>
        public bool GetExportDataPeriod(NorveTorData graphDataPointer, out Int64 exportDataStartIndex, out Int64 exportDataLength,
            out Int64 exportStartTimeTicks, out ExportGraphDataType exportType)
        {
            bool result = false;
            exportDataStartIndex = 0;
            exportDataLength = 0;
            exportStartTimeTicks = 0;

            exportType = ExportGraphDataType.ASCIILMARS;

            if (graphDataPointer.graphData.dataCalibration.sensorTypeCode == 0 &&
                graphDataPointer.graphData.dataInfo.sampleTimeTicks < TimeCoversions.tickSecond)
            {
                exportType = ExportGraphDataType.PIT;
            }

            FormExportDataPeriodSelect frmExportDataPeriodSelect = new FormExportDataPeriodSelect(exportType,false);

            if (frmExportDataPeriodSelect.ShowDialog() == DialogResult.OK)
            {
                result = true;
                exportType = frmExportDataPeriodSelect.ExportType;
                if (exportType != ExportGraphDataType.PIT)
                {
                    switch (frmExportDataPeriodSelect.GetExportPeriod().exportType)
                    {
                        case ExportPeriodtypes.allData:
                            {
                                exportDataStartIndex = 0;
                                exportDataLength = graphDataPointer.graphData.dataInfo.length;
                                exportStartTimeTicks = graphDataPointer.graphData.dataInfo.startTimeUTCTicks;
                            }
                            break;
                        case ExportPeriodtypes.visibleData:
                            {
                                exportDataStartIndex = 0;
                                exportDataLength = graphDataPointer.graphData.dataInfo.length;
                                exportStartTimeTicks = graphDataPointer.graphData.dataInfo.startTimeUTCTicks;
                                Int64 dataEndIndex;

                                // The visible range is taken from dataGraph's current graph, which
                                // is the graph both export callers pass in; the length is
                                // inclusive, so visible indices 10..19 give 10 samples.
                                dataGraph.GetGraphVisibleTimeSpanDataIndex(dataGraph.GetCurrentGraph(), out exportDataStartIndex, out dataEndIndex);
                                exportDataLength = dataEndIndex - exportDataStartIndex + 1;
                                exportStartTimeTicks = exportStartTimeTicks + (exportDataStartIndex *
                                    graphDataPointer.graphData.dataInfo.sampleTimeTicks);

                                // When the visible window starts at or after the first sample's
                                // time, export starts one sample later: 10..19 becomes 11..19 with
                                // length 9, so the first exported sample lies inside the visible
                                // window.
                                if (dataGraph.GetGraphSize().visibleTimeMin >= exportStartTimeTicks)
                                {
                                    exportStartTimeTicks = exportStartTimeTicks + graphDataPointer.graphData.dataInfo.sampleTimeTicks;
                                    exportDataStartIndex = exportDataStartIndex + 1;
                                    exportDataLength = exportDataLength - 1;
                                }
                            }
                            break;
                        case ExportPeriodtypes.userDefinedData:
                            {
                                exportDataStartIndex = 0;
                                exportDataLength = graphDataPointer.graphData.dataInfo.length;
                                exportStartTimeTicks = graphDataPointer.graphData.dataInfo.startTimeUTCTicks;
                            }
                            break;
                        default:
                            {
                                exportDataStartIndex = 0;
                                exportDataLength = graphDataPointer.graphData.dataInfo.length;
                                exportStartTimeTicks = graphDataPointer.graphData.dataInfo.startTimeUTCTicks;
                            }
                            break;

                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Exports the current graph to the configured temporary folder, named after the graph
        /// title, then opens the file with its associated program. Values and flags are first
        /// copied into arrays starting at the chosen index; CreateDirectory does nothing if the
        /// folder already exists.
        /// </summary>
        public void OpenExportCurrentGraph()
        {
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                NorveTorData currentGraph = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                Int64 exportDataStartIndex, dataLength, exportStartTicksTime;
                ExportGraphDataType exportType;
                if ((currentGraph != null) && (GetExportDataPeriod(currentGraph, out exportDataStartIndex, out dataLength, out exportStartTicksTime,out exportType) == true))
                {
                    float[] data = new float[dataLength];
                    ushort[] flags = new ushort[dataLength];
                    for (int i = 0; i < data.Length; i++)
                    {
                        NorveTorData.graphDataValue val = currentGraph.GetGraphDataValue(exportDataStartIndex + i);
                        data[i] = val.yValue;
                        flags[i] = val.dataFlag;

                    }
                    ExportData exporter = new ExportData();
                    string filePath = ConfigurationStore.Configuration.GetInstance().GetConfiguration().TempInfo.tempFilePath;
                    Directory.CreateDirectory(filePath);

                    filePath += "\\";
                    
                    switch (exportType)
                    {
                        case ExportGraphDataType.ASCIILMARS:
                            filePath += currentGraph.graphData.graphTitle;
                            filePath += ".txt";
                            exporter.ExportAsciiLmarsData(filePath,
                                data, flags, exportStartTicksTime, 0, data.Length, currentGraph.graphData.dataInfo.sampleTimeTicks);
                            break;
                        case ExportGraphDataType.CSV:
                            filePath += currentGraph.graphData.graphTitle;
                            filePath += ".csv";
                            exporter.ExportCSVData(filePath,
                                data, flags, exportStartTicksTime, 0, data.Length, currentGraph.graphData.dataInfo.sampleTimeTicks);
                            break;
                        case ExportGraphDataType.WESNET:
                            filePath += currentGraph.graphData.graphTitle;
                            filePath += ".wes";
                            exporter.ExportWesnetData(filePath,
                                data, exportStartTicksTime, 0, data.Length, currentGraph.graphData.dataInfo.sampleTimeTicks,
                                currentGraph.graphData.dataCalibration.sensorTypeCode,
                                currentGraph.graphData.reportConfig.hardwareChannel);
                            break;
                    }

                    Process.Start(filePath);
                }
            }
        }

        /// <summary>
        /// Exports the current graph to a file the user picks. The default file name is the
        /// location name cut to 8 characters, with spaces, '*' and '?' replaced by '_', so "North
        /// Res?" becomes "North_Re". A location configuration that defines an export filename for
        /// this graph's file number replaces that name. Each format has its own default folder,
        /// filter and extension.
        /// </summary>
        public void ExportCurrentGraph()
        {
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                NorveTorData currentGraph = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                Int64 exportDataStartIndex, dataLength, exportStartTicksTime;
                ExportGraphDataType exportType;
                if ((currentGraph != null) && (GetExportDataPeriod(currentGraph, out exportDataStartIndex,
                    out dataLength, out exportStartTicksTime,out exportType) == true))
                {
                    string locationName = currentGraph.graphData.locationName;
                    if(locationName.Length > 8)
                        locationName = locationName.Remove(8);

                    locationName = locationName.Replace(' ','_');
                    locationName = locationName.Replace('*','_');
                    locationName = locationName.Replace('?','_');

                    Configuration.DatabaseStruct db = Configuration.GetInstance().GetConfiguration().Database1;                  
                    string locatioFolderPath;
                    // The location configuration is loaded only when this call reports a positive
                    // status.
                    Int32 status = GCRDatabase.CreateLoggerFolder(db.databasePath, currentGraph.graphData.locationName, out locatioFolderPath);

                    string filter="";
                    string extension="";
                    string folderPath="";

                    if (status > 0)
                    {
                        LocationConfiguration conf = new LocationConfiguration(currentGraph.graphData.locationName,
                            locatioFolderPath);
                        conf.LoadLocationConfiguration();
                        switch (exportType)
                        {
                            case ExportGraphDataType.PIT:
                                folderPath = Configuration.GetInstance().GetConfiguration().Database1.databasePath + "\\SiloExport";
                                filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";
                                extension = ".xml";
                                break;
                            case ExportGraphDataType.ASCIILMARS:
                                if (conf.Lmars[currentGraph.graphData.fileNumber].ExportFileFilename.Length > 0)
                                {
                                    locationName = conf.Lmars[currentGraph.graphData.fileNumber].ExportFileFilename;
                                }
                                filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
                                extension = ".txt";
                                folderPath = Configuration.GetInstance().GetConfiguration().Export.LmarsExportPath;
                                break;
                            case ExportGraphDataType.CSV:
                                if (conf.Csv[currentGraph.graphData.fileNumber].ExportFileFilename.Length > 0)
                                {
                                    locationName = conf.Csv[currentGraph.graphData.fileNumber].ExportFileFilename;
                                }
                                filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
                                extension = ".csv";
                                folderPath = Configuration.GetInstance().GetConfiguration().Export.CsvExportPath;
                                break;
                            case ExportGraphDataType.WESNET:
                                if (conf.Wesnet[currentGraph.graphData.fileNumber].ExportFileFilename.Length > 0)
                                {
                                    locationName = conf.Wesnet[currentGraph.graphData.fileNumber].ExportFileFilename;
                                }
                                filter = "Wesnet files (*.wes)|*.wes|All files (*.*)|*.*";
                                extension = ".wes";
                                folderPath = Configuration.GetInstance().GetConfiguration().Export.WesnetExportPath;
                                break;
                        }
                    }

                    Directory.CreateDirectory(folderPath);

                    SaveFileDialog theDialog = new SaveFileDialog();
                    theDialog.Filter = filter;
                    theDialog.FilterIndex = 1;
                    theDialog.FileName = folderPath;
                    theDialog.FileName += "\\";
                    theDialog.FileName += locationName;
                    theDialog.FileName += extension;

                    // Data is gathered and written only after the user confirms the dialog, so
                    // cancelling leaves no file.
                    if (theDialog.ShowDialog() == DialogResult.OK)
                    {
                        float[] data = new float[dataLength];
                        ushort[] flags = new ushort[dataLength];
                        for (int i = 0; i < data.Length; i++)
                        {
                            NorveTorData.graphDataValue val = currentGraph.GetGraphDataValue(exportDataStartIndex + i);
                            data[i] = val.yValue;
                            flags[i] = val.dataFlag;

                        }
                        ExportData exporter = new ExportData();
                        switch (exportType)
                        {
                            case ExportGraphDataType.ASCIILMARS:
                                exporter.ExportAsciiLmarsData(theDialog.FileName,
                                    data, flags, exportStartTicksTime, 0, data.Length, currentGraph.graphData.dataInfo.sampleTimeTicks);
                                break;
                            case ExportGraphDataType.CSV:
                                exporter.ExportCSVData(theDialog.FileName,
                                    data, flags, exportStartTicksTime, 0, data.Length, currentGraph.graphData.dataInfo.sampleTimeTicks);
                                break;
                            case ExportGraphDataType.WESNET:
                                exporter.ExportWesnetData(theDialog.FileName,
                                    data, exportStartTicksTime, 0, data.Length, currentGraph.graphData.dataInfo.sampleTimeTicks,
                                    currentGraph.graphData.dataCalibration.sensorTypeCode,
                                    currentGraph.graphData.reportConfig.hardwareChannel);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty title when there is no current graph or it has no data.
        /// </summary>
        public string GetCurrentGraphTitle()
        {
            string title = "";
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                NorveTorData currentGraph = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if ((currentGraph != null))
                {
                    title = currentGraph.graphData.graphTitle;
                }
            }
            return title;
        }

        public NorveTorData GetCurrentGraphData()
        {
            NorveTorData gData = null;

            if (dataGraph.GetCurrentGraph() >= 0)
            {
                
                gData = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
            }
            return gData;
        }

        /// <summary>
        /// Checks that a current graph exists, then returns the data of dataGraph's secondary
        /// graph.
        /// </summary>
        public NorveTorData GetSecondaryGraphData()
        {
            NorveTorData gData = null;

            if (dataGraph.GetCurrentGraph() >= 0)
            {
                gData = dataGraph.GetGraphData(dataGraph.GetSecondaryGraph());
            }

            return gData;
        }

        /// <summary>
        /// Both indices stay 0 when there is no current graph.
        /// </summary>
        public void GetCurrentGraphVisibleDataIndex( out Int64 startIndex, out Int64 endIndex)
        {

            startIndex = 0;
            endIndex = 0;
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                dataGraph.GetGraphVisibleTimeSpanDataIndex(dataGraph.GetCurrentGraph(), out startIndex, out endIndex);
            }
        }

        /// <summary>
        /// Returns -1 when there is no current graph or it has no data, so callers can tell that
        /// case from a real interval.
        /// </summary>
        public Int64 GetCurrentGraphSampleRateTicks()
        {
            Int64 sampleRateTicks = -1;
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                NorveTorData currentGraph = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if (currentGraph != null)
                {
                    sampleRateTicks = currentGraph.graphData.dataInfo.sampleTimeTicks;
                }
            }
            return sampleRateTicks;
        }

        /// <summary>
        /// Applies the new sample rate before the new start time, then refreshes the statistics,
        /// the grid, the Y-axis scaling and the graph itself. The three calibration updates below
        /// follow the same refresh sequence.
        /// </summary>
        public void UpdateCurrentGraphTimes(Int64 sampleRateTicks, Int64 startTimeTicks)
        {
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                NorveTorData currentGraph = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if (currentGraph != null)
                {
                    currentGraph.AdjustSeriesDataSampleRate(sampleRateTicks);
                    currentGraph.AdjustSeriesDataStartTime(startTimeTicks);
                    UpdateGraphListStats();
                    UpdateDataGrid(dataGraph.GetCurrentGraph());
                    dataGraph.UpdateYaxisScaling();
                    dataGraph.NewGraphData(dataGraph.GetCurrentGraph());
                }

            }
        }

        /// <summary>
        /// Applies a digital calibration (units per pulse and offset) to the current graph and
        /// refreshes every view built from it.
        /// </summary>
        public void UpdateCurrentDigitalCalibration(int sensorCode, string sensorName, double unitsPulse, double offset)
        {
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                NorveTorData currentGraph = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if (currentGraph != null)
                {
                    currentGraph.AdjustDigitalDataCalibration(sensorCode, sensorName,unitsPulse, offset);
                    UpdateGraphListStats();
                    UpdateDataGrid(dataGraph.GetCurrentGraph());
                    dataGraph.UpdateYaxisScaling();
                    dataGraph.NewGraphData(dataGraph.GetCurrentGraph());
                }

            }
        }

        /// <summary>
        /// Applies an analogue calibration to the current graph and refreshes every view built from
        /// it.
        /// </summary>
        public void UpdateCurrentAnalogueCalibration(int sensorCode, string sensorName, int calX,int calY, double offset)
        {
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                NorveTorData currentGraph = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if (currentGraph != null)
                {
                    currentGraph.AdjustAnalogueDataCalibration(sensorCode, sensorName, calX, calY, offset);
                    UpdateGraphListStats();
                    UpdateDataGrid(dataGraph.GetCurrentGraph());
                    dataGraph.UpdateYaxisScaling();
                    dataGraph.NewGraphData(dataGraph.GetCurrentGraph());
                }

            }
        }

        /// <summary>
        /// Applies a 4-20 mA calibration, mapping the raw low/high range to the unit low/high
        /// range, and refreshes every view built from it.
        /// </summary>
        public void UpdateCurrent420mACalibration(int sensorCode, string sensorName, double unitHigh, double unitLow,
                        int rawHigh, int rawLow)
        {
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                NorveTorData currentGraph = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if (currentGraph != null)
                {
                    currentGraph.Adjust420mADataCalibration(sensorCode,sensorName,unitHigh,unitLow,rawHigh,rawLow);
                    UpdateGraphListStats();
                    UpdateDataGrid(dataGraph.GetCurrentGraph());
                    dataGraph.UpdateYaxisScaling();
                    dataGraph.NewGraphData(dataGraph.GetCurrentGraph());
                }

            }
        }

        /// <summary>
        /// Lays out one printed page: header and title at the top, footer at the bottom of the
        /// margins, the statistics table just above the footer, and the graph in the space between.
        /// For example, margins with top 100 and height 900 and a 40-pixel footer leave a height of
        /// 860; a 120-pixel table is then drawn from 100 + 740 - 5 = 835, and the graph is told to
        /// keep 40 + 130 = 170 pixels free at the bottom.
        /// </summary>
        public void documentPrintPage(object sender, PrintPageEventArgs e)
        {
            printingHeadersFooters.printHeaderStruct header;

            // The header takes its left, centre and right images, with their enable flags and
            // scaling, from the configuration.
            Configuration.GetInstance().GetPrintingHeaderImageLeft(out header.headerImageFileLeftEnable,
                out header.headerImageFileLeft, out header.headerImageFileLeftScalingPercentage);

            Configuration.GetInstance().GetPrintingHeaderImageCenter(out header.headerImageFileCenterEnable,
               out header.headerImageFileCenter, out header.headerImageFileCenterScalingPercentage);

            Configuration.GetInstance().GetPrintingHeaderImageRight(out header.headerImageFileRightEnable,
                out header.headerImageFileRight, out header.headerImageFileRightScalingPercentage);


            PrintingHeadersFooters printHead = new PrintingHeadersFooters(header);

            int topOfCurrentPage = (int)printHead.PrintHeaderAndTitle(e.Graphics, e.MarginBounds, 0, 0, "");


            int footerHeight = printHead.GetFooterHeight();
            Rectangle rect = e.MarginBounds;

            rect.Height -= footerHeight;

            printHead.PrintFooter(e.Graphics, rect, 0, 0);


            int tableHeight = listViewEx1.GetTablePrintHeight(e.Graphics);

            listViewEx1.PrintTableRows(e.Graphics, 0, listViewEx1.Items.Count - 1, rect, rect.Top + (rect.Height - tableHeight)-5);
            tableHeight += 10;
            footerHeight += tableHeight;
            
            dataGraph.documentPrintPage(sender, e, topOfCurrentPage, footerHeight);
        }
		
		/// <summary>
		/// Loads a data file as one or more graphs, one per distinct logging rate. Graphs already
		/// loaded from the same file are removed first; the list is walked backwards because each
		/// removal changes the row indices. It returns the result of reading the file.
		/// </summary>
		public bool LoadSLIDataFile(string filename)
        {
			bool listRes = false;
	        long startTime = 0;
	        long endTime = 0;
	        NorveTorData graphData;
	        ListViewItem item;
	        int gnm;

	        for (int i = listViewEx1.Items.Count - 1; i >= 0; i--)
	        {
		        item = listViewEx1.Items[i];
		        if (item.Tag != null)
		        {
			        gnm = (int)item.Tag;
			        graphData = dataGraph.GetGraphData(gnm);
			        if (graphData != null)
			        {
				        if (graphData.graphData.filename == filename)
				        {
					        dataGraph.SetCurrentGraph(gnm);
                            dataGraph.RemoveCurrentGraph();
				        }
			        }
		        }
			}
	        // no boundaries given so just get all the data in range
	        if (startTime == endTime)
	        {
                Units.unitStruct units = new Units.unitStruct();
                // Default unit for sensor type 0; it is replaced by the installed sensor's default
                // unit for each block that is loaded.
                Units.GetInstance().GetDefaultUnit(Configuration.GetInstance().GetConfiguration().Units.unitsBaseType,
                    0, out units);

                gcrDataFileInfo[] rec;
                listRes = GCRDatabase.ReadSLIDataFile(filename, out rec, true);
                if (listRes == true)
		        {
                    int recordingCount;
                    long dataCount,sampleTimeTemp;

                    if (rec.Length != 0)
                    {

                        // Each pass builds one graph from the records with the smallest positive
                        // logging rate and then marks them used by negating their rate. Passes
                        // repeat until none are left, so rates of 60, 900 and 60 seconds give a
                        // 60-second graph with two blocks, then a 900-second graph with one block.
                        do
                        {
                        
                            graphData = new NorveTorData(NorveTorData.GraphDataType.TimeSeries, "");
                            graphData.graphData.filename = filename;

                            graphData.graphData.graphTitle = Words.GetText(547);
                            graphData.graphData.locationName = Words.GetText(547);
                            graphData.graphData.graphTitle += " (";
                            // Every graph from this file is titled with rec[0]'s channel number
                            // (shown 1-based) and logging mode name.
                            graphData.graphData.graphTitle += (rec[0].hardwareChannel + 1).ToString();
                            graphData.graphData.graphTitle += " ";
                            graphData.graphData.graphTitle += rec[0].loggingModeName;
                            graphData.graphData.graphTitle += ")";
                            graphData.graphData.dataInfo.length = 0;


                            sampleTimeTemp = 0;
                            startTime = 0;
                            endTime = 0;
                        
                            int maxRec = 0;
                        
			                recordingCount = 0;
                            for (int i = 0; i < rec.Length; i++)
                            {
                                if(rec[i].loggingRate >0)
                                {
                                    // The six start-time bytes are read in reverse order as year,
                                    // month, day, hour, minute and second in UTC; ToFileTimeUtc
                                    // then gives 100-nanosecond ticks since 1601, and the
                                    // millisecond offset is added on top.
                                    DateTime date = new DateTime(rec[i].dataStartTime[5],
                                        rec[i].dataStartTime[4],
                                        rec[i].dataStartTime[3],
                                        rec[i].dataStartTime[2],
                                        rec[i].dataStartTime[1],
                                        rec[i].dataStartTime[0],
                                        DateTimeKind.Utc);

                                    Int64 time = date.ToFileTimeUtc();

                                    Int64 mSec = TimeCoversions.tickSecond * rec[i].dataStartTimeMillisecondsOffset;
                                    mSec /= 1000;
                                    time += mSec;

                                    // The logging rate in seconds is converted to a sample
                                    // interval in ticks, and that interval is what the records are
                                    // grouped by.
                                    dataCount = (Int64)(rec[i].loggingRate * TimeCoversions.tickSecond);

                                     // A smaller rate restarts the count at one; an equal rate
                                     // adds to it. Among the records with the chosen rate, the
                                     // earliest start becomes startTime and the latest start
                                     // becomes endTime, and maxRec remembers the record that
                                     // starts last.
                                     if (dataCount < sampleTimeTemp || recordingCount == 0)
                                    {
                                        sampleTimeTemp = dataCount;
                                        recordingCount = 1;
                                    }
                                    else if (dataCount == sampleTimeTemp)
                                    {
                                        recordingCount++;
                                    }

                                    if (dataCount == sampleTimeTemp )
                                    {
                                        if(recordingCount == 1)
                                        {
                                            startTime = time;
                                            endTime = time;
                                            maxRec = i;
                                        }
                                        else
                                        {
                                            if(time < startTime)
                                                startTime = time;
                                            if( time > endTime)
                                            {
                                                endTime = time;
                                                maxRec = i;
                                            }
                                        }
                                    }
                                }
                            }

                            if (recordingCount > 0)
			                {
                                graphData.graphData.dataBlocks = new NorveTorData.graphDataBlock[recordingCount];
                                long tmp = endTime;
                                // The graph ends where the last-starting record ends: its start
                                // plus its length times the interval. The length in samples is
                                // that end minus the earliest start, divided by the interval.
                                tmp += (rec[maxRec].dataLength * sampleTimeTemp);
                                graphData.graphData.dataInfo.length = tmp - startTime;
                                graphData.graphData.dataInfo.length /= sampleTimeTemp;
                                graphData.graphData.dataInfo.sampleTimeTicks = sampleTimeTemp;

                                graphData.graphData.dataInfo.startTimeUTCTicks = startTime;
                                // The graph's start time is shifted by one sample; each block's
                                // time at 1777 is shifted by the same amount, so the shift cancels
                                // in its start index.
                                graphData.graphData.dataInfo.startTimeUTCTicks += graphData.graphData.dataInfo.sampleTimeTicks;

                                graphData.graphData.dataInfo.graphEndTimeUTCTicks = tmp;


                                recordingCount = 0;
                                for (int i = 0; i < rec.Length; i++)
                                {
                                    dataCount = (Int64)(rec[i].loggingRate * TimeCoversions.tickSecond);
                                    if (dataCount == graphData.graphData.dataInfo.sampleTimeTicks)
                                    {
                                        DateTime date = new DateTime(rec[i].dataStartTime[5],
                                            rec[i].dataStartTime[4],
                                            rec[i].dataStartTime[3],
                                            rec[i].dataStartTime[2],
                                            rec[i].dataStartTime[1],
                                            rec[i].dataStartTime[0],
                                            DateTimeKind.Utc);

                                        Int64 time = date.ToFileTimeUtc();

                                        time += graphData.graphData.dataInfo.sampleTimeTicks;
                                        Int64 mSec = TimeCoversions.tickSecond * rec[i].dataStartTimeMillisecondsOffset;
                                        mSec /= 1000;
                                        time += mSec;

                                        // A block starting one hour after the earliest record, at
                                        // a 60-second rate, gets dataStartIndex 3600 / 60 = 60.
                                        graphData.graphData.dataBlocks[recordingCount].dataStartIndex = 
                                            time - graphData.graphData.dataInfo.startTimeUTCTicks;

                                        graphData.graphData.dataBlocks[recordingCount].dataStartIndex /=
                                            graphData.graphData.dataInfo.sampleTimeTicks;


					                    graphData.graphData.dataBlocks[recordingCount].data = 
                                            new NorveTorData.graphDataValue[rec[i].dataLength];
                            

                            
                                        // Only raw values are stored, each with flag 0;
                                        // CreateUnitData after the loop turns them into display
                                        // values.
                                        for (int j = 0; j < rec[i].dataLength; j++)
					                    {
                                            graphData.graphData.dataBlocks[recordingCount].data[j].yRawValue = (float)rec[i].data[j];
                                            graphData.graphData.dataBlocks[recordingCount].data[j].dataFlag = 0;
					                    }

                                        Units.sensorTypeStruct sensorTypeInstalled;
                                        Units.sensorTypeStruct sensorTypeSetup;

                                        sensorTypeInstalled.sensorTypeCode = -1;
                                        sensorTypeInstalled.sensorTypeName = "Unknown";

                                        sensorTypeSetup.sensorTypeCode = -1;
                                        sensorTypeSetup.sensorTypeName = "Unknown";

                                        Units.sensorTypeStruct st;

                                        // Looks up both sensor types named by the record: the
                                        // installed type and the type set up by the user. Either
                                        // stays "Unknown" with code -1 when no registered type
                                        // matches.
                                        int sensorTypeCount = UnitStore.Units.GetInstance().GetSensorTypeCount();

                                        for (int j = 0; j < sensorTypeCount; ++j)
                                        {
                                            UnitStore.Units.GetInstance().GetSensorType(j, out st);

                                            if (st.sensorTypeCode == rec[i].unitSensorCode)
                                                sensorTypeInstalled = st;
                                            if (st.sensorTypeCode == rec[i].userUnitSensorCode)
                                                sensorTypeSetup = st;
                                        }

                                        /* use normal units what about the met data ???? */
                                        UnitStore.Units.GetInstance().GetDefaultUnit(Configuration.GetInstance().GetConfiguration().Units.unitsBaseType,sensorTypeInstalled.sensorTypeCode, out units);


                                        // Pressure channels are calibrated as analogue and mA420
                                        // channels as 4-20 mA; Digital and every other channel
                                        // type as digital.
                                        switch (rec[i].hardwareChannelType)
					                    {
						                    case HardwareChannelType.Pressure:
							                    graphData.graphData.dataCalibration.calMode = NorveTorData.GraphCalibrationType.analogue;
							                    break;
						                    case HardwareChannelType.mA420:
							                    graphData.graphData.dataCalibration.calMode = NorveTorData.GraphCalibrationType.ma420;
							                    break;
						                    default:
						                    case HardwareChannelType.Digital:
							                    graphData.graphData.dataCalibration.calMode = NorveTorData.GraphCalibrationType.digital;
							                    break;
					                    }
					
					                    // Calibration is stored once per graph, so when several
					                    // blocks share a graph, the last matching record's
					                    // calibration is kept.
					                    graphData.graphData.dataCalibration.loggerCalX = rec[i].loggerCalX;
					                    graphData.graphData.dataCalibration.loggerCalY = rec[i].loggerCalY;

					                    graphData.graphData.dataCalibration.analogueCalibrationPointCount = rec[i].analogueCalibrationPointCount;
                                        graphData.graphData.dataCalibration.analogueCalibrationFSD = rec[i].analogueCalibrationFSD;
                                        graphData.graphData.dataCalibration.analogueCalibrationShiftValue = rec[i].analogueCalibrationShiftValue;


                                        graphData.graphData.dataCalibration.analogueCalibrationX0 = rec[i].analogueCalibrationX[0];
                                        graphData.graphData.dataCalibration.analogueCalibrationX1 = rec[i].analogueCalibrationX[1];
                                        graphData.graphData.dataCalibration.analogueCalibrationX2 = rec[i].analogueCalibrationX[2];
                                        graphData.graphData.dataCalibration.analogueCalibrationX3 = rec[i].analogueCalibrationX[3];
                                        graphData.graphData.dataCalibration.analogueCalibrationX4 = rec[i].analogueCalibrationX[4];

                                        graphData.graphData.dataCalibration.analogueCalibrationY0 = rec[i].analogueCalibrationY[0];
                                        graphData.graphData.dataCalibration.analogueCalibrationY1 = rec[i].analogueCalibrationY[1];
                                        graphData.graphData.dataCalibration.analogueCalibrationY2 = rec[i].analogueCalibrationY[2];
                                        graphData.graphData.dataCalibration.analogueCalibrationY3 = rec[i].analogueCalibrationY[3];
                                        graphData.graphData.dataCalibration.analogueCalibrationY4 = rec[i].analogueCalibrationY[4];

					                    // The working calibration takes the user's setup sensor
					                    // type, while the backup below is given the installed
					                    // sensor type.
					                    graphData.graphData.dataCalibration.sensorTypeCode = sensorTypeSetup.sensorTypeCode;
                                        graphData.graphData.dataCalibration.sensorName = sensorTypeSetup.sensorTypeName;

					                    /* ok now we want to create the units from the sensor type */
					                    /* we always start of the logged type to ensure we get a unit of that type */
					                    graphData.graphData.dataCalibration.transducerDigitalUnitsPulseThousandths = 1000;
					                    graphData.graphData.dataCalibration.transducerOffsetThousandths = 0;

					                    if (graphData.graphData.dataCalibration.calMode == NorveTorData.GraphCalibrationType.digital)
					                    {
						                    graphData.graphData.dataCalibration.transducerDigitalUnitsPulseThousandths =
							                    rec[i].userTransducer.digitalUnitsPulseThousandths;
						                    graphData.graphData.dataCalibration.transducerOffsetThousandths = 
							                    rec[i].userTransducer.offsetThousandths;
					                    }

					                    graphData.graphData.dataCalibration.transducerAnalogX = rec[i].userTransducer.analogX;
					                    graphData.graphData.dataCalibration.transducerAnalogY = rec[i].userTransducer.analogY;

					                    graphData.graphData.dataCalibration.transducermAmVEngUnitsValueLowThousandths = rec[i].userTransducer.mAmVEngUnitsValueLowThousandths;
					                    graphData.graphData.dataCalibration.transducermAmVEngUnitsValueHighThousandths = rec[i].userTransducer.mAmVEngUnitsValueHighThousandths;
					                    graphData.graphData.dataCalibration.transducermAmVEngUnits = rec[i].userTransducer.mAmVEngUnits;

					                    graphData.graphData.dataCalibration.transducermAmVRawValueLow = rec[i].userTransducer.mAmVRawValueLow;
					                    graphData.graphData.dataCalibration.transducermAmVRawValueHigh = rec[i].userTransducer.mAmVRawValueHigh;


					                    // The backup gets the same transducer settings as the
					                    // working calibration, with its sensor type replaced;
					                    // dataCalibrationBackupInitialised marks it as filled.
					                    graphData.graphData.dataCalibrationBackup = graphData.graphData.dataCalibration;

					                    /* setup can calibration */
					                    graphData.graphData.dataCalibrationBackup.sensorTypeCode = sensorTypeInstalled.sensorTypeCode;
                                        graphData.graphData.dataCalibrationBackup.sensorName = sensorTypeInstalled.sensorTypeName;

					                    /* ok now we want to create the units from the sensor type */
					                    /* we always start of the logged type to ensure we get a unit of that type */
					                    graphData.graphData.dataCalibrationBackup.transducerDigitalUnitsPulseThousandths = 1000;
					                    graphData.graphData.dataCalibrationBackup.transducerOffsetThousandths = 0;

					                    if (graphData.graphData.dataCalibrationBackup.calMode == NorveTorData.GraphCalibrationType.digital)
					                    {
						                    graphData.graphData.dataCalibrationBackup.transducerDigitalUnitsPulseThousandths =
                                                rec[i].userTransducer.digitalUnitsPulseThousandths;
						                    graphData.graphData.dataCalibrationBackup.transducerOffsetThousandths = 
                                                rec[i].userTransducer.offsetThousandths;
					                    }

					                    graphData.graphData.dataCalibrationBackup.transducerAnalogX = rec[i].userTransducer.analogX;
					                    graphData.graphData.dataCalibrationBackup.transducerAnalogY = rec[i].userTransducer.analogY;

					                    graphData.graphData.dataCalibrationBackup.transducermAmVEngUnitsValueLowThousandths = rec[i].userTransducer.mAmVEngUnitsValueLowThousandths;
					                    graphData.graphData.dataCalibrationBackup.transducermAmVEngUnitsValueHighThousandths = rec[i].userTransducer.mAmVEngUnitsValueHighThousandths;
					                    graphData.graphData.dataCalibrationBackup.transducermAmVEngUnits = rec[i].userTransducer.mAmVEngUnits;

					                    graphData.graphData.dataCalibrationBackup.transducermAmVRawValueLow = rec[i].userTransducer.mAmVRawValueLow;
					                    graphData.graphData.dataCalibrationBackup.transducermAmVRawValueHigh = rec[i].userTransducer.mAmVRawValueHigh;

                                        graphData.graphData.dataCalibrationBackupInitialised = true;


                                        // A negative rate marks the record as used: the first loop
                                        // only considers positive rates, and a negative interval
                                        // can never equal the chosen one.
                                        rec[i].loggingRate = -rec[i].loggingRate;

                                        recordingCount++;
                                    }
                                }
                                // Units are built once, after all blocks are filled, using the
                                // default unit of the last matched record's installed sensor type.
                                graphData.CreateUnitData(units);

                                // Registration order matters: AddGraphData assigns the graph
                                // number that NewGraphData, CurrentGraphChanged and
                                // ListViewAddGraphItem all use.
                                parentForm.SetGraphLineTypeDefaults(graphData);

			                    // Set up the display variables.
                                dataGraph.AddGraphData(graphData, out gnm);

                                // Process the available data and add it to the Graphs
                                dataGraph.NewGraphData(gnm);
                                dataGraph.CurrentGraphChanged(gnm);
                                ListViewAddGraphItem(gnm);
                            }
                        }
                        while (recordingCount > 0);
                    }
                }
            
            }
            return (listRes);
        }

        
        /// <summary>
        /// Adds an already built series: builds its unit data, applies the parent form's line
        /// defaults, registers it with dataGraph, makes it current and adds its list row, in the
        /// same order LoadSLIDataFile uses.
        /// </summary>
        public void AddCompareGraphData(ref NorveTorData graphData)
        {
            if (graphData != null)
            {
                graphData.CreateUnitData();

                SetGraphLineTypeDefaultsForParent(graphData);
                int graphCount;

                // Set up the display variables.
                dataGraph.AddGraphData(graphData, out graphCount);

                // Process the available data and add it to the Graphs
                dataGraph.NewGraphData(graphCount);
                dataGraph.CurrentGraphChanged(graphCount);
                ListViewAddGraphItem(graphCount);
            }

        }

        void SetGraphLineTypeDefaultsForParent(NorveTorData graphData)
        {
            parentForm.SetGraphLineTypeDefaults(graphData);
        }

        /// <summary>
        /// Changes the series in place, one value at a time, for the first dataInfo.length values
        /// of block 0; this needs all samples to be held in a single block, as
        /// DeriveGraphDataCombine produces. Dividing by zero sets the value to 0, and multiplying
        /// by 2 turns 1.5 into 3.0.
        /// </summary>
        public void DeriveGraphDataApplyConstant(ref NorveTorData graphData, float constant, DeriveGraphDataMode deriveMode)
        {
            if (graphData != null)
            {
                for (int i = 0; i < graphData.graphData.dataInfo.length; i++)
                {
                    switch (deriveMode)
                    {
                        case DeriveGraphDataMode.DeriveAdd:
                        default:
                            graphData.graphData.dataBlocks[0].data[i].yValue += constant;
                            break;
                        case DeriveGraphDataMode.DeriveSubtract:
                            graphData.graphData.dataBlocks[0].data[i].yValue -= constant;
                            break;
                        case DeriveGraphDataMode.DeriveMultiply:
                            graphData.graphData.dataBlocks[0].data[i].yValue *= constant;
                            break;
                        case DeriveGraphDataMode.DeriveDivide:
                            if (constant != 0)
                                graphData.graphData.dataBlocks[0].data[i].yValue /= constant;
                            else
                                graphData.graphData.dataBlocks[0].data[i].yValue = 0;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new series from two others: each output value is data1 combined with data2 over
        /// the time range they share. The result is null when either input is null, or when the
        /// data types, sample intervals or time ranges do not fit.
        /// </summary>
        public void DeriveGraphDataCombine(out NorveTorData graphData, ref NorveTorData data1,ref NorveTorData data2,DeriveGraphDataMode deriveMode)
        {
            graphData = null;
            if ((data1 != null) && (data2 != null))
            {
                // The four alternatives accept overlapping ranges: data1 starts first and ends
                // inside data2, data1 contains data2, data1 lies inside data2, or data1 starts
                // inside data2 and ends after it.
                if ((data1.graphData.dataType == data2.graphData.dataType) &&
                    (data1.graphData.dataInfo.sampleTimeTicks == data2.graphData.dataInfo.sampleTimeTicks) &&
                    (((data1.graphData.dataInfo.startTimeUTCTicks < data2.graphData.dataInfo.startTimeUTCTicks) &&
                    (data1.graphData.dataInfo.graphEndTimeUTCTicks <= data2.graphData.dataInfo.graphEndTimeUTCTicks) &&
                    (data1.graphData.dataInfo.graphEndTimeUTCTicks >= data2.graphData.dataInfo.startTimeUTCTicks)) ||
                    ((data1.graphData.dataInfo.startTimeUTCTicks <= data2.graphData.dataInfo.startTimeUTCTicks) &&
                    (data1.graphData.dataInfo.graphEndTimeUTCTicks >= data2.graphData.dataInfo.graphEndTimeUTCTicks)) ||
                    ((data1.graphData.dataInfo.startTimeUTCTicks >= data2.graphData.dataInfo.startTimeUTCTicks) &&
                    (data1.graphData.dataInfo.graphEndTimeUTCTicks <= data2.graphData.dataInfo.graphEndTimeUTCTicks)) ||
                    ((data1.graphData.dataInfo.startTimeUTCTicks >= data2.graphData.dataInfo.startTimeUTCTicks) &&
                    (data1.graphData.dataInfo.graphEndTimeUTCTicks >= data2.graphData.dataInfo.graphEndTimeUTCTicks) &&
                    (data1.graphData.dataInfo.startTimeUTCTicks <= data2.graphData.dataInfo.graphEndTimeUTCTicks)))
                )
                {
                    graphData = new NorveTorData(NorveTorData.GraphDataType.TimeSeries, "");
                    // The result starts as a copy of data1 and is marked as derived; marked series
                    // are not given a meter column when their row is added.
                    graphData.Copy(data1,true);
                    graphData.graphData.dataSource = NorveTorData.GraphDataSource.DerivedUnitData;
                    graphData.graphData.dataInfo.sampleTimeTicks = data1.graphData.dataInfo.sampleTimeTicks;
                    // The result covers the intersection, from the later start to the earlier end.
                    // For data1 0..1000 and data2 200..1500 with an interval of 100, that is
                    // 200..1000, a length of 8, data1Index 2 and data2Index 0.
                    if (data1.graphData.dataInfo.startTimeUTCTicks > data2.graphData.dataInfo.startTimeUTCTicks)
                    {
                        graphData.graphData.dataInfo.startTimeUTCTicks = data1.graphData.dataInfo.startTimeUTCTicks;
                    }
                    else
                    {
                        graphData.graphData.dataInfo.startTimeUTCTicks = data2.graphData.dataInfo.startTimeUTCTicks;
                    }
                    if (data1.graphData.dataInfo.graphEndTimeUTCTicks < data2.graphData.dataInfo.graphEndTimeUTCTicks)
                    {
                        graphData.graphData.dataInfo.graphEndTimeUTCTicks = data1.graphData.dataInfo.graphEndTimeUTCTicks;
                    }
                    else
                    {
                        graphData.graphData.dataInfo.graphEndTimeUTCTicks = data2.graphData.dataInfo.graphEndTimeUTCTicks;
                    }
                    graphData.graphData.dataInfo.length = (graphData.graphData.dataInfo.graphEndTimeUTCTicks - graphData.graphData.dataInfo.startTimeUTCTicks) / graphData.graphData.dataInfo.sampleTimeTicks;

                    Int64 data1Index = (graphData.graphData.dataInfo.startTimeUTCTicks - data1.graphData.dataInfo.startTimeUTCTicks) / graphData.graphData.dataInfo.sampleTimeTicks;
                    Int64 data2Index = (graphData.graphData.dataInfo.startTimeUTCTicks - data2.graphData.dataInfo.startTimeUTCTicks) / graphData.graphData.dataInfo.sampleTimeTicks;

                    // Output goes into a single block starting at index 0, the layout
                    // DeriveGraphDataApplyConstant relies on.
                    graphData.graphData.dataBlocks = new NorveTorData.graphDataBlock[1];
                    graphData.graphData.dataBlocks[0].dataStartIndex = 0;
                    graphData.graphData.dataBlocks[0].data = new NorveTorData.graphDataValue[graphData.graphData.dataInfo.length];
                    for (Int64 i = 0; i < graphData.graphData.dataInfo.length; i++)
                    {
                        graphData.graphData.dataBlocks[0].data[i].yValue = data1.GetGraphDataValue(data1Index + i).yValue;
                        float data2Val = data2.GetGraphDataValue(data2Index + i).yValue;
                        switch (deriveMode)
                        {
                            case DeriveGraphDataMode.DeriveAdd:
                            default:
                                graphData.graphData.dataBlocks[0].data[i].yValue += data2Val;
                                break;
                            case DeriveGraphDataMode.DeriveSubtract:
                                graphData.graphData.dataBlocks[0].data[i].yValue -= data2Val;
                                break;
                            case DeriveGraphDataMode.DeriveMultiply:
                                graphData.graphData.dataBlocks[0].data[i].yValue *= data2Val;
                                break;
                            case DeriveGraphDataMode.DeriveDivide:
                                 // Dividing by a zero data2 value gives 0 instead of infinity.
                                 if(data2Val != 0)
                                    graphData.graphData.dataBlocks[0].data[i].yValue /= data2Val;
                                 else
                                     graphData.graphData.dataBlocks[0].data[i].yValue = 0;
                                break;
                        }
                        // The output flag combines both inputs' flags with a bitwise OR, so a flag
                        // on either source carries over.
                        graphData.graphData.dataBlocks[0].data[i].dataFlag = data1.GetGraphDataValue(data1Index + i).dataFlag;
                        graphData.graphData.dataBlocks[0].data[i].dataFlag |= data2.GetGraphDataValue(data2Index + i).dataFlag;
                    }
                }
            }
            else if (data1 != null)
            {
                // When data1 is present but data2 is null, the result is an unchanged copy of
                // data1, marked as derived.
                graphData = new NorveTorData(NorveTorData.GraphDataType.TimeSeries, "");
                graphData.Copy(data1, true);
                graphData.graphData.dataSource = NorveTorData.GraphDataSource.DerivedUnitData;
            }
        }
    }
}
