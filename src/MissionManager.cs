using UnityEngine;

/// <summary>
/// The player's place in the mission list, kept in the player prefs. After the last mission the
/// last one stays current.
/// </summary>
public static class MissionManager
{
	private static int index { get { return Mathf.Clamp(PlayerPrefs.GetInt("missionIdx", 0), 0, DB.missions.Length - 1); } }

	public static Mission current { get { return DB.missions[index]; } }

	public static void MissionComplete() {
		PlayerPrefs.SetInt("missionIdx", Mathf.Min(index + 1, DB.missions.Length - 1));
	}
}
