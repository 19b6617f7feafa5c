/*
 * Runs an enemy's spellcasting in a Photon networked match. UseSpell rolls dice to pick an attack,
 * boost or heal prefab and stores it in SelectedSpell, along with its type and countdown time.
 * StartSpellTime sends that countdown to the other clients and fills the SpellTime UI bar. When
 * the countdown ends, StartSpell runs UseSpellRoutine on the master client only, which spawns
 * networked copies of the prefab according to its placement mode. FinishAttack then sends
 * CanAttack after WaitAtackTime. CastingSpell is set when a choice is made and cleared when the
 * routine starts, so no new choice can be made during a countdown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Expects an EnemyController on the same GameObject and reads from it, without null checks on most
/// paths, its animator, UI bar, level, attack range, target and enemy type.
/// </summary>
public class SpellCaster : Photon.MonoBehaviour{
	
	/// <summary>
	/// Copied into WaitTime when an attack is chosen. StartSpellTime uses it as the bar's fill
	/// speed and as the wait before casting.
	/// </summary>
	public float AttackSpellTimeWaitTime;   //Tiempo en generar un spell
	/// <summary>
	/// Copied into WaitTime when a boost or heal is chosen, with the same two uses as the attack
	/// time.
	/// </summary>
	public float BoostSpellTimeWaitTime;   //Tiempo en generar un spell

    /// <summary>
    /// Spawn position for spells whose InstantiationPlace is Source, and the rotation source for
    /// every copy when SourceLookAtPlayer is on.
    /// </summary>
    public GameObject Source;               //Fuente donde se generara el spell
	public bool ManualAssign;
	/// <summary>
	/// When this is off, the caster's own transform rotation is used for spawned copies instead.
	/// </summary>
	public bool SourceLookAtPlayer;    //Fuerza la fuente del spell a mirar hacia el jugador
	
	/// <summary>
	/// Index picked with Random.Range(0, Count), whose upper bound is exclusive, so it is a valid
	/// index whenever the chosen list is not empty.
	/// </summary>
	private int SelectedId;
    /// <summary>
    /// Overwritten on every cast from Spell.ReturnSpellLever. It indexes the spell's
    /// AmmountOfSpellByLevel and DegreeDifferenceByLevel lists, so it must stay within their range.
    /// </summary>
    public int SpellLevel;
    /// <summary>
    /// Set only through AssignDmgMod and passed to every spawned copy as ChangeDamageByPer; it
    /// stays 0 until assigned.
    /// </summary>
    private float DamageModifier;       //Daño del spell

    public List<string> MySpells=new List<string>();        //Lista para todos los spells que tenemos
	public List<string> AttackSpells=new List<string>();    //Lista para los spells de ataque que tenemos
	public List<string> RareAttackSpells=new List<string>();    //Lista para los spells de ataque raros que tenemos
	public List<string> BoostSpells=new List<string>();     //Lista para los spells de refuerzo que tenemos
	public List<float> SpellsWaitTime=new List<float>();    //Tiempo de espera para cada spell que se utilice
    /// <summary>
    /// Prefab chosen by UseSpell. Its name is passed to PhotonNetwork.Instantiate, so it must be a
    /// prefab name that PUN can load.
    /// </summary>
    private GameObject SelectedSpell;
    /// <summary>
    /// Lets the boost branch and the post-boost branch pick "Heal" when RetTargetForHeal returns
    /// any target.
    /// </summary>
    public bool CanHeal;

    /// <summary>
    /// Outcome of the last choice in UseSpell, kept until the next choice.
    /// </summary>
    private bool AttackSpell;
    AllSpells.SpellTypes SpellType;
    private float WaitTime;
    /// <summary>
    /// Set by UseSpell and cleared at the start of UseSpellRoutine; while it is true, UseSpell
    /// returns at once.
    /// </summary>
    public bool CastingSpell;

    /// <summary>
    /// Compared with a roll from 1 to 100, so 80 means an attack on rolls 1–80 and a boost on
    /// 81–100.
    /// </summary>
    public float AttackPercentChance = 80; //Porcentaje de atacar
    int tries = -1;
    /// <summary>
    /// After a boost, this many following casts skip the attack/boost roll. With 3, a boost sets
    /// the counter to 3, and the next three casts go 3→2, 2→1, 1→0, each forced to attack unless a
    /// heal is taken; the normal roll resumes after that.
    /// </summary>
    public int SpellsBetweenBoostsMax = 3;
    private int SpellsForNexTboost = 0;
	
	/// <summary>
	/// Delay in seconds that FinishAttack waits before sending CanAttack.
	/// </summary>
	public float WaitAtackTime=2;            //Tiempo de espera entre ataques

	/// <summary>
	/// Stores the value passed on to every spawned copy through ChangeDamageByPer.
	/// </summary>
	void AssignDmgMod(float Modifier){
	
		DamageModifier=Modifier;
	}
	
	void OnEnable(){
		
		// Reseeds UnityEngine.Random from the current tick count, truncated to int. The
		// generator's state is global, so this also affects every other user of
		// UnityEngine.Random.
		Random.InitState((int) System.DateTime.Now.Ticks);
	}

    //Elegimos que spell usar y llamamos la rutina UseSpellRoutine
    void UseSpell() { 
		
		// A second call during a countdown does nothing, so the chosen spell is not replaced
		// before it is cast.
		if(CastingSpell){
			
			return;
		}

        CastingSpell = true;

        // Random.Range with ints excludes the upper bound, so Dice is 1 to 100.
        int Dice = Random.Range(1, 101);

        // With no boosts, Dice 0 is at or below any non-negative AttackPercentChance, so the
        // attack branch is always taken and BoostSpells is never indexed.
        if(BoostSpells.Count == 0) Dice = 0;
        bool HealUsed = false;
        // The post-boost branch: it forces Dice to 1 so the attack branch is taken, unless a heal
        // is chosen here.
        if(SpellsForNexTboost > 0)
        {
            SpellsForNexTboost--;
            Dice = 1;
            // Looks for heal targets within only half of AttackRange, while the normal boost
            // branch uses the full range.
            if (CanHeal && RandomTarget.Targets.RetTargetForHeal("Enemy", gameObject.GetComponent<EnemyController>().AttackRange/2, transform).Count > 0)
            {
                gameObject.GetComponent<EnemyController>().anim.SetFloat("AttackStyle", 1);
                AttackSpell = false;
                WaitTime = BoostSpellTimeWaitTime;
                SelectedSpell = AllSpells.TheSpellList.ReturnBoostEffect("Heal");
                SpellType = AllSpells.TheSpellList.ReturnBoostType("Heal");
                HealUsed = true;
            }
        }
        // A heal chosen above skips the roll entirely; otherwise control falls through with Dice
        // either forced to 1 or as rolled.
        if (!HealUsed)
        {
            if (Dice <= AttackPercentChance)
            {
                // A fresh roll from 1 to 100 decides rare against normal. Bosses take a rare
                // attack on 71–100 (30%), and other enemies only on 96–100 (5%).
                if (RareAttackSpells.Count > 0)
                {
                    Dice = Random.Range(1, 101);
                    if (gameObject.GetComponent<EnemyController>().enemyType == EnemyController.EnemyType.Boss)
                    {
                        if (Dice > 70)
                        {
                            gameObject.GetComponent<EnemyController>().anim.SetFloat("AttackStyle", 0);
                            AttackSpell = true;
                            SelectedId = Random.Range(0, RareAttackSpells.Count);
                            SelectedSpell = AllSpells.TheSpellList.ReturnAttackEffect(RareAttackSpells[SelectedId]);
                            SpellType = AllSpells.TheSpellList.ReturnAttackType(RareAttackSpells[SelectedId]);
                            WaitTime = AttackSpellTimeWaitTime;
                        }
                        else
                        {
                            gameObject.GetComponent<EnemyController>().anim.SetFloat("AttackStyle", 0);
                            AttackSpell = true;
                            SelectedId = Random.Range(0, AttackSpells.Count);
                            SelectedSpell = AllSpells.TheSpellList.ReturnAttackEffect(AttackSpells[SelectedId]);
                            SpellType = AllSpells.TheSpellList.ReturnAttackType(AttackSpells[SelectedId]);
                            WaitTime = AttackSpellTimeWaitTime;
                        }
                    }
                    else if (Dice > 95)
                    {
                        gameObject.GetComponent<EnemyController>().anim.SetFloat("AttackStyle", 0);
                        AttackSpell = true;
                        SelectedId = Random.Range(0, RareAttackSpells.Count);
                        SelectedSpell = AllSpells.TheSpellList.ReturnAttackEffect(RareAttackSpells[SelectedId]);
                        SpellType = AllSpells.TheSpellList.ReturnAttackType(RareAttackSpells[SelectedId]);
                        WaitTime = AttackSpellTimeWaitTime;
                    }
                    else
                    {
                        gameObject.GetComponent<EnemyController>().anim.SetFloat("AttackStyle", 0);
                        AttackSpell = true;
                        SelectedId = Random.Range(0, AttackSpells.Count);
                        SelectedSpell = AllSpells.TheSpellList.ReturnAttackEffect(AttackSpells[SelectedId]);
                        SpellType = AllSpells.TheSpellList.ReturnAttackType(AttackSpells[SelectedId]);
                        WaitTime = AttackSpellTimeWaitTime;
                    }
                }
                else if (gameObject.GetComponent<EnemyController>().enemyType == EnemyController.EnemyType.Boss)
                {
                    gameObject.GetComponent<EnemyController>().anim.SetFloat("AttackStyle", 0);
                    AttackSpell = true;
                    SelectedId = Random.Range(0, AttackSpells.Count);
                    SelectedSpell = AllSpells.TheSpellList.ReturnAttackEffect(AttackSpells[SelectedId]);
                    SpellType = AllSpells.TheSpellList.ReturnAttackType(AttackSpells[SelectedId]);
                    WaitTime = AttackSpellTimeWaitTime;
                }
                else
                {
                    gameObject.GetComponent<EnemyController>().anim.SetFloat("AttackStyle", 0);
                    AttackSpell = true;
                    SelectedId = Random.Range(0, AttackSpells.Count);
                    SelectedSpell = AllSpells.TheSpellList.ReturnAttackEffect(AttackSpells[SelectedId]);
                    SpellType = AllSpells.TheSpellList.ReturnAttackType(AttackSpells[SelectedId]);
                    WaitTime = AttackSpellTimeWaitTime;
                }
            }
            else
            {
                // Taking the boost branch starts the post-boost counter, whether the result is a
                // heal or another boost.
                SpellsForNexTboost = SpellsBetweenBoostsMax;
                if (CanHeal)
                {
                    gameObject.GetComponent<EnemyController>().anim.SetFloat("AttackStyle", 1);
                    AttackSpell = false;
                    WaitTime = BoostSpellTimeWaitTime;
                    // When allies in full range need healing, a new roll gives "Heal" on 71–100
                    // (30%) and a random boost from BoostSpells otherwise.
                    if (RandomTarget.Targets.RetTargetForHeal("Enemy", gameObject.GetComponent<EnemyController>().AttackRange, transform).Count > 0)
                    {
                        Dice = Random.Range(1, 101);
                        if (Dice > 70)
                        {
                            SelectedSpell = AllSpells.TheSpellList.ReturnBoostEffect("Heal");
                            SpellType = AllSpells.TheSpellList.ReturnBoostType("Heal");
                        }
                        else
                        {
                            SelectedId = Random.Range(0, BoostSpells.Count);
                            SelectedSpell = AllSpells.TheSpellList.ReturnBoostEffect(BoostSpells[SelectedId]);
                            SpellType = AllSpells.TheSpellList.ReturnBoostType(BoostSpells[SelectedId]);
                        }
                    }
                    else
                    {
                        SelectedId = Random.Range(0, BoostSpells.Count);
                        SelectedSpell = AllSpells.TheSpellList.ReturnBoostEffect(BoostSpells[SelectedId]);
                        SpellType = AllSpells.TheSpellList.ReturnBoostType(BoostSpells[SelectedId]);
                    }
                }
                else
                {
                    gameObject.GetComponent<EnemyController>().anim.SetFloat("AttackStyle", 1);
                    AttackSpell = false;
                    SelectedId = Random.Range(0, BoostSpells.Count);
                    SelectedSpell = AllSpells.TheSpellList.ReturnBoostEffect(BoostSpells[SelectedId]);
                    SpellType = AllSpells.TheSpellList.ReturnBoostType(BoostSpells[SelectedId]);
                    WaitTime = BoostSpellTimeWaitTime;
                }
                
            }
			
		}
        // Flags the controller's attack animation before the countdown starts.
        gameObject.GetComponent<EnemyController>()._animAttack = true;
        // Starts the countdown with the time chosen above; the master's StartSpellTime also sends
        // it to the other clients.
        StartCoroutine(StartSpellTime(WaitTime));

    }
    /// <summary>
    /// Runs UseSpellRoutine only on the master client. It is started by name so that
    /// StopCoroutine("UseSpellRoutine") inside the routine matches it.
    /// </summary>
    public void StartSpell()
    {
        if(PhotonNetwork.isMasterClient)
        {
            // Empties the SpellTime bar as the cast begins.
            GetComponent<EnemyController>().UIBar.transform.FindChild("SpellTime").GetComponent<EnergyBar>().valueCurrent = 0;
            if((GetComponent<SpellCaster>()))
                StartCoroutine("UseSpellRoutine");
        }
    }

    /// <summary>
    /// Remote entry point. Because StartSpellTime sends its RPC only from the master client, a
    /// remote client's run does not send it again.
    /// </summary>
    [PunRPC]
	void StartSpellTimeAtNet(float SpellTime)
	{
		StartCoroutine("StartSpellTime", SpellTime);
	}

    /// <summary>
    /// On every client this fills the bar over SpellTime seconds and then calls StartSpell, which
    /// does nothing except on the master client. If the controller has no UIBar, the wait and
    /// StartSpell are skipped.
    /// </summary>
    IEnumerator StartSpellTime(float SpellTime)
    {
        if (PhotonNetwork.isMasterClient)
        {
            photonView.RPC("StartSpellTimeAtNet", PhotonTargets.Others, SpellTime);
        }
        // A missing UIBar here means no cast follows on this client.
        if (GetComponent<EnemyController>().UIBar)
        {
            GetComponent<EnemyController>().UIBar.transform.FindChild("SpellTime").GetComponent<EnergyBar>().valueCurrent = 0;
            // The bar is set to 0 and then to 100, so the renderer's smooth change animates one
            // increase at speed SpellTime rather than jumping.
            GetComponent<EnemyController>().UIBar.transform.FindChild("SpellTime").GetComponent<EnergyBarToolkit.FilledRendererUGUI>().effectSmoothChange = true;
            GetComponent<EnemyController>().UIBar.transform.FindChild("SpellTime").GetComponent<EnergyBarToolkit.FilledRendererUGUI>().effectSmoothChangeDirection = EnergyBarBase.SmoothDirection.OnlyWhenIncreasing;
            GetComponent<EnemyController>().UIBar.transform.FindChild("SpellTime").GetComponent<EnergyBarToolkit.FilledRendererUGUI>().effectSmoothChangeSpeed = SpellTime;
            // The renderer is given this component as the receiver of its finished notification.
            GetComponent<EnemyController>().UIBar.transform.FindChild("SpellTime").GetComponent<EnergyBarToolkit.FilledRendererUGUI>().effectSmoothChangeFinishedNotify.receiver = GetComponent<SpellCaster>();
            GetComponent<EnemyController>().UIBar.transform.FindChild("SpellTime").GetComponent<EnergyBar>().valueCurrent = 100;
            // The cast is triggered by this timer, not by the bar finishing its fill.
            yield return new WaitForSeconds(SpellTime);
            StartSpell();
        }
    }

    /// <summary>
    /// Alternative countdown that raises the bar by 1 every SpellTime/100 seconds. With SpellTime
    /// 2, that is a step every 0.02 s, about 2 s for a full bar, followed by StartSpell.
    /// </summary>
    IEnumerator StartBar(float SpellTime)
    {
        do
        {
            yield return new WaitForSeconds(SpellTime/100);
            GetComponent<EnemyController>().UIBar.transform.FindChild("SpellTime").GetComponent<EnergyBar>().valueCurrent++;
        }
        while (GetComponent<EnemyController>().UIBar.transform.FindChild("SpellTime").GetComponent<EnergyBar>().valueCurrent < 100);
            StartSpell();
    }

    /// <summary>
    /// Spawns the copies of SelectedSpell set by the last UseSpell. It branches on the spawned
    /// Spell's flags and InstantiationPlace, and every path ends in FinishAttack unless the caster
    /// is dead.
    /// </summary>
    IEnumerator UseSpellRoutine() {
        // Clears the guard first, so UseSpell may pick the next spell even while this routine is
        // still spawning.
        CastingSpell = false;
        //Mostramos el tiempo antes de lanzar habilidad
        yield return null; //a frame for UIbar not Exceptioning
        // The first yield above gives the UI bar one frame before this access.
        GetComponent<EnemyController>().UIBar.transform.FindChild("SpellTime").GetComponent<EnergyBar>().valueCurrent = 0;
        // A dead caster casts nothing and does not start FinishAttack.
        if(gameObject.GetComponent<EnemyController>().isDead || gameObject.tag=="Dead")
        {
            GetComponent<EnemyController>().UIBar.transform.FindChild("SpellTime").GetComponent<EnergyBar>().valueCurrent = 0;
            StopCoroutine("UseSpellRoutine");
            yield break;
        }
        if (tries < 10)
        {
            tries = -1;
            Transform Parent=transform;
			Vector3 pos=Vector3.zero;
			Quaternion rotation=Quaternion.identity;
			
			// Every branch below starts its angles from this base rotation.
			if(SourceLookAtPlayer){
				
				rotation=Source.transform.rotation;
			}
			else{
				
				rotation=transform.rotation;
			}	
			GameObject clone;
			
			// The first copy is always spawned. The branches below either add more copies around
			// it or retarget, reparent or destroy it.
			if(SelectedSpell.GetComponent<Spell>().InstantiationPlace == Spell.Places.Source){
				clone=PhotonNetwork.Instantiate(SelectedSpell.name,Source.transform.position,rotation,0);

			}
			else{
				clone=PhotonNetwork.Instantiate(SelectedSpell.name,transform.position,rotation,0);
			}
			
			// Every copy spawned in this routine is given DamageModifier the same way.
			clone.SendMessage("ChangeDamageByPer",DamageModifier, SendMessageOptions.DontRequireReceiver);

			string SpellName=SelectedSpell.name;
			
			// SpellLevel is read from the spawned Spell for the caster's MonsterLevel, and is used
			// below as an index into that Spell's per-level lists.
			if(GetComponent<EnemyController>()){
				
				SpellLevel = clone.GetComponent<Spell>().ReturnSpellLever(GetComponent<EnemyController>().MonsterLevel);
			}
			
			// Fan mode: copies are spread symmetrically around the base direction.
			if(clone.GetComponent<Spell>().MultiSpread){
				
				clone.SendMessage("NewCaster", transform, SendMessageOptions.DontRequireReceiver);
				clone.SendMessage("NewSpellCaster",gameObject, SendMessageOptions.DontRequireReceiver);
				// Counts the first copy; each loop pass adds a pair.
				int Cast=1;
				int AmmountOfSpell;
				// Bosses always use the last entry of AmmountOfSpellByLevel, whatever SpellLevel
				// is. The other branches below select the amount the same way.
				if (gameObject.GetComponent<EnemyController>().enemyType == EnemyController.EnemyType.Boss)
				{
					AmmountOfSpell = clone.GetComponent<Spell>().AmmountOfSpellByLevel[clone.GetComponent<Spell>().AmmountOfSpellByLevel.Count - 1];
				}
				else
				{
					AmmountOfSpell = clone.GetComponent<Spell>().AmmountOfSpellByLevel[SpellLevel];
				}
				
				// Adds (Amount-1)/2 pairs at ±(cnt+1) steps of the per-level angle. With Amount 5
				// and a 15° step, there are two passes, giving copies at 0°, ±15° and ±30°, and
				// Cast ends at 5.
				for(int cnt=0;cnt<(AmmountOfSpell-1)/2;cnt++){
					
					Cast+=2;

					if (SourceLookAtPlayer)
					{

						rotation = Source.transform.rotation;
					}
					else
					{

						rotation = transform.rotation;
					}
					// Only the Y Euler angle changes, so the fan turns around the vertical axis.
					rotation.eulerAngles += new Vector3(0,(cnt+1)*clone.GetComponent<Spell>().DegreeDifferenceByLevel[SpellLevel],0);

					GameObject clone2;
					if (SelectedSpell.GetComponent<Spell>().InstantiationPlace == Spell.Places.Source){
						
						clone2=PhotonNetwork.Instantiate(SelectedSpell.name,Source.transform.position,rotation,0);
					}
					else{
						
						clone2=PhotonNetwork.Instantiate(SelectedSpell.name,transform.position,rotation,0);
					}
					
					clone2.SendMessage("ChangeDamageByPer",DamageModifier, SendMessageOptions.DontRequireReceiver);
					clone2.name=SpellName;
					clone2.SendMessage("NewCaster",transform, SendMessageOptions.DontRequireReceiver);
					clone2.SendMessage("NewSpellCaster",gameObject, SendMessageOptions.DontRequireReceiver);

					if (SourceLookAtPlayer)
					{

						rotation = Source.transform.rotation;
					}
					else
					{

						rotation = transform.rotation;
					}
					// The mirrored copy of the pair, at the negative angle.
					rotation.eulerAngles += new Vector3(0,-(cnt+1)*clone.GetComponent<Spell>().DegreeDifferenceByLevel[SpellLevel],0);

					GameObject clone3;
					if (SelectedSpell.GetComponent<Spell>().InstantiationPlace == Spell.Places.Source){
						
						clone3=PhotonNetwork.Instantiate(SelectedSpell.name,Source.transform.position,rotation,0);
					}
					else{
						
						clone3=PhotonNetwork.Instantiate(SelectedSpell.name,transform.position,rotation,0);
					}
					
					clone3.SendMessage("ChangeDamageByPer",DamageModifier, SendMessageOptions.DontRequireReceiver);
					clone3.name=SpellName;
					clone3.SendMessage("NewCaster",transform, SendMessageOptions.DontRequireReceiver);
					clone3.SendMessage("NewSpellCaster",gameObject, SendMessageOptions.DontRequireReceiver);
				}
				
				// An even Amount leaves one copy uncovered by the pairs. With Amount 4, one pass
				// leaves Cast at 3, so this adds a copy at (4/2)·step, on the positive side only.
				if(Cast<AmmountOfSpell){

					if(SourceLookAtPlayer){
						
						rotation=Source.transform.rotation;
					}
					else{
						
						rotation=transform.rotation;
					}
					
					rotation.eulerAngles+=new Vector3(0,(AmmountOfSpell/2)*clone.GetComponent<Spell>().DegreeDifferenceByLevel[SpellLevel],0);
					
					GameObject clone2;
					if (SelectedSpell.GetComponent<Spell>().InstantiationPlace == Spell.Places.Source){
						
						clone2=PhotonNetwork.Instantiate(SelectedSpell.name,Source.transform.position,rotation,0);
					}
					else{
						
						clone2=PhotonNetwork.Instantiate(SelectedSpell.name,transform.position,rotation,0);
					}
					
					clone2.SendMessage("ChangeDamageByPer",DamageModifier, SendMessageOptions.DontRequireReceiver);
					clone2.name=SpellName;
					// This copy is given its caster through AssignCaster and by setting
					// Spell.Caster, not through NewCaster and NewSpellCaster.
					clone2.SendMessage("AssignCaster",transform, SendMessageOptions.DontRequireReceiver);
					clone2.GetComponent<Spell>().Caster=gameObject;
					
					
				}
				
			}
			//One way with cooldown between spells
			else if (clone.GetComponent<Spell>().OneWayMultispread){
				
				// Sweep mode: copies are spawned one at a time around a full circle, with a delay
				// between them.
				float Degrees=clone.GetComponent<Spell>().DegreeDifferenceByLevel[SpellLevel];
				
				float Delay=clone.GetComponent<Spell>().OneWayMultispreadDelay;
				
				// Runs while cnt < 360/Degrees. With Degrees 45 there are 8 passes, at 45°, 90°
				// and so on up to 360°, after the first copy at 0°.
				for(int cnt=0;cnt<360/Degrees;cnt++){
					
					// The base rotation is read again after each delay, so the sweep follows the
					// caster or Source if they turn during it.
					yield return new WaitForSeconds(Delay);
					if(SourceLookAtPlayer){
						
						rotation=Source.transform.rotation;
					}
					else{
						
						rotation=transform.rotation;
					}
					
					rotation.eulerAngles+=new Vector3(0,(cnt+1)*Degrees,0);
					
					GameObject clone2;
					if (SelectedSpell.GetComponent<Spell>().InstantiationPlace == Spell.Places.Source){
						
						clone2=PhotonNetwork.Instantiate(SelectedSpell.name,Source.transform.position,rotation,0);
					}
					else{
						
						clone2=PhotonNetwork.Instantiate(SelectedSpell.name,transform.position,rotation,0);
					}
					
					clone2.SendMessage("ChangeDamageByPer",DamageModifier, SendMessageOptions.DontRequireReceiver);
					clone2.name=SpellName;
					clone2.SendMessage("NewCaster",transform, SendMessageOptions.DontRequireReceiver);
					clone2.SendMessage("NewSpellCaster",gameObject, SendMessageOptions.DontRequireReceiver);
					
				}
				// A short pause after the sweep before the bar reset and FinishAttack below.
				yield return new WaitForSeconds(0.025f);
			}
			else if (clone.GetComponent<Spell>().InstantiationPlace == Spell.Places.Self_And_Allies){

                // Self plus allies mode: one copy goes on the caster and up to Amount-1 more go on
                // nearby enemies.
                int AmmountOfSpell;
                if (gameObject.GetComponent<EnemyController>().enemyType == EnemyController.EnemyType.Boss)
                {
                    AmmountOfSpell = clone.GetComponent<Spell>().AmmountOfSpellByLevel[clone.GetComponent<Spell>().AmmountOfSpellByLevel.Count - 1];
                }
                else
                {
                    AmmountOfSpell = clone.GetComponent<Spell>().AmmountOfSpellByLevel[SpellLevel];
                }

                clone.SendMessage("AssignParent", gameObject.name, SendMessageOptions.DontRequireReceiver);    
				
				// If a child with this spell's name is already on the caster, the new copy is
				// destroyed, so the effect does not stack on the caster. That copy still counts
				// toward Amount, so at most Amount-1 allies are picked.
				if(transform.FindChild(SpellName)){
					
					PhotonNetwork.Destroy(clone);
				}
				else{
					
					// Otherwise the copy is pinned to the caster and renamed to SpellName, so the
					// FindChild check above finds it on later casts.
					clone.SendMessage("AssignCertainTarget",gameObject);
					clone.transform.position=transform.position;
					clone.transform.parent=transform;
					clone.name=SpellName;
				}
				
				// Allies for "Heal" come from RetTargetForHeal. For other spells, every other
				// Enemy-tagged object within AttackRange counts, unless it already has a child
				// with this spell's name.
				List<GameObject> NearEnemies=new List<GameObject>();
				
				if(SelectedSpell.name=="Heal"){
					
					NearEnemies=RandomTarget.Targets.RetTargetForHeal("Enemy",gameObject.GetComponent<EnemyController>().AttackRange,transform);
				}
				else{
				
					GameObject[] Enemies=GameObject.FindGameObjectsWithTag("Enemy");

					for(int cnt=0;cnt<Enemies.Length;cnt++){

						if(Enemies[cnt]!=null){
							
							if(Enemies[cnt]!=gameObject){

								float dist=Vector3.Distance(transform.position,Enemies[cnt].transform.position);
								
								if(gameObject.GetComponent<EnemyController>()){

									if(dist<=gameObject.GetComponent<EnemyController>().AttackRange && !Enemies[cnt].transform.FindChild(SpellName)){
										
										NearEnemies.Add(Enemies[cnt]);
									}
								}	
							}
						}
					}
				}
				
				// Removes random entries until no more than Amount-1 remain, so which allies are
				// chosen is random when too many are in range.
				while(NearEnemies.Count>AmmountOfSpell-1){
					
					int RandomEnemy=Random.Range(0,NearEnemies.Count);
					
					NearEnemies.RemoveAt(RandomEnemy);
				}

				// Each chosen ally gets its own copy, parented to the ally and named SpellName, so
				// the same spell will not be applied to it again while the copy remains.
				for(int cnt=0;cnt<NearEnemies.Count;cnt++){

					GameObject clone2=PhotonNetwork.Instantiate(SelectedSpell.name,NearEnemies[cnt].transform.position,rotation,0);

                    clone2.SendMessage("ChangeDamageByPer",DamageModifier, SendMessageOptions.DontRequireReceiver);
					clone2.SendMessage("AssignCertainTarget",NearEnemies[cnt]);
					clone2.transform.parent=NearEnemies[cnt].transform;
					clone2.SendMessage("AssignParent",NearEnemies[cnt].name, SendMessageOptions.DontRequireReceiver);
					clone2.name=SpellName;
				}
            }
			else if (clone.GetComponent<Spell>().InstantiationPlace == Spell.Places.Allies){

                // Allies-only mode: like the previous mode, but the first copy stays where it
                // spawned and is neither attached to the caster nor destroyed, and the Heal lookup
                // is not used.
                int AmmountOfSpell;
                if (gameObject.GetComponent<EnemyController>().enemyType == EnemyController.EnemyType.Boss)
                {
                    AmmountOfSpell = clone.GetComponent<Spell>().AmmountOfSpellByLevel[clone.GetComponent<Spell>().AmmountOfSpellByLevel.Count - 1];
                }
                else
                {
                    AmmountOfSpell = clone.GetComponent<Spell>().AmmountOfSpellByLevel[SpellLevel];
                }

                // Ally search as above: other Enemy-tagged objects within AttackRange that do not
                // already carry this spell.
                GameObject[] Enemies=GameObject.FindGameObjectsWithTag("Enemy");

				List<GameObject> NearEnemies=new List<GameObject>();
				
				for(int cnt=0;cnt<Enemies.Length;cnt++){

					if(Enemies[cnt]!=null){
							
						if(Enemies[cnt]!=gameObject){

							float dist=Vector3.Distance(transform.position,Enemies[cnt].transform.position);
								
							if(gameObject.GetComponent<EnemyController>()){

								if(dist<=gameObject.GetComponent<EnemyController>().AttackRange && !Enemies[cnt].transform.FindChild(SpellName)){
									
									NearEnemies.Add(Enemies[cnt]);
								}
							}	
						}
					}
				}

				// The scan already skips the caster, so this only repeats that exclusion.
				if (NearEnemies.Contains(gameObject)){
					
					NearEnemies.Remove(gameObject);
				}
				
				// Same random trimming to Amount-1 allies as above.
				while(NearEnemies.Count>AmmountOfSpell-1){
					
					int RandomEnemy=Random.Range(0,NearEnemies.Count);
					
					NearEnemies.RemoveAt(RandomEnemy);
				}

				for(int cnt=0;cnt<NearEnemies.Count;cnt++){

					GameObject clone2=PhotonNetwork.Instantiate(SelectedSpell.name,NearEnemies[cnt].transform.position,rotation,0);

                    clone2.SendMessage("ChangeDamageByPer",DamageModifier, SendMessageOptions.DontRequireReceiver);
					clone2.SendMessage("AssignCertainTarget",NearEnemies[cnt]);
					clone2.transform.parent=NearEnemies[cnt].transform;
					clone2.SendMessage("AssignParent",NearEnemies[cnt].name, SendMessageOptions.DontRequireReceiver);
					clone2.name=SpellName;
				}
            }
			else if(clone.GetComponent<Spell>().InstantiationPlace==Spell.Places.Target || clone.GetComponent<Spell>().InstantiationPlace==Spell.Places.Near_Target){

                // Target modes need the controller's MyTarget. Without one, the copy is removed
                // from the network and the routine ends early; it resets the bar and starts
                // FinishAttack itself, because the code at the end of the routine is skipped.
                if (gameObject.GetComponent<EnemyController>().MyTarget == null)
                {
                    GetComponent<EnemyController>().UIBar.transform.FindChild("SpellTime").GetComponent<EnergyBar>().valueCurrent = 0;
                    PhotonNetwork.Destroy(clone);
                    StartCoroutine(FinishAttack());
                    StopCoroutine("UseSpellRoutine");
                    yield break;
                }
                
                

                // Second exit, also covering a missing controller or copy. It keeps the same reset
                // and FinishAttack before yield break.
                if ((clone == null) || (!gameObject.GetComponent<EnemyController>()) || (gameObject.GetComponent<EnemyController>() && gameObject.GetComponent<EnemyController>().MyTarget == null))
                {
                    GetComponent<EnemyController>().UIBar.transform.FindChild("SpellTime").GetComponent<EnergyBar>().valueCurrent = 0;
                    StartCoroutine(FinishAttack());
                    StopCoroutine("UseSpellRoutine");
                    yield break;
                }

                // AssignCertainTarget is sent without DontRequireReceiver, so the copy is expected
                // to have a handler for it.
                clone.SendMessage("AssignCertainTarget",gameObject.GetComponent<EnemyController>().MyTarget.gameObject);
                // The copy is parented to the target only when it carries a BoostItem; other
                // copies stay where they spawned.
                if (clone.GetComponent<BoostItem>())
                {
                    clone.transform.parent = gameObject.GetComponent<EnemyController>().MyTarget.transform;
                }

                clone.SendMessage("AssignParent",gameObject.GetComponent<EnemyController>().MyTarget.name, SendMessageOptions.DontRequireReceiver);
				clone.name=SpellName;
                
                // The extra Amount-1 copies go to other players near the caster.
                int AmmountOfSpell;
                if (gameObject.GetComponent<EnemyController>().enemyType == EnemyController.EnemyType.Boss)
                {
                    AmmountOfSpell = clone.GetComponent<Spell>().AmmountOfSpellByLevel[clone.GetComponent<Spell>().AmmountOfSpellByLevel.Count - 1];
                }
                else
                {
                    AmmountOfSpell = clone.GetComponent<Spell>().AmmountOfSpellByLevel[SpellLevel];
                }


                //Allies

                GameObject[] Players = GameObject.FindGameObjectsWithTag("Player");

                List<GameObject> NearPlayers = new List<GameObject>();

                for (int cnt = 0; cnt < Players.Length; cnt++)
                {

                    if (Players[cnt] != null)
                    {

                        // Skips the caster and the main target, which already has the first copy;
                        // only objects with a PlayerScript within AttackRange are kept.
                        if (Players[cnt] != gameObject && Players[cnt] != gameObject.GetComponent<EnemyController>().MyTarget)
                        { // amigo de amigo

                            float dist = Vector3.Distance(transform.position, Players[cnt].transform.position);

                            if (gameObject.GetComponent<EnemyController>())
                            {

                                if (dist <= gameObject.GetComponent<EnemyController>().AttackRange && Players[cnt].GetComponent<PlayerScript>() && Players[cnt] != gameObject.GetComponent<EnemyController>().MyTarget)
                                {

                                    NearPlayers.Add(Players[cnt]);
                                }
                            }
                        }
                    }
                }

                // Trims the nearby players at random down to Amount-1.
                while (NearPlayers.Count > AmmountOfSpell - 1)
                {

                    int RandomPlayer = Random.Range(0, NearPlayers.Count);

                    NearPlayers.RemoveAt(RandomPlayer);
                }

                for (int cnt = 0; cnt < NearPlayers.Count; cnt++)
                {

                    GameObject clone2 = PhotonNetwork.Instantiate(SelectedSpell.name, NearPlayers[cnt].transform.position, rotation, 0);

                    clone2.SendMessage("ChangeDamageByPer", DamageModifier, SendMessageOptions.DontRequireReceiver);
                    clone2.SendMessage("AssignCertainTarget", NearPlayers[cnt]);
                    // Extra copies are parented only when the first copy has a BoostItem, which
                    // matches the main target's case.
                    if (clone.GetComponent<BoostItem>())
                    {
                        clone2.transform.parent = NearPlayers[cnt].transform;
                    }

                    clone2.SendMessage("AssignParent", NearPlayers[cnt].name, SendMessageOptions.DontRequireReceiver);
                    clone2.name = SpellName;
                }
                
			}else{
			


                // Every other placement is treated as a summon spawned at the caster.
                clone.SendMessage("NewCaster",transform, SendMessageOptions.DontRequireReceiver);
				clone.SendMessage("NewSpellCaster",gameObject, SendMessageOptions.DontRequireReceiver);
				//by level
				
				if(clone.GetComponent<EnemyController>()){

                    // A summon that has an EnemyController gets level MonsterLevel/5 + 1; for
                    // MonsterLevel 10 that is level 3.
                    clone.SendMessage("AssignLevel", (gameObject.GetComponent<EnemyController>().MonsterLevel / 5) + 1);
                }

                // Only the first child is checked for EnemyStats, then every child is sent to
                // DungeonStats for AssignStats. GetChild(0) needs the copy to have at least one
                // child.
                if (clone.transform.GetChild(0).GetComponent<EnemyStats>())
                {
                    for (int cnt = 0; cnt < clone.transform.childCount; cnt++)
                    {
                        DungeonStats.DunStats.gameObject.SendMessage("AssignStats", clone.transform.GetChild(cnt).gameObject);
                    }
                }
                // Health is scaled by 0.3 × MonsterLevel; at level 10 ChangeHealthByPer receives
                // 3.
                clone.SendMessage("ChangeHealthByPer",0.3f*gameObject.GetComponent<EnemyController>().MonsterLevel, SendMessageOptions.DontRequireReceiver);
                int AmmountOfSpell;
                if (gameObject.GetComponent<EnemyController>().enemyType == EnemyController.EnemyType.Boss)
                {
                    AmmountOfSpell = clone.GetComponent<Spell>().AmmountOfSpellByLevel[clone.GetComponent<Spell>().AmmountOfSpellByLevel.Count - 1];
                }
                else
                {
                    AmmountOfSpell = clone.GetComponent<Spell>().AmmountOfSpellByLevel[SpellLevel];
                }

                // Adds Amount-1 more summons, so Amount counts the first one too. Each gets the
                // same damage, health, level, caster and stats setup.
                for (int cnt = 0; cnt < AmmountOfSpell - 1; cnt++)
                {

                    GameObject clone2 = PhotonNetwork.Instantiate(SelectedSpell.name, transform.position, rotation, 0);

                    clone2.SendMessage("ChangeDamageByPer", DamageModifier, SendMessageOptions.DontRequireReceiver);
                    clone2.SendMessage("ChangeHealthByPer", 0.3f * gameObject.GetComponent<EnemyController>().MonsterLevel, SendMessageOptions.DontRequireReceiver);

                    // The rotation is set again after spawning, to the current Source or caster
                    // rotation.
                    if (SourceLookAtPlayer) clone2.transform.rotation = Source.transform.rotation;
                    else clone2.transform.rotation = transform.rotation;

                    if (clone2.GetComponent<EnemyController>())
                    {
                        clone2.SendMessage("AssignLevel", (gameObject.GetComponent<EnemyController>().MonsterLevel / 5) + 1);
                    }
                    
                    clone2.name = SpellName;
                    clone2.SendMessage("NewCaster", transform, SendMessageOptions.DontRequireReceiver);
                    clone2.SendMessage("NewSpellCaster", gameObject, SendMessageOptions.DontRequireReceiver);
                    // Each extra summon's children get their stats as well.
                    if (clone2.transform.GetChild(0).GetComponent<EnemyStats>())
                    {
                        for (int cnt1 = 0; cnt1 < clone2.transform.childCount; cnt1++)
                        {
                            DungeonStats.DunStats.gameObject.SendMessage("AssignStats", clone2.transform.GetChild(cnt1).gameObject);
                        }
                    }
                }

			}
            
        }

        // Normal end: empties the bar and starts FinishAttack.
        GetComponent<EnemyController>().UIBar.transform.FindChild("SpellTime").GetComponent<EnergyBar>().valueCurrent = 0;

        StartCoroutine(FinishAttack());
	}

    /// <summary>
    /// Waits WaitAtackTime and then tells the caster's own components that they can attack again.
    /// </summary>
    IEnumerator FinishAttack() {

        yield return new WaitForSeconds(WaitAtackTime);
        // DontRequireReceiver means no error is raised if nothing on the object handles CanAttack.
        gameObject.SendMessage("CanAttack", SendMessageOptions.DontRequireReceiver);
    }

}
