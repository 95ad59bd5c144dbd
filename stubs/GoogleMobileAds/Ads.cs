// Stand-in for the mobile ads plug-in: banners and interstitials keep what they were asked (loaded,
// destroyed) and show nothing.
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public enum AdPosition
	{
		Bottom
	}

	public class BannerView
	{
		public bool loaded, destroyed;

		public BannerView(string unidad, AdSize tamaño, AdPosition posicion)
		{
		}

		public void LoadAd(AdRequest pedido) => loaded = true;
		public void Destroy() => destroyed = true;
	}

	public class InterstitialAd
	{
		public bool loaded;

		public InterstitialAd(string unidad)
		{
		}

		public void LoadAd(AdRequest pedido) => loaded = true;
	}
}
