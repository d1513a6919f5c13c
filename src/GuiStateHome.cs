/*
 * Builds and drives the home menu. Init creates the play, settings, game-services, remove-ads and
 * customise buttons, a hidden debug hotspot in the top-left corner and a mirrored logo instance.
 * Enter lays these out again on every visit. It reads Config.removeAdsPurchased to decide whether
 * the remove-ads button appears in the bottom row, and Config.showAds to size the play button. The
 * remove-ads purchase callback sets that same flag, hides the banner and asks the GUI manager to
 * refresh the screen.
 */
using UnityEngine;
using System;

public class GuiStateHome : GuiStateBase
{
	private GameObject btnStart;
	private GameObject btnSettings;
	private GameObject btnGameCenter;
	private GameObject btnTrophies;
	private GameObject btnAds;
	private GameObject btnMore;
	private GameObject btnCustomise;

	UISprite sprCustomiseAlertBkg;
	UISprite sprCustomiseAlertFill;

	CmpLogo cmpLogo;

	public UILabel txtDebug;
	private UIButton btnDebug;
	/// <summary>
	/// Counts taps on the debug hotspot. Enter resets it to zero, so only the first tap after each
	/// Enter tracks the action and sets Config.isDebug.
	/// </summary>
	int CHEAT_clickDebugCount = 0;

	public GuiStateHome( string id, UIAtlas atlas, UIFont uiFontAlphabetical, UIFont uiFontNumeric ) : base( id, atlas, uiFontAlphabetical, uiFontNumeric ) { }
	
	public override void Init()
	{
		base.Init();

		// On this screen the platform back button quits the application.
		SetBackButtonFunctionallity( QuitApp );
		
		// start
		btnStart = AddCircleButton( "ui_buttonLarge", "ui_icon_play", OnClickStart );

		// settings
		btnSettings = AddCircleButton( "ui_buttonSmall", "ui_icon_options", OnClickSettings );
		
		// game services
		btnGameCenter = AddCircleButton( "ui_buttonSmall", "ui_icon_controller", OnClickGameCenter );
		
		// ads
		btnAds = AddCircleButton( "ui_buttonSmall", "ui_icon_removeAds", OnClickRemoveAds );

		// The out parameters receive the alert sprites that Enter later hands to
		// EnterCustomiseButton.
		btnCustomise = AddCustomiseButton( out sprCustomiseAlertBkg, out sprCustomiseAlertFill );
	
		// DEBUG
		InitDebug();
		
		// LOGO
		GameObject logo = GameObject.Instantiate(Main.instance.uiLogo) as GameObject;
		logo.transform.parent = gameObject.transform;
		logo.layer = gameObject.layer;
		logo.transform.localPosition = new Vector3(36, 314, 0);
		logo.transform.localEulerAngles = new Vector3(-90, 0, 0);
		// Multiplying (-1, 1, -1) by 400 gives (-400, 400, -400), which mirrors the logo on X and
		// Z and enlarges it 400 times.
		logo.transform.localScale = new Vector3(-1, 1, -1) * 400;
		cmpLogo = logo.GetComponent<CmpLogo>();
	}
	
	void QuitApp( GameObject go )
	{
		Debug.Log("Quitting app");
		Application.Quit();
	}
	
	void InitDebug()
	{
		Vector2 screenSize = NGUI_Helper.GetScreenSize( guiManager.panelRoot.GetComponent<UIRoot>() );
		
		GameObject go = new GameObject( "btnDebug" );
		go.transform.parent = gameObject.transform;
		// Half the screen width to the left and half the height up puts the hotspot's origin at
		// the screen's top-left corner.
		go.transform.localPosition = new Vector3(-screenSize.x*0.5f, screenSize.y*0.5f, 0);
		go.layer = gameObject.layer;
		
		btnDebug = go.AddComponent<UIButton>();
		
		// add event handler
		UIEventListener.Get(btnDebug.gameObject).onClick += OnClickDebug;
		
		// add collider
		NGUITools.AddWidgetCollider(go);
		
		// bounds
		BoxCollider boxCol = btnDebug.GetComponent<BoxCollider>();
		boxCol.size = new Vector3(64, 64, 1);
		// Shifting the centre by half the size makes the box extend right and down from that
		// corner. Centre (32, -32) covers x 0 to 64 and y -64 to 0.
		boxCol.center = new Vector3(boxCol.size.x*0.5f, boxCol.size.y*-0.5f, 0);
		
		txtDebug = AddText(fontAlphabetical);
		txtDebug.alignment = NGUIText.Alignment.Left;
		
		string template = "Version: {0}\r\n\r\nDate: {1}\r\nAge: {2}\r\n\r\nBuilder: {3}\r\n";
		// Shows whole days once at least one has passed, otherwise hours, e.g. "3 days ago" or "5
		// hours ago".
		string age = Version.age.Days > 0 ? Version.age.Days + " days ago" : Version.age.Hours + " hours ago";
		txtDebug.text = Format(template, "1.02.01", Version.date.ToString("dddd d MMM yyyy"), age, "DW-5YVSQ02");
		
		NGUI_Helper.SetPivot(txtDebug, UIWidget.Pivot.TopLeft);
		NGUI_Helper.SetAnchor(txtDebug, UIAnchor.Side.TopLeft, new Vector2(8,-8));
		
		// The info text starts hidden with its collider off, so it neither shows nor catches taps.
		txtDebug.GetComponent<Collider>().enabled = false;
		txtDebug.enabled = false;
	}
	
