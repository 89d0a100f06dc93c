/*
 * Hosts one graph workspace inside a tab. A DataGraph with its own scroll bars sits beside a
 * virtual-mode grid of cursor values and a "Recordings" list of data blocks, with a list of loaded
 * graphs and their statistics below, all laid out in nested splitters. Graphs come from database
 * time periods, data files, or SLI and user import files, or are derived from other graphs; each
 * then goes through AddGraphData, NewGraphData, CurrentGraphChanged and ListViewAddGraphItem in
 * that order. The Tag of each row in the graph list holds the graph number, which ties the list to
 * dataGraph's graphs. Multi-step updates turn mAllowGraphDrawing off and then refresh once.
 */
using splitcontainerex;
using CustomListView;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using timeConvert;
using graphDataLoader;
using exportdata;
using WordFiles;
using ConfigurationStore;
using LocationConfigurationStore;
using UnitStore;
using gcrdatabase;
using norvetor;
using System.IO;
using System.Diagnostics;
using cyviRel.Configurations;
using printingHeadersFooters;
using valbeLia;

namespace cyviRel
{
    /// <summary>
    /// A TabPage owned by a Form1 parent. Property, pipe-test, removal and zoom-period dialogs are
    /// passed on to parentForm, while loading, statistics, export and printing are handled here
    /// against the shared dataGraph.
    /// </summary>
    public class GraphViewTabPage : TabPage
    {
        /// <summary>
        /// Outer horizontal splitter. Panel1 holds the graph and cursor-value splitter, and Panel2
        /// holds listViewEx1 with the graph statistics. Its SplitterDistance is moved by
        /// ResizeGraphListViewHeight and FixGraphStatsSplitter.
        /// </summary>
        public  SplitContainer        splitterGraphStats = null;

        /// <summary>
        /// Vertical splitter. Panel1 holds dataGraph and both scroll bars, and Panel2 holds
        /// splitterGraphCursorValuesTransients.
        /// </summary>
        SplitContainerEx splitterGraphCursorValues = null;
        /// <summary>
        /// Horizontal splitter inside the right-hand pane. Panel1 holds the cursor-value grid, and
        /// Panel2 holds the recordings list. ResizeDataBlockListViewHeight sizes it to fit that
        /// list.
        /// </summary>
        SplitContainer   splitterGraphCursorValuesTransients = null;

        /// <summary>
        /// Recordings list with one row per run of touching data blocks. Hidden columns 2 and 3 of
        /// each row hold the block start and end data indices, which DataBlockSelected reads back.
        /// </summary>
        public CustomListView.ListViewEx dataBlocksListViewEx = null;
        public Form1 parentForm = null;
        public DataGraph dataGraph = null;
        public HScrollBar hScrollBar1;
        public VScrollBar vScrollBar1;
        public ListViewEx listViewEx1;
        /// <summary>
        /// Keeps the tabName passed to the constructor, which is also given to the TabPage base as
        /// its text.
        /// </summary>
        public String realTabName;
        /// <summary>
        /// Arithmetic applied by DeriveGraphDataApplyConstant and DeriveGraphDataCombine. DeriveAdd
        /// is also what both methods do for a value outside this set.
        /// </summary>
        public enum DeriveGraphDataMode
        {
            DeriveAdd,
            DeriveSubtract,
            DeriveMultiply,
            DeriveDivide
        }

        /// <summary>
        /// Created as a GraphDataGrid and run in virtual mode, so cell text is produced on demand
        /// by GridCellValueNeeded rather than stored.
        /// </summary>
        DataGridView grid = null;
        TabControl tabCtrl;
        
        /// <summary>
        /// Selects which GCRDatabase reader LoadImportFile uses and what title and location name
        /// the new graphs get.
        /// </summary>
        private enum ImportFileType
        {
            SLI,
            GCRUSERFile
        }

        /// <summary>
        /// The parent form, tab control and name are stored before InitialiseSplitter, so the page
        /// has its owner references in place before any child control or handler is created.
        /// </summary>
        public GraphViewTabPage(Form1 parent, String tabName, TabControl tabctrl) : base(tabName)
        {
            tabCtrl = tabctrl;
            parentForm = parent;
            realTabName = tabName;
            InitialiseSplitter();
        }

        /// <summary>
        /// Initialise the graph data display
        /// </summary>
        public void InitialiseSplitter()
        {
            /// create the splitter controls
            splitterGraphCursorValues = new SplitContainerEx();
            // Panel1MinSize of 0 lets the graph pane shrink to nothing, while the cursor-value
            // pane keeps at least 10 pixels.
            splitterGraphCursorValues.Panel1MinSize = 0;
            splitterGraphCursorValues.Panel2MinSize = 10;
            splitterGraphCursorValues.Orientation = Orientation.Vertical;
            splitterGraphCursorValues.Dock = DockStyle.Fill;
            splitterGraphCursorValues.InitHide();

            splitterGraphStats = new SplitContainer();
            splitterGraphStats.Panel1MinSize = 0;
            splitterGraphStats.Panel2MinSize = 0;
            splitterGraphStats.Orientation = Orientation.Horizontal;
            splitterGraphStats.Dock = DockStyle.Fill;

            // HScrollBar for the data graph control
            hScrollBar1 = new HScrollBar();
            hScrollBar1.Dock = DockStyle.Bottom;
            hScrollBar1.Name = "hScrollBar1";
            // Scrolling goes through hScrollBar_ValueChanged, which moves the graph's time view
            // and recomputes the visible statistics.
            hScrollBar1.ValueChanged += new EventHandler(hScrollBar_ValueChanged);
            // Arrow keys on a scroll bar are handled by the KeyDown handlers below, which move the
            // graph and hand focus to the other bar.
            hScrollBar1.KeyDown += new KeyEventHandler(hScrollBar1_KeyDown);

            // VScrollBar for the data graph control
            vScrollBar1 = new VScrollBar();
            vScrollBar1.Dock = DockStyle.Right;
            vScrollBar1.Name = "vScrollBar1";
            vScrollBar1.ValueChanged += new EventHandler(vScrollBar_ValueChanged);
            vScrollBar1.KeyDown += new KeyEventHandler(vScrollBar1_KeyDown);

            // create a window to hold a graph			
            dataGraph = new DataGraph();
            dataGraph.Dock = DockStyle.Fill;
            dataGraph.MouseEnter += new EventHandler(dataGraph_MouseEnter);
            // Gives the graph a reference back to this page. It is set before SetText and the zoom
            // flags, so the graph has its page from the start.
            dataGraph.SetGraphTabPage(this);
            // The menu and zoom captions are passed by position, so their order must match the
            // SetText parameter list exactly. Inserting or dropping one shifts every later caption
            // onto the wrong menu item.
            dataGraph.SetText(Words.GetText((int)textIndex.MenuZoom),
                Words.GetText((int)textIndex.MenuZoomX),
                Words.GetText((int)textIndex.MenuZoomY),
                Words.GetText((int)textIndex.MenuZoomXY),
                Words.GetText((int)textIndex.MenuZoomOut),
                Words.GetText((int)textIndex.MenuZoomFull),
                Words.GetText((int)textIndex.MenuZoomDay),
                Words.GetText((int)textIndex.MenuZoomWeek),
                Words.GetText((int)textIndex.MenuZoomMonth),
                Words.GetTextButton((int)textIndex.MenuZoomTimePeriod),
                Words.GetText((int)textIndex.MenuGraphType),
                Words.GetText((int)textIndex.MenuPoints),
                Words.GetText((int)textIndex.MenuLine),
                Words.GetText((int)textIndex.MenuFilledLine),
                Words.GetText((int)textIndex.MenuRibbon),
                Words.GetText((int)textIndex.MenuBar),
                Words.GetText((int)textIndex.MenuStepLine),
                Words.GetText((int)textIndex.MenuStepLineFilled),
                Words.GetText((int)textIndex.MenuBarSpaced),
                Words.GetText((int)textIndex.MenuDisplay3D),
                Words.GetText((int)textIndex.MenuGraphSelect),
                Words.GetText((int)textIndex.MenuCursorPosition),
                Words.GetText((int)textIndex.MenuText),
                Words.GetText((int)textIndex.MenuAddText),
                Words.GetText((int)textIndex.MenuAddPointText),
				Words.GetText((int)textIndex.MenuEditText),
				Words.GetText((int)textIndex.MenuDeleteText),
				Words.GetText((int)textIndex.MenuRemoveGraph)
				);

            // The configured default zoom mode chooses the graph's starting zoom behaviour: 1
            // region zoom, 2 X-only, 3 Y-only. Zero and any other value leave the graph's own
            // default.
            switch (ConfigurationStore.Configuration.GetInstance().GetConfigurationDefaultZoomMode())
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


            // list box to contain a list of graphs and the data tag names
            listViewEx1 = new ListViewEx();
            listViewEx1.ShowItemToolTips = true;
            listViewEx1.FullRowSelect = true;
            listViewEx1.Dock = DockStyle.Fill;
            listViewEx1.View = View.Details;
            listViewEx1.BorderStyle = BorderStyle.None;
            listViewEx1.shadeAllItemBackgrounds = true;
            listViewEx1.Size = new Size(100, 0);
            // Needs listViewEx1 to exist already, because it adds the columns and context menu to
            // it.
            CreateGraphListView();

            // window to contain a data grid for displaying the current grapgs data
            grid = new GraphDataGrid();
            grid.Dock = DockStyle.Fill;
            grid.ColumnHeadersVisible = true;
            grid.RowCount = 1;
            grid.ColumnCount = 2;
            grid.AllowUserToResizeRows = false;
            grid.VirtualMode = true;
            // This first subscription leaves the grid Enabled with its handler attached, which is
            // the state EnableGridView expects before it first detaches it.
            grid.CellValueNeeded += new
               DataGridViewCellValueEventHandler(GridCellValueNeeded);
            grid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            grid.RowHeadersWidth = 25;
			grid.RowHeadersVisible = false;
            Color backGroundColour = Color.FromArgb(220, 232, 249);
			grid.BackgroundColor = backGroundColour;
            grid.GridColor = Color.DarkGray;
			// Changing the look of the temperature and time row headers
			Font rowFont = new Font(grid.Font.FontFamily, grid.Font.Size);
			DataGridViewCellStyle rowStyle = grid.RowsDefaultCellStyle;
			rowStyle.BackColor = backGroundColour;
			rowStyle.Font = rowFont;
			grid.RowsDefaultCellStyle = rowStyle;

            // The cast relies on grid having been created as a GraphDataGrid just above, even
            // though the field is declared as DataGridView.
            GraphDataGrid gdg = (GraphDataGrid)grid;
            dataGraph.SetGrid(gdg);

            // Header back colours only take effect because EnableHeadersVisualStyles is turned off
            // below, since WinForms otherwise draws headers with the visual style.
            grid.Columns[0].HeaderCell.Style.BackColor = backGroundColour;
            grid.Columns[1].HeaderCell.Style.BackColor = backGroundColour;
            grid.EnableHeadersVisualStyles = false;

            grid.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Raised;

            grid.Columns[0].HeaderText = Words.GetText((int)textIndex.Cursor);
            grid.Columns[0].Width = 105;

            // add the list box & data grid to the correct splitpane in the splitter
            splitterGraphStats.Panel2.Controls.Add(listViewEx1);
            splitterGraphCursorValues.Panel1.Controls.Add(dataGraph);
            splitterGraphCursorValues.Panel1.Controls.Add(hScrollBar1);
            splitterGraphCursorValues.Panel1.Controls.Add(vScrollBar1);

            // recording blocks data grid contents
            dataBlocksListViewEx = new ListViewEx();
            dataBlocksListViewEx.ShowItemToolTips = true;
            dataBlocksListViewEx.FullRowSelect = true;
            dataBlocksListViewEx.Dock = DockStyle.Fill;
            dataBlocksListViewEx.View = View.Details;
            dataBlocksListViewEx.BorderStyle = BorderStyle.None;
            dataBlocksListViewEx.shadeAllItemBackgrounds = true;
            dataBlocksListViewEx.Size = new Size(100, 20);
            dataBlocksListViewEx.BackColor = backGroundColour;

            // Starts with one column. UpdateDataBlockSelectionList rebuilds the list with four
            // columns once a graph is chosen.
            dataBlocksListViewEx.Columns.Add("Recordings", 200, HorizontalAlignment.Left);
            dataBlocksListViewEx.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(dataBlocksListViewEx_ItemSelectionChanged);
            // Hands the recordings list to the graph as well.
            dataGraph.SetDataBlockSelectionList(dataBlocksListViewEx);

            // Panel1 keeps at least 20 pixels for the grid, while Panel2, the recordings list, may
            // collapse to nothing.
            splitterGraphCursorValuesTransients = new SplitContainer();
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

            // The graph and cursor-value splitter goes into the upper pane of the statistics
            // splitter, which completes the nesting before the whole tree is added to the page.
            splitterGraphStats.Panel1.Controls.Add(splitterGraphCursorValues);  // add the data grid & graph

            listViewEx1.BackColor = backGroundColour;

			this.Controls.Add( this.splitterGraphStats );

            // Runs after the controls are added to the page, and wires the scroll bars created
            // above into the graph.
            InitialiseGraph();

            // Puts the statistics splitter 30 pixels above the bottom of its client area, so the
            // empty statistics list starts almost hidden.
            splitterGraphStats.SplitterDistance = splitterGraphStats.ClientRectangle.Y + splitterGraphStats.ClientRectangle.Height - (15 * 2);

            splitterGraphCursorValues.DisplayPane1();

            // The recordings list is still empty here, so this hides it and moves its splitter to
            // the bottom of the pane.
            ResizeDataBlockListViewHeight();
        }

        /// <summary>
        /// With focus on the horizontal bar, Up steps the graph up and right, and Down steps it
        /// down and left. Both steps run with drawing off, the earlier drawing flag is put back
        /// rather than forced on, and focus moves to the vertical bar.
        /// </summary>
        private void hScrollBar1_KeyDown(object sender, KeyEventArgs e)
        {
            bool temp = dataGraph.mAllowGraphDrawing;

            switch (e.KeyData)
            {
                case System.Windows.Forms.Keys.Up:
                    dataGraph.mAllowGraphDrawing = false;
                    dataGraph.UpKeyPressed();
                    dataGraph.RightKeyPressed();
                    dataGraph.mAllowGraphDrawing = temp;
                    vScrollBar1.Focus();
                    break;

                case System.Windows.Forms.Keys.Down:
                    dataGraph.mAllowGraphDrawing = false;
                        dataGraph.DownKeyPressed();
                        dataGraph.LeftKeyPressed();
                    dataGraph.mAllowGraphDrawing = temp;
                    vScrollBar1.Focus();
                    break;
            }
        }

        /// <summary>
        /// Mirror of the horizontal handler: Left steps left and down, Right steps right and up,
        /// with drawing suppressed during the pair and focus handed back to the horizontal bar.
        /// </summary>
        private void vScrollBar1_KeyDown(object sender, KeyEventArgs e)
        {
            bool temp = dataGraph.mAllowGraphDrawing;
            switch (e.KeyData)
            {
                case System.Windows.Forms.Keys.Left:
                    dataGraph.mAllowGraphDrawing = false;
                    dataGraph.LeftKeyPressed();
                    dataGraph.DownKeyPressed();
                    dataGraph.mAllowGraphDrawing = temp;
                    hScrollBar1.Focus();
                    break;

                case System.Windows.Forms.Keys.Right:
                    dataGraph.mAllowGraphDrawing = false;
                        dataGraph.RightKeyPressed();
                        dataGraph.UpKeyPressed();
                    dataGraph.mAllowGraphDrawing = temp;
                    hScrollBar1.Focus();
                    break;
            }
        }

        /// <summary>
        /// The next four public methods pass the request straight to parentForm, which owns the
        /// dialogs.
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

        public void DisplayCurrentGraphMap()
        {
            parentForm.DisplayCurrentGraphMap();
        }
        /// <summary>
        /// Acts only on selection, not deselection. Clearing the selection straight away means
        /// clicking the same recording again raises a new selection event and zooms again.
        /// </summary>
        private void dataBlocksListViewEx_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (e.IsSelected == true)
            {                
                int tp = e.ItemIndex;
                if (tp < dataBlocksListViewEx.Items.Count)
                {
                    ListViewItem lvi1 = dataBlocksListViewEx.Items[tp];
                    DataBlockSelected(ref lvi1);
                    dataBlocksListViewEx.Items[tp].Selected = false;
                }
            }
        }

