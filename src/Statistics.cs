using UnityEngine;
using DBTypes;

/// <summary>
/// The figures of the current run, and the totals and what is owned, kept in the player prefs.
/// </summary>
public static class Statistics
{
	public static int scoreCurrent = 0;
	public static int pickupsCurrent = 0;

	public static int deaths { get { return PlayerPrefs.GetInt("deaths", 0); } set { PlayerPrefs.SetInt("deaths", value); } }
	public static int scoreBest { get { return PlayerPrefs.GetInt("scoreBest", 0); } set { PlayerPrefs.SetInt("scoreBest", value); } }
	public static int scoreTotal { get { return PlayerPrefs.GetInt("scoreTotal", 0); } set { PlayerPrefs.SetInt("scoreTotal", value); } }
	public static int pickupsTotal { get { return PlayerPrefs.GetInt("pickupsTotal", 0); } set { PlayerPrefs.SetInt("pickupsTotal", value); } }
	// The index in DB.prices of the next colour or character to buy.
	public static int priceIdx { get { return PlayerPrefs.GetInt("priceIdx", 0); } set { PlayerPrefs.SetInt("priceIdx", value); } }

	public static bool IsAllColorsAquired() {
		foreach (Colors row in DB.colors) {
			if (PlayerPrefs.GetInt("owned_color_" + row.id, 0) == 0) return false;
		}
		return true;
	}

	public static bool IsAllCharactersAquired() {
		foreach (Characters row in DB.characters) {
			if (PlayerPrefs.GetInt("owned_character_" + row.id, 0) == 0) return false;
		}
		return true;
	}
}
