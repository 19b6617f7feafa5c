using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

// The lobby chat's notice of a guild raid (GuildRaidNotification): it follows the raid's Photon room.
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

	private void Room(string guild)
	{
		PhotonNetwork.CreateRoom("Keep", true, true, 4, new Hashtable { { "GuildName", guild } }, new[] { "GuildName" });
	}

	// The notice has one frame behind it, so eight more make nine frames without its room.
	[Theory]
	[InlineData("Bats", 0)]
	[InlineData(null, 8)]
	public void ItGoesWhenTheRoomPassesToAnotherGuildOrIsGoneForTenFrames(string guild, int waited)
	{
		if (guild != null)
			Room(guild);
		Frames(waited);
		Assert.True(notice);
		Frames(1);
		Assert.False(notice);
	}
}
