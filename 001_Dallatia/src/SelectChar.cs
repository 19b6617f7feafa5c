/*
 * Runs a networked character-selection lobby. The master client keeps the slot tables: four co-op
 * slots, or two teams of four when the room's GameType property is "2". Other clients mirror those
 * tables. A client joins through EnableIt or EnableCertainTeamSlot, which send an EnableSlot RPC
 * to the master; the master picks or overwrites a slot, gives the nickname a suffix if it is
 * already taken, and passes the result on. OnPhotonSerializeView streams the tables to readers,
 * which show or hide the per-slot previews and update the "pN_name"/"pN_lvl" labels. When
 * EnableSlot runs on the client whose account name matches, that client records its slot and
 * spawns its networked character; leaving goes through DisableSlot, DisableSlotNet and
 * OnPhotonPlayerDisconnected.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SelectChar : Photon.MonoBehaviour
{
    /// <summary>
    /// Hidden in Awake and turned on by EnableIt or EnableSlot.
    /// </summary>
    public GameObject SelectionCamera;
    public GameObject[] FireEnableItReady;
    /// <summary>
    /// One preview object per slot index, shared by both PvP teams; its length caps the slot
    /// indices accepted by IsSlotInRange and by the co-op stream reader.
    /// </summary>
    public GameObject[] Players;
    /// <summary>
    /// The local character is spawned at the position of the entry whose index equals its slot.
    /// </summary>
    public GameObject[] PlayersEffects;
    public GameObject EnabledEntry;
    public List<GameObject> CaveEntries = new List<GameObject>();
    public List<GameObject> DungeonEntries = new List<GameObject>();
    public GameObject ProfilePanel;

    private CharacterData PlayerData;
    private int LocalId;

    public Toggle[] TogglesPvpTeam1;
    public Toggle[] TogglesPvpTeam2;

    private int LocalTeam;

    public Color[] ParticleColors;
    /// <summary>
    /// Co-op slot table: the index is the slot and true means taken; the three parallel arrays hold
    /// account name, nickname and level text for the same index.
    /// </summary>
    public bool[] _Slots = new bool[4];
    private string[] _SlotsName = new string[4];
    private string[] _SlotsNickName = new string[4];
    private string[] _SlotsLvl = new string[4];

    /// <summary>
    /// PvP tables: the first index is team minus one (0 or 1) and the second index is the slot (0
    /// to 3).
    /// </summary>
    private bool[,] _PvpSlots = new bool[2, 4];
    private string[,] _PvpSlotsName = new string[2, 4];
    private string[,] _PvpSlotsNickName = new string[2, 4];
    private string[,] _PvpSlotsLvl = new string[2, 4];

    public bool UsingGamepad;

    /// <summary>
    /// Asks the master for the exact slot SlotId with ChangeIt true, so the master writes that slot
    /// in place instead of searching for a free one. The team is saved to PlayerPrefs only when the
    /// nickname is the local player's.
    /// </summary>
    public void EnableCertainTeamSlot(string Name, string NickName, string Level, int Team, int SlotId)
    {
        if (NickName == CharacterData.Data.chara.Player_NickName)
        {
            PlayerPrefs.SetInt("PlayerTeam", Team);
        }

        LocalTeam = Team;
        // The level gets its "LVL " prefix here, and EnableSlot stores the string as it receives
        // it.
        photonView.RPC("EnableSlot", PhotonTargets.MasterClient, Name, NickName, "LVL " + Level, Team,SlotId,true);

    }


    /// <summary>
    /// With the default Slot of -1 the master picks the lowest free slot. The profile panel and
    /// camera are switched on before any reply arrives.
    /// </summary>
    public void EnableIt(int Team, int Slot = -1)
    {
        ProfilePanel.SetActive(true);
        PlayerData = CharacterData.Data;


        enabled = true;
        SelectionCamera.SetActive(true);

        PlayerPrefs.SetInt("PlayerTeam", Team);
        LocalTeam = Team;
        // ChangeIt is false, so an explicit Slot makes the master skip both assignment branches of
        // EnableSlot and run only its local-player check.
        photonView.RPC("EnableSlot", PhotonTargets.MasterClient, PlayerData.chara.Player_Name, PlayerData.chara.Player_NickName, "LVL " + PlayerData.chara.Player_Level, Team, Slot,false);

    }

    /// <summary>
    /// Finds the departed player by comparing its PhotonPlayer name with the stored nicknames, and
    /// clears that slot locally through DisableSlotNet (team i + 1 for PvP, 0 for co-op). The
    /// master then tells every client to destroy the object that has that name.
    /// </summary>
    void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        if (PhotonNetwork.room.customProperties["GameType"].ToString() == "2")
        {
            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    if (_PvpSlotsNickName[i, j] == otherPlayer.name)
                    {


                        DisableSlotNet(i + 1, j);

                        if (PhotonNetwork.isMasterClient)
                        {
                            if (GameObject.Find(otherPlayer.name))
                            {
                                photonView.RPC("DestroyPlayerObj", PhotonTargets.All, otherPlayer.name);
                            }
                        }
                        break;
                    }
                }
            }
        }

        else
        {
            for (int i = 0; i < 4; i++)
            {
                // When the departed player is flagged as master, each client clears the slot and
                // destroys the object itself instead of waiting for an RPC. This path has no
                // break, so every co-op slot holding that nickname is cleared.
                if (otherPlayer.isMasterClient)
                {
                    if (_SlotsNickName[i] == otherPlayer.name)
                    {
                        DisableSlotNet(0, i);

                        if (GameObject.Find(otherPlayer.name))
                        {

                            DestroyPlayerObj(otherPlayer.name);
                        }
                    }
                }
                else
                {
                    if (_SlotsNickName[i] == otherPlayer.name)
                    {
                        DisableSlotNet(0, i);
                        if (PhotonNetwork.isMasterClient)
                        {
                            if (GameObject.Find(otherPlayer.name))
                            {
                                photonView.RPC("DestroyPlayerObj", PhotonTargets.All, otherPlayer.name);
                            }
                        }
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Destroys the scene object found under the given name; callers pass a slot nickname.
    /// </summary>
    [PunRPC]
    void DestroyPlayerObj(string objName)
    {
        Destroy(GameObject.Find(objName));
    }
    /// <summary>
    /// Reads must mirror writes exactly. In PvP mode the writer sends four values per team and slot
    /// (flag, name, nickname, level), 32 in all, then Team 1 and Team 2 toggle states; the reader
    /// assumes the same toggle array lengths. In co-op mode it sends three lengths and then each
    /// array in turn, so with four slots that is 3 + 4 × 4 = 19 values.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            if (PhotonNetwork.room.customProperties["GameType"].ToString() == "2")
            {
                for (int i = 0; i < 2; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        stream.SendNext(_PvpSlots[i, j]);
                        stream.SendNext(_PvpSlotsName[i, j]);
                        stream.SendNext(_PvpSlotsNickName[i, j]);
                        stream.SendNext(_PvpSlotsLvl[i, j]);
                    }
                }

                for (int i = 0; i < TogglesPvpTeam1.Length; i++)
                {
                    stream.SendNext(TogglesPvpTeam1[i].isOn);
                }
                for (int i = 0; i < TogglesPvpTeam2.Length; i++)
                {
                    stream.SendNext(TogglesPvpTeam2[i].isOn);
                }


            }
            else

            {

                stream.SendNext(_Slots.Length);
                stream.SendNext(_SlotsName.Length);
                stream.SendNext(_SlotsLvl.Length);

                for (int i = 0; i < _Slots.Length; i++)
                {
                    stream.SendNext(_Slots[i]);
                }
                for (int i = 0; i < _SlotsName.Length; i++)
                {
                    stream.SendNext(_SlotsName[i]);
                }
                for (int i = 0; i < _SlotsNickName.Length; i++)
                {
                    stream.SendNext(_SlotsNickName[i]);
                }
                for (int i = 0; i < _SlotsLvl.Length; i++)
                {
                    stream.SendNext(_SlotsLvl[i]);
                }
            }
        }
        else
        {
            if (PhotonNetwork.room.customProperties["GameType"].ToString() == "2")
            {
                for (int i = 0; i < 2; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        _PvpSlots[i, j] = (bool)stream.ReceiveNext();
                        // Only slots of this client's own team drive the previews and labels,
                        // because Players is indexed by slot alone.
                        if (LocalTeam == (i + 1))
                        {
                            Players[j].SetActive(_PvpSlots[i, j]);
                        }
                        _PvpSlotsName[i, j] = (string)stream.ReceiveNext();
                        _PvpSlotsNickName[i, j] = (string)stream.ReceiveNext();
                        if (LocalTeam == (i + 1))
                        {
                            if (GameObject.Find("p" + (j + 1) + "_name"))
                            {
                                GameObject.Find("p" + (j + 1) + "_name").SendMessage("ChangeName", _PvpSlotsNickName[i, j]);
                            }
                        }
                        _PvpSlotsLvl[i, j] = (string)stream.ReceiveNext();
                        if (LocalTeam == (i + 1))
                        {
                            if (GameObject.Find("p" + (j + 1) + "_lvl"))
                            {
                                GameObject.Find("p" + (j + 1) + "_lvl").SendMessage("ChangeName", _PvpSlotsLvl[i, j]);
                            }
                        }
                    }
                }
                for (int i = 0; i < TogglesPvpTeam1.Length; i++)
                {
                    TogglesPvpTeam1[i].isOn = (bool)stream.ReceiveNext();
                }

                for (int i = 0; i < TogglesPvpTeam2.Length; i++)
                {
                    TogglesPvpTeam2[i].isOn = (bool)stream.ReceiveNext();
                }
            }
            else
            {
                int _SlotsLenght = (int)stream.ReceiveNext();
                int _SlotsNameLenght = (int)stream.ReceiveNext();
                int _SlotsLvlLenght = (int)stream.ReceiveNext();

                // Discards the update when any received length is negative or larger than
                // Players.Length, which keeps the Players[i] access below in range.
                if (_SlotsLenght < 0 || _SlotsLenght > Players.Length ||
                    _SlotsNameLenght < 0 || _SlotsNameLenght > Players.Length ||
                    _SlotsLvlLenght < 0 || _SlotsLvlLenght > Players.Length)
                {
                    return;
                }

                // Local arrays are resized to the sender's lengths. The nickname array follows the
                // name length because the writer sends no separate count for it.
                if (_Slots.Length != _SlotsLenght)
                {
                    _Slots = new bool[_SlotsLenght];
                }
                if (_SlotsName.Length != _SlotsNameLenght)
                {
                    _SlotsName = new string[_SlotsNameLenght];
                }
                if (_SlotsNickName.Length != _SlotsNameLenght)
                {
                    _SlotsNickName = new string[_SlotsNameLenght];
                }
                if (_SlotsLvl.Length != _SlotsLvlLenght)
                {
                    _SlotsLvl = new string[_SlotsLvlLenght];
                }

                for (int i = 0; i < _SlotsLenght; i++)
                {
                    _Slots[i] = (bool)stream.ReceiveNext();
                    Players[i].SetActive(_Slots[i]);
                }
                for (int i = 0; i < _SlotsNameLenght; i++)
                {
                    _SlotsName[i] = (string)stream.ReceiveNext();
                }
                for (int i = 0; i < _SlotsNameLenght; i++)
                {
                    _SlotsNickName[i] = (string)stream.ReceiveNext();
                    if (GameObject.Find("p" + (i + 1) + "_name"))
                    {
                        GameObject.Find("p" + (i + 1) + "_name").SendMessage("ChangeName", _SlotsNickName[i]);
                    }
                }
                for (int i = 0; i < _SlotsLvlLenght; i++)
                {
                    _SlotsLvl[i] = (string)stream.ReceiveNext();
                    if (GameObject.Find("p" + (i + 1) + "_lvl"))
                    {
                        GameObject.Find("p" + (i + 1) + "_lvl").SendMessage("ChangeName", _SlotsLvl[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// DungeonStats.PlayerId is one-based: slot 2 becomes PlayerId 3. DisableSlot converts it back.
    /// </summary>
    void ChangeLocalId(int newId)
    {
        LocalId = newId;
        DungeonStats.DunStats.PlayerId = LocalId + 1;
    }

    void Awake ()
    {
        SelectionCamera.SetActive (false);
    }

    /// <summary>
    /// Team 0 checks the slot against Players and all four co-op arrays. Teams 1 and 2 check the
    /// PvP bounds; any other team returns false, for example team 3.
    /// </summary>
    private bool IsSlotInRange(int team, int slot)
    {
        if (slot < 0 || slot >= Players.Length)
        {
            return false;
        }
        if (team == 0)
        {
            return slot < _Slots.Length && slot < _SlotsName.Length && slot < _SlotsNickName.Length && slot < _SlotsLvl.Length;
        }
        return team >= 1 && team <= _PvpSlots.GetLength(0) && slot < _PvpSlots.GetLength(1);
    }
    /// <summary>
    /// Behaves in three ways. With OtherId -1 it assigns the lowest free slot; with ChangeIt true
    /// it writes the given slot; otherwise it stores nothing and only runs the local-player check
    /// at the end. Team 0 means co-op, and 1 or 2 means a PvP team.
    /// </summary>
    [PunRPC]
    void EnableSlot(string name, string nickname, string Level, int Team = 0, int OtherId = -1,bool ChangeIt = false)
    {
        Debug.Log("Enable Slot");

        // Team must be 0 to 2. An explicit OtherId must pass IsSlotInRange, while -1 skips that
        // check.
        if (Team < 0 || Team > _PvpSlots.GetLength(0) || (OtherId != -1 && !IsSlotInRange(Team, OtherId)))
        {
            return;
        }
    
    
        PlayerData = CharacterData.Data;

        enabled = true;

        SelectionCamera.SetActive(true);

        if (OtherId == -1)
        {
            if (Team == 0)
            {
                // Starting from -1, the first index tested is 0, and the loop stops at the first
                // slot that is not taken.
                do
                {
                    OtherId++;
                } while (_Slots[OtherId]);
                bool stop = false;
                int counter = 0;
                string _nickname = nickname;
                // Each pass looks for the current candidate among the stored nicknames. On a match
                // the counter goes up, the candidate becomes the base nickname plus "(counter)",
                // and the search starts again. For example, if "Ann" and "Ann(1)" are taken, the
                // result is "Ann(2)".
                do
                {
                    stop = false;
                    for (int j = 0; j < _SlotsNickName.Length; j++)
                    {
                        if (_SlotsNickName[j] == _nickname)
                        {
                            counter++;
                            _nickname = nickname + "(" + counter.ToString() + ")";
                            stop = true;
                            break;

                        }
                    }

                } while (stop);

                nickname = _nickname;




                _SlotsName[OtherId] = name;
                _SlotsNickName[OtherId] = nickname;
                _SlotsLvl[OtherId] = Level;
                _Slots[OtherId] = true;
            }
            else
            {
                do
                {
                    OtherId++;
                } while (_PvpSlots[Team - 1, OtherId]);

                bool stop = false;
                int counter = 0;
                string _nickname = nickname;
                do
                {
                    stop = false;
                    // Both teams are scanned, so a nickname is unique across the whole PvP room,
                    // not only within a team.
                    for (int j = 0; j < 2; j++)
                    {
                        for (int s = 0; s < 4; s++)
                        {
                            if (_PvpSlotsNickName[j, s] == _nickname)
                            {
                                counter++;
                                _nickname = nickname + "(" + counter.ToString() + ")";
                                stop = true;
                                break;
                            }
                        }
                        if (stop)
                        {
                            break;
                        }

                    }
                } while (stop);

                nickname = _nickname;



                _PvpSlotsName[Team - 1, OtherId] = name;
                _PvpSlotsNickName[Team - 1, OtherId] = nickname;
                _PvpSlotsLvl[Team - 1, OtherId] = Level;
                _PvpSlots[Team - 1, OtherId] = true;
            }


         




            // The preview is picked by slot alone, whatever the team.
            Players[OtherId].SetActive(true);

            Players[OtherId].SendMessage("Begin", SendMessageOptions.DontRequireReceiver);
            // The name and level labels are changed only when the joining team is this client's
            // team.
            if (Team == LocalTeam)
            {
                if (GameObject.Find("p" + (OtherId + 1) + "_name"))
                {
                    GameObject.Find("p" + (OtherId + 1) + "_name").SendMessage("ChangeName", nickname);
                }
                if (GameObject.Find("p" + (OtherId + 1) + "_lvl"))
                {
                    GameObject.Find("p" + (OtherId + 1) + "_lvl").SendMessage("ChangeName", Level);
                }
            }

            // The master forwards the chosen slot and final nickname to the others with ChangeIt
            // false. Those copies run only the local-player check, which lets the joining client
            // learn its slot; the tables themselves reach the others through
            // OnPhotonSerializeView.
            if (PhotonNetwork.isMasterClient)
            {

                {
                    photonView.RPC("EnableSlot", PhotonTargets.Others, name, nickname, Level, Team, OtherId,false);
                }
            }
        }
        else if (ChangeIt)
        {
            // Uses the same nickname de-duplication as the free-slot path, but writes the slot the
            // caller named.
            if (Team == 0)
            {
                _SlotsName[OtherId] = name;


                    bool stop = false;
                    int counter = 0;
                    string _nickname = nickname;
                    do
                    {
                        stop = false;
                        for (int j = 0; j < _SlotsNickName.Length; j++)
                        {
                            if (_SlotsNickName[j] == _nickname)
                            {
                                counter++;
                                _nickname = nickname + "(" + counter.ToString() + ")";
                                stop = true;
                                break;

                            }
                        }

                    } while (stop);

                    nickname = _nickname;




                    _SlotsName[OtherId] = name;
                    _SlotsNickName[OtherId] = nickname;
                    _SlotsLvl[OtherId] = Level;
                    _Slots[OtherId] = true;

                    _SlotsNickName[OtherId] = nickname;
                    _SlotsLvl[OtherId] = Level;
                    _Slots[OtherId] = true;
            }
            else
            {
                bool stop = false;
                int counter = 0;
                string _nickname = nickname;
                do
                {
                    stop = false;
                    for (int j = 0; j < 2; j++)
                    {
                        for (int s = 0; s < 4; s++)
                        {
                            if (_PvpSlotsNickName[j, s] == _nickname)
                            {
                                counter++;
                                _nickname = nickname + "(" + counter.ToString() + ")";
                                stop = true;
                                break;
                            }
                        }
                        if (stop)
                        {
                            break;
                        }

                    }
                } while (stop);

                nickname = _nickname;
                _PvpSlotsName[Team - 1, OtherId] = name;
                _PvpSlotsNickName[Team - 1, OtherId] = nickname;
                _PvpSlotsLvl[Team - 1, OtherId] = Level;
                _PvpSlots[Team - 1, OtherId] = true;
            }
            // The preview and labels are updated as in the free-slot path, and the master forwards
            // the result in the same way.
            Players[OtherId].SetActive(true);

            Players[OtherId].SendMessage("Begin", SendMessageOptions.DontRequireReceiver);
            if (Team == LocalTeam)
            {
                GameObject.Find("p" + (OtherId + 1) + "_name").SendMessage("ChangeName", nickname);
                GameObject.Find("p" + (OtherId + 1) + "_lvl").SendMessage("ChangeName", Level);
            }

            if (PhotonNetwork.isMasterClient)
            {

                {
                    photonView.RPC("EnableSlot", PhotonTargets.Others, name, nickname, Level, Team, OtherId,false);
                }
            }
        }

        // The local player is recognised by its account name, which stays the same when its
        // nickname is given a suffix.
        if (PlayerData.chara.Player_Name == name)
        {
            // Stops the loading screen and records the assigned slot as the one-based
            // DungeonStats.PlayerId.
            Loading.LoadingScreen.StopLoading();
            ChangeLocalId(OtherId);

            if (PhotonNetwork.room.customProperties["GameType"].ToString() == "2")
            {

                // In PvP the character's object name is the saved team number followed by the
                // nickname, so team 2 with "Ann" becomes "2Ann". Nothing is spawned when an object
                // with that name already exists.
                if (!GameObject.Find(PlayerPrefs.GetInt("PlayerTeam") + nickname))
                {
                    // The character is created over the network at the PlayersEffects position for
                    // the assigned slot.
                    GameObject player = PhotonNetwork.Instantiate("MainCharacter", PlayersEffects[OtherId].transform.position, Quaternion.identity, 0);
                    DungeonStats.DunStats.gameObject.GetComponent<ChangeProfiles>().LocalPlayer = player;
                    // Selects the toggle named "Profile" plus SelectedProfile + 1; for example,
                    // SelectedProfile 0 selects "Profile1".
                    DungeonStats.DunStats.gameObject.GetComponent<ChangeProfiles>().ProfileUiHolder.transform.FindChild("GENERIC").FindChild("MenuProfiles").FindChild("Profile" + (CharacterData.Data.chara.SelectedProfile + 1).ToString()).GetComponent<Toggle>().isOn = true;
                    DungeonStats.DunStats.gameObject.GetComponent<ChangeProfiles>().ProfileUiHolder.transform.GetChild(0).gameObject.SetActive(true);

                    player.SendMessage("RenameItLobby", PlayerPrefs.GetInt("PlayerTeam") + nickname);
                    player.SendMessage("IsInLobby");
                    player.SendMessage("StartCheckEquipment");
                    player.SendMessage("StopMoving", SendMessageOptions.DontRequireReceiver);
                    // The nickname, with any suffix, is written back to the character data, so the
                    // local-player comparison in EnableCertainTeamSlot matches later.
                    CharacterData.Data.chara.Player_NickName = nickname;
                }

                // Calls SendCheck after half a second.
                Invoke("SendCheck", 0.5f);


            }
            else
            {
                if (!GameObject.Find(nickname))
                {
                    GameObject player = PhotonNetwork.Instantiate("MainCharacter", PlayersEffects[OtherId].transform.position, Quaternion.identity, 0);
                    DungeonStats.DunStats.gameObject.GetComponent<ChangeProfiles>().LocalPlayer = player;
                    // The profile selection UI is shown only in rooms that allow more than one
                    // player.
                    if (PhotonNetwork.room.maxPlayers > 1)
                    {
                        DungeonStats.DunStats.gameObject.GetComponent<ChangeProfiles>().ProfileUiHolder.transform.FindChild("GENERIC").FindChild("MenuProfiles").FindChild("Profile" + (CharacterData.Data.chara.SelectedProfile + 1).ToString()).GetComponent<Toggle>().isOn = true;
                        DungeonStats.DunStats.gameObject.GetComponent<ChangeProfiles>().ProfileUiHolder.transform.GetChild(0).gameObject.SetActive(true);
                    }
                    player.SendMessage("RenameItLobby", nickname);
                    player.SendMessage("IsInLobby");
                    player.SendMessage("StartCheckEquipment");
                    player.SendMessage("StopMoving", SendMessageOptions.DontRequireReceiver);
                    CharacterData.Data.chara.Player_NickName = nickname;
                }
            }

        }
        else if(PhotonNetwork.room!=null&& PhotonNetwork.room.customProperties["GameType"].ToString() == "2")
        {
            ChatController.Chat.AddPhotonMessageToAll("<color=lime> "+nickname + "</color> joined the "+ PointSystem.Points.TeamsNames[Team-1]);

        }
    }
    /// <summary>
    /// Sends "Check" to every child of the object named "Players", if that object exists; children
    /// without a receiver are skipped without an error.
    /// </summary>
    void SendCheck()
    {
        if (GameObject.Find("Players"))
        {
            for(int i =0; i< GameObject.Find("Players").transform.childCount; i++)
            {
                GameObject.Find("Players").transform.GetChild(i).SendMessage("Check", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    /// <summary>
    /// PlayerId here is the one-based id from ChangeLocalId, while DisableSlotNet expects a
    /// zero-based slot index, so it is converted before sending.
    /// </summary>
    void DisableSlot()
    {
      
        photonView.RPC("DisableSlotNet", PhotonTargets.MasterClient,LocalTeam,DungeonStats.DunStats.PlayerId - 1);
    }
    /// <summary>
    /// Team 0 clears a co-op slot and any other team clears that PvP team's slot; out-of-range
    /// pairs are ignored. The slot flag is set false and its name, nickname and level are set to
    /// empty strings.
    /// </summary>
    [PunRPC]
    void DisableSlotNet(int TeamId,int PlayerId)
    {
        if (!IsSlotInRange(TeamId, PlayerId))
        {
            return;
        }
        if (TeamId == 0)
        {
            _Slots[PlayerId] = false;
            _SlotsNickName[PlayerId] = string.Empty;
            _SlotsName[PlayerId] = string.Empty;
            _SlotsLvl[PlayerId] = string.Empty;
            Players[PlayerId].SetActive(false);
            if (GameObject.Find(_SlotsNickName[PlayerId]))
            {
                Destroy(GameObject.Find(_SlotsNickName[PlayerId]));
            }
        }
        else
        {
            _PvpSlots[TeamId - 1, PlayerId] = false;
            _PvpSlotsName[TeamId - 1, PlayerId] = string.Empty;
            _PvpSlotsLvl[TeamId - 1, PlayerId] = string.Empty;
            _PvpSlotsNickName[TeamId - 1, PlayerId] = string.Empty;
            // The team's toggle is switched off only when its array has an entry for that slot.
            if (TeamId == 1)
            {
                if (PlayerId < TogglesPvpTeam1.Length)
                {
                    TogglesPvpTeam1[PlayerId].isOn = false;
                }
            }
            else
            {
                if (PlayerId < TogglesPvpTeam2.Length)
                {
                    TogglesPvpTeam2[PlayerId].isOn = false;
                }
            }
            // The preview is hidden only for this client's team, because previews are shared
            // across teams by slot index.
            if (LocalTeam == TeamId)
            {
                Players[PlayerId].SetActive(false);
            }
            if (GameObject.Find(_PvpSlotsNickName[TeamId -1, PlayerId]))
            {
                Destroy(GameObject.Find(_PvpSlotsNickName[TeamId - 1, PlayerId]));
            }
        }
    }

    /// <summary>
    /// Forwards the ready state to the object named "_Server" as an IsReady or NotReady message.
    /// </summary>
    void ReadyOrNot(bool value)
    {
        if (value)
        {
            GameObject.Find("_Server").SendMessage("IsReady");
        }
        else
        {
            GameObject.Find("_Server").SendMessage("NotReady");
        }
    }



    /// <summary>
    /// Hides the selection camera and profile panel, then deactivates this whole object.
    /// </summary>
    void DisableIt()
    {



        SelectionCamera.SetActive(false);

        ProfilePanel.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Limits the selection camera to the right half of the screen (x 0.5, width 0.5); NormalCamera
    /// restores the full viewport.
    /// </summary>
    void SplitCamera()
    {
        SelectionCamera.GetComponent<Camera>().rect = new Rect(0.5f, 0, 0.5f, 1f);
    }

    void NormalCamera()
    {
        SelectionCamera.GetComponent<Camera>().rect = new Rect(0f, 0, 1f, 1f);
    }

    /// <summary>
    /// Waits 0.01 s when marineId is 0 or 1 and finishes at once for any other value; nothing runs
    /// after the wait.
    /// </summary>
    IEnumerator EnableAction(int marineId)
    {
        if (marineId == 0)
        {
            yield return new WaitForSeconds(0.01f);

        }
        if (marineId == 1)
        {
            yield return new WaitForSeconds(0.01f);
        }




    }
    public GameObject[] PlayerToInstatiate;


    /// <summary>
    /// Always returns the first entry of PlayerToInstatiate.
    /// </summary>
    public GameObject RetSelPlayer()
    {
        return PlayerToInstatiate[0];
    }
}
