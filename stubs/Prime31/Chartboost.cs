// Stand-in for Prime31's Chartboost Android plugin: interstitials and rewarded videos cached per
// location. Answers come a frame later through the engine stand-in's loop, as from the network.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public static class ChartboostAndroid
	{
		// Set by a test: every request then fails with "No fill".
		public static bool noFill;
		const int rewardAmount = 10;
		static HashSet<string> interstitials = new HashSet<string>();
		static HashSet<string> rewardedVideos = new HashSet<string>();

		static ChartboostAndroid()
		{
			Host.resetters.Add(() =>
			{
				noFill = false;
				interstitials.Clear();
				rewardedVideos.Clear();
			});
		}

		// Only changes how the real SDK opens its screens; nothing to do here.
		public static void setImpressionsUseActivities(bool shouldUseActivities)
		{
		}

		public static void init(string appId, string appSignature, bool shouldRequestInterstitialsInFirstSession)
		{
			Host.Print("Chartboost started " + appId);
		}

		public static void cacheInterstitial(string location)
		{
			LoadInterstitial(location, null);
		}

		public static bool hasCachedInterstitial(string location)
		{
			return interstitials.Contains(location);
		}

		// With nothing cached it loads first and shows once loaded. It closes two frames after
		// showing (Chartboost has no opened event).
		public static void showInterstitial(string location)
		{
			if (!interstitials.Remove(location))
			{
				LoadInterstitial(location, () => showInterstitial(location));
				return;
			}
			Host.Print("Chartboost interstitial shown (" + location + ")");
			Host.Post(() => Host.Post(() => ChartboostAndroidManager.RaiseDidFinishInterstitial(location, "close")));
		}

		public static void cacheRewardedVideo(string location)
		{
			LoadRewardedVideo(location, null);
		}

		public static bool hasCachedRewardedVideo(string location)
		{
			return rewardedVideos.Contains(location);
		}

		// As showInterstitial; the reward comes two frames after showing and the close a frame later.
		public static void showRewardedVideo(string location)
		{
			if (!rewardedVideos.Remove(location))
			{
				LoadRewardedVideo(location, () => showRewardedVideo(location));
				return;
			}
			Host.Print("Chartboost rewarded video shown (" + location + ")");
			Host.Post(() => Host.Post(() =>
			{
				ChartboostAndroidManager.RaiseDidCompleteRewardedVideo(rewardAmount);
				Host.Post(() => ChartboostAndroidManager.RaiseDidFinishRewardedVideo(location, "close"));
			}));
		}

		static void LoadInterstitial(string location, Action whenLoaded)
		{
			Host.Post(() =>
			{
				if (noFill)
				{
					ChartboostAndroidManager.RaiseDidFailToCacheInterstitial(location, "No fill");
					return;
				}
				interstitials.Add(location);
				ChartboostAndroidManager.RaiseDidCacheInterstitial(location);
				if (whenLoaded != null) whenLoaded();
			});
		}

		static void LoadRewardedVideo(string location, Action whenLoaded)
		{
			Host.Post(() =>
			{
				if (noFill)
				{
					ChartboostAndroidManager.RaiseDidFailToLoadRewardedVideo(location, "No fill");
					return;
				}
				rewardedVideos.Add(location);
				ChartboostAndroidManager.RaiseDidCacheRewardedVideo(location);
				if (whenLoaded != null) whenLoaded();
			});
		}
	}

	public static class ChartboostAndroidManager
	{
		public static event Action<string> didCacheInterstitialEvent;
		// location, error
		public static event Action<string, string> didFailToCacheInterstitialEvent;
		// location, "close" or "click"
		public static event Action<string, string> didFinishInterstitialEvent;
		public static event Action<string> didCacheRewardedVideoEvent;
		// location, error
		public static event Action<string, string> didFailToLoadRewardedVideoEvent;
		// reward amount
		public static event Action<int> didCompleteRewardedVideoEvent;
		// location, "close" or "click"
		public static event Action<string, string> didFinishRewardedVideoEvent;

		static ChartboostAndroidManager()
		{
			Host.resetters.Add(() =>
			{
				didCacheInterstitialEvent = null;
				didFailToCacheInterstitialEvent = null;
				didFinishInterstitialEvent = null;
				didCacheRewardedVideoEvent = null;
				didFailToLoadRewardedVideoEvent = null;
				didCompleteRewardedVideoEvent = null;
				didFinishRewardedVideoEvent = null;
			});
		}

		internal static void RaiseDidCacheInterstitial(string location)
		{
			if (didCacheInterstitialEvent != null) didCacheInterstitialEvent(location);
		}

		internal static void RaiseDidFailToCacheInterstitial(string location, string error)
		{
			if (didFailToCacheInterstitialEvent != null) didFailToCacheInterstitialEvent(location, error);
		}

		internal static void RaiseDidFinishInterstitial(string location, string completion)
		{
			if (didFinishInterstitialEvent != null) didFinishInterstitialEvent(location, completion);
		}

		internal static void RaiseDidCacheRewardedVideo(string location)
		{
			if (didCacheRewardedVideoEvent != null) didCacheRewardedVideoEvent(location);
		}

		internal static void RaiseDidFailToLoadRewardedVideo(string location, string error)
		{
			if (didFailToLoadRewardedVideoEvent != null) didFailToLoadRewardedVideoEvent(location, error);
		}

		internal static void RaiseDidCompleteRewardedVideo(int reward)
		{
			if (didCompleteRewardedVideoEvent != null) didCompleteRewardedVideoEvent(reward);
		}

		internal static void RaiseDidFinishRewardedVideo(string location, string completion)
		{
			if (didFinishRewardedVideoEvent != null) didFinishRewardedVideoEvent(location, completion);
		}
	}
}
