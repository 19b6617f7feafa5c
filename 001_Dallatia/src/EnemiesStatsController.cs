/*
 * Keeps an average party level for the Photon room and uses it to scale each spawned enemy's
 * health, defense and damage. When a player joins or leaves, or when the master joins the room,
 * the master clears its collected levels and asks every client by RPC to report its player level.
 * Once the number of reports matches the room's player count, the master averages them and sends
 * the result to the other clients. AssignStats adds random and progress bonuses to that level and
 * chooses a formula based on the enemy's components and on usesNewSystem. It delivers the results
 * by SendMessage, by RPC or by writing to F3DPool.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemiesStatsController : Photon.MonoBehaviour
{
    public float[] PlayerMods;
    /// <summary>
    /// Indexed by the room's "Diff" property minus one, so difficulty 1 reads element 0; DamageMod
    /// is indexed the same way.
    /// </summary>
    public float[] HealthMod;
    public float[] DamageMod;
    public float[] XPMod;
    public int LevelId;
    /// <summary>
    /// Player levels reported to the master since the last reset, one entry per report.
    /// </summary>
    public List<int> Levels = new List<int>();
    public GameObject EliteParticle;
    public CharacterData PlayerData;

    public static EnemiesStatsController EnemiesStats;

    /// <summary>
    /// Asks for reports only while LevelId is still 0, meaning no average has been set yet.
    /// </summary>
    private void SendCheckLevel()
    {
        if (LevelId == 0)
        {
           photonView.RPC("SendLevelToNet",PhotonTargets.All);
        }
    }

    /// <summary>
    /// A change in membership changes playerCount, so collection restarts; otherwise Levels.Count
    /// might never equal the new count.
    /// </summary>
    private void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        if (PhotonNetwork.isMasterClient)
        {
            ResetLevels();
        }
    }

    [PunRPC]
    private void ResetLevels()
    {
        if (PhotonNetwork.isMasterClient)
        {
            Levels = new List<int>();
            photonView.RPC("SendLevelToNet", PhotonTargets.All);
        }
        else
        {
            photonView.RPC("ResetLevels", PhotonTargets.MasterClient);
        }
    }

    private void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        if (PhotonNetwork.isMasterClient)
        {
            ResetLevels();
        }
    }

    private void OnJoinedRoom()
    {
        if (PhotonNetwork.isMasterClient)
        {
            ResetLevels();
        }
    }

	void Awake()
    {
        // GetComponent finds this same component, which makes it reachable through the static
        // EnemiesStats.
        EnemiesStats = GetComponent<EnemiesStatsController>();
        PlayerData = CharacterData.Data;
    }
	
	[PunRPC]
	private void SendLevelToNet()
	{
        // Every client, the master included, reports its own level; Player_Level is stored as a
        // string, and int.Parse throws if it is not numeric.
        photonView.RPC("GetLevel", PhotonTargets.MasterClient, int.Parse(PlayerData.chara.Player_Level));
	}

	[PunRPC]
	private void GetLevel(int Level)
	{
		// Only the report that makes the count equal to playerCount triggers averaging. Any report
		// after that is added but does not recompute until the next reset.
		Levels.Add(Level);
		if (Levels.Count == PhotonNetwork.room.playerCount)
		{
			LevelId = 0;
			for (int i = 0; i < Levels.Count; i++)
			{
				LevelId += Levels[i];
			}
			// The integer cast truncates: levels 12, 15 and 16 sum to 43, and 43 / 3 = 14.33
			// becomes 14.
			LevelId = (int)(LevelId * 1f / Levels.Count);
			// Sent only to Others because the master already set LevelId while computing it.
			photonView.RPC("SetLevelToNet", PhotonTargets.Others, LevelId);
		}
	}
    [PunRPC]
    private void SetLevelToNet(int newLevel)
    {
        LevelId = newLevel;
    }

    /// <summary>
    /// Computes the stats from whatever component set the enemy carries; objects tagged "Pack" are
    /// left unchanged.
    /// </summary>
    public void AssignStats(GameObject Enemy)
    {
        int Type = 0;
        if (Enemy.tag == "Pack")
        {
            return;
        }
        if (Enemy.GetComponent<EnemyStats>())
        {
            Type = (int)Enemy.GetComponent<EnemyStats>().Type;
        }
        else if (Enemy.GetComponent<EnemyController>())
        {
            Type = (int)Enemy.GetComponent<EnemyController>().enemyType;
        }
        else if (Enemy.GetComponent<RobotEnemyAi>())
        {
            Type = (int)Enemy.GetComponent<RobotEnemyAi>().RobotType;
            // A boss robot is forced to Type 5, which later makes it elite every time.
            if (Enemy.GetComponent<RobotEnemyAi>().RobotType == RobotEnemyAi.RobotTypes.Boss)
            {
                Type = 5;
            }
        }

		float randomHealthModifier = 0.1f;
		float RandomDamageModifier = 0.2f;

		// The integer Random.Range excludes its upper bound, so with Diff 2 this adds 0 to 3
		// levels.
		int Level = LevelId +  Random.Range(0, 2 + int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()));
        // Uses integer division: 5 endless entries and SurvivalBossNum 2 give (6 / 3) * 2 = 4
        // extra levels.
        Level += (((PointSystem.Points.MainExpsEndless.Count + 1) / (DungeonStats.DunStats.SurvivalBossNum + 1))) * 2;
	    Health health = Enemy.GetComponent<Health>();
        if (health)
        {
            if (CharacterData.Data.usesNewSystem)
            {
                float Cur = health.CurHealth;
                // The current health value serves as a small multiplier, so values above 10 or
                // exactly 0 fall back to 0.8.
                if (Cur > 10f || Cur == 0f)
                {
                    Cur = .8f;
                }

                // Health grows with the square of the level. For example, Level 10, Cur 0.8 and
                // DifficultyMods 1 give 0.8 * (160 + BaseHealth).
                float NewHealth = CharacterData.Data.DifficultyMods[int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) - 1] * Cur* (1.6f * Mathf.Pow(Level, 2) + LootV2.TheLootSystem.BaseHealth);
                // Adds a random spread of about ±5%; the same spread is applied to every later
                // health, defense and damage value.
                NewHealth += NewHealth * Random.Range(-0.05f, 0.051f);
                NewHealth *= HealthMod[int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) - 1];
                Enemy.SendMessage("ChangeHealth", NewHealth, SendMessageOptions.DontRequireReceiver);
                Enemy.SendMessage("FullHealth", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                float MaxHealth = health.MaxHealth;
                // The older system scales linearly: MaxHealth 50, Level 4 and HealthMod 1.5 give
                // 300 before the spread.
                float NewHealth = MaxHealth * Level * HealthMod[int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) - 1];
                NewHealth += NewHealth * Random.Range(-0.05f, 0.051f);
                Enemy.SendMessage("ChangeHealth", NewHealth, SendMessageOptions.DontRequireReceiver);
                Enemy.SendMessage("FullHealth", SendMessageOptions.DontRequireReceiver);

                float BaseDefense = Enemy.GetComponent<Health>().Defense;

                float NewDefense = BaseDefense * Level * HealthMod[int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) - 1];
                NewDefense += NewDefense * Random.Range(-0.05f, 0.051f);
                // Defense is sent by RPC to all clients, while health is set through a local
                // SendMessage.
                Enemy.GetPhotonView().RPC("AssignDefence", PhotonTargets.All, NewDefense);
            }

        }
        else if (Enemy.GetComponent<EnemyController>())
        {
            if (CharacterData.Data.usesNewSystem)
            {
                // The enemy's own HealthModifier replaces the 0.1 default.
                randomHealthModifier = Enemy.GetComponent<EnemyController>().HealthModifier;
                float NewHealth = CharacterData.Data.DifficultyMods[int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) - 1] * randomHealthModifier * (1.6f * Mathf.Pow(Level, 2) + LootV2.TheLootSystem.BaseHealth);
                NewHealth += NewHealth * Random.Range(-0.05f, 0.051f);
                NewHealth *= HealthMod[int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) - 1];
                Enemy.SendMessage("SetNewHealthAll", NewHealth, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                float MaxHealth = Enemy.GetComponent<EnemyController>().MaxHealth;
                float NewHealth = MaxHealth * Level * HealthMod[int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) - 1];
                NewHealth += NewHealth * Random.Range(-0.05f, 0.051f);
                Enemy.SendMessage("SetNewHealthAll", NewHealth, SendMessageOptions.DontRequireReceiver);
            }
        }

        // This check is separate from the health branch, so an enemy with both Health and
        // EnemyController takes its health from Health and its damage from here.
        if (Enemy.GetComponent<EnemyController>())
        {
            if (CharacterData.Data.usesNewSystem)
            {
                Enemy.GetComponent<EnemyController>().AssignLevel(Level);
                RandomDamageModifier = Enemy.GetComponent<EnemyController>().DamageModifier;
                // The damage coefficient, 0.8, is half the health coefficient; at Level 10 the
                // level term is 80 plus BaseAttack.
                float NewDamage = CharacterData.Data.DifficultyMods[int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) - 1] *RandomDamageModifier* (0.8f * Mathf.Pow(Level, 2) + LootV2.TheLootSystem.BaseAttack);
                NewDamage += NewDamage * Random.Range(-0.05f, 0.051f);
                NewDamage *= DamageMod[int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) - 1];
                Enemy.SendMessage("AssignDamageAll", NewDamage, SendMessageOptions.DontRequireReceiver);

                // In the new system defense is scaled only by difficulty and the spread, not by
                // level.
                float BaseDefense = Enemy.GetComponent<EnemyController>().Defense * CharacterData.Data.DifficultyMods[int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) - 1];
                BaseDefense += BaseDefense * Random.Range(-0.05f, 0.051f);
                Enemy.SendMessage("AsignDefense", BaseDefense, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                Enemy.GetComponent<EnemyController>().AssignLevel(Level);
                float MinDamage = Enemy.GetComponent<EnemyController>().Damage;
                float NewDamage = MinDamage * Level * DamageMod[int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) - 1];
                NewDamage += NewDamage * Random.Range(-0.05f, 0.051f);

                float MinDefense = Enemy.GetComponent<EnemyController>().Defense;
                float NewDefense = MinDefense * Level * HealthMod[int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) - 1];
                NewDefense += MinDefense * Random.Range(-0.05f, 0.051f);

                // In the older system the spell modifier becomes Level / 4 * DamageMod, so Level 8
                // with DamageMod 1 gives 2.
                RandomDamageModifier = Level * 1f / 4f * DamageMod[int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) - 1];
                Enemy.SendMessage("AssignDamageAll", NewDamage, SendMessageOptions.DontRequireReceiver);
                Enemy.SendMessage("AsignDefense", NewDefense, SendMessageOptions.DontRequireReceiver);
            }

        }
        else
        {
            if (Enemy.GetComponent<RobotEnemyAi>())
            {
                float MinDamageLeft = Enemy.GetComponent<RobotEnemyAi>().LeftWeaponDmgMod;
                float NewDamageLeft = CharacterData.Data.DifficultyMods[int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) - 1] * MinDamageLeft* (0.8f * Mathf.Pow(Level, 2) + LootV2.TheLootSystem.BaseAttack);
                NewDamageLeft += NewDamageLeft * Random.Range(-0.05f, 0.051f);
                NewDamageLeft *= DamageMod[int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) - 1];
                // A fire rate above 1 multiplies the damage per shot; rates of 1 or below leave it
                // unchanged.
                if (Enemy.GetComponent<RobotEnemyAi>().LeftWeaponFirerate > 1)
                {
                    NewDamageLeft *= Enemy.GetComponent<RobotEnemyAi>().LeftWeaponFirerate;
                }

                float MinDamageRigth = Enemy.GetComponent<RobotEnemyAi>().RightWeaponDmgMod;
                float NewDamageRigth = CharacterData.Data.DifficultyMods[int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) - 1] * MinDamageRigth* (0.8f * Mathf.Pow(Level, 2) + LootV2.TheLootSystem.BaseAttack);
                NewDamageRigth += NewDamageRigth * Random.Range(-0.05f, 0.051f);
                NewDamageRigth *= DamageMod[int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) - 1];
                if (Enemy.GetComponent<RobotEnemyAi>().RightWeaponFirerate > 1)
                {
                    NewDamageRigth *= Enemy.GetComponent<RobotEnemyAi>().RightWeaponFirerate;
                }

                // Robot damage is not sent by message; it is written into the F3DPool on each
                // shoot point.
                Enemy.GetComponent<RobotEnemyAi>().LeftShootPoint.GetComponent<F3DPool>().CertainDamage = NewDamageLeft;
                Enemy.GetComponent<RobotEnemyAi>().RightShootPoint.GetComponent<F3DPool>().CertainDamage = NewDamageRigth;

            }
            if (Enemy.GetComponent<DroneAi>())
            {
                float MinDamageLeft = Enemy.GetComponent<DroneAi>().WeaponDmgMod;
                float NewDamageLeft = CharacterData.Data.DifficultyMods[int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) - 1] * MinDamageLeft* (0.8f * Mathf.Pow(Level, 2) + LootV2.TheLootSystem.BaseAttack);
                NewDamageLeft += NewDamageLeft * Random.Range(-0.05f, 0.051f);
                NewDamageLeft *= DamageMod[int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()) - 1];
                if (Enemy.GetComponent<DroneAi>().firerate > 1)
                {
                    NewDamageLeft *= Enemy.GetComponent<DroneAi>().firerate;
                }
                // Drone damage is never allowed below 1.
                if (NewDamageLeft < 1)
                {
                    NewDamageLeft = 1;
                }
                Enemy.GetComponent<DroneAi>().ShootPoint.GetComponent<F3DPool>().CertainDamage = NewDamageLeft;
            }
        }
        // Values 97 to 99 out of 0 to 99 give a 3% elite chance, and a Type 5 boss is always
        // elite.
        int Random1 = Random.Range(0, 100);
        if (Random1 >= 97 || Type == 5)
        {
            // A Type 0 enemy never receives MakeElite; an elite spell caster gets double the
            // damage modifier.
            if(Type  != 0)
            {
                Enemy.SendMessage("MakeElite", false, SendMessageOptions.DontRequireReceiver);
                if (Enemy.GetComponent<SpellCaster>())
                {
                    Enemy.SendMessage("AssignDmgMod", RandomDamageModifier * 2);
                }
            }
            else
            {
                if (Enemy.GetComponent<SpellCaster>())
                {
                    // Without an EnemyController, RandomDamageModifier keeps its 0.2 default here.
                    Enemy.SendMessage("AssignDmgMod", RandomDamageModifier);
                }
            }
                
           
        }
        else
        {
            if (Enemy.GetComponent<SpellCaster>())
            {
                Enemy.SendMessage("AssignDmgMod", RandomDamageModifier);
            }

        }

    }
}
