/*
 * Lays out a graph control's screen areas and picks the spacing of its axis divisions.
 * CalcGraphSize drives this. It measures the axis and title fonts and carves the control into
 * title, x-axis, y-axis and plotting regions. It calls CalculateGraphYAxis, which sets each
 * graph's y increment, its first division and the label width, and then CalculateGraphXaxis, which
 * picks the x step and pixel spacing. Finally it gives each drawn graph its y pixel scale and
 * offset. The two hit tests compare a mouse point with the stored regions, and the font helpers
 * rebuild fonts sized to the control's current size.
 */
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using basicRegion;
using timeConvert;

namespace norvetor
{
	public partial class NorveTor : Control
	{
        // ------------------------------------------------
        // Start hidden functions
        // ------------------------------------------------

        // return true if the mouse is in the title region

        private bool MouseOverTitleRegion(ref BasicRegion mouseRegion)
		{
			// Only the left and top fields of mouseRegion are read, so it acts as a single point;
			// the comparisons are inclusive, so a point exactly on an edge counts as inside.
			bool retval = false;

			// The gate tests mGraphRegion for null while the bounds come from mGraphTitleRegion,
			// so both regions are expected to exist together once a graph is active.
			if (GraphActive() && (mGraphRegion != null) &&
				(mouseRegion.left >= mGraphTitleRegion.left) &&
				(mouseRegion.top <= mGraphTitleRegion.bottom) &&
				(mouseRegion.top >= mGraphTitleRegion.top) &&
				(mouseRegion.left <= mGraphTitleRegion.right))
			{
				retval = true;
			}

			return retval;
		}

		/// <summary>
		/// Same inclusive point test as the title check, but against the plotting area, and with
		/// side effects: inside the area the cursor is switched to match the current graph mode,
		/// and when no graph is active (or the region is null) the mode is reset to Normal. A point
		/// outside the area while a graph is active changes neither cursor nor mode.
		/// </summary>
		private bool MouseOverGraphRegion(ref BasicRegion mouseRegion)
		{
			bool retval = false;

			if (GraphActive() && (mGraphRegion != null))
			{
				if ((mouseRegion.left >= mGraphRegion.left) &&
					(mouseRegion.top <= mGraphRegion.bottom) &&
					(mouseRegion.top >= mGraphRegion.top) &&
					(mouseRegion.left <= mGraphRegion.right))
				{
					retval = true;

					// Normal and any mode not listed here leave the cursor as it is; both
					// text-placement modes share the text cursor, and the day, week and month
					// zooms share the horizontal zoom cursor.
					if (mGraphMode == GraphMode.ZoomStart)
						SetZoomStartCursor();
					else if (mGraphMode == GraphMode.ZoomEnd)
						SetZoomEndCursor();
					else if (mGraphMode == GraphMode.ZoomXStart)
						SetZoomXStartCursor();
					else if (mGraphMode == GraphMode.ZoomXEnd)
						SetZoomXEndCursor();
					else if (mGraphMode == GraphMode.ZoomYStart)
						SetZoomYStartCursor();
					else if (mGraphMode == GraphMode.ZoomYEnd)
						SetZoomYEndCursor();
					else if (mGraphMode == GraphMode.MarkXStart || mGraphMode == GraphMode.MarkXEnd)
						SetMouseCursorCross();
					else if (mGraphMode == GraphMode.PositionText)
						SetTextCursor();
					else if (mGraphMode == GraphMode.PositionPointText)
						SetTextCursor();
					else if (mGraphMode == GraphMode.ZoomDay)
						SetZoomXCursor();
					else if (mGraphMode == GraphMode.ZoomWeek)
						SetZoomXCursor();
					else if (mGraphMode == GraphMode.ZoomMonth)
						SetZoomXCursor();
				}
			}
			else
				SetGraphMode(GraphMode.Normal);

			return retval;
		}

		/// <summary>
		/// Convenience overload that rescales only when font scaling is enabled in mGraphFlags.
		/// </summary>
		private void ScaleGraphFont(ref GraphFontInfoStruct fontInfo)
		{
			ScaleGraphFont(ref fontInfo, false);
		}

		/// <summary>
		/// With forceUpdate and scaling off, the font is rebuilt at its stored size; with scaling
		/// on, the stored size is divided by the larger of the shrink ratios between the initial
		/// region and the current window region.
		/// </summary>
		private void ScaleGraphFont(ref GraphFontInfoStruct fontInfo, bool forceUpdate)
		{
			if (mGraphFlags.allowFontScaling == true || forceUpdate == true)
			{
                float xminratio, yminratio, adjustedFontSize;
				int fontSize;

				BasicRegion winRegion = GetRegion();

				// fontInfo.fontSize is never changed here; scaling always starts from the stored
				// base size, so repeated resizes do not compound.
				adjustedFontSize = fontInfo.fontSize;

				if (mGraphFlags.allowFontScaling == true)
				{
					// A ratio above 1 means the window is now smaller than it started on that
					// axis. A zero or negative current extent falls back to a ratio of 1, which
					// avoids division by zero.
					xminratio = mInitialRegion.right - mInitialRegion.left;
					if (winRegion.right > winRegion.left)
						xminratio /= (winRegion.right - winRegion.left);
					else
						xminratio = 1.0f;
					yminratio = mInitialRegion.bottom - mInitialRegion.top;
					if (winRegion.bottom > winRegion.top)
						yminratio /= (winRegion.bottom - winRegion.top);
					else
						yminratio = 1.0f;

					// Dividing by the larger ratio means the font follows whichever axis shrank
					// more. For an initial 800x600 and a current 400x600 the ratios are 2 and 1,
					// so 12 becomes 6. At 1600x600 they are 0.5 and 1, so 12 stays 12. Only at
					// 1600x1200 (0.5 and 0.5) does 12 grow to 24.
					if (xminratio > yminratio)
						adjustedFontSize /= xminratio;
					else
						adjustedFontSize /= yminratio;
				}

				// The size is rounded to a whole number before the font is built.
				fontSize = RoundFloat(adjustedFontSize);

				CreateFont(fontSize, ref fontInfo);
			}
        }

