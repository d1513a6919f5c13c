using UnityEngine;
using System;
using System.IO;

public class CALVAVEX_Sharing : MonoBehaviour
{
	// Origin of bare script access. Use CALVAVEX_Sharing.ShareSocial() to create an instance and share
	protected static CALVAVEX_Sharing Instance;
	
	private static void Init()
	{
		if (Instance == null) 
		{
#if UNITY_IPHONE
			Instance = CALVAVEXWrappersCore.CreateComponentInstance<CALVAVEX_Sharing_iOS>();
#elif UNITY_ANDROID
			Instance = CALVAVEXWrappersCore.CreateComponentInstance<CALVAVEX_Sharing_Android>();
#else
			Instance = CALVAVEXWrappersCore.CreateComponentInstance<CALVAVEX_Sharing>(); // No plugin
#endif
		}
		
		if (Instance == null && CALVAVEXWrappersCore.LogLevel >= LogLevel.Errors)	{	Debug.Log("CALVAVEX Sharing: Instantiation failed");	}
	}
	
	
	public static void ShareSocial(string title, string body, Texture2D image = null)
	{
		if(Instance == null){	Init();	}
		ShareSocial(title, body, SaveImageToDevice(image));
	}
	
	
	public static void ShareSocial(string title, string body, string imageLocation)
	{
		if(Instance == null){	Init();	}
		Instance.L_ShareSocial(title, body, imageLocation);
	}
	
	
	public static void SaveToPhotoGallery(Texture2D image)
	{
		if(Instance == null){	Init();	}
		
		if (image == null)
		{
			if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Errors){	Debug.Log("CALVAVEX Social: Save Image - No image to save");	}
			return;
		}
		// Convert the Texture2D to PNG and save locally
		Instance.L_SaveToPhotoGallery(SaveImageToDevice(image));
	}
	
	
	// Exports the given image to a PNG, saving it for us to access later (required as iOS requires PNGs to access gallery this way)
	private static string SaveImageToDevice(Texture2D texture)
	{
		// If no texture was given, simply exit
		if (texture == null)	{	return string.Empty;	}
        
		// Save the game screenshot to a .png in the app's local storage
        byte [] imageBytes = texture.EncodeToPNG();
        string path = System.IO.Path.Combine(Application.persistentDataPath, "Screenshot.png");
        System.IO.File.WriteAllBytes(path, imageBytes);
		return path;
    }
	
	
	protected virtual void L_ShareSocial(string title, string body, string imagePath)
	{
		// If iOS or Android plugins aren't set up
		if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Errors){	Debug.Log("CALVAVEX Social: Share Social - No Plugin");	}
	}
	
	
	protected virtual void L_SaveToPhotoGallery(string imagePath)
	{
		// If iOS or Android plugins aren't set up
		if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Errors){	Debug.Log("CALVAVEX Social: Save To Gallery - No Plugin");	}
	}
	
}
