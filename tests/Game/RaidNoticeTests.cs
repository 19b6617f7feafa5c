using UnityEngine;
using Xunit;

// The lobby chat's notice of a guild raid (GuildRaidNotification): it follows the raid's Photon room. (A raid room held by another player can't be had here: the Photon stand-in's one player joins any room it makes, and the lobby then loads the mission.)
[Collection("Launchie")]
public class RaidNoticeTests : SocialTest
{
	private readonly GuildRaidNotification notice;

	public RaidNoticeTests()
	{
		Social();
		player.chara.GuildName = "Owls";
		ChatController chat = ui.MyChat;
		socket.Deliver("guild message", "{\"message\":\"\",\"area\":\"Keep\",\"nickname\":\"Bob\",\"outcome\":\"-1\"}");
		Frames(2);
		notice = chat.TextHolder.GetComponentInChildren<GuildRaidNotification>();
	}

	// The notice has one frame behind it, so eight more make nine frames without its room.
	[Fact]
	public void ItGoesWhenItsRoomIsGoneForTenFrames()
	{
		Frames(8);
		Assert.True(notice);
		Frames(1);
		Assert.False(notice);
	}

	// Joining when the raid's room is not there lets the lobby's play map join again.
	[Fact]
	public void JoiningARaidWhoseRoomIsGoneDoesNotHoldBackTheNextJoin()
	{
		notice.JoinRoom();
		Frames(1);
		Assert.False(notice);
		Assert.False(ui.GetComponent<PlayMenuMap>().isLoading);
	}
}
