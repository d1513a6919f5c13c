// The host: creates the object with Main, runs frames, turns typed commands into input and
// prints the log lines and what the screen shows after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class HostPlayer
{
	/// <summary>
	/// Seconds of frames run after each input, so its effects appear before the screen is printed.
	/// </summary>
	const float Pause = 0.5f;

	static int Main(string[] args)
	{
		// Continuation lines are indented five spaces, the width of "log: ", so a multi-line
		// message stays lined up under its first line.
		Application.logMessageReceived += (text, stack, type) => Console.WriteLine("log: " + text.Replace("\n", "\n     "));
		// The data path is the first argument or, without one, the platform's persistent path; the
		// world must exist before any frames run.
		Start(args.Length > 0 ? args[0] : Application.persistentDataPath);
		// With All, every level the wrappers check passes, so their messages reach the handler
		// above.
		CALVAVEXWrappersCore.LogLevel = LogLevel.All;
		// One second of frames lets Main's Start build the menu and open home before the first
		// screen is printed.
		Host.Run(1);
		Show();
		string line;
		// Input ends on the program's own quit, at end of input, or on the quit command.
		while (!Host.quitRequested && (line = Console.ReadLine()) != null)
		{
			// Blank lines are skipped with no echo and no screen.
			if (line.Trim().Length == 0) continue;
			Console.WriteLine("> " + line.Trim());
			if (line.Trim() == "quit") break;
			if (!Command(line)) Console.WriteLine("commands: click NAME, back, tap X Y, drag DX, wait SECONDS, away SECONDS, show, quit");
			if (!Host.quitRequested) Show();
		}
		if (Host.quitRequested) Console.WriteLine("the program has quit");
		return 0;
	}

	// A fresh world with its data in dataPath, and the object with Main in it.
	public static void Start(string dataPath)
	{
		Host.Reset(dataPath);
		// global:: is needed because HostPlayer's own Main method hides the type name inside this
		// class.
		new GameObject("Main").AddComponent<global::Main>();
	}

	static void Show()
	{
		foreach (string line in Screen()) Console.WriteLine(line);
	}

	/// <summary>
	/// The invariant culture reads "0.5" as a half even where the machine's locale uses a decimal
	/// comma.
	/// </summary>
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static bool Command(string line)
	{
		// Empty entries are dropped, so "tap  3 4" still gives three words.
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// A single word gets "/0" appended: "back" matches "back/0", while a bare "click" becomes
		// "click/0", matches nothing and brings the help instead of reading a missing second word.
		switch (words.Length > 1 ? words[0] : words[0] + "/0")
		{
			case "click":
				// Names must match exactly; when several clickables match, the one with the
				// smallest world z is taken.
				GameObject target = Clickables().Where(go => Names(go).Contains(words[1])).OrderBy(go => go.transform.position.z).FirstOrDefault();
				// The UI camera is off while the cross promotion is open
				// (Main.OnCrossPromotionPanel), and then the click is refused.
				if (target == null) Console.WriteLine("nothing named " + words[1] + " to click");
				else if (!Root.GetComponentInChildren<UICamera>().enabled) Console.WriteLine("the menu takes no taps now");
				else target.SendMessage("OnClick");
				Host.Run(Pause);
				return true;
			case "back/0":
				// Unity reports the Android back button as Escape.
				Host.PressKey(KeyCode.Escape);
				Host.Run(Pause);
				return true;
			case "tap":
				Host.Tap(Number(words[1]), Number(words[2]));
				Host.Run(Pause);
				return true;
			case "drag":
				// The first shown drag-scroll view with a box collider takes the drag.
				GameObject surface = Shown<UIDragScrollView>().Select(d => d.gameObject).FirstOrDefault(go => go.GetComponent<BoxCollider>() != null);
				if (surface == null) Console.WriteLine("nothing to drag");
				else
				{
					// The drag arrives between a press and its release, as from a touch; only its
					// x delta is set, so every drag is horizontal.
					surface.SendMessage("OnPress", true);
					surface.SendMessage("OnDrag", new Vector2(Number(words[1]), 0));
					surface.SendMessage("OnPress", false);
				}
				Host.Run(Pause);
				return true;
			case "wait":
				Host.Run(Number(words[1]));
				return true;
			case "away":
				Host.Focus(false);
				// No frames run while away: "away 2.5" loses focus, sleeps 2500 ms of real time,
				// then regains focus.
				Thread.Sleep((int)(Number(words[1]) * 1000));
				Host.Focus(true);
				Host.Run(Pause);
				return true;
			case "show/0":
				// Nothing to do: the loop prints the screen after every command.
				return true;
		}
		// False makes the loop print the command list.
		return false;
	}

	/// <summary>
	/// Looked up on each use; null until Main has built the GUI root.
	/// </summary>
	static UIRoot Root { get { return UnityEngine.Object.FindObjectOfType<UIRoot>(); } }

	static List<GameObject> Clickables() { return UICamera.Clickables(Root); }

	static IEnumerable<T> Shown<T>() where T : Component
	{
		// Returning an empty result when there is no root lets Screen run before the menu exists.
		return Root == null ? new T[0] : Root.GetComponentsInChildren<T>().Where(c => UICamera.IsShown(c.gameObject));
	}

	// A button goes by its name, its sprite, and its children's names and sprites.
	static List<string> Names(GameObject go)
	{
		List<string> names = new List<string> { go.name };
		UISprite sprite = go.GetComponent<UISprite>();
		if (sprite != null) names.Add(sprite.spriteName);
		// Only direct children count, not deeper ones.
		foreach (Transform child in go.transform)
		{
			names.Add(child.name);
			UISprite childSprite = child.GetComponent<UISprite>();
			if (childSprite != null) names.Add(childSprite.spriteName);
		}
		return names;
	}

	// Shown as its icon's sprite when it has one, else its own sprite or name.
	static string Label(GameObject go)
	{
		foreach (Transform child in go.transform)
		{
			UISprite icon = child.GetComponent<UISprite>();
			// The first active child with a sprite wins; activeSelf reads only the child's own
			// flag, not its parents'.
			if (icon != null && child.gameObject.activeSelf) return icon.spriteName;
		}
		UISprite sprite = go.GetComponent<UISprite>();
		return sprite != null ? sprite.spriteName : go.name;
	}

	public static List<string> Screen()
	{
		List<string> lines = new List<string>();
		// No state is shown before Main has created the manager or before its first Goto.
		GuiStateBase state = global::Main.guiManager == null ? null : global::Main.guiManager.stateCurrent;
		lines.Add("screen: " + (state == null ? "none" : state.id));
		// Empty labels are dropped and line breaks flattened, so each screen prints a single
		// labels line.
		List<string> labels = Shown<UILabel>().Where(l => l.text.Length > 0).Select(l => l.text.Replace("\n", " ")).ToList();
		if (labels.Count > 0) lines.Add("  labels: " + string.Join(" | ", labels));
		lines.Add("  buttons: " + string.Join(" ", Clickables().Select(Label)));
		// Page dots are ordered left to right, and the page is the first with alpha above 0.99:
		// three dots with the second at alpha 1 print "page 2 of 3", and three with none above
		// 0.99 print "page 0 of 3".
		List<UISprite> dots = Shown<UISprite>().Where(s => s.spriteName == "ui_icon_pages_active").OrderBy(s => s.transform.position.x).ToList();
		if (dots.Count > 1) lines.Add("  page " + (dots.FindIndex(s => s.alpha > 0.99f) + 1) + " of " + dots.Count);
		if (CALVAVEX_CrossPromotion.IsBannerOpen) lines.Add("  cross promotion shown over the menu");
		foreach (string box in GUI.drawn) lines.Add("  box: " + box.Replace("\n", " / "));
		return lines;
	}
}
