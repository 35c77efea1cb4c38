// Stand-in for 2D Toolkit's sprite: SetSprite changes the sprite it shows.
using UnityEngine;

public class tk2dSprite : MonoBehaviour {

	public string SpriteName { get; private set; }

	public void SetSprite(string name) {
		SpriteName = name;
	}
}
