/*
 * Checks small components on their own: the DB sheets' lookups, the language popup, the activate
 * button, the score tween, the demo log view and the shared component container. Most tests start
 * from Game.Reset, build a GameObject, run a frame through Host and read back the component's
 * state or what GUI drew.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ComponentTests
{
	/// <summary>
	/// Draws one labelled box, so the test can tell this GUI apart from the log text DemoBase draws
	/// after it.
	/// </summary>
	class Demo : DemoBase
	{
		protected override void BuildGUI() { GUI.Box(new Rect(0, 0, 10, 10), "demo"); }
	}

	class Probe : MonoBehaviour { }

	class OtherProbe : MonoBehaviour { }

	[Fact]
	public void DbSheetsGiveEachRowByIndexIdNameAndEnumeration()
	{
		Game.Reset();
		// dynamic lets one loop use whichever of Length, an int indexer, a string indexer and
		// named row properties each sheet has.
		foreach (dynamic sheet in new object[] { DB.levels, DB.colors, DB.characters, DB.prices, DB.missions, DB.missionCopy, DB.tracking, DB.achievements })
		{
			object table = sheet;
			List<object> rows = ((IEnumerable)table).Cast<object>().ToList();
			System.Type type = table.GetType();
			if (type.GetProperty("Length") != null)
			{
				Assert.Equal((int)sheet.Length, rows.Count);
				// Indexing must return the very objects that enumeration gives, in the same order.
				for (int i = 0; i < rows.Count; i++) Assert.Same(rows[i], sheet[i]);
			}
			if (type.GetProperty("Item", new[] { typeof(string) }) != null)
			{
				foreach (dynamic row in rows) Assert.Same(row, sheet[row.id]);
				// An unknown id is expected to give null rather than throw.
				Assert.Null(sheet["nothing"]);
			}
			// Named properties other than Length and the indexers must list the rows in
			// enumeration order. Each must be named after its row's id with spaces removed,
			// ignoring case.
			List<PropertyInfo> names = type.GetProperties().Where(p => p.GetIndexParameters().Length == 0 && p.Name != "Length").ToList();
			if (names.Count == 0) continue;
			Assert.Equal(rows, names.Select(p => p.GetValue(table)).ToList());
			foreach (PropertyInfo p in names)
				Assert.Equal(p.Name.ToLower(), ((string)((dynamic)p.GetValue(table)).id).Replace(" ", "").ToLower());
		}
		Assert.Equal(new[] { "Base", "Backup" }, DB.levels.Cast<DBTypes.Levels>().Select(l => l.name));
	}

	[Fact]
	public void LanguageSelectionListsTheLanguagesAndChoosingOneSetsIt()
	{
		Game.Reset();
		// The header columns after KEY give the languages in order.
		Localization.LoadCSV(new TextAsset("KEY,English,Deutsch\nHELLO,Hello,Hallo"));
		Localization.language = "Deutsch";
		LanguageSelection selection = new GameObject("language").AddComponent<LanguageSelection>();
		UIPopupList popup = selection.GetComponent<UIPopupList>();
		Host.Frame();
		Assert.Equal(new[] { "English", "Deutsch" }, popup.items);
		Assert.Equal("Deutsch", popup.value);
		popup.value = "English";
		Assert.Equal("English", Localization.language);
		// Refreshing rebuilds the list without doubling the languages.
		selection.Refresh();
		Assert.Equal(new[] { "English", "Deutsch" }, popup.items);

		Game.Reset();
		popup = new GameObject("language").AddComponent<LanguageSelection>().GetComponent<UIPopupList>();
		Host.Frame();
		// With no CSV loaded, the list is empty and no value is chosen.
		Assert.Empty(popup.items);
		Assert.Null(popup.value);
		Game.NoExceptions();
	}

	[Fact]
	public void ButtonActivateClickSetsItsTargetAsStateSays()
	{
		Game.Reset();
		GameObject target = new GameObject("target");
		UIButtonActivate button = new GameObject("button").AddComponent<UIButtonActivate>();
		button.target = target;
		button.state = false;
		// Two clicks with state false leave the target inactive, so a click sets the target to
		// state rather than toggling it.
		button.gameObject.SendMessage("OnClick");
		button.gameObject.SendMessage("OnClick");
		Assert.False(target.activeSelf);
		button.state = true;
		button.gameObject.SendMessage("OnClick");
		Assert.True(target.activeSelf);
		button.target = null;
		// With no target, the click is expected to do nothing rather than throw.
		button.gameObject.SendMessage("OnClick");
		Game.NoExceptions();
	}

	[Fact]
	public void TweenUpScoreFliesFromTheWorldPointToItsTargetFadingInAndOut()
	{
		Game.Start();
		UiTweenUpScore score = new UiTweenUpScore(Main.guiManager.stateCurrent, "ui_icon_points");
		score.posWorld = new Vector3(1, 2, 0);
		score.posLocalTarget = new Vector3(100, -300, 0);
		// The world camera sees 10 units of the 1280 pixels' height, the GUI one unit a pixel.
		score.tween = 0;
		// 1280 px over 10 units is 128 px a unit, so world (1, 2) lands at (128, 256).
		Assert.Equal(new Vector3(128, 256, 0), score.sprite.transform.localPosition);
		Assert.Equal(0, score.sprite.alpha, 3);
		score.tween = 1;
		Assert.Equal(score.posLocalTarget, score.sprite.transform.localPosition);
		Assert.Equal(0, score.sprite.alpha, 3);
		// In over the first 5%, out over the last 5%, eased in and out to at most 0.8.
		float[] alphas = new[] { 0.01f, 0.05f, 0.5f, 0.95f, 0.975f }.Select(t => { score.tween = t; return score.sprite.alpha; }).ToArray();
		// 0.01 is a fifth of the way into the fade-in, and 0.8 × 4 × 0.2³ ≈ 0.026, as a cubic ease
		// gives; 0.975 is halfway through the fade-out, giving 0.4.
		Assert.Equal(new[] { 0.026f, 0.8f, 0.8f, 0.8f, 0.4f }, alphas.Select(a => (float)System.Math.Round(a, 3)));
		Camera.main.transform.position = new Vector3(1, 0, 0);
		score.tween = 0;
		// Moving the camera one unit right shifts the start 128 px left, to 0.
		Assert.Equal(new Vector3(0, 256, 0), score.sprite.transform.localPosition);
		Vector3 last = score.sprite.transform.localPosition;
		// Once disabled, the tween no longer moves the sprite.
		score.enabled = false;
		score.tween = 1;
		Assert.Equal(last, score.sprite.transform.localPosition);
		Game.NoExceptions();
	}

	[Fact]
	public void DemoBaseShowsTheNewest14LogLinesUnderItsOwnGui()
	{
		Game.Reset();
		new GameObject("demo").AddComponent<Demo>();
		for (int i = 1; i <= 20; i++) Debug.Log("line " + i);
		Host.Frame();
		Assert.Equal(new[] { "demo", string.Join("\n", Enumerable.Range(7, 14).Select(i => "line " + i)) }, GUI.drawn);
	}

	[Fact]
	public void CreateComponentInstanceKeepsOneHiddenContainerAndOneComponentEachType()
	{
		Game.Reset();
		Probe probe = CALVAVEXWrappersCore.CreateComponentInstance<Probe>();
		OtherProbe other = CALVAVEXWrappersCore.CreateComponentInstance<OtherProbe>();
		// A repeat request for a type returns the existing component, and different types share
		// the one container, hidden and not saved.
		Assert.Same(probe, CALVAVEXWrappersCore.CreateComponentInstance<Probe>());
		Assert.Same(probe.gameObject, other.gameObject);
		Assert.Same(CALVAVEXWrappersCore.container, probe.gameObject);
		Assert.Equal(HideFlags.HideAndDontSave, probe.gameObject.hideFlags);
		Assert.Single(Object.FindObjectsOfType<CALVAVEXWrappersCore>());
	}
}
