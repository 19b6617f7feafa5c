/*
 * Shows a respawn countdown to the owning player on death, revives the local player when it runs
 * out, and runs the end-of-run flow for rooms whose GameType property is "5". EnableScreen and
 * DisableScreen act on the owning client and relay themselves there from other copies. Voting to
 * end a run goes through the master client, which counts votes and polls until every player in the
 * room has voted, then broadcasts EndedEndless. EndedEndless clears player objects, works out
 * experience and crystal rewards, reports them and opens the final results UI.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class DeathScreenWIndow : Photon.MonoBehaviour {
	public GUISkin skinn;
	private GameObject[] Teleporters = new GameObject[0];
	private Rect windowRect = new Rect(0, 0, Screen.width, Screen.height);
	private float RemainingTime;
	private GameObject MyDeathPanel;
	private bool ToTeleport;
	private Text RespawnText;
	private Image Respawnbar;
	private int Votes;
	private bool SendVote;
	private GameObject VoteWindow;
	public Transform DefSpanwer;

	public DungeonStats Respawnholder;

	/// <summary>
	/// Teleport is stored after the countdown starts and is passed to Health.Revive when the
	/// countdown ends, except in GameType "2".
	/// </summary>
	public void EnableScreen(bool Teleport = false) {
		if(photonView.isMine) {
			foreach (Transform child in MyDeathPanel.transform) {
				child.gameObject.SetActive(true);
			}
			MyDeathPanel.SetActive(true);
			// Countdown length is 5 seconds minus entry 14 of PlayerSkillsMods; Countdown reads
			// this value, so it must be set before the coroutine starts.
			RemainingTime = 5f - CharacterData.Data.chara.PlayerSkillsMods[14];
			Respawnbar.fillAmount = 1;
			RespawnText.gameObject.SetActive(true);
			// Started by name so that DisableScreen can stop it with StopCoroutine("Countdown").
			StartCoroutine("Countdown");
			ToTeleport = Teleport;
		}else{
			// On a non-owner copy the request is relayed to the owning player, who then runs the
			// branch above.
			RPCManager.RPCS.AddRPC(transform.name, photonView.owner, "EnableScreen", Teleport);
		}
	}

	IEnumerator Countdown() {
		// In GameType "5" a death is respawned only while PointSystem still has deaths left;
		// otherwise the run ends for everyone.
		if(PhotonNetwork.room.customProperties["GameType"].ToString() == "5") {
			if(PointSystem.Points.CurDeaths > 0) {
				// Tells the master client to take one death from the shared pool before the wait
				// begins.
				RPCManager.RPCS.AddRPC(PointSystem.Points.transform.name, PhotonTargets.MasterClient, "RemoveDeath");
				do{
					RespawnText.text = "RESPAWN TIME  :<size=30> <color=orange>" + RemainingTime.ToString() + "</color></size>";
					// The fill grows from 0 toward 1 as time runs down. With a skill mod of 1.5
					// the timer starts at 3.5, shows 3.5, 2.5, 1.5 and 0.5 with fills 0, 0.29,
					// 0.57 and 0.86, and stops after four one-second waits when it reaches -0.5.
					Respawnbar.fillAmount = ((5f - CharacterData.Data.chara.PlayerSkillsMods[14]) - RemainingTime) / (5f - CharacterData.Data.chara.PlayerSkillsMods[14]);
					yield return new WaitForSeconds(1);
					RemainingTime -= 1;
				}while(RemainingTime > 0);
				if(PhotonNetwork.room.customProperties["GameType"].ToString() == "2") {
					DungeonStats.DunStats.SendMessage("RespawnPlayer", gameObject);
					float mod = 1;
					ToTeleport = false;
					PlayerScript.LocalPlayerScript.gameObject.GetComponent<Health>().Revive(mod, ToTeleport);
				}else{
					Debug.Log("Revive Player");
					GameObject LocalPlayer = PlayerScript.LocalPlayerScript.gameObject;
					// The revive is skipped if the local player object is gone.
					if(LocalPlayer) {
						Debug.Log("Revive Player " + LocalPlayer.name);
						float mod = 1;
						LocalPlayer.GetComponent<Health>().Revive(mod, ToTeleport);
						ToTeleport = false;
					}
				}
				// Hides the panel after the revive; DisableScreen also stops this coroutine.
				DisableScreen();
			}else{
				// With no deaths left the countdown never runs, and all clients are told to end
				// the run.
				RPCManager.RPCS.AddRPC(transform.name, PhotonTargets.All, "EndedEndless");
			}
		}else{
			// The same countdown as above, used in every other game type without the death pool
			// check.
			do{
				RespawnText.text = "RESPAWN TIME  :<size=30> <color=orange>" + RemainingTime.ToString() + "</color></size>";
				Respawnbar.fillAmount = ((5f - CharacterData.Data.chara.PlayerSkillsMods[14]) - RemainingTime) / (5f - CharacterData.Data.chara.PlayerSkillsMods[14]);
				yield return new WaitForSeconds(1);
				RemainingTime -= 1;
			}while(RemainingTime > 0);
			// In GameType "2" DungeonStats handles the respawn, and the revive always clears the
			// stored teleport flag first.
			if(PhotonNetwork.room.customProperties["GameType"].ToString() == "2") {
				Debug.Log("Counting Death PVP");
				DungeonStats.DunStats.SendMessage("RespawnPlayer", gameObject);
				float mod = 1;
				ToTeleport = false;
				PlayerScript.LocalPlayerScript.gameObject.GetComponent<Health>().Revive(mod, ToTeleport);
			}else{
				GameObject LocalPlayer = PlayerScript.LocalPlayerScript.gameObject;
				if(LocalPlayer) {
					float mod = 1;
					LocalPlayer.GetComponent<Health>().Revive(mod, ToTeleport);
					ToTeleport = false;
				}
			}
			DisableScreen();
		}
	}

	/// <summary>
	/// Sends this client's vote at most once per round, because only StopVote clears SendVote.
	/// Rooms with a maxPlayers of 1 never vote.
	/// </summary>
	void VoteToEnd() {
		if(PhotonNetwork.room != null && PhotonNetwork.room.maxPlayers > 1) {
			if(PhotonNetwork.isMasterClient) {
				// The master counts its own vote directly instead of sending an RPC to itself.
				if(!SendVote) {
					SendVote = true;
					SendYourVote();
				}
			}else{
				if(!SendVote) {
					SendVote = true;
					RPCManager.RPCS.AddRPC(transform.name, PhotonTargets.MasterClient, "SendYourVote");
				}
			}
		}
	}

	/// <summary>
	/// Runs on the master client. It adds one vote, pushes the new tally text to all clients and
	/// starts the half-second poll on the first vote of a round.
	/// </summary>
	void SendYourVote() {
		Votes += 1;
		RPCManager.RPCS.AddRPC(transform.name, PhotonTargets.All, "VotesTextSync", "Votes to end level:" + Votes.ToString());
		if(!IsInvoking("CheckingForEndingEndless")) {
			VoteWindow.SetActive(true);
			InvokeRepeating("CheckingForEndingEndless", 0f, 0.5f);
		}
	}

	/// <summary>
	/// Receives the tally from the master and shows it in the VoteToEndLevel window.
	/// </summary>
	void VotesTextSync(string votes) {
		VoteWindow.SetActive(true);
		VoteWindow.transform.FindChild("VoteText").GetComponent<Text>().text = votes;
	}

	void DisableVotes() {
		VoteWindow.SetActive(false);
	}

	/// <summary>
	/// Started once a vote passes; it resets the voting state after 20 seconds.
	/// </summary>
	IEnumerator CancelVote() {
		yield return new WaitForSeconds(20);
		StopVote();
	}

	/// <summary>
	/// Clears the count and this client's vote flag, hides the vote window on every client, and
	/// stops both the poll and any pending CancelVote.
	/// </summary>
	void StopVote() {
		Votes = 0;
		SendVote = false;
		RPCManager.RPCS.AddRPC(transform.name, PhotonTargets.All, "DisableVotes");
		CancelInvoke("CheckingForEndingEndless");
		StopCoroutine("CancelVote");
	}

	void CheckingForEndingEndless() {
		// The vote must be unanimous against the current player count, for example 3 of 3; if a
		// player leaves, the threshold drops on the next poll.
		if(Votes >= PhotonNetwork.room.playerCount) {
			RPCManager.RPCS.AddRPC(transform.name, PhotonTargets.All, "EndedEndless");
			RPCManager.RPCS.AddRPC(transform.name, PhotonTargets.All, "DisableVotes");
			// The poll is cancelled here so EndedEndless is broadcast only once; CancelVote later
			// clears Votes and SendVote.
			StartCoroutine("CancelVote");
			CancelInvoke("CheckingForEndingEndless");
		}
	}

	/// <summary>
	/// Runs on every client and does nothing unless the room's GameType is "5".
	/// </summary>
	void EndedEndless() {
		if(PhotonNetwork.room.customProperties["GameType"].ToString() == "5") {
			GameObject[] Players = GameObject.FindGameObjectsWithTag("Player");
			GameObject[] Enemies = GameObject.FindGameObjectsWithTag("Enemy");
			GameObject[] DePlayers = GameObject.FindGameObjectsWithTag("Dead");
			GameObject[] DeCutscenePlay = GameObject.FindGameObjectsWithTag("OnCutscene");
			// Switches off the main camera's audio listener before the player objects are
			// destroyed.
			Camera.main.GetComponent<AudioListener>().enabled = false;
			for(int i = 0; i < Players.Length; i++) {
				Players[i].SendMessage("DisableScreen", SendMessageOptions.DontRequireReceiver);
				// Every tagged object is sent DisableScreen, and objects without a receiver ignore
				// it. Only objects with a PlayerScript or Follower are destroyed, while objects
				// tagged OnCutscene are destroyed without that check.
				if(Players[i].GetComponent<PlayerScript>() || Players[i].GetComponent<Follower>()) {
					Destroy(Players[i]);
				}
			}
			for(int i = 0; i < DePlayers.Length; i++) {
				DePlayers[i].SendMessage("DisableScreen", SendMessageOptions.DontRequireReceiver);
				if(DePlayers[i].GetComponent<PlayerScript>() || DePlayers[i].GetComponent<Follower>()) {
					Destroy(DePlayers[i]);
				}
			}
			for(int i = 0; i < DeCutscenePlay.Length; i++) {
				DeCutscenePlay[i].SendMessage("DisableScreen", SendMessageOptions.DontRequireReceiver);
				Destroy(DeCutscenePlay[i]);
			}
			float XPMod;
			float XPMain = 0f;
			float XPSec = 0f;
			float XPDeath = 0f;
			float GuildExp = 0f;
			float SeasonExp = 0f;

			// The level-clear bonus is computed only when MainExpsEndless holds at least one
			// entry.
			if(PointSystem.Points.MainExpsEndless.Count > 0) {
				// The base grows with the fourth power of LevelId, and the chain below picks a
				// smaller multiplier for higher levels.
				XPMain = (int)(0.4f * Mathf.Pow(EnemiesStatsController.EnemiesStats.LevelId, 4) + 50);
				if(EnemiesStatsController.EnemiesStats.LevelId <= 10) {
					XPMod = 0.2f;
				}else if(EnemiesStatsController.EnemiesStats.LevelId <= 20) {
					XPMod = 0.15f;
				}else if(EnemiesStatsController.EnemiesStats.LevelId <= 30) {
					XPMod = 0.1f;
				}else if(EnemiesStatsController.EnemiesStats.LevelId <= 39) {
					XPMod = 0.05f;
				}else{
					XPMod = 0.01f;
				}
				// Scales by the XPMod entry for the room's Diff property, which is 1-based.
				XPMod *= EnemiesStatsController.EnemiesStats.XPMod[int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) - 1];
				if(int.Parse(CharacterData.Data.chara.Player_Level) < 10) {
					XPMain *= 1.8f;
				}
				// Example: LevelId 10 gives a base of 4050 and an XPMod of 0.2. With a difficulty
				// factor of 1, player level 12 and 2 players, the value is 405, then 405.1 after
				// the extra-player bonus of 0.1. There is no level reduction, the 0.1 factor gives
				// 40.51, and rounding gives 41.
				XPMain = ((XPMain * XPMod) / PhotonNetwork.room.playerCount);
				XPMain += (XPMain * (CharacterData.Data.chara.PlayerExpBoostMod / 100f)) + ((PhotonNetwork.room.playerCount - 1) * 0.1f);
				// Removes 1% for each level the stage is above the player; stages at or below the
				// player's level are not reduced.
				int reducedlvl = EnemiesStatsController.EnemiesStats.LevelId - int.Parse(CharacterData.Data.chara.Player_Level);
				if(reducedlvl > 0) {
					XPMain -= (XPMain * (reducedlvl * 0.01f));
				}
				XPMain *= 0.1f;
				if(XPMain < 5) {
					XPMain = 5;
				}
				XPMain = Mathf.Round(XPMain);

				// Secondary experience is added only after the second event is completed. It uses
				// the same formula, but the player-count bonus goes into the multiplier, the
				// result is scaled by 0.05 and the floor is 10.
				if(EventsController.Events.CompletedSecondEvent()) {
					XPSec = (int)(0.4f * Mathf.Pow(EnemiesStatsController.EnemiesStats.LevelId, 4) + 50);
					if(EnemiesStatsController.EnemiesStats.LevelId <= 10) {
						XPMod = 0.2f;
					}else if(EnemiesStatsController.EnemiesStats.LevelId <= 20) {
						XPMod = 0.15f;
					}else if(EnemiesStatsController.EnemiesStats.LevelId <= 30) {
						XPMod = 0.1f;
					}else if(EnemiesStatsController.EnemiesStats.LevelId <= 39) {
						XPMod = 0.05f;
					}else{
						XPMod = 0.01f;
					}
					XPMod *= EnemiesStatsController.EnemiesStats.XPMod[int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) - 1];
					XPMod += (PhotonNetwork.room.playerCount - 1) * 0.1f;
					if(int.Parse(CharacterData.Data.chara.Player_Level) < 10) {
						XPSec *= 1.8f;
					}
					XPSec = (((XPSec * XPMod) / PhotonNetwork.room.playerCount) * 0.05f);
					XPSec += XPSec * (CharacterData.Data.chara.PlayerExpBoostMod / 100f);
					reducedlvl = EnemiesStatsController.EnemiesStats.LevelId - int.Parse(CharacterData.Data.chara.Player_Level);
					if(reducedlvl > 0) {
						XPSec -= XPSec * (reducedlvl * 0.01f);
					}
					if(XPSec < 10) {
						XPSec = 10;
					}
					XPSec = Mathf.Round(XPSec);
				}

				// The death penalty is 2% of main plus secondary experience per death of this
				// player, read from row 0 of _TeamPlayerDeaths at PlayerId - 1. It is capped at
				// 20% above 10 deaths, so 5 deaths cost 10%.
				if(PointSystem.Points._TeamPlayerDeaths[0][DungeonStats.DunStats.PlayerId - 1] > 10) {
					XPDeath = (int)(Mathf.RoundToInt((XPMain + XPSec) * 0.2f));
				}else{
					XPDeath = (int)(Mathf.RoundToInt((XPMain + XPSec) * (PointSystem.Points._TeamPlayerDeaths[0][DungeonStats.DunStats.PlayerId - 1] * 0.02f)));
				}
			}

			float TotalXPGain = XPMain + XPSec - XPDeath;

			// The stored per-level lists are read by the same index, so each must be at least as
			// long as MainExpsEndless.
			for(int i = 0; i < PointSystem.Points.MainExpsEndless.Count; i++) {
				TotalXPGain += PointSystem.Points.MainExpsEndless[i] + PointSystem.Points.SecExpsEndless[i] - PointSystem.Points.DeathExpsEndless[i];
				XPMain += PointSystem.Points.MainExpsEndless[i];
				XPSec += PointSystem.Points.SecExpsEndless[i];
				XPDeath += PointSystem.Points.DeathExpsEndless[i];
				GuildExp += PointSystem.Points.GuildExpsEndless[i];
				SeasonExp += PointSystem.Points.SeasonExpsEndless[i];
			}
			// Experience is sent only when the net total is positive, but guild and season points
			// are sent regardless.
			if(TotalXPGain > 0) {
				SocketManagerV2.ZENRELORSockets.UpdateStatPlayer("user_experience", TotalXPGain.ToString());
			}
			CharacterData.Data.SendMessage("AddGuildExp", (int)GuildExp);
			CharacterData.Data.GetComponent<SocketManagerV2>().UpdateStatPlayer("user_seasonpts", SeasonExp.ToString());
			// When CurDeaths is non-zero, the figures stored in PointSystem below are zeroed;
			// TotalXPGain has already been sent and is unaffected.
			if(PointSystem.Points.CurDeaths != 0) {
				XPMain = 0;
				XPSec = 0;
				XPDeath = 0;
			}
			PointSystem.Points.MainExps = XPMain;
			PointSystem.Points.SecExps = XPSec;
			PointSystem.Points.DeathPenalty = XPDeath;
			int CrystalsperPlayer = 0;
			if(PointSystem.Points.CrystalsAdded > 0) {
				// Each player gets an integer share, and the master hands out the remainder. For
				// example, 7 crystals among 3 players gives each player 2, and the master sends
				// the 1 leftover to a randomly picked player.
				CrystalsperPlayer = (int)(PointSystem.Points.CrystalsAdded / PhotonNetwork.room.playerCount);
				int Remaining = CrystalsperPlayer * PhotonNetwork.room.playerCount;
				if(PhotonNetwork.isMasterClient && PhotonNetwork.room.maxPlayers > 1) {
					if(Remaining < PointSystem.Points.CrystalsAdded) {
						for(int i = Remaining; i < PointSystem.Points.CrystalsAdded; i++) {
							int picked = Random.Range(0, PhotonNetwork.room.playerCount);
							RPCManager.RPCS.AddRPC(PointSystem.Points.transform.name, PhotonNetwork.playerList[picked], "AddCrystalToPlayer", string.Empty);
						}
					}
				}
				PointSystem.Points.PureCrystals += CrystalsperPlayer;
				CharacterData.Data.CrystalsAdd(CrystalsperPlayer);
			}
			// Sizes Crystals to match MaterialCrystalAdded on first use, so the index in the loop
			// below is valid.
			if(PointSystem.Points.Crystals.Count == 0) {
				for(int i = 0; i < PointSystem.Points.MaterialCrystalAdded.Count; i++) {
					PointSystem.Points.Crystals.Add(0);
				}
			}
			// Applies the same split-and-remainder rule to each material, naming it from
			// MaterialNames at the same index.
			for(int i = 0; i < PointSystem.Points.MaterialCrystalAdded.Count; i++) {
				if(PointSystem.Points.MaterialCrystalAdded[i] > 0) {
					CrystalsperPlayer = (int)(PointSystem.Points.MaterialCrystalAdded[i] / PhotonNetwork.room.playerCount);
					int Remaining = CrystalsperPlayer * PhotonNetwork.room.playerCount;
					if(PhotonNetwork.isMasterClient && PhotonNetwork.room.maxPlayers > 1) {
						if(Remaining < PointSystem.Points.MaterialCrystalAdded[i]) {
							for(int j = Remaining; j < PointSystem.Points.MaterialCrystalAdded[i]; j++) {
								int picked = Random.Range(0, PhotonNetwork.room.playerCount);
								RPCManager.RPCS.AddRPC(PointSystem.Points.transform.name, PhotonNetwork.playerList[picked], "AddCrystalToPlayer", CharacterData.Data.MaterialNames[i]);
							}
						}
					}
					PointSystem.Points.Crystals[i] += CrystalsperPlayer;
					CharacterData.Data.CrystalsAdd(CrystalsperPlayer, CharacterData.Data.MaterialNames[i]);
				}
			}
			// Sends this player's total and nickname to all clients for the results screen.
			PointSystem.Points.photonView.RPC("GetFinalScores", PhotonTargets.All, 0, TotalXPGain, CharacterData.Data.chara.Player_NickName);
			PointSystem.Points.FinalUIDungeon.SetActive(true);
			PhotonServerManager.MyServerManager.StartGameButtonCoop.transform.parent.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Marked as a Photon RPC so that the relay below can invoke it on the owner.
	/// </summary>
	[PunRPC]
	void DisableScreen() {
		if(photonView.isMine) {
			foreach (Transform child in MyDeathPanel.transform) {
				child.gameObject.SetActive(false);
			}
			RespawnText.gameObject.SetActive(false);
			StopCoroutine("Countdown");
			MyDeathPanel.SetActive(false);
		}else{
			// Non-owner copies forward the call to the owning player.
			photonView.RPC("DisableScreen", photonView.owner);
		}
	}

	// Use this for initialization
	void Start () {
		// UI references are resolved only on the owning client, and EnableScreen and DisableScreen
		// use them only there.
		if(photonView.isMine) {
			MyDeathPanel = DungeonStats.DunStats.MyDeathPanel;
			VoteWindow = GameObject.Find("Canvas").transform.FindChild("VoteToEndLevel").gameObject;
			RespawnText = MyDeathPanel.transform.FindChild("Text").GetComponent<Text>() as Text;
			Respawnbar = MyDeathPanel.transform.FindChild("Bar").GetComponent<Image>() as Image;
			RespawnText.gameObject.SetActive(false);
			MyDeathPanel.SetActive(false);
		}
	}

	/// <summary>
	/// Replaces DefSpanwer with the transform passed in.
	/// </summary>
	void AssignSpawner(Transform newSpanwer) {
		DefSpanwer = newSpanwer;
	}
}
