/*
 * Maps named gamepad controls such as "A", "RT" or "Up" to Unity joystick buttons or raw axes, and
 * reports each control's phase when asked. Awake fills five parallel lists from one table chosen
 * by the running platform. It also creates a 20-slot phase list indexed by Id and starts a
 * coroutine that checks the connected joystick names once a second. IsInput and IsInputSecret both
 * look a name up, read the device, write the new phase into the shared slot and compare it with
 * the requested phase. IsInput also returns false while the UseController preference is 0, and the
 * coroutine can switch that preference off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ControllerInputsV2 : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to this object's own component so other code can reach the instance statically;
    /// it stays null until Awake runs.
    /// </summary>
    public static ControllerInputsV2 ControllerInputs;
    /// <summary>
    /// Set by the coroutine when any joystick name matched on the latest pass.
    /// </summary>
    bool Found;
    /// <summary>
    /// Counts matches in the coroutine across passes; it only rises on a match and only returns to
    /// 0 when the preference is switched off.
    /// </summary>
    int tries;
	/// <summary>
	/// InputNames, AxisOrNot, AxisInvOrNot, Id and InputsKeyCodes are parallel: index i in each
	/// describes the same control, so every entry in Awake must append to all five.
	/// </summary>
	public List<string> InputNames = new List<string>();
	/// <summary>
	/// True means the control is read from the raw axis named by its Id followed by "AxisTr"
	/// instead of from its key code.
	/// </summary>
	public List<bool> AxisOrNot = new List<bool>();
    /// <summary>
    /// Only read by IsInput, and only for entries whose AxisOrNot is true: it makes the control
    /// count as held below -0.2 instead of above 0.2.
    /// </summary>
    public List<bool> AxisInvOrNot = new List<bool>();
	/// <summary>
	/// Index into KeycodePhase and, for axis entries, the axis name prefix; entries with the same
	/// Id share one phase slot, so updating one changes what the other reports.
	/// </summary>
	public List<int> Id = new List<int>();
	public List<KeyCode> InputsKeyCodes = new List<KeyCode>();
    /// <summary>
    /// Phase per Id slot, not per list index: "Down", "Pressed", "Up" or empty for buttons, and
    /// only "Pressed" or "Up" for axes.
    /// </summary>
    public List<string> KeycodePhase = new List<string>();

    /// <summary>
    /// Same lookup and update as IsInput, but without the UseController check and without the
    /// inverted-axis branch, so an axis entry counts as held only at 0.2 or above, whatever
    /// AxisInvOrNot says.
    /// </summary>
    public bool IsInputSecret(string InputName, string Phase = "Down")
    {
        // If there is no table for the current platform, the lists stay empty and every name is
        // unknown.
        if (InputNames.Count == 0){return false;}
        // IndexOf gives the first entry with this name, or -1; the Contains check below keeps -1
        // from being used as an index.
        int i = InputNames.IndexOf(InputName);
        if (InputNames.Contains(InputName))
        {
            if (AxisOrNot[i])
            {
                // Axis controls have no edge frame: at 0.2 or more the slot becomes "Pressed", and
                // after it drops below, the slot turns "Up" and stays "Up" until the next press,
                // so asking for "Down" on an axis returns false.
                if (Input.GetAxisRaw(Id[i] + "AxisTr") < 0.2f)
                {
                    if (KeycodePhase[Id[i]] == "Pressed")
                    {
                        KeycodePhase[Id[i]] = "Up";
                    }
                }
                else
                {
                    KeycodePhase[Id[i]] = "Pressed";
                }
            }
            else
            {
                // GetKeyUp is tested first, so on a release frame the result is "Up" even if
                // another test would also pass.
                if (Input.GetKeyUp(InputsKeyCodes[i]))
                {
                    KeycodePhase[Id[i]] = "Up";
                }
                else
                {
                    if (Input.GetKeyDown(InputsKeyCodes[i]))
                    {
                        KeycodePhase[Id[i]] = "Down";
                    }
                    else
                    {
                        if (Input.GetKey(InputsKeyCodes[i]))
                        {
                            KeycodePhase[Id[i]] = "Pressed";
                        }
                        else
                        {
                            // With the button not held and no edge this frame, the slot is
                            // cleared, so a button's "Up" lasts only the release frame.
                            KeycodePhase[Id[i]] = string.Empty;
                        }
                    }
                }
            }
        }
        else
        {
            return false;
        }
        return KeycodePhase[Id[i]] == Phase;
    }
    /// <summary>
    /// Answers whether the named control is in the requested phase ("Down" by default), updating
    /// that control's phase slot as a side effect.
    /// </summary>
    public bool IsInput(string InputName, string Phase = "Down")
	{
        // PlayerPrefs.GetInt returns 0 for a missing key, so controller input stays off until
        // UseController holds a non-zero value.
        if (PlayerPrefs.GetInt("UseController") == 0)
        {
            return false;
        }
        if (InputNames.Count == 0){return false;}
        int i = InputNames.IndexOf(InputName);
		if(InputNames.Contains(InputName)){
			if(AxisOrNot[i]){
                if (AxisInvOrNot[i])
                {
                    // Inverted axis example: a raw value of -0.5 is not above -0.2, so the slot
                    // becomes "Pressed"; back at 0.0 the value is above -0.2 and a "Pressed" slot
                    // turns "Up".
                    if (Input.GetAxisRaw(Id[i] + "AxisTr") > -0.2f)
                    {
                        if (KeycodePhase[Id[i]] == "Pressed")
                        {
                            KeycodePhase[Id[i]] = "Up";
                        }
                    }
                    else
                    {
                        KeycodePhase[Id[i]] = "Pressed";
                    }
                }
                else
                {
                    // Normal axis example: 0.7 sets "Pressed"; 0.1 is below 0.2 and turns a
                    // "Pressed" slot into "Up".
                    if (Input.GetAxisRaw(Id[i] + "AxisTr") < 0.2f)
                    {
                        if (KeycodePhase[Id[i]] == "Pressed")
                        {
                            KeycodePhase[Id[i]] = "Up";
                        }
                    }
                    else
                    {
                        KeycodePhase[Id[i]] = "Pressed";
                    }
                }
			}else{
                if (Input.GetKeyUp(InputsKeyCodes[i]))
                {
                    KeycodePhase[Id[i]] = "Up";
                }
                else
                {
                    if (Input.GetKeyDown(InputsKeyCodes[i]))
                    {
                        KeycodePhase[Id[i]] = "Down";
                    }
                    else
                    {
                        if (Input.GetKey(InputsKeyCodes[i]))
                        {
                            KeycodePhase[Id[i]] = "Pressed";
                        }
                        else
                        {
                            KeycodePhase[Id[i]] = string.Empty;
                        }
                    }
                }
			}
		}else{
			// An unknown name is marked with -1, so the final comparison is skipped and the call
			// returns false without touching any slot.
			i = -1;
		}
        bool isRet = false;
        if (i != -1)
        {
            isRet = KeycodePhase[Id[i]] == Phase;
        }
		return isRet;
	}
	/// <summary>
	/// Must run before any query can succeed: it fills the phase slots and the platform tables,
	/// then starts the polling coroutine.
	/// </summary>
	void Awake () {
		ControllerInputs = GetComponent<ControllerInputsV2>();
        // Twenty slots cover the Ids the tables use (0 to 19); an Id of 20 or more would index
        // past the end.
        for(int i = 0; i < 20; i++)
        {
            KeycodePhase.Add(string.Empty);
        }
		// macOS table: buttons use Ids equal to their JoystickButton numbers, while RT and LT read
		// the axes 6AxisTr and 5AxisTr.
		if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer) {
			InputNames.Add ("A");
			InputsKeyCodes.Add (KeyCode.JoystickButton16);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (16);

			InputNames.Add ("B");
			InputsKeyCodes.Add (KeyCode.JoystickButton17);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (17);

			InputNames.Add ("X");
			InputsKeyCodes.Add (KeyCode.JoystickButton18);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (18);

			InputNames.Add ("Y");
			InputsKeyCodes.Add (KeyCode.JoystickButton19);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (19);

			InputNames.Add ("RB");
			InputsKeyCodes.Add (KeyCode.JoystickButton14);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (14);

			InputNames.Add ("RT");
			// On axis entries the key code is never read.
			InputsKeyCodes.Add (KeyCode.JoystickButton0);
			AxisOrNot.Add (true);
            AxisInvOrNot.Add(false);
			Id.Add (6);

			InputNames.Add ("LB");
			InputsKeyCodes.Add (KeyCode.JoystickButton13);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (13);

			InputNames.Add ("LT");
			InputsKeyCodes.Add (KeyCode.JoystickButton0);
			AxisOrNot.Add (true);
            AxisInvOrNot.Add(false);
			Id.Add (5);

			InputNames.Add ("Start");
			InputsKeyCodes.Add (KeyCode.JoystickButton9);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (9);

			InputNames.Add ("Back");
			InputsKeyCodes.Add (KeyCode.JoystickButton10);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (10);

			InputNames.Add ("LeftStick");
			InputsKeyCodes.Add (KeyCode.JoystickButton11);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (11);

			InputNames.Add ("RightStick");
			InputsKeyCodes.Add(KeyCode.JoystickButton12);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (12);

			InputNames.Add ("Up");
			InputsKeyCodes.Add (KeyCode.JoystickButton5);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (5);

			InputNames.Add ("Down");
			InputsKeyCodes.Add (KeyCode.JoystickButton6);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (6);

			InputNames.Add ("Left");
			InputsKeyCodes.Add (KeyCode.JoystickButton7);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (7);

			InputNames.Add ("Right");
			InputsKeyCodes.Add (KeyCode.JoystickButton8);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (8);

            InputNames.Add("HomeButton");
            InputsKeyCodes.Add(KeyCode.JoystickButton15);
            AxisOrNot.Add(false);
            AxisInvOrNot.Add(false);
            Id.Add(15);
        }
		// Linux table: the d-pad is read as JoystickButton11 to 14, and the triggers as the axes
		// 6AxisTr and 3AxisTr.
		if (Application.platform == RuntimePlatform.LinuxPlayer) {
			InputNames.Add ("A");
			InputsKeyCodes.Add (KeyCode.JoystickButton0);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (0);

			InputNames.Add ("B");
			InputsKeyCodes.Add (KeyCode.JoystickButton1);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (1);

			InputNames.Add ("X");
			InputsKeyCodes.Add (KeyCode.JoystickButton2);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (2);

			InputNames.Add ("Y");
			InputsKeyCodes.Add (KeyCode.JoystickButton3);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (11);

			InputNames.Add ("RB");
			InputsKeyCodes.Add (KeyCode.JoystickButton5);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (5);

			InputNames.Add ("RT");
			InputsKeyCodes.Add (KeyCode.JoystickButton0);
			AxisOrNot.Add (true);
            AxisInvOrNot.Add(false);
			Id.Add (6);

			InputNames.Add ("LB");
			InputsKeyCodes.Add (KeyCode.JoystickButton4);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (4);

			InputNames.Add ("LT");
			InputsKeyCodes.Add (KeyCode.JoystickButton0);
			AxisOrNot.Add (true);
            AxisInvOrNot.Add(false);
			Id.Add (3);

			InputNames.Add ("Start");
			InputsKeyCodes.Add (KeyCode.JoystickButton7);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (12);

			InputNames.Add ("Back");
			InputsKeyCodes.Add (KeyCode.JoystickButton6);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (7);

			InputNames.Add ("LeftStick");
			InputsKeyCodes.Add (KeyCode.JoystickButton9);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (9);

			InputNames.Add ("RightStick");
			InputsKeyCodes.Add(KeyCode.JoystickButton10);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (10);

			InputNames.Add ("Up");
			InputsKeyCodes.Add (KeyCode.JoystickButton13);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (8);

			InputNames.Add ("Down");
			InputsKeyCodes.Add (KeyCode.JoystickButton14);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(true);
			Id.Add (8);

			InputNames.Add ("Left");
			InputsKeyCodes.Add (KeyCode.JoystickButton11);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (7);

			InputNames.Add ("Right");
			InputsKeyCodes.Add (KeyCode.JoystickButton12);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(true);
			Id.Add (7);

            InputNames.Add("HomeButton");
            InputsKeyCodes.Add(KeyCode.JoystickButton15);
            AxisOrNot.Add(false);
            AxisInvOrNot.Add(false);
            Id.Add(15);
        }
		// Windows table: the triggers read 10AxisTr and 9AxisTr, and each pair of d-pad directions
		// shares one axis, Id and phase slot, split by AxisInvOrNot. Up and Right use the positive
		// side of 7AxisTr and 6AxisTr, and Down and Left use the negative side.
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) {
			InputNames.Add ("A");
			InputsKeyCodes.Add (KeyCode.JoystickButton0);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (0);

			InputNames.Add ("B");
			InputsKeyCodes.Add (KeyCode.JoystickButton1);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (1);

			InputNames.Add ("X");
			InputsKeyCodes.Add (KeyCode.JoystickButton2);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (2);

			InputNames.Add ("Y");
			InputsKeyCodes.Add (KeyCode.JoystickButton3);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (3);

			InputNames.Add ("RB");
			InputsKeyCodes.Add (KeyCode.JoystickButton5);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (5);

			InputNames.Add ("RT");
			InputsKeyCodes.Add (KeyCode.JoystickButton0);
			AxisOrNot.Add (true);
            AxisInvOrNot.Add(false);
			Id.Add (10);

			InputNames.Add ("LB");
			InputsKeyCodes.Add (KeyCode.JoystickButton4);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (4);

			InputNames.Add ("LT");
			InputsKeyCodes.Add (KeyCode.JoystickButton0);
			AxisOrNot.Add (true);
            AxisInvOrNot.Add(false);
			Id.Add (9);

			InputNames.Add ("Start");
			InputsKeyCodes.Add (KeyCode.JoystickButton7);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (0);

			InputNames.Add ("Back");
			InputsKeyCodes.Add (KeyCode.JoystickButton6);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (0);

			InputNames.Add ("LeftStick");
			InputsKeyCodes.Add (KeyCode.JoystickButton8);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (8);

			InputNames.Add ("RightStick");
			InputsKeyCodes.Add(KeyCode.JoystickButton9);
			AxisOrNot.Add (false);
            AxisInvOrNot.Add(false);
			Id.Add (9);

			InputNames.Add ("Up");
			InputsKeyCodes.Add (KeyCode.JoystickButton0);
			AxisOrNot.Add (true);
            AxisInvOrNot.Add(false);
			Id.Add (7);

			InputNames.Add ("Down");
			InputsKeyCodes.Add (KeyCode.JoystickButton0);
			AxisOrNot.Add (true);
            AxisInvOrNot.Add(true);
			Id.Add (7);

			InputNames.Add ("Left");
			InputsKeyCodes.Add (KeyCode.JoystickButton0);
			AxisOrNot.Add (true);
            AxisInvOrNot.Add(true);
			Id.Add (6);

			InputNames.Add ("Right");
			InputsKeyCodes.Add (KeyCode.JoystickButton0);
			AxisOrNot.Add (true);
            AxisInvOrNot.Add(false);
			Id.Add (6);

            InputNames.Add("HomeButton");
            InputsKeyCodes.Add(KeyCode.JoystickButton15);
            AxisOrNot.Add(false);
            AxisInvOrNot.Add(false);
            Id.Add(15);
        }
        // Coroutines stop when this object is deactivated, so the preference is only switched off
        // automatically while it is active.
        StartCoroutine(GetAvailController());
    }

    /// <summary>
    /// Loops forever: each pass looks for a connected joystick whose name contains the substring
    /// compared below, ignoring case, then waits a second. When UseController is 1, no joystick
    /// matched on that pass and tries is above 4, it sets UseController to 0 and resets tries.
    /// </summary>
    IEnumerator GetAvailController()
    {
        while (true)
        {
            Found = false;
            for (int i = 0; i < Input.GetJoystickNames().Length; i++)
            {
                for (int j = 0; j < Input.GetJoystickNames()[i].Length; j++)
                {
                    // The first-letter test and the remaining-length test run before Substring, so
                    // it is never asked for characters past the end of the name.
                    if (Input.GetJoystickNames()[i][j].ToString().ToLower() == "m" && Input.GetJoystickNames()[i].Length - j >= "microsoft".Length)
                    {
                        if (Input.GetJoystickNames()[i].Substring(j, "microsoft".Length).ToLower() == "microsoft")
                        {
                            Found = true;
                            tries++;
                            // The break leaves only the character loop, so every matching joystick
                            // in a pass adds one to tries.
                            break;
                        }
                    }
                }
            }
            // The wait comes after the scan, so the check below uses the pass that has just
            // finished.
            yield return new WaitForSeconds(1f);
            // Example: after five matched passes tries is 5, so a later pass with no match turns
            // the controller setting off; while tries is 4 or less, nothing is switched off.
            if (PlayerPrefs.GetInt("UseController") == 1 && Found == false && tries > 4)
            {
                PlayerPrefs.SetInt("UseController", 0);
                tries = 0;
            }
        }
    }
}
