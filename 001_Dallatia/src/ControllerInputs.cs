/*
 * Shows which joystick button was last released, as a text label drawn by OnGUI. Update polls
 * joystick buttons 0 to 19 each frame and stores a 1-based name in ButtonPressed. OnGUI prints
 * that name every GUI pass.
 */
using UnityEngine;

public class ControllerInputs : MonoBehaviour {
	
	/// <summary>
	/// Empty until the first release is seen. After that it keeps the last name until a different
	/// button is released.
	/// </summary>
	string ButtonPressed = string.Empty;
	
	// Use this for initialization
	void Start () {
		
		
	}
	
	
	void OnGUI () 
	{
		// Drawn every GUI event with automatic layout, so the label sits at the top-left of the
		// screen.
		GUILayout.Label(ButtonPressed);
	}
	
	// Update is called once per frame
	void Update () {
	
	    //Buttons, 20 of them
		if (Input.GetKeyUp(KeyCode.JoystickButton0) )
			ButtonPressed = "Button 1";
		else if (Input.GetKeyUp(KeyCode.JoystickButton1) )
			ButtonPressed = "Button 2";
		else if (Input.GetKeyUp(KeyCode.JoystickButton2) )
			ButtonPressed = "Button 3";
		else if (Input.GetKeyUp(KeyCode.JoystickButton3) )
			ButtonPressed = "Button 4";
		else if (Input.GetKeyUp(KeyCode.JoystickButton4) )
			ButtonPressed = "Button 5";
		else if (Input.GetKeyUp(KeyCode.JoystickButton5) )
			ButtonPressed = "Button 6";
		else if (Input.GetKeyUp(KeyCode.JoystickButton6) )
			ButtonPressed = "Button 7";
		else if (Input.GetKeyUp(KeyCode.JoystickButton7) )
			ButtonPressed = "Button 8";
		else if (Input.GetKeyUp(KeyCode.JoystickButton8) )
			ButtonPressed = "Button 9";
		else if (Input.GetKeyUp(KeyCode.JoystickButton9) )
			ButtonPressed = "Button 10";
        else if (Input.GetKeyUp(KeyCode.JoystickButton10))
            ButtonPressed = "Button 11";
        else if (Input.GetKeyUp(KeyCode.JoystickButton11))
            ButtonPressed = "Button 12";
        else if (Input.GetKeyUp(KeyCode.JoystickButton12))
            ButtonPressed = "Button 13";
        else if (Input.GetKeyUp(KeyCode.JoystickButton13))
            ButtonPressed = "Button 14";
        else if (Input.GetKeyUp(KeyCode.JoystickButton14))
            ButtonPressed = "Button 15";
        else if (Input.GetKeyUp(KeyCode.JoystickButton15))
            ButtonPressed = "Button 16";
        else if (Input.GetKeyUp(KeyCode.JoystickButton16))
            ButtonPressed = "Button 17";
        else if (Input.GetKeyUp(KeyCode.JoystickButton17))
            ButtonPressed = "Button 18";
        else if (Input.GetKeyUp(KeyCode.JoystickButton18))
            ButtonPressed = "Button 19";
        else if (Input.GetKeyUp(KeyCode.JoystickButton19))
            ButtonPressed = "Button 20";
	}
}