        /// <summary>
        /// Reads the block start and end indices that UpdateDataBlockSelectionList stored in hidden
        /// columns 2 and 3, widens the range by a tenth of its span on each side, clamps it to the
        /// data, and converts it to UTC ticks. It then zooms the graph to that time span, keeping
        /// the current Y display range, and puts the cursor at the start. Convert.ToInt64 throws if
        /// either hidden cell does not hold a number.
        /// </summary>
        private void DataBlockSelected(ref ListViewItem selectedItem)
        {
            string startTimeStr = selectedItem.SubItems[2].Text;
            string endTimeStr   = selectedItem.SubItems[3].Text;
            Int64 startIndex = Convert.ToInt64(startTimeStr);
            Int64 endIndex = Convert.ToInt64(endTimeStr);

            if (dataGraph != null)
            {
                norvetor.NorveTorData gph = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if (gph != null)
                {
                    // In single-recording mode the row stands for every block, so the range runs
                    // from the first block's start to the end of the last block's data.
                    if (gph.graphData.displayBlocksAsSingleRecording == true)
                    {
                        startIndex = gph.graphData.dataBlocks[0].dataStartIndex;
                        endIndex = gph.graphData.dataBlocks[gph.graphData.dataBlocks.Length - 1].dataStartIndex;
                        endIndex += gph.graphData.dataBlocks[gph.graphData.dataBlocks.Length - 1].data.Length;
                    }

                    // Padding is 10% of the span in samples. For start 100 and end 200 the padding
                    // is 10, giving 90 to 210 before clamping. Spans under 10 samples get no
                    // padding because of integer division.
                    Int64 tpEndIndex = endIndex - startIndex;
                    tpEndIndex /= 10;

                    startIndex -= tpEndIndex;
                    if (startIndex < 0)
                    {
                        startIndex = 0;
                    }

                    endIndex += tpEndIndex;
                    // Clamps the end to the last valid index, length minus 1.
                    if (endIndex >= gph.graphData.dataInfo.length)
                    {
                        endIndex = gph.graphData.dataInfo.length - 1;
                    }

                    // Converts indices to ticks as start time plus index times sample period. With
                    // a sample period of 10,000,000 ticks, index 90 lands 900,000,000 ticks after
                    // the start time.
                    long startTimeTicks = gph.graphData.dataInfo.startTimeUTCTicks;
                    long endTimeTicks = gph.graphData.dataInfo.startTimeUTCTicks;
                    startTimeTicks += (startIndex * gph.graphData.dataInfo.sampleTimeTicks);
                    endTimeTicks += (endIndex * gph.graphData.dataInfo.sampleTimeTicks);

                    // Widens by one more sample on each side, so the first and last points sit
                    // inside the zoomed view rather than on its edges.
                    startTimeTicks -= gph.graphData.dataInfo.sampleTimeTicks;
                    endTimeTicks += gph.graphData.dataInfo.sampleTimeTicks;

                    // Drawing is off while ZoomFull resets the view and ZoomIn applies the new
                    // span, so only the final view is drawn.
                    dataGraph.SetAllowGraphDraw(false);
                    dataGraph.ZoomFull();
                    dataGraph.ZoomIn(startTimeTicks, endTimeTicks, gph.mGraphDataStatus.displayYMinValue, gph.mGraphDataStatus.displayYMaxValue, true);
                    dataGraph.SetAllowGraphDraw(true);
                    dataGraph.DisplayCursorPosition(startTimeTicks);
                }
            }
        }

        /// <summary>
        /// Rebuilds the recordings list for the given graph. Blocks whose start index is not past
        /// the end of the previous run are merged into one row. For example, blocks (start 0, 100
        /// points), (100, 50) and (300, 20) give two rows covering indices 0 to 150 and 300 to 320.
        /// Each row shows the run's start date and time and a range value, and hides the run's
        /// start and end indices for DataBlockSelected.
        /// </summary>
        public void UpdateDataBlockSelectionList(int graphNumber)
        {
            int numBlocks;
            NorveTorData gph = dataGraph.GetGraphData(graphNumber);

            string dateString = null, timeString = null;

            if (dataBlocksListViewEx != null)
            {
                if (gph != null)
                {
                    numBlocks = gph.graphData.dataBlocks.Length;
                    // Single-recording mode lists just one row. A missing graph also sets one, but
                    // the loop below is skipped for a null graph, so the list is left empty.
                    if (gph.graphData.displayBlocksAsSingleRecording == true)
                    {
                        numBlocks = 1;
                    }
                }
                else
                {
                    numBlocks = 1;
                }

                dataBlocksListViewEx.ClearAllItems();
                // Columns 2 and 3 are 1 pixel wide. They only carry the block indices and are also
                // masked below.
                dataBlocksListViewEx.Columns.Add("Recordings", 130, HorizontalAlignment.Left);
                dataBlocksListViewEx.Columns.Add("Range", 75, HorizontalAlignment.Left);
                dataBlocksListViewEx.Columns.Add("", 1, HorizontalAlignment.Left);
                dataBlocksListViewEx.Columns.Add("", 1, HorizontalAlignment.Left);

                if (gph != null)
                {
                    float blockMinValue = 0.0f;
                    float blockMaxValue = 0.0f;

                    // These two flags tell CreateTimeDateDisplayStrings how much time precision
                    // each row label needs for this sample rate.
                    bool isSubSecondSampleRate = (gph.graphData.dataInfo.sampleTimeTicks < TimeCoversions.tickSecond);
                    bool isLessThanMinutesSampleRate = (gph.graphData.dataInfo.sampleTimeTicks < (TimeCoversions.tickSecond * 60L));

                    long blockStartIndex;
                    long blockEndIndex;
                    long displayBlockTimeTicks;
                    
                    // blockCount is advanced inside the body, once for the first block of a run
                    // and once for each block merged into it.
                    for (int blockCount = 0; blockCount < numBlocks;)
                    {
                        blockStartIndex = gph.graphData.dataBlocks[blockCount].dataStartIndex;
                        blockEndIndex = gph.graphData.dataBlocks[blockCount].dataStartIndex + gph.graphData.dataBlocks[blockCount].data.Length;
                        GetBlockMinMaxValues(ref gph.graphData.dataBlocks[blockCount], true, ref blockMaxValue, ref blockMinValue);
                        blockCount++;
                        // A block joins the current run when its start index is at or before the
                        // run's current end index, so touching and overlapping blocks become a
                        // single row.
                        while (blockCount < numBlocks && gph.graphData.dataBlocks[blockCount].dataStartIndex <= blockEndIndex)
                        {
                            blockEndIndex = gph.graphData.dataBlocks[blockCount].dataStartIndex + gph.graphData.dataBlocks[blockCount].data.Length;
                            GetBlockMinMaxValues(ref gph.graphData.dataBlocks[blockCount], false, ref blockMaxValue, ref blockMinValue);
                            blockCount++;
                        }
                        // The row's label time is the graph start time plus the run's first index
                        // times the sample period.
                        displayBlockTimeTicks = gph.graphData.dataInfo.startTimeUTCTicks;
                        displayBlockTimeTicks += (blockStartIndex * gph.graphData.dataInfo.sampleTimeTicks);
                        dataGraph.CreateTimeDateDisplayStrings(displayBlockTimeTicks, isLessThanMinutesSampleRate, isSubSecondSampleRate, out dateString, out timeString);
                        if (gph.graphData.displayBlocksAsSingleRecording == true)
                        {
                            blockMaxValue = gph.graphData.dataInfo.yDataMinValue;
                            blockMinValue = gph.graphData.dataInfo.yDataMinValue;
                            if (blockMinValue == blockMaxValue)
                            {
                                blockMaxValue = 0.0f;
                            }
                        }

                        ListViewItem lvitem = dataBlocksListViewEx.CreateListItem(dateString + " " + timeString);
                        lvitem.Tag = lvitem.Index;
                        float deltaBlockValue = blockMinValue - blockMaxValue;
                        dataBlocksListViewEx.CreateListPromptSubItem(ref lvitem, deltaBlockValue.ToString("0.000"), 1, "");
                        // The start and end indices are written as plain integer text, so
                        // Convert.ToInt64 in DataBlockSelected can parse them back.
                        long columnIndex = dataBlocksListViewEx.CreateListPromptSubItem(ref lvitem, blockStartIndex.ToString(), 1, "");
                        dataBlocksListViewEx.MaskCell(columnIndex, true);
                        long columnIndex2 = dataBlocksListViewEx.CreateListPromptSubItem(ref lvitem, blockEndIndex.ToString(), 1, "");
                        dataBlocksListViewEx.MaskCell(columnIndex2, true);
                    }
                }

                // The row count has changed, so the recordings pane is refitted or hidden to
                // match.
                ResizeDataBlockListViewHeight();
            }
        }

