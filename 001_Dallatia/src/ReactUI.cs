/*
 * Shows the controller prompt and hides the optional keyboard prompt when the UseController
 * preference is 1, the reverse otherwise; Update rechecks every frame, so a changed preference
 * shows at once.
 */
using UnityEngine;

public class ReactUI : MonoBehaviour {
	public GameObject XboxReact;
	public GameObject KeyboardReact;

	// Use this for initialization
	void Awake () {
		if(PlayerPrefs.GetInt("UseController")==1){
			XboxReact.SetActive(true);
			if(KeyboardReact){
				KeyboardReact.SetActive(false);
			}
			
		}else{
			XboxReact.SetActive(false);
		if(KeyboardReact){
				KeyboardReact.SetActive(true);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(PlayerPrefs.GetInt("UseController")==1){
			XboxReact.SetActive(true);
			if(KeyboardReact){
				KeyboardReact.SetActive(false);
			}
		}else{
			XboxReact.SetActive(false);
			if(KeyboardReact){
				KeyboardReact.SetActive(true);
			}
		}
	}
}
