// Stand-in for Prime31's Etcetera plugin for Android: the share sheet and alerts are printed, the
// alert's one button is pressed on the next frame, and a picture saved to the gallery is copied
// into a Gallery folder under persistentDataPath.
using System;
using System.IO;
using UnityEngine;

public static class EtceteraAndroid
{
	public static void shareWithNativeShareIntent(string text, string subject, string chooserText, string fullPathToImage)
	{
		string image = fullPathToImage != null ? " [image " + fullPathToImage + "]" : string.Empty;
		Host.Print("share sheet \"" + chooserText + "\": " + subject + " - " + text + image);
	}

	// Saved as title plus the file's extension.
	public static bool saveImageToGallery(string pathToPhoto, string title)
	{
		if (!File.Exists(pathToPhoto))
		{
			Host.Print("gallery: not saved, no file at " + pathToPhoto);
			return false;
		}
		string folder = Path.Combine(Application.persistentDataPath, "Gallery");
		string saved = Path.Combine(folder, title + Path.GetExtension(pathToPhoto));
		Directory.CreateDirectory(folder);
		File.Copy(pathToPhoto, saved, true);
		Host.Print("gallery: saved " + pathToPhoto + " as " + saved);
		return true;
	}

	public static void showAlert(string title, string message, string positiveButton)
	{
		Host.Print("alert \"" + title + "\": " + message + " [" + positiveButton + "]");
		Host.Post(() => EtceteraAndroidManager.RaiseAlertButtonClicked(positiveButton));
	}
}

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;

	static EtceteraAndroidManager()
	{
		Host.resetters.Add(() => alertButtonClickedEvent = null);
	}

	internal static void RaiseAlertButtonClicked(string button)
	{
		if (alertButtonClickedEvent != null) alertButtonClickedEvent(button);
	}
}
