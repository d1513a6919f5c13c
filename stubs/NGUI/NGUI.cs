// Stand-in for the NGUI plugin: widgets keep their state (text, sprite, size, depth, pivot,
// colour, alpha), panels their alpha and clipping, buttons apply their state colours, a click
// reaches UIEventListener through the OnClick message, a tap on the GUI camera goes to the
// front-most visible collider that takes clicks, and a drag moves a scroll view and recentres it.
// Nothing is drawn; atlases and fonts are art and stay empty.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour { }
public class UIFont : MonoBehaviour { }

public class UIDrawCall
{
	public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }
}

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 1280;
	/// <summary>
	/// This is always manualHeight here; in NGUI the active height follows the root's scaling
	/// style, such as the screen height within limits for a flexible root.
	/// </summary>
	public int activeHeight { get { return manualHeight; } }
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	// Centre x, centre y, width, height, in the panel's own units.
	public Vector4 baseClipRegion;
	public Vector2 clipOffset;

	public Transform cachedTransform { get { return transform; } }

	public float finalAlpha { get { return alpha * UIWidget.ParentAlpha(transform); } }

	public bool IsVisible(Vector3 worldPos)
	{
		// Here alpha is not checked and ConstrainButDontClip clips; in NGUI a panel with alpha
		// under 0.001 shows no point, and that mode clips nothing.
		if (clipping == UIDrawCall.Clipping.None) return true;
		Vector3 local = transform.InverseTransformPoint(worldPos);
		return Mathf.Abs(local.x - baseClipRegion.x - clipOffset.x) <= baseClipRegion.z * 0.5f
			&& Mathf.Abs(local.y - baseClipRegion.y - clipOffset.y) <= baseClipRegion.w * 0.5f;
	}
}

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;
	public Pivot pivot = Pivot.Center;

	public float alpha { get { return color.a; } set { color.a = value; } }
	public Transform cachedTransform { get { return transform; } }
	public float finalAlpha { get { return alpha * ParentAlpha(transform); } }

	// Alpha passes down from parent widgets and panels, as NGUI's rectangles do.
	internal static float ParentAlpha(Transform t)
	{
		for (Transform p = t.parent; p != null; p = p.parent)
		{
			UIWidget w = p.GetComponent<UIWidget>();
			if (w != null) return w.finalAlpha;
			UIPanel panel = p.GetComponent<UIPanel>();
			if (panel != null) return panel.finalAlpha;
		}
		return 1;
	}

	// The middle of the widget relative to its position, which the pivot sets.
	public Vector3 localCenter
	{
		get
		{
			int p = (int)pivot;
			return new Vector3((1 - p % 3) * width * 0.5f, (p / 3 - 1) * height * 0.5f, 0);
		}
	}

	/// <summary>
	/// The body is empty here; in NGUI it snaps the widget to whole pixels and may resize it to its
	/// sprite or text.
	/// </summary>
	public void MakePixelPerfect() { }

	public void ResizeCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null) return;
		box.size = new Vector3(width, height, 0);
		box.center = localCenter;
	}
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName = string.Empty;
}

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	public string text = string.Empty;
	public int fontSize = 16;
	public UIFont bitmapFont;
	public Overflow overflowMethod = Overflow.ShrinkContent;
	public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
}

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public GameObject container;
	public Side side = Side.Center;
	public Vector2 pixelOffset = Vector2.zero;
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	void OnClick() { if (onClick != null) onClick(gameObject); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public GameObject tweenTarget;
	public Color hover = new Color(0.882f, 0.784f, 0.588f, 1);
	public Color pressed = new Color(0.717f, 0.639f, 0.482f, 1);
	public Color disabledColor = Color.grey;
	public float duration = 0.2f;

	protected State mState = State.Normal;
	bool mInitDone;
	Color mDefaultColor;

	protected UIWidget targetWidget { get { return (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UIWidget>(); } }

	// Taken from the widget the first time it is needed, as NGUI does.
	public Color defaultColor
	{
		get { Init(); return mDefaultColor; }
		set { Init(); mDefaultColor = value; }
	}

	void Init()
	{
		if (mInitDone) return;
		mInitDone = true;
		UIWidget w = targetWidget;
		mDefaultColor = w != null ? w.color : Color.white;
	}

	protected Color StateColor(State s)
	{
		switch (s)
		{
			case State.Hover: return hover;
			case State.Pressed: return pressed;
			case State.Disabled: return disabledColor;
			default: return defaultColor;
		}
	}

	public virtual void SetState(State newState, bool instant)
	{
		// The colour is set at once and instant is ignored; NGUI tweens the colour over duration
		// unless instant is true.
		mState = newState;
		UIWidget w = targetWidget;
		if (w != null) w.color = StateColor(newState);
	}

	public void UpdateColor(bool instant) { SetState(mState, instant); }
}

public class UIButton : UIButtonColor { }

public class UIButtonScale : MonoBehaviour
{
	/// <summary>
	/// Only the settings are kept here; NGUI's UIButtonScale tweens the target's scale on hover and
	/// press.
	/// </summary>
	public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;
}

public class UIToggle : MonoBehaviour
{
	public bool value;
}

public static class NGUITools
{
	// Fits a box collider to the widget on the object; without a widget the box is empty.
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null) box = go.AddComponent<BoxCollider>();
		UIWidget w = go.GetComponent<UIWidget>();
		// Without a widget the box is zeroed here; NGUI instead fits it to the bounds of the
		// widgets under the object.
		if (w != null) w.ResizeCollider();
		else { box.size = Vector3.zero; box.center = Vector3.zero; }
		return box;
	}

	public static void SetActive(GameObject go, bool state) { go.SetActive(state); }
}

