/*
 * A networked regenerator heals, or refills the energy of, tagged players standing in its trigger,
 * and it pays for this out of its own Energy pool. Start plays the deploy animation and registers
 * the object for syncing. EnableIt runs locally and the EnableItAtNet RPC runs remotely; on the
 * client that owns the parent's PhotonView, they start the repeating HealCalc and EnergyCalc
 * ticks, and on every client they mark the regenerator as working. Damage is routed to that owner,
 * which then broadcasts the new Energy. When Energy reaches zero, Update reverses the animation,
 * notifies the other clients, spawns an effect and destroys the parent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Regenerator : Photon.MonoBehaviour {

    
    /// <summary>
    /// This is set once the shutdown sequence in Update has run, so that sequence happens only
    /// once.
    /// </summary>
    private bool finished;
    /// <summary>
    /// Update does nothing until EnableIt or EnableItAtNet sets this.
    /// </summary>
    private bool fuctional;

    public bool EnergyRegenerator;
    public bool HealthRegenerator;
    public float Energy;
    
    public GameObject AnimationHolder;
    public GameObject LightsObj;

    
    private bool isDead;
    /// <summary>
    /// This becomes true when damage takes Energy below zero. At shutdown it selects DestroyEffect
    /// instead of DespawnEffect.
    /// </summary>
    private bool Destroyed;
    public GameObject DestroyEffect;
    public GameObject DespawnEffect;
    public int Team;
    /// <summary>
    /// Holds the objects tagged Player or PlayerWeap that are currently inside the trigger; the
    /// trigger handlers keep it free of duplicates.
    /// </summary>
    private List<GameObject> PlayersIn = new List<GameObject>();
    /// <summary>
    /// The interval in seconds between ticks. A change made by AssignTime applies only to repeating
    /// calls started after the change.
    /// </summary>
    private float timeHealing = 0.2f;
    public float Defense = 2;
    public float HealAmount = 10;

    IEnumerator Start()
    {
        AnimationHolder.GetComponent<Animation>().Play();
        // The tiny wait lets the coroutine resume on a later frame, after the animation has
        // started, before Disableobs is sent and the Animation is switched off.
        yield return new WaitForSeconds(0.0001f);
        transform.parent.gameObject.SendMessage("Disableobs");
        AnimationHolder.GetComponent<Animation>().enabled = false;

        // Offline sessions and rooms with a single player skip registration for position and
        // rotation syncing.
        if (!PhotonNetwork.connected || PhotonNetwork.room.maxPlayers == 1)
        {
        }
        else
        {
            SyncAllPositionsRotations.SyncObject.AddSyncObject(gameObject, true, true, 16, 16);
        }

        // Copies that this client does not own turn off this component, so Update never runs on
        // them.
        if (!photonView.isMine)
        {
            enabled = false;
        }
    }
    void EnableIt()
    {
        transform.parent.GetComponent<EnableObjectAfterTIME>().Invoke("EnableAll", 4);
        AnimationHolder.GetComponent<Animation>().enabled = true;

        // The clip plays at half speed. The local ticks begin after clip.length seconds, whereas
        // remote owners started through EnableItAtNet begin ticking at once.
        AnimationHolder.GetComponent<Animation>()["Take 001"].speed = 0.5f;
        AnimationHolder.GetComponent<Animation>().Play("Take 001");
        photonView.RPC("EnableItAtNet", PhotonTargets.Others);

        if (!transform.parent.gameObject.GetPhotonView().isMine)
        {
            enabled = false;
        }
        else
        {
            // IsInvoking prevents a second repeating call from stacking if enabling happens twice.
            if (HealthRegenerator)
            {
                if(!IsInvoking("HealCalc"))
                InvokeRepeating("HealCalc", AnimationHolder.GetComponent<Animation>().clip.length, timeHealing);
            }

            if(EnergyRegenerator)
            {
                if(!IsInvoking("EnergyCalc"))
                InvokeRepeating("EnergyCalc", AnimationHolder.GetComponent<Animation>().clip.length, timeHealing);
            }
        }


        fuctional = true;
    }

    void AssignTime(float time)
    {
        timeHealing = time;
    }

    [PunRPC]
    void EnableItAtNet()
    {
        transform.parent.GetComponent<EnableObjectAfterTIME>().Invoke("EnableAll", 4);
        AnimationHolder.GetComponent<Animation>().enabled = true;

        AnimationHolder.GetComponent<Animation>()["Take 001"].speed = 0.5f;
        AnimationHolder.GetComponent<Animation>().Play("Take 001");

        if (!transform.parent.gameObject.GetPhotonView().isMine)
        {
            enabled = false;
        }
        else
        {
            if (HealthRegenerator)
            {
                if (!IsInvoking("HealCalc"))
                    InvokeRepeating("HealCalc", 0, timeHealing);
            }

            if (EnergyRegenerator)
            {
                if (!IsInvoking("EnergyCalc"))
                    InvokeRepeating("EnergyCalc", 0, timeHealing);
            }
        }

        fuctional = true;
    }

    /// <summary>
    /// Clamps a damage amount to at least 1 and at most the remaining Energy. For example, with
    /// Energy 5, an input of 0.3 returns 1 and an input of 12 returns 5. Defense is not applied
    /// here.
    /// </summary>
    public float RetDamageDealt(float Damage)
    {
        float dealt = Damage;
        if (dealt < 1)
            dealt = 1;
        if (dealt > Energy)
            dealt = Energy;

        return dealt;
    }
    
    [PunRPC]
    public void GetDamaged(float Damage)
    {
        if (isDead)
            return;

        // A client that does not own the parent forwards the raw damage to the owner and stops, so
        // Energy is reduced only on the owner, which then broadcasts the result.
        if (!transform.parent.gameObject.GetPhotonView().isMine)
        {
            photonView.RPC("GetDamaged", transform.parent.gameObject.GetPhotonView().owner, Damage);
            return;
        }

        if (Defense <= 0)
            Defense = 1;

        // Example: Damage 10 with Defense 2 removes 5 Energy. Destroyed is set only when Energy
        // goes strictly below zero, so landing exactly on 0 still triggers shutdown but counts as
        // a despawn.
        Damage /= Defense;

        Energy -= Damage;

        if (Energy < 0)
            Destroyed = true;

        photonView.RPC("SetNewEnergy", PhotonTargets.Others, Energy);
    }

    [PunRPC]
    void SetNewEnergy(float newEnergy)
    {
        Energy = newEnergy;
    }

    void AssignHealing(float HealPoints)
    {
        // A heal amount of 0 is replaced by 15 before it is stored and sent to the other clients.
        if (HealPoints == 0)
            HealPoints = 15;
        HealAmount = HealPoints;

        photonView.RPC("AssignHealingNet", PhotonTargets.Others, HealPoints);
    }

    [PunRPC]
    void AssignHealingNet(float HealPoints)
    {
        HealAmount = HealPoints;
    }

    void AssignEnergy(float HealEnergy)
    {
        // An input of 0 sets Energy to 30 times HealAmount, for example 450 when HealAmount is 15.
        if(HealEnergy == 0)
            Energy = HealAmount * 30;
        else
            Energy = HealEnergy;

        photonView.RPC("AssignHealingEnergy", PhotonTargets.Others, HealEnergy);
    }

    [PunRPC]
    void AssignHealingEnergy(float HealPoints)
    {
        Energy = HealPoints;
    }
    
    void OnTriggerEnter(Collider other)
    {
        // The tick methods prune entries for objects that were destroyed without ever raising an
        // exit event.
        if (other.gameObject.tag == "Player" || other.gameObject.tag == "PlayerWeap")
        {
            if (!PlayersIn.Contains(other.gameObject))
            {
                PlayersIn.Add(other.gameObject);
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player" || other.gameObject.tag == "PlayerWeap")
        {
            if (PlayersIn.Contains(other.gameObject))
            {
                PlayersIn.Remove(other.gameObject);
            }
        }
    }
    
    [PunRPC]
    void DisableRegeneratorNet(bool GotDestroyed)
    {
        transform.parent.SendMessage("Disableobs");
        LightsObj.SetActive(false);
        // Setting the speed to -1 and the time to the clip length makes the deploy clip play
        // backwards from its last frame.
        AnimationHolder.GetComponent<Animation>()["Take 001"].speed = -1.0f;
        AnimationHolder.GetComponent<Animation>()["Take 001"].time = AnimationHolder.GetComponent<Animation>()["Take 001"].length;
        AnimationHolder.GetComponent<Animation>().Play("Take 001");
        transform.parent.tag = "Dead";
        // Destroyed arrives from the owner's Update, so remote copies choose the same effect that
        // the owner spawned.
        if (GotDestroyed)
        {
            if (DestroyEffect)
            {
                Instantiate(DestroyEffect, transform.position, Quaternion.identity);
            }
        }
        else if (DespawnEffect)
        {
            Instantiate(DespawnEffect, transform.position, Quaternion.identity);
        }

        isDead = true;

        transform.parent.tag = "Dead";
        isDead = true;
        Destroy(transform.parent.gameObject);
    }

    void AssignTeamToAll(int newTeam)
    {
        photonView.RPC("AssignTeam", PhotonTargets.All, newTeam);
    }

    [PunRPC]
    void AssignTeam(int newTeam)
    {
        Team = newTeam;

        // This object is tagged Enemy only when its team differs from the locally saved
        // PlayerTeam; a matching team leaves the tag unchanged.
        if (PlayerPrefs.GetInt("PlayerTeam") != Team)
        {
            gameObject.tag = "Enemy";
        }

    }

    void Update()
    {
        if (!fuctional)
            return;

        if (Energy <= 0)
        {
            // Both repeating ticks are cancelled first, so they stop spending Energy while the
            // shutdown proceeds.
            CancelInvoke("HealCalc");
            CancelInvoke("EnergyCalc");

            if (!finished)
            {
                transform.parent.SendMessage("Disableobs");
                LightsObj.SetActive(false);
               
                AnimationHolder.GetComponent<Animation>()["Take 001"].speed = -1.0f;
                AnimationHolder.GetComponent<Animation>()["Take 001"].time = AnimationHolder.GetComponent<Animation>()["Take 001"].length;
                AnimationHolder.GetComponent<Animation>().Play("Take 001");
                finished = true;
                // Other clients run the same shutdown through DisableRegeneratorNet, which carries
                // the Destroyed flag.
                photonView.RPC("DisableRegeneratorNet", PhotonTargets.Others, Destroyed);
                if (Destroyed)
                {
                    if (DestroyEffect)
                    {
                        Instantiate(DestroyEffect, transform.position, Quaternion.identity);
                    }
                }
                else if (DespawnEffect)
                {
                    Instantiate(DespawnEffect, transform.position, Quaternion.identity);
                }

                transform.parent.tag = "Dead";
                isDead = true;
                Destroy(transform.parent.gameObject);
            }
        }
    }
    
    void HealCalc()
    {
        for (int i = 0; i < PlayersIn.Count; i++)
        {
            if (PlayersIn[i])
            {
                if (!PlayersIn[i])
                {
                    PlayersIn.RemoveAt(i);
                    i--;
                }
                else
                {
                    GameObject MyPlayer = transform.parent.gameObject.GetComponent<Equipment>().RetPlayer().gameObject;

                    // Skill modifier index 9 scales the offered heal. For example, HealAmount 10
                    // with a modifier of 0.5 offers 15.
                    float HeatoBeGiven = HealAmount + HealAmount * CharacterData.Data.chara.PlayerSkillsMods[9];
                    // The branches are tried in order: first a same-team PlayerScript whose Health
                    // is not full, then any Follower, then a Player-tagged Health with no
                    // PlayerScript. Anything else is skipped.
                    if (PlayersIn[i].GetComponent<Health>() && PlayersIn[i].GetComponent<PlayerScript>() && PlayersIn[i].GetComponent<PlayerScript>().myTeam == PlayerPrefs.GetInt("PlayerTeam") && !PlayersIn[i].GetComponent<Health>().IsFull())
                    {
                        Health h = PlayersIn[i].GetComponent<Health>();
                        
                        // Healing a target that is near death unlocks the Savior achievement.
                        if (h.isNearDeath())
                        {
                            AchievementList.Achievements.UnlockAchievement("Savior");
                        }
                        
                        float Amount = h.Heal(HeatoBeGiven);
                        // GiveHeal receives the amount actually healed, which can be less than the
                        // amount offered.
                        MyPlayer.SendMessage("GiveHeal", Amount);
                        // The cost is the healed amount reduced by skill modifier index 8. For
                        // example, healing 15 with a modifier of 0.2 costs 12 Energy.
                        Energy -= Amount - Amount * CharacterData.Data.chara.PlayerSkillsMods[8];
                    }
                    else if (PlayersIn[i].GetComponent<Follower>())
                    {
                        Follower h = PlayersIn[i].GetComponent<Follower>();
                        float Amount = h.Heal(HeatoBeGiven);
                        
                        MyPlayer.SendMessage("GiveHeal", Amount);
                        Energy -= Amount - Amount * CharacterData.Data.chara.PlayerSkillsMods[8];
                    }
                    else if (PlayersIn[i].GetComponent<Health>() && PlayersIn[i].tag == "Player" && !PlayersIn[i].GetComponent<PlayerScript>())
                    {
                        Health h = PlayersIn[i].GetComponent<Health>();
                        float Amount = h.Heal(HeatoBeGiven);
                        MyPlayer.SendMessage("GiveHeal", Amount);
                        Energy -= Amount - Amount * CharacterData.Data.chara.PlayerSkillsMods[8];
                    }
                }
            }
        }

    }


    void EnergyCalc()
    {
        for (int i = 0; i < PlayersIn.Count; i++)
        {
            if (!PlayersIn[i])
            {
                // The destroyed entry is removed and i is stepped back, so the element that shifts
                // into slot i is still visited.
                PlayersIn.RemoveAt(i);
                i--;
            }
            else
            {
                GameObject MyPlayer = transform.parent.gameObject.GetComponent<Equipment>().RetPlayer().gameObject;

                float HeatoBeGiven = HealAmount + HealAmount * CharacterData.Data.chara.PlayerSkillsMods[9];
                // Only same-team players that have both Health and PlayerScript receive energy,
                // and they get the same index 9 boost and index 8 cost discount as healing.
                if (PlayersIn[i].GetComponent<Health>() && PlayersIn[i].GetComponent<PlayerScript>() && PlayersIn[i].GetComponent<PlayerScript>().myTeam == PlayerPrefs.GetInt("PlayerTeam"))
                {
                    PlayerScript pls = PlayersIn[i].GetComponent<PlayerScript>();
                    float EnToAdd = pls.GiveEnergyAndShow(HeatoBeGiven);

                    MyPlayer.SendMessage("GiveEnergyHeal", EnToAdd);
                    Energy -= EnToAdd - EnToAdd * CharacterData.Data.chara.PlayerSkillsMods[8];
                }
            }
        }
    }
}
