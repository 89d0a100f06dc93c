using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace norvetor
{
    /// <summary>
    /// Makes the zoom mouse cursors from their pictures, with the hot spot in the centre. The
    /// pictures are missing from the sources; each is a blank placeholder of its size.
    /// </summary>
    public class CursorCreator
    {
        public static readonly Bitmap cursorZoomXYStart = BlankPicture(17, 17);
        public static readonly Bitmap cursorZoomXYEnd = BlankPicture(17, 17);
        public static readonly Bitmap cursorZoomXStart = BlankPicture(19, 13);
        public static readonly Bitmap cursorZoomXEnd = BlankPicture(19, 13);
        public static readonly Bitmap cursorZoomX = BlankPicture(19, 13);
        public static readonly Bitmap cursorZoomYStart = BlankPicture(13, 19);
        public static readonly Bitmap cursorZoomYEnd = BlankPicture(13, 19);

        private static Bitmap BlankPicture(int width, int height)
        {
            Bitmap picture = new Bitmap(width, height);
            using (Graphics gr = Graphics.FromImage(picture))
            {
                gr.Clear(Color.White);
            }
            return (picture);
        }

        /// <summary>
        /// Builds a two colour cursor file in memory: dark pixels black, light pixels white and
        /// transparent pixels clear. The window handle is not needed to do so.
        /// </summary>
        public Cursor CreateCursor(IntPtr windowHandle, Bitmap picture, int width, int height)
        {
            int size = 32;
            int rowBytes = size / 8;
            byte[] xorBits = new byte[rowBytes * size];
            byte[] andBits = new byte[rowBytes * size];
            int x, y;

            for (y = 0; y < size; y++)
            {
                for (x = 0; x < size; x++)
                {
                    // Rows are stored bottom up.
                    int index = ((size - 1 - y) * rowBytes) + (x / 8);
                    byte bit = (byte)(0x80 >> (x % 8));
                    Color colour = Color.Transparent;
                    if ((x < width) && (y < height) && (x < picture.Width) && (y < picture.Height))
                        colour = picture.GetPixel(x, y);
                    if (colour.A < 128)
                        andBits[index] |= bit;
                    else if (colour.GetBrightness() >= 0.5f)
                        xorBits[index] |= bit;
                }
            }

            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            // file header: reserved, type 2 = cursor, one image
            writer.Write((ushort)0);
            writer.Write((ushort)2);
            writer.Write((ushort)1);
            // directory entry
            writer.Write((byte)size);
            writer.Write((byte)size);
            writer.Write((byte)2);
            writer.Write((byte)0);
            writer.Write((ushort)(width / 2));
            writer.Write((ushort)(height / 2));
            writer.Write(40 + 8 + xorBits.Length + andBits.Length);
            writer.Write(6 + 16);
            // bitmap header, the height covering both masks
            writer.Write(40);
            writer.Write(size);
            writer.Write(size * 2);
            writer.Write((ushort)1);
            writer.Write((ushort)1);
            writer.Write(0);
            writer.Write(xorBits.Length + andBits.Length);
            writer.Write(0);
            writer.Write(0);
            writer.Write(2);
            writer.Write(0);
            // palette: black, white
            writer.Write(0x00000000);
            writer.Write(0x00FFFFFF);
            writer.Write(xorBits);
            writer.Write(andBits);
            writer.Flush();
            stream.Position = 0;
            return (new Cursor(stream));
        }
    }
}