		/// <summary>
		/// The struct owns its Font: the previous one is disposed before being replaced, so callers
		/// must not keep references to the old font.
		/// </summary>
		private void CreateFont(float height, ref GraphFontInfoStruct fontInfo)
		{
            if (fontInfo.font != null)
			    fontInfo.font.Dispose();
			// Font rejects non-positive sizes, so anything at or below zero is raised to 1.
			if (height <= 0.0)
				height = 1.0f;
			fontInfo.font = new Font(fontInfo.fontName, height, fontInfo.fontStyle);
		}

		

		// get the size of the sample axis character in pixels

		private void GetAxisFontTextExtent()
		{
			// Needs a window handle for CreateGraphics; the Graphics object is disposed once
			// measuring is done.
			Graphics g = CreateGraphics();

			// Measuring four digits and dividing by four gives an average per-character width,
			// with the padding MeasureString adds spread over four characters instead of charged
			// to one. charHeight is a full line height and sets the heights of the x-axis and
			// title regions.
			SizeF sizef = g.MeasureString("8888", mAxisFont.font);

            mAxisFont.charWidth = sizef.Width / 4.0f;
			mAxisFont.charHeight = sizef.Height;
			g.Dispose();
		}

		// get the size of the title display character in pixels

		private void GetTitleFontTextExtent()
		{
			Graphics g = CreateGraphics();

			// Same measurement as for the axis font; only charHeight is used by the layout, and it
			// sets the title band height.
			SizeF sizef = g.MeasureString("8888", mTitleFont.font);

            mTitleFont.charWidth = sizef.Width / 4.0f;
            mTitleFont.charHeight = sizef.Height;
			g.Dispose();
		}

		//  build the format string used to display the values of the axis

		private short BuildAxisTextFormatString(int graphNumber, float divisionIncrement, ref string formatString, float minValue, float maxValue, short minValueWidth, short maxValueWidth)
		{
			// Returns the y-axis label width in characters and writes the numeric format into
			// formatString. The number of decimals comes from the step between divisions, and the
			// width comes from the formatted min and max values.
			long leadingDecimalPlaces = 0;
			short retval;
			int minDecimals, maxDecimals;

			// find the number of leading decimal places

			if (divisionIncrement < 0.0f)
				divisionIncrement *= -1.0f;

			// Scales the increment up by tens until it is at least 10, counting one decimal place
			// per step. A value already at or above 10 gets no decimals.
			while (divisionIncrement < 10.0f)
			{
				divisionIncrement *= 10.0f;
				leadingDecimalPlaces += 1;
			}
			
			// check if we have a number like 3.997 that is probably really supposed to be 4

			if ((((long) divisionIncrement % 10) == 0) && (leadingDecimalPlaces > 0))
				leadingDecimalPlaces -= 1;

			// add one decimal place for the secondary graph
			if ((graphNumber != mGraphDrawOrder[0]) && (mGraphFlags.singleYAxis))
				leadingDecimalPlaces += 1;

            // Trace: 0.25 becomes 2.5 and then 25 (two places). 25 % 10 is 5, so the format is
            // "0.00". For 0.5, the value 50 ends in zero, so one place is dropped, giving "0.0". A
            // graph other than the first drawn, on a single shared y axis, gets one extra place,
            // since its values follow another graph's grid lines and need not land on round steps.
            formatString = "0.";
			for (int index = 0; index < leadingDecimalPlaces; index ++)
				formatString += "0";

			// The width is measured on invariant-culture strings, so the sign, digits and decimal
			// point all count. For example, -12.5 with "0.0" is 5 characters.
			minDecimals = (int) minValue.ToString(formatString,CultureInfo.InvariantCulture).Length;
			maxDecimals = (int) maxValue.ToString(formatString, CultureInfo.InvariantCulture).Length;

			maxDecimals = (minDecimals > maxDecimals)?minDecimals:maxDecimals;

			// One character of padding is added to the longer of the two strings, and
			// minValueWidth then acts as a floor.
			retval = (short)(maxDecimals + 1);

			retval = (minValueWidth > retval)?minValueWidth:retval;

			// When the width passes maxValueWidth, the code chooses. With five or more decimals,
			// it drops as many decimals as the width overflowed and pins the width to the cap.
			// With fewer, it switches to exponential notation at the capped width.
			if (retval > maxValueWidth)
			{
				if (leadingDecimalPlaces >= 5)
				{
					leadingDecimalPlaces -= retval - maxValueWidth;
					retval = maxValueWidth;
					formatString = "0.";

					for (int index = 0; index < leadingDecimalPlaces; index ++)
						formatString += "0";
				}
				else
				{
					// Up to three significant decimals, then a signed four-digit exponent; the
					// width is fixed at the cap regardless of the actual string length.
					formatString = "0.###E+0000";
					retval = (short) maxValueWidth;
				}
			}
			return (retval);
		}

