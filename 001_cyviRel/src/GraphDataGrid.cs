/*
 * A DataGridView that draws its own header cells and cells holding "[F"-prefixed text, and is
 * double buffered. Header cells (row index -1) get a vertical gradient, grid lines, an optional
 * small box in the first column and text with a shadow. Data cells whose string starts with "[F"
 * lose the prefix up to the first "]" and are drawn gray in an outlined box. Every other cell is
 * left to the default painting, because Handled stays false for them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace cyviRel
{
    public class GraphDataGrid : DataGridView
    {
        public GraphDataGrid()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Double buffering is set before the paint handler is attached, so the custom drawing is
        /// done off screen.
        /// </summary>
        private void InitializeComponent()
        {
            this.DoubleBuffered = true;
            this.CellPainting += new DataGridViewCellPaintingEventHandler(this.dataGridView1_CellPainting);
        }

        private void dataGridView1_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex == -1)
            {
                // The gradient area is inset 1 px from the top-left and shrunk by 4 px in size,
                // leaving room for the grid lines drawn later.
                Rectangle borderRect =
                    new Rectangle(e.CellBounds.X + 1, e.CellBounds.Y + 1, e.CellBounds.Width - 4, e.CellBounds.Height - 4);

                Rectangle gradientRect =
                    new Rectangle(borderRect.X, borderRect.Y, borderRect.Width, borderRect.Height);

                Color darkColor = Color.FromArgb(0, 108, 143);
                Color lightColor = Color.White;
                lightColor = Color.FromArgb(127, 166, 191);
                const Int32 borderWidth = 1;


                using (Brush gridBrush = new SolidBrush(this.GridColor),
                    backColorBrush = new SolidBrush(e.CellStyle.BackColor))
                {
                    using (Pen gridLinePen = new Pen(gridBrush))
                    {
                        // Erase the cell.
                        e.Graphics.FillRectangle(backColorBrush, e.CellBounds);

                        Brush b =
                        new LinearGradientBrush(gradientRect, lightColor, darkColor, LinearGradientMode.Vertical);
                        e.Graphics.FillRectangle(b, gradientRect);
                        b.Dispose();

                        Pen p = new Pen(darkColor);
                        // Dark line along the bottom row of the gradient area.
                        e.Graphics.DrawLine(p,
                            gradientRect.X,
                            gradientRect.Y + gradientRect.Height - 1,
                            gradientRect.X + gradientRect.Width,
                            gradientRect.Y + gradientRect.Height - 1);

                        p.Dispose();

                        // Draw the cell borders.
                        e.Graphics.DrawLine(
                            gridLinePen,
                            e.CellBounds.Left,
                            e.CellBounds.Bottom - borderWidth,
                            e.CellBounds.Right - borderWidth,
                            e.CellBounds.Bottom - borderWidth);
                        e.Graphics.DrawLine(
                            gridLinePen,
                            e.CellBounds.Right - borderWidth,
                            e.CellBounds.Top,
                            e.CellBounds.Right - borderWidth,
                            e.CellBounds.Bottom);


                        int textOffset = e.CellBounds.X + 4;
                        // If the cell is in the first column, draw a small
                        // filled box in front of the text.
                        if (e.ColumnIndex == 0 && this.RowCount > 1)
                        {
                            SolidBrush dnTriangleBrush = new SolidBrush(e.CellStyle.ForeColor);
                            Rectangle triBounds = e.CellBounds;
                            // Worked example for a 30 px high cell at (0,0): height becomes 21 and
                            // Y becomes 4. Width is set to 63 from that height, before the height
                            // drops to 17 and Y moves to 5. Width is then halved to 31. Text
                            // starts at 4 + 31 + 10 = 45.
                            triBounds.Height -= 9;
                            triBounds.Y += 4;
                            triBounds.Width = triBounds.Height * 3;
                            triBounds.X += 4;
                            triBounds.Y += 1;
                            triBounds.Height -= 4;
                            triBounds.Width /= 2;
                            e.Graphics.FillRectangle(dnTriangleBrush, triBounds);
                            dnTriangleBrush.Dispose();
                            Pen p2 = new Pen(Color.Black);
                            e.Graphics.DrawRectangle(p2, triBounds);
                            p2.Dispose();
                            textOffset = triBounds.X + triBounds.Width + triBounds.Width / 3;
                        }

                        // Draw the text with a slight offset.
                        int txtY = e.CellBounds.Y + (e.CellBounds.Height / 2) - e.CellStyle.Font.Height / 2;
                        SolidBrush textBrush = new SolidBrush(darkColor);
                        // Draws the text first in the dark colour offset by one pixel as a shadow,
                        // then in white on top.
                        e.Graphics.DrawString((String)e.Value, e.CellStyle.Font, textBrush,
                        textOffset + 1, txtY + 1);
                        textBrush.Dispose();
                        SolidBrush textBrush2 = new SolidBrush(Color.White);
                        e.Graphics.DrawString((String)e.Value, e.CellStyle.Font, textBrush2,
                        textOffset, txtY);
                        textBrush2.Dispose();

                        // Marks the event as handled so the default header painting does not draw
                        // over this.
                        e.Handled = true;
                    }
                }
            }
            else if (e.Value != null)
            {
                string str = (string)e.Value;
                // For example "[F]12.5" is shown as "12.5". If there is no "]", IndexOf returns -1
                // and Remove(0, 0) keeps the whole string, "[F" included.
                if (str.StartsWith("[F"))
                {
                    int i = str.IndexOf("]");
                    str = str.Remove(0, i + 1);
                    e.CellStyle.ForeColor = Color.Gray;
                    int txtX = e.CellBounds.X + 1;
                    int txtY = e.CellBounds.Y + (e.CellBounds.Height / 2) - e.CellStyle.Font.Height / 2;

                    // The outline rectangle is shifted one pixel left and drawn dark gray, then
                    // the fill rectangle covers the inside with the back colour before the text is
                    // drawn.
                    Rectangle rect4 = new Rectangle(e.CellBounds.X-1, e.CellBounds.Y, e.CellBounds.Width, e.CellBounds.Height - 1);
                    Rectangle rect3 = new Rectangle(e.CellBounds.X, e.CellBounds.Y, e.CellBounds.Width - 1, e.CellBounds.Height - 1);
                    Pen p = new Pen(Color.DarkGray);
                    e.Graphics.DrawRectangle(p, rect4);
                    p.Dispose();
                    Brush b = new SolidBrush(e.CellStyle.BackColor);
                    e.Graphics.FillRectangle(b, rect3);
                    Brush t = new SolidBrush(Color.Gray);
                    e.Graphics.DrawString(str, e.CellStyle.Font, t, txtX, txtY);
                    t.Dispose();


                    e.Handled = true;
                }

                
            }
        }
    }
}