public class TweenAlpha : MonoBehaviour
{
	public float from = 1;
	public float to = 1;
	public float duration = 1;
	float factor;

	public float value
	{
		get { UIWidget w = GetComponent<UIWidget>(); if (w != null) return w.alpha; UIPanel p = GetComponent<UIPanel>(); return p != null ? p.alpha : 1; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.alpha = value; else { UIPanel p = GetComponent<UIPanel>(); if (p != null) p.alpha = value; } }
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = go.GetComponent<TweenAlpha>();
		if (tween == null) tween = go.AddComponent<TweenAlpha>();
		tween.from = tween.value;
		tween.to = alpha;
		tween.duration = duration;
		tween.factor = 0;
		tween.enabled = true;
		if (duration <= 0) { tween.value = alpha; tween.enabled = false; }
		return tween;
	}

	// NGUI's tweens ignore the time scale.
	void Update()
	{
		factor = Mathf.Clamp01(factor + Time.unscaledDeltaTime / duration);
		value = Mathf.Lerp(from, to, factor);
		if (factor >= 1) enabled = false;
	}
}

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

	public Movement movement = Movement.Horizontal;
	public float dragScale = 1;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	public void Press(bool pressed)
	{
		// Releasing only recentres here; NGUI's scroll view also keeps momentum and pulls the
		// content back inside the panel's bounds.
		if (pressed) return;
		UICenterOnChild center = GetComponentInChildren<UICenterOnChild>();
		if (center != null) center.Recenter();
	}

	public void Drag(Vector2 delta)
	{
		if (movement == Movement.Horizontal) delta.y = 0;
		if (movement == Movement.Vertical) delta.x = 0;
		MoveRelative(delta);
	}

	// The panel moves and its clip region moves back, so the region stays still on the screen.
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		panel.clipOffset = panel.clipOffset - (Vector2)relative;
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	UIScrollView Target { get { return scrollView != null ? scrollView : GetComponentInParent<UIScrollView>(); } }

	void OnPress(bool pressed) { if (Target != null) Target.Press(pressed); }
	void OnDrag(Vector2 delta) { if (Target != null) Target.Drag(delta); }
}

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8;
	public float nextPageThreshold = 0;

	// Centres the child nearest to the middle of the clip region.
	public void Recenter()
	{
		UIPanel panel = GetComponentInParent<UIPanel>();
		Vector3 middle = panel.transform.TransformPoint(new Vector3(panel.baseClipRegion.x + panel.clipOffset.x, panel.baseClipRegion.y + panel.clipOffset.y, 0));
		Transform nearest = null;
		foreach (Transform child in transform)
			if (child.gameObject.activeSelf && (nearest == null || Vector3.Distance(child.position, middle) < Vector3.Distance(nearest.position, middle)))
				nearest = child;
		if (nearest != null) CenterOn(nearest);
	}

	public void CenterOn(Transform target)
	{
		// The view jumps into place and springStrength goes unused; NGUI springs the panel there
		// over time.
		UIScrollView view = GetComponentInParent<UIScrollView>();
		UIPanel panel = view.panel;
		Vector3 local = panel.transform.InverseTransformPoint(target.position);
		Vector3 offset = local - new Vector3(panel.baseClipRegion.x + panel.clipOffset.x, panel.baseClipRegion.y + panel.clipOffset.y, local.z);
		if (view.movement == UIScrollView.Movement.Horizontal) offset.y = 0;
		if (view.movement == UIScrollView.Movement.Vertical) offset.x = 0;
		view.MoveRelative(-offset);
	}
}

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string mSelected;

	// Choosing another item raises onChange, with current set to this list meanwhile.
	public string value
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			mSelected = value;
			UIPopupList before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}
}

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback callback;

	public EventDelegate(Callback call) { callback = call; }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		EventDelegate d = new EventDelegate(callback);
		list.Add(d);
		return d;
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray()) d.callback();
	}
}

