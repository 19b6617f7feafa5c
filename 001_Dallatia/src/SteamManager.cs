using UnityEngine;
using Steamworks;

/// <summary>
/// Starts the Steam API once for the whole game, pumps its callbacks every frame and shuts it
/// down on quit. Callers wait on Initialized; SocketManagerV2 finds the "SteamManager" object
/// to read isSteamVersion and, outside Steam in the editor, TestUserUserName.
/// </summary>
public class SteamManager : MonoBehaviour
{
    public static SteamManager Instance;
    public static bool Initialized { get { return Instance != null && Instance.m_bInitialized; } }

    public bool isSteamVersion = true;
    public string TestUserUserName = string.Empty;
    public uint AppID = 386650;
    private bool m_bInitialized;

    void Awake()
    {
        // Only the first manager lives; a copy loaded with a later scene removes itself.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);

        // A non-Steam build keeps the object for TestUserUserName but never starts Steam.
        if (!isSteamVersion)
            return;
        if (SteamAPI.RestartAppIfNecessary((AppId_t)AppID))
        {
            Application.Quit();
            return;
        }
        m_bInitialized = SteamAPI.Init();
        if (m_bInitialized)
            Debug.Log("[SteamManager] Steam started for app " + SteamUtils.GetAppID());
        else
            Debug.Log("[SteamManager] SteamAPI.Init() failed, Steam is not running");
    }

    void Update()
    {
        if (m_bInitialized)
            SteamAPI.RunCallbacks();
    }

    void OnApplicationQuit()
    {
        ShutdownSteam();
    }

    void OnDestroy()
    {
        if (Instance != this)
            return;
        ShutdownSteam();
        Instance = null;
    }

    private void ShutdownSteam()
    {
        if (!m_bInitialized)
            return;
        m_bInitialized = false;
        SteamAPI.Shutdown();
    }
}
