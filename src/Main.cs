using UnityEngine;

/// <summary>
/// The program's start. It initialises the services, creates what the scene holds (the main
/// camera, the GUI root and its camera, the ball), builds the menu states and opens home.
/// </summary>
public class Main : MonoBehaviour
{
	public static Main instance = null;
	public static GuiManager guiManager = null;
	public static Ball ball = null;

	// Settings: the ads config and its image ship beside the program; the ids and the key are
	// placeholders, not working values.
	public string adsConfigUrl = "file://StreamingAssets/adsconfig.txt";
	public string[] adPluginIds = new string[] {
		"admob-banner-id-placeholder", "admob-interstitial-id-placeholder",
		"chartboost-app-id-placeholder", "chartboost-signature-placeholder",
		"inmobi-banner-id-placeholder", "inmobi-interstitial-id-placeholder", "inmobi-reward-id-placeholder" };
	public string storeKey = "store-public-key-placeholder";
	public string[] productIds = new string[] { "iap_remove_ads" };

	// Art a scene would hand in; the stand-in has none.
	public UIAtlas atlas = null;
	public UIAtlas creditsAtlas = null;
	public UIFont fontAlphabetical = null;
	public UIFont fontNumerical = null;
	public GameObject uiLogo = null;
	public Texture2D capturedImage = null;

	private UICamera uiCamera;
	private Transform world;

	void Start() {
		instance = this;
		uiLogo = Resources.Load("Logo") as GameObject;

		CALVAVEX_Ads.Init(adsConfigUrl, true, adPluginIds, OnAdsConnected, CrossPromotionAllowedToReopen, OnCrossPromotionPanel);
		CALVAVEX_IAP.Init(storeKey, productIds, OnStoreConnected);
		CALVAVEX_ScoresAndAchievements.Init();

		GameObject goCamera = new GameObject("Main Camera", typeof(Camera));
		goCamera.tag = "MainCamera";
		world = new GameObject("World").transform;
		ball = new GameObject("Ball").AddComponent<Ball>();

		// The GUI camera sees one unit a pixel of the root's height.
		GameObject goRoot = new GameObject("UI Root");
		goRoot.layer = 5;
		UIRoot uiRoot = goRoot.AddComponent<UIRoot>();
		GameObject goGuiCamera = new GameObject("Camera", typeof(Camera));
		goGuiCamera.transform.parent = goRoot.transform;
		goGuiCamera.transform.localPosition = Vector3.back * 1000;
		goGuiCamera.GetComponent<Camera>().orthographicSize = uiRoot.activeHeight * 0.5f;
		uiCamera = goGuiCamera.AddComponent<UICamera>();

		guiManager = new GuiManager(goRoot);
		GuiStateBase[] states = new GuiStateBase[] {
			new GuiStateHome("home", atlas, fontAlphabetical, fontNumerical),
			new GuiStateSettings("settings", atlas, fontAlphabetical, fontNumerical),
			new GuiStateEnd("end", atlas, fontAlphabetical, fontNumerical),
			new GuiStateMissionOk("missionOk", atlas, fontAlphabetical, fontNumerical),
			new GuiStateGameCenter("gameCenter", atlas, fontAlphabetical, fontNumerical) };
		foreach (GuiStateBase state in states) {
			GameObject goState = new GameObject(state.id);
			goState.transform.parent = goRoot.transform;
			state.SetupManager(guiManager, goState);
			state.Init();
			guiManager.AddState(state);
		}
		guiManager.Goto("home");
	}

	void Update() {
		guiManager.Update();
	}

	/// <summary>
	/// Removes what a run left in the world.
	/// </summary>
	public static void Clear() {
		foreach (Transform item in instance.world) {
			Destroy(item.gameObject);
		}
	}

	void OnAdsConnected(bool connected) {
		if (connected && Config.showAds) CALVAVEX_Ads.ShowBanner();
	}

	// Android offers no restore button: ads go when the store reports the product owned.
	void OnStoreConnected(bool connected) {
		if (connected && !Config.removeAdsPurchased && CALVAVEX_IAP.IsProductPurchased("iap_remove_ads")) {
			Config.removeAdsPurchased = true;
			CALVAVEX_Ads.HideBanner(true);
			guiManager.RefreshScreen();
		}
	}

	bool CrossPromotionAllowedToReopen() {
		return true;
	}

	// The menus take no taps while the cross promotion is open over them.
	void OnCrossPromotionPanel(bool open) {
		uiCamera.enabled = !open;
	}
}
