/*
 * Drives the ad and cross-promotion layer and checks what the fake ad plugins print, what the game
 * logs and what PlayerPrefs hold. Each test either starts the whole program through Game or calls
 * CALVAVEX_Ads.Init directly on a config file written for that test. Host.Run advances simulated
 * time so loads, caches and callbacks finish before each assertion. A show is detected by
 * comparing counts of printed lines before and after a call. Tests that begin with Game.Reset get
 * fresh statics and an empty data folder, so each sets its own no-fill flags and stored times
 * first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Prime31;
using UnityEngine;
using Xunit;

public class AdsTests
{
	/// <summary>
	/// Seven plugin ids; FewerThanSevenPluginIdsLeaveThePluginsUnstarted passes only the first six.
	/// </summary>
	static readonly string[] Ids = { "banner", "interstitial", "cbId", "cbSignature", "imBanner", "imInterstitial", "imReward" };

	// Initialises the ads as a caller would, on a config of the test's own (none: a missing file).
	static List<bool> Init(string config, string[] ids = null)
	{
		// A fresh folder on every call, so no earlier config is read back; with a null config no
		// file is written and the defaults checked in the config test are expected to remain.
		string path = Path.Combine(Game.NewDataFolder(), "adsconfig.txt");
		if (config != null)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, config);
		}
		List<bool> connected = new List<bool>();
		// The config is read through a file URL; connected gathers each value the callback
		// reports, and the tests expect a single true even with no file or too few ids.
		CALVAVEX_Ads.Init("file://" + path, true, ids ?? Ids, connected.Add);
		// Half a second lets the config load, the plugins start and the first interstitial cache
		// before the caller asserts.
		Host.Run(0.5f);
		return connected;
	}

	/// <summary>
	/// Counts printed lines that contain part, so a call's effect is the difference between two
	/// counts.
	/// </summary>
	static int Printed(string part) { return Host.printed.Count(p => p.Contains(part)); }

	/// <summary>
	/// Shows from either network count alike, since the weighted or waterfall pick decides which
	/// one serves.
	/// </summary>
	static int Interstitials() { return Printed("AdMob interstitial shown") + Printed("Chartboost interstitial shown"); }

	static int Videos() { return Printed("rewarded video shown") + Printed("InMobi interstitial shown"); }

	// A compliant show of the cached interstitial; true when it was shown.
	static bool Shows(float score)
	{
		int before = Interstitials();
		// A first argument of true makes the frequency, time and score limits apply.
		CALVAVEX_Ads.ShowInterstitial(true, score);
		Host.Run(0.5f);
		return Interstitials() > before;
	}

	// The program loses focus and gets it back, the loss set that many seconds back.
	static void Away(int seconds)
	{
		Host.Focus(false);
		// Backdating the private appLostFocusTime makes the absence measure the given seconds
		// without waiting; it is set between the two focus calls, after the loss and before the
		// return that measures from it.
		FieldInfo lost = typeof(CALVAVEX_CrossPromotion).GetField("appLostFocusTime", BindingFlags.NonPublic | BindingFlags.Instance);
		lost.SetValue(CALVAVEX_CrossPromotion.Instance, DateTime.UtcNow.AddSeconds(-seconds));
		Host.Focus(true);
		Host.Run(1);
	}

	[Fact]
	public void StartReadsTheConfigConnectsAndCachesTheFirstInterstitial()
	{
		Game.Start();
		Assert.True(CALVAVEX_Ads.IsInitialised && CALVAVEX_Ads.IsConnected);
		// Three comes from the game's own config; with no config the default is five.
		Assert.Equal(3, CALVAVEX_Ads.ShowInterstitialFrequency);
		Assert.Equal(1, Printed("Chartboost started chartboost-app-id-placeholder"));
		Assert.Equal(1, Printed("InMobi started inmobi-reward-id-placeholder"));
		Assert.True(AdMobAndroid.isInterstitalReady());
		Game.NoExceptions();
	}

	[Fact]
	public void BannerIsCreatedOnceThenHiddenShownAndDestroyed()
	{
		Game.Start();
		// Going to settings and back home is what brings up the banner here.
		Game.Do("click ui_icon_options");
		Game.Do("back");
		Assert.True(AdMobAndroid.bannerVisible);
		Assert.Equal(1, Printed("AdMob banner created"));
		CALVAVEX_Ads.HideBanner();
		Assert.True(AdMobAndroid.bannerExists && !AdMobAndroid.bannerVisible);
		CALVAVEX_Ads.ShowBanner();
		Assert.True(AdMobAndroid.bannerVisible);
		Assert.Equal(1, Printed("AdMob banner created"));
		// HideBanner(true) destroys rather than hides, so the next ShowBanner must create a banner
		// again and the count reaches two.
		CALVAVEX_Ads.HideBanner(true);
		Assert.False(AdMobAndroid.bannerExists);
		CALVAVEX_Ads.ShowBanner();
		Assert.Equal(2, Printed("AdMob banner created"));
	}

	[Fact]
	public void InterstitialOpensClosesAndTheNextIsCached()
	{
		Game.Start();
		List<bool> closed = new List<bool>();
		int opened = 0;
		// A false first argument skips the limits, so the cached interstitial shows on the very
		// first call; opened runs once and closed reports false.
		CALVAVEX_Ads.ShowInterstitial(false, -1, closed.Add, () => opened++);
		Host.Run(0.5f);
		Assert.Equal(1, Interstitials());
		Assert.Equal(1, opened);
		Assert.Equal(new[] { false }, closed);
		// The next interstitial is expected to be cached as soon as this one closes.
		Assert.True(CALVAVEX_Ads.IsInterstitialCached());
	}

	[Fact]
	public void RewardVideoIsCachedThenPlaysToItsRewardAndCloses()
	{
		Game.Start();
		List<bool> cached = new List<bool>(), closed = new List<bool>();
		int completed = 0;
		CALVAVEX_Ads.CacheRewardVideo(cached.Add);
		Host.Run(0.5f);
		Assert.Equal(new[] { true }, cached);
		// true applies the reward cooldown, which a fresh start has already passed; completed runs
		// once and closed reports false.
		CALVAVEX_Ads.ShowRewardVideo(true, () => completed++, closed.Add);
		Host.Run(0.5f);
		Assert.Equal(1, Videos());
		Assert.Equal(1, completed);
		Assert.Equal(new[] { false }, closed);
	}

	[Fact]
	public void GameOverShowsACachedInterstitialWhenTheFrequencyAllowsElseCachesOne()
	{
		Game.Start();
		Statistics.scoreCurrent = 5;
		// With a frequency of 3, the first three game overs only count and the fourth shows,
		// matching frequency 2 showing on the third call.
		for (int run = 1; run <= 3; run++)
		{
			Main.guiManager.Goto("end");
			Main.guiManager.Goto("home");
			Host.Run(0.5f);
		}
		Assert.Equal(0, Interstitials());
		Main.guiManager.Goto("end");
		Assert.Equal(1, Interstitials());
		// Right after the show nothing is cached: the next game over caches one.
		int caches = Game.Logged("Caching Interstitial");
		Main.guiManager.Goto("home");
		Main.guiManager.Goto("end");
		Assert.Equal(caches + 1, Game.Logged("Caching Interstitial"));
	}

	[Fact]
	public void EarnMorePlaysACachedVideoStartsTheCooldownAndHandsOverToTheReward()
	{
		string data = Game.Start();
		// The first game over finds no reward video cached yet and starts caching one; half a
		// second later the next game over offers the video button.
		Main.guiManager.Goto("end");
		Assert.DoesNotContain("ui_icon_video", Game.Screen());
		Host.Run(0.5f);
		Main.guiManager.Goto("home");
		Main.guiManager.Goto("end");
		Assert.Contains("ui_icon_video", Game.Screen());
		Game.Do("click ui_icon_video");
		Host.Run(0.5f);
		Assert.Equal(1, Videos());
		// After the video the menu goes to an adReward state, and its absence is logged once.
		Assert.Equal(1, Game.Logged("no state 'adReward'"));
		Assert.DoesNotContain("ui_icon_video", Game.Screen());
		// Restarting on the same data shows that the cooldown is kept between starts.
		Game.Start(data);
		Assert.False(CALVAVEX_Ads.IsPastRewardVideoColldown());
	}

	[Fact]
	public void CrossPromotionOpensOnTheSecondStartOverAPausedGameAndItsImageOpensTheLink()
	{
		string data = Game.Start();
		// The first start never opens the cross promotion; the second start on the same data does,
		// with time scale 0 pausing the game beneath it.
		Game.Start(data);
		Assert.True(CALVAVEX_CrossPromotion.IsBannerOpen);
		Assert.Equal(0, Time.timeScale);
		Game.Do("tap 360 640");
		Assert.Equal(1, Printed("market://details?id=com.example.crosspromo"));
		Assert.False(CALVAVEX_CrossPromotion.IsBannerOpen);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ShowInterstitialKeepsToTheFrequencyTimeAndScoreLimits()
	{
		Game.Reset();
		Init(null);
		CALVAVEX_Ads.ShowInterstitialFrequency = 2;
		// Frequency 2: the first two compliant calls are only counted and the third shows.
		Assert.Equal(new[] { false, false, true }, new[] { Shows(-1), Shows(-1), Shows(-1) });
		CALVAVEX_Ads.ShowInterstitialFrequency = 0;
		CALVAVEX_Ads.ShowInterstitialScoreLimit = 10;
		// With frequency 0 only the score limit decides: 5 is under 10, 10 meets it, and -1 is
		// expected to skip the score check.
		Assert.Equal(new[] { false, true, true }, new[] { Shows(5), Shows(10), Shows(-1) });
		CALVAVEX_Ads.ShowInterstitialScoreLimit = -1;
		// The time limit is in minutes: 0.02 × 60 = 1.2 s after the last show. At 0.1 s nothing
		// shows; after another 1.2 s (1.3 s in all) one does.
		CALVAVEX_Ads.ShowInterstitialTimeLimit = 0.02f;
		Thread.Sleep(100);
		Assert.False(Shows(-1));
		Thread.Sleep(1200);
		Assert.True(Shows(-1));
		CALVAVEX_Ads.ShowInterstitialTimeLimit = 1;
		// So far four compliant shows (one, two, one); a non-compliant call ignores the one-minute
		// limit and makes five.
		CALVAVEX_Ads.ShowInterstitial(false);
		Host.Run(0.5f);
		Assert.Equal(5, Interstitials());
	}

	[Fact]
	public void RewardCooldownCountsMinutesFromTheStoredLastRewardAndRestartsOnAShow()
	{
		// A time stored in another culture's format, as an older version on a German phone wrote it.
		Game.Reset();
		PlayerPrefs.SetString("CALVAVEX_Ads_lastrewardtime", "13.12.2026 19:16:33");
		Init(null);
		Assert.True(CALVAVEX_Ads.IsPastRewardVideoColldown());

		Game.Reset();
		// Ten minutes back is inside the default 30-minute cooldown, so the compliant show is
		// refused: closed reports false and nothing plays.
		PlayerPrefs.SetString("CALVAVEX_Ads_lastrewardtime", DateTime.UtcNow.AddMinutes(-10).ToString());
		Init(null);
		List<bool> closed = new List<bool>();
		Assert.False(CALVAVEX_Ads.IsPastRewardVideoColldown());
		CALVAVEX_Ads.ShowRewardVideo(true, null, closed.Add);
		Host.Run(0.5f);
		Assert.Equal(new[] { false }, closed);
		Assert.Equal(0, Videos());
		// A 9-minute cooldown puts the stored time, 10 minutes back, past it.
		CALVAVEX_Ads.rewardVideoCooldownTime = 9;
		Assert.True(CALVAVEX_Ads.IsPastRewardVideoColldown());
		CALVAVEX_Ads.ShowRewardVideo(true);
		Host.Run(0.5f);
		Assert.Equal(1, Videos());
		// The show restarts the cooldown from now, yet passing false plays the next video anyway.
		Assert.False(CALVAVEX_Ads.IsPastRewardVideoColldown());
		CALVAVEX_Ads.ShowRewardVideo(false);
		Host.Run(0.5f);
		Assert.Equal(2, Videos());
	}

	[Fact]
	public void ProvidersArePickedByWeightAndTheFirstCacheTakesTheFirstWeighted()
	{
		Game.Reset();
		// With both networks unable to fill, every cache attempt fails, so each call makes a fresh
		// weighted pick and logs it.
		AdMobAndroid.noFill = ChartboostAndroid.noFill = true;
		Init("waterfall: false\nadmobinterstitialfrequency: 1\nchartboostinterstitialfrequency: 3\n");
		Assert.EndsWith("AdMob", Game.logs.First(l => l.Contains("Caching Interstitial")));
		for (int i = 0; i < 400; i++)
		{
			CALVAVEX_Ads.CacheInterstitial();
			Host.Frame();
		}
		int chartboost = Game.Logged("Caching Interstitial - Chartboost");
		// Weights 1 and 3 give Chartboost three picks in four, about 300 of 400, and 270–330
		// allows for chance.
		Assert.InRange(chartboost, 270, 330);
		// 401 is the 400 calls plus the cache Init made, which went to AdMob.
		Assert.Equal(401, chartboost + Game.Logged("Caching Interstitial - AdMob"));

		Game.Reset();
		AdMobAndroid.noFill = ChartboostAndroid.noFill = true;
		Init("waterfall: false\nadmobinterstitialfrequency: 0\nchartboostinterstitialfrequency: 1\n");
		for (int i = 0; i < 20; i++)
		{
			CALVAVEX_Ads.CacheInterstitial();
			Host.Frame();
		}
		// Weight 0 removes AdMob from the pick, so all 21 caches go to Chartboost.
		Assert.Equal(21, Game.Logged("Caching Interstitial - Chartboost"));
	}

	[Fact]
	public void CachingFallsThroughToTheNextNetworkAndReportsFalseWhenAllFail()
	{
		Game.Reset();
		// With AdMob and InMobi failing, both the interstitial and the reward video move on to
		// Chartboost.
		AdMobAndroid.noFill = InMobiAndroid.noFill = true;
		Init(null);
		Assert.True(ChartboostAndroid.hasCachedInterstitial("Default"));
		List<bool> videos = new List<bool>();
		CALVAVEX_Ads.CacheRewardVideo(videos.Add);
		Host.Run(0.5f);
		Assert.Equal(new[] { true }, videos);

		// Every network fails; or the waterfall comes back to the failed one, no other having a weight.
		foreach (string config in new[] { null, "chartboostinterstitialfrequency: 0\nchartboostrewardfrequency: 0\n" })
		{
			Game.Reset();
			AdMobAndroid.noFill = InMobiAndroid.noFill = true;
			// Chartboost fails only under the null config; under the other it could fill, but its
			// weights of 0 keep it out.
			ChartboostAndroid.noFill = config == null;
			Init(config);
			List<bool> interstitials = new List<bool>();
			videos.Clear();
			CALVAVEX_Ads.CacheInterstitial(interstitials.Add);
			CALVAVEX_Ads.CacheRewardVideo(videos.Add);
			Host.Run(0.5f);
			Assert.Equal(new[] { false }, interstitials);
			Assert.Equal(new[] { false }, videos);
		}
	}

	[Fact]
	public void ConfigSkipsCommentsAndUnknownKeysReadsWeightsAndKeepsTheDefaultsWhenMissing()
	{
		Game.Reset();
		// Keys match regardless of case, lines starting with // are skipped whole, and unknown
		// keys such as colour are ignored.
		List<bool> connected = Init("// showads: false\n// adfrequency: 99\nAdFrequency: 2\nmintimebetweenads: 1.5\nminplayerscore: 10\n"
			+ "rewardvideocooldown: 5\ncrosspromocooldown: 2\nwaterfall: false\ncolour: blue\nnobodyrewardfrequency: 4\nInMobiRewardFrequency: 0\n");
		Assert.Equal(new[] { true }, connected);
		Assert.True(CALVAVEX_Ads.CanShowAds);
		Assert.Equal(2, CALVAVEX_Ads.ShowInterstitialFrequency);
		Assert.Equal(1.5f, CALVAVEX_Ads.ShowInterstitialTimeLimit);
		Assert.Equal(10f, CALVAVEX_Ads.ShowInterstitialScoreLimit);
		Assert.Equal(5f, CALVAVEX_Ads.rewardVideoCooldownTime);
		Assert.Equal(2f, CALVAVEX_CrossPromotion.hoursBetweenCrossPromoBanners);
		Assert.False(CALVAVEX_Ads.AttemptWaterfallOnAds);
		// InMobiRewardFrequency 0 leaves the reward video to Chartboost.
		CALVAVEX_Ads.CacheRewardVideo();
		Host.Run(0.5f);
		Assert.True(ChartboostAndroid.hasCachedRewardedVideo("Default"));

		Game.Reset();
		connected = Init(null);
		Assert.Equal(new[] { true }, connected);
		Assert.True(CALVAVEX_Ads.CanShowAds && CALVAVEX_Ads.AttemptWaterfallOnAds);
		// With no config: frequency 5, no time or score limit (-1), a 30-minute reward cooldown
		// and 24 hours between cross promotions.
		Assert.Equal(5, CALVAVEX_Ads.ShowInterstitialFrequency);
		Assert.Equal(new[] { -1f, -1f, 30f, 24f }, new[] { CALVAVEX_Ads.ShowInterstitialTimeLimit, CALVAVEX_Ads.ShowInterstitialScoreLimit,
			CALVAVEX_Ads.rewardVideoCooldownTime, CALVAVEX_CrossPromotion.hoursBetweenCrossPromoBanners });
		Assert.True(CALVAVEX_Ads.IsInterstitialCached());

		// CRLF line ends, a number that does not read and a known key with no colon.
		Game.Reset();
		connected = Init("showads: true\r\nwaterfall: true\r\nadfrequency: often\r\nshowads\r\nminplayerscore: 2.5\r\n");
		Assert.Equal(new[] { true }, connected);
		Assert.True(CALVAVEX_Ads.CanShowAds && CALVAVEX_Ads.AttemptWaterfallOnAds);
		// The value often does not read, so the default of 5 stays, and the bare showads line
		// changes nothing.
		Assert.Equal(5, CALVAVEX_Ads.ShowInterstitialFrequency);
		Assert.Equal(2.5f, CALVAVEX_Ads.ShowInterstitialScoreLimit);
	}

	[Fact]
	public void FewerThanSevenPluginIdsLeaveThePluginsUnstarted()
	{
		Game.Reset();
		// With six ids the plugins stay unstarted and nothing is cached, yet Init still reports
		// connected.
		List<bool> connected = Init("admobinterstitialfrequency: 3\n", Ids.Take(6).ToArray());
		Assert.Equal(0, Printed("Chartboost started") + Printed("InMobi started"));
		Assert.Equal(1, Game.Logged("Android Plugins Not Initialised"));
		Assert.Equal(new[] { true }, connected);
		Assert.False(CALVAVEX_Ads.IsInterstitialCached());
		Game.NoExceptions();
	}

	[Fact]
	public void CrossPromotionIsSkippedOnTheFirstLaunchAndKeptBackByItsCooldown()
	{
		string data = Game.Start();
		Assert.False(CALVAVEX_CrossPromotion.IsBannerOpen);
		string viewed = DateTime.UtcNow.AddHours(-23).ToString();
		// 23 hours back is inside the 24-hour cooldown, so the next start neither opens the banner
		// nor rewrites the stored time; 25 hours back is past it.
		PlayerPrefs.SetString("CrossPromoTime", viewed);
		Game.Start(data);
		Assert.False(CALVAVEX_CrossPromotion.IsBannerOpen);
		Assert.Equal(viewed, PlayerPrefs.GetString("CrossPromoTime"));
		PlayerPrefs.SetString("CrossPromoTime", DateTime.UtcNow.AddHours(-25).ToString());
		Game.Start(data);
		Assert.True(CALVAVEX_CrossPromotion.IsBannerOpen);
	}

	[Fact]
	public void CrossPromotionReturnsAfterMoreThan30SecondsAwayOnceTheCooldownHasPassed()
	{
		string data = Game.Start();
		Game.Start(data);
		// A tap here closes the banner without opening any link.
		Game.Do("tap 82 134");
		Assert.False(CALVAVEX_CrossPromotion.IsBannerOpen);
		Assert.Equal(0, Printed("open URL market://"));
		PlayerPrefs.SetString("CrossPromoTime", DateTime.UtcNow.AddHours(-25).ToString());
		// Once the cooldown has passed, 20 seconds away does not bring the banner back, but 31
		// seconds (over 30) does.
		Away(20);
		Assert.False(CALVAVEX_CrossPromotion.IsBannerOpen);
		Away(31);
		Assert.True(CALVAVEX_CrossPromotion.IsBannerOpen);
	}
}
