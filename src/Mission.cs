/// <summary>
/// A mission: its goal (type and requirement) and the coins it rewards. Its title and copy come
/// from the copy sheet for its type, with the requirement filled in for "{0}".
/// </summary>
public class Mission : MissionBase
{
	public eType type;
	public int requirement;
	public int reward;

	public string title { get { return DB.missionCopy[type.ToString()].title.Replace("{0}", requirement.ToString()); } }
	public string copy { get { return DB.missionCopy[type.ToString()].copy.Replace("{0}", requirement.ToString()); } }
}
