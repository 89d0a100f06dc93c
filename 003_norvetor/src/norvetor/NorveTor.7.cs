/*
 * Draws the graph's fixed framing: the left y axis with tick labels and optional axis names, the
 * title band, a bevelled border, and the plot background with highlight bands and a dashed grid.
 * Each drawing method takes the Graphics, the dirty redraw region and a shared gradient background
 * brush. It intersects its own area with the dirty region and limits painting to that overlap.
 * Tick rows on the axis and horizontal grid rows both come from the visible y scale of the first
 * graph in mGraphDrawOrder, so grid lines meet the ticks. Vertical grid lines either step a fixed
 * pixel spacing or use the divisions returned by CalculateXDataAxisScaling. The 3D offsets
 * mGraphWidth3d and mGraphHeight3d shift the plot right and up and add a slanted wall beside the
 * axis.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Timers;

using System.Globalization;

using basicRegion;

namespace norvetor
{
	/// <summary>
	/// Summary description for NorveTor.
	/// </summary>
	public partial class NorveTor : System.Windows.Forms.Control
	{
		// Y axis drawing
		private void DrawYAxis(Graphics gr, BasicRegion redrawRegion, Brush gradientBackgroundBrush)
		{
			int	row, i;
			float xPixel, yPixel;
			string		label;
			float yValueMax, yValue;
			float y1Value;
			float yLabelValue, y1LabelValue;
			BasicRegion graphRegion = GetRegion();
			BasicRegion yAxisRegion;
			SizeF			labelStringDimensions;
            BasicRegion redrawRegion_yAxisRegion;
			int				maxRows;

			yAxisRegion = new BasicRegion();

			// redrawRegion_yAxisRegion starts as a copy of the dirty region and is then given the
			// axis strip bounds; yAxisRegion receives the region filled in by Overlap.
			redrawRegion_yAxisRegion = new BasicRegion(redrawRegion);

			// The whole axis, including its 3D wall, is skipped when the graph fills the full
			// width with no axis.
			if(mGraphFlags.graphFullWidthNoAxis == false)
			{
				Pen axisPen = new Pen(mGraphColours.axisColor);

				// The label area is repainted on redisplay, on vertical scroll or whenever a 3D
				// height is set; a horizontal scroll redraws only the axis line further down.
				if((mRedrawType == GraphRedrawType.Redisplay) || ((mRedrawType == GraphRedrawType.VerticalScroll)) || (mGraphHeight3d > 0))
				{
					// Get the y axis region
					redrawRegion_yAxisRegion.left = graphRegion.left;
					// The strip runs from the control's left edge to the plot's left edge plus the
					// 3D width, and from the real graph top to the plot bottom, so it covers the
					// names, the labels and the slanted wall.
					redrawRegion_yAxisRegion.top = mRealGraphRegion.top;
					redrawRegion_yAxisRegion.right = mGraphRegion.left + (int)mGraphWidth3d;
					redrawRegion_yAxisRegion.bottom = mGraphRegion.bottom;

					if(redrawRegion.Overlap(redrawRegion_yAxisRegion, ref yAxisRegion) == true)
						{
						// The caller's clip is saved here and put back after drawing, because
						// otherwise the axis clip would limit every later drawing call.
						Region oldClipRegion = gr.Clip;

						// Display axis name if required

						// Setup graph clip region
						gr.SetClip(yAxisRegion.ToRectangle());

						// Render region
						if(yAxisRegion.right == mGraphRegion.left)
						{
							// When the overlap ends exactly at the plot's left edge, the fill
							// stops one pixel short of it; the right edge is then restored for
							// later use.
							yAxisRegion.right -= 1;
							gr.FillRectangle(gradientBackgroundBrush, yAxisRegion.ToRectangle());
							yAxisRegion.right += 1;
						}
						else
						{
							// Otherwise the fill stops at the real graph's left edge and the wall
							// area is left for the polygon drawn later; the right edge is then
							// restored to the strip's full width.
							yAxisRegion.right = mRealGraphRegion.left;
							gr.FillRectangle(gradientBackgroundBrush, yAxisRegion.ToRectangle());
							yAxisRegion.right = mGraphRegion.left + (int)mGraphWidth3d;
						}

						if(mGraphFlags.displayYAxisName == true)
						{
							Brush brush;
							// DirectionVertical lays the name out top to bottom, and the name is
							// measured with the same format, so the measured height is the run
							// length used for centring.
							StringFormat nameAxisStringFormat = new StringFormat(StringFormatFlags.DirectionVertical);

							// When a secondary scale shares one y axis, the primary name takes its
							// graph's line colour so the two scales can be told apart; otherwise
							// the plain axis colour is used.
							if((mGraphFlags.displaySecondaryGraphYAxis == true) && (mGraphFlags.singleYAxis == true))
								brush = new SolidBrush(mGraphColours.lineColour[mGraphDrawOrder[0]]);
							else
								brush = new SolidBrush(mGraphColours.axisColor);

							if(mGraphData[mGraphDrawOrder[0]].graphData.axisNameY.Length > 0)
							{
								labelStringDimensions = gr.MeasureString(mGraphData[mGraphDrawOrder[0]].graphData.axisNameY, mAxisFont.font, (int)mAxisFont.charWidth, nameAxisStringFormat);

								xPixel = graphRegion.left;
								xPixel += (int)(mAxisFont.charWidth / 2);

								// Centres the name vertically on the plot: for a plot from 40 to
								// 240 and a name 60 pixels tall, yPixel = 100 + 40 - 30 = 110. The
								// clamp below only stops the name from starting below the bottom.
								yPixel = (((mGraphRegion.bottom - mGraphRegion.top) / 2) + mGraphRegion.top) - ((int)(labelStringDimensions.Height / 2));

								if(yPixel > mGraphRegion.bottom)
									yPixel = mGraphRegion.bottom;

								gr.DrawString(mGraphData[mGraphDrawOrder[0]].graphData.axisNameY, mAxisFont.font, brush, xPixel, yPixel, nameAxisStringFormat);
							}
							brush.Dispose();

							// The secondary name is drawn only when a second graph is in the draw
							// order (-1 marks none) and its name is not empty.
							if((mGraphFlags.displaySecondaryGraphYAxis == true) && (mGraphFlags.singleYAxis == true) && (mGraphDrawOrder[1] != -1) && (mGraphData[mGraphDrawOrder[1]].graphData.axisNameY.Length > 0))
							{
								brush = new SolidBrush(mGraphColours.lineColour[mGraphDrawOrder[1]]);

								labelStringDimensions = gr.MeasureString(mGraphData[mGraphDrawOrder[1]].graphData.axisNameY, mAxisFont.font, (int)mAxisFont.charWidth, nameAxisStringFormat);

								// The second name sits about three character widths right of the
								// first: with a charWidth of 8 the offsets are 12 + 4 + 8 = 24
								// pixels, and the DrawString call adds 2 more.
								xPixel = graphRegion.left;
								xPixel += (int)(3 * mAxisFont.charWidth / 2);
								xPixel += (int)(mAxisFont.charWidth / 2);
								xPixel += (int)(mAxisFont.charWidth);

								yPixel = (((mGraphRegion.bottom - mGraphRegion.top) / 2) + mGraphRegion.top) - ((int)(labelStringDimensions.Height / 2));

								if(yPixel > mGraphRegion.bottom)
									yPixel = mGraphRegion.bottom;

								gr.DrawString(mGraphData[mGraphDrawOrder[1]].graphData.axisNameY, mAxisFont.font, brush, xPixel + 2, yPixel, nameAxisStringFormat);
								brush.Dispose();
							}
						}

						// yValueMax is reused as the pixel distance between adjacent ticks: an
						// increment of 20 with a scaling factor of 2 pixels per unit gives 40.
						yValueMax = mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yAxisIncrement * mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yPixelScalingFactor;

						// Counts the divisions from the first one up to the visible maximum, both
						// ends included: first division 0, visible max 100 and increment 20 give
						// 100 / 20 + 1 = 6 ticks. The cast truncates, so a partial last step is
						// dropped.
						maxRows = (int)((mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yVisibleMax - mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yAxisMinDivision) / mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yAxisIncrement);
						maxRows++;

						// Starts at the screen row of the first division; screen y grows downward,
						// so each later row subtracts yValueMax to move up.
						yPixel = mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.y0PixelOffset - (mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yAxisMinDivision * mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yPixelScalingFactor);

						yValue = mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yAxisMinDivision;

						// The secondary scale starts at its own first division and moves by one of
						// its own increments for each primary row, so both label columns share
						// tick positions.
						y1Value = 0;
						if(mGraphDrawOrder[1] != -1)
							y1Value = mGraphData[mGraphDrawOrder[1]].mGraphDataStatus.graphYVisible.yAxisMinDivision;

						// Draw y axis divisions and values
						if((mGraphFlags.displayYaxisDivisions == true) && (maxRows > 0))
						{
							Brush yAxisTickValuesBrush;
							if((mGraphFlags.displaySecondaryGraphYAxis == true) && (mGraphFlags.singleYAxis == true))
								yAxisTickValuesBrush = new SolidBrush(mGraphColours.lineColour[mGraphDrawOrder[0]]);
							else
								yAxisTickValuesBrush = new SolidBrush(mGraphColours.axisColor);

							// Colours the secondary label column; with no second graph it falls
							// back to the primary graph's line colour.
							Brush y0AxisTickValuesBrush;
							if(mGraphDrawOrder[1] > -1)
								y0AxisTickValuesBrush = new SolidBrush(mGraphColours.lineColour[mGraphDrawOrder[1]]);
							else
								y0AxisTickValuesBrush = new SolidBrush(mGraphColours.lineColour[mGraphDrawOrder[0]]);

							for(row = 0; row < maxRows; row++)
							{
								// Primary labels above the plot top are skipped, but the loop
								// keeps stepping so each value stays matched to its row.
								if(yPixel >= mGraphRegion.top)
								{
									yLabelValue = GetYAxisUnitDataValue(yValue, mGraphDrawOrder[0]);
									// Invariant culture keeps the decimal separator the same
									// whatever the user's locale.
									label = yLabelValue.ToString(mGraphData[mGraphDrawOrder[0]].graphData.axisFormatString, CultureInfo.InvariantCulture);

									labelStringDimensions = gr.MeasureString(label, mAxisFont.font);
									// Right-aligns the label against the plot edge: it subtracts
									// the measured width, then half a character of gap and one
									// more pixel, plus another half character when the 3D wall is
									// present.
									xPixel = mGraphRegion.left - ((int)labelStringDimensions.Width);
									xPixel -= (int)(mAxisFont.charWidth / 2);
									xPixel--;
									if(mGraphWidth3d > 0)
										xPixel -= (int)(mAxisFont.charWidth / 2);

									// The primary label is lifted by nearly a full line height so
									// it sits above its tick, leaving the space below the tick for
									// the secondary label drawn at yPixel.
									gr.DrawString(label, mTextFont.font, yAxisTickValuesBrush, xPixel, (int)yPixel - mAxisFont.charHeight + 2);
								}

								if(mGraphDrawOrder[1] > -1)
								{
									if((mGraphFlags.displaySecondaryGraphYAxis == true) && (mGraphFlags.singleYAxis == true) && (mMaxGraphs > 1))
									{
										// A secondary label hangs below its tick, so it is drawn
										// only when it fits above the plot bottom.
										if((yPixel + mAxisFont.charHeight) <= mGraphRegion.bottom)
										{
											y1LabelValue = GetYAxisUnitDataValue(y1Value, mGraphDrawOrder[1]);
											yLabelValue = GetYAxisUnitDataValue(yValue, mGraphDrawOrder[0]);

											// When both graphs share a sensor type and show the
											// same value on this row, the primary format string is
											// used so the two labels read the same.
											if((mGraphData[mGraphDrawOrder[0]].graphData.dataCalibration.sensorTypeCode == mGraphData[mGraphDrawOrder[1]].graphData.dataCalibration.sensorTypeCode) && (y1LabelValue == yLabelValue))
											{
												label = y1LabelValue.ToString(mGraphData[mGraphDrawOrder[0]].graphData.axisFormatString, CultureInfo.InvariantCulture);
											}
											else
												label = y1LabelValue.ToString(mGraphData[mGraphDrawOrder[1]].graphData.axisFormatString, CultureInfo.InvariantCulture);

											labelStringDimensions = gr.MeasureString(label, mAxisFont.font);
											xPixel = mGraphRegion.left - ((int)labelStringDimensions.Width);
											xPixel -= (int)(mAxisFont.charWidth / 2);
											if(mGraphWidth3d > 0)
												xPixel -= (int)(mAxisFont.charWidth / 2);

											gr.DrawString(label, mTextFont.font, y0AxisTickValuesBrush, xPixel, (int)yPixel);
										}
										y1Value += mGraphData[mGraphDrawOrder[1]].mGraphDataStatus.graphYVisible.yAxisIncrement;
									}
								}

								yValue += mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yAxisIncrement;
								yPixel -= yValueMax;
							}
							yAxisTickValuesBrush.Dispose();
							y0AxisTickValuesBrush.Dispose();

							// yPixel is reset because the label loop has already moved it past the
							// top, and the tick polyline walks the same rows again.
							yPixel = mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.y0PixelOffset - (mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yAxisMinDivision * mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yPixelScalingFactor);

							// Each row adds three points (on the axis, out to the tick end, back
							// on the axis), plus one start point at the bottom and one end point
							// at the top; 6 rows need 20 points.
							Point[] axisPoints = new Point[(maxRows * 3) + 2];
							axisPoints[0].X = m2DYAxisRegion.right;
							axisPoints[0].Y = mGraphRegion.bottom;

							int tickSize = 1;

							for(i = 0; i < maxRows; i++)
							{
								axisPoints[(i * 3) + 1].X = m2DYAxisRegion.right;
								axisPoints[(i * 3) + 1].Y = (int)yPixel;

								axisPoints[(i * 3) + 2].X = m2DYAxisRegion.right - tickSize;
								axisPoints[(i * 3) + 2].Y = (int)yPixel;

								axisPoints[(i * 3) + 3].X = m2DYAxisRegion.right;
								axisPoints[(i * 3) + 3].Y = (int)yPixel;

								yPixel -= yValueMax;

								// Re-calculate maximum rows if off-graph
								if(yPixel < mGraphRegion.top)
								{
									// After row i is written, if the next row would be above the
									// plot top, maxRows becomes i + 1, which ends the loop with i
									// equal to the new maxRows.
									maxRows = (i + 1);
								}
							}
							// The closing point at the plot top goes right after the last written
							// tick, so the line always reaches the top.
							axisPoints[(i * 3) + 1].X = m2DYAxisRegion.right;
							axisPoints[(i * 3) + 1].Y = mGraphRegion.top;

							// Pad unused points with the previous point
							for(i = (maxRows * 3) + 2; i < axisPoints.Length; i++)
							{
								axisPoints[i].X = axisPoints[i - 1].X;
								axisPoints[i].Y = axisPoints[i - 1].Y;
							}

							// Repeating the top point makes the spare slots zero-length segments,
							// and DrawPolygon's closing edge runs back down the same x to the
							// bottom start point.
							gr.DrawPolygon(axisPen, axisPoints);
						}
						else
						{
							// With divisions off, or with no rows, the axis is a single vertical
							// line from bottom to top.
							Point[] axisPoints = new Point[2];
							axisPoints[0].X = m2DYAxisRegion.right;
							axisPoints[0].Y = mGraphRegion.bottom;

							axisPoints[1].X = m2DYAxisRegion.right;
							axisPoints[1].Y = mGraphRegion.top;

							gr.DrawPolygon(axisPen, axisPoints);
						}


						gr.Clip = oldClipRegion;
					}
				}
				// Draw horizontal rolling axis
				else if(mRedrawType == GraphRedrawType.HorizontalScroll)
				{
					// On a horizontal scroll the labels are kept and only the axis line is redrawn
					// over the full plot height.
					gr.DrawLine(axisPen, m2DYAxisRegion.right, mGraphRegion.top, m2DYAxisRegion.right, mGraphRegion.bottom);
				}


				// The wall is drawn after the axis clip is removed and runs for every redraw type,
				// including horizontal scroll.
				if(mGraphWidth3d > 0)
				{
					// Display 3d axis graphics
					Point[] graph3dPoints = new Point[4];
					// The wall is a parallelogram: from the axis bottom, up and right by the 3D
					// offsets, up to the real graph top, and back to the axis at the plot top.
					graph3dPoints[0].X = m2DYAxisRegion.right;
					graph3dPoints[0].Y = mGraphRegion.bottom;

					graph3dPoints[1].X = graph3dPoints[0].X + (int)mGraphWidth3d;
					graph3dPoints[1].Y = graph3dPoints[0].Y - (int)mGraphHeight3d;

					graph3dPoints[2].X = graph3dPoints[1].X;
					graph3dPoints[2].Y = mRealGraphRegion.top;

					graph3dPoints[3].X = graph3dPoints[0].X;
					graph3dPoints[3].Y = mGraphRegion.top;

					Brush redrawFill = new SolidBrush(Color.FromArgb(AXIS_3D_COLOUR_R, AXIS_3D_COLOUR_G, AXIS_3D_COLOUR_B));
					gr.FillPolygon(redrawFill, graph3dPoints);

					gr.DrawPolygon(axisPen, graph3dPoints);
					redrawFill.Dispose();

					// The same four points are reshaped into the triangle above the wall's slanted
					// top edge, between the plot top and the real graph top and one pixel further
					// left, and this triangle is refilled with the background brush.
					graph3dPoints[0].Y = graph3dPoints[3].Y;
					graph3dPoints[1].Y = graph3dPoints[2].Y;

					graph3dPoints[0].X = m2DYAxisRegion.right;
					graph3dPoints[1].X = m2DYAxisRegion.right;

					graph3dPoints[2].X -= 1;
					graph3dPoints[3].X -= 1;

					gr.FillPolygon(gradientBackgroundBrush, graph3dPoints);

					// Draw y axis devisions
					yValueMax = mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yAxisIncrement * mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yPixelScalingFactor;

					// Row count and spacing are worked out again the same way as for the labels,
					// because this branch also runs when the label section was skipped.
					maxRows = (short)((mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yVisibleMax - mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yAxisMinDivision) / mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yAxisIncrement);
					maxRows++;

					if((mGraphFlags.displayYaxisDivisions == true) && (maxRows > 0))
					{
						Point[] axisDivisionPoints = new Point[(maxRows * 3) + 2];
						yPixel = (mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.y0PixelOffset - (mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yAxisMinDivision * mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yPixelScalingFactor));

						axisDivisionPoints[0].X = m2DYAxisRegion.right;
						axisDivisionPoints[0].Y = mGraphRegion.bottom;

						for(i = 0; i < maxRows; i++)
						{
							axisDivisionPoints[(i * 3) + 1].X = m2DYAxisRegion.right;
							axisDivisionPoints[(i * 3) + 1].Y = (int)yPixel;

							// Each division line runs from the axis diagonally up and right by the
							// 3D offsets onto the back wall and then returns to the axis, so the
							// whole set is again one polygon.
							axisDivisionPoints[(i * 3) + 2].X = m2DYAxisRegion.right + (int)mGraphWidth3d;
							axisDivisionPoints[(i * 3) + 2].Y = (int)yPixel - (int)mGraphHeight3d;

							axisDivisionPoints[(i * 3) + 3].X = m2DYAxisRegion.right;
							axisDivisionPoints[(i * 3) + 3].Y = (int)yPixel;

							yPixel -= yValueMax;
						}
						axisDivisionPoints[(i * 3) + 1].X = m2DYAxisRegion.right;
						axisDivisionPoints[(i * 3) + 1].Y = mGraphRegion.top;

						// Pad unused points with the previous point
						for(i = (maxRows * 3) + 2; i < axisDivisionPoints.Length; i++)
						{
							axisDivisionPoints[i].X = axisDivisionPoints[i - 1].X;
							axisDivisionPoints[i].Y = axisDivisionPoints[i - 1].Y;
						}

						gr.DrawPolygon(axisPen, axisDivisionPoints);
					}
					else
					{
						Point[] axisDivisionPoints = new Point[2];
						axisDivisionPoints[0].X = m2DYAxisRegion.right;
						axisDivisionPoints[0].Y = mGraphRegion.bottom;

						axisDivisionPoints[1].X = m2DYAxisRegion.right;
						axisDivisionPoints[1].Y = mGraphRegion.top;

						gr.DrawPolygon(axisPen, axisDivisionPoints);
					}

					// Display border gradation
					gr.DrawLine(axisPen, m2DYAxisRegion.right - (mAxisFont.charWidth / 2), mGraphRegion.bottom + (mAxisFont.charHeight / 4), m2DYAxisRegion.right - (mAxisFont.charWidth / 2), mGraphRegion.top);
					gr.DrawLine(axisPen, 2 + m2DYAxisRegion.right + (int)mGraphWidth3d - (mAxisFont.charWidth / 2), mRealGraphRegion.top, m2DYAxisRegion.right + (int)mGraphWidth3d - (mAxisFont.charWidth / 2), mRealGraphRegion.top);
					gr.DrawLine(axisPen, m2DYAxisRegion.right - (mAxisFont.charWidth / 2) - 1, mGraphRegion.top, m2DYAxisRegion.right + (int)mGraphWidth3d - (mAxisFont.charWidth / 2) - 1, mRealGraphRegion.top);
					gr.DrawLine(axisPen, 2 + m2DYAxisRegion.right - (mAxisFont.charWidth / 2) + 1, mGraphRegion.top, m2DYAxisRegion.right - (mAxisFont.charWidth / 2) + 1, mGraphRegion.top);
				}
			}
		}

		// Graph title drawing
		private void DrawGraphTitles(Graphics gr, BasicRegion redrawRegion, Brush gradientBackgroundBrush)
		{
			BasicRegion titleRegion = new BasicRegion();
			// Only a full redisplay that touches the title band repaints it. The fill runs from
			// the control's left edge to the overlap's right edge and is one pixel taller than the
			// overlap so its bottom row is included.
			if((mRedrawType == GraphRedrawType.Redisplay) && (redrawRegion.Overlap(mGraphTitleRegion, ref titleRegion) == true))
			{
				gr.FillRectangle(gradientBackgroundBrush, mTotalRegion.left, titleRegion.top, titleRegion.right - mTotalRegion.left, titleRegion.bottom - titleRegion.top + 1);

				// Write graph title
				if((mGraphFlags.displayGraphTitles == true)
					&& (mGraphFlags.displayHideGraphTitles == false)
					&& (mGraphDrawOrder[0] >= 0)
					&& (mGraphData[mGraphDrawOrder[0]].graphData.graphTitle != null)
					&& (mGraphData[mGraphDrawOrder[0]].graphData.graphTitle.Length > 0))
				{
					Brush brush = new SolidBrush(Color.Black);
					SizeF	labelStringDimensions;

					labelStringDimensions = gr.MeasureString(mGraphData[mGraphDrawOrder[0]].graphData.graphTitle, mTitleFont.font);

					// Centres the title across the whole control: a 600 pixel control and a 200
					// pixel title put it at left + 200.
					int xPixel = mTotalRegion.left + ((mTotalRegion.Width() - (int)(labelStringDimensions.Width)) / 2);

					gr.DrawString(mGraphData[mGraphDrawOrder[0]].graphData.graphTitle, mTitleFont.font, brush, xPixel, mGraphTitleRegion.top + 1);
					brush.Dispose();
				}
			}
		}

		// Graph border drawing
		private void DrawGraphBorder(Graphics gr, BasicRegion redrawRegion, Brush gradientBackgroundBrush)
		{
			// Display graph border
			if(mGraphFlags.drawBorder == true)
			{
				// Builds a bevel from four L-shaped polylines: dark gray then black along the left
				// and top, white then light gray along the bottom and right, with each inner line
				// one pixel further in.
				Point[] points = new Point[3];
				Pen borderPen = new Pen(Color.DarkGray);

				points[0].X = (int)(mBorderRegion.left);
				points[0].Y = (int)(mBorderRegion.bottom);
				points[1].X = (int)(mBorderRegion.left);
				points[1].Y = (int)(mBorderRegion.top);
				points[2].X = (int)(mBorderRegion.right);
				points[2].Y = (int)(mBorderRegion.top);
				gr.DrawLines(borderPen, points);
				borderPen.Dispose();

				borderPen = new Pen(Color.Black);
				points[0].X = (int)(mBorderRegion.left + 1);
				points[0].Y = (int)(mBorderRegion.bottom - 1);
				points[1].X = (int)(mBorderRegion.left + 1);
				points[1].Y = (int)(mBorderRegion.top + 1);
				points[2].X = (int)(mBorderRegion.right - 1);
				points[2].Y = (int)(mBorderRegion.top + 1);
				gr.DrawLines(borderPen, points);
				borderPen.Dispose();

				borderPen = new Pen(Color.White);
				points[0].X = (int)(mBorderRegion.left + 1);
				points[0].Y = (int)(mBorderRegion.bottom - 1);
				points[1].X = (int)(mBorderRegion.right - 1);
				points[1].Y = (int)(mBorderRegion.bottom - 1);
				points[2].X = (int)(mBorderRegion.right - 1);
				points[2].Y = (int)(mBorderRegion.top + 1);
				gr.DrawLines(borderPen, points);
				borderPen.Dispose();

				borderPen = new Pen(Color.LightGray);
				points[0].X = (int)(mBorderRegion.left + 2);
				points[0].Y = (int)(mBorderRegion.bottom - 2);
				points[1].X = (int)(mBorderRegion.right - 2);
				points[1].Y = (int)(mBorderRegion.bottom - 2);
				points[2].X = (int)(mBorderRegion.right - 2);
				points[2].Y = (int)(mBorderRegion.top + 2);
				gr.DrawLines(borderPen, points);
				borderPen.Dispose();
			}
		}

		// Calculates time scaling of X Axis
		private int CalculateXDataAxisScaling(out float axisValueMin, out float visibleValueMin, out float displayScaling, out float axisValueDivisionIncrement, BasicRegion graphRegion, float axisCharWidth)
		{
			// Returns the number of divisions to draw. The out parameters give the rounded first
			// division value, the visible start value, data units per pixel and the data step
			// between divisions.
			long	maxW;					// Max number of division holders
			long	minDivisionWidth;
			float	axisTimeExtent;
			float	visibleExtent;
			float	visibleTimeMaxValue, axisMaxValue;
			float	axisScaling;
			int	divisions;
			float	displayExtent;
			int	yi;
			int	adjustedDivisions;

			// Keeps divisions at least ten characters apart: a 400 pixel plot with an 8 pixel
			// charWidth gives minDivisionWidth 80 and at most 5 division slots in maxW.
			minDivisionWidth = (long)(10 * axisCharWidth);
			maxW = (graphRegion.right - graphRegion.left) / minDivisionWidth;

			// Maps sample indices to x data values linearly: with data from 0 to 1000 over 100
			// samples each index is worth 10, so visible indices 20 and 70 give 200 and 700.
			axisValueMin = (mGraphData[mGraphDrawOrder[0]].graphData.xDataMaxValue - mGraphData[mGraphDrawOrder[0]].graphData.xDataMinValue) / mGraphData[mGraphDrawOrder[0]].graphData.dataInfo.length;
			axisValueMin = axisValueMin * mGraphSize.visibleTimeMin;
			axisValueMin = axisValueMin + mGraphData[mGraphDrawOrder[0]].graphData.xDataMinValue;

			axisMaxValue = (mGraphData[mGraphDrawOrder[0]].graphData.xDataMaxValue - mGraphData[mGraphDrawOrder[0]].graphData.xDataMinValue) / mGraphData[mGraphDrawOrder[0]].graphData.dataInfo.length;
			axisMaxValue = axisMaxValue * mGraphSize.visibleTimeMax;
			axisMaxValue = axisMaxValue + mGraphData[mGraphDrawOrder[0]].graphData.xDataMinValue;

			visibleValueMin = axisValueMin;
			visibleTimeMaxValue = axisMaxValue;

			// A zero-width window is widened by one unit, so the scaling loop below starts from a
			// nonzero extent and can finish.
			if(axisMaxValue == axisValueMin)
				axisMaxValue++;

			axisTimeExtent = axisMaxValue - axisValueMin;
			if(axisTimeExtent < 0)
				axisTimeExtent *= -1;

			// Normalises the extent into 100 to 1000 by powers of ten and keeps the factor in
			// axisScaling: 2.5 becomes 250 with axisScaling 100, and 5000 becomes 500 with
			// axisScaling 0.1.
			axisScaling = 1;
			while(axisTimeExtent < 100)
			{
				axisTimeExtent *= 10;
				axisScaling *= 10;
			}
			while(axisTimeExtent > 1000)
			{
				axisTimeExtent /= 10;
				axisScaling /= 10;
			}

			// Assumes at least one division slot when the plot is narrower than one minimum
			// division, so the division below never divides by zero.
			if(maxW == 0)
				maxW = 1;

			// 1. Calc and round divisions per axis
			divisions = (int)(axisTimeExtent / maxW);
			// For the 200 to 700 window with maxW 5 this gives 500 / 5 + 2 = 102 normalised units
			// per division before rounding.
			divisions += 2;

			// The step is rounded up to the next power of GRAPH_INITIAL_GRAPH_COUNT, starting from
			// 1.
			int i = 1;
			while(divisions > i)
				i *= GRAPH_INITIAL_GRAPH_COUNT;
			divisions = i;

			adjustedDivisions = (int)(axisTimeExtent / divisions);

			// If five times (or else twice) the resulting number of divisions would still be below
			// maxW, the step is divided by 5 (or 2) to give a finer grid.
			if(((adjustedDivisions * 5) < maxW) && (divisions > 1))
				divisions /= 5;
			else if(((adjustedDivisions * 2) < maxW) && (divisions > 1))
				divisions /= 2;

			// The extent is cast to short here, so its fractional part is dropped before it is
			// divided into the final count.
			adjustedDivisions = (short)axisTimeExtent / divisions;

			// Turns the step back from normalised units into data units by dividing out
			// axisScaling.
			axisValueDivisionIncrement = divisions / axisScaling;

			// 2. Calculate x% divisions
			// Round working figures
			axisValueMin = axisValueMin * axisScaling;
			yi = (int)axisValueMin;

			axisValueMin = yi;
			axisValueMin = axisValueMin / axisScaling;

			// Calculate visible data limits
			displayExtent = graphRegion.right - graphRegion.left;
			visibleExtent = visibleTimeMaxValue - visibleValueMin;
			displayScaling = visibleExtent / displayExtent;

			return (adjustedDivisions);
		}

		// Draw background and divisions
		private void DrawGraphBackground(Graphics gr, BasicRegion redrawRegion, Brush gradientBackgroundBrush)
		{
			int	i;
			float	xPixel;
			float	yPixel;
			int	maxRows;
			float	pixelsPerVerticalDisplayDivision;
			BasicRegion tmp;
			Point[]	lines = new Point[2];
			int divisionCount;

			// The default vertical grid count is the visible sample span divided by the span per
			// division; a data x axis replaces it further down.
			divisionCount = (short)((mGraphSize.visibleTimeMax - mGraphSize.visibleTimeMin) / mXTimePerDisplayDivision);

			// Adjust real region for data holding
			BasicRegion dataRegion = new BasicRegion(redrawRegion);
			// The data area runs from the real graph left to one pixel inside the control's right
			// edge and is moved in by the 3D offsets on the left and bottom; drawing is clipped to
			// its overlap with the dirty region.
			dataRegion.right = mTotalRegion.right - 1;
			dataRegion.left = mRealGraphRegion.left;
			dataRegion.bottom = mRealGraphRegion.bottom;
			dataRegion.top = mRealGraphRegion.top;
			dataRegion.left += (int)mGraphWidth3d;
			dataRegion.bottom -= (int)mGraphHeight3d;

			tmp = new BasicRegion();
			if(redrawRegion.Overlap(dataRegion, ref tmp) == true)
			{
				// Setup graph clip region
				gr.SetClip(tmp.ToRectangle());

				// Uses the same spacing and row count as the y axis ticks, so horizontal grid
				// lines line up with them.
				pixelsPerVerticalDisplayDivision = mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yAxisIncrement * mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yPixelScalingFactor;
				maxRows = (short)((mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yVisibleMax - mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yAxisMinDivision) / mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yAxisIncrement);
				maxRows++;

				// Fill exterior "3d" region
				BasicRegion fillRegion = new BasicRegion(mTotalRegion);
				// Fills the plot rectangle shifted right and up by the 3D offsets and one pixel
				// taller at the bottom; only pixels inside the clip change.
				fillRegion.left = (int)(mGraphRegion.left + mGraphWidth3d);
				fillRegion.right = (int)(mGraphRegion.right + mGraphWidth3d);
				fillRegion.bottom = (int)(mGraphRegion.bottom - mGraphHeight3d);
				fillRegion.bottom++;
				fillRegion.top = (int)(mGraphRegion.top - mGraphHeight3d);
				gr.FillRectangle(gradientBackgroundBrush, fillRegion.left, fillRegion.top, fillRegion.right - fillRegion.left, fillRegion.bottom - fillRegion.top);

				// Highlight data highlighting
				if(mGraphFlags.highlightHighlightData == true)
				{
					// Highlights are painted after the background fill and before the grid, so the
					// dashed lines stay on top of them.
					DrawGraphBackgroundHighlights(gr, tmp);
				}

				if((mGraphWidth3d > 0) && (mGraphHeight3d > 0))
				{
					Pen axisPen;

					// Draw "3d" region edges
					axisPen = new Pen(Color.Black);

					// Draws the box's far edges: one along the real graph top from the wall's top
					// corner to the right edge, and one down the right edge to a quarter line
					// below the shifted plot bottom.
					gr.DrawLine(axisPen, mGraphRegion.left + (int)mGraphWidth3d - (mAxisFont.charWidth / 2), mRealGraphRegion.top, mRealGraphRegion.right, mRealGraphRegion.top);
					gr.DrawLine(axisPen, mRealGraphRegion.right, mRealGraphRegion.top, mRealGraphRegion.right, mGraphRegion.bottom - (int)mGraphHeight3d + (mAxisFont.charHeight / 4));

					axisPen.Dispose();
				}

				if(mGraphFlags.displayGrid == true)
				{
					Pen gridPen = new Pen(mGraphColours.gridColor);
					gridPen.DashStyle = DashStyle.Dash;

					float[] pattern = { 2, 2 };
					gridPen.DashPattern = pattern;

					// Display y axis divisions
					if(mGraphFlags.displayYaxisDivisions == true)
					{
						// Grid rows start at the first division, raised by the 3D height so they
						// fall on the back plane.
						yPixel = mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.y0PixelOffset - (mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yAxisMinDivision * mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yPixelScalingFactor);
						yPixel -= mGraphHeight3d;

						// Lines span the shifted plot width and are clamped to the clip rectangle,
						// so only the dirty part is stroked.
						int x1 = (int)(mGraphRegion.left + mGraphWidth3d);
						int x2 = (int)(mGraphRegion.right + mGraphWidth3d);
						x2--;

						if(x1 < tmp.left)
							x1 = tmp.left;
						if(x2 > tmp.right)
							x2 = tmp.right;

						for(i = 0; i < maxRows; i++)
						{
							// A row that lies exactly on the plot bottom is skipped, so no dashed
							// line is drawn over that edge.
							if(yPixel != mGraphRegion.bottom)
							{
								lines[0].X = x1;
								lines[0].Y = (int)yPixel;
								lines[1].X = x2;
								lines[1].Y = (int)yPixel;

								gr.DrawLine(gridPen, lines[0], lines[1]);
							}
							yPixel -= pixelsPerVerticalDisplayDivision;
						}
					}

					// Display x axis divisions
					if(mGraphXAxisType == GraphAxisType.DataAxis)
					{
						float	axisValueMin;
						float	visibleValueMin;
						float	displayScaling;
						float	axisValueDivisionIncrement;

						divisionCount = CalculateXDataAxisScaling(out axisValueMin, out visibleValueMin, out displayScaling, out axisValueDivisionIncrement, mGraphRegion, mAxisFont.charWidth);

						// The first vertical line sits at the rounded first division: its data
						// offset from the visible start (zero or negative) divided by units per
						// pixel, then shifted by the plot left and the 3D width. With start 200,
						// first division 200 and 1.25 units per pixel it falls on the plot's left
						// edge.
						xPixel = (axisValueMin - visibleValueMin) / displayScaling;
						xPixel += mGraphRegion.left;
						xPixel += mGraphWidth3d;

						for(i = 0; i <= divisionCount; i++)
						{
							// A line is drawn only strictly inside the shifted plot horizontally
							// and within the clip, with one pixel of slack on the clip's right.
							if(((int)xPixel < mGraphRegion.right + mGraphWidth3d) && (xPixel > mGraphRegion.left + mGraphWidth3d) && (xPixel >= tmp.left) && (xPixel <= tmp.right + 1))
							{
								lines[0].X = (int)xPixel;
								lines[0].Y = (int)(mGraphRegion.bottom - mGraphHeight3d);

								lines[1].X = (int)xPixel;
								lines[1].Y = (int)(mGraphRegion.top - mGraphHeight3d);

								gr.DrawLine(gridPen, lines[0], lines[1]);
							}
							// Each later position is worked out from the division index instead of
							// being added up, so float rounding does not build up across lines.
							xPixel = axisValueMin - visibleValueMin + ((i + 1) * axisValueDivisionIncrement);
							xPixel = xPixel / displayScaling;
							xPixel += mGraphRegion.left;
							xPixel += mGraphWidth3d;
						}
					}
					else
					{
						// On this axis the lines start at the plot left and advance by a fixed
						// pixel spacing; the line on the left edge itself fails the strict
						// greater-than test.
						xPixel = mGraphRegion.left;
						xPixel += mGraphWidth3d;

						for(i = 0; i <= divisionCount; i++)
						{
							if(((int)xPixel < mGraphRegion.right + mGraphWidth3d) && (xPixel > mGraphRegion.left + mGraphWidth3d) && (xPixel >= tmp.left) && (xPixel <= tmp.right + 1))
							{
								lines[0].X = (int)xPixel;
								lines[0].Y = (int)(mGraphRegion.bottom - mGraphHeight3d);

								lines[1].X = (int)xPixel;
								lines[1].Y = (int)(mGraphRegion.top - mGraphHeight3d);

								gr.DrawLine(gridPen, lines[0], lines[1]);
							}
							xPixel += (float)mXPixelsPerDisplayDivision;
						}
					}
					gridPen.Dispose();
				}

				// ResetClip removes clipping entirely rather than going back to an earlier region,
				// so later drawing is unclipped.
				gr.ResetClip();
			}
		}

		private void DrawGraphBackgroundHighlights(Graphics gr, BasicRegion graphRedrawRegion)
		{
			int i;
			int graphNum;
			long startTime, endTime;
			BasicRegion highlightRegion;
			long totalTimeExtent;
			double pixelsPerTimeTick;

			highlightRegion = new BasicRegion();
			highlightRegion.Copy(graphRedrawRegion);

			totalTimeExtent = mGraphSize.visibleTimeMax - mGraphSize.visibleTimeMin;

			// Converts sample ticks to pixels over the plot width: a 500 pixel plot showing ticks
			// 1000 to 2000 gives 0.5 pixels per tick.
			pixelsPerTimeTick = (double)(mGraphRegion.right - mGraphRegion.left) / (double)totalTimeExtent;

			// Sixteen highlight lists are scanned, all from the first graph in the draw order
			// because graphNum stays 0; a null list is skipped.
			for(i = 0; i < 16; i++)
			{
				// Draw graph highlight striping
				graphNum = 0;

				if(mGraphData[mGraphDrawOrder[graphNum]].highlightData[i] != null)
				{
					double xPixelPosition;
					for(int index = 0; index < mGraphData[mGraphDrawOrder[graphNum]].highlightData[i].Count; index++)
					{
						HighlightDataStruct highlight = mGraphData[mGraphDrawOrder[graphNum]].highlightData[i][index];

						startTime = highlight.startTime;
						endTime = highlight.endTime;

						// Together the four tests accept any highlight that touches the visible
						// window: one spanning its start, one spanning its end, one covering all
						// of it, or one lying inside it.
						if((startTime <= mGraphSize.visibleTimeMin && endTime >= mGraphSize.visibleTimeMin) || (startTime <= mGraphSize.visibleTimeMax && endTime >= mGraphSize.visibleTimeMax) || (startTime <= mGraphSize.visibleTimeMin && endTime >= mGraphSize.visibleTimeMax) || (startTime >= mGraphSize.visibleTimeMin && endTime <= mGraphSize.visibleTimeMax))
						{
							// Clamps the highlight to the window: 1500 to 2500 in a 1000 to 2000
							// window becomes 1500 to 2000, which gives pixel offsets 250 and 500.
							if(startTime < mGraphSize.visibleTimeMin)
								startTime = mGraphSize.visibleTimeMin;
							if(endTime > mGraphSize.visibleTimeMax)
								endTime = mGraphSize.visibleTimeMax;

							// Valid highlight, draw it
							xPixelPosition = (double)(startTime - mGraphSize.visibleTimeMin) * pixelsPerTimeTick;
							// highlightRegion keeps the top and bottom copied from the redraw
							// region at the start; only its left and right are set for each
							// highlight.
							highlightRegion.left = mGraphRegion.left + (int)xPixelPosition;

							xPixelPosition = (double)(endTime - mGraphSize.visibleTimeMin) * pixelsPerTimeTick;
							highlightRegion.right = mGraphRegion.left + (int)xPixelPosition;

							// Adjust for 3d
							highlightRegion.left += (int)mGraphWidth3d;
							highlightRegion.right += (int)mGraphWidth3d;

							// Clip to the redraw region
							if(highlightRegion.left < graphRedrawRegion.left)
								highlightRegion.left = graphRedrawRegion.left;
							if(highlightRegion.right > graphRedrawRegion.right)
								highlightRegion.right = graphRedrawRegion.right;

							// Don't try and display if highlight of width zero
							if(highlightRegion.left < highlightRegion.right)
								DrawDataHighlightingRegion(gr, i, highlightRegion);
						}
					}
				}
			}
		}

		// Draws a single data highlighting region
		private void DrawDataHighlightingRegion(System.Drawing.Graphics gr, int highlightListNumber, basicRegion.BasicRegion highlightRegion)
		{
			Brush fillBrush = new SolidBrush(Color.FromArgb(15, 0, 0, 0));	// 15/255 = 6% -> slightly dark

			// Each call lays down another translucent layer, so where highlights from several
			// lists overlap the area grows darker.
			gr.FillRectangle(fillBrush, highlightRegion.left, highlightRegion.top, highlightRegion.right - highlightRegion.left, highlightRegion.bottom - highlightRegion.top);

			fillBrush.Dispose();
		}
	}
}
