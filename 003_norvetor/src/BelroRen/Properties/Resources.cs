using System.Drawing;

namespace BelroRen.Properties
{
    /// <summary>
    /// The library's images. The splash image is a blank placeholder.
    /// </summary>
    public static class Resources
    {
        public static Image RenbeLia
        {
            get { return new Bitmap(400, 250); }
        }
    }
}
