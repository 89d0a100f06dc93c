/*
 * Paints a linear colour gradient into a rectangle on a Graphics surface, from the first RGB
 * triple to the second, top to bottom or left to right. Each method walks the rectangle one row or
 * column at a time and computes that line's colour. Neighbouring lines of equal colour are merged
 * into one strip, so a strip is drawn only when the colour changes. Only strips that overlap the
 * clip rectangle are painted, and the caller's clip is put back at the end.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace gradientFill {
    public class GradientFillXX {
        #region Konstruktor
        public GradientFillXX() {
        }
        #endregion

        #region Metode
        public static void FillVertical(Graphics gr,
                                        int r1, int g1, int b1,
                                        int r2, int g2, int b2, int alpha,
                                        Rectangle fillRegion, Rectangle clipRegion) {
            // The Graphics clip is replaced by the widened clip rectangle for the whole loop, so
            // it must be saved here and restored after the loop.
            Region oldClip = gr.Clip;
            Rectangle actClipRegion = clipRegion;
            // The divisor is Height + 1, so the end colour is never fully reached. For example,
            // with r1 = 0, r2 = 100 and Height 9, row 5 gives 0 + 5 * 100 / 10 = 50, and the last
            // row gives 90.
            int y1Max = fillRegion.Height + 1;
            int actR, actG, actB, y1 = r1, y2 = g1, y3 = b1;
            // Regija popunjavanja
            Rectangle rec = fillRegion;
            // Poveca se regija iscrtavanja za 1 pixel zbog bolje efikasnosti 
            actClipRegion.Height += 1;
            actClipRegion.Width += 1;
            rec.Height = 1;
            gr.SetClip(actClipRegion);
            // The strip starts one row high and grows by one each pass. It is drawn with the
            // colour held before the change, so across all passes the strips cover exactly Height
            // rows. A Height of 0 draws nothing.
            for (int f = 0, Count = fillRegion.Height; f < Count; f++) {
                // Racuna se trenutna boja
                actR = r1 + f * (r2 - r1) / y1Max;
                actG = g1 + f * (g2 - g1) / y1Max;
                actB = b1 + f * (b2 - b1) / y1Max;
                // Mora se proveriti da ne predje vrednost 255
                if (actR > 255) {
                    actR = 255;
                }
                if (actB > 255) {
                    actB = 255;
                }
                if (actG > 255) {
                    actG = 255;
                }
                if (actR != y1 || actG != y2 || actB != y3 || f == Count - 1) {
                    // The strip is painted if its top or bottom lies inside the clip, or if it
                    // spans the whole clip. Strips outside the clip still advance the position.
                    if (rec.Top >= actClipRegion.Top && rec.Top <= actClipRegion.Bottom ||
                        rec.Bottom >= actClipRegion.Top && rec.Bottom <= actClipRegion.Bottom ||
                        rec.Top <= actClipRegion.Top && rec.Bottom >= actClipRegion.Bottom) {
                        Brush fillBrush = new SolidBrush(Color.FromArgb(255, y1, y2, y3));
                        gr.FillRectangle(fillBrush, rec);
                        fillBrush.Dispose();
                    }

                    // Regija popunjavanja se postavlja na nov polozaj
                    rec.Y = rec.Top + rec.Height;
                    rec.Height = 0;

                    // The new colour becomes the one to match in later rows and the colour the
                    // next strip is painted with.
                    y1 = actR;
                    y2 = actG;
                    y3 = actB;
                }
                rec.Height++;
            }

            gr.Clip = oldClip;
        }

        /// <summary>
        /// Mirrors FillVertical with columns in place of rows. Width replaces Height and X replaces
        /// Y.
        /// </summary>
        public static void FillHorizontal(Graphics gr,
                                        int r1, int g1, int b1,
                                        int r2, int g2, int b2, int alpha,
                                        Rectangle fillRegion, Rectangle clipRegion) {
            Region oldClip = gr.Clip;
            Rectangle actClipRegion = clipRegion;
            int y1Max = fillRegion.Width + 1;
            int actR, actG, actB, y1 = r1, y2 = g1, y3 = b1;
            // Regija popunjavanja
            Rectangle rec = fillRegion;
            // Poveca se regija iscrtavanja za 1 pixel zbog bolje efikasnosti 
            actClipRegion.Height += 1;
            actClipRegion.Width += 1;
            rec.Width = 1;
            gr.SetClip(actClipRegion);
            for (int f = 0, Count = fillRegion.Width; f < Count; f++) {
                // Racuna se trenutna boja
                actR = r1 + f * (r2 - r1) / y1Max;
                actG = g1 + f * (g2 - g1) / y1Max;
                actB = b1 + f * (b2 - b1) / y1Max;
                // Mora se proveriti da ne predje vrednost 255
                if (actR > 255) {
                    actR = 255;
                }
                if (actB > 255) {
                    actB = 255;
                }
                if (actG > 255) {
                    actG = 255;
                }
                if (actR != y1 || actG != y2 || actB != y3 || f == Count - 1) {
                    // This is the same overlap test, applied along the horizontal axis.
                    if (rec.Left >= actClipRegion.Left && rec.Left <= actClipRegion.Right ||
                        rec.Right >= actClipRegion.Left && rec.Right <= actClipRegion.Right ||
                        rec.Left <= actClipRegion.Left && rec.Right >= actClipRegion.Right) {
                        Brush fillBrush = new SolidBrush(Color.FromArgb(255, y1, y2, y3));
                        gr.FillRectangle(fillBrush, rec);
                        fillBrush.Dispose();
                    }

                    // Regija popunjavanja se postavlja na nov polozaj
                    rec.X = rec.Left + rec.Width;
                    rec.Width = 0;

                    y1 = actR;
                    y2 = actG;
                    y3 = actB;
                }
                rec.Width++;
            }

            gr.Clip = oldClip;
        }
        #endregion
    }
}
