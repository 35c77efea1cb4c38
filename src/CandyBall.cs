/*
 * A candy ball that plays a drop sound on hard 2D collisions and swaps its sprite to match a level
 * number.
 */
using UnityEngine;

public class CandyBall : MonoBehaviour
{
	public tk2dSprite sprite;
	[HideInInspector]
	public Vector2 relativeCupPosition;

	[HideInInspector]
	public int index = 1;
	
	public static Color[] colors = 
	{
		new Color(255f/255f,255f/255f,255f/255f),
		new Color(242f/255f,106f/255f,6f/255f),
		new Color(174/255f,255f/255f,69f/255f),
		new Color(6f/255f,78f/255f,238f/255f),
		new Color(130f/255f,0f/255f,178f/255f),
		new Color(228f/255f,2f/255f,2f/255f),
	};
	public static string[] spritesName =
	{
		"yellow","orange","green","blue","purple","red"
	};

	void Start ()
	{
		sprite = gameObject.GetComponent<tk2dSprite>();
	}
	
	void OnCollisionEnter2D(Collision2D coll)
	{
		// Only impacts faster than 7 units of relative speed play the sound, so gentle contacts
		// stay silent.
		if (coll.relativeVelocity.magnitude > 7) 
		{
			AudioController.Play("Drop");
		}
	}
	
	public void SetBallLevel(int lev)
	{
	    index = lev;
	    // Levels are one-based: lev 1 picks "yellow" and lev 6 picks "red"; values outside 1 to 6
	    // index past spritesName.
	    sprite.SetSprite(spritesName[lev - 1]);
	}
}
