/// <summary>
/// The span of time a leaderboard is shown for.
/// </summary>
public enum LeaderboardScope
{
	Today,
	Week,
	AllTime
}
