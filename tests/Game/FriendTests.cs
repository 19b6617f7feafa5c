/*
 * Each test opens the social lobby and then alternates UI actions with scripted server answers. It
 * checks the request strings sent, each starting with the method name and Account, and also the
 * rows, colours and count badge the window shows. Answers are given in the order the window asks
 * for them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Friends in the start program's lobby: requests from the friends window (UI_NEW_CONTROLLER), request rows (FriendRequest) and friend rows (FriendScript), the lists the server sends back, who is online (Photon's friend lookup).
[Collection("Launchie")]
public class FriendTests : SocialTest
{
	private void Pending(params string[] names)
	{
		// Builds the JSON array of nickname objects that the GetPendingFriendRequests answer
		// carries. With no names it gives [].
		Answer("GetPendingFriendRequests", "[" + string.Join(",", names.Select(n => "{\"nickname\":\"" + n + "\"}")) + "]");
	}

	private Color[] Colours()
	{
		// Reads each friend row's Image colour in child order, matching the order in which the row
		// names are asserted.
		return Enumerable.Range(0, ui.FriendsParent.transform.childCount).Select(i => ui.FriendsParent.transform.GetChild(i).Find("Image").GetComponent<Image>().color).ToArray();
	}

	/// <summary>
	/// Reports hidden when the badge's parent is inactive, so a hidden badge is distinguishable
	/// from any count text.
	/// </summary>
	private string Badge => ui.FriendPendingText.transform.parent.gameObject.activeSelf ? ui.FriendPendingText.text : "hidden";

	[Fact]
	public void FriendsAreAskedAcceptedRejectedAndRemovedFromTheFriendsWindow()
	{
		Social();
		Press("FRIENDS");
		Press("SEND REQUEST");
		// With the nickname field still empty, SEND REQUEST sends nothing.
		Assert.Null(Sent("SendFriendRequest"));
		Type("FriendNickName", "Bob");
		Press("SEND REQUEST");
		// An error_code holding the string null counts as success.
		Answer("SendFriendRequest", "[{\"error_code\":\"null\"}]");
		Assert.Equal("[\"SendFriendRequest\"," + Account + ",\"Bob\"]", Sent("SendFriendRequest"));
		Assert.Equal("Friend request send", ui.FriendReqResult.text);

		// The friend request event makes the window fetch the pending requests and then the friend
		// list, answered in that order.
		socket.Deliver("friend request", "{}");
		Pending("Cy", "Dan");
		Answer("GetFriendList", "[{\"nickname\":\"Bob\"}]");
		// ACCEPT, and later REJECT, act on the first remaining request row: Cy first, then Dan.
		Press("ACCEPT");
		Assert.Equal("[\"AcceptFriendRequest\"," + Account + ",\"Cy\"]", Sent("AcceptFriendRequest"));
		Answer("AcceptFriendRequest", "\"ok\"");
		Answer("GetFriendList", "[{\"nickname\":\"Bob\"},{\"nickname\":\"Cy\"}]");
		Press("REJECT");
		Assert.Equal("[\"RejectFriendRequest\"," + Account + ",\"Dan\"]", Sent("RejectFriendRequest"));
		Answer("RejectFriendRequest", "\"ok\"");
		Assert.Empty(Texts(ui.ReqFriendsParent));
		Assert.Equal("hidden", Badge);

		// The friend rows and their colours are checked only after 600 frames.
		Frames(600);
		Assert.Equal(new[] { "Bob", "Cy" }, Texts(ui.FriendsParent));
		Assert.Equal(new[] { ui.OffLineColor, ui.OffLineColor }, Colours());
		// Remove acts on the first row, Bob. The row and the character's nickname list drop him at
		// once, without a server answer.
		Press("Remove");
		Assert.Equal("[\"RemoveFriend\"," + Account + ",\"Bob\"]", Sent("RemoveFriend"));
		Assert.Equal(new[] { "Cy" }, Texts(ui.FriendsParent));
		Assert.Equal(new[] { "Cy" }, player.chara.FriendsNicknames);
	}

	[Fact]
	public void AFriendRequestsErrorIsShown()
	{
		Social();
		Press("FRIENDS");
		Type("FriendNickName", "Bob");
		Press("SEND REQUEST");
		Answer("SendFriendRequest", "[{\"error_code\":\"No such player\"}]");
		Assert.Equal("No such player", ui.FriendReqResult.text);
		// A failed request also empties the nickname field.
		Assert.Equal(string.Empty, ui.FriendNickName.text);
	}

	[Fact]
	public void PendingRequestsFromTheServerBecomeRowsWithACount()
	{
		Social();
		socket.Deliver("friend request", "{}");
		Pending("Bob", "Cy");
		Answer("GetFriendList", "[]");
		Assert.Equal(new[] { "Bob", "Cy" }, Texts(ui.ReqFriendsParent));
		Assert.Equal("2", Badge);
		// A second event replaces the rows and the stored list instead of adding to them, and the
		// badge counts what remains.
		socket.Deliver("friend request", "{}");
		Pending("Cy");
		Answer("GetFriendList", "[]");
		Assert.Equal(new[] { "Cy" }, Texts(ui.ReqFriendsParent));
		Assert.Equal(new[] { "Cy" }, player.chara.PendingFriendsNicknames);
		Assert.Equal("1", Badge);
	}

	[Fact]
	public void AFriendInTheLobbyIsShownOnline()
	{
		Social();
		// Rows keep the order of FriendsNicknames. After 600 frames only Ann's row takes the
		// online colour.
		player.chara.FriendsNicknames.AddRange(new[] { "Bob", "Ann" });
		Frames(600);
		Assert.Equal(new[] { "Bob", "Ann" }, Texts(ui.FriendsParent));
		Assert.Equal(new[] { ui.OffLineColor, ui.OnlineColor }, Colours());
	}

	[Fact]
	public void TheFriendWindowListsFriendsFoundOnJoiningTheLobby()
	{
		// Link() replaces Social() here. The friend list is drawn with the immediate-mode GUI and
		// opened by holding N for a frame.
		Link();
		PhotonNetwork.offlineMode = true;
		PhotonNetwork.playerName = "Ann";
		player.chara.FriendsNicknames.Add("Bob");
		Make<FriendList>("FriendList");
		Frames(1);
		Input.SetKey(KeyCode.N, true);
		Frames(1);
		Assert.Contains(GUI.Drawn, d => d.Text == "Your name: Ann");
		Assert.Contains(GUI.Drawn, d => d.Kind == "label" && d.Text.StartsWith("Bob"));
	}
}
