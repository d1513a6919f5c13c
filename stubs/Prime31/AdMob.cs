// Stand-in for Prime31's AdMob Android plugin: a banner and interstitials. Answers come a frame
// later through the engine stand-in's loop, as from the ad network.
using System;
using UnityEngine;

namespace Prime31
{
	public enum AdMobAndroidAd { phone320x50, tablet300x250, tablet468x60, tablet728x90, smartBanner }
	public enum AdMobAdPlacement { TopLeft, TopCenter, TopRight, Centered, BottomLeft, BottomCenter, BottomRight }

	public static class AdMobAndroid
	{
		// Set by a test: every request then fails with "No fill".
		public static bool noFill;
		public static bool bannerExists { get; private set; }
		public static bool bannerVisible { get; private set; }
		static bool interstitialLoaded;

		static AdMobAndroid()
		{
			Host.resetters.Add(() =>
			{
				noFill = false;
				bannerExists = false;
				bannerVisible = false;
				interstitialLoaded = false;
			});
		}

		public static void createBanner(string adUnitId, AdMobAndroidAd type, AdMobAdPlacement placement)
		{
			bannerExists = true;
			bannerVisible = true;
			Host.Print("AdMob banner created (" + type + ", " + placement + ")");
		}

		// Without a banner there is nothing to hide or show, so nothing happens.
		public static void hideBanner(bool shouldHide)
		{
			if (!bannerExists) return;
			bannerVisible = !shouldHide;
			Host.Print(shouldHide ? "AdMob banner hidden" : "AdMob banner shown");
		}

		public static void destroyBanner()
		{
			if (!bannerExists) return;
			bannerExists = false;
			bannerVisible = false;
			Host.Print("AdMob banner destroyed");
		}

		public static void requestInterstital(string adUnitId)
		{
			Host.Post(() =>
			{
				if (noFill)
				{
					AdMobAndroidManager.RaiseInterstitialFailedToReceiveAd("No fill");
					return;
				}
				interstitialLoaded = true;
				AdMobAndroidManager.RaiseInterstitialReceivedAd();
			});
		}

		public static bool isInterstitalReady()
		{
			return interstitialLoaded;
		}

		// Opens on the next frame and is dismissed on the frame after that.
		public static void displayInterstital()
		{
			if (!interstitialLoaded)
			{
				Host.Print("AdMob interstitial not ready");
				return;
			}
			interstitialLoaded = false;
			Host.Print("AdMob interstitial shown");
			Host.Post(() =>
			{
				AdMobAndroidManager.RaiseInterstitialPresentingScreen();
				Host.Post(AdMobAndroidManager.RaiseInterstitialDismissingScreen);
			});
		}
	}

	public static class AdMobAndroidManager
	{
		public static event Action interstitialReceivedAdEvent;
		public static event Action<string> interstitialFailedToReceiveAdEvent;
		public static event Action interstitialPresentingScreenEvent;
		public static event Action interstitialDismissingScreenEvent;
		// Raised when the player clicks the ad; the stand-in never clicks.
		public static event Action interstitialLeavingApplicationEvent;

		static AdMobAndroidManager()
		{
			Host.resetters.Add(() =>
			{
				interstitialReceivedAdEvent = null;
				interstitialFailedToReceiveAdEvent = null;
				interstitialPresentingScreenEvent = null;
				interstitialDismissingScreenEvent = null;
				interstitialLeavingApplicationEvent = null;
			});
		}

		internal static void RaiseInterstitialReceivedAd()
		{
			if (interstitialReceivedAdEvent != null) interstitialReceivedAdEvent();
		}

		internal static void RaiseInterstitialFailedToReceiveAd(string error)
		{
			if (interstitialFailedToReceiveAdEvent != null) interstitialFailedToReceiveAdEvent(error);
		}

		internal static void RaiseInterstitialPresentingScreen()
		{
			if (interstitialPresentingScreenEvent != null) interstitialPresentingScreenEvent();
		}

		internal static void RaiseInterstitialDismissingScreen()
		{
			if (interstitialDismissingScreenEvent != null) interstitialDismissingScreenEvent();
		}
	}
}
