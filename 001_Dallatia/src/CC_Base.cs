/*
 * Base for camera image effects: Start turns the component off when image effects or the assigned
 * shader are unsupported, and subclasses render through a material built lazily from that shader.
 */
using UnityEngine;

[RequireComponent (typeof(Camera))]
public class CC_Base : MonoBehaviour {

	public Shader shader;
	private Material _material;

	protected virtual void Start() {
		// Disable if we don't support image effects
		if (!SystemInfo.supportsImageEffects) {
			enabled = false;
			return;
		}
		// Disable the image effect if the shader can't run on the users graphics card
		if (!shader || !shader.isSupported)
			enabled = false;
	}

	protected Material material {
		get {
			if (_material == null) {
				_material = new Material(shader);
				// Hidden and never saved, so OnDisable destroys it explicitly; the next access
				// builds a fresh one.
				_material.hideFlags = HideFlags.HideAndDontSave;
			}
			return _material;
		}
	}

	protected virtual void OnDisable() {
		if (_material)
			DestroyImmediate(_material);
	}
}
