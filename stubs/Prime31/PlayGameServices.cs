// Stand-in for Prime31's Play Game Services plugin: sign-in, achievements and leaderboards of a
// pretend Google Play account, kept while the program runs. Its screens are printed; its answers
// come through GPGManager's events on the next frame, as from the service.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public enum GPGLeaderboardTimeScope { Today, Week, AllTime }

	public class GPGAchievementMetadata
	{
		public string achievementId;
		public string name;
		// 0 unlocked, 1 revealed, 2 hidden.
		public int state;
	}

	public class GPGLeaderboardMetadata
	{
		public string leaderboardId;
		public string title;
		// 1: a larger score is better; otherwise a smaller one.
		public int order;
	}

	public class GPGScore
	{
		public string leaderboardId;
		public long value;
	}

	public static class PlayGameServices
	{
		// Set by a test: an explicit sign-in then fails with "Canceled".
		public static bool cancelSignIn;

		/// <summary>
		/// Every sign-in reports this one id, unlike the service, which gives each account its own
		/// player id.
		/// </summary>
		const string playerId = "player1";
		static readonly string[] stateNames = { "unlocked", "revealed", "hidden" };

		// The game's data on the service, with each achievement's starting state.
		static readonly GPGAchievementMetadata[] achievementData =
		{
			new GPGAchievementMetadata { achievementId = "score1threeTimes", name = "Three one-point runs", state = 1 },
		};
		static readonly GPGLeaderboardMetadata[] leaderboardData =
		{
			new GPGLeaderboardMetadata { leaderboardId = "leaderboard_best", title = "Best score", order = 1 },
		};

		static bool signedIn;
		static bool signedInBefore;
		static Dictionary<string, int> states = new Dictionary<string, int>();
		static Dictionary<string, long> scores = new Dictionary<string, long>();

		static PlayGameServices()
		{
			Reset();
			Host.resetters.Add(Reset);
		}

		static void Reset()
		{
			cancelSignIn = false;
			signedIn = false;
			signedInBefore = false;
			states.Clear();
			foreach (GPGAchievementMetadata a in achievementData) states[a.achievementId] = a.state;
			scores.Clear();
		}

		// Prints the sign-in screen; the player signs in unless cancelSignIn is set.
		public static void authenticate()
		{
			Host.Print("Play Games sign-in screen");
			Host.Post(() =>
			{
				if (cancelSignIn) GPGManager.RaiseAuthenticationFailed("Canceled");
				else SignIn();
			});
		}

		// Succeeds only for a player who has signed in before during this run.
		public static void attemptSilentAuthentication()
		{
			Host.Post(() =>
			{
				if (signedInBefore) SignIn();
				else GPGManager.RaiseAuthenticationFailed("Sign in required");
			});
		}

		static void SignIn()
		{
			signedIn = true;
			signedInBefore = true;
			GPGManager.RaiseAuthenticationSucceeded(playerId);
			GPGManager.RaiseReloadDataForKeySucceeded("AchievementMetadata");
			GPGManager.RaiseReloadDataForKeySucceeded("LeaderboardMetadata");
		}

		public static bool isSignedIn() { return signedIn; }

		public static void signOut()
		{
			if (!SignedIn("signOut")) return;
			signedIn = false;
			Host.Post(GPGManager.RaiseUserSignedOut);
		}

		public static void showAchievements()
		{
			if (!SignedIn("showAchievements")) return;
			List<string> lines = new List<string>();
			foreach (GPGAchievementMetadata a in getAllAchievementMetadata())
				lines.Add(a.name + " (" + a.achievementId + ") " + stateNames[a.state]);
			Host.Print("Play Games achievements: " + string.Join("; ", lines));
		}

		// The total is one step, so any positive increment unlocks.
		public static void incrementAchievement(string achievementId, int numSteps)
		{
			if (SignedIn("incrementAchievement") && numSteps > 0) Unlock(achievementId, true);
		}

		public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
		{
			if (SignedIn("unlockAchievement")) Unlock(achievementId, showsCompletionNotification);
		}

		static void Unlock(string id, bool notify)
		{
			int state;
			if (id == null || !states.TryGetValue(id, out state) || state == 0) return;
			states[id] = 0;
			if (notify) Host.Print("Play Games achievement unlocked (" + id + ")");
		}

		public static void revealAchievement(string achievementId)
		{
			int state;
			if (!SignedIn("revealAchievement") || achievementId == null) return;
			if (states.TryGetValue(achievementId, out state) && state == 2) states[achievementId] = 1;
		}

		public static void showLeaderboards()
		{
			if (!SignedIn("showLeaderboards")) return;
			List<string> lines = new List<string>();
			foreach (GPGLeaderboardMetadata board in leaderboardData) lines.Add(Describe(board));
			Host.Print("Play Games leaderboards: " + string.Join("; ", lines));
		}

		public static void showLeaderboard(string leaderboardId)
		{
			if (!SignedIn("showLeaderboard")) return;
			GPGLeaderboardMetadata board = Find(leaderboardId);
			if (board != null) Host.Print("Play Games leaderboard: " + Describe(board));
		}

		// Kept only when better than the kept score, by the board's order.
		public static void submitScore(string leaderboardId, long score, string scoreTag)
		{
			if (!SignedIn("submitScore")) return;
			GPGLeaderboardMetadata board = Find(leaderboardId);
			long kept;
			if (board == null) return;
			if (!scores.TryGetValue(leaderboardId, out kept) || (board.order == 1 ? score > kept : score < kept))
				scores[leaderboardId] = score;
		}

		public static List<GPGAchievementMetadata> getAllAchievementMetadata()
		{
			List<GPGAchievementMetadata> list = new List<GPGAchievementMetadata>();
			if (!SignedIn("getAllAchievementMetadata")) return list;
			foreach (GPGAchievementMetadata a in achievementData)
				list.Add(new GPGAchievementMetadata { achievementId = a.achievementId, name = a.name, state = states[a.achievementId] });
			return list;
		}

		public static List<GPGLeaderboardMetadata> getAllLeaderboardMetadata()
		{
			List<GPGLeaderboardMetadata> list = new List<GPGLeaderboardMetadata>();
			if (!SignedIn("getAllLeaderboardMetadata")) return list;
			foreach (GPGLeaderboardMetadata board in leaderboardData)
				list.Add(new GPGLeaderboardMetadata { leaderboardId = board.leaderboardId, title = board.title, order = board.order });
			return list;
		}

		// Scores are kept for the run only, so every time scope answers the same.
		public static void loadCurrentPlayerLeaderboardScore(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool socialOnly)
		{
			// socialOnly is ignored as well, since only this one player's score is kept.
			if (!SignedIn("loadCurrentPlayerLeaderboardScore")) return;
			long? best = BestScore(leaderboardId);
			Host.Post(() =>
			{
				if (best.HasValue) GPGManager.RaiseLoadCurrentPlayerLeaderboardScoreSucceeded(new GPGScore { leaderboardId = leaderboardId, value = best.Value });
				else GPGManager.RaiseLoadCurrentPlayerLeaderboardScoreFailed(leaderboardId, "No score");
			});
		}

		// For tests: what the service keeps.
		public static bool IsUnlocked(string id) { int state; return id != null && states.TryGetValue(id, out state) && state == 0; }
		public static long? BestScore(string id) { long score; return id != null && scores.TryGetValue(id, out score) ? score : (long?)null; }

		static bool SignedIn(string call)
		{
			if (!signedIn) Host.Print("Play Games: sign-in needed for " + call);
			return signedIn;
		}

		static GPGLeaderboardMetadata Find(string id)
		{
			return Array.Find(leaderboardData, board => board.leaderboardId == id);
		}

		static string Describe(GPGLeaderboardMetadata board)
		{
			long? best = BestScore(board.leaderboardId);
			return board.title + " (" + board.leaderboardId + ") " + (best.HasValue ? best.Value.ToString() : "no score");
		}
	}

	public static class GPGManager
	{
		public static event Action<string> authenticationSucceededEvent;
		public static event Action<string> authenticationFailedEvent;
		public static event Action userSignedOutEvent;
		public static event Action<string> reloadDataForKeySucceededEvent;
		public static event Action<string> reloadDataForKeyFailedEvent;
		public static event Action<GPGScore> loadCurrentPlayerLeaderboardScoreSucceededEvent;
		public static event Action<string, string> loadCurrentPlayerLeaderboardScoreFailedEvent;

		static GPGManager()
		{
			Host.resetters.Add(() =>
			{
				authenticationSucceededEvent = null;
				authenticationFailedEvent = null;
				userSignedOutEvent = null;
				reloadDataForKeySucceededEvent = null;
				reloadDataForKeyFailedEvent = null;
				loadCurrentPlayerLeaderboardScoreSucceededEvent = null;
				loadCurrentPlayerLeaderboardScoreFailedEvent = null;
			});
		}

		internal static void RaiseAuthenticationSucceeded(string playerId)
		{
			if (authenticationSucceededEvent != null) authenticationSucceededEvent(playerId);
		}

		internal static void RaiseAuthenticationFailed(string error)
		{
			if (authenticationFailedEvent != null) authenticationFailedEvent(error);
		}

		internal static void RaiseUserSignedOut()
		{
			if (userSignedOutEvent != null) userSignedOutEvent();
		}

		internal static void RaiseReloadDataForKeySucceeded(string key)
		{
			if (reloadDataForKeySucceededEvent != null) reloadDataForKeySucceededEvent(key);
		}

		internal static void RaiseLoadCurrentPlayerLeaderboardScoreSucceeded(GPGScore score)
		{
			if (loadCurrentPlayerLeaderboardScoreSucceededEvent != null) loadCurrentPlayerLeaderboardScoreSucceededEvent(score);
		}

		internal static void RaiseLoadCurrentPlayerLeaderboardScoreFailed(string leaderboardId, string error)
		{
			if (loadCurrentPlayerLeaderboardScoreFailedEvent != null) loadCurrentPlayerLeaderboardScoreFailedEvent(leaderboardId, error);
		}
	}
}
