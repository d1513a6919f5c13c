/*
 * Tests for ad removal, purchases, restores, sharing, gallery saving and Play Games sign-in,
 * achievements and leaderboards, run against a simulated host. Tests drive the UI with Game.Do
 * clicks. They check effects by counting lines in Host.printed or entries seen through
 * Game.Logged. Host.Run advances the host so that later callbacks fire: the purchases test shows
 * its Init callback still unset before the run and set after it.
 */
using System.IO;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

public class ServicesTests
{
	/// <summary>
	/// Counts the printed lines that contain the fragment, so asserting 1 means the effect showed
	/// in exactly one line.
	/// </summary>
	static int Printed(string part) { return Host.printed.Count(l => l.Contains(part)); }

	static string State() { return Main.guiManager.stateCurrent.id; }

	// Starts the program as the example does, with what the test sets before its first frame.
	static string StartWith(System.Action before)
	{
		// Game.Reset hands back the data that the program starts from; it is returned so that a
		// test can restart with the same data.
		string data = Game.Reset();
		HostPlayer.Start(data);
		// Runs after the player starts but before the first Host.Run, so a paid product or a
		// cancelled sign-in is already set when the first frame connects to the services.
		before();
		Host.Run(1);
		return data;
	}

	// Game over after a run of the given score, as the game would hand over to it.
	static void GameOver(int score)
	{
		Statistics.scoreCurrent = score;
		// The total is added to, not set, as a finished run would do.
		Statistics.scoreTotal += score;
		Main.guiManager.Goto("end");
		Host.Run(0.5f);
	}

	[Fact]
	public void RemoveAdsPaidRemovesAdsAndHidesItsButton()
	{
		Game.Start();
		GoogleIAB.SetPaid("iap_remove_ads");
		Game.Do("click ui_icon_removeAds");
		Assert.Equal("home", State());
		Assert.True(Config.removeAdsPurchased);
		// Exactly one destroy line, so the banner is removed once.
		Assert.Equal(1, Printed("AdMob banner destroyed"));
		Assert.DoesNotContain("ui_icon_removeAds", Game.Screen());
		Game.NoExceptions();
	}

	[Fact]
	public void RemoveAdsUnpaidShowsPurchaseFailed()
	{
		Game.Start();
		Game.Do("click ui_icon_removeAds");
		Assert.Equal(1, Printed("alert \"Purchase Failed\""));
		Assert.False(Config.removeAdsPurchased);
		Assert.Contains("ui_icon_removeAds", Game.Screen());
	}

	[Fact]
	public void MessageButtonPressReachesItsCallback()
	{
		Game.Reset();
		int pressed = 0;
		CALVAVEX_Messages.ShowMessage("Title", "Body", "OK", () => pressed++);
		Assert.Equal(1, Printed("alert \"Title\": Body [OK]"));
		Host.Run(0.2f);
		Assert.Equal(1, pressed);
	}

	[Fact]
	public void RestoreWithRemoveAdsOwnedRemovesAdsFromSettings()
	{
		Game.Start();
		Game.Do("click ui_icon_options");
		// With nothing paid, a restore leaves ads on and keeps its button.
		Game.Do("click ui_icon_restorePurchases");
		Assert.False(Config.removeAdsPurchased);
		Assert.Contains("ui_icon_restorePurchases", Game.Screen());
		GoogleIAB.SetPaid("iap_remove_ads");
		Game.Do("click ui_icon_restorePurchases");
		Assert.Equal("settings", State());
		Assert.True(Config.removeAdsPurchased);
		Assert.Equal(1, Printed("AdMob banner destroyed"));
		Assert.Equal(1, Game.Logged("Track: restore_noAds"));
		Assert.DoesNotContain("ui_icon_restorePurchases", Game.Screen());
	}

	[Fact]
	public void RemoveAdsOwnedWhenTheStoreConnectsRemovesAdsAtStart()
	{
		StartWith(() => GoogleIAB.SetPaid("iap_remove_ads"));
		Assert.Equal("home", State());
		Assert.True(Config.removeAdsPurchased);
		Assert.DoesNotContain("ui_icon_removeAds", Game.Screen());
		// Created and destroyed counts match, so every banner made at start is gone once the owned
		// purchase is seen.
		Assert.Equal(Printed("AdMob banner created"), Printed("AdMob banner destroyed"));
	}

