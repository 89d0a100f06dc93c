/*
 * Handles the view-changing side of the graph control: scroll events, zooming, option and mode
 * flags, fonts, and mapping screen positions to time and Y values. A scroll event turns a scroll
 * bar value into a new visible time or Y window, then recalculates and redraws.
 * PositionVerticalScrollBar and PositionHorizontalScrollBar do the reverse, turning the visible
 * window back into scroll bar ranges, and UpdateDisplayAndScrollPosition runs recalc, both scroll
 * bar updates and a redisplay in that order. Before zooming, each graph's current window is pushed
 * onto its zoom list, which ZoomOut pops until it is empty and then falls back to ZoomFull. The
 * graph at mGraphDrawOrder[0] is the reference: its Y range, sample step and data length drive
 * zoom, snapping and scroll bar sizing for every graph.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace norvetor
{
	public partial class NorveTor : System.Windows.Forms.Control
	{
		/// <summary>
		/// Moves every drawn graph's visible Y window to match a vertical scroll bar value and
		/// returns true only when the value differed from the last one handled, so repeated events
		/// for the same position do no work.
		/// </summary>
		public bool VerticalScrollEvent(long scrollPosition)
		{
			float graphLines=0;
			bool returnStatus=false;

			if(scrollPosition != mLastVerticalScrollValue)
			{
				mLastVerticalScrollValue = scrollPosition;
				// The scroll value is inverted against the stored maximum because
				// PositionVerticalScrollBar sets the thumb as max minus the offset. For example,
				// with max 8, position 6, displayYMinValue 0 and yAxisIncrement 10, the offset is
				// 2 and yVisibleMin becomes 20.
				scrollPosition = mVertScrollMaxValue - scrollPosition;
				for(int graphNumber=0;graphNumber<mMaxGraphs;graphNumber++)
				{
					if(mGraphDrawOrder[graphNumber] >= 0 && mGraphData[mGraphDrawOrder[graphNumber]] != null)
					{
						NorveTorDisplayStatus norveTorDisplayStatus=mGraphData[mGraphDrawOrder[graphNumber]].mGraphDataStatus;	
				
						// The current window height is kept so that scrolling only shifts the
						// window and never resizes it.
						graphLines = norveTorDisplayStatus.graphYVisible.yVisibleMax - norveTorDisplayStatus.graphYVisible.yVisibleMin; 
						norveTorDisplayStatus.graphYVisible.yVisibleMin=norveTorDisplayStatus.displayYMinValue+(float)scrollPosition*norveTorDisplayStatus.graphYVisible.yAxisIncrement;
						if(norveTorDisplayStatus.graphYVisible.yVisibleMin < norveTorDisplayStatus.displayYMinValue)
						{
							norveTorDisplayStatus.graphYVisible.yVisibleMin = norveTorDisplayStatus.displayYMinValue;
						}		
						norveTorDisplayStatus.graphYVisible.yVisibleMax = norveTorDisplayStatus.graphYVisible.yVisibleMin + graphLines; 

						// When the shifted window passes the top of the display range, it is
						// pushed back down and keeps its full height, so the window always ends at
						// displayYMaxValue.
						if(norveTorDisplayStatus.graphYVisible.yVisibleMax > norveTorDisplayStatus.displayYMaxValue)
						{
							norveTorDisplayStatus.graphYVisible.yVisibleMax = norveTorDisplayStatus.displayYMaxValue;
							norveTorDisplayStatus.graphYVisible.yVisibleMin = norveTorDisplayStatus.graphYVisible.yVisibleMax - graphLines;
						}
					}
				}
				mRedrawType = GraphRedrawType.VerticalScroll;
				CalcGraphSize();
				ReDisplayGraph(GraphRedrawType.VerticalScroll);
				returnStatus=true;
			}
			return returnStatus;
		}
		/// <summary>
		/// Moves the visible time window to match a horizontal scroll bar value. It returns true
		/// and redraws only when the clamped window actually moved, so a scroll inside a clamped
		/// edge costs nothing.
		/// </summary>
		public bool HorizontalScrollEvent(long scrollPosition)
		{
			long visibleTimeMin;
			long visibleTimeMax;
			long visibleGraphTimeSpan;
			bool returnStatus=false;

			if(scrollPosition != mLastHorizontalScrollValue)
			{
				visibleTimeMin = mGraphSize.visibleTimeMin;
				visibleTimeMax = mGraphSize.visibleTimeMax;
				visibleGraphTimeSpan = mGraphSize.visibleTimeMax-mGraphSize.visibleTimeMin;

				// Time is measured from the anchor that PositionHorizontalScrollBar stored, not
				// from zero. For example, with scrollStartTime 1000, scrollStartValue 50 and
				// scrollTimeIncrement 60, position 52 gives visibleTimeMin 1120, and
				// visibleTimeMax keeps the old span.
				mGraphSize.visibleTimeMin = mGraphSize.scrollStartTime + (scrollPosition-mGraphSize.scrollStartValue)*mGraphSize.scrollTimeIncrement;
				mGraphSize.visibleTimeMax = mGraphSize.visibleTimeMin + visibleGraphTimeSpan;

				// Both ends are clamped so that the window keeps its span and stays within
				// graphSizeXMin..graphSizeXMax. The upper clamp is checked last, so it wins if the
				// span is wider than the graph.
				if(mGraphSize.visibleTimeMin < mGraphSize.graphSizeXMin)
				{
					mGraphSize.visibleTimeMin = mGraphSize.graphSizeXMin;
					mGraphSize.visibleTimeMax = mGraphSize.graphSizeXMin + visibleGraphTimeSpan;
				}		

				if(mGraphSize.visibleTimeMax > mGraphSize.graphSizeXMax)
				{
					mGraphSize.visibleTimeMax=mGraphSize.graphSizeXMax;
					mGraphSize.visibleTimeMin=mGraphSize.graphSizeXMax-visibleGraphTimeSpan;
				}	

				// The last value is recorded even when the clamped window has not changed, so the
				// same position is not handled again.
				mLastHorizontalScrollValue=scrollPosition;
				if(visibleTimeMin != mGraphSize.visibleTimeMin || visibleTimeMax != mGraphSize.visibleTimeMax)
				{
					mRedrawType = GraphRedrawType.HorizontalScroll;
					CalcGraphSize();
					ReDisplayGraph(GraphRedrawType.HorizontalScroll);	
					returnStatus=true;
				}
			}
			return returnStatus;
		}
		/// <summary>
		/// This is the common refresh after the view window changes. The graph size is recalculated
		/// first, because the scroll bar positions are derived from it.
		/// </summary>
		private void UpdateDisplayAndScrollPosition()
		{
			CalcGraphSize();
			PositionVerticalScrollBar();
			PositionHorizontalScrollBar();
			ReDisplayGraph(GraphRedrawType.Redisplay);	
		}
		public void SetGridModeFlag(bool mode)
		{
			SetGridModeFlag(mode,true);
		}
		/// <summary>
		/// Only the grid flag is changed. The graph region is redrawn when redraw is true, and the
		/// scroll state and scaling are left alone.
		/// </summary>
		public void SetGridModeFlag(bool mode,bool redraw)
		{
			mGraphFlags.displayGrid=mode;
			if(redraw)
			{
				ReDisplayGraph(GraphRedrawType.UpdateGraphRegion);
			}
		}
		private void SetGraphOptions(bool cursorLineFlag,bool gridFlag,bool snapToGraphFlag,bool yAxisZeroFlag,bool displayGraphTextFlag,bool highlightHighlightDataFlag,bool alignDayMonthBoundary)
		{
			SetGraphOptions(cursorLineFlag,gridFlag,snapToGraphFlag,yAxisZeroFlag,displayGraphTextFlag,highlightHighlightDataFlag,alignDayMonthBoundary,false);
		}
		/// <summary>
		/// Applies all option flags at once and then does the single heaviest refresh that the
		/// changes need. A day/month alignment change rescales and does a full update. Otherwise a
		/// zero-line change rescales and restores the same time window. Otherwise a grid, text or
		/// highlight change redraws the graph region. Otherwise a cursor-line change only removes
		/// the cursor line.
		/// </summary>
		private void SetGraphOptions(bool cursorLineFlag,bool gridFlag,bool snapToGraphFlag,bool yAxisZeroFlag,bool displayGraphTextFlag,bool highlightHighlightDataFlag,bool alignDayMonthBoundary,bool forceFullRecalcAndRedisplay)
		{
			bool cursorLineFlagChanged=false;
			bool displayRedrawNeeded=false;
			bool zeroLineFlagChanged=false;
			bool alignDayMonthFlagChanged=false;
			bool doRedisplay=false;
			long visibleTimeMinSave;
			long visibleTimeMaxSave;
			
			if(alignDayMonthBoundary != mGraphFlags.alignDayMonthBoundary)
			{
				mGraphFlags.alignDayMonthBoundary=alignDayMonthBoundary;
				alignDayMonthFlagChanged = true;
			}
			if(mGraphFlags.displayCursorLine != cursorLineFlag)
			{
				mGraphFlags.displayCursorLine=cursorLineFlag;
				cursorLineFlagChanged=true;
			}
			if(mGraphFlags.displayGrid != gridFlag)
			{
				mGraphFlags.displayGrid=gridFlag;
				displayRedrawNeeded=true;
			}
			// Snapping is always forced off on a data X axis, whatever the caller passes.
			// SetSnapModeFlag applies the same rule.
			mGraphFlags.snapToGraph=snapToGraphFlag;
			if(mGraphXAxisType == GraphAxisType.DataAxis)
			{
				mGraphFlags.snapToGraph=false;
			}
			if(mGraphFlags.displayYAxisZero != yAxisZeroFlag)
			{
				mGraphFlags.displayYAxisZero=yAxisZeroFlag;
				zeroLineFlagChanged=true;
			}
			if(mGraphFlags.displayGraphText != displayGraphTextFlag)
			{
				mGraphFlags.displayGraphText=displayGraphTextFlag;
				displayRedrawNeeded=true;
			}
			if(mGraphFlags.highlightHighlightData != highlightHighlightDataFlag)
			{
				mGraphFlags.highlightHighlightData=highlightHighlightDataFlag;
				displayRedrawNeeded=true;
			}

			// A forced recalculation asks for a full redisplay at the end. The two rescaling
			// branches below cancel that request, because they already redisplay through
			// UpdateDisplayAndScrollPosition or ZoomIn.
			if(forceFullRecalcAndRedisplay)
			{
				CalcGraphSize();
				doRedisplay = true;
			}

			if(alignDayMonthFlagChanged)
			{
				UpdateGraphScaling();
				UpdateDisplayAndScrollPosition();
				doRedisplay = false;
			}
			else if(zeroLineFlagChanged)
			{
				// The visible time span is saved before UpdateGraphScaling so that the following
				// ZoomIn can return to it. The Y range is reset to the first drawn graph's full
				// display range.
				visibleTimeMinSave = mGraphSize.visibleTimeMin;
				visibleTimeMaxSave = mGraphSize.visibleTimeMax;
				UpdateGraphScaling();
				ZoomIn(visibleTimeMinSave,visibleTimeMaxSave,mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.displayYMinValue,mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.displayYMaxValue);
				doRedisplay = false;
			}
			else if(displayRedrawNeeded)
			{
				// The partial region redraw is skipped when a full redisplay will follow anyway.
				if(!doRedisplay)
				{
					ReDisplayGraph(GraphRedrawType.UpdateGraphRegion);
				}
			}
			else if(cursorLineFlagChanged)
			{
				RemoveCursorLine();
			}

			if(doRedisplay)
			{
				ReDisplayGraph(GraphRedrawType.Redisplay);							
			}
		}
		/// <summary>
		/// Only stores these layout flags. Nothing is recalculated or redrawn, so the caller must
		/// trigger a refresh for them to show.
		/// </summary>
		public void SetGraphFlags(int noDisplayYaxisDivisionExtraSpace,bool displayXAxis,bool displayHideGraphTitles,bool displayYAxisName) 
		{
			mGraphFlags.noDisplayYaxisDivisionExtraSpace=noDisplayYaxisDivisionExtraSpace;
			mGraphFlags.displayXAxis= displayXAxis;
			mGraphFlags.displayHideGraphTitles= displayHideGraphTitles;
			mGraphFlags.displayYAxisName =displayYAxisName;
		}
		private void UpdateGraphTextFont(string textFontName,FontStyle textFontStyle,float textFontSize)
		{
			UpdateGraphTextFont(textFontName,textFontStyle,textFontSize,true);
		}
		/// <summary>
		/// Stores the new text font settings and rescales the font. With doRecalcAndRedisplay
		/// false, the caller can batch several font changes and refresh once. The axis and title
		/// variants below work the same way on their own fonts.
		/// </summary>
		private void UpdateGraphTextFont(string textFontName,FontStyle textFontStyle,float textFontSize,bool doRecalcAndRedisplay)
		{
			mTextFont.fontName = textFontName;
			mTextFont.fontStyle = textFontStyle;
			mTextFont.fontSize = textFontSize;
			ScaleGraphFont(ref mTextFont,true);
			if(doRecalcAndRedisplay)
			{
				CalcGraphSize();
				ReDisplayGraph(GraphRedrawType.Redisplay);
			}
		}
		private void UpdateGraphAxisFont(string axisFontName,FontStyle axisFontStyle,float axisFontSize)
		{
			UpdateGraphAxisFont(axisFontName,axisFontStyle,axisFontSize,true);
		}
		private void UpdateGraphAxisFont(string axisFontName,FontStyle axisFontStyle,float axisFontSize,bool doRecalcAndRedisplay)
		{
			this.mAxisFont.fontName = axisFontName;
			this.mAxisFont.fontStyle = axisFontStyle;
			this.mAxisFont.fontSize = axisFontSize;
			this.ScaleGraphFont(ref mAxisFont,true);
			if(doRecalcAndRedisplay)
			{
				this.CalcGraphSize();
				this.ReDisplayGraph(GraphRedrawType.Redisplay);
			}
		}
		private void UpdateGraphTitleFont(string titleFontName,FontStyle titleFontStyle,float titleFontSize)
		{
			UpdateGraphTitleFont(titleFontName,titleFontStyle,titleFontSize,true);
		}	
		private void UpdateGraphTitleFont(string titleFontName,FontStyle titleFontStyle,float titleFontSize,bool doRecalcAndRedisplay)
		{
			this.mTitleFont.fontName = titleFontName;
			this.mTitleFont.fontStyle = titleFontStyle;
			this.mTitleFont.fontSize = titleFontSize;
			this.ScaleGraphFont(ref mTitleFont,true);

			if(doRecalcAndRedisplay)
			{
				this.CalcGraphSize();
				this.ReDisplayGraph(GraphRedrawType.Redisplay);
			}
		}
		/// <summary>
		/// Changes the line type of the first drawn graph only. The graph is recalculated and
		/// redisplayed, and the cursor line removed, only when the type really changes and a first
		/// graph exists.
		/// </summary>
		public void SetCurrentGraphType(NorveTorData.GraphLineType graphLineType) 
		{
			if(mGraphDrawOrder[0] >= 0 && mGraphData[mGraphDrawOrder[0]] != null)
			{
				if(mGraphData[mGraphDrawOrder[0]].graphData.graphLineType != graphLineType) 
				{
					mGraphData[mGraphDrawOrder[0]].graphData.graphLineType = graphLineType;
					CalcGraphSize();
					RemoveCursorLine();
					ReDisplayGraph(GraphRedrawType.Redisplay);	
				}
			}
		}
		public bool Get3D() 
		{
			return mGraphFlags.display3DGraph;
		}
		public void Set3D(bool display3D) 
		{
			Set3DFlag(display3D,true);
		}
		/// <summary>
		/// The flag is stored whenever it changes. A refresh happens only when redraw is true and a
		/// first graph exists, so setting it with no graphs just takes effect on a later redraw.
		/// </summary>
		public void Set3DFlag(bool display3D,bool redraw) 
		{
			if(mGraphFlags.display3DGraph != display3D) 
			{
				mGraphFlags.display3DGraph = display3D;
				if(redraw && mGraphDrawOrder[0] >= 0 && mGraphData[mGraphDrawOrder[0]] != null)
				{
					CalcGraphSize();
					RemoveCursorLine();
					ReDisplayGraph(GraphRedrawType.Redisplay);	
				}
			}
		}
		/// <summary>
		/// Rescales the Y axis while keeping the current time window. The time window is saved,
		/// UpdateGraphScaling runs, and ZoomIn is called back to the first graph's full display Y
		/// range, which also pushes a zoom list entry.
		/// </summary>
		public void UpdateYaxisScaling() 
		{
			long visibleTimeMinSave;
			long visibleTimeMaxSave;

			if(mGraphDrawOrder[0] >= 0 && mGraphData[mGraphDrawOrder[0]].mGraphDataStatus != null)
			{
				visibleTimeMinSave = mGraphSize.visibleTimeMin;
				visibleTimeMaxSave = mGraphSize.visibleTimeMax;
				UpdateGraphScaling();
				ZoomIn(visibleTimeMinSave,visibleTimeMaxSave,mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.displayYMinValue,mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.displayYMaxValue);
			}
		}
		private void SetCursorLineModeFlag(bool displayCursorLine)
		{
			mGraphFlags.displayCursorLine=displayCursorLine;
			RemoveCursorLine();
		}
		private void SetSnapModeFlag(bool snapToGraph)
		{
			mGraphFlags.snapToGraph=snapToGraph;
			if(mGraphXAxisType == GraphAxisType.DataAxis)
			{
				mGraphFlags.snapToGraph=false;
			}
		}
		private void SetTextBorderFlag(bool displayGraphTextBorder)
		{
			mGraphFlags.displayGraphTextBorder=displayGraphTextBorder;
		}
		private void SetDisplayTextFlag(bool displayGraphText)
		{
			mGraphFlags.displayGraphText=displayGraphText;
			ReDisplayGraph(GraphRedrawType.UpdateGraphRegion);
		}
		public bool SetFontScalingFlag(bool allowFontScaling)	
		{
			return SetFontScalingFlag(allowFontScaling,true);
		}
		/// <summary>
		/// Returns the previous flag value. All three fonts are rescaled only when forceUpdate is
		/// set and the value actually changed. No layout recalculation or redraw happens here.
		/// </summary>
		public bool SetFontScalingFlag(bool allowFontScaling,bool forceUpdate)	
		{
			bool returnStatus;

			returnStatus = mGraphFlags.allowFontScaling;
			mGraphFlags.allowFontScaling=allowFontScaling;
			if(forceUpdate)
			{
				if(returnStatus != allowFontScaling)
				{
					ScaleGraphFont(ref mTextFont,true);
					ScaleGraphFont(ref mAxisFont,true);
					ScaleGraphFont(ref mTitleFont,true);
				}
			}
			return returnStatus;
		}
		/// <summary>
		/// For modes that have a selection or drag rectangle in progress, the XOR draw is called
		/// over the stored rectangle corners before the mode returns to Normal. mGraphModeLast is
		/// reset too, so no earlier mode is remembered.
		/// </summary>
		public void SetGraphModeNormal() 
		{
			switch(mGraphMode)
			{
				case GraphMode.ZoomEnd:
				case GraphMode.MoveText:
				case GraphMode.MovePointText:
				case GraphMode.ZoomXEnd:
				case GraphMode.MoveLevelLineText:
				case GraphMode.ZoomYEnd:
				case GraphMode.MarkXEnd:
					GraphDrawXorBasicRegion(mGraphAreaSelect.rectangleStartColumn,mGraphAreaSelect.rectangleStartLine,mGraphAreaSelect.rectangleEndColumn,mGraphAreaSelect.rectangleEndLine);
					break;
			}
			mGraphModeLast = GraphMode.Normal;
			SetGraphMode(GraphMode.Normal);
		}
		/// <summary>
		/// Toggles rectangle zoom mode: calling it during either zoom stage cancels back to Normal,
		/// and any other mode starts a new zoom selection. The X-only and Y-only variants below
		/// follow the same pattern with their own modes.
		/// </summary>
		public void SetZoomRegionFlag() 
		{
			GraphMode mode=GetGraphMode();

			if (mode == GraphMode.ZoomStart || mode == GraphMode.ZoomEnd)
			{
				SetGraphModeNormal();
			}
			else
			{
				SetGraphMode(GraphMode.ZoomStart);
			}
		}
		public void SetZoomXRegionFlag() 
		{
			GraphMode mode=GetGraphMode();

			if (mode == GraphMode.ZoomXStart || mode == GraphMode.ZoomXEnd)
			{
				SetGraphModeNormal();
			}
			else
			{
				SetGraphMode(GraphMode.ZoomXStart);
			}
		}
		public void SetZoomYRegionFlag() 
		{
			GraphMode mode=GetGraphMode();

			if (mode == GraphMode.ZoomYStart || mode == GraphMode.ZoomYEnd)
			{
				SetGraphModeNormal();
			}
			else
			{
				SetGraphMode(GraphMode.ZoomYStart);
			}
		}
		/// <summary>
		/// Any in-progress selection is ended through SetGraphModeNormal before the fixed-span zoom
		/// mode is entered. The week and month variants below do the same.
		/// </summary>
		public void SetZoomDayFlag() 
		{
			SetGraphModeNormal();
			SetGraphMode(GraphMode.ZoomDay);
		}
		public void SetZoomWeekFlag() 
		{
			SetGraphModeNormal();
			SetGraphMode(GraphMode.ZoomWeek);
		}
		public void SetZoomMonthFlag() 
		{
			SetGraphModeNormal();
			SetGraphMode(GraphMode.ZoomMonth);
		}
		/// <summary>
		/// Unlike the other mode setters, this one goes straight to MarkXStart without first
		/// calling SetGraphModeNormal.
		/// </summary>
		public void SetMarkXRegionDataFlag() 
		{
			SetGraphMode(GraphMode.MarkXStart);
		}
		/// <summary>
		/// mUpdateTextItemValid is cleared before text placement mode starts. SetPointTextModeFlag
		/// does the same for point text.
		/// </summary>
		public void SetTextModeFlag() 
		{
			SetGraphModeNormal();
			mUpdateTextItemValid=false;
			SetGraphMode(GraphMode.PositionText);
		}
		public void SetPointTextModeFlag() 
		{
			SetGraphModeNormal();
			mUpdateTextItemValid=false;
			SetGraphMode(GraphMode.PositionPointText);
		}
		/// <summary>
		/// Turns the selected screen rectangle into a zoom target. X columns are converted to
		/// snapped timestamps. In X-only zoom, the current Y window is kept; otherwise the
		/// rectangle lines are turned into Y values on the first drawn graph.
		/// </summary>
		private void ZoomInRegion()
		{
			long startTimeStampPosition;
			long endTimeStampPosition;
			float yMinPosition;
			float yMaxPosition;

			if(mGraphDrawOrder[0] >= 0)
			{
				startTimeStampPosition = GetXPositionOffset(mGraphAreaSelect.rectangleStartColumn,true);
				endTimeStampPosition = GetXPositionOffset(mGraphAreaSelect.rectangleEndColumn,true);
				
				if(mGraphMode == GraphMode.ZoomXEnd || mGraphMode == GraphMode.ZoomXStart)
				{
					yMinPosition = mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yVisibleMin;
					yMaxPosition = mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yVisibleMax;
				}
				else
				{
					// Screen Y grows downward while GetYPositionOffset measures up from the
					// bottom, so the rectangle's end line gives the lower Y value and its start
					// line the upper one when the drag went downward. ZoomIn swaps them if they
					// arrive reversed.
					yMinPosition = mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yVisibleMin+GetYPositionOffset(mGraphAreaSelect.rectangleEndLine,mGraphDrawOrder[0]);
					yMaxPosition = mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yVisibleMin+GetYPositionOffset(mGraphAreaSelect.rectangleStartLine,mGraphDrawOrder[0]);

				}
				ZoomIn(startTimeStampPosition,endTimeStampPosition,yMinPosition,yMaxPosition);
			}
		}
		public void ZoomIn(long zoomStartTime,long zoomEndTime,float yMin,float yMax)
		{
			ZoomIn(zoomStartTime, zoomEndTime,yMin,yMax,false);
		}
		/// <summary>
		/// Zooms every drawn graph to a time window and a Y window given in the first graph's
		/// units. Each graph's current view is first pushed onto its zoom list. The Y window is
		/// then mapped to each graph by its fraction of the first graph's display range. Finally,
		/// the time window is widened if needed so that it covers at least MIN_DISPLAY_RESOLUTION
		/// samples.
		/// </summary>
		public void ZoomIn(long zoomStartTime,long zoomEndTime,float yMin,float yMax,bool isEnsureVisibleZoom)
		{
			float yRange;
			float yMinFraction;
			float yMaxFraction;
			int graphCount;
			NorveTorDisplayStatus norveTorDisplayStatus;
			const int MIN_DISPLAY_RESOLUTION = 2;
			
			AdjustZoomInTimeSpanToDayMonthBoundary(ref zoomStartTime,ref zoomEndTime);
			
			if(mGraphDrawOrder[0] >= 0)
			{
				if(yMin > yMax)// switch Start and End Min and Max Values.
				{
					float yTemp;
					yTemp =  yMin;yMin=yMax;yMax=yTemp;
				}
				// The Y window becomes fractions of the first graph's range. For example, with a
				// range of 0..200, a window of 50..150 gives 0.25..0.75, and a graph whose range
				// is 0..40 then shows 10..30.
				yRange = mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.displayYMaxValue - mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.displayYMinValue;
				yMinFraction = (yMin - mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.displayYMinValue)/yRange;
				yMaxFraction = (yMax - mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.displayYMinValue)/yRange;
								
				for(graphCount=0;graphCount<mMaxGraphs;graphCount++)
				{
					if(mGraphDrawOrder[graphCount] >= 0 && mGraphData[mGraphDrawOrder[graphCount]] != null)
					{
						norveTorDisplayStatus=mGraphData[mGraphDrawOrder[graphCount]].mGraphDataStatus;

						// The view before the zoom is saved for every drawn graph, even when its Y
						// window does not change, so each ZoomOut step pops one entry from each
						// list.
						norveTorDisplayStatus.AddZoomInListItem(mGraphSize.visibleTimeMin,mGraphSize.visibleTimeMax
							,norveTorDisplayStatus.graphYVisible.yVisibleMin,norveTorDisplayStatus.graphYVisible.yVisibleMax);

						if(yMin != norveTorDisplayStatus.graphYVisible.yVisibleMin ||yMax != norveTorDisplayStatus.graphYVisible.yVisibleMax)
						{
							yRange = norveTorDisplayStatus.displayYMaxValue-norveTorDisplayStatus.displayYMinValue;
							norveTorDisplayStatus.graphYVisible.yVisibleMin=(yRange)*yMinFraction+norveTorDisplayStatus.displayYMinValue;
							norveTorDisplayStatus.graphYVisible.yVisibleMax=(yRange)*yMaxFraction+norveTorDisplayStatus.displayYMinValue;
						}
					}
				}
				// The first refresh applies the new Y windows. The time window is set afterwards
				// and a second refresh applies it.
				UpdateDisplayAndScrollPosition();				
				mGraphSize.visibleTimeMax = zoomEndTime;
				mGraphSize.visibleTimeMin = zoomStartTime;
				
				if(zoomStartTime > zoomEndTime)
				{
					long zoomTimeTemp;
					zoomTimeTemp = zoomEndTime; zoomEndTime = zoomStartTime; zoomStartTime = zoomTimeTemp;
				}
				// Dividing by the first graph's sample step counts the samples in the window. For
				// example, with sampleTimeTicks 10, a span of 15 covers 1 sample, which is below
				// 2. In that case the end becomes start + 20 and, if that passes
				// graphEndTimeUTCTicks, the window is shifted back so that it ends there.
				if((zoomEndTime - zoomStartTime)/mGraphData[mGraphDrawOrder[0]].graphData.dataInfo.sampleTimeTicks >= MIN_DISPLAY_RESOLUTION)
				{
					mGraphSize.visibleTimeMin = zoomStartTime;
					mGraphSize.visibleTimeMax = zoomEndTime;
				}
				else
				{
					// When the data has fewer than two samples, the narrow window set above is
					// kept as it is.
					if(mGraphData[mGraphDrawOrder[0]].graphData.dataInfo.length >= MIN_DISPLAY_RESOLUTION)
					{
						mGraphSize.visibleTimeMin = zoomStartTime;
						mGraphSize.visibleTimeMax = mGraphSize.visibleTimeMin + MIN_DISPLAY_RESOLUTION*mGraphData[mGraphDrawOrder[0]].graphData.dataInfo.sampleTimeTicks;
						if(mGraphSize.visibleTimeMax > mGraphData[mGraphDrawOrder[0]].graphData.dataInfo.graphEndTimeUTCTicks)
						{
							mGraphSize.visibleTimeMin -= (mGraphSize.visibleTimeMax - mGraphData[mGraphDrawOrder[0]].graphData.dataInfo.graphEndTimeUTCTicks);
							mGraphSize.visibleTimeMax = mGraphData[mGraphDrawOrder[0]].graphData.dataInfo.graphEndTimeUTCTicks;
						}
					}
				}
				UpdateDisplayAndScrollPosition();
			}
		}
		/// <summary>
		/// Rounds the zoom times only on a time X axis with day/month alignment turned on.
		/// </summary>
		private void AdjustZoomInTimeSpanToDayMonthBoundary(ref long zoomStartTime, ref long zoomEndTime)
		{
			if(mGraphXAxisType == GraphAxisType.TimeAxis)
			{
				if(mGraphFlags.alignDayMonthBoundary)
				{
					AdjustTimeSpanToDayMonthBoundary(ref zoomStartTime,ref zoomEndTime,true);
				}
			}
		}
		/// <summary>
		/// Picks a rounding step from the span between startTime and endTime: the step is the
		/// largest step that the span exceeds. Spans of 5 or less get no rounding. For example, a
		/// span of 2 hours gives a step of 60*60, and a span of 40 minutes gives 30*60.
		/// </summary>
		private void AdjustTimeSpanToDayMonthBoundary(ref long startTime,ref long endTime,bool adjustEndTime)
		{
			long timeRange;
			long startTimeAdjustment;
			long endTimeAdjustment;
			long adjustmentAmount = 5;
			bool adjustTime=true;
			long zoomStartDateUTC;
			long zoomEndDateUTC;
			DateTime zoomStartDateTime;
			DateTime zoomEndDateTime;
			
			zoomStartDateUTC = startTime;
			zoomEndDateUTC = startTime;
			
			zoomStartDateTime=Convert.ToDateTime(zoomStartDateUTC);
			zoomEndDateTime=Convert.ToDateTime(zoomEndDateUTC);

			timeRange = endTime-startTime;
			
			if (timeRange > 31*24*60*60)
			{
				zoomStartDateTime.AddDays(-zoomStartDateTime.Day+1);
				zoomEndDateTime.AddDays(-zoomEndDateTime.Day+1);
				adjustmentAmount=24*60*60;
			}
			else if(timeRange > 24*60*60)
			{
				adjustmentAmount=24*60*60;
			}
			else if(timeRange > 60*60)
			{
				adjustmentAmount=60*60;
			}
			else if(timeRange > 30*60)
			{
				adjustmentAmount=30*60;
			}
			else if(timeRange > 15*60)
			{
				adjustmentAmount=15*60;
			}
			else if(timeRange > 5*60)
			{
				adjustmentAmount=5*60;
			}
			else if(timeRange > 60)
			{
				adjustmentAmount=60;
			}
			else if(timeRange > 30)
			{
				adjustmentAmount=30;
			}
			else if(timeRange > 15)
			{
				adjustmentAmount=15;
			}
			else if(timeRange > 5)
			{
				adjustmentAmount=5;
			}
			else
			{
				adjustTime=false;
			}

			// The start is rounded down to a whole number of steps from the computed day base. The
			// end, when requested, is rounded the same way and then raised by one step if it was
			// not already on a boundary, so the adjusted window never ends before the original
			// end.
			if(adjustTime)
			{
				zoomStartDateUTC = DateToTicks(zoomStartDateTime.Year,zoomStartDateTime.Month+1,zoomStartDateTime.Day);
				startTimeAdjustment = startTime-zoomStartDateUTC;
				startTimeAdjustment = (startTimeAdjustment/adjustmentAmount)*adjustmentAmount;
				startTimeAdjustment += zoomStartDateUTC;
				startTime=startTimeAdjustment;

				if(adjustEndTime)
				{
					zoomEndDateUTC = DateToTicks(zoomEndDateTime.Year,zoomEndDateTime.Month+1,zoomEndDateTime.Day);
					endTimeAdjustment = endTime-zoomEndDateUTC;
					endTimeAdjustment = (endTimeAdjustment/adjustmentAmount)*adjustmentAmount;
					endTimeAdjustment += zoomEndDateUTC;
					if(endTime > endTimeAdjustment)
					{
						endTimeAdjustment += adjustmentAmount;
					}

					endTime=endTimeAdjustment;
				}
			}
		}
		/// <summary>
		/// Steps back one saved zoom level. When no graph has a saved level left, the view returns
		/// to the full extent.
		/// </summary>
		public void ZoomOut() 
		{
			if(!ZoomOutNoRedispaly())
			{
				ZoomFull();
			}
			else
			{
				UpdateDisplayAndScrollPosition();
			}
		}

		/// <summary>
		/// Pops the last saved view from every drawn graph's zoom list and restores each graph's Y
		/// window. The shared time window is overwritten by each graph in turn, so the last drawn
		/// graph with an entry decides it. The method returns true if any graph had an entry and
		/// does not refresh the display.
		/// </summary>
		private bool ZoomOutNoRedispaly() 
		{
			int graphCount;
			bool validZoomItem=false;

			for(graphCount=0;graphCount<mMaxGraphs;graphCount++)
			{
				if(mGraphDrawOrder[graphCount] >= 0 && mGraphData[mGraphDrawOrder[graphCount]] != null)
				{
					long visibleTimeMin;
					long visibleTimeMax;
					float graphYMin;
					float graphYMax;
					NorveTorDisplayStatus norveTorDisplayStatus=mGraphData[mGraphDrawOrder[graphCount]].mGraphDataStatus;
	
					if(norveTorDisplayStatus.RemoveLastZoomListItem(out visibleTimeMin,out visibleTimeMax,out graphYMin,out graphYMax))
					{
						validZoomItem=true;
						mGraphSize.visibleTimeMin = visibleTimeMin;
						mGraphSize.visibleTimeMax = visibleTimeMax;
						norveTorDisplayStatus.graphYVisible.yVisibleMin = graphYMin;
						norveTorDisplayStatus.graphYVisible.yVisibleMax =graphYMax;
					}
				}
			}
			return validZoomItem;
		}
		/// <summary>
		/// Clears every zoom history and shows the full time and Y extent. The display is refreshed
		/// only if the time window or some Y window was not already at its full extent.
		/// </summary>
		public void ZoomFull() 
		{
			int graphCount;
			bool redisplayGraph=false;
			NorveTorDisplayStatus norveTorDisplayStatus;
			
			for(graphCount=0;graphCount<mMaxGraphs;graphCount++)
			{
				if(mGraphDrawOrder[graphCount] >= 0 && mGraphData[mGraphDrawOrder[graphCount]] != null)
				{
					norveTorDisplayStatus=mGraphData[mGraphDrawOrder[graphCount]].mGraphDataStatus;
					norveTorDisplayStatus.DestroyZoomList();	
				}
			}
			if(mGraphSize.visibleTimeMin != mGraphSize.graphSizeXMin || mGraphSize.visibleTimeMax != mGraphSize.graphSizeXMax) 
			{
				redisplayGraph=true;
			}

			for(graphCount=0;graphCount<mMaxGraphs;graphCount++)
			{
				if(mGraphDrawOrder[graphCount] >= 0 && mGraphData[mGraphDrawOrder[graphCount]] != null)
				{
					norveTorDisplayStatus=mGraphData[mGraphDrawOrder[graphCount]].mGraphDataStatus;
					// Reversed display Y bounds are put back in order here, so the full view
					// always has its minimum below its maximum.
					if(norveTorDisplayStatus.displayYMinValue > norveTorDisplayStatus.displayYMaxValue)
					{
						float minMaxSwap=norveTorDisplayStatus.displayYMinValue;
						norveTorDisplayStatus.displayYMinValue = norveTorDisplayStatus.displayYMaxValue;
						norveTorDisplayStatus.displayYMaxValue = minMaxSwap;
					}
					if(norveTorDisplayStatus.graphYVisible.yVisibleMin != norveTorDisplayStatus.displayYMinValue || norveTorDisplayStatus.graphYVisible.yVisibleMax != norveTorDisplayStatus.displayYMaxValue) 
					{
						redisplayGraph=true;
						norveTorDisplayStatus.graphYVisible.yVisibleMin = norveTorDisplayStatus.displayYMinValue;
						norveTorDisplayStatus.graphYVisible.yVisibleMax = norveTorDisplayStatus.displayYMaxValue;
					}
				}
			}

			if(redisplayGraph)
			{
				mGraphSize.visibleTimeMin = mGraphSize.graphSizeXMin;
				mGraphSize.visibleTimeMax = mGraphSize.graphSizeXMax;

				UpdateDisplayAndScrollPosition();
			}
		}
		/// <summary>
		/// Sets the vertical scroll bar to the first graph's Y window, counted in yAxisIncrement
		/// steps. It returns 1 when the bar switches between the all-zero state used for full view
		/// and a real range, and 0 otherwise.
		/// </summary>
		private int PositionVerticalScrollBar()
		{
			float yMinStart;
			int updateStatus=0;
			long scrollMin;
			long scrollStart;
			long scrollMax;
			long scrollStep;
			long scrollPageStep;
			
			//Set Vertical Scroll Bar Position
			if(GetVerticalScrollBarPosition(out scrollMin,out scrollMax,out scrollStart,out scrollStep,out scrollPageStep))
			{
				long newScrollMin,newScrollStart,newScrollMax,newScrollStep,newScrollPageStep;

				// When there is no first graph, or its full Y range is showing, the bar gets
				// all-zero values, meaning there is nothing to scroll.
				if(mGraphDrawOrder[0] < 0 || (mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yVisibleMin == mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.displayYMinValue && 
					mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yVisibleMax == mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.displayYMaxValue))
				{
					newScrollMin=0;newScrollMax=0;newScrollStart=0;newScrollStep=0;newScrollPageStep=0;
				}
				else
				{
					float graphNumberOfYDivisions;
					float displayedNumberYUnits;
		
					// For example, a display range of 0..100 with increment 10 and a visible
					// window of 20..50 gives 10 divisions and an initial max of 11. The page step
					// is 3 + 1 = 4, the max becomes 11 - 4 + 1 = 8 and the start becomes 8 - 2 =
					// 6. VerticalScrollEvent turns 6 back into 8 - 6 = 2 steps, which is 20.
					graphNumberOfYDivisions = (mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.displayYMaxValue - mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.displayYMinValue)/mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yAxisIncrement;

					newScrollMin=1;
					newScrollMax=(long)graphNumberOfYDivisions+1;

					displayedNumberYUnits = (mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yVisibleMax-mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yVisibleMin)/mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yAxisIncrement;
					yMinStart = mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yVisibleMin-mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.displayYMinValue;
					yMinStart /= mGraphData[mGraphDrawOrder[0]].mGraphDataStatus.graphYVisible.yAxisIncrement;

					newScrollStep = 1;
					newScrollPageStep = ((long)displayedNumberYUnits+1);
					newScrollMax -= newScrollPageStep;
					newScrollMax++;

					newScrollStart = newScrollMax-(long)yMinStart;
					
					// The maximum is stored because VerticalScrollEvent inverts incoming positions
					// against it.
					mVertScrollMaxValue=newScrollMax;
				}
				if(newScrollStart>newScrollMax)
				{
					newScrollStart=newScrollMax;
				}

				if(newScrollStart < newScrollMin)
				{
					newScrollStart = newScrollMin;
				}
					
				// The scroll bar is written only when a value differs, so an unchanged view causes
				// no scroll bar update.
				if (scrollStart!=newScrollStart || scrollPageStep!=newScrollPageStep || scrollStep!=newScrollStep || scrollMax!=newScrollMax || scrollMin!=newScrollMin)
				{
					if( ((newScrollMin == 0 && newScrollMax == 0 && newScrollStart == 0 && newScrollStep == 0 && newScrollPageStep==0) ||
						(scrollMin == 0 && scrollMax == 0 && scrollStart == 0 && scrollStep == 0 && scrollPageStep==0) ))
					{
						updateStatus=1;
					}

					SetVerticalScrollBarPosition(newScrollMin,newScrollMax,newScrollStart,newScrollStep,newScrollPageStep);
				}
			}
			return updateStatus;
		}

		/// <summary>
		/// Sets the horizontal scroll bar for the visible time window, counted in display
		/// divisions. It also stores scrollStartValue and scrollStartTime as the anchor that
		/// HorizontalScrollEvent measures from. It returns 1 on a switch between the all-zero
		/// full-view state and a real range. Step and page step are read and written in the same
		/// order the getter and setter use.
		/// </summary>
		private int PositionHorizontalScrollBar()
		{
			int updateStatus=0;
			long scrollMin;
			long scrollStart;
			long scrollMax;
			long scrollStep;
			long scrollPageStep;
			long newScrollMin,newScrollStart,newScrollMax,newScrollStep,newScrollPageStep;
			
			if(GetHorizontalScrollBarPosition(out scrollMin,out scrollMax,out scrollStart,out scrollPageStep,out scrollStep))
			{
				if(mGraphSize.visibleTimeMin == mGraphSize.graphSizeXMin && mGraphSize.visibleTimeMax == mGraphSize.graphSizeXMax)
				{
					newScrollMin=0;newScrollMax=0;newScrollStart=0;newScrollStep=0;newScrollPageStep=0;
				}
				else
				{
					long gpn;
					long scrollTimeIncrementMultiple;
					double scrollTimeStart;
					long timeSpanToScroll;
					
					newScrollMin=1;
					mGraphSize.scrollTimeIncrement = mXTimePerDisplayDivision;
					// gpn is the number of display divisions across the whole graph. When it
					// reaches GRAPH_SCROLL_BAR_MAX_VALUE, the loop finds the smallest multiple k
					// with gpn/k no greater than that limit. For example, gpn three times the
					// limit gives k = 3, and each scroll unit then spans 3 divisions, capped at
					// the visible span rounded down to whole divisions.
					gpn = (mGraphSize.graphSizeXMax-mGraphSize.graphSizeXMin)/mGraphSize.scrollTimeIncrement;
					
					if(gpn < GRAPH_SCROLL_BAR_MAX_VALUE)
					{
						newScrollMax = gpn;
					}
					else
					{
						scrollTimeIncrementMultiple=1;

						for(scrollTimeIncrementMultiple=1;(gpn/scrollTimeIncrementMultiple) > GRAPH_SCROLL_BAR_MAX_VALUE;scrollTimeIncrementMultiple++);

						mGraphSize.scrollTimeIncrement *= scrollTimeIncrementMultiple;
						newScrollMax = (gpn/scrollTimeIncrementMultiple);

						timeSpanToScroll=(mGraphSize.visibleTimeMax-mGraphSize.visibleTimeMin)/mXTimePerDisplayDivision;
						timeSpanToScroll *= mXTimePerDisplayDivision;
						if(mGraphSize.scrollTimeIncrement > timeSpanToScroll)
						{
							mGraphSize.scrollTimeIncrement = timeSpanToScroll;
						}
					}
					
					// The thumb is placed by the window's midpoint as a fraction of the graph. For
					// example, with a graph of 0..1000, a visible window of 200..400 and 100
					// divisions of 10, the fraction is 0.3, 0.3 * 99 gives 29 and the start is 31.
					// The step of 20 units then narrows the range to 10..92.
					scrollTimeStart = ((double)mGraphSize.visibleTimeMin + (double)((mGraphSize.visibleTimeMax-mGraphSize.visibleTimeMin)/2) - (double)mGraphSize.graphSizeXMin)/((double)mGraphSize.graphSizeXMax-(double)mGraphSize.graphSizeXMin);
					scrollTimeStart *= ((double)(newScrollMax-newScrollMin));
					newScrollStart = newScrollMin + (long)scrollTimeStart+1;
					newScrollPageStep=1;
					newScrollStep = (mGraphSize.visibleTimeMax-mGraphSize.visibleTimeMin)/mGraphSize.scrollTimeIncrement;
					newScrollMin += newScrollStep/2-1;
					newScrollMax -= newScrollStep/2-1;
					newScrollMax++;

					mGraphSize.scrollStartValue = newScrollStart;
					mGraphSize.scrollStartTime = mGraphSize.visibleTimeMin;

					// A very wide step can push the minimum past the maximum, so the minimum is
					// kept one below the maximum.
					if (newScrollMin>newScrollMax)
					{
						newScrollMin=newScrollMax-1;
					}
				}
					
				if (scrollMax!=newScrollMax || newScrollPageStep!=scrollPageStep || newScrollStep!=scrollStep || newScrollMin!=scrollMin || newScrollStart!=scrollStart)
				{
					if( ((newScrollMin == 0 && newScrollMax == 0 && newScrollStart == 0 && newScrollStep == 0 && newScrollPageStep==0) ||
						(scrollMin == 0 && scrollMax == 0 && scrollStart == 0 && scrollStep == 0 && scrollPageStep==0) ))
					{
						updateStatus=1;
					}
					SetHorizontalScrollBarPosition(newScrollMin,newScrollMax,newScrollStart,newScrollPageStep,newScrollStep);
				}
			}
			return updateStatus;
		}
		//Convert a screen Y position into a Y value offset from the bottom of the graph region
		private float GetYPositionOffset(int cursorPosition,int graphNumber)
		{
			float displayedYRange;
			long displayRange;
			float yPositionOffset=0;
			
			if(mGraphData[graphNumber] != null)
			{
				displayedYRange =  (mGraphData[graphNumber].mGraphDataStatus.graphYVisible.yVisibleMax - mGraphData[graphNumber].mGraphDataStatus.graphYVisible.yVisibleMin);
				displayRange = (mGraphRegion.bottom-mGraphRegion.top);
				yPositionOffset = (mGraphRegion.bottom-cursorPosition)*displayedYRange/displayRange;
			}
			return yPositionOffset;
		}
		//Convert a screen X position into a timestamp, optionally snapped to the sample grid
		private long GetXPositionOffset(int cursorPosition,bool snapStatus)
		{
			long timeStampOffset;
			double xTimeRange;
			long displayRange;

			cursorPosition -= mGraphRegion.left;
			
			xTimeRange = (mGraphSize.visibleTimeMax-mGraphSize.visibleTimeMin);
			displayRange =  (mGraphRegion.right-mGraphRegion.left);
			timeStampOffset = (long)(cursorPosition*xTimeRange/displayRange) + mGraphSize.visibleTimeMin;
			
			if(snapStatus && mGraphDrawOrder[0] >= 0)
			{
				timeStampOffset = (timeStampOffset-mGraphData[mGraphDrawOrder[0]].graphData.dataInfo.startTimeUTCTicks)/mGraphData[mGraphDrawOrder[0]].graphData.dataInfo.sampleTimeTicks*mGraphData[mGraphDrawOrder[0]].graphData.dataInfo.sampleTimeTicks+mGraphData[mGraphDrawOrder[0]].graphData.dataInfo.startTimeUTCTicks;
			}

			return(timeStampOffset);
		}
		/// <summary>
		/// Get the graph mouse tip  - the position when mouse down 
		/// </summary>
		public virtual int GetMouseRegionXOffset()
		{
			return(0);
		}
		/// <summary>
		/// Get the graph mouse tip  - the position when mouse down  
		/// </summary>
		public virtual int GetMouseRegionYOffset()
		{
			return(0);
		}
		/// <summary>
		/// Builds a zero-size region at the mouse point, shifted by the virtual offset methods,
		/// which return 0 here and can be overridden in a subclass.
		/// </summary>
		private basicRegion.BasicRegion GetMouseRegion(int mouseX,int mouseY)
		{
			basicRegion.BasicRegion pasteRegion = new basicRegion.BasicRegion();
	
			pasteRegion.left = mouseX+GetMouseRegionXOffset();
			pasteRegion.top = mouseY+GetMouseRegionYOffset();
			pasteRegion.bottom = pasteRegion.top;
			pasteRegion.right = pasteRegion.left;
			return pasteRegion;
		}	
	}
}
