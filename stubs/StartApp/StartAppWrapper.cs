// Stand-in for the StartApp ads plug-in: no ad is shown, so the back button is never taken.
namespace StartApp
{
	public static class StartAppWrapper
	{
		public static void loadAd()
		{
		}

		public static bool onBackPressed(string objeto) => false;
	}
}
