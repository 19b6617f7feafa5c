/*
 * Each frame, sets the sprite's color between Color1 and Color2, swinging back and forth once
 * every 2/ColorTimeLoop seconds. The color read in Start is replaced on the first Update.
 */
using UnityEngine;

public class ColorSpriteUI : MonoBehaviour {

	public SpriteRenderer BackLoadingimage;
	public Color Color1;
	public Color Color2;
	public float ColorTimeLoop;
	
	Color Current;
	
	
	void Start () 
	{
		
		Current = BackLoadingimage.color;
		
		
	}
	// Update is called once per frame
	void Update () {
		float lerp = Mathf.PingPong(Time.time * ColorTimeLoop, 1);
		Current = Color.Lerp(Color1, Color2, lerp);
		
		BackLoadingimage.color = Current;
	}
}
