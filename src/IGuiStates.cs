/// <summary>
/// What GuiManager calls on a menu state: Init once, Enter and Exit on each visit, Update every
/// frame while it is the current state.
/// </summary>
public interface IGuiStates
{
	void Init();
	void Enter();
	void Exit();
	void Update();
}
