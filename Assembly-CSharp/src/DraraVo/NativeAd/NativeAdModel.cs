/*
 * Carries one loaded native ad as event data. It derives from EventArgs so it can be the argument
 * of OnNativeAdRequestSucceeded. It holds the text fields, the image URLs with their heights and
 * widths, the rating and the action, as the Java callback supplied them.
 */
using System;

namespace DraraVo.NativeAd
{
    public class NativeAdModel : EventArgs
    {
        public String title { get; set; }
        public String iconImgURL { get; set; }
        public int iconHeight { get; set; }
        public int iconWidth { get; set; }
        public String summary_description { get; set; }
        public String detail_description { get; set; }
        public String screenshotsImgURL { get; set; }
        public int screenShotsHeight { get; set; }
        public int screenShotsWidth { get; set; }
        public String rating { get; set; }
        public String action { get; set; }
    }
}
