/*
 * Plays voice clips on request and starts the walk clip in LateUpdate when the CharacterController
 * is grounded and moving faster than 0.2. The Animator must have Moving set with Dead and Stun
 * clear, and the clip is started only when it is not already playing.
 */
using UnityEngine;

public class PlayerSounds : MonoBehaviour {

	public AudioClip[] CharacterVoices;

    public AudioSource VoiceAudioSource;

    public AudioSource WalkAudiosource;
    public AudioClip Walk;

    /// <summary>
    /// i must be a valid index into CharacterVoices. Nothing plays without a VoiceAudioSource.
    /// </summary>
    public void PlayVoices(int i)
    {
        if(VoiceAudioSource)
        {
            VoiceAudioSource.clip = CharacterVoices[i];
            VoiceAudioSource.Play();
        }
    }

    //Check if is grounded then play the walk sound
    void LateUpdate()
    {
        if(GetComponent<CharacterController>().isGrounded)
           if (GetComponent<CharacterController>().velocity.magnitude > 0.2f && !GetComponent<Animator>().GetBool("Dead") && GetComponent<Animator>().GetBool("Moving") && !GetComponent<Animator>().GetBool("Stun"))
                if (!WalkAudiosource.isPlaying)
                    WalkAudiosource.Play();
    }
    void Start()
    {
        WalkAudiosource.clip = Walk;
    }
}
