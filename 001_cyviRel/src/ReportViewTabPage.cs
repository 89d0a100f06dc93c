/*
 * Shows one logged data series as a virtual-mode grid in one of five report layouts, with a side
 * list for choosing the layout and editing the level thresholds, and a bottom list of per-graph
 * statistics. SetGraphDataPointer picks the series. PageSelected, or picking a row in the
 * report-type list, then runs CreateReportData and UpdateDataGrid. CreateReportData fills the
 * sample-index arrays or the daily summary table. UpdateDataGrid sets the columns and row count,
 * and the grid then pulls its text through GridCellValueNeeded. The highlight queries answer from
 * the same arrays, so they must be rebuilt whenever reportType or a level changes. The threshold
 * levels live in both the per-graph reportConfig and the editable list cells;
 * ReportingLevelsUpdated copies cells into the config, and CreateReportData copies the config back
 * into the fields and cells.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using CustomListView;


namespace cyviRel
{
public class ReportViewTabPage : TabPage
{
	/// <summary>
	/// The order of these values matters because the constructor casts the configured default
	/// integer straight to this enum, and each report-type list row stores one of them in its Tag.
	/// </summary>
	public enum ReportType
	{
    	TabularData,
    	TabularDataDailyMinMax,
    	TabularDataExceedance,
    	TabularDataDG2,
    	DailyMinMaxSummary
	}

	/// <summary>
	/// Outer horizontal splitter: Panel1 holds the grid and the report-type list side by side, and
	/// Panel2 holds the graph statistics list.
	/// </summary>
	public SplitContainer splitterGraphStats;
	private splitcontainerex.SplitContainerEx splitterReportTypeSelect;
	private Form1 parentForm;
	/// <summary>
	/// Set only through SetGraphDataPointer, together with reportViewDataGraphNumber (-1 when there
	/// is no current graph) and reportGraphDataPointer (null unless a current graph exists).
	/// </summary>
	public DataGraph reportViewDataGraphPointer;
	public int reportViewDataGraphNumber;
	private norvetor.NorveTorData reportGraphDataPointer;
	public CustomListView.ListViewEx listViewEx1;
	public string realTabName;
	public ReportViewDataGrid grid;
	private TabControl tabCtrl;
	/// <summary>
	/// Kept as one delegate instance so EnableGridView can remove exactly the handler it added.
	/// </summary>
	private System.Windows.Forms.DataGridViewCellValueEventHandler dataGridCellValueEventHandler;

	public CustomListView.ListViewEx reportTypeListViewEx1;
	/// <summary>
	/// Handles returned by CreateListDecimalSubItem for the editable level cells. They are the only
	/// way to read or rewrite those cells later through GetCellDecimal and UpdateCellDecimalValue.
	/// </summary>
	private long cellDg2LevelOP2;
	private long cellDg2LevelDG2;
	private long cellExceedanceLevelLowExceedanceLow;
	private long cellExceedanceLevelLowExceedanceHigh;
	private long cellExceedanceLevelHighExceedanceLow;
	private long cellExceedanceLevelHighExceedanceHigh;
	/// <summary>
	/// Working copies of the thresholds that CreateDG2Report and CreateExceedanceReport test
	/// against. CreateReportData reloads them from the per-graph config before every report build.
	/// </summary>
	private float lowDG2 = 0.5F;
	private float highDG2 = 1.0F;
	private float lowExceedanceLow = 0.5F;
	private float lowExceedanceHigh = 1.0F;
	private float highExceedanceLow = 1.5F;
	private float highExceedanceHigh = 2.0F;

	/// <summary>
	/// Sample indices found by the report builders, one entry per day for the min/max arrays and
	/// one entry per matching sample for the level arrays. A null array means no matching samples,
	/// and the colour lookups skip it.
	/// </summary>
	private long[] dataIndexArrayDailyMax;
	private long[] dataIndexArrayDailyMin;
	private long[] dataIndexArrayExceedanceLowExceedanceLow;
	private long[] dataIndexArrayExceedanceLowExceedanceHigh;
	private long[] dataIndexArrayExceedanceHighExceedanceLow;
	private long[] dataIndexArrayExceedanceHighExceedanceHigh;


	public ReportType reportType;
	/// <summary>
	/// One entry per day, built by CreateDailySummaryReport and read by row index in the daily
	/// summary grid and the row-title colouring.
	/// </summary>
	private DailySummaryDataReportStruct [] dailySummary;
	/// <summary>
	/// Per-day totals for the daily summary report. All times are in ticks, as passed to
	/// CreateTimeDateDisplayStrings.
	/// </summary>
	private struct DailySummaryDataReportStruct
	{
		/// <summary>
		/// Set to one sample period before the latest sample of the day, so that a sample at the
		/// closing midnight still shows the day it ends.
		/// </summary>
		public long date;
		public float minimum;
		public long minimumTime;
		public float maximum;
		public long maximumTime;
		public double average;
		public double total;
		public long pointCount;
		/// <summary>
		/// Sum and count of the samples inside the configured daily time window. They are written
		/// only when the window closes on that day.
		/// </summary>
		public double timeWindowTotal;
		public long timeWindowPointCount;
		/// <summary>
		/// True only when the day has a sample at its closing midnight and the day either began at
		/// midnight or the data started one sample after midnight.
		/// </summary>
		public bool isCompleteDay;
	}

	/// <summary>
	/// Stores the owners, creates the grid handler and reads the default report type, then builds
	/// every control. The handler has to exist before InitialiseSplitter, because the grid set-up
	/// and EnableGridView depend on it.
	/// </summary>
	public ReportViewTabPage(Form1 parent, String tabName, TabControl tabctrl)
		: base(tabName)
	{
        tabCtrl = tabctrl;
        parentForm = parent;
        realTabName = tabName;

        reportViewDataGraphPointer = null;

        dataGridCellValueEventHandler = new System.Windows.Forms.DataGridViewCellValueEventHandler(GridCellValueNeeded);
        
		// The configured integer is cast without checking, so it must lie within the ReportType
		// range for the selection and text lookups to match a row.
		reportType = (ReportType)ConfigurationStore.Configuration.GetInstance().GetDefaultReportType ();

		InitialiseSplitter();
	}

	/// <summary>
	/// Must be called before PageSelected or any report build, because every data path reads
	/// reportGraphDataPointer. Passing null clears the page's data binding, and the page then shows
	/// only empty grids.
	/// </summary>
	public void SetGraphDataPointer (DataGraph graphPointer)
	{
		reportViewDataGraphPointer = graphPointer;
		reportGraphDataPointer = null;
		reportViewDataGraphNumber = -1;
		if (reportViewDataGraphPointer != null) {
			reportViewDataGraphNumber = reportViewDataGraphPointer.GetCurrentGraph ();
			// A negative current-graph number means no graph is selected, so
			// reportGraphDataPointer stays null.
			if (reportViewDataGraphNumber >= 0) {
				reportGraphDataPointer = reportViewDataGraphPointer.GetGraphData (reportViewDataGraphNumber);
			}
		}
	}

	/// <summary>
	/// The order matters. CreateReportData must run before UpdateDataGrid, because the daily
	/// summary row count comes from dailySummary. UpdateReportTypeList then labels the list and
	/// refreshes the grid last.
	/// </summary>
	public void PageSelected ()
	{
		if (reportViewDataGraphPointer != null) {
			ResizeGraphListViewHeight ();
			CreateReportData ();
			UpdateDataGrid ();
			UpdateReportTypeList ();
		}
	}

	/// <summary>
	/// Builds the whole control tree once: the report grid and report-type list inside
	/// splitterReportTypeSelect, that splitter inside the top panel of splitterGraphStats, and the
	/// statistics list in the bottom panel.
	/// </summary>
	public void InitialiseSplitter ()
	{
		splitterReportTypeSelect = new splitcontainerex.SplitContainerEx();
        splitterReportTypeSelect.Panel1MinSize = 00;
        splitterReportTypeSelect.Panel2MinSize = 10;
		splitterReportTypeSelect.Orientation = Orientation.Vertical;
		splitterReportTypeSelect.Dock = DockStyle.Fill;

		// InitHide and DisplayPane1 are splitcontainerex calls whose effect is not visible here.
		// They are kept in this order around the set-up.
		splitterReportTypeSelect.InitHide();

		splitterGraphStats = new SplitContainer();
		splitterGraphStats.Panel1MinSize = 0;
		splitterGraphStats.Panel2MinSize = 0;
		splitterGraphStats.Orientation = Orientation.Horizontal;
		splitterGraphStats.Dock = DockStyle.Fill;

		listViewEx1 = new CustomListView.ListViewEx ();
		listViewEx1.ShowItemToolTips = true;
		listViewEx1.FullRowSelect = true;
		listViewEx1.Dock = DockStyle.Fill;
		listViewEx1.View = View.Details;
		listViewEx1.BorderStyle = BorderStyle.None;
		listViewEx1.shadeAllItemBackgrounds = true;
		listViewEx1.Size = new System.Drawing.Size (100, 0);

		CreateGraphListView ();

		grid = new ReportViewDataGrid(this);
		grid.Dock = DockStyle.Fill;
		grid.ColumnHeadersVisible = true;
		// In virtual mode the grid stores no cell values. It asks GridCellValueNeeded for each
		// visible cell, so RowCount and ColumnCount alone decide the shape.
		grid.RowCount = 1;
		grid.ColumnCount = 5;
        grid.AllowUserToResizeRows = false;
		grid.VirtualMode = true;
		// This subscription stays for the page's lifetime. EnableGridView adds and removes only
		// dataGridCellValueEventHandler.
		grid.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.GridCellValueNeeded);
		grid.BorderStyle = BorderStyle.None;
		grid.RowHeadersWidth = 25;
		grid.RowHeadersVisible = false;

		Color gridBackColor = Color.FromArgb (220, 232, 249);
		grid.BackgroundColor = gridBackColor;
		Font font1 = new Font (grid.Font.FontFamily, grid.Font.Size);
		DataGridViewCellStyle cellStyle1 = grid.RowsDefaultCellStyle;
		cellStyle1.BackColor = gridBackColor;
		cellStyle1.Font = font1;
		grid.RowsDefaultCellStyle = cellStyle1;
		grid.Columns [0].HeaderCell.Style.BackColor = gridBackColor;
		grid.Columns [1].HeaderCell.Style.BackColor = gridBackColor;
		// Makes the time column one and a half times the width of a data column, for example 150
		// when column 1 is 100.
		grid.Columns [0].Width = grid.Columns [1].Width * 3;
		grid.Columns [0].Width /= 2;
		grid.EnableHeadersVisualStyles = false;
		grid.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Raised;
		grid.Columns [0].HeaderText = WordFiles.Words.GetText (189);
		grid.Columns [1].HeaderText = "";
		grid.Columns [2].HeaderText = "";
		grid.Columns [3].HeaderText = "";
        grid.Columns[4].HeaderText = "";

		reportTypeListViewEx1 = new CustomListView.ListViewEx ();
		reportTypeListViewEx1.ShowItemToolTips = true;
		reportTypeListViewEx1.FullRowSelect = true;
		reportTypeListViewEx1.Dock = DockStyle.Fill;
		reportTypeListViewEx1.View = View.Details;
		reportTypeListViewEx1.BorderStyle = BorderStyle.None;
		reportTypeListViewEx1.shadeAllItemBackgrounds = true;
		reportTypeListViewEx1.Size = new System.Drawing.Size (100, 0);

		// Five columns: the report name, then up to four level cells. The exceedance row uses all
		// four and the DG2 row uses two.
		reportTypeListViewEx1.Columns.Add ("", 190, HorizontalAlignment.Left);
		reportTypeListViewEx1.Columns.Add ("", 75, HorizontalAlignment.Left);
		reportTypeListViewEx1.Columns.Add ("", 75, HorizontalAlignment.Left);
		reportTypeListViewEx1.Columns.Add ("", 75, HorizontalAlignment.Left);
		reportTypeListViewEx1.Columns.Add ("", 75, HorizontalAlignment.Left);

		ListViewItem reportTypeItem;

		// Each row's Tag holds its ReportType, and the selection handler and UpdateReportTypeList
		// cast it back. Rows are added in enum order.
		reportTypeItem = reportTypeListViewEx1.CreateListItem (GetReportTypeText (ReportType.TabularData));
		reportTypeItem.Tag = ReportType.TabularData;
		reportTypeItem = reportTypeListViewEx1.CreateListItem (GetReportTypeText (ReportType.TabularDataDailyMinMax));
		reportTypeItem.Tag = ReportType.TabularDataDailyMinMax;
		reportTypeItem = reportTypeListViewEx1.CreateListItem (GetReportTypeText (ReportType.TabularDataExceedance));
		reportTypeItem.Tag = ReportType.TabularDataExceedance;
		// Level cells accept -999999 to 99999999 and show three decimals. Each one is tinted with
		// the configured colour used for highlighting samples in that band.
		cellExceedanceLevelLowExceedanceLow = reportTypeListViewEx1.CreateListDecimalSubItem (ref reportTypeItem, (double) lowExceedanceLow, -999999, 99999999, "0.000");
		reportTypeListViewEx1.UpdateCellColor (cellExceedanceLevelLowExceedanceLow, ConfigurationStore.Configuration.GetInstance ().GetExceedanceLowLevelLowColour ());
		cellExceedanceLevelLowExceedanceHigh = reportTypeListViewEx1.CreateListDecimalSubItem (ref reportTypeItem, (double) lowExceedanceHigh, -999999, 99999999, "0.000");
		reportTypeListViewEx1.UpdateCellColor (cellExceedanceLevelLowExceedanceHigh, ConfigurationStore.Configuration.GetInstance ().GetExceedanceLowLevelHighColour ());
		cellExceedanceLevelHighExceedanceLow = reportTypeListViewEx1.CreateListDecimalSubItem (ref reportTypeItem, (double) highExceedanceLow, -999999, 99999999, "0.000");
		reportTypeListViewEx1.UpdateCellColor (cellExceedanceLevelHighExceedanceLow, ConfigurationStore.Configuration.GetInstance ().GetExceedanceHighLevelLowColour ());
		cellExceedanceLevelHighExceedanceHigh = reportTypeListViewEx1.CreateListDecimalSubItem (ref reportTypeItem, (double) highExceedanceHigh, -999999, 99999999, "0.000");
		reportTypeListViewEx1.UpdateCellColor (cellExceedanceLevelHighExceedanceHigh, ConfigurationStore.Configuration.GetInstance ().GetExceedanceHighLevelHighColour ());
		reportTypeItem = reportTypeListViewEx1.CreateListItem (GetReportTypeText (ReportType.TabularDataDG2));
		reportTypeItem.Tag = ReportType.TabularDataDG2;
		// The DG2 row's first cell holds the DG2 level (lowDG2) and the second holds the OP2 level
		// (highDG2). This matches the header order set in UpdateReportTypeList.
		cellDg2LevelDG2 = reportTypeListViewEx1.CreateListDecimalSubItem (ref reportTypeItem, (double) lowDG2, -999999, 99999999, "0.000");
		reportTypeListViewEx1.UpdateCellColor (cellDg2LevelDG2, ConfigurationStore.Configuration.GetInstance ().Getdg2ColourDG2 ());
		cellDg2LevelOP2 = reportTypeListViewEx1.CreateListDecimalSubItem (ref reportTypeItem, (double) highDG2, -999999, 99999999, "0.000");
		reportTypeListViewEx1.UpdateCellColor (cellDg2LevelOP2, ConfigurationStore.Configuration.GetInstance ().Getdg2ColourOP2 ());
		reportTypeListViewEx1.CreateListPromptSubItem (ref reportTypeItem, "", 2, "");
		reportTypeItem = reportTypeListViewEx1.CreateListItem (GetReportTypeText (ReportType.DailyMinMaxSummary));
		reportTypeItem.Tag = ReportType.DailyMinMaxSummary;

		// Right-click menu for the report-type list with two actions: save the levels to the
		// location config file, and restore the defaults.
		System.Windows.Forms.ToolStripDropDownButton listMenuItemRecording = new System.Windows.Forms.ToolStripDropDownButton (WordFiles.Words.GetText (445), null, reportListMenuSave);
		System.Windows.Forms.ToolStripDropDownButton listMenuItemProperties = new System.Windows.Forms.ToolStripDropDownButton (WordFiles.Words.GetText (568), null, reportListMenuDefaults);
		reportTypeListViewEx1.ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip ();
		reportTypeListViewEx1.ContextMenuStrip.Items.Add (listMenuItemRecording);
		reportTypeListViewEx1.ContextMenuStrip.Items.Add (listMenuItemProperties);
		reportTypeListViewEx1.ContextMenuStrip.Dock = DockStyle.None;
		listMenuItemRecording.ShowDropDownArrow = false;
		listMenuItemProperties.ShowDropDownArrow = false;
		// Sizes each menu button to the measured width of its text, so the buttons do not take the
		// strip's default width. The Graphics object is disposed straight after.
		Graphics gx = this.CreateGraphics();
		SizeF size;
		size = gx.MeasureString (listMenuItemRecording.Text, reportTypeListViewEx1.ContextMenuStrip.Font);
		listMenuItemRecording.Width = (int)size.Width;
		size = gx.MeasureString (listMenuItemProperties.Text, reportTypeListViewEx1.ContextMenuStrip.Font);
		listMenuItemProperties.Width = (int)size.Width;
		gx.Dispose ();
		reportTypeListViewEx1.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler (reportTypeListViewEx1_ItemSelectionChanged);



		splitterGraphStats.Panel2.Controls.Add (listViewEx1);
		splitterGraphStats.Panel2.Hide ();
		splitterReportTypeSelect.Panel1.Controls.Add (grid);
		splitterReportTypeSelect.Panel2.Controls.Add(reportTypeListViewEx1);
		splitterGraphStats.Panel1.Controls.Add(splitterReportTypeSelect);
		listViewEx1.BackColor = gridBackColor;
		Controls.Add (splitterGraphStats);

		InitialiseGraph ();

		// Leaves about 30 pixels for the statistics panel at the bottom of the client area.
		splitterGraphStats.SplitterDistance = splitterGraphStats.ClientRectangle.Y + splitterGraphStats.ClientRectangle.Height - 30;

		splitterReportTypeSelect.DisplayPane1();
		// Leaves about 71 pixels for the report-type list at the right.
		splitterReportTypeSelect.SplitterDistance = splitterReportTypeSelect.ClientRectangle.X + splitterReportTypeSelect.ClientRectangle.Width - 71;

	}

	/// <summary>
	/// Saves the current levels for this graph's hardware channel into its XML location config file
	/// by reading the file, changing one channel's entries, and writing the whole file back.
	/// </summary>
	void reportListMenuSave (object sender, EventArgs e)
	{
		// Reads the edited list cells into the per-graph config first, so the values saved are the
		// ones on screen.
		ReportingLevelsUpdated ();
		gcrdatabase.GCRDatabase.GCRLocationConfigStruct config = default(gcrdatabase.GCRDatabase.GCRLocationConfigStruct);
		if (reportGraphDataPointer != null) {
			// Only the entries at index hardwareChannel are changed, and isSavedValue marks them
			// as set. Every other channel's settings are written back as they were read.
			gcrdatabase.GCRDatabase.ReadGCRXMLLocationConfigFile (reportGraphDataPointer.graphData.reportConfig.configFilename, out config);
			config.reportDG2 [reportGraphDataPointer.graphData.reportConfig.hardwareChannel].levelOP2 = reportGraphDataPointer.graphData.reportConfig.reportDG2Config.levelOP2;
			config.reportDG2 [reportGraphDataPointer.graphData.reportConfig.hardwareChannel].levelDG2 = reportGraphDataPointer.graphData.reportConfig.reportDG2Config.levelDG2;
			config.reportDG2 [reportGraphDataPointer.graphData.reportConfig.hardwareChannel].isSavedValue = true;
			config.reportExceedance [reportGraphDataPointer.graphData.reportConfig.hardwareChannel].lowLevelLow = reportGraphDataPointer.graphData.reportConfig.reportExceedanceConfig.lowExceedanceLow;
			config.reportExceedance [reportGraphDataPointer.graphData.reportConfig.hardwareChannel].lowLevelHigh = reportGraphDataPointer.graphData.reportConfig.reportExceedanceConfig.lowExceedanceHigh;
			config.reportExceedance [reportGraphDataPointer.graphData.reportConfig.hardwareChannel].highLevelLow = reportGraphDataPointer.graphData.reportConfig.reportExceedanceConfig.highExceedanceLow;
			config.reportExceedance [reportGraphDataPointer.graphData.reportConfig.hardwareChannel].highLevelHigh = reportGraphDataPointer.graphData.reportConfig.reportExceedanceConfig.highExceedanceHigh;
			config.reportExceedance [reportGraphDataPointer.graphData.reportConfig.hardwareChannel].isSavedValue = true;
			gcrdatabase.GCRDatabase.CreateGCRXMLLocationConfigFile (reportGraphDataPointer.graphData.reportConfig.configFilename, config);
		}
	}

	/// <summary>
	/// Replaces only the DG2 levels with the global configured defaults. The exceedance cells are
	/// refilled from the per-graph values they already hold.
	/// </summary>
	void reportListMenuDefaults (object sender, EventArgs e)
	{
		if (reportGraphDataPointer != null) {
			reportGraphDataPointer.graphData.reportConfig.reportDG2Config.levelOP2 = ConfigurationStore.Configuration.GetInstance ().Getdg2LevelOP2 ();
			reportGraphDataPointer.graphData.reportConfig.reportDG2Config.levelDG2 = ConfigurationStore.Configuration.GetInstance ().Getdg2LevelDG2 ();
			reportTypeListViewEx1.UpdateCellDecimalValue (cellDg2LevelDG2, reportGraphDataPointer.graphData.reportConfig.reportDG2Config.levelDG2);
			reportTypeListViewEx1.UpdateCellDecimalValue (cellDg2LevelOP2, reportGraphDataPointer.graphData.reportConfig.reportDG2Config.levelOP2);
			reportTypeListViewEx1.UpdateCellDecimalValue (cellExceedanceLevelLowExceedanceLow, reportGraphDataPointer.graphData.reportConfig.reportExceedanceConfig.lowExceedanceLow);
			reportTypeListViewEx1.UpdateCellDecimalValue (cellExceedanceLevelLowExceedanceHigh, reportGraphDataPointer.graphData.reportConfig.reportExceedanceConfig.lowExceedanceHigh);
			reportTypeListViewEx1.UpdateCellDecimalValue (cellExceedanceLevelHighExceedanceLow, reportGraphDataPointer.graphData.reportConfig.reportExceedanceConfig.highExceedanceLow);
			reportTypeListViewEx1.UpdateCellDecimalValue (cellExceedanceLevelHighExceedanceHigh, reportGraphDataPointer.graphData.reportConfig.reportExceedanceConfig.highExceedanceHigh);
			// The cells now match the config, so ReportingLevelsUpdated leaves the levels
			// unchanged. CreateReportData then rebuilds the highlight arrays, and the grid is
			// refreshed.
			ReportingLevelsUpdated ();
			CreateReportData ();
			grid.Refresh ();
		}
	}


    /// <summary>
    /// Returns the display name of a report type. Values outside the enum fall back to the
    /// TabularData text.
    /// </summary>
    public string GetReportTypeText(ReportType reportType)
    {
        string text;

        switch (reportType)
        {
            case ReportType.TabularDataDailyMinMax:
                text = WordFiles.Words.GetText(197);
                break;
            case ReportType.TabularDataExceedance:
                text = WordFiles.Words.GetText(196);
                break;
            case ReportType.TabularDataDG2:
                text = WordFiles.Words.GetText(195);
                break;
            case ReportType.DailyMinMaxSummary:
                text = WordFiles.Words.GetText(239);
                break;
            case ReportType.TabularData:
            default:
                text = WordFiles.Words.GetText(194);
                break;
        }

        return text;
    }

    /// <summary>
    /// Builds the level lines printed under the report title. DG2 gives two lines and exceedance
    /// gives four, each made of a prompt, a space and the level to three decimals, with its
    /// highlight colour. Every other type returns null for both arrays.
    /// </summary>
    public void GetPrintReportConfigurationTextStrings(ReportType reportType, out string[] configurationStrings, out Color[] configurationStringsColours)
    {
        configurationStrings = null;
        configurationStringsColours = null;

        switch (reportType)
        {
            case ReportType.TabularDataDG2:
                configurationStrings = new string[2];
                configurationStringsColours = new Color[2];
                configurationStrings[0] = WordFiles.Words.GetTextPrompt(232);
                configurationStrings[0] += " ";
                configurationStrings[0] += reportGraphDataPointer.graphData.reportConfig.reportDG2Config.levelDG2.ToString("0.000");
                configurationStringsColours[0] = ConfigurationStore.Configuration.GetInstance().Getdg2ColourDG2();
                configurationStrings[1] = WordFiles.Words.GetTextPrompt(231);
                configurationStrings[1] += " ";
                configurationStrings[1] += reportGraphDataPointer.graphData.reportConfig.reportDG2Config.levelOP2.ToString("0.000");
                configurationStringsColours[1] = ConfigurationStore.Configuration.GetInstance().Getdg2ColourOP2();
                break;
            case ReportType.TabularDataExceedance:
                configurationStrings = new string[4];
                configurationStringsColours = new Color[4];
                configurationStrings[0] = WordFiles.Words.GetTextPrompt(233);
                configurationStrings[0] += " ";
                configurationStrings[0] += reportGraphDataPointer.graphData.reportConfig.reportExceedanceConfig.lowExceedanceLow.ToString("0.000");
                configurationStringsColours[0] = ConfigurationStore.Configuration.GetInstance().GetExceedanceLowLevelLowColour();
                configurationStrings[1] = WordFiles.Words.GetTextPrompt(234);
                configurationStrings[1] += " ";
                configurationStrings[1] += reportGraphDataPointer.graphData.reportConfig.reportExceedanceConfig.lowExceedanceHigh.ToString("0.000");
                configurationStringsColours[1] = ConfigurationStore.Configuration.GetInstance().GetExceedanceLowLevelHighColour();
                configurationStrings[2] = WordFiles.Words.GetTextPrompt(235);
                configurationStrings[2] += " ";
                configurationStrings[2] += reportGraphDataPointer.graphData.reportConfig.reportExceedanceConfig.highExceedanceLow.ToString("0.000");
                configurationStringsColours[2] = ConfigurationStore.Configuration.GetInstance().GetExceedanceHighLevelLowColour();
                configurationStrings[3] = WordFiles.Words.GetTextPrompt(236);
                configurationStrings[3] += " ";
                configurationStrings[3] += reportGraphDataPointer.graphData.reportConfig.reportExceedanceConfig.highExceedanceHigh.ToString("0.000");
                configurationStringsColours[3] = ConfigurationStore.Configuration.GetInstance().GetExceedanceHighLevelHighColour();
                break;
        }
    }

    /// <summary>
    /// Does nothing without a current graph. Otherwise it passes the grid the report name, the
    /// graph title and the level lines, which may be null.
    /// </summary>
    public void BeginPrint()
    {
        if (reportGraphDataPointer != null)
        {
            string reportTypeText = GetReportTypeText(reportType);
            string reportTitle = reportGraphDataPointer.graphData.graphTitle;
            string[] configurationStrings;
            Color[] configurationStringsColours;

            GetPrintReportConfigurationTextStrings(reportType, out configurationStrings, out configurationStringsColours);

            grid.BeginPrint(reportTypeText, reportTitle, configurationStrings, configurationStringsColours);
        }
    }

    /// <summary>
    /// Picking a different row switches reportType and rebuilds the data, grid layout and list
    /// labels. Picking the already active row acts as "apply": it reads the edited levels, rebuilds
    /// the highlights and repaints.
    /// </summary>
    void reportTypeListViewEx1_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
    {
        if (e.IsSelected)
        {
            int index = e.ItemIndex;
            if (index < reportTypeListViewEx1.Items.Count)
            {
                ListViewItem listViewItem = reportTypeListViewEx1.Items [index];
                if (listViewItem.Tag != null)
                {
                    ReportType newReportType = (ReportType)listViewItem.Tag;
                    if (newReportType != reportType)
                    {
                        reportType = newReportType;
                        CreateReportData();
                        UpdateDataGrid();
                        UpdateReportTypeList();
                    }
                    else
                    {
                        ReportingLevelsUpdated();
                        CreateReportData();
                        grid.Refresh();
                    }
                }
            }
        }
    }

	/// <summary>
	/// Copies the six level cells into the per-graph report config, converting double to float. It
	/// runs before every CreateReportData that should use edited values, because CreateReportData
	/// reloads the thresholds from that config.
	/// </summary>
	void ReportingLevelsUpdated ()
	{
		if (reportGraphDataPointer != null) {
			// exceedance
			lowExceedanceLow = reportGraphDataPointer.graphData.reportConfig.reportExceedanceConfig.lowExceedanceLow;
			lowExceedanceHigh = reportGraphDataPointer.graphData.reportConfig.reportExceedanceConfig.lowExceedanceHigh;
			highExceedanceHigh = reportGraphDataPointer.graphData.reportConfig.reportExceedanceConfig.highExceedanceHigh;
			highExceedanceLow = reportGraphDataPointer.graphData.reportConfig.reportExceedanceConfig.highExceedanceLow;
			// dg2
			double value;
			reportTypeListViewEx1.GetCellDecimal (cellDg2LevelOP2, out value);
			reportGraphDataPointer.graphData.reportConfig.reportDG2Config.levelOP2 = (float)value;
			reportTypeListViewEx1.GetCellDecimal (cellDg2LevelDG2, out value);
			reportGraphDataPointer.graphData.reportConfig.reportDG2Config.levelDG2 = (float)value;
			// exceedance
			reportTypeListViewEx1.GetCellDecimal (cellExceedanceLevelLowExceedanceLow, out value);
			reportGraphDataPointer.graphData.reportConfig.reportExceedanceConfig.lowExceedanceLow = (float)value;
			reportTypeListViewEx1.GetCellDecimal (cellExceedanceLevelLowExceedanceHigh, out value);
			reportGraphDataPointer.graphData.reportConfig.reportExceedanceConfig.lowExceedanceHigh = (float)value;
			reportTypeListViewEx1.GetCellDecimal (cellExceedanceLevelHighExceedanceLow, out value);
			reportGraphDataPointer.graphData.reportConfig.reportExceedanceConfig.highExceedanceLow = (float)value;
			reportTypeListViewEx1.GetCellDecimal (cellExceedanceLevelHighExceedanceHigh, out value);
			reportGraphDataPointer.graphData.reportConfig.reportExceedanceConfig.highExceedanceHigh = (float)value;
		}
	}

	/// <summary>
	/// Rebuilds the grid's columns, headers and row count for the current reportType. The data must
	/// already have been built by CreateReportData.
	/// </summary>
	public void UpdateDataGrid ()
	{
		if (reportType == ReportType.DailyMinMaxSummary) {
			InitialiseDailySummaryGrid ();
		} else {
			InitialiseTabularGrid ();
		}
	}

	/// <summary>
	/// Lays out the daily summary with 6 columns. A series with sensorTypeCode 0 gets a 7th column
	/// for the total, and an 8th for the time-window total when the configured window start and end
	/// differ.
	/// </summary>
	void InitialiseDailySummaryGrid ()
	{
		if (grid != null && reportViewDataGraphPointer != null) {
			// Cell requests are switched off while the shape changes and switched back on at the
			// end, so no request sees a half-built layout.
			EnableGridView (false);
			grid.Rows.Clear ();
			grid.ColumnCount = 6;
			if (reportGraphDataPointer != null) {
				if (reportGraphDataPointer.graphData.dataCalibration.sensorTypeCode == 0) {
					grid.ColumnCount = 7;
					if (ConfigurationStore.Configuration.GetInstance ().GetDailySummaryTimeWindowStart () != ConfigurationStore.Configuration.GetInstance ().GetDailySummaryTimeWindowEnd ()) {
						grid.ColumnCount = 8;
						// Makes the window column one and a half times the width of column 1.
						grid.Columns [7].Width = grid.Columns [1].Width * 3;
						grid.Columns [7].Width /= 2;
					}
				} else {
					grid.ColumnCount = 6;
				}
				// Without reportGraphDataPointer, column 0 keeps its previous header text.
				grid.Columns [0].HeaderText = reportGraphDataPointer.graphData.dataUnits.unitName;
			}
			grid.Columns [0].Frozen = true;
			grid.Columns [1].HeaderText = WordFiles.Words.GetText (240);
			grid.Columns [2].HeaderText = WordFiles.Words.GetText (127);
			grid.Columns [3].HeaderText = WordFiles.Words.GetText (241);
			grid.Columns [4].HeaderText = WordFiles.Words.GetText (128);
			grid.Columns [5].HeaderText = WordFiles.Words.GetText (129);
			if (grid.Columns.Count >= 7) {
				grid.Columns [6].HeaderText = WordFiles.Words.GetText (242);
				grid.Columns [6].HeaderText += " (m3)";
			}
			// Turns each window bound from seconds after midnight into hh:mm, adding :ss only when
			// seconds are not zero. For example 30600 and 32400 give "08:30-09:00".
			if (grid.ColumnCount >= 8) {
				int hours;
				int minutes;
				int seconds;
				seconds = ConfigurationStore.Configuration.GetInstance ().GetDailySummaryTimeWindowStart ();
				hours = seconds / 3600;
				seconds -= hours * 3600;
				minutes = seconds / 60;
				seconds -= minutes * 60;
				grid.Columns [7].HeaderText = WordFiles.Words.GetText (243) + " ";
				grid.Columns [7].HeaderText += hours.ToString ("00");
				grid.Columns [7].HeaderText += ":";
				grid.Columns [7].HeaderText += minutes.ToString ("00");
				if (seconds > 0) {
					grid.Columns [7].HeaderText += ":";
					grid.Columns [7].HeaderText += seconds.ToString ("00");
				}
				seconds = ConfigurationStore.Configuration.GetInstance ().GetDailySummaryTimeWindowEnd ();
				hours = seconds / 3600;
				seconds -= hours * 3600;
				minutes = seconds / 60;
				seconds -= minutes * 60;
				grid.Columns [7].HeaderText += "-";
				grid.Columns [7].HeaderText += hours.ToString ("00");
				grid.Columns [7].HeaderText += ":";
				grid.Columns [7].HeaderText += minutes.ToString ("00");
				if (seconds > 0) {
					grid.Columns [7].HeaderText += ":";
					grid.Columns [7].HeaderText += seconds.ToString ("00");
				}
			}
			int gridRowCount;
			gridRowCount = 0;
			if (dailySummary != null) {
				gridRowCount = dailySummary.Length;
			}
			// One extra row past the last day. GetDailySummaryGridCellValue returns empty text for
			// any row at or beyond dailySummary.Length.
			gridRowCount++;
			grid.RowCount = (gridRowCount > 0 ? gridRowCount : 1);
			Color color = reportViewDataGraphPointer.GetGraphColor (reportViewDataGraphNumber);
			grid.ColumnHeadersDefaultCellStyle.ForeColor = color;
			EnableGridView (true);
		}
	}

	/// <summary>
	/// Lays out the tabular report: column 0 shows the row time and columns 1-4 hold four
	/// consecutive samples.
	/// </summary>
	void InitialiseTabularGrid ()
	{
		if (grid != null && reportViewDataGraphPointer != null) {
			EnableGridView (false);
			grid.Rows.Clear ();
			grid.ColumnCount = 5;
			if (reportGraphDataPointer != null) {
				long length;
				int channelTime;
				// Sample period in seconds, used both for the offset headers and for the alignment
				// offset.
				channelTime = (int)(reportGraphDataPointer.graphData.dataInfo.sampleTimeTicks / timeConvert.TimeCoversions.tickSecond);
				string headerText;
				// Columns 2-4 are labelled with their offset from column 1. Seconds are used below
				// 60, minutes below 3600, and hours otherwise. For example, a 900 s period gives
				// 15, 30 and 45 in minutes.
				for (int i = 2; i < grid.ColumnCount; i++) {
					headerText = "+";
					if (channelTime < 60) {
						headerText += WordFiles.Words.GetTextD (123, channelTime * (i - 1));
					} else {
						if (channelTime < 3600) {
							headerText += WordFiles.Words.GetTextD (124, channelTime * (i - 1) / 60);
						} else {
							headerText += WordFiles.Words.GetTextD (125, channelTime * (i - 1) / 3600);
						}
					}
					grid.Columns [i].HeaderText = headerText;
				}
				// Row count is the padded length divided by four, rounded up, plus one spare row.
				// For example, 10 samples with offset 0 gives 10/4 = 2, plus 1 for the remainder,
				// plus 1, which is 4 rows.
				length = reportGraphDataPointer.graphData.dataInfo.length;
				length += GetTabularDataAlignmentOffset (ref reportGraphDataPointer);
				long rowLength;
				rowLength = length;
				rowLength /= (grid.ColumnCount - 1);
				rowLength += (length % (grid.ColumnCount - 1) != 0 ? 1 : 0);
				rowLength++;
				grid.RowCount = (rowLength > 0 ? (int)rowLength : 1);
			} else {
				grid.RowCount = 1;
			}
			Color color = reportViewDataGraphPointer.GetGraphColor (reportViewDataGraphNumber);
			grid.ColumnHeadersDefaultCellStyle.ForeColor = color;
			grid.Columns [1].HeaderText = "";
			if (reportGraphDataPointer != null) {
				grid.Columns [1].HeaderText = reportGraphDataPointer.graphData.dataUnits.unitName;
			}
			EnableGridView (true);
		}
	}

	/// <summary>
	/// Relabels the report-type list for the active type. It masks every level cell in all rows,
	/// then unmasks only the level cells of the active row, so only the active report's levels
	/// show.
	/// </summary>
	private void UpdateReportTypeList ()
	{
        reportTypeListViewEx1.Columns [1].Text = "";
        reportTypeListViewEx1.Columns [2].Text = "";
        reportTypeListViewEx1.Columns [3].Text = "";
		reportTypeListViewEx1.Columns [4].Text = "";
		 int selectedItem;
		 selectedItem = 0;
		// If several rows carried the same Tag the last one would win. With no match, row 0 is
		// used.
		for (int i = 0; i < reportTypeListViewEx1.Items.Count; i++) {
			if ((ReportType)reportTypeListViewEx1.Items [i].Tag == reportType) {
				selectedItem = i;
			}
			for (int j = 1; j < reportTypeListViewEx1.Columns.Count; j++) {
				reportTypeListViewEx1.MaskCell (i, j, true);
			}
		}
		reportTypeListViewEx1.Columns [0].Text = WordFiles.Words.GetText (193);
		reportTypeListViewEx1.Columns [0].Text += " - ";
		reportTypeListViewEx1.Columns [0].Text += reportTypeListViewEx1.Items [selectedItem].Text;
		switch (reportType) {
		case ReportType.TabularData:
			break;
		case ReportType.TabularDataDailyMinMax:
			break;
		case ReportType.TabularDataExceedance:
			reportTypeListViewEx1.Columns [1].Text = WordFiles.Words.GetText (233);
			reportTypeListViewEx1.Columns [2].Text = WordFiles.Words.GetText (234);
			reportTypeListViewEx1.Columns [3].Text = WordFiles.Words.GetText (235);
			reportTypeListViewEx1.Columns [4].Text = WordFiles.Words.GetText (236);
			reportTypeListViewEx1.MaskCell (selectedItem, 1, false);
			reportTypeListViewEx1.MaskCell (selectedItem, 2, false);
			reportTypeListViewEx1.MaskCell (selectedItem, 3, false);
			reportTypeListViewEx1.MaskCell (selectedItem, 4, false);
			break;
		case ReportType.TabularDataDG2:
			reportTypeListViewEx1.Columns [1].Text = WordFiles.Words.GetText (232);
			reportTypeListViewEx1.Columns [2].Text = WordFiles.Words.GetText (231);
			reportTypeListViewEx1.MaskCell (selectedItem, 1, false);
			reportTypeListViewEx1.MaskCell (selectedItem, 2, false);
			break;
		case ReportType.DailyMinMaxSummary:
			break;
		}
		reportTypeListViewEx1.Refresh ();
		grid.Refresh ();
	}

	/// <summary>
	/// Changes the handler subscription only when the enabled state actually changes, so repeated
	/// calls cannot subscribe dataGridCellValueEventHandler twice.
	/// </summary>
	public void EnableGridView (bool enable)
	{
		if (grid != null) {
			if (enable) {
				if (!grid.Enabled) {
					grid.CellValueNeeded += dataGridCellValueEventHandler;
					grid.Enabled = true;
				}
			} else {
				if (grid.Enabled) {
					grid.CellValueNeeded -= dataGridCellValueEventHandler;
					grid.Enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Single entry point for the grid's value requests. It routes by reportType, so reportType and
	/// the grid layout must be changed together.
	/// </summary>
	public void GridCellValueNeeded (object sender, System.Windows.Forms.DataGridViewCellValueEventArgs e)
	{
		if (reportType == ReportType.DailyMinMaxSummary) {
			GetDailySummaryGridCellValue (e);
		} else {
			GetTabularDataGridCellValue (e);
		}
	}

	/// <summary>
	/// Fills one daily summary cell from dailySummary. Columns are: date, minimum time, minimum,
	/// maximum time, maximum, average, total and window total.
	/// </summary>
	void GetDailySummaryGridCellValue (System.Windows.Forms.DataGridViewCellValueEventArgs e)
	{
		e.Value = "";
		if (dailySummary != null && e.RowIndex < dailySummary.Length) {
			string dateText;
			string timeText;
			switch (e.ColumnIndex) {
			case 0:
				reportViewDataGraphPointer.CreateTimeDateDisplayStrings (dailySummary [e.RowIndex].date, out timeText, out dateText);
				e.Value = dateText;
				break;
			case 1:
				reportViewDataGraphPointer.CreateTimeDateDisplayStrings (dailySummary [e.RowIndex].minimumTime, out timeText, out dateText);
				e.Value = timeText;
				break;
			case 2:
				e.Value = dailySummary [e.RowIndex].minimum.ToString ("0.000");
				break;
			case 3:
				reportViewDataGraphPointer.CreateTimeDateDisplayStrings (dailySummary [e.RowIndex].maximumTime, out timeText, out dateText);
				e.Value = timeText;
				break;
			case 4:
				e.Value = dailySummary [e.RowIndex].maximum.ToString ("0.000");
				break;
			case 5:
				e.Value = dailySummary [e.RowIndex].average.ToString ("0.000");
				break;
			case 6:
				e.Value = "";
				// Converts the sum of samples into a volume: sum times sample seconds divided by
				// 1000. For example, a sum of 12.0 with 900 s samples gives 10.800. Other sensor
				// types leave the cell empty.
				if (reportGraphDataPointer.graphData.dataCalibration.sensorTypeCode == 0) {
					double val;
					val = dailySummary [e.RowIndex].total;
					val *= reportGraphDataPointer.graphData.dataInfo.sampleTimeTicks / timeConvert.TimeCoversions.tickSecond;
					val /= 1000.0;
					e.Value = val.ToString ("0.000");
				}
				break;
			case 7:
				e.Value = "";
				if (reportGraphDataPointer.graphData.dataCalibration.sensorTypeCode == 0) {
					double val;
					val = dailySummary [e.RowIndex].timeWindowTotal;
					val *= reportGraphDataPointer.graphData.dataInfo.sampleTimeTicks / timeConvert.TimeCoversions.tickSecond;
					val /= 1000.0;
					e.Value = val.ToString ("0.000");
				}
				break;
			}
		}
	}

	/// <summary>
	/// Only for 900 s samples, returns how many quarter-hours the first sample lies past the hour,
	/// so rows can start on the hour. For example, a start at hh:30:00 gives 1800 % 3600 / 900 = 2.
	/// Any other period gives 0.
	/// </summary>
	long GetTabularDataAlignmentOffset (ref norvetor.NorveTorData graphDataPointer)
	{
		long alignmentOffset = 0;
		if (graphDataPointer.graphData.dataInfo.sampleTimeTicks / timeConvert.TimeCoversions.tickSecond == 900) {
			alignmentOffset = (graphDataPointer.graphData.dataInfo.startTimeUTCTicks / timeConvert.TimeCoversions.tickSecond) % 3600;
			alignmentOffset /= (graphDataPointer.graphData.dataInfo.sampleTimeTicks / timeConvert.TimeCoversions.tickSecond);
		}
		return alignmentOffset;
	}

	/// <summary>
	/// Virtual-mode lookup for the tabular grid. The cell at row r and column c (c ≥ 1) shows the
	/// sample at r*4 + (c-1) - offset. Indices below zero or at or past length stay empty.
	/// </summary>
	void GetTabularDataGridCellValue (System.Windows.Forms.DataGridViewCellValueEventArgs e)
	{
		e.Value = "";
		if (reportViewDataGraphPointer != null && reportViewDataGraphPointer.GetCurrentGraph () >= 0) {
			long dataIndex;
			norvetor.NorveTorData.graphDataValue dataItem;
			norvetor.NorveTorData viewDataGraph = reportViewDataGraphPointer.GetGraphData (reportViewDataGraphPointer.GetCurrentGraph ());
			// With offset 2, row 0 maps to -2 to 1. Columns 1-2 stay blank and the first sample
			// appears in column 3, so each row starts on an hour.
			dataIndex = e.RowIndex * (grid.ColumnCount - 1);
			dataIndex -= GetTabularDataAlignmentOffset (ref viewDataGraph);
			if (e.ColumnIndex == 0) {
				if (dataIndex < viewDataGraph.graphData.dataInfo.length) {
					long timeValueTicks;
					// Time of the row's first slot, which can lie before the data start when the
					// slot is padding.
					timeValueTicks = viewDataGraph.graphData.dataInfo.startTimeUTCTicks + viewDataGraph.graphData.dataInfo.sampleTimeTicks * (dataIndex);
					string dateText;
					string timeText;
					reportViewDataGraphPointer.CreateTimeDateDisplayStrings (timeValueTicks, out timeText, out dateText);
					string dateText2;
					string timeText2;
					long timeTicks;
					// Compares this row's date with the date four samples earlier and appends the
					// date only on row 0 or when it changes, so each day is marked once.
					timeTicks = (timeValueTicks - viewDataGraph.graphData.dataInfo.sampleTimeTicks * (grid.ColumnCount - 1));
					reportViewDataGraphPointer.CreateTimeDateDisplayStrings (timeTicks, out timeText2, out dateText2);
					e.Value = timeText;
					if (e.RowIndex == 0 || dateText != dateText2) {
						e.Value += "    ";
						e.Value += dateText;
					}
					// Also retitles column 0 with the date of the first visible row, which keeps
					// the header current while scrolling.
					dataIndex = grid.FirstDisplayedScrollingRowIndex * (grid.ColumnCount - 1);
					timeValueTicks = viewDataGraph.graphData.dataInfo.startTimeUTCTicks + viewDataGraph.graphData.dataInfo.sampleTimeTicks * (dataIndex);
					reportViewDataGraphPointer.CreateTimeDateDisplayStrings (timeValueTicks, out timeText, out dateText);
					grid.Columns [0].HeaderText = dateText;
				}
			} else {
				dataIndex += e.ColumnIndex - 1;
				if (dataIndex >= 0 && dataIndex < viewDataGraph.graphData.dataInfo.length) {
					dataItem = reportGraphDataPointer.GetGraphDataValue (dataIndex);
					e.Value = dataItem.yValue.ToString ("0.000");
				}
			}
		}
	}
		#region Create Report

		/// <summary>
		/// Clears every highlight array, reloads the six thresholds from the per-graph config and
		/// shows them in the level cells, then runs the builder for reportType. TabularData builds
		/// nothing.
		/// </summary>
		public void CreateReportData()
		{
            dataIndexArrayDailyMin = null;
            dataIndexArrayDailyMax = null;
            dataIndexArrayExceedanceLowExceedanceLow = null;
            dataIndexArrayExceedanceLowExceedanceHigh = null;
            dataIndexArrayExceedanceHighExceedanceLow = null;
			dataIndexArrayExceedanceHighExceedanceHigh = null;
			
			// Fallback thresholds, used only when no graph is bound.
			lowDG2 = 0.5F;
			highDG2 = 1.0F;
			lowExceedanceLow = 0.5F;
			lowExceedanceHigh = 1.0F;
			highExceedanceLow = 1.0F;
			highExceedanceHigh = 1.5F;
			if(reportGraphDataPointer != null) {
				lowDG2  = reportGraphDataPointer.graphData.reportConfig.reportDG2Config.levelDG2;
				highDG2 = reportGraphDataPointer.graphData.reportConfig.reportDG2Config.levelOP2;
				lowExceedanceLow  = reportGraphDataPointer.graphData.reportConfig.reportExceedanceConfig.lowExceedanceLow;
				lowExceedanceHigh = reportGraphDataPointer.graphData.reportConfig.reportExceedanceConfig.lowExceedanceHigh;
				highExceedanceLow = reportGraphDataPointer.graphData.reportConfig.reportExceedanceConfig.highExceedanceLow;
				highExceedanceHigh = reportGraphDataPointer.graphData.reportConfig.reportExceedanceConfig.highExceedanceHigh;
				reportTypeListViewEx1.UpdateCellDecimalValue(cellExceedanceLevelLowExceedanceLow, lowExceedanceLow);
				reportTypeListViewEx1.UpdateCellDecimalValue(cellExceedanceLevelLowExceedanceHigh, lowExceedanceHigh);
				reportTypeListViewEx1.UpdateCellDecimalValue(cellExceedanceLevelHighExceedanceLow, highExceedanceLow);
				reportTypeListViewEx1.UpdateCellDecimalValue(cellExceedanceLevelHighExceedanceHigh, highExceedanceHigh);
				reportTypeListViewEx1.UpdateCellDecimalValue(cellDg2LevelDG2, lowDG2);
				reportTypeListViewEx1.UpdateCellDecimalValue(cellDg2LevelOP2, highDG2);
			}
			
			switch(reportType) {
				case ReportType.TabularData:
					// no report data to create
					break;
				case ReportType.TabularDataDailyMinMax:
					CreateDailyMinMaxReport();
					break;
				case ReportType.TabularDataExceedance:
					CreateExceedanceReport();
					break;
				case ReportType.TabularDataDG2:
					CreateDG2Report();
					break;
				case ReportType.DailyMinMaxSummary:
					CreateDailySummaryReport();
					break;
			}
		}

		/// <summary>
		/// Two passes over the samples. The first counts days and the second records, for each day,
		/// the index of its first largest and first smallest value in dataIndexArrayDailyMax and
		/// dataIndexArrayDailyMin.
		/// </summary>
		public void CreateDailyMinMaxReport()
		{
            // create the min max lists
            // get the number of days
            if (reportGraphDataPointer != null)
            {
				long dayIndex;
				long licalTime;
				long timeSeconds;
				long valueIndex;
                // get days
                dayIndex = 0;
				licalTime = reportGraphDataPointer.graphData.dataInfo.startTimeUTCTicks;
				timeSeconds = licalTime / timeConvert.TimeCoversions.tickSecond;
				long nextDaySeconds;
                nextDaySeconds = timeSeconds;
                // Rounds down to midnight of the first sample's day in whole seconds.
                nextDaySeconds /= 86400;
                nextDaySeconds *= 86400;
                // A first sample exactly at midnight counts as a day of its own, because it closes
                // the day that ends there.
                if (timeSeconds == nextDaySeconds)
                    dayIndex = 1;
                for (valueIndex = 0; valueIndex < reportGraphDataPointer.graphData.dataInfo.length; valueIndex++)
                {
                    // A new day starts only when a time is strictly past the midnight mark. A
                    // sample at exactly 00:00 therefore belongs to the day that ends then. For
                    // example, samples from 00:00 to the next 00:00 give two days: that single
                    // first sample, and the rest.
                    if (timeSeconds > nextDaySeconds)
                    {
                        dayIndex++;
                        nextDaySeconds += 86400;
                    }
                    licalTime += reportGraphDataPointer.graphData.dataInfo.sampleTimeTicks;
                    timeSeconds = licalTime / timeConvert.TimeCoversions.tickSecond;
                }
                // load the indexed lists
                if (dayIndex > 0)
                {
                    dataIndexArrayDailyMax = new long[dayIndex];
                    dataIndexArrayDailyMin = new long[dayIndex];
                    licalTime = reportGraphDataPointer.graphData.dataInfo.startTimeUTCTicks;
                    dayIndex = 0;
                    timeSeconds = licalTime / timeConvert.TimeCoversions.tickSecond;
                    nextDaySeconds = timeSeconds;
                    nextDaySeconds /= 86400;
                    nextDaySeconds *= 86400;
                    if (timeSeconds == nextDaySeconds)
                        dayIndex = 1;
					norvetor.NorveTorData.graphDataValue value1, minValue, maxValue;
					// Sample 0 seeds the running extremes. Array entries start at 0, which is its
					// index.
					value1 = reportGraphDataPointer.GetGraphDataValue(0);
                    minValue = value1;
                    maxValue = value1;
                    for (valueIndex = 0; valueIndex < reportGraphDataPointer.graphData.dataInfo.length; valueIndex++)
                    {
                        if (timeSeconds > nextDaySeconds)
                        {
                            dayIndex++;
                            nextDaySeconds += 86400;
                            // Each new day restarts its extremes at its first sample's index and
                            // value.
                            dataIndexArrayDailyMax[dayIndex - 1] = valueIndex;
                            dataIndexArrayDailyMin[dayIndex - 1] = valueIndex;
                            value1 = reportGraphDataPointer.GetGraphDataValue(valueIndex);
                            minValue = value1;
                            maxValue = value1;
                        }
                        // add the sample time in ticks
                        licalTime += reportGraphDataPointer.graphData.dataInfo.sampleTimeTicks;
                        timeSeconds = licalTime / timeConvert.TimeCoversions.tickSecond;
						norvetor.NorveTorData.graphDataValue value2;
						value2 = reportGraphDataPointer.GetGraphDataValue(valueIndex);
                        // Strict comparisons keep the earliest sample when a value ties the
                        // current extreme.
                        if (maxValue.yValue < value2.yValue)
                        {
                            dataIndexArrayDailyMax[dayIndex - 1] = valueIndex;
                            maxValue = value2;
                        }
                        if (minValue.yValue > value2.yValue)
                        {
                            dataIndexArrayDailyMin[dayIndex - 1] = valueIndex;
                            minValue = value2;
                        }
                    }
                }
            }
		}

        /// <summary>
        /// Puts each sample into at most one of four level bands, using a count-then-fill pass so
        /// each array is allocated at its exact size. A band with no samples stays null.
        /// </summary>
        public void CreateExceedanceReport()
        {
            // create the min max lists
            if (reportGraphDataPointer != null)
            {
                // Also builds the daily min/max arrays, which the exceedance colouring shows as
                // bold.
                CreateDailyMinMaxReport();
                long levelLowLow = 0;
                long levelLowHigh = 0;
                long levelHighHigh = 0;
                long levelHighLow = 0;
                for (int i = 0; i < reportGraphDataPointer.graphData.dataInfo.length; i++)
                {
					norvetor.NorveTorData.graphDataValue value;
					value = reportGraphDataPointer.GetGraphDataValue(i);
                    // The first matching test wins. With levels 0.5, 1.0, 1.5 and 2.0: 0.3 goes to
                    // LowLow, 0.7 to LowHigh, 1.2 to no band, 1.7 to HighLow and 2.5 to HighHigh.
                    // A value equal to a level fails that level's test and moves on.
                    if (value.yValue < lowExceedanceLow)
                        levelLowLow++;
                    else if (value.yValue < lowExceedanceHigh)
                        levelLowHigh++;
                    else if (value.yValue > highExceedanceHigh)
                        levelHighHigh++;
                    else if (value.yValue > highExceedanceLow)
                        levelHighLow++;
                }
                // The second pass must classify exactly as the first did, so that every write
                // lands inside an array sized by the count.
                dataIndexArrayExceedanceLowExceedanceLow = null;
                dataIndexArrayExceedanceLowExceedanceHigh = null;
                dataIndexArrayExceedanceHighExceedanceLow = null;
                dataIndexArrayExceedanceHighExceedanceHigh = null;
                if (levelLowLow > 0)
                {
                    dataIndexArrayExceedanceLowExceedanceLow = new long[levelLowLow];
                }
                if (levelLowHigh > 0)
                {
                    dataIndexArrayExceedanceLowExceedanceHigh = new long[levelLowHigh];
                }
                if (levelHighLow > 0)
                {
                    dataIndexArrayExceedanceHighExceedanceLow = new long[levelHighLow];
                }
                if (levelHighHigh > 0)
                {
                    dataIndexArrayExceedanceHighExceedanceHigh = new long[levelHighHigh];
                }
                levelLowLow = 0;
                levelLowHigh = 0;
                levelHighLow = 0;
                levelHighHigh = 0;
                for (int i = 0; i < reportGraphDataPointer.graphData.dataInfo.length; i++)
                {
					norvetor.NorveTorData.graphDataValue value;
                    value = reportGraphDataPointer.GetGraphDataValue(i);
                    if (value.yValue < lowExceedanceLow)
                        dataIndexArrayExceedanceLowExceedanceLow[levelLowLow++] = i;
                    else if (value.yValue < lowExceedanceHigh)
                        dataIndexArrayExceedanceLowExceedanceHigh[levelLowHigh++] = i;
                    else if (value.yValue > highExceedanceHigh)
                        dataIndexArrayExceedanceHighExceedanceHigh[levelHighHigh++] = i;
                    else if (value.yValue > highExceedanceLow)
                        dataIndexArrayExceedanceHighExceedanceLow[levelHighLow++] = i;
                }
            }
        }

        /// <summary>
        /// Reuses two of the exceedance arrays for the two DG2 bands. Samples below lowDG2 go to
        /// dataIndexArrayExceedanceLowExceedanceLow, and samples from lowDG2 up to but not
        /// including highDG2 go to dataIndexArrayExceedanceLowExceedanceHigh. The counter levelHigh
        /// counts the first band.
        /// </summary>
        public void CreateDG2Report()
        {
            // create the min max lists
            if (reportGraphDataPointer != null)
            {
                CreateDailyMinMaxReport();
                long levelLow = 0;
                long levelHigh = 0;
                for (int i = 0; i < reportGraphDataPointer.graphData.dataInfo.length; i++)
                {
                    norvetor.NorveTorData.graphDataValue value;
                    value = reportGraphDataPointer.GetGraphDataValue(i);
                    // With levelDG2 0.5 and levelOP2 1.0: 0.3 goes to the first array, 0.8 to the
                    // second, and 1.0 or more to neither.
                    if (value.yValue < lowDG2)
                        levelHigh++;
                    else if (value.yValue < highDG2)
                        levelLow++;
                }
                if (levelLow > 0)
                    dataIndexArrayExceedanceLowExceedanceHigh = new long[levelLow];
                if (levelHigh > 0)
                    dataIndexArrayExceedanceLowExceedanceLow = new long[levelHigh];
                levelLow = 0;
                levelHigh = 0;
                for (int i = 0; i < reportGraphDataPointer.graphData.dataInfo.length; i++)
                {
                    norvetor.NorveTorData.graphDataValue value;
                    value = reportGraphDataPointer.GetGraphDataValue(i);
                    if (value.yValue < lowDG2)
                        dataIndexArrayExceedanceLowExceedanceLow[levelHigh++] = i;
                    else if (value.yValue < highDG2)
                        dataIndexArrayExceedanceLowExceedanceHigh[levelLow++] = i;
                }
            }
        }

		#endregion

		#region Grid Color Mangement

        /// <summary>
        /// Row-title highlight for the current report. Only DailyMinMaxSummary can return true.
        /// Every other type leaves black, not highlighted and not bold.
        /// </summary>
        public bool GetGridRowTitleColour(long row, out bool isHighlighed, out Color highlightColour, out bool isBold)
        {
            bool result = false;

            isHighlighed = false;
            highlightColour = Color.Black;
            isBold = false;

            switch (reportType)
            {
                case ReportType.TabularDataDailyMinMax:
                    result = GetGridRowTitleCellColourTabularDataDailyMinMax(row, out isHighlighed, out highlightColour, out isBold);
                    break;
                case ReportType.TabularDataDG2:
                    result = GetGridRowTitleCellColourTabularDataDG2(row, out isHighlighed, out highlightColour, out isBold);
                    break;
                case ReportType.TabularDataExceedance:
                    result = GetGridRowTitleCellColourTabularDataExceedance(row, out isHighlighed, out highlightColour, out isBold);
                    break;
                case ReportType.DailyMinMaxSummary:
                    result = GetGridRowTitleCellColourDailyMinMaxSummary(row, out isHighlighed, out highlightColour, out isBold);
                    break;
            }

            return result;
        }

        public bool GetGridRowTitleCellColourTabularDataDailyMinMax(long row, out bool isHighlighed, out Color highlightColour, out bool isBold)
        {
            bool result = false;

            isHighlighed = false;
            highlightColour = Color.Black;
            isBold = false;

            return result;
        }

        public bool GetGridRowTitleCellColourTabularDataDG2(long row, out bool isHighlighed, out Color highlightColour, out bool isBold)
        {
            bool result = false;

            isHighlighed = false;
            highlightColour = Color.Black;
            isBold = false;

            return result;
        }

        public bool GetGridRowTitleCellColourTabularDataExceedance(long row, out bool isHighlighed, out Color highlightColour, out bool isBold)
        {
            bool result = false;

            isHighlighed = false;
            highlightColour = Color.Black;
            isBold = false;

            return result;
        }

        /// <summary>
        /// Marks a daily summary row red when its day is incomplete. The spare last row and any row
        /// without an entry are not marked.
        /// </summary>
        public bool GetGridRowTitleCellColourDailyMinMaxSummary(long row, out bool isHighlighed, out Color highlightColour, out bool isBold)
        {
            bool result = false;

            isHighlighed = false;
            highlightColour = Color.Black;
            isBold = false;

            if (dailySummary != null && row < dailySummary.Length)
            {
                if (!dailySummary[row].isCompleteDay)
                {
                    result = true;
                    highlightColour = Color.Red;
                    isHighlighed = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Removes the alignment offset before routing, so the index is compared against the sample
        /// indices stored by the report builders. Padding cells before the first sample become
        /// negative and are never highlighted.
        /// </summary>
        public bool GetGridValueCellColour(long index, out bool isHighlighed, out Color highlightColour, out bool isBold)
        {
            bool result = false;

            isHighlighed = false;
            highlightColour = Color.Black;
            isBold = false;

            if (reportViewDataGraphPointer != null && reportViewDataGraphPointer.GetCurrentGraph() >= 0)
            {
				norvetor.NorveTorData viewDataGraph = reportViewDataGraphPointer.GetGraphData(reportViewDataGraphPointer.GetCurrentGraph());
                index -= GetTabularDataAlignmentOffset(ref viewDataGraph);
            }
            if (index >= 0)
            {
                switch (reportType)
                {
                    default:
                        break;
                    case ReportType.TabularDataDailyMinMax:
                        result = GetGridValueCellColourTabularDataDailyMinMax(index, out isHighlighed, out highlightColour, out isBold);
                        break;
                    case ReportType.TabularDataDG2:
                        result = GetGridValueCellColourTabularDataDG2(index, out isHighlighed, out highlightColour, out isBold);
                        break;
                    case ReportType.TabularDataExceedance:
                        result = GetGridValueCellColourTabularDataExceedance(index, out isHighlighed, out highlightColour, out isBold);
                        break;
                    case ReportType.DailyMinMaxSummary:
                        result = GetGridValueCellColourDailyMinMaxSummary(index, out isHighlighed, out highlightColour, out isBold);
                        break;
                }
            }
            return result;
        }

        public bool GetGridValueCellColourDailyMinMaxSummary(long index, out bool isHighlighed, out Color highlightColour, out bool isBold)
        {
            bool result = false;
            isHighlighed = false;
            highlightColour = Color.Black;
            isBold = false;

            return result;
        }

		/// <summary>
		/// Min and max cells are shown bold in their configured colours. The max array is checked
		/// last, so a sample that is both its day's minimum and maximum takes the max colour.
		/// </summary>
		public bool GetGridValueCellColourTabularDataDailyMinMax(long index, out bool isHighlighed, out Color highlightColour, out bool isBold)
		{
			bool result = false;

			isHighlighed = false;
			highlightColour = Color.Black;
			isBold = false;
			int i;
			
			if(dataIndexArrayDailyMin != null) {
                for (i = 0; i < dataIndexArrayDailyMin.Length; i++)
                {
                    if (index == dataIndexArrayDailyMin[i])
                    {
                        highlightColour = ConfigurationStore.Configuration.GetInstance().GetMinMaxColourMin();
						isHighlighed = true;
						isBold = true;
						result = true;
                    }
                }
			}
			if(dataIndexArrayDailyMax != null) {
                for (i = 0; i < dataIndexArrayDailyMax.Length; i++)
                {
                    if (index == dataIndexArrayDailyMax[i])
                    {
                        highlightColour = ConfigurationStore.Configuration.GetInstance().GetMinMaxColourMax();
						isHighlighed = true;
						isBold = true;
						result = true;
                    }
                }
			}

			return result;
		}

        /// <summary>
        /// The OP2 band is checked before the DG2 band. A sample sits in only one of them, so only
        /// one colour can apply. Daily extremes add bold on top of any band colour.
        /// </summary>
        public bool GetGridValueCellColourTabularDataDG2(long index, out bool isHighlighed, out Color highlightColour, out bool isBold)
        {
            bool result = false;

            highlightColour = Color.Black;
            isHighlighed = false;
            isBold = false;
            int i;

			if(dataIndexArrayExceedanceLowExceedanceHigh != null) {
                for (i = 0; i < dataIndexArrayExceedanceLowExceedanceHigh.Length; i++)
                {
                    if (index == dataIndexArrayExceedanceLowExceedanceHigh[i])
                    {
                        highlightColour = ConfigurationStore.Configuration.GetInstance().Getdg2ColourOP2();
						isHighlighed = true;
						result = true;
                    }
                }
			}
			if(dataIndexArrayExceedanceLowExceedanceLow != null) {
                for (i = 0; i < dataIndexArrayExceedanceLowExceedanceLow.Length; i++)
                {
                    if (index == dataIndexArrayExceedanceLowExceedanceLow[i])
                    {
                        highlightColour = ConfigurationStore.Configuration.GetInstance().Getdg2ColourDG2();
						isHighlighed = true;
						result = true;
                    }
                }
			}
			if(dataIndexArrayDailyMin != null) {
                for (i = 0; i < dataIndexArrayDailyMin.Length; i++)
                {
                    if (index == dataIndexArrayDailyMin[i])
                    {
                        isBold = true;
						result = true;
                    }
                }
			}
			if(dataIndexArrayDailyMax != null) {
                for (i = 0; i < dataIndexArrayDailyMax.Length; i++)
                {
                    if (index == dataIndexArrayDailyMax[i])
                    {
                        isBold = true;
						result = true;
                    }
                }
			}

            return result;
        }

        /// <summary>
        /// The four bands never share a sample, so at most one colour is set. Daily minimum and
        /// maximum samples are also made bold.
        /// </summary>
        public bool GetGridValueCellColourTabularDataExceedance(long index, out bool isHighlighed, out Color highlightColour, out bool isBold)
        {
            bool result = false;

            highlightColour = Color.Black;
            isHighlighed = false;
            isBold = false;
            int i;

			if(dataIndexArrayExceedanceLowExceedanceLow != null) {
                for (i = 0; i < dataIndexArrayExceedanceLowExceedanceLow.Length; i++)
                {
                    if (index == dataIndexArrayExceedanceLowExceedanceLow[i])
                    {
                        highlightColour = ConfigurationStore.Configuration.GetInstance().GetExceedanceLowLevelLowColour();
						isHighlighed = true;
						result = true;
                    }
                }
			}
			if(dataIndexArrayExceedanceLowExceedanceHigh != null) {
                for (i = 0; i < dataIndexArrayExceedanceLowExceedanceHigh.Length; i++)
                {
                    if (index == dataIndexArrayExceedanceLowExceedanceHigh[i])
                    {
                        highlightColour = ConfigurationStore.Configuration.GetInstance().GetExceedanceLowLevelHighColour();
						isHighlighed = true;
						result = true;
                    }
                }
			}
			if(dataIndexArrayExceedanceHighExceedanceLow != null) {
                for (i = 0; i < dataIndexArrayExceedanceHighExceedanceLow.Length; i++)
                {
                    if (index == dataIndexArrayExceedanceHighExceedanceLow[i])
                    {
                        highlightColour = ConfigurationStore.Configuration.GetInstance().GetExceedanceHighLevelLowColour();
						isHighlighed = true;
						result = true;
                    }
                }
			}
			if(dataIndexArrayExceedanceHighExceedanceHigh != null) {
                for (i = 0; i < dataIndexArrayExceedanceHighExceedanceHigh.Length; i++)
                {
                    if (index == dataIndexArrayExceedanceHighExceedanceHigh[i])
                    {
                        highlightColour = ConfigurationStore.Configuration.GetInstance().GetExceedanceHighLevelHighColour();
						isHighlighed = true;
						result = true;
                    }
                }
			}
			if (dataIndexArrayDailyMin != null)
			{
                for (i = 0; i < dataIndexArrayDailyMin.Length; i++)
                {
                    if (index == dataIndexArrayDailyMin[i])
                    {
                        isBold = true;
						result = true;
                    }
                }
			}
			if (dataIndexArrayDailyMax != null)
			{
                for (i = 0; i < dataIndexArrayDailyMax.Length; i++)
                {
                    if (index == dataIndexArrayDailyMax[i])
                    {
                        isBold = true;
						result = true;
                    }
                }
			}

			return result;
		}

		#endregion

		#region Graph Stats List View Management

		/// <summary>
		/// Pins each splitter's second panel the first time it is called. The statistics panel gets
		/// the list's preferred height, and the report-type panel gets the grid's preferred width
		/// less 10.
		/// </summary>
		public void FixGraphStatsSplitter()
		{
			if (splitterGraphStats.FixedPanel != FixedPanel.Panel2)
			{
				Size clientSize;
				clientSize = listViewEx1.PreferredSize;
				splitterGraphStats.FixedPanel = FixedPanel.Panel2;
				splitterGraphStats.SplitterDistance = ClientRectangle.Height - clientSize.Height;
			}
			if (splitterReportTypeSelect.FixedPanel != FixedPanel.Panel2)
			{
				Size reportTypeSize;
				reportTypeSize = grid.PreferredSize;
				splitterReportTypeSelect.FixedPanel = FixedPanel.Panel2;
				splitterReportTypeSelect.SplitterDistance = ClientRectangle.Width - (reportTypeSize.Width - 10);
			}

		}

		/// <summary>
		/// Rebuilds the statistics list's seven columns: title, units, minimum, maximum, average,
		/// total and logging rate. It also adds a one-button context menu sized to its text.
		/// </summary>
		public void CreateGraphListView ()
		{
			listViewEx1.Clear ();
			listViewEx1.Columns.Add(WordFiles.Words.GetText (63), 200, HorizontalAlignment.Left);
			listViewEx1.Columns.Add(WordFiles.Words.GetText (126), 70, HorizontalAlignment.Left);
			listViewEx1.Columns.Add(WordFiles.Words.GetText (127), 70, HorizontalAlignment.Left);
			listViewEx1.Columns.Add(WordFiles.Words.GetText (128), 70, HorizontalAlignment.Left);
			listViewEx1.Columns.Add(WordFiles.Words.GetText (129), 70, HorizontalAlignment.Left);
			listViewEx1.Columns.Add(WordFiles.Words.GetText (130), 70, HorizontalAlignment.Left);
			// In a WinForms list view, width -2 asks for the column to be sized to its header. For
			// the last column it fills the remaining width.
			listViewEx1.Columns.Add(WordFiles.Words.GetText (78), -2, HorizontalAlignment.Left);
			listViewEx1.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler (listViewEx1_ItemSelectionChanged);
			System.Windows.Forms.ToolStripDropDownButton listMenuItemRecording = new System.Windows.Forms.ToolStripDropDownButton( WordFiles.Words.GetTextButton (171), null, listMenuProperties);
			listViewEx1.ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip ();
			listViewEx1.ContextMenuStrip.Items.Add (listMenuItemRecording);
			listViewEx1.ContextMenuStrip.Dock = DockStyle.None;
			listMenuItemRecording.ShowDropDownArrow = false;
			Graphics gx = this.CreateGraphics();
			SizeF size;
			size = gx.MeasureString (listMenuItemRecording.Text, listViewEx1.ContextMenuStrip.Font);
			listMenuItemRecording.Width = (int)size.Width;
			gx.Dispose ();
		}

		/// <summary>
		/// Opens the parent form's time properties only when a statistics row is selected.
		/// </summary>
		void listMenuProperties (object sender, EventArgs e)
		{
			if (listViewEx1.SelectedItems.Count > 0) {
				parentForm.DisplayCurrentGraphTimeProperties ();
			}
		}

		/// <summary>
		/// Row Tags hold the graph number given in ListViewAddGraphItem.
		/// </summary>
		void listViewEx1_ItemSelectionChanged (object sender, ListViewItemSelectionChangedEventArgs e)
		{
			if (e.IsSelected) {
				int selectedGraph;
				int index = e.ItemIndex;
				if (index < listViewEx1.Items.Count) {
					ListViewItem item = listViewEx1.Items [index];
					if (item.Tag != null) {
						selectedGraph = (int)item.Tag;
					}
				}
			}
		}

		/// <summary>
		/// Recolours each row's colour prompt from its graph's current colour and retints the grid
		/// headers to the current graph. Callers must have set reportViewDataGraphPointer through
		/// SetGraphDataPointer first.
		/// </summary>
		public void UpdateGraphListView () {
			{
				int graphNumber;
				Color graphColor;
				for (int i = 0; i < listViewEx1.Items.Count; i++) {
					graphNumber = Convert.ToInt32 (listViewEx1.Items [i].Tag);
					graphColor = reportViewDataGraphPointer.GetGraphColor (graphNumber);
					listViewEx1.SetColorPromptColor (i, 0, graphColor);
				}
			}
			listViewEx1.Refresh ();
			grid.ColumnHeadersDefaultCellStyle.ForeColor = reportViewDataGraphPointer.GetGraphColor (reportViewDataGraphPointer.GetCurrentGraph ());
            grid.Refresh();
		}

		/// <summary>
		/// Removes the first row whose Tag equals graphNumber. Setting count to 0 ends the search
		/// after a match. The list height and column widths are then recomputed.
		/// </summary>
		void ListViewRemoveGraphItem (int graphNumber) {
			int index;
			int count;
			int i;
			index = -1;
			count = listViewEx1.Items.Count;
			for (i = 0; i < count; i++) {
				if ((int)listViewEx1.Items [i].Tag == graphNumber) {
					index = i;
					count = 0;
				}
			}
			if (index >= 0) {
				listViewEx1.RemoveRow (index);
			}
			ResizeGraphListViewHeight ();
			AutoSizeGraphListViewColumns ();
		}

		/// <summary>
		/// Adds one statistics row for a graph, tagged with its number. The splitter is pinned
		/// first so the panel holds its size, then UpdateGraphListStats replaces the placeholder
		/// texts with real values.
		/// </summary>
		void ListViewAddGraphItem (int graphNumber)
		{
			FixGraphStatsSplitter ();
			if (reportViewDataGraphPointer != null) {
				norvetor.NorveTorData graphData = reportViewDataGraphPointer.GetGraphData (graphNumber);
				if(graphData != null) {
					Color graphColor = reportViewDataGraphPointer.GetGraphColor (graphNumber);
					ListViewItem listViewItem = listViewEx1.CreateListColorPromptItem (graphData.GetGraphTitle (), graphColor,"");
					listViewItem.Tag = graphNumber;
					listViewEx1.CreateListSubItem (ref listViewItem, graphData.graphData.dataUnits.unitName);
					listViewEx1.CreateListSubItem (ref listViewItem, "<min>");
					listViewEx1.CreateListSubItem (ref listViewItem, "<max>");
					listViewEx1.CreateListSubItem (ref listViewItem, "<avg>");
					listViewEx1.CreateListSubItem (ref listViewItem, "<total>");
					listViewEx1.CreateListSubItem (ref listViewItem, "<logging rate>");

					UpdateGraphListStats ();
					ResizeGraphListViewHeight ();
					AutoSizeGraphListViewColumns ();
				}
			}
		}

		/// <summary>
		/// Fits every column to its content after rows are added or removed.
		/// </summary>
		void AutoSizeGraphListViewColumns ()
		{
			listViewEx1.AutoResizeColumn (0, ColumnHeaderAutoResizeStyle.ColumnContent);
			listViewEx1.AutoResizeColumn (1, ColumnHeaderAutoResizeStyle.ColumnContent);
			listViewEx1.AutoResizeColumn (2, ColumnHeaderAutoResizeStyle.ColumnContent);
			listViewEx1.AutoResizeColumn (3, ColumnHeaderAutoResizeStyle.ColumnContent);
			listViewEx1.AutoResizeColumn (4, ColumnHeaderAutoResizeStyle.ColumnContent);
			listViewEx1.AutoResizeColumn (5, ColumnHeaderAutoResizeStyle.ColumnContent);
			listViewEx1.AutoResizeColumn (6, ColumnHeaderAutoResizeStyle.ColumnContent);
		}

		/// <summary>
		/// Refreshes units, visible min, max, average, total and logging rate for each tagged row.
		/// BeginUpdate and EndUpdate batch the changes into one repaint.
		/// </summary>
		public void UpdateGraphListStats () {
			listViewEx1.BeginUpdate ();
			{
				ListViewItem listViewItem;
				int i;
				int graphNumber;
				norvetor.NorveTorData viewDataGraph;
				float min = 0;
				float max = 0;
				float avg = 0;
				double total = 0;
				if (reportViewDataGraphPointer != null) {
					bool calcTotal;
					string txt;
					string timeValue;
					long timeHours;
					long timeMinutes;
					long timeSecs;
					for (i = 0; i < listViewEx1.Items.Count; i++) {
						listViewItem = listViewEx1.Items [i];
						if (listViewItem.Tag != null) {
							graphNumber = (int)listViewItem.Tag;
							viewDataGraph = reportViewDataGraphPointer.GetGraphData (graphNumber);
							if(viewDataGraph != null) {
								listViewItem.SubItems [1].Text = viewDataGraph.graphData.dataUnits.unitName;
								reportViewDataGraphPointer.GetGraphVisibleMinMaxAvgTotal (graphNumber, out min, out max, out avg, out total);
								calcTotal = false;
								txt = "";
								// Sensor type 0 turns the sum into a volume (sum × sample seconds
								// / 1000) with an "(m3)" suffix. Type 1 shows no total, and any
								// other type shows the raw sum.
								switch (viewDataGraph.graphData.dataCalibration.sensorTypeCode) {
								case 0:
									total *= viewDataGraph.graphData.dataInfo.sampleTimeTicks / timeConvert.TimeCoversions.tickSecond;
									total /= 1000.0;
									txt = " (m3)";
									calcTotal = true;
									break;
								case 1:
									calcTotal = false;
									break;
								default:
									calcTotal = true;
									break;
								}
								listViewItem.SubItems [2].Text = Convert.ToString (min);
								listViewItem.SubItems [3].Text = Convert.ToString (max);
								listViewItem.SubItems [4].Text = Convert.ToString (avg);
								if (calcTotal) {
									// The total uses the invariant culture, while minimum, maximum
									// and average use Convert.ToString with the current culture.
									listViewItem.SubItems [5].Text = total.ToString ("0.00", CultureInfo.InvariantCulture) + txt;
								} else {
									listViewItem.SubItems [5].Text = "        ";
								}
								long sampleTime;
								// Splits the sample period into hours, minutes and seconds. A
								// period in a single unit uses that unit's text, with a separate
								// text when the count is 1. Anything mixed or zero becomes
								// hh:mm:ss. For example, 900 s gives minutes with 15, and 90 s
								// gives "00:01:30".
								sampleTime = (long)(viewDataGraph.graphData.dataInfo.sampleTimeTicks / timeConvert.TimeCoversions.tickSecond);
								timeHours = sampleTime / 3600;
								long hourFrac;
								hourFrac = sampleTime % 3600;
								timeMinutes = hourFrac / 60;
								long minFrac;
								minFrac = hourFrac % 60;
								timeSecs = minFrac;
								if(timeSecs > 0 && timeMinutes == 0 && timeHours == 0) {
									if(timeSecs == 1) {
										timeValue = WordFiles.Words.GetTextD(120,timeSecs);
									} else {
										timeValue = WordFiles.Words.GetTextD(123,timeSecs);
									}
								} else if(timeSecs == 0 && timeMinutes > 0 && timeHours == 0) {
									if(timeMinutes == 1) {
										timeValue = WordFiles.Words.GetTextD(121,timeMinutes);
									} else {
										timeValue = WordFiles.Words.GetTextD(124,timeMinutes);
									}
								} else if(timeSecs == 0 && timeMinutes == 0 && timeHours > 0) {
									if(timeHours == 1) {
										timeValue = WordFiles.Words.GetTextD(122,timeHours);
									} else {
										timeValue = WordFiles.Words.GetTextD(125,timeHours);
									}
								} else {
									timeValue = timeHours.ToString("00");
									timeValue += ":";
									timeValue += timeMinutes.ToString("00");
									timeValue += ":";
									timeValue += timeSecs.ToString("00");
								}
								listViewItem.SubItems [6].Text = timeValue;
							}
						}
					}
				}
			}
			listViewEx1.EndUpdate ();
		}

		/// <summary>
		/// Sizes the statistics panel. It grows the panel to fit the header plus all rows when it
		/// is too small, but never above half the height, and shrinks a panel taller than half. An
		/// empty list moves the splitter to the bottom.
		/// </summary>
		void ResizeGraphListViewHeight () {
			if (listViewEx1.Items.Count > 0) {
				ListViewItem item = listViewEx1.Items [0];
				int listViewHeight = splitterGraphStats.Panel2.Bounds.Height;
				int maxListViewHeight = splitterGraphStats.ClientRectangle.Height / 2;
				// One row height is added for the header. For example, 3 rows of 17 px need 68.
				// With a 400 px client and a 4 px splitter, the splitter goes to 400 - 68 - 8 =
				// 324, which is not below the 200 px half and so is kept.
				int requiredHeight = (listViewEx1.Items.Count + 1) * item.Bounds.Height;
				if (listViewHeight < requiredHeight) {
					if (splitterGraphStats.Panel1.Bounds.Height > splitterGraphStats.Panel2.Bounds.Height) {
						if (splitterGraphStats.SplitterDistance > maxListViewHeight) {
							int splitterPos = splitterGraphStats.ClientRectangle.Height - requiredHeight;
							splitterPos -= splitterGraphStats.SplitterWidth * 2;
							if (splitterPos < maxListViewHeight) {
								splitterPos = maxListViewHeight;
							}
							splitterGraphStats.SplitterDistance = splitterPos;
							return;
						}
					}
				}
				if(listViewHeight > maxListViewHeight) {
					splitterGraphStats.SplitterDistance = maxListViewHeight;
				}
			} else {
				splitterGraphStats.SplitterDistance = splitterGraphStats.ClientRectangle.Height;
			}
		}
		/// <summary>
		/// Passes a mouse-enter on to the parent form's DoMouseLeave.
		/// </summary>
		private void ReportViewDataGraph_MouseEnter (Object sender, EventArgs e)
		{
			parentForm.DoMouseLeave ();
		}

		#endregion

		#region Graph Management

		public void InitialiseGraph ()
		{
		}

		public void RemoveingCurrentGraph (int graphNumber) {
			// called after the current graph is deleted
			ListViewRemoveGraphItem (graphNumber);
		}

		#endregion
        #region Printing and Daily Summary

        /// <summary>
        /// Hands page rendering to the grid, which BeginPrint supplies with the titles and level
        /// lines.
        /// </summary>
        public void documentPrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            grid.documentPrintPage(sender, e);
        }

        /// <summary>
        /// Builds one DailySummaryDataReportStruct per day. The day rule is the same as in
        /// CreateDailyMinMaxReport: a sample at exactly midnight belongs to the day it closes. A
        /// day with no samples is never created, so dailySummary stays null without a graph.
        /// </summary>
        public void CreateDailySummaryReport()
        {
            dailySummary = null;
            if (reportGraphDataPointer != null)
            {
                long dayIndex;
                long logTime;
                long timeSeconds;
                long valueIndex;
                // get days
                dayIndex = 0;
                logTime = reportGraphDataPointer.graphData.dataInfo.startTimeUTCTicks;
                timeSeconds = logTime / timeConvert.TimeCoversions.tickSecond;
                long nextDayTime;
                nextDayTime = timeSeconds;
                nextDayTime /= 86400;
                nextDayTime *= 86400;
                if (timeSeconds == nextDayTime)
                    dayIndex = 1;
                for (valueIndex = 0; valueIndex < reportGraphDataPointer.graphData.dataInfo.length; valueIndex++)
                {
                    if (timeSeconds > nextDayTime)
                    {
                        dayIndex++;
                        nextDayTime += 86400;
                    }
                    logTime += reportGraphDataPointer.graphData.dataInfo.sampleTimeTicks;
                    timeSeconds = logTime / timeConvert.TimeCoversions.tickSecond;
                }
                // load the indexed lists
                if (dayIndex > 0)
                {
                    // The daily min/max index arrays are re-created here but not filled by this
                    // method.
                    dailySummary = new DailySummaryDataReportStruct[dayIndex];
                    dataIndexArrayDailyMax = new long[dayIndex];
                    dataIndexArrayDailyMin = new long[dayIndex];
                    logTime = reportGraphDataPointer.graphData.dataInfo.startTimeUTCTicks;
                    dayIndex = 0;
                    timeSeconds = logTime / timeConvert.TimeCoversions.tickSecond;
                    nextDayTime = timeSeconds;
                    nextDayTime /= 86400;
                    nextDayTime *= 86400;
					norvetor.NorveTorData.graphDataValue value1;
                    value1 = reportGraphDataPointer.GetGraphDataValue(0);
                    // Seeds day 0 from the first sample, in case the data starts exactly at
                    // midnight and the loop does not begin a new day at sample 0.
                    dailySummary [0].maximum = value1.yValue;
                    dailySummary [0].minimum = value1.yValue;
                    dailySummary [0].maximumTime = logTime;
                    dailySummary [0].minimumTime = logTime;
                    dailySummary [0].total = 0;
                    dailySummary [0].pointCount = 0;
                    dailySummary [0].isCompleteDay = false;
                    long timeWindowStart;
                    long timeWindowEnd;
                    // The window bounds are configured as seconds after midnight. They are moved
                    // onto the first day's midnight here and advanced by a day each time a window
                    // closes.
                    timeWindowStart = ConfigurationStore.Configuration.GetInstance().GetDailySummaryTimeWindowStart();
                    timeWindowEnd = ConfigurationStore.Configuration.GetInstance().GetDailySummaryTimeWindowEnd();
                    timeWindowStart += nextDayTime;
                    timeWindowEnd += nextDayTime;
                    bool isTimeWindow = false;
                    double timeWindowTotal;
                    long timeWindowPointCount;
                    timeWindowTotal = 0;
                    timeWindowPointCount = 0;
                    bool previousWasFullDay = false;
                    if (timeSeconds == nextDayTime)
                        dayIndex = 1;
                    // True when the first sample lies exactly one sample period after midnight, so
                    // the first day can still count as complete. For example, 15-minute data
                    // starting at 00:15 qualifies, while data starting at 10:00 does not.
                    if (timeSeconds * timeConvert.TimeCoversions.tickSecond == nextDayTime * timeConvert.TimeCoversions.tickSecond + reportGraphDataPointer.graphData.dataInfo.sampleTimeTicks)
                        previousWasFullDay = true;
				for (valueIndex = 0; valueIndex < reportGraphDataPointer.graphData.dataInfo.length; valueIndex++)
				{
					value1 = reportGraphDataPointer.GetGraphDataValue(valueIndex);
                        // Starting a new day re-initialises that day's extremes and totals from
                        // the current sample.
                        if (timeSeconds > nextDayTime)
                        {
                            // next day
                            dayIndex++;
                            nextDayTime += 86400;
                            // initialise
                            dailySummary [dayIndex - 1].maximum = value1.yValue;
                            dailySummary [dayIndex - 1].minimum = value1.yValue;
                            dailySummary [dayIndex - 1].maximumTime = logTime;
                            dailySummary [dayIndex - 1].minimumTime = logTime;
                            dailySummary [dayIndex - 1].total = 0;
                            dailySummary [dayIndex - 1].pointCount = 0;
                            dailySummary [dayIndex - 1].isCompleteDay = false;
                            if (dayIndex > 1)
                            {
                                // every day after the first starts at midnight
                                previousWasFullDay = true;
                            }
                        }
                        // The window is (start, end], open at the start. With a 08:00-09:00 window
                        // and 15-minute samples, 08:00 is skipped and 08:15 opens the window, so
                        // 08:15 to 09:00 give four points. When start equals end the window never
                        // opens.
                        if (isTimeWindow == false)
                        {
                            // if between start & end times then initialise
                            if (timeSeconds > timeWindowStart && timeSeconds <= timeWindowEnd)
                            {
                                timeWindowTotal = value1.yValue;
                                timeWindowPointCount = 1;
                                isTimeWindow = true;
                                
                            }
                        }
                        else
                        {
                            if (timeSeconds <= timeWindowEnd)
                            {
                                timeWindowTotal += value1.yValue;
                                timeWindowPointCount++;
							}

						}

						// Closes the window on the first sample at or past its end. The totals are
						// stored on the current day only if the window opened, and the window
						// moves to the next day.
						if (timeSeconds >= timeWindowEnd)
						{
							if (isTimeWindow)
							{
								dailySummary[dayIndex - 1].timeWindowTotal = timeWindowTotal;
								dailySummary[dayIndex - 1].timeWindowPointCount = timeWindowPointCount;
							}
							isTimeWindow = false;
                            timeWindowStart += 86400;
                            timeWindowEnd += 86400;
							timeWindowPointCount = 0;
						}
						// accumulate
						dailySummary[dayIndex - 1].date = logTime - reportGraphDataPointer.graphData.dataInfo.sampleTimeTicks;
						dailySummary[dayIndex - 1].total += value1.yValue;
						dailySummary[dayIndex - 1].pointCount++;
						// maintain extremes
						if (dailySummary[dayIndex - 1].maximum < value1.yValue)
						{
							dailySummary[dayIndex - 1].maximum = value1.yValue;
							dailySummary[dayIndex - 1].maximumTime = logTime;
						}
						if (dailySummary[dayIndex - 1].minimum > value1.yValue)
						{
							dailySummary[dayIndex - 1].minimum = value1.yValue;
							dailySummary[dayIndex - 1].minimumTime = logTime;
						}
						// complete day
						if (timeSeconds >= nextDayTime)
						{
							if (previousWasFullDay)
							{
								dailySummary[dayIndex - 1].isCompleteDay = true;
							}
						}
						logTime += reportGraphDataPointer.graphData.dataInfo.sampleTimeTicks;
						timeSeconds = logTime / timeConvert.TimeCoversions.tickSecond;
					}
					// normalise
					for (valueIndex = 0; valueIndex < dailySummary.Length; valueIndex++)
					{
						// Average is total divided by point count, and a day with no points keeps
						// an average of 0.
						if (dailySummary[valueIndex].pointCount > 0)
						{
							dailySummary[valueIndex].average = dailySummary[valueIndex].total;
							dailySummary[valueIndex].average /= dailySummary[valueIndex].pointCount;
                        }
                    }
                }
            }
        }

		#endregion
}
}
