/*
 * A collectible loot drop. Start discards it outside the tutorial unless the server manager has
 * started, then rolls its item and tints its particles by rarity. Players or vehicle drivers who
 * enter the trigger either collect it at once when AutoPickUp is set, or are listed in PlayersIn
 * so Update can wait for their action press or drop them beyond 5 units. Both paths end in
 * GrantItem, which picks between the database reward calls and the local Loot component by the
 * same DatabasePickUpSystem flag Start used. The object is then destroyed 0.2 seconds later.
 */
using UnityEngine;
using System.Collections.Generic;

public class PickUp : MonoBehaviour
{
    public ParticleSystem EffectsParent;
    public ParticleSystem EffectsChild;
    public Color[] RarityColours;

    public int RarityId;
    public int RandomItem;
    public int RandomType;
    public string ItemName;
    public string ItemType;
    public string ItemIcon;
    public GameObject[] ItemsTypeIcon;

    public bool TutorialPickUp;

    //  Pick Ups
    public bool isElitePickUp;
    /// <summary>
    /// Loot component on the character data object, used only by the non-database path: in Start to
    /// roll the item and in GrantItem to add it.
    /// </summary>
    private Loot MyLoot;
    /// <summary>
    /// Entrants waiting to press the action button. For a vehicle, its driver is stored rather than
    /// the vehicle.
    /// </summary>
    public List<GameObject> PlayersIn = new List<GameObject>();
    /// <summary>
    /// Set whenever someone is added, so Update can skip the loop while nobody is near.
    /// </summary>
    private bool playerisin;

    public bool AutoPickUp;

    void Start()
    {
        // Outside a started server session, the pickup survives only in the scene named Tutorial.
        if(!PhotonServerManager.MyServerManager.Started)
        {
            if(Application.loadedLevelName != "Tutorial")
            {
                Destroy(this.gameObject);
                return;
            }
        }
        MyLoot = CharacterData.Data.gameObject.GetComponent<Loot>();
        if (SocketManagerV2.ZENRELORSockets.DatabasePickUpSystem)
        {
            if (TutorialPickUp)
            {
                // Tutorial drops set rarity 1 before the loot roll, which takes RarityId by
                // reference.
                RarityId = 1;
                LootV2.TheLootSystem.DecideLoot(ref RarityId, ref ItemName, ref ItemType, ref ItemIcon);
            }
            else
            {
                LootV2.TheLootSystem.DecideLoot(ref RarityId, ref ItemName, ref ItemType, ref ItemIcon);
            }
            if (isElitePickUp)
            {
                // Random.Range with ints excludes the top bound, so elite drops end up at rarity 3
                // or 4. This replaces the rolled rarity after name, type and icon are already set.
                RarityId = Random.Range(3, 5);
            }

            // Only these five types light one of ItemsTypeIcon[0] to [4], so the array needs five
            // entries. Any other type shows no icon.
            if (ItemType == "Weapon")
            {
                ItemsTypeIcon[0].SetActive(true);
            }
            else if (ItemType == "Armor_Head")
            {
                ItemsTypeIcon[1].SetActive(true);
            }
            else if (ItemType == "Armor_Body" || ItemType == "Armor_Body_Heavy")
            {
                ItemsTypeIcon[2].SetActive(true);
            }
            else if (ItemType == "OffHandItem")
            {
                ItemsTypeIcon[3].SetActive(true);
            }
            else if (ItemType == "Gem")
            {
                ItemsTypeIcon[4].SetActive(true);
            }
        }
        else
        {
            // The non-database path rolls a numeric item and type index instead of names.
            if (TutorialPickUp)
            {
                RarityId = 1;
                MyLoot.DecideLoot(ref RarityId, ref RandomItem, ref RandomType);
            }
            else
            {
                MyLoot.DecideLoot(ref RarityId, ref RandomItem, ref RandomType);
            }
        }

        // RarityId is 1-based and must be at least 1. Rarity 4 picks RarityColours[3], so the
        // array needs an entry for every rarity that can be rolled.
        EffectsChild.startColor = RarityColours[RarityId - 1];
        EffectsParent.startColor = RarityColours[RarityId - 1];
    }

