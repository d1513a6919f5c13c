/*
 * Moves a sprite from a world point, projected into GUI space, toward a local GUI target as tween
 * goes from 0 to 1. The projection is recomputed on each write, so the start follows the camera.
 * The sprite fades in over the first 5% of the tween and fades out over the last 5%.
 */
using UnityEngine;

public class UiTweenUpScore
{
	public UISprite sprite;
	public Vector3 posWorld = Vector3.zero;
	public Vector3 posLocalTarget = Vector3.zero;


	private UIRoot uiRoot;

	public UiTweenUpScore(GuiStateBase guiState, string sprId)
	{
		this.sprite = guiState.AddSprite(sprId);

		this.uiRoot = Main.guiManager.panelRoot.GetComponent<UIRoot>();
	}
	
	private float _tween = 0f;
	public float tween
	{
		get
		{
			return _tween;
		}
		set
		{
			_tween = value;

			if (sprite.enabled)
			{
				// Only runs while the sprite is enabled, so a hidden sprite skips the projection
				// and colour work.
				var posCurrent = NGUI_Helper.GetWorldPosViaWorldCamToGuiCam(uiRoot, Camera.main, posWorld);
				sprite.transform.localPosition = posCurrent + (posLocalTarget - posCurrent) * value;
				sprite.transform.localScale = Vector3.one * 0.7f;


				float timeFadeIn = 0.05f;
				float timeFadeOut = 0.95f;
				float alpha = value;

				if (value <= timeFadeIn)
				{
					alpha = value / timeFadeIn;
				}
				else if (value <= timeFadeOut)
				{
					alpha = 1f;
				}
				else
				{
					alpha = 1f - ((value - timeFadeOut) / (1f - timeFadeOut));
				}

				// The linear alpha is eased into the range 0 to 0.8. For example, tween 0.025
				// gives 0.5, and InOutCubic at 0.5 gives 0.4.
				alpha = DG.Tweening.DOVirtual.EasedValue(0f, 0.8f, alpha, DG.Tweening.Ease.InOutCubic);

				sprite.color = Color.Lerp(Config.color_points, Config.color_fonts, value);
				sprite.alpha = alpha;
			}
		}
	}

	public bool enabled
	{
		get
		{
			return sprite.enabled;
		}
		set
		{
			sprite.enabled = value;
		}
	}
}