// The languages are the columns after the key in the first line of a "Localization" CSV text
// resource; with none, no language is known.
public static class Localization
{
	static string[] languages;
	static string current;
	static bool looked;

	static Localization() { Host.resetters.Add(() => { languages = null; current = null; looked = false; }); }

	public static string[] knownLanguages { get { Look(); return languages; } }

	public static string language
	{
		get { Look(); return current; }
		set
		{
			Look();
			if (languages == null || System.Array.IndexOf(languages, value) < 0) return;
			current = value;
			PlayerPrefs.SetString("Language", value);
		}
	}

	static void Look()
	{
		if (looked) return;
		looked = true;
		TextAsset asset = Resources.Load("Localization") as TextAsset;
		if (asset != null) LoadCSV(asset);
	}

	public static bool LoadCSV(TextAsset asset)
	{
		looked = true;
		// Only the header is read here; NGUI also loads each later row as a key with its text in
		// every language.
		string[] header = asset.text.Split('\n')[0].Trim().Split(',');
		if (header.Length < 2) return false;
		languages = new string[header.Length - 1];
		System.Array.Copy(header, 1, languages, 0, languages.Length);
		current = PlayerPrefs.GetString("Language", languages[0]);
		if (System.Array.IndexOf(languages, current) < 0) current = languages[0];
		return true;
	}
}

// Turns a tap on its camera into OnClick on the front-most visible collider that takes clicks.
public class UICamera : MonoBehaviour
{
	void Update()
	{
		// Only a release of the left button counts here, with no press, hover or drag messages,
		// unlike NGUI's UICamera.
		if (!Input.GetMouseButtonUp(0)) return;
		Vector3 point = GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
		GameObject hit = null;
		foreach (GameObject go in Clickables(GetComponentInParent<UIRoot>()))
		{
			BoxCollider box = go.GetComponent<BoxCollider>();
			Vector3 s = go.transform.lossyScale;
			Vector3 c = go.transform.TransformPoint(box.center);
			if (Mathf.Abs(point.x - c.x) > Mathf.Abs(box.size.x * s.x) * 0.5f || Mathf.Abs(point.y - c.y) > Mathf.Abs(box.size.y * s.y) * 0.5f) continue;
			if (hit == null || InFront(go, hit)) hit = go;
		}
		if (hit != null) hit.SendMessage("OnClick");
	}

	static bool InFront(GameObject a, GameObject b)
	{
		float za = a.transform.position.z, zb = b.transform.position.z;
		if (za != zb) return za < zb;
		UIWidget wa = a.GetComponent<UIWidget>(), wb = b.GetComponent<UIWidget>();
		return (wa != null ? wa.depth : 0) > (wb != null ? wb.depth : 0);
	}

	// What is shown and takes a click: an enabled collider, a receiver of OnClick, a visible
	// widget (when there is one) inside the clip regions of its panels.
	public static List<GameObject> Clickables(UIRoot root)
	{
		List<GameObject> found = new List<GameObject>();
		if (root == null) return found;
		foreach (BoxCollider box in root.GetComponentsInChildren<BoxCollider>())
		{
			GameObject go = box.gameObject;
			if (!box.enabled || !IsShown(go)) continue;
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
				if (MonoBehaviour.FindMessage(mb.GetType(), "OnClick") != null) { found.Add(go); break; }
		}
		return found;
	}

	public static bool IsShown(GameObject go)
	{
		if (!go.activeInHierarchy) return false;
		UIWidget w = go.GetComponent<UIWidget>();
		Vector3 at = go.transform.position;
		if (w != null)
		{
			if (!w.enabled || w.finalAlpha < 0.001f) return false;
			at = go.transform.TransformPoint(w.localCenter);
		}
		else if (UIWidget.ParentAlpha(go.transform) < 0.001f) return false;
		foreach (UIPanel panel in go.GetComponentsInParentAll<UIPanel>())
			if (!panel.IsVisible(at)) return false;
		return true;
	}
}

static class NGUIExtensions
{
	internal static List<T> GetComponentsInParentAll<T>(this GameObject go) where T : Component
	{
		List<T> list = new List<T>();
		for (Transform t = go.transform; t != null; t = t.parent)
			list.AddRange(t.gameObject.GetComponents<T>());
		return list;
	}
}
