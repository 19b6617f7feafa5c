/*
 * Each frame, writes a ping-pong blend of Color1 and Color2 to the material's _EmissionColor, with
 * a full cycle lasting 2/speed seconds.
 */
using UnityEngine;

public class ColorTransitionArmor : MonoBehaviour {
	public Material lerpedColor;
	
	public Color Color1;
	public Color Color2;
	public float speed;
	
	
	void Start () 
	{
		
		
		
	}
	// Update is called once per frame
	void Update () {
		float lerp = Mathf.PingPong(Time.time * speed, 1);
		lerpedColor.SetColor("_EmissionColor", Color.Lerp(Color1, Color2, lerp));
	}
}
