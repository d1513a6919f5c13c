using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Base class for Prime31 Demos. Contains logging to screen functionality and button handling
/// </summary>
public abstract class DemoBase : MonoBehaviour
{
	/// <summary>
	/// logStrings stores a small buffer of debug output that we want to show onscreen
	/// </summary>
	private List<string> logStrings;
	
	
	protected abstract void BuildGUI();
	
	
	
	protected virtual void Awake()
	{        
        // This forces the most verbose level so every wrapper message reaches the on-screen log.
        CALVAVEXWrappersCore.LogLevel = LogLevel.All;
		
		// Only the newest 14 messages are kept; CaptureLog drops the oldest first.
		logStrings = new List<string>( 14 );
		Application.logMessageReceived += CaptureLog;
		
		Screen.autorotateToPortraitUpsideDown = Screen.autorotateToPortrait = Screen.autorotateToLandscapeRight = Screen.autorotateToLandscapeLeft = true;
		Screen.orientation = ScreenOrientation.AutoRotation;
	}
	
	
    private void OnDestroy()
    {
        // Unsubscribing matters because the static event would otherwise keep calling into a
        // destroyed component.
        Application.logMessageReceived -= CaptureLog;
    }
	
	
	private void CaptureLog( string condition, string stacktrace, LogType type )
	{
		if( logStrings.Count >= 14 )
			logStrings.RemoveAt( 0 );
		logStrings.Add( condition );
	}
	
	
    void OnGUI()
    {
		// Set up the GUI skin
        GUI.skin.label.fontSize = GUI.skin.button.fontSize = GUI.skin.box.fontSize = 24;
        GUI.skin.box.alignment = TextAnchor.MiddleCenter;
		
		// Queue the abstract GUI building function
		BuildGUI();		
		
		// Show the log output
		string text = string.Empty;
		for( var i = 0; i < logStrings.Count; i++ )
		{
			text += logStrings[i];
			if( i != logStrings.Count - 1 )
				text += "\n";
		}
        
		GUI.skin.box.alignment = TextAnchor.LowerLeft;
		// The box is 400 px tall and starts 500 px above the bottom, leaving a 100 px margin below
		// it.
		GUI.Box( new Rect( 10, Screen.height - 500, Screen.width - 20, 400 ), text );
    }
}
