/*
 * Declares three value records for graphing: a text label with its placement inputs and computed
 * draw-rectangle fields, the visible Y range with its pixel scaling values, and a zoom window of
 * start and end times with Y limits. X positions are long times while Y values are floats.
 */
using System;
using System.Drawing;


namespace norvetor
{
    public struct GraphTextStruct
    {
        public String text;
        public long regionXCentreTime;
        public float regionYCentreValue;
        public int regionWidth;
        public int regionHeight;
        public bool verticalConstraint;
        public bool horizontalConstraint;
        public bool isPointText;
        public long pointTextIndex;
        public long pointTime;
        /// <summary>
        /// A default instance leaves this as Color.Empty rather than any visible colour.
        /// </summary>
        public System.Drawing.Color textColour;
        // Calculated vars
        public int drawFormatAlignment;
        public int drawRegionLeft;
        public int drawRegionRight;
        public int drawRegionTop;
        public int drawRegionBottom;
    } ;
    public struct GraphYVisibleStruct
    {
        public float yVisibleMin;
        public float yVisibleMax;
        public float yPixelScalingFactor;
        public long y0PixelOffset;
        public float yAxisIncrement;
        public float yAxisMinDivision;
    } ;
    public struct GraphZoomStruct
    {
        public long zoomStartTime;
        public long zoomEndTime;
        public float zoomMinY;
        public float zoomMaxY;
    } ;
}
