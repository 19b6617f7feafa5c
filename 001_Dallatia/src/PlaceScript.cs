/*
 * A networked placement marker that decides whether an item may be placed where it stands, and
 * spawns it there. Active starts true, goes false when a blocking collider enters the trigger, and
 * returns to true once every recorded blocker has left. CheckForFloor runs once a second on the
 * owner: it prunes the blocker list and, when the list is empty, also requires layer 25 ground
 * beneath. PlaceItem spawns the item only while Active, feeds it the stats of the offhand item
 * equipped in the chosen slot, and then hands it the player and team.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlaceScript : Photon.MonoBehaviour
{
    public GameObject Player;
    /// <summary>
    /// Filled in Start only on the owner or an unnetworked copy, and PlaceItem reads it, so
    /// placement must run on that copy.
    /// </summary>
    private CharacterData Data;

    //  Active Check
    public List<GameObject> ObjectsInTouch = new List<GameObject>();
    private RaycastHit hit1;
    private Ray ray1;
    public bool Active = true;

    public bool IsActive()
    {
        return Active;
    }

    void Start()
    {
        // A view with ID 0 belongs to a player spawned without the network, as the tutorial's.
        if (photonView.isMine || photonView.viewID == 0)
        {
            Data = CharacterData.Data;

            // The IsInvoking guard stops a second repeat from being scheduled. CheckForFloor runs
            // immediately and then every second.
            if (!IsInvoking("CheckForFloor"))
            {
                InvokeRepeating("CheckForFloor", 0.0f, 1.0f);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Floor, Floor2, Player, _Part and trigger colliders never block placement.
        if (other.tag != "Floor" && other.tag != "Floor2" && other.tag != "Player" && other.name != "_Part" && !other.isTrigger)
        {
            Active = false;
            if (other.gameObject != null)
            {
                // Duplicates are skipped, so one exit is enough to clear an object.
                if (!ObjectsInTouch.Contains(other.gameObject))
                {
                    ObjectsInTouch.Add(other.gameObject);
                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject != null)
        {
            if (ObjectsInTouch.Contains(other.gameObject))
            {
                ObjectsInTouch.Remove(other.gameObject);

                // Active comes back only when the last recorded blocker leaves. Exits of objects
                // never recorded change nothing.
                if (ObjectsInTouch.Count == 0)
                {
                    Active = true;
                }
            }
        }
    }

    public void PlaceItem(GameObject Item, int SlotId, ref GameObject item)
    {
        // When blocked or given no prefab, nothing spawns and the caller's item reference is left
        // as it was.
        if (Active)
        {
            if (Item != null)
            {
                if (Player == null)
                {
                    Player = PlayerScript.LocalPlayerScript.gameObject;
                }
                // The prefab is spawned over the network by name, so Item.name must match a prefab
                // Photon can load.
                // Outside a room (the tutorial, which plays unconnected) the prefab is cloned locally, as
                // the player's dash effect is.
                if (PhotonNetwork.room != null)
                    item = PhotonNetwork.Instantiate(Item.name, transform.position, Quaternion.identity, 0);
                else
                    item = Instantiate(Item, transform.position, Quaternion.identity) as GameObject;

                //  Scaling Damage Here
                int Lvl = 1;
                // Slots 0 to 3 read the offhand items equipped in slots 1 to 4, and any other
                // SlotId sends no stats. The equipped UID must be in Item_Unigue_ID, since IndexOf
                // returns -1 otherwise and the lookups below fail.
                if (SlotId == 0)
                {
                    int Index = Data.Inv_Items.Item_Unigue_ID.IndexOf(Data.chara.Equiped_Offhand_1_Item_UID);
                    // Inventory values are stored as strings and go through float.Parse, which
                    // uses the current culture.
                    float Damage = float.Parse(Data.Inv_Items.Item_Base_Primary[Index]);
                    // This level is looked up by the equipped item's unique ID, through Index.
                    Lvl = int.Parse(Data.Inv_Items.Item_Picked_Up_Lvl[Index]);

                    // BroadcastMessage reaches the item and all its children, and receivers
                    // without the method are ignored. The primary value serves as both damage and
                    // healing, the rate as time and fire rate, and the weight as energy cost.
                    item.BroadcastMessage("AssignNewDamage", Damage, SendMessageOptions.DontRequireReceiver);
                    item.BroadcastMessage("SetLevel", Lvl, SendMessageOptions.DontRequireReceiver);
                    item.BroadcastMessage("AssignHealing", Damage, SendMessageOptions.DontRequireReceiver);
                    item.BroadcastMessage("AssignEnergy", float.Parse(Data.Inv_Items.Item_Base_Energy[Index]), SendMessageOptions.DontRequireReceiver);
                    item.BroadcastMessage("AssignTime", float.Parse(Data.Inv_Items.Item_Base_Rate[Index]), SendMessageOptions.DontRequireReceiver);
                    item.BroadcastMessage("AssignNewFirerate", float.Parse(Data.Inv_Items.Item_Base_Rate[Index]), SendMessageOptions.DontRequireReceiver);
                    item.BroadcastMessage("AssignNewEnergyCost", float.Parse(Data.Inv_Items.Item_Weight[Index]), SendMessageOptions.DontRequireReceiver);
                }
                else if (SlotId == 1)
                {
                    int Index = Data.Inv_Items.Item_Unigue_ID.IndexOf(Data.chara.Equiped_Offhand_2_Item_UID);
                    float Damage = float.Parse(Data.Inv_Items.Item_Base_Primary[Index]);

                    item.BroadcastMessage("AssignNewDamage", Damage, SendMessageOptions.DontRequireReceiver);
                    // Lvl is still 1 here, as in slots 2 and 3. Only slot 0 reads the picked-up
                    // level.
                    item.BroadcastMessage("SetLevel", Lvl, SendMessageOptions.DontRequireReceiver);
                    item.BroadcastMessage("AssignHealing", Damage, SendMessageOptions.DontRequireReceiver);
                    item.BroadcastMessage("AssignEnergy", float.Parse(Data.Inv_Items.Item_Base_Energy[Index]), SendMessageOptions.DontRequireReceiver);
                    item.BroadcastMessage("AssignTime", float.Parse(Data.Inv_Items.Item_Base_Rate[Index]), SendMessageOptions.DontRequireReceiver);
                    item.BroadcastMessage("AssignNewFirerate", float.Parse(Data.Inv_Items.Item_Base_Rate[Index]), SendMessageOptions.DontRequireReceiver);
                    item.BroadcastMessage("AssignNewEnergyCost", float.Parse(Data.Inv_Items.Item_Weight[Index]), SendMessageOptions.DontRequireReceiver);
                }
                else if (SlotId == 2)
                {
                    int Index = Data.Inv_Items.Item_Unigue_ID.IndexOf(Data.chara.Equiped_Offhand_3_Item_UID);
                    float Damage = float.Parse(Data.Inv_Items.Item_Base_Primary[Index]);

                    item.BroadcastMessage("AssignNewDamage", Damage, SendMessageOptions.DontRequireReceiver);
                    item.BroadcastMessage("SetLevel", Lvl, SendMessageOptions.DontRequireReceiver);
                    item.BroadcastMessage("AssignHealing", Damage, SendMessageOptions.DontRequireReceiver);
                    item.BroadcastMessage("AssignEnergy", float.Parse(Data.Inv_Items.Item_Base_Energy[Index]), SendMessageOptions.DontRequireReceiver);
                    item.BroadcastMessage("AssignTime", float.Parse(Data.Inv_Items.Item_Base_Rate[Index]), SendMessageOptions.DontRequireReceiver);
                    item.BroadcastMessage("AssignNewFirerate", float.Parse(Data.Inv_Items.Item_Base_Rate[Index]), SendMessageOptions.DontRequireReceiver);
                    item.BroadcastMessage("AssignNewEnergyCost", float.Parse(Data.Inv_Items.Item_Weight[Index]), SendMessageOptions.DontRequireReceiver);
                }
                else if (SlotId == 3)
                {
                    int Index = Data.Inv_Items.Item_Unigue_ID.IndexOf(Data.chara.Equiped_Offhand_4_Item_UID);
                    float Damage = float.Parse(Data.Inv_Items.Item_Base_Primary[Index]);

                    item.BroadcastMessage("AssignNewDamage", Damage, SendMessageOptions.DontRequireReceiver);
                    item.BroadcastMessage("SetLevel", Lvl, SendMessageOptions.DontRequireReceiver);
                    item.BroadcastMessage("AssignHealing", Damage, SendMessageOptions.DontRequireReceiver);
                    item.BroadcastMessage("AssignEnergy", float.Parse(Data.Inv_Items.Item_Base_Energy[Index]), SendMessageOptions.DontRequireReceiver);
                    item.BroadcastMessage("AssignTime", float.Parse(Data.Inv_Items.Item_Base_Rate[Index]), SendMessageOptions.DontRequireReceiver);
                    item.BroadcastMessage("AssignNewFirerate", float.Parse(Data.Inv_Items.Item_Base_Rate[Index]), SendMessageOptions.DontRequireReceiver);
                    item.BroadcastMessage("AssignNewEnergyCost", float.Parse(Data.Inv_Items.Item_Weight[Index]), SendMessageOptions.DontRequireReceiver);
                }

                //  Send Master
                item.SendMessage("AssignMaster", Player, SendMessageOptions.DontRequireReceiver);

                item.SendMessage("AssignThePlayer", Player, SendMessageOptions.DontRequireReceiver);
                // PlayerPrefs.GetInt returns 0 when PlayerTeam has never been saved.
                item.SendMessage("AssignTeamToAll", PlayerPrefs.GetInt("PlayerTeam"), SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Sets the player locally, then sends its name so other copies can look it up.
    /// </summary>
    void AssignPlayer(GameObject player)
    {
        Player = player;
        photonView.RPC("AssignPlayerNet", PhotonTargets.Others, player.name);
    }

    [PunRPC]
    void AssignPlayerNet(string player)
    {
        // GameObject.Find returns an active object with that name, or null, so the player's name
        // must be unique among active objects.
        Player = GameObject.Find(player);
    }

    void DestroyIt()
    {
        // PhotonTargets.All includes this client, so every copy, the sender's included, destroys
        // itself through the RPC.
        photonView.RPC("DestroyItNet", PhotonTargets.All);
    }

    [PunRPC]
    void DestroyItNet()
    {
        Destroy(gameObject);
    }

    void CheckForFloor()
    {
        // Only the owner prunes and rechecks. Other copies keep whatever Active their triggers
        // set.
        if (!photonView.isMine)
        {
            return;
        }

        // Starts true and is cleared below when something blocks or no floor is found.
        Active = true;
        // 1 << 25 limits the raycast to layer 25.
        int mask = (1 << 25);

        for (int i = 0; i < ObjectsInTouch.Count; i++)
        {
            // Drops blockers that are destroyed, inactive or more than 5 units away. The i-- makes
            // the loop revisit the index that the next element shifted into.
            if (ObjectsInTouch[i] == null || !ObjectsInTouch[i].activeSelf || Vector3.Distance(transform.position, ObjectsInTouch[i].transform.position) > 5)
            {
                ObjectsInTouch.RemoveAt(i);
                i--;
            }
            else if (ObjectsInTouch[i].layer == 25 && ObjectsInTouch[i].tag == "Untagged")
            {
                ObjectsInTouch[i].tag = "Floor";
                ObjectsInTouch.RemoveAt(i);
                i--;
            }
        }

        if (ObjectsInTouch.Count == 0)
        {
            // Stays 1 unless the ray hits floor.
            int i = 1;

            // The ray starts half a unit back along world z and points down the marker's own up
            // axis for 1.5 units. No layer 25 hit means no floor, and Active goes false.
            ray1 = new Ray(new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.5f), -transform.up);
            if (Physics.Raycast(ray1, out hit1, 1.5f, mask))
            {
                i = 0;
            }

            if (i > 0) { Active = false; }
        }
        else
        {
            // Remaining blockers keep the marker inactive this run, but those within 2 units are
            // dropped. If the list is then empty, the next run only needs the floor ray to pass.
            Active = false;
            for (int i = 0; i < ObjectsInTouch.Count; i++)
            {
                if (Vector3.Distance(ObjectsInTouch[i].transform.position, transform.position) < 2)
                {
                    ObjectsInTouch.RemoveAt(i);
                    i--;
                }
            }
        }
    }
}
