using System.Collections.Generic;

/// <summary>
/// The shared state of a match, sent as UTF-8 JSON in the match data.
/// </summary>
public class TileMatchData {

	public MatchMode Mode ;
	public List<PlayerData> Players = new List<PlayerData>();

	public TileMatchData () {
	}

	public TileMatchData (MatchMode mode) {
		Mode = mode;
	}

	public void AddPlayer(PlayerData pd) {
		Players.Add(pd);
	}

	/// <summary>
	/// With true the highest score. With false (Time mode) the lowest score that is not negative,
	/// because a negative score is a failed run and is never the best.
	/// </summary>
	public long GetBest(bool highest) {
		long best = highest ? long.MinValue : long.MaxValue;
		foreach(PlayerData pd in Players) {

			if(highest ? pd.Score > best : pd.Score >= 0 && pd.Score < best) {

				best = pd.Score;
			}
		}
		return best;
	}
}
