// Stand-in for the TnkAd and NAS offer-wall plug-ins (TnkAd.Plugin, Nas.Plugin): nothing is shown.
namespace TnkAd
{
	public class Plugin
	{
		public static readonly Plugin Instance = new Plugin();

		public void initInstance() { }
		public void setUserName(string userName) { }
		public void prepareInterstitialAdForCPC() { }
		public void showInterstitialAd() { }
		public void showAdList() { }
	}
}

namespace Nas
{
	public class Plugin
	{
		public static readonly Plugin Instance = new Plugin();

		public void init(bool log, string handlerName) { }
		public void open(string userId, int age, int sex) { }
	}
}
