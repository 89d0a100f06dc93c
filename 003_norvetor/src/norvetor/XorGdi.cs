using System.Drawing;
using System.Windows.Forms;

namespace norvetor
{
    /// <summary>
    /// Draws rectangle outlines that invert what is under them, so drawing the same outline again
    /// removes it. Used for the cursor line and the zoom and text box rubber bands.
    /// </summary>
    public static class XorGdi
    {
        public const int PS_DOT = 2;

        /// <summary>
        /// Outlines left to right - 1 and top to bottom - 1 in the control's client coordinates, so
        /// a rectangle one pixel wide is a line.
        /// </summary>
        public static void DrawRectangle(int penStyle, int penWidth, Color colour, Control control, int left, int top, int right, int bottom)
        {
            FrameStyle style = FrameStyle.Thick;
            if (penStyle == PS_DOT)
                style = FrameStyle.Dashed;
            Point topLeft = control.PointToScreen(new Point(left, top));
            Point bottomRight = control.PointToScreen(new Point(right - 1, bottom - 1));
            ControlPaint.DrawReversibleFrame(Rectangle.FromLTRB(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y), colour, style);
        }
    }
}
