/*
 * Owner-draws each tab with a fill that marks the selected and the hovered tab, and draws a close
 * cross on the selected tab when its text contains a run of spaces. The mouse handlers keep the
 * pointer position, the hovered tab index and whether the cross is hovered, and repaint only when
 * one of these changes. A left click on the cross raises OnRemoveTabEvent, where a handler may
 * call AllowRemove(false) to keep the tab; otherwise the selected page is removed. allowX is
 * cleared when the selection changes and set again after drawing, so a click can only close a tab
 * whose cross has been painted since the last selection change.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace CustomTabControl
{
    public class TabControlEx : TabControl
    {
        /// <summary>
        /// -1 means the pointer is over no tab.
        /// </summary>
        private int highlightTabIndex = -1;

        private Point mousePosition;
        /// <summary>
        /// Shown as the selected page's tool tip while the cross is hovered; SetCloseToolTipText
        /// replaces it.
        /// </summary>
        private string closeTabToolTipText = "<Close Tab>";
        private bool highlightX;
        private bool allowX;
        /// <summary>
        /// Set true just before OnRemoveTabEvent is raised; a handler clears it through
        /// AllowRemove(false) to keep the tab.
        /// </summary>
        private bool doRemove;
        public delegate void RemoveTabEvent(object sender, EventArgs e);
        public event RemoveTabEvent OnRemoveTabEvent;

        public TabControlEx()
        {
            ShowToolTips = true;
            // OwnerDrawFixed makes the control raise DrawItem for every tab, which EventDrawItem
            // handles.
            DrawMode = TabDrawMode.OwnerDrawFixed;
            this.MouseLeave += new EventHandler(EventMouseLeave);
            this.MouseMove += new MouseEventHandler(this.EventMouseMove);
            DrawItem += new DrawItemEventHandler(EventDrawItem);
            this.MouseDown += new MouseEventHandler(EventMouseDown);
            this.MouseEnter += new EventHandler(this.EventMouseEnter);
            this.SelectedIndexChanged += new EventHandler(this.tabControl1_SelectedIndexChanged);
            ItemSize = new Size(20, 22);
        }

        void EventDrawItem(Object sender, DrawItemEventArgs e)
        {
            Rectangle tabRectangle = GetTabRect(e.Index);

            if (SelectedIndex == e.Index)
            {
                // The selected tab is filled 2 pixels taller than the others.
                tabRectangle.Height += 2;
            }

            Brush tabFillBrush;
            if (SelectedIndex == e.Index)
            {
                tabFillBrush = new SolidBrush(Color.White);
            }
            else if (highlightTabIndex == e.Index)
            {
                tabFillBrush = new System.Drawing.Drawing2D.LinearGradientBrush(tabRectangle, Color.White, Color.FromArgb(167, 217, 245), System.Drawing.Drawing2D.LinearGradientMode.Vertical);
            }
            else
            {
                tabFillBrush = new System.Drawing.Drawing2D.LinearGradientBrush(tabRectangle, Color.White, Color.FromArgb(207, 207, 207), System.Drawing.Drawing2D.LinearGradientMode.Vertical);
            }
            e.Graphics.FillRectangle(tabFillBrush, tabRectangle);
            tabFillBrush.Dispose();

            // Get the text of the tab page
            String tabText = TabPages[e.Index].Text;

            // Draw the text
            Brush textBrush = new SolidBrush(Color.Black);

            // The text starts 2 pixels right of and 4 pixels below the tab's corner.
            e.Graphics.DrawString(tabText, this.Font, textBrush,
                tabRectangle.X + 2, tabRectangle.Y + 4);
            textBrush.Dispose();

            if (SelectedIndex == e.Index)
            {
                if (TabAllowsX(e.Index))
                {
                    Pen xPen;
                    if (highlightX)
                    {
                        xPen = new Pen(Color.FromArgb(184, 60, 60));
                    }
                    else
                    {
                        xPen = new Pen(Color.FromArgb(150, 150, 150));
                    }

                    Rectangle xRect = new Rectangle(0, 0, 16, 17);
                    // The cross box is 16 by 17 pixels, 20 pixels in from the tab's right edge and
                    // 3 down; HighlightCurrentX hit-tests a nearby box 17 wide and 16 high, 4
                    // down.
                    int xPos = tabRectangle.X + tabRectangle.Width - 20;
                    int yPos = tabRectangle.Y + 3;

                    // When hovered, the box gets a white fill and a border of four lines whose
                    // ends stop short of the corners.
                    if (highlightX)
                    {
                        Brush backgrBrush = new SolidBrush(Color.White);
                        e.Graphics.FillRectangle(backgrBrush, xPos + xRect.X + 1, yPos + xRect.Y, xRect.Width - 1, xRect.Height - 2);
                        backgrBrush.Dispose();

                        Pen borderPen = new Pen(Color.FromArgb(150, 150, 150));
                        e.Graphics.DrawLine(borderPen, xPos + xRect.X + 1, yPos + xRect.Y, xPos + xRect.X + xRect.Width - 1, yPos + xRect.Y);
                        e.Graphics.DrawLine(borderPen, xPos + xRect.X + 1, yPos + xRect.Y + xRect.Height - 2, xPos + xRect.X + xRect.Width - 1, yPos + xRect.Y + xRect.Height - 2);
                        e.Graphics.DrawLine(borderPen, xPos + xRect.X, yPos + xRect.Y + 1, xPos + xRect.X, yPos + xRect.Y + xRect.Height - 3);
                        e.Graphics.DrawLine(borderPen, xPos + xRect.X + xRect.Width, yPos + xRect.Y + 1, xPos + xRect.X + xRect.Width, yPos + xRect.Y + xRect.Height - 3);
                        borderPen.Dispose();
                    }
                    // Each stroke is drawn three times, shifted one pixel right each time, giving
                    // a cross 3 pixels wide; with i = 0 the first stroke runs from (xPos+4,
                    // yPos+4) to (xPos+10, yPos+11).
                    for (int i = 0; i < 3; i++)
                    {
                        e.Graphics.DrawLine(xPen, xPos + xRect.X + 4 + i, yPos + xRect.Y + 4, xPos + xRect.Width - 6 + i, yPos + xRect.Height - 6);
                        e.Graphics.DrawLine(xPen, xPos + xRect.X + 4 + i, yPos + xRect.Height - 6, xPos + xRect.Width - 6 + i, yPos + xRect.Y + 4);
                    }
                    xPen.Dispose();
                }
            }
            // Re-arms the cross after painting; tabControl1_SelectedIndexChanged disarms it.
            allowX = true;
        }

        void EventMouseDown(Object sender, MouseEventArgs e)
        {
            this.mousePosition = e.Location;

            if (e.Button == MouseButtons.Left)
            {
                // Clearing the flag first makes HighlightCurrentX, which reports only changes,
                // return true whenever the pointer is on the cross.
                highlightX = false;
                if ((allowX) && (HighlightCurrentX()))
                {
                    doRemove = true;
                    if (OnRemoveTabEvent != null)
                    {
                        OnRemoveTabEvent(sender, e);
                    }
                    if (doRemove)
                    {
                        // Removes the selected page, which HighlightCurrentX has just confirmed is
                        // the tab holding the clicked cross.
                        this.TabPages.RemoveAt(this.SelectedIndex);
                    }
                    highlightX = false;
                    this.Invalidate();
                }
            }
        }

        public void AllowRemove(bool allow)
        {
            this.doRemove = allow;
        }
        void EventMouseEnter(Object sender, EventArgs e)
        {
            if (HighlightMouseTab())
            {
                // Repaints only if the hovered tab changed.
                this.Invalidate();
            }
        }

        void EventMouseLeave(Object sender, EventArgs e)
        {
            if (highlightTabIndex != -1)
            {
                highlightTabIndex = -1;
                this.Invalidate();
            }
        }

        void EventMouseMove(Object sender, MouseEventArgs e)
        {
            this.mousePosition.X = e.X;
            this.mousePosition.Y = e.Y;
            // Repaints when either the hovered tab or the cross highlight reports a change.
            if ((HighlightMouseTab()) || (HighlightCurrentX()))
            {
                this.Invalidate();
            }
        }

        void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Disables the cross until the next DrawItem sets allowX again.
            allowX = false;
        }

        bool HighlightMouseTab()
        {
            bool result = false;
            int oldHighlightTabIndex = highlightTabIndex;

            highlightTabIndex = -1;
            // If rectangles overlap, a later tab wins; -1 remains when no tab contains the
            // pointer.
            for (int i = 0; i < this.TabPages.Count; i++)
            {
                if (GetTabRect(i).Contains(mousePosition))
                {
                    highlightTabIndex = i;
                }
            }

            if (oldHighlightTabIndex != highlightTabIndex)
            {
                result = true;
            }
            return result;
        }

        private bool HighlightCurrentX()
        {
            bool result = false;
            bool oldHighlightX = highlightX;

            highlightX = false;
            for (int i = 0; i < this.TabPages.Count; i++)
            {
                // Only the selected tab, and only one whose text allows the cross, can have its
                // cross hovered.
                if ((GetTabRect(i).Contains(mousePosition)) &&
                    (i == this.SelectedIndex) &&
                    (TabAllowsX(i)))
                {
                    Rectangle xRect = GetTabRect(i);
                    xRect.X += xRect.Width - 20;
                    xRect.Width = 17;
                    xRect.Y += 4;
                    xRect.Height = 16;
                    if (xRect.Contains(mousePosition))
                    {
                        highlightX = true;
                    }
                }
            }

            if (oldHighlightX != highlightX)
            {
                result = true;
                if (highlightX)
                {
                    // The tool tip changes only when the hover state flips: entering sets the
                    // close text, and leaving clears the selected page's tool tip, replacing any
                    // text it had.
                    if (TabPages[SelectedIndex].ToolTipText != closeTabToolTipText)
                    {
                        TabPages[SelectedIndex].ToolTipText = closeTabToolTipText;
                    }
                }
                else
                {
                    if (TabPages[SelectedIndex].ToolTipText != "")
                    {
                        TabPages[SelectedIndex].ToolTipText = "";
                    }
                }
            }
            return result;
        }

        public void SetCloseToolTipText(string text)
        {
            this.closeTabToolTipText = text;
        }

        /// <summary>
        /// The spaces in the tab text act as the marker for a closable tab.
        /// </summary>
        private bool TabAllowsX(int tabIndex)
        {
            bool result = false;
            if (TabPages[tabIndex].Text.Contains("      "))
            {
                result = true;
            }
            return result;
        }
    }   
}
