/*
 * A drop-down list of known .NET colors, each row drawn as a colored swatch next to the color's
 * name. The constructor sorts every KnownColor value by hue, then saturation, then brightness,
 * then name. It adds the ones that are neither transparent nor system colors as ColorInfo items,
 * then switches to owner drawing so that OnDrawItem paints every row. SelectedColor and
 * SetSelectedColor map between the selection and the items, by color or by name, scanning the
 * items in sorted order.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace colorcombo
{
    public class ColorComboBox : ComboBox
    {
        /// <summary>
        /// Only the constructor reads this, and it still holds its default false at that point, so
        /// system colors are not added.
        /// </summary>
        private bool includeSystemColors;

        /// <summary>
        /// With nothing selected the getter returns Black instead of throwing. The setter checks
        /// every item and never stops early, so the last match wins; if no item matches, the
        /// selection stays as it was. Color's == compares name and state as well as ARGB, so a
        /// Color.FromArgb value does not match a known color with the same channels.
        /// </summary>
        public Color SelectedColor
        {
            get
            {
                if (this.SelectedIndex == -1)
                    return Color.Black;
                return ((ColorInfo)this.Items[this.SelectedIndex]).color;
            }

            set
            {
                int colorIndex = 0;
                foreach (ColorInfo ci in this.Items)
                {
                    if (value == ci.color)
                        this.SelectedIndex = colorIndex;
                    colorIndex++;
                }
            }
        }

        public ColorComboBox()
        {
            // DropDownList blocks typed text, so SelectedIndex is either -1 or the index of a
            // ColorInfo item.
            this.DropDownStyle = ComboBoxStyle.DropDownList;
            Font = new Font("Segoe UI", 8.25f);
            blackBrush = new SolidBrush(Color.Black);

            KnownColor[] kcValues = (KnownColor[])Enum.GetValues(((KnownColor)0).GetType());

            // Sort list by HSL values, sort by Hue then Saturation then Luminance
            for (int outer = 0; outer < kcValues.Length; outer++)
            {
                int inner;
                Color clrOuter;
                Color clrInner;
                float hueOuter;
                float saturationOuter;
                float luminanceOuter;
                float hueInner;
                float saturationInner;
                float luminanceInner;

                // This is a selection sort. Each pass finds the smallest remaining entry and swaps
                // it into position outer. The Outer variables hold the running minimum's hue,
                // saturation and brightness, so each later candidate is compared against the best
                // found so far.
                inner = outer;
                clrOuter = Color.FromKnownColor(kcValues[outer]);
                hueOuter = clrOuter.GetHue();
                saturationOuter = clrOuter.GetSaturation();
                luminanceOuter = clrOuter.GetBrightness();

                for (int comp = outer + 1; comp < kcValues.Length; comp++)
                {
                    clrInner = Color.FromKnownColor(kcValues[comp]);
                    hueInner = clrInner.GetHue();
                    saturationInner = clrInner.GetSaturation();
                    luminanceInner = clrInner.GetBrightness();

                    if (hueInner < hueOuter)
                    {
                        hueOuter = hueInner;
                        inner = comp;
                        saturationOuter = saturationInner;
                        luminanceOuter = luminanceInner;
                    }
                    else if (hueInner == hueOuter)
                    {
                        if (saturationInner < saturationOuter)
                        {
                            saturationOuter = saturationInner;
                            inner = comp;
                            luminanceOuter = luminanceInner;
                        }
                        else if (saturationInner == saturationOuter)
                        {
                            if (luminanceInner < luminanceOuter)
                            {
                                luminanceOuter = luminanceInner;
                                inner = comp;
                            }
                            else if (luminanceInner == luminanceOuter)
                            {
                                if (String.Compare(clrOuter.Name, clrInner.Name, true) > 0)
                                    inner = comp;
                            }
                        }
                    }
                }

                // Nothing is swapped when position outer already holds the minimum.
                if (inner != outer)
                {
                    object temp = kcValues.GetValue(outer);
                    kcValues.SetValue(kcValues.GetValue(inner), outer);
                    kcValues.SetValue(temp, inner);
                }
            }

            foreach (KnownColor kc in kcValues)
            {
                Color color = Color.FromKnownColor(kc);

                // Alpha 0 filters out fully transparent entries such as Transparent.
                if (color.A != 0)
                {
                    if (!color.IsSystemColor || includeSystemColors)
                    {
                        this.Items.Add(new ColorInfo(color.Name, color));
                        this.BackColor = color;
                    }
                }
            }

            // Owner drawing is turned on only after the items are added; from then on OnDrawItem
            // does all row painting.
            DrawMode = DrawMode.OwnerDrawVariable;
            this.DrawItem += new DrawItemEventHandler(OnDrawItem);
            this.SelectedIndexChanged += new EventHandler(OnSelectedIndexChanged);
        }

        /// <summary>
        /// Field initializers run before the constructor body, so this brush exists before any
        /// drawing. Its color is the Window system color read at that moment.
        /// </summary>
        private SolidBrush whiteBrush = new SolidBrush(SystemColors.Window);
        private SolidBrush blackBrush;

        private void OnDrawItem(object sender, DrawItemEventArgs e)
        {
            // DrawItem can arrive with index -1, for example for the closed box with nothing
            // selected, and then there is no item to paint.
            if (e.Index == -1)
                return;

            Graphics grfx = e.Graphics;

            ColorInfo ci = (ColorInfo)Items[e.Index];
            Color color = ci.color;

            // Create a Brush and draw the a box with the background color of the current list item
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                Brush brush = new SolidBrush(SystemColors.Highlight);
                grfx.FillRectangle(brush, e.Bounds);
                brush.Dispose();
            }
            else
            {
                grfx.FillRectangle(whiteBrush, e.Bounds);
            }



            // Swatch geometry for a 17-pixel row: height 17 - 5 = 12, top at Y+2, width 2 * 12 =
            // 24, left at X+2. The swatch is then outlined in black.
            SolidBrush br = new SolidBrush(color);
            Rectangle rect = e.Bounds;
            rect.Height -= 5;
            rect.Y += 2;
            rect.Width = rect.Height * 2;
            rect.X += 2;
            grfx.FillRectangle(br, rect);
            br.Dispose();
            Pen pen = new Pen(Color.Black);
            grfx.DrawRectangle(pen, rect);
            pen.Dispose();

            // Draw text as per the default ComboBox
            rect = e.Bounds;
            // Text starts 2 * Bounds.Height to the right, which is 34 pixels for a 17-pixel row,
            // clear of the swatch that ends at X+26.
            rect.X += rect.Height * 2;
            rect.Width -= rect.Height * 2;

            SolidBrush brText;
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                brText = new SolidBrush(SystemColors.HighlightText);
            }
            else
            {
                brText = new SolidBrush(SystemColors.ControlText);
            }


            // The text brush follows the selection state so the name stays readable on the
            // highlight fill painted above.
            grfx.DrawString(ci.name, e.Font, brText, rect);
            brText.Dispose();
            e.DrawFocusRectangle();
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void OnDropDown(object sender, EventArgs e)
        {
            ColorInfo ci = (ColorInfo)Items[this.SelectedIndex];
            this.BackColor = ci.color;
        }

        /// <summary>
        /// Compares the stored Color.Name exactly and case-sensitively. As with SelectedColor, the
        /// last match wins and no match leaves the selection unchanged.
        /// </summary>
        public void SetSelectedColor(string colorName)
        {
            ColorInfo ci;
            for (int i = 0; i < Items.Count; i++)
            {
                ci = (ColorInfo)Items[i];
                if (ci.name == colorName)
                    this.SelectedIndex = i;
            }
        }

        /// <summary>
        /// This value type is stored boxed in Items. Every cast such as (ColorInfo)Items[i] unboxes
        /// a copy, so assigning to that copy's fields does not change the stored item.
        /// </summary>
        private struct ColorInfo
        {
            public ColorInfo(string n, Color c)
            {
                name = n;
                color = c;
            }

            public string name;
            public Color color;
        }
    }
}
