/*
 * Groups settings for three header image slots, left, center and right, each with a file path, an
 * enable flag and an int scaling percentage.
 */
using System;

namespace printingHeadersFooters
{
    public struct printHeaderStruct
    {
        public String headerImageFileLeft;
        public bool headerImageFileLeftEnable;
        public int headerImageFileLeftScalingPercentage;
        public String headerImageFileCenter;
        public bool headerImageFileCenterEnable;
        public int headerImageFileCenterScalingPercentage;
        public String headerImageFileRight;
        public bool headerImageFileRightEnable;
        public int headerImageFileRightScalingPercentage;
    };


}
