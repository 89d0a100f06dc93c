/*
 * Shows chosen subsets of a TabControl's pages by moving TabPage objects between that control and
 * a hidden store control; adding a page to one TabPages collection takes it out of the other. Each
 * page's Tag holds a number whose last two digits are a page number and whose rest is a page type,
 * so tag 305 is type 300, page 5. The constructor moves every page into the store, DisplayTabPages
 * empties the display and brings back matching pages, and DisplayExtraTabPages adds more without
 * emptying. The next and previous methods step the page number of the selected tab. The counting
 * and lookup methods see only stored pages.
 */
using System;
using System.Windows.Forms;

namespace tabpagecontroller
{
    public class TabPageController
    {
        /// <summary>
        /// The visible control passed in; all its pages are moved away at construction.
        /// </summary>
        public TabControl tabDisplayControl;
        /// <summary>
        /// Never shown; it only holds pages not on display.
        /// </summary>
        public TabControl tabStoreControl;
        private uint currentPageType;
        private uint currentPageNumber;

        public TabPageController(TabControl tabControl)
        {
            this.tabDisplayControl= tabControl;
            this.tabStoreControl= new TabControl();
            currentPageNumber = UInt32.MaxValue;
            currentPageType = UInt32.MaxValue;
            this.PutTabPagesIntoStore();
        }

        private void PutTabPagesIntoStore()
        {
            // Walks from the end because each Add removes the page from the display collection.
            for(int tabIndex = this.tabDisplayControl.TabPages.Count-1; tabIndex >= 0; tabIndex--)
            {
                this.tabStoreControl.TabPages.Add(this.tabDisplayControl.TabPages[tabIndex]);
            }
 
        }

        private void PutTabPageIntoStore(int pageIndex)
        {
            if(pageIndex < this.tabDisplayControl.TabPages.Count)
            {
                this.tabStoreControl.TabPages.Add(this.tabDisplayControl.TabPages[pageIndex]);
            }
        }

        public void DisplayTabPages(uint pageType, uint pageNumber)
        {
            this.DisplayTabPages(pageType, pageNumber, -1);
        }

        public void DisplayTabPages(uint pageType, uint pageNumber, int currentPage)
        {
            // Hidden while pages move and shown again at the end.
            this.tabDisplayControl.Hide();
            currentPageNumber = pageType;
            currentPageType = pageNumber;
            this.PutTabPagesIntoStore();

            for(int tabIndex = this.tabStoreControl.TabPages.Count-1; tabIndex >= 0; tabIndex--)
            {
                TabPage nextTab = this.tabStoreControl.TabPages[tabIndex];
                // A null Tag gives 0, so such a page matches only a pageType of 0.
                uint nextPageType = Convert.ToUInt32(nextTab.Tag);
                uint nextPageNumber = nextPageType;
                nextPageNumber = (uint)(nextPageNumber%100);
                nextPageType = (uint)(nextPageType-nextPageNumber);
                // pageType 0 shows every page; otherwise the type must match, and pageNumber 0
                // shows all numbers of that type.
                if(((pageType == 0) || ((nextPageType == pageType)
                    && ((pageNumber == 0) || (pageNumber == nextPageNumber)))))
                {
                  this.tabDisplayControl.TabPages.Add(nextTab);
                }
            }

            if(currentPage >= 0)
            {
                // currentPage -1, passed by the two-argument overload, leaves the selection to the
                // control.
                this.tabDisplayControl.SelectedIndex = currentPage;
            }
            this.tabDisplayControl.Show();
        }
        
        public void RemoveTabPage(object tabPageTag)
        {
            this.tabDisplayControl.Hide();

            for (int tabIndex = this.tabDisplayControl.TabPages.Count - 1; tabIndex >= 0; tabIndex--)
            {
                // Both tags are unboxed as int, so they must hold boxed int values; matching
                // displayed pages go back to the store.
                if ((int)this.tabDisplayControl.TabPages[tabIndex].Tag == (int)tabPageTag)
                {
                  this.PutTabPageIntoStore(tabIndex);
                }
            }
            this.tabDisplayControl.Show();
        }
        public void DisplayExtraTabPages(uint pageType, uint pageNumber)
        {
            this.tabDisplayControl.Hide();
            // Adds matching stored pages after those already shown, without clearing the display
            // first.
            for(int tabIndex = this.tabStoreControl.TabPages.Count-1; tabIndex >= 0; tabIndex--)
            {
                TabPage nextTab = this.tabStoreControl.TabPages[tabIndex];
                uint nextPageType = Convert.ToUInt32(nextTab.Tag);
                uint nextPageNumber = nextPageType;
                nextPageNumber = (uint)(nextPageNumber%100);
                nextPageType = (uint)(nextPageType-nextPageNumber);
                if(((pageType == 0) || ((nextPageType == pageType)
                    && ((pageNumber == 0) || (pageNumber == nextPageNumber)))))
                {
                  this.tabDisplayControl.TabPages.Add(nextTab);
                }
            }
             this.tabDisplayControl.Show();
        }

