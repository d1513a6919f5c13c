using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class CALVAVEX_Ads : MonoBehaviour
{
	protected static CALVAVEX_Ads Instance;								// The instance of this script for internal use
	public static bool IsInitialised { get; private set; }			// Property to check if CALVAVEXAds has been loaded
	public static bool IsConnected { get; private set; }			// Property to check if we are connected to the server
	public static bool CanShowAds { get { return IsInitialised && IsConnected && showAds; } } // Property to check if the ads are ok to be shown

	// The key of the current interstitial provider, or empty if there is none
	protected static string GetCurrentInterstitialProvider
	{
		get
		{
			if (currentInterstitialAdProvider < 0 || currentInterstitialAdProvider >= interstitialProviders.Length) return string.Empty;
			return interstitialProviders[currentInterstitialAdProvider].Key;
		}
	}

	// The key of the current reward video provider, or empty if there is none
	protected static string GetCurrentRewardVideoProvider
	{
		get
		{
			if (currentRewardVideoProvider < 0 || currentRewardVideoProvider >= rewardVideoProviders.Length) return string.Empty;
			return rewardVideoProviders[currentRewardVideoProvider].Key;
		}
	}

	static bool checkAds = true;									// Used to ensure we don't check more than once
	static bool showAds = true;										// Should we attempt to show any ads?
	public static bool AttemptWaterfallOnAds = true;				// Should we try all possible ad providers when trying to display or cache an ad?
	static bool cachingInterstitials;                               // State flag to say if we're caching a new interstitial

	public static bool autoCacheInterstitials = true;				// Should we automatically load the next interstitial after closing the current one?
	public static int ShowInterstitialFrequency = 5;				// If this is greater than 0, we automatically limit the showing of interstitials.
	public static float ShowInterstitialTimeLimit = -1;				// if below 0, it is not used to limit ads. 
	public static float ShowInterstitialScoreLimit = -1;			// if below 0, it is not used to limit ads.

	protected static KeyValuePair<string, int>[] interstitialProviders; // Providers used for interstitial adverts
	static int currentInterstitialAdProvider;                       // Integer to store the current interstitial ad provider, to allow automatic waterfalling
	static int interstitialWaterfallAttempts;                       // How many attempts we've made trying to cache an interstitial
	static int ShowInterstitialFrequencyCounter;					// Used to limit automatic showing of interstitials
	static DateTime lastInterstitialTime;							// Used to limit automatic showing of interstitials

	static bool cachingRewardVideos;								// Are we currently getting a reward video
	public static float rewardVideoCooldownTime = 30;				// If below 0, it is not used to limit ads
	static DateTime lastRewardTime;                                 // When was the last launch of a reward video (based on button, not video)

	protected static KeyValuePair<string,int>[] rewardVideoProviders;// Providers used for rewarded video adverts
	static int currentRewardVideoProvider;							// Integer to store the current reward video ad provider, to allow automatic waterfalling
	static int rewardVideoWaterfallAttempts;                        // How many attempts we've made trying to cache a reward video

	Action<bool> onConnected;										// External Callback for initialisation
	Action<bool> onInterstitialCached;								// External callback for when an interstitial has been cached.
	Action onInterstitialOpened;									// External callback for when an interstitial has been opened.
	Action<bool> onInterstitialClosed;								// External callback for when an interstitial has been closed.
	Action<bool> onRewardVideoCached;								// External callback for when a reward video has been cached.
	Action<bool> onRewardVideoFailed;								// External callback for when a reward video has failed to play.
	Action<bool> onRewardVideoClosed;								// External callback for when a reward video has started to close.
	Action onRewardVideoCompleted;									// External callback for when a reward video has been completed and can thus provide a reward.

	protected int bannerID = -1;									// The Index of the banner we currently have
	
	/// <summary>
	/// CALVAVEX_Ads Instance.Initialisation and set up methods
	/// Initialise the ads. Only ever call this once for any reason!!!
	/// It is up to the developer to ensure this is never called more than once
	/// </summary>
	/// <param name="serverUrl"> The url of the config server. This is a simple text file hosted on a web url. </param>
	/// <param name="automaticallyCacheInterstitials"> Should interstitials automatically be cached at start? </param>
	/// <param name="pluginIDs"> List of the Advert providers we will use.</param>
	/// <param name="connectionResults"> Callback for the results of initialisation </param>
	/// <param name="crossPromoAllowedToReopen"> Call back to determine if the cross promotion is allowed to restart </param>
	/// <param name="crossPromotionPanel"> Callback to determine if the cross promotion is open </param>
	public static void Init(string serverUrl, bool automaticallyCacheInterstitials, string[] pluginIDs, Action<bool> connectionResults = null, Func<bool> crossPromoAllowedToReopen = null, Action<bool> crossPromotionPanel = null)
	{
		showAds = true;
		IsConnected = false; // Being explicit
		// The stored value is the text of a UtcNow time written by ShowRewardVideo in the invariant
		// culture. An empty string means no reward has been shown yet, and so does a text that does
		// not read as a time (TryParse then gives DateTime.MinValue).
		string lastRewardTimeString = PlayerPrefs.GetString("CALVAVEX_Ads_lastrewardtime",string.Empty); // Use Playerprefs to get it even if we die and restart
		if (lastRewardTimeString == string.Empty) 
			lastRewardTime = DateTime.MinValue; // Hack - See http://stackoverflow.com/questions/3612977/what-is-the-earliest-possible-value-for-datetime-in-net
		else 
			DateTime.TryParse(lastRewardTimeString, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out lastRewardTime);
		
		// Only the Android component is created here. Every L_ method then runs that subclass's
		// overrides.
		if (Instance == null)
		{
		// As this should only ever be called once, create the instance now.
		// Instance Setup
			Instance = CALVAVEXWrappersCore.CreateComponentInstance<CALVAVEX_Ads_Android>();
		}

		//This is checked separately to ascertain the usual persistence rules
		if (Instance == null)
		{
			// When the instance cannot be created, checkAds is cleared so the config download is
			// skipped, and the caller is told the connection failed.
			if(CALVAVEXWrappersCore.LogLevel >= LogLevel.ErrorsAndInitialisation) Debug.Log("CALVAVEX Ads: Instantiation failed");
			IsInitialised = false;
			
			checkAds = false;
			if (connectionResults != null) connectionResults(false);
		}
		else
		{
			autoCacheInterstitials = automaticallyCacheInterstitials;
			Instance.onConnected = connectionResults;

			CALVAVEX_CrossPromotion.CrossPromotionPanelActive = crossPromotionPanel;
			CALVAVEX_CrossPromotion.CrossPromotionPanelAllowedToOpen = crossPromoAllowedToReopen;
			// Callbacks are set up before L_Initialise, so a plugin that reports back during
			// initialisation already has its receivers.
			Instance.L_SetUpCallbacks();
			Instance.L_Initialise(pluginIDs); // Called even if we have no plugin, in case the platform needs to do something.
		}

		// Also CALVAVEX Ads Config server check. This is always done even if we have to disable ads
		if (checkAds)
		{
			// The config download is asynchronous. IsInitialised and the connection callback only
			// change once the coroutine ends.
			Instance.StartCoroutine(Instance.CheckAdConfigServer(serverUrl));
			CALVAVEX_CrossPromotion.InitCrossPromotion(); // Should be the first time it is called
		}
		else if (Instance != null)
		{
			// This path reports success synchronously, before Init returns, and never sets
			// IsInitialised.
			Instance.C_ConnectionSucceded(); // Not an asynchronous call!
		}
	}

	/// <summary>
	/// CALVAVEX_Ads Instance banner methods 
	/// Calling them will assume definitive control of the Banner ads
	/// These should be free as only one ad is ever in existence at any time
	/// </summary>
	public static void ShowBanner()
	{	
		if (!CanShowAds) {
		if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Ads disabled");
		return;} // Don't do anything if we're not enabled 
		
		// If we have no banner, create one
		if(Instance.bannerID == -1) Instance.L_CreateBanner();
		// Else re-show the banner we already have
		else Instance.L_ShowBanner();
	}
	
	/// <summary>
	/// Hide the banner
	/// </summary>
	/// <param name="destroy">Should the banner be destroyed instead of hidden.</param>
	public static void HideBanner(bool destroy = false)
	{
		// Hiding checks only that a banner exists, not CanShowAds.
		if (Instance.bannerID == -1)
		{
			if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Cannot Hide banner. Banner does not exist");
			return;
		}

		if (destroy) Instance.L_DestroyBanner();
		else Instance.L_HideBanner();
	}

	/// <summary>
	/// CALVAVEX_Ads Instance interstitial methods 
	/// Calling these might assume definitive control of the Interstitial ads (Only Chartboost guarantees this)
	/// </summary>
	
	/// <summary>
	/// Cache the specified ad type.
	/// </summary>
	public static void CacheInterstitial(Action<bool> cachingCompleted = null)
	{
		// If Disabled, do nothing
		if (!CanShowAds) {
			if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Ads disabled");
			if(cachingCompleted != null) cachingCompleted(false);
			return;
		}

		// If this was already cached, nothing to do
		if (Instance.L_IsInterstitialCached())
		{
			if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Cache interstitial - Already Cached");
			if(cachingCompleted != null) cachingCompleted(true);
			return;
		}

		// Each new cache request picks a fresh weighted provider and restarts the waterfall count.
		// The previous caching callback is replaced.
		GetNextRandomAdProvider(interstitialProviders, ref currentInterstitialAdProvider);
		interstitialWaterfallAttempts = 0;
		cachingInterstitials = true;
		Instance.onInterstitialCached = cachingCompleted;

		Instance.L_CacheInterstitial();
	}
	
	/// <summary>
	/// Determines whether an interstitial is cached.
	/// </summary>
	/// <returns><c>true</c> if this instance is cached; otherwise, <c>false</c>.</returns>
	public static bool IsInterstitialCached()
	{
		return Instance.L_IsInterstitialCached();
	}

	/// <summary>
	/// Show the interstitial.
	/// </summary>
	public static void ShowInterstitial(bool complyWithAdFrequency, float lastScore = -1, Action<bool> interstitialResults = null, Action interstitialOpened = null)
	{
		// If Disabled, do nothing
		if (!CanShowAds) {
		if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Ads disabled");
		if (interstitialResults != null) interstitialResults(false);
		return;} 

		// The counter goes up on every call, even when complyWithAdFrequency is false. It is only
		// reset when a compliant call passes every check.
		ShowInterstitialFrequencyCounter ++;
		// If we are locking ads off, work out if we should do this ad
		if (complyWithAdFrequency)
		{
			// If attempting to meet requirements, check them all, but only if they're defined
			if (ShowInterstitialFrequency > 0)
			{
				// With a frequency of 5, compliant calls 1 to 5 are refused and call 6 goes
				// through. The counter is then reset to 0.
				if (ShowInterstitialFrequencyCounter <= ShowInterstitialFrequency)
				{
					if (CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Interstitials not ready to be shown - Wrong frequency");
					if (interstitialResults != null) interstitialResults(false);
					return;
				}
			}
			if (ShowInterstitialTimeLimit > 0)
			{
				// The limit is in minutes. lastInterstitialTime starts at its default of
				// DateTime.MinValue, so the first compliant call passes this check.
				if ((DateTime.UtcNow - lastInterstitialTime).TotalMinutes < ShowInterstitialTimeLimit)
				{
					if (CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Interstitials not ready to be shown - Time since last interstitial too short");
					if (interstitialResults != null) interstitialResults(false);
					return;
				}
			}
			// A score of 0 or below skips the score check entirely, so callers that have no score
			// can pass -1.
			if (lastScore > 0) // Don't require this, as it may or may not be passed in
			{
				if (ShowInterstitialScoreLimit > 0)
				{
					if (lastScore < ShowInterstitialScoreLimit)
					{
						if (CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Interstitials not ready to be shown - Score too low");
						if (interstitialResults != null) interstitialResults(false);
						return;
					}
				}
			}
			// Reset only after every check has passed, so refused calls keep adding up toward the
			// next allowed show.
			ShowInterstitialFrequencyCounter = 0;
			lastInterstitialTime = DateTime.UtcNow;
		}
		
		// A show without a cached ad picks a new weighted provider and leaves it to the plugin to
		// load and show. If an ad is already cached, no caching is in progress any more.
		if (!IsInterstitialCached()) {
			interstitialWaterfallAttempts = 0;
			GetNextRandomAdProvider(interstitialProviders, ref currentInterstitialAdProvider);
		} 
		else cachingInterstitials = false;

		// Callbacks are replaced on every show, so only the latest caller hears about the close or
		// press.
		Instance.onInterstitialClosed = interstitialResults;
		Instance.onInterstitialOpened = interstitialOpened;

		Instance.L_ShowInterstitial();
	}

	/// <summary>
	/// CALVAVEX_Ads Instance reward video methods 
	/// </summary>
	
	/// <summary>
	/// Cache the specified reward video ad.
	/// </summary>
	public static void CacheRewardVideo(Action<bool> cachingCompleted = null)
	{
		// If not connected, do nothing
		if (!IsInitialised || !IsConnected) {
			if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Ads not connected");
			if(cachingCompleted != null) cachingCompleted(false);
			return;}
		
		// If this was already cached, nothing to do
		if (IsRewardVideoCached()) {
			if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Cache Reward Video - Already Cached");
			if(cachingCompleted != null) cachingCompleted(true);
			return;
		}
		
		// The same order applies to reward videos: a fresh weighted pick, the retry count reset,
		// then the callback replaced.
		GetNextRandomAdProvider(rewardVideoProviders, ref currentRewardVideoProvider);
		rewardVideoWaterfallAttempts = 0;
		cachingRewardVideos = true;
		Instance.onRewardVideoCached = cachingCompleted;

		Instance.L_CacheRewardVideo();
	}
	
	/// <summary>
	/// Determines whether a reward video is cached.
	/// </summary>
	/// <returns><c>true</c> if this instance is cached; otherwise, <c>false</c>.</returns>
	public static bool IsRewardVideoCached()
	{
		return Instance.L_IsRewardVideoCached();
	}

	public static bool IsPastRewardVideoColldown() // Strictly speaking this is a toggle
	{
		Debug.Log("Time till reward video: " + (rewardVideoCooldownTime - (DateTime.UtcNow - lastRewardTime).TotalMinutes) + " minutes" );
		// Cooldown is in minutes and the comparison is strict. With a 30 minute cooldown, a reward
		// launched 30 minutes ago is still blocked. DateTime.MinValue, used when nothing is
		// stored, always passes.
		return ((DateTime.UtcNow - lastRewardTime).TotalMinutes - rewardVideoCooldownTime) > 0;
	}

	/// <summary>
	/// Show the reward video.
	/// </summary>
	public static void ShowRewardVideo(bool complyWithRewardCooldown = true, Action rewardCompleted = null, Action<bool> rewardClosed = null)
	{
		// If not connected, do nothing
		if (!IsInitialised || !IsConnected) {
			if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Ads not connected");
			if(rewardClosed != null) rewardClosed(false);
			return;}
		
		if (complyWithRewardCooldown)
		{
			// If not past the rewarded video colldown, hook out
			if (IsPastRewardVideoColldown() == false)
			{
				if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Reward cooldown not finished. Please wait " + Mathf.RoundToInt((float)(rewardVideoCooldownTime - (DateTime.UtcNow - lastRewardTime).TotalMinutes)) + " minutes");
				if(rewardClosed != null) rewardClosed(false);
				return;
			} 
		}

		// Now just check to make sure we're cached (get a ad provider ready to pay anyway)
		if (!IsRewardVideoCached())
		{
			rewardVideoWaterfallAttempts = 0;
			GetNextRandomAdProvider(rewardVideoProviders, ref currentRewardVideoProvider);
		} 
		else cachingRewardVideos = false;

		Instance.onRewardVideoCompleted = rewardCompleted;
		Instance.onRewardVideoClosed = rewardClosed;
		
		Instance.L_ShowRewardVideo();

		// We've shown a reward video so start the cooldown and save to prefs
		lastRewardTime = DateTime.UtcNow;
		PlayerPrefs.SetString("CALVAVEX_Ads_lastrewardtime",lastRewardTime.ToString("o", CultureInfo.InvariantCulture));
	}

	// Probably virtualize these for the other plugins to inherit eventually, but not yet as we have no experience of implementing these
	static void GetNextRandomAdProvider(KeyValuePair<string,int>[] providers, ref int currentProvider)
	{
		// Zero providers gives -1, which the provider key getters turn into an empty key.
		if (providers.Length == 0)
		{
			if(CALVAVEXWrappersCore.LogLevel >= LogLevel.ErrorsAndInitialisation) Debug.Log("CALVAVEX Ads: Cannot get next ad provider - No Providers Defined.");
			currentProvider = -1;
			return;
		}
		// With one provider its weight is never read, so it is picked even at weight 0.
		if (providers.Length == 1)
		{
			// Cheeky optimisation
			currentProvider = 0;
			return;
		}
		
		// Otherwise, get the sum of the values	
		int totalWeight = 0;
		// If all weights are zero the total is 0, and Range(1, 1) returns 1. No provider matches,
		// and the result is -1.
		for (int i = 0; i < providers.Length; ++i)
			totalWeight += providers[i].Value;
		
		// The roll runs from 1 to the sum of the weights inclusive, and each provider takes a
		// chunk of it in array order. With weights 3 and 5 the total is 8: rolls 1 and 2 pick the
		// first provider. Any other roll drops by 3, so rolls 3 to 7 become 0 to 4 and pick the
		// second. Roll 8 becomes 5, matches neither, and falls through to the loop below.
		int randomNumber = UnityEngine.Random.Range(1, totalWeight + 1); // New implementation. gets Weighted Random Network
		for (int i = 0; i < providers.Length; ++i)
		{
			if (providers[i].Value != 0 && randomNumber < providers[i].Value) // If this is a usable network and we have reached its chunk of the roll
			{
				currentProvider = i;
				return;
			}
			else
				randomNumber -= providers[i].Value; // Otherwise reduce the roll by the current chunk size and move onto the next network
		}
			
		// Catch the backup rolls in case of rounding errors etc
		for (int i = 0; i < providers.Length; ++i)
		{
			if (providers[i].Value != 0) // If this is a usable network get it
			{
				currentProvider = i;
				return;
			}
		}
		// Unless we found nothing....
		currentProvider = -1;
	}

	static void GetNextSequentialAdProvider(KeyValuePair<string,int>[] providers, ref int currentProvider)
	{
		// find the next provider that has a value of greater than 0
		for (int i = 0; i < providers.Length; ++i)
		{
			// sequence is X.Y
			if (providers[(currentProvider+i+1)%providers.Length].Value > 0) // i.e, so it accounts for loops and finds Y (may be X)
			{
				currentProvider = (currentProvider+i+1)%providers.Length;
				return;
			}
		}
		// if we've got here, all other providers are implicitely disabled, so we do nothing
	}

	// Will have something overridden - Virtualized here if we need to go to the server
	protected virtual void L_Initialise(params string[] pluginIDs)
	{
		// Handles No Plugins
		interstitialProviders = new KeyValuePair<string, int>[] { };
		rewardVideoProviders = new KeyValuePair<string, int>[] { };
		if(CALVAVEXWrappersCore.LogLevel >= LogLevel.ErrorsAndInitialisation) Debug.Log("CALVAVEX Ads: Initialised - No Plugin");
	}

	// Will have something overridden 
	protected virtual void L_SetUpCallbacks()
	{}
	
	/// <summary>
	/// CALVAVEX_Ads Instance CALVAVEX_Ads to plugin interface methods.
	/// All of these should be overridden as it is the Ad-system specific method implementation
	/// The base method is set up to assume that there is no plugin and objects are thus not displayed.
	/// </summary>
	protected virtual void L_CreateBanner()
	{
		if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Create Banner - No Plugin");
	}

	protected virtual void L_ShowBanner()
	{
		if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Show Banner - No Plugin");
	}
	
	protected virtual void L_HideBanner()
	{
		if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Hide Banner - No Plugin");
	}
	
	protected virtual void L_DestroyBanner()
	{
		if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Destroy Banner - No Plugin");
	}
	
	protected virtual void L_CacheInterstitial()
	{
		if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Cache Interstitial - No Plugin");
	}
	
	protected virtual bool L_IsInterstitialCached()
	{
		if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Is Interstitial Cached? - No Plugin");
		return false;
	}
	
	protected virtual void L_ShowInterstitial()
	{
		// Cant use abstract method as some platforms are unlikely to have interstitial ads on them (switch etc). These need a stub in MonoBehaviour
		if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Show Interstitial - No Plugin");
	}

	protected virtual void L_CacheRewardVideo()
	{
		if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Cache Reward Video - No Plugin");
	}
	
	protected virtual bool L_IsRewardVideoCached()
	{
		if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Is Reward Video Cached? - No Plugin");
		return false;
	}
	
	protected virtual void L_ShowRewardVideo()
	{
		// Cant use abstract method as some platforms are unlikely to have reward ads on them (switch etc). These need a stub in MonoBehaviour
		if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Show Reward Video - No Plugin");
	}

	/// <summary>
	/// CALVAVEX Ads Callback Recievers
	/// These should not be called but are public as they need to interface to an ad plugin
	/// </summary>

	protected void C_ConnectionSucceded()
	{
		if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Connection Succeded");
		IsConnected = true;
		if (onConnected != null) onConnected(true);
	}
	
	protected void C_ConnectionFailed (string error)
	{
		if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Connection Failed - "+ error);
		IsConnected = false;
		if (onConnected != null) onConnected(false);
	}

	protected void C_InterstitialOpened()
	{
		if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Interstitial Opened");
		if (onInterstitialOpened != null) onInterstitialOpened();
	}
	
	protected void C_InterstitialCached()
	{
		if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Interstitial Cached");
		cachingInterstitials = false;
		if(onInterstitialCached != null) onInterstitialCached(true);
	}

	protected void C_InterstitialCacheFailed(string error)
	{
		// Attempt to load another ad:
		if (AttemptWaterfallOnAds && interstitialWaterfallAttempts < (interstitialProviders.Length)-1)
		{
			int originalProvider = currentInterstitialAdProvider;
			interstitialWaterfallAttempts ++;
			GetNextSequentialAdProvider(interstitialProviders, ref currentInterstitialAdProvider);
			
			// The sequential search comes back to the same index when no other provider has a
			// positive weight. No further cache call is made here: caching stops and the caller is
			// told false.
			if (currentInterstitialAdProvider == originalProvider)
			{ // Again not ideal, but waterfall is optional
				if(CALVAVEXWrappersCore.LogLevel >= LogLevel.ErrorsAndInitialisation) Debug.Log("CALVAVEX Ads: Interstitial Cache Failed ("+ GetCurrentInterstitialProvider +") - "+ error +"\nWaterfall returned to original provider. Aborting");
				cachingInterstitials = false; // Abort
				if(onInterstitialCached != null) onInterstitialCached(false);
			}
			else
			{
				if(CALVAVEXWrappersCore.LogLevel >= LogLevel.ErrorsAndInitialisation) Debug.Log("CALVAVEX Ads: Interstitial Cache Failed ("+ interstitialProviders[originalProvider].Key +") - "+ error +"\nWaterfall attempt: "+ interstitialWaterfallAttempts + ". New Provider: "+interstitialProviders[currentInterstitialAdProvider].Key);
				L_CacheInterstitial(); // call the plugin again
			}
		}
		else 
		{
			// This is the final failure, so the caller is told false once and caching is marked as
			// stopped.
			if(CALVAVEXWrappersCore.LogLevel >= LogLevel.ErrorsAndInitialisation) Debug.Log("CALVAVEX Ads: Interstitial Cache Failed ("+ GetCurrentInterstitialProvider +") - "+ error +"\nAborting interstitial caching");
			cachingInterstitials = false; // Abort
			
			if(onInterstitialCached != null) onInterstitialCached(false);
			// We assume that this is the end of the attempts to cache anything, so the callback goes back false
			// Even if we are caching a backup
	
		}
	}
	
	protected void C_InterstitialClosed()
	{
		if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Interstitial Closed");
		// Closing reports false and pressing reports true, both through the same close callback.
		// Either one starts the next cache when auto caching is on.
		if(onInterstitialClosed != null) onInterstitialClosed(false);
		if (showAds && autoCacheInterstitials) CacheInterstitial();
	}
	
	protected void C_InterstitialPressed()
	{	
		if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Interstitial Pressed (YAY!)");
		if(onInterstitialClosed != null) onInterstitialClosed(true);
		if (showAds && autoCacheInterstitials) CacheInterstitial();
	}

	protected void C_RewardVideoCached()
	{
		if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Reward Video Cached");
		cachingRewardVideos = false;
		if(onRewardVideoCached != null) onRewardVideoCached(true);
	}

	protected void C_RewardVideoCacheFailed(string error)
	{
		// Attempt to load another ad:
		if (AttemptWaterfallOnAds && rewardVideoWaterfallAttempts < (rewardVideoProviders.Length)-1)
		{
			int originalProvider = currentRewardVideoProvider;
			rewardVideoWaterfallAttempts ++;
			GetNextSequentialAdProvider(rewardVideoProviders, ref currentRewardVideoProvider);
			
			// When only the original provider has a positive weight, the cache attempt stops here
			// and onRewardVideoCached is told false.
			if (currentRewardVideoProvider == originalProvider)
			{ // Again not ideal, but waterfall is optional
				if(CALVAVEXWrappersCore.LogLevel >= LogLevel.ErrorsAndInitialisation) Debug.Log("CALVAVEX Ads: Reward Video Cache Failed ("+ GetCurrentRewardVideoProvider +") - "+ error +"\nWaterfall returned to original provider. Aborting");
				cachingRewardVideos = false; // Abort
				if(onRewardVideoCached != null) onRewardVideoCached(false);
			}
			else
			{
				if(CALVAVEXWrappersCore.LogLevel >= LogLevel.ErrorsAndInitialisation) Debug.Log("CALVAVEX Ads: Reward Video Cache Failed ("+ rewardVideoProviders[originalProvider].Key +") - "+ error +"\nWaterfall attempt: "+ rewardVideoWaterfallAttempts + ". New Provider: "+rewardVideoProviders[currentRewardVideoProvider].Key);
				L_CacheRewardVideo(); // call the plugin again
			}
		}
		else 
		{
			if(CALVAVEXWrappersCore.LogLevel >= LogLevel.ErrorsAndInitialisation) Debug.Log("CALVAVEX Ads: Reward Video Cache Failed ("+ GetCurrentRewardVideoProvider +") - "+ error +"\nAborting reward video caching");
			cachingRewardVideos = false; // Abort
			
			if(onRewardVideoCached != null) onRewardVideoCached(false);
			// We assume that this is the end of the attempts to cache anything, so the callback goes back false
			// Even if we are caching a backup
			
		}
	}
	
	protected void C_RewardVideoCompleted()
	{
		if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Reward Video Completed (YAY!)");
		if(onRewardVideoCompleted != null) onRewardVideoCompleted();
	}
	
	protected void C_RewardVideoPressed()
	{
		if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Reward Video Pressed");
		// A press reports true through the close callback, and a normal close reports false.
		if(onRewardVideoClosed != null) onRewardVideoClosed(true);
	}
	
	protected void C_RewardVideoClosed()
	{
		if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Reward Video Closed");
		if(onRewardVideoClosed != null) onRewardVideoClosed(false);
	}
	
	/// <summary>
	/// CALVAVEX_Ads Instance CALVAVEX Ads Web Server Set Up
	/// Keep it secret, keep it safe.
	/// </summary>
	/// <returns></returns>
	IEnumerator CheckAdConfigServer(string url)
	{
		if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Checking Config Server");

		WWW www = new WWW(url);
		yield return www;

		string result = string.Empty;
		if (string.IsNullOrEmpty(www.error) && www.isDone)
		{
			result = www.text;
		}

		if (!string.IsNullOrEmpty(result))
		{
		// Translate this from the file - Should be pretty flexible

		result = result.Replace(" ", string.Empty);
		result = result.Replace("\r", string.Empty); // Lines may end in CRLF
		result = result.Replace("\"", string.Empty);
		string[] results = result.Split(new char[] {'\n'});

		string[] split = null;
		char[] splitter = {':'};

		string bannerURL = string.Empty;
		string linkURL = string.Empty;

		for(int i = 0; i < results.Length; i++)
		{

			if (results[i].StartsWith("//")) continue;
			// The split is at the first colon only, so values such as links can contain further
			// colons.
			split = results[i].Split(splitter,2);
			if (split.Length < 2) continue; // A line without a colon has no value
			// Only the key is lowercased. Boolean values are lowercased separately, and numeric
			// values are read in the invariant culture; one that does not read keeps the value it had.
			split[0] = split[0].ToLower();
			if (split[0] == "showads") showAds = (split[1].ToLower() == "true");
			else if (split[0] == "waterfall") AttemptWaterfallOnAds = (split[1].ToLower() == "true"); // Not relevant IF we are using default frequency, but that's not up to us.
			else if (split[0] == "adfrequency") ShowInterstitialFrequency = ReadNumber(split[1], ShowInterstitialFrequency);
			else if (split[0] == "mintimebetweenads") ShowInterstitialTimeLimit = ReadNumber(split[1], ShowInterstitialTimeLimit);		
			else if (split[0] == "minplayerscore") ShowInterstitialScoreLimit = ReadNumber(split[1], ShowInterstitialScoreLimit);
			else if (split[0] == "rewardvideocooldown") rewardVideoCooldownTime = ReadNumber(split[1], rewardVideoCooldownTime);
			else if (split[0] == "crosspromocooldown") CALVAVEX_CrossPromotion.hoursBetweenCrossPromoBanners = ReadNumber(split[1], CALVAVEX_CrossPromotion.hoursBetweenCrossPromoBanners);

			else if (split[0].EndsWith("interstitialfrequency") )
			{
				// A line like "<key>interstitialfrequency:<n>" sets that provider's weight. It
				// only matches a provider whose key is already lowercase, because the key here has
				// been lowercased. Unknown keys are ignored.
				split[0] = split[0].Replace("interstitialfrequency", string.Empty);
				if (!string.IsNullOrEmpty(split[0]))
				{
					for (int p = 0; p < interstitialProviders.Length; ++p)
					{
						if (interstitialProviders[p].Key == split[0])
						{
							interstitialProviders[p] = new KeyValuePair<string, int>(split[0], ReadNumber(split[1], interstitialProviders[p].Value));
							
							if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Interstitial Provider found - " + interstitialProviders[p].Key +" = " + interstitialProviders[p].Value);
						}
					}
				}
			}	

			else if (split[0].EndsWith("rewardfrequency")  )
			{
				// The same rule applies to reward weights, read from "<key>rewardfrequency:<n>".
				split[0] = split[0].Replace("rewardfrequency", string.Empty);
				if (!string.IsNullOrEmpty(split[0]))
				{
					for (int p = 0; p < rewardVideoProviders.Length; ++p)
					{
						if (rewardVideoProviders[p].Key == split[0])
						{
							rewardVideoProviders[p] = new KeyValuePair<string, int>(split[0], ReadNumber(split[1], rewardVideoProviders[p].Value));
							
							if(CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Reward Provider found - " + rewardVideoProviders[p].Key +" = " + rewardVideoProviders[p].Value);
						}
					}
				}
			}

			// These are checked outside the else-if chain, so they run after any earlier match on
			// the same line.
			if (split[0] == "android") linkURL = split[1];
			if (split[0] == "image") bannerURL = split[1];

		}

		if (CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Ads: Config Server Checked Successfully");
		if (showAds) 
		{
			CALVAVEX_CrossPromotion.CreateCrossPromotion(bannerURL, linkURL);
		}
		}
		
		// Starting from -1 selects the first provider with a positive weight. This happens even
		// when the download failed, and then uses the weights set by L_Initialise.
		currentInterstitialAdProvider = -1;
		GetNextSequentialAdProvider(interstitialProviders, ref currentInterstitialAdProvider);

		currentRewardVideoProvider = -1;
		GetNextSequentialAdProvider(rewardVideoProviders, ref currentRewardVideoProvider);
			
		// Initialisation and the success callback run even when the config could not be read,
		// using the default settings.
		IsInitialised = true;
		// We're finished with initialising, so we can let anyone interested know
		C_ConnectionSucceded();
		
		// This calls the plugin directly and skips CacheInterstitial, so no weighted pick is made
		// and the waterfall counter is not reset. The first cache uses the first provider with a
		// positive weight.
		if (showAds && autoCacheInterstitials) L_CacheInterstitial();

	}

	// Config numbers are read in the invariant culture; a value that does not read keeps the current one.
	static int ReadNumber(string text, int current)
	{
		int value;
		return Int32.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : current;
	}

	static float ReadNumber(string text, float current)
	{
		float value;
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : current;
	}
}