	void OnClickDebug( GameObject go )
	{
		CHEAT_clickDebugCount++;
		if( CHEAT_clickDebugCount == 1 )
		{
			DB.tracking.action_debug.Track("1.02.01");
			Config.isDebug = true;
			Debug.Log("Version");
		}
		Debug.Log("Reset");
	}
	
	public void OnClickStart( GameObject go )
	{
		Goto( "game", true );
	}
	
	public void OnClickRemoveAds( GameObject go )
	{
		CALVAVEX_IAP.PurchaseProduct( "iap_remove_ads", OnNoAdsPurchaseComplete );
	}
	
	void OnNoAdsPurchaseComplete( bool success )
	{
		if( success )
		{
			// Hide AD
			if (!Config.removeAdsPurchased) {
				Config.removeAdsPurchased = true;
				CALVAVEX_Ads.HideBanner(true);
				Main.guiManager.RefreshScreen();
				DB.tracking.restore_noAds.Track();
			}
		}
		else
		{
			// On failure a dialog is shown and the ad state is left as it was.
			CALVAVEX_Messages.ShowMessage("Purchase Failed", "Purchase could not be completed at this time", "Close", null);
		}
	}
	
	public override void Enter()
	{
		base.Enter();
		
		Main.Clear();
		Main.ball.ResetCamera();
		
		DB.tracking.visit_screen_home.Track();

		// The remove-ads button joins the bottom row only while ads haven't been bought.
		if( !Config.removeAdsPurchased ) {
			btnAds.SetActive(true);
			ArrangeHorizontal(Config.ui_pos_bottom, btnSettings, btnAds, btnGameCenter, btnCustomise);
		} else {
			btnAds.SetActive(false);
			ArrangeHorizontal(Config.ui_pos_bottom, btnSettings, btnGameCenter, btnCustomise);
		}
		
		// Puts the play button halfway between y 100 and y ui_pos_bottom + 48. With ui_pos_bottom
		// at -500 this gives 100 + (-452 - 100) * 0.5 = -176.
		btnStart.transform.localPosition = Vector3.up * (100 + ((Config.ui_pos_bottom + 48) - 100) * 0.5f);
		
		UISprite sprStart = btnStart.GetComponent<UISprite>();
		// The play button shrinks from 400 to 340 while ads are shown.
		int size = Config.showAds ? 340 : 400; sprStart.height = size; sprStart.width = size;
		
		EnterCustomiseButton( sprCustomiseAlertBkg, sprCustomiseAlertFill );
		
		CHEAT_clickDebugCount = 0;
		
		Sfx.PlayMusic("musicMenu");
		
		// The logo fades in only when arriving from a different state, so entering again from this
		// same state doesn't replay it.
		if (guiManager.lastStateId != id) {
			cmpLogo.Fade(0.0f,1.0f,0.3f);
			cmpLogo.Play();
		}
		
	}
	
	public override void Exit()
	{
		base.Exit();
		// The logo fades out over 0.3 s whenever the screen is left.
		cmpLogo.Fade(1.0f,0.0f,0.3f);
	}
	
	/// <summary>
	/// Replaces each "{i}" token with args[i].ToString(), in index order. For example,
	/// Format("{0}-{1}", 7, "a") returns "7-a". Tokens with no matching argument stay as written.
	/// </summary>
	private string Format(string template, params object[] args) {
       var s = template;
       for (var i = 0; i < args.Length; i++) {
          s = s.Replace("{" + i + "}", args[i].ToString());
       }
       return s;
    }
}
