// Stand-in for the Unity player: the loop that drives frames (Start, Update, coroutines, tweens,
// OnGUI), the input and focus the host hands in, and what the device prints. The host example
// and the tests drive it; nothing in the game calls it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 1f / 30f;

		internal static List<GameObject> objects = new List<GameObject>();
		static List<Action> posted = new List<Action>();
		internal static List<Action> resetters = new List<Action>();

		public static bool quitRequested { get; internal set; }
		// What the device showed outside the game: URLs opened, ads, alerts, share sheets.
		public static List<string> printed = new List<string>();

		public static void Print(string line)
		{
			printed.Add(line);
			Console.WriteLine("[device] " + line);
		}

		// A plugin's answer arrives on the next frame, as from a service.
		public static void Post(Action action) { posted.Add(action); }

		// Empties the world, as a fresh start of the program with its data in dataPath.
		public static void Reset(string dataPath)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null) go.DestroyTree();
			objects.Clear();
			posted.Clear();
			printed.Clear();
			quitRequested = false;
			Time.Reset();
			Input.Reset();
			Random.InitState(0);
			AudioListener.volume = 1;
			Application.persistentDataPath = dataPath;
			DG.Tweening.DOTween.Clear();
			foreach (Action reset in resetters.ToArray()) reset();
		}

		public static void Frame() { Frame(FrameTime); }

		public static void Frame(float dt)
		{
			Time.Advance(dt);
			List<Action> due = posted;
			posted = new List<Action>();
			foreach (Action action in due) action();

			List<MonoBehaviour> live = LiveBehaviours();
			foreach (MonoBehaviour mb in live)
			{
				if (mb.started || !mb.isActiveAndEnabled) continue;
				mb.started = true;
				mb.Message("Start", null);
			}
			foreach (MonoBehaviour mb in live)
				if (!mb.destroyed && mb.isActiveAndEnabled) mb.Message("Update", null);
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (!mb.destroyed) mb.TickCoroutines();
			DG.Tweening.DOTween.ManualUpdate(Time.deltaTime, Time.unscaledDeltaTime);
			GUI.drawn.Clear();
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (!mb.destroyed && mb.isActiveAndEnabled) mb.Message("OnGUI", null);
			Input.EndFrame();
		}

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds - 0.0001f && !quitRequested; t += FrameTime) Frame();
		}

		public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }

		// A mouse release at screen pixels, from the bottom left as the engine counts them.
		public static void Tap(float x, float y)
		{
			Input.mousePosition = new Vector3(x, y, 0);
			Input.mouseUp[0] = true;
		}

		public static void Focus(bool focused)
		{
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (!mb.destroyed && mb.isActiveAndEnabled) mb.Message("OnApplicationFocus", focused);
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			}
			return list;
		}
	}
}
