// Stand-in for the audio toolkit's AudioController: playing a sound writes "Play <name>" to the log.
using UnityEngine;

public static class AudioController {

	public static void Play(string audioID) {
		Debug.Log("Play " + audioID);
	}
}
