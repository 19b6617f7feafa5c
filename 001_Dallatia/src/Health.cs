/*
 * Tracks the hit points, defense and elemental resistances of one networked object, and keeps its
 * floating health bars, hit overlay and hit sounds in step with them. Only one client changes
 * health: the owning client for objects with a PlayerScript, and the master client for everything
 * else. Other clients forward heal, damage and defense calls to that client by Photon RPC and only
 * mirror the result through NewHealth. Damage passes through GetDamaged, where it is scaled by
 * defense and resistance, truncated, capped and subtracted, and then triggers kill handling. Awake
 * creates the bars, Start fills them and sets player or enemy stats, and SyncHealth then
 * rebroadcasts any change from the owner at short intervals.
 */
using UnityEngine;
using System.Collections.Generic;
using EnergyBarToolkit;
using EnergyBarToolkit.Example;
using UnityEngine.UI;

/// <summary>
/// Most members read photonView directly. The offline paths check PhotonNetwork.connected or a
/// viewID of 0 to decide whether to call a method locally or send it as an RPC.
/// </summary>
public class Health : Photon.MonoBehaviour 
{
	/// <summary>
	/// Current hit points. Every heal and damage path clamps this to MaxHealth, and other clients
	/// receive it through NewHealth.
	/// </summary>
	public float CurHealth;
	public Color GotHitColor;
	public bool DestroyAtDeath;
	public GameObject DeathEffect;
	public Transform HitObj;
	private GameObject UIBarObject;
	public EnergyBar UIBar;
	public EnergyBar SecUIBar;
	public GameObject HitParticle;
	public Image HitImage;
	/// <summary>
	/// Alpha of the hit overlay. GotHit sets it to 1 and LateUpdate lowers it by 0.02 per frame, so
	/// the overlay fades out after 50 frames.
	/// </summary>
	public float HitimageColorAlpha;
    public float MaxHealth=100;
	/// <summary>
	/// Each resistance is the fraction of the scaled damage that is removed, so 0.25 removes a
	/// quarter. A value of 1 or more drives damage to zero or below, and the 1-point floor then
	/// applies.
	/// </summary>
	public float FireResistance=0;
	public float IceResistance=0;
	public float ElectrcityResistance=0;
	public float PoisonResistance=0;
	public float EarthResistance=0;
	private bool StartedIndicator;
	private float IndicatorModifier;
	private bool isWhite;
	/// <summary>
	/// Incoming damage is divided by (Defense - DefensePenalty). Awake turns an unset 0 into 2, so
	/// a default object takes half damage.
	/// </summary>
	public float Defense=0;
	/// <summary>
	/// Changed only by AddDefensePenalty and RemoveDefensePenalty. A higher penalty shrinks the
	/// divisor, so the object takes more damage.
	/// </summary>
	public float DefensePenalty=0;
	public bool AutoAssignHealthAndDefence;
	/// <summary>
	/// GotHarmed clears this on every client the first time the object takes a hit while not
	/// invincible.
	/// </summary>
	public bool Unharmed=true;
	
	public float DamagedHealthIndicator=0.1f;
	public float DamagedHealthSpeed=1;
	public bool HasHealthBar;
	public AudioSource[] GetHitAudio;
    /// <summary>
    /// Set when health reaches zero through GetDamaged or NewHealth. Both methods clear it again if
    /// they find health above zero.
    /// </summary>
    private bool isDead;
	/// <summary>
	/// Latched on the first hit from a player or Droid, so the target-assignment roll in GetDamaged
	/// happens only once per object.
	/// </summary>
	bool HitByPlayer;

	private List<Color> normalColors = new List<Color>();
	private List<Material> normalColorsMat = new List<Material>();
	private List<GameObject> normalColorsMatObj = new List<GameObject>();

	public bool IsFull()
	{
		// Exact float comparison. It holds after FullHealth or any clamped heal, because those
		// paths assign MaxHealth directly.
		return CurHealth==MaxHealth;
	}

	public void Awake () 
	{
		// The hit overlay is hooked up only on the local player's own object, so hits on other
		// players never flash this client's screen.
		if(GameObject.Find ("HitUi") && gameObject.tag == "Player" && photonView.isMine)
		{
			HitImage = GameObject.Find ("HitUi").GetComponent<Image>();
			HitimageColorAlpha = 0;
		}
		
		// Spawns the main bar under the shared EnemiesHealthBars container. The bar tracks this
		// object through the main camera and labels itself as current/max.
		if(HasHealthBar)
		{
			var clone = Instantiate(Resources.Load ("HealthBars/Bar2")) as GameObject;
			clone.transform.SetParent (GameObject.Find ("EnemiesHealthBars").transform, false); //sets the healthbars to the correct place in the parent.
			clone.AddComponent<CheckParentBars> ();
			clone.GetComponent<CheckParentBars>().ParentObj = transform.gameObject;
			clone.GetComponent<EnergyBarFollowObject>().followObject = transform.gameObject; //make health bar follow the player
			clone.GetComponent<EnergyBarFollowObject>().renderCamera = GameObject.Find ("Main Camera").GetComponent<Camera>();
			clone.GetComponent<EnergyBarToolkit.FilledRendererUGUI>().labelFormat = "{cur}/{max}";
			UIBar = clone.GetComponent<EnergyBar>();
		}
		// A zero defense is treated as unset and replaced with 2.
		if(Defense==0)
		{
			Defense = 2;
		}
	}

	/// <summary>
	/// Creates the secondary bar only if none exists, so repeated calls are harmless. It has no
	/// text label, and GetDamaged uses it to spawn floating damage numbers.
	/// </summary>
	void MakeBar()
	{
		if(SecUIBar == null)
		{
			var clone = Instantiate(Resources.Load ("HealthBars/Bar2")) as GameObject;
			clone.transform.SetParent (GameObject.Find ("EnemiesHealthBars").transform, false); //sets the healthbars to the correct place in the parent.
			clone.AddComponent<CheckParentBars> ();
			clone.GetComponent<CheckParentBars>().ParentObj = transform.gameObject;
			clone.GetComponent<EnergyBarFollowObject>().followObject = transform.gameObject; //make health bar follow the player
			clone.GetComponent<EnergyBarFollowObject>().renderCamera = GameObject.Find ("Main Camera").GetComponent<Camera>();
			clone.GetComponent<EnergyBarToolkit.FilledRendererUGUI>().labelFormat = "";
			SecUIBar = clone.GetComponent<EnergyBar>();
		}
	}
	public bool isNearDeath()
	{
		// True at or below 5% of MaxHealth. With a MaxHealth of 200, that means 10 hit points or
		// fewer.
		if(CurHealth <= MaxHealth*0.05f)
			return true;
		else
			return false;
	}
	/// <summary>
	/// Refills health and returns the amount restored. For example, at 140 of 200 it returns 60.
	/// </summary>
	public float FullHealth()
	{
		float returnInt = this.MaxHealth - this.CurHealth;
		this.CurHealth = this.MaxHealth;
		// Offline, NewHealth runs locally so isDead and the bars update. Online, the local value
		// is already set, so only the other clients are sent the new value.
		if(!PhotonNetwork.connected)
		{
			NewHealth(CurHealth);
		}
		else
		{
			photonView.RPC("NewHealth",PhotonTargets.Others,CurHealth);
		}
		if(UIBar!=null)
		{
			if(UIBar.valueMax!=(int)MaxHealth)
				UIBar.valueMax = (int)MaxHealth;
			
			UIBar.valueCurrent = (int)CurHealth;	
		}
		if(SecUIBar!=null)
		{
			if(SecUIBar.valueMax!=(int)MaxHealth)
				SecUIBar.valueMax = (int)MaxHealth;
			
			SecUIBar.valueCurrent = (int)CurHealth;	
		}
		return returnInt;
	}
	