        public void SetCurrentPageNumber(int currentPage)
        {
            // Out-of-range indexes are ignored.
            if((currentPage >= 0) && (currentPage < this.tabDisplayControl.TabPages.Count))
            {
                this.tabDisplayControl.SelectedIndex = currentPage;
            }
        } 


        /// <summary>
        /// Counts stored pages of a type, or all stored pages for 0; the page number part is
        /// ignored, and pages on display are not counted.
        /// </summary>
        public int GetTabPageCount(uint pageType)
        {
            int result = 0;

            for (int tabIndex = this.tabStoreControl.TabPages.Count - 1; tabIndex >= 0; tabIndex--)
            {
                TabPage nextTab = this.tabStoreControl.TabPages[tabIndex];
                uint nextPageType = Convert.ToUInt32(nextTab.Tag);
                uint nextPageNumber = nextPageType;
                nextPageNumber = (uint)(nextPageNumber % 100);
                nextPageType = (uint)(nextPageType - nextPageNumber);
                if (((pageType == 0) || ((nextPageType == pageType)))) 
                {
                    result++;
                }
            }
            return result;
        }
        /// <summary>
        /// Sets tabPagePointer to the index-th matching stored page, counting from the end of the
        /// store, or to null if there are fewer matches.
        /// </summary>
        public void GetTabPage(uint pageType, int index, ref TabPage tabPagePointer)
        {
            int result = 0;
            tabPagePointer = null;
            for (int tabIndex = this.tabStoreControl.TabPages.Count - 1; tabIndex >= 0; tabIndex--)
            {
                TabPage nextTab = this.tabStoreControl.TabPages[tabIndex];
                uint nextPageType = Convert.ToUInt32(nextTab.Tag);
                uint nextPageNumber = nextPageType;
                nextPageNumber = (uint)(nextPageNumber % 100);
                nextPageType = (uint)(nextPageType - nextPageNumber);
                if (((pageType == 0) || ((nextPageType == pageType))))
                {
                    if (result == index)
                    {
                        tabPagePointer = nextTab;
                    }
                    result++;
                }
            }
        }

        public bool DisplayNextPage()
        {
            bool result = false;
            TabPage tabPage = this.tabDisplayControl.SelectedTab;
            if (tabPage != null)
            {
                uint pageNumber;
                uint pageType = Convert.ToUInt32(tabPage.Tag);
                pageNumber = pageType;
                pageNumber = (uint)(pageNumber % 100);
                pageType = (uint)(pageType - pageNumber);
                // Shows the next page number of the selected tab's type: tag 305 asks for type
                // 300, page 6, and if no such page exists, page 5 is shown again.
                pageNumber = pageNumber + 1;
                this.DisplayTabPages(pageType, pageNumber);
                if (this.tabDisplayControl.TabPages.Count > 0)
                {
                    result = true;
                }
                else
                {
                    pageNumber = pageNumber - 1;
                    this.DisplayTabPages(pageType, pageNumber);
                }
            }
            return result;
        }


        public bool DisplayPreviousPage()
        {
            bool result = false;
            TabPage tabPage = this.tabDisplayControl.SelectedTab;
            if (tabPage != null)
            {
                uint pageNumber;
                uint pageType = Convert.ToUInt32(tabPage.Tag);
                pageNumber = pageType;
                pageNumber = (uint)(pageNumber % 100);
                pageType = (uint)(pageType - pageNumber);

                // At page number 1 or 0 nothing changes and false is returned.
                if (pageNumber > 1)
                {
                   pageNumber = pageNumber - 1;
                    this.DisplayTabPages(pageType, pageNumber);
                    if(this.tabDisplayControl.TabPages.Count > 0)
                    {
                        result = true;
                    }
                    else
                    {
                        pageNumber = pageNumber + 1;
                        this.DisplayTabPages(pageType, pageNumber);
                    }
                }
            }
            return result;
        }

    }    
}
