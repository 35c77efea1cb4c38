// Stand-in for the phone's native dialog plugin: a prompt writes its title, message and buttons to the log.
using UnityEngine;

public class NativePlugin {

	public void ShowPrompt(string message, string title, params string[] buttons) {
		Debug.Log("Prompt: " + title + ": " + message);
		foreach (string button in buttons) {
			if (button.Length > 0) Debug.Log("Button: " + button);
		}
	}
}
