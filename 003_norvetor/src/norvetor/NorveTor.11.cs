/*
 * Part of the NorveTor graph control. It holds the right-click menu handlers, keyboard handling,
 * the clipboard copy and printing, plus the enums and structs the control uses for colours, flags,
 * fonts, modes, text and axis ranges. Each menu handler first clears mRightClickMenuDisplayed,
 * then runs its action, and the mode, type and 3D handlers then call UpdateGraphRightClickMenu so
 * the menu shows the new state. ProcessCmdKey sends the arrow keys to empty virtual hooks and
 * sends Ctrl+C to copyGraphToClipboard. documentPrintPage resizes the control to the printable
 * area for the time it takes DrawGraph to run, then puts its layout back.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace norvetor
{
  public partial class NorveTor : Control {

    /// <summary>
    /// The menu flag is cleared first because picking an item closes the menu. The handler then
    /// sets the month zoom flag and refreshes the menu items.
    /// </summary>
    private void graphMenuZoomMonth(object sender, System.EventArgs e)
    {
      mRightClickMenuDisplayed = false;
      SetZoomMonthFlag();
      UpdateGraphRightClickMenu();
    }

    /// <summary>
    /// An empty hook for the time-period menu item; a derived control overrides it to supply the
    /// behaviour.
    /// </summary>
    public virtual void DoGraphMenuTimePeriod() {}

    private void graphMenuTimePeriod(object sender, System.EventArgs e)
    {
      mRightClickMenuDisplayed = false;
      DoGraphMenuTimePeriod();
      UpdateGraphRightClickMenu();
    }

    private void graphMenuZoomOut(object sender, System.EventArgs e)
    {
      mRightClickMenuDisplayed = false;
      ZoomOut();
    }

    private void graphMenuZoomRestore(object sender, System.EventArgs e)
    {
      mRightClickMenuDisplayed = false;
      ZoomFull();
    }

    /// <summary>
    /// The line-type handlers differ only in the NorveTorData.GraphLineType value they pass to
    /// SetCurrentGraphType. Each one then refreshes the menu.
    /// </summary>
    private void graphMenuLineTypeLine(object sender, System.EventArgs e)
    {
      mRightClickMenuDisplayed = false;
      SetCurrentGraphType(NorveTorData.GraphLineType.Line);
      UpdateGraphRightClickMenu();
    }

    private void graphMenuLineTypeLineFilled(object sender, System.EventArgs e)
    {
      mRightClickMenuDisplayed = false;
      SetCurrentGraphType(NorveTorData.GraphLineType.LineFilled);
      UpdateGraphRightClickMenu();
    }

    private void graphMenuLineTypeStepLine(object sender, System.EventArgs e)
    {
      mRightClickMenuDisplayed = false;
      SetCurrentGraphType(NorveTorData.GraphLineType.StepLine);
      UpdateGraphRightClickMenu();
    }

    private void graphMenuLineTypeStepLineFilled(object sender, System.EventArgs e)
    {
      mRightClickMenuDisplayed = false;
      SetCurrentGraphType(NorveTorData.GraphLineType.StepLineFilled);
      UpdateGraphRightClickMenu();
    }

    private void graphMenuLineTypeBar(object sender, System.EventArgs e)
    {
      mRightClickMenuDisplayed = false;
      SetCurrentGraphType(NorveTorData.GraphLineType.Bar);
      UpdateGraphRightClickMenu();
    }

    private void graphMenuLineTypeBarSpaced(object sender, System.EventArgs e)
    {
      mRightClickMenuDisplayed = false;
      SetCurrentGraphType(NorveTorData.GraphLineType.BarSpaced);
      UpdateGraphRightClickMenu();
    }

    private void graphMenuLineTypePoints(object sender, System.EventArgs e)
    {
      mRightClickMenuDisplayed = false;
      SetCurrentGraphType(NorveTorData.GraphLineType.Points);
      UpdateGraphRightClickMenu();
    }

    private void graphMenuLineTypeRibbon(object sender, System.EventArgs e)
    {
      mRightClickMenuDisplayed = false;
      SetCurrentGraphType(NorveTorData.GraphLineType.Ribbon);
      UpdateGraphRightClickMenu();
    }

    /// <summary>
    /// Toggles 3D by reading the current state with Get3D and writing back its inverse.
    /// </summary>
    private void graphMenu3D(object sender, System.EventArgs e)
    {
      mRightClickMenuDisplayed = false;
      Set3D(!Get3D());
      UpdateGraphRightClickMenu();
    }

    /// <summary>
    /// The text and point-text handlers only set a mode flag, and no menu refresh follows.
    /// </summary>
    private void graphMenuText(object sender, System.EventArgs e)
    {
      mRightClickMenuDisplayed = false;
      SetTextModeFlag();
    }

    private void graphMenuPointText(object sender, System.EventArgs e)
    {
      mRightClickMenuDisplayed = false;
      SetPointTextModeFlag();
    }

    private void graphMenuRemove(object sender, System.EventArgs e)
    {
      mRightClickMenuDisplayed = false;
      RemoveCurrentGraph();
    }

    #region CTRL+C
    /// <summary>
    /// These virtual methods are here to handle the arrow keys
    /// </summary>
    public virtual void DownKeyPressed(){}
    public virtual void UpKeyPressed() { }
    public virtual void LeftKeyPressed() { }
    public virtual void RightKeyPressed() { }
    #endregion

    #region Handling CTRL+C
    /// <summary>
    /// 0x100 and 0x104 are the Windows WM_KEYDOWN and WM_SYSKEYDOWN messages, so key releases fall
    /// through untouched. keyData includes the modifiers, so Keys.Control | Keys.C matches only
    /// Ctrl+C, not Ctrl+Shift+C, and an arrow key held with a modifier matches no case.
    /// </summary>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      if (msg.Msg == 0x100 || msg.Msg == 0x104)
      {
        switch (keyData)
        {
          case Keys.Down:
            {
              DownKeyPressed();
              break;
            }
          case Keys.Up:
            {
              UpKeyPressed();
              break;
            }
          case Keys.Left:
            {
              LeftKeyPressed();
              break;
            }
          case Keys.Right:
            {
              RightKeyPressed();
              break;
            }
          case Keys.Control | Keys.C:
            {
              copyGraphToClipboard();
              break;
            }
        }
      }
      // The base call runs for every key, handled or not, so the base class decides the return
      // value and the keys handled above are not reported as consumed.
      return base.ProcessCmdKey(ref msg, keyData);
    }
    #endregion


    #region Public Method to serve as the CTRL+C
    /// <summary>
    /// Copies the pixels shown on screen where the client area lies rather than drawing the graph
    /// again, so any window overlapping the control is captured too.
    /// </summary>
    public void copyGraphToClipboard()
    {
      // capture current screen contents to bitmap
      Size s = new Size();
      Rectangle r = this.ClientRectangle;
      // CopyFromScreen needs screen coordinates, so the client rectangle is converted from control
      // coordinates. For example, a client area at screen 100,200 gives left 100 and top 200, and
      // its pixels land at 0,0 in the bitmap.
      r = RectangleToScreen(r);
      int left = r.Left;
      int top = r.Top;
      s.Height = r.Height;
      s.Width = r.Width;
      // A 32-bit ARGB bitmap the same size as the client area, so the copy fills it exactly.
      Bitmap bmpScreenshot = new Bitmap(s.Width, s.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
      Graphics g = Graphics.FromImage(bmpScreenshot);
      g.CopyFromScreen(left, top, 0, 0, s, CopyPixelOperation.SourceCopy);
      Clipboard.SetImage(bmpScreenshot); // copy bitmap to clipboard
    }
    #endregion

    /// <summary>
    /// Draws the graph into the page margins, below a header and above a footer of the given
    /// heights. IsPrinting is set to true before drawing and back to false after. The size, Dock
    /// and Anchor are saved first so the on-screen layout can be put back once the page is drawn.
    /// </summary>
    public void documentPrintPage(object sender, PrintPageEventArgs e, int pageHeaderOffset, int pageFooterOffset )
    {
      IsPrinting(true);
      Size originalGraphSize = this.Size;
      DockStyle originalGraphDock = this.Dock;
      AnchorStyles originalGraphAnchor = this.Anchor;
      // Dock and Anchor are cleared before resizing so the parent's layout does not override the
      // temporary print size.
      Dock = DockStyle.None;
      Anchor = AnchorStyles.None;
      // The height leaves room for the header, the footer and 2 more units. For example, margins
      // of 650 by 900 with a header of 50 and a footer of 30 give a size of 650 by 818.
      Size = new Size(e.MarginBounds.Width, e.MarginBounds.Height - pageHeaderOffset - pageFooterOffset - 2);
      float px = e.MarginBounds.X;
      float py = e.MarginBounds.Y + pageHeaderOffset;
      // Moves the origin to the left margin, just below the header, so DrawGraph can draw from 0,0
      // as it does on screen.
      e.Graphics.TranslateTransform(px, py);
      DrawGraph(e.Graphics);
      IsPrinting(false);
      Size = originalGraphSize;
      // Undoes the translation so any later drawing on the same page Graphics is not offset.
      e.Graphics.TranslateTransform(-px, -py);
      Dock = originalGraphDock;
      Anchor = originalGraphAnchor;
    }

    /// <summary>
    /// The outcome of adding data: added, added and the graph is now full, or failed.
    /// </summary>
    public enum AddGraphDataResult
    {
      DataAdded = 0,
      DataAddedGraphFull = 1,
      DataAddFailed = 2
    };

    public enum GraphAxisType
    {
      TimeAxis = 0,
      DataAxis = 1
    };

    /// <summary>
    /// lineColour, lineDashStyle and lineWidth are arrays. In a default struct they are null until
    /// arrays are assigned, while the other fields are single values.
    /// </summary>
    public struct GraphColourStruct
    {
      public Color [] lineColour;
      public DashStyle[] lineDashStyle;
      public int[] lineWidth;
      public Color levelLineColour;
      public DashStyle levelLineStyle;
      public int levelLineWidth;
      public Color gridColor;
      public DashStyle gridStyle;
      public int gridWidth;
      public Color backgroundColor;
      public Color axisColor;
      public bool overrideCurrentGraphSettings;
      public DashStyle currentLineDashStyle;
      public int currentLineWidth;
      public bool overrideSecondaryGraphSettings;
      public DashStyle secondaryLineDashStyle;
      public int secondaryLineWidth;
      public int fillTransparancy;
    };

    /// <summary>
    /// Display options. displayDateOrDayNameOnTimeAxis and noDisplayYaxisDivisionExtraSpace are
    /// ints, while every other field is a bool.
    /// </summary>
    public struct GraphFlagsStruct
    {
      public bool displayGrid;
      public bool displayGraphText;
      public bool snapToGraph;
      public bool displayGraphTextBorder;
      public bool displayYAxisZero;
      public bool highlightHighlightData;
      public bool alignDayMonthBoundary;
      public bool allowFontScaling;
      public bool repeatZoom;
      public bool displayCursorLine;
      public int displayDateOrDayNameOnTimeAxis;
      public bool display3DGraph;
      public bool drawBorder;
      public bool graphFullWidthNoAxis;
      public bool displayAllGraphsText;
      public bool displayYAxisName;
      public bool displayYAxisNameAdjustGraphRight;
      public bool displayGraphTitles;
      public bool displayHideGraphTitles;
      public bool displayYaxisDivisions;
      public int noDisplayYaxisDivisionExtraSpace;
      public bool displayXAxisDivisions;
      public bool displaySecondaryGraphYAxis;
      public bool displayXAxis;
      public bool singleYAxis;
    };

    /// <summary>
    /// Holds both the parts that describe a font (name, style, size) and a built Font instance,
    /// along with the character width and height as floats.
    /// </summary>
    public struct GraphFontInfoStruct
    {
      public string fontName;
      public FontStyle fontStyle;
      public float fontSize;
      public Font font;
      public float charWidth;
      public float charHeight;
    };

    /// <summary>
    /// The control's interaction state. The values are explicit and run from 0 to 19 without gaps,
    /// so any cast to or from int depends on these numbers staying as they are.
    /// </summary>
    public enum GraphMode
    {
      Normal = 0,
      ZoomStart = 1,
      ZoomEnd = 2,
      PositionText = 3,
      PositionPointText = 4,
      MoveText = 5,
      MovePointText = 6,
      ZoomXStart = 7,
      ZoomXEnd = 8,
      MoveLevelLineText = 9,
      ZoomYStart = 10,
      ZoomYEnd = 11,
      MarkXStart = 12,
      MarkXEnd = 13,
      EnteringText = 14,
      EnteringPointText = 15,
      EditTitle = 16,
      ZoomDay = 17,
      ZoomWeek = 18,
      ZoomMonth = 19
    }

    /// <summary>
    /// Which handle of a text box is being dragged: none, one of the four corners, or the middle of
    /// one of the four edges.
    /// </summary>
    private enum textBoxMoveMode
    {
      SizeNone = 0,
      SizeTopLeft = 1,
      SizeTopRight = 2,
      SizeBottomLeft = 3,
      SizeBottomRight = 4,
      SizeMiddleTop = 5,
      SizeMiddleBottom = 6,
      SizeMiddleLeft = 7,
      SizeMiddleRight = 8
    }

    public enum GraphRedrawType
    {
      Redisplay = 0,
      HorizontalScroll = 1,
      VerticalScroll = 2,
      UpdateGraphRegion = 3
    }

    /// <summary>
    /// Integer start and end columns and lines of a selection rectangle, plus a cursor offset and a
    /// rectangle number.
    /// </summary>
    public struct GraphSelectRectangleStruct
    {
      public int rectangleStartColumn;
      public int rectangleStartLine;
      public int rectangleEndColumn;
      public int rectangleEndLine;
      public int rectangleCursorOffsetLine;
      public int rectangleCursorOffsetColumn;
      public int rectangleNumber;
    };

    /// <summary>
    /// Menu and label strings held in one struct. All of them are null until they are set.
    /// </summary>
    public struct GraphTranslatableTextStruct
    {
      public string zoomText;
      public string zoomXText;
      public string zoomYText;
      public string zoomXYText;
      public string zoomOutText;
      public string zoomFullText;
      public string zoomDayText;
      public string zoomWeekText;
      public string zoomMonthText;
      public string zoomTimePeriodText;
      public string typeText;
      public string typePointsText;
      public string typeLineText;
      public string typeFilledLineText;
      public string typeRibbonText;
      public string typeBarText;
      public string typeStepLine;
      public string typeStepLineFilled;
      public string typeBarSpaced;
      public string display3D;
      public string graphSelectText;
      public string cursorPositionText;
      public string textText;
      public string addText;
      public string addPointText;
      public string editText;
      public string deleteText;
      public string removeGraphText;
    };

    /// <summary>
    /// X-axis range and scroll values held as long, matching the long times used in the zoom and
    /// highlight lists.
    /// </summary>
    public struct XAxisSizeStruct
    {
      public long graphSizeXMin;
      public long graphSizeXMax;
      public long visibleTimeMax;
      public long visibleTimeMin;
      public long scrollStartTime;
      public long scrollStartValue;
      public long scrollTimeIncrement;
    };
    public struct polyPointStruct
    {
      public int x;
      public int y;
    };
  }
}
