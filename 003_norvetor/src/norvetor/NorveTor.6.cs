/*
 * Paints the axes around the graph area of the NorveTor control: an X axis labelled with dates or
 * times, an X axis labelled with raw numbers, and a secondary Y axis on the right. Each painting
 * routine first checks that axes are enabled and that the redraw type (or a 3D depth) calls for
 * axis work. It then builds a band from the shared regions mGraphRegion, mRealGraphRegion,
 * mTotalRegion and m2DXAxisRegion, and paints only where redrawRegion overlaps that band. The X
 * axis routines fill the band's background, draw a label per division and then a tick outline,
 * followed by an optional 3D floor with slanted ticks and colour swatches for the plotted graphs.
 * GetSecondaryAxisGraphNumber picks the graph used for the right-hand axis; both the X axis
 * swatches and DrawY2Axis rely on it.
 */
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;


using basicRegion;

using Debug = System.Diagnostics.Debug;

namespace norvetor
{
	public partial class NorveTor : System.Windows.Forms.Control
	{

    /// <summary>
    /// Redraws the time X axis below the graph. Labels sit at every multiple of
    /// mXTimePerDisplayDivision from visibleTimeMin, spaced mXPixelsPerDisplayDivision pixels apart
    /// from the graph's left edge, with an optional second row of week or day text.
    /// gradientBackgroundBrush repaints the band first so old labels don't show through.
    /// </summary>
    private void DrawXTimeAxis(Graphics gr, BasicRegion redrawRegion, Brush gradientBackgroundBrush)
        {
            int axisNo;
            float weekX;
            long xTimeValue;
            long divisionCount;
            BasicRegion clippedRegion,intersection;
            long yTextPos = 0,yWeekPos = 0;
            string weekText, dateText;
            BasicRegion axisRegion=GetRegion();         // region inside the background and graph border


            // The division count is the visible time span divided by this value, so a zero or
            // negative division size returns before anything is computed or drawn.
            if(mXTimePerDisplayDivision<=0)
            {
                return;
            }

            // The edges of clippedRegion are replaced below before it is used for anything, so
            // only the redraw path through the overlap test reads its original contents.
            clippedRegion = new BasicRegion(redrawRegion);
            intersection=new BasicRegion();

            if((mGraphFlags.graphFullWidthNoAxis) == false)
            {
                xTimeValue = mGraphSize.visibleTimeMin;
                divisionCount = -1;

                // The axis band is only regenerated on a full redisplay or a horizontal scroll, or
                // whenever a 3D depth exists; other redraw types leave it as it is.
                if((mRedrawType == GraphRedrawType.Redisplay) || (mRedrawType == GraphRedrawType.HorizontalScroll) || (mGraphWidth3d>0.00f))
                {

                    // The band runs from the left of the bordered area to the control's right
                    // edge. Vertically it spans from the graph bottom, raised by the 3D height,
                    // down to the bottom of the bordered area, so it includes the 3D floor as well
                    // as the label rows.
                    clippedRegion.left = axisRegion.left; // regen the full width for dates to be displayed correctly
                    clippedRegion.top = mGraphRegion.bottom - (int)mGraphHeight3d;
                    clippedRegion.right = mTotalRegion.right;
                    clippedRegion.bottom = axisRegion.bottom;

                    // Overlap fills intersection with the shared part of the two regions; if the
                    // redraw area misses the axis band, nothing is painted.
                    if(redrawRegion.Overlap(clippedRegion,ref intersection))
                    {
                        Pen blackPen=new Pen(mGraphColours.axisColor);
                        Brush blackBrush=new SolidBrush(mGraphColours.axisColor);


                        // The top is moved up one row here and put back at the fill below, so the
                        // background fill uses the overlap exactly as returned while later uses
                        // see the extended top.
                        intersection.top--;

                        // The date row starts 2 pixels below the axis line and the week row sits
                        // one character height lower. With 3D depth, both rows drop another
                        // quarter character so they clear the front edge line drawn later at the
                        // same quarter-character offset.
                        yTextPos = m2DXAxisRegion.top + 2;
                        yWeekPos = yTextPos + (long)mAxisFont.charHeight;
                        if(mGraphHeight3d>0.00f)
                        {
                            yTextPos += (long)(mAxisFont.charHeight/4.00f);
                            yWeekPos += (long)(mAxisFont.charHeight/4.00f);
                        }

                        // Whole divisions in the visible span, truncated and cast to short.
                        // Example: visibleTimeMin 0, visibleTimeMax 1000 and 250 per division give
                        // 4, so the inclusive loops below place 5 labels and ticks at times 0,
                        // 250, 500, 750 and 1000.
                        divisionCount = (short)((mGraphSize.visibleTimeMax - mGraphSize.visibleTimeMin)/mXTimePerDisplayDivision);

                        intersection.top++;
                        gr.FillRectangle(gradientBackgroundBrush, intersection.ToRectangle());
                        intersection.top--;

                        gr.FillRectangle(gradientBackgroundBrush, mGraphRegion.right, intersection.top, mTotalRegion.right-mGraphRegion.right, intersection.top-intersection.top);


                        // The X axis name always comes from the graph in the first draw-order slot
                        // and goes on the week row at mAxisNameXPosLeft.
                        if(mGraphData[mGraphDrawOrder[0]].graphData.axisNameX.Length>0)
                        {
                            gr.DrawString(mGraphData[mGraphDrawOrder[0]].graphData.axisNameX, mAxisFont.font, blackBrush, mAxisNameXPosLeft, yWeekPos);     
                        }

                        // weekX is the pixel column of the current division and advances in step
                        // with xTimeValue.
                        weekX=mGraphRegion.left;

                        
                        if((mGraphFlags.displayXAxis))
                        {
                            long yearMaxWidth = 0;
                            long weekMaxWidth = 0;

                            for(axisNo=0; axisNo <= divisionCount; axisNo++)
                            {
                                // Fills both label strings for this division's time and returns a
                                // number that display mode 2 turns into a day name in place of the
                                // week text.
                                int weekNumber = CreateTimeDateDisplayStrings(xTimeValue, out dateText, out weekText);

                                if(mGraphFlags.displayDateOrDayNameOnTimeAxis==2)
                                {
                                    weekText = GetWeekDayNumberName(weekNumber);
                                }

                                // Half widths are measured only for the first division and then
                                // reused, so every later label is centred on its tick using the
                                // first label's width, not its own.
                                if(axisNo==0)
                                {
                                    SizeF sizef;
                                    sizef = gr.MeasureString(dateText, mAxisFont.font);
                                    yearMaxWidth = (int)(sizef.Width/2.00f);

                                    sizef = gr.MeasureString(weekText, mAxisFont.font);
                                    weekMaxWidth = (int)(sizef.Width/2.00f);
                                }

                                // Rotated labels are anchored two character widths left of the
                                // tick instead of being centred by measured width.
                                if(mXAxisTextAngle != 0)
                                {
                                    DrawRotatedString(gr, dateText, mXAxisTextAngle, (int)(weekX-2.00*mAxisFont.charWidth), (int)yTextPos, StringAlignment.Far, StringAlignment.Near, mAxisFont.font, blackBrush);
                                }
                                else
                                {
                                    gr.DrawString(dateText, mAxisFont.font, blackBrush, (float)((int)weekX-yearMaxWidth), yTextPos);
                                }

                                // Mode 1 draws the week text and mode 2 draws the day name on the
                                // second row; any other mode leaves that row empty.
                                switch(mGraphFlags.displayDateOrDayNameOnTimeAxis)
                                {
                                    case 1:
                                    case 2:
                                        if(mXAxisTextAngle != 0)
                                        {
                                            DrawRotatedString(gr, weekText, mXAxisTextAngle, (int)(weekX-weekMaxWidth+mAxisFont.charWidth*5.00), (int)(yWeekPos-mAxisFont.charHeight), StringAlignment.Far, StringAlignment.Near, mAxisFont.font, blackBrush);
                                        }
                                        else
                                        {
                                            gr.DrawString(weekText, mAxisFont.font, blackBrush, (float)((int)weekX-weekMaxWidth), yWeekPos);
                                        }
                                        break;
                                }

                                // Time and pixel position advance together, so label k sits at
                                // mGraphRegion.left + k * mXPixelsPerDisplayDivision for time
                                // visibleTimeMin + k * mXTimePerDisplayDivision.
                                xTimeValue += (long)mXTimePerDisplayDivision;
                                weekX += mXPixelsPerDisplayDivision;
                            }
                            

                            // draw the Axis with markers 'if' the screen is wide enough
                            if(divisionCount >= 0)
                            {
                                // The tick outline is drawn as one polygon along the axis line.
                                // Each division contributes six points: a short tick of an eighth
                                // of a character height at the division and a longer
                                // quarter-height tick at its midpoint, each going down and back
                                // up. One extra slot holds the closing point at the right edge.
                                unsafe
                                {
                                    // Size is (divisionCount + 1) * 6 + 1; for divisionCount 4
                                    // that is 31 points.
                                    Point[] points = new Point[((divisionCount+1)*3)*2+1];

                                    weekX=mGraphRegion.left;
                                    // maxwidth counts the leading points whose x lies no more than
                                    // one pixel past the graph's right edge; the outline is cut
                                    // there.
                                    int maxwidth=0;	
                                    // axisNo steps by 2, so axisNo * 3 walks the array six points
                                    // at a time and axisNo / 2 is the division index.
                                    for(axisNo=0; axisNo <= divisionCount*2; axisNo+=2)
                                    {
                                        points[axisNo*3].X   = (int)weekX;
                                        points[axisNo*3].Y   = m2DXAxisRegion.top;

                                        points[axisNo*3+1].X = (int)weekX;
                                        points[axisNo*3+1].Y = m2DXAxisRegion.top+(int)(mAxisFont.charHeight/8.00);
                                


                                        points[axisNo*3+2].X = (int)weekX;
                                        points[axisNo*3+2].Y = m2DXAxisRegion.top;
                                        
                                        if(weekX <= mGraphRegion.right+1)
                                        {
                                            maxwidth+=3;
                                        }

                                        // Moves to the midpoint of the division for the longer
                                        // tick.
                                        weekX += mXPixelsPerDisplayDivision/2.00f;
                                        points[axisNo*3+3].X = (int)weekX;
                                        points[axisNo*3+3].Y = m2DXAxisRegion.top;

                                        points[axisNo*3+4].X = (int)weekX;
                                        points[axisNo*3+4].Y = m2DXAxisRegion.top+(int)(mAxisFont.charHeight/4.00);
                                        

                                        points[axisNo*3+5].X = (int)weekX;
                                        points[axisNo*3+5].Y = m2DXAxisRegion.top;



                                        if(weekX <= mGraphRegion.right+1)
                                        {
                                            maxwidth+=3;
                                        }
                                        // The next division's x is recomputed from the left edge
                                        // rather than accumulated, so float rounding from the half
                                        // steps does not build up across divisions.
                                        weekX = mGraphRegion.left + ((axisNo/2)+1) * mXPixelsPerDisplayDivision;
                                    }

                                    // The point after the last in-range tick is pinned to the
                                    // graph's right edge. Example: left 0, right 350, 100 pixels
                                    // per division and divisionCount 4 count ticks at 0 through
                                    // 350, giving maxwidth 24; point 24 becomes (350, top) and
                                    // points 25 to 30 repeat it.
                                    points[maxwidth].X = mGraphRegion.right;
                                    points[maxwidth].Y = m2DXAxisRegion.top;
                                    
                                    // Leftover slots repeat the previous point so the closing edge
                                    // of the polygon collapses onto the axis line instead of
                                    // jumping to unused zero points.
                                    for(axisNo=maxwidth+1; axisNo< points.Length; axisNo++)
                                    {
                                        points[axisNo].X = points[axisNo-1].X;
                                        points[axisNo].Y = points[axisNo-1].Y;
                                    }

                                    gr.DrawPolygon(blackPen, points);			
                                }
                            }         
                        }
                        else
                        {
                            // With the X axis display turned off, only a plain baseline across the
                            // graph width is drawn.
                            gr.DrawLine(blackPen, mGraphRegion.left, m2DXAxisRegion.top, mGraphRegion.right, m2DXAxisRegion.top);
                        }


                        // The 3D floor is a parallelogram from the axis line back to the graph's
                        // rear edge, shifted right by mGraphWidth3d and up by mGraphHeight3d. It
                        // is filled in the fixed AXIS_3D colour and outlined in the axis colour.
                        if(mGraphHeight3d>0.00f)
                        {
                            unsafe
                            {
                                Point[] points=new Point[4];

                                points[0].X=mGraphRegion.left;
                                points[0].Y=m2DXAxisRegion.top;

                                points[1].X=points[0].X+(int)mGraphWidth3d;
                                points[1].Y=m2DXAxisRegion.top-(int)mGraphHeight3d;

                                points[2].X=mRealGraphRegion.right;
                                points[2].Y=points[1].Y;

                                points[3].X=mGraphRegion.right;
                                points[3].Y=points[0].Y;
                                Brush checkBrush=new SolidBrush(Color.FromArgb(AXIS_3D_COLOUR_R,AXIS_3D_COLOUR_G,AXIS_3D_COLOUR_B));
                                gr.FillPolygon(checkBrush, points);
                                gr.DrawPolygon(blackPen, points);
                                checkBrush.Dispose();


                                // Same division count as above, recomputed for the slanted ticks
                                // on the floor.
                                divisionCount = (short)((mGraphSize.visibleTimeMax - mGraphSize.visibleTimeMin)/mXTimePerDisplayDivision);

                                // draw the Axis with markers 'if' the screen is wide enough
                                if(divisionCount >= 0)
                                {

                                    // Uses the same six-points-per-iteration layout as the flat
                                    // ticks. Here both triples are slanted lines from the axis up
                                    // to the rear edge, one at the current division and one a full
                                    // division to the right. Each division after the first is
                                    // therefore visited twice, and the lines overlap.
                                    points = new Point[((divisionCount+1)*3)*2+1];

                                    weekX=mGraphRegion.left;
                                    int maxwidth=0;	
                                    for(axisNo=0; axisNo <= divisionCount*2; axisNo+=2)
                                    {
                                        points[axisNo*3].X   = (int)weekX;
                                        points[axisNo*3].Y   = m2DXAxisRegion.top;

                                        points[axisNo*3+1].X = (int)weekX+(int)mGraphWidth3d;
                                        points[axisNo*3+1].Y = m2DXAxisRegion.top-(int)mGraphHeight3d;
                                


                                        points[axisNo*3+2].X = (int)weekX;
                                        points[axisNo*3+2].Y = m2DXAxisRegion.top;
                                        
                                        if(weekX <= mGraphRegion.right+1)
                                        {
                                            maxwidth+=3;
                                        }

                                        // Steps a full division here, unlike the half step used
                                        // for the flat ticks.
                                        weekX += mXPixelsPerDisplayDivision;
                                        points[axisNo*3+3].X = (int)weekX;
                                        points[axisNo*3+3].Y = m2DXAxisRegion.top;

                                        points[axisNo*3+4].X = (int)weekX+(int)mGraphWidth3d;
                                        points[axisNo*3+4].Y = m2DXAxisRegion.top-(int)mGraphHeight3d;
                                        

                                        points[axisNo*3+5].X = (int)weekX;
                                        points[axisNo*3+5].Y = m2DXAxisRegion.top;



                                        if(weekX <= mGraphRegion.right+1)
                                        {
                                            maxwidth+=3;
                                        }
                                        weekX = mGraphRegion.left + ((axisNo/2)+1) * mXPixelsPerDisplayDivision;
                                    }

                                    // Leftover slots repeat the previous point, so the outline
                                    // ends at the last in-range tick without a separate right-edge
                                    // point.
                                    for(axisNo=maxwidth; axisNo< points.Length; axisNo++)
                                    {
                                        points[axisNo].X = points[axisNo-1].X;
                                        points[axisNo].Y = points[axisNo-1].Y;
                                    }

                                    gr.DrawPolygon(blackPen, points);			
                                }


                                // These lines form the front lip of the floor. The first runs a
                                // quarter character below the axis from just left of the graph to
                                // its right edge. The second slants from there up to the rear
                                // right corner. The third is a short vertical one pixel inside
                                // mRealGraphRegion.right that joins the rear edge.
                                gr.DrawLine(blackPen, mGraphRegion.left-2-(mAxisFont.charWidth/2.00f), m2DXAxisRegion.top+(mAxisFont.charHeight/4.00f), mGraphRegion.right, m2DXAxisRegion.top+(mAxisFont.charHeight/4.00f));
                                gr.DrawLine(blackPen, mGraphRegion.right, m2DXAxisRegion.top+(mAxisFont.charHeight/4.00f), mRealGraphRegion.right, m2DXAxisRegion.top-(int)mGraphHeight3d+(mAxisFont.charHeight/4.00f));
                                gr.DrawLine(blackPen, mRealGraphRegion.right-1, m2DXAxisRegion.top-(int)mGraphHeight3d+(mAxisFont.charHeight/4.00f), mRealGraphRegion.right-1, m2DXAxisRegion.top-(int)mGraphHeight3d);
                            }			
                        }


                        // The pen and brush are created per call, so they are disposed here once
                        // all axis drawing that uses them is done.
                        blackPen.Dispose();
                        blackBrush.Dispose();



                        // now to draw the coloured squares to corrolate to the data on the axis

                        int x = clippedRegion.left + 2;
                        // The left swatch column starts GRAPH_INITIAL_GRAPH_COUNT pixels above the
                        // band's bottom and moves up 4 pixels per swatch.
                        int y = clippedRegion.bottom - GRAPH_INITIAL_GRAPH_COUNT;
                        // i2 stays 0, so the left column compares every graph against the graph in
                        // the first draw-order slot.
                        int i2 = 0;

                        

                        // Draws one swatch per draw-order slot whose graph shares the first
                        // graph's sensor type, including the first graph itself; empty slots
                        // (negative) are skipped.
                        for(axisNo=0; axisNo<mMaxGraphs; axisNo++)
                        {
                            if((mGraphDrawOrder[axisNo] >= 0) && (mGraphData[mGraphDrawOrder[axisNo]].graphData.dataCalibration.sensorTypeCode == mGraphData[mGraphDrawOrder[i2]].graphData.dataCalibration.sensorTypeCode))
                            {
                                DrawAxisColor(gr, x, y, mGraphColours.lineColour[mGraphDrawOrder[axisNo]]);
                                y -= 4;
                            }
                        }

                        // The right column starts 18 pixels in from the band's right edge, enough
                        // for the 16-pixel swatch plus its outline.
                        x = clippedRegion.right-18;
                        y = clippedRegion.bottom - GRAPH_INITIAL_GRAPH_COUNT;

                        // Only graphs that share the secondary graph's sensor type get right-hand
                        // swatches, and none are drawn when no secondary graph exists.
                        int secondaryAxisNo = GetSecondaryAxisGraphNumber();

                        if(secondaryAxisNo >= 0)
                        {
                            for(axisNo=0; axisNo<mMaxGraphs; axisNo++)
                            {
                                if((mGraphDrawOrder[axisNo] >= 0) && (mGraphData[mGraphDrawOrder[axisNo]].graphData.dataCalibration.sensorTypeCode == mGraphData[secondaryAxisNo].graphData.dataCalibration.sensorTypeCode))
                                {
                                    DrawAxisColor(gr, x, y, mGraphColours.lineColour[mGraphDrawOrder[axisNo]]);
                                    y -= 4;
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Returns the graph number (not the draw-order index) of the first graph after slot 0
        /// whose sensor type differs from the slot 0 graph, or -1. Example: draw order [2, 0, 5,
        /// -1] with sensor codes 7, 7 and 3 for graphs 2, 0 and 5 returns 5.
        /// </summary>
        private int GetSecondaryAxisGraphNumber()
        {
            int secondaryAxisGraphNo = -1;

            // An empty second slot returns -1 at once, even if later slots hold graphs.
            if(mGraphDrawOrder[1] >= 0)
            {
                int sensorTypeCode = mGraphData[mGraphDrawOrder[0]].graphData.dataCalibration.sensorTypeCode;
        
                // The loop ends as soon as a match is stored, so later graphs with other sensor
                // types are never considered.
                for(int drawOrdElementNo=1; (drawOrdElementNo < mMaxGraphs) && (secondaryAxisGraphNo==-1); drawOrdElementNo++)
                {
                    int graphNo = mGraphDrawOrder[drawOrdElementNo];

                    if((graphNo >=0) && (mGraphData[graphNo].graphData.dataCalibration.sensorTypeCode!=sensorTypeCode))
                    {
                        secondaryAxisGraphNo = graphNo;
                    }
                }
            }

            return(secondaryAxisGraphNo);
        }

        /// <summary>
        /// Draws one legend swatch at (x, y): a black outline, then the graph's line colour filling
        /// the inside.
        /// </summary>
        private void DrawAxisColor(Graphics gr, int x, int y, Color color)
        {
            Pen blackPen = new Pen(Color.Black);
            Brush brush = new SolidBrush(color);

            // DrawRectangle covers width + 1 by height + 1 pixels, so the fill is offset by one
            // and is one pixel smaller to leave the outline visible on every side.
            gr.DrawRectangle(blackPen, x, y, 16, 4);
            gr.FillRectangle(brush, x+1, y+1, 15, 3);

            blackPen.Dispose();
            brush.Dispose();
        }

        

        /// <summary>
        /// Draws the X axis for numeric rather than time data. It uses the same band, tick outline,
        /// 3D floor and swatches as DrawXTimeAxis, but each label is the plain numeric value at its
        /// division.
        /// </summary>
        private void DrawXDataAxis(Graphics gr, BasicRegion redrawRegion, Brush gradientBackgroundBrush)
        {

            int axisNo;
            float weekX;
            long xTimeValue;
            long divisionCount;

            BasicRegion clippedRegion,intersection;
            long yTextPos=0,yWeekPos=0;
            string weekText,dateText;
            long widthMaxdate,widthMaxWeek;
            BasicRegion axisRegion=GetRegion();         // region inside the background and graph border


            if(mXTimePerDisplayDivision<=0)
            {
                return;
            }

            // Forces display mode 0 in the shared flags, so the second label row is never drawn
            // here. The flag stays 0 afterwards, which also affects DrawXTimeAxis until something
            // sets it again.
            mGraphFlags.displayDateOrDayNameOnTimeAxis = 0;
            clippedRegion = new BasicRegion(redrawRegion);
            intersection=new BasicRegion();

            // Axes are skipped entirely when the graph is set to use the full width with no axis.
            if((mGraphFlags.graphFullWidthNoAxis) == false)
            {
                xTimeValue = mGraphSize.visibleTimeMin;
                divisionCount = -1;


                // Same regeneration rule as the time axis: redisplay, horizontal scroll, or any 3D
                // depth.
                if((mRedrawType == GraphRedrawType.Redisplay) || (mRedrawType == GraphRedrawType.HorizontalScroll) || (mGraphWidth3d>0.00f))
                {

                    // Same band as the time axis, spanning the full bordered width so labels near
                    // the edges are redrawn whole.
                    clippedRegion.left = axisRegion.left; // regen the full width for dates to be displayed correctly
                    clippedRegion.top = mGraphRegion.bottom - (int)mGraphHeight3d;
                    clippedRegion.right = mTotalRegion.right;
                    clippedRegion.bottom = axisRegion.bottom;

                    if(redrawRegion.Overlap(clippedRegion,ref intersection))
                    {
                        Pen blackPen=new Pen(mGraphColours.axisColor);
                        Brush blackBrush=new SolidBrush(mGraphColours.axisColor);


                        // Moves the top up one row; it is restored at the fill below and moved up
                        // again for the later zero-height fill to the right of the graph.
                        intersection.top--;

                        yTextPos = m2DXAxisRegion.top + 2;
                        yWeekPos = yTextPos + (long)mAxisFont.charHeight;
                        if(mGraphHeight3d>0.00f)
                        {
                            yTextPos += (long)(mAxisFont.charHeight/4.00f);
                            yWeekPos += (long)(mAxisFont.charHeight/4.00f);
                        }

                        // Truncated division count. Example: span 0 to 90 with 20 per division
                        // gives 4, so labels 0, 20, 40, 60 and 80 are drawn and the span's last 10
                        // units have no label.
                        divisionCount = (short)((mGraphSize.visibleTimeMax - mGraphSize.visibleTimeMin)/mXTimePerDisplayDivision);

                        intersection.top++;
                        gr.FillRectangle(gradientBackgroundBrush, intersection.ToRectangle());
                        intersection.top--;
                        gr.FillRectangle(gradientBackgroundBrush, mGraphRegion.right, intersection.top, mTotalRegion.right-mGraphRegion.right, intersection.top-intersection.top);


                        if(mGraphData[mGraphDrawOrder[0]].graphData.axisNameX.Length>0)
                        {
                            gr.DrawString(mGraphData[mGraphDrawOrder[0]].graphData.axisNameX, mAxisFont.font, blackBrush, mAxisNameXPosLeft, yWeekPos);     
                        }

                        // weekX starts at the graph's left edge and advances one division width
                        // per label.
                        weekX=mGraphRegion.left;

                        

                        if(mGraphFlags.displayXAxis)
                        {
                            // Holds half the first label's measured width, used to centre every
                            // label on its tick.
                            widthMaxdate=0;
                            widthMaxWeek=0;

                            for(axisNo=0; axisNo <= divisionCount; axisNo++)
                            {

                                // The label is the division's start value written as a plain
                                // integer; the week text stays empty.
                                dateText = xTimeValue.ToString();
                                weekText = "";


                                // As on the time axis, only the first label is measured, so longer
                                // later numbers are centred with the first number's half width.
                                if(axisNo==0)
                                {
                                    SizeF sizef;
                                    sizef = gr.MeasureString(dateText, mAxisFont.font);
                                    widthMaxdate = (int)(sizef.Width/2.00f);

                                    sizef = gr.MeasureString(weekText, mAxisFont.font);
                                    widthMaxWeek = (int)(sizef.Width/2.00f);
                                }

                                // A non-zero text angle draws the label rotated and anchored two
                                // character widths left of the tick.
                                if(mXAxisTextAngle != 0)
                                {
                                    DrawRotatedString(gr, dateText, mXAxisTextAngle, (int)(weekX-2.00*mAxisFont.charWidth), (int)yTextPos, StringAlignment.Far, StringAlignment.Near, mAxisFont.font, blackBrush);
                                }
                                else
                                {
                                    gr.DrawString(dateText, mAxisFont.font, blackBrush, (float)((int)weekX-widthMaxdate), yTextPos);
                                }

                                // With the mode forced to 0 above, neither case matches, so this
                                // block draws nothing on this path.
                                switch(mGraphFlags.displayDateOrDayNameOnTimeAxis)
                                {
                                    case 1:
                                    case 2:
                                        if(mXAxisTextAngle != 0)
                                        {
                                            DrawRotatedString(gr, weekText, mXAxisTextAngle, (int)(weekX-widthMaxWeek+mAxisFont.charWidth*5.00), (int)(yWeekPos-mAxisFont.charHeight), StringAlignment.Far, StringAlignment.Near, mAxisFont.font, blackBrush);
                                        }
                                        else
                                        {
                                            gr.DrawString(weekText, mAxisFont.font, blackBrush, (float)((int)weekX-widthMaxWeek), yWeekPos);
                                        }
                                        break;
                                }

                                // The value and pixel position advance together by one division.
                                xTimeValue += (long)mXTimePerDisplayDivision;
                                weekX += mXPixelsPerDisplayDivision;
                            }
                            

                            // draw the Axis with markers 'if' the screen is wide enough
                            if(divisionCount >= 0)
                            {
                                // The tick outline follows the same layout as in DrawXTimeAxis: a
                                // short tick at each division and a longer one at each midpoint,
                                // cut at the graph's right edge.
                                unsafe
                                {

                                    // Size is (divisionCount + 1) * 6 + 1: six points per division
                                    // plus one for the right-edge point.
                                    Point[] points = new Point[((divisionCount+1)*3)*2+1];

                                    weekX=mGraphRegion.left;
                                    int maxwidth=0;	
                                    for(axisNo=0; axisNo <= divisionCount*2; axisNo+=2)
                                    {
                                        points[axisNo*3].X   = (int)weekX;
                                        points[axisNo*3].Y   = m2DXAxisRegion.top;

                                        points[axisNo*3+1].X = (int)weekX;
                                        points[axisNo*3+1].Y = m2DXAxisRegion.top+(int)(mAxisFont.charHeight/8.00);


                                        points[axisNo*3+2].X = (int)weekX;
                                        points[axisNo*3+2].Y = m2DXAxisRegion.top;
                                        
                                        if(weekX <= mGraphRegion.right+1)
                                        {
                                            maxwidth+=3;
                                        }

                                        // Moves to the midpoint of the division for the longer
                                        // tick.
                                        weekX += mXPixelsPerDisplayDivision/2.00f;
                                        points[axisNo*3+3].X = (int)weekX;
                                        points[axisNo*3+3].Y = m2DXAxisRegion.top;

                                        points[axisNo*3+4].X = (int)weekX;
                                        points[axisNo*3+4].Y = m2DXAxisRegion.top+(int)(mAxisFont.charHeight/4.00);
                                        

                                        points[axisNo*3+5].X = (int)weekX;
                                        points[axisNo*3+5].Y = m2DXAxisRegion.top;



                                        if(weekX <= mGraphRegion.right+1)
                                        {
                                            maxwidth+=3;
                                        }
                                        // Recomputed from the left edge so float error from the
                                        // half steps does not accumulate.
                                        weekX = mGraphRegion.left + ((axisNo/2)+1) * mXPixelsPerDisplayDivision;
                                    }

                                    // The first unused slot is pinned to the graph's right edge on
                                    // the axis line, where the outline ends.
                                    points[maxwidth].X = mGraphRegion.right;
                                    points[maxwidth].Y = m2DXAxisRegion.top;
                                    
                                    // Trailing slots repeat the right-edge point so the polygon
                                    // closes along the axis line.
                                    for(axisNo=maxwidth+1; axisNo< points.Length; axisNo++)
                                    {
                                        points[axisNo].X = points[axisNo-1].X;
                                        points[axisNo].Y = points[axisNo-1].Y;
                                    }

                                    gr.DrawPolygon(blackPen, points);			
                                }
                            }         
                        }
                        else
                        {
                            // With the X axis display off, only a baseline across the graph width
                            // is drawn.
                            gr.DrawLine(blackPen, mGraphRegion.left, m2DXAxisRegion.top, mGraphRegion.right, m2DXAxisRegion.top);
                        }


                        // The 3D floor and slanted ticks are the same as in DrawXTimeAxis.
                        if(mGraphHeight3d>0.00f)
                        {
                            unsafe
                            {
                                Point[] points=new Point[4];

                                points[0].X=mGraphRegion.left;
                                points[0].Y=m2DXAxisRegion.top;

                                points[1].X=points[0].X+(int)mGraphWidth3d;
                                points[1].Y=m2DXAxisRegion.top-(int)mGraphHeight3d;

                                points[2].X=mRealGraphRegion.right;
                                points[2].Y=points[1].Y;

                                points[3].X=mGraphRegion.right;
                                points[3].Y=points[0].Y;
                                // The floor is filled in the fixed AXIS_3D colour and then
                                // outlined in the axis colour.
                                Brush checkBrush=new SolidBrush(Color.FromArgb(AXIS_3D_COLOUR_R,AXIS_3D_COLOUR_G,AXIS_3D_COLOUR_B));
                                gr.FillPolygon(checkBrush, points);
                                gr.DrawPolygon(blackPen, points);
                                checkBrush.Dispose();


                                // Recomputed for the slanted ticks; it matches the earlier value.
                                divisionCount = (short)((mGraphSize.visibleTimeMax - mGraphSize.visibleTimeMin)/mXTimePerDisplayDivision);

                                // draw the Axis with markers 'if' the screen is wide enough
                                if(divisionCount >= 0)
                                {

                                    // Each iteration writes two slanted lines, one at this
                                    // division and one a full division to the right.
                                    points = new Point[((divisionCount+1)*3)*2+1];

                                    weekX=mGraphRegion.left;
                                    int maxwidth=0;	
                                    for(axisNo=0; axisNo <= divisionCount*2; axisNo+=2)
                                    {
                                        points[axisNo*3].X   = (int)weekX;
                                        points[axisNo*3].Y   = m2DXAxisRegion.top;

                                        points[axisNo*3+1].X = (int)weekX+(int)mGraphWidth3d;
                                        points[axisNo*3+1].Y = m2DXAxisRegion.top-(int)mGraphHeight3d;
                                


                                        points[axisNo*3+2].X = (int)weekX;
                                        points[axisNo*3+2].Y = m2DXAxisRegion.top;
                                        
                                        if(weekX <= mGraphRegion.right+1)
                                        {
                                            maxwidth+=3;
                                        }

                                        weekX += mXPixelsPerDisplayDivision;
                                        points[axisNo*3+3].X = (int)weekX;
                                        points[axisNo*3+3].Y = m2DXAxisRegion.top;

                                        points[axisNo*3+4].X = (int)weekX+(int)mGraphWidth3d;
                                        points[axisNo*3+4].Y = m2DXAxisRegion.top-(int)mGraphHeight3d;
                                        

                                        points[axisNo*3+5].X = (int)weekX;
                                        points[axisNo*3+5].Y = m2DXAxisRegion.top;



                                        if(weekX <= mGraphRegion.right+1)
                                        {
                                            maxwidth+=3;
                                        }
                                        weekX = mGraphRegion.left + ((axisNo/2)+1) * mXPixelsPerDisplayDivision;
                                    }

                                    // Leftover slots repeat the last in-range point, so the
                                    // outline ends there.
                                    for(axisNo=maxwidth; axisNo< points.Length; axisNo++)
                                    {
                                        points[axisNo].X = points[axisNo-1].X;
                                        points[axisNo].Y = points[axisNo-1].Y;
                                    }

                                    gr.DrawPolygon(blackPen, points);			
                                }


                                // The front lip of the floor: a line a quarter character below the
                                // axis, a slant up to the rear right corner, and a short vertical
                                // joining the rear edge.
                                gr.DrawLine(blackPen, mGraphRegion.left-2-(mAxisFont.charWidth/2.00f), m2DXAxisRegion.top+(mAxisFont.charHeight/4.00f), mGraphRegion.right, m2DXAxisRegion.top+(mAxisFont.charHeight/4.00f));
                                gr.DrawLine(blackPen, mGraphRegion.right, m2DXAxisRegion.top+(mAxisFont.charHeight/4.00f), mRealGraphRegion.right, m2DXAxisRegion.top-(int)mGraphHeight3d+(mAxisFont.charHeight/4.00f));
                                gr.DrawLine(blackPen, mRealGraphRegion.right-1, m2DXAxisRegion.top-(int)mGraphHeight3d+(mAxisFont.charHeight/4.00f), mRealGraphRegion.right-1, m2DXAxisRegion.top-(int)mGraphHeight3d);
                            }			
                        }


                        blackPen.Dispose();
                        blackBrush.Dispose();



                        // now to draw the coloured squares to corrolate to the data on the axis

                        int x = clippedRegion.left + 2;
                        // Left swatches mark graphs that share the first graph's sensor type;
                        // right swatches mark those that share the secondary graph's type.
                        int y = clippedRegion.bottom - GRAPH_INITIAL_GRAPH_COUNT;
                        int i2 = 0;
                        
                        // Negative draw-order slots are empty and are skipped; each matching graph
                        // moves the next swatch up 4 pixels.
                        for(axisNo=0; axisNo<mMaxGraphs; axisNo++)
                        {
                            if((mGraphDrawOrder[axisNo] >= 0) && (mGraphData[mGraphDrawOrder[axisNo]].graphData.dataCalibration.sensorTypeCode == mGraphData[mGraphDrawOrder[i2]].graphData.dataCalibration.sensorTypeCode))
                            {
                                DrawAxisColor(gr, x, y, mGraphColours.lineColour[mGraphDrawOrder[axisNo]]);
                                y -= 4;
                            }
                        }

                        x = clippedRegion.right-18;
                        y = clippedRegion.bottom - GRAPH_INITIAL_GRAPH_COUNT;

                        // No right-hand swatches are drawn when every plotted graph shares one
                        // sensor type.
                        int secondaryAxisNo = GetSecondaryAxisGraphNumber();

                        if(secondaryAxisNo >= 0)
                        {
                            for(axisNo=0; axisNo<mMaxGraphs; axisNo++)
                            {
                                if((mGraphDrawOrder[axisNo] >= 0) && (mGraphData[mGraphDrawOrder[axisNo]].graphData.dataCalibration.sensorTypeCode == mGraphData[secondaryAxisNo].graphData.dataCalibration.sensorTypeCode))
                                {
                                    DrawAxisColor(gr, x, y, mGraphColours.lineColour[mGraphDrawOrder[axisNo]]);
                                    y -= 4;
                                }
                            }
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Draws the right-hand Y axis for the secondary graph chosen by
        /// GetSecondaryAxisGraphNumber: its rotated axis name, one value label per division, and a
        /// tick outline. Drawing is clipped to the overlap with redrawRegion, and the original clip
        /// is restored before returning.
        /// </summary>
        private void DrawY2Axis(Graphics gr, BasicRegion redrawRegion, Brush gradientBackgroundBrush)
        {
            int i;

            string value;
            float fValue,yAxisMin;
            BasicRegion clippedRegion,intersection;
            int yAxisMax;
            float yAxisPos;
            BasicRegion axisRegion=GetRegion();         // region inside the background and graph border


            intersection=new BasicRegion();
            clippedRegion = new BasicRegion(redrawRegion);
            if((mGraphFlags.graphFullWidthNoAxis) == false)
            {
                // The right axis is regenerated on redisplay or vertical scroll, or whenever a 3D
                // height exists.
                if((mRedrawType == GraphRedrawType.Redisplay)||(mRedrawType == GraphRedrawType.VerticalScroll) || (mGraphHeight3d>0.00f))
                {
                    // The band starts right of the graph, after the 3D width, and runs to the
                    // control's right edge, from the real graph top down to the graph bottom.
                    clippedRegion.left = mGraphRegion.right + (int)mGraphWidth3d;
                    clippedRegion.top = mRealGraphRegion.top;
                    clippedRegion.right = mTotalRegion.right;
                    clippedRegion.bottom = mGraphRegion.bottom;

                    if(redrawRegion.Overlap(clippedRegion,ref intersection))
                    {
                        Brush blueBrush=new SolidBrush(mGraphColours.axisColor);
                        Pen blackPen=new Pen(mGraphColours.axisColor);
                        // The current clip is saved so it can be restored once painting inside the
                        // overlap is done.
                        Region oldReggion = gr.Clip;
                        
                        gr.SetClip(intersection.ToRectangle());

                        // When the overlap starts exactly at the graph's right edge, the rectangle
                        // is widened by one before the background fill. Otherwise the fill starts
                        // at mRealGraphRegion.right and the left edge is then reset to the band's
                        // left.
                        if(intersection.left == mGraphRegion.right)
                        {
                            intersection.right++;
                            gr.FillRectangle(gradientBackgroundBrush, intersection.ToRectangle());
                            intersection.right++;
                        }
                        else
                        {
                            intersection.left = mRealGraphRegion.right;
                            gr.FillRectangle(gradientBackgroundBrush, intersection.ToRectangle());
                            intersection.left = mGraphRegion.right + (int)mGraphWidth3d;
                        }

                       

                        int secondaryAxisGraphNo = GetSecondaryAxisGraphNumber();


                        // draw the Y axis
                        if(mGraphFlags.displaySecondaryGraphYAxis && (mGraphFlags.singleYAxis == false) && (secondaryAxisGraphNo != -1))
                        {
            
                            // The axis name is drawn vertically, 3 character widths in from the
                            // right of the bordered area. It is centred on the graph's height and
                            // clamped so it never starts below the graph bottom.
                            if(mGraphFlags.displayYAxisName)
                            {
                                // draw the axis name if one exists
                                if(mGraphData[secondaryAxisGraphNo].graphData.axisNameY.Length>0)
                                {
                                    
                                    StringFormat strVertFormat = new StringFormat(StringFormatFlags.DirectionVertical);
                                    Brush colourBrush = new SolidBrush(mGraphColours.axisColor);
                                    SizeF sizef = gr.MeasureString(mGraphData[secondaryAxisGraphNo].graphData.axisNameY, mAxisFont.font, (int)mAxisFont.charWidth, strVertFormat);
                                    int yPos;
                            
                                    int xPos = axisRegion.right - (int)(3.00f*mAxisFont.charWidth);

                                    yPos = ((mGraphRegion.bottom-mGraphRegion.top)/2)+mGraphRegion.top-(int)(sizef.Height/2.00);
                                    
                                    if(yPos>mGraphRegion.bottom)
                                    {
                                        yPos = mGraphRegion.bottom;
                                    }
                            
                                    gr.DrawString(mGraphData[secondaryAxisGraphNo].graphData.axisNameY, mAxisFont.font, colourBrush, xPos+2+1, yPos, strVertFormat);
                                    colourBrush.Dispose();
                                                
                                }
                            }



                            // increment is the pixel distance between labelled divisions, the data
                            // step times the pixels-per-unit factor. yAxisMax counts divisions
                            // from the lowest one up to the visible maximum, inclusive. Example:
                            // max 100, lowest division 0 and step 20 give 5 + 1 = 6 labels.
                            float increment = mGraphData[secondaryAxisGraphNo].mGraphDataStatus.graphYVisible.yAxisIncrement * mGraphData[secondaryAxisGraphNo].mGraphDataStatus.graphYVisible.yPixelScalingFactor;
                            yAxisMax = (int)((float)(mGraphData[secondaryAxisGraphNo].mGraphDataStatus.graphYVisible.yVisibleMax - mGraphData[secondaryAxisGraphNo].mGraphDataStatus.graphYVisible.yAxisMinDivision)/mGraphData[secondaryAxisGraphNo].mGraphDataStatus.graphYVisible.yAxisIncrement);
                            yAxisMax += 1;		

                            // Pixel row of the lowest division: values grow upward, so the row is
                            // the zero offset minus value times scale. Example: offset 400, lowest
                            // 0 and scale 3 give 400; with the step of 20, increment is 60 and
                            // labels fall at 400, 340, 280 and so on.
                            yAxisPos  = mGraphData[secondaryAxisGraphNo].mGraphDataStatus.graphYVisible.y0PixelOffset - (mGraphData[secondaryAxisGraphNo].mGraphDataStatus.graphYVisible.yAxisMinDivision * mGraphData[secondaryAxisGraphNo].mGraphDataStatus.graphYVisible.yPixelScalingFactor);
                                                    
                            yAxisMin = mGraphData[secondaryAxisGraphNo].mGraphDataStatus.graphYVisible.yAxisMinDivision;

                            if(mGraphFlags.displayYaxisDivisions && (yAxisMax > 0))
                            {
                                Brush blackBrush = new SolidBrush(mGraphColours.axisColor);
                                int xPosLeft;
    
                                // Labels are raised by the 3D height so they line up with the rear
                                // plane of the graph.
                                yAxisPos -= mGraphHeight3d;

                                for(i=0; i<yAxisMax; i++)
                                {
                                    // Divisions above the graph top are not drawn, but the value
                                    // and position still advance so the loop stays in step.
                                    if(yAxisPos >= mGraphRegion.top)
                                    {
                                        // The division value is converted by GetYAxisUnitDataValue
                                        // for the secondary graph. It is then formatted with that
                                        // graph's axisFormatString under the invariant culture, so
                                        // the decimal separator does not change with the user's
                                        // locale.
                                        fValue = GetYAxisUnitDataValue(yAxisMin, secondaryAxisGraphNo);
                                                        
                                        value = fValue.ToString(mGraphData[secondaryAxisGraphNo].graphData.axisFormatString, CultureInfo.InvariantCulture);
                                        
                                        
                                        SizeF sizef = gr.MeasureString(value, mAxisFont.font);
                                                                        
                                        // The text starts half a character right of the graph
                                        // edge, after the 3D width, plus one pixel. Its y is one
                                        // axis-font character height above the tick, plus 2
                                        // pixels.
                                        xPosLeft = mGraphRegion.right + (int)(mAxisFont.charWidth/2.00f);
                                        xPosLeft = xPosLeft + (int)mGraphWidth3d;
                                        xPosLeft++;
                                        gr.DrawString(value, mTextFont.font, blackBrush, xPosLeft, ((int)yAxisPos) - mAxisFont.charHeight + 2.00f);			
                                    }				
                                    yAxisMin += mGraphData[secondaryAxisGraphNo].mGraphDataStatus.graphYVisible.yAxisIncrement;
                                    yAxisPos -= increment;
                                }
                                blackBrush.Dispose();

                                // Resets to the lowest division's row for the tick outline that
                                // follows.
                                yAxisPos = mGraphData[secondaryAxisGraphNo].mGraphDataStatus.graphYVisible.y0PixelOffset - (mGraphData[secondaryAxisGraphNo].mGraphDataStatus.graphYVisible.yAxisMinDivision * mGraphData[secondaryAxisGraphNo].mGraphDataStatus.graphYVisible.yPixelScalingFactor);
    


                                unsafe
                                {

                                    Point[] points;
                                    // Point 0 is the axis bottom. Each division adds three points:
                                    // out from the axis, one pixel right, and back. One more slot
                                    // holds the top point. Slots past the last visible tick are
                                    // filled with repeats.
                                    points = new Point[yAxisMax*3*1+2];

                                    yAxisPos -= (int)mGraphHeight3d;

                                    points[0].X = (mGraphRegion.right) + (int)mGraphWidth3d;
                                    points[0].Y = mGraphRegion.bottom - (int)mGraphHeight3d;
                                    int width = 1;
                                                                
                                    for(i=0; i<yAxisMax;i++)
                                    {
                                        points[i*3+1].X = ((mGraphRegion.right) + (int)mGraphWidth3d);
                                        points[i*3+1].Y = (int)yAxisPos;

                                        points[i*3+2].X = ((mGraphRegion.right) + (int)mGraphWidth3d + width);
                                        points[i*3+2].Y = (int)yAxisPos;

                                        points[i*3+3].X = ((mGraphRegion.right) + (int)mGraphWidth3d);
                                        points[i*3+3].Y = (int)yAxisPos;
                                        
                                        yAxisPos -= increment;

                                        // Once the next tick would be above the graph top,
                                        // yAxisMax shrinks to the ticks drawn so far, which also
                                        // ends the loop. i therefore equals yAxisMax after the
                                        // loop in either case.
                                        if(yAxisPos < mGraphRegion.top)
                                        {
                                            yAxisMax = i+1;
                                        }
                                    }

                                    // The final point joins the axis to the graph top. Example: 6
                                    // divisions give 20 slots; if the fourth tick is the last one
                                    // in range, slots 1 to 12 hold ticks, slot 13 is the top, and
                                    // slots 14 to 19 repeat it.
                                    points[i*3+1].X = mGraphRegion.right + (int)mGraphWidth3d;
                                    points[i*3+1].Y = mGraphRegion.top;

                                    for(i=(yAxisMax*3)+2; i< points.Length; i++)
                                    {
                                        points[i].X = points[i-1].X;
                                        points[i].Y = points[i-1].Y;
                                    }

                                    gr.DrawPolygon(blackPen, points);
                                }
                            }
                            else
                            {
                                // With division labels off, the axis is a plain two-point line at
                                // the graph's right edge, without the 3D offset.
                                unsafe
                                {

                                    Point[] points=new Point[2];
                                    points[0].X = mGraphRegion.right;
                                    points[0].Y = mGraphRegion.bottom;

                                    points[1].X = mGraphRegion.right;
                                    points[1].Y = mGraphRegion.top;
                                    gr.DrawPolygon(blackPen, points);
                                }
                            }
                        }

                        // Restores the caller's clip so later drawing is not confined to the axis
                        // band.
                        gr.Clip = oldReggion;
                        return;
                    }
                }
                else
                {
                    // A horizontal scroll does not repaint the right axis band, so on that path
                    // only the axis line at the graph's right edge is redrawn.
                    if(mRedrawType == GraphRedrawType.HorizontalScroll)
                    {
                        gr.DrawLine(new Pen(mGraphColours.axisColor), mGraphRegion.right + (int)mGraphWidth3d, mGraphRegion.top, mGraphRegion.right, mGraphRegion.bottom);
                    }
                }
            }
        }
    }
    /* end of class NorveTor */
}
/* end of namespace norvetor */
