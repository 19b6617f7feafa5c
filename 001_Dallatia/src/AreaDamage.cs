/*
 * Applies one burst of damage to colliders within Range of this object, fired as soon as an owner
 * is assigned. If the owner has a PlayerScript, each target rolls for a critical, skips the local
 * PlayerTeam, triggers any SpecialWeaponAbility and records stats; otherwise only Enemy-tagged
 * objects are hit with ElementDamage. Player and PlayerWeap targets are also hit unless
 * IgnorePlayer is set. Damage or weaponId set after the owner is assigned does not affect that
 * burst.
 */
using UnityEngine;

public class AreaDamage : MonoBehaviour {
	[SerializeField]
	float Range = 2;
	/// <summary>
	/// Refilled on each Enable call with the colliders overlapping the sphere at that moment.
	/// </summary>
	Collider[] AllColliders;
	[SerializeField]
	private bool IgnoreEnemy = false;

	[SerializeField]
	private bool IgnorePlayer = true;
	[SerializeField]
	private float Damage = 10;
	[SerializeField]
	private GameObject Player;
	/// <summary>
	/// Stays null unless AssignWeaponId runs; only "104" changes behaviour, adding energy-missile
	/// stats.
	/// </summary>
	string weaponId;

	/// <summary>
	/// Assigning the owner fires the burst at once, using whatever Damage, weaponId and Range hold
	/// at that moment.
	/// </summary>
	private void AssignPlayer(GameObject newPlayer)
	{
		Player = newPlayer;
		Enable ();
	}

	public float AreaDamageRet(){
		return Damage;
	}

	private void AssignWeaponId(string newWeaponId)
	{
		weaponId = newWeaponId;
	}

	public DealsDamage.AttackTypesElement ElementDamage;


	/// <summary>
	/// Floors the value at 1, so 0.4 or a negative value becomes 1, while values of 1 or more are
	/// kept.
	/// </summary>
	public void AssignDamage(float newDamage)
	{
		if(newDamage < 1)
		{
			newDamage = 1;
		}
		Damage = newDamage;
	}

