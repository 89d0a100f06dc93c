/*
 * Wraps one ToolStripProgressBarEx in a ToolStrip with no grip, overflow, padding or border, so it
 * can be placed like an ordinary control. Each layout pass resizes the inner bar to fill the
 * strip's display area. The public properties and methods pass straight through to that bar, so
 * reading or setting them here has the same effect as on the bar itself.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CustomProgressBar
{
    /// <summary>
    /// The Control form of ToolStripProgressBarEx: a bare ToolStrip holding one
    /// ToolStripProgressBarEx that fills it, so the drawing is the same. The bar's members are
    /// passed through.
    /// </summary>
    public class ProgressBarEx : ToolStrip
    {
        /// <summary>
        /// Created with the control and added as its only item in the constructor; every
        /// pass-through member reads or writes this instance.
        /// </summary>
        private ToolStripProgressBarEx.ToolStripProgressBarEx bar = new ToolStripProgressBarEx.ToolStripProgressBarEx();

        public ProgressBarEx()
        {
            Dock = DockStyle.None;
            // With AutoSize off, the size given to the control decides the layout, rather than the
            // bar's preferred size.
            AutoSize = false;
            GripStyle = ToolStripGripStyle.Hidden;
            CanOverflow = false;
            Padding = Padding.Empty;
            Renderer = new BorderlessRenderer();
            // With the bar's AutoSize off, the size set in OnLayout is kept instead of being
            // recomputed by the strip.
            bar.AutoSize = false;
            bar.Margin = Padding.Empty;
            Items.Add(bar);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            // The bar caches its background at the size of its first paint.
            bar.Size = DisplayRectangle.Size;
            // The bar is sized before the base layout runs, so the strip arranges it at its new
            // size in the same pass.
            base.OnLayout(e);
        }

        public int Minimum { get { return bar.Minimum; } set { bar.Minimum = value; } }
        public int Maximum { get { return bar.Maximum; } set { bar.Maximum = value; } }
        public int Value { get { return bar.Value; } set { bar.Value = value; } }
        public int Position { get { return bar.Position; } set { bar.Position = value; } }
        public int PositionMax { get { return bar.PositionMax; } set { bar.PositionMax = value; } }
        public int PositionMin { get { return bar.PositionMin; } set { bar.PositionMin = value; } }
        public byte BlockDistance { get { return bar.BlockDistance; } set { bar.BlockDistance = value; } }
        public Color ColorBackGround { get { return bar.ColorBackGround; } set { bar.ColorBackGround = value; } }
        public Color ColorBarBorder { get { return bar.ColorBarBorder; } set { bar.ColorBarBorder = value; } }
        public Color ColorBarCenter { get { return bar.ColorBarCenter; } set { bar.ColorBarCenter = value; } }
        public Color ColorBarBorderOverlay { get { return bar.ColorBarBorderOverlay; } set { bar.ColorBarBorderOverlay = value; } }
        public Color ColorBarCenterOverlay { get { return bar.ColorBarCenterOverlay; } set { bar.ColorBarCenterOverlay = value; } }
        public Color ColorText { get { return bar.ColorText; } set { bar.ColorText = value; } }

        public void ResetProgressBar() { bar.ResetProgressBar(); }
        public void Increment(int incrementValue, bool isOverlay) { bar.Increment(incrementValue, isOverlay); }
        public void IncrementPartial(int incrementValue, int valueIncrements, bool isOverlay) { bar.IncrementPartial(incrementValue, valueIncrements, isOverlay); }

        /// <summary>
        /// Draws no tool strip border over the bar.
        /// </summary>
        private class BorderlessRenderer : ToolStripSystemRenderer
        {
            /// <summary>
            /// Left empty so no tool strip border is painted around the bar; all other parts are
            /// drawn as the system renderer draws them.
            /// </summary>
            protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
            {
            }
        }
    }
}
