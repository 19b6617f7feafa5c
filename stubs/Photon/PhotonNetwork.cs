// Stand-in for Photon PUN (offline mode): the network front; one local player (others only join its room by Arrive, with no client of their own), rooms, lobby and friends kept in this process.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonNetwork
{
	internal const int MaxViewIds = 1000;
	static bool offline, inLobby, fetchingFriends, busy, loadingLevel;
	static ConnectionState state;
	static Room current;
	static string lobby = "";
	static int friendsTimestamp;
	static readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
	static readonly Queue<Action> pending = new Queue<Action>();
	static readonly HashSet<int> usedViewIds = new HashSet<int>();
	static readonly List<GameObject> instantiated = new List<GameObject>();
	static GameObject handler;
	static DisconnectCause? refusal;

	public static PhotonPlayer player { get; private set; } = new PhotonPlayer(true, -1, "");
	public static List<FriendInfo> Friends { get; private set; }

	public static void Reset()
	{
		offline = inLobby = fetchingFriends = busy = loadingLevel = false;
		state = ConnectionState.Disconnected;
		current = null;
		lobby = "";
		friendsTimestamp = 0;
		rooms.Clear();
		pending.Clear();
		usedViewIds.Clear();
		instantiated.Clear();
		player = new PhotonPlayer(true, -1, "");
		Friends = null;
		refusal = null;
	}

	public static bool offlineMode
	{
		get => offline;
		set
		{
			if (value == offline) return;
			if (value && state != ConnectionState.Disconnected) { Debug.LogError("Can't start OFFLINE mode while connected!"); return; }
			offline = value;
			current = null;
			player.ID = value ? 1 : -1;
			if (value) Send("OnConnectedToMaster");
		}
	}

	public static bool connected => offline || state == ConnectionState.Connected;
	public static ConnectionState connectionState => offline ? ConnectionState.Connected : state;
	public static bool insideLobby => inLobby;
	public static bool inRoom => current != null;
	public static Room room => current;
	public static bool isMasterClient => offline || (current != null && current.masterClientId == player.ID);
	public static bool isNonMasterClientInRoom => !isMasterClient && current != null;
	public static PhotonPlayer[] playerList => current != null ? current.players.ToArray() : new PhotonPlayer[0];
	public static string playerName { get => player.name; set => player.name = value; }
	public static int FriendsListAge => fetchingFriends || friendsTimestamp == 0 ? 0 : Environment.TickCount - friendsTimestamp;
	/// <summary>
	/// This always returns 0 here, whereas PUN returns the measured round-trip time to the server
	/// in milliseconds.
	/// </summary>
	public static int GetPing() => 0;

	/// <summary>
	/// gameVersion is never read here, so every client shares one room list whatever its version,
	/// whereas PUN keeps clients of different game versions apart. After connecting, the lobby is
	/// always joined, as PUN does when autoJoinLobby is left true, so OnConnectedToMaster never
	/// follows an online connect.
	/// </summary>
	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (offline) { Debug.LogWarning("ConnectUsingSettings() disabled the offline mode. No longer offline."); offlineMode = false; }
		if (state != ConnectionState.Disconnected) { Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + state); return false; }
		state = ConnectionState.Connecting;
		Later(() =>
		{
			if (refusal != null)
			{
				state = ConnectionState.Disconnected;
				Send("OnFailedToConnectToPhoton", refusal.Value);
				refusal = null;
				return;
			}
			state = ConnectionState.Connected;
			Send("OnConnectedToPhoton");
			EnterLobby();
		});
		return true;
	}

	// Leaves the room and the lobby and closes the connection (offline mode ends at once); every script then hears OnDisconnectedFromPhoton, and a later connect starts afresh.
	public static void Disconnect()
	{
		if (offline)
		{
			offline = false;
			Closed();
		}
		else if (state != ConnectionState.Disconnected)
			Later(Closed);
	}

	static void Closed()
	{
		state = ConnectionState.Disconnected;
		inLobby = fetchingFriends = busy = false;
		if (current != null)
		{
			current.players.Remove(player);
			if (current.players.Count == 0) rooms.Remove(current.name);
			current = null;
		}
		player.ID = -1;
		foreach (var go in instantiated) if (go) UnityEngine.Object.Destroy(go);
		instantiated.Clear();
		Send("OnDisconnectedFromPhoton");
	}

	// The network's part (the host or a test): the connection being made, or the next one, is refused with the cause; every script hears OnFailedToConnectToPhoton.
	public static void Refuse(DisconnectCause cause) => refusal = cause;

	// The network's part: a remote player joins the current room (no client of its own runs here, so RPCs to Others still reach nobody); every script hears OnPhotonPlayerConnected.
	public static void Arrive(string name)
	{
		var room = current;
		if (room == null || offline) { Debug.LogError("No player can join: the client is not in an online room."); return; }
		Later(() =>
		{
			if (room != current || !room.open || (room.maxPlayers > 0 && room.playerCount >= room.maxPlayers)) { Debug.LogWarning(name + " could not join the room " + room.name + ": gone, closed or full."); return; }
			var other = new PhotonPlayer(false, ++room.lastActor, name);
			room.players.Add(other);
			Send("OnPhotonPlayerConnected", other);
		});
	}

	public static bool JoinLobby()
	{
		if (!OnMaster("JoinLobby")) return false;
		Later(EnterLobby);
		return true;
	}

	static void EnterLobby()
	{
		lobby = "";
		inLobby = true;
		Send("OnJoinedLobby");
		Send("OnReceivedRoomListUpdate");
	}

	public static RoomInfo[] GetRoomList() => rooms.Values.Where(r => r.visible && r.lobby == lobby).Select(r => r.Listed()).ToArray();

	public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers, Hashtable customRoomProperties, string[] propsToListInLobby)
		=> CreateRoom(roomName, new RoomOptions { isVisible = isVisible, isOpen = isOpen, maxPlayers = maxPlayers, customRoomProperties = customRoomProperties, customRoomPropertiesForLobby = propsToListInLobby }, null);

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!OnMaster("CreateRoom")) return false;
		busy = true;
		string lobbyKey = typedLobby == null ? lobby : TypedLobby.Key(typedLobby);
		Later(() =>
		{
			busy = false;
			string name = roomName ?? Guid.NewGuid().ToString();
			if (rooms.ContainsKey(name)) { Send("OnPhotonCreateRoomFailed", new object[] { (short)32766, "A game with the specified id already exist." }); return; }
			Join(new Room(name, roomOptions ?? new RoomOptions(), lobbyKey), true);
		});
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		if (!OnMaster("JoinRoom")) return false;
		if (string.IsNullOrEmpty(roomName)) { Debug.LogError("JoinRoom failed. A roomname is required. If you don't know one, how will you join?"); return false; }
		busy = true;
		Later(() =>
		{
			busy = false;
			Room r;
			if (offline) Join(new Room(roomName, new RoomOptions(), lobby), false);
			else if (!rooms.TryGetValue(roomName, out r)) Send("OnPhotonJoinRoomFailed", new object[] { (short)32758, "Game does not exist" });
			else if (!r.open) Send("OnPhotonJoinRoomFailed", new object[] { (short)32764, "Game closed" });
			else if (r.maxPlayers > 0 && r.playerCount >= r.maxPlayers) Send("OnPhotonJoinRoomFailed", new object[] { (short)32765, "Game full" });
			else Join(r, false);
		});
		return true;
	}

	public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, int expectedMaxPlayers)
	{
		if (!OnMaster("JoinRandomRoom")) return false;
		busy = true;
		Later(() =>
		{
			busy = false;
			if (offline) { Join(new Room("offline room", new RoomOptions(), lobby), false); return; }
			var r = rooms.Values.FirstOrDefault(x => x.lobby == lobby && x.open && x.visible && (x.maxPlayers == 0 || x.playerCount < x.maxPlayers)
				&& (expectedMaxPlayers == 0 || x.maxPlayers == expectedMaxPlayers)
				&& (expectedCustomRoomProperties == null || expectedCustomRoomProperties.All(p => Equals(x.Listed().customProperties[p.Key], p.Value))));
			if (r == null) Send("OnPhotonRandomJoinFailed", new object[] { (short)32760, "No match found" });
			else Join(r, false);
		});
		return true;
	}

	static bool OnMaster(string operation)
	{
		if (connected && current == null && !busy && state != ConnectionState.Connecting) return true;
		Debug.LogError(operation + " failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
		return false;
	}

	static void Join(Room r, bool created)
	{
		if (!offline) rooms[r.name] = r;
		inLobby = false;
		current = r;
		usedViewIds.Clear();
		player.ID = ++r.lastActor;
		r.players.Add(player);
		if (r.masterClientId == 0) r.masterClientId = player.ID;
		if (created) Send("OnCreatedRoom");
		Send("OnJoinedRoom");
	}

	public static bool LeaveRoom()
	{
		if (current == null || busy) { Debug.LogWarning("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one."); return false; }
		busy = true;
		Later(() =>
		{
			busy = false;
			current.players.Remove(player);
			if (current.players.Count == 0) rooms.Remove(current.name);
			current = null;
			player.ID = offline ? 1 : -1;
			foreach (var go in instantiated) if (go) UnityEngine.Object.Destroy(go);
			instantiated.Clear();
			Send("OnLeftRoom");
			if (!offline) EnterLobby();
		});
		return true;
	}

	public static bool SetMasterClient(PhotonPlayer masterClientPlayer)
	{
		if (current == null || !isMasterClient || !current.players.Contains(masterClientPlayer)) return false;
		if (current.masterClientId != masterClientPlayer.ID)
		{
			current.masterClientId = masterClientPlayer.ID;
			Later(() => Send("OnMasterClientSwitched", masterClientPlayer));
		}
		return true;
	}

	public static bool FindFriends(string[] friendsToFind)
	{
		if (fetchingFriends || !OnMaster("FindFriends")) return false;
		fetchingFriends = true;
		Later(() =>
		{
			fetchingFriends = false;
			// A friend counts as online here only when its name equals the local playerName, and
			// no room is ever filled in. PUN instead asks the server which of the named users are
			// online and in which room.
			Friends = friendsToFind.Select(n => new FriendInfo { Name = n, IsOnline = n == player.name }).ToList();
			friendsTimestamp = Environment.TickCount;
			Send("OnUpdatedFriendList");
		});
		return true;
	}

	// As PUN's: the message queue pauses until the level is loaded, so what answers arrive meanwhile (a left room's OnLeftRoom) reach the new level's scripts.
	public static void LoadLevel(int levelNumber)
	{
		loadingLevel = true;
		Application.LoadLevel(levelNumber);
	}

	/// <summary>
	/// group is ignored here, whereas PUN uses it as the interest group of the instantiation.
	/// </summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data = null)
		=> Spawn(prefabName, position, rotation, data, player.ID);

	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data = null)
	{
		if (isMasterClient) return Spawn(prefabName, position, rotation, data, 0);
		Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client is not the MasterClient in this room.");
		return null;
	}

	static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, object[] data, int owner)
	{
		if (current == null) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room."); return null; }
		var prefab = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
		if (prefab == null) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder."); return null; }
		// The clone's views carry their ids (and so their owner) already when it wakes.
		var ids = prefab.GetComponentsInChildren<PhotonView>(true).Select(v => (v, v.viewID)).ToList();
		foreach (var (v, _) in ids) v.viewID = AllocateViewID(owner);
		var go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
		foreach (var (v, id) in ids) v.viewID = id;
		var views = go.GetComponentsInChildren<PhotonView>(true);
		if (views.Length == 0) views = new[] { go.AddComponent<PhotonView>() };
		foreach (var v in views)
		{
			if (v.viewID == 0) v.viewID = AllocateViewID(owner);
			v.instantiationData = data;
			v.instantiated = true;
		}
		instantiated.Add(go);
		go.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo(player, views[0]), SendMessageOptions.DontRequireReceiver);
		return go;
	}

	static int AllocateViewID(int owner)
	{
		for (int id = owner * MaxViewIds + 1; id < (owner + 1) * MaxViewIds; id++) if (usedViewIds.Add(id)) return id;
		throw new Exception("AllocateViewID() failed. User " + owner + " is out of subIds, as all viewIDs are used.");
	}

	internal static void ReleaseViewID(int id) => usedViewIds.Remove(id);

	public static void Destroy(GameObject targetGo)
	{
		var view = targetGo ? targetGo.GetComponent<PhotonView>() : null;
		if (view == null) { Debug.LogError("Failed to 'network-remove' GameObject because it's null or has no PhotonView: " + targetGo); return; }
		if (current != null)
		{
			if (!view.isMine) { Debug.LogError("Failed to 'network-remove' GameObject. Client is neither owner nor masterClient taking over for owner who left: " + view); return; }
			if (!view.instantiated) { Debug.LogError("Failed to 'network-remove' GameObject because it is missing a valid InstantiationId on view: " + view + ". Not Destroying GameObject or PhotonViews!"); return; }
			foreach (var v in targetGo.GetComponentsInChildren<PhotonView>(true)) RemoveRPCs(v);
		}
		instantiated.Remove(targetGo);
		UnityEngine.Object.Destroy(targetGo);
	}

	public static void RemoveRPCs(PhotonView targetPhotonView) => current?.buffered.RemoveAll(b => b.view == targetPhotonView);

	static void Later(Action action)
	{
		if (!handler)
		{
			handler = new GameObject("PhotonMono");
			handler.AddComponent<PhotonHandler>();
			UnityEngine.Object.DontDestroyOnLoad(handler);
		}
		if (offline) action(); else pending.Enqueue(action);
	}

	internal static void Send(string message, object argument = null)
	{
		var targets = new HashSet<GameObject>();
		foreach (var mb in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>()) targets.Add(mb.gameObject);
		foreach (var go in targets)
			if (go) go.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
	}

	internal static void Tick()
	{
		if (loadingLevel && Application.isLoadingLevel) return;
		loadingLevel = false;
		for (int n = pending.Count; n > 0; n--) pending.Dequeue()();
		if (current == null) return;
		// Views serialize every frame while in a room, and what they write is discarded because no
		// other client reads it. PUN calls OnPhotonSerializeView at sendRateOnSerialize, ten times
		// a second by default, and sends the data to the other players.
		foreach (var v in UnityEngine.Object.FindObjectsOfType<PhotonView>())
			if (v.observed && v.synchronization != ViewSynchronization.Off && v.isMine) v.Serialize();
	}
}

sealed class PhotonHandler : UnityEngine.MonoBehaviour
{
	void Update() { PhotonNetwork.Tick(); }
}
