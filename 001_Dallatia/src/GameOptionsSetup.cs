/*
 * Runs an options menu that stages video, sound and controller choices in UI widgets and fields,
 * then either commits them or restores them from live settings and PlayerPrefs. Awake seeds the
 * sound prefs on first run and applies the saved mute state. Start then loads the current quality,
 * resolution, volumes and controller choice into the widgets. The quality and resolution steppers
 * only move staged indices and labels; SaveChanges applies them and writes prefs, and
 * CancelChanges reverts them, each then forwarding the same call to every ShadowController in
 * OtherOptions. LateUpdate plays music slider moves through the mixer live, before any save.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class GameOptionsSetup : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so it holds the instance whose Awake ran last.
    /// </summary>
    static public GameOptionsSetup MyOptions;
	
    /// <summary>
    /// Each entry gets SaveChanges or CancelChanges after this class has finished its own save or
    /// revert.
    /// </summary>
    public List<ShadowController> OtherOptions = new List<ShadowController>();

    /// <summary>
    /// Staged index into QualitySettings.names, applied only by SaveChanges.
    /// </summary>
    int currentQualityLevel;
    public AudioMixer MasterAudio;
    public string[] QualityNames;

    //Resolution Classes
    int currentResolution;

    public Toggle AntializingB;
    public Toggle VsyncB;
    public Toggle ShadowsOnB;
    public Toggle SoftParticlesB;
    public Toggle ISmUTE;
    public Toggle ISFullScreen;

    public GameObject ResolutionWarning1;

    public GameObject KeyboardKeys;
    public GameObject XBoxKeys;

    public float[] FarClipSetup;

    // Variable declarations
    public Text QualityText;
    public Text ResolutionText;
    Vector2 Resolution;

    //Controller Classes
    public Toggle XBoxController;
    public Toggle KeyboardController;

    //Sound Classes
    public Slider MusicSlider;
    public Slider SfxSlider;

    public bool isMute = false;

    public bool AntialisingS;
    public bool SoftParticlesS;
    public bool ShadowEnabled;
    public bool ShadowsQuality;
    public bool VSyncS;

    bool firsttime = true;


    // Use this for initialization
    void Start () {

        // currentLevel.ToString() gives the level's enum name, so QualityNames must contain it and
        // list names in the same order as QualitySettings.names; the index found here is used on
        // that second array.
        currentQualityLevel = System.Array.IndexOf(QualityNames, QualitySettings.currentLevel.ToString());
        // Staged step count; nextResolution caps it at the manager's fullscreen list size minus
        // one, while the manager tracks the actual resolution itself.
        currentResolution = CharacterData.Data.GetComponent<ResolutionManager>().curscreenRes;
        ResolutionText.text = Screen.width.ToString() + " x " + Screen.height.ToString();
        
        Resolution = new Vector2(Screen.width, Screen.height);
        QualityText.text = QualitySettings.names[currentQualityLevel];

        //Set foley and music level ranges and set current value from prefs
        MusicSlider.minValue = -80f;
        MusicSlider.maxValue = 2f;
        // GetFloat returns 0 for a missing key; Awake seeds the music volume but not the SFX
        // volume.
        MusicSlider.value = PlayerPrefs.GetFloat("ZENRELOR_MUSICVOLUME");
        SfxSlider.value = PlayerPrefs.GetFloat("ZENRELOR_SFXVOLUME");

        ISFullScreen.isOn = Screen.fullScreen;

        // On Xbox One both controller toggles are hidden and only the gamepad key layout shows.
        if (Application.platform == RuntimePlatform.XboxOne)
        {
            KeyboardController.gameObject.SetActive(false);
            XBoxController.gameObject.SetActive(false);
            KeyboardKeys.gameObject.SetActive(false);
            XBoxKeys.gameObject.SetActive(true);
        }
        else
        {
            // GetInt returns 0 for a missing key, so keyboard is the default; any value other than
            // 0 or 1 leaves the toggles as they are.
            if (PlayerPrefs.GetInt("UseController") == 0)
            {
                KeyboardController.isOn = true;
                XBoxController.isOn = false;
                KeyboardKeys.SetActive(true);
                XBoxKeys.SetActive(false);
            }
            else if (PlayerPrefs.GetInt("UseController") == 1)
            {
                XBoxController.isOn = true;
                KeyboardController.isOn = false;
                KeyboardKeys.SetActive(false);
                XBoxKeys.SetActive(true);
            }
        }


    }

    /// <summary>
    /// The cap of 5 allows indices 0 to 5, so it assumes at least six quality levels; only the
    /// label changes here.
    /// </summary>
    public void nextQualityLevel()
    {
        if (currentQualityLevel < 5)
        {
            currentQualityLevel += 1;

            QualityText.text = QualitySettings.names[currentQualityLevel];

        }
    }

    public void previousQualityLevel()
    {

        if (currentQualityLevel > 0)
        {
            currentQualityLevel -= 1;

            QualityText.text = QualitySettings.names[currentQualityLevel];
        }
        

    }

    /// <summary>
    /// Example: with three fullscreen resolutions and currentResolution at 2, the check 2 &lt; 2
    /// fails and nothing moves, whichever mode is picked.
    /// </summary>
    public void nextResolution()
    {
        
        if (currentResolution < CharacterData.Data.gameObject.GetComponent<ResolutionManager>().FullscreenResolutions.Count - 1)
        {
            currentResolution += 1;

            // Zeroing first lets a zero result from the manager be told apart, so the label keeps
            // its old text.
            Resolution = Vector2.zero;
            if (ISFullScreen.isOn)
            {
                Resolution = CharacterData.Data.gameObject.GetComponent<ResolutionManager>().NextFullScreenResolution();
            }
            else
            {
                Resolution = CharacterData.Data.gameObject.GetComponent<ResolutionManager>().NextWindowedScreenResolution();
            }
            if (Resolution != Vector2.zero)
            {
                ResolutionText.text = Resolution.x.ToString() + " x " + Resolution.y.ToString();
            }
        }
    }

    public void previousResolution()
    {
            
            
        if (currentResolution > 0)
        {
            currentResolution -= 1;

            Resolution = Vector2.zero;
            if (ISFullScreen.isOn)
            {
                Resolution = CharacterData.Data.gameObject.GetComponent<ResolutionManager>().PreviousFullScreenResolution();
            }
            else
            {
                Resolution = CharacterData.Data.gameObject.GetComponent<ResolutionManager>().PreviousWindowedScreenResolution();
            }
            if (Resolution != Vector2.zero)
            {
                ResolutionText.text = Resolution.x.ToString() + " x " + Resolution.y.ToString();
            }
        }
        
        
    }

    /// <summary>
    /// Rebuilds staged values from the live screen and quality state and from saved prefs, dropping
    /// anything picked since the last save.
    /// </summary>
    void CancelChanges()
    {
        //Set video to current.
        currentQualityLevel = System.Array.IndexOf(QualityNames, QualitySettings.currentLevel.ToString());

        QualityText.text = QualitySettings.names[currentQualityLevel];

        // Unlike Start, this takes the index from Screen.resolutions; IndexOf gives -1 when the
        // current mode is not in that array.
        currentResolution = System.Array.IndexOf(Screen.resolutions, Screen.currentResolution);

        Resolution = new Vector2(Screen.width, Screen.height);
        ResolutionText.text = Resolution.x.ToString() + " x " + Resolution.y.ToString();

        ISFullScreen.isOn = Screen.fullScreen;

        // The pref holds bool.ToString() output ("True" or "False"), so the comparison is
        // lowercased; any other text counts as muted.
        if (PlayerPrefs.GetString("ZENRELOR_SOUNDMUTE").ToLower() == "false")
        {
            AudioListener.pause = false;
            // Master acts as an on/off marker: LateUpdate resumes audio only when it reads back
            // non-zero.
            MasterAudio.SetFloat("Master", 1);
            ISmUTE.isOn = false;
        }
        else
        {
            AudioListener.pause = true;
            MasterAudio.SetFloat("Master", 0);
            ISmUTE.isOn = true;
        }


        //Set foley and music level ranges and set current value from prefs
        MasterAudio.SetFloat("MusicVol", PlayerPrefs.GetFloat("ZENRELOR_MUSICVOLUME"));
        MasterAudio.SetFloat("SFXVol", PlayerPrefs.GetFloat("ZENRELOR_SFXVOLUME"));
        MusicSlider.value = PlayerPrefs.GetFloat("ZENRELOR_MUSICVOLUME");
        SfxSlider.value = PlayerPrefs.GetFloat("ZENRELOR_SFXVOLUME");

        for (int i = 0; i < OtherOptions.Count; i++)
        {
            OtherOptions[i].CancelChanges();
        }



    }

    void SaveChanges()
    {
        //If options are maintained, send to appropriate areas!
        CharacterData.Data.gameObject.GetComponent<ResolutionManager>().SetCertainResolution(Resolution, ISFullScreen.isOn);
        // Applying the resolution and quality first means the prefs written below match the state
        // now in effect.
        QualitySettings.SetQualityLevel(currentQualityLevel, true);
        // Stored one-based: index 2 is saved as 3.
        PlayerPrefs.SetInt("Quality", currentQualityLevel + 1);


        // The mute pref is written before it is read back below, so the branch follows the toggle
        // just saved.
        PlayerPrefs.SetString("ZENRELOR_SOUNDMUTE", ISmUTE.isOn.ToString());
        PlayerPrefs.SetFloat("ZENRELOR_MUSICVOLUME", MusicSlider.value);
        PlayerPrefs.SetFloat("ZENRELOR_SFXVOLUME", SfxSlider.value);
        if (PlayerPrefs.GetString("ZENRELOR_SOUNDMUTE").ToLower() == "false")
        {
            AudioListener.pause = false;
            // AudioSource.Play restarts a source that is already playing, hence the isPlaying
            // check.
            if (!AudioController.TheAudioController.gameObject.GetComponent<AudioSource>().isPlaying)
            {
                AudioController.TheAudioController.gameObject.GetComponent<AudioSource>().Play();
            }
            MasterAudio.SetFloat("Master", 1);
        }
        else
        {
            AudioListener.pause = true;
            if (AudioController.TheAudioController.gameObject.GetComponent<AudioSource>().isPlaying)
            {
                AudioController.TheAudioController.gameObject.GetComponent<AudioSource>().Stop();
            }
            MasterAudio.SetFloat("Master", 0);
        }

        //Set foley and music level ranges and set current value from prefs
        MasterAudio.SetFloat("MusicVol", PlayerPrefs.GetFloat("ZENRELOR_MUSICVOLUME"));
        MasterAudio.SetFloat("SFXVol", PlayerPrefs.GetFloat("ZENRELOR_SFXVOLUME"));

        //Change Controller options
        if (XBoxController.isOn)
        {
            if (ControllerChecker.ControlCheck.Found)
            {
                PlayerPrefs.SetInt("UseController", 1);
            }
            else
            {
                PlayerPrefs.SetInt("UseController", 0);
            }
        }
        else
        {
            PlayerPrefs.SetInt("UseController", 0);
        }
        for (int i = 0; i < OtherOptions.Count; i++)
        {
            OtherOptions[i].SaveChanges();
        }

    }

    // Update is called once per frame
    void LateUpdate ()
    {
        // On the first frame the slider is reloaded from prefs, so a stale slider value does not
        // count as a user change.
        if (firsttime)
        {
            MusicSlider.value = PlayerPrefs.GetFloat("ZENRELOR_MUSICVOLUME");
            firsttime = false;
        }
        // This runs every frame while the slider differs from the saved value. The music slider
        // drives both MusicVol and SFXVol here.
        if (MusicSlider.value != PlayerPrefs.GetFloat("ZENRELOR_MUSICVOLUME"))
        {
            // At the -80 floor both channels are silenced, the listener is paused and the music
            // source is stopped.
            if (MusicSlider.value == -80)
            {
                MasterAudio.SetFloat("MusicVol", -80f);
                MasterAudio.SetFloat("SFXVol", -80f);
                AudioListener.pause = true;
                if (AudioController.TheAudioController.gameObject.GetComponent<AudioSource>().isPlaying)
                {
                    AudioController.TheAudioController.gameObject.GetComponent<AudioSource>().Stop();
                }
            }
            else
            {
                MasterAudio.SetFloat("MusicVol", MusicSlider.value);
                MasterAudio.SetFloat("SFXVol", MusicSlider.value);
                float temp;
                // A Master of 0 means muted, so audio stays paused even though the volumes were
                // changed.
                MasterAudio.GetFloat("Master",out temp);
                if (temp != 0)
                {
                    AudioListener.pause = false;
                    if (!AudioController.TheAudioController.gameObject.GetComponent<AudioSource>().isPlaying)
                    {
                        AudioController.TheAudioController.gameObject.GetComponent<AudioSource>().Play();
                    }
                    isMute = false;
                }
            }
        }
        // Shows the manager's current resolution every frame, unless another size is picked and
        // not yet saved.
        if (ResolutionText && Resolution == CharacterData.Data.gameObject.GetComponent<ResolutionManager>().CurrentResolution())
        {
            ResolutionText.text = ((int)CharacterData.Data.gameObject.GetComponent<ResolutionManager>().CurrentResolution().x).ToString() + "x"
                + ((int)CharacterData.Data.gameObject.GetComponent<ResolutionManager>().CurrentResolution().y).ToString();
        }
    }

    /// <summary>
    /// Sets MyOptions, seeds defaults on first run and applies the saved mute state to listener,
    /// music source, mixer and toggle.
    /// </summary>
    public void Awake()
    {
        MyOptions = this;

        // A missing mute key marks a first run: unmuted, with music at 1.5; the SFX volume is not
        // seeded.
        if (!PlayerPrefs.HasKey("ZENRELOR_SOUNDMUTE"))
        {
            PlayerPrefs.SetString("ZENRELOR_SOUNDMUTE", "false");
            PlayerPrefs.SetFloat("ZENRELOR_MUSICVOLUME", 1.5f);
            MasterAudio.SetFloat("Master", 1);
        }
        //Set music level values from prefs
        MusicSlider.value = PlayerPrefs.GetFloat("ZENRELOR_MUSICVOLUME");
        SfxSlider.value = PlayerPrefs.GetFloat("ZENRELOR_SFXVOLUME");
        if (PlayerPrefs.GetString("ZENRELOR_SOUNDMUTE").ToLower() == "false")
        {
            isMute = false;
        }
        else
        {
            isMute = true;
        }
        if (isMute)
        {
            AudioListener.pause = true;
            if (AudioController.TheAudioController.gameObject.GetComponent<AudioSource>().isPlaying)
            {
                AudioController.TheAudioController.gameObject.GetComponent<AudioSource>().Stop();
            }
            MasterAudio.SetFloat("Master", 0);
            
        }
        else
        {
            AudioListener.pause = false;
            if (!AudioController.TheAudioController.gameObject.GetComponent<AudioSource>().isPlaying)
            {
                AudioController.TheAudioController.gameObject.GetComponent<AudioSource>().Play();
            }
            MasterAudio.SetFloat("Master", 1);
            
        }
        // Unity's null check skips the toggle when it is not assigned.
        if (ISmUTE)
        {
            if (isMute)
            {
                ISmUTE.isOn = true;
            }
            else
            {
                ISmUTE.isOn = false;
            }
        }
    }

    //Sound Issues
    public void SetMuteAudio()
    {
        if (ISmUTE.isOn)
        {
            AudioListener.pause = true;
            isMute = true;
        }
        else
        {
            isMute = false;
            AudioListener.pause = false;
        }

    }


}
