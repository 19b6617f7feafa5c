using UnityEngine;
using HttpApi;
using UnityEngine.UI;
using UnityEngine.Audio;

public class UserRotateCamera : MonoBehaviour {

	public int speed;


	// Update is called once per frame
	void LateUpdate () {
		// Rotation keys are ignored while the text field named "InputField" is being typed in.
		if (GameObject.Find ("InputField") && GameObject.Find("InputField").GetComponent<InputField>().isFocused)
			return;

		if(!PlayerScript.LocalPlayerScript) 
			return;

		// A missing ZenreLorAutoRotate setting counts as manual rotation. E or RB turns the object by
		// speed degrees each frame; Q or LB turns it back.
		if (!PlayerPrefs.HasKey("ZenreLorAutoRotate") || PlayerPrefs.GetInt("ZenreLorAutoRotate") == 0)
		{
            if ((PlayerPrefs.GetInt("UseController") == 0 && Input.GetKey(KeyCode.E)) || (PlayerPrefs.GetInt("UseController") == 1 && ControllerInputsV2.ControllerInputs.IsInput("RB", "Pressed")))
			{
				gameObject.transform.eulerAngles += new Vector3(0,speed,0);
			}    
			if ((PlayerPrefs.GetInt("UseController") == 0 && Input.GetKey(KeyCode.Q)) || (PlayerPrefs.GetInt("UseController") == 1 && ControllerInputsV2.ControllerInputs.IsInput("LB", "Pressed")))
			{
				gameObject.transform.eulerAngles -= new Vector3(0, speed, 0);       
			}
		}

       
	}
}
