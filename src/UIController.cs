/*
 * Holds the challenge and message screens; Awake publishes the instance as Inst, so it must run
 * before Inst is read.
 */
using UnityEngine;

public class UIController : MonoBehaviour {

	public GameObject Challenge ;
	public GameObject Message ;

	public static UIController Inst;

	void Awake() {
		Inst = this;
	}

	public void ShowChallenge() {
		Challenge.SetActive (true);
	}

	public void HideMessage() {
		Message.SetActive (false);
	}
}
