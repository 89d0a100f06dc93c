// Stand-in for the third-party CodeVendor "Grouper" group-box control, which no package registry
// serves. A small working group box written from the members the forms set: it paints its
// background (optionally as a gradient), a border, and a title box with the title and description.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CodeVendor.Controls
{
    public class Grouper : UserControl
    {
        public enum FillGradientMode { None, Horizontal, Vertical, Forward, ForwardDiagonal, BackwardDiagonal, Diagonal_TL_DR }

        public enum GroupType
        {
            None, Normal, Header, Footer, GroupBox, FullBorder, BottomBorder, Boxed, Button, FullTextBox, Group,
            GroupText, GroupTextBox, GroupTextBoxAndDescription, GroupTextDescription, LabelLine, LeaveGroupPaint,
            NoBorder, NoText, Plain, SingleLabel, Title, TitleTextDescription
        }

        public Color BackgroundColor { get; set; } = SystemColors.Control;
        public Color BackgroundGradientColor { get; set; } = SystemColors.Control;
        public FillGradientMode BackgroundGradientMode { get; set; }
        public Color BorderColor { get; set; } = Color.Black;
        public float BorderThickness { get; set; } = 1f;
        public FillGradientMode GroupTextBoxBackgroundGradientMode { get; set; }
        public Color GroupTextBoxColor { get; set; } = Color.White;
        public bool GroupTextBoxFullWidth { get; set; }
        public Color GroupTextBoxGradientColor { get; set; } = Color.White;
        public int GroupTextBoxHeightOffset { get; set; }
        public Icon GroupTextBoxIcon { get; set; }
        public Image GroupTextBoxImage { get; set; }
        public bool GroupTextBoxPaint { get; set; } = true;
        public Color GroupTextBoxTextColor { get; set; } = Color.Black;
        public string GroupTextBoxTitle { get { return title; } set { title = value; Invalidate(); } }
        public string GroupTextDescriptionBoxTitle { get { return description; } set { description = value; Invalidate(); } }
        public GroupType GroupTypeMode { get; set; } = GroupType.Normal;
        public bool RoundBottomLeftCorner { get; set; }
        public bool RoundBottomRightCorner { get; set; }
        /// <summary>
        /// The corner settings (RoundCorners and the four Round…Corner flags) are only stored in
        /// this stub, and OnPaint never reads them, so the fills and the border are always square;
        /// the library's Grouper draws its box with rounded corners.
        /// </summary>
        public int RoundCorners { get; set; }
        public bool RoundTopLeftCorner { get; set; }
        public bool RoundTopRightCorner { get; set; }
        public Color ShadowColor { get; set; } = Color.DarkGray;
        public bool ShadowControl { get; set; }
        public int ShadowThickness { get; set; }

        private string title = "";
        private string description = "";

        public Grouper()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        private static Brush MakeBrush(Rectangle r, Color a, Color b, FillGradientMode mode)
        {
            if (mode == FillGradientMode.None || r.Width <= 0 || r.Height <= 0)
                return new SolidBrush(a);
            LinearGradientMode lg = mode == FillGradientMode.Horizontal ? LinearGradientMode.Horizontal
                : mode == FillGradientMode.Vertical ? LinearGradientMode.Vertical
                : mode == FillGradientMode.BackwardDiagonal ? LinearGradientMode.BackwardDiagonal
                : LinearGradientMode.ForwardDiagonal;
            return new LinearGradientBrush(r, a, b, lg);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle all = new Rectangle(0, 0, Width - 1 - ShadowThickness, Height - 1 - ShadowThickness);
            if (ShadowControl && ShadowThickness > 0)
                using (Brush s = new SolidBrush(ShadowColor))
                    g.FillRectangle(s, all.X + ShadowThickness, all.Y + ShadowThickness, all.Width, all.Height);
            using (Brush b = MakeBrush(all, BackgroundColor, BackgroundGradientColor, BackgroundGradientMode))
                g.FillRectangle(b, all);
            bool hasText = GroupTypeMode != GroupType.NoText && (title.Length > 0 || description.Length > 0);
            if (hasText && GroupTextBoxPaint)
            {
                SizeF ts = g.MeasureString(title + " " + description, Font);
                int h = (int)ts.Height + 4 + GroupTextBoxHeightOffset;
                int w = GroupTextBoxFullWidth ? all.Width - 8 : (int)ts.Width + 8;
                Rectangle box = new Rectangle(4, 2, System.Math.Max(1, w), System.Math.Max(1, h));
                using (Brush b = MakeBrush(box, GroupTextBoxColor, GroupTextBoxGradientColor, GroupTextBoxBackgroundGradientMode))
                    g.FillRectangle(b, box);
                using (Brush t = new SolidBrush(GroupTextBoxTextColor))
                using (Font bold = new Font(Font, FontStyle.Bold))
                {
                    g.DrawString(title, bold, t, box.X + 2, box.Y + 2);
                    float x = box.X + 4 + g.MeasureString(title, bold).Width;
                    g.DrawString(description, Font, t, x, box.Y + 2);
                }
            }
            if (GroupTypeMode != GroupType.NoBorder && GroupTypeMode != GroupType.None && BorderThickness > 0)
                using (Pen p = new Pen(BorderColor, BorderThickness))
                    g.DrawRectangle(p, all);
        }
    }
}