		/// <summary>
		/// Recomputes the whole layout unless the redraw is a horizontal or vertical scroll. In
		/// that case the regions from the last full layout are kept and only the y divisions are
		/// recalculated. Nothing happens when no graph is in the draw order.
		/// </summary>
		private void CalcGraphSize()
		{
            if (mGraphDrawOrder[0] >= 0)
            {
                int i;
                short valueOffset;
                NorveTorData graphData;
                NorveTorDisplayStatus displayStatus;

                float graphYScale;
                float graphYSize;


                // The order of the steps below matters. Fonts are measured first. The vertical
                // extent of the plot must exist before CalculateGraphYAxis, which derives its
                // division count from that height. The horizontal extent depends on the label
                // width it returns. The x axis is computed only after the 3D depth has narrowed
                // the plot.
                if ((mRedrawType != GraphRedrawType.HorizontalScroll) && (mRedrawType != GraphRedrawType.VerticalScroll))
                {
                    // normal full redraw

                    mTotalRegion = GetRegion();

                    // make a copy of the region for the border, then shrink it
                    mBorderRegion.Copy(mTotalRegion);

                    // mBorderRegion keeps the full control area for the border, while everything
                    // else is laid out inside a 2-pixel inset.
                    if (mGraphFlags.drawBorder)
                    {
                        mTotalRegion.top += 2;
                        mTotalRegion.bottom -= 2;
                        mTotalRegion.left += 2;
                        mTotalRegion.right -= 2;
                    }

                    GetAxisFontTextExtent();
                    GetTitleFontTextExtent();

                    // Set up the Title Region

                    mGraphTitleRegion.top = mTotalRegion.top;
                    // The title band has zero height unless titles are shown, in which case it is
                    // one title line plus one pixel.
                    mGraphTitleRegion.bottom = mGraphTitleRegion.top;
                    mGraphTitleRegion.left = mTotalRegion.left;
                    mGraphTitleRegion.right = mTotalRegion.right;

                    if (mGraphFlags.displayGraphTitles)
                    {
                        mGraphTitleRegion.bottom += (int)(mTitleFont.charHeight);
                        mGraphTitleRegion.bottom += 1;
                    }

                    // set up the 2d x axis region and adjust the total graph region as necessary
                    m2DXAxisRegion.left = mTotalRegion.left;
                    m2DXAxisRegion.right = mTotalRegion.right;
                    m2DXAxisRegion.bottom = mTotalRegion.bottom;

                    // if we are displaying the x axis divisions lower and adjust the  bottom of the graph region, otherwise just move up a line

                    if (mGraphFlags.displayXAxisDivisions == true)
                    {
                        // The x-axis band is two axis-text lines tall, four when labels are
                        // angled, plus a quarter line in 3D. With charHeight 14 and angled labels
                        // in 3D this is 28 + 28 + 3 = 59 pixels.
                        m2DXAxisRegion.top = m2DXAxisRegion.bottom - (int)(2.0 * mAxisFont.charHeight);
                        if (mXAxisTextAngle != 0)
                            m2DXAxisRegion.top -= (int)(2.0 * mAxisFont.charHeight);
                        if (mGraphFlags.display3DGraph == true)
                            m2DXAxisRegion.top -= (int)(mAxisFont.charHeight / 4.0);
                    }
                    else
                    {
                        // Without division labels the x axis keeps only a one-pixel strip.
                        m2DXAxisRegion.top = m2DXAxisRegion.bottom - 1;
                    }

                    // set up the graph region to by sized by the Y values and the 2d x axis

                    mGraphRegion.top = mGraphTitleRegion.bottom + 1;
                    // The plot sits one pixel below the title band and one pixel above the x-axis
                    // band.
                    mGraphRegion.bottom = m2DXAxisRegion.top - 1;

                    // valueOffset is the widest y label in characters, or a fallback described in
                    // CalculateGraphYAxis.
                    valueOffset = CalculateGraphYAxis();

                    m2DYAxisRegion.top = mGraphTitleRegion.bottom + 1;
                    m2DYAxisRegion.bottom = m2DXAxisRegion.top - 1;

                    // now that we know how to draw the y axis we can adjust the rest of the graph regions

                    m2DYAxisRegion.left = mTotalRegion.left;
                    // Width of the y-axis band is the label width plus half a character, with
                    // another half in 3D. For valueOffset 8 and charWidth 7 this gives 56 + 3 = 59
                    // pixels, or 62 in 3D.
                    m2DYAxisRegion.right = m2DYAxisRegion.left + (int)(valueOffset * mAxisFont.charWidth);
                    m2DYAxisRegion.right += ((int)(mAxisFont.charWidth / 2.0));

                    if (mGraphFlags.display3DGraph == true)
                        m2DYAxisRegion.right += (int)(mAxisFont.charWidth / 2.0);

                    mGraphRegion.left = m2DYAxisRegion.right + 1;
                    // With a single y axis, the right margin is two axis characters in 3D and four
                    // otherwise.
                    if (mGraphFlags.singleYAxis)
                    {
                        if (mGraphFlags.display3DGraph == true)
                            mGraphRegion.right = mTotalRegion.right - (int)(2.0 * mAxisFont.charWidth);
                        else
                            mGraphRegion.right = mTotalRegion.right - (int)(4.0 * mAxisFont.charWidth);
                    }
                    else
                    {
                        mGraphRegion.right = (mTotalRegion.right - mGraphRegion.left);

                    }
                    // Horizontal start for the y-axis name, half a character inside the total
                    // region.
                    mAxisNameXPosLeft = mTotalRegion.left + (int)(mAxisFont.charWidth / 2.0);

                    // This overrides the left and right edges computed above. The y-axis band
                    // keeps its size but the plot spans the whole width.
                    if (mGraphFlags.graphFullWidthNoAxis)
                    {
                        mGraphRegion.left = mTotalRegion.left;
                        mGraphRegion.right = mTotalRegion.right;
                    }

                    // Moves the plot's right edge, the title's left edge and the axis-name
                    // position two characters to the right.
                    if (mGraphFlags.displayYAxisNameAdjustGraphRight)
                    {
                        mGraphRegion.right += (int)(2.0 * mAxisFont.charWidth);
                        mGraphTitleRegion.left += (int)(2.0 * mAxisFont.charWidth);
                        mAxisNameXPosLeft += (int)(2.0 * mAxisFont.charWidth);
                    }

                    // Counts drawn graphs that have data blocks. The count is used only to size
                    // the 3D depth below.
                    mGraphLineCount = 0;

                    for (i = 0; i < mMaxGraphs; i++)
                    {
                        if (mGraphDrawOrder[i] >= 0)
                        {
                            graphData = mGraphData[mGraphDrawOrder[i]];
                            if ((graphData != null) && (graphData.graphData.dataBlocks != null))
                                mGraphLineCount += 1;
                        }
                    }
                    // if we have a 3 d graph then adjust the size by the number of graphs
                    mGraphWidth3d = 0.0f;
                    mGraphHeight3d = 0.0f;

                    // Depth is 3 pixels per line across and three quarters of that upward, with
                    // minimums of 12 and 9. Five lines give 15 and 11.25 (11 once cast). Two lines
                    // give 6 and 4.5, which are raised to 12 and 9.
                    if (mGraphFlags.display3DGraph == true)
                    {
                        mGraphWidth3d = (mGraphLineCount * 3);
                        mGraphHeight3d = (mGraphLineCount * 3);

                        mGraphHeight3d *= 3.0f;
                        mGraphHeight3d /= 4.0f;

                        if (mGraphWidth3d < 12.0f)
                            mGraphWidth3d = 12.0f;
                        if (mGraphHeight3d < 9.0f)
                            mGraphHeight3d = 9.0f;
                    }
                    // ok now adjust for the 3d graphing
                    mRealGraphRegion.Copy(mGraphRegion);
                    // mRealGraphRegion keeps the full area including depth. mGraphRegion loses the
                    // depth on the right and top, so the front plane leaves room for the receding
                    // offset.
                    mGraphRegion.right -= (int)mGraphWidth3d;
                    mGraphRegion.top += (int)mGraphHeight3d;

                    // Uses the final mGraphRegion width, so this call must stay after the 3D
                    // adjustment.
                    CalculateGraphXaxis();

                }  // end if not a horizontal scroll - which has been handled above
                else
                {
                    // a horizontal scroll just do the y axis calc - what is normally returned by the
                    // call to CalculateGraphYAxis above

                    CalculateGraphYAxis();
                }

                // finish up by initializing some values

                for (i = 0; i < mMaxGraphs; i++)
                {
                    // Runs on both full and scroll redraws, so scrolling also refreshes each
                    // graph's pixel mapping.
                    if (mGraphDrawOrder[i] >= 0)
                    {
                        graphData = mGraphData[mGraphDrawOrder[i]];
                        if (graphData != null)
                        {
                            displayStatus = mGraphData[mGraphDrawOrder[i]].mGraphDataStatus; ;

                            // The visible span is taken as a magnitude, so an inverted min and max
                            // still give a positive scale.
                            graphYSize = displayStatus.graphYVisible.yVisibleMax - displayStatus.graphYVisible.yVisibleMin;

                            if (graphYSize < 0.0f)
                                graphYSize *= -1.0f;

                            // Scale is pixels per data unit. With a height of 300 and a visible
                            // range from -10 to 50, the span is 60 and the scale is 5.
                            graphYScale = mGraphRegion.bottom - mGraphRegion.top;
                            graphYScale /= (float)graphYSize;

                            displayStatus.graphYVisible.yPixelScalingFactor = graphYScale;
                            // Continuing that example with a bottom edge of 400, the offset is 400
                            // + (long)(-10 × 5) = 350.
                            displayStatus.graphYVisible.y0PixelOffset = mGraphRegion.bottom + (long)(displayStatus.graphYVisible.yVisibleMin * displayStatus.graphYVisible.yPixelScalingFactor);
                        }
                    }
                }

                // if the cursor line point doesn't exist remove the cursor line region

                RemoveCursorLine();
            }
        }

