// The offer-wall plug-in's entry points (session calls and the Adpopcorn offer wall): nothing stands behind them here, so nothing opens.
namespace PrirelinUnityAOS
{
	public static class PrirelinUnityPluginAOS
	{
		public static void InitPlugin()
		{
		}

		public static class Common
		{
			public static void startApplication()
			{
			}

			public static void startSession()
			{
			}

			public static void endSession()
			{
			}

			public static void setUserId(string userId)
			{
			}
		}

		public static class Adpopcorn
		{
			public static void openOfferwall()
			{
			}
		}
	}
}
