/*
 * Event arguments carrying a CustomNativeTemplateAd in nativeAd, which is null until assigned.
 */
using System;

namespace GoogleMobileAds.Api
{
    public class CustomNativeEventArgs : EventArgs
    {
        public CustomNativeEventArgs()
        {
        }

        public CustomNativeTemplateAd nativeAd { get; set; }
    }
}
