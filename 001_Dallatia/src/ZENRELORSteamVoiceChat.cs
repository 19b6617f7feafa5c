/*
 * Plays the local player's own voice back locally while LeftShift is held on Steam. Each frame,
 * pressing the key starts recording and releasing it stops recording. Whenever compressed voice is
 * available, it is read into a 1024-byte buffer and decompressed to 16-bit PCM at 11025 Hz. The
 * PCM is then converted to floats and written into a one-second mono clip, which is played from a
 * "Voice Loopback" object created on first use.
 */
using Photon;
using UnityEngine;
using Steamworks;

public class ZENRELORSteamVoiceChat : Photon.MonoBehaviour
{
    private GameObject m_VoiceLoopback;

    void Start()
    {
    }

    void LateUpdate ()
    {
        if (!SocketManagerV2.ZENRELORSockets){ return; }
        if (SocketManagerV2.ZENRELORSockets.MyGamePlatform != SocketManagerV2.GamePlatforms.Steam) { return; }

        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            SteamUser.StartVoiceRecording();
        }

        uint pcbCompressed;
        uint punCompressedBytesWritten;
        // Continues only when Steam reports an OK result and more than zero compressed bytes at an
        // 11025 Hz rate.
        EVoiceResult myresult = SteamUser.GetAvailableVoice(out pcbCompressed, out punCompressedBytesWritten, 11025);
        
        if (myresult == EVoiceResult.k_EVoiceResultOK && pcbCompressed > 0)
        {
            byte[] pDestBuffer = new byte[1024];
            byte[] pUncompressedDestBuffer = new byte[1024];
            uint punCompressedBytesWritten2;
            uint punUncompressedBytesWritten;

            myresult = SteamUser.GetVoice(true, pDestBuffer, 1024, out punCompressedBytesWritten2, true, pUncompressedDestBuffer, (uint) pDestBuffer.Length, out punUncompressedBytesWritten, 11025);

            if (myresult == EVoiceResult.k_EVoiceResultOK && punCompressedBytesWritten2 > 0)
            {
                // 22050 bytes hold exactly 11025 16-bit samples, one second at 11025 Hz.
                byte[] dest = new byte[22050];
                uint punUncompressedBytesWritten2;

                myresult = SteamUser.DecompressVoice(pDestBuffer, punCompressedBytesWritten2, dest, (uint) dest.Length, out punUncompressedBytesWritten2, 11025);

                if (myresult == EVoiceResult.k_EVoiceResultOK && punUncompressedBytesWritten2 > 0)
                {
                    AudioSource audioSource;

                    // Creates the object and its clip once; 11025 samples, 1 channel at 11025 Hz
                    // gives a clip one second long.
                    if (!m_VoiceLoopback)
                    {
                        m_VoiceLoopback = new GameObject("Voice Loopback");

                        audioSource = m_VoiceLoopback.AddComponent<AudioSource>();
                        audioSource.clip = AudioClip.Create("Testing!", 11025, 1, 11025, false, false);
                    }
                    else
                    {
                        audioSource = m_VoiceLoopback.GetComponent<AudioSource>();
                    }

                    float[] data = new float[11025];
                    for (int i = 0; i < data.Length; i++)
                    {
                        // Joins two little-endian bytes into a signed 16-bit sample and scales it
                        // to about -1 to 1; for example, 0x00 then 0xC0 gives -16384, which
                        // becomes -0.5, and bytes past the decompressed length are still zero and
                        // play as silence.
                        data[i] = (short)(dest[i * 2] | (dest[i * 2 + 1]) << 8) / 32768.0f;
                    }

                    // Overwrites the whole clip from its start and restarts playback, so each new
                    // chunk replaces the last.
                    audioSource.clip.SetData(data, 0);
                    audioSource.Play();
                }
            }
        }
        
        if (Input.GetKeyUp(KeyCode.LeftShift))
        {
            SteamUser.StopVoiceRecording();
        }
    }
}
