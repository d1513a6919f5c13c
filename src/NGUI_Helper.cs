using UnityEngine;

/// <summary>
/// Small helpers that build NGUI widgets in code.
/// </summary>
public static class NGUI_Helper
{
	/// <summary>
	/// The root's size in GUI units: its height, and a width of the screen's aspect.
	/// </summary>
	public static Vector2 GetScreenSize(UIRoot root) {
		float height = root.activeHeight;
		return new Vector2(height * Screen.width / Screen.height, height);
	}

	/// <summary>
	/// A child sprite named after its sprite id, on the parent's layer, with a collider.
	/// </summary>
	public static UISprite AddSprite(GameObject parent, UIAtlas atlas, string spriteId) {
		GameObject go = new GameObject(spriteId);
		go.layer = parent.layer;
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		UISprite sprite = go.AddComponent<UISprite>();
		sprite.atlas = atlas;
		sprite.spriteName = spriteId;
		NGUITools.AddWidgetCollider(go);
		return sprite;
	}

	/// <summary>
	/// A clipped panel of the given size with a scroll view; the object under it, which holds the
	/// pages, drags the scroll view.
	/// </summary>
	public static void CreateMaskPanel(GameObject parent, int width, int height, UIScrollView.Movement movement, out UIPanel panel, out UIDragScrollView dragScrollView) {
		GameObject goPanel = new GameObject("MaskPanel");
		goPanel.layer = parent.layer;
		goPanel.transform.parent = parent.transform;
		goPanel.transform.localPosition = Vector3.zero;
		panel = goPanel.AddComponent<UIPanel>();
		panel.clipping = UIDrawCall.Clipping.SoftClip;
		panel.baseClipRegion = new Vector4(0, 0, width, height);
		UIScrollView scrollView = goPanel.AddComponent<UIScrollView>();
		scrollView.movement = movement;

		GameObject goDrag = new GameObject("DragScrollView");
		goDrag.layer = parent.layer;
		goDrag.transform.parent = goPanel.transform;
		goDrag.transform.localPosition = Vector3.zero;
		dragScrollView = goDrag.AddComponent<UIDragScrollView>();
		dragScrollView.scrollView = scrollView;
	}

	public static void SetPivot(UIWidget widget, UIWidget.Pivot pivot) {
		widget.pivot = pivot;
		widget.ResizeCollider();
	}

	public static void SetAnchor(UIWidget widget, UIAnchor.Side side, Vector2 pixelOffset) {
		UIAnchor anchor = widget.gameObject.AddComponent<UIAnchor>();
		anchor.side = side;
		anchor.pixelOffset = pixelOffset;
	}

	/// <summary>
	/// Where a world point seen by the world camera stands on the GUI, in the root's units.
	/// </summary>
	public static Vector3 GetWorldPosViaWorldCamToGuiCam(UIRoot root, Camera worldCamera, Vector3 posWorld) {
		Vector3 posScreen = worldCamera.WorldToScreenPoint(posWorld);
		Camera guiCamera = root.GetComponentInChildren<Camera>();
		Vector3 posLocal = root.transform.InverseTransformPoint(guiCamera.ScreenToWorldPoint(new Vector3(posScreen.x, posScreen.y, 0)));
		posLocal.z = 0;
		return posLocal;
	}
}