	[Fact]
	public void ShareOnGameOverSharesTheScoreTextAndTheCapturedImage()
	{
		Game.Start();
		GameOver(7);
		Game.Do("click ui_icon_share");
		string sheet = Host.printed.Last(l => l.StartsWith("share sheet"));
		Assert.Contains("I scored 7 in", sheet);
		// With no captured image, the share sheet carries only the score text.
		Assert.DoesNotContain("[image", sheet);
		Main.instance.capturedImage = new Texture2D(4, 4);
		Game.Do("click ui_icon_share");
		string image = Path.Combine(Application.persistentDataPath, "Screenshot.png");
		sheet = Host.printed.Last(l => l.StartsWith("share sheet"));
		Assert.Contains("I scored 7 in", sheet);
		// With a captured image, the sheet ends with the path of the PNG written under
		// persistentDataPath.
		Assert.EndsWith(" [image " + image + "]", sheet);
		Assert.True(File.Exists(image));
		// Both shares are tracked, with and without the image.
		Assert.Equal(2, Game.Logged("Track: action_share"));
	}

	[Fact]
	public void SaveToGalleryWritesTheFile()
	{
		Game.Reset();
		string saved = Path.Combine(Application.persistentDataPath, "Gallery", "Screenshot.png");
		// A null texture writes no file.
		CALVAVEX_Sharing.SaveToPhotoGallery(null);
		Assert.False(File.Exists(saved));
		CALVAVEX_Sharing.SaveToPhotoGallery(new Texture2D(4, 4));
		Assert.True(File.Exists(saved));
		Game.NoExceptions();
	}

	[Fact]
	public void PurchasesRefuseCallsWhileNotConnectedAndProductsNotGivenToInit()
	{
		Game.Reset();
		bool? connected = null, bought = null, restored = null, consumed = null;
		// The product list holds "a" twice.
		CALVAVEX_IAP.Init("key", new[] { "a", "b", "a" }, ok => connected = ok);
		CALVAVEX_IAP.PurchaseProduct("a", ok => bought = ok);
		CALVAVEX_IAP.RestorePurchases(ok => restored = ok);
		CALVAVEX_IAP.ConsumeProduct("a", ok => consumed = ok);
		// Before the store connects, purchase, restore and consume answer false at once, while the
		// Init callback waits for the host to run.
		Assert.Equal(new bool?[] { null, false, false, false }, new[] { connected, bought, restored, consumed });
		Host.Run(0.2f);
		Assert.True(connected);
		GoogleIAB.SetPaid("a");
		GoogleIAB.SetPaid("other");
		// "other" is paid at the store but was not given to Init, so buying it fails and it is not
		// recorded as purchased.
		CALVAVEX_IAP.PurchaseProduct("other", ok => bought = ok);
		Host.Run(0.2f);
		Assert.False(bought);
		Assert.False(CALVAVEX_IAP.IsProductPurchased("other"));
		CALVAVEX_IAP.PurchaseProduct("a", ok => bought = ok);
		Host.Run(0.2f);
		Assert.True(bought);
		Assert.True(CALVAVEX_IAP.IsProductPurchased("a"));
		// "b" was given to Init but never paid.
		Assert.False(CALVAVEX_IAP.IsProductPurchased("b"));
		CALVAVEX_IAP.ConsumeProduct("a", ok => consumed = ok);
		Host.Run(0.2f);
		Assert.True(consumed);
		Game.NoExceptions();
	}

	[Fact]
	public void SignInAtStartFallsBackFromSilentToExplicitAndLogoutTurnsItOff()
	{
		string data = Game.Start();
		// At start, a failed silent login is followed by one explicit sign-in screen, and
		// GPG_AutoSignin is stored as 1; -1 would mean it is unset.
		Assert.Equal(1, Game.Logged("Silent Login Failed"));
		Assert.Equal(1, Printed("Play Games sign-in screen"));
		Assert.True(CALVAVEX_ScoresAndAchievements.IsConnected());
		Assert.Equal(1, PlayerPrefs.GetInt("GPG_AutoSignin", -1));
		CALVAVEX_ScoresAndAchievements.Logout();
		Host.Run(0.2f);
		Assert.False(CALVAVEX_ScoresAndAchievements.IsConnected());
		Assert.Equal(0, PlayerPrefs.GetInt("GPG_AutoSignin", -1));
		// Restarts from the same data; because logout stored 0, no sign-in screen is shown this
		// time.
		Game.Start(data);
		Assert.Equal(0, Printed("Play Games sign-in screen"));
		Assert.False(CALVAVEX_ScoresAndAchievements.IsConnected());
	}

