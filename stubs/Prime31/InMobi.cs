// Stand-in for Prime31's InMobi Android plugin: one interstitial (an incentivised one here).
// Answers come a frame later through the engine stand-in's loop, as from the ad network.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public enum IMErrorCode { INVALID_REQUEST, INTERNAL_ERROR, NO_FILL, NETWORK_ERROR }

	public static class InMobiAndroid
	{
		// Set by a test: every load then fails with NO_FILL.
		public static bool noFill;
		// "none", "loading" or "ready".
		static string state = "none";

		static InMobiAndroid()
		{
			Host.resetters.Add(() =>
			{
				noFill = false;
				state = "none";
			});
		}

		public static void init(string accountId, string options)
		{
			Host.Print("InMobi started " + accountId);
		}

		public static void loadInterstitial(string placementId)
		{
			Load(null);
		}

		public static string getInterstitialState()
		{
			return state;
		}

		// With nothing loaded it loads first and shows once loaded. The reward comes two frames
		// after showing (InMobi has no opened event here) and the dismissal a frame later.
		public static void showInterstitial()
		{
			if (state != "ready")
			{
				Load(showInterstitial);
				return;
			}
			state = "none";
			Host.Print("InMobi interstitial shown");
			Host.Post(() => Host.Post(() =>
			{
				InMobiAndroidManager.RaiseIncentCompleted(new Dictionary<string, object>());
				Host.Post(InMobiAndroidManager.RaiseDismissInterstitialScreen);
			}));
		}

		static void Load(Action whenLoaded)
		{
			state = "loading";
			Host.Post(() =>
			{
				if (noFill)
				{
					state = "none";
					InMobiAndroidManager.RaiseInterstitialFailed(IMErrorCode.NO_FILL);
					return;
				}
				state = "ready";
				InMobiAndroidManager.RaiseInterstitialLoaded();
				if (whenLoaded != null) whenLoaded();
			});
		}
	}

	public static class InMobiAndroidManager
	{
		public static event Action onInterstitialLoadedEvent;
		public static event Action<IMErrorCode> onInterstitialFailedEvent;
		public static event Action<Dictionary<string, object>> onIncentCompletedEvent;
		public static event Action onDismissInterstitialScreenEvent;
		// Raised when the player clicks the ad; the stand-in never clicks.
		public static event Action<Dictionary<string, object>> onInterstitialInteractionEvent;

		static InMobiAndroidManager()
		{
			Host.resetters.Add(() =>
			{
				onInterstitialLoadedEvent = null;
				onInterstitialFailedEvent = null;
				onIncentCompletedEvent = null;
				onDismissInterstitialScreenEvent = null;
				onInterstitialInteractionEvent = null;
			});
		}

		internal static void RaiseInterstitialLoaded()
		{
			if (onInterstitialLoadedEvent != null) onInterstitialLoadedEvent();
		}

		internal static void RaiseInterstitialFailed(IMErrorCode error)
		{
			if (onInterstitialFailedEvent != null) onInterstitialFailedEvent(error);
		}

		internal static void RaiseIncentCompleted(Dictionary<string, object> payload)
		{
			if (onIncentCompletedEvent != null) onIncentCompletedEvent(payload);
		}

		internal static void RaiseDismissInterstitialScreen()
		{
			if (onDismissInterstitialScreenEvent != null) onDismissInterstitialScreenEvent();
		}
	}
}
