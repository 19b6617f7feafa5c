// The admin scene: the legacy console over TCP (AdminManager), the socket console (AdminManagerNew) with its link, and the load tester beside it, whose test players each get a link of their own.
using SocketIO;
using UnityEngine;

public static partial class Scenes
{
	static SocketIOComponent adminLink;

	static void Admin()
	{
		if (!GameObject.Find("SteamManager"))
			Root("SteamManager", typeof(SteamManager));
		GameObject admin = Root("Admin", typeof(AdminManagerNew), typeof(StretchTester));
		adminLink = Child(admin, "SocketIO", typeof(SocketIOComponent)).GetComponent<SocketIOComponent>();
		admin.GetComponent<AdminManagerNew>().socket = adminLink;
		admin.GetComponent<StretchTester>().TheSocket = Prefab("host/TestPlayerSocket", null, typeof(SocketIOComponent));
		Root("AdminManager", typeof(AdminManager));
	}
}
