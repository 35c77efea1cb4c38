using UnityEngine;

/// <summary>
/// Shows an unread count on a badge. Inst holds the most recently awakened instance.
/// </summary>
public class NotificationIndicator : MonoBehaviour {

	public TextMesh Num ;
	public GameObject Round ;

	public static NotificationIndicator Inst;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void Awake() {
		Inst = this;
	}

	public void SetCount(int count) {
		// Zero or a negative count hides the badge and leaves the old number in the text.
		if (count <= 0) {
			Round.SetActive (false);
		} else {
			Num.text = count.ToString ();
			Round.SetActive(true) ;
			
		}
	}
}
