/*
 * Walks the menus with the example's typed commands (clicks, taps, drags, back) and with direct
 * GuiManager.Goto calls. It checks the current state id, the screen text, the tracking and quit
 * lines in the log, audio, PlayerPrefs and what Host printed. Game over is reached as a run would
 * end it: the run's figures are written to Statistics before moving to the end state, and the
 * screen counts up from them. Several tests start twice on one data folder to see what persists.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	static string State() { return Main.guiManager.stateCurrent.id; }

	// Game over as a run ends: its figures in Statistics, then the state through the manager.
	static void EndRun(int score, int pickups = 0)
	{
		// The figures must be set before Goto, because the end screen reads them on entry.
		Statistics.scoreCurrent = score;
		Statistics.pickupsCurrent = pickups;
		Statistics.deaths += 1;
		Statistics.scoreTotal += score;
		if (score > Statistics.scoreBest) Statistics.scoreBest = score;
		Main.guiManager.Goto("end");
	}

	// The customise alert of the current screen, when it shows.
	static UISprite Alert()
	{
		// First throws when the screen has no alert sprite, so only screens that carry one can be
		// checked.
		return Main.guiManager.stateCurrent.gameObject.GetComponentsInChildren<UISprite>().First(s => s.spriteName == "ui_alert_bottom");
	}

	static bool AlertShown() { return UICamera.IsShown(Alert().gameObject); }

	[Fact]
	public void StartFadesInTheLogoPlaysMenuMusicTracksHomeAndShowsTheBanner()
	{
		// Game.Start() in two steps, to see the logo while it fades in.
		HostPlayer.Start(Game.Reset());
		// A tenth of a second into the fade the logo is partly transparent; one more second brings
		// it to full.
		Host.Run(0.1f);
		Renderer logo = Object.FindObjectOfType<CmpLogo>().GetComponentsInChildren<Renderer>(true).Single();
		Assert.InRange(logo.material.color.a, 0.01f, 0.99f);
		Host.Run(1);
		Assert.Equal(1f, logo.material.color.a);
		Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying && s.loop && s.clip.name == "musicMenu");
		Assert.Equal(1, Game.Logged("Track: visit_screen_home"));
		Assert.True(Prime31.AdMobAndroid.bannerVisible);
		Game.NoExceptions();
	}

	[Fact]
	public void StartWithAdsRemovedShowsNoBanner()
	{
		string path = Game.Start();
		PlayerPrefs.SetInt("removeAdsPurchased", 1);
		// With removeAdsPurchased set, the next start on the same data makes no banner and hides
		// the remove-ads button.
		Game.Start(path);
		Assert.False(Prime31.AdMobAndroid.bannerExists);
		Assert.DoesNotContain("ui_icon_removeAds", Game.Screen());
	}

	[Fact]
	public void SettingsOpensAndItsBackButtonOrEscapeReturnHome()
	{
		Game.Start();
		Game.Do("click ui_icon_options");
		Assert.Equal("settings", State());
		Assert.Equal(1, Game.Logged("Track: visit_screen_settings"));
		Game.Do("click ui_icon_back");
		Assert.Equal("home", State());
		Game.Do("click ui_icon_options");
		// Back from settings returns home instead of quitting.
		Game.Do("back");
		Assert.Equal("home", State());
		Assert.False(Host.quitRequested);
		Game.NoExceptions();
	}

	[Fact]
	public void SoundButtonMutesAndTheProgramStartsMutedOnTheSameData()
	{
		string path = Game.Start();
		Game.Do("click ui_icon_options");
		Game.Do("click ui_icon_soundOn");
		Assert.Equal(0f, AudioListener.volume);
		Assert.Contains("ui_icon_soundOff", Game.Screen());
		Assert.Equal(1, Game.Logged("Track: action_togglesound (Off)"));

		// Muting persists across a start on the same data; as a second start, it also opens the
		// cross promotion.
		Game.Start(path);
		Assert.Equal(0f, AudioListener.volume);
		Assert.True(CALVAVEX_CrossPromotion.IsBannerOpen);
		Game.Do("back");
		Game.Do("click ui_icon_options");
		Game.Do("click ui_icon_soundOff");
		Assert.Equal(1f, AudioListener.volume);
		Assert.Contains("ui_icon_soundOn", Game.Screen());
		Assert.Equal(1, Game.Logged("Track: action_togglesound (On)"));
		Game.Start(path);
		Assert.Equal(1f, AudioListener.volume);
	}

	[Fact]
	public void LinksOpenTheirUrlsCreditsTextSwapsAndADragTurnsThePage()
	{
		Game.Start();
		Game.Do("click ui_icon_options");
		Assert.Contains("page 1 of 2", Game.Screen());
		// Each button opens one URL, in the order the list below expects; the more-games button is
		// also tracked once.
		foreach (string button in new[] { "ui_icon_help", "ui_credits_CALVAVEX", "ui_credits_socialTwitter", "ui_credits_socialFacebook", "ui_credits_socialYoutube", "ui_credits_game_1", "ui_credits_game_2" })
			Game.Do("click " + button);
		Assert.Equal(1, Game.Logged("Track: visit_moregames"));
		// A leftward drag of 400 turns to page 2, where the page 1 buttons are gone.
		Game.Do("drag -400");
		Assert.Contains("page 2 of 2", Game.Screen());
		Assert.DoesNotContain("ui_credits_CALVAVEX", Game.Screen());
		Game.Do("click ui_credits_support");
		Game.Do("click ui_credits_music");
		Assert.Equal(new[] {
			"open URL http://games-publisher.example/games/", "open URL http://studio.example/games",
			"open URL https://twitter.com/examplestudio", "open URL https://www.facebook.com/examplestudio",
			"open URL https://www.youtube.com/user/examplestudio", "open URL market://details?id=com.example.game1&hl=en",
			"open URL market://details?id=com.example.game2", "open URL http://www.screenaustralia.gov.au/",
			"open URL http://batterie.com.au/listen/" }, Host.printed.Where(p => p.StartsWith("open URL")));

		string shown = Game.Screen().Contains("ui_credits_text_1") ? "ui_credits_text_1" : "ui_credits_text_2";
		string other = shown == "ui_credits_text_1" ? "ui_credits_text_2" : "ui_credits_text_1";
		// Each click swaps the credits text between its two versions, whichever one shows first.
		Game.Do("click " + shown);
		Assert.Contains(other, Game.Screen());
		Assert.DoesNotContain(shown, Game.Screen());
		Game.Do("click " + other);
		Assert.Contains(shown, Game.Screen());
		Assert.DoesNotContain(other, Game.Screen());

		Game.Do("drag 400");
		Assert.Contains("page 1 of 2", Game.Screen());
		Game.Do("drag -400");
		// Leaving settings and coming back starts on page 1 again.
		Game.Do("back");
		Game.Do("click ui_icon_options");
		Assert.Contains("page 1 of 2", Game.Screen());
		Game.NoExceptions();
	}

	[Fact]
	public void EscapeOnHomeQuits()
	{
		Game.Start();
		Game.Do("back");
		Assert.True(Host.quitRequested);
		Assert.Equal(1, Game.Logged("Quitting app"));
	}

	[Fact]
	public void HiddenCornerTapSetsDebugAndTracksOncePerVisit()
	{
		Game.Start();
		// A tap away from the corner does nothing. Two taps at (20, 1260) set debug but track
		// once, and after leaving and returning home one more tap tracks again.
		Game.Do("tap 360 1000");
		Assert.False(Config.isDebug);
		Game.Do("tap 20 1260");
		Game.Do("tap 20 1260");
		Assert.True(Config.isDebug);
		Assert.Equal(1, Game.Logged("Track: action_debug"));
		Game.Do("click ui_icon_options");
		Game.Do("back");
		Game.Do("tap 20 1260");
		Assert.Equal(2, Game.Logged("Track: action_debug"));
		Assert.Equal("home", State());
	}

	[Fact]
	public void GameOverCountsUpTheRunsFiguresAndTracksTheVisit()
	{
		Game.Start();
		Statistics.deaths = 6;
		Statistics.scoreBest = 20;
		Statistics.scoreTotal = 100;
		EndRun(12, 3);
		Assert.Equal("end", State());
		// Just after entry, deaths already include EndRun's increment and best stays 20 because 12
		// is lower. Total and score still show their old value and zero.
		Assert.Contains("DEATHS | 7 | BEST | 20 | TOTAL | 100 | SCORE | 0 |", Game.Screen());
		Host.Run(1.1f);
		// After 1.1 s the count-up ends at total 100 + 12 = 112 and score 12; the gameover
		// tracking carries the score and the pickups.
		Assert.Contains("DEATHS | 7 | BEST | 20 | TOTAL | 112 | SCORE | 12 |", Game.Screen());
		Assert.Equal(1, Game.Logged("Track: visit_screen_gameover (12, 3)"));
		Game.NoExceptions();
	}

	[Fact]
	public void ThirdOnePointRunInARowUnlocksScore1ThreeTimes()
	{
		Game.Start();
		// The 0 breaks the streak, so after these five runs only the last two 1s are in a row.
		foreach (int score in new[] { 1, 1, 0, 1, 1 })
		{
			EndRun(score);
			Game.Do("click ui_icon_back");
		}
		Assert.False(Prime31.PlayGameServices.IsUnlocked("score1threeTimes"));
		// The sixth run is the third 1 in a row.
		EndRun(1);
		Assert.True(Prime31.PlayGameServices.IsUnlocked("score1threeTimes"));
		Game.Do("click ui_icon_back");
		// A fourth run in a row logs no "already unlocked" line.
		EndRun(1);
		Assert.Equal(0, Game.Logged("'score1threeTimes' already unlocked"));
	}

	[Fact]
	public void HomeButtonAndEscapeOnGameOverReturnHome()
	{
		Game.Start();
		EndRun(3);
		Game.Do("click ui_icon_back");
		Assert.Equal("home", State());
		EndRun(4);
		Game.Do("back");
		Assert.Equal("home", State());
		Assert.False(Host.quitRequested);
		Game.NoExceptions();
	}

	[Fact]
	public void MissionCompleteRewardsMovesOnAndATapOnceTheCircleIsInGoesToGameOver()
	{
		Game.Start();
		Statistics.pickupsTotal = 2;
		Main.guiManager.Goto("missionOk");
		// Entering the state pays the completed mission's reward (2 + 5 = 7 pickups) and moves the
		// current mission to the next row.
		Assert.Contains("HIGH SCORER | SCORE 10 POINTS IN ONE RUN", Game.Screen());
		Assert.Contains("| *5", Game.Screen());
		Assert.Equal(7, Statistics.pickupsTotal);
		Assert.Same(DB.missions[1], MissionManager.current);
		// A tap before the circle is in leaves the screen as it is; after a second, a tap goes to
		// game over.
		Game.Do("tap 360 640");
		Assert.Equal("missionOk", State());
		Host.Run(1);
		Game.Do("tap 360 640");
		Assert.Equal("end", State());
		Game.NoExceptions();
	}

	[Fact]
	public void CustomiseAlertShowsPulsingWhenTheCoinsReachTheNextPrice()
	{
		Game.Start();
		Statistics.priceIdx = 4;
		// Pickups equal to the price at index 4 show the alert, and its scale changes within 0.2 s
		// as it pulses.
		Statistics.pickupsTotal = DB.prices[4].cost;
		Game.Do("click ui_icon_options");
		Game.Do("back");
		Assert.True(AlertShown());
		Host.Run(2);
		float scale = Alert().transform.localScale.x;
		Host.Run(0.2f);
		Assert.NotEqual(scale, Alert().transform.localScale.x);
		EndRun(0);
		Assert.True(AlertShown());
		Game.NoExceptions();
	}

	[Fact]
	public void CustomiseAlertHidesBelowTheNextPriceAndOnceAllIsOwned()
	{
		Game.Start();
		Statistics.priceIdx = 4;
		// One coin short hides the alert on home and on game over.
		Statistics.pickupsTotal = DB.prices[4].cost - 1;
		Game.Do("click ui_icon_options");
		Game.Do("back");
		Assert.False(AlertShown());
		EndRun(0);
		Assert.False(AlertShown());

		// Owning every colour and character hides the alert whatever the coins.
		foreach (DBTypes.Colors row in DB.colors) PlayerPrefs.SetInt("owned_color_" + row.id, 1);
		foreach (DBTypes.Characters row in DB.characters) PlayerPrefs.SetInt("owned_character_" + row.id, 1);
		Statistics.pickupsTotal = 1000;
		Game.Do("click ui_icon_back");
		Assert.False(AlertShown());
		Game.NoExceptions();
	}

	[Fact]
	public void PlayCustomiseAndReplayLogThatTheirStatesAreMissingAndStay()
	{
		Game.Start();
		// Play and customise name states the menu lacks: each click logs that, and the state stays
		// home or end.
		Game.Do("click ui_icon_play");
		Game.Do("click ui_icon_customise");
		Assert.Equal("home", State());
		EndRun(2);
		Game.Do("click ui_icon_play");
		Assert.Equal("end", State());
		Game.Do("click ui_icon_customise");
		Assert.Equal("end", State());
		Assert.Equal(2, Game.Logged("no state 'game'"));
		Assert.Equal(2, Game.Logged("no state 'colors'"));
		// Game over's exit coroutine hands over to the game after half a real second.
		Main.instance.StartCoroutine(((GuiStateEnd)Main.guiManager.stateCurrent).IExit());
		// One simulated second is enough for the coroutine to reach the game state, adding a third
		// log.
		Host.Run(1);
		Assert.Equal(3, Game.Logged("no state 'game'"));
		Game.NoExceptions();
	}
}
