/*
 * Takes achievement unlocks by code name and drops names not in AchievementsCodeNames. Accepted
 * names wait in a queue and are sent from its head, either to SteamAchievements when the platform
 * is Steam or to a local unlocked flag. Awake publishes the instance in the static Achievements
 * field and pads the flag list.
 */
using UnityEngine;
using System.Collections.Generic;
using static ZENRELORSteamAchievements;

public class AchievementList : MonoBehaviour
{
    public List<string> AchievementsCodeNames = new List<string>();
    public List<string> AchievementsNames = new List<string>();
    public List<string> AchievementsDescriptions = new List<string>();
    /// <summary>
    /// Matches AchievementsCodeNames by index; Awake adds false entries until both lists have the
    /// same count.
    /// </summary>
    List<bool> AchievementsUnLocked = new List<bool>();
    public static AchievementList Achievements;
    List<string> AchievementsToUnlock = new List<string>();
    // Use this for initialization
    void Awake()
    {
        Achievements = this;
        if (AchievementsUnLocked.Count < AchievementsCodeNames.Count)
        {
            for (int I = AchievementsUnLocked.Count; I < AchievementsCodeNames.Count; I++)
            {
                AchievementsUnLocked.Add(false);
            }
        }
    }

    public void UnlockAchievement(string AchievementCodeName)
    {
        if (AchievementsCodeNames.Contains(AchievementCodeName))
        {
            AchievementsToUnlock.Add(AchievementCodeName);
            if (!IsInvoking("SendUnlock"))
            {
                SendUnlock();
            }
        }
    }


    void SendUnlock()
    {
        if (SocketManagerV2.ZENRELORSockets.MyGamePlatform == SocketManagerV2.GamePlatforms.Steam)
        {
            SteamAchievements.UnlockAchievement(AchievementsToUnlock[0]);
        }
        else
        {
            // Only names that passed the Contains check are queued, so IndexOf finds an index that
            // Awake padded.
            int tempCodeInt = AchievementsCodeNames.IndexOf(AchievementsToUnlock[0]);
            if (!AchievementsUnLocked[tempCodeInt])
            {
                AchievementsUnLocked[tempCodeInt] = true;
            }
        }
        AchievementsToUnlock.RemoveAt(0);
        if (AchievementsToUnlock.Count > 0)
        {
            // UnlockAchievement checks this pending Invoke with IsInvoking, so names added while
            // it is pending wait in the queue.
            Invoke("SendUnlock", 5.0f);
        }
    }
}
