/*
 * Connects the shared ad layer to the Android AdMob, Chartboost and InMobi plugins. L_Initialise
 * must run first: it stores the seven IDs, fills the provider lists and starts Chartboost and
 * InMobi. After that, each cache, check and show call sends work to whichever plugin the base
 * class names as the current provider. L_SetUpCallbacks routes plugin events back into the base C_
 * methods. AdMob events connect to them directly, while the Chartboost and InMobi events pass
 * through small private adapters that reshape their arguments. Only AdMob serves banners.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class CALVAVEX_Ads_Android : CALVAVEX_Ads 
{
	
	#region Private Attributes
	
	/// <summary>
	/// All ID fields are null until L_Initialise gets a seven-entry array; the cache and show calls
	/// pass them to the plugins as they are.
	/// </summary>
	private string adMobBannerID;
	private string adMobInterstitialID;
	
	private string chartboostID;
	private string chartboostSignature;
	
	private string inMobiBannerID;
	private string inMobiInterstitialID;
	private string inMobiRewardID;
	
	#endregion
	
	#region CALVAVEX_Ads Overrides
	
	protected override void L_Initialise(params string[] pluginIDs)
	{
		// Exactly seven IDs are required in a fixed order; on any other count nothing is stored,
		// the provider lists are left empty and no SDK is started.
		if (pluginIDs.Length != 7)
		{
			Debug.Log("CALVAVEX Ads: Android Plugins Not Initialised\n" +
				"Requires 7 parameters; adMobBannerID, adMobInterstitialID, chartboostID, chartboostSignature,inMobi banner ID, inMobi interstitial and inMobi reward ID");
			base.L_Initialise(pluginIDs); // No providers, as with no plugin
			return;
		}
			
		// The positions are fixed: 0–1 AdMob, 2–3 Chartboost, 4–6 InMobi. Swapping two entries
		// sends each ID to the wrong plugin without any error.
		adMobBannerID = pluginIDs[0];
		adMobInterstitialID = pluginIDs[1];
		
		chartboostID = pluginIDs[2];
		chartboostSignature = pluginIDs[3];
		
		inMobiBannerID = pluginIDs[4];
		inMobiInterstitialID = pluginIDs[5];
		inMobiRewardID = pluginIDs[6];
		
		// The provider names here must match the string literals tested in the cache, check and
		// show methods. A name with no matching branch makes those methods do nothing or return
		// false. The paired numbers are read by the base class.
		interstitialProviders = new KeyValuePair<string,int>[]
		{
			new KeyValuePair<string, int>("admob", 3),
			new KeyValuePair<string, int>("chartboost", 1)
		};
		
		rewardVideoProviders = new KeyValuePair<string,int>[]
		{
			new KeyValuePair<string, int>("chartboost", 1),
			new KeyValuePair<string, int>("inmobi", 3)
		};

		// Chartboost is started here with its ID and signature. AdMob needs no start call because
		// its IDs are passed with each banner or interstitial request.
		ChartboostAndroid.setImpressionsUseActivities(true);
		ChartboostAndroid.init(chartboostID, chartboostSignature, true);
		
		// Only the reward ID is given to InMobi, because InMobi's interstitial calls are used for
		// the reward-video slot.
		InMobiAndroid.init(inMobiRewardID, null);
		
		if (CALVAVEXWrappersCore.LogLevel > LogLevel.None)
			Debug.Log("CALVAVEX Ads: Initialised - Android");
	}
	
	/// <summary>
	/// Chartboost and InMobi handlers go through adapters because their event signatures differ
	/// from the parameterless or single-string C_ methods.
	/// </summary>
	protected override void L_SetUpCallbacks()
	{
		AdMobAndroidManager.interstitialReceivedAdEvent += C_InterstitialCached;
		AdMobAndroidManager.interstitialFailedToReceiveAdEvent += C_InterstitialCacheFailed;
		AdMobAndroidManager.interstitialPresentingScreenEvent += C_InterstitialOpened;
		AdMobAndroidManager.interstitialDismissingScreenEvent += C_InterstitialClosed;
		AdMobAndroidManager.interstitialLeavingApplicationEvent += C_InterstitialPressed;
	
		ChartboostAndroidManager.didCacheInterstitialEvent += ChartboostInterstitialCached;
		ChartboostAndroidManager.didFailToCacheInterstitialEvent += ChartboostInterstitialCacheFailed;
		ChartboostAndroidManager.didFinishInterstitialEvent += ChartboostInterstitialComplete;
		ChartboostAndroidManager.didCacheRewardedVideoEvent += ChartboostRewardVideoCached;
		ChartboostAndroidManager.didFailToLoadRewardedVideoEvent += ChartboostRewardVideoCacheFailed;
		ChartboostAndroidManager.didCompleteRewardedVideoEvent += ChartboostRewardVideoComplete;
		ChartboostAndroidManager.didFinishRewardedVideoEvent += ChartboostRewardVideoClosed;
	
		// InMobi interstitial load, dismiss and interaction events are reported as reward-video
		// events, matching the reward-only use of InMobi above.
		InMobiAndroidManager.onInterstitialLoadedEvent += C_RewardVideoCached;
		InMobiAndroidManager.onInterstitialFailedEvent += InMobiRewardFailed;
		InMobiAndroidManager.onIncentCompletedEvent += InMobiRewardVideoComplete;
		InMobiAndroidManager.onDismissInterstitialScreenEvent += C_RewardVideoClosed;
		InMobiAndroidManager.onInterstitialInteractionEvent += InMobiRewardVideoPressed;
	}
	
	/// <summary>
	/// There is always one bottom-centre 320x50 AdMob banner; no other provider or size is chosen
	/// here.
	/// </summary>
	protected override void L_CreateBanner()
	{
		AdMobAndroidAd adType = AdMobAndroidAd.phone320x50;
		if (CALVAVEXWrappersCore.LogLevel > LogLevel.Warnings)
			Debug.Log("CALVAVEX Ads: Creating banner - AdMob - " + System.Enum.GetName(typeof(AdMobAndroidAd), adType));
		AdMobAndroid.createBanner(adMobBannerID, 
				adType, 
				AdMobAdPlacement.BottomCenter);
		// Set to 1 after creation and back to -1 in L_DestroyBanner, so the field tracks whether a
		// banner exists.
		bannerID = 1;
	}
	
	protected override void L_ShowBanner()
	{
		// The plugin's hide call with false shows the banner, and with true (in L_HideBanner)
		// hides it without destroying it.
		AdMobAndroid.hideBanner(false);
		if (CALVAVEXWrappersCore.LogLevel > LogLevel.Warnings)
			Debug.Log("CALVAVEX Ads: Showing Banner");
	}
	
	protected override void L_HideBanner()
	{
		AdMobAndroid.hideBanner(true);
		if (CALVAVEXWrappersCore.LogLevel > LogLevel.Warnings)
			Debug.Log("CALVAVEX Ads: Hiding Banner");
	}
	
	protected override void L_DestroyBanner()
	{
		AdMobAndroid.destroyBanner();
		if (CALVAVEXWrappersCore.LogLevel > LogLevel.Warnings)
			Debug.Log("CALVAVEX Ads: Destroying Banner");
		bannerID = -1;
	}
	
	/// <summary>
	/// Chartboost always uses the "Default" location, so its cache, check and show calls all refer
	/// to the same slot.
	/// </summary>
	protected override void L_CacheInterstitial()
	{
		if (GetCurrentInterstitialProvider == "admob")
		{
			AdMobAndroid.requestInterstital(adMobInterstitialID);
			if (CALVAVEXWrappersCore.LogLevel > LogLevel.Warnings)
				Debug.Log("CALVAVEX Ads: Caching Interstitial - AdMob");
		}
		else if (GetCurrentInterstitialProvider == "chartboost")
		{
			ChartboostAndroid.cacheInterstitial("Default");
			if (CALVAVEXWrappersCore.LogLevel > LogLevel.Warnings)
				Debug.Log("CALVAVEX Ads: Caching Interstitial - Chartboost");
		}
		
	}
	
	/// <summary>
	/// Returns false when the current provider matches none of the known names, for example when
	/// initialisation was skipped and the lists are empty.
	/// </summary>
	protected override bool L_IsInterstitialCached()
	{
		if (GetCurrentInterstitialProvider == "admob")
		{
			return AdMobAndroid.isInterstitalReady();
		}
		else if (GetCurrentInterstitialProvider == "chartboost")
		{
			return ChartboostAndroid.hasCachedInterstitial("Default");
		}
		return false;
	}
	
	protected override void L_ShowInterstitial()
	{
		if (GetCurrentInterstitialProvider == "admob")
		{
			AdMobAndroid.displayInterstital();
			if (CALVAVEXWrappersCore.LogLevel > LogLevel.Warnings)
				Debug.Log("CALVAVEX Ads: Showing Interstitial - AdMob");
		}
		else if (GetCurrentInterstitialProvider == "chartboost")
		{
			ChartboostAndroid.showInterstitial("Default");
			if (CALVAVEXWrappersCore.LogLevel > LogLevel.Warnings)
				Debug.Log("CALVAVEX Ads: Showing Interstitial - Chartboost");
		}
	}
	
	protected override void L_CacheRewardVideo()
	{
		if (GetCurrentRewardVideoProvider == "chartboost")
		{
			ChartboostAndroid.cacheRewardedVideo("Default");
			if (CALVAVEXWrappersCore.LogLevel > LogLevel.Warnings)
				Debug.Log("CALVAVEX Ads: Caching Reward Video - Chartboost");
		}
		else if (GetCurrentRewardVideoProvider == "inmobi")
		{
			InMobiAndroid.loadInterstitial(inMobiRewardID);
			if (CALVAVEXWrappersCore.LogLevel > LogLevel.Warnings)
				Debug.Log("CALVAVEX Ads: Caching Reward Video - InMobi");
		}
	}
	
	protected override bool L_IsRewardVideoCached()
	{
		if (GetCurrentRewardVideoProvider == "chartboost")
		{
			return ChartboostAndroid.hasCachedRewardedVideo("Default");
		}
		else if (GetCurrentRewardVideoProvider == "inmobi")
		{
			// Lower-casing makes the check case-insensitive, so "READY" or "Ready" from the plugin
			// both count as cached.
			return (InMobiAndroid.getInterstitialState().ToLower() == "ready");
		}
		return false;
	}
	
	protected override void L_ShowRewardVideo()
	{
		if (GetCurrentRewardVideoProvider == "chartboost")
		{
			ChartboostAndroid.showRewardedVideo("Default");
			if (CALVAVEXWrappersCore.LogLevel > LogLevel.Warnings)
				Debug.Log("CALVAVEX Ads: Showing Reward Video - Chartboost");
		}
		else if (GetCurrentRewardVideoProvider == "inmobi")
		{
			InMobiAndroid.showInterstitial();
			if (CALVAVEXWrappersCore.LogLevel > LogLevel.Warnings)
				Debug.Log("CALVAVEX Ads: Showing Reward Video - InMobi");
		}
	}
	
	#endregion
	
	#region Private Methods
	
	private void ChartboostInterstitialCached(string location)
	{
		C_InterstitialCached();
	}
	
	private void ChartboostInterstitialCacheFailed(string location, string error)
	{
		C_InterstitialCacheFailed(error + " (" + location +")");
	}
	
	/// <summary>
	/// A Chartboost finish event with completion "click" is reported only as pressed and not also
	/// as closed. Any other completion value counts as a close.
	/// </summary>
	private void ChartboostInterstitialComplete(string location, string completion)
	{
		if (completion == "click") C_InterstitialPressed();
		else
			C_InterstitialClosed();
	}
	
	private void ChartboostRewardVideoCached(string location)
	{
		C_RewardVideoCached();
	}
	
	private void ChartboostRewardVideoCacheFailed(string location, string error)
	{
		C_RewardVideoCacheFailed(error + " (" + location +")");
	}
	
	/// <summary>
	/// The number Chartboost passes is ignored, so the base class learns only that the video was
	/// completed.
	/// </summary>
	private void ChartboostRewardVideoComplete(int value)
	{
		C_RewardVideoCompleted();
	}
	
	private void ChartboostRewardVideoClosed(string location, string completion)
	{
		if (completion == "click") C_RewardVideoPressed();
		else
			C_RewardVideoClosed();
	}
	
	/// <summary>
	/// The InMobi error code is turned into its enum name, for example a code value becomes its
	/// member name, and sent as the failure text.
	/// </summary>
	private void InMobiRewardFailed(IMErrorCode error)
	{
		C_RewardVideoCacheFailed(System.Enum.GetName(typeof(IMErrorCode), error));
	}
	
	private void InMobiRewardVideoComplete(Dictionary<string, object> payload)
	{
		C_RewardVideoCompleted();
	}
	
	private void InMobiRewardVideoPressed(Dictionary<string, object> payload)
	{
		C_RewardVideoPressed();
	}
	
	#endregion
}
