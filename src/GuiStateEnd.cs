/*
 * Runs the game-over screen: Init builds the labels, buttons and background once, and Enter runs
 * on each visit. Enter lays out the buttons around the ad space, tracks a score-of-one streak,
 * shows or caches an interstitial ad, fades the background in and counts the score and total up
 * through tweens. The tweenScoreText and tweenScoreTotalText properties are the tween targets, and
 * each write to them also rewrites its label. Exit clears every DOTween tween and sets timeScale
 * back to 1.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class GuiStateEnd : GuiStateBase
{
	private GameObject btnReplay;
	private GameObject btnShare;
	private GameObject btnGameCenter;
	private GameObject btnHome;
	private GameObject btnCustomise;

	private UISprite sprCustomiseAlertBkg;
	private UISprite sprCustomiseAlertFill;

	private UISprite sprBkg;

	private UILabel txtTitleDeaths;
	private UILabel txtTitleBest;
	private UILabel txtTitleTotal;
	private UILabel txtTitleScore;
	private UILabel txtValueDeaths;
	private UILabel txtValueBest;
	private UILabel txtValueTotal;
	private UILabel txtValueScore;

	/// <summary>
	/// Counts consecutive rounds that ended with a score of exactly 1. It lives as long as this
	/// state object, so it carries over between visits to the screen.
	/// </summary>
	private int achievementScore1PointInARowCount = 0;

	public GuiStateEnd(string id, UIAtlas atlas, UIFont uiFontAlphabetical, UIFont uiFontNumeric)
		: base(id, atlas, uiFontAlphabetical, uiFontNumeric)
	{
	}

	public override void Init()
	{
		base.Init();

		sprBkg = AddSprite("ui_background_fill");
		sprBkg.depth -= 2;

		Vector2 offset = new Vector2(24f, 24f);
		int fontSizeHeader = 36;
		int fontSizeValue = 70;

		txtTitleDeaths = AddText(fontAlphabetical, -1, -1);
		txtTitleDeaths.fontSize = fontSizeHeader;
		txtTitleDeaths.text = "DEATHS";
		txtTitleDeaths.name = "txtTitleDeaths";

		txtTitleBest = AddText(fontAlphabetical, -1, -1);
		txtTitleBest.fontSize = fontSizeHeader;
		txtTitleBest.text = "BEST";
		txtTitleBest.name = "txtTitleBest";

		txtTitleTotal = AddText(fontAlphabetical, -1, -1);
		txtTitleTotal.fontSize = fontSizeHeader;
		txtTitleTotal.text = "TOTAL";
		txtTitleTotal.name = "txtTitleTotal";

		txtTitleScore = AddText(fontAlphabetical, -1, -1);
		txtTitleScore.fontSize = fontSizeHeader;
		txtTitleScore.text = "SCORE";
		txtTitleScore.name = "txtTitleScore";


		txtValueDeaths = AddText(fontNumerical, -1, -1);
		txtValueDeaths.fontSize = fontSizeValue;
		txtValueDeaths.text = string.Empty;
		txtValueDeaths.name = "txtValueDeaths";


		txtValueTotal = AddText(fontNumerical, -1, -1);
		txtValueTotal.fontSize = fontSizeValue;
		txtValueTotal.text = string.Empty;
		txtValueTotal.name = "txtValueTotal";

		txtValueBest = AddText(fontNumerical, -1, -1);
		txtValueBest.fontSize = fontSizeValue;
		// Placeholder only, since Enter overwrites it with the best score.
		txtValueBest.text = "999";
		txtValueBest.name = "txtValueBest";

		txtValueScore = AddText(fontNumerical, -1, -1);
		txtValueScore.fontSize = 120;
		txtValueScore.text = string.Empty;
		txtValueScore.name = "txtValueScore";


		txtTitleDeaths.alignment = NGUIText.Alignment.Left;
		NGUI_Helper.SetPivot(txtTitleDeaths, UIWidget.Pivot.TopLeft);
		NGUI_Helper.SetAnchor(txtTitleDeaths, UIAnchor.Side.TopLeft, new Vector2(offset.x, -offset.y));

		txtTitleTotal.alignment = NGUIText.Alignment.Right;
		NGUI_Helper.SetPivot(txtTitleTotal, UIWidget.Pivot.TopRight);
		NGUI_Helper.SetAnchor(txtTitleTotal, UIAnchor.Side.TopRight, new Vector2(-offset.x, -offset.y));

		txtTitleBest.alignment = NGUIText.Alignment.Center;
		NGUI_Helper.SetPivot(txtTitleBest, UIWidget.Pivot.Top);
		NGUI_Helper.SetAnchor(txtTitleBest, UIAnchor.Side.Top, new Vector2(0f, -offset.y));

		txtTitleScore.alignment = NGUIText.Alignment.Center;
		NGUI_Helper.SetPivot(txtTitleScore, UIWidget.Pivot.Top);


		txtValueDeaths.alignment = NGUIText.Alignment.Left;
		NGUI_Helper.SetPivot(txtValueDeaths, UIWidget.Pivot.TopLeft);
		txtValueDeaths.transform.parent = txtTitleDeaths.transform;
		// Puts each value label below its header: a 36-size header gives -36 + 11 = -25 local
		// units.
		txtValueDeaths.transform.localPosition = new Vector3(0f, -txtTitleDeaths.fontSize + 11);

		txtValueTotal.alignment = NGUIText.Alignment.Right;
		NGUI_Helper.SetPivot(txtValueTotal, UIWidget.Pivot.TopRight);
		txtValueTotal.transform.parent = txtTitleTotal.transform;
		txtValueTotal.transform.localPosition = new Vector3(0f, -txtTitleDeaths.fontSize + 11);

		txtValueBest.alignment = NGUIText.Alignment.Center;
		NGUI_Helper.SetPivot(txtValueBest, UIWidget.Pivot.Top);
		txtValueBest.transform.parent = txtTitleBest.transform;
		txtValueBest.transform.localPosition = new Vector3(0f, -txtTitleDeaths.fontSize + 11);

		txtValueScore.alignment = NGUIText.Alignment.Center;
		NGUI_Helper.SetPivot(txtValueScore, UIWidget.Pivot.Top);
		txtValueScore.transform.parent = txtTitleScore.transform;
		// The score value sits only -36 + 24 = -12 below its header, because its own font is the
		// larger 120.
		txtValueScore.transform.localPosition = new Vector3(0f, -txtTitleScore.fontSize + 24);




		// Removes any BoxCollider from the header labels so they don't catch touches meant for the
		// widgets behind them.
		GameObject.Destroy(txtTitleDeaths.GetComponent<BoxCollider>());
		GameObject.Destroy(txtTitleBest.GetComponent<BoxCollider>());
		GameObject.Destroy(txtTitleTotal.GetComponent<BoxCollider>());
		GameObject.Destroy(txtTitleScore.GetComponent<BoxCollider>());

		// The device back action runs the same handler as the home button.
		SetBackButtonFunctionallity(OnClickGoHome);

		btnReplay = AddCircleButton("ui_buttonLarge", "ui_icon_play", OnClickSkip, true);
		btnReplay.transform.localScale = Vector3.one * 0.9f;

		CreateEarnMoreButton();
		btnEarnMore.transform.localPosition = Vector3.up * -28f;

		btnShare = AddCircleButton("ui_buttonSmall", "ui_icon_share", OnClickShare, true);
		btnGameCenter = AddCircleButton("ui_buttonSmall", "ui_icon_controller", OnClickGameCenter, true);
		btnHome = AddCircleButton("ui_buttonSmall", "ui_icon_back", OnClickGoHome, true);
		btnCustomise = AddCustomiseButton(out sprCustomiseAlertBkg, out sprCustomiseAlertFill);
	}

	private void PlaceFontSet(UILabel txtHeader, UILabel txtValue, Vector2 offset, float additionalGap = 0f)
	{
		var fontSize = txtHeader.fontSize;
		txtHeader.transform.localPosition = Vector3.up * -offset.y + Vector3.right * offset.x;
		txtValue.transform.localPosition = Vector3.up * (-offset.y - fontSize - additionalGap) + Vector3.right * offset.x;
	}
	
	private void OnClickSkip(GameObject go)
	{
		Goto("game", true);
	}

	public IEnumerator IExit()
	{
		yield return cmpEmpty.StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.5f));
		Main.guiManager.Goto("game", true);
	}

	public override void Enter()
	{
		base.Enter();

		Sfx.PlayMusic("musicEnd", false, true);

		// Layout is redone on every Enter because it depends on sprAdSpace.height. For example, a
		// 100-unit ad space puts replay at y = -108, earn-more at 142 + 70 = 212 and the score
		// header at 440 + 40 = 480.
		ArrangeHorizontal(Config.ui_pos_bottom, btnHome, btnShare, btnGameCenter, btnCustomise);
		btnReplay.transform.localPosition = Vector3.up * (-(208f - sprAdSpace.height));
		btnEarnMore.transform.localPosition = Vector3.up * (142f + sprAdSpace.height * 0.7f);
		txtTitleScore.transform.localPosition = Vector3.up * (440f + sprAdSpace.height * 0.4f);

		// Unlock fires only when the streak reaches exactly 3. Further 1-point rounds push it to 4
		// and above without calling Unlock again, and any other score resets it to 0.
		if (Statistics.scoreCurrent == 1)
		{
			achievementScore1PointInARowCount++;

			if (achievementScore1PointInARowCount == 3)
				DB.achievements.score1threeTimes.Unlock();
		}
		else
			achievementScore1PointInARowCount = 0;

		// No interstitial is shown when the player arrives from the ad reward screen. If no ad is
		// cached, it only starts caching one for a later visit.
		if (Config.showAds
		&& guiManager.lastStateId != "adReward")
		{
			if (CALVAVEX_Ads.IsInterstitialCached())
				CALVAVEX_Ads.ShowInterstitial(true, Statistics.scoreCurrent, null, null);
			else
				CALVAVEX_Ads.CacheInterstitial(null);
		}

		CheckEarnVisible();


		Vector2 screenSize = NGUI_Helper.GetScreenSize(guiManager.panelRoot.GetComponent<UIRoot>());
		// Sized 32 units larger than the screen in each dimension so the fill covers the edges.
		sprBkg.width = (int)screenSize.x + 32;
		sprBkg.height = (int)screenSize.y + 32;
		sprBkg.color = Config.color_background;
		sprBkg.alpha = 0f;

		// SetUpdate(true) makes this tween ignore Time.timeScale, so the fade from 0 to
		// Config.backgroundAlpha over 1s still runs when game time is slowed or paused.
		DOTween.To(() => sprBkg.alpha, x => sprBkg.alpha = x, Config.backgroundAlpha, 1f)
			.SetUpdate(true);

		
		txtValueDeaths.text = Statistics.deaths.ToString();
		txtValueBest.text = Statistics.scoreBest.ToString();

		EnterCustomiseButton(sprCustomiseAlertBkg, sprCustomiseAlertFill);
		// Resetting the property to 0 before the tween also clears the score label left from the
		// last visit. Scores up to 10 count up in 0.25s and larger ones in 1s.
		tweenScoreText = 0;
		DOTween.To(() => tweenScoreText, x => tweenScoreText = x, Statistics.scoreCurrent, (Statistics.scoreCurrent <= 10) ? 0.25f : 1f)
			.SetUpdate(true);

		// The total counts up only by this round's score. For example, total 120 with current 15
		// animates from 105 to 120.
		tweenScoreTotalText = Statistics.scoreTotal - Statistics.scoreCurrent;

		DOTween.To(() => tweenScoreTotalText, x => tweenScoreTotalText = x, Statistics.scoreTotal, (Statistics.scoreCurrent <= 10) ? 0.25f : 1f)
			.SetUpdate(true);

		DB.tracking.visit_screen_gameover.Track(Statistics.scoreCurrent.ToString(), Statistics.pickupsCurrent.ToString());

		
		System.GC.Collect();
		Resources.UnloadUnusedAssets();

		// The true argument sets the Normal state at once, so the replay button doesn't keep a
		// pressed look from its last click.
		btnReplay.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
	}

	public override void Exit()
	{
		base.Exit();

		// Kills every active DOTween tween, including ones this screen did not start, so no
		// count-up or fade keeps writing to the labels after the screen exits.
		DOTween.Clear(false);
		Time.timeScale = 1f;
	}

	public float tweenScoreText
	{
		get { return _tweenScoreText; }
		set
		{
			_tweenScoreText = value;
			// Each tween step rounds the float for display, for example 7.6 shows as "8".
			txtValueScore.text = Mathf.RoundToInt(value).ToString();
		}
	}
	private float _tweenScoreText = 0;

	public float tweenScoreTotalText
	{
		get { return _tweenScoreTotalText; }
		set
		{
			_tweenScoreTotalText = value;

			txtValueTotal.text = Mathf.RoundToInt(value).ToString();
		}
	}
	private float _tweenScoreTotalText = 0;
}
