/*
 * Runs an escort companion that is shared over Photon, with the master client holding its health
 * and defense. On escort events, Start waits for the event to be chosen and then schedules
 * StartEventPreparations. On the master, that method builds the health bar, broadcasts SpawnAtNet
 * and sets health and defense for everyone. Update offers nearby players a react button, asks the
 * master to assign the follower to whoever presses action, and lets that player release it again.
 * Damage and healing are forwarded to the master, which applies them and pushes the new health to
 * the other clients.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class Follower : Photon.MonoBehaviour
{
	public BreadcrumbAi.Ai MyAI;
	/// <summary>
	/// Set only by StartEventPreparations; Update does nothing until then.
	/// </summary>
	private bool Ready = false;
	public static Follower TheFollowerScript;
	Transform FollowingPlayer;
	private LayerMask PlayerMask = 256;
	public bool Unharmed = true;
	bool HitByPlayer;
	bool isDead;
	public List<GameObject> PlayersIn = new List<GameObject>();
	/// <summary>
	/// Players found in the previous scan, so the react button is enabled once on entry rather than
	/// every frame.
	/// </summary>
	GameObject[] PlayersWereIn = new GameObject[0];
	public EnergyBar UIBar;
	Image SecondUIBar;
	public float Defense;
	public GameObject HitParticle;
	public bool Healed;
	public float MaxHealth;
	public Collider[] AllColliders;

	private Vector3 lastPosition;
	private Quaternion lastRotation;

	private RandomTarget MyTargets;
	// Use this for initialization
	IEnumerator Start()
	{
		// Only networked instances run the event setup.
		if (photonView.viewID != 0)
		{
			// Polls every 0.1 s until an exit event is chosen or the server manager reports it has
			// started.
			do
			{
				yield return new WaitForSeconds(0.1f);
			}
			while (EventsController.Events.MyExitEvent == EventsController.ExitEvent.None && !PhotonServerManager.MyServerManager.Started);
			// Any event other than the two escort kinds deactivates the follower.
			if (EventsController.Events.MyExitEvent != EventsController.ExitEvent.Escort && EventsController.Events.MyExitEvent != EventsController.ExitEvent.EscortCaptain)
			{
				gameObject.SetActive(false);
			}
			else
			{
				transform.parent = null;
				Invoke("StartEventPreparations", 1f);
				MyAI.followSpeed = 10f;
				SyncAllPositionsRotations.SyncObject.AddSyncObject(this.gameObject, true, true, 10f, MyAI.rotationSpeed);
			}
			tag = "Player";
		}
	}

	[PunRPC]
	void SpawnAtNet()
	{
		// Runs on every client because the master sends it AllBuffered; the master already built
		// its bar, so the null check stops a second one.
		TheFollowerScript = this;
		if (UIBar == null)
		{
			var BossBar = (GameObject)Instantiate(Resources.Load("HealthBars/Bar2")) as GameObject;
			BossBar.AddComponent<CheckParentBars>();
			BossBar.GetComponent<CheckParentBars>().ParentObj = transform.gameObject;
			BossBar.GetComponent<EnergyBarToolkit.EnergyBarFollowObject>().followObject = transform.gameObject;
			BossBar.GetComponent<EnergyBarToolkit.EnergyBarFollowObject>().renderCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
			BossBar.GetComponent<EnergyBarToolkit.FilledRendererUGUI>().labelFormat = "{cur}/{max}";
			gameObject.SetActive(true);
			UIBar = BossBar.GetComponent<EnergyBar>();
			BossBar.transform.SetParent(GameObject.Find("EnemiesHealthBars").transform, false);
		}
		// Once an exit event exists, WaitingForEvent sends SpawnChild, which FollowerSpawnChild
		// handles by attaching the escort model.
		StartCoroutine("WaitingForEvent");
	}

	IEnumerator WaitingForEvent()
	{
		do
		{
			yield return new WaitForSeconds(0.1f);
		}
		while (EventsController.Events.MyExitEvent == EventsController.ExitEvent.None);
		this.gameObject.SendMessage("SpawnChild");
	}

	void StartEventPreparations()
	{
		Ready = true;
		if (PhotonNetwork.isMasterClient)
		{
			var BossBar = (GameObject)Instantiate(Resources.Load("HealthBars/Bar2")) as GameObject;
			BossBar.AddComponent<CheckParentBars>();
			BossBar.GetComponent<CheckParentBars>().ParentObj = transform.gameObject;
			BossBar.GetComponent<EnergyBarToolkit.EnergyBarFollowObject>().followObject = transform.gameObject;
			BossBar.GetComponent<EnergyBarToolkit.EnergyBarFollowObject>().renderCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
			BossBar.GetComponent<EnergyBarToolkit.FilledRendererUGUI>().labelFormat = "{cur}/{max}";
			gameObject.SetActive(true);
			UIBar = BossBar.GetComponent<EnergyBar>();
			BossBar.transform.SetParent(GameObject.Find("EnemiesHealthBars").transform, false);

			photonView.RPC("SpawnAtNet", PhotonTargets.AllBuffered);
			// The room property "Diff" is 1-based, hence the -1 index. Example: modifier 1,
			// LevelId 10, BaseHealth 100 gives 1.6*100+100 = 260.
			float Health = CharacterData.Data.DifficultyMods[int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) - 1] * 1 * (1.6f * Mathf.Pow(EnemiesStatsController.EnemiesStats.LevelId, 2) + LootV2.TheLootSystem.BaseHealth);
			SetNewHealthAll(Health);
			float Def = 3 * CharacterData.Data.DifficultyMods[int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) - 1];
			// Jitters defense by about ±5%; with modifier 2, Def 6 lands between 5.7 and about
			// 6.31.
			Def = Def + Def * Random.Range(-0.05f, 0.051f);
			SetDefenseAll(Def);
		}
	}

	[PunRPC]
	void AssignFollower(string FollowPlayerName)
	{
		// Sent to the master; a second assignment is ignored while a player is already followed.
		if (FollowingPlayer)
		{
			return;
		}
		transform.parent = null;
		EventsController.Events.AssignExitEvent(EventsController.Events.MyExitEvent);
		SecondUIBar = EventsController.Events.Bar.GetComponent<Image>();
		EventsController.Events.Bar.GetComponent<Image>().enabled = true;
		if (SecondUIBar)
		{
			SecondUIBar.fillAmount = UIBar.valueCurrent * 1f / UIBar.valueMax;
		}
		FollowingPlayer = GameObject.Find(FollowPlayerName).transform;
		// Hands the view to the chosen player's owner, so that player's client sends the
		// follower's position from then on.
		photonView.TransferOwnership(FollowingPlayer.gameObject.GetPhotonView().viewID);
		MyAI.enabled = true;
		MyAI.FollowingPlayer = FollowingPlayer;
		MyAI.Player = FollowingPlayer;
		// Other clients only mirror the target; they do not enable the AI as the master does.
		photonView.RPC("AssignFollowerToOthers", PhotonTargets.Others, FollowPlayerName);
		playerisNear = false;
	}

	[PunRPC]
	void AssignFollowerToOthers(string FollowPlayerName)
	{
		transform.parent = null;
		EventsController.Events.AssignExitEvent(EventsController.Events.MyExitEvent);
		SecondUIBar = EventsController.Events.Bar.GetComponent<Image>();
		EventsController.Events.Bar.GetComponent<Image>().enabled = true;
		if (SecondUIBar)
		{
			SecondUIBar.fillAmount = UIBar.valueCurrent * 1f / UIBar.valueMax;
		}
		FollowingPlayer = GameObject.Find(FollowPlayerName).transform;
		MyAI.FollowingPlayer = FollowingPlayer;
		MyAI.Player = FollowingPlayer;
		playerisNear = false;
	}

	[PunRPC]
	void GetDamagedCall(float Damage, string HitterName, string ElementName)
	{
		GetDamaged(Damage);
	}

	[PunRPC]
	void SetDefenseAll(float newDefValue)
	{
		Defense = newDefValue;
		// The master re-sends OthersBuffered so late joiners get the value; on other clients the
		// RPC only stores it.
		if (PhotonNetwork.isMasterClient)
		{
			photonView.RPC("SetDefenseAll", PhotonTargets.OthersBuffered, newDefValue);
		}
	}

	[PunRPC]
	public void GetDamaged(float Damage)
	{
		if (isDead)
		{
			return;
		}
		// Non-masters forward the raw damage; only the master applies the reduction and changes
		// health.
		if (PhotonNetwork.isNonMasterClientInRoom)
		{
			photonView.RPC("GetDamaged", PhotonTargets.MasterClient, Damage);
			return;
		}
		// Defense 1000 leaves damage unchanged, while defense 0 multiplies it by 1.5, so 100
		// damage becomes 150.
		Damage = Damage * (3000f / (2000f + Defense));
		MyAI.Health -= Damage;
		if (UIBar)
		{
			UIBar.valueCurrent = (int)MyAI.Health;
		}
		if (SecondUIBar)
		{
			SecondUIBar.fillAmount = UIBar.valueCurrent * 1f / UIBar.valueMax;
		}
		// The master has already updated itself, so only the others are sent the new value; they
		// call IsDead themselves when it reaches 0.
		photonView.RPC("SetNewHealth", PhotonTargets.Others, MyAI.Health);
		if (Unharmed)
		{
			photonView.RPC("GotHarmed", PhotonTargets.All);
		}
		if (MyAI.Health <= 0 && !isDead)
		{
			IsDead();
		}

	}

	[PunRPC]
	void GotHarmed()
	{
		Unharmed = false;
	}

	[PunRPC]
	void GotHealed()
	{
		Healed = true;
	}

	/// <summary>
	/// Returns the health that was missing before the refill, and resets every client to MaxHealth.
	/// </summary>
	public float FullHealth()
	{
		float Returner = MaxHealth - MyAI.Health;
		photonView.RPC("SetNewHealth", PhotonTargets.All, MaxHealth);
		return Returner;
	}

	void SetNewHealthAll(float newHealth)
	{
		if (PhotonNetwork.isMasterClient)
		{
			MaxHealth = (int)newHealth;
			if (UIBar)
			{
				UIBar.valueMax = (int)newHealth;
				UIBar.valueCurrent = (int)newHealth;
			}
			MyAI.Health = newHealth;
			if (SecondUIBar)
			{
				SecondUIBar.fillAmount = 1f;
			}
			// AllBuffered also reaches this client and late joiners, which then set both max and
			// current health.
			photonView.RPC("SetNewHealthMaxFollower", PhotonTargets.AllBuffered, newHealth);
		}

	}

	[PunRPC]
	public float HealByPerAndShow(float HealPer)
	{
		float HealPoints = 0;
		if (PhotonNetwork.isMasterClient)
		{
			if (!Healed)
			{
				photonView.RPC("GotHealed", PhotonTargets.All);
			}
			float fix = MaxHealth * HealPer;
			if (MyAI.Health + fix > MaxHealth)
			{
				fix = MaxHealth - MyAI.Health;
			}
			MyAI.Health += fix;
			HealPoints = fix;
			if (MyAI.Health > MaxHealth)
			{
				MyAI.Health = MaxHealth;
			}
			if (UIBar)
			{
				UIBar.valueCurrent = (int)MyAI.Health;
			}
			if (SecondUIBar)
			{
				SecondUIBar.fillAmount = UIBar.valueCurrent * 1f / UIBar.valueMax;
			}
			photonView.RPC("SetNewHealth", PhotonTargets.Others, MyAI.Health);
		}
		else
		{
			float fix = MaxHealth * HealPer;
			if (MyAI.Health + fix > MaxHealth)
			{
				fix = MaxHealth - MyAI.Health;
			}
			HealPoints = fix;
			photonView.RPC("HealByPerAndShow", PhotonTargets.MasterClient, HealPer);
		}
		return HealPoints;
	}

	[PunRPC]
	public float Heal(float HealPoints)
	{
		float Returner = 0;
		if (PhotonNetwork.isMasterClient)
		{
			if (!Healed)
			{
				photonView.RPC("GotHealed", PhotonTargets.All);
			}
			if (MyAI.Health + HealPoints > MaxHealth)
			{
				HealPoints = MaxHealth - MyAI.Health;
			}
			Returner = HealPoints;
			MyAI.Health += HealPoints;
			if (MyAI.Health > MaxHealth)
			{
				MyAI.Health = MaxHealth;
			}
			if (UIBar)
			{
				UIBar.valueCurrent = (int)MyAI.Health;
			}
			if (SecondUIBar)
			{
				SecondUIBar.fillAmount = UIBar.valueCurrent * 1f / UIBar.valueMax;
			}
			photonView.RPC("SetNewHealth", PhotonTargets.Others, MyAI.Health);
		}
		else
		{
			if (MyAI.Health + HealPoints > MaxHealth)
			{
				HealPoints = MaxHealth - MyAI.Health;
			}
			Returner = HealPoints;
			photonView.RPC("Heal", PhotonTargets.MasterClient, HealPoints);
		}
		return Returner;
	}

	[PunRPC]
	void SetNewHealthMaxFollower(float newHealth)
	{
		MyAI.Health = newHealth;
		MaxHealth = newHealth;
		if (UIBar)
		{
			UIBar.valueMax = (int)newHealth;
			UIBar.valueCurrent = (int)newHealth;
		}
		if (SecondUIBar)
		{
			SecondUIBar.fillAmount = UIBar.valueCurrent * 1f / UIBar.valueMax;
		}
	}

	[PunRPC]
	void SetNewHealth(float newHealth)
	{
		MyAI.Health = newHealth;
		if (UIBar)
		{
			UIBar.valueCurrent = (int)MyAI.Health;
		}
		if (SecondUIBar)
		{
			SecondUIBar.fillAmount = UIBar.valueCurrent * 1f / UIBar.valueMax;
		}
		if (MyAI.Health <= 0)
		{
			IsDead();
		}
	}

	/// <summary>
	/// The isDead guard makes the final results and countdown stop run once per client, even when
	/// both the damage path and the SetNewHealth path reach here.
	/// </summary>
	void IsDead()
	{
		if (isDead)
		{
			return;
		}
		isDead = true;
		MyAI.Health = 0;
		if (UIBar)
		{
			UIBar.valueCurrent = 0;
		}
		if (SecondUIBar)
		{
			SecondUIBar.fillAmount = 0;
		}
		PointSystem.Points.SendMessage("FinalResultsNet", PlayerPrefs.GetInt("PlayerTeam"));
		DungeonStats.DunStats.gameObject.GetComponent<Countdown>().StopCoundtown();
	}

	[PunRPC]
	void StartLookingForPlayer()
	{
		// Sent to all clients: disables the AI and clears the target, so Update goes back to
		// scanning for players.
		MyAI.enabled = false;
		MyAI.FollowingPlayer = null;
		FollowingPlayer = null;
		MyAI.Player = null;
		playerisNear = false;
	}

	public Follower() : base()
	{
	}

	/// <summary>
	/// The owner streams position and rotation; receivers store them in lastPosition and
	/// lastRotation.
	/// </summary>
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			//We own this player: send the others our data
			stream.SendNext(transform.position);
			stream.SendNext(transform.rotation);
		}
		else
		{
			//Network player, receive data
			lastPosition = (Vector3)stream.ReceiveNext();
			lastRotation = (Quaternion)stream.ReceiveNext();
		}
	}

	[PunRPC]
	void SendMeHealth(PhotonPlayer player)
	{
		// Max is sent first because SetNewHealthMaxFollower also sets health to full, and the
		// SetNewHealth that follows overwrites it with the current value.
		photonView.RPC("SetNewHealthMaxFollower", player, MaxHealth);
		photonView.RPC("SetNewHealth", player, MyAI.Health);
	}

	int PlayerId;
	bool playerisNear;

	// Update is called once per frame
	void Update()
	{
		if (!Ready) return;
		// A non-master whose bar still reads 0 keeps asking the master for health until a value
		// arrives.
		if (PhotonNetwork.isNonMasterClientInRoom && photonView.viewID != 0 && UIBar && UIBar.valueCurrent == 0 && !isDead)
		{
			photonView.RPC("SendMeHealth", PhotonTargets.MasterClient, PhotonNetwork.player);
		}
		if (FollowingPlayer == null)
		{
			// Collects colliders within 5 units on PlayerMask; living players are offered the
			// react button.
			AllColliders = Physics.OverlapSphere(this.gameObject.transform.position, 5f, PlayerMask);
			PlayersIn = new List<GameObject>();
			PlayerId = 0;
			for (int i = 0; i < AllColliders.Length; i++)
			{
				if (AllColliders[i].GetComponent<PlayerScript>() && AllColliders[i].tag != "Dead")
				{
					if (!PlayersIn.Contains(AllColliders[i].gameObject))
					{
						PlayersIn.Add(AllColliders[i].gameObject);
						if (System.Array.IndexOf(PlayersWereIn, AllColliders[i].gameObject) == -1)
						{
							// The button is enabled only for players missing from last frame's
							// list.
							AllColliders[i].SendMessage("EnableReactButton", SendMessageOptions.DontRequireReceiver);
						}
					}
					if (PlayersIn[PlayerId] && PlayersIn[PlayerId].GetComponent<PlayerScript>().PressAction())
					{
						// The master decides the assignment; every nearby player's button is
						// cleared and the scan stops for this frame.
						photonView.RPC("AssignFollower", PhotonTargets.MasterClient, PlayersIn[PlayerId].name);
						for (int j = 0; j < AllColliders.Length; j++)
						{
							AllColliders[j].gameObject.SendMessage("DisableReactButton", SendMessageOptions.DontRequireReceiver);
						}
						return;
					}
					else
					{
						PlayerId++;
						continue;
					}
				}
			}
			// Players who left the sphere since the last scan lose the button, then the current
			// list becomes the new snapshot.
			for (int i = 0; i < PlayersWereIn.Length; i++)
			{
				if (PlayersWereIn[i] != null && !PlayersIn.Contains(PlayersWereIn[i]))
				{
					PlayersWereIn[i].SendMessage("DisableReactButton", SendMessageOptions.DontRequireReceiver);
				}
			}
			PlayersWereIn = new GameObject[PlayersIn.Count];
			PlayersIn.CopyTo(PlayersWereIn);
		}
		else
		{
			for (int i = 0; i < PlayersWereIn.Length; i++)
			{
				PlayersWereIn[i].SendMessage("DisableReactButton", SendMessageOptions.DontRequireReceiver);
			}
			PlayersWereIn = new GameObject[0];
			MyAI.FollowingPlayer = FollowingPlayer;
			MyAI.Player = FollowingPlayer;
		}
		// Only the client that owns the followed player handles release by action press.
		if (FollowingPlayer != null && FollowingPlayer.gameObject.GetPhotonView().isMine)
		{
			if (Vector3.Distance(FollowingPlayer.transform.position, transform.position) <= 3)
			{
				// The first frame within 3 units shows the button; a press on a later frame
				// releases the follower for everyone.
				if (playerisNear == false)
				{
					FollowingPlayer.SendMessage("EnableReactButton", SendMessageOptions.DontRequireReceiver);
					playerisNear = true;
				}
				else
				{
					if (FollowingPlayer.GetComponent<PlayerScript>().PressAction())
					{
						FollowingPlayer.gameObject.SendMessage("DisableReactButton", SendMessageOptions.DontRequireReceiver);
						photonView.RPC("StartLookingForPlayer", PhotonTargets.All);
						playerisNear = false;
					}
				}
			}
			else if (playerisNear == true)
			{
				FollowingPlayer.gameObject.SendMessage("DisableReactButton", SendMessageOptions.DontRequireReceiver);
				playerisNear = false;
			}
		}
		if (PhotonNetwork.isNonMasterClientInRoom)
		{
			return;
		}
		// The master releases the follower when the followed player is tagged "Dead".
		if (FollowingPlayer != null)
		{
			if (FollowingPlayer.tag == "Dead")
			{
				photonView.RPC("StartLookingForPlayer", PhotonTargets.All);
			}
		}
	}
}
