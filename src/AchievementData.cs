/// <summary>
/// An achievement of the game services as the wrapper keeps it.
/// </summary>
public class AchievementData
{
	public string ID { get; private set; }
	public bool unlocked;
	public bool hidden;

	public AchievementData(string id, bool unlocked, bool hidden)
	{
		ID = id;
		this.unlocked = unlocked;
		this.hidden = hidden;
	}
}
