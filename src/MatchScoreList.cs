/*
 * Holds the score list's title and rows; Awake publishes the instance as Inst, so it must run
 * before Inst is read.
 */
using UnityEngine;

public class MatchScoreList : MonoBehaviour {

	public TextMesh Title ;
	public MatchItem[] MatchItemPrefabs ;

	public static MatchScoreList Inst;

	void Awake() {
		Inst = this;
	}

	public void SetTitle(string text) {
		Title.text = text;
	}

	public void Show() {
		gameObject.SetActive (true);
	}
}
