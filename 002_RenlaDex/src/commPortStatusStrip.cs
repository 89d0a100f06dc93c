/*
 * Builds the status strip for one communications port and offers setters that write given text to
 * one of four labels or drive a custom progress bar. The constructor creates and lays out every
 * item, so each Update and Get method relies on construction having finished. Each of those
 * methods touches exactly one item and keeps no state of its own. dataCollectorPort holds an
 * instance and forwards its comms callbacks to these methods.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RenlaDex     // RenlaDex v1.x
{
    /// <summary>
    /// Derives from StatusStrip, so it can be placed on a form like any other strip.
    /// </summary>
    public class commPortStatusStrip : StatusStrip
    {
      /// <summary>
      /// A custom progress bar type. Its Increment and IncrementPartial calls take a
      /// sending/receiving flag, which the plain ToolStripProgressBar does not offer.
      /// </summary>
      private ToolStripProgressBarEx.ToolStripProgressBarEx toolStripComPortProgressBar;
      private ToolStripStatusLabel toolStripComPortStatusLabel1;
      private ToolStripStatusLabel toolStripComPortStatusLabel3;
      private ToolStripStatusLabel toolStripComPortStatusLabel2;
      private ToolStripStatusLabel toolStripComPortStatusLabel4;

      public commPortStatusStrip() 
        : base()
      {
        // All five items are created before any property is set or the items are added. The later
        // setup lines assume these fields are not null.
        this.toolStripComPortProgressBar = new ToolStripProgressBarEx.ToolStripProgressBarEx();
        this.toolStripComPortStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
        this.toolStripComPortStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
        this.toolStripComPortStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
        this.toolStripComPortStatusLabel4 = new System.Windows.Forms.ToolStripStatusLabel();

        // 
        // statusStripComPort0
        // 
        this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            toolStripComPortStatusLabel1,
            toolStripComPortStatusLabel2,
            toolStripComPortStatusLabel3,
            toolStripComPortStatusLabel4,
            toolStripComPortProgressBar});
        // Fixed position and size for the strip within its parent form.
        this.Location = new System.Drawing.Point(0, 291);
        // Name and Text end in "x" and are not numbered per port, so every instance of this strip
        // carries the same values.
        this.Name = "statusStripComPortx";
        this.Size = new System.Drawing.Size(662, 22);
        this.TabIndex = 6;
        this.Text = "statusStripx";
        // 
        // toolStripStatusLabel2
        // 
      
        toolStripComPortStatusLabel2.Name = "toolStripComPortStatusLabel2";
        // Labels 1, 2 and 3 all start at this small size and hold placeholder text until the
        // Update methods overwrite it.
        toolStripComPortStatusLabel2.Size = new System.Drawing.Size(41, 17);
        toolStripComPortStatusLabel2.Text = "Label2";
        // 
        // toolStripStatusLabel4
        // 
        toolStripComPortStatusLabel4.Name = "toolStripComPortStatusLabel4";
        toolStripComPortStatusLabel4.Size = new System.Drawing.Size(373, 17);
        // Spring makes this label take up whatever width the other items leave, so the 373 width
        // is only its starting size.
        toolStripComPortStatusLabel4.Spring = true;
        toolStripComPortStatusLabel4.Text = "Label4";
        // 
        // toolStripProgressBar1
        // 
        this.toolStripComPortProgressBar.Alignment = System.Windows.Forms.ToolStripItemAlignment.Left;
        this.toolStripComPortProgressBar.BlockDistance = ((byte)(0));
        this.toolStripComPortProgressBar.ColorBackGround = System.Drawing.Color.White;
        this.toolStripComPortProgressBar.ColorBarBorder = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(240)))), ((int)(((byte)(170)))));
        this.toolStripComPortProgressBar.ColorBarBorderOverlay = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
        this.toolStripComPortProgressBar.ColorBarCenter = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(150)))), ((int)(((byte)(10)))));
        this.toolStripComPortProgressBar.ColorBarCenterOverlay = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(72)))), ((int)(((byte)(117)))));
        this.toolStripComPortProgressBar.ColorText = System.Drawing.Color.Black;
        this.toolStripComPortProgressBar.ForeColor = System.Drawing.SystemColors.ControlText;
        // This item name differs from the field name, so any lookup by name must use
        // "toolStripProgressBar1".
        this.toolStripComPortProgressBar.Name = "toolStripProgressBar1";
        // The Position values are only the starting state. InitialiseCOMMProgressBar later sets
        // Minimum, Maximum and Value instead.
        this.toolStripComPortProgressBar.Position = 0;
        this.toolStripComPortProgressBar.PositionMax = 100;
        this.toolStripComPortProgressBar.PositionMin = 0;
        this.toolStripComPortProgressBar.Size = new System.Drawing.Size(118, 16);
        // The bar's text is a run of spaces rather than empty.
        this.toolStripComPortProgressBar.Text = "                                     ";
        // 
        // toolStripStatusLabel1
        // 
        toolStripComPortStatusLabel1.Name = "toolStripComPortStatusLabel1";
        toolStripComPortStatusLabel1.Size = new System.Drawing.Size(41, 17);
        toolStripComPortStatusLabel1.Text = "Label1";
        // 
        // toolStripStatusLabel3
        // 
        toolStripComPortStatusLabel3.Name = "toolStripComPortStatusLabel3";
        toolStripComPortStatusLabel3.Size = new System.Drawing.Size(41, 17);
        toolStripComPortStatusLabel3.Text = "Label3";
        // Only label 3 sets an explicit text alignment.
        toolStripComPortStatusLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      }

      public void UpdateCOMMStatusTitle(string text)
      {
        // A colon is appended to the title, so "COM1" shows as "COM1:".
        toolStripComPortStatusLabel1.Text = text + ":";
      }
      public void UpdateCOMMStateText(string text)
      {
        toolStripComPortStatusLabel2.Text = text;
      }
      public void UpdateCOMMTimeDateText(string text)
      {
        toolStripComPortStatusLabel3.Text = text;
      }
      public void UpdateCOMMLocationNameText(string text)
      {
        toolStripComPortStatusLabel4.Text = text;
      }
      public void InitialiseCOMMProgressBar(int blocksExpected)
      {
        toolStripComPortProgressBar.Minimum = 0;
        // The expected block count becomes the upper limit, so progress is counted in blocks. A
        // count of 0 gives a range of 0..0.
        toolStripComPortProgressBar.Maximum = blocksExpected;
        toolStripComPortProgressBar.Value = 0;
      }
      public int GetCOMMProgressBarCurrentPosition()
      {
        // Reports Value and Maximum directly, so callers see positions in the same block units set
        // at initialisation.
        return(toolStripComPortProgressBar.Value);
      }
      public int GetCOMMProgressBarMaxPosition()
      {
        return (toolStripComPortProgressBar.Maximum);
      }
      public void UpdateCOMMProgressBarSending()
      {
        // Sending and receiving both step by one and differ only in the final flag passed to the
        // bar. The partial versions below use the same flag convention.
        toolStripComPortProgressBar.Increment(1, true);
      }
      public void UpdateCOMMProgressBarReceiving()
      {
        toolStripComPortProgressBar.Increment(1, false);
      }
      public void UpdateCOMMProgressBarSendingPartial(int partialDivisionsInBlock)
      {
        // Passes a step of 1 together with the caller's division count, leaving the bar to work
        // out the partial step.
        toolStripComPortProgressBar.IncrementPartial(1, partialDivisionsInBlock, true);
      }
      public void UpdateCOMMProgressBarReceivingPartial(int partialDivisionsInBlock)
      {
        toolStripComPortProgressBar.IncrementPartial(1, partialDivisionsInBlock, false);
      }
    }
}