	[Fact]
	public void ControllerOpensGameServicesWhoseButtonsShowAchievementsAndLeaderboards()
	{
		Game.Start();
		Game.Do("click ui_icon_controller");
		Assert.Equal("gameCenter", State());
		Game.Do("click ui_icon_achievements");
		Assert.Equal(1, Printed("Play Games achievements: Three one-point runs (score1threeTimes) revealed"));
		Game.Do("click ui_icon_leaderboards");
		Assert.Equal(1, Printed("Play Games leaderboards: Best score (leaderboard_best)"));
		Game.Do("back");
		Assert.Equal("home", State());
		Game.NoExceptions();
	}

	[Fact]
	public void ControllerSignsInFirstAndACancelStaysAndTurnsAutomaticSignInOff()
	{
		StartWith(() => PlayGameServices.cancelSignIn = true);
		Game.Do("click ui_icon_controller");
		// The first screen came at start and the second from the controller; the cancel keeps home
		// and turns automatic sign-in off.
		Assert.Equal(2, Printed("Play Games sign-in screen"));
		Assert.Equal("home", State());
		Assert.Equal(0, PlayerPrefs.GetInt("GPG_AutoSignin", -1));
		PlayGameServices.cancelSignIn = false;
		Game.Do("click ui_icon_controller");
		// This sign-in succeeds, so the controller goes on to the game services state and turns
		// automatic sign-in back on.
		Assert.Equal(3, Printed("Play Games sign-in screen"));
		Assert.Equal("gameCenter", State());
		Assert.Equal(1, PlayerPrefs.GetInt("GPG_AutoSignin", -1));
	}

	[Fact]
	public void UnlockIsSentOnceAndNotForAnUnknownId()
	{
		Game.Start();
		CALVAVEX_ScoresAndAchievements.UnlockAchievement("score1threeTimes");
		Assert.True(PlayGameServices.IsUnlocked("score1threeTimes"));
		Assert.Equal(1, Printed("achievement unlocked (score1threeTimes)"));
		// Signed out, any call that reaches the service shows.
		CALVAVEX_ScoresAndAchievements.Logout();
		Host.Run(0.2f);
		// These are an id that is already unlocked and an id the game does not know.
		CALVAVEX_ScoresAndAchievements.UnlockAchievement("score1threeTimes");
		CALVAVEX_ScoresAndAchievements.UnlockAchievement("unknown");
		Assert.Equal(0, Printed("sign-in needed"));
		Game.NoExceptions();
	}

	[Fact]
	public void SubmitScoreKeepsOnlyABetterScore()
	{
		Game.Start();
		CALVAVEX_ScoresAndAchievements.SubmitScore("leaderboard_best", 12);
		Assert.Equal(12, PlayGameServices.BestScore("leaderboard_best"));
		// Signed out, any score that reaches the service shows.
		CALVAVEX_ScoresAndAchievements.Logout();
		Host.Run(0.2f);
		// Scores of 12 (equal), 5 (lower) and an unknown id print nothing, so none of them reach
		// the service.
		CALVAVEX_ScoresAndAchievements.SubmitScore("leaderboard_best", 12);
		CALVAVEX_ScoresAndAchievements.SubmitScore("leaderboard_best", 5);
		CALVAVEX_ScoresAndAchievements.SubmitScore("unknown", 99);
		Assert.Equal(0, Printed("sign-in needed"));
		// 13 beats the kept 12, so it reaches the service and prints its sign-in notice once.
		CALVAVEX_ScoresAndAchievements.SubmitScore("leaderboard_best", 13);
		Assert.Equal(1, Printed("sign-in needed for submitScore"));
		// With false, a lower score counts as better: 30 then 20 are kept, while a repeat 20 and a
		// worse 25 are refused.
		LeaderboardData fastest = new LeaderboardData("time", false);
		Assert.True(fastest.SetScore(30) && fastest.SetScore(20));
		Assert.False(fastest.SetScore(20) || fastest.SetScore(25));
		Game.NoExceptions();
	}
}