	/// <summary>
	/// Sets a new maximum and refills health to it, on the client that calls it and, through the
	/// echo below, on all others.
	/// </summary>
	[PunRPC]
	void ChangeHealth(float NewHealth)
	{
		this.MaxHealth = NewHealth;
		this.CurHealth = MaxHealth;
		if(UIBar!=null)
		{
			if(UIBar.valueMax!=(int)MaxHealth)
				UIBar.valueMax = (int)MaxHealth;
		}
		if(SecUIBar!=null)
		{
			if(SecUIBar.valueMax!=(int)MaxHealth)
				SecUIBar.valueMax = (int)MaxHealth;
		}
		// Only the master client (for scene objects) or the owner (for instantiated objects)
		// re-broadcasts. Receivers fail this test, so the RPC does not bounce back and forth.
		if(photonView.isSceneView && (PhotonNetwork.isMasterClient && photonView.viewID != 0)
			|| (!photonView.isSceneView && (photonView.isMine && photonView.viewID != 0) ))
		{
			this.photonView.RPC("ChangeHealth",PhotonTargets.Others,NewHealth);
		}
	}
	/// <summary>
	/// Heals without a floating number. It returns at once when health is already full and clips
	/// the amount so health stops at MaxHealth.
	/// </summary>
	void HealWithoutShow(float HealingPoints)
	{		
		if(this.CurHealth == this.MaxHealth) { return; }

		if(this.CurHealth+HealingPoints>this.MaxHealth)
			
			HealingPoints = this.MaxHealth-this.CurHealth;

		CurHealth += HealingPoints;	

		if(CurHealth>MaxHealth)			
			CurHealth=MaxHealth;	

		if(PhotonNetwork.connected) photonView.RPC("NewHealth",PhotonTargets.Others,CurHealth);
				
		if(UIBar!=null)
		{
			if(UIBar.valueMax!=(int)MaxHealth)
				UIBar.valueMax = (int)MaxHealth;
			
			UIBar.valueCurrent = (int)CurHealth;	
		}
		if(SecUIBar!=null)
		{
			if(SecUIBar.valueMax!=(int)MaxHealth)
				SecUIBar.valueMax = (int)MaxHealth;
			
			SecUIBar.valueCurrent = (int)CurHealth;	
		}
	}
	/// <summary>
	/// Returns the amount actually healed, or, on a client without authority, an estimate clipped
	/// to the missing health.
	/// </summary>
	[PunRPC]
	public float Heal(float HealingPoints)
	{		
		float returnInt = 0;
		// This client applies the heal only if it owns the player, is master for a non-player, or
		// is offline in test mode.
		if((this.gameObject.GetComponent<PlayerScript>() && photonView.isMine) || 
		(!this.gameObject.GetComponent<PlayerScript>() && PhotonNetwork.isMasterClient)  || (!PhotonNetwork.connected && SocketManagerV2.ZENRELORSockets.isTestMode))
		{
			if(this.CurHealth+HealingPoints>this.MaxHealth)			
				HealingPoints = this.MaxHealth-this.CurHealth;			
			CurHealth += HealingPoints;			
			if(CurHealth>MaxHealth)			
				CurHealth = MaxHealth;
			
			returnInt = HealingPoints;
			// The green floating number is shown locally when this is our own player. Otherwise
			// the owner of a player object is asked to show it through ShowHealFlash.
			if(gameObject.tag == "Player" && gameObject.GetComponent<PlayerScript>() && photonView.isMine)
			{
				if(HealingPoints > 0)
				{
					ScoreFlash.Push("+"+Mathf.RoundToInt(HealingPoints).ToString(),Color.green);
				}
			}
			else if(gameObject.tag == "Player" && !photonView.isMine && gameObject.GetComponent<PlayerScript>())
			{
				photonView.RPC("ShowHealFlash", photonView.owner, HealingPoints);
			}
			if(PhotonNetwork.connected) photonView.RPC("NewHealth",PhotonTargets.Others,CurHealth);

			if(UIBar!=null)
			{
				if(UIBar.valueMax!=(int)MaxHealth)
					UIBar.valueMax = (int)MaxHealth;

				UIBar.valueCurrent = (int)CurHealth;	
			}
			if(SecUIBar!=null)
			{
				if(SecUIBar.valueMax!=(int)MaxHealth)
					SecUIBar.valueMax = (int)MaxHealth;

				SecUIBar.valueCurrent = (int)CurHealth;	
			}
		}
		else
		{
			// A client without authority forwards the unclipped amount to the owner (for players)
			// or the master (for others) and leaves its own CurHealth untouched until NewHealth
			// arrives.
			if(PhotonNetwork.connected)
			{
				if(this.gameObject.GetComponent<PlayerScript>())
				{
					
					photonView.RPC("Heal",photonView.owner,HealingPoints);
				}
				else
				{
					
					photonView.RPC("Heal",PhotonTargets.MasterClient,HealingPoints);
				}
			}
			
			// Estimate for the caller. At 90 of 100 with 25 requested, the return is 10.
			if(this.CurHealth+HealingPoints>this.MaxHealth)
				HealingPoints = this.MaxHealth-this.CurHealth;

			returnInt = HealingPoints;
		}
		return returnInt;
	}

	[PunRPC]
	void ShowHealFlash(float HealingPoints)
	{
		if(gameObject.tag == "Player" && gameObject.GetComponent<PlayerScript>() && photonView.isMine)
		{
			if(HealingPoints > 0)
			{
				ScoreFlash.Push("+"+Mathf.RoundToInt(HealingPoints).ToString(),Color.green);
			}
		}
	}

	[PunRPC]
	void ReviveAtNet(float HealingPointsPer)
	{
		// Any requested fraction is replaced by 1, so a network revive always restores full
		// health. On a non-owner the call is passed on to the owner.
		if(photonView.isMine)
		{
			gameObject.SendMessage("DisableScreen",SendMessageOptions.DontRequireReceiver);

			if(HealingPointsPer!=1)
				HealingPointsPer=1;
			
			Revive(HealingPointsPer,false);
			isDead = false;
		}
		else
		{

			photonView.RPC("ReviveAtNet",photonView.owner,HealingPointsPer);
			isDead = false;
		}
	}

