// Stand-ins for the ad SDKs, which can't be had here: Unity Ads, AdMob, Heyzap, Chartboost and the
// Audience Network sample script InterstitialAdTest. No ad network is reached: an ad that shows or
// loads is one Debug.Log line. An interstitial is ready once it is loaded or its SDK has started, and
// one that has been shown must be loaded again.
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		static bool ready;

		public static void Initialize(string gameId) { ready = true; Debug.Log("Unity Ads started: " + gameId); }
		public static bool IsReady() { return ready; }

		public static void Show()
		{
			if (ready)
				Debug.Log("Unity Ads interstitial shown");
			ready = false;
		}
	}
}

namespace admob
{
	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public static class AdPosition
	{
		public const int TOP_CENTER = 1;
	}

	public class Admob
	{
		static readonly Admob instance = new Admob();
		bool interstitial;

		public static Admob Instance() { return instance; }
		public void initAdmob(string bannerId, string interstitialId) { }
		public void removeBanner(string instanceName) { Debug.Log("AdMob banner removed: " + instanceName); }
		public void showBannerRelative(AdSize size, int position, int marginY, string instanceName) { Debug.Log("AdMob banner shown: " + instanceName); }
		public void loadInterstitial() { interstitial = true; Debug.Log("AdMob interstitial loaded"); }
		public bool isInterstitialReady() { return interstitial; }

		public void showInterstitial()
		{
			if (interstitial)
				Debug.Log("AdMob interstitial shown");
			interstitial = false;
		}
	}
}

namespace Heyzap
{
	public static class HeyzapAds
	{
		public static void Start(string publisherId, int options) { HZInterstitialAd.available = true; Debug.Log("Heyzap started: " + publisherId); }
	}

	public static class HZInterstitialAd
	{
		internal static bool available;

		public static bool IsAvailable() { return available; }

		public static void Show()
		{
			if (available)
				Debug.Log("Heyzap interstitial shown");
			available = false;
		}
	}
}

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation HomeScreen = new CBLocation();
	}

	public static class Chartboost
	{
		// The scripts never start a Chartboost session, so no interstitial is ever ready to show.
		public static void showInterstitial(CBLocation location) { }
	}
}

public class InterstitialAdTest : MonoBehaviour
{
	bool loaded;

	public void LoadInterstitial() { loaded = true; Debug.Log("Audience Network interstitial loaded"); }

	public void ShowInterstitial()
	{
		if (loaded)
			Debug.Log("Audience Network interstitial shown");
		loaded = false;
	}
}
