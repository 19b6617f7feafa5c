/*
 * Sets the three ambient light colours on start. Each frame, it swaps any active PlayerFogCoop
 * object for a copy of PlayerFogSet placed at the same parent and local position.
 */
using UnityEngine;

public class SetColorLightScene : MonoBehaviour 
{
	public Color ColorSky;
	public Color ColorEquator;
	public Color GroundColor;
	public GameObject PlayerFogSet;

	void Start()
	{
		RenderSettings.ambientSkyColor = ColorSky;
		RenderSettings.ambientEquatorColor = ColorEquator;
		RenderSettings.ambientGroundColor = GroundColor;
	}

	void Update()
	{
		if (PlayerFogSet != null && GameObject.Find("PlayerFogCoop"))
		{
			GameObject oldFog = GameObject.Find("PlayerFogCoop");
			GameObject newFog = Instantiate<GameObject>(PlayerFogSet);
			newFog.transform.SetParent(GameObject.Find("PlayerFogCoop").transform.parent, false);
			newFog.transform.localPosition = oldFog.transform.localPosition;
			// Find only matches active objects, so this stops the same object being swapped again
			// next frame.
			oldFog.SetActive(false);
		}
	}
}
