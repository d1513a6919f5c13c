/*
 * Base class for one screen of an NGUI menu driven by a GuiManager: it builds widgets under the
 * state's own GameObject, recolours them from Config and swaps screens by id. The expected order
 * is the constructor, then SetupManager, then Init, then Enter, Update each frame, and Exit. The
 * widget builders feed the colour setters through name tags ("_bkg", "icon"), and paged screens
 * share the scroll panel, page objects and dot sprites between SetupPages, GotoPage and Update.
 * The reward-video button and the looping alert tween are extra state that Enter and Exit or
 * CheckEarnVisible keep in step.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class GuiStateBase : IGuiStates {
	
	// inspector
	public UIAtlas atlas = null;
	public UIFont fontAlphabetical = null;
	public UIFont fontNumerical = null;

	/// <summary>
	/// Set from Time.time in Enter, so timeSinceEnabled counts scaled game time since the last
	/// Enter.
	/// </summary>
	float timeStampEnabled = 0;

	/// <summary>
	/// Built at most once by CreateEarnMoreButton; the three private widgets below stay null until
	/// then.
	/// </summary>
	protected GameObject btnEarnMore = null;
	private UILabel txtEarnMore = null;
	private UILabel getMore = null;
	private UISprite sprEarnBack = null;
	
	// logic
	public string id = string.Empty;
	public GameObject gameObject = null;
	public GuiManager guiManager = null;
	public UIPanel panel = null;
	public CmpEmpty cmpEmpty = null;
	/// <summary>
	/// Invoked with a null GameObject when Escape is pressed in Update.
	/// </summary>
	private UIEventListener.VoidDelegate backButtonFunction = null;
	public float timeSinceEnabled { get { return Time.time - timeStampEnabled; } }

	/// <summary>
	/// Looping tweens started by this state; Exit kills them all and starts a new list.
	/// </summary>
	List<Tween> listTweens = new List<Tween> ();

	public GuiStateBase(string id, UIAtlas atlas, UIFont uiFontAlphabetical, UIFont uiFontNumeric) {
		this.id = id;
		this.atlas = atlas;
		this.fontAlphabetical = uiFontAlphabetical;
		this.fontNumerical = uiFontNumeric;
	}

	/// <summary>
	/// Must run before Init, which reads gameObject and guiManager. The panel starts fully
	/// transparent and takes the root panel's layer so its widgets render with the rest of the UI.
	/// </summary>
	public void SetupManager(GuiManager guiManager, GameObject gameObject) {
		this.guiManager = guiManager;
		this.gameObject = gameObject;
		gameObject.layer = guiManager.panelRoot.gameObject.layer;
		panel = gameObject.AddComponent<UIPanel>();
		panel.alpha = 0;
	}
	
	/// <summary>
	/// Builds the customise circle button with a two-part alert badge at (52,52) from its centre;
	/// the "_icon" suffix lets colorIcons recolour the fill. Pass the badge sprites to
	/// EnterCustomiseButton on each Enter.
	/// </summary>
	public GameObject AddCustomiseButton(out UISprite sprAlertBkg, out UISprite sprAlertFill) {
		GameObject goCust = AddCircleButton("ui_buttonSmall", "ui_icon_customise", OnClickCustomise);
		sprAlertBkg = AddSprite("ui_alert_bottom"); sprAlertBkg.name += "_bkg";
		sprAlertBkg.transform.parent = goCust.transform;
		sprAlertBkg.transform.localPosition = new Vector3 (52,52);
		sprAlertFill = AddSprite("ui_alert_top"); sprAlertFill.name += "_icon";
		sprAlertFill.transform.parent = sprAlertBkg.transform;
		sprAlertFill.transform.localPosition = Vector3.zero;
		return goCust;
	}

	public void EnterCustomiseButton(UISprite sprAlertBkg, UISprite sprAlertFill) {
		// The badge shows only when the pickup total covers the price at the current price index
		// and at least one colour or character is still unacquired.
		bool couldUnlock = Statistics.pickupsTotal >= DB.prices[Statistics.priceIdx].cost;
		if (!couldUnlock || (Statistics.IsAllColorsAquired () && Statistics.IsAllCharactersAquired ())) {
			sprAlertBkg.enabled = false;
			sprAlertFill.enabled = false;
			return;
		} 
		sprAlertBkg.enabled = true;
		sprAlertFill.enabled = true;
		sprAlertBkg.color = Config.color_buttons;
		sprAlertFill.color = Config.color_icons;
		// Resets the scale before starting an endless elastic pulse that runs on unscaled time; it
		// is stored so Exit can kill it.
		sprAlertBkg.transform.DOScale (1f, 0);
		listTweens.Add( 
		               sprAlertBkg.transform.DOScale (1.25f, 1f)
		               .SetEase (Ease.OutElastic)
		               .SetLoops (-1)
		               .SetUpdate(true)
		               );
	}
	#region pages game objects
	[HideInInspector]
	public GameObject[] pages = new GameObject[0];
	public UIPanel uiPanel = null;
	public UISprite[] sprPagesActive = null;
	public UISprite[] sprPagesInactive = null;
	protected UISprite sprAdSpace = null;
	/// <summary>
	/// Splits items into pages of columns*rows and returns one empty GameObject per page to fill.
	/// Example: 10 items in 3x2 gives ceil(10/6) = 2 pages. Needs SetupManager first.
	/// </summary>
	public GameObject[] SetupPages(int countItems, int countColumns, int countRows) {
		int countEachPage = countColumns * countRows;
		int countPages = Mathf.CeilToInt((float)countItems / countEachPage);
		
		Vector2 screenSize = NGUI_Helper.GetScreenSize(guiManager.panelRoot.GetComponent<UIRoot>());
		sprPagesActive = new UISprite[countPages];
		sprPagesInactive = new UISprite[countPages];
		for (int i = 0; i < countPages; i++) {
			sprPagesActive[i] = AddSprite ("ui_icon_pages_active");
			// Both dots use the same sprite; the inactive one differs only by alpha.
			sprPagesInactive[i] = AddSprite ("ui_icon_pages_active");
			sprPagesInactive[i].alpha = 0.5f;
			float space = 64;
			// Centres the row of dots on x = 0, 64 apart. Example: with 2 pages, dot 0 sits at -64
			// + 0 + 32 = -32 and dot 1 at +32.
			float offset = -countPages * space / 2 + i * space + space * 0.5f;
			sprPagesActive[i].transform.localPosition = sprPagesInactive[i].transform.localPosition = new Vector3(offset,-350,0);
		}

		UIDragScrollView scrollView;
		NGUI_Helper.CreateMaskPanel(gameObject, (int)screenSize.x, (int)screenSize.y, UIScrollView.Movement.Horizontal, out uiPanel, out scrollView);
		// Snaps the horizontal scroll to the nearest page; a drag of 64 moves to the next page.
		uiCenterOnChild = scrollView.gameObject.AddComponent<UICenterOnChild>();
		uiCenterOnChild.springStrength = 18;
		uiCenterOnChild.nextPageThreshold = 64;
		
		pages = new GameObject[countPages];
		for (int i = 0; i < pages.Length; i++) {
			pages[i] = new GameObject("Page " + i);
			pages[i].transform.parent = scrollView.transform;
			// Each page sits one full screen width to the right of the previous one, which Update
			// relies on to read the current page from the panel offset.
			pages[i].transform.localPosition = Vector3.right * i * screenSize.x;
			pages[i].layer = scrollView.gameObject.layer;
			
			// A full-screen collider is added only when there is something to swipe to, giving a
			// drag surface for the empty areas of the page.
			if(countPages > 1) {
				BoxCollider boxPage = pages[i].AddComponent<BoxCollider>();
				boxPage.size = new Vector3(screenSize.x, screenSize.y, 64);
				boxPage.center += Vector3.forward * 64;
			}
			UIDragScrollView uiDrag = pages[i].AddComponent<UIDragScrollView>();
			uiDrag.scrollView = uiPanel.GetComponent<UIScrollView>();
		}
		uiPanel.baseClipRegion = new Vector4(0,0,screenSize.x,screenSize.y);
		
		return pages;
	}

	UICenterOnChild uiCenterOnChild;
	/// <summary>
	/// Needs SetupPages and Init to have run; idx must lie within pages.
	/// </summary>
	public virtual void GotoPage(int idx) {
		uiCenterOnChild.CenterOn(pages[idx].transform);
		cmpEmpty.StartCoroutine(IDisableEnablePageColliders());
	}
	/// <summary>
	/// Disables every page collider for 0.25 real seconds, the time the snap scroll takes, then
	/// enables them again.
	/// </summary>
	public IEnumerator IDisableEnablePageColliders() {
		foreach (var goPage in pages) {
			if(goPage.GetComponent<BoxCollider>() != null) {
				goPage.GetComponent<BoxCollider> ().enabled = false;
			}
		}
		yield return cmpEmpty.StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.25f)); //time taken from scrolling animation
		foreach (var goPage in pages) {
			if(goPage.GetComponent<BoxCollider>() != null) {
				goPage.GetComponent<BoxCollider> ().enabled = true;
			}
		}
	}
	#endregion

	#region color fonts icons buttons
	/// <summary>
	/// Write-only; recolours every label under the state at the moment of assignment, so widgets
	/// added later keep their own colour.
	/// </summary>
	public Color colorFonts { 
		set {
			UILabel[] arrLabels = gameObject.GetComponentsInChildren<UILabel>();
			foreach (var item in arrLabels) {
				item.color = value;
			}
		}
	}
	/// <summary>
	/// Only sprites and labels whose object name contains "icon" are recoloured.
	/// </summary>
	public Color colorIcons { 
		set {
			UISprite[] arrSprites = gameObject.GetComponentsInChildren<UISprite>();
			foreach (var item in arrSprites) {
				if(item.name.Contains("icon"))
					item.color = value;
			}
			UILabel[] arrLabels = gameObject.GetComponentsInChildren<UILabel>();
			foreach (var item in arrLabels) {
				if(item.name.Contains("icon"))
					item.color = value;
			}
		}
	}
	/// <summary>
	/// Only buttons named with "bkg", such as those from AddCircleButton, take the new colours, but
	/// every button refreshes its displayed colour at once.
	/// </summary>
	public Color colorButtons {
		set {
			UIButton[] arrButtons = gameObject.GetComponentsInChildren<UIButton>();
			foreach (var item in arrButtons) {
				if(item.name.Contains("bkg")) {
					item.defaultColor = value;
					item.hover = value;
					item.pressed = Config.color_icons;
					item.disabledColor = value;
				}
				item.UpdateColor (true);
			}
		}
	}
	/// <summary>
	/// Builds the reward-video button once, parented under the panel: a count label, a large circle
	/// background, and "GET MORE" text plus a video icon as children of the background.
	/// </summary>
	protected void CreateEarnMoreButton() {
		if(btnEarnMore == null) {
			btnEarnMore = new GameObject("Earn More");
			btnEarnMore.transform.parent = panel.transform;

			txtEarnMore = AddText(fontNumerical, 150, 75); // invisible just to set correct depths
			txtEarnMore.text = string.Empty;
			txtEarnMore.fontSize = 150;
			txtEarnMore.name = "txtEarnMore";
			txtEarnMore.cachedTransform.parent = btnEarnMore.transform;
			txtEarnMore.gameObject.AddComponent<CmpCoinAnimator>();

			sprEarnBack = AddCircleButton("ui_buttonLarge", string.Empty, OnClickEarn).GetComponent<UISprite>();
			sprEarnBack.width = sprEarnBack.height = 220;
			// Negative depth keeps the background behind the count label.
			sprEarnBack.depth = -1;
			sprEarnBack.cachedTransform.parent = btnEarnMore.transform;

			getMore = AddText(fontAlphabetical);
			getMore.fontSize = 24;
			getMore.text = "GET MORE";
			getMore.name = "txtGetMore";
			getMore.cachedTransform.parent = sprEarnBack.cachedTransform;
			getMore.transform.localPosition = Vector3.zero;

			UISprite sprEarnIcon = AddSprite("ui_icon_video");
			sprEarnIcon.width = 96;
			sprEarnIcon.height = 96;
			sprEarnIcon.depth = 1;
			sprEarnIcon.cachedTransform.parent = sprEarnBack.cachedTransform;
			sprEarnIcon.transform.localPosition = Vector3.down * 55;
		}
	}
	/// <summary>
	/// Call only after CreateEarnMoreButton. Refreshes the count and shows the button only when ads
	/// are connected, the reward cooldown has passed and a video is cached; otherwise it requests
	/// caching and hides it until a later call.
	/// </summary>
	protected void CheckEarnVisible() {
		txtEarnMore.text = "*" + Statistics.pickupsTotal;
		if(CALVAVEX_Ads.IsConnected && CALVAVEX_Ads.IsPastRewardVideoColldown()) {
			if(CALVAVEX_Ads.IsRewardVideoCached()) {
				Debug.Log("Reward video ready");
				SetEarnMoreVisible(true);
			} 
			else {
				Debug.Log("Caching reward video");
				CALVAVEX_Ads.CacheRewardVideo(null);
				SetEarnMoreVisible(false);
			}
		} else {
			SetEarnMoreVisible(false);
		}
	}
	/// <summary>
	/// The count label remains in both cases: when visible it is raised 25 units with a bottom
	/// pivot, and when hidden it is re-centred at the origin.
	/// </summary>
	private void SetEarnMoreVisible(bool visible) {
		if(visible) {
			txtEarnMore.color = Config.color_icons;
			getMore.color = Config.color_icons;
			sprEarnBack.color = Config.color_buttons;
			sprEarnBack.gameObject.SetActive(true);
			txtEarnMore.pivot = UIWidget.Pivot.Bottom;
			txtEarnMore.transform.localPosition = Vector3.up * 25;
		}
		else {
			txtEarnMore.color = Config.color_fonts;
			getMore.color = Config.color_fonts;
			sprEarnBack.gameObject.SetActive(false);
			txtEarnMore.pivot = UIWidget.Pivot.Center;
			txtEarnMore.transform.localPosition = Vector3.zero;
		}
	}
	void OnClickEarn(GameObject go) {
		Sfx.StopMusic(0.125f);
		CALVAVEX_Ads.ShowRewardVideo(true, OnRewardVideoCompleted, OnRewardVideoClosed);
		DB.tracking.action_earn.Track();
	}
	void OnRewardVideoCompleted() {
		Goto("adReward");
	}
	/// <summary>
	/// After the video closes, menu music restarts and the button hides until CheckEarnVisible runs
	/// again.
	/// </summary>
	void OnRewardVideoClosed(bool ignoreThis) {
		Sfx.PlayMusic("musicMenu", true, false);
		SetEarnMoreVisible(false);
	}
	#endregion
	
	/// <summary>
	/// Reuses a CmpEmpty already on the object or adds one; coroutines in this class run on it.
	/// </summary>
	public virtual void Init() {
		this.cmpEmpty = gameObject.GetComponent<CmpEmpty>();
		if(this.cmpEmpty == null) {
			this.cmpEmpty = gameObject.AddComponent<CmpEmpty>();
		}

		{ // ad space rectangle
			var screenSize = NGUI_Helper.GetScreenSize(guiManager.panelRoot.GetComponent<UIRoot>());
			sprAdSpace = AddSprite("ui_background_fill");
			// A transparent strip along the bottom, 20 units wider than the screen, reserving room
			// for the banner; its height is 0 when ads are off.
			sprAdSpace.width = (int)screenSize.x + 20;
			sprAdSpace.height = Config.showAds ? Config.adHeight : 0;
			sprAdSpace.color = Color.clear;
			NGUI_Helper.SetPivot(sprAdSpace, UIWidget.Pivot.Bottom);
			NGUI_Helper.SetAnchor(sprAdSpace, UIAnchor.Side.Bottom, Vector2.zero);
			// Disabled so the invisible strip does not catch touches.
			sprAdSpace.GetComponent<BoxCollider>().enabled = false;
		}
	}
	/// <summary>
	/// Buttons from AddButtonFade; Enter fades their overlay back to transparent.
	/// </summary>
	List<UIButton> list_button_fade = new List<UIButton>();
	public virtual void Enter() {
		timeStampEnabled = Time.time;
		
		// Config may have changed while the state was hidden, so Enter re-reads the ad height, the
		// colours and the banner visibility.
		Sfx.pool.FreeAll();
		{ // ad space rectangle
			sprAdSpace.height = Config.showAds ? Config.adHeight : 0;
		}
		
		colorFonts  =   Config.color_fonts;
		colorButtons =  Config.color_buttons;
		colorIcons =    Config.color_icons;
		
		foreach (var item in list_button_fade) {
			// Child 0 is the overlay sprite that AddButtonFade parents under the button; a fade
			// left at full alpha by a press is cleared here in 0.1s.
			TweenAlpha.Begin(item.transform.GetChild(0).gameObject, 0.1f, 0);
		}

		sprAdSpace.enabled  =  Config.showAds;
		if(Config.showAds) {
			CALVAVEX_Ads.ShowBanner();
		} else {
			CALVAVEX_Ads.HideBanner(true);
		}
	}
	public virtual void Exit() {
		foreach (var tween in listTweens) {
			tween.Kill();
		}
		listTweens = new List<Tween>();
	}
	/// <summary>
	/// Escape is ignored while the cross-promotion banner is open; otherwise the handler set by
	/// SetBackButtonFunctionallity runs, if any.
	/// </summary>
	public virtual void Update() {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(CALVAVEX_CrossPromotion.IsBannerOpen) return; // avoid double functionallity
			if(backButtonFunction != null) backButtonFunction(null);
		}

		// page system
		if(pages.Length > 0) {
			Vector2 screenSize = NGUI_Helper.GetScreenSize(guiManager.panelRoot.GetComponent<UIRoot>());
			float x = uiPanel.transform.localPosition.x;
			// The scroll panel moves left as pages advance, so -x divided by screen width gives
			// the page offset. Example: width 1000 and x = -1200 give 1.2, rounding to page 1; the
			// clamp keeps overscroll inside the page range.
			float curOffsetScreens = -x / screenSize.x;
			int currentPageIdx = Mathf.Clamp(Mathf.RoundToInt(curOffsetScreens), 0, pages.Length - 1);
			for (int i = 0; i < pages.Length; i++) {
				
				// With a single page both dots are hidden.
				if(pages.Length <= 1) {
					sprPagesActive[i].enabled = false;
					sprPagesInactive[i].enabled = false;
				} else {
					sprPagesActive[i].enabled = currentPageIdx == i;
					sprPagesInactive[i].enabled = !(currentPageIdx == i);
					sprPagesActive[i].color = sprPagesInactive[i].color = Config.color_buttons;
					sprPagesInactive[i].alpha = 0.35f;
				}
			}
		}
	}

	// button inputs
	public void OnClickGameCenter(GameObject go) {
		// Records whether navigation started from a state whose id contains "home", before the
		// state changes.
		GuiStateGameCenter.fromHomeScreen = guiManager.stateCurrent.id.Contains("home");

		// When not signed in, a login is requested and navigation happens only if it succeeds; on
		// failure the screen stays.
		if (CALVAVEX_ScoresAndAchievements.IsConnected()) {
			Goto ("gameCenter");
		} else {
			CALVAVEX_ScoresAndAchievements.Login (LoginResults);
		}
	}

	private void LoginResults(bool success) {
		if (success) {
			Goto ("gameCenter");
		}
	}

	public void OnClickSettings(GameObject go) {
		Goto("settings");
	}
	public void OnClickTropies(GameObject go) {
		Debug.Log("OnClickTropies");
	}
	public void OnClickMoreGames(GameObject go) {
		Debug.Log("OnClickMoreGames");
		Application.OpenURL("http://games-publisher.example/games/");
		DB.tracking.visit_moregames.Track();
	}
	public void OnClickCustomise(GameObject go) {
		Goto("colors");
	}
	public void OnClickGoBack(GameObject go) {
		Sfx.Play("sfxUiBack");
		guiManager.GoBack ();
	}
	public void OnClickGoHome(GameObject go) {
		Goto ("home");
	}
	public void OnClickShare(GameObject go) {
		CALVAVEX_Sharing.ShareSocial("One More Dash", "I scored " + Statistics.scoreCurrent + " in One More Dash by @ZentaTix Can you beat me? #onemoredash", Main.instance.capturedImage);
		Debug.Log("OnClickShare");
		DB.tracking.action_share.Track();
	}
	public void OnClickMute(GameObject go) {
		// Reads the toggle value inverted: a false value sets volume 0 and a true value sets full
		// volume.
		bool isOn = !go.GetComponent<UIToggle> ().value;
		AudioListener.volume = isOn ? 0 : 1;
	}
	
	// utils
	public void Goto(string id, bool doStorePrevious = true) {
		guiManager.Goto(id, doStorePrevious);
	}

	public UISprite AddSprite(string spriteId, Vector2 pos) {
		UISprite item = AddSprite(spriteId);
		// Sets the world position, not the local one.
		item.transform.position = new Vector3 (pos.x, pos.y, 0);
		return item;
	}
	public UISprite AddSprite(string spriteId) {
		return NGUI_Helper.AddSprite(gameObject, atlas, spriteId);
	}
	public UISprite AddSprite(string spriteId, UIAtlas atlas) {
		return NGUI_Helper.AddSprite(gameObject, atlas, spriteId);
	}
	/// <summary>
	/// Width and height of -1 mean unset. Both unset resizes freely, only height unset grows
	/// downward, and anything else shrinks text to fit. Example: AddText(font, 150, 75) shrinks
	/// content. A collider is added to the label.
	/// </summary>
	public UILabel AddText(UIFont font, int width = -1, int height = -1) {
		GameObject goItem = new GameObject ("txt");
		goItem.transform.parent = gameObject.transform;
		UILabel lbl = goItem.AddComponent<UILabel>();
		lbl.bitmapFont = font;
		lbl.width = width;
		lbl.height = height;

		if (width == -1 && height == -1) {
			lbl.overflowMethod = UILabel.Overflow.ResizeFreely;
		} else if (height == -1) {
			lbl.overflowMethod = UILabel.Overflow.ResizeHeight;
		} else {
			lbl.overflowMethod = UILabel.Overflow.ShrinkContent;
		}
		NGUITools.AddWidgetCollider(goItem);
		return lbl;
	}
	public UIButton AddButton(string spriteId, Vector2 pos, UIEventListener.VoidDelegate OnClick) {
		UIButton item = AddButton(spriteId, OnClick);
		item.transform.position = new Vector3 (pos.x, pos.y, 0);
		return item;
	}
	public UIButton AddButton(string spriteId, UIEventListener.VoidDelegate OnClick) {
		return AddButton(spriteId, atlas, OnClick);
	}
	/// <summary>
	/// The sprite gets a collider, a 0.98 press scale and white hover and press tints; OnClick is
	/// added to its listener with the button's GameObject.
	/// </summary>
	public UIButton AddButton(string spriteId, UIAtlas altAtlas, UIEventListener.VoidDelegate OnClick) {
		UISprite sprite = NGUI_Helper.AddSprite(gameObject, altAtlas, spriteId);
		NGUITools.AddWidgetCollider(sprite.gameObject);
		UIButtonScale uiBtnScale = sprite.gameObject.AddComponent<UIButtonScale>();
		uiBtnScale.hover = Vector3.one;
		uiBtnScale.pressed = Vector3.one * 0.98f;
		uiBtnScale.duration = 0.05f;

		UIButton btn = sprite.gameObject.AddComponent<UIButton>();
		btn.hover = Color.white;
		btn.pressed = Color.white;
		btn.duration = 0.05f;
		
		UIEventListener.Get(btn.gameObject).onClick += OnClick;
		return btn;
	}
	public GameObject AddCircleButton(string sprBkgId, string sprIconId, UIEventListener.VoidDelegate OnClick, bool playBtnSfx = true) {
		return AddCircleButton(sprBkgId, sprIconId, atlas, OnClick, playBtnSfx, false);
	}
	/// <summary>
	/// The background takes the button colour and the optional icon child the font colour; an empty
	/// icon id leaves no icon. The "_bkg" suffix lets colorButtons recolour it later.
	/// </summary>
	public GameObject AddCircleButton(string sprBkgId, string sprIconId, UIAtlas altAtlas, UIEventListener.VoidDelegate OnClick, bool playBtnSfx = true, bool hollowButton = false) {
		UISprite sprBkg = NGUI_Helper.AddSprite(gameObject, altAtlas, sprBkgId);
		sprBkg.color = Config.color_buttons;
		UISprite sprIcon = null;
		if(sprIconId != string.Empty) {
			sprIcon = NGUI_Helper.AddSprite(sprBkg.gameObject, altAtlas, sprIconId);
			sprIcon.color = Config.color_fonts;
		}
		sprBkg.name += "_bkg";

		NGUITools.AddWidgetCollider(sprBkg.gameObject);
		UIButtonScale uiBtnScale = sprBkg.gameObject.AddComponent<UIButtonScale>();
		uiBtnScale.hover = Vector3.one;
		uiBtnScale.pressed = Vector3.one * 0.98f;
		uiBtnScale.duration = 0.01f;

		UIButtonOtherColor uiBtnColor = sprBkg.gameObject.AddComponent<UIButtonOtherColor>();
		uiBtnColor.hover = uiBtnColor.disabledColor = sprBkg.color;
		uiBtnColor.pressed = Color.red;
		uiBtnColor.duration = 0.01f;
		// Icon colours invert on press unless hollowButton is set; with no icon there is no second
		// sprite to recolour.
		if(sprIcon != null) {
			uiBtnColor.otherSprite = sprIcon.gameObject;
			uiBtnColor.invertColors = !hollowButton;
		}

		UIEventListener.Get (uiBtnColor.gameObject).onClick += OnClick;
		// The click sound handler is added after OnClick, so it runs after it.
		if (playBtnSfx) {
			UIEventListener.Get(uiBtnColor.gameObject).onClick += (GameObject go) => {
				Sfx.Play (Vector3.zero, "sfxUiBtn");
			};
		}
		return sprBkg.gameObject;
	}
	
	/// <summary>
	/// Divides the screen width into equal slots and centres one target in each at height y.
	/// Example: 3 targets on a width of 900 land at x = -300, 0 and 300; a null entry still keeps
	/// its slot.
	/// </summary>
	public void ArrangeHorizontal(float y, params GameObject[] goTargets) {
		Vector2 screenSize = NGUI_Helper.GetScreenSize(guiManager.panelRoot.GetComponent<UIRoot>());
		float space = screenSize.x / goTargets.Length;

		for (int i = 0; i < goTargets.Length; i++) {
			float x = i * space + space * 0.5f - screenSize.x * 0.5f;
			if(goTargets[i] != null) {
				goTargets[i].transform.localPosition = new Vector3(x, y, 0);
			}
		}
	}
	public UIButton AddButtonFade(string spriteId_base, string spriteId_fadeTo, UIEventListener.VoidDelegate OnClick) {
		return AddButtonFade(spriteId_base, spriteId_fadeTo, 0.08f, 0.04f, OnClick);
	}
	/// <summary>
	/// The overlay starts transparent above the base button. A click fades it in over timeFade,
	/// waits timeFade + timeStay real seconds, then calls OnClick with the overlay's GameObject
	/// rather than the button's.
	/// </summary>
	public UIButton AddButtonFade(string spriteId_base, string spriteId_fadeTo, float timeFade, float timeStay, UIEventListener.VoidDelegate OnClick) {
		UISprite spr = AddSprite(spriteId_fadeTo);
		spr.alpha = 0;

		UIButton btn = AddButton(spriteId_base, (GameObject go) => {
			cmpEmpty.StartCoroutine(IActivateButtonFade(spr.gameObject, spr, timeFade, timeStay, OnClick));
		});

		// Depths 1 and 2 keep the overlay drawn above the base sprite.
		btn.GetComponent<UIWidget>().depth = 1;
		spr.transform.parent = btn.transform;
		spr.depth = 2;

		list_button_fade.Add(btn);
		return btn;
	}
	IEnumerator IActivateButtonFade(GameObject go, UISprite spr, float timeFade, float timeStay, UIEventListener.VoidDelegate OnClick) {
		TweenAlpha.Begin(spr.gameObject, timeFade, 1);
		yield return cmpEmpty.StartCoroutine(CoroutineUtil.WaitForRealSeconds(timeFade + timeStay));
		OnClick(go);
	}

	/// <summary>
	/// Refreshes the collider after the pivot change so the hit area follows the sprite.
	/// </summary>
	public void SetPivot(UIButton item, UIWidget.Pivot side) {
		SetPivot(item.gameObject.GetComponent<UISprite>(), side);
		NGUITools.AddWidgetCollider(item.gameObject);
	}
	public void SetPivot(UIWidget item, UIWidget.Pivot side) {
		item.pivot = side;
	}
	public void SetAnchor(UIButton item, UIAnchor.Side side, Vector2 pixelOffset) {
		SetAnchor(item.gameObject, side, pixelOffset);
		NGUITools.AddWidgetCollider(item.gameObject);
	}
	public void SetAnchor(UISprite item, UIAnchor.Side side, Vector2 pixelOffset) {
		SetAnchor(item.gameObject, side, pixelOffset);
	}
	public void SetAnchor(UILabel item, UIAnchor.Side side, Vector2 pixelOffset) {
		SetAnchor(item.gameObject, side, pixelOffset);
	}
	/// <summary>
	/// Anchors are placed relative to this state's root object.
	/// </summary>
	public void SetAnchor(GameObject go, UIAnchor.Side side, Vector2 pixelOffset) {
		UIAnchor anchor = go.AddComponent<UIAnchor>();
		anchor.container = gameObject;
		anchor.side = side;
		anchor.pixelOffset = pixelOffset;
	}
	/// <summary>
	/// Jumps the widget to the given scale, then bounces back to 1 over 0.3 seconds.
	/// </summary>
	public void WiggleScale(UIWidget widget, float scale) {
		widget.transform.localScale = Vector3.one * scale;
		widget.transform.DOScale(Vector3.one, 0.3f).SetEase (Ease.OutBounce);
	}
	protected void SetBackButtonFunctionallity(UIEventListener.VoidDelegate backBtn) {
		backButtonFunction = backBtn;
	}
}
