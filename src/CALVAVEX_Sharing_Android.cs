/*
 * Android versions of the sharing hooks: the base class's static calls reach these methods, which
 * pass the text and saved PNG path to the EtceteraAndroid plugin.
 */
using UnityEngine;

public class CALVAVEX_Sharing_Android : CALVAVEX_Sharing
{
	protected override void L_ShareSocial(string title, string body, string imagePath)
	{
		// Don't share an image if no image is given (Allow only sharing scores)
		if (string.IsNullOrEmpty(imagePath))
		{
			// The base class passes an empty path when no texture is given, so null is sent here
			// and only the text is shared.
			EtceteraAndroid.shareWithNativeShareIntent(body, title, "Share your score...", null);
		}
		else
		{
			EtceteraAndroid.shareWithNativeShareIntent(body, title, "Share your score...", imagePath);
		}
	}
	
	protected override void L_SaveToPhotoGallery(string imagePath)
	{
		EtceteraAndroid.saveImageToGallery(imagePath, "Screenshot");
		if (CALVAVEXWrappersCore.LogLevel >= LogLevel.All)	{	Debug.Log("CALVAVEX Social: Save Image - Image saved to gallery");	}
	}
}
