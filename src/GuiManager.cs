using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the menu states by id and moves between them. Only the current state is shown; hidden
/// states are inactive, so they take no clicks.
/// </summary>
public class GuiManager
{
	public GameObject panelRoot = null;
	public GuiStateBase stateCurrent = null;
	public string lastStateId = string.Empty;

	private Dictionary<string, GuiStateBase> states = new Dictionary<string, GuiStateBase>();
	private Stack<string> history = new Stack<string>();

	public GuiManager(GameObject panelRoot) {
		this.panelRoot = panelRoot;
	}

	public void AddState(GuiStateBase state) {
		states[state.id] = state;
		Show(state, false);
	}

	/// <summary>
	/// An id with no state is logged and the current state stays.
	/// </summary>
	public void Goto(string id, bool storePrevious = true) {
		GuiStateBase next;
		if (!states.TryGetValue(id, out next)) {
			Debug.Log("GuiManager: no state '" + id + "'");
			return;
		}
		if (stateCurrent != null) {
			stateCurrent.Exit();
			Show(stateCurrent, false);
			lastStateId = stateCurrent.id;
			if (storePrevious) history.Push(stateCurrent.id);
		}
		stateCurrent = next;
		Show(next, true);
		next.Enter();
	}

	public void GoBack() {
		if (history.Count > 0) Goto(history.Pop(), false);
	}

	/// <summary>
	/// Enters the current state again, with lastStateId its own id.
	/// </summary>
	public void RefreshScreen() {
		stateCurrent.Exit();
		lastStateId = stateCurrent.id;
		stateCurrent.Enter();
	}

	public void Update() {
		if (stateCurrent != null) stateCurrent.Update();
	}

	private void Show(GuiStateBase state, bool visible) {
		state.panel.alpha = visible ? 1 : 0;
		state.gameObject.SetActive(visible);
	}
}
