/*
 * Draws the graph control's text annotations, paints its background, keeps the layout in step with
 * resizing, and runs the mouse interaction through the mGraphMode state machine. A left press
 * moves a "Start" mode to its matching "End" mode, or picks up a text label into a "Move" mode.
 * Mouse moves then update the shared mGraphAreaSelect rectangle. Right presses cancel whatever is
 * in progress and force the mode back to Normal. The selection outline is drawn once at its old
 * coordinates, the coordinates are updated, and it is drawn again, so each pair of
 * GraphDrawXorBasicRegion calls depends on the second draw undoing the first.
 */
using System;
using basicRegion;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;

namespace norvetor {
    public partial class NorveTor : Control {
        /// <summary>
        /// Lays out every text item of one graph and writes the computed screen rectangle back into
        /// the graph's text list. For point text it also draws a white callout polygon linking the
        /// box to its data point. The text is drawn only when the box overlaps the graph region.
        /// Only graphNumber and gr are read here.
        /// </summary>
        private void DrawGraphText(Graphics gr, BasicRegion redrawRegion, int graphNumber, int mGraphLineCount, int graphLinesDrawn) {
            int i;
            int regionHeight;
            int regionWidth;
            long textTime;
            double timeOffset, displayWidth, displayHeight;
            long yOffset;
            long yOffset0;
            GraphText graphText = mGraphData[graphNumber].graphData.graphText;
            if (graphText != null) {
                // Clipping to the graph region lets a label that sticks past an edge be cut off
                // rather than drawn over the axes; the clip is reset after the loop.
                gr.SetClip(mGraphRegion.ToRectangle());
                float yPixelScaling = mGraphData[graphNumber].mGraphDataStatus.graphYVisible.yPixelScalingFactor;
                float yOffsetValue;
                GraphTextStruct textStruct;
                long visibleTimeRange = mGraphSize.visibleTimeMax - mGraphSize.visibleTimeMin;
                // Pixels per time tick across the visible window; for example, a 600-pixel-wide
                // region showing 6000 ticks gives 0.1 pixels per tick.
                double xPixelsPerTick = (double)(mGraphRegion.right - mGraphRegion.left) / (double)visibleTimeRange;
                for (i = 0; i < graphText.Count; i++) {
                    textStruct = graphText[i];
                    bool bGraph = true;
                    // Point text is kept only when its pointTime falls inside the graph's data
                    // start and end times, both inclusive; plain region text is always laid out.
                    if (textStruct.isPointText) {
                        bGraph = false;
                        if (textStruct.pointTime <= mGraphData[graphNumber].graphData.dataInfo.graphEndTimeUTCTicks && textStruct.pointTime >= mGraphData[graphNumber].graphData.dataInfo.startTimeUTCTicks) {
                            bGraph = true;
                        }
                    }
                    if (bGraph) {
                        // Screen y grows downward, so the scaled value is subtracted from the
                        // zero-line offset: with y0PixelOffset 400, a value of 20 and a scaling of
                        // 5, this gives 400 - 100 = 300 before GetYPoint.
                        yOffsetValue = textStruct.regionYCentreValue * yPixelScaling;
                        yOffset0 = mGraphData[graphNumber].mGraphDataStatus.graphYVisible.y0PixelOffset - (long)yOffsetValue;
                        yOffset = GetYPoint(yOffset0);
                        textTime = textStruct.regionXCentreTime;
                        regionHeight = textStruct.regionHeight;
                        regionWidth = textStruct.regionWidth;
                        // calculate the screen positions
                        timeOffset = (textTime - mGraphSize.visibleTimeMin) * xPixelsPerTick;
                        displayWidth = mGraphRegion.left + (int)timeOffset;
                        displayHeight = yOffset;
                        // The box is centred on the computed point using integer halves: a height
                        // of 21 around y 300 gives top 290 and bottom 311, which the adjustment
                        // below turns into 307.
                        textStruct.drawRegionTop = (int)displayHeight - regionHeight / 2;	// these are the locations and sizes for the graph
                        textStruct.drawRegionBottom = textStruct.drawRegionTop + regionHeight;
                        textStruct.drawRegionLeft = (int)displayWidth - regionWidth / 2;
                        textStruct.drawRegionRight = textStruct.drawRegionLeft + regionWidth;
                        // bodge to fix cut off text
                        textStruct.drawRegionBottom -= 4;
                        textStruct.drawRegionRight -= 4;
                        // Replacing the entry at the same index stores the updated drawRegion
                        // values in the list, so later readers of graphText[i] see this redraw's
                        // rectangle; the loop index is unaffected because the count does not
                        // change.
                        graphText.RemoveAt(i);
                        graphText.Insert(i, textStruct);
                        // yOffset here is the text box's centre line; the side-attached callout
                        // uses it to place its 10-pixel opening.
                        if (textStruct.isPointText) {
                            yOffsetValue = textStruct.regionYCentreValue * yPixelScaling;
                            yOffset0 = mGraphData[graphNumber].mGraphDataStatus.graphYVisible.y0PixelOffset - (long)yOffsetValue;
                            yOffset = GetYPoint(yOffset0);

                            // textX is the horizontal middle of the text box; the top- or
                            // bottom-attached callout opens 5 pixels either side of it.
                            long textX = textStruct.drawRegionLeft + (textStruct.drawRegionRight - textStruct.drawRegionLeft) / 2;

                            // The data point's y comes from the graph sample at pointTextIndex,
                            // scaled the same way as the text centre, so the callout tip sits on
                            // the plotted line.
                            yOffsetValue = mGraphData[graphNumber].GetGraphDataValue(textStruct.pointTextIndex).yValue *
                                yPixelScaling;
                            yOffset0 = mGraphData[graphNumber].mGraphDataStatus.graphYVisible.y0PixelOffset - (long)yOffsetValue;
                            long graphPointY = GetYPoint(yOffset0);

                            timeOffset = (textStruct.pointTime - mGraphSize.visibleTimeMin) * xPixelsPerTick;
                            long graphPointX = mGraphRegion.left + (long)timeOffset;

                            // Eight points: the first and last are both the data point, and the
                            // six between trace the box with a gap on the side that faces the
                            // point, giving a speech-bubble outline.
                            Point[] polyPoints = new Point[8];

                            polyPoints[0].X = (int)graphPointX;
                            polyPoints[0].Y = (int)graphPointY;

                            // This holds when the data point lies wholly above or wholly below the
                            // box, so the callout attaches to a horizontal edge; otherwise it
                            // attaches to the left or right edge.
                            if ((textStruct.drawRegionBottom < graphPointY && textStruct.drawRegionTop < graphPointY) ||
                                (textStruct.drawRegionBottom > graphPointY && textStruct.drawRegionTop > graphPointY)) {
                                long topY;
                                long bottomY;

                                topY = textStruct.drawRegionTop;
                                bottomY = textStruct.drawRegionBottom;
                                // topY ends up as the edge facing the point: with a box from 290
                                // to 307 and the point at y 350, topY becomes 307 and bottomY 290,
                                // so the path runs point, (textX-5, 307), around the box,
                                // (textX+5, 307), point.
                                if (topY < graphPointY) {
                                    topY = textStruct.drawRegionBottom;
                                    bottomY = textStruct.drawRegionTop;
                                }
                                polyPoints[1].X = (int)textX - 5;
                                polyPoints[1].Y = (int)topY;
                                polyPoints[2].X = textStruct.drawRegionLeft;
                                polyPoints[2].Y = (int)topY;
                                polyPoints[3].X = textStruct.drawRegionLeft;
                                polyPoints[3].Y = (int)bottomY;
                                polyPoints[4].X = textStruct.drawRegionRight;
                                polyPoints[4].Y = polyPoints[3].Y;
                                polyPoints[5].X = polyPoints[4].X;
                                polyPoints[5].Y = (int)topY;
                                polyPoints[6].X = (int)textX + 5;
                                polyPoints[6].Y = (int)topY;
                            } else {
                                long leftX;
                                long rightX;
                                leftX = textStruct.drawRegionLeft;
                                rightX = textStruct.drawRegionRight;
                                // Mirrors the vertical case: when the point lies right of the box,
                                // leftX becomes the right edge, so the 10-pixel opening around the
                                // text's centre line always faces the point.
                                if (leftX < graphPointX) {
                                    leftX = textStruct.drawRegionRight;
                                    rightX = textStruct.drawRegionLeft;
                                }
                                polyPoints[1].X = (int)leftX;
                                polyPoints[1].Y = (int)yOffset - 5;
                                polyPoints[2].X = (int)leftX;
                                polyPoints[2].Y = textStruct.drawRegionTop;
                                polyPoints[3].X = (int)rightX;
                                polyPoints[3].Y = textStruct.drawRegionTop;
                                polyPoints[4].X = (int)rightX;
                                polyPoints[4].Y = textStruct.drawRegionBottom;
                                polyPoints[5].X = (int)leftX;
                                polyPoints[5].Y = textStruct.drawRegionBottom;
                                polyPoints[6].X = (int)leftX;
                                polyPoints[6].Y = (int)yOffset + 5;
                            }
                            polyPoints[7].X = (int)graphPointX;
                            polyPoints[7].Y = (int)graphPointY;

                            // Winding fill keeps the overlapping leader and box areas filled solid
                            // white under the text; the black outline is drawn over it.
                            gr.FillPolygon(Brushes.White, polyPoints, System.Drawing.Drawing2D.FillMode.Winding);
                            gr.DrawPolygon(Pens.Black, polyPoints);
                        }
                        // Text is drawn only if its box overlaps the graph region; a box that just
                        // touches an edge, such as its right equal to the region's left, is
                        // skipped.
                        if (!(textStruct.drawRegionRight <= mGraphRegion.left || textStruct.drawRegionLeft >= mGraphRegion.right ||
                            textStruct.drawRegionBottom <= mGraphRegion.top || textStruct.drawRegionTop >= mGraphRegion.bottom)) {
                            SolidBrush textBrush = new SolidBrush(textStruct.textColour);
                            RectangleF textRec = new RectangleF(textStruct.drawRegionLeft, textStruct.drawRegionTop,
                                textStruct.drawRegionRight - textStruct.drawRegionLeft, textStruct.drawRegionBottom - textStruct.drawRegionTop);
                            StringFormat stringFormat = new StringFormat();
                            stringFormat.Alignment = StringAlignment.Center;
                            stringFormat.LineAlignment = StringAlignment.Center;
                            // The centred StringFormat places the string in the middle of the box
                            // on both axes, matching how the box was centred on its anchor point.
                            gr.DrawString(textStruct.text, mTextFont.font, textBrush, textRec, stringFormat);
                            textBrush.Dispose();
                        }
                    }
                }
                gr.ResetClip();
            }
        }

