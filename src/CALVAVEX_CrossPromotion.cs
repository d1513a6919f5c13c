using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Full-screen cross promotion image shown over the game at most once per cooldown, which opens a
/// store link when tapped.
/// </summary>
public class CALVAVEX_CrossPromotion : MonoBehaviour 
{
	#region Private Fields

	public static CALVAVEX_CrossPromotion Instance;
	private static float tempCooldownRemaining;
	
	private Camera cam;
	
	private GameObject Container;
	private Transform displayQuad;
	private Transform tickButton;
	private Transform crossButton;
	
	private string bannerURL = string.Empty;
	private string linkURL = string.Empty;
	
	private Texture2D bannerTexture;
	private float bannerWidth;
	private float bannerHeight;
	
	private Material displayMaterial;
	private Material[] materials;
	private Color fadeColor = new Color(1,1,1,0);
	
	private bool fading;
	private bool fadeIn;
	
	private DateTime appLostFocusTime;
	
	#endregion// Private Fields

	#region Public Fields

	[HideInInspector]
	public static bool IsBannerOpen = false;
	
	//Set this to the number of hours you want to have elapse between cross promotion banners
	public static float hoursBetweenCrossPromoBanners = 24;
	
	public static Action<bool> CrossPromotionPanelActive;
	public static Func<bool> CrossPromotionPanelAllowedToOpen;
	
	#endregion
	
	#region MonoBehaviour Methods

	void Awake()
	{
		// Expects the prefab layout: child 0 is the container, and its children are the quad, the
		// tick button and the cross button, in that order.
		Container = transform.GetChild(0).gameObject;
		displayQuad = Container.transform.GetChild(0);
		tickButton = Container.transform.GetChild(1);
		crossButton = Container.transform.GetChild(2);
		
		cam = GetComponent<Camera>();
		
		// Reading .material gives each renderer its own material instance, so the fades below do
		// not change the shared asset.
		displayMaterial = displayQuad.gameObject.GetComponent<MeshRenderer>().material;
		
		//Set fade at start
		Renderer[] rends = Container.GetComponentsInChildren<Renderer>(true);
		materials = new Material[rends.Length];
		for (int i = 0; i < materials.Length; i++)
		{
			materials[i] = rends[i].material;
			materials[i].color = fadeColor;
		}
		
		Container.SetActive(false);
	}
	
	void Update()
	{
		if (fading) //If the display is currently fading in or out
		{
			if (fadeIn) //If the display is fading in
			{
				// A rate of 3 per second makes a full fade take about a third of a second;
				// unscaled time is used because timeScale is 0 while the banner is open.
				fadeColor.a += Time.unscaledDeltaTime * 3;
				if (fadeColor.a >= 1)
				{
					fadeColor.a = 1;
					fading = false; // End the fade
				}
			}
			else //If the display is fading out
			{
				fadeColor.a -= Time.unscaledDeltaTime * 3;
				if (fadeColor.a <= 0)
				{
					fadeColor.a = 0;
					fading = false; // End the fade
				
					//Destroy the banner
					DestroyBanner();
				}
			}				
			
			//Assigns the fade alpha to the banner plane materials
			for (int i = 0; i < materials.Length; i++)
				materials[i].color = fadeColor;
		}
		else if (Container.activeSelf)
		{
			// Taps are only handled once the fade-in is over, so a tap cannot close the banner
			// mid-fade.
			if (Input.GetMouseButtonUp(0))
			{
				//Check if the click was on the banner
				if (Mathf.Abs(Input.mousePosition.x - Screen.width * 0.5f) < bannerWidth * 0.5f)
				{
					if (Mathf.Abs(Input.mousePosition.y - Screen.height * 0.5f) < bannerHeight * 0.5f)
					{
						// The cross button is tested in world space with a 0.1 unit radius; a tap
						// on the banner outside it opens the link.
						Vector3 projectedPos = cam.ScreenToWorldPoint(Input.mousePosition);
						//Cross button clicked - Close without opening the link
						if (Mathf.Abs(projectedPos.x - crossButton.position.x) < 0.1f)
						{
							if (Mathf.Abs(projectedPos.y - crossButton.position.y) < 0.1f)
							{
								if (CALVAVEXWrappersCore.LogLevel > LogLevel.Warnings)
									Debug.Log("CALVAVEX Cross Promotion: Closed without openning link.");
								CloseBanner();
								return;
							}
						}
						
						if (CALVAVEXWrappersCore.LogLevel > LogLevel.Warnings)
							Debug.Log("CALVAVEX Cross Promotion: Opened link to cross promotion\n" + linkURL);
						GoToLink();
						CloseBanner();
					}
				}
			}
			//When user presses back button on device
			else if (Input.GetKeyDown(KeyCode.Escape))
			{
				CloseBanner();
			}
		}
	}
	
