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

	// Where the immediate GUI last drew a control of that kind after the label: a row's tick or a text field has no label of its own but the one drawn before it.
	public static int? DrawnAfter(string kind, string label)
	{
		int at = GUI.Drawn.FindIndex(d => d.Kind == "label" && d.Text == label);
		int control = at < 0 ? -1 : GUI.Drawn.FindIndex(at, d => d.Kind == kind);
		return control < 0 ? null : control;
	}
}
