/*
 * Helper members of the NorveTor graph control: hit-testing and moving text boxes on the current
 * graph, turning cursor positions and sample indexes into values and display strings, reading and
 * writing the scroll bars, resizing per-graph storage, resolving line styles and recentring the
 * visible time window. The current graph is always the index in mGraphDrawOrder[0], and -1 there
 * means no graph is current, so most members check it first. mGraphAreaSelect is shared state:
 * CheckCursorPosForText fills it with the hit rectangle and its index, and UpdateTextPosition and
 * UpdateLimitTextPosition later write that rectangle back into the graph data. Changes that affect
 * the picture end in ReDisplayGraph, which clears the cursor line and records the redraw type
 * before redisplaying.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using basicRegion;

namespace norvetor
{
    public partial class NorveTor : Control
    {
// ------------------------------------------------------------------------------------------------------------------

        private int CheckCursorPosForText(int cursorColumn, int cursorLine, out bool isPointText)
        {
            // Resetting the selection index to -1 first does two jobs: a miss cannot leave a stale
            // hit from an earlier call, and the field doubles as the loop guard and the return
            // value, so -1 returned means no text box contains the cursor.
            mGraphAreaSelect.rectangleNumber = (int)-1;
            isPointText = false;

            // Only text of the current graph is tested, and only when graph text display is on, a
            // current graph exists and that graph is not masked; otherwise the method returns -1
            // with isPointText false.
            if (mGraphFlags.displayGraphText && (mGraphDrawOrder[0] >= 0) && !mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphMasked)
            {
                GraphText graphTextList = mGraphData[mGraphDrawOrder[0]].graphData.graphText;
                int i = 0;
                GraphTextStruct graphTextData;
                // The loop ends at the first hit because the index becomes non-negative, so where
                // boxes overlap the earlier entry in the list wins.
                while ((i < graphTextList.Count) && (mGraphAreaSelect.rectangleNumber == -1))
                {
                    graphTextData = graphTextList[i];
                    // Both bounds are inclusive on each axis; a box with left 10 and right 50
                    // matches columns 10 through 50.
                    if ((cursorColumn >= graphTextData.drawRegionLeft) && (cursorColumn <= graphTextData.drawRegionRight))
                    {
                        if ((cursorLine >= graphTextData.drawRegionTop) && (cursorLine <= graphTextData.drawRegionBottom))
                        {
                            mGraphAreaSelect.rectangleStartLine = graphTextData.drawRegionTop;
                            mGraphAreaSelect.rectangleEndLine = graphTextData.drawRegionBottom;
                            mGraphAreaSelect.rectangleStartColumn = graphTextData.drawRegionLeft;
                            mGraphAreaSelect.rectangleEndColumn = graphTextData.drawRegionRight;
                            mGraphAreaSelect.rectangleCursorOffsetLine = cursorLine - mGraphAreaSelect.rectangleStartLine;
                            mGraphAreaSelect.rectangleCursorOffsetColumn = cursorColumn - mGraphAreaSelect.rectangleStartColumn;
                            mGraphAreaSelect.rectangleNumber = i;
                            isPointText = graphTextData.isPointText;
                        }
                    }
                    i++;
                }
            }

            return (mGraphAreaSelect.rectangleNumber);
        }

        /// <summary>
        /// Writes the rectangle held in mGraphAreaSelect back into the text entry chosen by
        /// CheckCursorPosForText, then recomputes that entry's size and its centre in graph
        /// coordinates. rectangleNumber must still index the current graph's text list, so this has
        /// to follow a successful hit test with the list unchanged in between.
        /// </summary>
        private void UpdateTextPosition()
        {
            if ((mGraphDrawOrder[0] >= 0) && (mGraphAreaSelect.rectangleNumber >= 0))
            {
                GraphText graphTextList = mGraphData[mGraphDrawOrder[0]].graphData.graphText;

                GraphTextStruct graphTextData = graphTextList[mGraphAreaSelect.rectangleNumber];

                // Only update if position has changed
                if ((graphTextData.drawRegionLeft != mGraphAreaSelect.rectangleStartColumn) || (graphTextData.drawRegionTop != mGraphAreaSelect.rectangleStartLine)
                    || (graphTextData.drawRegionRight != mGraphAreaSelect.rectangleEndColumn) || (graphTextData.drawRegionBottom != mGraphAreaSelect.rectangleEndLine))
                {
                    // The entry is taken out at its index and added back with the new bounds, so
                    // after this call its position in the list need not equal rectangleNumber any
                    // more.
                    graphTextList.RemoveAt(mGraphAreaSelect.rectangleNumber);

                    graphTextData.drawRegionLeft = mGraphAreaSelect.rectangleStartColumn;
                    graphTextData.drawRegionTop = mGraphAreaSelect.rectangleStartLine;
                    graphTextData.drawRegionRight = mGraphAreaSelect.rectangleEndColumn;
                    graphTextData.drawRegionBottom = mGraphAreaSelect.rectangleEndLine;

                    // Width and height are the edge difference plus 4; a box from left 20 to right
                    // 80 gets width 64, and its centre column becomes 64 / 2 + 20 = 52.
                    graphTextData.regionWidth = graphTextData.drawRegionRight - graphTextData.drawRegionLeft + 4;
                    graphTextData.regionHeight = graphTextData.drawRegionBottom - graphTextData.drawRegionTop + 4;

                    // The centre pixel is turned into an x-axis time without snapping, and the
                    // centre line into a y value by adding the current graph's visible y minimum
                    // to the GetYPositionOffset result, the same conversion GetGraphCursorValue
                    // uses for a cursor line.
                    graphTextData.regionXCentreTime = GetXPositionOffset((graphTextData.regionWidth / 2) + graphTextData.drawRegionLeft, false);
                    graphTextData.regionYCentreValue = GetYPositionOffset((graphTextData.regionHeight / 2) + graphTextData.drawRegionTop, mGraphDrawOrder[0]) + mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yVisibleMin;

                    graphTextList.Add(graphTextData);

                    // Notification and redraw happen only when the bounds changed, so a click that
                    // leaves the box in place causes neither.
                    GraphTextUpdated();
                    ReDisplayGraph(GraphRedrawType.UpdateGraphRegion);
                }
            }
        }

        /// <summary>
        /// Returns -1 for any cursor position, so this method never reports a limit text hit.
        /// </summary>
        private short CheckCursorPosForLimitText(int cursorColumn, int cursorLine)
        {
            return ((short)-1);
        }

        /// <summary>
        /// rectangleNumber selects a level line: values below GRAPH_INITIAL_GRAPH_COUNT index
        /// levelLineY directly, and the next ten values index levelLineX after subtracting
        /// GRAPH_INITIAL_GRAPH_COUNT, so GRAPH_INITIAL_GRAPH_COUNT + 3 selects levelLineX[3].
        /// Numbers from GRAPH_INITIAL_GRAPH_COUNT + 10 upward change no data but still trigger the
        /// redraw.
        /// </summary>
        private void UpdateLimitTextPosition()
        {
            if (mGraphDrawOrder[0] >= 0)
            {
                if (mGraphAreaSelect.rectangleNumber < GRAPH_INITIAL_GRAPH_COUNT)
                {
                    // A y level line's text stores its column relative to the graph region's left
                    // edge plus 1.
                    mGraphData[mGraphDrawOrder[0]].graphData.levelLineY[mGraphAreaSelect.rectangleNumber].textPositionX = mGraphAreaSelect.rectangleStartColumn - mGraphRegion.left + 1; ;
                }
                else if (mGraphAreaSelect.rectangleNumber < GRAPH_INITIAL_GRAPH_COUNT + 10)
                {
                    // An x level line's text stores the rectangle's bottom line relative to the
                    // graph region's top.
                    mGraphData[mGraphDrawOrder[0]].graphData.levelLineX[mGraphAreaSelect.rectangleNumber - GRAPH_INITIAL_GRAPH_COUNT].textPositionY = mGraphAreaSelect.rectangleEndLine - mGraphRegion.top;
                }

                ReDisplayGraph(GraphRedrawType.UpdateGraphRegion);
            }
        }

        /// <summary>
        /// Maps a data-axis value to a sample index, the inverse of the DataAxis branch of
        /// CreateTimeDateDisplayStrings. With xDataMinValue 0, xDataMaxValue 100 and length 50 the
        /// step is 2, and a value of 31 gives 15.5, truncated to 15. Returns 0 when there is no
        /// current graph.
        /// </summary>
        private long GetXDataAxisTimePositionForValue(float axisValue)
        {
            long time = 0;
            float scaleStep;

            if (mGraphDrawOrder[0] >= 0)
            {
                scaleStep = (mGraphData[mGraphDrawOrder[0]].graphData.xDataMaxValue - mGraphData[mGraphDrawOrder[0]].graphData.xDataMinValue) / mGraphData[mGraphDrawOrder[0]].graphData.dataInfo.length;
                // The cast to long truncates toward zero, so values below xDataMinValue give zero
                // or negative indexes rather than being clamped.
                time = (long)((float)(axisValue - mGraphData[mGraphDrawOrder[0]].graphData.xDataMinValue) / scaleStep);
            }

            return (time);
        }

        /// <summary>
        /// Empty in this class; being virtual, a derived class can override it.
        /// </summary>
        public virtual void DisplayCursorPosition(long cursorTime)
        {
        }

        /// <summary>
        /// Empty in this class; being virtual, a derived class can override it.
        /// </summary>
        public virtual void DisplayGraphValue(int graphNumber, float dataValue, bool dataValid, NorveTorData.GraphDataStruct graphData, long dataPointIndex)
        {
        }

        /// <summary>
        /// Empty in this class; being virtual, a derived class can override it.
        /// </summary>
        public virtual void DisplayGraphMeterValue(int graphNumber, double meterValue, bool dataValid)
        {
        }

        /// <summary>
        /// Returns true in this class; derived classes can override it.
        /// </summary>
        public virtual bool GraphActive()
        {
            return true;
        }

        /// <summary>
        /// An empty graph slot is skipped, leaving no axis name set.
        /// </summary>
        private void SetXAxisText(string axisText, int graphNumber)
        {
            if (mGraphData[graphNumber] != null)
            {
                mGraphData[graphNumber].SetXAxisName(axisText);
            }
        }

        /// <summary>
        /// Reads the stored name directly, so the slot for graphNumber must hold a graph.
        /// </summary>
        private string XAxisText(int graphNumber)
        {
            return (mGraphData[graphNumber].graphData.axisNameX);
        }

       /// <summary>
       /// Index -1 means the current graph. Returns null when -1 is passed and no graph is current,
       /// or when the given slot is empty; any other index must lie inside the mGraphData array.
       /// </summary>
       private NorveTorData GetGraphDataObjectPointer(int graphDataIndex)
        {
            NorveTorData graphDataObjectPointer = null;

            if (graphDataIndex == -1)
            {
                if (mGraphDrawOrder[0] >= 0)
                {
                    graphDataObjectPointer = mGraphData[mGraphDrawOrder[0]];
                }
            }
            else if (mGraphData[graphDataIndex] != null)
            {
                graphDataObjectPointer = mGraphData[graphDataIndex];
            }

            return (graphDataObjectPointer);
        }

        /// <summary>
        /// Same selection rules as GetGraphDataObjectPointer, but copies the graph's graphData into
        /// the ref argument and reports success; on false the ref argument is left as the caller
        /// passed it.
        /// </summary>
        private bool GetGraphDataPointer(int graphDataIndex, ref NorveTorData.GraphDataStruct graphDataPointer)
        {
            bool gotDataPointer = false;

            if (graphDataIndex == -1)
            {
                if (mGraphDrawOrder[0] >= 0)
                {
                    graphDataPointer = mGraphData[mGraphDrawOrder[0]].graphData;
                    gotDataPointer = true;
                }
            }
            else if (mGraphData[graphDataIndex] != null)
            {
                graphDataPointer = mGraphData[graphDataIndex].graphData;
                gotDataPointer = true;
            }

            return (gotDataPointer);
        }

        /// <summary>
        /// Without a vertical scroll bar the method returns false and the defaults minimum 1,
        /// maximum 100, current 1, delta 1, showing 100. With one, maximum is read back as the
        /// bar's Maximum, which SetVerticalScrollBarPosition has enlarged by showing, so setting
        /// maximum 500 with showing 100 reads back as 600.
        /// </summary>
        private bool GetVerticalScrollBarPosition(out long minimum, out long maximum, out long current, out long delta, out long showing)
        {
            bool displayScrollBar = false;

            maximum = (long)100;
            minimum = (long)1;
            showing = (long)100;
            current = (long)1;
            delta = (long) 1;

            if (mVScrollBar != null)
            {
                delta = (long)mVScrollBar.SmallChange;
                minimum = (long)mVScrollBar.Minimum;
                maximum = (long)mVScrollBar.Maximum;
                showing = (long)mVScrollBar.LargeChange;
                current = (long)mVScrollBar.Value;
                displayScrollBar = true;
            }

            return (displayScrollBar);
        }

        /// <summary>
        /// Same as the vertical version: false with defaults when there is no horizontal bar, and a
        /// Maximum that includes the showing amount added by SetHorizontalScrollBarPosition.
        /// </summary>
        private bool GetHorizontalScrollBarPosition(out long minimum, out long maximum, out long current, out long delta, out long showing)
        {
            bool displayScrollBar = false;

            maximum = (long)100;
            minimum = (long)1;
            showing = (long)100;
            current = (long)1;
            delta = (long) 1;

            if (mHScrollBar != null)
            {
                delta = (long)mHScrollBar.SmallChange;
                minimum = (long)mHScrollBar.Minimum;
                maximum = (long)mHScrollBar.Maximum;
                showing = (long)mHScrollBar.LargeChange;
                current = (long)mHScrollBar.Value;
                displayScrollBar = true;
            }

            return (displayScrollBar);
        }

        /// <summary>
        /// Limits are assigned before Value so the new value is checked against the new range.
        /// current is not clamped here, so it must lie within minimum..maximum or the
        /// ScrollBar.Value setter throws.
        /// </summary>
        private void SetVerticalScrollBarPosition(long minimum, long maximum, long current, long delta, long showing)
        {
            if (mVScrollBar != null)
            {
                mVScrollBar.SmallChange = (int)delta;
                mVScrollBar.Minimum = (int)minimum;
                mVScrollBar.Maximum = (int)maximum;
                mVScrollBar.LargeChange = (int)showing;
                mVScrollBar.Value = (int)current;
                // A WinForms scroll bar's highest user-reachable value is Maximum - LargeChange +
                // 1, so Maximum is raised by showing after Value is set; with maximum 400 and
                // showing 100 the bar's Maximum becomes 500 and the thumb reaches 401.
                mVScrollBar.Maximum = mVScrollBar.Maximum + (int)showing;
                // All five arguments zero means no scrolling is needed: the settings are zeroed
                // and the bar hidden. Any non-zero argument shows the bar.
                if ((minimum != 0) || (maximum != 0) || (current != 0) ||  (delta != 0) || (showing != 0))
                {
                    mVScrollBar.Show();
                }
                else
                {
                    mVScrollBar.SmallChange = 0;
                    mVScrollBar.Minimum = 0;
                    mVScrollBar.Maximum = 0;
                    mVScrollBar.LargeChange = 0;
                    mVScrollBar.Value = 0;
                    mVScrollBar.Hide();
                }
            }
        }

        /// <summary>
        /// Unlike the vertical version, current is clamped into minimum..maximum before Value is
        /// set, so current 700 with maximum 600 becomes 600. When every argument is zero the bar is
        /// only hidden and keeps the settings just assigned.
        /// </summary>
        private void SetHorizontalScrollBarPosition(long minimum, long maximum, long current, long delta, long showing)
        {
            if (mHScrollBar != null)
            {
                mHScrollBar.SmallChange = (int)delta;
                mHScrollBar.Minimum = (int)minimum;
                mHScrollBar.Maximum = (int)maximum;
                mHScrollBar.LargeChange = (int)showing;
                if (current > maximum)
                {
                    current = maximum;
                }

                if (current < minimum)
                {
                    current = minimum;
                }
 
                mHScrollBar.Value = (int)current;
                mHScrollBar.Maximum = mHScrollBar.Maximum + (int)showing;
                if ((minimum != 0) || (maximum != 0) || (current != 0) || (delta != 0) || (showing != 0))
                {
                    mHScrollBar.Show();
                }
                else
                {
                    mHScrollBar.Hide();
                } 
            }
        }

        /// <summary>
        /// The cursor line is removed before anything is redrawn, and mRedrawType is set before
        /// Redisplay is called.
        /// </summary>
        private void ReDisplayGraph(GraphRedrawType drawType)
        {
            RemoveCursorLine();
 
            mRedrawType = drawType;

            Redisplay();
        }

        /// <summary>
        /// Rounds half away from zero: 2.5 becomes 3.0 and then 3, -2.5 becomes -3.0 and then -3,
        /// and -2.4 becomes -2.9, which the int cast truncates to -2.
        /// </summary>
        private int RoundFloat(float value)
        {
            if (value >= 0)
            {
                value = value + 0.5F;
            }
            else
            {
                value = value - 0.5F;
            }

            return ((int)value);
        }

        /// <summary>
        /// Chooses precision from the time itself: a whole number of minutes shows neither seconds
        /// nor hundredths, a whole second that is not a whole minute shows seconds only, and
        /// anything else shows both. With tickSecond written as T, a time of 90T gets seconds but
        /// no hundredths.
        /// </summary>
        public int CreateTimeDateDisplayStrings(long graphTime, out string timeString, out string dateString)
        {
            bool includeSeconds = false;
            bool includeHundredths = false;

            if ((graphTime % (timeConvert.TimeCoversions.tickSecond * 60)) != 0)
            {
                includeSeconds = true;

                if ((graphTime % timeConvert.TimeCoversions.tickSecond) != 0)
                {
                    includeHundredths = true;
                }
            }

            return (CreateTimeDateDisplayStrings(graphTime, includeSeconds, includeHundredths, out timeString, out dateString));
        }

        /// <summary>
        /// Returns the IntToDate result for time axes and -1 for the data axis, when there is no
        /// current graph, or when graphTime is negative; the last two cases also leave both strings
        /// empty.
        /// </summary>
        public int CreateTimeDateDisplayStrings(long graphTime, bool includeSeconds, bool includeHundredths, out string timeString, out string dateString)
        {
            float graphDataIntervalValue;
            int index = -1;

            timeString = "";
            dateString = "";

            if ((mGraphDrawOrder[0] >= 0) && (graphTime >= 0))
            {
                switch (mGraphXAxisType)
                {
                    case GraphAxisType.DataAxis:
                        {
                            // On the data axis graphTime is a sample index, turned into
                            // xDataMinValue + index * (max - min) / length; with min 0, max 100,
                            // length 50 and index 10 the text is 20, and dateString stays empty.
                            graphDataIntervalValue = (mGraphData[mGraphDrawOrder[0]].graphData.xDataMaxValue - mGraphData[mGraphDrawOrder[0]].graphData.xDataMinValue)/ mGraphData[mGraphDrawOrder[0]].graphData.dataInfo.length;
                            graphDataIntervalValue = graphDataIntervalValue * graphTime;
                            graphDataIntervalValue = graphDataIntervalValue + mGraphData[mGraphDrawOrder[0]].graphData.xDataMinValue;
                            timeString = System.Convert.ToString(graphDataIntervalValue);
                            break;
                        }
                    default:
                        {
                            IntToTime(graphTime, out timeString, includeSeconds, includeHundredths);
                            index = IntToDate(graphTime, ref dateString);
                            break;
                        }
                }
            }

            return (index);
        }

        /// <summary>
        /// Formats the span of samplePeriodCount samples of the graph at graphDataIndex. The guard
        /// only checks that some graph is current, so that slot must hold a graph.
        /// </summary>
        private void CreateSampleRateDisplayString(int graphDataIndex, int samplePeriodCount, ref string sampleRateString)
        {
            sampleRateString = "";

            if (mGraphDrawOrder[0] >= 0)
            {
                float dataIntervalValue;
                long sampleRateTimeValue;
                bool includeSeconds = false;
                bool includeHundredths = false;

                switch (mGraphXAxisType)
                {
                    case GraphAxisType.DataAxis:
                        {
                            // Data axis: the per-sample step times the count; with min 0, max 100,
                            // length 50 and count 5 the text is 10.
                            dataIntervalValue = (mGraphData[graphDataIndex].graphData.xDataMaxValue - mGraphData[graphDataIndex].graphData.xDataMinValue)/ mGraphData[graphDataIndex].graphData.dataInfo.length;
                            dataIntervalValue = dataIntervalValue * samplePeriodCount;
                            sampleRateString = System.Convert.ToString(dataIntervalValue);
                            break;
                        }
                    default:
                        {
                            // Time axis: the span in ticks, with precision chosen by the same
                            // minute and second divisibility test as CreateTimeDateDisplayStrings.
                            sampleRateTimeValue = samplePeriodCount * mGraphData[graphDataIndex].graphData.dataInfo.sampleTimeTicks;
                            if ((sampleRateTimeValue % (timeConvert.TimeCoversions.tickSecond * 60)) != 0)
                            {
                                includeSeconds = true;

                                if ((sampleRateTimeValue % timeConvert.TimeCoversions.tickSecond) != 0)
                                {
                                    includeHundredths = true;
                                }
                            }

                            IntToTime(sampleRateTimeValue, out sampleRateString, includeSeconds, includeHundredths);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Builds the text for a start-to-end span. Precision flags are combined from both ends so
        /// the two halves match: a start on a whole minute and an end 30 seconds past one both show
        /// seconds.
        /// </summary>
        private void CreateDataSpanString(ref string dataString, long dataStartTime, long dataEndTime)
        {
            dataString = "";

            if (mGraphDrawOrder[0] >= 0)
            {
                string timeString;
                string dateString;
                string endTimeString;
                string endDateString;
                bool includeSeconds = false;
                bool includeHundredths = false;

                if ((dataStartTime % (timeConvert.TimeCoversions.tickSecond * 60)) != 0)
                {
                    includeSeconds = true;

                    if ((dataStartTime % timeConvert.TimeCoversions.tickSecond) != 0)
                    {
                        includeHundredths = true;
                    }
                }

                if ((dataEndTime % (timeConvert.TimeCoversions.tickSecond * 60)) != 0)
                {
                    includeSeconds = true;

                    if ((dataEndTime % timeConvert.TimeCoversions.tickSecond) != 0)
                    {
                        includeHundredths = true;
                    }
                }

                CreateTimeDateDisplayStrings(dataStartTime, includeSeconds, includeHundredths, out timeString, out dateString);
                CreateTimeDateDisplayStrings(dataEndTime, includeSeconds, includeHundredths, out endTimeString, out endDateString);

                switch (mGraphXAxisType)
                {
                    case GraphAxisType.DataAxis:
                        {
                            // Data-axis spans show the two axis values followed by the x-axis
                            // name; time spans show the time and date of each end.
                            dataString = timeString + "  -  " + endTimeString + "  " + mGraphData[mGraphDrawOrder[0]].graphData.axisNameX;
                            break;
                        }
                    default:
                        {
                            dataString = timeString + "  " + dateString + "  -  " + endTimeString + "  " + endDateString;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// On the first call the axis and title fonts are measured and the size computed,
        /// sInitialGraphRegion is captured from GetRegion only while its flag is still clear, and
        /// it is then copied into this control's mInitialRegion. Both branches disable the cursor
        /// line.
        /// </summary>
        private void OnCalcSize()
        {
            if (!mGraphInitialised)
            {
                mAllowCursorLine = false;

                GetAxisFontTextExtent();
                GetTitleFontTextExtent();
                CalcGraphSize();

                if (!sInitialGraphRegionInitialised)
                {
                    sInitialGraphRegionInitialised = true;
                    sInitialGraphRegion = GetRegion();
                }

                mInitialRegion.Copy(sInitialGraphRegion);

                mCursorLineColumn = -1;
                mGraphInitialised = true;
            }
            else
            {
                // On later calls the cursor line is removed, the size is computed, the text, axis
                // and title fonts are rescaled, the size is computed again after the rescaling,
                // and both scroll bars are repositioned.
                RemoveCursorLine();
                mAllowCursorLine = false;

                CalcGraphSize();
                ScaleGraphFont(ref mTextFont);
                ScaleGraphFont(ref mAxisFont);
                ScaleGraphFont(ref mTitleFont);
                CalcGraphSize();

                PositionVerticalScrollBar();
                PositionHorizontalScrollBar();
            }
        }

        /// <summary>
        /// Returns true only when the mask actually changes; a graph with no display status, or one
        /// already in the requested state, is left alone and gives false. The slot must hold a
        /// graph.
        /// </summary>
        private bool SetGraphMask(int graphNumber, bool status)
        {
            bool statusChanged = false;

            if ((mGraphData[graphNumber].mGraphDataStatus != null) && (mGraphData[graphNumber].mGraphDataStatus.graphMasked != status))
            {
                mGraphData[graphNumber].mGraphDataStatus.graphMasked = status;
                statusChanged = true;
            }

            return (statusChanged);
        }

        /// <summary>
        /// Reports false for a graph with no display status; the slot must hold a graph.
        /// </summary>
        private bool GetGraphMask(int graphNumber)
        {
            bool graphMaskStatus = false;

            if (mGraphData[graphNumber].mGraphDataStatus != null)
            {
                graphMaskStatus = mGraphData[graphNumber].mGraphDataStatus.graphMasked;
            }

            return (graphMaskStatus);
        }

        /// <summary>
        /// Enabling builds the menu through CreateGraphRightClickMenu on each call; disabling drops
        /// the reference.
        /// </summary>
        public void SetAllowRightClickMenu(bool allowMenu)
        {
            if (allowMenu)
            {
                CreateGraphRightClickMenu();
            }
            else
            {
                mGraphMenu = null;
            }
        }

        /// <summary>
        /// Only a change from disabled to enabled causes a full redisplay; disabling, or passing
        /// the current setting, redraws nothing.
        /// </summary>
        public void SetAllowGraphDraw(bool allowGraphDraw)
        {
            if (mAllowGraphDrawing != allowGraphDraw)
            {
                mAllowGraphDrawing = allowGraphDraw;

                if (mAllowGraphDrawing)
                {
                    ReDisplayGraph(GraphRedrawType.Redisplay);
                }
            }
        }

        /// <summary>
        /// Returns the previous setting so a caller can restore it later.
        /// </summary>
        private bool SetDisplaySecondayYAxis(bool displaySecondaryGraphYAxis)
        {
            bool oldStatus = mGraphFlags.displaySecondaryGraphYAxis;

            mGraphFlags.displaySecondaryGraphYAxis = displaySecondaryGraphYAxis;

            return (oldStatus);
        }

 
        /// <summary>
        /// This overload always clears the adjust-graph-right flag.
        /// </summary>
        public void SetDisplayYAxisName(bool displayYAxisName)
        {
            SetDisplayYAxisName(displayYAxisName, false);
        }
        
        public void SetDisplayYAxisName(bool displayYAxisName, bool displayYAxisNameAdjustGraphRight)
        {
            mGraphFlags.displayYAxisName = displayYAxisName;
            mGraphFlags.displayYAxisNameAdjustGraphRight = displayYAxisNameAdjustGraphRight;
        }
        
        public bool GetDisplayYAxisName()
        {
            return (mGraphFlags.displayYAxisName);
        }

        public void SetDisplayXAxis(bool displayXAxis)
        {
            mGraphFlags.displayXAxis = displayXAxis;
        }
       
        /// <summary>
        /// The base version returns the value unchanged. GetYAxisUnitDataValue calls this method,
        /// so overriding only this one changes y-axis values as well.
        /// </summary>
        public virtual float GetUnitDataValue(float unitValue, int graphNumber)
        {
            return unitValue;
        }
        
        public virtual float GetYAxisUnitDataValue(float unitValue, int graphNumber)
        {
            return GetUnitDataValue(unitValue, graphNumber);
        }
        
        /// <summary>
        /// Returns the value unchanged for any graph.
        /// </summary>
        private float GetDataValueNoUnits(float value, int graphNumber)
        {
            return (value);
        }

        /// <summary>
        /// Passes true as the final argument to TicksToTimeString and returns that call's result.
        /// </summary>
        public int IntToTime(long timeValue, out string timeString, bool includeSeconds, bool includeHundredths)
        {
            return (timeConvert.TimeCoversions.TicksToTimeString(timeValue, out timeString, includeSeconds, includeHundredths, true));
        }

        /// <summary>
        /// The returned value becomes the result of the time-axis branch of
        /// CreateTimeDateDisplayStrings.
        /// </summary>
        public int IntToDate(long dateValue, ref string dateString)
        {
            return (timeConvert.TimeCoversions.TicksToDateString(dateValue, out dateString));
        }

        private string GetWeekDayNumberName(int weekday)
        {
            return (timeConvert.TimeCoversions.GetWeekDayNumberName(weekday));
        }

        private long DateToTicks(int year, int month, int day)
        {
            return (timeConvert.TimeCoversions.DateToTicks(year, month, day));
        }

        /// <summary>
        /// Only the upper bound is checked, so graphNumber must be zero or more.
        /// </summary>
        public void SetLineColour(int graphNumber, Color colour)
        {
            if (graphNumber < mMaxGraphs)
            {
                mGraphColours.lineColour[graphNumber] = colour;
            }
        }

        private void SetLineStyle(int graphNumber, System.Drawing.Drawing2D.DashStyle style)
        {
            if (graphNumber < mMaxGraphs)
            {
                mGraphColours.lineDashStyle[graphNumber] = style;
            }
        }

        private void SetLineWidth(int graphNumber, int width)
        {
            if (graphNumber < mMaxGraphs)
            {
                mGraphColours.lineWidth[graphNumber] = width;
            }
        }

        private void SetLevelLineColour(Color colour)
        {
            mGraphColours.levelLineColour = colour;
        }

        private void SetLevelLineStyle(System.Drawing.Drawing2D.DashStyle style)
        {
            mGraphColours.levelLineStyle = style;
        }

        private void SetLevelLine(int width)
        {
            mGraphColours.levelLineWidth = width;
        }

        public void SetGridColour(Color colour)
        {
            mGraphColours.gridColor = colour;
        }

        private void SetGridStyle(System.Drawing.Drawing2D.DashStyle style)
        {
            mGraphColours.gridStyle = style;
        }

        private void SetGridWidth(int width)
        {
            mGraphColours.gridWidth = width;
        }

        private void SetBackgroundColour(Color colour)
        {
            mGraphColours.backgroundColor = colour;
        }

        private void SetAxisColour(Color colour)
        {
            mGraphColours.axisColor = colour;
        }

        private void SetOverrideCurrentFlag(bool overrideSetting)
        {
            mGraphColours.overrideCurrentGraphSettings = overrideSetting;
        }

        private void SetOverrideCurrentStyle(System.Drawing.Drawing2D.DashStyle style)
        {
            mGraphColours.currentLineDashStyle = style;
        }

        private void SetOverrideCurrentWidth(int width)
        {
            mGraphColours.currentLineWidth = width;
        }

        private void SetOverrideSecondaryFlag(bool overrideSetting)
        {
            mGraphColours.overrideSecondaryGraphSettings = overrideSetting;
        }

        private void SetOverrideSecondaryStyle(System.Drawing.Drawing2D.DashStyle style)
        {
            mGraphColours.secondaryLineDashStyle = style;
        }

        private void SetOverrideSecondaryWidth(int width)
        {
            mGraphColours.secondaryLineWidth = width;
        }

        public int GetMaxGraphCount()
        {
            return (mMaxGraphs);
        }

        /// <summary>
        /// Counts below GRAPH_INITIAL_GRAPH_COUNT are raised to it. The first call allocates the
        /// five parallel per-graph arrays; a later call with a different count reallocates them,
        /// keeping slots below both counts and starting new ones empty. Passing the current count
        /// changes nothing, and the result is true in every case.
        /// </summary>
        private bool UpdateMaxGraphCount(int graphCount)
        {
            if (graphCount < GRAPH_INITIAL_GRAPH_COUNT)
            {
                graphCount = GRAPH_INITIAL_GRAPH_COUNT;
            }

            if (mGraphData == null)
            {
                mMaxGraphs = graphCount;

                mGraphData = new NorveTorData[mMaxGraphs];
                mGraphDrawOrder = new int[mMaxGraphs];
                mGraphColours.lineColour = new Color[mMaxGraphs];
                mGraphColours.lineDashStyle = new System.Drawing.Drawing2D.DashStyle[mMaxGraphs];
                mGraphColours.lineWidth = new int[mMaxGraphs];

                for (int i = 0; i < mMaxGraphs; i++)
                {
                    mGraphData[i] = null;
                    // New slots start empty with draw order -1, meaning unused, and a solid line
                    // of width 1.
                    mGraphDrawOrder[i] = -1;
                    mGraphColours.lineDashStyle[i] = System.Drawing.Drawing2D.DashStyle.Solid;
                    mGraphColours.lineWidth[i] = 1;
                    // The eight cases repeat red, blue, green, yellow twice, so colours cycle
                    // every four graphs: slot 5 is blue and slot 7 is yellow.
                    switch (i % 8)
                    {
                        case (0):
                            {
                                mGraphColours.lineColour[i] = Color.Red;
                                break;
                            }
                        case (1):
                            {
                                mGraphColours.lineColour[i] = Color.Blue;
                                break;
                            }
                        case (2):
                            {
                                mGraphColours.lineColour[i] = Color.Green;
                                break;
                            }
                        case (3):
                            {
                                mGraphColours.lineColour[i] = Color.Yellow;
                                break;
                            }
                        case (4):
                            {
                                mGraphColours.lineColour[i] = Color.Red;
                                break;
                            }
                        case (5):
                            {
                                mGraphColours.lineColour[i] = Color.Blue;
                                break;
                            }
                        case (6):
                            {
                                mGraphColours.lineColour[i] = Color.Green;
                                break;
                            }
                        default:
                            {
                                mGraphColours.lineColour[i] = Color.Yellow;
                                break;
                            }
                    }
                }
            }
            else if (mMaxGraphs != graphCount)
            {
                NorveTorData[] tmpGraphData = mGraphData;
                int[] tmpGraphDrawOrder = mGraphDrawOrder;
                Color[] tmpLineColours = mGraphColours.lineColour;
                System.Drawing.Drawing2D.DashStyle[] tmpLineDashStyle = mGraphColours.lineDashStyle;
                int[] tmpLineWidth = mGraphColours.lineWidth;

                mGraphData = new NorveTorData[graphCount];
                mGraphDrawOrder = new int[graphCount];
                mGraphColours.lineColour = new Color[graphCount];
                mGraphColours.lineDashStyle = new System.Drawing.Drawing2D.DashStyle[graphCount];
                mGraphColours.lineWidth = new int[graphCount];

                // When shrinking, slots at or above the new count are dropped together with the
                // graph data they held.
                for (int i = 0; i < graphCount; i++)
                {
                    if (i < mMaxGraphs)
                    {
                        mGraphData[i] = tmpGraphData[i];
                        mGraphDrawOrder[i] = tmpGraphDrawOrder[i];
                        mGraphColours.lineColour[i] = tmpLineColours[i];
                        mGraphColours.lineDashStyle[i] = tmpLineDashStyle[i];
                        mGraphColours.lineWidth[i] = tmpLineWidth[i];
                    }
                    else
                    {
                        mGraphData[i] = null;
                        mGraphDrawOrder[i] = -1;
                        // New slots reuse the colour of an existing slot; the old array has at
                        // least GRAPH_INITIAL_GRAPH_COUNT entries, so i %
                        // GRAPH_INITIAL_GRAPH_COUNT is always a valid index into it.
                        mGraphColours.lineColour[i] = tmpLineColours[i % GRAPH_INITIAL_GRAPH_COUNT];
                        mGraphColours.lineDashStyle[i] = System.Drawing.Drawing2D.DashStyle.Solid;
                        mGraphColours.lineWidth[i] = 1;
                    }
                }

                mMaxGraphs = graphCount;
            }

            return (true);
        }

        private void SetDisplayTextOnAllGraphs(bool displayAllGraphsText)
        {
            mGraphFlags.displayAllGraphsText = displayAllGraphsText;
        }

        public virtual void UpdateGraphData(int graphNumber)
        {
        }

        private void SetMouseCursorCross()
        {
            Cursor = Cursors.Cross;
        }

        private void SetMouseCursorSizeall()
        {
            Cursor = Cursors.SizeAll;
        }

        /// <summary>
        /// With repeatZoom off the cursor is always an arrow. With it on, leaving any mode other
        /// than text entry, text moving or title editing restores the last zoom mode if a graph is
        /// current, or resets both modes to Normal if none is; the cursor then follows the
        /// resulting mode. For example, last mode ZoomXStart, mode Normal and a current graph give
        /// mode ZoomXStart and the zoom-x cursor.
        /// </summary>
        private void SetMouseCursorArrow()
        {
            if (mGraphFlags.repeatZoom)
            {

                if ((mGraphMode != GraphMode.EnteringPointText) && (mGraphMode != GraphMode.EnteringText) && (mGraphMode != GraphMode.MovePointText) && (mGraphMode != GraphMode.MoveText) && (mGraphMode != GraphMode.EditTitle) && (mGraphMode != mGraphModeLast))
                {
                    if (GetCurrentGraph() >= 0)
                    {
                        // Only the three zoom modes are restored; any other last mode leaves
                        // mGraphMode as it is.
                        switch (mGraphModeLast)
                        {
                            case (GraphMode.ZoomStart):
                            case (GraphMode.ZoomXStart):
                            case (GraphMode.ZoomYStart):
                                {
                                    mGraphMode = mGraphModeLast;
                                    break;
                                }
                        }
                    }
                    else
                    {
                        mGraphModeLast = GraphMode.Normal;
                        mGraphMode = GraphMode.Normal;
                    }
                }

                switch (mGraphMode)
                {
                    case (GraphMode.ZoomStart):
                        {
                            SetZoomStartCursor();
                            break;
                        }
                    case (GraphMode.ZoomXStart):
                        {
                            SetZoomXStartCursor();
                            break;
                        }
                    case (GraphMode.ZoomYStart):
                        {
                            SetZoomYStartCursor();
                            break;
                        }
                    default:
                        {
                            Cursor = Cursors.Arrow;
                            break;
                        }
                }
            }
            else
            {
                Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Starts from the graph's own width, then lets the current graph (draw order slot 0) or
        /// the secondary graph (slot 1) take the override width when its override flag is set.
        /// Graph numbers at or above mMaxGraphs get 1.
        /// </summary>
        private int GetGraphLineWidthForDrawing(int graphNumber)
        {
            int lineWidth = 1;

            if (graphNumber < mMaxGraphs)
            {
                lineWidth = mGraphColours.lineWidth[graphNumber];

                // The else-if means the current graph never takes the secondary width; with only
                // the secondary override on, the current graph keeps its own width.
                if (graphNumber == mGraphDrawOrder[0])
                {
                    if (mGraphColours.overrideCurrentGraphSettings)
                    {
                        lineWidth = mGraphColours.currentLineWidth;
                    }
                }
                else if ((graphNumber == mGraphDrawOrder[1]) && (mGraphColours.overrideSecondaryGraphSettings))
                {
                    lineWidth = mGraphColours.secondaryLineWidth;
                }
            }

            return (lineWidth);
        }

        /// <summary>
        /// Same rules as GetGraphLineWidthForDrawing applied to dash style, with Solid for graph
        /// numbers out of range.
        /// </summary>
        private System.Drawing.Drawing2D.DashStyle GetGraphLineStyleForDrawing(int graphNumber)
        {
            System.Drawing.Drawing2D.DashStyle lineStyle = System.Drawing.Drawing2D.DashStyle.Solid;

            if (graphNumber < mMaxGraphs)
            {
                lineStyle = mGraphColours.lineDashStyle[graphNumber];

                if (graphNumber == mGraphDrawOrder[0])
                {
                    if (mGraphColours.overrideCurrentGraphSettings)
                    {
                        lineStyle = mGraphColours.currentLineDashStyle;
                    }
                }
                else if ((graphNumber == mGraphDrawOrder[1]) && (mGraphColours.overrideSecondaryGraphSettings))
                {
                    lineStyle = mGraphColours.secondaryLineDashStyle;
                }
            }

            return (lineStyle);
        }

        /// <summary>
        /// In snap mode the cursor column becomes a time that must satisfy start &lt;= time &lt;
        /// graphEnd and is rounded to the nearest sample. Otherwise the value comes from the cursor
        /// line through the graph's place in the draw order, and dataIndex stays -1. Returns false,
        /// with value 0, for an empty slot or when no value is found.
        /// </summary>
        private bool GetGraphCursorValue(int graphNumber, int cursorXPosition, int cursorYPosition, out float cursorDataValue, out long dataIndex)
        {
            bool dataValueFound = false;
            long gotXPosition;
            NorveTorData graphData;
            NorveTorDisplayStatus graphDataStatus;

            cursorDataValue = 0;
            dataIndex = -1;

            gotXPosition = GetXPositionOffset(cursorXPosition, mGraphFlags.snapToGraph);

            graphData = mGraphData[graphNumber];
                    
            if (graphData != null)
            {
                graphDataStatus = mGraphData[graphNumber].mGraphDataStatus;

                if (mGraphFlags.snapToGraph)
                {
                    if ((gotXPosition < graphData.graphData.dataInfo.graphEndTimeUTCTicks) && (gotXPosition >= graphData.graphData.dataInfo.startTimeUTCTicks))
                    {
                        // Integer division floors to the preceding sample, and a remainder over
                        // half a sample moves to the next one: start 1000, sample 100 and time
                        // 1260 give index 2 at 1200, and the remainder 60 exceeds 50, giving index
                        // 3.
                        dataIndex = (gotXPosition - graphData.graphData.dataInfo.startTimeUTCTicks) / graphData.graphData.dataInfo.sampleTimeTicks;
                        long gotSampleTime = graphData.graphData.dataInfo.startTimeUTCTicks + (dataIndex * graphData.graphData.dataInfo.sampleTimeTicks);

                        if ((gotXPosition - gotSampleTime) > (graphData.graphData.dataInfo.sampleTimeTicks / 2))
                        {
                            dataIndex = dataIndex + 1;
                        }

                        // Rounding up can step past the last sample, so the index is checked
                        // against length before the read.
                        if (dataIndex < graphData.graphData.dataInfo.length)
                        {
                            cursorDataValue = graphData.GetGraphDataValue(dataIndex).yValue;
                            dataValueFound = true;
                        }
                    }
                }
                else
                {
                    for (int drawGraphNumber = 0; drawGraphNumber < mMaxGraphs; drawGraphNumber++)
                    {
                        if (mGraphDrawOrder[drawGraphNumber] == graphNumber)
                        {
                            // The y conversion uses the graph's position in the draw order, not
                            // its slot number, and adds that graph's visible y minimum.
                            cursorDataValue = GetYPositionOffset((short)cursorYPosition, drawGraphNumber) + graphDataStatus.graphYVisible.yVisibleMin;
                            dataValueFound = true;
                        }
                    }
                }
            }

            return dataValueFound;

        }

        /// <summary>
        /// Unlike GetGraphCursorValue, the sample index is computed with the same nearest-sample
        /// rounding whether or not snapToGraph is set, and the value returned is the sample's
        /// yDataTotal rather than yValue.
        /// </summary>
        private bool GetGraphCursorMeterValue(int graphNumber, int cursorXPosition, int cursorYPosition, out double cursorDataValue, out long dataIndex)
        {
            bool dataValueFound = false;
            long gotXPosition;
            NorveTorData graphData;
            NorveTorDisplayStatus graphDataStatus;

            cursorDataValue = 0;
            dataIndex = -1;

            gotXPosition = GetXPositionOffset(cursorXPosition, mGraphFlags.snapToGraph);

            graphData = mGraphData[graphNumber];

            if (graphData != null)
            {
                graphDataStatus = mGraphData[graphNumber].mGraphDataStatus;

                if ((gotXPosition < graphData.graphData.dataInfo.graphEndTimeUTCTicks) && (gotXPosition >= graphData.graphData.dataInfo.startTimeUTCTicks))
                {
                    dataIndex = (gotXPosition - graphData.graphData.dataInfo.startTimeUTCTicks) / graphData.graphData.dataInfo.sampleTimeTicks;
                    long gotSampleTime = graphData.graphData.dataInfo.startTimeUTCTicks + (dataIndex * graphData.graphData.dataInfo.sampleTimeTicks);

                    if ((gotXPosition - gotSampleTime) > (graphData.graphData.dataInfo.sampleTimeTicks / 2))
                    {
                        dataIndex = dataIndex + 1;
                    }

                    if (dataIndex < graphData.graphData.dataInfo.length)
                    {
                        cursorDataValue = graphData.GetGraphDataValue(dataIndex).yDataTotal;
                        dataValueFound = true;
                    }
                }
            }

            return dataValueFound;
        }

        public virtual void CurrentGraphChanged(int newCurrentGraph)
        {
        }

        /// <summary>
        /// This overload passes 0 as the extra space.
        /// </summary>
        private void SetDisplayYAxisDivisions(bool displayDivisions)
        {
            SetDisplayYAxisDivisions(displayDivisions, 0);
        }
        
        private void SetDisplayYAxisDivisions(bool displayDivisions, int noDisplayYAxisDivisionExtraSpace)
        {
            mGraphFlags.displayYaxisDivisions = displayDivisions;
            mGraphFlags.noDisplayYaxisDivisionExtraSpace = noDisplayYAxisDivisionExtraSpace;
        }

        private void SetDisplayGraphTitles(bool displayGraphTitle)
        {
            SetDisplayGraphTitles(displayGraphTitle, false);
        }
        /// <summary>
        /// Sets both title flags; the single-argument overload above passes false as the second.
        /// </summary>
        private void SetDisplayGraphTitles(bool displayGraphTitle, bool displayHideGraphTitles)
        {
            mGraphFlags.displayGraphTitles = displayGraphTitle;
            mGraphFlags.displayHideGraphTitles = displayHideGraphTitles;
        }

        private void SetDrawBorder(bool drawBorder)
        {
            mGraphFlags.drawBorder = drawBorder;
        }

        private void SetDisplayXAxisDivisions(bool displayDivisions)
        {
            mGraphFlags.displayXAxisDivisions = displayDivisions;
        }

        /// <summary>
        /// Recentres the visible time window on time while keeping its width and the current
        /// graph's y range. Nothing happens when time lies outside the full graph range, when the
        /// view already shows the full range, or when time is already at the window's centre. A
        /// current graph must exist, since its y range is read.
        /// </summary>
        private void EnsureTimeVisible(long time)
        {
            if ((time >= mGraphSize.graphSizeXMin) && (time <= mGraphSize.graphSizeXMax))
            {
                long visibleTime = mGraphSize.visibleTimeMax - mGraphSize.visibleTimeMin;

                if ((mGraphSize.visibleTimeMin != mGraphSize.graphSizeXMin) || (mGraphSize.visibleTimeMax != mGraphSize.graphSizeXMax))
                {
                    if (time != (mGraphSize.visibleTimeMin + (visibleTime / 2)))
                    {
                        // Integer halving can trim an odd width by one tick: a width of 201 gives
                        // a new window of 200.
                        long newVisibleTimeMin = time - (visibleTime / 2);
                        long newVisibleTimeMax = time + (visibleTime / 2);
                        long offset;
                        bool adjustVisibleTimes = false;

                        // A window that would cross either end of the full range is slid back
                        // inside it without changing its width; full range 0..1000 with window
                        // 100..300 and time 950 gives 850..1050, shifted to 800..1000.
                        if (newVisibleTimeMin < mGraphSize.graphSizeXMin)
                        {
                            offset = mGraphSize.graphSizeXMin - newVisibleTimeMin;
                            newVisibleTimeMin = newVisibleTimeMin + offset;
                            newVisibleTimeMax = newVisibleTimeMax + offset;
                            adjustVisibleTimes = true;
                        }

                        if (newVisibleTimeMax > mGraphSize.graphSizeXMax)
                        {
                            offset = newVisibleTimeMax - mGraphSize.graphSizeXMax;
                            newVisibleTimeMin = newVisibleTimeMin - offset;
                            newVisibleTimeMax = newVisibleTimeMax - offset;
                            adjustVisibleTimes = true;
                        }

                        // The zoom is skipped only when time is already visible and the window had
                        // to be slid; with full range 0..1000, visible 0..200 and time 50, the
                        // shifted window equals the current one, so nothing changes. In every
                        // other case the view is reset and zoomed to the new window.
                        if (!((time >= mGraphSize.visibleTimeMin) && (time <= mGraphSize.visibleTimeMax) && (adjustVisibleTimes)))
                        {
                            float tmpYMin = mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yVisibleMin;
                            float tmpYMax = mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yVisibleMax;

                            // The y limits were saved before zooming out so ZoomIn can restore the
                            // same vertical range.
                            ZoomOutNoRedispaly();
                            ZoomIn(newVisibleTimeMin, newVisibleTimeMax, tmpYMin, tmpYMax, true);
                        }
                    }
                }
            }
        }
    }
}
