// Stand-in for the Google Mobile Ads plug-in: not the ad service, only the members Babel calls.
// It requests no ad; it only counts the banners asked for, so the host can show that one was.
namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build () { return new AdRequest(); }
		}
	}

	public class BannerView
	{
		public static int requested;

		public BannerView (string adUnitId, AdSize adSize, AdPosition position) { }

		public void LoadAd (AdRequest request) { requested++; }
	}
}