	/// <summary>
	/// Heals by a fraction of MaxHealth and then tells a player object it was revived, passing
	/// toTel through to the Revived receiver.
	/// </summary>
	public void Revive(float HealingPointsPer,bool toTel)
	{
		HealByPer(HealingPointsPer);
		if(gameObject.GetComponent<PlayerScript>())
		{
			gameObject.SendMessage("Revived", toTel,SendMessageOptions.DontRequireReceiver);
		}
		isDead = false;
	}
	
	/// <summary>
	/// Same authority and forwarding rule as Heal, but it shows no floating number and returns
	/// nothing.
	/// </summary>
	[PunRPC]
	void HealByPer(float HealingPointsPer)
	{
		if((this.gameObject.GetComponent<PlayerScript>() && photonView.isMine) ||
			(!this.gameObject.GetComponent<PlayerScript>()  && PhotonNetwork.isMasterClient))
		{
			CurHealth = CurHealth + this.MaxHealth*HealingPointsPer;		
			if(CurHealth>MaxHealth)
				CurHealth = MaxHealth;	
			photonView.RPC("NewHealth",PhotonTargets.Others,CurHealth);

			if(UIBar!=null)
			{
				if(UIBar.valueMax!=(int)MaxHealth)
					UIBar.valueMax = (int)MaxHealth;

				UIBar.valueCurrent = (int)CurHealth;	
			}
			if(SecUIBar!=null)
			{
				if(SecUIBar.valueMax!=(int)MaxHealth)
					SecUIBar.valueMax = (int)MaxHealth;

				SecUIBar.valueCurrent = (int)CurHealth;	
			}
		}
		else
		{
			if(this.gameObject.GetComponent<PlayerScript>())
			{

				photonView.RPC("HealByPer",photonView.owner,HealingPointsPer);
			}
			else
			{

				photonView.RPC("HealByPer",PhotonTargets.MasterClient,HealingPointsPer);
			}
		}
	}
	/// <summary>
	/// Heals by a fraction of MaxHealth and returns the amount shown. At 150 of 200 with 0.5,
	/// health becomes 200 and the return is 50.
	/// </summary>
	[PunRPC]
	public float HealByPerAndShow(float HealingPointsPer)
	{		
		float returnInt = 0;
		if((this.gameObject.GetComponent<PlayerScript>() && photonView.isMine) ||
			(!this.gameObject.GetComponent<PlayerScript>()  && PhotonNetwork.isMasterClient))
		{
			float HealPer = this.MaxHealth*HealingPointsPer;
			//Check for overhealing
			if(this.CurHealth+HealPer>this.MaxHealth)
				HealPer = this.MaxHealth-this.CurHealth;
			
			// The unclipped amount is added here and clamped on the next line. HealPer exists only
			// for the display and the return value.
			CurHealth = CurHealth + this.MaxHealth*HealingPointsPer;		
			if(CurHealth>MaxHealth)
				CurHealth = MaxHealth;	

			if(gameObject.tag == "Player" && gameObject.GetComponent<PlayerScript>() && photonView.isMine)
			{
				if(HealPer > 0)
				{
					ScoreFlash.Push("+"+Mathf.RoundToInt(HealPer).ToString(),Color.green);
				}
			}
			else if(gameObject.tag == "Player" && !photonView.isMine && gameObject.GetComponent<PlayerScript>())
			{

				photonView.RPC("ShowHealFlash",photonView.owner,HealPer);
			}

			
			photonView.RPC("NewHealth",PhotonTargets.Others,CurHealth);
			
			if(UIBar!=null)
			{
				if(UIBar.valueMax!=(int)MaxHealth)
					UIBar.valueMax = (int)MaxHealth;
				
				UIBar.valueCurrent = (int)CurHealth;	
			}
			if(SecUIBar!=null)
			{
				if(SecUIBar.valueMax!=(int)MaxHealth)
					SecUIBar.valueMax = (int)MaxHealth;
				
				SecUIBar.valueCurrent = (int)CurHealth;	
			}
			returnInt = HealPer;
		}
		else
		{

			// A client without authority forwards to HealByPer rather than to this method, so the
			// authority applies the heal without a floating number.
			if(this.gameObject.GetComponent<PlayerScript>())
			{
				photonView.RPC("HealByPer",photonView.owner,HealingPointsPer);
			}
			else
			{
				photonView.RPC("HealByPer",PhotonTargets.MasterClient,HealingPointsPer);
			}

			float HealPer = this.MaxHealth*HealingPointsPer;
			//Check for overhealing
			if(this.CurHealth+HealPer>this.MaxHealth)
				HealPer = this.MaxHealth-this.CurHealth;

			returnInt = HealPer;
		}
		return returnInt;
	}
	void ChangeHealthByPer(float HealthPerBoost)
	{
		// Raises the maximum by a fraction without touching CurHealth, so 100 with 0.1 becomes
		// 110. The ChangeHealth RPC then refills health on the other clients.
		MaxHealth = MaxHealth+MaxHealth*HealthPerBoost;
		if(UIBar!=null)
			UIBar.valueMax = (int)MaxHealth;
		if(SecUIBar!=null)
			SecUIBar.valueMax = (int)MaxHealth;
		if(photonView.isMine && photonView.viewID != 0)
			this.photonView.RPC("ChangeHealth",PhotonTargets.Others,MaxHealth);
	}

	void LateUpdate ()
	{
		if(SecUIBar!=null)
		{
			// The secondary bar is hidden while the object is tagged Invisible. Otherwise it shows
			// whenever the enemy health-bar preference key exists, whatever its value.
			if(gameObject.tag == "Invisible")
				SecUIBar.gameObject.SetActive(false);
			else if(PlayerPrefs.HasKey("ZenreLorEnemiehealthbar"))
				SecUIBar.gameObject.SetActive(true);
			else
				SecUIBar.gameObject.SetActive(false);
		}
		
		if(HitImage != null && gameObject.tag == "Player" && photonView.isMine )
		{
			HitImage.color = new Color(1,1,1,HitimageColorAlpha);
		}
		// Fades the overlay while it is visible. Alpha can end slightly below zero, which renders
		// the same as zero.
		if(HitimageColorAlpha > 0 && GameObject.Find ("HitUi") && gameObject.tag == "Player" && photonView.isMine)
		{
			HitimageColorAlpha -= 0.02f;
		}
		if(UIBar!=null)
		{
			if(UIBar.valueMax!=(int)MaxHealth)
				UIBar.valueMax = (int)MaxHealth;
		
		if(UIBar.valueCurrent != (int)CurHealth)
				UIBar.valueCurrent = (int)CurHealth;
			// For non-player objects, the main bar is shown only if the preference equals 1, the
			// object is alive, and the local player is within 15 units and less than 8 units apart
			// vertically.
			if(!gameObject.GetComponent<PlayerScript>())
			{
				if(PlayerPrefs.HasKey("ZenreLorEnemiehealthbar") && PlayerPrefs.GetInt("ZenreLorEnemiehealthbar")==1)
				{
					if(CurHealth>0)
					{
						if(PlayerScript.LocalPlayerScript && Vector3.Distance(transform.position,PlayerScript.LocalPlayerScript.transform.position)<15&&
						   Mathf.Abs(transform.position.y-PlayerScript.LocalPlayerScript.transform.position.y)<8)			             
						{
							if(UIBar)
								UIBar.gameObject.SetActive(true);
						}
						else
						{
							if(UIBar)
								UIBar.gameObject.SetActive(false);
						}
					}
					else
					{
						if(UIBar)
							UIBar.gameObject.SetActive(false);
					}
				}
				else
				{
					if(UIBar)
						UIBar.gameObject.SetActive(false);
				}
			}

		}
		if(SecUIBar!=null)
		{
			if(SecUIBar.valueMax!=(int)MaxHealth)
				SecUIBar.valueMax = (int)MaxHealth;
			
			if(SecUIBar.valueCurrent!=(int)CurHealth)
				SecUIBar.valueCurrent = (int)CurHealth;
		}
	}

