/// <summary>
/// What every mission shares: the kinds of goal a mission can set.
/// </summary>
public class MissionBase
{
	public enum eType { Score, Pickups, Deaths }
}
