/*
 * Runs one networked player character: each LateUpdate it reads mouse, keyboard or gamepad input
 * and uses it to drive animator flags, start and stop two weapons, dash, absorb pushes, and place
 * or trigger four offhand items and an armor ability. The owning client (isLocal) applies changes
 * directly. Other copies mostly forward requests to the owner through photonView.RPC or
 * RPCManager, and move toward the position and rotation received in OnPhotonSerializeView. Energy
 * is one pool: firing starts repeating SpendLeftPower/SpendRightPower invokes that drain
 * CurEnergy, Regenerate refills it every second, and SyncEnergy sends changes to others every 0.2
 * s. Death, revival and stun flip tags and go through ChangeMove, which also stops both weapons.
 * Awake must run first because it fixes isLocal, the static LocalPlayerScript and PlayerAnim.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Photon;
using static ControllerInputsV2;

/// <summary>
/// Derives from Photon.MonoBehaviour so photonView is available to every method below; almost every
/// state change checks isLocal or photonView.viewID before acting.
/// </summary>
public class PlayerScript : Photon.MonoBehaviour 
{
		 /// <summary>
		 /// Holds the PlaceScript used to place offhand items; while an item is held for placement,
		 /// LateUpdate moves that item to this object's position every frame.
		 /// </summary>
		 public GameObject PlaceEquipObj;
		 public bool UseGamepad=false;
		[HideInInspector]
		public bool CanMove = true;
		[HideInInspector]
		private bool _Dead = false;
		[HideInInspector]
		public float MaxEnergy=400.0f;
		[HideInInspector]
		public float CurEnergy=400.0f;
		[HideInInspector]
		private float LastSendEnergy;
		[HideInInspector]
		private float LastSendMaxEnergy;
		[HideInInspector]
		public int myTeam=0;
		[HideInInspector]
		public CharacterData Data;
		[HideInInspector]
		private MainCharacterSetupEquipment Setup;
		[HideInInspector]
		public GameObject LeftWeapon;
		[HideInInspector]
		public GameObject RightWeapon;
		[HideInInspector]
		public bool Ready=false;
		[HideInInspector]
		public AudioListener Listener;
		[HideInInspector]
		public string PlayerName = string.Empty;
		[HideInInspector]
		public string PlayerNickName = string.Empty;
		[HideInInspector]
		public int LockedIn = 0;
		[HideInInspector]
		public GameObject LastRoomPosition;
		[HideInInspector]
		public GameObject SpawnPosition;
		[HideInInspector]
		public GameObject BaseArrow;
		[HideInInspector]
		public GameObject StunPlayerIcon;
		[HideInInspector]
		private Health myHealth;
	    [HideInInspector]
		public Light PlayerLight;
		[HideInInspector]
		public static PlayerScript LocalPlayerScript;
		[HideInInspector]
		public GameObject Fog;
		[HideInInspector]
		public GameObject HealthRestoreEffect;
		[HideInInspector]
		public GameObject EnergyRestoreEffect;
		[HideInInspector]
		public GameObject DamageBoostEffect;
		/// <summary>
		/// Number of react prompts now active; EnableReactButton adds one, DisableReactButton
		/// removes one with a floor of 0, and the UI flag ReactIsOn is cleared only at 0.
		/// </summary>
		private int Reactions;
		private bool isLocal;
		[HideInInspector]
		public List<string> Locker = new List<string>();
		[HideInInspector]
		private List<GameObject> LockerObjs = new List<GameObject>();
		[HideInInspector]
		public GameObject PlayerCamera;
		[HideInInspector]
		public Animator PlayerAnim;
		public GameObject Laser;
		public GameObject WeaponSourceL;
		public GameObject WeaponSourceR;
		/// <summary>
		/// isShootingL/R record that input wants a weapon to fire; remote copies get them through
		/// ChangeFire. isShootingLStarted/RStarted record that the effect and energy drain are
		/// actually running.
		/// </summary>
		private bool isShootingL;
		private bool isShootingR;
		public bool isShootingLStarted = false;
		public bool isShootingRStarted = false;
		/// <summary>
		/// Seconds subtracted from the left weapon's fire delay; ChangeFirerate accumulates it and
		/// resets it to 0 whenever it drops below 0.01.
		/// </summary>
		public double ShootingFireRateBoostLeft=0;
		public double ShootingFireRateBoostRight=0;
		/// <summary>
		/// Energy removed on each SpendLeftPower / SpendRightPower tick; StartSpendingPower
		/// overwrites it with the per-tick cost.
		/// </summary>
		private float LosingEnergyL;
		private float LosingEnergyR;
		/// <summary>
		/// True while an offhand item is held for placement; LateUpdate stops both weapons every
		/// frame while it is set.
		/// </summary>
		public bool NoShootPlaceMode=false;
		public EnergyBar EnergyUIBar;
		public bool OnVehicle=false;
		private GameObject TargetFloor;
		/// <summary>
		/// Seconds of dash left; 0 means not dashing. Dashed stays true after the dash ends until
		/// the invoked CanDash clears it, which blocks a new dash.
		/// </summary>
		private float DashTime=0;
		public float DashTimeValue=0.5f;
		public float DashSpeed = 150;
		public bool Dashed=false;
		private float TheDashSpeed;
		private Vector3 DashDir;
		/// <summary>
		/// Direction from SendDirection; a gamepad B press passes it to Dash.
		/// </summary>
		private Vector3 controllerDirection;
		/// <summary>
		/// Vertical (v) and horizontal (h) movement axes; DirectionForAnimation writes them, and
		/// LateUpdate overwrites them from input while CanMove is true.
		/// </summary>
		private float v;
		private float h;
		/// <summary>
		/// Fire flags read only when the UseController preference is 2; the ShootWith* methods and
		/// StopTheShooting set them.
		/// </summary>
		private bool ShootingLeftJoy=false;
		private bool ShootingRightJoy=false;
		/// <summary>
		/// Parallel lists: each push direction lives 0.35 s, counted down in LateUpdate.
		/// </summary>
		private List<Vector3> PushDirections = new List<Vector3>();
		private List<float> PushDirectionsTime = new List<float>();
		private bool GettingPushed=false;
		public bool CantUseItems;
		public bool CantUseSpecial;

		
		/// <summary>
		/// Object currently being placed; while it is non-null, LateUpdate runs only the placement
		/// branch for items.
		/// </summary>
		private GameObject item;
		/// <summary>
		/// Slot index 0-3 of the held item, passed to ItemResetTime and CoolDown when the placement
		/// is confirmed.
		/// </summary>
		private int ItemSlot=0;
		/// <summary>
		/// Children hidden for one second on revival; OnEnable rebuilds the list.
		/// </summary>
		private List<GameObject> PartsOfRobot = new List<GameObject>();
		/// <summary>
		/// Base fire delay for each weapon, read from Item_Base_Rate by DecideWeaponsBullets or
		/// received in DecideWeaponsBulletsNet; ShootingLeft/Right scale it and pass it to
		/// F3DFXController.Fire.
		/// </summary>
		public double ShootingDelaySpeedLeft=0;
		public double ShootingDelaySpeedRight=0;
		private List<string> UniqueEquipmentNames = new List<string>();
		/// <summary>
		/// Per offhand slot, true while that slot is cooling down; index 0-3 matches ITEM 1-4.
		/// </summary>
		public bool[] ItemEnabled;
		private GameObject MyItemSlot;
		
		//Network
		public Quaternion curRotation = Quaternion.identity;
		/// <summary>
		/// Last position and rotation received from the network; non-owned copies move toward these
		/// each LateUpdate.
		/// </summary>
		public Vector3 curPosition;
		/// <summary>
		/// Objects switched on in OnEnable and off in OnDisable, together with this component.
		/// </summary>
		public List<GameObject> EnableObjects = new List<GameObject>();
		
		
		/// <summary>
		/// Besides hiding EnableObjects, calls ChangeMove(false), so both weapons are stopped and
		/// their energy drains cancelled when the component turns off.
		/// </summary>
		void OnDisable () 
		{
			for(int i = 0; i < EnableObjects.Count;i++)
			{
				EnableObjects[i].SetActive(false);
			}
			ChangeMove(false);

		}

		void DestroyPlayer () 
		{
			Destroy(this.gameObject);
		
		}

		void OnEnable()
		{

			// Seeds UnityEngine.Random from the current clock ticks cast to int, so each enable
			// gets a different sequence; that sequence supplies the 0-99 suffix in placed item
			// names.
			System.DateTime Now = System.DateTime.Now;
    		Random.InitState((int)Now.Ticks);

			
			// Detaches the player from any parent so its transform is in world space again.
			transform.parent = null;
			
			for(int i = 0; i < EnableObjects.Count;i++)
			{
				EnableObjects[i].SetActive(true);
			}
			// Rebuilds PartsOfRobot from children that are active now. The AudioListener child and
			// the BuffSkills spawn position are left out so they stay active while
			// DisableEnablePartsRoutine hides the rest; a BuffSkills component on this object is
			// required.
			PartsOfRobot = new List<GameObject>();
			foreach(Transform child in transform)

			{
				if(child.gameObject.activeSelf == true && !child.GetComponent<AudioListener>() && child!= GetComponent<BuffSkills>().SpawnPosition.transform)
				{
					PartsOfRobot.Add(child.gameObject);
				}
			}

			// The fog object is shown only on the owning client.
			if(!isLocal)
			{
				Fog.SetActive(false);

			}
			// OnDisable turned movement off; it comes back on 0.5 s after enabling.
			Invoke("CanPlayerMove",0.5f);


		}

		void OnTriggerEnter (Collider other) 
		{
			// The dungeon room entered last is remembered as a revival fallback; touching a
			// "Drops" object that has CollectItem spawns pickup particles under the
			// "EffectsPosition" child.
			if(other.tag == "Dungeon"  && other.gameObject.GetComponent<Checking>())
			{
				LastRoomPosition = other.gameObject;
			}
			if(other.tag=="Drops")
			{
				if((other.gameObject.GetComponent<CollectItem>()))
				{
					GameObject Added = Instantiate(Resources.Load("ParticlesCrystalPickup") as GameObject,transform.position, Quaternion.identity)as GameObject;
				    Added.transform.SetParent(gameObject.transform.FindChild("EffectsPosition").transform);
				}
			}

			}

		
		/// <summary>
		/// Registers a named object that keeps the player in combat. Only the owner's active copy
		/// stores it; a non-owned copy forwards the call to the owner, and an inactive owner copy
		/// ignores it. Duplicate names are ignored, and the object is looked up with
		/// GameObject.Find when the name is added.
		/// </summary>
		[PunRPC]
		private void AddLock (string name)
		{
			if(isLocal && gameObject.activeSelf)
			{
				if(!Locker.Contains(name))
				{
					if(LockedIn == 0)
					{
						// Started by name so that CheckLocker can stop itself with
						// StopCoroutine("CheckLocker") once LockedIn reaches 0 again.
						StartCoroutine("CheckLocker");

					}
					LockedIn++;
					Locker.Add(name);
					LockerObjs.Add (GameObject.Find(name));
				}
			}
			else if(!isLocal)
			{
				photonView.RPC("AddLock", photonView.owner, name);
			}
		}

		/// <summary>
		/// Every 0.1 s, entries whose object has been destroyed (Unity null) are removed from both
		/// lists and LockedIn is reduced; the loop ends when the count returns to 0.
		/// </summary>
		private IEnumerator CheckLocker ()
		{
		
			while (true)
			{
				yield return new WaitForSeconds(0.1f);
				for(int i = 0; i < LockerObjs.Count ; ++i)

				{
					if(LockerObjs[i] == null)
					{
						LockedIn --;
						Locker.RemoveAt (i);
						LockerObjs.RemoveAt (i);
						if(LockedIn == 0)
						{
							StopCoroutine("CheckLocker");
						}
					}
				}
			}
		}


		/// <summary>
		/// Removes a registered name on the owner and drops the same index from LockerObjs, keeping
		/// the two lists aligned; unknown names are ignored. Non-owned copies forward to the owner.
		/// </summary>
		[PunRPC]
		private void RemoveLock (string name)
		{
			if(isLocal)
			{
			if(Locker.Contains (name))
			{
				LockedIn --;
				int LockerNumber = Locker.IndexOf(name);
				Locker.Remove (name);
				LockerObjs.RemoveAt (LockerNumber);
			}
			}
			else
			{
				photonView.RPC("RemoveLock", photonView.owner, name );
			}
		}




	
		/// <summary>
		/// Both conditions must hold: at least one lock and an "Enemy" target within 40 units
		/// according to RandomTarget. For example, LockedIn of 2 with no enemy near returns false,
		/// so Regenerate still heals.
		/// </summary>
		public bool isInCombat ()
		{
			return LockedIn > 0 && RandomTarget.Targets.IsAnyTargetNear("Enemy",40,transform,true) ;
		}


		/// <summary>
		/// Ignored while dead or while Health reports invincibility. The owner starts Stun unless
		/// the animator already shows Stun or Dead; other copies queue the call to the owner.
		/// </summary>
		private void isStunted ()
		{
			if(!_Dead && !GetComponent<Health>().IsItInvicible())
			{
			if(isLocal)
			{	
				if(!PlayerAnim.GetBool("Stun") && !PlayerAnim.GetBool("Dead"))
				{
					StartCoroutine("Stun");
				}
			}
			else
			{
				RPCManager.RPCS.AddRPC(transform.name, photonView.owner, "isStunted");
			}
			}
		}
		
		/// <summary>
		/// Waits one frame, then checks Stun again, so two Stun starts in the same frame apply only
		/// one. Stun freezes movement and both weapons for 3.5 s, then restores movement 0.5 s
		/// later if still alive, 4 s in all.
		/// </summary>
		public IEnumerator Stun ()
		{
			yield return null;
			// IsDead stops this coroutine by name, which works only because it is always started
			// as StartCoroutine("Stun").
			if(!PlayerAnim.GetBool("Stun"))
			{
			if(gameObject.GetPhotonView().isMine)
			{
				ScoreFlash.Push("STUNNED",Color.red);
			}
			PlayerAnim.SetBool("Stun", true);
			ChangeMove(false);
			StopShootingLeft();
			StopShootingRight();
			PlayerAnim.SetBool("ShootingLeft", false);
			PlayerAnim.SetBool("ShootingRight", false);
			gameObject.SendMessage("StopShooting");
			PlayerAnim.SetBool("Moving", false);
			yield return new WaitForSeconds(3.5f);
			PlayerAnim.SetBool("Stun", false);  
			if(!_Dead && !PlayerAnim.GetBool("Dead"))
			{
			Invoke("CanPlayerMove",0.5f);
			
			}
			}
		}
		[PunRPC]
		void ChangeToDead (bool isHeavy)
		{
			if(CharacterData.Data.isOverWeight)
			{
			}
		}
		[PunRPC]
		void ChangeToNormal (bool isHeavy)
		{
			if(CharacterData.Data.isOverWeight)
			{
			if(CharacterData.Data.isOverWeight && GetComponent<MainCharacterSetupEquipment>().HeavyArmor)
			{
			}
			}
		}
		/// <summary>
		/// Death is handled only on the owner; other copies forward the call. Teleport passes
		/// through to EnableScreen and matters again when Revived is called.
		/// </summary>
		[PunRPC]
		void IsDead (bool Teleport=false)
		{
			if(!_Dead)
			{

			if(isLocal)
			{
				// Counts toward the Untouchable secondary event by one.
				if(EventsController.Events.MySecondaryEvent == EventsController.SecondaryEvents.Untouchable)
				{
					EventsController.Events.AddToSecondaryEvent(1);
				}
				if(Camera.main.GetComponent<CameraFilterPack_Color_GrayScale>())
                {
                    Camera.main.GetComponent<CameraFilterPack_Color_GrayScale>().enabled = true;
                }
				
				// The stun is cancelled first so its timer cannot re-enable movement after death.
				StopCoroutine("Stun");
				PlayerAnim.SetBool("Dead", true);
				PlayerAnim.SetBool("Stun", false);
				// Sent to all clients so every copy shows zero health.
				GetComponent<Health>().photonView.RPC("NewHealth",PhotonTargets.All,0f);
				Reactions = 0;
				// The "Dead" tag makes Regenerate skip healing and keeps the fall check in
				// LateUpdate from firing again.
				ChangeTag("Dead");
				_Dead = true;
				ChangeMove(false);
				photonView.RPC("ChangeToDead",PhotonTargets.All,GetComponent<MainCharacterSetupEquipment>().HeavyArmor);
				// Sent without DontRequireReceiver, so some component on this object is expected
				// to handle EnableScreen.
				gameObject.SendMessage("EnableScreen",Teleport);
				// The team index drops by one when the PlayerTeam preference is nonzero and stays
				// 0 otherwise; for example PlayerTeam 2 gives index 1, and 1 and 0 both give index
				// 0. The Give* methods below use the same mapping.
				if(PlayerPrefs.GetInt("PlayerTeam") !=0)
				{
					PointSystem.Points.SendMessage("AddPlayerDeath",PlayerPrefs.GetInt("PlayerTeam") -1);
				}
				else
				{
					PointSystem.Points.SendMessage("AddPlayerDeath",PlayerPrefs.GetInt("PlayerTeam"));
				}
				// Drains all remaining energy with no popup, leaving CurEnergy at 0.
				LoseEnergyWithoutShowing (CurEnergy);
				
				
				StopShootingLeft();
				StopShootingRight();
				PlayerAnim.SetBool("ShootingLeft", false);
				PlayerAnim.SetBool("ShootingRight", false);
				gameObject.SendMessage("StopShooting");
				PlayerAnim.SetBool("Moving", false);
				PlayerAnim.SetFloat("Vertical", 0);
			
			}

			else
			{
				photonView.RPC("IsDead", photonView.owner,Teleport);
			}
		}
		}
		
		/// <summary>
		/// The owner adds team points and one kill, and skips both when PointSystem.Points does not
		/// exist; other copies queue the call to the owner.
		/// </summary>
		private void GivePoint (int Points)
		{
			if(isLocal)
			{
				if(PointSystem.Points)
				{
				if(PlayerPrefs.GetInt("PlayerTeam") !=0)
				{
					PointSystem.Points.AddTeamPoint(PlayerPrefs.GetInt("PlayerTeam")-1, Points);
					PointSystem.Points.SendMessage("AddPlayerKill",PlayerPrefs.GetInt("PlayerTeam")-1);
				}
				else
				{
					PointSystem.Points.AddTeamPoint(PlayerPrefs.GetInt("PlayerTeam"), Points);
					PointSystem.Points.SendMessage("AddPlayerKill",PlayerPrefs.GetInt("PlayerTeam"));
				}
				}
			}
			else
			{
				RPCManager.RPCS.AddRPC(transform.name, photonView.owner, "GivePoint",Points);
			}
		}

		/// <summary>
		/// The owner raises the "CreaturesKills3" stat by 1; other copies queue the call to the
		/// owner.
		/// </summary>
		private void GiveEliteKill()
		{
			if(isLocal)
			{
				GameStats.AllTheStats.IncreaseStat("CreaturesKills3", 1);
			}
			else
			{
				RPCManager.RPCS.AddRPC(transform.name, photonView.owner, "GiveEliteKill");
			}
		}

		/// <summary>
		/// Sent without DontRequireReceiver, so a component handling InvisibleOff is expected on
		/// this object.
		/// </summary>
		private void DisableInvisbility()
		{
			gameObject.SendMessage("InvisibleOff");
		}


		private void GiveHealthLost (int HealthLost)
		{
			if(isLocal)
			{
				// While the armor ability is active and the ITEM 5 bar is full, taking damage
				// tells every client to end invisibility before the lost health is recorded.
				if(GetComponent<MainCharacterSetupEquipment>().AbilityInUse)
				{
					if(GameObject.Find("ITEM 5").GetComponent<EnergyBar>().valueCurrent == GameObject.Find("ITEM 5").GetComponent<EnergyBar>().valueMax)
					{
						RPCManager.RPCS.AddRPC(transform.name, PhotonTargets.All, "DisableInvisbility");
					}

				}
				if(PointSystem.Points)
				{
				if(PlayerPrefs.GetInt("PlayerTeam") !=0)
				{
					PointSystem.Points.AddPlayerHealthLost(PlayerPrefs.GetInt("PlayerTeam")-1, HealthLost);
				}
				else
				{
					PointSystem.Points.AddPlayerHealthLost(PlayerPrefs.GetInt("PlayerTeam"), HealthLost);
				}
				}
			}
			else
			{
				RPCManager.RPCS.AddRPC(transform.name, photonView.owner, "GiveHealthLost",HealthLost);
			}
		}
		/// <summary>
		/// Heal totals go to the same team index as GivePoint; other copies forward to the owner.
		/// </summary>
		private void GiveHeal (int Healing)
		{
			if(isLocal)
			{
			if(PlayerPrefs.GetInt("PlayerTeam") !=0)
			{
			PointSystem.Points.AddPlayerHeal(PlayerPrefs.GetInt("PlayerTeam")-1, Healing);
			}
			else
			{
			PointSystem.Points.AddPlayerHeal(PlayerPrefs.GetInt("PlayerTeam"), Healing);
			}
			}
			else
			{
				RPCManager.RPCS.AddRPC(transform.name, photonView.owner, "GiveHeal",Healing);
			}
		}
		private void GiveEnergyHeal (int Healing)
		{
			if(isLocal)
			{
				if(PlayerPrefs.GetInt("PlayerTeam") !=0)
				{
				PointSystem.Points.AddPlayerEnergyHeal(PlayerPrefs.GetInt("PlayerTeam")-1, Healing);
				}
				else
				{
				PointSystem.Points.AddPlayerEnergyHeal(PlayerPrefs.GetInt("PlayerTeam"), Healing);
				}
			}
			else
			{
				RPCManager.RPCS.AddRPC(transform.name, photonView.owner, "GiveEnergyHeal",Healing);
			}
		}
		private void GiveDam (int Damage)
		{
			if(isLocal)
			{
				if(PointSystem.Points)
				{
				if(PlayerPrefs.GetInt("PlayerTeam") !=0)
				{
				PointSystem.Points.AddPlayerDam(PlayerPrefs.GetInt("PlayerTeam")-1, Damage);
				}
				else
				{
				PointSystem.Points.AddPlayerDam(PlayerPrefs.GetInt("PlayerTeam"), Damage);
				}
				}
			}
			else
			{
				RPCManager.RPCS.AddRPC(transform.name, photonView.owner, "GiveDam",Damage);
			}
		}

		/// <summary>
		/// Invoked 4.5 s after revival, ending the "NotTargetTable" period.
		/// </summary>
		private void ChageTagToPlayer ()
		{
			ChangeTag("Player");
		}


		private void CanPlayerMove ()
		{
			ChangeMove (true);
		}
		
		/// <summary>
		/// Revival is handled only on the owner; other copies forward the call. The owner refills
		/// energy, optionally teleports, hides its parts for one second, spawns an effect, then
		/// replays the part hiding on other clients through RevivedNet.
		/// </summary>
		[PunRPC]
		void Revived (bool Teleport=false)
		{
			if(_Dead)
			{
				
			if(isLocal)
			{
				photonView.RPC("ChangeToNormal",PhotonTargets.All,GetComponent<MainCharacterSetupEquipment>().HeavyArmor);
				if(Camera.main.GetComponent<CameraFilterPack_Color_GrayScale>())
                {
                    Camera.main.GetComponent<CameraFilterPack_Color_GrayScale>().enabled = false;
                }
				// Movement stays off during revival; DisableEnablePartsRoutine re-enables it 1.5 s
				// later.
				ChangeMove(false);
				PlayerAnim.SetBool("Dead" ,false);
				
				_Dead = false;
				FullEnergy();
				// A teleport puts the player 2 units behind SpawnPosition, else 2 units behind
				// LastRoomPosition, else at (0,2,0).
				if(Teleport)
				{
				if(SpawnPosition != null)
				{
					gameObject.transform.position = SpawnPosition.transform.position - SpawnPosition.transform.forward*2;

				}
				else if (LastRoomPosition !=null)
				{
					gameObject.transform.position = LastRoomPosition.transform.position - LastRoomPosition.transform.forward*2;
				}
				else
				{
					gameObject.transform.position = new Vector3(0,2,0);

				}

				}
				// Keeps the player tagged "NotTargetTable" for 4.5 s, until ChageTagToPlayer runs.
				ChangeTag("NotTargetTable");
				StartCoroutine(DisableEnablePartsRoutine());
				SpawnEffect();
				Invoke("ChageTagToPlayer",4.5f);
				photonView.RPC("RevivedNet",PhotonTargets.Others, Teleport);
			}

			else
			{
				photonView.RPC("Revived", photonView.owner,Teleport);
			}
		}
		}
		/// <summary>
		/// Replays the hide/show of parts on the other clients; because the routine ends with
		/// CanPlayerMove, those copies also get CanMove set to true.
		/// </summary>
		[PunRPC]
		void RevivedNet (bool Teleport)
		{
		
		

				StartCoroutine(DisableEnablePartsRoutine());

				}
		void SpawnEffect ()
		{
			// Networked instantiate, group 0, 3.8 units above the player, so every client sees the
			// effect.
			GameObject Spawning = PhotonNetwork.Instantiate ("CharacterSpawn_v2", transform.position + new Vector3(0,3.8f,0),Quaternion.identity,0);

		}
		
		/// <summary>
		/// Hides every part, waits one second, shows them again, then allows movement 0.5 s later.
		/// </summary>
		IEnumerator DisableEnablePartsRoutine()
		{
			for(int i = 0; i < PartsOfRobot.Count;i++)
			{
				PartsOfRobot[i].SetActive(false);
			}
			yield return new WaitForSeconds(1);
			for(int i = 0; i < PartsOfRobot.Count;i++)
			{
				PartsOfRobot[i].SetActive(true);
			}
			Invoke("CanPlayerMove",0.5f);


			
		}
		
		
		
		/// <summary>
		/// Only the owner's copy, or one whose viewID is 0, counts prompts and turns on the shared
		/// UI react flag.
		/// </summary>
		[PunRPC]
		void EnableReactButton ()
		{
			if(isLocal || photonView.viewID ==0)
			{
			Reactions ++;
			GameObject.Find("_UI_Elements").GetComponent<UI_Elements>().ReactIsOn = true;
			
			}
		}
		[PunRPC]
		void DisableReactButton ()
		{
			if(isLocal || photonView.viewID ==0)
			{
			
				Reactions --;
				if(Reactions < 0)
				{
					Reactions= 0;
				}
			if(Reactions == 0)
			{
				GameObject.Find("_UI_Elements").GetComponent<UI_Elements>().ReactIsOn = false;
			}
			
			}
		}

		/// <summary>
		/// Returns whether the action control is held: F when the UseController preference is 0,
		/// gamepad A when it is 1, false for any other value or while dead. A held press during an
		/// active prompt can also end invisibility.
		/// </summary>
		public bool HoldingAction()
		{
			
			bool HoldingButton=false;
			
			if(!_Dead)
			{
			if(isLocal || photonView.viewID ==0)
			{
				if(PlayerPrefs.GetInt("UseController") ==0)
				{
					HoldingButton = Input.GetKey(KeyCode.F);
				}
				else if (PlayerPrefs.GetInt("UseController") ==1)
				{
					HoldingButton = ControllerInputsV2.ControllerInputs.IsInput("A", "Pressed");

				}

				if(HoldingButton == true)
				{
					if(Reactions > 0)
					{
						
						if(GetComponent<MainCharacterSetupEquipment>().AbilityInUse)

							{
								// Applies only when the equipped body item ID starts with "201",
								// the armor ability is active, and the ITEM 5 bar is full; every
								// client is then told to end invisibility.
								if(CharacterData.Data.chara.Equiped_Body_Item_ID.Substring(0,3) =="201")
								{
								
								if(GameObject.Find("ITEM 5").GetComponent<EnergyBar>().valueCurrent == GameObject.Find("ITEM 5").GetComponent<EnergyBar>().valueMax)
								{
									RPCManager.RPCS.AddRPC(transform.name, PhotonTargets.All, "DisableInvisbility");
								}
								
							}
							}
							
							


					}
				}
			}
			}
			
			return HoldingButton;
		}
		/// <summary>
		/// Same rules as HoldingAction, but true only on the frame the key or button goes down.
		/// </summary>
		public bool PressAction()
		{
			bool PressButton =false;
			if(!_Dead)
			{
			if(isLocal || photonView.viewID ==0)
			{
				if(PlayerPrefs.GetInt("UseController") ==0)
				{
					PressButton = Input.GetKeyDown(KeyCode.F);
				}
				else if (PlayerPrefs.GetInt("UseController") ==1)
				{
					PressButton = ControllerInputsV2.ControllerInputs.IsInput("A", "Down");

				}

				if(PressButton == true)
				{
					if(Reactions > 0)
					{
						
						if(GetComponent<MainCharacterSetupEquipment>().AbilityInUse)
							{
								if(CharacterData.Data.chara.Equiped_Body_Item_ID.Substring(0,3) =="201")
								{
								
								if(GameObject.Find("ITEM 5").GetComponent<EnergyBar>().valueCurrent == GameObject.Find("ITEM 5").GetComponent<EnergyBar>().valueMax)
								{
									RPCManager.RPCS.AddRPC(transform.name, PhotonTargets.All, "DisableInvisbility");
								}
								
							}
							}
							
							


					}
				}
			}
			}
			return PressButton;
		}

		
		/// <summary>
		/// Sets the team on whichever copy receives it; the owner rebroadcasts it to others as a
		/// buffered RPC so players who join later receive it too.
		/// </summary>
		private void AssignTeam (int TeamId = 0)
		{
			myTeam = TeamId;

			if(isLocal)
			{
				//AssignTeam
				RPCManager.RPCS.AddRPC(transform.name, PhotonTargets.OthersBuffered, "AssignTeam", TeamId);
				
			}
		}

		/// <summary>
		/// Coroutine start. The owner waits 0.5 s, reads weapon data (except in test mode), starts
		/// the one-second Regenerate and, inside a room, enables the audio listener and sets the
		/// fog. Ready is set last, so LateUpdate ignores input until this finishes.
		/// </summary>
		IEnumerator Start()
		{

			gameObject.SendMessage("StartRunning");
			myHealth = GetComponent<Health>();
			Data = CharacterData.Data;
			if(isLocal)
			{
				Setup = GetComponent<MainCharacterSetupEquipment>();
				yield return new WaitForSeconds(.5f);
				if(!SocketManagerV2.ZENRELORSockets.isTestMode)
				{

				DecideWeaponsBullets();
				}
				InvokeRepeating("Regenerate",0,1.0f);
				if(PhotonNetwork.room !=null)
				{

			if(Listener)
			{
							Listener.gameObject.SetActive(true);

				Listener.enabled = true;
			}
					
				// Fog is shown unless the room's "GameType" property is "2" or the dungeon is
				// marked sci-fi.
				if(PhotonNetwork.room.customProperties["GameType"].ToString() != "2" && (!DungeonStats.DunStats.itIsScifi))
				{
						Fog.SetActive(true);

				}
				else
				{
					Fog.SetActive(false);

				}
				}

			}
			else
			{
				// Non-owned copies hide "FlashXp", receive NotLocal (only when viewID is nonzero
				// and not in test mode), and turn off their listener and fog.
				transform.FindChild("FlashXp").gameObject.SetActive(false);

				 	if(photonView.viewID !=0)
				{
					if(!SocketManagerV2.ZENRELORSockets.isTestMode)
					{

					SendMessage("NotLocal");
				    }
				}

				if(Listener)
				{
					Listener.enabled = false;

				
				}
				Fog.SetActive(false);


			}
			// A copy with viewID 0 also gets a listener and regeneration; IsInvoking keeps it from
			// starting a second repeating Regenerate when the owner branch already did.
			if(photonView.viewID ==0)
			{
				if(Listener)
			    {
							Listener.gameObject.SetActive(true);

				Listener.enabled = true;
			    }
				if( !IsInvoking("Regenerate"))
				{
					InvokeRepeating("Regenerate",0,1.0f);
				}
			}
			Ready = true;
		}
		
		/// <summary>
		/// The character at index 4 of each equipped weapon item ID is parsed as a digit and cast
		/// to F3DFXType; for example, a '3' there selects enum value 3. Fire delays come from
		/// Item_Base_Rate at the index of the equipped UID in Item_Unigue_ID, so that UID must be
		/// present.
		/// </summary>
		void DecideWeaponsBullets ()
		{
			int LeftId = System.Convert.ToInt32(CharacterData.Data.chara.Equiped_L_Weapon_Item_ID.Substring(4,1));
			
			int RigtId = System.Convert.ToInt32(CharacterData.Data.chara.Equiped_R_Weapon_Item_ID.Substring(4,1));
			
			LeftWeapon.GetComponent<F3DFXController>().DefaultFXType = (F3DFXType)LeftId;
			RightWeapon.GetComponent<F3DFXController>().DefaultFXType = (F3DFXType)RigtId;



			ShootingDelaySpeedLeft = double.Parse(CharacterData.Data.Inv_Items.Item_Base_Rate[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_L_Weapon_Item_UID)]);
			ShootingDelaySpeedRight =double.Parse(CharacterData.Data.Inv_Items.Item_Base_Rate[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_R_Weapon_Item_UID)]);
			
			if(PhotonNetwork.connected)
			{
				if(PhotonNetwork.inRoom)
				{
					// Sent only while connected and in a room, so other clients use the same
					// effect types and delays.
					photonView.RPC("DecideWeaponsBulletsNet",PhotonTargets.Others,LeftId,RigtId,ShootingDelaySpeedLeft,ShootingDelaySpeedRight);
				}
			}
		}
		[PunRPC]
		void DecideWeaponsBulletsNet (int LeftId,int RigtId, double firerateL,double firerateR)
		{
			
			LeftWeapon.GetComponent<F3DFXController>().DefaultFXType = (F3DFXType)LeftId;
			RightWeapon.GetComponent<F3DFXController>().DefaultFXType = (F3DFXType)RigtId;
			ShootingDelaySpeedLeft = firerateL;
			ShootingDelaySpeedRight = firerateR;
		}
		
		/// <summary>
		/// Runs every second. Health is healed only outside combat, when not tagged "Dead" and not
		/// already full. Energy refills whenever the player is alive and below max, including
		/// during combat.
		/// </summary>
		void Regenerate ()
		{
			if(!isInCombat() && tag != "Dead" && !myHealth.IsFull())
			{
				// Heal = (base + base × (PlayerRegenerationMod/100 + PlayerSkillsMods[11])) / 40,
				// rounded to one decimal; for example, base 100 with a combined factor of 0.2
				// gives 120 / 40 = 3.0.
				float regen = (float)System.Math.Round((CharacterData.Data.chara.PlayerRegenerationBase + CharacterData.Data.chara.PlayerRegenerationBase * ((CharacterData.Data.chara.PlayerRegenerationMod/100) + CharacterData.Data.chara.PlayerSkillsMods[11])) / 40,1);
				gameObject.SendMessage("HealWithoutShow", regen);
			}
		

			if(!_Dead && CurEnergy < MaxEnergy)
			{
				// Energy uses PlayerSkillsMods[13] and divides by 20 instead of 40, so the same
				// base 100 and factor 0.2 give 6.0 energy per second.
				GiveEnergy((float)System.Math.Round((CharacterData.Data.chara.PlayerRegenerationBase+ CharacterData.Data.chara.PlayerRegenerationBase * ((CharacterData.Data.chara.PlayerRegenerationMod/100) + CharacterData.Data.chara.PlayerSkillsMods[13])) / 20,1));
			}
		}
		/// <summary>
		/// The RPC renames the object on every client including this one; PlayerName is stored only
		/// here.
		/// </summary>
		void RenameIt (string newName)
	{
			photonView.RPC("RenameItNet",PhotonTargets.All, newName)	;
			PlayerName = newName;
	}

		/// <summary>
		/// Every copy stores the nickname, but only the owner relays it, so receivers do not send
		/// it back.
		/// </summary>
		void GiveNickName (string newNickname)
		{


			PlayerNickName = newNickname;

			if(photonView.isMine)
			{
				//Send message
				RPCManager.RPCS.AddRPC(transform.name, PhotonTargets.Others, "GiveNickName", newNickname);
				
			}
		}

		[PunRPC]
		void RenameItNet (string newname)
	{
			// Weapon source names get the new name prepended each time; renaming "A" and then "B"
			// turns "SourceL" into "ASourceL" and then "BASourceL".
			gameObject.name = newname;
			WeaponSourceL.name = newname + WeaponSourceL.name;
			WeaponSourceR.name = newname + WeaponSourceR.name;
		
	}




	/// <summary>
	/// Decides ownership before anything else runs. With a photonView, isLocal follows isMine;
	/// without one, the instance is local. Test mode (SocketManagerV2 on "_CharacterLocalData")
	/// forces isLocal and takes over LocalPlayerScript, and the "Tutorial" scene forces isLocal
	/// only.
	/// </summary>
	void Awake ()
	{
		if(photonView)
		{
				isLocal = photonView.isMine;
				if(photonView.isMine && LocalPlayerScript ==null)
				{
				LocalPlayerScript = this;
				}
		}

		else
		{
				isLocal=true;
				if(LocalPlayerScript ==null)
				{
				LocalPlayerScript = this;
				}

		}
		if(GameObject.Find("_CharacterLocalData").GetComponent<SocketManagerV2>().isTestMode)
		{
				isLocal = true;
				LocalPlayerScript = this;
		}
		if(Application.loadedLevelName =="Tutorial")
		{
			isLocal =true;
		}


		// Finds the first child named "TargetFloor"; setting i to childCount ends the loop at that
		// match.
		for(int i = 0; i < transform.childCount;i++)
		{
			if(transform.GetChild(i).name =="TargetFloor")

			{
				TargetFloor = transform.GetChild(i).gameObject;

				i = transform.childCount;
			}
		}

			PlayerAnim = gameObject.GetComponent<Animator>();
			// With exactly two animator layers, layer 1 gets full weight.
			if(PlayerAnim.layerCount ==2)
			{
				PlayerAnim.SetLayerWeight(1,1.0f);
			}

			if(gameObject.transform.FindChild("BaseArrow"))
			{
				BaseArrow = gameObject.transform.FindChild("BaseArrow").gameObject;
				
			}
				// Tints the base arrow with SelectChar.ParticleColors[ownerId - 1], so owner 1
				// gets the first color; this runs only in a room when "_SelectRoom" exists.
				if(BaseArrow && PhotonNetwork.inRoom && GameObject.Find("_SelectRoom"))
			{


				BaseArrow.GetComponent<Renderer>().material.SetColor ("_TintColor", GameObject.Find("_SelectRoom").GetComponent<SelectChar>().ParticleColors[photonView.ownerId-1]); 
			}

	}
	
	/// <summary>
	/// Reports whether a unique equipment name is now registered; AddUnique allows duplicates, and
	/// RemovedUnique removes one occurrence per call.
	/// </summary>
	public bool HaveUsedUnique (string equipName)
	{
		return UniqueEquipmentNames.Contains(equipName);

	}
	

	void AddUnique (string Name)
	{
		UniqueEquipmentNames.Add(Name);


	}
	void RemovedUnique (string Name)
	{
		if(UniqueEquipmentNames.Contains(Name))
		{
			UniqueEquipmentNames.Remove(Name);
		}
	}

	/// <summary>
	/// The single switch for movement. True sends StartMoving. False clears the Moving flag, stops
	/// both weapons, clears both shooting flags and sends StopShooting and StopMoving; every
	/// message tolerates a missing receiver.
	/// </summary>
	public void ChangeMove (bool newValue)
	{

		CanMove = newValue;


		if(CanMove)
		{
				gameObject.SendMessage("StartMoving", SendMessageOptions.DontRequireReceiver)	;
			
		}
		else
		{
			PlayerAnim.SetBool("Moving", false);
			StopShootingLeft();
			StopShootingRight();
			PlayerAnim.SetBool("ShootingLeft", false);
			PlayerAnim.SetBool("ShootingRight", false);
			gameObject.SendMessage("StopShooting", SendMessageOptions.DontRequireReceiver)	;
			gameObject.SendMessage("StopMoving", SendMessageOptions.DontRequireReceiver)	;
			
		}
			
	}

	/// <summary>
	/// Starts the left weapon once per fire request: nothing happens unless isShootingL is true and
	/// the weapon is not already started. Delay = base − base × PlayerFirerateMod/100 − boost, with
	/// a floor of 40% of base.
	/// </summary>
	void ShootingLeft ()
	{
		if(!isShootingLStarted)
		{
			if(isShootingL)
			{
					float RotationValue = PlayerPrefs.GetFloat("ZenreLorCameraRotationSpeed");
						gameObject.SendMessage("StartShooting", SendMessageOptions.DontRequireReceiver);
						isShootingLStarted=true;

								// Stops any running fire loop before Fire restarts it with the
								// newly computed delay.
								LeftWeapon.GetComponent<F3DFXController>().Stop();

						double curValue =ShootingDelaySpeedLeft - (ShootingDelaySpeedLeft * (CharacterData.Data.chara.PlayerFirerateMod/100)) - ShootingFireRateBoostLeft;
						// Example: base 0.5, PlayerFirerateMod/100 of 0.2 and boost 0.05 give 0.5
						// − 0.1 − 0.05 = 0.35, above the 0.2 floor; a boost of 0.3 would give 0.1,
						// which is raised to 0.2.
						if(curValue < (ShootingDelaySpeedLeft*0.4))
						{
						curValue = (ShootingDelaySpeedLeft*0.4);
							
						
						}
						
								LeftWeapon.GetComponent<F3DFXController>().Fire((float)curValue);
						
						if(isLocal)
						{
								// Only the owner spends energy: the equipped weapon's
								// Item_Base_Energy grows by PlayerSkillsMods[0] for non-healing
								// weapons or [2] for healing ones, so a cost of 10 with a mod of
								// 0.1 becomes 11.
								LosingEnergyL = float.Parse(CharacterData.Data.Inv_Items.Item_Base_Energy[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_L_Weapon_Item_UID)]);
							if(GetComponent<MainCharacterSetupEquipment>().MyHealWeaponOptionsLeft == MainCharacterSetupEquipment.HealOptions.None)
							{
								LosingEnergyL += LosingEnergyL * CharacterData.Data.chara.PlayerSkillsMods[0];
							}
							else
							{
								LosingEnergyL += LosingEnergyL * CharacterData.Data.chara.PlayerSkillsMods[2];
							}
								
								// FlameRed is charged continuously: both the amount and the
								// interval are scaled by this frame's deltaTime, roughly the cost
								// per second. Other weapons are charged the full cost once per
								// shot delay.
								if(LeftWeapon.GetComponent<F3DFXController>().DefaultFXType == F3DFXType.FlameRed)
								{
									StartSpendingPower(LosingEnergyL * 1 * Time.deltaTime,1 * Time.deltaTime,true);

								}
								else
								{
									StartSpendingPower (LosingEnergyL, (float)curValue, true);
								}
						}
				}	
			}
	}

	/// <summary>
	/// Mirror of ShootingLeft for the right weapon, using its own delay, boost, heal option and
	/// drain invoke.
	/// </summary>
	void ShootingRight ()
	{
		if(!isShootingRStarted)
		{
			if(isShootingR)
			{
				

						gameObject.SendMessage("StartShooting", SendMessageOptions.DontRequireReceiver)	;
						isShootingRStarted=true;
						
						RightWeapon.GetComponent<F3DFXController>().Stop();

						double curValue =ShootingDelaySpeedRight - (ShootingDelaySpeedRight * (CharacterData.Data.chara.PlayerFirerateMod/100)) - ShootingFireRateBoostRight;
						if(curValue < (ShootingDelaySpeedRight*0.4))
						{
						curValue = (ShootingDelaySpeedRight*0.4);
							
						
						}

						RightWeapon.GetComponent<F3DFXController>().Fire((float)(curValue));
						if(isLocal)
						{
								LosingEnergyR = float.Parse(CharacterData.Data.Inv_Items.Item_Base_Energy[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_R_Weapon_Item_UID)]);
							if(GetComponent<MainCharacterSetupEquipment>().MyHealWeaponOptionsRight == MainCharacterSetupEquipment.HealOptions.None)
							{
								LosingEnergyR += LosingEnergyR * CharacterData.Data.chara.PlayerSkillsMods[0];
							}
							else
							{
								LosingEnergyR += LosingEnergyR * CharacterData.Data.chara.PlayerSkillsMods[2];
							}
								
							if(RightWeapon.GetComponent<F3DFXController>().DefaultFXType == F3DFXType.FlameRed)
								{
									StartSpendingPower(LosingEnergyR * 1 * Time.deltaTime,1 * Time.deltaTime,false);

								}
								else
								{
								StartSpendingPower (LosingEnergyR, (float)curValue, false);
								}
						}
				}	
			}
	}
	/// <summary>
	/// Invoked every 0.2 s on the owner once FullEnergy has run; it sends an update only when
	/// something changed since the last send.
	/// </summary>
	private void SyncEnergy () 
	{
		if(CurEnergy != LastSendEnergy || LastSendMaxEnergy != MaxEnergy)
		{
			LastSendEnergy = CurEnergy;
			LastSendMaxEnergy = MaxEnergy;
			photonView.RPC("AssignEnergy",PhotonTargets.Others, LastSendEnergy, LastSendMaxEnergy);
		}
	}

	/// <summary>
	/// Receives the owner's energy; CurEnergy is clamped to this copy's own MaxEnergy before the
	/// bar shows it as a truncated integer.
	/// </summary>
	[PunRPC]
	void AssignEnergy (float theEnergy, float maxEnergy)
	{
		CurEnergy = theEnergy;
		if(CurEnergy > MaxEnergy)
		{
			CurEnergy = MaxEnergy;
		}
		
		if(EnergyUIBar)
		{
			EnergyUIBar.valueCurrent = (int)CurEnergy;
			
		}
	}

	/// <summary>
	/// Replaces any running drain for that side. The repeat delay is 0, so the first charge happens
	/// at once, when firing starts.
	/// </summary>
	void StartSpendingPower (float cost,float time,bool Left)
	{
		if(Left)
		{
			LosingEnergyL= cost;
			if(IsInvoking("SpendLeftPower"))
			{
				CancelInvoke("SpendLeftPower");
			}
			InvokeRepeating("SpendLeftPower",0,time);
		}
		else
		{
			LosingEnergyR= cost;
			if(IsInvoking("SpendRightPower"))
			{
				CancelInvoke("SpendRightPower");
			}
			InvokeRepeating("SpendRightPower",0,time);
		}

	}
	#region Stoping
	/// <summary>
	/// Acts only if the left weapon was started. It stops the effect, sends stop and despawn
	/// messages into the current turret socket, has the owner relay the stop to others, and cancels
	/// the left drain.
	/// </summary>
	void StopShootingLeft ()
	{
		if(isShootingLStarted)
		{
			isShootingLStarted = false;
			LeftWeapon.GetComponent<F3DFXController>().Stop();
			LeftWeapon.GetComponent<F3DFXController>().TurretSocket[LeftWeapon.GetComponent<F3DFXController>().curSocket].BroadcastMessage("StopFiring", SendMessageOptions.DontRequireReceiver);
			LeftWeapon.GetComponent<F3DFXController>().TurretSocket[LeftWeapon.GetComponent<F3DFXController>().curSocket].BroadcastMessage("OnDespawn", SendMessageOptions.DontRequireReceiver);
			LeftWeapon.GetComponent<F3DFXController>().TurretSocket[LeftWeapon.GetComponent<F3DFXController>().curSocket].BroadcastMessage("Despawn", SendMessageOptions.DontRequireReceiver);
			LeftWeapon.GetComponent<F3DFXController>().TurretSocket[LeftWeapon.GetComponent<F3DFXController>().curSocket].BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
			 	
				if(isLocal)
				{
					RPCManager.RPCS.AddRPC(transform.name, PhotonTargets.Others, "StopShootingLeft");
				}

				StopSpendingPower(true);
		}
	}

	/// <summary>
	/// Mirror of StopShootingLeft for the right weapon.
	/// </summary>
	void StopShootingRight ()
	{
		if(isShootingRStarted)
		{
			isShootingRStarted = false;
			RightWeapon.GetComponent<F3DFXController>().Stop();
			RightWeapon.GetComponent<F3DFXController>().TurretSocket[RightWeapon.GetComponent<F3DFXController>().curSocket].BroadcastMessage("StopFiring", SendMessageOptions.DontRequireReceiver);
			RightWeapon.GetComponent<F3DFXController>().TurretSocket[RightWeapon.GetComponent<F3DFXController>().curSocket].BroadcastMessage("OnDespawn", SendMessageOptions.DontRequireReceiver);
			RightWeapon.GetComponent<F3DFXController>().TurretSocket[RightWeapon.GetComponent<F3DFXController>().curSocket].BroadcastMessage("Despawn", SendMessageOptions.DontRequireReceiver);
			RightWeapon.GetComponent<F3DFXController>().TurretSocket[RightWeapon.GetComponent<F3DFXController>().curSocket].BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
			if(isLocal)
				{
					RPCManager.RPCS.AddRPC(transform.name, PhotonTargets.Others, "StopShootingRight");
				}
				
				StopSpendingPower(false);
		}
	}
	#endregion
	/// <summary>
	/// Cancels only the chosen side's repeating drain; the other weapon keeps charging.
	/// </summary>
	void StopSpendingPower (bool Left)
	{
		if(Left)
		{
			CancelInvoke("SpendLeftPower");
		}
		else
		{
			CancelInvoke("SpendRightPower");
		}
	}

	void SpendLeftPower ()
	{
		LoseEnergy (LosingEnergyL);
	}
	void SpendRightPower ()
	{
		LoseEnergy (LosingEnergyR);
	}

	/// <summary>
	/// Adds changeValue × base delay (rounded to two decimals) to each side's boost; negative
	/// values shrink it. Example: base 0.5 with changeValue 0.2 adds 0.1. A boost below 0.01 is
	/// reset to 0.
	/// </summary>
	[PunRPC]
	public void ChangeFirerate (float changeValue)
	{
			double rateAddLeft = ShootingDelaySpeedLeft * changeValue;
			double rateAddRight = ShootingDelaySpeedRight * changeValue;
			
			
			rateAddLeft = System.Math.Round((float)rateAddLeft,2);
				rateAddRight = System.Math.Round((float)rateAddRight,2);
					ShootingFireRateBoostLeft += rateAddLeft;
					ShootingFireRateBoostRight += rateAddRight;

			if(ShootingFireRateBoostLeft <0.01)
			{
					ShootingFireRateBoostLeft=0;
			}
			if(ShootingFireRateBoostRight <0.01)
			{
					ShootingFireRateBoostRight=0;
			}
		  // A weapon that is already firing is restarted with the new delay and its energy drain
		  // is recomputed, so the change takes effect without releasing the trigger.
		  if(isShootingLStarted)
		  {
			
				LeftWeapon.GetComponent<F3DFXController>().Stop();
						if(isLocal)
						{
						StopSpendingPower(true);
						}
					double curValue =ShootingDelaySpeedLeft - ShootingFireRateBoostLeft;
						if(curValue < (ShootingDelaySpeedLeft*0.4))
						{
						curValue = (ShootingDelaySpeedLeft*0.4);
						}
					LeftWeapon.GetComponent<F3DFXController>().Fire((float)curValue);
					
					
								LosingEnergyL = float.Parse(CharacterData.Data.Inv_Items.Item_Base_Energy[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_L_Weapon_Item_UID)]);
							if(GetComponent<MainCharacterSetupEquipment>().MyHealWeaponOptionsLeft == MainCharacterSetupEquipment.HealOptions.None)
							{
								LosingEnergyL += LosingEnergyL * CharacterData.Data.chara.PlayerSkillsMods[0];
							}
							else
							{
								LosingEnergyL += LosingEnergyL * CharacterData.Data.chara.PlayerSkillsMods[2];
							}
								
								
							if(LeftWeapon.GetComponent<F3DFXController>().DefaultFXType == F3DFXType.FlameRed)
								{
									StartSpendingPower(LosingEnergyL * 1 * Time.deltaTime,1 * Time.deltaTime,true);

								}
								else
								{
									StartSpendingPower (LosingEnergyL, (float)curValue, true);
								}
				}
				if(isShootingRStarted)
		  {
								RightWeapon.GetComponent<F3DFXController>().Stop();
						if(isLocal)
						{
						StopSpendingPower(false);
						}
						double curValue =ShootingDelaySpeedRight - ShootingFireRateBoostRight;
						
						if(curValue < (ShootingDelaySpeedRight *0.4))
						{
						curValue = (ShootingDelaySpeedRight*0.4);
						}
					RightWeapon.GetComponent<F3DFXController>().Fire((float)curValue);
								LosingEnergyR = float.Parse(CharacterData.Data.Inv_Items.Item_Base_Energy[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_R_Weapon_Item_UID)]);
							if(GetComponent<MainCharacterSetupEquipment>().MyHealWeaponOptionsRight == MainCharacterSetupEquipment.HealOptions.None)
							{
								LosingEnergyR += LosingEnergyR * CharacterData.Data.chara.PlayerSkillsMods[0];
							}
							else
							{
								LosingEnergyR += LosingEnergyR * CharacterData.Data.chara.PlayerSkillsMods[2];
							}
								
								if(RightWeapon.GetComponent<F3DFXController>().DefaultFXType == F3DFXType.FlameRed)
								{
									StartSpendingPower(LosingEnergyR * 1 * Time.deltaTime,1 * Time.deltaTime,false);

								}
								else
								{
									StartSpendingPower (LosingEnergyR, (float)curValue, false);
								}
				}
		// Only the owner relays the change to others, so receiving copies do not send it back.
		if(isLocal)
		{
			RPCManager.RPCS.AddRPC(transform.name, PhotonTargets.Others, "ChangeFirerate",changeValue);
		}
	
	}
	/// <summary>
	/// Sets Jump and clears it after a near-zero wait (about one frame), acting as a one-frame
	/// pulse.
	/// </summary>
	IEnumerator JumpAnimation ()
	{

		PlayerAnim.SetBool("Jump" ,true);
		yield return new WaitForSeconds(0.001f);
		PlayerAnim.SetBool("Jump" ,false);
	}

	/// <summary>
	/// Run every LateUpdate by the owner when the room's GameType is "2". Other players on a
	/// different nonzero team are tagged "Enemy" and asked to create a health bar if they have
	/// none.
	/// </summary>
	void FindPlayers ()
	{
		GameObject[] Players =GameObject.FindGameObjectsWithTag("Player");
			for(int i  = 0; i < Players.Length;i++)
			{
				if(Players[i] != gameObject && Players[i] != null)
				{
						if(Players[i].GetComponent<PlayerScript>()&& Players[i].GetComponent<PlayerScript>().myTeam != myTeam && Players[i].GetComponent<PlayerScript>().myTeam != 0)
						{

							Players[i].tag = "Enemy";
							if(!Players[i].GetComponent<Health>().SecUIBar)

							{
								Players[i].SendMessage("MakeBar");
							}
						}
				}
		}

	}

		/// <summary>
		/// The owner writes position then rotation. The reader takes two values and assigns each by
		/// its runtime type name, so either order fills curPosition and curRotation.
		/// </summary>
		void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			stream.SendNext(this.transform.position);
			stream.SendNext(this.transform.rotation);
		}
		else if (stream.isReading)
		{
			System.Object ReadThis =stream.ReceiveNext();
			if(ReadThis.GetType().ToString().Trim() == "UnityEngine.Vector3")
			{
				 curPosition = (Vector3)ReadThis;

				
			}
			if(ReadThis.GetType().ToString().Trim() == "UnityEngine.Quaternion")
			{
				curRotation =(Quaternion)ReadThis;
			}

			ReadThis =stream.ReceiveNext();
			if(ReadThis.GetType().ToString().Trim() == "UnityEngine.Vector3")
			{
				 curPosition = (Vector3)ReadThis;
			}
			if(ReadThis.GetType().ToString().Trim() == "UnityEngine.Quaternion")
			{
				curRotation =(Quaternion)ReadThis;
			}
			
		}
}

	/// <summary>
	/// The tag changes on every copy, this one included, only when the ChangeTagNet RPC arrives,
	/// not at once.
	/// </summary>
	void ChangeTag (string newTag)
	{
		photonView.RPC("ChangeTagNet",PhotonTargets.All, newTag);
	}
	[PunRPC]
	void ChangeTagNet (string newTag)
	{
		gameObject.tag = newTag;
	}
	/// <summary>
	/// MaxEnergy = round(base) + round(base × (PlayerEnergyMod/100 + PlayerSkillsMods[12])); for
	/// example, base 400 with a factor of 0.1 gives 400 + 40 = 440, and CurEnergy is set to match.
	/// </summary>
	void FullEnergy ()
	{
		if(photonView.viewID ==0)
		{
			MaxEnergy = Mathf.RoundToInt(CharacterData.Data.chara.PlayerEnergyBase)+ Mathf.RoundToInt(CharacterData.Data.chara.PlayerEnergyBase * ((CharacterData.Data.chara.PlayerEnergyMod/100) + CharacterData.Data.chara.PlayerSkillsMods[12]));

			CurEnergy = MaxEnergy;
			
			if(EnergyUIBar)
			{
				EnergyUIBar.valueMax = (int)MaxEnergy;
				EnergyUIBar.valueCurrent = (int)CurEnergy;
				
			}
		}
		else if(isLocal)
		{
			MaxEnergy = Mathf.RoundToInt(CharacterData.Data.chara.PlayerEnergyBase)+ Mathf.RoundToInt(CharacterData.Data.chara.PlayerEnergyBase * ((CharacterData.Data.chara.PlayerEnergyMod/100) + CharacterData.Data.chara.PlayerSkillsMods[12]));

			CurEnergy = MaxEnergy;
			
			if(EnergyUIBar)
			{
				EnergyUIBar.valueMax = (int)MaxEnergy;
				EnergyUIBar.valueCurrent = (int)CurEnergy;
				
			}
			
			RPCManager.RPCS.AddRPC(transform.name,PhotonTargets.Others,"FullEnergyNet",MaxEnergy);
		}
		else
		{
			RPCManager.RPCS.AddRPC(transform.name,photonView.owner,"FullEnergyNet",MaxEnergy);			
		}
		
		// Starts the 0.2 s SyncEnergy loop only once per owner.
		if(isLocal && !IsInvoking("SyncEnergy"))
		{
			InvokeRepeating ("SyncEnergy",0f,0.2f);
		}
		
		
	}
	
	/// <summary>
	/// Sets both the maximum and the current energy to the received value and updates the bar.
	/// </summary>
	void FullEnergyNet (float newMaxEnergy)
	{
		MaxEnergy = newMaxEnergy;
		
		CurEnergy = MaxEnergy;
		
		if(EnergyUIBar)
		{
			EnergyUIBar.valueMax = (int)MaxEnergy;
			EnergyUIBar.valueCurrent = (int)CurEnergy;
		}
	}
	
	
	/// <summary>
	/// Subtracts and floors at 0; the bar shows the truncated integer, so 12.7 shows as 12.
	/// </summary>
	void LoseEnergy (float Energy)
	{
	
	
	CurEnergy -= (Energy);
		if(CurEnergy < 0)
		{
			CurEnergy = 0;
		}
		if(EnergyUIBar)
		{
			EnergyUIBar.valueCurrent = (int)CurEnergy;
		}
	}
	
	/// <summary>
	/// Same arithmetic and bar update as LoseEnergy; IsDead uses this one to empty the pool.
	/// </summary>
	void LoseEnergyWithoutShowing (float Energy)
	{
		CurEnergy -= (Energy);
		if(CurEnergy < 0)
		{
			CurEnergy = 0;
		}
		if(EnergyUIBar)
		{
			EnergyUIBar.valueCurrent = (int)CurEnergy;
			
		}
	}
	
	/// <summary>
	/// Does nothing at full energy. On the owner or a viewID 0 copy it adds and clamps; for
	/// example, 395 + 10 with max 400 becomes 400. Other copies forward the request to the owner.
	/// </summary>
	void GiveEnergy(float Energy)
	{
		if(CurEnergy == MaxEnergy)
		{
			return;
		}
		if(photonView.viewID ==0)
			{
				float TheAddedEnergy = Energy;
	
				if(CurEnergy + TheAddedEnergy > MaxEnergy)
				{
					TheAddedEnergy = MaxEnergy - CurEnergy;
				}
	
				
				CurEnergy += Energy;
				
				if(CurEnergy > MaxEnergy)
				{
					CurEnergy = MaxEnergy;
				}
	
				if(EnergyUIBar)
				{
					EnergyUIBar.valueCurrent = (int)CurEnergy;
					
				}
				
				
				
			}
			else if(isLocal)
			{
					float TheAddedEnergy = Energy;
	
				if(CurEnergy + TheAddedEnergy > MaxEnergy)
				{
					TheAddedEnergy = MaxEnergy - CurEnergy;
				}
	
				CurEnergy += Energy;
				
				if(CurEnergy > MaxEnergy)
				{
					CurEnergy = MaxEnergy;
				}
				if(EnergyUIBar)
				{
					EnergyUIBar.valueCurrent = (int)CurEnergy;
					
				}
				
			}
			else
			{
				RPCManager.RPCS.AddRPC(transform.name,photonView.owner,"GiveEnergy",Energy);
			}
	}
	
	/// <summary>
	/// Returns the energy actually gained and shows it as a blue "+N" popup on the owner; for
	/// example, at 395/400 a request of 10 returns 5 and shows "+5". It returns 0 at full energy,
	/// and non-owned copies return the requested amount after forwarding it.
	/// </summary>
	public float GiveEnergyAndShow(float Energy)
	{

		if(CurEnergy == MaxEnergy)
		{
			return 0;
		}
		
		float TheAddedEnergy = Energy;

		if(isLocal)
			{
	
				if(CurEnergy + TheAddedEnergy > MaxEnergy)
				{
					TheAddedEnergy = MaxEnergy - CurEnergy;
				}
	
				CurEnergy += Energy;
				
				if(CurEnergy > MaxEnergy)
				{
					CurEnergy = MaxEnergy;
				}
				if(EnergyUIBar)
				{
					EnergyUIBar.valueCurrent = (int)CurEnergy;

					
				}
				//Show floating text
				if(TheAddedEnergy >0)
				{
				ScoreFlash.Push("+" + (Mathf.RoundToInt(TheAddedEnergy)).ToString(),Color.blue);
				}
				
				
			}
			else
			{
				RPCManager.RPCS.AddRPC(transform.name,photonView.owner,"GiveEnergyAndShow",Energy);
			}
	return TheAddedEnergy;
	}
	
	/// <summary>
	/// Adds and clamps on whichever copy receives it, with no ownership check.
	/// </summary>
	void GiveEnergyNet(float Energy)
	{
		if(CurEnergy == MaxEnergy)
		{
			return;
		}
		
		CurEnergy += Energy;
		
		if(CurEnergy > MaxEnergy)
		{
			CurEnergy = MaxEnergy;
		}
		if(EnergyUIBar)
		{
			EnergyUIBar.valueCurrent = (int)CurEnergy;
			
		}
		
	}
	
	/// <summary>
	/// Adds a fraction of MaxEnergy on any copy; for example, 0.25 of 400 adds 100. Only the owner
	/// shows the popup.
	/// </summary>
	public void GiveEnergyByPerAndShow (float EnergyPer)
	{
		if(CurEnergy == MaxEnergy)
		{
			return;
		}
		
		float TheAddedEnergy = (MaxEnergy * EnergyPer);
		
		if(CurEnergy + TheAddedEnergy > MaxEnergy)
				{
					TheAddedEnergy = MaxEnergy - CurEnergy;
				}
		CurEnergy += (MaxEnergy * EnergyPer);
		
		if(CurEnergy > MaxEnergy)
		{
			CurEnergy = MaxEnergy;
		}
		if(EnergyUIBar)
		{
			EnergyUIBar.valueCurrent = (int)CurEnergy;
			
		}
		if(isLocal)
		{
			if(TheAddedEnergy >0)
			{
			ScoreFlash.Push("+" + (Mathf.RoundToInt(TheAddedEnergy)).ToString(),Color.blue);
			}
			
		}
	}
	
	/// <summary>
	/// Percentage version without a popup; does nothing at full energy.
	/// </summary>
	void GiveEnergyByPer (float EnergyPer)
	{
		if(CurEnergy == MaxEnergy)
		{
			return;
		}
		
		CurEnergy += (MaxEnergy * EnergyPer);
		
		if(CurEnergy > MaxEnergy)
		{
			CurEnergy = MaxEnergy;
		}
		if(EnergyUIBar)
		{
			EnergyUIBar.valueCurrent = (int)CurEnergy;
			
		}
	}
	/// <summary>
	/// Received from the owner's LateUpdate so that remote copies know which weapon wants to fire.
	/// </summary>
	[PunRPC]
	void ChangeFire (bool newValue, bool Left)
	{
		if(Left)
		{
			isShootingL = newValue;
		}
		
		else
			{
			isShootingR = newValue;
		}
	}

	/// <summary>
	/// A dash starts only while Moving is set, no dash is running, and the cooldown has ended. It
	/// sets the direction and duration, computes the speed, spawns the effect and asks the camera
	/// for blur.
	/// </summary>
	void Dash (Vector3 moveDirection)
	{

		if(PlayerAnim.GetBool("Moving") && DashTime == 0 &&!Dashed)
		{
			DashDir = moveDirection;
			DashTime = DashTimeValue;
			// In the editor the speed is DashSpeed × (1 + factor), capped at 2.4 × DashSpeed. In
			// builds it is 3 × DashSpeed × (1 + factor), capped at 4 ×. Example: DashSpeed 150 and
			// factor 0.5 give 675 in builds, capped to 600, and 225 in the editor.
			if(Application.isEditor)
			{
				TheDashSpeed = DashSpeed;
				TheDashSpeed += TheDashSpeed * ((Data.chara.PlayerSpeedMod/100) + Data.chara.PlayerSkillsMods[17]);
				if(TheDashSpeed > 2.4f*DashSpeed)
				{
					TheDashSpeed = DashSpeed * 2.4f;
				}
			}
			else
			{
				TheDashSpeed = DashSpeed *3.0f ;
				TheDashSpeed += TheDashSpeed * ((Data.chara.PlayerSpeedMod/100) + Data.chara.PlayerSkillsMods[17]);

				if(TheDashSpeed > 4f*DashSpeed)
				{
					TheDashSpeed = DashSpeed * 4f;

				}

			}

		Dashed=true;
		// Inside a room the effect is network-instantiated so every client sees it; offline it is
		// a plain local instance.
		if(PhotonNetwork.room !=null)
		{
			GameObject Spawning = PhotonNetwork.Instantiate ("DashEffect", transform.position,Quaternion.identity,0);
		}
		else
		{
			GameObject Spawning = Instantiate (Resources.Load("DashEffect"),transform.position,Quaternion.identity) as GameObject;

		}

		if(PlayerCamera !=null)
		{
			PlayerCamera.BroadcastMessage("EnableBlur",SendMessageOptions.DontRequireReceiver);
		}

		}

	}

	/// <summary>
	/// Invoked when the dash cooldown ends, allowing Dash again.
	/// </summary>
	void CanDash ()
	{
		Dashed=false;

	}

	/// <summary>
	/// Fills the UI "DashBar" from 0 in 0.1 s steps as a percentage of time; for example, time 2
	/// adds 5 per step. Without a local UI it ends at once; without the bar it just waits time
	/// seconds.
	/// </summary>
	IEnumerator RefillingDash (float time)
	{

		if(!PlayerUI.TheLocalUi)
				{
					StopCoroutine("RefillingDash");
					yield break;
				}
		if(PlayerUI.TheLocalUi.transform.FindChild("DashBar"))
		{
			
		EnergyBar DashBar =PlayerUI.TheLocalUi.transform.FindChild("DashBar").GetComponent<EnergyBar>();
		DashBar.valueCurrent = 0;
		float CurrentValue = 0;
		do
		{

			yield return new WaitForSeconds(0.1f);
			CurrentValue += 0.1f;
			DashBar.valueCurrent = (int)((CurrentValue /time)*100);

		}while(DashBar.valueCurrent < DashBar.valueMax);
		DashBar.valueCurrent = DashBar.valueMax;
		}
		else
		{
			yield return new WaitForSeconds(time);

		}
	}

	void SendDirection (Vector3 newDirection)
	{
		controllerDirection = newDirection;
	}
	/// <summary>
	/// Forwards the axes to GiveMovementAxis and stores them in v and h.
	/// </summary>
	public void DirectionForAnimation (Vector2 DirectionForAnimation)
	{
		gameObject.SendMessage("GiveMovementAxis", DirectionForAnimation, SendMessageOptions.DontRequireReceiver);
		v = DirectionForAnimation.y;
		h = DirectionForAnimation.x;
	}
	public void ShootWithLeft ()
	{
		ShootingLeftJoy=true;
		ShootingRightJoy=false;
	}
	public void ShootWithRight ()
	{
		ShootingLeftJoy=false;
		ShootingRightJoy=true;
	}
	public void ShootWithBoth ()
	{
		ShootingLeftJoy =true;
		ShootingRightJoy=true;
	}
	public void StopTheShooting ()
	{
		ShootingLeftJoy=false;
		ShootingRightJoy=false;	
	}

	/// <summary>
	/// Each push adds a direction that lasts 0.35 s; LateUpdate adds up all live pushes into one
	/// movement.
	/// </summary>
	void Pushed (Vector3 direction)
	{

		PushDirections.Add (direction);
		PushDirectionsTime.Add (0.35f);
		GettingPushed= true;
	}

	/// <summary>
	/// Per-frame driver. Non-owned copies only follow network state. The owner runs dash, pushes
	/// and input-mode switching, then returns early if dead, not ready or stunned; next come the
	/// chat check, axes, firing, Moving flags, and then the profile keys, item placement and slot
	/// keys.
	/// </summary>
	void LateUpdate ()

	{
		if(!gameObject.activeSelf ||OnVehicle)
		{

			return;
		}
		if(photonView.isMine)
		{
			Vector3 Position = transform.position;
			// Falling below y = −15 kills the owner with teleport; the "Dead" tag check stops this
			// from firing again every frame.
			if(Position.y <-15 && tag != "Dead")
			{
			
			IsDead(true);
			}
		}
	
	

			if(!isLocal && photonView.viewID !=0)
		{
			// A dead remote copy snaps to the received transform. Otherwise it moves 8 × deltaTime
			// of the remaining gap each frame; for example, at 60 fps that is about 13% of the
			// distance.
			if(PlayerAnim.GetBool("Dead"))
			{
				transform.position = curPosition;
				transform.rotation = curRotation;
			}
			else
			{
				// During "OnCutscene", a copy riding a MovingPlatform (grandparent) follows at a
				// rate scaled by that platform's speed (pointA to pointB distance / TimeAnim). Any
				// other cutscene copy follows only x and z.
				if(transform.tag != "OnCutscene")
				{
					transform.position = Vector3.Lerp(transform.position, curPosition, Time.deltaTime *8);
				}
				else
				{
					if(transform.parent != null && transform.parent.parent != null && transform.parent.parent.gameObject.GetComponent<MovingPlatform>())
					{
						transform.position = Vector3.Lerp(transform.position, curPosition, Time.deltaTime * Time.deltaTime * (Vector3.Distance(transform.parent.parent.gameObject.GetComponent<MovingPlatform>().pointA.transform.position,transform.parent.parent.gameObject.GetComponent<MovingPlatform>().pointB.transform.position)/transform.parent.parent.gameObject.GetComponent<MovingPlatform>().TimeAnim));

					}
					else
					{
						transform.position = new Vector3 (curPosition.x,transform.position.y,curPosition.z);
					}
				}
				transform.rotation = Quaternion.Lerp(transform.rotation, curRotation, Time.deltaTime *8);
			}


			
		}



		else
		{

			// The local player keeps the dash bar visible.
			if(PlayerUI.TheLocalUi && PlayerUI.TheLocalUi.transform.FindChild("DashBar"))
			{
					if(!PlayerUI.TheLocalUi.transform.FindChild("DashBar").gameObject.activeSelf)
					{
					PlayerUI.TheLocalUi.transform.FindChild("DashBar").gameObject.SetActive(true);
					}
			}


		// While DashTime remains, the player moves along DashDir through
		// CharacterController.SimpleMove and the timer counts down by real frame time.
		if(DashTime >0)
		{
			GetComponent<CharacterController>().SimpleMove(DashDir * TheDashSpeed *Time.deltaTime);
			DashTime -= (1*Time.deltaTime);
		}
		else
		{
			// When the dash ends, the blur is removed and the cooldown scheduled; the IsInvoking
			// and Dashed checks make this happen once per dash.
			DashTime = 0;
			//after the dash invoke can dash function
			if( !IsInvoking("CanDash") && Dashed)
			{
				if(PlayerCamera)
				{
					PlayerCamera.BroadcastMessage("DisableBlur",SendMessageOptions.DontRequireReceiver);
				}
				// The cooldown comes from ArmorDashRegen at the index where the body item ID's
				// first three characters appear in ArmorID. The refill bar duration is that value
				// × (1 + PlayerSkillsMods[16]).
				float RegenDash = GetComponent<MainCharacterSetupEquipment>().ArmorDashRegen[System.Array.IndexOf(GetComponent<MainCharacterSetupEquipment>().ArmorID,CharacterData.Data.chara.Equiped_Body_Item_ID.Substring(0,3))];
				
				RegenDash += RegenDash * CharacterData.Data.chara.PlayerSkillsMods[16];
				StartCoroutine("RefillingDash",RegenDash);
				
				// CanDash is scheduled after the armor's ArmorDashRegen seconds read from the same
				// index.
				Invoke("CanDash",GetComponent<MainCharacterSetupEquipment>().ArmorDashRegen[System.Array.IndexOf(GetComponent<MainCharacterSetupEquipment>().ArmorID,CharacterData.Data.chara.Equiped_Body_Item_ID.Substring(0,3))]);
			}

		}

		// Live push directions are added together and their timers counted down; expired entries
		// are removed, and GettingPushed clears when none remain.
		if(GettingPushed)
		{
			Vector3 Result= Vector3.zero;
			for(int i = 0; i < PushDirections.Count; i ++)
			{
				Result += PushDirections[i];

				PushDirectionsTime[i] -= (1 * Time.deltaTime);
				if(PushDirectionsTime[i] <=0)
				{
					PushDirections.RemoveAt(0);

					PushDirectionsTime.RemoveAt(0);
					i --;
					if(PushDirectionsTime.Count ==0)
					{
						GettingPushed = false;
					}
				}

			}
			// Each axis of the summed push is capped at 200 in the positive direction before it is
			// applied through SimpleMove.
			float maxSpeeds= 200;
			if(Result.x > maxSpeeds)
			{
				Result = new Vector3 (maxSpeeds,Result.y,Result.z);
			}
			if(Result.y > maxSpeeds)
			{
				Result = new Vector3 (Result.x,maxSpeeds,Result.z);
			}
			if(Result.z > maxSpeeds)
			{
				Result = new Vector3 (Result.x,Result.y,maxSpeeds);
			}
			GetComponent<CharacterController>().SimpleMove(Result * Time.deltaTime);

		}
		
		
		// In gamepad mode, Space switches the preference back to keyboard (0); in keyboard mode, a
		// gamepad A press read through IsInputSecret switches to gamepad (1).
		if(PlayerPrefs.GetInt("UseController") ==1)
		{
			if(ControllerInputsV2.ControllerInputs.IsInput("B", "Down") && PlayerAnim.GetBool("Moving"))
			{
				Dash (controllerDirection);
			}
			if(Input.GetKeyDown (KeyCode.Space))
			{
				PlayerPrefs.SetInt("UseController",0);
			}
		}
		else
			{
				//Checking For Pad
				if(ControllerInputsV2.ControllerInputs.IsInputSecret("A","Down"))
				{
					PlayerPrefs.SetInt("UseController",1);
					
				}
				
			}

		//If player has an armor ability
		if(GetComponent<MainCharacterSetupEquipment>().AbilityInUse && GameObject.Find("ITEM 5") && GameObject.Find("ITEM 5").GetComponent<EnergyBar>().valueCurrent == GameObject.Find("ITEM 5").GetComponent<EnergyBar>().valueMax )
			{
				// While the armor ability is active and the ITEM 5 bar is full, pressing either
				// fire control tells every client to end invisibility.
				if(PlayerPrefs.GetInt("UseController") ==0 && Input.GetMouseButton(0) || PlayerPrefs.GetInt("UseController") ==1 && ControllerInputsV2.ControllerInputs.IsInput("LT", "Pressed") )
				{
					RPCManager.RPCS.AddRPC(transform.name, PhotonTargets.All, "DisableInvisbility");
				}
				if(PlayerPrefs.GetInt("UseController") ==0 && Input.GetMouseButton(1) || PlayerPrefs.GetInt("UseController") ==1 && ControllerInputsV2.ControllerInputs.IsInput("RT", "Pressed") )
				{
					RPCManager.RPCS.AddRPC(transform.name, PhotonTargets.All, "DisableInvisbility");
				}

			}


		// The stun icon mirrors the animator's Stun flag every frame, even while dead or not
		// ready.
		StunPlayerIcon.SetActive(PlayerAnim.GetBool("Stun"));

		// Nothing below runs while dead, before Start has finished, or while stunned.
		if(_Dead || !Ready || PlayerAnim.GetBool("Stun"))
		{
			
			return;
		}
		
		if(isLocal)
		{
			// In rooms whose "GameType" property is "2", enemy tagging by team runs every frame.
			if(PhotonNetwork.connected && PhotonNetwork.room != null && PhotonNetwork.room.customProperties["GameType"].ToString() == "2")
			{
				FindPlayers();
			}
			
		}
		
		
		//If click in Chat box stop moviement

		if(GameObject.Find("InputField") && isLocal)
		{
			// While the chat field has focus, movement and shooting stop and the frame ends, so
			// typed keys do not act as controls; when focus leaves, StartMoving is sent again if
			// CanMove.
			if(GameObject.Find("InputField").GetComponent<InputField>().isFocused)

			{
				PlayerAnim.SetBool("Moving", false);
				gameObject.SendMessage("StopMoving", SendMessageOptions.DontRequireReceiver);
				if(PlayerAnim.GetBool("ShootingLeft"))
				{
					
					StopShootingLeft();
					PlayerAnim.SetBool("ShootingLeft", false);
					
				}

				if(PlayerAnim.GetBool("ShootingRight"))
				{
					StopShootingRight();
					PlayerAnim.SetBool("ShootingRight", false);
					gameObject.SendMessage("StopShooting");
				}
				
				return;
				
			}
			else
				{
					if(CanMove)
					{
						gameObject.SendMessage("StartMoving", SendMessageOptions.DontRequireReceiver);
					}
				
			}
			
		}

		
		// Keyboard axes are read raw; gamepad axes get a ±0.2 dead zone; without CanMove both
		// become 0. The vertical dead zone is applied again afterwards, whatever set v.
		if(CanMove)
		{
			
			if(PlayerPrefs.GetInt("UseController") ==0)
			{
				v = Input.GetAxisRaw("Vertical");
				h = Input.GetAxisRaw("Horizontal");
			}
			else if(PlayerPrefs.GetInt("UseController") ==1)
			{
				v = Input.GetAxisRaw("VerticalCon");
				if(v < 0.2f && v > -0.2f)
				{
					v = 0;
				}
				h = Input.GetAxisRaw("HorizontalCon");
				if(h < 0.2f && h > -0.2f)
				{
					h = 0;
				}

			}
		}
		else
			{
				
				v = 0;
				h = 0;
			}
		if(v < 0.2f && v > -0.2f)
		{
			v = 0;
		}


		
		if(PlayerAnim.GetBool("Stun"))
		{
			
			return;
		}
		
		if(CanMove &&!_Dead)
		{

			// Fire input is read only when not placing an item and the world map is closed, or
			// when no minimap exists.
			if(!NoShootPlaceMode)
			{
				if(ZenreLorMap.TheMiniMap !=null &&!ZenreLorMap.TheMiniMap.WorldMap.activeSelf || ZenreLorMap.TheMiniMap == null)
						{
						
								// The left fire control is left mouse (preference 0), LT (1) or
								// ShootingLeftJoy (2). Firing starts only if CurEnergy covers the
								// weapon's base energy cost and the weapon is not already firing,
								// so ChangeFire is sent once per press.
								if(PlayerPrefs.GetInt("UseController") ==0 && Input.GetMouseButton(0) 
									||(PlayerPrefs.GetInt("UseController") ==1 && (ControllerInputsV2.ControllerInputs.IsInput("LT", "Pressed") )|| (PlayerPrefs.GetInt("UseController") ==2 && ShootingLeftJoy))) 

									//Can shoot when: Press Left Click && more energy than the cost of that gun && is not already shooting (to prevent sending same RPC too many times)
									{
										if(CurEnergy >= float.Parse(CharacterData.Data.Inv_Items.Item_Base_Energy[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_L_Weapon_Item_UID)]) && !isShootingL)
										{
											bool theValue = true;
											bool Left = true;
											
											
											if(PhotonNetwork.connected)
											{
												photonView.RPC("ChangeFire",PhotonTargets.Others, theValue,Left);
											}
											
											
											
											PlayerAnim.SetBool("ShootingLeft", theValue);
											isShootingL=theValue;
										}

									}

								// Firing stops when the control is released or energy falls below
								// the cost. StopShooting is sent only when the right weapon is not
								// wanted either, so the shared shooting state stays on while one
								// weapon still fires.
								if(PlayerPrefs.GetInt("UseController") ==0 && !Input.GetMouseButton(0) 
									||(PlayerPrefs.GetInt("UseController") ==1 && !ControllerInputsV2.ControllerInputs.IsInput("LT", "Pressed") ) || (PlayerPrefs.GetInt("UseController") ==2 && !ShootingLeftJoy || CurEnergy < float.Parse(CharacterData.Data.Inv_Items.Item_Base_Energy[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_L_Weapon_Item_UID)]))) 
									{
										if(isShootingL)
										{
											bool theValue = false;
											bool Left = true;

											if(PhotonNetwork .connected)
											{
												photonView.RPC("ChangeFire",PhotonTargets.Others, theValue,Left);
											}
											StopShootingLeft();

											if(PlayerPrefs.GetInt("UseController") ==0 && !Input.GetMouseButton(1) 
												||(PlayerPrefs.GetInt("UseController") ==1 && !ControllerInputsV2.ControllerInputs.IsInput("RT", "Pressed")) || ((PlayerPrefs.GetInt("UseController") ==2) && !ShootingRightJoy || CurEnergy < float.Parse(CharacterData.Data.Inv_Items.Item_Base_Energy[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_R_Weapon_Item_UID)])))
			{
				gameObject.SendMessage("StopShooting");


			}
											PlayerAnim.SetBool("ShootingLeft", theValue);
											isShootingL=theValue;
										}
					}
				
					// Right weapon start, same rules as the left: right mouse, RT or
					// ShootingRightJoy, enough energy, and not already firing.
					if(PlayerPrefs.GetInt("UseController") ==0 && Input.GetMouseButton(1)  
						||( PlayerPrefs.GetInt("UseController") ==1 &&(ControllerInputsV2.ControllerInputs.IsInput("RT", "Pressed")) || (PlayerPrefs.GetInt("UseController") ==2 && ShootingRightJoy)))
									{
										if(CurEnergy >= float.Parse(CharacterData.Data.Inv_Items.Item_Base_Energy[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_R_Weapon_Item_UID)]) && !isShootingR)
										{
											bool theValue = true;
											bool Left = false;
											
											
											if(PhotonNetwork.connected)
											{
												photonView.RPC("ChangeFire",PhotonTargets.Others, theValue,Left);
											}
											
											PlayerAnim.SetBool("ShootingRight", theValue);
											isShootingR=theValue;
										}
										
									}
					
					// Right weapon stop; StopShooting is sent only when the left weapon is not
					// wanted either.
					if(PlayerPrefs.GetInt("UseController") ==0 && !Input.GetMouseButton(1)  
						||(PlayerPrefs.GetInt("UseController") ==1 && !ControllerInputsV2.ControllerInputs.IsInput("RT", "Pressed")) || (PlayerPrefs.GetInt("UseController") ==2 && !ShootingRightJoy || CurEnergy < float.Parse(CharacterData.Data.Inv_Items.Item_Base_Energy[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_R_Weapon_Item_UID)]))) 
															{
																if(isShootingR)
																{
																	StopShootingRight();
																	bool theValue = false;
																	bool Left = false;
																	
																	if(PhotonNetwork.connected)
																	{
																		photonView.RPC("ChangeFire",PhotonTargets.Others, theValue,Left);
																	}
																	if(PlayerPrefs.GetInt("UseController") ==0 && !Input.GetMouseButton(0)  
																		||(PlayerPrefs.GetInt("UseController") ==1 && !ControllerInputsV2.ControllerInputs.IsInput("LT", "Pressed") ) || ((PlayerPrefs.GetInt("UseController") ==2) && !ShootingLeftJoy || CurEnergy < float.Parse(CharacterData.Data.Inv_Items.Item_Base_Energy[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_L_Weapon_Item_UID)])))
			{
				gameObject.SendMessage("StopShooting");

			}
																	PlayerAnim.SetBool("ShootingRight", theValue);
																	isShootingR=theValue;
																}
													}
									


								/////Raycast shooting
								if(isShootingL || isShootingR)
								{
									// In mouse mode, while either weapon fires, the player turns
									// to face the point where the mouse ray meets a horizontal
									// plane at the player's height.
									if(PlayerPrefs.GetInt("UseController") ==0)
									{
										Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
										Plane groundPlane = new Plane(Vector3.up, transform.position );
										float rayLength;
										if(groundPlane.Raycast(mouseRay,out rayLength))
										{
											Vector3 pointToLook= mouseRay.GetPoint(rayLength);
											Quaternion TempTransformHit = Quaternion.LookRotation(pointToLook -transform.position);
													TempTransformHit.x = transform.rotation.x;
													transform.rotation = TempTransformHit;
											}
									}
								}
							}
				}
			
			
			// Because the dead zone already removed |v| < 0.2, any nonzero v ends with Moving set
			// whatever ShootingLeft is; for example, v = 0.2 falls to the final else.
			if(v != 0)
			{
				
				if(v > 0.2f && PlayerAnim.GetBool("ShootingLeft"))
				{
					if(!PlayerAnim.GetBool("Moving"))
						{

						PlayerAnim.SetBool("Moving", true);
						}
				}
				else if(v > 0.2f && !PlayerAnim.GetBool("ShootingLeft"))
				{
					if(!PlayerAnim.GetBool("Moving"))
						{
						
						PlayerAnim.SetBool("Moving", true);
						}
				}
				
				else if(v < -0.2f && PlayerAnim.GetBool("ShootingLeft"))
				{
					if(!PlayerAnim.GetBool("Moving"))
						{
						
						PlayerAnim.SetBool("Moving", true);
						}
				}
				else if(v < -0.2f && !PlayerAnim.GetBool("ShootingLeft"))
				{
					if(!PlayerAnim.GetBool("Moving"))
						{
						
						PlayerAnim.SetBool("Moving", true);
						}
				}
				else if(v < 0.2f && v > -0.2f && h == 0)
				{
					if(PlayerAnim.GetBool("Moving"))
						{
							
							PlayerAnim.SetBool("Moving", false);
						}
				}
				else
					{
					
					if(!PlayerAnim.GetBool("Moving"))
						{
						
						PlayerAnim.SetBool("Moving", true);
						}
					
				}
				
				
			}
			
			else if(h == 0)
			{
				
				
				
				// Both axes at zero clear Moving; a horizontal-only input sets it.
				if(PlayerAnim.GetBool("Moving"))
				{
					
					
					PlayerAnim.SetBool("Moving", false);
				}
			}
			//Horizontal only
			else
			{
				if(PlayerAnim.GetBool("ShootingLeft"))
				{
					if(!PlayerAnim.GetBool("Moving"))
						{
						
						PlayerAnim.SetBool("Moving", true);
						}
				}
				else if( !PlayerAnim.GetBool("ShootingLeft") && !PlayerAnim.GetBool("Moving"))
				{
					PlayerAnim.SetBool("Moving", true);
				}
				
				
			}
			
				// Drains are cancelled whenever the animator no longer shows that weapon shooting,
				// so energy stops even if the stop path was skipped.
				if(!PlayerAnim.GetBool("ShootingLeft") && IsInvoking("SpendLeftPower"))
			{
				CancelInvoke("SpendLeftPower");
			}
			if(!PlayerAnim.GetBool("ShootingRight") && IsInvoking("SpendRightPower"))
			{
				CancelInvoke("SpendRightPower");
				
			}
		}

		else
		{
			
			// Without movement, every frame clears Moving, stops any weapon still flagged as
			// shooting, cancels its drain and sends StopShooting.
			if(PlayerAnim.GetBool("Moving"))
				{
					PlayerAnim.SetBool("Moving", false);
				}
			if(PlayerAnim.GetBool("ShootingLeft") )
				{
					PlayerAnim.SetBool("ShootingLeft", false);
					StopShootingLeft();
					if(IsInvoking("SpendLeftPower"))
					{
						CancelInvoke("SpendLeftPower");
					}
				}

				if(PlayerAnim.GetBool("ShootingRight"))
				{
					PlayerAnim.SetBool("ShootingRight", false);
					StopShootingRight();
					if(IsInvoking("SpendRightPower"))
					{
						CancelInvoke("SpendRightPower");
					}
				}
				gameObject.SendMessage("StopShooting");

		}


		//if profiling window is on
		if(ChangeProfiles.ProfilerChange != null && ChangeProfiles.ProfilerChange.ProfileUiHolder != null && ChangeProfiles.ProfilerChange.ProfileUiHolder.transform.GetChild(0).gameObject.activeSelf)
		{
						//catch keyboard input and use that
						if(DungeonStats.DunStats.PlaceWindowPc)
				{
					// While the profile window is open, the placement window is hidden, keyboard
					// keys 1-5 equip profiles 0-4, and the frame ends before any item keys are
					// read.
					DungeonStats.DunStats.PlaceWindowPc.transform.parent.gameObject.SetActive(false);
				}
							if(PlayerPrefs.GetInt("UseController") ==0 &&Input.GetKeyDown (KeyCode.Alpha1))
								{
									ChangeProfiles.ProfilerChange.EquipProfile(0);
								}
				
				if(PlayerPrefs.GetInt("UseController") ==0 &&Input.GetKeyDown (KeyCode.Alpha2))
								{
									ChangeProfiles.ProfilerChange.EquipProfile(1);
								}

				if(PlayerPrefs.GetInt("UseController") ==0 &&Input.GetKeyDown (KeyCode.Alpha3))
								{
									ChangeProfiles.ProfilerChange.EquipProfile(2);
								}
				
				if(PlayerPrefs.GetInt("UseController") ==0 &&Input.GetKeyDown (KeyCode.Alpha4))
								{
									ChangeProfiles.ProfilerChange.EquipProfile(3);
								}
				
				if(PlayerPrefs.GetInt("UseController") ==0 &&Input.GetKeyDown (KeyCode.Alpha5))
								{
									ChangeProfiles.ProfilerChange.EquipProfile(4);
								}
				return;
		}
		else
			if(!CanMove ||CantUseItems)
		{
			// When the player cannot move or CantUseItems is set, the placement window is hidden
			// and item input is skipped.
			if(DungeonStats.DunStats.PlaceWindowPc)
				{
					DungeonStats.DunStats.PlaceWindowPc.transform.parent.gameObject.SetActive(false);
				}
			return;
		}
		// Placement mode shows the PC or gamepad version of the window and keeps the item at
		// PlaceEquipObj. Left click or LT confirms it; right click or RT destroys it over the
		// network. Either way the frame ends here.
		if(item)
		{
			if(DungeonStats.DunStats.PlaceWindowPc)
				{
					DungeonStats.DunStats.PlaceWindowPc.transform.parent.gameObject.SetActive(true);
					if(PlayerPrefs.GetInt("UseController") ==0)
					{
						DungeonStats.DunStats.PlaceWindowPc.gameObject.SetActive(true);
						DungeonStats.DunStats.PlaceWindowXbox.gameObject.SetActive(false);
					}
					else
				{
						DungeonStats.DunStats.PlaceWindowPc.gameObject.SetActive(false);
						DungeonStats.DunStats.PlaceWindowXbox.gameObject.SetActive(true);

					}

				}
			item.transform.position = PlaceEquipObj.transform.position;
			
			if(PlayerPrefs.GetInt("UseController") ==0 && Input.GetMouseButton(0)||PlayerPrefs.GetInt("UseController") ==1 && ControllerInputsV2.ControllerInputs.IsInput("LT", "Pressed") )
			{
				// Confirming empties the slot's bar, enables the item, starts the slot cooldown
				// and leaves placement mode.
				ItemResetTime(ItemSlot);

				item.BroadcastMessage ("EnableIt",SendMessageOptions.DontRequireReceiver);
				StartCoroutine("CoolDown",ItemSlot);
				
				item = null;
				NoShootPlaceMode = false;
				
			}	
			else if(PlayerPrefs.GetInt("UseController") ==0 && Input.GetMouseButton(1) || PlayerPrefs.GetInt("UseController") ==1 && ControllerInputsV2.ControllerInputs.IsInput("RT", "Pressed") )
			{
				PhotonNetwork.Destroy(item);
				item = null;
				NoShootPlaceMode = false;	
			}
		
			
			return;
		}

		else
				{

					// No item held: the placement window is hidden and slot keys 1-4 (or the D-pad
					// Up, Right, Down, Left) are read.
					if(DungeonStats.DunStats && DungeonStats.DunStats.PlaceWindowPc)
				{
					DungeonStats.DunStats.PlaceWindowPc.transform.parent.gameObject.SetActive(false);
				}
					if(PlayerPrefs.GetInt("UseController") ==0 && Input.GetKeyDown (KeyCode.Alpha1) || PlayerPrefs.GetInt("UseController") ==1 && ControllerInputsV2.ControllerInputs.IsInput("Up", "Pressed") )
						{
							// A slot acts only when it is not cooling down and has an equipped ID.
							// A character other than '1' at index 4 selects placement; '1' selects
							// the buff path below.
							if(!ItemEnabled[0] && CharacterData.Data.chara.Equiped_Offhand_1_Item_ID !=string.Empty)
							{
								if(CharacterData.Data.chara.Equiped_Offhand_1_Item_ID[4] !='1')
								{
											// Placement needs PlaceScript to be active. Firing
											// either weapon ends the frame instead of taking the
											// item.
											if(PlaceEquipObj.GetComponent<PlaceScript>().Active)
											{

												if(isShootingL || isShootingR)
												{
													return;
												}

											// The prefab is looked up in Setup.OffHand at the
											// index where the ID's first three characters appear
											// in OffHandID; PlaceItem hands back the placed object
											// through item.
											GameObject TheObjectToInstance = Setup.OffHand[System.Array.IndexOf(Setup.OffHandID,CharacterData.Data.chara.Equiped_Offhand_1_Item_ID.Substring(0,3).Trim().ToString())];
											PlaceEquipObj.GetComponent<PlaceScript>().PlaceItem(TheObjectToInstance,0,ref item);
											item.name = TheObjectToInstance.name;

												
											// The item's name gets the slot number, this player's
											// name and a random 0-99 value appended, keeping
											// copies from different players and slots apart.
											item.SendMessage("ChangeEquipmentName", item.name  +"1" + gameObject.name + (UnityEngine.Random.Range(0,100)));
											
											
											ItemSlot = 0;
											
											NoShootPlaceMode=true;
											
										}
										
									}
									else
									{
										// Buff path: the slot's bar is emptied, BuffSkills gets
										// the ID's first three characters as an int together with
										// the ITEM 1 bar, and support use is recorded when
										// PointSystem exists.
										ItemResetTime (0);
										GetComponent<BuffSkills>().EnableBuff(int.Parse(CharacterData.Data.chara.Equiped_Offhand_1_Item_ID.Substring(0,3)),GameObject.Find("ITEM 1").GetComponent<EnergyBar>());
										if(PointSystem.Points)
										{
										PointSystem.Points.SendMessage("UseSupport");
										}
									}

								
							}
						}
					
							// Slot 2 follows the same rules: key 2 or D-pad Right, ITEM 2, slot
							// index 1.
							if(PlayerPrefs.GetInt("UseController") ==0 && Input.GetKeyDown (KeyCode.Alpha2) || PlayerPrefs.GetInt("UseController") ==1 && ControllerInputsV2.ControllerInputs.IsInput("Right", "Pressed") )
							{
								if(!ItemEnabled[1] && CharacterData.Data.chara.Equiped_Offhand_2_Item_ID !=string.Empty )
								{
									
									if(CharacterData.Data.chara.Equiped_Offhand_2_Item_ID[4] !='1')
									{
										if(PlaceEquipObj.GetComponent<PlaceScript>().Active)
												{
													
													if(isShootingL || isShootingR)
												{
													return;
												}
											GameObject TheObjectToInstance = Setup.OffHand[System.Array.IndexOf(Setup.OffHandID,CharacterData.Data.chara.Equiped_Offhand_2_Item_ID.Substring(0,3).Trim().ToString())];
											PlaceEquipObj.GetComponent<PlaceScript>().PlaceItem(TheObjectToInstance,1,ref item);		
											
											item.name = TheObjectToInstance.name;

												
											item.SendMessage("ChangeEquipmentName", item.name  +"2" + gameObject.name + (UnityEngine.Random.Range(0,100)));
											
											ItemSlot = 1;
											
											NoShootPlaceMode=true;
											
										}
										
									}
									else
									{
										ItemResetTime (1);
										GetComponent<BuffSkills>().EnableBuff(int.Parse(CharacterData.Data.chara.Equiped_Offhand_2_Item_ID.Substring(0,3)),GameObject.Find("ITEM 2").GetComponent<EnergyBar>());
										if(PointSystem.Points)
										{
										PointSystem.Points.SendMessage("UseSupport");
										}
									}
									
								}
							}
					
						// Slot 3 follows the same rules: key 3 or D-pad Down, ITEM 3, slot index
						// 2.
						if(PlayerPrefs.GetInt("UseController") ==0 && Input.GetKeyDown (KeyCode.Alpha3) || PlayerPrefs.GetInt("UseController") ==1 && ControllerInputsV2.ControllerInputs.IsInput("Down", "Pressed") )
						{
							if(!ItemEnabled[2] && CharacterData.Data.chara.Equiped_Offhand_3_Item_ID !=string.Empty)
							{
								
								if(CharacterData.Data.chara.Equiped_Offhand_3_Item_ID[4] !='1')
								{
										if(PlaceEquipObj.GetComponent<PlaceScript>().Active)
											{																								
													if(isShootingL || isShootingR)
												{
													return;
												}
											
											GameObject TheObjectToInstance = Setup.OffHand[System.Array.IndexOf(Setup.OffHandID,CharacterData.Data.chara.Equiped_Offhand_3_Item_ID.Substring(0,3).Trim().ToString())];
											PlaceEquipObj.GetComponent<PlaceScript>().PlaceItem(TheObjectToInstance,2,ref item);
											
																						item.name = TheObjectToInstance.name;
											
											item.SendMessage("ChangeEquipmentName", item.name +"3" + gameObject.name + (UnityEngine.Random.Range(0,100)));	
												
											ItemSlot = 2;	
											
											
											NoShootPlaceMode=true;
											
										}
									}
									else
									{
										ItemResetTime (2);
										GetComponent<BuffSkills>().EnableBuff(int.Parse(CharacterData.Data.chara.Equiped_Offhand_3_Item_ID.Substring(0,3)),GameObject.Find("ITEM 3").GetComponent<EnergyBar>());
										if(PointSystem.Points)
										{
										PointSystem.Points.SendMessage("UseSupport");
										}
									}
								
							}
						}

						// Slot 4 follows the same rules: key 4 or D-pad Left, ITEM 4, slot index
						// 3.
						if(PlayerPrefs.GetInt("UseController") ==0 && Input.GetKeyDown (KeyCode.Alpha4) || PlayerPrefs.GetInt("UseController") ==1 && ControllerInputsV2.ControllerInputs.IsInput("Left", "Pressed") )
						{
							if(!ItemEnabled[3] && CharacterData.Data.chara.Equiped_Offhand_4_Item_ID !=string.Empty )
							{
								if(CharacterData.Data.chara.Equiped_Offhand_4_Item_ID[4] !='1')
								{
										if(PlaceEquipObj.GetComponent<PlaceScript>().Active)
											{																															if(isShootingL || isShootingR)
												{
													return;
												}
											
											GameObject TheObjectToInstance = Setup.OffHand[System.Array.IndexOf(Setup.OffHandID,CharacterData.Data.chara.Equiped_Offhand_4_Item_ID.Substring(0,3).Trim().ToString())];
											PlaceEquipObj.GetComponent<PlaceScript>().PlaceItem(TheObjectToInstance,3,ref item);
											
											 					item.name = TheObjectToInstance.name;
											item.SendMessage("ChangeEquipmentName", item.name +"4"+ gameObject.name + (UnityEngine.Random.Range(0,100)));	
											
											
											ItemSlot = 3;
											
											NoShootPlaceMode=true;
											
										}
									}
									else
									{
										ItemResetTime(3);
										GetComponent<BuffSkills>().EnableBuff(int.Parse(CharacterData.Data.chara.Equiped_Offhand_4_Item_ID.Substring(0,3)),GameObject.Find("ITEM 4").GetComponent<EnergyBar>());

										if(PointSystem.Points)
										{
										PointSystem.Points.SendMessage("UseSupport");
										}
									}

								
							}
						}

						
						// Key 5 or Y fires the armor ability only when the ITEM 5 bar is full and
						// CantUseSpecial is false; it also counts toward the NoSkillUse secondary
						// event.
						if(PlayerPrefs.GetInt("UseController") ==0 && Input.GetKeyDown (KeyCode.Alpha5) || PlayerPrefs.GetInt("UseController") ==1 && ControllerInputsV2.ControllerInputs.IsInput("Y", "Down") )
						{
							if(GameObject.Find("ITEM 5").GetComponent<EnergyBar>().valueCurrent == GameObject.Find("ITEM 5").GetComponent<EnergyBar>().valueMax && !CantUseSpecial)
							{
								if(EventsController.Events.MySecondaryEvent == EventsController.SecondaryEvents.NoSkillUse)
								{
									EventsController.Events.AddToSecondaryEvent(1);
								}
								gameObject.SendMessage("ActivateArmorAbility");
							}
						}
							// While an item is held for placement, any weapon still flagged as
							// shooting is stopped each frame.
							if(NoShootPlaceMode)
							{
								if(PlayerAnim.GetBool("ShootingLeft"))
								{
									StopShootingLeft();
								}
								if(PlayerAnim.GetBool("ShootingRight"))
								{
									StopShootingRight();
								}
							}


					
			}
	}
	}

	/// <summary>
	/// Raises the "ITEM n+1" bar by 1 each second until it reaches its maximum, then clears the
	/// slot's busy flag; a bar with valueMax 10 that starts at 0 takes about 10 s.
	/// </summary>
	IEnumerator CoolDown (int IDSlot)
	{
		EnergyBar ItemBar = GameObject.Find("ITEM " + (IDSlot+1)).GetComponent<EnergyBar>();
		
		do
		{
			yield return new WaitForSeconds(1);
			ItemBar.valueCurrent ++;
		}while(ItemBar.valueCurrent < ItemBar.valueMax);
		ItemEnabled[IDSlot] = false;
	}
	/// <summary>
	/// Marks the slot busy and empties its "ITEM n+1" bar; if that bar does not exist, only the
	/// flag is set.
	/// </summary>
	void ItemResetTime (int IDSlot)
	{
		ItemEnabled[IDSlot] = true;
		MyItemSlot = GameObject.Find("ITEM " + (IDSlot + 1));
		if(MyItemSlot != null)
		{
		MyItemSlot.GetComponent<EnergyBar>().valueCurrent = 0;
		}

	}

	}
