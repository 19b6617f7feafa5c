using UnityEngine;
using UnityEngine.UI;
using EnergyBarToolkit;

public class AddNameInGame : Photon.MonoBehaviour
{
    public GameObject NamePrefab;   //  The name prefab.

    public bool AssignName;     //  Should the name be assigned by the player on Start?

    private GameObject UpperName;    //  The name tag instantiated from NamePrefab that follows this object

    // Use this for initialization
    void Start()
    {
        if (photonView.isMine && AssignName == true)      //  if I control this player object assign the name to all clients participants.
        {
            Invoke("Call", 2);
        }
    }

    // Used by Start
    void Call()
    {
        int TeamNumber = 0;
        if (PlayerPrefs.GetInt("PlayerTeam") != 0)
        {
            TeamNumber = (PlayerPrefs.GetInt("PlayerTeam") - 1) * 4;
        }
        TeamNumber = TeamNumber + DungeonStats.DunStats.PlayerId;

        photonView.RPC("SetName", PhotonTargets.OthersBuffered, CharacterData.Data.chara.Player_NickName, TeamNumber);     //  This selects all other objects excluding the owner of the object using RPC call.
    }

    //  PUN RPC call to assign name to object from owner.
    [PunRPC]
    void SetName(string newName, int id)
    {
        //  UpperName = The name prefab instatiated.
        UpperName = Instantiate(NamePrefab, transform.position, Quaternion.identity) as GameObject;        //  Instatiate a name tag object
        UpperName.transform.FindChild("Name").GetComponent<Text>().text = newName;       //  Assign the newName to the name tag text

#if UNITY_EDITOR
        Debug.Log("Player Name set: " + newName);
#endif

        //  Making the name follow the owner of the object created
        UpperName.AddComponent<CheckParentBars>();
        UpperName.GetComponent<CheckParentBars>().ParentObj = gameObject;
        UpperName.GetComponent<EnergyBarFollowObject>().followObject = gameObject;
        UpperName.GetComponent<EnergyBarFollowObject>().renderCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        UpperName.name = "UpperName" + id.ToString();
        UpperName.transform.SetParent(GameObject.Find("EnemiesHealthBars").transform);

        if (photonView.isMine)
        {
            Invoke("DisableName", 0.5f);
            this.GetComponent<AddNameInGame>().enabled = false;
        }
    }

    void LateUpdate()
    {
        if (photonView.isMine)
            return;
        if (PlayerScript.LocalPlayerScript)
        {
            //  Distance between this player and the local player.
            float Distance = Vector3.Distance(transform.position, PlayerScript.LocalPlayerScript.gameObject.transform.position);

            //  If this player is not the owner of the script, then this will run.
            if (UpperName)
            {
                //  Only displaying the name tag if the player is not further than 10 units away from the owner of the script and is not invisible.
                if (Distance > 10 || gameObject.tag == "Invisible")
                    UpperName.gameObject.SetActive(false);
                else if ((PlayerScript.LocalPlayerScript.transform.position.y - transform.position.y) < -3 ||
                    (PlayerScript.LocalPlayerScript.transform.position.y - transform.position.y) > 3)
                    UpperName.gameObject.SetActive(false);

                else
                    UpperName.gameObject.SetActive(true);
            }
        }
    }
    private void DisableName()
    {
        UpperName.GetComponent<EnergyBarFollowObject>().enabled = false;
    }
}
