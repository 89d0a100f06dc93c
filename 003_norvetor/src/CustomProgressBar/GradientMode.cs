/*
 * Names five gradient directions, implicitly numbered from Vertical at zero to Diagonal at four.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CustomProgressBar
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
