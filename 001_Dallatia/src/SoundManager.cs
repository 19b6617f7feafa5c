using UnityEngine;

/// <summary>
/// Plays the named sound effect from Resources on the scene's SoundManager.
/// </summary>
public class SoundManager : MonoBehaviour {

	public static SoundManager Instance;
	public AudioSource SFXSource;

	void Awake () {
		Instance = this;
		if (SFXSource == null)
			SFXSource = gameObject.AddComponent<AudioSource> ();
	}

	public static void PlaySFX (string clipName) {
		if (Instance == null)
			return;
		AudioClip clip = Resources.Load<AudioClip> (clipName);
		if (clip != null)
			Instance.SFXSource.PlayOneShot (clip);
	}
}
