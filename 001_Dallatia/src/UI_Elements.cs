using UnityEngine;
using UnityEngine.UI;
public class UI_Elements : MonoBehaviour {


	//Elements
	public GameObject ReactUI;

	//Status
	public bool ReactIsOn;


	// Use this for initialization
	void Start () {
		// Default
		ReactUI.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {

		//React UI
		if (PlayerPrefs.GetInt ("UseController") == 0) {
			// Prompt key follows the input mode: 0 keyboard, 1 controller; any other value leaves
			// the text unchanged.
			ReactUI.transform.FindChild("Text").GetComponent<Text> ().text = "F";
		} else if (PlayerPrefs.GetInt ("UseController") == 1) {
			ReactUI.transform.FindChild("Text").GetComponent<Text> ().text = "A";
		}
		// Visibility is reapplied every frame from ReactIsOn, so other scripts only set the flag.
		if (ReactIsOn) {
			ReactUI.SetActive (true);
		} else {
			ReactUI.SetActive (false);
				
		}
	}
}
