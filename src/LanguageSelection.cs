using UnityEngine;

/// <summary>
/// Very simple script used to select the current language used by Localization.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	/// <summary>
	/// The list is filled in Awake so that it is ready before Start hooks up onChange.
	/// </summary>
	void Awake () { mList = GetComponent<UIPopupList>(); Refresh(); }

	/// <summary>
	/// UIPopupList.current is the list raising the change event.
	/// </summary>
	void Start () { EventDelegate.Add(mList.onChange, delegate() { Localization.language = UIPopupList.current.value; }); }

	/// <summary>
	/// Refresh the list of available languages.
	/// </summary>

	public void Refresh ()
	{
		// Nothing happens when no languages are known.
		if (mList != null && Localization.knownLanguages != null)
		{
			mList.items.Clear();
			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
				mList.items.Add(Localization.knownLanguages[i]);
			// The value is set after the items so that it matches one of the entries.
			mList.value = Localization.language;
		}
	}
}
