/*
 * Blits the camera image through the base material, scaling the inspector values first, so
 * sharpness 10 becomes 0.1 and darkness 30 becomes 0.6.
 */
using UnityEngine;

[AddComponentMenu("Colorful/Fast Vignette")]
[ExecuteInEditMode]
public class CC_FastVignette : CC_Base {

	public float sharpness = 10.0f;
	public float darkness = 30.0f;

	void OnRenderImage(RenderTexture source, RenderTexture destination) {
		material.SetFloat("_sharpness", sharpness * 0.01f);
		material.SetFloat("_darkness", darkness * 0.02f);
		Graphics.Blit(source, destination, material);
	}
}
