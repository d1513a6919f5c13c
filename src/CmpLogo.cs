using UnityEngine;
using System.Collections;
using DG.Tweening;

/// <summary>
/// The studio logo on the home screen: fades its renderers and plays its intro.
/// </summary>
public class CmpLogo : MonoBehaviour
{
	private Vector3 scaleRest = Vector3.zero;

	public void Fade(float from, float to, float time) {
		StopAllCoroutines();
		StartCoroutine(IFade(from, to, time));
	}

	IEnumerator IFade(float from, float to, float time) {
		Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
		for (float t = 0; t < time; t += Time.unscaledDeltaTime) {
			SetAlpha(renderers, Mathf.Lerp(from, to, t / time));
			yield return null;
		}
		SetAlpha(renderers, to);
	}

	void SetAlpha(Renderer[] renderers, float alpha) {
		foreach (Renderer item in renderers) {
			Color color = item.material.color;
			color.a = alpha;
			item.material.color = color;
		}
	}

	/// <summary>
	/// The intro: the logo springs up to its size from a little smaller.
	/// </summary>
	public void Play() {
		if (scaleRest == Vector3.zero) scaleRest = transform.localScale;
		transform.localScale = scaleRest * 0.8f;
		transform.DOScale(scaleRest, 0.5f).SetEase(Ease.OutBack).SetUpdate(true);
	}
}
