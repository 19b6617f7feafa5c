/*
 * Blits the camera image through the base material with a pixel offset divided by screen size, so
 * 0.7 on a 1400-wide screen sends 0.0005.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Colorful/Double Vision")]
public class CC_DoubleVision : CC_Base {

	public Vector2 displace = new Vector2(0.7f, 0f);

	void OnRenderImage(RenderTexture source, RenderTexture destination) {
		material.SetVector("_displace", new Vector2(displace.x / Screen.width, displace.y / Screen.height));
		Graphics.Blit(source, destination, material);
	}
}