        protected override void OnGotFocus(EventArgs e) {
            base.OnGotFocus(e);
        }//OnGotFocus

        protected override void OnLostFocus(EventArgs e) {
            base.OnLostFocus(e);
        }//OnLostFocus

        /// <summary>
        /// Paints only while the first draw-order slot is negative, meaning no graph is shown.
        /// base.OnPaintBackground is never called, so when a graph exists nothing is erased here
        /// and Redisplay covers the area.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e) {
            if (mGraphDrawOrder[0] < 0) {	// if there is no graph data to draw, draw the background entirely
                Graphics gr;
                System.Drawing.Drawing2D.LinearGradientBrush backgroundBrush;
                Rectangle rec;
                // It draws through CreateGraphics on the whole control rather than e.Graphics, so
                // the drawing is not confined to e's clip rectangle.
                gr = CreateGraphics();
                rec = ClientRectangle;
                // Body band: on a 300-pixel-high client it starts at y 26 and is 273 high, so it
                // ends one pixel above the bottom.
                rec.Height -= 27;
                rec.Y += 26;
                backgroundBrush = CreateBackgroundBrush(rec, false);
                gr.FillRectangle(backgroundBrush, rec);
                backgroundBrush.Dispose();
                // The 27-pixel top band is filled with the second brush style (the true argument)
                // and overlaps the first row of the body band.
                rec = ClientRectangle;
                rec.Height = 27;
                System.Drawing.Drawing2D.LinearGradientBrush backgroundBrush2 = CreateBackgroundBrush(rec, true);
                gr.FillRectangle(backgroundBrush2, rec);
                backgroundBrush2.Dispose();
                gr.Dispose();
            }
        }//OnPaintBackground
        /// <summary>
        /// All drawing is left to Redisplay when a graph exists; the empty case is handled entirely
        /// by OnPaintBackground.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) {
            if (mGraphDrawOrder[0] >= 0) {
                Redisplay();
            }
        }//OnPaint

        protected override void OnResize(EventArgs e) {
            base.OnResize(e);
            DoResize();
        }//OnResize
        /// <summary>
        /// Public so callers can force a relayout. Before initialisation only the crosshair is
        /// removed and disabled. Once initialised, sizes, fonts, scroll bars and the display are
        /// recalculated in that order.
        /// </summary>
        public void DoResize() {
            RemoveCursorLine();                            // don't display crosshairs after a resize
            // The crosshair stays suppressed until mAllowCursorLine is set true again.
            mAllowCursorLine = false;
            if (mGraphInitialised) {        // the graph is initialised
                CalcGraphSize();                            // graphRegion and graphSize.xAxisLabelRegion, must be calculated before doing the following
                ScaleGraphFont(ref mTextFont);
                ScaleGraphFont(ref mAxisFont);
                CalcGraphSize();                            // recalculate the graph stuff cos the font may have changed size
                // Scroll bars are placed after the second size pass so they follow the final
                // layout.
                PositionVerticalScrollBar();
                PositionHorizontalScrollBar();
                Redisplay();
            }
        }//DoResize
        // Summary:
        //     Raises the System.Windows.Forms.Control.MouseMove event.
        //
        // Parameters:
        //   e:
        //     A System.Windows.Forms.MouseEventArgs that contains the event data.
        protected override void OnMouseMove(MouseEventArgs e) {
            int graphNumber;
            float value;
            Point location = new Point(e.X, e.Y);
            // The pointer becomes a BasicRegion whose left and top fields carry the x and y used
            // for all the tests below.
            BasicRegion mouseRegion = GetMouseRegion(location.X, location.Y);
            // Zoom drags are processed even outside the graph so the rectangle keeps clamping to
            // the edges. MarkXEnd is not in this list, so a mark drag updates only while the
            // pointer is over the graph.
            if ((MouseOverGraphRegion(ref mouseRegion)) ||
                mGraphMode == GraphMode.ZoomEnd || mGraphMode == GraphMode.ZoomXEnd || mGraphMode == GraphMode.ZoomYEnd) {
                // Nothing is tracked until at least one graph occupies the first draw-order slot.
                if (mGraphDrawOrder[0] >= 0) {
                    // erase and redraw the cursor lines
                    long pixelPos;
                    bool pixelPosValid;
                    // The cursor time is computed once from x and shared by the position readout
                    // and the crosshair drawn in the default case.
                    mCursorTime = GetXPositionOffset(mouseRegion.left, mGraphFlags.snapToGraph);
                    DisplayCursorPosition(mCursorTime);
                    // Every draw-order slot is visited; negative entries are skipped rather than
                    // ending the loop, and each existing graph shows its value at the pointer.
                    for (graphNumber = 0; graphNumber < mMaxGraphs; ++graphNumber) {
                        if (mGraphDrawOrder[graphNumber] >= 0) {		// if the graph exists draw it
                            NorveTorData graph = mGraphData[mGraphDrawOrder[graphNumber]];
                            if (graph != null) {
                                pixelPosValid = GetGraphCursorValue(mGraphDrawOrder[graphNumber], mouseRegion.left,
                                    mouseRegion.top, out value, out pixelPos);
                                DisplayGraphValue(mGraphDrawOrder[graphNumber], value, pixelPosValid, graph.graphData, pixelPos);
                                // For this sensor code a second, meter value is also read and
                                // shown alongside the graph value.
                                if (graph.graphData.dataCalibration.sensorTypeCode == 0)	// flow
                                {
                                    double meterValue1;
                                    pixelPosValid = GetGraphCursorMeterValue(mGraphDrawOrder[graphNumber], mouseRegion.left,
                                        mouseRegion.top, out meterValue1, out pixelPos);
                                    DisplayGraphMeterValue(mGraphDrawOrder[graphNumber], meterValue1, pixelPosValid);
                                }
                            }
                        }
                    }
                    switch (mGraphMode) {
                        case GraphMode.EnteringText:
                        case GraphMode.EnteringPointText:
                            SizeTextBox(location);
                            break;
                        case GraphMode.ZoomEnd:
                        case GraphMode.ZoomXEnd:
                        case GraphMode.ZoomYEnd:
                        case GraphMode.MarkXEnd:
                            // Erases the previous outline before its end corner changes; the
                            // matching call after the clamping draws the new one.
                            GraphDrawXorBasicRegion(mGraphAreaSelect.rectangleStartColumn, mGraphAreaSelect.rectangleStartLine,
                                mGraphAreaSelect.rectangleEndColumn, mGraphAreaSelect.rectangleEndLine);
                            // The end column follows the mouse but is pinned to the graph edges:
                            // with edges 50 and 650, a mouse x of 700 gives 650 and -10 gives 50.
                            if (mGraphMode == GraphMode.ZoomXEnd || mGraphMode == GraphMode.MarkXEnd)	// x axis
                            {
                                mGraphAreaSelect.rectangleEndColumn = mouseRegion.left;
                                if (mouseRegion.left >= mGraphRegion.right) {
                                    mGraphAreaSelect.rectangleEndColumn = mGraphRegion.right;
                                }
                                if (mouseRegion.left <= mGraphRegion.left) {
                                    mGraphAreaSelect.rectangleEndColumn = mGraphRegion.left;
                                }
                            } else if (mGraphMode == GraphMode.ZoomYEnd) {
                                // Only the end line moves for a Y zoom, pinned to the top and
                                // bottom of the graph region.
                                mGraphAreaSelect.rectangleEndLine = mouseRegion.top;
                                if (mouseRegion.top <= mGraphRegion.top) {
                                    mGraphAreaSelect.rectangleEndLine = mGraphRegion.top;
                                }
                                if (mouseRegion.top >= mGraphRegion.bottom) {
                                    mGraphAreaSelect.rectangleEndLine = mGraphRegion.bottom;
                                }
                            } else	// 2d
                            {
                                // A 2D zoom moves both end coordinates, each pinned to the graph
                                // region the same way.
                                mGraphAreaSelect.rectangleEndColumn = mouseRegion.left;
                                mGraphAreaSelect.rectangleEndLine = mouseRegion.top;
                                if (mouseRegion.left >= mGraphRegion.right) {
                                    mGraphAreaSelect.rectangleEndColumn = mGraphRegion.right;
                                }
                                if (mouseRegion.left <= mGraphRegion.left) {
                                    mGraphAreaSelect.rectangleEndColumn = mGraphRegion.left;
                                }
                                if (mouseRegion.top <= mGraphRegion.top) {
                                    mGraphAreaSelect.rectangleEndLine = mGraphRegion.top;
                                }
                                if (mouseRegion.top >= mGraphRegion.bottom) {
                                    mGraphAreaSelect.rectangleEndLine = mGraphRegion.bottom;
                                }
                            }
                            GraphDrawXorBasicRegion(mGraphAreaSelect.rectangleStartColumn, mGraphAreaSelect.rectangleStartLine,
                                mGraphAreaSelect.rectangleEndColumn, mGraphAreaSelect.rectangleEndLine);
                            break;
                        case GraphMode.MoveText:
                        case GraphMode.MovePointText:
                            GraphDrawXorBasicRegion(mGraphAreaSelect.rectangleStartColumn, mGraphAreaSelect.rectangleStartLine,
                                mGraphAreaSelect.rectangleEndColumn, mGraphAreaSelect.rectangleEndLine);

                            // A non-negative rectangleNumber selects an entry in the first drawn
                            // graph's text list; the constraint flags lock that label's horizontal
                            // or vertical movement.
                            if (mGraphAreaSelect.rectangleNumber >= 0) {
                                GraphTextStruct tempTextStructure = mGraphData[mGraphDrawOrder[0]].graphData.graphText[mGraphAreaSelect.rectangleNumber];

                                if (!tempTextStructure.horizontalConstraint) {
                                    // Moves the box while keeping its width: start 100, end 160,
                                    // mouse x 230 and cursor offset 15 give width 60, new start
                                    // 215 and new end 275.
                                    mGraphAreaSelect.rectangleEndColumn -= mGraphAreaSelect.rectangleStartColumn;
                                    mGraphAreaSelect.rectangleStartColumn = mouseRegion.left;
                                    mGraphAreaSelect.rectangleStartColumn -= mGraphAreaSelect.rectangleCursorOffsetColumn;
                                    mGraphAreaSelect.rectangleEndColumn += mGraphAreaSelect.rectangleStartColumn;
                                }
                                if (!tempTextStructure.verticalConstraint) {
                                    mGraphAreaSelect.rectangleEndLine -= mGraphAreaSelect.rectangleStartLine;
                                    mGraphAreaSelect.rectangleStartLine = mouseRegion.top;
                                    mGraphAreaSelect.rectangleStartLine -= mGraphAreaSelect.rectangleCursorOffsetLine;
                                    mGraphAreaSelect.rectangleEndLine += mGraphAreaSelect.rectangleStartLine;
                                }
                            }
                            GraphDrawXorBasicRegion(mGraphAreaSelect.rectangleStartColumn, mGraphAreaSelect.rectangleStartLine,
                                mGraphAreaSelect.rectangleEndColumn, mGraphAreaSelect.rectangleEndLine);
                            break;
                        case GraphMode.MoveLevelLineText:
                            GraphDrawXorBasicRegion(mGraphAreaSelect.rectangleStartColumn, mGraphAreaSelect.rectangleStartLine,
                                mGraphAreaSelect.rectangleEndColumn, mGraphAreaSelect.rectangleEndLine);
                            // Numbers below this count index levelLineY (data levels); larger
                            // numbers index levelLineX after subtracting the count (time levels).
                            int numberOfDisplayableLevels = NorveTor.GRAPH_INITIAL_GRAPH_COUNT;	// if we are more than the initialised number of levels
                                                                                                // then we are displaying time levels
                            if (mGraphAreaSelect.rectangleNumber < numberOfDisplayableLevels) // data levels
                            {
                                // A data-level label slides horizontally with the mouse, keeping
                                // its width as in the text move above.
                                mGraphAreaSelect.rectangleEndColumn -= mGraphAreaSelect.rectangleStartColumn;
                                mGraphAreaSelect.rectangleStartColumn = mouseRegion.left;
                                mGraphAreaSelect.rectangleStartColumn -= mGraphAreaSelect.rectangleCursorOffsetColumn;
                                mGraphAreaSelect.rectangleEndColumn += mGraphAreaSelect.rectangleStartColumn;

                                // Vertically the label does not follow the mouse. It jumps between
                                // its stored above and below positions only when the pointer
                                // passes the rectangle's bottom or top, and the flag check stops
                                // it from jumping again while already on that side.
                                if (mouseRegion.top > mGraphAreaSelect.rectangleEndLine) {
                                    if (mGraphData[mGraphDrawOrder[0]].graphData.levelLineY[mGraphAreaSelect.rectangleNumber].textAboveLine) {
                                        mGraphData[mGraphDrawOrder[0]].graphData.levelLineY[mGraphAreaSelect.rectangleNumber].textAboveLine = false;

                                        mGraphAreaSelect.rectangleStartLine = mGraphData[mGraphDrawOrder[0]].graphData.levelLineY[mGraphAreaSelect.rectangleNumber].regionTopBelow;
                                        mGraphAreaSelect.rectangleEndLine = mGraphData[mGraphDrawOrder[0]].graphData.levelLineY[mGraphAreaSelect.rectangleNumber].regionBottomBelow;
                                    }
                                } else
                                    if (mouseRegion.top < mGraphAreaSelect.rectangleStartLine) {
                                    if (!mGraphData[mGraphDrawOrder[0]].graphData.levelLineY[mGraphAreaSelect.rectangleNumber].textAboveLine) {
                                        mGraphData[mGraphDrawOrder[0]].graphData.levelLineY[mGraphAreaSelect.rectangleNumber].textAboveLine = true;

                                        mGraphAreaSelect.rectangleStartLine = mGraphData[mGraphDrawOrder[0]].graphData.levelLineY[mGraphAreaSelect.rectangleNumber].regionTopAbove;
                                        mGraphAreaSelect.rectangleEndLine = mGraphData[mGraphDrawOrder[0]].graphData.levelLineY[mGraphAreaSelect.rectangleNumber].regionBottomAbove;
                                    }
                                }
                            } else	// time levels
                            {
                                // A time-level label is the mirror case: it slides vertically with
                                // the mouse and flips between its stored left and right positions
                                // when the pointer leaves the rectangle sideways.
                                mGraphAreaSelect.rectangleEndLine -= mGraphAreaSelect.rectangleStartLine;
                                mGraphAreaSelect.rectangleStartLine = mouseRegion.top;
                                mGraphAreaSelect.rectangleStartLine -= mGraphAreaSelect.rectangleCursorOffsetLine;
                                mGraphAreaSelect.rectangleEndLine += mGraphAreaSelect.rectangleStartLine;

                                if (mouseRegion.left < mGraphAreaSelect.rectangleStartColumn) {
                                    if (!mGraphData[mGraphDrawOrder[0]].graphData.levelLineX[mGraphAreaSelect.rectangleNumber - numberOfDisplayableLevels].textLeftOfLine) {
                                        mGraphData[mGraphDrawOrder[0]].graphData.levelLineX[mGraphAreaSelect.rectangleNumber - numberOfDisplayableLevels].textLeftOfLine = true;
                                        mGraphAreaSelect.rectangleStartColumn = mGraphData[mGraphDrawOrder[0]].graphData.levelLineX[mGraphAreaSelect.rectangleNumber - numberOfDisplayableLevels].regionLeftLeft;
                                        mGraphAreaSelect.rectangleEndColumn = mGraphData[mGraphDrawOrder[0]].graphData.levelLineX[mGraphAreaSelect.rectangleNumber - numberOfDisplayableLevels].regionRightLeft;
                                    }
                                } else
                                    if (mouseRegion.left > mGraphAreaSelect.rectangleEndColumn) {
                                    if (mGraphData[mGraphDrawOrder[0]].graphData.levelLineX[mGraphAreaSelect.rectangleNumber - numberOfDisplayableLevels].textLeftOfLine) {
                                        mGraphData[mGraphDrawOrder[0]].graphData.levelLineX[mGraphAreaSelect.rectangleNumber - numberOfDisplayableLevels].textLeftOfLine = false;
                                        mGraphAreaSelect.rectangleStartColumn = mGraphData[mGraphDrawOrder[0]].graphData.levelLineX[mGraphAreaSelect.rectangleNumber - numberOfDisplayableLevels].regionLeftRight;
                                        mGraphAreaSelect.rectangleEndColumn = mGraphData[mGraphDrawOrder[0]].graphData.levelLineX[mGraphAreaSelect.rectangleNumber - numberOfDisplayableLevels].regionRightRight;
                                    }
                                }
                            }
                            GraphDrawXorBasicRegion(mGraphAreaSelect.rectangleStartColumn, mGraphAreaSelect.rectangleStartLine,
                                 mGraphAreaSelect.rectangleEndColumn, mGraphAreaSelect.rectangleEndLine);
                            break;
                        default:
                            // In any other mode the crosshair follows the mouse, but only when it
                            // is enabled and has not been suppressed by a resize or a mode change.
                            if (mGraphFlags.displayCursorLine && mAllowCursorLine) {
                                DrawCursorLine(mouseRegion.left, mCursorTime);
                            }
                            break;
                    }
                }
            }
            // The base call runs for every move, whether or not the graph handled it.
            base.OnMouseMove(e);
        }//OnMouseMove
        /// <summary>
        /// A double-click on a text item opens it for editing, choosing the point or region mode
        /// from what the hit test reports. A double-click on the title opens the title for editing.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e) {
            Point location = new Point(e.X, e.Y);
            BasicRegion mouseRegion = GetMouseRegion(location.X, location.Y);

            if (MouseOverGraphRegion(ref mouseRegion))	// don't chack for text if things like zooming
                                                        // or having a context menu up
            {
                bool textIsPoint;
                // A negative result means no text is near the pointer, and the double-click is
                // ignored.
                int textNumber = CheckCursorPosForText(e.X, e.Y, out textIsPoint);	// see if the cursor is on or near a text string
                if (textNumber >= 0)
                {
                    RemoveCursorLine();
                    if (textIsPoint) {
                        SetGraphMode(GraphMode.EnteringPointText);
                    } else {
                        SetGraphMode(GraphMode.EnteringText);
                    }
                    SetMouseCursorArrow();
                    UpdateGraphText(textNumber);
                }
            } else if (MouseOverTitleRegion(ref mouseRegion)) {
                SetGraphMode(GraphMode.EditTitle);
                UpdateGraphTitle();
            }
        }

        /// <summary>
        /// Left and right presses capture the mouse and take focus before dispatch. Other buttons
        /// go straight to the base handler.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e) {
            switch (e.Button) {
                case MouseButtons.Left: // left mouse button
                    Capture = true;
                    Focus();
                    OnLButtonDown(e);
                    break;

                case MouseButtons.Right:	// right mouse button
                    Capture = true;
                    Focus();
                    OnRButtonDown(e);
                    break;
            }
            base.OnMouseDown(e);
        }//OnMouseDown

        /// <summary>
        /// A right press over the graph cancels any drag in progress. Modes with a live outline
        /// draw it once more to erase it; idle and Start modes are refreshed through OnMouseMove.
        /// The mode then returns to Normal, and the flag set here makes the next left press do
        /// nothing but clear it.
        /// </summary>
        private void OnRButtonDown(MouseEventArgs e) {
            Point location = new Point(e.X, e.Y);
            BasicRegion mouseRegion = GetMouseRegion(location.X, location.Y);
            if (MouseOverGraphRegion(ref mouseRegion))	// in the graph region - display a context
                                                        // menu
            {
                switch (mGraphMode) {
                    case GraphMode.ZoomEnd:
                    case GraphMode.MoveText:
                    case GraphMode.MovePointText:
                    case GraphMode.ZoomXEnd:
                    case GraphMode.MoveLevelLineText:
                    case GraphMode.ZoomYEnd:
                    case GraphMode.MarkXEnd:
                        GraphDrawXorBasicRegion(mGraphAreaSelect.rectangleStartColumn, mGraphAreaSelect.rectangleStartLine,
                            mGraphAreaSelect.rectangleEndColumn, mGraphAreaSelect.rectangleEndLine);
                        break;
                    case GraphMode.Normal:
                    case GraphMode.PositionText:
                    case GraphMode.PositionPointText:
                    case GraphMode.ZoomStart:
                    case GraphMode.ZoomXStart:
                    case GraphMode.ZoomYStart:
                    case GraphMode.MarkXStart:
                    case GraphMode.ZoomDay:
                    case GraphMode.ZoomWeek:
                    case GraphMode.ZoomMonth:
                        OnMouseMove(e);
                        break;
                }
                SetGraphMode(GraphMode.Normal);
                SetMouseCursorArrow();
                mRightClickMenuDisplayed = true;
            }
        }

        /// <summary>
        /// Works in two stages over the graph. The first switch settles the mode: a Start mode is
        /// remembered, or a press on text or a level-line label begins a move. The second switch
        /// starts the drag for that mode unless this press only dismisses a right-click menu.
        /// </summary>
        private void OnLButtonDown(MouseEventArgs e) {
	    	Point location = new Point(e.X, e.Y);
            BasicRegion mouseRegion = GetMouseRegion(location.X, location.Y);
            if (MouseOverGraphRegion(ref mouseRegion))	// in the graph region - looking to draw a new zoom region
            {
                switch (mGraphMode) {
                    case GraphMode.ZoomStart:
                    case GraphMode.ZoomXStart:
                    case GraphMode.ZoomYStart:
                    case GraphMode.MarkXStart:
                        // Remembering the Start mode lets repeatZoom return to it after the zoom
                        // finishes and the mode has gone back to Normal.
                        mGraphModeLast = mGraphMode;		// zoom modes are not repeating ones - allow the repeat
                        break;
                    case GraphMode.Normal:
                    default:

                        bool textIsPoint;
                        // Text is hit-tested only while graph text is shown. A hit switches to a
                        // move mode and draws the first outline at the current mGraphAreaSelect
                        // coordinates, which the next mouse move erases.
                        if (mGraphFlags.displayGraphText && CheckCursorPosForText(mouseRegion.left, mouseRegion.top, out textIsPoint) >= 0) {
                            RemoveCursorLine();
                            if (textIsPoint) {
                                SetGraphMode(GraphMode.MovePointText);
                            } else {
                                SetGraphMode(GraphMode.MoveText);
                            }
                            GraphDrawXorBasicRegion(mGraphAreaSelect.rectangleStartColumn, mGraphAreaSelect.rectangleStartLine,
                                mGraphAreaSelect.rectangleEndColumn, mGraphAreaSelect.rectangleEndLine);
                        }
                        // Level-line labels are tested only when the text check left the mode at
                        // Normal, so a press on overlapping text wins.
                        if (mGraphMode == GraphMode.Normal && CheckCursorPosForLimitText(mouseRegion.left, mouseRegion.top) >= 0) {
                            RemoveCursorLine();
                            SetGraphMode(GraphMode.MoveLevelLineText);
                            GraphDrawXorBasicRegion(mGraphAreaSelect.rectangleStartColumn, mGraphAreaSelect.rectangleStartLine,
                                mGraphAreaSelect.rectangleEndColumn, mGraphAreaSelect.rectangleEndLine);
                        }

                        // With repeatZoom set, a press in Normal mode goes back to the last Start
                        // mode. The second switch then begins a new drag on this same press: after
                        // an X zoom, the next press goes to ZoomXStart and straight to ZoomXEnd.
                        if (mGraphFlags.repeatZoom && mGraphMode == GraphMode.Normal) {
                            mGraphMode = mGraphModeLast;
                        }
                        break;
                }//End switch

                // The first left press after a right-click menu is used up to clear the flag and
                // starts nothing.
                if (!mRightClickMenuDisplayed) {
                    switch (mGraphMode) {
                        case GraphMode.ZoomStart:
                            RemoveCursorLine();
                            // The rectangle starts as a single point at the press; OnMouseMove
                            // then moves its end corner.
                            mGraphAreaSelect.rectangleStartColumn = mouseRegion.left;
                            mGraphAreaSelect.rectangleEndColumn = mouseRegion.left;
                            mGraphAreaSelect.rectangleStartLine = mouseRegion.top;
                            mGraphAreaSelect.rectangleEndLine = mouseRegion.top;
                            SetGraphMode(GraphMode.ZoomEnd);
                            GraphDrawXorBasicRegion(mGraphAreaSelect.rectangleStartColumn, mGraphAreaSelect.rectangleStartLine,
                                mGraphAreaSelect.rectangleEndColumn, mGraphAreaSelect.rectangleEndLine);
                            break;
                        case GraphMode.ZoomXStart:
                            RemoveCursorLine();
                            mGraphAreaSelect.rectangleStartColumn = mouseRegion.left;
                            mGraphAreaSelect.rectangleEndColumn = mouseRegion.left;
                            mGraphAreaSelect.rectangleStartLine = mGraphRegion.top - 1;
                            mGraphAreaSelect.rectangleEndLine = mGraphRegion.bottom + 1;
                            SetGraphMode(GraphMode.ZoomXEnd);
                            GraphDrawXorBasicRegion(mGraphAreaSelect.rectangleStartColumn, mGraphAreaSelect.rectangleStartLine,
                                mGraphAreaSelect.rectangleEndColumn, mGraphAreaSelect.rectangleEndLine);
                            break;
                        case GraphMode.MarkXStart:
                            RemoveCursorLine();
                            mGraphAreaSelect.rectangleStartColumn = mouseRegion.left;
                            mGraphAreaSelect.rectangleEndColumn = mouseRegion.left;
                            mGraphAreaSelect.rectangleStartLine = mGraphRegion.top - 1;
                            mGraphAreaSelect.rectangleEndLine = mGraphRegion.bottom + 1;
                            SetGraphMode(GraphMode.MarkXEnd);
                            GraphDrawXorBasicRegion(mGraphAreaSelect.rectangleStartColumn, mGraphAreaSelect.rectangleStartLine,
                                mGraphAreaSelect.rectangleEndColumn, mGraphAreaSelect.rectangleEndLine);
                            break;
                        case GraphMode.ZoomYStart:
                            RemoveCursorLine();
                            // A Y zoom spans the full width plus one pixel each side, so only the
                            // lines change during the drag.
                            mGraphAreaSelect.rectangleStartColumn = mGraphRegion.left - 1;
                            mGraphAreaSelect.rectangleEndColumn = mGraphRegion.right + 1;
                            mGraphAreaSelect.rectangleStartLine = mouseRegion.top;
                            mGraphAreaSelect.rectangleEndLine = mouseRegion.top;
                            SetGraphMode(GraphMode.ZoomYEnd);
                            GraphDrawXorBasicRegion(mGraphAreaSelect.rectangleStartColumn, mGraphAreaSelect.rectangleStartLine,
                                mGraphAreaSelect.rectangleEndColumn, mGraphAreaSelect.rectangleEndLine);
                            break;
                        case GraphMode.EnteringText:
                        case GraphMode.EnteringPointText:
                            // While a text box is being entered, a press starts resizing it at the
                            // press location.
                            SetTextBoxSizeingMode(location);
                            break;
                    }
                }//End if (!mRightClickMenuDisplayed)
                else {
                    mRightClickMenuDisplayed = false;
                }
            }
        }

        /// <summary>
        /// Both buttons set Capture and take focus again on release. Only the left release is
        /// passed on, to OnLButtonUp, and the base handler always runs afterwards.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e) {
            switch (e.Button) {
                case MouseButtons.Left: // left mouse button
                    Capture = true;
                    Focus();
                    OnLButtonUp(e);
                    break;

                case MouseButtons.Right:	// right mouse button
                    Capture = true;
                    Focus();
                    break;
            }
            base.OnMouseUp(e);
        }// OnMouseUp
    }//End class
}
