/*
 * Mirrors the game's Steam achievements in three index-aligned lists, and unlocks or clears them
 * through SteamUserStats. Start waits for SocketManagerV2.ZENRELORSockets and, only on the Steam
 * platform, registers the store callback, waits for SteamManager.Initialized, then runs
 * LoadAchievements. Other scripts reach the component through the static SteamAchievements, which
 * Awake sets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Steamworks;
using DarkTonic.MasterAudio;

public class ZENRELORSteamAchievements : MonoBehaviour
{
	/// <summary>
	/// Awake assigns this, so with several instances it holds the last one that woke.
	/// </summary>
	public static ZENRELORSteamAchievements SteamAchievements;
	/// <summary>
	/// Kept in a field so the registration stays referenced for as long as the component lives.
	/// </summary>
	protected Callback<UserAchievementStored_t> m_UserAchievementStored;
	/// <summary>
	/// Index i in AchievementNames, AchievementAchieved and AchievementDesc describes one
	/// achievement, so any entries preset in the inspector need equal counts in all three lists.
	/// </summary>
	public List<string> AchievementNames = new List<string>();
	public List<bool> AchievementAchieved = new List<bool>();
	public List<string> AchievementDesc = new List<string>();
	private SteamAPICall_t StatsRecieved;
	public bool ResetAtStart;
	private bool Achieved;
	
	private void Awake ()
	{
		SteamAchievements = this;
	}
	
	private IEnumerator Start ()
	{
		// Polls every 0.01 s, because the platform check below reads from the socket manager.
		while (!SocketManagerV2.ZENRELORSockets) {
			yield return new WaitForSeconds (0.01f);
		}
    if(SocketManagerV2.ZENRELORSockets.MyGamePlatform == SocketManagerV2.GamePlatforms.Steam) {
		m_UserAchievementStored = Callback<UserAchievementStored_t>.Create (OnUserAchievementStored);
		// Steam user stats can't be queried until SteamManager reports it is initialized, so this
		// waits one frame at a time.
		while (!SteamManager.Initialized) {
			yield return null;
		}
		LoadAchievements ();
    } 
		yield return null;
	}
	
	private void OnUserAchievementStored (UserAchievementStored_t pCallback)
	{
		Debug.Log ("[" + UserAchievementStored_t.k_iCallback + " - UserAchievementStored] - " + pCallback.m_nGameID + " -- " + pCallback.m_bGroupAchievement + " -- " + pCallback.m_rgchAchievementName + " -- " + pCallback.m_nCurProgress + " -- " + pCallback.m_nMaxProgress);
	}
	
	public void ResetAllAchievements ()
	{
		// Clears each known achievement locally, then commits every change with a single
		// StoreStats call and resets the stats as well.
		for (int i = 0; i < AchievementNames.Count; i++) {
			SteamUserStats.ClearAchievement (AchievementNames [i]);
			AchievementAchieved [i] = false;
		}
		SteamUserStats.StoreStats ();
		ZENRELORSteamStats.SteamStats.ResetStats ();
	}
	
	public void UnlockAchievement (string AchievementName)
	{
		if (AchievementNames.Contains (AchievementName)) {
			int i = AchievementNames.IndexOf (AchievementName);
			// Names missing from the list are ignored, and an achievement already marked as
			// unlocked is skipped, so StoreStats runs only on a real change.
			if (!AchievementAchieved [i]) {
				SteamUserStats.SetAchievement (AchievementName);
				AchievementAchieved [i] = true;
				SteamUserStats.StoreStats ();
			}
		}
	}
	
	public void LoadAchievements ()
	{
		bool Achievement = false;
		// Known names are updated in place and new ones are appended; for example, if the list
		// holds only "A" and Steam reports A and B, then A is refreshed at index 0 and B is added
		// at index 1.
		for (uint i = 0; i < SteamUserStats.GetNumAchievements (); i++) {
			SteamUserStats.GetAchievement (SteamUserStats.GetAchievementName (i), out Achievement);
			if (AchievementNames.Contains (SteamUserStats.GetAchievementName (i))) {
				int j = AchievementNames.IndexOf (SteamUserStats.GetAchievementName (i));
				AchievementDesc [j] = SteamUserStats.GetAchievementDisplayAttribute (SteamUserStats.GetAchievementName (i), "desc");
				AchievementAchieved [j] = Achievement;
			} else {
				AchievementNames.Add (SteamUserStats.GetAchievementName (i));
				AchievementDesc.Add (SteamUserStats.GetAchievementDisplayAttribute (SteamUserStats.GetAchievementName (i), "desc"));
				AchievementAchieved.Add(Achievement);
			}
		}
		// The optional wipe after loading runs only in the editor.
		if (ResetAtStart && Application.isEditor) {
			ResetAllAchievements ();
		}
	}
}
