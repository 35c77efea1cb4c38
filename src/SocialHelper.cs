using UnityEngine;
using GooglePlayGames;

public static class SocialHelper {

	/// <summary>
	/// Reports the score to the leaderboard named after the kind.
	/// </summary>
	public static void ReportScore(LeaderBoardKind kind, long score) {
		PlayGamesPlatform.Instance.ReportScore(score, kind.ToString(), (bool success) => {
			Debug.Log ((success ? "Score reported!" : "ERROR reporting score."));
		});
	}
}
