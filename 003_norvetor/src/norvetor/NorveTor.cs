/*
 * Implements a Windows Forms control that holds a set of data series in numbered slots, keeps a
 * draw order whose first entry is the current graph, and works out the shared X range and rounded
 * Y ranges used to draw them. Series enter through AddGraphData or NewGraphData, and both feed
 * AddGraphToDrawOrder and then UpdateGraphScaling. UpdateGraphScaling calls
 * CalculateGraphXAxisRange for the X span and ends with ZoomFull. The slot array mGraphData and
 * the index array mGraphDrawOrder are the shared state, and almost every method walks them side by
 * side up to mMaxGraphs. Each constructor sets the menu text, then calls Initialise, and OnCreate
 * must run afterwards to build fonts and the initial layout.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace norvetor {

    public partial class NorveTor : System.Windows.Forms.Control {

        private System.ComponentModel.IContainer components;
        const int GRAPH_MIN_3D_WIDTH = 3; //don't allow 3d graph to get to thin
        const int GRAPH_MIN_Y_SCALE_SPACING = 1;
        const int GRAPH_MIN_Y_SCALE_WIDTH = 8;
        const int GRAPH_MAX_Y_SCALE_WIDTH = 11;
        /// <summary>
        /// Starting slot count, and the step by which AddGraphData grows the slots when every slot
        /// is taken. UpdateGraphScaling also uses it as the number of level-line entries checked
        /// per graph.
        /// </summary>
        const int GRAPH_INITIAL_GRAPH_COUNT = 10;
        const long GRAPH_SCROLL_BAR_MAX_VALUE = 268435455;

        /// <summary>
        /// Number of entries in both mGraphData and mGraphDrawOrder, which every loop in this class
        /// uses as its bound; the two arrays must stay the same length.
        /// </summary>
        private int mMaxGraphs;
        public XAxisSizeStruct mGraphSize;
        public GraphAxisType mGraphXAxisType;

        /// <summary>
        /// Graph slots indexed by graph number; a null entry is a free slot that AddGraphData can
        /// fill.
        /// </summary>
        private NorveTorData[] mGraphData;
        /// <summary>
        /// Graph numbers in drawing priority: entry 0 is the current graph, entry 1 is the
        /// secondary graph, and -1 marks an unused position. All used entries sit before the -1
        /// tail, because every shift in this class moves entries toward the end or compacts them
        /// toward the front.
        /// </summary>
        public int[] mGraphDrawOrder;
        private GraphColourStruct mGraphColours;
        private GraphFontInfoStruct mTextFont;
        private GraphFontInfoStruct mAxisFont;
        private GraphFontInfoStruct mTitleFont;
        public int mXAxisTextAngle;
        private int mAxisNameXPosLeft;

        private basicRegion.BasicRegion mGraphRegion;
        private basicRegion.BasicRegion mRealGraphRegion;
        private basicRegion.BasicRegion mTotalRegion;
        private basicRegion.BasicRegion mBorderRegion;
        private basicRegion.BasicRegion m2DXAxisRegion;
        private basicRegion.BasicRegion m2DYAxisRegion;
        private basicRegion.BasicRegion mGraphTitleRegion;
        private basicRegion.BasicRegion mInitialRegion;



        /// <summary>
        /// Static, so one instance is shared by every control in the process, as is its initialised
        /// flag below.
        /// </summary>
        private static basicRegion.BasicRegion sInitialGraphRegion;//region use for scaling text when not drawing

        private static bool sInitialGraphRegionInitialised;

        private float mGraphWidth3d;
        private float mGraphHeight3d;
        private long mXTimePerDisplayDivision;
        private float mXPixelsPerDisplayDivision;
        private GraphSelectRectangleStruct mGraphAreaSelect;
        private bool mGraphInitialised;
        private bool mAllowCursorLine;
        public bool mAllowGraphDrawing;
        private long mLastVerticalScrollValue;
        private long mLastHorizontalScrollValue;
        private long mVertScrollMaxValue;
        private int mCursorLineColumn;
        private int mGraphLineCount;
        public GraphFlagsStruct mGraphFlags;
        private GraphRedrawType mRedrawType;
        private GraphMode mGraphMode;
        private GraphMode mGraphModeLast;

        private GraphTranslatableTextStruct mTranslatableText;

        private GraphTextStruct mUpdateTextItem;
        private bool mUpdateTextItemValid;

        private System.Windows.Forms.ContextMenu mGraphMenu;
        private System.Windows.Forms.MenuItem[] mLineTypeMenuItems;
        private System.Windows.Forms.MenuItem mGraph3DItem;
        private System.Windows.Forms.MenuItem[] mZoomMenuItems;
        private System.Windows.Forms.Cursor mCursorZoomYStart;
        private System.Windows.Forms.Cursor mCursorZoomYEnd;
        private System.Windows.Forms.Cursor mCursorZoomXStart;
        private System.Windows.Forms.Cursor mCursorZoomXEnd;
        private System.Windows.Forms.Cursor mCursorZoomXYStart;
        private System.Windows.Forms.Cursor mCursorZoomXYEnd;
        private System.Windows.Forms.Cursor mCursorZoomX;

        private bool mIsPrinting;

        //graph background colours
        public const int mBackgroundColorStartR = 184;
        public const int mBackgroundColorStartG = 208;
        public const int mBackgroundColorStartB = 242;

        private const int mBackgroundColorEndR = 252;
        private const int mBackgroundColorEndG = 252;
        private const int mBackgroundColorEndB = 252;

        private const int AXIS_3D_COLOUR_R = 202;
        private const int AXIS_3D_COLOUR_G = 197;
        private const int AXIS_3D_COLOUR_B = 235;


        private const long MAX_SCREEN_Y_COORD = 15000;
        private const long MIN_SCREEN_Y_COORD = -15000;
        /// <summary>
        /// Limits on polygon size; the printer limit is the smaller of the two, and
        /// mMaxPolygonDrawSize holds whichever one is in force.
        /// </summary>
        private const int GRAPH_MAX_POLY_SIZE = 4000;
        private const int GRAPH_MAX_PRINTER_POLY_SIZE = 500;

        private int mMaxPolygonDrawSize;

        private Bitmap bmDoubleBuffer;

        private bool mRightClickMenuDisplayed;
        private TextBox mTextBox;

        public long mCursorTime;
        private long mTextPointIndex;
        private textBoxMoveMode mTextSizeMode;

        private VScrollBar mVScrollBar;
        private HScrollBar mHScrollBar;


        /// <summary>
        /// Parameterless constructor that uses the same steps as the full constructor, with Arial 8
        /// fonts and fixed flag values.
        /// </summary>
        public NorveTor() {
            this.components = new System.ComponentModel.Container();

            // SetText runs before Initialise, so the translatable menu strings are already set
            // when Initialise builds the right-click menu.
            this.SetText();

            this.mGraphFlags.allowFontScaling = true;

            this.Initialise(GraphAxisType.TimeAxis, "Arial", System.Drawing.FontStyle.Regular, 8, "Arial", System.Drawing.FontStyle.Regular, 8, true, true, true, true, true, false, true, false);
        }

        //constructor
        public NorveTor(GraphAxisType graphXAxisType, string axisFontName, System.Drawing.FontStyle axisFontStyle, float axisFontSize,
                                     string textFontName, System.Drawing.FontStyle textFontStyle, float textFontSize, bool displayGrid,
                                     bool displayGraphText, bool snapToGraph, bool displayCursorLine, bool displayGraphTextBorder, bool displayYAxisZero,
                                     bool highlightHighlightData, bool alignDayMonthBoundary) {
            this.components = new System.ComponentModel.Container();

            this.SetText();

            this.mGraphFlags.allowFontScaling = true;

            this.Initialise(graphXAxisType, axisFontName, axisFontStyle, axisFontSize, textFontName, textFontStyle, textFontSize, displayGrid,
                             displayGraphText, snapToGraph, displayCursorLine, displayGraphTextBorder, displayYAxisZero, highlightHighlightData,
                             alignDayMonthBoundary);

        }


        /// <summary>
        /// Must run after construction: it creates the three fonts from the sizes Initialise
        /// stored, and only then calls OnCalcSize, which can depend on those fonts. It records the
        /// current mode as the last mode and always returns 0.
        /// </summary>
        public int OnCreate() {

            //set default fonts
            CreateFont(mTextFont.fontSize, ref mTextFont);
            CreateFont(mAxisFont.fontSize, ref mAxisFont);
            CreateFont(mTitleFont.fontSize, ref mTitleFont);

            OnCalcSize();

            mGraphModeLast = mGraphMode;

            return (0);
        }

        /// <summary>
        /// Loads bracketed placeholder labels for every menu entry, so the menu is usable before a
        /// caller supplies translated text through the full overload.
        /// </summary>
        public void SetText() {
            this.SetText("<Zoom>", "<Zoom X>", "<Zoom Y>", "<Zoom XY>", "<Zoom Out>", "<Zoom Full>", "<Zoom Day>", "<Zoom Week>", "<Zoom Month>", "<Zoom Time Period>", "<Graph Type>", "<Points>", "<Line>", "<Filled Line>"
                                   , "<Ribbon>", "<Bar>", "<Step Line>", "<Step Line Filled>", "<Bar Spaced>", "<Display 3D>", "<Graph Select>", "<Cursor Position>", "<Text>", "<Add Text>", "<Add Point Text>"
                                   , "<Edit Text>", "<Delete Text>", "<Remove Graph>");
        }

        /// <summary>
        /// Stores each label in mTranslatableText and then rebuilds the right-click menu. The
        /// rebuild is what lets changed labels appear in an existing menu, so it must stay the last
        /// step.
        /// </summary>
        public void SetText(string zoomText, string zoomXText, string zoomYText, string zoomXYText, string zoomOutText, string zoomFullText,
                     string zoomDayText, string zoomWeekText, string zoomMonthText, string zoomTimePeriodText,
                     string typeText, string typePointsText, string typeLineText, string typeFilledLineText,
                     string typeRibbonText, string typeBarText, string typeStepLine, string typeStepLineFilled,
                     string typeBarSpaced, string display3D, string graphSelectText, string cursorPositionText, string textText,
                     string addText, string addPointText, string editText, string deleteText, string removeGraphText) {

            this.mTranslatableText.zoomText = zoomText;
            this.mTranslatableText.zoomXText = zoomXText;
            this.mTranslatableText.zoomYText = zoomYText;
            this.mTranslatableText.zoomXYText = zoomXYText;
            this.mTranslatableText.zoomOutText = zoomOutText;
            this.mTranslatableText.zoomFullText = zoomFullText;
            this.mTranslatableText.zoomDayText = zoomDayText;
            this.mTranslatableText.zoomWeekText = zoomWeekText;
            this.mTranslatableText.zoomMonthText = zoomMonthText;
            this.mTranslatableText.zoomTimePeriodText = zoomTimePeriodText;
            this.mTranslatableText.typeText = typeText;
            this.mTranslatableText.typePointsText = typePointsText;
            this.mTranslatableText.typeLineText = typeLineText;
            this.mTranslatableText.typeFilledLineText = typeFilledLineText;
            this.mTranslatableText.typeBarText = typeBarText;
            this.mTranslatableText.typeStepLine = typeStepLine;
            this.mTranslatableText.typeStepLineFilled = typeStepLineFilled;
            this.mTranslatableText.typeBarSpaced = typeBarSpaced;
            this.mTranslatableText.display3D = display3D;
            this.mTranslatableText.graphSelectText = graphSelectText;
            this.mTranslatableText.cursorPositionText = cursorPositionText;
            this.mTranslatableText.typeRibbonText = typeRibbonText;
            this.mTranslatableText.textText = textText;
            this.mTranslatableText.addText = addText;
            this.mTranslatableText.addPointText = addPointText;
            this.mTranslatableText.editText = editText;
            this.mTranslatableText.deleteText = deleteText;
            this.mTranslatableText.removeGraphText = removeGraphText;

            this.CreateGraphRightClickMenu();
        }


        /// <summary>
        /// Puts the control into its default state: normal mode, no graph data, default colours,
        /// flags taken from the arguments, empty layout regions and the context menu. It runs only
        /// from the constructors, before OnCreate.
        /// </summary>
        private void Initialise(GraphAxisType graphXAxisType, string axisFontName, System.Drawing.FontStyle axisFontStyle, float axisFontSize,
                               string textFontName, System.Drawing.FontStyle textFontStyle, float textFontSize, bool displayGrid,
                               bool displayGraphText, bool snapToGraph, bool displayCursorLine, bool displayGraphTextBorder, bool displayYAxisZero,
                               bool highlightHighlightData, bool alignDayMonthBoundary) {
            const string FONT_NAME = "Arial";

            this.SetDisplayDateOnTimeAxis(true);

            mGraphMode = GraphMode.Normal;
            mGraphModeLast = GraphMode.Normal;
            mGraphFlags.repeatZoom = true;

            this.IsPrinting(false);

            mMaxGraphs = 0;
            mMaxGraphs = 0;

            mGraphData =null;
            mGraphDrawOrder = null;

            mGraphColours = new GraphColourStruct();
            // Sizes the graph slots before the loop further down clears mGraphData and
            // mGraphDrawOrder up to mMaxGraphs; without this call the arrays stay null.
            this.UpdateMaxGraphCount(GRAPH_INITIAL_GRAPH_COUNT);

            this.mGraphColours.levelLineColour = System.Drawing.Color.Black;
            this.mGraphColours.backgroundColor = System.Drawing.Color.White;
            this.mGraphColours.gridColor = System.Drawing.Color.Gray;
            this.mGraphColours.axisColor = System.Drawing.Color.Black;

            this.mGraphColours.levelLineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.mGraphColours.levelLineWidth = 1;

            this.mGraphColours.gridStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.mGraphColours.gridWidth = 1;

            this.mGraphColours.overrideCurrentGraphSettings = false;
            this.mGraphColours.currentLineDashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.mGraphColours.currentLineWidth = 1;

            this.mGraphColours.overrideSecondaryGraphSettings = false;
            this.mGraphColours.secondaryLineDashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.mGraphColours.secondaryLineWidth = 1;

            this.SetGraphTransparancyPercentage(15);

            this.mGraphInitialised = false;
            this.mAllowGraphDrawing = true;

            this.mXAxisTextAngle = 0;

            this.mGraphXAxisType = graphXAxisType;

            this.mGraphFlags.displaySecondaryGraphYAxis = true;
            this.mGraphFlags.displayXAxis = true;
            this.mGraphFlags.singleYAxis = false;
            this.mGraphFlags.displayYAxisName = false;
            this.mGraphFlags.displayYAxisNameAdjustGraphRight = false;
            this.mGraphFlags.displayGrid = displayGrid;
            this.mGraphFlags.displayGraphText = displayGraphText;
            this.mGraphFlags.snapToGraph = snapToGraph;
            // Snapping is turned off for a data X axis whatever the caller passed in.
            if (this.mGraphXAxisType == GraphAxisType.DataAxis) {
                this.mGraphFlags.snapToGraph = false; //feature not possible with data xaxis
            }

            this.mGraphFlags.displayCursorLine = displayCursorLine;
            this.mGraphFlags.displayGraphTextBorder = displayGraphTextBorder;
            this.mGraphFlags.displayYAxisZero = displayYAxisZero;
            this.mGraphFlags.highlightHighlightData = highlightHighlightData;
            this.mGraphFlags.alignDayMonthBoundary = alignDayMonthBoundary;
            this.mGraphFlags.display3DGraph = false;
            this.mGraphFlags.displayAllGraphsText = true;
            this.mGraphFlags.displayYaxisDivisions = true;
            this.mGraphFlags.displayGraphTitles = true;
            this.mGraphFlags.displayHideGraphTitles = false;

            this.mGraphFlags.drawBorder = false;
            this.mGraphFlags.displayXAxisDivisions = true;
            this.mGraphFlags.graphFullWidthNoAxis = false;
            this.mGraphFlags.displayAllGraphsText = false;
            this.mLastVerticalScrollValue = 0;
            this.mLastHorizontalScrollValue = 0;

            // Every slot starts empty and every draw-order entry starts as -1, so GetCurrentGraph
            // returns -1 until a graph is added.
            for (int i = 0; i < this.mMaxGraphs; i++) {
                this.mGraphData[i] = null;
                this.mGraphDrawOrder[i] = -1;
            }
            // Starting X range used until CalculateGraphXAxisRange replaces it from real data; the
            // visible window is set to the whole range.
            mGraphSize.graphSizeXMin = 800000000;
            mGraphSize.graphSizeXMax = 900000000;


            this.mGraphSize.visibleTimeMin = this.mGraphSize.graphSizeXMin;
            this.mGraphSize.visibleTimeMax = this.mGraphSize.graphSizeXMax;

            this.mRedrawType = GraphRedrawType.Redisplay;
            this.SetGraphMode(GraphMode.Normal);
            this.mAllowCursorLine = false;

            //if no font name speciied default to "Arial"
            if (textFontName.Length == 0) {
                textFontName = FONT_NAME;
            }

            //if no font name speciied default to "Arial"
            if (axisFontName.Length == 0) {
                axisFontName = FONT_NAME;
            }

            mTextFont.fontName = textFontName;
            mAxisFont.fontName = axisFontName;
            // The title font is always Arial with the axis style at twice the axis size, so an
            // axis size of 8 gives a 16 point title.
            mTitleFont.fontName = FONT_NAME;

            mTextFont.fontStyle = textFontStyle;
            mAxisFont.fontStyle = axisFontStyle;
            mTitleFont.fontStyle = axisFontStyle;

            mTextFont.fontSize = textFontSize;
            mAxisFont.fontSize = axisFontSize;
            mTitleFont.fontSize = axisFontSize * 2;

            // Every layout region starts with zero size; OnCalcSize is expected to fill them in
            // later.
            mGraphRegion = new basicRegion.BasicRegion(0, 0, 0, 0);
            mGraphTitleRegion = new basicRegion.BasicRegion(0, 0, 0, 0);
            mRealGraphRegion = new basicRegion.BasicRegion(0, 0, 0, 0);
            mTotalRegion = new basicRegion.BasicRegion(0, 0, 0, 0);
            mBorderRegion = new basicRegion.BasicRegion(0, 0, 0, 0);
            m2DXAxisRegion = new basicRegion.BasicRegion(0, 0, 0, 0);
            m2DYAxisRegion = new basicRegion.BasicRegion(0, 0, 0, 0);
            mInitialRegion = new basicRegion.BasicRegion(0, 0, 0, 0);

            mAxisNameXPosLeft = 0;

            // With this style, painting happens in the paint handler and the separate
            // background-erase message is ignored.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            this.CreateGraphRightClickMenu();
            this.UpdateGraphRightClickMenu();

        }

        /// <summary>
        /// Frees a slot by setting it to null. The index is not range-checked, and the draw order
        /// is not touched here, so callers must remove the number from mGraphDrawOrder themselves.
        /// </summary>
        private void DeleteGraphData(int dataSet) {

            if (this.mGraphData[dataSet] != null) {
                this.mGraphData[dataSet] = null;
            }
        }

        /// <summary>
        /// Hook a subclass can override to refuse removal of the given graph; returning false makes
        /// RemoveCurrentGraph leave everything unchanged.
        /// </summary>
        public virtual bool RemoveingCurrentGraph(int graphNumber) {

            return (true);
        }

        /// <summary>
        /// Removes the front graph of the draw order if there is one and the hook allows it. It
        /// returns the graph number that was at the front before the call, which is negative when
        /// nothing was current, even when removal was refused.
        /// </summary>
        public int RemoveCurrentGraph() {
            int result;

            result = this.mGraphDrawOrder[0];
            if (this.mGraphDrawOrder[0] >= 0 && this.RemoveingCurrentGraph(this.mGraphDrawOrder[0])) {
                this.DeleteGraphData(this.mGraphDrawOrder[0]);

                // Shifts the remaining entries one place toward the front, so the old secondary
                // graph becomes current. For example [4,2,7,-1] becomes [2,7,-1,-1].
                for (int i = 0; i < (this.mMaxGraphs - 1); i++) {
                    mGraphDrawOrder[i] = mGraphDrawOrder[i + 1];
                }

                mGraphDrawOrder[this.mMaxGraphs - 1] = -1;

                if (mGraphDrawOrder[0] == -1) {
                    this.ReDisplayGraph(GraphRedrawType.Redisplay);
                }
                // Forces the new front graph through SetCurrentGraph even though it is already at
                // the front, so CurrentGraphChanged and the display update still run. A negative
                // front is ignored by SetCurrentGraph's range check.
                this.SetCurrentGraph(mGraphDrawOrder[0], true);
                if (mGraphDrawOrder[0] < 0) {
                    this.CurrentGraphChanged(this.mGraphDrawOrder[0]);
                }

                // Scaling is recomputed because the removed graph may have set the shared Y range
                // of graphs with the same sensor type, or the overall X span.
                this.UpdateGraphScaling();
                this.UpdateGraphRightClickMenu();
            }
            return result;

        }

        //adds graph to graph array
        //determines whether graph should be drawn immediatly or not.
        //returns graph number added to, -1 if no graphs spare or bad input data
        public AddGraphDataResult AddGraphData(NorveTorData graphData, out int graphNumber) {
            AddGraphDataResult result;
            int i;
            int j;
            bool found;

            result = AddGraphDataResult.DataAddFailed;
            bool graphAdded = false;
            graphNumber = -1;

            // At most two passes: the second pass rescans up to the mMaxGraphs set by the
            // UpdateMaxGraphCount call at the end of the first pass.
            for (j = 0; (j < 2) && (!graphAdded); j++) { //try twice if graphs graphs array is full!!!
                i = 0;

                while ((i < this.mMaxGraphs) && (!graphAdded)) {
                    if (this.mGraphData[i] == null) {
                        this.mGraphData[i] = graphData;
                        this.mGraphData[i].IncrementViewCount();
                        // The new slot moves to the front of the draw order, so it becomes the
                        // current graph; scaling is not recomputed here.
                        this.AddGraphToDrawOrder(i);
                        graphAdded = true;
                        graphNumber = i;
                    }
                    i++;
                }
                if (!graphAdded) {
                    this.UpdateMaxGraphCount(this.mMaxGraphs + GRAPH_INITIAL_GRAPH_COUNT);
                }
            }

            if (graphAdded) {
                result = AddGraphDataResult.DataAdded;

                //check whether all graphs are set as full
                found = true;
                i = 0;
                while ((i < this.mMaxGraphs)) {
                    if (this.mGraphData[i] == null) {
                        found = false;
                    }
                    i++;
                }
                if (found) {
                    result = AddGraphDataResult.DataAddedGraphFull;
                    this.NewGraphData(this.mGraphDrawOrder[0]); //update display
                }
            }
            return result;
        }


        /// <summary>
        /// Public entry that re-registers a graph's data, makes it current and recomputes scaling.
        /// </summary>
        public void NewGraphData(int graphNumber) {

            this.NewGraphData(graphNumber, true, true);
        }

        private void NewGraphData(int graphNumber, bool makeGraphCurrent) {

            this.NewGraphData(graphNumber, makeGraphCurrent, true);
        }

        /// <summary>
        /// Ignores a graph number that is out of range or points at an empty slot. Otherwise it
        /// puts back into the draw order any loaded graph that is missing from it, optionally moves
        /// this graph to the front, optionally rescales, and always refreshes the menu.
        /// </summary>
        private void NewGraphData(int graphNumber, bool makeGraphCurrent, bool updateScaling) {
            bool found;

            if (graphNumber >= 0 && graphNumber < this.mMaxGraphs && this.mGraphData[graphNumber] !=null) {

                // On a data X axis the sample index is used as the time: start 0 and one tick per
                // sample. A series of 200 points therefore spans ticks 0 to 200.
                if (this.mGraphXAxisType == GraphAxisType.DataAxis) {

                    this.mGraphData[graphNumber].graphData.sourceDataInfoBackup.startTimeUTCTicks = 0;
                    this.mGraphData[graphNumber].graphData.dataInfo.startTimeUTCTicks = this.mGraphData[graphNumber].graphData.sourceDataInfoBackup.startTimeUTCTicks;

                    this.mGraphData[graphNumber].graphData.dataInfo.sampleTimeTicks = 1;
                    this.mGraphData[graphNumber].graphData.dataInfo.graphEndTimeUTCTicks = this.mGraphData[graphNumber].graphData.dataInfo.startTimeUTCTicks + (this.mGraphData[graphNumber].graphData.dataInfo.length * this.mGraphData[graphNumber].graphData.dataInfo.sampleTimeTicks);

                }

                //add if not already in graph drawing order. Note graphs can be removed from order to remove from screen
                for (int j = 0; (j < this.mMaxGraphs); j++) {
                    if (this.mGraphData[j] != null) {
                        found = false;
                        for (int i = 0; i < this.mMaxGraphs; i++) {
                            if (this.mGraphDrawOrder[i] == j) {
                                found = true;
                            }
                        }
                        if (!found) {
                            this.AddGraphToDrawOrder(j);
                        }
                    }
                }

                if (makeGraphCurrent) {
                    this.AddGraphToDrawOrder(graphNumber);
                }

                if (updateScaling) {
                    this.UpdateGraphScaling(); //set up new scale
                }
                this.UpdateGraphRightClickMenu();
            }
        }


        /// <summary>
        /// Moves a graph number to the front of the draw order and shifts the entries before it
        /// back by one. If the number is not in the order, the last entry is overwritten: with four
        /// slots, adding 3 to [2,0,1,-1] gives [3,2,0,1]. It does not check that the number is
        /// valid or that the slot holds data.
        /// </summary>
        private void AddGraphToDrawOrder(int graphNumber) {
            int found;
            int i;

            if (graphNumber != this.mGraphDrawOrder[0]) {

                found = this.mMaxGraphs - 1;
                for (i = 0; i < this.mMaxGraphs; i++) {
                    if (this.mGraphDrawOrder[i] == graphNumber)
                        found = i;
                }

                for (i = found; i > 0; i--) {
                    this.mGraphDrawOrder[i] = this.mGraphDrawOrder[i - 1];
                }
                this.mGraphDrawOrder[0] = graphNumber;
            }
        }



        /// <summary>
        /// Makes a graph current without forcing the update when it is already current.
        /// </summary>
        public int SetCurrentGraph(int graphNumber) {
            return SetCurrentGraph(graphNumber, false);
        }


        /// <summary>
        /// Validates the graph number, moves it to the front and raises CurrentGraphChanged when it
        /// was not already current or when forceUpdate is set. For any valid number it refreshes
        /// the display, scroll position and menu. It returns the front graph afterwards, which is
        /// unchanged when the number was invalid.
        /// </summary>
        public int SetCurrentGraph(int graphNumber, bool forceUpdate) {
            int found;
            int i;

            if (graphNumber >= 0 && graphNumber < this.mMaxGraphs && this.mGraphData[graphNumber] !=null) {//check we have graph
                if (graphNumber != this.mGraphDrawOrder[0] || forceUpdate) {
                    found = this.mMaxGraphs - 1;
                    for (i = 0; i < this.mMaxGraphs; i++) {
                        if (this.mGraphDrawOrder[i] == graphNumber)
                            found = i;
                    }

                    // Same move-to-front shift as AddGraphToDrawOrder. For example, making 7
                    // current in [4,2,7,-1] gives [7,4,2,-1].
                    for (i = found; i > 0; i--) {
                        this.mGraphDrawOrder[i] = this.mGraphDrawOrder[i - 1];
                    }
                    this.mGraphDrawOrder[0] = graphNumber;

                    this.CurrentGraphChanged(this.mGraphDrawOrder[0]);

                    if (found >= this.mMaxGraphs) {
                        this.UpdateGraphScaling();
                    }
                }
                this.UpdateDisplayAndScrollPosition();
                this.UpdateGraphRightClickMenu();
            }
            return (this.mGraphDrawOrder[0]);


        }

        /// <summary>
        /// Returns -1 when no graph is loaded.
        /// </summary>
        public int GetCurrentGraph() {

            return this.mGraphDrawOrder[0];
        }


        /// <summary>
        /// Returns the second draw-order entry, -1 when fewer than two graphs are in the order.
        /// mMaxGraphs must be at least 2 for this index to exist.
        /// </summary>
        public int GetSecondaryGraph() {

            return this.mGraphDrawOrder[1];
        }


        public void SetDisplayZeroYAxis(bool displayYAxisZero) {



            this.SetDisplayZeroYAxisFlag(displayYAxisZero, true);

        }



        /// <summary>
        /// Acts only when the value changes, so repeated calls with the same value do not rescale.
        /// With redraw false the flag takes effect at the next UpdateGraphScaling.
        /// </summary>
        public void SetDisplayZeroYAxisFlag(bool displayYAxisZero, bool redraw) {
            if (this.mGraphFlags.displayYAxisZero != displayYAxisZero) {
                this.mGraphFlags.displayYAxisZero = displayYAxisZero;
                if (redraw) {
                    this.UpdateGraphScaling();
                }
            }
        }


        /// <summary>
        /// Recomputes every graph's end time, X span and displayed Y range, then zooms to the full
        /// X range. It does nothing while no graph is current. The passes must run in order: fix
        /// end times, order min and max, widen for level lines, merge ranges across graphs of the
        /// same sensor type, restore the data range, compute the X range, and finally round the Y
        /// limits.
        /// </summary>
        private void UpdateGraphScaling() {
            int i;
            int j;
            float[] oldMinYData;
            float[] oldMaxYData;
            NorveTorData graph;
            NorveTorData graphCheck;
            NorveTorDisplayStatus graphStatus;
            NorveTorDisplayStatus graphCheckStatus;
            float range;
            float tempMaxY;

            if (this.mGraphDrawOrder[0] >= 0) {
                for (i = 0; (i < this.mMaxGraphs); i++) {

                    if (this.mGraphDrawOrder[i] >= 0) {

                        graph = this.mGraphData[this.mGraphDrawOrder[i]];
                        if (graph != null) {
                            // End time is start plus length times sample period; for example start
                            // 1000, 50 samples of 10 ticks gives an end of 1500.
                            graph.graphData.dataInfo.graphEndTimeUTCTicks = graph.graphData.dataInfo.startTimeUTCTicks + (graph.graphData.dataInfo.length * graph.graphData.dataInfo.sampleTimeTicks);
                        }
                    }
                }


                for (i = 0; (i < this.mMaxGraphs); i++) {
                    if (this.mGraphDrawOrder[i] >= 0) {
                        graph = this.mGraphData[this.mGraphDrawOrder[i]];
                        //make sure scaling is sensible
                        if (graph != null && graph.graphData.dataInfo.yDataMaxValue < graph.graphData.dataInfo.yDataMinValue) {
                            tempMaxY = graph.graphData.dataInfo.yDataMaxValue;
                            graph.graphData.dataInfo.yDataMaxValue = graph.graphData.dataInfo.yDataMinValue;
                            graph.graphData.dataInfo.yDataMinValue = tempMaxY;
                        }
                    }
                }

                // Saved values are indexed by draw-order position, not graph number, and are
                // written and read back only for autoscaled graphs.
                oldMinYData = new float[this.mMaxGraphs];
                oldMaxYData = new float[this.mMaxGraphs];

                for (i = 0; (i < this.mMaxGraphs); i++) {
                    if (this.mGraphDrawOrder[i] >= 0) {
                        graph = this.mGraphData[this.mGraphDrawOrder[i]];
                        if (graph != null) {
                            graphStatus = this.mGraphData[this.mGraphDrawOrder[i]].mGraphDataStatus;
                            if (graphStatus.autoScale) {//don't stuff up if the assigned another guys range, like when stacking
                                oldMinYData[i] = graph.graphData.dataInfo.yDataMinValue;
                                oldMaxYData[i] = graph.graphData.dataInfo.yDataMaxValue;
                                // Enabled level lines stretch the data range, so that each line
                                // falls inside the axis and is also counted by graphs sharing the
                                // sensor type in the next pass.
                                for (j = 0; j < GRAPH_INITIAL_GRAPH_COUNT; j++) {//cater for level lines                              
                                    if (graph.graphData.levelLineY[j].enable) {
                                        if (graph.graphData.levelLineY[j].value < graph.graphData.dataInfo.yDataMinValue) {
                                            graph.graphData.dataInfo.yDataMinValue = graph.graphData.levelLineY[j].value;
                                        }
                                        if (graph.graphData.levelLineY[j].value > graph.graphData.dataInfo.yDataMaxValue) {
                                            graph.graphData.dataInfo.yDataMaxValue = graph.graphData.levelLineY[j].value;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                for (i = 0; (i < this.mMaxGraphs); i++) {
                    if (this.mGraphDrawOrder[i] >= 0) {
                        graph = this.mGraphData[this.mGraphDrawOrder[i]];
                        if (graph != null) {
                            graphStatus = this.mGraphData[this.mGraphDrawOrder[i]].mGraphDataStatus;
                            if (graphStatus.autoScale) {
                                graphStatus.displayYMaxValue = graph.graphData.dataInfo.yDataMaxValue;
                                graphStatus.displayYMinValue = graph.graphData.dataInfo.yDataMinValue;
                                // Every other autoscaled graph with the same sensor type code
                                // widens this graph's displayed range, so graphs of one sensor
                                // type end up sharing a Y scale. For example, ranges 0..40 and
                                // -5..20 both become -5..40 before rounding.
                                for (j = 0; (j < this.mMaxGraphs); j++) {
                                    if (this.mGraphDrawOrder[j] >= 0) {
                                        graphCheck = this.mGraphData[this.mGraphDrawOrder[j]];
                                        graphCheckStatus = this.mGraphData[this.mGraphDrawOrder[j]].mGraphDataStatus;

                                        if (j != i && graphCheck != null && graphCheckStatus.autoScale && graphCheck.graphData.dataCalibration.sensorTypeCode == graph.graphData.dataCalibration.sensorTypeCode) {
                                            if (graphStatus.displayYMinValue > graphCheck.graphData.dataInfo.yDataMinValue) {
                                                graphStatus.displayYMinValue = graphCheck.graphData.dataInfo.yDataMinValue;
                                            }
                                            if (graphStatus.displayYMaxValue < graphCheck.graphData.dataInfo.yDataMaxValue) {
                                                graphStatus.displayYMaxValue = graphCheck.graphData.dataInfo.yDataMaxValue;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The data range goes back to what it was before the level-line widening, so that
                // widening does not build up across repeated rescales. It has to run after the
                // merge pass, which reads the widened values.
                for (i = 0; (i < this.mMaxGraphs); i++) {
                    if (this.mGraphDrawOrder[i] >= 0) {
                        graph = this.mGraphData[this.mGraphDrawOrder[i]];
                        if (graph != null) {
                            graphStatus = this.mGraphData[this.mGraphDrawOrder[i]].mGraphDataStatus;
                            if (graphStatus.autoScale) {
                                //set back to orignal graph range
                                graph.graphData.dataInfo.yDataMinValue = oldMinYData[i];
                                graph.graphData.dataInfo.yDataMaxValue = oldMaxYData[i];
                            }
                        }
                    }
                }




                this.CalculateGraphXAxisRange();
                //now to work out gridlines, spacing etc


                for (i = 0; (i < this.mMaxGraphs); i++) {
                    if (this.mGraphDrawOrder[i] >= 0) {

                        graph = this.mGraphData[this.mGraphDrawOrder[i]];
                        if (graph != null) {
                            graphStatus = this.mGraphData[this.mGraphDrawOrder[i]].mGraphDataStatus;
                            range = 1;

                            // A flat range would give zero height, so both ends are pushed apart:
                            // 5..5 becomes 4..6. The step doubles on each further pass, which only
                            // matters when adding 1 does not change a large float.
                            while ((graphStatus.displayYMaxValue == graphStatus.displayYMinValue)) {

                                graphStatus.displayYMaxValue += range;
                                graphStatus.displayYMinValue -= range;
                                range *= 2;
                            }
                            // Only autoscaled graphs are rounded; graphs whose range was set
                            // elsewhere keep the displayed limits they already have.
                            if (graphStatus.autoScale) {

                                //scale one axis
                                bool up;
                                float tempScale = 1;
                                float tempMaxData = graphStatus.displayYMaxValue;

                                up = true;

                                // A negative maximum is rounded as its magnitude toward zero and
                                // negated at the end, so the result still sits just above the
                                // data.
                                if (graphStatus.displayYMaxValue < 0) {

                                    up = false;

                                    tempMaxData = -tempMaxData;
                                    graphStatus.displayYMaxValue = -graphStatus.displayYMaxValue;

                                }
                                // Scales the value into the range 1 to 10 and records the power of
                                // ten in tempScale. 37 becomes 3.7 with tempScale 10, and 0.042
                                // becomes 4.2 with tempScale 0.01. A zero value breaks out,
                                // because scaling it up would never end.
                                while ((graphStatus.displayYMaxValue < 10)) {

                                    if (graphStatus.displayYMaxValue == 0) {
                                        break;
                                    }

                                    tempScale /= 10;
                                    graphStatus.displayYMaxValue *= 10;

                                }
                                while ((graphStatus.displayYMaxValue > 10)) {
                                    tempScale *= 10;
                                    graphStatus.displayYMaxValue /= 10;
                                }


                                long tempLongData = (long)graphStatus.displayYMaxValue;


                                // Starts one unit above the leading digit and steps down by a
                                // tenth of tempScale until just above the data, then adds one more
                                // step. For 37: start 40, step down to 38, then add 1, giving 39.
                                // For -37: 37 gives 35, which is negated to -35.
                                if (true == up) {

                                    graphStatus.displayYMaxValue = (tempLongData + 1) * tempScale;
                                    while ((graphStatus.displayYMaxValue - tempScale / 10) > tempMaxData) {
                                        graphStatus.displayYMaxValue -= tempScale / 10;
                                    }
                                    graphStatus.displayYMaxValue += tempScale / 10;

                                }
                                else {

                                    graphStatus.displayYMaxValue = (tempLongData - 1) * tempScale;
                                    while ((graphStatus.displayYMaxValue + tempScale / 10) < tempMaxData) {
                                        graphStatus.displayYMaxValue += tempScale / 10;
                                    }
                                    graphStatus.displayYMaxValue -= tempScale / 10;
                                    graphStatus.displayYMaxValue = -graphStatus.displayYMaxValue;
                                }

                                //scale other axis
                                tempScale = 1;
                                float tempMinData = graphStatus.displayYMinValue;

                                // A minimum of exactly zero is kept as it is. Any other minimum is
                                // rounded to just below the data with the same digit method. For
                                // 12: start 0, step up to 11, then subtract 1, giving 10.
                                if (tempMinData != 0) {

                                    up = true;

                                    if (graphStatus.displayYMinValue < 0) {

                                        up = false;

                                        tempMinData = -tempMinData;
                                        graphStatus.displayYMinValue = -graphStatus.displayYMinValue;

                                    }
                                    while ((graphStatus.displayYMinValue < 10)) {

                                        if (graphStatus.displayYMinValue == 0) {
                                            break;
                                        }

                                        tempScale /= 10;
                                        graphStatus.displayYMinValue *= 10;

                                    }
                                    while ((graphStatus.displayYMinValue > 10)) {
                                        tempScale *= 10;
                                        graphStatus.displayYMinValue /= 10;
                                    }


                                    tempLongData = (long)graphStatus.displayYMinValue;

                                    if (true == up) {

                                        graphStatus.displayYMinValue = (tempLongData - 1) * tempScale;
                                        while ((graphStatus.displayYMinValue + tempScale / 10) < tempMinData) {
                                            graphStatus.displayYMinValue += tempScale / 10;
                                        }
                                        graphStatus.displayYMinValue -= tempScale / 10;

                                    }
                                    else {

                                        graphStatus.displayYMinValue = (tempLongData + 1) * tempScale;
                                        while ((graphStatus.displayYMinValue - tempScale / 10) > tempMinData) {
                                            graphStatus.displayYMinValue -= tempScale / 10;
                                        }
                                        graphStatus.displayYMinValue += tempScale / 10;
                                        graphStatus.displayYMinValue = -graphStatus.displayYMinValue;
                                    }


                                }

                                // With the zero option set, a range lying wholly above zero is
                                // extended down to zero, or one lying wholly below zero is
                                // extended up to zero, so the zero line is always on the axis.
                                if (graphStatus.displayYMinValue > 0 && this.mGraphFlags.displayYAxisZero) {
                                    graphStatus.displayYMinValue = 0;
                                }
                                else if (graphStatus.displayYMaxValue < 0 && this.mGraphFlags.displayYAxisZero) {
                                    graphStatus.displayYMaxValue = 0;
                                }


                            }

                        }
                    }
                }

                //show everything
                this.mGraphSize.visibleTimeMax--;
                this.ZoomFull();
            }
        }


        /// <summary>
        /// Sets the overall X span to cover every graph in the draw order and swaps any start and
        /// end times that are reversed. The low end is pulled one sample period before the earliest
        /// start: start 1000 with a period of 10 and end 1500 gives a span of 990 to 1500. It does
        /// nothing when no graph is current.
        /// </summary>
        private void CalculateGraphXAxisRange() {

            if (this.mGraphDrawOrder[0] >= 0) {
                bool gotRange = false;
                for (int j = 0; j < mMaxGraphs; j++) {
                    if (this.mGraphDrawOrder[j] >= 0) {
                        NorveTorData graph = this.mGraphData[this.mGraphDrawOrder[j]];

                        if (graph != null) {
                            if (graph.graphData.dataInfo.startTimeUTCTicks > graph.graphData.dataInfo.graphEndTimeUTCTicks) {
                                long tempTime = graph.graphData.dataInfo.startTimeUTCTicks;
                                graph.graphData.dataInfo.startTimeUTCTicks = graph.graphData.dataInfo.graphEndTimeUTCTicks;
                                graph.graphData.dataInfo.graphEndTimeUTCTicks = tempTime;
                            }
                            if (!gotRange) {
                                this.mGraphSize.graphSizeXMin = graph.graphData.dataInfo.startTimeUTCTicks;
                                this.mGraphSize.graphSizeXMin -= graph.graphData.dataInfo.sampleTimeTicks;
                                this.mGraphSize.graphSizeXMax = graph.graphData.dataInfo.graphEndTimeUTCTicks;
                                gotRange = true;
                            }
                            else {//create range just big enough for all graphs
                                if ((graph.graphData.dataInfo.startTimeUTCTicks - graph.graphData.dataInfo.sampleTimeTicks) < this.mGraphSize.graphSizeXMin) {
                                    this.mGraphSize.graphSizeXMin = graph.graphData.dataInfo.startTimeUTCTicks - graph.graphData.dataInfo.sampleTimeTicks;
                                }
                                if (graph.graphData.dataInfo.graphEndTimeUTCTicks > this.mGraphSize.graphSizeXMax) {
                                    this.mGraphSize.graphSizeXMax = graph.graphData.dataInfo.graphEndTimeUTCTicks;
                                }
                            }
                        }
                    }
                }
                // On a time axis with alignment turned on, the combined span is passed to
                // AdjustTimeSpanToDayMonthBoundary by reference, so it can change both ends.
                if ((this.mGraphXAxisType == GraphAxisType.TimeAxis) && (this.mGraphFlags.alignDayMonthBoundary)) {
                    this.AdjustTimeSpanToDayMonthBoundary(ref this.mGraphSize.graphSizeXMin, ref this.mGraphSize.graphSizeXMax, true);
                }
            }
        }


    }
}
