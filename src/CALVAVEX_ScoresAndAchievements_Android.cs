using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Android backend over Prime31 Play Game Services. Login is reported complete only after both
/// achievement and leaderboard metadata have loaded.
/// </summary>
public class CALVAVEX_ScoresAndAchievements_Android : CALVAVEX_ScoresAndAchievements
{	
	/// <summary>
	/// Both branches of L_Initialise set this, so the fail handler treats any failure while it is
	/// set as a failed silent attempt.
	/// </summary>
	private bool attemptingSilentSignin = false;

	private bool achievementsLoaded = false;
	private bool leaderboardsLoaded = false;
	
	protected override void L_Initialise(bool forceLogin) // GPGManager; google play game-services manager. Handles our interaction with google play. As far as I can tell this can't be instantiated, we can just call functions
	{
		if (CALVAVEXWrappersCore.LogLevel >= LogLevel.All)	{	Debug.Log("CALVAVEX Achievements: Initialisation - Polling Play services");	}
		
		// GPG_AutoSignin defaults to 1, so the first run tries to sign in. Logout, the signed-out
		// event and a cancel set it to 0; forceLogin ignores it.
		if (!forceLogin && PlayerPrefs.GetInt("GPG_AutoSignin", 1) == 0)
		{
			if (CALVAVEXWrappersCore.LogLevel >= LogLevel.All)	{	Debug.Log("CALVAVEX Achievements: Aborting authentication - Player doesn't want to be automatically logged in to GPGS (Player can still attempt to manually login)");	}
			return;
		}
		
		// If overt signing in, use overt login
		// If silent signing in, use silent login
		if (forceLogin || attemptingSilentSignin)
		{
			// A later call without forceLogin also lands here, because the first call already left
			// the flag set.
			attemptingSilentSignin = true;
			Prime31.PlayGameServices.authenticate();
		}
		else
		{
			attemptingSilentSignin = true;
			Prime31.PlayGameServices.attemptSilentAuthentication();
		}
	}

	
	protected override void L_SetUpCallbacks()
	{
		//	SUCCESS
		Prime31.GPGManager.authenticationSucceededEvent	+= GameServicesAuthenticationSuccess;
		Prime31.GPGManager.userSignedOutEvent			+= GameServicesLogout;
		Prime31.GPGManager.reloadDataForKeySucceededEvent += ReloadDataSuccess;
		Prime31.GPGManager.loadCurrentPlayerLeaderboardScoreSucceededEvent += LeaderboardScoreLoaded; 
        
        
		//	FAIL
		Prime31.GPGManager.authenticationFailedEvent	+= GameServicesAuthenticationFail;
		Prime31.GPGManager.reloadDataForKeyFailedEvent	+= ReloadDataFail;
		Prime31.GPGManager.loadCurrentPlayerLeaderboardScoreFailedEvent	+= LeaderboardScoreFailedToLoad;
	}
	
	
	
	protected override bool L_IsConnected()
	{
		return Prime31.PlayGameServices.isSignedIn();
	}
	
	protected override void L_Logout()
	{
		Prime31.PlayGameServices.signOut();
		PlayerPrefs.SetInt("GPG_AutoSignin", 0);
	}
	
	
	//	ACHIEVEMENTS
	protected override void L_ShowAchievements()
    {
		Prime31.PlayGameServices.showAchievements();
	}
	
	
	protected override void L_UnlockAchievement(AchievementData achievement)
	{
		// Incrementing by int.MaxValue pushes an incremental achievement past any step count. Both
		// calls are sent whatever the achievement's type.
		Prime31.PlayGameServices.incrementAchievement(achievement.ID, int.MaxValue);
		Prime31.PlayGameServices.unlockAchievement(achievement.ID, true);
	}
	
	
	protected override void L_RevealAchievement(AchievementData achievement)
	{
		Prime31.PlayGameServices.revealAchievement(achievement.ID);
	}
	
	
	//	LEADERBOARDS
	protected override void L_ShowAllLeaderboards()
	{
		Prime31.PlayGameServices.showLeaderboards();
	}
	
	protected override void L_ShowLeaderboard(string leaderboard, LeaderboardScope scope)
	{
		// The scope argument is not used; the board opens in its default view.
		Prime31.PlayGameServices.showLeaderboard(leaderboard);
	}
	
