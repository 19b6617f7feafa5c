// Stand-in for Photon PUN (offline mode): players, rooms, room options, lobbies, friends and the state enums.
using System.Collections.Generic;
using ExitGames.Client.Photon;

/// <summary>
/// PUN's ConnectionState also has Disconnecting and InitializingApplication, which this stub never
/// reports.
/// </summary>
public enum ConnectionState { Disconnected, Connecting, Connected }

/// <summary>
/// These members are numbered 0 to 3 here, unlike PUN, where each takes the value of its matching
/// StatusCode, so casting a cause to or from int gives other numbers.
/// </summary>
public enum DisconnectCause { DisconnectByServerUserLimit, TimeoutDisconnect, DisconnectByServer, DisconnectByServerLogic }

/// <summary>
/// PUN also defines AsyncRandomLobby (3), which this stub lacks.
/// </summary>
public enum LobbyType { Default, SqlLobby = 2 }

public class TypedLobby
{
	public string name;
	public LobbyType type;

	public TypedLobby(string name, LobbyType type)
	{
		this.name = name;
		this.type = type;
	}

	internal static string Key(TypedLobby lobby) => lobby == null ? "" : lobby.name + "/" + lobby.type;
}

public class RoomOptions
{
	public bool isVisible = true;
	public bool isOpen = true;
	public int maxPlayers;
	public Hashtable customRoomProperties;
	public string[] customRoomPropertiesForLobby;
}

public class PhotonPlayer
{
	public readonly bool isLocal;

	internal PhotonPlayer(bool isLocal, int id, string name)
	{
		this.isLocal = isLocal;
		ID = id;
		this.name = name;
	}

	public int ID { get; internal set; }
	public string name { get; set; }
	public bool isMasterClient => PhotonNetwork.room != null && PhotonNetwork.room.masterClientId == ID;
}

public class RoomInfo
{
	internal readonly Hashtable properties = new Hashtable();
	internal int count;

	internal RoomInfo(string name, bool open, bool visible, int maxPlayers)
	{
		this.name = name;
		this.open = open;
		this.visible = visible;
		this.maxPlayers = maxPlayers;
	}

	public string name { get; }
	public bool open { get; set; }
	public bool visible { get; }
	public int maxPlayers { get; }
	public virtual int playerCount => count;
	public Hashtable customProperties => properties;
}

public class Room : RoomInfo
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal readonly List<(PhotonView view, string method, object[] args)> buffered = new List<(PhotonView, string, object[])>();
	internal readonly string lobby;
	internal readonly string[] lobbyProperties;
	internal int masterClientId, lastActor;

	internal Room(string name, RoomOptions options, string lobby) : base(name, options.isOpen, options.isVisible, options.maxPlayers)
	{
		this.lobby = lobby;
		lobbyProperties = options.customRoomPropertiesForLobby ?? new string[0];
		if (options.customRoomProperties != null) Merge(options.customRoomProperties);
	}

	public override int playerCount => players.Count;

	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		Merge(propertiesToSet);
		PhotonNetwork.Send("OnPhotonCustomRoomPropertiesChanged", propertiesToSet);
	}

	void Merge(Hashtable propertiesToSet)
	{
		foreach (var pair in propertiesToSet)
		{
			if (!(pair.Key is string)) continue;
			if (pair.Value == null) properties.Remove(pair.Key); else properties[pair.Key] = pair.Value;
		}
	}

	internal RoomInfo Listed()
	{
		var info = new RoomInfo(name, open, visible, maxPlayers) { count = players.Count };
		foreach (var key in lobbyProperties) if (properties.ContainsKey(key)) info.properties[key] = properties[key];
		return info;
	}
}

public class FriendInfo
{
	public string Name { get; internal set; }
	public bool IsOnline { get; internal set; }
	public string Room { get; internal set; } = "";
	public bool IsInRoom => IsOnline && !string.IsNullOrEmpty(Room);

	public override string ToString() => Name + "\t is: " + (!IsOnline ? "offline" : IsInRoom ? "playing in " + Room : "online");
}
