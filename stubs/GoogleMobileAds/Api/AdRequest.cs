// Stand-in for Google's mobile ads plugin (not served by a registry): an empty ad request.
namespace GoogleMobileAds.Api
{
	public class AdRequest { }
}
