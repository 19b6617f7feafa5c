/*
 * Detects an Xbox-style controller by scanning the joystick names Unity reports, and keeps the
 * controller toggle and the saved "UseController" preference in step with it. Start does one scan
 * and sets the options panel to the Xbox or keyboard key layout from that preference. It then
 * starts GetAvailController, which rescans every second. The rescans can only switch the
 * controller off, never on. On Xbox One, detection and polling are skipped.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ControllerChecker : MonoBehaviour {

    public Toggle ControllerActive;
    public string[] Joysticks;
    public bool Found;
    /// <summary>
    /// Set in Awake to the last instance that woke.
    /// </summary>
    public static ControllerChecker ControlCheck;
    
        // Use this for initialization
    void Start () {
        // Returns before the scan and before the polling loop starts, so on this platform the
        // toggles and preference are left as they are.
        if (Application.platform == RuntimePlatform.XboxOne)
        {
            Found = true;
            return;
        }

        Joysticks = Input.GetJoystickNames();
        Found = false;

        // Case-insensitive match of "microsoft", "x-box" or "xbox" at any position. Example: for
        // "Xbox 360 Controller", j = 0 gives "x"; "xbox " fails the "x-box" test, but the
        // 4-character "xbox" matches. The length tests keep Substring inside the string.
        for (int i = 0; i < Joysticks.Length; i++)
         {
             for (int j = 0; j < Joysticks[i].Length; j++)
             {
                 if (Joysticks[i][j].ToString().ToLower() == "m")
                 {
                     if (Joysticks[i].Length - j >= 9 && Joysticks[i].Substring(j, 9).ToLower() == "microsoft")
                     {
                         Found = true;
                         // Leaves only the scan of this name; later names are still scanned, but
                         // Found can no longer return to false.
                         break;
                     }
                 }
                else if (Joysticks[i][j].ToString().ToLower() == "x")
                {
                    if (Joysticks[i].Length - j >= 5 && Joysticks[i].Substring(j, 5).ToLower() == "x-box")
                    {
                        Found = true;
                        break;
                    }
                    else if (Joysticks[i].Length - j >= 4 && Joysticks[i].Substring(j, 4).ToLower() == "xbox")
                    {
                        Found = true;
                        break;
                    }

                }
             }
         }

        if(Found == false)
        {
            if (ControllerActive.isOn == true)
            {
                if (GameOptionsSetup.MyOptions)
                    GameOptionsSetup.MyOptions.XBoxController.isOn = false;

                ControllerActive.isOn = false;
            }

            // Saved as 0 even when the toggle was already off.
            PlayerPrefs.SetInt("UseController", 0);
        }
        else if (PlayerPrefs.GetInt("UseController") == 1)
        {
            // Controller present and preference 1: the Xbox key layout is shown.
            ControllerActive.isOn = true;
            if (GameOptionsSetup.MyOptions)
            {
                GameOptionsSetup.MyOptions.KeyboardController.isOn = false;
                GameOptionsSetup.MyOptions.KeyboardKeys.SetActive(false);
                GameOptionsSetup.MyOptions.XBoxKeys.SetActive(true);
            }
        }
        else
        {
            // Controller present but preference not 1, which includes an unset key (GetInt returns
            // 0): the keyboard layout is shown.
            ControllerActive.isOn = false;

            if (GameOptionsSetup.MyOptions)
            {
                GameOptionsSetup.MyOptions.KeyboardController.isOn = true;
                GameOptionsSetup.MyOptions.KeyboardKeys.SetActive(true);
                GameOptionsSetup.MyOptions.XBoxKeys.SetActive(false);
            }
        }

        StartCoroutine("GetAvailController");
	}

    public void Recall()
    {
        // Started from the enumerator, not by name, so a StopCoroutine with the string name would
        // not stop this copy.
        StartCoroutine(GetAvailController());
    }

    IEnumerator GetAvailController()
    {
        while (true)
        {
            Joysticks = new string[0];
            Joysticks = Input.GetJoystickNames();
            // Reset on every pass, so a controller unplugged since the last pass is noticed.
            Found = false;

            for (int i = 0; i < Joysticks.Length; i++)
            {
                for (int j = 0; j < Joysticks[i].Length; j++)
                {
                    if (Joysticks[i][j].ToString().ToLower() == "m")
                    {
                        if (Joysticks[i].Length - j >= 9 && Joysticks[i].Substring(j, 9).ToLower() == "microsoft")
                        {
                            Found = true;
                            break;
                        }
                    }
                    else if (Joysticks[i][j].ToString().ToLower() == "x")
                    {
                        if (Joysticks[i].Length - j >= 5 && Joysticks[i].Substring(j, 5).ToLower() == "x-box")
                        {
                            Found = true;
                            break;
                        }
                        else if (Joysticks[i].Length - j >= 4 && Joysticks[i].Substring(j, 4).ToLower() == "xbox")
                        {
                            Found = true;
                            break;
                        }

                    }
                }
            }

            // Only the missing-controller case is handled here; plugging a controller in does not
            // turn the toggle on.
            if (Found == false)
            {
                if (ControllerActive.isOn == true)
                {
                    if (GameOptionsSetup.MyOptions)
                        GameOptionsSetup.MyOptions.XBoxController.isOn = false;

                    ControllerActive.isOn = false;
                }

                PlayerPrefs.SetInt("UseController", 0);
            }

            yield return new WaitForSeconds(1f);
        }
    }

    void Awake()
    {
        ControlCheck = this;
    }
}
