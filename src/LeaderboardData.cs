/// <summary>
/// A leaderboard of the game services and the player's best score on it.
/// </summary>
public class LeaderboardData
{
	public string ID { get; private set; }
	public bool largerIsBetter;
	public int score { get; private set; }
	public bool hasScore { get; private set; }

	public LeaderboardData(string id, bool largerIsBetter)
	{
		ID = id;
		this.largerIsBetter = largerIsBetter;
	}

	/// <summary>
	/// Keeps the score when it is the first or better than the one kept; says whether it did.
	/// </summary>
	public bool SetScore(int newScore)
	{
		if (hasScore && (largerIsBetter ? newScore <= score : newScore >= score))
			return false;
		score = newScore;
		hasScore = true;
		return true;
	}
}
