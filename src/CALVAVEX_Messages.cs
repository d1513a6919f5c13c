using UnityEngine;
using System;

/// <summary>
/// Shows a native message with one button through the Etcetera plugin, and calls back when the
/// button is pressed.
/// </summary>
public static class CALVAVEX_Messages
{
	private static Action onButtonPressed;
	
	public static void ShowMessage(string title, string message, string button, Action buttonPressed)
	{
		onButtonPressed = buttonPressed;
		EtceteraAndroidManager.alertButtonClickedEvent -= ButtonPressed;
		EtceteraAndroidManager.alertButtonClickedEvent += ButtonPressed;
		EtceteraAndroid.showAlert(title, message, button);
	}
	
	private static void ButtonPressed(string button)
	{
		Action callback = onButtonPressed;
		onButtonPressed = null;
		if (callback != null)
			callback();
	}
}
