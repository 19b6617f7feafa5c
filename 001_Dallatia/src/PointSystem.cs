using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs on a PhotonView so its methods can be called as RPCs. The RPC, SendMessage and RPCManager
/// calls in this class name their targets as strings, so renaming any method here must be matched
/// in those strings.
/// </summary>
public class PointSystem : Photon.MonoBehaviour
{
	/// <summary>
	/// Local player's final experience for the match; FinalResultsNet resets it and rebuilds it as
	/// mission plus secondary experience minus the death penalty.
	/// </summary>
	private float _PlayerExp = 0.0f;
    /// <summary>
    /// Set at the end of FinalResultsNet; once true, AddTeamPoint ignores new points, Update stops
    /// toggling the scoreboard and FinishItByTime returns at once.
    /// </summary>
    public bool Finished = false;
    /// <summary>
    /// Set only by CompleteTheDungeon and read at match end to grant guild and season points,
    /// badges, the in-a-row stat and the no-death achievements.
    /// </summary>
    public bool CompletedDungeon = false;
    /// <summary>
    /// True when the winning team id given to FinalResultsNet does not equal the local PlayerTeam
    /// preference minus one.
    /// </summary>
    private bool Lost = false;
    /// <summary>
    /// Winning team id (0 or 1, or -1 for a draw from FinishItByTime), kept for the PVP reward in
    /// GetFinalScores, which halves rewards when it differs from the local team.
    /// </summary>
    private int FinalWinningTeam;
    public GameObject MissionWindow;
	/// <summary>
	/// Cached "UserHolder" child of the scoreboard; it holds the "User&lt;n&gt;" row objects and is
	/// looked up again before each full redraw.
	/// </summary>
	private GameObject Users;
	/// <summary>
	/// Server connection taken from SocketManagerV2.ZENRELORSockets in Start; FinalResultsNet and
	/// GetFinalScores send experience and material rewards through it.
	/// </summary>
	private SocketManagerV2 Sockets;

    /// <summary>
    /// Points a team needs to win a PVP match, indexed by the room's "Diff" property minus one, so
    /// a Diff of 1 reads entry 0.
    /// </summary>
    public int[] WinningPointArray;

	/// <summary>
	/// Index 0 is the team Awake labels Blue and index 1 the Red team; PVP win checks compare each
	/// entry with WinningPoints.
	/// </summary>
	private List<int> _TeamPoints = new List<int>(); //points per team
	/// <summary>
	/// Every per-player list below has the same shape, built in Awake: two teams of four slots,
	/// where slot j of team i is drawn in the scoreboard row "User" + (i * 4 + j + 1).
	/// </summary>
	private List<List<int>> _TeamPointsByPlayer = new List<List<int>>(); //points per player
	/// <summary>
	/// A slot holding string.Empty is free and its scoreboard row is hidden on a redraw; the *Net
	/// RPCs find a player's slot by looking the name up in this list.
	/// </summary>
	private List<List<string>> _TeamPlayerNames = new List<List<string>>(); //Players names
	private List<List<int>> _TeamPlayerLvl = new List<List<int>>(); //Players levels
	private List<List<int>> _TeamDamagesByPlayer = new List<List<int>>();
	private List<List<int>> _TeamHealByPlayer = new List<List<int>>();
    /// <summary>
    /// Energy healing is kept apart from plain healing, but most redraws show their sum in the one
    /// "healthRestored" cell.
    /// </summary>
    private List<List<int>> _TeamEnergyHealByPlayer = new List<List<int>>();
	private List<List<int>> _TeamHealthLostByPlayer = new List<List<int>>();
	private List<List<int>> _TeamPlayerKills = new List<List<int>>();
	/// <summary>
	/// Deaths also drive the death penalty and several achievements at match end, where the local
	/// player's own entry is read.
	/// </summary>
	public List<List<int>> _TeamPlayerDeaths = new List<List<int>>();
    /// <summary>
    /// Default target score; Start replaces it for PVP rooms from WinningPointArray, and
    /// AddTeamPoint caps the scoring team's total at it.
    /// </summary>
    public int WinningPoints = 10;
    public float KillExpMod = 0.4f;
    public float DamageExpMod = 0.01f;
    public float HealExpMod = 0.004f;
    public float HealthLostExpMod = 0.004f;
    public float DeathExpMod = 2f;
	public GUISkin Skinn;

    public UnityEngine.UI.Text[] TeamsPoints;
    public string[] TeamsNames;

    /// <summary>
    /// Shared death count owned by the master client: RemoveDeath lowers it there and
    /// AssignCurDeaths copies the result to every other client.
    /// </summary>
    public int CurDeaths = 0;
    public UnityEngine.UI.Text DeathCounter;
    /// <summary>
    /// Used only in GameType "5" rooms, where Update writes one more than the number of entries
    /// recorded in MainExpsEndless.
    /// </summary>
    public UnityEngine.UI.Text DungeonCounter;

    private float DamageXps = 0;
    private float HealXps = 0;
    /// <summary>
    /// Experience taken away for deaths, computed in FinalResultsNet and shown with a leading minus
    /// on the result screen when it is not zero.
    /// </summary>
    public float DeathPenalty = 0;

    /// <summary>
    /// Set by UseSupport; a dungeon cleared without deaths grants the "NoHelp" achievement only
    /// while this stays false.
    /// </summary>
    private bool UsedSupport = false;

    /// <summary>
    /// Mission and secondary experience of the local player, both rounded to whole numbers in
    /// FinalResultsNet and shown as separate rows on the result screens.
    /// </summary>
    public float MainExps = 0;
    public float SecExps = 0;

	//Rewards
    public GameObject Reward;
    public GameObject Secreward;

    /// <summary>
    /// Pure crystals gathered by the group this match, summed by AddCrystals or overwritten by
    /// CrystalsToClient, and split evenly across the room at match end.
    /// </summary>
    public int CrystalsAdded = 0;
    /// <summary>
    /// Material crystals gathered per material, indexed like CharacterData.Data.MaterialNames;
    /// Awake rebuilds it with one zero per material name.
    /// </summary>
    public List<int> MaterialCrystalAdded;

    /// <summary>
    /// Pure crystals this client actually received: its even share, plus any leftover crystal
    /// handed to it through AddCrystalToPlayer.
    /// </summary>
    public int PureCrystals = 0;

    //Scores
    public List<float> PlayerFinalScores = new List<float>(); 
	/// <summary>
	/// Parallel to PlayerFinalScores: entry k of both lists belongs to the same player, and
	/// GetFinalScores swaps the two lists together while sorting, so they must always change in
	/// step.
	/// </summary>
	public List<string> PlayerFinalScoresNames = new List<string>();

    public List<Sprite> MainRewardsEndless = new List<Sprite>();
    public List<string> MainRewardsRarityEndless = new List<string>();
    public List<Sprite> SecRewardsEndless = new List<Sprite>();
    public List<string> SecRewardsValueEndless = new List<string>();

    /// <summary>
    /// Values collected in GameType "5" rooms. GetFinalScores appends one entry each time the
    /// endless result is shown, and the guild and season lists are summed to display a running
    /// total.
    /// </summary>
    public List<float> MainExpsEndless = new List<float>();
    public List<float> SecExpsEndless = new List<float>();
    public List<float> DeathExpsEndless = new List<float>();
    public List<float> GuildExpsEndless = new List<float>();
    public List<float> SeasonExpsEndless = new List<float>();

	public List<Sprite> ItemsIcons = new List<Sprite> ();
	public List<string> ItemsNames = new List<string> ();
	public List<string> ItemsTypes = new List<string> ();
	public List<string> ItemPrimaries = new List<string> ();
	public List<string> ItemSecondaries = new List<string> ();
	public List<string> ItemRates = new List<string> ();
	public List<string> ItemEnergies = new List<string> ();
	public List<string> ItemExtraStatsTotal = new List<string> ();
	public List<string> ItemSkillSlots = new List<string> ();
	public List<string> ItemExtraSlots1 = new List<string> ();
	public List<string> ItemExtraSlots2 = new List<string> ();
	public List<string> ItemExtraSlots3 = new List<string> ();
	public List<string> ItemExtraSlots4 = new List<string> ();

    /// <summary>
    /// Material crystals this client received, indexed like MaterialCrystalAdded; Start fills it
    /// with one zero per material when it is empty.
    /// </summary>
    public List<int> Crystals = new List<int>(); 

    /// <summary>
    /// Set to the live instance in Awake so other code can reach it as PointSystem.Points; it stays
    /// unset if Awake returns early because CharacterData.Data is missing.
    /// </summary>
    public static PointSystem Points;

    /// <summary>
    /// Update toggles this together with ShowLeaderboard when the score key is pressed, and
    /// ShowScore forces it on.
    /// </summary>
    public bool EnableScore = false;
    private bool ShowLeaderboard = false;
    //UI's
    public GameObject UIScoresEnabled;
    /// <summary>
    /// Team score bar with "BlueTeamText", "RedTeamText", "WINrED" and "WINBlue" children; it is
    /// shown only when the local PlayerTeam preference is not zero.
    /// </summary>
    public GameObject UiPVP;
    public GameObject FinalUIDungeon;
    public GameObject FinalUIPvp;
    public GameObject PvpPanel;

