using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ToolStripProgressBarEx
{
   /// <summary>
   /// Progress Bar Control with Gradient colors, border colors, back color, background image,
   /// text with adjustable shadow and transparency, customizable blocks, and haderd colored overlays.
   /// </summary>
   public class ToolStripProgressBarEx : ToolStripItem
   {
      private const string CategoryName = "ToolStripProgressBarEx";

      //Inner components
      private System.ComponentModel.IContainer components;

      /// <summary>
      /// Cached background, back image and border for the current size and colours. Null means
      /// OnPaint rebuilds it on the next paint, so any setter that changes what it holds must drop
      /// it through InvalidateBuffer.
      /// </summary>
      private System.Drawing.Image doubleBufferBitmap;

      /// <summary>
      /// Lower bound of the work to be done
      /// </summary>
      public int Minimum = 0;

      /// <summary>
      /// Left inset of the bar in pixels. Every x position is measured from here, and OnPaint also
      /// takes it off the usable width.
      /// </summary>
      private const int xOffset = 2;

      //Render data
      private System.Drawing.Rectangle innerRect;

      private System.Drawing.Drawing2D.LinearGradientBrush brushGradient1;
      private System.Drawing.Drawing2D.LinearGradientBrush brushGradient2;

      /// <summary>
      /// The LinearGradientBrush for the first colored overlay block
      /// </summary>
      private System.Drawing.Drawing2D.LinearGradientBrush brushOverlayGradient1;
      /// <summary>
      /// The LinearGradientBrush for the second colored overlay block
      /// </summary>
      private System.Drawing.Drawing2D.LinearGradientBrush brushOverlayGradient2;

      /// <summary>
      /// The LinearGradientBrush behind the gradient for the first block
      /// </summary>
      private System.Drawing.Drawing2D.LinearGradientBrush brushBackgroundGradient1;
      /// <summary>
      /// The LinearGradientBrush behind the gradient for the second block
      /// </summary>
      private System.Drawing.Drawing2D.LinearGradientBrush brushBackgroundGradient2;

      /// <summary>
      /// The Rectangle in which brushGradient1 is defined. This will contain the first
      /// gradient.
      /// </summary>
      private System.Drawing.Rectangle blockRect1;

      /// <summary>
      /// The Rectangle in which brushGradient2 is defined. This will contain the second
      /// gradient.
      /// </summary>
      private System.Drawing.Rectangle blockRect2;

      /// <summary>
      /// The outerRect1 is drawn with penOuter1 and outerRect2 is drawn with penOuter2
      /// to build a thick border around the progress bar.
      /// </summary>
      private System.Drawing.Rectangle outerRect1;
      private System.Drawing.Rectangle outerRect2;

      //Value Icrements
      private int partialValue = 0;
      /// <summary>
      /// Chooses where the fractional step is drawn. False adds it to the bar in DrawBar. True
      /// draws it in overlay colours in DrawColorOverlayPartialBlocks. Only one of the two ever
      /// draws it.
      /// </summary>
      private bool partialValueIsOverlay = false;

      /// <summary>
      /// When a section of the progress bar is to be rendered as a different color, the color
      /// and start and end positions of the overlay are stored in this data structure.
      /// The color is stored as a pair of LinearGradientBrush (one for each block).
      /// </summary>
      private colorOverlayBlockStruct currentColorOverlayBlock;

      #region Designer

      private void InitializeComponent()
      {
            components = new Container();
      }
      #endregion

      #region Constructor - Destructor

      /// <summary>
      /// Default constructor
      /// </summary>
      public ToolStripProgressBarEx()
      {
         InitializeComponent();
      }

      /// <summary>
      /// Cleanup code
      /// </summary>
      /// <param name="disposing"></param>
      protected override void Dispose(bool disposing)
      {
         // Skipped once disposed, so the cached bitmap and brushes are released only once.
         if (!this.IsDisposed)
         {
            if (doubleBufferBitmap != null)
               doubleBufferBitmap.Dispose();

            if (brushGradient1 != null) brushGradient1.Dispose();
            if (brushGradient2 != null) brushGradient2.Dispose();

            if (brushOverlayGradient1 != null) brushOverlayGradient1.Dispose();
            if (brushOverlayGradient2 != null) brushOverlayGradient2.Dispose();

            if (brushBackgroundGradient1 != null) brushBackgroundGradient1.Dispose();
            if (brushBackgroundGradient2 != null) brushBackgroundGradient2.Dispose();

            base.Dispose(disposing);
         }
      }
      #endregion

      #region Color Properties
      /// <summary>
      /// The Back Color of the progress bar
      /// </summary>
      [Category(CategoryName), Description("The Back Color of the Progress Bar")]
      public System.Drawing.Color ColorBackGround
      {
         get { return colorBackGround; }
         set
         {
            colorBackGround = value;
            // The back colour is painted into the cached bitmap, so the cache must be dropped and
            // rebuilt.
            InvalidateBuffer(true);

         }
      }

      /// <summary>
      /// The Border Gradient Color of the progress bar
      /// </summary>
      [Category(CategoryName), Description("The Border Color of the gradient in the Progress Bar")]
      public System.Drawing.Color ColorBarBorder
      {
         get { return colorBarBorder; }
         set
         {
            colorBarBorder = value;
            // Brushes are rebuilt only together with the cached bitmap or on a style change, so
            // dropping the cache is what makes the new colour show.
            InvalidateBuffer(true);
         }
      }

      /// <summary>
      /// The Center Gradient Color of the progress bar
      /// </summary>
      [Category(CategoryName), Description("The Center Color of the gradient in the Progress Bar")]
      public System.Drawing.Color ColorBarCenter
      {
         get { return colorBarCentre; }
         set
         {
            colorBarCentre = value;
            InvalidateBuffer(true);
         }
      }

      /// <summary>
      /// The Border Gradient Color of the progress bar overlay
      /// </summary>
      [Category(CategoryName), Description("The Border Color of the Overlay gradient in the Progress Bar")]
      public System.Drawing.Color ColorBarBorderOverlay
      {
         get { return colorBarBorderOverlay; }
         set
         {
            colorBarBorderOverlay = value;
            InvalidateBuffer(true);
         }
      }

      /// <summary>
      /// The Center Gradient Color of the progress bar overlay
      /// </summary>
      [Category(CategoryName), Description("The Center Color of the Overlaygradient in the Progress Bar")]
      public System.Drawing.Color ColorBarCenterOverlay
      {
         get { return colorBarCentreOverlay; }
         set
         {
            colorBarCentreOverlay = value;
            InvalidateBuffer(true);
         }
      }

      /// <summary>
      /// Set XP Progress Bar ® Look &amp; feel for colors (Read Only)
      /// </summary>
      [Category(CategoryName), DefaultValue(false), RefreshProperties(RefreshProperties.Repaint)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [Description("Set to TRUE to reset all colors like the Windows XP Progress Bar ®")]
      public bool ColorsXP
      {
         // The getter always returns false, so the designer never stores it. Assigning any value,
         // true or false, applies the preset colours.
         get { return false; }
         set
         {
            this.ColorBarBorder = Color.FromArgb(170, 240, 170);
            this.ColorBarCenter = Color.FromArgb(10, 150, 10);
            this.ColorBackGround = Color.White;
         }
      }

      /// <summary>
      /// The Text color od the Progress Bar
      /// </summary>
      [Category(CategoryName), Description("The Color of the text displayed in the Progress Bar")]
      public System.Drawing.Color ColorText
      {
         get { return colorText; }
         set
         {
            colorText = value;
            // The text colour is not part of the cached bitmap, so a plain repaint is enough. None
            // is needed while there is no text.
            if (this.Text != String.Empty) Invalidate();
         }
      }
      #endregion

      #region Value Properties
      //Actual progress related
      public int Maximum = 100;
      public int Value = 50;
      #endregion

      #region Bar Property

      /// <summary>
      /// The actual Progress of the Bar
      /// </summary>
      [Category(CategoryName), Description("The Current Position of the Progress Bar"), RefreshProperties(RefreshProperties.Repaint)]
      public int Position
      {
         get { return Value; }
         set
         {
            // Out-of-range values are clamped to Minimum..Maximum rather than rejected.
            if (value > this.Maximum)
            {
               Value = this.Maximum;
            }
            else
            {
               if (value < this.Minimum)
               {
                  Value = this.Minimum;
               }
               else
               {
                  Value = value;
               }
            }

            Invalidate();
         }
      }

      [Category(CategoryName), Description("The Max Position of the Progress Bar"), RefreshProperties(RefreshProperties.Repaint)]
      public int PositionMax
      {
         get { return Maximum; }
         set
         {
            // A maximum not above Minimum is ignored, so PositionMax and PositionMin together keep
            // Maximum - Minimum positive. The public fields Maximum and Minimum bypass this rule,
            // and the drawing methods test Maximum - Minimum > 0 themselves.
            if (value > this.Minimum)
            {
               this.Maximum = value;

               // Value is pulled down through Position so it stays inside the new range.
               if (this.Value > this.Maximum)
               {
                  Position = Maximum;
               }
               InvalidateBuffer(true);
            }
         }
      }

      [Category(CategoryName), Description("The Min Position of the Progress Bar"), RefreshProperties(RefreshProperties.Repaint)]
      public int PositionMin
      {
         get { return Minimum; }
         set
         {
            // The same rule in reverse: a minimum not below Maximum is ignored.
            if (value < this.Maximum)
            {
               this.Minimum = value;
               if (this.Value < this.Minimum)
               {
                  Position = Minimum;
               }
               InvalidateBuffer(true);
            }
         }
      }

      /// <summary>
      /// The number of Pixels between two blocks of the progress bar
      /// </summary>
      [Category(CategoryName), Description("The number of Pixels between two Blocks in Progress Bar"), DefaultValue((byte)2)]
      public byte BlockDistance
      {
         set
         {
            if (value >= 0)
            {
               blockDistance = value;
               InvalidateBuffer(true);
            }
         }
         get { return blockDistance; }
      }

      /// <summary>
      /// Sets the style of the gradient bar of the progress bar. 
      /// GradientMode.VerticalCenter gives a two-color gradient from the center to
      /// both the outside edges of the bar.
      /// GradientMode.Vertical is a three-color gradient from outside edge to the
      /// center and back to the other edge.
      /// </summary>
      [Category(CategoryName), Description("The Style of the gradient bar in Progress Bar"), DefaultValue(GradientMode.VerticalCenter)]
      public GradientMode GradientStyle
      {
         set
         {
            // Brushes are rebuilt at once because the style decides their shapes. The cached
            // bitmap holds no bar, so it is kept.
            if (gradientStyle != value)
            {
               gradientStyle = value;

               this.CreatePaintElements();
               this.Invalidate();
            }
         }

         get { return gradientStyle; }
      }

      /// <summary>
      /// The width in pixels of the gradient bar in the progress bar
      /// </summary>
      [Category(CategoryName), Description("The number of Pixels of the Blocks in Progress Bar"), DefaultValue((byte)6)]
      public byte BlockWidth
      {
         set
         {
            // Zero is rejected so that blockWidth + blockDistance is at least 1. OnPaint divides
            // by that sum.
            if (value > 0)
            {
               blockWidth = value;
               InvalidateBuffer(true);
            }
         }
         get { return blockWidth; }
      }

      #endregion

      #region Background Properties

      /// <summary>
      /// The caller can set an image that will be tiled as the progress bar background.
      /// </summary>
      [RefreshProperties(RefreshProperties.Repaint)]
      [Category(CategoryName)]
      public override Image BackgroundImage
      {
         get { return base.BackgroundImage; }
         set
         {
            base.BackgroundImage = value;
            // Only the cache is dropped; this call requests no repaint.
            InvalidateBuffer();
         }
      }

      [Category(CategoryName), Description("The Text displayed in the Progress Bar"), DefaultValue("")]
      public override string Text
      {
         get { return base.Text; }
         set
         {
            // Repaints only when the text actually changes.
            if (base.Text != value)
            {
               base.Text = value;
               Invalidate();
            }
         }
      }

      /// <summary>
      /// Progress Bar Text Shadow state
      /// </summary>
      [Category(CategoryName), Description("Set the Text shadow in the Progress Bar"), DefaultValue(true)]
      public bool TextShadow
      {
         get { return mTextShadow; }
         set
         {
            mTextShadow = value;
            this.Invalidate();
         }
      }

      /// <summary>
      /// Progress Bar Alpha Channel of the text Shadow
      /// </summary>
      [Category(CategoryName), Description("Set the Alpha Channel of the Text shadow in the Progress Bar"), DefaultValue((byte)150)]
      public byte TextShadowAlpha
      {
         get { return mTextShadowAlpha; }
         set
         {
            // Changing the alpha also switches the shadow on, and that setter does the repaint.
            // Assigning the current value does nothing.
            if (mTextShadowAlpha != value)
            {
               mTextShadowAlpha = value;
               TextShadow = true;
            }
         }
      }

      #endregion

      //Rendering stuff
      private System.Drawing.Color colorBarCentreOverlay = Color.FromArgb(4, 72, 117);
      private System.Drawing.Color colorBarBorderOverlay = Color.FromArgb(127, 166, 191);

      private System.Drawing.Color colorBarBorder = Color.FromArgb(170, 240, 170);
      private System.Drawing.Color colorBarCentre = Color.FromArgb(10, 150, 10);

      private System.Drawing.Color colorBackGround = System.Drawing.Color.White;


      private System.Drawing.Color colorText = System.Drawing.Color.Black;

      private GradientMode gradientStyle = GradientMode.VerticalCenter;

      /// <summary>
      /// Space between the blocks. Setting this to 0 gives a continuous progressbar, 
      /// higher values provide visual distinction between the 2 different gradient sections.
      /// </summary>
      private byte blockDistance = 2;

      /// <summary>
      /// Width (in pixels) of a block
      /// </summary>
      private byte blockWidth = 6;

      private bool mTextShadow = true;
      private byte mTextShadowAlpha = 150;

      /// <summary>
      /// progressbar bounding box is 4 pixels narrower than the control
      /// </summary>
      private int widthOffset = 4;

      private Pen penInner = new Pen(Color.FromArgb(239, 239, 239));
      private Pen penOuter1 = new Pen(Color.FromArgb(104, 104, 104));
      private Pen penOuter2 = new Pen(Color.FromArgb(190, 190, 190));

      /// <summary>
      /// Denominator for partialValue: partialValue / partialIncrements of one unit of Value is
      /// added to the bar. Each IncrementPartial call replaces it.
      /// </summary>
      private int partialIncrements = 20;

      /// <summary>
      /// The ColorOverlayBlocks contains color overlay blocks that have already been draw.
      /// This list will redraw these blocks each time the programbar is updated.
      /// </summary>
      private OverlayBlockCollection colorOverlayBlocks = new OverlayBlockCollection();

      #region Rendering calls
      protected override void OnPaint(PaintEventArgs e)
      {
         if (!this.IsDisposed)
         {
            // Pitch of the block pattern. With the defaults this is 6 + 2 = 8 pixels.
            int totalBlockWidth = blockWidth + blockDistance;

            // Usable bar width. Example: Width 100, widthOffset 4 and blockDistance 2 give 98.
            // After xOffset is taken off below, this becomes 96.
            float utilWidth = this.Width - widthOffset + blockDistance;

            //This part is pre-render background of progressbar
            //This is drawn only if a new image has to be generated
            if (doubleBufferBitmap == null)
            {
               utilWidth = this.Width - widthOffset + blockDistance;
               // The cache covers the full control and is built only when it is null. No bar, gap
               // or overlay is ever drawn into it.
               doubleBufferBitmap = new Bitmap(this.Width, this.Height);
               Graphics g = Graphics.FromImage(doubleBufferBitmap);

               // Rectangles and brushes are recreated on every cache rebuild. This is how changes
               // to Height, block width and colours reach them.
               this.CreatePaintElements();

               //Draw background
               g.Clear(colorBackGround);

               if (BackgroundImage != null)
               {
                  // The image is tiled over the back colour. The brush is disposed right after
                  // use.
                  TextureBrush textureback = new TextureBrush(BackgroundImage,
                     System.Drawing.Drawing2D.WrapMode.Tile);
                  g.FillRectangle(textureback, 0, 0, this.Width, this.Height);
                  textureback.Dispose();
               }

               //Draw the progress bar box
               g.DrawRectangle(penOuter2, outerRect2);
               g.DrawRectangle(penInner, innerRect);

               //Draw a border with rounded corners
               Point[] corners = new Point[9];
               // Eight points trace outerRect1 with each corner cut by 2 pixels. The ninth point
               // repeats the first to close the outline.
               corners[0] = new Point(outerRect1.X + 2, outerRect1.Y);
               corners[1] = new Point(outerRect1.X + outerRect1.Width - 2, outerRect1.Y);

               corners[2] = new Point(outerRect1.X + outerRect1.Width, outerRect1.Y + 2);
               corners[3] = new Point(outerRect1.X + outerRect1.Width,
                  outerRect1.Y + outerRect1.Height - 2);

               corners[4] = new Point(outerRect1.X + outerRect1.Width - 2,
                  outerRect1.Y + outerRect1.Height);
               corners[5] = new Point(outerRect1.X + 2, outerRect1.Y + outerRect1.Height);

               corners[6] = new Point(outerRect1.X, outerRect1.Y + outerRect1.Height - 2);
               corners[7] = new Point(outerRect1.X, outerRect1.Y + 2);

               corners[8] = corners[0];

               g.DrawLines(penOuter1, corners);

               g.Dispose();
            }

            //This part is render actual progress on a new image
            //Image is the pre-rendered image or the last image
            Image img = new Bitmap(doubleBufferBitmap);
            // Progress is drawn on a copy of the cache, so the cached bitmap stays free of the bar
            // for the next paint.
            Graphics g2 = Graphics.FromImage(img);

            //Fix necessary as the bar did not touch the end even when
            //set to 100%
            utilWidth -= xOffset;

            //fill both the background gradient behind the progress bar
            this.DrawBackground(g2, utilWidth);

            //draw the gradient progress bar (this is underneath any overlays)
            this.DrawBar(g2, utilWidth);

            //Draw any/all the colored overlay (this is behind the white spaces).
            this.DrawColorOverlayBlocks(g2, utilWidth);

            //Draw white spaces before the blocks (if any)
            if (this.blockDistance > 0)
            {
               // Gaps are painted after the bar and the overlays so they cut through every layer.
               // Example: Minimum 0, Maximum 100, Value 50, utilWidth 96 and pitch 8 give 0.5 * 96
               // / 8 = 6. So i runs 0..6, and DrawBlock draws gaps 1..6.
               int blocksToDraw = (int)((((float)Value - (float)Minimum) / ((float)Maximum - (float)Minimum)) * utilWidth / totalBlockWidth);
               for (int i = 0; i <= blocksToDraw; i++) DrawBlock(g2, i);
            }

            //Draw text if any
            if (Text != String.Empty)
            {
               // Antialiasing is set only on the per-paint copy.
               g2.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
               DrawCenterString(g2, this.ContentRectangle);
            }

            //draw the result, then destroy objects
            e.Graphics.DrawImage(img, e.ClipRectangle.X, e.ClipRectangle.Y, e.ClipRectangle,
               GraphicsUnit.Pixel);

            // The copy is discarded after each paint; only the cache survives.
            img.Dispose();
            g2.Dispose();
         }
      }

      /// <summary>
      /// Gets the default size of the control, so designers can have saner behavior
      /// </summary>
      protected override System.Drawing.Size DefaultSize
      {
         get { return new Size(100, 29); }
      }

      //Renders a white space (ie nothing)
      private void DrawBlock(Graphics g, int number)
      {
         // Gap 0 would sit before the start of the bar, so it is skipped.
         if (number > 0)
         {
            // Each gap sits just before its block. Example: blockWidth 6 and blockDistance 2 put
            // gap 1 at x 8..9 and gap 2 at x 16..17, in step with a bar that starts at xOffset 2.
            int x = (int)(xOffset + number * (blockDistance + blockWidth));
            x -= blockDistance;
            int width = (int)(blockDistance);

            int y = blockRect1.Y + 1;
            // The gap spans both halves so it cuts the full height. In styles whose second block
            // is the 1-pixel placeholder, this adds one pixel.
            int height = blockRect1.Height + blockRect2.Height;

            Brush backColorBrush = new SolidBrush(this.ColorBackGround);
            g.FillRectangle(backColorBrush, x, y, width, height);
            backColorBrush.Dispose();
         }
      }

      /// <summary>
      /// Fill the gradient of the background of the pregression bar from 0 to maximum.
      /// </summary>
      /// <param name="g"></param>
      /// <param name="utilWidth"></param>
      private void DrawBackground(Graphics g, float utilWidth)
      {
         // Nothing is drawn for an empty or inverted range. The same test in the methods below
         // keeps them from dividing by zero.
         if (Maximum - Minimum > 0)
         {
            //render background   
            int x = xOffset;
            int width = (int)utilWidth;

            int y = blockRect1.Y + 1;
            int height = blockRect1.Height;
            // The whole usable width gets the unfilled background, whatever Value is.
            g.FillRectangle(brushBackgroundGradient1, x, y, width, height);
            // A 1-pixel end column, one pixel shorter at the top, gives the right end a stepped
            // corner. The lower half trims its bottom instead.
            g.FillRectangle(brushBackgroundGradient1, x + width, y + 1, 1, height - 1);

            x = xOffset;
            width = (int)utilWidth;

            y = blockRect2.Y;
            height = blockRect2.Height;
            g.FillRectangle(brushBackgroundGradient2, x, y, width, height);
            g.FillRectangle(brushBackgroundGradient2, x + width, y, 1, height - 1);

         }
      }

      /// <summary>
      /// Fill the gradient of the progression bar from 0 to Value.
      /// </summary>
      /// <param name="g"></param>
      /// <param name="utilWidth"></param>
      private void DrawBar(Graphics g, float utilWidth)
      {
         if (Maximum - Minimum > 0)
         {
            int x = xOffset;
            int width = 0;
            // A negative Value, such as the one ResetProgressBar leaves, keeps the bar empty.
            if (Value >= 0) width = (int)(((float)Value - (float)Minimum) / ((float)Maximum - (float)Minimum) * utilWidth);
            // A fraction of one unit is added in bar colour. Example: Maximum - Minimum 10,
            // utilWidth 96 and partialValue 5 of 20 give 96 / 10 * 5 / 20 = 2.4, truncated to 2
            // pixels.
            if (partialValue > 0 && partialValueIsOverlay == false)
            {
               float partialWidth = utilWidth;
               partialWidth /= (float)(this.Maximum - this.Minimum);
               partialWidth *= (float)partialValue;
               partialWidth /= partialIncrements;
               width += (int)partialWidth;
            }

            int y = blockRect1.Y + 1;
            int height = blockRect1.Height;
            // Clamped so a full Value plus a partial step never runs past the usable width.
            if (width > utilWidth) width = (int)utilWidth;
            g.FillRectangle(brushGradient1, x, y, width, height);
            g.FillRectangle(brushGradient1, x + width, y + 1, 1, height - 1);

            x = xOffset;
            width = (int)width;

            // In every style except VerticalCenter, blockRect2 lies at -100,-100, so these fills
            // land outside the bitmap.
            y = blockRect2.Y;
            height = blockRect2.Height;
            g.FillRectangle(brushGradient2, x, y, width, height);
            g.FillRectangle(brushGradient2, x + width, y, 1, height - 1);
         }
      }

      /// <summary>
      /// Draws the fractional step in overlay colours, starting where the whole-value bar ends.
      /// </summary>
      private void DrawColorOverlayPartialBlocks(Graphics g, float utilWidth)
      {
         if (Maximum - Minimum > 0)
         {
            int TotalOverlayXsize = xOffset;

            int TotalYsize = 0;
            if (Value >= 0) TotalYsize = (int)(((float)Value - (float)Minimum) / ((float)Maximum - (float)Minimum) * utilWidth);

            int partialXsize = 0;

            if (partialValue > 0 && partialValueIsOverlay == true)
            {
               float partialWidth = utilWidth;
               partialWidth /= (float)(this.Maximum - this.Minimum);
               partialWidth *= (float)partialValue;
               partialWidth /= partialIncrements;
               partialXsize += (int)partialWidth;

               //Render Background gradient
               int y = blockRect1.Y + 1;
               int Yheight = blockRect1.Height;

               // The step starts at xOffset plus the pixel width computed above, right after the
               // filled part.
               TotalOverlayXsize += (int)TotalYsize;

               g.FillRectangle(brushOverlayGradient1, TotalOverlayXsize, y, partialXsize, Yheight);

               g.FillRectangle(brushOverlayGradient1,
                  TotalOverlayXsize + partialXsize, y + 1, 1, Yheight - 1);

               //Render Progressbar gradient
               int x = TotalOverlayXsize;
               int width = partialXsize;
               y = blockRect2.Y;
               int height = blockRect2.Height;
               g.FillRectangle(brushOverlayGradient2, x, y, width, height);
               g.FillRectangle(brushOverlayGradient2, x + width, y, 1, height - 1);
            }
         }
      }

      private void DrawColorOverlayBlocks(Graphics g, float utilWidth)
      {
         // Order matters: stored blocks first, then the open block, then the partial step, each
         // drawn on top of the one before.
         if (colorOverlayBlocks.Count > 0)
         {
            foreach (colorOverlayBlockStruct block in colorOverlayBlocks)
            {
               DrawColorOverlayBlock(g, block, utilWidth);
            }
         }
         // The open block is drawn up to its current end before it is stored.
         if (!currentColorOverlayBlock.blockTerminated)
         {
            DrawColorOverlayBlock(g, currentColorOverlayBlock, utilWidth);
         }
         // if an overlay is currently being drawn it is partially completed. (if a full ColorOverlay has been drawn then the currentColorOverlayBlock will have been terminated, so test is not needed)
         if (partialValueIsOverlay == true)
         {
            DrawColorOverlayPartialBlocks(g, utilWidth);
         }
      }
      private void DrawColorOverlayBlock(Graphics g, colorOverlayBlockStruct block, float utilWidth)
      {
         // A block is not drawn if its end is below its start, such as the one ResetProgressBar
         // leaves. The same applies to one that starts at or past Maximum.
         if (Maximum - Minimum > 0 && block.blockEndValue >= block.blockStartValue && block.blockStartValue < Maximum)
         {
            //Draw the background gradient overlay first
            //(this represents the background of the progress bar). 
            //Then color the progress bar safe area.  
            //This will be on top of the gradient for when the percentage progress overlaps 
            //with the overlay block.          
            int x = xOffset;
            x += (int)(((float)block.blockStartValue - (float)Minimum) / ((float)Maximum - (float)Minimum) * utilWidth);

            // This is the pixel width from start to end. Example: Minimum 0, Maximum 100,
            // utilWidth 96 and block 25..50 give x = 2 + 24 = 26 and width = 48 - 26 + 2 = 24.
            int width = (int)(((float)block.blockEndValue - (float)Minimum) / ((float)Maximum - (float)Minimum) * utilWidth);
            width -= x;
            width += xOffset;

            int y = blockRect1.Y + 1;
            int height = blockRect1.Height;
            g.FillRectangle(brushOverlayGradient1, x, y, width, height);
            g.FillRectangle(brushOverlayGradient1, x + width, y + 1, 1, height - 1);

            //Now render progessbar on top of the stripes 
            y = blockRect2.Y;
            height = blockRect2.Height;
            g.FillRectangle(brushOverlayGradient2, x, y, width, height);
            g.FillRectangle(brushOverlayGradient2, x + width, y, 1, height - 1);
         }
      }

      #endregion

      #region Other procedures
      //Invalidates the prerendered pice
      private void InvalidateBuffer()
      {
         InvalidateBuffer(false);
      }

      //Invalidates the prerendered pice and requests a new paint cycle
      //Setting this to false doesn't invalidate the control immediately
      private void InvalidateBuffer(bool InvalidateControl)
      {
         // Disposing and nulling the cache makes OnPaint rebuild it with the current colours and
         // brushes.
         if (doubleBufferBitmap != null)
         {

            doubleBufferBitmap.Dispose();

            doubleBufferBitmap = null;
         }
         // False leaves the repaint to the caller or to a later Invalidate.
         if (InvalidateControl)
         {
            Invalidate();
         }

      }

      /// <summary>
      /// Each brush is nulled so that a brush the next style does not create stays null instead of
      /// pointing at a disposed one.
      /// </summary>
      private void DisposeBrushes()
      {
         if (brushGradient1 != null) { brushGradient1.Dispose(); brushGradient1 = null; }
         if (brushGradient2 != null) { brushGradient2.Dispose(); brushGradient2 = null; }

         if (brushOverlayGradient1 != null) { brushOverlayGradient1.Dispose(); brushOverlayGradient1 = null; }
         if (brushOverlayGradient2 != null) { brushOverlayGradient2.Dispose(); brushOverlayGradient2 = null; }

         if (brushBackgroundGradient1 != null) { brushBackgroundGradient1.Dispose(); brushBackgroundGradient1 = null; }
         if (brushBackgroundGradient2 != null) { brushBackgroundGradient2.Dispose(); brushBackgroundGradient2 = null; }
      }

      private void DrawCenterString(Graphics gfx, Rectangle box)
      {

         // The text is measured with the item's Font so it can be centred both ways in the box.
         SizeF size = gfx.MeasureString(Text, Font);

         float x = box.X + (box.Width - size.Width) / 2;
         float y = (box.Y + (box.Height - size.Height) / 2);
         // The shadow is drawn first, 1 pixel down and right, so the text covers it.
         if (mTextShadow)
         {
            using (SolidBrush shadow = new SolidBrush(Color.FromArgb(mTextShadowAlpha,
               Color.Black)))
            {
               gfx.DrawString(Text, Font, shadow, x + 1.0f, y + 1.0f);
            }
         }
         using (SolidBrush brush = new SolidBrush(colorText))
         {
            gfx.DrawString(Text, Font, brush, x, y);
         }
      }

      /// <summary>
      /// Create the brushes used to define the colors to be rendered
      /// </summary>
      private void CreatePaintElements()
      {
         // Old brushes are released before new ones replace the references.
         DisposeBrushes();

         const byte blockVerticalTopOffset = 2; //offset of gradient block from top of progress bar

         switch (gradientStyle)
         {
            // This style uses fixed colours; the ColorBar properties affect only the other styles.
            // Example for Height 29: the upper block is at y 2 with height 14 - 1 = 13, so its
            // bottom is 15. The lower block is at y 14 with height 29 - 13 - 4 = 12, overlapping
            // the upper block by one row.
            case GradientMode.VerticalCenter:

               //Top block (offset from top of the progressbar), roughly the upper half
               blockRect1 = new Rectangle(0, /*xstart*/
                  blockVerticalTopOffset, /*ystart*/
                  (int)blockWidth, /*width*/
                  Height / 2 - (int)(Height * 0.05)); /*height*/

               //Create the first block gradient bar brushes
               brushGradient1 = new LinearGradientBrush(blockRect1, Color.FromArgb(206, 255, 213), Color.FromArgb(41, 211, 41), LinearGradientMode.Vertical);
               brushOverlayGradient1 = new LinearGradientBrush(blockRect1, Color.FromArgb(176, 227, 255), Color.FromArgb(0, 69, 107), LinearGradientMode.Vertical);
               brushBackgroundGradient1 = new LinearGradientBrush(blockRect1, Color.FromArgb(239, 239, 239), Color.FromArgb(202, 202, 202), LinearGradientMode.Vertical);

               //The second half of the block gradient (bottom of the progress bar).
               blockRect2 = new Rectangle(0, /*special*/
                  blockRect1.Bottom - 1, /*ystart*/
                  (int)blockWidth, /*width*/
                  Height - blockRect1.Height - 4); /*height*/

               //Create the second block gradient bar brushes
               brushGradient2 = new LinearGradientBrush(blockRect2, Color.FromArgb(41, 211, 41), Color.FromArgb(28, 226, 51), LinearGradientMode.Vertical);
               brushOverlayGradient2 = new LinearGradientBrush(blockRect2, Color.FromArgb(0, 69, 107), Color.FromArgb(0, 78, 119), LinearGradientMode.Vertical);
               brushBackgroundGradient2 = new LinearGradientBrush(blockRect2, Color.FromArgb(202, 202, 202), Color.FromArgb(213, 213, 213), LinearGradientMode.Vertical);
               break;

            case GradientMode.Vertical:

               //First block brushes
               blockRect1 = new Rectangle(0, 3, (int)blockWidth, Height - 7);
               brushGradient1 = new LinearGradientBrush(blockRect1, colorBarBorder, colorBarCentre, LinearGradientMode.Vertical);
               brushOverlayGradient1 = new LinearGradientBrush(blockRect1, colorBarBorderOverlay, colorBarCentreOverlay, LinearGradientMode.Vertical);

               //Second block (absent, so a zero sized Brush defined here instead)
               blockRect2 = new Rectangle(-100, -100, 1, 1);
               brushGradient2 = new LinearGradientBrush(blockRect2, colorBarCentre, colorBarBorder, LinearGradientMode.Horizontal);
               brushOverlayGradient2 = new LinearGradientBrush(blockRect2, colorBarCentreOverlay, colorBarBorderOverlay, LinearGradientMode.Horizontal);
               break;

            case GradientMode.Horizontal:

               //First block brushes
               blockRect1 = new Rectangle(0, 3, (int)blockWidth, Height - 7);
               // The brush is defined over the whole content area, not one block, so the gradient
               // spans the bar instead of repeating in every block.
               brushGradient1 = new LinearGradientBrush(this.ContentRectangle, colorBarBorder, colorBarCentre, LinearGradientMode.Horizontal);
               brushOverlayGradient1 = new LinearGradientBrush(this.ContentRectangle, colorBarBorderOverlay, colorBarCentreOverlay, LinearGradientMode.Horizontal);

               //Second block (absent, so a zero sized Brush defined here instead)
               blockRect2 = new Rectangle(-100, -100, 1, 1);
               brushGradient2 = new LinearGradientBrush(blockRect2, Color.Red, Color.Red, LinearGradientMode.Horizontal);
               brushOverlayGradient2 = new LinearGradientBrush(blockRect2, Color.Red, Color.Red, LinearGradientMode.Horizontal);
               break;

            case GradientMode.HorizontalCenter:

               //First block brushes
               blockRect1 = new Rectangle(0, 3, (int)blockWidth, Height - 7);
               brushGradient1 = new LinearGradientBrush(this.ContentRectangle, colorBarBorder, colorBarCentre, LinearGradientMode.Horizontal);
               // A triangular blend at 0.5 puts the border colour at both ends and the centre
               // colour in the middle.
               brushGradient1.SetBlendTriangularShape(0.5f);
               brushOverlayGradient1 = new LinearGradientBrush(this.ContentRectangle, colorBarBorderOverlay, colorBarCentreOverlay, LinearGradientMode.Horizontal);
               brushOverlayGradient1.SetBlendTriangularShape(0.5f);

               //Second block (absent, so a zero sized Brush defined here instead)
               blockRect2 = new Rectangle(-100, -100, 1, 1);
               brushGradient2 = new LinearGradientBrush(blockRect2, Color.Red, Color.Red, LinearGradientMode.Horizontal);
               brushOverlayGradient2 = new LinearGradientBrush(blockRect2, Color.Red, Color.Red, LinearGradientMode.Horizontal);
               break;

            case GradientMode.Diagonal:

               //First block brushes
               blockRect1 = new Rectangle(0, 3, (int)blockWidth, Height - 7);
               brushGradient1 = new LinearGradientBrush(this.ContentRectangle, colorBarBorder, colorBarCentre, LinearGradientMode.ForwardDiagonal);
               brushOverlayGradient1 = new LinearGradientBrush(this.ContentRectangle, colorBarBorderOverlay, colorBarCentreOverlay, LinearGradientMode.ForwardDiagonal);

               //Second block (absent, so a zero sized Brush defined here instead)
               blockRect2 = new Rectangle(-100, -100, 1, 1);
               brushGradient2 = new LinearGradientBrush(blockRect2, Color.Red, Color.Red, LinearGradientMode.Horizontal);
               brushOverlayGradient2 = new LinearGradientBrush(blockRect2, Color.Red, Color.Red, LinearGradientMode.Horizontal);
               break;

            default:

               //Just default back to a basic vertical bar style
               brushGradient1 = new LinearGradientBrush(blockRect1, colorBarBorder, colorBarCentre, LinearGradientMode.Vertical);
               brushGradient2 = new LinearGradientBrush(blockRect2, colorBarCentre, colorBarBorder, LinearGradientMode.Vertical);
               brushOverlayGradient1 = new LinearGradientBrush(blockRect1, colorBarBorderOverlay, colorBarCentreOverlay, LinearGradientMode.Vertical);
               brushOverlayGradient2 = new LinearGradientBrush(blockRect2, colorBarCentreOverlay, colorBarBorderOverlay, LinearGradientMode.Vertical);
               break;
         }

         //Create the progress bar inner/outer rectangles
         innerRect = new Rectangle(ContentRectangle.X + 2, ContentRectangle.Y + 2, ContentRectangle.Width - 2, ContentRectangle.Height - 2);
         // DrawRectangle covers Width + 1 by Height + 1 pixels, so 1 is taken off to keep the
         // outline inside the content area.
         outerRect1 = new Rectangle(ContentRectangle.X, ContentRectangle.Y, ContentRectangle.Width - 1, ContentRectangle.Height - 1);
         // Offset one pixel from outerRect1 to form the second line of the border.
         outerRect2 = new Rectangle(ContentRectangle.X + 1, ContentRectangle.Y + 1, ContentRectangle.Width, ContentRectangle.Height);
      }

      /// <summary>
      /// Reset Progress Bar minimum to 0,
      /// maximum to 100, value to -1 and clear all overlays.
      /// </summary>
      public void ResetProgressBar()
      {
         // The overlay state is reset before Minimum changes, so the sentinel uses the old
         // Minimum. With its end one below its start, DrawColorOverlayBlock would skip it even if
         // it were not terminated.
         colorOverlayBlocks.Clear();
         currentColorOverlayBlock.blockStartValue = this.Minimum;
         currentColorOverlayBlock.blockEndValue = this.Minimum - 1;
         currentColorOverlayBlock.blockTerminated = true;

         Maximum = 100;
         Minimum = 0;
         // -1 makes the bar draw empty. The next Increment then starts from 0, because it sets
         // Value to 0 first whenever Value is 0 or below.
         Value = -1;
         partialValue = 0;
         partialValueIsOverlay = false;
         partialIncrements = 20;
         this.Invalidate();
      }

      /// <summary>
      /// Increment paritial progress bar by a portion of step for a value of one. 
      /// Used to fill in values displayed by Increment when a much smaller faction of a step is required.
      /// Example. Call Position = 365 then IncrementPartial(1,10, false) to increment the progress bar by
      /// 1.000 and then three time IncrementPartial(2,10, false) by increment the progress bar by 1.200.
      /// Passing -1 as valueIncrements clears the partial value.
      /// </summary>
      public void IncrementPartial(int incrementValue, int valueIncrements, bool isOverlay)
      {
         // -1 clears the fraction but still updates the overlay flag below.
         if (valueIncrements == -1) { partialValue = 0; }
         else
         {
            // Each call replaces the denominator while partialValue keeps accumulating, capped at
            // valueIncrements. Example: three calls of IncrementPartial(2, 10, false) give 6 of
            // 10.
            partialIncrements = valueIncrements;
            partialValue += incrementValue;
            if (partialValue > partialIncrements)
            {
               partialValue = partialIncrements;
            }
         }
         partialValueIsOverlay = isOverlay;
         this.Invalidate();
      }

      /// <summary>
      /// Increment the progress bar by the specified value
      /// </summary>
      /// <param name="incrementValue">The amount to increment by.</param>
      /// <param name="isOverlay">Is the increment to be rendered as an overlay.
      /// Overlaided sections of the progress bar are rendered differently. This
      /// is great for showing more detail.</param>
      public void Increment(int incrementValue, bool isOverlay)
      {
         // A whole step replaces any fraction drawn so far.
         partialValue = 0;
         // From a reset or empty bar, counting starts at 0 whatever Minimum is. With isOverlay
         // set, an open overlay block also starts at 0.
         if (Value <= 0)
         {
            partialValue = 0;
            Value = 0;
            if (isOverlay)
            {
               this.currentColorOverlayBlock.blockStartValue = Value;
               this.currentColorOverlayBlock.blockEndValue = Value;
               this.currentColorOverlayBlock.blockTerminated = false;
            }
         }

         // The result is clamped to Minimum..Maximum below, so a negative increment can move the
         // bar back.
         Value += incrementValue;

         if (Value > Maximum) { Value = Maximum; }
         else
         {
            if (Value < Minimum) { Value = Minimum; }
         }

         if (isOverlay)
         {
            // An open block grows to the new Value.
            if (this.currentColorOverlayBlock.blockTerminated == false)
            {
               this.currentColorOverlayBlock.blockEndValue = Value;
            }
            else
            {
               this.currentColorOverlayBlock.blockStartValue = Value;
               this.currentColorOverlayBlock.blockEndValue = Value;
               this.currentColorOverlayBlock.blockTerminated = false;
            }
         }
         else
         {
            // The first plain step after overlay steps closes the open block and stores it. The
            // struct is boxed into the collection as a copy, so later changes to
            // currentColorOverlayBlock leave the stored block unchanged.
            if (this.currentColorOverlayBlock.blockTerminated == false)
            {
               //This is called for the first time that an overlay is not
               //being drawn, therefore  the current overlay block is 
               //complete and can be stored
               this.currentColorOverlayBlock.blockTerminated = true;
               this.colorOverlayBlocks.Add(this.currentColorOverlayBlock);
            }
         }

         this.Invalidate();
         partialValue = 0;
      }

      /// <summary>
      /// Used to record color overlays that are to be rendered in different colors
      /// </summary>
      public struct colorOverlayBlockStruct
      {
         /// <summary>
         /// Position on progressbar where the new plack starts
         /// </summary>
         public int blockStartValue;
         /// <summary>
         /// Position on progressbar where the block ends
         /// </summary>
         public int blockEndValue;
         /// <summary>
         /// True once the block is closed and stored, or after ResetProgressBar. While false, the
         /// block is drawn as the open one.
         /// </summary>
         public Boolean blockTerminated;
      }
      #endregion

      #region User Classes

      /// <summary>
      /// Collection used to store repeated colored overlays.
      /// </summary>
      public class OverlayBlockCollection : System.Collections.CollectionBase
      {
         /// <summary>
         /// Typed access over CollectionBase's untyped list. Reading casts each entry back to the
         /// struct, so entries must be colorOverlayBlockStruct values.
         /// </summary>
         public colorOverlayBlockStruct this[int index]
         {
            get { return ((colorOverlayBlockStruct)List[index]); }
            set { List[index] = value; }
         }
         /// <summary>
         /// Returns the index of the added block.
         /// </summary>
         public int Add(colorOverlayBlockStruct value)
         {
            return (List.Add(value));
         }
      }
      #endregion
   }
}