	void Enable()
	{
		AllColliders = Physics.OverlapSphere (this.gameObject.transform.position, Range);
			
		// Each collider goes through the enemy section and then the player section, so one
		// collider can be damaged by both.
		for(int i = 0; i < AllColliders.Length; i++)
		{
			if(IgnoreEnemy == false)
			{
				// The critical roll, team filter and stats apply only when the owner carries a
				// PlayerScript.
				if(Player && Player.GetComponent<PlayerScript>())
				{
					// Integer Random.Range excludes 100, so Chance is 0–99; with CriticalChance
					// 25, rolls 0–24 crit (25 in 100) and Damage 10 becomes 20.
					int Chance = Random.Range(0, 100);

					if(Chance < CharacterData.Data.chara.CriticalChance)
					{
						if(AllColliders[i].gameObject.GetComponent<Health>())
						{
								// The empty branch leaves colliders on the locally stored
								// PlayerTeam untouched.
								if(AllColliders[i].GetComponent<PlayerScript>() && AllColliders[i].GetComponent<PlayerScript>().myTeam == PlayerPrefs.GetInt("PlayerTeam"))
								{
						
								}
								else{ 
									if(GetComponent<SpecialWeaponAbility>())
									{
										GetComponent<SpecialWeaponAbility>().EnableEffect(AllColliders[i].gameObject, Player, 0);
									}

					
									// RetDamageDealt is read before GetDamaged, so the kill check
									// compares the coming damage with health not yet reduced; dmg
									// != 0 stops zero-damage hits on a target at zero health from
									// counting as kills.
									float dmg = AllColliders[i].GetComponent<Health>().RetDamageDealt(Damage * 2, DealsDamage.AttackTypesElement.Normal);

									if(weaponId == "104")
									{
										GameStats.AllTheStats.IncreaseStat("EnergyMissileDmg", (int)dmg);
										if(dmg >= AllColliders[i].GetComponent<Health>().CurHealth && dmg != 0)
										{
											GameStats.AllTheStats.IncreaseStat("EnergyMissileKill", 1);
										}
									}

									AllColliders[i].GetComponent<Health>().GetDamaged(Damage * 2, false, Player, DealsDamage.AttackTypesElement.Normal, true);
									
								
									// Incremented once per damaged target, not once per burst.
									GameStats.AllTheStats.IncreaseStat("Criticals", 1);
								}
					}

					// Health and EnemyController are checked separately, so a target with both is
					// processed by each check.
					if(AllColliders[i].gameObject.GetComponent<EnemyController>())
					{

						if(AllColliders[i].GetComponent<PlayerScript>() && AllColliders[i].GetComponent<PlayerScript>().myTeam == PlayerPrefs.GetInt("PlayerTeam"))
						{
						
						}
						else{
							if(GetComponent<SpecialWeaponAbility>())
							{
								GetComponent<SpecialWeaponAbility>().EnableEffect(AllColliders[i].gameObject, Player, 0);
							}
					
			
							float dmg = AllColliders[i].GetComponent<EnemyController>().RetDamageDealt(Damage * 2, DealsDamage.AttackTypesElement.Normal);

							if(weaponId == "104")
							{
								GameStats.AllTheStats.IncreaseStat("EnergyMissileDmg", (int)dmg);
								if(dmg >= AllColliders[i].GetComponent<EnemyController>().CurHealth && dmg != 0)
								{
									GameStats.AllTheStats.IncreaseStat("EnergyMissileKill", 1);
								}
							}

							AllColliders[i].GetComponent<EnemyController>().GetDamaged(Damage * 2, Player, DealsDamage.AttackTypesElement.Normal, true);
							
							GameStats.AllTheStats.IncreaseStat("Criticals", 1);
						}
					}
					}
					else
					{
						if(AllColliders[i].gameObject.GetComponent<Health>())
						{
								if(AllColliders[i].GetComponent<PlayerScript>() && AllColliders[i].GetComponent<PlayerScript>().myTeam == PlayerPrefs.GetInt("PlayerTeam"))
								{
								
								}
								else{ 
									if(GetComponent<SpecialWeaponAbility>())
									{
										GetComponent<SpecialWeaponAbility>().EnableEffect(AllColliders[i].gameObject,Player, 0);
									}
					
					
									float dmg = AllColliders[i].GetComponent<Health>().RetDamageDealt(Damage, DealsDamage.AttackTypesElement.Normal);

									if(weaponId == "104")
									{
										GameStats.AllTheStats.IncreaseStat("EnergyMissileDmg", (int)dmg);
										if(dmg >= AllColliders[i].GetComponent<Health>().CurHealth && dmg != 0)
										{
											GameStats.AllTheStats.IncreaseStat("EnergyMissileKill", 1);
										}
									}

				
									AllColliders[i].GetComponent<Health>().GetDamaged(Damage, false, Player, DealsDamage.AttackTypesElement.Normal, false);
								
								}
						}

					if(AllColliders[i].gameObject.GetComponent<EnemyController>())
					{

						if(AllColliders[i].GetComponent<PlayerScript>() && AllColliders[i].GetComponent<PlayerScript>().myTeam == PlayerPrefs.GetInt("PlayerTeam"))
						{
						
						}
						else{
							if(GetComponent<SpecialWeaponAbility>())
							{
								GetComponent<SpecialWeaponAbility>().EnableEffect(AllColliders[i].gameObject,Player, 0);
							}
					
							float dmg = AllColliders[i].GetComponent<EnemyController>().RetDamageDealt(Damage, DealsDamage.AttackTypesElement.Normal);

							if(weaponId == "104")
							{
								GameStats.AllTheStats.IncreaseStat("EnergyMissileDmg", (int)dmg);
								if(dmg >= AllColliders[i].GetComponent<EnemyController>().CurHealth && dmg != 0)
								{
									GameStats.AllTheStats.IncreaseStat("EnergyMissileKill", 1);
								}
							}

							AllColliders[i].GetComponent<EnemyController>().GetDamaged(Damage, Player, DealsDamage.AttackTypesElement.Normal, false);
						}
					}
				}
			

			}
			else if(AllColliders[i].gameObject.tag == "Enemy")
			{

		
				if(GetComponent<SpecialWeaponAbility>())
				{
					GetComponent<SpecialWeaponAbility>().EnableEffect(AllColliders[i].gameObject, Player, 0);
				}

				if(AllColliders[i].gameObject.GetComponent<EnemyController>())
				{
					AllColliders[i].GetComponent<EnemyController>().GetDamaged(Damage, Player, ElementDamage, false);
				}
				
				if(AllColliders[i].gameObject.GetComponent<Health>())
				{

					AllColliders[i].GetComponent<Health>().GetDamaged(Damage, false, Player, ElementDamage, false);
				}
					
			}


			}
			// These targets are hit with a null attacker and never crit.
			if(IgnorePlayer == false)
			{
				if(AllColliders[i].gameObject.tag == "Player" || AllColliders[i].gameObject.tag == "PlayerWeap")
				{
					if(AllColliders[i].gameObject.GetComponent<Health>())
					{
						AllColliders[i].GetComponent<Health>().GetDamaged(Damage, false, null, ElementDamage, false);
						
					}
					
				}
			}
		}
	}
}
