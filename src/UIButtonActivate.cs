using UnityEngine;

/// <summary>
/// Set the active state of the target to either true or false when the widget is clicked.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick ()
	{
		// Every click applies the same state; it never toggles. A missing target does nothing.
		if (target != null) NGUITools.SetActive(target, state);
	}
}