    void Update()
    {
        if(playerisin)
        {
            for(int i = 0; i < PlayersIn.Count; i++)
            {
                // Each listed entrant is polled every frame. The react button is hidden for
                // whoever pressed, but the item is granted only for the local owner or an
                // unnetworked player with view ID 0.
                if (PlayersIn[i].GetComponent<PlayerScript>().PressAction())
                {
                    PlayersIn[i].SendMessage("DisableReactButton", SendMessageOptions.DontRequireReceiver);
                    if (PlayersIn[i].GetPhotonView().isMine || PlayersIn[i].GetPhotonView().viewID == 0)
                    {
                        // Range(0, 2) yields 0 or 1, picking one of the two voice lines.
                        int SoundRan = Random.Range(0, 2);
                        if (SoundRan == 0)
                        {
                            SoundManager.PlaySFX("Robot - New Gear Aquired");
                        }
                        if (SoundRan == 1)
                        {
                            SoundManager.PlaySFX("Robot - This will surely Come in handy!");
                        }

                        GrantItem();

                        // Disabling the collider first stops new trigger entries during the 0.2
                        // second wait before destruction.
                        GetComponent<Collider>().enabled = false;
                        Destroy(this.gameObject, 0.2f);
                    }
                }

                //  If out of radius
                float dist = Vector3.Distance(this.transform.position, PlayersIn[i].transform.position);
                // An entrant more than 5 units away loses the prompt and leaves the list even
                // without a trigger exit.
                if (dist > 5)
                {
                    PlayersIn[i].SendMessage("DisableReactButton", SendMessageOptions.DontRequireReceiver);
                    PlayersIn.RemoveAt(i);
                }
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Colliders tagged Dead are never considered.
        if (other.tag != "Dead")
        {
            // && binds tighter than ||, so this passes for a player not yet listed, or for a
            // vehicle whose driver is not yet listed.
            if (other.GetComponent<PlayerScript>() && !PlayersIn.Contains(other.gameObject) || other.GetComponent<VehicleScript>() && !PlayersIn.Contains(other.GetComponent<VehicleScript>().Driver))
            {
                if (AutoPickUp)
                {
                    // Auto pickup from a vehicle needs a locally owned driver. Any other collider,
                    // including a vehicle with a remote driver, falls to the check on its own
                    // PhotonView.
                    if (other.GetComponent<VehicleScript>() && other.GetComponent<VehicleScript>().Driver.GetPhotonView().isMine)
                    {
                        if (other.GetComponent<VehicleScript>())
                        {
                            if (other.GetComponent<VehicleScript>().Driver.GetPhotonView().isMine || other.GetComponent<VehicleScript>().Driver.GetPhotonView().viewID == 0)
                            {
                                int SoundRan = Random.Range(0, 2);
                                if (SoundRan == 0)
                                {
                                    SoundManager.PlaySFX("Robot - New Gear Aquired");
                                }
                                if (SoundRan == 1)
                                {
                                    SoundManager.PlaySFX("Robot - This will surely Come in handy!");
                                }

                                GrantItem();

                                GetComponent<Collider>().enabled = false;
                                Destroy(this.gameObject, 0.2f);
                            }
                        }
                    }
                    else
                    {
                        if (other.gameObject.GetPhotonView().isMine || other.gameObject.GetPhotonView().viewID == 0)
                        {
                            int SoundRan = Random.Range(0, 2);
                            if (SoundRan == 0)
                            {
                                SoundManager.PlaySFX("Robot - New Gear Aquired");
                            }
                            if (SoundRan == 1)
                            {
                                SoundManager.PlaySFX("Robot - This will surely Come in handy!");
                            }

                            GrantItem();

                            GetComponent<Collider>().enabled = false;
                            Destroy(this.gameObject, 0.2f);
                        }
                    }
                }
                else
                {
                    // Without auto pickup, the prompt appears only for the local owner, but every
                    // entrant is listed so Update can watch for its press.
                    if (other.GetComponent<VehicleScript>())
                    {
                        if (other.GetComponent<VehicleScript>().Driver.GetPhotonView().isMine)
                        {
                            other.SendMessage("EnableReactButton", SendMessageOptions.DontRequireReceiver);
                        }
                        playerisin = true;
                        PlayersIn.Add(other.GetComponent<VehicleScript>().Driver);
                    }
                    else
                    {
                        if (other.gameObject.GetPhotonView().isMine || other.gameObject.GetPhotonView().viewID == 0)
                        {
                            other.SendMessage("EnableReactButton", SendMessageOptions.DontRequireReceiver);
                        }
                        playerisin = true;
                        PlayersIn.Add(other.gameObject);
                    }
                }
            }
        }
    }

    private void GrantItem()
    {
        // Must match the branch Start took: the database path filled ItemName, while the other
        // filled RandomItem and RandomType.
        if (SocketManagerV2.ZENRELORSockets.DatabasePickUpSystem)
        {
            // Tutorial rewards skip the pickup stat and the achievement and use a separate reward
            // call.
            if (TutorialPickUp)
            {
                SocketManagerV2.ZENRELORSockets.PickUpItemReward(ItemName, RarityId);
            }
            else
            {
                GameStats.AllTheStats.IncreaseStat("PickUps", 1);
                // Rarity 4, the top value the elite roll produces, unlocks LegendaryFound.
                if (RarityId == 4)
                {
                    AchievementList.Achievements.UnlockAchievement("LegendaryFound");
                }
                SocketManagerV2.ZENRELORSockets.PickUpItem(ItemName, RarityId);
            }
        }
        else
        {
            MyLoot.AddSpecificItem(RandomType, RandomItem, RarityId);
        }
    }

    void OnTriggerExit(Collider other)
    {
        // Only objects stored in the list are removed. playerisin clears when the last one leaves.
        if(PlayersIn.Contains(other.gameObject))
        {
            other.SendMessage("DisableReactButton", SendMessageOptions.DontRequireReceiver);
            PlayersIn.Remove(other.gameObject);
            if(PlayersIn.Count == 0)
            {
                playerisin = false;
            }
        }
    }
}
