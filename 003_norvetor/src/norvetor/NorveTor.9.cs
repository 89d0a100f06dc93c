using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace norvetor
{
    /// <summary>
    /// Representation of the graph control.
    /// </summary>
    public partial class NorveTor : Control
    {
        #region functions...

        /// <summary>
        /// Draws one bar per sample. Bars are either spaced apart or contiguous, and in 3D mode
        /// each bar gets a top face and a side face slanted by the depth offsets.
        /// </summary>
        private void DrawCompleteBarGraph(Graphics gr, bool spaceBars,
            int graphDataIndex, int graphLineCount, int graphLinesDrawn,
            NorveTorData.GraphDataStruct graphDataPointer,
            long startPointIndex, long pointsToDisplay,
            double xPoint, double xPointIncrement)
        {
            Point[] aPolygon, vPolygon, tPolygon;
            float yValue;
            int yPoint;
            long x, yRotation, maxYRotation,
                minYRotation, maxXRotation, minXRotation;
            float yScalingSlant, xScalingSlant;
            double barWidth;

            NorveTorDisplayStatus displayValues =
                mGraphData[graphDataIndex].mGraphDataStatus;

            NorveTorData DGraphData = mGraphData[graphDataIndex];

            GetGraphRegion(graphLineCount, graphLinesDrawn, out minYRotation,
                out maxYRotation, out minXRotation, out maxXRotation,
                out yScalingSlant, out xScalingSlant);

            int y0Point = GetY0DisplayPixel(displayValues, graphLineCount,
                graphLinesDrawn, xScalingSlant);

            aPolygon = new Point[4];
            vPolygon = new Point[4];
            tPolygon = new Point[4];

            // Bar width per sample slot: in 3D, spaced bars take 4/6 of the slot to leave room for
            // the side face; in 2D they take 5/6. For example, a 12-pixel slot gives 8 or 10
            // pixels. The slant values are zeroed in 2D so nothing is offset.
            if (mGraphFlags.display3DGraph == true)
            {
                barWidth = xPointIncrement;
                if (spaceBars == true)
                {
                    barWidth *= 4;
                    barWidth /= 6;
                }
            }
            else
            {
                if (spaceBars == false)
                    barWidth = xPointIncrement;
                else
                    barWidth = 5 * xPointIncrement / 6;

                yScalingSlant = 0;
                xScalingSlant = 0;
            }

            // The bar is centred on the sample's X position.
            xPoint -= barWidth / 2;

            Pen bPen = new Pen(mGraphColours.lineColour[graphDataIndex]);

            for (x = 0; x < pointsToDisplay; x++)
            {
                // Contiguous bars share an edge: each new bar starts where the previous one ended,
                // so integer truncation leaves no gaps between them.
                if ((x == 0) || (spaceBars == true))
                {
                    aPolygon[0].X = (int)(minXRotation) + (int)xPoint;
                    aPolygon[2].X = aPolygon[0].X + (int)barWidth;
                }
                else
                {
                    aPolygon[0].X = aPolygon[2].X;
                    aPolygon[2].X = (int)(minXRotation) + (int)xPoint +
                        (int)barWidth;
                }

                aPolygon[1].X = aPolygon[0].X;
                aPolygon[3].X = aPolygon[2].X;

                aPolygon[0].Y = y0Point;
                aPolygon[3].Y = y0Point;

                yValue = DGraphData.GetGraphDataValue(x + startPointIndex).yValue;

                yRotation = (long)(displayValues.graphYVisible.y0PixelOffset - 
                    (yValue * displayValues.graphYVisible.yPixelScalingFactor));
                yPoint = GetYPoint(yRotation);

                aPolygon[1].Y = yPoint;
                // The Y position is shifted from the full graph region into this series' depth
                // layer, whose floor is minYRotation.
                aPolygon[1].Y -= (mGraphRegion.bottom - (int)minYRotation);
                aPolygon[2].Y = aPolygon[1].Y;

                // Corners are reordered so index 0/3 is always the lower (larger Y) edge, whether
                // the value lies above or below zero.
                if (aPolygon[0].Y < aPolygon[1].Y)
                {
                    int tPoint;
                    tPoint = aPolygon[1].Y;
                    aPolygon[1].Y = aPolygon[0].Y;
                    aPolygon[0].Y = tPoint;

                    tPoint = aPolygon[2].Y;
                    aPolygon[2].Y = aPolygon[3].Y;
                    aPolygon[3].Y = tPoint;
                }

                // Bars wholly outside the horizontal plot range are skipped; partly visible ones
                // are clipped to it.
                if ((aPolygon[2].X > minXRotation) && (aPolygon[0].X < maxXRotation))
                {
                    if (aPolygon[0].X < minXRotation)
                    {
                        aPolygon[0].X = (int)minXRotation;
                        aPolygon[1].X = (int)minXRotation;
                    }

                    if (aPolygon[2].X > maxXRotation)
                    {
                        aPolygon[2].X = (int)maxXRotation;
                        aPolygon[3].X = (int)maxXRotation;
                    }

                    basicRegion.BasicRegion sRegion = new basicRegion.BasicRegion();

                    sRegion.bottom = aPolygon[0].Y;
                    sRegion.right = aPolygon[2].X;
                    sRegion.top = aPolygon[2].Y;
                    sRegion.left = aPolygon[0].X;

                    if (sRegion.top > sRegion.bottom)
                    {
                        int temp;
                        temp = sRegion.top;
                        sRegion.top = sRegion.bottom;
                        sRegion.bottom = temp;
                    }

                    // In screen coordinates minYRotation is the bottom and maxYRotation the top,
                    // so this test keeps bars that overlap the plot vertically and then clamps
                    // them to it.
                    if ((sRegion.top < minYRotation) && (sRegion.bottom > maxYRotation))
                    {
                        if (sRegion.top < maxYRotation)
                            sRegion.top = (int)maxYRotation;

                        if (sRegion.bottom > minYRotation)
                            sRegion.bottom = (int)minYRotation;

                        FillRegion(gr, sRegion,
                            mGraphColours.lineColour[graphDataIndex]);

                        if (mGraphFlags.display3DGraph == true)
                        {
                            gr.DrawLine(bPen, sRegion.left, sRegion.bottom, sRegion.right,
                                sRegion.bottom);

                            tPolygon[0].X = sRegion.right;
                            tPolygon[0].Y = sRegion.bottom;

                            tPolygon[1].X = sRegion.right;
                            tPolygon[1].Y = sRegion.top;

                            tPolygon[2].X = sRegion.right + (int)yScalingSlant;
                            tPolygon[2].Y = sRegion.top - (int)xScalingSlant;

                            tPolygon[3].X = sRegion.right + (int)yScalingSlant;
                            tPolygon[3].Y = sRegion.bottom - (int)xScalingSlant;

                            vPolygon[0].X = sRegion.left;
                            vPolygon[0].Y = sRegion.top;

                            vPolygon[1].X = sRegion.left + (int)yScalingSlant;
                            vPolygon[1].Y = sRegion.top - (int)xScalingSlant;

                            vPolygon[2].X = tPolygon[2].X;
                            vPolygon[2].Y = tPolygon[2].Y;

                            vPolygon[3].X = tPolygon[1].X;
                            vPolygon[3].Y = tPolygon[1].Y;

                            Color tColour = GetColourShade(
                                mGraphColours.lineColour[graphDataIndex], 3);

                            FillPolygon(gr, vPolygon, tColour);
                            gr.DrawPolygon(bPen, vPolygon);

                            // The side face of a 3D bar is only drawn in full where it can be
                            // seen. When the next bar is taller it hides this face, so the face is
                            // cut down to the next bar's height or skipped.
                            yValue = 0;
                            yValue = DGraphData.GetGraphDataValue(
                                x + startPointIndex + 1).yValue;

                            yRotation = (long)(displayValues.graphYVisible.y0PixelOffset - 
                                (yValue * displayValues.graphYVisible.yPixelScalingFactor));
                            yPoint = GetYPoint(yRotation);

                            // The side face is always drawn whole at the right edge, for the last
                            // displayed or last stored sample, and for spaced bars, because
                            // nothing to the right hides it.
                            bool grVisible = false;
                            if ((tPolygon[3].X > (mGraphRegion.right - 5)) ||
                                (x == (pointsToDisplay - 1)) ||
                                ((x + startPointIndex + 1) == graphDataPointer.dataInfo.length) ||
                                (spaceBars == true))
                            {
                                grVisible = true;
                            }

                            if ((yPoint > tPolygon[2].Y) || (grVisible == true))
                            {
                                Color rColour = GetColourShade(
                                    mGraphColours.lineColour[graphDataIndex], 2);

                                if (grVisible == false)
                                {
                                    tPolygon[0].Y = yPoint;
                                    tPolygon[3].Y = yPoint - (int)xScalingSlant;
                                }

                                FillPolygon(gr, tPolygon, rColour);
                                gr.DrawPolygon(bPen, tPolygon);
                            }
                        }
                    }
                }

                xPoint += xPointIncrement;
            }

            bPen.Dispose();
        }

        /// <summary>
        /// Draws a line or filled-area series, thinning it so that each pixel column holds at most
        /// four vertices: first value, maximum, minimum and last value. Points go out in batches of
        /// up to mMaxPolygonDrawSize vertices; gPolygon has two spare slots for closing a fill down
        /// to the zero line.
        /// </summary>
        private void DrawOptimisedGraphLine(Graphics gr, bool fill,
            int graphDataIndex, int graphLineCount, int graphLinesDrawn,
            NorveTorData.GraphDataStruct graphDataPointer,
            long startPointIndex, long pointsToDisplay,
            double xPoint, double xPointIncrement)
        {
            Point[] gPolygon;
            float yLevel;
            long value, j;
            float yMinimum, yMaximum;
            long x;
            float yValue1;
            long yRotation, maxYRotation, minYRotation,
                maxXRotation, minXRotation;
            int xPointCalculate;
            float yScalingSlant = 0;
            float xScalingSlant = 0;

            NorveTorDisplayStatus displayValues =
                mGraphData[graphDataIndex].mGraphDataStatus;

            NorveTorData DGraphData = mGraphData[graphDataIndex];

            x = startPointIndex;

            // The clip is saved so it can be restored after the 3D clip below; it is only restored
            // when display3DGraph is set, which is also the only case where it is changed.
            Region temp = gr.Clip;

            GetGraphRegion(graphLineCount, graphLinesDrawn, out minYRotation,
                out maxYRotation, out minXRotation, out maxXRotation,
                out yScalingSlant, out xScalingSlant);

            int y0Point = GetY0DisplayPixel(displayValues, graphLineCount,
                graphLinesDrawn, xScalingSlant);

            if (mGraphFlags.display3DGraph == true)
            {
                basicRegion.BasicRegion r1 = new basicRegion.BasicRegion();
                r1.left = (int)(minXRotation);
                r1.right = (int)(maxXRotation);
                r1.top = mRealGraphRegion.top;
                // The top edge moves down by one slant step per series already drawn, so this
                // series stays inside its own depth layer.
                r1.top += (int)((graphLinesDrawn + 1) * xScalingSlant);
                r1.bottom = (int)minYRotation + 1;

                gr.SetClip(r1.ToRectangle());
            }

            j = 0;
            gPolygon = new Point[mMaxPolygonDrawSize + 2];

            while (pointsToDisplay > 0)
            {
                long polygonsDrawn;

                if (pointsToDisplay > mMaxPolygonDrawSize)
                    polygonsDrawn = mMaxPolygonDrawSize;
                else
                    polygonsDrawn = pointsToDisplay;

                int yMinimuma = 0;
                int r = 0;

                // Four slots are kept free because each pixel column adds four vertices in one
                // pass.
                while ((j < polygonsDrawn - 4) && (pointsToDisplay > 0))
                {
                    int i;

                    i = (int)xPoint;

                    x = r + startPointIndex;
                    value = x;

                    yValue1 = DGraphData.GetGraphDataValue(x).yValue;

                    yMaximum = yValue1;
                    yMinimum = yValue1;

                    xPointCalculate = (int)(minXRotation) + i;
                    gPolygon[j].X = xPointCalculate;

                    yRotation = ((long)((displayValues.graphYVisible.y0PixelOffset - 
                        (yValue1 * displayValues.graphYVisible.yPixelScalingFactor))));
                    gPolygon[j].Y = GetYPoint(yRotation);
                    gPolygon[j].Y -= (int)(mGraphRegion.bottom - minYRotation);

                    j++;

                    long i1 = value;
                    long i2 = value;

                    // Consumes every sample that falls in the same integer pixel column. i1..i2-1
                    // then spans those samples, for example three samples at x = 10.2, 10.5 and
                    // 10.8 give one column.
                    while ((i == (int)xPoint) && (pointsToDisplay > 0))
                    {
                        r++;
                        x++;
                        xPoint += xPointIncrement;
                        pointsToDisplay--;
                        i2++;
                    }

                    // yMinimuma is passed back in on each call, apparently as a search hint so the
                    // min/max lookup can resume where it stopped.
                    yMinimuma = DGraphData.GetMinMaxGraphDataYValues(yMinimuma, i1,
                        i2 - 1, out yMaximum, out yMinimum);

                    // Steps back onto the last sample of the column, so the fourth vertex below
                    // uses that sample's value and r++ at the end of the loop moves to the next
                    // column.
                    r--;
                    x--;

                    if (fill == true)
                    {
                        // For a fill, a column lying wholly on one side of zero collapses to the
                        // value nearest zero. The filled area then reaches from the zero line up
                        // to the column's lowest magnitude, and the outline still shows the full
                        // extent.
                        if ((yMaximum >= 0) && (yMinimum >= 0))
                            yMaximum = yMinimum;

                        if ((yMaximum < 0) && (yMinimum < 0))
                            yMinimum = yMaximum;
                    }

                    gPolygon[j].X = xPointCalculate;

                    yRotation = ((long)((displayValues.graphYVisible.y0PixelOffset - 
                        (yMaximum * displayValues.graphYVisible.yPixelScalingFactor))));
                    gPolygon[j].Y = GetYPoint(yRotation);
                    gPolygon[j].Y -= (int)(mGraphRegion.bottom - minYRotation);

                    j++;

                    gPolygon[j].X = xPointCalculate;
                    yRotation = ((long)(displayValues.graphYVisible.y0PixelOffset - 
                        (yMinimum * displayValues.graphYVisible.yPixelScalingFactor)));
                    gPolygon[j].Y = GetYPoint(yRotation);
                    gPolygon[j].Y -= (int)(mGraphRegion.bottom - minYRotation);

                    j++;

                    gPolygon[j].X = xPointCalculate;
                    yRotation = ((long)(displayValues.graphYVisible.y0PixelOffset - 
                        (DGraphData.GetGraphDataValue(x).yValue * displayValues.graphYVisible.yPixelScalingFactor)));
                    gPolygon[j].Y = GetYPoint(yRotation);
                    gPolygon[j].Y -= (int)(mGraphRegion.bottom - minYRotation);
                    j++;
                    r++;
                }

                polygonsDrawn = j;

                if (fill == true)
                {
                    // Closes the fill polygon by dropping from the last vertex to the zero line
                    // and back to the first X. The two extra vertices are removed afterwards so
                    // the outline is drawn without the baseline.
                    if (polygonsDrawn > 1)
                    {
                        gPolygon[polygonsDrawn].X = gPolygon[polygonsDrawn - 1].X;
                        gPolygon[polygonsDrawn + 1].X = gPolygon[0].X;

                        gPolygon[polygonsDrawn].Y = y0Point;
                        gPolygon[polygonsDrawn + 1].Y = y0Point;

                        polygonsDrawn += 2;

                        DrawPolygonEX(gr, (int)polygonsDrawn, gPolygon,
                            GetGraphLineStyleForDrawing(graphDataIndex),
                            mGraphColours.lineColour[graphDataIndex], mGraphColours.backgroundColor,
                            true, GetGraphLineWidthForDrawing(graphDataIndex), false);

                        polygonsDrawn -= 2;
                    }
                }

                DrawPolygonEX(gr, (int)polygonsDrawn, gPolygon,
                    GetGraphLineStyleForDrawing(graphDataIndex),
                    mGraphColours.lineColour[graphDataIndex], mGraphColours.backgroundColor,
                    false, GetGraphLineWidthForDrawing(graphDataIndex), false);

                // Carries the last column's four vertices into slots 0–3, so the next batch joins
                // the previous one without a gap.
                if ((pointsToDisplay > 0) && ((j - 4) >= 0))
                {
                    j -= 4;
                    startPointIndex += r;

                    gPolygon[0].X = gPolygon[j].X;
                    gPolygon[0].Y = gPolygon[j].Y;
                    j++;

                    gPolygon[1].X = gPolygon[j].X;
                    gPolygon[1].Y = gPolygon[j].Y;
                    j++;

                    gPolygon[2].X = gPolygon[j].X;
                    gPolygon[2].Y = gPolygon[j].Y;
                    j++;

                    gPolygon[3].X = gPolygon[j].X;
                    gPolygon[3].Y = gPolygon[j].Y;

                    j = 4;
                }

                // Twenty or fewer remaining samples are drawn one vertex each, without thinning,
                // and this ends the outer loop. If a sample runs past the data length, j is reset
                // to 0 and the polygon is discarded.
                if ((pointsToDisplay <= 20) && (pointsToDisplay > 0))
                {
                    value = pointsToDisplay;

                    for (; value > 0; value--)
                    {
                        if (x < graphDataPointer.dataInfo.length)
                        {
                            xPointCalculate = (int)(minXRotation) + (int)xPoint;
                            gPolygon[j].X = xPointCalculate;
                            xPoint += xPointIncrement;

                            yLevel = DGraphData.GetGraphDataValue(x).yValue;
                            yRotation = ((long)(displayValues.graphYVisible.y0PixelOffset - 
                                (yLevel * displayValues.graphYVisible.yPixelScalingFactor)));
                            gPolygon[j].Y = GetYPoint(yRotation);
                            gPolygon[j].Y -= (int)(mGraphRegion.bottom - minYRotation);

                            j++;
                            x++;
                        }
                        else
                            j = 0;
                    }

                    polygonsDrawn = j;

                    if (fill == true)
                    {
                        if (polygonsDrawn > 1)
                        {
                            gPolygon[polygonsDrawn].X = gPolygon[polygonsDrawn - 1].X;
                            gPolygon[polygonsDrawn + 1].X = gPolygon[0].X;

                            gPolygon[polygonsDrawn].Y = y0Point;
                            gPolygon[polygonsDrawn + 1].Y = y0Point;

                            polygonsDrawn += 2;

                            DrawPolygonEX(gr, (int)polygonsDrawn, gPolygon,
                                GetGraphLineStyleForDrawing(graphDataIndex),
                                mGraphColours.lineColour[graphDataIndex], mGraphColours.backgroundColor,
                                true, GetGraphLineWidthForDrawing(graphDataIndex), false);

                            polygonsDrawn -= 2;
                        }
                    }

                    if (polygonsDrawn > 1)
                    {
                        DrawPolygonEX(gr, (int)polygonsDrawn, gPolygon,
                            GetGraphLineStyleForDrawing(graphDataIndex),
                            mGraphColours.lineColour[graphDataIndex], mGraphColours.backgroundColor,
                            false, GetGraphLineWidthForDrawing(graphDataIndex), false);
                    }

                    pointsToDisplay = 0;
                }
            }

            if (mGraphFlags.display3DGraph == true)
                gr.Clip = temp;
        }

        /// <summary>
        /// Bar chart for dense data: samples sharing one pixel column are merged into a single bar
        /// spanning their minimum to maximum, with the zero line as the base where the range does
        /// not cross zero.
        /// </summary>
        private void DrawOptimisedBarGraph(Graphics gr, bool spaceBars,
            int graphDataIndex, int graphLineCount, int graphLinesDrawn,
            NorveTorData.GraphDataStruct graphDataPointer,
            long startPointIndex, long pointsToDisplay, long blockIndex,
            double xPoint, double xPointIncrement)
        {
            Point[] aPolygon, vPolygon, tPolygon;
            float yValue;
            int yPoint;
            long maxYRotation, minYRotation, maxXRotation, minXRotation;
            float yScalingSlant, xScalingSlant;

            NorveTorDisplayStatus displayValues =
                mGraphData[graphDataIndex].mGraphDataStatus;

            NorveTorData DGraphData = mGraphData[graphDataIndex];

            aPolygon = new Point[4];
            vPolygon = new Point[4];
            tPolygon = new Point[4];

            Pen bPen = new Pen(mGraphColours.lineColour[graphDataIndex]);

            GetGraphRegion(graphLineCount, graphLinesDrawn, out minYRotation,
                out maxYRotation, out minXRotation, out maxXRotation,
                out yScalingSlant, out xScalingSlant);

            int y0Point = GetY0DisplayPixel(displayValues, graphLineCount,
                graphLinesDrawn, xScalingSlant);

            double barWidth;

            if (mGraphFlags.display3DGraph == true)
            {
                barWidth = xPointIncrement;
                if (spaceBars == true)
                {
                    barWidth *= 4;
                    barWidth /= 6;
                }
            }
            else
            {
                if (spaceBars == false)
                    barWidth = xPointIncrement;
                else
                    barWidth = 5 * xPointIncrement / 6;

                yScalingSlant = 0;
                xScalingSlant = 0;
            }

            xPoint -= barWidth / 2;

            long x; int bar;
            float yMinimum, yMaximum;
            double tempxPoint;

            long nblockIndex = blockIndex;
            tempxPoint = xPoint;
            bar = 0;

            for (x = 0; x < pointsToDisplay; x++)
            {
                int tk;

                tk = (int)xPoint;
                long i = x + startPointIndex;

                // Collects all samples that fall in the same pixel column; x then steps back to
                // the last of them.
                while ((tk == (int)xPoint) && (x < pointsToDisplay))
                {
                    x++;
                    xPoint += xPointIncrement;
                }

                x--;

                nblockIndex = DGraphData.GetMinMaxGraphDataYValues(
                    (int)nblockIndex,i, x + startPointIndex,
                    out yMinimum, out yMaximum);

                // xPoint is recomputed from the start position rather than accumulated, so
                // floating-point drift does not build up over many columns.
                xPoint = tempxPoint + x * xPointIncrement;

                if ((bar == 0) || (spaceBars == true))
                {
                    aPolygon[0].X = (int)(minXRotation) + (int)xPoint;
                    aPolygon[2].X = aPolygon[0].X + (int)barWidth;
                }
                else
                {
                    aPolygon[0].X = aPolygon[2].X;
                    aPolygon[2].X = (int)(minXRotation) + (int)xPoint +
                        (int)barWidth;
                }
                bar++;

                aPolygon[1].X = aPolygon[0].X;
                aPolygon[3].X = aPolygon[2].X;

                // A column that is all non-negative starts at the zero line; otherwise the bar's
                // base is its minimum, shifted into this series' depth layer.
                if (yMinimum >= 0)
                {
                    aPolygon[0].Y = y0Point;
                    aPolygon[3].Y = y0Point;
                }
                else
                {
                    yValue = yMinimum;
                    int xtPoint = (int)(displayValues.graphYVisible.y0PixelOffset - 
                        (yValue * displayValues.graphYVisible.yPixelScalingFactor));
                    xtPoint -= (int)((graphLineCount - graphLinesDrawn - 1) *
                        xScalingSlant);

                    aPolygon[0].Y = xtPoint;
                    aPolygon[3].Y = xtPoint;
                }

                // Negative maxima are clamped to zero, so an all-negative column spans from its
                // minimum up to the zero line.
                if (yMaximum < 0)
                    yMaximum = 0;

                yValue = yMaximum;
                int ytPoint = (int)(displayValues.graphYVisible.y0PixelOffset - 
                        (yValue * displayValues.graphYVisible.yPixelScalingFactor));
                yPoint = GetYPoint(ytPoint);

                aPolygon[1].Y = yPoint;
                aPolygon[1].Y -= (int)(mGraphRegion.bottom - minYRotation);
                aPolygon[2].Y = aPolygon[1].Y;

                if (aPolygon[0].Y < aPolygon[1].Y)
                {
                    int tPoint;
                    tPoint = aPolygon[1].Y;
                    aPolygon[1].Y = aPolygon[0].Y;
                    aPolygon[0].Y = tPoint;

                    tPoint = aPolygon[2].Y;
                    aPolygon[2].Y = aPolygon[3].Y;
                    aPolygon[3].Y = tPoint;
                }

                if ((aPolygon[2].X > minXRotation) && (aPolygon[0].X < maxXRotation))
                {
                    if (aPolygon[0].X < minXRotation)
                    {
                        aPolygon[0].X = (int)minXRotation;
                        aPolygon[1].X = (int)minXRotation;
                    }

                    if (aPolygon[2].X > maxXRotation)
                    {
                        aPolygon[2].X = (int)maxXRotation;
                        aPolygon[3].X = (int)maxXRotation;
                    }

                    basicRegion.BasicRegion sRegion = new basicRegion.BasicRegion();

                    sRegion.bottom = aPolygon[0].Y;
                    sRegion.right = aPolygon[2].X;
                    sRegion.top = aPolygon[2].Y;
                    sRegion.left = aPolygon[0].X;

                    if (sRegion.top > sRegion.bottom)
                    {
                        int temp;
                        temp = sRegion.top;
                        sRegion.top = sRegion.bottom;
                        sRegion.bottom = temp;
                    }

                    if ((sRegion.top < minYRotation) && (sRegion.bottom > maxYRotation))
                    {
                        if (sRegion.top < maxYRotation)
                            sRegion.top = (int)maxYRotation;

                        if (sRegion.bottom > minYRotation)
                            sRegion.bottom = (int)minYRotation;

                        aPolygon[0].X = sRegion.left;
                        aPolygon[0].Y = sRegion.bottom;

                        aPolygon[1].X = sRegion.left;
                        aPolygon[1].Y = sRegion.top;

                        aPolygon[2].X = sRegion.right;
                        aPolygon[2].Y = sRegion.top;

                        aPolygon[3].X = sRegion.right;
                        aPolygon[3].Y = sRegion.bottom;

                        SolidBrush bBrush = new
                            SolidBrush(mGraphColours.lineColour[graphDataIndex]);

                        gr.FillPolygon(bBrush, aPolygon);
                        gr.DrawPolygon(bPen, aPolygon);
                        bBrush.Dispose();

                        if (mGraphFlags.display3DGraph == true)
                        {
                            tPolygon[0].X = sRegion.right;
                            tPolygon[0].Y = sRegion.bottom;

                            tPolygon[1].X = sRegion.right;
                            tPolygon[1].Y = sRegion.top;

                            tPolygon[2].X = sRegion.right + (int)yScalingSlant;
                            tPolygon[2].Y = sRegion.top - (int)xScalingSlant;

                            tPolygon[3].X = sRegion.right + (int)yScalingSlant;
                            tPolygon[3].Y = sRegion.bottom - (int)xScalingSlant;

                            vPolygon[0].X = sRegion.left;
                            vPolygon[0].Y = sRegion.top;

                            vPolygon[1].X = sRegion.left + (int)yScalingSlant;
                            vPolygon[1].Y = sRegion.top - (int)xScalingSlant;

                            vPolygon[2].X = tPolygon[2].X;
                            vPolygon[2].Y = tPolygon[2].Y;

                            vPolygon[3].X = tPolygon[1].X;
                            vPolygon[3].Y = tPolygon[1].Y;

                            SolidBrush tBrush = new SolidBrush(
                                GetColourShade(
                                mGraphColours.lineColour[graphDataIndex], 3));

                            gr.FillPolygon(tBrush, vPolygon);

                            tBrush.Dispose();

                            SolidBrush rBrush = new SolidBrush(
                                GetColourShade(
                                mGraphColours.lineColour[graphDataIndex], 2));

                            gr.FillPolygon(rBrush, tPolygon);

                            rBrush.Dispose();
                        }
                    }
                }

                xPoint += xPointIncrement;
            }

            bPen.Dispose();
        }

        /// <summary>
        /// Draws a series as a 3D ribbon: each segment between successive samples is a
        /// parallelogram extruded by the slant offsets. Shading shows whether the segment rises or
        /// falls.
        /// </summary>
        private void Draw3DRibbonGraph(Graphics gr, int graphDataIndex,
            bool fillRibbon, int graphLineCount, int graphLinesDrawn,
            NorveTorData.GraphDataStruct graphDataPointer,
            long startPointIndex, long pointsToDisplay,
            double xPoint, double xPointIncrement)
        {
            Point[] aPolygon, tPolygon, cPolygon;
            float yValue;
            int yPoint;
            long x, yRotation, maxYRotation, minYRotation;
            long maxXRotation, minXRotation;
            float yScalingSlant, xScalingSlant;
            bool drawAllLines;
            Region temp;
            float ival; int i;
            float minMargin, maxMargin;

            NorveTorDisplayStatus displayValues =
                mGraphData[graphDataIndex].mGraphDataStatus;

            NorveTorData DGraphData = mGraphData[graphDataIndex];

            temp = gr.Clip;

            aPolygon = new Point[4];
            tPolygon = new Point[4];
            cPolygon = new Point[4];

            GetGraphRegion(graphLineCount, graphLinesDrawn, out minYRotation,
                out maxYRotation, out minXRotation, out maxXRotation,
                out yScalingSlant, out xScalingSlant);

            if (mGraphFlags.display3DGraph == true)
            {
                basicRegion.BasicRegion r1 = new basicRegion.BasicRegion();
                r1.left = (int)(minXRotation);
                // The clip extends right by the slant so the last ribbon segment's depth face is
                // not cut off.
                r1.right = (int)(maxXRotation) + (int)yScalingSlant;

                r1.top = mRealGraphRegion.top;
                r1.top += (int)(graphLinesDrawn * xScalingSlant);
                r1.bottom = (int)minYRotation + 1;

                gr.SetClip(r1.ToRectangle());
            }

            Pen bPen = new Pen(mGraphColours.lineColour[graphDataIndex], 1);
            SolidBrush blueBrush = new
                SolidBrush(GetColourShade(
                mGraphColours.lineColour[graphDataIndex], 2));
            SolidBrush whiteBrush = new
                SolidBrush(GetColourShade(
                mGraphColours.lineColour[graphDataIndex], 3));

            for (x = 1; x < pointsToDisplay; x++)
            {
                if (x == 1)
                {
                    aPolygon[0].X = (int)(minXRotation) + (int)xPoint;
                    aPolygon[1].X = aPolygon[0].X + (int)yScalingSlant;

                    yValue = DGraphData.GetGraphDataValue(startPointIndex).yValue;

                    yRotation = (long)(displayValues.graphYVisible.y0PixelOffset -
                        (yValue * displayValues.graphYVisible.yPixelScalingFactor));
                    yPoint = GetYPoint(yRotation);

                    aPolygon[0].Y = yPoint;
                    aPolygon[0].Y -= (mGraphRegion.bottom - (int)minYRotation);
                    aPolygon[1].Y = aPolygon[0].Y - (int)xScalingSlant;

                    xPoint += xPointIncrement;
                }

                aPolygon[3].X = aPolygon[0].X;
                aPolygon[3].Y = aPolygon[0].Y;

                aPolygon[2].X = aPolygon[1].X;
                aPolygon[2].Y = aPolygon[1].Y;

                // Runs of segments with almost the same slope (within 1/10000 of the current
                // difference) are merged into one quadrilateral, which cuts the number of polygons
                // on straight stretches.
                ival = DGraphData.GetGraphDataValue(x + startPointIndex).yValue -
                    DGraphData.GetGraphDataValue(x - 1 + startPointIndex).yValue;

                minMargin = ival - ival / 10000;
                maxMargin = ival + ival / 10000;

                bool nextxPointInsidePolygon = false;
                while ((!nextxPointInsidePolygon) && (x + 1 < pointsToDisplay) &&
                    (DGraphData.GetGraphDataValue(x + 1 + startPointIndex).yValue -
                    DGraphData.GetGraphDataValue(x + startPointIndex).yValue >= minMargin) &&
                    (DGraphData.GetGraphDataValue(x + 1 + startPointIndex).yValue -
                    DGraphData.GetGraphDataValue(x + startPointIndex).yValue <= maxMargin))
                {
                    nextxPointInsidePolygon = true;
                    aPolygon[0].X = (int)(minXRotation) + (int)(xPoint + xPointIncrement);

                    if ((aPolygon[3].X >= minXRotation) && (aPolygon[0].X <= maxXRotation))
                    {
                        x++;
                        xPoint += xPointIncrement;
                        nextxPointInsidePolygon = false;
                    }
                }

                aPolygon[0].X = (int)(minXRotation) + (int)xPoint;
                aPolygon[1].X = aPolygon[0].X + (int)yScalingSlant;

                yValue = DGraphData.GetGraphDataValue(x + startPointIndex).yValue;

                yRotation = (int)(displayValues.graphYVisible.y0PixelOffset -
                    (yValue * displayValues.graphYVisible.yPixelScalingFactor));
                yPoint = GetYPoint(yRotation);

                aPolygon[0].Y = yPoint;
                aPolygon[0].Y -= (mGraphRegion.bottom - (int)minYRotation);

                aPolygon[1].Y = aPolygon[0].Y - (int)xScalingSlant;

                drawAllLines = true;

                // tyPoint is the top of this series' depth layer; segments lying wholly above the
                // layer or below its floor are not drawn.
                int tyPoint = mRealGraphRegion.top;
                tyPoint += (int)(graphLinesDrawn * xScalingSlant);
                
                if (aPolygon[0].Y < aPolygon[3].Y)
                {
                    if ((aPolygon[3].Y <= tyPoint) || (aPolygon[0].Y >= minYRotation))
                        drawAllLines = false;
                }
                else
                    if (aPolygon[0].Y > aPolygon[3].Y)
                {
                    if ((aPolygon[0].Y <= tyPoint) || (aPolygon[3].Y >= minYRotation))
                        drawAllLines = false;
                }

                if ((aPolygon[3].X >= minXRotation) && (aPolygon[0].X <= maxXRotation) && (drawAllLines == true))
                {
                    tyPoint += (int)xScalingSlant;

                    for (i = 0; i < 4; i++)
                    {
                        cPolygon[i].X = aPolygon[i].X;
                        cPolygon[i].Y = aPolygon[i].Y;
                    }

                    SolidBrush pBrush;

                    // The direction of slope picks the shade (shade 3 for rising on screen, shade
                    // 2 for falling), and the end crossing the floor or ceiling is cut back along
                    // the segment by linear interpolation.
                    if (aPolygon[0].Y < aPolygon[3].Y)
                    {
                        pBrush = whiteBrush;

                        if ((aPolygon[3].Y > minYRotation) && (aPolygon[0].Y < minYRotation))
                        {
                            aPolygon[3].Y = (int)minYRotation;
                            aPolygon[2].Y = aPolygon[3].Y - (int)xScalingSlant;

                            // The fraction of the segment's height that is cut off, scaled by its
                            // width, gives the X shift. For example, cutting 10 of 40 pixels on a
                            // 20-pixel-wide segment shifts X by 5.
                            float cval = cPolygon[3].Y - aPolygon[3].Y;
                            cval /= cPolygon[3].Y - cPolygon[0].Y;
                            cval *= aPolygon[0].X - aPolygon[3].X;

                            aPolygon[3].X += (int)cval;
                            aPolygon[2].X += (int)cval;
                        }

                        if ((aPolygon[0].Y < tyPoint) && (aPolygon[3].Y > tyPoint))
                        {
                            aPolygon[0].Y = tyPoint;
                            aPolygon[1].Y = aPolygon[0].Y - (int)xScalingSlant;

                            float cval = cPolygon[0].Y - aPolygon[0].Y;
                            cval /= cPolygon[3].Y - cPolygon[0].Y;
                            cval *= aPolygon[0].X - aPolygon[3].X;

                            aPolygon[0].X += (int)cval;
                            aPolygon[1].X += (int)cval;
                        }
                    }
                    else
                    {
                        pBrush = blueBrush;

                        if ((aPolygon[0].Y > minYRotation) && (aPolygon[3].Y < minYRotation))
                        {
                            aPolygon[0].Y = (int)minYRotation;
                            aPolygon[1].Y = aPolygon[0].Y - (int)xScalingSlant;

                            float cval = cPolygon[0].Y - aPolygon[0].Y;
                            cval /= cPolygon[0].Y - cPolygon[3].Y;
                            cval *= aPolygon[3].X - aPolygon[0].X;

                            aPolygon[0].X += (int)cval;
                            aPolygon[1].X += (int)cval;
                        }

                        if ((aPolygon[3].Y < tyPoint) && (aPolygon[0].Y > tyPoint))
                        {
                            aPolygon[3].Y = tyPoint;
                            aPolygon[2].Y = aPolygon[3].Y - (int)xScalingSlant;

                            float cval = cPolygon[3].Y - aPolygon[3].Y;
                            cval /= cPolygon[0].Y - cPolygon[3].Y;
                            cval *= aPolygon[3].X - aPolygon[0].X;

                            aPolygon[3].X += (int)cval;
                            aPolygon[2].X += (int)cval;
                        }
                    }

                    if (aPolygon[0].Y < aPolygon[3].Y)
                    {
                        if ((aPolygon[3].Y <= tyPoint) || (aPolygon[0].Y >= minYRotation))
                            drawAllLines = false;
                    }
                    else
                        if (aPolygon[0].Y > aPolygon[3].Y)
                    {
                        if ((aPolygon[0].Y <= tyPoint) || (aPolygon[3].Y >= minYRotation))
                            drawAllLines = false;
                    }

                    if (drawAllLines == true)
                    {
                        if (fillRibbon == false)
                        {
                            // x starts at 1, so this first-edge drop line is never reached; only
                            // each segment's trailing edge gets a vertical drop to the floor.
                            if (x == 0)
                            {
                                tPolygon[0].X = aPolygon[3].X;
                                tPolygon[0].Y = aPolygon[3].Y;

                                tPolygon[1].X = aPolygon[2].X;
                                tPolygon[1].Y = aPolygon[2].Y;

                                tPolygon[2].X = tPolygon[1].X;
                                tPolygon[2].Y = (int)minYRotation - (int)xScalingSlant;

                                tPolygon[3].X = tPolygon[0].X;
                                tPolygon[3].Y = (int)minYRotation;

                                if (tPolygon[0].Y < tPolygon[3].Y)
                                    gr.DrawPolygon(bPen, tPolygon);
                            }

                            tPolygon[0].X = aPolygon[0].X;
                            tPolygon[0].Y = aPolygon[0].Y;

                            tPolygon[1].X = aPolygon[1].X;
                            tPolygon[1].Y = aPolygon[1].Y;

                            tPolygon[2].X = tPolygon[1].X;
                            tPolygon[2].Y = (int)minYRotation - (int)xScalingSlant;

                            tPolygon[3].X = tPolygon[0].X;
                            tPolygon[3].Y = (int)minYRotation;

                            if (tPolygon[0].Y < tPolygon[3].Y)
                                gr.DrawPolygon(bPen, tPolygon);
                        }

                        if (fillRibbon == false)
                            gr.DrawPolygon(bPen, aPolygon);
                        else
                        {
                            gr.FillPolygon(pBrush, aPolygon);
                            gr.DrawPolygon(bPen, aPolygon);
                        }
                    }

                    for (i = 0; i < 4; i++)
                    {
                        cPolygon[i].X = aPolygon[i].X;
                        cPolygon[i].Y = aPolygon[i].Y;
                    }
                }

                xPoint += xPointIncrement;
            }

            bPen.Dispose();
            blueBrush.Dispose();
            whiteBrush.Dispose();

            if (mGraphFlags.display3DGraph == true)
                gr.Clip = temp;
        }

        /// <summary>
        /// Convenience overload: converts the integer anchor to a PointF and forwards to the PointF
        /// overload, so both share one rotation path.
        /// </summary>
        private void DrawRotatedString(Graphics gr, string text, int angle,
            int x, int y, StringAlignment horizontalAlign, StringAlignment verticalAlign,
            Font textFont, Brush textBrush)
        {
            PointF drawPoint = (PointF)new Point(x, y);

            DrawRotatedString(gr, text, angle, drawPoint, horizontalAlign,
                verticalAlign,
                textFont, textBrush);
        }

        /// <summary>
        /// Draws text rotated by angle degrees about drawPoint, with drawPoint used as the
        /// alignment anchor for both axes.
        /// </summary>
        private void DrawRotatedString(Graphics gr, string text, int angle,
            PointF drawPoint, StringAlignment horizontalAlign, StringAlignment verticalAlign,
            Font textFont, Brush textBrush)
        {
            Matrix tMatrix;

            tMatrix = gr.Transform;

            // The current transform's translation is folded into the anchor point, because the
            // transform is replaced by a pure rotation below and that translation would otherwise
            // be lost.
            drawPoint.X += tMatrix.OffsetX;
            drawPoint.Y += tMatrix.OffsetY;

            Matrix rMatrix = new Matrix();
            // Rotation is about the text anchor, so the string pivots around the point it is
            // aligned to rather than around the control origin.
            rMatrix.RotateAt((float)angle, drawPoint, MatrixOrder.Append);
            gr.Transform = rMatrix;
            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = horizontalAlign;
            stringFormat.LineAlignment = verticalAlign;

            gr.DrawString(text, textFont, textBrush, drawPoint, stringFormat);

            // The rotation is undone and the saved transform is then restored, so drawing after
            // this call sees the caller's transform unchanged.
            rMatrix.RotateAt((float)(-angle), drawPoint, MatrixOrder.Append);
            gr.Transform = rMatrix;
            gr.Transform = tMatrix;
        }

#if false // an older repeat of DrawGraphText (NorveTorSpecificMisc.cs), kept out of the build
        /// <summary>
        /// Draws the series' positioned text labels, each in its own rectangle, clipped to the
        /// redraw region; the clip is reset afterwards.
        /// </summary>
        private void DrawGraphText1(Graphics gr, basicRegion.BasicRegion redrawRegion,
            int graphNumber, int mGraphLineCount, int graphLinesDrawn)
        {
            GraphText graphText = mGraphData[graphNumber].graphData.graphText;

            if (graphText != null)
            {
                gr.SetClip(redrawRegion.ToRectangle());

                for (int g = 0; g < graphText.Count; g++)
                {
                    GraphTextStruct gtStruct = graphText[g];

                    SolidBrush textBrush = new SolidBrush(gtStruct.textColour);

                    RectangleF drawRect = new RectangleF(
                        (float)gtStruct.drawRegionLeft,
                        (float)gtStruct.drawRegionTop,
                        (float)(gtStruct.drawRegionRight - 
                                gtStruct.drawRegionLeft),
                        (float)(gtStruct.drawRegionBottom - 
                                gtStruct.drawRegionTop));

                    StringFormat stringFormat = new StringFormat();
                    stringFormat.Alignment = StringAlignment.Near;

                    gr.DrawString(gtStruct.text, mTextFont.font,
                        textBrush, drawRect, stringFormat);

                    textBrush.Dispose();
                }

                gr.ResetClip();
            }
        }
#endif

        #endregion
    }
}
