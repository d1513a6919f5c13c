using UnityEngine;

/// <summary>
/// Game services state. It shows the achievements or the leaderboards, and goes back to the
/// screen it came from.
/// </summary>
public class GuiStateGameCenter : GuiStateBase
{
	// Set by the screen that opens this one.
	public static bool fromHomeScreen = true;

	private GameObject btnBack;
	private GameObject btnAchievements;
	private GameObject btnLeaderboards;

	public GuiStateGameCenter( string id, UIAtlas atlas, UIFont uiFontAlphabetical, UIFont uiFontNumeric ) : base( id, atlas, uiFontAlphabetical, uiFontNumeric ) { }

	public override void Init()
	{
		base.Init();

		SetBackButtonFunctionallity( OnClickBack );

		btnBack = AddCircleButton( "ui_buttonSmall", "ui_icon_back", OnClickBack, false );
		btnAchievements = AddCircleButton( "ui_buttonLarge", "ui_icon_achievements", OnClickAchievements );
		btnLeaderboards = AddCircleButton( "ui_buttonLarge", "ui_icon_leaderboards", OnClickLeaderboards );
	}

	void OnClickBack( GameObject go )
	{
		Sfx.Play("sfxUiBack");
		Goto( fromHomeScreen ? "home" : "end", false );
	}

	void OnClickAchievements( GameObject go )
	{
		CALVAVEX_ScoresAndAchievements.ShowAchievements();
	}

	void OnClickLeaderboards( GameObject go )
	{
		CALVAVEX_ScoresAndAchievements.ShowAllLeaderboards();
	}

	public override void Enter()
	{
		base.Enter();

		ArrangeHorizontal( 0, btnAchievements, btnLeaderboards );
		ArrangeHorizontal( Config.ui_pos_bottom, btnBack );
	}
}
