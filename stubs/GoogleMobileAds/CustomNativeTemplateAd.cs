// Stand-in for the Google Mobile Ads SDK's CustomNativeTemplateAd (headless).
namespace GoogleMobileAds.Api
{
	public class CustomNativeTemplateAd
	{
	}
}