		// this function calcualtes the decimal marker

		private short CalculateGraphYAxis()
		{
			// Sets each drawn graph's yAxisIncrement and yAxisMinDivision and returns the label
			// width in characters. When divisions are shown and a graph exists, a full layout
			// returns the computed width; a scroll keeps the default of 3, which CalcGraphSize
			// ignores on that path. With no drawn graph it returns 1, and with divisions hidden it
			// returns 3 plus the configured extra space.
			long divisions;
			float range;
			long minDivision;
			long intDivision;

			float tempFloat;
			short[] valueOffset = new short[2];

			// valueOffset[1] is filled only when a secondary axis graph exists.
			valueOffset[0] = 3;

			if (mGraphFlags.displayYaxisDivisions == true)
			{
                if (mGraphDrawOrder[0] >= 0)
                {
					int i;
                    float yAxisMin;
                    float yAxisMax;
                    long minAxisDivision;
                    float minDivisionRatio;
                    float incrementRatio;
                    NorveTorDisplayStatus displayStatus;

                    if ((mRedrawType != GraphRedrawType.HorizontalScroll) && (mRedrawType != GraphRedrawType.VerticalScroll))
                    {
					    // One division is allowed per two axis-text lines, after four lines of
					    // margin are reserved. For a 300-pixel height and charHeight 14, this is
					    // (300 - 56) / 28 = 8 using integer division, with a minimum of 1.
					    divisions = (mGraphRegion.bottom - mGraphRegion.top) - (int)(4.0 * mAxisFont.charHeight);
					    divisions /= (int) (2.0 * mAxisFont.charHeight);

					    if (divisions < 1)
						    divisions = 1;

					    int graphNumber;
					    int graphCount;

					    // if we are scaling the y axis to a single Y axis, build the axis using the first graph in the draw group
					    // first drawn order - we will then take that axis and update the rest of the graphs

					    graphNumber = GetSecondaryAxisGraphNumber();
					    // When a secondary axis graph exists the loop runs twice: first for that
					    // graph, then, after the reassignment at the end of the loop body, for the
					    // first drawn graph.
					    graphCount = 2;

					    if (graphNumber < 0)
					    {
						    graphNumber = mGraphDrawOrder[0];
						    graphCount = 1;
					    }

					    for (int count = 0; count < graphCount; count ++)
					    {
						    // default for y max and y min for a range of 1.0f
						    if (mGraphData[graphNumber].mGraphDataStatus.graphYVisible.yVisibleMax == mGraphData[graphNumber].mGraphDataStatus.graphYVisible.yVisibleMin)
							    mGraphData[graphNumber].mGraphDataStatus.graphYVisible.yVisibleMax += 1.0f;

						    range = (mGraphData[graphNumber].mGraphDataStatus.graphYVisible.yVisibleMax - mGraphData[graphNumber].mGraphDataStatus.graphYVisible.yVisibleMin);

						    range = GetUnitDataValue(range, graphNumber);

						    if (range < 0.0f)
							    range *= -1.0f;

						    float divideFactor = 1.0f;

						    // These three loops normalise the range into roughly 500 to 1000, and
						    // divideFactor records the total scaling. For 3.7: 37, then 370
						    // (factor 100), then doubled to 740 (factor 200). For 12345: 1234.5,
						    // then 123.45 (factor 0.01), then doubled three times to 987.6 (factor
						    // 0.08).
						    while (range < 100.0f)
						    {
							    range *= 10.0f;
							    divideFactor *= 10.0f;
						    }

						    float oldRange = range;

						    while (range > 1000.0f)
						    {
							    divideFactor /= 10.0f;
							    range /= 10.0f;

							    // If dividing by ten leaves the value unchanged, it is replaced by
							    // a large finite number so the reduction can proceed and the loop
							    // can end.
							    if (range == oldRange)
								    range = 1e38f;
						    }

						    while (range < 500.0f)
						    {
							    range *= 2.0f;
							    divideFactor *= 2.0f;
						    }

						    // The short cast applies to range alone, which is safe only because
						    // range has just been normalised. With 740 and 8 divisions, the result
						    // is 92 + 2 = 94.
						    minDivision = (short) range / divisions;

                            minDivision += 2;

						    intDivision = 1;

						    // The step becomes the smallest power of GRAPH_INITIAL_GRAPH_COUNT
						    // that is not below minDivision.
						    while (minDivision > intDivision)
							    intDivision *= GRAPH_INITIAL_GRAPH_COUNT;

						    minDivision = intDivision;

						    // set the increment for this graph

						    float yAxisIncrement;

						    // intDivision now counts how many such steps fit the range. If five
						    // times or twice that count is still below the available divisions,
						    // the step is divided accordingly, but only while it stays above 1.
						    intDivision = (short) range / minDivision;

						    if ((intDivision * 5) < divisions && minDivision > 1)
						    {
							    intDivision *= 5;
							    minDivision /= 5;
						    }
						    else if ((intDivision * 2) < divisions && minDivision > 1)
						    {
							    intDivision *= 2;
							    minDivision /= 2;
						    }

						    // The step is converted back to original units. A normalised step of
						    // 100 with a divideFactor of 200 gives an increment of 0.5.
						    mGraphData[graphNumber].mGraphDataStatus.graphYVisible.yAxisIncrement = (minDivision / divideFactor);

						    // set the minimum at a mod of this value

						    tempFloat = GetUnitDataValue(mGraphData[graphNumber].mGraphDataStatus.graphYVisible.yVisibleMin, graphNumber) / mGraphData[graphNumber].mGraphDataStatus.graphYVisible.yAxisIncrement;
						    // The first labelled division is the increment times the truncated
						    // quotient, raised by one increment if it falls below the visible
						    // minimum. It is the smallest multiple at or above the minimum: 1.2
						    // with step 0.5 gives 1.0, then 1.5; -3.3 truncates to -6 steps,
						    // giving -3.0.
						    intDivision = (long)tempFloat;

						    mGraphData[graphNumber].mGraphDataStatus.graphYVisible.yAxisMinDivision = ((float)((long)intDivision) * mGraphData[graphNumber].mGraphDataStatus.graphYVisible.yAxisIncrement);

						    if (mGraphData[graphNumber].mGraphDataStatus.graphYVisible.yAxisMinDivision < GetUnitDataValue(mGraphData[graphNumber].mGraphDataStatus.graphYVisible.yVisibleMin, graphNumber))
							    mGraphData[graphNumber].mGraphDataStatus.graphYVisible.yAxisMinDivision += mGraphData[graphNumber].mGraphDataStatus.graphYVisible.yAxisIncrement;

						    // now find the longest right side value for value scaling

						    yAxisMax = GetUnitDataValue(mGraphData[graphNumber].mGraphDataStatus.displayYMaxValue, graphNumber);
						    // Label widths are based on the display min and max values in units,
						    // not on the visible window, so the width stays steady while the user
						    // zooms.
						    yAxisMin = GetUnitDataValue(mGraphData[graphNumber].mGraphDataStatus.displayYMinValue, graphNumber);

						    // user want to see min and max
						    yAxisIncrement = mGraphData[graphNumber].mGraphDataStatus.graphYVisible.yAxisIncrement;
						    // The local yAxisIncrement keeps the value in units for building the
						    // format. The stored increment and first division are converted back
						    // out of units, so drawing works in raw data values.
						    mGraphData[graphNumber].mGraphDataStatus.graphYVisible.yAxisIncrement = GetDataValueNoUnits(yAxisIncrement, graphNumber);
						    mGraphData[graphNumber].mGraphDataStatus.graphYVisible.yAxisMinDivision = GetDataValueNoUnits(mGraphData[graphNumber].mGraphDataStatus.graphYVisible.yAxisMinDivision, graphNumber);
						    // A width of at least 8 characters and at most
						    // GRAPH_MAX_Y_SCALE_WIDTH; the format string is written straight into
						    // the graph's axisFormatString.
						    valueOffset[count] = BuildAxisTextFormatString(graphNumber, yAxisIncrement, ref mGraphData[graphNumber].graphData.axisFormatString, yAxisMin, yAxisMax, 8, GRAPH_MAX_Y_SCALE_WIDTH);

						    graphNumber = mGraphDrawOrder[0];
                        }

					    // With two computed axes, the layout reserves room for the wider label
					    // set.
					    if (graphCount > 1)
						    valueOffset[0] = valueOffset[0] > valueOffset[1]?valueOffset[0]:valueOffset[1];
                    }
                    else
                    {
                        // scrolling - keep the increment and move the first division to the new visible minimum

                        for (i = 0; i < mMaxGraphs; i++)
                        {
                            // Scrolling keeps each increment and moves only the first division,
                            // using the same truncate-then-raise rule as above but on stored
                            // values directly, with no unit conversion.
                            if (mGraphDrawOrder[i] >= 0)
                            {
                                minAxisDivision = (long)(mGraphData[mGraphDrawOrder[i]].mGraphDataStatus.graphYVisible.yVisibleMin / mGraphData[mGraphDrawOrder[i]].mGraphDataStatus.graphYVisible.yAxisIncrement);
                                mGraphData[mGraphDrawOrder[i]].mGraphDataStatus.graphYVisible.yAxisMinDivision = minAxisDivision * mGraphData[mGraphDrawOrder[i]].mGraphDataStatus.graphYVisible.yAxisIncrement;

                                if (mGraphData[mGraphDrawOrder[i]].mGraphDataStatus.graphYVisible.yAxisMinDivision < mGraphData[mGraphDrawOrder[i]].mGraphDataStatus.graphYVisible.yVisibleMin)
                                    mGraphData[mGraphDrawOrder[i]].mGraphDataStatus.graphYVisible.yAxisMinDivision += mGraphData[mGraphDrawOrder[i]].mGraphDataStatus.graphYVisible.yAxisIncrement;
                            }
                        }
                    }

                    // Other graphs are aligned to the first drawn graph by proportion. The first
                    // division's offset and the increment, as fractions of the first graph's span,
                    // are reapplied to each other graph's span, so grid lines fall at the same
                    // pixel heights.
                    if (mGraphFlags.singleYAxis)
                    {
                        // line the other graphs up with the axis of the first graph

                        range = mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yVisibleMax - mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yVisibleMin;
                        if (range < 0.0f)
                            range *= -1.0f;

                        // For example, a first graph with min 0, max 100, first division 10 and
                        // increment 20 gives ratios of 0.1 and 0.2. A graph with min 50 and max
                        // 550 then gets an increment of 100 and a first division of 100.
                        minDivisionRatio = (mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yAxisMinDivision - mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yVisibleMin) / range;
                        incrementRatio = mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yAxisIncrement / range;

                        if (minDivisionRatio < 0.0f)
                            minDivisionRatio *= -1.0f;
                        if (incrementRatio < 0.0f)
                            incrementRatio *= -1.0f;

                        // The loop starts at index 1, so the first drawn graph keeps its own
                        // computed axis.
                        for (i = 1; i < mMaxGraphs; i++)
                        {
                            if ((mGraphDrawOrder[i] >= 0) && (mGraphData[mGraphDrawOrder[i]] != null))
                            {
                                displayStatus = mGraphData[mGraphDrawOrder[i]].mGraphDataStatus;

                                range = displayStatus.graphYVisible.yVisibleMax - displayStatus.graphYVisible.yVisibleMin;
                                if (range < 0.0f)
                                    range *= -1.0f;

                                displayStatus.graphYVisible.yAxisIncrement = range * incrementRatio;
                                displayStatus.graphYVisible.yAxisMinDivision = displayStatus.graphYVisible.yVisibleMin + range * minDivisionRatio;
                            }
                        }
                    }
                    else
                    {
                        for (i = 1; i < mMaxGraphs; i++)
                        {
                            if (mGraphDrawOrder[i] >= 0)
                            {
                                // A graph whose sensorTypeCode matches any earlier drawn graph
                                // takes that graph's increment and first division. The inner loop
                                // does not stop at a match, so the last matching earlier graph
                                // wins.
                                bool sharedAxis = false;

                                // graphs of the same sensor type share the axis of the earlier graph
                                for (int j = 0; j < i; j++)
                                {
                                    // This dereferences mGraphData for both entries, so every
                                    // drawn slot is expected to hold a graph here.
                                    if (mGraphData[mGraphDrawOrder[i]].graphData.dataCalibration.sensorTypeCode == mGraphData[mGraphDrawOrder[j]].graphData.dataCalibration.sensorTypeCode)
                                    {
                                        mGraphData[mGraphDrawOrder[i]].mGraphDataStatus.graphYVisible.yAxisIncrement = mGraphData[mGraphDrawOrder[j]].mGraphDataStatus.graphYVisible.yAxisIncrement;
                                        mGraphData[mGraphDrawOrder[i]].mGraphDataStatus.graphYVisible.yAxisMinDivision = mGraphData[mGraphDrawOrder[j]].mGraphDataStatus.graphYVisible.yAxisMinDivision;
                                        sharedAxis = true;
                                    }
                                }

                                if (!sharedAxis)
                                {
                                    // A graph with no earlier match has its own increment and
                                    // first division re-expressed as fractions of its own span and
                                    // applied back to that same span.
                                    range = mGraphData[mGraphDrawOrder[i]].mGraphDataStatus.graphYVisible.yVisibleMax - mGraphData[mGraphDrawOrder[i]].mGraphDataStatus.graphYVisible.yVisibleMin;
                                    if (range < 0.0f)
                                        range *= -1.0f;

                                    minDivisionRatio = (mGraphData[mGraphDrawOrder[i]].mGraphDataStatus.graphYVisible.yAxisMinDivision - mGraphData[mGraphDrawOrder[i]].mGraphDataStatus.graphYVisible.yVisibleMin) / range;
                                    incrementRatio = mGraphData[mGraphDrawOrder[i]].mGraphDataStatus.graphYVisible.yAxisIncrement / range;

                                    if (minDivisionRatio < 0.0f)
                                        minDivisionRatio *= -1.0f;
                                    if (incrementRatio < 0.0f)
                                        incrementRatio *= -1.0f;

                                    if (mGraphData[mGraphDrawOrder[i]] != null)
                                    {
                                        displayStatus = mGraphData[mGraphDrawOrder[i]].mGraphDataStatus;

                                        range = displayStatus.graphYVisible.yVisibleMax - displayStatus.graphYVisible.yVisibleMin;
                                        if (range < 0.0f)
                                            range *= -1.0f;

                                        displayStatus.graphYVisible.yAxisIncrement = range * incrementRatio;
                                        displayStatus.graphYVisible.yAxisMinDivision = displayStatus.graphYVisible.yVisibleMin + range * minDivisionRatio;
                                    }
                                }
                            }
                        }
                    }
				}
				else
				valueOffset[0] = 1;
            }
            else
            {
                // no y axis

                valueOffset[0] += (short)mGraphFlags.noDisplayYaxisDivisionExtraSpace;
            }

            // Returned to CalcGraphSize as the y-axis label width in axis-font characters.
            return (valueOffset[0]);
        }

