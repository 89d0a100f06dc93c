/*
 * Draws page decorations for printing with GDI+: a header band of up to three scaled images with a
 * centered title, and a footer with a rule, a page count and a fixed label. A caller builds one
 * instance from a printHeaderStruct and then, per page, calls PrintHeaderAndTitle to get the
 * header's height and PrintFooter to draw the footer. GetFooterHeight gives the footer height
 * without drawing, so bottom space can be reserved first. The two fonts made in the constructor
 * are shared by all three methods.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace printingHeadersFooters
{
    public class PrintingHeadersFooters {

        /// <summary>
        /// Both fonts belong to this instance and are disposed only in the finalizer, so they stay
        /// usable for the object's whole lifetime.
        /// </summary>
        private Font titleFont;
        private Font footerFont;
        /// <summary>
        /// Read afresh on every PrintHeaderAndTitle call, so assigning a new value later changes
        /// the headers drawn after that.
        /// </summary>
        public printHeaderStruct printHeaderInfo;

        public PrintingHeadersFooters(printHeaderStruct printHeader) {
            // Save the passed parameters
            printHeaderInfo = printHeader;

            // Create Fonts
            titleFont = new Font("Arial", 16, FontStyle.Regular);
            footerFont = new Font("Arial", 8, FontStyle.Regular);
        }

        /// <summary>
        /// Runs at a time chosen by the garbage collector, so the fonts are held until then rather
        /// than when printing ends.
        /// </summary>
        ~PrintingHeadersFooters() {
            // Free the fonts we allocated in the constructor
            footerFont.Dispose();
            titleFont.Dispose();
        }

        /// <summary>
        /// Returns the header's height in page units: the tallest scaled image plus one title-font
        /// line when any image has height, plus one more when the title is non-empty. It returns 0
        /// whenever pageNumber is nonzero. It draws only when currentPageNumber and pageNumber are
        /// both 0, so calling it with pageNumber 0 and a nonzero currentPageNumber measures without
        /// drawing.
        /// </summary>
        public int PrintHeaderAndTitle(Graphics printGraphics, Rectangle pageSize, int pageNumber, int currentPageNumber, string titleString) {
            int titleLines = 0;
            int maxImageScalingHeight;

            // We only print the header at the top of the first page.
            //
            // NOTE: "pageNumber" is the number of the last page to be printed
            if (pageNumber == 0) {
                //
                // Compute the scaled Header Height
                //
                maxImageScalingHeight = 0;
                if (true) {
                    bool headerImageFileLeftEnable = printHeaderInfo.headerImageFileLeftEnable;
                    string headerImageFileLeft = printHeaderInfo.headerImageFileLeft;
                    int headerImageFileLeftScalingPercentage = printHeaderInfo.headerImageFileLeftScalingPercentage;
                    bool headerImageFileCenterEnable = printHeaderInfo.headerImageFileCenterEnable;
                    string headerImageFileCenter = printHeaderInfo.headerImageFileCenter;
                    int headerImageFileCenterScalingPercentage = printHeaderInfo.headerImageFileCenterScalingPercentage;
                    bool headerImageFileRightEnable = printHeaderInfo.headerImageFileRightEnable;
                    string headerImageFileRight = printHeaderInfo.headerImageFileRight;
                    int headerImageFileRightScalingPercentage = printHeaderInfo.headerImageFileRightScalingPercentage;

                    Image printImage;
                    int x;
                    float w, h, imageScalingHeight = 0;

                    // Any exception while loading, scaling or drawing is swallowed. An image that
                    // fails, for example a missing or unreadable file, then adds nothing to the
                    // height.
                    if (headerImageFileLeftEnable) {
                        try {
                            printImage = null;
                            x = 0;
                            w = 0;
                            printImage = Image.FromFile(headerImageFileLeft);
                            x = pageSize.Left;
                            w = printImage.Width;
                            // The scaling is done in float. For example, a 200×80 image at 50%
                            // gives w = 100 and a height of 40; a percentage of 0 gives a
                            // zero-size image.
                            w *= headerImageFileLeftScalingPercentage;
                            w /= 100;
                            imageScalingHeight = printImage.Height;
                            imageScalingHeight *= headerImageFileLeftScalingPercentage;
                            imageScalingHeight /= 100;
                            if ((currentPageNumber == 0) && (pageNumber == 0)) {
                                printGraphics.DrawImage(printImage, x, pageSize.Top, w, imageScalingHeight);
                            }
                            if (imageScalingHeight > maxImageScalingHeight) {
                                maxImageScalingHeight = (int)imageScalingHeight;
                            }
                        } catch (Exception) { }
                    }
                    if (headerImageFileCenterEnable) {
                        try {
                            printImage = null;
                            x = 0;
                            w = 0;
                            printImage = Image.FromFile(headerImageFileCenter);
                            // The image is centered on the page's midpoint. For example, with Left
                            // = 50 and Right = 750, x = 400; with a scaled width of 100, x becomes
                            // 350.
                            x = pageSize.Left + (pageSize.Right - pageSize.Left) / 2;
                            w = printImage.Width;
                            w *= headerImageFileCenterScalingPercentage;
                            w /= 100;
                            x -= (int)(w / 2);
                            imageScalingHeight = printImage.Height;
                            imageScalingHeight *= headerImageFileCenterScalingPercentage;
                            imageScalingHeight /= 100;
                            if ((currentPageNumber == 0) && (pageNumber == 0)) {
                                printGraphics.DrawImage(printImage, x, pageSize.Top, w, imageScalingHeight);
                            }
                            if (imageScalingHeight > maxImageScalingHeight) {
                                maxImageScalingHeight = (int)imageScalingHeight;
                            }
                        } catch (Exception) { }
                    }
                    if (headerImageFileRightEnable) {
                        try {
                            printImage = null;
                            x = 0;
                            w = 0;
                            printImage = Image.FromFile(headerImageFileRight);
                            // Subtracting the scaled width puts the image's right edge on the
                            // page's right edge.
                            x = pageSize.Right;
                            w = printImage.Width;
                            w *= headerImageFileRightScalingPercentage;
                            w /= 100;
                            x -= (int)w;
                            imageScalingHeight = printImage.Height;
                            imageScalingHeight *= headerImageFileRightScalingPercentage;
                            imageScalingHeight /= 100;
                            if ((currentPageNumber == 0) && (pageNumber == 0)) {
                                printGraphics.DrawImage(printImage, x, pageSize.Top, w, imageScalingHeight);
                            }
                            if (imageScalingHeight > maxImageScalingHeight) {
                                maxImageScalingHeight = (int)imageScalingHeight;
                            }
                        } catch (Exception) { }
                    }
                }
                //
                // Measure the width of the title
                //
                SizeF titleSize = printGraphics.MeasureString(titleString, titleFont);

                //
                // Print the title, if any
                //
                titleLines = 0;
                // When any image has height, a gap of one title-font line is added, so the title
                // is drawn half a line below the tallest image.
                if (maxImageScalingHeight > 0) {
                    titleLines += titleFont.Height;
                }
                if ((currentPageNumber == 0) && (pageNumber == 0)) {
                    if ((titleString != null) && (titleString.Length > 0)) {
                        // The title is centered horizontally using its measured width.
                        printGraphics.DrawString(titleString, titleFont, Brushes.Black, pageSize.Left + (pageSize.Width - titleSize.Width) / 2, pageSize.Top + maxImageScalingHeight + titleLines / 2);
                    }
                }
                if ((titleString != null) && (titleString.Length > 0)) {
                    titleLines += titleFont.Height;
                }
                // For example, with a tallest image of 40, a font height of 25 and a title
                // present, the result is 40 + 25 + 25 = 90.
                titleLines = maxImageScalingHeight + titleLines;
            }
            return titleLines;
        }
        /// <summary>
        /// The rule is drawn on pageSize.Bottom and the text goes below it, so the caller must
        /// leave the returned height free under the rectangle. Page numbers are shown 1-based:
        /// currentPageNumber 0 with pageNumber 2 prints "Page 1 of  3".
        /// </summary>
        public int PrintFooter(Graphics printGraphics, Rectangle pageSize, int pageNumber, int currentPageNumber) {
            
            SizeF footerSize;
            int newRightMarginSpace;
            string footerString;

            // Compute the height of the footer and gap
            int footerHeight = footerFont.Height + footerFont.Height/2;

            // Draw the footer
            printGraphics.DrawLine(Pens.Black, pageSize.Left, pageSize.Bottom, pageSize.Right, pageSize.Bottom);

            // Right Justify the pagenumber footer
            footerString = "Page ";
            footerString += Convert.ToString(currentPageNumber + 1);
            footerString += " of  ";
            footerString += Convert.ToString(pageNumber + 1);

            footerSize = printGraphics.MeasureString(footerString, footerFont);

            // The measured width is truncated, so the text ends at or just past the right edge.
            newRightMarginSpace = pageSize.Right - (int)footerSize.Width;
            printGraphics.DrawString(footerString, footerFont, Brushes.Black, newRightMarginSpace, pageSize.Bottom + footerFont.Height/2);

            // Left Justify the app name footer
            printGraphics.DrawString("CyviRel", footerFont, Brushes.Black, pageSize.Left, pageSize.Bottom + footerFont.Height/2);

            return footerHeight;
        }
        /// <summary>
        /// Uses the same formula as PrintFooter, so the two must change together to keep the
        /// reserved space equal to the drawn space.
        /// </summary>
        public int GetFooterHeight() {

            // Compute the height of the footer and gap
            int footerHeight = footerFont.Height + footerFont.Height / 2;
            return footerHeight;
        }
    }
}
