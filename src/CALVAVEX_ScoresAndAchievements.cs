/*
 * Static front end for achievements and leaderboards: its static methods keep the local lists and
 * checks and pass work to one instance's L_ methods, whose base versions only log or do nothing.
 * Init creates that instance once, empties both dictionaries and hooks the callbacks, and every
 * call to it tries a sign-in through L_Initialise(false). Login stores a one-shot callback that
 * C_ConnectionSuccessful, C_ConnectionFailed or C_LoggedOut answer through ReportLogin. Unlock,
 * reveal and submit update the kept data before calling the service, and skip unknown ids. Init
 * must run first, since the other calls, except IsConnected, use Instance directly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Static front end for scores and achievements; the platform subclass talks to the service and
/// reports the login through the C_ methods to the login callback.
/// </summary>
public class CALVAVEX_ScoresAndAchievements : MonoBehaviour
{
	#region Private Fields
	
	/// <summary>
	/// At most one callback waits; a second Login before an answer replaces the first.
	/// </summary>
	private Action<bool> onLoginResult;
	
	#endregion
	
	#region Public Fields
	
	/// <summary>
	/// Keyed by service id; Unlock, Reveal and Submit ignore ids not found here.
	/// </summary>
	public static Dictionary<string, AchievementData> achievements = new Dictionary<string, AchievementData>();
	public static Dictionary<string, LeaderboardData> leaderboards = new Dictionary<string, LeaderboardData>();
	
	#endregion
	
	/// <summary>
	/// Null until Init.
	/// </summary>
	protected static CALVAVEX_ScoresAndAchievements Instance;
	
	#region Static Public Methods
	
	/// <summary>
	/// Sets up the callbacks and tries the silent sign-in.
	/// </summary>
	public static void Init()
	{
		// A repeated Init keeps the instance and its data and only tries the sign-in again.
		if (Instance == null)
		{
			Instance = CALVAVEXWrappersCore.CreateComponentInstance<CALVAVEX_ScoresAndAchievements_Android>();
			// A new instance loads the service's data again.
			achievements = new Dictionary<string, AchievementData>();
			leaderboards = new Dictionary<string, LeaderboardData>();
			Instance.L_SetUpCallbacks();
		}
		Instance.L_Initialise(false);
	}
	
	/// <summary>
	/// The callback hears once whether the login went through.
	/// </summary>
	public static void Login(Action<bool> loginResults = null)
	{
		// Any callback still waiting is replaced and never hears its result.
		Instance.onLoginResult = loginResults;
		// Already connected: answered at once with true, with no call to the service.
		if (IsConnected())
			Instance.C_ConnectionSuccessful();
		else
			Instance.L_Initialise(true);
	}
	
	public static void Logout()
	{
		Instance.L_Logout();
	}
	
	public static bool IsConnected()
	{
		// Safe before Init: reports false instead of reading a missing instance.
		return Instance != null && Instance.L_IsConnected();
	}
	
	public static void ShowAchievements()
	{
		Instance.L_ShowAchievements();
	}
	
	/// <summary>
	/// An unknown achievement, or one already unlocked, is not sent again.
	/// </summary>
	public static void UnlockAchievement(string id)
	{
		AchievementData achievement;
		if (!achievements.TryGetValue(id, out achievement))
		{
			if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Errors) Debug.Log("CALVAVEX Achievements: Unlock - Achievement '" + id + "' not found");
			return;
		}
		// Already unlocked locally: nothing is sent, and the repeat is logged only at level All.
		if (achievement.unlocked)
		{
			if (CALVAVEXWrappersCore.LogLevel >= LogLevel.All) Debug.Log("CALVAVEX Achievements: Unlock - Achievement '" + id + "' already unlocked");
			return;
		}
		// Marked unlocked and visible before sending, so a second call returns early.
		achievement.unlocked = true;
		achievement.hidden = false;
		Instance.L_UnlockAchievement(achievement);
	}
	
	public static void RevealAchievement(string id)
	{
		AchievementData achievement;
		// Unknown or already visible achievements are skipped without a log line.
		if (!achievements.TryGetValue(id, out achievement) || !achievement.hidden) return;
		achievement.hidden = false;
		Instance.L_RevealAchievement(achievement);
	}
	
	public static void ShowAllLeaderboards()
	{
		Instance.L_ShowAllLeaderboards();
	}
	
	public static void ShowLeaderboard(string id, LeaderboardScope scope)
	{
		Instance.L_ShowLeaderboard(id, scope);
	}
	
	/// <summary>
	/// A score goes to the service only when it beats the one kept.
	/// </summary>
	public static void SubmitScore(string id, int score)
	{
		LeaderboardData leaderboard;
		if (!leaderboards.TryGetValue(id, out leaderboard))
		{
			if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Errors) Debug.Log("CALVAVEX Leaderboards: Submit - Leaderboard '" + id + "' not found");
			return;
		}
		// With largerIsBetter and 120 kept, 100 returns false and is not sent, while 150 is kept
		// and sent; the first score is always sent.
		if (leaderboard.SetScore(score))
			Instance.L_SubmitScore(id, score);
	}
	
	#endregion
	
	#region Private Methods
	
	private void ReportLogin(bool success)
	{
		// Cleared before the call, so each callback is answered once, and a Login made inside it
		// sets a new callback that is not erased.
		Action<bool> callback = onLoginResult;
		onLoginResult = null;
		if (callback != null)
			callback(success);
	}
	
	protected void C_ConnectionSuccessful()
	{
		if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Warnings) Debug.Log("CALVAVEX Achievements: Connection Successful");
		ReportLogin(true);
	}
	
	protected void C_ConnectionFailed(string error)
	{
		if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Errors) Debug.Log("CALVAVEX Achievements: Connection Failed - " + error);
		ReportLogin(false);
	}
	
	protected void C_LoggedOut()
	{
		if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Warnings) Debug.Log("CALVAVEX Achievements: Logged Out");
		// A logout answers a waiting login with false.
		ReportLogin(false);
	}
	
	#endregion
	
	#region Level Dependant Virtual Methods
	
	/// <summary>
	/// The base version only logs; forceLogin is not used here.
	/// </summary>
	protected virtual void L_Initialise(bool forceLogin)
	{
		if (CALVAVEXWrappersCore.LogLevel > LogLevel.None) Debug.Log("CALVAVEX Achievements: Initialised - No Plugin");
	}
	
	protected virtual void L_SetUpCallbacks() {}
	
	/// <summary>
	/// The base version is never connected, so Login always goes on to L_Initialise(true).
	/// </summary>
	protected virtual bool L_IsConnected()
	{
		return false;
	}
	
	protected virtual void L_Logout() {}
	
	protected virtual void L_ShowAchievements()
	{
		if (CALVAVEXWrappersCore.LogLevel > LogLevel.Warnings) Debug.Log("CALVAVEX Achievements: Show Achievements - No Plugin");
	}
	
	protected virtual void L_UnlockAchievement(AchievementData achievement) {}
	
	protected virtual void L_RevealAchievement(AchievementData achievement) {}
	
	protected virtual void L_ShowAllLeaderboards()
	{
		if (CALVAVEXWrappersCore.LogLevel > LogLevel.Warnings) Debug.Log("CALVAVEX Leaderboards: Show Leaderboards - No Plugin");
	}
	
	protected virtual void L_ShowLeaderboard(string leaderboard, LeaderboardScope scope) {}
	
	protected virtual void L_SubmitScore(string leaderboard, int newScore) {}
	
	#endregion
}
