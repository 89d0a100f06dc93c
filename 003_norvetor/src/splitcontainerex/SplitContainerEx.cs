/*
 * Makes Panel1 collapsible. Hidden means Panel1 hidden and the splitter at 0 and fixed, so
 * IsSplitterFixed serves as the hidden flag. DisplayPane1 restores the saved splitter width and
 * distance, and HidePane1 saves the current distance before collapsing.
 */
using System.Drawing;
using System.Windows.Forms;


namespace splitcontainerex
{
    public class SplitContainerEx : SplitContainer
    {

        private struct splitterInfoStruct
        {
            public int splitterWidth;
            /// <summary>
            /// -1 means no distance has been chosen yet; DisplayPane1 then computes one.
            /// </summary>
            public int expandedSplitterDistance;
        }

        private  splitterInfoStruct splitterInfo;

        public SplitContainerEx()
        {
            // Captures the splitter width at construction; InitHide captures it again, for use
            // after other settings have been applied.
            this.splitterInfo.splitterWidth = this.SplitterWidth;
            this.splitterInfo.expandedSplitterDistance = -1;

            this.Panel1.Hide();
            // Panel1MinSize is set to 0 before SplitterDistance is set to 0, so the distance does
            // not fall below the minimum.
            this.Panel1MinSize = 0;
            this.SplitterDistance = 0;
            this.IsSplitterFixed = true;
            this.Panel1MinSize = 0;
        }

        public void InitHide()
        {
            this.InitHide(-1);
        }

        public void InitHide(int defaultExpandedSplitterdistance)
        {
            this.splitterInfo.splitterWidth = this.SplitterWidth;
            this.splitterInfo.expandedSplitterDistance = defaultExpandedSplitterdistance;

            this.Panel1.Hide();
            this.Panel1MinSize = 0;
            this.SplitterDistance = 0;
            this.IsSplitterFixed = true;
            this.Panel1MinSize = 0;
        }

        public void DisplayPane1()
        {
            if (this.IsSplitterFixed)
            {
                // The default is one third of the parent form's client width, capped at 200 (900
                // pixels gives 200, 450 gives 150), or 100 without a parent form.
                if (this.splitterInfo.expandedSplitterDistance == -1)
                {
                    if (this.ParentForm != null)
                    {
                        Rectangle parentFormBoundary = this.ParentForm.ClientRectangle;
                        this.splitterInfo.expandedSplitterDistance = parentFormBoundary.Width / 3;
                        if (this.splitterInfo.expandedSplitterDistance > 200)
                        {
                            this.splitterInfo.expandedSplitterDistance = 200;
                        }
                    }
                    else
                    {
                        this.splitterInfo.expandedSplitterDistance = 100;
                    }
                }
                this.SplitterWidth = splitterInfo.splitterWidth;

                this.SplitterDistance = splitterInfo.expandedSplitterDistance;
                this.IsSplitterFixed = false;
                Panel1.Show();
            }
        }

        public void HidePane1()
        {
            if (this.IsSplitterFixed == false)
            {
                splitterInfo.expandedSplitterDistance = this.SplitterDistance;
                this.SplitterDistance = 0;
                // One pixel, the narrowest splitter, while collapsed.
                this.SplitterWidth = 1;
                Panel1.Hide();
                this.IsSplitterFixed = true;
            }
        }

        public int GetSplitterPosition()
        {
            // Returns the last expanded distance, or -1 if the pane was never shown and no default
            // was given.
            return this.splitterInfo.expandedSplitterDistance;
        }              
    }
}
