/*
 * Builds the settings screen and its scrollable credits. Init creates the back, sound, help and
 * restore-purchases buttons. It fills two credit pages with link buttons that open outside pages
 * and can still be dragged to scroll. It also applies the saved mute state from the "isMute"
 * preference. Enter re-lays out the bottom row, page markers and credit items for the current ad
 * setting and colours them. It then picks which of two alternating credit texts is shown and
 * resets the scroll panel. The sound toggle and UpdateMuteIcon both treat a volume above 0.5 as
 * sound on.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class GuiStateSettings : GuiStateBase
{
	private UIPanel scrollPanel;
	private GameObject btnBack;
	private GameObject btnSound;
	private GameObject btnMoreGames;
	private GameObject btnRestorePurchases;
	
	private UIAtlas creditsAtlas;
	private UIButton btnCALVAVEXLogo;
	private UIButton btnTwitter;
	private UIButton btnFacebook;
	private UIButton btnYoutube;
	private UIButton btnOML;
	private UIButton btnOTTTD;
	private UIButton btnScreenAus;
	private UIButton btnBatterie;
	private UISprite credsCopy1;
	private UISprite credsCopy2;
	
	public GuiStateSettings( string id, UIAtlas atlas, UIFont uiFontAlphabetical, UIFont uiFontNumeric ) : base( id, atlas, uiFontAlphabetical, uiFontNumeric ) { }
	
	public override void Init()
	{
		base.Init();

		Vector2 screenSize = NGUI_Helper.GetScreenSize( guiManager.panelRoot.GetComponent<UIRoot>() );

		SetBackButtonFunctionallity( OnClickGoHome );
		
		btnBack = AddCircleButton( "ui_buttonSmall", "ui_icon_back", OnClickGoHome, false );
		btnSound = AddCircleButton( "ui_buttonSmall", "ui_icon_soundOn", OnClickSound );
		
		btnMoreGames = AddCircleButton( "ui_buttonSmall", "ui_icon_help", OnClickMoreGames );
		btnRestorePurchases = AddCircleButton( "ui_buttonSmall", "ui_icon_restorePurchases", OnClickRestorePurchases );
		
		creditsAtlas = Main.instance.creditsAtlas;
		
		// build credits
		pages = SetupPages( 2, 1, 1 );
		
		btnCALVAVEXLogo = AddButton( "ui_credits_CALVAVEX", creditsAtlas, OnClickCALVAVEXLogo );
		UISprite sprCALVAVEXLogo = btnCALVAVEXLogo.GetComponent<UISprite>();
		sprCALVAVEXLogo.transform.parent = pages[0].transform;
		sprCALVAVEXLogo.MakePixelPerfect();
		sprCALVAVEXLogo.pivot = UIWidget.Pivot.Top;
		// The logo is pivoted at its top and placed at y 641, so it hangs down from near the top
		// of the first page.
		sprCALVAVEXLogo.cachedTransform.localPosition = new Vector3(0, 641, -75);
		sprCALVAVEXLogo.ResizeCollider();
		// With UIDragScrollView on each credit item, a drag that starts on a button still scrolls
		// the pages.
		sprCALVAVEXLogo.gameObject.AddComponent<UIDragScrollView>();
		
		btnTwitter = AddCircleButton( "ui_credits_socialButton", "ui_credits_socialTwitter", creditsAtlas, OnClickCALVAVEXTwitter, true, true ).GetComponent<UIButton>();
		btnTwitter.transform.parent = pages[0].transform;
		btnTwitter.gameObject.AddComponent<UIDragScrollView>();
		
		btnFacebook = AddCircleButton( "ui_credits_socialButton", "ui_credits_socialFacebook", creditsAtlas, OnClickCALVAVEXFacebook, true, true ).GetComponent<UIButton>();
		btnFacebook.transform.parent = pages[0].transform;
		btnFacebook.gameObject.AddComponent<UIDragScrollView>();
		
		btnYoutube = AddCircleButton( "ui_credits_socialButton", "ui_credits_socialYoutube", creditsAtlas, OnClickCALVAVEXYoutube, true, true ).GetComponent<UIButton>();
		btnYoutube.transform.parent = pages[0].transform;
		btnYoutube.gameObject.AddComponent<UIDragScrollView>();
		
		btnOML = AddButton( "ui_credits_game_1", creditsAtlas, OnClickOML );
		UISprite sprOML = btnOML.GetComponent<UISprite>();
		sprOML.transform.parent = pages[0].transform;
		sprOML.MakePixelPerfect();
		sprOML.pivot = UIWidget.Pivot.Bottom;
		sprOML.ResizeCollider();
		sprOML.gameObject.AddComponent<UIDragScrollView>();
		
		btnOTTTD = AddButton( "ui_credits_game_2", creditsAtlas, OnClickOTTTD );
		UISprite sprOTTTD = btnOTTTD.GetComponent<UISprite>();
		sprOTTTD.transform.parent = pages[0].transform;
		sprOTTTD.MakePixelPerfect();
		sprOTTTD.pivot = UIWidget.Pivot.Bottom;
		sprOTTTD.ResizeCollider();
		sprOTTTD.gameObject.AddComponent<UIDragScrollView>();
		
		btnScreenAus = AddButton( "ui_credits_support", creditsAtlas, OnClickScreenAus );
		UISprite sprScreenAus = btnScreenAus.GetComponent<UISprite>();
		sprScreenAus.transform.parent = pages[1].transform;
		sprScreenAus.MakePixelPerfect();
		sprScreenAus.pivot = UIWidget.Pivot.Top;
		// The support sprite is pivoted at its top and hung at y 600 on the second page.
		sprScreenAus.cachedTransform.localPosition = new Vector3(0, 600, -75);
		sprScreenAus.ResizeCollider();
		sprScreenAus.gameObject.AddComponent<UIDragScrollView>();
		
		credsCopy1 = AddButton( "ui_credits_text_1", creditsAtlas, OnClickCredsCopy ).GetComponent<UISprite>();
		credsCopy1.transform.parent = pages[1].transform;
		credsCopy1.MakePixelPerfect();
		credsCopy1.gameObject.AddComponent<UIDragScrollView>();
		
		credsCopy2 = AddButton( "ui_credits_text_2", creditsAtlas, OnClickCredsCopy ).GetComponent<UISprite>();
		credsCopy2.transform.parent = pages[1].transform;
		credsCopy2.MakePixelPerfect();
		credsCopy2.gameObject.AddComponent<UIDragScrollView>();
		
		btnBatterie = AddButton( "ui_credits_music", creditsAtlas, OnClickBatterie );
		UISprite sprBatterie = btnBatterie.GetComponent<UISprite>();
		sprBatterie.transform.parent = pages[1].transform;
		sprBatterie.MakePixelPerfect();
		sprBatterie.gameObject.AddComponent<UIDragScrollView>();
		
		// Under "isMute", 0 or a missing key means sound on (volume 1). Any other value mutes.
		if( PlayerPrefs.GetInt( "isMute", 0 ) == 0 )
			AudioListener.volume = 1;
		else
			AudioListener.volume = 0;
	}
	
	
	void OnClickRestorePurchases( GameObject go )
	{
		Debug.Log("OnClickRestorePurchases");

		CALVAVEX_IAP.RestorePurchases( OnRestorePurchases );
	}

	/// <summary>
	/// Acts only when the restore succeeds and reports the remove-ads product as bought. Otherwise
	/// nothing changes and no message appears.
	/// </summary>
	void OnRestorePurchases( bool success )
	{
		if( success )
		{
			if( CALVAVEX_IAP.IsProductPurchased("iap_remove_ads") )
			{
				Config.removeAdsPurchased = true;
				CALVAVEX_Ads.HideBanner(true);
				DB.tracking.restore_noAds.Track();
				guiManager.RefreshScreen();
			}
		}
	}
	
	void OnClickSound( GameObject go )
	{
		// This toggle only ever sets the volume to 0 or 1. It saves the choice under "isMute" so
		// the next Init restores it.
		if( AudioListener.volume > 0.5f )
		{
			AudioListener.volume = 0;
			PlayerPrefs.SetInt( "isMute", 1 );
		}
		else
		{
			AudioListener.volume = 1;
			PlayerPrefs.SetInt( "isMute", 0 );
		}
		
		// Reports "On" only when the volume is exactly 1.
		DB.tracking.action_togglesound.Track(AudioListener.volume == 1 ? "On" : "Off");
		
		UpdateMuteIcon();
	}
	
	void UpdateMuteIcon()
	{
		// The icon sprite is taken from the button's first child.
		UISprite sprMuteIcon = btnSound.transform.GetChild(0).GetComponent<UISprite>();
		
		if( AudioListener.volume > 0.5f )
			sprMuteIcon.spriteName = "ui_icon_soundOn";
		else
			sprMuteIcon.spriteName = "ui_icon_soundOff";
	}
	
	void OnClickCALVAVEXLogo( GameObject go ) {
		Sfx.Play(Vector3.zero, "sfxUiBtn");
		Application.OpenURL("http://studio.example/games");
	}
	
	void OnClickCALVAVEXTwitter( GameObject go ) {
		Application.OpenURL("https://twitter.com/examplestudio");
	}
	
	void OnClickCALVAVEXFacebook( GameObject go ) {
		Application.OpenURL("https://www.facebook.com/examplestudio");
	}

	void OnClickCALVAVEXYoutube( GameObject go ) {
		Application.OpenURL("https://www.youtube.com/user/examplestudio");
	}
	
	void OnClickOML( GameObject go ) {
		Sfx.Play(Vector3.zero, "sfxUiBtn");
		Application.OpenURL("market://details?id=com.example.game1&hl=en");
	}
	
	void OnClickOTTTD( GameObject go ) {
		Sfx.Play(Vector3.zero, "sfxUiBtn");
		Application.OpenURL("market://details?id=com.example.game2");
	}
	
	void OnClickScreenAus( GameObject go ) {
		Sfx.Play(Vector3.zero, "sfxUiBtn");
		Application.OpenURL("http://www.screenaustralia.gov.au/");
	}
	
	void OnClickBatterie( GameObject go ) {
		Sfx.Play(Vector3.zero, "sfxUiBtn");
		Application.OpenURL("http://batterie.com.au/listen/");
	}
	
	void OnClickCredsCopy( GameObject go ) {
		Sfx.Play(Vector3.zero, "sfxUiBtn");
		
		// Crossfades the two credit texts over 0.25 s: whichever is fully opaque fades out and the
		// other fades in. The incoming text gets z -75, the z every credit item is given, and the
		// outgoing one gets z 0.
		if( credsCopy1.alpha >= 1f )
		{
			credsCopy1.cachedTransform.localPosition = new Vector3(credsCopy1.cachedTransform.localPosition.x, credsCopy1.cachedTransform.localPosition.y, 0);
			credsCopy2.cachedTransform.localPosition = new Vector3(credsCopy2.cachedTransform.localPosition.x, credsCopy2.cachedTransform.localPosition.y, -75);
			DOTween.To(()=> credsCopy1.alpha, x=> credsCopy1.alpha = x, 0, 0.25f).SetUpdate(true);
			DOTween.To(()=> credsCopy2.alpha, x=> credsCopy2.alpha = x, 1, 0.25f).SetUpdate(true);
		}
		else
		{
			credsCopy1.cachedTransform.localPosition = new Vector3(credsCopy1.cachedTransform.localPosition.x, credsCopy1.cachedTransform.localPosition.y, -75);
			credsCopy2.cachedTransform.localPosition = new Vector3(credsCopy2.cachedTransform.localPosition.x, credsCopy2.cachedTransform.localPosition.y, 0);
			DOTween.To(()=> credsCopy1.alpha, x=> credsCopy1.alpha = x, 1, 0.25f).SetUpdate(true);
			DOTween.To(()=> credsCopy2.alpha, x=> credsCopy2.alpha = x, 0, 0.25f).SetUpdate(true);
		}
	}
	
	public override void Enter()
	{
		base.Enter();
		
		Sfx.PlayMusic("musicMenu");
		
		DB.tracking.visit_screen_settings.Track();
		
		// The restore button is hidden on Android and once remove-ads is owned, which shortens the
		// bottom row to three buttons.
		if( !Config.removeAdsPurchased && (Application.platform != RuntimePlatform.Android) )
		{
			btnRestorePurchases.SetActive(true);
			ArrangeHorizontal(Config.ui_pos_bottom, btnBack, btnSound, btnMoreGames, btnRestorePurchases);
		}
		else
		{
			btnRestorePurchases.SetActive(false);
			ArrangeHorizontal(Config.ui_pos_bottom, btnBack, btnSound, btnMoreGames);
		}
		
		// Page markers sit at y -380, raised by the ad-space height. For example, a 100-unit ad
		// space gives -280.
		float ty = -380 + sprAdSpace.height;
		
		foreach( UISprite sp in sprPagesActive ) {
			Vector3 cp = sp.transform.localPosition; sp.transform.localPosition = new Vector3(cp.x, ty);
		}
		
		foreach( UISprite sp in sprPagesInactive ) {
			Vector3 cp = sp.transform.localPosition;	sp.transform.localPosition = new Vector3(cp.x, ty);
		}

		Vector2 screenSize = NGUI_Helper.GetScreenSize( guiManager.panelRoot.GetComponent<UIRoot>() );
		
		// Each social icon and its button tint follow Config.color_fonts. The row sits at y 315
		// while ads are shown and at 250 otherwise.
		btnTwitter.transform.GetChild(0).GetComponent<UISprite>().color = Config.color_fonts;
		btnTwitter.defaultColor = btnTwitter.hover = Config.color_fonts;
		btnTwitter.transform.localPosition = new Vector3(-200, (Config.showAds) ? 315 : 250, -75);
		
		btnFacebook.transform.GetChild(0).GetComponent<UISprite>().color = Config.color_fonts;
		btnFacebook.defaultColor = btnFacebook.hover = Config.color_fonts;
		btnFacebook.transform.localPosition = new Vector3(0, (Config.showAds) ? 315 : 250, -75);
		
		btnYoutube.transform.GetChild(0).GetComponent<UISprite>().color = Config.color_fonts;
		btnYoutube.defaultColor = btnYoutube.hover = Config.color_fonts;
		btnYoutube.transform.localPosition = new Vector3(200, (Config.showAds) ? 315 : 250, -75);
		
		// The two game buttons sit a quarter of the screen width either side of centre, 200 units
		// above the bottom row.
		btnOML.transform.localPosition = new Vector3(screenSize.x*0.25f, Config.ui_pos_bottom + 200, -75);
		btnOTTTD.transform.localPosition = new Vector3(-screenSize.x*0.25f, Config.ui_pos_bottom + 200, -75);

		credsCopy1.GetComponent<UIButton>().defaultColor = credsCopy1.GetComponent<UIButton>().hover = Config.color_fonts;
		// Both credit texts are first placed at the same spot with z -75; the toggle below may
		// then move one of them to z 0.
		credsCopy1.cachedTransform.localPosition = new Vector3(0, (Config.showAds) ? 200 : 130, -75);
		credsCopy2.GetComponent<UIButton>().defaultColor = credsCopy2.GetComponent<UIButton>().hover = Config.color_fonts;
		credsCopy2.cachedTransform.localPosition = new Vector3(0, (Config.showAds) ? 200 : 130, -75);
		btnBatterie.transform.localPosition = new Vector3(0, (Config.showAds) ? -125 : -250, -75);

		// Because && binds before ||, two fully opaque texts always trigger one toggle, leaving
		// only one visible. Otherwise Random.value > 0.5 toggles about half the time, so either
		// text may greet the player.
		if( credsCopy1.alpha == 1 && credsCopy2.alpha == 1 || UnityEngine.Random.value > 0.5f ) {
			OnClickCredsCopy(null);
		}
		
		UpdateMuteIcon();
		
		// On the first Enter, this finds the panel enclosing the logo and triples its drag scale.
		// On later entries it zeroes the panel position and clip offset, so the credits start
		// unscrolled.
		if (scrollPanel == null) {
			scrollPanel = btnCALVAVEXLogo.GetComponentInParent<UIPanel>();
			scrollPanel.GetComponent<UIScrollView>().dragScale = 3f; 
		} else {
			scrollPanel.cachedTransform.localPosition = Vector3.zero;
			scrollPanel.clipOffset = Vector2.zero;
		}
	}
	
	public override void Exit()
	{
		base.Exit();
	}
	
	public override void Update() {
		base.Update();
	}
}
