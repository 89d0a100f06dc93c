/*
 * Part of the NorveTor graph control that sets the interaction mode and mouse cursors, applies
 * calendar-based zoom presets, answers queries about the visible time window, draws and erases the
 * XOR cursor line, and runs the main paint routine. Each zoom preset first calls ZoomFull, then
 * works out a start and end in ticks and passes them to ZoomIn with the front graph's displayed Y
 * range. The visible-window queries turn mGraphSize.visibleTimeMin/Max into sample indexes from
 * each series' start time and sample period. DrawGraph paints into a reused off-screen bitmap
 * unless printing, and the XOR cursor line depends on mCursorLineColumn matching the screen, where
 * -1 means no line is shown.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Globalization;
using basicRegion;
namespace norvetor
{
    public partial class NorveTor : Control
    {
        public virtual void SetGraphMode (GraphMode graphMode)
        {
            // The cursor is reset to the arrow only on a real mode change, so setting the same
            // mode again keeps any zoom cursor already chosen.
            if (mGraphMode != graphMode)
            {
                mGraphMode = graphMode;
                Cursor = Cursors.Arrow;
            }
        }
        private GraphMode GetGraphMode ()
        {
            return mGraphMode;
        }
        public virtual void CreateXaxisDataValueString (ref string timeString, float axisValue)
        {
            // Uses the invariant culture so the separator is always a dot; for example 1.5f
            // becomes "1.500". Overrides can supply their own axis text.
            timeString = axisValue.ToString ("0.000", CultureInfo.InvariantCulture);
        }
        public int CycleThroughGraphs (bool cycleUp)
        {
            int newGraphIndex = -1;
            // Cycling up makes the second entry in the draw order current, so the graph behind the
            // front one comes forward. Cycling down takes the last used entry. The result is
            // whatever SetCurrentGraph returns, or -1 when no slot qualifies.
            if (cycleUp)
            {
                if (mGraphDrawOrder[1] >= 0)
                    newGraphIndex = SetCurrentGraph (mGraphDrawOrder[1]);
            }
            else
            {
                newGraphIndex = SetCurrentGraph (GetLastGraphInDrawOrder ());
            }
            return newGraphIndex;
        }
        private int GetLastGraphInDrawOrder ()
        {
            int graphIndex = -1;
            int i;
            // Scans every slot instead of stopping at the first negative entry, so gaps in the
            // order are skipped and the last non-negative index wins; -1 comes back when all slots
            // are empty.
            for (i = 0; i < mMaxGraphs; i++)
            {
                if (mGraphDrawOrder[i] >= 0)
                    graphIndex = mGraphDrawOrder[i];
            }
            return graphIndex;
        }
        public virtual void SetZoomStartCursor ()
        {
            // The cursor is built once on first use and cached in its field; later calls only
            // assign it. Reading Handle creates the window handle if it does not exist yet. The
            // sibling setters below follow the same pattern, each with its own field and size.
            if (mCursorZoomXYStart == null)
            {
                CursorCreator cc = new CursorCreator ();
                mCursorZoomXYStart = cc.CreateCursor (Handle, CursorCreator.cursorZoomXYStart, 17, 17);
            }
            Cursor = mCursorZoomXYStart;
        }
        public virtual void SetZoomEndCursor ()
        {
            if (mCursorZoomXYEnd == null)
            {
                CursorCreator cc = new CursorCreator ();
                mCursorZoomXYEnd = cc.CreateCursor (Handle, CursorCreator.cursorZoomXYEnd, 17, 17);
            }
            Cursor = mCursorZoomXYEnd;
        }
        public virtual void SetZoomXStartCursor ()
        {
            if (mCursorZoomXStart == null)
            {
                CursorCreator cc = new CursorCreator ();
                mCursorZoomXStart = cc.CreateCursor (Handle, CursorCreator.cursorZoomXStart, 19, 13);
            }
            Cursor = mCursorZoomXStart;
        }
        public virtual void SetZoomXEndCursor ()
        {
            if (mCursorZoomXEnd == null)
            {
                CursorCreator cc = new CursorCreator ();
                mCursorZoomXEnd = cc.CreateCursor (Handle, CursorCreator.cursorZoomXEnd, 19, 13);
            }
            Cursor = mCursorZoomXEnd;
        }
        public virtual void SetZoomXCursor ()
        {
            if (mCursorZoomX == null)
            {
                CursorCreator cc = new CursorCreator ();
                mCursorZoomX = cc.CreateCursor (Handle, CursorCreator.cursorZoomX, 19, 13);
            }
            Cursor = mCursorZoomX;
        }
        public virtual void SetZoomYStartCursor ()
        {
            if (mCursorZoomYStart == null)
            {
                CursorCreator cc = new CursorCreator ();
                mCursorZoomYStart = cc.CreateCursor (Handle, CursorCreator.cursorZoomYStart, 13, 19);
            }
            Cursor = mCursorZoomYStart;
        }
        public virtual void SetZoomYEndCursor ()
        {
            if (mCursorZoomYEnd == null)
            {
                CursorCreator cc = new CursorCreator ();
                mCursorZoomYEnd = cc.CreateCursor (Handle, CursorCreator.cursorZoomYEnd, 13, 19);
            }
            Cursor = mCursorZoomYEnd;
        }
        public virtual void SetTextCursor ()
        {
            // The text cursor reuses the size-all cursor and has no cursor of its own.
            SetMouseCursorSizeall ();
        }
        private void SetDisplayDateOnTimeAxis (bool displayDate)
        {
            // Date and day name share one field, so turning one on replaces the other, and turning
            // either off clears it to NotSet even if the other was the active choice.
            if (displayDate)
                mGraphFlags.displayDateOrDayNameOnTimeAxis = (int)DateOrDayOnTimeAxis.Date;
            else
                mGraphFlags.displayDateOrDayNameOnTimeAxis = (int)DateOrDayOnTimeAxis.NotSet;
        }
        private void SetDisplayDayNameOnTimeAxis (bool displayDay)
        {
            if (displayDay)
                mGraphFlags.displayDateOrDayNameOnTimeAxis = (int)DateOrDayOnTimeAxis.Day;
            else
                mGraphFlags.displayDateOrDayNameOnTimeAxis = (int)DateOrDayOnTimeAxis.NotSet;
        }
        public void SetGraphTransparancyPercentage (int percentage)
        {
            float transparancy;
            // Maps a 0..100 transparency to an opaque-to-clear 255..0 fill value, e.g. 25 gives
            // (100-25)*255/100 = 191.25, truncated to 191; 0 gives 255 and 100 gives 0. Input
            // outside 0..100 is not clamped.
            transparancy = 100 - percentage;
            transparancy *= 255;
            transparancy /= 100;
            mGraphColours.fillTransparancy = (int)transparancy;
        }
        private void ZoomInDay (long time)
        {
            ZoomFull ();
            long nowTime = time;
            // Divides down to whole days and multiplies back up, which drops the time of day so
            // the window starts on the day boundary containing time. Integer division truncates
            // toward zero, so this floors only for non-negative tick values.
            nowTime /= timeConvert.TimeCoversions.tickSecond;
            nowTime /= 86400;
            nowTime *= 86400;
            nowTime *= timeConvert.TimeCoversions.tickSecond;
            long endTime = nowTime;
            // The window is exactly one day long, measured in ticks by scaling 86400 seconds by
            // tickSecond.
            endTime += 86400 * timeConvert.TimeCoversions.tickSecond;
            ZoomIn (nowTime, endTime, mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.displayYMinValue,
                mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.displayYMaxValue);
        }
        private void ZoomInWeek (long time)
        {
            ZoomFull ();
            long nowTime = time;
            nowTime /= timeConvert.TimeCoversions.tickSecond;
            nowTime /= 86400;
            nowTime *= 86400;
            nowTime *= timeConvert.TimeCoversions.tickSecond;
            long endTime;
            int hour, minute, second;
            // The value returned by TicksToDateComponents is treated as a day count. It is scaled
            // to ticks and subtracted from the day start, so the seven-day window begins that many
            // days earlier.
            long day = timeConvert.TimeCoversions.TicksToDateComponents (nowTime, out hour, out minute, out second);
            day *= 86400;
            day *= timeConvert.TimeCoversions.tickSecond;
            nowTime -= day;
            endTime = nowTime;
            endTime += 86400 * 7 * timeConvert.TimeCoversions.tickSecond;
            ZoomIn (nowTime, endTime, mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.displayYMinValue,
                mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.displayYMaxValue);
        }
        private void ZoomInMonth (long time)
        {
            ZoomFull ();
            long nowTime = time;
            nowTime /= timeConvert.TimeCoversions.tickSecond;
            nowTime /= 86400;
            nowTime *= 86400;
            nowTime *= timeConvert.TimeCoversions.tickSecond;
            long endTime;
            int day, month, year;
            // The month window is rebuilt from the date components of time, and starts at midnight
            // on the first of that month.
            timeConvert.TimeCoversions.TicksToDateComponents (time, out day, out month, out year);
            nowTime = timeConvert.TimeCoversions.TimeDateToTicks (0, 0, 0, 1, month, year);
            month++;
            // December rolls over to January of the following year, so the end is always the first
            // day of the next month.
            if (month > 12)
            {
                month = 1;
                year++;
            }
            endTime = timeConvert.TimeCoversions.TimeDateToTicks (0, 0, 0, 1, month, year);
            ZoomIn (nowTime, endTime, mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.displayYMinValue,
                mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.displayYMaxValue);
        }
        private void ZoomInLastDay ()
        {
            ZoomFull ();
            int hour, min;
            int day;
            // The end of the window comes from the components of the latest visible time after
            // ZoomFull, rebuilt by DateToTicks; the start is 86400 units before it.
            timeConvert.TimeCoversions.TicksToDateComponents (mGraphSize.visibleTimeMax, out hour, out min, out day);
            long day_end = timeConvert.TimeCoversions.DateToTicks (day, min, hour);
            ZoomIn (day_end - 86400, day_end, mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.displayYMinValue,
                mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.displayYMaxValue);
        }
        private void ZoomInLast7Days ()
        {
            ZoomFull ();
            int hour, min;
            int day;
            timeConvert.TimeCoversions.TicksToDateComponents (mGraphSize.visibleTimeMax, out hour, out min, out day);
            long day_end = timeConvert.TimeCoversions.DateToTicks (day, min, hour);
            ZoomIn (day_end - 86400 * 7, day_end, mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.displayYMinValue,
                mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.displayYMaxValue);
        }
        private void ZoomInLast28Days ()
        {
            ZoomFull ();
            int hour, min;
            int day;
            timeConvert.TimeCoversions.TicksToDateComponents (mGraphSize.visibleTimeMax, out hour, out min, out day);
            long day_end = timeConvert.TimeCoversions.DateToTicks (day, min, hour);
            ZoomIn (day_end - 86400 * 28, day_end, mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.displayYMinValue,
                mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.displayYMaxValue);
        }
        private void ZoomInLastWeek ()
        {
            ZoomFull ();
            int hour, min, timeDays;
            int day;
            // Like the 7-day preset, but the value returned by TicksToDateComponents is also
            // scaled by 86400 and subtracted from the end, moving the whole window back by that
            // many units.
            timeDays = timeConvert.TimeCoversions.TicksToDateComponents (mGraphSize.visibleTimeMax, out hour, out min, out day);
            long day_end = timeConvert.TimeCoversions.DateToTicks (day, min, hour);
            day_end -= (timeDays * 86400);
            ZoomIn (day_end - 86400 * 7, day_end, mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.displayYMinValue,
                mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.displayYMaxValue);
        }
        private void ZoomInLastMonth ()
        {
            ZoomFull ();
            int hour, min;
            int month;
            timeConvert.TimeCoversions.TicksToDateComponents (mGraphSize.visibleTimeMax, out hour, out min, out month);
            // The third argument of DateToTicks is forced to 1 before building the end value. The
            // second component is then stepped back by one, and when it drops to zero or below it
            // wraps to 12 while the first component is decremented, giving the start one step
            // earlier.
            hour = 1;
            long month_end = timeConvert.TimeCoversions.DateToTicks (month, min, hour);
            min--;
            if (min <= 0)
            {
                min = 12;
                month--;
            }
            long month_start = timeConvert.TimeCoversions.DateToTicks (month, min, hour);
            ZoomIn (month_start, month_end, mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.displayYMinValue,
                mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.displayYMaxValue);
        }
        private GraphMode GetGraphZoomMode ()
        {
            GraphMode retGraphMode;
            // With repeat zoom on, a start mode is kept as it is; any other mode gives back the
            // previously stored mode, so a finished zoom can start again in the same kind.
            if (mGraphFlags.repeatZoom)
            {
                switch (mGraphMode)
                {
                    case GraphMode.ZoomStart:
                    case GraphMode.ZoomXStart:
                    case GraphMode.ZoomYStart:
                        retGraphMode = mGraphMode;
                        break;
                    default:
                        retGraphMode = mGraphModeLast;
                        break;
                }
            }
            else
            {
                retGraphMode = mGraphMode;
            }
            return retGraphMode;
        }
        public virtual void MarkXRegion (long markStartTime, long markEndTime)
        {
        }
        private void SetGraphFullSizeNoAxis ()
        {
            // The parameterless form turns the full-size layout off and so restores titles,
            // divisions, axis names and the secondary axis.
            SetGraphFullSizeNoAxis (false);
        }
        private void SetGraphFullSizeNoAxis (bool graphFullWidthNoAxis)
        {
            // Each axis decoration is set to the inverse of the flag, and the grid flag is cleared
            // in both cases.
            mGraphFlags.graphFullWidthNoAxis = graphFullWidthNoAxis;
            SetDisplayGraphTitles (!mGraphFlags.graphFullWidthNoAxis);
            SetDisplayYAxisDivisions (!mGraphFlags.graphFullWidthNoAxis);
            SetDisplayXAxisDivisions (!mGraphFlags.graphFullWidthNoAxis);
            SetDisplayYAxisName (!mGraphFlags.graphFullWidthNoAxis);
            SetDisplaySecondayYAxis (!mGraphFlags.graphFullWidthNoAxis);
            SetGridModeFlag (false);
        }
        private int Draw (int left, int top, int right, int bottom)
        {
            // Builds a temporary Graphics for the control and disposes it after drawing; callers
            // that hold a Graphics use the overload below.
            Graphics gr = CreateGraphics ();
            int retVal = Draw (left, top, right, bottom, gr);
            gr.Dispose ();
            return (retVal);
        }
        private int Draw (int left, int top, int right, int bottom, Graphics gr)
        {
            BasicRegion r;
            // BasicRegion takes its arguments as top, left, bottom, right, so they are reordered
            // from this method's left, top, right, bottom.
            r = new BasicRegion (top, left, bottom, right);
            // The XOR cursor line is erased before painting so that mCursorLineColumn no longer
            // points at a line that the repaint would hide.
            RemoveCursorLine ();
            DrawGraph (gr, r);
            return (0);
        }
        public int GetGraphDataLength ()
        {
            return (mGraphData.Length);
        }
        public NorveTorData GetGraphData (int graphNumber)
        {
            NorveTorData norveTorData = null;
            // Out-of-range numbers give null instead of throwing.
            if (graphNumber >= 0 && graphNumber < mGraphData.Length)
            {
                norveTorData = mGraphData[graphNumber];
            }
            return (norveTorData);
        }
        public Color GetGraphColor (int graphNumber)
        {
            Color passedColour = Color.Black;
            // Falls back to black for a number outside the colour table.
            if (graphNumber >= 0 && graphNumber < mGraphColours.lineColour.Length)
                passedColour = mGraphColours.lineColour[graphNumber];
            return (passedColour);
        }
        public void GetGraphVisibleTimeSpanDataIndex (int graphDataIndex, out long startIndex, out long endIndex)
        {
            startIndex = 0;
            endIndex = 0;
            if (mGraphData[graphDataIndex] != null)
            {
                NorveTorData.GraphDataStruct theGraphData = mGraphData[graphDataIndex].graphData;
                if (theGraphData.dataBlocks != null)
                {
                    long graphStart = theGraphData.dataInfo.startTimeUTCTicks;
                    long graphTimeSpan = theGraphData.dataInfo.sampleTimeTicks;
                    long graphLength = theGraphData.dataInfo.length;
                    // The indexes stay 0 unless the series overlaps the visible window and has
                    // more than one sample. All index maths divides by sampleTimeTicks, so a
                    // series needs a non-zero sample time.
                    if (theGraphData.dataInfo.graphEndTimeUTCTicks > mGraphSize.visibleTimeMin &&
                        graphStart < mGraphSize.visibleTimeMax && graphLength > 1)
                    {
                        //Do Start Index
                        long graphStartIndex = 0;
                        if (mGraphSize.visibleTimeMin > graphStart)
                            graphStartIndex = (mGraphSize.visibleTimeMin - graphStart) / graphTimeSpan;
                        //Do End Index
                        long graphEndIndex = (mGraphSize.visibleTimeMax - ((graphStartIndex * graphTimeSpan) + graphStart)) / graphTimeSpan;
                        graphEndIndex++;
                        // The count is clamped so the range never runs past the last sample; in
                        // the example 5 + 16 = 21 fits within 50 samples, giving indexes 5..20.
                        if ((graphStartIndex + graphEndIndex) > graphLength)
                            graphEndIndex = graphLength - graphStartIndex;
                        startIndex = graphStartIndex;
                        // endIndex is inclusive, hence the minus one.
                        endIndex = startIndex + (graphEndIndex - 1);
                    }
                }
            }
        }
        public void GetGraphVisibleMinMaxAvgTotal (int graphDataIndex, out float min, out float max, out float avg, out double total)
        {
            min = 0;
            max = 0;
            avg = 0;
            total = 0;
            if (mGraphData[graphDataIndex] != null)
            {
                // Passes the stored array element by reference to the overload below, which does
                // the work.
                GetGraphVisibleMinMaxAvgTotal (ref mGraphData[graphDataIndex], out min, out max, out avg, out total);
            }
        }
        public void GetGraphVisibleMinMaxAvgTotal (ref NorveTorData data, out float min, out float max, out float avg, out double total)
        {
            min = 0;
            max = 0;
            avg = 0;
            total = 0;
            if (data != null)
            {
                NorveTorData.GraphDataStruct theGraphData = data.graphData;
                if (theGraphData.dataBlocks != null)
                {
                    long graphStart = theGraphData.dataInfo.startTimeUTCTicks;
                    long graphTimeSpan = theGraphData.dataInfo.sampleTimeTicks;
                    long graphLength = theGraphData.dataInfo.length;
                    // Uses the same overlap test and index maths as
                    // GetGraphVisibleTimeSpanDataIndex, plus one boundary adjustment below. All
                    // outputs stay 0 when nothing overlaps or there is at most one sample.
                    if (theGraphData.dataInfo.graphEndTimeUTCTicks > mGraphSize.visibleTimeMin &&
                        graphStart < mGraphSize.visibleTimeMax && graphLength > 1)
                    {
                        //Do Start Index
                        long graphStartIndex = 0;
                        if (mGraphSize.visibleTimeMin > graphStart)
                            graphStartIndex = (mGraphSize.visibleTimeMin - graphStart) / graphTimeSpan;
                        //Do End Index
                        long graphEndIndex = (mGraphSize.visibleTimeMax - ((graphStartIndex * graphTimeSpan) + graphStart)) / graphTimeSpan;
                        graphEndIndex++;

                        // When visibleTimeMin sits exactly on a multiple of the sample period, the
                        // sample at the left edge is dropped: the start moves up one and the count
                        // shrinks by one. Example: start 1000, period 10, visible 1050..1100 gives
                        // start 5 and count 6, adjusted to start 6 and count 5. The test is on
                        // visibleTimeMin itself, not its offset from graphStart.
                        if (mGraphSize.visibleTimeMin % graphTimeSpan == 0)
                        {
                            graphEndIndex--;
                            graphStartIndex++;
                        }

                        if ((graphStartIndex + graphEndIndex) > graphLength)
                            graphEndIndex = graphLength - graphStartIndex;

                        // After clamping, a count of zero or less leaves all outputs at 0.
                        if (graphEndIndex > 0)
                        {
                            float point = data.GetGraphDataValue (graphStartIndex).yValue;
                            min = point;
                            max = point;
                            total = 0;
                            // The range passed is inclusive, from the start index to start plus
                            // count minus one (6..10 in the example); min, max, avg and total all
                            // come from this call.
                            data.GetMinMaxAvgTotalGraphDataYValues (0, graphStartIndex, graphEndIndex + graphStartIndex - 1, out min, out max, out avg, out total);
                        }
                    }
                }
            }
        }
        public XAxisSizeStruct GetGraphSize ()
        {
            return (mGraphSize);
        }
        private BasicRegion GetRegion ()
        {
            BasicRegion basicRegion = new BasicRegion ();
            basicRegion.left = 0;
            basicRegion.top = 0;
            basicRegion.right = Width;
            basicRegion.bottom = Height;
            return (basicRegion);
        }
        private int GetYPoint (long pointValue)
        {
            // Clamps a computed Y coordinate into the allowed screen range before narrowing it to
            // int, so far out-of-range values cannot overflow the cast.
            if (pointValue > MAX_SCREEN_Y_COORD)
                pointValue = MAX_SCREEN_Y_COORD;
            else if (pointValue < MIN_SCREEN_Y_COORD)
                pointValue = MIN_SCREEN_Y_COORD;
            return ((int)pointValue);
        }
        public void IsPrinting (bool printing)
        {
            mIsPrinting = printing;
            // Printing switches the polygon size limit used during drawing to the printer value;
            // turning printing off restores the screen value. This flag also makes DrawGraph skip
            // the off-screen bitmap and use a plain white background.
            if (mIsPrinting)
            {
                mMaxPolygonDrawSize = GRAPH_MAX_PRINTER_POLY_SIZE;
            }
            else
            {
                mMaxPolygonDrawSize = GRAPH_MAX_POLY_SIZE;
            }
        }
        public void Redisplay ()
        {
            DrawGraph ();
        }

        private System.Drawing.Bitmap DoubleBufferImage
        {
            get
            {
                // Zero or negative client sizes are raised to 1 because a Bitmap needs positive
                // dimensions; a minimised control still gets a 1x1 buffer.
                int width = this.ClientSize.Width;
                int height = this.ClientSize.Height;
                if (height <= 0)
                    height = 1;
                if (width <= 0)
                    width = 1;
                // The buffer is made again only when missing or when the client size has changed,
                // so repeated paints at the same size reuse one bitmap.
                if (bmDoubleBuffer == null || bmDoubleBuffer.Width != width ||
                    bmDoubleBuffer.Height != height)
                {
                    bmDoubleBuffer = new System.Drawing.Bitmap (width, height);
                }

                return this.bmDoubleBuffer;
            }
            set
            {
                // Assigning a new buffer disposes the previous bitmap first.
                if (this.bmDoubleBuffer != null)
                {
                    this.bmDoubleBuffer.Dispose ();
                }
                this.bmDoubleBuffer = value;
            }
        }
        private void DrawCursorLine (int cursorColumn, long cursorTime)
        {
            Graphics graph = CreateGraphics ();
            int oldLineColumn = mCursorLineColumn;
            // With snapping on, the column comes from the time by linear mapping: left + (time -
            // visibleMin) * (right - left) / (visibleMax - visibleMin). Example: visible 0..1000
            // over columns 50..550 with time 250 gives 50 + 250*500/1000 = 175. Otherwise the
            // mouse column is used as given.
            if (mGraphFlags.snapToGraph)
            {
                double mousePointColumn = cursorTime - mGraphSize.visibleTimeMin;
                mousePointColumn *= (mGraphRegion.right - mGraphRegion.left);
                mousePointColumn /= (mGraphSize.visibleTimeMax - mGraphSize.visibleTimeMin);
                mousePointColumn += mGraphRegion.left;
                mCursorLineColumn = (int)mousePointColumn;
            }
            else
            {
                mCursorLineColumn = cursorColumn;
            }
            // Nothing is drawn while DrawGraph has cursor lines blocked, or when the column is
            // unchanged. Drawing the same XOR line twice would erase it.
            if ((mCursorLineColumn != oldLineColumn) && (mAllowCursorLine == true))
            {
                BasicRegion oldPointRegion = new BasicRegion (), newSelectRegion = new BasicRegion ();
                oldPointRegion.left = oldLineColumn;
                oldPointRegion.right = oldLineColumn + 1;
                // The line reaches one pixel above and below the plot area. RemoveCursorLine
                // builds the same region, so its XOR covers exactly these pixels.
                oldPointRegion.top = mGraphRegion.top - 1;
                oldPointRegion.bottom = mGraphRegion.bottom + 1;
                newSelectRegion.left = mCursorLineColumn;
                newSelectRegion.right = mCursorLineColumn + 1;
                newSelectRegion.top = mGraphRegion.top - 1;
                newSelectRegion.bottom = mGraphRegion.bottom + 1;
                // XOR-drawing the old column again removes it; -1 means no line is on screen, so
                // only the new one is drawn.
                if (oldLineColumn != -1)
                    BasicRegionXORDiff (graph, newSelectRegion, oldPointRegion);
                else
                    BasicRegionXORDiff (graph, newSelectRegion, null);
            }
            graph.Dispose ();
        }
        private void BasicRegionXORDiff (Graphics gr, BasicRegion newRegion, BasicRegion oldRegion)
        {
            // Both regions are drawn as dotted XOR outlines in white, so drawing a region a second
            // time restores the pixels under it. Either argument may be null.
            if (oldRegion != null)
            {
                // A one-pixel-wide region whose height is a multiple of 3 gets its bottom extended
                // by one. This changes the caller's region object, and since the draw and erase
                // paths build identical regions, they get the same adjustment.
                if (oldRegion.Height () % 3 == 0 && oldRegion.right == (oldRegion.left + 1))
                    oldRegion.bottom += 1;
                XorGdi.DrawRectangle (XorGdi.PS_DOT, 1, Color.White, this,
                oldRegion.left, oldRegion.top, oldRegion.right, oldRegion.bottom);
            }
            if (newRegion != null)
            {
                if (newRegion.Height () % 3 == 0 && newRegion.right == (newRegion.left + 1))
                    newRegion.bottom += 1;
                XorGdi.DrawRectangle (XorGdi.PS_DOT, 1, Color.White, this,
                newRegion.left, newRegion.top, newRegion.right, newRegion.bottom);
            }
        }
        private void RemoveCursorLine ()
        {
            if (mAllowCursorLine && mCursorLineColumn != -1)
            {
                Graphics graph = CreateGraphics ();
                int t;
                BasicRegion r = new BasicRegion ();
                r.left = mCursorLineColumn;
                r.right = mCursorLineColumn + 1;
                r.top = mGraphRegion.top - 1;
                r.bottom = mGraphRegion.bottom + 1;
                // The swaps put the edges in order even if the plot region's top and bottom are
                // reversed.
                if (r.top > r.bottom)
                {
                    t = r.top;
                    r.top = r.bottom;
                    r.bottom = t;
                }
                if (r.left > r.right)
                {
                    t = r.right;
                    r.right = r.left;
                    r.left = t;
                }
                BasicRegionXORDiff (graph, r, null);
                // Marks that no cursor line is on screen, so the next DrawCursorLine only draws.
                mCursorLineColumn = -1;
                graph.Dispose ();
            }
        }
        private void GraphDrawXorBasicRegion (int left, int top, int right, int bottom)
        {
            BasicRegion r = new BasicRegion ();
            Graphics graph = CreateGraphics ();
            // Corners may arrive in any order, as from a mouse drag, and are sorted before the
            // region is built.
            if (top > bottom)
            {
                int t;
                t = top;
                top = bottom;
                bottom = t;
            }
            if (left > right)
            {
                int t;
                t = right;
                right = left;
                left = t;
            }
            r.left = left;
            r.top = top;
            r.bottom = bottom;
            r.right = right;
            // The region goes in the old-region slot, but either slot draws the same XOR outline.
            // Calling again with the same corners erases it.
            BasicRegionXORDiff (graph, null, r);
            graph.Dispose ();
        }
        private LinearGradientBrush CreateBackgroundBrush (Rectangle brushRectangle, bool invert)
        {
            LinearGradientBrush linGrBrush;
            // Empty sides are raised to 1 because LinearGradientBrush rejects a rectangle with
            // zero width or height.
            if (brushRectangle.Width == 0)
                brushRectangle.Width = 1;
            if (brushRectangle.Height == 0)
                brushRectangle.Height = 1;
            if (mIsPrinting)
            {
                // When printing, both gradient ends are white, giving a plain white fill.
                linGrBrush = new LinearGradientBrush (brushRectangle, Color.White, Color.White, 90, true);
            }
            else
            {
                Color colour1, colour2;
                // The gradient runs vertically (90 degrees) from the configured background colour
                // to near-white. Invert swaps the ends, which the title strip uses.
                if (!invert)
                {
                    colour1 = System.Drawing.Color.FromArgb (mBackgroundColorStartR, mBackgroundColorStartG, mBackgroundColorStartB);
                    colour2 = Color.FromArgb (252, 252, 252);
                }
                else
                {
                    colour2 = System.Drawing.Color.FromArgb (mBackgroundColorStartR, mBackgroundColorStartG, mBackgroundColorStartB);
                    colour1 = Color.FromArgb (252, 252, 252);
                }
                linGrBrush = new LinearGradientBrush (brushRectangle, colour1, colour2, 90, true);
            }
            return (linGrBrush);
        }

        private Color GetEditTitleBackgoundColour ()
        {
            return (Color.FromArgb (mBackgroundColorStartR, mBackgroundColorStartG, mBackgroundColorStartB));
        }

        private Color GetEditTextBackgoundColour ()
        {
            // Keeps the background's green component with fixed red and blue values.
            return (Color.FromArgb (212, mBackgroundColorStartG, 239));
        }
        private void DrawGraph ()
        {
            Graphics gr = CreateGraphics ();
            DrawGraph (gr);
            gr.Dispose ();
        }
        private void DrawGraph (Graphics gr)
        {
            // Repaints the whole client area.
            BasicRegion myRegion = new BasicRegion (0, 0, this.ClientSize.Height, this.ClientSize.Width);
            DrawGraph (gr, myRegion);
        }
        private void DrawGraph (Graphics gr1, BasicRegion redrawRegion)
        {
            // On screen all painting goes to the off-screen bitmap and is copied to the control in
            // one step at the end; printing draws straight onto the given Graphics.
            bool useDoubleBufferImage = !this.mIsPrinting;
            if (mAllowGraphDrawing)
            {
                Graphics gr = gr1;

                if (useDoubleBufferImage)
                {
                    gr = System.Drawing.Graphics.FromImage (this.DoubleBufferImage);
                }

                BasicRegion graphOverlap = new BasicRegion ();
                // Blocks XOR cursor drawing and erasing while the graph is being repainted; it is
                // allowed again after painting.
                mAllowCursorLine = false;
                if (redrawRegion.bottom >= redrawRegion.top)
                {
                    long oldX, newX;
                    int i;
                    long backgroundCount;
                    LinearGradientBrush linGrBrush;
                    Rectangle backgroundRect;
                    // The plot background rectangle starts just under the title strip with a
                    // 2-pixel overlap, so the two gradients meet without a gap.
                    backgroundRect = mTotalRegion.ToRectangle ();
                    backgroundRect.Y += mGraphTitleRegion.bottom - 2;
                    backgroundRect.Height -= mGraphTitleRegion.bottom;
                    backgroundRect.Height += 2;

                    linGrBrush = CreateBackgroundBrush (backgroundRect, false);
                    backgroundRect = mGraphTitleRegion.ToRectangle ();
                    if (backgroundRect.Y > 0)
                        backgroundRect.Y -= 1;
                    backgroundRect.Height += 1;
                    LinearGradientBrush linGrBrushTitles =
                        CreateBackgroundBrush (backgroundRect, true);
                    DrawGraphTitles (gr, redrawRegion, linGrBrushTitles);
                    linGrBrushTitles.Dispose ();
                    // A negative first entry in the draw order means no graph is set up, and only
                    // the redraw area is filled with the background gradient.
                    if (mGraphDrawOrder[0] >= 0)
                    {
                        if (mGraphXAxisType == GraphAxisType.DataAxis)
                        {
                            DrawXDataAxis (gr, redrawRegion, linGrBrush);
                        }
                        else
                        {
                            DrawXTimeAxis (gr, redrawRegion, linGrBrush);
                        }

                        DrawYAxis (gr, redrawRegion, linGrBrush);
                        DrawY2Axis (gr, redrawRegion, linGrBrush);

                        DrawGraphBorder (gr, redrawRegion, linGrBrush);

                        if (redrawRegion.bottom > mGraphRegion.top)
                        {
                            DrawGraphBackground (gr, redrawRegion, linGrBrush);
                            if (mGraphFlags.display3DGraph)
                                redrawRegion.Copy (mGraphRegion);
                            if (redrawRegion.Overlap (mGraphRegion, ref graphOverlap))
                            {
                                Region saveRegion;
                                saveRegion = gr.Clip;
                                gr.SetClip (mRealGraphRegion.ToRectangle ());
                                oldX = GetXPositionOffset (graphOverlap.left, false);
                                // The overlap's pixel edges are turned into X positions, and the
                                // line drawing uses them as its horizontal range.
                                newX = GetXPositionOffset (graphOverlap.right + 1, false);

                                int backgroundGrey = 0;
                                // The loop runs from the last draw-order slot down to slot 0, so
                                // the front graph is drawn last and sits on top. backgroundGrey is
                                // passed by reference and carries state from one line to the next.
                                for (backgroundCount = (mMaxGraphs - 1); backgroundCount >= 0; backgroundCount--)
                                {
                                    i = mGraphDrawOrder[backgroundCount];

                                    if (i >= 0)
                                    {
                                        //Graph line 
                                        if (mGraphData[i] != null &&
                                            mGraphData[i].mGraphDataStatus != null && !mGraphData[i].mGraphDataStatus.graphMasked)
                                        {
                                            DrawGraphLine (gr, i, mGraphLineCount, ref backgroundGrey, oldX, newX);

                                            if (mGraphFlags.displayGraphText)
                                            {
                                                // Graph text is drawn for the front graph only,
                                                // unless text for all graphs is enabled.
                                                if (mGraphFlags.displayAllGraphsText || backgroundCount == 0)
                                                    DrawGraphText (gr, redrawRegion, i,
                                                        mGraphLineCount, backgroundGrey);
                                            }
                                        }
                                    }

                                }
                                // Limit lines are drawn for the front graph, inside the plot clip,
                                // which is restored afterwards.
                                DrawGraphXLimitLine (gr, mGraphDrawOrder[0]);
                                DrawGraphYLimitLine (gr, mGraphDrawOrder[0]);
                                gr.Clip = saveRegion;
                            }
                            // The repaint has covered any XOR cursor line, so the column is reset
                            // and the next cursor draw will not try to erase one.
                            mCursorLineColumn = -1;
                        }
                        mRedrawType = GraphRedrawType.Redisplay;
                    }
                    else
                    {
                        gr.FillRectangle (linGrBrush, redrawRegion.left, redrawRegion.top,
                            redrawRegion.right - redrawRegion.left,
                            redrawRegion.bottom - redrawRegion.top);
                    }
                    linGrBrush.Dispose ();
                    if (useDoubleBufferImage)
                    {
                        // Copies the finished bitmap to the real surface and disposes only the
                        // bitmap's Graphics; the caller keeps ownership of gr1.
                        gr1.DrawImage (this.DoubleBufferImage, 0, 0);
                        gr.Dispose ();
                    }
                }
                mAllowCursorLine = true;
            }
        }
    }
}
