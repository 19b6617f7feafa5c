/*
 * Fades this object's Text by lowering its alpha SpeedFade per frame, beginning WaitUntilFade
 * seconds after Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFade : MonoBehaviour {

	public float WaitUntilFade;
	public float SpeedFade;
	private bool StartFade;



	void Start () {
		// Invoke finds the method by name, so renaming StartFadeV silently stops the fade.
		Invoke ("StartFadeV", WaitUntilFade);
	}
	public void StartFadeV(){
		StartFade = true;
	}
	// Update is called once per frame
	void Update () {
		if (StartFade && GetComponent<Text> ()) {
			// The step is per frame, so fade duration depends on frame rate.
			GetComponent<Text> ().color -= new Color (0, 0, 0, SpeedFade);
		}
	}
}
