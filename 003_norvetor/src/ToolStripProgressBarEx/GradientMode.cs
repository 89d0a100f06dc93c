/*
 * Declares five gradient directions whose implicit values run from Vertical as zero to Diagonal as
 * four.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ToolStripProgressBarEx
{
    public enum GradientMode
    {
        Vertical,
        VerticalCenter,
        Horizontal,
        HorizontalCenter,
        Diagonal,
    }
}
