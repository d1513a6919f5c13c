/// This class is responsible for initialising CALVAVEX services (We need a GameObject in the scene for instantiation)
using UnityEngine;

public enum LogLevel { None, Errors, ErrorsAndInitialisation, Warnings, All }

public class CALVAVEXWrappersCore : MonoBehaviour
{
	public static LogLevel LogLevel = LogLevel.ErrorsAndInitialisation;
	
	[HideInInspector] public static CALVAVEXWrappersCore Instance;
    [HideInInspector] public static GameObject container;
	
	
	/// <summary>
	/// All wrapper components share one hidden, persistent object. An existing component of type T
	/// is returned instead of adding a second.
	/// </summary>
	public static T CreateComponentInstance<T>() where T : MonoBehaviour
	{
		if (container == null)
		{
			container = new GameObject("CALVAVEXWrappersCore");
		    DontDestroyOnLoad( container );
			// HideAndDontSave keeps the container out of the hierarchy and out of saved scenes.
			container.hideFlags = HideFlags.HideAndDontSave;
			Instance = container.AddComponent<CALVAVEXWrappersCore>();
		}
		
		T instance = container.GetComponent<T>();
		if( instance == null )
			instance = container.AddComponent<T>();
		
		return instance;
	}
}