	[PunRPC]
	void AddDefensePenalty( float penalty )
	{
		// Same authority rule as Heal. The penalty is stored only on the owner or master, and
		// other clients forward it there.
		if((gameObject.GetComponent<PlayerScript>() && photonView.isMine) ||
			(!gameObject.GetComponent<PlayerScript>()  && PhotonNetwork.isMasterClient))
		{
			DefensePenalty += penalty;
		}
		else
		{
			if(gameObject.GetComponent<PlayerScript>())
			{
				photonView.RPC("AddDefensePenalty",photonView.owner,penalty);
			}
			else
			{
				photonView.RPC("AddDefensePenalty",PhotonTargets.MasterClient,penalty);
			}
		}
	}

	[PunRPC]
	void RemoveDefensePenalty( float penalty )
	{
		if((gameObject.GetComponent<PlayerScript>() && photonView.isMine) ||
			(!gameObject.GetComponent<PlayerScript>()  && PhotonNetwork.isMasterClient))
		{
			DefensePenalty -= penalty;
		}
		else
		{
			if(gameObject.GetComponent<PlayerScript>())
			{
				photonView.RPC("RemoveDefensePenalty",photonView.owner,penalty);
			}
			else
			{
				photonView.RPC("RemoveDefensePenalty",PhotonTargets.MasterClient,penalty);
			}
		}
	}
	/// <summary>
	/// Set by the player's owner in Start so that every client uses the same defense when it
	/// computes damage.
	/// </summary>
	[PunRPC]
	void AssignDefence(float def)
	{
		this.Defense = def;
	}


	public void Start () 
	{
		// Objects without a real network view skip all setup, including the SyncHealth loop.
		if(!photonView || (photonView && photonView.viewID == 0))
		{
			return;
		}
		FullHealth();

		//Health and defense spceific code for players
		if(photonView && photonView.isMine && photonView.viewID != 0 && GetComponent<PlayerScript>())
		{
			
			CharacterData c = CharacterData.Data;
			// The room property Diff is 1-based, so difficulty 1 reads DifficultyMods[0]. The
			// result is sent to the other clients through AssignDefence.
			Defense = c.chara.PlayerDefenceBase * c.DifficultyMods[int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString())-1]; 
			photonView.RPC("AssignDefence",PhotonTargets.Others, Defense);


			// Base plus rounded percentage bonuses. With a base of 100, a mod of 20 and a skill
			// mod of 0.05, this is 100 + round(100 × 0.25) = 125.
			float TotalHealth = Mathf.RoundToInt(c.chara.PlayerHealthBase + Mathf.RoundToInt(c.chara.PlayerHealthBase*(c.chara.PlayerHealthMod/100f+c.chara.PlayerSkillsMods[10])))*1f;
			// ChangeHealth sets the new maximum and refills, and FullHealth then pushes the
			// current value and the bars to the other clients.
			ChangeHealth(TotalHealth);
			FullHealth();
		}

		// Assigns number according to the table, based on the type of robot this instance is. 
		if(photonView && photonView.viewID!= 0 && AutoAssignHealthAndDefence && PhotonNetwork.isMasterClient)
		{
		EnemiesStatsController.EnemiesStats.AssignStats(gameObject);
		}	

