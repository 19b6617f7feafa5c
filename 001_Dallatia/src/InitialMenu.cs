/*
 * Draws the game's immediate-mode menus, switching what it shows on the Photon connection and room
 * state. OnGUI draws nothing while disconnected, during a level load, while Loading is set, or
 * while the PlayerPrefs keys "JoinRoom" or "GameType" hold text. It scales a 1920x1080 layout to
 * the screen. Outside a room it shows the main menu, the mode selection pair, or the custom-room
 * pair; inside a room it shows a lobby window driven by the room's "C0" property. The window
 * callbacks share state through fields such as selectedmode, Custom, Loading and _TeamId.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InitialMenu : Photon.MonoBehaviour
{
    public GUISkin SKINMENU;
    public string[] MainMenuItems;
    public Rect WindowMainRect;
    public float XwindowSub;
    public float YwindowSub;
    public GameObject Inventoryobj;
    bool audioplayed = false;
    public string[] ModeMenuItems; public Rect WindowModeRect;
    /// <summary>
    /// SelectionModeRight indexes this with selectedmode, so it needs an entry for every index
    /// ModeMenuItems can produce.
    /// </summary>
    public Texture[] ModeTextureSelection;
    public int selectedmode = 0;
    public bool enablethismenu = false;
    public bool enableModemenu = false;
    public bool enableRoommenu = false;
    public GUIStyle UpperNameStyle;
    public Rect UpperNameRect;
    public Rect UpperLevelRect;
    public GUIStyle WindowStyleRight;

    private string GameName = string.Empty;
    private string RealName = string.Empty;
    private Vector2 ScrollInfo = Vector2.zero;
    /// <summary>
    /// Parallel to CustomRoomListRealName: CustomWIn appends to both together, so index i in one
    /// matches index i in the other.
    /// </summary>
    private List<string> CustomRoomListName = new List<string>();
    private List<string> CustomRoomListRealName = new List<string>();
    /// <summary>
    /// -1 means no room is picked; SelectionGrid keeps -1 until a button is clicked.
    /// </summary>
    private int SelectedCustomRoom = -1;

    void Awake()
    {
     
        // An int field starts at 0, and index 0 in MainMenu starts a level load, so -1 keeps the
        // first frame from firing that branch.
        selectedMenu = -1;
    }


    void Update()
    {
		WindowMainRect = new Rect(WindowMainRect.x,WindowMainRect.y,WindowMainRect.width,WindowMainRect.height);
    }
    private string hover = "";
    private int selectedMenu;
    void OnGUI()
    {
        // All windows share this guard; setting Loading (for example by START in solo mode) hides
        // the whole menu.
        if(!PhotonNetwork.connected || Application.isLoadingLevel || Loading || PlayerPrefs.GetString("JoinRoom")!=string.Empty || PlayerPrefs.GetString("GameType")!=string.Empty)
            return;
		
        GUI.skin = SKINMENU;
        // A 1280x720 screen gives rx = ry ≈ 0.667, so a rect placed at x = 960 in layout space
        // draws at x = 640.
        float rx = Screen.width / 1920.0f;
        float ry = Screen.height / 1080.0f; 
        GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (rx, ry, 1)); 

        if (PhotonNetwork.room != null)
        {
            // On the first frame inside a room, _TeamId is cleared so the team picker in RoomMode
            // shows again.
            if (!enableRoommenu)
            {
                enableRoommenu = true;
                _TeamId= 0;
            }
        }else
        {
            if (enableRoommenu)
            {
                enableRoommenu = false;
            }
        }
        if(!enableRoommenu)
        {
            if (enablethismenu)
            {
                // While Custom is set, the custom-room windows draw in place of the main menu.
                if(!Custom)
                    WindowMainRect = GUI.Window(10, WindowMainRect, MainMenu, "");
            }
            
            if(enableModemenu )
            {

                if(!Custom)
                {
                    // Both window pairs use ids 11 and 12, but only one pair draws in a frame
                    // because Custom picks between them.
                    WindowMainRect = GUI.Window(11, WindowMainRect, SelectionMode, "");
                    WindowModeRect = GUI.Window(12,WindowModeRect,SelectionModeRight,"",WindowStyleRight);
                }
                else
                {
                    WindowMainRect = GUI.Window(11, WindowMainRect, CustomWIn, "");
                    WindowModeRect = GUI.Window(12,WindowModeRect,CustomRoomListWin,"",WindowStyleRight);
                }


            }
        }else
        {
            // A single-player room gets no room window.
            if(PhotonNetwork.room.maxPlayers>1)
            {
                WindowMainRect = GUI.Window(11, WindowMainRect, RoomMode, "");
            }
        }



    }

    private void EnableInventoryCameraRotate()
    {
      
    }

    public bool invIsOn = false;

    private void EnableSettingsCameraRotate()
    {
       
    }
    public bool OptionsIsOn = false;

    private void MainMenu(int windowID)
    {
      

        GUILayout.Label("MAIN MENU");
        // SelectionGrid returns the clicked index. Each branch resets it to -1 so an action runs
        // once per click and not on every later GUI event.
        selectedMenu = GUILayout.SelectionGrid(selectedMenu, MainMenuItems, 1);
        if (this.selectedMenu == 0)
        {
            Application.LoadLevelAsync("03_NetworkCreateDungeon");

            this.selectedMenu = -1;
        }
        else if (this.selectedMenu == 1)
        {

            // Index 1 hands off to the inventory object and hides this menu until enablethismenu
            // is set again.
            Inventoryobj.SendMessage("EnableInventory");
            this.enablethismenu = false;
            this.selectedMenu = -1;
        }
        else if (this.selectedMenu == 2)
        {

            this.selectedMenu = -1;
        }
        else if (this.selectedMenu == 3)
        {

            EnableSettingsCameraRotate();
            this.selectedMenu = -1;
        }
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("EXIT"))
        {
            Application.Quit();
        }
        GUILayout.Space(10);
        GUILayout.Label("V0.31");
        hover = GUI.tooltip;
    }
    private int selectionMode = 0;


    private void SelectionMode(int windowID)
    {
        GUILayout.Label("GAME MENU");
        // Unlike selectedMenu, this choice persists between frames. It drives the right-hand
        // window.
        selectionMode = GUILayout.SelectionGrid(selectionMode, ModeMenuItems, 1);
        GUILayout.FlexibleSpace();
        if(GUILayout.Button("BACK"))
        {
            // Loads the previous build index; from level 3 this loads level 2.
            Application.LoadLevelAsync(Application.loadedLevel - 1);
            GameObject.Find("_Loading").SendMessage("StartLoading");
            
        }
        GUILayout.Space(10);
        hover = GUI.tooltip;

        // OnGUI draws SelectionModeRight after this window, so it reads the choice made in this
        // same pass.
        this.selectedmode = selectionMode;
    }
    public int spaceminus;
    private void SelectionModeRight(int windowID)
    {
        GUILayout.Label("");
        GUILayout.Label(ModeTextureSelection[selectedmode]);
        GUILayout.Space(spaceminus);
        GUILayout.BeginHorizontal();

        // This reset runs only while this window draws. A CUSTOM click sets Custom again, and from
        // the next pass the custom-room windows replace this pair.
        Custom=false;

        // Only modes 1, 2 and 4 get buttons; other indexes show just their texture.
        if(selectedmode==1)
        {


            GUILayout.FlexibleSpace();
            if(GUILayout.Button("START"))
            {
                transform.parent.parent.SendMessage("StartSoloGame");
                Loading = true;
            }
                
            GUILayout.FlexibleSpace();
        }

        if(selectedmode==2)
        {
            if(GUILayout.Button("AUTO JOIN"))
            {
                transform.parent.parent.SendMessage("FindAndJoinGameCall");
                
            }

            if (GUILayout.Button("CUSTOM"))
            {
                Custom = true;

            }
         }
        if(selectedmode==4)
        {

            GUILayout.FlexibleSpace();
             if(GUILayout.Button("JOIN"))
             {
                transform.parent.parent.SendMessage("FindAndJoinPvpGameCall");
                // Team state is cleared before joining so RoomMode asks for a team again.
                _TeamId= 0;
                SelectedTeam = -1;
                PlayerPrefs.SetInt("PlayerTeam",0);       
             }
            GUILayout.FlexibleSpace();
        }

         GUILayout.EndHorizontal();
        GUILayout.Space(10);
        hover = GUI.tooltip;
    }

    public string[] TeamNames;

    void CustomRoomListWin(int windowID)
    {
        if(CustomRoomListName.Count==0)
        {
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
		    GUILayout.Label("NO CUSTOM ROOM WAS FOUND");
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
        }
        else
        {
            // StartLoading sets Loading for 0.1 s after a new room is added; the list is skipped
            // meanwhile.
            if(Loading)
                return;
            ScrollInfo = GUILayout.BeginScrollView(ScrollInfo, "","");
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.BeginVertical();
          	SelectedCustomRoom = GUILayout.SelectionGrid(SelectedCustomRoom, CustomRoomListName.ToArray(), 1);
            // RealName changes only on Layout events, so the Layout and Repaint passes see the
            // same value. The conditional JOIN button then has the same controls in both passes,
            // which IMGUI needs.
            if(SelectedCustomRoom >= 0 && Event.current.type == EventType.Layout)
                RealName = CustomRoomListRealName[SelectedCustomRoom];
            
            GUILayout.EndScrollView();
            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();
            GUILayout.EndHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            // The && short-circuits, so JOIN is only laid out once a room has been picked.
            if (RealName != string.Empty && GUILayout.Button("JOIN"))
            {
                PhotonNetwork.JoinRoom(RealName);
            }
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.Space(10);
        
        }
    }
    void Start()
    {
        
    }
    /// <summary>
    /// Restarted by CustomWIn each time a room is added, so repeated additions extend the pause.
    /// </summary>
    IEnumerator StartLoading()
    {
        Loading = true;
        yield return new WaitForSeconds(0.1f);
        Loading = false;
    }
    private bool Custom;
    private bool Loading;
    int _CustomGames=0;
    void CustomWIn(int windowID)
    {
        // Recounted from zero on every call, since OnGUI calls this window several times per
        // frame.
        _CustomGames=0;
        GUILayout.BeginVertical();
        if(PhotonNetwork.GetRoomList().Length != 0)
        {
            foreach (var game in PhotonNetwork.GetRoomList())
            {
                // Only rooms whose "C0" is 3, the value CREATE GAME sets, are listed. The Contains
                // check stops duplicates, because this loop runs on every GUI event.
                if (game.customProperties["C0"].ToString() == "3")
                {
                    if(!CustomRoomListRealName.Contains(game.name))
                    {
                        // Stopping first makes the 0.1 s pause restart from the latest addition
                        // instead of overlapping.
                        StopCoroutine("StartLoading");
					    StartCoroutine("StartLoading");

                        CustomRoomListRealName.Add(game.name);
                        
                        string customroom = game.name;  
                        CustomRoomListName.Add(customroom);
                    }
                    _CustomGames ++;
                }
            }
        }
        if (GUILayout.Button("CREATE GAME"))
        {
            TypedLobby lobby = new TypedLobby("myLobby", LobbyType.SqlLobby);
            // Listing "C0" in customRoomPropertiesForLobby makes lobby room lists carry it, which
            // the filter above reads. Rooms hold up to 4 players.
            RoomOptions roomOptions = new RoomOptions() { isVisible = true, maxPlayers = 4,isOpen=true, customRoomProperties = new ExitGames.Client.Photon.Hashtable() { { "C0", 3 }}, customRoomPropertiesForLobby= new string[] { "C0"}};
            PhotonNetwork.CreateRoom(PlayerPrefs.GetString("PlayerName")+"'s Room", roomOptions, lobby);
            // Clearing Custom returns to the mode windows; once the room exists, OnGUI switches to
            // RoomMode.
            Custom = false;
        }
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("QUIT"))
        {
            Custom = false;
        }

        GUILayout.EndVertical();
    }

    /// <summary>
    /// 0 means no team chosen; otherwise it is SelectedTeam + 1, a 1-based team number.
    /// </summary>
    private int _TeamId = 0;
    private bool _SelTeam=false;

    void RoomMode(int windowID)
    {
        GUILayout.Label("");
        GUILayout.Label("Players In Room:"+PhotonNetwork.room.playerCount.ToString());

        // "C0" of "1" gives a plain lobby where only the master client can start.
        if(PhotonNetwork.room.customProperties["C0"].ToString() == "1" )
        {
            if (PhotonNetwork.isMasterClient)
            {
                GUILayout.FlexibleSpace(); 
                if(GUILayout.Button("START GAME"))
                {
                    CharacterData.Data.gameObject.SendMessage("MakeItAtNet");
                    GameObject.Find("UI_MENU_V2").SetActive(false);
                }
            }
            if (GUILayout.Button("QUIT"))
            {
                GameObject.Find("_SelectRoom").SendMessage("DisableSlot");
                PhotonNetwork.LeaveRoom();
            }
        }

       // "C0" of "2" is the team flow: pick a team first, then wait or start.
       if(PhotonNetwork.room.customProperties["C0"].ToString() == "2")
       {
           if(_TeamId ==0)
           {

            GUILayout.FlexibleSpace();
            SelectedTeam = GUILayout.SelectionGrid(SelectedTeam, TeamNames, 1);
            GUILayout.FlexibleSpace();
                if(SelectedTeam!=-1)
                {
                    // Choosing grid index 1 gives _TeamId 2, which also labels the team below as
                    // TeamNames[1].
                    _TeamId = SelectedTeam+1;
                    
                   GameObject.Find("_SelectRoom").SendMessage("EnableIt",_TeamId);
                }
            if (GUILayout.Button("QUIT"))
            {
                PhotonNetwork.LeaveRoom();
            }
           }
           else
           {
            GUILayout.Label(TeamNames[_TeamId-1]);      

            GUILayout.FlexibleSpace(); 
            if (PhotonNetwork.isMasterClient && GUILayout.Button("START GAME"))
            {
                CharacterData.Data.gameObject.SendMessage("GeneratePvpArea");

                // Checked first because GameObject.Find does not return inactive objects, so the
                // menu may already be hidden.
                if (GameObject.Find("UI_MENU_V2"))
                {
                    GameObject.Find("UI_MENU_V2").SetActive(false);
                }
            }
            
            if (GUILayout.Button("QUIT"))
            {
                GameObject.Find("_SelectRoom").SendMessage("DisableSlot");
                PhotonNetwork.LeaveRoom();
            }
           }
       }
                

        GUILayout.Space(10);
        hover = GUI.tooltip;
    }
   
    
    /// <summary>
    /// -1 keeps the team grid unselected until a click. The PvP JOIN button resets it to -1.
    /// </summary>
    private int SelectedTeam = -1;
   


}
