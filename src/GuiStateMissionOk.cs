/*
 * Shows the mission-complete screen. Init builds a full-screen background, title and copy labels,
 * a circle holding the reward labels, and an invisible full-screen button that moves to the "end"
 * state. Enter fills the labels from MissionManager.current and adds that reward to
 * Statistics.pickupsTotal. It then calls MissionManager.MissionComplete, fades the background in
 * and pops the circle in after a delay. Skipping, by tap or back button, is ignored while that
 * pop-in tween is playing.
 */
using UnityEngine;
using DG.Tweening;

public class GuiStateMissionOk : GuiStateBase
{
	UISprite sprBkg;
	
	UILabel txtMissionTitle;
	UILabel txtMissionCopy;
	
	UISprite sprCircle;
	UILabel txtMissionComplete;
	
	UILabel txtValueReward;
	
	public GuiStateMissionOk( string id, UIAtlas atlas, UIFont uiFontAlphabetical, UIFont uiFontNumeric ) : base( id, atlas, uiFontAlphabetical, uiFontNumeric ) { }
	
	public override void Init()
	{
		base.Init();
		Vector2 screenSize = NGUI_Helper.GetScreenSize( guiManager.panelRoot.GetComponent<UIRoot>() );
		
		SetBackButtonFunctionallity( OnClickSkip );

		// background -2
		sprBkg = AddSprite("ui_background_fill");	sprBkg.depth = -2;
		// The extra 32 units make the background overshoot each edge by 16, so no gap shows at the
		// borders.
		sprBkg.width = (int)screenSize.x + 32;
		sprBkg.height = (int)screenSize.y + 32;

		// background -1
		sprCircle = AddSprite( "ui_buttonLarge" );	sprCircle.width = sprCircle.height = 350 + 10; sprCircle.depth = -1;
		sprCircle.name = "bkgCircle";
		
		// MissionTitle
		txtMissionTitle = AddText( fontAlphabetical, (int)(screenSize.x*0.95f) );
		txtMissionTitle.text = "MISSION TITLE";
		txtMissionTitle.fontSize = 32;
		txtMissionTitle.width = (int)(screenSize.x*0.90f);
		
		// MissionCopy
		txtMissionCopy = AddText( fontAlphabetical, (int)(screenSize.x*0.95f), 250 );
		txtMissionCopy.text = "";
		txtMissionCopy.fontSize = 64;
		txtMissionCopy.pivot = UIWidget.Pivot.Top;
		
		txtMissionComplete = AddText( fontAlphabetical );
		txtMissionComplete.text = "MISSION\n COMPLETE! \n\nREWARD";
		txtMissionComplete.fontSize = 36;
		// Parenting the reward labels to the circle makes them scale with its pop-in tween.
		txtMissionComplete.transform.parent = sprCircle.transform;
		txtMissionComplete.name += "_icon";
		
		txtValueReward = AddText( fontNumerical );
		txtValueReward.text = "";
		txtValueReward.fontSize = 64;
		txtValueReward.alignment = NGUIText.Alignment.Left;
		txtValueReward.transform.parent = sprCircle.transform;
		txtValueReward.name += "_icon";
		txtValueReward.gameObject.AddComponent<CmpCoinAnimator>();
		
		// Dummy trigger
		GameObject go = new GameObject( "btnDebug" );
		go.transform.parent = gameObject.transform;
		go.layer = gameObject.layer;
		
		UIButton btn = go.AddComponent<UIButton>();
		
		// add event handler
		UIEventListener.Get(btn.gameObject).onClick += OnClickSkip;
		
		// add collider
		NGUITools.AddWidgetCollider(go);
		
		// bounds
		BoxCollider boxCol = btn.GetComponent<BoxCollider>();
		// A screen-sized, centred collider means a tap anywhere on the screen calls OnClickSkip.
		boxCol.size = new Vector3(screenSize.x, screenSize.y, 1);
		boxCol.center = Vector3.zero;
	}
	
	/// <summary>
	/// Holds the circle's pop-in tween so OnClickSkip can refuse to skip while it runs.
	/// </summary>
	Tween buttonTween;
	
	void OnClickSkip( GameObject go )
	{
		// Taps and the back button do nothing while the pop-in is still playing.
		if( buttonTween != null && buttonTween.IsPlaying() )
			return;
			
		Sfx.Play(Vector3.zero, "sfxUiBtn");
		Goto("end",true);
	}
	
	public override void Enter()
	{
		base.Enter();
		
		Sfx.PlayMusic("musicEnd", false, true);
		Sfx.Play("sfxUiReward");
		
		txtMissionTitle.text = MissionManager.current.title;
		txtMissionCopy.text = MissionManager.current.copy;
		 
		txtMissionTitle.transform.localPosition = Vector3.up * 484;
		txtMissionCopy.transform.localPosition = Vector3.up * 450;
		txtMissionComplete.transform.localPosition = Vector3.up * 30;
		txtValueReward.transform.localPosition = Vector3.up * -80;
		
		txtValueReward.text = "*" + MissionManager.current.reward.ToString();
		
		// The reward is added every time Enter runs.
		Statistics.pickupsTotal += MissionManager.current.reward;
		
		Sfx.Play("sfxUiReward");
		
		sprBkg.color = Config.color_background;
		sprBkg.alpha = 0;
		// Fades the background alpha from 0 to Config.backgroundAlpha over one second.
		// SetUpdate(true) lets the tween run regardless of Time.timeScale.
		DOTween.To(()=> sprBkg.alpha, x=> sprBkg.alpha = x, Config.backgroundAlpha, 1f).SetUpdate(true);
		
		// Called only after the title, copy and reward have been read from MissionManager.current.
		MissionManager.MissionComplete();
		
		sprCircle.cachedTransform.localScale = Vector3.zero;
		// The circle starts at scale zero, waits 0.75 s, then grows to 1 over 0.375 s with an
		// OutBack overshoot.
		buttonTween = sprCircle.cachedTransform.DOScale(1f, 0.375f).SetEase(Ease.OutBack).SetDelay(0.75f).SetUpdate(true);
		
		sprCircle.color = Config.color_buttons;
		txtMissionComplete.color = Config.color_icons;
		txtValueReward.color = Config.color_icons;
	}
	
	public override void Exit()
	{
		base.Exit();
	}
}