	//Start
	void Start ()
	{
		//Get the server socket
		Sockets = SocketManagerV2.ZENRELORSockets;

        // Awake has already rebuilt MaterialCrystalAdded, so this gives Crystals one zero per
        // material; a list already filled in the inspector is left as it is.
        if (Crystals.Count == 0)
        {
            for (int i = 0; i < MaterialCrystalAdded.Count; i++ )
            {
                Crystals.Add(0);
            }
        }
			// Cached here for OnPhotonPlayerDisconnected, which writes rows through Users without
			// looking the holder up again.
			Users = UIScoresEnabled.transform.FindChild ("UserHolder").gameObject;
             // Both win and lose banners start hidden; FinalResultsNet later colours them, labels
             // them and shows them.
             if (UiPVP != null)
             {
                 if (UiPVP.transform.FindChild("WINrED"))
                 {
                     UiPVP.transform.FindChild("WINrED").gameObject.SetActive(false);
                 }
                 if (UiPVP.transform.FindChild("WINBlue"))
                 {
                     UiPVP.transform.FindChild("WINBlue").gameObject.SetActive(false);
                 }
             }
             if (PvpPanel != null)
             {
                 PvpPanel.SetActive(false);
             }
			//PVP
             if (PhotonNetwork.room != null && PhotonNetwork.room.customProperties["GameType"].ToString() == "2")
				{
                    // Diff is 1-based: with Diff "2" the target is WinningPointArray[1], and both
                    // team texts start as "0/" plus that target, for example "0/15".
                    WinningPoints = WinningPointArray[int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString())-1];
					UiPVP.transform.FindChild ("BlueTeamText").GetComponent<UnityEngine.UI.Text> ().text = "0/" + WinningPoints.ToString();
					UiPVP.transform.FindChild ("RedTeamText").GetComponent<UnityEngine.UI.Text> ().text = "0/" + WinningPoints.ToString();
				}
         // The death counter's parent stays hidden until AssignCurDeaths shows it for a GameType
         // "5" room.
         if (DeathCounter)
         {
             DeathCounter.transform.parent.gameObject.SetActive(false);
         }
	}

	void Update()
	{
        // In GameType "5" rooms the counter shows MainExpsEndless.Count + 1, so it reads 1 before
        // any result is recorded and 3 after two.
        if (DungeonCounter && PhotonNetwork.room != null && PhotonNetwork.room.customProperties["GameType"].ToString() == "5")
        {
            DungeonCounter.text = (MainExpsEndless.Count + 1).ToString();
        }
		// The score key is Tab when the UseController preference is 0, and the controller's Back
		// input when it is 1. The toggle works only while a room exists and the match is not
		// Finished.
		if (PhotonNetwork.room != null && !Finished) {
			if ((PlayerPrefs.GetInt ("UseController") == 0 && Input.GetKeyDown (KeyCode.Tab)) 
				|| (PlayerPrefs.GetInt ("UseController") == 1 && ControllerInputsV2.ControllerInputs.IsInput ("Back","Down"))) {
				
				// Nothing happens while the name list has no teams, which is the case when Awake
				// returned early.
				if (_TeamPlayerNames.Count > 0) {
                    // ShowLeaderboard follows EnableScore, so each press flips the panel on or
                    // off.
                    if (!Finished)
                    {
                        EnableScore = !EnableScore;
                        ShowLeaderboard = EnableScore;
                    }

                    // While shown, the board is redrawn in full on each press; between presses the
                    // rows change only through the Add* and *Net methods, which write single
                    // cells.
                    if (ShowLeaderboard)
                    {
						UIScoresEnabled.SetActive (true);
                        // Visibility rule used throughout this class: UiPVP is hidden for
                        // PlayerTeam 0 and shown for any other value.
                        if (PlayerPrefs.GetInt("PlayerTeam") == 0)
                        {
                            UiPVP.SetActive(false);
                        }
                        else
                        {
                            UiPVP.SetActive(true);
                        }
						Users = UIScoresEnabled.transform.FindChild ("UserHolder").gameObject;
								// Full redraw. Team i, slot j maps to "User" + (i * 4 + j + 1), so
								// team 0 fills User1 to User4 and team 1 fills User5 to User8;
								// named slots get all seven columns, and empty ones are hidden.
								for (int i = 0; i < _TeamPointsByPlayer.Count; i++) {
									for (int j = 0; j < _TeamPointsByPlayer [i].Count; j++) {
										if (_TeamPlayerNames [i] [j] != string.Empty) {
											//Activate them
											Users.transform.FindChild ("User" + (i * _TeamPointsByPlayer [i].Count + (j + 1))).gameObject.SetActive (true);

											//Set name
											Users.transform.FindChild ("User" + (i * _TeamPointsByPlayer [i].Count + (j + 1))).FindChild ("name").GetComponent<UnityEngine.UI.Text> ().text = "(" + _TeamPlayerLvl [i] [j] + ") " + _TeamPlayerNames [i] [j];

											//Set points
											Users.transform.FindChild ("User" + (i * _TeamPointsByPlayer [i].Count + (j + 1))).FindChild ("points").GetComponent<UnityEngine.UI.Text> ().text = _TeamPointsByPlayer [i] [j].ToString ();

											//Set kills
											Users.transform.FindChild ("User" + (i * _TeamPointsByPlayer [i].Count + (j + 1))).FindChild ("kills").GetComponent<UnityEngine.UI.Text> ().text = _TeamPlayerKills [i] [j].ToString ();

											//Set death
											Users.transform.FindChild ("User" + (i * _TeamPointsByPlayer [i].Count + (j + 1))).FindChild ("deaths").GetComponent<UnityEngine.UI.Text> ().text = _TeamPlayerDeaths [i] [j].ToString ();

											//Damage
											Users.transform.FindChild ("User" + (i * _TeamPointsByPlayer [i].Count + (j + 1))).FindChild ("damage").GetComponent<UnityEngine.UI.Text> ().text = _TeamDamagesByPlayer [i] [j].ToString ();

											//Healing
											Users.transform.FindChild ("User" + (i * _TeamPointsByPlayer [i].Count + (j + 1))).FindChild ("healthRestored").GetComponent<UnityEngine.UI.Text> ().text = (_TeamHealByPlayer [i] [j] + _TeamEnergyHealByPlayer [i] [j]).ToString ();

											//Health lost
											Users.transform.FindChild ("User" + (i * _TeamPointsByPlayer [i].Count + (j + 1))).FindChild ("healthlost").GetComponent<UnityEngine.UI.Text> ().text = _TeamHealthLostByPlayer [i] [j].ToString ();
										} else {
											Users.transform.FindChild ("User" + (i * _TeamPointsByPlayer [i].Count + (j + 1))).gameObject.SetActive (false);
										}
									}
								}
                    } 
                    if (!ShowLeaderboard)
                    {
                        UIScoresEnabled.SetActive(false);
                    }
				}
			}
		}
	}

	//Set the dungeon as complete
    public void CompleteTheDungeon()
    {
        // Flips the flag that is read at match end, and calls UnlockAchievement("FirstDungeon") on
        // every call.
        CompletedDungeon = true;
        AchievementList.Achievements.UnlockAchievement("FirstDungeon");
    }

	//Add xp to the player
    public void AddPlayerExps(int Xps)
    {
       
    }

	//Points
    public void AddTeamPoint(int TeamId, int Points)
    {
		// Offline play records no points. Points are counted only for the local player, at slot
		// DungeonStats.DunStats.PlayerId - 1, so PlayerId is 1-based and also gives the scoreboard
		// row User(TeamId * 4 + PlayerId).
		if (!PhotonNetwork.connected)
			return;
		if (!Finished) {
			//Local
			_TeamPoints [TeamId] += Points;
			_TeamPointsByPlayer [TeamId] [DungeonStats.DunStats.PlayerId-1] += Points;
			// Example: team 1 with PlayerId 2 writes list index 1 and the "points" cell of row
			// User6.
			UIScoresEnabled.transform.FindChild ("UserHolder").FindChild ("User" + (TeamId * _TeamPointsByPlayer [TeamId].Count + DungeonStats.DunStats.PlayerId)).FindChild ("points").GetComponent<UnityEngine.UI.Text> ().text = _TeamPointsByPlayer [TeamId] [DungeonStats.DunStats.PlayerId - 1].ToString ();
            // Team 0 is drawn in the blue text and any other id in the red text, always as
            // total/target, for example "7/10".
            if (TeamId == 0)
            {
                UiPVP.transform.FindChild("BlueTeamText").GetComponent<UnityEngine.UI.Text>().text = _TeamPoints[TeamId].ToString() + "/" + WinningPoints.ToString();
            }
            else
            {
                UiPVP.transform.FindChild("RedTeamText").GetComponent<UnityEngine.UI.Text>().text = _TeamPoints[TeamId].ToString() + "/" + WinningPoints.ToString();
            }
            
			//Net
			photonView.RPC ("AddTeamPointNet",PhotonTargets.Others,TeamId,_TeamPoints[TeamId]);

			//Net player
			photonView.RPC ("AddTeamPlayerPointNet",PhotonTargets.Others,TeamId,_TeamPlayerNames[TeamId] [DungeonStats.DunStats.PlayerId-1],_TeamPointsByPlayer [TeamId] [DungeonStats.DunStats.PlayerId-1]);

			//PVP
            if (PhotonNetwork.room.customProperties["GameType"].ToString() == "2")
            {
                // The clamp happens after both RPCs have gone out, so it caps only this client's
                // copy: a team on 9 of 10 that scores 3 is stored here as 10.
                if (_TeamPoints[TeamId] > WinningPoints)
                {
                    _TeamPoints[TeamId] = WinningPoints;
                }

                // TeamsPoints needs one Text per entry of _TeamPoints, that is two.
                for (int i = 0; i < _TeamPoints.Count; i++)
                {
                    TeamsPoints[i].text = _TeamPoints[i].ToString();
                }
                //Check win condition
                if (_TeamPoints[TeamId] == WinningPoints)
                {
                    // The scoring client ends the match. It clears the scene locally, then sends
                    // FinalResultsNet to every client, itself included, and that method does the
                    // reward work.
                    FinalUIPvp.SetActive(true);
                    //Get all the stuff
                    var Players = GameObject.FindGameObjectsWithTag("Player");
                    var Enemies = GameObject.FindGameObjectsWithTag("Enemy");
                    var DeadOnes = GameObject.FindGameObjectsWithTag("Dead");
                    var OnCutscene = GameObject.FindGameObjectsWithTag("OnCutscene");

                    //disable the audiolistener on the main camera
                    Camera.main.GetComponent<AudioListener>().enabled = false;

                    //Players, dissable there screen and delete them
                    for (int i = 0; i < Players.Length; i++)
                    {
                        // Every object tagged Player gets DisableScreen, but only those carrying
                        // PlayerScript or Follower are destroyed.
                        Players[i].SendMessage("DisableScreen", SendMessageOptions.DontRequireReceiver);

                        if (Players[i].GetComponent<PlayerScript>() || Players[i].GetComponent<Follower>())
                        {
                            Destroy(Players[i]);
                        }
                    }

                    //Enemies, just delete them
                    for (int i = 0; i < Enemies.Length; i++)
                    {
                        //Just destroy them
                        Destroy(Enemies[i]);
                    }

                    //Deadones, dissable there screen and delete them
                    for (int i = 0; i < DeadOnes.Length; i++)
                    {
                        //Dissable there screen
                        DeadOnes[i].SendMessage("DisableScreen", SendMessageOptions.DontRequireReceiver);

                        if (DeadOnes[i].GetComponent<PlayerScript>() || DeadOnes[i].GetComponent<Follower>())
                        {
                            Destroy(DeadOnes[i]);
                        }
                    }

                    //OnCutscene, dissable there screen and delete them
                    for (int i = 0; i < OnCutscene.Length; i++)
                    {
                        //Dissable there screen
                        OnCutscene[i].SendMessage("DisableScreen", SendMessageOptions.DontRequireReceiver);

                        // Everything tagged OnCutscene is destroyed, whatever components it
                        // carries.
                        Destroy(OnCutscene[i]);
                    }

                    //PVP ui disable if team 0
                    if (PlayerPrefs.GetInt("PlayerTeam") == 0)
                    {
                        UiPVP.SetActive(false);
                    }
                    else
                    {
                        UiPVP.SetActive(true);
                    }
                    Lost = false;


                    //Disable all, send all the message to end the game
                    photonView.RPC("FinalResultsNet", PhotonTargets.All, TeamId);


                    // FinalResultsNet, run through the RPC above, also sets this value.
                    FinalWinningTeam = TeamId;
                }
            }
		}	
    }

    //Finish it by time out
    private void FinishItByTime()
    {
        // Ends a PVP match on time. The team with more points wins, and equal points give -1,
        // which FinalResultsNet shows as a draw. Only the master client sends the end RPC, so on
        // every other client this only shows the panels. Example: blue 4 and red 6 give WinTeam 1,
        // while 5 and 5 give -1.
        if (Finished)
            return;
        //PVP ui disable if team 0
        FinalUIPvp.SetActive(true);
        if (PlayerPrefs.GetInt("PlayerTeam") == 0)
        {
            UiPVP.SetActive(false);
        }
        else
        {
            UiPVP.SetActive(true);
        }

        //Winning team
        int WinTeam = 0;

        if (_TeamPoints[1] > _TeamPoints[0])
        {
                WinTeam = 1;
        }
        else if (_TeamPoints[1] == _TeamPoints[0])
        {
            WinTeam = -1;
        }
        //Show leader board
        UIScoresEnabled.SetActive(true);
        //RPC
        //Disable all, send all the message to end the game
        if (PhotonNetwork.isMasterClient)
        {
            photonView.RPC("FinalResultsNet", PhotonTargets.All, WinTeam);
        }
    }

	/// <summary>
	/// Adds damage dealt by the local player and counts it toward a "DealsDamage" secondary event.
	/// It then sends the new running total, so the other clients overwrite their value rather than
	/// add to it, and refreshes the local cell last. Nothing is recorded while offline.
	/// </summary>
	public void AddPlayerDam(int TeamId, int Damage)
	{

        if (!PhotonNetwork.connected)
            return;
        _TeamDamagesByPlayer[TeamId][DungeonStats.DunStats.PlayerId - 1] += Damage;

        //Event
        if (EventsController.Events.MySecondaryEvent.ToString() == "DealsDamage")
        {
            EventsController.Events.AddToSecondaryEvent(Damage);
        }
		// The RPC carries the player's name instead of the slot, because each client looks the
		// slot up in its own _TeamPlayerNames.
		photonView.RPC("AddPlayerDamNet",PhotonTargets.Others,TeamId,_TeamPlayerNames[TeamId] [DungeonStats.DunStats.PlayerId-1],_TeamDamagesByPlayer[TeamId] [DungeonStats.DunStats.PlayerId-1]);
		UIScoresEnabled.transform.FindChild ("UserHolder").FindChild ("User" + (TeamId * _TeamPointsByPlayer [TeamId].Count + DungeonStats.DunStats.PlayerId)).FindChild ("damage").GetComponent<UnityEngine.UI.Text> ().text = _TeamDamagesByPlayer[TeamId] [DungeonStats.DunStats.PlayerId - 1].ToString ();
	}

	/// <summary>
	/// Receives another player's damage total. chair is the 1-based slot found by name: a name at
	/// index 2 gives chair 3, list index 2, and row User3 for team 0 or User7 for team 1. The value
	/// replaces the stored one, so a repeated message changes nothing.
	/// </summary>
	[PunRPC]
	void AddPlayerDamNet(int TeamId,string PlayerName, int Damage)
	{
		//Set points
		int chair = _TeamPlayerNames [TeamId].IndexOf(PlayerName) + 1;
		_TeamDamagesByPlayer [TeamId] [chair-1] = Damage;
		//UI
		UIScoresEnabled.transform.FindChild ("UserHolder").FindChild ("User" + (TeamId * _TeamPointsByPlayer [TeamId].Count + chair)).FindChild ("damage").GetComponent<UnityEngine.UI.Text> ().text = _TeamDamagesByPlayer[TeamId] [chair-1].ToString ();
	}

    //Heal
    public void AddPlayerHeal(int TeamId, int Heal)
    {
        // Unlike damage, healing is counted even when not connected. The cell shows plain plus
        // energy healing, so 120 plus 30 shows 150.
        _TeamHealByPlayer[TeamId][DungeonStats.DunStats.PlayerId - 1] += Heal;
        photonView.RPC("AddPlayerHealNet", PhotonTargets.Others, TeamId, _TeamPlayerNames[TeamId][DungeonStats.DunStats.PlayerId - 1], _TeamHealByPlayer[TeamId][DungeonStats.DunStats.PlayerId - 1]);
        UIScoresEnabled.transform.FindChild("UserHolder").FindChild("User" + (TeamId * _TeamPointsByPlayer[TeamId].Count + DungeonStats.DunStats.PlayerId)).FindChild("healthRestored").GetComponent<UnityEngine.UI.Text>().text = (_TeamHealByPlayer[TeamId][DungeonStats.DunStats.PlayerId - 1] + _TeamEnergyHealByPlayer[TeamId][DungeonStats.DunStats.PlayerId - 1]).ToString();
    }

	/// <summary>
	/// Same name lookup as AddPlayerDamNet. The sum shown uses this client's stored energy healing
	/// for that slot, which AddPlayerEnergyHealNet keeps current.
	/// </summary>
	[PunRPC]
	void AddPlayerHealNet(int TeamId,string PlayerName, int Heal)
	{
		//Set points
		int chair = _TeamPlayerNames [TeamId].IndexOf(PlayerName) + 1;
		_TeamHealByPlayer [TeamId] [chair-1] = Heal;
        UIScoresEnabled.transform.FindChild("UserHolder").FindChild("User" + (TeamId * _TeamPointsByPlayer[TeamId].Count + chair)).FindChild("healthRestored").GetComponent<UnityEngine.UI.Text>().text = (_TeamHealByPlayer[TeamId][chair - 1] + _TeamEnergyHealByPlayer[TeamId][chair - 1]).ToString();
	}

    //Energy Heal
    public void AddPlayerEnergyHeal(int TeamId, int Heal)
    {
        // Writes the same cell as AddPlayerHeal, recomputed from both lists, so the order in which
        // plain and energy healing arrive does not change the final sum.
        _TeamEnergyHealByPlayer[TeamId][DungeonStats.DunStats.PlayerId - 1] += Heal;
        photonView.RPC("AddPlayerEnergyHealNet", PhotonTargets.Others, TeamId, _TeamPlayerNames[TeamId][DungeonStats.DunStats.PlayerId - 1], _TeamEnergyHealByPlayer[TeamId][DungeonStats.DunStats.PlayerId - 1]);
		UIScoresEnabled.transform.FindChild("UserHolder").FindChild("User" + (TeamId * _TeamPointsByPlayer[TeamId].Count + DungeonStats.DunStats.PlayerId)).FindChild("healthRestored").GetComponent<UnityEngine.UI.Text>().text = (_TeamHealByPlayer[TeamId][DungeonStats.DunStats.PlayerId - 1] + _TeamEnergyHealByPlayer[TeamId][DungeonStats.DunStats.PlayerId - 1]).ToString();
    }

    /// <summary>
    /// Overwrites a slot's energy healing total and redraws the shared healing cell from both
    /// lists.
    /// </summary>
    [PunRPC]
    void AddPlayerEnergyHealNet(int TeamId, string PlayerName, int Heal)
    {
        //Set points
        int chair = _TeamPlayerNames[TeamId].IndexOf(PlayerName) + 1;
        _TeamEnergyHealByPlayer[TeamId][chair - 1] = Heal;
        UIScoresEnabled.transform.FindChild("UserHolder").FindChild("User" + (TeamId * _TeamPointsByPlayer[TeamId].Count + chair)).FindChild("healthRestored").GetComponent<UnityEngine.UI.Text>().text = (_TeamHealByPlayer[TeamId][chair - 1] + _TeamEnergyHealByPlayer[TeamId][chair - 1]).ToString();
    }

    //Healt lost
    public void AddPlayerHealthLost(int TeamId, int HealthLost)
	{
        // Health lost counts toward a "GetDamage" secondary event before it is stored; unlike
        // damage, there is no connection check.
        if (EventsController.Events.MySecondaryEvent.ToString() == "GetDamage")
        {
            EventsController.Events.AddToSecondaryEvent(HealthLost);
        }
        _TeamHealthLostByPlayer[TeamId][DungeonStats.DunStats.PlayerId - 1] += HealthLost;
        photonView.RPC("AddPlayerHealthLostNet", PhotonTargets.Others, TeamId, _TeamPlayerNames[TeamId][DungeonStats.DunStats.PlayerId - 1], _TeamHealthLostByPlayer[TeamId][DungeonStats.DunStats.PlayerId - 1]);
		UIScoresEnabled.transform.FindChild("UserHolder").FindChild("User" + (TeamId * _TeamPointsByPlayer[TeamId].Count + DungeonStats.DunStats.PlayerId)).FindChild("healthlost").GetComponent<UnityEngine.UI.Text>().text = _TeamHealthLostByPlayer[TeamId][DungeonStats.DunStats.PlayerId - 1].ToString();
	}

	/// <summary>
	/// Overwrites a slot's health-lost total found by name and redraws its "healthlost" cell.
	/// </summary>
	[PunRPC]
	void AddPlayerHealthLostNet(int TeamId,string PlayerName, int HealthLost)
	{
		//Set points
		int chair = _TeamPlayerNames [TeamId].IndexOf(PlayerName) + 1;
		_TeamHealthLostByPlayer [TeamId] [chair-1] = HealthLost;
		UIScoresEnabled.transform.FindChild ("UserHolder").FindChild ("User" + (TeamId * _TeamPointsByPlayer [TeamId].Count + chair)).FindChild ("healthlost").GetComponent<UnityEngine.UI.Text> ().text = _TeamHealthLostByPlayer[TeamId] [chair-1].ToString ();
	}

    /// <summary>
    /// Copies another client's team total as an absolute value and redraws the matching team text.
    /// It does not check the win condition; only the scoring client does that, in AddTeamPoint.
    /// </summary>
    [PunRPC]
    void AddTeamPointNet(int TeamId, int Points)
    {
        _TeamPoints[TeamId] = Points;
        if(TeamId == 0)
        {
            UiPVP.transform.FindChild("BlueTeamText").GetComponent<UnityEngine.UI.Text>().text = _TeamPoints[TeamId].ToString() + "/" + WinningPoints.ToString();
        }
        else
        {
            UiPVP.transform.FindChild("RedTeamText").GetComponent<UnityEngine.UI.Text>().text = _TeamPoints[TeamId].ToString() + "/" + WinningPoints.ToString();
        }

		//PVP
        if (PhotonNetwork.room.customProperties["GameType"].ToString() == "2")
        {
            for (int i = 0; i < _TeamPoints.Count; i++)
            {
                TeamsPoints[i].text = _TeamPoints[i].ToString();
            }
        }
    }

	/// <summary>
	/// Copies one player's point total into the slot found by name and redraws that row's points
	/// cell.
	/// </summary>
	[PunRPC]
	void AddTeamPlayerPointNet(int TeamId, string PlayerName, int Points)
	{
		//Set points
		int chair = _TeamPlayerNames [TeamId].IndexOf(PlayerName) + 1;
		_TeamPointsByPlayer [TeamId] [chair-1] = Points;
		UIScoresEnabled.transform.FindChild ("UserHolder").FindChild ("User" + (TeamId * _TeamPointsByPlayer [TeamId].Count + chair)).FindChild ("points").GetComponent<UnityEngine.UI.Text> ().text = _TeamPointsByPlayer [TeamId] [chair-1].ToString ();
	}

	/// <summary>
	/// Adds one kill for the local player and shares the new total. Being private, it can only be
	/// reached from this class or by name through messages. Offline kills are not counted.
	/// </summary>
	void AddPlayerKill(int TeamId)
	{
		if (!PhotonNetwork.connected)
			return;
		_TeamPlayerKills[TeamId][DungeonStats.DunStats.PlayerId-1] += 1;
		photonView.RPC("AddPlayerKillNet",PhotonTargets.Others,TeamId,_TeamPlayerNames[TeamId] [DungeonStats.DunStats.PlayerId-1],_TeamPlayerKills[TeamId] [DungeonStats.DunStats.PlayerId-1]);
		UIScoresEnabled.transform.FindChild ("UserHolder").FindChild ("User" + (TeamId * _TeamPointsByPlayer [TeamId].Count + DungeonStats.DunStats.PlayerId)).FindChild ("kills").GetComponent<UnityEngine.UI.Text> ().text = _TeamPlayerKills [TeamId] [DungeonStats.DunStats.PlayerId - 1].ToString ();
	}

	/// <summary>
	/// Overwrites a slot's kill count found by name; like the other *Net receivers it relies on the
	/// name having been registered through AddTeamPlayerNet.
	/// </summary>
	[PunRPC]
	void AddPlayerKillNet(int TeamId,string PlayerName, int newValue)
	{
		//Set points
		int chair = _TeamPlayerNames [TeamId].IndexOf(PlayerName) + 1;
		_TeamPlayerKills [TeamId] [chair-1] = newValue;
		UIScoresEnabled.transform.FindChild ("UserHolder").FindChild ("User" + (TeamId * _TeamPointsByPlayer [TeamId].Count + chair)).FindChild ("kills").GetComponent<UnityEngine.UI.Text> ().text = _TeamPlayerKills[TeamId] [chair-1].ToString ();
	}

	/// <summary>
	/// Adds one death for the local player. There is no connection check, so offline deaths still
	/// count toward the death penalty and the death-based achievements at match end.
	/// </summary>
	void AddPlayerDeath(int TeamId)
	{
		_TeamPlayerDeaths[TeamId][DungeonStats.DunStats.PlayerId-1] += 1;
		photonView.RPC("AddPlayerDeathNet",PhotonTargets.Others,TeamId,_TeamPlayerNames[TeamId] [DungeonStats.DunStats.PlayerId-1],_TeamPlayerDeaths[TeamId] [DungeonStats.DunStats.PlayerId-1]);
		UIScoresEnabled.transform.FindChild ("UserHolder").FindChild ("User" + (TeamId * _TeamPointsByPlayer [TeamId].Count + DungeonStats.DunStats.PlayerId)).FindChild ("deaths").GetComponent<UnityEngine.UI.Text> ().text = _TeamPlayerDeaths [TeamId] [DungeonStats.DunStats.PlayerId - 1].ToString ();
	}

    /// <summary>
    /// Only the master client changes CurDeaths. It lowers it by one and relays the new value
    /// through RPCManager to the others, who apply it in AssignCurDeaths; for example, 3 becomes 2
    /// and every client shows 2.
    /// </summary>
    void RemoveDeath()
    {
        if (PhotonNetwork.isMasterClient)
        {
            CurDeaths--;
            RPCManager.RPCS.AddRPC(transform.name, PhotonTargets.Others,"AssignCurDeaths",CurDeaths);
            DeathCounter.text = CurDeaths.ToString();
        }
    }

    /// <summary>
    /// Receives the master's death count. Besides setting the text, it shows the counter's parent
    /// only in GameType "5" rooms and hides it otherwise.
    /// </summary>
    void AssignCurDeaths(int newAmmount)
    {
        CurDeaths = newAmmount;
        DeathCounter.text = CurDeaths.ToString();
        if (PhotonNetwork.room.customProperties["GameType"].ToString() == "5")
        {
            DeathCounter.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            DeathCounter.transform.parent.gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// Overwrites a slot's death total. At match end each client reads only its own player's entry
	/// for the penalty, so these copies serve the scoreboard and the badge checks.
	/// </summary>
	[PunRPC]
	void AddPlayerDeathNet(int TeamId,string PlayerName, int newValue)
	{
		//Set points
		int chair = _TeamPlayerNames [TeamId].IndexOf(PlayerName) + 1;
		_TeamPlayerDeaths [TeamId] [chair-1] = newValue;
		UIScoresEnabled.transform.FindChild ("UserHolder").FindChild ("User" + (TeamId * _TeamPointsByPlayer [TeamId].Count + chair)).FindChild ("deaths").GetComponent<UnityEngine.UI.Text> ().text = _TeamPlayerDeaths[TeamId] [chair-1].ToString ();
	}

	/// <summary>
	/// Picks a slot by comparing each entry with the value at team 0, slot 0, and returns the name
	/// stored in that slot. With PlayerTeam 0 only team 0 is scanned; otherwise both teams are
	/// scanned, and because the test is &gt;=, a later equal slot replaces the pick.
	/// </summary>
	string ReturnPlayerMaxName(List<List<int>> Array)
	{
		int WinningNumberPlayer = Array [0] [0];
		int WinningPlayer = 0;
		int WinningTeam = 0;

		if (PlayerPrefs.GetInt ("PlayerTeam") == 0) {
			for (int i = 0; i < Array [0].Count; i++) {
				if (Array [0] [i] > WinningNumberPlayer) {
					WinningPlayer = i;
				}
			}
		} else {
			for (int i = 0; i < 2; i++) {
				for (int j = 0; j < Array [i].Count; j++) {
					if (Array [i] [j] >= WinningNumberPlayer) {
						WinningPlayer = j;
						WinningTeam = i;
					}
				}
			}
		}

		return _TeamPlayerNames [WinningTeam] [WinningPlayer];
	}

    //Show that the player let things happen
    void UseSupport()
    {
        // Reached only by name. Once set, it stays set for this instance and blocks the "NoHelp"
        // achievement.
        UsedSupport = true;
    }

	/// <summary>
	/// Photon callback for a player leaving. It always tells GameStats the game finished. While the
	/// match is neither Finished nor Started on the server manager, it closes the gap in team 0:
	/// the leaver's slot is found by name (slot 0 if absent), later entries move down one, and
	/// slots from the room's player count onward are blanked. Example: with names A, B, C, B
	/// leaving and a player count of 2, C moves to slot 1 and slots 2 and 3 are cleared.
	/// </summary>
	public void OnPhotonPlayerDisconnected(PhotonPlayer player)
	{
        GameStats.AllTheStats.SendMessage("FinishedTheGame");
		if (!Finished && !PhotonServerManager.MyServerManager.Started) {
			//Get player name
			int Chair = 0;

			//We set this var so we know who dc and need to shrink the stuff that the server have
			for (int i = 0; i < _TeamPlayerNames [0].Count; i++) {
				if (_TeamPlayerNames [0] [i] == player.name) {
					Chair = i;
					break;
				}
			}

			//Start from the chair them lost
			for (int i = Chair; i < PhotonNetwork.room.playerCount; i++) {
				// Every stat list is shifted in step, so one index keeps naming the same player
				// across all of them.
				_TeamPlayerNames [0] [i] = _TeamPlayerNames [0] [i + 1];
				_TeamPointsByPlayer [0] [i] = _TeamPointsByPlayer [0] [i + 1];
				_TeamPlayerLvl [0] [i] = _TeamPlayerLvl [0] [i + 1];
				_TeamDamagesByPlayer [0] [i] = _TeamDamagesByPlayer [0] [i + 1];
				_TeamHealByPlayer [0] [i] = _TeamHealByPlayer [0] [i + 1];
				_TeamEnergyHealByPlayer [0] [i] = _TeamEnergyHealByPlayer [0] [i + 1];
				_TeamHealthLostByPlayer [0] [i] = _TeamHealthLostByPlayer [0] [i + 1];
				_TeamPlayerKills [0] [i] = _TeamPlayerKills [0] [i + 1];
				_TeamPlayerDeaths [0] [i] = _TeamPlayerDeaths [0] [i + 1];

				//Activate them
				Users.transform.FindChild ("User" + (i + 1)).gameObject.SetActive (true);

				//Set name
				Users.transform.FindChild ("User" + (i + 1)).FindChild ("name").GetComponent<UnityEngine.UI.Text> ().text = "(" + _TeamPlayerLvl [0] [i] + ") " + _TeamPlayerNames [0] [i];

				//Set points
				Users.transform.FindChild ("User" + (i + 1)).FindChild ("points").GetComponent<UnityEngine.UI.Text> ().text = _TeamPointsByPlayer [0] [i].ToString ();

				//Set kills
				Users.transform.FindChild ("User" + (i + 1)).FindChild ("kills").GetComponent<UnityEngine.UI.Text> ().text = _TeamPlayerKills [0] [i].ToString ();

				//Set death
				Users.transform.FindChild ("User" + (i + 1)).FindChild ("deaths").GetComponent<UnityEngine.UI.Text> ().text = _TeamPlayerDeaths [0] [i].ToString ();

                //Damage
                Users.transform.FindChild("User" + (i + 1)).FindChild("damage").GetComponent<UnityEngine.UI.Text>().text = _TeamDamagesByPlayer[0][i].ToString();

                //Healing
                Users.transform.FindChild("User" + (i + 1)).FindChild("healthRestored").GetComponent<UnityEngine.UI.Text>().text = (_TeamHealByPlayer[0][i] + _TeamEnergyHealByPlayer[0][i]).ToString();

                //Health lost
                Users.transform.FindChild("User" + (i + 1)).FindChild("healthlost").GetComponent<UnityEngine.UI.Text>().text = _TeamHealthLostByPlayer[0][i].ToString();
			}

			//Clear
			for (int i = PhotonNetwork.room.playerCount; i < _TeamPlayerNames [0].Count; i++) {
				// Cleared slots are reactivated with an empty name and zeros rather than hidden;
				// the next full redraw hides them because their name is empty.
				_TeamPlayerNames [0] [i] = string.Empty;
				_TeamPointsByPlayer [0] [i] = 0;
				_TeamPlayerLvl [0] [i] = 0;
				_TeamDamagesByPlayer [0] [i] = 0;
				_TeamHealByPlayer [0] [i] = 0;
				_TeamEnergyHealByPlayer [0] [i] = 0;
				_TeamHealthLostByPlayer [0] [i] = 0;
				_TeamPlayerKills [0] [i] = 0;
				_TeamPlayerDeaths [0] [i] = 0;

				//Activate them
				Users.transform.FindChild ("User" + (i + 1)).gameObject.SetActive (true);

				//Set name
				Users.transform.FindChild ("User" + (i + 1)).FindChild ("name").GetComponent<UnityEngine.UI.Text> ().text = "(" + _TeamPlayerLvl [0] [i] + ") " + _TeamPlayerNames [0] [i];

				//Set points
				Users.transform.FindChild ("User" + (i + 1)).FindChild ("points").GetComponent<UnityEngine.UI.Text> ().text = _TeamPointsByPlayer [0] [i].ToString ();

				//Set kills
				Users.transform.FindChild ("User" + (i + 1)).FindChild ("kills").GetComponent<UnityEngine.UI.Text> ().text = _TeamPlayerKills [0] [i].ToString ();

				//Set death
				Users.transform.FindChild ("User" + (i + 1)).FindChild ("deaths").GetComponent<UnityEngine.UI.Text> ().text = _TeamPlayerDeaths [0] [i].ToString ();

                //Damage
                Users.transform.FindChild("User" + (i + 1)).FindChild("damage").GetComponent<UnityEngine.UI.Text>().text = _TeamDamagesByPlayer[0][i].ToString();

                //Healing
                Users.transform.FindChild("User" + (i + 1)).FindChild("healthRestored").GetComponent<UnityEngine.UI.Text>().text = (_TeamHealByPlayer[0][i] + _TeamEnergyHealByPlayer[0][i]).ToString();

                //Health lost
                Users.transform.FindChild("User" + (i + 1)).FindChild("healthlost").GetComponent<UnityEngine.UI.Text>().text = _TeamHealthLostByPlayer[0][i].ToString();
			}
		}
	}

    //Final results
    [PunRPC]
    void FinalResultsNet(int WinningTeamId)
    {
        //PVP ui Enable/Dissable
        if (PlayerPrefs.GetInt("PlayerTeam") == 0)
        {
            // Runs on every client when a match ends, with the winning team id or -1 for a draw.
            // In order, it redraws the scoreboard, clears the scene, sets the banners, grants PVP
            // loot and marks the match Finished. It then computes the local experience, splits
            // crystals, checks dungeon achievements, and finally broadcasts this client's score
            // through GetFinalScores, which every client needs before it can rank the room.
            UiPVP.SetActive(false);
        }
        else
        {
            UiPVP.SetActive(true);
        }

		// Same row layout as Update: row User(i * 4 + j + 1), hidden when the slot's name is
		// empty.
		Users = UIScoresEnabled.transform.FindChild ("UserHolder").gameObject;
		for (int i = 0; i < _TeamPointsByPlayer.Count; i++) {
			for (int j = 0; j < _TeamPointsByPlayer [i].Count; j++) {
				if (_TeamPlayerNames [i] [j] != string.Empty) {
					//Activate them
					Users.transform.FindChild ("User" + (i * _TeamPointsByPlayer [i].Count + (j + 1))).gameObject.SetActive (true);

					//Set name
					Users.transform.FindChild ("User" + (i * _TeamPointsByPlayer [i].Count + (j + 1))).FindChild ("name").GetComponent<UnityEngine.UI.Text> ().text = "(" + _TeamPlayerLvl [i] [j] + ") " + _TeamPlayerNames [i] [j];

					//Set points
					Users.transform.FindChild ("User" + (i * _TeamPointsByPlayer [i].Count + (j + 1))).FindChild ("points").GetComponent<UnityEngine.UI.Text> ().text = _TeamPointsByPlayer [i] [j].ToString ();

					//Set kills
					Users.transform.FindChild ("User" + (i * _TeamPointsByPlayer [i].Count + (j + 1))).FindChild ("kills").GetComponent<UnityEngine.UI.Text> ().text = _TeamPlayerKills [i] [j].ToString ();

					//Set death
					Users.transform.FindChild ("User" + (i * _TeamPointsByPlayer [i].Count + (j + 1))).FindChild ("deaths").GetComponent<UnityEngine.UI.Text> ().text = _TeamPlayerDeaths [i] [j].ToString ();

					//Damage
					Users.transform.FindChild ("User" + (i * _TeamPointsByPlayer [i].Count + (j + 1))).FindChild ("damage").GetComponent<UnityEngine.UI.Text> ().text = _TeamDamagesByPlayer [i] [j].ToString ();

					//Healing
					Users.transform.FindChild ("User" + (i * _TeamPointsByPlayer [i].Count + (j + 1))).FindChild ("healthRestored").GetComponent<UnityEngine.UI.Text> ().text = (_TeamHealByPlayer [i] [j] + _TeamEnergyHealByPlayer [i] [j]).ToString ();

					//Health lost
					Users.transform.FindChild ("User" + (i * _TeamPointsByPlayer [i].Count + (j + 1))).FindChild ("healthlost").GetComponent<UnityEngine.UI.Text> ().text = _TeamHealthLostByPlayer [i] [j].ToString ();
				} else {
					Users.transform.FindChild ("User" + (i * _TeamPointsByPlayer [i].Count + (j + 1))).gameObject.SetActive (false);
				}
			}
		}

        //Dissable the targeted enemy stuff
		GameObject.Find("TargetEnemyUI").GetComponent<UnityEngine.UI.Image>().color = new Color(0, 0, 0, 0);
        // The grayscale filter on the main camera is switched off and the scoreboard panel hidden
        // before the result panels appear.
        Camera.main.GetComponent<CameraFilterPack_Color_GrayScale>().enabled = false;
        UIScoresEnabled.gameObject.SetActive(false);

		
		//Set the lost or Win the match
        if (PhotonNetwork.room.customProperties["GameType"].ToString() == "5" && PhotonNetwork.room.maxPlayers > 1)
        {
            // In multi-player GameType "5" rooms only the local player is stopped and removed,
            // through a DestroyPlayer message to all clients; other tagged objects are left in
            // place.
            if (PlayerScript.LocalPlayerScript != null)
            {
                PlayerScript.LocalPlayerScript.gameObject.SendMessage("StopShootingLeft", SendMessageOptions.DontRequireReceiver);
                PlayerScript.LocalPlayerScript.gameObject.SendMessage("StopShootingRight", SendMessageOptions.DontRequireReceiver);
                PlayerScript.LocalPlayerScript.gameObject.SendMessage("DisableScreen", SendMessageOptions.DontRequireReceiver);
                RPCManager.RPCS.AddRPC(PlayerScript.LocalPlayerScript.gameObject.name, PhotonTargets.All, "DestroyPlayer");
            }
        }
        else
        {
            //Get all the stuff
            var Players = GameObject.FindGameObjectsWithTag("Player");
            var Enemies = GameObject.FindGameObjectsWithTag("Enemy");
            var DeadOnes = GameObject.FindGameObjectsWithTag("Dead");
            var OnCutscene = GameObject.FindGameObjectsWithTag("OnCutscene");

            //Players, dissable there screen and delete them
            for (int i = 0; i < Players.Length; i++)
            {
                //Inactivate in the local client
                Players[i].SendMessage("StopShootingLeft", SendMessageOptions.DontRequireReceiver);
                Players[i].SendMessage("StopShootingRight", SendMessageOptions.DontRequireReceiver);

                //Dissable there screen
                Players[i].SendMessage("DisableScreen", SendMessageOptions.DontRequireReceiver);

                if (Players[i].GetComponent<PlayerScript>() || Players[i].GetComponent<Follower>())
                {
                    Destroy(Players[i]);
                }
            }

            //OnCutscene, dissable there screen and delete them
            for (int i = 0; i < OnCutscene.Length; i++)
            {
                //Inactivate in the local client
                OnCutscene[i].SendMessage("StopShootingLeft", SendMessageOptions.DontRequireReceiver);
                OnCutscene[i].SendMessage("StopShootingRight", SendMessageOptions.DontRequireReceiver);

                //Dissable there screen
                OnCutscene[i].SendMessage("DisableScreen", SendMessageOptions.DontRequireReceiver);

                Destroy(OnCutscene[i]);
            }

            //ReEnable the audislistener from the main camera
            Camera.main.GetComponent<AudioListener>().enabled = true;

            //Enemies, just delete them
            for (int i = 0; i < Enemies.Length; i++)
            {
                //Just destroy them
                Destroy(Enemies[i]);
            }

            //Deadones, dissable there screen and delete them
            for (int i = 0; i < DeadOnes.Length; i++)
            {
                //Dissable there screen
                DeadOnes[i].SendMessage("StopShootingLeft", SendMessageOptions.DontRequireReceiver);
                DeadOnes[i].SendMessage("StopShootingRight", SendMessageOptions.DontRequireReceiver);
                DeadOnes[i].SendMessage("DisableScreen", SendMessageOptions.DontRequireReceiver);

                // Unlike players, every object tagged Dead is destroyed, not only those carrying
                // PlayerScript or Follower.
                Destroy(DeadOnes[i]);
            }
        }

        //Has lost or won
        if (PlayerPrefs.GetInt("PlayerTeam") == WinningTeamId + 1)
        {
            // Lost is false when PlayerTeam equals the winning id plus one: PlayerTeam 1 wins with
            // id 0, PlayerTeam 2 wins with id 1, and PlayerTeam 0 matches only when the id is -1.
            Lost = false;
        }
        else
        {
            Lost = true;
        }

        //Draw
        if(WinningTeamId == -1)
        {
            UiPVP.transform.FindChild("WINrED").gameObject.GetComponent<UnityEngine.UI.Image>().color = Color.red;
            UiPVP.transform.FindChild("WINrED").GetChild(0).gameObject.GetComponent<UnityEngine.UI.Text>().text = "DRAW";
            UiPVP.transform.FindChild("WINrED").GetChild(0).gameObject.GetComponent<UnityEngine.UI.Text>().color = Color.red;
            UiPVP.transform.FindChild("WINrED").gameObject.SetActive(true);

            UiPVP.transform.FindChild("WINBlue").gameObject.GetComponent<UnityEngine.UI.Image>().color = Color.red;
            UiPVP.transform.FindChild("WINBlue").GetChild(0).gameObject.GetComponent<UnityEngine.UI.Text>().text = "DRAW";
            UiPVP.transform.FindChild("WINBlue").GetChild(0).gameObject.GetComponent<UnityEngine.UI.Text>().color = Color.red;
            UiPVP.transform.FindChild("WINBlue").gameObject.SetActive(true);
        }
        else if (WinningTeamId == 1)
        {
            // Id 1 shows a win on the red banner; the final else handles every other id, so id 0
            // shows a win on the blue banner.
            UiPVP.transform.FindChild("WINrED").gameObject.GetComponent<UnityEngine.UI.Image>().color = Color.green;
            UiPVP.transform.FindChild("WINrED").GetChild(0).gameObject.GetComponent<UnityEngine.UI.Text>().text = "WIN";
            UiPVP.transform.FindChild("WINrED").GetChild(0).gameObject.GetComponent<UnityEngine.UI.Text>().color = Color.green;
            UiPVP.transform.FindChild("WINrED").gameObject.SetActive(true);

            UiPVP.transform.FindChild("WINBlue").gameObject.GetComponent<UnityEngine.UI.Image>().color = Color.red;
            UiPVP.transform.FindChild("WINBlue").GetChild(0).gameObject.GetComponent<UnityEngine.UI.Text>().text = "LOSE";
            UiPVP.transform.FindChild("WINBlue").GetChild(0).gameObject.GetComponent<UnityEngine.UI.Text>().color = Color.red;
            UiPVP.transform.FindChild("WINBlue").gameObject.SetActive(true);
        }
        else
        {
            UiPVP.transform.FindChild("WINrED").gameObject.GetComponent<UnityEngine.UI.Image>().color = Color.red;
            UiPVP.transform.FindChild("WINrED").GetChild(0).gameObject.GetComponent<UnityEngine.UI.Text>().text = "LOSE";
            UiPVP.transform.FindChild("WINrED").GetChild(0).gameObject.GetComponent<UnityEngine.UI.Text>().color = Color.red;
            UiPVP.transform.FindChild("WINrED").gameObject.SetActive(true);

            UiPVP.transform.FindChild("WINBlue").gameObject.GetComponent<UnityEngine.UI.Image>().color = Color.green;
            UiPVP.transform.FindChild("WINBlue").GetChild(0).gameObject.GetComponent<UnityEngine.UI.Text>().text = "WIN";
            UiPVP.transform.FindChild("WINBlue").GetChild(0).gameObject.GetComponent<UnityEngine.UI.Text>().color = Color.green;
            UiPVP.transform.FindChild("WINBlue").gameObject.SetActive(true);
        }
        
        //PVP award
        if (PhotonNetwork.room.customProperties["GameType"].ToString() == "2")
        {
            // PVP loot uses the same 1-based PlayerTeam comparison as Lost, and the loot system is
            // reached by message name.
            UIScoresEnabled.SetActive(true);
            if (PlayerPrefs.GetInt("PlayerTeam")-1 == WinningTeamId)
            {
                LootV2.TheLootSystem.SendMessage("WinTeamPvpReward");
            }
            else
            {
                LootV2.TheLootSystem.SendMessage("LostTeamPvpReward");
            }
        }

        FinalWinningTeam = WinningTeamId;
        
        // From here on, AddTeamPoint ignores points, Update no longer toggles the scoreboard and
        // FinishItByTime does nothing.
        Finished =true;
        //status
        UIScoresEnabled.transform.FindChild("status").gameObject.SetActive(true);

        //Setting the scores stuffs
        CharacterData tempCharacterData = CharacterData.Data;
        int Total_XP = int.Parse(tempCharacterData.chara.Player_XP);
        int CharacterLvl = int.Parse(tempCharacterData.chara.Player_Level);
        // TeamChair and Chair locate the local player's stats by nickname: team 0 for PlayerTeam
        // 0, otherwise PlayerTeam - 1. The death penalty below indexes with them, so the nickname
        // must be present in that team's name list.
        int TeamChair = -1;
        int Chair = -1;
        if (PlayerPrefs.GetInt("PlayerTeam") == 0)
        {
            TeamChair = 0;
            Chair = _TeamPlayerNames[0].IndexOf(CharacterData.Data.chara.Player_NickName);
        }
        else
        {
            TeamChair = PlayerPrefs.GetInt("PlayerTeam") - 1;
            Chair = _TeamPlayerNames[TeamChair].IndexOf(CharacterData.Data.chara.Player_NickName);
        }
        _PlayerExp = 0;
        MainExps = 0;
        SecExps = 0;
        float val = 0.4f;
        // The base multiplier falls by 0.07 per full ten levels, using integer division. LevelId
        // 25 gives 25 / 10 = 2 and 0.4 - 0.14 = 0.26; LevelId 60 gives 0.4 - 0.42, which is raised
        // to 0.01.
        val -= ((float)(EnemiesStatsController.EnemiesStats.LevelId/10) * 0.07f);
        if (val < 0.01f)
        {
            val = 0.01f;
        }

        //PVP
        if (PhotonNetwork.room.customProperties["GameType"].ToString() == "2")
        {
            FinalUIPvp.SetActive(true);

            // Base = val * LevelId^4 + 50, truncated to an int. Example with LevelId 10: val is
            // 0.33, and 0.33 * 10000 + 50 = 3350.
            MainExps = (int)(val * Mathf.Pow(EnemiesStatsController.EnemiesStats.LevelId, 4) + 50);
            
            // Level tier factor: up to level 10 gives 0.2, up to 20 gives 0.15, up to 30 gives
            // 0.1, up to 39 gives 0.05, and above that 0.01. It is then scaled by XPMod for the
            // room's 1-based Diff.
            float xpFactor;
            if (EnemiesStatsController.EnemiesStats.LevelId <= 10)
            {
                xpFactor = 0.2f;
            }
            else if (EnemiesStatsController.EnemiesStats.LevelId <= 20)
            {
                xpFactor = 0.15f;
            }
            else if (EnemiesStatsController.EnemiesStats.LevelId <= 30)
            {
                xpFactor = 0.10f;
            }
            else if (EnemiesStatsController.EnemiesStats.LevelId <= 39)
            {
                xpFactor = 0.05f;
            }
            else
            {
                xpFactor = 0.01f;
            }

            xpFactor *= EnemiesStatsController.EnemiesStats.XPMod[int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) - 1];
            // Characters below level 10 get 1.8 times the base before the factor is applied.
            if (int.Parse(CharacterData.Data.chara.Player_Level) < 10)
            {
                MainExps *= 1.8f;//un 80% more exp
            }

            // PVP mission experience is base * factor / 8, plus the boost percentage, minus 1% per
            // level the room is above the character. Example: base 3350, factor 0.2, XPMod 1 and a
            // level-12 character give 3350 * 0.2 / 8 = 83.75, with no boost and no gap, rounded to
            // 84.
            MainExps = MainExps * xpFactor / 8;
            MainExps += MainExps * (CharacterData.Data.chara.PlayerExpBoostMod / 100f);

            int lvlDif = EnemiesStatsController.EnemiesStats.LevelId - int.Parse(CharacterData.Data.chara.Player_Level);
            // Only a positive gap reduces the value, so a character above the room's level loses
            // nothing; a gap of 5 removes 5%.
            if (lvlDif > 0)
            {
                MainExps -= MainExps * ((float)lvlDif * 0.01f);
            }

            MainExps = Mathf.Round(MainExps);

            //Assists Exps
            SecExps = (int)(val * Mathf.Pow(EnemiesStatsController.EnemiesStats.LevelId, 4) + 50);
            
            // Same tier table as above, recomputed for the secondary value.
            if (EnemiesStatsController.EnemiesStats.LevelId <= 10)
            {
                xpFactor = 0.2f;
            }
            else if (EnemiesStatsController.EnemiesStats.LevelId <= 20)
            {
                xpFactor = 0.15f;
            }
            else if (EnemiesStatsController.EnemiesStats.LevelId <= 30)
            {
                xpFactor = 0.10f;
            }
            else if (EnemiesStatsController.EnemiesStats.LevelId <= 39)
            {
                xpFactor = 0.05f;
            }
            else
            {
                xpFactor = 0.01f;
            }
            xpFactor *= EnemiesStatsController.EnemiesStats.XPMod[int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) - 1];

            if (int.Parse(CharacterData.Data.chara.Player_Level) < 10)
            {
                SecExps *= 1.8f;//un 80% more exp
            }
            // Evaluated left to right as ((base * factor) / playerCount) * 0.05. Example: 3350 *
            // 0.2 / 4 * 0.05 = 8.375, which rounds to 8 with no boost or level gap.
            SecExps = SecExps * xpFactor / PhotonNetwork.room.playerCount *0.05f;
            SecExps += SecExps * (CharacterData.Data.chara.PlayerExpBoostMod / 100f);

            lvlDif = EnemiesStatsController.EnemiesStats.LevelId - int.Parse(CharacterData.Data.chara.Player_Level);
            if (lvlDif > 0)
            {
                SecExps -= SecExps * ((float)lvlDif * 0.01f);
            }
            SecExps = Mathf.Round(SecExps);

            // PVP death penalty is 2% of mission plus secondary experience per death, reaching 20%
            // at ten deaths and staying there. Example: 3 deaths on 84 + 8 = 92 gives round(92 *
            // 0.06) = 6.
            if (_TeamPlayerDeaths[TeamChair][Chair] > 10)
            {
                DeathPenalty = Mathf.RoundToInt((MainExps + SecExps) * 0.2f);
            }
            else
            {
                DeathPenalty = Mathf.RoundToInt((MainExps + SecExps) * (_TeamPlayerDeaths[TeamChair][Chair] * 0.02f));
            }
        }
        else
        {
            

            //Main Exp
            if (EventsController.Events.CompletedExitEventRequirements())
            {
                // Exit objective met. The base is shared by the room's player count, then the
                // boost percentage and a flat 0.1 per extra player are added, the level gap is
                // applied, and the result is floored at 10. Example: 3350 * 0.2 / 4 = 167.5, plus
                // 0.3 for three extra players gives 167.8, rounded to 168.
                MainExps = (int)(val * Mathf.Pow(EnemiesStatsController.EnemiesStats.LevelId, 4) + 50);
               
                float xpFactor;
                if (EnemiesStatsController.EnemiesStats.LevelId <= 10)
                {
                    xpFactor = 0.2f;
                }
                else if (EnemiesStatsController.EnemiesStats.LevelId <= 20)
                {
                    xpFactor = 0.15f;
                }
                else if (EnemiesStatsController.EnemiesStats.LevelId <= 30)
                {
                    xpFactor = 0.10f;
                }
                else if (EnemiesStatsController.EnemiesStats.LevelId <= 39)
                {
                    xpFactor = 0.05f;
                }
                else
                {
                    xpFactor = 0.01f;
                }
                // XPMod must hold an entry for every Diff value the room can carry, since Diff - 1
                // indexes it directly.
                xpFactor *= EnemiesStatsController.EnemiesStats.XPMod[int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) - 1];
                if (int.Parse(CharacterData.Data.chara.Player_Level) < 10)
                {
                    MainExps *= 1.8f;//un 80% more exp

                }

                MainExps = MainExps * xpFactor / PhotonNetwork.room.playerCount;
                MainExps += MainExps * (CharacterData.Data.chara.PlayerExpBoostMod / 100f) + (PhotonNetwork.room.playerCount - 1) * 0.1f;

                int lvlDif = EnemiesStatsController.EnemiesStats.LevelId - int.Parse(CharacterData.Data.chara.Player_Level);
                if (lvlDif > 0)
                {
                    MainExps -= MainExps * ((float)lvlDif * 0.01f);
                }

                if (MainExps < 10)
                {
                    MainExps = 10;
                }
                MainExps = Mathf.Round(MainExps);
            }
            else
            {
                // Exit objective not met. The same steps run, then only a tenth is kept, with a
                // floor of 5. Example: 167.8 * 0.1 = 16.78, rounded to 17, while a small value
                // such as 3 becomes 5.
                MainExps = (int)(val * Mathf.Pow(EnemiesStatsController.EnemiesStats.LevelId, 4) + 50);

                float xpFactor;
                if (EnemiesStatsController.EnemiesStats.LevelId <= 10)
                {
                    xpFactor = 0.2f;
                }
                else if (EnemiesStatsController.EnemiesStats.LevelId <= 20)
                {
                    xpFactor = 0.15f;
                }
                else if (EnemiesStatsController.EnemiesStats.LevelId <= 30)
                {
                    xpFactor = 0.10f;
                }
                else if (EnemiesStatsController.EnemiesStats.LevelId <= 39)
                {
                    xpFactor = 0.05f;
                }
                else
                {
                    xpFactor = 0.01f;
                }
                xpFactor *= EnemiesStatsController.EnemiesStats.XPMod[int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) - 1];
                if (int.Parse(CharacterData.Data.chara.Player_Level) < 10)
                {
                    MainExps *= 1.8f;//un 80% more exp

                }

                MainExps = MainExps * xpFactor / PhotonNetwork.room.playerCount;
                MainExps += MainExps * (CharacterData.Data.chara.PlayerExpBoostMod / 100f) + (PhotonNetwork.room.playerCount - 1) * 0.1f;

                int lvlDif = EnemiesStatsController.EnemiesStats.LevelId - int.Parse(CharacterData.Data.chara.Player_Level);
                if (lvlDif > 0)
                {
                    MainExps -= MainExps * ((float)lvlDif * 0.01f);
                }

               MainExps *= 0.1f;

                if (MainExps < 5)
                {
                    MainExps = 5;
                }
                MainExps = Mathf.Round(MainExps);
            }

            //Sec
            if (EventsController.Events.CompletedSecondEvent())
            {
                // Secondary experience is earned only when the second event is completed;
                // otherwise SecExps stays 0 from the reset above. Here 0.1 per extra player is
                // added to the factor before dividing. Example: 0.2 + 0.3 = 0.5 for four players,
                // and 3350 * 0.5 / 4 * 0.05 = 20.94, rounded to 21; anything under 10 is raised to
                // 10.
                SecExps = (int)(val * Mathf.Pow(EnemiesStatsController.EnemiesStats.LevelId, 4) + 50);

                float xpFactor;
                if (EnemiesStatsController.EnemiesStats.LevelId <= 10)
                {
                    xpFactor = 0.2f;
                }
                else if (EnemiesStatsController.EnemiesStats.LevelId <= 20)
                {
                    xpFactor = 0.15f;
                }
                else if (EnemiesStatsController.EnemiesStats.LevelId <= 30)
                {
                    xpFactor = 0.10f;
                }
                else if (EnemiesStatsController.EnemiesStats.LevelId <= 39)
                {
                    xpFactor = 0.05f;
                }
                else
                {
                    xpFactor = 0.01f;
                }
                xpFactor *= EnemiesStatsController.EnemiesStats.XPMod[int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) - 1];
                xpFactor += (PhotonNetwork.room.playerCount - 1) * 0.1f;
                if (int.Parse(CharacterData.Data.chara.Player_Level) < 10)
                {
                    SecExps *= 1.8f;//un 80% more exp
                }

                SecExps = SecExps * xpFactor / PhotonNetwork.room.playerCount * 0.05f;
                SecExps += SecExps * (CharacterData.Data.chara.PlayerExpBoostMod / 100f);

                int lvlDif = EnemiesStatsController.EnemiesStats.LevelId - int.Parse(CharacterData.Data.chara.Player_Level);
                if (lvlDif > 0)
                {
                    SecExps -= SecExps * ((float)lvlDif * 0.01f);
                }

                if (SecExps < 10)
                {
                    SecExps = 10;
                }
                SecExps = Mathf.Round(SecExps);

            }

            // Outside PVP the penalty grows faster: 5% per death, reaching the 20% cap at four
            // deaths. Example: 2 deaths on 168 + 21 = 189 gives round(18.9) = 19.
            if (_TeamPlayerDeaths[TeamChair][Chair] > 4)
            {
                DeathPenalty = Mathf.RoundToInt((MainExps + SecExps) * 0.2f);
            }
            else
            {
                DeathPenalty = Mathf.RoundToInt((MainExps + SecExps) * (_TeamPlayerDeaths[TeamChair][Chair] * 0.05f));
            }

        }
        // Match total, for example 168 + 21 - 19 = 170.
        _PlayerExp = MainExps + SecExps - DeathPenalty;
		
		//Adding rewards to my local character

        //Not endless
        if (PhotonNetwork.room.customProperties["GameType"].ToString() != "5")
        {
            // Outside GameType "5", the experience is sent to the server here and the crystals are
            // split. Endless rooms skip this block and record their values in the *Endless lists
            // in GetFinalScores.
            PhotonServerManager.MyServerManager.StartGameButtonCoop.transform.parent.gameObject.SetActive(true);
            //Exp

            Sockets.UpdateStatPlayer("user_experience", _PlayerExp.ToString());

            //Crystals
            int CrystalsPerClient = 0;
            // Pure crystals are split evenly with integer division, and the master client hands
            // each leftover crystal to a random player through AddCrystalToPlayer. Example: 10
            // crystals among 3 players gives 3 each and 1 leftover, so one random player ends with
            // 4.
            if (CrystalsAdded > 0)
            {
                CrystalsPerClient = CrystalsAdded / PhotonNetwork.room.playerCount;
                int CrystalsGiven = CrystalsPerClient * PhotonNetwork.room.playerCount;

                //More crystals, send some to random players
                if (PhotonNetwork.isMasterClient && PhotonNetwork.room.maxPlayers > 1 && CrystalsGiven < CrystalsAdded)
                {
                    for (int j = CrystalsGiven; j < CrystalsAdded; j++)
                    {
                        int RandomChair = Random.Range(0, PhotonNetwork.room.playerCount);
                        // Each leftover is a separate call, so one player can receive more than
                        // one; the target is picked from PhotonNetwork.playerList by a random
                        // index below the player count.
                        RPCManager.RPCS.AddRPC(transform.name, PhotonNetwork.playerList[RandomChair], "AddCrystalToPlayer", string.Empty);
                    }
                }

                // Every client, the master included, adds its own even share locally; only the
                // leftovers travel through RPCManager.
                PureCrystals += CrystalsPerClient;
                CharacterData.Data.CrystalsAdd(CrystalsPerClient, string.Empty);
            }

            //Materials
            for (int i = 0; i < MaterialCrystalAdded.Count; i++)
            {
                // Each material is split the same way, and leftovers carry the material's name so
                // that AddCrystalToPlayer credits the right entry in Crystals.
                if (MaterialCrystalAdded[i] > 0)
                {
                    CrystalsPerClient = MaterialCrystalAdded[i] / PhotonNetwork.room.playerCount;
                    int CrystalsGiven = CrystalsPerClient * PhotonNetwork.room.playerCount;

                    //More crystals, send some to random players
                    if (PhotonNetwork.isMasterClient && PhotonNetwork.room.maxPlayers > 1 && CrystalsGiven < MaterialCrystalAdded[i])
                    {
                        for (int j = CrystalsGiven; j < MaterialCrystalAdded[i]; j++)
                        {
                            int RandomChair = Random.Range(0, PhotonNetwork.room.playerCount);
                            RPCManager.RPCS.AddRPC(transform.name, PhotonNetwork.playerList[RandomChair], "AddCrystalToPlayer", CharacterData.Data.MaterialNames[i]);
                        }
                    }

                    Crystals[i] += CrystalsPerClient;
                    CharacterData.Data.CrystalsAdd(CrystalsPerClient, CharacterData.Data.MaterialNames[i]);
                }

            }
        }	

        //Crystals
        FinalUIDungeon.transform.FindChild("ResultiitemssWindow").FindChild("Materials").FindChild("Crystal1").GetChild(0).GetComponent<UnityEngine.UI.Text>().text = PureCrystals.ToString();
        // Slot "Crystal1" shows pure crystals. Slots "Crystal2" onward show Crystals for material
        // i, unless the slot's sprite is found in MaterialIcons, in which case that icon's index
        // picks the count. This loop starts at material 1.
        for (int i = 1; i < MaterialCrystalAdded.Count; i++)
        {
            int type = i;

            if (FinalUIDungeon.transform.FindChild("ResultiitemssWindow").FindChild("Materials").FindChild("Crystal" + (i+1)) != null)
            {
                if (CharacterData.Data.MaterialIcons.Contains(FinalUIDungeon.transform.FindChild("ResultiitemssWindow").FindChild("Materials").FindChild("Crystal" + (i + 1)).GetComponent<UnityEngine.UI.Image>().sprite))
                {
                    type = CharacterData.Data.MaterialIcons.IndexOf(FinalUIDungeon.transform.FindChild("ResultiitemssWindow").FindChild("Materials").FindChild("Crystal" + (i + 1)).GetComponent<UnityEngine.UI.Image>().sprite);
                }
            }
            
            FinalUIDungeon.transform.FindChild("ResultiitemssWindow").FindChild("Materials").FindChild("Crystal" + (i + 1)).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = Crystals[type].ToString();
        }

        //Check if it completed the dungeon at least
        //Only on dungeon mode
        if (PhotonNetwork.room.customProperties["GameType"].ToString() == "0" && _TeamPlayerDeaths[TeamChair][Chair] == 0 && CompletedDungeon)
        {
            // Reached only in GameType "0" rooms, for a cleared dungeon in which the local player
            // had no deaths.
            if (!UsedSupport)
            {
                AchievementList.Achievements.UnlockAchievement("NoHelp");
            }
            //Equipment Slots
            if (!PlayerUI.TheLocalUi.EquipedSlot)
            {
                AchievementList.Achievements.UnlockAchievement("NoSupport");
            }
        }

        _PlayerExp = Mathf.Round(_PlayerExp);
        int intExp = Mathf.RoundToInt(_PlayerExp);
        //Send the final score
        photonView.RPC("GetFinalScores", PhotonTargets.All, 0, _PlayerExp, CharacterData.Data.chara.Player_NickName);
        
        //PVP only
        if (PhotonNetwork.room.customProperties["GameType"].ToString() == "2")
        {
        }
        else
        {
            // Outside PVP, the mission window closes and the parent of the dungeon result screen
            // opens; PVP keeps FinalUIPvp, which was opened earlier.
            MissionWindow.SetActive(false);
            FinalUIDungeon.transform.parent.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Runs on every client once per player, carrying that player's name and final experience. The
    /// four name rows of the dungeon panel are blanked first. A GameType "0" room fills the panel
    /// only from its own message. Other modes collect one score per name and, when the count
    /// reaches the room's player count, rank and display them. Single-player rooms outside GameType
    /// "5" stop before collecting.
    /// </summary>
    [PunRPC]
    void GetFinalScores(int Team, float newscore, string newName)
    {
        DungeonStats.DunStats.Radar.SetActive(false);
        FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("NAMES").FindChild("PLAYER (1)").GetComponent<UnityEngine.UI.Text>().text = string.Empty;
        FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("NAMES").FindChild("PLAYER (2)").GetComponent<UnityEngine.UI.Text>().text = string.Empty;
        FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("NAMES").FindChild("PLAYER (3)").GetComponent<UnityEngine.UI.Text>().text = string.Empty;
        FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("NAMES").FindChild("PLAYER (4)").GetComponent<UnityEngine.UI.Text>().text = string.Empty;

        // Dungeon panel without positions or names; the season and guild cells default to "-" and
        // are overwritten further down.
        if (PhotonNetwork.room.customProperties["GameType"].ToString() == "0" && newName == CharacterData.Data.chara.Player_NickName)
        {
            FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("NAMES").FindChild("PLAYER (1)").GetComponent<UnityEngine.UI.Text>().text = CharacterData.Data.chara.Player_NickName;
            FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("NAMES").FindChild("PLAYER (1)").GetComponent<UnityEngine.UI.Text>().color = Color.yellow;

            FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("POINTS").FindChild("POINTS").FindChild("SEASON REWARD").GetComponent<UnityEngine.UI.Text>().text = "-";
            FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("POINTS").FindChild("POINTS").FindChild("GUILD REWARD").GetComponent<UnityEngine.UI.Text>().text = "-";

            string PositionText = string.Empty;

            FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("POSITION").gameObject.SetActive(false);
            FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("NAMES").gameObject.SetActive(false);

            FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("POSITION").FindChild("POSITION").GetComponent<UnityEngine.UI.Text>().text = PositionText;
            FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("XP").FindChild("POINTS").FindChild("TOTALXP").GetComponent<UnityEngine.UI.Text>().text = newscore.ToString();
            FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("XP").FindChild("POINTS").FindChild("HEALXP").GetComponent<UnityEngine.UI.Text>().text = SecExps.ToString();
            FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("XP").FindChild("POINTS").FindChild("MISSIONXP").GetComponent<UnityEngine.UI.Text>().text = MainExps.ToString();
            // A non-zero penalty is shown with a leading minus, so 19 reads "-19".
            if (DeathPenalty == 0)
            {
                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("XP").FindChild("POINTS").FindChild("DEATHXP").GetComponent<UnityEngine.UI.Text>().text = DeathPenalty.ToString();
            }
            else
            {
                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("XP").FindChild("POINTS").FindChild("DEATHXP").GetComponent<UnityEngine.UI.Text>().text = "-" + DeathPenalty.ToString();
            }

            //Missions completion
            if (EventsController.Events.CompletedExitEventRequirements())
            {
                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("STATUS 1 MISSION").GetComponent<UnityEngine.UI.Text>().text = "COMPLETED";
                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("STATUS 1 MISSION").GetComponent<UnityEngine.UI.Text>().color = Color.green;

                // The main reward icon is looked up from the server connection's FinalReward
                // value.
                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARD").FindChild("Image").GetComponent<UnityEngine.UI.Image>().sprite = CharacterData.Data.RetIcon(SocketManagerV2.ZENRELORSockets.FinalReward);
                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARD").FindChild("Image").GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 1);
            }
            else
            {
                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("STATUS 1 MISSION").GetComponent<UnityEngine.UI.Text>().text = "FAILED";
                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("STATUS 1 MISSION").GetComponent<UnityEngine.UI.Text>().color = Color.red;

                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARD").FindChild("Image").GetComponent<UnityEngine.UI.Image>().sprite = null;
                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARD").FindChild("Image").GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 0);
            }

            if (EventsController.Events.CompletedSecondEvent())
            {
                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("STATUS 2 MISSION").GetComponent<UnityEngine.UI.Text>().text = "COMPLETED";
                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("STATUS 2 MISSION").GetComponent<UnityEngine.UI.Text>().color = Color.green;

                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARDSECOND").FindChild("Image").GetComponent<UnityEngine.UI.Image>().enabled = true;
                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARDSECOND").FindChild("Image").GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 1);

                // Side reward roll: Next(0, 100) above 80 (81 to 99, 19 of 100 outcomes) sends
                // ChallengeMissionReward to the loot system. Otherwise the player gets 2 to 20 of
                // the material whose index is the secondary event's id, since the upper bound of
                // Next is exclusive. The id must parse as an index into MaterialIcons and
                // MaterialNames.
                string MissionCrystalsId = EventsController.Events.RetSecondaryEvent();
                int SideMission = new System.Random().Next(0, 100);
                if (SideMission > 80)
                {
                    LootV2.TheLootSystem.SendMessage("ChallengeMissionReward");
                }
                else
                {
                    FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARDSECOND").FindChild("Image").GetComponent<UnityEngine.UI.Image>().sprite = CharacterData.Data.MaterialIcons[int.Parse(MissionCrystalsId)];

                    int TheResult = new System.Random().Next(2, 21);
                    FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARDSECOND").FindChild("Ammount").GetComponent<UnityEngine.UI.Text>().text = "x" + TheResult.ToString();

                    Sockets.UpdateStatPlayer(CharacterData.Data.MaterialNames[int.Parse(MissionCrystalsId)], TheResult.ToString());
                }
            }
            else
            {
                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("STATUS 2 MISSION").GetComponent<UnityEngine.UI.Text>().text = "FAILED";
                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("STATUS 2 MISSION").GetComponent<UnityEngine.UI.Text>().color = Color.red;

                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARDSECOND").FindChild("Image").GetComponent<UnityEngine.UI.Image>().sprite = null;
                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARDSECOND").FindChild("Image").GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 0);
            }

            //Guild and season and friendship

            int GuildExp = 0;
            int SeasonExp = 0;

            //Completed he dungeon
            if (CompletedDungeon)
            {
                // A cleared dungeon gives 10 * Diff guild points and 5 * Diff season points, for
                // example 30 and 15 at Diff 3; both are sent even when zero.
                GuildExp = 10 * int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString());
                SeasonExp = 5 * int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString());
            }

            CharacterData.Data.SendMessage("AddGuildExp", GuildExp);
            CharacterData.Data.GetComponent<SocketManagerV2>().UpdateStatPlayer("user_seasonpts", SeasonExp.ToString());

            if (SeasonExp == 0)
            {
                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("POINTS").FindChild("POINTS").FindChild("SEASON REWARD").GetComponent<UnityEngine.UI.Text>().text = "-";
            }
            else
            {
                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("POINTS").FindChild("POINTS").FindChild("SEASON REWARD").GetComponent<UnityEngine.UI.Text>().text = "+" + SeasonExp.ToString();
            }

            // Guild cell: "-" without a guild, "0" in a guild with no points, and otherwise "+"
            // followed by the value.
            if (CharacterData.Data.chara.GuildName != string.Empty)
            {
                if (GuildExp == 0)
                {
                    FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("POINTS").FindChild("POINTS").FindChild("GUILD REWARD").GetComponent<UnityEngine.UI.Text>().text = "0";
                }
                else
                {
                    FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("POINTS").FindChild("POINTS").FindChild("GUILD REWARD").GetComponent<UnityEngine.UI.Text>().text = "+" + GuildExp.ToString();
                }
            }
            else
            {
                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("POINTS").FindChild("POINTS").FindChild("GUILD REWARD").GetComponent<UnityEngine.UI.Text>().text = "-";
            }
            FinalUIDungeon.SetActive(true);
        }

        //Track the dungeons completed in a row
        if (CompletedDungeon && newName == CharacterData.Data.chara.Player_NickName)
        {
            // The in-a-row stat moves only on this client's own message: up by one after a clear,
            // and reset otherwise.
            GameStats.AllTheStats.IncreaseStat("DungeonsFinInRow", 1);
        }
        else if (newName == CharacterData.Data.chara.Player_NickName)
        {
            GameStats.AllTheStats.ResetStat("DungeonsFinInRow");
        }

        if (PhotonNetwork.room.maxPlayers == 1 && PhotonNetwork.room.customProperties["GameType"].ToString() != "5")
        {
            return;
        }
        //Check if the score is added or not, and check if we have the required amount of scores to end the game
        if (!PlayerFinalScoresNames.Contains(newName))
        {
            PlayerFinalScores.Add(newscore);
            PlayerFinalScoresNames.Add(newName);

            if (PlayerFinalScoresNames.Count >= PhotonNetwork.room.playerCount)
            {
                //Sort them by score
                int LoopNumber = 0;
                // Bubble sort, highest first, moving each name with its score. LoopNumber counts
                // swaps, and the pass repeats until one makes none. Example: 50, 80, 70 becomes
                // 80, 50, 70 and then 80, 70, 50, and a second pass confirms the order.
                do
                {
                    LoopNumber = 0;
                    for (int i = 0; i < PlayerFinalScores.Count - 1; i++)
                    {
                        if (PlayerFinalScores[i] < PlayerFinalScores[i + 1])
                        {
                            float tScore = PlayerFinalScores[i];
                            string tName = PlayerFinalScoresNames[i];

                            PlayerFinalScores[i] = PlayerFinalScores[i + 1];
                            PlayerFinalScoresNames[i] = PlayerFinalScoresNames[i + 1];

                            PlayerFinalScores[i + 1] = tScore;
                            PlayerFinalScoresNames[i + 1] = tName;

                            LoopNumber += 1;
                        }
                    }
                }
                while (LoopNumber != 0);

                // i is the rank, with 0 as first, and it picks the "PLAYER (i+1)" row.
                for (int i = 0; i < PlayerFinalScores.Count; i++)
                {
                    //Challenge mode, switch mode and coop endless mode
                    if (PhotonNetwork.room.customProperties["GameType"].ToString() == "1" || PhotonNetwork.room.customProperties["GameType"].ToString() == "3" || PhotonNetwork.room.customProperties["GameType"].ToString() == "4")
                    {
                        FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("NAMES").FindChild("PLAYER (" + (i+1).ToString() + ")").GetComponent<UnityEngine.UI.Text>().text = PlayerFinalScoresNames[i];
                        FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("NAMES").FindChild("PLAYER (" + (i + 1).ToString() + ")").GetComponent<UnityEngine.UI.Text>().color = Color.white;
                        if (PlayerFinalScoresNames[i] == CharacterData.Data.chara.Player_NickName)
                        {
                            //Rewards guild points and season points
                            int GuildExp = 0;
                            int SeasonExp = 0;

                            // Rank reward: (4 - rank) * 10 * Diff plus 10 * playerCount - 1 for
                            // guild points, and the same with 5 for season points. Example: first
                            // of 4 players at Diff 2 gives 80 + 39 = 119 guild and 40 + 19 = 59
                            // season. Both drop to 0 further down unless the dungeon was
                            // completed.
                            GuildExp = (4 - i) * 10 * int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) + (10 * PhotonNetwork.room.playerCount - 1);
                            SeasonExp = (4 - i) * 5 * int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) + (5 * PhotonNetwork.room.playerCount - 1);
                            //Lose rewards 1/2
                            if (CompletedDungeon)
                            {
                                // Badges look only at team 0. myRow is the local player's slot
                                // found by nickname; the best-of searches start from slot 0, so
                                // only a strictly higher value moves a pick.
                                int myRow = _TeamPlayerNames[0].IndexOf(CharacterData.Data.chara.Player_NickName);
                                int BestMedic = 0;
                                int BestDamager = 0;
                                int BestTank = 0;
                                int BestKiller = 0;
                                int BestMedicValue = 0;
                                int BestDamagerValue = 0;
                                int BestTankValue = 0;
                                int BestKillerValue = 0;
                                //Transferred the code here since the data syncr earlier on EndGame was not done on last clients coming in during the last level
                                for (int b = 0; b < _TeamPlayerNames[0].Count; b++)
                                {
                                    // Best tank is the slot with the most health lost, best
                                    // damager the most damage, best medic the highest plain plus
                                    // energy healing, and best killer the most kills.
                                    if (_TeamHealthLostByPlayer[0][b] > _TeamHealthLostByPlayer[0][BestTank])
                                    {
                                        BestTank = b;
                                        BestTankValue = _TeamHealthLostByPlayer[0][b];
                                    }

                                    if (_TeamDamagesByPlayer[0][b] > _TeamDamagesByPlayer[0][BestDamager])
                                    {
                                        BestDamager = b;
                                        BestDamagerValue = _TeamDamagesByPlayer[0][b];
                                    }

                                    if (_TeamHealByPlayer[0][b] + _TeamEnergyHealByPlayer[0][b] > _TeamHealByPlayer[0][BestMedic] + _TeamEnergyHealByPlayer[0][BestMedic])
                                    {
                                        BestMedic = b;
                                        BestMedicValue = _TeamHealByPlayer[0][b] + _TeamEnergyHealByPlayer[0][b];
                                    }

                                    if (_TeamPlayerKills[0][b] > _TeamPlayerKills[0][BestKiller])
                                    {
                                        BestKiller = b;
                                        BestKillerValue = _TeamPlayerKills[0][b];
                                    }
                                }

                                //Sort the rewards
                                if (BestTank == myRow || _TeamHealthLostByPlayer[0][myRow] == BestTankValue)
                                {
                                    // A badge also goes to a player tied with the best value. The
                                    // tank tie check has no non-zero test, while damage, healing
                                    // and kills need a best value above zero for a tie to count.
                                    FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("Badges").FindChild("Badges 2").gameObject.SetActive(true);
                                    GameStats.AllTheStats.IncreaseStat("BadgeDefender",1);
                                }

                                if (BestDamager == myRow || (_TeamDamagesByPlayer[0][myRow] == BestDamagerValue && BestDamagerValue != 0))
                                {
                                    FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("Badges").FindChild("Badges 3").gameObject.SetActive(true);
                                    GameStats.AllTheStats.IncreaseStat("BadgeDestroyer",1);
                                }

                                if (BestMedic == myRow || (_TeamHealByPlayer[0][myRow] + _TeamEnergyHealByPlayer[0][myRow] == BestMedicValue && BestMedicValue != 0))
                                {
                                    FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("Badges").FindChild("Badges 5").gameObject.SetActive(true);
                                    GameStats.AllTheStats.IncreaseStat("BadgeSuppporter",1);
                                }

                                if (BestKiller == myRow || (_TeamPlayerKills[0][myRow] == BestKillerValue && BestKillerValue != 0))
                                {
                                    FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("Badges").FindChild("Badges 4").gameObject.SetActive(true);
                                    GameStats.AllTheStats.IncreaseStat("BadgeKiller",1);
                                }

                                //No deaths ribbon
                                if (_TeamPlayerDeaths[0][myRow] == 0)
                                {
                                    // Badges 6 needs zero deaths and Badges 7 needs zero health
                                    // lost; Badges 1 goes to rank 0.
                                    FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("Badges").FindChild("Badges 6").gameObject.SetActive(true);
                                    GameStats.AllTheStats.IncreaseStat("Immortals",1);
                                }

                                if (i == 0)//first place
                                {
                                    FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("Badges").FindChild("Badges 1").gameObject.SetActive(true);
                                    GameStats.AllTheStats.IncreaseStat("BadgePlayerOverall",1);
                                }

                                //Untouchable
                                if (_TeamHealthLostByPlayer[0][myRow] == 0)
                                {
                                    FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("Badges").FindChild("Badges 7").gameObject.SetActive(true);
                                    GameStats.AllTheStats.IncreaseStat("Untouchable",1);
                                }

                                if (PhotonNetwork.room.customProperties["GameType"].ToString() == "4" )
                                {
                                    // Only the master client of a GameType "4" room reports to the
                                    // server. It sends an "end coop" array of character name, room
                                    // owner, the completion value 2, area and guild name, then an
                                    // "end guild game" array of area, master guild name, a status
                                    // string and the time value.
                                    if (PhotonNetwork.isMasterClient)
                                    {
                                        JSONObject Newjsonary = new JSONObject(JSONObject.Type.ARRAY);
                                        //choara
                                        Newjsonary.Add(CharacterData.Data.chara.Player_Name);
                                        //owner
                                        Newjsonary.Add(PhotonNetwork.room.customProperties["Owner"].ToString());
                                        //Level completion
                                        Newjsonary.Add(2);
                                        //Area id
                                        Newjsonary.Add(PhotonNetwork.room.customProperties["Area"].ToString());
                                        //Guild name
                                        Newjsonary.Add(CharacterData.Data.chara.GuildName);
                                        //Send to server
                                        SocketManagerV2.ZENRELORSockets.socket.Emit("end coop", Newjsonary);

                                        Newjsonary = new JSONObject(JSONObject.Type.ARRAY);
                                        Newjsonary.Add(PhotonNetwork.room.customProperties["Area"].ToString());
                                        Newjsonary.Add(PhotonNetwork.room.customProperties["MasterGuildName"].ToString());

                                        //Time completed

                                        int TotalTime = DungeonStats.DunStats.gameObject.GetComponent<Countdown>().minutes * 60 + DungeonStats.DunStats.gameObject.GetComponent<Countdown>().seconds;
                                        // Result is the maximum time minus the countdown's current
                                        // time, in seconds. Example: a 10:00 limit (600) with the
                                        // countdown at 7:30 (450) gives 150 and status "2"; a
                                        // negative result sends status "0".
                                        int MaxTotalTime = DungeonStats.DunStats.gameObject.GetComponent<Countdown>().maxMin * 60 + DungeonStats.DunStats.gameObject.GetComponent<Countdown>().maxSec;
                                        int Result = MaxTotalTime - TotalTime;
                                        if (Result < 0)
                                        {
                                            Newjsonary.Add("0");
                                        }
                                        else
                                        {
                                            Newjsonary.Add("2");
                                        }

                                        //Send time
                                        Newjsonary.Add(Result.ToString());

                                        //Send to server
                                        SocketManagerV2.ZENRELORSockets.socket.Emit("end guild game", Newjsonary);
                                    }
                                }

                                //First place in row
                                if (i == 0)
                                {
                                    // Reaching exactly five first places in a row unlocks
                                    // "Champion"; any lower rank resets the counter.
                                    CharacterData.Data.chara.Coop_First_Place_In_Row += 1;

                                    //Achievement
                                    if (CharacterData.Data.chara.Coop_First_Place_In_Row == 5)
                                    {
                                        AchievementList.Achievements.UnlockAchievement("Champion");
                                    }
                                }
                                else
                                {
                                    CharacterData.Data.chara.Coop_First_Place_In_Row = 0;
                                }

                            }

                            //Lose rewards 2/2
                            if (!CompletedDungeon)
                            {
                                // Dungeon not completed: the master of a GameType "4" room reports
                                // "0" for completion, time status and time, and the rank reward is
                                // cancelled.
                                if (PhotonNetwork.room.customProperties["GameType"].ToString() == "4" && PhotonNetwork.isMasterClient)
                                {
                                    JSONObject Newjsonary = new JSONObject(JSONObject.Type.ARRAY);
                                    //choara
                                    Newjsonary.Add(CharacterData.Data.chara.Player_Name);
                                    //owner
                                    Newjsonary.Add(PhotonNetwork.room.customProperties["Owner"].ToString());
                                    //Level completion
                                    Newjsonary.Add("0");
                                    //Area id
                                    Newjsonary.Add(PhotonNetwork.room.customProperties["Area"].ToString());
                                    //Guild name
                                    Newjsonary.Add(CharacterData.Data.chara.GuildName);
                                    //Send to server
                                    SocketManagerV2.ZENRELORSockets.socket.Emit("end coop", Newjsonary);

                                    Newjsonary = new JSONObject(JSONObject.Type.ARRAY);
                                    Newjsonary.Add(PhotonNetwork.room.customProperties["Area"].ToString());
                                    Newjsonary.Add(PhotonNetwork.room.customProperties["MasterGuildName"].ToString());

                                    //Time completed
                                    Newjsonary.Add("0");

                                    //Send time
                                    Newjsonary.Add("0");

                                    //Send to server
                                    SocketManagerV2.ZENRELORSockets.socket.Emit("end guild game", Newjsonary);
                                }

                                GuildExp = 0;
                                SeasonExp = 0;
                            }

                            //Add therewards to the chara
                            CharacterData.Data.SendMessage("AddGuildExp", GuildExp);
                            // Points are sent whether or not they are zero; guild points travel by
                            // message to the CharacterData object.
                            CharacterData.Data.GetComponent<SocketManagerV2>().UpdateStatPlayer("user_seasonpts", SeasonExp.ToString());

                            //Final result pos
                            FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("NAMES").FindChild("PLAYER (" + (i + 1).ToString() + ")").GetComponent<UnityEngine.UI.Text>().color = Color.yellow;

                            if (SeasonExp == 0)
                            {
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("POINTS").FindChild("POINTS").FindChild("SEASON REWARD").GetComponent<UnityEngine.UI.Text>().text = "-";
                            }
                            else
                            {
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("POINTS").FindChild("POINTS").FindChild("SEASON REWARD").GetComponent<UnityEngine.UI.Text>().text = "+" + SeasonExp.ToString();
                            }

                            if (CharacterData.Data.chara.GuildName != string.Empty)
                            {
                                if (GuildExp == 0)
                                {
                                    FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("POINTS").FindChild("POINTS").FindChild("GUILD REWARD").GetComponent<UnityEngine.UI.Text>().text = "0";
                                }
                                else
                                {
                                    FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("POINTS").FindChild("POINTS").FindChild("GUILD REWARD").GetComponent<UnityEngine.UI.Text>().text = "+" + GuildExp.ToString();
                                }
                            }
                            else
                            {
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("POINTS").FindChild("POINTS").FindChild("GUILD REWARD").GetComponent<UnityEngine.UI.Text>().text = "-";
                            }

                            // Ranks 0 to 3 map to the texts 1st to 4th.
                            string PositionText = "1st";
                			
                            if (i == 1)
                            {
                                PositionText = "2nd";
                            }
                            else if (i == 2)
                            {
                                PositionText = "3rd";
                            }
                            else if (i == 3)
                            {
                                PositionText = "4th";
                            }

                            FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("POSITION").FindChild("POSITION").GetComponent<UnityEngine.UI.Text>().text = PositionText;
                            // TOTALXP shows the ranked score, while HEALXP, MISSIONXP and DEATHXP
                            // show this client's own values from FinalResultsNet.
                            FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("XP").FindChild("POINTS").FindChild("TOTALXP").GetComponent<UnityEngine.UI.Text>().text = PlayerFinalScores[i].ToString();
                            FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("XP").FindChild("POINTS").FindChild("HEALXP").GetComponent<UnityEngine.UI.Text>().text = SecExps.ToString();
                            FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("XP").FindChild("POINTS").FindChild("MISSIONXP").GetComponent<UnityEngine.UI.Text>().text = MainExps.ToString();
                            if (DeathPenalty == 0)
                            {
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("XP").FindChild("POINTS").FindChild("DEATHXP").GetComponent<UnityEngine.UI.Text>().text = DeathPenalty.ToString();
                            }
                            else
                            {
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("XP").FindChild("POINTS").FindChild("DEATHXP").GetComponent<UnityEngine.UI.Text>().text = "-" + DeathPenalty.ToString();
                            }

                            //Missions completion
                            if (EventsController.Events.CompletedExitEventRequirements())
                            {
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("STATUS 1 MISSION").GetComponent<UnityEngine.UI.Text>().text = "COMPLETED";
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("STATUS 1 MISSION").GetComponent<UnityEngine.UI.Text>().color = Color.green;

                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARD").FindChild("Image").GetComponent<UnityEngine.UI.Image>().sprite = CharacterData.Data.RetIcon(SocketManagerV2.ZENRELORSockets.FinalReward);
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARD").FindChild("Image").GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 1);
                            }
                            else
                            {
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("STATUS 1 MISSION").GetComponent<UnityEngine.UI.Text>().text = "FAILED";
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("STATUS 1 MISSION").GetComponent<UnityEngine.UI.Text>().color = Color.red;

                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARD").FindChild("Image").GetComponent<UnityEngine.UI.Image>().sprite = null;
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARD").FindChild("Image").GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 0);
                            }

                            if (EventsController.Events.CompletedSecondEvent())
                            {
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("STATUS 2 MISSION").GetComponent<UnityEngine.UI.Text>().text = "COMPLETED";
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("STATUS 2 MISSION").GetComponent<UnityEngine.UI.Text>().color = Color.green;

                                // Same 19-in-100 loot roll as in the dungeon branch; here the
                                // reward image is made visible only when the material reward is
                                // given.
                                string MissionCrystalsId = EventsController.Events.RetSecondaryEvent();
                                int SideMission = new System.Random().Next(0, 100);
                                if (SideMission > 80)
                                {
                                    LootV2.TheLootSystem.SendMessage("ChallengeMissionReward");
                                }
                                else
                                {
                                    FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARDSECOND").FindChild("Image").GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 1);
                                    FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARDSECOND").FindChild("Image").GetComponent<UnityEngine.UI.Image>().sprite = CharacterData.Data.MaterialIcons[int.Parse(MissionCrystalsId)];

                                    int TheResult = new System.Random().Next(2, 21);
                                    FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARDSECOND").FindChild("Ammount").GetComponent<UnityEngine.UI.Text>().text = "x" + TheResult.ToString();

                                    Sockets.UpdateStatPlayer(CharacterData.Data.MaterialNames[int.Parse(MissionCrystalsId)], TheResult.ToString());
                                }


                            }
                            else
                            {
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("STATUS 2 MISSION").GetComponent<UnityEngine.UI.Text>().text = "FAILED";
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("STATUS 2 MISSION").GetComponent<UnityEngine.UI.Text>().color = Color.red;

                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARDSECOND").FindChild("Image").GetComponent<UnityEngine.UI.Image>().sprite = null;
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARDSECOND").FindChild("Image").GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 0);
                            }
                        }

                        FinalUIDungeon.SetActive(true);
                    }

                    //PVP
                    if (PhotonNetwork.room.customProperties["GameType"].ToString() == "2")
                    {
                        // PVP rank reward: (8 - rank) * 10 * Diff guild points and half of that as
                        // season points, so rank 0 at Diff 3 gives 240 and 120. A loss halves both
                        // with integer division (120 and 60) and resets the PVP streak; a win adds
                        // to the streak, and the fifth win in a row unlocks "Gladiator".
                        if (PlayerFinalScoresNames[i] == CharacterData.Data.chara.Player_NickName)
                        {
                            //Rewards guild points and season points
                            int GuildExp = 0;
                            int SeasonExp = 0;

                            GuildExp = (8 - i) * 10 * int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString());
                            SeasonExp = (8 - i) * 5 * int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString());

                            //Loser reward
                            if (FinalWinningTeam != PlayerPrefs.GetInt("PlayerTeam") - 1)
                            {
                                CharacterData.Data.chara.Pvp_First_Place_In_Row = 0;
                                GuildExp /= 2;
                                SeasonExp /= 2;
                            }
                            else
                            {
                                CharacterData.Data.chara.Pvp_First_Place_In_Row += 1;

                                //Achievement
                                if (CharacterData.Data.chara.Pvp_First_Place_In_Row == 5)
                                {
                                    AchievementList.Achievements.UnlockAchievement("Gladiator");
                                }
                            }

                            //Add the reward
                            CharacterData.Data.SendMessage("AddGuildExp", GuildExp);
                            CharacterData.Data.GetComponent<SocketManagerV2>().UpdateStatPlayer("user_seasonpts", SeasonExp.ToString());

                            // Only the XP rows of the PVP panel are filled; no names or positions
                            // are written for PVP.
                            FinalUIPvp.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("XP").FindChild("POINTS").FindChild("TOTALXP").GetComponent<UnityEngine.UI.Text>().text = PlayerFinalScores[i].ToString();
                            FinalUIPvp.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("XP").FindChild("POINTS").FindChild("HEALXP").GetComponent<UnityEngine.UI.Text>().text = SecExps.ToString();
                            FinalUIPvp.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("XP").FindChild("POINTS").FindChild("MISSIONXP").GetComponent<UnityEngine.UI.Text>().text = MainExps.ToString();
                        }
                    }

                    //Endless ui
                    if (PhotonNetwork.room.customProperties["GameType"].ToString() == "5")
                    {
                        // Endless rows follow the same rank order as the other modes.
                        FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("NAMES").FindChild("PLAYER (" + (i + 1).ToString() + ")").GetComponent<UnityEngine.UI.Text>().text = PlayerFinalScoresNames[i];
                        FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("NAMES").FindChild("PLAYER (" + (i + 1).ToString() + ")").GetComponent<UnityEngine.UI.Text>().color = Color.white;
                        if (PlayerFinalScoresNames[i] == CharacterData.Data.chara.Player_NickName)
                        {
                            //Rewards guild points and season points
                            float GuildExp = 0;
                            float SeasonExp = 0;

                            // Same rank formula as the cooperative modes but held in floats, so
                            // the halving below keeps the fraction until it is rounded.
                            GuildExp = (4 - i) * 10 * int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) + (10 * PhotonNetwork.room.playerCount - 1);
                            SeasonExp = (4 - i) * 5 * int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) + (5 * PhotonNetwork.room.playerCount - 1);
                            //Lose rewards 1/2
                            if (CompletedDungeon && PhotonNetwork.room.maxPlayers > 1)
                            {
                                // In endless rooms, badges and the first-place streak need both a
                                // completed dungeon and a multi-player room.
                                int myRow = _TeamPlayerNames[0].IndexOf(CharacterData.Data.chara.Player_NickName);
                                int BestMedic = 0;
                                int BestDamager = 0;
                                int BestTank = 0;
                                int BestKiller = 0;
                                int BestMedicValue = 0;
                                int BestDamagerValue = 0;
                                int BestTankValue = 0;
                                int BestKillerValue = 0;
                                //Transferred the code here since the data syncr earlier on EndGame was not done on last clients coming in during the last level
                                for (int b = 0; b < _TeamPlayerNames[0].Count; b++)
                                {
                                    if (_TeamHealthLostByPlayer[0][b] > _TeamHealthLostByPlayer[0][BestTank])
                                    {
                                        BestTank = b;
                                        BestTankValue = _TeamHealthLostByPlayer[0][b];
                                    }

                                    if (_TeamDamagesByPlayer[0][b] > _TeamDamagesByPlayer[0][BestDamager])
                                    {
                                        BestDamager = b;
                                        BestDamagerValue = _TeamDamagesByPlayer[0][b];
                                    }

                                    if (_TeamHealByPlayer[0][b] + _TeamEnergyHealByPlayer[0][b] > _TeamHealByPlayer[0][BestMedic] + _TeamEnergyHealByPlayer[0][BestMedic])
                                    {
                                        BestMedic = b;
                                        BestMedicValue = _TeamHealByPlayer[0][b] + _TeamEnergyHealByPlayer[0][b];
                                    }

                                    if (_TeamPlayerKills[0][b] > _TeamPlayerKills[0][BestKiller])
                                    {
                                        BestKiller = b;
                                        BestKillerValue = _TeamPlayerKills[0][b];
                                    }
                                }

                                //Sort the rewards
                                if (BestTank == myRow || _TeamHealthLostByPlayer[0][myRow] == BestTankValue)
                                {
                                    FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("Badges").FindChild("Badges 2").gameObject.SetActive(true);
                                    GameStats.AllTheStats.IncreaseStat("BadgeDefender", 1);
                                }

                                if (BestDamager == myRow || (_TeamDamagesByPlayer[0][myRow] == BestDamagerValue && BestDamagerValue != 0))
                                {
                                    FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("Badges").FindChild("Badges 3").gameObject.SetActive(true);
                                    GameStats.AllTheStats.IncreaseStat("BadgeDestroyer", 1);
                                }

                                if (BestMedic == myRow || (_TeamHealByPlayer[0][myRow] + _TeamEnergyHealByPlayer[0][myRow] == BestMedicValue && BestMedicValue != 0))
                                {
                                    FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("Badges").FindChild("Badges 5").gameObject.SetActive(true);
                                    GameStats.AllTheStats.IncreaseStat("BadgeSuppporter", 1);
                                }

                                if (BestKiller == myRow || (_TeamPlayerKills[0][myRow] == BestKillerValue && BestKillerValue != 0))
                                {
                                    FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("Badges").FindChild("Badges 4").gameObject.SetActive(true);
                                    GameStats.AllTheStats.IncreaseStat("BadgeKiller", 1);
                                }

                                //No deaths ribbon
                                if (_TeamPlayerDeaths[0][myRow] == 0)
                                {
                                    FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("Badges").FindChild("Badges 6").gameObject.SetActive(true);
                                    GameStats.AllTheStats.IncreaseStat("Immortals", 1);
                                }

                                if (i == 0)//first place
                                {
                                    FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("Badges").FindChild("Badges 1").gameObject.SetActive(true);
                                    GameStats.AllTheStats.IncreaseStat("BadgePlayerOverall", 1);
                                }

                                //Untouchable
                                if (_TeamHealthLostByPlayer[0][myRow] == 0)
                                {
                                    FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("Badges").FindChild("Badges 7").gameObject.SetActive(true);
                                    GameStats.AllTheStats.IncreaseStat("Untouchable", 1);
                                }

                                //First place in row
                                if (i == 0)
                                {
                                    CharacterData.Data.chara.Coop_First_Place_In_Row += 1;

                                    //Achievement
                                    if (CharacterData.Data.chara.Coop_First_Place_In_Row == 5)
                                    {
                                        AchievementList.Achievements.UnlockAchievement("Champion");
                                    }
                                }
                                else
                                {
                                    CharacterData.Data.chara.Coop_First_Place_In_Row = 0;
                                }
                            }

                            // Halved, rounded and raised to at least 1: 119 becomes round(59.5) =
                            // 60, and 1 becomes round(0.5) = 0, which is raised back to 1.
                            GuildExp = Mathf.Round(GuildExp / 2);//Converting this to a float then dividing it by two before rounding gives us more accurate rewards
                            if (GuildExp < 1)
                            {
                                GuildExp = 1;
                            }
                            SeasonExp = Mathf.Round(SeasonExp / 2);//Converting this to a float then dividing it by two before rounding gives us more accurate rewards
                            if (SeasonExp < 1)
                            {
                                SeasonExp = 1;
                            }

                            // Each value is appended, then the earlier entries (all but the one
                            // just added) are summed onto it, so the shown value is a running
                            // total: entries of 60, 40 and 30 show 60, 100 and 130.
                            GuildExpsEndless.Add(GuildExp);
                            SeasonExpsEndless.Add(SeasonExp);

                            //Amount to award
                            for (int j = 0; j < GuildExpsEndless.Count - 1; j++)
                            {
                                GuildExp += GuildExpsEndless[j];
                            }
                            for (int j = 0; j < SeasonExpsEndless.Count - 1; j++)
                            {
                                SeasonExp += SeasonExpsEndless[j];
                            }

                            //Final result pos
                            FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("NAMES").FindChild("PLAYER (" + (i + 1).ToString() + ")").GetComponent<UnityEngine.UI.Text>().color = Color.yellow;

                            if (SeasonExp == 0)
                            {
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("POINTS").FindChild("POINTS").FindChild("SEASON REWARD").GetComponent<UnityEngine.UI.Text>().text = "-";
                            }
                            else
                            {
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("POINTS").FindChild("POINTS").FindChild("SEASON REWARD").GetComponent<UnityEngine.UI.Text>().text = "+" + SeasonExp.ToString();
                            }

                            if (CharacterData.Data.chara.GuildName != string.Empty)
                            {
                                if (GuildExp == 0)
                                {
                                    FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("POINTS").FindChild("POINTS").FindChild("GUILD REWARD").GetComponent<UnityEngine.UI.Text>().text = "0";
                                }
                                else
                                {
                                    FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("POINTS").FindChild("POINTS").FindChild("GUILD REWARD").GetComponent<UnityEngine.UI.Text>().text = "+" + GuildExp.ToString();
                                }
                            }
                            else
                            {
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("POINTS").FindChild("POINTS").FindChild("GUILD REWARD").GetComponent<UnityEngine.UI.Text>().text = "-";
                            }

                            // In a one-player room no position text is shown.
                            string PositionText = "1st";
                            if (PhotonNetwork.room.maxPlayers > 1)
                            {
                                if (i == 1)
                                {
                                    PositionText = "2nd";
                                }
                                else if (i == 2)
                                {
                                    PositionText = "3rd";
                                }
                                else if (i == 3)
                                {
                                    PositionText = "4th";
                                }
                            }
                            else
                            {
                                PositionText = string.Empty;
                            }

                            FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("POSITION").FindChild("POSITION").GetComponent<UnityEngine.UI.Text>().text = PositionText;
                            FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("XP").FindChild("POINTS").FindChild("TOTALXP").GetComponent<UnityEngine.UI.Text>().text = PlayerFinalScores[i].ToString();
                            FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("XP").FindChild("POINTS").FindChild("HEALXP").GetComponent<UnityEngine.UI.Text>().text = SecExps.ToString();
                            FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("XP").FindChild("POINTS").FindChild("MISSIONXP").GetComponent<UnityEngine.UI.Text>().text = MainExps.ToString();
                            if (DeathPenalty == 0)
                            {
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("XP").FindChild("POINTS").FindChild("DEATHXP").GetComponent<UnityEngine.UI.Text>().text = DeathPenalty.ToString();
                            }
                            else
                            {
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("XP").FindChild("POINTS").FindChild("DEATHXP").GetComponent<UnityEngine.UI.Text>().text = "-" + DeathPenalty.ToString();
                            }

                            //Missions completion
                            if (EventsController.Events.CompletedExitEventRequirements())
                            {
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("STATUS 1 MISSION").GetComponent<UnityEngine.UI.Text>().text = "COMPLETED";
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("STATUS 1 MISSION").GetComponent<UnityEngine.UI.Text>().color = Color.green;

                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARD").FindChild("Image").GetComponent<UnityEngine.UI.Image>().sprite = CharacterData.Data.RetIcon(SocketManagerV2.ZENRELORSockets.FinalReward);
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARD").FindChild("Image").GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 1);
                            }
                            else
                            {
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("STATUS 1 MISSION").GetComponent<UnityEngine.UI.Text>().text = "FAILED";
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("STATUS 1 MISSION").GetComponent<UnityEngine.UI.Text>().color = Color.red;

                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARD").FindChild("Image").GetComponent<UnityEngine.UI.Image>().sprite = null;
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARD").FindChild("Image").GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 0);
                            }

                            if (EventsController.Events.CompletedSecondEvent())
                            {
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("STATUS 2 MISSION").GetComponent<UnityEngine.UI.Text>().text = "COMPLETED";
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("STATUS 2 MISSION").GetComponent<UnityEngine.UI.Text>().color = Color.green;

                                string MissionCrystalsId = EventsController.Events.RetSecondaryEvent();
                                int SideMission = new System.Random().Next(0, 100);
                                if (SideMission > 80)
                                {
                                    LootV2.TheLootSystem.SendMessage("ChallengeMissionReward");
                                }
                                else
                                {
                                    FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARDSECOND").FindChild("Image").GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 1);
                                    FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARDSECOND").FindChild("Image").GetComponent<UnityEngine.UI.Image>().sprite = CharacterData.Data.MaterialIcons[int.Parse(MissionCrystalsId)];

                                    int TheResult = new System.Random().Next(2, 21);
                                    FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARDSECOND").FindChild("Ammount").GetComponent<UnityEngine.UI.Text>().text = "x" + TheResult.ToString();

                                    Sockets.UpdateStatPlayer(CharacterData.Data.MaterialNames[int.Parse(MissionCrystalsId)], TheResult.ToString());

                                    //The rewards
                                    SecRewardsEndless.Add(CharacterData.Data.MaterialIcons[int.Parse(MissionCrystalsId)]);
                                    // Material rewards are collected per result; the loot-roll
                                    // branch adds nothing to these lists.
                                    SecRewardsValueEndless.Add(TheResult.ToString());
                                }


                            }
                            else
                            {
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("STATUS 2 MISSION").GetComponent<UnityEngine.UI.Text>().text = "FAILED";
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("STATUS 2 MISSION").GetComponent<UnityEngine.UI.Text>().color = Color.red;

                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARDSECOND").FindChild("Image").GetComponent<UnityEngine.UI.Image>().sprite = null;
                                FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARDSECOND").FindChild("Image").GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 0);
                            }

                            //Hide stuff
                            FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("STATUS 1 MISSION").gameObject.SetActive(false);
                            // Endless results hide the mission rows, headers and start-window
                            // missions, and the start window's title becomes "END SURVIVAL".
                            FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARD").gameObject.SetActive(false);
                            FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("STATUS 2 MISSION").gameObject.SetActive(false);
                            FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARDSECOND").gameObject.SetActive(false);
                            FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("HEeader (1)").gameObject.SetActive(false);
                            FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("HEeader (2)").gameObject.SetActive(false);
                            FinalUIDungeon.transform.FindChild("MissionsStartWindow (1)").FindChild("Missions").gameObject.SetActive(false);
                            FinalUIDungeon.transform.FindChild("MissionsStartWindow (1)").FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = "END SURVIVAL";

                            //Add the values to lists
                            MainExpsEndless.Add(MainExps);
                            // The experience lists grow by one here, and Update reads
                            // MainExpsEndless.Count to number the counter.
                            SecExpsEndless.Add(SecExps);
                            DeathExpsEndless.Add(DeathPenalty);
                        }

                    }
                }
            }
        }
    }


    //Crystals
    void AddCrystalToPlayer(string MaterialName)
    {
        // Reached by name through RPCManager when the master hands out a leftover crystal. An
        // empty name means a pure crystal; otherwise the name picks the entry in Crystals through
        // MaterialNames. Either way the character is credited one crystal.
        if (MaterialName == string.Empty)
        {
            PureCrystals++;
            CharacterData.Data.CrystalsAdd(1, string.Empty);
        }
        else
        {
            Crystals[CharacterData.Data.MaterialNames.IndexOf(MaterialName)]++;
            CharacterData.Data.CrystalsAdd(1, MaterialName);
        }
    }

    /// <summary>
    /// Overwrites a group total instead of adding to it, with an empty name for pure crystals; the
    /// name must appear in MaterialNames to select a material entry.
    /// </summary>
    void CrystalsToClient(int value, string MaterialName)
    {
        if (MaterialName == string.Empty)
        {
            CrystalsAdded = value;
        }
        else
        {
            MaterialCrystalAdded[CharacterData.Data.MaterialNames.IndexOf(MaterialName)] = value;
        }
    }

    /// <summary>
    /// Adds found crystals to the group totals that FinalResultsNet splits at match end; every pure
    /// find calls UnlockAchievement("FoundPure").
    /// </summary>
    public void AddCrystals(int value, string MaterialName)
    {
        if (MaterialName == string.Empty)
        {
            AchievementList.Achievements.UnlockAchievement("FoundPure");
            CrystalsAdded += value;
        }
        else
        {
            MaterialCrystalAdded[CharacterData.Data.MaterialNames.IndexOf(MaterialName)] += value;
        }
    }

    /// <summary>
    /// Ids holds three strings: team index, 0-based slot index (unlike the 1-based PlayerId) and
    /// player name. The stored level is always the local character's level. Example: "1", "0" and a
    /// name fill team 1, slot 0, which is drawn in row User5.
    /// </summary>
    void AddTeamPlayer(List<string> Ids)
    {
        _TeamPlayerNames[int.Parse(Ids[0])][int.Parse(Ids[1])] = Ids[2];

        //Lvl show
        int a = int.Parse(CharacterData.Data.chara.Player_Level);
        _TeamPlayerLvl[int.Parse(Ids[0])][int.Parse(Ids[1])] =a;
        photonView.RPC("AddTeamPlayerNet", PhotonTargets.Others, int.Parse(Ids[0]), int.Parse(Ids[1]) , Ids[2],a);
    }

    /// <summary>
    /// Writes the name and level exactly as sent, with no bounds or duplicate checks; later *Net
    /// updates find this slot by that name.
    /// </summary>
    [PunRPC]
    void AddTeamPlayerNet(int TeamId, int PlayerId, string PlayerName, int lvl)
    {
        _TeamPlayerNames[TeamId][PlayerId] = PlayerName;
        _TeamPlayerLvl[TeamId][PlayerId] = lvl;
    }

    /// <summary>
    /// Forces the scoreboard open and hides every other child of its parent. Its healing column
    /// shows plain healing only, while the other redraws show plain plus energy healing.
    /// </summary>
    void ShowScore()
    {
        EnableScore = true;
        UIScoresEnabled.SetActive(true);

        for (int i = 0; i < UIScoresEnabled.transform.parent.childCount; i++)
        {
            if (UIScoresEnabled.transform.parent.GetChild(i).gameObject != UIScoresEnabled)
            {
                UIScoresEnabled.transform.parent.GetChild(i).gameObject.SetActive(false);
            }
        }

        if (PlayerPrefs.GetInt("PlayerTeam") == 0)
        {
            UiPVP.SetActive(false);
        }
        else
        {
            UiPVP.SetActive(true);
        }
        Users = UIScoresEnabled.transform.FindChild("UserHolder").gameObject;
        for (int i = 0; i < _TeamPointsByPlayer.Count; i++)
        {
            for (int j = 0; j < _TeamPointsByPlayer[i].Count; j++)
            {
                if (_TeamPlayerNames[i][j] != string.Empty)
                {
                    //Activate them
                    Users.transform.FindChild("User" + (i * _TeamPointsByPlayer[i].Count + (j + 1))).gameObject.SetActive(true);

                    //Set name
                    Users.transform.FindChild("User" + (i * _TeamPointsByPlayer[i].Count + (j + 1))).FindChild("name").GetComponent<UnityEngine.UI.Text>().text = "(" + _TeamPlayerLvl[i][j] + ") " + _TeamPlayerNames[i][j];

                    //Set points
                    Users.transform.FindChild("User" + (i * _TeamPointsByPlayer[i].Count + (j + 1))).FindChild("points").GetComponent<UnityEngine.UI.Text>().text = _TeamPointsByPlayer[i][j].ToString();

                    //Set kills
                    Users.transform.FindChild("User" + (i * _TeamPointsByPlayer[i].Count + (j + 1))).FindChild("kills").GetComponent<UnityEngine.UI.Text>().text = _TeamPlayerKills[i][j].ToString();

                    //Set death
                    Users.transform.FindChild("User" + (i * _TeamPointsByPlayer[i].Count + (j + 1))).FindChild("deaths").GetComponent<UnityEngine.UI.Text>().text = _TeamPlayerDeaths[i][j].ToString();

                    //Damage
                    Users.transform.FindChild("User" + (i * _TeamPointsByPlayer[i].Count + (j + 1))).FindChild("damage").GetComponent<UnityEngine.UI.Text>().text = _TeamDamagesByPlayer[i][j].ToString();

                    //Healing
                    Users.transform.FindChild("User" + (i * _TeamPointsByPlayer[i].Count + (j + 1))).FindChild("healthRestored").GetComponent<UnityEngine.UI.Text>().text = _TeamHealByPlayer[i][j].ToString();

                    //Health lost
                    Users.transform.FindChild("User" + (i * _TeamPointsByPlayer[i].Count + (j + 1))).FindChild("healthlost").GetComponent<UnityEngine.UI.Text>().text = _TeamHealthLostByPlayer[i][j].ToString();
                }
                else
                {
                    Users.transform.FindChild("User" + (i * _TeamPointsByPlayer[i].Count + (j + 1))).gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Runs before Start. Without CharacterData.Data it returns before building any list, which
    /// leaves Points unset and the stat lists empty; Update treats that state as having no
    /// scoreboard.
    /// </summary>
    void Awake()
    {
        if (!CharacterData.Data)
        {
            return;
        }

        // One zero per material name, so the indexes of MaterialCrystalAdded match
        // CharacterData.Data.MaterialNames.
        MaterialCrystalAdded = new List<int>();
        for (int i = 0; i < CharacterData.Data.MaterialNames.Count; i++)
        {
            MaterialCrystalAdded.Add(0);
        }

        Points = this;
        //0 Blue, 1 Red
        _TeamPoints.Add(0);
        _TeamPoints.Add(0);

        // Every per-player list gets two teams of four zero slots. The row formula i * Count + j +
        // 1 relies on every team having the same count.
        _TeamPointsByPlayer.Add(new List<int>());
        _TeamPointsByPlayer[0].Add(0);
        _TeamPointsByPlayer[0].Add(0);
        _TeamPointsByPlayer[0].Add(0);
        _TeamPointsByPlayer[0].Add(0);
        _TeamPointsByPlayer.Add(new List<int>());
        _TeamPointsByPlayer[1].Add(0);
        _TeamPointsByPlayer[1].Add(0);
        _TeamPointsByPlayer[1].Add(0);
        _TeamPointsByPlayer[1].Add(0);

        _TeamPlayerLvl.Add(new List<int>());
        _TeamPlayerLvl[0].Add(0);
        _TeamPlayerLvl[0].Add(0);
        _TeamPlayerLvl[0].Add(0);
        _TeamPlayerLvl[0].Add(0);
        _TeamPlayerLvl.Add(new List<int>());
        _TeamPlayerLvl[1].Add(0);
        _TeamPlayerLvl[1].Add(0);
        _TeamPlayerLvl[1].Add(0);
        _TeamPlayerLvl[1].Add(0);

		_TeamDamagesByPlayer.Add(new List<int>());
		_TeamDamagesByPlayer[0].Add(0);
		_TeamDamagesByPlayer[0].Add(0);
		_TeamDamagesByPlayer[0].Add(0);
		_TeamDamagesByPlayer[0].Add(0);
		_TeamDamagesByPlayer.Add(new List<int>());
		_TeamDamagesByPlayer[1].Add(0);
		_TeamDamagesByPlayer[1].Add(0);
		_TeamDamagesByPlayer[1].Add(0);
		_TeamDamagesByPlayer[1].Add(0);

        _TeamHealByPlayer.Add(new List<int>());
        _TeamHealByPlayer[0].Add(0);
        _TeamHealByPlayer[0].Add(0);
        _TeamHealByPlayer[0].Add(0);
        _TeamHealByPlayer[0].Add(0);
        _TeamHealByPlayer.Add(new List<int>());
        _TeamHealByPlayer[1].Add(0);
        _TeamHealByPlayer[1].Add(0);
        _TeamHealByPlayer[1].Add(0);
        _TeamHealByPlayer[1].Add(0);

        _TeamHealthLostByPlayer.Add(new List<int>());
        _TeamHealthLostByPlayer[0].Add(0);
        _TeamHealthLostByPlayer[0].Add(0);
        _TeamHealthLostByPlayer[0].Add(0);
        _TeamHealthLostByPlayer[0].Add(0);
        _TeamHealthLostByPlayer.Add(new List<int>());
        _TeamHealthLostByPlayer[1].Add(0);
        _TeamHealthLostByPlayer[1].Add(0);
        _TeamHealthLostByPlayer[1].Add(0);
        _TeamHealthLostByPlayer[1].Add(0);

        _TeamEnergyHealByPlayer.Add(new List<int>());
        _TeamEnergyHealByPlayer[0].Add(0);
        _TeamEnergyHealByPlayer[0].Add(0);
        _TeamEnergyHealByPlayer[0].Add(0);
        _TeamEnergyHealByPlayer[0].Add(0);
        _TeamEnergyHealByPlayer.Add(new List<int>());
        _TeamEnergyHealByPlayer[1].Add(0);
        _TeamEnergyHealByPlayer[1].Add(0);
        _TeamEnergyHealByPlayer[1].Add(0);
        _TeamEnergyHealByPlayer[1].Add(0);

        _TeamPlayerKills.Add(new List<int>());
        _TeamPlayerKills[0].Add(0);
        _TeamPlayerKills[0].Add(0);
        _TeamPlayerKills[0].Add(0);
        _TeamPlayerKills[0].Add(0);
        _TeamPlayerKills.Add(new List<int>());
        _TeamPlayerKills[1].Add(0);
        _TeamPlayerKills[1].Add(0);
        _TeamPlayerKills[1].Add(0);
        _TeamPlayerKills[1].Add(0);

        _TeamPlayerDeaths.Add(new List<int>());
        _TeamPlayerDeaths[0].Add(0);
        _TeamPlayerDeaths[0].Add(0);
        _TeamPlayerDeaths[0].Add(0);
        _TeamPlayerDeaths[0].Add(0);
        _TeamPlayerDeaths.Add(new List<int>());
        _TeamPlayerDeaths[1].Add(0);
        _TeamPlayerDeaths[1].Add(0);
        _TeamPlayerDeaths[1].Add(0);
        _TeamPlayerDeaths[1].Add(0);

        // Names start empty, which marks every slot free until AddTeamPlayer or AddTeamPlayerNet
        // fills it.
        _TeamPlayerNames.Add(new List<string>());
        _TeamPlayerNames[0].Add(string.Empty);
        _TeamPlayerNames[0].Add(string.Empty);
        _TeamPlayerNames[0].Add(string.Empty);
        _TeamPlayerNames[0].Add(string.Empty);
        _TeamPlayerNames.Add(new List<string>());
        _TeamPlayerNames[1].Add(string.Empty);
        _TeamPlayerNames[1].Add(string.Empty);
        _TeamPlayerNames[1].Add(string.Empty);
        _TeamPlayerNames[1].Add(string.Empty);

        // The scoreboard stays hidden until the score key, ShowScore or the end of the match opens
        // it.
        UIScoresEnabled.SetActive(false);
    }
}
