using UnityEngine;

public class SpriteResizer : MonoBehaviour
{
	void Start ()
	{
		Resize ();
	}

	void Resize ()
	{
		SpriteRenderer sr = GetComponent<SpriteRenderer> ();      //get the sprite renderer of the sprite 
		if (sr == null)
			return;                                                //return if there's no sprite 

		// Scale is reset first because sprite bounds stay in local units, making the ratios below
		// exact.
		transform.localScale = new Vector3 (1, 1, 1);             //make the scale equal to 1, both width and height 

		var width = sr.sprite.bounds.size.x;                      //get the width of the sprite 
		var height = sr.sprite.bounds.size.y;
		var worldScreenHeight = Camera.main.orthographicSize * 2f;//get the orthographic height of the camera(assuming the camera orthographic) 
		// World width follows from aspect ratio; e.g. size 5 gives height 10, and 1920 by 1080
		// gives width about 17.78.
		var worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

		// rescale the sprite 
		Vector3 tempScale = transform.localScale;
		// Each axis is scaled independently, so the sprite is stretched to fill the screen without
		// keeping its aspect ratio.
		tempScale.x = worldScreenWidth / width;                   //adjust the width to match the width of the screen 
		tempScale.y = worldScreenHeight / height;                //adjust the height to match the height of the screen 
		transform.localScale = tempScale;
	}
}
