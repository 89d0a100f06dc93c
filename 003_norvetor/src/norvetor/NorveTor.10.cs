/*
 * Handles the left-button release on the graph control by acting on the current GraphMode. A
 * release can finish a rubber-band zoom, with the end point clamped to the graph region. It can
 * also zoom to a day, week or month at the clicked time, mark an X range, open a text box for free
 * or point text, finish a text move, or commit an edited title. One shared TextBox, mTextBox, is
 * placed by EnterGraphText, UpdateGraphTitle or UpdateGraphText. SetTextBoxSizeingMode then either
 * picks a resize handle for SizeTextBox or commits the text through AddGraphText. The right-click
 * menu is built once and its check marks are re-synced by UpdateGraphRightClickMenu; most actions
 * target graph mGraphDrawOrder[0].
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace norvetor
{
	public partial class NorveTor : Control
    {
		/// <summary>
		/// Modes are dispatched only when the release lies over the graph region, except the three
		/// zoom-end modes. Those run wherever the button is released, so a drag that ends past the
		/// edge still completes and is clamped below. MouseOverGraphRegion takes mouseRegion by
		/// ref, so its later reads use whatever that call leaves in it.
		/// </summary>
		void OnLButtonUp(MouseEventArgs e)
		{

			basicRegion.BasicRegion mouseRegion;
			Point mousePoint = new Point(e.X, e.Y);

			mouseRegion = GetMouseRegion(mousePoint.X, mousePoint.Y);
			if (MouseOverGraphRegion(ref mouseRegion) || (mGraphMode == GraphMode.ZoomEnd) || (mGraphMode == GraphMode.ZoomXEnd) || (mGraphMode == GraphMode.ZoomYEnd))
			{
				switch(mGraphMode)
				{
					case GraphMode.EnteringText:
					case GraphMode.EnteringPointText:
						//end position text
						mTextSizeMode = textBoxMoveMode.SizeNone;
						break;

					case GraphMode.ZoomEnd:
					case GraphMode.ZoomXEnd:
					case GraphMode.ZoomYEnd:
					{
						// A drag with zero width or zero height is ignored and the mode is left
						// unchanged, so a plain click does not zoom.
						if ((mGraphAreaSelect.rectangleStartColumn != mGraphAreaSelect.rectangleEndColumn) &&
							(mGraphAreaSelect.rectangleStartLine != mGraphAreaSelect.rectangleEndLine))
						{
							// Draws the drag rectangle again using its coordinates from before
							// clamping, matching what was drawn during the drag; it must run
							// before the coordinates are changed below.
							GraphDrawXorBasicRegion(mGraphAreaSelect.rectangleStartColumn, mGraphAreaSelect.rectangleStartLine,
										mGraphAreaSelect.rectangleEndColumn, mGraphAreaSelect.rectangleEndLine);
							// X-only zoom forces the full graph height and clamps just the end
							// column. The test uses the mouse position, not the stored end column:
							// with graph left 50 and right 450, a release at x 500 sets the end
							// column to 450.
							if (mGraphMode == GraphMode.ZoomXEnd)
							{
								mGraphAreaSelect.rectangleStartLine = mGraphRegion.top;
								mGraphAreaSelect.rectangleEndLine = mGraphRegion.bottom;
								if (mouseRegion.left >= mGraphRegion.right)
								{
									mGraphAreaSelect.rectangleEndColumn = mGraphRegion.right;
								}
								if (mouseRegion.left <= mGraphRegion.left)
								{
									mGraphAreaSelect.rectangleEndColumn = mGraphRegion.left;
								}
							}
							// Y-only zoom mirrors the X case: it uses the full graph width and
							// clamps the end line to the top or bottom edge when the mouse is at
							// or beyond it.
							if (mGraphMode == GraphMode.ZoomYEnd)
							{
								mGraphAreaSelect.rectangleStartColumn = mGraphRegion.left;
								mGraphAreaSelect.rectangleEndColumn = mGraphRegion.right;
								if (mouseRegion.top <= mGraphRegion.top)
								{
									mGraphAreaSelect.rectangleEndLine = mGraphRegion.top;
								}
								if (mouseRegion.top >= mGraphRegion.bottom)
								{
									mGraphAreaSelect.rectangleEndLine = mGraphRegion.bottom;
								}
							}
							// A free zoom clamps the end column and the end line on both axes,
							// leaving the start corner where the drag began.
							if (mGraphMode == GraphMode.ZoomEnd)
							{
								if (mouseRegion.left >= mGraphRegion.right)
								{
									mGraphAreaSelect.rectangleEndColumn = mGraphRegion.right;
								}
								if (mouseRegion.left <= mGraphRegion.left)
								{
									mGraphAreaSelect.rectangleEndColumn = mGraphRegion.left;
								}
								if (mouseRegion.top <= mGraphRegion.top)
								{
									mGraphAreaSelect.rectangleEndLine = mGraphRegion.top;
								}
								if (mouseRegion.top >= mGraphRegion.bottom)
								{
									mGraphAreaSelect.rectangleEndLine = mGraphRegion.bottom;
								}
							}
							// The zoom runs after all clamping, and only then is the mode returned
							// to Normal with the arrow cursor.
							ZoomInRegion();
							SetGraphMode(GraphMode.Normal);
							SetMouseCursorArrow();
						}
					}
						break;

					// Day, week and month zooms share one pattern: the clicked x pixel is
					// converted to a time with GetXPositionOffset, kept in mCursorTime, and passed
					// to the zoom call.
					case GraphMode.ZoomDay:
						mCursorTime = GetXPositionOffset(mouseRegion.left, true);
						ZoomInDay(mCursorTime);
						SetGraphMode(GraphMode.Normal);
						SetMouseCursorArrow();
						break;

					case GraphMode.ZoomWeek:
						mCursorTime = GetXPositionOffset(mouseRegion.left, true);
						ZoomInWeek(mCursorTime);
						SetGraphMode(GraphMode.Normal);
						SetMouseCursorArrow();
						break;

					case GraphMode.ZoomMonth:
						mCursorTime = GetXPositionOffset(mouseRegion.left, true);
						ZoomInMonth(mCursorTime);
						SetGraphMode(GraphMode.Normal);
						SetMouseCursorArrow();
						break;

					// Releasing in MarkXStart does nothing; a mark is only completed in MarkXEnd.
					case GraphMode.MarkXStart:
						break;

					// Same zero-size guard as zoom. The mode is reset first, the rectangle is
					// stretched to full height, and, only if a graph is in the draw order, both
					// columns are converted to times for MarkXRegion. The columns are not clamped
					// here.
					case GraphMode.MarkXEnd:
						if ((mGraphAreaSelect.rectangleStartColumn != mGraphAreaSelect.rectangleEndColumn) &&
							(mGraphAreaSelect.rectangleStartLine != mGraphAreaSelect.rectangleEndLine))
						{
							GraphDrawXorBasicRegion(mGraphAreaSelect.rectangleStartColumn, mGraphAreaSelect.rectangleStartLine,
										mGraphAreaSelect.rectangleEndColumn, mGraphAreaSelect.rectangleEndLine);
							SetGraphMode(GraphMode.Normal);
							SetMouseCursorArrow();

							mGraphAreaSelect.rectangleStartLine = mGraphRegion.top;
							mGraphAreaSelect.rectangleEndLine = mGraphRegion.bottom;
							if (mGraphDrawOrder[0] >= 0)
							{
								long x = GetXPositionOffset(mGraphAreaSelect.rectangleStartColumn, true);
								long y = GetXPositionOffset(mGraphAreaSelect.rectangleEndColumn, true);
								this.MarkXRegion(x, y);
							}
						}
						break;

					// Free text placement. The mode switches to EnteringText before EnterGraphText
					// runs, because EnterGraphText picks the initial text from mGraphMode. The
					// data index passed is 0.
					case GraphMode.PositionText:
					{
						RemoveCursorLine();

						SetGraphMode(GraphMode.EnteringText);
						SetMouseCursorArrow();

						mCursorTime = GetXPositionOffset(mouseRegion.left, true);
						// The y value is the pixel offset plus the visible minimum: an offset of
						// 12.5 with yVisibleMin 100 gives 112.5.
						float graphYValue = GetYPositionOffset((short) mouseRegion.top, mGraphDrawOrder[0])
								+ mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yVisibleMin;
						EnterGraphText(mousePoint, mCursorTime, 0, graphYValue);
						break;
					}
					
					// Point text placement. The mode becomes EnteringPointText first, so
					// EnterGraphText prefills the value and unit. The box only opens when a graph
					// is in the draw order and its data exists.
					case GraphMode.PositionPointText:
					{
						RemoveCursorLine();

						SetGraphMode(GraphMode.EnteringPointText);
						SetMouseCursorArrow();

						mCursorTime = GetXPositionOffset(mouseRegion.left, true);
						if ((mGraphDrawOrder[0] >= 0) && (mGraphData[mGraphDrawOrder[0]] != null))
						{
							NorveTorDisplayStatus graphDataStatus = mGraphData[mGraphDrawOrder[0]].mGraphDataStatus;
							float graphYValue;
							long dataIndex;
							// Returns the y value and the data index at the cursor; EnterGraphText
							// stores the index in mTextPointIndex for the saved text entry.
							GetGraphCursorValue(mGraphDrawOrder[0], mouseRegion.left, mouseRegion.top, out graphYValue, out dataIndex);
							EnterGraphText(mousePoint, mCursorTime, dataIndex, graphYValue);
						}
						break;
					}
					
					// Ends a text move: the mode returns to Normal, the outline is drawn again at
					// the selection rectangle, and then the text position is updated.
					case GraphMode.MoveText:
					case GraphMode.MovePointText:
						SetGraphMode(GraphMode.Normal);
						GraphDrawXorBasicRegion(mGraphAreaSelect.rectangleStartColumn, mGraphAreaSelect.rectangleStartLine,
									mGraphAreaSelect.rectangleEndColumn, mGraphAreaSelect.rectangleEndLine);
						UpdateTextPosition();
						break;

					case GraphMode.MoveLevelLineText:
						SetGraphMode(GraphMode.Normal);
						GraphDrawXorBasicRegion(mGraphAreaSelect.rectangleStartColumn, mGraphAreaSelect.rectangleStartLine,
									mGraphAreaSelect.rectangleEndColumn, mGraphAreaSelect.rectangleEndLine);
						UpdateLimitTextPosition();
						break;

					// Copies the edited box text into the title of graph mGraphDrawOrder[0], hides
					// the box and redraws the whole control.
					case GraphMode.EditTitle:
						mGraphData[mGraphDrawOrder[0]].SetGraphTitle(mTextBox.Text);
						mTextBox.Hide();
						SetGraphMode(GraphMode.Normal);
						Redisplay();
						break;
				}
			}
		}

		/// <summary>
		/// Opens the shared edit box at the mouse point for new text. mGraphMode must already be
		/// set, since it chooses between an empty box and a prefilled value. The box is always 100
		/// by 20 pixels, and dataIndex is kept in mTextPointIndex until the text is committed.
		/// </summary>
		public virtual void EnterGraphText(Point mousePoint, long textTime, long dataIndex, float textYPositionValue)
		{

			// The one TextBox is created on first use and reused by EnterGraphText,
			// UpdateGraphTitle and UpdateGraphText.
			if (mTextBox == null)
			{
				mTextBox = new TextBox();
			}

			mTextBox.Location = mousePoint;

			mTextPointIndex = dataIndex;
			switch (mGraphMode)
			{
				case GraphMode.EnteringText:
				default:
					mTextBox.Text = "";
					break;

				case GraphMode.EnteringPointText:
					NorveTorData graphData = mGraphData[mGraphDrawOrder[0]];
					// The value gets three decimals and then a space and the unit name: 12.3456
					// with unit "V" becomes "12.346 V". The unit part is skipped when there is no
					// graph data.
					mTextBox.Text = textYPositionValue.ToString("0.000");
					Debug.Assert( graphData != null, "EnterGraphText - no graph data for graph " + mGraphDrawOrder[0]);
					if (graphData != null)
					{
						mTextBox.Text += " " + graphData.graphData.dataUnits.unitName;
					}
					break;
			}
			mTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			mTextBox.Font = mTextFont.font;
			mTextBox.Multiline = true;
			Size sizeWidthHeight = new Size(100, 20);
			mTextBox.Size = sizeWidthHeight;
			mTextBox.TextAlign = HorizontalAlignment.Center;
			mTextBox.Visible = true;
			mTextBox.BackColor = GetEditTextBackgoundColour();
			Controls.Add(mTextBox);

			mTextBox.Focus();

			// Handles are drawn last, because DrawTextBoxSizeHandles reads the box's final
			// location and size.
			DrawTextBoxSizeHandles();
		}


		/// <summary>
		/// Opens the shared box over the title region with the title font, sized to that region. It
		/// starts empty when the title is null or empty. No size handles are drawn; the EditTitle
		/// case of OnLButtonUp writes the text back.
		/// </summary>
		public virtual void UpdateGraphTitle()
		{
			if (mTextBox == null)
            {
				mTextBox = new TextBox();
			}
			Point textBoxPoint = new Point(mGraphTitleRegion.left, mGraphTitleRegion.top);
			mTextBox.Location = textBoxPoint;
			mTextBox.Text = "";
			if ((mGraphData[mGraphDrawOrder[0]].graphData.graphTitle != null) && 
				(mGraphData[mGraphDrawOrder[0]].graphData.graphTitle.Length > 0))
			{
				mTextBox.Text = mGraphData[mGraphDrawOrder[0]].graphData.graphTitle;
			}
			
			mTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			mTextBox.Font = mTitleFont.font;
			mTextBox.Multiline = true;
			Size sizeWidthHeight = new Size(mGraphTitleRegion.Width(), mGraphTitleRegion.Height());
			mTextBox.Size = sizeWidthHeight;
			mTextBox.TextAlign = HorizontalAlignment.Center;
			mTextBox.Visible = true;
			mTextBox.BackColor = GetEditTitleBackgoundColour();
			Controls.Add(mTextBox);

			mTextBox.Focus();
		}
		
		
		/// <summary>
		/// Reopens stored text textIndex for editing. The entry is taken out of the graph's text
		/// list and kept in mUpdateTextItem with mUpdateTextItemValid set, so AddGraphText can
		/// restore its point-text anchor when it is re-added. The box takes the entry's stored draw
		/// region.
		/// </summary>
		public virtual void UpdateGraphText(int textIndex)
		{
			// The outline is drawn at the current selection rectangle before the list is changed.
			GraphDrawXorBasicRegion(mGraphAreaSelect.rectangleStartColumn, mGraphAreaSelect.rectangleStartLine,
									mGraphAreaSelect.rectangleEndColumn, mGraphAreaSelect.rectangleEndLine);
			GraphText graphTextArray = mGraphData[mGraphDrawOrder[0]].graphData.graphText;
			GraphTextStruct graphText = graphTextArray[textIndex];

			mUpdateTextItem = graphText;
			mUpdateTextItemValid = true;

			// After removal the entry exists only in mUpdateTextItem. If the edit ends with blank
			// text, AddGraphText adds nothing, so the item is gone.
			graphTextArray.RemoveAt(textIndex);
			if (mTextBox == null)
			{
				mTextBox = new TextBox();
			}
			Point textBoxPoint = new Point(graphText.drawRegionLeft, graphText.drawRegionTop);
			mTextBox.Location = textBoxPoint;
			mTextBox.Text = graphText.text;
			mTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			mTextBox.Font = mTextFont.font;
			mTextBox.Multiline = true;
			Size sizeWidthHeight = new Size(graphText.drawRegionRight - graphText.drawRegionLeft,
								graphText.drawRegionBottom - graphText.drawRegionTop);
			mTextBox.Size = sizeWidthHeight;
			mTextBox.TextAlign = HorizontalAlignment.Center;
			mTextBox.Visible = true;
			mTextBox.BackColor = GetEditTextBackgoundColour();
			Controls.Add(mTextBox);
			mTextBox.Focus();

			DrawTextBoxSizeHandles();
		}

		void SetTextBoxSizeingMode(Point mousePoint)
		{
			// Starts from SizeNone, so a click that hits no handle falls through to the commit
			// path below.
			mTextSizeMode = textBoxMoveMode.SizeNone;

			Debug.Assert( mTextBox != null, "SetTextBoxSizeingMode - no text box");

			if (mTextBox != null)
			{
				Point textBoxPoint = new Point(mTextBox.Location.X, mTextBox.Location.Y);
				Size sizeWidthHeight = new Size(mTextBox.Size.Width, mTextBox.Size.Height);
				// WI and HSS are tolerances in pixels. For a box at (200,100) of size 100 by 20,
				// the left band is x 195 to 199, the right band 301 to 305, and the centre band
				// 245 to 255.
				const int WI = 6;
				const int HSS = 6;

				//
				// outside textbox
				//
				if ((mousePoint.X <textBoxPoint.X) && (mousePoint.X > (textBoxPoint.X-WI)))
				{
					// Rows inside a side band for that example box are: top y 95 to 99, bottom 121
					// to 125, middle 105 to 115. Any other y leaves SizeNone.
					if ((mousePoint.Y <textBoxPoint.Y) && ((mousePoint.Y + HSS) > textBoxPoint.Y))
					{
						mTextSizeMode = textBoxMoveMode.SizeTopLeft;
					}
					else if ((mousePoint.Y > (textBoxPoint.Y + sizeWidthHeight.Height)) &&
						(mousePoint.Y < (textBoxPoint.Y + sizeWidthHeight.Height + HSS)))
					{
						mTextSizeMode = textBoxMoveMode.SizeBottomLeft;
					}
					else if ((mousePoint.Y > ((textBoxPoint.Y + (sizeWidthHeight.Height/2))-HSS)) &&
						(mousePoint.Y < ((textBoxPoint.Y + (sizeWidthHeight.Height/2))+HSS)))
					{
						mTextSizeMode = textBoxMoveMode.SizeMiddleLeft;
					}
				}
				else if ((mousePoint.X >(textBoxPoint.X + sizeWidthHeight.Width)) && (mousePoint.X < (textBoxPoint.X + sizeWidthHeight.Width+WI)))
				{
					// The right band uses the same three rows as the left band and selects the
					// right-hand handles.
					if ((mousePoint.Y <textBoxPoint.Y) && ((mousePoint.Y + HSS) > textBoxPoint.Y))
					{
						mTextSizeMode = textBoxMoveMode.SizeTopRight;
					}
					else if ((mousePoint.Y > (textBoxPoint.Y + sizeWidthHeight.Height)) &&
						(mousePoint.Y < (textBoxPoint.Y + sizeWidthHeight.Height+HSS)))
					{
						mTextSizeMode = textBoxMoveMode.SizeBottomRight;
					}
					else if ((mousePoint.Y > ((textBoxPoint.Y + (sizeWidthHeight.Height/2))-HSS)) &&
						(mousePoint.Y < ((textBoxPoint.Y + (sizeWidthHeight.Height/2))+HSS)))
					{
						mTextSizeMode = textBoxMoveMode.SizeMiddleRight;
					}
				}
				else if ((mousePoint.X > ((textBoxPoint.X + (sizeWidthHeight.Width/2)) - WI)) &&
					(mousePoint.X < ((textBoxPoint.X + (sizeWidthHeight.Width/2)) + WI)))
				{
					// The centre band has only top and bottom rows; a middle row there would lie
					// inside the box.
					if ((mousePoint.Y <textBoxPoint.Y) && ((mousePoint.Y + HSS) > textBoxPoint.Y))
					{
						mTextSizeMode = textBoxMoveMode.SizeMiddleTop;
					}
					else if ((mousePoint.Y > (textBoxPoint.Y + sizeWidthHeight.Height)) &&
						(mousePoint.Y < (textBoxPoint.Y + sizeWidthHeight.Height+HSS)))
					{
						mTextSizeMode = textBoxMoveMode.SizeMiddleBottom;
					}
				}
				
				// Any click that picks no handle, including one inside the box, ends the edit.
				// AddGraphText must run before the mode returns to Normal, because it reads
				// mGraphMode to decide isPointText. Draw then repaints the area the box covered.
				if (mTextSizeMode == textBoxMoveMode.SizeNone)
				{
					mTextBox.Hide();
					DrawTextBoxSizeHandles();
					AddGraphText(mTextBox);

					SetGraphMode(GraphMode.Normal);

					Draw(textBoxPoint.X, textBoxPoint.Y, 
						textBoxPoint.X + sizeWidthHeight.Width, textBoxPoint.Y + sizeWidthHeight.Height);
				}
			}
		}

		/// <summary>
		/// Commits the box contents as a new text entry on graph mGraphDrawOrder[0]. Text that is
		/// empty after trimming is not added, but the graph is still flagged as text-updated either
		/// way.
		/// </summary>
		void AddGraphText(TextBox textBox)
		{
			String textString = textBox.Text;
			textString = textString.Trim();

			Debug.Assert(textString.Length > 0, "AddGraphText no text in text box");
			if ( textString.Length > 0)
			{
				Point textBoxPoint = new Point(textBox.Location.X, textBox.Location.Y);
				Size sizeWidthHeight = new Size(textBox.Size.Width, textBox.Size.Height);
				GraphTextStruct graphText;

				graphText = new GraphTextStruct();

				// Stores pixel placement and data coordinates. The point time and index it
				// computes are overridden below when an existing entry is being re-added.
				UpdateTextStructPositionInfo(ref graphText, textBoxPoint, sizeWidthHeight);

				if (mUpdateTextItemValid)
				{
					graphText.isPointText = mUpdateTextItem.isPointText;
					graphText.pointTextIndex = mUpdateTextItem.pointTextIndex;
					// An edited entry keeps its original anchor time and data index instead of
					// using the ones taken from the box's new left edge.
					graphText.pointTime = mUpdateTextItem.pointTime;
				}
				graphText.text = textString;
				graphText.verticalConstraint = false;
				graphText.horizontalConstraint = false;
				graphText.textColour = textBox.ForeColor;

				// This switch decides isPointText for every mode: EnteringPointText gives true and
				// all other modes give false.
				switch (mGraphMode)
				{
					case GraphMode.EnteringText:
					default:
						graphText.isPointText = false;
						break;

					case GraphMode.EnteringPointText:
						graphText.isPointText = true;
						break;
				}

				// New and re-edited entries are appended at the end of the list.
				mGraphData[mGraphDrawOrder[0]].graphData.graphText.Add(graphText);
			}

			GraphTextUpdated();
		}

		void GraphTextUpdated()
		{
			mGraphData[mGraphDrawOrder[0]].TextUpdated = true;
		}

		/// <summary>
		/// Converts the box placement into a text entry, padding width and height by 4. A box at x
		/// 200 with width 100 gives regionWidth 104, a centre pixel of 252 passed to
		/// GetXPositionOffset, and a drawRegionRight of 304. The centre y value adds yVisibleMin,
		/// as in OnLButtonUp.
		/// </summary>
		void UpdateTextStructPositionInfo(ref GraphTextStruct graphText, Point currentLocation, Size currentSize)
		{
			graphText.regionWidth = currentSize.Width + 4;
			graphText.regionHeight = currentSize.Height + 4;
			graphText.regionXCentreTime = GetXPositionOffset(graphText.regionWidth/2 + currentLocation.X, false);
			graphText.regionYCentreValue = GetYPositionOffset(graphText.regionHeight/2 + currentLocation.Y, mGraphDrawOrder[0])
				+ mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yVisibleMin;
			graphText.pointTime = GetXPositionOffset(currentLocation.X, false);
			graphText.pointTextIndex = mTextPointIndex;
			graphText.drawRegionLeft = currentLocation.X;
			graphText.drawRegionTop = currentLocation.Y;
			graphText.drawRegionRight = currentLocation.X + currentSize.Width + 4;
			graphText.drawRegionBottom = currentLocation.Y + currentSize.Height + 4;
		}

		/// <summary>
		/// Draws a one-pixel outline just outside the box, then eight handles, each as an outer
		/// rectangle WI by HSS with an inner rectangle inset by 1. Callers use it in pairs around a
		/// change: SizeTextBox calls it before and after moving the box, and the commit path calls
		/// it once more.
		/// </summary>
		void DrawTextBoxSizeHandles()
		{
			Point textBoxPoint = mTextBox.Location;
			Size textBoxSize = mTextBox.Size;

			const int WI = 6;
			const int HSS = 6;

			GraphDrawXorBasicRegion(textBoxPoint.X -1, textBoxPoint.Y -1, textBoxPoint.X + textBoxSize.Width +1, textBoxPoint.Y + textBoxSize.Height +1);

			//
			// top left outside handle
			//
			GraphDrawXorBasicRegion(textBoxPoint.X - WI, textBoxPoint.Y - HSS,
									textBoxPoint.X, textBoxPoint.Y);
			GraphDrawXorBasicRegion(textBoxPoint.X - WI + 1, textBoxPoint.Y - HSS +1,
									textBoxPoint.X -1, textBoxPoint.Y - 1);


			//
			// bottom left outside handle
			//
			GraphDrawXorBasicRegion(textBoxPoint.X - WI, textBoxPoint.Y + HSS + textBoxSize.Height,
									textBoxPoint.X, textBoxPoint.Y + textBoxSize.Height);
			GraphDrawXorBasicRegion(textBoxPoint.X - WI + 1, textBoxPoint.Y + HSS + textBoxSize.Height +1,
									textBoxPoint.X -1, textBoxPoint.Y + textBoxSize.Height -1);


			//
			// top right outside handle
			//
			GraphDrawXorBasicRegion(textBoxPoint.X + WI + textBoxSize.Width, textBoxPoint.Y - HSS,
									textBoxPoint.X + textBoxSize.Width, textBoxPoint.Y);
			GraphDrawXorBasicRegion(textBoxPoint.X + WI + textBoxSize.Width +1, textBoxPoint.Y - HSS +1,
									textBoxPoint.X + textBoxSize.Width -1, textBoxPoint.Y - 1);



			//
			// bottom right outside handle
			//
			GraphDrawXorBasicRegion(textBoxPoint.X + WI + textBoxSize.Width, textBoxPoint.Y + HSS + textBoxSize.Height,
									textBoxPoint.X + textBoxSize.Width, textBoxPoint.Y + textBoxSize.Height);
			GraphDrawXorBasicRegion(textBoxPoint.X + WI + textBoxSize.Width +1, textBoxPoint.Y + HSS + textBoxSize.Height +1,
									textBoxPoint.X + textBoxSize.Width -1, textBoxPoint.Y + textBoxSize.Height - 1);




			//
			// left outside middle handle
			//
			GraphDrawXorBasicRegion(textBoxPoint.X - WI, textBoxPoint.Y + (textBoxSize.Height/2) - (HSS/2),
									textBoxPoint.X, textBoxPoint.Y + (textBoxSize.Height/2) + (HSS/2));
			GraphDrawXorBasicRegion(textBoxPoint.X - WI + 1, textBoxPoint.Y + (textBoxSize.Height/2) - (HSS/2) +1,
									textBoxPoint.X -1, textBoxPoint.Y + (textBoxSize.Height/2) + (HSS/2) -1);



			//
			// right outside middle handle
			//
			GraphDrawXorBasicRegion(textBoxPoint.X + WI + textBoxSize.Width, textBoxPoint.Y + (textBoxSize.Height/2) - (HSS/2),
									textBoxPoint.X + textBoxSize.Width, textBoxPoint.Y + (textBoxSize.Height/2) + (HSS/2));
			GraphDrawXorBasicRegion(textBoxPoint.X + WI + textBoxSize.Width +1, textBoxPoint.Y + (textBoxSize.Height/2) - (HSS/2) +1,
									textBoxPoint.X + textBoxSize.Width -1, textBoxPoint.Y + (textBoxSize.Height/2) + (HSS/2) -1);

			//
			// top centre outside handle
			//
			GraphDrawXorBasicRegion(textBoxPoint.X + (WI/2) + (textBoxSize.Width/2), textBoxPoint.Y - HSS,
									textBoxPoint.X + (textBoxSize.Width/2) - (WI/2), textBoxPoint.Y);
			GraphDrawXorBasicRegion(textBoxPoint.X + (WI/2) + (textBoxSize.Width/2) +1, textBoxPoint.Y - HSS +1,
									textBoxPoint.X + (textBoxSize.Width/2) - (WI/2) - 1, textBoxPoint.Y - 1);

			//
			// bottom centre outside handle
			//
			GraphDrawXorBasicRegion(textBoxPoint.X + (WI/2) + (textBoxSize.Width/2), textBoxPoint.Y + HSS + textBoxSize.Height,
									textBoxPoint.X + (textBoxSize.Width/2) - (WI/2), textBoxPoint.Y + textBoxSize.Height);
			GraphDrawXorBasicRegion(textBoxPoint.X + (WI/2) + (textBoxSize.Width/2) +1, textBoxPoint.Y + HSS + textBoxSize.Height +1,
									textBoxPoint.X + (textBoxSize.Width/2) - (WI/2) - 1, textBoxPoint.Y + textBoxSize.Height - 1);
		}

		/// <summary>
		/// Resizes the box while a handle is being dragged; nothing happens in SizeNone. Left and
		/// top handles move the edge to the mouse and grow the size by the distance moved, so the
		/// opposite edges stay put. Example: box at (200,100), 100 by 20, dragged top-left to
		/// (190,95) becomes (190,95), 110 by 25.
		/// </summary>
		void SizeTextBox(Point mousePoint)
		{
			if (mTextSizeMode != textBoxMoveMode.SizeNone)
			{
				// This call uses the old location and size, so it runs before the box changes.
				DrawTextBoxSizeHandles();

				Point textBoxPoint = mTextBox.Location;
				Size textBoxSize = mTextBox.Size;
				Size newSize = new Size(textBoxSize.Width, textBoxSize.Height);
				Point newPoint = new Point(textBoxPoint.X, textBoxPoint.Y);

				switch (mTextSizeMode)
				{
					case (textBoxMoveMode.SizeTopLeft):
						newSize.Width += textBoxPoint.X - mousePoint.X;
						newSize.Height += textBoxPoint.Y - mousePoint.Y;
						newPoint.X = mousePoint.X;
						newPoint.Y = mousePoint.Y;
						break;
					case (textBoxMoveMode.SizeBottomLeft):
						newSize.Width += textBoxPoint.X - mousePoint.X;
						// Bottom and right handles grow the size by the gap between the mouse and
						// the current far edge; the location is unchanged.
						newSize.Height += mousePoint.Y - (textBoxPoint.Y + textBoxSize.Height);
						newPoint.X = mousePoint.X;
						break;
					case (textBoxMoveMode.SizeMiddleLeft):
						newSize.Width += textBoxPoint.X - mousePoint.X;
						newPoint.X = mousePoint.X;
						break;
					case (textBoxMoveMode.SizeTopRight):
						newSize.Width += mousePoint.X - (textBoxPoint.X + textBoxSize.Width);
						newSize.Height += textBoxPoint.Y - mousePoint.Y;
						newPoint.Y = mousePoint.Y;
						break;
					case (textBoxMoveMode.SizeBottomRight):
						newSize.Width += mousePoint.X - (textBoxPoint.X + textBoxSize.Width);
						newSize.Height += mousePoint.Y - (textBoxPoint.Y + textBoxSize.Height);
						break;
					case (textBoxMoveMode.SizeMiddleRight):
						newSize.Width += mousePoint.X - (textBoxPoint.X + textBoxSize.Width);
						break;
					case (textBoxMoveMode.SizeMiddleTop):
						newSize.Height += textBoxPoint.Y - mousePoint.Y;
						newPoint.Y = mousePoint.Y;
						break;
					case (textBoxMoveMode.SizeMiddleBottom):
						newSize.Height += mousePoint.Y - (textBoxPoint.Y + textBoxSize.Height);
						break;
				}
				// The box is hidden while it is moved and resized. Draw repaints the area of the
				// old box, and then the handles are drawn at the new position.
				mTextBox.Hide();
				mTextBox.Location = newPoint;
				mTextBox.Size = newSize;
				mTextBox.Show();
				Draw(textBoxPoint.X, textBoxPoint.Y, 
					textBoxPoint.X + textBoxSize.Width, textBoxPoint.Y + textBoxSize.Height);
				DrawTextBoxSizeHandles();
			}
		}

		public void SetVerticalScrollBar(VScrollBar scrollBar)
		{
			mVScrollBar = scrollBar;
		}

		public void SetHorizontalScrollBar(HScrollBar scrollBar)
		{
			mHScrollBar = scrollBar;
		}
		
		/// <summary>
		/// Builds the right-click menu into mGraphMenu but leaves ContextMenu null;
		/// UpdateGraphRightClickMenu attaches it only when there is a current graph. It must run
		/// before UpdateGraphRightClickMenu can set check marks, because that method skips the item
		/// arrays while they are null.
		/// </summary>
		public void CreateGraphRightClickMenu()
		{
			MenuItem [] rightClickMenuItemArray;

			// Eight fixed entries at indexes 0 to 7, followed by derived entries at 8 onward.
			// GetDerivedMenuItemsCount is called again in the loop below, so an override must
			// return the same count both times.
			rightClickMenuItemArray = new MenuItem[8 + GetDerivedMenuItemsCount()];
			
			
			mZoomMenuItems = new MenuItem[12];
			mZoomMenuItems[0] = new MenuItem(mTranslatableText.zoomXYText, new System.EventHandler(graphMenuZoomXY));
			mZoomMenuItems[1] = new MenuItem(mTranslatableText.zoomXText, new System.EventHandler(graphMenuZoomX));
			mZoomMenuItems[2] = new MenuItem(mTranslatableText.zoomYText, new System.EventHandler(graphMenuZoomY));
			mZoomMenuItems[3] = new MenuItem("-");
			mZoomMenuItems[4] = new MenuItem(mTranslatableText.zoomDayText, new System.EventHandler(graphMenuZoomDay));
			mZoomMenuItems[5] = new MenuItem(mTranslatableText.zoomWeekText, new System.EventHandler(graphMenuZoomWeek));
			mZoomMenuItems[6] = new MenuItem(mTranslatableText.zoomMonthText, new System.EventHandler(graphMenuZoomMonth));
			mZoomMenuItems[7] = new MenuItem("-");
			mZoomMenuItems[8] = new MenuItem(mTranslatableText.zoomTimePeriodText, new System.EventHandler(graphMenuTimePeriod));
			mZoomMenuItems[9] = new MenuItem("-");
			mZoomMenuItems[GRAPH_INITIAL_GRAPH_COUNT] = new MenuItem(mTranslatableText.zoomOutText, new System.EventHandler(graphMenuZoomOut));
			mZoomMenuItems[GRAPH_MAX_Y_SCALE_WIDTH] = new MenuItem(mTranslatableText.zoomFullText, new System.EventHandler(graphMenuZoomRestore));
			MenuItem zoomMenuItems = new MenuItem(mTranslatableText.zoomText, mZoomMenuItems);

			rightClickMenuItemArray[0] = zoomMenuItems;

			// The order of these items must match the indexes checked by the line-type switch in
			// UpdateGraphRightClickMenu, from 0 for Line to 7 for Ribbon.
			mLineTypeMenuItems = new MenuItem[8];
			mLineTypeMenuItems[0] = new MenuItem(mTranslatableText.typeLineText, new System.EventHandler(graphMenuLineTypeLine));
			mLineTypeMenuItems[1] = new MenuItem(mTranslatableText.typeFilledLineText, new System.EventHandler(graphMenuLineTypeLineFilled));
			mLineTypeMenuItems[2] = new MenuItem(mTranslatableText.typeStepLine, new System.EventHandler(graphMenuLineTypeStepLine));
			mLineTypeMenuItems[3] = new MenuItem(mTranslatableText.typeStepLineFilled, new System.EventHandler(graphMenuLineTypeStepLineFilled));
			mLineTypeMenuItems[4] = new MenuItem(mTranslatableText.typeBarText, new System.EventHandler(graphMenuLineTypeBar));
			mLineTypeMenuItems[5] = new MenuItem(mTranslatableText.typeBarSpaced, new System.EventHandler(graphMenuLineTypeBarSpaced));
			mLineTypeMenuItems[6] = new MenuItem(mTranslatableText.typePointsText, new System.EventHandler(graphMenuLineTypePoints));
			mLineTypeMenuItems[7] = new MenuItem(mTranslatableText.typeRibbonText, new System.EventHandler(graphMenuLineTypeRibbon));
			MenuItem lineTypeMenuItems = new MenuItem(mTranslatableText.typeText, mLineTypeMenuItems);
			rightClickMenuItemArray[1] = lineTypeMenuItems;


			mGraph3DItem = new MenuItem(mTranslatableText.display3D, new System.EventHandler(graphMenu3D));
			rightClickMenuItemArray[2] = mGraph3DItem;

			MenuItem dashItem = new MenuItem("-");
			rightClickMenuItemArray[3] = dashItem;

			MenuItem textItem = new MenuItem(mTranslatableText.addText, new System.EventHandler(graphMenuText));
			rightClickMenuItemArray[4] = textItem;
			MenuItem textPointItem = new MenuItem(mTranslatableText.addPointText, new System.EventHandler(graphMenuPointText));
			rightClickMenuItemArray[5] = textPointItem;

			MenuItem dashItem2 = new MenuItem("-");
			rightClickMenuItemArray[6] = dashItem2;
			MenuItem removeItem = new MenuItem(mTranslatableText.removeGraphText, new System.EventHandler(graphMenuRemove));
			rightClickMenuItemArray[7] = removeItem;

			for (int i = 0; i < GetDerivedMenuItemsCount(); i++)
			{
				rightClickMenuItemArray[8+i] = this.CreateDerivedMenuItem(i);
			}

			// The menu is kept in mGraphMenu and not attached yet.
			mGraphMenu = new ContextMenu(rightClickMenuItemArray);
			
			ContextMenu = null;
		}

		/// <summary>
		/// Subclass hook for extra top-level menu entries; the default adds none.
		/// </summary>
		public virtual int GetDerivedMenuItemsCount()
		{
			return 0;
		}

		/// <summary>
		/// Called once for each index below GetDerivedMenuItemsCount, so with the default count of
		/// 0 it is never reached.
		/// </summary>
		public virtual MenuItem CreateDerivedMenuItem(int itemNumber)
		{
			return null;
		}

		/// <summary>
		/// Called each time the menu is attached for a current graph, so a subclass can refresh its
		/// own entries.
		/// </summary>
		public virtual void UpdateDerivedMenuItemsForCurrentGraph()
		{
		}

		/// <summary>
		/// Attaches or detaches the menu according to GetCurrentGraph, then clears every check mark
		/// and sets only the applicable ones: 3D, the current graph's line type, and the active
		/// zoom mode.
		/// </summary>
		void UpdateGraphRightClickMenu()
		{
			int graphIndex;

			if (GetCurrentGraph() >= 0)
			{
				ContextMenu = mGraphMenu;
				this.UpdateDerivedMenuItemsForCurrentGraph();
			}
			else
			{
				ContextMenu = null;
			}

			if (mGraph3DItem != null)
			{
				mGraph3DItem.Checked = false;
				if (this.Get3D())
				{
					mGraph3DItem.Checked = true;
				}
			}

			if (mLineTypeMenuItems != null)
			{
				for (int i = 0; i < mLineTypeMenuItems.Length; i++)
				{
					mLineTypeMenuItems[i].Checked = false;
				}
				graphIndex = GetCurrentGraph();
				if (graphIndex >= 0)
				{
					if (mGraphData[graphIndex] != null)
						switch (mGraphData[graphIndex].graphData.graphLineType)
						{
							case NorveTorData.GraphLineType.Line:
								mLineTypeMenuItems[0].Checked = true;
								break;

							case NorveTorData.GraphLineType.LineFilled:
								mLineTypeMenuItems[1].Checked = true;
								break;

							case NorveTorData.GraphLineType.StepLine:
								mLineTypeMenuItems[2].Checked = true;
								break;

							case NorveTorData.GraphLineType.StepLineFilled:
								mLineTypeMenuItems[3].Checked = true;
								break;

							case NorveTorData.GraphLineType.Bar:
								mLineTypeMenuItems[4].Checked = true;
								break;

							case NorveTorData.GraphLineType.BarSpaced:
								mLineTypeMenuItems[5].Checked = true;
								break;

							case NorveTorData.GraphLineType.Points:
								mLineTypeMenuItems[6].Checked = true;
								break;

							case NorveTorData.GraphLineType.Ribbon:
								mLineTypeMenuItems[7].Checked = true;
								break;
						}
				}
			}

			if (mZoomMenuItems != null)
			{
				for (int i = 0; i < mZoomMenuItems.Length; i++)
				{
					mZoomMenuItems[i].Checked = false;
				}
				
				// Zoom items are checked only with repeatZoom set, and only for the three start
				// modes at indexes 0 to 2; day, week and month are never checked.
				if (mGraphFlags.repeatZoom)
				{
					switch ((GraphMode) GetGraphMode())
					{
						case GraphMode.ZoomStart:
							mZoomMenuItems[0].Checked = true;
							break;

						case GraphMode.ZoomXStart:
							mZoomMenuItems[1].Checked = true;
							break;

						case GraphMode.ZoomYStart:
							mZoomMenuItems[2].Checked = true;
							break;
					}
				}
			}
		}

		/// <summary>
		/// Each zoom handler clears mRightClickMenuDisplayed and sets the zoom mode flag, then
		/// refreshes the menu so its check marks reflect the new mode.
		/// </summary>
		void graphMenuZoomXY(Object sender, System.EventArgs e)
		{
			mRightClickMenuDisplayed = false;
			SetZoomRegionFlag();
			UpdateGraphRightClickMenu();
		}

		void graphMenuZoomX(Object sender, System.EventArgs e)
		{
			mRightClickMenuDisplayed = false;
			SetZoomXRegionFlag();
			UpdateGraphRightClickMenu();
		}

		void graphMenuZoomY(Object sender, System.EventArgs e)
		{
			mRightClickMenuDisplayed = false;
			SetZoomYRegionFlag();
			UpdateGraphRightClickMenu();
		}

		/// <summary>
		/// Day and week zooms follow the same steps as the other zoom handlers, although the
		/// refresh never checks their items.
		/// </summary>
		void graphMenuZoomDay(Object sender, System.EventArgs e)
		{
			mRightClickMenuDisplayed = false;
			SetZoomDayFlag();
			UpdateGraphRightClickMenu();
		}

		void graphMenuZoomWeek(Object sender, System.EventArgs e)
		{
			mRightClickMenuDisplayed = false;
			SetZoomWeekFlag();
			UpdateGraphRightClickMenu();
		}
    }
}
