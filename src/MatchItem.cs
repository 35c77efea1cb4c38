using UnityEngine;

/// <summary>
/// One row of the match score list.
/// </summary>
public class MatchItem : MonoBehaviour {

	public TextMesh NameText ;
	public TextMesh ScoreText ;
	public GameObject LeaderMark ;

	public void SetScore(string name, string score, bool isLeader) {
		NameText.text = name;
		ScoreText.text = score;
		LeaderMark.SetActive (isLeader);
		gameObject.SetActive (true);
	}
}