	protected override void L_SubmitScore(string leaderboard, int newScore)
	{
		Prime31.PlayGameServices.submitScore(leaderboard, newScore, string.Empty);
	}
	
	
    private void GameServicesAuthenticationSuccess (string userID)
	{
		if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Errors){	Debug.Log("CALVAVEX Achievements: Authentication Success - Loaded achievements and leaderboards");	}
		// A successful login turns automatic sign-in back on for later launches.
		PlayerPrefs.SetInt("GPG_AutoSignin", 1);
    }
	
	private void GameServicesAuthenticationFail (string error)
	{
		// If we were want a silent login, but failed, try and overt login
		if (attemptingSilentSignin == true)
		{
			// This is an exact string match. A cancel leaves the flag set and turns off automatic
			// sign-in.
			if (error == "Canceled")
			{
				if (CALVAVEXWrappersCore.LogLevel >= LogLevel.All){	Debug.Log("CALVAVEX Achievements: GPG Silent Login Failed - User cancelled. Will not attempt overt login\nError: " + error);	}
			
				// If they don't want to login overtly, don't automatically log in in future
				PlayerPrefs.SetInt("GPG_AutoSignin", 0);
				
				// Inform user that connection failed
				C_ConnectionFailed(error);
			}
			else
			{
				// The flag is cleared before the overt attempt, so if that attempt fails it
				// reaches the else branch instead of retrying.
				attemptingSilentSignin = false;
				if (CALVAVEXWrappersCore.LogLevel >= LogLevel.All)	{	Debug.Log("CALVAVEX Achievements: GPG Silent Login Failed - Attempting to sign in with interface\nError: " + error);	}
				
				// We should avoid being in a situation where we constantly fail signing in automatically
				Prime31.PlayGameServices.authenticate();
			}
		}
		else
		{
			// We almost never get to this statement because we either succeed in login (This function will never be called) or User cancels (and we inform user of such)
			if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Errors){	Debug.Log("CALVAVEX Achievements: GPG Overt Login Failed - Aborting login\nError: " + error);	}
			C_ConnectionFailed(error);
		}
    }

    private void GameServicesLogout()
	{
		if (CALVAVEXWrappersCore.LogLevel >= LogLevel.All)	{	Debug.Log("CALVAVEX Achievements: GPG signedout");	}
       
		// The player would like to be manually logged out in the future
		PlayerPrefs.SetInt("GPG_AutoSignin", 0);
		
		// The next sign-in, perhaps as another player, loads the metadata again over the old data
		achievementsLoaded = false;
		leaderboardsLoaded = false;
		
		// Inform the game we have become logged out
		C_LoggedOut();
    }
	
	
	/// <summary>
	/// Dispatch goes by substring of the key. A key with neither word only rechecks whether both
	/// loads are done.
	/// </summary>
	private void ReloadDataSuccess(string dataString)
	{
		if (CALVAVEXWrappersCore.LogLevel >= LogLevel.All)	{	Debug.Log("CALVAVEX Achievements: PGP Data Load Successful - " + dataString);	}
		// This function is called for both Achievements and Leaderboards. We should differenciate which data was just initialised
		if (dataString.Contains("Achievement"))
		{
			GetAchievementData();
		}
		else if (dataString.Contains("Leaderboard"))
		{
			GetLeaderboardData();
		}
		
		// If both achievements and leaderboards are loaded in, login is complete
		if (achievementsLoaded && leaderboardsLoaded)
		{
			// Once both flags are set, this runs on every later reload success, not just the
			// first.
			C_ConnectionSuccessful();
		}
	}
	
	
	private void ReloadDataFail(string dataString)
	{
		if (CALVAVEXWrappersCore.LogLevel >= LogLevel.All)	{	Debug.Log("CALVAVEX Achievements: PGP Data Load Failed - " + dataString);	}
			
		// This function is called for both Achievements and Leaderboards. We should differenciate which data was just initialised
		if (dataString.Contains("Achievement"))
		{
			GetAchievementData();
		}
		else if (dataString.Contains("Leaderboard"))
		{
			GetLeaderboardData();
		}
		
		// If both achievements and leaderboards are loaded in, login is complete (I'm not sure we're able to get here if load operations complete with failure
		if (achievementsLoaded && leaderboardsLoaded)
		{
			// The failure handler still loads metadata. If this reload completes the pair, the
			// player is signed in with the data loaded, so success is reported.
			C_ConnectionSuccessful();
		}
	}
	
	
	
	private void GetAchievementData()
	{
		// Achievements are initialised in both success and failure states (We know this because both functions almost do the same thing, the same applies for leaderboards)
		// This is a bit counter-intuitive, but because we can't prevent initialisation we will just exit the function so achievements aren't doubled-up
		if (achievementsLoaded == true)	{	return;	}
		// The flag is set before reading, so repeat callbacks skip. The signed-out handler resets
		// it, so a later sign-in reloads metadata.
		achievementsLoaded = true;
		
		// Layout is based on GPGManager.authenticationSucceededEvent in Prime31 demo code
		List<Prime31.GPGAchievementMetadata> allAchievements = Prime31.PlayGameServices.getAllAchievementMetadata();
		if (CALVAVEXWrappersCore.LogLevel >= LogLevel.All)	{	Debug.Log("CALVAVEX Achievements: PGP Achievements Loaded - " + allAchievements.Count + " achievements found");	}
		
		for (int i = 0; i < allAchievements.Count; i++)
		{
			// When we initialise these achievements, maximum steps are assumed to be 0 which means hidden achievements will automatically set
			// themselves to UNLOCKED when we pass maximum steps of 0. Hacky fix we log here is to see what default state we get from the AchievementMetadata
			// 0 is unlocked, for whatever reason
			achievements[allAchievements[i].achievementId] = new AchievementData(allAchievements[i].achievementId, allAchievements[i].state == 0, allAchievements[i].state == 2);
			if (CALVAVEXWrappersCore.LogLevel >= LogLevel.All)	{	Debug.Log("CALVAVEX Achievements: PGP Login - Achievement Initialised " + allAchievements[i].name + ", unlocked? " + (allAchievements[i].state == 0));	}
		}
	}
	
	private void GetLeaderboardData()
	{
		// Achievements are initialised in both success and failure states (We know this because both functions almost do the same thing, the same applies for leaderboards)
		// This is a bit counter-intuitive, but because we can't prevent initialisation we will just exit the function so achievements aren't doubled-up
		if (leaderboardsLoaded == true)	{	return;	}
		leaderboardsLoaded = true;
		
		
		// Layout is based on GPGManager.authenticationSucceededEvent in Prime31 demo code
		List<Prime31.GPGLeaderboardMetadata> allLeaderboards = Prime31.PlayGameServices.getAllLeaderboardMetadata();
		if (CALVAVEXWrappersCore.LogLevel >= LogLevel.All)	{	Debug.Log("CALVAVEX Achievements: PGP Leaderboards Loaded - " + allLeaderboards.Count + " leaderboards found");	}
		
		for (int i = 0; i < allLeaderboards.Count; i++)
		{
			leaderboards[allLeaderboards[i].leaderboardId] = new LeaderboardData(allLeaderboards[i].leaderboardId, allLeaderboards[i].order == 1);
			if (CALVAVEXWrappersCore.LogLevel >= LogLevel.All)	{	Debug.Log("CALVAVEX Achievements: PGP Login - Leaderboards Initialised " + allLeaderboards[i].title);	}
			
			// One score request is made per board. Each reply arrives through
			// LeaderboardScoreLoaded or LeaderboardScoreFailedToLoad.
			Prime31.PlayGameServices.loadCurrentPlayerLeaderboardScore(allLeaderboards[i].leaderboardId, Prime31.GPGLeaderboardTimeScope.AllTime, false);
		}
	}
	
	
	private void LeaderboardScoreLoaded(Prime31.GPGScore leaderboardData)
	{
		if (CALVAVEXWrappersCore.LogLevel >= LogLevel.All)	{	Debug.Log("CALVAVEX Achievements: GPG Leaderboards - Got data for " + leaderboardData.leaderboardId + ". Score: " + leaderboardData.value);	}
		// The indexer throws if the ID was not registered by GetLeaderboardData. The long score is
		// narrowed to int.
		CALVAVEX_ScoresAndAchievements.leaderboards[leaderboardData.leaderboardId].SetScore((int)leaderboardData.value);
	}
	
	
	private void LeaderboardScoreFailedToLoad(string leaderboard, string error)
	{
		if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Errors)	{		Debug.Log("CALVAVEX Achievements: GPG Leaderboards - Failed to get data for " + leaderboard + "\nError: " + error);	}
	}
}
