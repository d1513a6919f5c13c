using UnityEngine;

/// <summary>
/// A button that also colours a second sprite, its icon, with each state. The icon takes the
/// colour that stands against the background (the pressed colour on the normal background, the
/// normal colour on the pressed one), or the background's own colour when the button is hollow.
/// </summary>
public class UIButtonOtherColor : UIButton
{
	public GameObject otherSprite = null;
	public bool invertColors = false;

	public override void SetState(State state, bool instant) {
		base.SetState(state, instant);
		if (otherSprite == null) return;
		UIWidget widget = otherSprite.GetComponent<UIWidget>();
		if (!invertColors) widget.color = StateColor(state);
		else widget.color = (state == State.Pressed) ? defaultColor : pressed;
	}
}
