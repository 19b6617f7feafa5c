/*
 * Keeps saved graphics and gameplay options in step across PlayerPrefs, menu controls and camera
 * effects. Start registers the component with GameOptionsSetup.MyOptions when it exists, loads
 * stored values into whichever controls are assigned, and then applies them. SetSettings does work
 * only on an object that has a Camera: it reads the stored keys to set shadow distance and to
 * switch the vignette, antialiasing and SSAO components, and LateUpdate repeats this every frame.
 * SaveChanges writes this object's own Toggle state under each key whose flag bool is set, along
 * with the camera-mode toggles and the slider value. CancelChanges puts the controls back to the
 * stored values.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShadowController : MonoBehaviour {

    /// <summary>
    /// Each control reference below is optional; when it is null, the restore lines skip that
    /// control.
    /// </summary>
    public Toggle SetToggle;
    public Toggle Ssaoeffect;
    public Toggle Vignette;
    /// <summary>
    /// SetSettings switches this as a plain MonoBehaviour whenever "DnRVIGNETTE" is stored, so on
    /// the camera object it has to be assigned.
    /// </summary>
    public MonoBehaviour VIGNETTESCRIPT;
    public Toggle Antializing;
    public Toggle AutoRotate;
    public Slider AutoRotatedSpeed;
    public Toggle Playersname;
    public Toggle Playerhealthbar;
    public Toggle Enemiehealthbar;
    public Toggle ClassicCamera;
    public Toggle ActionCamera;
    public Toggle ShakeCamera;
    /// <summary>
    /// These flags choose which PlayerPrefs keys SaveChanges writes from the Toggle on this same
    /// object; if several are set, they all get the same state.
    /// </summary>
    public bool ShadowToggle;
    public bool SsaoToggle;
    public bool vignetteToggle;
    public bool antializing;
    public bool AutoRotateB;
    public bool PlayerNameB;
    public bool PlayerHealthB;
    public bool EnemiesHleathB;
    public bool ClassicCameraB;
    public bool ActionCameraB;
    public bool ShakeCameraB;

    void Start()
    {
        // Unity's implicit bool test skips registration when no options object exists.
        if (GameOptionsSetup.MyOptions) { GameOptionsSetup.MyOptions.OtherOptions.Add(GetComponent<ShadowController>()); }

        // A control is restored only when it is assigned and its key exists. A stored 0 turns it
        // off and any other value turns it on, so 1 or 2 both mean on. A key that was never saved
        // leaves the Inspector default in place.
        if (Ssaoeffect != null && PlayerPrefs.HasKey("DnRSSAO")) { if (PlayerPrefs.GetInt("DnRSSAO") == 0) { Ssaoeffect.isOn = false; } else { Ssaoeffect.isOn = true; } }
        if (Antializing != null && PlayerPrefs.HasKey("ZenreLorAntializing")) { if (PlayerPrefs.GetInt("ZenreLorAntializing") == 0) { Antializing.isOn = false; } else { Antializing.isOn = true; } }
        if (SetToggle != null && PlayerPrefs.HasKey("ZenreLorShadows")) { if (PlayerPrefs.GetInt("ZenreLorShadows") == 0) { SetToggle.isOn = false; } else { SetToggle.isOn = true; } }
        if (Vignette != null && PlayerPrefs.HasKey("DnRVIGNETTE")) { if (PlayerPrefs.GetInt("DnRVIGNETTE") == 0) { Vignette.isOn = false; } else { Vignette.isOn = true; } }
        if (AutoRotate != null && PlayerPrefs.HasKey("ZenreLorAutoRotate")) { if (PlayerPrefs.GetInt("ZenreLorAutoRotate") == 0) { AutoRotate.isOn = false; } else { AutoRotate.isOn = true; } }
        if (Playersname != null && PlayerPrefs.HasKey("ZenreLorPlayersname")) { if (PlayerPrefs.GetInt("ZenreLorPlayersname") == 0) { Playersname.isOn = false; } else { Playersname.isOn = true; } }
        if (Playerhealthbar != null && PlayerPrefs.HasKey("ZenreLorPlayerhealthbar")) { if (PlayerPrefs.GetInt("ZenreLorPlayerhealthbar") == 0) { Playerhealthbar.isOn = false; } else { Playerhealthbar.isOn = true; } }
        if (Enemiehealthbar != null && PlayerPrefs.HasKey("ZenreLorEnemiehealthbar")) { if (PlayerPrefs.GetInt("ZenreLorEnemiehealthbar") == 0) { Enemiehealthbar.isOn = false; } else { Enemiehealthbar.isOn = true; } }
        if (ShakeCamera != null && PlayerPrefs.HasKey("ZenreLorShakeCam")) { if (PlayerPrefs.GetInt("ZenreLorShakeCam") == 0) { ShakeCamera.isOn = false; } else { ShakeCamera.isOn = true; } }
        // The slider is restored from "ZenreLorRotateCam", while the save at the end of SaveChanges
        // writes "ZenreLorCameraRotationSpeed", so the two keys are separate.
        if (AutoRotatedSpeed != null && PlayerPrefs.HasKey("ZenreLorRotateCam")) { AutoRotatedSpeed.value = PlayerPrefs.GetFloat("ZenreLorRotateCam"); }
        if (ClassicCamera != null && PlayerPrefs.HasKey("ZenreLorClassicCam")) { if (PlayerPrefs.GetInt("ZenreLorClassicCam") == 0) { ClassicCamera.isOn = false; } else { ClassicCamera.isOn = true; } }
        if (ActionCamera != null && PlayerPrefs.HasKey("ZenreLorActionCam")) { if (PlayerPrefs.GetInt("ZenreLorActionCam") == 0) { ActionCamera.isOn = false; } else { ActionCamera.isOn = true; } }
        // Applies the stored values straight away, without waiting for the first LateUpdate.
        SetSettings();
    }



    public void SetSettings()
    {
        // Only an object with a Camera applies effects; on toggle objects this method does
        // nothing.
        if (GetComponent<Camera>())
        {
            if (PlayerPrefs.HasKey("ZenreLorShadows"))
            {
                // QualitySettings is global, so 0 turns shadows off for every camera and 1 (or any
                // non-zero value) sets a 40-unit shadow distance.
                if (PlayerPrefs.GetInt("ZenreLorShadows") == 0) { QualitySettings.shadowDistance = 0; } else { QualitySettings.shadowDistance = 40; }
            }
            if (PlayerPrefs.HasKey("DnRVIGNETTE")) { if (PlayerPrefs.GetInt("DnRVIGNETTE") == 0) { VIGNETTESCRIPT.enabled = false; } else { VIGNETTESCRIPT.enabled = true; } }
            // GetComponent expects AntialiasingAsPostEffect on this camera object, and the SSAO
            // line below expects SSAOPro there too.
            if (PlayerPrefs.HasKey("ZenreLorAntializing")) { if (PlayerPrefs.GetInt("ZenreLorAntializing") == 0) { GetComponent<AntialiasingAsPostEffect>().enabled = false; } else { GetComponent<AntialiasingAsPostEffect>().enabled = true; } }
            if (PlayerPrefs.HasKey("DnRSSAO")) { if (PlayerPrefs.GetInt("DnRSSAO") == 0) { this.GetComponent<SSAOPro>().enabled = false; } else { this.GetComponent<SSAOPro>().enabled = true; } }

        }

    }
    /// <summary>
    /// Reapplying every frame means a key written by another object's SaveChanges reaches the
    /// camera one frame later, and any direct change to these components is overwritten.
    /// </summary>
    void LateUpdate()
    {
        SetSettings();
    }


    /// <summary>
    /// Throws away unsaved edits by reloading every assigned control from PlayerPrefs, using the
    /// same rules as Start.
    /// </summary>
    public void CancelChanges()
    {
        if (Ssaoeffect != null && PlayerPrefs.HasKey("DnRSSAO")) { if (PlayerPrefs.GetInt("DnRSSAO") == 0) { Ssaoeffect.isOn = false; } else { Ssaoeffect.isOn = true; } }
        if (Antializing != null && PlayerPrefs.HasKey("ZenreLorAntializing")) { if (PlayerPrefs.GetInt("ZenreLorAntializing") == 0) { Antializing.isOn = false; } else { Antializing.isOn = true; } }
        if (SetToggle != null && PlayerPrefs.HasKey("ZenreLorShadows")) { if (PlayerPrefs.GetInt("ZenreLorShadows") == 0) { SetToggle.isOn = false; } else { SetToggle.isOn = true; } }
        if (Vignette != null && PlayerPrefs.HasKey("DnRVIGNETTE")) { if (PlayerPrefs.GetInt("DnRVIGNETTE") == 0) { Vignette.isOn = false; } else { Vignette.isOn = true; } }
        if (AutoRotate != null && PlayerPrefs.HasKey("ZenreLorAutoRotate")) { if (PlayerPrefs.GetInt("ZenreLorAutoRotate") == 0) { AutoRotate.isOn = false; } else { AutoRotate.isOn = true; } }
        if (Playersname != null && PlayerPrefs.HasKey("ZenreLorPlayersname")) { if (PlayerPrefs.GetInt("ZenreLorPlayersname") == 0) { Playersname.isOn = false; } else { Playersname.isOn = true; } }
        if (Playerhealthbar != null && PlayerPrefs.HasKey("ZenreLorPlayerhealthbar")) { if (PlayerPrefs.GetInt("ZenreLorPlayerhealthbar") == 0) { Playerhealthbar.isOn = false; } else { Playerhealthbar.isOn = true; } }
        if (Enemiehealthbar != null && PlayerPrefs.HasKey("ZenreLorEnemiehealthbar")) { if (PlayerPrefs.GetInt("ZenreLorEnemiehealthbar") == 0) { Enemiehealthbar.isOn = false; } else { Enemiehealthbar.isOn = true; } }
        if (ShakeCamera != null && PlayerPrefs.HasKey("ZenreLorShakeCam")) { if (PlayerPrefs.GetInt("ZenreLorShakeCam") == 0) { ShakeCamera.isOn = false; } else { ShakeCamera.isOn = true; } }
        if (AutoRotatedSpeed != null && PlayerPrefs.HasKey("ZenreLorRotateCam")) { AutoRotatedSpeed.value = PlayerPrefs.GetFloat("ZenreLorRotateCam"); }
        if (ClassicCamera != null && PlayerPrefs.HasKey("ZenreLorClassicCam")) { if (PlayerPrefs.GetInt("ZenreLorClassicCam") == 0) { ClassicCamera.isOn = false; } else { ClassicCamera.isOn = true; } }
        if (ActionCamera != null && PlayerPrefs.HasKey("ZenreLorActionCam")) { if (PlayerPrefs.GetInt("ZenreLorActionCam") == 0) { ActionCamera.isOn = false; } else { ActionCamera.isOn = true; } }

        SetSettings();
    }

    /// <summary>
    /// The flag-based saves below need a Toggle on this object; without one, only the camera-mode
    /// and speed saves further down run.
    /// </summary>
    public void SaveChanges()
    {
        if (GetComponent<Toggle>())
        {
            if (ShadowToggle)
            {
                if (GetComponent<Toggle>().isOn) { PlayerPrefs.SetInt("ZenreLorShadows", 1); } else { PlayerPrefs.SetInt("ZenreLorShadows", 0); }
            }

            if (SsaoToggle)
            {
                if (GetComponent<Toggle>().isOn) { PlayerPrefs.SetInt("DnRSSAO", 1); } else { PlayerPrefs.SetInt("DnRSSAO", 0); }
            }

            // This tests the antializing bool, so only the object flagged for it writes the
            // antialiasing key.
            if (antializing)
            {
                if (GetComponent<Toggle>().isOn) { PlayerPrefs.SetInt("ZenreLorAntializing", 1); } else { PlayerPrefs.SetInt("ZenreLorAntializing", 0); }
            }
            if (vignetteToggle)
            {
                if (GetComponent<Toggle>().isOn) { PlayerPrefs.SetInt("DnRVIGNETTE", 1); } else { PlayerPrefs.SetInt("DnRVIGNETTE", 0); }
            }

            // Both branches store the slider value, so the toggle state does not change what is
            // written to "ZenreLorRotateCam", the key Start and CancelChanges read back.
            if (AutoRotatedSpeed)
            {
                if (GetComponent<Toggle>().isOn) { PlayerPrefs.SetFloat("ZenreLorRotateCam", AutoRotatedSpeed.value); } else { PlayerPrefs.SetFloat("ZenreLorRotateCam", AutoRotatedSpeed.value); }
            }

        }
        if (GetComponent<Toggle>())
        {
            if (AutoRotateB)
            {
                if (GetComponent<Toggle>().isOn) { PlayerPrefs.SetInt("ZenreLorAutoRotate", 1); } else { PlayerPrefs.SetInt("ZenreLorAutoRotate", 0); }
            }

            if (PlayerNameB)
            {
                if (GetComponent<Toggle>().isOn) { PlayerPrefs.SetInt("ZenreLorPlayersname", 1); } else { PlayerPrefs.SetInt("ZenreLorPlayersname", 0); }
            }

            if (PlayerHealthB)
            {
                if (GetComponent<Toggle>().isOn) { PlayerPrefs.SetInt("ZenreLorPlayerhealthbar", 1); } else { PlayerPrefs.SetInt("ZenreLorPlayerhealthbar", 0); }
            }
            if (EnemiesHleathB)
            {
                if (GetComponent<Toggle>().isOn) { PlayerPrefs.SetInt("ZenreLorEnemiehealthbar", 1); } else { PlayerPrefs.SetInt("ZenreLorEnemiehealthbar", 0); }
            }

            if (ShakeCameraB)
            {
                if (GetComponent<Toggle>().isOn) { PlayerPrefs.SetInt("ZenreLorShakeCam", 1); } else { PlayerPrefs.SetInt("ZenreLorShakeCam", 0); }
            }
        }

        // The camera-mode keys come from the referenced toggles' own components, not from this
        // object's Toggle, so they are saved whenever those references are assigned.
        if (ClassicCamera)
        {
            if (ClassicCamera.GetComponent<Toggle>().isOn) { PlayerPrefs.SetInt("ZenreLorClassicCam", 1); } else { PlayerPrefs.SetInt("ZenreLorClassicCam", 0); }
        }
        if (ActionCamera)
        {
            if (ActionCamera.GetComponent<Toggle>().isOn) { PlayerPrefs.SetInt("ZenreLorActionCam", 1); } else { PlayerPrefs.SetInt("ZenreLorActionCam", 0); }
        }

        // Stored whenever a slider is assigned, whether or not this object has a Toggle.
        if (AutoRotatedSpeed)
        {
            PlayerPrefs.SetFloat("ZenreLorCameraRotationSpeed", AutoRotatedSpeed.value);
        }

        // On non-camera objects this call does nothing, and the camera picks up the new keys in
        // its next LateUpdate.
        SetSettings();
    }

}
