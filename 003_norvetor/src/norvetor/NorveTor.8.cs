/*
 * Draws one data series of the graph control and its level lines with GDI+. DrawGraphLine turns
 * the visible time window and a redraw time window into a range of sample indices and a starting x
 * pixel. DoDrawGraphLine splits that range into runs of displayable samples. DrawGraphLineSection
 * then chooses a renderer from the line type, the axis type and the sample density. The "Complete"
 * renderers build Point arrays in chunks of mMaxPolygonDrawSize and hand them to DrawPolygonEX.
 * mGraphSize, mGraphRegion and mGraphFlags.display3DGraph are shared throughout, and
 * graphLinesDrawn picks the 3D layer offset from GetGraphRegion.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using basicRegion;

namespace norvetor
{
	public partial class NorveTor : System.Windows.Forms.Control
	{
		/// <summary>
		/// Handles one series whose slot in mGraphData is set. graphLinesDrawn is incremented
		/// whenever the series has data blocks, even if no sample falls in the visible window, so
		/// later series keep their 3D layer position.
		/// </summary>
		private void DrawGraphLine(Graphics gr, int graphDataIndex, int graphLineCount, ref int graphLinesDrawn, long redrawStartTime, long redrawEndTime)
		{
			if (mGraphData[graphDataIndex] != null)
			{
				double mXPoint;
				NorveTorData.GraphDataStruct graphDataPointer = mGraphData[graphDataIndex].graphData;
				if (graphDataPointer.dataBlocks != null && graphDataPointer.dataBlocks.Length != 0)
				{
					long startTimeUTCTicks = graphDataPointer.dataInfo.startTimeUTCTicks;
					long sampleTimeTicks = graphDataPointer.dataInfo.sampleTimeTicks;
					long length = graphDataPointer.dataInfo.length;
					// The series must overlap the visible window and hold at least two samples;
					// otherwise only the layer counter advances.
					if (graphDataPointer.dataInfo.graphEndTimeUTCTicks > this.mGraphSize.visibleTimeMin && startTimeUTCTicks < this.mGraphSize.visibleTimeMax && length > 1L)
					{
						long firstPointIndex = 0L;
						if (this.mGraphSize.visibleTimeMin > startTimeUTCTicks)
						{
							// Integer division floors the index. Example: visibleTimeMin - start =
							// 1050 ticks and sampleTimeTicks = 100 gives index 10.
							firstPointIndex = (this.mGraphSize.visibleTimeMin - startTimeUTCTicks) / sampleTimeTicks;
						}
						if (firstPointIndex > 0L)
						{
							// Steps back one sample so the segment entering from the left edge is
							// drawn. In the example the index becomes 9.
							firstPointIndex -= 1L;
						}
						// Counts samples from the first chosen sample to the right edge, plus two
						// for the segment leaving the right edge. Example: first sample at tick
						// 900 and visibleTimeMax 2000 give (2000 - 900) / 100 = 11, plus 2 = 13,
						// then clamped to the series length.
						long pointsToDisplay = (this.mGraphSize.visibleTimeMax - (firstPointIndex * sampleTimeTicks + startTimeUTCTicks)) / sampleTimeTicks;
						pointsToDisplay += 2L;
						if (firstPointIndex + pointsToDisplay > length)
						{
							pointsToDisplay = length - firstPointIndex;
						}
						long firstPointTime = startTimeUTCTicks + firstPointIndex * sampleTimeTicks;
						long visibleTimeSpan = this.mGraphSize.visibleTimeMax - this.mGraphSize.visibleTimeMin;
						double pixelsPerTick = (double)(this.mGraphRegion.right - this.mGraphRegion.left) / (double)visibleTimeSpan;
						long timeOffset = firstPointTime - this.mGraphSize.visibleTimeMin;
						double xPointIncrement = (double)sampleTimeTicks * pixelsPerTick;
						// mXPoint is measured from the region's left edge and is negative when the
						// first sample lies left of the window, for example timeOffset = 900 -
						// 1050 = -150 ticks.
						mXPoint = (double)timeOffset * pixelsPerTick;
						// Widens the redraw window by one sample on the left so the segment that
						// reaches into it is also repainted.
						redrawStartTime -= sampleTimeTicks;
						if (redrawStartTime > firstPointTime)
						{
							// Whole samples lying before the redraw start are skipped, and both
							// the index and the x position advance by that many samples.
							long skippedPoints = redrawStartTime - firstPointTime;
							skippedPoints /= sampleTimeTicks;
							firstPointTime += skippedPoints * sampleTimeTicks;
							mXPoint += (double)skippedPoints * xPointIncrement;
							// Below 0.25 pixels per sample, more than four samples share a pixel.
							// sampleTimeTicks / xPointIncrement equals the ticks in one pixel, so
							// the redraw end grows by one pixel's worth of time.
							if (xPointIncrement < 0.25)
							{
								redrawEndTime += (long)((double)sampleTimeTicks / xPointIncrement);
								int wholeXPoint = (int)mXPoint;
								// Counts the samples between the start of the current pixel column
								// and mXPoint. Example: mXPoint 37.35 and increment 0.1 give 3
								// samples.
								long subPixelPoints = (long)((mXPoint - (double)wholeXPoint) / xPointIncrement);
								// The index is moved back to the first sample of the column only
								// when enough samples were skipped to allow it.
								if (subPixelPoints >= skippedPoints)
								{
									firstPointTime -= (long)(subPixelPoints * sampleTimeTicks);
									skippedPoints -= subPixelPoints;
								}
							}
							pointsToDisplay -= skippedPoints;
							firstPointIndex += skippedPoints;
						}
						// Limits the count to the samples up to the redraw end plus two, so only
						// the damaged span is drawn.
						long redrawPoints = redrawEndTime - firstPointTime;
						redrawPoints /= sampleTimeTicks;
						redrawPoints += 2L;
						if (pointsToDisplay > redrawPoints)
						{
							pointsToDisplay = redrawPoints;
						}
						long pointsToDraw = pointsToDisplay;
						if (firstPointIndex >= 0L)
						{
							this.DoDrawGraphLine(gr, graphDataIndex, graphLineCount, graphLinesDrawn, graphDataPointer, firstPointIndex, pointsToDraw, mXPoint, xPointIncrement);
						}
					}
					graphLinesDrawn++;
				}
			}
		}

		/// <summary>
		/// Points-type series are drawn as one section over the whole range. For other types the
		/// loop collects runs of samples for which PointDisplayable is true, draws each run when a
		/// non-displayable sample ends it, then jumps to the first point of the next block found by
		/// GetFirstBlockPointIndexFromIndex. The section x start is offset from xPoint by whole
		/// samples; for example, sectionStart 105 with startPointIndex 100 and increment 2 gives
		/// xPoint + 10.
		/// </summary>
		private void DoDrawGraphLine(Graphics gr, int graphDataIndex, int graphLineCount, int graphLinesDrawn, NorveTorData.GraphDataStruct graphDataPointer, long startPointIndex, long pointsToDisplay, double xPoint, double xPointIncrement)
		{
			long sectionStart = -1L;
			long sectionEnd = -1L;
			NorveTorData lineData = this.mGraphData[graphDataIndex];
			if (graphDataPointer.graphLineType == NorveTorData.GraphLineType.Points)
			{
				sectionStart = startPointIndex;
				sectionEnd = startPointIndex + pointsToDisplay - 1L;
			}
			else
			{
				long blockIndex = 0L;
				// A negative result leaves sectionStart at -1, so nothing is drawn for non-Points
				// series.
				long firstBlockPointIndex = lineData.GetFirstBlockPointIndexFromIndex(startPointIndex, ref blockIndex);
				if (firstBlockPointIndex >= 0L)
				{
					long i = firstBlockPointIndex;
					while (i < startPointIndex + pointsToDisplay)
					{
						if (lineData.PointDisplayable(i, blockIndex))
						{
							if (sectionStart == -1L)
							{
								sectionStart = i;
							}
							sectionEnd = i;
						}
						else if (sectionStart >= 0L && sectionEnd >= sectionStart)
						{
							this.DrawGraphLineSection(gr, graphDataIndex, graphLineCount, graphLinesDrawn, graphDataPointer, sectionStart, sectionEnd - sectionStart + 1L, blockIndex, xPoint + xPointIncrement * (double)(sectionStart - startPointIndex), xPointIncrement);
							sectionStart = -1L;
							sectionEnd = -1L;
							// i is set one before the next block's first point because of the i +=
							// 1 at the end of the loop. A result of -1 or less ends the walk by
							// moving i to the end of the range.
							long nextBlockPointIndex = lineData.GetFirstBlockPointIndexFromIndex(i, ref blockIndex);
							i = nextBlockPointIndex - 1L;
							if (i == -1L)
							{
								i = startPointIndex + pointsToDisplay;
							}
							else if (i < -1L)
							{
								i = startPointIndex + pointsToDisplay;
							}
						}
						// A non-displayable sample with no run open only advances i by one.
						i += 1L;
					}
				}
			}
			// Draws the run still open when the loop ends, or the whole Points range, with block
			// index 0.
			if (sectionStart >= 0L && sectionEnd >= sectionStart)
			{
				long finalBlockIndex = 0L;
				this.DrawGraphLineSection(gr, graphDataIndex, graphLineCount, graphLinesDrawn, graphDataPointer, sectionStart, sectionEnd - sectionStart + 1L, finalBlockIndex, xPoint + xPointIncrement * (double)(sectionStart - startPointIndex), xPointIncrement);
			}
		}

		/// <summary>
		/// A negative startPointIndex draws nothing. Below 0.25 pixels per sample the dense
		/// "Optimised" renderers are used; otherwise the "Complete" renderers are used. Cases
		/// ending in break draw nothing: Points on a DataAxis x-axis in both branches, and Line or
		/// unlisted types on a DataAxis in the sparse branch. 3D ribbons go to Draw3DRibbonGraph in
		/// both branches.
		/// </summary>
		private void DrawGraphLineSection(Graphics gr, int graphDataIndex, int graphLineCount, int graphLinesDrawn, NorveTorData.GraphDataStruct graphDataPointer, long startPointIndex, long pointsToDisplay, long blockIndex, double xPoint, double xPointIncrement)
		{
			if (startPointIndex >= 0L)
			{
				if (xPointIncrement < 0.25)
				{
					switch (graphDataPointer.graphLineType)
					{
						case NorveTorData.GraphLineType.Ribbon:
							if (this.mGraphFlags.display3DGraph)
							{
								this.Draw3DRibbonGraph(gr, graphDataIndex, true, graphLineCount, graphLinesDrawn, graphDataPointer, startPointIndex, pointsToDisplay, xPoint, xPointIncrement);
								return;
							}
							this.DrawOptimisedGraphLine(gr, false, graphDataIndex, graphLineCount, graphLinesDrawn, graphDataPointer, startPointIndex, pointsToDisplay, xPoint, xPointIncrement);
							return;
							
						case NorveTorData.GraphLineType.LineFilled:
						case NorveTorData.GraphLineType.StepLineFilled:
							this.DrawOptimisedGraphLine(gr, true, graphDataIndex, graphLineCount, graphLinesDrawn, graphDataPointer, startPointIndex, pointsToDisplay, xPoint, xPointIncrement);
							return;
						case NorveTorData.GraphLineType.Bar:
							this.DrawOptimisedBarGraph(gr, false, graphDataIndex, graphLineCount, graphLinesDrawn, graphDataPointer, startPointIndex, pointsToDisplay, blockIndex, xPoint, xPointIncrement);
							return;
						case NorveTorData.GraphLineType.BarSpaced:
							this.DrawOptimisedBarGraph(gr, true, graphDataIndex, graphLineCount, graphLinesDrawn, graphDataPointer, startPointIndex, pointsToDisplay, blockIndex, xPoint, xPointIncrement);
							return;
						case NorveTorData.GraphLineType.Points:
							if (this.mGraphXAxisType != NorveTor.GraphAxisType.DataAxis)
							{
								this.DrawCompleteGraphPoints(gr, graphDataIndex, graphLineCount, graphLinesDrawn, graphDataPointer, startPointIndex, pointsToDisplay, xPoint, xPointIncrement);
								return;
							}
							break;
						case NorveTorData.GraphLineType.Line:
						default:
							// Both branches call the same renderer with the same arguments, so on
							// the dense path a Line is drawn the same way for every axis type.
							if (this.mGraphXAxisType == NorveTor.GraphAxisType.DataAxis)
							{
								this.DrawOptimisedGraphLine(gr, false, graphDataIndex, graphLineCount, graphLinesDrawn, graphDataPointer, startPointIndex, pointsToDisplay, xPoint, xPointIncrement);
								return;
							}
							this.DrawOptimisedGraphLine(gr, false, graphDataIndex, graphLineCount, graphLinesDrawn, graphDataPointer, startPointIndex, pointsToDisplay, xPoint, xPointIncrement);
							return;
					}
				}
				else
				{
					switch (graphDataPointer.graphLineType)
					{
						case NorveTorData.GraphLineType.Line:
							if (this.mGraphXAxisType != NorveTor.GraphAxisType.DataAxis)
							{
								this.DrawCompleteGraphLine(gr, false, graphDataIndex, graphLineCount, graphLinesDrawn, graphDataPointer, startPointIndex, pointsToDisplay, xPoint, xPointIncrement);
								return;
							}
							break;
						case NorveTorData.GraphLineType.Ribbon:
							if (this.mGraphFlags.display3DGraph)
							{
								this.Draw3DRibbonGraph(gr, graphDataIndex, true, graphLineCount, graphLinesDrawn, graphDataPointer, startPointIndex, pointsToDisplay, xPoint, xPointIncrement);
								return;
							}
							this.DrawCompleteGraphLine(gr, false, graphDataIndex, graphLineCount, graphLinesDrawn, graphDataPointer, startPointIndex, pointsToDisplay, xPoint, xPointIncrement);
							return;
						case NorveTorData.GraphLineType.LineFilled:
						case NorveTorData.GraphLineType.StepLineFilled:
							this.DrawCompleteGraphLine(gr, true, graphDataIndex, graphLineCount, graphLinesDrawn, graphDataPointer, startPointIndex, pointsToDisplay, xPoint, xPointIncrement);
							return;
						case NorveTorData.GraphLineType.Bar:
							this.DrawCompleteBarGraph(gr, false, graphDataIndex, graphLineCount, graphLinesDrawn, graphDataPointer, startPointIndex, pointsToDisplay, xPoint, xPointIncrement);
							return;
						case NorveTorData.GraphLineType.BarSpaced:
							this.DrawCompleteBarGraph(gr, true, graphDataIndex, graphLineCount, graphLinesDrawn, graphDataPointer, startPointIndex, pointsToDisplay, xPoint, xPointIncrement);
							return;
						case NorveTorData.GraphLineType.Points:
							if (this.mGraphXAxisType != NorveTor.GraphAxisType.DataAxis)
							{
								this.DrawCompleteGraphPoints(gr, graphDataIndex, graphLineCount, graphLinesDrawn, graphDataPointer, startPointIndex, pointsToDisplay, xPoint, xPointIncrement);
								return;
							}
							break;
						default:
							if (this.mGraphXAxisType != NorveTor.GraphAxisType.DataAxis)
							{
								this.DrawCompleteGraphLine(gr, false, graphDataIndex, graphLineCount, graphLinesDrawn, graphDataPointer, startPointIndex, pointsToDisplay, xPoint, xPointIncrement);
								return;
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// Moves each colour channel toward 255 by (255 - channel) / shade, using integer division,
		/// and keeps alpha. Example: R = 55 and shade 4 give 55 + 50 = 105; shade 1 gives white. A
		/// shade of 0 throws DivideByZeroException.
		/// </summary>
		private Color GetColourShade(Color lineColour, short shade)
		{
			short red = lineColour.R;
			short green = lineColour.G;
			short blue = lineColour.B;
			byte alpha = lineColour.A;
			red += (short)((int)(255 - red) / (int)shade);
			green += (short)((int)(255 - green) / (int)shade);
			blue += (short)((int)(255 - blue) / (int)shade);
			if (red > 255)
			{
				red = 255;
			}
			if (blue > 255)
			{
				blue = 255;
			}
			if (green > 255)
			{
				green = 255;
			}
			return Color.FromArgb((int)alpha, (int)red, (int)green, (int)blue);
		}

		/// <summary>
		/// Pads every array slot from numPoints onward with the last used point, so drawing the
		/// whole array adds only zero-length segments. The array can therefore be reused across
		/// chunks of different sizes. An outline uses the given width and dash style, while a fill
		/// uses the line colour with fillTransparancy as alpha and ignores style, width,
		/// backgroundColour and drawFillOutline.
		/// </summary>
		private void DrawPolygonEX(Graphics gr, int numPoints, Point[] points, DashStyle style, Color lineColour, Color backgroundColour, bool fill, int width, bool drawFillOutline)
		{
			int index = numPoints;
			while (index < points.Length)
			{
				// With numPoints 0 the tail is left as it is.
				if (numPoints > 0)
				{
					points[index].X = points[numPoints - 1].X;
					points[index].Y = points[numPoints - 1].Y;
				}
				index++;
			}
			if (!fill)
			{
				Pen pen = new Pen(lineColour, (float)width);
				switch (style)
				{
					// GDI+ dash patterns are in units of pen width, so Dash becomes 8 on, 2 off
					// and Dot becomes 2 on, 2 off.
					case DashStyle.Dash:
						pen.DashStyle = DashStyle.Custom;
						pen.DashPattern = new float[]
						{
							8f,
							2f
						};
						break;
					case DashStyle.Dot:
						pen.DashStyle = DashStyle.Custom;
						pen.DashPattern = new float[]
						{
							2f,
							2f
						};
						break;
					default:
						pen.DashStyle = style;
						break;
				}
				gr.DrawLines(pen, points);
				pen.Dispose();
				return;
			}
			Brush brush = new SolidBrush(Color.FromArgb((int)this.mGraphColours.fillTransparancy, (int)lineColour.R, (int)lineColour.G, (int)lineColour.B));
			gr.FillPolygon(brush, points);
			brush.Dispose();
		}

		/// <summary>
		/// Replaces the colour's own alpha with fillTransparancy before filling the region's
		/// bounding rectangle.
		/// </summary>
		private void FillRegion(Graphics gr, BasicRegion region, Color color)
		{
			Brush brush = new SolidBrush(Color.FromArgb((int)this.mGraphColours.fillTransparancy, (int)color.R, (int)color.G, (int)color.B));
			gr.FillRectangle(brush, region.left, region.top, region.Width(), region.Height());
			brush.Dispose();
		}

		private void FillPolygon(Graphics gr, Point[] points, Color color)
		{
			Brush brush = new SolidBrush(Color.FromArgb((int)this.mGraphColours.fillTransparancy, (int)color.R, (int)color.G, (int)color.B));
			gr.FillPolygon(brush, points);
			brush.Dispose();
		}

		/// <summary>
		/// Pads slots from polyPointCount onward with the last used point before drawing the whole
		/// array. If slots remain, polyPointCount must be at least 1, or index -1 is read.
		/// </summary>
		private void DrawLines(Graphics gr, Pen pen, Point[] points, int polyPointCount)
		{
			int index = polyPointCount;
			while (index < points.Length)
			{
				points[index].X = points[polyPointCount - 1].X;
				points[index].Y = points[polyPointCount - 1].Y;
				index++;
			}
			gr.DrawLines(pen, points);
		}

		/// <summary>
		/// Uses the same padding as DrawLines, so the same polyPointCount rule applies; the closed
		/// outline returns to the first point.
		/// </summary>
		private void DrawPolygon(Graphics gr, Pen pen, Point[] points, int polyPointCount)
		{
			int index = polyPointCount;
			while (index < points.Length)
			{
				points[index].X = points[polyPointCount - 1].X;
				points[index].Y = points[polyPointCount - 1].Y;
				index++;
			}
			gr.DrawPolygon(pen, points);
		}

		/// <summary>
		/// Uses the same padding rule as DrawLines before filling with the caller's brush.
		/// </summary>
		private void FillPolygon(Graphics gr, Brush brush, Point[] points, int polyPointCount)
		{
			int index = polyPointCount;
			while (index < points.Length)
			{
				points[index].X = points[polyPointCount - 1].X;
				points[index].Y = points[polyPointCount - 1].Y;
				index++;
			}
			gr.FillPolygon(brush, points);
		}

		/// <summary>
		/// In 3D mode each series gets a layer offset. Layer depth and width are the total 3D
		/// extents divided by the line count, with a minimum of 3 pixels, and each layer is shifted
		/// up and right by the number of series still to be drawn after it. Example: mGraphHeight3d
		/// 30 and three lines give depth 10, so the first series drawn rises 20 pixels and the last
		/// rises 0. In 2D both offsets are 0.
		/// </summary>
		private void GetGraphRegion(int graphLineCount, int graphLinesDrawn, out long graphRegionBottom, out long graphRegionTop, out long graphRegionLeft, out long graphRegionRight, out float width3D, out float depth3D)
		{
			width3D = 0F;
			depth3D = 0F;
			if (this.mGraphFlags.display3DGraph)
			{
				width3D = this.mGraphWidth3d;
				depth3D = this.mGraphHeight3d;
				depth3D /= (float)graphLineCount;
				width3D /= (float)graphLineCount;
				if (depth3D < 3f)
				{
					depth3D = 3f;
				}
				if (width3D < 3f)
				{
					width3D = 3f;
				}
			}
			// Bottom and left come from mRealGraphRegion, while top and right come from
			// mGraphRegion.
			graphRegionBottom = this.mRealGraphRegion.bottom;
			graphRegionTop = this.mGraphRegion.top;
			graphRegionLeft = this.mRealGraphRegion.left;
			graphRegionRight = this.mGraphRegion.right;
			graphRegionBottom -= (long)(((float)(graphLineCount - graphLinesDrawn - 1) * depth3D));
			graphRegionTop -= (long)(((float)(graphLineCount - graphLinesDrawn - 1) * depth3D));
			graphRegionLeft += (long)(((float)(graphLineCount - graphLinesDrawn - 1) * width3D));
			graphRegionRight += (long)(((float)(graphLineCount - graphLinesDrawn - 1) * width3D));
		}

		/// <summary>
		/// Returns the pixel row for the value zero, which is the fill baseline. The value is
		/// clamped only at the bottom of the graph region and then raised by this series' 3D layer
		/// offset.
		/// </summary>
		private int GetY0DisplayPixel(NorveTorDisplayStatus lineDataStatusPointer, int graphLineCount, int graphLinesDrawn, float depth3D)
		{
			int yPoint;
			float zeroValue = 0f;
			int zeroPixel = (int)(lineDataStatusPointer.graphYVisible.y0PixelOffset - zeroValue * lineDataStatusPointer.graphYVisible.yPixelScalingFactor);
			yPoint = this.GetYPoint(zeroPixel);
			if (yPoint > this.mGraphRegion.bottom)
			{
				yPoint = this.mGraphRegion.bottom;
			}
			if (this.mGraphFlags.display3DGraph)
			{
				yPoint -= (int)((float)(graphLineCount - graphLinesDrawn - 1) * depth3D);
			}
			return yPoint;
		}

		/// <summary>
		/// Draws a dashed black vertical line at each enabled levelLineX time. The line is skipped
		/// unless its x lies strictly between the region's left and right edges.
		/// </summary>
		private void DrawGraphXLimitLine(Graphics gr, int graphDataIndex)
		{
			long position;
			Point[] linePoints;
			if (this.mGraphData[graphDataIndex] != null)
			{
				NorveTorData.GraphDataStruct graphDataPointer = this.mGraphData[graphDataIndex].graphData;
				NorveTorDisplayStatus displayStatus = this.mGraphData[graphDataIndex].mGraphDataStatus;
				int lineIndex = 0;
				while (lineIndex < graphDataPointer.levelLineX.Length)
				{
					if (graphDataPointer.levelLineX[lineIndex].enable)
					{
						position = (long)((double)displayStatus.graphYVisible.y0PixelOffset - graphDataPointer.levelLineY[lineIndex].value * displayStatus.graphYVisible.yPixelScalingFactor);
						this.GetYPoint(position);
						long visibleTimeSpan = this.mGraphSize.visibleTimeMax - this.mGraphSize.visibleTimeMin;
						double pixelsPerTick = (double)(this.mGraphRegion.right - this.mGraphRegion.left) / (double)visibleTimeSpan;
						position = (long)((double)(graphDataPointer.levelLineX[lineIndex].lineTimeValue - this.mGraphSize.visibleTimeMin) * pixelsPerTick);
						position += (long)this.mGraphRegion.left;
						linePoints = new Point[2];
						linePoints[0].X = (int)position;
						linePoints[0].Y = this.mGraphRegion.bottom;
						linePoints[1].X = linePoints[0].X;
						linePoints[1].Y = this.mGraphRegion.top;
						if (position > (long)this.mGraphRegion.left && position < (long)this.mGraphRegion.right)
						{
							this.DrawPolygonEX(gr, 2, linePoints, DashStyle.Dash, Color.Black, this.mGraphColours.backgroundColor, false, 1, false);
						}
					}
					lineIndex++;
				}
			}
		}

		/// <summary>
		/// For each enabled levelLineY value, draws a horizontal line across the region, then
		/// optionally tints the area above or below it with alpha 15. The tinted area reaches the
		/// 3D top and right extents.
		/// </summary>
		private void DrawGraphYLimitLine(Graphics gr, int graphDataIndex)
		{
			if (this.mGraphData[graphDataIndex] != null)
			{
				NorveTorData.GraphDataStruct graphDataPointer = this.mGraphData[graphDataIndex].graphData;
				if (graphDataPointer.dataBlocks != null)
				{
					NorveTorDisplayStatus displayStatus = this.mGraphData[graphDataIndex].mGraphDataStatus;
					for (int lineIndex = 0; lineIndex < graphDataPointer.levelLineY.Length; lineIndex++)
					{
						if (graphDataPointer.levelLineY[lineIndex].enable)
						{
							long yPixelValue = (long)((double)displayStatus.graphYVisible.y0PixelOffset - graphDataPointer.levelLineY[lineIndex].value * displayStatus.graphYVisible.yPixelScalingFactor);
							int yPixel = this.GetYPoint(yPixelValue);
							Point[] linePoints = new Point[2];
							linePoints[0].X = this.mGraphRegion.left;
							linePoints[0].Y = yPixel;
							linePoints[1].X = this.mGraphRegion.right;
							linePoints[1].Y = yPixel;
							// The line itself is drawn only when strictly inside the region. A
							// width of 0 hides the line but not the tint.
							if (yPixel > this.mGraphRegion.top && yPixel < this.mGraphRegion.bottom)
							{
								// Unshaded level lines are dashed, and shaded ones are solid.
								if (!graphDataPointer.levelLineY[lineIndex].shadeLow && !graphDataPointer.levelLineY[lineIndex].shadeHigh)
								{
									if (graphDataPointer.levelLineY[lineIndex].width > 0)
									{
										this.DrawPolygonEX(gr, 2, linePoints, DashStyle.Dash, graphDataPointer.levelLineY[lineIndex].colour, this.mGraphColours.backgroundColor, false, graphDataPointer.levelLineY[lineIndex].width, false);
									}
								}
								else if (graphDataPointer.levelLineY[lineIndex].width > 0)
								{
									this.DrawPolygonEX(gr, 2, linePoints, DashStyle.Solid, graphDataPointer.levelLineY[lineIndex].colour, this.mGraphColours.backgroundColor, false, graphDataPointer.levelLineY[lineIndex].width, false);
								}
							}
							if (graphDataPointer.levelLineY[lineIndex].shadeHigh && yPixel > this.mGraphRegion.top)
							{
								// A level below the bottom is clamped there, so shadeHigh tints
								// the whole plot height.
								if (yPixel > this.mGraphRegion.bottom)
								{
									yPixel = this.mGraphRegion.bottom;
								}
								if (yPixel < this.mGraphRegion.top - (int)this.mGraphHeight3d)
								{
									yPixel = this.mGraphRegion.top - (int)this.mGraphHeight3d;
								}
								Point[] highShade = new Point[4];
								highShade[0].X = this.mGraphRegion.left;
								highShade[0].Y = yPixel;
								highShade[1].X = this.mGraphRegion.right + (int)this.mGraphWidth3d;
								highShade[1].Y = yPixel;
								highShade[2].X = this.mGraphRegion.right + (int)this.mGraphWidth3d;
								highShade[2].Y = this.mGraphRegion.top - (int)this.mGraphHeight3d;
								highShade[3].X = this.mGraphRegion.left;
								highShade[3].Y = this.mGraphRegion.top - (int)this.mGraphHeight3d;
								Brush brush = new SolidBrush(Color.FromArgb(15, graphDataPointer.levelLineY[lineIndex].colour));
								gr.FillPolygon(brush, highShade);
								brush.Dispose();
							}
							// This branch reads yPixel after the shadeHigh branch may have clamped
							// it.
							if (graphDataPointer.levelLineY[lineIndex].shadeLow && yPixel < this.mGraphRegion.bottom)
							{
								if (yPixel > this.mGraphRegion.bottom)
								{
									yPixel = this.mGraphRegion.bottom;
								}
								if (yPixel < this.mGraphRegion.top - (int)this.mGraphHeight3d)
								{
									yPixel = this.mGraphRegion.top - (int)this.mGraphHeight3d;
								}
								Point[] lowShade = new Point[4];
								lowShade[0].X = this.mGraphRegion.left;
								lowShade[0].Y = yPixel;
								lowShade[1].X = this.mGraphRegion.right + (int)this.mGraphWidth3d;
								lowShade[1].Y = yPixel;
								lowShade[2].X = this.mGraphRegion.right + (int)this.mGraphWidth3d;
								lowShade[2].Y = this.mGraphRegion.bottom;
								lowShade[3].X = this.mGraphRegion.left;
								lowShade[3].Y = this.mGraphRegion.bottom;
								Brush brush2 = new SolidBrush(Color.FromArgb(15, graphDataPointer.levelLineY[lineIndex].colour));
								gr.FillPolygon(brush2, lowShade);
								brush2.Dispose();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws a line or filled area for one section at one or more pixels per sample, in chunks
		/// of at most mMaxPolygonDrawSize points. The array has two spare slots for the fill's
		/// closing points on the zero baseline. In 3D mode drawing is clipped to this layer's
		/// strip, and the caller's clip is restored at the end.
		/// </summary>
		private void DrawCompleteGraphLine(Graphics gr, bool fill, int graphDataIndex, int graphLineCount, int graphLinesDrawn, NorveTorData.GraphDataStruct graphDataPointer, long startPointIndex, long pointsToDisplay, double xPoint, double xPointIncrement)
		{
			Point[] points = new Point[this.mMaxPolygonDrawSize + 2];
			float yValue;
			long yPoint;
			long graphRegionBottom;
			long graphRegionTop;
			long graphRegionLeft;
			long graphRegionRight;
			float width3D = 0f;
			float depth3D = 0f;
			int y0DisplayPixel;
			NorveTorDisplayStatus displayStatus = this.mGraphData[graphDataIndex].mGraphDataStatus;
			NorveTorData lineData = this.mGraphData[graphDataIndex];
			Region clip = gr.Clip;
			this.GetGraphRegion(graphLineCount, graphLinesDrawn, out graphRegionBottom, out graphRegionTop, out graphRegionLeft, out graphRegionRight, out width3D, out depth3D);
			y0DisplayPixel = this.GetY0DisplayPixel(displayStatus, graphLineCount, graphLinesDrawn, depth3D);
			if (this.mGraphFlags.display3DGraph)
			{
				BasicRegion clipRegion = new BasicRegion();
				clipRegion.left = (int)graphRegionLeft;
				clipRegion.right = (int)graphRegionRight;
				clipRegion.top = this.mRealGraphRegion.top;
				// The clip top is lowered by one layer depth for each series already drawn, plus
				// one.
				clipRegion.top += (int)(((float)(graphLinesDrawn + 1)) * depth3D);
				clipRegion.bottom = (int)graphRegionBottom + 1;
				gr.SetClip(clipRegion.ToRectangle());
			}
			switch (graphDataPointer.graphLineType)
			{
				case NorveTorData.GraphLineType.LineFilled:
				case NorveTorData.GraphLineType.StepLineFilled:
				{
					// Step types emit two points per sample: one at the previous x and one at the
					// sample's own x with the same y. This gives flat treads joined by vertical
					// risers, so the point count doubles.
					pointsToDisplay *= 2L;
					xPoint -= xPointIncrement;
					while (pointsToDisplay > 0L)
					{
						int drawCount;
						// One slot is held back because the inner loop writes pairs and may write
						// one past drawCount.
						if (pointsToDisplay > (long)(this.mMaxPolygonDrawSize - 1))
						{
							drawCount = this.mMaxPolygonDrawSize - 1;
						}
						else
						{
							drawCount = (int)pointsToDisplay;
						}
						long pointIndex = 0L;
						while (pointIndex < (long)drawCount)
						{
							points[pointIndex].X = (int)graphRegionLeft + (int)xPoint;
							xPoint += xPointIncrement;
							// pointIndex / 2 maps each pair of points back to its sample.
							yValue = lineData.GetGraphDataValue(pointIndex / 2L + startPointIndex).yValue;
							yPoint = (long)((double)displayStatus.graphYVisible.y0PixelOffset - yValue * displayStatus.graphYVisible.yPixelScalingFactor);
							points[pointIndex].Y = this.GetYPoint(yPoint);
							points[pointIndex + 1L].X = (int)graphRegionLeft + (int)xPoint;
							points[pointIndex + 1L].Y = points[pointIndex].Y;
							pointIndex += 2L;
						}
						if (fill && drawCount > 1)
						{
							points[drawCount].X = points[drawCount - 1].X;
							points[drawCount + 1].X = points[0].X;
							points[drawCount].Y = y0DisplayPixel;
							points[drawCount + 1].Y = y0DisplayPixel;
							drawCount += 2;
							this.DrawPolygonEX(gr, drawCount, points, this.GetGraphLineStyleForDrawing(graphDataIndex), this.mGraphColours.lineColour[graphDataIndex], this.mGraphColours.backgroundColor, true, this.GetGraphLineWidthForDrawing(graphDataIndex), false);
							drawCount -= 2;
						}
						this.DrawPolygonEX(gr, drawCount, points, this.GetGraphLineStyleForDrawing(graphDataIndex), this.mGraphColours.lineColour[graphDataIndex], this.mGraphColours.backgroundColor, false, this.GetGraphLineWidthForDrawing(graphDataIndex), false);
						pointsToDisplay -= (long)drawCount;
						if (pointsToDisplay > 0L)
						{
							// The last sample is repeated at the start of the next chunk so the
							// chunks join. Example: drawCount 100 covers 50 samples, and the next
							// chunk starts 49 samples later.
							pointsToDisplay += 2L;
							xPoint -= xPointIncrement;
							startPointIndex += (long)(drawCount / 2 - 1);
						}
					}
					break;
				}
				default:
				{
					while (pointsToDisplay > 0L)
					{
						int drawCount;
						if (pointsToDisplay > (long)this.mMaxPolygonDrawSize)
						{
							drawCount = this.mMaxPolygonDrawSize;
						}
						else
						{
							drawCount = (int)pointsToDisplay;
						}
						// Fill areas are closed by appending points under the last and first x at
						// the zero baseline. The fill is drawn first and the outline afterwards,
						// without those two points.
						float previousValue = 0f;
						long pointIndex = 0L;
						while (pointIndex < (long)drawCount)
						{
							points[pointIndex].X = (int)graphRegionLeft + (int)xPoint;
							yValue = lineData.GetGraphDataValue(pointIndex + startPointIndex).yValue;
							yPoint = (long)((double)displayStatus.graphYVisible.y0PixelOffset - yValue * displayStatus.graphYVisible.yPixelScalingFactor);
							points[pointIndex].Y = this.GetYPoint(yPoint);
							// Raises the point by this layer's 3D offset.
							points[pointIndex].Y -= this.mGraphRegion.bottom - (int)graphRegionBottom;
							if (pointIndex > 0L)
							{
								// When two consecutive samples fall in the same pixel column, both
								// points take the y of the value farther from zero, provided both
								// values have the same sign. The filled column then reaches the
								// extreme; mixed signs are left alone.
								if (fill && points[pointIndex].X == points[pointIndex - 1L].X)
								{
									if ((double)yValue >= 0.0 && (double)previousValue >= 0.0)
									{
										if ((double)yValue > (double)previousValue)
										{
											points[pointIndex - 1L].Y = points[pointIndex].Y;
										}
										if ((double)yValue < (double)previousValue)
										{
											points[pointIndex].Y = points[pointIndex - 1L].Y;
										}
									}
									if ((double)yValue < 0.0 && (double)previousValue < 0.0)
									{
										if ((double)yValue > (double)previousValue)
										{
											points[pointIndex].Y = points[pointIndex - 1L].Y;
										}
										if ((double)yValue < (double)previousValue)
										{
											points[pointIndex - 1L].Y = points[pointIndex].Y;
										}
									}
								}
							}
							previousValue = yValue;
							xPoint += xPointIncrement;
							pointIndex += 1L;
						}
						if (fill && drawCount > 1)
						{
							points[drawCount].X = points[drawCount - 1].X;
							points[drawCount + 1].X = points[0].X;
							points[drawCount].Y = y0DisplayPixel;
							points[drawCount + 1].Y = y0DisplayPixel;
							drawCount += 2;
							this.DrawPolygonEX(gr, drawCount, points, this.GetGraphLineStyleForDrawing(graphDataIndex), this.mGraphColours.lineColour[graphDataIndex], this.mGraphColours.backgroundColor, true, this.GetGraphLineWidthForDrawing(graphDataIndex), false);
							drawCount -= 2;
						}
						this.DrawPolygonEX(gr, drawCount, points, this.GetGraphLineStyleForDrawing(graphDataIndex), this.mGraphColours.lineColour[graphDataIndex], this.mGraphColours.backgroundColor, false, this.GetGraphLineWidthForDrawing(graphDataIndex), false);
						pointsToDisplay -= (long)drawCount;
						if (pointsToDisplay > 0L)
						{
							// Repeats the last point as the first of the next chunk. Example: 1200
							// points with a limit of 500 draw chunks starting at samples 0, 499
							// and 998, with sizes 500, 500 and 202.
							pointsToDisplay += 1L;
							xPoint -= xPointIncrement;
							startPointIndex += (long)(drawCount - 1);
						}
					}
					break;
				}
			}
			if (this.mGraphFlags.display3DGraph)
			{
				gr.Clip = clip;
			}
		}

		/// <summary>
		/// Draws a filled diamond marker, 3 pixels to each side, centred on every displayable
		/// sample of the section. Markers use the same 3D layer shift and clip handling as
		/// DrawCompleteGraphLine.
		/// </summary>
		private void DrawCompleteGraphPoints(Graphics gr, int graphDataIndex, int graphLineCount, int graphLinesDrawn, NorveTorData.GraphDataStruct graphDataPointer, long startPointIndex, long pointsToDisplay, double xPoint, double xPointIncrement)
		{
			Point[] markerPoints = new Point[5];
			float yValue;
			long yPoint;
			float width3D = 0f;
			float depth3D = 0f;
			long graphRegionBottom;
			long graphRegionTop;
			long graphRegionLeft;
			long graphRegionRight;
			Region clip = gr.Clip;
			int markerWidth = 3;
			int markerHeight = 3;
			NorveTorDisplayStatus displayStatus = this.mGraphData[graphDataIndex].mGraphDataStatus;
			NorveTorData lineData = this.mGraphData[graphDataIndex];
			this.GetGraphRegion(graphLineCount, graphLinesDrawn, out graphRegionBottom, out graphRegionTop, out graphRegionLeft, out graphRegionRight, out width3D, out depth3D);
			this.GetY0DisplayPixel(displayStatus, graphLineCount, graphLinesDrawn, depth3D);
			if (this.mGraphFlags.display3DGraph)
			{
				BasicRegion clipRegion = new BasicRegion();
				clipRegion.left = (int)graphRegionLeft;
				clipRegion.right = (int)graphRegionRight;
				clipRegion.top = this.mRealGraphRegion.top;
				clipRegion.top += (int)(((float)(graphLinesDrawn + 1)) * depth3D);
				clipRegion.bottom = (int)graphRegionBottom + 1;
				gr.SetClip(clipRegion.ToRectangle());
			}
			long pointIndex = 0L;
			while (pointIndex < pointsToDisplay)
			{
				if (lineData.PointDisplayable(pointIndex + startPointIndex))
				{
					markerPoints[0].X = (int)graphRegionLeft + (int)xPoint;
					yValue = lineData.GetGraphDataValue(pointIndex + startPointIndex).yValue;
					yPoint = (long)((double)displayStatus.graphYVisible.y0PixelOffset - yValue * displayStatus.graphYVisible.yPixelScalingFactor);
					markerPoints[0].Y = this.GetYPoint(yPoint);
					markerPoints[0].Y -= this.mGraphRegion.bottom - (int)graphRegionBottom;
					// Vertex 0 is the top of the diamond; the following vertices go right, down,
					// left and back to the top.
					markerPoints[0].Y -= markerHeight;
					markerPoints[1].X = markerPoints[0].X + markerWidth;
					markerPoints[1].Y = markerPoints[0].Y + markerHeight;
					markerPoints[2].X = markerPoints[1].X - markerWidth;
					markerPoints[2].Y = markerPoints[1].Y + markerHeight;
					markerPoints[3].X = markerPoints[2].X - markerWidth;
					markerPoints[3].Y = markerPoints[2].Y - markerHeight;
					markerPoints[4].X = markerPoints[0].X;
					markerPoints[4].Y = markerPoints[0].Y;
					// With fill set, DrawPolygonEX uses only the translucent line colour, so the
					// dash style and width passed here have no effect.
					this.DrawPolygonEX(gr, 5, markerPoints, this.mGraphColours.lineDashStyle[graphDataIndex], this.mGraphColours.lineColour[graphDataIndex], this.mGraphColours.backgroundColor, true, 1, false);
				}
				xPoint += xPointIncrement;
				pointIndex += 1L;
			}
			if (this.mGraphFlags.display3DGraph)
			{
				gr.Clip = clip;
			}
		}
	}
}
