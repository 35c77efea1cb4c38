/// <summary>
/// A leaderboard kind; its name is the board ID that scores go to.
/// </summary>
public enum LeaderBoardKind {
	BEST_TEAM
}
