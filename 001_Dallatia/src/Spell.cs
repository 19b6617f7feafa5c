/*
 * Controls one cast spell object across the network. On the master client, Start fires the
 * configured action on every client. It also gives the object a shared name not yet in the scene,
 * SpellName plus a number below 10000, because names are how clients find spells and targets.
 * NewSpellCaster and AssignCertainTarget store the caster or target, and on the master they move
 * the spell by InstantiationPlace through ChangePosition. Trigger callbacks keep ItemsIn, the list
 * of overlapping solid objects and other spells, which NearPos uses to find a free spot on a
 * floor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Photon;

public class Spell : Photon.MonoBehaviour 
{
    public GameObject Caster;
    public string SpellName;
    public Vector3 OffSetSpawn;
    public Spell.Places InstantiationPlace;
    public bool MultiSpread;
    public int LevelOfSpell = 1;
    public List<int> DegreeDifferenceByLevel = new List<int>();
    public List<int> AmmountOfSpellByLevel = new List<int>();
    public List<int> LevelUpperLimit = new List<int>();
    Vector3 CasterPos;
    public enum Actions{None,SendMessage,BroadcastMessage};
    public enum Places{Self,Source,Target,Near_Target,Near_Self,Self_And_Allies,Allies};
    public Actions PlacedAction;
    public string CalledMethod;
    public GameObject CertainTarget;
    public bool OneWayMultispread;
    public float OneWayMultispreadDelay = 0.01f;
    public List<GameObject> ItemsIn = new List<GameObject>();
    /// <summary>
    /// Returns the first index whose upper limit is at least EnemyLvl, capped at the last index.
    /// Limits [5, 10, 20] give 1 for level 7 and 2 for level 50. The list must not be empty.
    /// </summary>
    public int ReturnSpellLever(int EnemyLvl)
    {
        int RetLeveL = 0;

        while( LevelUpperLimit[RetLeveL] < EnemyLvl && RetLeveL < LevelUpperLimit.Count - 1)
        {

            RetLeveL++;
        }

        return RetLeveL;
    }


	// Use this for initialization
	void Start () 
    {
		if(PlacedAction != Actions.None && PhotonNetwork.isMasterClient)
        {
			photonView.RPC("DoActions",PhotonTargets.All);
        }

        if(PhotonNetwork.isMasterClient)
        {
            string NameToCall = SpellName;

            int RandomNumber = Random.Range(0,10000);

            // The first random number is replaced before use; the loop repeats until no object
            // already has the candidate name.
            do
            {
                RandomNumber = Random.Range(0,10000);
            }
            while(GameObject.Find(SpellName + RandomNumber.ToString()));
            
            photonView.RPC("Rename",PhotonTargets.All,SpellName + RandomNumber.ToString());
        }
            // Applied on every client after the rename, not only on the master.
            transform.position += OffSetSpawn;
	}

    [PunRPC]
    void Rename(string name)
    {
		gameObject.name = name;
    }

    void NewSpellCaster(GameObject newCaster)
    {
        Caster = newCaster;

        if (PhotonNetwork.isMasterClient)
        {
            // Placements relative to the caster are resolved here; placements relative to a target
            // wait for AssignCertainTarget.
            if ((InstantiationPlace == Places.Self) || (InstantiationPlace == Places.Near_Self) || (InstantiationPlace == Places.Source))
            {
                ChangePosition();
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Floor contacts are ignored. Solid colliders always count, but triggers count only when
        // they belong to another Spell.
        if (other.tag != "Floor")
        {
            if (!ItemsIn.Contains(other.gameObject))
            {
                if (other.isTrigger)
                {
                    if (other.GetComponent<Spell>())
                    {
                        ItemsIn.Add(other.gameObject);
                    }
                }
                else
                {
                    ItemsIn.Add(other.gameObject);
                }
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (ItemsIn.Contains(other.gameObject))
        {
            ItemsIn.Remove(other.gameObject);
        }
    }

    void AssignCertainTarget(GameObject newTarget)
    {
        CertainTarget = newTarget;

        if (PhotonNetwork.isMasterClient)
        {
            if ((InstantiationPlace == Places.Self_And_Allies) || (InstantiationPlace == Places.Target) || (InstantiationPlace == Places.Near_Target))
            {
                ChangePosition();
            }
        }
            // Runs on every client that receives the message. It hands RPCManager this spell's
            // name, the Others target, the newCertainTarget method and the target's name, so
            // remote copies can resolve the target by name.
            RPCManager.RPCS.AddRPC(transform.name, PhotonTargets.Others, "newCertainTarget", newTarget.name);
    }

    [PunRPC]
    void newCertainTarget(string TargetName)
    {
        CertainTarget = GameObject.Find(TargetName);
    }

    /// <summary>
    /// Tries random spots within 4 units of pos along the spell's forward and right axes until a
    /// spot has floor below and nothing in ItemsIn. TimesFailed starts at -1, so the first try
    /// counts as 0. Once it reaches 10, after eleven tries, the spell is dropped and the caster is
    /// sent CanSummon.
    /// </summary>
    public IEnumerator NearPos(Vector3 pos)
    {
        int TimesFailed = -1;

        bool havefloor = false;

        do
        {
            do
            {
                havefloor = false;

                TimesFailed++;

                transform.position = pos;
                transform.position += transform.forward * UnityEngine.Random.Range(-4f, 4f);
                transform.position += transform.right * UnityEngine.Random.Range(-4f, 4f);

                // The ray starts half a unit above the spot and looks 10 units down, skipping
                // layer 9 through the inverted mask.
                Ray RayDown = new Ray(new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z), -transform.up);

                int layerMask = 1 << 9;
                layerMask = ~layerMask;

                RaycastHit FloorRaycast;



                Physics.Raycast(RayDown, out FloorRaycast, 10,layerMask);

                if (FloorRaycast.collider != null)
                {
                    havefloor = true;
                }


                // Yields between tries so that trigger callbacks can refresh ItemsIn for the new
                // position.
                yield return new WaitForSeconds(0.0001f);
            }
            while ((ItemsIn.Count > 0) && (TimesFailed < 10)); 
        }
        while (!havefloor && TimesFailed < 10);
       

        if (TimesFailed >= 10)
        {
            Caster.SendMessage("CanSummon");

            Destroy(this.gameObject);

            yield break;
        }
        else if (GetComponent<Collider>() != null)
        {
            // Once the spell is placed, its collider becomes solid.
            GetComponent<Collider>().isTrigger = false;
        }
    }

    void ChangeRotation()
    {
    }

    [PunRPC]
    void ChangeRotationNet(Vector3 NewRotation)
    {
        transform.eulerAngles = NewRotation;
    }

    [PunRPC]
    void ChangePositionNet(Vector3 NewPosition)
    {
        transform.position = NewPosition;
    }
    void ChangePosition()
    {

        if (InstantiationPlace == Places.Self)
        {
            transform.position = Caster.transform.position;
        }
        else if (InstantiationPlace == Places.Source)
        {
            if ((Caster != null) && (Caster.GetComponent<SpellCaster>()) && (Caster.GetComponent<SpellCaster>().Source))
            {
                GameObject Source = Caster.GetComponent<SpellCaster>().Source;

                // The source's parent and world position are put back after its position is read.
                Transform Parent = Source.transform.parent;
                Vector3 SourcePos = Source.transform.position;

                Source.transform.parent = null;

                transform.position = Source.transform.position;

                Source.transform.parent = Parent;
                Source.transform.position = SourcePos;
            }
        }
        else if (InstantiationPlace == Places.Target)
        {
            if (CertainTarget != null)
            {
                transform.position = CertainTarget.transform.position;
                transform.position += OffSetSpawn;
            }
        }
        else if (InstantiationPlace == Places.Near_Target)
        {
            if (CertainTarget != null)
            {
                // Scatters up to 2 units along world x and z; NearPos instead uses the spell's own
                // axes and checks for a floor.
                transform.position = CertainTarget.transform.position + new Vector3(UnityEngine.Random.Range(-2f, 2f), 0, UnityEngine.Random.Range(-2f, 2f));

                transform.position += OffSetSpawn;
            }
        }
        else if (InstantiationPlace == Places.Near_Self)
        {
            if (Caster != null)
            {
                StartCoroutine(NearPos(Caster.transform.position));
            }
            else
            {
                // Without a caster there is nothing to place beside, so the spell is destroyed on
                // every client.
                photonView.RPC("DestroySpell", PhotonTargets.All);
            }
        }
        else if (InstantiationPlace == Places.Self_And_Allies)
        {
            if (CertainTarget != null)
            {
                transform.position = CertainTarget.transform.position;
                // Passes the target's name to any AssignParent handler on this object; no handler
                // is required.
                transform.SendMessage("AssignParent", CertainTarget.name, SendMessageOptions.DontRequireReceiver);
            }
        }


    }
    [PunRPC]
    void DestroySpell()
    {
        Destroy(this.gameObject);
    }
    [PunRPC]
    void DoActions()
    {
        if (PlacedAction == Actions.SendMessage)
        {
            // SendMessage reaches only this object; BroadcastMessage also reaches its children.
            gameObject.SendMessage(CalledMethod, SendMessageOptions.DontRequireReceiver);
        }
        else if (PlacedAction == Actions.BroadcastMessage)
        {
            gameObject.BroadcastMessage(CalledMethod, SendMessageOptions.DontRequireReceiver);
        }
    }
}
