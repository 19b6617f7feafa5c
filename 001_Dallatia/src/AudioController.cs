/*
 * Plays music through the AudioSource on its own object and exposes itself through a static
 * reference set in Awake. When the mute preference reads "true" in any case, no scene or mission
 * change alters playback. Otherwise each scene load selects a clip by build index. Each LateUpdate
 * swaps to the failed or success clip when the "STATUS 1 MISSION" text reports that result. Start
 * plays only when the stored value is "false", ignoring case.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioController : MonoBehaviour {

    public AudioClip FirstSceneLoading;
    public AudioClip MainMenu;
    public AudioClip InGame;
    public AudioClip SuccessMission;
    public AudioClip FailedMission;
    public AudioClip ScifiEnv;
    public AudioClip FireEnv;

    /// <summary>
    /// Each Awake overwrites this, so the last instance to wake is the one referenced.
    /// </summary>
    public static AudioController TheAudioController;

    void Awake()
    {
        TheAudioController = this;
    }

    void Start()
    {
      
        if (PlayerPrefs.GetString("ZENRELOR_SOUNDMUTE").ToLower() == "false")
        {
            GetComponent<AudioSource>().Play();
        }
    }

    void LateUpdate()
    {
        if(PlayerPrefs.GetString("ZENRELOR_SOUNDMUTE").ToLower() == "true")
            {
                return;
            }
        // The object is looked up by name every frame; with no such object nothing changes.
        if (GameObject.Find("STATUS 1 MISSION"))
        {
            if (GameObject.Find("STATUS 1 MISSION").GetComponent<Text>().text.Contains("FAILED"))
            {
                // Clips are compared by name so Play runs only on a change rather than restarting
                // every frame.
                if (GetComponent<AudioSource>().clip.name != FailedMission.name)
                {
                    GetComponent<AudioSource>().clip = FailedMission;
                    GetComponent<AudioSource>().Play();
                }
            }
            // If the text holds both words, this check runs second and the success clip ends up
            // playing.
            if (GameObject.Find("STATUS 1 MISSION").GetComponent<Text>().text.Contains("COMPLETED"))
            {

                if (GetComponent<AudioSource>().clip.name != SuccessMission.name)
                {
                    GetComponent<AudioSource>().clip = SuccessMission;
                    GetComponent<AudioSource>().Play();
                }
            }
        }

    }

    /// <summary>
    /// Index 0 plays the loading clip and 1 or 2 the menu clip, which keeps playing when it is
    /// already set. Indices 3 and 4 always restart the in-game clip, and any other index leaves the
    /// current clip as it is.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        if (PlayerPrefs.GetString("ZENRELOR_SOUNDMUTE").ToLower() == "true")
        {
            return;
        }
        if (level == 0)
        {
            GetComponent<AudioSource>().clip = FirstSceneLoading;
            GetComponent<AudioSource>().Play();
        }
        if (level == 1)
        {
            if (GetComponent<AudioSource>().clip != MainMenu)
            {

                GetComponent<AudioSource>().clip = MainMenu;
                GetComponent<AudioSource>().Play();
            }
        }

        if (level == 2)
        {
            if (GetComponent<AudioSource>().clip != MainMenu)
            {

                GetComponent<AudioSource>().clip = MainMenu;
                GetComponent<AudioSource>().Play();
            }
        }

        if (level == 3)
        {
            GetComponent<AudioSource>().clip = InGame;
            GetComponent<AudioSource>().Play();
        }
        if (level == 4)
        {
            GetComponent<AudioSource>().clip = InGame;
            GetComponent<AudioSource>().Play();
        }
      
    }
    
}