		// this function calculates the decimal marker

		private void CalculateGraphXaxis()
		{
            // Chooses mXTimePerDisplayDivision, the x step in ticks for time axes or in raw units
            // for data axes, and mXPixelsPerDisplayDivision, the spacing on screen. The step is
            // first made coarse enough to fit and then refined downward while finer steps still
            // fit.
            if (mGraphDrawOrder[0] >= 0)
            {
                int minDivisionSizeChars;
                long divisions;
                long xSampleRate = 0;
                bool smallTime;
                long xMaxCalc;
                long range;

                // xSampleRate is the number of ticks per working unit. It is 1 for a data axis,
                // ticks per second for a time axis, and ticks per hundredth of a second when the
                // first drawn graph samples faster than once a second.
                if (mGraphXAxisType == GraphAxisType.DataAxis)
                {
                    smallTime = false;
                    xSampleRate = 1;
                }
                else
                {
                    smallTime = false;

                    xSampleRate = TimeCoversions.tickSecond;

                    if ((mGraphData[mGraphDrawOrder[0]] != null) && mGraphData[mGraphDrawOrder[0]].graphData.dataInfo.sampleTimeTicks < TimeCoversions.tickSecond)
                    {
                        smallTime = true;
                        xSampleRate = TimeCoversions.tickSecond / 100;
                    }
                }

                // Each division needs 8 character widths for angled labels, or
                // GRAPH_INITIAL_GRAPH_COUNT widths otherwise. For a 600-pixel plot with charWidth
                // 7 and angled labels, the result is 600 / 56 = 10 divisions.
                if (mXAxisTextAngle != 0)
                    minDivisionSizeChars = (8 * (int)mAxisFont.charWidth);
                else
                    minDivisionSizeChars = (GRAPH_INITIAL_GRAPH_COUNT * (int)mAxisFont.charWidth);

                divisions = (mGraphRegion.right - mGraphRegion.left) / minDivisionSizeChars;

                if (divisions <= 0)
                    divisions = 1;

                // The visible x span is converted to working units with integer division, so any
                // part of a unit is dropped.
                range = (mGraphSize.visibleTimeMax - mGraphSize.visibleTimeMin);

                range /= xSampleRate;

                // set the Division to one day correct for 100's of second of time

                if (mGraphXAxisType == GraphAxisType.DataAxis)
                    mXTimePerDisplayDivision = range;
                else
                {
                    // The starting step is the whole range for a data axis, and one day (in
                    // seconds or hundredths) for a time axis.
                    mXTimePerDisplayDivision = TimeCoversions.tickDay / TimeCoversions.tickSecond;   // ticks in whole seconds

                    if (smallTime == true)
                        mXTimePerDisplayDivision *= 100;
                }

                // When the step gives too many divisions it is doubled until it fits. For example,
                // a range of ten days with 8 divisions goes from ten one-day steps to five two-day
                // steps.
                if ((range / mXTimePerDisplayDivision) > divisions)
                {
                    while ((range / mXTimePerDisplayDivision) > divisions)
                    {
                        mXTimePerDisplayDivision *= 2;
                    }
                }

                else if ((range / mXTimePerDisplayDivision) < divisions / 2)
                {
                    // Runs when fewer than half the available divisions are in use. Each pass may
                    // shrink the step and clear isFixed to request another pass.
                    bool isFixed = false;

                    while (isFixed == false)
                    {
                        isFixed = true;

                        // The data axis gets a single pass. The step is split into a leading digit
                        // and a power of ten, and becomes 1, 2 or 3 times that power.
                        if (mGraphXAxisType == GraphAxisType.DataAxis)
                        {
                            long tempDivision = mXTimePerDisplayDivision;
                            long mult;

                            mult = 1;
                            // The loop stops when the value is at or below 10, so 10 itself is
                            // treated as a leading digit. A step of 700 gives 7 and 100, so case 6
                            // sets the step to 100. A step of 5000 gives case 4, so the step
                            // becomes 2000. A step of 10 falls into case 9 and becomes 2.
                            while (tempDivision > 10)
                            {
                                tempDivision /= 10;
                                mult *= 10;
                            }

                            // The cases test the leading digit minus one; any value outside 0 to 9
                            // uses the default, which sets a single unit of the power.
                            switch (tempDivision - 1)
                            {
                                case 0:
                                case 1:
                                case 2:
                                case 3:
                                default:
                                    mXTimePerDisplayDivision = (mult * 1);         // 1,10,100
                                    break;
                                case 4:
                                    mXTimePerDisplayDivision = (mult * 2);         // 2,20,200
                                    break;
                                case 5:
                                    mXTimePerDisplayDivision = (mult * 2);         // mixed)
                                    break;
                                case 6:
                                    mXTimePerDisplayDivision = (mult * 1);         // mixed
                                    break;
                                case 7:
                                    mXTimePerDisplayDivision = (mult * 2);         // 2,20,200
                                    break;
                                case 8:
                                    mXTimePerDisplayDivision = (mult * 3);         // 3,30,300
                                    break;
                                case 9:
                                    mXTimePerDisplayDivision = (mult * 2);         // 2,20,200
                                    break;
                            }
                        }
                        else
                        {
                            // In hundredths of a second, a large step is halved while twice
                            // range/step is still below the division count. Smaller steps move
                            // down a fixed ladder. Each rung drops to the next finer step only if
                            // range divided by that finer step is still below the division count.
                            if (smallTime == true)
                            {
                                // divisions in hundredths of a second

                                if (mXTimePerDisplayDivision > 1080000)
                                {
                                    if ((float)((2 * range) / mXTimePerDisplayDivision) < (float)divisions)
                                    {
                                        mXTimePerDisplayDivision /= 2;
                                        isFixed = false;
                                    }
                                }
                                else
                                {
                                    // A step not on the ladder stops refining. It becomes 1 only
                                    // when the range itself is smaller than the division count,
                                    // and otherwise stays as it is.
                                    switch (mXTimePerDisplayDivision)
                                    {
                                        case 10:

                                            if ((range / 5) < (float)divisions)
                                            {
                                                mXTimePerDisplayDivision = 5;
                                                isFixed = false;
                                            }
                                            break;
                                        case 50:

                                            if ((range / 10) < (float)divisions)
                                            {
                                                mXTimePerDisplayDivision = 10;
                                                isFixed = false;
                                            }
                                            break;
                                        case 100:

                                            if ((range / 50) < (float)divisions)
                                            {
                                                mXTimePerDisplayDivision = 50;
                                                isFixed = false;
                                            }
                                            break;
                                        case 500:

                                            if ((range / 100) < (float)divisions)
                                            {
                                                mXTimePerDisplayDivision = 100;
                                                isFixed = false;
                                            }
                                            break;
                                        case 1500:

                                            if ((range / 500) < (float)divisions)
                                            {
                                                mXTimePerDisplayDivision = 500;
                                                isFixed = false;
                                            }
                                            break;
                                        case 3000:

                                            if ((range / 1500) < (float)divisions)
                                            {
                                                mXTimePerDisplayDivision = 1500;
                                                isFixed = false;
                                            }
                                            break;
                                        case 6000:

                                            if ((range / 3000) < (float)divisions)
                                            {
                                                mXTimePerDisplayDivision = 3000;
                                                isFixed = false;
                                            }
                                            break;
                                        case 30000:

                                            if ((range / 6000) < (float)divisions)
                                            {
                                                mXTimePerDisplayDivision = 6000;
                                                isFixed = false;
                                            }
                                            break;
                                        case 90000:

                                            if ((range / 30000) < (float)divisions)
                                            {
                                                mXTimePerDisplayDivision = 30000;
                                                isFixed = false;
                                            }
                                            break;
                                        case 180000:

                                            if ((range / 90000) < (float)divisions)
                                            {
                                                mXTimePerDisplayDivision = 90000;
                                                isFixed = false;
                                            }
                                            break;
                                        case 360000:

                                            if ((range / 180000) < (float)divisions)
                                            {
                                                mXTimePerDisplayDivision = 180000;
                                                isFixed = false;
                                            }
                                            break;
                                        case 1080000:

                                            if ((range / 360000) < (float)divisions)
                                            {
                                                mXTimePerDisplayDivision = 360000;
                                                isFixed = false;
                                            }
                                            break;
                                        default:
                                            if (range < divisions)
                                                mXTimePerDisplayDivision = 1;
                                            break;
                                    }
                                }
                            }
                            else if (mXTimePerDisplayDivision > 10800)
                            {
                                // In whole seconds the rules match the hundredths branch: halve
                                // large steps, then use a ladder. For a range of 600 with 8
                                // divisions, starting from 10800, the step drops to 3600, 1800,
                                // 900 and then 300. It stops there because 600 / 60 = 10 is not
                                // below 8.
                                if ((float)((2 * range) / mXTimePerDisplayDivision) < (float)divisions)
                                {
                                    mXTimePerDisplayDivision /= 2;
                                    isFixed = false;
                                }
                            }
                            else
                            {
                                // divisions in seconds

                                switch (mXTimePerDisplayDivision)
                                {
                                    case 15:

                                        if ((range / 5) < (float)divisions)
                                        {
                                            mXTimePerDisplayDivision = 5;
                                            isFixed = false;
                                        }
                                        break;
                                    case 30:

                                        if ((range / 15) < (float)divisions)
                                        {
                                            mXTimePerDisplayDivision = 15;
                                            isFixed = false;
                                        }
                                        break;
                                    case 60:

                                        if ((range / 30) < (float)divisions)
                                        {
                                            mXTimePerDisplayDivision = 30;
                                            isFixed = false;
                                        }
                                        break;
                                    case 300:

                                        if ((range / 60) < (float)divisions)
                                        {
                                            mXTimePerDisplayDivision = 60;
                                            isFixed = false;
                                        }
                                        break;
                                    case 900:

                                        if ((range / 300) < (float)divisions)
                                        {
                                            mXTimePerDisplayDivision = 300;
                                            isFixed = false;
                                        }
                                        break;
                                    case 1800:

                                        if ((range / 900) < (float)divisions)
                                        {
                                            mXTimePerDisplayDivision = 900;
                                            isFixed = false;
                                        }
                                        break;
                                    case 3600:

                                        if ((range / 1800) < (float)divisions)
                                        {
                                            mXTimePerDisplayDivision = 1800;
                                            isFixed = false;
                                        }
                                        break;
                                    case 10800:

                                        if ((range / 3600) < (float)divisions)
                                        {
                                            mXTimePerDisplayDivision = 3600;
                                            isFixed = false;
                                        }
                                        break;
                                    default:
                                        if (range < divisions)
                                            mXTimePerDisplayDivision = 1;
                                        break;
                                }
                            }
                        }
                    }
                }
                // The step is converted back to ticks, and the range is rebuilt in ticks from its
                // truncated unit value, so both use the same units.
                mXTimePerDisplayDivision *= xSampleRate;

                xMaxCalc = range;
                xMaxCalc *= xSampleRate;

                // Pixels per division is the plot width divided by the number of steps in view. A
                // 600-pixel plot with a 600-second range and 300-second steps gives 300 pixels per
                // division.
                mXPixelsPerDisplayDivision = (mGraphRegion.right - mGraphRegion.left) / ((float)xMaxCalc / (float)mXTimePerDisplayDivision);
            }
        }

        // ------------------------------------------------
        // End hidden functions
        // ------------------------------------------------
    }
}
