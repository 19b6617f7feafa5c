/*
 * Builds a map from the dungeon's floor pieces and tracks players on it. SetMap, run once, clones
 * each eligible Floor-tagged object in place as a Floor2 copy drawn with MapColorDisable and named
 * after its room ancestor; RevealFirstPiece and RevealPiece then switch copies with a matching
 * name to MapColor. Each frame, while the minimap is open, Update attaches a coloured icon to
 * every player and keeps two name-indexed lists of players and icons in step. It then lets the M
 * key or controller X swap between minimap and world map along with their cameras, and applies the
 * zoom slider to this object's camera.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static ControllerInputsV2;

public class ZenreLorMap : MonoBehaviour {
    
    public static ZenreLorMap TheMiniMap;
    public GameObject[] AllFloors;
    public GameObject[] AllFloorsMap;
    public Material MapColor, MapColorDisable;
    public Color MapBaseColor;
    public GameObject QuestItems,PointsQuest,PointFinish;

    public GameObject MinimapoBJ,WorldMap;
    /// <summary>
    /// Guards SetMap so the floor copies are built only once; nothing here sets it back to false.
    /// </summary>
    public bool MapIsOpedAgain;

    public Camera MiniMapCam, GlobalMapCamera;

    [Separator("Player Dot")]
    public GameObject[] Players;
    public GameObject PlayersIcon;
    public float ScalePlayerDot;
    public Color ColorPlayerDot;
    public float MaxZoomValue = 650, MinZoomValue = 180;

    [Separator("Camera Zoom")]
    public UnityEngine.UI.Slider ZoomsLIDER;

    /// <summary>
    /// Only SetupPlayersMap sets these, and only ever to true.
    /// </summary>
    public bool Player1 = false,Player2 = false, Player3 = false, Player4 = false;

    private GameObject Player1obj, Player2obj, Player3obj, Player4obj;
    /// <summary>
    /// Parallel to PlayersIn: the icon at index i belongs to the player whose name is at index i
    /// there.
    /// </summary>
    private List<GameObject> PlayersPointsInstiatiates = new List<GameObject>();
    List<string> PlayersIn = new List<string>();

    void Awake()
    {
        // The last ZenreLorMap to wake becomes the shared instance.
        TheMiniMap = this;
    }


    // Use this for initialization
    void Start () {
        ZoomsLIDER.maxValue = MaxZoomValue;
        ZoomsLIDER.minValue = MinZoomValue;
        // 384 is the starting orthographic size for both the slider and the camera; Update keeps
        // the camera in sync with the slider from then on.
        ZoomsLIDER.value = 384;
        GetComponent<Camera>().orthographicSize = 384;
        // Both map views start hidden with the minimap camera on; the first toggle in Update opens
        // the minimap.
        MinimapoBJ.SetActive(false);
        WorldMap.SetActive(false);
        MiniMapCam.enabled = true;
        GlobalMapCamera.enabled = false;
    }

    public void SetMap()
    {
        if (!MapIsOpedAgain)
        {
            MinimapoBJ.SetActive(true);
            WorldMap.SetActive(false);
            // Only originals tagged Floor are gathered; the copies are retagged Floor2 so this
            // search never picks them up again.
            AllFloors = GameObject.FindGameObjectsWithTag("Floor");

            for (int i = 0; i < AllFloorsMap.Length; i++)
            {
                Destroy(AllFloorsMap[i]);
            }

            for (int i = 0; i < AllFloors.Length; i++)
            {

                // Skips floors whose name contains Elevator or lowercase floor (the match is
                // case-sensitive) and any with a PhotonView. Each floor that passes must have a
                // parent, which is read next.
                if (!AllFloors[i].name.Contains("Elevator") && !AllFloors[i].GetComponent<PhotonView>() && !AllFloors[i].name.Contains("floor") && AllFloors[i].gameObject.tag == "Floor")
                {
                    GameObject PrantGameObject = AllFloors[i].transform.parent.gameObject;
                    Vector3 Scale = AllFloors[i].transform.localScale;
                    Vector3 Pos = AllFloors[i].transform.localPosition;
                    Vector3 Ro = AllFloors[i].transform.localEulerAngles;
                    GameObject Floor = Instantiate(AllFloors[i]);
                    // The copy goes under the original's parent and takes its local position,
                    // rotation and scale, so it sits exactly over the original.
                    Floor.transform.SetParent(PrantGameObject.transform,true);
                    Floor.transform.localPosition = Pos;
                    Floor.transform.localEulerAngles = Ro;
                    Floor.transform.localScale = Scale;
                        Floor.GetComponent<Renderer>().material = MapColorDisable;
                        Floor.GetComponent<Renderer>().materials[0] = MapColorDisable;
                        // Renderer.materials returns a copy of the array, so each branch edits
                        // that copy and assigns it back; either way every slot ends up
                        // MapColorDisable.
                        if (Floor.GetComponent<Renderer>().materials.Length == 2)
                        {
                            Material[] twoMats = Floor.GetComponent<Renderer>().materials;
                            twoMats[0] = MapColorDisable;
                            twoMats[1] = MapColorDisable;
                            Floor.GetComponent<Renderer>().materials = twoMats;
                        }
                        else
                        {
                            Material[] allMats = Floor.GetComponent<Renderer>().materials;
                            for (int k = 0; k < allMats.Length; k++)
                            {
                                allMats[k] = MapColorDisable;
                            }
                            Floor.GetComponent<Renderer>().materials = allMats;
                        }
                        // Walks up to four ancestors and stops at the first one named
                        // _DungeonCreator or missing. The copy takes the name of the highest
                        // ancestor reached. Example: floor under room "3" under _DungeonCreator
                        // gives "3". A floor directly under _DungeonCreator keeps the clone's own
                        // name.
                        bool moreThenOne = false, MoreThenTwo = false, MoreThanThree = false, MoreThanFour = false;
                        if (AllFloors[i].gameObject.transform.parent && AllFloors[i].gameObject.transform.parent.name != "_DungeonCreator")
                        {
                            moreThenOne = true;
                        }
                        if (moreThenOne && AllFloors[i].gameObject.transform.parent.parent && AllFloors[i].gameObject.transform.parent.parent.name != "_DungeonCreator")
                        {
                            MoreThenTwo = true;
                        }
                        if (MoreThenTwo && AllFloors[i].gameObject.transform.parent.parent.parent && AllFloors[i].gameObject.transform.parent.parent.parent.name != "_DungeonCreator")
                        {
                            MoreThanThree = true;
                        }
                        if (MoreThanThree && AllFloors[i].gameObject.transform.parent.parent.parent.parent && AllFloors[i].gameObject.transform.parent.parent.parent.parent.name != "_DungeonCreator")
                        {
                            MoreThanFour = true;
                        }
                        if (moreThenOne)
                        {
                            Floor.name = AllFloors[i].gameObject.transform.parent.name;
                        }
                        if (MoreThenTwo)
                        {
                            Floor.name = AllFloors[i].gameObject.transform.parent.parent.name;
                        }
                        if (MoreThanThree)
                        {
                            Floor.name = AllFloors[i].gameObject.transform.parent.parent.parent.name;
                        }
                        if (MoreThanFour)
                        {
                            Floor.name = AllFloors[i].gameObject.transform.parent.parent.parent.parent.name;
                        }
                        // The Floor2 tag is what the search below uses to collect the copies;
                        // layer 30 separates them from the originals.
                        Floor.tag = "Floor2";
                        Floor.layer = 30;

                }


            }
            AllFloorsMap = GameObject.FindGameObjectsWithTag("Floor2");

            // RevealPiece matches the room names set by the walk above; the piece named 0 is shown
            // as soon as the map is built.
            RevealFirstPiece();
            MapIsOpedAgain = true;
        }

    }

    public void RevealFirstPiece()
    {
        for (int i = 0; i < AllFloorsMap.Length; i++)
        {
            if (AllFloorsMap[i].name == "0")
            {
                // Only slot 0, plus slot 1 when there are exactly two materials, is switched to
                // MapColor; any further slots stay MapColorDisable.
                Material[] mats = AllFloorsMap[i].GetComponent<Renderer>().materials;
                mats[0] = MapColor;
                if (AllFloorsMap[i].GetComponent<Renderer>().materials.Length == 2)
                {
                    mats[1] = MapColor;

                }
                AllFloorsMap[i].GetComponent<Renderer>().materials = mats;
            }
                
        }
    }

    public void RevealPiece(string Piece)
    {
        for (int i = 0; i < AllFloorsMap.Length; i++)
        {
            // Entries destroyed since the array was filled compare equal to null in Unity and are
            // skipped.
            if(AllFloorsMap[i] != null)
            {
                if (Piece == AllFloorsMap[i].name)
                {
                    Material[] mats = AllFloorsMap[i].GetComponent<Renderer>().materials;
                    mats[0] = MapColor;
                    if (AllFloorsMap[i].GetComponent<Renderer>().materials.Length == 2)
                    {
                        mats[1] = MapColor;

                    }
                    AllFloorsMap[i].GetComponent<Renderer>().materials = mats;
                    // Unlike RevealFirstPiece, this also turns the renderer on.
                    AllFloorsMap[i].GetComponent<Renderer>().enabled = true;
                }
            }
            
        }
    }

    /// <summary>
    /// Flags the slot named Player1 to Player4 when it differs from the local PlayerId, then
    /// attaches an icon to the given player in every case. The icon keeps the prefab's scale,
    /// unlike those Update creates.
    /// </summary>
    public void SetupPlayersMap(GameObject Player)
    {

        GameObject _player = Player;

        //spawn player pointers
        if (_player.name == "Player1" && !Player1)
        {
            if(DungeonStats.DunStats.PlayerId != 1)
            {
                Player1 = true;
            }
            
        }
        if (_player.name == "Player2" && !Player2)
        {
            if (DungeonStats.DunStats.PlayerId != 2)
            {
                Player2 = true;
            }
            
        }
        if (_player.name == "Player3" && !Player3)
        {
            if (DungeonStats.DunStats.PlayerId != 3)
            {
                Player3 = true;
            }
            
        }
        if (_player.name == "Player4" && !Player4)
        {
            if (DungeonStats.DunStats.PlayerId != 4)
            {
                Player4 = true;
            }
            
        }

        GameObject PointAdd = Instantiate(PlayersIcon, _player.transform.position, Quaternion.identity) as GameObject;
        PointAdd.transform.SetParent(_player.transform,true);
        PointAdd.layer = 31;
        // The icon takes the tint of the player's BaseArrow, so each player's dot matches their
        // arrow.
        PointAdd.GetComponent<Renderer>().material.color
            = _player.GetComponent<PlayerScript>().BaseArrow.GetComponent<Renderer>().material.GetColor("_TintColor");
    }

    // Update is called once per frame
    void Update () {
        // In a room whose GameType property is "2", no icons are managed and the map cannot be
        // toggled or zoomed.
        if(PhotonNetwork.room != null && PhotonNetwork.room.customProperties["GameType"].ToString() == "2")
        {
            return;
        }
        //set up mini map
        Players = GameObject.FindGameObjectsWithTag("Player");

        // Icons are managed only while the minimap view is open and the server manager reports
        // Started.
        if (MinimapoBJ.activeSelf && PhotonServerManager.MyServerManager.Started)
        {
            for (int i = 0; i < Players.Length; i++)
            {
                if(Players[i] == null)
                {
                    continue;
                }

                // Player names are the keys. Names and icons are added and removed together, so a
                // name's index in PlayersIn gives its icon in PlayersPointsInstiatiates. Two
                // players with the same name share one entry.
                if (!PlayersIn.Contains(Players[i].name))
                {
                    // Player-tagged objects without MainCharacterSetupEquipment get no icon and
                    // are checked again each frame.
                    if (Players[i].GetComponent<MainCharacterSetupEquipment>())
                    {
                        GameObject PointAdd = Instantiate(PlayersIcon, Players[i].transform.position, Quaternion.identity) as GameObject;
                        PointAdd.transform.SetParent(Players[i].transform, true);
                        PointAdd.layer = 31;
                        PointAdd.transform.localScale = new Vector3(ScalePlayerDot, ScalePlayerDot, ScalePlayerDot);
                        PointAdd.GetComponent<Renderer>().material.color 
                            = Players[i].GetComponent<PlayerScript>().BaseArrow.GetComponent<Renderer>().material.GetColor("_TintColor");

                        // The local player's icon is hidden and its minimap item switched off;
                        // other players' icons follow them and stay shown at the edge when off
                        // screen.
                        if (Players[i].GetPhotonView().isMine)
                        {
                            PointAdd.GetComponent<bl_MiniMapItem>().HideItem();
                            PointAdd.GetComponent<bl_MiniMapItem>().enabled = false;
                        }
                        else
                        {
                            //take dot color from the player's arrow color
                            PointAdd.GetComponent<bl_MiniMapItem>().IconColor =
                            Players[i].GetComponent<PlayerScript>().BaseArrow.GetComponent<Renderer>().material.GetColor("_TintColor");
                            PointAdd.GetComponent<bl_MiniMapItem>().Target = Players[i].transform;
                            PointAdd.GetComponent<bl_MiniMapItem>().OffScreen = true;
                        }

                        PlayersPointsInstiatiates.Add(PointAdd);
                            PlayersIn.Add(Players[i].name);
                    }
                    else
                    {

                    }

                    
                }
                else
                {
                    //get out of there if this gets destroyed 
                    if (PlayersPointsInstiatiates[PlayersIn.IndexOf(Players[i].name)] == null)
                    {
                        PlayersPointsInstiatiates.RemoveAt(PlayersIn.IndexOf(Players[i].name));
                        PlayersIn.Remove(Players[i].name);
                        // Returning ends this whole Update, so the toggle and zoom are skipped for
                        // one frame. On the next frame the name is missing from PlayersIn, and a
                        // fresh icon is created.
                        return;
                    }

                    // Icons on the local player are left hidden. All others have colour and target
                    // refreshed every frame, so a changed arrow tint shows at once.
                    if (PlayersPointsInstiatiates[PlayersIn.IndexOf(Players[i].name)].transform.parent.gameObject.GetPhotonView().isMine)
                    {
                        continue;
                    }
                    //take dot color from the player's arrow color
                    PlayersPointsInstiatiates[PlayersIn.IndexOf(Players[i].name)].GetComponent<bl_MiniMapItem>().IconColor =
                        Players[i].GetComponent<PlayerScript>().BaseArrow.GetComponent<Renderer>().material.GetColor("_TintColor");
                    PlayersPointsInstiatiates[PlayersIn.IndexOf(Players[i].name)].GetComponent<bl_MiniMapItem>().Target = Players[i].transform;


                }
                
            }
        }

        //open closee Map
        if (GameObject.Find("InputField") && GameObject.Find("InputField").GetComponent<UnityEngine.UI.InputField>().isFocused == true)
        {
            // While the InputField is focused, typing M neither toggles the map nor applies the
            // zoom.
            return;
        }

        // && binds tighter than ||. M counts only when UseController is 0, which is also the
        // PlayerPrefs default when unset. Controller X counts only when it is 1. Any other value
        // disables the toggle.
        if (PlayerPrefs.GetInt("UseController") == 0 && Input.GetKeyDown(KeyCode.M) ||
             PlayerPrefs.GetInt("UseController") == 1 && 
                ControllerInputsV2.ControllerInputs.IsInput("X", "Down"))
        {
           // Each switch flips the two panels and the two cameras together.
           if(MinimapoBJ.activeInHierarchy)
            {
                MinimapoBJ.SetActive(false);
                WorldMap.SetActive(true);
                MiniMapCam.enabled = false;
                GlobalMapCamera.enabled = true;
            }
           else
            {
                MinimapoBJ.SetActive(true);
                WorldMap.SetActive(false);
                MiniMapCam.enabled = true;
                GlobalMapCamera.enabled = false;
            }
        }

        // Applied every frame, so moving the slider between MinZoomValue and MaxZoomValue (180 to
        // 650 by default) zooms this object's camera directly.
        GetComponent<Camera>().orthographicSize = ZoomsLIDER.value;
        
    }

}
