using UnityEngine;
using DBTypes;

/// <summary>
/// The game's settings: the theme colours of the selected colour row, the menu layout and whether
/// ads are shown.
/// </summary>
public static class Config
{
	public static bool isDebug = false;
	public static float backgroundAlpha = 0.9f;
	public static float ui_pos_bottom = -400;
	// The banner's height in GUI units: a 320 x 50 banner across the 720 wide screen.
	public static int adHeight = 112;

	private static Colors colors { get { return DB.colors[PlayerPrefs.GetInt("colorSelected", 0)]; } }

	public static Color color_fonts { get { return colors.fonts; } }
	public static Color color_buttons { get { return colors.buttons; } }
	public static Color color_icons { get { return colors.icons; } }
	public static Color color_points { get { return colors.points; } }
	public static Color color_background { get { return colors.bkg; } }

	public static bool removeAdsPurchased {
		get { return PlayerPrefs.GetInt("removeAdsPurchased", 0) == 1; }
		set { PlayerPrefs.SetInt("removeAdsPurchased", value ? 1 : 0); }
	}

	public static bool showAds { get { return !removeAdsPurchased; } }
}