		// The 0.1–0.3 s random interval spreads the sends from different objects. Only the owner
		// runs the loop.
		if(!IsInvoking("SyncHealth") && (photonView.isMine)) InvokeRepeating("SyncHealth", 0f, 0.1f + UnityEngine.Random.Range(0f,0.2f));
	}

	void OnPhotonInstantiate(PhotonMessageInfo info) 
	{
		// Owned non-player objects start full and broadcast both their maximum and their current
		// health as soon as they are network-instantiated.
		if(photonView.isMine && photonView.viewID != 0 && this.gameObject.tag != "Player") {		
			CurHealth = MaxHealth;
			this.ChangeHealth(CurHealth);
			this.NewHealth(CurHealth);
		}
	}

	/// <summary>
	/// Hit feedback: it refreshes both bars, and it may spawn a particle, shake the camera and play
	/// a sound. It never changes health.
	/// </summary>
	[PunRPC]
	void GotHit()
	{
		if(UIBar!=null)
		{
			if(UIBar.valueMax!=(int)MaxHealth)
				UIBar.valueMax = (int)MaxHealth;
		
			UIBar.valueCurrent = (int)CurHealth;
		}
		
		if(SecUIBar!=null)
		{
			if(SecUIBar.valueMax!=(int)MaxHealth)
				SecUIBar.valueMax = (int)MaxHealth;
		
			SecUIBar.valueCurrent = (int)CurHealth;
					
		}
		if(HitParticle!=null)
		{

			// The seed comes from the clock, and a roll under 40 (40% of cases) spawns the hit
			// particle, networked when connected.
			UnityEngine.Random.InitState((int)System.DateTime.Now.Ticks);
			GameObject clone;
			
			int chance = UnityEngine.Random.Range(0,100);
			if(chance<40)
			{
				if(PhotonNetwork.connected)
					clone = PhotonNetwork.Instantiate(HitParticle.name,this.transform.position,Quaternion.identity,0);
				else
					clone = Instantiate (Resources.Load(HitParticle.name),this.transform.position,Quaternion.identity)as GameObject;
			}
			if(tag == "Player" && gameObject.GetComponent<PlayerScript>() && photonView.isMine)
			{
				// A missing shake preference counts as enabled. When enabled, the camera shakes on
				// 40% of hits, and the red overlay resets to full on every hit of our own player.
				if(!PlayerPrefs.HasKey("ZenreLorShakeCam") ||
				(PlayerPrefs.HasKey("ZenreLorShakeCam") && PlayerPrefs.GetInt("ZenreLorShakeCam")==1))
				{
					int ran = UnityEngine.Random.Range(0,100);
					if(ran < 40)
					{
						if(gameObject.GetComponent<PlayerScript>().PlayerCamera!=null)
							gameObject.GetComponent<PlayerScript>().PlayerCamera.transform.FindChild("Main Camera").SendMessage("doShake", SendMessageOptions.DontRequireReceiver);
						else
							GameObject.Find ("Main Camera Holder").transform.FindChild("Main Camera").SendMessage("doShake", SendMessageOptions.DontRequireReceiver);
					}
				}
				HitimageColorAlpha = 1;
			}
		}
		// Values 61–99 pass, so a hit sound plays on about 39% of hits, chosen at random from
		// GetHitAudio.
		int getHitAud = UnityEngine.Random.Range(0,100);
		if(GetHitAudio.Length>0&&getHitAud>60)
		{
			int randomSound = UnityEngine.Random.Range(0,GetHitAudio.Length);
			GetHitAudio[randomSound].Play();
					
		}
	}
	public bool DeadOrNot()
	{
		return isDead;
	}

	/// <summary>
	/// After a master change, only the objects this client owns keep broadcasting health. Any
	/// leftover loop on a non-owned object is cancelled.
	/// </summary>
	private void OnMasterClientSwitched(PhotonPlayer newMasterClient) {
		if (photonView && photonView.isMine) {
			if(!IsInvoking("SyncHealth")) InvokeRepeating("SyncHealth", 0f, 0.1f + UnityEngine.Random.Range(0f,0.2f));
		} else {
			if(IsInvoking("SyncHealth")) CancelInvoke ("SyncHealth");
		}
	}

	float lastHealthSynced;
	void SyncHealth() {
		// Sends only when the value has changed since the last send, so an idle object sends no
		// RPCs.
		if(lastHealthSynced != CurHealth) {
			lastHealthSynced = CurHealth;
			if(photonView && photonView.viewID != 0) photonView.RPC ("NewHealth", PhotonTargets.Others, lastHealthSynced);
		}
	}

	[PunRPC]
	void NewHealth(float health)
	{		
		// Mirrors the authority's value, and the death flag follows it: health at or below 0 marks
		// the object dead, and a positive value revives it.
		CurHealth=health;	
		if(CurHealth<=0)
			isDead = true;
		else if(isDead)
			isDead = false;
		if(UIBar!=null)
		{
			if(UIBar.valueMax!=(int)MaxHealth)
				UIBar.valueMax = (int)MaxHealth;
		
			UIBar.valueCurrent = (int)CurHealth;
		}
		
		if(SecUIBar!=null)
		{
			if(SecUIBar.valueMax!=(int)MaxHealth)
				SecUIBar.valueMax = (int)MaxHealth;
			
			SecUIBar.valueCurrent = (int)CurHealth;						
		}
	}


	[PunRPC]
	void GetDamagedCall(float Damage, bool Splash, string HitterName, string ElementName, bool CriticalHit=false)
	{
		// Rebuilds the arguments that were sent as strings. The hitter is looked up by object name
		// and is null when none is found, and any unknown element name falls back to Normal.
		GameObject Hitter = GameObject.Find(HitterName);
		DealsDamage.AttackTypesElement Element = DealsDamage.AttackTypesElement.Normal;
		if(ElementName=="Fire")
		{
			Element = DealsDamage.AttackTypesElement.Fire;
		}
		else if(ElementName=="Electricity")
		{
			Element = DealsDamage.AttackTypesElement.Electricity;
		}
		else if(ElementName=="Ice")
		{
			Element = DealsDamage.AttackTypesElement.Ice;
		}
		else if(ElementName=="Poison")
		{
			Element = DealsDamage.AttackTypesElement.Poison;
		}
		else if(ElementName=="Earth")
		{
			Element = DealsDamage.AttackTypesElement.Earth;
		}

		GetDamaged (Damage, Splash, Hitter,Element,CriticalHit);
	}

	[PunRPC]
	void GotHarmed()
	{
		this.Unharmed=false;
	}

	void JustDamagedPercentOfLife(float Percent)
	{
		// The raw amount is a fraction of MaxHealth before defense, so 0.25 of 200 is 50, which
		// GetDamaged then scales.
		GetDamaged(MaxHealth*Percent);
	}
	
	
	bool Invicible;

	public bool IsItInvicible()
	{
		return Invicible;
	}
	void IsInvicible()
	{
		 // Entering or leaving invincibility resets the running total of damage absorbed by heavy
		 // armor.
		 Invicible = true;
		HealthAbsorved = 0;
	}
	
	void IsNotInvicible()
	{
		 Invicible = false;
		HealthAbsorved = 0;
	}
	float HealthAbsorved;

	/// <summary>
	/// Predicts damage without applying it. With 20 Fire damage, Defense 2 and a resistance of
	/// 0.25, the result is 10, then 7.5, floored at 1 and capped at current health.
	/// </summary>
	public float RetDamageDealt(float Damage,DealsDamage.AttackTypesElement Element)
	{
		float DamageDealt = 0;
		DamageDealt = Damage*(1f/(Defense-DefensePenalty));
		
		if(Element == DealsDamage.AttackTypesElement.Fire)
		{
			DamageDealt-=DamageDealt*FireResistance;
		}
		else if(Element == DealsDamage.AttackTypesElement.Electricity)
		{
			DamageDealt-=DamageDealt*ElectrcityResistance;						
		}
		else if(Element == DealsDamage.AttackTypesElement.Ice)
		{
			DamageDealt-=DamageDealt*IceResistance;					
		}
		else if(Element == DealsDamage.AttackTypesElement.Poison)
		{
			DamageDealt-=DamageDealt*PoisonResistance;						
		}
		else if(Element == DealsDamage.AttackTypesElement.Earth)
		{
			DamageDealt-=DamageDealt*EarthResistance;						
		}

		if(DamageDealt<1)
		{
			DamageDealt=1;
		}
		
		if(DamageDealt>CurHealth)
			DamageDealt=CurHealth;
		return DamageDealt;
	}
	public bool NeedsHealing()
	{
		return CurHealth<MaxHealth;
	}
	/// <summary>
	/// Subtracts raw damage with no defense, no networking and no floor. Negative values heal but
	/// stop at MaxHealth, and reaching 0 runs the death effect, the IsDead message and
	/// DestroyAtDeath.
	/// </summary>
	public void GetDamagedLocal(float Damage)
	{
		CurHealth-=Damage;	
		
		if(CurHealth>MaxHealth)			
			CurHealth=MaxHealth;	
		
		if(UIBar)
			UIBar.valueCurrent = (int)CurHealth;
		
		if(SecUIBar)
			SecUIBar.valueCurrent = (int)CurHealth;
		
		if(CurHealth<=0)
		{
			if(GetComponent<PhotonView>())
			{
				if(photonView.isMine && DeathEffect!=null)
				{
					PhotonNetwork.Instantiate(DeathEffect.name,transform.position,Quaternion.identity,0);
				}
			}
			else
			{
				if(DeathEffect!=null)
					Instantiate (DeathEffect,transform.position,Quaternion.identity);
			}
			if(gameObject.GetComponent<PlayerScript>())
			{
				bool ItsNotDead = false;
				gameObject.SendMessage("IsDead",ItsNotDead,SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				gameObject.SendMessage("IsDead",SendMessageOptions.DontRequireReceiver);
			}
			gameObject.tag="Dead";
			if(DestroyAtDeath)
				Destroy(gameObject);
		}
	}

	public void GetDamaged(float Damage, bool Splash= false, GameObject Hitter=null, DealsDamage.AttackTypesElement Element=DealsDamage.AttackTypesElement.Normal, bool CriticalHit = false)
	{
		// In test mode every hit goes through the invincible branch, so health never changes.
		if(SocketManagerV2.ZENRELORSockets.isTestMode)
			Invicible = true;
		// A stale death flag left by a revive is cleared first, so only objects with no health are
		// ignored.
		if(isDead && CurHealth>0)
		{
			isDead = false;
		}
		if(isDead || CurHealth<=0)
			return;

		// When the local player hits a robot, the shared big bar on the canvas is pointed at this
		// enemy and shows its name and bars.
		if(gameObject.GetComponent<RobotEnemyAi>() && Hitter != null && Hitter.GetComponent<PlayerScript>() && ((SocketManagerV2.ZENRELORSockets.isTestMode)||Hitter.GetPhotonView().isMine))
		{
			if(GameObject.Find ("Canvas") && gameObject.GetComponent<RobotEnemyAi>().HolderBigBar==null)
				gameObject.GetComponent<RobotEnemyAi>().HolderBigBar = GameObject.Find ("Canvas").transform.FindChild("IngameGenericBar").gameObject;
			if(gameObject.GetComponent<RobotEnemyAi>().HolderBigBar!=null)
			{
				gameObject.GetComponent<RobotEnemyAi>().HolderBigBar.GetComponent<BIGBARSET>().Target = transform.gameObject;
				gameObject.GetComponent<RobotEnemyAi>().HolderBigBar.GetComponent<BIGBARSET>().HealthBarMain=UIBar;
				gameObject.GetComponent<RobotEnemyAi>().HolderBigBar.GetComponent<BIGBARSET>().EnergyBarMain = UIBar.transform.FindChild("SpellTime").GetComponent<EnergyBar>();
				gameObject.GetComponent<RobotEnemyAi>().HolderBigBar.GetComponent<BIGBARSET>().Level.text = "";
				gameObject.GetComponent<RobotEnemyAi>().HolderBigBar.GetComponent<BIGBARSET>().Name.text = gameObject.GetComponent<RobotEnemyAi>().EnemyName;
			}
		}

		else if(gameObject.GetComponent<DroneAi>() && Hitter != null && Hitter.GetComponent<PlayerScript>() && ((SocketManagerV2.ZENRELORSockets.isTestMode)||Hitter.GetPhotonView().isMine))
		{

			if(GameObject.Find ("Canvas") && gameObject.GetComponent<DroneAi>().HolderBigBar==null)
				gameObject.GetComponent<DroneAi>().HolderBigBar = GameObject.Find ("Canvas").transform.FindChild("IngameGenericBar").gameObject;
			if(gameObject.GetComponent<DroneAi>().HolderBigBar!=null)
			{
				gameObject.GetComponent<DroneAi>().HolderBigBar.GetComponent<BIGBARSET>().Target = transform.gameObject;
				if(UIBar){
					gameObject.GetComponent<DroneAi>().HolderBigBar.GetComponent<BIGBARSET>().HealthBarMain=UIBar;
					gameObject.GetComponent<DroneAi>().HolderBigBar.GetComponent<BIGBARSET>().EnergyBarMain = UIBar.transform.FindChild("SpellTime").GetComponent<EnergyBar>();
				}
				gameObject.GetComponent<DroneAi>().HolderBigBar.GetComponent<BIGBARSET>().Level.text = "";
				gameObject.GetComponent<DroneAi>().HolderBigBar.GetComponent<BIGBARSET>().Name.text = gameObject.GetComponent<DroneAi>().EnemyName;
			}
		}

		else if(Hitter!=null && Hitter.GetComponent<PlayerScript>() && PlayerScript.LocalPlayerScript == Hitter.GetComponent<PlayerScript>() )
		{
			if(!gameObject.GetComponent<EnvCrystaDestroy>())
			{
				if(GameObject.Find ("Canvas").transform.FindChild("IngameGenericBar"))
				{
					GameObject.Find ("Canvas").transform.FindChild("IngameGenericBar").GetComponent<BIGBARSET>().Target = null;
					GameObject.Find ("Canvas").transform.FindChild("IngameGenericBar").GetComponent<BIGBARSET>().Level.text = "";
					GameObject.Find ("Canvas").transform.FindChild("IngameGenericBar").GetComponent<BIGBARSET>().Name.text = "";
					GameObject.Find ("Canvas").transform.FindChild("IngameGenericBar").GetComponent<BIGBARSET>().OtherHealth = GetComponent<Health>();
				}
			}
		}

		// A client without authority does not apply damage. It sends it to the owner or the
		// master, with the hitter and element turned into strings for the RPC.
		if(photonView && photonView.viewID != 0 && !SocketManagerV2.ZENRELORSockets.isTestMode && ( (gameObject.GetComponent<PlayerScript>() && !photonView.isMine)  || 
		              (!gameObject.GetComponent<PlayerScript>()  && !PhotonNetwork.isMasterClient)))
		{
			string HitterName = "";
			if(Hitter != null)
			{
				HitterName = Hitter.name;
			}

			string ElementName = "Normal";
			if(Element==DealsDamage.AttackTypesElement.Fire)
			{
				ElementName = "Fire";
			}
			else if(Element==DealsDamage.AttackTypesElement.Electricity)
			{
				ElementName = "Electricity";
			}
			else if(Element==DealsDamage.AttackTypesElement.Ice)
			{
				ElementName = "Ice";
			}
			else if(Element==DealsDamage.AttackTypesElement.Poison)
			{
				ElementName = "Poison";
			}
			else if(Element==DealsDamage.AttackTypesElement.Earth)
			{
				ElementName = "Earth";
			}

			if(gameObject.GetComponent<PlayerScript>())
			{

				if (PhotonNetwork.connected) {
					photonView.RPC("GetDamagedCall", photonView.gameObject.GetPhotonView().owner, Damage, Splash, HitterName, ElementName,CriticalHit);
				} else {
					GetDamagedCall(Damage, Splash, HitterName, ElementName,CriticalHit);
				}
			}
			else
			{
				if (PhotonNetwork.connected) {
					photonView.RPC("GetDamagedCall", PhotonTargets.MasterClient, Damage, Splash, HitterName, ElementName,CriticalHit);
				} else {
					GetDamagedCall(Damage, Splash, HitterName, ElementName,CriticalHit);
				}
			}
		}
		else
		{
			
			// Invincible objects take no damage. A player using a heavy armor ability still counts
			// what it would have taken, and absorbing a full MaxHealth unlocks an achievement.
			if(Invicible)
			{
			 
					if(gameObject.GetComponent<PlayerScript>() && gameObject.GetComponent<MainCharacterSetupEquipment>().HeavyArmor && 
						gameObject.GetComponent<MainCharacterSetupEquipment>().AbilityInUse)
					{
						Damage = Damage*(1f/(Defense-DefensePenalty));
							
						if(Element == DealsDamage.AttackTypesElement.Fire)
						{
							Damage-=Damage*FireResistance;
						}
						else if(Element == DealsDamage.AttackTypesElement.Electricity)
						{
							Damage-=Damage*ElectrcityResistance;						
						}
						else if(Element == DealsDamage.AttackTypesElement.Ice)
						{
							Damage-=Damage*IceResistance;					
						}
						else if(Element == DealsDamage.AttackTypesElement.Poison)
						{
							Damage-=Damage*PoisonResistance;						
						}
						else if(Element == DealsDamage.AttackTypesElement.Earth)
						{
							Damage-=Damage*EarthResistance;						
						}
						
						if(Damage<1)
						{
							Damage=1;
						}
						
						HealthAbsorved+=Damage;

						if (HealthAbsorved >= MaxHealth)
						{
							AchievementList.Achievements.UnlockAchievement("Ability-Heavy");
						}
					}
					// The hit effects still play on the owner, or locally when there is no view or
					// no connection.
					if(HitParticle!=null)
					{
					if(!photonView || photonView.isMine)
						{
							GotHit();
						}
					else if(PhotonNetwork.connected)
						{	
							photonView.RPC("GotHit",photonView.owner);
						}
					else
						{
							GotHit();
						}
					}
				
				return;
			}

			// The first real hit marks the object as harmed on every client.
			if(GetComponent<PhotonView>() && Unharmed && photonView.viewID != 0)
			{
			if(PhotonNetwork.connected)
				photonView.RPC("GotHarmed",PhotonTargets.All);
			else
					this.GotHarmed();
			}
			
			//No friendly fire - if the spell doesnt match the target tag then dont damage it.
			if(Hitter&&Hitter.GetComponent<PlayerScript>()&&PlayerPrefs.GetInt("PlayerTeam")==0 &&tag=="Player")
				return;

			// Only positive damage is scaled by defense and resistance and then floored at 1.
			// Negative damage skips this step.
			if(Damage>0)
			{
				Damage = Damage*(1f/(Defense-DefensePenalty));
				
				
				if(Element== DealsDamage.AttackTypesElement.Fire)
				{
					Damage-=Damage*FireResistance;
				}
				else if(Element== DealsDamage.AttackTypesElement.Electricity)
				{
					Damage-=Damage*ElectrcityResistance;						
				}
				else if(Element== DealsDamage.AttackTypesElement.Ice)
				{
					Damage-=Damage*IceResistance;					
				}
				else if(Element== DealsDamage.AttackTypesElement.Poison)
				{
					Damage-=Damage*PoisonResistance;						
				}
				else if(Element== DealsDamage.AttackTypesElement.Earth)
				{
					Damage-=Damage*EarthResistance;						
				}
				
				if(Damage<1)
				{
					Damage=1;
				}
			}
			// Truncates toward zero, so 7.5 becomes 7 and -10.7 becomes -10.
			Damage = (int)Damage*1f;
			// Negative damage is turned into a heal: -10 calls Heal(10), which follows Heal's own
			// authority rules.
			if(Damage<0)
			{
				//Heal!
				Heal ((-Damage));
				return;
			}

			// Capping damage at current health means CurHealth ends at 0 or above and the reported
			// damage never exceeds the health that was left.
			if(Damage>CurHealth)
				Damage=CurHealth;
				
			CurHealth-=Damage;	
			
			if(CurHealth>MaxHealth)			
				CurHealth=MaxHealth;	


			if(gameObject.GetComponent<PlayerScript>())
			{
				if(gameObject.tag == "Player" && gameObject.GetComponent<PlayerScript>() && photonView.isMine)
				{
					ScoreFlash.Push("-"+((int)Damage).ToString(),Color.red);
				}
				// Each of the values 0, 1 and 2 has a 1-in-20 chance and plays its own voice line.
				// A text line is shown only on the owner.
				int rando = UnityEngine.Random.Range(0,20);
				if(rando==0)
				{
					SendMessage("PlayVoices",1,SendMessageOptions.DontRequireReceiver);
					if(gameObject.GetPhotonView().isMine)
						ScoreFlash.Push ("I AM under hostile fire",Color.white);
				}
				if(rando==1)
				{
					SendMessage("PlayVoices",2,SendMessageOptions.DontRequireReceiver);
					if(gameObject.GetPhotonView().isMine)
						ScoreFlash.Push ("They are on to me",Color.white);
				}
				if(rando==2)
				{
					SendMessage("PlayVoices",3,SendMessageOptions.DontRequireReceiver);
					if(gameObject.GetPhotonView().isMine)
						ScoreFlash.Push ("System Damage detected",Color.white);
				}
				// Tells the player object how much health it lost, as an integer.
				if(CurHealth>=0)
				{
					gameObject.SendMessage("GiveHealthLost",(int)Damage);
				}
				else
				{
					gameObject.SendMessage("GiveHealthLost", (int)(CurHealth+Damage));
				}
			}

			if(Hitter!=null)
			{
				// Players and Droids are credited with the damage dealt through GiveDam, and the
				// secondary bar shows it in yellow with a critical tag or in white.
				if(Hitter.GetComponent<PlayerScript>()||Hitter.tag=="Droid")
				{
					if(!HitByPlayer)
					{
						// On the first such hit, with a 20% chance, the object is told to target
						// the hitter.
						int Chan = UnityEngine.Random.Range(0,100);
						if(Chan<20)
						{
							gameObject.SendMessage("AssignTarget",Hitter,SendMessageOptions.DontRequireReceiver);
						}
						HitByPlayer = true;
					}

					if(CurHealth>=0)
					{
						Hitter.SendMessage("GiveDam",Mathf.RoundToInt(Damage));
						if(SecUIBar && CriticalHit)
							SecUIBar.transform.FindChild("FloatingPoints").gameObject.GetComponent<FlaotingPoints>().SpawFloatPoint(Mathf.RoundToInt(Damage).ToString() + " (Critical)",Color.yellow);
						else if(SecUIBar && !CriticalHit)
							SecUIBar.transform.FindChild("FloatingPoints").gameObject.GetComponent<FlaotingPoints>().SpawFloatPoint(Mathf.RoundToInt(Damage).ToString(),Color.white);	
					}
					else
					{
						Hitter.SendMessage("GiveDam",Mathf.RoundToInt(CurHealth+Damage));
						if(SecUIBar && CriticalHit)
							SecUIBar.transform.FindChild("FloatingPoints").gameObject.GetComponent<FlaotingPoints>().SpawFloatPoint(Mathf.RoundToInt(CurHealth+Damage).ToString() + " (Critical)",Color.yellow);
						else if(SecUIBar && !CriticalHit)
							SecUIBar.transform.FindChild("FloatingPoints").gameObject.GetComponent<FlaotingPoints>().SpawFloatPoint(Mathf.RoundToInt(CurHealth+Damage).ToString(),Color.white);								
					}
				}
			}
			if(HitParticle!=null)
			{
				// Hit effects run where the object is owned. A non-owner sends GotHit to the owner
				// instead.
				if(!photonView || photonView.isMine)
				{
					GotHit();
				}
				else if(PhotonNetwork.connected)
					photonView.RPC("GotHit",photonView.owner);
				else
					GotHit();
			}
			// Runs once per death, because isDead is set at the end of this block.
			if(CurHealth<=0 && !isDead)
			{
				if(Hitter!=null&&Hitter.GetComponent<PlayerScript>())
				{
					// Kill points: 5 by default, the robot's type value for robots, 2 for drones,
					// or the victim's PvP points for player characters. Elite robots and drones
					// also award an elite kill.
					int EnemyTypeValue = 5;
					if(gameObject.GetComponent<RobotEnemyAi>())
					{
						 EnemyTypeValue = (int)gameObject.GetComponent<RobotEnemyAi>().RobotType;

						if(gameObject.GetComponent<RobotEnemyAi>().IsElite)
						{
							Hitter.SendMessage("GiveEliteKill");
						}
					}
					if(gameObject.GetComponent<DroneAi>())
					{
						EnemyTypeValue = 2;

						if(gameObject.GetComponent<DroneAi>().IsElite)
						{
							Hitter.SendMessage("GiveEliteKill");
						}
					}
					
					if(gameObject.GetComponent<MainCharacterSetupEquipment>())
					{
						EnemyTypeValue = gameObject.GetComponent<MainCharacterSetupEquipment>().selPvpPoints;
					}
					
					Hitter.SendMessage("GivePoint",EnemyTypeValue);
				}
				
				CurHealth=0;				
				// A summoned spell object that dies lets its caster summon again.
				if(gameObject.GetComponent<Spell>()&&GameObject.Find("_SpellList").GetComponent<AllSpells>().ReturnAttackType(gameObject.GetComponent<Spell>().SpellName)
				   ==AllSpells.SpellTypes.Summon
				   &&GetComponent<Spell>().Caster!=null)
				{//If the summon dies, the caster can summon again
					GetComponent<Spell>().Caster.SendMessage("CanSummon",SendMessageOptions.DontRequireReceiver);
				}
				
				if(DestroyAtDeath)
				{
					// Only the owner spawns the networked death effect and orders every client to
					// destroy the object. A viewID of 0 is destroyed locally because it cannot
					// send RPCs.
					if(GetComponent<PhotonView>())
					{
						if(photonView.isMine)
						{
							if(DeathEffect!=null)
							{
								PhotonNetwork.Instantiate(DeathEffect.name,transform.position,Quaternion.identity,0);
							}

							if(photonView.viewID == 0)
							{
								DestroyItAtDeath();
							}
							else
							{
							photonView.RPC("DestroyItAtDeath",PhotonTargets.All);
							}
						}
					}
					else
					{
						if(DeathEffect!=null)
						{
							Instantiate (DeathEffect,transform.position,Quaternion.identity);
						}
						
						DestroyItAtDeath();
					}

				}
				else
				{
					if(GetComponent<PhotonView>())
					{
						if(photonView.isMine)
						{
							if(DeathEffect!=null)
								PhotonNetwork.Instantiate(DeathEffect.name,transform.position,Quaternion.identity,0);
						}
					}
					else
					{
						if(DeathEffect!=null)
							Instantiate (DeathEffect,transform.position,Quaternion.identity);
					}
					// Objects that are not destroyed dispel any child Shield and are tagged Dead.
					// A player is sent IsDead with false.
					if(transform.FindChild("Shield"))
					{
						transform.FindChild("Shield").SendMessage ("DispelIt",SendMessageOptions.DontRequireReceiver);
					}
					
					if(gameObject.GetComponent<PlayerScript>())
					{
						bool ItsNotDead = false;

						// The chance of a non-boss enemy killer refilling and turning elite is
						// Diff × 20 percent, so difficulty 2 gives 40%.
						if(Hitter != null && Hitter.tag == "Enemy" && Hitter.GetComponent<EnemyController>() && Hitter.GetComponent<EnemyController>().enemyType 
						   != EnemyController.EnemyType.Boss && UnityEngine.Random.Range(0, 100) < int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString())*20)
						{
							Hitter.GetComponent<EnemyController>().SendMessage("FullHealth",SendMessageOptions.DontRequireReceiver);
							Hitter.SendMessage("MakeElite",true,SendMessageOptions.DontRequireReceiver);
						}

						gameObject.SendMessage("IsDead", ItsNotDead, SendMessageOptions.DontRequireReceiver);

						// A player killed by another player triggers a kill notification for all
						// clients, routed through the dungeon stats object.
						if(Hitter != null && Hitter.GetComponent<PlayerScript>())
						{													
								RPCManager.RPCS.AddRPC(DungeonStats.DunStats.gameObject.name,PhotonTargets.All,"ShowNotification", (Hitter.GetComponent<PlayerScript>().PlayerNickName
								                                                                                            + "<color=yellow> killed </color>" 
								                                                                                            +gameObject.GetComponent<PlayerScript>().PlayerNickName));
						}
					}
					else
					{
						gameObject.SendMessage("IsDead",SendMessageOptions.DontRequireReceiver);
					}
					gameObject.tag="Dead";
				}
				
				 isDead = true;
			}
		}
	}

	[PunRPC]
	void DestroyItAtDeath()
	{
		// The health loop stops before destruction so that no further RPCs are sent for this view.
		if(IsInvoking("SyncHealth")) CancelInvoke ("SyncHealth");
		gameObject.SendMessage("IsDead",SendMessageOptions.DontRequireReceiver);
		this.tag="Dead";
		Destroy(this.gameObject);
		
	}
	
	void InstantDeath()
	{
		// Forces health to 0 regardless of invincibility and defense, and sends NewHealth to all
		// clients, this one included, so isDead is set everywhere.
		if(gameObject.GetComponent<PlayerScript>() && photonView.isMine)
		{
			SendMessage("PlayVoices",0,SendMessageOptions.DontRequireReceiver);
		}
		CurHealth=0;	
		if(photonView && photonView.viewID != 0) 
		photonView.RPC("NewHealth",PhotonTargets.All,CurHealth);
		if(GetComponent<PhotonView>())
		{
			if(photonView.isMine)
			{
				if(DeathEffect!=null)
					PhotonNetwork.Instantiate(DeathEffect.name,transform.position,Quaternion.identity,0);
			}
		}
		else
		{
			if(DeathEffect!=null)
				Instantiate (DeathEffect,transform.position,Quaternion.identity);
		}
		if(gameObject.GetComponent<PlayerScript>())
		{
			bool ItsDead = true;
			// Player objects receive IsDead with true here, whereas GetDamaged sends false.
			gameObject.SendMessage("IsDead", ItsDead,SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			gameObject.SendMessage("IsDead",SendMessageOptions.DontRequireReceiver);
		}
		gameObject.tag="Dead";
	}

	public enum Actions
	{
		None = 0,
		SendMessage = 1,
		BroadcastMessage = 2,
	}
}
