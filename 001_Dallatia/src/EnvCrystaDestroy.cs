/*
 * Turns a scene crystal into a one-hit destructible object that drops a crystal prefab when it
 * dies. In Awake, a copy with no PhotonView that is not flagged local is replaced: the master
 * client spawns a networked copy and the scene copy removes itself. A surviving copy gets 1 health
 * and picks CrystalID, which is 0 most of the time and otherwise a random index that is also
 * tinted. IsDead spawns the chosen prefab near the crystal, removes the crystal, and on the master
 * relays itself to the other clients.
 */
using UnityEngine;

public class EnvCrystaDestroy : Photon.MonoBehaviour
{
    public int CrystalID;

    [ColorUsage(false, true, 2f, 2f, 0.125f, 3f)]
    public Color[] ColorWhite;

    public GameObject[] CrystalsPrefabs;

    public int MaxCrystalDrop;

    public GameObject TheParent;

    public bool isLocal;

    public GameObject clone;

    public void Awake()
    {
        if ((bool)base.GetComponent<BoxCollider>())
        {
            // Only the collider's height changes, to 6; its x and z sizes are kept.
            base.GetComponent<BoxCollider>().size = new Vector3(base.GetComponent<BoxCollider>().size.x, 6f, base.GetComponent<BoxCollider>().size.z);
        }

        if (!(bool)base.GetComponent<PhotonView>() && !isLocal)
        {
            if ((PhotonNetwork.connected && PhotonNetwork.isMasterClient))
            {
                PhotonNetwork.Instantiate("Crystals_04", base.transform.position, base.transform.rotation, 0);
            }
            Object.Destroy(base.gameObject);
        }
        else
        {
            if (!isLocal)
            {
                // A networked copy that is not local needs a parent, which is kept in TheParent;
                // without one it destroys itself and skips the rest of the setup.
                if ((Object)base.transform.parent != (Object)null)
                {
                    TheParent = base.transform.parent.gameObject;
                }
                else
                {
                    Object.Destroy(base.gameObject);
                    return;
                }
            }
            base.GetComponent<Health>().MaxHealth = 1f;
            base.GetComponent<Health>().CurHealth = 1f;
            base.GetComponent<Health>().Defense = 1f;
            // Range(0, 100) returns 0..99, so 80 of the 100 values (0..79) keep CrystalID 0 and
            // the other 20 pick a tinted variant.
            int num = Random.Range(0, 100);
            // Health will not destroy the object on death; IsDead removes it 0.1 s after spawning
            // the drop.
            base.GetComponent<Health>().DestroyAtDeath = false;
            if (num < 80)
            {
                CrystalID = 0;
            }
            else
            {
                // The int overload excludes the upper bound, so with 4 prefabs num2 is 1..3.
                // ColorWhite needs at least as many entries as CrystalsPrefabs.
                int num2 = Random.Range(1, CrystalsPrefabs.Length);
                CrystalID = num2;
                base.GetComponent<Renderer>().material.SetColor("_EmissionColor", ColorWhite[num2]);
                if (base.transform.childCount > 0)
                {
                    base.transform.GetChild(0).GetComponent<Light>().color = ColorWhite[num2];
                    base.transform.GetChild(0).GetComponent<Light>().intensity = 0.5f;
                }
            }
        }
    }

    [PunRPC]
    public void IsDead()
    {
        // The generator is reseeded from the clock, so each client picks its own offset and the
        // drop can land in different spots on different clients.
        Random.InitState((int)System.DateTime.Now.Ticks);
        float x = Random.Range(-1f, 1f);
        float z = Random.Range(-1f, 1f);
        Vector3 position = base.transform.position + new Vector3(x, 1.2f, z);
        clone = (Object.Instantiate(CrystalsPrefabs[CrystalID], position, Quaternion.identity) as GameObject);
        Object.Destroy(base.gameObject, 0.1f);
        if (PhotonNetwork.isMasterClient)
        {
            // Only the master forwards the call. Receiving clients are not master, so they run
            // IsDead without sending it on.
            photonView.RPC("IsDead", PhotonTargets.Others);
        }
    }
}
