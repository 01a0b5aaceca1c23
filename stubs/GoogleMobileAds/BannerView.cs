// Stand-in for the Google Mobile Ads SDK's BannerView (headless).
using UnityEngine;

namespace GoogleMobileAds.Api
{
	/// <summary>
	/// Keeps whether the banner is shown and logs each change.
	/// </summary>
	public class BannerView
	{
		bool shown;

		public void Show()
		{
			if (!shown)
				Debug.Log("[Ads] banner shown");
			shown = true;
		}

		public void Hide()
		{
			if (shown)
				Debug.Log("[Ads] banner hidden");
			shown = false;
		}
	}
}