	#endregion
	
	#region Private Static Methods
	
	private static bool IsPastCooldown(out float timeRemaining)
	{
		string lastViewed = PlayerPrefs.GetString("CrossPromoTime", string.Empty);
		// No stored time means the banner has never been closed, so there is no cooldown.
		if (lastViewed == string.Empty)
		{
			timeRemaining = 0;
			return true;
		}
		// The time is read in the invariant culture it is stored in; a text that does not read
		// gives DateTime.MinValue, long past the cooldown.
		DateTime lastViewedTime;
		DateTime.TryParse(lastViewed, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out lastViewedTime);
		// Example: with 24 hours and a last view 30 hours ago, timeRemaining is -6, so the
		// cooldown is over.
		timeRemaining = hoursBetweenCrossPromoBanners - (float)(DateTime.UtcNow - lastViewedTime).TotalHours;
		return timeRemaining < 0;
	}
	
	private static void StoreWasViewed()
	{
		// The time is stored on close, not on open, so the cooldown counts from when the player
		// dismissed it.
		PlayerPrefs.SetString("CrossPromoTime", DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture));
	}
	
	#endregion
	
	#region Public Methods
	
	public static void InitCrossPromotion()
	{
		if (Instance == null)
		{
			Instance = (Instantiate(Resources.Load("CrossPromotionPanel")) as GameObject).GetComponent<CALVAVEX_CrossPromotion>();
			DontDestroyOnLoad(Instance.gameObject);
			// The panel persists across scene loads and is hidden from the hierarchy and not
			// saved.
			Instance.gameObject.hideFlags = HideFlags.HideAndDontSave;
		}
	}
	
	public static void CreateCrossPromotion(string bannerURL, string linkURL)
	{
		InitCrossPromotion ();
		// The very first call after install only sets this flag, so no banner is shown until a
		// later call.
		if (PlayerPrefs.GetInt("CrossPromoTimeFirst", 0) == 0)
		{
			PlayerPrefs.SetInt("CrossPromoTimeFirst", 1);
			if (CALVAVEXWrappersCore.LogLevel > LogLevel.Warnings)
				Debug.Log("CALVAVEX Cross Promotion: Aborted early - First time app started (We won't bother players until second attempt)");
			return;
		}
		
		if (!IsPastCooldown(out tempCooldownRemaining))
		{
			if (CALVAVEXWrappersCore.LogLevel > LogLevel.Warnings)
				Debug.Log("CALVAVEX Cross Promotion: Aborted early - Cooldown remaining: " + tempCooldownRemaining);
			// Only a banner still open is closed here, so an aborted attempt keeps the stored view
			// time and does not start the cooldown again.
			if (IsBannerOpen) Instance.CloseBanner();
			return;
		}
		
		if (string.IsNullOrEmpty(bannerURL) || string.IsNullOrEmpty(linkURL))
		{
			if (CALVAVEXWrappersCore.LogLevel > LogLevel.Warnings)
				Debug.Log("CALVAVEX Cross Promotion: Aborted early - Image URL or link URL empty");
			return;
		}
		Instance.bannerURL = bannerURL;
		Instance.linkURL = linkURL;
		
		Instance.gameObject.SetActive(true);
		Instance.StartCoroutine(Instance.PullCrossPromoData());	
	}
	
	IEnumerator PullCrossPromoData()
	{
		if (Container.activeSelf)
		{
			yield break; //Abort if a cross promo popup is already open
		}

		Debug.Log ("Checking for cross promotions");
		WWW imageWWW = new WWW(bannerURL);
		yield return imageWWW;

		if (!string.IsNullOrEmpty(imageWWW.error))
		{
			if (CALVAVEXWrappersCore.LogLevel > LogLevel.None)
				Debug.Log("CALVAVEX Cross Promotion: Closed - Could not get cross promo image\n" + bannerURL + "\nError: " + imageWWW.error);
			imageWWW.Dispose();
			CloseBanner ();
			yield break;
		}
		//Ensures that the image was loaded
		if (imageWWW.texture == null)
		{
			if (CALVAVEXWrappersCore.LogLevel > LogLevel.None)
				Debug.Log("CALVAVEX Cross Promotion: Closed - Cross promo image corrupted or misssing\n" + bannerURL);
			imageWWW.Dispose();
			CloseBanner ();
			yield break;
		}
		
		bannerTexture = imageWWW.texture;
		imageWWW.Dispose(); // The request is released once its image is read
		bannerTexture.wrapMode = TextureWrapMode.Clamp;
		displayMaterial.mainTexture = bannerTexture;
		
		// The image is fitted to 95% of the screen height; if it is too wide, it is scaled down to
		// 95% of the width, keeping its aspect ratio.
		float ratio = (float)bannerTexture.width / bannerTexture.height;
		bannerHeight = Screen.height * 0.95f;
		bannerWidth = bannerHeight * ratio;
		
		if (bannerWidth > Screen.width * 0.95f)
		{
			ratio = Screen.width * 0.95f / bannerWidth;
			bannerWidth *= ratio;
			bannerHeight *= ratio;
		}
		
		// The scale is in screen-height units, so the quad's height in world units matches the
		// camera's view height.
		displayQuad.localScale = new Vector3(bannerWidth / Screen.height, bannerHeight / Screen.height, 1);
		// The buttons sit 0.05 units in from the bottom corners and at z -1, in front of the quad.
		tickButton.localPosition = new Vector3(displayQuad.localScale.x * 0.5f - 0.05f, -displayQuad.localScale.y * 0.5f + 0.05f, -1);
		crossButton.localPosition = new Vector3(-displayQuad.localScale.x * 0.5f + 0.05f, -displayQuad.localScale.y * 0.5f + 0.05f, -1);

		if (CALVAVEXWrappersCore.LogLevel > LogLevel.None)
			Debug.Log ("CALVAVEX Cross Promotion: Opened successfully");
		Instance.OpenBanner();
	}
	
	#endregion

	#region Public Methods
	
	private void OpenBanner()
	{
		if (Container.activeSelf)
		{
			//Abort if a cross promo popup is already open
			return;
		}
		Instance.gameObject.SetActive(true);
		
		// The game is paused while the banner is shown; DestroyBanner sets timeScale back to 1
		// after the fade-out of an open banner.
		Time.timeScale = 0;
		Container.SetActive(true);
		if (CrossPromotionPanelActive != null)
			CrossPromotionPanelActive(true);
		IsBannerOpen = true;
		fading = true;
		fadeIn = true;
	}
	
	public void CloseBanner()
	{
		StoreWasViewed();
		fading = true;
		fadeIn = false;
	}
	
	/// <summary>
	/// Runs when the fade-out ends and returns the scene to normal: unpauses if the banner was open
	/// (and so had paused the game), frees the texture and hides the panel.
	/// </summary>
	private static void DestroyBanner()
	{
		if (IsBannerOpen) Time.timeScale = 1;
		IsBannerOpen = false;
		if (Instance != null)
		{
			if (Instance.bannerTexture != null)
			{
				Destroy(Instance.bannerTexture);
			}
			
			// The object stays active, so that it still hears the focus coming back.
			Instance.Container.SetActive(false);
			if (CrossPromotionPanelActive != null)
				CrossPromotionPanelActive(false);
		}
	}
	
	public static void Abort()
	{
		if (Instance == null)
			return;
		
		if (CALVAVEXWrappersCore.LogLevel > LogLevel.Warnings)
			Debug.Log("CALVAVEX Cross Promotion: Cross promotion aborted");
		
		// Stopping the coroutines first keeps a pending download from opening the banner after the
		// abort.
		Instance.StopAllCoroutines();
		Instance.CloseBanner();
	}
	
	public void GoToLink()
	{
		Application.OpenURL(linkURL);
	}
	
	#endregion
	
	private void OnApplicationFocus(bool focussed)
	{
		if (!focussed)
			appLostFocusTime = DateTime.UtcNow;
		else
		{
			// A new banner is only tried after more than 30 seconds away, reusing the last URLs,
			// and only if the game allows it.
			if ((DateTime.UtcNow - appLostFocusTime).TotalMinutes > 0.5
				&& CALVAVEX_Ads.CanShowAds
				&& IsPastCooldown(out tempCooldownRemaining)
				&& CrossPromotionPanelAllowedToOpen != null
				&& CrossPromotionPanelAllowedToOpen())
			{
				CreateCrossPromotion(bannerURL, linkURL);
			}
		}
	}
}