        /// <summary>
        /// Scans one block's yValue entries and widens the running minimum and maximum. When
        /// isFirstBlock is true both are first seeded from the block's first value, so results from
        /// earlier runs do not carry over. A null or empty block leaves both values unchanged.
        /// </summary>
        private void GetBlockMinMaxValues(ref NorveTorData.graphDataBlock block, bool isFirstBlock, ref float blockMinValue, ref float blockMaxValue)
        {
            if (block.data != null)
            {
                if (block.data.Length > 0)
                {
                    if (isFirstBlock == true)
                    {
                        blockMaxValue = block.data[0].yValue;
                        blockMinValue = block.data[0].yValue;

                    }
                    for (int tp = 0; tp < block.data.Length; tp++)
                    {
                        if (blockMaxValue < block.data[tp].yValue)
                        {
                            blockMaxValue = block.data[tp].yValue;
                        }
                        if (blockMinValue > block.data[tp].yValue)
                        {
                            blockMinValue = block.data[tp].yValue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets the virtual grid's row count for a graph and sets its header colour and units
        /// caption. The count comes from GetDataBlocksDataPointCount as points plus blocks, so two
        /// blocks totalling 150 points give 152 rows. With no graph the grid keeps a single row.
        /// </summary>
        public void UpdateDataGrid(int graphNumber)
        {
            if (grid != null)
            {
                // get the number of lines for data in the data grid
                int lines;
                NorveTorData gph = dataGraph.GetGraphData(graphNumber);
                
                if (gph != null)
                {
                    lines = (int)gph.graphData.dataInfo.length + 1;
                }
                else
                {
                    lines = 1;
                }
                
                if (gph != null)
                {
                    long numPoints;
                    long numBlocks;
                    gph.GetDataBlocksDataPointCount(out numPoints, out numBlocks);
                    lines = (int)numPoints;
                    lines += (int)numBlocks;
                }
                else
                {
                    lines = 1;
                }
                
                // The grid is disabled and its value handler detached while rows are cleared and
                // recounted, so CellValueNeeded does not run against a half-updated row count.
                EnableGridView(false);
                grid.Rows.Clear();
                grid.RowCount = lines;

                // Column headers are drawn in the graph's own colour, matching its entry in the
                // statistics list.
                grid.ColumnHeadersDefaultCellStyle.ForeColor = dataGraph.GetGraphColor(graphNumber);
                grid.Columns[1].HeaderText = "";
                if (gph != null)
                {
                    grid.Columns[1].HeaderText = gph.graphData.dataUnits.unitName;
                }
                EnableGridView(true);
            }
        }

        /// <summary>
        /// grid.Enabled doubles as the record of whether GridCellValueNeeded is attached. Changes
        /// happen only on a real state change, so repeated calls with the same value neither
        /// double-subscribe nor remove the handler twice.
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
        /// Supplies cell text for the virtual grid. Each grid row is mapped to a real data index
        /// with GetRealDataIndexForCompressedGridIndex, and a negative index leaves the cell blank.
        /// Column 0 shows the sample's date and time, and column 1 shows the value to three
        /// decimals.
        /// </summary>
        public void GridCellValueNeeded(object sender,
           DataGridViewCellValueEventArgs e)
        {
            e.Value = "";
            // A negative current graph means no graph is selected, so every cell stays empty.
            if( dataGraph.GetCurrentGraph() >= 0 )
            {
                NorveTorData gph = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                NorveTorData.graphDataValue dataValue;
                bool validData;
                int numBlocks = gph.graphData.dataBlocks.Count();
                // Rows at or beyond the data length plus the number of blocks minus one stay
                // blank.
                if (e.RowIndex < (gph.graphData.dataInfo.length + (numBlocks - 1)))
                {
                    long dataIndex;
                    gph.GetRealDataIndexForCompressedGridIndex(e.RowIndex, out dataIndex);
                    if (dataIndex >= 0)
                    {
                        if (e.ColumnIndex == 0)
                        {
                            // get the time from the norveTor object
                            long tm = gph.graphData.dataInfo.startTimeUTCTicks + (gph.graphData.dataInfo.sampleTimeTicks * dataIndex);

                            string dateString, timeString;
                            dataGraph.CreateTimeDateDisplayStrings(tm, out dateString, out timeString);
                            e.Value = dateString + " " + timeString;
                        }
                        else
                        {
                            dataValue = gph.GetGraphDataValue(dataIndex, out validData);
                            if (validData == true)
                            {
                                e.Value = dataValue.yValue.ToString("0.000");
                                // A non-zero data flag is shown in front of the value, so flag 2
                                // with value 1.5 reads "[F2]1.500".
                                if (dataValue.dataFlag != 0)
                                {
                                    string fillerString = "[F" + dataValue.dataFlag.ToString() + "]";
                                    fillerString += dataValue.yValue.ToString("0.000");
                                    e.Value = fillerString;
                                }
                            }
                            else
                            {
                                e.Value = dataValue.yValue.ToString("...");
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
        /// The earlier drawing flag is put back after the scroll is applied, and a single Refresh
        /// then draws the new view.
        /// </summary>
        private void vScrollBar_ValueChanged(object sender, System.EventArgs e)
        {
            bool temp = dataGraph.mAllowGraphDrawing;
            dataGraph.mAllowGraphDrawing = false;
            dataGraph.VerticalScrollEvent(vScrollBar1.Value);
            dataGraph.mAllowGraphDrawing = temp;
            dataGraph.Refresh();
        }

        /// <summary>
        /// Besides moving the time view, this recomputes the list statistics, because the min, max,
        /// average and total are taken over the visible span.
        /// </summary>
        private void hScrollBar_ValueChanged( object sender, System.EventArgs e )
		{
            bool temp = dataGraph.mAllowGraphDrawing;
            dataGraph.mAllowGraphDrawing = false;
            dataGraph.HorizontalScrollEvent(hScrollBar1.Value);
            UpdateGraphListStats();
            dataGraph.mAllowGraphDrawing = temp;
			this.dataGraph.Refresh();
		}

        /// <summary>
        /// Runs its work at most once per splitter, guarded by the FixedPanel check. Fixing Panel2
        /// makes later page resizes change only the graph area, while the statistics list keeps its
        /// preferred height and the grid pane keeps roughly its preferred width.
        /// </summary>
        public void FixGraphStatsSplitter()
        {
            if (splitterGraphStats.FixedPanel != FixedPanel.Panel2)
            {
                System.Drawing.Size size2 = listViewEx1.PreferredSize;
                splitterGraphStats.FixedPanel = FixedPanel.Panel2;
                splitterGraphStats.SplitterDistance = this.ClientRectangle.Height - size2.Height;
            }

            if (splitterGraphCursorValues.FixedPanel != FixedPanel.Panel2)
            {
                System.Drawing.Size size3 = grid.PreferredSize;
                splitterGraphCursorValues.FixedPanel = FixedPanel.Panel2;
                // The distance leaves Panel2 10 pixels narrower than the grid's preferred width. A
                // preferred width of 300 on a 1000 pixel page gives a distance of 710.
                splitterGraphCursorValues.SplitterDistance = this.ClientRectangle.Width - (size3.Width - 10);
            }
        }

        /// <summary>
        /// Create a graph tab list box
        /// </summary>
        public void CreateGraphListView()
        {
            listViewEx1.Clear();
            listViewEx1.Columns.Add(Words.GetText((int)textIndex.Graph), 200, HorizontalAlignment.Left);
            listViewEx1.Columns.Add(Words.GetText((int)textIndex.Units), 70, HorizontalAlignment.Left);
            listViewEx1.Columns.Add(Words.GetText((int)textIndex.Min), 70, HorizontalAlignment.Left);
            listViewEx1.Columns.Add(Words.GetText((int)textIndex.Max), 70, HorizontalAlignment.Left);
            listViewEx1.Columns.Add(Words.GetText((int)textIndex.Avg), 70, HorizontalAlignment.Left);
            listViewEx1.Columns.Add(Words.GetText((int)textIndex.Total), 70, HorizontalAlignment.Left);
            listViewEx1.Columns.Add(Words.GetText((int)textIndex.LoggingRate), 80, HorizontalAlignment.Left);
            listViewEx1.Columns.Add(Words.GetText((int)textIndex.Cursor), 80, HorizontalAlignment.Left);
            listViewEx1.Columns.Add(Words.GetText((int)textIndex.Register), -2, HorizontalAlignment.Left);
            listViewEx1.lastColumFitToWidth = true;

            // Selecting a row makes its graph current, which the context menu handlers depend on.
            listViewEx1.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(listViewEx1_ItemSelectionChanged);

            // Create a popup menu
            ToolStripDropDownButton meterread = new ToolStripDropDownButton(Words.GetText((int)textIndex.DataProperties));
            meterread.ShowDropDownArrow = true;
            meterread.DropDownItems.Add(Words.GetTextButton((int)textIndex.Times), null, this.listMenuPropertiesTimes);
            meterread.DropDownItems.Add(Words.GetTextButton((int)textIndex.Calibration), null, this.listMenuPropertiesCalibration);
            
            ToolStripDropDownButton pipeTest = new ToolStripDropDownButton(
                Words.GetTextButton((int)textIndex.PipeTest),
                null, this.listMenuPipeTest);
            pipeTest.ShowDropDownArrow = false;

            ToolStripDropDownButton removeGraph = new ToolStripDropDownButton(
                Words.GetText((int)textIndex.MenuRemoveGraph),
                null, this.listMenuRemoveGraph);
            removeGraph.ShowDropDownArrow = false;

            listViewEx1.ContextMenuStrip = new ContextMenuStrip();

            listViewEx1.ContextMenuStrip.Items.Add(pipeTest);
            listViewEx1.ContextMenuStrip.Items.Add("-");
            listViewEx1.ContextMenuStrip.Items.Add(removeGraph);
            listViewEx1.ContextMenuStrip.Items.Add("-");
            listViewEx1.ContextMenuStrip.Items.Add(meterread);
            listViewEx1.ContextMenuStrip.Dock = DockStyle.None;
            // The drop-down button's width is set from the measured width of its caption in the
            // menu font. The Graphics object is disposed straight after measuring.
            Graphics g = this.CreateGraphics();
            SizeF size = g.MeasureString(meterread.Text, listViewEx1.ContextMenuStrip.Font);
            meterread.Width = (int)size.Width;
            g.Dispose();
        }

        /// <summary>
        /// These handlers act on the current graph, which the row selection has already set through
        /// SetCurrentGraph. With no selected row they do nothing.
        /// </summary>
        private void listMenuPropertiesTimes(Object sender, System.EventArgs e)
        {
            if (listViewEx1.SelectedItems.Count > 0)
            {
                parentForm.DisplayCurrentGraphTimeProperties();
            }
        }

        private void listMenuPropertiesCalibration(Object sender, EventArgs e)
        {
            if (listViewEx1.SelectedItems.Count > 0)
            {
                parentForm.DisplayCurrentGraphCalibrationProperties();
            }
        }

        private void listMenuRemoveGraph(Object sender, EventArgs e)
        {
            if (listViewEx1.SelectedItems.Count > 0)
            {
                parentForm.RemoveCurrentGraph();
            }
        }

        private void listMenuPipeTest(Object sender, EventArgs e)
        {
            if (listViewEx1.SelectedItems.Count > 0)
            {
                parentForm.DisplayCurrentGraphPipeTest();
            }
        }

        /// <summary>
        /// Rows carry their graph number in Tag. Rows without a Tag are ignored, so selecting them
        /// leaves the current graph unchanged.
        /// </summary>
        private void listViewEx1_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (e.IsSelected == true)
            {
                int tp = e.ItemIndex;
                if (tp < listViewEx1.Items.Count)
                {
                    ListViewItem lvi1 = listViewEx1.Items[tp];
                    if (lvi1.Tag != null)
                    {
                        int graphNumber = (int)lvi1.Tag;
                        dataGraph.SetCurrentGraph(graphNumber);
                    }
                }
            }
        }

        /// <summary>
        /// Repaints each row's colour prompt from its graph's current colour and updates the grid
        /// header colour for the current graph, for use after graph colours change.
        /// </summary>
        public void UpdateGraphListView()
        {
            int graphNumber;
            Color colour;

            for (int tp = 0; tp < listViewEx1.Items.Count; tp++)
            {
                graphNumber = Convert.ToInt32(listViewEx1.Items[tp].Tag);
                colour = dataGraph.GetGraphColor(graphNumber);
                listViewEx1.SetColorPromptColor(tp, 0, colour);
            }
            listViewEx1.Refresh();
            grid.ColumnHeadersDefaultCellStyle.ForeColor = dataGraph.GetGraphColor(dataGraph.GetCurrentGraph());
            grid.Refresh();
        }

        /// <summary>
        /// Finds the first row whose Tag equals the graph number, ends the loop by setting tp to
        /// maxItems, removes that row, and then refits the list height and column widths. If no row
        /// matches, only the refit happens.
        /// </summary>
        private void ListViewRemoveGraphItem(int graphNumber)
        {
            int lvitemNum = -1;
            int maxItems = listViewEx1.Items.Count;

            for (int tp = 0; tp < maxItems; tp++)
            {
                if (((int)listViewEx1.Items[tp].Tag) == graphNumber)
                {
                    lvitemNum = tp;
                    tp = maxItems;
                }
            }
            if (lvitemNum >= 0 )
            {
                listViewEx1.RemoveRow(lvitemNum);
            }
            ResizeGraphListViewHeight();
            AutoSizeGraphListViewColumns();
        }

        /// <summary>
        /// Convenience overload: the graph data is looked up from dataGraph and the statistics are
        /// filled in straight away.
        /// </summary>
        private void ListViewAddGraphItem(int graphNumber)
        {
            bool updateStats = true;
            NorveTorData graphDataPointer = null;
            ListViewAddGraphItem(graphNumber, ref graphDataPointer, updateStats);
        }

        /// <summary>
        /// Adds one statistics row for a graph. A non-null graphDataPointer replaces the object
        /// looked up by graph number. The row holds title with colour prompt, units, six
        /// placeholders for min, max, average, total, logging rate and cursor, and a register
        /// column only for sensor type 0 data that is not derived.
        /// </summary>
        private void ListViewAddGraphItem(int graphNumber, ref NorveTorData graphDataPointer, bool updateStats)
        {
            FixGraphStatsSplitter();
            NorveTorData sepComma = dataGraph.GetGraphData(graphNumber);
            if (graphDataPointer != null)
            {
                sepComma = graphDataPointer;
            }

            if (sepComma != null)
            {
                Color colour = dataGraph.GetGraphColor(graphNumber);
                ListViewItem lvi1 = listViewEx1.CreateListColorPromptItem(sepComma.GetGraphTitle(), colour, "");
                lvi1.Tag = graphNumber;

                // units
                listViewEx1.CreateListSubItem(ref lvi1, sepComma.graphData.dataUnits.unitName);

                // create list boxes for data values
                listViewEx1.CreateListSubItem(ref lvi1, "          ");
                listViewEx1.CreateListSubItem(ref lvi1, "          ");
                listViewEx1.CreateListSubItem(ref lvi1, "          ");
                listViewEx1.CreateListSubItem(ref lvi1, "                   ");
                listViewEx1.CreateListSubItem(ref lvi1, "                           ");
                listViewEx1.CreateListSubItem(ref lvi1, "                           ");

                if (sepComma.graphData.dataCalibration.sensorTypeCode == 0 && sepComma.graphData.dataSource != NorveTorData.GraphDataSource.DerivedUnitData)
                {
                    // Register value is meter pulses times pulse size in thousandths, divided by
                    // 1000 twice. For example, 5000 pulses at 1000 thousandths gives 5,000,000
                    // divided by 1,000,000, which is 5.0.
                    float pulsecount = (float)sepComma.graphData.dataInfo.meterReadPulses;
                    pulsecount *= (float)sepComma.graphData.dataCalibration.transducerDigitalUnitsPulseThousandths;
                    pulsecount /= 1000.0f;
                    pulsecount /= 1000.0f;
                    // The decimal cell accepts 0 to 999999999 and displays with nine integer and
                    // four fraction digits, the same format UpdateGraphListStatsMeterValue writes.
                    long listIndex = listViewEx1.CreateListDecimalSubItem(ref lvi1, (double)pulsecount, 0.0, 999999999.0, "000000000.0000", 1, "");
                    listViewEx1.UpdateCellDecimalColor(listIndex, Color.Black, Color.Red);
                }

                // LoadDataFile passes true as well. The flag lets a caller skip the statistics
                // pass.
                if (updateStats == true)
                {
                    UpdateGraphListStats();
                }
                ResizeGraphListViewHeight();
                AutoSizeGraphListViewColumns();
            }
        }

        /// <summary>
        /// Sizes columns 0 to 7 to their content and leaves column 8 as it is. Drawing is off
        /// during the resize and is left set to true on return, whatever its earlier value.
        /// </summary>
        private void AutoSizeGraphListViewColumns()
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
            // Moves the splitter one pixel and back, so its distance ends unchanged.
            splitterGraphStats.SplitterDistance--;
            splitterGraphStats.SplitterDistance++;
            dataGraph.mAllowGraphDrawing = true;
        }

        /// <summary>
        /// Recomputes every row's units, visible min, max and average, total and logging-rate text
        /// from the graph's currently visible span. BeginUpdate and EndUpdate hold off list
        /// repainting until all rows are done. Rows with no Tag or no graph data are skipped.
        /// </summary>
        public void UpdateGraphListStats()
        {
            listViewEx1.BeginUpdate();
            int numItems = listViewEx1.Items.Count;
            ListViewItem lvi1;
            int graphNumber;
            string minVal, maxVal, avgVal, timeStr;
            float min = 0.0f;
            float max = 0.0f;
            float avg = 0.0f;
            double total = 0.0;
            bool isVolumetric = false;
            string volumetricStr = "";
            NorveTorData gph;

            for (int tp = 0; tp < numItems; tp++)
            {
                lvi1 = listViewEx1.Items[tp];
                if (lvi1.Tag != null)
                {
                    graphNumber = (int)lvi1.Tag;
                    gph = dataGraph.GetGraphData(graphNumber);
                    if (gph != null)
                    {
                        lvi1.SubItems[1].Text = gph.graphData.dataUnits.unitName;
                        dataGraph.GetGraphVisibleMinMaxAvgTotal(ref gph, out min, out max, out avg, out total);

                        isVolumetric = false;
                        volumetricStr = "";
                        // Sensor type 0 totals are turned into a volume with a unit label, type 1
                        // shows no total, and every other type shows the plain total with no
                        // label.
                        switch (gph.graphData.dataCalibration.sensorTypeCode)
                        {
                            case 0:     // special case for flow information
                                // the multiplication factor for the unitData is converted into a divisor,
                                // we convert a minutes resolution to cubic meters by multiplying by 60 seconds
                                // then divide by 1000 for thousand cubic meters
                                total /= gph.graphData.dataUnits.unitFactorX;
                                total *= gph.graphData.dataUnits.unitFactorY;
                                // unitsBaseType 1 takes the metric branch. Sub-second data is only
                                // divided by 1000. Slower data is first scaled by the sample
                                // period in seconds, so a total of 500 with 60-second samples
                                // gives 500 × 60 / 1000 = 30.00 (m3).
                                if (ConfigurationStore.Configuration.GetInstance().GetConfiguration().Units.unitsBaseType == 1)
                                {   // metric
                                    if (gph.graphData.dataInfo.sampleTimeTicks < TimeCoversions.tickSecond)
                                    {
                                        total /= 1000.0;
                                        volumetricStr = " (m3)";
                                    }
                                    else
                                    {
                                        total *= (double)gph.graphData.dataInfo.sampleTimeTicks;
                                        total /= (double)TimeCoversions.tickSecond;
                                        total /= 1000.0;
                                        volumetricStr = " (m3)";
                                    }
                                }
                                else
                                {   // imperial
                                    // The non-metric branch scales by the sample period in seconds
                                    // with no division by 1000, so 500 with 60-second samples
                                    // shows 30000.00 (gallons).
                                    total *= (double)gph.graphData.dataInfo.sampleTimeTicks;
                                    total /= (double)TimeCoversions.tickSecond;
                                    volumetricStr = " (gallons)"; //American gallons
                                }
                                isVolumetric = true;
                                break;

                            case 1:     // temperature
                                isVolumetric = false;
                                break;

                            default:
                                isVolumetric = true;
                                break;
                        }

                        minVal = min.ToString("0.000");
                        maxVal = max.ToString("0.000");
                        avgVal = avg.ToString("0.000");

                        lvi1.SubItems[2].Text = minVal;
                        lvi1.SubItems[3].Text = maxVal;
                        lvi1.SubItems[4].Text = avgVal;

                        if (isVolumetric == true)
                        {
                            // Invariant culture keeps a full stop as the decimal separator
                            // whatever the user's locale.
                            lvi1.SubItems[5].Text = total.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + volumetricStr;
                        }
                        else
                        {
                            lvi1.SubItems[5].Text = "        ";
                        }

                        // Whole-second periods are split into hours, minutes and seconds. A period
                        // made only of seconds, only of minutes or only of hours uses the singular
                        // or plural localized word, for example 300 seconds as the dMinutes text
                        // for 5. Mixed periods such as 90 seconds fall through to "00:01:30".
                        long secondsInterval = gph.graphData.dataInfo.sampleTimeTicks / TimeCoversions.tickSecond;
                        if (secondsInterval > 0)
                        {
                            long hours;
                            long minutes;
                            long seconds;

                            hours = secondsInterval / 3600;
                            secondsInterval %= 3600;
                            minutes = secondsInterval / 60;
                            seconds = secondsInterval % 60;

                            if (seconds > 0 && minutes == 0 && hours == 0)
                            {
                                if (seconds == 1)
                                {
                                    timeStr = Words.GetTextD((int)textIndex.dSecond, seconds);
                                }
                                else
                                {
                                    timeStr = Words.GetTextD((int)textIndex.dSeconds, seconds);
                                }
                            }
                            else if (seconds == 0 && minutes > 0 && hours == 0)
                            {
                                if (minutes == 1)
                                {
                                    timeStr = Words.GetTextD((int)textIndex.dMinute, minutes);
                                }
                                else
                                {
                                    timeStr = Words.GetTextD((int)textIndex.dMinutes, minutes);
                                }
                            }
                            else if (seconds == 0 && minutes == 0 && hours > 0)
                            {
                                if (hours == 1)
                                {
                                    timeStr = Words.GetTextD((int)textIndex.dHour, hours);
                                }
                                else
                                {
                                    timeStr = Words.GetTextD((int)textIndex.dHours, hours);
                                }
                            }
                            else
                            {
                                timeStr = hours.ToString("00", System.Globalization.CultureInfo.InvariantCulture);
                                timeStr += ":";
                                timeStr += minutes.ToString("00", System.Globalization.CultureInfo.InvariantCulture);
                                timeStr += ":";
                                timeStr += seconds.ToString("00", System.Globalization.CultureInfo.InvariantCulture);
                            }
                        }
                        else
                        {
                            // A sub-second interval that is not a whole number of milliseconds is
                            // shown as a fraction. For example, 2.5 ms is shown through
                            // fMilliSeconds.
                            if ((gph.graphData.dataInfo.sampleTimeTicks % (TimeCoversions.tickSecond / 1000)) != 0)
                            {
                                // tickSecond / 1000 is the number of ticks in a millisecond, so
                                // this gives the period as fractional milliseconds for the
                                // fMilliSeconds text.
                                float seconds;
                                seconds = (float)gph.graphData.dataInfo.sampleTimeTicks / (float)(TimeCoversions.tickSecond / 1000);
                                timeStr = Words.GetTextF((int)textIndex.fMilliSeconds, (double)seconds);
                            }
                            else
                            {
                                // Whole-millisecond sub-second periods, such as 100 ms, use the
                                // integer dMilliSeconds text.
                                secondsInterval = gph.graphData.dataInfo.sampleTimeTicks / (TimeCoversions.tickSecond / 1000);
                                timeStr = Words.GetTextD((int)textIndex.dMilliSeconds, secondsInterval);
                            }
                        }
                        lvi1.SubItems[6].Text = timeStr;
                    }
                }
            }
            listViewEx1.EndUpdate();
        }

        /// <summary>
        /// Writes the cursor value into column 7 of the first row for the graph, or blanks it when
        /// the value is invalid. Setting tp to the item count stops the search after that row.
        /// </summary>
        public void UpdateGraphListStatsCursorValue(int graphNumber, float dataValue, bool dataValid)
        {
            ListViewItem lvi1;
            for (int tp = 0; tp < listViewEx1.Items.Count; tp++)
            {
                lvi1 = listViewEx1.Items[tp];
                if (lvi1.Tag != null && graphNumber == (int)lvi1.Tag)
                {
                    if (dataValid == true)
                    {                        
                        lvi1.SubItems[7].Text = dataValue.ToString("0.000");
                    }
                    else
                    {
						lvi1.SubItems[7].Text = "";
                    }
                    tp = listViewEx1.Items.Count;
                }
            }
        }

        /// <summary>
        /// Writes the meter value into column 8. A row only has more than 8 sub-items when
        /// ListViewAddGraphItem added the register column, so other rows are left untouched.
        /// </summary>
        public void UpdateGraphListStatsMeterValue(int graphNumber, double meterValue, bool dataValid)
        {
            ListViewItem lvi1;
            for (int tp = 0; tp < listViewEx1.Items.Count; tp++)
            {
                lvi1 = listViewEx1.Items[tp];
                if (lvi1.Tag != null && graphNumber == (int)lvi1.Tag)
                {
                    if (lvi1.SubItems.Count > 8)
                    {
                        if (dataValid == true)
                        {
                            lvi1.SubItems[8].Text = meterValue.ToString("000000000.0000");
                        }
                        else
                        {
                            lvi1.SubItems[8].Text = "";
                        }
                    }
                    tp = listViewEx1.Items.Count;
                }
            }
        }

        /// <summary>
        /// The list needs (rows + 1) × row height, where the extra row covers the header. With 3
        /// rows of 17 pixels it needs 68. The pane grows when the list does not fit, the graph pane
        /// is still the taller one and the splitter is below half-height, but it never passes half.
        /// A pane taller than half is cut back to half, and an empty list puts the splitter at the
        /// bottom.
        /// </summary>
        private void ResizeGraphListViewHeight()
        {
            if (listViewEx1.Items.Count > 0)
            {
                ListViewItem lvi1 = listViewEx1.Items[0];
                int panelHeight = splitterGraphStats.Panel2.Bounds.Height;
                int heightLimit = splitterGraphStats.ClientRectangle.Height / 2;
                // work out what the height of the needs to be
                int listHeight = (listViewEx1.Items.Count + 1) * lvi1.Bounds.Height;
                if ((panelHeight < listHeight) &&
                    (splitterGraphStats.Panel1.Bounds.Height > splitterGraphStats.Panel2.Bounds.Height) &&
                    (splitterGraphStats.SplitterDistance > heightLimit))
                {
                    // increase size of panel, check that the panel is not too small
                    int splitterDistance = splitterGraphStats.ClientRectangle.Height - listHeight;
                    splitterDistance -= (splitterGraphStats.SplitterWidth * 2);
                    if (splitterDistance < heightLimit)
                    {
                        splitterDistance = heightLimit;
                    }
                    splitterGraphStats.SplitterDistance = splitterDistance;
                }
                else if (panelHeight > heightLimit)
                {
                    // decrease size of panel
                    splitterGraphStats.SplitterDistance = heightLimit;
                }
            }
            else
            {
                splitterGraphStats.SplitterDistance = splitterGraphStats.ClientRectangle.Height;
            }
        }

        /// <summary>
        /// Like ResizeGraphListViewHeight, but the pane is also refitted when it is taller than the
        /// list, so it shrinks to fit as well as grows, and the result is lowered by 2 more pixels.
        /// An empty list is hidden and the splitter is pushed to the full height of both panes.
        /// </summary>
        private void ResizeDataBlockListViewHeight()
        {
            if (dataBlocksListViewEx.Items.Count > 0)
            {
                ListViewItem lvi1 = dataBlocksListViewEx.Items[0];
                dataBlocksListViewEx.Show();

                int panelHeight = splitterGraphCursorValuesTransients.Panel2.Bounds.Height;
                int heightLimit = splitterGraphCursorValuesTransients.ClientRectangle.Height / 2;
                // work out what the height of the needs to be
                int listHeight = (dataBlocksListViewEx.Items.Count + 1) * lvi1.Bounds.Height;
                if (((panelHeight < listHeight) &&
                    (splitterGraphCursorValuesTransients.Panel1.Bounds.Height > splitterGraphCursorValuesTransients.Panel2.Bounds.Height) && 
                    (splitterGraphCursorValuesTransients.SplitterDistance > heightLimit)) ||
                    (panelHeight > listHeight))
                {
                    // fit the panel to the list, check that the panel is not too small
                    int splitterDistance = splitterGraphCursorValuesTransients.ClientRectangle.Height - listHeight;
                    splitterDistance -= (splitterGraphCursorValuesTransients.SplitterWidth * 2);
                    if (splitterDistance < heightLimit)
                    {
                        splitterDistance = heightLimit;
                    }
                    splitterDistance -= 2;  // int rounding
                    splitterGraphCursorValuesTransients.SplitterDistance = splitterDistance;


                }
                else
                {   // decrease size of panel
                    if (panelHeight > heightLimit)
                    {
                        splitterGraphCursorValuesTransients.SplitterDistance = heightLimit;
                    }
                }
            }
            else
            {
                splitterGraphCursorValuesTransients.SplitterDistance = splitterGraphCursorValuesTransients.Panel1.Bounds.Height + splitterGraphCursorValuesTransients.Panel2.Bounds.Height;
                dataBlocksListViewEx.Hide();
            }
        }

        private void dataGraph_MouseEnter( object sender, EventArgs e)
        {
            parentForm.DoMouseLeave();
        }

        /// <summary>
        /// Called when this tab becomes active, so the graph redraws its current state.
        /// </summary>
        public void PageSelected()
        {
            dataGraph.Redisplay();
        }

        /// <summary>
        /// OnCreate runs before the scroll bars and axis settings are handed to the graph. The
        /// X-axis labels are drawn at -45 degrees.
        /// </summary>
        public void InitialiseGraph()
        {
            dataGraph.OnCreate();
            dataGraph.SetHorizontalScrollBar(hScrollBar1);
            dataGraph.SetVerticalScrollBar(vScrollBar1);
            dataGraph.SetDisplayYAxisName(true);
            dataGraph.SetFontScalingFlag(false);

            // slant text
            dataGraph.mXAxisTextAngle = -45;
        }

        /// <summary>
        /// Loads one channel's data for a chosen period from the database and adds it as a new
        /// graph. Nothing happens unless CreateLoggerFolder returns 2, and an empty load shows an
        /// error box. hardwareChannelNumber is passed by ref to the loader, and its value after
        /// that call is the one used for the report levels and text.
        /// </summary>
        public void LoadDataTimePeriod(string databasePath, string location, int fileNumber, int hardwareChannelNumber, LoggingModes loggingMode, int sensorCode, DataPeriodSelection dataPeriod)
        {
            string locationPath;

            // create the logger folder string
            if (gcrdatabase.GCRDatabase.CreateLoggerFolder(databasePath, location, out locationPath) == 2)
            {
                NorveTorData graphDataPointer = null;

                graphDataPointer = graphDataLoader.GraphDataLoader.CreateDataForTimePeriod(dataPeriod, databasePath, location, fileNumber, ref hardwareChannelNumber, loggingMode, sensorCode);
                if (graphDataPointer != null)
                {
                    // Drawing stays off from the setup steps through adding the list row, and a
                    // single Refresh draws the finished graph.
                    dataGraph.mAllowGraphDrawing = false;

                    graphDataPointer.CreateDataHighlightRegions();
                    LoadGraphDataReportLevels(databasePath, location, hardwareChannelNumber, ref graphDataPointer.graphData);
                    LoadGraphText(locationPath, location, hardwareChannelNumber, fileNumber, ref graphDataPointer);
                    parentForm.SetGraphLineTypeDefaults(graphDataPointer);
					int graphNumber;
					dataGraph.AddGraphData( graphDataPointer, out graphNumber );
					dataGraph.NewGraphData( graphNumber );
					dataGraph.CurrentGraphChanged( graphNumber );
					ListViewAddGraphItem(graphNumber);
					
					dataGraph.mAllowGraphDrawing = true;
					dataGraph.Refresh();
				}
				else
				{
					MessageBox.Show(this, Words.GetText((int)textIndex.NoDataFoundForSelecetdTimePeriod), Words.GetText((int)textIndex.DataError), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

        /// <summary>
        /// Finds the latest recording end time among the .xml data files in the location folder, as
        /// UTC ticks, or returns -1 when the folder is missing, empty or has no readable file. A
        /// file's end is its start plus logging rate × data length seconds, so 60-second logging
        /// with 1440 points adds 86,400 seconds of ticks.
        /// </summary>
        public static long GetDataEndTimeTicks(string databasePath, string location)
        {
            long endTimeTicks = -1;
            string fileLocation;

            // create the logger folder string
            fileLocation = databasePath + "\\" + location;

            // check that a folder exists for the logger and the logger data
            DirectoryInfo directoryInfo = new DirectoryInfo(fileLocation);
            if (directoryInfo.Exists == true)
            {
                FileInfo[] directoryInfoList = directoryInfo.GetFiles();
                if (directoryInfoList.Length > 0)
                {
                    gcrDataFileNameInfo[] dataFileInfo = new gcrDataFileNameInfo[directoryInfoList.Length];
                    long[] recordingStartTimeTicks = new long[directoryInfoList.Length];
                    long[] recordingEndTimeTicks = new long[directoryInfoList.Length];

                    // initialise the parameters
                    for (int fileCount = 0; fileCount < directoryInfoList.Length; fileCount++)
                    {
                        recordingStartTimeTicks[fileCount] = -1;
                        recordingEndTimeTicks[fileCount] = -1;

                        FileInfo fileInf = directoryInfoList[fileCount];

                        // ToLower makes the extension check match ".XML" as well as ".xml".
                        if (fileInf.Extension.ToLower() == ".xml")
                        {
                            if (gcrdatabase.GCRDatabase.GetDataFileInfoFromFilename(fileInf.Name, location, databasePath, out dataFileInfo[fileCount]) == true)
                            {

                                // The start time is first taken from the file name and replaced by
                                // the first data block's start when the file's data info can be
                                // read. dataStartTime indices 0 to 5 map to seconds, minutes,
                                // hours, day, month and year as passed here.
                                recordingStartTimeTicks[fileCount] = TimeCoversions.TimeDateToTicks(dataFileInfo[fileCount].startTimeSeconds,
                                    dataFileInfo[fileCount].startTimeMinutes,
                                    dataFileInfo[fileCount].startTimeHours,
                                    dataFileInfo[fileCount].startTimeDay,
                                    dataFileInfo[fileCount].startTimeMonth,
                                    dataFileInfo[fileCount].startTimeYear);

                                gcrDataFileInfo[] dataBlocks;
                                if (gcrdatabase.GCRDatabase.GetGCRDataFileDataInfo(fileInf.FullName, out dataBlocks) == true)
                                {
                                    recordingStartTimeTicks[fileCount] = TimeCoversions.TimeDateToTicks(dataBlocks[0].dataStartTime[0],
                                        dataBlocks[0].dataStartTime[1],
                                        dataBlocks[0].dataStartTime[2],
                                        dataBlocks[0].dataStartTime[3],
                                        dataBlocks[0].dataStartTime[4],
                                        dataBlocks[0].dataStartTime[5]);

                                    // keep looping through the data block entry
                                    for (int dataBlockCount = 0; dataBlockCount < dataBlocks.Length; dataBlockCount++)
                                    {
                                        // get the sample rate in ticks
                                        double sampleRateTicks = dataBlocks[0].loggingRate * dataBlocks[0].dataLength;
                                        sampleRateTicks *= TimeCoversions.tickSecond;
                                        recordingEndTimeTicks[fileCount] = recordingStartTimeTicks[fileCount] + (long)sampleRateTicks;
                                        if (recordingEndTimeTicks[fileCount] > endTimeTicks)
                                        {
                                            endTimeTicks = recordingEndTimeTicks[fileCount];
                                        }
                                    }

                                }
                            }
                        } // if(fileInf.Extension.ToLower() == ".xml")
                    } // for(int fileCount
                } // if (directoryInfoList.Length > 0)
            } // if(directoryInfo.Exists == true)
            return endTimeTicks;
        }

        /// <summary>
        /// filename is expected to be a full path beginning with databasePath\location\. That
        /// prefix is cut off to get the bare name, which is parsed for file number, channel,
        /// logging mode and sensor code before the period load.
        /// </summary>
        public void LoadDataFileByTime(string title, string filename, string databasePath, string location, DataPeriodSelection dataPeriod)
        {
            gcrDataFileNameInfo recordingDetails = new gcrDataFileNameInfo();

            string tempStr = databasePath;
            tempStr += "\\";
            tempStr += location;
            tempStr += "\\";

            if (GCRDatabase.GetDataFileInfoFromFilename(filename.Remove(0, tempStr.Length), location, databasePath, out recordingDetails) == true)
            {
                LoadDataTimePeriod(databasePath, location, recordingDetails.fileNumber, recordingDetails.hardwareChannelNumber, recordingDetails.loggingMode, recordingDetails.unitSensorCode, dataPeriod);
            }
        }
        /// <summary>
        /// Reloads a data file. Any graphs already loaded from the same filename are removed first,
        /// then each data series in the file becomes its own graph and statistics row. Returns true
        /// once at least one graph has been added.
        /// </summary>
        public bool LoadDataFile( string title, string filename, string databasePath, string location )
		{
            bool read = false;

            dataGraph.mAllowGraphDrawing = false;
			
			ListViewItem lvi1;
			NorveTorData graphDataPointer;
			int graphNumber;
            // Rows are walked from the end, so indices still to be visited stay valid if a removal
            // takes rows out of the list.
            for (int tp = listViewEx1.Items.Count - 1; tp >= 0; tp--)
            {
                lvi1 = listViewEx1.Items[tp];
                if (lvi1.Tag != null)
                {
                    graphNumber = (int)lvi1.Tag;
                    graphDataPointer = dataGraph.GetGraphData(graphNumber);
                    if (graphDataPointer != null)
                    {
                        if (graphDataPointer.graphData.filename == filename)
                        {
                            dataGraph.SetCurrentGraph(graphNumber);
                            dataGraph.RemoveCurrentGraph();
                        }
                    }
                }
            }
			
			List<graphDataLoader.GraphDataLoader.NorveTorDataEx> graphDataList = graphDataLoader.GraphDataLoader.LoadGCRDataFile(title, filename, databasePath, location);
            if (graphDataList.Count > 0)
            {
                for (int count = 0; count < graphDataList.Count; count++)
                {
                    graphDataPointer = graphDataList[count].graphdata;
                    LoadGraphDataReportLevels(databasePath, location, graphDataList[count].hardwareChannel, ref graphDataPointer.graphData);
                    LoadGraphText(graphDataList[count].locationPath, location, graphDataList[count].hardwareChannel, graphDataList[count].fileNumber, ref graphDataPointer);
                    parentForm.SetGraphLineTypeDefaults(graphDataPointer);

                    // Point-in-time logging modes are drawn as separate points instead of joined
                    // lines.
                    if ((graphDataList[count].loggingMode == (int)LoggingModes.PIT) || (graphDataList[count].loggingMode == (int)LoggingModes.PITCumulative))
                    {
                        graphDataPointer.graphData.graphLineType = NorveTorData.GraphLineType.Points;
                    }
                    else
                    {
                        if (graphDataPointer.graphData.dataInfo.sampleTimeTicks != graphDataList[count].recordingsmallestSampleRateTicks)
                        {   // patch gaps in data with dummy data - negative values are used to know which data is interpolated
                            graphDataPointer.AdjustSeriesDataSampleRate(graphDataList[count].recordingsmallestSampleRateTicks);
                        }
                    }
					dataGraph.AddGraphData( graphDataPointer, out graphNumber );
					dataGraph.NewGraphData( graphNumber );
					dataGraph.CurrentGraphChanged( graphNumber );
					ListViewAddGraphItem(graphNumber, ref graphDataPointer, true);
					
					read = true;
				} // for( int count
				dataGraph.mAllowGraphDrawing = true;
				dataGraph.Refresh();
			} // if( graphDataList.Count > 0 )
			return read;
		}

        /// <summary>
        /// Copies stored text annotations onto the graph. Each point time is snapped to the nearest
        /// sample as ((t - start + half a sample) / sample) × sample + start, and its index is the
        /// snapped offset divided by the sample period. With start 0 and sample 10, t = 27 snaps to
        /// 30, index 3, and t = 24 snaps to 20, index 2.
        /// </summary>
        private void LoadGraphText(string locationPath, string location, int hardwareChannel, int fileNumber, ref NorveTorData graphData)
        {
            GCRDatabase.dataTextStruct[] gcrDataText = null;

            GCRDatabase.LoadGCRXMLDataText(locationPath, location, fileNumber, hardwareChannel, out gcrDataText);
            if (gcrDataText != null)
            {
                foreach (GCRDatabase.dataTextStruct entry in gcrDataText)
                {
                    GraphTextStruct shortStr;
                    shortStr = new GraphTextStruct();
                    shortStr.isPointText = ((GCRDatabase.dataTextEntryTypes)entry.textMode == GCRDatabase.dataTextEntryTypes.dataTextTypePoint);
                    shortStr.pointTime = entry.pointTime;
                    shortStr.pointTime -= graphData.graphData.dataInfo.startTimeUTCTicks;
                    shortStr.pointTime += (graphData.graphData.dataInfo.sampleTimeTicks / 2);
                    shortStr.pointTime /= graphData.graphData.dataInfo.sampleTimeTicks;
                    shortStr.pointTime *= graphData.graphData.dataInfo.sampleTimeTicks;
                    shortStr.pointTime += graphData.graphData.dataInfo.startTimeUTCTicks;
                    shortStr.pointTextIndex = shortStr.pointTime;
                    shortStr.pointTextIndex -= graphData.graphData.dataInfo.startTimeUTCTicks;
                    shortStr.pointTextIndex /= graphData.graphData.dataInfo.sampleTimeTicks;
                    shortStr.text = entry.text;
                    shortStr.regionXCentreTime = entry.textPointTime;
                    shortStr.regionYCentreValue = (float)entry.textPointValue;
                    shortStr.regionHeight = entry.regionHeight;
                    shortStr.regionWidth = entry.regionWidth;
                    shortStr.textColour = System.Drawing.Color.Black;
                    shortStr.horizontalConstraint = false;
                    graphData.graphData.graphText.Add(shortStr);
                }
            }
        }

        /// <summary>
        /// Sets the report levels and the four horizontal level lines for one channel. Report
        /// levels are taken from the location's _Config.xml when it reads successfully, and
        /// otherwise from the global configuration for the graph's sensor type.
        /// </summary>
        private void LoadGraphDataReportLevels(string databasePath, string location, int hardwareChannel, ref NorveTorData.GraphDataStruct graphData)
        {
            float rangeInLevels = graphData.dataInfo.yDataMaxValue - graphData.dataInfo.yDataMinValue;

            graphData.reportConfig.reportDG2Config.levelDG2 = graphData.dataInfo.yDataMinValue + (rangeInLevels * 0.2f);
            graphData.reportConfig.reportDG2Config.levelOP2 = graphData.dataInfo.yDataMinValue + (rangeInLevels * 0.4f);
            graphData.reportConfig.reportExceedanceConfig.lowExceedanceLow = graphData.dataInfo.yDataMinValue + (rangeInLevels * 0.2f);
            graphData.reportConfig.reportExceedanceConfig.lowExceedanceHigh = graphData.dataInfo.yDataMinValue + (rangeInLevels * 0.4f);
            graphData.reportConfig.reportExceedanceConfig.highExceedanceLow = graphData.dataInfo.yDataMaxValue - (rangeInLevels * 0.4f);
            graphData.reportConfig.reportExceedanceConfig.highExceedanceHigh = graphData.dataInfo.yDataMaxValue - (rangeInLevels * 0.2f);

            // For database path "db" and location "Site" the file read is db\Site\Site_Config.xml.
            string locationStr = databasePath;
            locationStr += "\\";
            locationStr += location;
            locationStr += "\\";
            locationStr += location;
            locationStr += "_Config.xml";
            graphData.reportConfig.configFilename = locationStr;
            graphData.reportConfig.hardwareChannel = hardwareChannel;
            GCRDatabase.GCRLocationConfigStruct tempReportStruct = new GCRDatabase.GCRLocationConfigStruct();
            if (GCRDatabase.ReadGCRXMLLocationConfigFile(graphData.reportConfig.configFilename, out tempReportStruct) == true)
            {
                // The location config's report arrays are indexed by hardware channel, so the
                // channel must be within their bounds.
                graphData.reportConfig.reportDG2Config.levelOP2 = tempReportStruct.reportDG2[hardwareChannel].levelOP2;
                graphData.reportConfig.reportDG2Config.levelDG2 = tempReportStruct.reportDG2[hardwareChannel].levelDG2;
                graphData.reportConfig.reportExceedanceConfig.lowExceedanceLow = tempReportStruct.reportExceedance[hardwareChannel].lowLevelLow;
                graphData.reportConfig.reportExceedanceConfig.lowExceedanceHigh = tempReportStruct.reportExceedance[hardwareChannel].lowLevelHigh;
                graphData.reportConfig.reportExceedanceConfig.highExceedanceLow = tempReportStruct.reportExceedance[hardwareChannel].highLevelLow;
                graphData.reportConfig.reportExceedanceConfig.highExceedanceHigh = tempReportStruct.reportExceedance[hardwareChannel].highLevelHigh;
            }
            else
            {
                graphData.reportConfig.reportDG2Config.levelOP2 = ConfigurationStore.Configuration.GetInstance().Getdg2LevelOP2();
                graphData.reportConfig.reportDG2Config.levelDG2 = ConfigurationStore.Configuration.GetInstance().Getdg2LevelDG2();

                int sensorCode = (int)graphData.dataCalibration.sensorTypeCode; ;

                graphData.reportConfig.reportExceedanceConfig.lowExceedanceLow = ConfigurationStore.Configuration.GetInstance().GetExceedanceLowLevelLow(sensorCode);
                graphData.reportConfig.reportExceedanceConfig.lowExceedanceHigh = ConfigurationStore.Configuration.GetInstance().GetExceedanceLowLevelHigh(sensorCode);
                graphData.reportConfig.reportExceedanceConfig.highExceedanceLow = ConfigurationStore.Configuration.GetInstance().GetExceedanceHighLevelLow(sensorCode);
                graphData.reportConfig.reportExceedanceConfig.highExceedanceHigh = ConfigurationStore.Configuration.GetInstance().GetExceedanceHighLevelHigh(sensorCode);
            }

            string tempLocationStr = databasePath;
            tempLocationStr += "\\";
            tempLocationStr += location;
            LocationConfiguration locationConfig = new LocationConfiguration(location, tempLocationStr);
            locationConfig.LoadLocationConfiguration();
            if (hardwareChannel < locationConfig.ExceedanceLevels.Length)
            {
                graphData.levelLineY[0].value = locationConfig.ExceedanceLevels[hardwareChannel].LowLow;
                graphData.levelLineY[0].enable = locationConfig.ExceedanceLevels[hardwareChannel].LowLowEnabled;
                graphData.levelLineY[0].shadeLow = true;
                graphData.levelLineY[0].shadeHigh = false;
                graphData.levelLineY[1].value = locationConfig.ExceedanceLevels[hardwareChannel].Low;
                graphData.levelLineY[1].enable = locationConfig.ExceedanceLevels[hardwareChannel].LowEnabled;
                graphData.levelLineY[1].shadeLow = true;
                graphData.levelLineY[1].shadeHigh = false;
                graphData.levelLineY[2].value = locationConfig.ExceedanceLevels[hardwareChannel].High;
                graphData.levelLineY[2].enable = locationConfig.ExceedanceLevels[hardwareChannel].HighEnabled;
                graphData.levelLineY[2].shadeLow = false;
                graphData.levelLineY[2].shadeHigh = true;
                graphData.levelLineY[3].value = locationConfig.ExceedanceLevels[hardwareChannel].HighHigh;
                graphData.levelLineY[3].enable = locationConfig.ExceedanceLevels[hardwareChannel].HighHighEnabled;
                graphData.levelLineY[3].shadeLow = false;
                graphData.levelLineY[3].shadeHigh = true;

                // When the location enables none of the four lines, each line the global
                // configuration enables for this sensor type is switched on with its configured
                // value.
                if ((graphData.levelLineY[0].enable == false) &&
                    (graphData.levelLineY[1].enable == false) &&
                    (graphData.levelLineY[2].enable == false) &&
                    (graphData.levelLineY[3].enable == false))
                {
                    if (ConfigurationStore.Configuration.GetInstance().GetGraphExceedanceLowLowEnabled(graphData.dataCalibration.sensorTypeCode))
                    {
                        graphData.levelLineY[0].enable = true;
                        graphData.levelLineY[0].value = ConfigurationStore.Configuration.GetInstance().GetGraphExceedanceLowLow(graphData.dataCalibration.sensorTypeCode);
                    }
                    if (ConfigurationStore.Configuration.GetInstance().GetGraphExceedanceLowEnabled(graphData.dataCalibration.sensorTypeCode))
                    {
                        graphData.levelLineY[1].enable = true;
                        graphData.levelLineY[1].value = ConfigurationStore.Configuration.GetInstance().GetGraphExceedanceLow(graphData.dataCalibration.sensorTypeCode);
                    }
                    if (ConfigurationStore.Configuration.GetInstance().GetGraphExceedanceHighEnabled(graphData.dataCalibration.sensorTypeCode))
                    {
                        graphData.levelLineY[2].enable = true;
                        graphData.levelLineY[2].value = ConfigurationStore.Configuration.GetInstance().GetGraphExceedanceHigh(graphData.dataCalibration.sensorTypeCode);
                    }
                    if (ConfigurationStore.Configuration.GetInstance().GetGraphExceedanceHighHighEnabled(graphData.dataCalibration.sensorTypeCode))
                    {
                        graphData.levelLineY[3].enable = true;
                        graphData.levelLineY[3].value = ConfigurationStore.Configuration.GetInstance().GetGraphExceedanceHighHigh(graphData.dataCalibration.sensorTypeCode);
                    }
                }
            }
            // Colours and widths always come from the global configuration, whether or not a line
            // was set from the location.
            graphData.levelLineY[0].colour = ConfigurationStore.Configuration.GetInstance().GetGraphExceedanceLowLowColour();
            graphData.levelLineY[1].colour = ConfigurationStore.Configuration.GetInstance().GetGraphExceedanceLowColour();
            graphData.levelLineY[2].colour = ConfigurationStore.Configuration.GetInstance().GetGraphExceedanceHighColour();
            graphData.levelLineY[3].colour = ConfigurationStore.Configuration.GetInstance().GetGraphExceedanceHighHighColour();

            graphData.levelLineY[0].width = ConfigurationStore.Configuration.GetInstance().GetGraphExceedanceLowLowLineWidth();
            graphData.levelLineY[1].width = ConfigurationStore.Configuration.GetInstance().GetGraphExceedanceLowLineWidth();
            graphData.levelLineY[2].width = ConfigurationStore.Configuration.GetInstance().GetGraphExceedanceHighLineWidth();
            graphData.levelLineY[3].width = ConfigurationStore.Configuration.GetInstance().GetGraphExceedanceHighHighLineWidth();

        }

        /// <summary>
        /// Removes the graph's statistics row and then has the parent reinitialise and save the
        /// graph text.
        /// </summary>
        public void RemoveingCurrentGraph(int graphNumber)
        {
            ListViewRemoveGraphItem(graphNumber);
            parentForm.InitialiseSaveText();
            parentForm.SaveCurrentGraphText();
        }

        /// <summary>
        /// Rebuilds unit data for every loaded graph whose sensor type matches the new default
        /// unit. Empty slots up to GetMaxGraphCount are skipped. The statistics, the grid and the
        /// Y-axis scaling are then refreshed once.
        /// </summary>
        public void UpdateGraphUnits(Units.unitStruct defaultUnit)
        {
            for (int graphCount = 0; graphCount < dataGraph.GetMaxGraphCount(); graphCount++)
            {
                NorveTorData graph = dataGraph.GetGraphData(graphCount);
                if ((graph != null) && (graph.graphData.dataCalibration.sensorTypeCode == defaultUnit.sensorTypeCode))
                {
                    graph.CreateUnitData(defaultUnit);
                }
            }
            UpdateGraphListStats();
            UpdateDataGrid(dataGraph.GetCurrentGraph());
            dataGraph.UpdateYaxisScaling();
        }

        /// <summary>
        /// Copies on-screen pixels to the clipboard in an area sized to the graph plus the
        /// statistics list height. CopyFromScreen reads what is shown on the screen, so any window
        /// covering the area appears in the image.
        /// </summary>
        public void copyGraphToClipboard()
        {
            System.Drawing.Size bitSize;
            bitSize = new System.Drawing.Size();
            Rectangle bitRect = dataGraph.ClientRectangle;
            Rectangle listRect = listViewEx1.ClientRectangle;
            bitRect.Height += listRect.Height;

            bitRect = RectangleToScreen(bitRect);
            int xPos = bitRect.Left;
            int yPos = bitRect.Top; ;
            bitSize.Height = bitRect.Height;
            bitSize.Width = bitRect.Width;
            Bitmap m_Bitmap = new Bitmap(bitSize.Width, bitSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            Graphics.FromImage(m_Bitmap).CopyFromScreen(xPos, yPos, 0, 0, bitSize, CopyPixelOperation.SourceCopy);
            Clipboard.SetImage(m_Bitmap);
        }

        /// <summary>
        /// Asks the user for export type and period and returns false if the dialog is cancelled,
        /// leaving every output at zero. Sensor type 0 with sub-second sampling starts the dialog
        /// on PIT, otherwise on ASCIILMARS. A PIT result returns start index and length 0. All-data
        /// and user-defined choices return the whole series.
        /// </summary>
        public bool GetExportDataPeriod(NorveTorData graphDataPointer, bool allowGCRExport, out long exportDataStartIndex, out long exportDataLength, out long exportStartTimeTicks, out ExportGraphDataType exportType)
        {
            bool exportGood = false;
            exportDataStartIndex = 0;
            exportDataLength = 0;
            exportStartTimeTicks = 0;
            exportType = ExportGraphDataType.ASCIILMARS;

            if ((graphDataPointer.graphData.dataCalibration.sensorTypeCode == 0) && (graphDataPointer.graphData.dataInfo.sampleTimeTicks < TimeCoversions.tickSecond))
            {   // only meter data
                exportType = ExportGraphDataType.PIT;
            }

            FormExportDataPeriodSelect exportPeriod = new FormExportDataPeriodSelect(exportType, allowGCRExport);
            if (exportPeriod.ShowDialog() == DialogResult.OK)
            {
                exportGood = true;
                exportType = exportPeriod.ExportType;
                if (exportType == ExportGraphDataType.PIT)
                {
                    exportDataStartIndex = 0;
                    exportDataLength = 0;
                }
                else
                {
                    switch (exportPeriod.GetExportPeriod().exportType)
                    {
                        case ExportPeriodtypes.allData:
                            exportDataStartIndex = 0;
                            exportDataLength = graphDataPointer.graphData.dataInfo.length;
                            exportStartTimeTicks = graphDataPointer.graphData.dataInfo.startTimeUTCTicks;
                            break;

                        case ExportPeriodtypes.visibleData:

                            exportDataStartIndex = 0;
                            exportDataLength = graphDataPointer.graphData.dataInfo.length;
                            exportStartTimeTicks = graphDataPointer.graphData.dataInfo.startTimeUTCTicks;

                            long exportEndIndex;
                            // Visible indices are inclusive, so indices 10 to 19 give a length of
                            // 10 and a start time of start plus 10 samples.
                            dataGraph.GetGraphVisibleTimeSpanDataIndex(dataGraph.GetCurrentGraph(), out exportDataStartIndex, out exportEndIndex);
                            exportDataLength = exportEndIndex - exportDataStartIndex +1; // get end point as well
                            exportStartTimeTicks = exportStartTimeTicks + (exportDataStartIndex * graphDataPointer.graphData.dataInfo.sampleTimeTicks);

                            // we need to adjust for points going over the start and end of graph
                            if (dataGraph.GetGraphSize().visibleTimeMin >= exportStartTimeTicks)
                            {
                                exportStartTimeTicks += graphDataPointer.graphData.dataInfo.sampleTimeTicks;
                                exportDataStartIndex += 1;
                                exportDataLength -= 1;
                            }
                            break;

                        case ExportPeriodtypes.userDefinedData:
                        default:
                            exportDataStartIndex = 0;
                            exportDataLength = graphDataPointer.graphData.dataInfo.length;
                            exportStartTimeTicks = graphDataPointer.graphData.dataInfo.startTimeUTCTicks;
                            break;
                    }
                }
            }

            return exportGood;
        }

        /// <summary>
        /// Writes the current graph to the temporary folder in the chosen text format, named after
        /// the graph title, and opens the written file with Process.Start, which uses the shell's
        /// default program. GCR file export is not offered here.
        /// </summary>
        public void OpenExportCurrentGraph()
        {
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                NorveTorData graphDataPointer = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                long exportDataStartIndex;
                long exportDataLength;
                long exportStartTimeTicks;
                ExportGraphDataType exportType;
                bool dataExportGood;

                if (graphDataPointer != null)
                {
                    dataExportGood = GetExportDataPeriod(graphDataPointer, false, out exportDataStartIndex, out exportDataLength, out exportStartTimeTicks, out exportType);
                    if (dataExportGood == true)
                    {
                        // Both arrays hold exportDataLength entries, filled in order from
                        // exportDataStartIndex.
                        float[] exportValues = new float[exportDataLength];
                        ushort[] exportFlags = new ushort[exportDataLength];

                        for (int count = 0; count < exportValues.Length; count++)
                        {
                            NorveTorData.graphDataValue exportValue = graphDataPointer.GetGraphDataValue(exportDataStartIndex + count);
                            exportValues[count] = exportValue.yValue;
                            exportFlags[count] = exportValue.dataFlag;
                        }
                        ExportData expData = new ExportData();
                        string filename = ConfigurationStore.Configuration.GetInstance().GetConfiguration().TempInfo.tempFilePath;
                        // CreateDirectory does nothing when the folder already exists, so the
                        // temporary path can be used every time.
                        Directory.CreateDirectory(filename);
                        filename += "\\";
                        switch (exportType)
                        {
                            case ExportGraphDataType.ASCIILMARS:
                                filename += graphDataPointer.graphData.graphTitle;
                                filename += ".txt";
                                expData.ExportAsciiLmarsData(filename, exportValues, exportFlags,
                                    exportStartTimeTicks, 0, exportValues.Length,
                                    graphDataPointer.graphData.dataInfo.sampleTimeTicks);
                                break;
                            case ExportGraphDataType.CSV:
                                filename += graphDataPointer.graphData.graphTitle;
                                filename += ".csv";
                                expData.ExportCSVData(filename, exportValues, exportFlags,
                                    exportStartTimeTicks, 0, exportValues.Length,
                                    graphDataPointer.graphData.dataInfo.sampleTimeTicks);
                                break;
                            case ExportGraphDataType.WESNET:
                                filename += graphDataPointer.graphData.graphTitle;
                                filename += ".wes";
                                expData.ExportWesnetData(filename, exportValues,
                                                     exportStartTimeTicks, 0, exportValues.Length,
                                                     graphDataPointer.graphData.dataInfo.sampleTimeTicks,
                                                     graphDataPointer.graphData.dataCalibration.sensorTypeCode,
                                                     graphDataPointer.graphData.reportConfig.hardwareChannel);
                                break;
                        }
                        System.Diagnostics.Process.Start(filename);
                    }
                }
            }
        }

        /// <summary>
        /// Exports the current graph either as a new GCR user file in a location the user picks, or
        /// to a text, CSV or Wesnet file chosen in a save dialog. The default file name and folder
        /// come from the location configuration and the export paths in the global configuration.
        /// </summary>
        public void ExportCurrentGraph()
        {
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                NorveTorData graphDataPointer = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                long exportDataStartIndex;
                long exportDataLength;
                long exportStartTimeTicks;
                ExportGraphDataType exportType;
                bool dataExportGood;

                if (graphDataPointer != null)
                {
                    dataExportGood = GetExportDataPeriod(graphDataPointer, true, out exportDataStartIndex, out exportDataLength, out exportStartTimeTicks, out exportType);
                    if (dataExportGood == true)
                    {
                        string exportLocation = graphDataPointer.graphData.locationName;
                        // The default name is the location name cut to 8 characters, with spaces,
                        // '*' and '?' replaced by '_'. "North Site?" becomes "North_Si".
                        if (exportLocation.Length > 8)
                        {
                            exportLocation = exportLocation.Remove(8);
                        }
                        exportLocation = exportLocation.Replace(' ', '_');
                        exportLocation = exportLocation.Replace('*', '_');
                        exportLocation = exportLocation.Replace('?', '_');

                        // clear the values so we do not end up with unassigned values
                        string locationName;
                        string filter = "";
                        string filterExt = "";
                        string initialFolder = "";

                        // Only a return of 2 loads the location configuration. The configured
                        // export name for the graph's file number, when not empty, replaces the
                        // default name. GCR files use no default name.
                        if (gcrdatabase.GCRDatabase.CreateLoggerFolder(ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database1.databasePath, graphDataPointer.graphData.locationName, out locationName) == 2)
                        {
                            LocationConfiguration locationConfig = new LocationConfiguration(graphDataPointer.graphData.locationName, locationName);
                            locationConfig.LoadLocationConfiguration();
                            switch (exportType)
                            {
                                case ExportGraphDataType.GCRDATAFILE:
                                    exportLocation = "";
                                    break;

                                case ExportGraphDataType.PIT:
                                    {
                                        string silophonPath = ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database1.databasePath;
                                        silophonPath += "\\SiloExport";

                                        filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";
                                        filterExt = ".xml";
                                        initialFolder = silophonPath;
                                    }
                                    break;
                                case ExportGraphDataType.ASCIILMARS:
                                    if (locationConfig.Lmars[graphDataPointer.graphData.fileNumber].ExportFileFilename.Length > 0)
                                    {
                                        exportLocation = locationConfig.Lmars[graphDataPointer.graphData.fileNumber].ExportFileFilename;
                                    }
                                    filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
                                    filterExt = ".txt";
                                    initialFolder = ConfigurationStore.Configuration.GetInstance().GetConfiguration().Export.LmarsExportPath;
                                    break;

                                case ExportGraphDataType.CSV:
                                    if (locationConfig.Csv[graphDataPointer.graphData.fileNumber].ExportFileFilename.Length > 0)
                                    {
                                        exportLocation = locationConfig.Csv[graphDataPointer.graphData.fileNumber].ExportFileFilename;
                                    }
                                    filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
                                    filterExt = ".csv";
                                    initialFolder = ConfigurationStore.Configuration.GetInstance().GetConfiguration().Export.CsvExportPath;
                                    break;

                                case ExportGraphDataType.WESNET:
                                    if (locationConfig.Wesnet[graphDataPointer.graphData.fileNumber].ExportFileFilename.Length > 0)
                                    {
                                        exportLocation = locationConfig.Wesnet[graphDataPointer.graphData.fileNumber].ExportFileFilename;
                                    }
                                    filter = "Wesnet files (*.wes)|*.wes|All files (*.*)|*.*";
                                    filterExt = ".wes";
                                    initialFolder = ConfigurationStore.Configuration.GetInstance().GetConfiguration().Export.WesnetExportPath;
                                    break;
                            }
                        }

                        float[] exportValues = new float[exportDataLength];
                        ushort[] exportFlags = new ushort[exportDataLength];
                        
                        double lat = 0.0;
                        double lon = 0.0;

                        // copy the meter values over to the values array.
                        for (int count = 0; count < exportValues.Length; count++)
                        {
                            NorveTorData.graphDataValue exportValue = graphDataPointer.GetGraphDataValue(exportDataStartIndex + count);
                            exportValues[count] = exportValue.yValue;
                            exportFlags[count] = exportValue.dataFlag;
                        }

                        // Latitude and longitude are taken at the last exported index, and
                        // latLonValidData records whether that lookup succeeded.
                        bool latLonValidData = graphDataPointer.GetDataIndexLatLong(exportDataStartIndex + exportDataLength - 1, out lat, out lon);
                        ExportData expData = new ExportData();

						// GCR user-file export writes into a location the user picks rather than
						// through a save dialog. It needs CreateLoggerFolder to return a positive
						// value for that location.
						if (exportType == ExportGraphDataType.GCRDATAFILE)
						{
							ImageList imageList = new ImageList();
							parentForm.GetDatabaseTreeImageList(ref imageList);

							string databasePath = ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database1.databasePath;
							FormLocationSelect locationDlg = new FormLocationSelect(databasePath, ref imageList);
							if (locationDlg.ShowDialog() == DialogResult.OK)
							{
								if (gcrdatabase.GCRDatabase.CreateLoggerFolder(databasePath, locationDlg.selectedLocation, out locationName) > 0)
								{
									int[] exportStartTimeArraySensei = new int[6];
									byte loggingMethod;
									byte loggingValue;
									// The sample period is passed in seconds as a double and split
									// into the two bytes used in the file name.
									gcrdatabase.GCRDatabase.ConvertLoggingRateToModeAndValue((double)graphDataPointer.graphData.dataInfo.sampleTimeTicks / (double)TimeCoversions.tickSecond, out loggingMethod, out loggingValue);
									TimeCoversions.TicksToTimeArraySMHDMY(exportStartTimeTicks, exportStartTimeArraySensei);

									// The name is the folder, then time-array fields 5 down to 0
									// as two digits each (field 5 taken modulo 100), file number
									// plus one, "_03_", sensor code, "00", hardware channel,
									// logging method, logging value, "_", the location and ".usr".
									// File number 0 gives "01".
									string filename = locationName;
									filename += "\\";
									exportStartTimeArraySensei[5] %= 100;

									filename += exportStartTimeArraySensei[5].ToString("00");
									filename += exportStartTimeArraySensei[4].ToString("00");
									filename += exportStartTimeArraySensei[3].ToString("00");
									filename += exportStartTimeArraySensei[2].ToString("00");
									filename += exportStartTimeArraySensei[1].ToString("00");
									filename += exportStartTimeArraySensei[0].ToString("00");
									filename += (graphDataPointer.graphData.fileNumber + 1).ToString("00");
									filename += "_03_";
									filename += graphDataPointer.graphData.dataCalibration.sensorTypeCode.ToString("00");
									filename += "00";
									filename += graphDataPointer.graphData.reportConfig.hardwareChannel.ToString("00");
									filename += loggingMethod.ToString("00");
									filename += loggingValue.ToString("00");
									filename += "_";
									filename += locationDlg.selectedLocation;
									filename += ".usr";

									if (expData.ExportXMLDataType(filename, locationDlg.selectedLocation, exportValues, exportFlags, "", exportStartTimeTicks, 0, exportValues.Length,
										graphDataPointer.graphData.dataInfo.sampleTimeTicks,
										graphDataPointer.graphData.dataCalibration.sensorTypeCode,
										graphDataPointer.graphData.dataCalibration.sensorName,
										graphDataPointer.graphData.reportConfig.hardwareChannel,
                                        latLonValidData, lat, lon) == true)
									{
										// refresh the parents database tree
										parentForm.TabPageDatabase1.RefreshDatabaseTree();
									}
								}
							}
						}
						else
						{
							// The save dialog opens at initialFolder\exportLocation plus the
							// extension. The chosen file is written by the matching exporter.
							Directory.CreateDirectory(initialFolder);
							SaveFileDialog saveFileDialog1 = new SaveFileDialog();
							saveFileDialog1.Filter = filter;
							saveFileDialog1.FilterIndex = 1;
							saveFileDialog1.FileName = initialFolder;
							saveFileDialog1.FileName += "\\";
							saveFileDialog1.FileName += exportLocation;
							saveFileDialog1.FileName += filterExt;

							if (saveFileDialog1.ShowDialog() == DialogResult.OK)
							{
								switch (exportType)
								{
									case ExportGraphDataType.ASCIILMARS:
										expData.ExportAsciiLmarsData(saveFileDialog1.FileName, exportValues, exportFlags,
																 exportStartTimeTicks, 0, exportValues.Length,
																 graphDataPointer.graphData.dataInfo.sampleTimeTicks);
										break;
									case ExportGraphDataType.CSV:
										expData.ExportCSVData(saveFileDialog1.FileName, exportValues, exportFlags,
																 exportStartTimeTicks, 0, exportValues.Length,
																 graphDataPointer.graphData.dataInfo.sampleTimeTicks);
										break;
									case ExportGraphDataType.WESNET:
										expData.ExportWesnetData(saveFileDialog1.FileName, exportValues,
															 exportStartTimeTicks, 0, exportValues.Length,
															 graphDataPointer.graphData.dataInfo.sampleTimeTicks,
															 graphDataPointer.graphData.dataCalibration.sensorTypeCode,
															 graphDataPointer.graphData.reportConfig.hardwareChannel);
										break;
								}
							}
						}
					}
                }
            }
        }

        /// <summary>
        /// Returns an empty string when no graph is current or its data is missing.
        /// </summary>
        public string GetCurrentGraphTitle()
        {
            string graphTitle = "";
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                NorveTorData graph = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if (graph != null)
                {
                    graphTitle = graph.graphData.graphTitle;
                }
            }
            return graphTitle;
        }

        public NorveTorData GetCurrentGraphData()
        {
            NorveTorData graphData = null;
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                graphData = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
            }
            return graphData;
        }

        /// <summary>
        /// The secondary graph is looked up only when a current graph exists. Otherwise null is
        /// returned.
        /// </summary>
        public NorveTorData GetSecondaryGraphData()
        {
            NorveTorData graphData = null;
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                graphData = dataGraph.GetGraphData(dataGraph.GetSecondaryGraph());
            }
            return graphData;
        }

        /// <summary>
        /// Both indices stay 0 when no graph is current.
        /// </summary>
        public void GetCurrentGraphVisibleDataIndex(out long startIndex, out long endIndex)
        {
            startIndex = 0;
            endIndex = 0;
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                dataGraph.GetGraphVisibleTimeSpanDataIndex(dataGraph.GetCurrentGraph(), out startIndex, out endIndex);
            }
        }

        /// <summary>
        /// Returns -1 when no graph is current or its data is missing.
        /// </summary>
        public long GetCurrentGraphSampleRateTicks()
        {
            long sampleRateTicks = -1;
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                NorveTorData graphData = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if (graphData != null)
                {
                    sampleRateTicks = graphData.graphData.dataInfo.sampleTimeTicks;
                }
            }
            return sampleRateTicks;
        }

        /// <summary>
        /// Applies the new sample rate before the new start time. Then the statistics list, the
        /// grid, the Y-axis scaling and the graph are refreshed, in the same order used by the
        /// meter and calibration updates below.
        /// </summary>
        public void UpdateCurrentGraphTimes(long sampleRateTicks, long startTimeTicks)
        {
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                NorveTorData graphData = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if (graphData != null)
                {
                    graphData.AdjustSeriesDataSampleRate(sampleRateTicks);
                    graphData.AdjustSeriesDataStartTime(startTimeTicks);
                    UpdateGraphListStats();
                    UpdateDataGrid(dataGraph.GetCurrentGraph());
                    dataGraph.UpdateYaxisScaling();
                    dataGraph.NewGraphData(dataGraph.GetCurrentGraph());
                }
            }
        }

        /// <summary>
        /// Adjusts the current graph's meter reading and then runs the same refresh sequence.
        /// </summary>
        public void UpdateCurrentMeterRead(long meterPulses, long meterTimeTicks)
        {
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                NorveTorData graphData = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if (graphData != null)
                {
                    graphData.AdjustMeterReading(meterPulses, meterTimeTicks);
                    UpdateGraphListStats();
                    UpdateDataGrid(dataGraph.GetCurrentGraph());
                    dataGraph.UpdateYaxisScaling();
                    dataGraph.NewGraphData(dataGraph.GetCurrentGraph());
                }
            }
        }

        /// <summary>
        /// Recalibrates digital data by units per pulse and offset, then refreshes list, grid, axis
        /// and graph.
        /// </summary>
        public void UpdateCurrentDigitalCalibration(int sensorCode, string sensorName, double unitsPulse, double offset)
        {
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                NorveTorData graphData = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if (graphData != null)
                {
                    graphData.AdjustDigitalDataCalibration(sensorCode, sensorName, unitsPulse, offset);
                    UpdateGraphListStats();
                    UpdateDataGrid(dataGraph.GetCurrentGraph());
                    dataGraph.UpdateYaxisScaling();
                    dataGraph.NewGraphData(dataGraph.GetCurrentGraph());
                }
            }
        }

        /// <summary>
        /// Recalibrates analogue data from a calibration point and offset, then runs the same
        /// refresh sequence.
        /// </summary>
        public void UpdateCurrentAnalogueCalibration(int sensorCode, string sensorName, int calX, int calY, double offset)
        {
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                NorveTorData graphData = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if (graphData != null)
                {
                    graphData.AdjustAnalogueDataCalibration(sensorCode, sensorName, calX, calY, offset);
                    UpdateGraphListStats();
                    UpdateDataGrid(dataGraph.GetCurrentGraph());
                    dataGraph.UpdateYaxisScaling();
                    dataGraph.NewGraphData(dataGraph.GetCurrentGraph());
                }
            }
        }

        /// <summary>
        /// Recalibrates 4-20 mA data by mapping the raw low and high readings onto the unit low and
        /// high values, then runs the same refresh sequence.
        /// </summary>
        public void UpdateCurrent420mACalibration(int sensorCode, string sensorName, double unitHigh, double unitLow, int rawHigh, int rawLow)
        {
            if (dataGraph.GetCurrentGraph() >= 0)
            {
                NorveTorData graphData = dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
                if (graphData != null)
                {
                    graphData.Adjust420mADataCalibration(sensorCode, sensorName, unitHigh, unitLow, rawHigh, rawLow);
                    UpdateGraphListStats();
                    UpdateDataGrid(dataGraph.GetCurrentGraph());
                    dataGraph.UpdateYaxisScaling();
                    dataGraph.NewGraphData(dataGraph.GetCurrentGraph());
                }
            }
        }

        /// <summary>
        /// Prints one page. The header and footer come from the configured left, centre and right
        /// images, the statistics table sits just above the footer, and the graph fills the rest.
        /// With margins at top 100 and height 900 and a 50 pixel footer, a 120 pixel table starts
        /// at 100 + 850 - 120 - 5 = 825. The graph then gets a bottom reserve of 50 + 130 = 180.
        /// </summary>
        public void documentPrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            printingHeadersFooters.printHeaderStruct printingDataStruct = new printingHeadersFooters.printHeaderStruct();
            bool leftEnable;
            string leftPath;
            int leftPercentage;

            ConfigurationStore.Configuration.GetInstance().GetPrintingHeaderImageLeft(out leftEnable, out leftPath, out leftPercentage);

            printingDataStruct.headerImageFileLeftEnable = leftEnable;
            printingDataStruct.headerImageFileLeft = leftPath;
            printingDataStruct.headerImageFileLeftScalingPercentage = leftPercentage;

            bool centreEnable = false;
            string centrePath = null;
            int centrePercentage = 0;
            ConfigurationStore.Configuration.GetInstance().GetPrintingHeaderImageCenter(out centreEnable, out centrePath, out centrePercentage);

            printingDataStruct.headerImageFileCenterEnable = centreEnable;
            printingDataStruct.headerImageFileCenter = centrePath;
            printingDataStruct.headerImageFileCenterScalingPercentage = centrePercentage;

            bool rightEnable = false;
            string rightPath = null;
            int rightPercentage = 0;
            ConfigurationStore.Configuration.GetInstance().GetPrintingHeaderImageRight(out rightEnable, out rightPath, out rightPercentage);

            printingDataStruct.headerImageFileRightEnable = rightEnable;
            printingDataStruct.headerImageFileRight = rightPath;
            printingDataStruct.headerImageFileRightScalingPercentage = rightPercentage;

            printingHeadersFooters.PrintingHeadersFooters printing  = new printingHeadersFooters.PrintingHeadersFooters(printingDataStruct);

            int headerHeight = printing.PrintHeaderAndTitle(e.Graphics, e.MarginBounds, 0, 0, "");
            
            int footerHeight = printing.GetFooterHeight();

            Rectangle footerRect = e.MarginBounds;
            // The footer is printed in the margin area shortened by its own height.
            footerRect.Height -= footerHeight;
            printing.PrintFooter(e.Graphics, footerRect, 0, 0);
            int listTableHeight = listViewEx1.GetTablePrintHeight(e.Graphics);

            listViewEx1.PrintTableRows(e.Graphics, 0, listViewEx1.Items.Count - 1, footerRect, (footerRect.Top + (footerRect.Height - listTableHeight) - 5));
            // 10 pixels are added around the table before its height is added to the area the
            // graph must leave free.
            listTableHeight += 10;

            // change the footer height to include the list data
            footerHeight += listTableHeight;

            dataGraph.documentPrintPage(sender, e, headerHeight, footerHeight);
        }

        public bool LoadSLIDataFile( string filename )
		{
            // SLI files use a fixed localized title and location name and have no database path,
            // so no report levels are loaded for them.
            return LoadImportFile(filename, ImportFileType.SLI, "", "", "");
		}

        public bool LoadGCRUserFile(string title, string filename, string databasePath, string location)
        {
            return LoadImportFile(filename, ImportFileType.GCRUSERFile, title, databasePath, location);
        }

        /// <summary>
        /// Imports an SLI or GCR user file as one graph per distinct sample rate. Graphs already
        /// loaded from the same file are removed first. Each pass of the do-while picks the
        /// smallest positive logging rate, builds a graph from every block at that rate, and
        /// negates their rates so later passes skip them. Rates 1, 1 and 60 give a two-block graph,
        /// then a one-block graph, then an empty pass that ends the loop.
        /// </summary>
        private bool LoadImportFile(string filename, ImportFileType fileType, string title, string databasePath, string location)
        {
            ListViewItem lvi1;
            NorveTorData graphDataPointer;
            int graphNumber;

            for (int tp = listViewEx1.Items.Count - 1; tp >= 0; tp--)
            {
                lvi1 = listViewEx1.Items[tp];
                if (lvi1.Tag != null)
                {
                    graphNumber = (int)lvi1.Tag;
                    graphDataPointer = dataGraph.GetGraphData(graphNumber);
                    if (graphDataPointer != null)
                    {
                        if (graphDataPointer.graphData.filename == filename)
                        {
                            dataGraph.SetCurrentGraph(graphNumber);
                            dataGraph.RemoveCurrentGraph();
                        }
                    }
                }
            }

            gcrDataFileInfo[] sliData = null;

            Units.unitStruct unitMultiplyStruct = new Units.unitStruct();
            // This default unit is for sensor type 0 and is replaced by each matching block's unit
            // below.
            Units.GetInstance().GetDefaultUnit(ConfigurationStore.Configuration.GetInstance().GetConfiguration().Units.unitsBaseType, 0, out unitMultiplyStruct);

            string gData = "";
            string lData = "";
            bool readOK;
            // Both readers fill the same block array. Only the title and location text differ
            // between the two file types.
            switch (fileType)
            {
                case ImportFileType.SLI:
                    readOK = GCRDatabase.ReadSLIDataFile(filename, out sliData, true);
                    gData = Words.GetText((int)textIndex.SLIImportData);
                    lData = Words.GetText((int)textIndex.SLIImportData);
                    break;

                case ImportFileType.GCRUSERFile:
                    readOK = GCRDatabase.ReadGCRUserDataFile(filename, out sliData, true);
                    gData = title;
                    lData = title;
                    break;

                default:
                    readOK = false;
                    break;
            }

            if (readOK == true)
            {
                if (sliData.Length > 0)
                {
                    int numSameRecordingDatas;
                    do
                    {
                        // create a graph entry for the zg file
                        NorveTorData graph = new NorveTorData(NorveTorData.GraphDataType.TimeSeries, "");
                        graph.graphData.filename = filename;
                        graph.graphData.graphTitle = gData;
                        graph.graphData.locationName = lData;
                        graph.graphData.dataInfo.length = 0;

                        long minSampleRateNanoSeconds = 0;

                        long startTimeTicks = 0;
                        long endTimeTicks = 0;

                        long maxeTimeTicks = 0;
                        int maxBlockIndex = 0;

                        numSameRecordingDatas = 0;
                        long sliTimeTicks;

                        for (int tp = 0; tp < sliData.Length; tp++)
                        {
                            if (sliData[tp].loggingRate > 0.0d)
                            {
                                // dataStartTime indices 5 to 0 supply year, month, day, hour,
                                // minute and second. ToFileTimeUtc gives 100-nanosecond ticks
                                // since 1601, to which the block's millisecond offset is added as
                                // tickSecond × ms / 1000.
                                DateTime temp = new DateTime(sliData[tp].dataStartTime[5], sliData[tp].dataStartTime[4], sliData[tp].dataStartTime[3],
                                        sliData[tp].dataStartTime[2], sliData[tp].dataStartTime[1], sliData[tp].dataStartTime[0], DateTimeKind.Utc);
                                sliTimeTicks = temp.ToFileTimeUtc();

                                long startMiliseconds = TimeCoversions.tickSecond;
                                startMiliseconds *= sliData[tp].dataStartTimeMillisecondsOffset;
                                startMiliseconds /= 1000;
                                sliTimeTicks += startMiliseconds;

                                // Sample period in ticks is the logging rate in seconds times
                                // tickSecond.
                                minSampleRateNanoSeconds = (long)(sliData[tp].loggingRate * TimeCoversions.tickSecond);
                                // A smaller rate restarts the count at 1 and an equal rate adds to
                                // it. For blocks at the current smallest rate, the earliest start
                                // is kept, along with the latest start and that block's index.
                                if ((minSampleRateNanoSeconds < maxeTimeTicks || numSameRecordingDatas == 0))
                                {
                                    maxeTimeTicks = minSampleRateNanoSeconds;
                                    numSameRecordingDatas = 1;
                                }
                                else if (minSampleRateNanoSeconds == maxeTimeTicks)
                                {
                                    numSameRecordingDatas++;
                                }
                                if (minSampleRateNanoSeconds == maxeTimeTicks)
                                {
                                    if (numSameRecordingDatas == 1)
                                    {
                                        startTimeTicks = sliTimeTicks;
                                        endTimeTicks = sliTimeTicks;
                                        maxBlockIndex = tp;
                                    }
                                    else
                                    {
                                        if (sliTimeTicks < startTimeTicks)
                                        {
                                            startTimeTicks = sliTimeTicks;
                                        }
                                        if (sliTimeTicks > endTimeTicks)
                                        {
                                            endTimeTicks = sliTimeTicks;
                                            maxBlockIndex = tp;
                                        }
                                    }
                                }
                            }
                        }

                        // Length covers from the earliest block start to the end of the
                        // latest-starting block. With a 10-tick period, earliest start 0 and
                        // latest start 500 with 20 points, the length is (500 + 200 - 0) / 10 =
                        // 70.
                        if (numSameRecordingDatas > 0)
                        {
                            graph.graphData.dataBlocks = new NorveTorData.graphDataBlock[numSameRecordingDatas];

                            long dataEndIndex = endTimeTicks;
                            dataEndIndex += (sliData[maxBlockIndex].dataLength * maxeTimeTicks);
                            graph.graphData.dataInfo.length = dataEndIndex - startTimeTicks;
                            graph.graphData.dataInfo.length /= maxeTimeTicks;

                            graph.graphData.dataInfo.sampleTimeTicks = maxeTimeTicks;
                            graph.graphData.dataInfo.startTimeUTCTicks = startTimeTicks;
                            // Both the graph start and each block start below are moved one sample
                            // later, so block indices relative to the start are unchanged.
                            graph.graphData.dataInfo.startTimeUTCTicks += graph.graphData.dataInfo.sampleTimeTicks;
                            graph.graphData.dataInfo.graphEndTimeUTCTicks = dataEndIndex;

                            int searchCount = 0;

                            for (int tp = 0; tp < sliData.Length; tp++)
                            {
                                // These two assignments run for every block, so the graph-level
                                // position ends as the last block's in the file.
                                graph.graphData.latitude = sliData[tp].latitude;
                                graph.graphData.longitude = sliData[tp].longitude;

                                minSampleRateNanoSeconds = (long)(sliData[tp].loggingRate * TimeCoversions.tickSecond);
                                if (minSampleRateNanoSeconds == graph.graphData.dataInfo.sampleTimeTicks)
                                {
                                    DateTime temp1 = new DateTime(sliData[tp].dataStartTime[5], sliData[tp].dataStartTime[4], sliData[tp].dataStartTime[3],
                                            sliData[tp].dataStartTime[2], sliData[tp].dataStartTime[1], sliData[tp].dataStartTime[0], DateTimeKind.Utc);
                                    sliTimeTicks = temp1.ToFileTimeUtc();

                                    sliTimeTicks += graph.graphData.dataInfo.sampleTimeTicks;

                                    long miliseconds = TimeCoversions.tickSecond;
                                    miliseconds *= sliData[tp].dataStartTimeMillisecondsOffset;
                                    miliseconds /= 1000;
                                    sliTimeTicks += miliseconds;

                                    graph.graphData.dataBlocks[searchCount].latitude = graph.graphData.latitude;
                                    graph.graphData.dataBlocks[searchCount].longitude = graph.graphData.longitude;

                                    // Block start index is its tick offset from the graph start
                                    // divided by the sample period.
                                    graph.graphData.dataBlocks[searchCount].dataStartIndex = sliTimeTicks;
                                    graph.graphData.dataBlocks[searchCount].dataStartIndex -= graph.graphData.dataInfo.startTimeUTCTicks;
                                    graph.graphData.dataBlocks[searchCount].dataStartIndex /= graph.graphData.dataInfo.sampleTimeTicks;

                                    graph.graphData.dataBlocks[searchCount].data = new NorveTorData.graphDataValue[sliData[tp].dataLength];

                                    // Only raw values and zero flags are stored here. yValue is
                                    // not set in this loop, which is left to CreateUnitData.
                                    for (int dataCount = 0; dataCount < (int)sliData[tp].dataLength; dataCount++)
                                    {
                                        graph.graphData.dataBlocks[searchCount].data[dataCount].yRawValue = (float)sliData[tp].data[dataCount];
                                        graph.graphData.dataBlocks[searchCount].data[dataCount].dataFlag = 0;
                                    }

                                    // Both sensor types default to code -1 and "Unknown". The scan
                                    // takes the last matching entry for the unit code and for the
                                    // user code.
                                    Units.sensorTypeStruct unitSensorType;
                                    unitSensorType.sensorTypeCode = -1;
                                    unitSensorType.sensorTypeName = "Unknown";

                                    Units.sensorTypeStruct userSensorType;
                                    userSensorType.sensorTypeCode = -1;
                                    userSensorType.sensorTypeName = "Unknown";

                                    Units.sensorTypeStruct sensorTypeStruct = new Units.sensorTypeStruct();
                                    int sensorTypeCount = Units.GetInstance().GetSensorTypeCount();
                                    for (int count = 0; count < sensorTypeCount; count++)
                                    {
                                        Units.GetInstance().GetSensorType(count, out sensorTypeStruct);
                                        if (sensorTypeStruct.sensorTypeCode == sliData[tp].unitSensorCode)
                                        {
                                            unitSensorType = sensorTypeStruct;
                                        }

                                        if (sensorTypeStruct.sensorTypeCode == sliData[tp].userUnitSensorCode)
                                        {
                                            userSensorType = sensorTypeStruct;
                                        }
                                    }

                                    Units.GetInstance().GetDefaultUnit(ConfigurationStore.Configuration.GetInstance().GetConfiguration().Units.unitsBaseType, unitSensorType.sensorTypeCode, out unitMultiplyStruct);

                                    // Pressure channels use analogue calibration and 4-20 mA
                                    // channels use ma420. Digital and any other channel type use
                                    // digital calibration.
                                    switch (sliData[tp].hardwareChannelType)
                                    {
                                        case HardwareChannelType.Pressure:
                                            graph.graphData.dataCalibration.calMode = NorveTorData.GraphCalibrationType.analogue;
                                            break;
                                        case HardwareChannelType.mA420:
                                            graph.graphData.dataCalibration.calMode = NorveTorData.GraphCalibrationType.ma420;
                                            break;
                                        case HardwareChannelType.Digital:
                                        default:
                                            graph.graphData.dataCalibration.calMode = NorveTorData.GraphCalibrationType.digital;
                                            break;
                                    }

                                    graph.graphData.dataCalibration.loggerCalX = sliData[tp].loggerCalX;
                                    graph.graphData.dataCalibration.loggerCalY = sliData[tp].loggerCalY;
                                    graph.graphData.dataCalibration.analogueCalibrationPointCount = sliData[tp].analogueCalibrationPointCount;
                                    graph.graphData.dataCalibration.analogueCalibrationFSD = sliData[tp].analogueCalibrationFSD;
                                    graph.graphData.dataCalibration.analogueCalibrationShiftValue = sliData[tp].analogueCalibrationShiftValue;
                                    graph.graphData.dataCalibration.analogueCalibrationX0 = sliData[tp].analogueCalibrationX[0];
                                    graph.graphData.dataCalibration.analogueCalibrationX1 = sliData[tp].analogueCalibrationX[1];
                                    graph.graphData.dataCalibration.analogueCalibrationX2 = sliData[tp].analogueCalibrationX[2];
                                    graph.graphData.dataCalibration.analogueCalibrationX3 = sliData[tp].analogueCalibrationX[3];
                                    graph.graphData.dataCalibration.analogueCalibrationX4 = sliData[tp].analogueCalibrationX[4];
                                    graph.graphData.dataCalibration.analogueCalibrationY0 = sliData[tp].analogueCalibrationY[0];
                                    graph.graphData.dataCalibration.analogueCalibrationY1 = sliData[tp].analogueCalibrationY[1];
                                    graph.graphData.dataCalibration.analogueCalibrationY2 = sliData[tp].analogueCalibrationY[2];
                                    graph.graphData.dataCalibration.analogueCalibrationY3 = sliData[tp].analogueCalibrationY[3];
                                    graph.graphData.dataCalibration.analogueCalibrationY4 = sliData[tp].analogueCalibrationY[4];

                                    // The live calibration uses the user sensor type, while the
                                    // backup uses the unit sensor type. Only digital calibration
                                    // copies the per-pulse value and offset from the file. Other
                                    // modes keep 1000 and 0.
                                    graph.graphData.dataCalibration.sensorTypeCode = userSensorType.sensorTypeCode;
                                    graph.graphData.dataCalibration.sensorName = userSensorType.sensorTypeName;
                                    graph.graphData.dataCalibration.transducerDigitalUnitsPulseThousandths = 1000;
                                    graph.graphData.dataCalibration.transducerOffsetThousandths = 0;
                                    if (graph.graphData.dataCalibration.calMode == NorveTorData.GraphCalibrationType.digital)
                                    {
                                        graph.graphData.dataCalibration.transducerDigitalUnitsPulseThousandths = sliData[tp].userTransducer.digitalUnitsPulseThousandths;
                                        graph.graphData.dataCalibration.transducerOffsetThousandths = sliData[tp].userTransducer.offsetThousandths;
                                    }
                                    graph.graphData.dataCalibration.transducerAnalogX = sliData[tp].userTransducer.analogX;
                                    graph.graphData.dataCalibration.transducerAnalogY = sliData[tp].userTransducer.analogY;
                                    graph.graphData.dataCalibration.transducermAmVEngUnitsValueLowThousandths = sliData[tp].userTransducer.mAmVEngUnitsValueLowThousandths;
                                    graph.graphData.dataCalibration.transducermAmVEngUnitsValueHighThousandths = sliData[tp].userTransducer.mAmVEngUnitsValueHighThousandths;
                                    graph.graphData.dataCalibration.transducermAmVEngUnits = sliData[tp].userTransducer.mAmVEngUnits;
                                    graph.graphData.dataCalibration.transducermAmVRawValueLow = sliData[tp].userTransducer.mAmVRawValueLow;
                                    graph.graphData.dataCalibration.transducermAmVRawValueHigh = sliData[tp].userTransducer.mAmVRawValueHigh;


                                    graph.graphData.dataCalibrationBackup = graph.graphData.dataCalibration;
                                    graph.graphData.dataCalibrationBackup.sensorTypeCode = unitSensorType.sensorTypeCode;
                                    graph.graphData.dataCalibrationBackup.sensorName = unitSensorType.sensorTypeName;
                                    graph.graphData.dataCalibrationBackup.transducerDigitalUnitsPulseThousandths = 1000;
                                    graph.graphData.dataCalibrationBackup.transducerOffsetThousandths = 0;
                                    if (graph.graphData.dataCalibrationBackup.calMode == NorveTorData.GraphCalibrationType.digital)
                                    {
                                        graph.graphData.dataCalibrationBackup.transducerDigitalUnitsPulseThousandths = sliData[tp].userTransducer.digitalUnitsPulseThousandths;
                                        graph.graphData.dataCalibrationBackup.transducerOffsetThousandths = sliData[tp].userTransducer.offsetThousandths;
                                    }
                                    graph.graphData.dataCalibrationBackup.transducerAnalogX = sliData[tp].userTransducer.analogX;
                                    graph.graphData.dataCalibrationBackup.transducerAnalogY = sliData[tp].userTransducer.analogY;
                                    graph.graphData.dataCalibrationBackup.transducermAmVEngUnitsValueLowThousandths = sliData[tp].userTransducer.mAmVEngUnitsValueLowThousandths;
                                    graph.graphData.dataCalibrationBackup.transducermAmVEngUnitsValueHighThousandths = sliData[tp].userTransducer.mAmVEngUnitsValueHighThousandths;
                                    graph.graphData.dataCalibrationBackup.transducermAmVEngUnits = sliData[tp].userTransducer.mAmVEngUnits;
                                    graph.graphData.dataCalibrationBackup.transducermAmVRawValueLow = sliData[tp].userTransducer.mAmVRawValueLow;
                                    graph.graphData.dataCalibrationBackup.transducermAmVRawValueHigh = sliData[tp].userTransducer.mAmVRawValueHigh;
                                    graph.graphData.dataCalibrationBackupInitialised = true;

                                    // Negating the rate marks this block as used. The first loop
                                    // only counts rates above zero, so the next pass picks a
                                    // different rate.
                                    sliData[tp].loggingRate = -sliData[tp].loggingRate;
                                    searchCount++;
                                }
                            }

                            // Units come from the default unit of the last matching block's sensor
                            // type.
                            graph.CreateUnitData(unitMultiplyStruct);

                            int graphNumber1;

                            {   // load location and channel configuration data into normal report fields

                                // Report levels are loaded only for GCR user files, using the
                                // channel of the file's first block.
                                if (fileType == ImportFileType.GCRUSERFile)
                                {
                                    LoadGraphDataReportLevels(databasePath, location, sliData[0].hardwareChannel, ref graph.graphData);
                                }
                            }
                            parentForm.SetGraphLineTypeDefaults(graph);

                            dataGraph.AddGraphData(graph, out graphNumber1);
                            dataGraph.NewGraphData(graphNumber1);
                            dataGraph.CurrentGraphChanged(graphNumber1);
                            ListViewAddGraphItem(graphNumber1);
                        } // if( numSameRecordingDatas > 0
                    } while (numSameRecordingDatas > 0);
                } // if( sliData.Length > 0 )
            } // if( readOK == true )
			return readOK;
		}

        /// <summary>
        /// Derived graphs get unit data from their own settings, with no unit argument, and then go
        /// through the same add sequence as loaded graphs.
        /// </summary>
        public void AddDerivedGraphData(ref NorveTorData graphData)
        {
            if (graphData != null)
            {
                graphData.CreateUnitData();
                parentForm.SetGraphLineTypeDefaults(graphData);
                int graphNumber;
                dataGraph.AddGraphData(graphData, out graphNumber);
                dataGraph.NewGraphData(graphNumber);
                dataGraph.CurrentGraphChanged(graphNumber);
                ListViewAddGraphItem(graphNumber);
            }
        }

        /// <summary>
        /// Applies one constant to the first length values of block 0 in place. Block 0 must
        /// therefore hold at least dataInfo.length values. Dividing by zero sets each value to 0.
        /// For example, multiply by 2.5 turns 4 into 10.
        /// </summary>
        public void DeriveGraphDataApplyConstant(ref NorveTorData graphData, float constant, DeriveGraphDataMode deriveMode)
        {
            if (graphData != null)
            {
                for (int count = 0; count < graphData.graphData.dataInfo.length; count++)
                {
                    switch (deriveMode)
                    {
                        case DeriveGraphDataMode.DeriveSubtract:
                            graphData.graphData.dataBlocks[0].data[count].yValue -= constant;
                            break;
                        case DeriveGraphDataMode.DeriveMultiply:
                            graphData.graphData.dataBlocks[0].data[count].yValue *= constant;
                            break;
                        case DeriveGraphDataMode.DeriveDivide:
                            if (constant != 0)
                            {
                                graphData.graphData.dataBlocks[0].data[count].yValue /= constant;
                            }
                            else
                            {
                                graphData.graphData.dataBlocks[0].data[count].yValue = 0.0f;
                            }
                            break;
                        case DeriveGraphDataMode.DeriveAdd:
                        default:
                            graphData.graphData.dataBlocks[0].data[count].yValue += constant;
                            break;
                    }
                }

            }
        }

        /// <summary>
        /// Combines two graphs point by point over their common time span. Both must have the same
        /// data type and sample period and their time ranges must overlap, or graphData stays null.
        /// A null data2 gives a plain derived copy of data1, and a null data1 gives null.
        /// </summary>
        public void DeriveGraphDataCombine(out NorveTorData graphData, ref NorveTorData data1, ref NorveTorData data2, DeriveGraphDataMode deriveMode)
        {
            graphData = null;

            if (data1 !=null)
            {
                if (data2 != null)
                {
                    // check that the type, sample rate and time domain are correct for arithmetic
                    if (data1.graphData.dataType == data2.graphData.dataType)
                    {
                        if (data1.graphData.dataInfo.sampleTimeTicks == data2.graphData.dataInfo.sampleTimeTicks)
                        {
                            if (((data1.graphData.dataInfo.startTimeUTCTicks < data2.graphData.dataInfo.startTimeUTCTicks) &&
                                ((data1.graphData.dataInfo.graphEndTimeUTCTicks <= data2.graphData.dataInfo.graphEndTimeUTCTicks) &&
                                (data1.graphData.dataInfo.graphEndTimeUTCTicks >= data2.graphData.dataInfo.startTimeUTCTicks))) ||

                                ((data1.graphData.dataInfo.startTimeUTCTicks <= data2.graphData.dataInfo.startTimeUTCTicks) &&
                                (data1.graphData.dataInfo.graphEndTimeUTCTicks >= data2.graphData.dataInfo.graphEndTimeUTCTicks)) ||

                                ((data1.graphData.dataInfo.startTimeUTCTicks >= data2.graphData.dataInfo.startTimeUTCTicks) &&
                                (data1.graphData.dataInfo.graphEndTimeUTCTicks <= data2.graphData.dataInfo.graphEndTimeUTCTicks)) ||

                                ((data1.graphData.dataInfo.startTimeUTCTicks >= data2.graphData.dataInfo.startTimeUTCTicks) &&
                                (data1.graphData.dataInfo.graphEndTimeUTCTicks >= data2.graphData.dataInfo.graphEndTimeUTCTicks) &&
                                (data1.graphData.dataInfo.startTimeUTCTicks <= data2.graphData.dataInfo.graphEndTimeUTCTicks)))
                            {
                                // create a graph entry for the zg file
                                graphData = new NorveTorData(NorveTorData.GraphDataType.TimeSeries, "");
                                // The result starts as a copy of data1 marked as derived. That
                                // source value is what makes ListViewAddGraphItem leave out the
                                // register column.
                                graphData.Copy(data1, true);
                                graphData.graphData.dataSource = NorveTorData.GraphDataSource.DerivedUnitData;

                                graphData.graphData.dataInfo.sampleTimeTicks = data1.graphData.dataInfo.sampleTimeTicks;
                                // The common span is the later of the two starts to the earlier of
                                // the two ends. Data1 from 0 to 1000 and data2 from 400 to 1500
                                // with a period of 10 give 400 to 1000, which is 60 points.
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

                                // These are each source's index at the common start. In the
                                // example data1 begins at 40 and data2 at 0.
                                long dataPosition = (graphData.graphData.dataInfo.startTimeUTCTicks - data1.graphData.dataInfo.startTimeUTCTicks) / graphData.graphData.dataInfo.sampleTimeTicks;
                                long dataPosition2 = (graphData.graphData.dataInfo.startTimeUTCTicks - data2.graphData.dataInfo.startTimeUTCTicks) / graphData.graphData.dataInfo.sampleTimeTicks;

                                graphData.graphData.dataBlocks = new NorveTorData.graphDataBlock[1];
                                graphData.graphData.dataBlocks[0].dataStartIndex = 0;
                                graphData.graphData.dataBlocks[0].data = new NorveTorData.graphDataValue[graphData.graphData.dataInfo.length];

                                // seems that adding these value are works, averaging does not work
                                for (long dataCount = 0; dataCount < graphData.graphData.dataInfo.length; dataCount++)
                                {
                                    graphData.graphData.dataBlocks[0].data[dataCount].yValue = data1.GetGraphDataValue(dataPosition + dataCount).yValue;
                                    float newValue = data2.GetGraphDataValue(dataPosition2 + dataCount).yValue;
                                    switch (deriveMode)
                                    {
                                        case DeriveGraphDataMode.DeriveAdd:
                                            graphData.graphData.dataBlocks[0].data[dataCount].yValue += newValue;
                                            break;
                                        case DeriveGraphDataMode.DeriveSubtract:
                                            graphData.graphData.dataBlocks[0].data[dataCount].yValue -= newValue;
                                            break;
                                        case DeriveGraphDataMode.DeriveMultiply:
                                            graphData.graphData.dataBlocks[0].data[dataCount].yValue *= newValue;
                                            break;
                                        case DeriveGraphDataMode.DeriveDivide:
                                            // Division by a zero second value stores 0 instead of
                                            // dividing.
                                            if (newValue != 0)
                                            {
                                                graphData.graphData.dataBlocks[0].data[dataCount].yValue /= newValue;
                                            }
                                            else
                                            {
                                                graphData.graphData.dataBlocks[0].data[dataCount].yValue = 0.0f;
                                            }
                                            break;
                                        default:
                                            graphData.graphData.dataBlocks[0].data[dataCount].yValue += newValue;
                                            break;
                                    }

                                    // The result's flag is the bitwise OR of both sources' flags,
                                    // so a point flagged in either source stays flagged.
                                    graphData.graphData.dataBlocks[0].data[dataCount].dataFlag = data1.GetGraphDataValue(dataPosition + dataCount).dataFlag;
                                    graphData.graphData.dataBlocks[0].data[dataCount].dataFlag |= data2.GetGraphDataValue(dataPosition2 + dataCount).dataFlag;
                                }
                                return;
                            }
                        }
                    }
                }
                else
                {
                    graphData = new NorveTorData(NorveTorData.GraphDataType.TimeSeries, "");
                    graphData.Copy(data1, true);
                    graphData.graphData.dataSource = NorveTorData.GraphDataSource.DerivedUnitData;
                }
            }
        }
    }
}
