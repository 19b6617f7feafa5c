using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Friends: requests through the lobby's menu (UI_NEW_CONTROLLER) and their rows (FriendRequest, FriendScript), the lists the server sends back, who is online (Photon's friend lookup).
[Collection("Launchie")]
public class FriendTests : SocialTest
{
	private readonly UI_NEW_CONTROLLER ui;

	public FriendTests()
	{
		Link();
		ui = Menu(u =>
		{
			u.ReqFriendObj = Prefab<FriendRequest>(r => Child<Text>(r.gameObject, "Name"));
			u.FriendObj = Prefab<Button>(b => { Child<Text>(b.gameObject, "Name"); Child<Image>(b.gameObject, "Image"); });
			u.Guild = Wired<GuildManager>("Guild", g => g.enabled = false);
		});
	}

	private void Pending(params string[] names)
	{
		Reply("GetPendingFriendRequests", "[" + string.Join(",", names.Select(n => "{\"nickname\":\"" + n + "\"}")) + "]");
	}

	private string Badge => ui.FriendPendingText.transform.parent.gameObject.activeSelf ? ui.FriendPendingText.text : "hidden";

	[Theory]
	[InlineData("null", "Friend request send")]
	[InlineData("No such player", "No such player")]
	public void AFriendRequestGoesToTheServerAndItsAnswerIsShown(string error, string shown)
	{
		ui.FriendNickName.text = "Bob";
		ui.SendMessage("SendFriendRequest");
		Frames(2);
		Assert.Equal("[\"SendFriendRequest\",\"p1\",\"pw\",\"Bob\"]", Requests().Single());
		Assert.Equal(string.Empty, ui.FriendNickName.text);
		Reply("SendFriendRequest", "[{\"error_code\":\"" + error + "\"}]");
		Assert.Equal(shown, ui.FriendReqResult.text);
	}

	[Fact]
	public void PendingRequestsFromTheServerBecomeRowsWithACount()
	{
		Pending("Bob", "Cy");
		Assert.Equal(new[] { "Bob", "Cy" }, Texts(ui.ReqFriendsParent));
		Assert.Equal("2", Badge);
		Pending("Cy");
		Assert.Equal(new[] { "Cy" }, Texts(ui.ReqFriendsParent));
		Assert.Equal(new[] { "Cy" }, player.chara.PendingFriendsNicknames);
		Assert.Equal("1", Badge);
	}

	[Theory]
	[InlineData("AcceptRequest", "AcceptFriendRequest")]
	[InlineData("RejectRequest", "RejectFriendRequest")]
	public void AnsweringARequestTellsTheServerAndRemovesItsRow(string answer, string request)
	{
		Pending("Bob");
		ui.ReqFriendsParent.transform.GetChild(0).SendMessage(answer);
		Frames(2);
		Assert.Empty(Texts(ui.ReqFriendsParent));
		Assert.Equal("hidden", Badge);
		Assert.Equal("[\"" + request + "\",\"p1\",\"pw\",\"Bob\"]", Requests().Last());
	}

	[Fact]
	public void AnAcceptedRequestReloadsTheFriendListFromTheServer()
	{
		SocketManagerV2.ZENRELORSockets.SendMessage("AcceptFriendReq", "Bob");
		Frames(2);
		Reply("AcceptFriendRequest", "\"ok\"");
		Assert.Equal("[\"GetFriendList\",\"p1\",\"pw\"]", Requests().Last());
		Reply("GetFriendList", "[{\"nickname\":\"Bob\"},{\"nickname\":\"Cy\"},{\"nickname\":\"Dan\"}]");
		Assert.Equal(new[] { "Bob", "Cy", "Dan" }, player.chara.FriendsNicknames);
	}

	[Fact]
	public void AFriendRequestEventMakesTheGameAskForBothLists()
	{
		socket.Deliver("friend request", "{}");
		Frames(2);
		Pending("Bob");
		Assert.Equal(new[] { "[\"GetPendingFriendRequests\",\"p1\",\"pw\"]", "[\"GetFriendList\",\"p1\",\"pw\"]" }, Requests());
	}

	[Fact]
	public void RemovingAFriendTellsTheServerAndDropsThem()
	{
		player.chara.FriendsNicknames.AddRange(new[] { "Bob", "Cy" });
		FriendScript row = Wired<FriendScript>("Friend");
		row.FriendName.text = "Bob";
		row.SendMessage("DeletePlayer");
		Frames(2);
		Assert.False(row);
		Assert.Equal(new[] { "Cy" }, player.chara.FriendsNicknames);
		Assert.Equal("[\"RemoveFriend\",\"p1\",\"pw\",\"Bob\"]", Requests().Single());
	}

	[Fact]
	public void FriendsFoundThroughPhotonAreListedWithTheirStatusColour()
	{
		PhotonNetwork.offlineMode = true;
		PhotonNetwork.playerName = "Ann";
		player.chara.FriendsNicknames.AddRange(new[] { "Bob", "Ann" });
		ui.SendMessage("CheckFriends");
		Assert.Equal(new[] { "Bob", "Ann" }, Texts(ui.FriendsParent));
		Color[] colours = Enumerable.Range(0, 2).Select(i => ui.FriendsParent.transform.GetChild(i).FindChild("Image").GetComponent<Image>().color).ToArray();
		Assert.Equal(new[] { ui.OffLineColor, ui.OnlineColor }, colours);
	}

	[Fact]
	public void TheFriendWindowListsFriendsFoundOnJoiningTheLobby()
	{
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
